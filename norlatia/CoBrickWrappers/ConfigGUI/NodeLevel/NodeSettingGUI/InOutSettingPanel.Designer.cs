namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    partial class InOutSettingPanel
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
            this.m_lblDirection = new System.Windows.Forms.Label();
            this.m_lblNoSetting = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblDirection
            // 
            this.m_lblDirection.AutoSize = true;
            this.m_lblDirection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.m_lblDirection.Location = new System.Drawing.Point(8, 8);
            this.m_lblDirection.Name = "m_lblDirection";
            this.m_lblDirection.Size = new System.Drawing.Size(0, 13);
            this.m_lblDirection.TabIndex = 0;
            // 
            // m_lblNoSetting
            // 
            this.m_lblNoSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblNoSetting.Location = new System.Drawing.Point(8, 32);
            this.m_lblNoSetting.Name = "m_lblNoSetting";
            this.m_lblNoSetting.Size = new System.Drawing.Size(284, 56);
            this.m_lblNoSetting.TabIndex = 1;
            this.m_lblNoSetting.Text = "There are no settings at this level. Select a PDO to change its communication settings, or a mapped object to change its presentation.";
            // 
            // InOutSettingPanel
            // 
            this.Controls.Add(this.m_lblNoSetting);
            this.Controls.Add(this.m_lblDirection);
            this.Name = "InOutSettingPanel";
            this.Size = new System.Drawing.Size(300, 100);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label m_lblDirection;
        private System.Windows.Forms.Label m_lblNoSetting;
    }
}
