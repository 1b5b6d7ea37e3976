using System;
using System.Data;

namespace norlatia.CoBrickWrappers.ConfigGUI.NodeLevel.NodeSettingGUI
{
    /// <summary>
    /// Data set of the object list (ObjectListPanel): ObjectConfigTable holds one row per object
    /// and two header rows per record, and the lookup tables AccessType and DataType give the names
    /// of the access and data type codes.
    /// </summary>
    public class MappableObjects : DataSet
    {
        private ObjectConfigTableDataTable m_tblObjectConfig = new ObjectConfigTableDataTable();
        private DataTable m_tblAccessType = new DataTable("AccessType");
        private DataTable m_tblDataType = new DataTable("DataType");

        public ObjectConfigTableDataTable ObjectConfigTable
        {
            get { return m_tblObjectConfig; }
        }

        /// <summary>
        /// Rows of code (byte) and name, filled by ObjectListPanel.
        /// </summary>
        public DataTable AccessType
        {
            get { return m_tblAccessType; }
        }

        /// <summary>
        /// Rows of code (byte) and name, filled by ObjectListPanel.
        /// </summary>
        public DataTable DataType
        {
            get { return m_tblDataType; }
        }

        public MappableObjects()
        {
            m_tblAccessType.Columns.Add("cAccess", typeof(byte));
            m_tblAccessType.Columns.Add("strAccessTypeName", typeof(string));
            m_tblDataType.Columns.Add("cDataType", typeof(byte));
            m_tblDataType.Columns.Add("strDataTypeName", typeof(string));
            Tables.Add(m_tblObjectConfig);
            Tables.Add(m_tblAccessType);
            Tables.Add(m_tblDataType);

            // Without constraints: codes that the lookup tables do not list just have no name.
            Relations.Add(new DataRelation("AccessType_ObjectConfigTable", m_tblAccessType.Columns["cAccess"],
                                           m_tblObjectConfig.Columns["cAccess"], false));
            Relations.Add(new DataRelation("DataType_ObjectConfigTable", m_tblDataType.Columns["cDataType"],
                                           m_tblObjectConfig.Columns["cDataType"], false));
            m_tblObjectConfig.Columns["strDataTypeName"].Expression = "Parent(DataType_ObjectConfigTable).strDataTypeName";
            m_tblObjectConfig.Columns["strAccessTypeName"].Expression = "Parent(AccessType_ObjectConfigTable).strAccessTypeName";
        }

        /// <summary>
        /// The column order is the order of the value arrays that ObjectListPanel.Loader adds; the
        /// name, read-only flag and the two unused slots get no value from them.
        /// </summary>
        public class ObjectConfigTableDataTable : DataTable
        {
            private DataColumn m_colObjIdx;
            private DataColumn m_colParameter;
            private DataColumn m_colConfiguredValue;
            private DataColumn m_colMain;
            private DataColumn m_colForceMode;

            public DataColumn strObjIdxColumn
            {
                get { return m_colObjIdx; }
            }

            public DataColumn strParameterColumn
            {
                get { return m_colParameter; }
            }

            public DataColumn strConfiguredValueColumn
            {
                get { return m_colConfiguredValue; }
            }

            public DataColumn usMainColumn
            {
                get { return m_colMain; }
            }

            public DataColumn ucForceModeColumn
            {
                get { return m_colForceMode; }
            }

            public ObjectConfigTableDataTable()
                : base("ObjectConfigTable")
            {
                m_colObjIdx = Columns.Add("strObjIdx", typeof(string));
                m_colParameter = Columns.Add("strParameter", typeof(string));
                m_colConfiguredValue = Columns.Add("strConfiguredValue", typeof(string));
                Columns.Add("strDefaultValue", typeof(string));
                Columns.Add("cDataType", typeof(byte));
                Columns.Add("cAccess", typeof(byte));
                Columns.Add("bTxMappable", typeof(bool));
                Columns.Add("bRxMappable", typeof(bool));
                m_colMain = Columns.Add("usMain", typeof(ushort));
                // Signed: the record header rows sort with -1 before and 255 after the elements.
                Columns.Add("ucSub", typeof(short));
                // Header rows have no value; they count as not configured.
                Columns.Add("bConfigured", typeof(bool)).DefaultValue = false;
                Columns.Add("bEdittable", typeof(bool));
                Columns.Add("bLogicalObject", typeof(bool));
                Columns.Add("strDataTypeName", typeof(string));
                Columns.Add("strAccessTypeName", typeof(string));
                // Constant and read-only objects (access codes 0 and 1) are never downloaded.
                Columns.Add("bReadOnly", typeof(bool), "ISNULL(cAccess, 255) IN (0, 1)");
                Columns.Add("Unused16", typeof(object));
                Columns.Add("ucElementType", typeof(byte));
                m_colForceMode = Columns.Add("ucForceMode", typeof(int));
                Columns.Add("Unused19", typeof(object));
                Columns.Add("bAnyElementMappable", typeof(bool));
                Columns.Add("iNumber", typeof(int));
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder pBuilder)
            {
                return new ObjectConfigTableRow(pBuilder);
            }

            protected override Type GetRowType()
            {
                return typeof(ObjectConfigTableRow);
            }
        }

        public class ObjectConfigTableRow : DataRow
        {
            internal ObjectConfigTableRow(DataRowBuilder pBuilder)
                : base(pBuilder)
            {
            }

            public string strConfiguredValue
            {
                get { return (string)this["strConfiguredValue"]; }
                set { this["strConfiguredValue"] = value; }
            }

            public ushort usMain
            {
                get { return (ushort)this["usMain"]; }
            }

            public bool bConfigured
            {
                get { return (bool)this["bConfigured"]; }
                set { this["bConfigured"] = value; }
            }

            public bool bEdittable
            {
                get { return (bool)this["bEdittable"]; }
            }

            /// <summary>
            /// True for an object that stands alone, false for a record and its elements.
            /// </summary>
            public bool bLogicalObject
            {
                get { return (bool)this["bLogicalObject"]; }
            }

            public bool bReadOnly
            {
                get { return (bool)this["bReadOnly"]; }
            }

            public byte ucElementType
            {
                get { return (byte)this["ucElementType"]; }
            }

            /// <summary>
            /// 0 when the object is not downloaded, 1 otherwise (ObjectListPanel.DownloadOptions).
            /// </summary>
            public int ucForceMode
            {
                get { return (int)this["ucForceMode"]; }
                set { this["ucForceMode"] = value; }
            }

            public int iNumber
            {
                get { return (int)this["iNumber"]; }
            }
        }
    }
}
