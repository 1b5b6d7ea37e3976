/*
 * Wraps one CANopen project held by a guarded project server and acts as the root of a tree of
 * wrapper nodes: the master, the slave nodes in m_lstChildren and their descendants. CreateProject
 * builds the engine project in a temporary folder and adds the master. AddNode, CopyNode,
 * DeleteNode and ChangeID then change the engine project, the sorted children and the list of free
 * slave IDs together. Push clones the working project onto a stack, and Confirm or Pop later keeps
 * or discards that clone. Generate writes a temporary DCF and builds config data from it, while
 * SetConfigData and UploadDCF load such data back. Lookup and LookupFromBytes match I/O tree
 * entries to wrapper nodes by level and index.
 */
namespace norlatia.CoBrickWrappers.CoBrickNode
{
    using norlatia.CatalogManager;
    using norlatia.CoBrickWrappers.Misc;
    using norlatia.CoBrickWrappers.ThreadGuarding;
    using norlatia.Exceptions;
    using norlatia.IOWindowItems;
    using norlatia.Misc;
    using Belrilor.BrickInterop.CanOpen;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// <summary>
    /// Root wrapper node: it has no parent, its children are NodeWrapper slaves kept sorted by node
    /// ID, and one named semaphore count is held from construction until Dispose.
    /// </summary>
    public class ProjectWrapper : CoBrickWrapperNode, IDisposable
    {
        private LGIOCFG_DATA m_pLGIOCFG_DATA = new LGIOCFG_DATA();
        private CatalogManagerMain m_frmCatManMain = new CatalogManagerMain();
        private LGIOCFG m_pLGIOCFG = new LGIOCFG();
        private IconCatalogAgg m_pIconCatalogAgg = new IconCatalogAgg();
        /// <summary>
        /// Holds SavedProject entries; Push adds one, and Confirm, Pop or a failed Push removes
        /// one.
        /// </summary>
        private Stack m_pStack = new Stack();
        /// <summary>
        /// Slave IDs not yet in use, in ascending order. The constructor fills it with 1..63,
        /// AddNode and CopyNode take the first (lowest) entry, and DeleteNode and ChangeID re-sort
        /// it after adding an ID.
        /// </summary>
        private List<ushort> m_lstFreeNodeIDs = new List<ushort>();
        /// <summary>
        /// COM error code that Generate reports as ResultCode.Readonly.
        /// </summary>
        private const uint READONLY_ERRORCODE = 0xe0082386;
        /// <summary>
        /// Node ID of the master. CreateProject and SetMasterNode use it, and LookupFromBytes
        /// overwrites it with the value read from the saved root data.
        /// </summary>
        private ushort m_usMasterID = 0x7f;
        /// <summary>
        /// Named semaphore with 100 counts: the constructor takes one and Dispose gives it back.
        /// </summary>
        private Semaphore m_pSemaphore;
        private bool m_bDeleting;
        private ComSystem.IODriver.Library.IOTreeNode m_pRootNode;
        private GuardedPrjServer m_pProjectServer;
        private GuardedProject m_pCurrentProject;
        private SYNCPeriod m_pSyncPeriod;
        /// <summary>
        /// Temporary DCF path, which is the temp folder name with extension CDC. Generate writes
        /// here, UploadDCF reads from here, and Dispose deletes it.
        /// </summary>
        private string m_strDCF_FullPath;
        private ProjectInfoResources m_stProjres;
        private ProjectInfoCommPar m_stCommPar;
        /// <summary>
        /// Folder of the open engine project, with a trailing separator. Together with
        /// m_stProjectName it identifies the project for CloneProject and DeleteProject, and Push
        /// and Pop swap both values.
        /// </summary>
        private string m_stProjectPath;
        private string m_stProjectName;
        private ushort m_usID;
        private BackUpData m_pBackupData;
        /// <summary>
        /// Catalog keys and node IDs that UploadDCF passes to the engine; SetConfigData fills it
        /// from extracted data, and ReloadDCF sets it only for the duration of its upload.
        /// </summary>
        private CatalogKeyToNodeId[] m_aryDevKeyAndIDsToLoad;
        private MasterNodeWrapper m_pMaster;
        private Baudrate m_pBaudrate;
        protected IodManager m_pIodManager;

        public bool _bShowDCFSizeWarning
        {
            get
            {
                return m_pLGIOCFG._bSizeWarning;
            }
            set
            {
                m_pLGIOCFG._bSizeWarning = value;
            }
        }

        public IodManager _pIodManager
        {
            get
            {
                return m_pIodManager;
            }
        }

        public ComSystem.IODriver.Library.IOTreeNode _pRootNode
        {
            get
            {
                return m_pRootNode;
            }
        }

        public CatalogManagerMain _frmCatManMain
        {
            get
            {
                return m_frmCatManMain;
            }
        }

        public override CoBrickWrapperNode _pParent
        {
            get
            {
                return null;
            }
        }

        public IconCatalogAgg _pIconCatalogAgg
        {
            get
            {
                return m_pIconCatalogAgg;
            }
        }

        public List<ushort> _lstFreeNodeIDs
        {
            get
            {
                return m_lstFreeNodeIDs;
            }
        }

        public override LvlInfo _stLvlInfo
        {
            get
            {
                // The children count is cast to a byte, so it is truncated to 8 bits.
                LvlInfo stLvlInfo = new LvlInfo();
                stLvlInfo._ucChildrenCount = (byte)m_lstChildren.Count;
                return stLvlInfo;
            }
        }

        public List<NodeWrapper> _lstAssignedNodes
        {
            get
            {
                // Copies into a new list, so callers can change the result without touching
                // m_lstChildren; the typed foreach casts each child and throws for one that is not
                // a NodeWrapper.
                List<NodeWrapper> lstNodes = new List<NodeWrapper>(m_lstChildren.Count);
                foreach (NodeWrapper pNode in m_lstChildren)
                {
                    lstNodes.Add(pNode);
                }
                return lstNodes;
            }
        }

