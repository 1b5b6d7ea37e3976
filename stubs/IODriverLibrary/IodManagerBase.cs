// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace ComSystem.IODriver.Library
{
	/// <summary>
	/// Base class of an IO driver, as the host calls it. The host's side of one driver lives here
	/// too: the driver id, the driver's IO tree and the PLC information that the driver may read.
	/// </summary>
	public abstract class IodManagerBase
	{
		private int m_iDriverID = -1;					// -1: no driver id yet
		private IOTreeNode m_pIOTree;					// root of the driver's IO tree
		private uint m_uiLogicSystemInfoBits;			// bit n answers GetLogicSystemInfoBit(n)
		private uint[] m_aryLogicSystemInfoDWords = new uint[0];	// entry n answers GetLogicSystemInfoDWord(n)

		public enum CaptionType
		{
			eCaptionName,
			eCaptionPath,
			CT_NODEID,
			CT_NICKANME,
			CT_DEVICE,
			DICTIONARY_EXPORT,
			PRINT
		}

		/// <summary>The folder under which a driver keeps its documents; the host sets it before it creates a driver.</summary>
		public static string DocumentRoot { get; set; }

		/// <summary>A var id is saved as a ushort, where an unassigned var id (-1) becomes 65535.</summary>
		public static int ConvertStoredUnassignedVarID(ushort varId)
		{
			return (varId == ushort.MaxValue) ? -1 : varId;
		}

		public virtual string GetDriverName(CultureInfo ci) { return string.Empty; }
		public virtual IODriverIdentity GetDriverIdentity() { return null; }
		public virtual int LevelCount { get { return 0; } }
		public virtual int GetChildrenCount(int level, IONodeData[] chainOfData) { return 0; }
		public virtual IONodeData CreateNodeData(int level, int index) { return null; }
		public virtual IONodeData CreateNodeData(int level, int index, byte[] bytes) { return null; }
		public virtual bool SetDefaultToNode(int level, IONodeData[] chainOfData, int index) { return false; }
		public virtual bool ShowDriverSetup(Control parentControl, IOTreeNode rootNode) { return false; }
		public virtual void Reload(int drvid) { }
		public virtual bool Clear() { return false; }
		public virtual string GetCaption(int level, IONodeData[] chainOfData, CaptionType type) { return string.Empty; }
		public virtual string GetIECAddress(int level, IONodeData[] chainOfData) { return string.Empty; }
		public virtual Image GetImage(int level, IONodeData[] chainOfData) { return null; }
		public virtual bool GetTerminalType(int level, IONodeData[] chainOfData, out eIoVarType vartype, out eIoInOutType iotype)
		{
			vartype = eIoVarType.eIoVarTypeInvalid;
			iotype = eIoInOutType.eInvalid;
			return false;
		}
		public virtual bool SetConfigData(byte[] data) { return false; }
		public virtual byte[] GetConfigData() { return null; }
		public virtual string ConfigFilename { get; set; }
		public virtual void Validate() { }
		public virtual void CancelEditing() { }
		/// <summary>The host forgets the driver's id and IO tree.</summary>
		public virtual void DisposeDriver()
		{
			m_pIOTree = null;
			m_iDriverID = -1;
		}
		public virtual string GetLevelName(int level) { return string.Empty; }
		public virtual int CheckError(int level, IONodeData[] chainOfData, eIoVarType vartype, eIoInOutType iotype, int count) { return 0; }
		public virtual string GetErrorString(int errorid, CultureInfo ci) { return string.Empty; }
		public virtual DialogResult AboutDialog(IWin32Window owner) { return DialogResult.None; }
		public virtual bool SetModel(int baseboardID) { return false; }
		public virtual bool CanChangeModel(int baseboardID, IONodeData rootNode, IWin32Window owner, CultureInfo ci) { return false; }
		public virtual bool ChangeModel(int baseboardID, IONodeData oldRootNode, out IONodeData newRootNode) { newRootNode = null; return false; }
		/// <summary>The driver gets a new id; the root of its IO tree carries it as its ID.</summary>
		public virtual void UpdateDriverID(int drvID)
		{
			m_iDriverID = drvID;
			if (m_pIOTree != null) m_pIOTree.Data.ID = drvID;
		}
		public virtual int GetExtenalIoBoardID(int baseboardID, long supportMachineType) { return 0; }

		#region services the driver calls
		/// <summary>The root of the IO tree of the driver with this id, or null.</summary>
		public IOTreeNode NeedToGetIOTree(int driverId)
		{
			return (driverId == m_iDriverID) ? m_pIOTree : null;
		}

		/// <summary>
		/// Puts data into the tree node that the chain points at (entry n of the chain gives the ID
		/// of the node at level n). bAddNew true: the node is new; it goes under its parent at
		/// position data.Index, and the host builds its children from the driver as BuildIOTree
		/// does. bAddNew false: the node is there and gets data. bNotUsed is false at every call of
		/// the driver, so what it asks for cannot be told; it is not used.
		/// </summary>
		public void NeedToUpdateNode(int driverId, int level, IONodeData[] chainOfData, IONodeData data, bool bAddNew, bool bNotUsed)
		{
			if (bAddNew)
			{
				IOTreeNode pParent = FindNode(driverId, level - 1, chainOfData);
				if (pParent == null) return;
				IOTreeNode pNode = new IOTreeNode(data, pParent);
				pParent.Children.Insert(Math.Min(data.Index, pParent.Children.Count), pNode);
				AddChildren(pNode, level);
			}
			else
			{
				IOTreeNode pNode = FindNode(driverId, level, chainOfData);
				if (pNode != null) pNode.Data = data;
			}
		}

		/// <summary>Removes the tree node that the chain points at, with its children.</summary>
		public void NeedToDeleteNode(int driverId, int level, IONodeData[] chainOfData)
		{
			IOTreeNode pNode = FindNode(driverId, level, chainOfData);
			if (pNode != null && pNode.Parent != null) pNode.Parent.Children.Remove(pNode);
		}

		/// <summary>Bit id of the PLC information that the host set (SetLogicSystemInfo).</summary>
		public void GetLogicSystemInfoBit(int id, out bool value)
		{
			value = ((m_uiLogicSystemInfoBits >> id) & 1) != 0;
		}

		/// <summary>Double word id of the PLC information that the host set; 0 where it set none.</summary>
		public void GetLogicSystemInfoDWord(int id, out uint value)
		{
			value = (id < m_aryLogicSystemInfoDWords.Length) ? m_aryLogicSystemInfoDWords[id] : 0;
		}
		#endregion

		#region host side
		/// <summary>
		/// The host sets the PLC information: bit n of bits is info bit n, dwords[n] is info double
		/// word n. Whatever it does not set reads 0.
		/// </summary>
		public void SetLogicSystemInfo(uint bits, params uint[] dwords)
		{
			m_uiLogicSystemInfoBits = bits;
			m_aryLogicSystemInfoDWords = dwords;
		}

		/// <summary>
		/// Builds the IO tree of the driver with id driverId and keeps it as the tree that
		/// NeedToGetIOTree returns. savedTree null: a new tree, from CreateNodeData(0, 0) and
		/// SetDefaultToNode for the root, then, depth first down to LevelCount, GetChildrenCount and
		/// CreateNodeData/SetDefaultToNode for the children of each node. savedTree from
		/// SaveIOTree: the tree again from the saved node bytes through CreateNodeData(level, index,
		/// bytes), then Reload(driverId); the host calls SetConfigData after this. The root gets
		/// driverId as its ID. Returns the root, or null when the root could not be made.
		/// </summary>
		public IOTreeNode BuildIOTree(int driverId, byte[] savedTree)
		{
			m_iDriverID = driverId;
			if (savedTree == null)
			{
				m_pIOTree = new IOTreeNode(CreateNodeData(0, 0), null);
				m_pIOTree.Data.ID = driverId;
				if (!SetDefaultToNode(0, m_pIOTree.ChainOfData, 0))
				{
					m_pIOTree = null;
					return null;
				}
				AddChildren(m_pIOTree, 0);
				return m_pIOTree;
			}

			using (BinaryReader reader = new BinaryReader(new MemoryStream(savedTree)))
			{
				m_pIOTree = ReadNode(reader, null);
			}
			if (m_pIOTree == null) return null;
			m_pIOTree.Data.ID = driverId;
			Reload(driverId);
			return m_pIOTree;
		}

		/// <summary>
		/// The saved form of the IO tree, for BuildIOTree: per node, depth first, its level, its
		/// position among its siblings, the length and bytes of GetBytes() and its number of
		/// children (little-endian Int32 each).
		/// </summary>
		public byte[] SaveIOTree()
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				WriteNode(writer, m_pIOTree, 0, 0);
			}
			return stream.ToArray();
		}

		private IOTreeNode FindNode(int driverId, int level, IONodeData[] chainOfData)
		{
			IOTreeNode pNode = NeedToGetIOTree(driverId);
			for (int iLvl = 1; iLvl <= level && pNode != null; iLvl++)
			{
				pNode = pNode.FindChild(chainOfData[iLvl].ID);
			}
			return pNode;
		}

		// The children of a node of this level, each set up by the driver before its own children;
		// a child that the driver cannot set up is left out.
		private void AddChildren(IOTreeNode pNode, int level)
		{
			if (level + 1 >= LevelCount) return;
			int iCount = GetChildrenCount(level, pNode.ChainOfData);
			for (int i = 0; i < iCount; i++)
			{
				IOTreeNode pChild = new IOTreeNode(CreateNodeData(level + 1, i), pNode);
				if (!SetDefaultToNode(level + 1, pChild.ChainOfData, i)) continue;
				pNode.Children.Add(pChild);
				AddChildren(pChild, level + 1);
			}
		}

		// A node whose data the driver cannot restore is left out, with its children.
		private IOTreeNode ReadNode(BinaryReader reader, IOTreeNode pParent)
		{
			int iLevel = reader.ReadInt32();
			int iIndex = reader.ReadInt32();
			byte[] aryBytes = reader.ReadBytes(reader.ReadInt32());
			IOTreeNode pNode = new IOTreeNode(CreateNodeData(iLevel, iIndex, aryBytes), pParent);
			int iCount = reader.ReadInt32();
			for (int i = 0; i < iCount; i++)
			{
				IOTreeNode pChild = ReadNode(reader, pNode);
				if (pChild != null) pNode.Children.Add(pChild);
			}
			return (pNode.Data != null) ? pNode : null;
		}

		private static void WriteNode(BinaryWriter writer, IOTreeNode pNode, int level, int index)
		{
			byte[] aryBytes = pNode.Data.GetBytes();
			writer.Write(level);
			writer.Write(index);
			writer.Write(aryBytes.Length);
			writer.Write(aryBytes);
			writer.Write(pNode.Children.Count);
			for (int i = 0; i < pNode.Children.Count; i++)
			{
				WriteNode(writer, pNode.Children[i], level + 1, i);
			}
		}
		#endregion
	}
}
