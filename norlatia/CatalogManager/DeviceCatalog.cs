/*
 * Keeps an in-memory list of catalog devices in step with a COM catalog server and an icon
 * catalog. Open records the catalog folder and kind, reloads the icon list and loads each server
 * reference as a CatalogDevice. It drops references whose files cannot be read, or that report
 * error modules. Every command gets a new server instance from _pCoBrickCatalogServer inside a
 * using block, so each one is disposed after a single operation. The command then updates
 * m_lstDevices and the icon registrations. Open has to run first, because every command builds
 * paths and server instances from the folder and kind it stores.
 */
namespace norlatia.CatalogManager
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    //Third-Party
    using Belrilor.BrickInterop.CanOpen;
    using norlatia.CoBrickWrappers.Misc;


    public class DeviceCatalog : CoBrickCatalogUser
    {
        /// <summary>
        /// COM error code that AddDeviceToCoBrick treats as a leftover reference: it deletes that
        /// reference and retries the add once.
        /// </summary>
        private const uint ERRNO_GHOST_XDS = 0x80030002;
        /// <summary>
        /// Extension of the per-device file kept in the catalog folder as "&lt;key&gt;.xds".
        /// </summary>
        private const string XDS_EXT = "xds";

        /// <summary>
        /// Reported as the path of the RetrieveImageList error when the icon reload in Open fails.
        /// </summary>
        protected string m_strMetaInfoDirecotry;
        /// <summary>
        /// Set by Open; passed to every server instance and to AddDevice, Save and
        /// GetReferenceList.
        /// </summary>
        protected CatalogKind m_eCataKind;
        protected IconCatalog m_pIconCatalog;
        /// <summary>
        /// Set by Open. Keys are combined with it to find XDS files, and its parent directory holds
        /// the temporary exchange file used by export and import.
        /// </summary>
        protected string m_strCatalogPath;
        /// <summary>
        /// Subscribed to the server's AddDeviceProgress event for the duration of
        /// AddDeviceToCoBrick.
        /// </summary>
        public EventHandler<ProgressEventArgs> m_evtHook;

        #region methods

        /// <summary>
        /// helps at precheck of XDD file to be added to an own catalog (e.g. user catalog)
        /// </summary>
        /// <param name="strPath">absolute physical path of the XDD to be tested for presence in this particular catalog</param>
        /// <param name="strKeyXDD">catalog key that the device is to get</param>
        private void AddDevicePreparation(string strPath, string strKeyXDD)
        {
            // Checks run in this order, and each failure throws a CatalogException: the source
            // file must exist and be non-empty, the key must not already be listed, and any XDS
            // file already at the key's path is removed.
            FileInfo fiXDD = new FileInfo(strPath);

            DeviceCompare pDevCompX = new DeviceCompare(strKeyXDD);
            // For example, catalog path C:\Cat and key "Dev1" give C:\Cat\Dev1.xds.
            string strPathXDS = Path.ChangeExtension(Path.Combine(m_strCatalogPath, strKeyXDD), XDS_EXT);
            FileInfo fiXDS = new FileInfo(strPathXDS);

            if (fiXDD.Exists == true)
            {
                if (fiXDD.Length == 0)
                {
                    throw new CatalogException(CatalogException.Code.ZeroLength);
                }
            }                
            else
            {
                throw new CatalogException(CatalogException.Code.FileMissing);
            }
            // DeviceCompare ignores case, so the key "dev1" collides with a listed "DEV1".
            if (m_lstDevices.Exists(pDevCompX.Search))
                throw new CatalogException(CatalogException.Code.KeyExists);

            if (fiXDS.Exists == true)
            {
                try
                {
                    // The read-only flag is cleared first because deleting a read-only file
                    // throws.
                    fiXDS.IsReadOnly = false;
                    fiXDS.Delete();
                }
                catch (Exception e)
                {
                    throw new CatalogException(CatalogException.Code.CleanErrorXDS, e);
                }
            }
        }

        /// <summary>
        /// Returns true when the server added and saved the device and its error list reports no
        /// error. Returns false after removing the reference again when errors are reported. Throws
        /// a CatalogException for any other COM failure. pCoBrickErrors stays null only when an
        /// exception is thrown.
        /// </summary>
        [DebuggerNonUserCode]
        private bool AddDeviceToCoBrick(string strPath, string strCatalogKey, out norlatia.CoBrickWrappers.Misc.ErrorInfoCoBricks pCoBrickErrors)
        {
            ErrorList pCoBrickErrorList = null;
            ImportedDevice pNewDevice = null;
            pCoBrickErrors = null;

            // The using block disposes this server instance, and with it the attached progress
            // handler, once the add is finished.
            using (CoBrickCatalogServer pCoBrickDevices = this._pCoBrickCatalogServer)
            {
                pCoBrickDevices.Instance.AddDeviceProgress += m_evtHook;
                // The loop runs at most twice, so the "continue" after a ghost-reference cleanup
                // retries the add once; any other COM error from AddDevice or Save is thrown.
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        pCoBrickDevices.Instance.AddDevice(strPath, strCatalogKey, this.m_eCataKind, out pNewDevice, out pCoBrickErrorList);
                        // Only the catalog key is kept; the imported device object is released at
                        // once.
                        pNewDevice.Dispose();
                        pNewDevice = null;

                        pCoBrickDevices.Instance.Save(this.m_eCataKind, false);
                        break;
                    }
                    catch (COMException e)
                    {
                        // Releases any device object left set when AddDevice or Save threw, before
                        // the error code is examined.
                        if (pNewDevice != null)
                        {
                            pNewDevice.Dispose();
                            pNewDevice = null;
                        }
                        
                        // Other COM errors, or a ghost reference on the retry, are thrown.
                        if ((uint)e.ErrorCode == ERRNO_GHOST_XDS && i == 0)
                        {
                            try
                            {
                                // Removing the stale reference lets the second pass add under the
                                // same key. A failure here is reported as CleanGhostEntry instead.
                                pCoBrickDevices.Instance.DeleteReference(strCatalogKey);
                            }
                            catch (COMException ex)
                            {
                                throw new CatalogException(CatalogException.Code.CleanGhostEntry,ex);
                            }
                        }
                        else
                        {
                            throw new CatalogException(CatalogException.Code.Unknown, e);
                        }
                        continue;
                        
                    }
                }

                // Wraps the error list from the successful AddDevice call together with the key;
                // its _bError flag decides the result.
                pCoBrickErrors = new norlatia.CoBrickWrappers.Misc.ErrorInfoCoBricks(pCoBrickErrorList, strCatalogKey);
                if (pCoBrickErrors._bError == true)
                {
                    try
                    {
                        // A device whose import reported errors is taken out of the server catalog
                        // again. Returning false leaves pCoBrickErrors for the caller to report.
                        pCoBrickDevices.Instance.DeleteReference(strCatalogKey);
                        return false;
                    }
                    catch (COMException e)
                    {
                        throw new CatalogException(CatalogException.Code.CleanErrorXDS, e);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// generates archive to be merged in a file via Archive-component.
        /// If provided list of candidates for export is empty, an empty main stream is returned.
        /// </summary>
        /// <param name="lstDevices">devices to be exported</param>
        /// <param name="lstErrors">errors of single devices during export</param>
        private System.IO.MemoryStream GenerateExportedCatalog(System.Collections.Generic.List<CatalogDevice> lstDevices, out List<CatalogMinorErrorInfo> lstErrors)
        {
            // The whole list is exported into one temporary file in the catalog's parent
            // directory; that file is read into memory and then deleted. Devices whose export
            // throws a COMException are recorded in lstErrors and skipped. For example, catalog
            // path C:\Data\CATAUSER gives the directory C:\Data.
            string strPath = Path.GetDirectoryName(m_strCatalogPath);
            // The name is the setting's default: Mono's Settings.Save writes each user setting
            // still at its default back empty, and an empty name would give the folder itself.
            string strTempCatalogName = (string)norlatia.Properties.Settings.Default.Properties["TempCatalogName"].DefaultValue;
            String strTempPath = Path.Combine(strPath, strTempCatalogName); //target of CoBrick export

            lstErrors = new List<CatalogMinorErrorInfo>();

            //candidate list is empty
            if (lstDevices.Count == 0)
            {
                // An empty list returns at once, without contacting the server or creating the
                // temporary file.
                return new MemoryStream();
            }

            //export all references in list   
            using (CoBrickCatalogServer pCBus = _pCoBrickCatalogServer)
            {
                foreach (CatalogDevice pDevice in lstDevices)
                {
                    try
                    {
                        // Every device is exported into the same directory and file name.
                        pCBus.Instance.ExportUserReference(pDevice.bstrDeviceCatalogKey,
                           dirpath: strPath,
                            filename: strTempCatalogName);
                    }
                    catch (COMException ex)
                    {
                        lstErrors.Add(new DeviceMinorErrorInfo(pDevice.bstrDeviceCatalogKey, ex, CatalogMinorErrorCode.ExportFailed));
                        continue;
                    }
                }
            }

                // When no export produced the file, ExportedFileMissing is thrown, even though the
                // per-device failures are already in lstErrors.
                if (File.Exists(strTempPath))
                {
                    try
                    {
                        BinaryReader pReader = new BinaryReader(File.OpenRead(strTempPath));
                        //binary reader has to be disposed, otherwise operating lock!
                        using (pReader)
                        {
                            // The whole file is copied into memory so that it can be deleted. The
                            // length is cast to int, so the file must stay below 2 GB.
                            return new MemoryStream(pReader.ReadBytes((int)pReader.BaseStream.Length));
                        }
                    }
                    finally
                    {
                        // The delete runs whether or not the read succeeded. By then the inner
                        // using block has closed the reader.
                        File.Delete(strTempPath);//avoid temporary
                    }
                }
                else
                {
                    throw new CatalogException(CatalogException.Code.ExportedFileMissing);
                }
        }



        /// <summary>
        /// Virtual, so a subclass can supply icons differently; the base class asks the icon
        /// catalog by key.
        /// </summary>
        protected virtual Icon LoadIcon(string strKey)
        {
            return m_pIconCatalog.LoadIcon(strKey);
        }

        /// <summary>
        /// Appends to m_lstDevices one device for each key the server lists for this kind. A key
        /// whose XDS creation time cannot be read is recorded as XDS_Inaccessible and skipped. A
        /// key whose device reports error module IDs is deleted from the server without any entry
        /// in lstErrors. A COMException while building the device deletes the reference and records
        /// CleanGhostEntry.
        /// </summary>
        protected void LoadDevices(out List<CatalogMinorErrorInfo> lstErrors)
        {
            lstErrors = new List<CatalogMinorErrorInfo>();
            using (CoBrickCatalogServer pCoBrick = this._pCoBrickCatalogServer)
            {
                string[] strList = new string[0];

                try
                {
                    // If this call fails, strList stays empty: no device is loaded and nothing is
                    // added to lstErrors.
                    pCoBrick.Instance.GetReferenceList(this.m_eCataKind, out strList);
                }
                
                catch(COMException)
                {
                }

                foreach (string strKey in strList)
                {
                    DateTime devDate;
                    //retrieve creation date of installed device
                    try
                    {
                        devDate = File.GetCreationTime(Path.ChangeExtension(Path.Combine(m_strCatalogPath, strKey),XDS_EXT));                        
                    }
                    catch (Exception ex)
                    {
                        lstErrors.Add(new DeviceMinorErrorInfo(strKey, ex, CatalogMinorErrorCode.XDS_Inaccessible));                        
                        continue;
                    }

                    try
                    {
                        ErrorInfoCoBricks pCBErr = new ErrorInfoCoBricks(strKey);
                        CatalogDevice pNewDevice = new CatalogDevice(this.LoadIcon(strKey), strKey, devDate, this, pCBErr);
                        // A device with error module IDs is removed from the server and never
                        // listed.
                        if (pNewDevice._lstErrorModuleIDs.Count != 0)
                        {
                            pCoBrick.Instance.DeleteReference(strKey);
                            continue;
                        }
                        this.m_lstDevices.Add(pNewDevice);
                    }
                    catch (COMException ex)
                    {
                        // If this delete throws as well, the exception leaves LoadDevices and the
                        // remaining keys are not loaded.
                        pCoBrick.Instance.DeleteReference(strKey);
                        lstErrors.Add(new DeviceMinorErrorInfo(strKey, ex, CatalogMinorErrorCode.CleanGhostEntry));                        
                    }
                }
            }
        }

        #endregion //methods


        #region properties

        /// <summary>
        /// Shared by every command. Keys in it are compared without regard to case through
        /// DeviceCompare.
        /// </summary>
        private List<CatalogDevice> m_lstDevices = new List<CatalogDevice>();

        public string _strCatalogPath
        {
            get { return m_strCatalogPath; }
        }

        /// <summary>
        /// Returns the list object itself, so changes a caller makes alter the catalog's own list.
        /// </summary>
        public List<CatalogDevice> _lstDevices
        {
            get { return m_lstDevices; }
        }

        /// <summary>
        /// generates new MTA instance with an automatically generated meta storage file
        /// </summary>
        public CoBrickCatalogServer _pCoBrickCatalogServer
        {
            // Each get constructs a new server for the current kind and path. Before Open has run,
            // the path is null and the kind has its default value.
            get { return new CoBrickCatalogServer(m_eCataKind, m_strCatalogPath); }
        }

        #endregion //properties

        
        #region Construction

        /// <summary>
        /// default construction
        /// </summary>
        protected DeviceCatalog()
        {
        }

        /// <summary>
        /// Only the icon catalog is stored here; the path and kind come later from Open.
        /// </summary>
        public DeviceCatalog(IconCatalog pIconCatalog)
        {
            m_pIconCatalog = pIconCatalog;
        }

        #endregion


        #region IO function

        /// <summary>
        /// A failed icon reload is recorded as an error rather than thrown, and the devices are
        /// still loaded. The load errors are appended after it.
        /// </summary>
        public virtual void Open(string strPath, CatalogKind eKind, out List<CatalogMinorErrorInfo> lstErrors)
        {
            lstErrors = new List<CatalogMinorErrorInfo>();
            m_strCatalogPath = strPath;
            m_eCataKind = eKind;
            List<CatalogMinorErrorInfo> lstLoadErrors;            
            try
            {
                m_pIconCatalog.ReloadImageList();
            }
            catch (Exception ex)
            {               
               lstErrors.Add(new SystemMinorErrorInfo(m_strMetaInfoDirecotry,ex,CatalogMinorErrorCode.RetrieveImageList));
            }
            LoadDevices(out lstLoadErrors);
            lstErrors.AddRange(lstLoadErrors);
        }

        #endregion //IO


        #region CatalogCmds

        public bool SetIcon(string strPath, CatalogDevice pDevice)
        {
            // When CreateIcon returns null, false is returned and neither the device nor the
            // registry changes.
            Icon pNewIcon = m_pIconCatalog.CreateIcon(strPath);
            if (pNewIcon == null)
                return false;

            pDevice.pIcon = pNewIcon;
            m_pIconCatalog.RegisterIcon(strPath, pDevice.bstrDeviceCatalogKey, pNewIcon);
            return true;
        }

        public bool HasIcon(CatalogDevice pDevice)
        {
            // Compares references with the shared DefaultIcon, so any other Icon object counts as
            // an own icon.
            return (pDevice.pIcon != IconCatalog.DefaultIcon);
        }

        /// <summary>
        /// Returns null when the server refuses the device, when its error list is non-empty, or
        /// when DetectErrorObjects reports bad objects. In the last two cases the device was
        /// already listed, so DeleteDevice removes it from the server, the list and the icon
        /// registry. The icon is registered under the key only on success.
        /// </summary>
        [DebuggerNonUserCode]
        public CatalogDevice AddDevice(string strPath, string strCatalogKey, out norlatia.CoBrickWrappers.Misc.ErrorInfoCoBricks pCoBrickErrors)
        {         
            AddDevicePreparation(strPath, strCatalogKey);

            if (AddDeviceToCoBrick(strPath, strCatalogKey, out pCoBrickErrors))
            {
                // The icon is looked up from the source file's path; a non-default icon is
                // registered only after every check has passed.
                Icon pIcon = m_pIconCatalog.SearchIcon(strPath);
                CatalogDevice pDevice = new CatalogDevice(pIcon, strCatalogKey, DateTime.Now, this, pCoBrickErrors);
                m_lstDevices.Add(pDevice);

                //error occurred during adding?
                if (pCoBrickErrors.GetErrors().Count != 0)
                {
                    DeleteDevice(pDevice);
                    return null;
                }

                //operation successful, but wrong PDO/SDO objects detected?
                if (pDevice.DetectErrorObjects(pCoBrickErrors) == true)
                {
                    DeleteDevice(pDevice);
                    return null;
                }

                if (pIcon != IconCatalog.DefaultIcon)
                    m_pIconCatalog.RegisterIcon(strPath, strCatalogKey, pIcon);
                return pDevice;
            }
            return null;
        }

        /// <summary>
        /// The server reference is renamed first, then the icon registration. A COMException from
        /// either step throws before the device's key is changed, so the device keeps its old key.
        /// </summary>
        public void RenameDevce(CatalogDevice pDevice, string strNewKey)
        {
            using (CoBrickCatalogServer pCoBrick = this._pCoBrickCatalogServer)
            {
                try
                {
                    string strOldKey = pDevice.bstrDeviceCatalogKey;
                    pCoBrick.Instance.RenameReference(strOldKey, strNewKey);
                    m_pIconCatalog.ReregisterIcon(strOldKey, strNewKey);
                }
                catch (COMException ex)
                {
                    throw new CatalogException(CatalogException.Code.Unknown, ex);
                }
                pDevice.bstrDeviceCatalogKey = strNewKey;
            }
        }

        /// <summary>
        /// Clones CatalogDevice object for GUI purposes and clones underlying XDS/CoBrick objects.
        /// </summary>
        /// <param name="pDevice">CatalogDevice being the source of the clone operation.</param>
        /// <param name="strNewKey">The new name the clone shall be registered with.</param>
        /// <returns>The cloned CatalogDevice object.</returns>
        public CatalogDevice CloneDevice(CatalogDevice pDevice, string strNewKey)
        {
            // Applies the same key checks as AddDevicePreparation, but there is no source file to
            // check. The new key must not be listed, and a stale XDS file at that key's path is
            // deleted.
            string strKeyNew = strNewKey;
            DeviceCompare devCompare = new DeviceCompare(strKeyNew);
            String strPathNewXDS = Path.ChangeExtension(Path.Combine(m_strCatalogPath, strKeyNew), XDS_EXT);
            FileInfo fiNewXDS = new FileInfo(strPathNewXDS);

            if (m_lstDevices.Exists(devCompare.Search))
                throw new CatalogException(CatalogException.Code.KeyExists);

            if (fiNewXDS.Exists == true)
            {
                try
                {
                    fiNewXDS.IsReadOnly = false;
                    fiNewXDS.Delete();
                }
                catch (Exception e)
                {
                    throw new CatalogException(CatalogException.Code.CleanErrorXDS,e);
                }
            }      

            using (CoBrickCatalogServer pCoBrick = this._pCoBrickCatalogServer)
            {
                ImportedDevice pObject = null;
                try
                {
                    try
                    {
                        //first try to clone, this is the normal case and expected to succees
                        pCoBrick.Instance.CloneReference(pDevice.bstrDeviceCatalogKey, strNewKey, out pObject);
                        pObject.Dispose();
                    }
                    catch
                    {
                        //error happend, try to fix it by deleting the arising leak in CoBrick and repeat
                        pCoBrick.Instance.DeleteReference(strNewKey);
                        pCoBrick.Instance.CloneReference(pDevice.bstrDeviceCatalogKey, strNewKey, out pObject);
                        pObject.Dispose();
                    }
                    ErrorInfoCoBricks pCBErr = new ErrorInfoCoBricks(strNewKey);
                    // The clone shares the source device's Icon object and is stamped with the
                    // current time.
                    CatalogDevice pNewDevice = new CatalogDevice(pDevice.pIcon, strNewKey, DateTime.Now, this, pCBErr);
                    this.m_lstDevices.Add(pNewDevice);

                    if (pNewDevice != null && pNewDevice.pIcon != IconCatalog.DefaultIcon)
                        m_pIconCatalog.RegisterIcon("*.ico", pNewDevice.bstrDeviceCatalogKey, pNewDevice.pIcon);

                    return pNewDevice;
                }
                catch (COMException e)
                {
                    throw new CatalogException(CatalogException.Code.Unknown, e);
                }
                finally
                {
                    if (pObject != null)
                    {
                        pObject.Dispose();
                    }
                }
            }
        }

        public void ExportDevice(CatalogDevice pDevice, string strPath)
        {
            using (CoBrickCatalogServer pCBus = _pCoBrickCatalogServer )
            {
                try
                {
                    // Any exception from the server export is reported as NotWritable.
                    pCBus.Instance.ExportEDS(pDevice.bstrDeviceCatalogKey, strPath);
                }
                catch (Exception ex)
                {
                    throw new CatalogException(CatalogException.Code.NotWritable,ex);
                }
            }
        }

        /// <summary>
        /// Deletion order matters. A failed server delete throws with the list unchanged. If the
        /// device is not in the list, RemoveDeviceFromInternalList is thrown after the server
        /// reference is already gone. Finally, a CatalogException from unregistering the icon is
        /// ignored.
        /// </summary>
        public void DeleteDevice(CatalogDevice pDevice)
        {
            using (CoBrickCatalogServer pCBC = _pCoBrickCatalogServer)
            {
                try
                {
                    pCBC.Instance.DeleteReference(pDevice.bstrDeviceCatalogKey);
                }
                catch (COMException ex)
                {
                    throw new CatalogException(ex);
                }

                if (m_lstDevices.Remove(pDevice) == false)
                    throw new CatalogException(CatalogException.Code.RemoveDeviceFromInternalList);

                try
                {
                    m_pIconCatalog.UnregisterIcon(pDevice.bstrDeviceCatalogKey);
                }
                catch (CatalogException)
                { }
            }
        }

        public void ExportCatalog(string strOutputPath, System.Collections.Generic.List<CatalogDevice> lstDevices, out System.Collections.Generic.List<CatalogMinorErrorInfo> lstErrors)
        {
            Archive pArchive = new Archive();

            try
            {
                // GenerateExportedCatalog runs before GenerateBitmapList, so lstErrors is filled
                // first. I/O and access errors map to NotWritable. Every other exception,
                // including a CatalogException from the export, is wrapped as Unknown.
                pArchive.WriteToFile(strOutputPath, GenerateExportedCatalog(lstDevices, out lstErrors), m_pIconCatalog.GenerateBitmapList(lstDevices));
            }
            catch (IOException e)
            {
                throw new CatalogException(CatalogException.Code.NotWritable, e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new CatalogException(CatalogException.Code.NotWritable, e);
            }
            catch (Exception e)
            {
                throw new CatalogException(CatalogException.Code.Unknown,e);   
            }
        }

        /// <summary>
        /// Writes the archive's in-memory server data to the temporary file, imports each listed
        /// device's reference from it, registers any stored image and adds the device to this
        /// catalog. A device whose import fails is recorded as ImportCatalog and skipped. The
        /// temporary file is deleted in every case, and a failed delete is recorded as
        /// CleanTempCatalog.
        /// </summary>
        public List<CatalogDevice> ImportCatalog(TempCatalog pCatalog, System.Collections.Generic.List<CatalogDevice> lstDevices, out System.Collections.Generic.List<CatalogMinorErrorInfo> lstErrors)
        {
            string strPath = Path.GetDirectoryName(m_strCatalogPath);
            string strTempCatalogName = (string)norlatia.Properties.Settings.Default.Properties["TempCatalogName"].DefaultValue;
            string strTempPath = Path.Combine(strPath, strTempCatalogName); //source of here needed CoBrick import
            lstErrors = new List<CatalogMinorErrorInfo>();
            List<CatalogDevice> lstImported = new List<CatalogDevice>();

            try
            {
                // FileMode.Create overwrites a temporary file left behind by an earlier run.
                using (FileStream pFileOut = new FileStream(strTempPath, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter pWriter = new BinaryWriter(pFileOut))
                    {
                            pWriter.Write(pCatalog._Archive._pCoBrickInMemory.ToArray());
                    }
                }
            }
            catch(Exception e)
            {
                // If the temporary file cannot be written, nothing is imported.
                throw new CatalogException(e);
            }

            try
            {
                using (CoBrickCatalogServer pCBus = _pCoBrickCatalogServer)
                {
                    foreach (CatalogDevice pDevice in lstDevices)
                    {                        
                        try
                        {
                            pCBus.Instance.ImportUserReference(pDevice.bstrDeviceCatalogKey,dirpath:strPath,filename:strTempCatalogName);
                        }
                        catch (COMException e)
                        {
                            lstErrors.Add(new DeviceMinorErrorInfo(pDevice.bstrDeviceCatalogKey,e,CatalogMinorErrorCode.ImportCatalog));                                                       
                            continue;
                        }
                        
                        // The archive's indexer returns null when no image is stored for the key.
                        Archive.ImageArchive.Item pImgItem = pCatalog._Archive[pDevice.bstrDeviceCatalogKey];
                        if (pImgItem != null)
                        {
                            // Only registration failures are recorded; an exception from creating
                            // the icon is not caught here.
                            Icon pIcon = m_pIconCatalog.CreateIcon(pImgItem._pData);
                            try
                            {
                                m_pIconCatalog.RegisterIcon(pImgItem._strName, pDevice.bstrDeviceCatalogKey, pIcon);
                            }
                            catch(Exception ex)
                            {
                                lstErrors.Add(new DeviceMinorErrorInfo(pDevice.bstrDeviceCatalogKey, ex, CatalogMinorErrorCode.RegisterImage));                                                       
                            }
                        }
                        // The caller's CatalogDevice objects themselves are listed, and each one
                        // is reassigned to this catalog as its user.
                        m_lstDevices.Add(pDevice);
                        lstImported.Add(pDevice);
                        pDevice._pCatalogUser = this;
                    }                    
                }
            }
            finally
            {
                try
                {
                    File.Delete(strTempPath);
                }
                catch (Exception e)
                {
                    lstErrors.Add(new SystemMinorErrorInfo(strTempPath,e,CatalogMinorErrorCode.CleanTempCatalog));
                }
            }
            // Contains only the devices whose reference import succeeded.
            return lstImported;
        }
        #endregion //CatalogCmds
       

        #region nested types
        /// <summary>
        /// Holds one key so that Search can be passed as the predicate to List.Exists.
        /// </summary>
        private class DeviceCompare
        {
            private string m_strKey;

            public DeviceCompare(string strCompareTo)
            {
                m_strKey = strCompareTo;
            }

            public bool Search(CatalogDevice pObj)
            {
                return pObj.bstrDeviceCatalogKey.Equals(this.m_strKey, StringComparison.OrdinalIgnoreCase);
            }

        } //DeviceCompare
        #endregion //nested_types
    }

}
