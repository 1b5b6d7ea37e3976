/*
 * Analog-input settings panel: LoadSettings first passes the panel to the LORMENEXType built from
 * the module ID, then creates and loads a helper that ConfirmSettings reuses to save.
 */
using System;
using System.Windows.Forms;

using norlatia.ModularConfigHandler;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
	internal partial class LORMENEXAnalogIN : UserControl, SettingPanel
	{
		private ILoadAndSave m_EXM_Analog;

		public LORMENEXAnalogIN()
		{
			InitializeComponent();
		}

		#region SettingPanel Members

		public void LoadSettings(ConfigurationData pConfData)
		{
			LORMENEXType.CreateLORMENEXType(pConfData._pUnit._usModuleID).Visit(this);
			m_EXM_Analog = ILoadAndSave.Create(this, pConfData);
			m_EXM_Analog.Load();
		}

		/// <summary>
		/// Handlers attach directly to the range combo box's SelectedIndexChanged.
		/// </summary>
		public event EventHandler SelectedRangeChanged
		{
			add { cmbRange.SelectedIndexChanged += value; }
			remove { cmbRange.SelectedIndexChanged -= value; }
		}

		/// <summary>
		/// Requires an earlier LoadSettings call, which creates m_EXM_Analog.
		/// </summary>
		public void ConfirmSettings()
		{
			m_EXM_Analog.Save();
		}

		#endregion
	}
}
