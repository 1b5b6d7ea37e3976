using System;
#region EDS and module wrappers
namespace norlatia.CoBrickWrappers.Misc
{
	/// <summary>
	/// 存在しないオブジェクトの表現。
	/// </summary>
	[Serializable()]
	public class NonExistentObject : norlatia.CoBrickWrappers.Misc.CANObjectWrapper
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
		/// <param name="usMain">主インデックス。</param>
		/// <param name="ucSub">副インデックス。</param>
		public NonExistentObject(ushort usMain, byte ucSub)
		{
			// Only the index pair is stored. This constructor sets no EDS data, and _bIsValid
			// always reports false for this entry.
			m_usMainIdx = usMain;
			m_ucSubIdx = ucSub;
		}

		#region オーバーライド・プロパティー

		/// <summary>
		/// このオブジェクトが有効かを返す。これは常に有効でない。
		/// </summary>
		public override bool _bIsValid { get { return false; } }

		#endregion	// オーバーライド・プロパティー
		
	}	// public class NonExistentObject : CANObjectWrapper

}	// end of namespace norlatia.CoBrickWrappers.Misc
#endregion
