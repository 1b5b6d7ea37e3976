using System.Data;
namespace norlatia.CatalogManager
{
    partial class CatalogControl
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Panel panel2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.rdFlatView = new System.Windows.Forms.RadioButton();
            this.rdTreeView = new System.Windows.Forms.RadioButton();
            this.lnkCollapse = new System.Windows.Forms.LinkLabel();
            this.lnkExpand = new System.Windows.Forms.LinkLabel();
            this.pnlCatalogTree = new System.Windows.Forms.TreeView();
            this.m_Imgs = new System.Windows.Forms.ImageList(this.components);
            this.deviceDataGridView = new System.Windows.Forms.DataGridView();
            this.bSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.clmImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.productNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vendorDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.revisionNumberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.keyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deviceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.catalogTable = new norlatia.CoBrickWrappers.ConfigGUI.Resources.CatalogTable();
            this.ctrlEDS_Detail = new norlatia.CatalogManager.EDS_Detail();
            panel2 = new System.Windows.Forms.Panel();
            panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.catalogTable)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(panel2, "panel2");
            panel2.Controls.Add(this.ctrlEDS_Detail);
            panel2.Name = "panel2";
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(panel2);
            this.splitContainer1.TabStop = false;
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.rdFlatView);
            this.splitContainer2.Panel1.Controls.Add(this.rdTreeView);
            this.splitContainer2.Panel1.Controls.Add(this.lnkCollapse);
            this.splitContainer2.Panel1.Controls.Add(this.lnkExpand);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.pnlCatalogTree);
            this.splitContainer2.Panel2.Controls.Add(this.deviceDataGridView);
            this.splitContainer2.TabStop = false;
            // 
            // rdFlatView
            // 
            resources.ApplyResources(this.rdFlatView, "rdFlatView");
            this.rdFlatView.Checked = true;
            this.rdFlatView.Name = "rdFlatView";
            this.rdFlatView.TabStop = true;
            this.rdFlatView.Tag = "1";
            this.rdFlatView.UseVisualStyleBackColor = true;
            this.rdFlatView.CheckedChanged += new System.EventHandler(this.rdFlatView_CheckedChanged);
            // 
            // rdTreeView
            // 
            resources.ApplyResources(this.rdTreeView, "rdTreeView");
            this.rdTreeView.Name = "rdTreeView";
            this.rdTreeView.Tag = "2";
            this.rdTreeView.UseVisualStyleBackColor = true;
            this.rdTreeView.CheckedChanged += new System.EventHandler(this.rdFlatView_CheckedChanged);
            // 
            // lnkCollapse
            // 
            resources.ApplyResources(this.lnkCollapse, "lnkCollapse");
            this.lnkCollapse.Name = "lnkCollapse";
            this.lnkCollapse.TabStop = true;
            this.lnkCollapse.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCollapse_LinkClicked);
            // 
            // lnkExpand
            // 
            resources.ApplyResources(this.lnkExpand, "lnkExpand");
            this.lnkExpand.Name = "lnkExpand";
            this.lnkExpand.TabStop = true;
            this.lnkExpand.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExpand_LinkClicked);
            // 
            // pnlCatalogTree
            // 
            this.pnlCatalogTree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.pnlCatalogTree, "pnlCatalogTree");
            this.pnlCatalogTree.HideSelection = false;
            this.pnlCatalogTree.ImageList = this.m_Imgs;
            this.pnlCatalogTree.Name = "pnlCatalogTree";
            this.pnlCatalogTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("pnlCatalogTree.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("pnlCatalogTree.Nodes1")))});
            this.pnlCatalogTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.pnlCatalogTree_AfterSelect);
            // 
            // m_Imgs
            // 
            this.m_Imgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_Imgs.ImageStream")));
            this.m_Imgs.TransparentColor = System.Drawing.Color.Transparent;
            this.m_Imgs.Images.SetKeyName(0, "folder-32x32.png");
            this.m_Imgs.Images.SetKeyName(1, "folder-close-32x32.png");
            this.m_Imgs.Images.SetKeyName(2, "recycle-bin-blue.ico");
            this.m_Imgs.Images.SetKeyName(3, "Labtec-LCS2048-Base-Unit.ico");
            // 
            // deviceDataGridView
            // 
            this.deviceDataGridView.AllowUserToAddRows = false;
            this.deviceDataGridView.AllowUserToDeleteRows = false;
            this.deviceDataGridView.AllowUserToOrderColumns = true;
            this.deviceDataGridView.AllowUserToResizeRows = false;
            this.deviceDataGridView.AutoGenerateColumns = false;
            this.deviceDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.deviceDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Sunken;
            this.deviceDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.deviceDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.bSelected,
            this.clmImage,
            this.productNameDataGridViewTextBoxColumn,
            this.vendorDataGridViewTextBoxColumn,
            this.revisionNumberDataGridViewTextBoxColumn,
            this.keyDataGridViewTextBoxColumn});
            this.deviceDataGridView.DataSource = this.deviceBindingSource;
            resources.ApplyResources(this.deviceDataGridView, "deviceDataGridView");
            this.deviceDataGridView.Name = "deviceDataGridView";
            this.deviceDataGridView.RowHeadersVisible = false;
            this.deviceDataGridView.RowTemplate.Height = 32;
            this.deviceDataGridView.RowTemplate.ReadOnly = true;
            this.deviceDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.deviceDataGridView.VirtualMode = true;
            this.deviceDataGridView.Sorted += new System.EventHandler(this.deviceDataGridView_Sorted);
            this.deviceDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.deviceDataGridView_CellFormatting);
            this.deviceDataGridView.SelectionChanged += new System.EventHandler(this.SelectionChanged);
            this.deviceDataGridView.Click += new System.EventHandler(this.deviceDataGridView_Click);
            // 
            // bSelected
            // 
            this.bSelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.bSelected, "bSelected");
            this.bSelected.Name = "bSelected";
            // 
            // clmImage
            // 
            resources.ApplyResources(this.clmImage, "clmImage");
            this.clmImage.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.clmImage.Name = "clmImage";
            this.clmImage.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // productNameDataGridViewTextBoxColumn
            // 
            this.productNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.productNameDataGridViewTextBoxColumn.DataPropertyName = "ProductName";
            resources.ApplyResources(this.productNameDataGridViewTextBoxColumn, "productNameDataGridViewTextBoxColumn");
            this.productNameDataGridViewTextBoxColumn.Name = "productNameDataGridViewTextBoxColumn";
            // 
            // vendorDataGridViewTextBoxColumn
            // 
            this.vendorDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.vendorDataGridViewTextBoxColumn.DataPropertyName = "Vendor";
            resources.ApplyResources(this.vendorDataGridViewTextBoxColumn, "vendorDataGridViewTextBoxColumn");
            this.vendorDataGridViewTextBoxColumn.Name = "vendorDataGridViewTextBoxColumn";
            // 
            // revisionNumberDataGridViewTextBoxColumn
            // 
            this.revisionNumberDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.revisionNumberDataGridViewTextBoxColumn.DataPropertyName = "RevisionNumber";
            resources.ApplyResources(this.revisionNumberDataGridViewTextBoxColumn, "revisionNumberDataGridViewTextBoxColumn");
            this.revisionNumberDataGridViewTextBoxColumn.Name = "revisionNumberDataGridViewTextBoxColumn";
            // 
            // keyDataGridViewTextBoxColumn
            // 
            this.keyDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.keyDataGridViewTextBoxColumn.DataPropertyName = "Key";
            resources.ApplyResources(this.keyDataGridViewTextBoxColumn, "keyDataGridViewTextBoxColumn");
            this.keyDataGridViewTextBoxColumn.Name = "keyDataGridViewTextBoxColumn";
            // 
            // deviceBindingSource
            // 
            this.deviceBindingSource.DataMember = "Device";
            this.deviceBindingSource.DataSource = this.catalogTable;
            this.deviceBindingSource.CurrentChanged += new System.EventHandler(this.deviceBindingSource_CurrentChanged);
            // 
            // catalogTable
            // 
            this.catalogTable.DataSetName = "CatalogTable";
            this.catalogTable.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // ctrlEDS_Detail
            // 
            resources.ApplyResources(this.ctrlEDS_Detail, "ctrlEDS_Detail");
            this.ctrlEDS_Detail.Name = "ctrlEDS_Detail";
            this.ctrlEDS_Detail.TabStop = false;
            // 
            // CatalogControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.splitContainer1);
            this.Name = "CatalogControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.CatalogControl_Load_1);
            panel2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.deviceDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.catalogTable)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.TreeView pnlCatalogTree;
        protected System.Windows.Forms.ImageList m_Imgs;
        protected System.Windows.Forms.RadioButton rdFlatView;
        protected System.Windows.Forms.RadioButton rdTreeView;
        protected System.Windows.Forms.DataGridView deviceDataGridView;
        private System.Windows.Forms.LinkLabel lnkExpand;
        private System.Windows.Forms.LinkLabel lnkCollapse;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private norlatia.CoBrickWrappers.ConfigGUI.Resources.CatalogTable catalogTable;
        private EDS_Detail ctrlEDS_Detail;
        protected System.Windows.Forms.BindingSource deviceBindingSource;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn bSelected;
        private System.Windows.Forms.DataGridViewImageColumn clmImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn productNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vendorDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn revisionNumberDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn keyDataGridViewTextBoxColumn;
    }
}
