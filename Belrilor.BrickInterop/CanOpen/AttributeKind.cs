using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Defines the properties of a parameter object ( index:subindex)
    /// in the device object list.
    /// </summary>
    [Flags]
    public enum AttributeKind : int
    {
        /// <summary>
        /// All bits set (-1), so it matches every attribute flag, including ones added later.
        /// </summary>
        akAll = ~0,
        /// <summary>
        /// The high flags (0x10000 and up) are separate from the access and mapping flags in the
        /// low byte.
        /// </summary>
        akAutoCreate = (int)(0x200000),
        akArtificial = (int)(0x100000),
        akForceWrite = (int)(0x80000),
        akExcludeWrite = (int)(0x40000),
        akChanged = (int)(0x20000),
        akUnChanged = (int)(0x10000),
        akWriteOnly = (int)(0x40),
        akReadOnly = (int)(0x20),
        akReadWrite = (int)(0x10),
        akMappedActive = (int)(0x8),
        akMapped = (int)(0x4),
        akMappable = (int)(0x2),
        akNotMappable = (int)(0x1)
    }
}
