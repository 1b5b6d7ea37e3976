/*
 * Base configuration logic for an analog channel group, where a constructor flag picks the input
 * or output direction and the matching IO type and indices. InitChannels builds the per-channel
 * tables on top of the base class and then probes which size modes the unit's IO-point table
 * offers. Load derives each channel's current size mode and enabled state from the IO points
 * before the dialog is shown. Save writes the channel selector's check states back into the IO
 * points of the current mode. The fallback-value field is enabled only while the fallback-mode
 * combo is off index 0, and the only size mode defined is 16-bit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.LORMENEX_Configuration;
using norlatia.ModularConfigHandler;
using norlatia.CatalogManager;

namespace norlatia.GenericIO
{
    /// <summary>
    /// Derived classes still have to supply InitConfigurationItems and NumToConf; this class fills
    /// in the IO-point, size-mode and trigger-bit parts.
    /// </summary>
    public abstract class UniversalAnalog : ModuleConfiguration
    {
        

        public enum Mode
        {
            Integer = 0,
        }

        public enum SizeMode
        {
            _16Bit = 0,
        }

        /// <summary>
        /// True selects the AIN type and index 0x6401 everywhere, false selects AOUT and 0x6411.
        /// </summary>
        protected bool m_bIsInNotOut;
        
        /// <summary>
        /// One list per channel of the size modes whose index key exists in the unit's IO-point
        /// dictionary; allocated in InitChannels.
        /// </summary>
        protected List<SizeMode>[] m_aryAvailableSizeModes;

        /// <summary>
        /// Per-channel size mode in use; it picks which IO-point list EnumerateIOPointsBeforeConfig
        /// reads and EnumerateIOPointsAfterConfig writes.
        /// </summary>
        protected SizeMode[] m_aryCurrentSizeModes;

        /// <summary>
        /// Maps a size mode and direction to its IO-point dictionary key, e.g. _16Bit with
        /// bIsInNotOut false gives 0x6411; GetSizeModeFromIndex is its inverse.
        /// </summary>
        protected static ushort GetIndexForSizeMode(SizeMode eMode, bool bIsInNotOut)
        {
            switch (eMode)
            {
                case SizeMode._16Bit:
                    return (ushort)(bIsInNotOut ? 0x6401 : 0x6411);
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Needs both per-channel arrays allocated first, so it only runs at the end of
        /// InitChannels. GetSizeModeFromIndex throws NotSupportedException if the strategy's main
        /// index is neither 0x6401 nor 0x6411.
        /// </summary>
        private void ProbeModes()
        {
            for (int channel = 0; channel < m_iNumChannels; ++channel)
            {
                if (m_pObjectDictionary._pUnit._dicIO_Points.ContainsKey(GetIndexForSizeMode(SizeMode._16Bit, m_bIsInNotOut)))
                {
                    m_aryAvailableSizeModes[channel].Add(SizeMode._16Bit);
                }
                
                m_aryCurrentSizeModes[channel] = GetSizeModeFromIndex(m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(m_bIsInNotOut ? Profile_401.IO_TYPE.AIN : Profile_401.IO_TYPE.AOUT));
            }
        }

        /// <summary>
        /// The base call adds the combo to m_dicComboValues and throws if that kind is already
        /// registered, so the handler is attached at most once per kind.
        /// </summary>
        public override void SetComboBox(ComboBox cmbCombo, ModularConfigHandler.ConfigureItems eItemKind)
        {
            base.SetComboBox(cmbCombo, eItemKind);
            if (eItemKind == ConfigureItems.FallBack_Mode_Analog)
            {
                cmbCombo.SelectedIndexChanged += new EventHandler(cmbFallBackMode_SelectedIndexChanged);
            }
        }
        /// <summary>
        /// The ContainsKey guards cover dialogs that registered no fallback value or mode control.
        /// The field is enabled only when a non-zero fallback mode is chosen and the selected
        /// channel actually has the integer fallback object.
        /// </summary>
        private void cmbFallBackMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_dicNumericValues.ContainsKey(NumericItems.FallBackValue)
                && m_dicComboValues.ContainsKey(ConfigureItems.FallBack_Mode_Analog))
            {
                m_dicNumericValues[NumericItems.FallBackValue].Enabled =
                    m_dicComboValues[ConfigureItems.FallBack_Mode_Analog].SelectedIndex != 0
                    && m_dicObjectValues[m_ucSelectedChannel].ContainsKey(ConfigureItems.FallBackValue_Integer);
            }
        }
        /// <summary>
        /// Indexes m_dicComboValues directly, so a registered FallBackValue numeric requires the
        /// fallback-mode combo to be registered too, or the lookup throws KeyNotFoundException.
        /// </summary>
        protected override bool NumericItemEnabled(NumericItems eNumericItem)
        {
            if (eNumericItem == NumericItems.FallBackValue)
                return m_dicComboValues[ConfigureItems.FallBack_Mode_Analog].SelectedIndex != 0;

            return base.NumericItemEnabled(eNumericItem);

        }

        /// <summary>
        /// The base call sizes m_dicObjectValues and fills the channel selector; only afterwards
        /// are the size-mode arrays allocated for m_iNumChannels and probed.
        /// </summary>
        protected override void InitChannels()
        {
            base.InitChannels();
            m_aryAvailableSizeModes = new List<SizeMode>[m_iNumChannels];
            for (int i = 0; i < m_aryAvailableSizeModes.GetLength(0); ++i)
            {
                m_aryAvailableSizeModes.SetValue(new List<SizeMode>(), i);
            }
            m_aryCurrentSizeModes = new SizeMode[m_iNumChannels];
            ProbeModes();
        }
        #region EnumerateIO


        /// <summary>
        /// The main index list must exist in the IO-point dictionary, or the indexer throws.
        /// Channels beyond that list's count keep the mode ProbeModes gave them.
        /// </summary>
        protected override void EnumerateIOPointsBeforeConfig()
        {
            Dictionary<ushort, List<IOPoint>> dicIO = m_pObjectDictionary._pUnit._dicIO_Points;

            ushort mainIndex = m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(m_bIsInNotOut ? Profile_401.IO_TYPE.AIN : Profile_401.IO_TYPE.AOUT);
            
            for (byte i = 0; i < m_iNumChannels; ++i)
            {
                List<IOPoint> ioChannel = dicIO[mainIndex];
                if (ioChannel.Count > i)
                {
                    if (ioChannel[i]._bEnabled)
                        m_aryCurrentSizeModes[i] = GetSizeModeFromIndex(mainIndex);
                    else
                    {   // find the only one enabled, or none...
                        // A disabled main point means another size mode may hold the enabled
                        // point, so the channel takes the first available mode whose point is
                        // enabled.
                        ushort usIndex;

                        foreach (SizeMode eSize in m_aryAvailableSizeModes[i])
                        {
                            usIndex = GetIndexForSizeMode(eSize, m_bIsInNotOut);
                            if (dicIO.TryGetValue(usIndex, out ioChannel) && ioChannel[i]._bEnabled)
                            {
                                m_aryCurrentSizeModes[i] = eSize;
                                break;   // if found stop, otherwise leave the old size mode in place
                            }
                        }
                    }
                }
            }

            {
            
                // Mirrors the now-settled mode of each channel into the selector, checking
                // channels whose IO point is enabled.
                for (byte i = 0; i < m_iNumChannels; ++i)
                {
                    ushort usFindMe = GetIndexForSizeMode(m_aryCurrentSizeModes[i], m_bIsInNotOut);
                    List<IOPoint> ioChannel = dicIO[usFindMe];
                    if(ioChannel.Count > i)
                    {
                        if (dicIO[usFindMe][i]._bEnabled)
                        {
                            m_lbxChannelComboBox.SetItemCheckState(i, CheckState.Checked);
                        }
                        else
                        {
                            m_lbxChannelComboBox.SetItemCheckState(i, CheckState.Unchecked);
                        }
                        // A channel whose point is assigned to a static PDO is shown but cannot be
                        // toggled.
                        m_lbxChannelComboBox.SetDisable(i, dicIO[usFindMe][i]._bAssignedToStaticPDO);
                    }

                }
            }
        }
        #endregion
        /// <summary>
        /// Returns a one-element list for the selected channel from the main index list; the base
        /// uses it to check or erase variable assignments.
        /// </summary>
        protected override List<IOPoint> GetIOPointsOfChannel()
        {
            ushort usIndex = m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(m_bIsInNotOut ? Profile_401.IO_TYPE.AIN : Profile_401.IO_TYPE.AOUT);
            List<IOPoint> dicIO = m_pObjectDictionary._pUnit._dicIO_Points[usIndex];
            return new List<IOPoint>() { dicIO[m_ucSelectedChannel] };
        }
        protected override int GetTriggerBit(CheckBoxItems eItem)
        {
            GenericTriggerBits eBit;

            switch (eItem)
            {
                case CheckBoxItems.DeltaNegative:
                    eBit = GenericTriggerBits.DeltaNegative;
                    break;
                case CheckBoxItems.Delta:
                    eBit = GenericTriggerBits.DeltaBoth;
                    break;
                case CheckBoxItems.DeltaPositive:
                    eBit = GenericTriggerBits.DeltaPositive;
                    break;
                case CheckBoxItems.ThresholdH:
                    eBit = GenericTriggerBits.ThresholdH;
                    break;
                case CheckBoxItems.ThresholdL:
                    eBit = GenericTriggerBits.ThresholdL;
                    break;
                default: throw new System.ArgumentException();
            }

            // Turns the enum member's value into a single-bit mask, e.g. a member with value 2
            // gives 1 << 2 = 4; the base tests and sets this bit in the low 16 bits of the Trigger
            // value.
            return 1 << (int)eBit;
        }

        #region EnumerateIOPoints
        /// <summary>
        /// Writes the selector's check states back after the dialog. Of the modes available for a
        /// channel, only the current one can stay enabled and every other one is switched off.
        /// </summary>
        protected override void EnumerateIOPointsAfterConfig()
        {
            Dictionary<ushort, List<IOPoint>> dicIO = m_pObjectDictionary._pUnit._dicIO_Points;

            for (byte i = 0; i < m_iNumChannels; ++i)
            {
                SizeMode eDesired = m_aryCurrentSizeModes[i];

                foreach (SizeMode eSize in m_aryAvailableSizeModes[i])
                {
                    ushort usIndex = GetIndexForSizeMode(eDesired, m_bIsInNotOut);
                    List<IOPoint> ioChannel = dicIO[usIndex];

                    // Only the current mode takes the selector's check state, and only if its list
                    // has an entry for this channel.
                    if (eSize == eDesired)
                    {
                        if (ioChannel.Count > i)
                        {
                            ioChannel[i]._bEnabled = (m_lbxChannelComboBox.GetItemCheckState(i) == CheckState.Checked);
                        }
                    }
                    else
                    {
                        // Each other available mode has its point for this channel disabled, when
                        // that list is long enough.
                        ushort usIndex1 = GetIndexForSizeMode(eSize, m_bIsInNotOut);
                        if (dicIO[usIndex1].Count > i)
                        {
                            dicIO[usIndex1][i]._bEnabled = false;
                        }
                    }
                   
                }
            }
        }
        #endregion
        /// <summary>
        /// Both direction indices map to _16Bit; any other index throws NotSupportedException.
        /// </summary>
        protected static SizeMode GetSizeModeFromIndex(ushort usIndex)
        {
            switch (usIndex)
            {
                case 0x6401: case 0x6411:
                    return SizeMode._16Bit;
                default: throw new NotSupportedException();
            }
        }
        #region Konstruktor
        /// <summary>
        /// The base constructor runs first and calls InitConfigurationItems, so that override runs
        /// before m_bIsInNotOut and m_iNumChannels are set here. Both must be set before Load calls
        /// InitChannels.
        /// </summary>
        public UniversalAnalog(ConfigurationData pObjects, ChannelSelector lsbBox, bool bIsInOrNot)
            : base(pObjects, lsbBox)
        {
            m_bIsInNotOut = bIsInOrNot;
            m_iNumChannels = m_pObjectDictionary._pUnit._pStrategy.GetChannelNumbersOfIOType(m_bIsInNotOut ? Profile_401.IO_TYPE.AIN : Profile_401.IO_TYPE.AOUT);
        }
        #endregion
    }
}
