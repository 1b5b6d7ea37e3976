// Stand-in for the native CoBrick CANopen engine, which cannot be had here. The state of one device
// instance (a catalog device or a node of a project): its object dictionary with the plugged
// modules, the configured values and object flags, and the queries that ImportedDevice and Node
// answer from it.
using System;
using System.Collections.Generic;

namespace Belrilor.BrickInterop.CanOpen
{
    internal class DeviceState
    {
        public const ushort RPDO_COMM = 0x1400, RPDO_MAP = 0x1600, TPDO_COMM = 0x1800, TPDO_MAP = 0x1A00;

        /// <summary>The description of the device; null for a node whose catalog device is missing.</summary>
        public DeviceDescription Device;
        public string Key;
        public ushort NodeId;
        /// <summary>The project of a node; null for a catalog device.</summary>
        public Project Project;
        public bool Deleted;
        public List<ushort> Modules = new List<ushort>();
        public SortedDictionary<ushort, OdObject> Objects = new SortedDictionary<ushort, OdObject>();
        public SortedDictionary<uint, OdEntry> Entries = new SortedDictionary<uint, OdEntry>();
        /// <summary>Configured values in canonical form; an entry without one has its default.</summary>
        public Dictionary<uint, string> Values = new Dictionary<uint, string>();
        public HashSet<uint> Excluded = new HashSet<uint>();
        public HashSet<uint> Forced = new HashSet<uint>();
        public bool Mandatory;
        public List<KeyValuePair<uint, string>> Prologue = new List<KeyValuePair<uint, string>>();
        public List<KeyValuePair<uint, string>> Epilogue = new List<KeyValuePair<uint, string>>();
        /// <summary>The bootup directive kept on the node where the master has no object for it.</summary>
        public DeviceInfoBootupDirective Bootup;

        public DeviceState(DeviceDescription pDevice, string strKey, ushort usNodeId)
        {
            Device = pDevice;
            Key = strKey;
            NodeId = usNodeId;
            if (pDevice != null)
            {
                Modules.AddRange(pDevice.ConnectedModules);
            }
            Rebuild();
        }

        /// <summary>
        /// A copy for another node ID. Values that were only the old node's default (a COB-ID of
        /// $NODEID+0x180, say) are dropped, so the copy takes its own default.
        /// </summary>
        public DeviceState Clone(ushort usNodeId)
        {
            DeviceState pCopy = (DeviceState)MemberwiseClone();
            pCopy.Modules = new List<ushort>(Modules);
            pCopy.Objects = new SortedDictionary<ushort, OdObject>(Objects);
            pCopy.Entries = new SortedDictionary<uint, OdEntry>(Entries);
            pCopy.Values = new Dictionary<uint, string>(Values);
            pCopy.Excluded = new HashSet<uint>(Excluded);
            pCopy.Forced = new HashSet<uint>(Forced);
            pCopy.Prologue = new List<KeyValuePair<uint, string>>(Prologue);
            pCopy.Epilogue = new List<KeyValuePair<uint, string>>(Epilogue);
            pCopy.ChangeNodeId(usNodeId);
            return pCopy;
        }

        public void ChangeNodeId(ushort usNodeId)
        {
            foreach (OdEntry pEntry in Entries.Values)
            {
                string strValue;
                if (Values.TryGetValue(pEntry.Key, out strValue) && strValue == DefaultValue(pEntry))
                {
                    Values.Remove(pEntry.Key);
                }
            }
            NodeId = usNodeId;
        }

        #region object dictionary and modules

