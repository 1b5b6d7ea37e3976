namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Provides the target parameter's Bool value as found in the CDC.
    /// </summary>
    public struct ObjectInfoBool
    {
        /// <summary>
        /// The true/false value.
        /// </summary>
        public bool IsTrueNotFalse;

    }
}
