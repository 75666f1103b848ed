using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using PowerTriggers.Properties;
using PowerTriggers.ServiceReference;

namespace PowerTriggers
{
    /// <summary>
    /// This is the Form which represents the GUI
    /// </summary>
    public partial class frmMain : Form
    {
        private readonly object lockObject = new object();
        private ProgramContext mainProgram;
        private ConfigData data;
        private bool forceNextActivateToAttemptConnection = false;
        private bool isFirstRun = false;
        private string shownServerName;
        private int prevHeight = 0;

        /// <summary>
        /// Constructor
        /// </summary>
        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="theMainProgram"></param>
        public frmMain(ProgramContext theMainProgram, bool firstRun)
            : this()
        {
            mainProgram = theMainProgram;
            isFirstRun = firstRun;
        }

        /// <summary>
        /// Redraw service info to the Form
        /// </summary>
        private void ShowServerData()
        {
            // This does not force a connection. When disconnected, the task text keeps whatever it
            // showed before.
            if (IsConnectedToService(false))
            {
                lock (lockObject)
                {
                    txtSuspend.Text = string.Join(", ",data.SuspendTasks.Select(task => task.Description + ":" + task.GetActionProperty().SelectedChoice).ToArray());
                    txtResume.Text = string.Join(", ", data.ResumeTasks.Select(task => task.Description + ":" + task.GetActionProperty().SelectedChoice).ToArray());
                }
            }

            // When the ServerName changes then redo the layout
            if ((shownServerName ?? string.Empty).ToLower() != (WcfClientFactory.CurrentServerName ?? string.Empty).ToLower())
            {
                shownServerName = WcfClientFactory.CurrentServerName;
                if (shownServerName == null || shownServerName.Length == 0)
                {
                    // Shrink form back to what it was
                    treeViewEventHistory.Height = prevHeight;
                    // prevHeight of 0 marks the layout as not expanded. Resetting it lets the next
                    // remote server expand the layout again.
                    prevHeight = 0;
                    labelServerName.Visible = false;
                }
                else
                {
                    // Show the name of the server being connected to
                    labelServerName.Text = "Connected to Computer: " + (shownServerName ?? string.Empty);

                    // Expand the Form so the new label can appear at the bottom
                    if (prevHeight == 0)
                    {
                        labelServerName.Top = ClientSize.Height - labelServerName.Height - 1;
                        prevHeight = treeViewEventHistory.Height;
                        // For example, with the label bottom at 399 and the tree bottom at 380,
                        // the tree shrinks by 23, so its bottom moves to 357.
                        int difference = labelServerName.Bottom - treeViewEventHistory.Bottom + 4;
                        treeViewEventHistory.Height -= difference;
                    }
                    labelServerName.Left = treeViewEventHistory.Left;
                    labelServerName.Width = treeViewEventHistory.Width;
                    labelServerName.Visible = true;
                }
            }
        }

