/*
 * Bus-controller variant of SYNCPeriod in which a global SYNC change gives each slave with SYNC on
 * a fixed period of 3000 instead of a scaled one, falling back to the slave's constraint maximum.
 * It keeps the base class's two passes: compute and check per node, then write each node while
 * catching COMException, and finally store the new global value in _stSyncPar. Setting a single
 * slave's period also differs, since a value below the global period is ignored instead of
 * rejected.
 */
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;
using Belrilor.BrickInterop.CanOpen;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace norlatia.CoBrickWrappers.CoBrickNode
{
    /// <summary>
    ///     bus controller specific class
    /// </summary>
    public class SYNCPeriod_LT4 : SYNCPeriod
    {
        public SYNCPeriod_LT4(ProjectWrapper pProject):base(pProject)
        {
        }

        /// <summary>
        ///     Set Device Sync Period of Master NOT project sync
        /// </summary>
        public override void SetSlaveSyncPeriod(NodeWrapper pNode, uint pNewVal)
        {
            var stSyncPar = new ProjectInfoSync()
            {
                dwMinCycletime = 0, // reset to default
                dwSyncPeriod = m_pProject._stCommPar.dwSyncPeriod // read old value
            };
            if (stSyncPar.dwSyncPeriod == 0 && pNewVal != 0)
                throw new ApplicationException(Messages.ERMSG_OBLIST_SLAVE_G_SYNC_OFF);


            // A nonzero value below the global period leaves the node unchanged and raises no
            // error, so callers get no signal that nothing was set.
            if (pNewVal >= stSyncPar.dwSyncPeriod || pNewVal == 0)
            {
                var stSyncPeriod = pNode._stSyncPeriod;
                stSyncPeriod.dwSyncPeriod = pNewVal;
                pNode._stSyncPeriod = stSyncPeriod;
                stSyncPeriod = pNode._stSyncPeriod;
            }
        }

        /// <summary>
        ///     LT4 fixed SyncPeriod
        /// </summary>
        private const decimal SLAVE_SYNC_VALUE = 3000;

        /// <summary>
        /// Ignores the old global value and any scaling, and takes nodes in _lstChildren order
        /// without sorting. For example, with a node maximum of 2000000, the fixed 3000 scales to
        /// 3000000 and is rejected. The node then gets 2000 if the new global period is at most
        /// 2000; otherwise the whole change throws before anything is written.
        /// </summary>
        public override NMTSettingPanel.GlobalSettingResult GlobalSYNC_Change(uint uiNewVal)
        {
            var stSyncPar = new ProjectInfoSync()
            {
                dwMinCycletime = 0, // reset to default
                dwSyncPeriod = m_pProject._stCommPar.dwSyncPeriod // read old value
            };

            var lstSlaveList = new List<SlaveAndSyncAssoc>();
            var lstErroredSlaves = new List<NodeWrapper>();
            var lstAppliedSlaves = new List<NodeWrapper>();
            foreach (NodeWrapper N in m_pProject._lstChildren)
            {
                var pObjSyncPeriod = N.GetCANObject(0x1006, 0);
                if (N._bHasSync && pObjSyncPeriod._bIsValid)
                {
                    var val = N._stSyncPeriod;
                    // Zero disables SYNC on each eligible node, whatever its current period.
                    if (uiNewVal == 0)
                    {
                        // fill for all
                        var pConstraint = pObjSyncPeriod.GetConstraint();
                        if (pConstraint.IsAcceptable(uiNewVal) != Constraint.Result.OK)
                            // should never happen
                            throw new ApplicationException(string.Format(Messages.ERMSG_MT_SYNC_SLAVE_ZERO_NOT_ALLOWED, N._usNodeID));

                        lstSlaveList.Add(new SlaveAndSyncAssoc(N, 0));
                        lstAppliedSlaves.Add(N);
                    }
                    else
                    {
                        var decExistingVal = (decimal)N._stSyncPeriod.dwSyncPeriod;

                        // Nodes whose SYNC is already off stay off and are reported in neither
                        // list.
                        if (decExistingVal == 0)
                            continue;

                        var decCalculatedVal = SLAVE_SYNC_VALUE;
                        var pConstraint = pObjSyncPeriod.GetConstraint();
                        var gotItRight = false;
                        // The fixed value is checked at 1000 times scale, so 3000 becomes 3000000,
                        // well inside uint.
                        switch (pConstraint.IsAcceptable((uint)(decCalculatedVal * 1000)))
                        {
                            case Constraint.Result.OK:
                                gotItRight = true;
                                break;
                            case Constraint.Result.SyncPeriodTooSmall:
                                gotItRight = decCalculatedVal >= uiNewVal;
                                break;
                            default:
                                gotItRight = false;
                                break;
                        }

                        // A rejected node is changed only when the fixed value exceeds its
                        // maximum. If 3000 fits the maximum but is still refused, for example as
                        // too small under a new global period above 3000, the node keeps its old
                        // period and lands in neither list.
                        if (!gotItRight)
                        {
                            // use max value if fixed value > max slave value
                            if (pConstraint.MaxInDecimal / 1000 < decCalculatedVal)
                            {
                                // A new global period above the node's maximum cannot be matched,
                                // so the whole change is aborted.
                                if (uiNewVal > pConstraint.MaxInDecimal / 1000)
                                    throw new ApplicationException(string.Format(StringTbl.MT_DLG_SYNC_ENABLE_LT4, N._usNodeID));

                                // use max value instead
                                lstAppliedSlaves.Add(N);
                                // The maximum is converted to device units, and it is not checked against
                                // the constraint again.
                                lstSlaveList.Add(new SlaveAndSyncAssoc(N, (uint)(pConstraint.MaxInDecimal / 1000)));
                            }
                        }
                        else
                        {
                            // try set value and all seems to be ok
                            lstAppliedSlaves.Add(N);
                            lstSlaveList.Add(new SlaveAndSyncAssoc(N, (uint)decCalculatedVal));
                        }
                    }
                }
            }

            // As in the base class, a COMException marks the node as errored, but the remaining
            // nodes are still written.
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

            stSyncPar.dwSyncPeriod = uiNewVal;
            m_pProject._stSyncPar = stSyncPar;
            return new NMTSettingPanel.GlobalSettingResult(lstErroredSlaves, lstAppliedSlaves);
        }
    }
}
