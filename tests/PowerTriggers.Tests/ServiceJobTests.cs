/*
 * Checks the service end to end through its client: suspend and resume data stored with PutData
 * comes back after a host restart, the lists of available process tasks include a program the host
 * started, CreateTask returns the matching task subclass with its default properties, and RunTest
 * pushes its history to a subscriber and keeps it across a restart. xUnit makes a new instance for
 * each test, so every test starts its own host in the field initializer and shuts it down in
 * Dispose.
 */
using System.IO;
using System.Linq;
using PowerTriggersWcf;
using Xunit;

namespace PowerTriggers.Tests
{
    /// <summary>
    /// The calls of the service's contract, made to the service as its host starts it.
    /// </summary>
    public class ServiceJobTests : System.IDisposable
    {
        private readonly ServiceHostProcess host = new ServiceHostProcess().Start();

        public void Dispose() => host.Dispose();

        [Fact]
        public void PutDataIsWhatGetDataReturnsAfterARestart()
        {
            var client = host.Client();
            var data = client.GetData();
            // A fresh host starts with no suspend tasks and four default task properties.
            Assert.Empty(data.SuspendTasks);
            Assert.Equal(4, data.DefaultTaskProperties.Count);
            // The fetched data object is changed in place and sent back whole with PutData.
            data.SuspendTasks = new[] { client.CreateTask(TaskTypes.StopProcess, "sleep", "/bin/sleep", "", "") };
            data.ResumeTasks = new[] { client.CreateTask(TaskTypes.Service, "Print Spooler", "Spooler", "Running", "") };
            Assert.True(client.PutData(data));

            // The restart means GetData must return what PutData stored, not what the first client
            // held.
            host.Restart();

            data = host.Client().GetData();
            // The task's ID is the third string given to CreateTask, here the program path.
            Assert.Equal("/bin/sleep", Assert.Single(data.SuspendTasks).ID);
            Assert.Equal(TaskTypes.Service, Assert.Single(data.ResumeTasks).TaskType);
        }

        [Fact]
        public void AvailableProcessTasksListTheRunningPrograms()
        {
            // The program takes the host folder's name and lies inside that folder, so its path is
            // unique to this host.
            var name = Path.GetFileName(host.Folder);
            var path = Path.Combine(host.Folder, name);
            host.StartProgram(path);
            var client = host.Client();

            // The running program must appear by full path in both lists, with its file name as
            // the description and the subclass that fits each list.
            Assert.Contains(client.GetAllAvailableTasks(TaskTypes.StartProcess), t => t.ID == path && t.Description == name && t is TaskStartProcess);
            Assert.Contains(client.GetAllAvailableTasks(TaskTypes.StopProcess), t => t.ID == path && t is TaskStopProcess);
        }

        [Fact]
        public void CreateTaskGivesTheTaskTypeWithItsDefaultProperties()
        {
            var task = host.Client().CreateTask(TaskTypes.Device, "Disk", @"IDE\DISK", "OK", "Disks");

            Assert.IsType<TaskDevice>(task);
            Assert.Equal(@"IDE\DISK", task.ID);
            // A device task has exactly one property, and ReEnable is selected by default.
            Assert.Equal(TaskPropertyChoiceTypes.ReEnable, Assert.Single(task.Properties).SelectedChoice);
        }

        [Fact]
        public void RunTestPushesItsHistoryToSubscribersAndTheHistoryOutlivesARestart()
        {
            var path = Path.Combine(host.Folder, "napper");
            var program = host.StartProgram(path);
            var client = host.Client();
            var start = client.CreateTask(TaskTypes.StartProcess, "true", "/bin/true", "", "");
            start.Properties.Single(p => p.Name == TaskPropertyNames.AppliesTo).SelectedChoice = TaskPropertyChoiceTypes.ServiceAccount;
            var stop = client.CreateTask(TaskTypes.StopProcess, "napper", path, "", "");
            // Stop is passed first but has Sequence 1, while start keeps the Sequence CreateTask
            // gave it; start's detail still comes first, so the run follows Sequence, not array
            // order.
            stop.Sequence = 1;
            // Subscribing before RunTest lets the recorder catch the history as it is pushed.
            var recorder = host.Subscribe();

            client.RunTest("Resume", new[] { stop, start });

            var header = recorder.WaitFor("Test Resume", 2);
            Assert.Equal(new[] { "Process 'true' successfully started", "Process 'napper' successfully stopped (1 running)" }, header.Details.Select(d => d.Text));
            // The program exiting within five seconds shows that the stop task really ended it.
            Assert.True(program.WaitForExit(5000));
            host.Restart();
            // A new subscriber after the restart still receives both details, so the history
            // outlives the host.
            Assert.Equal(2, host.Subscribe().WaitFor("Test Resume", 2).Details.Length);
        }
    }
}
