using System.Windows.Forms;
using norlatia.Misc;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel;

namespace norlatia.GenericIO
{
	partial class GenericIOGUI
	{
		#region components
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region controls
		private TabControl tabSettings;
		private TabPage tbpDigitalIN;
		private TabPage tbpDigitalOUT;
		private TabPage tbpAnalogIN;
		private TabPage tbpAnalogOUT;
		private GenericAnalogIN ctrlGenAnalogIN;
		private GenericAnalogOUT ctrlGenAnalogOUT;
		private Button btnCancel;
		private Button btnOK;
		private GenericDigitalGUI ctrlGenericDigitalIN;
		private LORMENEX_Configuration.DialogHeader ctrlHeader;
		private GenericDigitalGUI ctrlDigitalOUT;
		private TabPage tbpObjectConfig;
		private ObjectListPanel ctrlObjectList;
		private HelpButton btnHelp;
		#endregion
		
		#region InitializeComponent
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GenericIOGUI));
			this.tabSettings = new System.Windows.Forms.TabControl();
			this.tbpDigitalIN = new System.Windows.Forms.TabPage();
			this.ctrlGenericDigitalIN = new norlatia.GenericIO.GenericDigitalGUI();
			this.tbpDigitalOUT = new System.Windows.Forms.TabPage();
			this.ctrlDigitalOUT = new norlatia.GenericIO.GenericDigitalGUI();
			this.tbpAnalogIN = new System.Windows.Forms.TabPage();
			this.ctrlGenAnalogIN = new norlatia.GenericIO.GenericAnalogIN();
			this.tbpAnalogOUT = new System.Windows.Forms.TabPage();
			this.ctrlGenAnalogOUT = new norlatia.GenericIO.GenericAnalogOUT();
			this.tbpObjectConfig = new System.Windows.Forms.TabPage();
			this.ctrlObjectList = new norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.ObjectListPanel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.ctrlHeader = new norlatia.LORMENEX_Configuration.DialogHeader();
			this.btnHelp = new norlatia.Misc.HelpButton();
			this.tabSettings.SuspendLayout();
			this.tbpDigitalIN.SuspendLayout();
			this.tbpDigitalOUT.SuspendLayout();
			this.tbpAnalogIN.SuspendLayout();
			this.tbpAnalogOUT.SuspendLayout();
			this.tbpObjectConfig.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabSettings
			// 
			resources.ApplyResources(this.tabSettings, "tabSettings");
			this.tabSettings.Controls.Add(this.tbpDigitalIN);
			this.tabSettings.Controls.Add(this.tbpDigitalOUT);
			this.tabSettings.Controls.Add(this.tbpAnalogIN);
			this.tabSettings.Controls.Add(this.tbpAnalogOUT);
			this.tabSettings.Controls.Add(this.tbpObjectConfig);
			this.tabSettings.Name = "tabSettings";
			this.tabSettings.SelectedIndex = 0;
			this.tabSettings.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabSettings_Selecting);
			this.tabSettings.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabSettings_Deselecting);
			// 
			// tbpDigitalIN
			// 
			this.tbpDigitalIN.Controls.Add(this.ctrlGenericDigitalIN);
			resources.ApplyResources(this.tbpDigitalIN, "tbpDigitalIN");
			this.tbpDigitalIN.Name = "tbpDigitalIN";
			this.tbpDigitalIN.UseVisualStyleBackColor = true;
			// 
			// ctrlGenericDigitalIN
			// 
			resources.ApplyResources(this.ctrlGenericDigitalIN, "ctrlGenericDigitalIN");
			this.ctrlGenericDigitalIN.InOrOut = true;
			this.ctrlGenericDigitalIN.Name = "ctrlGenericDigitalIN";
			// 
			// tbpDigitalOUT
			// 
			this.tbpDigitalOUT.Controls.Add(this.ctrlDigitalOUT);
			resources.ApplyResources(this.tbpDigitalOUT, "tbpDigitalOUT");
			this.tbpDigitalOUT.Name = "tbpDigitalOUT";
			this.tbpDigitalOUT.UseVisualStyleBackColor = true;
			// 
			// ctrlDigitalOUT
			// 
			resources.ApplyResources(this.ctrlDigitalOUT, "ctrlDigitalOUT");
			this.ctrlDigitalOUT.InOrOut = false;
			this.ctrlDigitalOUT.Name = "ctrlDigitalOUT";
			// 
			// tbpAnalogIN
			// 
			this.tbpAnalogIN.Controls.Add(this.ctrlGenAnalogIN);
			resources.ApplyResources(this.tbpAnalogIN, "tbpAnalogIN");
			this.tbpAnalogIN.Name = "tbpAnalogIN";
			this.tbpAnalogIN.UseVisualStyleBackColor = true;
			// 
			// ctrlGenAnalogIN
			// 
			resources.ApplyResources(this.ctrlGenAnalogIN, "ctrlGenAnalogIN");
			this.ctrlGenAnalogIN.Name = "ctrlGenAnalogIN";
			// 
			// tbpAnalogOUT
			// 
			this.tbpAnalogOUT.Controls.Add(this.ctrlGenAnalogOUT);
			resources.ApplyResources(this.tbpAnalogOUT, "tbpAnalogOUT");
			this.tbpAnalogOUT.Name = "tbpAnalogOUT";
			this.tbpAnalogOUT.UseVisualStyleBackColor = true;
			// 
			// ctrlGenAnalogOUT
			// 
			resources.ApplyResources(this.ctrlGenAnalogOUT, "ctrlGenAnalogOUT");
			this.ctrlGenAnalogOUT.Name = "ctrlGenAnalogOUT";
			// 
			// tbpObjectConfig
			// 
			this.tbpObjectConfig.Controls.Add(this.ctrlObjectList);
			resources.ApplyResources(this.tbpObjectConfig, "tbpObjectConfig");
			this.tbpObjectConfig.Name = "tbpObjectConfig";
			this.tbpObjectConfig.UseVisualStyleBackColor = true;
			// 
			// ctrlObjectList
			// 
			this.ctrlObjectList.AccessKindList = null;
			this.ctrlObjectList.AttribKindList = null;
			resources.ApplyResources(this.ctrlObjectList, "ctrlObjectList");
			this.ctrlObjectList.DefaultButton = null;
			this.ctrlObjectList.ForMasterConfiguration = false;
			this.ctrlObjectList.KeywordTextBox = null;
			this.ctrlObjectList.Name = "ctrlObjectList";
			this.ctrlObjectList.ObjKindList = null;
			this.ctrlObjectList.OnlyMappedObjects = false;
			this.ctrlObjectList.ResetButton = null;
			this.ctrlObjectList.SearchButton = null;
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
			// GenericIOGUI
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.ctrlHeader);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.tabSettings);
			this.Name = "GenericIOGUI";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GenericIOGUI_FormClosing);
			this.tabSettings.ResumeLayout(false);
			this.tbpDigitalIN.ResumeLayout(false);
			this.tbpDigitalOUT.ResumeLayout(false);
			this.tbpAnalogIN.ResumeLayout(false);
			this.tbpAnalogOUT.ResumeLayout(false);
			this.tbpObjectConfig.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
