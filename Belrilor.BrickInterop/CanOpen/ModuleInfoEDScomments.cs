namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Parameters for <see cref="ModuleInfoKind.miEDScomments"/>
    /// </summary>
    public struct ModuleInfoEDScomments
    {
        /// <summary>
        /// The device's catalog key used for device identification.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// The module number.
        /// </summary>
        public ushort wModuleNo;

        /// <summary>
        /// The additional comments section of the EDS.
        /// </summary>
        public string bstrComments;

    }
}
