/*
 * Shows an NMTSettingPanel_LT4 instead of the base form's master configuration panel, which stays
 * in the container but is hidden.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    public class MasterConfigForm_LT4 : MasterConfigForm
    {
        private System.ComponentModel.IContainer components;
        private NMTSettingPanel_LT4 m_pnlSettingPanel_LT4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Setting the new panel's child index after the base panel's leaves the new panel at index
        /// 0, in front.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pnlSettingPanel_LT4 = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI.NMTSettingPanel_LT4();
            this.m_MasterConfig.SuspendLayout();
            this.m_PropPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_MasterConfig
            // 
            this.m_MasterConfig.Controls.Add(this.m_pnlSettingPanel_LT4);
            this.m_MasterConfig.Controls.SetChildIndex(this.m_MasterConfigPanel, 0);
            this.m_MasterConfig.Controls.SetChildIndex(this.m_pnlSettingPanel_LT4, 0);
            // 
            // m_MasterConfigPanel
            // 
            this.m_MasterConfigPanel.Visible = false;
            // 
            // m_pnlSettingPanel_LT4
            // 
            this.m_pnlSettingPanel_LT4.Location = new System.Drawing.Point(-1, 0);
            this.m_pnlSettingPanel_LT4.Name = "m_pnlSettingPanel_LT4";
            this.m_pnlSettingPanel_LT4.Size = new System.Drawing.Size(593, 366);
            this.m_pnlSettingPanel_LT4.TabIndex = 201;
            // 
            // MasterConfigForm_LT4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.ClientSize = new System.Drawing.Size(633, 556);
            this.Name = "MasterConfigForm_LT4";
            this.m_MasterConfig.ResumeLayout(false);
            this.m_PropPages.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public MasterConfigForm_LT4()
        {
            this.InitializeComponent();
            // InitializeComponent creates the panel, so it must run first or slot 0 would get
            // null.
            this.m_Panels[0] = this.m_pnlSettingPanel_LT4;
        }

    }

}
