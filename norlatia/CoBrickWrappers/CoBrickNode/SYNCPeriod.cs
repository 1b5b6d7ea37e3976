/*
 * Rescales the SYNC period (object 0x1006) of slave nodes when the project's global SYNC period
 * changes, and checks or sets one slave's period against that global value. GlobalSYNC_Change
 * works in two passes. It first computes and checks a new period for each eligible node and
 * collects SlaveAndSyncAssoc pairs. It then writes each pair to its node and stores the new global
 * value. The old global period is read from _stCommPar, while the new one is written to
 * _stSyncPar.
 */
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    /// <summary>
    /// Holds only the project, and every method reads the current global period from it on each
    /// call rather than caching it.
    /// </summary>
    public class SYNCPeriod
    {
        protected ProjectWrapper m_pProject;

        public SYNCPeriod(ProjectWrapper pProject)
        {
            m_pProject = pProject;
        }

        /// <summary>
        /// Scales each node's period by the ratio of the new to the old global period, rounding up.
        /// For example, going from 10 to 5 gives a factor of 0.5, so a node at 30 becomes 15, which
        /// its constraint checks as 15000. If the old global period was 0, each nonzero node gets
        /// the new value times 1.1, rounded up, so a new value of 10 gives 11. If the factor is 1.1
        /// or more and any node rejects its value, this throws ApplicationException before anything
        /// is written.
        /// </summary>
        public virtual NMTSettingPanel.GlobalSettingResult GlobalSYNC_Change(uint uiNewVal)
        {
            var decNewVal = (decimal)uiNewVal;
            var stSyncPar = new ProjectInfoSync()
            {
                dwMinCycletime = 0 // reset to default
                ,
                dwSyncPeriod = m_pProject._stCommPar.dwSyncPeriod // read old value
            };
            var decOldVal = (decimal)stSyncPar.dwSyncPeriod;
            var decMulti = (decOldVal != 0) ? (decNewVal / decOldVal) : (decimal)1.1;

            var lstSlaveList = new List<SlaveAndSyncAssoc>();
            var lstErroredSlaves = new List<NodeWrapper>();
            var lstAppliedSlaves = new List<NodeWrapper>();
            // Sort uses the default comparer, so NodeWrapper must be comparable. Sorting the copy
            // leaves _lstChildren in its own order while giving the first pass a fixed node order.
            var aryOrderedProjChildren = new ArrayList((ICollection)m_pProject._lstChildren);
            aryOrderedProjChildren.Sort();
            foreach (NodeWrapper N in aryOrderedProjChildren)
            {
                var pObjSyncPeriod = N.GetCANObject(0x1006, 0);
                // Nodes without SYNC support or without a valid 0x1006 entry are left untouched
                // and appear in neither result list.
                if (N._bHasSync && pObjSyncPeriod._bIsValid)
                {
                    var val = N._stSyncPeriod;
                    // Disabling the global SYNC sets every eligible node to 0, including nodes
                    // whose own period is already 0.
                    if (uiNewVal == 0)
                    {
                        // fill for all
                        var pZeroConstraint = pObjSyncPeriod.GetConstraint();
                        if (pZeroConstraint.IsAcceptable(uiNewVal) != Constraint.Result.OK)
                            // should never happen
                            throw new ApplicationException(string.Format(
                                Messages.ERMSG_MT_SYNC_SLAVE_ZERO_NOT_ALLOWED, N._usNodeID));

                        lstSlaveList.Add(new SlaveAndSyncAssoc(N, 0));
                        lstAppliedSlaves.Add(N);
                        continue;
                    }

                    var decExistingVal = (decimal)N._stSyncPeriod.dwSyncPeriod;
                    // A node whose own period is 0 keeps SYNC disabled and is reported in neither
                    // list.
                    if (decExistingVal == 0)
                        continue;

                    decExistingVal = (decOldVal != 0) ? decExistingVal : decNewVal; //special handling if global SyncPeriod has been disabled

                    var decCalculatedVal = decExistingVal * decMulti; // calculate new value
                    decCalculatedVal = Math.Ceiling(decCalculatedVal);

                    var pConstraint = pObjSyncPeriod.GetConstraint();
                    var gotItRight = false;
                    // Constraint values are 1000 times the dwSyncPeriod values. A product that
                    // does not fit in uint is never checked, so gotItRight stays false.
                    if (decCalculatedVal * 1000 <= uint.MaxValue)
                        switch (pConstraint.IsAcceptable((uint)(decCalculatedVal * 1000)))
                        {
                            case Constraint.Result.OK:
                                gotItRight = true;
                                break;
                            case Constraint.Result.SyncPeriodTooSmall:
                                // A too-small result is still accepted when the scaled value is at
                                // least the new global period, compared in dwSyncPeriod units.
                                gotItRight = decCalculatedVal >= uiNewVal;
                                break;
                            default:
                                gotItRight = false;
                                break;
                        }
                    if (!gotItRight)
                    {
                        // use local value if possible
                        if (decMulti < 1)
                        {
                            // When the period shrinks, a rejected node falls back to its
                            // constraint minimum divided by 1000 and rounded up, so a minimum of
                            // 2500 gives 3. The node is reported as errored and is still written
                            // in the second pass.
                            lstSlaveList.Add(new SlaveAndSyncAssoc(N, (uint)Math.Ceiling(pConstraint.MinInDecimal / 1000)));
                            lstErroredSlaves.Add(N);
                            continue;
                        }
                        // When the period grows, one rejected node aborts the whole change,
                        // because no node or project value has been written yet.
                        throw new ApplicationException(string.Format(Messages.ERMSG_MT_SYNC_SLAVE_ERROR, N._usNodeID));
                    }

                    lstAppliedSlaves.Add(N);
                    lstSlaveList.Add(new SlaveAndSyncAssoc(N, (uint)decCalculatedVal));
                }
            }

            // Each value is read, changed and assigned back through _stSyncPeriod. A COMException
            // marks that node as errored but does not stop the others, so a node can end up in
            // both result lists.
            foreach (var pSlave in lstSlaveList)
            {
                var val = pSlave.m_pNode._stSyncPeriod;
                val.dwSyncPeriod = pSlave.m_uiNewVal;
                try
                {
                    pSlave.m_pNode._stSyncPeriod = val;
                }
                catch (COMException)
                {
                    lstErroredSlaves.Add(pSlave.m_pNode);
                }
            }

            // The new global value is stored even if some nodes failed, and dwMinCycletime is
            // written as 0.
            stSyncPar.dwSyncPeriod = uiNewVal;
            m_pProject._stSyncPar = stSyncPar;

            return new NMTSettingPanel.GlobalSettingResult(lstErroredSlaves, lstAppliedSlaves);
        }

        /// <summary>
        /// Outcome of CheckSlaveSyncRange, which SyncPeriodConstraint maps onto Constraint.Result
        /// codes.
        /// </summary>
        public enum RangeCheckCode
        {
            OK,
            TooSmall,
            GlobalSyncOff
        }

        /// <summary>
        /// Pairs a node with the period computed for it in the first pass of GlobalSYNC_Change.
        /// </summary>
        public class SlaveAndSyncAssoc
        {
            public NodeWrapper m_pNode;
            public uint m_uiNewVal;

            public SlaveAndSyncAssoc(NodeWrapper pNode, uint uiNewVal)
            {
                m_pNode = pNode;
                m_uiNewVal = uiNewVal;
            }
        }

        /// <summary>
        /// Compares a candidate period in constraint units (1000 times dwSyncPeriod) with the
        /// global period from _stCommPar. A value of 0 is always OK, and any nonzero value gives
        /// GlobalSyncOff while the global period is 0. For example, with a global period of 10,
        /// 9000 gives TooSmall and 10000 gives OK.
        /// </summary>
        public RangeCheckCode CheckSlaveSyncRange(NodeWrapper pNode, uint uiNewVal)
        {
            var stSyncPar = new ProjectInfoSync()
            {
                dwMinCycletime = 0, // reset to default
                dwSyncPeriod = m_pProject._stCommPar.dwSyncPeriod // read old value
            };
            if (stSyncPar.dwSyncPeriod == 0 && uiNewVal != 0)
                return RangeCheckCode.GlobalSyncOff;


            if (uiNewVal >= stSyncPar.dwSyncPeriod * 1000 || uiNewVal == 0)
                return RangeCheckCode.OK;

            return RangeCheckCode.TooSmall;

        }

        /// <summary>
        ///     Set Device Sync Period of Master NOT project sync
        /// </summary>
        public virtual void SetSlaveSyncPeriod(NodeWrapper pNode, uint uiNewVal)
        {
            var stSyncPar = new ProjectInfoSync()
            {
                dwMinCycletime = 0, // reset to default
                dwSyncPeriod = m_pProject._stCommPar.dwSyncPeriod // read old value
            };
            if (stSyncPar.dwSyncPeriod == 0 && uiNewVal != 0)
                throw new ApplicationException(Messages.ERMSG_OBLIST_SLAVE_G_SYNC_OFF);


            // Unlike CheckSlaveSyncRange, this compares the value with the global period without
            // the factor of 1000, so a global period of 10 accepts 10 or more.
            if (uiNewVal >= stSyncPar.dwSyncPeriod || uiNewVal == 0)
            {
                var stSyncPeriod = pNode._stSyncPeriod;
                stSyncPeriod.dwSyncPeriod = uiNewVal;
                pNode._stSyncPeriod = stSyncPeriod;
                stSyncPeriod = pNode._stSyncPeriod;
            }
            else
            {
                throw new ApplicationException(Messages.ERMSG_OBLIST_SLAVE_SYNC_TOO_SMALL);
            }
        }
    }
}
