using System;

using norlatia.Misc;

namespace norlatia.CoBrickWrappers.Misc
{
	/// <summary>
	/// Baudrates を定義したクラス。
	/// </summary>
	public static class	Baudrates
	{
		/// <summary>
		/// 規定のビットレート値を提供する機能。
		/// </summary>
		public static readonly object[] m_Baudrates = new Object[]
		{
			new Baudrate( 6, 50 ),
			new Baudrate( 4, 125 ),
			new Baudrate( 3, 250 ),
			new Baudrate( 2, 500 ),
			new Baudrate( 1, 800 ),
			new Baudrate( 0, 1000 )
		};

		/// <summary>
		/// 規定のビットレートを得る。
		/// </summary>
		/// <returns>規定のビットレート。</returns>
		public static Baudrate GetDefaultBaud()
		{
			// Index 2 is the 250 kbit/s entry. Reordering the array changes the default here and
			// in both lookup fallbacks.
			return m_Baudrates[ 2 ] as Baudrate;
		}

		/// <summary>
		/// Code よりBaudRate クラスの連結機能。
		/// </summary>
		/// <param name="bCode">バンド値コード。わからない場合は-1。</param>
		/// <returns>BaudRate クラスのバンドレートを再現したもの。必ずしも引数のbCode と同じコード値とは限らない。</returns>
		public static Baudrate GetBaudrateOfCode( sbyte bCode )
		{
			// The first matching code wins. An unknown code, including -1, falls back to the 250
			// kbit/s entry.
			foreach ( Baudrate brateCur in m_Baudrates )
			{
				if ( brateCur.Code == bCode )
				{
					return brateCur;
				}
			}

			//	無かった場合は規定値を返す。
			return m_Baudrates[ 2 ] as Baudrate;
		}
		
		/// <summary>
		/// Code よりBaudRate クラスの連結機能。
		/// </summary>
		/// <param name="usValue">バンド値。typical value なので適当。</param>
		/// <returns>BaudRate クラスのバンドレートを再現したもの。必ずしも引数のusValue と同じ値とは限らない。</returns>
		public static Baudrate GetBaudrateOfValue( ushort usValue )
		{
			// Only an exact value matches, e.g. 100 returns the 250 kbit/s entry, not the nearest
			// rate.
			foreach ( Baudrate brateCur in m_Baudrates )
			{
				if ( brateCur.Value == usValue )
				{
					return brateCur;
				}
			}

			//	無かった場合は規定値を返す。
			return m_Baudrates[ 2 ] as Baudrate;
		}

	}// public class Baudrates

	/// <summary>
	/// This is an immutable code/value pair. ToString supplies the display caption, e.g. for list
	/// controls.
	/// </summary>
	public class Baudrate
	{
		/// <summary>
		/// 表示用Baudrate 名称。
		/// </summary>
		private string m_Caption;

		/// <summary>
		/// ビットレートコード。
		/// </summary>
		private sbyte m_BaudrateCode;

		/// <summary>
		/// ビットレート値。
		/// </summary>
		private ushort m_BaudrateValue;

		public Baudrate( sbyte code, ushort baudrateVal )
		{
			// The caption is fixed at construction, e.g. "250 " followed by the string-table
			// suffix.
			m_Caption = string.Format( "{0} {1}", baudrateVal, StringTbl.Baudrate_Surfix );
			m_BaudrateCode = code;
			m_BaudrateValue = baudrateVal;

		}

		public override string ToString()
		{
			return m_Caption;
		}

		public sbyte Code
		{
			get
			{
				return m_BaudrateCode;
			}
		}

		public ushort Value
		{
			get
			{
				return m_BaudrateValue;
			}
		}

	}	// public class Baudrate
}
