// Stand-in for the native CoBrick CANopen engine, which cannot be had here. Writes and reads the DCF
// of a node (CiA 306 INI text): the device description as the node has it (its objects with the
// plugged modules' entries) with ParameterValue for each entry, [DeviceComissioning] and
// [ConnectedModules].
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Belrilor.BrickInterop.CanOpen
{
    internal static class DcfFile
    {
        private static readonly Regex s_pModuleSection = new Regex("^(SupportedModules|M[0-9]+[A-Za-z].*)$", RegexOptions.IgnoreCase);

        public static void Export(DeviceState pState, string strPath)
        {
            DeviceDescription pDevice = pState.NeedDevice();
            IniText pDcf = new IniText();
            foreach (string strName in new string[] { "FileInfo", "DeviceInfo", "DummyUsage", "Comments" })
            {
                Copy(pDevice.Ini[strName], pDcf);
            }
            IniText.Section pMandatory = pDcf.Add("MandatoryObjects");
            IniText.Section pOptional = pDcf.Add("OptionalObjects");
            IniText.Section pManufacturer = pDcf.Add("ManufacturerObjects");
            foreach (OdObject pObject in pState.Objects.Values)
            {
                ushort usIndex = pObject.Index;
                IniText.Section pList = usIndex == 0x1000 || usIndex == 0x1001 || usIndex == 0x1018 ? pMandatory
                    : usIndex >= 0x2000 && usIndex < 0x6000 ? pManufacturer : pOptional;
                int iCount = (int)IniText.Number(pList["SupportedObjects"], 0) + 1;
                pList["SupportedObjects"] = iCount.ToString(CultureInfo.InvariantCulture);
                pList[iCount.ToString(CultureInfo.InvariantCulture)] = "0x" + usIndex.ToString("X4");
            }
            foreach (IniText.Section pList in new IniText.Section[] { pMandatory, pOptional, pManufacturer })
            {
                if (pList["SupportedObjects"] == null)
                {
                    pList["SupportedObjects"] = "0";
                }
            }
            foreach (OdObject pObject in pState.Objects.Values)
            {
                string strName = pObject.Index.ToString("X4");
                if (!pObject.HasSubIndices)
                {
                    WriteEntry(pState, pObject.Entries[0], pDcf.Add(strName));
                    continue;
                }
                IniText.Section pSection = pDcf.Add(strName);
                pSection["ParameterName"] = pObject.Name;
                pSection["ObjectType"] = "0x" + pObject.ObjectType.ToString("X");
                pSection["SubNumber"] = pObject.Entries.Count.ToString(CultureInfo.InvariantCulture);
                if (pObject.ObjFlags != 0)
                {
                    pSection["ObjFlags"] = "0x" + pObject.ObjFlags.ToString("X");
                }
                foreach (OdEntry pEntry in pObject.Entries.Values)
                {
                    WriteEntry(pState, pEntry, pDcf.Add(strName + "sub" + pEntry.Sub.ToString("X")));
                }
            }
            IniText.Section pCommissioning = pDcf.Add("DeviceComissioning");
            pCommissioning["NodeID"] = "0x" + pState.NodeId.ToString("X");
            pCommissioning["NodeName"] = pDevice.DeviceInfo().bstrProductName;
            pCommissioning["Baudrate"] = pState.Project.CommPar.wBaudrate.ToString(CultureInfo.InvariantCulture);
            pCommissioning["NetNumber"] = "0";
            pCommissioning["CANopenManager"] = pState.Project.Master == pState ? "1" : "0";
            foreach (IniText.Section pSection in pDevice.Ini.Sections)
            {
                if (s_pModuleSection.IsMatch(pSection.Name))
                {
                    Copy(pSection, pDcf);
                }
            }
            IniText.Section pConnected = pDcf.Add("ConnectedModules");
            pConnected["NrOfEntries"] = pState.Modules.Count.ToString(CultureInfo.InvariantCulture);
            for (int i = 0; i < pState.Modules.Count; i++)
            {
                pConnected[(i + 1).ToString(CultureInfo.InvariantCulture)] = pState.Modules[i].ToString(CultureInfo.InvariantCulture);
            }
            CatalogServer.FileWork(delegate { pDcf.Save(strPath); }, EngineError.ACCESS_DENIED);
        }

        private static void Copy(IniText.Section pSection, IniText pTarget)
        {
            if (pSection == null)
            {
                return;
            }
            IniText.Section pCopy = pTarget.Add(pSection.Name);
            foreach (KeyValuePair<string, string> pEntry in pSection.Entries)
            {
                pCopy[pEntry.Key] = pEntry.Value;
            }
        }

        private static void WriteEntry(DeviceState pState, OdEntry pEntry, IniText.Section pSection)
        {
            pSection["ParameterName"] = pEntry.Name;
            pSection["ObjectType"] = "0x" + pEntry.ObjectType.ToString("X");
            pSection["DataType"] = "0x" + pEntry.DataType.ToString("X4");
            pSection["AccessType"] = OdEntry.AccessName(pEntry.Access);
            pSection["DefaultValue"] = pEntry.Default;
            pSection["PDOMapping"] = pEntry.PdoMapping ? "1" : "0";
            if (pEntry.Low.Length != 0)
            {
                pSection["LowLimit"] = pEntry.Low;
            }
            if (pEntry.High.Length != 0)
            {
                pSection["HighLimit"] = pEntry.High;
            }
            if (pEntry.ObjFlags != 0)
            {
                pSection["ObjFlags"] = "0x" + pEntry.ObjFlags.ToString("X");
            }
            pSection["ParameterValue"] = pState.Value(pEntry);
        }

        /// <summary>
        /// Plugs the modules of [ConnectedModules] and takes ParameterValue of each writable
        /// entry; entries the node lacks and values that do not fit are listed. Text
        /// without a [DeviceInfo] section is no DCF and raises E_EDS.
        /// </summary>
        public static ErrorList Import(DeviceState pState, string strPath)
        {
            if (!File.Exists(strPath))
            {
                throw EngineError.Fail(EngineError.FILE_NOT_FOUND);
            }
            IniText pDcf = IniText.Parse(IniText.ReadText(strPath));
            if (pDcf["DeviceInfo"] == null)
            {
                throw EngineError.Fail(EngineError.EDS);
            }
            ErrorList pErrors = new ErrorList();
            IniText.Section pConnected = pDcf["ConnectedModules"];
            if (pConnected != null)
            {
                List<ushort> lstOld = pState.Modules;
                pState.Modules = DeviceDescription.ReadList(pConnected);
                if (!pState.Rebuild())
                {
                    pState.Modules = lstOld;
                    pState.Rebuild();
                    pErrors.Add(EngineError.DYNOUTOFRANGE, EngineError.Node(pState.NodeId));
                }
            }
            foreach (IniText.Section pSection in pDcf.Sections)
            {
                Match pMatch = DeviceDescription.s_pObjectSection.Match(pSection.Name);
                string strValue = pSection["ParameterValue"];
                if (!pMatch.Success || string.IsNullOrEmpty(strValue))
                {
                    continue;
                }
                ushort usIndex = ushort.Parse(pMatch.Groups[1].Value, NumberStyles.AllowHexSpecifier);
                byte ucSub = pMatch.Groups[3].Success ? byte.Parse(pMatch.Groups[3].Value, NumberStyles.AllowHexSpecifier) : (byte)0;
                OdEntry pEntry = pState.Find(usIndex, ucSub);
                if (pEntry == null)
                {
                    pErrors.Add(EngineError.UPL_MISSING_OBJECT, EngineError.Object(pState.NodeId, usIndex, ucSub));
                    continue;
                }
                if (!pEntry.Writable)
                {
                    continue;
                }
                try
                {
                    pState.SetValue(pEntry, strValue, false);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    pErrors.Add((uint)ex.ErrorCode, EngineError.Object(pState.NodeId, usIndex, ucSub));
                }
            }
            return pErrors;
        }
    }
}