        /// <summary>
        /// Builds the object dictionary from the description and the plugged modules, in their
        /// order. A module adds its fixed objects where the index is still free, and appends its
        /// sub-extensions after the sub-indices already at the index, raising the default of
        /// sub-index 0 to the new count. Returns false when an index runs past sub-index 254.
        /// Values and flags of entries that no longer exist are dropped.
        /// </summary>
        public bool Rebuild()
        {
            SortedDictionary<ushort, OdObject> dicObjects = new SortedDictionary<ushort, OdObject>();
            if (Device != null)
            {
                foreach (OdObject pObject in Device.Objects.Values)
                {
                    dicObjects.Add(pObject.Index, pObject.Copy());
                }
                Dictionary<ushort, int> dicBits = new Dictionary<ushort, int>();
                Dictionary<ushort, int> dicBitSubs = new Dictionary<ushort, int>();
                foreach (ushort usModule in Modules)
                {
                    ModuleDescription pModule;
                    if (!Device.Modules.TryGetValue(usModule, out pModule))
                    {
                        continue;
                    }
                    foreach (ushort usIndex in pModule.FixedList)
                    {
                        OdObject pFixed;
                        if (pModule.Fixed.TryGetValue(usIndex, out pFixed) && !dicObjects.ContainsKey(usIndex))
                        {
                            dicObjects.Add(usIndex, pFixed.Copy());
                        }
                    }
                    foreach (ushort usIndex in pModule.SubExtList)
                    {
                        OdEntry pTemplate;
                        if (pModule.SubExts.TryGetValue(usIndex, out pTemplate) && !Extend(dicObjects, pModule, pTemplate, dicBits, dicBitSubs))
                        {
                            return false;
                        }
                    }
                }
            }
            Objects = dicObjects;
            Entries = new SortedDictionary<uint, OdEntry>();
            foreach (OdObject pObject in Objects.Values)
            {
                foreach (OdEntry pEntry in pObject.Entries.Values)
                {
                    Entries.Add(pEntry.Key, pEntry);
                }
            }
            foreach (uint uiKey in new List<uint>(Values.Keys))
            {
                if (!Entries.ContainsKey(uiKey))
                {
                    Values.Remove(uiKey);
                }
            }
            Excluded.RemoveWhere(delegate(uint uiKey) { return !Entries.ContainsKey(uiKey); });
            Forced.RemoveWhere(delegate(uint uiKey) { return !Entries.ContainsKey(uiKey); });
            return true;
        }

        private bool Extend(SortedDictionary<ushort, OdObject> dicObjects, ModuleDescription pModule, OdEntry pTemplate,
            Dictionary<ushort, int> dicBits, Dictionary<ushort, int> dicBitSubs)
        {
            ushort usIndex = pTemplate.Index;
            OdObject pObject;
            if (dicObjects.TryGetValue(usIndex, out pObject))
            {
                pObject = pObject.Copy();
            }
            else
            {
                pObject = new OdObject();
                pObject.Index = usIndex;
                pObject.Name = pTemplate.Name;
                pObject.ObjectType = (uint)ObjectType.eObjectTypeArray;
                OdEntry pCount = new OdEntry();
                pCount.Index = usIndex;
                pCount.Name = "Number of entries";
                pCount.DataType = CoValue.UNSIGNED8;
                pCount.Access = OdEntry.RO;
                pCount.Default = "0";
                pObject.Entries.Add(0, pCount);
            }
            int iAdd = pModule.Count[usIndex];
            int iTypeBits = Math.Max(CoValue.Bits(pTemplate.DataType), 1);
            if (iAdd == 0 && pModule.CountBits[usIndex] != 0)
            {
                // Bit-wise extensions share sub-indices: a new one is added when the bits of the
                // modules so far no longer fit into those already added.
                int iBits, iSubs;
                dicBits.TryGetValue(usIndex, out iBits);
                dicBitSubs.TryGetValue(usIndex, out iSubs);
                iBits += pModule.CountBits[usIndex];
                iAdd = (iBits + iTypeBits - 1) / iTypeBits - iSubs;
                dicBits[usIndex] = iBits;
                dicBitSubs[usIndex] = iSubs + iAdd;
            }
            int iLast = 0;
            foreach (byte ucSub in pObject.Entries.Keys)
            {
                iLast = Math.Max(iLast, ucSub);
            }
            if (iLast + iAdd > 254)
            {
                return false;
            }
            for (int i = 1; i <= iAdd; i++)
            {
                OdEntry pEntry = pTemplate.Copy();
                pEntry.Sub = (byte)(iLast + i);
                pObject.Entries[pEntry.Sub] = pEntry;
            }
            OdEntry pSub0;
            if (pObject.Entries.TryGetValue(0, out pSub0))
            {
                pSub0 = pSub0.Copy();
                pSub0.Default = (iLast + iAdd).ToString();
                pObject.Entries[0] = pSub0;
            }
            dicObjects[usIndex] = pObject;
            return true;
        }

