using System;
using System.Windows.Forms;

namespace PowerTriggers
{
    internal partial class SelectServerName : Form
    {
        private SelectServerName()
        {
            InitializeComponent();
        }

        public SelectServerName(string serverName)
            : this()
        {
            // A null name shows as an empty box, which means this computer.
            this.textBoxServerName.Text = serverName ?? string.Empty;
        }

        /// <summary>
        /// The computer whose service is to be used; empty for this computer.
        /// </summary>
        internal string ServerName
        {
            // Spaces are trimmed, so an all-blank entry also means this computer.
            get { return this.textBoxServerName.Text.Trim(); }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
