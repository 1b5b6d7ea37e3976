using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;

namespace norlatia.IOWindowItems
{
	[Serializable()]
	public class IODTerminal : IODNodeBase
	{
		// Member Variables
		// as per macro
		string m_strIECAddress;									// Eg., %IX.0001.05.002 
		int m_symbolID;

		public ushort m_usTerminalNo;								// CoNode Index

		//Serialization data
		private TerminalInfo m_stSaveData;

		//Serialization data
		public byte _ucNumPointsInParent
		{
			get
			{
				return m_stLvlInfo._ucChildrenCount;
			}
		}

        public ushort _usObjectIndexInPDO
        {
            get
            {
                // The uppermost 4 bits of usIOTreeNodeID is reserved to be used as the index of this node to its parent node,
                // in the IO.mdb file. We will need this index to calculated/retrieve where in the PDO (the LPC object)
                // this CanTerminal is mapped.
                return ((ushort)((m_stSaveData.m_usIOTreeNodeID & (ushort)(0xF000)) >> 12));
            }
            set
            {
                // Keeps the low 12 bits of the node ID and puts the low 4 bits of value on top, so
                // ID 0x0123 with value 5 becomes 0x5123, and value 18 is stored as 2.
                m_stSaveData.m_usIOTreeNodeID = (ushort)(m_stSaveData.m_usIOTreeNodeID & (((ushort)(0xFFF))));
                m_stSaveData.m_usIOTreeNodeID = (ushort)
                    (m_stSaveData.m_usIOTreeNodeID | (ushort)((0xF & value) << 12));
            }
        }

		//Serialization data
		public ObjectPresentation _eTerminalType
		{
			get
			{
				return m_stSaveData._eTerminalType;
			}
			set
			{
				m_stSaveData._eTerminalType = value;
			}
		}
		//Serialization data
		public uint _uiVarTypeInPI
		{
			get
			{
				return m_stSaveData.m_ucVarTypeInPI;
			}
		}

		// -------------------------- from IONodeData --------------------------
		public eIoVarType VarType
		{
			get
			{
				return m_stSaveData._eVarType;
			}
			set
			{
				m_stSaveData._eVarType = value;
			}
		}

		public eIoInOutType IoType
		{
			get
			{
				return m_stSaveData._eIoType;
			}
			set
			{
				m_stSaveData._eIoType = value;
			}
		}

		public override int ID
		{
			get
			{
				return m_stSaveData.m_usIOTreeNodeID;
			}
			set
			{
				// Overwrites all 16 bits, including the PDO index in the top four bits, and keeps
				// only the low 16 bits of value.
				m_stSaveData.m_usIOTreeNodeID = (ushort)value;
			}
		}

		public override bool IsUseVarID
		{
			get
			{
				return true;
			}
		}

		public override int VarID
		{
			get
			{
				return m_symbolID;
			}
			set
			{
				m_stSaveData.m_usVarID = (ushort)value;
				m_symbolID = value;
				//part of data structure saved to mapped object
			}
		}

		// In bytes
		public override int DevOffset
		{
			get
			{
				return m_stSaveData._usOffsetInDeviceMap;
			}
			set
			{
				m_stSaveData._usOffsetInDeviceMap = (ushort)value;
			}
		}

		public override int BitNo
		{
			get
			{
				return m_stSaveData._ucBitPosInDeviceMap;
			}
			set
			{
				m_stSaveData._ucBitPosInDeviceMap = (byte)value;
			}
		}

		public override bool _bIsVarAssigned
		{
			get
			{
				return (VarID != -1);
			}
		}

		//Update the m_pConfigToolNode
		protected override void SyncToConfigToolNode()
		{
			CanTerminal ctNode = m_pConfigToolNode as CanTerminal;
			//save/update  data from config tool node
			m_usTerminalNo = ctNode._usTerminalNoInNode;
			SyncLayoutInfoToMappedObject();
			if (m_pConfigToolNode != null)
			{
				// Replaces the whole node ID, including the upper four bits that
				// _usObjectIndexInPDO reads.
				m_stSaveData.m_usIOTreeNodeID = m_pConfigToolNode._usNodeID;
			}
		}

