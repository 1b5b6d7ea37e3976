namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Specifies the structure and the data behind of an object info.
    /// </summary>
    public enum ObjectInfoKind : int
    {
        oiForceWrite = 0x80000,
        oiExcludeWrite = 0x40000,
        /// <summary>
        /// oiEDSSubExtend (1024) is a plain code; the other nonzero kinds reuse flag values from
        /// AttributeKind.
        /// </summary>
        oiEDSSubExtend = 1024,
        oiDenotation = 0x10000,
        oiEDS = 0
    }
}
