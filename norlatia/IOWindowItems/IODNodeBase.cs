#region Using directives

using System;
using System.Runtime.Serialization;
using ComSystem.IODriver.Library;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;
using ArrayList = System.Collections.ArrayList;
using norlatia.CoBrickWrappers.Misc;

#endregion

namespace norlatia.IOWindowItems
{
	#region TerminalInfo struct

	[Serializable]
	public struct TerminalInfo
	{
		#region Variables

		// Variable to get the variable from 
		//All the buffer is in big-endian format
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 4)] public byte[] m_aryBytes;

		// Path to access the variable
		//All the bufer is in big-endian format
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] public ushort m_usVarID; //Actually, is not used never.
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public byte m_ucVarTypeInPI;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public byte m_ucVarTypeInDevMap; //This variable only uses 5 bits
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] public ushort m_usOffsetInPI;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public byte m_ucBitPosInPI;
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] public byte m_ucReserved;

		// ID of the IOTreeNode associated to this terminal
		[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)] public ushort m_usIOTreeNodeID;

		// Returns the array position in the PI (it is not necessary to manage it)
		//(to know the real position in memory, jst the PI start address is needed in the memory map)
		public ushort _usOffsetInDeviceMap
		{
			get
			{
				//Translation to big-endian order 
				return (ushort)(m_aryBytes[1] + (m_aryBytes[2] << 8));
			} //Order of the bytes in the device map
			set
			{
				m_aryBytes[2] = (byte)((value >> 8) & 0xFF);
				m_aryBytes[1] = (byte)(value & 0xFF);
			}
		}
		public byte _ucBitPosInDeviceMap
		{
			get { return m_aryBytes[3]; } //Order of the bytes in the device map
			set { m_aryBytes[3] = value; }
		}

		// Returns the type of the variable.
		//This var is only used when the member is selected to put it into the device map.
		//The order of teh bits is: 
		//xxx11122
		//x are lost
		//3 Bits to encode the object presentation
		//2 bits to encode the direction of the variable
		//2 bits to encode the type (byte, n bytes, bit)
		public eIoVarType _eVarType
		{
			get
			{
				// Bits 0-1 give the size: 01 means byte and 10 means bit. 00 and 11 are invalid.
				switch (m_ucVarTypeInDevMap & 0x03)
				{ // 11b bits are considered
					case 0x01:
						return eIoVarType.eIoVarTypeByte;
					case 0x02:
						return eIoVarType.eIoVarTypeBit;
					default:
						return eIoVarType.eIoVarTypeInvalid;
				}
			}
			set
			{
				// The setter clears bits 0-1 first. Any value other than Bit is stored as Byte, so
				// Invalid cannot be written back.
				m_ucVarTypeInDevMap &= 0xFC;
				switch (value)
				{
					case eIoVarType.eIoVarTypeBit:
						m_ucVarTypeInDevMap |= 0x02;
						break;
					default:
						m_ucVarTypeInDevMap |= 0x01;
						break;
				}
			}
		}
		public eIoInOutType _eIoType
		{
			get
			{
				// Bits 2-3 give the direction: 01 means input, 10 means output and 11 means both.
				switch ((m_ucVarTypeInDevMap & 0x0C) >> 2)
				{ //Shift 2 and considers 2 bits
					case 0x01:
						return eIoInOutType.eInput;
					case 0x02:
						return eIoInOutType.eOutput;
					case 0x03:
						return eIoInOutType.eBoth;
					default:
						return eIoInOutType.eInvalid;
				}
			}
			set
			{
				// After the bits are cleared, an unlisted value such as eInvalid leaves both bits
				// zero, which reads back as invalid.
				m_ucVarTypeInDevMap &= 0xF3;
				switch (value)
				{
					case eIoInOutType.eInput:
						m_ucVarTypeInDevMap |= 0x04;
						break;
					case eIoInOutType.eOutput:
						m_ucVarTypeInDevMap |= 0x08;
						break;
					case eIoInOutType.eBoth:
						m_ucVarTypeInDevMap |= 0x0C;
						break;
				}
			}
		}
		public ObjectPresentation _eTerminalType
		{
			get
			{
				// Bits 4-6 give the presentation, and bit 7 is never read. For example, 0x35 gives
				// presentation 3, input and byte.
				int iType = (int)((m_ucVarTypeInDevMap & 0x70) >> 4);
				return (ObjectPresentation)iType;
			}
			set
			{
				m_ucVarTypeInDevMap &= 0x8F;
				// Only bits 4-6 were cleared, so a presentation value above 7 would spill into bit
				// 7 or beyond the byte.
				m_ucVarTypeInDevMap |= (byte)((int)value << 4);
			}
		}
		#endregion
	}
	#endregion

	#region IODNodeBase class

	/// <summary>
	/// Abstract class that all the commons elements of the two "IOD" classes that we must implement 
	/// to use our manager (IODDevice and IODTerminal)
	/// This class must be in charge of being always coherent with the CoBrickWrapper node associated 
	/// to these NodeData
	/// </summary>
	[Serializable]
	public abstract class IODNodeBase : IONodeData, ISerializable
	{
		#region Variables

		[NonSerialized] public IodManager m_pManager; // The IOD manager will be always needed, so we initialize to that value

		protected bool m_bNewInstance; // Tells us if we are creating the instance (tells to the constructor don't create a new iNodeData) or not
		protected LvlInfo m_stLvlInfo; // The levels of this node (inherited from the CoBrickWrapper node)
		protected String m_strCaption; // The caption of this node (inherited from the CoBrickWrapper node)
		protected CoBrickWrapperNode m_pConfigToolNode; // The config tool node associated to this node (to know the description and the path to the object in the device, etc.)
		protected int m_iLevel; // The level that this node belongs

		#endregion

		#region Access methods

		public override Int32 Level
		{ get { return m_iLevel; } }

		/// <summary>
		/// The ID is the level-info entry for this node's level, so m_iLevel must be at least 1.
		/// </summary>
		public override Int32 ID
		{
			get { return (m_stLvlInfo[m_iLevel - 1]); }
			set { m_stLvlInfo[m_iLevel - 1] = (UInt16)value; }
		}

		// The inherifted classes copy the config tool node data to their fields in this method
		// We consider these fields as their "real values" in the project file. 
		// In other words, always is coherent the config tool node with these fields but we don't save from the config tool node. 
		// We save here. And we load here too.
		protected abstract void SyncToConfigToolNode();

		public LvlInfo _stLvlInfo
		{ get { return m_stLvlInfo; } }

		public CoBrickWrapperNode _pConfigToolNode
		{
			get { return (m_pConfigToolNode); }
			set { m_pConfigToolNode = value; }
		}

		public virtual bool _bIsVarAssigned
		{
			get { return false; }
		}

		public virtual Int32 _iChildrenCount
		{
			get
			{
				if (m_pConfigToolNode == null)
					return 0;
				else
					return m_pConfigToolNode._lstChildren.Count;
			}
		}

		public virtual ArrayList _lstChildren
		{
			get
			{
				// Unlike _iChildrenCount, this has no null check, so it needs an attached config
				// tool node.
				return (m_pConfigToolNode._lstChildren);
			}
		}

		#endregion

		#region Serialization methods

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Getting privite members of derived classes
			foreach (System.Reflection.FieldInfo Field in this.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
			{
				if (!Field.IsNotSerialized)
				{
					info.AddValue(Field.Name, Field.GetValue(this));
				}
			}
		}

		/// <summary>
		/// The deserialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public IODNodeBase(SerializationInfo info, StreamingContext context)
            : base(0)
		{
			foreach (System.Reflection.FieldInfo Field in this.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
			{
				if (!Field.IsNotSerialized)
				{
					Field.SetValue(this, info.GetValue(Field.Name, Field.FieldType));
				}
			}

			// The streaming context must carry a ProjectWrapper, because the manager is not
			// serialized and is restored from it.
			m_pManager = ((ProjectWrapper)context.Context)._pIodManager;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for the object IODNodeBase
		/// </summary>
		/// <param name="iIndex">The index of this node</param>
		protected IODNodeBase(Int32 iIndex, Int32 iLevel)
			: base(iIndex)
		{
			m_bNewInstance = true;
			m_iLevel = iLevel;
			m_strCaption = "Undefined";
		}

		/// <summary>
		/// Constructor for the object IODNodeBase
		/// </summary>
		/// <param name="iIndex">The index of this node</param>
		protected IODNodeBase(Int32 iIndex, Int32 iLevel, Byte[] aryBytes)
			: base(iIndex, aryBytes)
		{
			m_bNewInstance = false;
			m_iLevel = iLevel;
		}
		#endregion

		#region public override void InitByConfigToolNode(CoBrickWrapperNode pNode)
		// Called by the config tool node so it is the opposite of "AttachConfigToolNode".
		/// <summary>
		/// Initalization of the NodeData with information from the pNode
		/// </summary>
		/// <param name="pNode"></param>
		public virtual void InitByConfigToolNode(CoBrickWrapperNode pNode)
		{
			m_pConfigToolNode = pNode;
			// The back-reference is set before syncing, so the node and its data point at each
			// other.
			pNode._pIODNodeData = this;
			m_strCaption = m_pConfigToolNode._strNodeName;
			m_stLvlInfo = m_pConfigToolNode._stLvlInfo;
			SyncToConfigToolNode();
		}
		#endregion

		#region public virtual void AttachConfigToolNode(CoBrickWrapperNode pNode)
		// Called when we don't have yet the config tool node associated to us (i.e. if we are deserializing) so it is the opposite of "InitByConfigToolNode".
		/// <summary>
		/// Associate this NodeData with a config tool node
		/// </summary>
		/// <param name="pStaticNode"></param>
		public virtual void AttachConfigToolNode(CoBrickWrapperNode pNode)
		{
			m_pConfigToolNode = pNode;
			pNode._pIODNodeData = this;
			m_strCaption = m_pConfigToolNode._strNodeName;
		}
		#endregion

		#region public virtual void SetConfigToolNode(CoBrickWrapperNode pNode, IOTreeNode pIOTreeNode)

		/// <summary>
		/// If we are drag & draging one config tool node or if we choose change the port (from the IODDevice UI) 
		/// we don't need to get the static information again so we just change this in the reference to keep this NodeData coherent
		/// with its config tool node
		/// </summary>
		/// <param name="pNode"></param>
		public virtual void SetConfigToolNode(CoBrickWrapperNode pNode, IOTreeNode pIOTreeNode)
		{
			m_pConfigToolNode = pNode;
			pNode._pIODNodeData = this;
			m_strCaption = m_pConfigToolNode._strNodeName;
			if (pIOTreeNode != null)
			{
				// The first element of ChainOfData supplies the ID passed as the first argument.
				m_pManager.NeedToUpdateNode(pIOTreeNode.ChainOfData[0].ID, m_iLevel, pIOTreeNode.ChainOfData, this, false, false);
			}
		}
		#endregion

		#region public virtual void CopyTo(IONodeData pCopyTo)
		/// <summary>
		/// Creates new instance of the IODNodeBase from the bytes
		/// stored in this class
		/// </summary>
		/// <param name="pCopyTo">The pointer where we want to save these bytes</param>
		public virtual void CopyTo(IONodeData pCopyTo)
		{
			if (pCopyTo is IODNodeBase)
			{
				IODNodeBase pNodeBaseCopyTo = pCopyTo as IODNodeBase;

				if (m_pConfigToolNode != null)
				{
					// When a config tool node is attached, the copy is initialized from it, which
					// also re-points that node's _pIODNodeData to the copy.
					pNodeBaseCopyTo.InitByConfigToolNode(m_pConfigToolNode);
				}
				else
				{
					// If we don't have yet a config tool node assigned
					// we only assign these properties
					pNodeBaseCopyTo.m_strCaption = m_strCaption;
					pNodeBaseCopyTo.m_stLvlInfo = m_stLvlInfo;
				}
				// The level is copied after initialization on both paths, because
				// InitByConfigToolNode does not set it.
				pNodeBaseCopyTo.m_iLevel = m_iLevel;
				// We always assign false to this field (if we have copy this node, this node is not a new instance any more)
				pNodeBaseCopyTo.m_bNewInstance = false;
			}
		}
		#endregion

		#region Methods to save and load with the project file
		/// <summary>
		/// Returns the bytes that represent this object
		/// </summary>
		/// <returns>The byte array</returns>
		public override Byte[] GetBytes()
		{
			// Only the level info goes into the byte form. The caption and the config tool node
			// are restored later by attaching a node.
			Object[] AryToConvert = new Object[] { m_stLvlInfo };
			return (Utility.ConvertToBYTEs(AryToConvert));
		}

		/// <summary>
		/// Converts from a byte array to this structure. 
		/// </summary>
		/// <param name="index">The index of this node</param>
		/// <param name="Data">The byte array</param>
		protected override void FromBytes(Int32 iIndex, Byte[] aryBytes)
		{
			index = iIndex;
			ArrayList lstToFill = new ArrayList();
			// The current value is passed in as a template so that ConvertFromBYTEs knows the type
			// to produce.
			lstToFill.Add(m_stLvlInfo);
			Utility.ConvertFromBYTEs(aryBytes, lstToFill);
			m_stLvlInfo = (LvlInfo)lstToFill[0];
		}

		#endregion

		#region Caption methods
		// Not in the base class because the device has his own manager to print
		/// <summary>
		/// Returns the caption for a tree node in the correct order for the PI
		/// </summary>
		/// <returns>The caption for the node</returns>
		public virtual String GetCaption(IodManagerBase.CaptionType eType)
		{
			// Only the name and path caption types return the caption; every other type returns an
			// empty string.
			switch (eType)
			{
				case IodManagerBase.CaptionType.eCaptionName:
				case IodManagerBase.CaptionType.eCaptionPath:
					return (m_strCaption);
				default:
					return (String.Empty);
			}
		}
		#endregion

		#region public abstract Check

		/// <summary>
		/// Check if the variable doesn't exceed the Process Image of the device with the parameters passed
		/// Could be variable and without variable
		/// </summary>
		/// <param name="eVartype">Is this a "Bit" or a "Byte"?</param>
		/// <param name="eIotype">Will this be an "Input", "Output" or "Both"?</param>
		/// <param name="iNumberOfArrayElements">How many array elements are needed?</param>
		/// <returns>
		/// PIMAP_OK: it fits 
		/// PIMAP_ERR_NOT_ENOUGH_MEMORY_FOR_VARIABLE: the variable doesn't fit inside the PI
		/// PIMAP_ERR_VAR_TYPE_NOT_ALLOWED: the type is not accepted
		/// </returns>
		public abstract Int32 Check(eIoVarType eVartype, eIoInOutType eIotype, Int32 iNumberOfArrayElements);

		#endregion
	}
	#endregion
}
