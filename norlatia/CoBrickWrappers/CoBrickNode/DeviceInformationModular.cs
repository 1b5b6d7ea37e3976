/*
 * Maintains the object dictionary of a modular CANopen node: a coupler plus a list of connected
 * modules, each adding sub-indices to shared main indices. A base set of bare objects is kept per
 * main index, and OffsetCalculator snapshots describe how far each main index reaches after each
 * module. When the module list changes, GetDifferences compares the old and new last snapshots to
 * find sub-indices to add or remove, and ApplyDifferences refreshes the object list from the node,
 * applies them, tags every non-bare object with its owning coupler or modules, and recomputes the
 * IO bits in the device type. SetBaseCouplerAndModuleList must run before ApplyDifferences, since
 * both SetModuleInfo and ApplyChangeToDeviceType read the coupler and module list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    [Serializable]
    public class DeviceInformationModular: DeviceInformation
    {
        /// <summary>
        /// Copy of the last snapshot from m_lstAccumulativeOffsets, keyed by main index;
        /// LookupObjectLocation checks it to decide whether a main index is extended by modules at
        /// all.
        /// </summary>
        private Dictionary<UInt16, Offset> m_dicAccumulatedOffsets;
        /// <summary>
        /// Snapshots from OffsetCalculator; SetModuleInfo maps the location i+1 found in snapshot i
        /// to m_lstConnectedModules[i], so both lists must stay in step.
        /// </summary>
        private List<Dictionary<UInt16, Offset>> m_lstAccumulativeOffsets;
        private BaseCoupler m_pCoupler;
        private List<ConnectedModule> m_lstConnectedModules;

        /// <summary>
        /// Four flags in the order DIN, DOUT, AIN, AOUT, set by ApplyChangeToDeviceType and packed
        /// into the device type by GetDeviceType.
        /// </summary>
        private BitArray m_aryImplementedIOs = new BitArray(4);

        /// <summary>
        /// Objects belonging to the node itself before any module extends it, keyed by main index
        /// and then sub-index; the count per main index is used as the first sub-index that modules
        /// may add or remove.
        /// </summary>
        private SortedDictionary<UInt16, Dictionary<byte, CANObjectWrapper>> m_dicBareObjects =
            new SortedDictionary<ushort, Dictionary<byte, CANObjectWrapper>>();

        /// <summary>
        /// True once SetCalculatedBaseSubIndices has stored a non-null map of base sub-indices.
        /// </summary>
        public bool _bHasBareObjects
        {
            get { return _pStaticDeviceInfo._pBareObjectsAlreadyObtained != null; }
        }

        public SortedDictionary<UInt16, Dictionary<byte, CANObjectWrapper>> _dicBareObjects
        {
            get { return m_dicBareObjects; }
        }

        public DeviceInformationModular(NodeWrapper pOwner) : base(pOwner)
        {
            m_pOwner = pOwner;
        }

        /// <summary>
        /// Keeps the low 16 bits of the given type, clears the upper 16 and writes the IO flags
        /// into bits 16 to 19. For example 0x12345678 with DIN and AIN set gives iDIO 5 and returns
        /// 0x00055678. A zero input is returned as zero without adding flags.
        /// </summary>
        public override uint GetDeviceType(uint uiDeviceType)
        {
            if(uiDeviceType == 0)
            {
                return 0;
            }

            int iDIO = 0;

            if (m_aryImplementedIOs[0])
            {
                iDIO += 1;
            }
            if (m_aryImplementedIOs[1])
            {
                iDIO += 2;
            }
            if (m_aryImplementedIOs[2])
            {
                iDIO += 4;
            }
            if (m_aryImplementedIOs[3])
            {
                iDIO += 8;
            }

            uiDeviceType = (uiDeviceType & 0xffff);
            uiDeviceType = (uiDeviceType | ((uint)iDIO << 16));

            return uiDeviceType;

        }

        public void SetBaseCouplerAndModuleList(BaseCoupler pCoupler, List<ConnectedModule> lstModules)
        {
            m_pCoupler = pCoupler;
            m_lstConnectedModules = lstModules;
        }

        /// <summary>
        /// Picks from the given indices only those already in m_dicAllObjects and files them under
        /// their main and sub-index; a sub-index seen twice for one main index makes Dictionary.Add
        /// throw.
        /// </summary>
        private void LoadBareObjects(Array aryBareObjectIndices)
        {
            foreach (ObjectIndex stIndex in aryBareObjectIndices)
            {
                ObjectIndexEx stIndexEx = new ObjectIndexEx(stIndex);

                CANObjectWrapper pObject;
                if(m_dicAllObjects.TryGetValue(stIndexEx, out pObject))
                {
                    Dictionary<byte, CANObjectWrapper> dicSubs;
                    if (!m_dicBareObjects.TryGetValue(stIndex.dwMainIndex, out dicSubs))
                    {
                        dicSubs = new Dictionary<byte, CANObjectWrapper>();
                        m_dicBareObjects.Add(stIndex.dwMainIndex, dicSubs);
                    }

                    dicSubs.Add(stIndex.dwSubIndex, pObject);
                }
            }
        }

        /// <summary>
        /// Same as the array overload, but each entry gives a main index and its highest base
        /// sub-index, so sub-indices 0 through that value inclusive are tried and missing ones are
        /// skipped.
        /// </summary>
        private void LoadBareObjects(SortedDictionary<ushort, byte> dicBaseIndices)
        {
            foreach (KeyValuePair<ushort, byte> pairIdxSub in dicBaseIndices)
            {
                for (byte ucSub = 0; ucSub <= pairIdxSub.Value; ucSub++)
                {
                    ObjectIndexEx stIndexEx = new ObjectIndexEx(pairIdxSub.Key, (short)ucSub);

                    CANObjectWrapper pObject;
                    if (m_dicAllObjects.TryGetValue(stIndexEx, out pObject))
                    {
                        Dictionary<byte, CANObjectWrapper> dicSubs;
                        if (!m_dicBareObjects.TryGetValue(pairIdxSub.Key, out dicSubs))
                        {
                            dicSubs = new Dictionary<byte, CANObjectWrapper>();
                            m_dicBareObjects.Add(pairIdxSub.Key, dicSubs);
                        }

                        dicSubs.Add(ucSub, pObject);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the map in the shared static info, which is what _bHasBareObjects, Load and every
        /// OffsetCalculator built here read.
        /// </summary>
        public void SetCalculatedBaseSubIndices(SortedDictionary<UInt16, byte> dicBaseSubIndices)
        {
            _pStaticDeviceInfo._pBareObjectsAlreadyObtained = dicBaseSubIndices;
        }


        public void Load()
        {
            // Runs before the bare-object pass, which only picks up entries already present in
            // m_dicAllObjects.
            LoadFromStaticInfo();

            if(_pStaticDeviceInfo._pBareObjectsAlreadyObtained != null)
            {
                LoadBareObjects(_pStaticDeviceInfo._pBareObjectsAlreadyObtained);
            }
        }

        /// <summary>
        /// Returns a new dictionary holding the last snapshot's entries, or an empty one for an
        /// empty list; the Offset instances themselves are shared with the snapshot, not copied.
        /// </summary>
        private Dictionary<UInt16, Offset> CopyOffsetDictionary(List<Dictionary<UInt16, Offset>> lstAccumulativeOffsets)
        {
            if (lstAccumulativeOffsets.Count == 0)
            {
                return new Dictionary<UInt16, Offset>();
            }

            return new Dictionary<UInt16, Offset>(lstAccumulativeOffsets[lstAccumulativeOffsets.Count - 1]);
        }

        private int GetLastIndex(Dictionary<UInt16, Offset> lstAccumulativeOffsets, UInt16 usMainIdx)
        {
            if(lstAccumulativeOffsets.Count == 0)
            {
                return m_dicBareObjects[usMainIdx].Count - 1;
            }

            return lstAccumulativeOffsets[usMainIdx]._iLastSubIndex;
        }

        /// <summary>
        /// Builds the snapshots for the module IDs the catalog device lists as connected;
        /// GetDifferences uses this as the old state when no previous snapshots are given.
        /// </summary>
        private List<Dictionary<UInt16, Offset>> GetInitialModuleStructure()
        {
            OffsetCalculator calculator = new OffsetCalculator(_pStaticDeviceInfo._pBareObjectsAlreadyObtained);
            calculator.EnumConnectedModules(0, _pStaticDeviceInfo._pCatalogDevice._lstConnectedModuleIDs,
                _pStaticDeviceInfo._pCatalogDevice._dicSupportedModules);
            if(calculator._lstAccumulativeOffsets.Count == 0)
            {
                return new List<Dictionary<UInt16, Offset>>();
            }

            return calculator._lstAccumulativeOffsets;
        }

        /// <summary>
        /// Every added wrapper is created and checked before any is inserted, so an invalid index
        /// throws IllegalObject with nothing from this call added and nothing removed. Removals run
        /// after additions.
        /// </summary>
        private void ApplyDifferences(List<ObjectIndexEx> lstAddedIndices, List<ObjectIndexEx> lstRemovedIndices)
        {
            List<CANObjectWrapper> lstAddedObjects = new List<CANObjectWrapper>();

            foreach (ObjectIndexEx stIndex in lstAddedIndices)
            {
                CANObjectWrapper pObject = new CANObjectWrapper(m_pOwner, stIndex._stIndex);
                if (pObject._bIsValid)
                {
                    lstAddedObjects.Add(pObject);
                }
                else
                {
                    throw new norlatia.Exceptions.IllegalObject(stIndex._stIndex.dwMainIndex, stIndex._stIndex.dwSubIndex);
                }
            }

            foreach (CANObjectWrapper pObject in lstAddedObjects)
            {
                AddObject(pObject);
            }

            foreach (ObjectIndexEx stIndex in lstRemovedIndices)
            {
                RemoveObject(stIndex._stIndex);
            }
        }

        /// <summary>
        /// For each fixed main index in the catalog, sub-indices 0 to 253 start as unknown. Every
        /// sub-index the node reports for that main index is struck from the unknown list and, if
        /// missing locally and valid, added. All sub-indices still unknown are then removed;
        /// RemoveObject ignores those not present.
        /// </summary>
        private void RefreshFixedObjectList(Array pIndices)
        {
            List<byte> lstPossibleSubs = new List<byte>();
            for(byte ucSub = 0 ; ucSub < 254 ; ucSub++)
            {
                lstPossibleSubs.Add(ucSub);
            }

            foreach (UInt16 usMainIdx in _pStaticDeviceInfo._pCatalogDevice._dicAllFixedObjects.Keys)
            {
                var lstUnknownSubs = new List<byte>(lstPossibleSubs);
                var stIndex = new ObjectIndexEx(usMainIdx, 0);            
                var lstObjectsToAdd = new List<CANObjectWrapper>();

                foreach (ObjectIndex index in pIndices)
                {
                    if (index.dwMainIndex == usMainIdx)
                    {
                        stIndex._ucSub = index.dwSubIndex;
                        if(!m_dicAllObjects.ContainsKey(stIndex))
                        {
                            var pNewObject = new CANObjectWrapper(m_pOwner, index);
                            if (pNewObject._bIsValid)
                            {
                                lstObjectsToAdd.Add(pNewObject);
                            }
                        }
                        lstUnknownSubs.Remove(index.dwSubIndex);
                    }
                }

                foreach (CANObjectWrapper pObject in lstObjectsToAdd)
                {
                    AddObject(pObject);
                }

                var stIndexToRemove = new ObjectIndex();
                stIndexToRemove.dwMainIndex = usMainIdx;
                foreach (byte ucSub in lstUnknownSubs)
                {
                    stIndexToRemove.dwSubIndex = ucSub;
                    RemoveObject(stIndexToRemove);
                }
            }

        }

        /// <summary>
        /// Differences are computed first, against the object list as it stands, and applied only
        /// after the list has been refreshed from the node.
        /// </summary>
        public OffsetCalculator ApplyDifferences(List<Dictionary<ushort, Offset>> lstAccumulativeOffsetsPrev, List<ushort> lstConnectedModules)
        {
            List<ObjectIndexEx> lstAddedObjects = new List<ObjectIndexEx>();
            List<ObjectIndexEx> lstRemovedObjects = new List<ObjectIndexEx>();
            bool bGapExists;
            var calculator = GetDifferences(lstAccumulativeOffsetsPrev, lstConnectedModules, out lstAddedObjects, out lstRemovedObjects, out bGapExists);

            try
            {
                // The finally block makes StopBatchMode run even if reading or refreshing the
                // object list throws.
                m_pOwner.StartBatchMode();

                Object crnValues;
                m_pOwner.GetObjectList(ObjectKind.okAll, (AttributeKind)115, out crnValues); // 115 is the first xtd index
                RefleshObjectList((Array)crnValues);
                RefreshFixedObjectList((Array)crnValues);
            }
            finally
            {
                m_pOwner.StopBatchMode();
            }

            ApplyDifferences(lstAddedObjects, lstRemovedObjects);
            // Both offset fields must be replaced before the SetModuleInfo loop below, because
            // LookupObjectLocation reads them.
            m_dicAccumulatedOffsets = CopyOffsetDictionary(calculator._lstAccumulativeOffsets);
            m_lstAccumulativeOffsets = calculator._lstAccumulativeOffsets;
            // Every object that is not a bare object, whether its main index has no bare entry or
            // its sub-index is missing from it, gets its owners recomputed.
            foreach (KeyValuePair<ObjectIndexEx, CANObjectWrapper> pairIdxObject in m_dicAllObjects)
            {
                Dictionary<byte, CANObjectWrapper> dicSubs;
                if (!m_dicBareObjects.TryGetValue(pairIdxObject.Key._usMain, out dicSubs))
                {
                    SetModuleInfo(pairIdxObject.Value);
                } 
                else if(!dicSubs.ContainsKey((byte)pairIdxObject.Key._ucSub))
                {
                    SetModuleInfo(pairIdxObject.Value);
                }
            }

            // Runs after the offsets are stored so the device type reflects the new module list
            // before the identity settings rebuild the device structure.
            ApplyChangeToDeviceType(lstConnectedModules);

            m_pOwner._pNodeSetting._pIdentity.SetDeviceStructure();

            return calculator;
        }

        /// <summary>
        /// A flag is set if any connected module has a non-zero size for that IO kind or if the
        /// coupler's strategy has such a point. A module ID missing from the catalog's supported
        /// modules makes the dictionary lookup throw.
        /// </summary>
        private void ApplyChangeToDeviceType(List<UInt16> lstConnectedModules)
        {
            m_aryImplementedIOs.SetAll(false);
            foreach (UInt16 usModuleID in lstConnectedModules)
            {
                Module pModule = m_pOwner._pCatalogDevice._dicSupportedModules[usModuleID];
                m_aryImplementedIOs[0] = m_aryImplementedIOs[0] || (pModule.DIN_Size != 0);
                m_aryImplementedIOs[1] = m_aryImplementedIOs[1] || (pModule.DOUT_Size != 0);
                m_aryImplementedIOs[2] = m_aryImplementedIOs[2] || (pModule.AIN_Size != 0);
                m_aryImplementedIOs[3] = m_aryImplementedIOs[3] || (pModule.AOUT_Size != 0);
            }

            m_aryImplementedIOs[0] = m_aryImplementedIOs[0] || (m_pCoupler._pStrategy.HasPoint(Profile_401.IO_TYPE.DIN));
            m_aryImplementedIOs[1] = m_aryImplementedIOs[1] || (m_pCoupler._pStrategy.HasPoint(Profile_401.IO_TYPE.DOUT));
            m_aryImplementedIOs[2] = m_aryImplementedIOs[2] || (m_pCoupler._pStrategy.HasPoint(Profile_401.IO_TYPE.AIN));
            m_aryImplementedIOs[3] = m_aryImplementedIOs[3] || (m_pCoupler._pStrategy.HasPoint(Profile_401.IO_TYPE.AOUT));
        }

        /// <summary>
        /// Builds a new OffsetCalculator for the given modules and compares its last snapshot with
        /// the old one, from the given list or, if that is null, from the catalog's initial
        /// structure. bGapExists is the negation of what EnumConnectedModules returns. The returned
        /// calculator is what ApplyDifferences stores.
        /// </summary>
        public OffsetCalculator GetDifferences(List<Dictionary<UInt16, Offset>> lstAccumulativeOffsetsPrev, List<UInt16> lstConnectedModules, out List<ObjectIndexEx> lstAddedObjects, out List<ObjectIndexEx> lstRemovedObjects, out bool bGapExists)
        {
            lstAddedObjects = new List<ObjectIndexEx>();
            lstRemovedObjects = new List<ObjectIndexEx>();
            OffsetCalculator pNewStruct = new OffsetCalculator(_pStaticDeviceInfo._pBareObjectsAlreadyObtained);
            bGapExists = !pNewStruct.EnumConnectedModules(0, lstConnectedModules, _pStaticDeviceInfo._pCatalogDevice._dicSupportedModules);

            Dictionary<UInt16, Offset> dicAccumulatedOffsetsCurrent;
            if (lstAccumulativeOffsetsPrev == null)
            {
                dicAccumulatedOffsetsCurrent = CopyOffsetDictionary(GetInitialModuleStructure());
            }
            else
            {
                dicAccumulatedOffsetsCurrent = CopyOffsetDictionary(lstAccumulativeOffsetsPrev);
            }
            
            Dictionary<UInt16, Offset> dicAccumulatedOffsets = CopyOffsetDictionary(pNewStruct._lstAccumulativeOffsets);

            // Main indices in the old state: if still present, only the change in last sub-index
            // matters; otherwise everything above the bare objects is removed.
            foreach (KeyValuePair<UInt16, Offset> pairCurrent in dicAccumulatedOffsetsCurrent)
            {
                int iLastSubIndex = pairCurrent.Value._iLastSubIndex;
                
                Offset checkedOffset;
                if(dicAccumulatedOffsets.TryGetValue(pairCurrent.Key, out checkedOffset))
                {
                    // For example, old last sub-index 5 and new 3 give iDiff -2 and remove
                    // sub-indices 5 then 4; new 7 gives iDiff 2 and adds 6 then 7.
                    int iDiff = checkedOffset._iLastSubIndex - iLastSubIndex;
                    bool isDeleted = iDiff < 0;
                    for (int i = 0; i < System.Math.Abs(iDiff); i++)
                    {
                        ObjectIndexEx stIndex = new ObjectIndexEx();
                        stIndex._usMain = pairCurrent.Key;

                        if (isDeleted)
                        {
                            stIndex._ucSub = (short)(iLastSubIndex - i);
                            lstRemovedObjects.Add(stIndex);
                        }
                        else
                        {
                            stIndex._ucSub = (short)(iLastSubIndex + i + 1);
                            lstAddedObjects.Add(stIndex);
                        }
                    }
                }
                else
                {
                    // With no bare entry the whole range from sub-index 0 up is removed; with two
                    // bare objects and old last sub-index 4, sub-indices 4, 3 and 2 are removed.
                    int iBaseIndex = 0;
                    if (m_dicBareObjects.ContainsKey(pairCurrent.Key))
                    {
                        iBaseIndex = m_dicBareObjects[pairCurrent.Key].Count;
                    }

                    for (int i = iLastSubIndex; i >= iBaseIndex; i--)
                    {
                        var stIndex = new ObjectIndexEx();
                        stIndex._usMain = pairCurrent.Key;
                        stIndex._ucSub = (short)i;
                        lstRemovedObjects.Add(stIndex);
                    }
                    
                }
            }

            // Main indices new in this structure get sub-indices from the bare count up to the
            // last sub-index; with two bare objects and last sub-index 4 that adds 2, 3 and 4.
            foreach (KeyValuePair<ushort, Offset> pair in dicAccumulatedOffsets)
            {
                if (!dicAccumulatedOffsetsCurrent.ContainsKey(pair.Key))
                {
                    int iBaseIndex = 0;
                    if (m_dicBareObjects.ContainsKey(pair.Key))
                    {
                        // If the bare objects already reach past the new last sub-index, nothing
                        // is added for this main index.
                        if (m_dicBareObjects[pair.Key].Count > pair.Value._iLastSubIndex)
                        {
                            continue;
                        }

                        iBaseIndex = m_dicBareObjects[pair.Key].Count;
                    }

                    for (int i = iBaseIndex; i < pair.Value._iLastSubIndex + 1; i++)
                    {
                        var stIndex = new ObjectIndexEx();
                        stIndex._usMain = pair.Key;
                        stIndex._ucSub = (short)i;
                        lstAddedObjects.Add(stIndex);
                    }
                }
            }

            return pNewStruct;
        }

        /// <summary>
        /// Returns null, not an exception, when the index is not loaded.
        /// </summary>
        public override CANObjectWrapper GetCANObjectWrapper(UInt16 usMain, byte ucSub)
        {
            ObjectIndex stIndex = new ObjectIndex();
            stIndex.dwMainIndex = usMain;
            stIndex.dwSubIndex = ucSub;

            ObjectIndexEx stIndexEx = new ObjectIndexEx(stIndex);
            if (m_dicAllObjects.ContainsKey(stIndexEx))
            {
                return m_dicAllObjects[stIndexEx];
            }
            return null;
        }

        /// <summary>
        /// Returns 0 for a main index with no bare objects.
        /// </summary>
        public int GetNumBareObjects(UInt16 usIndex)
        {
            if(m_dicBareObjects.ContainsKey(usIndex))
            {
                return m_dicBareObjects[usIndex].Count;
            }
            return 0;
        }

        /// <summary>
        /// Returns owner locations, 0 for the coupler and i+1 for the module behind snapshot i.
        /// Fixed catalog objects belong to the coupler alone. Otherwise the coupler is included
        /// when the object exists but no module extends its main index, or when it is a bare
        /// object.
        /// </summary>
        private List<int> LookupObjectLocation(UInt16 usMain, byte ucSub)
        {
            List<int> lstLocations = new List<int>();

            if(_pStaticDeviceInfo._pCatalogDevice._dicAllFixedObjects.ContainsKey(usMain))
            {
                lstLocations.Add(0);
                return lstLocations;
            }

            if(!m_dicAccumulatedOffsets.ContainsKey(usMain))
            {
                if (m_dicAllObjects.ContainsKey(new ObjectIndexEx(usMain, (short)ucSub)))
                {
                    lstLocations.Add(0);
                }
            }
            else
            {
                Dictionary<byte, CANObjectWrapper> dicSubs;
                if(m_dicBareObjects.TryGetValue(usMain, out dicSubs))
                {
                    if(dicSubs.ContainsKey(ucSub))
                    {
                        lstLocations.Add(0);
                    }
                }
            }

            // The first snapshot whose last sub-index reaches ucSub names the module that adds the
            // object. Later snapshots with the same last sub-index but a changed bit offset add
            // their module too, and the walk stops at the first snapshot whose last sub-index
            // differs.
            bool bInit = false;
            Offset pPrevOffset = null;
            for (int i = 0; i < m_lstAccumulativeOffsets.Count; i++)
            {
                Dictionary<UInt16, Offset> lstTargetOffset = m_lstAccumulativeOffsets[i];
                Offset pCurOffset;
                if (lstTargetOffset.TryGetValue(usMain, out pCurOffset))
                {
                    if(bInit)
                    {
                        if (pPrevOffset._iLastSubIndex == pCurOffset._iLastSubIndex)
                        {
                            if (pPrevOffset._uiBitOffset != pCurOffset._uiBitOffset)
                            {
                                lstLocations.Add(i + 1);
                                pPrevOffset = pCurOffset;
                            }
                        }
                        else
                        {
                            return lstLocations;
                        }
                    }
                    else
                    {
                        if (pCurOffset._iLastSubIndex >= ucSub)
                        {
                            bInit = true;
                            pPrevOffset = pCurOffset;
                            lstLocations.Add(i + 1);
                        }
                    }
                }
            }

            return lstLocations;
        }

        /// <summary>
        /// Turns each location from LookupObjectLocation into the coupler or the connected module
        /// it stands for and passes the list to the object.
        /// </summary>
        private void SetModuleInfo(CANObjectWrapper pObject)
        {
            List<int> lstLocation = LookupObjectLocation(pObject._stOBJEDS.dwMainIndex, pObject._stOBJEDS.dwSubIndex);
            List<IModularUnit> lstModuleCaption = new List<IModularUnit>();
            foreach (int iIndex in lstLocation)
            {
                if(iIndex == 0)
                {
                    lstModuleCaption.Add(m_pCoupler);
                }
                else
                {
                    lstModuleCaption.Add(m_lstConnectedModules[iIndex - 1]);
                }
            }

            pObject.SetModuleCaption(lstModuleCaption);
        }

        /// <summary>
        /// Keeps m_dicBareObjects in step with an object added (non-null) or removed (null) at the
        /// given index; the main index must already have a bare entry, and adding an existing
        /// sub-index throws.
        /// </summary>
        protected override void ChangeInTheList(CANObjectWrapper pObject, ushort usMainIdx, byte ucSub)
        {
            Dictionary<byte, CANObjectWrapper> dicSubs;
            dicSubs = m_dicBareObjects[usMainIdx];

            if (pObject != null)
            {
                dicSubs.Add(ucSub, pObject);
            }
            else
            {
                dicSubs.Remove(ucSub);
            }
        }

        /// <summary>
        /// Ignores null and indices already present, so calling it twice for the same index adds
        /// the object and its record only once.
        /// </summary>
        protected void AddObject(CANObjectWrapper pObject)
        {
            if (pObject != null)
            {
                var stIndexEx = new ObjectIndexEx(pObject._stIndex);
                if (!m_dicAllObjects.ContainsKey(stIndexEx))
                {
                    m_dicAllObjects.Add(stIndexEx, pObject);
                    AddRecordObject(pObject);
                }
            }
        }

        /// <summary>
        /// Does nothing for an index that is not present, which RefreshFixedObjectList relies on
        /// when it removes every unknown sub-index.
        /// </summary>
        protected void RemoveObject(ObjectIndex stIndex)
        {
            var stIndexEx = new ObjectIndexEx(stIndex);
            if (m_dicAllObjects.ContainsKey(stIndexEx))
            {
                m_dicAllObjects.Remove(stIndexEx);
                DeleteRecordObject(stIndex);            
            }
        }
    }
}
