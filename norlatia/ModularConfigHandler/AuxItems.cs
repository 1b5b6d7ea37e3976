/*
 * Numbers the auxiliary output and input settings, including three zones for each of two output
 * channels.
 */
using norlatia.CatalogManager;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.ModularConfigHandler;

namespace norlatia.ModularConfigHandler
{
    public enum AuxItems
    {
        AuxOutEnabled1 = 0,
        AuxOutEnabled2 = 1,
        /// <summary>
        /// Value 2 has no member: the numbering jumps from AuxOutEnabled2 straight to 3.
        /// </summary>
        AuxInPreselection = 3,
        AuxInCapture = 4,
        AuxOutZone1Channel1 = 5,
        AuxOutZone2Channel1 = 6,
        AuxOutZone3Channel1 = 7,
        AuxOutZone1Channel2 = 8,
        AuxOutZone2Channel2 = 9,
        AuxOutZone3Channel2 = 10,
    }
}
