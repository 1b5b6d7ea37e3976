/*
 * Sorts a node's PDOs into digital, analog and free input/output groups, then ties the node's IO
 * points to PDO mapped objects. The constructor keeps the caller's PDO list and has
 * RefreshPDOLists build the typed groups from it, so the groups match the list only as of the last
 * refresh. ProcessObjects walks that list: static and semi-static PDOs keep their mapping and
 * decide which IO points stay enabled, dynamic PDOs offer their default objects, and IO points
 * left over go to ScanToEnable together with this handler. GetNextPDO picks the PDO with room for
 * one more object, taking an empty free PDO when the typed group is full.
 */
using System;
using System.Collections.Generic;
using norlatia.CoBrickWrappers.CoBrickNode;
using static norlatia.CatalogManager.ModularDevice;

namespace norlatia.CatalogManager
{
    [Serializable]
    public class AutoPDOHandler
    {
        /// <summary>
        /// Typed groups are chosen from the low node-id byte or from the mapped main indices;
        /// _bIsInNotOut picks the input or output side.
        /// </summary>
        private PDOGroup m_DIN_PDOs;
        private PDOGroup m_DOUT_PDOs;
        private PDOGroup m_AIN_PDOs;
        private PDOGroup m_AOUT_PDOs;
        /// <summary>
        /// Free groups take PDOs of no known module type that have no mapped objects; GetNextPDO
        /// also adds one of them to a full typed group.
        /// </summary>
        private PDOGroup m_FreeINPDOs;
        private PDOGroup m_FreeOUTPDOs;
        /// <summary>
        /// All six groups, in the order DIN, DOUT, AIN, AOUT, free in, free out, exposed through
        /// _lstPDOGroups.
        /// </summary>
        private List<PDOGroup> m_lstPDOGroups = new List<PDOGroup>();

        /// <summary>
        /// Holds the caller's list reference, not a copy, so later calls see any changes the caller
        /// makes to it.
        /// </summary>
        private List<PDOWrapper> m_AllPDOs;

        public PDOGroup DIN_PDOs { get { return m_DIN_PDOs; } }
        public PDOGroup DOUT_PDOs { get { return m_DOUT_PDOs; } }
        public PDOGroup AIN_PDOs { get { return m_AIN_PDOs; } }
        public PDOGroup AOUT_PDOs { get { return m_AOUT_PDOs; } }
        public List<PDOGroup> _lstPDOGroups { get { return m_lstPDOGroups; } }

