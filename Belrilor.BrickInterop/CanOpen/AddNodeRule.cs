using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Flags used to control the behaviour of the functions <see cref="Device.AutoAddNode()"/>
    /// and <see cref="Network.FindNext()"/>.
    /// </summary>
    /// <remarks>
    /// The constants of this class can be combined as a bitmask to apply multiple rules at once.
    /// </remarks>
    [Flags]
    public enum AddNodeRule : int
    {
        /// <summary>
        /// This is the only rule defined; callers pass 0 when they want no rules.
        /// </summary>
        arAllowEmptyDevice = 0x40000
    }
}
