/*
 * Reads a tab-separated trace file line by line and upserts each usable line into the
 * PLUTraceInfo_Temp table, keyed by product number and trace number. For each line, a select first
 * checks whether the pair already exists. An update then rewrites its trace text, or an insert
 * adds a new row. The single OleDb connection is opened and closed around each command, so it is
 * closed between lines and after any failed step. A failed database step marks the import as
 * incomplete, but the remaining lines are still processed.
 */
using PRIRONOR.RTPO.Contract;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

using System.Data.OleDb;

namespace TraceAdapter_Albetec
{
    /// <summary>
    /// Implements the trace import of AbstractPLUTraceAdapter for files made of tab-separated
    /// lines.
    /// </summary>
    public class TraceAdapter : AbstractPLUTraceAdapter
    {
        public TraceAdapter()
        {

        }


        /// <summary>
        /// Returns false when the file does not exist or cannot be read, and otherwise whether
        /// every database step succeeded. Lines that fail validation are skipped and do not affect
        /// the result.
        /// </summary>
        public override bool ImportPLUTraceInfo(string strTraceFilePath)
        {
            if (File.Exists(strTraceFilePath) == false)
                return false;


            // Created once from m_strDBConnectString and reused for every command. It is only
            // opened inside the try blocks below.
            OleDbConnection DBConnection = new OleDbConnection(m_strDBConnectString);

            // Set when a lookup, update or insert fails, so that the import reports the failure.
            bool IsAllStored = true;

            try
            {
                String strRecord;
                // Text is decoded with the platform default encoding, so non-ASCII trace text
                // survives only if the file was written in that encoding.
                using (StreamReader trace_file = new StreamReader(strTraceFilePath, Encoding.Default))
                {
                    while (trace_file.EndOfStream == false)
                    {
                        strRecord = trace_file.ReadLine();

                        if (string.IsNullOrEmpty(strRecord)) continue;

                        // Each line must hold at least product number, trace number and trace text
                        // in that order, the two numbers whole; a line that does not fit is skipped.
                        string[] strContent = strRecord.Split('\t').Select(o => o.Trim()).ToArray();
                        int nNumber;
                        // These TryParse checks ensure the int.Parse calls below cannot throw for
                        // this line. For example, "12\t7\tLot A" is accepted, while "X12\t7\tLot
                        // A" or a line with only two fields is skipped. Columns after the third
                        // are ignored.
                        if (strContent.Length < 3 || !int.TryParse(strContent[0], out nNumber) || !int.TryParse(strContent[1], out nNumber)) continue;


                        //PLUNo + TraceNo condition
                        bool IsExist = false;
                        try
                        {
                            DBConnection.Open();

                            using (OleDbCommand cmd = new OleDbCommand())
                            {
                                cmd.Connection = DBConnection;

                                // OleDb binds parameters by position rather than by name, so in
                                // each command the AddWithValue calls must follow the order of the
                                // placeholders in the SQL text.
                                cmd.CommandText = "Select * from PLUTraceInfo_Temp where TraceNo=:TraceNo and PLUNo=:PLUNo";

                                // Parsing to int and back drops leading zeros and surrounding
                                // signs, e.g. "00123" is stored and matched as "123".
                                cmd.Parameters.AddWithValue("TraceNo", int.Parse(strContent[1]).ToString());
                                cmd.Parameters.AddWithValue("PLUNo", int.Parse(strContent[0]).ToString());

                                using (OleDbDataReader dataReader = cmd.ExecuteReader())
                                {
                                    // Only whether a matching row exists matters; none of the
                                    // selected columns are read.
                                    IsExist = dataReader.HasRows;
                                }

                            } //using (OleDbCommand cmd = new OleDbCommand())
                        }
                        catch
                        { IsAllStored = false; continue; }
                        finally
                        {
                            //Close db connection
                            if (DBConnection.State == ConnectionState.Open) DBConnection.Close();
                        }

                        // If the lookup failed, the continue in its catch has already moved on to
                        // the next line, after the finally closed the connection. So no update or
                        // insert is attempted for that line.
                        if (IsExist == true)
                        {
                            try
                            {
                                DBConnection.Open();

                                using (OleDbCommand cmd = new OleDbCommand())
                                {
                                    cmd.Connection = DBConnection;

                                    cmd.CommandText = "Update PLUTraceInfo_Temp Set TraceInfo=:TraceInfo where TraceNo=:TraceNo and PLUNo=:PLUNo";

                                    // Only the trace text changes; the key columns are matched,
                                    // not rewritten. When a pair repeats later in the file, each
                                    // later line overwrites the text, so the last occurrence wins.
                                    cmd.Parameters.AddWithValue("TraceInfo", strContent[2]);
                                    cmd.Parameters.AddWithValue("TraceNo", int.Parse(strContent[1]).ToString());
                                    cmd.Parameters.AddWithValue("PLUNo", int.Parse(strContent[0]).ToString());

                                    cmd.ExecuteNonQuery();

                                } //using (OleDbCommand cmd = new OleDbCommand())
                            }
                            catch
                            { IsAllStored = false; continue; }
                            finally
                            {
                                //Close db connection
                                if (DBConnection.State == ConnectionState.Open) DBConnection.Close();
                            }
                        }
                        else
                        {
                            try
                            {
                                DBConnection.Open();

                                using (OleDbCommand cmd = new OleDbCommand())
                                {
                                    cmd.Connection = DBConnection;

                                    // Reached when no row matched, including the first time a pair
                                    // appears in this file. A later line with the same pair then
                                    // takes the update path.
                                    cmd.CommandText = "Insert into PLUTraceInfo_Temp (TraceNo,TraceInfo,PLUNo) values (:TraceNo,:TraceInfo,:PLUNo)";

                                    cmd.Parameters.AddWithValue("TraceNo", int.Parse(strContent[1]).ToString());
                                    cmd.Parameters.AddWithValue("TraceInfo", strContent[2]);
                                    cmd.Parameters.AddWithValue("PLUNo", int.Parse(strContent[0]).ToString());

                                    cmd.ExecuteNonQuery();

                                } //using (OleDbCommand cmd = new OleDbCommand())
                            }
                            catch
                            { IsAllStored = false; continue; }
                            finally
                            {
                                //Close db connection
                                if (DBConnection.State == ConnectionState.Open) DBConnection.Close();
                            }
                        }
                    } //while (trace_file.EndOfStream == false)

                } //using (StreamReader trace_file = new StreamReader(strTraceFilePath, System.Text.Encoding.Default))
            }
            catch
            { return false; }

            // True means the file was read through and every line that fits was stored.
            return IsAllStored;
        }
    }
}
