// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
namespace ComSystem.IODriver.Library
{
	/// <summary>What a driver tells the host about itself (IodManagerBase.GetDriverIdentity).</summary>
	public class IODriverIdentity
	{
		private readonly int m_iDriverType;
		private readonly string m_strMakerName;
		private readonly bool m_bIsExternal;
		private readonly string m_strMakerCode;
		private readonly long m_lSupportType;

		public IODriverIdentity(int driverType, string makerName, bool isExternal, string makerCode, long supportType)
		{
			m_iDriverType = driverType;
			m_strMakerName = makerName;
			m_bIsExternal = isExternal;
			m_strMakerCode = makerCode;
			m_lSupportType = supportType;
		}

		/// <summary>The host shows what the driver said about itself.</summary>
		public override string ToString()
		{
			return string.Format("type {0}, maker {1} ({2}), external {3}, machines 0x{4:X}", m_iDriverType, m_strMakerName, m_strMakerCode, m_bIsExternal, m_lSupportType);
		}
	}

	/// <summary>One ladder instruction that a driver publishes to the host.</summary>
	public class IODriverInstructionInfo
	{
		private readonly string m_strMnemonic;
		private readonly string m_strText;

		/// <summary>The host lists only the mnemonic and the text; the five numbers are not read.</summary>
		public IODriverInstructionInfo(string mnemonic, string text, int value1, int value2, int value3, int value4, int value5)
		{
			m_strMnemonic = mnemonic;
			m_strText = text;
		}

		/// <summary>What the host lists for the instruction.</summary>
		public string Mnemonic { get { return m_strMnemonic; } }
		public string Text { get { return m_strText; } }
	}
}
