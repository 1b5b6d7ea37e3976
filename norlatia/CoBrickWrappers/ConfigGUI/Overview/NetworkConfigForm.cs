using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ModuleDialog;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.MasterSettingGUI;
using norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI;
using norlatia.CoBrickWrappers.Misc;
using norlatia.CoBrickWrappers.ThreadGuarding;
using norlatia.Exceptions;
using norlatia.Misc;

namespace norlatia.CoBrickWrappers.ConfigGUI.Overview
{
    /// <summary>
    /// The network configuration dialog opened by the overview's Settings button. It shows the
    /// master and the slaves, adds slaves from the catalog, copies, removes and renumbers them,
    /// opens the master, node or module dialog, and imports or exports a slave's DCF. Every change
    /// goes straight into the project; the overview backs the project up before and reverts it on
    /// Cancel. OK compiles the project and regenerates the configuration data, and stays open when
    /// that fails.
    /// </summary>
    public partial class NetworkConfigForm : Form
    {
        private const string MSG_PDO_TRANSTYPE_CORRECTED =
            "Node {0}: the transmission type of a PDO was not supported by the device and has been corrected.";

        private ProjectWrapper m_pProject;

        /// <summary>
        /// The list the overview handed over with SetErrors. It is changed in place, because the
        /// overview shows this same list after OK.
        /// </summary>
        private List<IErrorItem> m_lstErrors = new List<IErrorItem>();

        /// <summary>
        /// Set while the node ID box is filled, so filling it does not renumber the node.
        /// </summary>
        private bool m_bUpdating;

        public NetworkConfigForm(ProjectWrapper pProject)
        {
            InitializeComponent();

            m_pProject = pProject;
            bckWorker.Project = pProject;

            ctrlMasterHeader.SetMaster(m_pProject._pMaster);

            // Network-dialog mode: the picker offers the core and the user devices.
            ctrlCatalog.SetCatalogManagerMain(m_pProject._frmCatManMain, true);

            RefreshNodes(null);
        }

        /// <summary>
        /// Shows the given errors. The list is kept and changed in place: errors of removed slaves
        /// are dropped, DCF import errors added, and on OK it is refilled with the compile result.
        /// </summary>
        public void SetErrors(List<IErrorItem> lstErrors)
        {
            m_lstErrors = lstErrors;
            ctrlErrorList.SetErrorInformation(m_lstErrors);
        }

        private NodeWrapper SelectedNode
        {
            get { return nodeBindingSource.Current as NodeWrapper; }
        }

        /// <summary>
        /// Rebinds the slave grid to the project's slaves, ordered by node ID, and selects pSelect
        /// if it is still there.
        /// </summary>
        private void RefreshNodes(NodeWrapper pSelect)
        {
            List<NodeWrapper> lstNodes = new List<NodeWrapper>();
            foreach (NodeWrapper pNode in m_pProject._lstChildren)
                lstNodes.Add(pNode);
            lstNodes.Sort();

            // The grid lets go of the binding meanwhile: Mono's grid keeps its current cell on a
            // row that the new list may not have.
            m_gridNodes.DataSource = null;
            nodeBindingSource.DataSource = lstNodes;
            m_gridNodes.DataSource = nodeBindingSource;

            int iPos = (pSelect == null) ? -1 : lstNodes.IndexOf(pSelect);
            if (iPos >= 0)
                nodeBindingSource.Position = iPos;

            UpdateButtons();
        }

        private void UpdateButtons()
        {
            NodeWrapper pNode = SelectedNode;
            bool bFreeID = m_pProject._lstFreeNodeIDs.Count != 0;
            List<CatalogDevice> lstDevices = ctrlCatalog._lstSelectedDevices;

            m_btnAdd.Enabled = bFreeID && lstDevices != null && lstDevices.Count != 0;
            m_btnConfigure.Enabled = pNode != null;
            m_btnRemove.Enabled = pNode != null;
            m_cmbNodeID.Enabled = pNode != null;
            // A stand-in for a missing or broken device has no device data to copy or exchange.
            m_btnCopy.Enabled = bFreeID && pNode != null && !(pNode is EmptyNode);
            m_btnImportDCF.Enabled = m_btnExportDCF.Enabled = pNode != null && !(pNode is EmptyNode);

            // The box offers the free IDs and the node's own one.
            m_bUpdating = true;
            m_cmbNodeID.Items.Clear();
            if (pNode != null)
            {
                foreach (ushort usID in pNode._lstNodeIDList)
                    m_cmbNodeID.Items.Add(usID);
                m_cmbNodeID.SelectedItem = pNode._usNodeID;
            }
            m_bUpdating = false;
        }

