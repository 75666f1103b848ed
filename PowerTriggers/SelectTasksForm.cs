/*
 * Shows a dialog that builds an ordered list of tasks and lets the user choose each task's Action
 * and Applies To options. The form keeps one list of selected tasks, sorted by Sequence and
 * renumbered from zero after each change. A virtual-mode grid reads its rows from that list
 * through CellValueNeeded, and it writes combo choices back through CellValuePushed and the
 * editing combo box's SelectedIndexChanged. Four tabbed task editors share the default properties:
 * TasksSelected and OtherClicked add tasks to the list, and Include hands removed tasks back to
 * the editors. Non-administrators get a read-only grid and disabled buttons, except Cancel, and
 * Test sends the current list to a WCF client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using PowerTriggers.ServiceReference;

namespace PowerTriggers
{
    /// <summary>
    /// Owns the selected-task list, and every edit to it ends with a call to RefreshLists so that
    /// the grid and the four editors show the new state.
    /// </summary>
    internal class SelectTasksForm : Form
    {
        /// <summary>
        /// Builds only the designer controls, and the public constructor chains to it before it
        /// sets any data fields.
        /// </summary>
        private SelectTasksForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null task array gives an empty list. Otherwise the tasks are sorted by Sequence and
        /// renumbered, so input sequences 5, 2, 9 become 0, 1, 2 in that order, and the caller's
        /// Task objects get the new numbers.
        /// </summary>
        public SelectTasksForm(Task[] tasks, IDictionary<TaskTypes, IList<TaskProperty>> defaultProperties, string testDescription) : this()
        {
            if (tasks == null)
                this.selectedTasks = new List<Task>();
            else
                this.selectedTasks = ApplySequenceOrder(tasks.ToList());
            this.defaultProperties = defaultProperties;
            this.testDescription = testDescription;
        }

        /// <summary>
        /// Sorts and renumbers again on every read and returns a new list, so callers always get
        /// contiguous sequences starting at zero.
        /// </summary>
        internal IList<Task> SelectedTasks { get { return ApplySequenceOrder(this.selectedTasks); } }

        private void SelectTasksForm_Load(object sender, EventArgs e)
        {
            // Covers only buttons placed directly on the form; controls inside the tab pages are
            // not affected by this loop.
            foreach (Button button in this.Controls.OfType<Button>())
            {
                if (button != this.buttonCancel)
                    button.Enabled = Program.IsCurrentUserAdministrator;
            }

            if (!Program.IsCurrentUserAdministrator)
                this.dataGridViewSelect.ReadOnly = true;

            // Each editor gets its task type, the shared default-property map and the list
            // instance held at load time.
            this.editServices.Create(TaskTypes.Service, this.defaultProperties, this.selectedTasks);
            this.editDevices.Create(TaskTypes.Device, this.defaultProperties, this.selectedTasks);
            this.editStopProcess.Create(TaskTypes.StopProcess, this.defaultProperties, this.selectedTasks);
            this.editStartProcess.Create(TaskTypes.StartProcess, this.defaultProperties, this.selectedTasks);

            // Only the Service editor loads now, because it is on the first tab; the other editors
            // load when their tab is selected.
            this.editServices.LoadData();
            RefreshLists();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// OrderBy is a stable sort, so tasks with equal Sequence keep their input order, and the
        /// loop then overwrites each Sequence with its index. The result is a new list, and the
        /// input list's order is left unchanged.
        /// </summary>
        private IList<Task> ApplySequenceOrder(IList<Task> unsortedList)
        {
            IList<Task> sortedList = unsortedList.OrderBy(task => task.Sequence).ToList();
            for (int i = 0; i < sortedList.Count; i++)
                sortedList[i].Sequence = i;
            return sortedList;
        }

        /// <summary>
        /// Setting DialogResult closes the modal dialog; Cancel gets the same effect from the
        /// DialogResult set in the designer.
        /// </summary>
        void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Selecting fires before the page is shown and again every time the tab is chosen, so
        /// LoadData runs on each visit.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            foreach (EditTasksUserControl editCtl in e.TabPage.Controls.OfType<EditTasksUserControl>())
                editCtl.LoadData();
        }

        private void RefreshLists()
        {
            // In virtual mode, RowCount decides how many rows the grid asks for through
            // CellValueNeeded, and Refresh makes rows that already exist fetch their values again.
            this.dataGridViewSelect.RowCount = this.selectedTasks.Count;
            this.dataGridViewSelect.Refresh();

            foreach (EditTasksUserControl editCtl in GetAllEditTaskControls())
                editCtl.RefreshList();
        }

        private EditTasksUserControl[] GetAllEditTaskControls()
        {
            return new EditTasksUserControl[] { this.editServices, this.editDevices, this.editStopProcess, this.editStartProcess };
        }

        /// <summary>
        /// Supplies cell values from selectedTasks by row index and stores the task in the row's
        /// Tag.
        /// </summary>
        private void dataGridViewSelect_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;

            if (e.RowIndex >= 0 && e.RowIndex < this.selectedTasks.Count)
            {
                Task task = this.selectedTasks[e.RowIndex];
                dataGridView.Rows[e.RowIndex].Tag = task;

                if (e.ColumnIndex == this.columnTaskType.Index)
                {
                    e.Value = task.TaskType.ConvertEnumToText();
                }
                else if (e.ColumnIndex == this.columnName.Index)
                {
                    e.Value = task.Description;
                }
                else if (e.ColumnIndex == this.columnAction.Index || e.ColumnIndex == this.columnAppliesTo.Index)
                {
                    // Action and Applies To cells are combo cells whose items come from the
                    // matching property of the task.
                    DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                    TaskProperty property = GetColumnProperty(task, e.ColumnIndex);

                    // The cell Tag records which task its Items were built for, so Items are
                    // rebuilt only when that row now shows a different task, such as after a move
                    // or removal.
                    if (cell.Tag == null || (Task)cell.Tag != task)
                    {
                        cell.Tag = task;
                        cell.Items.Clear();

                        // A property with no choices leaves the cell read-only, with no drop-down
                        // button and no value.
                        if (property == null || property.Choices == null || property.Choices.Length == 0)
                        {
                            cell.ReadOnly = true;
                            cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                        }
                        else
                        {
                            cell.ReadOnly = false;
                            cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                            cell.Items.AddRange(property.Choices);
                            // The value is the choice object whose ChoiceType equals
                            // SelectedChoice, or null if no choice matches.
                            e.Value = property.Choices.Where(ch => ch.ChoiceType == property.SelectedChoice).FirstOrDefault();
                        }
                    }
                    else if (!cell.ReadOnly && property != null)
                    {
                        // Items already belong to this task, so only the current value is looked
                        // up again.
                        e.Value = property.Choices.Where(ch => ch.ChoiceType == property.SelectedChoice).FirstOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the user's combo pick back to the task property as its SelectedChoice. A null
        /// value falls back to the first choice; otherwise the item comes from the live editing
        /// combo box.
        /// </summary>
        private void dataGridViewSelect_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            if (e.RowIndex >= 0 && e.RowIndex < this.selectedTasks.Count)
            {
                if (e.ColumnIndex == this.columnAction.Index || e.ColumnIndex == this.columnAppliesTo.Index)
                {
                    Task task = this.selectedTasks[e.RowIndex];
                    TaskProperty property = GetColumnProperty(task, e.ColumnIndex);

                    TaskPropertyChoice choice;
                    if (e.Value == null)
                        choice = property.Choices.FirstOrDefault();
                    else
                        choice = (TaskPropertyChoice)this.comboBox.SelectedItem;
                    property.SelectedChoice = choice.ChoiceType;
                }
            }
        }

        /// <summary>
        /// Pre-fills the dialog from AdditionalData only when it is a two-element string array,
        /// read as name then password. On OK the pair is replaced, and the method returns true only
        /// in that case.
        /// </summary>
        private bool ShowSelectUsername(Task task, TaskPropertyChoice choice)
        {
            bool showedForm = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string userName = string.Empty;
                string password = string.Empty;

                if (choice.AdditionalData != null && choice.AdditionalData is string[])
                {
                    string[] values = (string[])choice.AdditionalData;
                    if (values.Length == 2)
                    {
                        userName = values[0];
                        password = values[1];
                    }
                }

                using (SelectUserName selectUsername = new SelectUserName(userName, password))
                {
                    DialogResult dr = selectUsername.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        choice.AdditionalData = new string[] { selectUsername.Username, selectUsername.Password };
                        showedForm = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + exc.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally // Always executes even if Cursor.Current = Cursors.Default; is hit in a catch statement.
            {
                Cursor.Current = Cursors.Default;
            }
            return showedForm;
        }

        /// <summary>
        /// Pre-fills the dialog from AdditionalData only when it holds a boxed int; otherwise it
        /// passes null. On OK the chosen milliseconds are stored, and the method returns true only
        /// in that case.
        /// </summary>
        private bool ShowSelectTimePeriod(Task task, TaskPropertyChoice choice)
        {
            bool showedForm = false;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                int? milliseconds = null;
                if (choice.AdditionalData != null && choice.AdditionalData is int)
                    milliseconds = (int)choice.AdditionalData;

                using (SelectTimePeriod selectTimePeriod = new SelectTimePeriod(milliseconds))
                {
                    DialogResult dr = selectTimePeriod.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        choice.AdditionalData = selectTimePeriod.Milliseconds;
                        showedForm = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + exc.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally // Always executes even if Cursor.Current = Cursors.Default; is hit in a catch statement.
            {
                Cursor.Current = Cursors.Default;
            }
            return showedForm;
        }

        /// <summary>
        /// Removes the tasks in every row that has a selected cell, then passes each removed task
        /// to all four editors through Include, whatever the task's type.
        /// </summary>
        private void buttonDeSelect_Click(object sender, EventArgs e)
        {
            if (Program.IsCurrentUserAdministrator)
            {
                List<int> selectedRows = this.dataGridViewSelect.SelectedCells.OfType<DataGridViewCell>().Select(dgvc => dgvc.RowIndex).Distinct().ToList();
                // Maps row indexes to tasks before any removal, because removing shifts the later
                // indexes.
                List<Task> selectedTasks = selectedRows.Select(i => this.selectedTasks[i]).ToList();

                foreach (Task task in selectedTasks)
                {
                    if (this.selectedTasks.Contains(task))
                        this.selectedTasks.Remove(task);

                    foreach (EditTasksUserControl editCtl in GetAllEditTaskControls())
                        editCtl.Include(task);
                }

                RefreshLists();
            }
        }

        private void dataGridViewSelect_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;

            // If the user has selected a cell in a DataGridViewComboBoxCell, drop down the combo box.
            // Jump through some hoops to accomplish this. RowCount changes byRefreshLists() can result in incorrect index.
            if (e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.RowIndex < dataGridView.Rows.Count)
            {
                DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // Acts only on editable combo cells that are not already in edit mode, so one
                // click opens the drop-down instead of needing a second click.
                if (!cell.ReadOnly && !cell.IsInEditMode && cell.EditType == typeof(DataGridViewComboBoxEditingControl))
                {
                    dataGridView.BeginEdit(true);
                    // EditingControl can be null or another editor type, so the drop-down opens
                    // only when the cast succeeds.
                    DataGridViewComboBoxEditingControl cb = (DataGridViewComboBoxEditingControl)dataGridView.EditingControl;
                    if (cb != null)
                        cb.DroppedDown = true;
                }
            }
        }

        /// <summary>
        /// New tasks go to the end: with three tasks, two additions get Sequence 3 and 4. Tasks
        /// already in the list are skipped, and the list is then renumbered.
        /// </summary>
        private void editTasks_TasksSelected(object sender, SelectedTasksEventArgs e)
        {
            foreach (Task task in e.SelectedTasks)
            {
                if (!this.selectedTasks.Contains(task))
                {
                    task.Sequence = this.selectedTasks.Count;
                    this.selectedTasks.Add(task);
                }
            }
            this.selectedTasks = ApplySequenceOrder(this.selectedTasks);
            RefreshLists();
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            List<int> selectedRows = this.dataGridViewSelect.SelectedCells.OfType<DataGridViewCell>().Select(dgvc => dgvc.RowIndex).Distinct().ToList();
            // Rows move in ascending order so that a block stays together. With rows 1 and 2 of
            // [A,B,C] selected, B moves first to give [B,A,C], and then C gives [B,C,A].
            List<Task> tasks = selectedRows.OrderBy(i => i).Select(i => this.selectedTasks[i]).ToList();

            foreach (Task task in tasks)
                MoveTaskSequence(task, -1);

            this.selectedTasks = ApplySequenceOrder(this.selectedTasks);
            RefreshLists();
        }

        private void buttonDown_Click(object sender, EventArgs e)
        {
            List<int> selectedRows = this.dataGridViewSelect.SelectedCells.OfType<DataGridViewCell>().Select(dgvc => dgvc.RowIndex).Distinct().ToList();
            // Rows move in descending order for the same reason, so the lowest selected task moves
            // first.
            List<Task> tasks = selectedRows.OrderByDescending(i => i).Select(i => this.selectedTasks[i]).ToList();

            foreach (Task task in tasks)
                MoveTaskSequence(task, +1);

            this.selectedTasks = ApplySequenceOrder(this.selectedTasks);
            RefreshLists();
        }

        /// <summary>
        /// Swaps the task with its neighbour in the list and swaps their Sequence values. A move
        /// past either end does nothing.
        /// </summary>
        private void MoveTaskSequence(Task task, int direction)
        {
            int index = this.selectedTasks.IndexOf(task);
            int newIndex = index + direction;
            if (newIndex >= 0 && newIndex < this.selectedTasks.Count)
            {
                Task swapWithTask = this.selectedTasks[newIndex];
                task.Sequence += direction;
                swapWithTask.Sequence -= direction;
                this.selectedTasks[index] = swapWithTask;
                this.selectedTasks[newIndex] = task;

                // Also swap the selected cells for each column.
                var dgvRow = this.dataGridViewSelect.Rows[index];
                var swapDgvRow = this.dataGridViewSelect.Rows[newIndex];

                if (dgvRow != null && swapDgvRow != null)
                {
                    // The cell selection is swapped between the two grid rows so that it follows
                    // the moved task, and repeated Up or Down clicks keep moving the same tasks.
                    int[] selectedCells = dgvRow.Cells.OfType<DataGridViewCell>().Where(cell => cell.Selected).Select(cell => cell.ColumnIndex).ToArray();
                    int[] selectedCells2 = swapDgvRow.Cells.OfType<DataGridViewCell>().Where(cell => cell.Selected).Select(cell => cell.ColumnIndex).ToArray();
                    foreach (DataGridViewCell cell in swapDgvRow.Cells)
                        cell.Selected = selectedCells.Contains(cell.ColumnIndex);

                    foreach (DataGridViewCell cell in dgvRow.Cells)
                        cell.Selected = selectedCells2.Contains(cell.ColumnIndex);
                }
            }
        }

        private void dataGridViewSelect_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // In these contexts, errors on the Action and Applies To combo columns are cancelled
            // without a message.
            if ((e.Context &
                (DataGridViewDataErrorContexts.Formatting | DataGridViewDataErrorContexts.Display | DataGridViewDataErrorContexts.Parsing |
                 DataGridViewDataErrorContexts.Commit | DataGridViewDataErrorContexts.LeaveControl))
                  != 0)
            {
                if (e.ColumnIndex == this.columnAction.Index)
                    e.Cancel = true;
                else if (e.ColumnIndex == this.columnAppliesTo.Index)
                    e.Cancel = true;
            }

            // Any other error is shown to the user unless it is cancelled or set to be rethrown.
            if (!e.Cancel && !e.ThrowException)
            {
                string msg;
                if (e.Exception == null)
                    msg = "Unknown Error";
                else
                    msg = e.Exception.Message;

                MessageBox.Show(this, "DataError. Context = " + e.Context + ". Error=" + msg, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wired only to the Stop Process and Start Process editors. On OK, a task that is not
        /// already selected is appended, passed to the editor through Include, renumbered and
        /// shown.
        /// </summary>
        private void editTasks_OtherClicked(object sender, EventArgs e)
        {
            try
            {
                EditTasksUserControl editCtl = (EditTasksUserControl)sender;
                Cursor.Current = Cursors.WaitCursor;

                using (SelectOtherTaskForm selectOtherTaskForm = new SelectOtherTaskForm(editCtl.TaskType, editCtl.DefaultProperties))
                {
                    DialogResult dr = selectOtherTaskForm.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        Task newTask = selectOtherTaskForm.Task;

                        if (!this.selectedTasks.Contains(newTask))
                        {
                            newTask.Sequence = this.selectedTasks.Count;
                            this.selectedTasks.Add(newTask);
                            editCtl.Include(newTask);
                            this.selectedTasks = ApplySequenceOrder(this.selectedTasks);
                            RefreshLists();
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + exc.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default; // This will execute even if an Exception is thrown.
            }
        }

        /// <summary>
        /// Sends the test description and the tasks in their current order; the using block
        /// disposes the client even when RunTest throws.
        /// </summary>
        private void buttonTest_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                using (var client = WcfClientFactory.OpenWcfClient())
                    client.RunTest(testDescription, this.selectedTasks.ToArray());
            }
            catch (Exception exc)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + exc.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally // This will execute even if an Exception is thrown.
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The grid can reuse an editing control, so the handler is detached from the previous one
        /// before it is attached, which stops it firing more than once per change. Text cells give
        /// a null combo box here.
        /// </summary>
        private void dataGridViewSelect_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            //Detach the event and reset the reference to the combo box when the control is hidden
            if (this.comboBox != null)
            {
                this.comboBox.SelectedIndexChanged -= new EventHandler(this.comboBox_SelectedIndexChanged);
                this.comboBox = null;
            }

            this.comboBox = e.Control as DataGridViewComboBoxEditingControl;
            if (this.comboBox != null)
            {
                this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Ends the combo subscription when editing ends, so later index changes do not reach this
        /// form.
        /// </summary>
        private void dataGridViewSelect_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //Detach the event and reset the reference to the combo box when the edit ends
            if (this.comboBox != null)
            {
                this.comboBox.SelectedIndexChanged -= new EventHandler(this.comboBox_SelectedIndexChanged);
                this.comboBox = null;
            }
        }

        /// <summary>
        /// A choice that needs extra data opens the username or time-period dialog, and cancelling
        /// that dialog cancels the cell edit.
        /// </summary>
        void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.dataGridViewSelect.CurrentCell.ColumnIndex == this.columnAction.Index ||
                this.dataGridViewSelect.CurrentCell.ColumnIndex == this.columnAppliesTo.Index)
            {
                var comboBox = (DataGridViewComboBoxEditingControl)sender;
                Task task = this.selectedTasks[comboBox.EditingControlRowIndex];
                TaskProperty property = GetColumnProperty(task, this.dataGridViewSelect.CurrentCell.ColumnIndex);

                TaskPropertyChoice choice;
                if (comboBox.SelectedIndex < 0)
                    choice = property.Choices.FirstOrDefault();
                else
                    choice = property.Choices[comboBox.SelectedIndex];

                if (choice.AdditionalDataType == TaskPropertyAdditionalDataTypes.Username)
                {
                    if (!ShowSelectUsername(task, choice))
                        comboBox.EditingControlDataGridView.CancelEdit();
                }
                else if (choice.AdditionalDataType == TaskPropertyAdditionalDataTypes.Milliseconds)
                {
                    if (!ShowSelectTimePeriod(task, choice))
                        comboBox.EditingControlDataGridView.CancelEdit();
                }
            }
        }

        private TaskProperty GetColumnProperty(Task task, int columnIndex)
        {
            // Any column other than Action maps to the Applies To property; callers pass only
            // those two columns.
            return columnIndex == this.columnAction.Index ? task.GetActionProperty() : task.GetAppliesToProperty();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private TabControl tabControl1;
        private TabPage tabPageService;
        private TabPage tabPageDevice;
        private Button buttonOK;
        private Button buttonCancel;
        private EditTasksUserControl editServices;
        private EditTasksUserControl editDevices;
        private DataGridView dataGridViewSelect;
        private Button buttonDeSelect;
        private Button buttonDown;
        private Button buttonUp;
        private Label label1;
        private TabPage tabPageStopProcess;
        private TabPage tabPageStartProcess;
        private EditTasksUserControl editStopProcess;
        private EditTasksUserControl editStartProcess;
        private Button buttonTest;
        private DataGridViewTextBoxColumn columnTaskType;
        private DataGridViewComboBoxColumn columnAction;
        private DataGridViewComboBoxColumn columnAppliesTo;
        private DataGridViewTextBoxColumn columnName;
        /// <summary>
        /// Grid row order: row i shows selectedTasks[i]. The field is replaced with a new list each
        /// time ApplySequenceOrder runs.
        /// </summary>
        private IList<Task> selectedTasks;
        private IDictionary<TaskTypes, IList<TaskProperty>> defaultProperties;
        /// <summary>
        /// The combo box currently being edited, or null between edits; it is set and cleared by
        /// the editing events.
        /// </summary>
        private DataGridViewComboBoxEditingControl comboBox = null;
        private readonly string testDescription = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageService = new System.Windows.Forms.TabPage();
            this.editServices = new PowerTriggers.EditTasksUserControl();
            this.tabPageDevice = new System.Windows.Forms.TabPage();
            this.editDevices = new PowerTriggers.EditTasksUserControl();
            this.tabPageStopProcess = new System.Windows.Forms.TabPage();
            this.editStopProcess = new PowerTriggers.EditTasksUserControl();
            this.tabPageStartProcess = new System.Windows.Forms.TabPage();
            this.editStartProcess = new PowerTriggers.EditTasksUserControl();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.dataGridViewSelect = new System.Windows.Forms.DataGridView();
            this.columnTaskType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnAction = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.columnAppliesTo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.columnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonDeSelect = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.buttonUp = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonTest = new System.Windows.Forms.Button();
            this.tabControl1.SuspendLayout();
            this.tabPageService.SuspendLayout();
            this.tabPageDevice.SuspendLayout();
            this.tabPageStopProcess.SuspendLayout();
            this.tabPageStartProcess.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageService);
            this.tabControl1.Controls.Add(this.tabPageDevice);
            this.tabControl1.Controls.Add(this.tabPageStopProcess);
            this.tabControl1.Controls.Add(this.tabPageStartProcess);
            this.tabControl1.Location = new System.Drawing.Point(5, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(358, 399);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl1_Selecting);
            // 
            // tabPageService
            // 
            this.tabPageService.Controls.Add(this.editServices);
            this.tabPageService.Location = new System.Drawing.Point(4, 22);
            this.tabPageService.Name = "tabPageService";
            this.tabPageService.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageService.Size = new System.Drawing.Size(350, 373);
            this.tabPageService.TabIndex = 0;
            this.tabPageService.Text = "Service";
            this.tabPageService.UseVisualStyleBackColor = true;
            // 
            // editServices
            // 
            this.editServices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editServices.Location = new System.Drawing.Point(3, 3);
            this.editServices.Name = "editServices";
            this.editServices.Size = new System.Drawing.Size(344, 367);
            this.editServices.TabIndex = 0;
            this.editServices.TasksSelected += new System.EventHandler<PowerTriggers.SelectedTasksEventArgs>(this.editTasks_TasksSelected);
            // 
            // tabPageDevice
            // 
            this.tabPageDevice.Controls.Add(this.editDevices);
            this.tabPageDevice.Location = new System.Drawing.Point(4, 22);
            this.tabPageDevice.Name = "tabPageDevice";
            this.tabPageDevice.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDevice.Size = new System.Drawing.Size(349, 371);
            this.tabPageDevice.TabIndex = 1;
            this.tabPageDevice.Text = "Device";
            this.tabPageDevice.UseVisualStyleBackColor = true;
            // 
            // editDevices
            // 
            this.editDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editDevices.Location = new System.Drawing.Point(3, 3);
            this.editDevices.Name = "editDevices";
            this.editDevices.Size = new System.Drawing.Size(343, 365);
            this.editDevices.TabIndex = 1;
            this.editDevices.TasksSelected += new System.EventHandler<PowerTriggers.SelectedTasksEventArgs>(this.editTasks_TasksSelected);
            // 
            // tabPageStopProcess
            // 
            this.tabPageStopProcess.Controls.Add(this.editStopProcess);
            this.tabPageStopProcess.Location = new System.Drawing.Point(4, 22);
            this.tabPageStopProcess.Name = "tabPageStopProcess";
            this.tabPageStopProcess.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStopProcess.Size = new System.Drawing.Size(349, 371);
            this.tabPageStopProcess.TabIndex = 2;
            this.tabPageStopProcess.Text = "Stop Process";
            this.tabPageStopProcess.UseVisualStyleBackColor = true;
            // 
            // editStopProcess
            // 
            this.editStopProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editStopProcess.Location = new System.Drawing.Point(3, 3);
            this.editStopProcess.Name = "editStopProcess";
            this.editStopProcess.Size = new System.Drawing.Size(343, 365);
            this.editStopProcess.TabIndex = 2;
            this.editStopProcess.TasksSelected += new System.EventHandler<PowerTriggers.SelectedTasksEventArgs>(this.editTasks_TasksSelected);
            this.editStopProcess.OtherClicked += new System.EventHandler(this.editTasks_OtherClicked);
            // 
            // tabPageStartProcess
            // 
            this.tabPageStartProcess.Controls.Add(this.editStartProcess);
            this.tabPageStartProcess.Location = new System.Drawing.Point(4, 22);
            this.tabPageStartProcess.Name = "tabPageStartProcess";
            this.tabPageStartProcess.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageStartProcess.Size = new System.Drawing.Size(349, 371);
            this.tabPageStartProcess.TabIndex = 3;
            this.tabPageStartProcess.Text = "Start Process";
            this.tabPageStartProcess.UseVisualStyleBackColor = true;
            // 
            // editStartProcess
            // 
            this.editStartProcess.Dock = System.Windows.Forms.DockStyle.Fill;
            this.editStartProcess.Location = new System.Drawing.Point(3, 3);
            this.editStartProcess.Name = "editStartProcess";
            this.editStartProcess.Size = new System.Drawing.Size(343, 365);
            this.editStartProcess.TabIndex = 2;
            this.editStartProcess.TasksSelected += new System.EventHandler<PowerTriggers.SelectedTasksEventArgs>(this.editTasks_TasksSelected);
            this.editStartProcess.OtherClicked += new System.EventHandler(this.editTasks_OtherClicked);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.Location = new System.Drawing.Point(640, 405);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(723, 405);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // dataGridViewSelect
            // 
            this.dataGridViewSelect.AllowUserToAddRows = false;
            this.dataGridViewSelect.AllowUserToDeleteRows = false;
            this.dataGridViewSelect.AllowUserToResizeRows = false;
            this.dataGridViewSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewSelect.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewSelect.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSelect.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnTaskType,
            this.columnAction,
            this.columnAppliesTo,
            this.columnName});
            this.dataGridViewSelect.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridViewSelect.Location = new System.Drawing.Point(372, 29);
            this.dataGridViewSelect.Name = "dataGridViewSelect";
            this.dataGridViewSelect.RowHeadersVisible = false;
            this.dataGridViewSelect.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewSelect.Size = new System.Drawing.Size(425, 367);
            this.dataGridViewSelect.TabIndex = 8;
            this.dataGridViewSelect.VirtualMode = true;
            this.dataGridViewSelect.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSelect_CellEndEdit);
            this.dataGridViewSelect.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewSelect_CellMouseClick);
            this.dataGridViewSelect.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridViewSelect_CellValueNeeded);
            this.dataGridViewSelect.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridViewSelect_CellValuePushed);
            this.dataGridViewSelect.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewSelect_DataError);
            this.dataGridViewSelect.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewSelect_EditingControlShowing);
            // 
            // columnTaskType
            // 
            this.columnTaskType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnTaskType.HeaderText = "Type";
            this.columnTaskType.Name = "columnTaskType";
            this.columnTaskType.ReadOnly = true;
            this.columnTaskType.Width = 56;
            // 
            // columnAction
            // 
            this.columnAction.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnAction.HeaderText = "Action";
            this.columnAction.Name = "columnAction";
            this.columnAction.Width = 43;
            // 
            // columnAppliesTo
            // 
            this.columnAppliesTo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnAppliesTo.HeaderText = "Applies To";
            this.columnAppliesTo.Name = "columnAppliesTo";
            this.columnAppliesTo.Width = 62;
            // 
            // columnName
            // 
            this.columnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnName.HeaderText = "Description";
            this.columnName.Name = "columnName";
            this.columnName.ReadOnly = true;
            this.columnName.Width = 85;
            // 
            // buttonDeSelect
            // 
            this.buttonDeSelect.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonDeSelect.Location = new System.Drawing.Point(300, 256);
            this.buttonDeSelect.Name = "buttonDeSelect";
            this.buttonDeSelect.Size = new System.Drawing.Size(66, 23);
            this.buttonDeSelect.TabIndex = 7;
            this.buttonDeSelect.Text = "< Remove";
            this.buttonDeSelect.UseVisualStyleBackColor = true;
            this.buttonDeSelect.Click += new System.EventHandler(this.buttonDeSelect_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonDown.Location = new System.Drawing.Point(805, 164);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(66, 23);
            this.buttonDown.TabIndex = 9;
            this.buttonDown.Text = "Down";
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonUp.Location = new System.Drawing.Point(805, 126);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(66, 23);
            this.buttonUp.TabIndex = 10;
            this.buttonUp.Text = "Up";
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(369, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Execution Sequence";
            // 
            // buttonTest
            // 
            this.buttonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonTest.Location = new System.Drawing.Point(803, 373);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(66, 23);
            this.buttonTest.TabIndex = 12;
            this.buttonTest.Text = "Test";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // SelectTasksForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(878, 436);
            this.Controls.Add(this.buttonDeSelect);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.dataGridViewSelect);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTasksForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Tasks";
            this.Load += new System.EventHandler(this.SelectTasksForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageService.ResumeLayout(false);
            this.tabPageDevice.ResumeLayout(false);
            this.tabPageStopProcess.ResumeLayout(false);
            this.tabPageStartProcess.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSelect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
