namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    partial class ParametersPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
          this.components = new System.ComponentModel.Container ();
          System.Windows.Forms.Label label1;
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager ( typeof ( ParametersPanel ) );
          this.splitContainer2 = new System.Windows.Forms.SplitContainer ();
          this.splitContainer3 = new System.Windows.Forms.SplitContainer ();
          this.ctrlObjectList = new ObjectListPanel ();
          this.m_Keyword = new System.Windows.Forms.TextBox ();
          this.m_ObjKindList = new System.Windows.Forms.CheckedListBox ();
          this.m_SearchBtn = new System.Windows.Forms.Button ();
          this.splitContainer1 = new System.Windows.Forms.SplitContainer ();
          this.m_PIView = new System.Windows.Forms.TreeView ();
          this.m_AddObjectButton = new System.Windows.Forms.Button ();
          this.m_RemoveObjectButton = new System.Windows.Forms.Button ();
          this.tbSettingPages = new System.Windows.Forms.TabControl ();
          this.tbpNode = new System.Windows.Forms.TabPage ();
          this.m_pnlNodeSetting = new NodeSettingPanel ();
          this.tbpNoSetting = new System.Windows.Forms.TabPage ();
          this.m_pnlNoSetting = new InOutSettingPanel ();
          this.tbpPDO = new System.Windows.Forms.TabPage ();
          this.m_pnlPdoSetting = new PDOSettingPanel ();
          this.tbpMappedObject = new System.Windows.Forms.TabPage ();
          this.m_SettingPanel = new System.Windows.Forms.Panel ();
          this.m_pnlMappedObj = new MappedObjectSettingPanel ();
          label1 = new System.Windows.Forms.Label ();
          System.Windows.Forms.Label label3 = new System.Windows.Forms.Label ();
          System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox ();
          System.Windows.Forms.Label label2 = new System.Windows.Forms.Label ();
          System.Windows.Forms.ImageList imgIcons = new System.Windows.Forms.ImageList ( this.components );
          System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox ();
          this.splitContainer2.Panel1.SuspendLayout ();
          this.splitContainer2.Panel2.SuspendLayout ();
          this.splitContainer2.SuspendLayout ();
          this.splitContainer3.Panel1.SuspendLayout ();
          this.splitContainer3.Panel2.SuspendLayout ();
          this.splitContainer3.SuspendLayout ();
          groupBox2.SuspendLayout ();
          this.splitContainer1.Panel1.SuspendLayout ();
          this.splitContainer1.Panel2.SuspendLayout ();
          this.splitContainer1.SuspendLayout ();
          groupBox1.SuspendLayout ();
          this.tbSettingPages.SuspendLayout ();
          this.tbpNode.SuspendLayout ();
          this.tbpNoSetting.SuspendLayout ();
          this.tbpPDO.SuspendLayout ();
          this.tbpMappedObject.SuspendLayout ();
          this.m_SettingPanel.SuspendLayout ();
          this.SuspendLayout ();
          // 
          // label1
          // 
          resources.ApplyResources ( label1, "label1" );
          label1.Name = "label1";
          // 
          // splitContainer2
          // 
          resources.ApplyResources ( this.splitContainer2, "splitContainer2" );
          this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.splitContainer2.Name = "splitContainer2";
          // 
          // splitContainer2.Panel1
          // 
          resources.ApplyResources ( this.splitContainer2.Panel1, "splitContainer2.Panel1" );
          this.splitContainer2.Panel1.Controls.Add ( this.splitContainer3 );
          this.splitContainer2.Panel2.Controls.Add ( this.splitContainer1 );
          this.splitContainer2.TabStop = false;
          // 
          // splitContainer3
          // 
          resources.ApplyResources ( this.splitContainer3, "splitContainer3" );
          this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
          this.splitContainer3.Name = "splitContainer3";
          this.splitContainer3.TabStop = false;
          // 
          // splitContainer3.Panel1
          // 
          this.splitContainer3.Panel1.Controls.Add ( this.ctrlObjectList );
          this.splitContainer3.Panel1.Controls.Add ( label1 );
          // 
          // splitContainer3.Panel2
          // 
          this.splitContainer3.Panel2.Controls.Add ( label3 );
          this.splitContainer3.Panel2.Controls.Add ( groupBox2 );
          this.splitContainer3.Panel2.Controls.Add ( this.m_ObjKindList );
          // 
          // ctrlObjectList
          // 
          this.ctrlObjectList.AccessKindList = null;
          resources.ApplyResources ( this.ctrlObjectList, "ctrlObjectList" );
          this.ctrlObjectList.AttribKindList = null;
          this.ctrlObjectList.DefaultButton = null;
          this.ctrlObjectList.ForMasterConfiguration = false;
          this.ctrlObjectList.KeywordTextBox = this.m_Keyword;
          this.ctrlObjectList.Name = "ctrlObjectList";
          this.ctrlObjectList.ObjKindList = this.m_ObjKindList;
          this.ctrlObjectList.OnlyMappedObjects = true;
          this.ctrlObjectList.ResetButton = null;
          this.ctrlObjectList.SearchButton = this.m_SearchBtn;
          this.ctrlObjectList.CurrentChanged += new System.EventHandler ( this.m_ObjKindList_SelectedIndexChanged );
          // 
          // m_Keyword
          // 
          resources.ApplyResources ( this.m_Keyword, "m_Keyword" );
          this.m_Keyword.Name = "m_Keyword";
          // 
          // m_ObjKindList
          // 
          resources.ApplyResources ( this.m_ObjKindList, "m_ObjKindList" );
          this.m_ObjKindList.CheckOnClick = true;
          this.m_ObjKindList.Name = "m_ObjKindList";
          this.m_ObjKindList.SelectedIndexChanged += new System.EventHandler ( this.m_ObjKindList_SelectedIndexChanged );
          // 
          // m_SearchBtn
          // 
          resources.ApplyResources ( this.m_SearchBtn, "m_SearchBtn" );
          this.m_SearchBtn.Name = "m_SearchBtn";
          // 
          // label3
          // 
          resources.ApplyResources ( label3, "label3" );
          label3.Name = "label3";
          // 
          // groupBox2
          // 
          groupBox2.Controls.Add ( this.m_SearchBtn );
          groupBox2.Controls.Add ( this.m_Keyword );
          resources.ApplyResources ( groupBox2, "groupBox2" );
          groupBox2.Name = "groupBox2";
          groupBox2.TabStop = false;
          // 
          // splitContainer1
          // 
          resources.ApplyResources ( this.splitContainer1, "splitContainer1" );
          this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
          this.splitContainer1.Name = "splitContainer1";
          this.splitContainer1.TabStop = false;
          // 
          // splitContainer1.Panel1
          // 
          this.splitContainer1.Panel1.Controls.Add ( label2 );
          this.splitContainer1.Panel1.Controls.Add ( this.m_PIView );
          this.splitContainer1.Panel1.Controls.Add ( this.m_AddObjectButton );
          this.splitContainer1.Panel1.Controls.Add ( this.m_RemoveObjectButton );
          // 
          // splitContainer1.Panel2
          // 
          this.splitContainer1.Panel2.Controls.Add ( groupBox1 );
          // 
          // label2
          // 
          resources.ApplyResources ( label2, "label2" );
          label2.Name = "label2";
          // 
          // m_PIView
          // 
          this.m_PIView.AllowDrop = true;
          resources.ApplyResources ( this.m_PIView, "m_PIView" );
          this.m_PIView.HideSelection = false;
          this.m_PIView.ImageList = imgIcons;
          this.m_PIView.Name = "m_PIView";
          this.m_PIView.Nodes.AddRange ( new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject ( "m_PIView.Nodes" ))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject ( "m_PIView.Nodes1" ))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject ( "m_PIView.Nodes2" ))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject ( "m_PIView.Nodes3" )))} );
          this.m_PIView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler ( this.m_PIView_AfterSelect );
          this.m_PIView.KeyDown += new System.Windows.Forms.KeyEventHandler ( this.cANObjectWrapperDataGridView_KeyDown );
          // 
          // imgIcons
          // 
          imgIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject ( "imgIcons.ImageStream" )));
          imgIcons.TransparentColor = System.Drawing.Color.Fuchsia;
          imgIcons.Images.SetKeyName ( 0, "module.bmp" );
          imgIcons.Images.SetKeyName ( 1, "PLUS.BMP" );
          imgIcons.Images.SetKeyName ( 2, "terminal.bmp" );
          // 
          // m_AddObjectButton
          // 
          resources.ApplyResources ( this.m_AddObjectButton, "m_AddObjectButton" );
          this.m_AddObjectButton.Name = "m_AddObjectButton";
          this.m_AddObjectButton.Click += new System.EventHandler ( this.m_AddObjectButton_Click );
          // 
          // m_RemoveObjectButton
          // 
          resources.ApplyResources ( this.m_RemoveObjectButton, "m_RemoveObjectButton" );
          this.m_RemoveObjectButton.Name = "m_RemoveObjectButton";
          this.m_RemoveObjectButton.Click += new System.EventHandler ( this.m_RemoveObjectButton_Click );
          // 
          // groupBox1
          // 
          groupBox1.Controls.Add ( this.tbSettingPages );
          resources.ApplyResources ( groupBox1, "groupBox1" );
          groupBox1.Name = "groupBox1";
          groupBox1.TabStop = false;
          // 
          // tbSettingPages
          // 
          resources.ApplyResources ( this.tbSettingPages, "tbSettingPages" );
          this.tbSettingPages.Controls.Add ( this.tbpNode );
          this.tbSettingPages.Controls.Add ( this.tbpNoSetting );
          this.tbSettingPages.Controls.Add ( this.tbpPDO );
          this.tbSettingPages.Controls.Add ( this.tbpMappedObject );
          this.tbSettingPages.Name = "tbSettingPages";
          this.tbSettingPages.SelectedIndex = 0;
          this.tbSettingPages.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
          // 
          // tbpNode
          // 
          this.tbpNode.Controls.Add ( this.m_pnlNodeSetting );
          resources.ApplyResources ( this.tbpNode, "tbpNode" );
          this.tbpNode.Name = "tbpNode";
          this.tbpNode.UseVisualStyleBackColor = true;
          // 
          // m_pnlNodeSetting
          // 
          this.m_pnlNodeSetting.BackColor = System.Drawing.SystemColors.Control;
          resources.ApplyResources ( this.m_pnlNodeSetting, "m_pnlNodeSetting" );
          this.m_pnlNodeSetting.Name = "m_pnlNodeSetting";
          // 
          // tbpNoSetting
          // 
          this.tbpNoSetting.Controls.Add ( this.m_pnlNoSetting );
          resources.ApplyResources ( this.tbpNoSetting, "tbpNoSetting" );
          this.tbpNoSetting.Name = "tbpNoSetting";
          this.tbpNoSetting.UseVisualStyleBackColor = true;
          // 
          // m_pnlNoSetting
          // 
          resources.ApplyResources ( this.m_pnlNoSetting, "m_pnlNoSetting" );
          this.m_pnlNoSetting.Name = "m_pnlNoSetting";
          // 
          // tbpPDO
          // 
          this.tbpPDO.Controls.Add ( this.m_pnlPdoSetting );
          resources.ApplyResources ( this.tbpPDO, "tbpPDO" );
          this.tbpPDO.Name = "tbpPDO";
          this.tbpPDO.UseVisualStyleBackColor = true;
          // 
          // m_pnlPdoSetting
          // 
          resources.ApplyResources ( this.m_pnlPdoSetting, "m_pnlPdoSetting" );
          this.m_pnlPdoSetting.Name = "m_pnlPdoSetting";
          // 
          // tbpMappedObject
          // 
          this.tbpMappedObject.Controls.Add ( this.m_SettingPanel );
          resources.ApplyResources ( this.tbpMappedObject, "tbpMappedObject" );
          this.tbpMappedObject.Name = "tbpMappedObject";
          this.tbpMappedObject.UseVisualStyleBackColor = true;
          // 
          // m_SettingPanel
          // 
          this.m_SettingPanel.Controls.Add ( this.m_pnlMappedObj );
          resources.ApplyResources ( this.m_SettingPanel, "m_SettingPanel" );
          this.m_SettingPanel.Name = "m_SettingPanel";
          // 
          // m_pnlMappedObj
          // 
          resources.ApplyResources ( this.m_pnlMappedObj, "m_pnlMappedObj" );
          this.m_pnlMappedObj.Name = "m_pnlMappedObj";
          // 
          // ParametersPanel
          // 
          this.AllowDrop = true;
          resources.ApplyResources ( this, "$this" );
          this.Controls.Add ( this.splitContainer2 );
          this.Name = "ParametersPanel";
          this.splitContainer2.Panel1.ResumeLayout ( false );
          this.splitContainer2.Panel2.ResumeLayout ( false );
          this.splitContainer2.ResumeLayout ( false );
          this.splitContainer3.Panel1.ResumeLayout ( false );
          this.splitContainer3.Panel1.PerformLayout ();
          this.splitContainer3.Panel2.ResumeLayout ( false );
          this.splitContainer3.Panel2.PerformLayout ();
          this.splitContainer3.ResumeLayout ( false );
          groupBox2.ResumeLayout ( false );
          groupBox2.PerformLayout ();
          this.splitContainer1.Panel1.ResumeLayout ( false );
          this.splitContainer1.Panel1.PerformLayout ();
          this.splitContainer1.Panel2.ResumeLayout ( false );
          this.splitContainer1.ResumeLayout ( false );
          groupBox1.ResumeLayout ( false );
          this.tbSettingPages.ResumeLayout ( false );
          this.tbpNode.ResumeLayout ( false );
          this.tbpNoSetting.ResumeLayout ( false );
          this.tbpPDO.ResumeLayout ( false );
          this.tbpMappedObject.ResumeLayout ( false );
          this.m_SettingPanel.ResumeLayout ( false );
          this.ResumeLayout ( false );

        }

        #endregion

        private System.Windows.Forms.Panel m_SettingPanel;
        private System.Windows.Forms.TreeView m_PIView;
        private System.Windows.Forms.Button m_AddObjectButton;
        private System.Windows.Forms.Button m_RemoveObjectButton;
        private NodeSettingPanel m_pnlNodeSetting;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private PDOSettingPanel m_pnlPdoSetting;
        private MappedObjectSettingPanel m_pnlMappedObj;
        private InOutSettingPanel m_pnlNoSetting;
        private System.Windows.Forms.TabControl tbSettingPages;
        private System.Windows.Forms.TabPage tbpNoSetting;
        private System.Windows.Forms.TabPage tbpNode;
        private System.Windows.Forms.TabPage tbpPDO;
        private System.Windows.Forms.TabPage tbpMappedObject;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.CheckedListBox m_ObjKindList;
        private System.Windows.Forms.Button m_SearchBtn;
        private System.Windows.Forms.TextBox m_Keyword;
        private ObjectListPanel ctrlObjectList;
    }
}
