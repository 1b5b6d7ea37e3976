using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Belrilor.BrickInterop.CanOpen;

using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    /// <summary>
    /// Edits the transmission type, sync cycle, event timer and inhibit time of one PDO held by a
    /// PDOSettingHolder; values are loaded on Load and written back on OK.
    /// </summary>
    public class TPDODialog : Form
    {
        // base window components:
        private Button m_OK;
        private Button m_Cancel;
        private NumericEx m_EventTimer;
        private NumericEx m_InhibitTime;
        private Label m_TTResult;
        private RadioButton m_TT255;
        private RadioButton m_TT254;
        private RadioButton m_TT1_240;
        private RadioButton m_TT0;
        private NumericEx m_SyncCycle;
        private RadioButton[] arButtons;

        private PdoInfo m_PDOInfo;
        private byte m_TransmissionType;
        private bool m_Updating = false;
        private PDOSettingHolder m_PDO;

        private Label label5;
        private Label label4;
        private Label label3;
        private Label label6;
        private HelpButton btnHelp;
        private System.ComponentModel.Container components;

        public TPDODialog(PDOSettingHolder pPDO)
        {
            this.InitializeComponent();
            m_PDO = pPDO;
            // Must run after InitializeComponent so the array holds the created buttons.
            arButtons = new RadioButton[] { m_TT0, m_TT255, m_TT254, m_TT1_240 };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void AnyButtonCheckedChanged(object sender, EventArgs e)
        {
            RadioButton obj = sender as RadioButton;
            if (obj.Checked)
            {
                if (obj == m_TT0)
                {
                    m_SyncCycle.Enabled = false;
                    m_EventTimer.Enabled = false;
                    m_InhibitTime.Enabled = false;
                    m_TransmissionType = 0;
                }
                if (obj == m_TT1_240)
                {
                    m_SyncCycle.Enabled = true;
                    m_EventTimer.Enabled = false;
                    m_InhibitTime.Enabled = false;
                    // In synchronous mode the transmission type is the sync cycle count itself.
                    m_TransmissionType = (byte)m_SyncCycle.Value;
                }
                if (obj == m_TT254)
                {
                    m_SyncCycle.Enabled = false;
                    // Timers only apply to the event-driven types 254 and 255, and only if the
                    // device has the entry.
                    m_EventTimer.Enabled = m_PDOInfo.bExistsEventTimer;
                    m_InhibitTime.Enabled = m_PDOInfo.bExistsInhibitTime;
                    m_TransmissionType = 254;
                }
                if (obj == m_TT255)
                {
                    m_SyncCycle.Enabled = false;
                    m_EventTimer.Enabled = m_PDOInfo.bExistsEventTimer;
                    m_InhibitTime.Enabled = m_PDOInfo.bExistsInhibitTime;
                    m_TransmissionType = 255;
                }
                m_TTResult.Text = m_TransmissionType.ToString();
            }
        }

        private void SetNumericUpDownMinMax(PdoConstraint.Constraint pConst, NumericUpDown pGUI)
        {
            // Limits only ever narrow the designer range, e.g. a constraint maximum of 100000 on
            // the event timer still leaves 32767.
            pGUI.Maximum = Math.Min(pConst.m_iMax, pGUI.Maximum);
            pGUI.Minimum = Math.Max(pConst.m_iMin, pGUI.Minimum);            
        }

        public void LoadPDOInfo()
        {
            EventHandler AnyHandler = new EventHandler(AnyButtonCheckedChanged);

            m_PDOInfo = m_PDO._stPDOInfo;

            if (m_PDOInfo.bExistsEventTimer)
            {
                try
                {
                    // A device value outside the designer range is reported against its label
                    // instead of aborting the load.
                    m_EventTimer.Value = m_PDOInfo.wEventTimer;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Utility.ArugumentOutOfRangeError(ex, label5, this);
                }
                if (m_PDO._pPdoConstraint._bHasEventLimits)
                {
                    SetNumericUpDownMinMax(m_PDO._pPdoConstraint._pEvent, m_EventTimer);
                }

                // ReadOnly keeps a fixed value visible while stopping edits.
                m_EventTimer.ReadOnly = m_PDOInfo.bHasStaticEventTimer;
            }

            if (m_PDOInfo.bExistsInhibitTime)
            {
                try
                {
                    m_InhibitTime.Value = m_PDOInfo.wInhibitTime;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Utility.ArugumentOutOfRangeError(ex, label4, this);
                }
                if (m_PDO._pPdoConstraint._bHasInhibitLimits)
                {
                    SetNumericUpDownMinMax(m_PDO._pPdoConstraint._pInhibit, m_InhibitTime);
                }

                m_InhibitTime.ReadOnly = m_PDOInfo.bHasStaticInhibitTime;
            }
            if (m_PDOInfo.bExistsTransmissionType)
            {
                ushort cur = m_PDOInfo.wPDOTransmissionType;

                // The handler is attached here rather than in the designer, so it only runs for
                // buttons checked from this point on.
                foreach (RadioButton rb in arButtons)
                {
                    rb.CheckedChanged += AnyHandler;
                }
                if (m_PDOInfo.bHasStaticTransmissionType)
                {
                    foreach (RadioButton rb in arButtons)
                    {
                        rb.Enabled = false;
                    }
                    m_SyncCycle.Enabled = false;
                    m_TransmissionType = (byte)cur;
                    m_TTResult.Text = m_TransmissionType.ToString();
                }
                else // not static                        
                {
                    PdoConstraint.Constraint cst = m_PDO._pPdoConstraint._pTransmission;
                    // Clamp the device's current type into the constraint range, e.g. max 240 and
                    // current 255 gives 240, min 5 and current 1 gives 5.
                    cur = (ushort)Math.Min(cst.m_iMax, cur);
                    if (cur < cst.m_iMin)
                    {
                        cur = (ushort)cst.m_iMin;
                    }
                    for (int i = 0; i <= 255; i++)
                    {
                        if (i == 0)
                        {
                            m_TT0.Enabled = cst.IsAcceptable(i);
                        }
                        else if (i >= 1 && i <= 240)
                        {
                            if (cst.IsAcceptable(i))
                            {
                                // Setting i to 253 skips the rest of 1..240 and 241..253 once one
                                // synchronous value is accepted; the loop's increment then
                                // continues at 254.
                                i = 253;
                                m_TT1_240.Enabled = true;
                            }
                        }
                        else if (i == 254)
                        {
                            m_TT254.Enabled = cst.IsAcceptable(i);
                        }
                        else if (i == 255)
                        {
                            m_TT255.Enabled = cst.IsAcceptable(i);
                        }
                    }
                    // Without event-driven transmission, 0 and 1..240 stay disabled even if the
                    // constraint accepts them.
                    if (!m_PDO._pPdoConstraint._bHasEventDrivenTransmission)
                    {
                        m_TT0.Enabled = false;
                        m_TT1_240.Enabled = false;
                    }

                    // No radio button stands for 252 or 253, so the first acceptable value in
                    // 0..240 or 254..255 is used instead. If none is found, or cur is 241..251,
                    // the final else below throws.
                    if (cur == 252 || cur == 253)
                    {
                        Utility.ShowErrorMessage(this, Messages.ERMSG_TPDO_Setting_TransTypeErr);
                        for (int i = 0; i <= 255; i++)
                        {
                            if (cst.IsAcceptable(i))
                            {
                                if (i <= 240 || i >= 254)
                                {
                                    cur = (byte)i;
                                    break;
                                }
                            }
                        }
                    }

                    if (cur == 0)
                    {
                        m_TT0.Checked = true;
                    }
                    else if (1 <= cur && cur <= 240)
                    {
                        m_TransmissionType = (byte)cur;
                        m_TTResult.Text = m_TransmissionType.ToString();

                        try
                        {
                            // The sync cycle must hold the value before m_TT1_240 is checked,
                            // because the checked handler reads m_TransmissionType back from
                            // m_SyncCycle.Value.
                            m_SyncCycle.Value = m_TransmissionType;
                        }
                        catch (System.ArgumentOutOfRangeException ex)
                        {
                            Utility.ArugumentOutOfRangeError(ex, label3, this);
                        }

                        m_TT1_240.Checked = true;
                    }
                    else if (cur == 254)
                    {
                        m_TT254.Checked = true;
                    }
                    else if (cur == 255)
                    {
                        m_TT255.Checked = true;
                    }
                    else
                    {
                        throw new Exceptions.LogicError(m_PDOInfo);
                    }
                    if (m_PDO._pPdoConstraint._bHasTransmissionLimits)
                    {
                        // Limits are applied after the value is set; NumericUpDown pulls Value
                        // into the new range when Maximum or Minimum moves past it.
                        m_Updating = true;
                        try
                        {
                            SetNumericUpDownMinMax(cst, m_SyncCycle);
                        }
                        finally
                        {
                            m_Updating = false;
                        }
                    }
                }
            }
        }

        public void SavePDOInfo()
        {
            // Number, direction and enabled state are copied unchanged; only the timers and
            // transmission type come from the controls.
            PdoCommPar newPCP = new PdoCommPar();
            newPCP.wPDOno = this.m_PDOInfo.wPDOno;
            newPCP.bIsInNotOut = this.m_PDOInfo.bIsInNotOut;
            newPCP.wEventTimer = (ushort)m_EventTimer.Value;
            newPCP.wInhibitTime = (ushort)m_InhibitTime.Value;
            newPCP.wPDOTransmissionType = m_TransmissionType;
            newPCP.bIsEnabled = m_PDOInfo.bIsEnabled;

            m_PDO._stPdoCommPar = newPCP;
        }

        private void InitializeComponent()
        {
            this.m_SyncCycle = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_EventTimer = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
            this.m_InhibitTime = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
            this.m_TTResult = new System.Windows.Forms.Label();
            this.m_TT255 = new System.Windows.Forms.RadioButton();
            this.m_TT254 = new System.Windows.Forms.RadioButton();
            this.m_TT1_240 = new System.Windows.Forms.RadioButton();
            this.m_TT0 = new System.Windows.Forms.RadioButton();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.btnHelp = new norlatia.Misc.HelpButton();
            System.Windows.Forms.GroupBox m_GrpBox;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TPDODialog));
            m_GrpBox = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            m_GrpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SyncCycle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_EventTimer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InhibitTime)).BeginInit();
            this.SuspendLayout();
            // 
            // m_GrpBox
            // 
            m_GrpBox.Controls.Add(this.m_SyncCycle);
            m_GrpBox.Controls.Add(this.label3);
            m_GrpBox.Controls.Add(this.label6);
            m_GrpBox.Controls.Add(this.label5);
            m_GrpBox.Controls.Add(this.label4);
            m_GrpBox.Controls.Add(this.m_EventTimer);
            m_GrpBox.Controls.Add(this.m_InhibitTime);
            m_GrpBox.Controls.Add(this.m_TTResult);
            m_GrpBox.Controls.Add(label2);
            m_GrpBox.Controls.Add(this.m_TT255);
            m_GrpBox.Controls.Add(this.m_TT254);
            m_GrpBox.Controls.Add(this.m_TT1_240);
            m_GrpBox.Controls.Add(this.m_TT0);
            m_GrpBox.Controls.Add(label1);
            resources.ApplyResources(m_GrpBox, "m_GrpBox");
            m_GrpBox.Name = "m_GrpBox";
            m_GrpBox.TabStop = false;
            m_GrpBox.Enter += new System.EventHandler(this.m_GrpBox_Enter);
            // 
            // m_SyncCycle
            // 
            resources.ApplyResources(this.m_SyncCycle, "m_SyncCycle");
            this.m_SyncCycle.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.m_SyncCycle.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_SyncCycle.Name = "m_SyncCycle";
            this.m_SyncCycle.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_SyncCycle.ValueChanged += new System.EventHandler(this.m_SyncCycle_ValueChanged);
            this.m_SyncCycle.Validated += new System.EventHandler(this.m_SyncCycle_Validated);
            this.m_SyncCycle.Validating += new System.ComponentModel.CancelEventHandler(this.m_SyncCycle_Validating);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // m_EventTimer
            // 
            resources.ApplyResources(this.m_EventTimer, "m_EventTimer");
            this.m_EventTimer.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.m_EventTimer.Name = "m_EventTimer";
            // 
            // m_InhibitTime
            // 
            resources.ApplyResources(this.m_InhibitTime, "m_InhibitTime");
            this.m_InhibitTime.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.m_InhibitTime.Name = "m_InhibitTime";
            // 
            // m_TTResult
            // 
            this.m_TTResult.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_TTResult, "m_TTResult");
            this.m_TTResult.Name = "m_TTResult";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // m_TT255
            // 
            resources.ApplyResources(this.m_TT255, "m_TT255");
            this.m_TT255.Name = "m_TT255";
            this.m_TT255.EnabledChanged += new System.EventHandler(this.m_TT255_EnabledChanged);
            // 
            // m_TT254
            // 
            resources.ApplyResources(this.m_TT254, "m_TT254");
            this.m_TT254.Name = "m_TT254";
            // 
            // m_TT1_240
            // 
            resources.ApplyResources(this.m_TT1_240, "m_TT1_240");
            this.m_TT1_240.Name = "m_TT1_240";
            // 
            // m_TT0
            // 
            resources.ApplyResources(this.m_TT0, "m_TT0");
            this.m_TT0.Name = "m_TT0";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // m_OK
            // 
            this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_OK, "m_OK");
            this.m_OK.Name = "m_OK";
            this.m_OK.Click += new System.EventHandler(this.m_OK_Click);
            // 
            // m_Cancel
            // 
            resources.ApplyResources(this.m_Cancel, "m_Cancel");
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.Name = "m_Cancel";
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // TPDODialog
            // 
            this.AcceptButton = this.m_OK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_Cancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(m_GrpBox);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "TPDODialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.TPDODialog_Load);
            m_GrpBox.ResumeLayout(false);
            m_GrpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SyncCycle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_EventTimer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_InhibitTime)).EndInit();
            this.ResumeLayout(false);

        }

        private void TPDODialog_Load(object sender, EventArgs e)
        {
            btnHelp.SetForm(this); 
            LoadPDOInfo();
        }

        private void m_OK_Click(object sender, EventArgs e)
        {
            try
            {
                SavePDOInfo();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Resetting DialogResult keeps the dialog open when saving fails; otherwise the OK
                // button's DialogResult would close it.
                this.DialogResult = DialogResult.None;
            }
        }

        private void m_SyncCycle_ValueChanged(object sender, EventArgs e)
        {
            if (!this.m_Updating)
            {
                m_TransmissionType = (byte)this.m_SyncCycle.Value;
                m_TTResult.Text = m_TransmissionType.ToString();
            }
        }

        private void m_SyncCycle_Validating(object sender, CancelEventArgs e)
        {
            decimal tTT = this.m_SyncCycle.Value;
            // Keeps focus on the sync cycle until it holds a synchronous type in 1..240.
            if (!(1 <= tTT && tTT <= 240))
            {
                e.Cancel = true;
                this.m_SyncCycle.Select();
            }
        }

        private void m_SyncCycle_Validated(object sender, EventArgs e)
        {
            m_TransmissionType = (byte)this.m_SyncCycle.Value;
            m_TTResult.Text = m_TransmissionType.ToString();
        }

        private void m_TT255_EnabledChanged(object sender, EventArgs e)
        {
            // label6 is enabled and disabled together with the 255 option.
            label6.Enabled = m_TT255.Enabled;
        }

        private void m_GrpBox_Enter(object sender, EventArgs e)
        {

        }
    }
}
