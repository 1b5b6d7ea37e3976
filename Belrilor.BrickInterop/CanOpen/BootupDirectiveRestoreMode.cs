namespace Belrilor.BrickInterop.CanOpen
{
    /// <summary>
    /// Defines the action of a CAN master's bootup manager for the addressed node.
    /// </summary>
    public enum BootupDirectiveRestoreMode : int
    {
        /// <summary>
        /// Download the complete CDC including prologue
        /// and epilogue section.
        /// </summary>
        bdRestoreAll = 3,/*2and1*/

        /// <summary>
        /// Only download the prologue and epilogue sections.
        /// </summary>
        bdRestoreComm = 2,

        /// <summary>
        /// Only download the main section of the CDC.
        /// </summary>
        bdRestoreApp = 1,

        /// <summary>
        /// Verify only - no download.
        /// </summary>
        bdRestoreNone = 0,

    }
}
