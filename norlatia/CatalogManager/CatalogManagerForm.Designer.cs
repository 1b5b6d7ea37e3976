namespace norlatia.CatalogManager
{
    partial class CatalogManagerForm
    {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// 清理所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Button btnClose;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogManagerForm));
            this.grpCatalogButtons = new System.Windows.Forms.GroupBox();
            this.btnCatImport = new System.Windows.Forms.Button();
            this.btnCatExport = new System.Windows.Forms.Button();
            this.grpDeviceButtons = new System.Windows.Forms.GroupBox();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnClone = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.barProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.btnHelp = new norlatia.Misc.HelpButton();
            this.ctrlCatalogManagerControl = new CatalogManagerControl();
            this.bckWorker = new norlatia.CoBrickWrappers.ConfigGUI.BackGrounder(this.components);
            btnClose = new System.Windows.Forms.Button();
            this.grpCatalogButtons.SuspendLayout();
            this.grpDeviceButtons.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grpCatalogButtons
            // 
            resources.ApplyResources(this.grpCatalogButtons, "grpCatalogButtons");
            this.grpCatalogButtons.Controls.Add(this.btnCatImport);
            this.grpCatalogButtons.Controls.Add(this.btnCatExport);
            this.grpCatalogButtons.Name = "grpCatalogButtons";
            this.grpCatalogButtons.TabStop = false;
            // 
            // btnCatImport
            // 
            resources.ApplyResources(this.btnCatImport, "btnCatImport");
            this.btnCatImport.Name = "btnCatImport";
            this.btnCatImport.UseVisualStyleBackColor = true;
            this.btnCatImport.Click += new System.EventHandler(this.btnCatImport_Click);
            // 
            // btnCatExport
            // 
            resources.ApplyResources(this.btnCatExport, "btnCatExport");
            this.btnCatExport.Name = "btnCatExport";
            this.btnCatExport.UseVisualStyleBackColor = true;
            this.btnCatExport.Click += new System.EventHandler(this.btnCatExport_Click);
            // 
            // grpDeviceButtons
            // 
            resources.ApplyResources(this.grpDeviceButtons, "grpDeviceButtons");
            this.grpDeviceButtons.Controls.Add(this.btnImport);
            this.grpDeviceButtons.Controls.Add(this.btnDelete);
            this.grpDeviceButtons.Controls.Add(this.btnRename);
            this.grpDeviceButtons.Controls.Add(this.btnClone);
            this.grpDeviceButtons.Controls.Add(this.btnExport);
            this.grpDeviceButtons.Name = "grpDeviceButtons";
            this.grpDeviceButtons.TabStop = false;
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnRename
            // 
            resources.ApplyResources(this.btnRename, "btnRename");
            this.btnRename.Name = "btnRename";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnClone
            // 
            resources.ApplyResources(this.btnClone, "btnClone");
            this.btnClone.Name = "btnClone";
            this.btnClone.UseVisualStyleBackColor = true;
            this.btnClone.Click += new System.EventHandler(this.btnClone_Click);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barProgress,
            this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // barProgress
            // 
            this.barProgress.Name = "barProgress";
            resources.ApplyResources(this.barProgress, "barProgress");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // ctrlCatalogManagerControl
            // 
            this.ctrlCatalogManagerControl._barProgress = this.barProgress;
            this.ctrlCatalogManagerControl._bMultipleSelection = true;
            resources.ApplyResources(this.ctrlCatalogManagerControl, "ctrlCatalogManagerControl");
            this.ctrlCatalogManagerControl.Name = "ctrlCatalogManagerControl";
            this.ctrlCatalogManagerControl._SelectedDeviceChanged += new CatalogControl.SelectedDeviceChanged(this.SelectedDeviceChanged);
            // 
            // bckWorker
            // 
            this.bckWorker._ctrlParent = this;
            this.bckWorker.BarProgress = this.barProgress;
            this.bckWorker.Project = null;
            this.bckWorker.StatusStrip = this.statusStrip;
            this.bckWorker.ToolStripStatusLabel1 = this.toolStripStatusLabel1;
            // 
            // CatalogManagerForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.ctrlCatalogManagerControl);
            this.Controls.Add(this.grpCatalogButtons);
            this.Controls.Add(this.grpDeviceButtons);
            this.Controls.Add(btnClose);
            this.Name = "CatalogManagerForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CatalogManagerForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CatalogManagerForm_FormClosing);
            this.grpCatalogButtons.ResumeLayout(false);
            this.grpDeviceButtons.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.GroupBox grpCatalogButtons;
        private System.Windows.Forms.Button btnCatImport;
        private System.Windows.Forms.Button btnCatExport;
        private System.Windows.Forms.GroupBox grpDeviceButtons;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.Button btnClone;
        private System.Windows.Forms.Button btnExport;
        private CatalogManagerControl ctrlCatalogManagerControl;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripProgressBar barProgress;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private CoBrickWrappers.ConfigGUI.BackGrounder bckWorker;
        private Misc.HelpButton btnHelp;
    }
}
