/*
 * Shared enums for DCF options, EDS import results, error severities, access types, data types and
 * object codes, plus the interface through which an error item reports its severity, message,
 * position, node and code.
 */
using System;

namespace norlatia.CoBrickWrappers.Misc
{
    public enum DCFForceMode
    {
        Default = 0,
        Exclude = 1,
        Include = 2,
        NotApplicable = 3
    }

    /// <summary>
    /// ConfigurationData sets Configured on a writable object whose value differs from its default.
    /// </summary>
    public enum DCFIncludeMode
    {
        Default = 0,
        After = 1,
        Configured = 2
    }

    internal enum EDSImportResult
    {
        OK = 0,
        Warning = 1,
        Error = 2
    }

    /// <summary>
    /// Values rise with severity, so items can be compared or filtered by number.
    /// </summary>
    public enum ErrorSeverity
    {
        eInfo = 0,
        eWarning = 1,
        eError = 2,
        eFatalError = 3
    }

    public interface IErrorItem
    {
        ErrorSeverity _eSeverity
        {
            get;
        }

        string _strMessage
        {
            get;
        }

        string _strPosition
        {
            get;
        }

        string _strSeverityText
        {
            get;
        }

        ushort _usNodeID
        {
            get;
        }

        ushort _usErrorCode
        {
            get;
        }
    }

    /// <summary>
    /// OA_RW has the same value as OA_RO | OA_WO.
    /// </summary>
    [Flags]
    public enum eACCESSTYPE
    {
        OA_UNKNOWN = -1,
        OA_CONST = 0,
        OA_RO = 1,
        OA_WO = 2,
        OA_RW = 3,
        OA_RWR = 4,
        OA_RWW = 5,
        OA_NA = 6
    }

    public enum eDATATYPE
    {
        DT_UNKNOWN = 0,
        DT_BOOLEAN = 1,
        DT_INTEGER8 = 2,
        DT_INTEGER16 = 3,
        DT_INTEGER32 = 4,
        DT_UNSIGNED8 = 5,
        DT_UNSIGNED16 = 6,
        DT_UNSIGNED32 = 7,
        DT_REAL32 = 8,
        DT_VISIBLESTRING = 9,
        DT_OCTETTSTRING = 10,
        DT_UNICODESTRING = 11,
        DT_TIMEOFDAY = 12,
        DT_TIMEDIFFERENCE = 13,
        DT_BITSTRING = 14,
        DT_DOMAIN = 15,
        DT_INTEGER24 = 16,
        DT_REAL64 = 17,
        DT_INTEGER40 = 18,
        DT_INTEGER48 = 19,
        DT_INTEGER56 = 20,
        DT_INTEGER64 = 21,
        DT_UNSIGNED24 = 22,
        DT_RESERVED = 23,
        DT_UNSIGNED40 = 24,
        DT_UNSIGNED48 = 25,
        DT_UNSIGNED56 = 26,
        DT_UNSIGNED64 = 27,
        /// <summary>
        /// These two values mark a data type that does not exist or has not been set, apart from
        /// the numbered types.
        /// </summary>
        DT_NON_EXISTENT = 254,
        DT_UNASSIGNED = 255
    }

    /// <summary>
    /// CANopen object codes: the object type of an entry of the object dictionary.
    /// </summary>
    public enum eOBJECT_TYPE
    {
        /// <summary>
        /// Each value is the object code itself, so a raw code casts straight to its member; codes
        /// 1, 3 and 4 have no member.
        /// </summary>
        NULL = 0,
        DOMAIN = 2,
        DEFTYPE = 5,
        DEFSTRUCT = 6,
        VAR = 7,
        ARRAY = 8,
        RECORD = 9
    }
}
