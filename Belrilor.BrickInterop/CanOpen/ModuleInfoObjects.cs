namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="ModuleInfoKind.miEDSFixedObjects"/>.
    /// </summary>
    public struct ModuleInfoObjects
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
        /// See structure <see cref="ModuleInfoEDSSubExtend"/>.
        /// </summary>
        public ushort[] awObjects;

    }
}
