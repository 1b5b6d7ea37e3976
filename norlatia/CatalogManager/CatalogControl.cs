using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using norlatia.CoBrickWrappers.ConfigGUI.Resources;

namespace norlatia.CatalogManager
{
    /// <summary>
    /// CatalogControl displays the catalog devices (EDS) in both tree and list view
    /// and shows the details of the selected device.
    /// </summary>
    public partial class CatalogControl : UserControl 
    {
        /// <summary>
        /// Provides information about the current catalog selection 
        /// </summary>
        public class CatalogControlEvent : EventArgs
        {
            CatalogControl m_CatalogControl;
            public CatalogControlEvent(CatalogControl pCatalogControl)
            {
                this.m_CatalogControl = pCatalogControl;
            }
            /// <summary>
            /// get the currently selected devices
            /// </summary>
            public List<CatalogDevice> _lstSelectedDevices
            {
                // Read when the property is accessed, not when the event is raised, so a handler
                // sees the selection at the moment it asks.
                get { return this.m_CatalogControl._lstSelectedDevices; }
            }
        }
        /// <summary>
        /// Represents the method that handles the selection changed event of the Catalog.
        /// </summary>
        public delegate void SelectedDeviceChanged(Object sender,CatalogControlEvent e);
        /// <summary>
        /// Represents the method that handles the view switch of the CatalogControl.
        /// </summary>
        protected delegate void ViewSwitched(object sender, SwitchViewEventArgs e);
        /// <summary>
        /// Provides information about the current view the CatalogControl is in.
        /// </summary>
        protected class SwitchViewEventArgs : EventArgs
        {
            bool m_FlatViewSelected;
            public bool _bFlatViewSelected { get { return this.m_FlatViewSelected; } }

            public SwitchViewEventArgs(bool bFlatViewSelected)
            {
                this.m_FlatViewSelected = bFlatViewSelected;
            }
        }

        /// <summary>
        /// Store references to devices we want to display
        /// </summary>
        protected List<CatalogDevice> m_UserDeviceList;
        private List<CatalogDevice> m_CoreDeviceList;
        /// <summary>
        /// Format the TreeView and attach devices to the appropriate category
        /// </summary>
        protected CatalogTreeOrganizer m_Organizer;
        /// <summary>
        /// visibility parameter
        /// </summary>
        protected bool m_bIsFlatView;
        /// <summary>
        /// Indicates whether list is loaded and Selected Index changed is enabled.
        /// </summary>
        private bool m_bLoading;
        /// <summary>
        /// Called when the view is switched from tree view to list view or vice versa.
        /// </summary>
        protected event ViewSwitched m_delViewSwitchedEvent;
        /// <summary>
        /// Called when something about the selection has changed.
        /// </summary>
        public event SelectedDeviceChanged m_evtSelectedDeviceChanged = new SelectedDeviceChanged((object sender, CatalogControlEvent e) => 
            {
                return;
            });
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public CatalogControl()
        {
            // Subscribed before InitView runs, because setting the radio buttons there raises
            // CheckedChanged, which reaches SwitchView only through this event.
            this.m_delViewSwitchedEvent += new ViewSwitched(this.SwitchView);            
            InitializeComponent();
            if (!DesignMode)
            {
                // ViewSetting is virtual, so an override runs here before the body of a derived
                // constructor.
                m_bIsFlatView = ViewSetting;
                // Nodes[0] and Nodes[1] are the two nodes loaded from resources by
                // InitializeComponent, so this must follow it.
                m_Organizer = new CatalogTreeOrganizer(pnlCatalogTree.Nodes[0], pnlCatalogTree.Nodes[1], m_Imgs);                
                pnlCatalogTree.Sorted = true;
                InitView(m_bIsFlatView);
            }
        }

        /// <summary>
        /// Returns current tab.
        /// </summary>
        public bool _bFlatView
        {
            get { return m_bIsFlatView; }
        }
        /// <summary>
        /// Returns or Sets a value which indicates whether multiple items can be selected
        /// </summary>
        public bool _bMultipleSelection
        {
            get {return this.deviceDataGridView.MultiSelect;}
            set {this.deviceDataGridView.MultiSelect = value; }
        }

