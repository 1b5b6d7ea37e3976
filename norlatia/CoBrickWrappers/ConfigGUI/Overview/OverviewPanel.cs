using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using ComSystem.IODriver.Library;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Exceptions;
using norlatia.CatalogManager;
using norlatia.CoBrickWrappers.ConfigGUI.MainWindow;

namespace norlatia.CoBrickWrappers.ConfigGUI.Overview
{
    /// <summary>
    /// UserControl for the Overview Configuration Panel where 
    /// the current state of all nodes can be checked (devices and 
    /// their running state) and any warning or error conditions 
    /// can viewed.  The MasterHeader is also shown.<br></br>
    /// 
    /// In addition to the status areas, the Overview control offers 
    /// navigation buttons to:<br></br>
    /// 
    /// - Configure CANopen Network Values<br></br>
    /// - Open Catalog Manager<br></br>
    /// - Launch the monitoring application<br></br>
    ///</summary>
    public partial class OverviewPanel : UserControl
    {
        #region member variables

        /// <summary>
        /// The name of the help file, located in the base folder.
        /// </summary>
        private const string HELP_FILENAME = "CANopen Manual.chm";

        /// <summary>
        /// The project that is currently opened.
        /// </summary>
        private ProjectWrapper m_pProject;

        /// <summary>
        /// The root of the host's IO tree, where an alias typed in the grid is handed on.
        /// </summary>
        private IOTreeNode m_pRootNode;

        /// <summary>
        /// The manager that manages this control..
        /// </summary>
        private IodManager m_pManager;

        /// <summary>
        /// The list of detected errors for this configuration.
        /// </summary>
        private List<IErrorItem> m_lstErrors;

        #endregion

        #region member properties

        /// <summary>
        /// Set the member variable m_pProject to project
        /// </summary>
        public ProjectWrapper _pProject
        {
            // The project must be set before Initialize, Settings or the catalog actions run,
            // since all of them read it without a null check.
            set { m_pProject = value; }
        }

        /// <summary>
        /// Set the member variable m_pRootNode to rootNode
        /// </summary>
        public IOTreeNode _pRootNode
        {
            set { m_pRootNode = value; }
        }

        /// <summary>
        /// Set the member variable m_pManager to manager
        /// </summary>
        public IodManager _pManager
        {
            // The manager provides the catalog resource lock and the about dialog.
            set { m_pManager = value; }
        }
        #endregion

        /// <summary>
        /// Set the currently detected errors that the errorlistcontrol on this control should display.
        /// </summary>
        /// <param name="lstMismatches">The current errors in the configuration.</param>
        public void SetErrors(List<IErrorItem> lstMismatches)
        {
            // A null list and an empty list both hide the error panel. The list, even when null,
            // is still handed to the error control.
            m_lstErrors = lstMismatches;
            if (m_lstErrors == null)
                pnlError.Visible = false;
            else if (m_lstErrors.Count != 0)
                pnlError.Visible = true;
            else
                pnlError.Visible = false;

            // The error control gets this same list reference.
            ctrlErrorListControl.SetErrorInformation(m_lstErrors);
        }

