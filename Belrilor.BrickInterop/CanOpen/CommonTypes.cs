using System;
using System.Runtime.InteropServices;

namespace Belrilor.BrickInterop.CanOpen
{
	/// <summary>
	/// Sequential layout with Pack = 8 means the field order and widths here must match the native
	/// structure exactly. Reordering fields or changing a type moves every later offset. The other
	/// structs in this file follow the same rule.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PDOmappError
	{
		/// <summary>
		/// Same meaning as in PdoInfo: true is an input PDO, false an output PDO.
		/// </summary>
		public bool bIsInNotOut;
		/// <summary>
		/// Here the PDO number is a uint, but PdoInfo, PdoLayout and PdoCommPar use a ushort. Keep
		/// each width as declared, because changing one changes that struct's layout.
		/// </summary>
		public uint dwPDOno;
		public ushort wEntry;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PDOError
	{
		public bool bIsInNotOut;
		public uint dwPDOno;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PDOCOBIDError
	{
		public bool bIsInNotOut;
		public uint dwPDOno;
		public uint dwCOBID;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ObjectLinkError
	{
		public uint dwErrorCode;
		public string bsErrorText; //BSTR
		/// <summary>
		/// The three Prod fields and the three Cons fields each give node, main index and sub
		/// index, one triple for each end of the link. Keep them in the order producer first, then
		/// consumer.
		/// </summary>
		public uint dwProdNode;
		public uint dwProdMain;
		public uint dwProdSub;
		public uint dwConsNode;
		public uint dwConsMain;
		public uint dwConsSub;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PItypeError
	{
		public bool bIsInNotOut;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PDOtypeError
	{
		public bool bIsInNotOut;
	}

	/// <summary>
	/// Struktur für PdoInfo von PdoLists.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PdoInfo
	{
		/// <summary>
		/// TRUE = IN, FALSE = OUT
		/// </summary>
		public bool bIsInNotOut;
		/// <summary>
		/// PDO-Nr
		/// </summary>
		public ushort wPDOno;
		/// <summary>
		/// PDO enabled bit
		/// </summary>
		public bool bIsEnabled;
		/// <summary>
		/// PDO-CobID
		/// </summary>
		public uint dwPDOCOBID;
		/// <summary>
		/// PDO transmission type
		/// </summary>
		public ushort wPDOTransmissionType;
		/// <summary>
		/// PDO inhibit time
		/// </summary>
		public ushort wInhibitTime;
		/// <summary>
		/// PDO event timer
		/// </summary>
		public ushort wEventTimer;
		/// <summary>
		/// The eight flags below are separate fields, not one bit mask. Add or remove them only
		/// together with the native side, or every field after them shifts.
		/// </summary>
		public bool bHasStaticMapping;
		public bool bHasStaticActivation;
		public bool bHasStaticTransmissionType;
		public bool bHasStaticInhibitTime;
		public bool bHasStaticEventTimer;
		public bool bExistsTransmissionType;
		public bool bExistsInhibitTime;
		public bool bExistsEventTimer;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PdoLayout
	{
		/// <summary>
		/// TRUE = IN, FALSE = OUT
		/// </summary>
		public bool bIsInNotOut;
		/// <summary>
		/// PDO-Nr
		/// </summary>
		public ushort wPDOno;
		/// <summary>
		/// dwByteOffsetInPI and dwByteLength together give a byte range in the process image. For
		/// example, offset 4 with length 2 covers bytes 4 and 5.
		/// </summary>
		public uint dwByteOffsetInPI;
		public uint dwByteLength;
		public uint dwPDOOffsetInPI;
	}

	/// <summary>
	/// Struktur für PdoCommPar von PdoLists.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct PdoCommPar
	{
		/// <summary>
		/// TRUE = IN, FALSE = OUT
		/// </summary>
		public bool bIsInNotOut;
		/// <summary>
		/// PDO-Nr
		/// </summary>
		public ushort wPDOno;
		public bool bIsEnabled;
		public ushort wPDOTransmissionType;
		public ushort wInhibitTime;
		public ushort wEventTimer;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoGeneral
	{
		/// <summary>
		/// These counts are ushort, so they cannot exceed 65535.
		/// </summary>
		public ushort wNodeCnt;
		public ushort wMasterCnt;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoResources
	{
		public ushort wMaxNodes;
		public ushort wMinSlaveNodeId;
		public ushort wMaxSlaveNodeId;
		public ushort wMasterNodeId;
		public ushort wMaxRxPDOs;
		public ushort wMaxTxPDOs;
		public ushort wMinPdoCobid;
		public ushort wMaxPdoCobid;
		public ushort wSizePII;
		public ushort wSizePIO;
		public ushort wVersion;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoCommPar
	{
		/// <summary>
		/// A ushort followed by uints gets 2 bytes of padding after it. That puts the fields at
		/// offsets 0, 4, 8 and 12, for 16 bytes in all. Widening or reordering wBaudrate changes
		/// those offsets.
		/// </summary>
		public ushort wBaudrate;
		public uint dwHeartbeatInterval;
		public uint dwSyncPeriod;
		public uint dwMinCycletime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoSync
	{
		/// <summary>
		/// This holds the same two values as the sync part of ProjectInfoCommPar, and the types
		/// must stay uint to match it.
		/// </summary>
		public uint dwSyncPeriod;
		public uint dwMinCycletime;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoHeartbeat
	{
		/// <summary>
		/// Uses the same uint width as dwHeartbeatInterval in ProjectInfoCommPar and
		/// ProjectInfoHeartbeatMasked.
		/// </summary>
		public uint dwHeartbeatInterval;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoHeartbeatMasked
	{
		public uint dwHeartbeatInterval;
		/// <summary>
		/// One entry per slave, used together with piHeartbeatMasked to choose which nodes the
		/// heartbeat interval applies to.
		/// </summary>
		public bool[] afSlaves;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoBaudrate
	{
		/// <summary>
		/// Uses the same ushort width as wBaudrate in ProjectInfoCommPar.
		/// </summary>
		public ushort wBaudrate;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoElementInfo
	{
		public string bstrName;
		public string bstrDescription;
		public string bstrVersion;
		public DateTime CreationDateTime;
		public DateTime ModificationDateTime;
	}

	/// <summary>
	/// Structure for ProjectInfoSlaveAssignmentLB.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 8)]
	public struct ProjectInfoSlaveAssignmentLB
	{
		/// <summary>
		/// The _BitN suffixes give bit positions 0 through 7 of one byte, but each one is marshaled
		/// as its own bool field. Keep the reserved members so every later flag stays at its place
		/// in the sequence.
		/// </summary>
		public bool IsSlave_Bit0;
		public bool Reserved_Bit1;
		public bool OnErrorRestart_Bit2;
		public bool IsMandatorySlave_Bit3;
		/// <summary>
		/// Critical node : HW address with expect/Hard error code = 0x2000/0x8130
		/// </summary>
		public bool IsStateCriticalNode_Bit4;
		/// <summary>
		/// Do version check (55xx, 61xx)
		/// </summary>
		public bool DoVersionCheck_Bit5;
		/// <summary>
		/// Do software update (55xx, 61xx)
		/// </summary>
		public bool DoSoftwareUpdate_Bit6;
		public bool Reserved_Bit7;
	}

	/// <summary>
	/// Types of project information.
	/// </summary>
	public enum ProjectInfoKind
	{
		/// <summary>
		/// (ProjectInfoGeneral *) Get/Set general information.
		/// </summary>
		piGeneral = 0x0000,
		/// <summary>
		/// (ProjectInfoResources *) Get ressources.
		/// </summary>
		piRessources = 0x0001,
		/// <summary>
		/// (ProjectInfoCommPar *) Get/Set communication parameter.
		/// </summary>
		piCommPar = 0x0002,
		/// <summary>
		/// (ProjectInfoBaudrate *) Get/Set baudrate.
		/// </summary>
		piBaudrate = 0x0003,
		/// <summary>
		/// (ProjectInfoHeartbeat *) Get/Set heartbeat.
		/// </summary>
		piHeartbeat = 0x0005,
		/// <summary>
		/// (ProjectInfoSync *) Get/Set sync.
		/// </summary>
		piSync = 0x0006,
		/// <summary>
		/// (ProjectInfoSlaveAssignmentLB *) Get/Set SlaveAssignmentLB of a node.
		/// </summary>
		piSlaveAssignmentLB = 0x0007,
		/// <summary>
		/// (ProjectInfoHeartbeatMasked *) Get/Set info of specified nodes.
		/// </summary>
		piHeartbeatMasked = 0x0085,
		/// <summary>
		/// (ProjectInfoElementInfo *) Get/Set element info.
		/// </summary>
		piElementInfo = 0xFFFF,
	};

	/// <summary>
	/// Upload rule to determine what should be added to EDS/DCF
	/// </summary>
	[Flags]
	public enum UploadRule
	{
		/// <summary>
		/// Include all profile entries (from 1000 - 1FFF)
		/// </summary>
		urIncludeProfile = 0x000000F0,
		/// <summary>
		/// Include all manufacturer ENTRIES from 5000 - 5FFF
		/// </summary>
		urIncludeManu5000 = 0x00000080,
		/// <summary>
		/// Include all manufacturer ENTRIES from 4000 - 4FFF
		/// </summary>
		urIncludeManu4000 = 0x00000040,
		/// <summary>
		/// Include all manufacturer ENTRIES from 3000 - 3FFF
		/// </summary>
		urIncludeManu3000 = 0x00000020,
		/// <summary>
		/// Include all manufacturer ENTRIES from 2000 - 2FFF
		/// </summary>
		urIncludeManu2000 = 0x00000010,
		/// <summary>
		/// Include higher communication profile entries (from 1400 - 1BFF)
		/// </summary>
		urIncludeCommHigher = 0x00000008,
		/// <summary>
		/// Include communication profile entries (from 1000 - 13FF)
		/// </summary>
		urIncludeComm = 0x00000004,
		/// <summary>
		/// Include all PDO tx mapping
		/// </summary>
		urIncludeTPDO = 0x00000002,
		/// <summary>
		/// Include all PDO rx mapping
		/// </summary>
		urIncludeRPDO = 0x00000001,
		/// <summary>
		/// Include all entrys (from 1000 - 1FFF, 2000 - 2FFF, 3000 - 3FFF, 4000 - 4FFF, 5000 - 5FFF)
		/// </summary>
		urIncludeAll = 0x0000FFFF,
		/// <summary>
		/// No checking for all PDOs - 
		/// no mapping or communication checks; some errors during checking like temporary error, 
		/// system resources or unavailable resources are tolerated.; only a global error is thrown; no error events occur
		/// Removes all upload checking rules
		/// </summary>
		urRestoreDefaults = 0x00010000,
		/// <summary>
		/// Ignore all errors on CheckSdo / AddSdo; Also allow write of read only ROM entries.
		/// </summary>
		urIgnoreAllWriteErrors = 0x00010000,
		/// <summary>
		/// Wildcarded node assignment (0-0xff) for SlaveAssignDeviceTypeStrict
		/// </summary>
		urCheckSlaveAssignDontIgnoreZero = 0x00020000,
		/// <summary>
		/// Tolerate missing slave nodes in requested upload slave subset
		/// </summary>
		urTolerateMissingSlaves = 0x00040000,
		/// <summary>
		/// Tolerate additional slaves nodes in uploaded bus network even when bMandatorySlave flag is true
		/// </summary>
		urTolerateAdditionalSlaves = 0x00080000,
		/// <summary>
		/// Should we strictly check controller nodes ID, device profile, revision number and serial number against slave assignment specified in NclSlaveAssignment [1400h..140Fh]
		/// </summary>
		urCheckSlaveAssignDeviceTypeStrict = 0x00200000,
		/// <summary>
		/// All flags set except the tolerance flags for missing and additional slaves.
		/// </summary>
		urAll = ~(urTolerateMissingSlaves | urTolerateAdditionalSlaves)
	}
}