        /// <summary>
        /// Returns all currently selected user devices.
        /// </summary>
        public List<CatalogDevice> _lstSelectedUserDevices
        {
            get { return GetSelectedDevices(true); }                
        }
        /// <summary>
        /// Returns all currently selected devices.
        /// </summary>
        public virtual List<CatalogDevice> _lstSelectedDevices
        {
            get { return GetSelectedDevices(false); }
        }

        #region Persistence ################################################################
        /// <summary>
        /// Will be called when the parent form is closing to save the actual view as user setting.
        /// </summary>
        private void ParentFormClosed(Object sender, EventArgs e)
        {
            SaveView();
        }
        /// <summary>
        /// Called when the parent form is closing.
        /// </summary>
        protected virtual void SaveView()
        {
            Properties.Settings.Default.Save();
        }
        #endregion

        /// <summary>
        /// get the selected devices
        /// <param name="bWithoutCore">indicates wether core devices should be included in the list or not.</param>
        /// </summary>
        /// <returns></returns>
        private List<CatalogDevice> GetSelectedDevices(bool bWithoutCore)
        {
            List<CatalogDevice> ret = new List<CatalogDevice>();
            if (m_bIsFlatView)
            {
                foreach (DataGridViewRow row in this.deviceDataGridView.SelectedRows)
                {
                    // Mono raises SelectionChanged while a bound row is being removed, before the
                    // grid drops it; such a row has no data item any more and is left out.
                    if (row.DataBoundItem == null)
                    {
                        continue;
                    }
                    CatalogTable.DeviceRow drow = (CatalogTable.DeviceRow)((System.Data.DataRowView)row.DataBoundItem).Row;
                    KeyComparer comp = new KeyComparer(drow.Key);
                    List<CatalogDevice> devObjList;
                    if (bWithoutCore)
                    {
                        // Searching only the user list makes selected core rows find no device, so
                        // they drop out of the result.
                        devObjList = this.m_UserDeviceList;
                    }
                    else
                    {
                        devObjList = drow.CoreDevice ? this.m_CoreDeviceList : this.m_UserDeviceList;
                    }
                    CatalogDevice dev = devObjList.Find(comp.Compare);
                    if (dev != null)
                    {
                        ret.Add(dev);
                    }
                }
            }
            else if (this.pnlCatalogTree.SelectedNode != null)
            {
                ret.AddRange(this.m_Organizer.GetSelectedDevices(this.pnlCatalogTree.SelectedNode));
                if (bWithoutCore)
                {
                    // In the tree the organizer returns core and user devices together, so core
                    // devices are removed afterwards by key.
                    foreach (CatalogDevice coreDevice in this.m_CoreDeviceList)
                    {
                        KeyComparer comp = new KeyComparer(coreDevice.bstrDeviceCatalogKey);                        
                        CatalogDevice retDev = ret.Find(comp.Compare);
                        if(retDev != null)
                        {
                            ret.Remove(retDev);
                        }
                    }
                }
            }
            // Empty when nothing is selected; in flat view the order follows SelectedRows.
            return ret;
        }

        #region Load
        /// <summary>
        /// Sets the core and user devices to display.
        /// </summary>
        public void SetDevices(List<CatalogDevice> pCoreDevices,List<CatalogDevice> pUserDevices)
        {
            {
                if (pCoreDevices == null)
                {
                    this.m_CoreDeviceList = new List<CatalogDevice>();
                }
                else
                {
                    this.m_CoreDeviceList = pCoreDevices;
                }
            }
            this.m_UserDeviceList = pUserDevices;
            List<CatalogDevice> allDeviceList = new List<CatalogDevice>();
            allDeviceList.AddRange(this.m_CoreDeviceList);
            // pUserDevices must not be null: unlike the core list it is not replaced by an empty
            // list, and AddRange throws on null.
            allDeviceList.AddRange(this.m_UserDeviceList);
            try
            {
                // Suppresses detail updates from CurrentChanged while rows are added one at a
                // time; the finally block clears the flag even if adding fails.
                m_bLoading = true;
                foreach (CatalogDevice dev in this.m_CoreDeviceList)
                {
                    CatalogTable.DeviceRow row = catalogTable.Device.NewDeviceRow();
                    this.SetDeviceRow(row, dev, true);
                    catalogTable.Device.AddDeviceRow(row);
                    // Only custom icons are kept, keyed by catalog key; DeleteDevice and
                    // UpdateDevice remove them by the same key.
                    if (dev.pIcon != IconCatalog.DefaultIcon)
                    {
                        m_Imgs.Images.Add(dev.bstrDeviceCatalogKey, dev.pIcon);
                    }
                }
                foreach (CatalogDevice dev in this.m_UserDeviceList)
                {

                    CatalogTable.DeviceRow row = catalogTable.Device.NewDeviceRow();
                    this.SetDeviceRow(row, dev, false);
                    catalogTable.Device.AddDeviceRow(row);
                    if (dev.pIcon != IconCatalog.DefaultIcon)
                    {
                        m_Imgs.Images.Add(dev.bstrDeviceCatalogKey, dev.pIcon);
                    }
                }
            }
            finally 
            {
                m_bLoading = false;
            }
            // Replaces every node, including the resource nodes, with the single root built by the
            // organizer; lnkCollapse works on the children of that root.
            pnlCatalogTree.Nodes.Clear();
            pnlCatalogTree.Nodes.Add(m_Organizer.StartGenerateTree(allDeviceList));
            if (pnlCatalogTree.Nodes.Count > 0)
            {
                pnlCatalogTree.Nodes[0].Expand();
            }
        }

