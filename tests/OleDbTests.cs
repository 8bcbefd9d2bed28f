using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The trace imports through the OleDb stand-in, each on a TraceManager.mdb it creates from the shipped TraceManager.sql.
    /// </summary>
    public class OleDbTests
    {
        private static string NewDatabase()
        {
            string dir = Path.Combine(Path.GetTempPath(), "oledb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TraceManager.sql"), Path.Combine(dir, "TraceManager.sql"));
            // Built as the adapters build it: a Windows path after the folder.
            return "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Jet OLEDB:Database Password=pw;Data Source=" + dir + "\\TraceManager.mdb";
        }

        /// <summary>
        /// The adapter as the host loads it, pointed at a new database. Its constructor only builds the
        /// default string from the entry assembly's folder, and a test host has no entry assembly.
        /// </summary>
        private static T Adapter<T>()
        {
            var adapter = FormatterServices.GetUninitializedObject(typeof(T));
            typeof(T).GetField("m_strDBConnectString").SetValue(adapter, NewDatabase());
            return (T)adapter;
        }

        private static string TraceFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        // The rows of the database the connection string names (TraceManagerTests reads them).
        private static List<string> Rows(string connectionString, string sql)
        {
            return TraceManagerTests.Rows(connectionString.Substring(connectionString.IndexOf("Data Source=") + 12).Replace("\\TraceManager.mdb", ""), sql);
        }

        [Fact]
        public void DalrolixImportInsertsNewTraceCodesAndUpdatesKnownOnes()
        {
            var adapter = Adapter<TraceAdapter_DALROLIX.TraceAdapter>();
            Assert.True(adapter.ImportTraceInfo(TraceFile("1001,2024-01-02,T1,5,Beef,C1,Anna,2,1.5\r\n1002,2024-01-02,T2,6,Pork,C2,Ben,1,0.5\r\n")));
            Assert.True(adapter.ImportTraceInfo(TraceFile("1003, 2024-02-03 ,T1,7,Lamb,C3,Cleo,4,2.25\r\n")));
            Assert.Equal(new[] { "1003|2024-02-03|T1|7|Lamb|C3|Cleo|4|2.25", "1002|2024-01-02|T2|6|Pork|C2|Ben|1|0.5" },
                Rows(adapter.m_strDBConnectString, "select * from TraceInfo_Temp order by TraceInfo"));
        }

        [Fact]
        public void AlbetecImportKeysOnTraceAndPluNumber()
        {
            var adapter = Adapter<TraceAdapter_Albetec.TraceAdapter>();
            Assert.True(adapter.ImportPLUTraceInfo(TraceFile("007\t01\tInfoA\r\n8\t1\tInfoB\r\n")));
            Assert.True(adapter.ImportPLUTraceInfo(TraceFile("7\t1\tInfoC\r\n")));
            Assert.Equal(new[] { "1|InfoC|7", "1|InfoB|8" },
                Rows(adapter.m_strDBConnectString, "select TraceNo,TraceInfo,PLUNo from PLUTraceInfo_Temp order by PLUNo"));
        }

        [Fact]
        public void JetStatementsBindParametersByPositionAndTakeJetSyntax()
        {
            using (var connection = new OleDbConnection(NewDatabase()))
            {
                connection.Open();
                var insert = new OleDbCommand("Insert into ScaleInfo (ScaleID,ScaleName) values (:ScaleID,?)", connection);
                insert.Parameters.AddWithValue("ScaleName", 3);
                insert.Parameters.AddWithValue("ScaleID", "Third");
                insert.ExecuteNonQuery();
                Assert.Equal(new[] { "3|Third" }, Rows(connection.ConnectionString, "select ScaleID,ScaleName from ScaleInfo"));
                Assert.Equal(1, new OleDbCommand("Delete * from ScaleInfo where ScaleID=3and ScaleName='Third'", connection).ExecuteNonQuery());
            }
        }
    }
}
