/*
 * Finds the configured service for derived tasks and decides what a missing one means: by default
 * GetService throws a BuildException, but when failifdoesnotexist is false it returns null and the
 * caller must handle that.
 */
using NAnt.Core.Attributes;
using System.ServiceProcess;

namespace RalveVo.ExtendedServiceController.Tasks
{
	/// <summary>
	/// Serves as the base class for all tasks that work on an existing windows service.
	/// </summary>
    public abstract class ExistingServiceBaseTask : BaseServiceTask
    {
        private bool _failIfDoesNotExist = true;

        [TaskAttribute("failifdoesnotexist")]
        public bool FailIfDoesNotExist
        {
            get { return _failIfDoesNotExist; }
            set { _failIfDoesNotExist = value; }
        }

        protected ServiceController GetService()
        {
            var sc = Helper.GetService(ServiceName, MachineName);
            if( (sc == null) && FailIfDoesNotExist) {
                throw new NAnt.Core.BuildException("Service does not exist!");
            }
            // The caller owns the returned controller and must dispose it.
            return sc;
        }
    }
}