        /// <summary>
        /// SetRow
        /// </summary>
        /// <param name="pRow"></param>
        /// <param name="pDevice"></param>
        /// <param name="bCore"></param>
        /// <returns></returns>
        private CatalogTable.DeviceRow SetDeviceRow(CatalogTable.DeviceRow pRow, CatalogDevice pDevice, bool bCore)
        {
            pRow.Key = pDevice.bstrDeviceCatalogKey;
            pRow.ModifiedAt = pDevice.dateModificationDateTime;
            pRow.ModifiedBy = pDevice.bstrModifiedBy;
            pRow.OrderCode = pDevice.bstrOrderCode;
            pRow.ProductName = pDevice.bstrProductName;
            // The cast keeps only the low 16 bits in the default unchecked context, e.g. 70000
            // becomes 4464. The vendor number below behaves the same way.
            pRow.ProductNumber = (UInt16)pDevice.dwProductNumber;
            pRow.RevisionNumber = pDevice._strRevision;
            pRow.Vendor = pDevice.bstrVendorName;
            pRow.VendorNumber = (UInt16)pDevice.dwVendorNumber;
            pRow.CreatedAt = pDevice.dateCreationDateTime;
            pRow.CreatedBy = pDevice.bstrCreatedBy;
            pRow.Description = pDevice.bstrDescription;
            pRow.EDS_Ver = pDevice.bstrEDSVersion;
            pRow.Filename = pDevice.bstrFileName;
            pRow.FileRevision = pDevice.wFileRevision;
            pRow.FileVersion = pDevice.wFileVersion;
            // This flag decides which device list a row is looked up in when it is mapped back to
            // its device object.
            pRow.CoreDevice = bCore;
            return pRow;
        }
        
        /// <summary>
        /// Remove a device from the views.
        /// </summary>
        public void DeleteDevice(CatalogDevice pDevice)
        {
            m_Organizer.DeleteItem(pDevice);
            // The device must have a row: Find returns -1 for an unknown key, and RemoveAt(-1)
            // throws.
            int index = this.deviceBindingSource.Find(this.catalogTable.Device.KeyColumn.ColumnName, pDevice.bstrDeviceCatalogKey);
            this.deviceBindingSource.RemoveAt(index);
            if (pDevice.pIcon != IconCatalog.DefaultIcon &&
                this.m_Imgs.Images.ContainsKey(pDevice.bstrDeviceCatalogKey))
            {
                m_Imgs.Images.RemoveByKey(pDevice.bstrDeviceCatalogKey);
            }
            this.deviceDataGridView.AutoResizeColumns();            
        }
        public void AddDeviceRange(List<CatalogDevice> pDevices, List<CatalogDevice> lstPreviousCatalogContents)
        {
            foreach (CatalogDevice dev in pDevices)
            {
                KeyComparer cmp = new KeyComparer(dev.bstrDeviceCatalogKey);
                // A device whose key already exists is deleted first, so the table gets no second
                // row and the image list no second entry for that key.
                CatalogDevice preDev = lstPreviousCatalogContents.Find(cmp.Compare);
                if (preDev != null)
                {
                    this.DeleteDevice(preDev);
                }
                AddDevice(dev);
            }
        }
        /// <summary>
        /// Add a device to this node.
        /// </summary>
        public void AddDevice(CatalogDevice pDevice)
        {
            if (pDevice.pIcon != IconCatalog.DefaultIcon)
            {
                m_Imgs.Images.Add(pDevice.bstrDeviceCatalogKey, pDevice.pIcon);
            }
            m_Organizer.AddItem(pDevice);

            // select the new item in the list
            m_Organizer.SelectItem(pDevice);

            CatalogTable.DeviceRow row = catalogTable.Device.NewDeviceRow();
            // Devices added here are always user devices.
            this.SetDeviceRow(row, pDevice,false);
            catalogTable.Device.AddDeviceRow(row);
            // Commits the added row so the table holds no pending changes.
            this.catalogTable.AcceptChanges();
            this.deviceDataGridView.AutoResizeColumns();
        }

