using System;
using System.Linq;
using System.Management;

namespace PowerTriggersWcf
{
    enum SetupApiError : uint
    {
        Success = 0
    }

    static class DeviceHelper
    {
        /// <summary>
        /// Enables or disables the device through WMI's Win32_PnPEntity, which does what SetupAPI's class installer would.
        /// </summary>
        internal static SetupApiError SetDeviceEnabled(Guid classGuid, string deviceId, bool enable)
        {
            // Backslashes and quotes are escaped for the WQL literal, so PCI\VEN becomes PCI\\VEN.
            // First throws when no device matches.
            using (var searcher = new ManagementObjectSearcher("SELECT * from Win32_PnPEntity WHERE DeviceID = '" + deviceId.Replace(@"\", @"\\").Replace("'", @"\'") + "'"))
            using (var device = searcher.Get().OfType<ManagementObject>().First())
            {
                // The WMI method's return code is cast directly, so 0 reads as Success.
                return (SetupApiError)Convert.ToUInt32(device.InvokeMethod(enable ? "Enable" : "Disable", null));
            }
        }
    }
}
