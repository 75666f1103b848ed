/*
 * Keeps the program's settings in the .NET application settings store: the service name is per
 * application and read-only here, while AlwaysOnTop is per user and writable.
 */
namespace PowerTriggers.Properties
{
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the one shared instance so that it can be used from any thread.
        /// </summary>
        private static Settings defaultInstance = (Settings)System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The name of the Windows service, as the service and its installer give it.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting()]
        [System.Configuration.DefaultSettingValue("Power Triggers")]
        public string ServiceName
        {
            get { return (string)this["ServiceName"]; }
        }

        [System.Configuration.UserScopedSetting()]
        [System.Configuration.DefaultSettingValue("False")]
        public bool AlwaysOnTop
        {
            get { return (bool)this["AlwaysOnTop"]; }
            // This changes only the value in memory; it is written to the store when Save is
            // called.
            set { this["AlwaysOnTop"] = value; }
        }
    }
}
