using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// The qualification of CDC sections are part of CDC main objects as structured bytes
    /// (refer to sub index aviable attributes of the <see cref="AttributeKindCDC"/> enum).
    /// </summary>
    [Flags]
    public enum GenerateObjectListKind : int
    {
        /// <summary>
        /// The bits match AttributeKindCDC epilogue (0x80) and prologue (0x1).
        /// </summary>
        gsEpilogue = 0x80,
        gsPrologue = 0x1
    }
}
