namespace norlatia.LORMENEX_Configuration
{
	partial class Channel_Mode_Selector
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
			this.lblChannel = new System.Windows.Forms.Label();
			this.cmbChannel = new System.Windows.Forms.ComboBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.lblUnit = new System.Windows.Forms.Label();
			this.cmbUnit = new System.Windows.Forms.ComboBox();
			this.unitItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.lblMaximum = new System.Windows.Forms.Label();
			this.nmMaximum = new System.Windows.Forms.NumericUpDown();
			this.lblMinimum = new System.Windows.Forms.Label();
			this.nmMinimum = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.unitItemBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmMaximum)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmMinimum)).BeginInit();
			this.SuspendLayout();
			// 
			// lblChannel
			// 
			this.lblChannel.AutoSize = true;
			this.lblChannel.Location = new System.Drawing.Point(3, 6);
			this.lblChannel.Name = "lblChannel";
			this.lblChannel.Text = ModuleGUI.CHANNEL_NUM;
			// 
			// cmbChannel
			// 
			this.cmbChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbChannel.FormattingEnabled = true;
			this.cmbChannel.Location = new System.Drawing.Point(6, 24);
			this.cmbChannel.Name = "cmbChannel";
			this.cmbChannel.Size = new System.Drawing.Size(140, 21);
			this.cmbChannel.TabIndex = 0;
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(6, 52);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.TabIndex = 1;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			// 
			// lblUnit
			// 
			this.lblUnit.AutoSize = true;
			this.lblUnit.Location = new System.Drawing.Point(3, 82);
			this.lblUnit.Name = "lblUnit";
			this.lblUnit.Text = "Unit";
			// 
			// cmbUnit
			// 
			this.cmbUnit.DataSource = this.unitItemBindingSource;
			this.cmbUnit.DisplayMember = "Name";
			this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUnit.FormattingEnabled = true;
			this.cmbUnit.Location = new System.Drawing.Point(6, 100);
			this.cmbUnit.Name = "cmbUnit";
			this.cmbUnit.Size = new System.Drawing.Size(140, 21);
			this.cmbUnit.TabIndex = 2;
			this.cmbUnit.ValueMember = "Value";
			// 
			// unitItemBindingSource
			// 
			this.unitItemBindingSource.DataSource = typeof(LORMENEXType.UnitItem);
			// 
			// lblMaximum
			// 
			this.lblMaximum.AutoSize = true;
			this.lblMaximum.Location = new System.Drawing.Point(3, 130);
			this.lblMaximum.Name = "lblMaximum";
			this.lblMaximum.Text = "Maximum";
			// 
			// nmMaximum
			// 
			this.nmMaximum.Location = new System.Drawing.Point(6, 148);
			this.nmMaximum.Name = "nmMaximum";
			this.nmMaximum.Size = new System.Drawing.Size(140, 20);
			this.nmMaximum.TabIndex = 3;
			// 
			// lblMinimum
			// 
			this.lblMinimum.AutoSize = true;
			this.lblMinimum.Location = new System.Drawing.Point(3, 176);
			this.lblMinimum.Name = "lblMinimum";
			this.lblMinimum.Text = "Minimum";
			// 
			// nmMinimum
			// 
			this.nmMinimum.Location = new System.Drawing.Point(6, 194);
			this.nmMinimum.Name = "nmMinimum";
			this.nmMinimum.Size = new System.Drawing.Size(140, 20);
			this.nmMinimum.TabIndex = 4;
			// 
			// Channel_Mode_Selector
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.lblChannel);
			this.Controls.Add(this.cmbChannel);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.lblUnit);
			this.Controls.Add(this.cmbUnit);
			this.Controls.Add(this.lblMaximum);
			this.Controls.Add(this.nmMaximum);
			this.Controls.Add(this.lblMinimum);
			this.Controls.Add(this.nmMinimum);
			this.Name = "Channel_Mode_Selector";
			this.Size = new System.Drawing.Size(152, 220);
			((System.ComponentModel.ISupportInitialize)(this.unitItemBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmMaximum)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmMinimum)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblChannel;
		private System.Windows.Forms.ComboBox cmbChannel;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Label lblUnit;
		public System.Windows.Forms.ComboBox cmbUnit;
		internal System.Windows.Forms.BindingSource unitItemBindingSource;
		private System.Windows.Forms.Label lblMaximum;
		public System.Windows.Forms.NumericUpDown nmMaximum;
		private System.Windows.Forms.Label lblMinimum;
		public System.Windows.Forms.NumericUpDown nmMinimum;
	}
}
