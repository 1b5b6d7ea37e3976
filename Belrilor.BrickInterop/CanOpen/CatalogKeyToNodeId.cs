namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Used for mapping a device catalog key to a CAN open node ID.
    /// </summary>
    public struct CatalogKeyToNodeId
    {
        /// <summary>
        /// The target device's catalog key.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// The target device's CAN open node ID.
        /// </summary>
        public uint dwNodeID;

    }
}
