/*
 * Base for the service tasks: NAnt fills ServiceName and MachineName from the servicename and
 * machinename attributes in the build file, and derived tasks pass both to Helper.GetService to
 * find the service.
 */
using NAnt.Core;
using NAnt.Core.Attributes;

namespace RalveVo.ExtendedServiceController.Tasks
{
    public abstract class BaseServiceTask : Task
    {
        /// <summary>
        /// Required, so NAnt rejects the task when servicename is missing.
        /// </summary>
        [TaskAttribute("servicename", Required = true)]
        [StringValidator(AllowEmpty = false)]
        public string ServiceName 
        {
            get { return _serviceName; }
            set { _serviceName = value; }
        }
        private string _serviceName;

        [StringValidator(AllowEmpty = false)]
        [TaskAttribute("machinename")]
        public string MachineName 
        {
            get { return _machineName; } 
            set { _machineName = value; } 
        }
        private string _machineName = ".";

    }
}
