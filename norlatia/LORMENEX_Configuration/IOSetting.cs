/*
 * Moves the I/O configuration of a unit with 12 inputs and 8 outputs between an object dictionary
 * and in-memory OutputSetting and InputSetting objects, and ties each I/O group's enabled flag to
 * a check box. Load first copies the enabled flags of the input and output point groups into the
 * two check boxes. It then unpacks per-channel bits from dictionary entries into fresh setting
 * objects. Save packs the settings back into bit masks and writes them, then copies the check box
 * states back to the point groups. Checking either box notifies the StandardIOWarner given to
 * SetStandardIOWarner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComSystem.IODriver.Library;
using norlatia;
using norlatia.ModularConfigHandler;
using norlatia.CatalogManager;

namespace norlatia.LORMENEX_Configuration
{
    /// <summary>
    /// Pairs each fall back option with its display string; ToString returns that string.
    /// </summary>
    internal class FallBackOptionNames {
        private string m_strName;
        private OutputSetting.FallBackOptions m_eValue;

        /// <summary>
        /// Builds a new array on each call, in the order Disabled, Off, On.
        /// </summary>
        internal static FallBackOptionNames[] GetFallBackOptionNames() {
            FallBackOptionNames[] aryOptions =
                {
                    new FallBackOptionNames(OutputSetting.FallBackOptions.Disabled, ModuleGUI.FALLBACK_DISABLED),
                    new FallBackOptionNames(OutputSetting.FallBackOptions.Off, ModuleGUI.FALLBACK_0),
                    new FallBackOptionNames(OutputSetting.FallBackOptions.On, ModuleGUI.FALLBACK_1)
                };
            return aryOptions;
        }

        public string _strName {
            get {
                return m_strName;
            }
        }

        public OutputSetting.FallBackOptions _eValue {
            get {
                return m_eValue;
            }
        }

        public override string ToString() {
            return m_strName;
        }

        /// <summary>
        /// Private, so instances come only from GetFallBackOptionNames.
        /// </summary>
        private FallBackOptionNames(OutputSetting.FallBackOptions eValue, string strName) {
            m_strName = strName;
            m_eValue = eValue;
        }
    }

    /// <summary>
    /// Pairs each input filtering option with its display string, built the same way as
    /// FallBackOptionNames.
    /// </summary>
    internal class FilteringOptionNames {
        private string m_strName;
        private InputSetting.FilteringOptions m_eValue;

        internal static FilteringOptionNames[] GetFilteringOptionNames() {
            FilteringOptionNames[] aryOptions =
                {
                    new FilteringOptionNames(InputSetting.FilteringOptions.No_Filter, ModuleGUI.FILTER_NONE),
                    new FilteringOptionNames(InputSetting.FilteringOptions.Mode_3ms, ModuleGUI.FILTER_3),
                    new FilteringOptionNames(InputSetting.FilteringOptions.Mode_12ms, ModuleGUI.FILTER_12)
                };
            return aryOptions;
        }


        public override string ToString() {
            return m_strName;
        }

        public string _strName {
            get {
                return m_strName;
            }
        }

        public InputSetting.FilteringOptions _eValue {
            get {
                return m_eValue;
            }
        }

        private FilteringOptionNames(InputSetting.FilteringOptions eValue, string strName) {
            m_strName = strName;
            m_eValue = eValue;
        }
    }

    /// <summary>
    /// Holds one output channel's number, invert and masked flags, and its three-state fall back
    /// option.
    /// </summary>
    public class OutputSetting {
        private byte m_ucNo;
        private bool m_bMasked;
        private bool m_bInvert;

        private FallBackOptions m_eFallBack;

        /// <summary>
        /// SetFallBack, GetFallBackMode and GetFallBackValue handle only the three single values; a
        /// combined value such as 3 reaches their default branch and throws.
        /// </summary>
        [Flags]
        public enum FallBackOptions {
            Disabled = 0,
            Off = 1,
            On = 2
        }

        public byte _ucNo {
            get {
                return m_ucNo;
            }
            set {
                this.m_ucNo = value;
            }
        }

        public bool _bMasked {
            get {
                return m_bMasked;
            }
            set {
                this.m_bMasked = value;
            }
        }

        public bool _bInvert {
            get {
                return m_bInvert;
            }
            set {
                this.m_bInvert = value;
            }
        }

        public FallBackOptions _eFallBack {
            get {
                return m_eFallBack;
            }
            set {
                this.m_eFallBack = value;
            }
        }


        /// <summary>
        /// Sets the fall back mode given two booleans
        /// </summary>
        /// <param name="bMode">false = Disabled, true = enabled</param>
        /// <param name="bValue">false = fall back off, true = fall back on</param>
        public void SetFallBack(bool bMode, bool bValue) {
            // A false mode gives Disabled whatever bValue is; for example (false, true) gives
            // Disabled and (true, false) gives Off.
            if (!bMode) {
                m_eFallBack = FallBackOptions.Disabled;
            } else {
                if (bValue) {
                    m_eFallBack = FallBackOptions.On;
                } else {
                    m_eFallBack = FallBackOptions.Off;
                }
            }
        }

        /// <summary>
        /// This is the mode bit written to the dictionary: true for both Off and On.
        /// </summary>
        public bool GetFallBackMode() {
            switch (m_eFallBack) {
                case FallBackOptions.Disabled:
                    return false;
                case FallBackOptions.Off:
                case FallBackOptions.On:
                    return true;
                default:
                    throw new System.ApplicationException();
            }
        }

        /// <summary>
        /// This is the value bit: true only for On, so Off saves as mode 1 and value 0 and loads
        /// back as Off.
        /// </summary>
        public bool GetFallBackValue() {
            switch (m_eFallBack) {
                case FallBackOptions.Disabled:
                case FallBackOptions.Off:
                    return false;
                case FallBackOptions.On:
                    return true;
                default:
                    throw new System.ApplicationException();
            }
        }
    }

    /// <summary>
    /// Holds one input channel's number, invert and masked flags, and its filter option.
    /// </summary>
    public class InputSetting {
        private byte m_ucNo;
        private bool m_bMasked;
        private bool m_bInvert;
        private FilteringOptions m_eFiltering;


        [Flags]
        public enum FilteringOptions {
            No_Filter = 0,
            Mode_3ms = 1,
            Mode_12ms = 2
        }

        public byte _ucNo {
            get {
                return m_ucNo;
            }
            set {
                this.m_ucNo = value;
            }
        }

        public bool _bMasked {
            get {
                return m_bMasked;
            }
            set {
                this.m_bMasked = value;
            }
        }

        public bool _bInvert {
            get {
                return m_bInvert;
            }
            set {
                this.m_bInvert = value;
            }
        }

        public FilteringOptions _eFiltering {
            get {
                return m_eFiltering;
            }
            set {
                this.m_eFiltering = value;
            }
        }
    }

    /// <summary>
    /// Connects the setting arrays and the two check boxes to the ConfigurationData, which acts as
    /// the object dictionary.
    /// </summary>
    internal class IOSetting : ModularConfigHandler.ILoadAndSave,IStandardIOWarner {
        public const Int32 NUM_INPUT = 12;
        public const Int32 NUM_OUTPUT = 8;

        /// <summary>
        /// Keys into m_dicIO_Points; only the first point under each key has its enabled flag
        /// synced with a check box.
        /// </summary>
        private const UInt16 m_usInputObjectIdx = 0x6100;
        private const UInt16 m_usOutputObjectIdx = 0x6200;

        private StandardIOWarner m_pStandardIO;
        public void SetStandardIOWarner(StandardIOWarner pStandardIO) {
            m_pStandardIO = pStandardIO;
        }

        protected norlatia.CatalogManager.ConfigurationData m_pObjectDictionary;
        private Dictionary<UInt16, List<IOPoint>> m_dicIO_Points;
        private CheckBox m_chkCheckBox_In;
        private CheckBox m_chkCheckBox_Out;

        /// <summary>
        /// The elements start null and are created by LoadValues; SaveToObjectDictionary reads
        /// every element, so Load must run before Save unless the arrays are replaced.
        /// </summary>
        private OutputSetting[] m_aryOutSettings = new OutputSetting[NUM_OUTPUT];
        private InputSetting[] m_aryInSettings = new InputSetting[NUM_INPUT];

        public bool _bInEnabled {
            get {
                return m_chkCheckBox_In.Checked;
            }
        }
        public bool _bOutEnabled {
            get {
                return m_chkCheckBox_Out.Checked;
            }
        }

        /// <summary>
        /// Save reads NUM_OUTPUT entries, so a replacement array needs at least 8 elements; the
        /// input array needs at least 12.
        /// </summary>
        public OutputSetting[] _aryOutSettings {
            get {
                return m_aryOutSettings;
            }
            set {
                m_aryOutSettings = value;
            }
        }

        public InputSetting[] _aryInSettings {
            get {
                return m_aryInSettings;
            }
            set {
                m_aryInSettings = value;
            }
        }

        /// <summary>
        /// m_pStandardIO stays null until SetStandardIOWarner is called, and a box becoming checked
        /// before then fails in IO_EnableStateChanged.
        /// </summary>
        public IOSetting(CatalogManager.ConfigurationData pConfData, CheckBox chkIn, CheckBox chkOut) {
            this.m_chkCheckBox_In = chkIn;
            this.m_chkCheckBox_Out = chkOut;
            this.m_pObjectDictionary = pConfData;

            this.m_dicIO_Points = pConfData._pUnit._dicIO_Points;
            m_chkCheckBox_In.CheckedChanged += IO_EnableStateChanged;
            m_chkCheckBox_Out.CheckedChanged += IO_EnableStateChanged;
        }

        /// <summary>
        /// Only a change to checked notifies the warner, passing the box as the control; unchecking
        /// does nothing here.
        /// </summary>
        private void IO_EnableStateChanged(object sender, EventArgs e) {
            if (((CheckBox)sender).Checked) {
                m_pStandardIO.Enabled(this, (Control)sender);
            }
        }

        /// <summary>
        /// Each mask object is read at subindex 1, and bit x of its value belongs to channel x.
        /// </summary>
        protected void LoadValues() {
            ObjectData m_poselInvertMask = m_pObjectDictionary.GetObject(0x6102, 0x01);
            ObjectData m_poselMaskMask = m_pObjectDictionary.GetObject(0x6103, 0x01);
            ObjectData m_posetInvert = m_pObjectDictionary.GetObject(0x6302, 0x01);
            ObjectData m_posetFallBackMask = m_pObjectDictionary.GetObject(0x6308, 0x01);
            ObjectData m_posetModeBitMask = m_pObjectDictionary.GetObject(0x6306, 0x01);
            ObjectData m_posetValueBitMask = m_pObjectDictionary.GetObject(0x6307, 0x01);
            for (int x = 0; x < NUM_OUTPUT; x++) {
                m_aryOutSettings[x] = new OutputSetting();
                m_aryOutSettings[x]._ucNo = (Byte)x;
                // For example, an invert value of 0x05 marks outputs 0 and 2 as inverted; outputs
                // read only bits 0 to 7.
                m_aryOutSettings[x]._bInvert = (((UInt16)m_posetInvert.m_lCurrentValue & ((UInt16)1 << x)) != 0x00);
                // The mode bit comes from 0x6306 and the value bit from 0x6307; mode set with
                // value clear gives Off.
                m_aryOutSettings[x].SetFallBack(
                    ((UInt16)m_posetModeBitMask.m_lCurrentValue & ((UInt16)1 << x)) != 0x00,
                    ((UInt16)m_posetValueBitMask.m_lCurrentValue & ((UInt16)1 << x)) != 0x00);
                // The output masked flag comes from 0x6308, not from the mode mask.
                m_aryOutSettings[x]._bMasked = (((UInt16)m_posetFallBackMask.m_lCurrentValue & ((UInt16)1 << x)) != 0x00);
            }
            for (int x = 0; x < NUM_INPUT; x++) {
                m_aryInSettings[x] = new InputSetting();
                m_aryInSettings[x]._ucNo = (Byte)x;
                // Input invert and mask bits come from 0x6102 and 0x6103, bits 0 to 11.
                m_aryInSettings[x]._bInvert = (((UInt16)m_poselInvertMask.m_lCurrentValue & ((UInt16)1 << x)) != 0x00);
                m_aryInSettings[x]._bMasked = (((UInt16)m_poselMaskMask.m_lCurrentValue & ((UInt16)1 << x)) != 0x00);
                // Each input has its own filter entry at 0x2000, subindex x + 1, so input 0 uses
                // subindex 1 and input 11 uses subindex 12.
                ObjectData m_poFilteringInput = m_pObjectDictionary.GetObject(0x2000, (Byte)(x + 1));
                // The raw value is cast to the enum without a range check; a value outside 0 to 2
                // is kept as it is.
                m_aryInSettings[x]._eFiltering = (InputSetting.FilteringOptions)m_poFilteringInput.m_lCurrentValue;
            }
        }

        /// <summary>
        /// Reverses LoadValues: it rebuilds each mask one bit per channel and writes to the same
        /// indices and subindexes.
        /// </summary>
        protected void SaveToObjectDictionary() {
            UInt16 usOutputInvertMask = 0;
            UInt16 usInputInvertMask = 0;
            UInt16 usFallBackModeBitMask = 0;
            UInt16 usFallBackValueBitMask = 0;
            UInt16 usFallBackMask = 0;
            UInt16 usMaskMask = 0;

            for (int x = 0; x < NUM_OUTPUT; x++) {
                // For example, outputs 0 and 2 inverted give 1 | (1 << 2) = 0x05.
                usOutputInvertMask |= (UInt16)((m_aryOutSettings[x]._bInvert ? 1 : 0) << x);
                // Every output's fall back must be one of the three defined values, or
                // GetFallBackMode throws before anything else is written.
                usFallBackModeBitMask |= (UInt16)((m_aryOutSettings[x].GetFallBackMode() ? 1 : 0) << x);
                usFallBackValueBitMask |= (UInt16)((m_aryOutSettings[x].GetFallBackValue() ? 1 : 0) << x);
                usFallBackMask |= (UInt16)((m_aryOutSettings[x]._bMasked ? 1 : 0) << x);
            }
            for (int x = 0; x < NUM_INPUT; x++) {
                usInputInvertMask |= (UInt16)((m_aryInSettings[x]._bInvert ? 1 : 0) << x);
                usMaskMask |= (UInt16)((m_aryInSettings[x]._bMasked ? 1 : 0) << x);
                // Filter entries are written inside the loop, one per input, while the masks are
                // written only after both loops finish.
                m_pObjectDictionary.SetObject(0x2000, (Byte)(x + 1), (Decimal)m_aryInSettings[x]._eFiltering);
            }


            m_pObjectDictionary.SetObject(0x6302, 0x01, usOutputInvertMask);
            m_pObjectDictionary.SetObject(0x6306, 0x01, usFallBackModeBitMask);
            m_pObjectDictionary.SetObject(0x6307, 0x01, usFallBackValueBitMask);
            m_pObjectDictionary.SetObject(0x6308, 0x01, usFallBackMask);
            m_pObjectDictionary.SetObject(0x6102, 0x01, usInputInvertMask);
            m_pObjectDictionary.SetObject(0x6103, 0x01, usMaskMask);
        }

        /// <summary>
        /// Looks up the first point under each key, which throws if a key or its list entry is
        /// missing; setting Checked to true can raise CheckedChanged and notify the warner.
        /// </summary>
        protected void EnumerateIOPointsBeforeConfig() {
            m_chkCheckBox_In.Checked = m_dicIO_Points[m_usInputObjectIdx][0]._bEnabled;
            m_chkCheckBox_Out.Checked = m_dicIO_Points[m_usOutputObjectIdx][0]._bEnabled;
        }

        /// <summary>
        /// Reverses EnumerateIOPointsBeforeConfig by writing the check box states back to the same
        /// first points.
        /// </summary>
        protected void EnumerateIOPointsAfterConfig() {
            m_dicIO_Points[m_usInputObjectIdx][0]._bEnabled = m_chkCheckBox_In.Checked;
            m_dicIO_Points[m_usOutputObjectIdx][0]._bEnabled = m_chkCheckBox_Out.Checked;
        }

        /// <summary>
        /// The check boxes are set before the channel values are read.
        /// </summary>
        internal override void Load() {
            EnumerateIOPointsBeforeConfig();
            LoadValues();
        }
        /// <summary>
        /// Dictionary values are written before the enabled flags are copied back.
        /// </summary>
        internal override void Save() {
            SaveToObjectDictionary();
            EnumerateIOPointsAfterConfig();
        }
    }
}
