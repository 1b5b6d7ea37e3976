using System.Windows.Forms;
using norlatia.Misc;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Shown when a device ticked for import has the key of a device already in the catalog. It
    /// shows both side by side; Yes replaces the catalog device, No leaves it and unticks the
    /// archive one.
    /// </summary>
    public partial class OverrideWarning : Form
    {
        public OverrideWarning(CatalogDevice pArchiveDevice, CatalogDevice pCatalogDevice)
        {
            InitializeComponent();

            m_lblMessage.Text = string.Format(Messages.CATA_DEVICEALREADYEXISTS, pArchiveDevice.bstrDeviceCatalogKey);
            ctrlArchiveDevice.SetEDS(pArchiveDevice);
            ctrlCatalogDevice.SetEDS(pCatalogDevice);
        }
    }
}
