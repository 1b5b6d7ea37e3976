/*
 * A Windows Forms panel for editing a CANopen project's master network settings: SYNC period,
 * global heartbeat interval, NMT inhibit time, baud rate and the NMT master's reaction to an error
 * event. Initialize binds the panel to a node and its parent project, and UpdatePanel then loads
 * the current values into the controls. Radio-button and baud-rate changes are written through at
 * once. SYNC, heartbeat and inhibit edits only raise a changed flag; they are applied by their
 * buttons or by ConfirmChange. The shared m_Updating flag keeps programmatic control updates from
 * being taken as user edits.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
    public class NMTSettingPanel : System.Windows.Forms.UserControl, INodeConfigPanel
    {
        protected System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label3;
        private norlatia.CoBrickWrappers.ConfigGUI.NumericEx m_GHeartBeat;

        private norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper m_Node;
        protected norlatia.CoBrickWrappers.CoBrickNode.ProjectWrapper m_Project;
        private ProjectInfoCommPar m_CommPar;

        /// <summary>
        /// Built in the constructor but subscribed only in Initialize, so no change is written
        /// before m_Node and m_Project are set.
        /// </summary>
        private EventHandler m_RadioButtonChanged;
        private EventHandler m_ComboBoxChanged;
        /// <summary>
        /// Pending-edit flags. The ValueChanged and Validated handlers set them, and the matching
        /// Change method clears them once it has applied the value.
        /// </summary>
        protected bool m_SyncChanged;
        private bool m_NMTChanged;
        private bool m_GlobalHBChanged;

        /// <summary>
        /// Set while the code itself assigns control values. Every change handler returns early
        /// while it is set.
        /// </summary>
        private bool m_Updating;

        /// <summary>
        /// The form's AcceptButton as captured in Initialize. The Leave handlers restore it after
        /// the Enter handlers have swapped in a panel-specific button.
        /// </summary>
        private System.Windows.Forms.IButtonControl m_DefaultButton;

        private System.Windows.Forms.RadioButton m_TreatIndividual;
        private System.Windows.Forms.RadioButton m_ResetAllNodes;
        private System.Windows.Forms.RadioButton m_StopAllNodes;
        private norlatia.CoBrickWrappers.ConfigGUI.NumericEx m_NMTInhibitTime;
        protected System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button m_GlobalSYNCChange;
        private norlatia.CoBrickWrappers.ConfigGUI.NumericEx m_SYNCPeriod;
        protected System.Windows.Forms.ComboBox m_Baudrate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button m_SetHeartBeat;
        private System.ComponentModel.Container components = null;

        public NMTSettingPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The designer item list is replaced with the entries of Baudrates.m_Baudrates, so
            // SelectedItem can later be matched against the project's Baudrate object.
            m_Baudrate.Items.Clear();
            foreach (Baudrate pBaudrate in Baudrates.m_Baudrates)
                m_Baudrate.Items.Add(pBaudrate);

            m_RadioButtonChanged = new EventHandler(RadioButtonChanged);
            m_ComboBoxChanged = new EventHandler(ComboBoxChanged);
        }

        /// <summary>
        /// Requires Initialize to have run, since m_Project and m_Node are used directly. Each
        /// assignment to a NumericEx is guarded because an out-of-range stored value throws
        /// ArgumentOutOfRangeException, which is passed to Utility together with the enclosing
        /// group.
        /// </summary>
        private void InitializePanel()
        {
            m_Updating = true;

            m_CommPar = m_Project._stCommPar;

            try
            {
                m_SYNCPeriod.Value = m_CommPar.dwSyncPeriod;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Utility.ArugumentOutOfRangeError(ex, this.groupBox2, this);
            }

            // A stored interval of 0 is replaced by 50, the minimum of m_GHeartBeat, so the
            // assignment below does not fall below the control's range.
            if (m_CommPar.dwHeartbeatInterval == 0)
                m_CommPar.dwHeartbeatInterval = 50;

            try
            {
                m_GHeartBeat.Value = m_CommPar.dwHeartbeatInterval;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Utility.ArugumentOutOfRangeError(ex, this.groupBox1, this);
            }

            m_Baudrate.SelectedItem = m_Project._pBaudrate;

            // When this object is not valid, the three radio buttons are disabled instead of being
            // left unset.
            CANObjectWrapper pObject = m_Node.GetCANObject(Defines.NMT_MASTER_INDEX, 0);
            if (pObject._bIsValid)
            {
                uint uiValue = (uint)pObject._ulObjValui;
                // Bit 0x40 is tested before 0x10, so it wins if both are set. A value of 0x50
                // therefore checks Stop, while 0x10 alone checks Reset.
                if ((uiValue & 0x40) != 0) // stop
                    m_StopAllNodes.Checked = true;
                else
                {
                    if ((uiValue & 0x10) != 0)
                        m_ResetAllNodes.Checked = true;
                    else
                        m_TreatIndividual.Checked = true;
                }
            }
            else
            {
                m_StopAllNodes.Enabled = false;
                m_ResetAllNodes.Enabled = false;
                m_TreatIndividual.Enabled = false;
            }

            // The inhibit time is read from the project's master object, not from m_Node.
            pObject = m_Project._pMaster.GetCANObject(Defines.NMT_INHIBIT_INDEX, 0);
            if (pObject._bIsValid)
            {
                m_NMTInhibitTime.Enabled = true;

                try
                {
                    m_NMTInhibitTime.Value = pObject._ulObjValui;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Utility.ArugumentOutOfRangeError(ex, this.label3, this);
                }
            }
            else
                m_NMTInhibitTime.Enabled = false;


            m_Updating = false;
        }

        /// <summary>
        /// Rebuilds the NMT master value from the radio states. Bit 0x10 is cleared only when Treat
        /// Individual is checked. For example, if the value is 0x10 and the user picks Stop, 0x10
        /// is left alone and 0x40 is added, giving 0x50, which InitializePanel reads back as Stop.
        /// Switching options fires this handler for both the unchecked and the checked button, so
        /// the object is written twice.
        /// </summary>
        private void RadioButtonChanged(object sender, System.EventArgs e)
        {
            if (m_Updating)
                return;

            CANObjectWrapper pObject = m_Node.GetCANObject(Defines.NMT_MASTER_INDEX, 0);

            uint uValue = (uint)pObject._ulObjValui;

            if (m_StopAllNodes.Checked)
                uValue |= 0x40;
            else
                uValue &= ~(uint)0x40;

            if (m_ResetAllNodes.Checked)
                uValue |= 0x10;
            else
                if (m_TreatIndividual.Checked)
                uValue &= ~(uint)0x10;

            try
            {
                pObject.SetObjectValueUint32(uValue);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // On a failed write the sender's check state is flipped back. m_Updating is set
                // meanwhile, so the resulting CheckedChanged does not write again.
                RadioButton pTemp = sender as RadioButton;

                m_Updating = true;
                pTemp.Checked = !pTemp.Checked;
                m_Updating = false;
            }
        }

        /// <summary>
        /// Writes the chosen baud rate straight into the project, with no confirm step.
        /// </summary>
        private void ComboBoxChanged(object sender, System.EventArgs e)
        {
            if (m_Updating)
                return;

            Baudrate pBaudrate = (Baudrate)m_Baudrate.SelectedItem;

            m_Project._pBaudrate = pBaudrate;
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NMTSettingPanel));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_GlobalSYNCChange = new System.Windows.Forms.Button();
            this.m_SYNCPeriod = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_SetHeartBeat = new System.Windows.Forms.Button();
            this.m_GHeartBeat = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
            this.label3 = new System.Windows.Forms.Label();
            this.m_NMTInhibitTime = new norlatia.CoBrickWrappers.ConfigGUI.NumericEx();
            this.m_Baudrate = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            this.m_TreatIndividual = new System.Windows.Forms.RadioButton();
            this.m_ResetAllNodes = new System.Windows.Forms.RadioButton();
            this.m_StopAllNodes = new System.Windows.Forms.RadioButton();
            System.Windows.Forms.GroupBox ErrorEventGrp = new System.Windows.Forms.GroupBox();
            this.groupBox5.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SYNCPeriod)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GHeartBeat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NMTInhibitTime)).BeginInit();
            ErrorEventGrp.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_GlobalSYNCChange);
            this.groupBox2.Controls.Add(this.m_SYNCPeriod);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // m_GlobalSYNCChange
            // 
            resources.ApplyResources(this.m_GlobalSYNCChange, "m_GlobalSYNCChange");
            this.m_GlobalSYNCChange.Name = "m_GlobalSYNCChange";
            this.m_GlobalSYNCChange.Click += new System.EventHandler(this.m_GlobalSYNCChange_Click);
            // 
            // m_SYNCPeriod
            // 
            resources.ApplyResources(this.m_SYNCPeriod, "m_SYNCPeriod");
            this.m_SYNCPeriod.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.m_SYNCPeriod.Name = "m_SYNCPeriod";
            this.m_SYNCPeriod.ValueChanged += new System.EventHandler(this.m_SYNCPeriod_ValueChanged);
            this.m_SYNCPeriod.Validated += new System.EventHandler(this.m_ValueChanged);
            this.m_SYNCPeriod.Validating += new System.ComponentModel.CancelEventHandler(this.m_SYNCPeriod_Validating);
            this.m_SYNCPeriod.Leave += new System.EventHandler(this.m_SYNCPeriod_Leave);
            this.m_SYNCPeriod.Enter += new System.EventHandler(this.m_SYNCPeriod_Enter);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.groupBox2);
            this.groupBox5.Controls.Add(this.groupBox1);
            this.groupBox5.Controls.Add(this.label3);
            this.groupBox5.Controls.Add(this.m_NMTInhibitTime);
            this.groupBox5.Controls.Add(this.m_Baudrate);
            this.groupBox5.Controls.Add(label4);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_SetHeartBeat);
            this.groupBox1.Controls.Add(this.m_GHeartBeat);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // m_SetHeartBeat
            // 
            resources.ApplyResources(this.m_SetHeartBeat, "m_SetHeartBeat");
            this.m_SetHeartBeat.Name = "m_SetHeartBeat";
            this.m_SetHeartBeat.Click += new System.EventHandler(this.m_SetHeartBeat_Click);
            // 
            // m_GHeartBeat
            // 
            resources.ApplyResources(this.m_GHeartBeat, "m_GHeartBeat");
            this.m_GHeartBeat.Maximum = new decimal(new int[] {
            21844,
            0,
            0,
            0});
            this.m_GHeartBeat.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.m_GHeartBeat.Name = "m_GHeartBeat";
            this.m_GHeartBeat.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.m_GHeartBeat.ValueChanged += new System.EventHandler(this.m_GHeartBeat_ValueChanged);
            this.m_GHeartBeat.Leave += new System.EventHandler(this.m_GHeartBeat_Leave);
            this.m_GHeartBeat.Enter += new System.EventHandler(this.m_GHeartBeat_Enter);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // m_NMTInhibitTime
            // 
            resources.ApplyResources(this.m_NMTInhibitTime, "m_NMTInhibitTime");
            this.m_NMTInhibitTime.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.m_NMTInhibitTime.Name = "m_NMTInhibitTime";
            this.m_NMTInhibitTime.Validated += new System.EventHandler(this.m_NMTInhibitTime_Validated);
            // 
            // m_Baudrate
            // 
            this.m_Baudrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.m_Baudrate, "m_Baudrate");
            this.m_Baudrate.Name = "m_Baudrate";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // ErrorEventGrp
            // 
            ErrorEventGrp.Controls.Add(this.m_TreatIndividual);
            ErrorEventGrp.Controls.Add(this.m_ResetAllNodes);
            ErrorEventGrp.Controls.Add(this.m_StopAllNodes);
            resources.ApplyResources(ErrorEventGrp, "m_ErrorEventGrp");
            ErrorEventGrp.Name = "m_ErrorEventGrp";
            ErrorEventGrp.TabStop = false;
            // 
            // m_TreatIndividual
            // 
            resources.ApplyResources(this.m_TreatIndividual, "m_TreatIndividual");
            this.m_TreatIndividual.Name = "m_TreatIndividual";
            // 
            // m_ResetAllNodes
            // 
            resources.ApplyResources(this.m_ResetAllNodes, "m_ResetAllNodes");
            this.m_ResetAllNodes.Name = "m_ResetAllNodes";
            // 
            // m_StopAllNodes
            // 
            resources.ApplyResources(this.m_StopAllNodes, "m_StopAllNodes");
            this.m_StopAllNodes.Name = "m_StopAllNodes";
            // 
            // NMTSettingPanel
            // 
            this.Controls.Add(ErrorEventGrp);
            this.Controls.Add(this.groupBox5);
            this.Name = "NMTSettingPanel";
            resources.ApplyResources(this, "$this");
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_SYNCPeriod)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GHeartBeat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NMTInhibitTime)).EndInit();
            ErrorEventGrp.ResumeLayout(false);
            ErrorEventGrp.PerformLayout();
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The compound &amp;= always evaluates its right side, so every pending change is
        /// attempted even after an earlier one fails. The result is true only if all of them
        /// succeed.
        /// </summary>
        public bool ConfirmChange()
        {
            bool bRet = true;
            if (m_GlobalHBChanged)
                bRet &= ChangeGlobalHB();

            if (m_SyncChanged)
                bRet &= ChangeGlobalSYNC();

            if (m_NMTChanged)
                bRet &= ChangeNMTInhibit();

            return bRet;
        }

        private void m_SetHeartBeat_Click(object sender, System.EventArgs e)
        {
            ChangeGlobalHB();
        }

        /// <summary>
        /// This handler is bound to m_SYNCPeriod.Validated, so it marks the SYNC period as changed
        /// once validation has passed.
        /// </summary>
        private void m_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_Updating)
                return;

            m_SyncChanged = true;
        }

        /// <summary>
        /// Periods of 1 and 2 are rejected. The value is forced to 3 and the focus is kept in the
        /// field. 0 is accepted; ChangeGlobalSYNC treats 0 as a case of its own and reports adapted
        /// slaves as deactivated. For example, entering 2 cancels validation, shows
        /// ERMSG_MT_SYNC_BAD and leaves 3 in the field.
        /// </summary>
        private void m_SYNCPeriod_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (0 < m_SYNCPeriod.Value && m_SYNCPeriod.Value < 3)
            {
                e.Cancel = true;

                Utility.ShowErrorMessage(this, Messages.ERMSG_MT_SYNC_BAD);

                try
                {
                    m_SYNCPeriod.Value = 3;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Utility.ArugumentOutOfRangeError(ex, this.groupBox2, this);
                }

                m_SYNCPeriod.Focus();
                m_SYNCPeriod.Select(0, m_SYNCPeriod.Text.Length);
            }
            else
            {
                if (m_Updating)
                    return;

                m_SyncChanged = true;
            }
        }

        private void m_NMTInhibitTime_Validated(object sender, System.EventArgs e)
        {
            if (m_Updating)
                return;

            m_NMTChanged = true;
        }

        /// <summary>
        /// While the heartbeat field has focus, Enter on the form presses m_SetHeartBeat. FindForm
        /// must return a form, or this line throws.
        /// </summary>
        private void m_GHeartBeat_Enter(object sender, System.EventArgs e)
        {
            this.FindForm().AcceptButton = m_SetHeartBeat;
        }

        private void m_GHeartBeat_Leave(object sender, System.EventArgs e)
        {
            this.FindForm().AcceptButton = m_DefaultButton;
        }

        private void m_SYNCPeriod_Enter(object sender, System.EventArgs e)
        {
            this.FindForm().AcceptButton = m_GlobalSYNCChange;
        }

        private void m_SYNCPeriod_Leave(object sender, System.EventArgs e)
        {
            this.FindForm().AcceptButton = m_DefaultButton;
        }

        /// <summary>
        /// Always returns true. Failures while loading are reported through Utility instead of
        /// through the return value.
        /// </summary>
        public bool UpdatePanel()
        {
            InitializePanel();
            return true;
        }


        /// <summary>
        /// Must run after the panel has been placed on a form, because FindForm().AcceptButton is
        /// read here. m_Project becomes null if the node's parent is not a ProjectWrapper.
        /// </summary>
        public virtual void Initialize(NodeWrapper pOwner)
        {
            m_Node = pOwner;
            m_Project = m_Node._pParent as ProjectWrapper;

            m_DefaultButton = this.FindForm().AcceptButton;

            m_TreatIndividual.CheckedChanged += m_RadioButtonChanged;
            m_ResetAllNodes.CheckedChanged += m_RadioButtonChanged;
            m_StopAllNodes.CheckedChanged += m_RadioButtonChanged;

            m_Baudrate.SelectedIndexChanged += m_ComboBoxChanged;
        }

        /// <summary>
        /// Collects the slaves that a global change either could not write (warnings) or adjusted
        /// (adapted), and formats their node IDs for messages. A null list is stored as an empty
        /// one, so the count and text methods never see null.
        /// </summary>
        public class GlobalSettingResult
        {
            private List<NodeWrapper> m_WarningSlaves;
            private List<NodeWrapper> m_AdaptedSlaves;

            public GlobalSettingResult(List<NodeWrapper> pWarnings, List<NodeWrapper> pAdapted)
            {
                m_WarningSlaves = pWarnings != null ? pWarnings : new List<NodeWrapper>();
                m_AdaptedSlaves = pAdapted != null ? pAdapted : new List<NodeWrapper>();
            }


            public bool IfAnyWarning()
            {
                return m_WarningSlaves.Count != 0;
            }

            public bool IfAnyAdapted()
            {
                return m_AdaptedSlaves.Count != 0;
            }

            /// <summary>
            /// Joins the node IDs with ", ". For IDs 3, 5 and 9 the result is "3, 5, 9". An empty
            /// list gives an empty string.
            /// </summary>
            private string BuildText(List<NodeWrapper> pNodes)
            {
                StringBuilder pText = new StringBuilder();

                foreach (NodeWrapper pSlave in pNodes)
                {
                    if (pText.Length == 0)
                        pText.Append(pSlave._usNodeID.ToString());
                    else
                        pText.AppendFormat(", {0}", pSlave._usNodeID);
                }

                return pText.ToString();
            }

            public string GetWarningText()
            {
                return this.BuildText(m_WarningSlaves);
            }

            public string GetAdaptedSlaveText()
            {
                return this.BuildText(m_AdaptedSlaves);
            }
        }

        /// <summary>
        /// Returns true with no write when nothing is pending or the period is unchanged. On
        /// ApplicationException the message is shown, while a COMException is handled silently. In
        /// both cases the old period is restored to the field and false is returned.
        /// </summary>
        protected virtual bool ChangeGlobalSYNC()
        {
            if (!m_SyncChanged)
                return true;

            GlobalSettingResult pResult;

            uint dwOldPeriod = m_Project._stCommPar.dwSyncPeriod;
            uint dwNewPeriod = Decimal.ToUInt32(m_SYNCPeriod.Value);
            if (dwNewPeriod == dwOldPeriod)
                return true;
            try
            {
                pResult = m_Project._stSyncPeriod.GlobalSYNC_Change(dwNewPeriod);
            }
            catch (ApplicationException ex)
            {
                Utility.ShowErrorMessage(this, ex.Message);

                try
                {
                    m_SYNCPeriod.Value = dwOldPeriod;
                }
                catch (ArgumentOutOfRangeException ex2)
                {
                    Utility.ArugumentOutOfRangeError(ex2, this.groupBox2, this);
                }

                m_SYNCPeriod.Focus();
                m_SYNCPeriod.Select(0, m_SYNCPeriod.Text.Length);
                return false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                try
                {
                    m_SYNCPeriod.Value = dwOldPeriod;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Utility.ArugumentOutOfRangeError(ex, this.groupBox2, this);
                }

                m_SYNCPeriod.Focus();
                m_SYNCPeriod.Select(0, m_SYNCPeriod.Text.Length);

                return false;
            }
            finally
            {
                // Runs on success and on failure, so a rejected edit is not retried by
                // ConfirmChange.
                m_SyncChanged = false;
            }

            if (pResult.IfAnyWarning())
                Utility.ShowInfoMessage(this, string.Format(Messages.ERMSG_MT_SYNC_SLAVE_WARNING, pResult.GetWarningText()));

            if (pResult.IfAnyAdapted())
            {
                // With a new period of 0, adapted slaves are reported as deactivated instead of
                // being listed by ID.
                if (dwNewPeriod == 0)
                    Utility.ShowInfoMessage(this, Messages.ERMSG_MT_SYNC_SLAVE_DEACTIVATED);
                else
                    Utility.ShowInfoMessage(this, string.Format(Messages.ERMSG_MT_SYNC_SLAVE_ADAPTED, pResult.GetAdaptedSlaveText()));
            }

            return true;
        }

        private void m_GlobalSYNCChange_Click(object sender, System.EventArgs e)
        {
            if (m_SyncChanged)
                ChangeGlobalSYNC();

        }

        /// <summary>
        /// Returns false when the master has no valid inhibit object. In that case m_NMTChanged
        /// stays set.
        /// </summary>
        private bool ChangeNMTInhibit()
        {
            CANObjectWrapper pObject = m_Project._pMaster.GetCANObject(Defines.NMT_INHIBIT_INDEX, 0);

            if (!pObject._bIsValid)
                return false;

            uint dwOldVal = (uint)pObject._ulObjValui;

            try
            {
                pObject.SetObjectValueUint32((uint)m_NMTInhibitTime.Value);
                m_NMTChanged = false;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Guards the revert so it is not taken as a new user edit. m_NMTChanged is not
                // cleared on this path, so a later ConfirmChange tries the write again.
                m_Updating = true;

                try
                {
                    m_NMTInhibitTime.Value = pObject._ulObjValui;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    Utility.ArugumentOutOfRangeError(ex, this.label3, this);
                }

                m_Updating = false;

                m_NMTInhibitTime.Focus();
                m_NMTInhibitTime.Select(0, m_NMTInhibitTime.Text.Length);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Lists the out-of-range slave IDs in a yes/no prompt. Only Yes allows the heartbeat
        /// change to go on.
        /// </summary>
        private bool QueryHeartBeatChange(List<NodeWrapper> lstOutOfRangeSlaves)
        {
            StringBuilder strBuild = new StringBuilder();

            foreach (NodeWrapper pSlave in lstOutOfRangeSlaves)
            {
                if (strBuild.Length != 0)
                    strBuild.Append(", ");

                strBuild.Append(pSlave._usNodeID.ToString());
            }

            if (Utility.ShowQueryContinueMessage(this, string.Format(Messages.ERMSG_MS_GLOBALHB, strBuild.ToString()))
                == DialogResult.Yes)
                return true;

            // Query Cancel
            return false;
        }

        /// <summary>
        /// Applies a new global heartbeat interval in two passes over the project's children. Any
        /// COMException is swallowed and other exceptions are shown. Both of these paths reload the
        /// interval from the project, refocus the field and return false.
        /// </summary>
        private bool ChangeGlobalHB()
        {
            if (!m_GlobalHBChanged)
                return true;

            try
            {
                ProjectInfoHeartbeat pHBPar;

                uint dwOldPeriod = m_Project._stCommPar.dwHeartbeatInterval;

                pHBPar.dwHeartbeatInterval = Decimal.ToUInt32(m_GHeartBeat.Value);

                if (pHBPar.dwHeartbeatInterval == dwOldPeriod)
                    return true;

                // Indexed by node ID minus 1, so IDs must lie in 1..127. Any other ID throws
                // IndexOutOfRangeException, which the general catch below reports. A flag is set
                // for each heartbeat slave whose producer time equals the old global interval;
                // only those slaves follow the new value.
                bool[] bFlags = new bool[127];

                List<NodeWrapper> lstOutOfRangeSlaves = new List<NodeWrapper>();
                foreach (NodeWrapper pChild in m_Project._lstChildren)
                {
                    if (!pChild._bHasHeartBeat)
                        continue;

                    bFlags[pChild._usNodeID - 1] = pChild._stHeartBeatInfo.dwProducerTime == dwOldPeriod;

                    CANObjectWrapper pTmpObj = pChild.GetCANObject(0x1017, 0);
                    Constraint pCon = pTmpObj.GetConstraint();
                    // A slave counts as out of range when the new value lies outside its 0x1017
                    // constraint, with the minimum raised to 0 and the value capped at 65535. For
                    // example, a new value of 100 against a constraint of 200..1000 adds that
                    // slave to the list.
                    if (Math.Max(pCon.MinInDecimal, 0) > m_GHeartBeat.Value
                        || Math.Min(m_GHeartBeat.Value, 65535) > pCon.MaxInDecimal)
                        lstOutOfRangeSlaves.Add(pChild);
                }

                if (lstOutOfRangeSlaves.Count != 0
                    && !this.QueryHeartBeatChange(lstOutOfRangeSlaves))
                {
                    // Reached only when the user declines the prompt. The field gets back the
                    // interval held in m_CommPar.
                    m_GHeartBeat.Value = m_CommPar.dwHeartbeatInterval;

                    m_GHeartBeat.Focus();
                    m_GHeartBeat.Select(0, m_GHeartBeat.Text.Length);
                    return false;
                }

                m_Project._stHeartBeatPar = pHBPar;

                // This copy starts with every child. Children without _bUseHeartBeat are removed
                // below, and read-only children are removed later, leaving only those whose
                // heartbeat settings the user is warned about.
                ArrayList lstAdaptAble = new ArrayList(m_Project._lstChildren);

                List<NodeWrapper> lstReadOnly = new List<NodeWrapper>();

                DeviceInfoHeartbeat254 stHB;
                for (int i = 0; i < m_Project._lstChildren.Count; i++)
                {
                    NodeWrapper pChild = (NodeWrapper)m_Project._lstChildren[i];

                    if (bFlags[pChild._usNodeID - 1])
                    {
                        // The heartbeat info is read, its producer time changed, and the result
                        // assigned back so that the property setter applies it. A COMException
                        // from that setter marks the slave as read-only instead of aborting the
                        // loop.
                        stHB = pChild._stHeartBeatInfo;
                        stHB.dwProducerTime = pHBPar.dwHeartbeatInterval;
                        try
                        {
                            pChild._stHeartBeatInfo = stHB;
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            lstReadOnly.Add(pChild);
                        }
                    }

                    if (!pChild._bUseHeartBeat)
                        lstAdaptAble.Remove(pChild);
                }

                // Called only after every slave has been updated.
                m_Project.CalculateErrCtrl();

                GlobalSettingResult pResult;
                pResult = new GlobalSettingResult(lstReadOnly, null);

                // When any slave was read-only, only the warning with their IDs is shown.
                // Otherwise the generic heartbeat message is shown if any heartbeat-using slave is
                // left.
                if (pResult.IfAnyWarning())
                    Utility.ShowInfoMessage(this, string.Format(Messages.ERMSG_MT_HB_SLAVE_WARNING, pResult.GetWarningText()));
                else
                {
                    foreach (NodeWrapper pReadOnly in lstReadOnly)
                        lstAdaptAble.Remove(pReadOnly);

                    if (lstAdaptAble.Count != 0)
                        Utility.ShowInfoMessage(this, Messages.ERMSG_MT_WRN_HB_SETTING);
                }

                m_CommPar = m_Project._stCommPar;
                m_GlobalHBChanged = false;
                return true;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            catch (Exception exp)
            {
                Utility.ShowErrorMessage(this, exp.Message);
            }

            m_CommPar = m_Project._stCommPar;

            try
            {
                m_GHeartBeat.Value = m_CommPar.dwHeartbeatInterval;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Utility.ArugumentOutOfRangeError(ex, this.groupBox1, this);
            }

            m_GHeartBeat.Focus();
            m_GHeartBeat.Select(0, m_GHeartBeat.Text.Length);

            return false;
        }


        /// <summary>
        /// Setting Value programmatically outside m_Updating, as the revert paths do, also passes
        /// through here and keeps the flag set.
        /// </summary>
        private void m_GHeartBeat_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_Updating)
                return;

            m_GlobalHBChanged = true;
        }

        private void m_SYNCPeriod_ValueChanged(object sender, System.EventArgs e)
        {
            if (m_Updating)
                return;

            m_SyncChanged = true;
        }
    }
}
