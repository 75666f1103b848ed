/*
 * Launches the executable at ID and may then wait on it. The AppliesTo property chooses whose
 * account runs it: the service's own account, one user whose encrypted credentials are stored in
 * the property's additional data, or the user of every active session, through the Terminal
 * Services API and CreateProcessAsUser. The Action property then picks no wait, wait for exit,
 * wait for input idle, or a fixed pause. Results go unsaved into the history header, and the
 * collected Process objects are disposed in the finally block whether the run succeeds or fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace PowerTriggersWcf
{
    [DataContract(Namespace = "http://PWTWcf")]
    class TaskStartProcess : Task
    {
        private TaskStartProcess()
            : base(TaskTypes.StartProcess, true)
        { }

        internal TaskStartProcess(bool setDefaultProperties)
            : base(TaskTypes.StartProcess, setDefaultProperties)
        { }

        internal TaskStartProcess(PWTProcess process)
            : this()
        {
            Description = process.Description;
            Status = "Running";
            ID = process.ExePath;
        }

        internal override bool PerformAction(HistoryHeader historyHeader)
        {
            // Declared outside the try, so the finally block can dispose whatever was started even
            // when a later step throws.
            var processes = new List<Process>();
            try
            {
                var appliesTo = GetSelectedAppliesTo();
                switch (appliesTo.ChoiceType)
                {
                    case TaskPropertyChoiceTypes.ServiceAccount:
                        processes.Add(Process.Start(new ProcessStartInfo(ID) { UseShellExecute = false }));
                        break;
                    case TaskPropertyChoiceTypes.SpecifiedLoggedOnUsername:
                        {
                            var credentials = (string[])appliesTo.AdditionalData;
                            var username = Service.DecryptString(credentials[0]).Split('\\');
                            var password = new SecureString();
                            // An empty stored password skips decryption and leaves an empty
                            // SecureString.
                            foreach (var c in credentials[1].Length == 0 ? string.Empty : Service.DecryptString(credentials[1]))
                            { password.AppendChar(c); }
                            var startInfo = new ProcessStartInfo(ID) { UseShellExecute = false, Domain = username[0], UserName = username[username.Length - 1], Password = password };
                            processes.Add(Process.Start(startInfo));
                            break;
                        }
                    case TaskPropertyChoiceTypes.AllLoggedOnUsernames:
                        processes.AddRange(StartInLoggedOnSessions());
                        break;
                    default:
                        throw new NotSupportedException(string.Format("AppliesTo '{0}' is not supported for process '{1}'", appliesTo.ChoiceType.ToString(), this.Description));
                }

                // The action applies to every started process, so with no active sessions the
                // waits have nothing to wait on.
                var action = GetSelectedAction();
                switch (action.ChoiceType)
                {
                    case TaskPropertyChoiceTypes.NoWait:
                        break;
                    case TaskPropertyChoiceTypes.WaitForExit:
                        // No timeout, so the whole batch blocks until every started process exits.
                        processes.ForEach(p => p.WaitForExit());
                        break;
                    case TaskPropertyChoiceTypes.WaitForIdle:
                        // WaitForInputIdle throws for a process without a message loop, which
                        // lands in the catch as an error.
                        processes.ForEach(p => p.WaitForInputIdle());
                        break;
                    case TaskPropertyChoiceTypes.Pause:
                        // AdditionalData holds milliseconds, so 5000 pauses the batch for five
                        // seconds whatever the processes do.
                        Thread.Sleep(Convert.ToInt32(action.AdditionalData));
                        break;
                    default:
                        throw new NotSupportedException(string.Format("ProcessAction '{0}' is not a supported action for process '{1}'", action.ChoiceType.ToString(), this.Description));
                }
                Service.AddHistory(historyHeader, HistorySeverityLevels.Success, string.Format("Process '{0}' successfully started", this.Description), false);
                return true;
            }
            catch (Exception ex)
            {
                string message = string.Format("Error when attempting '{0}' on process '{1}'. Error={2}", GetSelectedAction().ChoiceType.ToString(), this.Description, ex.Message.Trim());
                Service.AddHistory(historyHeader, HistorySeverityLevels.Error, message, false);
                return false;
            }
            finally
            {
                processes.ForEach(p => p.Dispose());
            }
        }

        /// <summary>
        /// Starts the process in the session of each logged on user, as that user.
        /// </summary>
        private List<Process> StartInLoggedOnSessions()
        {
            var processes = new List<Process>();
            IntPtr sessionInfo;
            int count;
            try
            {
                // IntPtr.Zero means the local server, 0 is the reserved argument and 1 the
                // version; on failure, Win32Exception reads the last error set by the call.
                if (!WTSEnumerateSessions(IntPtr.Zero, 0, 1, out sessionInfo, out count))
                { throw new System.ComponentModel.Win32Exception(); }
            }
            catch (DllNotFoundException)
            {
                // P/Invoke raises DllNotFoundException when wtsapi32.dll cannot be loaded, which
                // surfaces here as an unsupported AppliesTo choice.
                throw new NotSupportedException("Starting a process for all logged on users needs the Windows Terminal Services API (wtsapi32.dll), which this machine lacks");
            }
            try
            {
                for (int i = 0; i < count; i++)
                {
                    // The buffer is a packed array, so entry i starts at i times the struct size:
                    // on 64-bit the size is 24, putting the third entry at offset 48.
                    var session = (WTS_SESSION_INFO)Marshal.PtrToStructure(sessionInfo + i * Marshal.SizeOf(typeof(WTS_SESSION_INFO)), typeof(WTS_SESSION_INFO));
                    IntPtr token;
                    // Sessions that are not active, or whose user token cannot be obtained, are
                    // skipped silently rather than reported.
                    if (session.State != WTSActive || !WTSQueryUserToken(session.SessionId, out token))
                    { continue; }
                    try
                    {
                        var startupInfo = new STARTUPINFO();
                        startupInfo.cb = Marshal.SizeOf(typeof(STARTUPINFO));
                        // Puts the new process on the user's interactive desktop instead of an
                        // invisible one.
                        startupInfo.lpDesktop = @"winsta0\default";
                        PROCESS_INFORMATION processInformation;
                        // The quoted command line keeps a path containing spaces as one first
                        // argument, and the null environment gives the child the service's
                        // environment.
                        if (!CreateProcessAsUser(token, ID, "\"" + ID + "\"", IntPtr.Zero, IntPtr.Zero, false, 0, IntPtr.Zero, null, ref startupInfo, out processInformation))
                        { throw new System.ComponentModel.Win32Exception(); }
                        // Both handles are closed at once because GetProcessById opens its own
                        // handle from the process ID.
                        CloseHandle(processInformation.hThread);
                        CloseHandle(processInformation.hProcess);
                        processes.Add(Process.GetProcessById(processInformation.dwProcessId));
                    }
                    finally
                    {
                        // The token is closed for each session whether or not the process started.
                        CloseHandle(token);
                    }
                }
            }
            finally
            {
                // Frees the session array even when a start throws partway through the sessions.
                WTSFreeMemory(sessionInfo);
            }
            return processes;
        }

        /// <summary>
        /// The active value of the native WTS_CONNECTSTATE_CLASS enumeration.
        /// </summary>
        private const int WTSActive = 0;

        /// <summary>
        /// Must match the native layout for both the size and the offsets; pWinStationName is never
        /// read, but it sets where State lies.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WTS_SESSION_INFO
        {
            public int SessionId;
            public IntPtr pWinStationName;
            public int State;
        }

        /// <summary>
        /// Unicode matches the CreateProcessAsUserW entry point and marshals the string fields as
        /// wide strings; cb must hold this struct's size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct STARTUPINFO
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX;
            public int dwY;
            public int dwXSize;
            public int dwYSize;
            public int dwXCountChars;
            public int dwYCountChars;
            public int dwFillAttribute;
            public int dwFlags;
            public short wShowWindow;
            public short cbReserved2;
            public IntPtr lpReserved2;
            public IntPtr hStdInput;
            public IntPtr hStdOutput;
            public IntPtr hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSEnumerateSessions(IntPtr hServer, int reserved, int version, out IntPtr sessionInfo, out int count);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr memory);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(int sessionId, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcessAsUser(IntPtr token, string applicationName, string commandLine, IntPtr processAttributes, IntPtr threadAttributes, bool inheritHandles, int creationFlags, IntPtr environment, string currentDirectory, ref STARTUPINFO startupInfo, out PROCESS_INFORMATION processInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
