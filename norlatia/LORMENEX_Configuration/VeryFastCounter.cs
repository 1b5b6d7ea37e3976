/*
 * Configures a two-channel counter that can run either as a counter or as a frequency meter, with
 * each channel working in 16-bit or 32-bit size. It plugs into the generic counter: the base class
 * calls the overridden hooks to register controls, load and save per-channel values, and enable or
 * disable IO points before and after configuration. Each size has its own IO point indexes and its
 * own configuration object indexes. Per-channel sizes in m_ary16bit decide which set is read or
 * enabled. Threshold high/low inputs keep low ≤ high and pass each value to the
 * VeryFastCounterCtrls helper. Aux flags pack the aux checkboxes and the time-base radio pair into
 * one 16-bit word.
 */
using System;
using System.Collections.Generic;
using norlatia.CatalogManager;
using System.Windows.Forms;

namespace norlatia.LORMENEX_Configuration
{
    class VeryFastCounter : GenericCounter
    {
        public VeryFastCounter(norlatia.CatalogManager.ConfigurationData pObjects, GroupBox grpTimeBaseBut, SizeSelector pSelector, Control[] aryFreqMeters, Control[] aryCountPanels, GroupBox grpTriggerGrp, ChannelSelector lsbChannel, VeryFastCounterCtrls pRVFCctrls)
            :base(pObjects, pSelector, lsbChannel)
        {

            m_pCtrls = pRVFCctrls;

            m_grpTimeBaseButtons = grpTimeBaseBut;

            // IO point indexes used by a channel in both sizes. GetIOPointsOfChannelOfSize(true)
            // and EnumerateIOPointsAfterConfig put them before the size-specific ones.
            m_aryMapIdxCommon = new ushort[]{9217,
                                             9227
                                            };

            m_aryFreqMeterControls = aryFreqMeters;
            m_aryCounterControls = aryCountPanels;
            m_grpTrigger = grpTriggerGrp;
            

            m_aryResetIdxList16 = new ushort[]{9303,
                                               9304,
                                               9300,
                                               9301
                                              };

            m_aryResetIdxList32 = new ushort[]{9223,
                                               9224,
                                               9220,
                                               9221
                                              };
        }
        protected override void ChangeTriggerEnableState(CheckBox chkCheckBox)
        {
            
            // Checkboxes missing from m_dicTriggerKeys are ignored. Threshold checkboxes are
            // passed to the helper, and the Delta checkbox enables or disables the Delta input.
            if (m_dicTriggerKeys.ContainsKey(chkCheckBox))
            {
                switch (m_dicTriggerKeys[chkCheckBox])
                {
                    case ModularConfigHandler.CheckBoxItems.ThresholdH:
                        m_pCtrls.ToggleThresholdH(chkCheckBox.Checked);
                        break;
                    case ModularConfigHandler.CheckBoxItems.ThresholdL:
                        m_pCtrls.ToggleThresholdL(chkCheckBox.Checked);
                        break;
                    case ModularConfigHandler.CheckBoxItems.Delta:
                        m_dicNumericValues[ModularConfigHandler.NumericItems.Delta].Enabled = chkCheckBox.Checked;
                        break;
                }
            }
        }
        private void ThresholdHChanged(object sender, EventArgs e)
        {
            // The low input's maximum follows the high value, so low can never be set above high.
            // For example, high = 500 limits low to 500. This is skipped while
            // LoadNumericUpDownItems loads a channel's values.
            if (m_bChannelChanging == false)
            {
                m_numThresholdL.Maximum = m_numThresholdH.Value;
            }
            // The explicit decimal-to-UInt32 conversion drops any fraction and throws
            // OverflowException for values outside the UInt32 range.
            m_pCtrls.SetThresholdH((UInt32)((NumericUpDown)sender).Value);
        }
        private void ThresholdLChanged(object sender, EventArgs e)
        {
            if (m_bChannelChanging == false)
            {
                // Mirrors ThresholdHChanged: the high input's minimum follows the low value.
                m_numThresholdH.Minimum = m_numThresholdL.Value;
            }
            
            m_pCtrls.SetThresholdL((UInt32)((NumericUpDown)sender).Value);
        }
        private void ModeChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;
            CheckBox chkBox = m_dicTriggerValues[ModularConfigHandler.CheckBoxItems.ValueChange] as CheckBox;
            
