// Stand-in for the native CoBrick CANopen engine, which cannot be had here. A CANopen project: the
// master and the slave nodes with their catalog devices, the project information, the PDO links to
// the master's process image, and Calculate, which checks COB-IDs and mappings. Generate and Upload
// (ConciseDcf.cs) and Save (ProjectFile.cs) work on it.
using System;
using System.Collections.Generic;

namespace Belrilor.BrickInterop.CanOpen
{
    public class Project
    {
        private bool m_bClosed;
        private string m_strCoreFolder;
        private string m_strUserFolder;

        public event EventHandler<ProgressEventArgs> CalculateProgress;
        public event EventHandler<ProgressEventArgs> GenerateProgress;
        public event EventHandler<ProgressEventArgs> UploadProgress;

        internal Project(string strFolder, ProjectInfoResources stResources, ProjectInfoCommPar stCommPar)
        {
            Folder = strFolder;
            Resources = stResources;
            CommPar = stCommPar;
        }

        /// <summary>The project folder, "&lt;path&gt;&lt;name&gt;.fbr".</summary>
        internal string Folder { get; private set; }
        internal ProjectInfoResources Resources;
        internal ProjectInfoCommPar CommPar;
        internal SortedDictionary<ushort, DeviceState> Nodes = new SortedDictionary<ushort, DeviceState>();

        internal DeviceState Master
        {
            get
            {
                DeviceState pMaster;
                return Nodes.TryGetValue(Resources.wMasterNodeId, out pMaster) ? pMaster : null;
            }
        }

        private void CheckOpen()
        {
            if (m_bClosed)
            {
                throw EngineError.Fail(EngineError.DOCUMENT_CLOSED);
            }
        }

        internal void Close()
        {
            m_bClosed = true;
        }

        internal void Raise(EventHandler<ProgressEventArgs> Handler, int iPercent)
        {
            if (Handler != null)
            {
                Handler(this, new ProgressEventArgs((byte)iPercent));
            }
        }

        /// <summary>
        /// The catalog device of that key from the project's catalog folders (the process-wide base
        /// folders where the project sets none), core first; null when neither has it.
        /// </summary>
        internal DeviceDescription FindDevice(string strKey)
        {
            return CatalogServer.Load(m_strCoreFolder ?? CatalogServer.BaseFolder(false), strKey)
                ?? CatalogServer.Load(m_strUserFolder ?? CatalogServer.BaseFolder(true), strKey);
        }

        private DeviceState NeedNode(ushort usNodeId)
        {
            DeviceState pState;
            if (!Nodes.TryGetValue(usNodeId, out pState))
            {
                throw EngineError.Fail(EngineError.NODEID_NOTFOUND);
            }
            return pState;
        }

        private void CheckFree(ushort usNodeId)
        {
            if (usNodeId < 1 || usNodeId > 127)
            {
                throw EngineError.Fail(EngineError.NODEID_INVALID);
            }
            if (Nodes.ContainsKey(usNodeId))
            {
                throw EngineError.Fail(EngineError.NODEID_ALREADYEXISTS);
            }
        }

        /// <summary>Adds a node of the catalog device at the node ID (1-127).</summary>
        public void AddNode(string catalogKey, ushort nodeId, out Node node)
        {
            CheckOpen();
            CheckFree(nodeId);
            DeviceDescription pDevice = FindDevice(catalogKey);
            if (pDevice == null)
            {
                throw EngineError.Fail(EngineError.REF_NOTFOUND);
            }
            DeviceState pState = Insert(new DeviceState(pDevice, catalogKey, nodeId));
            if (nodeId != Resources.wMasterNodeId)
            {
                // A new slave gets the project's error control: heartbeat with the project's
                // interval where it produces one (0x1017), else node guarding with that guard time
                // and life time factor 2 (0x100C, 0x100D).
                OdEntry pProducer = pState.Find(0x1017, 0);
                OdEntry pGuardTime = pState.Find(0x100C, 0);
                OdEntry pLifeTime = pState.Find(0x100D, 0);
                if (pProducer != null && pProducer.Writable)
                {
                    pState.SetRaw(pProducer, CommPar.dwHeartbeatInterval, false);
                }
                else if (pGuardTime != null && pGuardTime.Writable)
                {
                    pState.SetRaw(pGuardTime, CommPar.dwHeartbeatInterval, false);
                    if (pLifeTime != null && pLifeTime.Writable)
                    {
                        pState.SetRaw(pLifeTime, 2, false);
                    }
                }
            }
            node = new Node(pState);
        }

