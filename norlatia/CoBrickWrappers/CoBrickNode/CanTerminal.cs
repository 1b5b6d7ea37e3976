/*
 * Models one terminal, either a single bit or a fixed-size element, inside a mapped object of a
 * PDO, and works out where that terminal sits in bytes and bits. The node ID packs two fields: its
 * top four bits hold the object's index in the PDO and its low twelve bits hold the terminal
 * number, which the offset and naming members read back. The terminal keeps links to both the
 * owning PDO and the mapped object. Level info, data type, offsets and name are read through the
 * mapped object, so that link must be set before those members are used.
 */
using System;
using norlatia.IOWindowItems;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    public class CanTerminal : CoBrickWrapperNode
    {
        protected ObjectPresentation eObjPresentation;
        protected MappedObjectWrapper m_pParentMappedObj;
        private byte m_ucNumPointsInParent;
        private UInt16 m_usTerminalNoInNode;
        protected PDOWrapper m_pParent;
        protected CaptionGenerator m_pCaptionGenerator;

        public override CoBrickWrapperNode _pParent
        {
            get { return (CoBrickWrapperNode)m_pParent; }
        }

        public UInt16 _usTerminalNoInNode
        {
            get { return m_usTerminalNoInNode; }
            set { m_usTerminalNoInNode = value; }
        }

        public override int _usSizeInLGIOInf
        {
            get
            {
                return Defines.LGIOINF_LV3_SIZE;
            }
        }

        public override LvlInfo _stLvlInfo
        {
            get
            {
                LvlInfo rLevelInfo = new LvlInfo();
                // Index 2 is the mapped object, 1 its parent and 0 its grandparent, so the mapped
                // object needs two ancestors or this getter throws NullReferenceException.
                rLevelInfo[2] = m_pParentMappedObj._usNodeID;
                rLevelInfo[1] = m_pParentMappedObj._pParent._usNodeID;
                rLevelInfo[0] = m_pParentMappedObj._pParent._pParent._usNodeID;
                rLevelInfo._ucChildrenCount = m_ucNumPointsInParent;
                return rLevelInfo;
            }
        }

        public virtual UInt32 _uiDataType
        {
            get
            {
                return m_pParentMappedObj._uiDataType;
            }
        }

        public bool _bIsInNotOut
        {
            get
            {
                PDOWrapper pRxTxPD = _pParent as PDOWrapper;
                return pRxTxPD._bIsInNotOut;
            }
        }

        public ObjectPresentation _ePresentation
        {
            get
            {
                return eObjPresentation;
            }
        }
        public UInt16 _usOffsetOfObjectInBytes
        {
            get
            {
                // The cast keeps only the low 16 bits of the mapped object's byte offset.
                return (ushort)m_pParentMappedObj._uiByteOffsetInPI;
            }
        }
        public UInt16 _usBitOffset
        {
            get
            {
                if (eObjPresentation != ObjectPresentation.eBit)
                {
                    return 0;
                }
                // Bit position within its byte: terminal 13 gives bit 5.
                return (ushort)(_usTerminalID % 8); // Bit#
            }
        }
        public UInt16 _usOffsetOfTerminalInBytes
        {
            get
            {
                if (eObjPresentation != ObjectPresentation.eBit)
                {
                    // Element size is 2 to the power (presentation value minus 1) bytes: with
                    // presentation value 3, object offset 10 and terminal 2 the result is 10 + 4 *
                    // 2 = 18.
                    return (UInt16)(_usOffsetOfObjectInBytes + (1 << ((byte)eObjPresentation - 1)) * _usTerminalID); // offset of other types = type size(byte,word,long) * dtat#, e.g.: 1(word)*1;2(word)*1....
                }
                // Bits pack eight per byte: terminal 13 at object offset 10 lands in byte 10 + 13
                // / 8 = 11.
                return (UInt16)(_usOffsetOfObjectInBytes + (_usTerminalID / 8));// offset of bit = 1 * bit#
            }
        }

        /// <summary>
        /// Builds a terminal from an explicit position: the terminal number fills the low twelve
        /// bits and the object index the top four, and since the two writes touch separate bits
        /// their order does not matter.
        /// </summary>
        public CanTerminal(ObjectPresentation ePresentation, PDOWrapper pOwnerPDO, MappedObjectWrapper pParenObject, UInt16 usOffset, Byte ucNumPoints)
        {
            m_pParent = pOwnerPDO;
            m_pParentMappedObj = pParenObject;
            eObjPresentation = ePresentation;
            SetTerminalID(usOffset);
            // Only the low four bits of the mapped object's ID survive the setter, e.g. an ID of
            // 18 stores index 2.
            _usObjectIndexInPDO = (UInt16)(pParenObject._usNodeID);
            m_ucNumPointsInParent = ucNumPoints;
        }

        /// <summary>
        /// Builds a terminal from an IODTerminal, copying its ID whole into the packed node ID
        /// instead of assembling the two fields.
        /// </summary>
        public CanTerminal(PDOWrapper pPDO, MappedObjectWrapper pParenObject, IODTerminal pNV, UInt16 usTermNo)
        {
            m_usTerminalNoInNode = usTermNo;
            //Create the mapping info(need to record the bit/parent) and the property of terminal/term
            m_pParent = pPDO;
            m_usNodeID = (UInt16)pNV.ID;
            // Add the ref to parent Mapped Object
            m_pParentMappedObj = pParenObject;
            eObjPresentation = pNV._eTerminalType;

            m_ucNumPointsInParent = pNV._ucNumPointsInParent;
        }

        /// <summary>
        /// Rebinds the terminal to another mapped object and takes that object's parent as the
        /// owning PDO; the cast throws if that parent is not a PDOWrapper, and the packed node ID
        /// stays as it was.
        /// </summary>
        public void SetNewParent(MappedObjectWrapper pParenObject)
        {
            m_pParentMappedObj = pParenObject;
            m_pParent = (PDOWrapper)pParenObject._pParent;
        }

        public override String _strNodeName
        {
            get
            {
                return m_pParentMappedObj._pCaption.GetCaption(eObjPresentation, _usTerminalID);
            }
        }
        public override UInt16 _usNodeID
        {
            get
            {
                return m_usNodeID;
            }
        }
        public UInt16 _usObjectIndexInPDO
        {
            get
            {
                return (UInt16)((m_usNodeID & 0xF000) >> 12);
            }
            set
            {
                // Clears the index bits and writes the new index masked to 0-15, so 17 is stored
                // as 1 while the terminal number is kept.
                m_usNodeID &= 0x0FFF;
                m_usNodeID |= (UInt16)((0x0F & value) << 12);
            }
        }
        public void SetTerminalID(UInt16 usID)
        {
            // Keeps the object index and replaces the low twelve bits; numbers above 4095 wrap,
            // e.g. 0x1005 becomes 5.
            m_usNodeID &= 0xF000;
            m_usNodeID |= (UInt16)((0x0FFF) & (usID));
        }
        public UInt16 _usTerminalID
        {
            get
            {
                return (UInt16)(m_usNodeID & 0x0FFF);
            }
        }

        public override String ToString()
        {
            return m_pParent.ToString() + "->" + _strNodeName;
        }
    }


}
