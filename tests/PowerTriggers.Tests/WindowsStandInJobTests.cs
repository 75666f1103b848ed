/*
 * Runs the service in a host whose environment comes from seeded files: one file per service with
 * its status, a tab-separated device list and an accounts list, all written before the host
 * starts. After tasks run, the tests read these files back to check that the service changed them,
 * and they also check listing, stopping one user's processes, authenticating with encrypted
 * strings, and suspend and resume sent to the host with the history saved on stop. CreateTask
 * builds a task with a chosen action and sequence, and RunTest subscribes before running and
 * returns each detail as "Severity: Text".
 */
using System;
using System.IO;
using System.Linq;
using PowerTriggersWcf;
using Xunit;

namespace PowerTriggers.Tests
{
    /// <summary>
    /// The service's jobs on what Windows would hold (services, devices, accounts, users' processes, power
    /// changes), here held by the stand-ins, as the service's host starts it.
    /// </summary>
    public class WindowsStandInJobTests : IDisposable
    {
        /// <summary>
        /// The host is not started here, because the constructor must seed the files first.
        /// </summary>
        private readonly ServiceHostProcess host = new ServiceHostProcess();

        public WindowsStandInJobTests()
        {
            host.Seed("services/Spooler", "Print Spooler", "Running");
            host.Seed("services/W3SVC", "Web Server", "Running");
            host.Seed("services/Fax", "Fax", "Stopped");
            // Each device line splits on tabs into five fields with the status last, at index 4,
            // which the device test reads back.
            host.Seed("devices", "PCI\\NIC\t Network Adapter\t{4d36e972-e325-11ce-bfc1-08002be10318}\tIntel\tOK",
                "USB\\HUB\tUSB Hub\t{36fc9e60-c465-11cf-8056-444553540000}\tIntel\tError");
            // An account line pairs a user name and a password, separated by a tab.
            host.Seed("accounts", "alice\tsecret");
            host.Start();
        }

        public void Dispose() => host.Dispose();

        private Task CreateTask(TaskTypes taskType, string id, TaskPropertyChoiceTypes action, int sequence)
        {
            // The id serves as both the description and the ID.
            var task = host.Client().CreateTask(taskType, id, id, "", "");
            task.Properties.Single(p => p.Name == TaskPropertyNames.Action).SelectedChoice = action;
            task.Sequence = sequence;
            return task;
        }

        private string[] RunTest(string testType, params Task[] tasks)
        {
            var recorder = host.Subscribe();
            host.Client().RunTest(testType, tasks);
            // Waits for the "Test" header named for the test type, expecting one detail per task,
            // and flattens each detail to a line such as "Success: Device 'PCI\NIC' successfully
            // disabled".
            return recorder.WaitFor("Test " + testType, tasks.Length).Details.Select(d => d.Severity + ": " + d.Text).ToArray();
        }

        [Fact]
        public void ServicesAndDevicesAreListedWithConfiguredOnesThatAreGone()
        {
            var client = host.Client();
            var data = client.GetData();
            // A configured service that no seeded file holds must still be listed.
            data.SuspendTasks = new[] { client.CreateTask(TaskTypes.Service, "Gone Service", "Gone", "Stopped", "") };
            client.PutData(data);
            // a device that reports no class GUID
            File.AppendAllLines(Path.Combine(host.StandInDir, "devices"), new[] { "ACPI\\BTN\tPower Button" });

            // Sorting by description keeps the assert independent of the listing order; besides
            // the three seeded services and the configured one, one more entry is expected.
            Assert.Equal(new[] { "Fax", "Gone Service", "Power Triggers", "Print Spooler", "Web Server" }, client.GetAllAvailableTasks(TaskTypes.Service).Select(t => t.Description).OrderBy(d => d));
            var devices = client.GetAllAvailableTasks(TaskTypes.Device);
            Assert.Equal(new[] { "ACPI\\BTN", "PCI\\NIC", "USB\\HUB" }, devices.Select(t => t.ID).OrderBy(id => id));
            // The status comes from the last field of the device's line.
            Assert.Equal("Error", devices.Single(t => t.ID == "USB\\HUB").Status);
        }

        [Fact]
        public void ServiceTasksChangeTheServicesStatus()
        {
            // W3SVC is stopped at sequence 1 and again at 3; the second stop finds it already
            // stopped and yields an Error, while the Restart leaves Spooler Running.
            var details = RunTest("Services", CreateTask(TaskTypes.Service, "Spooler", TaskPropertyChoiceTypes.Restart, 0),
                CreateTask(TaskTypes.Service, "W3SVC", TaskPropertyChoiceTypes.Stop, 1),
                CreateTask(TaskTypes.Service, "Fax", TaskPropertyChoiceTypes.Start, 2),
                CreateTask(TaskTypes.Service, "W3SVC", TaskPropertyChoiceTypes.Stop, 3));

            Assert.Equal(new[] { "Success", "Success", "Success", "Error" }, details.Select(d => d.Split(':')[0]));
            Assert.Contains("has not been started", details[3]);
            // A service file ends with its status line and a newline, so EndsWith checks the
            // latest status.
            Assert.EndsWith("Running\n", host.Read("services/Spooler"));
            Assert.EndsWith("Stopped\n", host.Read("services/W3SVC"));
            Assert.EndsWith("Running\n", host.Read("services/Fax"));
        }

