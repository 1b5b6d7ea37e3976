/*
 * Models a mapped object built from a terminal rather than from catalog data: it takes its node ID
 * and presentation from that terminal and derives its byte length from the types of its
 * EmptyTerminal children instead of from a data type.
 */
using System;
using norlatia.IOWindowItems;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    public class EmptyMappedObject : MappedObjectWrapper
    {
        public EmptyMappedObject(IODTerminal pNV, PDOWrapper pParentPDO) :
            base(pParentPDO)
        {
            // Slot 2 of the terminal's level info is the same slot that
            // MappedObjectWrapper._stLvlInfo fills with this object's own node ID.
            m_usNodeID = pNV._stLvlInfo[2];
            m_ePresentation = pNV._eTerminalType;
        }
        //Keeps overriden accept
        //Just supplies the Concrete EmptyObject as parmeter
        public override bool Accept(TakeOverVisitor pVisitor)
        {
            return pVisitor.Visit(this);
        }
        //overriden properties
        public override string _strNodeName
        {
            get
            {
                return "";
            }
        }
        public override short _sByteLengthFromEDS
        {
            get
            {
                //Calculate via its IONV children
                short sByteCount = 0;
                IODTerminal pNV;
                // Every child must be an EmptyTerminal whose node data is an IODTerminal, or the
                // casts throw.
                foreach (EmptyTerminal pTerm in m_lstChildren)
                {
                    pNV = (IODTerminal)pTerm._pIODNodeData;
                    // Bits are summed first and divided once. For example, three eBit children
                    // plus one eByte give 3 + 8 = 11 bits, and 11 / 8 = 1 byte, with the leftover
                    // bits dropped. Any other terminal type throws ArgumentException.
                    switch(pNV._eTerminalType)
                    {
                        case ObjectPresentation.eByte:
                            sByteCount += 8;
                            break;
                        case ObjectPresentation.eWord:
                            sByteCount += 16;
                            break;
                        case ObjectPresentation.eDWord:
                            sByteCount += 32;
                            break;
                        case ObjectPresentation.eBit:
                            sByteCount += 1;
                            break;
                        default:
                            throw new System.ArgumentException();
                    }
                }
                sByteCount /= 8;
                return sByteCount;
            }
        }
    }
}
