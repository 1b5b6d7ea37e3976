using System;
using norlatia.CatalogManager;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    /// <summary>
    /// Caption of the terminals of a mapped object: the object's index, subindex and parameter
    /// name, then the terminal text of the presentation, e.g. "[6000.01] Read inputs: Bit 3".
    /// Captions are kept by serializable mapped objects, so they are serializable too.
    /// </summary>
    [Serializable]
    public class DefaultCaption : CaptionGenerator
    {
        private IObjectData m_pObject;

        public DefaultCaption(IObjectData pObject)
        {
            m_pObject = pObject;
        }

        public string GetCaption(ObjectPresentation ePresentation, int iTerminalNo)
        {
            return Format(m_pObject._pEDSObject._stOBJEDS.dwMainIndex,
                          (byte)m_pObject._pEDSObject._stOBJEDS.dwSubIndex,
                          m_pObject._strParameterName,
                          GetTerminalText(ePresentation, iTerminalNo));
        }

        /// <summary>
        /// The object part as MappedObjectWrapper._strNodeName writes it, then the terminal text.
        /// </summary>
        internal static string Format(UInt16 usMainIndex, byte ucSubIndex, string strName, string strTerminal)
        {
            return String.Format("[{0:x4}.{1:x2}] {2}: {3}", usMainIndex, ucSubIndex, strName, strTerminal);
        }

        /// <summary>
        /// The terminal text of a presentation with the terminal number, as EmptyTerminal names
        /// it; an unassigned presentation gives an empty text.
        /// </summary>
        internal static string GetTerminalText(ObjectPresentation ePresentation, int iTerminalNo)
        {
            switch (ePresentation)
            {
                case ObjectPresentation.eULONG:
                    return String.Format(StringTbl.Term_Long, iTerminalNo);
                case ObjectPresentation.eDWord:
                    return String.Format(StringTbl.Term_DWord, iTerminalNo);
                case ObjectPresentation.eWord:
                    return String.Format(StringTbl.Term_Word, iTerminalNo);
                case ObjectPresentation.eByte:
                    return String.Format(StringTbl.Term_Byte, iTerminalNo);
                case ObjectPresentation.eBit:
                    return String.Format(StringTbl.Term_Bit, iTerminalNo);
                default:
                    return String.Empty;
            }
        }
    }

    /// <summary>
    /// Caption of a placeholder object (EmptyMappedObject) that has no object data, only the name
    /// and indices given to it.
    /// </summary>
    [Serializable]
    public class EmptyObjectCaption : CaptionGenerator
    {
        private string m_strName;
        private UInt16 m_usMainIndex;
        private byte m_ucSubIndex;

        public EmptyObjectCaption(string strName, UInt16 usMainIndex, byte ucSubIndex)
        {
            m_strName = strName;
            m_usMainIndex = usMainIndex;
            m_ucSubIndex = ucSubIndex;
        }

        public string GetCaption(ObjectPresentation ePresentation, int iTerminalNo)
        {
            return DefaultCaption.Format(m_usMainIndex, m_ucSubIndex, m_strName,
                                         DefaultCaption.GetTerminalText(ePresentation, iTerminalNo));
        }
    }

    /// <summary>
    /// Caption of a mapped entry whose object does not exist in the device: its indices and the
    /// "does not exist" text, whatever the presentation and terminal.
    /// </summary>
    [Serializable]
    public class NonExistentCaption : CaptionGenerator
    {
        private UInt16 m_usMainIndex;
        private byte m_ucSubIndex;

        public NonExistentCaption(UInt16 usMainIndex, byte ucSubIndex)
        {
            m_usMainIndex = usMainIndex;
            m_ucSubIndex = ucSubIndex;
        }

        public string GetCaption(ObjectPresentation ePresentation, int iTerminalNo)
        {
            return String.Format("[{0:x4}.{1:x2}] {2}", m_usMainIndex, m_ucSubIndex, StringTbl.Term_NotExist);
        }
    }
}
