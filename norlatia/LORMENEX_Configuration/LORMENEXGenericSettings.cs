/*
 * Provides an abstract base for a two-channel module configuration screen built on
 * ModuleConfiguration. It holds one shared table that maps 16-bit index values to IO point kinds.
 * It fixes the channel count before base channel setup runs. It wires the counter-mode combo box
 * so that choosing a mode checks or unchecks the selected channel, and it turns checkbox items
 * into single-bit trigger masks. Subclasses must supply both IO point enumeration steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.CatalogManager;

using norlatia.ModularConfigHandler;
using IO_TYPE = norlatia.CatalogManager.Profile_401.IO_TYPE;

namespace norlatia.LORMENEX_Configuration
{
    internal abstract class LORMENEXGenericSettings : ModuleConfiguration
    {
        protected class VendorIOPointTable
        {
            /// <summary>
            /// Each key is added exactly once, since Dictionary.Add throws on a duplicate key.
            /// </summary>
            private Dictionary<UInt16, IO_TYPE> m_dicTable = new Dictionary<UInt16, IO_TYPE>();

            public Dictionary<UInt16, IO_TYPE> _dicTable { get { return m_dicTable; } }
            private VendorIOPointTable()
            {
                m_dicTable.Add(0x2300, IO_TYPE.AIN);
                m_dicTable.Add(0x2301, IO_TYPE.DIN);
                m_dicTable.Add(0x2302, IO_TYPE.DOUT);
                m_dicTable.Add(0x2350, IO_TYPE.AIN);
                m_dicTable.Add(0x2351, IO_TYPE.DIN);
                m_dicTable.Add(0x2352, IO_TYPE.DOUT);
                m_dicTable.Add(0x2400, IO_TYPE.AIN);
                m_dicTable.Add(0x2402, IO_TYPE.AIN);
                m_dicTable.Add(0x2450, IO_TYPE.AIN);
                m_dicTable.Add(0x2452, IO_TYPE.AIN);
                m_dicTable.Add(0x2401, IO_TYPE.DIN);
                m_dicTable.Add(0x240B, IO_TYPE.DOUT);
                m_dicTable.Add(0x2500, IO_TYPE.DIN);
                m_dicTable.Add(0x2501, IO_TYPE.DOUT);
            }

            /// <summary>
            /// Every caller receives the same dictionary reference.
            /// </summary>
            public static VendorIOPointTable _pInstance { get { return m_pInstance; } }
            static VendorIOPointTable m_pInstance = new VendorIOPointTable();
        }

        protected abstract override void EnumerateIOPointsBeforeConfig();
        protected abstract override void EnumerateIOPointsAfterConfig();

        protected override void InitChannels()
        {
            // The count is assigned before calling the base, so it is already in place when base
            // initialization runs.
            m_iNumChannels = 2;

            base.InitChannels();
        }

        public LORMENEXGenericSettings(ConfigurationData pObjects, ChannelSelector lbxChannel)
            : base(pObjects, lbxChannel)
        {
        }

        #region `Set Combo with CounterModeChanged Method`
        public override void SetComboBox(ComboBox cmbCombo, ConfigureItems eItemKind)
        {
            switch (eItemKind)
            {
                // Each call subscribes the handler again, then all items still go on to the base
                // setup.
                case ConfigureItems.CounterMode: cmbCombo.SelectedIndexChanged += new EventHandler(CounterModeChanged); break;
            }

            base.SetComboBox(cmbCombo, eItemKind);
        }

        protected virtual void CounterModeChanged(object sender, EventArgs e)
        {
            // Skipping while loading keeps values that are filled in by code from changing the
            // channel's check state.
            if (m_bLoading) return;

            ComboBox cmbThis = (ComboBox)sender;

            // Index 0 unchecks the selected channel's entry, and any other index checks it.
            if (cmbThis.SelectedIndex == 0)
            {
                m_lbxChannelComboBox.SetItemCheckState(m_ucSelectedChannel, CheckState.Unchecked);
            }
            else
            {
                m_lbxChannelComboBox.SetItemCheckState(m_ucSelectedChannel, CheckState.Checked);
            }
        }
        #endregion `Set Combo with CounterModeChanged Method`

        protected override int GetTriggerBit(CheckBoxItems eItem)
        {
            LORMENEXTriggerBits eTBit;

            switch (eItem)
            {
                case CheckBoxItems.Overflow: eTBit = LORMENEXTriggerBits.Overflow; break;
                case CheckBoxItems.ValueChange: eTBit = LORMENEXTriggerBits.ValueChange; break;
                case CheckBoxItems.Delta: eTBit = LORMENEXTriggerBits.Delta; break;
                case CheckBoxItems.Capture: eTBit = LORMENEXTriggerBits.Capture; break;
                case CheckBoxItems.ThresholdH: eTBit = LORMENEXTriggerBits.ThresholdH; break;
                case CheckBoxItems.ThresholdL: eTBit = LORMENEXTriggerBits.ThresholdL; break;
                // Items without a trigger bit mapping are rejected.
                default: throw new ArgumentException();
            }
            // The enum value is a bit position, so a value of 3 would yield the mask 8.
            return (1 << (int)eTBit);
        }
    }
}
