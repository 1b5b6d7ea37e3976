/*
 * Binds one module's per-channel configuration objects to WinForms controls and moves values
 * between the controls, an in-memory cache and the object dictionary. Derived classes register
 * controls through SetNumericControl, SetCheckBox and SetComboBox and say which object index each
 * item uses. Load builds the per-channel cache, reads current values from the dictionary, lets the
 * subclass inspect IO points, and fills the controls for the selected channel. Switching channels
 * saves the controls into the old channel's cache before loading the new one. Save flushes the
 * controls and writes every cached value back. A channel supports an item exactly when its cache
 * has that key, and missing keys disable the matching controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using norlatia.CatalogManager;
using norlatia.ModularConfigHandler;

namespace norlatia.LORMENEX_Configuration
{
    /// <summary>
    /// Channel i in the caches and controls is addressed as subindex i + 1 when reading or writing
    /// the object dictionary.
    /// </summary>
    public abstract class ModuleConfiguration : ILoadAndSave
    {
        #region Data

        #region Configuration Items
        /// <summary>
        /// array, die für jeden Kanal die jeweiligen Objekte speichert
        /// </summary>
        protected Dictionary<ConfigureItems, decimal>[] m_dicObjectValues;
        /// <summary>
        /// Maps each configuration item to the object index passed to GetObject, SetObject and
        /// HasObject; every key in the channel caches must also appear here.
        /// </summary>
        protected Dictionary<ConfigureItems, ushort> m_dicConfigItems = new Dictionary<ConfigureItems,ushort>();
        /// <summary>
        /// Registered controls by item kind; each kind may be added only once, because
        /// Dictionary.Add throws on a duplicate.
        /// </summary>
        protected Dictionary<NumericItems, NumericUpDown> m_dicNumericValues = new Dictionary<NumericItems, NumericUpDown>();
        protected Dictionary<CheckBoxItems, CheckBox> m_dicTriggerValues = new Dictionary<CheckBoxItems, CheckBox>();
        /// <summary>
        /// Reverse lookup from checkbox to kind, filled only for the five delta and threshold kinds
        /// that gate a numeric field.
        /// </summary>
        protected Dictionary<CheckBox, CheckBoxItems> m_dicTriggerKeys = new Dictionary<CheckBox,CheckBoxItems>();
        protected Dictionary<ConfigureItems, ComboBox> m_dicComboValues = new Dictionary<ConfigureItems, ComboBox>();
        /// <summary>
        /// Src-Datei mit allen Informationen
        /// </summary>
        protected ConfigurationData m_pObjectDictionary;
        /// <summary>
        /// Zero-based index of the channel whose values the controls currently show.
        /// </summary>
        protected byte m_ucSelectedChannel=0;
        protected ChannelSelector m_lbxChannelComboBox;
        /// <summary>
        /// Set only while LoadValues fills the controls and cleared in its finally block, even when
        /// a load step throws.
        /// </summary>
        protected bool m_bLoading;
        /// <summary>
        /// Must be set by the derived class before Load, since InitChannels sizes every per-channel
        /// array from it.
        /// </summary>
        protected int m_iNumChannels;

        #endregion

        #region Parametrisierter Konstruktor
        /// <summary>
        /// InitConfigurationItems is a virtual call made from the constructor, so the derived
        /// override runs before the derived constructor body.
        /// </summary>
        public ModuleConfiguration(ConfigurationData pObjects, ChannelSelector lbxChannel)
        {
            lbxChannel.SetModuleConfiguration(this);
            m_lbxChannelComboBox = lbxChannel;
            m_pObjectDictionary = pObjects;
            InitConfigurationItems();
        }
        #endregion

        #endregion

        #region Abstrakte Methoden
        #region GetTriggerBit
        protected abstract int GetTriggerBit(CheckBoxItems eItem);
        #endregion
        #region EnumerateIOPointsBeforeConfig
        protected abstract void EnumerateIOPointsBeforeConfig();
        #endregion
        #region EnumerateIOPoints
        protected abstract void EnumerateIOPointsAfterConfig();
        #endregion
        #region InitConfigurationItems
        protected abstract void InitConfigurationItems();
        #endregion
        #region NumToConf
        public abstract ConfigureItems NumToConf(NumericItems eKind);
        #endregion
        #region GetIOPointsOfChannel
        protected abstract List< IOPoint > GetIOPointsOfChannel();
        #endregion
        #endregion

        #region TriggerItemToConf
        /// <summary>
        /// By default every trigger checkbox is backed by the single Trigger object, so a channel
        /// without it shows no trigger options.
        /// </summary>
        protected virtual ConfigureItems TriggerItemToConf(CheckBoxItems eItem)
        {
            return ConfigureItems.Trigger;
        }
        #endregion
        #region SetComboBox
        public virtual void SetComboBox(ComboBox cmbCombo, ConfigureItems eItemKind)
        {
            m_dicComboValues.Add(eItemKind, cmbCombo);
        }
        #endregion
        #region ChannelChanged
        /// <summary>
        /// A cleared selection is undone by reselecting the last channel, so m_ucSelectedChannel
        /// never gets a value of 255 from a cast of -1.
        /// </summary>
        protected virtual void ChannelChanged(object sender, EventArgs e)
        {
            if (m_lbxChannelComboBox.SelectedIndex == -1)
            {
                m_lbxChannelComboBox.SelectedIndex = m_ucSelectedChannel;
                return;
            }


            // Saving before switching the index stores the edits in the old channel's cache; in
            // the opposite order they would overwrite the new channel's values.
            SaveValuesFromControl();
            m_ucSelectedChannel = (byte)m_lbxChannelComboBox.SelectedIndex;
            LoadValues();
        }
        #endregion

        #region CollectValuesFromObjectDictionary
        /// <summary>
        /// Reads the current value of every cached item from the object dictionary; items with no
        /// cache key are skipped.
        /// </summary>
        protected virtual void CollectValuesFromObjectDictionary()
        {
            for (byte i = 0; i < m_dicObjectValues.GetLength(0); i++)
            {
                
                // The key list is copied because the cache itself is written inside the loop, and
                // a dictionary may not change while its own Keys collection is being enumerated.
                List< ConfigureItems > lstItems = new List<ConfigureItems>(m_dicObjectValues[i].Keys);

                ObjectData pTemp;
                foreach (ConfigureItems e in lstItems)
                {
                    pTemp = m_pObjectDictionary.GetObject(m_dicConfigItems[e], (byte)(i + 1));
                    m_dicObjectValues[i][e]= pTemp.m_lCurrentValue;
                }
            }
        }
        #endregion
        #region InitChannels
        /// <summary>
        /// initiiert je eine get pro Kanal und befüllt die L.Box
        /// </summary>
        protected virtual void InitChannels()
         {
             // The presence of a key in a channel's dictionary is what marks an item as available
             // for that channel; values start at 0 until CollectValuesFromObjectDictionary fills
             // them.
             m_dicObjectValues = new Dictionary<ConfigureItems,decimal>[m_iNumChannels];

             for (int i = 0; i < m_dicObjectValues.GetLength(0); i++)
             {
                 Dictionary<ConfigureItems, decimal> dicValues = new Dictionary<ConfigureItems, decimal>();
                 foreach (KeyValuePair<ConfigureItems, ushort> e in m_dicConfigItems)
                 {
                     if (m_pObjectDictionary.HasObject(e.Value, (byte)i))
                         dicValues.Add(e.Key, 0);
                 }
                 m_dicObjectValues.SetValue(dicValues, i);
             }

             m_lbxChannelComboBox.SetChannels(m_iNumChannels);
             m_lbxChannelComboBox.SelectedIndexChanged += new EventHandler(ChannelChanged);
             // Starts the dialog on the first channel, after the handler is attached.
             m_lbxChannelComboBox.SelectedIndex = 0;
         }
        #endregion

        #region SaveToObjectDictionary
        /// <summary>
        /// Flushes the controls first so the selected channel's latest edits are included, then
        /// writes every cached item of every channel.
        /// </summary>
        protected virtual void SaveToObjectDictionary()
        {
            SaveValuesFromControl();
           
            for (byte i = 0; i < m_dicObjectValues.GetLength(0); i++)
                foreach (KeyValuePair<ConfigureItems, decimal> e in m_dicObjectValues[i])
                {
                    m_pObjectDictionary.SetObject(m_dicConfigItems[e.Key], (byte)(i + 1), e.Value);
                }    
        }
        #endregion

        #region LoadValues
        protected virtual void LoadValues()
        {
            m_bLoading = true;
            try
            {
                LoadNumericUpDownItems();
                LoadTriggerItems();
                LoadComboBoxItems();
                // ToggleItemAvailable runs last because LoadNumericUpDownItems enabled the numeric
                // fields before the trigger checkboxes of this channel were loaded.
                ToggleItemAvailable();
            }
            finally
            {
                m_bLoading = false;
            }
        }
        #endregion
        #region NumericItemEnabled
        /// <summary>
        /// A delta or threshold value is editable only while its checkbox is checked; other items,
        /// or those without a registered checkbox, stay enabled.
        /// </summary>
        protected virtual bool NumericItemEnabled(NumericItems eNumericItem)
        {
            CheckBoxItems eCheckbox;

            switch (eNumericItem)
            {
                case NumericItems.Delta:
                    eCheckbox = CheckBoxItems.Delta;
                    break;
                case NumericItems.ThresholdH:
                    eCheckbox = CheckBoxItems.ThresholdH;
                    break;
                case NumericItems.ThresholdL:
                    eCheckbox = CheckBoxItems.ThresholdL;
                    break;
                case NumericItems.Delta_Negative:
                    eCheckbox = CheckBoxItems.DeltaNegative;
                    break;
                case NumericItems.Delta_Positive:
                    eCheckbox = CheckBoxItems.DeltaPositive;
                    break;
                default: return true;
            }
            if (m_dicTriggerValues.ContainsKey(eCheckbox))
                return m_dicTriggerValues[eCheckbox].Checked;
            return true;
        }
        #endregion

        #region LoadNumericUpDownItems
        /// <summary>
        /// Items the channel lacks leave the field disabled and its value untouched.
        /// </summary>
        protected virtual void LoadNumericUpDownItems()
        {
            ConfigureItems eConf;
            ObjectData pObject;
            decimal lValue;

            foreach (KeyValuePair<NumericItems, NumericUpDown> kvp in m_dicNumericValues)
            {
                eConf = NumToConf(kvp.Key);
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(eConf))
                {
                    pObject = m_pObjectDictionary.GetObject(m_dicConfigItems[eConf], (byte)(m_ucSelectedChannel + 1));
                    lValue = m_dicObjectValues[m_ucSelectedChannel][NumToConf(kvp.Key)];
                    // Minimum and Maximum are set before Value because NumericUpDown throws
                    // ArgumentOutOfRangeException when Value falls outside the current range.
                    kvp.Value.Minimum = pObject.m_lMin;
                    kvp.Value.Maximum = pObject.m_lMax;
                    kvp.Value.Value = lValue;
                    kvp.Value.Enabled = NumericItemEnabled(kvp.Key);
                }
                else
                {
                    kvp.Value.Enabled = false;
                }

            }
        }
        #endregion
        #region SaveNumericUpDownItems
        /// <summary>
        /// Only items already in the channel's cache are updated, so saving never adds items the
        /// channel does not support.
        /// </summary>
        protected virtual void SaveNumericUpDownItems()
        {
            ConfigureItems eConf;
            foreach (KeyValuePair<NumericItems, NumericUpDown> kvp in m_dicNumericValues)
            {
                eConf = NumToConf(kvp.Key);
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(eConf))
                {
                    // Remove followed by Add overwrites the entry; the key is known to be present
                    // here.
                    m_dicObjectValues[m_ucSelectedChannel].Remove(eConf);
                    m_dicObjectValues[m_ucSelectedChannel].Add(NumToConf(kvp.Key), kvp.Value.Value);
                }
            }
        }
        #endregion
        #region SaveComboBoxItems
        protected virtual void SaveComboBoxItems()
        {

            foreach (KeyValuePair<ConfigureItems, ComboBox> kvp in m_dicComboValues)
            {
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(kvp.Key))
                {
                    m_dicObjectValues[m_ucSelectedChannel].Remove(kvp.Key);
                    m_dicObjectValues[m_ucSelectedChannel].Add(kvp.Key, kvp.Value.SelectedIndex);
                }
            }
        }
        #endregion
        #region LoadComboBoxItems
        /// <summary>
        /// The cached value is used as the combo's SelectedIndex.
        /// </summary>
        protected virtual void LoadComboBoxItems()
        {

            foreach (KeyValuePair<ConfigureItems, ComboBox> kvp in m_dicComboValues)
            {
                if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(kvp.Key))
                {
                    kvp.Value.Enabled=true;
                    // An index past the list is clamped to the last item, e.g. a stored 5 with
                    // three items selects index 2; with no items the selection becomes -1.
                    if(kvp.Value.Items.Count> m_dicObjectValues[m_ucSelectedChannel][kvp.Key])
                        kvp.Value.SelectedIndex = (int)m_dicObjectValues[m_ucSelectedChannel][kvp.Key];
                    else
                        kvp.Value.SelectedIndex = kvp.Value.Items.Count - 1;
                }
                else
                {
                    kvp.Value.Enabled = false;
                }
            }
        }
        #endregion
        #region LoadTriggerItems
        /// <summary>
        /// Each checkbox is set from its bit in the low 16 bits of the Trigger value.
        /// </summary>
        protected void LoadTriggerItems()
        {
            if (m_dicTriggerValues.Count == 0) return;

            if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(ConfigureItems.Trigger))
            {
                decimal lValues = m_dicObjectValues[m_ucSelectedChannel][ConfigureItems.Trigger];
                ushort usCompare;
                foreach (KeyValuePair<CheckBoxItems, CheckBox> kvp in m_dicTriggerValues)
                {
                    if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(TriggerItemToConf(kvp.Key)))
                    {
                        kvp.Value.Enabled = true;
                        usCompare = (ushort)GetTriggerBit(kvp.Key);
                        // Example: a Trigger value of 0x10005 and a mask of 4 give 4 & 0x0005 = 4,
                        // which is non-zero, so the box is checked.
                        m_dicTriggerValues[kvp.Key].Checked = !((usCompare & (ushort)((long)lValues & 0xFFFF)) == 0);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<CheckBoxItems, CheckBox> kvp in m_dicTriggerValues)
                {
                    kvp.Value.Enabled = false;
                }
            }
        }
        #endregion
        #region SaveTriggerItems
        /// <summary>
        /// Rebuilds the low 16 bits of the Trigger value from the checkboxes and keeps any higher
        /// bits.
        /// </summary>
        protected void SaveTriggerItems()
        {
            if (m_dicTriggerValues.Count == 0) return;

            if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(ConfigureItems.Trigger))
            {
                long lTrigger = (long)m_dicObjectValues[m_ucSelectedChannel][ConfigureItems.Trigger];
                ushort usValues= (ushort)(lTrigger & 0xFFFF);
                ushort usCompare;
                foreach (KeyValuePair<CheckBoxItems, CheckBox> kvp in m_dicTriggerValues)
                {
                    usCompare = (ushort)GetTriggerBit(kvp.Key);
                    if (kvp.Value.Checked)
                        usValues |= usCompare;
                    else
                        usValues &= (ushort)~usCompare;
                }
                m_dicObjectValues[m_ucSelectedChannel].Remove(ConfigureItems.Trigger);
                // Example: 0x10005 with the mask-4 box unchecked and the mask-1 box checked gives
                // low bits 0x0001, stored as 0x10001.
                m_dicObjectValues[m_ucSelectedChannel].Add(ConfigureItems.Trigger,(lTrigger & ~0xFFFFL) | usValues);
            }
        }
        #endregion



        #region CheckVarIDs
        /// <summary>
        /// prüft ob bereits eine Variable einem IOPoint auf dem Kanal zugewiesen ist
        /// </summary>
        public virtual bool IsVarAssignedToChannel()
         {
             List<IOPoint> pToCheck;

             pToCheck = GetIOPointsOfChannel();

             // Returns true as soon as one point of the selected channel has a variable assigned,
             // and false for an empty list.
             foreach (IOPoint pPoint in pToCheck)
             {
                 if (pPoint._bIsVarAssigned)
                     return true;
             }
             return false;
         }
        /// <summary>
        /// löscht alle VarIDs auf diesem Kanal!
        /// </summary>
        public virtual void EraseVerIDofChannel()
        {
            List<IOPoint> pToErase;

            // Erases the variable IDs of every IO point the derived class returns for the selected
            // channel.
            pToErase = GetIOPointsOfChannel();

            foreach (IOPoint pPoint in pToErase)
            {
                pPoint.EraseVarID();
            }
        }
        #endregion
        #region SaveValuesFromControl
        /// <summary>
        /// wird DIREKT (!) vor jeder Datenprüfung aufgerufen, um Konfigurationsdaten
        /// aus den Controls zu holen!
        /// </summary>
        public virtual void SaveValuesFromControl()
        {
            // Numeric fields, trigger bits and combo indices go into the selected channel's cache;
            // only that one channel is written.
            SaveNumericUpDownItems();
            SaveTriggerItems();
            SaveComboBoxItems();
        }
        #endregion
        #region SetNumericControl
        /// <summary>
        /// Registers a numeric field; NumToConf must map the kind to an item in m_dicConfigItems
        /// for it to load or save.
        /// </summary>
        public virtual void SetNumericControl(NumericUpDown numUpDown, NumericItems eItemKind)
        {
            m_dicNumericValues.Add(eItemKind, numUpDown);
        }
        #endregion
        #region ILoadAndSave-Methods
        /// <summary>
        /// The order matters: the caches must exist before values are read, and the IO-point pass
        /// can adjust the selector before the controls are filled.
        /// </summary>
        internal override void Load()
        {
            InitChannels();
            CollectValuesFromObjectDictionary();
            EnumerateIOPointsBeforeConfig();
            LoadValues();
        }
        /// <summary>
        /// Cached values are written first; the derived class then updates the IO points from the
        /// channel selector.
        /// </summary>
        internal override void Save()
        {
            SaveToObjectDictionary();
            EnumerateIOPointsAfterConfig();
        }
        #endregion
        #region ToggleItemAvailable
        /// <summary>
        /// Reapplies the enable rule of every trigger-linked numeric field, using the checkbox
        /// states just loaded.
        /// </summary>
        protected virtual void ToggleItemAvailable()
        {
            foreach (CheckBox pCheckBox in m_dicTriggerValues.Values)
            {
                ChangeTriggerEnableState(pCheckBox);
            }
        }
        #endregion
        #region EventHandler

        #region DeltaEnableChanged
        /// <summary>
        /// Keeps a numeric field's enabled state in step with its checkbox while the user toggles
        /// it.
        /// </summary>
        protected void DeltaEnableChanged(object sender, EventArgs e)
        {
            CheckBox pCheckbox = (CheckBox)sender;
            ChangeTriggerEnableState(pCheckbox);
 
        }
        #endregion


        #endregion
        #region ChangeTriggerEnableState
        protected virtual void ChangeTriggerEnableState(CheckBox chkCheckBox)
        {
            if (m_dicTriggerKeys.ContainsKey(chkCheckBox))
            {
                NumericItems eItem;
                switch (m_dicTriggerKeys[chkCheckBox])
                {
                    case CheckBoxItems.Delta:
                        eItem = NumericItems.Delta;
                        break;
                    case CheckBoxItems.ThresholdH:
                        eItem = NumericItems.ThresholdH;
                        break;
                    case CheckBoxItems.ThresholdL:
                        eItem = NumericItems.ThresholdL;
                        break;
                    case CheckBoxItems.DeltaNegative:
                        eItem = NumericItems.Delta_Negative;
                        break;
                    case CheckBoxItems.DeltaPositive:
                        eItem = NumericItems.Delta_Positive;
                        break;
                    // Only reached for a checkbox kind outside the five that SetCheckBox records
                    // in m_dicTriggerKeys.
                    default: throw new System.ArgumentException();
                }

                if (m_dicNumericValues.ContainsKey(eItem))
                {
                    if (m_dicObjectValues[m_ucSelectedChannel].ContainsKey(NumToConf(eItem)))
                    {
                        // A channel with no Trigger object leaves the value editable whatever the
                        // checkbox shows.
                        m_dicNumericValues[eItem].Enabled = chkCheckBox.Checked || (!m_dicObjectValues[m_ucSelectedChannel].ContainsKey(ConfigureItems.Trigger));
                    }
                    else
                    {
                        m_dicNumericValues[eItem].Enabled = false;
                    }
                }
            }
        }
        #endregion
        #region SetCheckBox
        /// <summary>
        /// Every checkbox joins m_dicTriggerValues, but only the five delta and threshold kinds get
        /// the enable handler and a reverse entry.
        /// </summary>
        public virtual void SetCheckBox(CheckBox chkCheckBox, CheckBoxItems eItemKind)
        {
            m_dicTriggerValues.Add(eItemKind, chkCheckBox);

            switch (eItemKind)
            {
                case CheckBoxItems.Delta:
                case CheckBoxItems.ThresholdH:
                case CheckBoxItems.ThresholdL:
                case CheckBoxItems.DeltaNegative:
                case CheckBoxItems.DeltaPositive:
                    chkCheckBox.CheckedChanged += new EventHandler(DeltaEnableChanged);
                    m_dicTriggerKeys.Add(chkCheckBox, eItemKind);
                    break;
            }
        }
        #endregion
    }
}
