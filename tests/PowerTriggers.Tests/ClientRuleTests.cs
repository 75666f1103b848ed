/*
 * Checks the client's controls one at a time. The history tree is fed directly through its
 * callback interface, and the service-existence check reads a services file in a fresh folder. The
 * task selection form and control run against a short-lived service host, used only to create
 * tasks and fetch default properties. Grid contents are read from the last column, the same column
 * User.SelectRows matches on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PowerTriggers.ServiceReference;
using Xunit;

namespace PowerTriggers.Tests
{
    /// <summary>
    /// The rules the client's screens rest on: the history tree, the order of the chosen tasks and the lists to choose from.
    /// </summary>
    public class ClientRuleTests
    {
        /// <summary>
        /// Builds a header at the given minute with one Error detail per text, each a second apart;
        /// Header(1, "Suspend", "a", "b") gives details at seconds 0 and 1.
        /// </summary>
        private static HistoryHeader Header(int minute, string text, params string[] details) => new HistoryHeader
        {
            DateTime = new DateTime(2026, 12, 10, 8, minute, 0, DateTimeKind.Utc),
            Severity = HistorySeverityLevels.Informational,
            Text = text,
            Details = details.Select((d, i) => new HistoryDetail { DateTime = new DateTime(2026, 12, 10, 8, minute, i, DateTimeKind.Utc), Severity = HistorySeverityLevels.Error, Text = d }).ToArray()
        };

        [Fact]
        public void HistoryTreeKeepsExpandedAndSelectedNodesAcrossARefreshAndConvertsToText()
        {
            using (var form = new Form())
            {
                var tree = new HistoryTreeView();
                form.Controls.Add(tree);
                form.Show();
                // The tree implements the callback interface, so the test delivers history exactly
                // as the service would.
                IPowerTriggersWcfCallbackCallback callback = tree;
                var suspend = Header(1, "Suspend", "Service 'Spooler' failed", "Device 'Hub' failed");
                callback.HistoryChanged(new HistoryData { History = new[] { suspend, Header(2, "Resume", "Process 'x' failed") } });
                tree.Nodes[0].Expand();
                tree.SelectedNode = tree.Nodes[0].Nodes[0];

                // The refresh repeats the first two headers and adds a third; the expanded header
                // and the selected detail must survive the rebuild.
                callback.HistoryChanged(new HistoryData { History = new[] { suspend, Header(2, "Resume", "Process 'x' failed"), Header(3, "Test Suspend") } });

                Assert.Equal(3, tree.Nodes.Count);
                Assert.True(tree.Nodes[0].IsExpanded);
                Assert.False(tree.Nodes[1].IsExpanded);
                Assert.Same(tree.Nodes[0].Nodes[0], tree.SelectedNode);
                // Six lines: three headers plus their three details, each detail listed under its
                // header.
                var lines = tree.ConvertToText().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(6, lines.Length);
                Assert.EndsWith(":   Suspend", lines[0]);
                // A detail line carries its severity letter, E for these Error details, before its
                // text.
                Assert.EndsWith(":   E Service 'Spooler' failed", lines[1]);
                Assert.EndsWith(":   Test Suspend", lines[5]);

                // the last detail of a header that is not the last one stays selected too
                tree.SelectedNode = tree.Nodes[0].Nodes[1];
                // Selecting the second detail of the first header and refreshing again checks that
                // a last child is also restored.
                callback.HistoryChanged(new HistoryData { History = new[] { suspend, Header(2, "Resume", "Process 'x' failed"), Header(3, "Test Suspend"), Header(4, "Test Resume") } });
                Assert.Same(tree.Nodes[0].Nodes[1], tree.SelectedNode);
            }
        }

        [Fact]
        public void ThePausedServiceIsFoundAndTheNamedComputerIsAsked()
        {
            // A fresh folder holds only this test's services file.
            var folder = Path.Combine(Path.GetTempPath(), "pt-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("WINDOWS_STANDIN_DIR", folder);
            Directory.CreateDirectory(Path.Combine(folder, "services"));
            File.WriteAllLines(Path.Combine(folder, "services", "Power Triggers"), new[] { "Power Triggers", "Paused" });

            // A service in the Paused state still counts as existing on the current server.
            Assert.True(WcfClientFactory.DoesWindowsServiceExist(WcfClientFactory.CurrentServerName));
            // Any other computer's name gives false.
            Assert.False(WcfClientFactory.DoesWindowsServiceExist("ELSEWHERE"));
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Copies the default properties into lists, the form the selection form and control take
        /// them in.
        /// </summary>
        private static IDictionary<TaskTypes, IList<TaskProperty>> DefaultProperties(PowerTriggersWcfClient client) =>
            client.GetData().DefaultTaskProperties.ToDictionary(kvp => kvp.Key, kvp => (IList<TaskProperty>)kvp.Value.ToList());

        /// <summary>
        /// Reads each row's text from the last column.
        /// </summary>
        private static string[] Rows(DataGridView grid) =>
            grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[grid.Columns.Count - 1].Value).ToArray();

        [Fact]
        public void SelectTasksKeepsTheSequenceOrderThroughSelectRemoveUpAndDown()
        {
            using (var host = new ServiceHostProcess())
            {
                host.Seed("services/A", "Alpha", "Running");
                host.Seed("services/B", "Beta", "Running");
                host.Seed("services/C", "Gamma", "Running");
                host.Start();
                Task[] tasks;
                IDictionary<TaskTypes, IList<TaskProperty>> defaults;
                using (var client = WcfClientFactory.OpenWcfClient())
                {
                    // Beta is given sequence 1; the grid lists tasks by sequence, so Alpha comes
                    // first.
                    tasks = new[] { client.CreateTask(TaskTypes.Service, "Beta", "B", "", ""), client.CreateTask(TaskTypes.Service, "Alpha", "A", "", "") };
                    tasks[0].Sequence = 1;
                    defaults = DefaultProperties(client);
                }
                using (var form = new SelectTasksForm(tasks, defaults, "Suspend"))
                {
                    form.Show();
                    var grid = User.Get<DataGridView>(form, "dataGridViewSelect");
                    var services = User.Get<EditTasksUserControl>(form, "editServices");
                    Assert.Equal(new[] { "Alpha", "Beta" }, Rows(grid));

                    // A task chosen from the available list is appended after the existing ones.
                    User.SelectRows(User.Get<DataGridView>(services, "dataGridViewNonSelect"), "Gamma");
                    User.Click(services, "buttonSelect");
                    Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, form.SelectedTasks.Select(t => t.Description));
                    User.SelectRows(grid, "Gamma");
                    User.Click(form, "buttonUp");
                    Assert.Equal(new[] { "Alpha", "Gamma", "Beta" }, form.SelectedTasks.Select(t => t.Description));
                    User.SelectRows(grid, "Alpha");
                    User.Click(form, "buttonDown");
                    Assert.Equal(new[] { "Gamma", "Alpha", "Beta" }, form.SelectedTasks.Select(t => t.Description));
                    // two adjacent rows move together, and stay selected for the next move
                    User.SelectRows(grid, "Gamma", "Alpha");
                    // Gamma and Alpha, at rows 0 and 1, move past Beta together: Beta, Gamma,
                    // Alpha.
                    User.Click(form, "buttonDown");
                    Assert.Equal(new[] { "Beta", "Gamma", "Alpha" }, form.SelectedTasks.Select(t => t.Description));
                    // No reselection is needed, because the moved rows stay selected.
                    User.Click(form, "buttonUp");
                    Assert.Equal(new[] { "Gamma", "Alpha", "Beta" }, form.SelectedTasks.Select(t => t.Description));
                    User.SelectRows(grid, "Alpha");
                    User.Click(form, "buttonDeSelect");

                    Assert.Equal(new[] { "Gamma", "Beta" }, Rows(grid));
                    // Removing a task renumbers the rest from 0 without a gap.
                    Assert.Equal(new[] { 0, 1 }, form.SelectedTasks.Select(t => t.Sequence));
                    // The removed task returns to the list of tasks available to choose.
                    Assert.Contains("Alpha", Rows(User.Get<DataGridView>(services, "dataGridViewNonSelect")));
                }
            }
        }

        [Fact]
        public void SelectingAllOfALongListChoosesEveryTaskInIt()
        {
            using (var host = new ServiceHostProcess())
            {
                // Sixty names, Device 10 to Device 69; all have two digits, so ordinal order
                // matches numeric order.
                var names = Enumerable.Range(10, 60).Select(i => "Device " + i).ToArray();
                // Each device line is tab-separated: instance path, name, class string, maker and
                // status.
                host.Seed("devices", names.Select(n => "PCI\\" + n + "\t" + n + "\t{4d36e972-e325-11ce-bfc1-08002be10318}\tIntel\tOK").ToArray());
                host.Start();
                IDictionary<TaskTypes, IList<TaskProperty>> defaults;
                using (var client = WcfClientFactory.OpenWcfClient())
                {
                    defaults = DefaultProperties(client);
                }
                using (var form = new SelectTasksForm(null, defaults, "Suspend"))
                {
                    form.Show();
                    // The second tab holds the device list.
                    User.Get<TabControl>(form, "tabControl1").SelectedIndex = 1;
                    var devices = User.Get<EditTasksUserControl>(form, "editDevices");
                    var grid = User.Get<DataGridView>(devices, "dataGridViewNonSelect");
                    // Choosing one row first shortens the list, so the later SelectAll covers rows
                    // that have shifted.
                    User.SelectRows(grid, "Device 10");
                    User.Click(devices, "buttonSelect");
                    // then the rest, as Ctrl+A does: the rows below the visible ones have moved up since they were drawn
                    grid.SelectAll();
                    User.Click(devices, "buttonSelect");

                    // All sixty are chosen once each; sorting removes any dependence on the order
                    // of selection.
                    Assert.Equal(names, form.SelectedTasks.Select(t => t.Description).OrderBy(n => n));
                }
            }
        }

        [Fact]
        public void TasksToChooseFromAreFilteredByCategoryAndLeaveOutTheChosenOnes()
        {
            // Two category strings; the two network devices share the first one.
            const string network = "{4d36e972-e325-11ce-bfc1-08002be10318}", usb = "{36fc9e60-c465-11cf-8056-444553540000}";
            using (var host = new ServiceHostProcess())
            using (var form = new Form())
            {
                host.Seed("devices", $"PCI\\NIC\tNetwork\t{network}\tIntel\tOK", $"USB\\HUB\tHub\t{usb}\tIntel\tOK", $"PCI\\NIC2\tNetwork 2\t{network}\tIntel\tOK");
                host.Start();
                var edit = new EditTasksUserControl();
                form.Controls.Add(edit);
                form.Show();
                using (var client = WcfClientFactory.OpenWcfClient())
                {
                    // Network is passed as already chosen, so it must not appear among the tasks
                    // to choose from.
                    edit.Create(TaskTypes.Device, DefaultProperties(client), new List<Task> { client.CreateTask(TaskTypes.Device, "Network", "PCI\\NIC", "OK", network) });
                }

                edit.LoadData();

                var grid = User.Get<DataGridView>(edit, "dataGridViewNonSelect");
                var categories = User.Get<ComboBox>(edit, "comboBoxCategory");
                // "(All)" comes first, then each category once; the usb string sorts before the
                // network one.
                Assert.Equal(new[] { "(All)", usb, network }, categories.Items.Cast<string>());
                Assert.Equal(new[] { "Hub", "Network 2" }, Rows(grid));
                // Index 2 is the network category, which leaves only the unchosen Network 2.
                categories.SelectedIndex = 2;
                Assert.Equal(new[] { "Network 2" }, Rows(grid));
            }
        }
    }
}
