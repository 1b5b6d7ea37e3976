namespace norlatia.CoBrickWrappers.ConfigGUI.Overview
{
    partial class OverviewPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OverviewPanel));
            System.Windows.Forms.Label label2;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.nodeWrapperDataGridView = new System.Windows.Forms.DataGridView();
            this.m_btnSettings = new System.Windows.Forms.Button();
            this.m_btnCatalog = new System.Windows.Forms.Button();
            this.imgIcon = new System.Windows.Forms.ImageList(this.components);
            this.lnkVerInfo = new System.Windows.Forms.LinkLabel();
            this.btnMonitor = new System.Windows.Forms.Button();
            this.pnlEntireArea = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlAssignedSlaves = new System.Windows.Forms.Panel();
            this.pnlError = new System.Windows.Forms.Panel();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.dataGridViewTextBoxColumn11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewCheckBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nodeWrapperBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.ctrlErrorListControl = new ErrorListControl();
            this.btnHelp = new norlatia.Misc.HelpButton();
            this.ctrlMasterHeader = new ConfigMasterHeader();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nodeWrapperDataGridView)).BeginInit();
            this.pnlEntireArea.SuspendLayout();
            this.pnlAssignedSlaves.SuspendLayout();
            this.pnlError.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nodeWrapperBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // nodeWrapperDataGridView
            // 
            this.nodeWrapperDataGridView.AllowUserToResizeRows = false;
            this.nodeWrapperDataGridView.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.nodeWrapperDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.nodeWrapperDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewImageColumn1,
            this.dataGridViewTextBoxColumn11,
            this.dataGridViewTextBoxColumn6,
            this.dataGridViewCheckBoxColumn5,
            this.dataGridViewTextBoxColumn15,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn1});
            this.nodeWrapperDataGridView.DataSource = this.nodeWrapperBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.nodeWrapperDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.nodeWrapperDataGridView, "nodeWrapperDataGridView");
            this.nodeWrapperDataGridView.MultiSelect = false;
            this.nodeWrapperDataGridView.Name = "nodeWrapperDataGridView";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.nodeWrapperDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.nodeWrapperDataGridView.RowHeadersVisible = false;
            this.nodeWrapperDataGridView.RowTemplate.Height = 32;
            this.nodeWrapperDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.nodeWrapperDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.nodeWrapperDataGridView_CellFormatting);
            this.nodeWrapperDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.nodeWrapperDataGridView_CellValueChanged);
            this.nodeWrapperDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.nodeWrapperDataGridView_DataError);
            // 
            // m_btnSettings
            // 
            resources.ApplyResources(this.m_btnSettings, "m_btnSettings");
            this.m_btnSettings.Name = "m_btnSettings";
            this.m_btnSettings.Click += new System.EventHandler(this.Configure_Click);
            // 
            // m_btnCatalog
            // 
            resources.ApplyResources(this.m_btnCatalog, "m_btnCatalog");
            this.m_btnCatalog.Name = "m_btnCatalog";
            this.m_btnCatalog.UseVisualStyleBackColor = true;
            this.m_btnCatalog.Click += new System.EventHandler(this.m_Catalog_Click);
            // 
            // imgIcon
            // 
            this.imgIcon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgIcon.ImageStream")));
            this.imgIcon.TransparentColor = System.Drawing.Color.Transparent;
            this.imgIcon.Images.SetKeyName(0, "Notloaded2.ICO");
            // 
            // lnkVerInfo
            // 
            resources.ApplyResources(this.lnkVerInfo, "lnkVerInfo");
            this.lnkVerInfo.Name = "lnkVerInfo";
            this.lnkVerInfo.TabStop = true;
            this.lnkVerInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkVerInfo_LinkClicked);
            // 
            // btnMonitor
            // 
            resources.ApplyResources(this.btnMonitor, "btnMonitor");
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.UseVisualStyleBackColor = true;
            this.btnMonitor.Click += new System.EventHandler(this.btnMonitor_Click);
            // 
            // pnlEntireArea
            // 
            this.pnlEntireArea.Controls.Add(this.pnlAssignedSlaves);
            this.pnlEntireArea.Controls.Add(this.pnlError);
            this.pnlEntireArea.Controls.Add(this.btnHelp);
            resources.ApplyResources(this.pnlEntireArea, "pnlEntireArea");
            this.pnlEntireArea.Name = "pnlEntireArea";
            // 
            // pnlAssignedSlaves
            // 
            this.pnlAssignedSlaves.Controls.Add(this.nodeWrapperDataGridView);
            resources.ApplyResources(this.pnlAssignedSlaves, "pnlAssignedSlaves");
            this.pnlAssignedSlaves.Name = "pnlAssignedSlaves";
            // 
            // pnlError
            // 
            this.pnlError.Controls.Add(this.ctrlErrorListControl);
            this.pnlError.Controls.Add(label2);
            resources.ApplyResources(this.pnlError, "pnlError");
            this.pnlError.Name = "pnlError";
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewImageColumn1.DataPropertyName = "_pIcon";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = "System.Drawing.Bitmap";
            this.dataGridViewImageColumn1.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dataGridViewImageColumn1, "dataGridViewImageColumn1");
            this.dataGridViewImageColumn1.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            // 
            // dataGridViewTextBoxColumn11
            // 
            this.dataGridViewTextBoxColumn11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.dataGridViewTextBoxColumn11.DataPropertyName = "_usNodeID";
            resources.ApplyResources(this.dataGridViewTextBoxColumn11, "dataGridViewTextBoxColumn11");
            this.dataGridViewTextBoxColumn11.Name = "dataGridViewTextBoxColumn11";
            this.dataGridViewTextBoxColumn11.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn6
            // 
            this.dataGridViewTextBoxColumn6.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn6.DataPropertyName = "_strNodeName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn6, "dataGridViewTextBoxColumn6");
            this.dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            this.dataGridViewTextBoxColumn6.ReadOnly = true;
            // 
            // dataGridViewCheckBoxColumn5
            // 
            this.dataGridViewCheckBoxColumn5.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewCheckBoxColumn5.DataPropertyName = "_strMandatoryYesNo";
            resources.ApplyResources(this.dataGridViewCheckBoxColumn5, "dataGridViewCheckBoxColumn5");
            this.dataGridViewCheckBoxColumn5.Name = "dataGridViewCheckBoxColumn5";
            this.dataGridViewCheckBoxColumn5.ReadOnly = true;
            this.dataGridViewCheckBoxColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewCheckBoxColumn5.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn15
            // 
            this.dataGridViewTextBoxColumn15.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn15.DataPropertyName = "_strAliasName";
            resources.ApplyResources(this.dataGridViewTextBoxColumn15, "dataGridViewTextBoxColumn15");
            this.dataGridViewTextBoxColumn15.Name = "dataGridViewTextBoxColumn15";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn3.DataPropertyName = "_uiRev";
            dataGridViewCellStyle5.Format = "X";
            dataGridViewCellStyle5.NullValue = null;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "_str_EDS_Key";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // nodeWrapperBindingSource
            // 
            this.nodeWrapperBindingSource.DataSource = typeof(norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper);
            // 
            // ctrlErrorListControl
            // 
            this.ctrlErrorListControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ctrlErrorListControl, "ctrlErrorListControl");
            this.ctrlErrorListControl.Name = "ctrlErrorListControl";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // ctrlMasterHeader
            // 
            this.ctrlMasterHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ctrlMasterHeader, "ctrlMasterHeader");
            this.ctrlMasterHeader.Name = "ctrlMasterHeader";
            this.ctrlMasterHeader.TabStop = false;
            // 
            // OverviewPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlEntireArea);
            this.Controls.Add(this.lnkVerInfo);
            this.Controls.Add(this.btnMonitor);
            this.Controls.Add(label1);
            this.Controls.Add(this.ctrlMasterHeader);
            this.Controls.Add(this.m_btnCatalog);
            this.Controls.Add(this.m_btnSettings);
            this.Name = "OverviewPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.OverviewPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nodeWrapperDataGridView)).EndInit();
            this.pnlEntireArea.ResumeLayout(false);
            this.pnlAssignedSlaves.ResumeLayout(false);
            this.pnlError.ResumeLayout(false);
            this.pnlError.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nodeWrapperBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button m_btnSettings;
        private System.Windows.Forms.BindingSource nodeWrapperBindingSource;
        private ConfigMasterHeader ctrlMasterHeader;
        private System.Windows.Forms.Button m_btnCatalog;
        private ErrorListControl ctrlErrorListControl;
        private System.Windows.Forms.ImageList imgIcon;
        private System.Windows.Forms.DataGridView nodeWrapperDataGridView;
        private System.Windows.Forms.DataGridViewImageColumn dataGridViewImageColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn11;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewCheckBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn15;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.LinkLabel lnkVerInfo;
        private System.Windows.Forms.Button btnMonitor;
        private System.Windows.Forms.FlowLayoutPanel pnlEntireArea;
        private System.Windows.Forms.Panel pnlAssignedSlaves;
        private System.Windows.Forms.Panel pnlError;
        private norlatia.Misc.HelpButton btnHelp;
    }
}
