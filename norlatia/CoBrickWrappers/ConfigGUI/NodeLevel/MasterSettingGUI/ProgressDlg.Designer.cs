namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    partial class ProgressDlg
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
            this.m_lblStep = new System.Windows.Forms.Label();
            this.m_barProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // m_lblStep
            // 
            this.m_lblStep.Location = new System.Drawing.Point(12, 12);
            this.m_lblStep.Name = "m_lblStep";
            this.m_lblStep.Size = new System.Drawing.Size(336, 20);
            this.m_lblStep.TabIndex = 0;
            this.m_lblStep.Text = "Please wait...";
            // 
            // m_barProgress
            // 
            this.m_barProgress.Location = new System.Drawing.Point(12, 40);
            this.m_barProgress.Name = "m_barProgress";
            this.m_barProgress.Size = new System.Drawing.Size(336, 23);
            this.m_barProgress.TabIndex = 1;
            // 
            // ProgressDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 90);
            this.ControlBox = false;
            this.Controls.Add(this.m_barProgress);
            this.Controls.Add(this.m_lblStep);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.Shown += new System.EventHandler(this.ProgressDlg_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label m_lblStep;
        private System.Windows.Forms.ProgressBar m_barProgress;
    }
}
