namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="DeviceInfoKind.diHeartbeat"/>
    /// </summary>
    /// <remarks>
    /// If the structure is used as device info to a device, the field dwConsumerTime
    /// must refer exactly four consumer heartbeat objects (A2n).
    /// <br/>
    /// If the structure is used as module info, the field dwConsumerTime must
    /// refer four or none consumer heartbeat objects.
    /// <br/>
    /// The number of consumer heartbeat objects can be adapted to the targets requirements
    /// with the <see cref="DeviceInfoKind.diHeartbeat254"/> command.
    /// </remarks>
    public struct DeviceInfoHeartbeat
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

    }
}
