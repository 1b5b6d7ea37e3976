namespace Belrilor.BrickInterop.CanOpen.Internal
{
    /// <summary>
    /// Bounds of one dimension of a SAFEARRAY.
    /// </summary>
    public struct tagSAFEARRAYBOUND
    {
        public uint cElements;
        public int lLbound;
    }

    /// <summary>
    /// Layout of a one-dimensional SAFEARRAY as the native side reads it.
    /// </summary>
    public unsafe struct tagSAFEARRAY
    {
        public ushort cDims;
        public ushort fFeatures;
        public uint cbElements;
        public uint cLocks;
        public void* pvData;
        public tagSAFEARRAYBOUND rgsabound;
    }
}
