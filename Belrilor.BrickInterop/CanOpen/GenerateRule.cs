using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Flags to control the behaviour of the functions
    /// <see cref="CiAdevice.Generate()"/> and
    /// <see cref="NetCiAnetwork.Generate()"/>.
    /// </summary>
    [Flags]
    public enum GenerateRule : int
    {
        /// <summary>
        /// Reserved.
        /// </summary>
        None = 0x0
    }
}
