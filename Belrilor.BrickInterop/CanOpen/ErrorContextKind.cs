namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Saves error context kind.
    /// </summary>
    public enum ErrorContextKind : int
    {
        /// <summary>
        /// No further details, this value should actually never be returned!
        /// </summary>
        ecEmpty = 0,
        /// <summary>
        /// The context kind is not valid; none of the detail fields of ErrorContext applies.
        /// </summary>
        ecInvalid = -1,
        /// <summary>
        /// The kinds are numbered 1 to 11, one per detail field of ErrorContext.
        /// </summary>
        ecObjectLink = 11,
        ecDeviceKey = 10,
        /// <summary>
        /// Refer to the structure <see cref="CiAprofileError"/>
        /// </summary>
        ecCiAprofile = 9,
        ecCOBID = 8,
        /// <summary>
        /// This structure <see cref="NWVdatatypeError"/> can be retrieved for information.
        /// </summary>
        ecNWVdatatype = 7,
        /// <summary>
        /// Selects ErrorContext.PItype; 4 and 5 select PDOCOBID and PDOmapp.
        /// </summary>
        ecPItype = 6,
        ecPDOmapp = 5,
        ecPDOCOBID = 4,
        /// <summary>
        /// Details about error - use structure <see cref="PDOError"/> for information.
        /// </summary>
        ecPDO = 3,
        /// <summary>
        /// Details about error - use structure <see cref="PDOtypeError"/> for information.
        /// </summary>
        ecPDOtype = 2,
        /// <summary>
        /// Details about error - use structure <see cref="ObjectError"/> for information.
        /// </summary>
        ecObject = 1
    }
}
