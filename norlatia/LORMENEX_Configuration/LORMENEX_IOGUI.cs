/*
 * Builds a dialog for editing one module's I/O configuration from a ConfigurationData object. The
 * constructor fills the header, picture, title and comment text, then adds a tab and its setting
 * panel only for each I/O type the configuration has points for, and loads settings into those
 * panels. When the dialog closes with OK, each registered panel confirms its values, the changes
 * are written back through ReflectChangesToNode, and any reported errors are shown; if
 * ShowErrorMessages returns true, closing is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.GenericIO;
using norlatia.CatalogManager;
using norlatia.Misc;
using norlatia.Properties;

namespace norlatia.LORMENEX_Configuration {
    public partial class LORMENEX_IOGUI : Form {
        private ConfigurationData m_pConfigData;
        /// <summary>
        /// Holds only the panels whose tab is shown, in the order their tabs were added, so loading
        /// and confirming skip I/O types without points.
        /// </summary>
        private List<SettingPanel> m_lstSettingPanels = new List<SettingPanel>();

        public LORMENEX_IOGUI(ConfigurationData pConfData)
            {
            InitializeComponent();

            m_pConfigData = pConfData;
            //  Visualize the Header
            ctrlHeader.SetModuleHeaderData(pConfData._bmpBitmap, pConfData._pUnit);
            //  Visualize the Image
            picModuleImage.Image = pConfData._bmpBitmap;

            this.Text = pConfData._pUnit._strName;

            //  Make sure there are no TabPages
            tabSettings.TabPages.Clear();
            // The designer adds all five pages, so they are cleared first and the information tab
            // is always added back as the first page.
            tabSettings.TabPages.Add(tbpInformation);
            // This replaces the resource text the designer put in the box.
            rchInfoText.Text = pConfData._strModuleComments;

            //  File all the possible tabs, we always have information tab
            foreach (Profile_401.IO_TYPE type in Enum.GetValues(typeof(Profile_401.IO_TYPE)))
                {
                // Enum order fixes tab order, and enum values without a case here add nothing.
                switch (type)
                    {
                    case Profile_401.IO_TYPE.DIN:// Digital Input
                        if (pConfData.HasPoint(type))
                            {
                            tabSettings.TabPages.Add(tbpDigitalIN);
                            m_lstSettingPanels.Add(ctrlDigitalIn);
                            }
                        break;
                    case Profile_401.IO_TYPE.DOUT:// Digital Output
                        if (pConfData.HasPoint(type))
                            {
                            tabSettings.TabPages.Add(tbpDigitalOUT);
                            m_lstSettingPanels.Add(ctrlDigitalOut);
                            }
                        break;
                    case Profile_401.IO_TYPE.AIN:// Analog input
                        if (pConfData.HasPoint(type))
                            {
                            tabSettings.TabPages.Add(tbpAnalogIN);
                            m_lstSettingPanels.Add(ctrlLORMENEXAnalogIN);
                            }
                        break;
                    case Profile_401.IO_TYPE.AOUT: //Analog Output
                        if (pConfData.HasPoint(type))
                            {
                            tabSettings.TabPages.Add(tbpAnalogOUT);
                            m_lstSettingPanels.Add(ctrlLORMENEXAnalogOUT);
                            }
                        break;
                    }
                }
            //  Start loaing the settings
            foreach (SettingPanel panel in m_lstSettingPanels)
                {
                // Loading runs only after the panel list is complete.
                panel.LoadSettings(pConfData);
                }
            //  Add a very simple help button
            btnHelp.SetForm(this);
            }

        //  Checks all SettingPanels for Configuration errors before closing the form
        private void LORMENEX_IOGUI_FormClosing(object sender, FormClosingEventArgs e) {
            // Any result other than OK closes without confirming or writing back.
            if (this.DialogResult == DialogResult.OK) {
                foreach (SettingPanel panel in m_lstSettingPanels) {
                    panel.ConfirmSettings();
                }
                // Panels confirm first so their values are in the configuration before it is
                // reflected to the node.
                var pConfErrorText = new ConfigurationData.ConfigurationErrorText(m_pConfigData.ReflectChangesToNode());
                if (pConfErrorText.ShowErrorMessages( this))
                    {
                    // Keeps the dialog open so the user can correct the reported errors.
                    e.Cancel = true;
                }
            }
        }
    }
}
