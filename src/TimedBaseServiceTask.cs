/*
 * Adds the required timeout attribute, which the start and stop tasks use as the limit, in
 * milliseconds, on how long to wait for the service to reach its new state.
 */
using NAnt.Core.Attributes;
using System.ServiceProcess;

namespace RalveVo.ExtendedServiceController.Tasks
{
	/// <summary>
	/// This class can be used as base class for all tasks that
	/// work with a windows service and accept a timeout value.
	/// </summary>
    public abstract class TimedBaseServiceTask : ExistingServiceBaseTask
    {
        [TaskAttribute("timeout", Required = true)]
        [StringValidator(AllowEmpty = false)]
        public int TimeOut 
        {
            get { return _timeout; } 
            set { _timeout = value; } 
        }
        private int _timeout;

    }
}
