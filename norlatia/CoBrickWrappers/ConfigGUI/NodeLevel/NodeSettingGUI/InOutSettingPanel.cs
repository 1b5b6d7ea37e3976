using System.Windows.Forms;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    /// <summary>
    /// The page shown for the input and output folders of the process-image tree. These folders
    /// have no setting of their own; the page names the folder and says where the settings are.
    /// </summary>
    public partial class InOutSettingPanel : UserControl, ISettingPanel
    {
        private TreeNode m_trTreeNode;

        public InOutSettingPanel()
        {
            InitializeComponent();
        }

        public TreeNode _trTreeNode
        {
            set { m_trTreeNode = value; }
        }

        public void UpdateData()
        {
            // The folder node's text is the localized "Input" or "Output".
            m_lblDirection.Text = (m_trTreeNode == null) ? string.Empty : m_trTreeNode.Text;
        }
    }
}
