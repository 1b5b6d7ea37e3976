namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Select the kind of device's module list used by
    /// <see cref="CiAdeviceBasic.GetModule(uint,ushort,ModuleListKind,byte[])"/>.
    /// </summary>
    public enum ModuleListKind : int
    {
        /// <summary>
        /// Connected modules are query response from the target
        /// device.
        /// </summary>
        mlConnected = 0x1,

        /// <summary>
        /// Supported modules are the modules described by the
        /// device's CDC.
        /// </summary>
        mlSupported = 0x0
    }
}
