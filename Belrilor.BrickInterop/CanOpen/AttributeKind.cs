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
        akAutoCreate = 0x200000,
        akArtificial = 0x100000,
        akForceWrite = 0x80000,
        akExcludeWrite = 0x40000,
        akChanged = 0x20000,
        akUnChanged = 0x10000,
        akWriteOnly = 0x40,
        akReadOnly = 0x20,
        akReadWrite = 0x10,
        akMappedActive = 0x8,
        akMapped = 0x4,
        akMappable = 0x2,
        akNotMappable = 0x1
    }
}
