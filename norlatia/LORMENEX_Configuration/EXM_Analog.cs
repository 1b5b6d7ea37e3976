/*
 * Shared base for the analog input and output channel editors: it ties the channel mode selector's
 * unit, maximum and minimum controls to the per-channel configuration values held by
 * UniversalAnalog. Each unit change and each load of values re-evaluates whether the max/min boxes
 * apply. Combo boxes move to and from the current channel's value dictionary through
 * SaveComboBoxItems and LoadComboBoxItems, and NumToConf turns numeric control kinds into
 * configuration keys. Subclasses supply the map index and the configuration object numbers.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

namespace norlatia.LORMENEX_Configuration
{
    abstract class EXM_Analog : GenericIO.UniversalAnalog
    {
        #region private Member..
        private ThresholdControls m_pThresholderMaxMin;
        Channel_Mode_Selector m_ctrlModeSelector;
        #endregion
        #region protected Member..
        /// <summary>
        /// Each subclass returns a fixed number here: 25601 for inputs and 25617 for outputs.
        /// </summary>
        protected abstract ushort m_usMapIndex { get; }
        #endregion
        public EXM_Analog(CatalogManager.ConfigurationData pObjects, Channel_Mode_Selector ctrlSelector, bool bIsIn)
            : base(pObjects, ctrlSelector._pChannelSelector, bIsIn)
        {
            m_pThresholderMaxMin = new ThresholdControls(ctrlSelector.nmMaximum, ctrlSelector.nmMinimum);

            // Subscribing here means every unit change re-runs ToggleMinMax, including any
            // subclass override.
            ctrlSelector._cmbUnit.SelectedIndexChanged += new EventHandler(cmbUnit_SelectedIndexChanged);

            m_ctrlModeSelector = ctrlSelector;

        }
        #region protected Function..
        protected override void LoadValues()
        {
            base.LoadValues();
            // Runs after the base load so the max/min state matches the unit just loaded for the
            // channel.
            ToggleMinMax();
        }
        protected virtual void ToggleMinMax()
        {
            // With no unit selected (SelectedValue null) nothing is toggled and the boxes keep
            // their current state.
            if (m_ctrlModeSelector._cmbUnit.SelectedValue != null)
            {
                // Every unit except Custom passes true to ToggleMinMax and Custom passes false, so
                // the selector decides from this flag whether the maximum and minimum boxes apply.
                if (((LORMENEXType.Units)m_ctrlModeSelector._cmbUnit.SelectedValue) != LORMENEXType.Units.Custom)
                {
                    m_ctrlModeSelector.ToggleMinMax(true);
                }
                else
                {
                    m_ctrlModeSelector.ToggleMinMax(false);
                }
            }
        }
        #endregion
        #region Event Handlers..
        void cmbUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            ToggleMinMax();
        }
        #endregion
        #region Override Member..
        /// <summary>
        /// Threshold and delta go to the 32-bit keys and the fallback value to the integer key; any
        /// kind not listed yields Unknown, which neither subclass registers an object number for.
        /// </summary>
        public override ModularConfigHandler.ConfigureItems NumToConf(ModularConfigHandler.NumericItems eKind)
        {
            switch (eKind)
            {
                case ModularConfigHandler.NumericItems.Maximum:
                    return ModularConfigHandler.ConfigureItems.Maximum;
                case ModularConfigHandler.NumericItems.Minimum:
                    return ModularConfigHandler.ConfigureItems.Minimum;

                case ModularConfigHandler.NumericItems.ThresholdH:
                    return ModularConfigHandler.ConfigureItems.ThresholdH32;
                case ModularConfigHandler.NumericItems.ThresholdL:
                    return ModularConfigHandler.ConfigureItems.ThresholdL32;
                case ModularConfigHandler.NumericItems.Delta:
                    return ModularConfigHandler.ConfigureItems.Delta32;

                case ModularConfigHandler.NumericItems.Resistance:
                    return ModularConfigHandler.ConfigureItems.Resistance;
                case ModularConfigHandler.NumericItems.Temperature:
                    return ModularConfigHandler.ConfigureItems.Temperature;
                case ModularConfigHandler.NumericItems.Sensitivity:
                    return ModularConfigHandler.ConfigureItems.Sensitivity;

                case ModularConfigHandler.NumericItems.FallBackValue:
                    return ModularConfigHandler.ConfigureItems.FallBackValue_Integer;

                default:
                    return ModularConfigHandler.ConfigureItems.Unknown;
            }
        }
        protected override void SaveComboBoxItems()
        {
            // Only keys the current channel already holds are written back; a combo whose key is
            // absent for this channel is skipped, so saving never adds new entries.
            foreach (KeyValuePair<ModularConfigHandler.ConfigureItems, ComboBox> i in m_dicComboValues)
            {
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(i.Key))
                {
                    // Remove and Add together replace the value; Add alone would throw because the
                    // key already exists.
                    m_dicObjectValues[m_ucSelectedChannel].Remove(i.Key);

                    switch (i.Key)
                    {
                        case ModularConfigHandler.ConfigureItems.Range:
                        case ModularConfigHandler.ConfigureItems.Unit:
                            // Range and Unit store the bound SelectedValue as an int, with 0 when
                            // nothing is selected; other combos store their position, which is -1
                            // when none is selected.
                            int iSelVal = 0;
                            if (i.Value.SelectedValue != null)
                            {
                                iSelVal = (int)i.Value.SelectedValue;
                            }
                            m_dicObjectValues[m_ucSelectedChannel].Add(i.Key, iSelVal);
                            break;
                        default:
                            m_dicObjectValues[m_ucSelectedChannel].Add(i.Key, i.Value.SelectedIndex);
                            break;
                    }
                }
            }
        }
        protected override void LoadComboBoxItems()
        {
            foreach (KeyValuePair<ModularConfigHandler.ConfigureItems, ComboBox> i in m_dicComboValues)
            {
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(i.Key))
                {
                    // A key present for this channel turns its combo on; absent keys disable it
                    // below.
                    i.Value.Enabled = true;
                    switch (i.Key)
                    {
                        case ModularConfigHandler.ConfigureItems.Range:
                        case ModularConfigHandler.ConfigureItems.Unit:
                            int iSelectedVal = (int)m_dicObjectValues[m_ucSelectedChannel][i.Key];
                            i.Value.SelectedValue = iSelectedVal;
                            // If no item carries the stored value, SelectedValue stays null and
                            // the first entry is selected instead.
                            if (i.Value.SelectedValue == null)
                            {
                                i.Value.SelectedIndex = 0;
                            }
                            break;
                        default:
                            // The stored index is clamped to the last item. For example, a stored
                            // 5 with three items selects index 2.
                            if (i.Value.Items.Count > m_dicObjectValues[m_ucSelectedChannel][i.Key])
                            {
                                i.Value.SelectedIndex = (int)m_dicObjectValues[m_ucSelectedChannel][i.Key];
                            }
                            else
                            {
                                i.Value.SelectedIndex = (i.Value.Items.Count - 1);
                            }
                            break;
                    }
                }
                else
                {
                    i.Value.Enabled = false;
                }
            }
        }
        #endregion
    }
}