        /// <summary>
        /// update a device.
        /// </summary>
        public void UpdateDevice(CatalogDevice pDevice, string strOldname)
        {
            // strOldname is the catalog key the row had before; it must exist, or the indexer below
            // fails with -1.
            int index = this.deviceBindingSource.Find(this.catalogTable.Device.KeyColumn.ColumnName, strOldname);
            CatalogTable.DeviceRow row = (CatalogTable.DeviceRow)((System.Data.DataRowView)(this.deviceBindingSource[index])).Row;
            // Only the key is rewritten; the other columns keep the values from when the row was
            // added.
            row.Key = pDevice.bstrDeviceCatalogKey;
            row.AcceptChanges();
            this.deviceBindingSource.ResetCurrentItem();
            // The icon moves to the new key only if one was stored under the old key.
            if (pDevice.pIcon != IconCatalog.DefaultIcon
                && m_Imgs.Images.ContainsKey(strOldname))
            {
                m_Imgs.Images.RemoveByKey(strOldname);
                m_Imgs.Images.Add(pDevice.bstrDeviceCatalogKey, pDevice.pIcon);
            }
            m_Organizer.UpdateItem(pDevice);
            pnlCatalogTree.Update();
            this.deviceDataGridView.AutoResizeColumns();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Notifies the listeners that the selection in the list has changed.
        /// </summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            // The event starts with an empty handler that outside code cannot remove, so Invoke
            // never meets a null delegate.
            m_evtSelectedDeviceChanged.Invoke(sender,new CatalogControlEvent(this));
        }
        private void pnlCatalogTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            m_evtSelectedDeviceChanged.Invoke(sender, new CatalogControlEvent(this));
            // Tree selections update the details here; grid selections do so through
            // CurrentChanged.
            CurrentSelectionChanged();
        }