        /// <summary>
        /// Constructs the <see cref="OverviewPanel"/>.
        /// </summary>
        public OverviewPanel()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Eventhandler for clicking the Configure button.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The detailed event information.</param>
        private void Configure_Click(object sender, EventArgs e)
        {
            // ApplicationException messages are shown to the user as they are. Any other exception
            // is logged and only a generic message is shown.
            try
            {
                Settings();
            }
            catch (ApplicationException ex)
            {
                Utility.ShowErrorMessage(this, ex.Message);
            }
            catch(Exception ex)
            {
                ExceptionLogger.WriteException(ex);
                Utility.ShowErrorMessage(this,Messages.ERMSG_UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Apply changes the user made into the project.
        /// </summary>
        private void Settings()
        {
            // The caller's cursor is saved so the finally block restores it on every path,
            // including the early return after OK.
            Cursor currCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Show message if size of DCF is near limit      
                if (m_pProject._bShowDCFSizeWarning)
                    Utility.ShowWarningMessage(this, Messages.ERMSG_DCF_PREV_TOOLARGE);

                // Remember the original configuration, in case we need to revert (eg the user pressed cancel)
                m_pProject.Backup();

                // Backup the current project, in case the user pressed cancel.
                m_pProject.Push();

                // Apply any changes the user made.

                NetworkConfigForm frmNetworkConfig = new NetworkConfigForm(m_pProject);
                // If ShowDialog throws, the result stays None and is never treated as OK.
                DialogResult dlgRes = DialogResult.None; 
                // The dialog gets a copy, so whatever it does to the list leaves m_lstErrors
                // untouched for the cancel path below. m_lstErrors must already be non-null,
                // because the List constructor throws on null.
                List<IErrorItem> lstCurrErrors = new List<IErrorItem>(m_lstErrors);

                try
                {
                    frmNetworkConfig.SetErrors(lstCurrErrors);

                    // This should suspend databinding while the dialog is open
                    ctrlErrorListControl.SuspendBinding();

                    // Launch the network configuration wizard.
                    dlgRes = frmNetworkConfig.ShowDialog(this.Parent);

                    if (dlgRes == DialogResult.OK)
                    {
                        // The wait cursor is set again because the modal dialog's message loop can
                        // reset it, and the commit and rebuild below can take time.
                        Cursor.Current = Cursors.WaitCursor;

                        // Commit first, then rebuild the tree, then refill the table, so each step
                        // reads the confirmed project.
                        m_pProject.Confirm();
                        
                        // Rebuild the tree in the main form to reflect any changes the user may have done
                        m_pProject.UpdateAllIoTree();

                        //populate table and send to the error control.
                        Initialize();
                        
                        //show the errors in the error control
                        SetErrors(lstCurrErrors);

                        if (m_pProject._bShowDCFSizeWarning)
                            m_pProject._bShowDCFSizeWarning = false;

                        // Returning here skips the Revert and Pop below, so the user's changes are
                        // kept only when the dialog ends with OK and nothing threw.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while the dialog is open or while its changes are applied falls
                    // through to the revert below, so the project goes back to its state before
                    // the dialog.
                    ExceptionLogger.WriteException(ex);
                    Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_UNKNOWN_ERROR);
                }

                // The user hit cancel, restore to our previous state
                m_pProject.Revert();
                // Revert undoes Backup and Pop undoes Push. Every path that gets here has called
                // both.
                m_pProject.Pop();

                //restore ovverview.ErrorControl to original
                SetErrors(m_lstErrors);
                
                //restore ovverview.ControlPanel to original
                Initialize();
            }
            catch (Exception ex)
            {
                ExceptionLogger.WriteException(ex);
                Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_OVERVIEW_NETCFG_DLG_OPN_ERROR);
            }
            finally
            {
                Cursor.Current = currCursor;
            }
        }
        
        /// <summary>
        /// Performs the following function:<br></br>
        /// 
        /// -populates the nodeWrapperDataGridView and MasterHeader<br></br>
        /// 
        /// </summary>
        ///<remarks>
        /// Used to initialize the variables of this usercontrol.
        ///</remarks>
        public void Initialize()
        {
            // clear the datatable and reset/unbind
            // The grid lets go of the binding meanwhile: Mono's grid fails when the list under it
            // is replaced.
            nodeWrapperDataGridView.DataSource = null;
            nodeWrapperBindingSource.SuspendBinding();
            // Detaching the old source first means the grid holds no rows bound to the previous
            // child list while the new one is built.
            nodeWrapperBindingSource.DataSource = null;
            
            // Set the master into the ctrlMasterHeader.
            ctrlMasterHeader.SetMaster(m_pProject._pMaster);

            // Copy the tree and its children for use as a datasource.
            List<NodeWrapper> tempList = new List<NodeWrapper>(); 

            // The grid is bound to a new list, so adding or removing project children shows up
            // only after Initialize runs again.
            foreach (NodeWrapper child in m_pProject._lstChildren)
                tempList.Add(child);

            // The icon in the dataGridview wouldn't appear with a NullValue in this case, so we
            // need to set it via the DefaultCellStyle.
            dataGridViewImageColumn1.DefaultCellStyle.NullValue = imgIcon.Images[0];

            // Set the dataGridView's datasource.
            nodeWrapperBindingSource.DataSource = tempList;
            // This pairs with the SuspendBinding call at the top of this method.
            nodeWrapperBindingSource.ResumeBinding();
            nodeWrapperDataGridView.DataSource = nodeWrapperBindingSource;

            // Set the display widths to the width of the contents.
            if (m_pProject._lstChildren.Count > 0)
                nodeWrapperDataGridView.AutoResizeColumns();
        }

        /// <summary>
        /// Performs the following actions:<br></br>
        /// Displays the Catalog Manager Dialog.<br></br>
        /// Updates the IO tree and errors after a recovery, or scans for removed devices.
        /// </summary>
        private void OpenCatalogManager()
        {
            //The resource is free, open catalog manager
            if(m_pManager.m_pResourceLock.IsResourceFree())
            {
                //Load the catalog manager main
                List<CatalogMinorErrorInfo> lstIn;
                // The catalog main object has to be loaded before the catalog form is given it
                // below.
                m_pProject._frmCatManMain.Load(out lstIn, m_pProject);

                //Start catalog manager
                CatalogManagerForm frmCatalogManager = new CatalogManagerForm();
                frmCatalogManager._pProject = m_pProject;

                //Initialize Catmanagerform with respective catalogMainform
                frmCatalogManager.
                    SetCatalogManagerMain(m_pProject._frmCatManMain);

                // The dialog is modal, so the recovery flags read below already hold their final
                // values.
                frmCatalogManager.ShowDialog(this);

                // Recovery of some invalid settings took place
                if (frmCatalogManager._bRecoveryTried == true)
                {
                    // Only update the tree if the recovery delivered no errors
                    if (frmCatalogManager._pRecoverErrors.Count == 0)
                    {
                        // The tree is rebuilt only when recovery reported no errors. The recovery
                        // errors are shown either way.
                        m_pProject.UpdateAllIoTree();
                    }

                    // show the errors delivered by the recovery on the overview panel
                    SetErrors(frmCatalogManager._pRecoverErrors);

                    //restore ovverview.ControlPanel
                    Initialize();
                }
                else
                {
                    // When no recovery was tried, the project is checked for devices the catalog
                    // no longer holds.
                    ScanForRemovedDevices();
                }
            }
            // otherwise say you can't modify devices as someone else is doing it.
            else
            {
                // The resource lock is held elsewhere, so the catalog is not opened at all.
                Utility.ShowErrorMessage(this, Messages.ERMSG_NET_CATALOG_LOCKED);
            }
        }

        /// <summary>
        /// Scan the project for devices that are no longer present in the catalog.
        /// </summary>
        private void ScanForRemovedDevices()
        {
            // Removals go to a copy because m_lstErrors is enumerated in the loop below, and
            // removing from the list being enumerated would throw.
            List<IErrorItem> lstCurrErrors = new List<IErrorItem>(m_lstErrors);

            CatalogDevice pCurrDevice;

            //Check each node for a device in the catalog
            foreach (NodeWrapper node in m_pProject._lstChildren)
            {
                //get the catalog device with which the node is associated
                pCurrDevice = m_pProject._frmCatManMain.GetDevice(node._str_EDS_Key);

                //if device is null - device isnt there
                if (pCurrDevice == null)
                {
                    //Set the state to missing eds.
                    ((EmptyNode)node)._eState = EmptyNode.ErrorState.Missing;

                    // remove all old errors from current error list         
                    foreach (IErrorItem currErrorItem in m_lstErrors)
                    {
                        // for all the items with same ID NODEID
                        if (currErrorItem._usNodeID == node._usNodeID)
                        {
                            // remove them from the current error list
                            lstCurrErrors.Remove(currErrorItem);
                        }
                    }

                    //Add a wrapper for the error node.
                    lstCurrErrors.Add(new MissingDevice((EmptyNode)node));
                }
            }

            //Remove all device errors from neterrors object
            ctrlErrorListControl.SuspendBinding();
            // The list is cleared and refilled in place rather than replaced, so the same list
            // object stays in m_lstErrors.
            m_lstErrors.Clear();

            //Add all localerror elements 
            m_lstErrors.AddRange(lstCurrErrors);

            //restore ovverview.ErrorControl
            SetErrors(m_lstErrors);
            // This rebinds the error control after the SuspendBinding call above.
            ctrlErrorListControl.ResetBinding();
        }


        /// <summary>
        /// Show the catalog manager dialog
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs" /> object holding detailed event information.</param>
        private void m_Catalog_Click(object sender, EventArgs e)
        {
            try
            {
                OpenCatalogManager();
            }
            catch(Exception ex)
            {
                ExceptionLogger.WriteException(ex);
                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Launch the monitoring application.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs" /> object holding detailed event information.</param>
        /// <remarks>
        /// Will display an error message if the monitoring application can't be launched.
        /// </remarks>
        private void btnMonitor_Click(object sender, EventArgs e)
        {
            Process p = new Process();
            p.StartInfo.FileName = NORLATIAConfig._strMonitorExecutable;

            bool results = false;
            
            try
            {
                // Start can throw, for example when the file can't be found, or it can return
                // false. Both cases end in the same message.
                results = p.Start();
            }
            catch
            {
                results = false;
            }

            if (!results)
                Utility.ShowErrorMessage(this, Messages.ERMSG_OVV_MONITOR_FAIL);
        }

        /// <summary>
        /// Finish setting up the overview panel once the control has been loaded.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs" /> object holding detailed event information.</param>
        /// <remarks>
        /// The monitoring button, the datagridview columns and the help button 
        /// are set up during these initialization steps.
        /// </remarks>
        private void OverviewPanel_Load(object sender, EventArgs e)
        {
            // In the designer, the runtime configuration and project are not set up, so this setup
            // runs only at run time.
            if (!this.DesignMode)
            {
                // Don't show the monitoring button if no executable has been specified
                btnMonitor.Visible = (NORLATIAConfig._strMonitorExecutable != null);

                if (!btnMonitor.Visible)
                {
                    // With the monitor button hidden, settings moves down 6 and catalog moves down
                    // 12, so the gap between those two buttons also grows by 6.
                    var newLocation = m_btnSettings.Location;
                    newLocation.Y += 6;
                    m_btnSettings.Location = newLocation;
                    newLocation = m_btnCatalog.Location;
                    newLocation.Y += 12;
                    m_btnCatalog.Location = newLocation;
                }

                foreach (DataGridViewColumn dgvCol in nodeWrapperDataGridView.Columns)
                {
                    // NotSet makes every column follow the grid's own auto-size mode instead of
                    // the per-column modes set in the designer. AutoResizeColumns in Initialize
                    // then sizes them to their contents.
                    dgvCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                }

                // Set up help
                btnHelp.SetControl(this);
            }
        }

        /// <summary>
        /// Show help on clicking the help link.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs" /> object holding detailed event information.</param>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help file is looked up by its fixed name in the configured base folder.
            Help.ShowHelp(this, System.IO.Path.Combine(NORLATIAConfig._strBaseFolder, HELP_FILENAME));
        }

        /// <summary>
        /// The grid's image column shows images only (on Mono), so a device icon is handed on as
        /// a bitmap.
        /// </summary>
        private void nodeWrapperDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            System.Drawing.Icon pIcon = e.Value as System.Drawing.Icon;
            if (pIcon != null)
                e.Value = pIcon.ToBitmap();
        }

        /// <summary>
        /// An alias typed in the grid goes on to the slave's node in the host's tree.
        /// </summary>
        private void nodeWrapperDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            NodeWrapper pNode = (NodeWrapper)nodeWrapperBindingSource[e.RowIndex];
            pNode._pIODNodeData.InitByConfigToolNode(pNode);
            m_pManager.NeedToUpdateNode(m_pRootNode.Data.ID, 1, new IONodeData[] { m_pRootNode.Data, pNode._pIODNodeData }, pNode._pIODNodeData, false, false);
        }

        /// <summary>
        /// Only the alias can be edited, and it is refused when longer than 18 UTF-8 bytes.
        /// </summary>
        private void nodeWrapperDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            nodeWrapperDataGridView.CancelEdit();
            Utility.ShowErrorMessage(this, string.Format(Messages.ERMSG_NET_CFG_TOOLONG_ALIAS, Defines.MAX_ALIAS_CHARS));
        }

        /// <summary>
        /// Show the about dialog on clicking the version label.
        /// </summary>
        /// <param name="sender">The sender of this event.</param>
        /// <param name="e">The <see cref="EventArgs" /> object holding detailed event information.</param>
        private void lnkVerInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_pManager.AboutDialog(this);
        }
    }
}
