/*
 * Stand-in for the Windows Service Control Manager, built as System.ServiceProcess 4.0.0.0 with only
 * the members the tasks call. A service is a file named after it whose text is its status word; the
 * folder named by SERVICES_DIR is the local machine ".", and each subfolder the machine of its name.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1, StartPending = 2, StopPending = 3, Running = 4, ContinuePending = 5, PausePending = 6, Paused = 7
    }

    public class TimeoutException : SystemException
    {
        public TimeoutException(string message) : base(message) { }
    }

    public class ServiceController : Component
    {
        private readonly string _file;

        private ServiceController(string file)
        {
            _file = file;
        }

        public string ServiceName
        {
            get { return Path.GetFileName(_file); }
        }

        public ServiceControllerStatus Status
        {
            // Reads the file on every get, unlike the real Status, which keeps the value it first
            // read until Refresh is called.
            get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(_file).Trim()); }
        }

        public static ServiceController[] GetServices(string machineName)
        {
            if (string.IsNullOrEmpty(machineName))
            {
                throw new ArgumentException("Invalid value '" + machineName + "' for parameter 'machineName'.");
            }
            var dir = Environment.GetEnvironmentVariable("SERVICES_DIR");
            if (dir != null && machineName != ".")
            {
                dir = Path.Combine(dir, machineName);
            }
            if (!Directory.Exists(dir))
            {
                throw new InvalidOperationException("Cannot open Service Control Manager on computer '" + machineName + "'.");
            }
            return Directory.GetFiles(dir).Select(f => new ServiceController(f)).ToArray();
        }

        public void Start()
        {
            // Writes Running at once with no check, whereas the real Start throws for a service
            // that is already running.
            File.WriteAllText(_file, "Running");
        }

        public void Stop()
        {
            File.WriteAllText(_file, "Stopped");
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow >= end)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(50);
            }
        }
    }
}
