/*
 * Shows and edits one PDO's settings: the enable checkbox, event timer, inhibit time, transmission
 * type and, for semi-static PDOs, the number of mapped objects. Selecting a tree node loads its
 * PDOWrapper, and UpdateData copies the wrapper's PdoInfo into the controls. The m_Init flag is
 * cleared whenever the code itself changes a control, so the change handlers skip their checks.
 * User edits go to the wrapper and then rebuild its tree node through the ParametersPanel, which
 * should be set before a node is selected.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using norlatia.Misc;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI {
    /// <summary>
    /// Summary description for PDOSettingPanel.
    /// </summary>
    public class PDOSettingPanel : UserControl, ISettingPanel {
        public PDOSettingPanel() {
            InitializeComponent();
        }

        public TreeNode _trTreeNode {
            set {
                m_PdoTreeNode = value;
                // Tag must hold a PDOWrapper. Selecting through this setter also keeps
                // m_PdoTreeNode in step, and the checkbox handler needs that node.
                _pSelectedNode = (PDOWrapper)m_PdoTreeNode.Tag;
            }
        }

        public PDOWrapper _pSelectedNode {
            set {
                m_PDO = value;

                // The inhibit time row applies only when _bIsInNotOut is false.
                m_InhibitTimeLbl.Visible = !m_PDO._bIsInNotOut;
                m_Inhibit.Visible = !m_PDO._bIsInNotOut;

                if ( m_PDO._bIsSemiStatic ) {
                    m_NumObjectLabel.Visible = m_NumOfObjects.Visible = true;
                    m_Init = false;

                    // Maximum and Minimum are set before Value, so the current count is checked
                    // against the new range. An out-of-range count is reported against the label
                    // and does not change the control's value.
                    m_NumOfObjects.Maximum = m_PDO._iMaxNumObject;
                    m_NumOfObjects.Minimum = m_PDO._iMinNumObject;
                    try {
                        m_NumOfObjects.Value = m_PDO._iCurrentNumObject;
                    } catch( System.ArgumentOutOfRangeException ex ) {
                        Utility.ArugumentOutOfRangeError( ex,m_NumObjectLabel,this );
                    } finally {
                        m_Init = true;
                    }
                } else {
                    m_NumObjectLabel.Visible = m_NumOfObjects.Visible = false;
                }

                UpdateData();
            }
        }

        public ParametersPanel _ctrlParametersPanel {
            set {
                m_IOConfig = value;
            }
        }

        public void UpdateData() {
            m_Init = false;

            Belrilor.BrickInterop.CanOpen.PdoInfo stInfo = m_PDO._stPDOInfo;

            m_Event.Text = stInfo.wEventTimer.ToString();
            if ( !m_PDO._bIsInNotOut )
                m_Inhibit.Text = stInfo.wInhibitTime.ToString();
            m_TransType.Text = stInfo.wPDOTransmissionType.ToString();

            m_PreviousCheckState = m_Enabled.Checked = stInfo.bIsEnabled;
            // A field is editable only when the PDO has it and it is not static; for example, an
            // event timer that exists but is static stays read-only.
            m_Event.Enabled = stInfo.bExistsEventTimer && !stInfo.bHasStaticEventTimer;
            if ( !m_PDO._bIsInNotOut )
                m_Inhibit.Enabled = stInfo.bExistsInhibitTime && !stInfo.bHasStaticInhibitTime;
            m_TransType.Enabled = stInfo.bExistsTransmissionType && !stInfo.bHasStaticTransmissionType;
            m_Enabled.Enabled = !stInfo.bHasStaticActivation;
            // The settings button and the object count follow the enable state.
            m_Setting.Enabled = m_Enabled.Checked;
            m_NumOfObjects.Enabled = m_Enabled.Checked;

            m_Init = true;
        }

        private void m_Setting_Click(object sender, System.EventArgs e) {
            try {
                Form Dlg;

                // Output PDOs open TPDODialog; input PDOs open RPDODialog and must be
                // PDOSettingHolder instances. Accepting the dialog flags the parent node's device
                // as manually mapped, and a COM error skips the refresh.
                if ( !m_PDO._bIsInNotOut )
                    Dlg = new TPDODialog( m_PDO );
                else
                    Dlg = new RPDODialog( (PDOSettingHolder)m_PDO );


                DialogResult dlgRes = Dlg.ShowDialog( this );
                if ( dlgRes == DialogResult.OK )
                    ((NodeWrapper)m_PDO._pParent)._pNodeDevice._bManualObjectMapping = true;
            } catch( System.Runtime.InteropServices.COMException ) {
                return;
            }
            UpdateData();
        }

        private void m_Enabled_CheckedChanged( object sender,System.EventArgs e ) {
            if ( m_Init ) {
                CheckBox ChkBox = sender as CheckBox;

                try {
                    if ( ChkBox.Checked ) {
                        // If CheckDuplicateObjects reports a clash, the box is unticked with
                        // m_Init cleared and an error is shown. Reverting fires this handler
                        // again; with m_Init cleared it skips the checks but still rebuilds the
                        // tree node below.
                        if ( m_PDO.CheckDuplicateObjects()) {
                            m_Init = false;
                            ChkBox.Checked = false;
                            m_Init = true;

                            Utility.ShowErrorMessage( this,Messages.ERMSG_SL_DLG_OBJECT_IS_MAPPED );
                            return;
                        }
                        // The chained assignment enables the count and settings controls and
                        // passes true to EnablePDO.
                        m_PDO.EnablePDO( m_NumOfObjects.Enabled = m_Setting.Enabled = true );
                    } else {
                        // Disabling a PDO that has assigned variables needs confirmation;
                        // answering No ticks the box again.
                        if ( m_PDO._bIsVarAssigned && DialogResult.No == Utility.ShowQueryContinueMessage( this,Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR ) ) {
                            m_Init = false;
                            ChkBox.Checked = true;
                            m_Init = true;
                            return;
                        }

                        // The notice appears only when mapped objects exist and the mapping is
                        // neither semi-static nor static.
                        if ( m_PDO._lstMappedObjects.Count != 0 && !m_PDO._bIsSemiStatic && !m_PDO._stPDOInfo.bHasStaticMapping)
                            Utility.ShowInfoMessage( this,Messages.ERMSG_PDOPANEL_OBJECTS_NOT_KEPT );
                        m_PDO.EnablePDO( m_NumOfObjects.Enabled = m_Setting.Enabled = false );
                    }
                } catch( System.Runtime.InteropServices.COMException ex ) {
                    // On a COM failure the error is shown and the box is flipped back without
                    // rerunning the checks.
                    Utility.ShowErrorMessage( this, ErrorTranslator.Translate(ex) );
                    m_Init = false;
                    ChkBox.Checked = !ChkBox.Checked;
                    m_Init = true;
                    return;
                }
            }
            // Runs for both user and code-made changes, so a reverted box or UpdateData's own tick
            // still refreshes the tree node and the mapping button.
            m_PDO.InitTreeNode( m_IOConfig );
            m_IOConfig.ToggleObjectMappingButtonAvailability( m_PdoTreeNode );
        }

        private void m_NumOfObjects_ValueChanged( object sender,System.EventArgs e ) {
            if ( m_Init )
                ChangeNumOfObjects();
        }

        private void ChangeNumOfObjects() {
            PDOWrapper pdO = m_PDO;
            int usNum = (int)m_NumOfObjects.Value;

            // A count change that would drop objects with assigned variables needs confirmation.
            // Answering No restores the wrapper's current count with m_Init cleared, so this
            // handler does not run again.
            if ( pdO.CheckIfAssignedVariables( usNum ) ) {
                if ( DialogResult.No == Utility.ShowQueryContinueMessage( this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR ) ) {
                    m_Init = false;
                    try {
                        m_NumOfObjects.Value = pdO._iCurrentNumObject;
                    } catch( System.ArgumentOutOfRangeException ex ) {
                        Utility.ArugumentOutOfRangeError( ex,m_NumObjectLabel,this );
                    }
                    m_Init = true;
                    return;
                }
            }

            // A count that would take in objects that are already mapped is refused and rolled
            // back the same way.
            if ( pdO.CheckIfAlreadyMappedObjects( usNum ) ) {
                Utility.ShowErrorMessage( this,Messages.ERMSG_SL_DLG_OBJECT_IS_MAPPED );
                m_Init = false;
                try {
                    m_NumOfObjects.Value = pdO._iCurrentNumObject;
                } catch( System.ArgumentOutOfRangeException ex ) {
                    Utility.ArugumentOutOfRangeError( ex,m_NumObjectLabel,this );
                }
                m_Init = true;
                return;
            }

            // The new count is stored and the tree node rebuilt only after both checks pass.
            pdO.SetNumberOfMappedObjects( usNum );
            pdO.InitTreeNode( m_IOConfig );
        }

        private ParametersPanel m_IOConfig;
        private PDOWrapper m_PDO;
        private CheckBox m_Enabled;
        private bool m_PreviousCheckState;
        private Label m_TransType;
        private Label m_Inhibit;
        private Label m_Event;
        private Button m_Setting;
        private Label m_InhibitTimeLbl;
        private NumericUpDown m_NumOfObjects;

        private TreeNode m_PdoTreeNode;
        private bool m_Init;
        private Label m_NumObjectLabel;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Applies text and layout from the resources, adds two fixed caption labels, and hooks up
        /// the click, checked-changed and value-changed handlers.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDOSettingPanel));
            this.m_NumObjectLabel = new System.Windows.Forms.Label();
            this.m_InhibitTimeLbl = new System.Windows.Forms.Label();
            this.m_TransType = new System.Windows.Forms.Label();
            this.m_Setting = new System.Windows.Forms.Button();
            this.m_Inhibit = new System.Windows.Forms.Label();
            this.m_Event = new System.Windows.Forms.Label();
            this.m_Enabled = new System.Windows.Forms.CheckBox();
            this.m_NumOfObjects = new System.Windows.Forms.NumericUpDown();
            label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumOfObjects)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "m_TransmodeLbl");
            label1.Name = "m_TransmodeLbl";
            // 
            // m_EventTimerLbl
            // 
            resources.ApplyResources(label2, "m_EventTimerLbl");
            label2.Name = "m_EventTimerLbl";
            // 
            // m_NumObjectLabel
            // 
            resources.ApplyResources(this.m_NumObjectLabel, "m_NumObjectLabel");
            this.m_NumObjectLabel.Name = "m_NumObjectLabel";
            // 
            // m_InhibitTimeLbl
            // 
            resources.ApplyResources(this.m_InhibitTimeLbl, "m_InhibitTimeLbl");
            this.m_InhibitTimeLbl.Name = "m_InhibitTimeLbl";
            // 
            // m_TransType
            // 
            this.m_TransType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_TransType, "m_TransType");
            this.m_TransType.Name = "m_TransType";
            // 
            // m_Setting
            // 
            resources.ApplyResources(this.m_Setting, "m_Setting");
            this.m_Setting.Name = "m_Setting";
            this.m_Setting.Click += new System.EventHandler(this.m_Setting_Click);
            // 
            // m_Inhibit
            // 
            this.m_Inhibit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_Inhibit, "m_Inhibit");
            this.m_Inhibit.Name = "m_Inhibit";
            // 
            // m_Event
            // 
            this.m_Event.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_Event, "m_Event");
            this.m_Event.Name = "m_Event";
            // 
            // m_Enabled
            // 
            resources.ApplyResources(this.m_Enabled, "m_Enabled");
            this.m_Enabled.Name = "m_Enabled";
            this.m_Enabled.CheckedChanged += new System.EventHandler(this.m_Enabled_CheckedChanged);
            // 
            // m_NumOfObjects
            // 
            resources.ApplyResources(this.m_NumOfObjects, "m_NumOfObjects");
            this.m_NumOfObjects.Name = "m_NumOfObjects";
            this.m_NumOfObjects.ValueChanged += new System.EventHandler(this.m_NumOfObjects_ValueChanged);
            // 
            // PDOSettingPanel
            // 
            this.Controls.Add(this.m_NumObjectLabel);
            this.Controls.Add(this.m_NumOfObjects);
            this.Controls.Add(this.m_Enabled);
            this.Controls.Add(this.m_Event);
            this.Controls.Add(label2);
            this.Controls.Add(this.m_Setting);
            this.Controls.Add(this.m_Inhibit);
            this.Controls.Add(this.m_TransType);
            this.Controls.Add(this.m_InhibitTimeLbl);
            this.Controls.Add(label1);
            this.Name = "PDOSettingPanel";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.m_NumOfObjects)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
