using System.Drawing;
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

        public ProgramContext(bool firstRun)
        {
            AutoHide = true;
            mainForm = new frmMain(this, firstRun);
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
            mainForm.Show();
            mainForm.Activate();
        }

        public void HideForm()
        {
            mainForm.Hide();
        }

        public void ExitApplication()
        {
            notifyIcon.Visible = false;
            notifyIcon.Dispose();
            mainForm.Dispose();
            ExitThread();
        }
    }
}
