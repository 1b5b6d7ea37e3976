namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Selects the kind of device catalog.
    /// </summary>
    /// <remarks>
    /// Device catalogs can be core catalogs or user defined catalogs.
    /// Device catalogs with structured file names are also named 
    /// primary or secondary and can be identified by a 
    /// <strong>device catalog key</strong>.
    /// <br/>
    /// Primary and secondary catalogs contain different catalog data,
    /// but this do not to be different files.
    /// Each catalog file, may provide data for primary resp. secondary device descriptions. 
    /// The device identification by catalog key reflects the difference to
    /// the notification of device changes. 
    /// For checking whether an implementation interface method can handle a device catalog
    /// or a device catalog key refer to the method reference.
    /// </remarks>
    public enum CatalogKind : int
    {
        /// <summary>
        /// A negative value defines additional catalog properties.
        /// </summary>
        ckReadOnly = -2147483648,
        /// <summary>
        /// Core and user catalogs.
        /// </summary>
        ckBothCoreAndUser = 0x3,
        /// <summary>
        /// Select the user catalogs.
        /// </summary>
        ckUser = 0x2,
        /// <summary>
        /// Select the core catalogs.
        /// </summary>
        ckCore = 0x1
    }
}
