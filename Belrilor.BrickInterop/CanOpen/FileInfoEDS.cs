using System;
namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the file information to the <see cref="FileInfoKind.fiEDS"/>
    /// command.
    /// </summary>
    public unsafe struct FileInfoEDS
    {
        /// <summary>
        /// The device's catalog key used for device identification.
        /// </summary>
        public string bstrDeviceCatalogKey;

        /// <summary>
        /// The filename of the associated EDS of the target device.
        /// </summary>
        public string bstrFileName;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public ushort wFileVersion;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public ushort wFileRevision;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public string bstrEDSVersion;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public string bstrDescription;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public DateTime dateCreationDateTime;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public string bstrCreatedBy;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public DateTime dateModificationDateTime;

        /// <summary>
        /// Refers to the filed of the device's EDS.
        /// </summary>
        public string bstrModifiedBy;

    }
}
