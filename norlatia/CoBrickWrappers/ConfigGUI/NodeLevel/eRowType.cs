namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel
{
    /// <summary>
    /// Kind of a row of the object list (ObjectConfigTableRow.ucElementType): the two header rows
    /// of a record, one sorting first in ascending and one in descending order, and the rows of
    /// the objects themselves.
    /// </summary>
    public enum eRowType
    {
        Main,
        DeScMain,
        Element
    }
}
