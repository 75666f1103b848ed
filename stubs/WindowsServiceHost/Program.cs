// Stand-in for Windows starting a service and broadcasting power changes: loads the service's exe with its own
// .config (as mono-service does), runs its OnStart as the service control manager would and marks it Running in
// the stand-in's services folder, then reads commands from standard input: "suspend" and "resume" raise that power
// mode change, "stop" (or the end of input) runs OnStop and marks the service Stopped.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using Microsoft.Win32;
using WindowsStandIns;

namespace WindowsServiceHost
{
    public class Program : MarshalByRefObject
    {
        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: WindowsServiceHost <path of the service's exe>");
                Environment.Exit(2);
            }
            var exe = Path.GetFullPath(args[0]);
            var setup = new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(exe), ConfigurationFile = exe + ".config" };
            var domain = AppDomain.CreateDomain(Path.GetFileNameWithoutExtension(exe), null, setup);
            var host = (Program)domain.CreateInstanceFromAndUnwrap(typeof(Program).Assembly.Location, typeof(Program).FullName);
            host.Run(exe);
        }

        public void Run(string exe)
        {
            var assembly = Assembly.LoadFrom(exe);
            var service = (ServiceBase)Activator.CreateInstance(assembly.GetTypes().First(t => typeof(ServiceBase).IsAssignableFrom(t)));
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(ServiceBase).GetMethod("OnStart", flags).Invoke(service, new object[] { new string[0] });
            var statusFile = StandInState.PathOf(Path.Combine("services", service.ServiceName));
            File.WriteAllLines(statusFile, new[] { service.ServiceName, "Running" });
            Console.WriteLine("{0} is running: type suspend, resume or stop", service.ServiceName);

            var powerModeChanged = Type.GetType("PowerTriggersWcf.PowerModeChangeProcessor, PowerTriggersWcf").GetMethod("SystemEvents_PowerModeChanged");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "stop")
            {
                PowerModes mode;
                if (Enum.TryParse(line.Trim(), true, out mode))
                {
                    powerModeChanged.Invoke(null, new object[] { null, new PowerModeChangedEventArgs(mode) });
                }
            }

            typeof(ServiceBase).GetMethod("OnStop", flags).Invoke(service, null);
            File.WriteAllLines(statusFile, new[] { service.ServiceName, "Stopped" });
            Console.WriteLine("{0} is stopped", service.ServiceName);
        }
    }
}
