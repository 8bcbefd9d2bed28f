using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using PRIRONOR.RTPO.Contract;
using System.Data.OleDb;

namespace TraceAdapter_DALROLIX
{
    public class TraceAdapter : AbstractTraceAdapter
    {
        public TraceAdapter()
        {
        }

        public override bool ImportTraceInfo(string strTraceFilePath)
        {
            // 将传入的溯源信息内容导入到TraceInfo_Temp表中
            if (!File.Exists(strTraceFilePath))
                return false;

            // One connection serves the whole file and is opened and closed around each statement.
            // Every finally block closes it, so the next Open always finds it closed.
            OleDbConnection dbConnection = new OleDbConnection(m_strDBConnectString);
            // Set when a lookup, update or insert fails, so that the import reports the failure.
            bool bAllStored = true;
            try
            {
                // Lines are decoded with the system's default ANSI code page, not UTF-8.
                using (StreamReader sr = new StreamReader(strTraceFilePath, Encoding.Default))
                {
                    while (!sr.EndOfStream)
                    {
                        string strTraceInfo = sr.ReadLine();
                        if (!string.IsNullOrEmpty(strTraceInfo))
                        {
                            string[] arrTrack;

                            // 【DALROLIX】
                            // 不按照顺序处理溯源信息
                            arrTrack = strTraceInfo.Split(new char[] { ',' });
                            // Fields are taken by position after trimming: 0 trace number, 1
                            // purchase date, 2 trace code (the match key), 3 product number, 4
                            // product name, 5 customer number, 6 customer name, 7 quantity, 8
                            // weight. A line with fewer than nine fields is skipped.
                            string[] strBatchInfo = arrTrack.Select(o => { return o.Trim(); }).ToArray();
                            if (strBatchInfo.Length < 9)
                                continue;

                            bool bExists = false;
                            // An error inside the per-line blocks skips that line and makes the
                            // import return false; the remaining lines are still imported.
                            try
                            {
                                dbConnection.Open();
                                using (OleDbCommand dbCommand = new OleDbCommand())
                                {
                                    dbCommand.Connection = dbConnection;
                                    dbCommand.CommandText = "Select * from TraceInfo_Temp where TraceInfo=:TraceInfo";
                                    dbCommand.Parameters.AddWithValue("TraceInfo", strBatchInfo[2]);
                                    // The reader is only checked for rows and is not read.
                                    // Any row with the same trace code counts as a match, so a
                                    // repeated code in the file updates the earlier row instead of
                                    // adding a second one.
                                    using (OleDbDataReader dbReader = dbCommand.ExecuteReader())
                                    {
                                        bExists = dbReader.HasRows;
                                    }
                                }
                            }
                            catch
                            {
                                // A failed lookup skips the line without writing anything; the
                                // finally block still closes the connection first.
                                bAllStored = false;
                                continue;
                            }
                            finally
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                    dbConnection.Close();
                            }
                            // The lookup and the write run on separate openings of the connection,
                            // so a row added between them by another writer is not seen.
                            if (bExists)
                            {
                                try
                                {
                                    dbConnection.Open();
                                    using (OleDbCommand dbCommand = new OleDbCommand())
                                    {
                                        dbCommand.Connection = dbConnection;
                                        // Parameters are added in the order their placeholders
                                        // appear in the text, with the trace code last. The
                                        // provider binds by position, so the order must match.
                                        dbCommand.CommandText = "Update TraceInfo_Temp Set TraceNo=:TraceNo,PurchaseDate=:PurchaseDate,PLUNo=:PLUNo,PLUName=:PLUName,CustomerNo=:CustomerNo,CustomerName=:CustomerName,Quantity=:Quantity,Weight=:Weight where TraceInfo=:TraceInfo";
                                        dbCommand.Parameters.AddWithValue("TraceNo", strBatchInfo[0]);
                                        dbCommand.Parameters.AddWithValue("PurchaseDate", strBatchInfo[1]);
                                        dbCommand.Parameters.AddWithValue("PLUNo", strBatchInfo[3]);
                                        dbCommand.Parameters.AddWithValue("PLUName", strBatchInfo[4]);
                                        dbCommand.Parameters.AddWithValue("CustomerNo", strBatchInfo[5]);
                                        dbCommand.Parameters.AddWithValue("CustomerName", strBatchInfo[6]);
                                        dbCommand.Parameters.AddWithValue("Quantity", strBatchInfo[7]);
                                        dbCommand.Parameters.AddWithValue("Weight", strBatchInfo[8]);
                                        dbCommand.Parameters.AddWithValue("TraceInfo", strBatchInfo[2]);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                                catch
                                { bAllStored = false; }
                                finally
                                {
                                    if (dbConnection.State == ConnectionState.Open)
                                        dbConnection.Close();
                                }
                                continue;
                            }
                            try
                            {
                                dbConnection.Open();
                                using (OleDbCommand dbCommand = new OleDbCommand())
                                {
                                    dbCommand.Connection = dbConnection;
                                    // Here the trace code is third, matching its place in the
                                    // column list.
                                    dbCommand.CommandText = "Insert into TraceInfo_Temp (TraceNo,PurchaseDate,TraceInfo,PLUNo,PLUName,CustomerNo,CustomerName,Quantity,Weight) values (:TraceNo,:PurchaseDate,:TraceInfo,:PLUNo,:PLUName,:CustomerNo,:CustomerName,:Quantity,:Weight)";
                                    dbCommand.Parameters.AddWithValue("TraceNo", strBatchInfo[0]);
                                    dbCommand.Parameters.AddWithValue("PurchaseDate", strBatchInfo[1]);
                                    dbCommand.Parameters.AddWithValue("TraceInfo", strBatchInfo[2]);
                                    dbCommand.Parameters.AddWithValue("PLUNo", strBatchInfo[3]);
                                    dbCommand.Parameters.AddWithValue("PLUName", strBatchInfo[4]);
                                    dbCommand.Parameters.AddWithValue("CustomerNo", strBatchInfo[5]);
                                    dbCommand.Parameters.AddWithValue("CustomerName", strBatchInfo[6]);
                                    dbCommand.Parameters.AddWithValue("Quantity", strBatchInfo[7]);
                                    dbCommand.Parameters.AddWithValue("Weight", strBatchInfo[8]);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                            catch
                            { bAllStored = false; }
                            finally
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                    dbConnection.Close();
                            }
                        }
                    }
                }
            }
            catch
            {
                // False when the file itself cannot be read; true means the whole file was read
                // and every line that fits was stored.
                return false;
            }
            return bAllStored;
        }
    }
}
