/*
 * Implements the stopsvc task: unless the service is Stopped, it sends a stop request (when none is
 * pending) and waits up to TimeOut milliseconds for Stopped, and WaitForStatus throws if that limit
 * passes. A Stopped service is logged as already stopped without waiting.
 */
using NAnt.Core;
using NAnt.Core.Attributes;
using System;
using System.ServiceProcess;

namespace RalveVo.ExtendedServiceController.Tasks
{
    /// <summary>
    /// StopService task class
    /// </summary>
    [TaskName("stopsvc")]
    public class StopServiceTask : TimedBaseServiceTask
    {

        #region Override implementation of Task

        protected override void ExecuteTask()
        {
            Log(Level.Info, "Stopping service \"" + ServiceName + "\" on Machine \"" + MachineName + "\"");
            // A using block accepts null, so a missing service reaches the else branch without
            // error.
            using (var service = GetService())
            {
                if (service != null)
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        if (service.Status != ServiceControllerStatus.StopPending)
                        {
                            service.Stop();
                        }
                        // With TimeOut 5000, this waits at most five seconds.
                        service.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 0, 0, TimeOut));
                        Log(Level.Info, "Service stopped.");
                    }
                    else
                    {
                        this.Log(Level.Info, "Service already stopped.");
                    }
                }
                else
                {
                    Log(Level.Info, "Service does not exist.");
                }
            }
        }


        #endregion
    }
}
