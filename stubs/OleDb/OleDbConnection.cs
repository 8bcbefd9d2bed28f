// Stand-in for System.Data.OleDb with the Microsoft.Jet.OLEDB.4.0 provider, which these machines lack
// (Mono's OleDb classes only throw). Only the members the parts call are here, doing the real work:
//  - Data Source=<file>.mdb: the file is a SQLite database (Mono.Data.Sqlite). A missing file is created
//    from the SQL script of the same name beside it (TraceManager.sql beside TraceManager.mdb).
//  - Extended Properties='text;...' with a folder as Data Source: "select * from [<file>]" reads that CSV file.
//  - Extended Properties='Excel 8.0;...': the workbook's sheets are the tables (read with ExcelDataReader).
// The database password and the user in the connection string are ignored.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    internal sealed class OleDbConnection : DbConnection
    {
        private string connectionString = "";
        private ConnectionState state = ConnectionState.Closed;
        private string dataSource = "";
        private string format;          // null: a database; otherwise the first item of Extended Properties
        private bool header = true;     // HDR of Extended Properties
        private List<DataTable> sheets; // an opened workbook's sheets
        private readonly List<OleDbDataReader> readers = new List<OleDbDataReader>();

        internal SqliteConnection Sqlite { get; private set; }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? ""; }
        }

        public override string Database { get { return ""; } }
        public override string DataSource { get { return dataSource; } }
        /// <summary>
        /// A fixed version whatever the file, and given even while closed; the real class asks the
        /// provider for it and throws InvalidOperationException while the connection is closed.
        /// </summary>
        public override string ServerVersion { get { return "04.00.0000"; } }
        public override ConnectionState State { get { return state; } }

        public override void Open()
        {
            if (state == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");
            // The Provider key is never read, so any provider name or none behaves the same; the
            // real class loads the named provider and fails when it cannot.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            object value;
            // With an empty ConnectionString this goes on with an empty path and fails later on
            // the file, whereas the real Open throws InvalidOperationException at once.
            dataSource = builder.TryGetValue("Data Source", out value) ? MapPath(value.ToString()) : "";
            format = null;
            header = true;
            if (builder.TryGetValue("Extended Properties", out value))
            {
                foreach (string item in value.ToString().Split(';'))
                {
                    string[] pair = item.Split(new char[] { '=' }, 2);
                    if (pair.Length == 1 && format == null && pair[0].Trim() != "")
                        format = pair[0].Trim().ToLowerInvariant();
                    else if (pair.Length == 2 && pair[0].Trim().Equals("HDR", StringComparison.OrdinalIgnoreCase))
                        header = !Array.Exists(new string[] { "no", "false", "0" }, s => s.Equals(pair[1].Trim(), StringComparison.OrdinalIgnoreCase));
                }
            }
            if (format == null)
                Sqlite = OpenDatabase(dataSource);
            else if (format.StartsWith("excel"))
                sheets = ReadWorkbook(dataSource, header);
            else if (!Directory.Exists(dataSource))
                throw new InvalidOperationException("'" + dataSource + "' is not a valid path.");
            // No StateChange event is raised here or in Close, unlike the real class, which raises
            // it on each change between Closed and Open.
            state = ConnectionState.Open;
        }

        public override void Close()
        {
            // Jet ends the readers still open on a connection when it closes.
            foreach (OleDbDataReader reader in readers.ToArray())
                reader.Close();
            if (Sqlite != null)
                Sqlite.Dispose();
            Sqlite = null;
            sheets = null;
            state = ConnectionState.Closed;
        }

        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            // The restrictions are ignored and only user table names come back, in four columns;
            // the real class filters by the restrictions and also reports system tables, views,
            // TABLE_GUID, DESCRIPTION and the creation and change dates.
            if (schema != OleDbSchemaGuid.Tables)
                throw new NotSupportedException("Only OleDbSchemaGuid.Tables is supported.");
            CheckOpen();
            List<string> names = new List<string>();
            if (sheets != null)
            {
                foreach (DataTable sheet in sheets)
                    names.Add(sheet.TableName);
            }
            else if (Sqlite != null)
            {
                using (SqliteCommand command = new SqliteCommand("select name from sqlite_master where type='table' and name not like 'sqlite%'", Sqlite))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        names.Add(reader.GetString(0));
                }
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);
            DataTable table = new DataTable("Tables");
            foreach (string column in new string[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE" })
                table.Columns.Add(column, typeof(string));
            foreach (string name in names)
                table.Rows.Add(DBNull.Value, DBNull.Value, name, "TABLE");
            return table;
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // Transactions are refused here, while the real BeginTransaction starts one with the
            // provider.
            throw new NotSupportedException();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && state == ConnectionState.Open)
                Close();
            base.Dispose(disposing);
        }

        internal void CheckOpen()
        {
            if (state != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
        }

        internal void Track(OleDbDataReader reader, bool open)
        {
            if (open)
                readers.Add(reader);
            else
                readers.Remove(reader);
        }

        /// <summary>
        /// The table a text or Excel connection holds under the name of "select * from [name]".
        /// </summary>
        internal DataTable GetFileTable(string name)
        {
            name = name.Trim().Trim('[', ']', '`', '\'').Trim();
            if (sheets != null)
            {
                DataTable sheet = sheets.Find(t => t.TableName.Equals(name, StringComparison.OrdinalIgnoreCase)
                    || t.TableName.Equals(name + "$", StringComparison.OrdinalIgnoreCase));
                if (sheet == null)
                    throw new InvalidOperationException("'" + name + "' is not a valid name.");
                return sheet.Copy();
            }
            // The text driver also takes "Import#csv" for Import.csv.
            string path = Path.Combine(dataSource, MapPath(name.Replace('#', '.')));
            if (!File.Exists(path))
                throw new FileNotFoundException("Could not find file '" + path + "'.", path);
            List<object[]> rows = new List<object[]>();
            using (StreamReader reader = new StreamReader(path, Encoding.Default))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length > 0)
                        rows.Add(SplitCsvLine(line));
                }
            }
            return MakeTable(Path.GetFileName(path), rows, header);
        }

        /// <summary>
        /// Jet's paths are Windows paths; on this machine they name the same files with '/'.
        /// </summary>
        internal static string MapPath(string path)
        {
            return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
        }

        private static SqliteConnection OpenDatabase(string path)
        {
            if (!File.Exists(path))
            {
                string script = Path.ChangeExtension(path, ".sql");
                if (!File.Exists(script))
                    throw new FileNotFoundException("Could not find file '" + path + "'.", path);
                using (SqliteConnection create = new SqliteConnection("Data Source=" + path))
                {
                    create.Open();
                    using (SqliteCommand command = new SqliteCommand(File.ReadAllText(script), create))
                        command.ExecuteNonQuery();
                }
            }
            SqliteConnection connection = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
            connection.Open();
            return connection;
        }

        private static List<DataTable> ReadWorkbook(string path, bool header)
        {
            List<DataTable> tables = new List<DataTable>();
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (ExcelDataReader.IExcelDataReader reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++)
                            values[i] = reader.GetValue(i);
                        rows.Add(values);
                    }
                    tables.Add(MakeTable(reader.Name + "$", rows, header));
                } while (reader.NextResult());
            }
            return tables;
        }

        /// <summary>
        /// Columns are named from the first row with HDR=Yes, else F1, F2, ...; empty cells are NULL.
        /// </summary>
        private static DataTable MakeTable(string name, List<object[]> rows, bool header)
        {
            DataTable table = new DataTable(name);
            int count = 0;
            foreach (object[] row in rows)
                count = Math.Max(count, row.Length);
            for (int i = 0; i < count; i++)
            {
                string column = header && rows.Count > 0 && i < rows[0].Length ? Convert.ToString(rows[0][i]) : "";
                if (column == "" || table.Columns.Contains(column))
                    column = "F" + (i + 1);
                table.Columns.Add(column, typeof(object));
            }
            for (int r = header ? 1 : 0; r < rows.Count; r++)
            {
                object[] values = new object[count];
                for (int i = 0; i < count; i++)
                {
                    object value = i < rows[r].Length ? rows[r][i] : null;
                    values[i] = value == null || (value is string && (string)value == "") ? DBNull.Value : value;
                }
                table.Rows.Add(values);
            }
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// One line of a comma-delimited file; a field in double quotes may hold commas and "" for a quote.
        /// </summary>
        private static object[] SplitCsvLine(string line)
        {
            List<object> fields = new List<object>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                        field.Append(line[++i]);
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append(c);
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Length = 0;
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields.ToArray();
        }
    }
}
