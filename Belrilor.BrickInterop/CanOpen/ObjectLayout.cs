namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the location of an object in the process image.
    /// </summary>
    public struct ObjectLayout
    {
        public bool bIsInNotOut;
        /// <summary>
        /// Offsets and lengths are given in bytes within the process image.
        /// </summary>
        public uint dwByteOffsetInPI;
        public uint dwByteLength;
        public uint dwNWVMainIndex;
        public uint dwNWVSubIndex;
        public uint dwPDOOffsetInPI;
    }
}
