/*
 * Holds the per-channel configuration flags for one digital input or output block and moves them
 * between the object dictionary of a ConfigurationData and editable InOutSetting objects. The
 * constructor picks DIN or DOUT and fills a table of object indices for each configuration item
 * and size mode. LoadValueToBitArray finds, for each item, the first size mode whose index exists
 * and records that choice. It then grows the channel list to the reported size and copies each bit
 * in. SaveValue walks the recorded choices and writes back only channels whose value is not null.
 * The remaining properties read state from the unit's IO points and strategy, keyed by the main
 * index of this block's IO type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using norlatia.CatalogManager;


namespace norlatia.GenericIO
{

  /// <summary>
    /// Hier kann man abfragen, ob der Parameter im PDO-Mapping vorhanden ist.
    /// Ausserdem kann man hier (fuer sich) Variable-Deaktiviert-Markierungen vornehmen.
    /// </summary>
    public class GenericDigital
    {
        /// <summary>
        /// For each configuration item, the object index to use for each size mode.
        /// InitConfigurationItems fills it with only the items of this block's direction.
        /// </summary>
        Dictionary<DigitalConfItems, SortedList<SizeModes, UInt16>> m_dicItemDictionary = new Dictionary<DigitalConfItems, SortedList<SizeModes, UInt16>>();
        /// <summary>
        /// Size mode chosen per item by LoadValueToBitArray. SaveValue writes only the items
        /// present here, so before a load it writes nothing.
        /// </summary>
        Dictionary<DigitalConfItems, SizeModes> m_dicItemAndSizeMode = new Dictionary<DigitalConfItems, SizeModes>();
        Dictionary<DigitalConfItems, BitArray> m_dicConfiguredValues = new Dictionary<DigitalConfItems, BitArray>();
        /// <summary>
        /// One entry per channel, where list position i is the bit number i passed to
        /// GetDigitalSettingBit and SetDigitalSettingBit. LoadValueToBitArray grows the list and
        /// nothing shrinks it.
        /// </summary>
        List<InOutSetting> m_lstInOutSettings = new List<InOutSetting>();

        internal Dictionary<DigitalConfItems, SizeModes> _dicItemAndSizeMode
        {
            get { return m_dicItemAndSizeMode; }
        }

        public List<InOutSetting> _lstInOutSettings
        {
            get { return m_lstInOutSettings; }
        }

        protected ConfigurationData m_pObjectDictionary;

        /// <summary>
        /// True as soon as any IO point under this IO type's main index has
        /// _bIsVarAffectedInDisabling set; false if none has it.
        /// </summary>
        public bool _bIsVarAssigned
        {
            get
            {
                ushort usIOIdx = m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(m_eIOType);
                foreach (IOPoint iop in m_pObjectDictionary._pUnit._dicIO_Points[usIOIdx])
                {
                    if (iop._bIsVarAffectedInDisabling)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same scan as _bIsVarAssigned, but over _bAssignedToStaticPDO.
        /// </summary>
        public bool _bMappedToStaticPDO
        {
            get
            {
                ushort usIOIdx = m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(m_eIOType);
                foreach (IOPoint iop in m_pObjectDictionary._pUnit._dicIO_Points[usIOIdx])
                {
                    if (iop._bAssignedToStaticPDO)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returned from the first IO point of this IO type only; the other points under the same
        /// main index are not consulted.
        /// </summary>
        public List<int> _lstSharingModules
        {
            get
            {
                ushort usIOIdx = m_pObjectDictionary._pUnit._pStrategy.GetMainIdxForIOtype(m_eIOType);
                return m_pObjectDictionary._pUnit._dicIO_Points[usIOIdx][0]._lstSharingModules;
            }
        }

        /// <summary>
        /// Reads and writes go straight to the unit's strategy, keyed by this block's IO type; no
        /// value is kept in this class.
        /// </summary>
        public DigitalEnabled _bEnabled
        {
            get { return m_pObjectDictionary._pUnit._pStrategy.GetEnabledState(m_eIOType); }
            set { m_pObjectDictionary._pUnit._pStrategy.SetEnabledState(m_eIOType, value); }
        }

        Profile_401.IO_TYPE m_eIOType;

        /// <summary>
        /// The one dicSizeModes list is reused as a template. Each Add passes a new SortedList
        /// built from it, so overwriting its three values for the next item leaves earlier entries
        /// untouched. Example: PolarityIn ends up mapping 8 bit to 0x6002, 16 bit to 0x6102 and 32
        /// bit to 0x6122.
        /// </summary>
        protected void InitConfigurationItems()
        {
            SortedList<SizeModes, UInt16> dicSizeModes = new SortedList<SizeModes, UInt16>();
            dicSizeModes.Add(SizeModes._32bit, 0);
            dicSizeModes.Add(SizeModes._16bit, 0);
            dicSizeModes.Add(SizeModes._8bit, 0);
            // Inputs get five items and outputs four. Items of the other direction get no entry,
            // so later loops never touch them.
            if (m_eIOType == Profile_401.IO_TYPE.DIN)
            {
                dicSizeModes[SizeModes._8bit] = 0x6002;
                dicSizeModes[SizeModes._16bit] = 0x6102;
                dicSizeModes[SizeModes._32bit] = 0x6122;
                m_dicItemDictionary.Add(DigitalConfItems.PolarityIn, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6003;
                dicSizeModes[SizeModes._16bit] = 0x6103;
                dicSizeModes[SizeModes._32bit] = 0x6123;
                m_dicItemDictionary.Add(DigitalConfItems.FilterConstant, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6006;
                dicSizeModes[SizeModes._16bit] = 0x6106;
                dicSizeModes[SizeModes._32bit] = 0x6126;
                m_dicItemDictionary.Add(DigitalConfItems.IntrAny, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6007;
                dicSizeModes[SizeModes._16bit] = 0x6107;
                dicSizeModes[SizeModes._32bit] = 0x6127;
                m_dicItemDictionary.Add(DigitalConfItems.IntrLowHigh, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6008;
                dicSizeModes[SizeModes._16bit] = 0x6108;
                dicSizeModes[SizeModes._32bit] = 0x6128;
                m_dicItemDictionary.Add(DigitalConfItems.IntrHighLow, new SortedList<SizeModes, UInt16>(dicSizeModes));
            }
            else
            {
                dicSizeModes[SizeModes._8bit] = 0x6202;
                dicSizeModes[SizeModes._16bit] = 0x6302;
                dicSizeModes[SizeModes._32bit] = 0x6322;
                m_dicItemDictionary.Add(DigitalConfItems.PolarityOut, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6206;
                dicSizeModes[SizeModes._16bit] = 0x6306;
                dicSizeModes[SizeModes._32bit] = 0x6326;
                m_dicItemDictionary.Add(DigitalConfItems.ErrorMode, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6207;
                dicSizeModes[SizeModes._16bit] = 0x6307;
                dicSizeModes[SizeModes._32bit] = 0x6327;
                m_dicItemDictionary.Add(DigitalConfItems.ErrorValue, new SortedList<SizeModes, UInt16>(dicSizeModes));
                dicSizeModes[SizeModes._8bit] = 0x6208;
                dicSizeModes[SizeModes._16bit] = 0x6308;
                dicSizeModes[SizeModes._32bit] = 0x6328;
                m_dicItemDictionary.Add(DigitalConfItems.FilterMask, new SortedList<SizeModes, UInt16>(dicSizeModes));
            }
        }

        /// <summary>
        /// Configuration flags for one channel. All nine items of both directions are keyed up
        /// front with null, so the indexers in the properties, SaveValue and LoadValueToBitArray
        /// always find their key. Null means no value was loaded or set, and SaveValue skips it.
        /// </summary>
        public class InOutSetting
        {
            internal Dictionary<DigitalConfItems, System.Boolean?> _dicConfValues
            {
                get { return m_dicConfValues; }
            }

            int m_iPosition;
            internal Dictionary<DigitalConfItems, System.Boolean?> m_dicConfValues = new Dictionary<DigitalConfItems, System.Boolean?>();
            /// <summary>
            /// The position is 1-based as assigned by LoadValueToBitArray, one more than the
            /// channel's list index.
            /// </summary>
            internal InOutSetting(int iPosition)
            {
                m_iPosition = iPosition;
                m_dicConfValues.Add(DigitalConfItems.PolarityIn, null);
                m_dicConfValues.Add(DigitalConfItems.FilterConstant, null);
                m_dicConfValues.Add(DigitalConfItems.IntrAny, null);
                m_dicConfValues.Add(DigitalConfItems.IntrLowHigh, null);
                m_dicConfValues.Add(DigitalConfItems.IntrHighLow, null);
                m_dicConfValues.Add(DigitalConfItems.PolarityOut, null);
                m_dicConfValues.Add(DigitalConfItems.ErrorMode, null);
                m_dicConfValues.Add(DigitalConfItems.ErrorValue, null);
                m_dicConfValues.Add(DigitalConfItems.FilterMask, null);
            }

            public int Position
            {
                get { return m_iPosition; }
            }

            public Boolean? PolarityIn
            {
                set { m_dicConfValues[DigitalConfItems.PolarityIn] = value; }
                get { return m_dicConfValues[DigitalConfItems.PolarityIn]; }
            }

            public Boolean? FilterConstant
            {
                set { m_dicConfValues[DigitalConfItems.FilterConstant] = value; }
                get { return m_dicConfValues[DigitalConfItems.FilterConstant]; }
            }

            public Boolean? IntrAny
            {
                set { m_dicConfValues[DigitalConfItems.IntrAny] = value; }
                get { return m_dicConfValues[DigitalConfItems.IntrAny]; }
            }

            public Boolean? IntrLowHigh
            {
                set { m_dicConfValues[DigitalConfItems.IntrLowHigh] = value; }
                get { return m_dicConfValues[DigitalConfItems.IntrLowHigh]; }
            }

            public Boolean? IntrHighLow
            {
                set { m_dicConfValues[DigitalConfItems.IntrHighLow] = value; }
                get { return m_dicConfValues[DigitalConfItems.IntrHighLow]; }
            }

            public Boolean? PolarityOut
            {
                set { m_dicConfValues[DigitalConfItems.PolarityOut] = value; }
                get { return m_dicConfValues[DigitalConfItems.PolarityOut]; }
            }

            public Boolean? ErrorMode
            {
                set { m_dicConfValues[DigitalConfItems.ErrorMode] = value; }
                get { return m_dicConfValues[DigitalConfItems.ErrorMode]; }
            }

            public Boolean? ErrorValue
            {
                set { m_dicConfValues[DigitalConfItems.ErrorValue] = value; }
                get { return m_dicConfValues[DigitalConfItems.ErrorValue]; }
            }

            public Boolean? FilterMask
            {
                set { m_dicConfValues[DigitalConfItems.FilterMask] = value; }
                get { return m_dicConfValues[DigitalConfItems.FilterMask]; }
            }
        }

        /// <summary>
        /// m_eIOType must be set before InitConfigurationItems, which branches on it.
        /// </summary>
        public GenericDigital(ConfigurationData pObjects, bool bIsInput)
        {
            m_eIOType = bIsInput ? Profile_401.IO_TYPE.DIN : Profile_401.IO_TYPE.DOUT;
            m_pObjectDictionary = pObjects;
            InitConfigurationItems();
        }

        /// <summary>
        /// Requires LoadValueToBitArray first. Example: FilterMask recorded as 8 bit, with channels
        /// 0 and 2 set and channel 1 null, calls SetDigitalSettingBit for index 0x6208 with
        /// channels 0 and 2 only.
        /// </summary>
        public void SaveValue()
        {
            UInt16 usIndex;

            foreach (KeyValuePair<DigitalConfItems, SizeModes> kvp in m_dicItemAndSizeMode)
            {
                usIndex = m_dicItemDictionary[kvp.Key][kvp.Value];
                for (int i = 0; i < m_lstInOutSettings.Count; i++)
                {
                    // Skipping a null leaves whatever the object dictionary already holds for that
                    // channel.
                    if (m_lstInOutSettings[i]._dicConfValues[kvp.Key] != null)
                    {
                        m_pObjectDictionary.SetDigitalSettingBit(usIndex, i, kvp.Value, m_lstInOutSettings[i]._dicConfValues[kvp.Key].Value);
                    }
                }
            }
        }

        /// <summary>
        /// Call once per instance, because m_dicItemAndSizeMode.Add throws on a key already
        /// recorded by an earlier call.
        /// </summary>
        public void LoadValueToBitArray()
        {
            int iSize, iLoops, iOffset;
            UInt16 usIndex;

            foreach (KeyValuePair<DigitalConfItems, SortedList<SizeModes, UInt16>> kvpItems in m_dicItemDictionary)
            {
                // The SortedList yields size modes in ascending SizeModes key order. The first
                // mode whose index exists wins, and the break below skips the rest.
                foreach (KeyValuePair<SizeModes, UInt16> kvpMode in kvpItems.Value)
                {
                    usIndex = kvpMode.Value;
                    if (m_pObjectDictionary.HasMainIndex(usIndex))
                    {
                        m_dicItemAndSizeMode.Add(kvpItems.Key, kvpMode.Key);
                        
                            // iSize, taken from GetInfo, sets how many channels are read for this
                            // item.
                            iSize = m_pObjectDictionary.GetInfo(usIndex, kvpMode.Key, m_eIOType);

                            // Grows the list to iSize, numbering new channels from the current
                            // count plus one. With 8 existing and iSize 16, positions 9 to 16 are
                            // added. A smaller iSize adds nothing.
                            if (m_lstInOutSettings.Count < iSize)
                            {
                                iLoops = iSize - m_lstInOutSettings.Count;
                                iOffset = m_lstInOutSettings.Count + 1;
                                for (int j = 0; j < iLoops; j++)
                                {
                                    m_lstInOutSettings.Add(new InOutSetting(j + iOffset));
                                }
                            }
                            // Only the first iSize channels receive this item. Channels beyond
                            // that keep their earlier value, which is null unless set.
                            for (int j = 0; j < iSize; j++)
                            {
                                m_lstInOutSettings[j]._dicConfValues[kvpItems.Key] = m_pObjectDictionary.GetDigitalSettingBit(usIndex, j, kvpMode.Key);
                            }
                        break;
                    }
                }
            }
        }
    }


}
