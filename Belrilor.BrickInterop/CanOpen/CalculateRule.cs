using System;

namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Flags to control the behaviour of the functions
    /// <see cref="CiAdevice.Calculate()"/> and
    /// <see cref="NetCiAnetwork.Calculate()"/>.
    /// </summary>
    [Flags]
    public enum CalculateRule : int
    {
        /// <summary>
        /// (BitMask) Apply all rules while calculating parameter values.
        /// </summary>
        crAll = (~0xFFFF),

        /// <summary>
        /// Write the calculation log beside the project file, named after the project with the
        /// extension fbr.
        /// </summary>
        crLogFile = 0x400000,

        /// <summary>
        /// Fill write-only object <i>Synchronization Time Factor (1006<sub>h:01</sub>)</i>
        /// with value 128. This corresponds to setting the bit6 of device profile entity
        /// <see cref="ModuleObject"/>.
        /// </summary>
        crFillISlaveAssign = 0x200000,

        /// <summary>
        /// Fill write-only object <i>Device Life Time Factor (1016<sub>h:01</sub>)</i>
        /// with value 128. This corresponds to setting the bit20 of device profile entity
        /// <see cref="ModuleObject"/>.
        /// </summary>
        crFillInConsHeartbeat = 0x100000,

        /// <summary>
        /// Clear all PDO mapping tables that are actually not referenced by a PDO. This means that
        /// the subindex 0 of PDO mapping tables referenced by mapping parameters will not change.
        /// </summary>
        crClearAllUnusedPDOs = 0x20000,

        /// <summary>
        /// Clear all PDO mapping tables that are actually not referenced by at least one TPDO or RPDO. 
        /// This means that the subindex 0 of these mapping tables will not change.
        /// </summary>
        crClearUnusedPDOs = 0x10000,

        /// <summary>
        /// Used to control to the content of the mapping parameter objects.
        /// </summary>
        /// <remarks>
        /// The PDO generation rule controls the content of the mapping parameter objects after the
        /// operation. This means that the subindex 0 of RPDO and TPDO communication parameters
        /// contain the number of mapped objects in the corresponding RPDO or TPDO mapping parameters after
        /// generating the mapping.
        /// <br/>
        /// <strong>In the manual mode</strong>, the number of mapped objects mapped
        /// is not changed.
        /// <br/>
        /// <strong>In the automatic mode</strong>, the number of mapped objects is
        /// overwritten.
        /// </remarks>
        crManual = 2,

        /// <summary>
        /// Used to control to the content of the mapping parameter objects.
        /// </summary>
        /// <remarks>
        /// The PDO generation rule controls the content of the mapping parameter objects after the
        /// operation. This means that the subindex 0 of RPDO and TPDO communication parameters
        /// contain the number of mapped objects in the corresponding RPDO or TPDO mapping parameters after
        /// generating the mapping.
        /// <br/>
        /// <strong>In the manual mode</strong>, the number of mapped objects mapped
        /// is not changed.
        /// <br/>
        /// <strong>In the automatic mode</strong>, the number of mapped objects is
        /// overwritten.
        /// </remarks>
        crAutomatic = 1,
        /// <summary>
        /// No rule: none of the flags above is applied.
        /// </summary>
        crNone = 0
    }
}
