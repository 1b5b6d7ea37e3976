namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the parameters for <see cref="DeviceInfoKind.diSync"/> command.
    /// </summary>
    public struct DeviceInfoSync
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

    }
}
