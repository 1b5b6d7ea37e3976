namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    partial class MasterHBPanel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_ErrCtrlTbl = new System.Windows.Forms.DataGridView();
            this.NodeIDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NodeNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AliasColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MethodColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LifeTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrCtrlTbl)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Error control of the slaves by the master:";
            // 
            // m_ErrCtrlTbl
            // 
            this.m_ErrCtrlTbl.AllowUserToAddRows = false;
            this.m_ErrCtrlTbl.AllowUserToDeleteRows = false;
            this.m_ErrCtrlTbl.AllowUserToResizeRows = false;
            this.m_ErrCtrlTbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ErrCtrlTbl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_ErrCtrlTbl.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NodeIDColumn,
            this.NodeNameColumn,
            this.AliasColumn,
            this.MethodColumn,
            this.TimeColumn,
            this.LifeTimeColumn});
            this.m_ErrCtrlTbl.Location = new System.Drawing.Point(8, 28);
            this.m_ErrCtrlTbl.MultiSelect = false;
            this.m_ErrCtrlTbl.Name = "m_ErrCtrlTbl";
            this.m_ErrCtrlTbl.ReadOnly = true;
            this.m_ErrCtrlTbl.RowHeadersVisible = false;
            this.m_ErrCtrlTbl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_ErrCtrlTbl.Size = new System.Drawing.Size(544, 324);
            this.m_ErrCtrlTbl.TabIndex = 1;
            // 
            // NodeIDColumn
            // 
            this.NodeIDColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.NodeIDColumn.HeaderText = "Node ID";
            this.NodeIDColumn.Name = "NodeIDColumn";
            this.NodeIDColumn.ReadOnly = true;
            // 
            // NodeNameColumn
            // 
            this.NodeNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NodeNameColumn.HeaderText = "Name";
            this.NodeNameColumn.Name = "NodeNameColumn";
            this.NodeNameColumn.ReadOnly = true;
            // 
            // AliasColumn
            // 
            this.AliasColumn.HeaderText = "Alias";
            this.AliasColumn.Name = "AliasColumn";
            this.AliasColumn.ReadOnly = true;
            // 
            // MethodColumn
            // 
            this.MethodColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.MethodColumn.HeaderText = "Error control";
            this.MethodColumn.Name = "MethodColumn";
            this.MethodColumn.ReadOnly = true;
            // 
            // TimeColumn
            // 
            this.TimeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TimeColumn.HeaderText = "Time (ms)";
            this.TimeColumn.Name = "TimeColumn";
            this.TimeColumn.ReadOnly = true;
            // 
            // LifeTimeColumn
            // 
            this.LifeTimeColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.LifeTimeColumn.HeaderText = "Life time factor";
            this.LifeTimeColumn.Name = "LifeTimeColumn";
            this.LifeTimeColumn.ReadOnly = true;
            // 
            // MasterHBPanel
            // 
            this.Controls.Add(this.m_ErrCtrlTbl);
            this.Controls.Add(this.label1);
            this.Name = "MasterHBPanel";
            this.Size = new System.Drawing.Size(560, 360);
            ((System.ComponentModel.ISupportInitialize)(this.m_ErrCtrlTbl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView m_ErrCtrlTbl;
        private System.Windows.Forms.DataGridViewTextBoxColumn NodeIDColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn NodeNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn AliasColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MethodColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TimeColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn LifeTimeColumn;
    }
}