        /// <summary>
        /// COM errors are translated and the messages of the plug-in's own exceptions shown as
        /// they are; anything else is logged and reported with strUnknown.
        /// </summary>
        private void ShowException(Exception ex, string strUnknown)
        {
            if (ex is COMException)
            {
                Utility.ShowErrorMessage(this, ErrorTranslator.Translate((COMException)ex));
            }
            else if (ex is ApplicationException)
            {
                Utility.ShowErrorMessage(this, ex.Message);
            }
            else
            {
                ExceptionLogger.WriteException(ex);
                Utility.ShowErrorMessage(this, strUnknown);
            }
        }

        /// <summary>
        /// Tells what was adjusted while a new slave got its default settings.
        /// </summary>
        private void ShowAddWarnings(NodeWrapper pNode)
        {
            StringBuilder strbWarnings = new StringBuilder();

            foreach (SlaveWarnings eWarning in pNode._lstWarnings)
            {
                string strFormat;
                switch (eWarning)
                {
                    case SlaveWarnings.SyncAdjusted:
                        strFormat = Messages.ERMSG_NET_ADDSLAVE_SYNC_110Per;
                        break;
                    case SlaveWarnings.SyncSetToLowLimit:
                        strFormat = Messages.ERMSG_NET_ADDSLAVE_SYNC_LOW;
                        break;
                    case SlaveWarnings.HB_OutOfSync:
                        strFormat = Messages.NET_SLAVE_HB_OUTOFSYNC;
                        break;
                    case SlaveWarnings.HB_NoValidSetting:
                        strFormat = Messages.NET_ADD_NOHB;
                        break;
                    default:
                        strFormat = MSG_PDO_TRANSTYPE_CORRECTED;
                        break;
                }
                strbWarnings.AppendLine(string.Format(strFormat, pNode._usNodeID));
            }

            if (strbWarnings.Length != 0)
                Utility.ShowWarningMessage(this, strbWarnings.ToString());
        }

        /// <summary>
        /// Drops the errors reported for a node that is no longer in the network.
        /// </summary>
        private void RemoveErrorsOfNode(ushort usNodeID)
        {
            m_lstErrors.RemoveAll(delegate(IErrorItem pError) { return pError._usNodeID == usNodeID; });
            ctrlErrorList.ResetBinding();
        }

        #region Slaves

        private void m_btnAdd_Click(object sender, EventArgs e)
        {
            // Copied, because the catalog control replaces its selection list on every change.
            List<CatalogDevice> lstDevices = new List<CatalogDevice>(ctrlCatalog._lstSelectedDevices);
            NodeWrapper pLastAdded = null;

            Cursor.Current = Cursors.WaitCursor;
            foreach (CatalogDevice pDevice in lstDevices)
            {
                NodeWrapper pNode;
                try
                {
                    pNode = m_pProject.AddNode(pDevice);
                }
                catch (Exception ex)
                {
                    ShowException(ex, Messages.ERMSG_NET_SL_ADD_UNKNOWN_ERR);
                    break;
                }

                // No node ID between 1 and 63 is left.
                if (pNode == null)
                    break;

                pLastAdded = pNode;
                ShowAddWarnings(pNode);
            }

            // The master's consumer heartbeat times follow the slaves.
            m_pProject.CalculateErrCtrl();
            RefreshNodes(pLastAdded != null ? pLastAdded : SelectedNode);
        }

        private void m_btnCopy_Click(object sender, EventArgs e)
        {
            NodeWrapper pSource = SelectedNode;
            NodeWrapper pCopy = null;

            try
            {
                pCopy = m_pProject.CopyNode(pSource);
                m_pProject.CalculateErrCtrl();
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_NET_SL_ADD_UNKNOWN_ERR);
            }

            RefreshNodes(pCopy != null ? pCopy : pSource);
        }

        private void m_btnRemove_Click(object sender, EventArgs e)
        {
            NodeWrapper pNode = SelectedNode;

            // PLC variables assigned to the slave's terminals are lost with it.
            if (pNode._bIsVarAssigned &&
                DialogResult.No == Utility.ShowQueryContinueMessage(this, Messages.ERMSG_MSG_REMOVE_TERMINAL_WITH_VAR))
                return;

            try
            {
                m_pProject.DeleteNode(pNode);
                RemoveErrorsOfNode(pNode._usNodeID);
                m_pProject.CalculateErrCtrl();
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_NET_SL_RM_UNKNOWN_ERR);
            }