        /// <summary>
        /// Ask user to modify tasks
        /// </summary>
        /// <param name="testDescription"></param>
        /// <param name="tasks"></param>
        /// <param name="defaultProperties"></param>
        private bool SelectTasks(string testDescription, ref Task[] tasks, Dictionary<TaskTypes, IList<TaskProperty>> defaultProperties)
        {
            try
            {
                using (var frm = new SelectTasksForm(tasks, defaultProperties, testDescription))
                {
                    DialogResult result = frm.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        // tasks is replaced only on OK. On Cancel or an error the caller's array
                        // is left unchanged.
                        tasks = frm.SelectedTasks.ToArray();
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
                return false;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Save data to service
        /// </summary>
        private void SaveData()
        {
            ConfigData dataLocal;
            
            lock (lockObject)
            {
                // Takes a snapshot under the lock so that the WCF call below does not run while
                // the lock is held.
                dataLocal = this.data;
            }

            using (var client = WcfClientFactory.OpenWcfClient())
            {
                client.PutData(dataLocal);
            }
        }

        /// <summary>
        /// Let the user pick another computer whose service should be used
        /// </summary>
        private void SwitchToServer()
        {
            try
            {
                using (var frm = new SelectServerName(WcfClientFactory.CurrentServerName))
                {
                    DialogResult result = frm.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        // The previous name is kept so that a failed connection can switch back to
                        // it.
                        string prevServerName = WcfClientFactory.CurrentServerName;

                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            WcfClientFactory.CurrentServerName = frm.ServerName;

                            // Try to connect to new server
                            if (!ConnectToService())
                            {
                                Cursor.Current = Cursors.Default;
                                MessageBox.Show(this, "Error connecting to Power Triggers Service so reverting back to previous computer", "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                // If successful then update UI. Otherwise fall out and revert back to the previous computer
                                ShowServerData();
                                return;
                            }
                        }
                        catch
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show(this, "Error connecting to Power Triggers Service so reverting back to previous computer", "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        // Switch back to the previous computer
                        Cursor.Current = Cursors.WaitCursor;
                        // Switching back reconnects and redraws. The result of ConnectToService is
                        // ignored here.
                        WcfClientFactory.CurrentServerName = prevServerName;
                        ConnectToService();
                        ShowServerData();
                    }
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Show the dialog which allows the Tasks to be chosen
        /// </summary>
        private void cmdSelect_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Make sure we're connected to the service
                if (!IsConnectedToService(true))
                {
                    ShowServiceNotRunningError();
                    return;
                }

                // Get latest data from server
                this.RefreshServiceData();
                this.ShowServerData();
                // Disable auto-hide since we're about to display our dialog
                mainProgram.AutoHide = false;

                if (sender == cmdSuspend)
                {
                    Task[] suspendTasks;
                    Dictionary<TaskTypes, IList<TaskProperty>> defaultProperties;
                    lock (lockObject)
                    {
                        suspendTasks = this.data.SuspendTasks;
                        // Copies each list so that list edits in the dialog do not touch
                        // this.data. The TaskProperty objects themselves are still shared.
                        defaultProperties = this.data.DefaultTaskProperties.ToDictionary(kvp => kvp.Key, kvp => (IList<TaskProperty>)kvp.Value.ToList());
                    }

                    if (SelectTasks("Suspend", ref suspendTasks, defaultProperties))
                    {
                        lock (lockObject)
                        {
                            this.data.SuspendTasks = suspendTasks;
                        }
                        SaveData();
                        this.ShowServerData();
                    }
                }
                else if (sender == cmdResume)
                {
                    Task[] resumeTasks;
                    Dictionary<TaskTypes, IList<TaskProperty>> defaultProperties;
                    lock (lockObject)
                    {
                        resumeTasks = this.data.ResumeTasks;
                        defaultProperties = this.data.DefaultTaskProperties.ToDictionary(kvp => kvp.Key, kvp => (IList<TaskProperty>)kvp.Value.ToList());
                    }

                    if (SelectTasks("Resume", ref resumeTasks, defaultProperties))
                    {
                        lock (lockObject)
                        {
                            this.data.ResumeTasks = resumeTasks;
                        }
                        SaveData();
                        this.ShowServerData();
                    }
                }

                mainProgram.AutoHide = true;
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
            finally
            {
                // Restored in finally as well, so an exception cannot leave auto-hide switched
                // off.
                mainProgram.AutoHide = true;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Hide the form when user deactivates it by clicking elsewhere
        /// </summary>
        private void frmMain_Deactivate(object sender, EventArgs e)
        {
            if (mainProgram.AutoHide)
            {
                // This is why every dialog or external window first sets AutoHide to false.
                mainProgram.HideForm();
            }
        }

        /// <summary>
        /// Draw a line below the icon
        /// </summary>
        private void frmMain_Paint(object sender, PaintEventArgs e)
        {
            var pen = SystemPens.ControlLight;
            using (var gfx = CreateGraphics())
            {
                // Starting at -3 makes the line reach the left edge.
                gfx.DrawLine(pen, -3, 50, ClientSize.Width, 50);
                gfx.DrawLine(pen, -3, treeViewEventHistory.Top - 10, ClientSize.Width, treeViewEventHistory.Top - 10);
            }
        }

        /// <summary>
        /// Notify user when WCF service is not running
        /// </summary>
        private void ShowServiceNotRunningError()
        {
            Cursor.Current = Cursors.Default;
            MessageBox.Show(this, "Unable to Connect to Power Triggers Service. Check that it is running and then retry this operation", "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Hide the form when user presses ESC key
        /// </summary>
        private void frmMain_KeyPress(object sender, KeyPressEventArgs e)
        {
            const char ESCAPE = (char)Keys.Escape;
            if (e.KeyChar == ESCAPE)
            {
                e.Handled = true;
                mainProgram.HideForm();
            }
        }

        private void openLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Retrieve Log Data from Service
                if (!IsConnectedToService(false))
                {
                    return;
                }
                
                // Convert to text
                string txt = this.treeViewEventHistory.ConvertToText();

                // Create File
                string sTempPath = System.IO.Path.GetTempPath();
                // The name has one-second resolution, so a log written in the same second replaces
                // the earlier file.
                string sFileName = DateTime.Now.ToString("yyMMddHHmmss") + ".log";
                string sFilePath = System.IO.Path.Combine(sTempPath, sFileName);
                if (System.IO.File.Exists(sFilePath))
                    System.IO.File.Delete(sFilePath);

                // Save Data to File
                File.WriteAllText(sFilePath,txt);
                
                // Launch File in Default External Editor
                System.Diagnostics.ProcessStartInfo psiInfo = new System.Diagnostics.ProcessStartInfo(sFilePath);
                psiInfo.Verb = "Open";
                // Quoting the path keeps a temp path that contains spaces as one argument.
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // Mono's shell execute does not hand a document to the desktop's opener, so name the opener
                    psiInfo = new System.Diagnostics.ProcessStartInfo("xdg-open", "\"" + sFilePath + "\"");
                }

                // Suspend so auto-hide doesn't collapse main window until we're done
                mainProgram.AutoHide = false;
                System.Diagnostics.Process.Start(psiInfo);
                // Restart so main window can auto-collapse
                mainProgram.AutoHide = true;
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        private void ShowError(Exception ex)
        {
            //disable auto-hide since we're about to display a new window
            mainProgram.AutoHide = false;
            Cursor.Current = Cursors.Default;
            // Auto-hide is off so that the message box taking focus does not hide the form behind
            // it.
            MessageBox.Show(this,"Error: " + ex.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            //resume auto-hide since we're back to the main window
            mainProgram.AutoHide = true;
        }

        private void alwaysOnTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            /* FYI - suspended layout logic prevents screen
             * from flickering while we change the size. */
            this.SuspendLayout();

            // Changing ControlBox resizes the form. The old size is used to keep the form centred
            // where it was.
            Size oldSize = Size;
            Settings.Default.AlwaysOnTop = !Settings.Default.AlwaysOnTop;
            Settings.Default.Save();
            this.ShowServerData();

            alwaysOnTopToolStripMenuItem.Checked = Settings.Default.AlwaysOnTop;
            TopMost = Settings.Default.AlwaysOnTop;
            ControlBox = Settings.Default.AlwaysOnTop;

            /* Since the Control Bar is changing size
             * we need to adjust location so the form
             * is in the same place it was. */
            Point location = new Point
                (
                    Left + ((oldSize.Width - Size.Width) / 2),
                    Top + ((oldSize.Height - Size.Height) / 2)
                );
            Location = location;
            
            /* FYI - resumes layout */
            this.ResumeLayout();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mainProgram.ExitApplication();
        }

        private void frmMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Show the menu
                contextMenuStripForm.Show((Control)sender, new Point(e.X, e.Y), ToolStripDropDownDirection.Default);
            }
        }

        /// <summary>
        /// Connect to the service if needed and refresh the display when the form is activated
        /// </summary>
        private void frmMain_Activated(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                WriteDebug("frmMain_Activated true");

                /* If VisibleChanged to visible happened to fire
                 * before service was actually started (which sometimes happens) then
                 * Try connecting when form is activated. */
                if (this.forceNextActivateToAttemptConnection)
                {
                    // Cleared first so that only the first activation after becoming visible tries
                    // to connect.
                    this.forceNextActivateToAttemptConnection = false;

                    // Show connecting message since it might take awhile
                    this.Refresh();

                    // Try to help user get started after installation
                    WcfClientFactory.EnsureWindowsServiceIsRunning(WcfClientFactory.CurrentServerName, isFirstRun);
                    isFirstRun = false;

                    // Check for Error message if we couldn't connect
                    if (!IsConnectedToService(true))
                    {
                        ShowServiceNotRunningError();
                    }
                }

                // Refresh display before showing
                ShowServerData();
            }
            else
            {
                WriteDebug("frmMain_Activated false");
            }
        }

        private void frmMain_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.Visible)
                {
                    // Activation tries the connection instead, because at this point the service
                    // may not be running yet.
                    this.forceNextActivateToAttemptConnection = true;
                    lock (lockObject)
                    {
                        // Null data makes IsConnectedToService fail, so the next call that forces
                        // a connection reconnects and fetches fresh data.
                        data = null;
                    }
                    ControlBox = Settings.Default.AlwaysOnTop;
                    //get working area of screen ignoring space for task bars:
                     Rectangle r = Screen.GetWorkingArea(this);

                    //let's put the running notification notification window somewhere closer to taskbar
                    //with a small gap
                     Point p = new Point
                     (
                         r.Width- this.Width - 7, 
                         r.Height- this.Height - 7
                     );
                     Location = p;
                     alwaysOnTopToolStripMenuItem.Checked = Settings.Default.AlwaysOnTop;
                    TopMost = Settings.Default.AlwaysOnTop;
                }
                else
                {
                    lock (lockObject)
                    {
                        data = null;
                    }
                    // The callback client is not kept open while hidden.
                    WcfClientFactory.CloseCallbackClient();
                    // This causes a GC to happen so the Service will be ended if no other clients left
                    GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced); 
                }
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        /// <summary>
        /// Try to connect to the server using a callback to listen for real-time events
        /// </summary>
        private bool ConnectToService()
        {
            // The caller's cursor is restored, not the default, because SwitchToServer keeps its
            // own wait cursor.
            Cursor previousCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Kill any connection we have since we're re-connecting now
                WcfClientFactory.CloseCallbackClient();

                // Open a new connection
                // Call Windows service to Start if necessary
                if (WcfClientFactory.DoesWindowsServiceExist(WcfClientFactory.CurrentServerName))
                {
                    WcfClientFactory.EnsureWindowsServiceIsRunning(WcfClientFactory.CurrentServerName);

                    // Get initial data
                    this.RefreshServiceData();

                    // Now open a new callback
                    WcfClientFactory.OpenCallbackClient(treeViewEventHistory);
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                EventLogHelper.LogError("ConnectToService() failed", ex);
                return false;
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
        }

        private bool IsConnectedToService(bool forceConnect)
        {
            // Connected means data has been loaded and the callback channel is open.
            if (data != null && !WcfClientFactory.IsCallbackClientClosed)
            {
                return true;
            }

            return (forceConnect && ConnectToService());
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing from the title bar only hides the form. Other reasons, such as system
            // shutdown, still close it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            WcfClientFactory.CloseCallbackClient();
        }

        /// <summary>
        /// Get latest data from server and retrieve it into this.data
        /// </summary>
        private void RefreshServiceData()
        {
            try
            {
                var newData = default(ConfigData);
                using (var client = WcfClientFactory.OpenWcfClient())
                {
                    newData = client.GetData();
                }

                lock (lockObject)
                {
                    this.data = newData;
                }
            }
            catch (Exception ex)
            {
                lock (lockObject)
                {
                    // Clearing data marks the form as disconnected, so the next call that forces a
                    // connection reconnects.
                    this.data = null;
                }
                EventLogHelper.LogError("RefreshServiceData", ex);
                throw;
            }
        }

        private void WriteDebug(string msg)
        {
        }

        private void connectToServertoolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Disable auto-hide since we're about to display our dialog
                mainProgram.AutoHide = false;
                this.SwitchToServer();
                mainProgram.AutoHide = true;
            }
            catch (Exception ex)
            {
                ShowError(ex);
                mainProgram.AutoHide = true;
            }
            finally
            {
                mainProgram.AutoHide = true;
                Cursor.Current = Cursors.Default;
            }
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mainProgram.AutoHide = true;
            this.Hide();
        }

        private void treeViewEventHistory_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only leaf history nodes open a message box. Group nodes keep their double-click for
            // expanding.
            if (e.Node != null && e.Node is IHistoryItemTreeNode && e.Node.Nodes.Count == 0)
            {
                var history = ((IHistoryItemTreeNode)e.Node).HistoryItem;
                mainProgram.AutoHide = false;
                // Using MessageBox since it does wrap text unlike ToolTip control
                MessageBox.Show(history.ItemText, "Power Triggers", MessageBoxButtons.OK);
                mainProgram.AutoHide = true;
            }
        }
	
		/// <summary>
		/// Hands non-client hit-test messages to the base form, which computes where the mouse is.
		/// </summary>
		/// <returns></returns>
		/// <remarks></remarks>
		protected override void WndProc(ref Message message)
		{
			const int WM_NCHITTEST = 0x0084;
			if (message.Msg == WM_NCHITTEST)
			{
				base.WndProc(ref message);
				return;
			}

			base.WndProc(ref message);
		}

        /// <summary>
        /// Release resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Closes the shared callback client on both dispose paths, not only when disposing is
            // true.
            WcfClientFactory.CloseCallbackClient();

            base.Dispose(disposing);
        }
    }
}
