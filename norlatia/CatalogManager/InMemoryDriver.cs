/*
 * Models the I/O points of a modular device and binds each one to a mapped object wrapper whose
 * child terminals carry its data. IOPointByte holds one main/sub index and one mapped object. It
 * backs up that object's terminals and presentation before removal, restores them through
 * SetMappedObjectFromCache, and during a scan either keeps its current object, takes one from an
 * index-keyed cache, or creates a new one in a target PDO. IOPointBitAggregate groups IOPointBit
 * members that share a main index into one sub-index of fixed bit size, keeps their enabled flags
 * in step, and rebuilds terminals bit by bit. IOPointBit spreads its bits across one or more
 * aggregates and copies its own slice of their terminals back on backup.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO.Ports;
using System.Diagnostics;

#region IOPointBase

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Binds one main/sub index to a single mapped object. The pair m_lstTerminals and
    /// m_eIOPointRep acts as a backup buffer: BackupTerminals fills it, and the rebuilding methods
    /// consume it and then reset it, so a backup must come before the call that restores it.
    /// </summary>
    [Serializable]
    public class IOPointByte : IOPoint 
    {
        /// <summary>
        /// Presentation held between a backup and a restore. eUnAssigned means nothing is pending,
        /// and every restoring path sets it back to eUnAssigned when it finishes.
        /// </summary>
        protected norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation m_eIOPointRep;

        /// <summary>
        /// The sub-index is not set here; the derived constructors below set m_ucSub and recompute
        /// m_uiKey themselves.
        /// </summary>
        public IOPointByte(UInt16 usMainIndex, Int32 iBitSize, norlatia.CatalogManager.IModularUnit pModule, StrategyGeneric pStrategy)
            : base(usMainIndex, iBitSize, pModule, pStrategy)
        { }

        /// <summary>
        /// A byte point belongs to exactly one module, so the array always has one element.
        /// </summary>
        public override IModularUnit[] GetConnectedModules()
        {
            return new IModularUnit[] { m_pModule };
        }

        /// <summary>
        /// The terminal number is ignored because every terminal of a byte point lies on the same
        /// module.
        /// </summary>
        public override IModularUnit GetConnectedModule(Int32 iTerminalNo)
        {
            return m_pModule;
        }

        /// <summary>
        /// Adds itself to the point set at once, whereas the bit aggregate only queues itself for
        /// later processing.
        /// </summary>
        public override void Register(ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors)
        {
            pPoints.Add(this);
        }
        /// <summary>
        /// Snapshots the current object's children and presentation, then rebuilds the same object
        /// from that snapshot, so the existing terminals and their data are kept while their parent
        /// and IDs are set again. The final reset repeats what SetMappedObjectFromCache already
        /// does and leaves the backup buffer empty.
        /// </summary>
        public virtual void RefreshBackedUpMappedObject()
        {
            m_lstTerminals.Clear();
            m_lstTerminals.AddRange(m_pMappedObject._lstChildren);
            m_eIOPointRep = m_pMappedObject._ePresentation;
            SetMappedObjectFromCache(m_pMappedObject);
            m_lstTerminals.Clear();
            m_eIOPointRep = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned;
        }

        /// <summary>
        /// Precondition: pMappedObject must not be null. A presentation that is still pending from
        /// a backup overrides the new object's own presentation; with nothing pending, the point
        /// adopts the object's presentation. Terminals are then rebuilt from any backed-up list, or
        /// created fresh when the list is empty.
        /// </summary>
        public virtual void SetNewlyAssignedMappedObject(norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper pMappedObject)
        {
            Debug.Assert(pMappedObject != null);

            m_pMappedObject = pMappedObject;
            m_pMappedObject.SetIOPoint(this);
            // Pushing the pending presentation here lets a point that moved to a different wrapper
            // keep the display mode it had before removal.
            if (m_eIOPointRep != norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned)
            {
                m_pMappedObject.m_ePresentation = m_eIOPointRep;
            }
            else
            {
                m_eIOPointRep = m_pMappedObject._ePresentation;
            }


            // m_lstTerminals is not cleared first, so terminals backed up earlier are carried into
            // the new object.
            SetMappedObjectFromCache(pMappedObject);
            m_lstTerminals.Clear();
            m_eIOPointRep = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned;
        }

        /// <summary>
        /// If the object is the one already held, this behaves like RefreshBackedUpMappedObject and
        /// returns early. Otherwise it swaps in the new object, keeps any pending presentation
        /// (taking the object's own only when none is pending), and rebuilds through
        /// SetMappedObjectFromCache using whatever terminals are still backed up.
        /// </summary>
        public virtual void SetStaticMappedObject(norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper pMappedObject)
        {
            if (m_pMappedObject == pMappedObject)
            {
                m_eIOPointRep = m_pMappedObject._ePresentation;
                m_lstTerminals.Clear();
                m_lstTerminals.AddRange(m_pMappedObject._lstChildren);
                SetMappedObjectFromCache(m_pMappedObject);
                m_lstTerminals.Clear();
                m_eIOPointRep = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned;
                return;
            }
            m_pMappedObject = pMappedObject;
            m_pMappedObject.SetIOPoint(this);
            if (m_eIOPointRep == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned)
            {
                m_eIOPointRep = m_pMappedObject._ePresentation;
            }

            SetMappedObjectFromCache(m_pMappedObject);
        }

        /// <summary>
        /// Byte points never report a disappearing variable; IOPointBitAggregate overrides this.
        /// </summary>
        public virtual bool CheckVariableDisappearing(ConnectedModule pConnectedModule)
        {
            return false;
        }

        /// <summary>
        /// With a backup, the children are replaced in order by the backed-up terminals. Each null
        /// slot gets a new eBit terminal at index i, sized from the object's EDS byte length times
        /// 8. Without a backup, CreateTerminals builds children from the saved presentation. Every
        /// child is then re-parented and numbered from 0. Example: a backup of [T0, null, T2]
        /// becomes children T0, a new terminal, T2 with IDs 0, 1, 2.
        /// </summary>
        public virtual void SetMappedObjectFromCache(norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper pMappedObject)
        {
            // Normally dig operator works on US, since this is a backedup pointObject, we need to restore the all info back
            if (m_lstTerminals.Count != 0)
            {
                //collect terminals, their data is preserved before
                m_pMappedObject._lstChildren.Clear();
                // The counter is a ushort because it is passed as the new terminal's index
                // argument.
                for (ushort i = 0; i < m_lstTerminals.Count; ++i)
                {
                    if (m_lstTerminals[i] != null)
                    {
                        m_pMappedObject._lstChildren.Add(m_lstTerminals[i]);
                    }
                    else
                    {
                        m_pMappedObject._lstChildren.Add(
                            new norlatia.CoBrickWrappers.CoBrickNode.CanTerminal(
                            norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit,
                            (norlatia.CoBrickWrappers.CoBrickNode.PDOWrapper)pMappedObject._pParent,
                            pMappedObject,
                            i,
                            (Byte)(pMappedObject._sByteLengthFromEDS * 8)));
                    }
                }
            }
            else
            {
                // With no backup there is nothing to restore, so terminals are generated from the
                // presentation alone.
                m_pMappedObject.CreateTerminals(m_eIOPointRep, 0);
            }

            // Reset the other attributes
            m_pMappedObject.SetIOPoint(this);
            // The presentation is written after the children are rebuilt so that the object and
            // the point agree on it.
            m_pMappedObject.m_ePresentation = m_eIOPointRep;

            // IDs follow list order, so any ID a terminal carried before the rebuild is replaced.
            UInt16 usTerminalID = 0;
            foreach (norlatia.CoBrickWrappers.CoBrickNode.CanTerminal pTerminal in m_pMappedObject._lstChildren)
            {
                pTerminal.SetNewParent(pMappedObject);
                pTerminal.SetTerminalID(usTerminalID);
                ++usTerminalID;
            }

            // Emptying the buffer stops a later call from reusing terminals that now belong to
            // this object.
            m_lstTerminals.Clear();
            m_eIOPointRep = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned;;
        }

        /// <summary>
        /// Precondition: a mapped object must be attached. The list stores the terminal references
        /// that SetMappedObjectFromCache or a scan will reinsert later.
        /// </summary>
        public override void BackupTerminals()
        {
            Debug.Assert(m_pMappedObject != null);

            m_lstTerminals.Clear();
            m_eIOPointRep = m_pMappedObject._ePresentation;
            m_lstTerminals.AddRange(m_pMappedObject._lstChildren);
        }

        /// <summary>
        /// Before the point leaves the set, its mapped object is backed up and stored in the point
        /// set's cache under its object index. A later scan can then find the object by main/sub
        /// index and reattach it.
        /// </summary>
        public override void Remove(ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors)
        {
            if (m_pMappedObject != null)
            {
                BackupTerminals();
                pPoints._lstMappedObjectsCache.Add(new norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx(m_pMappedObject._stObjectIndex), m_pMappedObject);
            }
            pPoints.Remove(this);
        }
        // ScanDisable
        // if it has new mapped object, it has been taken care by ModularDevice, We don't care mapped object of type newly assigned
        // if no, we revert it
        public virtual void ScanToDisable(List<norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper> pMappedObjects,
            SortedDictionary<norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx, norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper> dicObjectCache)
        {
            // pMappedObject == null, has been disabled.
            if (!m_bEnabled)
            {
                // At least varaible name will be taken care of
                if (m_pMappedObject != null && 
                    m_usMain == m_pMappedObject._usMainIndex &&
                    m_ucSub == m_pMappedObject._ucSubIndex)
                {
                    m_pMappedObject.RemoveMappingSelf();
                    pMappedObjects.Remove(m_pMappedObject);
                }
                else
                {
                    norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx pIndex = new norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx(m_usMain, m_ucSub);
                    if (dicObjectCache.ContainsKey(pIndex))
                    {
                        dicObjectCache[pIndex].RemoveMappingSelf();
                        pMappedObjects.Remove(dicObjectCache[pIndex]);
                        dicObjectCache.Remove(pIndex);
                    }
                }

                m_lstTerminals.Clear();
                m_eIOPointRep = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned;
                m_pMappedObject = null;
            }
            
            
        }

        // ScanEnabled 
        // Keeping the mapped object, if 1.pointpObject != currentObject 2.Remove 
        public virtual bool ScanToEnable(List<norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper> pMappedObjects, 
            SortedDictionary<norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx, norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper> dicObjectCache,
            norlatia.CoBrickWrappers.CoBrickNode.DeviceInformation pDevInfo,
            AutoPDOHandler pPDOHandler)
        {
            norlatia.CoBrickWrappers.CoBrickNode.PDOWrapper pTargetPDO = null;
            if (m_bEnabled)
            {
                // The && chain short-circuits, so a false result from the nested ScanToEnable
                // falls into the else branch rather than failing the scan.
                if (m_eIO_TYPE == Profile_401.IO_TYPE.Other && 
                   m_pMappedObject != null && 
                   ScanToEnable(pMappedObjects, dicObjectCache, m_pMappedObject._pPDO, pDevInfo))
                {
                    return true;
                }
                else
                {
                    pTargetPDO = pPDOHandler.GetNextPDO(this);
                    if (pTargetPDO != null)
                    {
                        if (!ScanToEnable(pMappedObjects, dicObjectCache, pTargetPDO, pDevInfo))
                        {
                            m_pMappedObject = null;
                            return false;
                        }
                    }
                    else
                    {
                        m_pMappedObject = null;
                        return false;
                    }
                }
            }
            else 
            { 
                if (m_pMappedObject != null)
                {
                    m_pMappedObject = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Places this point's object into pTargetPDO and chooses one of three cases by index. The
        /// same object as before is refreshed and its cache entry removed. An object cached under
        /// (main, sub) is adopted. Otherwise a new wrapper is built from device information. An
        /// existing object is added to the PDO only when the active list does not already hold it;
        /// otherwise true is returned. A disabled point clears whichever object matches and
        /// releases it.
        /// </summary>
        public virtual bool ScanToEnable(List<norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper> pMappedObjects,
            SortedDictionary<norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx, norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper> dicObjectCache,
            norlatia.CoBrickWrappers.CoBrickNode.PDOWrapper pTargetPDO,
            norlatia.CoBrickWrappers.CoBrickNode.DeviceInformation pDevInfo)
        {
            norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx pIndex = new norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx(m_usMain, m_ucSub);
            if (m_bEnabled)
            {
                // The same as before
                if (m_pMappedObject != null &&
                    m_usMain == m_pMappedObject._usMainIndex &&
                    m_ucSub == m_pMappedObject._ucSubIndex)
                {
                    RefreshBackedUpMappedObject();
                    // The cache entry is removed so that no other point, and no later scan, adopts
                    // this object a second time.
                    dicObjectCache.Remove(pIndex);
                    // 1. not in the enabled cache, 2. variable assignment has been cleared.
                    if (!pMappedObjects.Contains(m_pMappedObject))
                    {
                        return m_pMappedObject.AddSelfToTheParentPDO(pTargetPDO);
                    }
                }
                // not anymore in the cache list object index is not the same, they probably under different PDO
                else if (dicObjectCache.ContainsKey(pIndex))
                {
                    norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper pExistedObject = dicObjectCache[pIndex];
                    // Adopting the cached object also applies any pending presentation and
                    // restores its backed-up terminals.
                    SetNewlyAssignedMappedObject(pExistedObject);
                    m_pMappedObject.SetIOPoint(this);
                    dicObjectCache.Remove(pIndex);
                    if (!pMappedObjects.Contains(pExistedObject))
                    {
                        return m_pMappedObject.AddSelfToTheParentPDO(pTargetPDO);
                    }
                }
                // or a new object
                else
                {
                    // A new wrapper always joins the PDO, so its placement result is returned
                    // directly.
                    norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper pMappedObject = new norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper(
                        pDevInfo.GetCANObjectWrapper(m_usMain, m_ucSub),
                        pTargetPDO);
                    pMappedObject.SetIOPoint(this);
                    // Terminals are created unassigned, with the PDO's current child count passed
                    // as the second argument, before SetNewlyAssignedMappedObject applies the
                    // final presentation.
                    pMappedObject.CreateTerminals(norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned, Convert.ToUInt16(pTargetPDO._lstChildren.Count));
                    SetNewlyAssignedMappedObject(pMappedObject);
                    m_pMappedObject.SetIOPoint(this);
                    return m_pMappedObject.AddSelfToTheParentPDO(pTargetPDO);
                }
            }
            else 
            {
                if(m_pMappedObject != null &&
                    m_usMain == m_pMappedObject._usMainIndex &&
                    m_ucSub == m_pMappedObject._ucSubIndex)
                {
                    // Clearing the matching object while disabling resets its mapped data before
                    // the reference is dropped below.
                    m_pMappedObject.Clear();
                }
                else if (dicObjectCache.ContainsKey(pIndex))
                {
                    dicObjectCache[pIndex].Clear();
                }
                // The backup is discarded because a disabled point has no object to restore into.
                m_lstTerminals.Clear();
                m_pMappedObject = null;
            }
            return true;
        }
    }

    #endregion

    #region IOPointBaseModule

    /// <summary>
    /// Only used by BaseModule
    /// </summary>
    [Serializable]
    public class IOPointBaseModule : IOPointByte
    {
        /// <summary>
        /// The key packs the main index above an 8-bit sub-index: main 0x6000 with sub 2 gives key
        /// 0x600002.
        /// </summary>
        public IOPointBaseModule(UInt16 usMainIndex, Byte ucSubIndex, Int32 iBitSize, norlatia.CatalogManager.IModularUnit pModule, StrategyGeneric pStrategy)
            : base(usMainIndex, iBitSize, pModule, pStrategy) {
            m_ucSub = ucSubIndex;
            m_uiKey = (((UInt32)m_usMain) << 8) + m_ucSub;
        }
    }

    #endregion

    #region IOPointBitAggregate

    /// <summary>
    /// Combines the bit-sized points that share one main index into a single sub-index object of
    /// m_iBitSize bits. Members keep the order in which they were added, and that order decides
    /// which terminals belong to which member.
    /// </summary>
    [Serializable]
    public class IOPointBitAggregate : IOPointByte
    {
        /// <summary>
        /// Member order fixes each member's bit range; the range walks in CheckVarAssigned and
        /// SetMappedObjectFromCache depend on it.
        /// </summary>
        List<IOPointBit> m_lstBitPoints = new List<IOPointBit>();
        public List<IOPointBit> _lstBitPoints
        {
            get { return m_lstBitPoints; }
        }

        /// <summary>
        /// The sub-index is the first member's sub plus iOffset, so a bit point that spans several
        /// aggregates gets one aggregate per consecutive sub-index. The enabled state is inherited
        /// from that first member.
        /// </summary>
        public IOPointBitAggregate(IOPointBit pFirstBit, Int32 iBitSize, StrategyGeneric pStrategy, Int32 iBitSizeOfFirstBitPoint, Int32 iOffset, ModularDevice.ErrorInformation pError)
            : base(pFirstBit._usMain, iBitSize, pFirstBit.GetConnectedModule(), pStrategy)
        {
            m_ucSub = (byte)(pFirstBit._ucSub + iOffset);
            m_eIO_TYPE = Profile_401.GetIO_TYPE(m_usMain);
            m_bEnabled = pFirstBit._bEnabled;
            m_lstBitPoints.Add(pFirstBit);
            m_uiKey = (((UInt32)m_usMain) << 8) + m_ucSub;
        }

        /// <summary>
        /// True when a variable is mapped in a non-bit presentation, where member bits are not
        /// addressed one by one.
        /// </summary>
        public Boolean CheckVarAffected()
        {
            return (m_pMappedObject != null) && (m_pMappedObject._ePresentation != norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit);
        }
        /// <summary>
        /// When the object is presented other than bit-wise and the module still lists an
        /// IOPointBit under the same main index, that point's per-bit variable can no longer be
        /// represented, so true is returned.
        /// </summary>
        public override bool CheckVariableDisappearing(ConnectedModule pConnectedModule)
        {
            if (m_pMappedObject != null && m_pMappedObject._ePresentation != norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit)
            {
                foreach (IOPoint pPoint in pConnectedModule._dicIO_Points[m_pMappedObject._usMainIndex])
                {
                    if (pPoint is IOPointBit)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// With a single member, the object's whole-variable flag answers the query. With several
        /// members, a non-eBit presentation returns false. Otherwise the member counts are summed
        /// to find where pPointBit's slice starts, and any assigned terminal inside that slice
        /// gives true. Example: members A (3 bits) then B (2 bits); querying B checks children 3
        /// and 4 only, stopping early if fewer children exist.
        /// </summary>
        public Boolean CheckVarAssigned(IOPointBit pPointBit)
        {
            if (m_pMappedObject != null && m_pMappedObject._lstChildren.Count != 0)
            {
                if (m_lstBitPoints.Count == 1)
                {
                    return m_pMappedObject._bIsVarAssigned;
                }
                else if (m_pMappedObject._ePresentation != norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit)
                {
                    return false;
                }

                Int32 iBitIndex = 0;
                foreach (IOPointBit pPoint in m_lstBitPoints)
                {
                    if (pPoint == pPointBit)
                    {
                        for (Int32 iOffset = 0; iOffset < pPoint._uiBitCount && m_pMappedObject._lstChildren.Count > iBitIndex + iOffset; ++iOffset)
                        {
                            if (((norlatia.CoBrickWrappers.CoBrickNode.CanTerminal)m_pMappedObject._lstChildren[iBitIndex + iOffset])._bIsVarAssigned)
                            {
                                return true;
                            }
                        }
                    }
                    iBitIndex += (int)pPoint._uiBitCount;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// A change is pushed to every member. Each member's setter calls back into this setter
        /// before m_bEnabled is updated, and the recursion ends because each member's own guard
        /// then sees the value already set.
        /// </summary>
        public override Boolean _bEnabled
        {
            get
            {
                return this.m_bEnabled;
            }
            set
            {
                if (m_bEnabled != value)
                {
                    foreach (IOPointBit pBitPoint in m_lstBitPoints) pBitPoint._bEnabled = value;
                }
                m_bEnabled = value;
            }
        }

        /// <summary>
        /// Sets the pending presentation that the next SetMappedObjectFromCache uses to choose
        /// between the bit-wise and byte-wise rebuild.
        /// </summary>
        public void SetPresentation(norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation ePresentation)
        {
            m_eIOPointRep = ePresentation;
        }

        // For aggregate ONLY, all memebers of bit locator must have the same UID.
        //
        public override IModularUnit[] GetConnectedModules()
        {
            IModularUnit[] pModules = new IModularUnit[m_lstBitPoints.Count];
            for (int iIndex = 0; iIndex < m_lstBitPoints.Count; ++iIndex)
            {
                pModules[iIndex] = m_lstBitPoints[iIndex].GetConnectedModule();
            }
            return pModules;
        }

        /// <summary>
        /// Returns the module of the first member whose range [_uiBitOffset, _uiBitOffset +
        /// _uiBitCount) contains the position, or null when none does. Example: a member at offset
        /// 4 with 2 bits answers for positions 4 and 5.
        /// </summary>
        public override IModularUnit GetConnectedModule(int iBitPosition)
        {
            foreach (IOPointBit pPointBit in m_lstBitPoints)
            {
                if (pPointBit._uiBitOffset <= iBitPosition && iBitPosition < pPointBit._uiBitOffset + pPointBit._uiBitCount)
                {
                    return pPointBit.GetConnectedModule();
                }
            }
            return null;
        }

        /// <summary>
        /// Each member uses its full bit count, except a member whose bits overflow into this
        /// aggregate, which counts only its remainder in m_iBitCountInLastAggregate. Example: size
        /// 8 with members of 3 bits and a remainder of 2 leaves 3.
        /// </summary>
        public int GetSpaceLeft()
        {
            int iBitCount = 0;
            int iBitLength = 0;
            foreach (IOPointBit pPointBit in m_lstBitPoints)
            {
                iBitLength = 0;
                if (pPointBit.m_iBitCountInLastAggregate == 0)
                {
                    iBitLength = (int)pPointBit._uiBitCount;
                }
                else
                {
                    iBitLength = pPointBit.m_iBitCountInLastAggregate;
                }
                iBitCount += iBitLength;
            }
            return m_iBitSize - iBitCount;
        }

        /// <summary>
        /// Reuses a dequeued aggregate for a new first member. Add syncs the enabled state first,
        /// then the sub-index and key are recomputed from that bit's sub plus iOffset.
        /// </summary>
        public void SetFirstBitPoint(IOPointBit pBit, Int32 iOffset, ModularDevice.ErrorInformation pErrors)
        {
            this.Add(pBit, pErrors);
            m_ucSub = (byte)(pBit._ucSub + iOffset);
            m_uiKey = (((UInt32)m_usMain) << 8) + m_ucSub;
        }

        /// <summary>
        /// An unassigned presentation is treated as eBit. In bit mode the terminal list is
        /// assembled member by member. A member that is not newly added takes its count of
        /// terminals from this aggregate's backup at the running offset. A new member with no
        /// backup of its own gets fresh terminals. Otherwise the member's own backed-up terminals
        /// are re-parented here. The list is then padded to m_iBitSize and renumbered. Other
        /// presentations use the byte rebuild in the base class.
        /// </summary>
        public override void SetMappedObjectFromCache(norlatia.CoBrickWrappers.CoBrickNode.MappedObjectWrapper pMappedObject)
        {
            //There will be two cases
            //1. eBit                    (at least 8Bits will be created for collecting data any time)
            //2. Not equal AZB of EDS (any value between [1-AZB)
            if (m_eIOPointRep == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned)
            {
                m_eIOPointRep = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit;

            }

            if (m_eIOPointRep == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit)
            {
                //Collect data from IOPointBit, Bit granularity
                int iTotalIndex = 0;
                ArrayList lstTerminals = new ArrayList();
                foreach (IOPointBit pBit in this.m_lstBitPoints)
                {
                    // Only members already present at the last backup have their terminals in the
                    // aggregate's buffer; newly added ones do not.
                    if (!pBit.m_bIsNewlyAddedBit && m_lstTerminals.Count != 0)
                    {
                        for (int iIndex = 0; iIndex < pBit._uiBitCount; ++iIndex)
                        {
                            lstTerminals.Add(this.m_lstTerminals[iIndex + iTotalIndex]);
                        }
                    }
                    else if (pBit._lstBackedUpTerminals.Count == 0)
                    {
                        for (int iIndex = 0; iIndex < pBit._uiBitCount; ++iIndex)
                        {
                            lstTerminals.Add(
                                new norlatia.CoBrickWrappers.CoBrickNode.CanTerminal(
                                this.m_pMappedObject._ePresentation,
                                (norlatia.CoBrickWrappers.CoBrickNode.PDOWrapper)this.m_pMappedObject._pParent,
                                m_pMappedObject,
                                Convert.ToUInt16(iTotalIndex + iIndex),
                                (Byte)this.m_pMappedObject._lstChildren.Count));
                        }
                    }
                    else
                    {
                        for (int iIndex = 0; iIndex < pBit._lstBackedUpTerminals.Count; ++iIndex)
                        {
                            lstTerminals.Add(pBit._lstBackedUpTerminals[iIndex]);
                            ((norlatia.CoBrickWrappers.CoBrickNode.CanTerminal)pBit._lstBackedUpTerminals[iIndex]).SetNewParent(m_pMappedObject);
                        }
                    }

                    // The running offset follows the list length, so the next member reads from
                    // the aggregate backup right after the terminals gathered so far.
                    iTotalIndex = lstTerminals.Count;
                    // Clearing the flag makes the next rebuild take this member's terminals from
                    // the aggregate backup.
                    pBit.m_bIsNewlyAddedBit = false;
                }
                // Padding fills the unused bits of the aggregate: with size 8 and 5 member bits,
                // three new terminals are added.
                for (int iIndex = iTotalIndex; iIndex < this.m_iBitSize; ++iIndex)
                {
                    lstTerminals.Add(
                        new norlatia.CoBrickWrappers.CoBrickNode.CanTerminal(
                        this.m_pMappedObject._ePresentation,
                        (norlatia.CoBrickWrappers.CoBrickNode.PDOWrapper)this.m_pMappedObject._pParent,
                        m_pMappedObject,
                        Convert.ToUInt16(iTotalIndex + iIndex),
                        Convert.ToByte(this.m_iBitSize)));
                }
                m_pMappedObject._lstChildren.Clear();
                m_pMappedObject._lstChildren.AddRange(lstTerminals);
                m_pMappedObject.SetIOPoint(this);
                // IDs are reassigned 0..n-1 in list order, replacing the indices passed to the new
                // terminals above.
                UInt16 usID = 0;
                foreach (norlatia.CoBrickWrappers.CoBrickNode.CanTerminal pTerminal in m_pMappedObject._lstChildren)
                {
                    pTerminal.SetNewParent(pMappedObject);
                    pTerminal.SetTerminalID(usID);
                    ++usID;
                }

            }
            //we will collect byte data from IOPointBit, buffer data will be recovered from cache
            else
            {
                base.SetMappedObjectFromCache(pMappedObject);

            }
        }

        /// <summary>
        /// The aggregate becomes enabled if it already was or if the new point is, and every member
        /// is then forced to that state. A member forced from disabled to enabled has its module
        /// recorded once in m_lstForceEnabledModules. The new point's module is recorded only if
        /// the point itself was switched on and its strategy is not new. Example: adding an enabled
        /// point to a group with one disabled member lists that member's module but not the new
        /// point's.
        /// </summary>
        public void Add(IOPointBit pPoint, ModularDevice.ErrorInformation pErrors)
        {
            m_lstBitPoints.Add(pPoint);
            Boolean bCurrentPointState = pPoint._bEnabled;
            m_bEnabled |= pPoint._bEnabled;
            pPoint._bEnabled = m_bEnabled;

            foreach (IOPointBit pPointBit in m_lstBitPoints)
            {
                if (pPoint != pPointBit)
                {
                    if (m_bEnabled && !pPointBit._bEnabled)
                    {
                        if (!pErrors.m_lstForceEnabledModules.Contains(pPointBit.GetConnectedModule()))
                        {
                            pErrors.m_lstForceEnabledModules.Add(pPointBit.GetConnectedModule());
                        }
                    }
                    pPointBit._bEnabled = m_bEnabled;
                }
            }
            
            if (bCurrentPointState != pPoint._bEnabled && pPoint._bEnabled && !pPoint.GetConnectedModule()._pStrategy._bIsNew)
            {
                if (!pErrors.m_lstForceEnabledModules.Contains(pPoint.GetConnectedModule()))
                {
                    pErrors.m_lstForceEnabledModules.Add(pPoint.GetConnectedModule());
                }
            }
        }

        /// <summary>
        /// Queues the aggregate for processing at most once. If it is mapped, its terminals are
        /// backed up first so the later rebuild can restore them.
        /// </summary>
        public override void Register(ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors)
        {
            if (!pPoints.m_lstPointsToBeProcessed.Contains(this))
            {
                if (m_pMappedObject != null)
                {
                    BackupTerminals();
                }
                pPoints.m_lstPointsToBeProcessed.Enqueue(this);
            }
        }

        /// <summary>
        /// Besides caching the mapped object and leaving the point set, the key is removed from the
        /// bit-point lookup and the aggregate is enqueued, where IOPointBit.Register can dequeue it
        /// for reuse.
        /// </summary>
        public override void Remove(ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors)
        {
            if (m_pMappedObject != null)
            {
                BackupTerminals();
                pPoints._lstMappedObjectsCache.Add(new norlatia.CoBrickWrappers.CoBrickNode.ObjectIndexEx(m_pMappedObject._stObjectIndex), m_pMappedObject);
            }
            pPoints.Remove(this);
            pPoints._dicBitPoints.Remove(_uiKey);
            pPoints.EnqueueAggregate(this);
        }

    }
    #endregion

    #region IOPointBit
    /// <summary>
    /// A point made of one or more bits that may span several aggregates. Its data lives in the
    /// aggregates' terminals, so variable-state queries are answered by its parent aggregates.
    /// </summary>
    [Serializable]
    public class IOPointBit : IOPoint 
    {
        /// <summary>
        /// Bit position of this point's first bit inside its first aggregate; BackupTerminals uses
        /// it to find the start of the slice.
        /// </summary>
        protected Int32 m_iBitOffsetInFirstAggregate;
        /// <summary>
        /// Number of bits in the last aggregate when that aggregate is only partly filled; 0 means
        /// it is filled completely.
        /// </summary>
        public Int32 m_iBitCountInLastAggregate;
        /// <summary>
        /// Set by Register and cleared by the aggregate's bit-mode rebuild, which tells apart
        /// members with terminals in the aggregate backup.
        /// </summary>
        public Boolean m_bIsNewlyAddedBit;
        /// <summary>
        /// Aggregates this point spans, in order of increasing sub-index offset.
        /// </summary>
        List<IOPointBitAggregate> m_pParents = new List<IOPointBitAggregate>();
        UInt32 m_uiCount;
        Int32  m_uiBitOffset;
        UInt32 m_uiDataType;
        
        /// <summary>
        /// True if any parent aggregate reports an assigned variable in this point's bit slice.
        /// </summary>
        public override bool _bIsVarAssigned
        {
            get 
            {
                foreach (IOPointBitAggregate pAggregate in m_pParents)
                {
                    if (pAggregate.CheckVarAssigned(this))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override bool _bAssignedToStaticPDO
        {
            get
            {
                foreach (IOPointBitAggregate pAggregate in m_pParents)
                {
                    if (pAggregate._bAssignedToStaticPDO)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Only the first parent with a mapped object is consulted; its whole-object flag is
        /// returned even when it is false.
        /// </summary>
        public override bool _bIsVarAffectedInDisabling
        {
            get 
            {
                foreach (IOPointBitAggregate pAggregate in m_pParents)
                {
                    if (pAggregate._pMappedObject != null)
                    {
                        return pAggregate._pMappedObject._bIsVarAssigned;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Collects the module position of every member of every parent, this point included, so
        /// duplicates are possible.
        /// </summary>
        public override System.Collections.Generic.List<int> _lstSharingModules
        {
            get
            {
                if (m_pParents.Count > 0)
                {
                    List<int> lstModules = new List<int>();
                    foreach (IOPointBitAggregate pAggregate in m_pParents)
                    {
                        foreach (IOPointBit pBit in pAggregate._lstBitPoints)
                        {
                            lstModules.Add(pBit.m_pModule._iPosition);
                        }
                    }
                    return lstModules;
                }
                return new System.Collections.Generic.List<int>();
            }
        }

        /// <summary>
        /// It only can be setted by constructor
        /// </summary>
        public UInt32 _uiBitCount
        {
            get { return m_uiCount; }
        }
        
        /// <summary>
        /// This value only contains the initial value, but not vaild after IOPointBitAggregateAdded
        /// </summary>
        public Int32 _uiBitOffset
        {
            get { return m_uiBitOffset; }
        }


        /// <summary>
        /// A change is pushed to every parent aggregate, and each aggregate then syncs its other
        /// members.
        /// </summary>
        public override Boolean _bEnabled
        {
            get
            {
                return m_bEnabled;
            }
            set
            {
                if (m_bEnabled != value)
                {
                    m_bEnabled = value;
                    foreach (IOPointBitAggregate pAggregate in m_pParents)
                    {
                        pAggregate._bEnabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// The base receives a bit size of 1. The count comes from bCountBits when bCount is 0, and
        /// otherwise from the bit size of the data type, which is also kept so Register can size
        /// the aggregates.
        /// </summary>
        public IOPointBit(Belrilor.BrickInterop.CanOpen.ObjectInfoEDSSubExtend pEDSSubExtend, ConnectedModule pModule, StrategyGeneric pStrategy)
            : base((UInt16)pEDSSubExtend.dwMainIndex, 1, pModule, pStrategy)
        {
            m_uiDataType = pEDSSubExtend.dwDataType;
            if (pEDSSubExtend.bCount == 0)
            {
                m_uiCount = pEDSSubExtend.bCountBits;
            }
            else
            {
                m_uiCount = (UInt32)norlatia.CoBrickWrappers.Misc.CANObjectWrapper.BitSize(pEDSSubExtend.dwDataType);
            }
        }
        /// <summary>
        /// Key of the aggregate at a given offset from this point's sub-index: main 0x6000, sub 1,
        /// offset 2 gives 0x600003.
        /// </summary>
        UInt32 GetKeyWithOffset(Int32 uiOffset)
        {
            return ((UInt32)m_usMain << 8) + (UInt32)(m_ucSub + uiOffset);
        }

        /// <summary>
        /// True if any parent holds a variable in a non-bit presentation.
        /// </summary>
        public override Boolean VariableAffected()
        {
            foreach (IOPointBitAggregate pParent in m_pParents)
            {
                if (pParent.CheckVarAffected())
                {
                    return true;
                }
            }
            return false;
        }

        public override IModularUnit[] GetConnectedModules()
        {
            return new IModularUnit[] { m_pModule };
        }

        public override IModularUnit GetConnectedModule(Int32 iBitPosiiton)
        {
            return m_pModule;
        }

        public IModularUnit GetConnectedModule()
        {
            return m_pModule;
        }

        /// <summary>
        /// Exposed so the aggregate rebuild can reuse this point's backed-up terminals.
        /// </summary>
        public ArrayList _lstBackedUpTerminals
        {
            get { return m_lstTerminals; }
        }

        // This is to register the IOPointBitAggregate into the queue for backfilling,
        // but this function will not do the backfilling. All backfilling IOPointBits will be passed to pPoints.Add(Aggregated)
        public override void Register(ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors)
        {
            IOPointBitAggregate pAggregate;
            SByte zLength = norlatia.CoBrickWrappers.Misc.CANObjectWrapper.BitSize(m_uiDataType);
            Int32 aggregateIOffset = 0;
            Int32 iTotalBitCount = 0;
            while (iTotalBitCount < m_uiCount)
            {
                m_bIsNewlyAddedBit = true;
                if (pPoints._dicBitPoints.TryGetValue(GetKeyWithOffset(aggregateIOffset),out pAggregate))
                {
                    // Example: an 8-bit aggregate with 5 bits used has 3 left, so a 2-bit point
                    // fills 2 bits and starts at bit 8 - 3 = 5.
                    Int32 iSpaceLeft = pAggregate.GetSpaceLeft();
                    Int32 iFillSize = Math.Min((int)this.m_uiCount, iSpaceLeft);
                    pAggregate.Add(this, pErrors);
                    m_iBitOffsetInFirstAggregate = pAggregate._iBitSize - iSpaceLeft;
                    iTotalBitCount += iFillSize;
                }
                else
                {
                    // TryGetValue leaves pAggregate null on a miss, so this branch runs whenever
                    // the key was absent.
                    if (pAggregate == null)
                    {
                        pAggregate = pPoints.DequeueAggregate(this);
                        if (pAggregate != null)
                        {
                            pAggregate.SetFirstBitPoint(this, aggregateIOffset, pErrors);
                        }
                        else
                        {
                            pAggregate = new IOPointBitAggregate(this, zLength, m_pStrategy, 0, aggregateIOffset, pErrors);
                        }
                        pPoints._dicBitPoints.Add(GetKeyWithOffset(aggregateIOffset), pAggregate);
                    }

                    // A remainder is recorded only when fewer bits than a full aggregate are left,
                    // and GetSpaceLeft and BackupTerminals then count just those bits.
                    if (zLength > (this.m_uiCount - iTotalBitCount))
                    {
                        m_iBitCountInLastAggregate = (int)(this.m_uiCount - iTotalBitCount);
                    }

                    if (aggregateIOffset == 0)
                    {
                        m_iBitOffsetInFirstAggregate = 0;
                    }
                    pPoints.Add(pAggregate);
                    iTotalBitCount += zLength;
                }
                // IOPointBitAggregate should BE only registered ONCE, but IOPointBit 
                // we will create, if this IOPointBit expands to a new IOPointBitAggregate
                pAggregate.Register(pPoints, pErrors);
                m_pParents.Add(pAggregate);
                ++ aggregateIOffset;
            }
        }

        /// <summary>
        /// Sets the initial bit offset and the sub-index, and recomputes the key from main and sub.
        /// </summary>
        public override void SetOffset(Byte ucSubIndex, Int32 uiBitOffset)
        {
            m_uiBitOffset = uiBitOffset;
            m_ucSub = ucSubIndex;
            m_uiKey = (((UInt32)m_usMain) << 8) + m_ucSub;
        }

        /// <summary>
        /// Terminals are backed up while the parents are still linked, because the slice is read
        /// from them. Each parent is then queued for reprocessing and this point is detached from
        /// it. A parent left with no members is removed, which caches its object and enqueues it
        /// for reuse.
        /// </summary>
        public override void Remove(ModularDevice.IOPoints pPoints, ModularDevice.ErrorInformation pErrors)
        {
            BackupTerminals();
            foreach (IOPointBitAggregate pAggregate in m_pParents)
            {
                pAggregate.Register(pPoints, pErrors);
                pAggregate._lstBitPoints.Remove(this);
                if (pAggregate._lstBitPoints.Count == 0)
                {
                    pAggregate.Remove(pPoints, pErrors);
                }
            }
            m_pParents.Clear();
        }

        /// <summary>
        /// The variable IDs live on the parents' mapped objects, so erasing them is passed to each
        /// parent.
        /// </summary>
        public override void EraseVarID()
        {
            foreach (IOPointBitAggregate pParent in m_pParents)
            {
                pParent.EraseVarID();
            }
        }

        /// <summary>
        /// Rebuilds this point's terminal slice from its enabled, mapped parents. The first such
        /// parent fixes whether the mode is bit-wise; a later parent that differs ends the backup
        /// with what has been gathered. Non-bit parents contribute no terminals. In bit mode the
        /// first parent gives bits from m_iBitOffsetInFirstAggregate, middle parents give all
        /// children, and the last gives its remainder or its full size.
        /// </summary>
        public override void BackupTerminals()
        {
            norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation eBitRepresentation = norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned;
            m_lstTerminals.Clear();
            foreach (IOPointBitAggregate pParent in m_pParents)
            {
                if (pParent._bEnabled && pParent._pMappedObject != null)
                {
                    if (eBitRepresentation == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eUnAssigned)
                    {
                        eBitRepresentation = pParent._pMappedObject._ePresentation;
                    }
                    //exceptions shouldn't appear here
                    else if(eBitRepresentation == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit && pParent._pMappedObject._ePresentation != norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit ||
                            eBitRepresentation != norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit && pParent._pMappedObject._ePresentation == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit)
                    {
                        return;
                    }

                    if (pParent._pMappedObject._ePresentation == norlatia.CoBrickWrappers.CoBrickNode.ObjectPresentation.eBit)
                    {
                        int iBitCount = 0;
                        if (m_pParents[0] == pParent)
                        {
                            // Example: offset 5 in an 8-bit first aggregate with a 2-bit point
                            // takes min(3, 2) = 2 children, at indices 5 and 6.
                            iBitCount = Math.Min(pParent._iBitSize - m_iBitOffsetInFirstAggregate, (int)m_uiCount);
                            for (int iIndex = 0; iIndex < iBitCount; ++iIndex)
                            {
                                if (pParent._pMappedObject._lstChildren.Count > iIndex + m_iBitOffsetInFirstAggregate)
                                {
                                    m_lstTerminals.Add(pParent._pMappedObject._lstChildren[iIndex + m_iBitOffsetInFirstAggregate]);
                                }
                            }
                        }
                        else if (m_pParents[m_pParents.Count - 1] != pParent)
                        {
                            m_lstTerminals.AddRange(pParent._pMappedObject._lstChildren);
                        }
                        else
                        {
                            iBitCount = (m_iBitCountInLastAggregate != 0) ? m_iBitCountInLastAggregate : pParent._iBitSize;
                            for (int iIndex = 0; iIndex < iBitCount && iIndex < pParent._pMappedObject._lstChildren.Count; ++iIndex)
                            {
                                m_lstTerminals.Add(pParent._pMappedObject._lstChildren[iIndex]);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
}
