/*
 * Holds one object's EDS description in serializable form and answers questions about it. The
 * constructor records whether the default-value string is non-empty, copies the interop
 * ObjectInfoEDS struct into the nested ObjectInfoEDS_Class, and computes mappability once. Most
 * properties read that stored copy and hand its data type or access type to CANObjectWrapper
 * static helpers. _stOBJEDS converts between the stored copy and the struct. Editability combines
 * data type, access type and main-index ranges.
 */
using System;

using Belrilor.BrickInterop.CanOpen;

using norlatia.CoBrickWrappers;

namespace norlatia.CoBrickWrappers.Misc
{
	/// <summary>
	/// EDS の情報を持つクラス。
	/// </summary>
	[Serializable()]
	public class EDSObjectWrapper
	{
		/// <summary>
		/// 加工前の EDS の情報を格納するクラス。
		/// COM の構造体を参照せず、新規に定義して参照をなくした。 
		/// </summary>
		[Serializable()]
		public class ObjectInfoEDS_Class
		{
			/// <summary>
			/// Fields mirror ObjectInfoEDS one for one, so this class can be serialized without
			/// holding the COM struct; a field added here must also be added to both copy methods.
			/// </summary>
			public bool bRxMappable;
			public string bstrDefaultValue;
			public string bstrHighLimit;
			public string bstrLowLimit;
			public string bstrParameterName;
			public string bstrParameterValue;
			public bool bTxMappable;
			public uint dwAccessType;
			public uint dwDataType;
			public ushort dwMainIndex;
			public uint dwObjectFlags;
			public uint dwObjectType;
			public byte dwSubIndex;

			/// <summary>
			/// Copies struct to object; the ref parameter is only read.
			/// </summary>
			public void SetStructure( ref ObjectInfoEDS stInfoEDS )
			{
				this.bRxMappable = stInfoEDS.bRxMappable;
				this.bstrDefaultValue = stInfoEDS.bstrDefaultValue;
				this.bstrHighLimit = stInfoEDS.bstrHighLimit;
				this.bstrLowLimit = stInfoEDS.bstrLowLimit;
				this.bstrParameterName = stInfoEDS.bstrParameterName;
				this.bstrParameterValue = stInfoEDS.bstrParameterValue;
				this.bTxMappable = stInfoEDS.bTxMappable;
				this.dwAccessType = stInfoEDS.dwAccessType;
				this.dwDataType = stInfoEDS.dwDataType;
				this.dwMainIndex = stInfoEDS.dwMainIndex;
				this.dwObjectFlags = stInfoEDS.dwObjectFlags;
				this.dwObjectType = stInfoEDS.dwObjectType;
				this.dwSubIndex = stInfoEDS.dwSubIndex;
			}

			/// <summary>
			/// Reverse of SetStructure: writes every stored field into the caller's struct.
			/// </summary>
			public void SetData( ref ObjectInfoEDS stInfoEDS )
			{
				stInfoEDS.bRxMappable = this.bRxMappable;
				stInfoEDS.bstrDefaultValue = this.bstrDefaultValue;
				stInfoEDS.bstrHighLimit = this.bstrHighLimit;
				stInfoEDS.bstrLowLimit = this.bstrLowLimit;
				stInfoEDS.bstrParameterName = this.bstrParameterName;
				stInfoEDS.bstrParameterValue = this.bstrParameterValue;
				stInfoEDS.bTxMappable = this.bTxMappable;
				stInfoEDS.dwAccessType = this.dwAccessType;
				stInfoEDS.dwDataType = this.dwDataType;
				stInfoEDS.dwMainIndex = this.dwMainIndex;
				stInfoEDS.dwObjectFlags = this.dwObjectFlags;
				stInfoEDS.dwObjectType = this.dwObjectType;
				stInfoEDS.dwSubIndex = this.dwSubIndex;
			}
		}

		#region メンバー変数

		//! 初期値を持っているかどうか。
		private bool m_bHasDefault;

