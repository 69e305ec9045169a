/*
 * Finds a service by name, in any case, among all services on the given machine, and disposes
 * every other controller that GetServices created, so only the matching controller stays alive.
 */
using System;
using System.Linq;
using System.ServiceProcess;

namespace RalveVo.ExtendedServiceController.Tasks
{
    public class Helper
    {
        public static ServiceController GetService(string serviceName, string machineName) {
            ServiceController sc = null;
            ServiceController[] serviceControllers = null;
            try
            {
                serviceControllers = ServiceController.GetServices(machineName);
                // Like the Service Control Manager, the name is compared ordinally, ignoring case.
                sc = serviceControllers.FirstOrDefault(s => string.Equals(s.ServiceName, serviceName, StringComparison.OrdinalIgnoreCase));
                return sc;
            }
            finally {
                // This runs after the return value is fixed; if GetServices threw, the array is
                // still null and nothing is disposed.
                if (serviceControllers != null)
                {
                    foreach (var c in serviceControllers) {
                        if (c != sc) {
                            c.Dispose();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The controller that is found is disposed at once, and only the yes-or-no result is kept.
        /// </summary>
        public static bool DoesServiceExist(string serviceName, string machineName) {
            using (var sc = GetService(serviceName, machineName))
            {
                return (sc != null);
            }
        }
    }

}
