namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes an object index.
    /// </summary>
    public struct ObjectIndex
    {
        /// <summary>
        /// 16-bit main index and 8-bit subindex, despite the dw prefix on the names.
        /// </summary>
        public ushort dwMainIndex;
        public byte dwSubIndex;
    }
}
