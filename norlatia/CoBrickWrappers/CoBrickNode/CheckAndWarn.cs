/*
 * Wrapped tree items set up their tree nodes through a ConfigTreeView, which has one InitTreeNode
 * overload per wrapper type; the enum lists the kinds of slave warning.
 */
namespace norlatia.CoBrickWrappers.CoBrickNode
{
    internal interface CoBrickTreeItem
    {
        void InitTreeNode(ConfigTreeView pView);
    }

    public interface ConfigTreeView
    {
        void InitTreeNode(MappedObjectWrapper pNode);

        void InitTreeNode(NodeWrapper pNode);

        void InitTreeNode(PDOWrapper pNode);
    }

    internal enum SlaveWarnings
    {
        SyncSetToLowLimit,
        SyncAdjusted,
        HB_OutOfSync,
        HB_NoValidSetting,
        PDO_UnsupportedTransType
    }
}
