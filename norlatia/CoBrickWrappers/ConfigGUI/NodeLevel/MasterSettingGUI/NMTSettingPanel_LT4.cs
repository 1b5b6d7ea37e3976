/*
 * Windows Forms panel that extends the inherited NMT settings panel with a SYNC on/off checkbox,
 * an apply button and a SYNC period group, and narrows the baud rate list. Changing the checkbox
 * shows or hides the period group and sets the inherited m_SyncChanged flag; ChangeGlobalSYNC then
 * switches the project's global SYNC to a fixed period or off and reports warnings and adapted
 * slaves.
 */
using System;
using System.Windows.Forms;
using ComSystem.IODriver.Library;
using System.Runtime.InteropServices;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;
using norlatia.CoBrickWrappers.ConfigGUI;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    public class NMTSettingPanel_LT4 : NMTSettingPanel, ConfigGUI.NodeLevel.INodeConfigPanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox m_grpSyncTransmission;
        private System.Windows.Forms.Button m_btnApplyLT4;
        private System.Windows.Forms.Label lblScantimeRemark;
        private System.Windows.Forms.GroupBox m_grpSYNCPeriod;
        private System.Windows.Forms.CheckBox m_chkSyncEnabled;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds the sync group to the inherited groupBox5 and the period group to the panel; texts
        /// and layout come from the class's resources, and the SetChildIndex calls fix stacking
        /// order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NMTSettingPanel_LT4));
            this.m_grpSyncTransmission = new System.Windows.Forms.GroupBox();
            this.m_btnApplyLT4 = new System.Windows.Forms.Button();
            this.m_chkSyncEnabled = new System.Windows.Forms.CheckBox();
            this.lblScantimeRemark = new System.Windows.Forms.Label();
            this.m_grpSYNCPeriod = new System.Windows.Forms.GroupBox();
            this.groupBox5.SuspendLayout();
            this.m_grpSyncTransmission.SuspendLayout();
            this.m_grpSYNCPeriod.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.m_grpSyncTransmission);
            this.groupBox5.Controls.SetChildIndex(this.m_Baudrate, 0);
            this.groupBox5.Controls.SetChildIndex(this.m_grpSyncTransmission, 0);
            this.groupBox5.Controls.SetChildIndex(this.groupBox2, 0);
            // 
            // m_grpSyncTransmission
            // 
            this.m_grpSyncTransmission.Controls.Add(this.m_btnApplyLT4);
            this.m_grpSyncTransmission.Controls.Add(this.m_chkSyncEnabled);
            resources.ApplyResources(this.m_grpSyncTransmission, "m_grpSyncTransmission");
            this.m_grpSyncTransmission.Name = "m_grpSyncTransmission";
            this.m_grpSyncTransmission.TabStop = false;
            // 
            // m_btnApplyLT4
            // 
            resources.ApplyResources(this.m_btnApplyLT4, "m_btnApplyLT4");
            this.m_btnApplyLT4.Name = "m_btnApplyLT4";
            this.m_btnApplyLT4.UseVisualStyleBackColor = true;
            this.m_btnApplyLT4.Click += new System.EventHandler(this.m_btnApplyLT4_Click);
            // 
            // m_chkSyncEnabled
            // 
            resources.ApplyResources(this.m_chkSyncEnabled, "m_chkSyncEnabled");
            this.m_chkSyncEnabled.Name = "m_chkSyncEnabled";
            this.m_chkSyncEnabled.UseVisualStyleBackColor = true;
            this.m_chkSyncEnabled.CheckedChanged += new System.EventHandler(this.m_chkSyncEnabled_CheckedChanged);
            // 
            // lblScantimeRemark
            // 
            resources.ApplyResources(this.lblScantimeRemark, "lblScantimeRemark");
            this.lblScantimeRemark.Name = "lblScantimeRemark";
            // 
            // m_grpSYNCPeriod
            // 
            this.m_grpSYNCPeriod.Controls.Add(this.lblScantimeRemark);
            resources.ApplyResources(this.m_grpSYNCPeriod, "m_grpSYNCPeriod");
            this.m_grpSYNCPeriod.Name = "m_grpSYNCPeriod";
            this.m_grpSYNCPeriod.TabStop = false;
            // 
            // NMTSettingPanel_LT4
            // 
            this.Controls.Add(this.m_grpSYNCPeriod);
            this.Name = "NMTSettingPanel_LT4";
            this.Controls.SetChildIndex(this.m_grpSYNCPeriod, 0);
            this.Controls.SetChildIndex(this.groupBox5, 0);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.m_grpSyncTransmission.ResumeLayout(false);
            this.m_grpSyncTransmission.PerformLayout();
            this.m_grpSYNCPeriod.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public NMTSettingPanel_LT4()
        {
            // overwrite baudraes
            InitializeComponent();

            // The base list is replaced by every entry of Baudrates.m_Baudrates whose Value is
            // neither 500 nor 1000.
            m_Baudrate.Items.Clear();
            foreach (Baudrate baudrate in Baudrates.m_Baudrates)
            {
                if (baudrate.Value != 500 && baudrate.Value != 1000)
                {
                    m_Baudrate.Items.Add(baudrate);
                }
            }
        }

        public override void Initialize(NodeWrapper pOwner)
        {
            base.Initialize(pOwner);

            // Setting Checked here fires CheckedChanged when the value differs, marking
            // m_SyncChanged; that is harmless because ChangeGlobalSYNC compares the box against
            // the project state again.
            m_chkSyncEnabled.Checked = m_Project._stCommPar.dwSyncPeriod != 0;
        }

        private void m_chkSyncEnabled_CheckedChanged(object sender, EventArgs e)
        {
            m_grpSYNCPeriod.Visible = m_chkSyncEnabled.Checked;
            m_SyncChanged = true;
        }

        /// <summary>
        /// Returns false only when GlobalSYNC_Change throws ApplicationException or COMException;
        /// the error is shown, the checkbox reverted and focused. Without a pending change or with
        /// the box already matching the project, nothing is applied.
        /// </summary>
        protected override bool ChangeGlobalSYNC()
        {
            if (!m_SyncChanged)
            {
                return true;
            }

            // Enabling always uses this fixed period; disabling passes 0.
            const uint forcedSyncPeriod = 10;

            bool currentlyActivated = m_Project._stCommPar.dwSyncPeriod != 0;

            // Example: project period 0 and box unchecked means both say off, so no call is made.
            if (m_chkSyncEnabled.Checked == currentlyActivated)
            {
                return true;
            }

            GlobalSettingResult result;
            try
            {
                try
                {
                    result = m_Project._stSyncPeriod.GlobalSYNC_Change
                        ( m_chkSyncEnabled.Checked ? forcedSyncPeriod : 0 );
                }
                catch (ApplicationException aex)
                {
                    MessageBox.Show(this, aex.Message, StringTbl.MSG_BOX_CAP_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        // Reverting raises CheckedChanged again, which sets m_SyncChanged; the
                        // finally block below then clears it.
                        m_chkSyncEnabled.Checked = currentlyActivated;
                    }
                    catch (ArgumentOutOfRangeException to_ex)
                    {
                        Utility.ArugumentOutOfRangeError(to_ex, this.groupBox2, this);
                    }

                    m_chkSyncEnabled.Focus();
                    return false;

                }
                catch (COMException ex)
                {
                    MessageBox.Show(this, ErrorTranslator.Translate(ex), StringTbl.MSG_BOX_CAP_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    try
                    {
                        m_chkSyncEnabled.Checked = currentlyActivated;
                    }
                    catch (ArgumentOutOfRangeException to_ex)
                    {
                        Utility.ArugumentOutOfRangeError(to_ex, this.groupBox2, this);
                    }
                    m_chkSyncEnabled.Focus();
                    return false;
                }
            }
            finally
            {
                // Runs after either catch, so the flag is clear on every path past the early
                // returns.
                m_SyncChanged = false;
            }

            // show warnings
            if (result.IfAnyWarning())
            {
                MessageBox.Show(this, string.Format(Messages.ERMSG_MT_SYNC_SLAVE_WARNING,
                    result.GetWarningText()),
                    StringTbl.MSG_BOX_CAP_INFO, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // show adapted information
            if (result.IfAnyAdapted())
            {
                // After disabling, a generic deactivation notice is shown; after enabling, the
                // adapted slaves are listed.
                if (!m_chkSyncEnabled.Checked)
                {
                    MessageBox.Show(this, Messages.ERMSG_MT_SYNC_SLAVE_DEACTIVATED,
                    StringTbl.MSG_BOX_CAP_INFO, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(this, string.Format(Messages.ERMSG_MT_SYNC_SLAVE_ADAPTED,
                    result.GetAdaptedSlaveText()),
                    StringTbl.MSG_BOX_CAP_INFO, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

            return true;
        }

        private void m_btnApplyLT4_Click(object sender, EventArgs e)
        {
            // The result of ChangeGlobalSYNC is ignored here; errors are already shown inside it.
            if (m_SyncChanged) {
                this.ChangeGlobalSYNC();
            }
        }
    }
}
