/*
 * Packs one level entry into four sequential bytes for marshalling: a child count, a node ID and
 * one ushort that holds two numbers. The indexer reads and writes the node ID at index 0, the low
 * 10 bits at index 1 and the high 6 bits at index 2.
 */
using System;
using System.Runtime.InteropServices;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
	[Serializable]
	[StructLayout(LayoutKind.Sequential,Pack=1)]
	public struct LvlInfo
	{
		[MarshalAs(UnmanagedType.U1)]
		byte m_ucChildrenCount;

		[MarshalAs(UnmanagedType.U1)]
		byte m_ucNodeID;

		//! Also works as terminal number.
		[MarshalAs(UnmanagedType.U2)]
		ushort m_usPDONoAndTerminalNo;

		/// <summary>
		/// Example: writing 5 at index 1 and 3 at index 2 gives the ushort field (3 &lt;&lt; 10) |
		/// 5 = 3077. Other indexes read 0 and ignore writes, and writes at index 0 are truncated to
		/// a byte.
		/// </summary>
		public ushort this[int iIndex]
		{
			get
			{
				switch (iIndex)
				{
					case 0:
						return (ushort)(m_ucNodeID);

					case 1:
						return (ushort)(m_usPDONoAndTerminalNo & 1023);

					case 2:
						return (ushort)((m_usPDONoAndTerminalNo >> 10) & 63);

					default:
						return 0;
				}
			}
			set
			{
				switch (iIndex)
				{
					case 0:
						this.m_ucNodeID = (byte)value;
						break;

					case 1:
						// 64512 keeps only the upper 6 bits, clearing the 10-bit field before the
						// new value is merged in.
						m_usPDONoAndTerminalNo &= 64512;	//! Clear
						m_usPDONoAndTerminalNo |= (ushort)(value & 1023);
						break;

					case 2:
						// 1023 keeps only the lower 10 bits, so index 1's value survives.
						m_usPDONoAndTerminalNo &= 1023;
						m_usPDONoAndTerminalNo |= (ushort)((value & 63) << 10);
						break;

					default:
						break;
				}
			}
		}

		public byte _ucChildrenCount
		{
			get
			{
				return this.m_ucChildrenCount;
			}
			set
			{
				m_ucChildrenCount = value;
			}
		}
	}
}
