namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Used for peer-to-peer communication architecture design.
    /// </summary>
    public unsafe struct COBIDError
    {
        /// <summary>
        /// Error detail used when ErrorContext.eKind is ecCOBID.
        /// </summary>
        public uint dwCOBID;

    }
}
