/*
 * Builds a temporary user device catalog from an archive file. Open loads the archive,
 * CreateTempCatalog copies the embedded FBC resource into the working folder, and
 * ExtractDevicesIntoTempCatalog then does the import. The import writes the archive's in-memory
 * CoBrick bytes to a numbered temp file, points the catalog server's user base folder at the
 * working path, imports that file and loads icons and devices. It then restores the server's
 * previous base folder and deletes the temporary files. Cleanup failures are collected as minor
 * errors rather than thrown. The methods share the catalog path, the archive and the saved
 * original server location.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Temp catalog class
    /// </summary>
    public class TempCatalog : DeviceCatalog
    {
        #region Constants
        private const string TEMPCATALOG   = "tempcatalog";
        private const string TEMP_WORK_DIR = @"CATAUSER";
        /// <summary>
        /// Search pattern for leftover temp entries, for example "tempcatalog_*.tmp", used by
        /// GetTempDir to clear old runs.
        /// </summary>
        private const string TEMPFOLDERS   = "{0}_*.tmp";
        /// <summary>
        /// Numbered temp name, for example base "CATAUSER" with number 3 gives "CATAUSER_3.tmp".
        /// </summary>
        private const string TEMPFOLDER_NUM = "{0}_{1}.tmp";
        private const string FBC_NAME      = @"CATAUSER.FBC";
        /// <summary>
        /// Manifest resource name of the embedded FBC file that CreateTempCatalog writes out byte
        /// for byte.
        /// </summary>
        private const string RESOURCE_LOC  = @"norlatia.CatalogManager.CATAUSER.FBC";


        #endregion Constants


        /// <summary>
        /// Archive the catalog is built from; it supplies both the CoBrick image written to disk
        /// and the icons served by LoadIcon.
        /// </summary>
        private Archive m_Archive;

        /// <summary>
        /// User catalog base folder the server reported before it was switched to the temp path;
        /// the finally block sets it back.
        /// </summary>
        private string m_strOriginalLocation;
        #region Properties
        public Archive _Archive
        {
            get { return m_Archive; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Uses the fixed CATAUSER folder under the project root; the meta info directory is a
        /// sibling of that folder.
        /// </summary>
        public TempCatalog()
        {
            // Setup temp directory
            m_strCatalogPath = Path.Combine(Misc.NORLATIAConfig.p_ProjectRoot, TEMP_WORK_DIR);

            FileInfo info = new FileInfo(m_strCatalogPath);

            m_pIconCatalog = new IconCatalog(m_strCatalogPath);

            m_strMetaInfoDirecotry = Path.Combine(Path.GetDirectoryName(m_strCatalogPath), Properties.Settings.Default.MetaInfoDirectory);
        }

        /// <summary>
        /// Picks a fresh numbered temp folder under the project root, so stale folders from earlier
        /// runs are removed first; the icon catalog is rooted at the meta info directory beside it.
        /// </summary>
        public TempCatalog(Archive pArchive)
        {
            m_strCatalogPath = GetTempDir(Misc.NORLATIAConfig.p_ProjectRoot, TEMP_WORK_DIR);

            FileInfo info = new FileInfo(m_strCatalogPath);

            m_pIconCatalog = new IconCatalog(Path.Combine(Path.GetDirectoryName(m_strCatalogPath), Properties.Settings.Default.MetaInfoDirectory));
            m_Archive = pArchive;
        } 
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Imports the archive's devices through the catalog server, then undoes the server change
        /// and removes the temp files; failures during cleanup go into lstErrors, while COM
        /// failures during import are rethrown as CatalogException after cleanup has run.
        /// </summary>
        private void ExtractDevicesIntoTempCatalog(out List<CatalogMinorErrorInfo> lstErrors)
        {
            m_eCataKind = CatalogKind.ckUser;
            string strCatalogPath = Path.GetDirectoryName(m_strCatalogPath);

            // The temp CoBrick file sits in the parent of the catalog path, for example
            // ".../tempcatalog_0.tmp".
            string strTempFieldBus = GetTempDir(strCatalogPath, TEMPCATALOG);
            string strTempFieldBusName = Path.GetFileName(strTempFieldBus);

            lstErrors = new List<CatalogMinorErrorInfo>();

            using (FileStream fsTemp = new FileStream(strTempFieldBus, FileMode.Create, FileAccess.Write))
            using (BinaryWriter bwTempFieldBus = new BinaryWriter(fsTemp))
            {
                // The file is closed here, before the server reads it during the import below.
                bwTempFieldBus.Write(m_Archive._pCoBrickInMemory.ToArray());
            }

            try
            {
                // Setup the folder strTempFieldBus and User
                try
                {
                    using (CoBrickCatalogServer server = new CoBrickCatalogServer(m_eCataKind, m_strCatalogPath))
                    {
                        // The current base folder must be read before it is overwritten, or the
                        // finally block would have nothing to restore.
                        server.Instance.GetCatalogBasefolder(CatalogKind.ckUser, out m_strOriginalLocation);
                        server.Instance.SetCatalogBasefolder(m_eCataKind, m_strCatalogPath);
                        server.Instance.ImportUserReference(string.Empty, strCatalogPath, strTempFieldBusName);
                    }

                    List<CatalogMinorErrorInfo> lstLocalErrors;
                    
                    // Icons are reloaded before devices are loaded; device load errors are merged
                    // into the caller's list.
                    m_pIconCatalog.ReloadImageList();
                    LoadDevices(out lstLocalErrors);
                    lstErrors.AddRange(lstLocalErrors);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // COM failures from the server are reported as a corrupt old catalog; the
                    // finally blocks below still restore and clean up first.
                    throw new CatalogException(CatalogException.Code.CorruptOldCatalog, ex);
                }
                finally
                {
                    // Restore to original state - setting path back
                    using (CoBrickCatalogServer server = new CoBrickCatalogServer(m_eCataKind, m_strCatalogPath))
                    {
                        // Runs whether or not the import succeeded, so the server is pointed back
                        // to its earlier user folder.
                        server.Instance.SetCatalogBasefolder(m_eCataKind, m_strOriginalLocation);
                    }
                    DirectoryInfo di;
                    FileSystemInfo[] fsInfos;

                    // Cleanup extracted - getting rid of temp folders. 
                    foreach (string strFile in new string[] { m_strCatalogPath, m_strMetaInfoDirecotry })
                    {
                        // Each entry of the catalog folder and the meta info directory is removed
                        // on its own, so one locked file records a CleanTempCatalog minor error
                        // and the rest are still deleted.
                        if (Directory.Exists(strFile))
                        {
                            di = new DirectoryInfo(strFile);
                            fsInfos = di.GetFileSystemInfos();
                            foreach (FileSystemInfo fsInfo in fsInfos)
                            {
                                try
                                {
                                    if ((fsInfo.Attributes & FileAttributes.Directory) != 0)
                                    {
                                        Directory.Delete(fsInfo.FullName, true);
                                    }
                                    else
                                    {
                                        File.Delete(fsInfo.FullName);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    lstErrors.Add(new SystemMinorErrorInfo(fsInfo.FullName, ex, CatalogMinorErrorCode.CleanTempCatalog));
                                }
                            }
                        }

                        // After emptying it, the path itself is removed, whether it turned out to
                        // be a folder or a file.
                        try {
                            if (Directory.Exists(strFile))
                            {
                                Directory.Delete(strFile);
                            }
                            if (File.Exists(strFile))
                            {
                                File.Delete(strFile);
                            }
                        }
                        catch (Exception ex)
                        {
                            lstErrors.Add(new SystemMinorErrorInfo(strFile, ex, CatalogMinorErrorCode.CleanTempCatalog));
                        }
                    }
                }
            }
            finally
            {
                // The single CoBrick temp file is deleted regardless of how the import ended; a
                // failure is only recorded.
                try
                {
                    // Cleanup single cobrick file
                    File.Delete(strTempFieldBus);
                }
                catch (Exception ex)
                {
                    lstErrors.Add(new SystemMinorErrorInfo(strTempFieldBus, ex, CatalogMinorErrorCode.CleanTempCatalog));
                }
            }
        }

        /// <summary>
        /// Prepares the working folder with a fresh copy of the embedded FBC file; on failure the
        /// whole folder is removed and the exception rethrown.
        /// </summary>
        private void CreateTempCatalog()
        {
            DirectoryInfo dirInfo = null;
            FileInfo fileInfo = null;

            string strCoBrickFile = Path.Combine(m_strCatalogPath, FBC_NAME);
            if (!Directory.Exists(m_strCatalogPath))
            {
                dirInfo = Directory.CreateDirectory(m_strCatalogPath);
            }
            else
            {
                dirInfo = new DirectoryInfo(m_strCatalogPath);
            }
            fileInfo = new FileInfo(strCoBrickFile);

            // Read-only flags on the folder and on an existing FBC file are cleared so File.Create
            // can overwrite it.
            if ((dirInfo.Attributes & FileAttributes.ReadOnly) != 0)
            {
                dirInfo.Attributes &= ~FileAttributes.ReadOnly;
            }
            if (fileInfo.Exists && fileInfo.IsReadOnly)
            {
                fileInfo.IsReadOnly = false;
            }

            try
            {
                // Creation on temp FBC file
                Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                using (Stream s = assembly.GetManifestResourceStream(RESOURCE_LOC))
                using (BinaryReader bin = new BinaryReader(s))
                using (FileStream file = File.Create(strCoBrickFile))
                using (BinaryWriter bw = new BinaryWriter(file))
                {
                    // The whole resource stream is read at once, its length cast to int.
                    bw.Write(bin.ReadBytes((int)s.Length));
                }
            }
            catch
            {
                // Deletes the folder recursively, including anything that was in it before this
                // call.
                dirInfo.Delete(true);
                throw;
            }
        }

        /// <summary>
        /// Deletes every file or folder matching "base_*.tmp" under strPath, then returns the first
        /// "base_N.tmp" path, N from 0 to 9, with no existing directory.
        /// </summary>
        private static string GetTempDir(string strPath, string strBaseName)
        {
            DirectoryInfo di = new DirectoryInfo(strPath);
            // With base "CATAUSER" this matches "CATAUSER_0.tmp", "CATAUSER_7.tmp" and so on;
            // folders are deleted recursively.
            FileSystemInfo[] fsInfos = di.GetFileSystemInfos(string.Format(TEMPFOLDERS, strBaseName));
            foreach (FileSystemInfo fsInfo in fsInfos)
            {
                if ((fsInfo.Attributes & FileAttributes.Directory) != 0)
                {
                    Directory.Delete(fsInfo.FullName, true);
                }
                else
                {
                    File.Delete(fsInfo.FullName);
                }
            }
            // Guarantee that a temp folder is not used
            for (int i = 0; i < 10; i++)
            {
                // After the cleanup above the first candidate, suffix 0, is normally free unless
                // another process recreated it.
                string strNewPath = Path.Combine(strPath, string.Format(TEMPFOLDER_NUM, strBaseName, i));
                if (!Directory.Exists(strNewPath))
                {
                    return strNewPath;
                }
            }
            throw null;
        }
        #endregion

        #region Vritual Methods
        protected override System.Drawing.Icon LoadIcon(string strKey)
        {
            // Icons are read from the loaded archive instead of from files on disk.
            return m_pIconCatalog.LoadIconFromArchive(strKey, m_Archive);
        }
        #endregion Virtual Methods


        # region Abstract Methods
        /// <summary>
        /// Attempt to open an archive file.
        /// </summary>
        /// <param name="strArchivePath">
        /// Path to the archive file.
        /// </param>
        /// <returns>
        /// <b>TRUE</b>, if the archive file was succesfully opened. <b>FALSE</b> otherwise.
        /// </returns>
        ///
        public bool Open(string strArchivePath, out List<CatalogMinorErrorInfo> lstErrors)
        {
            // Loads the archive, prepares the temp folder, then imports its devices; returns false
            // when the archive loads as null or the import raises a CatalogException.
            try
            {
                m_Archive = Archive.LoadFromFile(strArchivePath);
                if (m_Archive != null)
                {
                    // Must run before extraction, since the import targets this folder.
                    CreateTempCatalog();
                    lstErrors = new List<CatalogMinorErrorInfo>();
                    try
                    {
                        List<CatalogMinorErrorInfo> lstMyErrors;
                        ExtractDevicesIntoTempCatalog(out lstMyErrors);
                    }
                    catch (CatalogException ex)
                    {
                        // This problem happens when we encounter a problem loading the archive.
                        // There exists no OEM file path, because we dont initialize anything for the archived file.
                        // We only need the tree view list of device names.
                        lstErrors = new List<CatalogMinorErrorInfo>();
                        // A failed import yields false with an empty error list rather than an
                        // exception.
                        return false;
                    }
                    return true;
                }
                lstErrors = new List<CatalogMinorErrorInfo>();
                return false;
            }
            catch (IOException ex)
            {
                // File system and access failures are both mapped to NotWritable; anything else
                // becomes Unknown.
                throw new CatalogException(CatalogException.Code.NotWritable, ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new CatalogException(CatalogException.Code.NotWritable, ex);
            }
            catch (Exception ex)
            {
                throw new CatalogException(CatalogException.Code.Unknown, ex);
            }
        }

        #endregion Abstract Methods
    }
}
