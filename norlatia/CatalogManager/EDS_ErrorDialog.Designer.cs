namespace norlatia.CatalogManager
{
    partial class EDS_ErrorDialog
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
            System.Windows.Forms.Button m_OK;
            this.m_lblMessage = new System.Windows.Forms.Label();
            this.ctrlErrorList = new norlatia.CoBrickWrappers.ConfigGUI.ErrorListControl();
            m_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblMessage
            // 
            this.m_lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblMessage.Location = new System.Drawing.Point(12, 12);
            this.m_lblMessage.Name = "m_lblMessage";
            this.m_lblMessage.Size = new System.Drawing.Size(576, 32);
            this.m_lblMessage.TabIndex = 0;
            // 
            // ctrlErrorList
            // 
            this.ctrlErrorList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrlErrorList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ctrlErrorList.Location = new System.Drawing.Point(12, 48);
            this.ctrlErrorList.Name = "ctrlErrorList";
            this.ctrlErrorList.Size = new System.Drawing.Size(576, 260);
            this.ctrlErrorList.TabIndex = 1;
            // 
            // m_OK
            // 
            m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_OK.Location = new System.Drawing.Point(513, 318);
            m_OK.Name = "m_OK";
            m_OK.Size = new System.Drawing.Size(75, 23);
            m_OK.TabIndex = 2;
            m_OK.Text = "OK";
            m_OK.UseVisualStyleBackColor = true;
            // 
            // EDS_ErrorDialog
            // 
            this.AcceptButton = m_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = m_OK;
            this.ClientSize = new System.Drawing.Size(600, 353);
            this.Controls.Add(m_OK);
            this.Controls.Add(this.ctrlErrorList);
            this.Controls.Add(this.m_lblMessage);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "EDS_ErrorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_lblMessage;
        private norlatia.CoBrickWrappers.ConfigGUI.ErrorListControl ctrlErrorList;
    }
}
