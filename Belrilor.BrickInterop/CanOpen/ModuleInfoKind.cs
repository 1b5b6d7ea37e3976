namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Specifies the structure and the data behind of a module info.
    /// </summary>
    /// <remarks><b>Module info</b>s are data entities of a device's module
    /// that do not contain paramters.
    /// <br/>
    /// They provide constant device's module information that
    /// was formerly provided as data files
    /// like EDS or DCF files.
    /// </remarks>
    public enum ModuleInfoKind : int
    {
        /// <summary>
        /// See structure <see cref="ModuleInfoEDSFixedObjects"/>. 
        /// </summary>
        miEDSFixedObjects = 1025,

        /// <summary>
        /// See structure <see cref="ModuleInfoEDSSubExtends"/>.
        /// </summary>
        miEDSSubExtends = 1024,

        /// <summary>
        /// See structure <see cref="ModuleInfoEDScomments"/>.
        /// </summary>
        miEDScomments = 900,

        /// <summary>
        /// See structure <see cref="ModuleInfoEDS"/>. 
        /// </summary>
        miEDS = 100
    }
}