        internal DeviceState Insert(DeviceState pState)
        {
            pState.Project = this;
            Nodes[pState.NodeId] = pState;
            if (pState.NodeId == Resources.wMasterNodeId)
            {
                ApplyCommPar();
            }
            return pState;
        }

        /// <summary>
        /// Copies a node to a free node ID. A PDO of the copy whose COB-ID came from the project's
        /// PDO range gets a free one of its own.
        /// </summary>
        public void CloneNode(ushort sourceId, ushort newId, out Node node)
        {
            CheckOpen();
            DeviceState pSource = NeedNode(sourceId);
            CheckFree(newId);
            DeviceState pClone = Insert(pSource.Clone(newId));
            foreach (PdoInfo stPdo in pClone.PdoList())
            {
                uint uiCobId = stPdo.dwPDOCOBID & 0x1FFFFFFF;
                OdEntry pEntry = pClone.Find(DeviceState.CommIndex(stPdo.bIsInNotOut, stPdo.wPDOno), 1);
                if (uiCobId >= Resources.wMinPdoCobid && uiCobId <= Resources.wMaxPdoCobid && pEntry.Writable)
                {
                    pClone.SetRaw(pEntry, (pClone.Raw(pEntry) & ~0x1FFFFFFFUL) | FreeCobId(), false);
                }
            }
            node = new Node(pClone);
        }

        public void ChangeNodeID(ushort oldId, ushort newId)
        {
            CheckOpen();
            DeviceState pState = NeedNode(oldId);
            CheckFree(newId);
            Nodes.Remove(oldId);
            pState.ChangeNodeId(newId);
            Insert(pState);
        }

        public void DeleteNode(ushort nodeId)
        {
            CheckOpen();
            NeedNode(nodeId).Deleted = true;
            Nodes.Remove(nodeId);
        }

        public void GetNode(ushort nodeId, out Node node)
        {
            CheckOpen();
            node = new Node(NeedNode(nodeId));
        }

        /// <summary>Removes every node and drops the catalog folders of the project.</summary>
        public void Clear()
        {
            CheckOpen();
            foreach (DeviceState pState in Nodes.Values)
            {
                pState.Deleted = true;
            }
            Nodes.Clear();
            m_strCoreFolder = m_strUserFolder = null;
        }

        public void Dispose()
        {
            Close();
        }

        public void SetCatalogBasefolder(CatalogKind kind, string folder)
        {
            CheckOpen();
            if (CatalogServer.IsUser(kind))
            {
                m_strUserFolder = folder;
            }
            else
            {
                m_strCoreFolder = folder;
            }
        }

        public void Save(bool overwrite)
        {
            CheckOpen();
            ProjectFile.Save(this);
        }

        public void Generate(string path, GenerateRule rule, out ErrorList errors)
        {
            CheckOpen();
            errors = ConciseDcf.Generate(this, path, GenerateProgress);
        }

        public void Upload(CatalogKeyToNodeId[] keys, string path, UploadRule rule, out ErrorList errors)
        {
            CheckOpen();
            errors = ConciseDcf.Upload(this, keys, path, rule, UploadProgress);
        }

        #region project information

