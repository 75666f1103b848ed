/*
 * Pairs running processes with the paths of their executables. GetProcesses keeps only processes
 * whose main module can be read and whose file exists; it disposes the rest at once. Description
 * is read from the file's version info, and Owner is asked of WMI's Win32_Process GetOwner.
 * Callers own the returned objects and must dispose them, which disposes the underlying Process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;

namespace PowerTriggersWcf
{
    /// <summary>
    /// A running process with the path of its executable.
    /// </summary>
    class PWTProcess : IDisposable
    {
        private PWTProcess(Process process, string exePath)
        {
            Process = process;
            ExePath = exePath;
        }

        internal static IList<PWTProcess> GetProcesses()
        {
            var processes = new List<PWTProcess>();
            foreach (var process in Process.GetProcesses())
            {
                try
                {
                    var exePath = process.MainModule.FileName;
                    if (File.Exists(exePath))
                    {
                        processes.Add(new PWTProcess(process, exePath));
                        // Skips the Dispose below for kept processes; a process whose MainModule
                        // read throws, or whose file is missing, falls through and is disposed.
                        continue;
                    }
                }
                catch { }
                process.Dispose();
            }
            return processes;
        }

        internal Process Process { get; private set; }

        internal string ExePath { get; private set; }

        internal string Description
        {
            get
            {
                var description = FileVersionInfo.GetVersionInfo(ExePath).FileDescription;
                // With no version description, C:\Tools\app.exe is shown as "app.exe".
                return string.IsNullOrEmpty(description) ? Path.GetFileName(ExePath) : description;
            }
        }

        /// <summary>
        /// The owner of the process as DOMAIN\user, or null when WMI can't tell.
        /// </summary>
        internal string Owner
        {
            get
            {
                using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Process WHERE ProcessId = " + Process.Id))
                using (var processes = searcher.Get())
                {
                    foreach (ManagementObject process in processes)
                    using (process)
                    {
                        var owner = new object[2];
                        if (Convert.ToInt32(process.InvokeMethod("GetOwner", owner)) == 0)
                        { return owner[1] + "\\" + owner[0]; }
                    }
                }
                return null;
            }
        }

        public void Dispose()
        {
            Process.Dispose();
        }
    }
}
