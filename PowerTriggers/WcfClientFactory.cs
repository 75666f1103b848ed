/*
 * Creates and configures every WCF connection to the PowerTriggers service and keeps the shared
 * connection state in static fields guarded by lockObject. Setting CurrentServerName chooses the
 * target machine, and the rest read it. CustomiseClient points a client's endpoint at that
 * machine, and GetServiceController caches a ServiceController for it. Query clients from
 * OpenWcfClient are opened on demand and owned by the caller. The single duplex callback client is
 * opened after the Windows service has been started, is hooked to its channels' Faulted events,
 * and is rebuilt from the saved InstanceContext when a channel faults. Locks nest on the same
 * object, which works because C# lock is re-entrant on one thread.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using PowerTriggers.ServiceReference;
namespace PowerTriggers
{
    internal static class WcfClientFactory
    {
        /// <summary>
        /// Null whenever no callback connection is held. CloseCallbackClient sets it back to null.
        /// </summary>
        private static volatile ServiceReference.PowerTriggersWcfCallbackClient callbackClient = null;
        private static object lockObject = new object();
        /// <summary>
        /// Null means the local machine. Otherwise it holds the trimmed, upper-case server name set
        /// through CurrentServerName.
        /// </summary>
        private static volatile string defaultServerName = null;
        private static volatile ServiceController serviceController = null;
        /// <summary>
        /// Kept so Channel_Faulted can reconnect with the same callback object.
        /// </summary>
        private static volatile InstanceContext callbackInstanceContext = null;
        /// <summary>
        /// Open a client for making query calls
        /// </summary>
        internal static PowerTriggersWcfClient OpenWcfClient()
        {
            return WcfClientFactory.OpenWcfClient(defaultServerName);
        }

        /// <summary>
        /// Open a client for making query calls
        /// </summary>
        internal static ServiceReference.PowerTriggersWcfClient OpenWcfClient(string serverName)
        {
            // Tries twice to build, point and open a client. A failed first try is logged and its
            // client disposed before the retry. The second failure is rethrown to the caller. The
            // returned client is open, and the caller must dispose it.
            ServiceReference.PowerTriggersWcfClient client = null;
            bool firstPass = true;
            try
            {
                lock (lockObject)
                {
                    client = new ServiceReference.PowerTriggersWcfClient();
                    try
                    {
                        WcfClientFactory.CustomiseClient(client, serverName);
                        client.Open();
                    }
                    catch (System.Exception ex)
                    {
                        EventLogHelper.LogError("RefreshServiceData() First open clientClient failed", ex);
                        try
                        {
                            ((IDisposable)client).Dispose();
                        }
                        catch { }
                        client = null;
                        // Marks the failure as already logged, so the outer catch does not log it
                        // again. If the constructor itself throws, firstPass stays true and the
                        // outer catch does the logging.
                        firstPass = false;
                        throw;
                    }
                }
            }
            catch (System.Exception ex1)
            {
                if (firstPass)
                {
                    EventLogHelper.LogError("RefreshServiceData() First Open clientClient failed", ex1);
                }
                lock (lockObject)
                {
                    client = new ServiceReference.PowerTriggersWcfClient();
                    try
                    {
                        WcfClientFactory.CustomiseClient(client, serverName);
                        client.Open();
                    }
                    catch (System.Exception ex)
                    {
                        EventLogHelper.LogError("RefreshServiceData() Second Open clientClient failed", ex);
                        try
                        {
                            ((IDisposable)client).Dispose();
                        }
                        catch { }
                        throw;
                    }
                }
            }
            return client;
        }

        /// <summary>
        /// Open the callback client. This is the client that continually listens
        /// for callbacks that can be triggered from the service
        /// </summary>
        internal static void OpenCallbackClient(ServiceReference.IPowerTriggersWcfCallbackCallback callback)
        {
            try
            {
                lock (lockObject)
                {
                    // The context is saved before opening, so a later fault can reopen with it
                    // even if this first open fails.
                    callbackInstanceContext = new InstanceContext(callback);
                    OpenCallbackClient(callbackInstanceContext);
                }
            }
            catch (System.Exception ex)
            {
                EventLogHelper.LogError("ConnectToService() Open callbackClient failed", ex);
                // Leaves no half-open client behind before rethrowing to the caller.
                WcfClientFactory.CloseCallbackClient();
                throw;
            }
        }

        /// <summary>
        /// Open the callback client. This is the client that continually listens
        /// for callbacks that can be triggered from the service
        /// </summary>
        private static void OpenCallbackClient(InstanceContext context)
        {
            try
            {
                // Starts the Windows service if it is stopped. This never throws, so an open
                // against a service that is not running fails at Open below instead.
                WcfClientFactory.EnsureWindowsServiceIsRunning(defaultServerName);
                // Drops any existing callback client, so only one listens at a time.
                CloseCallbackClient();
                lock (lockObject)
                {
                    callbackClient = new ServiceReference.PowerTriggersWcfCallbackClient(context);

                    WcfClientFactory.CustomiseClient(callbackClient, defaultServerName);

                    callbackClient.Open();
                    if (callbackClient.InnerChannel != null)
                    {
                        callbackClient.InnerChannel.Faulted += new EventHandler(Channel_Faulted);
                    }
                    // Skips the duplex channel when it is the same object as InnerChannel, so
                    // Channel_Faulted is not attached twice.
                    if (callbackClient.InnerDuplexChannel != null && callbackClient.InnerDuplexChannel != callbackClient.InnerChannel)
                    {
                        callbackClient.InnerDuplexChannel.Faulted += new EventHandler(Channel_Faulted);
                    }
                    // The subscribe call comes before the history request, presumably so the
                    // callbacks sent in reply reach a subscribed client.
                    callbackClient.SubscribeHistoryChangedEvent();
                    callbackClient.RequestHistoryCallback();
                }
            }
            catch (System.Exception ex)
            {
                EventLogHelper.LogError("ConnectToService() Open callbackClient failed", ex);
                WcfClientFactory.CloseCallbackClient();
                throw;
            }
        }

        private static void Channel_Faulted(object sender, EventArgs e)
        {
            EventLogHelper.LogWarning("The callback channel has reported itself as faulted");
            try
            {
                CloseCallbackClient();
            }
            catch { }
            try
            {
                // Reconnects only when the saved context is usable. Exceptions are swallowed so
                // none escape the channel event. A failed reconnect leaves callbackClient null,
                // which IsCallbackClientClosed then reports.
                if (callbackInstanceContext != null && callbackInstanceContext.State != CommunicationState.Faulted)
                {
                    OpenCallbackClient(callbackInstanceContext);
                }
            }
            catch { }
        }

        internal static void CloseCallbackClient()
        {
            if (callbackClient != null)
            {
                lock (lockObject)
                {
                    try
                    {
                        // Handlers are removed first, so a fault on the discarded channel does not
                        // start a reconnect.
                        if (callbackClient.InnerChannel != null)
                        {
                            callbackClient.InnerChannel.Faulted -= Channel_Faulted;
                        }
                        if (callbackClient.InnerDuplexChannel != null)
                        {
                            callbackClient.InnerDuplexChannel.Faulted -= Channel_Faulted;
                        }
                    }
                    catch { }
                    try
                    {
                        // Each teardown step has its own catch, so a failing or already faulted
                        // channel does not stop the later steps or the reset to null.
                        callbackClient.UnsubscribeHistoryChangedEvent();
                    }
                    catch { }
                    try
                    {
                        // Abort, not Close or Dispose: under Mono, closing a duplex channel waits out a minute whatever its state
                        callbackClient.Abort();
                    }
                    catch { }
                    callbackClient = null;
                }
            }
        }
        internal static bool IsCallbackClientClosed
        {
            get
            {
                // Anything other than an open channel counts as closed, including Created,
                // Opening, Faulted and Closing.
                return callbackClient == null
                    || callbackClient.InnerChannel == null
                    || callbackClient.InnerChannel.State != CommunicationState.Opened;
            }
        }

        private static void CustomiseClient<TChannel>(ClientBase<TChannel> client, string serverName) where TChannel : class
        {
            if (!string.IsNullOrEmpty(serverName))
            {
                EndpointAddressBuilder builder = new EndpointAddressBuilder(client.Endpoint.Address);

                builder.Uri = new Uri(client.Endpoint.Address.Uri.ToString().ToLower().Replace("localhost", serverName));
                builder.Identity = new SpnEndpointIdentity("host/" + serverName);
                client.Endpoint.Address = builder.ToEndpointAddress();
            }
        }

        internal static string CurrentServerName
        {
            get
            {
                return defaultServerName;
            }
            set
            {
                lock (lockObject)
                {
                    // Any difference, including one only of case or spacing, clears the cached
                    // controller, even when the normalized name stays the same.
                    if (((string.IsNullOrEmpty(value) == false) != (string.IsNullOrEmpty(defaultServerName) == false))
                        || value != defaultServerName)
                    {
                        // Example: " localhost " becomes "LOCALHOST" and then null. Likewise an
                        // empty string or "." becomes null, so every spelling of the local machine
                        // is stored as null.
                        defaultServerName = value == null ? null : value.Trim().ToUpper();
                        if (defaultServerName != null)
                        {
                            if ((defaultServerName.Length == 0) || (defaultServerName == "") || (defaultServerName == ".") || (defaultServerName == "LOCALHOST"))
                            {
                                defaultServerName = null;
                            }
                        }

                        // Reset service controller so it reconnects to the new server
                        if (serviceController != null)
                        {
                            serviceController.Dispose();
                            serviceController = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A name other than the current default gets a new controller on each call ("." is the
        /// local machine), which the caller then owns. The default server's controller is created
        /// lazily and reused until CurrentServerName changes.
        /// </summary>
        private static ServiceController GetServiceController(string serverName)
        {
            if (serverName != defaultServerName)
            {
                return new ServiceController(PowerTriggers.Properties.Settings.Default.ServiceName, serverName ?? ".");
            }
            if (serviceController == null)
            {
                lock (lockObject)
                {
                    if (defaultServerName == null)
                    {
                        serviceController = new ServiceController(PowerTriggers.Properties.Settings.Default.ServiceName);
                    }
                    else
                    {
                        serviceController = new ServiceController(PowerTriggers.Properties.Settings.Default.ServiceName, defaultServerName);
                    }
                }
            }
            return serviceController;
        }

        internal static bool DoesWindowsServiceExist(string serverName)
        {
            bool exists = false;
            try
            {
                if (!exists)
                {
                    ServiceController sc;
                    lock (lockObject)
                    {
                        sc = GetServiceController(serverName);
                        sc.Refresh();
                        // Reading Status for a service that is not installed throws
                        // InvalidOperationException, caught below as "does not exist".
                        exists = Enum.IsDefined(typeof(ServiceControllerStatus), sc.Status);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                exists = false;
            }
            return exists;
        }

        internal static void EnsureWindowsServiceIsRunning(string serverName)
        {
            EnsureWindowsServiceIsRunning(serverName, false);
        }

        /// <summary>
        /// Moves the service toward Running as far as it can within the wait, but never throws.
        /// Start, wait and refresh failures are swallowed, and a service still not running or
        /// starting is only logged. Callers find out through their own later calls.
        /// </summary>
        internal static void EnsureWindowsServiceIsRunning(string serverName, bool longWait)
        {
            try
            {
                    ServiceController sc;
                    lock (lockObject)
                    {

                        sc = GetServiceController(serverName);
                        // A ServiceController caches Status until Refresh, which is why every
                        // state change below is followed by another Refresh.
                        sc.Refresh();
                        if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.StopPending)
                        {
                            try
                            {
                                sc.Start();
                            }
                            catch { }
                            try
                            {
                                sc.Refresh();
                            }
                            catch { }
                        }
                        if (sc.Status == ServiceControllerStatus.StartPending)
                        {
                            try
                            {
                                // Waits 10 seconds, or 30 with longWait. A timeout is swallowed,
                                // and the state is checked again below.
                                TimeSpan timeout = new TimeSpan(0, 0, 10);
                                if (longWait)
                                {
                                    timeout = new TimeSpan(0, 0, 30);
                                }
                                sc.WaitForStatus(ServiceControllerStatus.Running, timeout);
                            }
                            catch { }
                            try
                            {
                                sc.Refresh();
                            }
                            catch { }
                        }
                        // StartPending is accepted here, so a service still starting after the
                        // wait is not logged as an error.
                        if (sc.Status != ServiceControllerStatus.Running && sc.Status != ServiceControllerStatus.StartPending)
                        {
                            string errorMessage = string.Format("Service '{0}' is not running. Reported state is {1}", sc.ServiceName, sc.Status.ToString());
                            EventLogHelper.LogError("EnsureServiceIsRunning Error: " + errorMessage);
                        }
                    }

            }
            catch (System.Exception ex)
            {
                EventLogHelper.LogError("EnsureServiceIsRunning Error", ex);
            }
        }
    }
}
