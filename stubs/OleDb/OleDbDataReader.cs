// Stand-in for System.Data.OleDb's data reader (see OleDbConnection.cs): it reads a SQLite result or a
// text/Excel table. Jet has no 64-bit integers, so SQLite's integers come out as Int32 as Jet's Long does.
using System.Collections;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbDataReader : DbDataReader
    {
        private readonly DbDataReader inner;
        private readonly OleDbConnection connection;
        private readonly SqliteCommand command;

        internal OleDbDataReader(DbDataReader inner, OleDbConnection connection, SqliteCommand command)
        {
            this.inner = inner;
            this.connection = connection;
            this.command = command;
            connection.Track(this, true);
        }

        public override void Close()
        {
            if (inner.IsClosed)
                return;
            inner.Close();
            if (command != null)
                command.Dispose();
            connection.Track(this, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        public override DataTable GetSchemaTable()
        {
            DataTable schema = inner.GetSchemaTable();
            if (schema == null)
                return null;
            foreach (DataRow row in schema.Rows)
            {
                if (schema.Columns.Contains("DataType") && (row["DataType"] as Type) == typeof(long))
                    row["DataType"] = typeof(int);
                // A Jet table is named by itself, with no catalog or schema before it.
                foreach (string column in new string[] { "BaseServerName", "BaseCatalogName", "BaseSchemaName" })
                {
                    if (schema.Columns.Contains(column))
                        row[column] = DBNull.Value;
                }
            }
            return schema;
        }

        public override object GetValue(int ordinal)
        {
            object value = inner.GetValue(ordinal);
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue)
                return (int)(long)value;
            return value;
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override Type GetFieldType(int ordinal)
        {
            Type type = inner.GetFieldType(ordinal);
            return type == typeof(long) ? typeof(int) : type;
        }

        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        /// <summary>
        /// These getters go through Convert, so a double, string or other convertible value comes
        /// back as the asked type; the real reader does no such conversion and throws
        /// InvalidCastException when the column's type does not match.
        /// </summary>
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(inner.GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(inner.GetValue(ordinal)); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(inner.GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(inner.GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(inner.GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(inner.GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(inner.GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(inner.GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(inner.GetValue(ordinal)); }
        public override string GetString(int ordinal) { return (string)inner.GetValue(ordinal); }
        public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    }
}
