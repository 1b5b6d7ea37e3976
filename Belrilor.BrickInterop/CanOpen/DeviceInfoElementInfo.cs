using System;
namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the target device's element info. The device's description must provide an element info.
    /// It must be implemented into an <i>Element Info</i> CDC section
    /// or into a device specific script file (<i>IDD Script</i>).
    /// </summary>
    public struct DeviceInfoElementInfo
    {
        /// <summary>
        /// The target device's name.
        /// </summary>
        public string bstrName;

        /// <summary>
        /// The target device's description.
        /// </summary>
        public string bstrDescription;

        /// <summary>
        /// The target device's version.
        /// </summary>
        public string bstrVersion;

        /// <summary>
        /// The target device's creation date and time.
        /// </summary>
        public DateTime CreationDateTime;

        /// <summary>
        /// The target device's modification date and time.
        /// </summary>
        public DateTime ModificationDateTime;

    }
}
