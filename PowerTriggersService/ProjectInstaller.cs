using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace PowerTriggersService
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the service after an installation or upgrade.
        /// </summary>
        /// <param name="eventName">
        /// The name of the event calling this method.
        /// </param>
        private void StartService(string eventName)
        {
            try
            {
                EventLogHelper.LogInformation(eventName + ": Attempting to start service...");
                using (ServiceController serviceController = 
                    new ServiceController(serviceInstaller1.ServiceName))
                {
                    // Start only sends the request and returns without waiting for Running.
                    serviceController.Start();
                }
            }
            catch (Exception ex)
            {
                EventLogHelper.LogError(eventName + " Error", ex);
                // Rethrown so the install reports the failure.
                throw;
            }
        }

        /// <summary>
        /// Stops the service before an install or uninstall is called.
        /// </summary>
        /// <param name="eventName">
        /// The name of the event calling this method.
        /// </param>
        private void StopService(string eventName)
        {
            try
            {
                using (ServiceController serviceController =
                    new ServiceController(serviceInstaller1.ServiceName))
                {
                    // Reading Status throws InvalidOperationException when the service is not
                    // installed, as on a first install. The catch below ignores it.
                    switch (serviceController.Status)
                    {
                        case ServiceControllerStatus.Stopped:
                        // No Stop request is sent while a stop is already pending. The wait below
                        // still blocks until Stopped.
                        case ServiceControllerStatus.StopPending:
                            EventLogHelper.LogInformation(eventName + 
                                ": Service already stopped so no need to stop");
                            break;
                        default:
                            EventLogHelper.LogInformation(eventName + 
                                ": Attempting to stop service...");
                            serviceController.Stop();
                            break;
                    }
                    // Waits up to 30 seconds for Stopped, which also covers the StopPending case.
                    // A timeout throws and is logged below rather than rethrown.
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                }
            }
            catch (InvalidOperationException) {
                // Service is not installed. No big deal really.
            }
            catch (Exception ex)
            {
                // Any other failure is logged and swallowed, so a service that will not stop never
                // aborts the install or uninstall.
                EventLogHelper.LogError(eventName + " Error", ex);
            }
        }

        /// <summary>
        /// Starts the service after installing or upgrading.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">Event Arguments. (Not used).</param>
        private void ProjectInstaller_Committed(object sender, InstallEventArgs e)
        {
            StartService("ProjectInstaller_Committed");
        }

        /// <summary>
        /// Stops the service before uninstalling.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">Event Arguments. (Not used).</param>
        private void ProjectInstaller_BeforeUninstall(object sender, InstallEventArgs e)
        {
            StopService("ProjectInstaller_BeforeUninstall");
        }

        /// <summary>
        /// Stops the service before installing or upgrading.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">Event Arguments. (Not used).</param>
        private void ProjectInstaller_BeforeInstall(object sender, InstallEventArgs e)
        {
            StopService("ProjectInstaller_BeforeInstall");
        }
    }
}
