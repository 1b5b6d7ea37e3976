// Stand-in for the native CoBrick CANopen engine, which cannot be had here. Keeps a project in its
// folder "<path><name>.fbr": project.ini (INI text: [Project], [Resources], [CommPar], [Nodes], and
// per node [Node<id>] with catalog key, mandatory flag, modules and bootup directive, then
// [Node<id>Values], [Node<id>Exclude], [Node<id>Force], [Node<id>Prologue] and
// [Node<id>Epilogue], entries named like EDS sections, e.g. 1018sub1), and a copy
// <catalog key>.xds of each device the nodes use, so that a project opens as it was saved.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Belrilor.BrickInterop.CanOpen
{
    internal static class ProjectFile
    {
        private const string FILE_NAME = "project.ini";

        private static string EntryName(uint uiKey)
        {
            return ((ushort)(uiKey >> 8)).ToString("X4") + "sub" + ((byte)uiKey).ToString("X");
        }

        private static bool TryEntryKey(string strName, out uint uiKey)
        {
            uiKey = 0;
            Match pMatch = DeviceDescription.s_pObjectSection.Match(strName);
            if (!pMatch.Success || !pMatch.Groups[3].Success)
            {
                return false;
            }
            uiKey = OdEntry.MakeKey(ushort.Parse(pMatch.Groups[1].Value, NumberStyles.AllowHexSpecifier),
                byte.Parse(pMatch.Groups[3].Value, NumberStyles.AllowHexSpecifier));
            return true;
        }

        private static string Text(uint uiValue)
        {
            return uiValue.ToString(CultureInfo.InvariantCulture);
        }

        public static void Save(Project pProject)
        {
            IniText pIni = new IniText();
            pIni.Add("Project")["Version"] = "1";
            ProjectInfoResources stRes = pProject.Resources;
            IniText.Section pSection = pIni.Add("Resources");
            pSection["MaxNodes"] = Text(stRes.wMaxNodes);
            pSection["MinSlaveNodeId"] = Text(stRes.wMinSlaveNodeId);
            pSection["MaxSlaveNodeId"] = Text(stRes.wMaxSlaveNodeId);
            pSection["MasterNodeId"] = Text(stRes.wMasterNodeId);
            pSection["MaxRxPDOs"] = Text(stRes.wMaxRxPDOs);
            pSection["MaxTxPDOs"] = Text(stRes.wMaxTxPDOs);
            pSection["MinPdoCobid"] = Text(stRes.wMinPdoCobid);
            pSection["MaxPdoCobid"] = Text(stRes.wMaxPdoCobid);
            pSection["SizePII"] = Text(stRes.wSizePII);
            pSection["SizePIO"] = Text(stRes.wSizePIO);
            pSection["Version"] = Text(stRes.wVersion);
            pSection = pIni.Add("CommPar");
            pSection["Baudrate"] = Text(pProject.CommPar.wBaudrate);
            pSection["HeartbeatInterval"] = Text(pProject.CommPar.dwHeartbeatInterval);
            pSection["SyncPeriod"] = Text(pProject.CommPar.dwSyncPeriod);
            pSection["MinCycletime"] = Text(pProject.CommPar.dwMinCycletime);
            IniText.Section pNodes = pIni.Add("Nodes");
            pNodes["NrOfEntries"] = Text((uint)pProject.Nodes.Count);
            Dictionary<string, string> dicDevices = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int iCount = 0;
            foreach (DeviceState pState in pProject.Nodes.Values)
            {
                string strNode = "Node" + pState.NodeId;
                pNodes[Text((uint)++iCount)] = Text(pState.NodeId);
                pSection = pIni.Add(strNode);
                pSection["CatalogKey"] = pState.Key;
                pSection["Mandatory"] = pState.Mandatory ? "1" : "0";
                pSection["Modules"] = string.Join(",", pState.Modules.ConvertAll(delegate(ushort usModule) { return Text(usModule); }).ToArray());
                pSection["BootupRestore"] = Text(pState.Bootup.wRestore);
                pSection["BootupDeviceType"] = Text(pState.Bootup.dwExpectedDevicetype);
                pSection["BootupVendor"] = Text(pState.Bootup.dwExpectedVendor);
                pSection["BootupProduct"] = Text(pState.Bootup.dwExpectedProduct);
                pSection["BootupRevision"] = Text(pState.Bootup.dwExpectedRevision);
                pSection = pIni.Add(strNode + "Values");
                foreach (KeyValuePair<uint, string> pValue in pState.Values)
                {
                    pSection[EntryName(pValue.Key)] = pValue.Value;
                }
                pSection = pIni.Add(strNode + "Exclude");
                foreach (uint uiKey in pState.Excluded)
                {
                    pSection[EntryName(uiKey)] = "1";
                }
                pSection = pIni.Add(strNode + "Force");
                foreach (uint uiKey in pState.Forced)
                {
                    pSection[EntryName(uiKey)] = "1";
                }
                SaveList(pIni.Add(strNode + "Prologue"), pState.Prologue);
                SaveList(pIni.Add(strNode + "Epilogue"), pState.Epilogue);
                if (pState.Device != null)
                {
                    dicDevices[pState.Key] = pState.Device.Text;
                }
            }
            string strFolder = pProject.Folder;
            CatalogServer.FileWork(delegate
            {
                Directory.CreateDirectory(strFolder);
                pIni.Save(Path.Combine(strFolder, FILE_NAME));
                foreach (string strFile in Directory.GetFiles(strFolder, "*.xds"))
                {
                    if (!dicDevices.ContainsKey(Path.GetFileNameWithoutExtension(strFile)))
                    {
                        File.Delete(strFile);
                    }
                }
                foreach (KeyValuePair<string, string> pDevice in dicDevices)
                {
                    File.WriteAllText(Path.Combine(strFolder, pDevice.Key + ".xds"), pDevice.Value, new System.Text.UTF8Encoding(false));
                }
            }, EngineError.SAVED);
        }

        private static void SaveList(IniText.Section pSection, List<KeyValuePair<uint, string>> lstList)
        {
            pSection["NrOfEntries"] = Text((uint)lstList.Count);
            for (int i = 0; i < lstList.Count; i++)
            {
                pSection[Text((uint)i + 1)] = EntryName(lstList[i].Key);
                pSection[Text((uint)i + 1) + "Value"] = lstList[i].Value;
            }
        }

        /// <summary>
        /// Opens the project of the folder; a missing folder raises STG_E_PATHNOTFOUND, a missing or
        /// damaged project.ini E_PROJECTFILE. A device the folder has no copy of comes from the
        /// catalog; one found in neither gives a node without objects.
        /// </summary>
        public static Project Open(string strFolder)
        {
            if (!Directory.Exists(strFolder))
            {
                throw EngineError.Fail(EngineError.PATH_NOT_FOUND);
            }
            string strPath = Path.Combine(strFolder, FILE_NAME);
            IniText pIni = File.Exists(strPath) ? IniText.Parse(IniText.ReadText(strPath)) : null;
            if (pIni == null || pIni["Project"] == null || pIni["Resources"] == null || pIni["CommPar"] == null || pIni["Nodes"] == null)
            {
                throw EngineError.Fail(EngineError.PROJECTFILE);
            }
            IniText.Section pSection = pIni["Resources"];
            ProjectInfoResources stRes = new ProjectInfoResources();
            stRes.wMaxNodes = (ushort)IniText.Number(pSection["MaxNodes"], 0);
            stRes.wMinSlaveNodeId = (ushort)IniText.Number(pSection["MinSlaveNodeId"], 0);
            stRes.wMaxSlaveNodeId = (ushort)IniText.Number(pSection["MaxSlaveNodeId"], 0);
            stRes.wMasterNodeId = (ushort)IniText.Number(pSection["MasterNodeId"], 0);
            stRes.wMaxRxPDOs = (ushort)IniText.Number(pSection["MaxRxPDOs"], 0);
            stRes.wMaxTxPDOs = (ushort)IniText.Number(pSection["MaxTxPDOs"], 0);
            stRes.wMinPdoCobid = (ushort)IniText.Number(pSection["MinPdoCobid"], 0);
            stRes.wMaxPdoCobid = (ushort)IniText.Number(pSection["MaxPdoCobid"], 0);
            stRes.wSizePII = (ushort)IniText.Number(pSection["SizePII"], 0);
            stRes.wSizePIO = (ushort)IniText.Number(pSection["SizePIO"], 0);
            stRes.wVersion = (ushort)IniText.Number(pSection["Version"], 0);
            pSection = pIni["CommPar"];
            ProjectInfoCommPar stCommPar = new ProjectInfoCommPar();
            stCommPar.wBaudrate = (ushort)IniText.Number(pSection["Baudrate"], 0);
            stCommPar.dwHeartbeatInterval = IniText.Number(pSection["HeartbeatInterval"], 0);
            stCommPar.dwSyncPeriod = IniText.Number(pSection["SyncPeriod"], 0);
            stCommPar.dwMinCycletime = IniText.Number(pSection["MinCycletime"], 0);
            Project pProject = new Project(strFolder, stRes, stCommPar);
            IniText.Section pNodes = pIni["Nodes"];
            uint uiCount = IniText.Number(pNodes["NrOfEntries"], 0);
            for (uint i = 1; i <= uiCount; i++)
            {
                uint uiNodeId;
                if (!IniText.TryNumber(pNodes[Text(i)], out uiNodeId) || (pSection = pIni["Node" + uiNodeId]) == null)
                {
                    throw EngineError.Fail(EngineError.PROJECTFILE);
                }
                string strKey = pSection["CatalogKey"] ?? "";
                DeviceDescription pDevice = CatalogServer.Load(strFolder, strKey) ?? pProject.FindDevice(strKey);
                DeviceState pState = new DeviceState(pDevice, strKey, (ushort)uiNodeId);
                pState.Project = pProject;
                pState.Mandatory = pSection["Mandatory"] == "1";
                pState.Modules.Clear();
                foreach (string strModule in (pSection["Modules"] ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    pState.Modules.Add((ushort)IniText.Number(strModule, 0));
                }
                pState.Rebuild();
                pState.Bootup.wRestore = (ushort)IniText.Number(pSection["BootupRestore"], 0);
                pState.Bootup.dwExpectedDevicetype = IniText.Number(pSection["BootupDeviceType"], 0);
                pState.Bootup.dwExpectedVendor = IniText.Number(pSection["BootupVendor"], 0);
                pState.Bootup.dwExpectedProduct = IniText.Number(pSection["BootupProduct"], 0);
                pState.Bootup.dwExpectedRevision = IniText.Number(pSection["BootupRevision"], 0);
                string strNode = "Node" + uiNodeId;
                foreach (KeyValuePair<uint, string> pValue in Entries(pState, pIni[strNode + "Values"]))
                {
                    pState.Values[pValue.Key] = pValue.Value;
                }
                foreach (KeyValuePair<uint, string> pFlag in Entries(pState, pIni[strNode + "Exclude"]))
                {
                    pState.Excluded.Add(pFlag.Key);
                }
                foreach (KeyValuePair<uint, string> pFlag in Entries(pState, pIni[strNode + "Force"]))
                {
                    pState.Forced.Add(pFlag.Key);
                }
                pState.Prologue = OpenList(pState, pIni[strNode + "Prologue"]);
                pState.Epilogue = OpenList(pState, pIni[strNode + "Epilogue"]);
                pProject.Nodes[pState.NodeId] = pState;
            }
            return pProject;
        }

        /// <summary>The keys of a node section that name entries the node has, with their values.</summary>
        private static List<KeyValuePair<uint, string>> Entries(DeviceState pState, IniText.Section pSection)
        {
            List<KeyValuePair<uint, string>> lstEntries = new List<KeyValuePair<uint, string>>();
            if (pSection != null)
            {
                foreach (KeyValuePair<string, string> pEntry in pSection.Entries)
                {
                    uint uiKey;
                    if (TryEntryKey(pEntry.Key, out uiKey) && pState.Entries.ContainsKey(uiKey))
                    {
                        lstEntries.Add(new KeyValuePair<uint, string>(uiKey, pEntry.Value));
                    }
                }
            }
            return lstEntries;
        }

        private static List<KeyValuePair<uint, string>> OpenList(DeviceState pState, IniText.Section pSection)
        {
            List<KeyValuePair<uint, string>> lstList = new List<KeyValuePair<uint, string>>();
            uint uiCount = pSection == null ? 0 : IniText.Number(pSection["NrOfEntries"], 0);
            for (uint i = 1; i <= uiCount; i++)
            {
                uint uiKey;
                if (TryEntryKey(pSection[Text(i)] ?? "", out uiKey) && pState.Entries.ContainsKey(uiKey))
                {
                    lstList.Add(new KeyValuePair<uint, string>(uiKey, pSection[Text(i) + "Value"] ?? ""));
                }
            }
            return lstList;
        }
    }
}
