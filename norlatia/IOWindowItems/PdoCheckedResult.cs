/*
 * Outcome of a PDO check: either OK or an event-timer result.
 */
namespace norlatia.IOWindowItems
{
    internal enum PdoCheckedResult
    {
        OK = 0,
        EventTimer = 1
    }
}