		//Update the variables in thos class with the necesary data that should be saved in this mapped object
		protected void SyncLayoutInfoToMappedObject()
		{
			if (m_pConfigToolNode != null)
			{
				CanTerminal ctNode = m_pConfigToolNode as CanTerminal;
				m_stSaveData.m_usOffsetInPI = ctNode._usOffsetOfTerminalInBytes;
				m_stSaveData._eTerminalType = ctNode._ePresentation;

				// A false _bIsInNotOut gives an input point and true gives an output point.
				if (!ctNode._bIsInNotOut)
				{
					m_stSaveData._eIoType = eIoInOutType.eIN;
				}
				else
				{
					m_stSaveData._eIoType = eIoInOutType.eOUT;
				}
				// Byte, word and dword terminals all take a DWORD variable, so Check then requires
				// a DWORD variable for each of them. Only bit terminals record a bit position.
				switch (m_stSaveData._eTerminalType)
				{
					case ObjectPresentation.eDWord:
						m_stSaveData._eVarType = eIoVarType.eVARTYPE_DWORD;
						break;
					case ObjectPresentation.eWord:
						m_stSaveData._eVarType = eIoVarType.eVARTYPE_DWORD;
						break;
					case ObjectPresentation.eByte:
						m_stSaveData._eVarType = eIoVarType.eVARTYPE_DWORD;
						break;
					case ObjectPresentation.eBit:
						m_stSaveData._eVarType = eIoVarType.eVARTYPE_BOOLEAN;
						m_stSaveData.m_ucBitPosInPI = (byte)ctNode._usBitOffset;
						break;
					default:
						m_stSaveData._eVarType = eIoVarType.eVARTYPE_INVALIDVAR;
						break;
				};
				// Only the low byte of the data type is kept.
				m_stSaveData.m_ucVarTypeInPI = (byte)(ctNode._uiDataType & 0x000000FF);
			}
		}

		protected override void FromBytes(int iIndex, byte[] aryBytes)
		{
			index = iIndex;

			// The struct order must match GetBytes: TerminalInfo first, then LvlInfo.
			ArrayList aryStruct = new ArrayList();
			aryStruct.Add(m_stSaveData);
			aryStruct.Add(m_stLvlInfo);
			Utility.ConvertFromBYTEs(aryBytes, aryStruct);
			m_stSaveData = (TerminalInfo)aryStruct[0];
			m_stLvlInfo = (LvlInfo)aryStruct[1];
			// The stored ushort is converted back, because an unassigned variable is -1 in memory
			// but 65535 when saved.
			m_symbolID = IodManagerBase.ConvertStoredUnassignedVarID(m_stSaveData.m_usVarID);
		}

		#region constructors
		//Summary: NOTE: this constructor should be called only from the serialization library
		public IODTerminal(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// only called from the serialization library
		}
		public IODTerminal(int iIndex)
			: base(iIndex, 3)
		{
			//only one of m_aryBytes, stSaveData should have valid data at one time
			m_stSaveData.m_aryBytes = new byte[4];
			DevOffset = 0;
			BitNo = 0;
			VarID = -1;
			// The saved form of an unassigned variable is 65535, while VarID stays -1 so
			// _bIsVarAssigned reads false.
			m_stSaveData.m_usVarID = 65535;
			m_iLevel = 3;	// Tree node
		}

		public IODTerminal(int iIndex, byte[] aryBytes)
			: base(iIndex, 3, aryBytes)	// Tree node
		{
			//only one of m_aryBytes, stSaveData should have valid data at one time
			m_stSaveData.m_aryBytes = new byte[4];
		}
		#endregion

		// IODTerminal is the only IODNode class to override the Clone() method.
		//Called by base.Clone(), overriden for IODTerminal
		public override IONodeData Clone()
		{
			// Member-wise clone directly
			return MemberwiseClone() as IONodeData;
		}

		public override void CopyTo(IONodeData pCopyTo)
		{
			if (pCopyTo is IODTerminal)
			{
				IODTerminal pDeviceUsage = pCopyTo as IODTerminal;
				pDeviceUsage.m_symbolID = m_symbolID;
				pDeviceUsage.m_stSaveData = m_stSaveData;
				pDeviceUsage.m_strIECAddress = m_strIECAddress;
				pDeviceUsage.m_usTerminalNo = m_usTerminalNo;
			}
			base.CopyTo(pCopyTo);
		}

