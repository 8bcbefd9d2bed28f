/*
 * Writes imported PLU and extra-text (ET) tables from a DataSet into a Jet .mdb database that sits
 * in a Data folder under the parent of the application base directory. Output opens one OleDb
 * connection and handles each table by its name. For ET, it resolves a group id, which deletes
 * that group's old texts, then splits each text into up to four font-tagged parts and inserts it.
 * For PLU, it resolves a group id and inserts or updates each row keyed by number, group and
 * department. Each row passes range and length checks first; rejects are logged and skipped, and
 * price scaling uses a digit count from Config.ini or the culture.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;


namespace MTOutputFennoVel_PelnoZo
{
    /// <summary>
    /// Has no fields, so each call works only on its arguments and on the configuration it reads.
    /// </summary>
    class OutputFennoVelDatabase : MTOutput.IOutput
    {
        /// <summary>
        /// Interface overload: the line counts and Parameters are ignored, and the work is
        /// delegated to the single-argument Output.
        /// </summary>
        public bool Output(System.Data.DataSet dataSet, long succeedLines, long failedLines, object Parameters)
        {

            return Output(dataSet);
        }

        /// <summary>
        /// Returns false when the DataSet has no tables, the database cannot be opened, a group id
        /// cannot be obtained, or an exception escapes the table loop. A failed write of a single
        /// row is only logged, so true can still come back with rows missing.
        /// </summary>
        public bool Output(System.Data.DataSet dataSet)
        {
            //connect database
            if (dataSet.Tables.Count < 1)
            {
                BrasaLor.Utility.WriteLog("Output file dataset error");
                return false;
            }
            System.Data.OleDb.OleDbConnection dbConnection = new System.Data.OleDb.OleDbConnection();
            // Forward slashes become backslashes so LastIndexOf('\\') finds the last separator;
            // the database and Config.ini paths use the part before it, e.g. C:\App\Bin gives
            // C:\App\Data\Data.mdb.
            string baseDir = BrasaLor.Utility.BaseDir.Replace('/', '\\');
            string configPath = BrasaLor.Utility.ConfigIniPath;
            // Group names under which this run's PLU and ET rows are filed; ReadIniData falls back
            // to an empty string.
            string pluFileName = BrasaLor.Utility.ReadIniData("Import", "PLUFileName", String.Empty, configPath);
            string etFileName = BrasaLor.Utility.ReadIniData("Import", "ETFileName", String.Empty, configPath);
            // Zero means no group id was obtained, matching what GetETFileId and GetPluFileId
            // return when the id could not be read.
            int pluFileId = 0;
            int etFileId = 0;
            // Both values derive from GetDigits, which reads Config.ini; this runs before any try
            // block, so a non-numeric Digits entry throws out of Output.
            double maxPriceVal = GetMaxPriceVal();
            double decimalNum = GetDecimalNumber();
            try
            {
                // The path is built inside the try because Substring throws when baseDir has no
                // backslash; that failure is then logged like a failed Open.
                string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                       "Jet OLEDB:Database Password=<db-password>;User ID=Admin;" +
                                       "Data Source=" + baseDir.Substring(0, baseDir.LastIndexOf('\\')) + "\\Data\\Data.mdb";
                dbConnection.ConnectionString = strConnection;
                dbConnection.Open();
            }
            catch (Exception ex)
            {
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                BrasaLor.Utility.WriteLog("Init database error, Exception :" + ex.Message);
                return false;
            }
            // Shared by both cases; the PLU case replaces it per row with an adapter bound to that
            // row's key.
            OleDbDataAdapter dbDataAdapter;
            try
            {
                // Tables are handled in DataSet order and matched by name ignoring case; tables
                // with any other name are skipped.
                foreach (DataTable dt in dataSet.Tables)
                {
                    switch (dt.TableName.ToUpper())
                    {
                        case "ET"://replace et in database
                            // Resolving the ET group also deletes all its existing texts, so ET
                            // output replaces the group wholesale, even when no row below passes
                            // validation.
                            etFileId = GetETFileId(dbConnection, etFileName);
                            if (etFileId == 0)
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                BrasaLor.Utility.WriteLog("Output file get et file id error");
                                return false;
                            }

                            // The 0<>0 filter returns no rows but yields the column schema, from
                            // which the command builder derives the INSERT that Update uses.
                            dbDataAdapter = new OleDbDataAdapter("Select * from bpro_extra_txt_rec where 0<>0 ", dbConnection);
                            OleDbCommandBuilder etCommandBuilder = new OleDbCommandBuilder(dbDataAdapter);
                            foreach (DataRow row in dt.Rows)
                            {
                                string etNr = row["Extra_Text_Nr"].ToString();
                                string departmentNO = row["DepartmentNO"].ToString();
                                string etText = "";
                                string extraText = "";
                                // Rows with an empty extra_text are skipped without a log entry.
                                if (row["extra_text"].ToString() != "")
                                {
                                    // Wraps the text so ParseETText always finds a first part with
                                    // font 0, and the three trailing markers match as empty parts.
                                    // Example: hello becomes <p font=0>hello<p font=0><p font=0><p
                                    // font=0>, giving part_a hello and parts b to d empty.
                                    etText = "<p font=0>" + row["extra_text"].ToString() + "<p font=0><p font=0><p font=0>";
                                    extraText = row["extra_text"].ToString();
                                    // The department is checked as on a PLU row, since it is
                                    // stored in an integer column.
                                    if (IntFieldValidate(row, "nr", etNr, 0, 999999) && IntFieldValidate(row, "DepartmentNO", departmentNO, 0, 255))
                                    {
                                        // Read again for every row from Config.ini, default 500; a
                                        // non-numeric value throws to the outer handler, which
                                        // ends the whole Output with false.
                                        int maxEtLen = int.Parse(BrasaLor.Utility.ReadIniData("ET", "MaxLength", "500", baseDir.Substring(0, baseDir.LastIndexOf('\\')) + "\\Config.ini"));
                                        string eta, etb, etc, etd;
                                        int fonta, fontb, fontc, fontd;
                                        ParseETText(etText, out eta, out etb, out etc, out etd, out fonta, out fontb, out fontc, out fontd);
                                        // Each non-empty extra part lowers the allowed raw length
                                        // by one. Example: with MaxLength 500 and text a<p
                                        // font=1>b, part_b is b, so the limit becomes 499 while
                                        // the log still reports 500.
                                        int extraPartCount = 0;
                                        if (etb != "") extraPartCount++;
                                        if (etc != "") extraPartCount++;
                                        if (etd != "") extraPartCount++;
                                        if (ETStringFieldValidate(row, "extra_txt", extraText, maxEtLen - extraPartCount, maxEtLen))
                                        {
                                            // A fresh typed DataSet per row keeps each Update to a
                                            // single added row, so one failed insert does not
                                            // carry over to the next row.
                                            FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                            DataRow newRow = fennoVelDataSet.Tables["ET"].NewRow();
                                            newRow["nr"] = IntFieldValue(etNr);
                                            // The stored text is the wrapped form, not the raw
                                            // extra_text.
                                            newRow["extra_txt"] = etText;
                                            newRow["DepartmentNO"] = departmentNO;
                                            newRow["part_a"] = eta;
                                            newRow["part_b"] = etb;
                                            newRow["part_c"] = etc;
                                            newRow["part_d"] = etd;
                                            newRow["font_a"] = fonta;
                                            newRow["font_b"] = fontb;
                                            newRow["font_c"] = fontc;
                                            newRow["font_d"] = fontd;
                                            newRow["file_id"] = etFileId;
                                            fennoVelDataSet.Tables["ET"].Rows.Add(newRow);
                                            try//write database
                                            {
                                                dbDataAdapter.Update(fennoVelDataSet.Tables["ET"]);
                                                fennoVelDataSet.Tables["ET"].AcceptChanges();
                                            }
                                            catch (Exception ex)
                                            {
                                                // Per-row failures are logged, and the loop
                                                // continues with the next row.
                                                BrasaLor.Utility.WriteLog("Write database error " + row.Table.TableName + ", content:" + GetRowValues(row) + ex.Message);
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        case "PLU"://replace plu in database
                            // Unlike the ET case, the group's existing PLU rows are kept; only its
                            // modification time is touched.
                            pluFileId = GetPluFileId(dbConnection, pluFileName);
                            if (pluFileId == 0)
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                BrasaLor.Utility.WriteLog("Output file get plu file id error");
                                return false;
                            }

                            dbDataAdapter = new OleDbDataAdapter("Select * from bpro_plu_data_rec1a where 0<>0 ", dbConnection);
                            OleDbCommandBuilder pluCommandBuilder = new OleDbCommandBuilder(dbDataAdapter);

                            foreach (DataRow row in dt.Rows)
                            {
                                // The checks short-circuit, so only the first failing field is
                                // logged. Empty numeric fields count as 0 and pass, because every
                                // minimum is 0. The price comes in the smallest unit, so its limit
                                // is the stored maximum times 10^digits.
                                if (IntFieldValidate(row, "plu_nr", row["plu_nr"].ToString(), 0, 99999999)
                                    && StringFieldValidate(row, "EAN_Nr", row["EAN_Nr"].ToString(), 13)
                                    && StringFieldValidate(row, "Art_Bez2", row["Art_Bez2"].ToString(), 150)
                                    && DoubleFieldValidate(row, "VK_Preis", row["VK_Preis"].ToString(), 0, maxPriceVal * decimalNum)
                                    && IntFieldValidate(row, "Halt_Dat_Offset", row["Halt_Dat_Offset"].ToString(), 0, 999)
                                    && IntFieldValidate(row, "Extra_Text_Nr", row["Extra_Text_Nr"].ToString(), 0, 999999)
                                    && IntFieldValidate(row, "DepartmentNO", row["DepartmentNO"].ToString(), 0, 255))
                                {
                                    // Only DelFlag 0, 1 or 8 is written; any other value,
                                    // including empty, skips the row without a log entry.
                                    string modType = row["DelFlag"].ToString();
                                    if (modType == "0"
                                        || modType == "1"
                                        || modType == "8")
                                    {
                                        // OleDb binds parameters by position, not by name, so the
                                        // Add calls below must follow the order of the
                                        // placeholders in this text.
                                        string selectSql = "Select * from bpro_plu_data_rec1a where plu_nr=@pluNr"
                                                         + " and iPluGrpCode=@fileId"
                                                         + " and DepartmentNO=@departmentNo";
                                        dbDataAdapter = new OleDbDataAdapter(selectSql, dbConnection);
                                        dbDataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@pluNr", IntFieldValue(row["plu_nr"].ToString())));
                                        dbDataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@fileId", pluFileId));
                                        dbDataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(row["DepartmentNO"].ToString())));
                                        // The builder derives UPDATE and INSERT commands from this
                                        // select, so Update below either writes back the fetched
                                        // row or inserts the new one.
                                        OleDbCommandBuilder pluRowCommandBuilder = new OleDbCommandBuilder(dbDataAdapter);
                                        FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                        dbDataAdapter.Fill(fennoVelDataSet.Tables["PLU"]);
                                        DataRow newRow;
                                        // No match on number, group and department means a new
                                        // PLU; otherwise the first match is updated, and its key
                                        // columns stay as they are.
                                        if (fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                        {//add new plu
                                            newRow = fennoVelDataSet.Tables["PLU"].NewRow();
                                            newRow["plu_nr"] = IntFieldValue(row["plu_nr"].ToString());
                                            newRow["EAN_Nr"] = row["EAN_Nr"].ToString();
                                            newRow["Art_Bez2"] = row["Art_Bez2"].ToString();
                                            // The price arrives in the smallest unit; dividing by
                                            // 10^digits stores it in currency units, e.g. 1999
                                            // with 2 digits becomes 19.99.
                                            newRow["VK_Preis"] = DoubleFieldValue(row["VK_Preis"].ToString()) / decimalNum;
                                            // G in either case stores 0 in stueck; any other
                                            // value, including empty, stores 1.
                                            newRow["stueck"] = (row["stueck"].ToString().ToUpper() == "G" ? 0 : 1);
                                            newRow["Halt_Dat_Offset"] = IntFieldValue(row["Halt_Dat_Offset"].ToString());
                                            newRow["Extra_Text_Nr"] = IntFieldValue(row["Extra_Text_Nr"].ToString());
                                            newRow["DepartmentNO"] = IntFieldValue(row["DepartmentNO"].ToString());
                                            // The row has passed the DelFlag check, so the value
                                            // is 0, 1 or 8 and fits in a byte.
                                            newRow["DelFlag"] = ByteFieldValue(row["DelFlag"].ToString());
                                            newRow["iPluGrpCode"] = pluFileId;
                                        }
                                        else
                                        {//update plu
                                            newRow = fennoVelDataSet.Tables["PLU"].Rows[0];
                                            newRow["EAN_Nr"] = row["EAN_Nr"].ToString();
                                            newRow["Art_Bez2"] = row["Art_Bez2"].ToString();
                                            newRow["VK_Preis"] = DoubleFieldValue(row["VK_Preis"].ToString()) / decimalNum;
                                            newRow["stueck"] = (row["stueck"].ToString().ToUpper() == "G" ? 0 : 1);
                                            newRow["Halt_Dat_Offset"] = IntFieldValue(row["Halt_Dat_Offset"].ToString());
                                            newRow["Extra_Text_Nr"] = IntFieldValue(row["Extra_Text_Nr"].ToString());
                                            newRow["DelFlag"] = ByteFieldValue(row["DelFlag"].ToString());
                                        }
                                        // The new row is still detached here, so the count stays 0
                                        // only in the insert case; an updated row is already in
                                        // the table.
                                        if (fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                            fennoVelDataSet.Tables["PLU"].Rows.Add(newRow);
                                        try//write database
                                        {
                                            dbDataAdapter.Update(fennoVelDataSet.Tables["PLU"]);
                                            fennoVelDataSet.Tables["PLU"].AcceptChanges();
                                        }
                                        catch (Exception ex)
                                        {
                                            BrasaLor.Utility.WriteLog("Write database error " + row.Table.TableName + ", content:" + GetRowValues(row) + ex.Message);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                BrasaLor.Utility.WriteLog("Write database error, Exception :" + ex.Message);
                return false;
            }
            if (dbConnection.State == ConnectionState.Open)
            {
                dbConnection.Close();
                dbConnection.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Looks up the ET group by name and returns its iEtGrpCode. An existing group has all its
        /// bpro_extra_txt_rec rows deleted and its modify time set; a missing one is inserted and
        /// read back. Any exception is swallowed, and the current fileId is returned, which is 0
        /// unless the id had already been read.
        /// </summary>
        private int GetETFileId(System.Data.OleDb.OleDbConnection dbConnection, string etFileName)
        {
            int fileId = 0;
            try
            {
                string sql = "Select * from t_et_grp where cEtGrpName = @etFilename";
                OleDbCommand dbCommand = new OleDbCommand(sql, dbConnection);
                dbCommand.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                OleDbDataReader dbReader = dbCommand.ExecuteReader();
                if (dbReader.HasRows)//return id
                {
                    // If group names repeat, only the first match is used.
                    dbReader.Read();
                    fileId = Convert.ToInt32(dbReader["iEtGrpCode"]);
                    // The reader is closed before the next command runs on the same connection.
                    dbReader.Close();
                    //delete all old record
                    sql = "Delete * from bpro_extra_txt_rec where file_id = @fileId";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@fileId", fileId));
                    dbCommand.ExecuteNonQuery();
                    //update modified time
                    sql = "Update t_et_grp set dModifyTime = @modifyTime where iEtGrpCode=@fileId";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    // Times are passed as text in yyyy-MM-dd HH:mm:ss form, taken from the local
                    // clock.
                    dbCommand.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.Parameters.Add(new OleDbParameter("@fileId", fileId));
                    dbCommand.ExecuteNonQuery();
                }
                else
                {//insert new record and return id
                    dbReader.Close();
                    sql = "Insert into t_et_grp(cEtGrpName,dCreateTime) values(@fileName,@createTime)";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@fileName", etFileName));
                    dbCommand.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.ExecuteNonQuery();

                    // The new id is read back by name; if the name then matches no row, 0 is
                    // returned.
                    sql = "Select * from t_et_grp where cEtGrpName = @etFilename";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                    dbReader = dbCommand.ExecuteReader();
                    if (!dbReader.HasRows)
                    {
                        dbReader.Close();
                        dbCommand.Dispose();
                        dbReader.Dispose();
                        return fileId;
                    }
                    dbReader.Read();
                    fileId = Convert.ToInt32(dbReader["iEtGrpCode"]);
                    dbReader.Close();
                    dbCommand.Dispose();
                    dbReader.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return fileId;
        }

        /// <summary>
        /// Same lookup-or-insert as GetETFileId but on t_plu_grp, and existing groups keep their
        /// PLU rows; only dModifyTime is updated.
        /// </summary>
        private int GetPluFileId(System.Data.OleDb.OleDbConnection dbConnection, string pluFileName)
        {
            int fileId = 0;
            try
            {
                string sql = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                OleDbCommand dbCommand = new OleDbCommand(sql, dbConnection);
                dbCommand.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                OleDbDataReader dbReader = dbCommand.ExecuteReader();
                if (dbReader.HasRows)//return id
                {
                    dbReader.Read();
                    fileId = Convert.ToInt32(dbReader["iPluGrpCode"]);
                    dbReader.Close();
                    //update modified time
                    sql = "Update t_plu_grp set dModifyTime = @modifyTime where iPluGrpCode=@fileId";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.Parameters.Add(new OleDbParameter("@fileId", fileId));
                    dbCommand.ExecuteNonQuery();
                }
                else
                {//insert new record and return id
                    dbReader.Close();
                    sql = "Insert into t_plu_grp(cPluGrpName,dCreateTime) values(@fileName,@createTime)";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@fileName", pluFileName));
                    dbCommand.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.ExecuteNonQuery();

                    sql = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                    dbCommand = new OleDbCommand(sql, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                    dbReader = dbCommand.ExecuteReader();
                    if (!dbReader.HasRows)
                    {
                        dbReader.Close();
                        dbCommand.Dispose();
                        dbReader.Dispose();
                        return fileId;
                    }
                    dbReader.Read();
                    fileId = Convert.ToInt32(dbReader["iPluGrpCode"]);
                    dbReader.Close();
                    dbCommand.Dispose();
                    dbReader.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return fileId;
        }

        /// <summary>
        /// Reports whether IntFieldValue accepts the text; any parse exception, including overflow,
        /// yields false with result 0.
        /// </summary>
        private bool IsInteger(String s, out int result)
        {
            bool parsed = true;
            try
            {
                result = IntFieldValue(s);
            }
            catch
            {
                result = 0;
                parsed = false;
            }
            return parsed;
        }



        /// <summary>
        /// Reports whether DoubleFieldValue accepts the text; any parse exception yields false with
        /// result 0.
        /// </summary>
        private bool IsNumeric(String s, out double result)
        {
            bool parsed = true;
            try
            {
                result = DoubleFieldValue(s);
            }
            catch (Exception)
            {
                result = 0;
                parsed = false;
            }
            return parsed;
        }

        /// <summary>
        /// Joins each column's text in table order with a comma after each, e.g. 12,abc, for log
        /// messages.
        /// </summary>
        private string GetRowValues(DataRow row)
        {
            string content = "";
            foreach (DataColumn column in row.Table.Columns)
            {
                content += row[column].ToString() + ",";
            }
            return content;
        }

        /// <summary>
        /// Single-column variant, used by the ET length check to log only the number.
        /// </summary>
        private string GetRowValues(DataRow row, string name)
        {
            return row[name].ToString();
        }

        /// <summary>
        /// Empty text counts as 0, so with a minimum of 0 an empty field passes. Bounds are
        /// inclusive: with 0 to 255, 255 passes and 256 fails. Unparseable text and out-of-range
        /// values each log the full row and return false.
        /// </summary>
        private bool IntFieldValidate(DataRow row, string fieldName, string fieldValue, int minValue, int maxValue)
        {
            if (fieldValue == String.Empty)
            {
                fieldValue = "0";
            }
            int val = 0;
            if (!IsInteger(fieldValue, out val))
            {
                BrasaLor.Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName +
                    " , content:" + GetRowValues(row));
                return false;
            }
            if (val > maxValue || val < minValue)
            {
                BrasaLor.Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName +
                    " , content:" + GetRowValues(row) + " (" + minValue + "<" + fieldName + "<" + maxValue);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same rules as IntFieldValidate, applied to doubles parsed with the current culture.
        /// </summary>
        private bool DoubleFieldValidate(DataRow row, string fieldName, string fieldValue, double minValue, double maxValue)
        {
            if (fieldValue == String.Empty)
            {
                fieldValue = "0";
            }
            double val = 0;
            if (!IsNumeric(fieldValue, out val))
            {
                BrasaLor.Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName +
                    " , content:" + GetRowValues(row));
                return false;
            }
            if (val > maxValue || val < minValue)
            {
                BrasaLor.Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName +
                    " , content:" + GetRowValues(row) + " (" + minValue + "<" + fieldName + "<" + maxValue);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes when the text length is at most fieldLength, e.g. a 14-character EAN_Nr fails its
        /// limit of 13.
        /// </summary>
        private bool StringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength)
        {
            if (fieldValue == null)
                fieldValue = "";
            if (fieldValue.Length > fieldLength)
            {
                BrasaLor.Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName +
                    " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + fieldLength + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tests against fieldLength but logs LogLength, so the caller can check a reduced limit
        /// while reporting the configured maximum; only the nr column is logged, not the whole row.
        /// </summary>
        private bool ETStringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength,int LogLength)
        {
            if (fieldValue == null)
                fieldValue = "";
            if (fieldValue.Length > fieldLength)
            {
                BrasaLor.Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName +
                    " , content:" + GetRowValues(row, "nr") + " (" + fieldName + ": length>" + LogLength + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits text marked with &lt;p font=N&gt;, where N runs from 0 to 99, into up to four
        /// parts and fonts in order of appearance. &lt;br&gt; becomes a line break first, and
        /// Singleline lets a part span it. Each part runs from its marker to the next &lt; or the
        /// end, so any other &lt; ends a part early. With fewer than four markers, the failed match
        /// has an empty font group, so Convert.ToInt32 throws and the catch leaves the remaining
        /// parts empty and fonts 0. A fifth or later marker is ignored.
        /// </summary>
        private void ParseETText(string etTxt, out string eta, out string etb, out string etc, out string etd, out int fonta, out int fontb, out int fontc, out int fontd)
        {
            etTxt = etTxt.Replace("<br>", "\n\r");
            eta = etb = etc = etd = "";
            fonta = fontb = fontc = fontd = 0;
            try
            {
                Regex r = new Regex(@"p font\=(0|[1-9][0-9]{0,1})\>(.{0,}?)(\<|$)",
                    RegexOptions.Singleline | RegexOptions.IgnoreCase);

                Match m = r.Match(etTxt);
                if (m == null) return;
                fonta = Convert.ToInt32(m.Groups[1].Value);
                eta = m.Groups[2].Value.TrimEnd('<');

                m = m.NextMatch();
                if (m == null) return;
                fontb = Convert.ToInt32(m.Groups[1].Value);
                etb = m.Groups[2].Value.TrimEnd('<');

                m = m.NextMatch();
                if (m == null) return;
                fontc = Convert.ToInt32(m.Groups[1].Value);
                etc = m.Groups[2].Value.TrimEnd('<');

                m = m.NextMatch();
                if (m == null) return;
                fontd = Convert.ToInt32(m.Groups[1].Value);
                etd = m.Groups[2].Value.TrimEnd('<');
            }
            catch (Exception) { }
            return;
        }

        /// <summary>
        /// Whitespace-only text gives 0; anything else goes to int.Parse, which throws on
        /// non-numeric or out-of-range text.
        /// </summary>
        private int IntFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
                return 0;
            return int.Parse(fieldValue);
        }

        /// <summary>
        /// Whitespace-only text gives 0; otherwise double.Parse with the current culture, which
        /// throws on non-numeric text.
        /// </summary>
        private double DoubleFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
                return 0;
            return double.Parse(fieldValue);
        }

        /// <summary>
        /// Whitespace-only text gives 0; otherwise byte.Parse, which throws above 255 or on
        /// non-numeric text.
        /// </summary>
        private byte ByteFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
                return 0;
            return byte.Parse(fieldValue);
        }
        /// <summary>
        /// Stored price limit is 9999999 divided by 10^digits, e.g. 99999.99 for 2 digits, so the
        /// raw limit checked in Output is about 9999999 smallest units.
        /// </summary>
        private double GetMaxPriceVal()
        {

            return 9999999.0 / System.Math.Floor(System.Math.Exp(System.Math.Log(10.0) * GetDigits()));

        }

        /// <summary>
        /// Computes 10^digits as the floor of exp(digits times ln 10), e.g. 100 for 2 digits, which
        /// converts raw prices to currency units.
        /// </summary>
        private double GetDecimalNumber()
        {

            return System.Math.Floor(System.Math.Exp(System.Math.Log(10.0) * GetDigits()));
        }

        /// <summary>
        /// Reads the Digits key of Config.ini on each call, defaulting to the current culture's
        /// currency decimal digits. An empty value also falls back to that default, while a
        /// non-numeric one makes int.Parse throw.
        /// </summary>
        private int GetDigits()
        {
            string baseDir = BrasaLor.Utility.BaseDir.Replace('/', '\\');
            int defaultDigits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
            int digits = 0;
            string value = BrasaLor.Utility.ReadIniData("Digits", "Digits", Convert.ToString(defaultDigits), baseDir.Substring(0, baseDir.LastIndexOf('\\')) + "\\Config.ini");
            if (string.IsNullOrEmpty(value))
            {
                digits = defaultDigits;
            }
            else
            {
                digits = int.Parse(value);
            }
            return digits;

        }

    }
}
