namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="DeviceInfoKind.diHeartbeat254"/> to handle
    /// a variable count of consumer heartbeat values.
    /// </summary>
    public struct DeviceInfoHeartbeat254
    {
        /// <summary>
        /// The target device's catalog key.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// Describes the target device's producer heartbeat time.
        /// </summary>
        public uint dwProducerTime;

        /// <summary>
        /// Describes the target device's consumer heartbeat time.
        /// </summary>
        public uint[] adwConsumerTime;

        /// <summary>
        /// Capacity of consumer heartbeat values of the associated device.
        /// This value can not be changed.
        /// </summary>
        public ushort wCapConsumerTime;

    }
}