		/// <summary>
		/// Created at declaration so the constructor can fill it through SetStructure.
		/// </summary>
		protected ObjectInfoEDS_Class m_stOBJEDS = new ObjectInfoEDS_Class();

		//! 配列かどうか判定できない状態かどうか。
		protected bool m_bNoArray;

		/// <summary>
		/// 値が Property 値の場合の保存場所
		/// </summary>
		protected byte[]	m_aryStorage;

		//! マッピング可能 (PDO送受信可能) かどうか。
		private bool m_bIsMappable;

		#endregion	// メンバー変数

		#region プロパティ

		#region ローカル定義プロパティー

		/// <summary>
		/// 情報が初期値を持っているかどうかを返す。
		/// </summary>
		public bool _bHasDefault { get { return m_bHasDefault; } }

		/// <summary>
		/// このオブジェクトが配列か判定できない状態かどうか。
		/// </summary>
		public bool _bNoArray
		{
			get
			{
				return m_bNoArray;
			}
			set
			{
				m_bNoArray = value;
			}
		}

		/// <summary>
		/// このオブジェクトが数値かどうかを返す。
		/// </summary>
		public bool _bIsNumeric { get { return CANObjectWrapper.IsNumeric( m_stOBJEDS.dwDataType ); } }

		/// <summary>
		/// このオブジェクトが読み込み専用かどうかを返す。
		/// そもそも存在しない場合も考慮する。
		/// </summary>
		public bool _bReadOnly
		{
			get
			{
				// 判定前に NULL 引き当て判定
				if ( m_stOBJEDS.dwDataType == (uint)eDATATYPE.DT_UNKNOWN )
				{
					// DT_UNKNOWN counts as read-only whatever the access type says, so objects
					// with no known type are never offered for writing.
					return true;
				}
				return CANObjectWrapper.IsReadOnly( m_stOBJEDS.dwAccessType );
			}
		}

		public string _strAccTypeName { get { return CANObjectWrapper.GetAccTypeName( m_stOBJEDS.dwAccessType ); } }

		public string _strDataTypeName { get { return CANObjectWrapper.TranslateDataType( m_stOBJEDS.dwDataType ); } }

		/// <summary>
		/// このオブジェクトが符号付数値かどうかを返す。
		/// 整数のみを判定するため、小数は false で返す。
		/// </summary>
		protected bool _bIsSigned
		{
			get
			{
				// Only signed integer types of any width give true; unsigned and floating-point
				// types fall to default and give false.
				switch ( (eDATATYPE) m_stOBJEDS.dwDataType )
				{
					// 符号付数値オブジェクトか確認する。
					case eDATATYPE.DT_INTEGER8:
					case eDATATYPE.DT_INTEGER16:
					case eDATATYPE.DT_INTEGER32:
					case eDATATYPE.DT_INTEGER24:
					case eDATATYPE.DT_INTEGER40:
					case eDATATYPE.DT_INTEGER48:
					case eDATATYPE.DT_INTEGER56:
					case eDATATYPE.DT_INTEGER64:
						return true;

					default:
						return false;
				}
			}
		}

		public sbyte _cBitSize
		{
			get
			{
				return CANObjectWrapper.BitSize( m_stOBJEDS.dwDataType );
			}
		}

		#endregion	// ローカル定義プロパティー

		//! EDS 情報。内部ではオブジェクトとして保持し、構造体で受け渡す。
		public ObjectInfoEDS _stOBJEDS
		{
			get
			{
				// Each read builds a new struct, so changing the returned value does not change
				// this object; assign it back through the setter.
				ObjectInfoEDS ret = new ObjectInfoEDS();
				this.m_stOBJEDS.SetData( ref ret );
				return ret;
			}
			set
			{
				// The setter replaces the stored data only; m_bHasDefault and m_bIsMappable keep
				// their old values unless CheckMappable is called afterwards.
				m_stOBJEDS.SetStructure( ref value );
			}
		}

