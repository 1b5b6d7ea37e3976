/*
 * Holds the same description fields as ObjectInfoEDS for the sub-extend form. Here both indices
 * are widened to uint, and mappability is a single byte instead of two separate Rx/Tx booleans. It
 * also adds byte-wide count fields.
 */
namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="ObjectInfoKind.oiEDSSubExtend"/>.
    /// </summary>
    public struct ObjectInfoEDSSubExtend
    {
        public uint dwMainIndex;
        public uint dwSubIndex;
        public string bstrParameterName;
        public uint dwObjectType;
        public uint dwDataType;
        public uint dwAccessType;
        public uint dwObjectFlags;
        public string bstrLowLimit;
        public string bstrHighLimit;
        public string bstrParameterValue;
        public string bstrDefaultValue;
        public byte bMappable;
        public byte bCount;
        public byte bCountBits;
        public byte bObjExtend;
    }
}
