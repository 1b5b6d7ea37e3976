namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Encapsulates additional error information related 
    /// to the CiA communication application area.
    /// </summary>
    public struct CiAprofileError
    {
        /// <summary>
        /// Error detail used when ErrorContext.eKind is ecCiAprofile.
        /// </summary>
        public uint dwNumber;

    }
}
