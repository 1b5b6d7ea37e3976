namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Encapsulates additional error information related 
    /// to the getting or setting of <b>Network Variable</b> objects
    /// accoring to the value data types.
    /// </summary>
    public struct NWVdatatypeError
    {
        /// <summary>
        /// Tells whether the variable is an input (true) or an output (false).
        /// </summary>
        public bool bIsInNotOut;
        public Datatype DataType;
    }
}
