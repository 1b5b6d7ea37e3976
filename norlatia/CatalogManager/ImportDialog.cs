using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Lists the devices of a catalog archive with a tick box each; the ticked ones are imported.
    /// The ticking rules (read-only, existing and used devices) are those of ImportCatalogControl.
    /// </summary>
    public partial class ImportDialog : Form
    {
        private List<CatalogDevice> m_lstSelectedDevices = new List<CatalogDevice>();

        public ImportDialog(CatalogManagerMain pCatalogMain, List<CatalogDevice> lstArchiveDevices)
        {
            InitializeComponent();
            ctrlImportCatalog.SetDevices(pCatalogMain, lstArchiveDevices);
        }

        /// <summary>
        /// The devices ticked when OK was pressed. The list is taken on the UI thread, because the
        /// caller reads it from its background import task.
        /// </summary>
        public List<CatalogDevice> _lstSelectedDevices
        {
            get { return m_lstSelectedDevices; }
        }

        private void m_OK_Click(object sender, EventArgs e)
        {
            m_lstSelectedDevices = ctrlImportCatalog._lstSelectedDevices;
        }
    }
}
