/*
 * Contracts for node configuration panels, which are initialized with their owner node, refreshed
 * and asked to confirm changes, plus setting panels bound to a tree node and a PDO dialog that
 * holds PDO info.
 */
using System.Windows.Forms;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel
{
    public interface INodeConfigPanel
    {
        void Initialize(norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper pOwner);

        bool UpdatePanel();

        bool ConfirmChange();
    }
}

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    public interface ISettingPanel
    {
        TreeNode _trTreeNode
        {
            set;
        }

        void UpdateData();
    }

    public interface PDODialog
    {
        PdoInfo p_PdoInfo
        {
            get;
            set;
        }
    }
}
