/*
 * ModularDevice keeps a modular node's base coupler and connected modules in step with their IO
 * points, object offsets and PDO mappings. LoadInformation builds all of this from the device or
 * the catalog: module IDs, device information, coupler and module IO points, the offset calculator
 * and the PDO handler, and then it links each active mapped object to its IO point. InsertModule,
 * DeleteModule and MoveModules follow one pattern: save and clear module values, change the
 * device, update m_lstConnectedModules and positions, recompute m_pOffsetCalculator, rebuild
 * mappings with CollectMappedObjectsFromModules, and load the values again. The Check methods only
 * test a changed ID list and change no state. m_pPDOhandler is set only in LoadInformation, so
 * LoadInformation must run before any change method.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;

using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using Belrilor.BrickInterop.CanOpen;
using norlatia.Exceptions;

namespace norlatia.CatalogManager
{
    [Serializable]
    public class ModularDevice : Device, DeviceInfoHandler
    {
        /// <summary>
        /// Gathers the results of one module change: points whose mapping was lost, force-enabled
        /// modules, positions of modules that lost variables, and the variable-location and
        /// semi-static flags that GetWarnings turns into codes.
        /// </summary>
        public class ErrorInformation
        {
            public bool m_bVariableLocation = false;
            public List<IOPointByte> m_lstIOPointsMappingFailed = new List<IOPointByte>();
            public List<IModularUnit> m_lstForceEnabledModules = new List<IModularUnit>();
            public List<int> m_lstLostInVariableModules = new List<int>();

            private bool m_bSemiStaticForceAllActivated = false; // for the error report..
            /// <summary>
            /// Set only by SetSemiStaticForceAllActivatedWarning and read back through
            /// _pWarningPDO; it stays null until that call.
            /// </summary>
            private PDOWrapper m_pWarningPDO = null;

            public PDOWrapper _pWarningPDO
            {
                get{ return m_pWarningPDO;}
            }

            public void SetSemiStaticForceAllActivatedWarning(PDOWrapper pPDO)
            {
                m_pWarningPDO = pPDO;
                m_bSemiStaticForceAllActivated = true;
            }

            /// <summary>
            /// Adds the codes in a fixed order: VariableLocation, IOMapping, ForceEnabled,
            /// SemiStaticForceEnabled. The list is empty when nothing is set. Entries in
            /// m_lstLostInVariableModules produce no code of their own.
            /// </summary>
            public List<LORMENEX_Configuration.InsertModuleCode> GetWarnings()
            {
                List<LORMENEX_Configuration.InsertModuleCode> lstWarnings = new List<LORMENEX_Configuration.InsertModuleCode>();

                if (m_bVariableLocation)
                      lstWarnings.Add(LORMENEX_Configuration.InsertModuleCode.VariableLocation);

                if (m_lstIOPointsMappingFailed.Count != 0)
                      lstWarnings.Add(LORMENEX_Configuration.InsertModuleCode.IOMapping);

                if (m_lstForceEnabledModules.Count != 0)
                      lstWarnings.Add(LORMENEX_Configuration.InsertModuleCode.ForceEnabled);

                if (m_bSemiStaticForceAllActivated)
                      lstWarnings.Add(LORMENEX_Configuration.InsertModuleCode.SemiStaticForceEnabled);

                return lstWarnings;
            }
            
            /// <summary>
            /// Tests the same four conditions as GetWarnings, so it is true exactly when
            /// GetWarnings would return a non-empty list; m_lstLostInVariableModules alone does not
            /// make it true.
            /// </summary>
            public bool _bAnyWarning
            {
                get
                {
                    if (m_bVariableLocation || m_lstIOPointsMappingFailed.Count != 0
                        || m_lstForceEnabledModules.Count != 0 || m_bSemiStaticForceAllActivated)
                        return true;
                    else
                        return false;
                }
            }
           }
        
        /// <summary>
        /// A list of IOPointByte entries with extra lookup state: bit aggregates by index,
        /// per-main-index queues of aggregates, a mapped-object cache and a sorted copy for binary
        /// search.
        /// </summary>
        [Serializable]
        public class IOPoints : List<IOPointByte>
        {
            // multiple bits with same index (index+SI) are stored as several IOPointBits, like this:
            // {3210, List<IOPointBit>}
            //
            // plain bytes are "IOPointBytes" and will only have a single entry, if the statuses and variables
            // don't interleave..
            //
            private Dictionary<uint, IOPointBitAggregate> m_dicBitPoints = new Dictionary<uint, IOPointBitAggregate>();
            /// <summary>
            /// Per-change cache keyed by object index; Confirm empties it at the end of each
            /// change.
            /// </summary>
            private SortedDictionary<ObjectIndexEx, MappedObjectWrapper> lstMappedObjectsCache = new SortedDictionary<ObjectIndexEx, MappedObjectWrapper>();
            /// <summary>
            /// One FIFO queue of aggregates per main index, filled by EnqueueAggregate and drained
            /// by DequeueAggregate. Confirm clears all of it.
            /// </summary>
            private Dictionary<ushort, Queue<IOPointBitAggregate>> m_dicAggregates = new Dictionary<ushort, Queue<IOPointBitAggregate>>();
            /// <summary>
            /// Public work queue of points for the current change; Confirm clears it.
            /// </summary>
            public Queue<IOPointByte> m_lstPointsToBeProcessed = new Queue<IOPointByte>();
            /// <summary>
            /// Sorted snapshot built by PrepareLookup. It stays null until PrepareLookup first
            /// runs, and points added later cannot be found until PrepareLookup runs again.
            /// </summary>
            private List<IOIndex> m_lstCopiedList;

            public SortedDictionary<ObjectIndexEx, MappedObjectWrapper> _lstMappedObjectsCache
            {
                get{ return lstMappedObjectsCache;}
            }

            /// <summary>
            /// Returns the oldest queued aggregate for the bit's main index, or null if none is
            /// queued. It removes the key once its queue is empty, so ContainsKey always means a
            /// non-empty queue.
            /// </summary>
            public IOPointBitAggregate DequeueAggregate(IOPointBit pPointBit)
            {
                if (m_dicAggregates.ContainsKey(pPointBit._usMain))
                {
                    IOPointBitAggregate pAgg = m_dicAggregates[pPointBit._usMain].Dequeue();
                    
                    if (m_dicAggregates[pPointBit._usMain].Count == 0)
                        m_dicAggregates.Remove(pPointBit._usMain);

                    return pAgg;
                }
                else
                    return null;
            }

            /// <summary>
            /// Creates the queue for a main index the first time an aggregate arrives for it and
            /// appends after that, which keeps the FIFO order DequeueAggregate relies on.
            /// </summary>
            public void EnqueueAggregate(IOPointBitAggregate pAgg)
            {
                if (!m_dicAggregates.ContainsKey(pAgg._usMain))
                {
                    Queue<IOPointBitAggregate> lstAggs = new Queue<IOPointBitAggregate>();
                    lstAggs.Enqueue(pAgg);
                    m_dicAggregates.Add(pAgg._usMain, lstAggs);
                }
                else
                    m_dicAggregates[pAgg._usMain].Enqueue(pAgg);
            }

            public Dictionary<uint, IOPointBitAggregate> _dicBitPoints
            {
                get { return m_dicBitPoints; }
                set { m_dicBitPoints = value; }
            }


            /// <summary>
            /// Must run after points are registered and before any Lookup. SetNewOffsetsToModules
            /// calls it after every registration pass. Capacity only sets the initial size of the
            /// copy.
            /// </summary>
            public void PrepareLookup()
            {
                m_lstCopiedList = new List<IOIndex>(this.Capacity);
                foreach (IOIndex pIndex in this)
                    m_lstCopiedList.Add(pIndex);

                // Sorting with the same comparer that Lookup hands to BinarySearch keeps the
                // search valid; with any other order BinarySearch could miss entries that are
                // present.
                m_lstCopiedList.Sort(new IOIndexCompare());
            }

            public IOPointByte Lookup(Belrilor.BrickInterop.CanOpen.ObjectIndex stIndex)
            {
                return Lookup(stIndex.dwMainIndex, stIndex.dwSubIndex);
            }

            /// <summary>
            /// BinarySearch returns a negative value on a miss, which becomes null. On a hit the
            /// element is cast back to IOPointByte, because the snapshot holds the IOIndex entries
            /// taken from this list.
            /// </summary>
            public IOPointByte Lookup(ushort usMain, byte ucSub)
            {
                int iIndex = m_lstCopiedList.BinarySearch(new IOIndex(usMain, ucSub), new IOIndexCompare());
                if (iIndex < 0)
                    return null;

                return (IOPointByte)m_lstCopiedList[iIndex];
            }

            /// <summary>
            /// Ends a change cycle by emptying the per-change queues and cache and marking every
            /// bit in m_dicBitPoints as no longer newly added. Both LoadInformation and
            /// CollectMappedObjectsFromModules call it after mapping has been set.
            /// </summary>
            public void Confirm()
            {
                m_dicAggregates.Clear();
                m_lstPointsToBeProcessed.Clear();
                lstMappedObjectsCache.Clear();
                foreach (IOPointBitAggregate pAgg in m_dicBitPoints.Values)
                    foreach (IOPointBit pBit in pAgg._lstBitPoints)
                        pBit.m_bIsNewlyAddedBit = false;
            }

            /// <summary>
            /// Delegates to IOIndex.CompareTo, so sorting in PrepareLookup and searching in Lookup
            /// use one ordering.
            /// </summary>
            private class IOIndexCompare : System.Collections.Generic.IComparer<IOIndex>
            {
                #region IComparer Members

                public int Compare(IOIndex x, IOIndex y)
                {
                    return x.CompareTo(y);
                }

                #endregion
            }
        }

    

        /// <summary>
        /// Shared registry of IO points from the base coupler and all connected modules. Check,
        /// RegisterMappedObject and the PDO handler find points in it by object index.
        /// </summary>
        protected IOPoints m_pIOPoints = new IOPoints();
        private bool m_bManualObjectMapping = false;
        /// <summary>
        /// True when the device was built for an existing node (bIsNew false). LoadInformation then
        /// reads the module list from the device instead of the catalog and hands the flag to the
        /// strategies.
        /// </summary>
        private bool m_Uploaded = false;
        protected BaseCoupler m_pBaseCoupler = null;
        /// <summary>
        /// Ordered by slot: the module at list index i has the 1-based _iPosition i+1, and every
        /// change method renumbers to keep this true.
        /// </summary>
        protected List<ConnectedModule> m_lstConnectedModules = new List<ConnectedModule>();
        private ObjectSortMethod m_eObjectSortMethod = ObjectSortMethod.InNode;	// do not confuse with user object sort method which makes no sense here
        /// <summary>
        /// Created in LoadInformation. ClearModuleMapping, SetNewOffsetsToModules and MapAndRemove
        /// use it, so they need LoadInformation to have run.
        /// </summary>
        private AutoPDOHandler m_pPDOhandler = null;
        private bool m_bSortModeHasBeenAnswered = false;

        public bool _bSortModeHasBeenAnswered
        {
            get{return m_bSortModeHasBeenAnswered;}
            set{m_bSortModeHasBeenAnswered = value;}
        }

        public NodeWrapper _pOwnerNode
        {
            get{return m_pOwnerNode;}
        }

        public ObjectSortMethod _eObjectSortMethod
        {
            get{ return m_eObjectSortMethod; }
            set{ m_eObjectSortMethod = value; }
        }

        public AutoPDOHandler _pPDOhandler
        {
            get{return m_pPDOhandler;}
        }


        public bool _bManualObjectMapping
        {
            get{return m_bManualObjectMapping;}
            set{m_bManualObjectMapping = value;}
        }

        /// <summary>
        /// Removes from m_pIOPoints the points of every previous module from index iPosition on,
        /// then refreshes the PDO lists. If iPosition equals the previous count, nothing after the
        /// change point existed and it returns at once. Example: five previous modules and
        /// iPosition 2 clears the modules at indices 2, 3 and 4.
        /// </summary>
        private void ClearModuleMapping(int iPosition, List<ConnectedModule> lstPrevConnectedModules, ErrorInformation pErrors)
        {
            if (lstPrevConnectedModules.Count == iPosition)
                return;

            // clear all mapped objects from deleted modules..
			int i;
            for (i = iPosition; i < lstPrevConnectedModules.Count; i++)
            {
                foreach (KeyValuePair<ushort, List<IOPoint>> keyValPair in lstPrevConnectedModules[i]._dicIO_Points)
                    foreach(IOPoint pIOPoint in keyValPair.Value)
                        pIOPoint.Remove(m_pIOPoints, pErrors);
            }

            m_pPDOhandler.RefreshPDOLists();

            return;
        }

        /// <summary>
        /// Chooses the changed module. If the list grew or kept its size, it is the new module at
        /// iPosition, and scanning starts at iPosition+1 for an insert or at iPosition for a move.
        /// If the list shrank, it is the removed module from the previous list. Example: 4 previous
        /// and 5 current modules with iPosition 2 scan from index 3.
        /// </summary>
        private bool VariableMislocationCheck(int iPosition, List<ConnectedModule> lstPrevConnectedModules, ErrorInformation pErrorInfo)
        {
            // ensure that variables are kept where they were defined
            ConnectedModule pAffectedModule = null;
            int iAffectedPosition = 0;

            if (lstPrevConnectedModules.Count <= m_lstConnectedModules.Count)
            {
                if (lstPrevConnectedModules.Count == m_lstConnectedModules.Count)
                    iAffectedPosition = iPosition;
                else
                    iAffectedPosition = iPosition + 1;

                pAffectedModule = m_lstConnectedModules[iPosition];
            }
            else
            {
                iAffectedPosition = iPosition;
                pAffectedModule = lstPrevConnectedModules[iPosition];
            }
            


            //the input-side bits of connected modules that have variables:
            List<ushort> lstBitStarts = new List<ushort>();
            
            // Collects the byte keys of the changed module that hold bit points; only points under
            // those keys in later modules are tested.
            foreach (KeyValuePair<ushort, List<IOPoint>> keyValPair in pAffectedModule._dicIO_Points)
                foreach (IOPoint pSample in keyValPair.Value)
                if (pSample is IOPointBit)
                {
                      lstBitStarts.Add(keyValPair.Key);
                }

            List<IOPoint> lstAffectedPoints = new List<IOPoint>();
            bool bVarAffected = false;

            int iVarsTested = 0;
            for (int i = iAffectedPosition; i < m_lstConnectedModules.Count; i++)
                foreach(ushort usStartByte in lstBitStarts)
                {
                    // Each affected point loses its variable ID here, so a variable does not
                    // follow its bits to a new address.
                    if (m_lstConnectedModules[i]._dicIO_Points.ContainsKey(usStartByte))
                    foreach(IOPoint pAffectedByte in m_lstConnectedModules[i]._dicIO_Points[usStartByte])
                    if (pAffectedByte.VariableAffected())
                    {
                        lstAffectedPoints.Add(pAffectedByte);
                        pAffectedByte.EraseVarID();
                        bVarAffected = true;
                        iVarsTested++;
                    }
                }

            // Records every module sharing an affected point, without duplicates. The changed
            // module's own position is then added even when no variable was affected.
            foreach (IOPoint pPoint in lstAffectedPoints)
                foreach (int iPos in pPoint._lstSharingModules)
                if(!pErrorInfo.m_lstLostInVariableModules.Contains(iPos))
                    pErrorInfo.m_lstLostInVariableModules.Add(iPos);

            if(!pErrorInfo.m_lstLostInVariableModules.Contains(pAffectedModule._iPosition))
                pErrorInfo.m_lstLostInVariableModules.Add(pAffectedModule._iPosition);

            return bVarAffected;
        }



        /// <summary>
        /// The order matters. Old points after iPosition are removed first, so m_pIOPoints keeps
        /// only unchanged modules when the shifted ones are registered again with new offsets.
        /// Mapping then needs the lookup that SetNewOffsetsToModules prepares, and Confirm runs
        /// last, after the variable check. Callers must have updated m_pOffsetCalculator already.
        /// </summary>
        private ErrorInformation CollectMappedObjectsFromModules(int iPosition, List<ConnectedModule> lstPrevConnectedModules)
        {
            // AFTER A CHANGE TO THE CONNECTED MODULES

            // work only on the modules that had an effect after iPosition, copy existing structures from thereon
            ErrorInformation pErrors = new ErrorInformation();

            ClearModuleMapping(iPosition, lstPrevConnectedModules, pErrors);
            
            // now set the offsets:
            SetNewOffsetsToModules((ushort)iPosition, pErrors);

            // and last, map and remove:
            List<IOPointByte> lstLostAssigned = MapAndRemove(pErrors);
            // Points whose assignment was lost while remapping count as IOMapping warnings.
            pErrors.m_lstIOPointsMappingFailed.AddRange(lstLostAssigned);
            pErrors.m_bVariableLocation = VariableMislocationCheck(iPosition, lstPrevConnectedModules, pErrors);

            m_pIOPoints.Confirm();
            return pErrors;

        }

        /// <summary>
        /// For each module from usPosition on, applies its offset from the calculator's per-module
        /// list (same index), tells it about the PDO handler, and registers its points.
        /// PrepareLookup then rebuilds the sorted snapshot. The return value is the point count
        /// from before registration, and the callers here ignore it.
        /// </summary>
        private int SetNewOffsetsToModules(ushort usPosition, ErrorInformation pErrors)
        {
            int iNew = m_pIOPoints.Count; 

            for (ushort i = usPosition; i < m_lstConnectedModules.Count; ++i)
            {
                m_lstConnectedModules[i].SetOffset(m_pOffsetCalculator._lstOffsetsPerModule[i], m_dicSupportedModules);

                m_lstConnectedModules[i].AfterSetOffsetNewlyAdded(m_pPDOhandler);

                foreach (KeyValuePair<ushort, List<IOPoint>> keyValuePair in m_lstConnectedModules[i]._dicIO_Points)
                    foreach (IOPoint pPoint in keyValuePair.Value)
                        pPoint.Register(m_pIOPoints, pErrors);
            }

            m_pIOPoints.PrepareLookup();

            return iNew;
        }


        public List<IOPointByte> MapAndRemove(ErrorInformation pErrors)
        {
            // The last argument is true only for the InNode sort method, the field's initial
            // value.
            return m_pPDOhandler.MapObjectsByNode(m_pIOPoints, m_pDeviceInformation, pErrors, (m_eObjectSortMethod == ObjectSortMethod.InNode));
        }

        /// <summary>
        /// Builds the whole structure in order: module IDs, device information, base coupler
        /// points, connected modules, offsets, PDO handler, module points, and then the existing
        /// PDO mappings. Each step feeds the next.
        /// </summary>
        public override void LoadInformation()
        {
            object varResult;
            // An uploaded device reports its connected modules itself. Otherwise the IDs come from
            // the catalog device. Either way they are appended to m_lstConnectedModuleIDs.
            if (m_Uploaded)
            {
                using (norlatia.CoBrickWrappers.ThreadGuarding.IEditDevice pCoBrick = m_pOwnerNode.GetCoBrickInterface())
                {
                    pCoBrick.GetModuleList(ModuleListKind.mlConnected, out varResult);
                    m_lstConnectedModuleIDs.AddRange((ushort[])varResult);
                }
            }
            else
                m_lstConnectedModuleIDs.AddRange(m_pCatalogDevice._lstConnectedModuleIDs);


            // note: handler order must be the same as the order defined in the PDF-file

            if (!m_pDeviceInformation._bHasBareObjects)
            {
                // When the device information lacks bare objects, their base subindices are
                // computed from the node's full object list and the module IDs before Load.
                OffsetCalculator pOffsetCalc = new OffsetCalculator();
                m_pOwnerNode.GetObjectList(ObjectKind.okAll, AttributeKind.akAll, out varResult);
                pOffsetCalc.CalculateBareObjects(
                    m_lstConnectedModuleIDs, m_dicSupportedModules, (Array)varResult);

                m_pDeviceInformation.SetCalculatedBaseSubIndices(pOffsetCalc._dicBareObjectBaseIndices);
                m_pDeviceInformation.Load(); // then we can load the PDFs since the objects are in their right place..
            }
            else
                m_pDeviceInformation.Load();

            // Both collections are rebuilt from scratch below.
            m_lstConnectedModules.Clear();
            m_pIOPoints.Clear();

            StrategyGeneric pStrategy;
            // This one catalog key selects the digital strategy, and every other device uses the
            // generic one. CreateConnectedModule repeats the same test for each module.
            if (m_pCatalogDevice.bstrDeviceCatalogKey == "PFHTB_001E")
                pStrategy = new StrategyDigitalLORMENEX(m_Uploaded);
            else
                pStrategy = new StrategyGeneric(m_Uploaded);
            m_pBaseCoupler = new BaseCoupler(m_pDeviceInformation, m_pCatalogDevice, pStrategy);
            ErrorInformation pErrors = new ErrorInformation();

            // Coupler points are registered before any module points.
            foreach (KeyValuePair<ushort, List<IOPoint>> keyValuePair in m_pBaseCoupler._dicIO_Points)
                foreach (IOPoint pPoint in keyValuePair.Value)
                    pPoint.Register(m_pIOPoints, pErrors);

            // now set the ConnectedModules:
			int i;
            for (i = 0; i < m_lstConnectedModuleIDs.Count; ++i)
            {
                // Module positions are 1-based, so list index i gets position i+1.
                ConnectedModule pConnectedModule = CreateConnectedModule(m_lstConnectedModuleIDs[i], i + 1, m_dicSupportedModules, m_Uploaded);
                m_lstConnectedModules.Add(pConnectedModule);
            }

            // and tell them to the Device Information and the Base coupler:
            m_pDeviceInformation.SetBaseCouplerAndModuleList(m_pBaseCoupler, m_lstConnectedModules);

            // apply object module offsets:
            m_pOffsetCalculator = m_pDeviceInformation.ApplyDifferences(null, m_lstConnectedModuleIDs);
                
            // get the user defined order:
            m_pDeviceInformation.GetUserObjectList();

            // init PDO Handler:
            m_pPDOhandler = new AutoPDOHandler(m_pOwnerNode._lstAllPDOs, m_pDeviceInformation);
            foreach (PDOWrapper pPDO in m_pOwnerNode._lstAllPDOs)
                pPDO.LoadPDOInformation(this);

            // now set the offsets:
            SetNewOffsetsToModules(0, pErrors);

            m_pIOPoints.Confirm();

            // map each PDO as in the network:
            foreach (PDOWrapper pPDO in m_pOwnerNode._lstAllPDOs)
                foreach (MappedObjectWrapper pMapped in pPDO._lstMappedObjects)
                    RegisterMappedObject(pMapped);
        }

/// <summary>
/// Tests an insert on a copy of the ID list and leaves the device untouched. The 1-based "insert
/// after" position is the 0-based insert index. Example: IDs [10,20,30] with 40 after position 1
/// become [10,40,20,30]. A null module skips the variable test.
/// </summary>
public override LORMENEX_Configuration.InsertModuleCode CheckInserting(ushort usModuleID, ushort usPosition1basedInsertAfter)
        {
            var lstModuleIDs = new List<ushort>(m_lstConnectedModuleIDs);
            lstModuleIDs.Insert(usPosition1basedInsertAfter, usModuleID);
            return Check(lstModuleIDs, null);
        }

        /// <summary>
        /// Returns the first failing code. Memory staggering gives AddressGap, and any added object
        /// with subindex 0xFF or higher gives TooManySubIndex. Only when a module is passed (the
        /// delete case) are removed objects checked for assigned variables. Differences are
        /// computed against the current accumulative offsets.
        /// </summary>
        private LORMENEX_Configuration.InsertModuleCode Check(List<ushort> lstConnectedModuleIDs, ConnectedModule pConnectedModule)
        {
                // before adding a module, check wheter this is allowed:

            // get all objects that are affected:
			List<ObjectIndexEx> lstAddedObjects;
            List<ObjectIndexEx> lstRemovedObjects;
			bool bMemoryStaggering;

            // 1. calculate the new memory location
            m_pDeviceInformation.GetDifferences(m_pOffsetCalculator._lstAccumulativeOffsets,
                lstConnectedModuleIDs, out lstAddedObjects, out lstRemovedObjects, out bMemoryStaggering);


            if (bMemoryStaggering)
                return LORMENEX_Configuration.InsertModuleCode.AddressGap;

            // 2. check that the subindices are not too many
            foreach (ObjectIndexEx ox in lstAddedObjects)
                if (ox._ucSub >= 0xFF)
                    return LORMENEX_Configuration.InsertModuleCode.TooManySubIndex;

            // if it is a new module, it can't have any variables loaded, so:
            if (pConnectedModule != null)
                
            // 3. check that the objects will only move when they don't have any variables assigned
                foreach (ObjectIndexEx ox in lstRemovedObjects)
                {
                    // The if without braces above governs this whole foreach. A removed object
                    // that has no IO point is skipped.
                    IOPointByte pOverlappedPoint = m_pIOPoints.Lookup(ox._usMain, (byte)ox._ucSub);
                    if (pOverlappedPoint != null)
                    {
                        if (pOverlappedPoint.CheckVariableDisappearing(pConnectedModule))
                            return LORMENEX_Configuration.InsertModuleCode.VariableAssigned;
                    }
                }
            return LORMENEX_Configuration.InsertModuleCode.OK;
        }

        /// <summary>
        /// usFrom is 1-based. usTo is the 0-based index in the list after removal. Example:
        /// [10,20,30] with usFrom 1 and usTo 2 gives [20,30] and then [20,30,10].
        /// </summary>
        public override LORMENEX_Configuration.InsertModuleCode CheckMoving(ushort usFrom, ushort usTo)
        {
            var lstModuleIDs = new List<ushort>(m_lstConnectedModuleIDs);
            var usID = lstModuleIDs[usFrom - 1];

            lstModuleIDs.RemoveAt(usFrom - 1);
            lstModuleIDs.Insert(usTo, usID);

            return Check(lstModuleIDs, null);
        }

        /// <summary>
        /// A module with an assigned variable is refused at once. Otherwise the module is passed to
        /// Check, so the objects it takes away are also tested for variables.
        /// </summary>
        public override LORMENEX_Configuration.InsertModuleCode CheckDeleting(ushort usPosition)
        {
            ConnectedModule pModule = m_lstConnectedModules[usPosition - 1];

            if (pModule._bIsVarAssigned)
                return LORMENEX_Configuration.InsertModuleCode.VariableAssigned;

            var lstModuleIDs = new List<ushort>(m_lstConnectedModuleIDs);
            lstModuleIDs.RemoveAt(usPosition - 1);
            
            return Check(lstModuleIDs, pModule);
        }

        /// <summary>
        /// Values are saved, then cleared, before the device list changes, and loaded with the new
        /// offsets at the end. The one-argument DeleteModule removes the module from the device
        /// before the local list changes.
        /// </summary>
        public LORMENEX_Configuration.InsertModuleCode DeleteModule(ushort usPosition, out ErrorInformation pErrors)
        {
            foreach (ConnectedModule pModule in m_lstConnectedModules)
                pModule.SaveValues(m_dicSupportedModules, m_pOwnerNode);

            foreach (ConnectedModule pModule in m_lstConnectedModules)
                pModule.ClearObjectValues(m_dicSupportedModules, m_pOwnerNode);
            
			DeleteModule(usPosition);

            // This copy still holds the removed module and serves as the previous list for
            // clearing mappings and the variable check.
            List<ConnectedModule> lstPrevConnected = new List<ConnectedModule>(m_lstConnectedModules);
            m_lstConnectedModules.RemoveAt(usPosition - 1);

            // update the positions:
			int i;
            // Only modules after the gap move. Example: deleting position 2 of 4 renumbers the
            // former positions 3 and 4 to 2 and 3.
            for (i = usPosition - 1; i < m_lstConnectedModules.Count; ++i)
                m_lstConnectedModules[i]._iPosition = i+1;

            // update the offset calculator:			
            m_pOffsetCalculator = m_pDeviceInformation.ApplyDifferences(m_pOffsetCalculator._lstAccumulativeOffsets, m_lstConnectedModuleIDs);


            // usPosition-1 is the 0-based index where the layout starts to differ.
            pErrors = CollectMappedObjectsFromModules(usPosition - 1, lstPrevConnected);

            for (i = 0; i < m_lstConnectedModules.Count; ++i)
                m_lstConnectedModules[i].LoadValues(m_pOffsetCalculator._lstOffsetsPerModule[i], m_dicSupportedModules, m_pOwnerNode);

            if (pErrors._bAnyWarning)
                return LORMENEX_Configuration.InsertModuleCode.Warnings;

            return LORMENEX_Configuration.InsertModuleCode.OK;
        }

        /// <summary>
        /// Every module of the digital device gets its own digital strategy built with its module
        /// ID. Other devices get a generic strategy.
        /// </summary>
        private ConnectedModule CreateConnectedModule(ushort usID, int iPos, Dictionary<ushort, Module> pdicSupportedModules, bool bUploaded)
        {
            // factory method for connected module
            // distinguish between a module and an expandable ones
            StrategyGeneric pStrategy;
            if (m_pCatalogDevice.bstrDeviceCatalogKey == "PFHTB_001E")
                pStrategy = new StrategyDigitalLORMENEX(usID, bUploaded);
            else
                pStrategy = new StrategyGeneric(bUploaded);


            return new ConnectedModule(usID, iPos, pdicSupportedModules, bUploaded, pStrategy);
        }


        public LORMENEX_Configuration.InsertModuleCode InsertModule(ushort usModuleID, ushort usPosition1basedInsertAfter, out ErrorInformation pErrors)
        {
            // Stays null on the CoBrickError and BadModule returns.
            pErrors = null;

            // save all values before disturbing the obejct list:
            foreach (ConnectedModule pModule in m_lstConnectedModules)
                pModule.SaveValues(m_dicSupportedModules, m_pOwnerNode);

            foreach(ConnectedModule pModule in m_lstConnectedModules)
                pModule.ClearObjectValues(m_dicSupportedModules, m_pOwnerNode);
            
            // Values were already saved and cleared above; if the device call fails, they are
            // loaded again before the method returns.
            if (base.InsertModule(usModuleID, usPosition1basedInsertAfter) == LORMENEX_Configuration.InsertModuleCode.CoBrickError)
            {
                RestoreAfterFailedInsert();
                return LORMENEX_Configuration.InsertModuleCode.CoBrickError;
            }

            // Snapshot of the layout before the insert, used as the previous list by
            // CollectMappedObjectsFromModules.
            List<ConnectedModule> lstPrevConnected = new List<ConnectedModule>(m_lstConnectedModules);
            // The new module sits at 0-based index usPosition1basedInsertAfter and takes 1-based
            // position usPosition1basedInsertAfter+1. It is never marked as uploaded.
            m_lstConnectedModules.Insert(usPosition1basedInsertAfter, CreateConnectedModule(usModuleID, usPosition1basedInsertAfter + 1, m_dicSupportedModules, false));

            // update the positions:
			int i;
            for (i = usPosition1basedInsertAfter; i < m_lstConnectedModules.Count; ++i)
                m_lstConnectedModules[i]._iPosition = i+1;

            // Kept so that the IllegalObject path can put the old calculator back.
            OffsetCalculator pHoldCalc = m_pOffsetCalculator;

            // update the offset calculator:
            try
            {
                m_pOffsetCalculator = m_pDeviceInformation.ApplyDifferences(m_pOffsetCalculator._lstAccumulativeOffsets, m_lstConnectedModuleIDs);
            }
            catch (IllegalObject)
            {
                // Rolls the insert back: the module leaves the device at its 1-based position, the
                // calculator is restored, and the module leaves the list before renumbering.
                DeleteModule((ushort)(usPosition1basedInsertAfter + 1));
                m_pOffsetCalculator = pHoldCalc;
                m_lstConnectedModules.RemoveAt(usPosition1basedInsertAfter);

                // update the positions:
                for (i = usPosition1basedInsertAfter; i < m_lstConnectedModules.Count; ++i)
                    m_lstConnectedModules[i]._iPosition = i + 1;

                return LORMENEX_Configuration.InsertModuleCode.BadModule;
            }

            // The change starts at the new module's 0-based index.
            pErrors = CollectMappedObjectsFromModules(usPosition1basedInsertAfter, lstPrevConnected);

            for (i = 0; i < m_lstConnectedModules.Count; ++i)
                m_lstConnectedModules[i].LoadValues(m_pOffsetCalculator._lstOffsetsPerModule[i], m_dicSupportedModules, m_pOwnerNode);

            if (pErrors._bAnyWarning)
                return LORMENEX_Configuration.InsertModuleCode.Warnings;

            return LORMENEX_Configuration.InsertModuleCode.OK;
        }

        public LORMENEX_Configuration.InsertModuleCode MoveModules(ushort usFrom, ushort usTo, out ErrorInformation pErrors)
        {
            // Stays null on the CoBrickError return.
            pErrors = null;

            ushort usModIndex = (ushort)(usFrom - 1);
            foreach (ConnectedModule pModule in m_lstConnectedModules)
                pModule.SaveValues(m_dicSupportedModules, m_pOwnerNode);

            foreach (ConnectedModule pModule in m_lstConnectedModules)
                pModule.ClearObjectValues(m_dicSupportedModules, m_pOwnerNode);
            
            // Removes the module from the device at its 1-based position before reinserting it at
            // usTo.
            base.DeleteModule(usFrom);

            // Taken before the snapshot, so the previous list still shows the module at its old
            // index.
            ConnectedModule pMod = m_lstConnectedModules[usModIndex];
            List<ConnectedModule> lstPrevConnected = new List<ConnectedModule>(m_lstConnectedModules);
            m_lstConnectedModules.Remove(pMod);

            // On this early return the module has already been deleted from the device and from
            // m_lstConnectedModules, so it is put back at its old place and the values reloaded.
            if (base.InsertModule(pMod._usModuleID, usTo) == LORMENEX_Configuration.InsertModuleCode.CoBrickError)
            {
                m_lstConnectedModules.Insert(usModIndex, pMod);
                RestoreAfterFailedInsert();
                return LORMENEX_Configuration.InsertModuleCode.CoBrickError;
            }


            m_lstConnectedModules.Insert(usTo, pMod);

            // update the positions:
			ushort i;
            // Everything between the old and new index shifts. Example: moving from position 4
            // (index 3) to index 1 renumbers from index 1 onward.
            for (i = Math.Min(usModIndex, usTo); i < m_lstConnectedModules.Count; ++i)
                m_lstConnectedModules[i]._iPosition = i+1;

            // update the offset calculator:			
            m_pOffsetCalculator = m_pDeviceInformation.ApplyDifferences(m_pOffsetCalculator._lstAccumulativeOffsets, m_lstConnectedModuleIDs);
            

            // The smaller index is the first slot whose contents changed.
            pErrors = CollectMappedObjectsFromModules(Math.Min(usModIndex, usTo), lstPrevConnected);

            for (i = 0; i < m_lstConnectedModules.Count; ++i)
                m_lstConnectedModules[i].LoadValues(m_pOffsetCalculator._lstOffsetsPerModule[i], m_dicSupportedModules, m_pOwnerNode);

            if (pErrors._bAnyWarning)
                return LORMENEX_Configuration.InsertModuleCode.Warnings;

            return LORMENEX_Configuration.InsertModuleCode.OK;
        }

        protected override norlatia.CatalogManager.IImportedDeviceEx GetCoBrickInterface()
        {
            // The caller owns the returned interface. RecoverPreviousStructure disposes it through
            // a using block.
            return m_pOwnerNode.GetCoBrickInterface();
        }

        public ModularDevice(NodeWrapper pNode, bool bIsNew)
        {
            // A node that is not new counts as uploaded. Only the node and device information are
            // set here, so LoadInformation must follow before use.
            m_Uploaded = !bIsNew;
            m_pOwnerNode = pNode;
            m_pDeviceInformation = new DeviceInformationModular(m_pOwnerNode);
        }

        /// <summary>
        /// Links an active mapped object and its IO point in both directions. Inactive wrappers and
        /// indices with no IO point are ignored without error. Lookup requires PrepareLookup to
        /// have run.
        /// </summary>
        public void RegisterMappedObject(MappedObjectWrapper pMapped)
        {
            // only mapped object will be active, and a wrapper is only created for those..
            if (pMapped._bIsActive)
            {
                ObjectIndex obIndex = pMapped._stObjectIndex;

                IOPointByte pIn = m_pIOPoints.Lookup(obIndex.dwMainIndex, obIndex.dwSubIndex);
                if (pIn == null)
                    return;

                pMapped.SetIOPoint(pIn);
                pIn.Mapped(pMapped, true);
            }
        }

        /// <summary>
        /// A failed base.InsertModule may have put the ID into m_lstConnectedModuleIDs and taken the
        /// modules after the insert position off the device; both go back to m_lstConnectedModules,
        /// whose offsets m_pOffsetCalculator still holds, and the saved values are loaded again.
        /// </summary>
        private void RestoreAfterFailedInsert()
        {
            object varResult;
            // Reads the module list the device now reports, which may differ from
            // m_lstConnectedModules after the failed call.
            using (norlatia.CoBrickWrappers.ThreadGuarding.IEditDevice pCoBrick = m_pOwnerNode.GetCoBrickInterface())
                pCoBrick.GetModuleList(ModuleListKind.mlConnected, out varResult);
            // Makes the device match m_lstConnectedModules again.
            RecoverPreviousStructure(new List<ushort>((ushort[])varResult));
            // Rebuilds the IDs from the modules, dropping any ID the failed insert left behind.
            m_lstConnectedModuleIDs.Clear();
            foreach (ConnectedModule pModule in m_lstConnectedModules)
                m_lstConnectedModuleIDs.Add(pModule._usModuleID);
            // The calculator was not changed on the failure paths, so the old per-module offsets
            // still fit.
            for (int k = 0; k < m_lstConnectedModules.Count; ++k)
                m_lstConnectedModules[k].LoadValues(m_pOffsetCalculator._lstOffsetsPerModule[k], m_dicSupportedModules, m_pOwnerNode);
        }

        /// <summary>
        /// Walks m_lstConnectedModules in order. It appends a module when the device list is too
        /// short, and deletes a mismatching device module at the same slot and checks that slot
        /// again. It then deletes any extra modules at the end. It changes the list passed in.
        /// Example: wanted [10,20], device [10,30,20,40]: it deletes 30 at position 2 and, after
        /// the loop, 40 at position 3.
        /// </summary>
        public void RecoverPreviousStructure(List<ushort> lstCurrentModuleIDs)
        {
            // when a faulty configuration was read, adjust the number of modules:
            using (norlatia.CatalogManager.IImportedDeviceEx pImportedDevice = GetCoBrickInterface())
            {
                ErrorList lstErrors;
                int i = 0;
                for (; i < m_lstConnectedModules.Count; ++i)
                {
                    if (i >= lstCurrentModuleIDs.Count)
                        pImportedDevice.AddModule(m_lstConnectedModules[i]._usModuleID);
                    else if (lstCurrentModuleIDs[i] != m_lstConnectedModules[i]._usModuleID)
                    {
                        // The matching local entry is removed and i goes back one, so the next
                        // device module is compared with the same wanted module.
                        pImportedDevice.DeleteModule((ushort)(i + 1), out lstErrors);
                        lstCurrentModuleIDs.RemoveAt(i);
                        i--;
                    }
                }

                // delete last entries
                for (int j = i; j < lstCurrentModuleIDs.Count; ++j)
                {
                    // Each delete shifts the next surplus module into position i+1, so deleting at
                    // one fixed position clears them all.
                    pImportedDevice.DeleteModule((ushort)(i + 1), out lstErrors);
                }
            }
        }

        /// <summary>
        /// Position 0 means the base coupler, which gets the node's comments. Any other position is
        /// the 1-based module slot, whose comments come from the supported-module entry for its ID.
        /// The chosen unit fills in the ConfigurationData it returns.
        /// </summary>
        public ConfigurationData GetConfigurationData(ushort usPosition, System.Drawing.Image bmpBitmap)
        {
            ushort ushortID;
            string bstrComments;

            if (usPosition == 0)
            {
                ushortID = 0;
                bstrComments = m_pOwnerNode._stDeviceComments.bstrComments;
            }
            else
            {
                ushortID = m_lstConnectedModuleIDs[usPosition - 1];
                bstrComments = m_dicSupportedModules[ushortID]._stModuleCommends;
            }

            // there won't be any screwup because it's not a moudle with the coupler as parent
            // the interface type will be different, but this is okay in this case
            IModularUnit pModule;
            if (usPosition == 0)
            {
                pModule = m_pBaseCoupler;
            }
            else
            {
                pModule = m_lstConnectedModules[usPosition - 1];
            }

            ConfigurationData pObjOut = new ConfigurationData(bmpBitmap, bstrComments, m_pOwnerNode, this);
        
            pModule.SetConfigurationData(pObjOut);


            return pObjOut;
        }

    }


}