        [Fact]
        public void DeviceTasksChangeTheDevicesStatus()
        {
            var details = RunTest("Disable", CreateTask(TaskTypes.Device, "PCI\\NIC", TaskPropertyChoiceTypes.Disable, 0),
                CreateTask(TaskTypes.Device, "USB\\HUB", TaskPropertyChoiceTypes.Enable, 1));
            Assert.Equal(new[] { "Success: Device 'PCI\\NIC' successfully disabled", "Success: Device 'USB\\HUB' successfully enabled" }, details);
            // Trim drops the trailing newline so the split gives exactly the two device lines; a
            // disabled device reads Error and an enabled one reads OK.
            Assert.Equal(new[] { "Error", "OK" }, host.Read("devices").Trim().Split('\n').Select(line => line.Split('\t')[4]));

            // A device with no line in the file gives an Error detail while the other task in the
            // batch still succeeds.
            details = RunTest("ReEnable", CreateTask(TaskTypes.Device, "PCI\\NIC", TaskPropertyChoiceTypes.ReEnable, 0),
                CreateTask(TaskTypes.Device, "PCI\\GONE", TaskPropertyChoiceTypes.Disable, 1));
            Assert.Equal("Success: Device 'PCI\\NIC' successfully re-enabled", details[0]);
            Assert.StartsWith("Error: Error when attempting 'Disable' on device 'PCI\\GONE'", details[1]);
            // Re-enabling puts the first line back exactly as seeded, ending in OK.
            Assert.StartsWith("PCI\\NIC\t Network Adapter\t{4d36e972-e325-11ce-bfc1-08002be10318}\tIntel\tOK", host.Read("devices"));
        }

        [Fact]
        public void StopProcessForASpecificUsernameStopsOnlyThatUsersCopies()
        {
            var path = Path.Combine(host.Folder, "napper");
            var ours = host.StartProgram(path);
            // A second copy of the same program runs as the user "nobody".
            host.StartProgram(path, "nobody");
            var task = CreateTask(TaskTypes.StopProcess, path, TaskPropertyChoiceTypes.WaitForExit, 0);
            var appliesTo = task.Properties.Single(p => p.Name == TaskPropertyNames.AppliesTo);
            appliesTo.SelectedChoice = TaskPropertyChoiceTypes.SpecifiedUsername;
            // The user name is qualified with the machine name and encrypted; the password is left
            // empty.
            appliesTo.Choices.Single(c => c.ChoiceType == TaskPropertyChoiceTypes.SpecifiedUsername).AdditionalData = new[] { Service.EncryptString(Environment.MachineName + "\\nobody"), string.Empty };

            // "(1 running)" counts only the copy owned by the named user, so our own copy keeps
            // running.
            Assert.Equal($"Success: Process '{path}' successfully stopped (1 running)", Assert.Single(RunTest("Stop", task)));
            Assert.False(ours.HasExited);
        }

        [Fact]
        public void AuthenticateUserChecksTheMachinesAccounts()
        {
            var client = host.Client();
            // Both the user name and the password are sent encrypted, and the user name is passed
            // by ref because the call rewrites it.
            var username = Service.EncryptString("alice");
            string error;
            Assert.True(client.AuthenticateUser(ref username, Service.EncryptString("secret"), out error));
            // On success the user name comes back qualified with the machine name.
            Assert.Equal(Environment.MachineName + "\\alice", Service.DecryptString(username));

            username = Service.EncryptString("alice");
            Assert.False(client.AuthenticateUser(ref username, Service.EncryptString("wrong"), out error));
            Assert.Equal("Error Validating User Credentials: The username and password did not authenticate successfully", error);

            username = Service.EncryptString("alice");
            // A password sent without encryption fails even though it is correct.
            Assert.False(client.AuthenticateUser(ref username, "secret", out error));

            username = Service.EncryptString("somedomain\\alice");
            // A user name qualified with another domain does not match the machine's account.
            Assert.False(client.AuthenticateUser(ref username, Service.EncryptString("secret"), out error));
        }

        [Fact]
        public void SuspendAndResumeRunTheirTasksAndStopSavesTheHistory()
        {
            var client = host.Client();
            var data = client.GetData();
            data.SuspendTasks = new[] { CreateTask(TaskTypes.Service, "Spooler", TaskPropertyChoiceTypes.Stop, 0) };
            data.ResumeTasks = new[] { CreateTask(TaskTypes.Service, "Spooler", TaskPropertyChoiceTypes.Start, 0) };
            client.PutData(data);
            var recorder = host.Subscribe();

            // Send delivers the event by name; suspend runs the stored SuspendTasks under a
            // "Suspend" header.
            host.Send("suspend");
            Assert.Equal("Service 'Spooler' successfully stopped", recorder.WaitFor("Suspend", 1).Details.Single().Text);
            Assert.EndsWith("Stopped\n", host.Read("services/Spooler"));
            host.Send("resume");
            Assert.Equal("Service 'Spooler' successfully started", recorder.WaitFor("Resume", 1).Details.Single().Text);
            // After the host stops, the service's own status file reads Stopped and History.xml in
            // ServiceDir holds the resume detail.
            host.Stop();

            Assert.EndsWith("Stopped\n", host.Read("services/Power Triggers"));
            Assert.Contains("Service 'Spooler' successfully started", File.ReadAllText(Path.Combine(host.ServiceDir, "History.xml")));
        }
    }
}
