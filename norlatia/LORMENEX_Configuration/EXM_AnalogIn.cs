/*
 * Configures analog input channels: it registers the object numbers of each input setting and
 * binds the input panel's combos, numeric boxes and checkboxes to them. It also adapts the panel
 * to the module's features through the module type built from the module ID. On modules with only
 * one physical range, it enforces range compatibility across all channels whenever the range
 * changes. Temperature and sensitivity are stored as hundredths, so they are divided by 100 on
 * load and multiplied by 100 on save.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace norlatia.LORMENEX_Configuration
{
    class EXM_AnalogIn : EXM_Analog
    {
        private LORMENEXAnalogIN m_pGUI;
        protected override ushort m_usMapIndex
        {
            get { return 25601; }
        }
        protected override void InitConfigurationItems()
        {
            //Configuration Item only exist for Bottem 8 Words(considering the Channel Select Word)
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.ThresholdH32, 25636);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.ThresholdL32, 25637);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Delta32, 25638);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Trigger, 25633);
            // Unit, range, limits and the sensor values use the 0x2100 block, while thresholds,
            // delta and trigger use the 256xx numbers. Each key can be added only once, since
            // Dictionary.Add throws on duplicates.
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Unit, 0x2101);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Maximum, 0x2103);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Minimum, 0x2102);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Range, 0x2100);
            // Tempsensor,PT100
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Resistance, 0x2104);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Temperature, 0x2105);
            m_dicConfigItems.Add(ModularConfigHandler.ConfigureItems.Sensitivity, 0x2106);
        }
        //Control that needs special (at least sign shifted) handling...
        Dictionary<ModularConfigHandler.NumericItems, NumericUpDown> m_dicSpecialNumeric = new Dictionary<ModularConfigHandler.NumericItems, NumericUpDown>();
        public EXM_AnalogIn(LORMENEXAnalogIN ctrlAnalogIn, CatalogManager.ConfigurationData pObjects)
            : base(pObjects, ctrlAnalogIn.ctrlChannelSelector, true)
        {
            // construct an LORMENEXType from pObjects._pUnit._usModuleID and 
            // call visit(ctrlAnalogIn)
            // this will make the range, monitoring and fallback visible (or invisible) 
            // according to the module features
            LORMENEXType myModuleFeatures = LORMENEXType.CreateLORMENEXType(pObjects._pUnit._usModuleID);
            myModuleFeatures.Visit(ctrlAnalogIn);
            m_pGUI = ctrlAnalogIn;
            // The range handler is attached only for such modules, so on other modules channels
            // can keep differing ranges.
            if (myModuleFeatures._HasOnlyOnePhysicalRange == true)
                m_pGUI.SelectedRangeChanged += new EventHandler(SelectedRangeChanged);

            // Routine for Configuration Items only exist for Bottem 8 Words (Special)
            SetComboBox(ctrlAnalogIn.ctrlChannelSelector.cmbUnit, ModularConfigHandler.ConfigureItems.Unit);
            SetComboBox(ctrlAnalogIn.cmbRange, ModularConfigHandler.ConfigureItems.Range);
            SetNumericControl(ctrlAnalogIn.ctrlChannelSelector.nmMaximum, ModularConfigHandler.NumericItems.Maximum);
            SetNumericControl(ctrlAnalogIn.ctrlChannelSelector.nmMinimum, ModularConfigHandler.NumericItems.Minimum);
            SetNumericControl(ctrlAnalogIn.nmThreshH, ModularConfigHandler.NumericItems.ThresholdH);
            SetNumericControl(ctrlAnalogIn.nmThreshL, ModularConfigHandler.NumericItems.ThresholdL);
            SetNumericControl(ctrlAnalogIn.nmDelta, ModularConfigHandler.NumericItems.Delta);
            // TempSensor,PT100
            SetNumericControl(ctrlAnalogIn.nmRegistance, ModularConfigHandler.NumericItems.Resistance);
            // Temperature and sensitivity are kept out of SetNumericControl and held in the local
            // dictionary, which the load and save overrides below scale by 100.
            m_dicSpecialNumeric.Add(ModularConfigHandler.NumericItems.Temperature, ctrlAnalogIn.nmTemperature);
            m_dicSpecialNumeric.Add(ModularConfigHandler.NumericItems.Sensitivity, ctrlAnalogIn.nmSensitivity);

            SetCheckBox(ctrlAnalogIn.chkThresholdH, ModularConfigHandler.CheckBoxItems.ThresholdH);
            SetCheckBox(ctrlAnalogIn.chkThresholdL, ModularConfigHandler.CheckBoxItems.ThresholdL);
            SetCheckBox(ctrlAnalogIn.chkDelta, ModularConfigHandler.CheckBoxItems.Delta);
        }
        /// <summary>
        /// Handles range changes and is attached only when the module has a single physical range.
        /// It edits the stored ranges of all channels, not the controls.
        /// </summary>
        private void SelectedRangeChanged(object sender, EventArgs e)
        {
            ComboBox Control = (ComboBox)sender;
            LORMENEXType.Ranges SelectedValue = (LORMENEXType.Ranges)Control.SelectedValue;
            // Selecting Unused never conflicts, so nothing is checked.
            if (SelectedValue != LORMENEXType.Ranges.Unused)
            {
                //  change all channel with equal SelectedValue to LORMENEXType.Ranges.Unused
                bool Changed = false;
                switch (SelectedValue)
                {
                    // The four resistance sensor types may be mixed. Every channel holding any
                    // other defined range, or a value that is no defined range at all, is reset to
                    // 0. For example, choosing PT1000 while channels hold PT100, 0 and another
                    // range resets only the last.
                    case LORMENEXType.Ranges.PT100:
                    case LORMENEXType.Ranges.PT1000:
                    case LORMENEXType.Ranges.NI100:
                    case LORMENEXType.Ranges.NI1000:
                        // Iterates every channel, including the one being edited.
                        foreach (Dictionary<ModularConfigHandler.ConfigureItems, decimal> dic in m_dicObjectValues)
                        {
                            // hack: testen, ob der Enumerator überhaupt einen gültigen Wert enthält
                            // (bei Component-Reload und default-Decl-String aus der EXI ist m_Range undefiniert
                            if (Enum.IsDefined(typeof(LORMENEXType.Ranges), (int)dic[ModularConfigHandler.ConfigureItems.Range]))
                            {
                                switch ((LORMENEXType.Ranges)((int)dic[ModularConfigHandler.ConfigureItems.Range]))
                                {
                                    // Unused and the sensor types fall through to the same break
                                    // and keep their value.
                                    case LORMENEXType.Ranges.Unused:            // do nothing
                                    case LORMENEXType.Ranges.PT100:
                                    case LORMENEXType.Ranges.PT1000:
                                    case LORMENEXType.Ranges.NI100:
                                    case LORMENEXType.Ranges.NI1000:
                                        break;
                                    default:
                                        dic[ModularConfigHandler.ConfigureItems.Range] = 0;
                                        Changed = true;
                                        break;
                                }
                            }
                            else
                            {
                                dic[ModularConfigHandler.ConfigureItems.Range] = 0;
                                Changed = true;
                            }
                        }
                        break;
                    default:
                        // Any other range requires all used channels to share it exactly, so a
                        // channel with a different nonzero range is reset to 0. For example,
                        // selecting range A while channels hold A, 0 and B resets only B.
                        foreach (Dictionary<ModularConfigHandler.ConfigureItems, decimal> dic in m_dicObjectValues)
                        {
                            if (dic[ModularConfigHandler.ConfigureItems.Range] != (int)SelectedValue && dic[ModularConfigHandler.ConfigureItems.Range] != 0)
                            {
                                Changed = true;
                                dic[ModularConfigHandler.ConfigureItems.Range] = 0;
                            }
                        }
                        break;
                }
                // One warning is shown for the whole pass, however many channels were reset.
                if (Changed == true)
                {
                    Misc.Utility.ShowWarningMessage(m_pGUI, Misc.Messages.ERMSG_MOD_LORMENEX_INCOMPAT);
                }
            }
        }
        protected override void LoadNumericUpDownItems()
        {
            base.LoadNumericUpDownItems();

            // Runs after the base load. When both limits are bound and the loaded maximum is below
            // the minimum, e.g. 10 and 20, the maximum goes to its control's upper bound and the
            // minimum to 0 before the warning.
            if (m_dicNumericValues.ContainsKey(ModularConfigHandler.NumericItems.Maximum) && m_dicNumericValues.ContainsKey(ModularConfigHandler.NumericItems.Minimum))
            {
                if (m_dicNumericValues[ModularConfigHandler.NumericItems.Maximum].Value < m_dicNumericValues[ModularConfigHandler.NumericItems.Minimum].Value)
                {
                    m_dicNumericValues[ModularConfigHandler.NumericItems.Maximum].Value = m_dicNumericValues[ModularConfigHandler.NumericItems.Maximum].Maximum;
                    m_dicNumericValues[ModularConfigHandler.NumericItems.Minimum].Value = 0;

                    Misc.Utility.ShowWarningMessage(m_pGUI, Misc.Messages.ERMSG_MOD_INVALID_MAX_MIN);
                }
            }

            foreach (KeyValuePair<ModularConfigHandler.NumericItems, NumericUpDown> kvp in m_dicSpecialNumeric)
            {
                ModularConfigHandler.ConfigureItems temp = NumToConf(kvp.Key);
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(temp))
                {
                    // The object is looked up by the item's registered number, with the channel
                    // index plus one as the second key.
                    CatalogManager.ObjectData pData = m_pObjectDictionary.GetObject(m_dicConfigItems[temp], Convert.ToByte(m_ucSelectedChannel + 1));
                    decimal value = m_dicObjectValues[m_ucSelectedChannel][NumToConf(kvp.Key)];
                    // Limits are set before Value because NumericUpDown throws when Value lies
                    // outside Minimum..Maximum. The ObjectDictionary bounds are also in
                    // hundredths, so a stored 2350 shows as 23.50.
                    kvp.Value.Minimum = (pData.m_lMin / 100m);
                    kvp.Value.Maximum = (pData.m_lMax / 100m);
                    //this is a numerical control where the ObjectDictionary uses
                    //an implicit point. This means, we have to 
                    //multiplicate by 10, 100 o 1000 to write the value to Ctrls
                    kvp.Value.Value = (value / 100);
                }
                else
                {
                    // Items the current channel lacks are disabled.
                    kvp.Value.Enabled = false;
                }
            }

        }
        protected override void SaveNumericUpDownItems()
        {
            // Base values are saved first; the special items then replace their own entries.
            base.SaveNumericUpDownItems();

            foreach (KeyValuePair<ModularConfigHandler.NumericItems, NumericUpDown> kvp in m_dicSpecialNumeric)
            {
                ModularConfigHandler.ConfigureItems temp = NumToConf(kvp.Key);
                // As with combos, only keys the channel already holds are written. For example,
                // 23.5 in the box is stored as 2350.
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(temp))
                {
                    m_dicObjectValues[m_ucSelectedChannel].Remove(temp);
                    //this is a numerical control where the ObjectDictionary uses
                    //an implicit point. This means, we have to 
                    //multiplicate by 10, 100 o 1000 to write the value to Ctrls
                    m_dicObjectValues[m_ucSelectedChannel].Add(NumToConf(kvp.Key), (kvp.Value.Value * 100));
                }
            }
        }
    }
}