            // The last combo item selects the frequency-meter view. With 3 items, index 2 shows
            // the meter controls, index 1 shows the counter view, and index 0 returns without
            // changing any control.
            if (!(combo.SelectedIndex == combo.Items.Count - 1))
            {
                if (combo.SelectedIndex == 0)
                    return;
                
                foreach (Control c in m_aryFreqMeterControls)
                    c.Visible = false;
                foreach (Control c in m_aryCounterControls)
                    c.Visible = true;
                foreach (Control c in m_grpTrigger.Controls)
                {
                    // In the counter view every trigger control except the value-change checkbox
                    // is enabled. The exception is the Delta input, which follows its checkbox.
                    if (c != chkBox)
                    {
                        if (c != m_dicNumericValues[ModularConfigHandler.NumericItems.Delta])
                            c.Enabled = true;
                        else
                            c.Enabled = m_dicTriggerValues[ModularConfigHandler.CheckBoxItems.Delta].Checked;
                    }
                }
            }
            else
            {
                foreach (Control c in m_aryFreqMeterControls)
                    c.Visible = true;
                foreach (Control c in m_aryCounterControls)
                    c.Visible = false;
                // In meter view every trigger control except the value-change checkbox is
                // disabled, and that checkbox is then forced on.
                foreach (Control c in m_grpTrigger.Controls)
                {
                    if ((c != chkBox) && (c != m_dicTriggerValues[ModularConfigHandler.CheckBoxItems.ValueChange]))
                        c.Enabled = false;
                }
                
                m_dicTriggerValues[ModularConfigHandler.CheckBoxItems.ValueChange].Checked = true;

            }
        }
        /// <summary>
        /// Maps each configuration item to its object index. Dictionary.Add throws on a repeated
        /// key, so this must run only once per dictionary.
        /// </summary>
        protected override void InitConfigurationItems()
        {
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Trigger, 9222);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Fallback, 9226);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.CounterMode, 9225);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Delta16, 9221);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Preset16, 9220);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Delta32, 9301);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Preset32, 9300);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.ThresholdL16, 9223);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.ThresholdH16, 9224);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.ThresholdL32, 9303);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.ThresholdH32, 9304);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Aux, 9219);
        }
 
        protected void SetMinMaxOnSizeChanged()
        {
            // Limits the high input to the selected channel's width: 0xFFFF in 16-bit, 0xFFFFFFFF
            // in 32-bit. The low limit is the smaller of that width and the current high value.
            // For example, 16-bit with high = 1000 gives low a maximum of 1000.
            m_numThresholdH.Maximum = ((m_ary16bit[m_ucSelectedChannel] == true) ? 0xFFFF : 0xFFFFFFFF);
            m_numThresholdL.Maximum = Math.Min(m_numThresholdH.Value, ((m_ary16bit[m_ucSelectedChannel] == true) ? 0xFFFF : 0xFFFFFFFF)); 
        }
        protected override void ChannelChanged(object sender, EventArgs e)
        {
            
            base.ChannelChanged(sender, e);
            // The helper receives true for channel 0 and false for the other channel.
            m_pCtrls.ToggleChannel(m_ucSelectedChannel == 0);
        }

        protected List<IOPoint> GetIOPointsOfChannelOfSize(bool bAll)
        {  
            // With bAll the common indexes come first, then the size-specific ones. For a 16-bit
            // channel that is 9217, 9227, 9216, 9218. For each index, the point at the selected
            // channel's position in that index's list is taken. An index missing from the
            // dictionary throws KeyNotFoundException.
            Dictionary<ushort, List<IOPoint>> tempDictionary = m_pObjectDictionary._pUnit._dicIO_Points;

            List<ushort> keyList;
            if (bAll == true)
            {
                keyList = new List<ushort>(m_aryMapIdxCommon);
            }
            else
            {
                keyList = new List<ushort>();
            } 
            List<IOPoint> pList = new List<IOPoint>();

            if (m_ary16bit[m_ucSelectedChannel] == true)
                keyList.AddRange(m_aryIOPointIdxList16);
            else
                keyList.AddRange(m_aryIOPointIdxList32);

            foreach (ushort usi in keyList)
            {
                List<IOPoint> pPoints = tempDictionary[usi];
                IOPoint p = pPoints[m_ucSelectedChannel];
 
                pList.Add(p);
            }

            return pList;
        }
        protected override List<IOPoint> GetIOPointsOfChannelOfSize()
        {
            return GetIOPointsOfChannelOfSize(false);
        }
        protected override List<IOPoint> GetIOPointsOfChannel()
        {
            return GetIOPointsOfChannelOfSize(true);
        }
        /// <summary>
        /// Infers each of the two channels' size from the first IO point of each size set. An
        /// enabled 32-bit point wins over 16-bit. If neither is enabled, the size is left as it
        /// was. The channel list entry is checked when either point is enabled.
        /// </summary>
        protected override void EnumerateIOPointsBeforeConfig()
        {
            Dictionary<ushort, List<IOPoint>> tempDictionary = m_pObjectDictionary._pUnit._dicIO_Points;
            for (byte ch = 0; ch < 2; ch++)
            {
                bool bEnabled16 = tempDictionary[m_aryIOPointIdxList16[0]][ch]._bEnabled;
                bool bEnabled32 = tempDictionary[m_aryIOPointIdxList32[0]][ch]._bEnabled;
                if (bEnabled32 == true)
                    m_ary16bit[ch] = false;
                else if (tempDictionary[m_aryIOPointIdxList16[0]][ch]._bEnabled == true)
                    m_ary16bit[ch] = true;

                if (bEnabled32 == true || bEnabled16 == true)
                    m_lbxChannelComboBox.SetItemCheckState(ch, CheckState.Checked);
                else
                    m_lbxChannelComboBox.SetItemCheckState(ch, CheckState.Unchecked);

            }
        }
        protected override void EnumerateIOPointsAfterConfig()
        {
            Dictionary<ushort, List<IOPoint>> tempDictionary = m_pObjectDictionary._pUnit._dicIO_Points;
            for (byte ch = 0; ch < 2; ch++)
            {
                // Common and active-size points take the channel's checked state, and their IO
                // type is looked up in the vendor table by _usMain. A _usMain missing from that
                // table throws.
                List<ushort> keyList = new List<ushort>(m_aryMapIdxCommon);

                if (m_ary16bit[ch] == true)
                    keyList.AddRange(m_aryIOPointIdxList16);
                else
                    keyList.AddRange(m_aryIOPointIdxList32);

                foreach (ushort usi in keyList)
                {
                    List<IOPoint> pPoints = tempDictionary[usi];
                    IOPoint p = pPoints[ch];

                    p._bEnabled = m_lbxChannelComboBox.GetItemCheckState(ch) == CheckState.Checked;
                    p._eIO_TYPE = LORMENEXGenericSettings.VendorIOPointTable._pInstance._dicTable[p._usMain];
                }
                // Points of the inactive size are disabled and reset to Other when the channel is
                // unchecked or its size was ever changed. A checked channel that never changed
                // size keeps its inactive-size points as they were.
                keyList = (m_ary16bit[ch] == false) ? new List<ushort>(m_aryIOPointIdxList16) : new List<ushort>(m_aryIOPointIdxList32);
                foreach (ushort usi in keyList)
                {

                    if (m_lbxChannelComboBox.GetItemCheckState(ch) == CheckState.Unchecked || m_arySizeEverChanged[ch] == true)
                    {
                        List<IOPoint> pPoints = tempDictionary[usi];
                        IOPoint p = pPoints[ch];
                        
                        p._bEnabled = false;
                        p._eIO_TYPE = Profile_401.IO_TYPE.Other;
                    }
                }
            }

        }
        public override void SetComboBox(ComboBox cmbCombo, ModularConfigHandler.ConfigureItems eItemKind)
        {
            switch (eItemKind)
            {

                case ModularConfigHandler.ConfigureItems.CounterMode:
                    // The handler is subscribed before the base setup runs, so a selection made
                    // during that setup also reaches ModeChanged.
                    cmbCombo.SelectedIndexChanged += new EventHandler(ModeChanged);
                    break;

            }

            base.SetComboBox(cmbCombo, eItemKind);
        }
        public override void SetNumericControl(NumericUpDown numUpDown, ModularConfigHandler.NumericItems eItemKind)
        {
            switch (eItemKind)
            {
                // These four numeric items are not valid for this counter, so registering one
                // throws ApplicationException.
                case ModularConfigHandler.NumericItems.Duty: 
                case ModularConfigHandler.NumericItems.Period:
                case ModularConfigHandler.NumericItems.Cycle: 
                case ModularConfigHandler.NumericItems.Freq:
                    throw new System.ApplicationException();

                case ModularConfigHandler.NumericItems.ThresholdH:
                    // The initial value goes to the helper before the handler is attached. Later
                    // changes reach it through ThresholdHChanged or ThresholdLChanged.
                    m_pCtrls.SetThresholdH((UInt32)numUpDown.Value);
                    numUpDown.ValueChanged += new EventHandler(ThresholdHChanged);
                    m_numThresholdH = numUpDown;
                    break;
                case ModularConfigHandler.NumericItems.ThresholdL:
                    m_pCtrls.SetThresholdL((UInt32)numUpDown.Value);
                    numUpDown.ValueChanged += new EventHandler(ThresholdLChanged);
                    m_numThresholdL = numUpDown;
                    break;
            }
            base.SetNumericControl(numUpDown, eItemKind);
        }
        public override void SetCheckBox(CheckBox chkCheckBox, ModularConfigHandler.CheckBoxItems eItemKind)
        {
            switch (eItemKind)
            {
                // Threshold checkboxes are kept locally and not passed to the base. Add throws if
                // the same kind is registered twice.
                case ModularConfigHandler.CheckBoxItems.ThresholdH:
                case ModularConfigHandler.CheckBoxItems.ThresholdL:
                    m_dicTriggerValues.Add(eItemKind, chkCheckBox);
                    break;
                default:
                    base.SetCheckBox(chkCheckBox, eItemKind);
                    break;
            }
        }
        protected override bool NumericItemEnabled(ModularConfigHandler.NumericItems eNumericItem)
        {
            switch (eNumericItem)
            {
                // The threshold inputs count as always enabled. Every other item is decided by the
                // base class.
                case ModularConfigHandler.NumericItems.ThresholdH:
                    return true;
                case ModularConfigHandler.NumericItems.ThresholdL:
                    return true;
                default:
                    return base.NumericItemEnabled(eNumericItem);
            }
        }
        protected override void LoadValues()
        {
            base.LoadValues();
            // Bit n of the Aux word drives the aux checkbox whose key has numeric value n. For
            // example, key 3 tests mask 8.
            UInt16 usFlags = (UInt16)m_dicObjectValues[m_ucSelectedChannel][ModularConfigHandler.ConfigureItems.Aux];
            foreach(var x in m_dicAuxValues)
            {
                m_dicAuxValues[x.Key].Checked = (((1 << (int)x.Key) & usFlags) != 0);
            }


            // Bit 2 (mask 4) set checks time-base radio 0, and clear checks radio 1.
            // SetMinMaxOnSizeChanged then rebuilds the threshold limits for the loaded channel.
            usFlags = (UInt16)m_dicObjectValues[m_ucSelectedChannel][ModularConfigHandler.ConfigureItems.Aux];
            ((RadioButton)m_grpTimeBaseButtons.Controls[((usFlags & (1 << 2)) != 0) ? 0 : 1]).Checked = true;

            SetMinMaxOnSizeChanged();
        }
        protected override void LoadNumericUpDownItems()
        {
            // The flag stops the threshold handlers from changing limits while values load, so the
            // new channel's low and high values are not clamped against each other mid-load. The
            // finally block clears the flag even if loading throws.
            try
            {
                m_bChannelChanging = true;
                base.LoadNumericUpDownItems();
            }
            finally
            {
                m_bChannelChanging = false;
            }
        }
        public override void SaveValuesFromControl()
        {
            base.SaveValuesFromControl();
            // The word is rebuilt from 0, so bits with no aux checkbox, other than bit 2, come out
            // clear. Bit 2 is written after the loop, so the time-base radios decide it. For
            // example, aux keys 0 and 3 checked with radio 0 selected gives 1 | 8 | 4 = 13.
            UInt16 usFlags = 0;
            foreach (var x in m_dicAuxValues)
            {
                if (x.Value.Checked == true)
                    usFlags |= (UInt16)(1 << (int)x.Key);
                else
                    usFlags &= (UInt16)~(1 << (int)x.Key);
            }

            if ((((RadioButton)m_grpTimeBaseButtons.Controls[1])).Checked == true)
                usFlags &= unchecked((UInt16)~(1 << 2));
            else
                usFlags |= (UInt16)(1 << 2);

            m_dicObjectValues[m_ucSelectedChannel][ModularConfigHandler.ConfigureItems.Aux] = usFlags;
        }
        public void SetAuxCheckBox(CheckBox cmbCheckBox, ModularConfigHandler.AuxItems eItemKind)
        {
            // Add throws if the same aux kind is registered twice. Each kind's numeric value is
            // its bit in the Aux word.
            m_dicAuxValues.Add(eItemKind, cmbCheckBox);
        }

        private VeryFastCounterCtrls m_pCtrls;
        /// <summary>
        /// Size-specific IO point indexes. Element 0 of each array is the point
        /// EnumerateIOPointsBeforeConfig checks to infer a channel's size.
        /// </summary>
        private ushort[] m_aryIOPointIdxList16 = new ushort[]{9216,
                                                9218};
        private ushort[] m_aryIOPointIdxList32 = new ushort[]{9296,
                                                9298};

        /// <summary>
        /// Set only inside LoadNumericUpDownItems, where the threshold handlers read it to skip
        /// limit updates.
        /// </summary>
        private bool m_bChannelChanging;

        private Dictionary<ModularConfigHandler.AuxItems, CheckBox> m_dicAuxValues = new Dictionary<ModularConfigHandler.AuxItems, CheckBox>();

        private Control[] m_aryFreqMeterControls;
        private Control[] m_aryCounterControls;
        private GroupBox m_grpTimeBaseButtons;

        private NumericUpDown m_numThresholdH;
        private NumericUpDown m_numThresholdL;
        private GroupBox m_grpTrigger;
    }
}
