/*
 * Implements the startsvc task: it fetches the service, starts it unless it is already running or
 * starting, then blocks until it reports Running. A missing service only reaches the log here when
 * failifdoesnotexist is false.
 */
using NAnt.Core;
using NAnt.Core.Attributes;
using System;
using System.ServiceProcess;

namespace RalveVo.ExtendedServiceController.Tasks
{
    /// <summary>
    /// StartService task class
    /// </summary>
    [TaskName("startsvc")]
    public class StartServiceTask : TimedBaseServiceTask
    {
        #region Override implementation of Task

        protected override void ExecuteTask()
        {
            Log(Level.Info, "Starting service \"" + ServiceName + "\" on Machine \"" + MachineName + "\"");
            using (var service = GetService())
            {
                if (service == null)
                {
                    Log(Level.Info, "Service does not exist.");
                    return;
                }
                if (service.Status != ServiceControllerStatus.Running)
                {
                    // A start that is already pending is not requested again; the task only waits
                    // for it.
                    if (service.Status != ServiceControllerStatus.StartPending)
                    {
                        service.Start();
                    }
                    // TimeOut is in milliseconds, so 30000 waits 30 seconds; WaitForStatus throws
                    // a System.ServiceProcess.TimeoutException if Running is not reached in time.
                    service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 0, 0, TimeOut));
                    Log(Level.Info, "Service started.");
                }
                else
                {
                    Log(Level.Info, "Service already running.");
                }
            }
        }
        #endregion
    }
}
