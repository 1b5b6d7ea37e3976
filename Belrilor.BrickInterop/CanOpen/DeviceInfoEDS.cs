namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="DeviceInfoKind.diEDS"/>
    /// </summary>
    /// <remarks>
    /// Refer to an EDS of a recent version for correct
    /// information. EDS version 4.0 and 4.1 is recommended.
    /// </remarks>
    public struct DeviceInfoEDS
    {
        /// <summary>
        /// The device's catalog key used for device identification.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public string bstrVendorName;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public uint dwVendorNumber;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public string bstrProductName;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public uint dwProductNumber;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public uint dwRevisionNumber;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public string bstrOrderCode;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_10;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_20;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_50;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_100;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_125;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_250;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_500;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_800;

        /// <summary>
        /// True if baudrate is supported by the device.
        /// </summary>
        public bool bBaudrate_1000;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public ushort wGranularity;

        /// <summary>
        /// The number of all dynamic channels.
        /// </summary>
        public uint dwDynamicChannelsSupported;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public bool bGroupMessaging;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public bool bLSSsupported;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public ushort wNrOfRxPDO;

        /// <summary>
        /// Refers to the device information section in the device's CDC.
        /// </summary>
        public ushort wNrOfTxPDO;
    }
}
