namespace norlatia.LORMENEX_Configuration
{
	partial class LORMENEXAnalogOUT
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LORMENEXAnalogOUT));
			this.ctrlChannelSelector = new Channel_Mode_Selector();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.nmFallBackValue = new System.Windows.Forms.NumericUpDown();
			this.cmbFallBackMode = new System.Windows.Forms.ComboBox();
			this.cmbRange = new System.Windows.Forms.ComboBox();
			this.rangeItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			label1 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
			System.Windows.Forms.SplitContainer splitContainer1 = new System.Windows.Forms.SplitContainer();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmFallBackValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.rangeItemBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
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
			splitContainer1.Panel2.Controls.Add(this.groupBox1);
			splitContainer1.Panel2.Controls.Add(this.cmbRange);
			splitContainer1.Panel2.Controls.Add(label1);
			// 
			// ctrlChannelSelector
			// 
			resources.ApplyResources(this.ctrlChannelSelector, "ctrlChannelSelector");
			this.ctrlChannelSelector.Name = "ctrlChannelSelector";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(label3);
			this.groupBox1.Controls.Add(this.nmFallBackValue);
			this.groupBox1.Controls.Add(this.cmbFallBackMode);
			this.groupBox1.Controls.Add(label2);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// nmFallBackValue
			// 
			resources.ApplyResources(this.nmFallBackValue, "nmFallBackValue");
			this.nmFallBackValue.Name = "nmFallBackValue";
			// 
			// cmbFallBackMode
			// 
			this.cmbFallBackMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFallBackMode.FormattingEnabled = true;
			this.cmbFallBackMode.Items.AddRange(new object[] {
			resources.GetString("cmbFallBackMode.Items"),
			resources.GetString("cmbFallBackMode.Items1")});
			resources.ApplyResources(this.cmbFallBackMode, "cmbFallBackMode");
			this.cmbFallBackMode.Name = "cmbFallBackMode";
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
			// LORMENEXAnalogOUT
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(splitContainer1);
			this.Name = "LORMENEXAnalogOUT";
			resources.ApplyResources(this, "$this");
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			splitContainer1.Panel2.PerformLayout();
			splitContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmFallBackValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.rangeItemBindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox1;
		public Channel_Mode_Selector ctrlChannelSelector;
		public System.Windows.Forms.ComboBox cmbRange;
		public System.Windows.Forms.NumericUpDown nmFallBackValue;
		public System.Windows.Forms.ComboBox cmbFallBackMode;
		internal System.Windows.Forms.BindingSource rangeItemBindingSource;
	}
}
