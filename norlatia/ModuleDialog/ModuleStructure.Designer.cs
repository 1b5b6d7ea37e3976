namespace ModuleDialog
{
    partial class ModuleStructure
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleStructure));
            System.Windows.Forms.SplitContainer splitContainer1;
            System.Windows.Forms.LinkLabel lnkCollapseAll;
            System.Windows.Forms.LinkLabel lnkExpandAll;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label16;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.Label label10;
            System.Windows.Forms.Label label11;
            System.Windows.Forms.GroupBox groupBox1;
            this.trModules = new System.Windows.Forms.TreeView();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.btnAddModule = new System.Windows.Forms.Button();
            this.btnDeleteModule = new System.Windows.Forms.Button();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.chkSortObjects = new System.Windows.Forms.CheckBox();
            this.pnlModuleView = new ModuleView();
            this.tblLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.btnAIN = new System.Windows.Forms.Button();
            this.btnAOUT = new System.Windows.Forms.Button();
            this.m_DINlength = new System.Windows.Forms.Label();
            this.m_DOUTlength = new System.Windows.Forms.Label();
            this.m_AINlength = new System.Windows.Forms.Label();
            this.m_AOUTlength = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.label26 = new System.Windows.Forms.Label();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.btnDIN = new System.Windows.Forms.Button();
            this.btnDOUT = new System.Windows.Forms.Button();
            this.btnMoveForward = new System.Windows.Forms.Button();
            this.chkDigitalGlobal = new System.Windows.Forms.CheckBox();
            this.btnMoveBackward = new System.Windows.Forms.Button();
            this.chkAnalogGlobal = new System.Windows.Forms.CheckBox();
            this.ctrlNodeInfoPanel = new norlatia.CoBrickWrappers.ConfigGUI.MainWindow.NodeInfoPanel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnMore = new System.Windows.Forms.Button();
            this.imgIcons = new System.Windows.Forms.ImageList(this.components);
            this.binPDO_DIN = new System.Windows.Forms.BindingSource(this.components);
            this.binPDO_DOUT = new System.Windows.Forms.BindingSource(this.components);
            this.binPDO_AIN = new System.Windows.Forms.BindingSource(this.components);
            this.binPDO_AOUT = new System.Windows.Forms.BindingSource(this.components);
            this.btnHelp = new norlatia.Misc.HelpButton();
            label1 = new System.Windows.Forms.Label();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            lnkCollapseAll = new System.Windows.Forms.LinkLabel();
            lnkExpandAll = new System.Windows.Forms.LinkLabel();
            label2 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            groupBox1 = new System.Windows.Forms.GroupBox();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.tblLayoutPanel.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_DIN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_DOUT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_AIN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_AOUT)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(splitContainer1, "splitContainer1");
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(lnkCollapseAll);
            splitContainer1.Panel1.Controls.Add(lnkExpandAll);
            splitContainer1.Panel1.Controls.Add(this.trModules);
            splitContainer1.Panel1.Controls.Add(label1);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(splitContainer1.Panel2, "splitContainer1.Panel2");
            splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            splitContainer1.TabStop = false;
            // 
            // lnkCollapseAll
            // 
            resources.ApplyResources(lnkCollapseAll, "lnkCollapseAll");
            lnkCollapseAll.Name = "lnkCollapseAll";
            lnkCollapseAll.TabStop = true;
            lnkCollapseAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkCollapseAll_LinkClicked);
            // 
            // lnkExpandAll
            // 
            resources.ApplyResources(lnkExpandAll, "lnkExpandAll");
            lnkExpandAll.Name = "lnkExpandAll";
            lnkExpandAll.TabStop = true;
            lnkExpandAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkExpandAll_LinkClicked);
            // 
            // trModules
            // 
            resources.ApplyResources(this.trModules, "trModules");
            this.trModules.HideSelection = false;
            this.trModules.HotTracking = true;
            this.trModules.Name = "trModules";
            this.trModules.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes3"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes4"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes5"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("trModules.Nodes6")))});
            this.trModules.DoubleClick += new System.EventHandler(this.trModules_DoubleClick);
            this.trModules.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.trModules_ItemDrag);
            // 
            // splitContainer3
            // 
            resources.ApplyResources(this.splitContainer3, "splitContainer3");
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.btnAddModule);
            this.splitContainer3.Panel1.Controls.Add(this.btnDeleteModule);
            // 
            // splitContainer3.Panel2
            // 
            resources.ApplyResources(this.splitContainer3.Panel2, "splitContainer3.Panel2");
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer3.TabStop = false;
            // 
            // btnAddModule
            // 
            resources.ApplyResources(this.btnAddModule, "btnAddModule");
            this.btnAddModule.Name = "btnAddModule";
            this.btnAddModule.UseVisualStyleBackColor = true;
            this.btnAddModule.Click += new System.EventHandler(this.btnAddModule_Click);
            // 
            // btnDeleteModule
            // 
            resources.ApplyResources(this.btnDeleteModule, "btnDeleteModule");
            this.btnDeleteModule.Name = "btnDeleteModule";
            this.btnDeleteModule.UseVisualStyleBackColor = true;
            this.btnDeleteModule.Click += new System.EventHandler(this.btnDeleteModule_Click);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.MinimumSize = new System.Drawing.Size(524, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(label2);
            this.splitContainer2.Panel1.Controls.Add(this.chkSortObjects);
            this.splitContainer2.Panel1.Controls.Add(this.pnlModuleView);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tblLayoutPanel);
            this.splitContainer2.Panel2.Controls.Add(this.btnMoveForward);
            this.splitContainer2.Panel2.Controls.Add(this.chkDigitalGlobal);
            this.splitContainer2.Panel2.Controls.Add(this.btnMoveBackward);
            this.splitContainer2.Panel2.Controls.Add(this.chkAnalogGlobal);
            this.splitContainer2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // chkSortObjects
            // 
            resources.ApplyResources(this.chkSortObjects, "chkSortObjects");
            this.chkSortObjects.Name = "chkSortObjects";
            this.chkSortObjects.UseVisualStyleBackColor = true;
            this.chkSortObjects.CheckedChanged += new System.EventHandler(this.chkSortObjects_CheckedChanged);
            // 
            // pnlModuleView
            // 
            this.pnlModuleView.AllowDrop = true;
            resources.ApplyResources(this.pnlModuleView, "pnlModuleView");
            this.pnlModuleView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlModuleView.MinimumSize = new System.Drawing.Size(4, 216);
            this.pnlModuleView.Name = "pnlModuleView";
            this.pnlModuleView._evtModuleConfig += new ModuleView.ModuleConfigEvent(this.pnlModuleDoubleClick);
            this.pnlModuleView.Leave += new System.EventHandler(this.pnlModuleView_Leave);
            this.pnlModuleView._evtModuleStructureChanging += new ModuleView.ModuleStructureChangingEvent(this.ModuleStructureChangedCallBack);
            this.pnlModuleView.Enter += new System.EventHandler(this.pnlModuleView_Enter);
            this.pnlModuleView._evtSelectionChanged += new System.EventHandler(this.pnlModuleView__evtSelectionChanged);
            // 
            // tblLayoutPanel
            // 
            resources.ApplyResources(this.tblLayoutPanel, "tblLayoutPanel");
            this.tblLayoutPanel.Controls.Add(label16, 3, 0);
            this.tblLayoutPanel.Controls.Add(label3, 0, 0);
            this.tblLayoutPanel.Controls.Add(label4, 1, 0);
            this.tblLayoutPanel.Controls.Add(label5, 2, 0);
            this.tblLayoutPanel.Controls.Add(label6, 4, 0);
            this.tblLayoutPanel.Controls.Add(label7, 5, 0);
            this.tblLayoutPanel.Controls.Add(label8, 0, 1);
            this.tblLayoutPanel.Controls.Add(label9, 0, 2);
            this.tblLayoutPanel.Controls.Add(label10, 0, 3);
            this.tblLayoutPanel.Controls.Add(label11, 0, 4);
            this.tblLayoutPanel.Controls.Add(this.btnAIN, 6, 3);
            this.tblLayoutPanel.Controls.Add(this.btnAOUT, 6, 4);
            this.tblLayoutPanel.Controls.Add(this.m_DINlength, 1, 1);
            this.tblLayoutPanel.Controls.Add(this.m_DOUTlength, 1, 2);
            this.tblLayoutPanel.Controls.Add(this.m_AINlength, 1, 3);
            this.tblLayoutPanel.Controls.Add(this.m_AOUTlength, 1, 4);
            this.tblLayoutPanel.Controls.Add(this.label13, 3, 1);
            this.tblLayoutPanel.Controls.Add(this.label14, 4, 1);
            this.tblLayoutPanel.Controls.Add(this.label15, 5, 1);
            this.tblLayoutPanel.Controls.Add(this.label18, 3, 2);
            this.tblLayoutPanel.Controls.Add(this.label19, 4, 2);
            this.tblLayoutPanel.Controls.Add(this.label20, 5, 2);
            this.tblLayoutPanel.Controls.Add(this.label22, 3, 3);
            this.tblLayoutPanel.Controls.Add(this.label23, 4, 3);
            this.tblLayoutPanel.Controls.Add(this.label24, 5, 3);
            this.tblLayoutPanel.Controls.Add(this.label26, 3, 4);
            this.tblLayoutPanel.Controls.Add(this.label27, 4, 4);
            this.tblLayoutPanel.Controls.Add(this.label28, 5, 4);
            this.tblLayoutPanel.Controls.Add(this.label12, 2, 1);
            this.tblLayoutPanel.Controls.Add(this.label21, 2, 3);
            this.tblLayoutPanel.Controls.Add(this.label25, 2, 4);
            this.tblLayoutPanel.Controls.Add(this.label17, 2, 2);
            this.tblLayoutPanel.Controls.Add(this.btnDIN, 6, 1);
            this.tblLayoutPanel.Controls.Add(this.btnDOUT, 6, 2);
            this.tblLayoutPanel.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tblLayoutPanel.Name = "tblLayoutPanel";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(label7, "label7");
            label7.Name = "label7";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // label11
            // 
            resources.ApplyResources(label11, "label11");
            label11.Name = "label11";
            // 
            // btnAIN
            // 
            resources.ApplyResources(this.btnAIN, "btnAIN");
            this.btnAIN.Name = "btnAIN";
            this.btnAIN.UseVisualStyleBackColor = true;
            this.btnAIN.Click += new System.EventHandler(this.btnAIN_Click);
            // 
            // btnAOUT
            // 
            resources.ApplyResources(this.btnAOUT, "btnAOUT");
            this.btnAOUT.Name = "btnAOUT";
            this.btnAOUT.UseVisualStyleBackColor = true;
            this.btnAOUT.Click += new System.EventHandler(this.btnAOUT_Click);
            // 
            // m_DINlength
            // 
            resources.ApplyResources(this.m_DINlength, "m_DINlength");
            this.m_DINlength.Name = "m_DINlength";
            // 
            // m_DOUTlength
            // 
            resources.ApplyResources(this.m_DOUTlength, "m_DOUTlength");
            this.m_DOUTlength.Name = "m_DOUTlength";
            // 
            // m_AINlength
            // 
            resources.ApplyResources(this.m_AINlength, "m_AINlength");
            this.m_AINlength.Name = "m_AINlength";
            // 
            // m_AOUTlength
            // 
            resources.ApplyResources(this.m_AOUTlength, "m_AOUTlength");
            this.m_AOUTlength.Name = "m_AOUTlength";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // btnDIN
            // 
            resources.ApplyResources(this.btnDIN, "btnDIN");
            this.btnDIN.Name = "btnDIN";
            this.btnDIN.UseVisualStyleBackColor = true;
            this.btnDIN.Click += new System.EventHandler(this.btnDIN_Click);
            // 
            // btnDOUT
            // 
            resources.ApplyResources(this.btnDOUT, "btnDOUT");
            this.btnDOUT.Name = "btnDOUT";
            this.btnDOUT.UseVisualStyleBackColor = true;
            this.btnDOUT.Click += new System.EventHandler(this.btnDOUT_Click);
            // 
            // btnMoveForward
            // 
            resources.ApplyResources(this.btnMoveForward, "btnMoveForward");
            this.btnMoveForward.Name = "btnMoveForward";
            this.btnMoveForward.UseVisualStyleBackColor = true;
            this.btnMoveForward.Click += new System.EventHandler(this.btnMoveForward_Click);
            // 
            // chkDigitalGlobal
            // 
            resources.ApplyResources(this.chkDigitalGlobal, "chkDigitalGlobal");
            this.chkDigitalGlobal.Name = "chkDigitalGlobal";
            this.chkDigitalGlobal.UseVisualStyleBackColor = true;
            this.chkDigitalGlobal.CheckedChanged += new System.EventHandler(this.chkDigitalGlobal_CheckedChanged);
            // 
            // btnMoveBackward
            // 
            resources.ApplyResources(this.btnMoveBackward, "btnMoveBackward");
            this.btnMoveBackward.Name = "btnMoveBackward";
            this.btnMoveBackward.UseVisualStyleBackColor = true;
            this.btnMoveBackward.Click += new System.EventHandler(this.btnMoveBackward_Click);
            // 
            // chkAnalogGlobal
            // 
            resources.ApplyResources(this.chkAnalogGlobal, "chkAnalogGlobal");
            this.chkAnalogGlobal.Name = "chkAnalogGlobal";
            this.chkAnalogGlobal.UseVisualStyleBackColor = true;
            this.chkAnalogGlobal.CheckedChanged += new System.EventHandler(this.chkDigitalGlobal_CheckedChanged);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.ctrlNodeInfoPanel);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // ctrlNodeInfoPanel
            // 
            resources.ApplyResources(this.ctrlNodeInfoPanel, "ctrlNodeInfoPanel");
            this.ctrlNodeInfoPanel.Name = "ctrlNodeInfoPanel";
            this.ctrlNodeInfoPanel.TabStop = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnMore
            // 
            resources.ApplyResources(this.btnMore, "btnMore");
            this.btnMore.Name = "btnMore";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // imgIcons
            // 
            this.imgIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgIcons.ImageStream")));
            this.imgIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgIcons.Images.SetKeyName(0, "Icone_IO_01.ICO");
            this.imgIcons.Images.SetKeyName(1, "Icone_IO_08.ICO");
            this.imgIcons.Images.SetKeyName(2, "Icone_IO_16.ICO");
            this.imgIcons.Images.SetKeyName(3, "Icone_IO_32.ICO");
            this.imgIcons.Images.SetKeyName(4, "Slave.ico");
            // 
            // binPDO_DIN
            // 
            this.binPDO_DIN.DataSource = typeof(norlatia.CatalogManager.IPDOSettings);
            // 
            // binPDO_DOUT
            // 
            this.binPDO_DOUT.DataSource = typeof(norlatia.CatalogManager.IPDOSettings);
            // 
            // binPDO_AIN
            // 
            this.binPDO_AIN.DataSource = typeof(norlatia.CatalogManager.IPDOSettings);
            // 
            // binPDO_AOUT
            // 
            this.binPDO_AOUT.DataSource = typeof(norlatia.CatalogManager.IPDOSettings);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // ModuleStructure
            // 
            this.AcceptButton = this.btnOK;
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(groupBox1);
            this.Controls.Add(splitContainer1);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.KeyPreview = true;
            this.Name = "ModuleStructure";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.ModuleStructure_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ModuleStructure_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ModuleStructure_KeyDown);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.tblLayoutPanel.ResumeLayout(false);
            this.tblLayoutPanel.PerformLayout();
            groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_DIN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_DOUT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_AIN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.binPDO_AOUT)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private ModuleView pnlModuleView;
        private System.Windows.Forms.Button btnAddModule;
        private System.Windows.Forms.Button btnDeleteModule;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.Button btnDIN;
        private System.Windows.Forms.Button btnDOUT;
        private System.Windows.Forms.Button btnAIN;
        private System.Windows.Forms.Button btnAOUT;
        private System.Windows.Forms.Label m_DINlength;
        private System.Windows.Forms.Label m_DOUTlength;
        private System.Windows.Forms.Label m_AINlength;
        private System.Windows.Forms.Label m_AOUTlength;
        private System.Windows.Forms.TableLayoutPanel tblLayoutPanel;
        private System.Windows.Forms.BindingSource binPDO_DIN;
        private System.Windows.Forms.BindingSource binPDO_DOUT;
        private System.Windows.Forms.BindingSource binPDO_AIN;
        private System.Windows.Forms.BindingSource binPDO_AOUT;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.CheckBox chkAnalogGlobal;
        private System.Windows.Forms.CheckBox chkDigitalGlobal;
        private System.Windows.Forms.TreeView trModules;
        private System.Windows.Forms.ImageList imgIcons;
        private norlatia.CoBrickWrappers.ConfigGUI.MainWindow.NodeInfoPanel ctrlNodeInfoPanel;
        private System.Windows.Forms.Button btnMoveForward;
        private System.Windows.Forms.Button btnMoveBackward;
        private System.Windows.Forms.CheckBox chkSortObjects;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private norlatia.Misc.HelpButton btnHelp;
    }
}
