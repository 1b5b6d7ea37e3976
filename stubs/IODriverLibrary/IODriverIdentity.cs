// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
namespace ComSystem.IODriver.Library
{
	public class IODriverIdentity
	{
		public IODriverIdentity(int driverType, string makerName, bool isExternal, string makerCode, long supportType)
		{
			DriverType = driverType;
			MakerName = makerName;
			IsExternal = isExternal;
			MakerCode = makerCode;
			SupportType = supportType;
		}

		public int DriverType { get; private set; }
		public string MakerName { get; private set; }
		public bool IsExternal { get; private set; }
		public string MakerCode { get; private set; }
		public long SupportType { get; private set; }
	}

	public class IODriverInstructionInfo
	{
		public IODriverInstructionInfo(string mnemonic, string text, int a, int b, int c, int d, int e)
		{
			Mnemonic = mnemonic;
			Text = text;
		}

		public string Mnemonic { get; private set; }
		public string Text { get; private set; }
	}
}
