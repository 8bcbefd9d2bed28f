// Stand-in for System.Data.OleDb's command and parameters (see OleDbConnection.cs). The SQL is run as
// written; only what SQLite does not take from Jet SQL is bridged:
//  - parameters bind by position: each '?' and each new @name or :name in the text takes the next
//    parameter in the collection, whatever the parameters are called;
//  - Jet's "Delete * from" is SQLite's "Delete from", and Jet's "where a=1and b=2" has AND after 1.
// On a text or Excel connection the one statement is "select * from [<file or sheet>]".
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
            CommandType = CommandType.Text;
        }

        public OleDbCommand(string cmdText) : this()
        {
            CommandText = cmdText;
        }

        public OleDbCommand(string cmdText, OleDbConnection connection) : this(cmdText)
        {
            Connection = connection;
        }

        public override string CommandText { get; set; }
        /// <summary>
        /// CommandTimeout starts at 0 here, where OleDbCommand starts at 30, and the stub never
        /// applies it to the SQLite command.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        /// <summary>
        /// DesignTimeVisible starts false and UpdatedRowSource starts at None here; OleDbCommand
        /// starts them at true and Both.
        /// </summary>
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get; set; }
        public new OleDbParameterCollection Parameters { get { return parameters; } }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (OleDbConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbTransaction DbTransaction { get; set; }

        public new OleDbDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            OleDbConnection connection = OpenConnection();
            if (connection.Sqlite == null)
                return new OleDbDataReader(connection.GetFileTable(FileTableName()).CreateDataReader(), connection, null);
            SqliteCommand command = ToSqlite(connection);
            try
            {
                return new OleDbDataReader(command.ExecuteReader(behavior), connection, command);
            }
            catch
            {
                command.Dispose();
                throw;
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            OleDbConnection connection = OpenConnection();
            if (connection.Sqlite == null)
                throw new InvalidOperationException("Operation must use an updateable query.");
            using (SqliteCommand command = ToSqlite(connection))
                return command.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (OleDbDataReader reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        /// <summary>
        /// Does nothing, unlike OleDbCommand, which tries to cancel a running statement.
        /// </summary>
        public override void Cancel()
        {
        }

        /// <summary>
        /// Does nothing, unlike OleDbCommand, which has the provider prepare the statement before
        /// running it.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OleDbParameter();
        }

        private OleDbConnection OpenConnection()
        {
            if (Connection == null)
                throw new InvalidOperationException("ExecuteReader: Connection property has not been initialized.");
            Connection.CheckOpen();
            return Connection;
        }

        private string FileTableName()
        {
            Match match = Regex.Match(CommandText ?? "", @"^\s*select\s+\*\s+from\s+(\[[^\]]+\]|\S+)\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new NotSupportedException("Only \"select * from [table]\" is supported on a text or Excel source.");
            return match.Groups[1].Value;
        }

        /// <summary>
        /// The statement for SQLite: each placeholder becomes @p0, @p1, ... bound to the parameters in order.
        /// </summary>
        private SqliteCommand ToSqlite(OleDbConnection connection)
        {
            string sql = CommandText ?? "";
            StringBuilder text = new StringBuilder();
            Dictionary<string, int> names = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            int count = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    // Literals and [names] are copied as they are.
                    int end = sql.IndexOf(c == '[' ? ']' : c, i + 1);
                    end = end < 0 ? sql.Length - 1 : end;
                    text.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (char.IsDigit(c) && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] == '_')))
                {
                    // Jet reads "123and" as 123 followed by AND; SQLite needs the space between.
                    int end = i;
                    while (end < sql.Length && (char.IsDigit(sql[end]) || sql[end] == '.'))
                        end++;
                    text.Append(sql, i, end - i);
                    if (Regex.IsMatch(sql.Substring(end), @"^(and|or)\b", RegexOptions.IgnoreCase))
                        text.Append(' ');
                    i = end - 1;
                }
                else if (c == '?')
                    text.Append("@p").Append(count++);
                else if ((c == '@' || c == ':') && i + 1 < sql.Length && (char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
                {
                    int end = i + 1;
                    while (end < sql.Length && (char.IsLetterOrDigit(sql[end]) || sql[end] == '_'))
                        end++;
                    string name = sql.Substring(i + 1, end - i - 1);
                    int index;
                    if (!names.TryGetValue(name, out index))
                        names[name] = index = count++;
                    text.Append("@p").Append(index);
                    i = end - 1;
                }
                else
                    text.Append(c);
            }
            if (count > parameters.Count)
                throw new InvalidOperationException("No value given for one or more required parameters.");
            SqliteCommand command = new SqliteCommand(Regex.Replace(text.ToString(), @"^(\s*delete)\s+\*\s+(from\b)", "$1 $2", RegexOptions.IgnoreCase), connection.Sqlite);
            for (int i = 0; i < count; i++)
                command.Parameters.Add(new SqliteParameter("@p" + i, parameters[i].Value ?? DBNull.Value));
            return command;
        }
    }

    internal sealed class OleDbParameter : DbParameter
    {
        /// <summary>
        /// Direction is left at 0, which is not a ParameterDirection member, where OleDbParameter
        /// starts at Input; binding here reads only Value.
        /// </summary>
        public OleDbParameter()
        {
            SourceVersion = DataRowVersion.Current;
        }

        public OleDbParameter(string name, object value) : this()
        {
            ParameterName = name;
            Value = value;
        }

        public override DbType DbType { get; set; }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }

        /// <summary>
        /// Sets String, where OleDbParameter goes back to inferring the type from Value; DbType is
        /// never used when binding here.
        /// </summary>
        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }

    internal sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> items = new List<OleDbParameter>();

        public new OleDbParameter this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public OleDbParameter Add(OleDbParameter value)
        {
            items.Add(value);
            return value;
        }

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            return Add(new OleDbParameter(parameterName, value));
        }

        /// <summary>
        /// A null is added as it is, where OleDbParameterCollection throws ArgumentNullException.
        /// </summary>
        public override int Add(object value)
        {
            Add((OleDbParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values)
                Add(value);
        }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as OleDbParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { items.Insert(index, (OleDbParameter)value); }
        public override void Remove(object value) { items.Remove(value as OleDbParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        /// <summary>
        /// A name not in the collection gives ArgumentOutOfRangeException from List, where
        /// OleDbParameterCollection throws IndexOutOfRangeException; the by-name get and set do the
        /// same.
        /// </summary>
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOf(parameterName)] = (OleDbParameter)value; }
    }
}
