/*
 * Runs as a Windows service that hosts PowerTriggersWcf.Service over WCF and runs its StartUp
 * routine on a separate background thread. OnStart opens the host and then starts the thread.
 * OnStop and OnShutdown call ShutDown before closing the host, and Dispose releases the host if it
 * is still held. The host field is the shared state and is set to null once closed. Errors in
 * start, stop and shutdown are logged and rethrown.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceProcess;
using System.Threading;

namespace PowerTriggersService
{
    public class Service : ServiceBase
    {
        private IContainer components;
        private ServiceHost host;

        /// <summary>
        /// Clean up the components used and dispose the host.
        /// </summary>
        /// <param name="disposing">True to dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (host != null))
            {
                ((IDisposable)host).Dispose();
                host = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ServiceName must match the installer's "Power Triggers". AutoLog off stops the base
        /// class writing its own log entries, and CanHandlePowerEvent lets OnPowerEvent be called.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoLog = false;
            this.CanHandlePowerEvent = true;
            this.ServiceName = "Power Triggers";
        }
        #region Constructor

        public Service()
        {
            InitializeComponent();
        }

        #endregion
        #region Service Interface

        protected override void OnStart(string[] args)
        {
            try
            {
                base.OnStart(args);

                host = new ServiceHost(typeof(PowerTriggersWcf.Service));
                host.Open();

                var thread = new Thread(PowerTriggersWcf.Service.StartUp);
                thread.Name = "MessagePumpThread";
                // A background thread does not keep the process alive once the service stops.
                thread.IsBackground = true;
                thread.Start();
                // Busy-waits in 1 ms steps until the thread is running, then pauses 100 ms more
                // before OnStart returns.
                while (!thread.IsAlive)
                {
                    Thread.Sleep(1);
                }
                Thread.Sleep(100);
            }
            catch (Exception ex)
            {
                EventLogHelper.LogError("Service.OnStart", ex);
                // Rethrowing reports the start as failed to the service controller.
                throw;
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            try
            {
                PowerTriggersWcf.Service.ShutDown();

                if (host != null)
                {
                    host.Close();
                    // Cleared so Dispose does not release an already closed host.
                    host = null;
                }
            }
            catch (Exception ex)
            {
                EventLogHelper.LogError("Service.OnStop", ex);
                throw;
            }
        }

        protected override void OnShutdown()
        {
            base.OnShutdown();
            try
            {
                PowerTriggersWcf.Service.ShutDown();

                if (host != null)
                {
                    host.Close();
                    host = null;
                }
            }
            catch (Exception ex)
            {
                EventLogHelper.LogError("Service.OnShutdown", ex);
                throw;
            }
        }

        /// <summary>
        /// Power events reach here only because CanHandlePowerEvent is set; they are passed to the
        /// base handler unchanged.
        /// </summary>
        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            return base.OnPowerEvent(powerStatus);
        }

        #endregion
    }
}
