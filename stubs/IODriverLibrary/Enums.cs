// Stand-in for the host tool's IO-driver SDK (ComSystem.IODriver.Library), which cannot be had here.
namespace ComSystem.IODriver.Library
{
	/// <summary>
	/// Type of a PLC variable; each value carries both spellings that drivers use. A variable of
	/// one or more bytes (byte, word, dword) is one type, so eVARTYPE_DWORD is eIoVarTypeByte.
	/// </summary>
	public enum eIoVarType
	{
		eIoVarTypeInvalid = 0,
		eVARTYPE_INVALIDVAR = eIoVarTypeInvalid,
		eIoVarTypeBit = 1,
		eVARTYPE_BOOLEAN = eIoVarTypeBit,
		eIoVarTypeByte = 2,
		eVARTYPE_DWORD = eIoVarTypeByte
	}

	/// <summary>Direction of a PLC variable; each value carries both spellings that drivers use.</summary>
	public enum eIoInOutType
	{
		eInvalid = 0,
		eInput = 1,
		eIN = eInput,
		eOutput = 2,
		eOUT = eOutput,
		eBoth = 3,
		eINOUT = eBoth
	}
}
