namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
  partial class HeartBeatPanel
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeartBeatPanel));
      System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle consHeartBeatCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      this.label2 = new System.Windows.Forms.Label();
      this.m_ErrCtrlTbl = new System.Windows.Forms.DataGridView();
      this.NodeIDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.nodeNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.aliasDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.consHeartBeatDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.heartBeatTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.m_ConfObjectsTable = new norlatia.CoBrickWrappers.ConfigGUI.Resources.HBDataSet();
      this.m_ProdHeartBeatTime = new NumericEx();
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrCtrlTbl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.heartBeatTableBindingSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ConfObjectsTable)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ProdHeartBeatTime)).BeginInit();
      this.SuspendLayout();
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // m_ErrCtrlTbl
      // 
      this.m_ErrCtrlTbl.AllowUserToAddRows = false;
      this.m_ErrCtrlTbl.AllowUserToDeleteRows = false;
      this.m_ErrCtrlTbl.AllowUserToResizeRows = false;
      resources.ApplyResources(this.m_ErrCtrlTbl, "m_ErrCtrlTbl");
      this.m_ErrCtrlTbl.AutoGenerateColumns = false;
      headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
      headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.m_ErrCtrlTbl.ColumnHeadersDefaultCellStyle = headerCellStyle;
      this.m_ErrCtrlTbl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_ErrCtrlTbl.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NodeIDColumn,
            this.nodeNameDataGridViewTextBoxColumn,
            this.aliasDataGridViewTextBoxColumn,
            this.consHeartBeatDataGridViewTextBoxColumn});
      this.m_ErrCtrlTbl.DataSource = this.heartBeatTableBindingSource;
      defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = System.Drawing.SystemColors.Control;
      defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
      defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.m_ErrCtrlTbl.DefaultCellStyle = defaultCellStyle;
      this.m_ErrCtrlTbl.MultiSelect = false;
      this.m_ErrCtrlTbl.Name = "m_ErrCtrlTbl";
      this.m_ErrCtrlTbl.ReadOnly = true;
      this.m_ErrCtrlTbl.RowHeadersVisible = false;
      this.m_ErrCtrlTbl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.m_ErrCtrlTbl.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.m_ErrCtrlTbl_DataError);
      // 
      // NodeIDColumn
      // 
      this.NodeIDColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
      this.NodeIDColumn.DataPropertyName = "NodeID";
      resources.ApplyResources(this.NodeIDColumn, "NodeIDColumn");
      this.NodeIDColumn.Name = "NodeIDColumn";
      this.NodeIDColumn.ReadOnly = true;
      // 
      // nodeNameDataGridViewTextBoxColumn
      // 
      this.nodeNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
      this.nodeNameDataGridViewTextBoxColumn.DataPropertyName = "NodeName";
      resources.ApplyResources(this.nodeNameDataGridViewTextBoxColumn, "nodeNameDataGridViewTextBoxColumn");
      this.nodeNameDataGridViewTextBoxColumn.Name = "nodeNameDataGridViewTextBoxColumn";
      this.nodeNameDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // aliasDataGridViewTextBoxColumn
      // 
      this.aliasDataGridViewTextBoxColumn.DataPropertyName = "Alias";
      resources.ApplyResources(this.aliasDataGridViewTextBoxColumn, "aliasDataGridViewTextBoxColumn");
      this.aliasDataGridViewTextBoxColumn.Name = "aliasDataGridViewTextBoxColumn";
      this.aliasDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // consHeartBeatDataGridViewTextBoxColumn
      // 
      this.consHeartBeatDataGridViewTextBoxColumn.DataPropertyName = "ConsHeartBeat";
      consHeartBeatCellStyle.NullValue = "-----";
      this.consHeartBeatDataGridViewTextBoxColumn.DefaultCellStyle = consHeartBeatCellStyle;
      resources.ApplyResources(this.consHeartBeatDataGridViewTextBoxColumn, "consHeartBeatDataGridViewTextBoxColumn");
      this.consHeartBeatDataGridViewTextBoxColumn.MaxInputLength = 5;
      this.consHeartBeatDataGridViewTextBoxColumn.Name = "consHeartBeatDataGridViewTextBoxColumn";
      this.consHeartBeatDataGridViewTextBoxColumn.ReadOnly = true;
      this.consHeartBeatDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      // 
      // heartBeatTableBindingSource
      // 
      this.heartBeatTableBindingSource.DataMember = "HeartBeatTable";
      this.heartBeatTableBindingSource.DataSource = this.m_ConfObjectsTable;
      // 
      // m_ConfObjectsTable
      // 
      this.m_ConfObjectsTable.DataSetName = "HBDataSet";
      this.m_ConfObjectsTable.Locale = new System.Globalization.CultureInfo("en-US");
      this.m_ConfObjectsTable.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
      // 
      // m_ProdHeartBeatTime
      // 
      resources.ApplyResources(this.m_ProdHeartBeatTime, "m_ProdHeartBeatTime");
      this.m_ProdHeartBeatTime.Maximum = new decimal(new int[] {
            21844,
            0,
            0,
            0});
      this.m_ProdHeartBeatTime.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
      this.m_ProdHeartBeatTime.Name = "m_ProdHeartBeatTime";
      this.m_ProdHeartBeatTime.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
      this.m_ProdHeartBeatTime.Validating += new System.ComponentModel.CancelEventHandler(this.m_ProdHeartBeatTime_Validating);
      // 
      // HeartBeatPanel
      // 
      this.Controls.Add(this.m_ErrCtrlTbl);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.m_ProdHeartBeatTime);
      this.Name = "HeartBeatPanel";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.m_ErrCtrlTbl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.heartBeatTableBindingSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ConfObjectsTable)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.m_ProdHeartBeatTime)).EndInit();
      // Sorted once initialized: a binding source refuses a sort while its list is deferred.
      this.heartBeatTableBindingSource.Sort = "NodeID ASC";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private NumericEx m_ProdHeartBeatTime;
    private System.Windows.Forms.DataGridView m_ErrCtrlTbl;
    private System.Windows.Forms.BindingSource heartBeatTableBindingSource;
    private norlatia.CoBrickWrappers.ConfigGUI.Resources.HBDataSet m_ConfObjectsTable;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.DataGridViewTextBoxColumn NodeIDColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn nodeNameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn aliasDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn consHeartBeatDataGridViewTextBoxColumn;
  }
}
