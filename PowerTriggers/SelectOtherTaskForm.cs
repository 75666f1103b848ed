/*
 * Dialog that asks for an executable or script path, turns it into a task through the service, and
 * hands the result back in Task. The path is typed or picked with the file dialog, then the OK
 * handler checks it, lets the user accept a path that does not exist, builds a display name from
 * the file's version description, and asks a client from WcfClientFactory to create the task. When
 * a remote server is selected, the path is read on that server, while the browse dialog and the
 * description lookup use the local disk.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ServiceProcess;
using PowerTriggers.ServiceReference;
using System.Management;
using System.Security.Principal;
using System.IO;

namespace PowerTriggers
{
    internal partial class SelectOtherTaskForm : Form
    {
        private IList<PowerTriggers.ServiceReference.TaskProperty> properties;
        private SelectOtherTaskForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the private constructor so the designer controls exist before the task type
        /// and properties are stored.
        /// </summary>
        public SelectOtherTaskForm(TaskTypes taskType, IList<PowerTriggers.ServiceReference.TaskProperty> originalProperties)
            : this()
        {
            this.TaskType = taskType;
            this.properties = originalProperties;
        }
        internal TaskTypes TaskType { get; set; }
        /// <summary>
        /// Set only after the service has created the task. It is reset to null when any step
        /// throws, so callers should read it only after the dialog returns OK.
        /// </summary>
        internal Task Task { get; private set; }
        private void SelectOtherTaskForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            // A null server name means the local machine, so the warning appears only for a remote
            // connection.
            if (WcfClientFactory.CurrentServerName != null)
            {
                string message = string.Format("You are connected to server {0} and this screen requires you to enter the path of the executable file as it would appear to the remote computer.", WcfClientFactory.CurrentServerName);
                MessageBox.Show(this, message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.Default;
                string filePath = textBox1.Text.Trim();
                // Trim first, so a path of only spaces counts as missing. The dialog stays open so
                // the user can correct it.
                if (string.IsNullOrEmpty(filePath))
                {
                    MessageBox.Show(this, "Missing executable path", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (this.textBox1.CanFocus)
                    {
                        this.textBox1.Focus();
                    }
                    return;
                }
                // An invalid path skips the existence prompt below and falls through to refocusing
                // the text box.
                bool okToContinue = IsValidPath(filePath);
                if (!okToContinue)
                {
                    MessageBox.Show(this, "File path contains invalid characters", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // A path that is missing on this machine may still exist on a remote server, so
                // the user may keep it by answering Yes.
                if (okToContinue && !File.Exists(filePath))
                {
                    DialogResult dr = MessageBox.Show(this, "The specified file path does not exist. Are you sure you want use this file path", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    switch (dr)
                    {
                        case DialogResult.Yes:
                            okToContinue = true;
                            break;
                        case DialogResult.No:
                            okToContinue = false;
                            break;
                    }
                }
                if (okToContinue)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    string description = GetFileDescription(filePath);
                    string taskName;
                    // Example: a description of "Notepad" for C:\Windows\notepad.exe gives
                    // "Notepad (notepad.exe)". A description equal to the file name, ignoring
                    // case, is used alone. No description gives just "notepad.exe".
                    if (string.IsNullOrEmpty(description))
                    {
                        taskName = Path.GetFileName(filePath);
                    }
                    else
                    {
                        taskName = description;
                        if (description.ToLower() != Path.GetFileName(filePath).ToLower())
                        {
                            taskName = taskName + " (" + Path.GetFileName(filePath) + ")";
                        }
                    }
                    // The client is opened per call and disposed at once. OpenWcfClient retries
                    // its open once before throwing into the catch below.
                    using (PowerTriggersWcfClient client = WcfClientFactory.OpenWcfClient())
                    {
                        this.Task = client.CreateTask(TaskType, taskName, filePath, string.Empty, string.Empty);
                    }
                    // Setting DialogResult on a modal form closes it with OK. That is the only
                    // path that leaves Task set.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    if (this.textBox1.CanFocus)
                    {
                        this.textBox1.Focus();
                    }
                }
            }
            catch (System.Exception ex)
            {
                this.Task = null;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + ex.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Does not test existence. Constructing FileInfo throws for malformed input such as
        /// illegal characters or an unsupported format, and any such exception means invalid.
        /// </summary>
        private bool IsValidPath(string fullPath)
        {
            try
            {
                new FileInfo(fullPath);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns null when the file is missing here or has no version description. The lookup
        /// uses the local file system even when a remote server is selected.
        /// </summary>
        private string GetFileDescription(string fullPath)
        {
            string description = null;
            if (IsValidPath(fullPath) && System.IO.File.Exists(fullPath))
            {
                System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(fullPath);
                if (string.IsNullOrEmpty(fileVersionInfo.FileDescription) == false)
                {
                    description = fileVersionInfo.FileDescription;
                }
            }
            return description;
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                if (WcfClientFactory.CurrentServerName != null)
                {
                    string message = string.Format("You are connected to server {0} but the following dialog box will only display your local disk structures. if you select a local file then this file must exist in exactly the same path on the {0} server", WcfClientFactory.CurrentServerName);
                    MessageBox.Show(this, message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                // Cancelling the dialog leaves the text box and the description label unchanged.
                if (openFileDialog1.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    string filePath = openFileDialog1.FileName;
                    if (!IsValidPath(filePath))
                    {
                        MessageBox.Show(this, "File path contains invalid characters", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    textBox1.Text = filePath;
                    // A null description leaves the label blank.
                    labelFileDescription.Text=GetFileDescription(filePath);
                }
            }
            catch (System.Exception ex)
            {
                this.Task = null;
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + ex.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
    }
}
