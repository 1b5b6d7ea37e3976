// Stand-in for the native CoBrick CANopen engine, which cannot be had here. A node of a project as
// the project hands it out: a handle on the node's state (its catalog device's objects with their
// default values, configured values, PDO communication parameters and mappings, device information,
// modules and generate object lists). Disposing the handle leaves the node in the project.
using System;
using System.Collections.Generic;

namespace Belrilor.BrickInterop.CanOpen
{
    public class Node
    {
        private DeviceState m_pState;

        public event EventHandler<ProgressEventArgs> GetObjectListProgress;

        internal Node(DeviceState pState)
        {
            m_pState = pState;
        }

        private DeviceState State
        {
            get
            {
                if (m_pState == null)
                {
                    throw EngineError.Fail(EngineError.DOCUMENT_CLOSED);
                }
                if (m_pState.Deleted)
                {
                    throw EngineError.Fail(EngineError.NODEID_NOTFOUND);
                }
                return m_pState;
            }
        }

        public void AddModule(ushort moduleId)
        {
            State.AddModule(moduleId);
        }

        /// <summary>
        /// Removes the module at the 1-based position; configured values of the entries it brought
        /// are dropped with them.
        /// </summary>
        public void DeleteModule(ushort position, out ErrorList errors)
        {
            State.DeleteModule(position);
            errors = new ErrorList();
        }

        public void Dispose()
        {
            m_pState = null;
        }

        public void ExportDCF(string path)
        {
            DcfFile.Export(State, path);
        }

        public void ImportDCF(string path, out ErrorList errors)
        {
            errors = DcfFile.Import(State, path);
        }

        #region device information

        /// <summary>
        /// Device information of the node: general (catalog key, mandatory), EDS and comments of its
        /// device, heartbeat (0x1017 and the consumer entries of 0x1016, one slot per node ID with
        /// UInt32.MaxValue where none), node guarding (0x100C, 0x100D), SYNC (0x1005-0x1007, the
        /// times in ms) and the bootup directive (kept in the master's objects 0x1F84-0x1F87 and
        /// 0x1F8A at the node's sub-index).
        /// </summary>
        public void GetDeviceInfo(DeviceInfoKind kind, out object info)
        {
            DeviceState pState = State;
            switch (kind)
            {
                case DeviceInfoKind.diHeartbeat254:
                    DeviceInfoHeartbeat254 stHeartbeat = new DeviceInfoHeartbeat254();
                    stHeartbeat.bstrDeviceCatalogKey = pState.Key;
                    stHeartbeat.dwProducerTime = (uint)pState.Raw(0x1017, 0, 0);
                    stHeartbeat.adwConsumerTime = new uint[254];
                    for (int i = 0; i < stHeartbeat.adwConsumerTime.Length; i++)
                    {
                        stHeartbeat.adwConsumerTime[i] = uint.MaxValue;
                    }
                    foreach (OdEntry pEntry in pState.SubEntries(0x1016))
                    {
                        uint uiValue = (uint)pState.Raw(pEntry);
                        uint uiNode = (uiValue >> 16) & 0xFF;
                        if (uiNode >= 1 && uiNode <= 254 && (uiValue & 0xFFFF) != 0)
                        {
                            stHeartbeat.adwConsumerTime[uiNode - 1] = uiValue & 0xFFFF;
                        }
                        stHeartbeat.wCapConsumerTime++;
                    }
                    info = stHeartbeat;
                    break;
                case DeviceInfoKind.diNodeGuarding:
                    DeviceInfoNodeGuarding stGuarding;
                    stGuarding.bstrDeviceCatalogKey = pState.Key;
                    stGuarding.dwGuardTime = (uint)pState.Raw(0x100C, 0, 0);
                    stGuarding.dwLifeTimeFactor = (uint)pState.Raw(0x100D, 0, 0);
                    info = stGuarding;
                    break;
                case DeviceInfoKind.diSyncCAN:
                    DeviceInfoSyncCAN stSync;
                    uint uiCobId = (uint)pState.Raw(0x1005, 0, 0);
                    stSync.bstrDeviceCatalogKey = pState.Key;
                    stSync.dwSyncPeriod = (uint)pState.Raw(0x1006, 0, 0) / 1000;
                    stSync.dwSyncWindowLength = (uint)pState.Raw(0x1007, 0, 0) / 1000;
                    stSync.dwCOBID = uiCobId & 0x1FFFFFFF;
                    stSync.bIsProducer = (uiCobId & 0x40000000) != 0;
                    stSync.bIsConsumer = pState.Find(0x1005, 0) != null && !stSync.bIsProducer;
                    info = stSync;
                    break;
                case DeviceInfoKind.diSlaveBootupDirective:
                    DeviceInfoBootupDirective stBootup = pState.Bootup;
                    stBootup.bstrDeviceCatalogKey = pState.Key;
                    DeviceState pMaster = pState.Project.Master;
                    if (pMaster != null && pMaster != pState)
                    {
                        byte ucSub = (byte)pState.NodeId;
                        stBootup.dwExpectedDevicetype = (uint)pMaster.Raw(0x1F84, ucSub, stBootup.dwExpectedDevicetype);
                        stBootup.dwExpectedVendor = (uint)pMaster.Raw(0x1F85, ucSub, stBootup.dwExpectedVendor);
                        stBootup.dwExpectedProduct = (uint)pMaster.Raw(0x1F86, ucSub, stBootup.dwExpectedProduct);
                        stBootup.dwExpectedRevision = (uint)pMaster.Raw(0x1F87, ucSub, stBootup.dwExpectedRevision);
                        stBootup.wRestore = (ushort)pMaster.Raw(0x1F8A, ucSub, stBootup.wRestore);
                    }
                    info = stBootup;
                    break;
                default:
                    info = pState.DeviceInfo(kind);
                    break;
            }
        }