		public override byte[] GetBytes()
		{
			// put index into m_aryBytes
			m_stSaveData.m_aryBytes[0] = (byte)index;

			object[] aryStruct = new object[2];
			aryStruct[0] = m_stSaveData;
			aryStruct[1] = m_stLvlInfo;
			return Utility.ConvertToBYTEs(aryStruct);
		}

		//"attaches" the libraries IODNodeData to the config tool's CoBrickWrapperNode
		public override void AttachConfigToolNode(CoBrickWrapperNode pNode)
		{
			base.AttachConfigToolNode(pNode);

			CanTerminal ctNode = m_pConfigToolNode as CanTerminal;
			m_usTerminalNo = ctNode._usTerminalNoInNode;
			m_stSaveData.m_usIOTreeNodeID = m_pConfigToolNode._usNodeID;
		}

		//set the reference to the config tool node
		public override void SetConfigToolNode(CoBrickWrapperNode pNode, IOTreeNode pIOTreeNode)
		{
			CanTerminal ctNode = pNode as CanTerminal;
			m_usTerminalNo = ctNode._usTerminalNoInNode;
			base.SetConfigToolNode(pNode, pIOTreeNode);
		}

		public override int Check(eIoVarType eVartype, eIoInOutType eIotype, int iNumberOfArrayElements)
		{
			// Codes: 0 fits, 1 bit needed, 2 dword needed, 3 input needed, 4 output needed, 5
			// arrays not allowed. The array check runs first.
			if (iNumberOfArrayElements != 0)
				return 5;// Arrays are not allowed

			// An invalid variable type skips the type check. A terminal of invalid type accepts
			// any variable type.
			if (eVartype != eIoVarType.eVARTYPE_INVALIDVAR)
			{
				if (VarType == eIoVarType.eVARTYPE_BOOLEAN)
				{
					if (eVartype != eIoVarType.eVARTYPE_BOOLEAN)
					{
						return 1; // Bit variable required
					}
				}
				else if (VarType == eIoVarType.eVARTYPE_DWORD)
				{
					if (eVartype != eIoVarType.eVARTYPE_DWORD)
						return 2; // Byte or word variable required
				}
			}

			// An in-out variable skips the direction check. Any terminal that is not eIN requires
			// eOUT.
			if (eIotype != eIoInOutType.eINOUT)
			{
				if (m_stSaveData._eIoType == eIoInOutType.eIN)
				{
					if (eIotype != eIoInOutType.eIN)
					{
						return 3; // Input variable required
					}
				}
				else
				{
					if (eIotype != eIoInOutType.eOUT)
						return 4; // Ouput variable required
				}
			}

			return 0;
		}

		public string GetIECAddress(int iDriverID)
		{
			string strIECAddress;
			// Every type other than eIN gets the output prefix %Q.
			if (m_stSaveData._eIoType == eIoInOutType.eIN)
			{
				strIECAddress = "%I";
			}
			else
			{
				strIECAddress = "%Q";
			}

			switch (m_stSaveData._eTerminalType)
			{
				case ObjectPresentation.eDWord:
					strIECAddress = strIECAddress + "D";
					break;
				case ObjectPresentation.eWord:
					strIECAddress = strIECAddress + "W";
					break;
				case ObjectPresentation.eByte:
					strIECAddress = strIECAddress + "B";
					break;
				case ObjectPresentation.eBit:
					strIECAddress = strIECAddress + "X";
					break;
				// An unknown terminal type adds no size letter.
				default:
					break;
			}

			int iTempID = iDriverID;
			if (m_pManager.CurrentModelIsThunderLightning)
			{
				// On this model the driver part is always 0.
				iTempID = 0;
			}

			// For example, an input bit with driver 3, level 2 and terminal 5 gives
			// "%IX.3.02.005". Padding sets a minimum width, so wider numbers are not cut.
			return strIECAddress + string.Format(".{0}.{1:d2}.{2:d3}", iTempID, m_stLvlInfo[0], m_usTerminalNo);
		}
	}
}
