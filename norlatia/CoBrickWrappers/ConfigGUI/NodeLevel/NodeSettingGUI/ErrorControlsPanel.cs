/*
 * Lets the user choose heartbeat or node guarding as a node's error-control method, each edited in
 * its own sub-panel. Initialize must run first: it stores the node and its project, calls the
 * project's CalculateErrCtrl, and enables only the methods the node supports. UpdatePanel then
 * mirrors the node's current method into the radio buttons and sub-panels, and ConfirmChange
 * writes the selected sub-panel's edits. The m_Update flag is raised around each programmatic
 * change of the buttons, so the CheckedChanged handlers react only to the user.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    public class ErrorControlsPanel : System.Windows.Forms.UserControl, INodeConfigPanel
    {
        /// <summary>
        /// Interface for Heart-Beat and Node Guarding Panels
        /// </summary>
        public interface ErrorControlPanel
        {
            bool UpdatePanel();
            void ConfirmChange();
            /// <summary>
            /// True when the sub-panel holds unconfirmed edits; the switch handlers use it to
            /// decide whether to ask before switching.
            /// </summary>
            bool _bChanged { get;}
        }

        private NodeGuardingPanel m_NodeGuardPanel;
        private HeartBeatPanel m_HBPanel;
        private System.Windows.Forms.RadioButton m_HBBtn;
        private System.Windows.Forms.RadioButton m_NGBtn;
        private ProjectWrapper m_Project;
        private NodeWrapper m_Owner;

        /// <summary>
        /// Starts true, so button events raised before the first UpdatePanel completes are ignored.
        /// </summary>
        private bool m_Update=true;

        public ErrorControlsPanel()
        {
            InitializeComponent();
        }

        public bool UpdatePanel()
        {
            m_Update=true;

            // Heartbeat wins when the node uses it; otherwise node guarding is checked only if the
            // node has it, and with neither, both buttons end unchecked. Each chained assignment
            // gives the button and the panel visibility the same value.
            if(m_Owner._bUseHeartBeat)
            {
                m_HBBtn.Checked=true;
                m_NGBtn.Checked=m_NodeGuardPanel.Visible=false;

                if(!m_HBPanel.UpdatePanel())
                    return false;
            }
            else
            {
                
                m_HBBtn.Checked=m_HBPanel.Visible=false;

                if(m_Owner._bHasNodeGuarding)
                {
                    m_NGBtn.Checked=m_NodeGuardPanel.Visible=true;

                    if(!m_NodeGuardPanel.UpdatePanel())
                        return false;
                }
                else
                {
                    m_NGBtn.Checked=false;
                }
            }
            
            m_Update=false;
            return true;
        }

        /// <summary>
        /// Pushes the edits of whichever method is selected into the node. Returns false if a COM
        /// error occurs while writing.
        /// </summary>
        public bool ConfirmChange()
        {
            try
            {
                // Only the selected method's sub-panel is written, and only if the node supports
                // that method. Exceptions other than COMException reach the caller.
                if(m_HBBtn.Checked)
                {
                    if(m_Owner._bHasHeartBeat)
                        m_HBPanel.ConfirmChange();
                }
                else if(m_Owner._bHasNodeGuarding)
                    m_NodeGuardPanel.ConfirmChange();
            }
            catch(COMException)
            {
                return false;
			}
            return true;
        }

        public void Initialize(NodeWrapper pOwner)
        {
            m_Project=pOwner._pParent as ProjectWrapper;
            m_Owner=pOwner;

            // Runs before the node's _bHasNodeGuarding and _bHasHeartBeat are read below.
            m_Project.CalculateErrCtrl();

            // An unsupported method gets a disabled button and a hidden panel, so the user cannot
            // switch to it.
            if(m_Owner._bHasNodeGuarding)
            {
                m_NGBtn.Enabled=true;
                m_NodeGuardPanel.Visible=true;
                m_NodeGuardPanel.Initialize(pOwner);
            }
            else
            {
                m_NodeGuardPanel.Visible=false;
                m_NGBtn.Enabled=false;
            }

            if(m_Owner._bHasHeartBeat)
            {
                m_HBBtn.Enabled=true;
                m_HBPanel.Visible=true;
                m_HBPanel.Initialize(pOwner);
            }
            else
            {
                m_HBPanel.Visible=false;
                m_HBBtn.Enabled=false;
            }
        }

        private bool GetConfirmBeforeChange()
        {
            // True unless the user answers No.
            return  !((DialogResult.No ==Utility.ShowQueryContinueMessage(this,Messages.SLAVE_NODEGUARD_HEARTERMSG_BEAT_SWITCHING)));
        }

        #region Events
        private void m_HBBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            // Acts only when the user checks this button. Because both buttons share a group box,
            // checking one unchecks the other and raises both handlers.
            if(m_HBBtn.Checked && !m_Update)
            {
                if(m_NodeGuardPanel._bChanged && !GetConfirmBeforeChange())
                {
                    // The user kept the node-guarding edits. The selection is put back with
                    // m_Update raised, so neither handler runs again.
                    m_Update=true;
                    m_HBBtn.Checked=false;
                    m_NGBtn.Checked=true;
                    m_Update=false;
                }
                else
                {
                    m_HBPanel.Visible=true;
                    m_NodeGuardPanel.Visible=false;

                    try
                    {
                        // Any failure while switching the setup to heartbeat returns the selection
                        // to node guarding and shows the exception's message.
                        m_HBPanel.FlipFromNGtoHB();
                    }
                    catch(Exception ex)
                    {
                        m_Update=true;
                        m_HBBtn.Checked=false;
                        m_NGBtn.Checked=true;
                        m_Update=false;
                        Utility.ShowErrorMessage(this,ex.Message);
                    }
                }
            }
        }

        private void m_NGBtn_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mirrors the heartbeat handler. It asks before dropping heartbeat edits, then
            // switches the setup to node guarding, and puts heartbeat back on refusal or on any
            // exception.
            if(m_NGBtn.Checked && !m_Update)
            {
                if(m_HBPanel._bChanged && !GetConfirmBeforeChange())
                {
                    m_Update=true;
                    m_HBBtn.Checked=true;
                    m_NGBtn.Checked=false;
                    m_Update=false;
                }
                else
                {
                    m_HBPanel.Visible=false;
                    m_NodeGuardPanel.Visible=true;


                    try
                    {
                        m_NodeGuardPanel.FlipFromHBtoNG();
                    }
                    catch(Exception ex)
                    {
                        m_Update=true;
                        m_HBBtn.Checked=true;
                        m_NGBtn.Checked=false;
                        m_Update=false;
                        Utility.ShowErrorMessage(this,ex.Message);
                    }

                }
            }
        }
        #endregion

        #region Windows Shit
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox groupBox1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorControlsPanel));
            this.m_NGBtn = new System.Windows.Forms.RadioButton();
            this.m_HBBtn = new System.Windows.Forms.RadioButton();
            this.m_NodeGuardPanel = new NodeGuardingPanel();
            this.m_HBPanel = new HeartBeatPanel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.m_NGBtn);
            groupBox1.Controls.Add(this.m_HBBtn);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // m_NGBtn
            // 
            resources.ApplyResources(this.m_NGBtn, "m_NGBtn");
            this.m_NGBtn.Name = "m_NGBtn";
            this.m_NGBtn.CheckedChanged += new System.EventHandler(this.m_NGBtn_CheckedChanged);
            // 
            // m_HBBtn
            // 
            resources.ApplyResources(this.m_HBBtn, "m_HBBtn");
            this.m_HBBtn.Name = "m_HBBtn";
            this.m_HBBtn.CheckedChanged += new System.EventHandler(this.m_HBBtn_CheckedChanged);
            // 
            // m_NodeGuardPanel
            // 
            resources.ApplyResources(this.m_NodeGuardPanel, "m_NodeGuardPanel");
            this.m_NodeGuardPanel.Name = "m_NodeGuardPanel";
            // 
            // m_HBPanel
            // 
            resources.ApplyResources(this.m_HBPanel, "m_HBPanel");
            this.m_HBPanel.Name = "m_HBPanel";
            // 
            // ErrorControlsPanel
            // 
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.m_NodeGuardPanel);
            this.Controls.Add(this.m_HBPanel);

            this.Name = "ErrorService";
            resources.ApplyResources(this, "$this");
            groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