        private void lnkCollapse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Collapses only the categories under the root, so the root itself stays open.
            foreach (TreeNode subnode in pnlCatalogTree.Nodes[0].Nodes)
            {
                subnode.Collapse();
            }
        }

        private void lnkExpand_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            pnlCatalogTree.ExpandAll();
        }

        private void deviceDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
           this.DoDragDrop(string.Empty,DragDropEffects.Copy);
        }

        /// <summary>
        /// Shows the icon of the device in the image column.
        /// </summary>
        private void deviceDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The image column is not bound, so each icon is looked up by key in the list that the
            // CoreDevice flag selects.
            if (e.ColumnIndex == this.clmImage.Index)
            {
                CatalogTable.DeviceRow row = (CatalogTable.DeviceRow)((System.Data.DataRowView)this.deviceDataGridView.Rows[e.RowIndex].DataBoundItem).Row;
                List<CatalogDevice> devObjList = row.CoreDevice ? m_CoreDeviceList : m_UserDeviceList;
                KeyComparer comp = new KeyComparer(row.Key);
                CatalogDevice dev = devObjList.Find(comp.Compare);
                // A device deleted in the background leaves the list before its row leaves the
                // grid; the row is painted without an icon until then.
                if (dev != null)
                {
                    e.Value = dev.pIcon.ToBitmap();
                }
            }
        }
        #endregion

        #region View container

        #region Show Selected View
        private void rdFlatView_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton activeRadio = (RadioButton)sender;
            // Both buttons share this handler and the unchecked one fires too; only the newly
            // checked one switches, so each change switches once.
            if (activeRadio.Checked)
            {
                if (this.m_delViewSwitchedEvent != null)
                {
                    SwitchViewEventArgs args = new SwitchViewEventArgs(activeRadio == rdFlatView);
                    this.m_delViewSwitchedEvent(activeRadio, args);
                }
            }
        }

        /// <summary>
        /// Change zPosition
        /// </summary>
        /// <param name="bFlatView"></param>
        private void ChangeZorderOfViews(bool bFlatView)
        {
            if (bFlatView)
            {
                // Both views sit in Panel2, and index 0 brings this one to the front; the tab
                // stops move with it so Tab skips the hidden view.
                this.splitContainer2.Panel2.Controls.SetChildIndex(this.deviceDataGridView, 0);
                this.pnlCatalogTree.TabStop = false;
                this.deviceDataGridView.TabStop = true;
                deviceDataGridView.Focus();
            }
            else
            {
                this.splitContainer2.Panel2.Controls.SetChildIndex(this.pnlCatalogTree, 0);
                this.pnlCatalogTree.TabStop = true;
                this.deviceDataGridView.TabStop = false;
                this.pnlCatalogTree.Focus() ;
                
            }
            // Expand and collapse apply only to the tree.
            this.lnkCollapse.Visible = this.lnkExpand.Visible = !bFlatView;
            
        }
        #endregion

        /// <summary>
        /// Will be called when the view is switched.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">Event arguments</param>
        private void SwitchView(object sender, SwitchViewEventArgs e)
        {
            try
            {
                if (e._bFlatViewSelected)
                {
                    // select the selected item in the tree
                    TreeNode selected = this.pnlCatalogTree.SelectedNode;
                    // The flag is set before the grid position moves so that CurrentChanged,
                    // through CurrentSelectionChanged, already takes the flat-view branch.
                    m_bIsFlatView = true;
                    this.ChangeZorderOfViews(true);
                    if (selected != null)
                    {
                        List<CatalogDevice> devList = this.m_Organizer.GetSelectedDevices(selected);
                        if (devList.Count == 1)
                        {
                            int index = this.deviceBindingSource.Find(this.catalogTable.Device.KeyColumn.ColumnName, devList[0].bstrDeviceCatalogKey);
                            // Every device reachable in the tree must have a row in the table; a
                            // missing key ends the switch with LogicError, and the finally block
                            // still stores the view.
                            if (index < 0)
                            {
                                throw new Exceptions.LogicError();
                            }
                            this.deviceBindingSource.Position = index;
                        }
                        else if (devList.Count > 1)
                        {
                            // A category node selects several devices. Setting Position to 0
                            // raises no CurrentChanged when it is already 0, so the details and
                            // listeners are updated explicitly.
                            this.deviceBindingSource.Position = 0;
                            this.CurrentSelectionChanged();
                            m_evtSelectedDeviceChanged.Invoke(sender, new CatalogControlEvent(this));
                        }
                    }
                }
                else
                {
                    CatalogDevice selected = null;
                    if (this.deviceBindingSource.Current != null)
                    {
                        // get the selected item in the grid
                        CatalogTable.DeviceRow row = (CatalogTable.DeviceRow)((System.Data.DataRowView)(this.deviceBindingSource.Current)).Row;
                        List<CatalogDevice> devList = row.CoreDevice ? this.m_CoreDeviceList : this.m_UserDeviceList;
                        KeyComparer comp = new KeyComparer(row.Key);
                        selected = devList.Find(comp.Compare);
                    }
                    this.ChangeZorderOfViews(false);
                    // The flag is cleared before SelectedNode is assigned so that AfterSelect,
                    // through CurrentSelectionChanged, already takes the tree branch.
                    m_bIsFlatView = false;
                    if (selected != null)
                    {
                        // select the selected item in the tree
                        this.pnlCatalogTree.SelectedNode = this.m_Organizer.GetSelectedTreeNode(selected);
                        this.pnlCatalogTree.Select();
                        this.pnlCatalogTree.Focus();
                    }
                }
            }
            finally
            {
                // This changes only the in-memory setting; it is written to disk by SaveView when
                // the parent form closes.
                this.ViewSetting = m_bIsFlatView;
                
            }
        }



        /// <summary>
        /// Init the view how it stands in the settings.
        /// </summary>
        protected void InitView(bool bFlatview)
        {
            // show selected role
            rdFlatView.Checked = bFlatview;
            // Only a change raises CheckedChanged. With a stored flat view nothing changes from
            // the designer state and SwitchView does not run. With a stored tree view it runs once
            // for rdTreeView. ChangeZorderOfViews is called next, so both cases get the right
            // front view.
            rdTreeView.Checked = !bFlatview;
            ChangeZorderOfViews(bFlatview);
        }

        /// <summary>
        /// Provides persistence for the current view setting
        /// </summary>
        protected virtual bool ViewSetting
        {
            get
            {
                return Properties.Settings.Default.InitiallyFlatView  ;
            }
            set
            {
                Properties.Settings.Default.InitiallyFlatView = value ;
            }
        }
        #endregion

        #region Displaydetails
        /// <summary>
        /// Represents the method that is only called when the selected Item is changed.
        /// </summary>
        private void CurrentSelectionChanged()
        {
            if (this.m_bIsFlatView)
            {
                Object curItem = this.deviceBindingSource.Current;
                bool selFirst = false;
                // With rows present but none selected, as right after loading, the current row is
                // still treated as the selection.
                if (this.deviceDataGridView.SelectedRows.Count == 0 && this.deviceBindingSource.Count != 0)
                {
                    selFirst = true;
                }
                // Details are shown only for exactly one device; several or none clear the panel.
                if ((curItem != null && this.deviceDataGridView.SelectedRows.Count == 1)
                    || selFirst)
                {
                    CatalogTable.DeviceRow curRow = (CatalogTable.DeviceRow)((System.Data.DataRowView)curItem).Row;
                    List<CatalogDevice> devObjList = curRow.CoreDevice ? m_CoreDeviceList : m_UserDeviceList;
                    KeyComparer comp = new KeyComparer(curRow.Key);
                    CatalogDevice dev = devObjList.Find(comp.Compare);
                    this.ctrlEDS_Detail.SetEDS(dev);
                }
                else
                {
                    this.ctrlEDS_Detail.SetEDS(null);
                }
            }
            else 
            {
                if (this.pnlCatalogTree.SelectedNode != null)
                {
                    List<CatalogDevice> devList = this.m_Organizer.GetSelectedDevices(this.pnlCatalogTree.SelectedNode);
                    // A category node with several devices, or with none, clears the details.
                    if (devList.Count == 1)
                    {
                        this.ctrlEDS_Detail.SetEDS(devList[0]);
                    }
                    else
                    {
                        this.ctrlEDS_Detail.SetEDS(null);
                    }
                }
                else
                {
                    this.ctrlEDS_Detail.SetEDS(null);
                }
            }
        }
        /// <summary>
        /// Will only be called in FlatView.
        /// </summary>
        private void deviceBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            if (!this.m_bLoading)
            {
                CurrentSelectionChanged();
            }
        }
        #endregion

        private void CatalogControl_Load_1(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                // update the display of the detail control.
                if (this.m_bIsFlatView && this.deviceDataGridView.Rows.Count > 0)
                {
                    // Making a cell of the first row current selects that row, so the details are
                    // filled at start-up.
                    this.deviceDataGridView.CurrentCell = this.deviceDataGridView.Rows[0].Cells[this.clmImage.Index];
                    CurrentSelectionChanged();
                }
                foreach (DataGridViewColumn col in this.deviceDataGridView.Columns)
                {
                    // Columns with AllCells sizing cannot be resized by the user. Resetting the
                    // mode and then sizing once keeps the initial fit and allows resizing.
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                }
                this.deviceDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                // The parent form is only known once the control is loaded; without one the view
                // is never saved.
                Form frm = this.FindForm();
                if (frm != null)
                {
                    frm.FormClosed += new FormClosedEventHandler(ParentFormClosed);
                }
                m_evtSelectedDeviceChanged.Invoke(sender, new CatalogControlEvent(this));
            }
        }

        private void deviceDataGridView_Sorted(object sender, EventArgs e)
        {
            // Restores the grid position to the item that was current at the last click.
            this.deviceBindingSource.Position = this.deviceBindingSource.IndexOf(this.m_pItemSelectedBeforeSort);
        }

        private Object m_pItemSelectedBeforeSort ;

        private void deviceDataGridView_Click(object sender, EventArgs e)
        {
            m_pItemSelectedBeforeSort = deviceBindingSource.Current;
        }
    }
}
