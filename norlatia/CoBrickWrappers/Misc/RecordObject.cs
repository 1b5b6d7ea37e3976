/*
 * Represents a record identified only by its main index. The constructor and GetEDSInfo both empty
 * the default, limit and parameter-value strings and turn a null name into an empty one before
 * storing the data in an EDSObjectWrapper. GetEDSInfo asks the owner node for sub-index 255 and
 * sets m_bError if a COMException occurs. IsMappable reports m_bAnyMappableObject, which is set
 * from outside through _bAnyMappableObject rather than from the EDS flags.
 */
using System;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CoBrickWrappers.Misc
{
	/// <summary>
	/// レコードを実現するクラス。
	/// </summary>
	[Serializable()]
	public class RecordObject : CANObjectWrapper
	{
		#region メンバー変数

		/// <summary>
		/// レコードの主インデックス。
		/// </summary>
		private ushort m_usMain;

		/// <summary>
		/// マッピング可能なオブジェクト集団かどうか。
		/// </summary>
		private bool m_bAnyMappableObject;

		#endregion	// メンバー変数


		#region メンバー関数

		/// <summary>
		/// EDS情報のみを問い合わせる。
		/// </summary>
		protected void GetEDSInfo( norlatia.CoBrickWrappers.CoBrickNode.NodeWrapper pOwnerNode )
		{
			try
			{
				object objINFO;
				ObjectIndex objIDX;
				objIDX.dwMainIndex = m_usMain;
				objIDX.dwSubIndex = 255;

				pOwnerNode.GetObjectInfo( objIDX, default( ObjectInfoKind ), out objINFO );

				// Only COMException is caught below; any other exception from the call or this
				// cast propagates to the caller.
				ObjectInfoEDS infoEDS = (ObjectInfoEDS) objINFO;

				// 情報量が多いので削除しておく。
				infoEDS.bstrDefaultValue = string.Empty;
				infoEDS.bstrHighLimit = string.Empty;
				infoEDS.bstrLowLimit = string.Empty;
				if ( infoEDS.bstrParameterName == null )
				{
					infoEDS.bstrParameterName = string.Empty;
				}
				infoEDS.bstrParameterValue = string.Empty;

				// Goes through the _stOBJEDS setter, overwriting the stored copy; that wrapper's
				// own mappability is not recomputed.
				m_pEDSObject._stOBJEDS = infoEDS;
			}
			catch ( System.Runtime.InteropServices.COMException )
			{
				// On failure the previously stored EDS data is left as it was.
				m_bError = true;
			}
		}

		#endregion	// メンバー関数

		#region オーバーライド・メソッド

		public override bool IsMappable()
		{
			return m_bAnyMappableObject;
		}

		#endregion	// オーバーライド・メソッド

		#region プロパティー

		public override string _strObjIndexTwoDigitsSubIdx
		{
			get
			{
				// No sub-index part: main 0x1800 gives "0x1800".
				return "0x" + m_usMain.ToString( "X" );
			}
		}

		/// <summary>
		/// 設定済みかを返す。レコードは常に false。
		/// </summary>
		public override bool _bIsConfigured
		{
			get
			{
				return false;
			}
		}

		public bool _bAnyMappableObject
		{
			get
			{
				return m_bAnyMappableObject;
			}
			set
			{
				m_bAnyMappableObject = value;
			}
		}

		#endregion	// プロパティー
		
		public RecordObject( ObjectInfoEDS stOBJEDS )
		{
			// 情報量が多いので削除しておく。
			stOBJEDS.bstrDefaultValue = string.Empty;
			stOBJEDS.bstrHighLimit = string.Empty;
			stOBJEDS.bstrLowLimit = string.Empty;
			if ( stOBJEDS.bstrParameterName == null )
			{
				stOBJEDS.bstrParameterName = string.Empty;
			}
			stOBJEDS.bstrParameterValue = string.Empty;
			m_usMain = stOBJEDS.dwMainIndex;
			
			// Because the default string was emptied above, the new wrapper's _bHasDefault is
			// always false.
			this.m_pEDSObject = new EDSObjectWrapper( stOBJEDS );
		}

	}	// public class RecordObject
}
