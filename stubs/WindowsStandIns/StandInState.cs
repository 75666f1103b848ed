// Stand-in state: the folder in which the Windows stand-ins of this assembly keep what Windows would
// (services, devices, accounts), named by WINDOWS_STANDIN_DIR, by default a folder in the temp directory.
using System;
using System.IO;

namespace WindowsStandIns
{
    public static class StandInState
    {
        public static string PathOf(string name)
        {
            var folder = Environment.GetEnvironmentVariable("WINDOWS_STANDIN_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "windows-standin");
            }
            var path = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }

        internal static string[] ReadLines(string name)
        {
            var path = PathOf(name);
            return File.Exists(path) ? File.ReadAllLines(path) : new string[0];
        }

        internal static bool IsThisComputer(string machineName)
        {
            return machineName == "." || string.Equals(machineName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(machineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
