namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the parameters for <see cref="DeviceInfoKind.diSyncCAN"/> command.
    /// </summary>
    public struct DeviceInfoSyncCAN
    {
        /// <summary>
        /// The key of the device specific EDS.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// The SYNC period time.
        /// </summary>
        public uint dwSyncPeriod;

        /// <summary>
        /// The SYNC window length.
        /// </summary>
        public uint dwSyncWindowLength;

        /// <summary>
        /// The SYNC identifier.
        /// </summary>
        public uint dwCOBID;

        /// <summary>
        /// This device is the SYNC producer - the master.
        /// </summary>
        public bool bIsProducer;

        /// <summary>
        /// This device is a SYNC consumer - a slave.
        /// </summary>
        public bool bIsConsumer;

    }
}
