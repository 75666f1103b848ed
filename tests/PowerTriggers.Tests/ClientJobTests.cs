/*
 * Drives the client's main window and its dialogs end to end against a service host started for
 * each test. The constructor seeds two services and an account, starts the host, points this
 * process at the same state folder and stores one suspend task before the program opens its
 * window. Tests work the controls through User and pump the message loop wherever results arrive
 * asynchronously through the history callback. Dispose exits the application, clears the chosen
 * server name and stops the host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PowerTriggers.ServiceReference;
using Xunit;
using Wcf = PowerTriggersWcf;

namespace PowerTriggers.Tests
{
    /// <summary>
    /// The client's screens, as the program joins them, against the service as its host starts it.
    /// </summary>
    public class ClientJobTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own host, folder and
        /// service process.
        /// </summary>
        private readonly ServiceHostProcess host = new ServiceHostProcess();
        private readonly ProgramContext program;
        private readonly frmMain mainForm;

        public ClientJobTests()
        {
            host.Seed("services/Spooler", "Print Spooler", "Running");
            host.Seed("services/W3SVC", "Web Server", "Running");
            host.Seed("accounts", "alice\tsecret");
            host.Start();
            // The client's own checks of services and accounts then read the same files the host
            // was seeded with.
            Environment.SetEnvironmentVariable("WINDOWS_STANDIN_DIR", host.StandInDir);
            using (var client = WcfClientFactory.OpenWcfClient())
            {
                var data = client.GetData();
                // Replaces the stored suspend list with a single service task; the window then
                // shows it as "Print Spooler:Restart".
                data.SuspendTasks = new[] { client.CreateTask(TaskTypes.Service, "Print Spooler", "Spooler", "Running", "") };
                client.PutData(data);
            }

            program = new ProgramContext(false);
            // The program builds the main window itself, so the test reads it back from the
            // program's private field.
            mainForm = User.Get<frmMain>(program, "mainForm");
            // the history the window asked for on connecting arrives through the window's message loop
            User.PumpUntil(() => User.Get<HistoryData>(History, "_historyData") != null);
        }

        public void Dispose()
        {
            program.ExitApplication();
            // Clearing the server name keeps a name chosen in one test, as in the connect test,
            // from carrying into the next.
            WcfClientFactory.CurrentServerName = null;
            host.Dispose();
        }

        private TextBox SuspendBox => User.Get<TextBox>(mainForm, "txtSuspend");

        private HistoryTreeView History => User.Get<HistoryTreeView>(mainForm, "treeViewEventHistory");

        [Fact]
        public void TheMainWindowShowsTheTasksAndTheHistoryLive()
        {
            Assert.Equal("Print Spooler:Restart", SuspendBox.Text);

            using (var client = WcfClientFactory.OpenWcfClient())
            {
                // The run's history header comes back through the callback, so the test pumps
                // until a "Test Suspend" header with one child node appears.
                client.RunTest("Suspend", client.GetData().SuspendTasks);
            }

            User.PumpUntil(() => History.Nodes.Cast<TreeNode>().Any(n => n.Text.EndsWith("Test Suspend") && n.Nodes.Count == 1));
            // LastNode confirms the new header was appended after the existing ones.
            Assert.EndsWith("Test Suspend", History.LastNode.Text);
        }

        [Fact]
        public void SelectTasksOkSavesTheChosenTasksAndCancelLeavesThem()
        {
            // The action must be armed before the click, because the click blocks in the dialog's
            // modal loop until the action closes it.
            User.WhenShown<SelectTasksForm>(form =>
            {
                var services = User.Get<EditTasksUserControl>(form, "editServices");
                User.SelectRows(User.Get<DataGridView>(services, "dataGridViewNonSelect"), "Web Server");
                User.Click(services, "buttonSelect");
                User.Click(form, "buttonOK");
            });
            User.Click(mainForm, "cmdSuspend");

            // Web Server is appended after the existing task, and the saved sequence orders
            // Spooler before W3SVC.
            Assert.Equal("Print Spooler:Restart, Web Server:Restart", SuspendBox.Text);
            using (var client = WcfClientFactory.OpenWcfClient())
            {
                Assert.Equal(new[] { "Spooler", "W3SVC" }, client.GetData().SuspendTasks.OrderBy(t => t.Sequence).Select(t => t.ID));
            }

            User.WhenShown<SelectTasksForm>(form =>
            {
                User.SelectRows(User.Get<DataGridView>(form, "dataGridViewSelect"), "Web Server");
                User.Click(form, "buttonDeSelect");
                User.Click(form, "buttonCancel");
            });
            User.Click(mainForm, "cmdSuspend");

            using (var client = WcfClientFactory.OpenWcfClient())
            {
                // Still two tasks: Cancel discarded the deselection made in the dialog.
                Assert.Equal(2, client.GetData().SuspendTasks.Length);
            }
        }

        [Fact]
        public void AfterCloseAClickOnTheTrayIconShowsTheWindowConnectedAgain()
        {
            var shownHistory = User.Get<HistoryData>(History, "_historyData");
            User.Get<ToolStripMenuItem>(mainForm, "closeToolStripMenuItem").PerformClick();
            Assert.False(mainForm.Visible);
            // Closing the window also closes the callback client, which the tray-icon click must
            // then open again.
            Assert.True(WcfClientFactory.IsCallbackClientClosed);

            // NotifyIcon.OnClick is protected, so reflection raises it the way a click on the tray
            // icon would.
            typeof(NotifyIcon).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(User.Get<NotifyIcon>(program, "notifyIcon"), new object[] { EventArgs.Empty });

            Assert.True(mainForm.Visible);
            // the history comes again through the new callback
            User.PumpUntil(() => User.Get<HistoryData>(History, "_historyData") != shownHistory);
        }

        [Fact]
        public void TestInSelectTasksRunsTheTasksAndTheirHistoryShows()
        {
            User.WhenShown<SelectTasksForm>(form =>
            {
                // Test runs the form's tasks at once; Cancel then closes the dialog without
                // saving.
                User.Click(form, "buttonTest");
                User.Click(form, "buttonCancel");
            });
            User.Click(mainForm, "cmdSuspend");

            User.PumpUntil(() => History.Nodes.Cast<TreeNode>().Any(n => n.Text.EndsWith("Test Suspend")));
            // The seeded service's file still ends in Running after the Restart task has run on
            // it.
            Assert.EndsWith("Running", host.Read("services/Spooler").Trim());
        }

        [Fact]
        public void SelectUserNameAcceptsAnAccountAndGivesItEncrypted()
        {
            using (var form = new SelectUserName(string.Empty, string.Empty))
            {
                form.Show();
                User.Get<TextBox>(form, "textBoxUserName").Text = "alice";
                User.Get<TextBox>(form, "textBoxPassword").Text = "secret";
                User.Click(form, "buttonOK");

                Assert.Equal(DialogResult.OK, form.DialogResult);
                // The user name comes back qualified with this machine's name and encrypted;
                // decrypting with the service's routine checks both.
                Assert.Equal(Environment.MachineName + "\\alice", Wcf.Service.DecryptString(form.Username));
                Assert.Equal("secret", Wcf.Service.DecryptString(form.Password));
            }
        }

        [Fact]
        public void ConnectingToThisMachinesOwnNameShowsIt()
        {
            var shownHistory = User.Get<HistoryData>(History, "_historyData");
            User.WhenShown<SelectServerName>(form =>
            {
                User.Get<TextBox>(form, "textBoxServerName").Text = Environment.MachineName;
                User.Click(form, "buttonOK");
            });
            User.Get<ToolStripMenuItem>(mainForm, "connectToServertoolStripMenuItem").PerformClick();

            // The label shows the machine name in upper case, and the task list is reloaded from
            // the same service.
            Assert.Equal("Connected to Computer: " + Environment.MachineName.ToUpper(), User.Get<Label>(mainForm, "labelServerName").Text);
            Assert.Equal("Print Spooler:Restart", SuspendBox.Text);
            User.PumpUntil(() => User.Get<HistoryData>(History, "_historyData") != shownHistory);
        }
    }
}
