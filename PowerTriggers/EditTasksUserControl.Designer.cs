namespace PowerTriggers
{
    internal partial class EditTasksUserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridViewNonSelect = new System.Windows.Forms.DataGridView();
            this.columnNonSelectName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonOther = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNonSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewNonSelect
            // 
            this.dataGridViewNonSelect.AllowUserToAddRows = false;
            this.dataGridViewNonSelect.AllowUserToDeleteRows = false;
            this.dataGridViewNonSelect.AllowUserToResizeRows = false;
            this.dataGridViewNonSelect.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridViewNonSelect.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNonSelect.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnNonSelectName});
            this.dataGridViewNonSelect.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridViewNonSelect.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridViewNonSelect.Location = new System.Drawing.Point(0, 28);
            this.dataGridViewNonSelect.Name = "dataGridViewNonSelect";
            this.dataGridViewNonSelect.ReadOnly = true;
            this.dataGridViewNonSelect.RowHeadersVisible = false;
            this.dataGridViewNonSelect.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewNonSelect.Size = new System.Drawing.Size(474, 312);
            this.dataGridViewNonSelect.TabIndex = 4;
            this.dataGridViewNonSelect.VirtualMode = true;
            this.dataGridViewNonSelect.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridViewNonSelect_CellValueNeeded);
            this.dataGridViewNonSelect.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewNonSelect_KeyDown);
            // 
            // columnNonSelectName
            // 
            this.columnNonSelectName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnNonSelectName.HeaderText = "Description";
            this.columnNonSelectName.Name = "columnNonSelectName";
            this.columnNonSelectName.ReadOnly = true;
            this.columnNonSelectName.Width = 85;
            // 
            // comboBoxCategory
            // 
            this.comboBoxCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            this.comboBoxCategory.Location = new System.Drawing.Point(52, 1);
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Size = new System.Drawing.Size(487, 21);
            this.comboBoxCategory.TabIndex = 6;
            this.comboBoxCategory.SelectedIndexChanged += new System.EventHandler(this.comboBoxCategory_SelectedIndexChanged);
            // 
            // labelCategory
            // 
            this.labelCategory.AutoSize = true;
            this.labelCategory.Location = new System.Drawing.Point(-3, 4);
            this.labelCategory.Name = "labelCategory";
            this.labelCategory.Size = new System.Drawing.Size(49, 13);
            this.labelCategory.TabIndex = 7;
            this.labelCategory.Text = "Category";
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonSelect.AutoSize = true;
            this.buttonSelect.Location = new System.Drawing.Point(483, 163);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(56, 23);
            this.buttonSelect.TabIndex = 8;
            this.buttonSelect.Text = "Select >";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // buttonOther
            // 
            this.buttonOther.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOther.Location = new System.Drawing.Point(483, 304);
            this.buttonOther.Name = "buttonOther";
            this.buttonOther.Size = new System.Drawing.Size(56, 23);
            this.buttonOther.TabIndex = 9;
            this.buttonOther.Text = "Other...";
            this.buttonOther.UseVisualStyleBackColor = true;
            this.buttonOther.Click += new System.EventHandler(this.buttonOther_Click);
            // 
            // EditTasksUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonOther);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.labelCategory);
            this.Controls.Add(this.comboBoxCategory);
            this.Controls.Add(this.dataGridViewNonSelect);
            this.Name = "EditTasksUserControl";
            this.Size = new System.Drawing.Size(539, 343);
            this.Resize += new System.EventHandler(this.EditTasksUserControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNonSelect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dataGridViewNonSelect;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnNonSelectName;
        private System.Windows.Forms.Button buttonOther;
    }
}
