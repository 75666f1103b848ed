using System;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

namespace PowerTriggers
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. With /firstrun, as after installing, it waits longer for the service to start.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The /firstrun switch is matched without regard to case.
            Application.Run(new ProgramContext(args.Contains("/firstrun", StringComparer.OrdinalIgnoreCase)));
        }

        /// <summary>
        /// Only an administrator may change the tasks.
        /// </summary>
        internal static bool IsCurrentUserAdministrator
        {
            // Evaluated on every read. Under UAC, an administrator whose process is not elevated
            // reads as false.
            get { return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator); }
        }
    }
}