            RefreshNodes(null);
        }

        private void m_cmbNodeID_SelectionChangeCommitted(object sender, EventArgs e)
        {
            NodeWrapper pNode = SelectedNode;
            if (m_bUpdating || pNode == null || m_cmbNodeID.SelectedItem == null)
                return;

            ushort usNewID = (ushort)m_cmbNodeID.SelectedItem;
            if (usNewID == pNode._usNodeID)
                return;

            try
            {
                m_pProject.ChangeID(pNode._usNodeID, usNewID);
                m_pProject.CalculateErrCtrl();
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_ID_UNKOWN_ERR);
            }

            RefreshNodes(pNode);
        }

        private void m_gridNodes_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only the alias can be edited, and it is refused when longer than 18 UTF-8 bytes.
            e.ThrowException = false;
            m_gridNodes.CancelEdit();
            Utility.ShowErrorMessage(this, string.Format(Messages.ERMSG_NET_CFG_TOOLONG_ALIAS, Defines.MAX_ALIAS_CHARS));
        }

        private void nodeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void ctrlCatalog_SelectedDeviceChanged(object sender, CatalogControl.CatalogControlEvent e)
        {
            UpdateButtons();
        }

        #endregion

        #region Node dialogs

        private void m_btnMaster_Click(object sender, EventArgs e)
        {
            MasterConfigForm frmMaster;
            try
            {
                // The platform of the current PLC model decides which master dialog is used.
                frmMaster = m_pProject._pIodManager.Platform.New_MasterConfigDialog();
                frmMaster.Initialize(m_pProject._pMaster);
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_NET_MT_CFG_DLG_OPN_ERR);
                return;
            }

            try
            {
                frmMaster.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_NET_MT_CFG_DLG_UNKNOWN_ERR);
            }
            finally
            {
                frmMaster.Dispose();
            }

            // The baud rate may have changed, and with it the slaves' settings.
            ctrlMasterHeader.SetMaster(m_pProject._pMaster);
            RefreshNodes(SelectedNode);
        }

        private void m_btnConfigure_Click(object sender, EventArgs e)
        {
            ConfigureNode(SelectedNode);
        }

        private void m_gridNodes_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click on the alias starts editing it instead.
            if (e.RowIndex >= 0 && e.ColumnIndex != aliasColumn.Index)
                ConfigureNode(SelectedNode);
        }

        /// <summary>
        /// Opens the module dialog for a modular device and the node dialog for any other.
        /// </summary>
        private void ConfigureNode(NodeWrapper pNode)
        {
            if (pNode == null)
                return;

            EmptyNode pEmpty = pNode as EmptyNode;
            if (pEmpty != null)
            {
                if (pEmpty._eState == EmptyNode.ErrorState.Missing)
                    Utility.ShowErrorMessage(this, string.Format(Messages.ERMSG_NET_EDS_MISSING, pEmpty._str_EDS_Key));
                else
                    Utility.ShowErrorMessage(this, pEmpty._strNodeName);
                return;
            }

            Form frmNode;
            try
            {
                ModularDevice pModular = pNode._pNodeDevice as ModularDevice;
                if (pModular != null)
                    frmNode = new ModuleStructure(NonModularConfiguration, pModular);
                else
                    frmNode = new NodeConfigForm(pNode);
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_NET_SL_CFG_DLG_OPN_ERR);
                return;
            }

            try
            {
                // The node dialog's changes are undone when it does not end with OK: a copy of the
                // slave taken with its backup writes its PDOs and values back and takes its place.
                NodeWrapper pBackup = null;
                if (frmNode is NodeConfigForm)
                {
                    pNode.Backup();
                    pBackup = (NodeWrapper)pNode.Clone(m_pProject);
                }
                if (frmNode.ShowDialog(this) != DialogResult.OK && pBackup != null)
                {
                    pBackup.Revert();
                    pBackup.RefreshChildren(true);
                    m_pProject._lstChildren[m_pProject._lstChildren.IndexOf(pNode)] = pBackup;
                    pNode = pBackup;
                }

                // The module dialog changes modules and PDO mappings in place; the node's PDOs and
                // terminals are read again. The node dialog does this itself on OK.
                if (frmNode is ModuleStructure)
                    pNode.RefreshChildren(true);
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_NET_SL_CFG_DLG_UNKNOWN_ERR);
            }
            finally
            {
                frmNode.Dispose();
            }

            RefreshNodes(pNode);
        }

        /// <summary>
        /// The module dialog's "More..." button: the full node dialog for the same node. The node
        /// stays the same object, so it is returned as it is.
        /// </summary>
        private NodeWrapper NonModularConfiguration(NodeWrapper pCurrent, Control pParent)
        {
            using (NodeConfigForm frmNode = new NodeConfigForm(pCurrent))
            {
                frmNode.ShowDialog(pParent);
            }
            return pCurrent;
        }

        #endregion

        #region DCF

        private void m_btnExportDCF_Click(object sender, EventArgs e)
        {
            NodeWrapper pNode = SelectedNode;

            dlgExportDCF.FileName = pNode._str_EDS_Key + "." + Defines.COBRICK_DCF_EXT;
            if (dlgExportDCF.ShowDialog(this) != DialogResult.OK)
                return;

            try
            {
                using (IEditDevice pDevice = pNode.GetCoBrickInterface())
                {
                    pDevice.ExportDCF(dlgExportDCF.FileName);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_UNKNOWN_ERROR);
            }
        }

        private void m_btnImportDCF_Click(object sender, EventArgs e)
        {
            NodeWrapper pNode = SelectedNode;

            if (dlgImportDCF.ShowDialog(this) != DialogResult.OK)
                return;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                Belrilor.BrickInterop.CanOpen.ErrorList pErrors;
                pNode.ImportDCF(dlgImportDCF.FileName, out pErrors);
                ErrorInfoCoBricks pErrorInfo = new ErrorInfoCoBricks(pErrors, pNode._str_EDS_Key);

                // The imported values may change the PDOs and their mapping, so the slave's
                // wrapper is built again from the node, as after loading a project, with its PDOs'
                // terminals as when a slave is added.
                NodeWrapper pNewNode = new NodeWrapper(m_pProject, pNode._usNodeID, true);
                pNewNode.RefreshChildren(true);
                pNewNode._strAliasName = pNode._strAliasName;
                m_pProject._lstChildren[m_pProject._lstChildren.IndexOf(pNode)] = pNewNode;
                pNode = pNewNode;

                m_lstErrors.AddRange(pErrorInfo);
                ctrlErrorList.ResetBinding();
            }
            catch (Exception ex)
            {
                ShowException(ex, Messages.ERMSG_UNKNOWN_ERROR);
            }

            m_pProject.CalculateErrCtrl();
            RefreshNodes(pNode);
        }

        #endregion

        #region Closing

        private void NetworkConfigForm_Load(object sender, EventArgs e)
        {
            btnHelp.SetForm(this);
        }

        /// <summary>
        /// OK compiles the project and regenerates the configuration data. The dialog stays open
        /// when that fails, so the user can correct the network or cancel.
        /// </summary>
        private void NetworkConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While compiling, the controls are locked and the wait cursor is on; closing waits.
            if (UseWaitCursor)
            {
                e.Cancel = true;
                return;
            }

            if (DialogResult != DialogResult.OK)
                return;

            // Compiling would first recover the stand-ins of missing devices from the last
            // generated configuration, which drops the changes made here.
            if (!m_pProject._bAllSlaveLoaded)
            {
                Utility.ShowErrorMessage(this, Messages.ERMSG_NET_MISSINGSLAVES);
                e.Cancel = true;
                return;
            }

            List<IErrorItem> lstErrors = null;
            ProjectWrapper.ResultCode eResult;
            try
            {
                eResult = bckWorker.ProjectCompile(out lstErrors);
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteException(ex);
                Utility.ShowErrorMessage(this, Messages.ERMSG_NET_CFG_AFTERCOMPILE_ERROR);
                e.Cancel = true;
                return;
            }
            finally
            {
                // The compile enables every control again when it ends; the buttons follow the
                // selection.
                UpdateButtons();
            }

            // The compile result replaces the errors shown so far.
            if (lstErrors != null)
            {
                m_lstErrors.Clear();
                m_lstErrors.AddRange(lstErrors);
                ctrlErrorList.ResetBinding();
            }

            switch (eResult)
            {
                case ProjectWrapper.ResultCode.OK:
                case ProjectWrapper.ResultCode.Warning:
                    break;
                case ProjectWrapper.ResultCode.Error:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_NET_COMPILEERROR);
                    e.Cancel = true;
                    break;
                case ProjectWrapper.ResultCode.Readonly:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_DOC_PATH_GENERATE_DCF);
                    e.Cancel = true;
                    break;
                case ProjectWrapper.ResultCode.DCF_SIZE:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_NET_CFG_DCF_TOOLARGE);
                    e.Cancel = true;
                    break;
                case ProjectWrapper.ResultCode.IOTREE_SIZE:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_GEN_TOO_MANY_ITEMS);
                    e.Cancel = true;
                    break;
                default:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_NET_CFG_AFTERCOMPILE_ERROR);
                    e.Cancel = true;
                    break;
            }
        }

        #endregion
    }
}
