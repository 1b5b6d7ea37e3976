namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Encapsulates additional error information.
    /// </summary>
    /// <remarks>
    /// An error context is used in and exception of the
    /// <see cref="Belrilor.BrickInterop.IBrickException"/> and may
    /// provide additional information related to the error.
    /// </remarks>
    public struct ErrorContext
    {
        /// <summary>
        /// The node associated with the error context.
        /// </summary>
        public uint dwNodeID;

        /// <summary>
        /// The error context kind.
        /// </summary>
        public ErrorContextKind eKind;

        /// <summary>
        /// Only the field that matches eKind holds meaningful data; all other fields should be
        /// ignored.
        /// </summary>
        public ObjectError Object;

        public PDOtypeError PDOtype;

        public PDOError PDO;

        public PDOCOBIDError PDOCOBID;

        public PDOmappError PDOmapp;

        public PItypeError PItype;

        public NWVdatatypeError NWVdatatype;

        public COBIDError COBID;

        public CiAprofileError CiAprofile;

        /// <summary>
        /// DeviceKeyError holds a string, so ErrorContext cannot be copied as plain bytes to native
        /// memory.
        /// </summary>
        public DeviceKeyError DeviceKey;

        public ObjectLinkError ObjectLink;

    }
}
