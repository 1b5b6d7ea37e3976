namespace norlatia.CoBrickWrappers.ConfigGUI.Overview
{
    partial class NetworkConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label lblSlaves;
            System.Windows.Forms.Label lblNodeID;
            System.Windows.Forms.Label lblCatalog;
            System.Windows.Forms.Label lblErrors;
            System.Windows.Forms.Button m_OK;
            System.Windows.Forms.Button m_Cancel;
            this.ctrlMasterHeader = new norlatia.CoBrickWrappers.ConfigGUI.ConfigMasterHeader();
            this.m_btnMaster = new System.Windows.Forms.Button();
            this.m_gridNodes = new System.Windows.Forms.DataGridView();
            this.nodeIDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeNameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.aliasColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.edsKeyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.m_btnConfigure = new System.Windows.Forms.Button();
            this.m_btnCopy = new System.Windows.Forms.Button();
            this.m_btnRemove = new System.Windows.Forms.Button();
            this.m_cmbNodeID = new System.Windows.Forms.ComboBox();
            this.m_btnImportDCF = new System.Windows.Forms.Button();
            this.m_btnExportDCF = new System.Windows.Forms.Button();
            this.ctrlCatalog = new norlatia.CatalogManager.CatalogManagerControl();
            this.m_btnAdd = new System.Windows.Forms.Button();
            this.ctrlErrorList = new norlatia.CoBrickWrappers.ConfigGUI.ErrorListControl();
            this.btnHelp = new norlatia.Misc.HelpButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.barProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.dlgImportDCF = new System.Windows.Forms.OpenFileDialog();
            this.dlgExportDCF = new System.Windows.Forms.SaveFileDialog();
            this.bckWorker = new norlatia.CoBrickWrappers.ConfigGUI.BackGrounder(this.components);
            lblSlaves = new System.Windows.Forms.Label();
            lblNodeID = new System.Windows.Forms.Label();
            lblCatalog = new System.Windows.Forms.Label();
            lblErrors = new System.Windows.Forms.Label();
            m_OK = new System.Windows.Forms.Button();
            m_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_gridNodes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodeBindingSource)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctrlMasterHeader
            // 
            this.ctrlMasterHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlMasterHeader.Location = new System.Drawing.Point(12, 12);
            this.ctrlMasterHeader.Name = "ctrlMasterHeader";
            this.ctrlMasterHeader.Size = new System.Drawing.Size(440, 64);
            this.ctrlMasterHeader.TabIndex = 0;
            this.ctrlMasterHeader.TabStop = false;
            // 
            // m_btnMaster
            // 
            this.m_btnMaster.Location = new System.Drawing.Point(462, 12);
            this.m_btnMaster.Name = "m_btnMaster";
            this.m_btnMaster.Size = new System.Drawing.Size(130, 23);
            this.m_btnMaster.TabIndex = 1;
            this.m_btnMaster.Text = "Master settings...";
            this.m_btnMaster.UseVisualStyleBackColor = true;
            this.m_btnMaster.Click += new System.EventHandler(this.m_btnMaster_Click);
            // 
            // lblSlaves
            // 
            lblSlaves.AutoSize = true;
            lblSlaves.Location = new System.Drawing.Point(12, 86);
            lblSlaves.Name = "lblSlaves";
            lblSlaves.Size = new System.Drawing.Size(120, 13);
            lblSlaves.TabIndex = 2;
            lblSlaves.Text = "Slaves in the network:";
            // 
            // m_gridNodes
            // 
            this.m_gridNodes.AllowUserToAddRows = false;
            this.m_gridNodes.AllowUserToDeleteRows = false;
            this.m_gridNodes.AllowUserToResizeRows = false;
            this.m_gridNodes.AutoGenerateColumns = false;
            this.m_gridNodes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_gridNodes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nodeIDColumn,
            this.nodeNameColumn,
            this.aliasColumn,
            this.edsKeyColumn});
            this.m_gridNodes.DataSource = this.nodeBindingSource;
            this.m_gridNodes.Location = new System.Drawing.Point(12, 104);
            this.m_gridNodes.MultiSelect = false;
            this.m_gridNodes.Name = "m_gridNodes";
            this.m_gridNodes.RowHeadersVisible = false;
            this.m_gridNodes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_gridNodes.Size = new System.Drawing.Size(580, 300);
            this.m_gridNodes.TabIndex = 3;
            this.m_gridNodes.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_gridNodes_CellDoubleClick);
            this.m_gridNodes.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.m_gridNodes_DataError);
            // 
            // nodeIDColumn
            // 
            this.nodeIDColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nodeIDColumn.DataPropertyName = "_usNodeID";
            this.nodeIDColumn.HeaderText = "Node ID";
            this.nodeIDColumn.Name = "nodeIDColumn";
            this.nodeIDColumn.ReadOnly = true;
            // 
            // nodeNameColumn
            // 
            this.nodeNameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nodeNameColumn.DataPropertyName = "_strNodeNameForAssignedSlaveGrid";
            this.nodeNameColumn.HeaderText = "Name";
            this.nodeNameColumn.Name = "nodeNameColumn";
            this.nodeNameColumn.ReadOnly = true;
            // 
            // aliasColumn
            // 
            this.aliasColumn.DataPropertyName = "_strAliasName";
            this.aliasColumn.HeaderText = "Alias";
            this.aliasColumn.Name = "aliasColumn";
            // 
            // edsKeyColumn
            // 
            this.edsKeyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.edsKeyColumn.DataPropertyName = "_str_EDS_Key";
            this.edsKeyColumn.HeaderText = "EDS key";
            this.edsKeyColumn.Name = "edsKeyColumn";
            this.edsKeyColumn.ReadOnly = true;
            // 
            // nodeBindingSource
            // 
            this.nodeBindingSource.DataSource = typeof(norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper);
            this.nodeBindingSource.CurrentChanged += new System.EventHandler(this.nodeBindingSource_CurrentChanged);
            // 
            // m_btnConfigure
            // 
            this.m_btnConfigure.Location = new System.Drawing.Point(12, 412);
            this.m_btnConfigure.Name = "m_btnConfigure";
            this.m_btnConfigure.Size = new System.Drawing.Size(100, 23);
            this.m_btnConfigure.TabIndex = 4;
            this.m_btnConfigure.Text = "Configure...";
            this.m_btnConfigure.UseVisualStyleBackColor = true;
            this.m_btnConfigure.Click += new System.EventHandler(this.m_btnConfigure_Click);
            // 
            // m_btnCopy
            // 
            this.m_btnCopy.Location = new System.Drawing.Point(118, 412);
            this.m_btnCopy.Name = "m_btnCopy";
            this.m_btnCopy.Size = new System.Drawing.Size(80, 23);
            this.m_btnCopy.TabIndex = 5;
            this.m_btnCopy.Text = "Copy";
            this.m_btnCopy.UseVisualStyleBackColor = true;
            this.m_btnCopy.Click += new System.EventHandler(this.m_btnCopy_Click);
            // 
            // m_btnRemove
            // 
            this.m_btnRemove.Location = new System.Drawing.Point(204, 412);
            this.m_btnRemove.Name = "m_btnRemove";
            this.m_btnRemove.Size = new System.Drawing.Size(80, 23);
            this.m_btnRemove.TabIndex = 6;
            this.m_btnRemove.Text = "Remove";
            this.m_btnRemove.UseVisualStyleBackColor = true;
            this.m_btnRemove.Click += new System.EventHandler(this.m_btnRemove_Click);
            // 
            // lblNodeID
            // 
            lblNodeID.AutoSize = true;
            lblNodeID.Location = new System.Drawing.Point(292, 417);
            lblNodeID.Name = "lblNodeID";
            lblNodeID.Size = new System.Drawing.Size(50, 13);
            lblNodeID.TabIndex = 7;
            lblNodeID.Text = "Node ID:";
            // 
            // m_cmbNodeID
            // 
            this.m_cmbNodeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbNodeID.Location = new System.Drawing.Point(346, 413);
            this.m_cmbNodeID.Name = "m_cmbNodeID";
            this.m_cmbNodeID.Size = new System.Drawing.Size(56, 21);
            this.m_cmbNodeID.TabIndex = 8;
            this.m_cmbNodeID.SelectionChangeCommitted += new System.EventHandler(this.m_cmbNodeID_SelectionChangeCommitted);
            // 
            // m_btnImportDCF
            // 
            this.m_btnImportDCF.Location = new System.Drawing.Point(410, 412);
            this.m_btnImportDCF.Name = "m_btnImportDCF";
            this.m_btnImportDCF.Size = new System.Drawing.Size(88, 23);
            this.m_btnImportDCF.TabIndex = 9;
            this.m_btnImportDCF.Text = "Import DCF...";
            this.m_btnImportDCF.UseVisualStyleBackColor = true;
            this.m_btnImportDCF.Click += new System.EventHandler(this.m_btnImportDCF_Click);
            // 
            // m_btnExportDCF
            // 
            this.m_btnExportDCF.Location = new System.Drawing.Point(504, 412);
            this.m_btnExportDCF.Name = "m_btnExportDCF";
            this.m_btnExportDCF.Size = new System.Drawing.Size(88, 23);
            this.m_btnExportDCF.TabIndex = 10;
            this.m_btnExportDCF.Text = "Export DCF...";
            this.m_btnExportDCF.UseVisualStyleBackColor = true;
            this.m_btnExportDCF.Click += new System.EventHandler(this.m_btnExportDCF_Click);
            // 
            // lblCatalog
            // 
            lblCatalog.AutoSize = true;
            lblCatalog.Location = new System.Drawing.Point(604, 12);
            lblCatalog.Name = "lblCatalog";
            lblCatalog.Size = new System.Drawing.Size(120, 13);
            lblCatalog.TabIndex = 11;
            lblCatalog.Text = "Devices in the catalog:";
            // 
            // ctrlCatalog
            // 
            this.ctrlCatalog._barProgress = this.barProgress;
            this.ctrlCatalog._bMultipleSelection = true;
            this.ctrlCatalog.Location = new System.Drawing.Point(604, 30);
            this.ctrlCatalog.Name = "ctrlCatalog";
            this.ctrlCatalog.Size = new System.Drawing.Size(364, 374);
            this.ctrlCatalog.TabIndex = 12;
            this.ctrlCatalog._SelectedDeviceChanged += new norlatia.CatalogManager.CatalogControl.SelectedDeviceChanged(this.ctrlCatalog_SelectedDeviceChanged);
            // 
            // m_btnAdd
            // 
            this.m_btnAdd.Location = new System.Drawing.Point(604, 412);
            this.m_btnAdd.Name = "m_btnAdd";
            this.m_btnAdd.Size = new System.Drawing.Size(120, 23);
            this.m_btnAdd.TabIndex = 13;
            this.m_btnAdd.Text = "Add to network";
            this.m_btnAdd.UseVisualStyleBackColor = true;
            this.m_btnAdd.Click += new System.EventHandler(this.m_btnAdd_Click);
            // 
            // lblErrors
            // 
            lblErrors.AutoSize = true;
            lblErrors.Location = new System.Drawing.Point(12, 448);
            lblErrors.Name = "lblErrors";
            lblErrors.Size = new System.Drawing.Size(110, 13);
            lblErrors.TabIndex = 14;
            lblErrors.Text = "Errors and warnings:";
            // 
            // ctrlErrorList
            // 
            this.ctrlErrorList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlErrorList.Location = new System.Drawing.Point(12, 466);
            this.ctrlErrorList.Name = "ctrlErrorList";
            this.ctrlErrorList.Size = new System.Drawing.Size(956, 150);
            this.ctrlErrorList.TabIndex = 15;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(12, 626);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 16;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_OK.Location = new System.Drawing.Point(812, 626);
            m_OK.Name = "m_OK";
            m_OK.Size = new System.Drawing.Size(75, 23);
            m_OK.TabIndex = 17;
            m_OK.Text = "OK";
            m_OK.UseVisualStyleBackColor = true;
            // 
            // m_Cancel
            // 
            m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_Cancel.Location = new System.Drawing.Point(893, 626);
            m_Cancel.Name = "m_Cancel";
            m_Cancel.Size = new System.Drawing.Size(75, 23);
            m_Cancel.TabIndex = 18;
            m_Cancel.Text = "Cancel";
            m_Cancel.UseVisualStyleBackColor = true;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barProgress,
            this.lblStatus});
            this.statusStrip.Location = new System.Drawing.Point(0, 660);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(980, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 19;
            // 
            // barProgress
            // 
            this.barProgress.Name = "barProgress";
            this.barProgress.Size = new System.Drawing.Size(200, 16);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // dlgImportDCF
            // 
            this.dlgImportDCF.Filter = global::norlatia.Properties.Settings.Default.InputFileTypeFilter;
            this.dlgImportDCF.FilterIndex = 2;
            this.dlgImportDCF.Title = "Import DCF";
            // 
            // dlgExportDCF
            // 
            this.dlgExportDCF.DefaultExt = "dcf";
            this.dlgExportDCF.Filter = "DCF files (*.dcf)|*.dcf";
            this.dlgExportDCF.Title = "Export DCF";
            // 
            // bckWorker
            // 
            this.bckWorker._ctrlParent = this;
            this.bckWorker.BarProgress = this.barProgress;
            this.bckWorker.Project = null;
            this.bckWorker.StatusStrip = this.statusStrip;
            this.bckWorker.ToolStripStatusLabel1 = this.lblStatus;
            // 
            // NetworkConfigForm
            // 
            this.AcceptButton = m_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_Cancel;
            this.ClientSize = new System.Drawing.Size(980, 682);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(m_Cancel);
            this.Controls.Add(m_OK);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.ctrlErrorList);
            this.Controls.Add(lblErrors);
            this.Controls.Add(this.m_btnAdd);
            this.Controls.Add(this.ctrlCatalog);
            this.Controls.Add(lblCatalog);
            this.Controls.Add(this.m_btnExportDCF);
            this.Controls.Add(this.m_btnImportDCF);
            this.Controls.Add(this.m_cmbNodeID);
            this.Controls.Add(lblNodeID);
            this.Controls.Add(this.m_btnRemove);
            this.Controls.Add(this.m_btnCopy);
            this.Controls.Add(this.m_btnConfigure);
            this.Controls.Add(this.m_gridNodes);
            this.Controls.Add(lblSlaves);
            this.Controls.Add(this.m_btnMaster);
            this.Controls.Add(this.ctrlMasterHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NetworkConfigForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Network configuration";
            this.Load += new System.EventHandler(this.NetworkConfigForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NetworkConfigForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.m_gridNodes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodeBindingSource)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private norlatia.CoBrickWrappers.ConfigGUI.ConfigMasterHeader ctrlMasterHeader;
        private System.Windows.Forms.Button m_btnMaster;
        private System.Windows.Forms.DataGridView m_gridNodes;
        private System.Windows.Forms.DataGridViewTextBoxColumn nodeIDColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nodeNameColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn aliasColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn edsKeyColumn;
        private System.Windows.Forms.BindingSource nodeBindingSource;
        private System.Windows.Forms.Button m_btnConfigure;
        private System.Windows.Forms.Button m_btnCopy;
        private System.Windows.Forms.Button m_btnRemove;
        private System.Windows.Forms.ComboBox m_cmbNodeID;
        private System.Windows.Forms.Button m_btnImportDCF;
        private System.Windows.Forms.Button m_btnExportDCF;
        private norlatia.CatalogManager.CatalogManagerControl ctrlCatalog;
        private System.Windows.Forms.Button m_btnAdd;
        private norlatia.CoBrickWrappers.ConfigGUI.ErrorListControl ctrlErrorList;
        private norlatia.Misc.HelpButton btnHelp;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar barProgress;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.OpenFileDialog dlgImportDCF;
        private System.Windows.Forms.SaveFileDialog dlgExportDCF;
        private norlatia.CoBrickWrappers.ConfigGUI.BackGrounder bckWorker;
    }
}
