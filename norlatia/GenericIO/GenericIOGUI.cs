/*
 * Builds a modal dialog with one settings tab for each I/O kind found in the configuration data,
 * plus an object list tab, and writes the changes back when it is closed with OK. The constructor
 * removes the designer's tabs and re-adds only the tabs whose point type exists. Each re-added tab
 * keeps its panel in Tag and in m_lstSettingPanels. Switching tabs confirms the panel being left
 * and reloads the panel being entered, so the panels and the shared ConfigurationData stay in
 * step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.Misc;
using norlatia.CatalogManager;
using norlatia.LORMENEX_Configuration;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel;

namespace norlatia.GenericIO
{
	public partial class GenericIOGUI : Form
	{
		#region variables
		private CatalogManager.ConfigurationData m_pConfigData = null;
		/// <summary>
		/// Set when the object list loader is rejected, and read by callers through _bHasError. In
		/// that case the constructor returns early, without the object tab and without loading any
		/// panel.
		/// </summary>
		private bool m_bHasError = false;
		private List<SettingPanel> m_lstSettingPanels = new List<SettingPanel>();

		public bool _bHasError { get { return m_bHasError; } }
		#endregion

		#region constructors
		public GenericIOGUI(ConfigurationData pConfData, bool bShowHeaderIcon)
		{
			InitializeComponent();

			this.ctrlHeader.ShowHeaderIcon(bShowHeaderIcon);
			this.ctrlHeader.SetModuleHeaderData(pConfData._bmpBitmap, pConfData._pUnit);
			this.tabSettings.TabPages.Clear();

			this.Text = pConfData._pUnit._strName;

			m_pConfigData = pConfData;
			
			foreach(Profile_401.IO_TYPE enumType in Enum.GetValues(typeof(Profile_401.IO_TYPE)))
			{
				// The event handlers cast Tag to SettingPanel, so Tag is set on every page added
				// here.
				switch(enumType){
					case Profile_401.IO_TYPE.DIN:
						if(pConfData.HasPoint(enumType)){
							tbpDigitalIN.Tag = ctrlGenericDigitalIN;
							this.tabSettings.TabPages.Add(tbpDigitalIN);
							this.m_lstSettingPanels.Add(ctrlGenericDigitalIN);
						}
						break;
					case Profile_401.IO_TYPE.DOUT:
						if(pConfData.HasPoint(enumType)){
							tbpDigitalOUT.Tag = ctrlDigitalOUT;
							this.tabSettings.TabPages.Add(tbpDigitalOUT);
							this.m_lstSettingPanels.Add(ctrlDigitalOUT);
						}
						break;
					case Profile_401.IO_TYPE.AIN:
						if(pConfData.HasPoint(enumType)){
							tbpAnalogIN.Tag = ctrlGenAnalogIN;
							this.tabSettings.TabPages.Add(tbpAnalogIN);
							this.m_lstSettingPanels.Add(ctrlGenAnalogIN);
						}
						break;
					case Profile_401.IO_TYPE.AOUT:
						if(pConfData.HasPoint(enumType)){
							tbpAnalogOUT.Tag = ctrlGenAnalogOUT;
							this.tabSettings.TabPages.Add(tbpAnalogOUT);
							this.m_lstSettingPanels.Add(ctrlGenAnalogOUT);
						}
						break;
				}
			}
			// On failure the dialog is left partly built, with only the I/O tabs and no loaded
			// settings.
			if(!ctrlObjectList.SetLoader(new ObjectListPanel.ModularLoader(pConfData))){
				m_bHasError = true;
				return;
			}
			this.tabSettings.TabPages.Add(tbpObjectConfig);
			
			//Load the settings into the GUI
			foreach(SettingPanel pActPanel in m_lstSettingPanels){
				pActPanel.LoadSettings(pConfData);
			}
			
			this.btnHelp.SetForm(this); 
		}
		#endregion

		#region form/controls events
		private void GenericIOGUI_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only OK commits. The selected tab is confirmed here because closing does not change
			// tabs, so Deselecting never fires for it.
			if(this.DialogResult == DialogResult.OK){
				//Apply and Check Settings
				if(this.tabSettings.SelectedTab != this.tbpObjectConfig){
					//Check if the Settings in the Active Control is OK
					((SettingPanel)tabSettings.SelectedTab.Tag).ConfirmSettings();
				}
				
				CatalogManager.ConfigurationData.ConfigurationErrorText errorText = new CatalogManager.ConfigurationData.ConfigurationErrorText(m_pConfigData.ReflectChangesToNode());
				// A true result cancels the close, which keeps the dialog open so the errors can
				// be corrected.
				if(errorText.ShowErrorMessages(this)){
					e.Cancel = true;
				}
			}
			
		}
		
		private void tabSettings_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			if(e.TabPage != tbpObjectConfig){
				//Check if the Settings in the Active Control is OK
				((SettingPanel)e.TabPage.Tag).ConfirmSettings();
			}
		}
		
		private void tabSettings_Selecting(object sender, TabControlCancelEventArgs e)
		{
			// The object tab has no SettingPanel in Tag, so it is refreshed through UpdatePanel
			// instead.
			if(e.TabPage != this.tbpObjectConfig)
				((SettingPanel)e.TabPage.Tag).LoadSettings(this.m_pConfigData);
			else
				ctrlObjectList.UpdatePanel();
		}
		#endregion

		#region dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
	}
}
