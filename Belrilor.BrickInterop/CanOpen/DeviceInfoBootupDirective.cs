namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="DeviceInfoKind.diSlaveBootupDirective"/>
    /// Items in the Bootup Directive list.
    /// </summary>
    public struct DeviceInfoBootupDirective
    {
        /// <summary>
        /// The target device's catalog key.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// Restore mode <see cref="BootupDirectiveRestoreMode"/>.
        /// </summary>
        public ushort wRestore;

        /// <summary>
        /// Expected device type.
        /// </summary>
        public uint dwExpectedDevicetype;

        /// <summary>
        /// Expected vendor.
        /// </summary>
        public uint dwExpectedVendor;

        /// <summary>
        /// Expected product.
        /// </summary>
        public uint dwExpectedProduct;

        /// <summary>
        /// Expected revision.
        /// </summary>
        public uint dwExpectedRevision;

    }
}
