/*
 * Coordinates a core device catalog and a user catalog for one project, deciding which catalog
 * keys may be added, renamed, cloned, deleted, exported or imported. Load must run first: it opens
 * both catalogs once, treats every core device key as forbidden for the user catalog, and removes
 * user devices that clash with those keys. On every call it also rebuilds, from the project's
 * nodes, the keys in use and the keys held by empty nodes. Later edits check these lists in a
 * fixed order, pass the work on to the user catalog, and record each new key so the recovery check
 * can tell whether the project needs repair. With core catalog editing switched on, the user
 * catalog is replaced by the core one and no key is forbidden.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Belrilor.BrickInterop.CanOpen;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Misc;

namespace norlatia.CatalogManager
{
    public class CatalogManagerMain : CatalogManagerStrategy
    {
        /// <summary>
        /// An import can report both flags at once, e.g. NoIcon | NameDifferent gives 3, while OK
        /// (0) means neither.
        /// </summary>
        [Flags]
        public enum ImportState : int
        {
            OK = 0,
            NoIcon = 1,
            NameDifferent = 2,
        }

        public enum ResultCode : int
        {
            ForbiddenKey = 0,
            InUse = 1,
            KeyExists = 2,
            EDSError = 3,
            ZeroLength = 4,
            Disappeard = 5,
            CleanXDS = 6,
            OK = 7,
            Unknown = 8,
            NotWritable = 9,
        }

        /// <summary>
        /// Write-only; it hands the handler to whichever catalog serves as the user catalog, so it
        /// can only be set after Load has created that catalog. In core-edit mode the core catalog
        /// receives it.
        /// </summary>
        public EventHandler<ProgressEventArgs> _evtAddDeviceProgress { set { m_pUserCatalog.m_evtHook = value; } }

        /// <summary>
        /// After Load in normal mode this is the core catalog's own device list, not a copy; user
        /// devices may not take any of these keys, matched ignoring case. It stays empty in
        /// core-edit mode.
        /// </summary>
        private List<CatalogDevice> m_lstForbiddenKeys = new List<CatalogDevice>();

        /// <summary>
        /// Maps the catalog keys of non-empty project nodes to their catalog devices, leaving out
        /// core keys and keys also held by an empty node; rebuilt on each Load. Lookups here are
        /// exact and case-sensitive.
        /// </summary>
        private Dictionary<String, CatalogDevice> m_lstUsedKeys = new Dictionary<String, CatalogDevice>();
        /// <summary>
        /// Keys of the project's EmptyNode children; the first node is kept for each key.
        /// </summary>
        private Dictionary<String, EmptyNode> m_dicEmptyKeys = new Dictionary<String, EmptyNode>();

        /// <summary>
        /// Device list of the catalog that accepts edits: the user catalog's list, or the core
        /// catalog's list in core-edit mode.
        /// </summary>
        private List<CatalogDevice> m_lstRegisteredDevices = new List<CatalogDevice>();

        private ProjectWrapper m_pProject = null;

        /// <summary>
        /// Reused buffer that the _lstAvailableDevices getter refills.
        /// </summary>
        private List<CatalogDevice> m_lstAvailableDevices = new List<CatalogDevice>();
        /// <summary>
        /// Core devices without the master; filled only outside core-edit mode.
        /// </summary>
        private List<CatalogDevice> m_lstCoreDevices = new List<CatalogDevice>();

        private DeviceCatalog m_pCoreCatalog = null;
        private DeviceCatalog m_pUserCatalog = null;

        /// <summary>
        /// Core device whose key equals the configured master name; it is kept out of
        /// m_lstCoreDevices and returned by GetDevice for that name.
        /// </summary>
        private CatalogDevice m_pMaster = null;

        private bool m_bForce = false;
        private bool m_bLoaded = false;

        /// <summary>
        /// Devices added, renamed, cloned or imported since the last Load, by key; DeleteDevice
        /// drops them again.
        /// </summary>
        private Dictionary<String, CatalogDevice> m_dicAddedKeys = new Dictionary<String, CatalogDevice>();

        /// <summary>
        /// Checks whether the project has contents different from the available devices.
        /// If that is the case, the project needs to be recovered. 
        /// </summary>
        public bool _bProjectRecoverNeeded
        {
            // Needs Load to have set the project. It first collects the distinct keys of non-empty
            // nodes and strikes out each key an available device has; the dictionary matches keys
            // exactly, unlike the case-ignoring KeyComparer. Any key left over means a node refers
            // to a device neither catalog offers. Example: nodes "A" and "B" with only "A"
            // available leaves "B", so the result is true.
            get
            {
                Dictionary<String, Object> dicDevices = new Dictionary<String, Object>();

                foreach (NodeWrapper pChild in m_pProject._lstChildren)
                {
                    if (!(pChild is EmptyNode))
                    {
                        if (!dicDevices.ContainsKey(pChild._str_EDS_Key))
                        {
                            dicDevices.Add(pChild._str_EDS_Key, null);
                        }
                    }
                }

                foreach (CatalogDevice pDevice in _lstAvailableDevices)
                {
                    dicDevices.Remove(pDevice.bstrDeviceCatalogKey);
                }

                if (dicDevices.Count != 0)
                {
                    return true;
                }

                // When every node key is covered, a key added in this session that also belongs to
                // an empty node still requires recovery.
                foreach (String strKey in m_dicAddedKeys.Keys)
                {
                    if (m_dicEmptyKeys.ContainsKey(strKey))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

       
        #region Properties

        public ProjectWrapper _pProject { get { return m_pProject; } }
        public Dictionary<String, CatalogDevice> _lstUsedKeys { get { return m_lstUsedKeys; } }

        public List<CatalogDevice> _lstAvailableDevices 
        { 
            // Rebuilt on every read as user devices followed by core devices, master excluded; the
            // same list object is returned each time, so earlier callers see the refill.
            get 
            {
                m_lstAvailableDevices.Clear();

                m_lstAvailableDevices.AddRange(_lstUserDevices);
                m_lstAvailableDevices.AddRange(m_lstCoreDevices);

                return m_lstAvailableDevices;
            }
        }

        public List<CatalogDevice> _lstUserDevices { get { return m_pUserCatalog._lstDevices; } }
        public List<CatalogDevice> _lstCoreDevices { get { return m_lstCoreDevices; } }

        public String _strUserCatalogPath { get { return m_pUserCatalog._strCatalogPath; } }

        public bool _bForce { get { return m_bForce; } set { m_bForce = value; } }
        #endregion

        #region Device Checks
        /// <summary>
        /// For each forbidden key, adds the first registered device that matches it ignoring case;
        /// a second registered device with the same key is not reported.
        /// </summary>
        private List<CatalogDevice> CheckForbiddenKeys(List<CatalogDevice> lstForbiddenKeys,
                                                       List<CatalogDevice> lstRegisteredDevices)
        {
            List<CatalogDevice> lstWrongDevices = new List<CatalogDevice>();

            foreach (CatalogDevice pDevice in lstForbiddenKeys)
            {
                KeyComparer pComparer = new KeyComparer(pDevice.bstrDeviceCatalogKey);

                if (lstRegisteredDevices.Exists(pComparer.Compare))
                {
                    lstWrongDevices.Add(lstRegisteredDevices.Find(pComparer.Compare));
                }
            }

            return lstWrongDevices;
        }

        public bool IfForbidden(CatalogDevice pDeviceToTest)
        {
            // Matches ignoring case against the core device list.
            KeyComparer pComparer = new KeyComparer(pDeviceToTest.bstrDeviceCatalogKey);
            return (m_lstForbiddenKeys.Exists(pComparer.Compare));
        }

        public bool IfUsed(CatalogDevice pDeviceToTest)
        {
            // Exact key lookup, unlike IfForbidden.
            return (m_lstUsedKeys.ContainsKey(pDeviceToTest.bstrDeviceCatalogKey));
        }

        #endregion

        public CatalogDevice GetDevice(String strKey)
        {
            // The master name is compared by exact string equality and answered from m_pMaster,
            // which is null before Load or when the core catalog has no such device. Other keys
            // are searched ignoring case, first in the core catalog and then in the user catalog;
            // null if neither has them.
            if (strKey == NORLATIAConfig.p_MasterName)
            {
                return m_pMaster;
            }

            KeyComparer pComparer = new KeyComparer(strKey);

            CatalogDevice pRes = m_pCoreCatalog._lstDevices.Find(pComparer.Compare);

            if (pRes == null)
            {
                pRes = m_pUserCatalog._lstDevices.Find(pComparer.Compare);
            }

            return pRes;
        }

        /// <summary>
        /// Catalogs are opened only on the first call. Every call resets the used and added keys,
        /// binds the given project and rebuilds the key lists through FillUserKeyList. lstErrors is
        /// never null on return, and on later calls it is a new empty list.
        /// </summary>
        public void Load(out List<CatalogMinorErrorInfo> lstErrors, ProjectWrapper pProject)
        {
            bool bCoreCatalogEdit = NORLATIAConfig._bCoreCatalogEdit;

            m_lstUsedKeys.Clear();
            m_dicAddedKeys.Clear();
            m_pProject = pProject;

            if (!m_bLoaded)
            {
                String strCatalogCore = NORLATIAConfig._strSourceCatalogCore;
                String strCatalogUser = NORLATIAConfig._strSourceCatalogUser;
                lstErrors = null;

                IconCatalog pIconCatalog = new IconCatalog(strCatalogCore);

                m_pCoreCatalog = new DeviceCatalog(pIconCatalog);

                pIconCatalog = new IconCatalog(strCatalogUser);

                m_pUserCatalog = new DeviceCatalog(pIconCatalog);

                // An empty configured path leaves that catalog unopened.
                if (strCatalogCore.Length != 0)
                {
                    if (!bCoreCatalogEdit)
                    {
                        // When core editing is off, the core catalog is opened read-only as
                        // well as Core.
                        m_pCoreCatalog.Open(strCatalogCore, CatalogKind.ckCore | CatalogKind.ckReadOnly, out lstErrors);
                    }
                    else
                    {
                        m_pCoreCatalog.Open(strCatalogCore, CatalogKind.ckCore, out lstErrors);
                    }
                }

                // In core-edit mode the user catalog is not opened, because further down it is
                // replaced by the core catalog.
                if (!bCoreCatalogEdit && strCatalogUser.Length != 0)
                {
                    m_pUserCatalog.Open(strCatalogUser, CatalogKind.ckUser, out lstErrors);
                }

                // When no catalog was opened or Open gave back no list, callers receive an empty
                // list instead of null.
                if (lstErrors == null)
                {
                    lstErrors = new List<CatalogMinorErrorInfo>();
                }

                if (!bCoreCatalogEdit)
                {
                    // These assignments share the catalogs' own lists, so later changes inside the
                    // catalogs show up in the checks without another Load.
                    m_lstForbiddenKeys = m_pCoreCatalog._lstDevices;
                    m_lstRegisteredDevices = m_pUserCatalog._lstDevices;

                    m_lstCoreDevices.AddRange(m_pCoreCatalog._lstDevices);

                    // A user device whose key a core device already uses is deleted from the user
                    // catalog while loading, so that key is then held only by the core catalog.
                    List<CatalogDevice> lstUserDevicesWithCoreKeys = CheckForbiddenKeys(m_lstForbiddenKeys, m_lstRegisteredDevices);

                    foreach (CatalogDevice pDevice in lstUserDevicesWithCoreKeys)
                    {
                        m_pUserCatalog.DeleteDevice(pDevice);
                    }
                }
                else
                {
                    // Core-edit mode: every edit goes to the core catalog, and m_lstForbiddenKeys
                    // keeps its initial empty list, so nothing is forbidden.
                    m_lstRegisteredDevices = m_pCoreCatalog._lstDevices;
                    m_pUserCatalog = m_pCoreCatalog;
                }

                // The master is taken out of m_lstCoreDevices only; it stays in the core catalog's
                // list, so forbidden-key checks still cover its key.
                KeyComparer pMasterComparer = new KeyComparer(NORLATIAConfig.p_MasterName);
                m_pMaster = m_pCoreCatalog._lstDevices.Find(pMasterComparer.Compare);

                if (m_pMaster != null)
                {
                    m_lstCoreDevices.Remove(m_pMaster);
                }

                m_lstAvailableDevices.AddRange(m_pUserCatalog._lstDevices);
                m_lstAvailableDevices.AddRange(m_pCoreCatalog._lstDevices);

                m_bLoaded = true;
            }
            else
            {
                lstErrors = new List<CatalogMinorErrorInfo>();
            }

            // Runs on every Load, including when the catalogs are already open, because the
            // project may differ.
            FillUserKeyList();
        }

        /// <summary>
        /// Relies on Load having cleared m_lstUsedKeys; it clears only the empty-key set itself.
        /// Example: nodes device "X", empty "X" and device "Y" give empty keys {"X"} and used keys
        /// {"Y"}, since keys held by empty nodes are removed at the end.
        /// </summary>
        private void FillUserKeyList()
        {
            m_dicEmptyKeys.Clear();

            foreach (NodeWrapper pChild in m_pProject._lstChildren)
            {
                if (pChild is EmptyNode)
                {
                    if (!m_dicEmptyKeys.ContainsKey(pChild._str_EDS_Key))
                    {
                        m_dicEmptyKeys.Add(pChild._str_EDS_Key, (EmptyNode)pChild);
                    }
                }
                else
                {
                    KeyComparer pComparer = new KeyComparer(pChild._str_EDS_Key);

                    // Core keys are not entered as used.
                    if (!m_lstForbiddenKeys.Exists(pComparer.Compare))
                    {
                        if (!m_lstUsedKeys.ContainsKey(pChild._str_EDS_Key))
                        {
                            m_lstUsedKeys.Add(pChild._str_EDS_Key, pChild._pCatalogDevice);
                        }
                    }
                }
            }

            foreach (String key in m_dicEmptyKeys.Keys)
            {
                m_lstUsedKeys.Remove(key);
            }
        }

        public bool SetIcon(String strPath, CatalogDevice pDevice)
        {
            return m_pUserCatalog.SetIcon(strPath, pDevice);
        }

        public bool HasIcon(CatalogDevice pDevice)
        {
            return m_pUserCatalog.HasIcon(pDevice);
        }

        #region Device Functions
        /// <summary>
        /// The key is the file name without extension, e.g. Drive.eds gives Drive, and it stays the
        /// same through the retry. At most one retry runs: when the catalog rejects the file with
        /// errors that can be corrected, each error edits an ini view of the file, the result is
        /// written to a temporary path, and the loop tries again with that path. The out values are
        /// reset at the top of each pass, so every return leaves them assigned.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public ResultCode AddDevice(String strPath,                            // IN
                                      out CatalogDevice pDevice,                 // OUT
                                      out ImportState pState,                    // OUT
                                      out ErrorInfoCoBricks pCoBrickErrors)  // OUT
        {
            // Add key for EDS
            String strKey = Path.GetFileNameWithoutExtension(strPath);
            String strFirstPath = strPath;
            Boolean bRetry = false;

            ErrorInfoCoBricks pRetriedErrors = null;

            IniFile iniFile = null;

            try
            {
                while (true)
                {
                    KeyComparer pComparer = new KeyComparer(strKey);

                    pDevice = null;
                    pCoBrickErrors = null;
                    pState = ImportState.OK;

                    // The key checks come before the user catalog is called, so a forbidden or
                    // registered key fails without touching the file.
                    if (m_lstForbiddenKeys.Exists(pComparer.Compare))
                    {
                        return ResultCode.ForbiddenKey;
                    }

                    if (m_lstRegisteredDevices.Exists(pComparer.Compare))
                    {
                        return ResultCode.KeyExists;
                    }
                
                    try
                    {
                        pDevice = m_pUserCatalog.AddDevice(strPath, strKey, out pCoBrickErrors);
                        // On the retried pass, the new error set is told which errors of the first
                        // pass were corrected.
                        if (pRetriedErrors != null)
                        {
                            pCoBrickErrors.AutoCorrected(pRetriedErrors);
                        }
                    }
                    catch (CatalogException eE)
                    {
                        // Only CatalogException is mapped here; codes without a case become
                        // Unknown.
                        switch (eE._eErrno)
                        {
                            case CatalogException.Code.CleanErrorXDS:
                                return ResultCode.CleanXDS;
                            case CatalogException.Code.FileMissing:
                                return ResultCode.Disappeard;
                            case CatalogException.Code.KeyExists:
                                return ResultCode.KeyExists;
                            case CatalogException.Code.ZeroLength:
                                return ResultCode.ZeroLength;
                            default:
                                return ResultCode.Unknown;
                        }
                    }

                    if (pDevice == null)
                    {
                        // A second failure, or errors that cannot be corrected, ends with
                        // EDSError.
                        if (!bRetry && pCoBrickErrors.CanBeCorrected())
                        {
                            iniFile = new IniFile(strPath);
                            iniFile.Open();
                            bRetry = true;

                            foreach (ErrorInfoCoBrick pErrorInfo in pCoBrickErrors)
                            {
                                pErrorInfo.EDSClean(iniFile);
                            }

                            String strTempPath;

                            // The cleaned content goes to the path that Execute returns; the ini
                            // file stays open until the finally block closes it.
                            iniFile.Execute(out strTempPath);
                            strPath = strTempPath;

                            pRetriedErrors = pCoBrickErrors;
                            continue;
                        }
                        else
                        {
                            return ResultCode.EDSError;
                        }
                    }
                    else
                    {
                        // The file name of the path the caller gave, not the temporary one, is
                        // compared with the device's file name ignoring case; e.g. drive.EDS
                        // against Drive.eds does not set NameDifferent.
                        String strLastPart = Path.GetFileName(strFirstPath);
                        if (!strLastPart.Equals(pDevice.bstrFileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            pState = pState | ImportState.NameDifferent;
                        }

                        if (!m_pUserCatalog.HasIcon(pDevice))
                        {
                            pState = pState | ImportState.NoIcon;
                        }

                        // Dictionary.Add throws if this key already has an entry from this
                        // session.
                        m_dicAddedKeys.Add(pDevice.bstrDeviceCatalogKey, pDevice);

                        return ResultCode.OK;
                    }
                }
            }
            finally
            {
                // Closes the ini file on every exit, including the early returns inside the loop,
                // whenever a retry created it.
                if (iniFile != null)
                {
                    iniFile.Close();
                }
            }
        }

        /// <summary>
        /// Delete a device from the user catalog.
        /// </summary>
        /// <param name="pDevice">Device to delete.</param>
        /// <param name="bForce">If true, no validity tests are made.</param>
        public ResultCode DeleteDevice(CatalogDevice pDevice, bool bForce)
        {
            // Forbidden is tested before in-use, so a core key reports ForbiddenKey even when the
            // project uses it.
            if (!bForce)
            {
                KeyComparer pComparer = new KeyComparer(pDevice.bstrDeviceCatalogKey);

                if (m_lstForbiddenKeys.Exists(pComparer.Compare))
                {
                    return ResultCode.ForbiddenKey;
                }

                if (m_lstUsedKeys.ContainsKey(pDevice.bstrDeviceCatalogKey))
                {
                    return ResultCode.InUse;
                }
            }

            m_pUserCatalog.DeleteDevice(pDevice);

            // Removing a key that was not added in this session does nothing.
            m_dicAddedKeys.Remove(pDevice.bstrDeviceCatalogKey);

            return ResultCode.OK;
        }

        /// <summary>
        /// Rename a device in the user catalog.
        /// </summary>
        /// <param name="pDevice">Device to rename</param>
        /// <param name="strNewKey">Name to set</param>
        /// <param name="bForce">If true, no validity tests are made.</param>
        public ResultCode RenameDevice(CatalogDevice pDevice, String strNewKey, bool bForce)
        {
            // Captured before the catalog renames the device, so the entry under the old key can
            // be dropped afterwards.
            String strOldName = pDevice.bstrDeviceCatalogKey;

            if (!bForce)
            {
                KeyComparer pCompareNewName = new KeyComparer(strNewKey);

                if (m_lstForbiddenKeys.Exists(pCompareNewName.Compare))
                {
                    return ResultCode.ForbiddenKey;
                }

                if (m_lstUsedKeys.ContainsKey(strNewKey))
                {
                    return ResultCode.InUse;
                }

                // If the registered list holds this device itself, a new key that differs from its
                // current key only in case yields KeyExists unless forced.
                if (m_lstRegisteredDevices.Exists(pCompareNewName.Compare))
                {
                    return ResultCode.KeyExists;
                }
            }

            m_pUserCatalog.RenameDevce(pDevice, strNewKey);
            // The renamed device is recorded as added even if it was not added in this session; if
            // the new key already has an entry, Add throws.
            m_dicAddedKeys.Remove(strOldName);
            m_dicAddedKeys.Add(strNewKey, pDevice);

            return ResultCode.OK;
        }

        /// <summary>
        /// Clone device in the user catalog.
        /// </summary>
        /// <param name="pDevice">Device to clone</param>
        /// <param name="strNewKey">Name to set</param>
        /// <param name="pClonedDevice">New device that has been created.</param>
        public ResultCode CloneDevice(CatalogDevice pDevice, String strNewKey, out CatalogDevice pClonedDevice)
        {
            // Unlike rename, cloning does not check whether the new key is in use.
            KeyComparer pCompareNewName = new KeyComparer(strNewKey);

            pClonedDevice = null;

            if (m_lstForbiddenKeys.Exists(pCompareNewName.Compare))
            {
                return ResultCode.ForbiddenKey;
            }

            if (m_lstRegisteredDevices.Exists(pCompareNewName.Compare))
            {
                return ResultCode.KeyExists;
            }

            pClonedDevice = m_pUserCatalog.CloneDevice(pDevice, strNewKey);
            // Recorded under the requested key; Add throws if that key already has an entry from
            // this session.
            m_dicAddedKeys.Add(strNewKey, pClonedDevice);

            return ResultCode.OK;
        }

        /// <summary>
        /// Export a device from the user catalog.
        /// </summary>
        /// <param name="pDevice">Device to export</param>
        /// <param name="strPath">Target path</param>
        public ResultCode ExportDevice(CatalogDevice pDevice, String strPath)
        {
            try
            {
                // Only CatalogException is translated; any other exception reaches the caller.
                m_pUserCatalog.ExportDevice(pDevice, strPath);
            }
            catch (CatalogException eE)
            {
                switch (eE._eErrno)
                {
                    case CatalogException.Code.NotWritable:
                        return ResultCode.NotWritable;
                    default:
                        return ResultCode.Unknown;

                }
            }

            return ResultCode.OK;
        }

        /// <summary>
        /// Exports the given devices of the catalog
        /// </summary>
        /// <param name="lstDevices">Devices to export.</param>
        public ResultCode ExportCatalog(String strOutputPath, 
                                        List<CatalogDevice> lstDevices,
                                        out List<CatalogMinorErrorInfo> lstErrors)
        {
            try
            {
                m_pUserCatalog.ExportCatalog(strOutputPath, lstDevices, out lstErrors);
            }
            catch (CatalogException eE)
            {
                // Errors are reported as null whenever the export throws a CatalogException.
                lstErrors = null;
                switch (eE._eErrno)
                {
                    case CatalogException.Code.NotWritable:
                        return ResultCode.NotWritable;
                    default:
                        return ResultCode.Unknown;

                }
            }

            return ResultCode.OK;
        }

        /// <summary>
        /// Exports the whole catalog
        /// </summary>
        /// <param name="bAllDevices">If true, all devices will be export. Otherwise only used one.</param>
        public ResultCode ExportCatalog(String strOutputPath,
                                       bool bAllDevices,
                                       out List<CatalogMinorErrorInfo> lstErrors)
        {
            try
            {
                // All devices means the registered list, which is the user catalog's list or the
                // core catalog's list in core-edit mode; otherwise only the devices the project
                // uses, whose keys exclude core keys.
                if (bAllDevices)
                {
                    m_pUserCatalog.ExportCatalog(strOutputPath, m_lstRegisteredDevices, out lstErrors);
                }
                else
                {
                    m_pUserCatalog.ExportCatalog(strOutputPath, new List<CatalogDevice>(m_lstUsedKeys.Values), out lstErrors);
                }
            }
            catch (CatalogException eE)
            {
                lstErrors = null;
                switch (eE._eErrno)
                {
                    case CatalogException.Code.NotWritable:
                        return ResultCode.NotWritable;
                    default:
                        return ResultCode.Unknown;

                }
            }

            return ResultCode.OK;
        }

        #endregion

        public enum DeviceState : int
        {
            Unregistered = 0,
            ReadOnly = 1,
            Existing = 2,
            InUse = 3
        }

        /// <summary>
        /// The checks run in a fixed order, so a core key reports ReadOnly even when the project
        /// uses it, and a used key reports InUse before Existing.
        /// </summary>
        public DeviceState LookUpStateOfDevice(CatalogDevice pDevice)
        {

            KeyComparer pComparer = new KeyComparer(pDevice.bstrDeviceCatalogKey);

            if (m_lstForbiddenKeys.Exists(pComparer.Compare))
            {
                return DeviceState.ReadOnly;
            }

            if (m_lstUsedKeys.ContainsKey(pDevice.bstrDeviceCatalogKey))
            {
                return DeviceState.InUse;
            }

            if (m_lstRegisteredDevices.Exists(pComparer.Compare))
            {
                return DeviceState.Existing;
            }

            return DeviceState.Unregistered;
        }

        public List<CatalogDevice> ImportCatalog(TempCatalog pTempCatalog,
                                                List<CatalogDevice> lstSelectedDevices,
                                                out List<CatalogMinorErrorInfo> lstErrors)
        {
            DeviceCompare pCompare = new DeviceCompare();

            // BinarySearch needs the list sorted with the same comparer; this reorders the user
            // catalog's list in place, which also changes the order seen through _lstUserDevices.
            m_pUserCatalog._lstDevices.Sort(pCompare);

            foreach (CatalogDevice pDevice in lstSelectedDevices)
            {
                int iIndex = m_pUserCatalog._lstDevices.BinarySearch(pDevice, pCompare);

                // A selected device whose key the user catalog already has replaces it: the old
                // device is deleted before the import.
                if (iIndex >= 0)
                {
                    m_pUserCatalog.DeleteDevice(m_pUserCatalog._lstDevices[iIndex]);
                }
            }

            List<CatalogDevice> lstResult = m_pUserCatalog.ImportCatalog(pTempCatalog, lstSelectedDevices, out lstErrors);

            // Existing entries are overwritten, so re-importing a key added earlier in the session
            // does not throw.
            foreach (CatalogDevice pDevice in lstResult)
            {
                if (m_dicAddedKeys.ContainsKey(pDevice.bstrDeviceCatalogKey))
                {
                    m_dicAddedKeys[pDevice.bstrDeviceCatalogKey] = pDevice;
                }
                else
                {
                    m_dicAddedKeys.Add(pDevice.bstrDeviceCatalogKey, pDevice);
                }
            }

            return lstResult;
        }

        public TempCatalog GetCatalog(String strPath, out List<CatalogMinorErrorInfo> lstErrors)
        {
            TempCatalog pCatalog = new TempCatalog();

            // lstErrors comes from Open in both cases; null is returned when Open reports failure.
            if (pCatalog.Open(strPath, out lstErrors))
            {
                return pCatalog;
            }
           
            return null;
        }
    }
}
