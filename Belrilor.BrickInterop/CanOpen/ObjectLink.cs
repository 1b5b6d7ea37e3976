namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes a link between a producer object and a consumer object.
    /// </summary>
    public struct ObjectLink
    {
        public uint dwProdNodeID;
        /// <summary>
        /// Uses the narrow ObjectIndex, 16-bit main and 8-bit sub.
        /// </summary>
        public ObjectIndex sProdObj;
        public uint dwConsNodeID;
        public ObjectIndex sConsObj;
        public ushort wProdPDOno;
        public ushort wConsPDOno;
        /// <summary>
        /// Stored as a raw ushort rather than an enum.
        /// </summary>
        public ushort wPDOtype;
    }
}