        public OdEntry Find(ushort usIndex, byte ucSub)
        {
            OdEntry pEntry;
            return Entries.TryGetValue(OdEntry.MakeKey(usIndex, ucSub), out pEntry) ? pEntry : null;
        }

        /// <summary>The entries of an object from sub-index 1; none when the object is missing.</summary>
        public List<OdEntry> SubEntries(ushort usIndex)
        {
            List<OdEntry> lstEntries = new List<OdEntry>();
            OdObject pObject;
            if (Objects.TryGetValue(usIndex, out pObject))
            {
                foreach (OdEntry pEntry in pObject.Entries.Values)
                {
                    if (pEntry.Sub != 0)
                    {
                        lstEntries.Add(pEntry);
                    }
                }
            }
            return lstEntries;
        }

        /// <summary>The entry, or E_GEN_NOTFOUND when the dictionary has none.</summary>
        public OdEntry Need(ushort usIndex, byte ucSub)
        {
            OdEntry pEntry = Find(usIndex, ucSub);
            if (pEntry == null)
            {
                throw EngineError.Fail(EngineError.GEN_NOTFOUND);
            }
            return pEntry;
        }

        public ModuleDescription NeedModule(ushort usModule)
        {
            ModuleDescription pModule;
            if (Device == null || !Device.Modules.TryGetValue(usModule, out pModule))
            {
                throw EngineError.Fail(EngineError.GEN_NOTFOUND);
            }
            return pModule;
        }

        public void AddModule(ushort usModule)
        {
            NeedModule(usModule);
            Modules.Add(usModule);
            if (!Rebuild())
            {
                Modules.RemoveAt(Modules.Count - 1);
                Rebuild();
                throw EngineError.Fail(EngineError.DYNOUTOFRANGE);
            }
        }

        /// <summary>Removes the module at a 1-based position; the modules after it move up.</summary>
        public void DeleteModule(ushort usPosition)
        {
            if (usPosition < 1 || usPosition > Modules.Count)
            {
                throw EngineError.Fail(EngineError.E_INVALIDARG);
            }
            Modules.RemoveAt(usPosition - 1);
            Rebuild();
        }

        #endregion

        #region values

        /// <summary>The default of the entry resolved for this node, in canonical form.</summary>
        public string DefaultValue(OdEntry pEntry)
        {
            if (!CoValue.IsNumeric(pEntry.DataType))
            {
                return pEntry.Default;
            }
            ulong ulRaw;
            CoValue.Parse(pEntry.Default, pEntry.DataType, NodeId, out ulRaw);
            return CoValue.Format(ulRaw, pEntry.DataType);
        }

        public string Value(OdEntry pEntry)
        {
            string strValue;
            return Values.TryGetValue(pEntry.Key, out strValue) ? strValue : DefaultValue(pEntry);
        }

        public ulong Raw(OdEntry pEntry)
        {
            ulong ulRaw;
            CoValue.Parse(Value(pEntry), pEntry.DataType, NodeId, out ulRaw);
            return ulRaw;
        }

        /// <summary>The raw value of an entry, or the fallback when the dictionary has no such entry.</summary>
        public ulong Raw(ushort usIndex, byte ucSub, ulong ulFallback)
        {
            OdEntry pEntry = Find(usIndex, ucSub);
            return pEntry == null ? ulFallback : Raw(pEntry);
        }

        public bool IsChanged(OdEntry pEntry)
        {
            return Values.ContainsKey(pEntry.Key) && Value(pEntry) != DefaultValue(pEntry);
        }

