/*
 * Holds one parameter object's EDS description. It is addressed by a 16-bit main index and an
 * 8-bit subindex, the same widths as ObjectIndex.
 */
namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="ObjectInfoKind.oiEDS"/>.
    /// </summary>
    public struct ObjectInfoEDS
    {
        public ushort dwMainIndex;
        public byte dwSubIndex;
        public string bstrParameterName;
        public uint dwObjectType;
        public uint dwDataType;
        public uint dwAccessType;
        public uint dwObjectFlags;
        /// <summary>
        /// Limits, the current value and the default value are kept as text rather than as numbers.
        /// </summary>
        public string bstrLowLimit;
        public string bstrHighLimit;
        public string bstrParameterValue;
        public string bstrDefaultValue;
        /// <summary>
        /// Receive and transmit mappability are stored as separate flags.
        /// </summary>
        public bool bRxMappable;
        public bool bTxMappable;
    }
}
