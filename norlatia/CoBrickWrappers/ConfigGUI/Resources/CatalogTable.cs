/*
 * Holds catalog devices in a typed data set: CatalogTable owns one DeviceDataTable, whose
 * constructor creates the columns and whose overrides make NewRow build DeviceRow objects. Callers
 * get a detached row from NewDeviceRow, fill it through DeviceRow's properties, and then attach it
 * with AddDeviceRow. Each property reads and writes its column by name, so the column names are
 * what ties the table and the row class together.
 */
using System;
using System.Data;

namespace norlatia.CoBrickWrappers.ConfigGUI.Resources
{
    /// <summary>
    /// Data set of the catalog views: the table Device holds one row per catalog device, bound by
    /// column name in CatalogControl's grid.
    /// </summary>
    public class CatalogTable : DataSet
    {
        /// <summary>
        /// Created with the field and added in the constructor, so Device and the set's only table
        /// are the same object for the set's whole life.
        /// </summary>
        private DeviceDataTable m_tblDevice = new DeviceDataTable();

        public DeviceDataTable Device
        {
            get { return m_tblDevice; }
        }

        public CatalogTable()
        {
            // Attaching the table makes it part of the set, so anything working on the data set
            // sees its rows.
            Tables.Add(m_tblDevice);
        }

        public class DeviceDataTable : DataTable
        {
            /// <summary>
            /// Kept so the Key column can be handed out without a lookup by name.
            /// </summary>
            private DataColumn m_colKey;

            public DataColumn KeyColumn
            {
                get { return m_colKey; }
            }

            public DeviceDataTable()
                : base("Device")
            {
                // Every name here must match a string used by DeviceRow's properties; an unknown
                // name makes the row indexer throw ArgumentException when that property is used.
                m_colKey = Columns.Add("Key", typeof(string));
                Columns.Add("ProductName", typeof(string));
                Columns.Add("Vendor", typeof(string));
                Columns.Add("RevisionNumber", typeof(string));
                Columns.Add("OrderCode", typeof(string));
                Columns.Add("ProductNumber", typeof(ushort));
                Columns.Add("VendorNumber", typeof(ushort));
                Columns.Add("Description", typeof(string));
                Columns.Add("Filename", typeof(string));
                Columns.Add("FileVersion", typeof(ushort));
                Columns.Add("FileRevision", typeof(ushort));
                Columns.Add("EDS_Ver", typeof(string));
                Columns.Add("CreatedAt", typeof(DateTime));
                Columns.Add("CreatedBy", typeof(string));
                Columns.Add("ModifiedAt", typeof(DateTime));
                Columns.Add("ModifiedBy", typeof(string));
                Columns.Add("CoreDevice", typeof(bool));
            }

            /// <summary>
            /// The cast holds because NewRowFromBuilder builds each row of this table as a
            /// DeviceRow; the row stays detached until AddDeviceRow.
            /// </summary>
            public DeviceRow NewDeviceRow()
            {
                return (DeviceRow)NewRow();
            }

            public void AddDeviceRow(DeviceRow pRow)
            {
                Rows.Add(pRow);
            }

            /// <summary>
            /// DataTable calls this for every new row, which is what makes NewRow return a
            /// DeviceRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder pBuilder)
            {
                return new DeviceRow(pBuilder);
            }

            /// <summary>
            /// Tells DataTable which row class to use when it creates typed row arrays.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(DeviceRow);
            }
        }

        public class DeviceRow : DataRow
        {
            /// <summary>
            /// Internal, so rows are only built through the table, which supplies the builder.
            /// </summary>
            internal DeviceRow(DataRowBuilder pBuilder)
                : base(pBuilder)
            {
            }

            public string Key
            {
                // No column has a default value, so a column that was never set holds DBNull;
                // casting that in a getter throws InvalidCastException, so fill every column that
                // is later read.
                get { return (string)this["Key"]; }
                set { this["Key"] = value; }
            }

            public string ProductName
            {
                get { return (string)this["ProductName"]; }
                set { this["ProductName"] = value; }
            }

            public string Vendor
            {
                get { return (string)this["Vendor"]; }
                set { this["Vendor"] = value; }
            }

            public string RevisionNumber
            {
                get { return (string)this["RevisionNumber"]; }
                set { this["RevisionNumber"] = value; }
            }

            public string OrderCode
            {
                get { return (string)this["OrderCode"]; }
                set { this["OrderCode"] = value; }
            }

            public ushort ProductNumber
            {
                // Read back as ushort because the column's type is ushort, so the stored value is
                // already of that type.
                get { return (ushort)this["ProductNumber"]; }
                set { this["ProductNumber"] = value; }
            }

            public ushort VendorNumber
            {
                get { return (ushort)this["VendorNumber"]; }
                set { this["VendorNumber"] = value; }
            }

            public string Description
            {
                get { return (string)this["Description"]; }
                set { this["Description"] = value; }
            }

            public string Filename
            {
                get { return (string)this["Filename"]; }
                set { this["Filename"] = value; }
            }

            public ushort FileVersion
            {
                get { return (ushort)this["FileVersion"]; }
                set { this["FileVersion"] = value; }
            }

            public ushort FileRevision
            {
                get { return (ushort)this["FileRevision"]; }
                set { this["FileRevision"] = value; }
            }

            public string EDS_Ver
            {
                get { return (string)this["EDS_Ver"]; }
                set { this["EDS_Ver"] = value; }
            }

            public DateTime CreatedAt
            {
                // Same rule as the other getters: an unset date is DBNull, and the cast throws.
                get { return (DateTime)this["CreatedAt"]; }
                set { this["CreatedAt"] = value; }
            }

            public string CreatedBy
            {
                get { return (string)this["CreatedBy"]; }
                set { this["CreatedBy"] = value; }
            }

            public DateTime ModifiedAt
            {
                get { return (DateTime)this["ModifiedAt"]; }
                set { this["ModifiedAt"] = value; }
            }

            public string ModifiedBy
            {
                get { return (string)this["ModifiedBy"]; }
                set { this["ModifiedBy"] = value; }
            }

            /// <summary>
            /// True for a device of the core catalog, false for one of the user catalog.
            /// </summary>
            public bool CoreDevice
            {
                // An unset flag throws on the cast rather than reading as false.
                get { return (bool)this["CoreDevice"]; }
                set { this["CoreDevice"] = value; }
            }
        }
    }
}
