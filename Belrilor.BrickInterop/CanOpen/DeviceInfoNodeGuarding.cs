namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="DeviceInfoKind.diNodeGuarding"/>
    /// </summary>
    public struct DeviceInfoNodeGuarding
    {
        /// <summary>
        /// The target device's catalog key.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// Describes the target device's guard time.
        /// </summary>
        public uint dwGuardTime;

        /// <summary>
        /// Describes the target device's life time factor.
        /// </summary>
        public uint dwLifeTimeFactor;

    }
}