        /// <summary>Writes a changed value to an entry that must exist on the node.</summary>
        private static void Write(DeviceState pState, ushort usIndex, byte ucSub, ulong ulValue)
        {
            OdEntry pEntry = pState.Need(usIndex, ucSub);
            if (pState.Raw(pEntry) != ulValue)
            {
                pState.SetRaw(pEntry, ulValue, true);
            }
        }

        public void SetDeviceInfo(DeviceInfoKind kind, object info)
        {
            DeviceState pState = State;
            switch (kind)
            {
                case DeviceInfoKind.diGeneral:
                    if (!(info is DeviceInfoGeneral))
                    {
                        throw EngineError.Fail(EngineError.BADVARIANT);
                    }
                    pState.Mandatory = ((DeviceInfoGeneral)info).IsMandatoryNotOptional;
                    break;
                case DeviceInfoKind.diHeartbeat254:
                    if (!(info is DeviceInfoHeartbeat254))
                    {
                        throw EngineError.Fail(EngineError.BADVARIANT);
                    }
                    SetHeartbeat(pState, (DeviceInfoHeartbeat254)info);
                    break;
                case DeviceInfoKind.diNodeGuarding:
                    if (!(info is DeviceInfoNodeGuarding))
                    {
                        throw EngineError.Fail(EngineError.BADVARIANT);
                    }
                    Write(pState, 0x100C, 0, ((DeviceInfoNodeGuarding)info).dwGuardTime);
                    Write(pState, 0x100D, 0, ((DeviceInfoNodeGuarding)info).dwLifeTimeFactor);
                    // A node guarded by the master produces no heartbeat (a heartbeat would take
                    // precedence on the node).
                    if (((DeviceInfoNodeGuarding)info).dwGuardTime != 0 && pState.Find(0x1017, 0) != null)
                    {
                        Write(pState, 0x1017, 0, 0);
                    }
                    break;
                case DeviceInfoKind.diSyncCAN:
                    if (!(info is DeviceInfoSyncCAN))
                    {
                        throw EngineError.Fail(EngineError.BADVARIANT);
                    }
                    DeviceInfoSyncCAN stSync = (DeviceInfoSyncCAN)info;
                    Write(pState, 0x1006, 0, (ulong)stSync.dwSyncPeriod * 1000);
                    if (pState.Find(0x1007, 0) != null)
                    {
                        Write(pState, 0x1007, 0, (ulong)stSync.dwSyncWindowLength * 1000);
                    }
                    break;
                case DeviceInfoKind.diSlaveBootupDirective:
                    if (!(info is DeviceInfoBootupDirective))
                    {
                        throw EngineError.Fail(EngineError.BADVARIANT);
                    }
                    DeviceInfoBootupDirective stBootup = (DeviceInfoBootupDirective)info;
                    pState.Bootup = stBootup;
                    DeviceState pMaster = pState.Project.Master;
                    if (pMaster != null && pMaster != pState)
                    {
                        byte ucSub = (byte)pState.NodeId;
                        ushort[] aryIndices = new ushort[] { 0x1F84, 0x1F85, 0x1F86, 0x1F87, 0x1F8A };
                        uint[] aryValues = new uint[] { stBootup.dwExpectedDevicetype, stBootup.dwExpectedVendor,
                            stBootup.dwExpectedProduct, stBootup.dwExpectedRevision, stBootup.wRestore };
                        for (int i = 0; i < aryIndices.Length; i++)
                        {
                            if (pMaster.Find(aryIndices[i], ucSub) != null)
                            {
                                Write(pMaster, aryIndices[i], ucSub, aryValues[i]);
                            }
                        }
                    }
                    break;
                default:
                    throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
        }

        /// <summary>
        /// Writes the producer time to 0x1017 and each consumer time (a slot that is neither 0 nor
        /// UInt32.MaxValue) as node ID and time into the entries of 0x1016, clearing the rest.
        /// </summary>
        private static void SetHeartbeat(DeviceState pState, DeviceInfoHeartbeat254 stInfo)
        {
            List<uint> lstConsumers = new List<uint>();
            for (int i = 0; stInfo.adwConsumerTime != null && i < stInfo.adwConsumerTime.Length; i++)
            {
                uint uiTime = stInfo.adwConsumerTime[i];
                if (uiTime != 0 && uiTime != uint.MaxValue)
                {
                    lstConsumers.Add((uint)(i + 1) << 16 | (uiTime & 0xFFFF));
                }
            }
            List<OdEntry> lstEntries = pState.SubEntries(0x1016);
            if (lstConsumers.Count > lstEntries.Count)
            {
                throw EngineError.Fail(EngineError.OUTOFRANGE);
            }
            if (stInfo.dwProducerTime != 0 || pState.Find(0x1017, 0) != null)
            {
                Write(pState, 0x1017, 0, stInfo.dwProducerTime);
            }
            for (int i = 0; i < lstEntries.Count; i++)
            {
                Write(pState, 0x1016, lstEntries[i].Sub, i < lstConsumers.Count ? lstConsumers[i] : 0);
            }
        }

        #endregion

        #region generate object lists

        /// <summary>
        /// The objects written before (gsPrologue) or after (gsEpilogue) the rest of the node's
        /// concise DCF, as a ValueType[] of ObjectIndex and a string[] of their values.
        /// </summary>
        public void GetGenerateObjectList(GenerateObjectListKind kind, out object indices, out object values)
        {
            List<KeyValuePair<uint, string>> lstList = ((int)kind & (int)GenerateObjectListKind.gsEpilogue) != 0 ? State.Epilogue : State.Prologue;
            ValueType[] aryIndices = new ValueType[lstList.Count];
            string[] aryValues = new string[lstList.Count];
            for (int i = 0; i < lstList.Count; i++)
            {
                ObjectIndex stIndex;
                stIndex.dwMainIndex = (ushort)(lstList[i].Key >> 8);
                stIndex.dwSubIndex = (byte)lstList[i].Key;
                aryIndices[i] = stIndex;
                aryValues[i] = lstList[i].Value;
            }
            indices = aryIndices;
            values = aryValues;
        }

        /// <summary>
        /// Replaces the prologue or epilogue list; objects the node lacks or values that do not fit
        /// are left out and listed.
        /// </summary>
        public void SetGenerateObjectList(GenerateObjectListKind kind, ObjectIndex[] indices, string[] values, out ErrorList errors)
        {
            DeviceState pState = State;
            if (indices == null || values == null || indices.Length != values.Length)
            {
                throw EngineError.Fail(EngineError.E_INVALIDARG);
            }
            errors = new ErrorList();
            List<KeyValuePair<uint, string>> lstList = new List<KeyValuePair<uint, string>>();
            for (int i = 0; i < indices.Length; i++)
            {
                OdEntry pEntry = pState.Find(indices[i].dwMainIndex, indices[i].dwSubIndex);
                if (pEntry == null)
                {
                    errors.Add(EngineError.UPL_MISSING_OBJECT, EngineError.Object(pState.NodeId, indices[i].dwMainIndex, indices[i].dwSubIndex));
                    continue;
                }
                try
                {
                    lstList.Add(new KeyValuePair<uint, string>(pEntry.Key, pState.CheckValue(pEntry, values[i])));
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    errors.Add((uint)ex.ErrorCode, EngineError.Object(pState.NodeId, pEntry.Index, pEntry.Sub));
                }
            }
            if (((int)kind & (int)GenerateObjectListKind.gsEpilogue) != 0)
            {
                pState.Epilogue = lstList;
            }
            else
            {
                pState.Prologue = lstList;
            }
        }

        #endregion

        #region objects

        public void GetModuleInfo(ModuleInfoKind kind, ushort moduleId, out object info)
        {
            info = State.ModuleInfo(kind, moduleId);
        }

        /// <summary>A ushort[] of module numbers.</summary>
        public void GetModuleList(ModuleListKind kind, out object list)
        {
            list = State.ModuleList(kind);
        }

        public void GetObjectInfo(ObjectIndex index, ObjectInfoKind kind, out object info)
        {
            info = State.ObjectInfo(index, kind);
        }

        public void GetObjectInfo(ModuleObject obj, ObjectInfoKind kind, out object info)
        {
            info = State.ModuleObjectInfo(obj, kind);
        }

        /// <summary>
        /// Where the entry lies in the master's process image after the PDO links of the project;
        /// an entry in no enabled PDO raises E_GEN_NOTFOUND.
        /// </summary>
        public void GetObjectLayout(ObjectIndex index, out object layout)
        {
            DeviceState pState = State;
            pState.Need(index.dwMainIndex, index.dwSubIndex);
            layout = pState.Project.Layout(null).Object(pState.NodeId, index);
        }

        /// <summary>An object[] of boxed ObjectIndex values.</summary>
        public void GetObjectList(ObjectKind objectKind, AttributeKind attributeKind, out object list)
        {
            DeviceState pState = State;
            Progress(0);
            list = pState.ListObjects(objectKind, attributeKind);
            Progress(100);
        }

        private void Progress(byte ucPercent)
        {
            EventHandler<ProgressEventArgs> Handler = GetObjectListProgress;
            if (Handler != null)
            {
                Handler(this, new ProgressEventArgs(ucPercent));
            }
        }

        /// <summary>
        /// The value in canonical form: 0x hex for unsigned types, decimal for signed and real types,
        /// the text itself for strings.
        /// </summary>
        public void GetObjectValue(ObjectIndex index, out string value)
        {
            DeviceState pState = State;
            value = pState.Value(pState.Need(index.dwMainIndex, index.dwSubIndex));
        }

        public void ResetObjectValue(ObjectIndex index)
        {
            DeviceState pState = State;
            pState.Values.Remove(pState.Need(index.dwMainIndex, index.dwSubIndex).Key);
        }

        public void SetObjectInfo(ObjectIndex index, ObjectInfoKind kind, object info)
        {
            State.SetObjectInfo(index, kind, info);
        }

        /// <summary>
        /// Sets the value given as CiA 306 text ($NODEID, 0x hex, decimal); values outside the data
        /// type or the limits and read-only entries are refused.
        /// </summary>
        public void SetObjectValue(ObjectIndex index, string value)
        {
            DeviceState pState = State;
            pState.SetValue(pState.Need(index.dwMainIndex, index.dwSubIndex), value, true);
        }

        public void SetObjectValui(ObjectIndex index, uint value)
        {
            DeviceState pState = State;
            OdEntry pEntry = pState.Need(index.dwMainIndex, index.dwSubIndex);
            bool bHex = CoValue.IsNumeric(pEntry.DataType) && !CoValue.IsReal(pEntry.DataType);
            pState.SetValue(pEntry, bHex ? "0x" + value.ToString("X") : value.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
        }

        #endregion

        #region PDOs

        /// <summary>Fills the PdoInfo of the PDO that pdo (a PdoInfo) names by direction and number.</summary>
        public void GetPdo(ref object pdo)
        {
            DeviceState pState = State;
            if (!(pdo is PdoInfo))
            {
                throw EngineError.Fail(EngineError.BADVARIANT);
            }
            PdoInfo stPdo = (PdoInfo)pdo;
            pState.NeedPdo(stPdo.bIsInNotOut, stPdo.wPDOno);
            pdo = pState.PdoInfoOf(stPdo.bIsInNotOut, stPdo.wPDOno);
        }

        /// <summary>
        /// Where an enabled PDO lies in the master's process image; a PDO that is not linked raises
        /// E_NOTPDO.
        /// </summary>
        public void GetPdoLayout(PdoInfo pdo, out object layout)
        {
            DeviceState pState = State;
            pState.NeedPdo(pdo.bIsInNotOut, pdo.wPDOno);
            layout = pState.Project.Layout(null).Pdo(pState.NodeId, pdo.bIsInNotOut, pdo.wPDOno);
        }

        /// <summary>A PdoInfo[] of every PDO of the node.</summary>
        public void GetPdoList(out object list)
        {
            list = State.PdoList();
        }

        /// <summary>An ObjectIndex[] of the objects mapped into the PDO.</summary>
        public void GetPdoMapping(PdoInfo pdo, out object mapping)
        {
            DeviceState pState = State;
            pState.NeedPdo(pdo.bIsInNotOut, pdo.wPDOno);
            mapping = pState.Mapping(pdo.bIsInNotOut, pdo.wPDOno);
        }

        public void ResetPdo(PdoCommPar pdo)
        {
            ResetObject(DeviceState.CommIndex(pdo.bIsInNotOut, pdo.wPDOno), pdo);
        }

        public void ResetPdoMapping(PdoCommPar pdo)
        {
            ResetObject(DeviceState.MapIndex(pdo.bIsInNotOut, pdo.wPDOno), pdo);
        }

        private void ResetObject(ushort usIndex, PdoCommPar stPdo)
        {
            DeviceState pState = State;
            pState.NeedPdo(stPdo.bIsInNotOut, stPdo.wPDOno);
            foreach (OdEntry pEntry in pState.Objects[usIndex].Entries.Values)
            {
                pState.Values.Remove(pEntry.Key);
            }
        }

        /// <summary>
        /// Sets transmission type, inhibit time and event timer (sub-indices 2, 3, 5, where the PDO
        /// has them) and enables or disables the PDO through bit 31 of its COB-ID. Enabling a PDO
        /// without an identifier takes the lowest COB-ID of the project's PDO range that no PDO of
        /// the project uses. A read-only parameter that would change raises E_STATICPDO.
        /// </summary>
        public void SetPdo(PdoCommPar pdo)
        {
            DeviceState pState = State;
            pState.NeedPdo(pdo.bIsInNotOut, pdo.wPDOno);
            ushort usComm = DeviceState.CommIndex(pdo.bIsInNotOut, pdo.wPDOno);
            SetParameter(pState, pState.Find(usComm, 2), pdo.wPDOTransmissionType);
            SetParameter(pState, pState.Find(usComm, 3), pdo.wInhibitTime);
            SetParameter(pState, pState.Find(usComm, 5), pdo.wEventTimer);
            OdEntry pCobId = pState.Find(usComm, 1);
            uint uiCobId = pCobId == null ? 0x80000000 : (uint)pState.Raw(pCobId);
            uint uiNew = pdo.bIsEnabled ? uiCobId & 0x7FFFFFFF : uiCobId | 0x80000000;
            if (pdo.bIsEnabled && (uiNew & 0x1FFFFFFF) == 0 && pCobId != null && pCobId.Writable)
            {
                uiNew |= pState.Project.FreeCobId();
            }
            if (uiNew != uiCobId)
            {
                if (pCobId == null || !pCobId.Writable)
                {
                    throw EngineError.Fail(EngineError.STATICPDO);
                }
                pState.SetRaw(pCobId, uiNew, false);
            }
        }

        private static void SetParameter(DeviceState pState, OdEntry pEntry, ushort usValue)
        {
            if (pEntry == null || pState.Raw(pEntry) == usValue)
            {
                return;
            }
            if (!pEntry.Writable)
            {
                throw EngineError.Fail(EngineError.STATICPDO);
            }
            pState.SetRaw(pEntry, usValue, false);
        }

        /// <summary>
        /// Maps the objects into the PDO in their order: each must exist (or be a dummy entry that
        /// [DummyUsage] allows), be mappable in the PDO's direction and numeric, and all together
        /// fit into 64 bits. Sub-index 0 is set to 0, the entries written, then sub-index 0 set to
        /// their count. A static mapping accepts only the mapping it has.
        /// </summary>
        public void SetPdoMapping(PdoInfo pdo, ObjectIndex[] mapping)
        {
            DeviceState pState = State;
            bool bIn = pdo.bIsInNotOut;
            pState.NeedPdo(bIn, pdo.wPDOno);
            mapping = mapping ?? new ObjectIndex[0];
            ushort usMap = DeviceState.MapIndex(bIn, pdo.wPDOno);
            if (pState.PdoInfoOf(bIn, pdo.wPDOno).bHasStaticMapping)
            {
                ObjectIndex[] aryCurrent = pState.Mapping(bIn, pdo.wPDOno);
                bool bSame = aryCurrent.Length == mapping.Length;
                for (int i = 0; bSame && i < mapping.Length; i++)
                {
                    bSame = aryCurrent[i].dwMainIndex == mapping[i].dwMainIndex && aryCurrent[i].dwSubIndex == mapping[i].dwSubIndex;
                }
                if (!bSame)
                {
                    throw EngineError.Fail(EngineError.STATICPDO);
                }
                return;
            }
            OdEntry pCount = pState.Find(usMap, 0);
            List<OdEntry> lstSlots = pState.SubEntries(usMap);
            if (pCount == null || mapping.Length > lstSlots.Count)
            {
                throw EngineError.Fail(bIn ? EngineError.RPDOMAPPCNT : EngineError.TPDOMAPPCNT);
            }
            ulong[] aryValues = new ulong[mapping.Length];
            int iBits = 0;
            for (int i = 0; i < mapping.Length; i++)
            {
                ushort usIndex = mapping[i].dwMainIndex;
                int iSize;
                if (usIndex < 0x1000)
                {
                    if (usIndex >= 8 || usIndex == 0 || mapping[i].dwSubIndex != 0 || !pState.Device.DummyUsage[usIndex])
                    {
                        throw EngineError.Fail(EngineError.IMP_MAPP_NOENTRY);
                    }
                    iSize = CoValue.Bits(usIndex);
                }
                else
                {
                    OdEntry pEntry = pState.Find(usIndex, mapping[i].dwSubIndex);
                    if (pEntry == null)
                    {
                        throw EngineError.Fail(EngineError.IMP_MAPP_NOENTRY);
                    }
                    if (!(bIn ? pEntry.RxMappable : pEntry.TxMappable) || !CoValue.IsNumeric(pEntry.DataType))
                    {
                        throw EngineError.Fail(EngineError.OBJMAP_ACCESSTYPE);
                    }
                    iSize = CoValue.Bits(pEntry.DataType);
                }
                iBits += iSize;
                aryValues[i] = (ulong)usIndex << 16 | (ulong)mapping[i].dwSubIndex << 8 | (uint)iSize;
            }
            if (iBits > 64)
            {
                throw EngineError.Fail(EngineError.OBJMAP_LEN_EXCEED);
            }
            pState.SetRaw(pCount, 0, false);
            for (int i = 0; i < aryValues.Length; i++)
            {
                pState.SetRaw(lstSlots[i], aryValues[i], false);
            }
            pState.SetRaw(pCount, (ulong)aryValues.Length, false);
        }

        #endregion
    }
}
