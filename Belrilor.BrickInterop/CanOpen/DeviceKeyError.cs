namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes a device catalog key related error information.
    /// </summary>
    public struct DeviceKeyError
    {
        /// <summary>
        /// The device's catalog key.
        /// </summary>
        public string bsKey;

    }
}
