using System;
#region EDS and module wrappers
namespace norlatia.CoBrickWrappers.Misc
{
	/// <summary>
	/// 無効なオブジェクトの表現。
	/// </summary>
	[Serializable()]
	public class InvalidObject : norlatia.CoBrickWrappers.Misc.CANObjectWrapper
	{
		/// <summary>
		/// 主インデックス。
		/// </summary>
		private ushort m_usMainIdx;

		/// <summary>
		/// 副インデックス。
		/// </summary>
		private byte m_ucSubIdx;

		/// <summary>
		/// コンストラクタ。
		/// </summary>
		/// <param name="pObject">値が存在しない時の挙動のオリジナル CANObjectWrapper。</param>
		public InvalidObject(CANObjectWrapper pObject)
		{
			// The source object's index and EDS data are carried over, so the entry still shows
			// its description. GetObjectValue is overridden to do nothing, so no SDO request is
			// ever made for it.
			m_usMainIdx = pObject._stIndex.dwMainIndex;
			m_ucSubIdx = pObject._stIndex.dwSubIndex;
			m_pEDSObject = pObject._pEDSObject;
		}

		#region オーバーライド・プロパティー

		/// <summary>
		/// このオブジェクトが有効かを返す。これは常に有効でない。
		/// </summary>
		public override bool _bIsValid { get { return false; } }

		#endregion	// オーバーライド・プロパティー

		#region オーバーライド・メソッド
		
		/// <summary>
		/// SDOに値を要求しない。
		/// </summary>
		public override void GetObjectValue()
		{
		}

		#endregion	// オーバーライド・メソッド
	}	// public class InvalidObject : CANObjectWrapper
}	// end of namespace norlatia.CoBrickWrappers.Misc

#endregion
