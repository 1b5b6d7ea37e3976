/*
 * Shows a master node's ID, baud rate and revision; SetMaster swaps the binding source's data, and
 * the bound labels refresh from it.
 */
namespace norlatia.CoBrickWrappers.ConfigGUI
{
    public partial class ConfigMasterHeader : System.Windows.Forms.UserControl
    {
        // Public Services
        public ConfigMasterHeader()
        {
            InitializeComponent();
        }

        
        public void SetMaster(norlatia.CoBrickWrappers.CoBrickNode.MasterNodeWrapper pNode)
        {
            // The baud rate text is the number followed by the table suffix.
            headerInfoBindingSource.DataSource = new HeaderInfo (pNode._usNodeID,
                string.Format("{0}{1}", pNode._usBaudrate, norlatia.Misc.StringTbl.Baudrate_Surfix),
                pNode._uiRev);
        }
    }
}