        /// <summary>
        /// Returns true as soon as any PDO reports the object mapped in its EDS mapping; false when
        /// none does or the list is empty.
        /// </summary>
        public bool GetDefaultStatusForObjectInEDS(ushort usMain, byte ucSub)
        {
            foreach (PDOWrapper pdo in m_AllPDOs)
            {
                if (pdo.HasObjectMappedInEDS(usMain, ucSub))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same scan as GetDefaultStatusForObjectInEDS, but against each PDO's DCF mapping.
        /// </summary>
        public bool GetDefaultStatusForObjectInDCF(ushort usMain, byte ucSub)
        {
            foreach (PDOWrapper pdo in m_AllPDOs)
            {
                if (pdo.HasObjectMappedInDCF(usMain, ucSub))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// All six groups share pDeviceInformation; RefreshPDOLists runs last so the groups are
        /// filled before any mapping call.
        /// </summary>
        public AutoPDOHandler(List<PDOWrapper> lstPDOs, DeviceInformation pDeviceInformation)
        {
            m_DIN_PDOs = new PDOGroup(pDeviceInformation);
            m_DOUT_PDOs = new PDOGroup(pDeviceInformation);
            m_AIN_PDOs = new PDOGroup(pDeviceInformation);
            m_AOUT_PDOs = new PDOGroup(pDeviceInformation);
            m_FreeINPDOs = new PDOGroup(pDeviceInformation);
            m_FreeOUTPDOs = new PDOGroup(pDeviceInformation);

            m_lstPDOGroups.Add(m_DIN_PDOs);
            m_lstPDOGroups.Add(m_DOUT_PDOs);
            m_lstPDOGroups.Add(m_AIN_PDOs);
            m_lstPDOGroups.Add(m_AOUT_PDOs);
            m_lstPDOGroups.Add(m_FreeINPDOs);
            m_lstPDOGroups.Add(m_FreeOUTPDOs);

            m_AllPDOs = lstPDOs;

            RefreshPDOLists();
        }

        public void RefreshPDOLists()
        {
            // Only the four typed groups are emptied before the PDOs are sorted into them again.
            m_DIN_PDOs.Clear();
            m_AIN_PDOs.Clear();
            m_DOUT_PDOs.Clear();
            m_AOUT_PDOs.Clear();

            foreach (PDOWrapper pPDO in m_AllPDOs)
            {
                // Example: a node id of 0x0105 has low byte 5, so it falls to the default branch
                // and is decided by its mapped indices.
                PDOGroup pGroup;
                // The check is based on the node id first byte.
                switch (pPDO._usNodeID & 0xFF)
                {
                    case 0: // DIO module.
                        // When _bIsInNotOut is true the PDO goes to the output group, otherwise to
                        // the input group; the same rule holds in every branch.
                        pGroup = pPDO._bIsInNotOut == true ? m_DOUT_PDOs : m_DIN_PDOs;
                        break;

                    case 1: // AI module
                    case 2: // AO module
                    case 3: // AIO module
                        pGroup = pPDO._bIsInNotOut == true ? m_AOUT_PDOs : m_AIN_PDOs;
                        break;

                    default: // anything else, we need to check mapped object indices
                        if (pPDO._lstMappedObjects.Count == 0) // empty mapping goes to the free PDOs
                        {
                            pGroup = pPDO._bIsInNotOut == true ? m_FreeOUTPDOs : m_FreeINPDOs;
                            break;
                        }
                        else
                        {
                            pGroup = null; // need to do further check
                        }
                        
                        // Records whether a mapped index matched, so the analog fallback below
                        // runs only when none did.
                        bool boIsSet = false;

                        // The first mapped object whose main index is in either Profile_401 list
                        // decides; for each object the digital list is tried before the analog
                        // one.
                        foreach (MappedObjectWrapper pMappedObj in pPDO._lstMappedObjects)
                        {
                            if (Profile_401.m_aryDigital_IO_Indices.Contains(pMappedObj._usMainIndex))
                            {
                                pGroup = pPDO._bIsInNotOut == true ? m_DOUT_PDOs : m_DIN_PDOs;
                                boIsSet = true;
                                break;
                            }
                            else if (Profile_401.m_aryAnalog_IO_Indices.Contains(pMappedObj._usMainIndex))
                            {
                                pGroup = pPDO._bIsInNotOut == true ? m_AOUT_PDOs : m_AIN_PDOs;
                                boIsSet = true;
                                break;
                            }
                        }                        

                        // This break leaves the switch; the foreach has already ended.
                        if (boIsSet == true)
                        {
                            break;
                        }

                        // default to analog in/out;
                        pGroup = pPDO._bIsInNotOut == true ? m_AOUT_PDOs : m_AIN_PDOs;
                        

                        break;
                }

                // Every branch assigns pGroup before this point, so the null set while checking is
                // always replaced.
                pGroup.Add(pPDO);
            }

            // Load runs once per typed group, after all PDOs have been added.
            m_DIN_PDOs.Load();
            m_AIN_PDOs.Load();
            m_DOUT_PDOs.Load();
            m_AOUT_PDOs.Load();
        }

        #region Mapping Mananger
        /// <summary>
        /// Dynamic PDOs are copied into a dictionary keyed by PDO, and Dictionary.Add throws if the
        /// same PDO appears twice in the list; the result is whatever ProcessObjects returns.
        /// </summary>
        public List<IOPointByte> MapObjectsByNode(IOPoints pIOPoints, DeviceInformation pDevInfo, ErrorInformation pErrors, bool bSort)
        {
            Dictionary<PDOWrapper, List<MappedObjectWrapper>> diMappingTemp = new Dictionary<PDOWrapper, List<MappedObjectWrapper>>();

            foreach (PDOWrapper pdo in m_AllPDOs)
            {
                if (pdo._bIsStatic == false && pdo._bIsSemiStatic == false)
                {
                    diMappingTemp.Add(pdo, new List<MappedObjectWrapper>(pdo._lstMappedObjects));
                }
            }

            return ProcessObjects(pIOPoints, pDevInfo, pErrors, bSort);
        }

        private List<IOPointByte> ProcessObjects(IOPoints pIOPoints, DeviceInformation pDevInfo, ErrorInformation pErrors, bool bSort)
        {
            // Work list of IO points no PDO has claimed yet, sorted by first connected module
            // position, then main and sub index; entries are removed as PDOs claim them.
            List<IOPointByte> lstDisabled = new List<IOPointByte>(pIOPoints);
            lstDisabled.Sort(new IOComparer());

            // IO points whose ScanToEnable returned false; this list is the method's result.
            List<IOPointByte> lstReturningDevice = new List<IOPointByte>();

            // Filled only when bSort is false: every mapped object of every PDO, sorted by main
            // then sub index. When bSort is true it stays empty and dynamic mappings are cleared
            // below.
            List<MappedObjectWrapper> lstPriorty = new List<MappedObjectWrapper>();

            if (bSort == false)
            {
                foreach (PDOWrapper pPDO in m_AllPDOs)
                {
                    lstPriorty.AddRange(pPDO._lstMappedObjects);
                }

                lstPriorty.Sort(new MappedObjectComparer());

                // Each IO point compares the sorted list with the cache before any PDO is
                // processed.
                foreach (IOPointByte io in pIOPoints)
                {
                    io.ScanToDisable(lstPriorty, pIOPoints._lstMappedObjectsCache);
                }
            }

            foreach (PDOWrapper pPDO in m_AllPDOs)
            {
                IOPointByte pIO = null;

                // Static and semi-static PDOs keep their mapping; the loop only decides which of
                // their objects and IO points remain usable.
                if (pPDO._bIsStatic == true ||
                    pPDO._bIsSemiStatic == true)
                {
                    // boStatic turns false at the first mapped object missing from the device and
                    // stays false, so every later object of this PDO also takes the else branch;
                    // boFound makes EnablePDO run once, on the first existing object.
                    bool boStatic = true;
                    bool boAllValid = true;
                    bool boFound = true;

                    // Counts objects that have an IO point and come before the first disabled or
                    // missing one. Example: four objects, current 4, max 8, IO points enabled,
                    // enabled, disabled, enabled give 2, because boAllValid stays false after the
                    // third.
                    int iNumMappedObjects = 0;
                    int iOriginalCurrentMappedObject = pPDO._iCurrentNumObject;
                    bool boMaxedOut = pPDO._iCurrentNumObject == pPDO._iMaxNumObject;

                    foreach (MappedObjectWrapper mappedObj in pPDO._lstMappedObjects)
                    {
                        // Taking the object out of the cache spares it from RemoveMappingSelf at
                        // the end of this method.
                        pIOPoints._lstMappedObjectsCache.Remove(new ObjectIndexEx(mappedObj._stObjectIndex));

                        pIO = pIOPoints.Lookup(mappedObj._stObjectIndex);

                        if (pDevInfo.CheckObjectExistense(mappedObj._stObjectIndex) == true && boStatic != false)
                        {
                            if (boFound == true)
                            {
                                pPDO.EnablePDO(true);
                                boFound = false;
                            }
                            mappedObj.ToggleExists(pDevInfo.GetCANObjectWrapper(mappedObj._stObjectIndex));
                            
                            if (pIO != null)
                            {
                                // Reads the IO point's enabled flag before the assignment below
                                // overwrites it.
                                boAllValid &= pIO._bEnabled;
                                
                                // it's a valid object and already mapped.
                                if (boAllValid)
                                {
                                    iNumMappedObjects++;
                                }

                                pIO.SetStaticMappedObject(mappedObj);
                            }
                            
                        }
                        else
                        {
                            boAllValid = false;
                            boStatic = false;
                            mappedObj.ToggleExists(null);
                        }

                        if (pIO != null)
                        {
                            // The IO point follows boStatic, so points of objects after the first
                            // missing one are disabled; either way the point leaves the work list.
                            pIO._bEnabled = boStatic;
                            lstDisabled.Remove(pIO);
                        }
                        
                    }

                    // Example above: 2 differs from 4 and 4 is below the max of 8, so a warning is
                    // set and the PDO is cut to 2 objects. A PDO already at its maximum gets no
                    // warning but is still cut.
                    if (pPDO._bIsSemiStatic == true)
                    {
                        if (boMaxedOut == false && iNumMappedObjects != iOriginalCurrentMappedObject)
                        {
                            pErrors.SetSemiStaticForceAllActivatedWarning(pPDO);
                        }
                        pPDO.SetNumberOfMappedObjects(iNumMappedObjects);
                    }
                }
                else
                {
                    // With bSort true the old mapping is dropped and rebuilt from the default
                    // objects.
                    if (bSort == true)
                    {
                        pPDO.ClearMapping();
                    }
                    // Each default object's IO point tries this PDO through ScanToEnable, and it
                    // leaves the work list whether or not that succeeds.
                    foreach (ObjectIndexEx pIndex in pPDO._lstDefaultObjects)
                    {
                        pIO = pIOPoints.Lookup(pIndex._stIndex);
                        
                        if (pIO != null)
                        {
                            if (pIO.ScanToEnable(lstPriorty, pIOPoints._lstMappedObjectsCache, pPDO, pDevInfo) == false)
                            {
                                lstReturningDevice.Add(pIO);
                            }
                            lstDisabled.Remove(pIO);
                        }
                    }
                }
            }

            // What remains are IO points that no PDO referenced. With bSort false, a point already
            // mapped to an object in lstPriorty is left alone; all others get ScanToEnable with
            // this handler.
            foreach (IOPointByte pIO in lstDisabled)
            {
                if (bSort == true || pIO._pMappedObject == null || lstPriorty.Contains(pIO._pMappedObject) == false)
                {
                    if (pIO.ScanToEnable(lstPriorty, pIOPoints._lstMappedObjectsCache, pDevInfo, this) == false)
                    {
                        lstReturningDevice.Add(pIO);
                    }
                }
            }

            // Mapped objects still in the cache after all scans lose their mapping.
            foreach (MappedObjectWrapper pUnmatched in pIOPoints._lstMappedObjectsCache.Values)
            {
                pUnmatched.RemoveMappingSelf();
            }

            return lstReturningDevice;
        }

        public PDOWrapper GetNextPDO(IOPoint pObject)
        {
            Profile_401.IO_TYPE ucObjType = pObject._eIO_TYPE;
            // Size in bytes: a 16-bit object gives 2.
            int iObjByteSize = pObject._iBitSize / 8;
            PDOGroup pPDOGroup;

            // Also picks the free group that is searched when the first group has no room.
            bool boIsIn = false;

            switch (ucObjType)
            {
                case Profile_401.IO_TYPE.DIN:
                    boIsIn = true;
                    pPDOGroup = m_DIN_PDOs;
                    break;

                case Profile_401.IO_TYPE.DOUT:
                    boIsIn = false;
                    pPDOGroup = m_DOUT_PDOs;
                    break;

                case Profile_401.IO_TYPE.AIN:
                    boIsIn = true;
                    pPDOGroup = m_AIN_PDOs;
                    break;

                case Profile_401.IO_TYPE.AOUT:
                    boIsIn = false;
                    pPDOGroup = m_AOUT_PDOs;
                    break;

                default:
                    boIsIn = pObject._bIsInput;
                    // For other IO types the object's own input flag chooses a free group, which
                    // is then searched first.
                    pPDOGroup = boIsIn == true ? m_FreeOUTPDOs : m_FreeINPDOs;
                    break;
            }

            // Takes the first PDO without static mapping that still has room in its 8 bytes: with
            // _iMapLength 6, a 16-bit object (2 bytes) fits and a 32-bit object (4 bytes) does
            // not.
            foreach (PDOWrapper pPDO in pPDOGroup)
            {
                if (iObjByteSize <= (8 - pPDO._iMapLength) && pPDO._stPDOInfo.bHasStaticMapping == false)
                {
                    return pPDO;
                }
            }

            // no more PDO available, so try unused PDOs
            PDOGroup pFreeGroup = boIsIn == true ? m_FreeINPDOs : m_FreeOUTPDOs;

            // Fallback: the first empty, non-static PDO of the free group for this direction. It
            // is added to the group searched above so later calls find it there; null when none
            // qualifies.
            foreach (PDOWrapper pPDO in pFreeGroup)
            {
                if (pPDO._lstMappedObjects.Count == 0 && pPDO._stPDOInfo.bHasStaticMapping == false)
                {
                    pPDOGroup.Add(pPDO);

                    return pPDO;
                }
            }

            return null;
        }

        #endregion

        #region Comparer for sorting

        /// <summary>
        /// Orders IO points by the position of their first connected module, then by main index,
        /// then by sub index; ProcessObjects sorts its work list this way.
        /// </summary>
        private class IOComparer : IComparer<IOPointByte>
        {
#region IComparer<IOPointByte> Members

            public int Compare(IOPointByte pX, IOPointByte pY)
            {
                int iModX = pX.GetConnectedModule(0)._iPosition;
                int iModY = pY.GetConnectedModule(0)._iPosition;

                // Subtracting ushort or byte values widens them to int, so the difference cannot
                // overflow and its sign gives the order.
                if (iModX == iModY)
                {
                    if (pX._usMain == pY._usMain)
                    {
                        return pX._ucSub - pY._ucSub;
                    }

                    return pX._usMain - pY._usMain;
                }

                return iModX - iModY;
            }
#endregion
        }

        /// <summary>
        /// Orders mapped objects by main index, then by sub index; ProcessObjects sorts lstPriorty
        /// this way.
        /// </summary>
        private class MappedObjectComparer : IComparer<MappedObjectWrapper>
        {
#region IComparer<MappedObjectWrapper> Members

            public int Compare(MappedObjectWrapper pX, MappedObjectWrapper pY)
            {
                if (pX._usMainIndex == pY._usMainIndex)
                {
                    return pX._ucSubIndex - pY._ucSubIndex;
                }
                
                return pX._usMainIndex - pY._usMainIndex;
            }

#endregion
        }
        #endregion Comparer for sorting

    }
}
