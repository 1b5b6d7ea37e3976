namespace Belrilor.BrickInterop.CanOpen.Internal
{
    /// <summary>
    /// Native form of an object index: two 32-bit fields, 8 bytes in all.
    /// </summary>
    public struct tagObject
    {
        public uint dwMainIndex;
        public uint dwSubIndex;
    }
}