        public void GetProjectInfo(ProjectInfoKind kind, out object info)
        {
            CheckOpen();
            switch (kind)
            {
                case ProjectInfoKind.piRessources:
                    info = Resources;
                    break;
                case ProjectInfoKind.piCommPar:
                    info = CommPar;
                    break;
                default:
                    throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
        }

        /// <summary>
        /// Sets resources, baud rate (kbit/s), heartbeat interval or SYNC period (ms); heartbeat and
        /// SYNC also go to the master's objects.
        /// </summary>
        public void SetProjectInfo(ProjectInfoKind kind, object info)
        {
            CheckOpen();
            ProjectInfoCommPar stCommPar = CommPar;
            if (kind == ProjectInfoKind.piRessources && info is ProjectInfoResources)
            {
                Resources = (ProjectInfoResources)info;
                return;
            }
            if (kind == ProjectInfoKind.piBaudrate && info is ProjectInfoBaudrate)
            {
                stCommPar.wBaudrate = ((ProjectInfoBaudrate)info).wBaudrate;
            }
            else if (kind == ProjectInfoKind.piHeartbeat && info is ProjectInfoHeartbeat)
            {
                stCommPar.dwHeartbeatInterval = ((ProjectInfoHeartbeat)info).dwHeartbeatInterval;
            }
            else if (kind == ProjectInfoKind.piSync && info is ProjectInfoSync)
            {
                stCommPar.dwSyncPeriod = ((ProjectInfoSync)info).dwSyncPeriod;
                stCommPar.dwMinCycletime = ((ProjectInfoSync)info).dwMinCycletime;
            }
            else
            {
                throw EngineError.Fail(kind == ProjectInfoKind.piRessources || kind == ProjectInfoKind.piBaudrate
                    || kind == ProjectInfoKind.piHeartbeat || kind == ProjectInfoKind.piSync ? EngineError.BADVARIANT : EngineError.UNKINFOKIND);
            }
            CommPar = stCommPar;
            ApplyCommPar();
        }

        /// <summary>
        /// The master produces SYNC with the project's period (0x1006 in µs, bit 30 of 0x1005) and
        /// heartbeat with its interval (0x1017), where it has those objects.
        /// </summary>
        private void ApplyCommPar()
        {
            DeviceState pMaster = Master;
            if (pMaster == null)
            {
                return;
            }
            OdEntry pEntry = pMaster.Find(0x1006, 0);
            if (pEntry != null)
            {
                pMaster.SetRaw(pEntry, (ulong)CommPar.dwSyncPeriod * 1000, false);
            }
            pEntry = pMaster.Find(0x1005, 0);
            if (pEntry != null)
            {
                ulong ulCobId = pMaster.Raw(pEntry);
                pMaster.SetRaw(pEntry, CommPar.dwSyncPeriod != 0 ? ulCobId | 0x40000000 : ulCobId & ~0x40000000UL, false);
            }
            pEntry = pMaster.Find(0x1017, 0);
            if (pEntry != null)
            {
                pMaster.SetRaw(pEntry, CommPar.dwHeartbeatInterval, false);
            }
        }

        #endregion

        #region PDO links and Calculate

        /// <summary>
        /// The lowest COB-ID of the project's PDO range (wMinPdoCobid-wMaxPdoCobid) that no PDO of
        /// the project holds; E_NOMORE_COBID when all are taken.
        /// </summary>
        internal uint FreeCobId()
        {
            HashSet<uint> setUsed = new HashSet<uint>();
            foreach (DeviceState pState in Nodes.Values)
            {
                foreach (PdoInfo stPdo in pState.PdoList())
                {
                    setUsed.Add(stPdo.dwPDOCOBID & 0x1FFFFFFF);
                }
            }
            for (uint uiCobId = Resources.wMinPdoCobid; uiCobId != 0 && uiCobId <= Resources.wMaxPdoCobid; uiCobId++)
            {
                if (!setUsed.Contains(uiCobId))
                {
                    return uiCobId;
                }
            }
            throw EngineError.Fail(EngineError.NOMORE_COBID);
        }

        private static bool IsPdoCobId(uint uiCobId)
        {
            // CiA 301 leaves 0x181-0x57F and 0x680-0x6DF to PDOs; 29-bit identifiers are not used.
            return (uiCobId >= 0x181 && uiCobId <= 0x57F) || (uiCobId >= 0x680 && uiCobId <= 0x6DF);
        }

        /// <summary>
        /// Checks the nodes: a missing catalog device, and for every enabled PDO its COB-ID (a PDO
        /// identifier, used by no other PDO of the network), its mapping (entries that exist and are
        /// mappable in the PDO's direction, at most 64 bits, a count the mapping object holds) and
        /// objects mapped more than once. It then links the PDOs to the master's process image
        /// (reporting PDOs and bytes beyond the project's resources), and with crFillInConsHeartbeat
        /// and crFillISlaveAssign fills the master's consumer heartbeat times (0x1016) and slave
        /// assignment (0x1F81) from the slaves.
        /// </summary>
        public void Calculate(CalculateRule rule, out ErrorList errors)
        {
            CheckOpen();
            errors = new ErrorList();
            Raise(CalculateProgress, 0);
            Dictionary<uint, bool> dicCobIds = new Dictionary<uint, bool>();
            int iDone = 0;
            foreach (DeviceState pState in Nodes.Values)
            {
                if (pState.Device == null)
                {
                    errors.Add(EngineError.MISSING_DEVICE, EngineError.DeviceKey(pState.NodeId, pState.Key));
                }
                else
                {
                    CheckPdos(pState, dicCobIds, errors);
                }
                Raise(CalculateProgress, ++iDone * 80 / Nodes.Count);
            }
            Layout(errors);
            if (((int)rule & (int)CalculateRule.crFillInConsHeartbeat) != 0)
            {
                FillConsumerHeartbeat(errors);
            }
            if (((int)rule & (int)CalculateRule.crFillISlaveAssign) != 0)
            {
                FillSlaveAssignment();
            }
            Raise(CalculateProgress, 100);
        }

        private static void CheckPdos(DeviceState pState, Dictionary<uint, bool> dicCobIds, ErrorList pErrors)
        {
            uint uiNode = pState.NodeId;
            Dictionary<uint, int> dicTx = new Dictionary<uint, int>();
            Dictionary<uint, int> dicRx = new Dictionary<uint, int>();
            foreach (PdoInfo stPdo in pState.PdoList())
            {
                if (!stPdo.bIsEnabled)
                {
                    continue;
                }
                bool bIn = stPdo.bIsInNotOut;
                uint uiCobId = stPdo.dwPDOCOBID & 0x3FFFFFFF;
                if (!IsPdoCobId(uiCobId))
                {
                    pErrors.Add(EngineError.COBID_FORMAT, EngineError.PdoCobId(uiNode, bIn, stPdo.wPDOno, uiCobId));
                }
                else if (dicCobIds.ContainsKey(uiCobId))
                {
                    pErrors.Add(EngineError.PDO_DUPCOBID, EngineError.PdoCobId(uiNode, bIn, stPdo.wPDOno, uiCobId));
                }
                else
                {
                    dicCobIds.Add(uiCobId, true);
                }
                ushort usMap = DeviceState.MapIndex(bIn, stPdo.wPDOno);
                ObjectIndex[] aryMapping = pState.Mapping(bIn, stPdo.wPDOno);
                if ((int)pState.Raw(usMap, 0, 0) > aryMapping.Length)
                {
                    pErrors.Add(bIn ? EngineError.RPDOMAPPCNT : EngineError.TPDOMAPPCNT, EngineError.Pdo(uiNode, bIn, stPdo.wPDOno));
                }
                if (aryMapping.Length == 0)
                {
                    pErrors.Add(EngineError.IMP_PDO_IGNORED, EngineError.Pdo(uiNode, bIn, stPdo.wPDOno));
                }
                int iBits = 0;
                for (int i = 0; i < aryMapping.Length; i++)
                {
                    ObjectIndex stIndex = aryMapping[i];
                    ErrorContext stWhere = EngineError.PdoMapping(uiNode, bIn, stPdo.wPDOno, (ushort)(i + 1));
                    if (stIndex.dwMainIndex < 0x1000)
                    {
                        if (stIndex.dwMainIndex == 0 || stIndex.dwMainIndex >= 8 || !pState.Device.DummyUsage[stIndex.dwMainIndex])
                        {
                            pErrors.Add(EngineError.IMP_MAPP_NOENTRY, stWhere);
                        }
                        iBits += CoValue.Bits(stIndex.dwMainIndex);
                        continue;
                    }
                    OdEntry pEntry = pState.Find(stIndex.dwMainIndex, stIndex.dwSubIndex);
                    if (pEntry == null)
                    {
                        pErrors.Add(EngineError.IMP_MAPP_NOENTRY, stWhere);
                        continue;
                    }
                    if (!(bIn ? pEntry.RxMappable : pEntry.TxMappable))
                    {
                        pErrors.Add(EngineError.OBJMAP_ACCESSTYPE, stWhere);
                    }
                    iBits += CoValue.Bits(pEntry.DataType);
                    Dictionary<uint, int> dicCount = bIn ? dicRx : dicTx;
                    int iCount;
                    dicCount.TryGetValue(pEntry.Key, out iCount);
                    dicCount[pEntry.Key] = iCount + 1;
                }
                if (iBits > 64)
                {
                    pErrors.Add(EngineError.OBJMAP_LEN_EXCEED, EngineError.Pdo(uiNode, bIn, stPdo.wPDOno));
                }
            }
            foreach (KeyValuePair<uint, int> pPair in dicTx)
            {
                ErrorContext stWhere = EngineError.Object(uiNode, (ushort)(pPair.Key >> 8), (byte)pPair.Key);
                if (pPair.Value > 1)
                {
                    pErrors.Add(EngineError.CALC_DUP_TPDO, stWhere);
                }
                if (dicRx.ContainsKey(pPair.Key))
                {
                    pErrors.Add(EngineError.CALC_DUP_TPDO_RPDO, stWhere);
                }
            }
            foreach (KeyValuePair<uint, int> pPair in dicRx)
            {
                if (pPair.Value > 1)
                {
                    pErrors.Add(EngineError.CALC_DUP_RPDO, EngineError.Object(uiNode, (ushort)(pPair.Key >> 8), (byte)pPair.Key));
                }
            }
        }

        /// <summary>
        /// The master consumes the heartbeat of each slave that produces one (0x1017 not 0), in node
        /// order, with 1.5 times the producer time; the entries of its 0x1016 beyond them are
        /// cleared. Slaves beyond the master's entries are listed as out of range.
        /// </summary>
        private void FillConsumerHeartbeat(ErrorList pErrors)
        {
            DeviceState pMaster = Master;
            if (pMaster == null || !pMaster.Objects.ContainsKey(0x1016))
            {
                return;
            }
            List<OdEntry> lstSlots = pMaster.SubEntries(0x1016);
            int iSlot = 0;
            foreach (DeviceState pSlave in Nodes.Values)
            {
                ulong ulProducer = pSlave.Raw(0x1017, 0, 0);
                if (pSlave == pMaster || ulProducer == 0)
                {
                    continue;
                }
                if (iSlot == lstSlots.Count)
                {
                    pErrors.Add(EngineError.OUTOFRANGE, EngineError.Object(pSlave.NodeId, 0x1017, 0));
                    continue;
                }
                ulong ulValue = (ulong)pSlave.NodeId << 16 | Math.Min(ulProducer * 3 / 2, 0xFFFF);
                pMaster.SetRaw(lstSlots[iSlot++], ulValue, false);
            }
            for (; iSlot < lstSlots.Count; iSlot++)
            {
                pMaster.SetRaw(lstSlots[iSlot], 0, false);
            }
        }

        /// <summary>
        /// 0x1F81 at each slave's node ID: bit 0 (slave), bit 3 (mandatory), and for a slave guarded
        /// by node guarding instead of heartbeat the life time factor (bits 8-15) and guard time
        /// (bits 16-31); 0 at the node IDs without a slave.
        /// </summary>
        private void FillSlaveAssignment()
        {
            DeviceState pMaster = Master;
            if (pMaster == null)
            {
                return;
            }
            foreach (OdEntry pEntry in pMaster.SubEntries(0x1F81))
            {
                DeviceState pSlave;
                ulong ulValue = 0;
                if (pEntry.Sub != pMaster.NodeId && Nodes.TryGetValue(pEntry.Sub, out pSlave))
                {
                    ulValue = 0x01UL | (pSlave.Mandatory ? 0x08UL : 0);
                    ulong ulGuardTime = pSlave.Raw(0x100C, 0, 0);
                    if (pSlave.Raw(0x1017, 0, 0) == 0 && ulGuardTime != 0)
                    {
                        ulValue |= (pSlave.Raw(0x100D, 0, 0) & 0xFF) << 8 | (ulGuardTime & 0xFFFF) << 16;
                    }
                }
                if (pMaster.Raw(pEntry) != ulValue)
                {
                    pMaster.SetRaw(pEntry, ulValue, false);
                }
            }
        }

        /// <summary>
        /// Links the enabled PDOs of the slaves, in node and PDO order, to the master's process
        /// image: a transmit PDO of a slave to the master's inputs, a receive PDO to its outputs.
        /// Each mapped object takes the bytes of its data type (a BOOLEAN one) and a network
        /// variable of the master: index 0xA000 (inputs) or 0xA480 (outputs) plus 0x20 per data
        /// type, sub-indices 1-254 in turn.
        /// </summary>
        internal NetworkLayout Layout(ErrorList pErrors)
        {
            NetworkLayout pLayout = new NetworkLayout();
            uint[] aryOffsets = new uint[2];
            int[] aryPdos = new int[2];
            Dictionary<uint, int> dicVariables = new Dictionary<uint, int>();
            foreach (DeviceState pState in Nodes.Values)
            {
                if (pState == Master)
                {
                    continue;
                }
                foreach (PdoInfo stPdo in pState.PdoList())
                {
                    if (!stPdo.bIsEnabled)
                    {
                        continue;
                    }
                    int iSide = stPdo.bIsInNotOut ? 1 : 0;
                    if (++aryPdos[iSide] > (stPdo.bIsInNotOut ? Resources.wMaxTxPDOs : Resources.wMaxRxPDOs))
                    {
                        if (pErrors != null)
                        {
                            pErrors.Add(EngineError.CALC_NOMORE_PDO, EngineError.Pdo(pState.NodeId, stPdo.bIsInNotOut, stPdo.wPDOno));
                        }
                        continue;
                    }
                    PdoLayout stPdoLayout = new PdoLayout();
                    stPdoLayout.bIsInNotOut = stPdo.bIsInNotOut;
                    stPdoLayout.wPDOno = stPdo.wPDOno;
                    stPdoLayout.dwByteOffsetInPI = stPdoLayout.dwPDOOffsetInPI = aryOffsets[iSide];
                    foreach (ObjectIndex stIndex in pState.Mapping(stPdo.bIsInNotOut, stPdo.wPDOno))
                    {
                        OdEntry pEntry = stIndex.dwMainIndex < 0x1000 ? null : pState.Find(stIndex.dwMainIndex, stIndex.dwSubIndex);
                        if (pEntry == null)
                        {
                            continue;
                        }
                        uint uiVariable = (uint)iSide << 8 | pEntry.DataType;
                        int iNumber;
                        dicVariables.TryGetValue(uiVariable, out iNumber);
                        dicVariables[uiVariable] = iNumber + 1;
                        ObjectLayout stObjectLayout = new ObjectLayout();
                        stObjectLayout.bIsInNotOut = stPdo.bIsInNotOut;
                        stObjectLayout.dwByteOffsetInPI = stPdoLayout.dwByteOffsetInPI + stPdoLayout.dwByteLength;
                        stObjectLayout.dwByteLength = (uint)Math.Max(CoValue.Bytes(pEntry.DataType), 1);
                        stObjectLayout.dwPDOOffsetInPI = stPdoLayout.dwByteOffsetInPI;
                        stObjectLayout.dwNWVMainIndex = (uint)((iSide == 0 ? 0xA000 : 0xA480) + (pEntry.DataType & 0x1F) * 0x20 + iNumber / 254);
                        stObjectLayout.dwNWVSubIndex = (uint)(iNumber % 254 + 1);
                        if (iNumber >= 0x20 * 254 && pErrors != null)
                        {
                            pErrors.Add(EngineError.CALC_NOMORENWV, EngineError.Object(pState.NodeId, pEntry.Index, pEntry.Sub));
                        }
                        pLayout.AddObject(pState.NodeId, pEntry.Key, stObjectLayout);
                        stPdoLayout.dwByteLength += stObjectLayout.dwByteLength;
                    }
                    aryOffsets[iSide] += stPdoLayout.dwByteLength;
                    if (aryOffsets[iSide] > (stPdo.bIsInNotOut ? Resources.wSizePIO : Resources.wSizePII) && pErrors != null)
                    {
                        pErrors.Add(EngineError.CALC_NOMOREIO, EngineError.ProcessImage(pState.NodeId, stPdo.bIsInNotOut));
                    }
                    pLayout.AddPdo(pState.NodeId, stPdo.bIsInNotOut, stPdo.wPDOno, stPdoLayout);
                }
            }
            return pLayout;
        }

        #endregion
    }

