namespace PowerTriggers
{
    partial class frmMain
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtSuspend;
        private System.Windows.Forms.TextBox txtResume;
        private System.Windows.Forms.Button cmdSuspend;
        private System.Windows.Forms.Button cmdResume;
        private System.Windows.Forms.Label lblSuspend;
        private System.Windows.Forms.Label lblResume;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.OpenFileDialog openFile;
        private System.Windows.Forms.ContextMenuStrip mnuPopup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripForm;
        private System.Windows.Forms.ToolStripMenuItem alwaysOnTopToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectToServertoolStripMenuItem;
        private System.Windows.Forms.Label labelServerName;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private HistoryTreeView treeViewEventHistory;
        private System.Windows.Forms.Label label1;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtSuspend = new System.Windows.Forms.TextBox();
            this.txtResume = new System.Windows.Forms.TextBox();
            this.cmdSuspend = new System.Windows.Forms.Button();
            this.mnuPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdResume = new System.Windows.Forms.Button();
            this.lblSuspend = new System.Windows.Forms.Label();
            this.lblResume = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.openFile = new System.Windows.Forms.OpenFileDialog();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.openLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripForm = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.alwaysOnTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToServertoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.labelServerName = new System.Windows.Forms.Label();
            this.treeViewEventHistory = new HistoryTreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.mnuPopup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStripForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtSuspend
            // 
            this.txtSuspend.Location = new System.Drawing.Point(85, 63);
            this.txtSuspend.Name = "txtSuspend";
            this.txtSuspend.ReadOnly = true;
            this.txtSuspend.Size = new System.Drawing.Size(274, 21);
            this.txtSuspend.TabIndex = 1;
            this.txtSuspend.WordWrap = false;
            // 
            // txtResume
            // 
            this.txtResume.Location = new System.Drawing.Point(85, 90);
            this.txtResume.Name = "txtResume";
            this.txtResume.ReadOnly = true;
            this.txtResume.Size = new System.Drawing.Size(274, 21);
            this.txtResume.TabIndex = 2;
            this.txtResume.WordWrap = false;
            // 
            // cmdSuspend
            // 
            this.cmdSuspend.ContextMenuStrip = this.mnuPopup;
            this.cmdSuspend.FlatAppearance.BorderSize = 0;
            this.cmdSuspend.Location = new System.Drawing.Point(365, 62);
            this.cmdSuspend.Name = "cmdSuspend";
            this.cmdSuspend.Size = new System.Drawing.Size(27, 23);
            this.cmdSuspend.TabIndex = 3;
            this.cmdSuspend.Text = "...";
            this.cmdSuspend.UseVisualStyleBackColor = true;
            this.cmdSuspend.Click += new System.EventHandler(this.cmdSelect_Click);
            // 
            // mnuPopup
            // 
            this.mnuPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1});
            this.mnuPopup.Name = "mnuPopup";
            this.mnuPopup.Size = new System.Drawing.Size(61, 10);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(57, 6);
            // 
            // cmdResume
            // 
            this.cmdResume.ContextMenuStrip = this.mnuPopup;
            this.cmdResume.Location = new System.Drawing.Point(365, 89);
            this.cmdResume.Name = "cmdResume";
            this.cmdResume.Size = new System.Drawing.Size(27, 23);
            this.cmdResume.TabIndex = 4;
            this.cmdResume.Text = "...";
            this.cmdResume.UseVisualStyleBackColor = true;
            this.cmdResume.Click += new System.EventHandler(this.cmdSelect_Click);
            // 
            // lblSuspend
            // 
            this.lblSuspend.AutoSize = true;
            this.lblSuspend.Location = new System.Drawing.Point(6, 66);
            this.lblSuspend.Name = "lblSuspend";
            this.lblSuspend.Size = new System.Drawing.Size(76, 13);
            this.lblSuspend.TabIndex = 5;
            this.lblSuspend.Text = "Suspend tasks";
            // 
            // lblResume
            // 
            this.lblResume.AutoSize = true;
            this.lblResume.Location = new System.Drawing.Point(6, 93);
            this.lblResume.Name = "lblResume";
            this.lblResume.Size = new System.Drawing.Size(73, 13);
            this.lblResume.TabIndex = 6;
            this.lblResume.Text = "Resume tasks";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::PowerTriggers.Properties.Resources.Application32x32;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // openFile
            // 
            this.openFile.Filter = "Batch files|*.bat;*.cmd|All files|*.*";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(240, 6);
            // 
            // openLogToolStripMenuItem
            // 
            this.openLogToolStripMenuItem.Name = "openLogToolStripMenuItem";
            this.openLogToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
            this.openLogToolStripMenuItem.Text = "Open Log";
            this.openLogToolStripMenuItem.Click += new System.EventHandler(this.openLogToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(240, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // contextMenuStripForm
            // 
            this.contextMenuStripForm.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alwaysOnTopToolStripMenuItem,
            this.connectToServertoolStripMenuItem,
            this.toolStripSeparator2,
            this.openLogToolStripMenuItem,
            this.toolStripSeparator3,
            this.closeToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStripForm.Name = "mnuPopup";
            this.contextMenuStripForm.Size = new System.Drawing.Size(244, 126);
            // 
            // alwaysOnTopToolStripMenuItem
            // 
            this.alwaysOnTopToolStripMenuItem.Name = "alwaysOnTopToolStripMenuItem";
            this.alwaysOnTopToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
            this.alwaysOnTopToolStripMenuItem.Text = "Always On Top";
            this.alwaysOnTopToolStripMenuItem.Click += new System.EventHandler(this.alwaysOnTopToolStripMenuItem_Click);
            // 
            // connectToServertoolStripMenuItem
            // 
            this.connectToServertoolStripMenuItem.Name = "connectToServertoolStripMenuItem";
            this.connectToServertoolStripMenuItem.Size = new System.Drawing.Size(243, 22);
            this.connectToServertoolStripMenuItem.Text = "Connect to Remote Computer...";
            this.connectToServertoolStripMenuItem.Click += new System.EventHandler(this.connectToServertoolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(243, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // labelServerName
            // 
            this.labelServerName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelServerName.CausesValidation = false;
            this.labelServerName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelServerName.Location = new System.Drawing.Point(9, 110);
            this.labelServerName.Name = "labelServerName";
            this.labelServerName.Size = new System.Drawing.Size(100, 17);
            this.labelServerName.TabIndex = 9;
            this.labelServerName.Visible = false;
            // 
            // treeViewEventHistory
            // 
            this.treeViewEventHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeViewEventHistory.HideSelection = false;
            this.treeViewEventHistory.ImageIndex = 0;
            this.treeViewEventHistory.Location = new System.Drawing.Point(12, 118);
            this.treeViewEventHistory.Name = "treeViewEventHistory";
            this.treeViewEventHistory.SelectedImageIndex = 0;
            this.treeViewEventHistory.Size = new System.Drawing.Size(380, 147);
            this.treeViewEventHistory.TabIndex = 0;
            this.treeViewEventHistory.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewEventHistory_NodeMouseDoubleClick);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(51, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(102, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Power Triggers 2";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(404, 271);
            this.ContextMenuStrip = this.contextMenuStripForm;
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeViewEventHistory);
            this.Controls.Add(this.labelServerName);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblResume);
            this.Controls.Add(this.lblSuspend);
            this.Controls.Add(this.cmdResume);
            this.Controls.Add(this.txtResume);
            this.Controls.Add(this.txtSuspend);
            this.Controls.Add(this.cmdSuspend);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Activated += new System.EventHandler(this.frmMain_Activated);
            this.Deactivate += new System.EventHandler(this.frmMain_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.VisibleChanged += new System.EventHandler(this.frmMain_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMain_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmMain_KeyPress);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmMain_MouseDown);
            this.mnuPopup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStripForm.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
