/*
 * Dialog for a pause length that shows milliseconds as seconds with one decimal and returns them
 * as milliseconds.
 */
using System;
using System.Windows.Forms;

namespace PowerTriggers
{
    internal partial class SelectTimePeriod : Form
    {
        private SelectTimePeriod()
        {
            InitializeComponent();
        }

        public SelectTimePeriod(int? milliseconds)
            : this()
        {
            // Null counts as zero, and 2500 shows as 2.5. Values outside the control's range of 0
            // to 3600 seconds throw.
            this.numericUpDownSeconds.Value = (milliseconds ?? 0) / 1000m;
        }

        /// <summary>
        /// The pause chosen, in milliseconds.
        /// </summary>
        internal int Milliseconds
        {
            get { return (int)(this.numericUpDownSeconds.Value * 1000); }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