    /// <summary>
    /// The places of the linked PDOs and of their mapped objects in the master's process image.
    /// bIsInNotOut is the direction of the slave's PDO (true: a receive PDO, fed from the master's
    /// outputs); an object mapped into several PDOs has the place of its first.
    /// </summary>
    internal class NetworkLayout
    {
        private readonly Dictionary<long, PdoLayout> m_dicPdos = new Dictionary<long, PdoLayout>();
        private readonly Dictionary<long, ObjectLayout> m_dicObjects = new Dictionary<long, ObjectLayout>();

        public void AddPdo(ushort usNodeId, bool bIsInNotOut, ushort usPdoNo, PdoLayout stLayout)
        {
            m_dicPdos[(long)usNodeId << 16 | (bIsInNotOut ? 0x8000L : 0) | usPdoNo] = stLayout;
        }

        public void AddObject(ushort usNodeId, uint uiKey, ObjectLayout stLayout)
        {
            long lKey = (long)usNodeId << 24 | uiKey;
            if (!m_dicObjects.ContainsKey(lKey))
            {
                m_dicObjects.Add(lKey, stLayout);
            }
        }

        public PdoLayout Pdo(ushort usNodeId, bool bIsInNotOut, ushort usPdoNo)
        {
            PdoLayout stLayout;
            if (!m_dicPdos.TryGetValue((long)usNodeId << 16 | (bIsInNotOut ? 0x8000L : 0) | usPdoNo, out stLayout))
            {
                throw EngineError.Fail(EngineError.NOTPDO);
            }
            return stLayout;
        }

        public ObjectLayout Object(ushort usNodeId, ObjectIndex stIndex)
        {
            ObjectLayout stLayout;
            if (!m_dicObjects.TryGetValue((long)usNodeId << 24 | OdEntry.MakeKey(stIndex.dwMainIndex, stIndex.dwSubIndex), out stLayout))
            {
                throw EngineError.Fail(EngineError.GEN_NOTFOUND);
            }
            return stLayout;
        }
    }
}
