namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Specifies the structure and the data behind of a device info.
    /// </summary>
    /// <remarks><b>Device info</b>s are data entities of a device
    /// that do not contain paramters.
    /// <br/>
    /// They provide constant device information that
    /// was formerly provided as data files
    /// like EDS or DCF files.
    /// </remarks>
    public enum DeviceInfoKind : int
    {
        /// <summary>
        /// The values are discrete codes, not flags; each one selects a different DeviceInfo
        /// structure.
        /// </summary>
        diElementInfo = 0xFFFF,
        diEDScomments = 900,
        diEDS = 100,
        diSlaveBootupDirective = 519,
        diSlaveAssignmentLB = 7,
        diSyncCAN = 262,
        diSync = 6,
        /// <summary>
        /// diHeartbeat254 pairs with DeviceInfoHeartbeat254, which allows a variable count of
        /// consumer times; diHeartbeat pairs with DeviceInfoHeartbeat.
        /// </summary>
        diHeartbeat254 = 133,
        diHeartbeat = 5,
        diNodeGuarding = 4,
        diGeneral = 0
    }
}
