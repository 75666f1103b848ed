using System.ServiceProcess;

namespace PowerTriggersService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
            { 
                new Service() 
            };
            // Run blocks until the service stops, and it works only when started by the service
            // control manager.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
