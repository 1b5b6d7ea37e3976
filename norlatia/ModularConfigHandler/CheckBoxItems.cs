/*
 * Numbers the check boxes of a module setting, from overflow and value change through delta,
 * capture, thresholds and period.
 */
using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.Misc;
using norlatia.GenericIO;

namespace norlatia.ModularConfigHandler
{
    public enum CheckBoxItems
    {
        Overflow         = 0,
        ValueChange      = 1,
        Delta            = 2,
        Capture          = 3,
        ThresholdH       = 4,
        ThresholdL       = 5,
        DeltaNegative    = 6,
        DeltaPositive    = 7,
        PeriodEnabled    = 8,
    }
}