        public string _strDCF_Path
        {
            get
            {
                return m_strDCF_FullPath;
            }
        }

        public int _iChildrenCount
        {
            get
            {
                // While m_bDeleting is set, callers see no children even if the list still holds
                // some.
                if (m_bDeleting)
                {
                    return 0;
                }
                return m_lstChildren.Count;
            }
        }

        public GuardedProject _pGuardedProject
        {
            get
            {
                return m_pCurrentProject;
            }
        }

        public override int _usSizeInLGIOInf
        {
            get
            {
                return Defines.LGIOINF_LV0_SIZE;
            }
        }

        public SYNCPeriod _stSyncPeriod
        {
            get
            {
                // Read from the IodManager platform rather than from m_pSyncPeriod.
                return m_pIodManager.Platform.p_SYNCPeriod;
            }
        }

        public bool _bAllSlaveLoaded
        {
            get
            {
                // True when no child is an EmptyNode placeholder; an empty child list also gives
                // true.
                foreach (NodeWrapper pNode in m_lstChildren)
                {
                    if (pNode is EmptyNode)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public override ushort _usNodeID
        {
            get
            {
                return m_usID;
            }
        }

        public MasterNodeWrapper _pMaster
        {
            get
            {
                return m_pMaster;
            }
        }

        public override string _strNodeName
        {
            get
            {
                return "CAN open project";
            }
        }

        public ProjectInfoCommPar _stCommPar
        {
            get
            {
                // Asks the engine on every read and refreshes the cached m_stCommPar, which
                // Generate and CreateDefaultCDCF pass to MakeConfigData.
                object pInfo;
                m_pCurrentProject.GetProjectInfo(ProjectInfoKind.piCommPar, out pInfo);
                m_stCommPar = (ProjectInfoCommPar)pInfo;
                return m_stCommPar;
            }
        }

        public ushort _usMasterID
        {
            get
            {
                return m_usMasterID;
            }
            set
            {
                m_usMasterID = value;
            }
        }

        public Baudrate _pBaudrate
        {
            get
            {
                return m_pBaudrate;
            }
            set
            {
                m_pBaudrate = value;

                // The chosen baud rate goes to the engine as well, which writes it into the DCFs.
                ProjectInfoBaudrate stBaudrate = new ProjectInfoBaudrate();
                stBaudrate.wBaudrate = value.Value;
                _stBaudratePar = stBaudrate;
            }
        }

        public ProjectInfoResources _strProjres
        {
            get
            {
                // The getter reads the engine and caches the result; the setter writes the engine
                // first, so a failing write leaves the cache unchanged.
                object pInfo;
                m_pCurrentProject.GetProjectInfo(ProjectInfoKind.piRessources, out pInfo);
                m_stProjres = (ProjectInfoResources)pInfo;
                return m_stProjres;
            }
            set
            {
                m_pCurrentProject.SetProjectInfo(ProjectInfoKind.piRessources, value);
                m_stProjres = value;
            }
        }

        public ProjectInfoBaudrate _stBaudratePar
        {
            set
            {
                // Write-only: the value goes straight to the engine and no copy is cached.
                m_pCurrentProject.SetProjectInfo(ProjectInfoKind.piBaudrate, value);
            }
        }

        public ProjectInfoSync _stSyncPar
        {
            set
            {
                // Also mirrors the period into the cached comm parameters, so later MakeConfigData
                // calls see the new value without a fresh read.
                m_pCurrentProject.SetProjectInfo(ProjectInfoKind.piSync, value);
                m_stCommPar.dwSyncPeriod = value.dwSyncPeriod;
            }
        }

        public ProjectInfoHeartbeat _stHeartBeatPar
        {
            set
            {
                m_pCurrentProject.SetProjectInfo(ProjectInfoKind.piHeartbeat, value);
                m_stCommPar.dwHeartbeatInterval = value.dwHeartbeatInterval;
            }
        }

        public void Dispose()
        {
            // Teardown order: drop the children, delete the temporary DCF and its cobr file, close
            // and delete the engine project, dispose the server, then release the semaphore.
            // Failures in the file and engine steps are alerted and logged rather than rethrown,
            // so the later steps and the semaphore release still run.
            m_lstChildren.Clear();
            m_pMaster = null;

            try
            {
                Utility.SecureDestinationDir(Path.GetDirectoryName(m_strDCF_FullPath), false);
                if (File.Exists(m_strDCF_FullPath))
                {
                    File.Delete(m_strDCF_FullPath);
                }

                // Companion file with the same base path as the DCF and extension cobr.
                string strCoBrickFile = Path.ChangeExtension(m_strDCF_FullPath, "cobr");
                Utility.SecureDestinationDir(Path.GetDirectoryName(strCoBrickFile), false);
                if (File.Exists(strCoBrickFile))
                {
                    File.Delete(strCoBrickFile);
                }
            }
            catch (Exception e)
            {
                Utility.Alert(e);
                ExceptionLogger.WriteException(e);
            }

            if (m_pCurrentProject != null)
            {
                try
                {
                    // Only runs when a project was created or cloned; the working project's folder
                    // is deleted after it is closed.
                    Utility.SecureDestinationDir(Path.GetDirectoryName(NORLATIAConfig.p_ProjectRoot), true);
                    m_pProjectServer.CloseProject(m_pCurrentProject);
                    m_pProjectServer.DeleteProject(m_stProjectPath, m_stProjectName);
                }
                catch (Exception e)
                {
                    Utility.Alert(e);
                    ExceptionLogger.WriteException(e);
                }

                m_pCurrentProject = null;

                try
                {
                    m_pProjectServer.Dispose();
                }
                catch (Exception e)
                {
                    Utility.Alert(e);
                    ExceptionLogger.WriteException(e);
                }
            }

            // Returns the count taken by WaitOne in the constructor.
            m_pSemaphore.Release();
        }

        public void SetIOTreeRoot(ComSystem.IODriver.Library.IOTreeNode pRootNode)
        {
            m_pRootNode = pRootNode;
            // SyncChildren comes from the base class and runs as soon as the root is known.
            SyncChildren(m_pRootNode);
        }

        public bool SetConfigData(byte[] data)
        {
            // Unpacks the DCF and comm parameters from the data; on failure it returns false
            // before anything reaches the engine project.
            if (!m_pLGIOCFG.ExtractDCF(data, m_pLGIOCFG_DATA, ref m_stCommPar))
            {
                return false;
            }

            // Kept so that a later UploadDCF loads the devices listed in the data under their node
            // IDs.
            m_aryDevKeyAndIDsToLoad = m_pLGIOCFG._aryKeyNodeIDs;

            ProjectInfoSync stSync = new ProjectInfoSync();
            ProjectInfoHeartbeat stHeartbeat = new ProjectInfoHeartbeat();
            stSync.dwSyncPeriod = m_stCommPar.dwSyncPeriod;
            stHeartbeat.dwHeartbeatInterval = m_stCommPar.dwHeartbeatInterval;

            // Sync and heartbeat values from the data overwrite the engine's values. The project
            // must already exist, so CreateProject has to run first.
            m_pCurrentProject.SetProjectInfo(ProjectInfoKind.piSync, stSync);
            m_pCurrentProject.SetProjectInfo(ProjectInfoKind.piHeartbeat, stHeartbeat);

            return true;
        }

        public byte[] GetConfigData()
        {
            // Returns whatever LGIOCFG last built, either in Generate or in CreateDefaultCDCF.
            return m_pLGIOCFG.p_CfgData;
        }

        public void CreateDefaultCDCF()
        {
            // Loads the concise DCF embedded as a manifest resource and builds config data from it
            // and the current children and comm parameters. The whole stream is read in one call,
            // with its length cast to int.
            Assembly ass = Assembly.GetExecutingAssembly();
            Stream str = ass.GetManifestResourceStream("norlatia.CoBrickWrappers.Misc.Default.cdc");
            BinaryReader br = new BinaryReader(str);

            m_pLGIOCFG_DATA.SetConciseDCF(br.ReadBytes((int)br.BaseStream.Length));
            m_pLGIOCFG.MakeConfigData(m_pLGIOCFG_DATA, m_lstChildren, m_stCommPar);
        }

        public override int CompareTo(object pObject)
        {
            ushort usID;
            if (pObject is ProjectWrapper)
            {
                usID = (pObject as ProjectWrapper)._usNodeID;
            }
            else
            {
                usID = (ushort)pObject;
            }
            // Both IDs are widened to int before subtracting, so the result cannot overflow; for
            // example, ID 3 against 5 gives -2.
            return m_usID - usID;
        }

        public void Lookup(int iLevel, ComSystem.IODriver.Library.IONodeData[] aryChainOfData, int iIndex)
        {
            // Level 0 is the project itself: the data object is stored as this node's data and
            // nothing else is searched.
            if (iLevel == 0)
            {
                m_pIODNodeData = aryChainOfData[0] as IODNodeBase;
                return;
            }

            CoBrickWrapperNode pCurrent = this;
            CoBrickWrapperNode pTarget = null;

            // Walks one tree level per step and sorts each child list before using it.
            // Intermediate levels are found by binary search on the ID in aryChainOfData[iLvl],
            // and the last level is taken by position iIndex. For iLevel 2, the node is found by
            // aryChainOfData[1].ID and its child at iIndex.
            for (int iLvl = 1; iLvl <= iLevel; iLvl++)
            {
                pCurrent._lstChildren.Sort();

                if (iLvl == iLevel)
                {
                    pTarget = pCurrent._lstChildren[iIndex] as CoBrickWrapperNode;
                }
                else
                {
                    IODNodeBase pData = aryChainOfData[iLvl] as IODNodeBase;
                    // Relies on the children's CompareTo accepting a ushort. An ID that is not
                    // present gives a negative position, and the indexing on the next line then
                    // throws.
                    int iPos = pCurrent._lstChildren.BinarySearch((ushort)pData.ID);
                    pTarget = pCurrent._lstChildren[iPos] as CoBrickWrapperNode;
                }

                if (iLvl == iLevel)
                {
                    IODNodeBase pTargetData = aryChainOfData[iLvl] as IODNodeBase;

                    // A terminal gets the running counter of the NodeWrapper two levels up, which
                    // is then incremented. Terminals are therefore numbered in the order Lookup
                    // reaches them after their node was looked up.
                    if (pTarget is CanTerminal)
                    {
                        NodeWrapper pNode = pTarget._pParent._pParent as NodeWrapper;
                        CanTerminal pTerminal = pTarget as CanTerminal;
                        pTerminal._usTerminalNoInNode = pNode.m_usTerminalCount;
                        pNode.m_usTerminalCount++;
                    }

                    if (pTarget is NodeWrapper)
                    {
                        NodeWrapper pNode = pTarget as NodeWrapper;
                        // Looking up a node resets its counter, so its terminals are numbered
                        // again from 0.
                        pNode.m_usTerminalCount = 0;
                    }

                    // Existing I/O data of the wrapper is copied into the caller's object; without
                    // it, the object is filled from the wrapper.
                    if (pTarget._pIODNodeData != null)
                    {
                        pTarget._pIODNodeData.CopyTo(pTargetData);
                        return;
                    }

                    pTargetData.InitByConfigToolNode(pTarget);
                    return;
                }

                pCurrent = pTarget;
            }
        }

        public IODNodeBase LookupFromBytes(byte[] aryBytes, int iLevel, int iIndex)
        {
            IODNodeBase pData;
            ushort[] aryIDs = new ushort[3];
            bool bNoChildren = m_lstChildren.Count == 0;

            // Builds the I/O data object for the level from the bytes and collects the IDs of its
            // chain: the node ID, then the PDO ID from _stLvlInfo, and for a terminal also its own
            // ID. The walk below then takes one ID per level for iLevel levels.
            switch ((IodManager.eLevel)iLevel)
            {
                case IodManager.eLevel.eLvlProject:
                    pData = new IODRoot(iIndex, aryBytes);
                    // Restoring the project entry also restores the baud rate and master ID, which
                    // CreateProject keeps.
                    m_pBaudrate = Baudrates.GetBaudrateOfCode(((IODRoot)pData)._pDriverInfo.m_cBaudrate);
                    m_usMasterID = (ushort)((IODRoot)pData)._pDriverInfo.m_cNodeID;
                    return pData;
                case IodManager.eLevel.eLvlNode:
                    pData = new IODSlave(iIndex, aryBytes);
                    // With no children there is nothing to attach, so the data is returned
                    // unattached.
                    if (bNoChildren)
                    {
                        return pData;
                    }
                    aryIDs[0] = pData._stLvlInfo[0];
                    break;
                case IodManager.eLevel.eLvlPDO:
                    pData = new IODPDO(iIndex, aryBytes);
                    if (bNoChildren)
                    {
                        return pData;
                    }
                    aryIDs[0] = pData._stLvlInfo[0];
                    aryIDs[1] = pData._stLvlInfo[1];
                    break;
                case IodManager.eLevel.eLvlNWV:
                    pData = new IODTerminal(iIndex, aryBytes);
                    if (bNoChildren)
                    {
                        return pData;
                    }
                    aryIDs[0] = pData._stLvlInfo[0];
                    aryIDs[1] = pData._stLvlInfo[1];
                    aryIDs[2] = (ushort)pData.ID;
                    break;
                default:
                    return null;
            }

            CoBrickWrapperNode pCurrent = this;
            CoBrickWrapperNode pFound = null;

            for (int i = 0; i < iLevel; i++)
            {
                ArrayList lstChildren = pCurrent._lstChildren;
                lstChildren.Sort();
                int iPos = lstChildren.BinarySearch(aryIDs[i]);

                // A missing ID stops the walk, and the data is returned without a wrapper
                // attached.
                if (iPos < 0)
                {
                    pFound = null;
                }
                else
                {
                    pFound = lstChildren[iPos] as CoBrickWrapperNode;
                }

                if (pFound == null)
                {
                    return pData;
                }

                pCurrent = pFound;
            }

            // Only reached when a wrapper was found at every level.
            pData.AttachConfigToolNode(pCurrent);
            return pData;
        }

        public ProjectWrapper(IodManager pIodManager)
        {
            m_pIodManager = pIodManager;

            // Named so that every instance on the machine using this name shares the 100 counts.
            // WaitOne blocks while all of them are held.
            m_pSemaphore = new Semaphore(100, 100, "Peltetro.Europe.CANopen.NORLATIA.Editor.Step7");
            m_pSemaphore.WaitOne();

            m_pProjectServer = new GuardedPrjServer();

            string strTempFolderName = Utility.GetTempFolderName(NORLATIAConfig.p_ProjectRoot);

            // The DCF gets a path of its own next to the temp folder name, with extension CDC.
            m_strDCF_FullPath = Path.ChangeExtension(strTempFolderName, "CDC");

            // Slave IDs 1 to 63; IDs outside this range are never handed out here.
            for (ushort i = 1; i < 64; i++)
            {
                m_lstFreeNodeIDs.Add(i);
            }

            List<CatalogMinorErrorInfo> details;
            // Loads the catalog with this project as owner; the minor errors it reports are not
            // used.
            m_frmCatManMain.Load(out details, this); 
        }

        public bool CheckLGIOInfSize()
        {
            int size = GetTotalSizeInLGIOInf();

            // The total must be strictly below the maximum; a total equal to MAX_LGIOINF_SIZE
            // fails.
            return (size < Defines.MAX_LGIOINF_SIZE);
        }

        public void Push()
        {
            // Creates a working copy of the current project in a new temp folder and makes it
            // current. The old project instance and its location go onto m_pStack, so that Confirm
            // can delete them or Pop can return to them.
            string strTempFolderName = Utility.GetTempFolderName(NORLATIAConfig.p_ProjectRoot);
            string strTempPath_RelativeTo_ProjectRoot = Path.GetDirectoryName(strTempFolderName) + Path.DirectorySeparatorChar;
            string strTempName_NonDirectory = Path.GetFileNameWithoutExtension(strTempFolderName);

            GuardedProject pNewProjectInstance = null;

            string strPathName_FBR = Path.ChangeExtension(Path.Combine(m_stProjectPath,m_stProjectName), "fbr");

            // The space check uses the size of the project's fbr folder and throws before anything
            // is saved or cloned.
            Utility.SecureDestinationDir(strPathName_FBR, true); 
            long datasize = Utility.GetDirectorySize(strPathName_FBR); 

            if (!Utility.DriveCheck(strPathName_FBR, datasize))  
            {
                throw new ApplicationException(Messages.ERMSG_GEN_NOT_ENOUGH_SPACE);
            }

            // Saved first so that the clone includes all pending changes.
            m_pCurrentProject.Save(false);

            try
            {
                m_pProjectServer.CloneProject(m_stProjectPath,
                                                m_stProjectName,     
                                                strTempPath_RelativeTo_ProjectRoot,     
                                                strTempName_NonDirectory,   
                                                out pNewProjectInstance);            
            }
            catch (COMException)
            {
                // A clone that was partly created is disposed and the COM error is passed on. The
                // current project fields have not been switched yet at this point.
                if (pNewProjectInstance != null)
                {
                    pNewProjectInstance.Dispose();
                }
                throw;
            }

            m_pStack.Push(new SavedProject(new string[] {m_stProjectPath, m_stProjectName}, m_pCurrentProject));

            m_stProjectPath = strTempPath_RelativeTo_ProjectRoot;
            m_stProjectName = strTempName_NonDirectory;
            m_pCurrentProject = pNewProjectInstance;

            try
            {
                SetCatalogBasefolders();
            }
            catch (Exception ex)
            {
                // Removes the entry just pushed and reports the failure as an integrity error.
                m_pStack.Pop();
                throw new IntegrityError(Messages.ERMSG_IntegrityProblem, ex);
            }

        } // Push END



        public void SetCatalogBasefolders()
        { 
            // Points both catalog kinds of the current project at the configured core and user
            // folders, and gives the same folders to the icon catalog. It runs after every switch
            // of the current project: create, push, pop and reload.
            m_pCurrentProject.SetCatalogBasefolder(unchecked((CatalogKind)0x80000001),
                                                    NORLATIAConfig._strSourceCatalogCore);

            m_pCurrentProject.SetCatalogBasefolder(
                                                    CatalogKind.ckUser,
                                                    NORLATIAConfig._strSourceCatalogUser);

            m_pIconCatalogAgg.Add(NORLATIAConfig._strSourceCatalogCore);
            m_pIconCatalogAgg.Add(NORLATIAConfig._strSourceCatalogUser);
            m_pIconCatalogAgg.ReloadImageList();
        }




        public void Confirm()
        {
            // Makes the working clone permanent: the project saved by the last Push is closed and
            // its folder deleted. If closing fails with a COM error, the instance is disposed and
            // the delete is still tried.
            SavedProject pSavedProject = m_pStack.Pop() as SavedProject;

            try
            {
                m_pProjectServer.CloseProject(pSavedProject.m_pSavedProjectInstance);
            }
            catch (COMException e)
            {
                Utility.Alert(e);
                ExceptionLogger.WriteException(e);

                pSavedProject.m_pSavedProjectInstance.Dispose();
            }

            try
            {
                m_pProjectServer.DeleteProject(pSavedProject.m_strPath, pSavedProject.m_strName);
            }
            catch (COMException e)
            {
                Utility.Alert(e);
                ExceptionLogger.WriteException(e);
            }
        }

        public void UpdateAllIoTree()
        {
            // Needs the data from Backup. The I/O tree entries of the backed-up slaves are deleted
            // in reverse order of the backup list, the root entry is refreshed from this wrapper,
            // and then one level-1 entry is created and updated for each current child.
            List<ComSystem.IODriver.Library.IONodeData> lstDeleteTargetChainOfData = new List<ComSystem.IODriver.Library.IONodeData>();
            foreach (NodeWrapper pBackUpNodeWrapper in m_pBackupData._aryBackupArray)
            {
                lstDeleteTargetChainOfData.Add(pBackUpNodeWrapper._pIODNodeData); 
            }
            lstDeleteTargetChainOfData.Reverse();

            foreach (ComSystem.IODriver.Library.IONodeData pNodeData in lstDeleteTargetChainOfData)
            {
                m_pIodManager.NeedToDeleteNode(m_pRootNode.Data.ID, 1,
                                                new ComSystem.IODriver.Library.IONodeData[] { m_pIODNodeData, pNodeData });
            }

            m_pIODNodeData.InitByConfigToolNode(this);
            
            m_pIodManager.NeedToUpdateNode(m_pIODNodeData.ID, 0, new ComSystem.IODriver.Library.IONodeData[] { m_pIODNodeData },
                                            m_pIODNodeData, 
                                            false, false);

            bool boolEraseVarID = false; 
            m_pIodManager.GetLogicSystemInfoBit(0, out boolEraseVarID);//0:eLSIVarIDKeeping
            
            // When the logic-system bit is set, variable IDs are erased before the entries are
            // rebuilt.
            if (boolEraseVarID) EraseVarID(); 
            
            // Sorted so that entry index i matches the child order that Lookup later uses.
            m_lstChildren.Sort();

            for (int i = 0; i < m_lstChildren.Count; i++)
            {
                IODNodeBase pIODNodeData = (IODNodeBase)m_pIodManager.CreateNodeData(1, i);//1:eLvlNode

                m_pIodManager.SetDefaultToNode(1, //1:eLvlNode
                                                new ComSystem.IODriver.Library.IONodeData[] { m_pIODNodeData, pIODNodeData },
                                                i);
                // The index is set after SetDefaultToNode, so a default from that call cannot
                // overwrite it.
                pIODNodeData.Index = i;
                m_pIodManager.NeedToUpdateNode(m_pIODNodeData.ID, 1,
                                                new ComSystem.IODriver.Library.IONodeData[] { m_pIODNodeData, pIODNodeData },
                                                pIODNodeData,
                                                true, false);
            } 
        } 

        public void Pop()
        {
            // Discards the working clone: it is closed (or disposed on a COM error) and its folder
            // deleted, and then the project saved by the last Push becomes current again. An empty
            // stack makes m_pStack.Pop throw.
            try
            {
                m_pProjectServer.CloseProject(m_pCurrentProject);
            }
            catch (COMException e)
            {
                Utility.Alert(e);
                ExceptionLogger.WriteException(e);
                m_pCurrentProject.Dispose();
            }

            try
            {
                m_pProjectServer.DeleteProject(m_stProjectPath, m_stProjectName);
            }
            catch (COMException e)
            {
                Utility.Alert(e);
                ExceptionLogger.WriteException(e);
            }

            SavedProject pSavedProject = m_pStack.Pop() as SavedProject;

            m_pCurrentProject = pSavedProject.m_pSavedProjectInstance;
            m_stProjectPath = pSavedProject.m_strPath;
            m_stProjectName = pSavedProject.m_strName;
            // The baud rate goes back with the project.
            m_pBaudrate = Baudrates.GetBaudrateOfValue(_stCommPar.wBaudrate);

            try
            {
                SetCatalogBasefolders();
            }
            catch (Exception e)
            {
                // A failure to reset the catalog folders after the switch is reported as an
                // integrity error; the restored project stays current.
                throw new IntegrityError(Messages.ERMSG_IntegrityProblem, e);

            }
        }

        public void CreateProject()
        {
            // Creates a new engine project in a fresh temp folder, with fixed resource limits and
            // comm defaults, then sets the catalog folders and adds the master.
            string strTempFolderName = Utility.GetTempFolderName(NORLATIAConfig.p_ProjectRoot);

            m_stProjectPath = Path.GetDirectoryName(strTempFolderName) + Path.DirectorySeparatorChar;
            m_stProjectName = Path.GetFileNameWithoutExtension(strTempFolderName);

            // Slave IDs 1 to 63, matching the free ID list filled by the constructor.
            m_stProjres.wMaxNodes = 64;
            m_stProjres.wMinSlaveNodeId = 0x01;
            m_stProjres.wMaxSlaveNodeId = 0x3f;
            m_stProjres.wMasterNodeId = m_usMasterID;
            // PDO COB-IDs are limited to 0x680..0x6DF, which is 96 values.
            m_stProjres.wMinPdoCobid = 0x680;
            m_stProjres.wMaxPdoCobid = 0x6df;
            m_stProjres.wSizePII = 0x7e0;
            m_stProjres.wSizePIO = 0x7e0;
            m_stProjres.wMaxRxPDOs = 0xfc;
            m_stProjres.wMaxTxPDOs = 0xfc;

            // A baud rate read from the saved root node (LookupFromBytes) is kept.
            if (m_pBaudrate == null)
                m_pBaudrate = Baudrates.GetDefaultBaud();
            m_stCommPar.wBaudrate = m_pBaudrate.Value;
            // Heartbeat and sync defaults; a later SetConfigData overwrites both in the engine.
            m_stCommPar.dwHeartbeatInterval = 200;
            m_stCommPar.dwSyncPeriod = 50; 
            m_stCommPar.dwMinCycletime = 0;
            
            m_pProjectServer.CreateProject(m_stProjectPath, 
                                            m_stProjectName, 
                                            m_stProjres,
                                            m_stCommPar, 
                                            out m_pCurrentProject);

            SetCatalogBasefolders();
            SetMasterNode(NORLATIAConfig.p_MasterName);
        }
        
        private void SetMasterNode(string strKey)
        {
            // The master goes into the engine under m_usMasterID before its wrapper is built, and
            // the wrapper then initializes object 0x1F80.
            GuardedNode pNodeOnStack;
            m_pCurrentProject.AddNode(strKey, m_usMasterID, out pNodeOnStack);
            m_pMaster = new MasterNodeWrapper(this, m_usMasterID, strKey);

            m_pMaster.InitializeObject1F80();
        }
        public NodeWrapper AddNode(CatalogDevice pDevice)
        {
            GuardedNode pGuardedNode = null;
            NodeWrapper pChild = null;
            // Returns null when all 63 slave IDs are in use.
            if (m_lstFreeNodeIDs.Count == 0)
            {
                return null;
            }
 
            // The new slave takes the lowest free ID. The engine node comes first, so the wrapper
            // constructor can read it.
            m_pCurrentProject.AddNode(pDevice.bstrDeviceCatalogKey, m_lstFreeNodeIDs[0], out pGuardedNode);
            //release handle of native object,because I don't require it at moment
            pGuardedNode.Dispose();
            try
            {
                pChild = new NodeWrapper(this, m_lstFreeNodeIDs[0], false, pDevice);
                pChild.RefreshChildren(true);
            }
            catch
            {
                // If building the wrapper fails, the engine node is removed again and the ID stays
                // in the free list.
                m_pCurrentProject.DeleteNode(m_lstFreeNodeIDs[0]);
                throw;
            }

            // IDs in the list are unique, so this removes exactly the first entry.
            _lstFreeNodeIDs.Remove(m_lstFreeNodeIDs[0]);

            m_lstChildren.Add(pChild);
            // Keeps the children sorted by ID for the BinarySearch calls in this class.
            m_lstChildren.Sort();

            return pChild;
        }
        public NodeWrapper CopyNode(NodeWrapper pSourceNode)
        {
            GuardedNode pGuardedNode = null;
            NodeWrapper pClonedNode = null;
            if (m_lstFreeNodeIDs.Count == 0)
            {
                return null;
            }

            // The engine clones the source node under the lowest free ID. The wrapper is cloned
            // separately, renumbered and has its variable IDs erased, so the copy does not share
            // them with the source.
            m_pCurrentProject.CloneNode(pSourceNode._usNodeID, m_lstFreeNodeIDs[0], out pGuardedNode);
            //release handle of native object,because I don't require it at moment
            pGuardedNode.Dispose();
            try
            { 
                NodeWrapper pClone = (NodeWrapper)pSourceNode.Clone(this);
                pClone.SetNodeID(m_lstFreeNodeIDs[0]);
                pClone.EraseVarID();
                pClonedNode = pClone;
            }
            catch
            {
                // Same rollback as in AddNode: the engine node is removed and the ID stays free.
                m_pCurrentProject.DeleteNode(m_lstFreeNodeIDs[0]);
                throw;
            }

            _lstFreeNodeIDs.Remove(m_lstFreeNodeIDs[0]);

            m_lstChildren.Add(pClonedNode);

            m_lstChildren.Sort();

            return pClonedNode;
        }
        public void DeleteNode(NodeWrapper pNode)
        {
            // The ID goes back into the sorted free list, so the next AddNode can reuse it if it
            // is the lowest.
            m_lstFreeNodeIDs.Add(pNode._usNodeID);
            m_lstFreeNodeIDs.Sort();

            m_pCurrentProject.DeleteNode(pNode._usNodeID);

            m_lstChildren.Remove(pNode);
            // The master is told which slave ID went away.
            _pMaster.RestoreObjectsWhenDeletingSlave(pNode._usNodeID);

        }
        public bool ChangeID(ushort usID_from, ushort us_ID_to)
        {
            // The engine renames first; if it throws, the wrappers and the free list are
            // unchanged.
            m_pCurrentProject.ChangeNodeID(usID_from, us_ID_to);
            m_lstChildren.Sort();

            // Found by the old ID, so the list has to be sorted just before this search.
            NodeWrapper pNode = (NodeWrapper)m_lstChildren[m_lstChildren.BinarySearch(usID_from)];
            pNode.SetNodeID(us_ID_to);
            _pMaster.RestoreObjectsWhenDeletingSlave(usID_from);

            // Swaps the IDs in the free list; for example, moving node 5 to 9 removes 9 and adds
            // 5. Both lists are then sorted again.
            m_lstFreeNodeIDs.Remove(us_ID_to);
            m_lstFreeNodeIDs.Add(usID_from);

            m_lstChildren.Sort();
            m_lstFreeNodeIDs.Sort();

            return true;
        }
        public ResultCode CalculatePI(List<IErrorItem> lstErrors)
        {
            ErrorList pErrors = null;

            // Before calculating, the master's entries 0x1F26 and 0x1F27 for each slave (subindex
            // = slave ID) are excluded from the DCF, and each slave's user object list is
            // refreshed.
            foreach (NodeWrapper pSlave in m_lstChildren)
            {
                m_pMaster.GetCANObject(0x1f26, (byte)pSlave._usNodeID)._eForceMode = DCFForceMode.Exclude;
                m_pMaster.GetCANObject(0x1f27, (byte)pSlave._usNodeID)._eForceMode = DCFForceMode.Exclude;
                pSlave._pNodeDevice._pDeviceInformation.SetUserObjectList();
            }

            // The calculation log goes into the project's fbr folder.
            string strLogFileName = Path.Combine(m_stProjectPath, m_stProjectName);
            strLogFileName = Path.ChangeExtension(strLogFileName, "fbr");
            
            Utility.SecureDestinationDir(strLogFileName, true);

            try
            {
                m_pCurrentProject.Calculate(CalculateRule.crLogFile |
                                             CalculateRule.crNone,
                                             out pErrors); 
            }
            catch (COMException) 
            {
                // A COM failure returns Error without adding any items to lstErrors.
                return ResultCode.Error;
            }


            ErrorInfoCoBricks pErrorInfo = new ErrorInfoCoBricks(pErrors);
                
            foreach (IErrorItem pError in pErrorInfo)
            {
                lstErrors.Add(pError);
            }
                
            // Nodes are notified only when there is no error; warnings alone still notify them and
            // give Warning.
            if (pErrorInfo._bError) return ResultCode.Error;
            
            NotifyNodesAfterCalcPI(this);
            
            if (pErrorInfo.Count > 0)
            {
                return ResultCode.Warning;
            }
            else
            {
                return ResultCode.OK;
            }
        }

        
        public void CalculateErrCtrl()
        {
            // Fills in consumed heartbeats and slave assignment. COM errors and the returned error
            // list are ignored.
            ErrorList pErrors = null;

            try
            {
                // Error control is both: the heartbeats the master consumes and the slaves it
                // guards (its slave assignment).
                m_pCurrentProject.Calculate(CalculateRule.crFillInConsHeartbeat | CalculateRule.crFillISlaveAssign,
                                            out pErrors);
            }
            catch (COMException)
            {
            }
        }

        public ResultCode Generate(List<IErrorItem> lstErrors)
        {
            // Each slave writes its restore and identification settings into the data before the
            // DCF is generated.
            foreach (NodeWrapper pChild in m_lstChildren)
            {
               pChild.SetRestoreBehaviorToDCF(m_pMaster);   
               // The identity check shown for the slave goes into the DCF as well, also for a
               // slave whose node dialog was never confirmed.
               pChild.SetIdentificationBehavior();
            }

            ErrorList pErrors = null;

            try
            {
                // Writes the DCF to the temporary path. A COM error with READONLY_ERRORCODE, or
                // any exception that is not a COM exception, gives Readonly; any other COM error
                // gives Error.
                Utility.SecureDestinationDir(Path.GetDirectoryName(m_strDCF_FullPath), false);
                //write dcf-file
                m_pCurrentProject.Generate(m_strDCF_FullPath, GenerateRule.None, out pErrors);

            }
            catch (COMException ex)
            {
                // Any other COM error is reported as Error.
                if (READONLY_ERRORCODE == (uint)ex.ErrorCode)
                {
                    return ResultCode.Readonly;
                }
                return ResultCode.Error;
            }
            catch (Exception)
            {
                return ResultCode.Readonly;
            }


            ErrorInfoCoBricks pErrorInfo = new ErrorInfoCoBricks(pErrors);

            foreach (IErrorItem pError in pErrorInfo)
            {
                lstErrors.Add(pError);
            }

            // Engine errors stop here, before the cobr files are saved and the config data is
            // built.
            if (pErrorInfo._bError) return ResultCode.Error;

            // The cobr files are saved next to the DCF, and the config data is rebuilt from them,
            // the children and the cached comm parameters. A save failure gives Error, and a
            // result that is too large gives DCF_SIZE even when there are warnings.
            if (m_pLGIOCFG_DATA.SaveCoBrickFiles(m_strDCF_FullPath))
            {
                LGIOCFG.Result eResult = m_pLGIOCFG.MakeConfigData(m_pLGIOCFG_DATA, m_lstChildren, m_stCommPar);
                                    
                if (eResult == LGIOCFG.Result.DCF_TOOLARGE)
                {
                    return ResultCode.DCF_SIZE;
                }

                if (pErrorInfo.Count > 0)
                {
                    return ResultCode.Warning;
                }

                return ResultCode.OK;
            }
            
            return ResultCode.Error;

        }

        public enum Errors
        {
            OK,
            NodeIDinUse,
            IllegalNodeID,
            CoBrickError,
            IOTreeError,
        }

        /// <summary>
        /// The methods of this class return only OK, Warning, Error, Readonly and DCF_SIZE.
        /// </summary>
        public enum ResultCode
        {
            OK,
            Warning,
            Error,
            Readonly,
            DCF_SIZE,
            IOTREE_SIZE,
            Exception,
            RecoverError,
        }

        public enum StackResultCode
        {
            OK,
            NoSpace,
            CoBrick,
        }


        public override string ToString()
        {
            return "Project root";
        }

        public CatalogKeyToNodeId[] ReloadDCF(out ErrorInfoCoBricks pErrors)
        {
            // Entry 0 is the master and entries 1..n are the children in list order; for example,
            // two slaves give three entries. The engine project is cleared and reloaded from the
            // DCF with this list, and the list is returned. The result code of UploadDCF is
            // dropped, so errors are seen only through pErrors.
            CatalogKeyToNodeId[] lstTemp = new CatalogKeyToNodeId[m_lstChildren.Count + 1];

            lstTemp[0].bstrDeviceCatalogKey = _pMaster._stEDS.bstrDeviceCatalogKey;
            lstTemp[0].dwNodeID = _usMasterID;

            for (int i = 1; i <= m_lstChildren.Count; i++)
            {
                NodeWrapper pChild = m_lstChildren[i - 1] as NodeWrapper;
                lstTemp[i].bstrDeviceCatalogKey = pChild._str_EDS_Key;
                lstTemp[i].dwNodeID = pChild._usNodeID;
            }

            m_pCurrentProject.Clear(); 

            SetCatalogBasefolders();

            m_aryDevKeyAndIDsToLoad = lstTemp;

            UploadDCF(out pErrors); 

            // Reset after the upload, so a later UploadDCF does not reuse this list.
            m_aryDevKeyAndIDsToLoad = null;

            return lstTemp;
        }
        public ResultCode UploadDCF(out ErrorInfoCoBricks pErrorInfo)
        {
            ErrorList pErrors = null;

            try
            {
                // Loads the DCF at the temporary path into the current project for the listed
                // devices and IDs. An error item gives Error, warning items alone give Warning.
                m_pLGIOCFG_DATA.Upload(m_strDCF_FullPath, m_aryDevKeyAndIDsToLoad, m_pCurrentProject, out pErrors);

                pErrorInfo = new ErrorInfoCoBricks(pErrors); 

                if (pErrorInfo._bError)
                {
                    return ResultCode.Error;
                }
                else
                {
                    if (pErrorInfo.Count > 0) return ResultCode.Warning;
                    return ResultCode.OK;
                }
            }
            catch (COMException)
            {
                // On a COM failure, pErrorInfo wraps whatever error list the failed call left
                // behind.
                pErrorInfo = new ErrorInfoCoBricks(pErrors);
                return ResultCode.Error;
            }
        }
        public bool CheckObject1000(ushort usNodeID)
        {
            GuardedNode pGuardedNode = null;

            // The node handle is disposed in the finally block whether or not the read succeeds.
            // An exception from GetNode itself is not caught here.
            m_pCurrentProject.GetNode(usNodeID, out pGuardedNode);

            try
            {
                ObjectIndex stIndex;
                stIndex.dwMainIndex = 0x1000;
                stIndex.dwSubIndex = 0x00;
                
                try
                {
                    String strValue;
                    // Reading object 0x1000 subindex 0 is the only test: a successful read gives
                    // true and a COM exception gives false. The value read is not used.
                    pGuardedNode.GetObjectValue(stIndex, out strValue);
                    return true;
                }
                catch (COMException)
                {
                    return false;
                }
            }
            finally
            {
                if (pGuardedNode != null) pGuardedNode.Dispose();
            }
        }
        public void Backup()
        {
            // Clones each child with this project as parent and copies the free ID list. The
            // snapshot is later read by UpdateAllIoTree and restored by Revert.
            ArrayList aryBackUpTree = new ArrayList();

            foreach (NodeWrapper pChild in m_lstChildren)
            {
                aryBackUpTree.Add(pChild.Clone(this));
            }

            m_pBackupData = new BackUpData(new List<ushort>(m_lstFreeNodeIDs), aryBackUpTree);
        }

        /// <summary>
        /// Snapshot of the children and free IDs taken by Backup.
        /// </summary>
        private class BackUpData
        {
            private List<ushort> m_lstFreeNodeIDs;
            private ArrayList m_aryBackupArray;

            public List<ushort> _lstFreeNodeIDs
            {
                get
                {
                    return m_lstFreeNodeIDs;
                }
            }

            public ArrayList _aryBackupArray
            {
                get
                {
                    return m_aryBackupArray;
                }
            }

            public BackUpData(List<ushort> lstFreeIDs, ArrayList pBackUpTree)
            {
                m_lstFreeNodeIDs = lstFreeIDs;
                m_aryBackupArray = pBackUpTree;
            }
        }

        public void Revert()
        {
            // Replaces the children and free IDs with the snapshot from Backup, dropping every
            // change made since then; the snapshot can be used only once. The old list is cleared
            // before the swap and is not the snapshot list.
            m_lstChildren.Clear();
            m_lstChildren = m_pBackupData._aryBackupArray;

            m_lstFreeNodeIDs = m_pBackupData._lstFreeNodeIDs;

            m_pBackupData = null;
        }

        public override bool Accept(ReloadChildrenVisitor pVisitor)
        {
            return pVisitor.Visit(this);
        }

        public override bool Accept(TakeOverVisitor pVisitor)
        {
            return pVisitor.Visit(this);
        }

        /// <summary>
        /// Location and instance of a project put aside by Push: aryPaths[0] is the folder and
        /// aryPaths[1] the name.
        /// </summary>
        public class SavedProject
        {
            public GuardedProject m_pSavedProjectInstance;
            public string m_strPath;
            public string m_strName;

            public SavedProject(string[] aryPaths, GuardedProject pProject)
            {
                m_strPath = aryPaths[0];
                m_strName = aryPaths[1];
                m_pSavedProjectInstance = pProject;
            }
        }
    }
}
