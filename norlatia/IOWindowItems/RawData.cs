/*
 * Supplies per-platform behaviour for IO configuration: sync-object adjustment on nodes, dialog
 * creation, baud-rate checks, and checks run on a model change or when data is checked.
 * IODPlatform gives defaults that accept everything and write a scaled project sync period into
 * object 0x1006 of a node, and IODPlatformLT4000 overrides them. In the LT4000 variant,
 * CheckErrorOnModelChange warns about a rejected baud rate or a nonzero sync period and, once
 * confirmed, snapshots each child node's sync period. OnModelChange then resets the baud rate and
 * notifies the manager of the root node. CheckError at chain level 1 compares a node's sync period
 * with the logic system scan time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.Misc;
using System.Globalization;
using System.Xml.Serialization;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel;
using NodeSettingGUI = norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI;
using MasterSettingGUI = norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI;
using norlatia.Misc;

namespace norlatia.IOWindowItems
{
    /// <summary>
    /// The manager and project are set once by the constructor and shared with subclasses, which
    /// may replace m_SYNCPeriod after base construction.
    /// </summary>
    public class IODPlatform
    {
        protected IodManager m_IodManager = null;
        protected ProjectWrapper m_ProjectWrapper = null;
        protected SYNCPeriod m_SYNCPeriod = null;
        public SYNCPeriod p_SYNCPeriod { get { return m_SYNCPeriod; } }

        public IODPlatform(IodManager iodManager, ProjectWrapper projectWrapper)
        {
            m_IodManager = iodManager;
            m_ProjectWrapper = projectWrapper;
            m_SYNCPeriod = new SYNCPeriod(m_ProjectWrapper);
        }
        protected bool SyncZeroAllowed(NodeWrapper pNode)
        {
            Constraint constraint = pNode.GetCANObject(0x1006, 0).GetConstraint();
            // True when the constraint on 0x1006 sub-index 0 allows a minimum of zero or below, so
            // the node can take sync value 0.
            return (constraint.MinInDecimal <= 0);
        }
        /// <summary>
        /// Fits the scaled project sync period into the node's allowed range. An in-range value is
        /// written and SyncAdjusted is recorded; below the low limit, the low limit is written with
        /// SyncSetToLowLimit. For example, period 10 gives 11000, which is written as-is when the
        /// limits are 0 to 20000.
        /// </summary>
        internal virtual void AdaptSyncSetting(NodeWrapper pNode,
                   NodeWrapper.SpecialObjects m_stSpecialObjects,
                   List<SlaveWarnings> m_lstWarnings)
        {
            try
            {
                #region sync setting
                CANObjectWrapper syncWrapper = pNode.GetCANObject(0x1006, 0);
                // The project sync period is scaled by 1100 into the value written to 0x1006. The
                // product wraps if it exceeds 32 bits, for example 4,000,000 * 1100.
                uint syncCanValue = m_ProjectWrapper._stCommPar.dwSyncPeriod * 1100;
                try
                {
                    if (m_stSpecialObjects.m_stSync
                        .CheckValueInRange((decimal)syncCanValue))
                    {
                        syncWrapper.SetObjectValueUint32(syncCanValue);
                        m_lstWarnings.Add(SlaveWarnings.SyncAdjusted);
                    }
                    else
                    {
                        // Above the high limit the node gets 0 rather than a clamped value, and no
                        // warning is recorded.
                        if (m_stSpecialObjects.m_stSync.m_decHighlimit < (decimal)syncCanValue)
                        {
                            syncWrapper.SetObjectValueUint32(0);
                        }
                        else
                        {
                            if (m_stSpecialObjects.m_stSync.m_decLowlimit > (decimal)syncCanValue)
                            {
                                syncWrapper.SetObjectValueUint32((uint)m_stSpecialObjects.m_stSync.m_decLowlimit);
                                m_lstWarnings.Add(SlaveWarnings.SyncSetToLowLimit);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // This wrapped exception is caught by the outer handler below, so it never
                    // reaches the caller.
                    throw new Exceptions.IllegalSYNCParameter(e);
                }
                #endregion
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Every baud rate is accepted by default. The LT4000 override rejects some.
        /// </summary>
        protected virtual bool BaudrateAvailable(ushort baudrate)
        {
            return true;
        }
        /// <summary>
        /// These factory methods are virtual so a platform can substitute its own dialog types.
        /// </summary>
        public virtual NodeSettingGUI.RPDODialog New_RPDO_Dialog (PDOWrapper pdo)
        {
            return new NodeSettingGUI.RPDODialog(pdo);
        }
        public virtual MasterSettingGUI.MasterConfigForm New_MasterConfigDialog ()
        {
            return new MasterSettingGUI.MasterConfigForm();
        }
        /// <summary>
        /// By default a model change needs no confirmation and no follow-up work.
        /// </summary>
        public virtual bool CheckErrorOnModelChange (IONodeData rootNode, IWin32Window owner, CultureInfo ci)
        {
            return true;
        }
        public virtual bool OnModelChange()
        {
            return true;
        }
        /// <summary>
        /// Delegates to the Check of the element at position level in the chain, cast to
        /// IODNodeBase.
        /// </summary>
        public virtual int CheckError (int level, IONodeData[] chainOfData, eIoVarType vartype, eIoInOutType iotype, int numberOfArrayElements)
        {
            IODNodeBase node = chainOfData[level] as IODNodeBase;
            return node.Check(vartype, iotype, numberOfArrayElements);
        }
    }
    public class IODPlatformLT4000 : IODPlatform
    {
        /// <summary>
        /// Maps a node ID to the sync period captured from the project's children. It stays empty
        /// until a model change is confirmed, which switches OnSave from live reads to this map.
        /// </summary>
        private Dictionary<int, uint> m_Object1006Values = new Dictionary<int, uint>();
        public IODPlatformLT4000(IodManager iodManager, ProjectWrapper projectWrapper) : base(iodManager, projectWrapper)
        {
            // Replaces the SYNCPeriod built by the base constructor with the LT4-specific one.
            m_SYNCPeriod = new SYNCPeriod_LT4(m_ProjectWrapper);
        }
        protected override bool BaudrateAvailable(ushort baudrate)
        {
            // CheckErrorOnModelChange warns when the project uses either of these rates.
            if (baudrate == 1000
                || baudrate == 500)
                return false;
            return true;
        }
        /// <summary>
        /// Ignores the project period and tries sync value 0 first. If the range allows 0, it is
        /// written with SyncAdjusted. If 0 is below the low limit, 3,000,000 is written instead,
        /// capped at the high limit, with no warning. For example, limits 1000 to 2,000,000 give
        /// 2,000,000.
        /// </summary>
        internal override void AdaptSyncSetting(NodeWrapper pNode,
                  NodeWrapper.SpecialObjects m_stSpecialObjects,
                  List<SlaveWarnings> m_lstWarnings)
        {
            try 
            { 
                CANObjectWrapper syncWrapper = pNode.GetCANObject(0x1006, 0);
                uint syncCanValue = (uint)0;
                try
                {
                    if (m_stSpecialObjects.m_stSync
                        .CheckValueInRange((decimal)syncCanValue))
                    {
                        syncWrapper.SetObjectValueUint32(syncCanValue);
                        m_lstWarnings.Add(SlaveWarnings.SyncAdjusted);
                    }
                    else
                    {
                        if (m_stSpecialObjects.m_stSync.m_decLowlimit > (decimal)syncCanValue)
                        {
                            syncCanValue = 3000000;
                            if (m_stSpecialObjects.m_stSync.m_decHighlimit < (decimal)syncCanValue)
                            {
                                syncCanValue = (uint)m_stSpecialObjects.m_stSync.m_decHighlimit;
                            }
                            
                            syncWrapper.SetObjectValueUint32(syncCanValue);
                        }
                    }
                }
                catch (Exception e)
                {
                    // As in the base version, the outer catch swallows this, so a failed
                    // adjustment reaches no caller.
                    throw new Exceptions.IllegalSYNCParameter(e);
                }
            } catch (Exception) { }
        }
        public override MasterSettingGUI.MasterConfigForm New_MasterConfigDialog ()
        {
            return new MasterSettingGUI.MasterConfigForm_LT4();
        }
        private uint ObtainScantime ()
        {
            uint stime;
            // The integer division drops the remainder, for example 1234 becomes 123. OnSave
            // compares this value with the sync periods.
            m_IodManager.GetLogicSystemInfoDWord(0x00, out stime);
            return stime/10;
        }
        private bool ObtainScanmode ()
        {
            bool scanMode;
            // OnSave runs its sync-versus-scan-time check only when this bit reads false.
            m_IodManager.GetLogicSystemInfoBit(0x07, out scanMode);
            return scanMode;
        }
        public override bool CheckErrorOnModelChange(IONodeData rootNode,
            IWin32Window owner, CultureInfo ci)
        {
            // Collects one warning line per problem: a baud rate this platform rejects and any
            // nonzero project sync period. With no warnings the change proceeds; otherwise the
            // user's Yes or No decides.
            Dictionary<PDOWrapper, PdoCheckedResult> pdoDict=
                new Dictionary<PDOWrapper, PdoCheckedResult>();
            ushort baudrate = m_ProjectWrapper._pBaudrate.Value;
            StringBuilder sb = new StringBuilder();
            if (true != BaudrateAvailable (baudrate))
            {
                sb.AppendLine(StringTbl.MODEL_CHANGE_BAUDRATE);
            }
            if ( m_ProjectWrapper._stCommPar.dwSyncPeriod != 0 )
            {
               sb.AppendLine(StringTbl.MODEL_CHANGE_SYNC);
            }
            if (sb.Length == 0)
                return true;
            if (DialogResult.Yes ==
                 MessageBox.Show(
                 owner,
                 sb.ToString(), 
                 StringTbl.ERR_DLG_WARNING, 
                 MessageBoxButtons.YesNo,
                 MessageBoxIcon.Question))
            {
                // The sync periods are captured before the change; OnSave refreshes them from the
                // nodes before comparing, so adapted and edited values are used.
                StoreObject1006Values();
                return true;
            }
            else
                return false;
        }
        public override bool OnModelChange ()
        {
            // After a model change the baud rate is reset to 250, which BaudrateAvailable accepts,
            // and handed on to the host's tree root as UpdateAllIoTree does.
            m_ProjectWrapper._pBaudrate =
                Baudrates.GetBaudrateOfValue(250);
            // The baud rate is replaced before the root is initialised from the project and passed
            // to the manager.
            IODNodeBase pRoot = m_ProjectWrapper._pIODNodeData;
            pRoot.InitByConfigToolNode(m_ProjectWrapper);
            m_IodManager.NeedToUpdateNode(pRoot.ID, 0, new IONodeData[] { pRoot }, pRoot, false, false);
            return true;
        }
        public override int CheckError(int level, IONodeData[] chainOfData, eIoVarType vartype, eIoInOutType iotype, int numberOfArrayElements)
        {
            // At chain level 1 only, the scan-time check runs first. A nonzero result replaces the
            // node's own Check result; otherwise the base behaviour follows.
            IODNodeBase node = chainOfData[level] as IODNodeBase;
            if (level == 1)
            {
                int returnValue = OnSave(node.ID);
                if (returnValue != 0)
                    return returnValue;
            }
            return node.Check(
                    vartype, iotype, numberOfArrayElements);
        }
        private void StoreObject1006Values()
        {
            // Clearing first lets repeated calls rebuild the map instead of failing on keys
            // already added.
            m_Object1006Values.Clear();
            int key;
            uint value;
            foreach (NodeWrapper pNode in m_ProjectWrapper._lstChildren)
            {
                key = pNode._usNodeID;
                // Empty nodes, nodes without sync, and nodes whose sync-period read throws are
                // stored as 0, which OnSave never flags.
                if(pNode is EmptyNode || !pNode._bHasSync)
                {
                    m_Object1006Values.Add(key, 0);
                    continue;
                }
                try
                {
                    value = pNode._stSyncPeriod.dwSyncPeriod;
                    m_Object1006Values.Add(key, value);
                    continue;
                }
                catch { m_Object1006Values.Add(key, 0); continue; };
            }
        }

        /// <summary>
        /// OK converts to 0, the value CheckError treats as no error.
        /// </summary>
        enum SCANTIME_ERROR
        {
            OK,
            SCANTIME_EXCEED
        }
        /// <summary>
        /// Returns 6 when scan mode is off and the node's nonzero sync period is smaller than the
        /// scan time, otherwise 0. For example, a raw scan time of 50000 gives 5000, so a period of
        /// 2000 returns 6 and a period of 0 passes.
        /// </summary>
        private int OnSave(int nodeID)
        {
            uint scantime;
            bool scanMode = ObtainScanmode();
            if (!scanMode)
            {
                scantime = ObtainScantime();
                // The snapshot taken when the model change was confirmed is refreshed from the
                // current node values before use. Live node values are read directly when no
                // snapshot exists.
                if (m_Object1006Values.Count != 0)
                {
                    StoreObject1006Values();
                    // A node ID absent from the map passes, as does a period of 0.
                    if (m_Object1006Values.ContainsKey(nodeID) 
                        && m_Object1006Values[nodeID] != 0
                        && m_Object1006Values[nodeID] < scantime)
                    {
                        return 6;
                    }
                }
                else
                {
                    // Without a snapshot, each child with a matching ID is checked live. A
                    // sync-period read that throws is ignored and the node passes.
                    foreach (NodeWrapper pNode in m_ProjectWrapper._lstChildren)
                    {
                        if (pNode._usNodeID == nodeID)
                        {
                            try
                            {
                                if (!(pNode is EmptyNode) && pNode._bHasSync
                                    && (pNode._stSyncPeriod.dwSyncPeriod != 0)
                                    && pNode._stSyncPeriod.dwSyncPeriod < scantime)
                                {
                                    return 6;
                                }
                            }
                            catch { };
                        }
                    }
                }
            }
            return (int)SCANTIME_ERROR.OK;
            
        }
        /// <summary>
        /// Flags a nonzero event timer that is not a multiple of the scan time. For example, with
        /// scan time 100, a timer of 150 gives EventTimer and 200 gives OK. A scan time of 0 with a
        /// nonzero timer makes the modulo throw DivideByZeroException.
        /// </summary>
        private PdoCheckedResult CheckPDO(uint scantime, PDOWrapper pdoWrapper)
        {
            if (pdoWrapper._stPDOInfo.wEventTimer != 0
                && (pdoWrapper._stPDOInfo.wEventTimer % scantime != 0))
            {
                return PdoCheckedResult.EventTimer;
            }
            return PdoCheckedResult.OK;
        }
    }
}
