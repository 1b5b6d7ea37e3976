using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Flags used to control the behaviour of the 
    /// <see cref="NetCiAnetwork.ClearLinks(ClearRule)"/> function.
    /// </summary>
    [Flags]
    public enum ClearLinksRule : int
    {
        /// <summary>
        /// All links within a network are cleared including
        /// the optional process image links.
        /// </summary>
        lrAll = 0xFFFF,

        /// <summary>
        /// When clearing links, the communication relation between an
        /// optional process image variable <i>Process Data Output ( 3008<sub>h</sub>)</i>
        /// and an object in the network by or
        /// in a device is deleted.
        /// </summary>
        lrClearPIO = 0x200,

        /// <summary>
        /// When clearing links, the communication relation between an
        /// optional process image variable <i>Process Data Input ( 3007<sub>h</sub>)</i>
        /// and an object in the network by or in a device 
        /// is deleted.
        /// </summary>
        lrClearPII = 0x100,

        /// <summary>
        /// When clearing links, the value of the <i>Event Timer </i>
        /// (<i>Object 180x<sub>h</sub>:05</i>)
        /// is not changed.
        /// </summary>
        lrClearTPDOEventTimer = 0x40,

        /// <summary>
        /// When clearing links, the value of the <i>Inhibit Time </i>
        /// (<i>Object 180x<sub>h</sub>:03</i>) is not changed.
        /// </summary>
        lrClearTPDOInhibitTime = 0x20,

        /// <summary>
        /// When clearing links, the value of the <i>Transmission Type </i>
        /// (<i>Object 180x<sub>h</sub>:02</i>) is not changed.
        /// </summary>
        lrClearTPDOTransmissionType = 0x10,

        /// <summary>
        /// When clearing links, the value of the <i>Event Timer </i>
        /// (<i>Object 152x<sub>h</sub>:05</i>) is not changed.
        /// </summary>
        lrClearRPDOEventTimer = 0x4,

        /// <summary>
        /// When clearing links, the value of the <i>Inhibit Time </i>
        /// (<i>Object 152x<sub>h</sub>:03</i>) is not changed.
        /// </summary>
        lrClearRPDOInhibitTime = 0x2,

        /// <summary>
        /// When clearing links, the value of the <i>Transmission Type </i>
        /// (<i>Object 152x<sub>h</sub>:02</i>) is not changed.
        /// </summary>
        lrClearRPDOTransmissionType = 0x1
    }
}
