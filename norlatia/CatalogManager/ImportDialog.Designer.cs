namespace norlatia.CatalogManager
{
    partial class ImportDialog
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Button m_OK;
            System.Windows.Forms.Button m_Cancel;
            this.ctrlImportCatalog = new norlatia.CatalogManager.ImportCatalogControl();
            label1 = new System.Windows.Forms.Label();
            m_OK = new System.Windows.Forms.Button();
            m_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 12);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(260, 13);
            label1.TabIndex = 0;
            label1.Text = "Tick the devices to import from the catalog archive:";
            // 
            // ctrlImportCatalog
            // 
            this.ctrlImportCatalog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlImportCatalog.Location = new System.Drawing.Point(12, 32);
            this.ctrlImportCatalog.Name = "ctrlImportCatalog";
            this.ctrlImportCatalog.Size = new System.Drawing.Size(676, 400);
            this.ctrlImportCatalog.TabIndex = 1;
            // 
            // m_OK
            // 
            m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_OK.Location = new System.Drawing.Point(532, 442);
            m_OK.Name = "m_OK";
            m_OK.Size = new System.Drawing.Size(75, 23);
            m_OK.TabIndex = 2;
            m_OK.Text = "Import";
            m_OK.UseVisualStyleBackColor = true;
            m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_Cancel.Location = new System.Drawing.Point(613, 442);
            m_Cancel.Name = "m_Cancel";
            m_Cancel.Size = new System.Drawing.Size(75, 23);
            m_Cancel.TabIndex = 3;
            m_Cancel.Text = "Cancel";
            m_Cancel.UseVisualStyleBackColor = true;
            // 
            // ImportDialog
            // 
            this.AcceptButton = m_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_Cancel;
            this.ClientSize = new System.Drawing.Size(700, 477);
            this.Controls.Add(m_Cancel);
            this.Controls.Add(m_OK);
            this.Controls.Add(this.ctrlImportCatalog);
            this.Controls.Add(label1);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(480, 320);
            this.Name = "ImportDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Catalog import";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private norlatia.CatalogManager.ImportCatalogControl ctrlImportCatalog;
    }
}
