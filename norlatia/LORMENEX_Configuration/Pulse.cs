/*
 * Drives the settings form for a two-channel pulse output. A time-base radio group and a period
 * coefficient spinner feed the cycle and frequency text boxes. A mode combo switches between the
 * duty and pulse-count groups. Values move between these controls and the per-channel value
 * dictionary of the base settings class. The period spinner, the time base and the mode combo are
 * kept here rather than handed to the base, so the Load/Save overrides wrap the base steps to move
 * them. m_bLoading, set by LoadValues, stops the period handlers and SetCycleAndFreq from
 * recomputing while controls are filled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using norlatia.CatalogManager;
using norlatia.Misc;
using norlatia.ModularConfigHandler;

namespace norlatia.LORMENEX_Configuration
{
    class Pulse : LORMENEXGenericSettings
    {
        /// <summary>
        /// Two object indices. For each channel, the point at that channel's position in each
        /// index's list forms the channel's I/O, so both lists must hold at least two entries.
        /// </summary>
        private UInt16[] m_aryMapIdx   =
            new UInt16[]{
                9472,
                9473
            };

        private GroupBox    m_grpTimeBaseButtons;

        /// <summary>
        /// Selected time base, 0 to 3. It picks the coefficient range, unit label and cycle factor,
        /// and it is saved as TimeBasePWM.
        /// </summary>
        private int m_iCurrentTimeBase  = 0;

        private TextBox     m_txtFreq,
                            m_txtCycle;

        private NumericUpDown   m_numCoefficient;

        private Label   m_lblFreqUnit,
                        m_lblCycleUnit;

        private ComboBox    m_cmbPulseMode;

        /// <summary>
        /// 周期可変指定のチェックボックスが変更された時に実行される
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetPeriodToggled(object sender, EventArgs e)
        {
            CheckBox objCheck   = (CheckBox)sender;

            // Every control sharing the coefficient spinner's parent, the spinner included, is
            // enabled or disabled with the check box.
            if (objCheck.Checked)
            {
                foreach (Control objControl in this.m_numCoefficient.Parent.Controls)
                {
                    objControl.Enabled  = true;
                }
            }
            else
            {
                foreach (Control objControl in this.m_numCoefficient.Parent.Controls)
                {
                    objControl.Enabled  = false;
                }
            }
        }

        /// <summary>
        /// 可変指定のタイムベースが変更された時に実行される
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimeBaseChanged(object sender, EventArgs e)
        {
            RadioButton objRadio    = (RadioButton)sender;
            
            // Only the newly checked button acts, since CheckedChanged also fires on the one being
            // unchecked.
            if (objRadio.Checked)
            {
                // The Tag must be a numeric string. Values other than 0 to 3 make SetPreriodRange
                // throw.
                this.m_iCurrentTimeBase = int.Parse((string)objRadio.Tag);
                //周期番号の数値入力限界を変える
                SetPreriodRange(this.m_iCurrentTimeBase);
            }
        }

        /// <summary>
        /// 指定の周期幅による周期番号の指定限界を取得する
        /// </summary>
        /// <returns></returns>
        private void SetPreriodRange(int iTimeBase)
        {
            // Time bases 0 and 1 allow coefficients 1 to 255 with the millisecond label. Bases 2
            // and 3 allow 2 to 65535 with the second label. NumericUpDown pulls its current value
            // into the new limits when they change.
            switch (this.m_iCurrentTimeBase)
            {
                case 0:
                    this.m_lblCycleUnit.Text    = ModuleGUI.PULSE_MS;
                    this.m_numCoefficient.Maximum   = 255;
                    this.m_numCoefficient.Minimum   = 1;
                    break;
                case 1:
                    this.m_numCoefficient.Maximum   = 255;
                    this.m_numCoefficient.Minimum   = 1;
                    this.m_lblCycleUnit.Text    = ModuleGUI.PULSE_MS;
                    break;
                case 2:
                    this.m_numCoefficient.Maximum   = 65535;
                    this.m_numCoefficient.Minimum   = 2;
                    this.m_lblCycleUnit.Text    = ModuleGUI.PULSE_SEC;
                    break;
                case 3:
                    this.m_numCoefficient.Maximum   = 65535;
                    this.m_numCoefficient.Minimum   = 2;
                    this.m_lblCycleUnit.Text    = ModuleGUI.PULSE_SEC;
                    break;
                default:
                    throw new ApplicationException();
            }

            // Refreshes the cycle and frequency text for the new range. This does nothing while
            // m_bLoading is set.
            SetCycleAndFreq();
        }

        private void PeriodChanged(object sender, EventArgs e)
        {
            // Ignored while loading, so values filled in by LoadValues do not trigger a
            // recalculation midway.
            if (this.m_bLoading == false)
                SetCycleAndFreq();
        }

        private void PeriodValidated(object sender, EventArgs e)
        {
            if (this.m_bLoading == false)
                SetCycleAndFreq();
        }

        /// <summary>
        /// 周期幅と周波数の表示を変更する
        /// </summary>
        private void SetCycleAndFreq()
        {
            if (this.m_bLoading)
                return;

            double dblCycle;
            double dblFreq;
            // NumericUpDown.Value is a decimal. It is converted to double for the formulas below.
            double dbCoefficient    = (double)this.m_numCoefficient.Value;

            // Cycle is factor × coefficient, with factor 0.127 or 0.508 for the millisecond bases
            // and 0.01 or 1 for the second bases. Frequency is 1000/cycle for milliseconds and
            // 1/cycle for seconds. Example: base 0 with coefficient 10 gives cycle about 1.27 and
            // frequency 787.40; base 2 with coefficient 2 gives cycle 0.02 and frequency 50.
            switch (this.m_iCurrentTimeBase)
            {
                case 0:
                    dblCycle    = 0.127 * dbCoefficient;
                    dblFreq     = (1000 / dblCycle);
                    break;
                case 1:
                    dblCycle    = 0.508 * dbCoefficient;
                    dblFreq     = (1000 / dblCycle);
                    break;
                case 2:
                    dblCycle    = 0.01 * dbCoefficient;
                    dblFreq     = (1 / dblCycle);
                    break;
                case 3:
                    dblCycle    = 1 * dbCoefficient;
                    dblFreq     = (1 / dblCycle);
                    break;
                default:
                    throw new ApplicationException();
            }

            // Rounded to two decimals, with halves rounded away from zero. A frequency that rounds
            // to 0 leaves the box empty: base 3 with coefficient 65535 gives 1/65535, about
            // 0.000015.
            double dbFormattedValue = Math.Round(dblFreq, 2, MidpointRounding.AwayFromZero);

            this.m_txtFreq.Text    = (dbFormattedValue == 0) ? string.Empty : string.Format("{0}", dbFormattedValue);
            this.m_txtCycle.Text   = string.Format("{0}", dblCycle);
        }

        protected override void InitConfigurationItems()
        {
            // Ties each item to its object index. LoadPresetPeriod passes the Period index to
            // GetObject together with the channel number plus one.
            this.m_dicConfigItems.Add(ConfigureItems.Fallback, 9480);
            this.m_dicConfigItems.Add(ConfigureItems.Duty, 9477);
            this.m_dicConfigItems.Add(ConfigureItems.Period, 9475);
            this.m_dicConfigItems.Add(ConfigureItems.TimeBasePWM, 9474);
            this.m_dicConfigItems.Add(ConfigureItems.CounterMode, 9476);
            this.m_dicConfigItems.Add(ConfigureItems.NumPulse, 9479);
        }

        private void ModeChanged(object sender, EventArgs e)
        {
            ComboBox    objCombo    = (ComboBox)sender;

            // SelectedValue is passed on as is, and SetPulseMode treats null as mode 0.
            SetPulseMode(objCombo.SelectedValue);
        }

        private void SetPulseMode(object pIndex)
        {
            int iMode = 0;
            // A non-null value must be a boxed int, or the cast throws.
            if (pIndex != null)
                iMode = (int)pIndex;

            // Modes 0 and 2, the two the combo offers, show the Duty group and hide the NumPulse
            // group. Mode 1 does the reverse. The groups are the parent containers of the Duty and
            // NumPulse entries in m_dicNumericValues. Any other mode throws ArgumentException.
            switch (iMode)
            {
                case 0:
                case 2:
                    this.m_dicNumericValues[NumericItems.NumPulse].Parent.Visible   = false;
                    this.m_dicNumericValues[NumericItems.Duty].Parent.Visible       = true;
                    break;
                case 1:
                    this.m_dicNumericValues[NumericItems.NumPulse].Parent.Visible   = true;
                    this.m_dicNumericValues[NumericItems.Duty].Parent.Visible       = false;
                    break;
                default:
                    throw new ArgumentException();
            }
        }

        #region " コンストラクタ "
        /// <summary>
        ///  パルスのモジュール設定用フォーム のコンストラクタ
        /// </summary>
        public Pulse(   norlatia.CatalogManager.ConfigurationData pObjects,
                                        ChannelSelector lsbChannel,
                                        GroupBox        grpTimeBase,
                                        TextBox         txtCycle,
                                        TextBox         txtFreq,
                                        Label           lblCycleUnit,
                                        Label           lblFreqUnit):base(pObjects, lsbChannel)
        {
            #region " コントロール参照 "
            this.m_grpTimeBaseButtons   = grpTimeBase;
            this.m_txtFreq              = txtFreq;
            this.m_txtCycle             = txtCycle;
            this.m_lblFreqUnit          = lblFreqUnit;
            this.m_lblCycleUnit         = lblCycleUnit; 
            #endregion

            // Every control in the group must be a RadioButton, or the foreach cast throws. Each
            // gets TimeBaseChanged, so its Tag must hold the numeric time base.
            foreach ( RadioButton objRadioButton in this.m_grpTimeBaseButtons.Controls)
            {
                objRadioButton.CheckedChanged   += new EventHandler(TimeBaseChanged);
            }
        }
        #endregion

        protected override void LoadNumericUpDownItems()
        {
            // The period spinner is never passed to base.SetNumericControl, so it is loaded here
            // after the base items.
            base.LoadNumericUpDownItems();
            LoadPresetPeriod();
        }
        protected override void SaveNumericUpDownItems()
        {
            // For the same reason, the period is stored here from the spinner's current value.
            SavePresetPeriod();
            base.SaveNumericUpDownItems();
        }
        protected override void SaveComboBoxItems()
        {
            // The pulse mode combo is kept out of m_dicComboValues in SetComboBox, so its value is
            // stored here before the base saves the other combos.
            this.SavePulseMode();

            base.SaveComboBoxItems();
        }

        protected override void LoadComboBoxItems()
        {
            base.LoadComboBoxItems();

            // Restored after the base combos. This also sets the Duty/NumPulse group visibility
            // for the loaded mode.
            this.LoadPulseMode();
        }

        protected override void LoadValues()
        {
            // Set first, so handlers fired while controls are filled skip their recalculation. The
            // finally block clears it even if loading throws.
            this.m_bLoading = true;

            // Read from the selected channel's values, and the key must already exist.
            decimal upTimeBase  = this.m_dicObjectValues[(int)this.m_ucSelectedChannel][ConfigureItems.TimeBasePWM];

            this.m_iCurrentTimeBase  = (int)upTimeBase;
            foreach (RadioButton objRadio in this.m_grpTimeBaseButtons.Controls)
            {
                // Checking the matching button fires TimeBaseChanged, which sets the coefficient
                // range before the period is loaded. If no Tag matches, no button is checked and
                // only the field holds the time base.
                if ((long.Parse((string)objRadio.Tag)) == upTimeBase)
                {
                    objRadio.Checked    = true;
                    break;
                }
            }

            try
            {
                base.LoadValues();

                this.SetCycleAndFreq();
            }
            finally
            {
                this.m_bLoading = false;
            }
        }

        protected override void EnumerateIOPointsBeforeConfig()
        {
            //UDTPO0、UDTPO1の比較
            Dictionary<UInt16, List<IOPoint>>   dicIO    = this.m_pObjectDictionary._pUnit._dicIO_Points;
            //チャンネル数分ループを回す
            for (byte i=0; i<2; ++i)
            {
                // A channel shows as checked when either of its two points is enabled.
                bool bEnabled   = dicIO[m_aryMapIdx[0]][i]._bEnabled || dicIO[m_aryMapIdx[1]][i]._bEnabled;
                if (bEnabled)
                    this.m_lbxChannelComboBox.SetItemCheckState(i, CheckState.Checked);
                else
                    this.m_lbxChannelComboBox.SetItemCheckState(i, CheckState.Unchecked);
            }
        }

        protected override List<IOPoint> GetIOPointsOfChannel()
        {
            Dictionary<UInt16, List<IOPoint>>   dicIO    = this.m_pObjectDictionary._pUnit._dicIO_Points;
            List<IOPoint> lstIO = new List<IOPoint>();
            foreach (UInt16 usIndex in m_aryMapIdx)
            {
                List<IOPoint>   lstTmp  = dicIO[usIndex];
                // Takes the selected channel's position in each list, so the result always holds
                // two points, in m_aryMapIdx order.
                IOPoint objPoint = lstTmp[this.m_ucSelectedChannel];
                lstIO.Add(objPoint);
            }
            return lstIO;
        }

        protected override void EnumerateIOPointsAfterConfig()
        {
            Dictionary<UInt16, List<IOPoint>>   dicIO    = this.m_pObjectDictionary._pUnit._dicIO_Points;

            for (byte i=0; i<2; ++i)
            {
                foreach (UInt16 usIndex in m_aryMapIdx)
                {
                    List<IOPoint>   lstTmp  = dicIO[usIndex];
                    IOPoint         objPoint = lstTmp[i];

                    // Both points of a channel take the list box state. An enabled point gets its
                    // I/O type from the vendor table, keyed by its _usMain. A disabled point gets
                    // Other.
                    objPoint._bEnabled  = (this.m_lbxChannelComboBox.GetItemCheckState(i) == CheckState.Checked ? true : false);
                    if (objPoint._bEnabled)
                        objPoint._eIO_TYPE = LORMENEXGenericSettings.VendorIOPointTable._pInstance._dicTable[objPoint._usMain];
                    else
                        objPoint._eIO_TYPE = norlatia.CatalogManager.Profile_401.IO_TYPE.Other;
                }
            }
        }

        public override void SaveValuesFromControl()
        {
            base.SaveValuesFromControl();

            // The old entry is removed first, so the Add replaces any time base already stored for
            // this channel with the radio selection.
            this.m_dicObjectValues[(int)this.m_ucSelectedChannel].Remove(ConfigureItems.TimeBasePWM);
            this.m_dicObjectValues[(int)this.m_ucSelectedChannel].Add(ConfigureItems.TimeBasePWM, this.m_iCurrentTimeBase);
        }

        protected virtual void LoadPresetPeriod()
        {
            ConfigureItems  eKind   = ConfigureItems.Period;
            this.m_pObjectDictionary.GetObject(this.m_dicConfigItems[eKind], (byte)(this.m_ucSelectedChannel+1));
            decimal upPeriod    = this.m_dicObjectValues[(int)this.m_ucSelectedChannel][eKind];

            // The range must match the time base before Value is assigned, because NumericUpDown
            // throws ArgumentOutOfRangeException for a value outside Minimum..Maximum.
            this.SetPreriodRange(this.m_iCurrentTimeBase);
            // A stored 0 or 1 becomes the lowest allowed coefficient: 1 for time bases 0 and 1,
            // and 2 for bases 2 and 3.
            if ((upPeriod == 0)||(upPeriod == 1))
            {
                switch (this.m_iCurrentTimeBase)
                {
                    case 0:
                    case 1:
                        this.m_numCoefficient.Value = 1;
                        break;
                    case 2:
                    case 3:
                        this.m_numCoefficient.Value = 2;
                        break;
                    default:
                        throw new ApplicationException();
                }
            }
            else
            {
                // Any other stored value is used directly and must lie within the current range.
                this.m_numCoefficient.Value = upPeriod;
            }
        }

        protected virtual void SavePresetPeriod()
        {
            ConfigureItems  eKind   = ConfigureItems.Period;
            // The period is replaced only when the channel already has an entry. Otherwise nothing
            // is stored.
            if (this.m_dicObjectValues[(int)this.m_ucSelectedChannel].ContainsKey(eKind))
            {
                this.m_dicObjectValues[(int)this.m_ucSelectedChannel].Remove(eKind);
                this.m_dicObjectValues[(int)this.m_ucSelectedChannel].Add(eKind, this.m_numCoefficient.Value);
            }
        }

        protected void SavePulseMode()
        {
            this.m_dicObjectValues[(int)this.m_ucSelectedChannel].Remove(ConfigureItems.CounterMode);

            int iValue  = 0;
            // No selection is stored as mode 0.
            if (this.m_cmbPulseMode.SelectedValue != null)
                iValue      = (int)this.m_cmbPulseMode.SelectedValue;

            this.m_dicObjectValues[(int)this.m_ucSelectedChannel].Add(ConfigureItems.CounterMode, iValue);
        }
        protected void LoadPulseMode()
        {
            // The stored value is cast to int so it can match the items' int modes.
            this.m_cmbPulseMode.SelectedValue   = (int)this.m_dicObjectValues[(int)this.m_ucSelectedChannel][ConfigureItems.CounterMode];
            // When no item matches, SelectedValue reads back null and the first item, mode 0, is
            // chosen.
            if (this.m_cmbPulseMode.SelectedValue == null)
                this.m_cmbPulseMode.SelectedIndex   = 0;

            SetPulseMode(this.m_cmbPulseMode.SelectedValue);
            this.SetCycleAndFreq();
        }

        protected override void ChannelChanged(object sender, EventArgs e)
        {
            base.ChannelChanged(sender, e);
            // After the base switches channels, the visible group and the cycle text are refreshed
            // for the new channel's mode.
            SetPulseMode(this.m_cmbPulseMode.SelectedValue);
            this.SetCycleAndFreq();
        }

        #region " 各コントロールの対応アイテム設定関数 "
        public override void SetComboBox(ComboBox cmbCombo, ConfigureItems eItemKind)
        {
            if (eItemKind == ConfigureItems.CounterMode)
            {
                this.m_cmbPulseMode    = cmbCombo;

                // The combo must already have a BindingSource as its DataSource. The two modes, 0
                // and 2, are appended to it.
                BindingSource objSrc    = (BindingSource)this.m_cmbPulseMode.DataSource;

                objSrc.Add(new PulseMode(0, LORMENEX_BitCaptions.PLS_DISABLED));
                objSrc.Add(new PulseMode(2, LORMENEX_BitCaptions.PLS_ENABLED));

                // Both handlers run on each selection change: CounterModeChanged from the base,
                // and ModeChanged, which updates the group visibility.
                this.m_cmbPulseMode.SelectedIndexChanged    += new EventHandler(this.CounterModeChanged);
                this.m_cmbPulseMode.SelectedIndexChanged    += new EventHandler(this.ModeChanged);
            }
            else
            {
                // Every other combo is kept in m_dicComboValues under its item kind.
                this.m_dicComboValues.Add(eItemKind, cmbCombo);
            }
        }

        public override ConfigureItems NumToConf(NumericItems eKind)
        {
            // Only Duty, Period and NumPulse have counterparts. Any other kind maps to Unknown.
            switch (eKind)
            {
                case NumericItems.Duty:
                    return ConfigureItems.Duty;
                case NumericItems.Period:
                    return ConfigureItems.Period;
                case NumericItems.NumPulse:
                    return ConfigureItems.NumPulse;
                default:
                    return ConfigureItems.Unknown;
            }
        }

        public override void SetNumericControl(NumericUpDown numUpDown, NumericItems eItemKind)
        {
            switch (eItemKind)
            {
                // The period spinner stays here with its own handler, so cycle and frequency
                // follow each change. Duty and NumPulse go to the base, and any other kind throws.
                case NumericItems.Period:
                    numUpDown.ValueChanged  += new EventHandler(this.PeriodChanged);
                    this.m_numCoefficient    = numUpDown;
                    break;
                case NumericItems.Duty:
                case NumericItems.NumPulse:
                    base.SetNumericControl(numUpDown, eItemKind);
                    break;
                default:
                    throw new ApplicationException();
            }
        }

        public override void SetCheckBox(CheckBox chkCheckBox, CheckBoxItems eItemKind)
        {
            switch (eItemKind)
            {
                // The period-enable check box is not wired to anything. Every other check box goes
                // to the base.
                case CheckBoxItems.PeriodEnabled:
                    break;
                default:
                    base.SetCheckBox(chkCheckBox, eItemKind);
                    break;
            }
        }
        #endregion

        /// <summary>
        /// パルス出力のパルス信号出力モード
        /// </summary>
        public class PulseMode
        {
            private int     m_iMode;
            private string  m_strModeName;

            /// <summary>
            /// パルス信号出力モード
            /// </summary>
            public int Mode
            {
                get {return this.m_iMode;}
            }
            /// <summary>
            /// パルス出力モード名
            /// </summary>
            public string Name
            {
                get {return this.m_strModeName;}
            }

            /// <summary>
            /// Holds a mode number and its display caption, both fixed at construction.
            /// </summary>
            public PulseMode(int iMode, string strName)
            {
                this.m_iMode        = iMode;
                this.m_strModeName  = strName;
            }

        }
    }
}
