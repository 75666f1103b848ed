using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PowerTriggers.Tests
{
    /// <summary>
    /// Reaches the forms' own controls and handlers, and answers their modal dialogs, as a user at the screen would.
    /// </summary>
    internal static class User
    {
        /// <summary>
        /// Reads a private instance field declared on the owner's runtime type. A field of that
        /// name that does not exist there makes GetField return null, and GetValue then throws
        /// NullReferenceException.
        /// </summary>
        public static T Get<T>(object owner, string field) =>
            (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        public static void Click(object owner, string button) => Get<Button>(owner, button).PerformClick();

        public static void PumpUntil(Func<bool> condition)
        {
            // Gives up with TimeoutException after 30 seconds.
            var end = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException();
                }
                // Runs the messages posted to the UI thread, such as service callbacks, while the
                // test waits.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Runs the action on the next form of this type to show, from within its modal loop.
        /// </summary>
        public static void WhenShown<TForm>(Action<TForm> action) where TForm : Form
        {
            // A Forms timer ticks on the UI thread, so it also ticks inside the modal loop of a
            // dialog opened by ShowDialog. It is disposed before the action runs, so the action
            // runs once.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.OfType<TForm>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    timer.Dispose();
                    action(form);
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Selects the rows of a virtual grid whose text is given, as a click on each would.
        /// </summary>
        public static void SelectRows(DataGridView grid, params string[] texts)
        {
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Only the last column's text is compared. Rows with other text end up unselected.
                row.Cells[grid.Columns.Count - 1].Selected = texts.Contains(row.Cells[grid.Columns.Count - 1].Value as string);
            }
        }
    }
}
