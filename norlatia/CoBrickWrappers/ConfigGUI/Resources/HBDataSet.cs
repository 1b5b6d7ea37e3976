/*
 * Defines a typed DataSet with a single four-column table, which is created in the field
 * initializer and registered with Tables in the constructor. The table overrides the DataRow
 * factory hooks, so every row it creates is a HeartBeatTableRow, including rows made through the
 * plain NewRow. That row class exposes each column as a property that reads and writes the cell by
 * column name.
 */
using System;
using System.Data;

namespace norlatia.CoBrickWrappers.ConfigGUI.Resources
{
    /// <summary>
    /// Data set of the heartbeat panel: the table HeartBeatTable holds one row per node whose
    /// heartbeat this node consumes, bound by column name in HeartBeatPanel's grid.
    /// </summary>
    public class HBDataSet : DataSet
    {
        private HeartBeatTableDataTable m_tblHeartBeat = new HeartBeatTableDataTable();

        public HeartBeatTableDataTable HeartBeatTable
        {
            get { return m_tblHeartBeat; }
        }

        public HBDataSet()
        {
            // Registering the table here makes it part of this data set, so each HBDataSet owns
            // its own HeartBeatTable instance.
            Tables.Add(m_tblHeartBeat);
        }

        public class HeartBeatTableDataTable : DataTable
        {
            public HeartBeatTableDataTable()
                : base("HeartBeatTable")
            {
                // These column names are the keys the HeartBeatTableRow properties index by, so
                // renaming one here must be matched there.
                Columns.Add("NodeID", typeof(ushort));
                Columns.Add("NodeName", typeof(string));
                Columns.Add("Alias", typeof(string));
                Columns.Add("ConsHeartBeat", typeof(ushort));
            }

            public HeartBeatTableRow NewHeartBeatTableRow()
            {
                // The cast holds because NewRowFromBuilder below returns HeartBeatTableRow for
                // every row this table builds.
                return (HeartBeatTableRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder pBuilder)
            {
                return new HeartBeatTableRow(pBuilder);
            }

            protected override Type GetRowType()
            {
                return typeof(HeartBeatTableRow);
            }
        }

        public class HeartBeatTableRow : DataRow
        {
            internal HeartBeatTableRow(DataRowBuilder pBuilder)
                : base(pBuilder)
            {
            }

            public ushort NodeID
            {
                get { return (ushort)this["NodeID"]; }
                set { this["NodeID"] = value; }
            }

            public string NodeName
            {
                get { return (string)this["NodeName"]; }
                set { this["NodeName"] = value; }
            }

            public string Alias
            {
                get { return (string)this["Alias"]; }
                set { this["Alias"] = value; }
            }

            /// <summary>
            /// The consumer heartbeat time; null while the grid cell is empty.
            /// </summary>
            public ushort ConsHeartBeat
            {
                // Unboxing a DBNull cell into ushort throws InvalidCastException, so check
                // IsConsHeartBeatNull before reading an empty cell; the string getters throw the
                // same way on DBNull.
                get { return (ushort)this["ConsHeartBeat"]; }
                set { this["ConsHeartBeat"] = value; }
            }

            public bool IsConsHeartBeatNull()
            {
                return IsNull("ConsHeartBeat");
            }
        }
    }
}
