/*
 * Defines an abstract exception base derived from ApplicationException and two subclasses of it.
 * One subclass passes a message and inner exception through; the other exposes a position string
 * and a 16-bit error code through read-only properties.
 */
using System;

namespace norlatia.Exceptions
{
	#region IOCAN関連例外
	/// <summary>
	/// IOCANで発行される例外の基底クラス
	/// </summary>
	public abstract class NORLATIA_Exception : System.ApplicationException
	{
		protected NORLATIA_Exception(string message, Exception pException) : base(message, pException) { }

		protected NORLATIA_Exception(string message) : base(message) { }
		protected NORLATIA_Exception() { }
	}


	public class IntegrityError : NORLATIA_Exception
	{
		public IntegrityError(string message, Exception innerException) : base(message, innerException) { }
	}


	/// <summary>
	/// EDSデバイス定義情報リーダーで発生する例外
	/// </summary>
	public class EDSRelatedException : NORLATIA_Exception
	{
		/// <summary>
		/// Only subclasses can assign these fields, and none of the constructors shown here sets
		/// them, so by default they read as null and zero.
		/// </summary>
		protected string m_strPosition;
		protected UInt16 m_usErrorCode;

		/// <summary>
		/// 問題発生位置を取得
		/// </summary>
		public string _strPosition { get { return m_strPosition; } }

		/// <summary>
		/// エラーコードを取得
		/// </summary>
		public UInt16 _usErrorCode { get { return m_usErrorCode; } }

		protected EDSRelatedException(string message, Exception pException) : base(message, pException) { }
		protected EDSRelatedException(string message) : base(message) { }
	}
	#endregion

}
