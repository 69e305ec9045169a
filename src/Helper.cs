/*
 * Finds a service by exact name among all services on the given machine, and disposes every other
 * controller that GetServices created, so only the matching controller stays alive.
 */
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
                // String equality here is ordinal and case-sensitive, so a name that differs only
                // in case yields null.
                sc = serviceControllers.FirstOrDefault(s => s.ServiceName == serviceName);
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
