namespace norlatia.CatalogManager
{
    partial class ExportQuery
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
            System.Windows.Forms.GroupBox grpSelection;
            System.Windows.Forms.Button m_OK;
            System.Windows.Forms.Button m_Cancel;
            this.m_rdSelected = new System.Windows.Forms.RadioButton();
            this.m_rdAll = new System.Windows.Forms.RadioButton();
            this.m_rdUsed = new System.Windows.Forms.RadioButton();
            grpSelection = new System.Windows.Forms.GroupBox();
            m_OK = new System.Windows.Forms.Button();
            m_Cancel = new System.Windows.Forms.Button();
            grpSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpSelection
            // 
            grpSelection.Controls.Add(this.m_rdSelected);
            grpSelection.Controls.Add(this.m_rdAll);
            grpSelection.Controls.Add(this.m_rdUsed);
            grpSelection.Location = new System.Drawing.Point(12, 12);
            grpSelection.Name = "grpSelection";
            grpSelection.Size = new System.Drawing.Size(296, 100);
            grpSelection.TabIndex = 0;
            grpSelection.TabStop = false;
            grpSelection.Text = "Devices to export";
            // 
            // m_rdSelected
            // 
            this.m_rdSelected.AutoSize = true;
            this.m_rdSelected.Location = new System.Drawing.Point(12, 22);
            this.m_rdSelected.Name = "m_rdSelected";
            this.m_rdSelected.Size = new System.Drawing.Size(150, 17);
            this.m_rdSelected.TabIndex = 0;
            this.m_rdSelected.TabStop = true;
            this.m_rdSelected.Text = "Selected devices";
            this.m_rdSelected.UseVisualStyleBackColor = true;
            // 
            // m_rdAll
            // 
            this.m_rdAll.AutoSize = true;
            this.m_rdAll.Location = new System.Drawing.Point(12, 46);
            this.m_rdAll.Name = "m_rdAll";
            this.m_rdAll.Size = new System.Drawing.Size(150, 17);
            this.m_rdAll.TabIndex = 1;
            this.m_rdAll.TabStop = true;
            this.m_rdAll.Text = "All user devices";
            this.m_rdAll.UseVisualStyleBackColor = true;
            // 
            // m_rdUsed
            // 
            this.m_rdUsed.AutoSize = true;
            this.m_rdUsed.Location = new System.Drawing.Point(12, 70);
            this.m_rdUsed.Name = "m_rdUsed";
            this.m_rdUsed.Size = new System.Drawing.Size(200, 17);
            this.m_rdUsed.TabIndex = 2;
            this.m_rdUsed.TabStop = true;
            this.m_rdUsed.Text = "Devices used in the project";
            this.m_rdUsed.UseVisualStyleBackColor = true;
            // 
            // m_OK
            // 
            m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_OK.Location = new System.Drawing.Point(152, 124);
            m_OK.Name = "m_OK";
            m_OK.Size = new System.Drawing.Size(75, 23);
            m_OK.TabIndex = 1;
            m_OK.Text = "OK";
            m_OK.UseVisualStyleBackColor = true;
            // 
            // m_Cancel
            // 
            m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_Cancel.Location = new System.Drawing.Point(233, 124);
            m_Cancel.Name = "m_Cancel";
            m_Cancel.Size = new System.Drawing.Size(75, 23);
            m_Cancel.TabIndex = 2;
            m_Cancel.Text = "Cancel";
            m_Cancel.UseVisualStyleBackColor = true;
            // 
            // ExportQuery
            // 
            this.AcceptButton = m_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_Cancel;
            this.ClientSize = new System.Drawing.Size(320, 159);
            this.Controls.Add(m_Cancel);
            this.Controls.Add(m_OK);
            this.Controls.Add(grpSelection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportQuery";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Catalog export";
            grpSelection.ResumeLayout(false);
            grpSelection.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton m_rdSelected;
        private System.Windows.Forms.RadioButton m_rdAll;
        private System.Windows.Forms.RadioButton m_rdUsed;
    }
}
