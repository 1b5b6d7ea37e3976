namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="ModuleInfoKind.miEDS"/>
    /// </summary>
    /// <remarks>
    /// Refer to an EDS of a recent version for correct
    /// information. EDS version 4.0 and 4.1 is recommended.
    /// </remarks>
    public struct ModuleInfoEDS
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
        /// Refers to the module information section in the device's CDC.
        /// </summary>
        public string bstrProductName;

        /// <summary>
        /// Refers to the module information section in the device's CDC.
        /// </summary>
        public uint dwProductVersion;

        /// <summary>
        /// Refers to the module information section in the device's CDC.
        /// </summary>
        public uint dwProductRevision;

        /// <summary>
        /// Refers to the module information section in the device's CDC.
        /// </summary>
        public string bstrOrderCode;

        /// <summary>
        /// The number of device parameters in this module that are used in
        /// the new device 
        /// modular languange <c>ModuleInfoEDSFixedObjects</c>.
        /// </summary>
        public ushort wFixedObjectsCnt;

        /// <summary>
        /// The number of device parameters in this module that are not used in
        /// the new device 
        /// modular languange <c>ModuleInfoEDSFixedObjects</c>.
        /// </summary>
        public ushort wSubExtendsCnt;

    }
}
