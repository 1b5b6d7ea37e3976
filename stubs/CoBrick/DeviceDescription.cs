// Stand-in for the native CoBrick CANopen engine, which cannot be had here. The object dictionary
// model: CANopen data types and values, and the device description read from EDS or DCF text
// (CiA 306) with its objects and its modules.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// CiA 301 data types: sizes and ranges, and values in their text form (canonical: 0x hex for
    /// unsigned types, decimal for signed and real types) and their byte form (little endian).
    /// </summary>
    internal static class CoValue
    {
        public const uint BOOLEAN = 0x01, INTEGER8 = 0x02, INTEGER16 = 0x03, INTEGER32 = 0x04,
            UNSIGNED8 = 0x05, UNSIGNED16 = 0x06, UNSIGNED32 = 0x07, REAL32 = 0x08,
            OCTET_STRING = 0x0A, UNICODE_STRING = 0x0B,
            TIME_OF_DAY = 0x0C, TIME_DIFFERENCE = 0x0D, DOMAIN = 0x0F, INTEGER24 = 0x10, REAL64 = 0x11,
            INTEGER40 = 0x12, INTEGER48 = 0x13, INTEGER56 = 0x14, INTEGER64 = 0x15, UNSIGNED24 = 0x16,
            UNSIGNED40 = 0x18, UNSIGNED48 = 0x19, UNSIGNED56 = 0x1A, UNSIGNED64 = 0x1B;

        internal enum Result { Ok, BadFormat, TooLarge, TooSmall }

        /// <summary>
        /// Bits of a numeric type (BOOLEAN counts one); 0 for strings, domains and unknown types.
        /// </summary>
        public static int Bits(uint uiType)
        {
            switch (uiType)
            {
                case BOOLEAN: return 1;
                case INTEGER8: case UNSIGNED8: return 8;
                case INTEGER16: case UNSIGNED16: return 16;
                case INTEGER24: case UNSIGNED24: return 24;
                case INTEGER32: case UNSIGNED32: case REAL32: return 32;
                case INTEGER40: case UNSIGNED40: return 40;
                case INTEGER48: case UNSIGNED48: case TIME_OF_DAY: case TIME_DIFFERENCE: return 48;
                case INTEGER56: case UNSIGNED56: return 56;
                case INTEGER64: case UNSIGNED64: case REAL64: return 64;
                default: return 0;
            }
        }

        public static bool IsNumeric(uint uiType)
        {
            return Bits(uiType) != 0;
        }

        public static bool IsSigned(uint uiType)
        {
            return uiType == INTEGER8 || uiType == INTEGER16 || uiType == INTEGER24 || uiType == INTEGER32
                || (uiType >= INTEGER40 && uiType <= INTEGER64);
        }

        public static bool IsReal(uint uiType)
        {
            return uiType == REAL32 || uiType == REAL64;
        }

        /// <summary>
        /// Bytes a value of the type takes in a PDO or a concise DCF (BOOLEAN takes a whole byte).
        /// </summary>
        public static int Bytes(uint uiType)
        {
            return (Bits(uiType) + 7) / 8;
        }

        private static decimal Pow2(int iBits)
        {
            decimal decValue = 1;
            for (int i = 0; i < iBits; i++)
            {
                decValue *= 2;
            }
            return decValue;
        }

        private static ulong Mask(int iBits)
        {
            return iBits >= 64 ? ulong.MaxValue : (1UL << iBits) - 1;
        }

        /// <summary>
        /// Reads a numeric value as CiA 306 writes it: decimal or 0x hex (read in two's complement
        /// for signed types), a leading minus, a real number for REAL types, and $NODEID (before or
        /// after a '+') adding the node ID.
        /// </summary>
        public static Result Parse(string strText, uint uiType, uint uiNodeId, out ulong ulRaw)
        {
            ulRaw = 0;
            int iBits = Bits(uiType);
            string strValue = (strText ?? "").Trim();
            bool bNodeId = false;
            int iPos = strValue.IndexOf("$NODEID", StringComparison.OrdinalIgnoreCase);
            if (iPos >= 0)
            {
                bNodeId = true;
                strValue = (strValue.Substring(0, iPos) + strValue.Substring(iPos + 7)).Trim();
                strValue = strValue.Trim('+').Trim();
                if (strValue.Length == 0)
                {
                    strValue = "0";
                }
            }
            if (iBits == 0 || strValue.Length == 0)
            {
                return Result.BadFormat;
            }
            bool bMinus = strValue.StartsWith("-");
            if (bMinus)
            {
                strValue = strValue.Substring(1).Trim();
            }
            bool bHex = strValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase);
            if (IsReal(uiType) && !bHex)
            {
                double dValue;
                if (!double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue))
                {
                    return Result.BadFormat;
                }
                dValue = (bMinus ? -dValue : dValue) + (bNodeId ? uiNodeId : 0);
                if (uiType == REAL32)
                {
                    float fValue = (float)dValue;
                    if (float.IsInfinity(fValue) && !double.IsInfinity(dValue))
                    {
                        return dValue > 0 ? Result.TooLarge : Result.TooSmall;
                    }
                    ulRaw = (uint)BitConverter.ToInt32(BitConverter.GetBytes(fValue), 0);
                }
                else
                {
                    ulRaw = (ulong)BitConverter.DoubleToInt64Bits(dValue);
                }
                return Result.Ok;
            }
            ulong ulDigits;
            if (bHex)
            {
                if (!ulong.TryParse(strValue.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ulDigits))
                {
                    return Result.BadFormat;
                }
                // Hex digits of a real type are its bits, as a DCF may hold them.
                if (IsReal(uiType))
                {
                    ulRaw = ulDigits & Mask(iBits);
                    return (ulDigits >> 1 >> (iBits - 1)) == 0 ? Result.Ok : Result.TooLarge;
                }
            }
            else if (!ulong.TryParse(strValue, NumberStyles.None, CultureInfo.InvariantCulture, out ulDigits))
            {
                return Result.BadFormat;
            }
            decimal decValue = ulDigits;
            // 0xFF for an INTEGER8 is -1: hex digits that fill the type exactly are two's complement.
            if (bHex && IsSigned(uiType) && (ulDigits >> 1 >> (iBits - 1)) == 0 && ((ulDigits >> (iBits - 1)) & 1) == 1)
            {
                decValue -= Pow2(iBits);
            }
            if (bMinus)
            {
                decValue = -decValue;
            }
            if (bNodeId)
            {
                decValue += uiNodeId;
            }
            decimal decMin = IsSigned(uiType) ? -Pow2(iBits - 1) : 0;
            decimal decMax = IsSigned(uiType) ? Pow2(iBits - 1) - 1 : Pow2(iBits) - 1;
            if (decValue > decMax)
            {
                return Result.TooLarge;
            }
            if (decValue < decMin)
            {
                return Result.TooSmall;
            }
            ulRaw = decValue < 0 ? unchecked((ulong)(long)decValue) & Mask(iBits) : (ulong)decValue;
            return Result.Ok;
        }

        /// <summary>
        /// The value as a number for comparisons (signed types sign-extended, reals as they are).
        /// </summary>
        public static double ToNumber(ulong ulRaw, uint uiType)
        {
            int iBits = Bits(uiType);
            if (uiType == REAL32)
            {
                return BitConverter.ToSingle(BitConverter.GetBytes((uint)ulRaw), 0);
            }
            if (uiType == REAL64)
            {
                return BitConverter.Int64BitsToDouble((long)ulRaw);
            }
            return IsSigned(uiType) ? (double)Signed(ulRaw, iBits) : (double)ulRaw;
        }

        private static long Signed(ulong ulRaw, int iBits)
        {
            return unchecked((long)(((ulRaw >> (iBits - 1)) & 1) == 1 ? ulRaw | ~Mask(iBits) : ulRaw));
        }

        public static string Format(ulong ulRaw, uint uiType)
        {
            if (uiType == REAL32 || uiType == REAL64)
            {
                return ToNumber(ulRaw, uiType).ToString("R", CultureInfo.InvariantCulture);
            }
            if (IsSigned(uiType))
            {
                return Signed(ulRaw, Bits(uiType)).ToString(CultureInfo.InvariantCulture);
            }
            if (uiType == BOOLEAN)
            {
                return ulRaw.ToString(CultureInfo.InvariantCulture);
            }
            return "0x" + ulRaw.ToString("X");
        }

        /// <summary>
        /// The bytes of a value in a concise DCF: numbers little endian in the size of their type,
        /// visible strings as text, octet strings and domains from hex digits (or as text when the
        /// value is not hex), unicode strings as UTF-16.
        /// </summary>
        public static byte[] ToBytes(string strCanonical, uint uiType)
        {
            if (IsNumeric(uiType))
            {
                ulong ulRaw;
                Parse(strCanonical, uiType, 0, out ulRaw);
                byte[] aryBytes = new byte[Bytes(uiType)];
                for (int i = 0; i < aryBytes.Length; i++)
                {
                    aryBytes[i] = (byte)(ulRaw >> (8 * i));
                }
                return aryBytes;
            }
            if (uiType == UNICODE_STRING)
            {
                return Encoding.Unicode.GetBytes(strCanonical);
            }
            if (uiType == OCTET_STRING || uiType == DOMAIN)
            {
                string strHex = strCanonical.Replace(" ", "");
                if (strHex.Length % 2 == 0 && Regex.IsMatch(strHex, "^[0-9A-Fa-f]*$"))
                {
                    byte[] aryBytes = new byte[strHex.Length / 2];
                    for (int i = 0; i < aryBytes.Length; i++)
                    {
                        aryBytes[i] = byte.Parse(strHex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                    }
                    return aryBytes;
                }
            }
            return Encoding.GetEncoding(28591).GetBytes(strCanonical);
        }

        /// <summary>
        /// The value for bytes of a concise DCF, or null when a number has the wrong size.
        /// </summary>
        public static string FromBytes(byte[] aryBytes, uint uiType)
        {
            if (IsNumeric(uiType))
            {
                if (aryBytes.Length != Bytes(uiType))
                {
                    return null;
                }
                ulong ulRaw = 0;
                for (int i = 0; i < aryBytes.Length; i++)
                {
                    ulRaw |= (ulong)aryBytes[i] << (8 * i);
                }
                return Format(ulRaw, uiType);
            }
            if (uiType == UNICODE_STRING)
            {
                return Encoding.Unicode.GetString(aryBytes);
            }
            if (uiType == OCTET_STRING || uiType == DOMAIN)
            {
                return BitConverter.ToString(aryBytes).Replace("-", "");
            }
            return Encoding.GetEncoding(28591).GetString(aryBytes);
        }
    }

    /// <summary>
    /// One entry (index and sub-index) of an object dictionary as the device description gives it.
    /// Entries of the description are shared and never changed; a device instance copies those it
    /// alters.
    /// </summary>
    internal class OdEntry
    {
        public const uint CONST = 0, RO = 1, WO = 2, RW = 3, RWR = 4, RWW = 5, UNKNOWN_ACCESS = 0xFFFFFFFF;

        public ushort Index;
        public byte Sub;
        public string Name = "";
        public uint ObjectType = (uint)CanOpen.ObjectType.eObjectTypeVar;
        public uint DataType;
        public uint Access = UNKNOWN_ACCESS;
        public string Default = "";
        public string Low = "";
        public string High = "";
        public bool PdoMapping;
        public uint ObjFlags;
        public string ParameterValue = "";

        public uint Key
        {
            get { return MakeKey(Index, Sub); }
        }

        public static uint MakeKey(ushort usIndex, byte ucSub)
        {
            return (uint)usIndex << 8 | ucSub;
        }

        public bool Writable
        {
            get { return Access == WO || Access == RW || Access == RWR || Access == RWW; }
        }

        /// <summary>Mappable into a receive PDO: the entry is written by the network.</summary>
        public bool RxMappable
        {
            get { return PdoMapping && (Access == WO || Access == RW || Access == RWW); }
        }

        /// <summary>Mappable into a transmit PDO: the entry is read by the network.</summary>
        public bool TxMappable
        {
            get { return PdoMapping && (Access == RO || Access == CONST || Access == RW || Access == RWR); }
        }

        public OdEntry Copy()
        {
            return (OdEntry)MemberwiseClone();
        }

        public static uint AccessOf(string strAccess)
        {
            switch ((strAccess ?? "").Trim().ToLowerInvariant())
            {
                case "const": return CONST;
                case "ro": return RO;
                case "wo": return WO;
                case "rw": return RW;
                case "rwr": return RWR;
                case "rww": return RWW;
                default: return UNKNOWN_ACCESS;
            }
        }

        public static string AccessName(uint uiAccess)
        {
            switch (uiAccess)
            {
                case CONST: return "const";
                case RO: return "ro";
                case WO: return "wo";
                case RW: return "rw";
                case RWR: return "rwr";
                case RWW: return "rww";
                default: return "";
            }
        }
    }

    /// <summary>
    /// An object (main index) with its entries: a VAR or DOMAIN has the single entry 0, an ARRAY or
    /// RECORD the sub-indices it describes.
    /// </summary>
    internal class OdObject
    {
        public ushort Index;
        public string Name = "";
        public uint ObjectType = (uint)CanOpen.ObjectType.eObjectTypeVar;
        public uint DataType;
        public uint Access = OdEntry.UNKNOWN_ACCESS;
        public uint ObjFlags;
        public SortedDictionary<byte, OdEntry> Entries = new SortedDictionary<byte, OdEntry>();

        public bool HasSubIndices
        {
            get { return ObjectType == (uint)CanOpen.ObjectType.eObjectTypeArray || ObjectType == (uint)CanOpen.ObjectType.eObjectTypeRecord; }
        }

        /// <summary>A copy with its own entry table, sharing the entries themselves.</summary>
        public OdObject Copy()
        {
            OdObject pCopy = (OdObject)MemberwiseClone();
            pCopy.Entries = new SortedDictionary<byte, OdEntry>(Entries);
            return pCopy;
        }
    }

    /// <summary>
    /// A module of a modular device (the [MnModuleInfo], [MnFixedObjects] and [MnSubExtends]
    /// sections): objects plugged at fixed indices, and entries that each plugged module adds to an
    /// index after those already there (Count sub-indices, or CountBits bits packed into them).
    /// </summary>
    internal class ModuleDescription
    {
        public ushort No;
        public string ProductName = "";
        public uint ProductVersion;
        public uint ProductRevision;
        public string OrderCode = "";
        public string Comments = "";
        public List<ushort> FixedList = new List<ushort>();
        public Dictionary<ushort, OdObject> Fixed = new Dictionary<ushort, OdObject>();
        public List<ushort> SubExtList = new List<ushort>();
        public Dictionary<ushort, OdEntry> SubExts = new Dictionary<ushort, OdEntry>();
        public Dictionary<ushort, byte> Count = new Dictionary<ushort, byte>();
        public Dictionary<ushort, byte> CountBits = new Dictionary<ushort, byte>();
        public Dictionary<ushort, byte> ObjExtend = new Dictionary<ushort, byte>();
    }

    /// <summary>
    /// A device description read from EDS or DCF text. Objects are those the object lists
    /// ([MandatoryObjects], [OptionalObjects], [ManufacturerObjects]) name; what is wrong in the
    /// text is collected in Findings for the error list of AddDevice.
    /// </summary>
    internal class DeviceDescription
    {
        internal static readonly Regex s_pObjectSection = new Regex("^([0-9A-Fa-f]{4})(sub([0-9A-Fa-f]{1,2}))?$");
        private static readonly Regex s_pModuleSection = new Regex("^M([0-9]+)(Fixed|SubExt)([0-9A-Fa-f]{4})(sub([0-9A-Fa-f]{1,2}))?$", RegexOptions.IgnoreCase);
        private static readonly Regex s_pModuleInfo = new Regex("^M([0-9]+)ModuleInfo$", RegexOptions.IgnoreCase);

        public string Key;
        public string Text;
        public IniText Ini;
        public SortedDictionary<ushort, OdObject> Objects = new SortedDictionary<ushort, OdObject>();
        public SortedDictionary<ushort, ModuleDescription> Modules = new SortedDictionary<ushort, ModuleDescription>();
        public List<ushort> ConnectedModules;
        public bool[] DummyUsage = new bool[8];
        public ErrorList Findings = new ErrorList();

        /// <summary>
        /// Reads the description; text without a [DeviceInfo] section is no EDS and raises E_EDS,
        /// or with bList (as AddDevice reads) is listed as E_EDS in Findings, with no objects.
        /// </summary>
        public static DeviceDescription Parse(string strKey, string strText, bool bList = false)
        {
            IniText pIni = IniText.Parse(strText);
            bool bEds = pIni["DeviceInfo"] != null;
            if (!bEds && !bList)
            {
                throw EngineError.Fail(EngineError.EDS);
            }
            DeviceDescription pDevice = new DeviceDescription();
            pDevice.Key = strKey;
            pDevice.Text = strText;
            pDevice.Ini = pIni;
            if (bEds)
            {
                pDevice.ReadObjects();
            }
            else
            {
                pDevice.Findings.Add(EngineError.EDS, EngineError.DeviceKey(0, strKey));
            }
            pDevice.ReadModules();
            IniText.Section pDummy = pIni["DummyUsage"];
            for (int i = 1; i < 8; i++)
            {
                pDevice.DummyUsage[i] = pDummy != null && IniText.Number(pDummy["Dummy000" + i], 0) != 0;
            }
            pDevice.ConnectedModules = ReadList(pIni["ConnectedModules"]);
            return pDevice;
        }

        private void ReadObjects()
        {
            Dictionary<uint, IniText.Section> dicSections = new Dictionary<uint, IniText.Section>();
            foreach (IniText.Section pSection in Ini.Sections)
            {
                Match pMatch = s_pObjectSection.Match(pSection.Name);
                if (pMatch.Success)
                {
                    ushort usIndex = ushort.Parse(pMatch.Groups[1].Value, NumberStyles.AllowHexSpecifier);
                    uint uiSub = pMatch.Groups[3].Success ? uint.Parse(pMatch.Groups[3].Value, NumberStyles.AllowHexSpecifier) : 0x100;
                    dicSections[(uint)usIndex << 9 | uiSub] = pSection;
                }
            }
            foreach (string strList in new string[] { "MandatoryObjects", "OptionalObjects", "ManufacturerObjects" })
            {
                IniText.Section pList = Ini[strList];
                uint uiCount = pList == null ? 0 : IniText.Number(pList["SupportedObjects"], 0);
                for (uint i = 1; i <= uiCount; i++)
                {
                    uint uiIndex;
                    IniText.Section pSection;
                    if (!IniText.TryNumber(pList[i.ToString(CultureInfo.InvariantCulture)], out uiIndex) || uiIndex > 0xFFFF
                        || !dicSections.TryGetValue(uiIndex << 9 | 0x100, out pSection))
                    {
                        Findings.Add(EngineError.IMP_INVALID_OBJ, EngineError.Object(0, (ushort)uiIndex, 0));
                        continue;
                    }
                    OdObject pObject = ReadObject((ushort)uiIndex, pSection, delegate(byte ucSub)
                    {
                        IniText.Section pSub;
                        return dicSections.TryGetValue(uiIndex << 9 | ucSub, out pSub) ? pSub : null;
                    });
                    Objects[pObject.Index] = pObject;
                }
            }
            foreach (ushort usMandatory in new ushort[] { 0x1000, 0x1001, 0x1018 })
            {
                if (!Objects.ContainsKey(usMandatory))
                {
                    Findings.Add(EngineError.IMP_MISSING_MAND_OBJ, EngineError.Object(0, usMandatory, 0));
                }
            }
        }

        /// <summary>
        /// Reads an object section and, for an ARRAY or RECORD, the sub-index sections that
        /// FindSub gives; a SubNumber that the sections do not match is listed as inconsistent.
        /// </summary>
        private OdObject ReadObject(ushort usIndex, IniText.Section pSection, Func<byte, IniText.Section> FindSub)
        {
            OdObject pObject = new OdObject();
            pObject.Index = usIndex;
            pObject.Name = pSection["ParameterName"] ?? "";
            pObject.ObjectType = ReadNumber(pSection, "ObjectType", (uint)ObjectType.eObjectTypeVar, usIndex, 0);
            pObject.DataType = ReadNumber(pSection, "DataType", 0, usIndex, 0);
            pObject.Access = OdEntry.AccessOf(pSection["AccessType"]);
            pObject.ObjFlags = ReadNumber(pSection, "ObjFlags", 0, usIndex, 0);
            if (!pObject.HasSubIndices)
            {
                OdEntry pEntry = ReadEntry(usIndex, 0, pSection);
                pEntry.ObjectType = pObject.ObjectType;
                pObject.Entries.Add(0, pEntry);
                return pObject;
            }
            uint uiCompact = ReadNumber(pSection, "CompactSubObj", 0, usIndex, 0);
            if (uiCompact != 0 && uiCompact < 0xFF)
            {
                // CiA 306 compact form: sub-index 0 holds the count, the entries take data type,
                // access and default of the object section, their names come from [<index>Name].
                OdEntry pCount = new OdEntry();
                pCount.Index = usIndex;
                pCount.Name = "Number of entries";
                pCount.DataType = CoValue.UNSIGNED8;
                pCount.Access = OdEntry.RO;
                pCount.Default = uiCompact.ToString(CultureInfo.InvariantCulture);
                pObject.Entries.Add(0, pCount);
                IniText.Section pNames = Ini[pSection.Name + "Name"];
                for (uint i = 1; i <= uiCompact; i++)
                {
                    OdEntry pEntry = ReadEntry(usIndex, (byte)i, pSection);
                    pEntry.ObjectType = (uint)ObjectType.eObjectTypeVar;
                    pEntry.Name = (pNames == null ? null : pNames[i.ToString(CultureInfo.InvariantCulture)]) ?? pObject.Name + " " + i;
                    pObject.Entries.Add((byte)i, pEntry);
                }
                return pObject;
            }
            for (int iSub = 0; iSub < 0x100; iSub++)
            {
                IniText.Section pSub = FindSub((byte)iSub);
                if (pSub != null)
                {
                    pObject.Entries.Add((byte)iSub, ReadEntry(usIndex, (byte)iSub, pSub));
                }
            }
            uint uiSubNumber;
            if (!IniText.TryNumber(pSection["SubNumber"], out uiSubNumber) || uiSubNumber != pObject.Entries.Count)
            {
                Findings.Add(EngineError.IMP_INCONSISTENT, EngineError.Object(0, usIndex, 0));
            }
            return pObject;
        }

        private OdEntry ReadEntry(ushort usIndex, byte ucSub, IniText.Section pSection)
        {
            OdEntry pEntry = new OdEntry();
            pEntry.Index = usIndex;
            pEntry.Sub = ucSub;
            pEntry.Name = pSection["ParameterName"] ?? "";
            pEntry.ObjectType = ReadNumber(pSection, "ObjectType", (uint)ObjectType.eObjectTypeVar, usIndex, ucSub);
            pEntry.DataType = ReadNumber(pSection, "DataType", 0, usIndex, ucSub);
            pEntry.Access = OdEntry.AccessOf(pSection["AccessType"]);
            pEntry.Default = pSection["DefaultValue"] ?? "";
            pEntry.Low = pSection["LowLimit"] ?? "";
            pEntry.High = pSection["HighLimit"] ?? "";
            pEntry.PdoMapping = ReadNumber(pSection, "PDOMapping", 0, usIndex, ucSub) != 0;
            pEntry.ObjFlags = ReadNumber(pSection, "ObjFlags", 0, usIndex, ucSub);
            pEntry.ParameterValue = pSection["ParameterValue"] ?? "";
            return pEntry;
        }

        private uint ReadNumber(IniText.Section pSection, string strKey, uint uiFallback, ushort usIndex, byte ucSub)
        {
            string strValue = pSection[strKey];
            uint uiValue;
            if (strValue == null || strValue.Length == 0)
            {
                return uiFallback;
            }
            if (!IniText.TryNumber(strValue, out uiValue))
            {
                Findings.Add(EngineError.IMP_INVALID_OBJ, EngineError.Object(0, usIndex, ucSub));
                return uiFallback;
            }
            return uiValue;
        }

        private void ReadModules()
        {
            Dictionary<string, IniText.Section> dicSections = new Dictionary<string, IniText.Section>(StringComparer.OrdinalIgnoreCase);
            foreach (IniText.Section pSection in Ini.Sections)
            {
                Match pMatch = s_pModuleSection.Match(pSection.Name);
                if (pMatch.Success)
                {
                    // Normalised to "<module>/<kind>/<index>/<sub>" so that the spelling of the hex
                    // digits does not matter.
                    string strSub = pMatch.Groups[5].Success ? int.Parse(pMatch.Groups[5].Value, NumberStyles.AllowHexSpecifier).ToString() : "";
                    dicSections[int.Parse(pMatch.Groups[1].Value) + "/" + pMatch.Groups[2].Value + "/"
                        + int.Parse(pMatch.Groups[3].Value, NumberStyles.AllowHexSpecifier) + "/" + strSub] = pSection;
                }
            }
            foreach (IniText.Section pInfo in Ini.Sections)
            {
                Match pMatch = s_pModuleInfo.Match(pInfo.Name);
                if (!pMatch.Success)
                {
                    continue;
                }
                ModuleDescription pModule = new ModuleDescription();
                pModule.No = ushort.Parse(pMatch.Groups[1].Value, CultureInfo.InvariantCulture);
                string strPrefix = "M" + pModule.No;
                pModule.ProductName = pInfo["ProductName"] ?? "";
                pModule.ProductVersion = IniText.Number(pInfo["ProductVersion"], 0);
                pModule.ProductRevision = IniText.Number(pInfo["ProductRevision"], 0);
                pModule.OrderCode = pInfo["OrderCode"] ?? "";
                pModule.Comments = ReadComments(Ini[strPrefix + "Comments"]);
                foreach (ushort usIndex in ReadList(Ini[strPrefix + "FixedObjects"]))
                {
                    pModule.FixedList.Add(usIndex);
                    IniText.Section pSection;
                    if (dicSections.TryGetValue(pModule.No + "/Fixed/" + usIndex + "/", out pSection))
                    {
                        pModule.Fixed[usIndex] = ReadObject(usIndex, pSection, delegate(byte ucSub)
                        {
                            IniText.Section pSub;
                            return dicSections.TryGetValue(pModule.No + "/Fixed/" + usIndex + "/" + ucSub, out pSub) ? pSub : null;
                        });
                    }
                }
                foreach (ushort usIndex in ReadList(Ini[strPrefix + "SubExtends"]))
                {
                    pModule.SubExtList.Add(usIndex);
                    IniText.Section pSection;
                    if (dicSections.TryGetValue(pModule.No + "/SubExt/" + usIndex + "/", out pSection))
                    {
                        pModule.SubExts[usIndex] = ReadEntry(usIndex, 0, pSection);
                        pModule.Count[usIndex] = (byte)IniText.Number(pSection["Count"], 0);
                        pModule.CountBits[usIndex] = (byte)IniText.Number(pSection["CountBits"], 0);
                        pModule.ObjExtend[usIndex] = (byte)IniText.Number(pSection["ObjExtend"], 0);
                    }
                }
                Modules[pModule.No] = pModule;
            }
        }

        internal static List<ushort> ReadList(IniText.Section pList)
        {
            List<ushort> lstIndices = new List<ushort>();
            uint uiCount = pList == null ? 0 : IniText.Number(pList["NrOfEntries"], 0);
            for (uint i = 1; i <= uiCount; i++)
            {
                uint uiIndex;
                if (IniText.TryNumber(pList[i.ToString(CultureInfo.InvariantCulture)], out uiIndex))
                {
                    lstIndices.Add((ushort)uiIndex);
                }
            }
            return lstIndices;
        }

        /// <summary>The Line1..LineN keys of a comments section, one text line each.</summary>
        public static string ReadComments(IniText.Section pSection)
        {
            uint uiLines = pSection == null ? 0 : IniText.Number(pSection["Lines"], 0);
            StringBuilder pText = new StringBuilder();
            for (uint i = 1; i <= uiLines; i++)
            {
                if (i > 1)
                {
                    pText.Append("\r\n");
                }
                pText.Append(pSection["Line" + i] ?? "");
            }
            return pText.ToString();
        }

        public DeviceInfoEDS DeviceInfo()
        {
            IniText.Section pInfo = Ini["DeviceInfo"];
            DeviceInfoEDS stInfo = new DeviceInfoEDS();
            stInfo.bstrDeviceCatalogKey = Key;
            stInfo.bstrVendorName = pInfo["VendorName"] ?? "";
            stInfo.dwVendorNumber = IniText.Number(pInfo["VendorNumber"], 0);
            stInfo.bstrProductName = pInfo["ProductName"] ?? "";
            stInfo.dwProductNumber = IniText.Number(pInfo["ProductNumber"], 0);
            stInfo.dwRevisionNumber = IniText.Number(pInfo["RevisionNumber"], 0);
            stInfo.bstrOrderCode = pInfo["OrderCode"] ?? "";
            stInfo.bBaudrate_10 = IniText.Number(pInfo["BaudRate_10"], 0) != 0;
            stInfo.bBaudrate_20 = IniText.Number(pInfo["BaudRate_20"], 0) != 0;
            stInfo.bBaudrate_50 = IniText.Number(pInfo["BaudRate_50"], 0) != 0;
            stInfo.bBaudrate_100 = IniText.Number(pInfo["BaudRate_100"], 0) != 0;
            stInfo.bBaudrate_125 = IniText.Number(pInfo["BaudRate_125"], 0) != 0;
            stInfo.bBaudrate_250 = IniText.Number(pInfo["BaudRate_250"], 0) != 0;
            stInfo.bBaudrate_500 = IniText.Number(pInfo["BaudRate_500"], 0) != 0;
            stInfo.bBaudrate_800 = IniText.Number(pInfo["BaudRate_800"], 0) != 0;
            stInfo.bBaudrate_1000 = IniText.Number(pInfo["BaudRate_1000"], 0) != 0;
            stInfo.wGranularity = (ushort)IniText.Number(pInfo["Granularity"], 0);
            stInfo.dwDynamicChannelsSupported = IniText.Number(pInfo["DynamicChannelsSupported"], 0);
            stInfo.bGroupMessaging = IniText.Number(pInfo["GroupMessaging"], 0) != 0;
            stInfo.bLSSsupported = IniText.Number(pInfo["LSS_Supported"], 0) != 0;
            stInfo.wNrOfRxPDO = (ushort)IniText.Number(pInfo["NrOfRXPDO"], 0);
            stInfo.wNrOfTxPDO = (ushort)IniText.Number(pInfo["NrOfTXPDO"], 0);
            return stInfo;
        }

        public FileInfoEDS FileInfo()
        {
            IniText.Section pInfo = Ini["FileInfo"] ?? new IniText.Section("FileInfo");
            FileInfoEDS stInfo = new FileInfoEDS();
            stInfo.bstrDeviceCatalogKey = Key;
            stInfo.bstrFileName = pInfo["FileName"] ?? "";
            stInfo.wFileVersion = (ushort)IniText.Number(pInfo["FileVersion"], 0);
            stInfo.wFileRevision = (ushort)IniText.Number(pInfo["FileRevision"], 0);
            stInfo.bstrEDSVersion = pInfo["EDSVersion"] ?? "";
            stInfo.bstrDescription = pInfo["Description"] ?? "";
            stInfo.dateCreationDateTime = ReadDate(pInfo["CreationDate"], pInfo["CreationTime"]);
            stInfo.bstrCreatedBy = pInfo["CreatedBy"] ?? "";
            stInfo.dateModificationDateTime = ReadDate(pInfo["ModificationDate"], pInfo["ModificationTime"]);
            stInfo.bstrModifiedBy = pInfo["ModifiedBy"] ?? "";
            return stInfo;
        }

        /// <summary>CiA 306 dates are mm-dd-yyyy, times hh:mm with AM or PM.</summary>
        private static DateTime ReadDate(string strDate, string strTime)
        {
            DateTime stDate;
            if (!DateTime.TryParseExact((strDate ?? "").Trim(), new string[] { "MM-dd-yyyy", "M-d-yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out stDate))
            {
                return DateTime.MinValue;
            }
            DateTime stTime;
            if (DateTime.TryParseExact((strTime ?? "").Trim().ToUpperInvariant(), new string[] { "hh:mmtt", "h:mmtt", "HH:mm", "H:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out stTime))
            {
                stDate = stDate.Add(stTime.TimeOfDay);
            }
            return stDate;
        }
    }
}
