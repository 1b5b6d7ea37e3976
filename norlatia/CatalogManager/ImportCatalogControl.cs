/*
 * Shows catalog devices for import as a flat list, hiding the tree panel and the tree view
 * selector, and lets the user tick which ones to import. SetDevices fills two maps, catalog key to
 * device and device to tick state, and must run before the grid asks for cell values, because
 * every grid handler looks devices up by the row's key. Clicking the check box column toggles
 * ticks, and each new tick must first pass CheckDeviceState, which asks the strategy for the
 * device's state and may show an error or an override dialog. The grid reads ticks back through
 * CellValueNeeded, and _lstSelectedDevices collects the ticked rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.Misc;
using static norlatia.CoBrickWrappers.ConfigGUI.Resources.CatalogTable;
using norlatia.Misc;

namespace norlatia.CatalogManager
{
    public class ImportCatalogControl : CatalogControl
    {
        /// <summary>
        /// Name of the check box column in the inherited grid; the constructor and
        /// _lstSelectedDevices both find the column and its cells by this name.
        /// </summary>
        private const string m_CheckBoxColumn = "bSelected";
        private System.ComponentModel.IContainer components;
        private CatalogManagerStrategy m_CatalogMain;
        private DataGridViewCheckBoxColumn m_bSelectedColumn;
        /// <summary>
        /// Tick state per device, ordered by DeviceCompare; SetDevices seeds it and the grid
        /// handlers read and write it.
        /// </summary>
        private SortedDictionary<CatalogDevice, bool> m_SelectionList =
            new SortedDictionary<CatalogDevice, bool>(new DeviceCompare());

        /// <summary>
        /// Turns a grid row, which only carries DeviceRow.Key, back into its device. A repeated key
        /// passed to SetDevices makes Add throw ArgumentException.
        /// </summary>
        private SortedDictionary<string, CatalogDevice> m_dicDevices =
            new SortedDictionary<string, CatalogDevice>();

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportCatalogControl));
            ((System.ComponentModel.ISupportInitialize)(this.deviceBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlCatalogTree
            // 
            this.pnlCatalogTree.LineColor = System.Drawing.Color.Black;
            // 
            // m_Imgs
            // 
            this.m_Imgs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_Imgs.ImageStream")));
            this.m_Imgs.Images.SetKeyName(0, "folder-apple.ico");
            this.m_Imgs.Images.SetKeyName(1, "folder-close.ico");
            this.m_Imgs.Images.SetKeyName(2, "recycle-bin-blue.ico");
            // 
            // ImportCatalogControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "ImportCatalogControl";
            this.Load += new System.EventHandler(this.ImportCatalogControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.deviceBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The getter always returns true and the setter discards the value.
        /// </summary>
        protected override bool ViewSetting
        {
            get
            {
                return true;
            }
            set
            {
                // Not applicable here.
            }
        }

        public ImportCatalogControl()
        {
            InitializeComponent();
            // The grid wiring below runs only outside design mode.
            if (!this.DesignMode)
            {
                // The inherited grid's check box column is made editable and visible so ticks can
                // be set here.
                m_bSelectedColumn = (DataGridViewCheckBoxColumn)this.deviceDataGridView.Columns[m_CheckBoxColumn];
                m_bSelectedColumn.ReadOnly = false;
                m_bSelectedColumn.Visible = true;
                this.deviceDataGridView.CellValueNeeded +=
                    new DataGridViewCellValueEventHandler(deviceDataGridView_CellValueNeeded);
                this.deviceDataGridView.CellValuePushed +=
                    new DataGridViewCellValueEventHandler(deviceDataGridView_CellValuePushed);
                this.deviceDataGridView.CellContentClick +=
                    new DataGridViewCellEventHandler(deviceDataGridView_CellContentClick);
                this.pnlCatalogTree.Visible = false;
                // Flat view is forced and the tree view selector hidden, so the user cannot switch
                // to the tree; _lstSelectedDevices returns devices only while m_bIsFlatView is
                // true.
                m_bIsFlatView = true;
                InitView(m_bIsFlatView);
                this.rdTreeView.Visible = false;
            }
        }
        #region events

        /// <summary>
        /// A row index below zero means the column header, and then every selected row is toggled;
        /// otherwise only the clicked row is. Unticking never asks anything, but ticking first
        /// needs CheckDeviceState to pass. The first refusal ends the method, leaving the rows
        /// already toggled as they are and skipping the repaint.
        /// </summary>
        public void deviceDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == m_bSelectedColumn.Index)
            {
                List<DeviceRow> pDeviceRows = new List<DeviceRow>();
                DeviceRow pDeviceRow;
                if (e.RowIndex < 0)
                {
                    foreach (DataGridViewRow row in deviceDataGridView.SelectedRows)
                    {
                        pDeviceRows.Add(
                            (DeviceRow)((DataRowView)row.DataBoundItem).Row);
                    }
                }
                else
                {
                    pDeviceRow = (DeviceRow)((DataRowView)
                        (deviceDataGridView.Rows[e.RowIndex].DataBoundItem)).Row;
                    pDeviceRows.Add(pDeviceRow);
                }
                CatalogDevice ci;
                foreach (DeviceRow pDevice in pDeviceRows)
                {
                    ci = m_dicDevices[pDevice.Key];
                    if (!m_SelectionList[ci] && !CheckDeviceState(ci))
                    {
                        return;
                    }
                    m_SelectionList[ci] = !m_SelectionList[ci];
                }
                // Repaints the grid so the check boxes show the new tick state.
                this.deviceDataGridView.Invalidate();
            }
        }

        /// <summary>
        /// Writes a committed check box value back to m_SelectionList for the row's device.
        /// </summary>
        public void deviceDataGridView_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            DeviceRow pDeviceRow = (DeviceRow)((DataRowView)
                (deviceDataGridView.Rows[e.RowIndex].DataBoundItem)).Row;
            CatalogDevice ci = this.m_dicDevices[pDeviceRow.Key];
            // Ticking is decided by the state check in CellContentClick; a pushed tick that
            // it did not accept is not taken.
            if ((bool)e.Value && !this.m_SelectionList[ci])
            {
                return;
            }
            this.m_SelectionList[ci] = (bool)e.Value;
        }

        /// <summary>
        /// Supplies a row's check box value from m_SelectionList, looked up through the row's
        /// catalog key.
        /// </summary>
        private void deviceDataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DeviceRow pDeviceRow = (DeviceRow)((DataRowView)
                (deviceDataGridView.Rows[e.RowIndex].DataBoundItem)).Row;
            CatalogDevice ci = this.m_dicDevices[pDeviceRow.Key];
            e.Value = m_SelectionList[ci];
        }
        #endregion

        #region Views

        /// <summary>
        /// Decides whether a device may be ticked from its state in the catalog strategy.
        /// Unregistered passes. ReadOnly and InUse show an error and fail. Existing passes only if
        /// the user answers Yes in the override warning, which is given the import device and the
        /// catalog's device with the same key. Any other state fails.
        /// </summary>
        private bool CheckDeviceState(CatalogDevice pDevice)
        {
            switch (m_CatalogMain.LookUpStateOfDevice(pDevice))
            {
                case CatalogManagerMain.DeviceState.Unregistered:
                    return true;
                case CatalogManagerMain.DeviceState.ReadOnly:
                    norlatia.Misc.Utility.ShowErrorMessage(
                        this, string.Format(Messages.CATA_KEY_FORBIDDEN,
                        pDevice.bstrDeviceCatalogKey));
                    return false;
                case CatalogManagerMain.DeviceState.Existing:
                    OverrideWarning pDlg = new OverrideWarning(pDevice, m_CatalogMain.GetDevice(pDevice.bstrDeviceCatalogKey));
                    if (DialogResult.Yes == pDlg.ShowDialog())
                    {
                        // Process to override
                        return true;
                    }
                    // process to ignore.
                    return false;
                case CatalogManagerMain.DeviceState.InUse:
                    norlatia.Misc.Utility.ShowErrorMessage(
                        this, string.Format(Messages.CATA_DEVICE_INUSE,
                        pDevice.bstrDeviceCatalogKey));
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Reads the value of each row's check box cell and maps the ticked rows' keys back to
        /// devices. Outside flat view the list is empty.
        /// </summary>
        public override List<CatalogDevice> _lstSelectedDevices
        {
            get
            {
                List<CatalogDevice> lstSelected = new List<CatalogDevice>();

                if (m_bIsFlatView)
                {
                    DataGridViewCheckBoxCell pBtnCell;
                    bool pIsChecked;
                    DeviceRow pDeviceRow;
                    foreach (DataGridViewRow row in this.deviceDataGridView.Rows)
                    {
                        pBtnCell = row.Cells[m_CheckBoxColumn] as DataGridViewCheckBoxCell;
                        pIsChecked = (bool)pBtnCell.Value;
                        if (pIsChecked)
                        {
                            pDeviceRow = (DeviceRow)((DataRowView)row.DataBoundItem).Row;
                            lstSelected.Add(m_dicDevices[pDeviceRow.Key]);
                        }
                    }
                }
                return lstSelected;
            }
        }
        #endregion
        #region operation

        /// <summary>
        /// Each device starts ticked only when the strategy reports it Unregistered, so existing,
        /// read-only and in-use devices need a click and a state check before they are ticked. The
        /// base control gets an empty list as its first argument and the devices as its second.
        /// </summary>
        public void SetDevices(CatalogManagerStrategy pCatalogMain,
            List<CatalogDevice> pDevices)
        {
            m_CatalogMain = pCatalogMain;
            foreach (CatalogDevice device in pDevices)
            {
                m_dicDevices.Add(device.bstrDeviceCatalogKey, device);
                m_SelectionList.Add(device, 
                    m_CatalogMain.LookUpStateOfDevice(device) ==
                    CatalogManagerMain.DeviceState.Unregistered);
            }
            base.SetDevices(new List<CatalogDevice>(), pDevices);
        }
        #endregion

        /// <summary>
        /// Left empty, so nothing is saved for this view.
        /// </summary>
        protected override void SaveView()
        {
            // Not available
        }

        private void ImportCatalogControl_Load(object sender, EventArgs e)
        {

        }


    }

}
