/*
 * Lists the available tasks of one task type that are not yet selected, and lets an administrator
 * move highlighted rows into the selection or trigger an optional "Other" action. A caller first
 * calls Create to set the type, its default properties and the selected tasks. LoadData then
 * fetches the available tasks once from the WCF service, keyed by upper-cased ID and filled in
 * description order. The selected list and the available dictionary are shared state:
 * UpdateFilteredTasks subtracts one from the other and narrows by category, and the virtual-mode
 * grid reads its rows from the result by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PowerTriggers.ServiceReference;

namespace PowerTriggers
{
    internal partial class EditTasksUserControl : UserControl
    {
        private EventHandler<SelectedTasksEventArgs> tasksSelected;
        private EventHandler otherClicked;

        public EditTasksUserControl()
        {
            InitializeComponent();
            // Only the buttons are disabled for non-administrators; the grid and category combo
            // stay usable for browsing.
            foreach (Control control in this.Controls.OfType<Button>())
            {
                control.Enabled = Program.IsCurrentUserAdministrator;
            }
        }

        public event EventHandler<SelectedTasksEventArgs> TasksSelected
        {
            add { tasksSelected += value; }
            remove { tasksSelected -= value; }
        }

        public event EventHandler OtherClicked
        {
            add { otherClicked += value; }
            remove { otherClicked -= value; }
        }
        
        public bool SupportsOther
        {
            get
            {
                // True when any default property named SupportsOther offers a choice of type Yes;
                // an empty property list gives false.
                return DefaultProperties.Where(prop => prop.Name == TaskPropertyNames.SupportsOther).SelectMany(prop => prop.Choices).Any(choice => choice.ChoiceType == TaskPropertyChoiceTypes.Yes);
            }
        }

        internal TaskTypes TaskType { get; set; }

        /// <summary>
        /// Must run before LoadData. A type missing from defaultProperties gets an empty property
        /// list, so SupportsOther reports false. ToList builds a new list, so later additions and
        /// removals here leave the caller's list unchanged.
        /// </summary>
        public void Create(TaskTypes taskType, IDictionary<TaskTypes, IList<TaskProperty>> defaultProperties, IList<Task> selectedTasks)
        {
            TaskType = taskType;
            if (defaultProperties.ContainsKey(taskType))
            {
                DefaultProperties = defaultProperties[taskType];
            }
            else
            {
                DefaultProperties = new List<TaskProperty>();
            }
            this.selectedTasks = selectedTasks.Where(t => t.TaskType == taskType).ToList();
        }

        /// <summary>
        /// Keys are upper-cased task IDs, so every lookup ignores case. The dictionary is filled in
        /// description order, and the grid's row order follows it.
        /// </summary>
        private IDictionary<string, Task> availableTasks;
        /// <summary>
        /// Rebuilt by UpdateFilteredTasks; grid row i shows filteredAvailableTasks[i].
        /// </summary>
        private IList<Task> filteredAvailableTasks;
        private IList<Task> selectedTasks;
        /// <summary>
        /// True only when more than one non-empty category exists; it drives both combo visibility
        /// and the grid's top edge.
        /// </summary>
        private bool showCategories;
        internal IList<TaskProperty> DefaultProperties;

        internal void LoadData()
        {
            // Only the first call loads anything, so Include can call this freely.
            if (availableTasks == null)
            {
                Cursor saveCursor = Cursor.Current;
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Two tasks whose IDs match when upper-cased would make ToDictionary throw, so
                    // IDs must be unique ignoring case.
                    availableTasks = GetAllAvailableTasks().OrderBy(t => t.Description).ToDictionary(t => t.ID.ToUpper(), t => t);
                    bool supportsOther = SupportsOther;
                    // The ToList snapshot lets the loop remove or replace entries in
                    // selectedTasks. Each still-available selected task is swapped for the
                    // server's instance, keeping its Sequence and Properties.
                    foreach (Task selectedTask in selectedTasks.Where(t => t.TaskType == TaskType).ToList())
                    {
                        if (!availableTasks.ContainsKey(selectedTask.ID.ToUpper()))
                        {
                            // it's no longer available, remove it from active list
                            selectedTasks.Remove(selectedTask);
                            EventLogHelper.LogWarning(string.Format("Found unused task in selected tasks list. TaskType={0}, ID={1}", selectedTask.TaskType, selectedTask.ID));
                        }
                        else
                        {
                            Task task = availableTasks[selectedTask.ID.ToUpper()];
                            task.Sequence = selectedTask.Sequence;
                            task.Properties = selectedTask.Properties;
                            selectedTasks[selectedTasks.IndexOf(selectedTask)] = task;
                        }
                    }
                    // Null categories count as empty, and empty ones are dropped. For example
                    // "Disk", null, "Disk", "Net" give ["Disk", "Net"], so categories are shown;
                    // with only "Disk" the combo is hidden.
                    string[] categories = availableTasks.Select(kvp => kvp.Value.Category ?? string.Empty).Distinct().Where(cat => cat.Length > 0).OrderBy(cat => cat).ToArray();
                    showCategories = categories.Length > 1;
                    // Raises Resize so the layout handler runs now that showCategories is known,
                    // moving the grid below the combo or up to 0.
                    OnResize(EventArgs.Empty);
                    if (showCategories)
                    {
                        comboBoxCategory.Items.Add("(All)");
                        comboBoxCategory.Items.AddRange(categories);
                        // Changing the index raises SelectedIndexChanged, which already refreshes
                        // the list once before the RefreshList call below.
                        comboBoxCategory.SelectedIndex = 0;
                        comboBoxCategory.Visible = true;
                        labelCategory.Visible = true;
                    }
                    else
                    {
                        // hide category UI
                        comboBoxCategory.Visible = false;
                        labelCategory.Visible = false;
                    }
                    RefreshList();
                }
                finally
                {
                    // Restores the cursor even when loading throws.
                    Cursor.Current = saveCursor;
                }
            }
        }

        private IList<Task> GetAllAvailableTasks()
        {
            try
            {
                using (PowerTriggersWcfClient client = WcfClientFactory.OpenWcfClient())
                {
                    return client.GetAllAvailableTasks(TaskType);
                }
            }
            catch (Exception ex)
            {
                // Resets the cursor so the error box is not shown under a wait cursor. The
                // fallback returns the already selected tasks of this type, so LoadData finds them
                // all "available" and keeps them selected.
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error occurred retrieving list from server: " + ex.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new List<Task>(selectedTasks.Where(t => t.TaskType == TaskType));
            }
        }

        internal void Include(Task task)
        {
            // Tasks of another type are ignored. Matching is by ID ignoring case. An unknown task
            // is added and the dictionary is rebuilt in description order. The grid is not
            // refreshed here; RefreshList must follow.
            if (task.TaskType == TaskType)
            {
                LoadData();
                // remove task from selected tasks if it's there
                Task selectedTask = selectedTasks.FirstOrDefault(t => t.ID.ToUpper() == task.ID.ToUpper());
                if (selectedTask != null)
                {
                    selectedTasks.Remove(selectedTask);
                }

                // add it back to the list of available tasks
                if (!availableTasks.ContainsKey(task.ID.ToUpper()))
                {
                    availableTasks.Add(task.ID.ToUpper(), task);
                    availableTasks = availableTasks.OrderBy(kvp => kvp.Value.Description).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                }
            }
        }

        internal void RefreshList()
        {
            if (availableTasks != null)
            {
                UpdateFilteredTasks();
                // In virtual mode, RowCount sets how many rows exist, and Refresh makes the grid
                // re-read cell values through CellValueNeeded.
                dataGridViewNonSelect.RowCount = filteredAvailableTasks.Count;
                dataGridViewNonSelect.Refresh();
            }

            // Updated even before data is loaded.
            buttonOther.Visible = SupportsOther;
        }

        private void UpdateFilteredTasks()
        {
            // Index 0 is "(All)", so only higher indexes filter. Both sides are lower-cased, so
            // choosing "Disk" also matches tasks with category "disk".
            if (showCategories && comboBoxCategory.SelectedIndex > 0)
            {
                // filter by category
                string category = ((string)comboBoxCategory.Items[comboBoxCategory.SelectedIndex]).ToLower();
                filteredAvailableTasks = availableTasks.Where(kvp => !selectedTasks.Any(t => t.ID.ToUpper() == kvp.Key) && (kvp.Value.Category ?? string.Empty).ToLower() == category).Select(kvp => kvp.Value).ToList();
            }
            else
            {
                // just filter selected ones
                filteredAvailableTasks = availableTasks.Where(kvp => !selectedTasks.Any(t => t.ID.ToUpper() == kvp.Key)).Select(kvp => kvp.Value).ToList();
            }
        }

        private void EditTasksUserControl_Resize(object sender, EventArgs e)
        {
            // The grid fills the width left of the Select button with a 5 px gap, clamped at 0.
            // For example, with ClientSize width 539 and a 56 px button, width is 478 and the
            // combo gets 478 - 52 = 426, but never less than 50.
            int width = this.ClientSize.Width - buttonSelect.Width - 5;
            if (width < 0)
            {
                width = 0;
            }

            int comboWidth = width - comboBoxCategory.Left;
            if (comboWidth < 50)
            {
                comboWidth = 50;
            }
            comboBoxCategory.Width = comboWidth;

            // The grid starts 5 px below the combo when categories are shown and at 0 otherwise,
            // and takes the remaining height.
            int top = this.showCategories ? comboBoxCategory.Bottom + 5 : 0;
            dataGridViewNonSelect.Bounds = new System.Drawing.Rectangle(0, top, width, this.ClientSize.Height - top);
        }

        private void dataGridViewNonSelect_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            // Ignores requests for rows outside the current filtered list. Each row's Tag is set
            // to the task it shows.
            if (e.RowIndex >= 0 && e.RowIndex < filteredAvailableTasks.Count)
            {
                DataGridViewRow row = dataGridView.Rows[e.RowIndex];
                Task task = filteredAvailableTasks[e.RowIndex];
                e.Value = task.Description;
                row.Tag = task;
            }
        }

        private void comboBoxCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (showCategories)
            {
                Cursor.Current = Cursors.WaitCursor;
                // Clears the old rows before RefreshList sets the new RowCount.
                this.dataGridViewNonSelect.Rows.Clear();
                RefreshList();
                Cursor.Current = Cursors.Default;
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            // Refreshing afterwards drops the newly selected tasks from the grid.
            RaiseTasksSelected();
            RefreshList();
        }

        private void RaiseTasksSelected()
        {
            try
            {
                // Re-checks administrator rights even though the button is already disabled for
                // others. With full-row selection every cell of a row is selected, so Distinct
                // reduces them to one index per row.
                if (Program.IsCurrentUserAdministrator && tasksSelected != null)
                {
                    IList<int> selectedRows = dataGridViewNonSelect.SelectedCells.OfType<DataGridViewCell>().Select(dgvc => dgvc.RowIndex).Distinct().ToList();
                    IList<Task> selectedTasksInThisEditor = new List<Task>(selectedRows.Count);
                    foreach (int row in selectedRows)
                    {
                        Task task = filteredAvailableTasks[row];
                        if (task != null)
                        {
                            selectedTasksInThisEditor.Add(task);
                            if (!selectedTasks.Contains(task))
                            {
                                selectedTasks.Add(task);
                            }
                        }
                    }
                    // This checks the whole selected list, not only the rows taken in this call.
                    if (selectedTasks.Count > 0)
                    {
                        tasksSelected(this, new SelectedTasksEventArgs(selectedTasksInThisEditor));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error: " + ex.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOther_Click(object sender, EventArgs e)
        {
            if (otherClicked != null)
            {
                // Raised only when a handler is attached.
                otherClicked(this, e);
            }
        }

        private void dataGridViewNonSelect_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only key names of one character pass, so unmodified letter keys such as "A"
                // qualify, while "D1" or "A, Shift" do not. StartsWith is case-sensitive, so a
                // description must start with the upper-case letter.
                string sKey = e.KeyData.ToString();
                if (sKey.Length == 1)
                {
                    // go to next item starting with this key
                    DataGridView grid = (DataGridView)sender;
                    // The search looks below the current row first, then wraps to rows above. The
                    // current row itself never matches, and a beep means no other row starts with
                    // the letter.
                    int currentRowIndex = grid.CurrentRow.Index;
                    if (currentRowIndex < 0)
                    {
                        currentRowIndex = 0;
                    }
                    // Reading Cells[0].Value in virtual mode fetches the description through
                    // CellValueNeeded.
                    DataGridViewRow row = grid.Rows.OfType<DataGridViewRow>().Where(dgvr => dgvr.Index > currentRowIndex && dgvr.Cells.Count > 0 && dgvr.Cells[0].Value.ToString().StartsWith(sKey)).FirstOrDefault();
                    if (row == null)
                    {
                        // nothing below, find one above
                        row = grid.Rows.OfType<DataGridViewRow>().Where(dgvr => dgvr.Index < currentRowIndex && dgvr.Cells.Count > 0 && dgvr.Cells[0].Value.ToString().StartsWith(sKey)).FirstOrDefault();
                    }

                    if (row == null)
                    {
                        System.Media.SystemSounds.Beep.Play();
                    }
                    else
                    {
                        grid.ClearSelection();
                        grid.CurrentCell = row.Cells[0];
                        row.Cells[0].Selected = true;
                    }
                }
            }
            catch { }
        }
    }

    internal class SelectedTasksEventArgs : EventArgs
    {
        /// <summary>
        /// The private parameterless constructor means these args can only be built with a task
        /// list.
        /// </summary>
        private SelectedTasksEventArgs()
        {
        }

        internal SelectedTasksEventArgs(IList<Task> selectedTasks)
        {
            SelectedTasks = selectedTasks;
        }

        internal IList<Task> SelectedTasks { get; private set; }
    }
}
