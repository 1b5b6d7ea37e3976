using System.Windows.Forms;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Asks which user devices go into an exported catalog: the selected ones, all of them, or
    /// the ones the project uses. A choice with no devices behind it is disabled.
    /// </summary>
    public partial class ExportQuery : Form
    {
        public enum EXPORT_SELECTION
        {
            SEL_SELECTED_DEVICES,
            SEL_ALL_DEVICES,
            SEL_USED_DEVICES
        }

        public ExportQuery(bool bNoSelectedDevices, bool bNoUsedDevices)
        {
            InitializeComponent();

            m_rdSelected.Enabled = !bNoSelectedDevices;
            m_rdUsed.Enabled = !bNoUsedDevices;

            // The selection is offered first when there is one.
            if (bNoSelectedDevices)
                m_rdAll.Checked = true;
            else
                m_rdSelected.Checked = true;
        }

        public EXPORT_SELECTION getUserSelection()
        {
            if (m_rdSelected.Checked)
                return EXPORT_SELECTION.SEL_SELECTED_DEVICES;
            if (m_rdUsed.Checked)
                return EXPORT_SELECTION.SEL_USED_DEVICES;
            return EXPORT_SELECTION.SEL_ALL_DEVICES;
        }
    }
}
