// Stand-in for the Windows service control manager (System.ServiceProcess.ServiceController): each service is
// a file services/NAME in the stand-in folder, its first line the display name, its second line the status.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using WindowsStandIns;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : IDisposable
    {
        private readonly string machineName;

        public ServiceController(string name)
            : this(name, ".")
        { }

        public ServiceController(string name, string machineName)
        {
            ServiceName = name;
            this.machineName = machineName;
        }

        public static ServiceController[] GetServices()
        {
            var folder = Directory.CreateDirectory(StandInState.PathOf("services")).FullName;
            return Directory.GetFiles(folder).Select(file => new ServiceController(Path.GetFileName(file))).ToArray();
        }

        public string ServiceName { get; private set; }

        public string DisplayName
        {
            get { return ReadFile()[0]; }
        }

        public ServiceControllerStatus Status
        {
            get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), ReadFile()[1].Trim(), true); }
        }

        /// <summary>
        /// Refresh does nothing here, unlike the library, where it drops cached values. Status and
        /// DisplayName read the file again on each access.
        /// </summary>
        public void Refresh()
        { }

        public void Start()
        {
            if (Status != ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException(string.Format("Cannot start service {0} on computer '{1}'. An instance of the service is already running.", ServiceName, machineName));
            }
            // The status goes straight to Running and no service code runs, unlike Windows, which
            // passes through StartPending while the control manager starts the process.
            WriteStatus(ServiceControllerStatus.Running);
        }

        public void Stop()
        {
            if (Status == ServiceControllerStatus.Stopped)
            {
                throw new InvalidOperationException(string.Format("Cannot stop {0} service on computer '{1}'. The service has not been started.", ServiceName, machineName));
            }
            WriteStatus(ServiceControllerStatus.Stopped);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("Time out has expired and the operation has not been completed.");
                }
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        { }

        private string FilePath
        {
            get { return StandInState.PathOf(Path.Combine("services", ServiceName)); }
        }

        private string[] ReadFile()
        {
            if (!StandInState.IsThisComputer(machineName))
            {
                throw new InvalidOperationException(string.Format("Cannot open Service Control Manager on computer '{0}'. This operation might require other privileges.", machineName));
            }
            var lines = File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0];
            if (lines.Length < 2)
            {
                throw new InvalidOperationException(string.Format("Service {0} was not found on computer '{1}'.", ServiceName, machineName));
            }
            return lines;
        }

        private void WriteStatus(ServiceControllerStatus status)
        {
            File.WriteAllLines(FilePath, new[] { DisplayName, status.ToString() });
        }
    }
}
