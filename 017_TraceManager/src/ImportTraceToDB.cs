/*
 * Loads trace records from tab-separated text files into staging tables, then copies the staged
 * rows into the main trace tables of an OleDb database. ImportTrace and ImportPLUTrace first hand
 * the file to the first adapter returned by MTUtils.LoadComponents. Only when no adapter is
 * returned do they parse the file themselves, upserting one staging row per line into
 * TraceInfo_Temp or PLUTraceInfo_Temp. ImportTraceTempToTrace and ImportPLUTraceTempToTrace then
 * move those rows into TraceInfo and PLUTraceInfo, can empty the target first, and clear the
 * staging table only when every row was written. The copy step reads only the staging table, so it
 * moves whatever earlier imports left there; failures inside the loops come back as a false result
 * rather than an exception.
 */
using PRIRONOR.RTPO.Contract;
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace TraceManager
{
    /// <summary>
    /// Holds only static methods and no fields, so each call creates and owns its own
    /// OleDbConnection and no state carries over between calls.
    /// </summary>
    class ImportTraceToDB
    {

        /// <summary>
        /// Reads a file of "TraceNo&lt;tab&gt;TraceInfo" lines into TraceInfo_Temp, one row per
        /// trace number. Returns false when the file is missing or cannot be read, or when a line
        /// could not be stored; lines that do not fit are skipped.
        /// </summary>
        static public bool ImportTrace(string strDBConnectString, string strTraceFilePath)
        {
            // A missing file returns false before any adapter is looked up or any connection is
            // created.
            if (!File.Exists(strTraceFilePath))
                return false;

            // LoadComponents receives the entry assembly's folder and is asked for
            // AbstractTraceAdapter instances; what it finds there depends on MTUtils.
            var adapters = MTUtils.LoadComponents<AbstractTraceAdapter>(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));

            if (adapters != null && adapters.Length > 0)
            {
                // When at least one adapter comes back, the first one alone handles the file and
                // its result is returned unchanged; the connection string is then unused, and the
                // parsing, trimming and field checks below never run.
                return adapters[0].ImportTraceInfo(strTraceFilePath);
            }

            // One connection object serves every line, but it is opened and closed around each
            // single statement, so it is not held open while the file is read.
            OleDbConnection objConnection = new OleDbConnection(strDBConnectString);
            // Starts true and is only ever cleared, so one failed line makes the call return false
            // even though later lines are still stored.
            bool bAllStored = true;
            try
            {
                // Decodes with Encoding.Default, so the file must be in the encoding that property
                // gives on the running machine, or trace text can come out garbled; failing to
                // open or read the file is caught by the outer catch.
                using (StreamReader sr = new StreamReader(strTraceFilePath, Encoding.Default))
                {
                    while (!sr.EndOfStream)
                    {
                        string strLine = sr.ReadLine();
                        // Only truly empty lines are skipped here. A line of spaces splits into
                        // one field that trims to empty, and the length check below drops it.
                        if (!string.IsNullOrEmpty(strLine))
                        {
                            // Fields are trimmed, so stray spaces around a tab do not become part
                            // of the trace number or text; a line with fewer than two fields
                            // is skipped.
                            string[] strFields = strLine.Split('\t').Select(o => o.Trim()).ToArray();
                            // Example: A17, a tab, Fresh lot, a tab, X gives three fields, of
                            // which only A17 and Fresh lot are used; A17 followed by a lone tab
                            // gives A17 and an empty field and is stored with an empty TraceInfo.
                            if (strFields.Length < 2)
                                continue;

                            // Whether TraceInfo_Temp already holds this trace number decides
                            // between update and insert, so when the file repeats a trace number,
                            // its last line wins.
                            bool bTraceTempHave = false;
                            try
                            {
                                objConnection.Open();
                                using (OleDbCommand objCommand = new OleDbCommand())
                                {
                                    objCommand.Connection = objConnection;
                                    // OleDb binds parameters by position rather than by name, so
                                    // parameters must be added in the order their placeholders
                                    // appear in the SQL text; every command in this file follows
                                    // that order.
                                    objCommand.CommandText = "Select * from TraceInfo_Temp where TraceNo=:TraceNo";
                                    objCommand.Parameters.AddWithValue("TraceNo", strFields[0]);

                                    using (OleDbDataReader objDataReader = objCommand.ExecuteReader())
                                    {
                                        // Only the presence of a match is checked; if the table
                                        // held several rows with this TraceNo, the update below
                                        // would change all of them.
                                        bTraceTempHave = objDataReader.HasRows;
                                    }
                                }
                            }
                            catch
                            {
                                // Any failure on one line, including an open or query error, skips
                                // only that line and moves on; the method returns false at the end.
                                bAllStored = false;
                                // The finally block still runs before continue takes effect, so
                                // the connection is closed before the next line opens it again.
                                continue;
                            }
                            finally
                            {
                                if (objConnection.State == ConnectionState.Open)
                                {
                                    objConnection.Close();
                                }
                            }

                            // The lookup has already closed the connection, so each branch below
                            // opens it again for its single statement.
                            if (bTraceTempHave)
                            {
                                try
                                {
                                    objConnection.Open();
                                    using (OleDbCommand objCommand = new OleDbCommand())
                                    {
                                        objCommand.Connection = objConnection;
                                        // Besides TraceInfo, the update resets PurchaseDate,
                                        // PLUName and CustomerName to empty text and PLUNo,
                                        // CustomerNo, Quantity and Weight to the text 0, so values
                                        // those columns held for this trace number are replaced.
                                        objCommand.CommandText = "Update TraceInfo_Temp Set TraceInfo=:TraceInfo,PurchaseDate=:PurchaseDate,PLUNo=:PLUNo,PLUName=:PLUName,CustomerNo=:CustomerNo,CustomerName=:CustomerName,Quantity=:Quantity,Weight=:Weight where TraceNo=:TraceNo";
                                        objCommand.Parameters.AddWithValue("TraceInfo", strFields[1]);
                                        objCommand.Parameters.AddWithValue("PurchaseDate", "");
                                        objCommand.Parameters.AddWithValue("PLUNo", "0");
                                        objCommand.Parameters.AddWithValue("PLUName", "");
                                        objCommand.Parameters.AddWithValue("CustomerNo", "0");
                                        objCommand.Parameters.AddWithValue("CustomerName", "");
                                        objCommand.Parameters.AddWithValue("Quantity", "0");
                                        objCommand.Parameters.AddWithValue("Weight", "0");
                                        // TraceNo is added last because its placeholder is the
                                        // last one, in the WHERE clause.
                                        objCommand.Parameters.AddWithValue("TraceNo", strFields[0]);

                                        objCommand.ExecuteNonQuery(); //不传递返回值时使用
                                    }
                                }
                                catch
                                {
                                    // A failed update clears the result and skips the line; the
                                    // finally below still closes the connection first.
                                    bAllStored = false;
                                    continue;
                                }
                                finally
                                {
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }

                                }
                            }
                            else
                            {
                                try
                                {
                                    objConnection.Open();
                                    using (OleDbCommand objCommand = new OleDbCommand())
                                    {
                                        objCommand.Connection = objConnection;
                                        // A new row gets the same empty and zero defaults as an
                                        // update, so a trace number's row looks the same whether
                                        // this line inserted it or updated it.
                                        objCommand.CommandText = "Insert into TraceInfo_Temp (TraceNo,PurchaseDate,TraceInfo,PLUNo,PLUName,CustomerNo,CustomerName,Quantity,Weight) values (:TraceNo,:PurchaseDate,:TraceInfo,:PLUNo,:PLUName,:CustomerNo,:CustomerName,:Quantity,:Weight)";
                                        objCommand.Parameters.AddWithValue("TraceNo", strFields[0]);
                                        objCommand.Parameters.AddWithValue("PurchaseDate", "");
                                        objCommand.Parameters.AddWithValue("TraceInfo", strFields[1]);
                                        objCommand.Parameters.AddWithValue("PLUNo", "0");
                                        objCommand.Parameters.AddWithValue("PLUName", "");
                                        objCommand.Parameters.AddWithValue("CustomerNo", "0");
                                        objCommand.Parameters.AddWithValue("CustomerName", "");
                                        objCommand.Parameters.AddWithValue("Quantity", "0");
                                        objCommand.Parameters.AddWithValue("Weight", "0");

                                        objCommand.ExecuteNonQuery();
                                    }
                                }
                                catch
                                {
                                    // A failed insert is handled like a failed update: the result
                                    // turns false and the loop moves to the next line.
                                    bAllStored = false;
                                    continue;
                                }
                                finally
                                {
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }

                                }
                            }

                        }
                    }
                }

            }
            catch
            {
                // Reached when the reader cannot be created or read, or when code outside the
                // per-line try blocks throws; rows stored before that point stay in
                // TraceInfo_Temp.
                return false;
            }
            // True only when every line that passed the field check was both looked up and stored.
            return bAllStored;
        }

        /// <summary>
        /// Follows the same flow as ImportTrace, but targets PLUTraceInfo_Temp keyed on the pair
        /// TraceNo and PLUNo, and expects three fields per line in the order PLUNo, TraceNo,
        /// TraceInfo.
        /// </summary>
        static public bool ImportPLUTrace(string strDBConnectString, string strTraceFilePath)
        {
            // As in ImportTrace, a missing file returns false before any adapter lookup.
            if (!File.Exists(strTraceFilePath))
                return false;

            // Looks for AbstractPLUTraceAdapter instances; the first one returned takes over the
            // whole file, and its result is returned with the connection string unused.
            var adapters = MTUtils.LoadComponents<AbstractPLUTraceAdapter>(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));

            if (adapters != null && adapters.Length > 0)
            {
                return adapters[0].ImportPLUTraceInfo(strTraceFilePath);
            }

            OleDbConnection objConnection = new OleDbConnection(strDBConnectString);
            // Cleared by any failing line and never set back, so the result tells whether every
            // usable line was stored.
            bool bAllStored = true;
            try
            {
                // Read with Encoding.Default, as in ImportTrace; a failure to open or read the
                // file lands in the outer catch.
                using (StreamReader sr = new StreamReader(strTraceFilePath, Encoding.Default))
                {
                    while (!sr.EndOfStream)
                    {
                        string strLine = sr.ReadLine();
                        if (!string.IsNullOrEmpty(strLine))
                        {
                            string[] strFields = strLine.Split('\t').Select(o => o.Trim()).ToArray();
                            // Lines with fewer than three fields are skipped without affecting the
                            // result. Example: 1001, a tab, T5, a tab, Lot A gives PLUNo 1001,
                            // TraceNo T5 and TraceInfo Lot A, because index 0 feeds PLUNo and
                            // index 1 feeds TraceNo.
                            if (strFields.Length < 3)
                                continue;

                            // A row matching both TraceNo and PLUNo decides update versus insert,
                            // so one trace number can have rows for several PLU numbers, and a
                            // pair repeated in the file keeps its last TraceInfo.
                            bool bPLUTraceTempHave = false;
                            try
                            {
                                objConnection.Open();
                                using (OleDbCommand objCommand = new OleDbCommand())
                                {
                                    objCommand.Connection = objConnection;
                                    objCommand.CommandText = "Select * from PLUTraceInfo_Temp where TraceNo=:TraceNo and PLUNo=:PLUNo";
                                    objCommand.Parameters.AddWithValue("TraceNo", strFields[1]);
                                    objCommand.Parameters.AddWithValue("PLUNo", strFields[0]);

                                    using (OleDbDataReader objDataReader = objCommand.ExecuteReader())
                                    {
                                        bPLUTraceTempHave = objDataReader.HasRows;
                                    }
                                }
                            }
                            catch
                            {
                                // A failed lookup clears the result and skips the line; the
                                // finally closes the connection before continue takes effect.
                                bAllStored = false;
                                continue;
                            }
                            finally
                            {
                                if (objConnection.State == ConnectionState.Open)
                                {
                                    objConnection.Close();
                                }
                            }

                            if (bPLUTraceTempHave)
                            {
                                try
                                {
                                    objConnection.Open();
                                    using (OleDbCommand objCommand = new OleDbCommand())
                                    {
                                        objCommand.Connection = objConnection;
                                        // Only TraceInfo changes here; unlike the TraceInfo_Temp
                                        // update in ImportTrace, no other column is reset.
                                        objCommand.CommandText = "Update PLUTraceInfo_Temp Set TraceInfo=:TraceInfo where TraceNo=:TraceNo and PLUNo=:PLUNo";
                                        objCommand.Parameters.AddWithValue("TraceInfo", strFields[2]);
                                        objCommand.Parameters.AddWithValue("TraceNo", strFields[1]);
                                        objCommand.Parameters.AddWithValue("PLUNo", strFields[0]);
                                        objCommand.ExecuteNonQuery(); //不传递返回值时使用
                                    }
                                }
                                catch
                                {
                                    // A failed update marks the whole import as not fully stored,
                                    // but later lines are still processed.
                                    bAllStored = false;
                                    continue;
                                }
                                finally
                                {
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }

                                }
                            }
                            else
                            {
                                try
                                {
                                    objConnection.Open();
                                    using (OleDbCommand objCommand = new OleDbCommand())
                                    {
                                        objCommand.Connection = objConnection;
                                        // The insert supplies only TraceNo, TraceInfo and PLUNo,
                                        // so the other columns of PLUTraceInfo_Temp get whatever
                                        // the table gives omitted columns;
                                        // ImportPLUTraceTempToTrace later reads PurchaseDate,
                                        // PLUName and the rest from such rows.
                                        objCommand.CommandText = "Insert into PLUTraceInfo_Temp (TraceNo,TraceInfo,PLUNo) values (:TraceNo,:TraceInfo,:PLUNo)";
                                        objCommand.Parameters.AddWithValue("TraceNo", strFields[1]);
                                        objCommand.Parameters.AddWithValue("TraceInfo", strFields[2]);
                                        objCommand.Parameters.AddWithValue("PLUNo", strFields[0]);
                                        objCommand.ExecuteNonQuery();
                                    }
                                }
                                catch
                                {
                                    // As with the update, the line is skipped and the connection
                                    // is closed in the finally below.
                                    bAllStored = false;
                                    continue;
                                }
                                finally
                                {
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }

                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                // Any failure outside the per-line try blocks, such as opening or reading the
                // file, ends the import with false; rows already written are kept.
                return false;
            }
            // True only when every line with at least three fields was looked up and stored.
            return bAllStored;
        }


        /// <summary>
        /// Copies every row of TraceInfo_Temp into TraceInfo, updating rows whose TraceNo already
        /// exists and inserting the rest, then empties TraceInfo_Temp; with bTraceSaveDelete set,
        /// TraceInfo is emptied first, so on success it holds only the staged rows.
        /// </summary>
        static public bool ImportTraceTempToTrace(bool bTraceSaveDelete, string strDBConnectString)
        {
            // Unlike the import methods, one connection stays open for the whole copy, and the
            // lookup and write commands run on it while the staging reader is still open.
            OleDbConnection objConnection = new OleDbConnection(strDBConnectString);
            try
            {
                objConnection.Open();
                // The delete runs before any staged row is read and is not undone if a later row
                // fails, since no transaction wraps the copy.
                if (bTraceSaveDelete)
                {
                    using (OleDbCommand objCommand = new OleDbCommand())
                    {
                        objCommand.Connection = objConnection;
                        objCommand.CommandText = "Delete from TraceInfo";
                        objCommand.ExecuteNonQuery();
                    }
                }

                using (OleDbCommand objCommand = new OleDbCommand())
                {
                    objCommand.Connection = objConnection;
                    objCommand.CommandText = "Select * from TraceInfo_Temp";

                    // This reader is not in a using block; it is closed explicitly after the loop.
                    OleDbDataReader objDataReader = objCommand.ExecuteReader();
                    // An empty staging table skips the loop but still reaches the final delete and
                    // returns true.
                    if (objDataReader.HasRows)
                    {
                        while (objDataReader.Read())
                        {
                            bool bHaveTrace = false;
                            try
                            {
                                using (OleDbCommand objTraceCommand = new OleDbCommand())
                                {
                                    objTraceCommand.Connection = objConnection;
                                    objTraceCommand.CommandText = "Select * from TraceInfo where TraceNo=:TraceNo";
                                    // The lookup reads TraceNo through DataAdaptor.GetAString,
                                    // while the update and insert below read it with GetString,
                                    // which throws on a DBNull column; such a throw is caught and
                                    // ends the copy with false.
                                    objTraceCommand.Parameters.AddWithValue("TraceNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("TraceNo")));
                                    using (OleDbDataReader objTraceReader = objTraceCommand.ExecuteReader())
                                    {
                                        bHaveTrace = objTraceReader.HasRows;
                                    }
                                }


                            }
                            catch
                            {
                                // Any row failure closes the connection and returns false at once:
                                // rows already copied stay in TraceInfo, the remaining rows are
                                // not visited, and TraceInfo_Temp keeps all its rows.
                                if (objConnection.State == ConnectionState.Open)
                                {
                                    objConnection.Close();
                                }
                                return false;
                            }

                            // An existing row is overwritten in full, PLUNo included, because the
                            // update matches on TraceNo alone.
                            if (bHaveTrace)
                            {
                                try
                                {
                                    using (OleDbCommand objTraceCommand = new OleDbCommand())
                                    {
                                        objTraceCommand.Connection = objConnection;
                                        objTraceCommand.CommandText = "Update TraceInfo Set TraceInfo=:TraceInfo,PurchaseDate=:PurchaseDate,PLUNo=:PLUNo,PLUName=:PLUName,CustomerNo=:CustomerNo,CustomerName=:CustomerName,Quantity=:Quantity,Weight=:Weight where TraceNo=:TraceNo";

                                        // Text columns are read with GetString, so a DBNull in any
                                        // of them fails this row and ends the copy.
                                        objTraceCommand.Parameters.AddWithValue("TraceInfo", objDataReader.GetString(objDataReader.GetOrdinal("TraceInfo")));
                                        objTraceCommand.Parameters.AddWithValue("PurchaseDate", objDataReader.GetString(objDataReader.GetOrdinal("PurchaseDate")));
                                        objTraceCommand.Parameters.AddWithValue("PLUNo", objDataReader.GetString(objDataReader.GetOrdinal("PLUNo")));
                                        objTraceCommand.Parameters.AddWithValue("PLUName", objDataReader.GetString(objDataReader.GetOrdinal("PLUName")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerNo", objDataReader.GetString(objDataReader.GetOrdinal("CustomerNo")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerName", objDataReader.GetString(objDataReader.GetOrdinal("CustomerName")));
                                        // Quantity and Weight are read as doubles through
                                        // DataAdaptor.GetADouble and turned back into text by
                                        // DataAdaptor.ToAString before binding; the insert below
                                        // and ImportPLUTraceTempToTrace use the same round trip.
                                        objTraceCommand.Parameters.AddWithValue("Quantity", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Quantity"))));
                                        objTraceCommand.Parameters.AddWithValue("Weight", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Weight"))));
                                        // TraceNo is added last to match its placeholder in the
                                        // WHERE clause.
                                        objTraceCommand.Parameters.AddWithValue("TraceNo", objDataReader.GetString(objDataReader.GetOrdinal("TraceNo")));

                                        objTraceCommand.ExecuteNonQuery(); //不传递返回值时使用
                                    }
                                }
                                catch
                                {
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                try
                                {
                                    using (OleDbCommand objTraceCommand = new OleDbCommand())
                                    {
                                        objTraceCommand.Connection = objConnection;
                                        // The insert writes the eight columns the update sets plus
                                        // TraceNo, so an inserted row and an updated row carry the
                                        // same data.
                                        objTraceCommand.CommandText = "Insert into TraceInfo (TraceNo,PurchaseDate,TraceInfo,PLUNo,PLUName,CustomerNo,CustomerName,Quantity,Weight) values (:TraceNo,:PurchaseDate,:TraceInfo,:PLUNo,:PLUName,:CustomerNo,:CustomerName,:Quantity,:Weight)";
                                        objTraceCommand.Parameters.AddWithValue("TraceNo", objDataReader.GetString(objDataReader.GetOrdinal("TraceNo")));
                                        objTraceCommand.Parameters.AddWithValue("PurchaseDate", objDataReader.GetString(objDataReader.GetOrdinal("PurchaseDate")));
                                        objTraceCommand.Parameters.AddWithValue("TraceInfo", objDataReader.GetString(objDataReader.GetOrdinal("TraceInfo")));
                                        objTraceCommand.Parameters.AddWithValue("PLUNo", objDataReader.GetString(objDataReader.GetOrdinal("PLUNo")));
                                        objTraceCommand.Parameters.AddWithValue("PLUName", objDataReader.GetString(objDataReader.GetOrdinal("PLUName")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerNo", objDataReader.GetString(objDataReader.GetOrdinal("CustomerNo")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerName", objDataReader.GetString(objDataReader.GetOrdinal("CustomerName")));
                                        objTraceCommand.Parameters.AddWithValue("Quantity", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Quantity"))));
                                        objTraceCommand.Parameters.AddWithValue("Weight", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Weight"))));

                                        objTraceCommand.ExecuteNonQuery(); //不传递返回值时使用
                                    }
                                }
                                catch
                                {
                                    // A failed insert ends the copy the same way a failed update
                                    // does, leaving the staging table as it was.
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }
                                    return false;
                                }
                            }
                        }
                    }
                    // Reached only when every staged row was copied, since each row failure
                    // returns from inside the loop.
                    objDataReader.Close();
                }

                using (OleDbCommand objCommand = new OleDbCommand())
                {
                    objCommand.Connection = objConnection;
                    // Clearing the staging table is the last step and runs only after the whole
                    // copy succeeded, so a failed run leaves the staged rows in place for another
                    // call.
                    objCommand.CommandText = "Delete from TraceInfo_Temp";
                    objCommand.ExecuteNonQuery();
                }
            }
            catch
            {
                // Catches failures of the open, the optional delete, the staging query and the
                // final delete; the finally below then finds the connection already closed.
                if (objConnection.State == ConnectionState.Open)
                {
                    objConnection.Close();
                }
                return false;
            }
            finally
            {
                // Runs on every exit, including the returns inside the loop and the catch; the
                // State check makes it do nothing once one of those paths has closed the
                // connection.
                if (objConnection.State == ConnectionState.Open)
                {
                    objConnection.Close();
                }
            }
            // True means every staged row reached TraceInfo and TraceInfo_Temp was emptied.
            return true;
        }

        /// <summary>
        /// Performs the same copy as ImportTraceTempToTrace, but from PLUTraceInfo_Temp to
        /// PLUTraceInfo, matching on the pair TraceNo and PLUNo and reading every text column
        /// through DataAdaptor.GetAString; bPLUTraceSaveDelete empties PLUTraceInfo first.
        /// </summary>
        static public bool ImportPLUTraceTempToTrace(bool bPLUTraceSaveDelete, string strDBConnectString)
        {
            // One connection stays open for the whole copy, shared by the staging reader and every
            // per-row command.
            OleDbConnection objConnection = new OleDbConnection(strDBConnectString);
            try
            {
                objConnection.Open();
                if (bPLUTraceSaveDelete)
                {
                    using (OleDbCommand objCommand = new OleDbCommand())
                    {
                        objCommand.Connection = objConnection;
                        // Like the TraceInfo delete, this runs before the copy and stays in effect
                        // if a later row fails.
                        objCommand.CommandText = "Delete from PLUTraceInfo";
                        objCommand.ExecuteNonQuery();
                    }
                }

                using (OleDbCommand objCommand = new OleDbCommand())
                {
                    objCommand.Connection = objConnection;
                    objCommand.CommandText = "Select * from PLUTraceInfo_Temp";

                    // Each staged row is checked and written while this reader is still open on
                    // the same connection.
                    OleDbDataReader objDataReader = objCommand.ExecuteReader();
                    if (objDataReader.HasRows)
                    {
                        while (objDataReader.Read())
                        {
                            bool bHavePLUTrace = false;
                            try
                            {
                                using (OleDbCommand objTraceCommand = new OleDbCommand())
                                {
                                    objTraceCommand.Connection = objConnection;
                                    // TraceNo and PLUNo together form the match key, so a staged
                                    // row whose TraceNo already exists under a different PLUNo is
                                    // inserted as a new row.
                                    objTraceCommand.CommandText = "Select * from PLUTraceInfo where TraceNo=:TraceNo and PLUNo=:PLUNo";
                                    objTraceCommand.Parameters.AddWithValue("TraceNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("TraceNo")));
                                    objTraceCommand.Parameters.AddWithValue("PLUNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PLUNo")));

                                    using (OleDbDataReader objTraceReader = objTraceCommand.ExecuteReader())
                                    {
                                        bHavePLUTrace = objTraceReader.HasRows;
                                    }
                                }


                            }
                            catch
                            {
                                // A failure on any row returns false at once, leaving earlier rows
                                // copied, later rows unvisited and PLUTraceInfo_Temp intact.
                                if (objConnection.State == ConnectionState.Open)
                                {
                                    objConnection.Close();
                                }
                                return false;
                            }

                            if (bHavePLUTrace)
                            {
                                try
                                {
                                    using (OleDbCommand objTraceCommand = new OleDbCommand())
                                    {
                                        objTraceCommand.Connection = objConnection;
                                        // PLUNo is not in the SET list because it is part of the
                                        // key; every other column is replaced from the staged row.
                                        objTraceCommand.CommandText = "Update PLUTraceInfo Set TraceInfo=:TraceInfo,PurchaseDate=:PurchaseDate,PLUName=:PLUName,CustomerNo=:CustomerNo,CustomerName=:CustomerName,Quantity=:Quantity,Weight=:Weight where TraceNo=:TraceNo and PLUNo=:PLUNo";

                                        // Text columns go through DataAdaptor.GetAString instead
                                        // of GetString, so how a DBNull staged column is written
                                        // depends on that helper; rows inserted by ImportPLUTrace
                                        // do not supply PurchaseDate, PLUName, CustomerNo or
                                        // CustomerName.
                                        objTraceCommand.Parameters.AddWithValue("TraceInfo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("TraceInfo")));
                                        objTraceCommand.Parameters.AddWithValue("PurchaseDate", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PurchaseDate")));
                                        objTraceCommand.Parameters.AddWithValue("PLUName", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PLUName")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("CustomerNo")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerName", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("CustomerName")));
                                        // Quantity and Weight take the same GetADouble and
                                        // ToAString round trip as in ImportTraceTempToTrace;
                                        // ImportPLUTrace never supplies them, so they come from
                                        // whatever the staging table holds.
                                        objTraceCommand.Parameters.AddWithValue("Quantity", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Quantity"))));
                                        objTraceCommand.Parameters.AddWithValue("Weight", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Weight"))));
                                        // The two key parameters come last, TraceNo then PLUNo,
                                        // matching their order in the WHERE clause.
                                        objTraceCommand.Parameters.AddWithValue("TraceNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("TraceNo")));
                                        objTraceCommand.Parameters.AddWithValue("PLUNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PLUNo")));

                                        objTraceCommand.ExecuteNonQuery(); //不传递返回值时使用
                                    }
                                }
                                catch
                                {
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                try
                                {
                                    using (OleDbCommand objTraceCommand = new OleDbCommand())
                                    {
                                        objTraceCommand.Connection = objConnection;
                                        // The insert writes all nine columns, so a new row carries
                                        // the same data an update would have written, plus its
                                        // key.
                                        objTraceCommand.CommandText = "Insert into PLUTraceInfo (TraceNo,PurchaseDate,TraceInfo,PLUNo,PLUName,CustomerNo,CustomerName,Quantity,Weight) values (:TraceNo,:PurchaseDate,:TraceInfo,:PLUNo,:PLUName,:CustomerNo,:CustomerName,:Quantity,:Weight)";
                                        objTraceCommand.Parameters.AddWithValue("TraceNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("TraceNo")));
                                        objTraceCommand.Parameters.AddWithValue("PurchaseDate", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PurchaseDate")));
                                        objTraceCommand.Parameters.AddWithValue("TraceInfo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("TraceInfo")));
                                        objTraceCommand.Parameters.AddWithValue("PLUNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PLUNo")));
                                        objTraceCommand.Parameters.AddWithValue("PLUName", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("PLUName")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerNo", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("CustomerNo")));
                                        objTraceCommand.Parameters.AddWithValue("CustomerName", DataAdaptor.GetAString(objDataReader, objDataReader.GetOrdinal("CustomerName")));
                                        objTraceCommand.Parameters.AddWithValue("Quantity", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Quantity"))));
                                        objTraceCommand.Parameters.AddWithValue("Weight", DataAdaptor.ToAString(DataAdaptor.GetADouble(objDataReader, objDataReader.GetOrdinal("Weight"))));

                                        objTraceCommand.ExecuteNonQuery(); //不传递返回值时使用
                                    }
                                }
                                catch
                                {
                                    // As with the update, a failed insert ends the copy with false
                                    // and the staging rows are kept.
                                    if (objConnection.State == ConnectionState.Open)
                                    {
                                        objConnection.Close();
                                    }
                                    return false;
                                }
                            }
                        }
                    }
                    // Reached only when every staged row was copied, since each row failure
                    // returns from inside the loop.
                    objDataReader.Close();
                }

                using (OleDbCommand objCommand = new OleDbCommand())
                {
                    objCommand.Connection = objConnection;
                    // The staging table is emptied only after the full copy succeeded, so a failed
                    // run keeps its rows for another call.
                    objCommand.CommandText = "Delete from PLUTraceInfo_Temp";
                    objCommand.ExecuteNonQuery();
                }
            }
            catch
            {
                // Catches failures of the open, the optional delete, the staging query and the
                // final delete.
                if (objConnection.State == ConnectionState.Open)
                {
                    objConnection.Close();
                }
                return false;
            }
            finally
            {
                // Runs on every exit; the State check makes it do nothing when an earlier path has
                // already closed the connection.
                if (objConnection.State == ConnectionState.Open)
                {
                    objConnection.Close();
                }
            }
            // True means every staged row reached PLUTraceInfo and PLUTraceInfo_Temp was emptied.
            return true;
        }
    }
}
