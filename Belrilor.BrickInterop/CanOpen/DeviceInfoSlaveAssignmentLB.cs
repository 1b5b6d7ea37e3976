namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the parameters for <see cref="DeviceInfoKind.diSlaveAssignmentLB"/>
    /// command. The structure uses the unsigned 8-bit integer data type converted
    /// into the <see cref="bool"/> type by some bits.
    /// </summary>
    public struct DeviceInfoSlaveAssignmentLB
    {
        /// <summary>
        /// The key of the device specific EDS.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// Mandatory device.
        /// </summary>
        public bool IsSlave_Bit0;

        /// <summary>
        /// Reserved.
        /// </summary>
        public bool Reserved_Bit1;

        /// <summary>
        /// Restart or stop on error.
        /// </summary>
        public bool OnErrorRestart_Bit2;

        /// <summary>
        /// Device is a state critical node.
        /// </summary>
        public bool IsStateCriticalNode_Bit4;

        /// <summary>
        /// Compare device version with application version.
        /// </summary>
        public bool DoVersionCheck_Bit5;

        /// <summary>
        /// Start device's firmware update - software update.
        /// </summary>
        public bool DoSoftwareUpdate_Bit6;

        /// <summary>
        /// Reserved.
        /// </summary>
        public bool Reserved_Bit7;

    }
}
