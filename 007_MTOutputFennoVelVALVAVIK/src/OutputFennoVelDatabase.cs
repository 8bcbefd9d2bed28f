/*
 * Writes the ET and PLU tables of an imported DataSet into an Access database opened through the
 * Jet OLE DB provider, one record per accepted row. Output opens the connection and picks each
 * table by name. It gets a group id from GetETFileId or GetPluFileId, then checks each row with
 * the FieldValidate helpers, which log and reject bad values, before converting values with the
 * FieldValue helpers. Each row is upserted on its own through an OleDbDataAdapter and command
 * builder, after looking up an existing record by number, department and group id. ET groups are
 * emptied before loading, while PLU groups are merged, so stored values survive for columns the
 * import lacks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using MTAutoImportManager;
using BrasaLor;

namespace MTOutputFennoVel_VALVAVIK
{
    /// <summary>
    /// Implements MTOutput.IOutput with no fields, so each Output call opens and closes its own
    /// connection and keeps no state between calls.
    /// </summary>
    class OutputFennoVelDatabase : MTOutput.IOutput
    {
        /// <summary>
        /// The line counts and Parameters are not used; the call goes straight to the one-argument
        /// overload.
        /// </summary>
        public bool Output(DataSet dataSet, long succeedLines, long failedLines, object Parameters)
        {
            return Output(dataSet);
        }

        #region MTOutput.IOutput 成员

        /// <summary>
        /// Returns false for a null DataSet, one with no tables, a failed connection, a zero group
        /// id or any exception that escapes the row loops. Otherwise it returns true, even when
        /// single rows were skipped or failed to write, because those are only logged. No
        /// transaction wraps the writes, so rows stored before a failure stay in the database.
        /// </summary>
        public bool Output(DataSet dataSet)
        {
            if (dataSet == null)
            {
                // A null DataSet is rejected without a log entry, unlike the empty case below.
                return false;
            }
            if (dataSet.Tables.Count < 1)
            {
                Utility.WriteLog("Output file dataset error");
                return false;
            }
            OleDbConnection connection = new OleDbConnection();
            int etFileId = 0;
            int pluFileId = 0;
            // Group names come from the import settings, and the same name is used for every ET or
            // PLU table in the DataSet.
            string pluFile = MTAutoImportSetting.Setting.Config.ImportParam.PluFileName;
            string etFile = MTAutoImportSetting.Setting.Config.ImportParam.EtFileName;
            double maxPriceVal = GetMaxPriceVal();

            // 连接数据库
            try
            {
                // The database file is always Data\Data.mdb under the configured DbFilePath,
                // opened with the Jet 4.0 provider.
                connection.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Database Password=0000;User ID=Admin;Data Source=" + MTAutoImportSetting.Setting.Config.ImportParam.DbFilePath + @"\Data\Data.mdb";
                connection.Open();
            }
            catch (Exception ex)
            {
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                }
                // On a failed Open the exception text is logged and no table is processed.
                Utility.WriteLog("Init database error, Exception :" + ex.Message);
                return false;
            }

            // 读取dataSet数据

            try
            {
                // Collects the union of column names across all tables, so a name counts as
                // present for a table's rows whenever any table in the DataSet has that column.
                List<string> fieldNames = new List<string>();

                foreach (DataTable table in dataSet.Tables)
                {
                    foreach (DataColumn column in table.Columns)
                    {
                        if (!fieldNames.Contains(column.ColumnName))
                        {
                            fieldNames.Add(column.ColumnName);
                        }
                    }
                }

                foreach (DataTable table in dataSet.Tables)
                {
                    // Table names are matched ignoring case, so et or Plu are handled too; any
                    // other table falls to the default case and is skipped.
                    switch (table.TableName.ToUpper())
                    {
                        case "ET":

                            #region 读取dataset中的ET数据

                            // Called once per ET table. For a group that already exists it also
                            // deletes every stored text record of that group, so the import
                            // replaces the group's texts instead of merging with them.
                            etFileId = GetETFileId(connection, etFile);
                            // Zero is the failure value of GetETFileId. It aborts the whole
                            // Output, although tables handled before this one are already written.
                            if (etFileId == 0)
                            {
                                if (connection.State == ConnectionState.Open)
                                {
                                    connection.Close();
                                    connection.Dispose();
                                }
                                Utility.WriteLog("Output file get et file id error");
                                return false;
                            }

                            // The condition 0<>0 is never true, so this query matches no rows; the
                            // adapter and builder are created again for each row below.
                            OleDbDataAdapter etAdapter = new OleDbDataAdapter("Select * from bpro_extra_txt_rec where 0<>0 ", connection);
                            OleDbCommandBuilder etCommandBuilder = new OleDbCommandBuilder(etAdapter);
                            foreach (DataRow row in table.Rows)
                            {
                                string nr = string.Empty;
                                string departmentNO = string.Empty;
                                string extraTxt = string.Empty;
                                if (fieldNames.Contains("nr"))
                                    nr = row["nr"].ToString();
                                if (fieldNames.Contains("DepartmentNO"))
                                    departmentNO = row["DepartmentNO"].ToString();
                                if (fieldNames.Contains("extra_txt"))
                                    extraTxt = row["extra_txt"].ToString();

                                // A row missing any of the three keys is skipped silently, with no
                                // log entry.
                                if (nr == "" || departmentNO == "" || extraTxt == "") continue;

                                // A row is written only if at least one column whose name contains
                                // part_ holds text. If all such columns are empty, or the table
                                // has none, the row is skipped.
                                bool isTextOld = true;
                                foreach (DataColumn column in table.Columns)
                                {
                                    if (column.ColumnName.Contains("part_"))
                                    {
                                        if (row[column].ToString() != "")
                                        {
                                            isTextOld = false;
                                            break;
                                        }
                                    }
                                }

                                if (isTextOld == true) continue;
                                // The text number must be an integer from 0 to 999999, and the
                                // department one from 0 to 255, as on a PLU row. An empty value
                                // counts as 0 and passes.
                                if (!IntFieldValidate(row, "nr", nr, 0, 999999)) continue;
                                if (!IntFieldValidate(row, "DepartmentNO", departmentNO, 0, 255)) continue;

                                string parta = string.Empty, partb = string.Empty, partc = string.Empty, partd = string.Empty;
                                int extraPartCount = 0;
                                if (fieldNames.Contains("part_a"))
                                    parta = row["part_a"].ToString();
                                if (fieldNames.Contains("part_b"))
                                    partb = row["part_b"].ToString();
                                if (fieldNames.Contains("part_c"))
                                    partc = row["part_c"].ToString();
                                if (fieldNames.Contains("part_d"))
                                    partd = row["part_d"].ToString();

                                // Counts the non-empty parts after part_a, and each one lowers the
                                // allowed joined length by one. Example: with EtMaxLength 100 and
                                // part_a, part_b and part_c set, the count is 2, so the joined
                                // text may hold 98 characters, while the log still quotes 100.
                                if (partb != "") extraPartCount++;
                                if (partc != "") extraPartCount++;
                                if (partd != "") extraPartCount++;

                                int maxLen = MTAutoImportSetting.Setting.Config.ImportParam.EtMaxLength;

                                // All four parts are joined and measured together, with each CR LF
                                // pair counted as one character. The log names the field extra_txt
                                // even though it is the parts that are measured.
                                if (!ETStringFieldValidate(row, "extra_txt", parta + partb + partc + partd, maxLen - extraPartCount, maxLen))
                                    continue;

                                // Looks for a record with the same group, text number and
                                // department. For a group that GetETFileId has just emptied, a
                                // match can only come from an earlier row of this run with the
                                // same nr and DepartmentNO, and that record is then overwritten.
                                string cmdText = "select * from bpro_extra_txt_rec where file_id=@fileId and nr=@nr and DepartmentNo=@departmentNo";
                                etAdapter = new OleDbDataAdapter(cmdText, connection);
                                etCommandBuilder = new OleDbCommandBuilder(etAdapter);
                                // The OLE DB provider binds parameters by position, not by name,
                                // so they must be added in the order their placeholders appear in
                                // the SQL.
                                etAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                                etAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@nr", IntFieldValue(nr)));
                                etAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(departmentNO)));

                                FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                // FennoVelDataSet supplies the typed ET table that the adapter fills
                                // and writes back.
                                etAdapter.Fill(fennoVelDataSet.Tables["ET"]);
                                DataRow dataRow;
                                if (fennoVelDataSet.Tables["ET"].Rows.Count == 0)
                                {
                                    // NewRow only builds the row with the key values; it joins the
                                    // table at the Add further down.
                                    dataRow = fennoVelDataSet.Tables["ET"].NewRow();
                                    dataRow["nr"] = IntFieldValue(nr);
                                    dataRow["DepartmentNo"] = departmentNO;
                                    dataRow["file_id"] = etFileId;
                                }
                                else
                                {
                                    dataRow = fennoVelDataSet.Tables["ET"].Rows[0];
                                }

                                dataRow["extra_txt"] = extraTxt;

                                // Unlike the PLU path, a part or font column missing from the
                                // import overwrites any stored value with an empty string or "0".
                                if (fieldNames.Contains("part_a"))
                                    dataRow["part_a"] = row["part_a"].ToString();
                                else
                                    dataRow["part_a"] = string.Empty;

                                if (fieldNames.Contains("part_b"))
                                    dataRow["part_b"] = row["part_b"].ToString();
                                else
                                    dataRow["part_b"] = string.Empty;

                                if (fieldNames.Contains("part_c"))
                                    dataRow["part_c"] = row["part_c"].ToString();
                                else
                                    dataRow["part_c"] = string.Empty;

                                if (fieldNames.Contains("part_d"))
                                    dataRow["part_d"] = row["part_d"].ToString();
                                else
                                    dataRow["part_d"] = string.Empty;

                                if (fieldNames.Contains("font_a"))
                                    dataRow["font_a"] = row["font_a"].ToString();
                                else
                                    dataRow["font_a"] = "0";

                                if (fieldNames.Contains("font_b"))
                                    dataRow["font_b"] = row["font_b"].ToString();
                                else
                                    dataRow["font_b"] = "0";

                                if (fieldNames.Contains("font_c"))
                                    dataRow["font_c"] = row["font_c"].ToString();
                                else
                                    dataRow["font_c"] = "0";

                                if (fieldNames.Contains("font_d"))
                                    dataRow["font_d"] = row["font_d"].ToString();
                                else
                                    dataRow["font_d"] = "0";

                                // Only a new row still needs adding, because a row taken from
                                // Rows[0] already belongs to the table. The count stays 0 until
                                // this Add, so the same test as above still tells the two cases
                                // apart.
                                if (fennoVelDataSet.Tables["ET"].Rows.Count == 0)
                                {
                                    fennoVelDataSet.Tables["ET"].Rows.Add(dataRow);
                                }
                                try
                                {
                                    // Update sends an INSERT for an added row or an UPDATE for a
                                    // changed one, using commands the builder derives from the
                                    // SELECT. AcceptChanges then marks the row as unchanged.
                                    etAdapter.Update(fennoVelDataSet.Tables["ET"]);
                                    fennoVelDataSet.Tables["ET"].AcceptChanges();
                                }
                                catch (Exception ex)
                                {
                                    // A failed write is logged with the source table name, every
                                    // value of the source row and the exception message, and the
                                    // loop goes on with the next row.
                                    Utility.WriteLog("Write database error " + row.Table.TableName + ", content:" + GetRowValues(row) + ex.Message);
                                }
                            }

                            #endregion
                            break;
                        case "PLU":

                            #region 读取dataset中的PLU数据

                            // Unlike GetETFileId, this keeps the stored records of the group, so
                            // PLU rows are merged into it.
                            pluFileId = GetPluFileId(connection, pluFile);
                            // Zero means the group could not be found or created; Output stops and
                            // returns false.
                            if (pluFileId == 0)
                            {
                                if (connection.State == ConnectionState.Open)
                                {
                                    connection.Close();
                                    connection.Dispose();
                                }
                                Utility.WriteLog("Output file get plu file id error");
                                return false;
                            }

                            foreach (DataRow row in table.Rows)
                            {
                                string pluNr = string.Empty;
                                string departmentNO = string.Empty;
                                if (fieldNames.Contains("plu_nr"))
                                    pluNr = row["plu_nr"].ToString();
                                if (fieldNames.Contains("DepartmentNO"))
                                    departmentNO = row["DepartmentNO"].ToString();

                                // Rows without a PLU number or department are skipped without a
                                // log entry.
                                if (pluNr == "" || departmentNO == "") continue;

                                // Each present column is checked in turn, and the row is skipped
                                // at the first failure, which the validator logs;
                                // BoolFieldValidate does not log. An empty value passes every
                                // numeric check because it is read as 0.
                                if (fieldNames.Contains("plu_nr") && !IntFieldValidate(row, "plu_nr", row["plu_nr"].ToString(), 0, 99999999)) continue;
                                if (fieldNames.Contains("EAN_Nr") && !StringFieldValidate(row, "EAN_Nr", row["EAN_Nr"].ToString(), 13)) continue;
                                if (fieldNames.Contains("Art_Bez") && !StringFieldValidate(row, "Art_Bez", row["Art_Bez"].ToString(), 40)) continue;
                                if (fieldNames.Contains("Art_Bez2") && !StringFieldValidate(row, "Art_Bez2", row["Art_Bez2"].ToString(), 40)) continue;
                                if (fieldNames.Contains("Wgr") && !IntFieldValidate(row, "Wgr", row["Wgr"].ToString(), 0, 99)) continue;
                                // Prices are capped by GetMaxPriceVal, and the cap falls as the
                                // configured decimal digit count rises.
                                if (fieldNames.Contains("VK_Preis") && !DoubleFieldValidate(row, "VK_Preis", row["VK_Preis"].ToString(), 0, GetMaxPriceVal())) continue;
                                if (fieldNames.Contains("VK_Preis2") && !DoubleFieldValidate(row, "VK_Preis2", row["VK_Preis2"].ToString(), 0, GetMaxPriceVal())) continue;
                                if (fieldNames.Contains("PriceRuleNr") && !IntFieldValidate(row, "PriceRuleNr", row["PriceRuleNr"].ToString(), 0, 10)) continue;
                                // stueck and the Byte valued flags are later parsed with
                                // byte.Parse. The ranges here keep them within 0 to 255.
                                if (fieldNames.Contains("stueck") && !IntFieldValidate(row, "stueck", row["stueck"].ToString(), 0, 255)) continue;
                                if (fieldNames.Contains("Tara_Nr") && !IntFieldValidate(row, "Tara_Nr", row["Tara_Nr"].ToString(), 0, 16)) continue;
                                if (fieldNames.Contains("ByCounts") && !IntFieldValidate(row, "ByCounts", row["ByCounts"].ToString(), 0, 9999)) continue;
                                if (fieldNames.Contains("Fest_Gew") && !DoubleFieldValidate(row, "Fest_Gew", row["Fest_Gew"].ToString(), 0, 100000000000)) continue;
                                if (fieldNames.Contains("Label_Nr") && !IntFieldValidate(row, "Label_Nr", row["Label_Nr"].ToString(), 0, 99)) continue;
                                if (fieldNames.Contains("Label_Nr2") && !IntFieldValidate(row, "Label_Nr2", row["Label_Nr2"].ToString(), 0, 99)) continue;
                                if (fieldNames.Contains("Halt_Dat_Offset") && !IntFieldValidate(row, "Halt_Dat_Offset", row["Halt_Dat_Offset"].ToString(), 0, 999)) continue;
                                if (fieldNames.Contains("Verk_Dat_Offset") && !IntFieldValidate(row, "Verk_Dat_Offset", row["Verk_Dat_Offset"].ToString(), 0, 999)) continue;
                                if (fieldNames.Contains("PackOnPrintFlag") && !IntFieldValidate(row, "PackOnPrintFlag", row["PackOnPrintFlag"].ToString(), 0, 64)) continue;
                                if (fieldNames.Contains("SellByPrintFlag") && !IntFieldValidate(row, "SellByPrintFlag", row["SellByPrintFlag"].ToString(), 0, 64)) continue;
                                if (fieldNames.Contains("BestBeforeFlag") && !IntFieldValidate(row, "BestBeforeFlag", row["BestBeforeFlag"].ToString(), 0, 64)) continue;
                                if (fieldNames.Contains("PriceOpenFlag") && !IntFieldValidate(row, "PriceOpenFlag", row["PriceOpenFlag"].ToString(), 0, 1)) continue;
                                if (fieldNames.Contains("DiscountFlag") && !IntFieldValidate(row, "DiscountFlag", row["DiscountFlag"].ToString(), 0, 1)) continue;
                                if (fieldNames.Contains("Extra_Text_Nr") && !IntFieldValidate(row, "Extra_Text_Nr", row["Extra_Text_Nr"].ToString(), 0, 999999999)) continue;
                                // DepartmentNO is known to be non-empty here, so this check only
                                // rejects text that is not an integer or lies outside 0 to 255.
                                if (fieldNames.Contains("DepartmentNO") && !IntFieldValidate(row, "DepartmentNO", row["DepartmentNO"].ToString(), 0, 255)) continue;
                                if (fieldNames.Contains("NF_Nr") && !IntFieldValidate(row, "NF_Nr", row["NF_Nr"].ToString(), 0, 999999)) continue;
                                if (fieldNames.Contains("MWST_Nr") && !IntFieldValidate(row, "MWST_Nr", row["MWST_Nr"].ToString(), 0, 999999)) continue;
                                if (fieldNames.Contains("pr_ue_schr") && !BoolFieldValidate(row, "pr_ue_schr", row["pr_ue_schr"].ToString())) continue;
                                if (fieldNames.Contains("rab_zul") && !BoolFieldValidate(row, "rab_zul", row["rab_zul"].ToString())) continue;
                                if (fieldNames.Contains("SA_Nr") && !IntFieldValidate(row, "SA_Nr", row["SA_Nr"].ToString(), 0, 999999)) continue;
                                if (fieldNames.Contains("SafeHandlingID") && !IntFieldValidate(row, "SafeHandlingID", row["SafeHandlingID"].ToString(), 0, 2000)) continue;
                                if (fieldNames.Contains("StoreLogoID") && !IntFieldValidate(row, "StoreLogoID", row["StoreLogoID"].ToString(), 0, 2000)) continue;
                                // Unlike the other fields, DelFlag must be exactly "0" or "1". An
                                // empty value or any other text skips the row, without a log
                                // entry.
                                if (fieldNames.Contains("DelFlag"))
                                {
                                    string delFlag = row["DelFlag"].ToString();
                                    if (delFlag != "0" && delFlag != "1") continue;
                                }

                                // The adapter is disposed after each row. Its key is PLU number,
                                // group id and department, and the parameters below are added in
                                // that same positional order.
                                using (OleDbDataAdapter pluAdapter = new OleDbDataAdapter("Select * from bpro_plu_data_rec1a where plu_nr=@pluNr and iPluGrpCode=@fileId and DepartmentNO=@departmentNo", connection))
                                {
                                    pluAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@pluNr", IntFieldValue(row["plu_nr"].ToString())));
                                    pluAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@fileId", pluFileId));
                                    pluAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(row["DepartmentNO"].ToString())));
                                    OleDbCommandBuilder pluCommandBuilder = new OleDbCommandBuilder(pluAdapter);
                                    FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                    pluAdapter.Fill(fennoVelDataSet.Tables["PLU"]);

                                    DataRow dataRow;
                                    // A new record starts with empty strings, zeros and false in
                                    // every column, leaving none unset; the import's columns then
                                    // overwrite these defaults below.
                                    if (fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                    {
                                        dataRow = fennoVelDataSet.Tables["PLU"].NewRow();

                                        dataRow["plu_nr"] = IntFieldValue(row["plu_nr"].ToString());
                                        dataRow["DepartmentNO"] = IntFieldValue(row["DepartmentNO"].ToString());
                                        dataRow["iPluGrpCode"] = pluFileId;
                                        dataRow["EAN_Nr"] = string.Empty;
                                        dataRow["Art_Bez"] = string.Empty;
                                        dataRow["Art_Bez2"] = string.Empty;
                                        dataRow["Wgr"] = 0;
                                        dataRow["VK_Preis"] = 0;
                                        dataRow["VK_Preis2"] = 0;
                                        dataRow["PriceRuleNr"] = 0;
                                        dataRow["stueck"] = 0;
                                        dataRow["Tara_Nr"] = 0;
                                        dataRow["ByCounts"] = 0;
                                        dataRow["Fest_Gew"] = 0;
                                        dataRow["Label_Nr"] = 0;
                                        dataRow["Label_Nr2"] = 0;
                                        dataRow["Halt_Dat_Offset"] = 0;
                                        dataRow["Verk_Dat_Offset"] = 0;
                                        dataRow["PackOnPrintFlag"] = 0;
                                        dataRow["SellByPrintFlag"] = 0;
                                        dataRow["BestBeforeFlag"] = 0;
                                        dataRow["PriceOpenFlag"] = 0;
                                        dataRow["DiscountFlag"] = 0;
                                        dataRow["Extra_Text_Nr"] = 0;
                                        dataRow["NF_Nr"] = 0;
                                        dataRow["MWST_Nr"] = 0;
                                        dataRow["pr_ue_schr"] = false;
                                        dataRow["rab_zul"] = false;
                                        dataRow["SA_Nr"] = 0;
                                        dataRow["SafeHandlingID"] = 0;
                                        dataRow["StoreLogoID"] = 0;
                                        dataRow["DelFlag"] = 0;
                                    }
                                    else
                                    {
                                        // An existing record keeps its stored value in every
                                        // column the import lacks, since only present columns are
                                        // assigned below.
                                        dataRow = fennoVelDataSet.Tables["PLU"].Rows[0];
                                    }
                                    // Each conversion uses the same parser as the check above it,
                                    // so a value that passed converts the same way. Any exception
                                    // here would reach the outer catch and end the run.
                                    if (fieldNames.Contains("EAN_Nr"))
                                        dataRow["EAN_Nr"] = row["EAN_Nr"].ToString();
                                    if (fieldNames.Contains("Art_Bez"))
                                        dataRow["Art_Bez"] = row["Art_Bez"].ToString();
                                    if (fieldNames.Contains("Art_Bez2"))
                                        dataRow["Art_Bez2"] = row["Art_Bez2"].ToString();
                                    if (fieldNames.Contains("Wgr"))
                                        dataRow["Wgr"] = IntFieldValue(row["Wgr"].ToString());
                                    if (fieldNames.Contains("VK_Preis"))
                                        dataRow["VK_Preis"] = DoubleFieldValue(row["VK_Preis"].ToString());
                                    if (fieldNames.Contains("VK_Preis2"))
                                        dataRow["VK_Preis2"] = DoubleFieldValue(row["VK_Preis2"].ToString());
                                    if (fieldNames.Contains("PriceRuleNr"))
                                        dataRow["PriceRuleNr"] = IntFieldValue(row["PriceRuleNr"].ToString());
                                    if (fieldNames.Contains("stueck"))
                                        dataRow["stueck"] = ByteFieldValue(row["stueck"].ToString());
                                    if (fieldNames.Contains("Tara_Nr"))
                                        dataRow["Tara_Nr"] = IntFieldValue(row["Tara_Nr"].ToString());
                                    if (fieldNames.Contains("ByCounts"))
                                        dataRow["ByCounts"] = IntFieldValue(row["ByCounts"].ToString());
                                    if (fieldNames.Contains("Fest_Gew"))
                                        dataRow["Fest_Gew"] = DoubleFieldValue(row["Fest_Gew"].ToString());
                                    if (fieldNames.Contains("Label_Nr"))
                                        dataRow["Label_Nr"] = IntFieldValue(row["Label_Nr"].ToString());
                                    if (fieldNames.Contains("Label_Nr2"))
                                        dataRow["Label_Nr2"] = IntFieldValue(row["Label_Nr2"].ToString());
                                    if (fieldNames.Contains("Halt_Dat_Offset"))
                                        dataRow["Halt_Dat_Offset"] = IntFieldValue(row["Halt_Dat_Offset"].ToString());
                                    if (fieldNames.Contains("Verk_Dat_Offset"))
                                        dataRow["Verk_Dat_Offset"] = IntFieldValue(row["Verk_Dat_Offset"].ToString());
                                    if (fieldNames.Contains("PackOnPrintFlag"))
                                        dataRow["PackOnPrintFlag"] = ByteFieldValue(row["PackOnPrintFlag"].ToString());
                                    if (fieldNames.Contains("SellByPrintFlag"))
                                        dataRow["SellByPrintFlag"] = ByteFieldValue(row["SellByPrintFlag"].ToString());
                                    if (fieldNames.Contains("BestBeforeFlag"))
                                        dataRow["BestBeforeFlag"] = ByteFieldValue(row["BestBeforeFlag"].ToString());
                                    if (fieldNames.Contains("PriceOpenFlag"))
                                        dataRow["PriceOpenFlag"] = ByteFieldValue(row["PriceOpenFlag"].ToString());
                                    if (fieldNames.Contains("DiscountFlag"))
                                        dataRow["DiscountFlag"] = ByteFieldValue(row["DiscountFlag"].ToString());
                                    if (fieldNames.Contains("Extra_Text_Nr"))
                                        dataRow["Extra_Text_Nr"] = IntFieldValue(row["Extra_Text_Nr"].ToString());
                                    if (fieldNames.Contains("NF_Nr"))
                                        dataRow["NF_Nr"] = IntFieldValue(row["NF_Nr"].ToString());
                                    if (fieldNames.Contains("MWST_Nr"))
                                        dataRow["MWST_Nr"] = IntFieldValue(row["MWST_Nr"].ToString());
                                    if (fieldNames.Contains("pr_ue_schr"))
                                        dataRow["pr_ue_schr"] = BoolFieldValue(row["pr_ue_schr"].ToString());
                                    if (fieldNames.Contains("rab_zul"))
                                        dataRow["rab_zul"] = BoolFieldValue(row["rab_zul"].ToString());
                                    if (fieldNames.Contains("SA_Nr"))
                                        dataRow["SA_Nr"] = IntFieldValue(row["SA_Nr"].ToString());
                                    if (fieldNames.Contains("SafeHandlingID"))
                                        dataRow["SafeHandlingID"] = IntFieldValue(row["SafeHandlingID"].ToString());
                                    if (fieldNames.Contains("StoreLogoID"))
                                        dataRow["StoreLogoID"] = IntFieldValue(row["StoreLogoID"].ToString());
                                    if (fieldNames.Contains("DelFlag"))
                                        dataRow["DelFlag"] = ByteFieldValue(row["DelFlag"].ToString());

                                    if (fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                    {
                                        fennoVelDataSet.Tables["PLU"].Rows.Add(dataRow);
                                    }
                                    try
                                    {
                                        // As on the ET path, a failed write is logged with the
                                        // row's values and the next row is processed.
                                        pluAdapter.Update(fennoVelDataSet.Tables["PLU"]);
                                        fennoVelDataSet.Tables["PLU"].AcceptChanges();
                                    }
                                    catch (Exception ex)
                                    {
                                        Utility.WriteLog("Write database error " + row.Table.TableName + ", content:" + GetRowValues(row) + ex.Message);
                                    }
                                }
                            }
                            #endregion
                            break;
                        default:
                            continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception not caught per row ends the processing of every remaining row and
                // table; rows already written stay in the database.
                if (connection.State == ConnectionState.Open)
                {
                    connection.Close();
                    connection.Dispose();
                }
                Utility.WriteLog("Write database error, Exception :" + ex.Message);
                return false;
            }
            if (connection.State == ConnectionState.Open)
            {
                connection.Close();
                connection.Dispose();
            }
            return true;
        }
        
        /// <summary>
        /// Finds the ET group named etFileName in t_et_grp and returns its iEtGrpCode, creating the
        /// group when it is absent. For an existing group it first deletes all its records in
        /// bpro_extra_txt_rec and updates dModifyTime. For a new group it inserts the name with
        /// dCreateTime and reads back the code the database assigned. Returns 0 if the read-back
        /// finds nothing or if any step throws, since the empty catch swallows the exception.
        /// </summary>
        private int GetETFileId(OleDbConnection dbConnection, string etFileName)
        {
            int etFileId = 0;
            try
            {
                string queryString = "Select * from t_et_grp where cEtGrpName = @etFilename";
                OleDbCommand command = new OleDbCommand(queryString, dbConnection);
                command.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                OleDbDataReader reader = command.ExecuteReader();
                // If several groups share the name, the first row returned is used.
                if (reader.HasRows == true)
                {
                    reader.Read();
                    etFileId = Convert.ToInt32(reader["iEtGrpCode"]);
                    reader.Close();
                    // Delete * is the Access SQL form; this empties the group before the new texts
                    // are loaded.
                    queryString = "Delete * from bpro_extra_txt_rec where file_id = @fileId";
                    command = new OleDbCommand(queryString, dbConnection);
                    command.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                    command.ExecuteNonQuery();
                    queryString = "Update t_et_grp set dModifyTime = @modifyTime where iEtGrpCode=@fileId";
                    command = new OleDbCommand(queryString, dbConnection);
                    // Times are sent as text in yyyy-MM-dd HH:mm:ss form, taken from the local
                    // clock.
                    command.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    command.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                    command.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    queryString = "Insert into t_et_grp(cEtGrpName,dCreateTime) values(@fileName,@createTime)";
                    command = new OleDbCommand(queryString, dbConnection);
                    command.Parameters.Add(new OleDbParameter("@fileName", etFileName));
                    command.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    command.ExecuteNonQuery();
                    // Reads the group again by name to learn the code given to the inserted row.
                    queryString = "Select * from t_et_grp where cEtGrpName = @etFilename";
                    command = new OleDbCommand(queryString, dbConnection);
                    command.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                    reader = command.ExecuteReader();
                    // With no row after the insert the code cannot be known, so 0 is returned,
                    // which Output treats as failure.
                    if (!reader.HasRows)
                    {
                        reader.Close();
                        command.Dispose();
                        reader.Dispose();
                        return etFileId;
                    }
                    reader.Read();
                    etFileId = Convert.ToInt32(reader["iEtGrpCode"]);
                    reader.Close();
                    command.Dispose();
                    reader.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return etFileId;
        }
        /// <summary>
        /// Same find-or-create logic as GetETFileId, but against t_plu_grp. An existing group's PLU
        /// records are left in place and only dModifyTime is updated. Returns 0 on any failure.
        /// </summary>
        private int GetPluFileId(OleDbConnection dbConnection, string pluFileName)
        {
            int pluFileId = 0;
            try
            {
                string queryString = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                OleDbCommand command = new OleDbCommand(queryString, dbConnection);
                command.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.HasRows == true)
                {
                    reader.Read();
                    pluFileId = Convert.ToInt32(reader["iPluGrpCode"]);
                    reader.Close();
                    queryString = "Update t_plu_grp set dModifyTime = @modifyTime where iPluGrpCode=@fileId";
                    command = new OleDbCommand(queryString, dbConnection);
                    command.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    command.Parameters.Add(new OleDbParameter("@fileId", pluFileId));
                    command.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    queryString = "Insert into t_plu_grp(cPluGrpName,dCreateTime) values(@fileName,@createTime)";
                    command = new OleDbCommand(queryString, dbConnection);
                    command.Parameters.Add(new OleDbParameter("@fileName", pluFileName));
                    command.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    command.ExecuteNonQuery();
                    queryString = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                    command = new OleDbCommand(queryString, dbConnection);
                    command.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                    reader = command.ExecuteReader();
                    if (!reader.HasRows)
                    {
                        reader.Close();
                        command.Dispose();
                        reader.Dispose();
                        return pluFileId;
                    }
                    reader.Read();
                    pluFileId = Convert.ToInt32(reader["iPluGrpCode"]);
                    reader.Close();
                    command.Dispose();
                    reader.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return pluFileId;

        }

        /// <summary>
        /// Reports whether s parses with IntFieldValue and returns the value through result. Any
        /// exception, including overflow past the int range, gives false and 0. Blank or
        /// whitespace-only text counts as 0 and succeeds.
        /// </summary>
        private bool IsInteger(string s, out int result)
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
        /// Same pattern for doubles through DoubleFieldValue. double.Parse uses the current
        /// culture, so the accepted decimal separator follows the machine's regional settings.
        /// </summary>
        private bool IsNumeric(string s, out double result)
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
        /// Joins every column value of the row, putting a comma after each one. For example, the
        /// values 12, 3 and abc give 12,3,abc, with a trailing comma; the result gives log lines
        /// their context.
        /// </summary>
        private string GetRowValues(DataRow row)
        {
            string retString = "";
            foreach (DataColumn col in row.Table.Columns)
            {
                retString = retString + row[col] + ",";
            }
            return retString;
        }

        /// <summary>
        /// Returns the text of one named column; row[name] throws if the row's table has no such
        /// column.
        /// </summary>
        private string GetRowValues(DataRow row, string name)
        {
            return row[name].ToString();
        }

        /// <summary>
        /// Empty counts as false. bool.TryParse accepts only True or False, ignoring case and
        /// surrounding whitespace, so 1 and 0 are rejected. A rejected value is not logged here.
        /// </summary>
        private bool BoolFieldValidate(DataRow row, string fieldName, string fieldValue)
        {
            if (fieldValue == string.Empty)
            {
                fieldValue = "false";
            }
            bool result = false;
            return bool.TryParse(fieldValue, out result);
        }

        /// <summary>
        /// Empty text is read as 0 before parsing. Both bounds are inclusive: with 0 and 255, 255
        /// passes and 256 is logged and rejected. A value that is not an integer, such as 1.5, is
        /// also logged with the whole row and rejected.
        /// </summary>
        private bool IntFieldValidate(DataRow row, string fieldName, string fieldValue, int minValue, int maxValue)
        {
            if (fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            int result = 0;
            if (!IsInteger(fieldValue, out result))
            {
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row));
                return false;
            }
            if (result > maxValue || result < minValue)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + minValue + "<" + fieldName + "<" + maxValue);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rules as IntFieldValidate, applied to doubles, with inclusive bounds. For example,
        /// with bounds 0 and 100000000000, 0 passes and -0.5 is rejected.
        /// </summary>
        private bool DoubleFieldValidate(DataRow row, string fieldName, string fieldValue, double minValue, double maxValue)
        {
            if (fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            double result = 0;
            if (!IsNumeric(fieldValue, out result))
            {
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row));
                return false;
            }
            if (result > maxValue || result < minValue)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + minValue + "<" + fieldName + "<" + maxValue);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks only length, counting every character including line breaks. Null counts as
        /// empty, so it always passes. Example: a 14-character EAN_Nr fails the limit of 13.
        /// </summary>
        private bool StringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            if (fieldValue.Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + fieldLength + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Like StringFieldValidate, but it measures after turning each CR LF pair into a single
        /// CR, so a break costs one character: ab, CR LF, cd measures 5, not 6. fieldLength is the
        /// limit applied, while LogLength is only the number written to the log.
        /// </summary>
        private bool ETStringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength, int LogLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            if (fieldValue.Replace("\r\n", "\r").Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + LogLength + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Splits tagged text into up to four parts with their font numbers. &lt;br&gt; becomes a
        /// line break, then each match of p font=N&gt; captures N, from 0 to 99, and the text up to
        /// the next &lt; or the end. Example: &lt;p font=2&gt;Hello&lt;p font=0&gt;World gives font
        /// 2 with Hello and font 0 with World. For the third part, converting the empty font group
        /// throws, and the catch keeps the last two parts empty with font 0.
        /// </summary>
        private void ParseETText(string etTxt, out string eta, out string etb, out string etc, out string etd, out int fonta, out int fontb, out int fontc, out int fontd)
        {
            etTxt = etTxt.Replace("<br>", "\n\r");
            eta = etb = etc = etd = "";
            fonta = fontb = fontc = fontd = 0;
            try
            {
                // Singleline lets a dot match line breaks, so one part can span the inserted
                // breaks. The lazy .{0,}? stops at the first < or at the end.
                Regex regex = new Regex("p font\\=(0|[1-9][0-9]{0,1})\\>(.{0,}?)(\\<|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Match match = regex.Match(etTxt);
                if (match == null)
                {
                    return;
                }
                fonta = Convert.ToInt32(match.Groups[1].Value);
                eta = match.Groups[2].Value.TrimEnd('<');
                match = match.NextMatch();
                if (match == null)
                {
                    return;
                }
                fontb = Convert.ToInt32(match.Groups[1].Value);
                etb = match.Groups[2].Value.TrimEnd('<');
                match = match.NextMatch();
                if (match == null)
                {
                    return;
                }
                fontc = Convert.ToInt32(match.Groups[1].Value);
                etc = match.Groups[2].Value.TrimEnd('<');
                match = match.NextMatch();
                if (match == null)
                {
                    return;
                }
                fontd = Convert.ToInt32(match.Groups[1].Value);
                etd = match.Groups[2].Value.TrimEnd('<');
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Blank or whitespace-only text gives 0. Anything else goes to int.Parse, which throws on
        /// non-digits or on values outside the int range; IsInteger turns that exception into
        /// false.
        /// </summary>
        private int IntFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
            {
                return 0;
            }
            return int.Parse(fieldValue);
        }

        /// <summary>
        /// Same pattern with double.Parse, under the current culture.
        /// </summary>
        private double DoubleFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
            {
                return 0;
            }
            return double.Parse(fieldValue);
        }

        /// <summary>
        /// Blank gives 0. byte.Parse throws for any text that is not a whole number from 0 to 255.
        /// </summary>
        private byte ByteFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
            {
                return 0;
            }
            return byte.Parse(fieldValue);
        }

        /// <summary>
        /// Blank gives false. Otherwise bool.Parse accepts only True or False, in any letter case,
        /// and throws on anything else.
        /// </summary>
        private bool BoolFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
            {
                return false;
            }
            return bool.Parse(fieldValue);
        }
        #endregion

        /// <summary>
        /// Divides 9999999 by e raised to digits times ln 10, which is 10 to the power of digits
        /// apart from rounding, then cut to a whole number by Math.Floor. If that divisor lands at
        /// 100 for 2 digits, the cap is 9999999 / 100 = 99999.99. Each extra digit lowers the cap
        /// tenfold.
        /// </summary>
        private double GetMaxPriceVal()
        {
            return (9999999 / Math.Floor(Math.Exp(Math.Log(10)*GetDigits())));
        }

        /// <summary>
        /// Returns the same power-of-ten divisor that GetMaxPriceVal uses, as a double.
        /// </summary>
        private double GetDecimalNumber()
        {
            return Math.Floor(Math.Exp(Math.Log(10) * GetDigits()));
        }

        /// <summary>
        /// Reads DecimalDigits from the import settings on every call; nothing is cached here.
        /// </summary>
        private int GetDigits()
        {
            return MTAutoImportSetting.Setting.Config.ImportParam.DecimalDigits;
        }
    }
}
