// Stand-in for the native CoBrick CANopen engine, which cannot be had here. The device catalog
// server: catalogs are folders, each device is its EDS text stored as <catalog key>.xds. The user
// catalog keeps an index, CATAUSER.FBC (INI text, [Devices] with <key>=<file>); the core catalog
// holds the .xds files only, so the index is optional when reading. Catalog exports are a stream
// of devices in one file: a first line "CATALOG EXPORT 1", then per device a line
// "DEVICE <byte count> <key>", that many bytes of UTF-8 EDS text and a line break.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Belrilor.BrickInterop.CanOpen
{
    public class CatalogServer
    {
        private const string XDS_EXT = ".xds";
        private const string INDEX_NAME = "CATAUSER.FBC";
        private const string EXPORT_HEADER = "CATALOG EXPORT 1";
        private const string INDEX_HEADER =
            "; User device catalog of the CoBrick engine stand-in. [Devices] names each device of\r\n" +
            "; this folder as <catalog key>=<file>; the file beside this index holds its EDS text.\r\n";

        // The base folders belong to the process, not to a server instance, as with the engine.
        private static readonly object s_pLock = new object();
        private static string s_strCoreFolder = "";
        private static string s_strUserFolder = "";
        private static bool s_bCoreReadOnly;
        private static bool s_bUserReadOnly;

        /// <summary>Devices added through this instance and not saved yet, with their catalog (true for user).</summary>
        private readonly Dictionary<string, KeyValuePair<bool, string>> m_dicPending =
            new Dictionary<string, KeyValuePair<bool, string>>(StringComparer.OrdinalIgnoreCase);

        public event EventHandler<ProgressEventArgs> AddDeviceProgress;

        internal static bool IsUser(CatalogKind eKind)
        {
            return ((int)eKind & (int)CatalogKind.ckUser) != 0;
        }

        internal static string BaseFolder(bool bUser)
        {
            lock (s_pLock)
            {
                return bUser ? s_strUserFolder : s_strCoreFolder;
            }
        }

        private static string NeedFolder(bool bUser)
        {
            string strFolder = BaseFolder(bUser);
            if (string.IsNullOrEmpty(strFolder) || !Directory.Exists(strFolder))
            {
                throw EngineError.Fail(EngineError.CATA_PATH_NOT_FOUND);
            }
            return strFolder;
        }

        private static string NeedWritableFolder(bool bUser)
        {
            string strFolder = NeedFolder(bUser);
            lock (s_pLock)
            {
                if (bUser ? s_bUserReadOnly : s_bCoreReadOnly)
                {
                    throw EngineError.Fail(EngineError.ACCESS_DENIED);
                }
            }
            return strFolder;
        }

        private static string FileOf(string strFolder, string strKey)
        {
            return Path.Combine(strFolder, strKey + XDS_EXT);
        }

        /// <summary>The device of that key in a catalog folder, or null when the folder has no file for it.</summary>
        internal static DeviceDescription Load(string strFolder, string strKey)
        {
            if (string.IsNullOrEmpty(strFolder) || string.IsNullOrEmpty(strKey) || !File.Exists(FileOf(strFolder, strKey)))
            {
                return null;
            }
            return DeviceDescription.Parse(strKey, IniText.ReadText(FileOf(strFolder, strKey)));
        }

        /// <summary>
        /// Runs a file operation and raises the HRESULT for what failed: access denied, a missing
        /// path, or otherwise the given code.
        /// </summary>
        internal static void FileWork(Action Work, uint uiOtherwise)
        {
            try
            {
                Work();
            }
            catch (UnauthorizedAccessException)
            {
                throw EngineError.Fail(EngineError.ACCESS_DENIED);
            }
            catch (DirectoryNotFoundException)
            {
                throw EngineError.Fail(EngineError.PATH_NOT_FOUND);
            }
            catch (FileNotFoundException)
            {
                throw EngineError.Fail(EngineError.FILE_NOT_FOUND);
            }
            catch (IOException)
            {
                throw EngineError.Fail(uiOtherwise);
            }
        }

        #region user catalog index

        private static List<string> ReadIndex(string strFolder)
        {
            List<string> lstKeys = new List<string>();
            string strPath = Path.Combine(strFolder, INDEX_NAME);
            if (File.Exists(strPath))
            {
                IniText.Section pDevices = IniText.Parse(IniText.ReadText(strPath))["Devices"];
                if (pDevices != null)
                {
                    foreach (KeyValuePair<string, string> pEntry in pDevices.Entries)
                    {
                        lstKeys.Add(pEntry.Key);
                    }
                }
            }
            return lstKeys;
        }

        private static bool IndexHolds(string strFolder, string strKey)
        {
            return ReadIndex(strFolder).Exists(delegate(string strOther) { return string.Equals(strOther, strKey, StringComparison.OrdinalIgnoreCase); });
        }

        private static void ChangeIndex(string strFolder, string strRemove, string strAdd)
        {
            List<string> lstKeys = ReadIndex(strFolder);
            lstKeys.RemoveAll(delegate(string strOther)
            {
                return string.Equals(strOther, strRemove, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(strOther, strAdd, StringComparison.OrdinalIgnoreCase);
            });
            if (strAdd != null)
            {
                lstKeys.Add(strAdd);
            }
            IniText pIndex = new IniText();
            pIndex.Add("Catalog")["Version"] = "1";
            IniText.Section pDevices = pIndex.Add("Devices");
            foreach (string strKey in lstKeys)
            {
                pDevices[strKey] = strKey + XDS_EXT;
            }
            string strPath = Path.Combine(strFolder, INDEX_NAME);
            FileWork(delegate
            {
                if (File.Exists(strPath))
                {
                    File.SetAttributes(strPath, FileAttributes.Normal);
                }
                File.WriteAllText(strPath, INDEX_HEADER + pIndex.ToString(), new UTF8Encoding(false));
            }, EngineError.SAVED);
        }

        #endregion

        /// <summary>
        /// The EDS text of a device and the catalog it lies in (true for user): devices not saved
        /// yet first, then the user catalog, then the core catalog. A key that the user index holds
        /// without its file raises the ghost XDS error (STG_E_FILENOTFOUND).
        /// </summary>
        private string Locate(string strKey, out bool bUser)
        {
            KeyValuePair<bool, string> pPending;
            if (m_dicPending.TryGetValue(strKey, out pPending))
            {
                bUser = pPending.Key;
                return pPending.Value;
            }
            foreach (bool bInUser in new bool[] { true, false })
            {
                string strFolder = BaseFolder(bInUser);
                if (string.IsNullOrEmpty(strFolder))
                {
                    continue;
                }
                bUser = bInUser;
                if (File.Exists(FileOf(strFolder, strKey)))
                {
                    return IniText.ReadText(FileOf(strFolder, strKey));
                }
                if (bInUser && Directory.Exists(strFolder) && IndexHolds(strFolder, strKey))
                {
                    throw EngineError.Fail(EngineError.GHOST_XDS);
                }
            }
            throw EngineError.Fail(EngineError.REF_NOTFOUND);
        }

        private bool Exists(string strKey, bool bUser)
        {
            return m_dicPending.ContainsKey(strKey) || File.Exists(FileOf(NeedFolder(bUser), strKey));
        }

        /// <summary>
        /// The EDS text of a device that is to go under a new key, found as Locate finds it; an
        /// empty new key or one that its catalog already holds is refused.
        /// </summary>
        private string LocateForNewKey(string strKey, string strNewKey, out bool bUser)
        {
            string strText = Locate(strKey, out bUser);
            if (string.IsNullOrEmpty(strNewKey))
            {
                throw EngineError.Fail(EngineError.E_INVALIDARG);
            }
            if (Exists(strNewKey, bUser))
            {
                throw EngineError.Fail(EngineError.REF_ALREADYEXISTS);
            }
            return strText;
        }

        private void Progress(byte ucPercent)
        {
            EventHandler<ProgressEventArgs> Handler = AddDeviceProgress;
            if (Handler != null)
            {
                Handler(this, new ProgressEventArgs(ucPercent));
            }
        }

        /// <summary>
        /// Reads the EDS file into the catalog of that kind under the key; the device is written by
        /// Save. What is wrong in the description comes back in the error list, text that is no
        /// EDS as E_EDS.
        /// </summary>
        public void AddDevice(string edsPath, string catalogKey, CatalogKind kind, out ImportedDevice device, out ErrorList errors)
        {
            Progress(0);
            bool bUser = IsUser(kind);
            string strFolder = NeedWritableFolder(bUser);
            if (string.IsNullOrEmpty(catalogKey))
            {
                throw EngineError.Fail(EngineError.E_INVALIDARG);
            }
            if (!File.Exists(edsPath))
            {
                throw EngineError.Fail(EngineError.FILE_NOT_FOUND);
            }
            if (Exists(catalogKey, bUser))
            {
                throw EngineError.Fail(EngineError.REF_ALREADYEXISTS);
            }
            if (bUser && IndexHolds(strFolder, catalogKey))
            {
                throw EngineError.Fail(EngineError.GHOST_XDS);
            }
            string strText = null;
            FileWork(delegate { strText = IniText.ReadText(edsPath); }, EngineError.FILE_NOT_FOUND);
            Progress(40);
            DeviceDescription pDevice = DeviceDescription.Parse(catalogKey, strText, true);
            Progress(80);
            m_dicPending[catalogKey] = new KeyValuePair<bool, string>(bUser, strText);
            device = new ImportedDevice(new DeviceState(pDevice, catalogKey, 0));
            errors = pDevice.Findings;
            Progress(100);
        }

        /// <summary>
        /// Writes the devices added to the catalog of that kind (and, for the user catalog, its
        /// index). Without overwrite a device whose file exists meanwhile raises ERROR_ALREADY_EXISTS.
        /// </summary>
        public void Save(CatalogKind kind, bool overwrite)
        {
            bool bUser = IsUser(kind);
            string strFolder = NeedWritableFolder(bUser);
            foreach (KeyValuePair<string, KeyValuePair<bool, string>> pPending in new List<KeyValuePair<string, KeyValuePair<bool, string>>>(m_dicPending))
            {
                if (pPending.Value.Key != bUser)
                {
                    continue;
                }
                string strPath = FileOf(strFolder, pPending.Key);
                if (File.Exists(strPath) && !overwrite)
                {
                    throw EngineError.Fail(EngineError.ALREADY_EXISTS);
                }
                FileWork(delegate { File.WriteAllText(strPath, pPending.Value.Value, new UTF8Encoding(false)); }, EngineError.SAVED);
                if (bUser)
                {
                    ChangeIndex(strFolder, null, pPending.Key);
                }
                m_dicPending.Remove(pPending.Key);
            }
        }

        public void GetReference(string catalogKey, out ImportedDevice device)
        {
            bool bUser;
            string strText = Locate(catalogKey, out bUser);
            device = new ImportedDevice(new DeviceState(DeviceDescription.Parse(catalogKey, strText), catalogKey, 0));
        }

        /// <summary>
        /// The keys of the catalog (or both): its .xds files, the keys of the user index (a ghost
        /// among them fails in GetReference) and the devices not saved yet.
        /// </summary>
        public void GetReferenceList(CatalogKind kind, out string[] keys)
        {
            SortedDictionary<string, string> dicKeys = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (bool bUser in new bool[] { false, true })
            {
                if (((int)kind & (bUser ? (int)CatalogKind.ckUser : (int)CatalogKind.ckCore)) == 0)
                {
                    continue;
                }
                string strFolder = NeedFolder(bUser);
                foreach (string strFile in Directory.GetFiles(strFolder, "*" + XDS_EXT))
                {
                    string strKey = Path.GetFileNameWithoutExtension(strFile);
                    dicKeys[strKey] = strKey;
                }
                if (bUser)
                {
                    foreach (string strKey in ReadIndex(strFolder))
                    {
                        dicKeys[strKey] = strKey;
                    }
                }
                foreach (KeyValuePair<string, KeyValuePair<bool, string>> pPending in m_dicPending)
                {
                    if (pPending.Value.Key == bUser)
                    {
                        dicKeys[pPending.Key] = pPending.Key;
                    }
                }
            }
            keys = new List<string>(dicKeys.Values).ToArray();
        }

        public void DeleteReference(string catalogKey)
        {
            if (m_dicPending.Remove(catalogKey))
            {
                return;
            }
            foreach (bool bUser in new bool[] { true, false })
            {
                string strFolder = BaseFolder(bUser);
                if (string.IsNullOrEmpty(strFolder) || !Directory.Exists(strFolder))
                {
                    continue;
                }
                string strPath = FileOf(strFolder, catalogKey);
                bool bIndexed = bUser && IndexHolds(strFolder, catalogKey);
                if (File.Exists(strPath) || bIndexed)
                {
                    NeedWritableFolder(bUser);
                    FileWork(delegate
                    {
                        if (File.Exists(strPath))
                        {
                            File.SetAttributes(strPath, FileAttributes.Normal);
                            File.Delete(strPath);
                        }
                    }, EngineError.ACCESS_DENIED);
                    if (bIndexed)
                    {
                        ChangeIndex(strFolder, catalogKey, null);
                    }
                    return;
                }
            }
            throw EngineError.Fail(EngineError.REF_NOTFOUND);
        }

        public void RenameReference(string catalogKey, string newKey)
        {
            bool bUser;
            string strText = LocateForNewKey(catalogKey, newKey, out bUser);
            if (m_dicPending.Remove(catalogKey))
            {
                m_dicPending[newKey] = new KeyValuePair<bool, string>(bUser, strText);
                return;
            }
            string strFolder = NeedWritableFolder(bUser);
            FileWork(delegate { File.Move(FileOf(strFolder, catalogKey), FileOf(strFolder, newKey)); }, EngineError.ACCESS_DENIED);
            if (bUser)
            {
                ChangeIndex(strFolder, catalogKey, newKey);
            }
        }

        /// <summary>Copies a device under a new key into the catalog it lies in.</summary>
        public void CloneReference(string catalogKey, string newKey, out ImportedDevice device)
        {
            bool bUser;
            string strText = LocateForNewKey(catalogKey, newKey, out bUser);
            string strFolder = NeedWritableFolder(bUser);
            FileWork(delegate { File.WriteAllText(FileOf(strFolder, newKey), strText, new UTF8Encoding(false)); }, EngineError.SAVED);
            if (bUser)
            {
                ChangeIndex(strFolder, null, newKey);
            }
            device = new ImportedDevice(new DeviceState(DeviceDescription.Parse(newKey, strText), newKey, 0));
        }

        /// <summary>Writes the EDS text of the device to the file.</summary>
        public void ExportEDS(string catalogKey, string path)
        {
            bool bUser;
            string strText = Locate(catalogKey, out bUser);
            FileWork(delegate { File.WriteAllText(path, strText, new UTF8Encoding(false)); }, EngineError.ACCESS_DENIED);
        }

        /// <summary>Appends a device of the user catalog to the export stream file (created when missing).</summary>
        public void ExportUserReference(string catalogKey, string dirpath, string filename)
        {
            bool bUser;
            string strText = Locate(catalogKey, out bUser);
            if (!bUser)
            {
                throw EngineError.Fail(EngineError.REF_NOTFOUND);
            }
            string strPath = Path.Combine(dirpath, filename);
            byte[] aryText = new UTF8Encoding(false).GetBytes(strText);
            FileWork(delegate
            {
                bool bNew = !File.Exists(strPath);
                using (FileStream pStream = new FileStream(strPath, FileMode.Append, FileAccess.Write))
                {
                    byte[] aryHead = Encoding.UTF8.GetBytes((bNew ? EXPORT_HEADER + "\r\n" : "") + "DEVICE " + aryText.Length + " " + catalogKey + "\r\n");
                    pStream.Write(aryHead, 0, aryHead.Length);
                    pStream.Write(aryText, 0, aryText.Length);
                    pStream.Write(new byte[] { 13, 10 }, 0, 2);
                }
            }, EngineError.ACCESS_DENIED);
        }

        /// <summary>
        /// Writes a device of an export stream file (every device for an empty key) into the user
        /// catalog, replacing one of the same key.
        /// </summary>
        public void ImportUserReference(string catalogKey, string dirpath, string filename)
        {
            string strPath = Path.Combine(dirpath, filename);
            if (!File.Exists(strPath))
            {
                throw EngineError.Fail(EngineError.FILE_NOT_FOUND);
            }
            string strFolder = NeedWritableFolder(true);
            bool bFound = false;
            foreach (KeyValuePair<string, string> pDevice in ReadExport(File.ReadAllBytes(strPath)))
            {
                if (!string.IsNullOrEmpty(catalogKey) && !string.Equals(pDevice.Key, catalogKey, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                DeviceDescription.Parse(pDevice.Key, pDevice.Value);
                string strFile = FileOf(strFolder, pDevice.Key);
                FileWork(delegate
                {
                    if (File.Exists(strFile))
                    {
                        File.SetAttributes(strFile, FileAttributes.Normal);
                    }
                    File.WriteAllText(strFile, pDevice.Value, new UTF8Encoding(false));
                }, EngineError.SAVED);
                ChangeIndex(strFolder, null, pDevice.Key);
                bFound = true;
            }
            if (!bFound && !string.IsNullOrEmpty(catalogKey))
            {
                throw EngineError.Fail(EngineError.REF_NOTFOUND);
            }
        }

        /// <summary>The devices of an export stream as key and EDS text; a damaged stream raises STG_E_OLDFORMAT.</summary>
        private static List<KeyValuePair<string, string>> ReadExport(byte[] aryData)
        {
            List<KeyValuePair<string, string>> lstDevices = new List<KeyValuePair<string, string>>();
            int iPos = 0;
            if (ReadLine(aryData, ref iPos) != EXPORT_HEADER)
            {
                throw EngineError.Fail(EngineError.OLD_FORMAT);
            }
            while (iPos < aryData.Length)
            {
                string[] aryHead = (ReadLine(aryData, ref iPos) ?? "").Split(new char[] { ' ' }, 3);
                int iLength;
                if (aryHead.Length != 3 || aryHead[0] != "DEVICE" || !int.TryParse(aryHead[1], out iLength)
                    || iLength < 0 || iPos + iLength + 2 > aryData.Length)
                {
                    throw EngineError.Fail(EngineError.OLD_FORMAT);
                }
                lstDevices.Add(new KeyValuePair<string, string>(aryHead[2], Encoding.UTF8.GetString(aryData, iPos, iLength)));
                iPos += iLength + 2;
            }
            return lstDevices;
        }

        private static string ReadLine(byte[] aryData, ref int iPos)
        {
            for (int i = iPos; i + 1 < aryData.Length; i++)
            {
                if (aryData[i] == 13 && aryData[i + 1] == 10)
                {
                    string strLine = Encoding.UTF8.GetString(aryData, iPos, i - iPos);
                    iPos = i + 2;
                    return strLine;
                }
            }
            return null;
        }

        public void GetCatalogBasefolder(CatalogKind kind, out string folder)
        {
            folder = BaseFolder(IsUser(kind));
        }

        /// <summary>
        /// Sets the base folder of the core or the user catalog for the whole process; ckReadOnly in
        /// the kind refuses changes to that catalog.
        /// </summary>
        public void SetCatalogBasefolder(CatalogKind kind, string folder)
        {
            bool bReadOnly = ((int)kind & (int)CatalogKind.ckReadOnly) != 0;
            lock (s_pLock)
            {
                if (IsUser(kind))
                {
                    s_strUserFolder = folder ?? "";
                    s_bUserReadOnly = bReadOnly;
                }
                else
                {
                    s_strCoreFolder = folder ?? "";
                    s_bCoreReadOnly = bReadOnly;
                }
            }
        }
    }
}