        /// <summary>
        /// The value in canonical form after checking it against the data type and the limits of
        /// the entry (both read for this node).
        /// </summary>
        public string CheckValue(OdEntry pEntry, string strValue)
        {
            if (!CoValue.IsNumeric(pEntry.DataType))
            {
                return strValue ?? "";
            }
            ulong ulRaw;
            switch (CoValue.Parse(strValue, pEntry.DataType, NodeId, out ulRaw))
            {
                case CoValue.Result.BadFormat:
                    throw EngineError.Fail(EngineError.GEN_DATATYPE);
                case CoValue.Result.TooLarge:
                    throw EngineError.Fail(EngineError.VALUE_ABOVE_TYPE);
                case CoValue.Result.TooSmall:
                    throw EngineError.Fail(EngineError.VALUE_BELOW_TYPE);
            }
            double dValue = CoValue.ToNumber(ulRaw, pEntry.DataType);
            ulong ulLimit;
            if (CoValue.Parse(pEntry.High, pEntry.DataType, NodeId, out ulLimit) == CoValue.Result.Ok
                && dValue > CoValue.ToNumber(ulLimit, pEntry.DataType))
            {
                throw EngineError.Fail(EngineError.VALUE_ABOVE_LIMIT);
            }
            if (CoValue.Parse(pEntry.Low, pEntry.DataType, NodeId, out ulLimit) == CoValue.Result.Ok
                && dValue < CoValue.ToNumber(ulLimit, pEntry.DataType))
            {
                throw EngineError.Fail(EngineError.VALUE_BELOW_LIMIT);
            }
            return CoValue.Format(ulRaw, pEntry.DataType);
        }

        /// <summary>
        /// Stores a checked value; with bCheckAccess a read-only entry refuses it.
        /// </summary>
        public void SetValue(OdEntry pEntry, string strValue, bool bCheckAccess)
        {
            if (bCheckAccess && !pEntry.Writable)
            {
                throw EngineError.Fail(EngineError.GEN_READONLY);
            }
            Values[pEntry.Key] = CheckValue(pEntry, strValue);
        }

        public void SetRaw(OdEntry pEntry, ulong ulRaw, bool bCheckAccess)
        {
            SetValue(pEntry, CoValue.Format(ulRaw, pEntry.DataType), bCheckAccess);
        }

        #endregion

        #region object and module information

        public ObjectInfoEDS InfoOf(OdEntry pEntry)
        {
            ObjectInfoEDS stInfo = new ObjectInfoEDS();
            stInfo.dwMainIndex = pEntry.Index;
            stInfo.dwSubIndex = pEntry.Sub;
            stInfo.bstrParameterName = pEntry.Name;
            stInfo.dwObjectType = pEntry.ObjectType;
            stInfo.dwDataType = pEntry.DataType;
            stInfo.dwAccessType = pEntry.Access;
            stInfo.dwObjectFlags = pEntry.ObjFlags;
            stInfo.bstrLowLimit = pEntry.Low;
            stInfo.bstrHighLimit = pEntry.High;
            stInfo.bstrParameterValue = Values.ContainsKey(pEntry.Key) ? Value(pEntry) : pEntry.ParameterValue;
            stInfo.bstrDefaultValue = pEntry.Default;
            stInfo.bRxMappable = pEntry.RxMappable;
            stInfo.bTxMappable = pEntry.TxMappable;
            return stInfo;
        }

        /// <summary>
        /// ObjectInfoEDS of an entry. Sub-index 255 asks for the object itself: a VAR answers with
        /// its entry, an ARRAY or RECORD with its object type and no data type.
        /// </summary>
        public ObjectInfoEDS EdsInfo(ObjectIndex stIndex)
        {
            OdObject pObject;
            if (stIndex.dwSubIndex == 0xFF && Objects.TryGetValue(stIndex.dwMainIndex, out pObject) && !pObject.Entries.ContainsKey(0xFF))
            {
                if (!pObject.HasSubIndices)
                {
                    return InfoOf(pObject.Entries[0]);
                }
                ObjectInfoEDS stInfo = new ObjectInfoEDS();
                stInfo.dwMainIndex = pObject.Index;
                stInfo.dwSubIndex = 0xFF;
                stInfo.bstrParameterName = pObject.Name;
                stInfo.dwObjectType = pObject.ObjectType;
                stInfo.dwDataType = pObject.DataType;
                stInfo.dwAccessType = pObject.Access;
                stInfo.dwObjectFlags = pObject.ObjFlags;
                stInfo.bstrLowLimit = stInfo.bstrHighLimit = stInfo.bstrParameterValue = stInfo.bstrDefaultValue = "";
                return stInfo;
            }
            return InfoOf(Need(stIndex.dwMainIndex, stIndex.dwSubIndex));
        }

