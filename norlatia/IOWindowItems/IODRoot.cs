/*
 * Root node of the IO tree that keeps driver settings (a baud-rate code and the master node ID) in
 * a small serializable struct. Those settings are kept in step with a ProjectWrapper config-tool
 * node in both directions. SetConfigToolNode writes the stored values into the wrapper, and
 * SyncToConfigToolNode reads the wrapper's values back. In byte form the level info comes first
 * and the driver info second.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using ComSystem.IODriver.Library;
using norlatia.Misc;

namespace norlatia.IOWindowItems
{
	[Serializable]
	public class IODRoot : IODNodeBase
	{

		#region 変数・構造体定義
		[Serializable]
		public struct DriverInfo
		{
			// ボーレート
			[MarshalAs(UnmanagedType.I1)]
			public sbyte m_cBaudrate;
			// マスタのノードID
			[MarshalAs(UnmanagedType.I1)]
			public sbyte m_cNodeID;
		}
		// 機器プロパティ
		protected DriverInfo m_pDriverInfo;
		#endregion

		#region プロパティ
		public DriverInfo _pDriverInfo
		{
			get { return m_pDriverInfo; }
		}
		#endregion

		public IODRoot(SerializationInfo info, StreamingContext context) : base(info, context) { }
		public IODRoot(int iIndex) : base(iIndex, 0) { }
		public IODRoot(int iIndex, byte[] aryBytes) : base(iIndex, 0, aryBytes) { }

		/// <summary>
		/// Held only in memory; GetBytes and FromBytes do not include it in the byte form.
		/// </summary>
		private int m_iID; //ID3対応
		/// <summary>
		/// IO識別子(共通)
		/// </summary>
		public override int ID
		{
			get { return m_iID; }
			set { m_iID = value; }
		} 

		#region ユーティリティ系メソッド
		public override IONodeData Clone()
		{
			// MemberwiseClone copies the DriverInfo struct by value, but reference fields stay
			// shared with the original.
			return this.MemberwiseClone() as IONodeData;
		}
		public override void CopyTo(IONodeData pCopyTo)
		{
			base.CopyTo(pCopyTo);
		}
		protected override void SyncToConfigToolNode()
		{
			if ((m_pConfigToolNode != null) && (m_pConfigToolNode is ProjectWrapper))
			{
				ProjectWrapper pRoot;
				pRoot = m_pConfigToolNode as ProjectWrapper;

				m_pDriverInfo.m_cBaudrate = pRoot._pBaudrate.Code;
				// The ushort master ID is narrowed to sbyte here, so only 0 to 127 keep their
				// value.
				m_pDriverInfo.m_cNodeID = (sbyte)pRoot._usMasterID;
			}
		}

		public override void SetConfigToolNode(CoBrickWrapperNode pNode, IOTreeNode pIOTreeNode)
		{
			ProjectWrapper pRoot;
			pRoot = pNode as ProjectWrapper;
			if (pRoot != null)
			{
				// The wrapper receives the stored values before the base call runs.
				pRoot._pBaudrate = Baudrates.GetBaudrateOfCode(m_pDriverInfo.m_cBaudrate);
				pRoot._usMasterID = (ushort)m_pDriverInfo.m_cNodeID;
			}

			base.SetConfigToolNode(pNode, pIOTreeNode);
		}
		#endregion

		#region 継承
		protected override void FromBytes(int iIndex, byte[] aryBytes)
		{
			index = iIndex;

			// The list order must match GetBytes: level info first, then driver info. The structs
			// are read back from the list after conversion, because they are value types.
			System.Collections.ArrayList aryTypes = new System.Collections.ArrayList();
			aryTypes.Add(m_stLvlInfo);
			aryTypes.Add(m_pDriverInfo);

			Utility.ConvertFromBYTEs(aryBytes, aryTypes);

			m_stLvlInfo = (LvlInfo)aryTypes[0];
			m_pDriverInfo = (DriverInfo)aryTypes[1];
		}
		public override string GetCaption(IodManagerBase.CaptionType eType)
		{
			switch(eType)
			{
				case IodManagerBase.CaptionType.DICTIONARY_EXPORT:
				case IodManagerBase.CaptionType.PRINT:
					// For this model the printed caption always uses number 0, not m_iID.
					if (m_pManager.CurrentModelIsThunderLightning)
					{
						return string.Format(StringTbl.NORLATIA_CAPTION_FOR_PRINT, 0);
					}
					else
					{
						return string.Format(StringTbl.NORLATIA_CAPTION_FOR_PRINT, m_iID);
					}
				default:
					return string.Empty;
			}
		}
		public override byte[] GetBytes()
		{
			object[] aryTypes = { m_stLvlInfo, m_pDriverInfo };
			return Utility.ConvertToBYTEs(aryTypes);
		}
		/// <summary>
		/// Always returns 0, whatever the variable type, direction or array size.
		/// </summary>
		public override int Check(eIoVarType eVartype, eIoInOutType eIotype, int iNumberOfArrayElements)
		{
			// チェックコードならパス
			return 0;
		}
		public override int _iChildrenCount
		{
			get
			{
				ProjectWrapper pRoot = m_pConfigToolNode as ProjectWrapper;
				// With no ProjectWrapper attached, the root reports no children.
				if (null == pRoot) return 0;
				return pRoot._iChildrenCount;
			}
		}
		#endregion
	}
}
