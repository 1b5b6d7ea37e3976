// Stand-in for the native CoBrick CANopen engine, which cannot be had here. The error list that the
// engine hands back from its long operations, and the HRESULTs that it raises as COMExceptions.
using System;
using System.Collections.Generic;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Errors found by one engine operation, each an error number and an ErrorContext. Next hands
    /// them out in order and sets the count of those still to come.
    /// </summary>
    public class ErrorList
    {
        private readonly List<int> m_lstNumbers = new List<int>();
        private readonly List<ErrorContext> m_lstContexts = new List<ErrorContext>();
        private int m_iNext;

        public void GetCount(out int count)
        {
            count = m_lstNumbers.Count - m_iNext;
        }

        public void Next(ref int remaining, ref int errorNumber, ref object context)
        {
            if (m_iNext < m_lstNumbers.Count)
            {
                errorNumber = m_lstNumbers[m_iNext];
                context = m_lstContexts[m_iNext];
                m_iNext++;
            }
            remaining = m_lstNumbers.Count - m_iNext;
        }

        public void Dispose()
        {
            m_lstNumbers.Clear();
            m_lstContexts.Clear();
            m_iNext = 0;
        }

        internal void Add(uint uiErrorNumber, ErrorContext stContext)
        {
            m_lstNumbers.Add(unchecked((int)uiErrorNumber));
            m_lstContexts.Add(stContext);
        }
    }

    /// <summary>
    /// The HRESULTs the engine raises (known to ErrorTranslator of this assembly or of the plug-in)
    /// and the error numbers it lists. The top two bits of a listed number give its severity:
    /// 0x2... info, 0x6... warning, 0xA... error, 0xE... fatal.
    /// </summary>
    internal static class EngineError
    {
        // raised
        public const uint E_INVALIDARG = 0x80070057;
        public const uint FILE_NOT_FOUND = 0x80070002;
        public const uint PATH_NOT_FOUND = 0x80070003;
        public const uint ALREADY_EXISTS = 0x800700B7;
        public const uint GHOST_XDS = 0x80030002;
        public const uint ACCESS_DENIED = 0x80030005;
        public const uint OLD_FORMAT = 0x80030102;
        public const uint NOTPDO = 0xA0FC0006;
        public const uint TPDOMAPPCNT = 0xA0FC0017;
        public const uint RPDOMAPPCNT = 0xA0FC0018;
        public const uint STATICPDO = 0xA0FC0016;
        public const uint DOCUMENT_CLOSED = 0xFFFC0002;
        public const uint UPLOAD_NOTFOUND = 0xFFFC0019;
        public const uint UPLOAD_CORRUPT = 0xFFFC001A;
        public const uint UPLOAD_TRUNCATED = 0xFFFC001B;
        public const uint GENERATOR_DCFACCESS = 0xFFFC0086;
        public const uint REF_ALREADYEXISTS = 0xA1CB000F;
        public const uint BADVARIANT = 0xA1CB0010;
        public const uint REF_NOTFOUND = 0xA1CB0025;
        public const uint NODEID_INVALID = 0xA1CB0027;
        public const uint NODEID_ALREADYEXISTS = 0xA1CB0028;
        public const uint NODEID_NOTFOUND = 0xA1CB0029;
        public const uint CATA_PATH_NOT_FOUND = 0xA1CB0032;
        public const uint IMP_MAPP_NOENTRY = 0xA1CB0038;
        public const uint GEN_NOTFOUND = 0xA1CB005D;
        public const uint UNKINFOKIND = 0xA1CB006D;
        public const uint PROJECTFILE = 0xA1CB00A3;
        public const uint EDS = 0xA1CB00A4;
        public const uint DYNOUTOFRANGE = 0xA1CB00AC;
        public const uint OUTOFRANGE = 0xA1CB00AE;
        public const uint SAVED = 0xA1CB00B2;
        public const uint GEN_READONLY = 0xA0080005;
        public const uint VALUE_ABOVE_LIMIT = 0xA008000B;
        public const uint VALUE_BELOW_LIMIT = 0xA008000C;
        public const uint VALUE_ABOVE_TYPE = 0xA008000D;
        public const uint VALUE_BELOW_TYPE = 0xA008000E;
        public const uint OBJMAP_ACCESSTYPE = 0xA0080131;
        public const uint OBJMAP_LEN_EXCEED = 0xA0080132;
        public const uint GEN_DATATYPE = 0xA008F003;
        public const uint NOMORE_COBID = 0xA008F321;
        public const uint GENERATE_READONLY = 0xE0082386;
        public const uint GENERATE_PATH = 0xE0084385;

        // listed
        public const uint UPL_MISSING_OBJECT = 0xA0010001;
        public const uint UPL_INVALID_DATATYPE = 0xA0010003;
        public const uint UPL_IDENTIFICATION = 0xA0005389;
        public const uint MISSING_DEVICE = 0xE0088385;
        public const uint UPLOAD_ADDITIONALNODEID = 0xA1CB002F;
        public const uint UPLOAD_NOSUCHNODEID = 0xA1CB0030;
        public const uint UPLOAD_DUPNODEID = 0xA1CB0031;
        public const uint PDO_DUPCOBID = 0xA1CB0022;
        public const uint COBID_FORMAT = 0xA0080065;
        public const uint IMP_MISSING_MAND_OBJ = 0xA00883E8;
        public const uint IMP_INVALID_OBJ = 0xA00883E9;
        public const uint IMP_INCONSISTENT = 0xA00883EE;
        public const uint IMP_PDO_IGNORED = 0x600883FC;
        public const uint CALC_DUP_TPDO = 0x2008117A;
        public const uint CALC_DUP_TPDO_RPDO = 0x2008117B;
        public const uint CALC_DUP_RPDO = 0xA0081179;
        public const uint CALC_NOMORE_PDO = 0xA0081322;
        public const uint CALC_NOMOREIO = 0xA0081323;
        public const uint CALC_NOMORENWV = 0xA0081324;

        /// <summary>
        /// Raises the HRESULT as a COMException through the interop layer's translator. Used as
        /// "throw EngineError.Fail(...)"; the return is only reached for a success code.
        /// </summary>
        public static Exception Fail(uint uiHResult)
        {
            ErrorTranslator.HRESULTtoException(unchecked((int)uiHResult));
            return new InvalidOperationException();
        }

        public static ErrorContext Node(uint uiNodeId)
        {
            ErrorContext stContext = new ErrorContext();
            stContext.dwNodeID = uiNodeId;
            stContext.eKind = ErrorContextKind.ecEmpty;
            return stContext;
        }

        public static ErrorContext Object(uint uiNodeId, ushort usIndex, byte ucSub)
        {
            ErrorContext stContext = Node(uiNodeId);
            stContext.eKind = ErrorContextKind.ecObject;
            stContext.Object.dwMain = usIndex;
            stContext.Object.dwSub = ucSub;
            return stContext;
        }

        public static ErrorContext Pdo(uint uiNodeId, bool bIsInNotOut, ushort usPdoNo)
        {
            ErrorContext stContext = Node(uiNodeId);
            stContext.eKind = ErrorContextKind.ecPDO;
            stContext.PDO.bIsInNotOut = bIsInNotOut;
            stContext.PDO.dwPDOno = usPdoNo;
            return stContext;
        }

        public static ErrorContext PdoCobId(uint uiNodeId, bool bIsInNotOut, ushort usPdoNo, uint uiCobId)
        {
            ErrorContext stContext = Node(uiNodeId);
            stContext.eKind = ErrorContextKind.ecPDOCOBID;
            stContext.PDOCOBID.bIsInNotOut = bIsInNotOut;
            stContext.PDOCOBID.dwPDOno = usPdoNo;
            stContext.PDOCOBID.dwCOBID = uiCobId;
            return stContext;
        }

        public static ErrorContext PdoMapping(uint uiNodeId, bool bIsInNotOut, ushort usPdoNo, ushort usEntry)
        {
            ErrorContext stContext = Node(uiNodeId);
            stContext.eKind = ErrorContextKind.ecPDOmapp;
            stContext.PDOmapp.bIsInNotOut = bIsInNotOut;
            stContext.PDOmapp.dwPDOno = usPdoNo;
            stContext.PDOmapp.wEntry = usEntry;
            return stContext;
        }

        public static ErrorContext ProcessImage(uint uiNodeId, bool bIsInNotOut)
        {
            ErrorContext stContext = Node(uiNodeId);
            stContext.eKind = ErrorContextKind.ecPItype;
            stContext.PItype.bIsInNotOut = bIsInNotOut;
            return stContext;
        }

        public static ErrorContext DeviceKey(uint uiNodeId, string strKey)
        {
            ErrorContext stContext = Node(uiNodeId);
            stContext.eKind = ErrorContextKind.ecDeviceKey;
            stContext.DeviceKey.bsKey = strKey;
            return stContext;
        }
    }
}
