/*
 * Analog-output settings panel: LoadSettings passes the panel to the LORMENEXType built from the
 * module ID, then creates and loads a helper that ConfirmSettings reuses to save.
 */
using System.Windows.Forms;

using norlatia.ModularConfigHandler;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
	internal partial class LORMENEXAnalogOUT : UserControl, SettingPanel
	{
		private ILoadAndSave m_EXM_Analog;

		public LORMENEXAnalogOUT()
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
		/// Requires an earlier LoadSettings call, which creates m_EXM_Analog.
		/// </summary>
		public void ConfirmSettings()
		{
			m_EXM_Analog.Save();
		}

		#endregion
	}
}
