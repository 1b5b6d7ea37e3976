/*
 * A WinForms user control that wraps a catalog panel and runs device and catalog operations
 * against a shared CatalogManagerMain object: importing and exporting EDS files, exporting and
 * importing catalogs, and deleting, renaming and cloning devices. Long calls run on one of two
 * BackgroundWorkers while the UI thread spins on Application.DoEvents until IsBusy turns false, so
 * each operation finishes before the calling method goes on. bckWorker handles EDS imports and
 * returns an ImportResult. bckGeneric runs any parameterless Task delegate that writes its results
 * into captured locals, and it records an escaping exception in m_exLastTaskException for the
 * caller to check after the wait loop. SetCatalogManagerMain must run first, because it stores the
 * main object, fills the panel and attaches bckWorker's handlers.
 */
using Belrilor.BrickInterop.CanOpen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using norlatia.Misc;
using norlatia.Exceptions;
using System.IO;
using norlatia.CoBrickWrappers.CatalogEditor;
using norlatia.CoBrickWrappers.Misc;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// Hosts pnlCatalogControl as its only child control and exposes public toolstrip click
    /// handlers, so the host form owns the buttons and this control owns the behaviour.
    /// </summary>
    public class CatalogManagerControl : UserControl
    {

        /// <summary>
        /// Every selection list read here, and every add, delete or update of a displayed device,
        /// goes through this panel.
        /// </summary>
        private CatalogControl pnlCatalogControl;

        /// <summary>
        /// Multiselect is on, so btnImport_Click can pass several paths to DeviceImport in one go.
        /// </summary>
        private OpenFileDialog dlgOpenEDS;

        /// <summary>
        /// Used only by ImportImage, which resets InitialDirectory before each show.
        /// </summary>
        private OpenFileDialog dlgOpenImage;

        /// <summary>
        /// Target file chosen in CatalogExport; its folder is saved to ExportCatalogFolder.
        /// </summary>
        private SaveFileDialog dlgExportCatalog;

        /// <summary>
        /// Source file for CatalogImport; its folder is saved to ImportCatalogFolder.
        /// </summary>
        private OpenFileDialog dlgImportCatalog;

        /// <summary>
        /// Runs AddEDSTask for one EDS path at a time; its DoWork and RunWorkerCompleted handlers
        /// are attached only in SetCatalogManagerMain, not in InitializeComponent.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bckWorker;

        /// <summary>
        /// Single-device export target; btnExport_Click uses it when exactly one device is
        /// selected.
        /// </summary>
        private SaveFileDialog dlgExportDevice;

        /// <summary>
        /// Folder target used when two or more devices are exported; DeviceExport builds one file
        /// name per device inside it.
        /// </summary>
        private FolderBrowserDialog dlgExportDevices;

        /// <summary>
        /// Generic worker whose argument is a Task delegate; its handlers are wired in
        /// InitializeComponent, so it works before SetCatalogManagerMain is called.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bckGeneric;
        
        // the reference to the main class of the catalog manager
        private CatalogManagerMain m_CatalogManagerMain;

        // cache the selected devices for the import and export features
        private List<CatalogDevice> m_lstSelectedDevices;

        /// <summary>
        /// Set to null when each bckGeneric task starts and set to RunWorkerCompleted's e.Error
        /// when it ends. After a wait loop, null means the delegate returned normally. bckWorker
        /// never touches it.
        /// </summary>
        private Exception m_exLastTaskException;

        /// <summary>
        /// Signature of the event raised after the set of registered devices changes through
        /// import, delete, rename or catalog import.
        /// </summary>
        public delegate void RegisteredDeviceChanged(Object sender, EventArgs e);

        #region Initialize
        /// <summary>
        /// Builds the dialogs, workers and panel, applies localized resources, and seeds dialog
        /// folders from saved settings. It also routes KeyDown to CatalogManagerForm_KeyDown, so
        /// the Delete key triggers DeleteDevice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CatalogManagerControl));
            this.dlgExportCatalog = new System.Windows.Forms.SaveFileDialog();
            this.dlgImportCatalog = new System.Windows.Forms.OpenFileDialog();
            this.bckWorker = new System.ComponentModel.BackgroundWorker();
            this.dlgOpenEDS = new System.Windows.Forms.OpenFileDialog();
            this.dlgOpenImage = new System.Windows.Forms.OpenFileDialog();
            this.dlgExportDevice = new System.Windows.Forms.SaveFileDialog();
            this.dlgExportDevices = new System.Windows.Forms.FolderBrowserDialog();
            this.pnlCatalogControl = new norlatia.CatalogManager.CatalogControl();
            this.bckGeneric = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // dlgExportCatalog
            //
            resources.ApplyResources(this.dlgExportCatalog, "dlgExportCatalog");
            // 
            // dlgImportCatalog
            // 
            resources.ApplyResources(this.dlgImportCatalog, "dlgImportCatalog");
            // 
            // dlgOpenEDS
            // 
            resources.ApplyResources(this.dlgOpenEDS, "dlgOpenEDS");
            this.dlgOpenEDS.InitialDirectory = global::norlatia.Properties.Settings.Default.AddDeviceFolder;
            this.dlgOpenEDS.Multiselect = true;
            // 
            // dlgOpenImage
            // 
            resources.ApplyResources(this.dlgOpenImage, "dlgOpenImage");
            this.dlgOpenImage.InitialDirectory = global::norlatia.Properties.Settings.Default.AddDeviceFolder;
            // 
            // dlgExportDevice
            // 
            resources.ApplyResources(this.dlgExportDevice, "dlgExportDevice");
            this.dlgExportDevice.InitialDirectory = global::norlatia.Properties.Settings.Default.ExportDeviceFolder;
            // 
            // dlgExportDevices
            // 
            resources.ApplyResources(this.dlgExportDevices, "dlgExportDevices");
            this.dlgExportDevices.SelectedPath = global::norlatia.Properties.Settings.Default.ExportDeviceFolder;
            // 
            // pnlCatalogControl
            // 
            this.pnlCatalogControl._bMultipleSelection = true;
            this.pnlCatalogControl.AllowDrop = true;
            resources.ApplyResources(this.pnlCatalogControl, "pnlCatalogControl");
            this.pnlCatalogControl.Name = "pnlCatalogControl";
            // 
            // bckGeneric
            // 
            this.bckGeneric.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bckGeneric_DoWork);
            this.bckGeneric.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bckGeneric_RunWorkerCompleted);
            // 
            // CatalogManagerControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlCatalogControl);
            this.Name = "CatalogManagerControl";
            this.KeyDown += new KeyEventHandler(this.CatalogManagerForm_KeyDown);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Private backing store for _SelectedDeviceChanged; SelectedDeviceChanged raises it after
        /// caching the selection.
        /// </summary>
        private event CatalogControl.SelectedDeviceChanged m_SelectedDeviceChanged;

        /// <summary>
        /// Backing store for _evtRegisteredDeviceChanged. Because the constructor subscribes
        /// RegisteredDeviceChangedFunc, it always has at least one target when raised here.
        /// </summary>
        private event CatalogManagerControl.RegisteredDeviceChanged m_evtRegisteredDeviceChanged;

        // used to marks catalog controls as able to use for multiple selection
        public bool _bMultipleSelection
        {
            // Reads straight from the panel; this control keeps no copy of the flag.
            get
            {
                return pnlCatalogControl._bMultipleSelection;
            }
            set
            {
                // Writes through to the panel, which InitializeComponent sets to true.
                pnlCatalogControl._bMultipleSelection = value;
            }
        }

        // export for add network dlg usage
        public event CatalogManagerControl.RegisteredDeviceChanged _evtRegisteredDeviceChanged
        {
            add
            {
                // Adds the handler to the private event, so outside code can subscribe but cannot
                // raise it.
                m_evtRegisteredDeviceChanged += value;
            }
            remove
            {
                m_evtRegisteredDeviceChanged -= value;
            }
        }

        /// <summary>
        /// Read-only view of the panel's flat-view state.
        /// </summary>
        public bool _bFlatView
        {
            get
            {
                return pnlCatalogControl._bFlatView;
            }
        }

        // this is the method to get the selected devices back to the host
        public List<CatalogDevice> _lstSelectedDevices
        {
            // Returns the list cached by SelectedDeviceChanged. It stays null until the panel
            // first reports a selection change.
            get
            {
                return m_lstSelectedDevices;
            }
        }

        // to work with progress bar in this class
        // the function of this bar is to update the progress amount for import EDS file
        private ProgressBar barProgress;

        // the ToolStripProgress Bar (on the mainform) is for displaying 
        private ToolStripProgressBar barProgressParent;

        /// <summary>
        /// The setter keeps the ToolStripProgressBar and takes its inner ProgressBar into
        /// barProgress, which AddDeviceProgress and AddEDSTaskCompleted write. A null value leaves
        /// the previous barProgress in place.
        /// </summary>
        public ToolStripProgressBar _barProgress
        {
            get
            {
                return barProgressParent;
            }
            set
            {
                barProgressParent = value;
                if (value != null)
                {
                    barProgress = value.ProgressBar;
                }
            }
        }

        /// <summary>
        /// Creating the components first means bckGeneric and the Delete key work at once. Catalog
        /// access still needs SetCatalogManagerMain.
        /// </summary>
        public CatalogManagerControl()
        {
            this.InitializeComponent();
            // Gives m_evtRegisteredDeviceChanged a permanent target so its direct invocations
            // elsewhere do not meet a null delegate.
            m_evtRegisteredDeviceChanged += RegisteredDeviceChangedFunc;
        }

        /// <summary>
        /// Private replacement for the inherited property, used only by this class. Setting it also
        /// enables or disables the form's controls and switches the host form's cursor.
        /// </summary>
        private bool UseWaitCursor
        {
            get
            {
                return base.UseWaitCursor;
            }
            set
            {
                // Runs before the cursor change. Passing !value disables controls while busy and
                // re-enables them when the flag is cleared.
                this.EnableDisableControllers(!value);

                // FindForm returns null when the control is not yet on a form; then only this
                // control's own cursor changes.
                var mainForm = this.FindForm();
                if (mainForm != null)
                {
                    mainForm.UseWaitCursor = value;
                }

                base.UseWaitCursor = value;
            }
        }

        // used in NwDlg's use and some tools
        public event CatalogControl.SelectedDeviceChanged _SelectedDeviceChanged
        {
            // Forwards to the private event; NwDlg and other tools subscribe here to follow the
            // panel's selection.
            add
            {
                m_SelectedDeviceChanged += value;
            }
            remove
            {
                m_SelectedDeviceChanged -= value;
            }
        }

        #endregion

        #region Main

        // share data between different forms, but the same class
        // for NwDlg's use
        public void SetCatalogManagerMain(CatalogManagerMain pMain, bool bForNetworkDialog)
        {
            // Skips the wiring in the designer, where there is no real catalog manager.
            if (!DesignMode)
            {
                m_CatalogManagerMain = pMain;
                // Registers AddDeviceProgress as the main object's add-device progress callback;
                // it may be called from the worker thread.
                m_CatalogManagerMain._evtAddDeviceProgress = AddDeviceProgress;

                // For the network dialog the panel shows core and user devices; otherwise it gets
                // null for the core list and shows only user devices.
                if (bForNetworkDialog)
                {
                    pnlCatalogControl.SetDevices(m_CatalogManagerMain._lstCoreDevices, m_CatalogManagerMain._lstUserDevices);
                }
                else
                {
                    pnlCatalogControl.SetDevices(null, m_CatalogManagerMain._lstUserDevices);
                }

                // for catalog toolstrip buttons
                pnlCatalogControl.m_evtSelectedDeviceChanged += SelectedDeviceChanged;
                // Attaching here rather than in InitializeComponent ties the EDS worker to the
                // main object set above.
                bckWorker.DoWork += AddEDSTask;
                bckWorker.RunWorkerCompleted += AddEDSTaskCompleted;
            }
        }

        // m_SelectedDeviceChanged got cached for network dialog
        // and called here
        private void SelectedDeviceChanged(Object sender, CatalogControl.CatalogControlEvent e)
        {
            // Caches the selection before forwarding, so a subscriber that reads
            // _lstSelectedDevices inside the event already sees the new list.
            m_lstSelectedDevices = e._lstSelectedDevices;
            m_SelectedDeviceChanged(sender, e);
        }

        /// <summary>
        /// Empty placeholder target for m_evtRegisteredDeviceChanged.
        /// </summary>
        private void RegisteredDeviceChangedFunc(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The callback may arrive on the worker thread. In that case it re-enters itself through
        /// Invoke on the progress bar's thread, and the second call takes the else branch and sets
        /// the value.
        /// </summary>
        private void AddDeviceProgress(object sender, ProgressEventArgs e)
        {
            if (barProgress.InvokeRequired)
            {
                SetProgressCallBack d = new SetProgressCallBack(AddDeviceProgress);
                // Invoke blocks the worker until the UI thread runs the delegate. That works
                // because DeviceImport keeps pumping messages with DoEvents while it waits.
                barProgress.Invoke(d, new object[] { sender, e });
            }
            else
            {
                // The cast truncates any fractional progress. ProgressBar.Value throws
                // ArgumentOutOfRangeException for values outside Minimum..Maximum.
                barProgress.Value = (int)e.Progress;
            }
        }

        /// <summary>
        /// Matches AddDeviceProgress's signature so the method can be passed to Control.Invoke.
        /// </summary>
        private delegate void SetProgressCallBack(object sender, ProgressEventArgs e);

        #endregion

        #region Import and Export EDS

        // the first step of the import process - the import queues are inserted
        // with DotNet BackgroundWorker you can solve the problem better via "progress control"
        // but stops Application.DoEvents work as well in this task
        // so the waiting for a task completion should be performed
        private void DeviceImport(string[] pPaths)
        {
            // Imports the paths one after another. RunWorkerAsync throws InvalidOperationException
            // while the worker is busy, so each path waits for the previous one. An empty array
            // does nothing except toggle the wait cursor.
            try
            {
                UseWaitCursor = true;
                // Lets the disabled controls and the wait cursor paint before the first import
                // starts.
                System.Windows.Forms.Application.DoEvents();
                foreach (string strPath in pPaths)
                {
                    // The path is the worker argument; AddEDSTask reads it back from e.Argument.
                    bckWorker.RunWorkerAsync(strPath);
                    while (bckWorker.IsBusy)
                    {
                        // BackgroundWorker clears IsBusy and then raises RunWorkerCompleted in the
                        // same posted callback. So when the loop exits, AddEDSTaskCompleted,
                        // including its dialogs, has already finished for this path.
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            finally
            {
                // Restores the cursor and controls even if an import or a completion dialog
                // throws.
                UseWaitCursor = false;
            }
        }

        // the main class classifies the result, returns the state of the CatalogDevice object
        // + returns details for responses, and does all needed changes for catalog devices
        private void AddEDSTask(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it must not touch controls. The only UI updates come
            // from the progress callback through Invoke.
            ErrorInfoCoBricks pErrorInfo;
            CatalogDevice pDevice;
            CatalogManagerMain.ImportState eState;

            var eResult = m_CatalogManagerMain.AddDevice(e.Argument as string, out pDevice, out eState, out pErrorInfo);
            // Bundles everything the UI thread needs, including the original path used for message
            // text.
            e.Result = new ImportResult(eResult, eState, e.Argument as string, pDevice, pErrorInfo);
        }

        private void ShowEDSImportError(ErrorInfoCoBricks pErrorInfo)
        {
            // A null or empty error collection shows nothing, so this is safe to call on
            // successful imports as well.
            if (pErrorInfo != null && pErrorInfo.Count != 0)
            {
                EDS_ErrorDialog dlgEDSError = new EDS_ErrorDialog(pErrorInfo);
                dlgEDSError.ShowDialog(this);
            }
        }

        /// <summary>
        /// Immutable carrier that moves the result of one AddDevice call from the worker thread to
        /// AddEDSTaskCompleted.
        /// </summary>
        private class ImportResult
        {
            // results
            // which catalog device got imported
            private CatalogDevice m_Device;

            // import error context strings
            private ErrorInfoCoBricks m_ErrorInfo;

            // the result code for catalogmanager
            private CatalogManagerMain.ResultCode m_Code;

            /// <summary>
            /// Flag set tested bitwise in PostImport for NoIcon and NameDifferent.
            /// </summary>
            private CatalogManagerMain.ImportState m_State;

            // the path
            private string m_Path;

            public string Path
            {
                get { return m_Path; }
            }

            public CatalogManagerMain.ImportState State
            {
                get { return m_State; }
            }

            public CatalogManagerMain.ResultCode Code
            {
                get { return m_Code; }
            }

            public CatalogDevice Device
            {
                get { return m_Device; }
            }

            public ErrorInfoCoBricks ErrorInfo
            {
                get { return m_ErrorInfo; }
            }

            /// <summary>
            /// Stores the five values unchanged; callers may pass null for the device or the error
            /// info.
            /// </summary>
            public ImportResult(CatalogManagerMain.ResultCode pCode, CatalogManagerMain.ImportState pState, string pPath, CatalogDevice pDevice, ErrorInfoCoBricks pErrorInfo)
            {
                m_Device = pDevice;
                m_ErrorInfo = pErrorInfo;
                m_Path = pPath;
                m_Code = pCode;
                m_State = pState;
            }
        }

        // show error messages specified by the task result and others
        private void AddEDSTaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. The finally block resets the progress bar whatever branch is
            // taken.
            try
            {
                // A non-null Error means AddDevice threw. Reading e.Result in that state would
                // throw again, so this branch does not touch it.
                if (e.Error != null)
                {
                    Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                    ExceptionLogger.WriteException(e.Error);
                }
                else
                {
                    ImportResult rResult = e.Result as ImportResult;

                    // Messages use the bare file name; for example, a path ending in Drive.eds
                    // gives "Drive".
                    string strFileName = Path.GetFileNameWithoutExtension(rResult.Path);
                    switch (rResult.Code)
                    {
                        case CatalogManagerMain.ResultCode.ForbiddenKey:
                            Utility.ShowErrorMessage(this, string.Format(Messages.CATA_KEY_FORBIDDEN, strFileName));
                            break;

                        case CatalogManagerMain.ResultCode.KeyExists:
                            Utility.ShowErrorMessage(this, string.Format(Messages.CATA_DEVICEALREADYEXISTS, strFileName));
                            break;

                        case CatalogManagerMain.ResultCode.Disappeard:
                            Utility.ShowErrorMessage(this, string.Format(Messages.CATA_FILE_NOT_EXIST, strFileName));
                            break;

                        case CatalogManagerMain.ResultCode.ZeroLength:
                            Utility.ShowErrorMessage(this, string.Format(Messages.CATA_EMPTY_FILE, strFileName));
                            break;

                        // For EDS errors the detailed error dialog replaces a one-line message,
                        // and the device is not added.
                        case CatalogManagerMain.ResultCode.EDSError:
                            ShowEDSImportError(rResult.ErrorInfo);
                            break;

                        // Success may still carry parse warnings, so they are shown before the
                        // follow-up questions and the panel update.
                        case CatalogManagerMain.ResultCode.OK:
                            ShowEDSImportError(rResult.ErrorInfo);
                            PostImport(rResult.Device, rResult.State);
                            m_evtRegisteredDeviceChanged(this, new EventArgs());
                            break;

                        // Any other code, such as NotWritable or InUse, gets the general message
                        // with a disk-space check.
                        default:
                            Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                            break;
                    }
                }
            }
            finally
            {
                // Resets for the next import whether it succeeded, failed or threw.
                barProgress.Value = 0;
            }
        }

        // Queries for an icon - pre assuming that no one needs a device without an icon
        private void IconImport(CatalogDevice pDevice)
        {
            // Yes opens the image picker in the last add-device folder. Any exception, including
            // one from SetIcon, is logged and reported, and the import itself still counts as
            // done.
            if (DialogResult.Yes == MessageBox.Show(this, Messages.ERMSG_IconQuery, Properties.Resources.Query, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                try
                {
                    ImportImage(Properties.Settings.Default.AddDeviceFolder, pDevice);
                }
                catch(Exception ex)
                {
                    Utility.ShowErrorMessage(this, Messages.CATA_ICON_IMPORT);
                    ExceptionLogger.WriteException(ex);
                }
            }
        }

        // Queries for a filename change
        // convert device key to file string and ask, then gives the suggestion for the new filename
        private void FileNameCheck(CatalogDevice pDevice)
        {
            // Offers to rename the device key to match its file name. For example, file Valve.eds
            // with key ValveX calls RenameDevice with "Valve".
            string strFileName = Path.GetFileNameWithoutExtension(pDevice.bstrFileName);

            if (DialogResult.Yes == MessageBox.Show(this, string.Format(Messages.ERMSG_RenameQuery, strFileName, pDevice.bstrDeviceCatalogKey), Properties.Resources.Query, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                try
                {
                    switch (m_CatalogManagerMain.RenameDevice(pDevice, strFileName, false))
                    {
                        case CatalogManagerMain.ResultCode.InUse:
                        case CatalogManagerMain.ResultCode.KeyExists:
                            Utility.ShowErrorMessage(this, string.Format(Messages.CATA_DEVICEALREADYEXISTS, strFileName));
                            break;

                        case CatalogManagerMain.ResultCode.OK:
                            break;

                        case CatalogManagerMain.ResultCode.ForbiddenKey:
                            Utility.ShowErrorMessage(this, string.Format(Messages.CATA_KEY_FORBIDDEN, strFileName));
                            break;

                        // Unexpected codes throw so that the catch below reports the general error
                        // and logs it.
                        default:
                            throw new ArgumentException();
                    }
                }
                catch (Exception ex)
                {
                    Utility.ShowErrorMessage(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                    ExceptionLogger.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// Runs only after a successful import. The icon and rename questions come first, so the
        /// panel receives the device with its final key and icon.
        /// </summary>
        private void PostImport(CatalogDevice pDevice, CatalogManagerMain.ImportState pState)
        {
            if ((pState & CatalogManagerMain.ImportState.NoIcon) != 0)
            {
                IconImport(pDevice);
            }

            if ((pState & CatalogManagerMain.ImportState.NameDifferent) != 0)
            {
                FileNameCheck(pDevice);
            }

            // Added even when the user declines both questions or the rename fails.
            pnlCatalogControl.AddDevice(pDevice);
        }

        // shows the dialog, loads the image and hand it to main class
        private void ImportImage(string strInitPath, CatalogDevice pDevice)
        {
            // Overrides the dialog's folder on each call; IconImport passes the add-device folder.
            dlgOpenImage.InitialDirectory = strInitPath;

            if (DialogResult.OK == dlgOpenImage.ShowDialog(this))
            {
                // A false result from SetIcon means the image was not applied; the user gets the
                // icon-import error.
                if (!m_CatalogManagerMain.SetIcon(dlgOpenImage.FileName, pDevice)) Utility.ShowErrorMessage(this, Messages.CATA_ICON_IMPORT);
            }
        }

        // Export an EDS or list of EDS with special characters - no further check about illegal windows chars
        private void DeviceExport(string path, List<CatalogDevice> pSelectedDevices)
        {
            // One selected device exports to the exact path chosen. Several export to
            // folder\key.eds; for example, folder D:\out and key Pump.v2 give D:\out\Pump.eds,
            // because ChangeExtension replaces the last extension.
            foreach (CatalogDevice pDevice in pSelectedDevices)
            {
                string strPath;
                if (pSelectedDevices.Count > 1)
                {
                    strPath = System.IO.Path.Combine(path, pDevice.bstrDeviceCatalogKey);
                    strPath = System.IO.Path.ChangeExtension(strPath, "eds");
                }
                else
                {
                    strPath = path;
                }

                try
                {
                    // Existing targets are handled here only for multi-device exports; a single
                    // export goes straight to the path the save dialog returned.
                    if (System.IO.File.Exists(strPath) || System.IO.Directory.Exists(strPath))
                    {
                        if (pSelectedDevices.Count > 1)
                        {
                            string msg = string.Format(Messages.ERMSG_CATA_EXPORT_FILES, pDevice.bstrDeviceCatalogKey, strPath);
                            if (System.Windows.Forms.DialogResult.Yes != System.Windows.Forms.MessageBox.Show(this, msg, StringTbl.MSG_BOX_CAP_QUERY, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                // No skips just this device; the loop goes on with the next one.
                                continue;
                            }
                            else
                            {
                                try
                                {
                                    // remove existing file or directory
                                    if (System.IO.File.Exists(strPath))
                                    {
                                        System.IO.File.Delete(strPath);
                                    }
                                    else if (System.IO.Directory.Exists(strPath))
                                    {
                                        // Directory.Delete without the recursive flag throws on a
                                        // non-empty folder. The catch below reports it and skips
                                        // the device.
                                        System.IO.Directory.Delete(strPath);
                                    }
                                }
                                catch
                                {
                                    Utility.ShowErrorMessage(this, string.Format(Messages.CATA_EXP_CATALOG_FAILED_ON, pDevice.bstrDeviceCatalogKey));
                                    continue;
                                }
                            }
                        }
                    }

                    UseWaitCursor = true;
                    // Starts as Unknown, so if the task throws before assigning it, the switch
                    // takes the logging branch using m_exLastTaskException.
                    CatalogManagerMain.ResultCode eCode = CatalogManagerMain.ResultCode.Unknown;
                    // The delegate captures eCode, pDevice and strPath for this iteration. It
                    // writes eCode on the worker thread, and the switch reads it only after the
                    // wait loop.
                    Task pTask = delegate
                                    {
                                        eCode = m_CatalogManagerMain.ExportDevice(pDevice, strPath);
                                    };

                    bckGeneric.RunWorkerAsync(pTask);

                    // stops the UI from interacting, use the progressbar to keep the app active
                    while (bckGeneric.IsBusy)
                    {
                        // Keeps messages flowing until bckGeneric's completion callback has run
                        // and stored any exception.
                        System.Windows.Forms.Application.DoEvents();
                    }

                    switch (eCode)
                    {
                        case CatalogManagerMain.ResultCode.NotWritable:
                            UseWaitCursor = false;
                            // With several devices the message names the failing path; a single
                            // export gets the locked-file message.
                            if (pSelectedDevices.Count > 1)
                            {
                                Utility.ShowErrorMessage(this, string.Format(norlatia.Misc.Messages.CATA_EXP_CATALOG_FAILED_ON, strPath));
                            }
                            else
                            {
                                Utility.ShowErrorMessage(this, norlatia.Misc.Messages.CATA_EXPORT_LOCKED);
                            }
                            break;

                        case CatalogManagerMain.ResultCode.Unknown:
                            UseWaitCursor = false;
                            Utility.ShowErrorMessage(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                            if (m_exLastTaskException != null)
                            {
                                ExceptionLogger.WriteException(m_exLastTaskException);
                            }
                            // An unknown result stops the whole export; the remaining devices are
                            // not attempted.
                            return;

                        case CatalogManagerMain.ResultCode.OK:
                            UseWaitCursor = false;
                            break;

                        default:
                            // Any other code throws, and the catch below reports it and moves on
                            // to the next device.
                            throw new ArgumentException();
                    }
                }
                catch (Exception ex)
                {
                    // The wait cursor must be cleared here because the exception skipped the
                    // switch branches that reset it.
                    UseWaitCursor = false;
                    Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                    ExceptionLogger.WriteException(ex);
                }
            }
            
        }

        #endregion

        #region Delete and Export Catalog

        /// <summary>
        /// Deletes only the selected user devices, one at a time through bckGeneric. The Delete key
        /// reaches this without the confirmation that btnDelete_Click asks for.
        /// </summary>
        private void DeleteDevice()
        {
            List<CatalogDevice> lstSelectedUserDevices = pnlCatalogControl._lstSelectedUserDevices;

            // Set once for the whole loop; the early returns and the final line clear it.
            UseWaitCursor = true;
            foreach (CatalogDevice pCurrent in lstSelectedUserDevices)
            {
                try
                {
                    // Delete Device from Catalog
                    CatalogManagerMain.ResultCode eCode = CatalogManagerMain.ResultCode.Unknown;
                    // The captured pCurrent is the loop variable; the switch reads eCode after the
                    // worker finishes.
                    Task pTask = delegate
                                    {
                                        eCode = m_CatalogManagerMain.DeleteDevice(pCurrent, false);
                                    };

                    bckGeneric.RunWorkerAsync(pTask);
                    while (bckGeneric.IsBusy)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    switch (eCode)
                    {
                        // A forbidden key stops the run, and devices after it in the selection
                        // stay untouched.
                        case CatalogManagerMain.ResultCode.ForbiddenKey:
                            MessageBox.Show(this, string.Format(Messages.CATA_KEY_FORBIDDEN, pCurrent.bstrDeviceCatalogKey),
                                norlatia.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            UseWaitCursor = false;
                            return;

                        // A device in use also stops the run, with no message from this method.
                        case CatalogManagerMain.ResultCode.InUse:
                            UseWaitCursor = false;
                            return;

                        case CatalogManagerMain.ResultCode.OK:
                            // The panel entry is removed and listeners are told, once per device
                            // that is deleted.
                            pnlCatalogControl.DeleteDevice(pCurrent);
                            m_evtRegisteredDeviceChanged(this, new EventArgs());
                            break;

                        // Unlike DeviceExport, an unknown result here logs and carries on with the
                        // next device.
                        case CatalogManagerMain.ResultCode.Unknown:
                            Utility.ShowErrorMessage(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                            if (m_exLastTaskException != null)
                            {
                                ExceptionLogger.WriteException(m_exLastTaskException);
                            }
                            break;

                        default:
                            // Caught below, reported as an unknown error; the loop continues.
                            throw new ArgumentException();
                    }
                }
                catch (Exception ex)
                {
                    Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                    ExceptionLogger.WriteException(ex);
                }
            }
            // Reached after the loop completes; the early returns above clear the cursor
            // themselves.
            UseWaitCursor = false;
        }

        // export the selected, all or used devices to a catalog file
        // depends on selection at app emits a query, then exports 
        private void CatalogExport()
        {
            List<CatalogDevice> lstSelectedDevices = this.pnlCatalogControl._lstSelectedUserDevices;

            // With no user devices there is nothing to export, so no dialog appears.
            if (m_CatalogManagerMain._lstUserDevices.Count == 0)
                return;

            // Tells the query dialog whether the current selection and the used-key list are
            // empty.
            ExportQuery dlgQuery = new ExportQuery(lstSelectedDevices.Count == 0, m_CatalogManagerMain._lstUsedKeys.Count == 0);
            if (DialogResult.OK == dlgQuery.ShowDialog())
            {

                this.dlgExportCatalog.InitialDirectory = global::norlatia.Properties.Settings.Default.ExportCatalogFolder;
                if (this.dlgExportCatalog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Remembers the chosen folder before exporting, even if the export then
                        // fails.
                        global::norlatia.Properties.Settings.Default.ExportCatalogFolder = System.IO.Path.GetDirectoryName(dlgExportCatalog.FileName);

                        // Starts empty so the Count check below has a list even if the task never
                        // assigns it.
                        List<CatalogMinorErrorInfo> lstErrors = new List<CatalogMinorErrorInfo>();

                        CatalogManagerMain.ResultCode eResult = CatalogManagerMain.ResultCode.Unknown;

                        try
                        {
                            UseWaitCursor = true;

                            // The choice is read on the UI thread before the task starts, so the
                            // worker does not query the dialog for it.
                            ExportQuery.EXPORT_SELECTION eSelection = dlgQuery.getUserSelection();

                            Task pTask = delegate
                            {
                                // Selected exports the cached user selection; for the other two
                                // choices the boolean selects all devices (true) or used devices
                                // (false).
                                switch (eSelection)
                                {
                                    case ExportQuery.EXPORT_SELECTION.SEL_SELECTED_DEVICES:
                                        eResult = m_CatalogManagerMain.ExportCatalog(dlgExportCatalog.FileName, lstSelectedDevices, out lstErrors);
                                        break;

                                    case ExportQuery.EXPORT_SELECTION.SEL_ALL_DEVICES:
                                        eResult = m_CatalogManagerMain.ExportCatalog(dlgExportCatalog.FileName, true, out lstErrors);
                                        break;

                                    case ExportQuery.EXPORT_SELECTION.SEL_USED_DEVICES:
                                        eResult = m_CatalogManagerMain.ExportCatalog(dlgExportCatalog.FileName, false, out lstErrors);
                                        break;

                                    default:
                                        // Thrown on the worker; it reaches m_exLastTaskException
                                        // and leaves eResult at Unknown.
                                        throw new ArgumentException();
                                }
                            };

                            bckGeneric.RunWorkerAsync(pTask);

                            // stops the UI from interacting, use the progressbar to keep the app active
                            while (bckGeneric.IsBusy)
                            {
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }
                        finally
                        {
                            // Cleared before any message box, so the result dialogs appear with
                            // the controls enabled again.
                            UseWaitCursor = false;
                        }

                        switch (eResult)
                        {
                            case CatalogManagerMain.ResultCode.NotWritable:
                                Utility.ShowErrorMessage(this, Messages.CATA_EXPORT_LOCKED);
                                break;

                            case CatalogManagerMain.ResultCode.Unknown:
                                Utility.ShowErrorMessage(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                                if (m_exLastTaskException != null)
                                {
                                    ExceptionLogger.WriteException(m_exLastTaskException);
                                }
                                return;

                            case CatalogManagerMain.ResultCode.OK:
                                // Minor errors do not fail the export. Their texts are joined with
                                // commas; for example, A and B become "A, B" in one message.
                                if (lstErrors.Count != 0)
                                {
                                    StringBuilder sbErrorInfo = new StringBuilder();
                                    foreach (CatalogMinorErrorInfo pInfo in lstErrors)
                                    {
                                        if (sbErrorInfo.Length != 0)
                                        {
                                            sbErrorInfo.Append(", ");
                                        }
                                        sbErrorInfo.Append(pInfo.Info);
                                    }
                                    Utility.ShowErrorMessage(this, string.Format(Messages.CATA_EXP_CATALOG_FAILED_ON, sbErrorInfo.ToString()));
                                }
                                break;

                            default:
                                // Caught by the outer handler and reported as an unknown error.
                                throw new ArgumentException();
                        }
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                        ExceptionLogger.WriteException(ex);
                    }
                }
            }
        }

        #endregion

        #region Import Catalog

        // the catalog import part is one big thing, two dialogs involved
        // - file dlg
        // - import dlg (the listview checkable dlg)
        private bool CatalogImport(string strPath)
        {
            // the reference variables
            List<CatalogMinorErrorInfo> pExceptions = null;

            // Stays null unless ImportCatalog returns; the panel is updated only when it is
            // non-null.
            List<CatalogDevice> pImportedDevices = null;

            // Set inside the task when GetCatalog throws a CatalogException. That exception is
            // caught on the worker, so it never reaches e.Error or m_exLastTaskException.
            CatalogException pCatException = null;

            try
            {
                // Cleared in the finally block at the end, whichever return path is taken.
                UseWaitCursor = true;

                // the temporary var objects
                // code is pretty messy, pTask contains the code for the background worker
                // the exception which may occur by ALL rights should be a catalog exception
                TempCatalog pTempCatalog = null;

                // Step one reads the archive into a temporary catalog without changing the user
                // catalog.
                Task pTask =
                    delegate
                    {
                        try
                        {
                            pTempCatalog = m_CatalogManagerMain.GetCatalog(strPath, out pExceptions);
                        }
                        catch (CatalogException ex)
                        {
                            pCatException = ex;
                        }
                    };

                bckGeneric.RunWorkerAsync(pTask);

                // stops the UI from interacting, use the progressbar to keep the app active
                while (bckGeneric.IsBusy)
                {
                    System.Windows.Forms.Application.DoEvents();
                }

                // if got one exception from background
                if (pCatException != null)
                {
                    // A catalog exception ends the import with false; only NotWritable gets its
                    // own message.
                    switch (pCatException._eErrno)
                    {
                        case CatalogException.Code.NotWritable:
                            Utility.ShowErrorMessage(this, Messages.ERMSG_CATA_BLOCKED_WRITING);
                            return false;

                        default:
                            Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                            return false;
                    }
                }
                // a critical error is more dominant
                else if (m_exLastTaskException != null)
                {
                    // Any other exception is logged here. pTempCatalog then stays null, so
                    // execution falls through to the illegal-archive message below.
                    Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                    ExceptionLogger.WriteException(m_exLastTaskException);
                }

                if (pTempCatalog != null)
                {
                    Task pTask_WrapUp = null;

                    // remove the exceptions of the first step
                    pExceptions.Clear();
                    // Cleared so the user can work with the import dialog.
                    UseWaitCursor = false;

                    // Main - Import Dialog
                    ImportDialog pDlg = new ImportDialog(m_CatalogManagerMain, pTempCatalog._lstDevices);
                    try
                    {
                        if (DialogResult.OK == pDlg.ShowDialog(this))
                        {
                            try
                            {
                                UseWaitCursor = true;

                                // remember the existing devices for the control
                                List<CatalogDevice> lstArchivs = new List<CatalogDevice>();

                                // Snapshot of the core and user devices before the import, passed
                                // to AddDeviceRange together with the new devices.
                                lstArchivs.AddRange(m_CatalogManagerMain._lstCoreDevices);
                                lstArchivs.AddRange(m_CatalogManagerMain._lstUserDevices);

                                if (pTask_WrapUp == null)
                                {
                                    pTask_WrapUp =
                                        delegate
                                        {
                                            // Imports only the devices the user checked, and
                                            // replaces pExceptions with the errors from this step.
                                            pImportedDevices = m_CatalogManagerMain.ImportCatalog(pTempCatalog, pDlg._lstSelectedDevices, out pExceptions);
                                        };
                                }

                                // put the task into the worker
                                bckGeneric.RunWorkerAsync(pTask_WrapUp);

                                // wait until the task is done
                                while (bckGeneric.IsBusy)
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                }

                                // check a probable occured Criticial Exc
                                if (m_exLastTaskException != null)
                                {
                                    // Logged, but the method still reaches the success return
                                    // below.
                                    Utility.ShowErrorMessageWithDiskspaceCheck(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                                    ExceptionLogger.WriteException(m_exLastTaskException);
                                }

                                // no critical exception
                                if (pImportedDevices != null)
                                {
                                    // A critical exception leaves pImportedDevices null, so the
                                    // panel is updated and listeners told only after a completed
                                    // import.
                                    pnlCatalogControl.AddDeviceRange(pImportedDevices, lstArchivs);
                                    m_evtRegisteredDeviceChanged(this, new EventArgs());
                                }
                            }
                            finally
                            {
                                UseWaitCursor = false;
                            }
                        }
                    }
                    finally
                    {
                        // Disposed whether the user confirmed, cancelled or the import threw.
                        pDlg.Dispose();
                    }
                }
                else
                {
                    // A null temporary catalog is reported as an illegal archive and ends with
                    // false.
                    MessageBox.Show(this, Messages.CATA_ILLEGAL_ARCHIVE, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

            }
            finally
            {
                // Only resets if a path above left the cursor set, avoiding a needless re-enable
                // of the form.
                if (UseWaitCursor)
                {
                    UseWaitCursor = false;
                }
            }
            // Also returned when the user cancels the import dialog or the second step logs a
            // critical error; btnCatImport_Click ignores the value.
            return true;
        }
    
        #endregion

        #region Rename Clone Device

        /// <summary>
        /// Runs synchronously on the UI thread with no worker. The old key is kept so the panel can
        /// find the entry to update after the rename.
        /// </summary>
        private void RenameDevice(CatalogDevice pDevice, string newName)
        {
            string prevName = pDevice.bstrDeviceCatalogKey;
            switch (m_CatalogManagerMain.RenameDevice(pDevice, newName, false))
            {
                case CatalogManagerMain.ResultCode.ForbiddenKey:
                    MessageBox.Show(this, string.Format(Messages.CATA_KEY_FORBIDDEN, newName),
                        norlatia.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;

                case CatalogManagerMain.ResultCode.OK:
                    pnlCatalogControl.UpdateDevice(pDevice, prevName);
                    m_evtRegisteredDeviceChanged(this, new EventArgs());
                    break;

                // InUse and KeyExists both produce the already-exists message naming the requested
                // key.
                case CatalogManagerMain.ResultCode.InUse:
                case CatalogManagerMain.ResultCode.KeyExists:
                    Utility.ShowErrorMessage(this, string.Format(Messages.CATA_DEVICEALREADYEXISTS, newName));
                    break;

                default:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                    break;
            }
        }
        /// <summary>
        /// On success the new device is added to the panel. Unlike RenameDevice, this does not
        /// raise the registered-device event.
        /// </summary>
        private void CloneDevice(CatalogDevice pDevice, string newName)
        {
            CatalogDevice pNewDevice;
            switch (m_CatalogManagerMain.CloneDevice(pDevice, newName, out pNewDevice))
            {
                case CatalogManagerMain.ResultCode.KeyExists:
                    MessageBox.Show(this, string.Format(Messages.CATA_DEVICEALREADYEXISTS, newName),
                        norlatia.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;

                case CatalogManagerMain.ResultCode.ForbiddenKey:
                    MessageBox.Show(this, string.Format(Messages.CATA_KEY_FORBIDDEN, newName),
                        norlatia.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;

                case CatalogManagerMain.ResultCode.OK:
                    pnlCatalogControl.AddDevice(pNewDevice);
                    break;

                default:
                    Utility.ShowErrorMessage(this, Messages.ERMSG_OVERVIEW_CATA_OPERATION_ERR);
                    break;
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Parameterless work unit passed as bckGeneric's argument; results come back through
        /// variables the delegate captures.
        /// </summary>
        private delegate void Task();

        // disable all controls for app, but not the statusstrip
        private void EnableDisableControllers(bool enable)
        {
            // Only the form's top-level controls are toggled, and child controls follow their
            // parent's Enabled state. Status strips stay enabled so the progress bar keeps
            // working.
            var mainForm = this.FindForm();
            if (mainForm != null)
            {
                foreach (Control ctl in mainForm.Controls)
                {
                    // disable all but not the statusstrip
                    if (!(ctl is StatusStrip))
                    {
                        ctl.Enabled = enable;
                    }
                }
            }

            // get the toolstripprogressbar shown
            Application.DoEvents();
        }

        // now the Rename Button
        public void btnRename_Click(object sender, EventArgs e)
        {
            try
            {
                // Rename acts only on exactly one selected device; no selection or several
                // selected devices do nothing.
                if (pnlCatalogControl._lstSelectedDevices.Count == 1)
                {

                    CatalogDevice pDevice = pnlCatalogControl._lstSelectedDevices[0];
                    // The input box is built from the current key; the result is read from
                    // NewName.
                    InputBox dlgEditTitle = new InputBox(pDevice.bstrDeviceCatalogKey);
                    if (DialogResult.OK == dlgEditTitle.ShowDialog(this))
                    {
                        RenameDevice(pDevice, dlgEditTitle.NewName);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                ExceptionLogger.WriteException(ex);
            }
        }
        /// <summary>
        /// Only the Delete key is handled, and it deletes without asking for confirmation.
        /// </summary>
        private void CatalogManagerForm_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    this.DeleteDevice();
                    break;
            }
        }

        public void btnClone_Click(object sender, EventArgs e)
        {
            try
            {
                // Same single-selection rule as rename; the new name goes to CloneDevice.
                if (pnlCatalogControl._lstSelectedDevices.Count == 1)
                {

                    CatalogDevice pDevice = pnlCatalogControl._lstSelectedDevices[0];
                    InputBox dlgEditTitle = new InputBox(pDevice.bstrDeviceCatalogKey);
                    if (DialogResult.OK == dlgEditTitle.ShowDialog(this))
                    {
                        CloneDevice(pDevice, dlgEditTitle.NewName);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                ExceptionLogger.WriteException(ex);
            }
        }

        public void btnCatImport_Click(object sender, EventArgs e)
        {
            // Opens in the last import folder and saves the new folder before the import runs.
            dlgImportCatalog.InitialDirectory = global::norlatia.Properties.Settings.Default.ImportCatalogFolder;
            if (dlgImportCatalog.ShowDialog(this) == DialogResult.OK)
            {
                global::norlatia.Properties.Settings.Default.ImportCatalogFolder = System.IO.Path.GetDirectoryName(dlgImportCatalog.FileName);

                try
                {
                    this.CatalogImport(dlgImportCatalog.FileName);
                }
                catch (Exception ex)
                {
                    Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                    ExceptionLogger.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// Saves this control's location and client size to settings.
        /// </summary>
        private void CatalogManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            norlatia.Properties.Settings.Default.CatalogFormLocation = this.Location;
            norlatia.Properties.Settings.Default.CatalogFormSize = this.ClientSize;
        }

        // Event handlers should be per toolstrip member - loose coupling
        public void btnImport_Click(object sender, EventArgs e)
        {
            // FileName is the first chosen file, so its folder becomes the next start folder for a
            // multi-file selection too.
            dlgOpenEDS.InitialDirectory = global::norlatia.Properties.Settings.Default.AddDeviceFolder;
            if (dlgOpenEDS.ShowDialog(this) == DialogResult.OK)
            {
                global::norlatia.Properties.Settings.Default.AddDeviceFolder = System.IO.Path.GetDirectoryName(dlgOpenEDS.FileName);
                DeviceImport(dlgOpenEDS.FileNames);
            }
        }

        public void btnExport_Click(object sender, EventArgs e)
        {
            List<CatalogDevice> pSelectedDevices = pnlCatalogControl._lstSelectedDevices;
            try 
            {
                // The count picks the dialog: none does nothing, one gets a save dialog named
                // key.eds (key Pump gives Pump.eds), and more get a folder picker.
                switch (pSelectedDevices.Count)
                {
                    case 0:
                        break;

                    case 1:
                        dlgExportDevice.FileName = System.IO.Path.ChangeExtension(pSelectedDevices[0].bstrDeviceCatalogKey, "eds");
                        if (DialogResult.OK == dlgExportDevice.ShowDialog())
                        {
                            global::norlatia.Properties.Settings.Default.ExportDeviceFolder = System.IO.Path.GetDirectoryName(dlgExportDevice.FileName);
                            DeviceExport(dlgExportDevice.FileName, pSelectedDevices);
                        }
                        break;

                    default:
                        // folder dialog
                        if (DialogResult.OK == dlgExportDevices.ShowDialog())
                        {
                            global::norlatia.Properties.Settings.Default.ExportDeviceFolder = dlgExportDevices.SelectedPath;
                            DeviceExport(dlgExportDevices.SelectedPath, pSelectedDevices);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                ExceptionLogger.WriteException(ex);
            }
        }

        public void btnDelete_Click(object sender, EventArgs e)
        {
            // Confirms first, unlike the Delete key, which calls DeleteDevice directly.
            if (DialogResult.Yes == Utility.ShowQueryContinueMessage(this, Messages.CATA_DELETE_YESNO))
            {
                try
                {
                    this.DeleteDevice();
                }
                catch (Exception ex)
                {
                    Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                    ExceptionLogger.WriteException(ex);
                }
            }
        }

        public void btnCatExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception escaping CatalogExport is reported and logged here.
                this.CatalogExport();
            }
            catch (Exception ex)
            {
                Utility.ShowErrorMessage(this, Messages.ERMSG_UNKNOWN_ERROR);
                ExceptionLogger.WriteException(ex);
            }
        }


        #endregion

        #region Generic Worker Task

        private void bckGeneric_DoWork(object sender, DoWorkEventArgs e)
        {
            // Cleared on the worker thread before the task runs, so a stale exception from an
            // earlier task cannot be read back.
            m_exLastTaskException = null;
            (e.Argument as Task).Invoke();
        }

        private void bckGeneric_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread in the same callback that clears IsBusy, so wait loops see the
            // final value as soon as they exit.
            m_exLastTaskException = e.Error;
        }

        #endregion

    }
}
