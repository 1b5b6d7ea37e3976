namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Describes the parameters for the <see cref="ObjectInfoKind.oiDenotation"/> command.
    /// </summary>
    public struct ObjectInfoDenotation
    {
        /// <summary>
        /// Indicates the value that is defined in an EDS file and associated
        /// to the parameter object.
        /// </summary>
        public string bstr;

    }
}
