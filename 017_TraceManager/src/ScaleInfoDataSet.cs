/*
 * Holds a scale list in memory and moves it to and from the database's ScaleInfo table.
 * ScaleInfoDataSet carries one ScaleInfoDataTable, whose ten columns match the adapter's SELECT by
 * name. ScaleInfoTableAdapter fills that table and writes its changes back through commands
 * generated from the same SELECT, so its Connection must be set before either call.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace TraceManager
{
    /// <summary>
    /// Typed DataSet over TraceManager.mdb's ScaleInfo table, as ScaleInfoManagerForm's grid binds it
    /// (BindingSource DataMember "ScaleInfo", columns by DataPropertyName).
    /// </summary>
    public class ScaleInfoDataSet : DataSet
    {
        private ScaleInfoDataTable tableScaleInfo;

        public ScaleInfoDataSet()
        {
            this.DataSetName = "ScaleInfoDataSet";
            this.tableScaleInfo = new ScaleInfoDataTable();
            this.Tables.Add(this.tableScaleInfo);
        }

        public ScaleInfoDataTable ScaleInfo
        {
            get { return this.tableScaleInfo; }
        }

        public class ScaleInfoDataTable : DataTable
        {
            public ScaleInfoDataTable()
            {
                this.TableName = "ScaleInfo";
                DataColumn columnScaleID = this.Columns.Add("ScaleID", typeof(int));
                this.Columns.Add("ScaleIP", typeof(string));
                this.Columns.Add("ScaleType", typeof(string));
                this.Columns.Add("ScaleName", typeof(string));
                this.Columns.Add("Port", typeof(int));
                this.Columns.Add("Enabled", typeof(bool));
                this.Columns.Add("MacAddress", typeof(string));
                this.Columns.Add("ScaleCommType", typeof(string));
                this.Columns.Add("ServerIP", typeof(string));
                this.Columns.Add("ServerPort", typeof(int));
                // With ScaleID as key, a Fill that does not clear first merges rows into existing
                // ones with the same ScaleID instead of duplicating them, and adding a second row
                // with a used ScaleID is rejected.
                this.PrimaryKey = new DataColumn[] { columnScaleID };
            }
        }
    }
}

namespace TraceManager.ScaleInfoDataSetTableAdapters
{
    /// <summary>
    /// Fills ScaleInfoDataSet.ScaleInfo from the ScaleInfo table and writes its changes back, keyed by
    /// ScaleID.
    /// </summary>
    class ScaleInfoTableAdapter
    {
        private const string m_strSelect = "SELECT ScaleID, ScaleIP, ScaleType, ScaleName, Port, Enabled, MacAddress, ScaleCommType, ServerIP, ServerPort FROM ScaleInfo";

        public ScaleInfoTableAdapter()
        {
            // By default each Fill replaces the table's rows rather than adding to them.
            this.ClearBeforeFill = true;
        }

        public bool ClearBeforeFill { get; set; }

        public OleDbConnection Connection { get; set; }

        public int Fill(ScaleInfoDataSet.ScaleInfoDataTable dataTable)
        {
            if (this.ClearBeforeFill)
            {
                dataTable.Clear();
            }
            // Fill opens and closes the connection if it is closed, and returns the number of rows
            // added or refreshed.
            return new OleDbDataAdapter(m_strSelect, this.Connection).Fill(dataTable);
        }

        public int Update(ScaleInfoDataSet.ScaleInfoDataTable dataTable)
        {
            OleDbDataAdapter adapter = new OleDbDataAdapter(m_strSelect, this.Connection);
            // The builder attaches to the adapter and derives insert, update and delete commands
            // from the SELECT; Update then sends each added, changed or deleted row and returns
            // how many rows were written.
            OleDbCommandBuilder builder = new OleDbCommandBuilder(adapter);
            return adapter.Update(dataTable);
        }
    }
}
