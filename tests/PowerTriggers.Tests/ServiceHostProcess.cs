/*
 * Runs the service as a child process for tests. The constructor copies the service's build output
 * into a fresh temp folder and finds the host exe in the matching build folder. Start launches it
 * under mono with WINDOWS_STANDIN_DIR set to the folder's state directory, then waits for its
 * ready line. Seed and Read work on files in that directory. Client caches one channel per run,
 * and Subscribe opens a callback channel whose history a recorder keeps. Every host listens on the
 * same fixed endpoints, so the assembly attribute runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PowerTriggersWcf;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PowerTriggers.Tests
{
    /// <summary>
    /// The service as the README starts it: PowerTriggersService.exe under the stand-in host, run from a copy of
    /// its build output, with stand-in state of its own.
    /// </summary>
    public sealed class ServiceHostProcess : IDisposable
    {
        /// <summary>
        /// Raises the message and buffer limits to 16777216 bytes (16 × 1024 × 1024) for large
        /// payloads such as history data.
        /// </summary>
        private static readonly NetTcpBinding binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = 16777216, MaxBufferSize = 16777216 };
        private readonly List<Process> programs = new List<Process>();
        private Process host;
        private IPowerTriggersWcf client;

        /// <summary>
        /// A new GUID gives each instance its own folder for the service copy and its state.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "pt-tests-" + Guid.NewGuid().ToString("N"));

        public ServiceHostProcess()
        {
            var output = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'));
            // For root/tests/PowerTriggers.Tests/bin/A/B, five parents up is the root, and build
            // becomes bin/A/B.
            var root = output.Parent.Parent.Parent.Parent.Parent.FullName;
            var build = Path.Combine("bin", output.Parent.Name, output.Name);
            // XML files are left out of the copy.
            foreach (var file in Directory.GetFiles(Path.Combine(root, "PowerTriggersService", build)).Where(f => !f.EndsWith(".xml")))
            {
                File.Copy(file, Path.Combine(Directory.CreateDirectory(ServiceDir).FullName, Path.GetFileName(file)));
            }
            HostExe = Path.Combine(root, "stubs", "WindowsServiceHost", build, "WindowsServiceHost.exe");
            // Creating the services folder lets Seed write "services/…" files before Start.
            Directory.CreateDirectory(Path.Combine(StandInDir, "services"));
        }

        public string ServiceDir => Path.Combine(Folder, "service");
        public string StandInDir => Path.Combine(Folder, "standin");
        private string HostExe { get; }

        public ServiceHostProcess Start()
        {
            var startInfo = new ProcessStartInfo("mono", $"\"{HostExe}\" \"{Path.Combine(ServiceDir, "PowerTriggersService.exe")}\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
            startInfo.EnvironmentVariables["WINDOWS_STANDIN_DIR"] = StandInDir;
            host = Process.Start(startInfo);
            // Blocks on the host's first output line, written after OnStart; any other line fails
            // the test.
            Assert.Contains("is running", host.StandardOutput.ReadLine());
            return this;
        }

        public void Send(string command) => host.StandardInput.WriteLine(command);

        public void Stop()
        {
            // The cached channel belongs to this run, so it is aborted before the host goes away
            // and cleared for the next Start.
            if (client != null)
            {
                ((IClientChannel)client).Abort();
                client = null;
            }
            // "stop" makes the host run OnStop and exit, which must happen within 30 seconds.
            Send("stop");
            Assert.True(host.WaitForExit(30000));
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        /// <summary>
        /// One channel a run of the service: Mono's service accepts no more connections once enough sessions are open.
        /// </summary>
        public IPowerTriggersWcf Client() => client ?? (client =
            ChannelFactory<IPowerTriggersWcf>.CreateChannel(binding, new EndpointAddress("net.tcp://localhost:8731/powertriggerswcf/service")));

        public HistoryRecorder Subscribe()
        {
            var recorder = new HistoryRecorder();
            var channel = DuplexChannelFactory<IPowerTriggersWcfCallback>.CreateChannel(new InstanceContext(recorder), binding, new EndpointAddress("net.tcp://localhost:8732/powertriggerswcf/callback"));
            // Subscribes before requesting the history, so the first snapshot reaches the
            // recorder.
            channel.SubscribeHistoryChangedEvent();
            channel.RequestHistoryCallback();
            return recorder;
        }

        public void Seed(string name, params string[] lines) => File.WriteAllLines(Path.Combine(StandInDir, name), lines);

        public string Read(string name) => File.ReadAllText(Path.Combine(StandInDir, name));

        /// <summary>
        /// Starts a copy of sleep at a path of this test's own, as the given user or as this one.
        /// </summary>
        public Process StartProgram(string path, string user = null)
        {
            if (!File.Exists(path))
            {
                // The copy is made only once per path, so a second start reuses it.
                File.Copy("/bin/sleep", path);
            }
            // The argument 300 keeps the program running for 300 seconds; runuser starts it as
            // another user.
            var program = user == null ? Process.Start(path, "300") : Process.Start("runuser", $"-u {user} -- {path} 300");
            programs.Add(program);
            // A short pause lets the program start before the caller looks for it.
            Thread.Sleep(300);
            return program;
        }

        public void Dispose()
        {
            if (host != null && !host.HasExited)
            {
                Stop();
            }
            // Kills programs started here by ID, and any process whose executable lies under
            // Folder.
            foreach (var program in Process.GetProcesses().Where(p => programs.Any(q => q.Id == p.Id) || IsOurs(p)))
            {
                program.Kill();
            }
            Directory.Delete(Folder, true);
        }

        private bool IsOurs(Process process)
        {
            // Reading MainModule can throw for some processes; those are treated as not started
            // here.
            try { return process.MainModule.FileName.StartsWith(Folder); }
            catch { return false; }
        }
    }

    public class HistoryRecorder : IPowerTriggersEvents
    {
        /// <summary>
        /// Holds only the latest snapshot; each callback replaces it.
        /// </summary>
        private HistoryData last;

        public void HistoryChanged(HistoryData history) => last = history;

        /// <summary>
        /// Waits for a history header with this text and at least this many details.
        /// </summary>
        public HistoryHeader WaitFor(string text, int details)
        {
            // 300 tries at 100 ms each give about 30 seconds.
            for (int i = 0; i < 300; i++)
            {
                // Takes the last matching header; before the first callback, last is null and the
                // loop waits.
                var header = last?.History.LastOrDefault(h => h.Text == text && h.Details.Length >= details);
                if (header != null)
                {
                    return header;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("No history header " + text);
        }
    }
}
