// Stand-in for the native CoBrick CANopen engine, which cannot be had here. Generate and Upload of a
// project's concise DCF (CiA 302): a node's concise DCF is an UNSIGNED32 entry count, then per entry
// UNSIGNED16 index, UNSIGNED8 sub-index, UNSIGNED32 data size and the data, all little endian. The
// file holds the master's concise DCF, in which entry 0x1F22 at a slave's node ID (the CiA 302
// concise DCF object) holds that slave's concise DCF. Beside it, "<file>.cobr" (XML, root CoBrick,
// one CoBrNode per node) keeps what the concise DCF does not: the plugged modules (mlConnected), the
// mandatory flag, excluded and forced objects and the generate object lists.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Belrilor.BrickInterop.CanOpen
{
    internal static class ConciseDcf
    {
        private const ushort CONCISE_DCF = 0x1F22;

        internal class Entry
        {
            public ushort Index;
            public byte Sub;
            public byte[] Data;

            public Entry(ushort usIndex, byte ucSub, byte[] aryData)
            {
                Index = usIndex;
                Sub = ucSub;
                Data = aryData;
            }
        }

        #region binary form

        public static byte[] Write(List<Entry> lstEntries)
        {
            MemoryStream pStream = new MemoryStream();
            using (BinaryWriter pWriter = new BinaryWriter(pStream))
            {
                pWriter.Write((uint)lstEntries.Count);
                foreach (Entry pEntry in lstEntries)
                {
                    pWriter.Write(pEntry.Index);
                    pWriter.Write(pEntry.Sub);
                    pWriter.Write((uint)pEntry.Data.Length);
                    pWriter.Write(pEntry.Data);
                }
            }
            return pStream.ToArray();
        }

        /// <summary>
        /// Reads a concise DCF; returns 0, or F_UPLOAD_TRUNCATED when the data ends inside an entry,
        /// or F_UPLOAD_CORRUPT when bytes follow the last entry.
        /// </summary>
        public static uint Read(byte[] aryData, out List<Entry> lstEntries)
        {
            lstEntries = new List<Entry>();
            if (aryData.Length < 4)
            {
                return EngineError.UPLOAD_TRUNCATED;
            }
            uint uiCount = BitConverter.ToUInt32(aryData, 0);
            int iPos = 4;
            for (uint i = 0; i < uiCount; i++)
            {
                if (iPos + 7 > aryData.Length)
                {
                    return EngineError.UPLOAD_TRUNCATED;
                }
                ushort usIndex = BitConverter.ToUInt16(aryData, iPos);
                byte ucSub = aryData[iPos + 2];
                uint uiSize = BitConverter.ToUInt32(aryData, iPos + 3);
                iPos += 7;
                if (uiSize > aryData.Length - iPos)
                {
                    return EngineError.UPLOAD_TRUNCATED;
                }
                byte[] aryValue = new byte[uiSize];
                Array.Copy(aryData, iPos, aryValue, 0, (int)uiSize);
                iPos += (int)uiSize;
                lstEntries.Add(new Entry(usIndex, ucSub, aryValue));
            }
            return iPos == aryData.Length ? 0 : EngineError.UPLOAD_CORRUPT;
        }

        #endregion

        #region Generate

        /// <summary>
        /// Writes the project's concise DCF and its .cobr file. A node without its catalog device is
        /// listed. A missing folder raises the DCF path error, a read-only file the read-only error.
        /// </summary>
        public static ErrorList Generate(Project pProject, string strPath, EventHandler<ProgressEventArgs> Progress)
        {
            ErrorList pErrors = new ErrorList();
            pProject.Raise(Progress, 0);
            DeviceState pMaster = pProject.Master;
            List<Entry> lstEntries = pMaster == null ? new List<Entry>() : NodeEntries(pMaster);
            int iDone = 0;
            foreach (DeviceState pState in pProject.Nodes.Values)
            {
                if (pState.Device == null)
                {
                    pErrors.Add(EngineError.MISSING_DEVICE, EngineError.DeviceKey(pState.NodeId, pState.Key));
                }
                if (pState != pMaster)
                {
                    lstEntries.Add(new Entry(CONCISE_DCF, (byte)pState.NodeId, Write(NodeEntries(pState))));
                }
                pProject.Raise(Progress, ++iDone * 90 / pProject.Nodes.Count);
            }
            string strFolder = Path.GetDirectoryName(Path.GetFullPath(strPath));
            if (!Directory.Exists(strFolder))
            {
                throw EngineError.Fail(EngineError.GENERATE_PATH);
            }
            if (File.Exists(strPath) && (File.GetAttributes(strPath) & FileAttributes.ReadOnly) != 0)
            {
                throw EngineError.Fail(EngineError.GENERATE_READONLY);
            }
            byte[] aryData = Write(lstEntries);
            string strCobr = CobrText(pProject);
            CatalogServer.FileWork(delegate
            {
                File.WriteAllBytes(strPath, aryData);
                File.WriteAllText(Path.ChangeExtension(strPath, "cobr"), strCobr, new UTF8Encoding(false));
            }, EngineError.GENERATOR_DCFACCESS);
            pProject.Raise(Progress, 100);
            return pErrors;
        }

        private static Entry ValueEntry(OdEntry pEntry, string strValue)
        {
            return new Entry(pEntry.Index, pEntry.Sub, CoValue.ToBytes(strValue, pEntry.DataType));
        }

        /// <summary>
        /// The concise DCF entries of a node: its prologue list, the entries that InConciseDcf
        /// selects in index order (PDOs as PdoEntries writes them), its epilogue list.
        /// </summary>
        private static List<Entry> NodeEntries(DeviceState pState)
        {
            List<Entry> lstEntries = new List<Entry>();
            AddList(pState, pState.Prologue, lstEntries);
            foreach (OdObject pObject in pState.Objects.Values)
            {
                ushort usIndex = pObject.Index;
                if (usIndex >= DeviceState.RPDO_COMM && usIndex < DeviceState.RPDO_COMM + 0x800)
                {
                    // A PDO is written where its first object comes, the communication object.
                    bool bIn = usIndex < DeviceState.TPDO_COMM;
                    ushort usNo = (ushort)((usIndex - DeviceState.RPDO_COMM) & 0x1FF);
                    bool bMapping = ((usIndex - DeviceState.RPDO_COMM) & 0x200) != 0;
                    if (!bMapping || !pState.Objects.ContainsKey(DeviceState.CommIndex(bIn, usNo)))
                    {
                        PdoEntries(pState, bIn, usNo, lstEntries);
                    }
                    continue;
                }
                foreach (OdEntry pEntry in pObject.Entries.Values)
                {
                    if (pState.InConciseDcf(pEntry))
                    {
                        lstEntries.Add(ValueEntry(pEntry, pState.Value(pEntry)));
                    }
                }
            }
            AddList(pState, pState.Epilogue, lstEntries);
            return lstEntries;
        }

        private static void AddList(DeviceState pState, List<KeyValuePair<uint, string>> lstList, List<Entry> lstEntries)
        {
            foreach (KeyValuePair<uint, string> pItem in lstList)
            {
                OdEntry pEntry = pState.Find((ushort)(pItem.Key >> 8), (byte)pItem.Key);
                if (pEntry != null)
                {
                    lstEntries.Add(ValueEntry(pEntry, pItem.Value));
                }
            }
        }

        /// <summary>
        /// A PDO in the order CiA 301 asks for: when its COB-ID or mapping changes, the PDO is first
        /// made invalid (bit 31 of the COB-ID); then the changed communication parameters; then, for a
        /// changed mapping, sub-index 0 set to 0, the mapping entries and sub-index 0 set to their
        /// count; last the COB-ID itself.
        /// </summary>
        private static void PdoEntries(DeviceState pState, bool bIn, ushort usNo, List<Entry> lstEntries)
        {
            OdObject pComm, pMap;
            pState.Objects.TryGetValue(DeviceState.CommIndex(bIn, usNo), out pComm);
            pState.Objects.TryGetValue(DeviceState.MapIndex(bIn, usNo), out pMap);
            bool bMapping = false;
            if (pMap != null)
            {
                foreach (OdEntry pEntry in pMap.Entries.Values)
                {
                    bMapping |= pState.InConciseDcf(pEntry);
                }
            }
            OdEntry pCobId = null;
            if (pComm != null)
            {
                pComm.Entries.TryGetValue(1, out pCobId);
            }
            bool bCobId = pCobId != null && pState.InConciseDcf(pCobId);
            bool bInvalidate = pCobId != null && pCobId.Writable && !pState.Excluded.Contains(pCobId.Key) && (bMapping || bCobId);
            if (bInvalidate)
            {
                lstEntries.Add(ValueEntry(pCobId, CoValue.Format(pState.Raw(pCobId) | 0x80000000, pCobId.DataType)));
            }
            if (pComm != null)
            {
                foreach (OdEntry pEntry in pComm.Entries.Values)
                {
                    if (pEntry.Sub != 1 && pState.InConciseDcf(pEntry))
                    {
                        lstEntries.Add(ValueEntry(pEntry, pState.Value(pEntry)));
                    }
                }
            }
            OdEntry pCount;
            if (bMapping && pMap.Entries.TryGetValue(0, out pCount))
            {
                lstEntries.Add(ValueEntry(pCount, "0"));
                ulong ulCount = pState.Raw(pCount);
                foreach (OdEntry pEntry in pMap.Entries.Values)
                {
                    if (pEntry.Sub != 0 && pEntry.Sub <= ulCount && pEntry.Writable && !pState.Excluded.Contains(pEntry.Key))
                    {
                        lstEntries.Add(ValueEntry(pEntry, pState.Value(pEntry)));
                    }
                }
                lstEntries.Add(ValueEntry(pCount, pState.Value(pCount)));
            }
            if (bInvalidate)
            {
                lstEntries.Add(ValueEntry(pCobId, pState.Value(pCobId)));
            }
        }

        private static string CobrText(Project pProject)
        {
            XmlDocument pDoc = new XmlDocument();
            pDoc.AppendChild(pDoc.CreateXmlDeclaration("1.0", "UTF-8", "yes"));
            XmlElement pRoot = pDoc.CreateElement("CoBrick");
            pRoot.SetAttribute("Version", "1");
            pDoc.AppendChild(pRoot);
            foreach (DeviceState pState in pProject.Nodes.Values)
            {
                XmlElement pNode = pDoc.CreateElement("CoBrNode");
                pNode.SetAttribute("NodeID", pState.NodeId.ToString(CultureInfo.InvariantCulture));
                pNode.SetAttribute("CatalogKey", pState.Key);
                pNode.SetAttribute("Mandatory", pState.Mandatory ? "1" : "0");
                XmlElement pModules = pDoc.CreateElement("mlConnected");
                foreach (ushort usModule in pState.Modules)
                {
                    XmlElement pModule = pDoc.CreateElement("miEDS");
                    pModule.SetAttribute("ModuleNo", usModule.ToString(CultureInfo.InvariantCulture));
                    ModuleDescription pDescription;
                    if (pState.Device != null && pState.Device.Modules.TryGetValue(usModule, out pDescription))
                    {
                        pModule.SetAttribute("ProductName", pDescription.ProductName);
                    }
                    pModules.AppendChild(pModule);
                }
                pNode.AppendChild(pModules);
                AppendObjects(pNode, "oiExcludeWrite", pState.Excluded, null);
                AppendObjects(pNode, "oiForceWrite", pState.Forced, null);
                AppendObjects(pNode, "gsPrologue", null, pState.Prologue);
                AppendObjects(pNode, "gsEpilogue", null, pState.Epilogue);
                pRoot.AppendChild(pNode);
            }
            return pDoc.OuterXml;
        }

        private static void AppendObjects(XmlElement pNode, string strName, IEnumerable<uint> setKeys, List<KeyValuePair<uint, string>> lstValues)
        {
            XmlElement pList = pNode.OwnerDocument.CreateElement(strName);
            List<KeyValuePair<uint, string>> lstItems = lstValues ?? new List<KeyValuePair<uint, string>>();
            if (setKeys != null)
            {
                foreach (uint uiKey in setKeys)
                {
                    lstItems.Add(new KeyValuePair<uint, string>(uiKey, null));
                }
            }
            foreach (KeyValuePair<uint, string> pItem in lstItems)
            {
                XmlElement pObject = pNode.OwnerDocument.CreateElement("Object");
                pObject.SetAttribute("Index", "0x" + (pItem.Key >> 8).ToString("X4"));
                pObject.SetAttribute("Sub", ((byte)pItem.Key).ToString(CultureInfo.InvariantCulture));
                if (pItem.Value != null)
                {
                    pObject.SetAttribute("Value", pItem.Value);
                }
                pList.AppendChild(pObject);
            }
            if (lstItems.Count != 0)
            {
                pNode.AppendChild(pList);
            }
        }

        #endregion

        #region Upload

        /// <summary>
        /// Builds the nodes of the key list from the catalog (a node whose catalog device is missing
        /// stays without objects and is listed), takes modules and flags from the .cobr file where
        /// one lies beside, and writes the values of the concise DCF into them. Listed as well:
        /// node IDs given twice, slaves the file has no concise DCF for or that the list lacks,
        /// objects the device lacks, values of the wrong size or out of range, and a slave whose
        /// device's vendor ID or product code does not match what the master expects
        /// (0x1F85, 0x1F86).
        /// </summary>
        public static ErrorList Upload(Project pProject, CatalogKeyToNodeId[] aryKeys, string strPath, UploadRule eRule, EventHandler<ProgressEventArgs> Progress)
        {
            if (!File.Exists(strPath))
            {
                throw EngineError.Fail(EngineError.UPLOAD_NOTFOUND);
            }
            List<Entry> lstTop;
            uint uiResult = Read(File.ReadAllBytes(strPath), out lstTop);
            if (uiResult != 0)
            {
                throw EngineError.Fail(uiResult);
            }
            ErrorList pErrors = new ErrorList();
            pProject.Raise(Progress, 0);
            Dictionary<int, XmlElement> dicCobr = ReadCobr(Path.ChangeExtension(strPath, "cobr"));
            HashSet<ushort> setNodes = new HashSet<ushort>();
            foreach (CatalogKeyToNodeId stKey in aryKeys ?? new CatalogKeyToNodeId[0])
            {
                if (stKey.dwNodeID < 1 || stKey.dwNodeID > 127)
                {
                    pErrors.Add(EngineError.NODEID_INVALID, EngineError.Node(stKey.dwNodeID));
                    continue;
                }
                ushort usNodeId = (ushort)stKey.dwNodeID;
                if (!setNodes.Add(usNodeId))
                {
                    pErrors.Add(EngineError.UPLOAD_DUPNODEID, EngineError.Node(usNodeId));
                    continue;
                }
                DeviceDescription pDevice = pProject.FindDevice(stKey.bstrDeviceCatalogKey);
                if (pDevice == null)
                {
                    pErrors.Add(EngineError.MISSING_DEVICE, EngineError.DeviceKey(usNodeId, stKey.bstrDeviceCatalogKey));
                }
                DeviceState pState = new DeviceState(pDevice, stKey.bstrDeviceCatalogKey, usNodeId);
                XmlElement pCobr;
                if (dicCobr.TryGetValue(usNodeId, out pCobr))
                {
                    ApplyCobr(pState, pCobr);
                }
                DeviceState pOld;
                if (pProject.Nodes.TryGetValue(usNodeId, out pOld))
                {
                    pOld.Deleted = true;
                }
                pProject.Insert(pState);
            }
            ushort usMaster = pProject.Resources.wMasterNodeId;
            Dictionary<ushort, List<Entry>> dicEntries = new Dictionary<ushort, List<Entry>>();
            dicEntries[usMaster] = new List<Entry>();
            foreach (Entry pEntry in lstTop)
            {
                if (pEntry.Index != CONCISE_DCF || pEntry.Sub == 0 || pEntry.Sub == usMaster)
                {
                    dicEntries[usMaster].Add(pEntry);
                    continue;
                }
                if (!setNodes.Contains(pEntry.Sub))
                {
                    if (((int)eRule & (int)UploadRule.urTolerateAdditionalSlaves) == 0)
                    {
                        pErrors.Add(EngineError.UPLOAD_ADDITIONALNODEID, EngineError.Node(pEntry.Sub));
                    }
                    continue;
                }
                List<Entry> lstNode;
                uiResult = Read(pEntry.Data, out lstNode);
                if (uiResult != 0)
                {
                    pErrors.Add(uiResult, EngineError.Node(pEntry.Sub));
                    continue;
                }
                dicEntries[pEntry.Sub] = lstNode;
            }
            foreach (ushort usNodeId in setNodes)
            {
                if (usNodeId != usMaster && !dicEntries.ContainsKey(usNodeId) && ((int)eRule & (int)UploadRule.urTolerateMissingSlaves) == 0)
                {
                    pErrors.Add(EngineError.UPLOAD_NOSUCHNODEID, EngineError.Node(usNodeId));
                }
            }
            int iDone = 0;
            foreach (KeyValuePair<ushort, List<Entry>> pNode in dicEntries)
            {
                DeviceState pState;
                if (!pProject.Nodes.TryGetValue(pNode.Key, out pState))
                {
                    if (pNode.Value.Count != 0)
                    {
                        pErrors.Add(EngineError.UPLOAD_NOSUCHNODEID, EngineError.Node(pNode.Key));
                    }
                    continue;
                }
                if (pState.Device != null)
                {
                    ApplyEntries(pState, pNode.Value, pErrors);
                }
                pProject.Raise(Progress, ++iDone * 90 / dicEntries.Count);
            }
            CheckIdentities(pProject, setNodes, pErrors);
            pProject.Raise(Progress, 100);
            return pErrors;
        }

        private static void ApplyEntries(DeviceState pState, List<Entry> lstEntries, ErrorList pErrors)
        {
            foreach (Entry pItem in lstEntries)
            {
                ErrorContext stWhere = EngineError.Object(pState.NodeId, pItem.Index, pItem.Sub);
                OdEntry pEntry = pState.Find(pItem.Index, pItem.Sub);
                if (pEntry == null)
                {
                    pErrors.Add(EngineError.UPL_MISSING_OBJECT, stWhere);
                    continue;
                }
                string strValue = CoValue.FromBytes(pItem.Data, pEntry.DataType);
                if (strValue == null)
                {
                    pErrors.Add(EngineError.UPL_INVALID_DATATYPE, stWhere);
                    continue;
                }
                try
                {
                    pState.SetValue(pEntry, strValue, false);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    pErrors.Add((uint)ex.ErrorCode, stWhere);
                }
            }
        }

        private static void CheckIdentities(Project pProject, HashSet<ushort> setNodes, ErrorList pErrors)
        {
            DeviceState pMaster = pProject.Master;
            if (pMaster == null)
            {
                return;
            }
            foreach (ushort usNodeId in setNodes)
            {
                DeviceState pState;
                if (usNodeId == pMaster.NodeId || !pProject.Nodes.TryGetValue(usNodeId, out pState) || pState.Device == null)
                {
                    continue;
                }
                // Vendor ID and product code (0x1018 sub-indices 1 and 2) against 0x1F85 and 0x1F86.
                for (byte ucSub = 1; ucSub <= 2; ucSub++)
                {
                    ulong ulExpected = pMaster.Raw((ushort)(0x1F84 + ucSub), (byte)usNodeId, 0);
                    OdEntry pEntry = pState.Find(0x1018, ucSub);
                    ulong ulActual = 0;
                    if (pEntry != null)
                    {
                        CoValue.Parse(pEntry.Default, pEntry.DataType, usNodeId, out ulActual);
                    }
                    if (ulExpected != 0 && ulExpected != ulActual)
                    {
                        pErrors.Add(EngineError.UPL_IDENTIFICATION, EngineError.Object(usNodeId, 0x1018, ucSub));
                        break;
                    }
                }
            }
        }

        /// <summary>The CoBrNode elements of a .cobr file by node ID; an absent or unreadable file gives none.</summary>
        private static Dictionary<int, XmlElement> ReadCobr(string strPath)
        {
            Dictionary<int, XmlElement> dicNodes = new Dictionary<int, XmlElement>();
            if (!File.Exists(strPath))
            {
                return dicNodes;
            }
            XmlDocument pDoc = new XmlDocument();
            try
            {
                pDoc.Load(strPath);
            }
            catch (XmlException)
            {
                return dicNodes;
            }
            foreach (XmlElement pNode in pDoc.GetElementsByTagName("CoBrNode"))
            {
                int iNodeId;
                if (int.TryParse(pNode.GetAttribute("NodeID"), NumberStyles.None, CultureInfo.InvariantCulture, out iNodeId))
                {
                    dicNodes[iNodeId] = pNode;
                }
            }
            return dicNodes;
        }

        private static void ApplyCobr(DeviceState pState, XmlElement pNode)
        {
            pState.Mandatory = pNode.GetAttribute("Mandatory") == "1";
            pState.Modules.Clear();
            foreach (XmlElement pModule in pNode.SelectNodes("mlConnected/miEDS"))
            {
                uint uiModule;
                if (IniText.TryNumber(pModule.GetAttribute("ModuleNo"), out uiModule))
                {
                    pState.Modules.Add((ushort)uiModule);
                }
            }
            if (!pState.Rebuild())
            {
                pState.Modules.Clear();
                pState.Rebuild();
            }
            ReadObjects(pState, pNode, "oiExcludeWrite", pState.Excluded, null);
            ReadObjects(pState, pNode, "oiForceWrite", pState.Forced, null);
            ReadObjects(pState, pNode, "gsPrologue", null, pState.Prologue);
            ReadObjects(pState, pNode, "gsEpilogue", null, pState.Epilogue);
        }

        private static void ReadObjects(DeviceState pState, XmlElement pNode, string strName, HashSet<uint> setKeys, List<KeyValuePair<uint, string>> lstValues)
        {
            foreach (XmlElement pObject in pNode.SelectNodes(strName + "/Object"))
            {
                uint uiIndex, uiSub;
                if (!IniText.TryNumber(pObject.GetAttribute("Index"), out uiIndex) || !IniText.TryNumber(pObject.GetAttribute("Sub"), out uiSub))
                {
                    continue;
                }
                OdEntry pEntry = pState.Find((ushort)uiIndex, (byte)uiSub);
                if (pEntry == null)
                {
                    continue;
                }
                if (setKeys != null)
                {
                    setKeys.Add(pEntry.Key);
                }
                else
                {
                    lstValues.Add(new KeyValuePair<uint, string>(pEntry.Key, pObject.GetAttribute("Value")));
                }
            }
        }

        #endregion
    }
}
