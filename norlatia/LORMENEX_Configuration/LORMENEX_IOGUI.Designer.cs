using System.Diagnostics;
using System.Windows.Forms;
using norlatia.GenericIO;
using norlatia.Properties;

namespace norlatia.LORMENEX_Configuration
{
	public partial class LORMENEX_IOGUI : Form
	{
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LORMENEX_IOGUI));
			this.tabSettings = new System.Windows.Forms.TabControl();
			this.tbpInformation = new System.Windows.Forms.TabPage();
			this.splitContainer3 = new System.Windows.Forms.SplitContainer();
			this.picModuleImage = new System.Windows.Forms.PictureBox();
			this.rchInfoText = new System.Windows.Forms.RichTextBox();
			this.tbpDigitalIN = new System.Windows.Forms.TabPage();
			this.ctrlDigitalIn = new norlatia.GenericIO.GenericDigitalGUI();
			this.tbpDigitalOUT = new System.Windows.Forms.TabPage();
			this.ctrlDigitalOut = new norlatia.GenericIO.GenericDigitalGUI();
			this.tbpAnalogIN = new System.Windows.Forms.TabPage();
			this.ctrlLORMENEXAnalogIN = new LORMENEXAnalogIN();
			this.tbpAnalogOUT = new System.Windows.Forms.TabPage();
			this.ctrlLORMENEXAnalogOUT = new LORMENEXAnalogOUT();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.ctrlHeader = new DialogHeader();
			this.btnHelp = new norlatia.Misc.HelpButton();
			this.tabSettings.SuspendLayout();
			this.tbpInformation.SuspendLayout();
			this.splitContainer3.Panel1.SuspendLayout();
			this.splitContainer3.Panel2.SuspendLayout();
			this.splitContainer3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picModuleImage)).BeginInit();
			this.tbpDigitalIN.SuspendLayout();
			this.tbpDigitalOUT.SuspendLayout();
			this.tbpAnalogIN.SuspendLayout();
			this.tbpAnalogOUT.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabSettings
			// 
			resources.ApplyResources(this.tabSettings, "tabSettings");
			this.tabSettings.Controls.Add(this.tbpInformation);
			this.tabSettings.Controls.Add(this.tbpDigitalIN);
			this.tabSettings.Controls.Add(this.tbpDigitalOUT);
			this.tabSettings.Controls.Add(this.tbpAnalogIN);
			this.tabSettings.Controls.Add(this.tbpAnalogOUT);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			// 
			// tbpInformation
			// 
			this.tbpInformation.Controls.Add(this.splitContainer3);
			resources.ApplyResources(this.tbpInformation, "tbpInformation");
			this.tbpInformation.Name = "tbpInformation";
			this.tbpInformation.UseVisualStyleBackColor = true;
			// 
			// splitContainer3
			// 
			resources.ApplyResources(this.splitContainer3, "splitContainer3");
			this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitContainer3.Name = "splitContainer3";
			// 
			// splitContainer3.Panel1
			// 
			this.splitContainer3.Panel1.Controls.Add(this.picModuleImage);
			// 
			// splitContainer3.Panel2
			// 
			this.splitContainer3.Panel2.Controls.Add(this.rchInfoText);
			this.splitContainer3.TabStop = false;
			// 
			// picModuleImage
			// 
			resources.ApplyResources(this.picModuleImage, "picModuleImage");
			this.picModuleImage.Name = "picModuleImage";
			this.picModuleImage.TabStop = false;
			// 
			// rchInfoText
			// 
			resources.ApplyResources(this.rchInfoText, "rchInfoText");
			this.rchInfoText.Name = "rchInfoText";
			this.rchInfoText.ReadOnly = true;
			this.rchInfoText.Text = Resources.String1;
			// 
			// tbpDigitalIN
			// 
			this.tbpDigitalIN.Controls.Add(this.ctrlDigitalIn);
			resources.ApplyResources(this.tbpDigitalIN, "tbpDigitalIN");
			this.tbpDigitalIN.Name = "tbpDigitalIN";
			this.tbpDigitalIN.UseVisualStyleBackColor = true;
			// 
			// ctrlDigitalIn
			// 
			resources.ApplyResources(this.ctrlDigitalIn, "ctrlDigitalIn");
			this.ctrlDigitalIn.InOrOut = true;
			this.ctrlDigitalIn.Name = "ctrlDigitalIn";
			// 
			// tbpDigitalOUT
			// 
			this.tbpDigitalOUT.Controls.Add(this.ctrlDigitalOut);
			resources.ApplyResources(this.tbpDigitalOUT, "tbpDigitalOUT");
			this.tbpDigitalOUT.Name = "tbpDigitalOUT";
			this.tbpDigitalOUT.UseVisualStyleBackColor = true;
			// 
			// ctrlDigitalOut
			// 
			resources.ApplyResources(this.ctrlDigitalOut, "ctrlDigitalOut");
			this.ctrlDigitalOut.InOrOut = false;
			this.ctrlDigitalOut.Name = "ctrlDigitalOut";
			// 
			// tbpAnalogIN
			// 
			this.tbpAnalogIN.Controls.Add(this.ctrlLORMENEXAnalogIN);
			resources.ApplyResources(this.tbpAnalogIN, "tbpAnalogIN");
			this.tbpAnalogIN.Name = "tbpAnalogIN";
			this.tbpAnalogIN.UseVisualStyleBackColor = true;
			// 
			// ctrlLORMENEXAnalogIN
			// 
			resources.ApplyResources(this.ctrlLORMENEXAnalogIN, "ctrlLORMENEXAnalogIN");
			this.ctrlLORMENEXAnalogIN.Name = "ctrlLORMENEXAnalogIN";
			// 
			// tbpAnalogOUT
			// 
			this.tbpAnalogOUT.Controls.Add(this.ctrlLORMENEXAnalogOUT);
			resources.ApplyResources(this.tbpAnalogOUT, "tbpAnalogOUT");
			this.tbpAnalogOUT.Name = "tbpAnalogOUT";
			this.tbpAnalogOUT.UseVisualStyleBackColor = true;
			// 
			// ctrlLORMENEXAnalogOUT
			// 
			resources.ApplyResources(this.ctrlLORMENEXAnalogOUT, "ctrlLORMENEXAnalogOUT");
			this.ctrlLORMENEXAnalogOUT.Name = "ctrlLORMENEXAnalogOUT";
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
			// ctrlHeader
			// 
			resources.ApplyResources(this.ctrlHeader, "ctrlHeader");
			this.ctrlHeader.Name = "ctrlHeader";
			this.ctrlHeader.TabStop = false;
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			// 
			// LORMENEX_IOGUI
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.ctrlHeader);
			this.Controls.Add(this.tabSettings);
			this.Name = "LORMENEX_IOGUI";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LORMENEX_IOGUI_FormClosing);
			this.tabSettings.ResumeLayout(false);
			this.tbpInformation.ResumeLayout(false);
			this.splitContainer3.Panel1.ResumeLayout(false);
			this.splitContainer3.Panel2.ResumeLayout(false);
			this.splitContainer3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picModuleImage)).EndInit();
			this.tbpDigitalIN.ResumeLayout(false);
			this.tbpDigitalOUT.ResumeLayout(false);
			this.tbpAnalogIN.ResumeLayout(false);
			this.tbpAnalogOUT.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;

		private TabControl tabSettings;

		private TabPage tbpAnalogIN;

		private TabPage tbpAnalogOUT;

		private TabPage tbpDigitalIN;

		private TabPage tbpDigitalOUT;

		private TabPage tbpInformation;

		private SplitContainer splitContainer3;

		private DialogHeader ctrlHeader;

		private RichTextBox rchInfoText;

		private Button btnCancel;

		private Button btnOK;

		private PictureBox picModuleImage;

		private GenericDigitalGUI ctrlDigitalIn;

		private GenericDigitalGUI ctrlDigitalOut;

		private LORMENEXAnalogIN ctrlLORMENEXAnalogIN;

		private LORMENEXAnalogOUT ctrlLORMENEXAnalogOUT;

		private Misc.HelpButton btnHelp;
	}
}
