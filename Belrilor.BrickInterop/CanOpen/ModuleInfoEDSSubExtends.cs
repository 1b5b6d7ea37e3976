namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="ModuleInfoKind.miEDSSubExtends"/>.
    /// </summary>
    public struct ModuleInfoEDSSubExtends
    {
        /// <summary>
        /// The device's catalog key used for device identification.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// Refers to the module information section in the device's CDC.
        /// </summary>
        public ushort wModuleNo;

        /// <summary>
        /// An array of subindexed device parameters associated with this
        /// module.
        /// </summary>
        public ushort[] awObjects;

    }
}