        /// <summary>
        /// Answers GetObjectInfo for an object index: the EDS information, or the exclude and force
        /// flags (ObjectInfoBool).
        /// </summary>
        public object ObjectInfo(ObjectIndex stIndex, ObjectInfoKind eKind)
        {
            if (eKind == ObjectInfoKind.oiEDS)
            {
                return EdsInfo(stIndex);
            }
            uint uiKey = Need(stIndex.dwMainIndex, stIndex.dwSubIndex).Key;
            ObjectInfoBool stFlag;
            switch (eKind)
            {
                case ObjectInfoKind.oiExcludeWrite:
                    stFlag.IsTrueNotFalse = Excluded.Contains(uiKey);
                    return stFlag;
                case ObjectInfoKind.oiForceWrite:
                    stFlag.IsTrueNotFalse = Forced.Contains(uiKey);
                    return stFlag;
                default:
                    throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
        }

        public void SetObjectInfo(ObjectIndex stIndex, ObjectInfoKind eKind, object pInfo)
        {
            uint uiKey = Need(stIndex.dwMainIndex, stIndex.dwSubIndex).Key;
            switch (eKind)
            {
                case ObjectInfoKind.oiExcludeWrite:
                case ObjectInfoKind.oiForceWrite:
                    if (!(pInfo is ObjectInfoBool))
                    {
                        throw EngineError.Fail(EngineError.BADVARIANT);
                    }
                    HashSet<uint> setFlags = eKind == ObjectInfoKind.oiExcludeWrite ? Excluded : Forced;
                    if (((ObjectInfoBool)pInfo).IsTrueNotFalse)
                    {
                        setFlags.Add(uiKey);
                    }
                    else
                    {
                        setFlags.Remove(uiKey);
                    }
                    break;
                default:
                    throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
        }

        private static ObjectInfoEDSSubExtend ExtendInfo(OdEntry pEntry, uint uiObjectType, byte ucCount, byte ucCountBits, byte ucObjExtend)
        {
            ObjectInfoEDSSubExtend stInfo = new ObjectInfoEDSSubExtend();
            stInfo.dwMainIndex = pEntry.Index;
            stInfo.dwSubIndex = pEntry.Sub;
            stInfo.bstrParameterName = pEntry.Name;
            stInfo.dwObjectType = uiObjectType;
            stInfo.dwDataType = pEntry.DataType;
            stInfo.dwAccessType = pEntry.Access;
            stInfo.dwObjectFlags = pEntry.ObjFlags;
            stInfo.bstrLowLimit = pEntry.Low;
            stInfo.bstrHighLimit = pEntry.High;
            stInfo.bstrParameterValue = pEntry.ParameterValue;
            stInfo.bstrDefaultValue = pEntry.Default;
            stInfo.bMappable = (byte)(pEntry.PdoMapping ? 1 : 0);
            stInfo.bCount = ucCount;
            stInfo.bCountBits = ucCountBits;
            stInfo.bObjExtend = ucObjExtend;
            return stInfo;
        }

        /// <summary>
        /// ObjectInfoEDSSubExtend of an object of a module as its description gives it: a fixed
        /// object (its entry, or for sub-index 0 of an ARRAY or RECORD the object with its count of
        /// sub-indices), or the entry that a sub-extension adds with its Count, CountBits and
        /// ObjExtend.
        /// </summary>
        public ObjectInfoEDSSubExtend ModuleObjectInfo(ModuleObject stObject, ObjectInfoKind eKind)
        {
            if (eKind != ObjectInfoKind.oiEDS)
            {
                throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
            ModuleDescription pModule = NeedModule((ushort)stObject.dwModuleNo);
            ushort usIndex = (ushort)stObject.dwMainIndex;
            OdObject pFixed;
            OdEntry pEntry;
            if (pModule.Fixed.TryGetValue(usIndex, out pFixed))
            {
                byte ucCount = (byte)Math.Max(pFixed.Entries.Count, 1);
                if (stObject.dwSubIndex == 0 && pFixed.HasSubIndices)
                {
                    OdEntry pMain = new OdEntry();
                    pMain.Index = usIndex;
                    pMain.Name = pFixed.Name;
                    pMain.DataType = pFixed.DataType;
                    pMain.Access = pFixed.Access;
                    pMain.ObjFlags = pFixed.ObjFlags;
                    return ExtendInfo(pMain, pFixed.ObjectType, ucCount, 0, 0);
                }
                if (pFixed.Entries.TryGetValue((byte)stObject.dwSubIndex, out pEntry))
                {
                    return ExtendInfo(pEntry, pEntry.ObjectType, ucCount, 0, 0);
                }
            }
            else if (pModule.SubExts.TryGetValue(usIndex, out pEntry))
            {
                return ExtendInfo(pEntry, pEntry.ObjectType, pModule.Count[usIndex], pModule.CountBits[usIndex], pModule.ObjExtend[usIndex]);
            }
            throw EngineError.Fail(EngineError.GEN_NOTFOUND);
        }

        /// <summary>
        /// Module information: ModuleInfoEDS, ModuleInfoEDScomments, and the indices of the fixed
        /// objects or of the sub-extensions as ModuleInfoObjects (the shape the catalog reads both in).
        /// </summary>
        public object ModuleInfo(ModuleInfoKind eKind, ushort usModule)
        {
            ModuleDescription pModule = NeedModule(usModule);
            switch (eKind)
            {
                case ModuleInfoKind.miEDS:
                    ModuleInfoEDS stInfo = new ModuleInfoEDS();
                    stInfo.bstrDeviceCatalogKey = Key;
                    stInfo.wModuleNo = usModule;
                    stInfo.bstrProductName = pModule.ProductName;
                    stInfo.dwProductVersion = pModule.ProductVersion;
                    stInfo.dwProductRevision = pModule.ProductRevision;
                    stInfo.bstrOrderCode = pModule.OrderCode;
                    stInfo.wFixedObjectsCnt = (ushort)pModule.FixedList.Count;
                    stInfo.wSubExtendsCnt = (ushort)pModule.SubExtList.Count;
                    return stInfo;
                case ModuleInfoKind.miEDScomments:
                    ModuleInfoEDScomments stComments = new ModuleInfoEDScomments();
                    stComments.bstrDeviceCatalogKey = Key;
                    stComments.wModuleNo = usModule;
                    stComments.bstrComments = pModule.Comments;
                    return stComments;
                case ModuleInfoKind.miEDSFixedObjects:
                case ModuleInfoKind.miEDSSubExtends:
                    ModuleInfoObjects stObjects = new ModuleInfoObjects();
                    stObjects.bstrDeviceCatalogKey = Key;
                    stObjects.wModuleNo = usModule;
                    stObjects.awObjects = (eKind == ModuleInfoKind.miEDSFixedObjects ? pModule.FixedList : pModule.SubExtList).ToArray();
                    return stObjects;
                default:
                    throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
        }

        /// <summary>The supported module numbers, or the plugged ones in their order.</summary>
        public ushort[] ModuleList(ModuleListKind eKind)
        {
            if (eKind == ModuleListKind.mlConnected)
            {
                return Modules.ToArray();
            }
            return Device == null ? new ushort[0] : new List<ushort>(Device.Modules.Keys).ToArray();
        }

        public object DeviceInfo(DeviceInfoKind eKind)
        {
            switch (eKind)
            {
                case DeviceInfoKind.diGeneral:
                    DeviceInfoGeneral stGeneral;
                    stGeneral.bstrDeviceCatalogKey = Key;
                    stGeneral.IsMandatoryNotOptional = Mandatory;
                    return stGeneral;
                case DeviceInfoKind.diEDS:
                    return NeedDevice().DeviceInfo();
                case DeviceInfoKind.diEDScomments:
                    DeviceInfoEDScomments stComments;
                    stComments.bstrDeviceCatalogKey = Key;
                    stComments.bstrComments = DeviceDescription.ReadComments(NeedDevice().Ini["Comments"]);
                    return stComments;
                default:
                    throw EngineError.Fail(EngineError.UNKINFOKIND);
            }
        }

        public DeviceDescription NeedDevice()
        {
            if (Device == null)
            {
                throw EngineError.Fail(EngineError.REF_NOTFOUND);
            }
            return Device;
        }

        #endregion

        #region object lists

        /// <summary>
        /// The entries whose area is in the object kind and whose attributes pass the filter, as
        /// boxed ObjectIndex values in index order. Areas: 0x0001-0x0FFF okDatatypeArea,
        /// 0x1000-0x1FFF okCommunicationArea, 0x2000-0x5FFF okManufacturerArea, 0x6000-0x9FFF
        /// okProfileArea, 0xA000-0xFFFF okNetworkVariableArea. Attributes form groups (mapping
        /// 0x0F, access 0x70); an entry passes a group that the filter names in part when it has
        /// one of the named attributes. akAll passes every entry.
        /// </summary>
        public object[] ListObjects(ObjectKind eKind, AttributeKind eAttributes)
        {
            int iAreas = (int)eKind & 0x1FF;
            List<object> lstResult = new List<object>();
            foreach (OdEntry pEntry in Entries.Values)
            {
                if ((iAreas & AreaOf(pEntry.Index)) == 0)
                {
                    continue;
                }
                if (!PassesAttributes(Attributes(pEntry), (int)eAttributes))
                {
                    continue;
                }
                ObjectIndex stIndex;
                stIndex.dwMainIndex = pEntry.Index;
                stIndex.dwSubIndex = pEntry.Sub;
                lstResult.Add(stIndex);
            }
            return lstResult.ToArray();
        }

        private static int AreaOf(ushort usIndex)
        {
            if (usIndex < 0x1000) return (int)ObjectKind.okDatatypeArea;
            if (usIndex < 0x2000) return (int)ObjectKind.okCommunicationArea;
            if (usIndex < 0x6000) return (int)ObjectKind.okManufacturerArea;
            if (usIndex < 0xA000) return (int)ObjectKind.okProfileArea;
            return (int)ObjectKind.okNetworkVariableArea;
        }

        private static int Attributes(OdEntry pEntry)
        {
            int iAttributes = (int)(pEntry.PdoMapping ? AttributeKind.akMappable : AttributeKind.akNotMappable);
            if (pEntry.Access == OdEntry.WO)
            {
                iAttributes |= (int)AttributeKind.akWriteOnly;
            }
            else if (pEntry.Writable)
            {
                iAttributes |= (int)AttributeKind.akReadWrite;
            }
            else
            {
                iAttributes |= (int)AttributeKind.akReadOnly;
            }
            return iAttributes;
        }

        private static bool PassesAttributes(int iAttributes, int iFilter)
        {
            foreach (int iGroup in new int[] { 0x0F, 0x70 })
            {
                int iWanted = iFilter & iGroup;
                if (iWanted != 0 && iWanted != iGroup && (iAttributes & iWanted) == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True for an entry that a concise DCF holds: writable, not excluded, not refused for
        /// download by its ObjFlags, and changed from its default or forced.
        /// </summary>
        public bool InConciseDcf(OdEntry pEntry)
        {
            return pEntry.Writable && !Excluded.Contains(pEntry.Key) && (pEntry.ObjFlags & 1) == 0
                && (IsChanged(pEntry) || Forced.Contains(pEntry.Key));
        }

        #endregion

        #region PDOs

        public static ushort CommIndex(bool bIsInNotOut, ushort usPdoNo)
        {
            return (ushort)((bIsInNotOut ? RPDO_COMM : TPDO_COMM) + usPdoNo);
        }

        public static ushort MapIndex(bool bIsInNotOut, ushort usPdoNo)
        {
            return (ushort)((bIsInNotOut ? RPDO_MAP : TPDO_MAP) + usPdoNo);
        }

        /// <summary>A PDO exists when both its communication and its mapping object do.</summary>
        public bool HasPdo(bool bIsInNotOut, ushort usPdoNo)
        {
            return usPdoNo < 0x200 && Objects.ContainsKey(CommIndex(bIsInNotOut, usPdoNo)) && Objects.ContainsKey(MapIndex(bIsInNotOut, usPdoNo));
        }

        public void NeedPdo(bool bIsInNotOut, ushort usPdoNo)
        {
            if (!HasPdo(bIsInNotOut, usPdoNo))
            {
                throw EngineError.Fail(EngineError.NOTPDO);
            }
        }

        /// <summary>
        /// PdoInfo from the PDO's objects: enabled while bit 31 of the COB-ID (sub-index 1) is
        /// clear, the COB-ID without that bit, transmission type, inhibit time and event timer from
        /// sub-indices 2, 3 and 5; a parameter is static when its entry is read-only, the mapping
        /// when any mapping entry is (or there is none).
        /// </summary>
        public PdoInfo PdoInfoOf(bool bIsInNotOut, ushort usPdoNo)
        {
            ushort usComm = CommIndex(bIsInNotOut, usPdoNo);
            OdEntry pCobId = Find(usComm, 1), pType = Find(usComm, 2), pInhibit = Find(usComm, 3), pTimer = Find(usComm, 5);
            PdoInfo stInfo = new PdoInfo();
            stInfo.bIsInNotOut = bIsInNotOut;
            stInfo.wPDOno = usPdoNo;
            uint uiCobId = pCobId == null ? 0x80000000 : (uint)Raw(pCobId);
            stInfo.bIsEnabled = (uiCobId & 0x80000000) == 0;
            stInfo.dwPDOCOBID = uiCobId & 0x7FFFFFFF;
            stInfo.wPDOTransmissionType = (ushort)(pType == null ? 0 : Raw(pType));
            stInfo.wInhibitTime = (ushort)(pInhibit == null ? 0 : Raw(pInhibit));
            stInfo.wEventTimer = (ushort)(pTimer == null ? 0 : Raw(pTimer));
            stInfo.bHasStaticActivation = pCobId == null || !pCobId.Writable;
            stInfo.bExistsTransmissionType = pType != null;
            stInfo.bHasStaticTransmissionType = pType != null && !pType.Writable;
            stInfo.bExistsInhibitTime = pInhibit != null;
            stInfo.bHasStaticInhibitTime = pInhibit != null && !pInhibit.Writable;
            stInfo.bExistsEventTimer = pTimer != null;
            stInfo.bHasStaticEventTimer = pTimer != null && !pTimer.Writable;
            OdObject pMap = Objects[MapIndex(bIsInNotOut, usPdoNo)];
            stInfo.bHasStaticMapping = true;
            foreach (OdEntry pEntry in pMap.Entries.Values)
            {
                if (pEntry.Sub != 0)
                {
                    stInfo.bHasStaticMapping = !pEntry.Writable;
                    if (stInfo.bHasStaticMapping)
                    {
                        break;
                    }
                }
            }
            return stInfo;
        }

        /// <summary>Every PDO of the device: the receive PDOs first, then the transmit PDOs.</summary>
        public PdoInfo[] PdoList()
        {
            List<PdoInfo> lstPdos = new List<PdoInfo>();
            foreach (bool bIsInNotOut in new bool[] { true, false })
            {
                for (ushort usNo = 0; usNo < 0x200; usNo++)
                {
                    if (HasPdo(bIsInNotOut, usNo))
                    {
                        lstPdos.Add(PdoInfoOf(bIsInNotOut, usNo));
                    }
                }
            }
            return lstPdos.ToArray();
        }

        /// <summary>
        /// The mapped objects of a PDO: mapping entries 1 to the count in sub-index 0, each holding
        /// index (bits 16-31), sub-index (8-15) and length in bits (0-7).
        /// </summary>
        public ObjectIndex[] Mapping(bool bIsInNotOut, ushort usPdoNo)
        {
            ushort usMap = MapIndex(bIsInNotOut, usPdoNo);
            List<ObjectIndex> lstMapping = new List<ObjectIndex>();
            ulong ulCount = Raw(usMap, 0, 0);
            for (int i = 1; i <= (int)Math.Min(ulCount, 254); i++)
            {
                OdEntry pEntry = Find(usMap, (byte)i);
                if (pEntry == null)
                {
                    break;
                }
                ulong ulValue = Raw(pEntry);
                ObjectIndex stIndex;
                stIndex.dwMainIndex = (ushort)(ulValue >> 16);
                stIndex.dwSubIndex = (byte)(ulValue >> 8);
                lstMapping.Add(stIndex);
            }
            return lstMapping.ToArray();
        }

        #endregion
    }
}
