namespace norlatia.GenericIO
{
    partial class GenericAnalogOUT
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
            System.Windows.Forms.Label lblScale = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblOffset = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFallBackMode = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFallbackValue = new System.Windows.Forms.Label();
            this.ctrlChannelSelector = new norlatia.GenericIO.Channel_Mode_Selector_Generic();
            this.nmScale = new System.Windows.Forms.NumericUpDown();
            this.nmOffset = new System.Windows.Forms.NumericUpDown();
            this.cmbFallBackMode = new System.Windows.Forms.ComboBox();
            this.nmFallbackValue = new System.Windows.Forms.NumericUpDown();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmScale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmFallbackValue)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Size = new System.Drawing.Size(360, 200);
            splitContainer1.SplitterDistance = 160;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(this.ctrlChannelSelector);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(lblScale);
            splitContainer1.Panel2.Controls.Add(this.nmScale);
            splitContainer1.Panel2.Controls.Add(lblOffset);
            splitContainer1.Panel2.Controls.Add(this.nmOffset);
            splitContainer1.Panel2.Controls.Add(lblFallBackMode);
            splitContainer1.Panel2.Controls.Add(this.cmbFallBackMode);
            splitContainer1.Panel2.Controls.Add(lblFallbackValue);
            splitContainer1.Panel2.Controls.Add(this.nmFallbackValue);
            // 
            // ctrlChannelSelector
            // 
            this.ctrlChannelSelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlChannelSelector.Name = "ctrlChannelSelector";
            this.ctrlChannelSelector.TabIndex = 0;
            // 
            // lblScale
            // 
            lblScale.AutoSize = true;
            lblScale.Location = new System.Drawing.Point(3, 6);
            lblScale.Name = "lblScale";
            lblScale.Text = "Scale";
            // 
            // nmScale
            // 
            this.nmScale.Location = new System.Drawing.Point(6, 24);
            this.nmScale.Name = "nmScale";
            this.nmScale.Size = new System.Drawing.Size(140, 20);
            this.nmScale.TabIndex = 0;
            // 
            // lblOffset
            // 
            lblOffset.AutoSize = true;
            lblOffset.Location = new System.Drawing.Point(3, 52);
            lblOffset.Name = "lblOffset";
            lblOffset.Text = "Offset";
            // 
            // nmOffset
            // 
            this.nmOffset.Location = new System.Drawing.Point(6, 70);
            this.nmOffset.Name = "nmOffset";
            this.nmOffset.Size = new System.Drawing.Size(140, 20);
            this.nmOffset.TabIndex = 1;
            // 
            // lblFallBackMode
            // 
            lblFallBackMode.AutoSize = true;
            lblFallBackMode.Location = new System.Drawing.Point(3, 98);
            lblFallBackMode.Name = "lblFallBackMode";
            lblFallBackMode.Text = "Fallback mode";
            // 
            // cmbFallBackMode
            // 
            this.cmbFallBackMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFallBackMode.FormattingEnabled = true;
            this.cmbFallBackMode.Items.AddRange(new object[] {
            norlatia.LORMENEX_Configuration.ModuleGUI.FALLBACK_DISABLED,
            "fallback value"});
            this.cmbFallBackMode.Location = new System.Drawing.Point(6, 116);
            this.cmbFallBackMode.Name = "cmbFallBackMode";
            this.cmbFallBackMode.Size = new System.Drawing.Size(140, 21);
            this.cmbFallBackMode.TabIndex = 2;
            // 
            // lblFallbackValue
            // 
            lblFallbackValue.AutoSize = true;
            lblFallbackValue.Location = new System.Drawing.Point(3, 144);
            lblFallbackValue.Name = "lblFallbackValue";
            lblFallbackValue.Text = "Fallback value";
            // 
            // nmFallbackValue
            // 
            this.nmFallbackValue.Location = new System.Drawing.Point(6, 162);
            this.nmFallbackValue.Name = "nmFallbackValue";
            this.nmFallbackValue.Size = new System.Drawing.Size(140, 20);
            this.nmFallbackValue.TabIndex = 3;
            // 
            // GenericAnalogOUT
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(splitContainer1);
            this.Name = "GenericAnalogOUT";
            this.Size = new System.Drawing.Size(360, 200);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nmScale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmFallbackValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public Channel_Mode_Selector_Generic ctrlChannelSelector;
        internal System.Windows.Forms.NumericUpDown nmScale;
        internal System.Windows.Forms.NumericUpDown nmOffset;
        internal System.Windows.Forms.ComboBox cmbFallBackMode;
        internal System.Windows.Forms.NumericUpDown nmFallbackValue;
    }
}
