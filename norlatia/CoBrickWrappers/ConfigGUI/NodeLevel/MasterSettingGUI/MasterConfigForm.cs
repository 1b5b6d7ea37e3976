using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI
{
	public class MasterConfigForm : Form
	{
		private TabPage m_ObjectConfig;
		protected TabPage m_MasterConfig;
		private TabPage m_ErrorConfig;
		private Button m_OK;
		private Button m_Cancel;
		private MasterHBPanel m_MasterHB;
		protected NMTSettingPanel m_MasterConfigPanel;
		private CheckedListBox m_AttribKindList;
		private CheckedListBox m_AccessKindList;
		private CheckedListBox m_ObjKindList;
		private SplitContainer splitContainer1;
		private Button btnReset;
		private Button m_SearchBtn;
		private TextBox m_Keyword;
		private ObjectListPanel m_ObListPanel;

        private System.ComponentModel.Container components;
        private ConfigMasterHeader ctrlConfigMasterHeader;
        private norlatia.Misc.HelpButton btnHelp;

		protected TabControl m_PropPages;
		protected INodeConfigPanel[] m_Panels;
		private norlatia.CoBrickWrappers.CoBrickNode.ProjectWrapper m_Project;
		private INodeConfigPanel m_PrevPanel;

		public MasterConfigForm()
		{

			InitializeComponent();
			// Slot order must match the tab order in m_PropPages (settings, heartbeat/error,
			// object list), because panels are looked up by SelectedIndex and by tab index 2.
			m_Panels = new INodeConfigPanel[3];
            m_Panels[0] = m_MasterConfigPanel;
			m_Panels[1] = m_MasterHB;
			m_Panels[2] = m_ObListPanel;
		}

		public void Initialize(CoBrickWrappers.CoBrickNode.NodeWrapper pOwner)
		{
			int index;
			for (index = 0; index < m_Panels.Length; index++) {
				m_Panels[index].Initialize(pOwner);
			}

			// The owner's parent must be a ProjectWrapper; otherwise m_Project is null and the
			// next line throws.
			m_Project = pOwner._pParent as norlatia.CoBrickWrappers.CoBrickNode.ProjectWrapper;
			this.ctrlConfigMasterHeader.SetMaster(m_Project._pMaster);

			// Restore behavior is set on every child node before the selected panel is first
			// filled.
			INodeConfigPanel pPanel = m_Panels[m_PropPages.SelectedIndex];
			foreach (norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper pNodeWrapper in m_Project._lstChildren)
				pNodeWrapper.SetRestoreBehaviorToDCF(m_Project._pMaster);
			pPanel.UpdatePanel();
			// Records the shown panel so Selecting can tell when the settings tab is being left.
			m_PrevPanel = pPanel;

            this.btnHelp.SetForm(this);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        //---------------------
        // ↓ タブコントロールの選択タブが変更された場合の処理 
        //---------------------
		private void m_PropPages_Selected(System.Object sender, System.Windows.Forms.TabControlEventArgs e)
		{


			INodeConfigPanel pPanel = m_Panels[m_PropPages.SelectedIndex];
			m_PrevPanel = pPanel;

            // The settings panel is not refreshed on reselect, so edits not yet confirmed stay
            // visible.
            if (pPanel != m_Panels[0])
            {
                if (pPanel == m_ObListPanel)
                {
                    ProgressDlg dlg = null;
                    // Static device info is loaded and the list built inside the progress dialog;
                    // both handlers are attached before ShowDialog so progress reaches it, and
                    // detached when it closes.
                    ProgressDlg.ProcessFunc makeObList = delegate()
                    {
                        m_Project._pMaster._pNodeDevice._pDeviceInformation.LoadFromStaticInfo();
                        pPanel.UpdatePanel();
                    };
                    dlg = new ProgressDlg(makeObList);
                    m_Project._pMaster._pNodeDevice._pDeviceInformation._evtProgressHandler += dlg.DeviceInfoEventHandler;
                    m_ObListPanel._evtObjectListProcEvent += dlg.ObjectListProcEventHandler;
                    dlg.ShowDialog(this);
                    m_Project._pMaster._pNodeDevice._pDeviceInformation._evtProgressHandler -= dlg.DeviceInfoEventHandler;
                    m_ObListPanel._evtObjectListProcEvent -= dlg.ObjectListProcEventHandler;
                    dlg.Dispose();
                }
                else
                {
                    pPanel.UpdatePanel();
                }
            }

        }

		private void m_PropPages_Selecting(System.Object sender, System.Windows.Forms.TabControlCancelEventArgs e)
		{
			// Only entering the object list tab asks to continue and checks the settings; moving
			// to tab 1 checks nothing.
			if (e.TabPageIndex == 2) {
				if (DialogResult.No == norlatia.Misc.Utility.ShowQueryContinueMessage(this, norlatia.Misc.Messages.ERMSG_NODE_CFG_ADV_TAG)) {
					e.Cancel = true;
					return;
				}

				INodeConfigPanel pPanel = m_Panels[e.TabPageIndex];
				if (m_PrevPanel != pPanel) {
					if (m_PrevPanel == m_Panels[0]) {
						try {
							m_Panels[0].ConfirmChange();
						} catch (Exception ex) {
							norlatia.Misc.Utility.ShowErrorMessage(this, ex.Message);
							e.Cancel = true;
							return;
						}
					}
					m_PrevPanel = pPanel;
				}
			}
		}

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterConfigForm));
            this.m_AttribKindList = new System.Windows.Forms.CheckedListBox();
            this.m_AccessKindList = new System.Windows.Forms.CheckedListBox();
            this.m_ObjKindList = new System.Windows.Forms.CheckedListBox();
            System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_SearchBtn = new System.Windows.Forms.Button();
            this.m_Keyword = new System.Windows.Forms.TextBox();
            this.m_PropPages = new System.Windows.Forms.TabControl();
            this.m_MasterConfig = new System.Windows.Forms.TabPage();
            this.m_MasterConfigPanel = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI.NMTSettingPanel();
            this.m_ErrorConfig = new System.Windows.Forms.TabPage();
            this.m_MasterHB = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI.MasterHBPanel();
            this.m_ObjectConfig = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnReset = new System.Windows.Forms.Button();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_ObListPanel = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.ObjectListPanel();
            this.m_OK = new System.Windows.Forms.Button();
            this.m_Cancel = new System.Windows.Forms.Button();
            this.ctrlConfigMasterHeader = new ConfigMasterHeader();
            this.btnHelp = new norlatia.Misc.HelpButton();
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            this.m_PropPages.SuspendLayout();
            this.m_MasterConfig.SuspendLayout();
            this.m_ErrorConfig.SuspendLayout();
            this.m_ObjectConfig.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_AttribKindList
            // 
            resources.ApplyResources(this.m_AttribKindList, "m_AttribKindList");
            this.m_AttribKindList.CheckOnClick = true;
            this.m_AttribKindList.Name = "m_AttribKindList";
            // 
            // m_AccessKindList
            // 
            resources.ApplyResources(this.m_AccessKindList, "m_AccessKindList");
            this.m_AccessKindList.CheckOnClick = true;
            this.m_AccessKindList.Name = "m_AccessKindList";
            // 
            // m_ObjKindList
            // 
            resources.ApplyResources(this.m_ObjKindList, "m_ObjKindList");
            this.m_ObjKindList.CheckOnClick = true;
            this.m_ObjKindList.Name = "m_ObjKindList";
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(this.m_AttribKindList);
            groupBox3.Controls.Add(this.m_AccessKindList);
            groupBox3.Controls.Add(this.m_ObjKindList);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // m_SearchBtn
            // 
            resources.ApplyResources(this.m_SearchBtn, "m_SearchBtn");
            this.m_SearchBtn.Name = "m_SearchBtn";
            // 
            // m_Keyword
            // 
            resources.ApplyResources(this.m_Keyword, "m_Keyword");
            this.m_Keyword.Name = "m_Keyword";
            // 
            // m_PropPages
            // 
            resources.ApplyResources(this.m_PropPages, "m_PropPages");
            this.m_PropPages.Controls.Add(this.m_MasterConfig);
            this.m_PropPages.Controls.Add(this.m_ErrorConfig);
            this.m_PropPages.Controls.Add(this.m_ObjectConfig);
            this.m_PropPages.Name = "m_PropPages";
            this.m_PropPages.SelectedIndex = 0;
            this.m_PropPages.Selected += new System.Windows.Forms.TabControlEventHandler(this.m_PropPages_Selected);
            this.m_PropPages.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.m_PropPages_Selecting);
            // 
            // m_MasterConfig
            // 
            resources.ApplyResources(this.m_MasterConfig, "m_MasterConfig");
            this.m_MasterConfig.Controls.Add(this.m_MasterConfigPanel);
            this.m_MasterConfig.Name = "m_MasterConfig";
            this.m_MasterConfig.UseVisualStyleBackColor = true;
            // 
            // m_MasterConfigPanel
            // 
            resources.ApplyResources(this.m_MasterConfigPanel, "m_MasterConfigPanel");
            this.m_MasterConfigPanel.Name = "m_MasterConfigPanel";
            // 
            // m_ErrorConfig
            // 
            resources.ApplyResources(this.m_ErrorConfig, "m_ErrorConfig");
            this.m_ErrorConfig.Controls.Add(this.m_MasterHB);
            this.m_ErrorConfig.Name = "m_ErrorConfig";
            this.m_ErrorConfig.UseVisualStyleBackColor = true;
            // 
            // m_MasterHB
            // 
            resources.ApplyResources(this.m_MasterHB, "m_MasterHB");
            this.m_MasterHB.Name = "m_MasterHB";
            // 
            // m_ObjectConfig
            // 
            resources.ApplyResources(this.m_ObjectConfig, "m_ObjectConfig");
            this.m_ObjectConfig.Controls.Add(this.splitContainer1);
            this.m_ObjectConfig.Name = "m_ObjectConfig";
            this.m_ObjectConfig.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.btnReset);
            this.splitContainer1.Panel1.Controls.Add(groupBox3);
            this.splitContainer1.Panel1.Controls.Add(groupBox2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_ObListPanel);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(this.m_SearchBtn);
            groupBox2.Controls.Add(this.m_Keyword);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // m_ObListPanel
            // 
            resources.ApplyResources(this.m_ObListPanel, "m_ObListPanel");
            this.m_ObListPanel.ForMasterConfiguration = true;
            this.m_ObListPanel.AccessKindList = this.m_AccessKindList;
            this.m_ObListPanel.AttribKindList = this.m_AttribKindList;
            this.m_ObListPanel.DefaultButton = null;
            this.m_ObListPanel.KeywordTextBox = this.m_Keyword;
            this.m_ObListPanel.Name = "m_ObListPanel";
            this.m_ObListPanel.ObjKindList = this.m_ObjKindList;
            this.m_ObListPanel.OnlyMappedObjects = false;
            this.m_ObListPanel.ResetButton = this.btnReset;
            this.m_ObListPanel.SearchButton = this.m_SearchBtn;
            // 
            // m_OK
            // 
            resources.ApplyResources(this.m_OK, "m_OK");
            this.m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_OK.Name = "m_OK";
            // 
            // m_Cancel
            // 
            resources.ApplyResources(this.m_Cancel, "m_Cancel");
            this.m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Cancel.Name = "m_Cancel";
            // 
            // ctrlConfigMasterHeader
            // 
            this.ctrlConfigMasterHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.ctrlConfigMasterHeader, "ctrlConfigMasterHeader");
            this.ctrlConfigMasterHeader.Name = "ctrlConfigMasterHeader";
            this.ctrlConfigMasterHeader.TabStop = false;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // MasterConfigForm
            // 
            this.AcceptButton = this.m_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.m_Cancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.ctrlConfigMasterHeader);
            this.Controls.Add(this.m_Cancel);
            this.Controls.Add(this.m_OK);
            this.Controls.Add(this.m_PropPages);
            this.Name = "MasterConfigForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MasterNodeConfig_FormClosing);
            groupBox3.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            this.m_PropPages.ResumeLayout(false);
            this.m_MasterConfig.ResumeLayout(false);
            this.m_ErrorConfig.ResumeLayout(false);
            this.m_ObjectConfig.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void MasterNodeConfig_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Other close reasons, such as Windows shutdown, close without checking.
            if (e.CloseReason == CloseReason.UserClosing ||
                 e.CloseReason == CloseReason.None)
            {
                if (this.DialogResult == DialogResult.OK)
                {
                    Cursor preCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;

                    // The settings panel (first slot) is confirmed whatever tab is selected,
                    // so values typed there and not yet applied are kept.
                    INodeConfigPanel pPanel = m_Panels[0];

                    if (pPanel is NMTSettingPanel)
                    {
                        try
                        {
                            // A false result keeps the dialog open.
                            e.Cancel = !((NMTSettingPanel)pPanel).ConfirmChange();
                        }
                        catch (Exception ex)
                        {
                            // Restore the cursor before the modal error message.
                            Cursor.Current = preCursor;
                            norlatia.Misc.Utility.ShowErrorMessage(this, ex.Message);
                            e.Cancel = true;
                        }
                    }

                }
            }

        }

    } //--- End of Class

}
