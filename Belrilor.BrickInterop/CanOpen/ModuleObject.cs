namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Specifies a module object as found in the device profile section
    /// <i>Module List</i> in a device CDC.
    /// </summary>
    public struct ModuleObject
    {
        /// <summary>
        /// A module object's index number.
        /// </summary>
        public uint dwMainIndex;
        /// <summary>
        /// A module object's sub-index number.
        /// </summary>
        public uint dwSubIndex;
        /// <summary>
        /// The associated module's number.
        /// </summary>
        public uint dwModuleNo;

    }
}
