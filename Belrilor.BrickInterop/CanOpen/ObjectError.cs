namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Encapsulates additional error information related 
    /// to a dedicated object of the device's parameter list
    /// by indices.
    /// </summary>
    public struct ObjectError
    {
        /// <summary>
        /// Error detail used when ErrorContext.eKind is ecObject.
        /// </summary>
        public uint dwMain;
        public uint dwSub;

    }
}
