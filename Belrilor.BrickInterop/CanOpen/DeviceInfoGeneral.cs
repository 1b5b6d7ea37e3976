namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="DeviceInfoKind.diGeneral"/> command.
    /// </summary>
    public struct DeviceInfoGeneral
    {
        /// <summary>
        /// The key of the device specific EDS.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// If true, the device is to assigned as
        /// mandatory device, else it is assigned 
        /// as optional device.
        /// </summary>
        public bool IsMandatoryNotOptional;

    }
}
