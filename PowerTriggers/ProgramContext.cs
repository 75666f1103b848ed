using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using PowerTriggers.Properties;

namespace PowerTriggers
{
    /// <summary>
    /// Owns the tray icon and the main window: the window shows at start and when the icon is clicked, and hides when asked.
    /// </summary>
    public class ProgramContext : ApplicationContext
    {
        private readonly NotifyIcon notifyIcon;
        private readonly frmMain mainForm;
        private bool activated;

        public ProgramContext(bool firstRun)
        {
            AutoHide = true;
            mainForm = new frmMain(this, firstRun);
            // Records whether Activate actually raised Activated, so ShowForm can tell if it has
            // to raise it itself.
            mainForm.Activated += (sender, e) => activated = true;
            notifyIcon = new NotifyIcon();
            notifyIcon.Icon = Icon.FromHandle(Resources.Application32x32.GetHicon());
            notifyIcon.Text = "Power Triggers";
            notifyIcon.Click += (sender, e) => ShowForm();
            notifyIcon.Visible = true;
            ShowForm();
        }

        /// <summary>
        /// Whether the main window hides when it loses the focus.
        /// </summary>
        public bool AutoHide { get; set; }

        public void ShowForm()
        {
            // Reset before Show so only an activation caused by this call counts.
            activated = false;
            mainForm.Show();
            mainForm.Activate();
            // Windows raises Activated here, on which the form connects; Mono leaves it to the window manager, which
            // raises none when it kept the hidden form as the active window (openbox does), so raise it as Windows would.
            if (!activated)
            {
                // OnActivated is protected, so it is called through reflection.
                typeof(Form).GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mainForm, new object[] { EventArgs.Empty });
            }
        }

        public void HideForm()
        {
            mainForm.Hide();
        }

        public void ExitApplication()
        {
            // The icon is hidden before disposal so it leaves the tray at once. ExitThread then
            // ends the loop started by Application.Run.
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            mainForm.Dispose();
            ExitThread();
        }
    }
}
