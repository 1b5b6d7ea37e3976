using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.ModularConfigHandler;

namespace norlatia.GenericIO
{
    /// <summary>
    /// Settings panel for analog output channels: scale, offset and the fallback mode and value.
    /// </summary>
    internal partial class GenericAnalogOUT : UserControl, LORMENEX_Configuration.SettingPanel
    {
        private ILoadAndSave m_pGen_AnalogOut;

        public GenericAnalogOUT()
        {
            InitializeComponent();
        }

        public void LoadSettings(ConfigurationData pConfData)
        {
            // As for the analog inputs, the page is only bound when the module has analog outputs.
            if (pConfData._pUnit._pStrategy.GetMainIdxForIOtype(Profile_401.IO_TYPE.AOUT) != 0)
            {
                m_pGen_AnalogOut = ILoadAndSave.Create(this, pConfData);
                m_pGen_AnalogOut.Load();
            }
        }

        public void ConfirmSettings()
        {
            // Nothing is saved while LoadSettings has not bound the page.
            if (m_pGen_AnalogOut != null)
                m_pGen_AnalogOut.Save();
        }
    }
}
