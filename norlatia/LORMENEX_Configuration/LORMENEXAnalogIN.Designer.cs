namespace norlatia.LORMENEX_Configuration
{
	partial class LORMENEXAnalogIN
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
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.Label label1;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LORMENEXAnalogIN));
			this.ctrlChannelSelector = new Channel_Mode_Selector();
			this.cmbRange = new System.Windows.Forms.ComboBox();
			this.rangeItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chkDelta = new System.Windows.Forms.CheckBox();
			this.chkThresholdL = new System.Windows.Forms.CheckBox();
			this.chkThresholdH = new System.Windows.Forms.CheckBox();
			this.nmDelta = new System.Windows.Forms.NumericUpDown();
			this.nmThreshL = new System.Windows.Forms.NumericUpDown();
			this.nmThreshH = new System.Windows.Forms.NumericUpDown();
			this.nmSensitivity = new System.Windows.Forms.NumericUpDown();
			this.lblTemperature = new System.Windows.Forms.Label();
			this.lblRegistance = new System.Windows.Forms.Label();
			this.nmTemperature = new System.Windows.Forms.NumericUpDown();
			this.nmRegistance = new System.Windows.Forms.NumericUpDown();
			this.lblSensitivity = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.rangeItemBindingSource)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmDelta)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmThreshL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmThreshH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmSensitivity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmTemperature)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmRegistance)).BeginInit();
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
			splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			splitContainer1.Panel1.Controls.Add(this.ctrlChannelSelector);
			// 
			// splitContainer1.Panel2
			// 
			splitContainer1.Panel2.Controls.Add(label1);
			splitContainer1.Panel2.Controls.Add(this.cmbRange);
			splitContainer1.Panel2.Controls.Add(this.groupBox1);
			splitContainer1.Panel2.Controls.Add(this.nmSensitivity);
			splitContainer1.Panel2.Controls.Add(this.lblTemperature);
			splitContainer1.Panel2.Controls.Add(this.lblRegistance);
			splitContainer1.Panel2.Controls.Add(this.nmTemperature);
			splitContainer1.Panel2.Controls.Add(this.nmRegistance);
			splitContainer1.Panel2.Controls.Add(this.lblSensitivity);
			// 
			// ctrlChannelSelector
			// 
			resources.ApplyResources(this.ctrlChannelSelector, "ctrlChannelSelector");
			this.ctrlChannelSelector.Name = "ctrlChannelSelector";
			// 
			// cmbRange
			// 
			this.cmbRange.DataSource = this.rangeItemBindingSource;
			this.cmbRange.DisplayMember = "Name";
			this.cmbRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbRange.FormattingEnabled = true;
			resources.ApplyResources(this.cmbRange, "cmbRange");
			this.cmbRange.Name = "cmbRange";
			this.cmbRange.ValueMember = "Value";
			// 
			// rangeItemBindingSource
			// 
			this.rangeItemBindingSource.DataSource = typeof(LORMENEXType.RangeItem);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkDelta);
			this.groupBox1.Controls.Add(this.chkThresholdL);
			this.groupBox1.Controls.Add(this.chkThresholdH);
			this.groupBox1.Controls.Add(this.nmDelta);
			this.groupBox1.Controls.Add(this.nmThreshL);
			this.groupBox1.Controls.Add(this.nmThreshH);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// chkDelta
			// 
			resources.ApplyResources(this.chkDelta, "chkDelta");
			this.chkDelta.Name = "chkDelta";
			this.chkDelta.UseVisualStyleBackColor = true;
			// 
			// chkThresholdL
			// 
			resources.ApplyResources(this.chkThresholdL, "chkThresholdL");
			this.chkThresholdL.Name = "chkThresholdL";
			this.chkThresholdL.UseVisualStyleBackColor = true;
			// 
			// chkThresholdH
			// 
			resources.ApplyResources(this.chkThresholdH, "chkThresholdH");
			this.chkThresholdH.Name = "chkThresholdH";
			this.chkThresholdH.UseVisualStyleBackColor = true;
			// 
			// nmDelta
			// 
			resources.ApplyResources(this.nmDelta, "nmDelta");
			this.nmDelta.Name = "nmDelta";
			// 
			// nmThreshL
			// 
			resources.ApplyResources(this.nmThreshL, "nmThreshL");
			this.nmThreshL.Name = "nmThreshL";
			// 
			// nmThreshH
			// 
			resources.ApplyResources(this.nmThreshH, "nmThreshH");
			this.nmThreshH.Name = "nmThreshH";
			// 
			// nmSensitivity
			// 
			this.nmSensitivity.DecimalPlaces = 2;
			resources.ApplyResources(this.nmSensitivity, "nmSensitivity");
			this.nmSensitivity.Name = "nmSensitivity";
			// 
			// lblTemperature
			// 
			resources.ApplyResources(this.lblTemperature, "lblTemperature");
			this.lblTemperature.Name = "lblTemperature";
			// 
			// lblRegistance
			// 
			resources.ApplyResources(this.lblRegistance, "lblRegistance");
			this.lblRegistance.Name = "lblRegistance";
			// 
			// nmTemperature
			// 
			this.nmTemperature.DecimalPlaces = 2;
			resources.ApplyResources(this.nmTemperature, "nmTemperature");
			this.nmTemperature.Name = "nmTemperature";
			// 
			// nmRegistance
			// 
			resources.ApplyResources(this.nmRegistance, "nmRegistance");
			this.nmRegistance.Name = "nmRegistance";
			// 
			// lblSensitivity
			// 
			resources.ApplyResources(this.lblSensitivity, "lblSensitivity");
			this.lblSensitivity.Name = "lblSensitivity";
			// 
			// LORMENEXAnalogIN
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(splitContainer1);
			this.Name = "LORMENEXAnalogIN";
			resources.ApplyResources(this, "$this");
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.Panel2.PerformLayout();
			splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.rangeItemBindingSource)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmDelta)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmThreshL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmThreshH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmSensitivity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmTemperature)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmRegistance)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		public Channel_Mode_Selector ctrlChannelSelector;
		public System.Windows.Forms.CheckBox chkDelta;
		public System.Windows.Forms.CheckBox chkThresholdL;
		public System.Windows.Forms.CheckBox chkThresholdH;
		public System.Windows.Forms.NumericUpDown nmDelta;
		public System.Windows.Forms.NumericUpDown nmThreshL;
		public System.Windows.Forms.NumericUpDown nmThreshH;
		public System.Windows.Forms.ComboBox cmbRange;
		public System.Windows.Forms.NumericUpDown nmSensitivity;
		public System.Windows.Forms.NumericUpDown nmTemperature;
		public System.Windows.Forms.NumericUpDown nmRegistance;
		internal System.Windows.Forms.Label lblTemperature;
		internal System.Windows.Forms.Label lblSensitivity;
		internal System.Windows.Forms.Label lblRegistance;
		internal System.Windows.Forms.BindingSource rangeItemBindingSource;
	}
}
