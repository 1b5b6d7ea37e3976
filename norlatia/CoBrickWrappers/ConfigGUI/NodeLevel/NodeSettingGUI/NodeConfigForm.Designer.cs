using System.Windows.Forms;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    partial class NodeConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private TabControl m_PropPages;
        private TabPage m_IOConfig;
        private TabPage m_ErrorConfig;
        private TabPage m_ObjectConfig;
        private ParametersPanel m_IOConfPanel;
        private ObjectListPanel m_ObListPanel;
        private ErrorControlsPanel m_ErrorPanel;
        private SplitContainer splitContainer1;
        private CoBrickWrappers.ConfigGUI.MainWindow.NodeInfoPanel m_HeaderPanel;
        private Button m_OK;
        private CheckedListBox m_AttribKindList;
        private CheckedListBox m_AccessKindList;
        private CheckedListBox m_ObjKindList;
        private Button m_SearchBtn;
        private TextBox m_Keyword;
        private Button btnReset;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.GroupBox groupBox1;
            System.Windows.Forms.Button m_Cancel;
            System.Windows.Forms.GroupBox groupBox2;
            System.Windows.Forms.GroupBox groupBox3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NodeConfigForm));
            this.m_HeaderPanel = new CoBrickWrappers.ConfigGUI.MainWindow.NodeInfoPanel();
            this.m_SearchBtn = new System.Windows.Forms.Button();
            this.m_Keyword = new System.Windows.Forms.TextBox();
            this.m_AttribKindList = new System.Windows.Forms.CheckedListBox();
            this.m_AccessKindList = new System.Windows.Forms.CheckedListBox();
            this.m_ObjKindList = new System.Windows.Forms.CheckedListBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            m_OK = new System.Windows.Forms.Button();
            m_Cancel = new System.Windows.Forms.Button();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_PropPages = new System.Windows.Forms.TabControl();
            this.m_IOConfig = new System.Windows.Forms.TabPage();
            this.m_IOConfPanel = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI.ParametersPanel();
            this.m_ErrorConfig = new System.Windows.Forms.TabPage();
            this.m_ErrorPanel = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI.ErrorControlsPanel();
            this.m_ObjectConfig = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.btnReset = new System.Windows.Forms.Button();
            this.m_ObListPanel = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.ObjectListPanel();
            this.btnHelp = new norlatia.Misc.HelpButton();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            this.m_PropPages.SuspendLayout();
            this.m_IOConfig.SuspendLayout();
            this.m_ErrorConfig.SuspendLayout();
            this.m_ObjectConfig.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.m_HeaderPanel);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // m_HeaderPanel
            // 
            resources.ApplyResources(this.m_HeaderPanel, "m_HeaderPanel");
            this.m_HeaderPanel.Name = "m_HeaderPanel";
            this.m_HeaderPanel.TabStop = false;
            // 
            // m_Cancel
            // 
            resources.ApplyResources(m_Cancel, "m_Cancel");
            m_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            m_Cancel.Name = "m_Cancel";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.m_SearchBtn);
            groupBox2.Controls.Add(this.m_Keyword);
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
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
            // groupBox3
            // 
            groupBox3.Controls.Add(this.m_AttribKindList);
            groupBox3.Controls.Add(this.m_AccessKindList);
            groupBox3.Controls.Add(this.m_ObjKindList);
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // m_AttribKindList
            // 
            this.m_AttribKindList.CheckOnClick = true;
            resources.ApplyResources(this.m_AttribKindList, "m_AttribKindList");
            this.m_AttribKindList.Name = "m_AttribKindList";
            // 
            // m_AccessKindList
            // 
            this.m_AccessKindList.CheckOnClick = true;
            resources.ApplyResources(this.m_AccessKindList, "m_AccessKindList");
            this.m_AccessKindList.Name = "m_AccessKindList";
            // 
            // m_ObjKindList
            // 
            this.m_ObjKindList.CheckOnClick = true;
            resources.ApplyResources(this.m_ObjKindList, "m_ObjKindList");
            this.m_ObjKindList.Name = "m_ObjKindList";
            // 
            // m_OK
            // 
            resources.ApplyResources(m_OK, "m_OK");
            m_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            m_OK.Name = "m_OK";
            // 
            // m_PropPages
            // 
            resources.ApplyResources(this.m_PropPages, "m_PropPages");
            this.m_PropPages.Controls.Add(this.m_IOConfig);
            this.m_PropPages.Controls.Add(this.m_ErrorConfig);
            this.m_PropPages.Controls.Add(this.m_ObjectConfig);
            this.m_PropPages.Name = "m_PropPages";
            this.m_PropPages.SelectedIndex = 0;
            this.m_PropPages.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.m_PropPages_Selecting);
            this.m_PropPages.Selected += new System.Windows.Forms.TabControlEventHandler(this.m_PropPages_Selected);
            // 
            // m_IOConfig
            // 
            this.m_IOConfig.Controls.Add(this.m_IOConfPanel);
            resources.ApplyResources(this.m_IOConfig, "m_IOConfig");
            this.m_IOConfig.Name = "m_IOConfig";
            this.m_IOConfig.UseVisualStyleBackColor = true;
            // 
            // m_IOConfPanel
            // 
            this.m_IOConfPanel._DefaultButton = m_OK;
            this.m_IOConfPanel.AllowDrop = true;
            resources.ApplyResources(this.m_IOConfPanel, "m_IOConfPanel");
            this.m_IOConfPanel.Name = "m_IOConfPanel";
            // 
            // m_ErrorConfig
            // 
            this.m_ErrorConfig.Controls.Add(this.m_ErrorPanel);
            resources.ApplyResources(this.m_ErrorConfig, "m_ErrorConfig");
            this.m_ErrorConfig.Name = "m_ErrorConfig";
            this.m_ErrorConfig.UseVisualStyleBackColor = true;
            // 
            // m_ErrorPanel
            // 
            resources.ApplyResources(this.m_ErrorPanel, "m_ErrorPanel");
            this.m_ErrorPanel.Name = "m_ErrorPanel";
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
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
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
            this.splitContainer1.TabStop = false;
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            // 
            // m_ObListPanel
            // 
            this.m_ObListPanel.AccessKindList = this.m_AccessKindList;
            this.m_ObListPanel.AttribKindList = this.m_AttribKindList;
            resources.ApplyResources(this.m_ObListPanel, "m_ObListPanel");
            this.m_ObListPanel.DefaultButton = m_OK;
            this.m_ObListPanel.ForMasterConfiguration = false;
            this.m_ObListPanel.KeywordTextBox = this.m_Keyword;
            this.m_ObListPanel.Name = "m_ObListPanel";
            this.m_ObListPanel.ObjKindList = this.m_ObjKindList;
            this.m_ObListPanel.OnlyMappedObjects = false;
            this.m_ObListPanel.ResetButton = this.btnReset;
            this.m_ObListPanel.SearchButton = this.m_SearchBtn;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // NodeConfigForm
            // 
            this.AcceptButton = m_OK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = m_Cancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(m_Cancel);
            this.Controls.Add(m_OK);
            this.Controls.Add(this.m_PropPages);
            this.Controls.Add(groupBox1);
            this.Name = "NodeConfigForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.NodeConfigForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NodeConfig_FormClosing);
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            this.m_PropPages.ResumeLayout(false);
            this.m_IOConfig.ResumeLayout(false);
            this.m_ErrorConfig.ResumeLayout(false);
            this.m_ObjectConfig.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private INodeConfigPanel[] m_Panels;
        private CoBrickWrappers.CoBrickNode.NodeWrapper m_Owner;
        private int m_iPreviousIndex;
        private norlatia.Misc.HelpButton btnHelp;
    }
}
