/*
 * A user control that shows a device's EDS details as a read-only, two-column grid of label and
 * value rows. SetEDS rebuilds the grid. It wraps the device in EDSInformation, joins the supported
 * baud rates into one comma-separated string, and adds one row per field through CreateRow.
 * CreateRow fills cells by index, so it depends on the two-column order that InitializeComponent
 * sets up. Outside design mode the constructor calls SetEDS(null), so the labels appear with empty
 * values before any device is chosen.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using Belrilor.BrickInterop.CanOpen;

namespace norlatia.CatalogManager
{
    public class EDS_Detail : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        public DataGridView m_DetailGrid;
        private DataGridViewTextBoxColumn m_Parameter;
        private DataGridViewTextBoxColumn m_Value;

        /// <summary>
        /// Holds the device and file info taken from a device, or fresh default instances when the
        /// device is null, so SetEDS can read their fields without null checks.
        /// </summary>
        public class EDSInformation
        {
	        public DeviceInfoEDS	m_DeviceInfo;
            public FileInfoEDS	m_FileInfo;

            public EDSInformation(CatalogDevice pDevice)
            {
                if (pDevice != null)
                {
                    m_DeviceInfo = pDevice._stDeviceInfoEDS;
                    m_FileInfo = pDevice._stFileInfoEDS;
                }
                else
                {
                    // The null branch lets the baud-rate checks in SetEDS run without a device;
                    // the rows still show empty values because SetEDS tests pDevice itself.
                    m_DeviceInfo = new DeviceInfoEDS();
                    m_FileInfo = new FileInfoEDS();
                }
            }
        };

        public EDS_Detail()
        {
            InitializeComponent();

            // Design-Time support
            if (DesignMode == false)
                SetEDS(null);
        }

        public void SetEDS(CatalogDevice pDevice)
        {
            EDSInformation stEDSInfo = new EDSInformation(pDevice);

            // Clearing first keeps repeated calls from appending a second set of rows below the
            // previous device's.
            m_DetailGrid.Rows.Clear();


            // DeviceInfo
            StringBuilder strBaudrate = new StringBuilder();
            // Stays true until the first rate is appended, so a ", " separator goes only between
            // entries. For example, with only the 500 and 125 flags set the string is "500, 125";
            // with no flags set it stays empty.
            bool bIsFirst = true;


            // baud rates
            if (stEDSInfo.m_DeviceInfo.bBaudrate_1000)
            {
                bIsFirst = false;
                strBaudrate.Append("1000");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_800)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("800");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_500)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("500");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_250)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("250");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_125)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("125");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_100)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("100");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_50)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("50");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_20)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("20");
            }
            if (stEDSInfo.m_DeviceInfo.bBaudrate_10)
            {
                if (bIsFirst == false) strBaudrate.Append(", ");
                bIsFirst = false;
                strBaudrate.Append("10");
            }


            // fill-in
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_Key, ((pDevice == null) ? string.Empty : stEDSInfo.m_DeviceInfo.bstrDeviceCatalogKey)));
            // Each row shows an empty value when pDevice is null, even though EDSInformation holds
            // default objects, so no default field values are ever displayed.
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_ProdName, ((pDevice == null) ? string.Empty : stEDSInfo.m_DeviceInfo.bstrProductName)));
            // Numbers are shown in uppercase hex with no prefix, so a product number of 255
            // displays as "FF".
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_ProdCode, ((pDevice == null) ? string.Empty : stEDSInfo.m_DeviceInfo.dwProductNumber.ToString("X"))));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_VendName, ((pDevice == null) ? string.Empty : stEDSInfo.m_DeviceInfo.bstrVendorName)));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_VendCode, ((pDevice == null) ? string.Empty : stEDSInfo.m_DeviceInfo.dwVendorNumber.ToString("X"))));
            // The revision strings are read directly from the device, not from EDSInformation.
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_RevNum, (pDevice == null) ? string.Empty : pDevice._strRevision));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_FileRev, (pDevice == null) ? string.Empty : pDevice._strFileRevision));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_OrdCode, ((pDevice == null) ? string.Empty : stEDSInfo.m_DeviceInfo.bstrOrderCode)));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_Baudrate, ((pDevice == null) ? string.Empty : strBaudrate.ToString())));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_EDSVer, (pDevice == null) ? string.Empty : stEDSInfo.m_FileInfo.bstrEDSVersion));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_EDSDesc, (pDevice == null) ? string.Empty : stEDSInfo.m_FileInfo.bstrDescription));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_CreBy, (pDevice == null) ? string.Empty : stEDSInfo.m_FileInfo.bstrCreatedBy));
            // The "g" format gives the general date with short time in the current culture.
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_CreAt, (pDevice == null) ? string.Empty : stEDSInfo.m_FileInfo.dateCreationDateTime.ToString("g")));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_ModBy, (pDevice == null) ? string.Empty : stEDSInfo.m_FileInfo.bstrModifiedBy));
            m_DetailGrid.Rows.Add(CreateRow(Misc.StringTbl.CatalogDetail_ModAt, (pDevice == null) ? string.Empty : stEDSInfo.m_FileInfo.dateModificationDateTime.ToString("g")));
        }

        /// <summary>
        /// CreateCells builds one cell per grid column. Index 0 is the parameter column and index 1
        /// the value column, matching the order of the AddRange call in InitializeComponent.
        /// </summary>
        private DataGridViewRow CreateRow(string pKey, string pValue)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(this.m_DetailGrid);
            row.Cells[0].Value = pKey;
            row.Cells[1].Value = pValue;

            return row;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal also releases child controls such as the grid.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a grid the user cannot edit, add to or delete from, with whole-row selection and
        /// no row headers. The value column fills the remaining width, and texts and layout come
        /// from the control's resources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EDS_Detail));
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle valueCellStyle = new DataGridViewCellStyle();
            this.m_DetailGrid = new DataGridView();
            this.m_Parameter = new DataGridViewTextBoxColumn();
            this.m_Value = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_DetailGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DetailGrid
            // 
            this.m_DetailGrid.AllowUserToAddRows = false;
            this.m_DetailGrid.AllowUserToDeleteRows = false;
            this.m_DetailGrid.AllowUserToResizeRows = false;
            resources.ApplyResources(this.m_DetailGrid, "m_DetailGrid");
            this.m_DetailGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.m_DetailGrid.BorderStyle = BorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.False;
            this.m_DetailGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.m_DetailGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_DetailGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.m_Parameter,
                this.m_Value});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Control;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Control;
            defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.m_DetailGrid.DefaultCellStyle = defaultCellStyle;
            this.m_DetailGrid.MultiSelect = false;
            this.m_DetailGrid.Name = "m_DetailGrid";
            this.m_DetailGrid.ReadOnly = true;
            this.m_DetailGrid.RowHeadersVisible = false;
            this.m_DetailGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_DetailGrid.TabStop = false;
            // 
            // m_Parameter
            // 
            resources.ApplyResources(this.m_Parameter, "m_Parameter");
            this.m_Parameter.Name = "m_Parameter";
            this.m_Parameter.ReadOnly = true;
            this.m_Parameter.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // m_Value
            // 
            this.m_Value.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            valueCellStyle.WrapMode = DataGridViewTriState.False;
            this.m_Value.DefaultCellStyle = valueCellStyle;
            resources.ApplyResources(this.m_Value, "m_Value");
            this.m_Value.Name = "m_Value";
            this.m_Value.ReadOnly = true;
            this.m_Value.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // EDS_Detail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.m_DetailGrid);
            this.Name = "EDS_Detail";
            ((System.ComponentModel.ISupportInitialize)(this.m_DetailGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
