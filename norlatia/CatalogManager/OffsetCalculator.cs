using System;
using System.Collections.Generic;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Offset calculator class. This class is used to calculate
    /// the field bus offsets.
    /// </summary>
    [Serializable]
    public class OffsetCalculator
    {
        [NonSerialized]
        protected Dictionary<UInt16, Module> m_dicSupportedModules;

        /// <summary>
        /// OffsetsPerModule format for this device catalog
        /// </summary>
        protected List<Dictionary<UInt16, Offset>> m_lstOffsetsPerModule = new List<Dictionary<UInt16, Offset>>();
        /// <summary>
        /// AccOff format for this device catalog
        /// </summary>
        protected List<Dictionary<UInt16, Offset>> m_lstAccumulativeOffsets = new List<Dictionary<UInt16, Offset>>();

        /// <summary>
        /// Per main index, the sub-index delta added to every offset so it lines up with the
        /// indices reported by the catalog.
        /// </summary>
        private SortedDictionary<UInt16, byte> m_dicBareObjectBaseIndices = new SortedDictionary<UInt16, byte>();

        #region Properties
        public SortedDictionary<UInt16, byte> _dicBareObjectBaseIndices
        {
            get { return m_dicBareObjectBaseIndices; }
        }
        public List<Dictionary<UInt16, Offset>> _lstAccumulativeOffsets 
        {
            get { return m_lstAccumulativeOffsets; }
        }
        public List<Dictionary<UInt16, Offset>> _lstOffsetsPerModule
        {
            get { return m_lstOffsetsPerModule; }
        }
        #endregion Properties

        #region Constructors
        public OffsetCalculator()
        {
            
        }
        public OffsetCalculator(SortedDictionary<UInt16, byte> dicBareObjectIndices)
        {
            m_dicBareObjectBaseIndices = dicBareObjectIndices;
        }
        #endregion Constructors


        #region Methods
        /// <summary>
        /// Needs at least one connected module, since the last accumulative entry is read; each
        /// main index there must appear in aryIndices, and base indices must not be set yet or Add
        /// throws on duplicates.
        /// </summary>
        public void CalculateBareObjects(List<UInt16> lstConnectedModuleIDs, Dictionary<UInt16, Module> dicSupportedModules, Array aryIndices)
        {
            // No need to check for gaps... Dic containts everything from which we produce our masterpiece ofsets
            EnumConnectedModules(0, lstConnectedModuleIDs, dicSupportedModules);


            // Calculate offsets
            // Translate array in an indexation format useful for us and cm:
            SortedDictionary<ushort, byte> dicIndices = new SortedDictionary<ushort, byte>();

            foreach (ObjectIndex index in aryIndices)
            {
                // Keeps the highest sub-index per main index; e.g. entries 0x6000/1 and 0x6000/4
                // give 0x6000 -> 4.
                if (!dicIndices.ContainsKey(index.dwMainIndex))
                {
                    dicIndices.Add(index.dwMainIndex, 0);
                }
                dicIndices[index.dwMainIndex] = Math.Max(dicIndices[index.dwMainIndex], index.dwSubIndex);
            }

            // All offsets can be taken from last illiterator
            // Take whatever offsets we have at the end
            Dictionary<ushort, Offset> dicLastOffsets = m_lstAccumulativeOffsets[m_lstAccumulativeOffsets.Count - 1];
            foreach (KeyValuePair<ushort, Offset> kvp in dicLastOffsets)
            {
                // Now we must extract the index info from Belrilor
                byte actualSubIndex = dicIndices[kvp.Key];
                // We save only the delta - from last biggest offset
                byte baseIndex = (byte)(actualSubIndex - kvp.Value._iLastSubIndex);
                m_dicBareObjectBaseIndices.Add(kvp.Key, baseIndex);
            }

            // set the base index for every offset encountered
            SetBaseOffsets(m_lstOffsetsPerModule, m_dicBareObjectBaseIndices);
            SetBaseOffsets(m_lstAccumulativeOffsets, m_dicBareObjectBaseIndices);
        }
        /// <summary>
        /// Mutates Offset objects in place; the per-module and accumulative lists hold clones, so
        /// both must be adjusted.
        /// </summary>
        private void SetBaseOffsets(List<Dictionary<ushort, Offset>> lstOffsetDictionaries, SortedDictionary<ushort, byte> dicBaseIndices)
        {
            // set the base index for every offset encountered
            foreach (Dictionary<ushort, Offset> dicOffsetsPerModule in lstOffsetDictionaries)
            {
                foreach (KeyValuePair<ushort, Offset> kvp in dicOffsetsPerModule)
                {
                    if (dicBaseIndices.ContainsKey(kvp.Key))
                    {
                        kvp.Value._iSubIndex += dicBaseIndices[kvp.Key];
                    }
                }
            }
        }
        /// <summary>
        /// Gets the a dictionary of all offsets, and starting points that are used in a Module that is passed.
        /// </summary>
        protected virtual Dictionary<UInt16, Offset> GetOffsets(UInt16 usModuleID
                                                                , Dictionary<UInt16, Offset> dicOffsetsForNextModule
                                                                , ref bool bGapExists)
        {
            Dictionary<UInt16, Offset> dicNewOffsets = new Dictionary<ushort, Offset>();

            Module pModule = m_dicSupportedModules[usModuleID];

            foreach (UInt16 usKey in pModule._dicExtendObjects.Keys)
            {
                bool bGapFound = false;
                // Add new module types here with gaps!
                if (!pModule._dicFixedObjects.ContainsKey(usKey))
                {
                    if (!dicOffsetsForNextModule.ContainsKey(usKey))
                    {
                        int iBaseOffset;
                        if (m_dicBareObjectBaseIndices.ContainsKey(usKey))
                        {
                            iBaseOffset = m_dicBareObjectBaseIndices[usKey] + 1;
                        }
                        else
                        {
                            iBaseOffset = bGapFound ? 0 : 1;
                        }
                        dicNewOffsets.Add(usKey, new GapOffset(iBaseOffset, 0, pModule._dicExtendObjects[usKey]));
                        // The running offset for the next module starts past this module's count,
                        // e.g. base 1 with count 4 gives 5.
                        dicOffsetsForNextModule.Add(usKey, new GapOffset(pModule._dicExtendObjects[usKey].bCount + iBaseOffset
                                                                    , pModule._dicExtendObjects[usKey].bCountBits
                                                                    , pModule._dicExtendObjects[usKey]));
                    }
                    else
                    {
                        Offset cloneOffset = dicOffsetsForNextModule[usKey].Clone();
                        bool bRoundUp = cloneOffset.RoundUp(pModule._dicExtendObjects[usKey]);
                        bGapExists |= (!bRoundUp);
                        dicNewOffsets.Add(usKey, cloneOffset);
                        // The clone is taken before Increment so this module keeps its start
                        // offset.
                        dicOffsetsForNextModule[usKey].Increment(pModule._dicExtendObjects[usKey]);
                    }
                }
            }
            return dicNewOffsets;
        }
        #endregion Methods


        #region Abstract Methods
        /// <summary>
        /// Enumerates Connected Modules with the current module list offsets.
        /// Gaps detected.
        /// </summary>
        /// <param name="iStartPosZeroBased">Zero based position of the first module to recalculate</param>
        /// <returns>Whether no gap exists</returns>
        public bool EnumConnectedModules(int iStartPosZeroBased, List<UInt16> lstConnectedModuleIDs, Dictionary<UInt16, Module> dicSupportedModules)
        {
            bool bExistsGaps = false; // Returns whether everything is correct...
            // Define first dictionary for gap previous calculation
            Dictionary<UInt16, Offset> dicPreviousOffsets = new Dictionary<ushort, Offset>();

            List<UInt16> lstModules = lstConnectedModuleIDs;
            m_dicSupportedModules = dicSupportedModules;

            // Initializations
            if (iStartPosZeroBased != 0)
            {
                // "Copy" for a new dictionary entry.
                foreach (UInt16 usKey in m_lstAccumulativeOffsets[iStartPosZeroBased - 1].Keys)
                {
                    dicPreviousOffsets.Add(usKey, m_lstAccumulativeOffsets[iStartPosZeroBased - 1][usKey].Clone());
                }                
            }
            // Clear previous entries to avoid duplicates in the list
            m_lstAccumulativeOffsets.RemoveRange(iStartPosZeroBased, m_lstAccumulativeOffsets.Count - iStartPosZeroBased);
            m_lstOffsetsPerModule.RemoveRange(iStartPosZeroBased, m_lstOffsetsPerModule.Count - iStartPosZeroBased);

            Dictionary<UInt16, Offset> dicOffsets, dicTempOff;

            for (int i = iStartPosZeroBased; i < lstModules.Count; i++)
            {
                dicOffsets = GetOffsets(lstModules[i]
                                                   , dicPreviousOffsets
                                                   , ref bExistsGaps);
                m_lstOffsetsPerModule.Add(dicOffsets);


                // Copy offsets to new dictionary for the next item. Ugly but works...
                dicTempOff = new Dictionary<ushort, Offset>();
                // Snapshot after each module, so each accumulative entry holds the running totals
                // after that module.
                foreach (UInt16 usKey in dicPreviousOffsets.Keys)
                {
                    dicTempOff.Add(usKey, dicPreviousOffsets[usKey].Clone());
                }
                m_lstAccumulativeOffsets.Add(dicTempOff);
            }
            // Return whether there exists a gap
            return !bExistsGaps;
        }
        #endregion Abstract Methods
    }
}
