/*
 * Stands in for a terminal of an EmptyMappedObject: it reports its own data type, taken from the
 * IODTerminal at construction, instead of the mapped object's, and builds its name from fixed text
 * tables. CreateCanTerminal turns it into an ordinary CanTerminal bound to a real mapped object.
 */
using System;
using norlatia.Misc;
using norlatia.IOWindowItems;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    internal class EmptyTerminal : CanTerminal
    {
        UInt32 m_uiDataType;
        public EmptyTerminal(PDOWrapper pPDO, EmptyMappedObject pEmpObj, IODTerminal pNV, UInt16 usTermNo)
            : base(pPDO, pEmpObj, pNV, usTermNo)
        {
            m_uiDataType = pNV._uiVarTypeInPI;
        }

        public CanTerminal CreateCanTerminal(MappedObjectWrapper pParentMappedObject, UInt16 usTermNo)
        {
            // The new terminal's PDO is the target object's parent, which must be a PDOWrapper;
            // InitByConfigToolNode is then called on the same node data with the finished
            // terminal.
            CanTerminal pTerm = new CanTerminal((PDOWrapper)pParentMappedObject._pParent, pParentMappedObject, (IODTerminal)m_pIODNodeData, usTermNo);
            m_pIODNodeData.InitByConfigToolNode(pTerm);
            return pTerm;
        }

        public override UInt32 _uiDataType
        {
            get
            {
                return m_uiDataType;
            }
        }
        
        public override String _strNodeName
        {
            get
            {
                String strPresent = String.Empty;
                // Presentations outside these five leave the format empty, so the inner
                // String.Format yields an empty string.
                switch (eObjPresentation)
                {
                    case ObjectPresentation.eULONG:
                        strPresent = StringTbl.Term_Long;
                        break;
                    case ObjectPresentation.eDWord:
                        strPresent = StringTbl.Term_DWord;
                        break;
                    case ObjectPresentation.eWord:
                        strPresent = StringTbl.Term_Word;
                        break;
                    case ObjectPresentation.eByte:
                        strPresent = StringTbl.Term_Byte;
                        break;
                    case ObjectPresentation.eBit:
                        strPresent = StringTbl.Term_Bit;
                        break;
                }

                // The mapped object's ID and the presentation text, filled with the terminal
                // number, are slotted into the empty-terminal format.
                return String.Format(StringTbl.Term_Empty, m_pParentMappedObj._usNodeID, String.Format(strPresent, _usTerminalID));
            }
        }
    }

    
}
