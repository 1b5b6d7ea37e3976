namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the target device's target device's file information. These device information 
    /// must be implemented into a <i>Device File Information</i> CDC section or into 
    /// a device information <i>Final EDS Context</i>.
    /// </summary>
    public enum FileInfoKind : int
    {
        /// <summary>
        /// Same value as DeviceInfoKind.diEDS and ModuleInfoKind.miEDS.
        /// </summary>
        fiEDS = 100
    }
}