		public virtual string _strObjIndexTwoDigitsSubIdx
		{
			get
			{
				// Example: main 0x1018, sub 1 gives "0x1018.01", or "0x1018" when m_bNoArray is
				// set; the main index is not zero-padded, the sub-index is padded to two digits.
				if ( this.m_bNoArray )
				{
					return "0x" + this.m_stOBJEDS.dwMainIndex.ToString( "X" );
				}
				else
				{
					return "0x" + this.m_stOBJEDS.dwMainIndex.ToString( "X" ) + "." + this.m_stOBJEDS.dwSubIndex.ToString( "X2" );
				}
			}
		}

		#endregion	// プロパティ

		//! コンストラクタ。
		public EDSObjectWrapper( ObjectInfoEDS pInfoEDS )
		{
			//! 初期値の判定。
			m_bHasDefault = ( pInfoEDS.bstrDefaultValue.Length != 0 );

			// m_bHasDefault is taken from the argument before the copy, and CheckMappable below
			// needs the copy already filled.
			m_stOBJEDS.SetStructure( ref pInfoEDS );

			//! マッピング可能チェック関数。
			this.CheckMappable();
		}

		#region メンバー関数

		/// <summary>
		/// マッピング可能かを返す。
		/// </summary>
		/// <returns>マッピング可能か。</returns>
		public bool IsMappable()
		{
			return m_bIsMappable;
		}
		
		/// <summary>
		/// True only when the data type suits mapping and at least one of the Tx or Rx flags is
		/// set; the result is cached for IsMappable.
		/// </summary>
		public void CheckMappable()
		{
			if ( CANObjectWrapper.IsSuitableForMapping( m_stOBJEDS.dwDataType ) )
			{
				if ( m_stOBJEDS.bTxMappable || m_stOBJEDS.bRxMappable )
				{
					m_bIsMappable = true;
				}
				else
				{
					m_bIsMappable = false;
				}
			}
			else
			{
				m_bIsMappable = false;
			}
		}

		#endregion	// メンバー関数

		/// <summary>
		/// このオブジェクトが編集可能かを返す。
		/// オブジェクトの種類とインデックスを考慮に入れて返す。
		/// </summary>
		public virtual bool _bIsEdittable
		{
			get
			{
				// ret is only used after the access-type and index checks below have passed.
				bool ret = this._bIsNumeric
					&& CANObjectWrapper.IsEditableType(
					this.m_stOBJEDS.dwDataType );

				// RO, CONST and UNKNOWN access make the object uneditable whatever its type.
				switch ( (eACCESSTYPE) m_stOBJEDS.dwAccessType )
				{
					case eACCESSTYPE.OA_RO:
					case eACCESSTYPE.OA_CONST:
					case eACCESSTYPE.OA_UNKNOWN :
						return false;
				}

				#region 編集可能個所
				// Below 0x1400 only the listed indices are blocked: 0x1017 returns false, while
				// 0x1000 falls through to ret.
				if ( m_stOBJEDS.dwMainIndex < 0x1400 )
				{
					switch ( m_stOBJEDS.dwMainIndex )
					{
						// 編集させない通信プロファイル領域のインデックス
						case 0x1003:	// Pre-defined error field
						case 0x1005:	// COB-ID SYNC
						case 0x100C:	// Guard time
						case 0x100D:	// Life time factor
						case 0x1010:	// Store parameters
						case 0x1011:	// Restore default parameters
						case 0x1014:	// COB-ID EMCY
						case 0x1016:	// Consumer heartbeat time
						case 0x1017:	// Producer heartbeat time
							return false;
					}
					return ret;
				}

				// The whole 0x1400–0x1BFF range is always uneditable; above it, for example at
				// 0x2000, ret alone decides.
				if ( m_stOBJEDS.dwMainIndex >= 0x1400 && m_stOBJEDS.dwMainIndex <= 0x1BFF )
				{
					// PDO 通信・マッピングパラメータは編集させない
					return false;
				}

				return ret;
				#endregion	// 編集可能個所
			}
		}	// public bool _bIsEdittable
	}
}
