// Stand-in for WMI (System.Management): answers the WQL that Power Triggers sends. Win32_PnPEntity is the
// devices file of the stand-in folder (a line a device: DeviceID, Name, ClassGuid, Manufacturer, Status, by tabs),
// with its Enable and Disable methods; Win32_Process is this machine's /proc, with GetOwner from /etc/passwd.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using WindowsStandIns;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        /// <summary>
        /// Only one WHERE test of the form property = value is accepted, and any other WQL, such as
        /// AND, OR or LIKE, fails with Invalid query here, unlike WMI, which supports them.
        /// </summary>
        private static readonly Regex Wql = new Regex(@"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*(?:'((?:[^'\\]|\\.)*)'|(\S+)))?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            var match = Wql.Match(queryString);
            if (!match.Success)
            {
                throw new ManagementException("Invalid query");
            }
            IEnumerable<ManagementObject> objects;
            switch (match.Groups[1].Value.ToLowerInvariant())
            {
                case "win32_pnpentity":
                    objects = StandInState.ReadLines("devices").Where(line => line.Trim().Length > 0).Select(line => ManagementObject.Device(line.Split('\t')));
                    break;
                case "win32_process":
                    objects = Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(name => name.All(char.IsDigit)).Select(ManagementObject.Process);
                    break;
                default:
                    throw new ManagementException("Invalid class");
            }
            if (match.Groups[2].Success)
            {
                var property = match.Groups[2].Value;
                var value = match.Groups[3].Success ? Regex.Replace(match.Groups[3].Value, @"\\(.)", "$1") : match.Groups[4].Value;
                objects = objects.Where(mo => string.Equals(Convert.ToString(mo.GetPropertyValue(property)), value, StringComparison.OrdinalIgnoreCase));
            }
            return new ManagementObjectCollection(objects.ToList());
        }

        public void Dispose()
        { }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly IList<ManagementObject> objects;

        internal ManagementObjectCollection(IList<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        public void Dispose()
        { }
    }

    public class ManagementObject : IDisposable
    {
        private readonly IDictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal static ManagementObject Device(string[] fields)
        {
            var device = new ManagementObject();
            var names = new[] { "DeviceID", "Name", "ClassGuid", "Manufacturer", "Status" };
            for (int i = 0; i < names.Length; i++)
            {
                device.properties[names[i]] = i < fields.Length ? fields[i] : null;
            }
            device.properties["PNPDeviceID"] = device.properties["DeviceID"];
            device.properties["SystemCreationClassName"] = "Win32_ComputerSystem";
            return device;
        }

        internal static ManagementObject Process(string processId)
        {
            var process = new ManagementObject();
            // A process here has only ProcessId, so asking for Name or any other Win32_Process
            // property throws Not found, unlike WMI, which fills them in.
            process.properties["ProcessId"] = uint.Parse(processId);
            return process;
        }

        public object GetPropertyValue(string propertyName)
        {
            if (!properties.ContainsKey(propertyName))
            {
                throw new ManagementException("Not found");
            }
            return properties[propertyName];
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            switch (methodName.ToLowerInvariant())
            {
                case "enable":
                    return SetDeviceStatus("OK");
                case "disable":
                    return SetDeviceStatus("Error");
                case "getowner":
                    return GetOwner(args);
                default:
                    throw new ManagementException("Method not found");
            }
        }

        public void Dispose()
        { }

        private uint SetDeviceStatus(string status)
        {
            var path = StandInState.PathOf("devices");
            var lines = StandInState.ReadLines("devices");
            for (int i = 0; i < lines.Length; i++)
            {
                var fields = lines[i].Split('\t');
                if (fields.Length >= 5 && fields[0] == (string)properties["DeviceID"])
                {
                    fields[4] = status;
                    lines[i] = string.Join("\t", fields);
                    File.WriteAllLines(path, lines);
                    properties["Status"] = status;
                    return 0;
                }
            }
            return 0xE000020B; // no such device instance
        }

        private uint GetOwner(object[] args)
        {
            try
            {
                var uid = File.ReadAllLines("/proc/" + properties["ProcessId"] + "/status")
                    .First(line => line.StartsWith("Uid:")).Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
                var user = File.ReadAllLines("/etc/passwd").Select(line => line.Split(':')).Where(f => f.Length > 2 && f[2] == uid).Select(f => f[0]).FirstOrDefault();
                // The domain is always this machine's name, and the user falls back to the numeric
                // uid. WMI instead gives the account's own domain and name.
                args[0] = user ?? uid;
                args[1] = Environment.MachineName;
                return 0;
            }
            catch (IOException)
            {
                return 8; // unknown failure: the process has gone
            }
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message)
            : base(message)
        { }
    }
}
