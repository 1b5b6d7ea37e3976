using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Selects the areas of the device object list.
    /// </summary>
    [Flags]
    public enum ObjectKind : int
    {
        /// <summary>
        /// okDatatypeArea and okBlackListFilter both use 0x100, so the two cannot be told apart in
        /// a mask.
        /// </summary>
        okCDC = 0x10000,
        okDatatypeArea = 0x100,
        /// <summary>
        /// okAll covers only the low byte, so it includes none of the 0x100 or 0x10000 flags.
        /// </summary>
        okAll = 0xFF,
        okBlackListFilter = 0x100,
        okNetworkVariableArea = 0x8,
        okProfileArea = 0x4,
        okManufacturerArea = 0x2,
        okCommunicationArea = 0x1
    }
}
