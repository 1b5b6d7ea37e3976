/*
 * Hosts the catalog manager control in a dialog. The device and catalog buttons hand their clicks
 * to the control, and this form only decides which buttons are enabled whenever the control
 * reports a new selection. When the form closes, if the catalog main says the project needs
 * recovery, it backs up the project and compiles it through the background worker. It records the
 * errors and whether recovery was tried, and cancels the close for three result codes.
 * SetCatalogManagerMain must run before any selection event, and _pProject must be set before
 * closing when recovery is needed.
 */
using System;

using System.Collections.Generic;

using System.Windows.Forms;
using norlatia.CoBrickWrappers.CoBrickNode;
using norlatia.Misc;
using norlatia.CoBrickWrappers.Misc;
using norlatia.Exceptions;

namespace norlatia.CatalogManager
{
    public partial class CatalogManagerForm : Form
    {
        /// <summary>
        /// Set only by SetCatalogManagerMain; SelectedDeviceChanged and FormClosing dereference it
        /// without a null check.
        /// </summary>
        private CatalogManagerMain m_pCatalogMain;
        /// <summary>
        /// Used only in FormClosing: Backup before the compile, and Revert if the compile throws.
        /// </summary>
        private ProjectWrapper m_pProject;
        /// <summary>
        /// Errors from the last compile attempt, left for the caller to read through
        /// _pRecoverErrors.
        /// </summary>
        private List<IErrorItem> m_pRecoverErrors;
        /// <summary>
        /// True once the compile returns without throwing, even if the close is then cancelled;
        /// false after an exception.
        /// </summary>
        private bool m_bRecoveryTried;
        
        public CatalogManagerForm()
        {
            InitializeComponent();
        }
        public void SetCatalogManagerMain(CatalogManagerMain pMain)
        {
            m_pCatalogMain = pMain;
            // The hosted control gets the same main object, so both read the same device lists.
            ctrlCatalogManagerControl.SetCatalogManagerMain(pMain, false);
        }
        private void btnImport_Click(object sender, EventArgs e)
        {
            // Each button handler passes the original sender and args to the same-named handler on
            // the hosted control.
            ctrlCatalogManagerControl.btnImport_Click(sender, e);
        }
        private void btnClone_Click(object sender, EventArgs e)
        {
            ctrlCatalogManagerControl.btnClone_Click(sender, e);
        }
        /// <summary>
        /// Nothing is needed here: the designer gives this button DialogResult OK, so clicking it
        /// closes the form and raises FormClosing.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
        }


        private void btnCatExport_Click(object sender, EventArgs e)
        {
            ctrlCatalogManagerControl.btnCatExport_Click(sender, e);
        }

        private void btnCatImport_Click(object sender, EventArgs e)
        {
            ctrlCatalogManagerControl.btnCatImport_Click(sender, e);
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            ctrlCatalogManagerControl.btnDelete_Click(sender,e);
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            ctrlCatalogManagerControl.btnRename_Click(sender,e);
        }
        private void btnExport_Click(object sender, EventArgs e)
        {
            ctrlCatalogManagerControl.btnExport_Click(sender, e);
        } 

        // Property
        public bool _bRecoveryTried
        {
            get { return this.m_bRecoveryTried; }
            set { this.m_bRecoveryTried = value; }
        }
        public ProjectWrapper _pProject
        { set { this.m_pProject = value; } }
        public List<IErrorItem> _pRecoverErrors
        { get { return this.m_pRecoverErrors; } }


        // Event handling
        private void SelectedDeviceChanged(object sender, CatalogControl.CatalogControlEvent e)
        {
            // Catalog export depends on whether any user devices exist, not on the selection.
            btnCatExport.Enabled = (m_pCatalogMain._lstUserDevices.Count != 0);
            switch (e._lstSelectedDevices.Count)
            {
                case 0:
                    btnDelete.Enabled = false;
                    btnRename.Enabled = false;
                    btnClone.Enabled = false;
                    btnExport.Enabled = false;
                    break;
                case 1:
                    {
                        // Delete and rename need a device that is neither forbidden nor used; for
                        // example, a used device disables both, while clone and export stay on.
                        bool bCanModify = !m_pCatalogMain.IfForbidden(e._lstSelectedDevices[0]) && !m_pCatalogMain.IfUsed(e._lstSelectedDevices[0]);
                        btnDelete.Enabled = btnRename.Enabled = bCanModify;
                        btnClone.Enabled = true;
                        btnExport.Enabled = true;
                    };
                    break;
                default:
                    // Deleting a multiple selection is allowed only in flat view.
                    if (!ctrlCatalogManagerControl._bFlatView)
                    { btnDelete.Enabled = false; }
                    else
                    {
                        bool bDisabled = false;
                        // Stops at the first forbidden or used device; with three selected and the
                        // second used, delete is disabled.
                        foreach (CatalogDevice pDevice in e._lstSelectedDevices)
                        {
                            if (m_pCatalogMain.IfForbidden(pDevice) || m_pCatalogMain.IfUsed(pDevice))
                            {
                                bDisabled = true;
                                break;
                            }
                        }
                        btnDelete.Enabled = !bDisabled;
                    }
                    btnRename.Enabled = false;
                    btnClone.Enabled = false;
                    btnExport.Enabled = true;
                    break;
            }
        }

        private void CatalogManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // While the control shows the wait cursor, closing is refused.
            if (ctrlCatalogManagerControl.UseWaitCursor)
                { e.Cancel = true; return; }

            if (m_pCatalogMain._bProjectRecoverNeeded)
            {
                // We need to take a backup of the project so that we can roll back
                m_pProject.Backup();

                bckWorker.Project = m_pProject;
                try
                {
                    List<IErrorItem> perrors = null;
                    ProjectWrapper.ResultCode rc = bckWorker.ProjectCompile(out perrors);
                    // Set before the result code is checked, so the caller sees the attempt even
                    // when the close is cancelled below.
                    m_bRecoveryTried = true;
                    this.m_pRecoverErrors = perrors;
                    // Only these three codes cancel the close and show a message, and the project
                    // is not reverted for them; any other code lets the form close.
                    switch (rc) 
                    {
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
                    }
                }
                catch (Exception ex)
                {
                    m_bRecoveryTried = false;
                    m_pProject.Revert();
                    // ApplicationException messages are shown as they are; any other exception is
                    // logged and replaced by a generic message.
                    if (ex as ApplicationException != null)
                    {
                        norlatia.Misc.Utility.ShowErrorMessage(this, ex.Message);
                    }
                    else
                    {
                        ExceptionLogger.WriteException(ex);
                        norlatia.Misc.Utility.ShowErrorMessage(this, Messages.ERMSG_NET_CFG_AFTERCOMPILE_ERROR);
                    }
                }
            }
        }

       
        // Misc functions
        
        void CatalogManagerForm_Load(object sender, EventArgs e)
        {
            // The help button is bound to this form once it has loaded.
            btnHelp.SetForm(this);
        }
    }
}
