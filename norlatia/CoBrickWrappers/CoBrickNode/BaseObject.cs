/*
 * Presentation widths for an object's value, and an interface that builds a caption from a
 * presentation and a terminal number.
 */
namespace norlatia.CoBrickWrappers.CoBrickNode
{
    #region ObservableObject

    public enum ObjectPresentation
    {
        eUnAssigned,
        eByte,
        eWord,
        eDWord,
        eULONG,
        eBit
    }

    public interface CaptionGenerator
    {
        string GetCaption(ObjectPresentation ePresentation, int iTerminalNo);
    }
    #endregion
}
