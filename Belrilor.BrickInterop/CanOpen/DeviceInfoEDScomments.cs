namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the parameters for <see cref="DeviceInfoKind.diEDScomments"/> command.
    /// </summary>
    public struct DeviceInfoEDScomments
    {
        /// <summary>
        /// The key of the device specific EDS.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// The additional comments section of the EDS.
        /// </summary>
        public string bstrComments;

    }
}
