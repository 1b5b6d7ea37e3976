namespace norlatia.CatalogManager
{
    partial class OverrideWarning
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
            System.Windows.Forms.Label lblQuestion;
            System.Windows.Forms.Label lblArchive;
            System.Windows.Forms.Label lblCatalog;
            System.Windows.Forms.Button m_Yes;
            System.Windows.Forms.Button m_No;
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.ctrlArchiveDevice = new norlatia.CatalogManager.EDS_Detail();
            this.ctrlCatalogDevice = new norlatia.CatalogManager.EDS_Detail();
            lblQuestion = new System.Windows.Forms.Label();
            lblArchive = new System.Windows.Forms.Label();
            lblCatalog = new System.Windows.Forms.Label();
            m_Yes = new System.Windows.Forms.Button();
            m_No = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(676, 20);
            this.m_lblMessage.TabIndex = 0;
            // 
            // lblQuestion
            // 
            lblQuestion.Location = new System.Drawing.Point(12, 34);
            lblQuestion.Name = "lblQuestion";
            lblQuestion.Size = new System.Drawing.Size(676, 20);
            lblQuestion.TabIndex = 1;
            lblQuestion.Text = "Replace the device in the catalog with the device from the archive?";
            // 
            // lblArchive
            // 
            lblArchive.AutoSize = true;
            lblArchive.Location = new System.Drawing.Point(12, 62);
            lblArchive.Name = "lblArchive";
            lblArchive.Size = new System.Drawing.Size(120, 13);
            lblArchive.TabIndex = 2;
            lblArchive.Text = "Device in the archive:";
            // 
            // ctrlArchiveDevice
            // 
            this.ctrlArchiveDevice.Location = new System.Drawing.Point(12, 80);
            this.ctrlArchiveDevice.Name = "ctrlArchiveDevice";
            this.ctrlArchiveDevice.Size = new System.Drawing.Size(334, 340);
            this.ctrlArchiveDevice.TabIndex = 3;
            // 
            // lblCatalog
            // 
            lblCatalog.AutoSize = true;
            lblCatalog.Location = new System.Drawing.Point(354, 62);
            lblCatalog.Name = "lblCatalog";
            lblCatalog.Size = new System.Drawing.Size(120, 13);
            lblCatalog.TabIndex = 4;
            lblCatalog.Text = "Device in the catalog:";
            // 
            // ctrlCatalogDevice
            // 
            this.ctrlCatalogDevice.Location = new System.Drawing.Point(354, 80);
            this.ctrlCatalogDevice.Name = "ctrlCatalogDevice";
            this.ctrlCatalogDevice.Size = new System.Drawing.Size(334, 340);
            this.ctrlCatalogDevice.TabIndex = 5;
            // 
            // m_Yes
            // 
            m_Yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            m_Yes.Location = new System.Drawing.Point(532, 430);
            m_Yes.Name = "m_Yes";
            m_Yes.Size = new System.Drawing.Size(75, 23);
            m_Yes.TabIndex = 6;
            m_Yes.Text = "Replace";
            m_Yes.UseVisualStyleBackColor = true;
            // 
            // m_No
            // 
            m_No.DialogResult = System.Windows.Forms.DialogResult.No;
            m_No.Location = new System.Drawing.Point(613, 430);
            m_No.Name = "m_No";
            m_No.Size = new System.Drawing.Size(75, 23);
            m_No.TabIndex = 7;
            m_No.Text = "Keep";
            m_No.UseVisualStyleBackColor = true;
            // 
            // OverrideWarning
            // 
            this.AcceptButton = m_No;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_No;
            this.ClientSize = new System.Drawing.Size(700, 465);
            this.Controls.Add(m_No);
            this.Controls.Add(m_Yes);
            this.Controls.Add(this.ctrlCatalogDevice);
            this.Controls.Add(lblCatalog);
            this.Controls.Add(this.ctrlArchiveDevice);
            this.Controls.Add(lblArchive);
            this.Controls.Add(lblQuestion);
            this.Controls.Add(this.m_lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OverrideWarning";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Device already in the catalog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lblMessage;
        private norlatia.CatalogManager.EDS_Detail ctrlArchiveDevice;
        private norlatia.CatalogManager.EDS_Detail ctrlCatalogDevice;
    }
}
