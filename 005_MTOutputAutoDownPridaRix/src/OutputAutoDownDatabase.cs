/*
 * Copies rows from a DataSet into the ET and PLU tables of a Jet (Access) database file whose
 * folder comes from the import settings. Output opens one OleDb connection for the whole call and
 * resolves a group id per table kind by name. For each row it then validates the fields, skips bad
 * rows with a log entry, and either updates the matching database record or inserts a new one. The
 * connection, the union of column names and the price limit are computed once per call and shared
 * by every row. Skipped or failed rows only produce log lines, while setup failures make Output
 * return false.
 */
using MTOutput;
using System;
using System.Data;
using System.Data.OleDb;
using BrasaLor;
using System.Collections.Generic;

namespace MTOutputAutoDown_PridaRix
{
    /// <summary>
    /// Holds no fields, so each Output call works only with its arguments, the static settings and
    /// the connection it opens itself.
    /// </summary>
    public class OutputAutoDownDatabase : IOutput
    {
        /// <summary>
        /// The counts and Parameters do not affect the result; the call returns whatever the
        /// single-argument overload returns.
        /// </summary>
        public bool Output(DataSet dataSet, long succeedLines, long failedLines, object Parameters)
        {
            return Output(dataSet);
        }

        /// <summary>
        /// Returns false when the dataset has no tables, the database cannot be opened, a group id
        /// cannot be resolved, or an exception escapes the row loops. Otherwise it returns true,
        /// even if individual rows were skipped or failed to write. No transaction wraps the run,
        /// so rows written before an early false stay in the database.
        /// </summary>
        public bool Output(DataSet dataSet)
        {
            //检验
            if (dataSet.Tables.Count < 1)
            {
                // An empty dataset is treated as an error rather than as nothing to do, and the
                // database is never opened.
                Utility.WriteLog("Output file dataset error");
                return false;
            }
            // Created outside the try blocks so that each catch and the final cleanup can check
            // its State and close it.
            OleDbConnection dbConnection = new OleDbConnection();
            // The group names are read once per call; every ET table, and every PLU table, in this
            // dataset is stored under the same name.
            string pluFilename = MTAutoImportManager.MTAutoImportSetting.Setting.Config.ImportParam.PluFileName;
            string etFilename = MTAutoImportManager.MTAutoImportSetting.Setting.Config.ImportParam.EtFileName;
            //获取插入记录的文件id
            int pluID = 0;
            int etID = 0;
            // Computed once here and used as the upper bound for both VK_Preis and VK_Preis2 on
            // every PLU row.
            double maxPriceVal = GetMaxPriceVal();

            //打开
            try
            {
                // The database file is always the Data.mdb inside a Data subfolder of the
                // configured DbFilePath.
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Database Password=0000;User ID=Admin;Data Source=" + MTAutoImportManager.MTAutoImportSetting.Setting.Config.ImportParam.DbFilePath + "\\Data\\Data.mdb";
                dbConnection.ConnectionString = connectionString;
                dbConnection.Open();
            }
            catch (Exception e)
            {
                // Open failed, so the method gives up before touching any table and reports the
                // exception message in the log.
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                Utility.WriteLog("Init database error, Exception :" + e.Message);
                return false;
            }
            //操作表
            try
            {
                // This collects column names, not table names. It is the union
                // over all tables in the dataset, so "Contains" means the column exists in some
                // table, not necessarily in the one being read. Any column tested below must
                // therefore exist in every ET or PLU table that is processed. Otherwise dr[name]
                // throws, the outer catch ends the run, and false is returned.
                List<string> columnNames = new List<string>();
                foreach (DataTable dt in dataSet.Tables)
                {
                    foreach (DataColumn dc in dt.Columns)
                    {
                        if (!columnNames.Contains(dc.ColumnName))
                        {
                            columnNames.Add(dc.ColumnName);
                        }
                    }
                }
                // Tables are handled in dataset order, so a group id failure in a later table
                // returns false after earlier tables were already written.
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    // ToUpper makes the match case-insensitive, so tables named "et" or "Plu" are
                    // handled too; any other name falls to the default case.
                    switch (dataTable.TableName.ToUpper())
                    {
                        case "ET":
                            // Called once per ET table, so with two ET tables the group lookup,
                            // and its modify-time update, runs twice and yields the same id.
                            etID = GetETFileId(dbConnection, etFilename);
                            // GetETFileId returns 0 for every failure it swallows, so 0 stops the
                            // whole call here.
                            if (etID == 0)
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                Utility.WriteLog("Output file get et file id error");
                                return false;
                            }
                            // This adapter and builder are replaced for each row at the per-row
                            // lookup below before any Fill or Update uses them.
                            OleDbDataAdapter adapterET = new OleDbDataAdapter("Select * from bpro_extra_txt_rec where 0<>0 ", dbConnection);
                            OleDbCommandBuilder builderET = new OleDbCommandBuilder(adapterET);
                            // Each row becomes its own query and its own Update. One bad row
                            // therefore costs only that row, and the other rows continue.
                            foreach (DataRow dr in dataTable.Rows)
                            {
                                string nr = string.Empty;
                                string departmentNo = string.Empty;
                                string extratxt = string.Empty;
                                if (columnNames.Contains("nr"))
                                {
                                    nr = dr["nr"].ToString();
                                }
                                if (columnNames.Contains("DepartmentNO"))
                                {
                                    departmentNo = dr["DepartmentNO"].ToString();
                                }
                                if (columnNames.Contains("extra_txt"))
                                {
                                    extratxt = dr["extra_txt"].ToString();
                                }
                                // A row lacking any of the three key values is dropped with no log
                                // entry, unlike the range checks below, which log the row.
                                if (nr == "" || departmentNo == "" || extratxt == "")
                                {
                                    continue;
                                }
                                // Checks every column of this table whose name contains "part_",
                                // so the row needs at least one non-empty text part. Otherwise it
                                // is dropped silently.
                                bool partsEmpty = true;
                                foreach (DataColumn dc in dataTable.Columns)
                                {
                                    if (dc.ColumnName.Contains("part_") && dr[dc].ToString() != "")
                                    {
                                        partsEmpty = false;
                                        break;
                                    }
                                }
                                if (partsEmpty)
                                {
                                    continue;
                                }
                                // The inclusive bounds let nr range from 0 to 999999. A value like
                                // "12a" or "1000000" is logged and the row skipped.
                                if (!IntFieldValidate(dr, "nr", nr, 0, 999999))
                                    continue;
                                // The department is checked as on a PLU row, since the lookup
                                // below reads it as an integer.
                                if (!IntFieldValidate(dr, "DepartmentNO", departmentNo, 0, 255))
                                    continue;
                                // Missing part columns read as empty, which both lowers
                                // borderCount and adds nothing to the length checked below.
                                string part_a = string.Empty;
                                string part_b = string.Empty;
                                string part_c = string.Empty;
                                string part_d = string.Empty;
                                // Counts only the non-empty parts b, c and d, from 0 to 3; part_a
                                // never adds to it.
                                int borderCount = 0;
                                if (columnNames.Contains("part_a"))
                                {
                                    part_a = dr["part_a"].ToString();
                                }
                                if (columnNames.Contains("part_b"))
                                {
                                    part_b = dr["part_b"].ToString();
                                }
                                if (columnNames.Contains("part_c"))
                                {
                                    part_c = dr["part_c"].ToString();
                                }
                                if (columnNames.Contains("part_d"))
                                {
                                    part_d = dr["part_d"].ToString();
                                }
                                if (part_b != "")
                                {
                                    borderCount += 1;
                                }
                                if (part_c != "")
                                {
                                    borderCount += 1;
                                }
                                if (part_d != "")
                                {
                                    borderCount += 1;
                                }
                                // Read for every row, so a settings change between rows would
                                // apply from the next row on.
                                int etmaxLength = MTAutoImportManager.MTAutoImportSetting.Setting.Config.ImportParam.EtMaxLength;

                                // The check covers the joined parts, not extra_txt, whose name is
                                // used only in the log. With EtMaxLength 100 and parts b and c
                                // non-empty, borderCount is 2 and the joined text may hold at most
                                // 98 characters, counting each CRLF as one. The logged limit stays
                                // 100.
                                if (!ETStringFieldValidate(dr, "extra_txt", (part_a + part_b + part_c + part_d), (etmaxLength - borderCount), etmaxLength))
                                    continue;

                                // Matches a record by group id, nr and department. nr goes into
                                // the SQL text as read, which the range check above has already
                                // confirmed parses as an integer.
                                string commandTextET = "select * from bpro_extra_txt_rec where file_id=" + etID + " and nr=" + nr + " and DepartmentNo=" + IntFieldValue(departmentNo);
                                adapterET = new OleDbDataAdapter(commandTextET, dbConnection);
                                builderET = new OleDbCommandBuilder(adapterET);
                                // A fresh typed dataset per row keeps each Fill, Update and
                                // AcceptChanges limited to the one record being written.
                                AutoDownDataSet etDataSet = new AutoDownDataSet();
                                adapterET.Fill(etDataSet.Tables["ET"]);
                                DataRow etrow;
                                // No match means a new record, so the key columns are set only
                                // here; an existing record keeps its keys.
                                if (etDataSet.Tables["ET"].Rows.Count == 0)
                                {
                                    etrow = etDataSet.Tables["ET"].NewRow();
                                    etrow["nr"] = IntFieldValue(nr);
                                    etrow["DepartmentNo"] = departmentNo;
                                    etrow["file_id"] = etID;
                                }
                                else
                                {
                                    // When several records match, only the first is updated and
                                    // the others are left unchanged.
                                    etrow = etDataSet.Tables["ET"].Rows[0];
                                }
                                // extra_txt is stored as given, and every part and font column
                                // below is written on both paths. As a result, an input column
                                // that is absent resets the stored value to its default instead of
                                // keeping it.
                                etrow["extra_txt"] = extratxt;
                                if (columnNames.Contains("part_a"))
                                {
                                    etrow["part_a"] = dr["part_a"].ToString();
                                }
                                else
                                {
                                    etrow["part_a"] = string.Empty;
                                }
                                if (columnNames.Contains("part_b"))
                                {
                                    etrow["part_b"] = dr["part_b"].ToString();
                                }
                                else
                                {
                                    etrow["part_b"] = string.Empty;
                                }
                                if (columnNames.Contains("part_c"))
                                {
                                    etrow["part_c"] = dr["part_c"].ToString();
                                }
                                else
                                {
                                    etrow["part_c"] = string.Empty;
                                }
                                if (columnNames.Contains("part_d"))
                                {
                                    etrow["part_d"] = dr["part_d"].ToString();
                                }
                                else
                                {
                                    etrow["part_d"] = string.Empty;
                                }
                                // Missing font columns default to "0", while missing parts default
                                // to the empty string.
                                if (columnNames.Contains("font_a"))
                                {
                                    etrow["font_a"] = dr["font_a"].ToString();
                                }
                                else
                                {
                                    etrow["font_a"] = "0";
                                }
                                if (columnNames.Contains("font_b"))
                                {
                                    etrow["font_b"] = dr["font_b"].ToString();
                                }
                                else
                                {
                                    etrow["font_b"] = "0";
                                }
                                if (columnNames.Contains("font_c"))
                                {
                                    etrow["font_c"] = dr["font_c"].ToString();
                                }
                                else
                                {
                                    etrow["font_c"] = "0";
                                }
                                if (columnNames.Contains("font_d"))
                                {
                                    etrow["font_d"] = dr["font_d"].ToString();
                                }
                                else
                                {
                                    etrow["font_d"] = "0";
                                }
                                // Still zero for a new record, since etrow was created with NewRow
                                // but not yet attached. Adding it makes Update issue an insert,
                                // while an attached existing row is updated instead.
                                if (etDataSet.Tables["ET"].Rows.Count == 0)
                                {
                                    etDataSet.Tables["ET"].Rows.Add(etrow);
                                }
                                try
                                {
                                    // The command builder supplies the insert or update command
                                    // from the select above. AcceptChanges then marks the row as
                                    // saved.
                                    adapterET.Update(etDataSet.Tables["ET"]);
                                    etDataSet.Tables["ET"].AcceptChanges();
                                }
                                catch (Exception e)
                                {
                                    // A failed write is logged with all of the input row's values
                                    // and the exception message, and the loop goes on with the
                                    // next row.
                                    Utility.WriteLog("Write database error " + dr.Table.TableName + ", content:" + GetRowValues(dr) + e.Message);
                                }
                            }
                            break;
                        case "PLU":
                            // Resolved like the ET id, and 0 again ends the whole call with false.
                            pluID = GetPluFileId(dbConnection, pluFilename);
                            if (pluID == 0)
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                Utility.WriteLog("Output file get plu file id error");
                                return false;
                            }
                            // Validation runs field by field in a fixed order. The first failing
                            // field logs the row and skips it, and fields after it are not
                            // checked.
                            foreach (DataRow dr in dataTable.Rows)
                            {
                                string plu_nr = string.Empty;
                                string departmentNo = string.Empty;
                                if (columnNames.Contains("plu_nr"))
                                {
                                    plu_nr = dr["plu_nr"].ToString();
                                }
                                if (columnNames.Contains("DepartmentNO"))
                                {
                                    departmentNo = dr["DepartmentNO"].ToString();
                                }
                                // Both keys must be non-empty, or the row is dropped without a log
                                // entry.
                                if (plu_nr == "" || departmentNo == "")
                                {
                                    continue;
                                }
                                if (columnNames.Contains("plu_nr"))
                                {
                                    if (!IntFieldValidate(dr, "plu_nr", dr["plu_nr"].ToString(), 0, 99999999))
                                        continue;
                                }
                                if (columnNames.Contains("EAN_Nr"))
                                {
                                    // Only the length is checked, so an EAN of 13 characters
                                    // passes and 14 fails, whatever the characters are.
                                    if (!StringFieldValidate(dr, "EAN_Nr", dr["EAN_Nr"].ToString(), 13))
                                        continue;
                                }
                                if (columnNames.Contains("Art_Bez"))
                                {
                                    // Both description fields share the 40-character limit, and an
                                    // empty value passes.
                                    if (!StringFieldValidate(dr, "Art_Bez", dr["Art_Bez"].ToString(), 40))
                                        continue;
                                }
                                if (columnNames.Contains("Art_Bez2"))
                                {
                                    if (!StringFieldValidate(dr, "Art_Bez2", dr["Art_Bez2"].ToString(), 40))
                                        continue;
                                }


                                if (columnNames.Contains("Wgr"))
                                {
                                    if (!IntFieldValidate(dr, "Wgr", dr["Wgr"].ToString(), 0, 99))
                                        continue;
                                }
                                if (columnNames.Contains("VK_Preis"))
                                {
                                    // An empty price counts as 0 and passes. The culture-dependent
                                    // parse in DoubleFieldValue decides which decimal separator is
                                    // accepted.
                                    if (!DoubleFieldValidate(dr, "VK_Preis", dr["VK_Preis"].ToString(), 0, maxPriceVal))
                                        continue;
                                }
                                if (columnNames.Contains("VK_Preis2"))
                                {
                                    if (!DoubleFieldValidate(dr, "VK_Preis2", dr["VK_Preis2"].ToString(), 0, maxPriceVal))
                                        continue;
                                }

                                if (columnNames.Contains("PriceRuleNr"))
                                {
                                    if (!IntFieldValidate(dr, "PriceRuleNr", dr["PriceRuleNr"].ToString(), 0, 10))
                                        continue;
                                }
                                if (columnNames.Contains("stueck"))
                                {
                                    if (!IntFieldValidate(dr, "stueck", dr["stueck"].ToString(), 0, 255))
                                        continue;
                                }
                                if (columnNames.Contains("Tara_Nr"))
                                {
                                    if (!IntFieldValidate(dr, "Tara_Nr", dr["Tara_Nr"].ToString(), 0, 16))
                                        continue;
                                }
                                if (columnNames.Contains("ByCounts"))
                                {
                                    if (!IntFieldValidate(dr, "ByCounts", dr["ByCounts"].ToString(), 0, 9999))
                                        continue;
                                }
                                if (columnNames.Contains("Fest_Gew"))
                                {
                                    // The upper bound is a double literal, so weights far beyond
                                    // the int range pass the check as long as they parse.
                                    if (!DoubleFieldValidate(dr, "Fest_Gew", dr["Fest_Gew"].ToString(), 0, 100000000000))
                                        continue;
                                }
                                if (columnNames.Contains("Label_Nr"))
                                {
                                    if (!IntFieldValidate(dr, "Label_Nr", dr["Label_Nr"].ToString(), 0, 99))
                                        continue;
                                }
                                if (columnNames.Contains("Label_Nr2"))
                                {
                                    if (!IntFieldValidate(dr, "Label_Nr2", dr["Label_Nr2"].ToString(), 0, 99))
                                        continue;
                                }
                                if (columnNames.Contains("Halt_Dat_Offset"))
                                {
                                    if (!IntFieldValidate(dr, "Halt_Dat_Offset", dr["Halt_Dat_Offset"].ToString(), 0, 999))
                                        continue;
                                }
                                if (columnNames.Contains("Verk_Dat_Offset"))
                                {
                                    if (!IntFieldValidate(dr, "Verk_Dat_Offset", dr["Verk_Dat_Offset"].ToString(), 0, 999))
                                        continue;
                                }
                                if (columnNames.Contains("PackOnPrintFlag"))
                                {
                                    // These three flags are limited to 0–64 and later stored
                                    // through ByteFieldValue, so a value that passes here always
                                    // fits in a byte.
                                    if (!IntFieldValidate(dr, "PackOnPrintFlag", dr["PackOnPrintFlag"].ToString(), 0, 64))
                                        continue;
                                }
                                if (columnNames.Contains("SellByPrintFlag"))
                                {
                                    if (!IntFieldValidate(dr, "SellByPrintFlag", dr["SellByPrintFlag"].ToString(), 0, 64))
                                        continue;
                                }
                                if (columnNames.Contains("BestBeforeFlag"))
                                {
                                    if (!IntFieldValidate(dr, "BestBeforeFlag", dr["BestBeforeFlag"].ToString(), 0, 64))
                                        continue;
                                }
                                if (columnNames.Contains("PriceOpenFlag"))
                                {
                                    // Both of these flags are limited to 0 or 1.
                                    if (!IntFieldValidate(dr, "PriceOpenFlag", dr["PriceOpenFlag"].ToString(), 0, 1))
                                        continue;
                                }
                                if (columnNames.Contains("DiscountFlag"))
                                {
                                    if (!IntFieldValidate(dr, "DiscountFlag", dr["DiscountFlag"].ToString(), 0, 1))
                                        continue;
                                }
                                if (columnNames.Contains("Extra_Text_Nr"))
                                {
                                    if (!IntFieldValidate(dr, "Extra_Text_Nr", dr["Extra_Text_Nr"].ToString(), 0, 999999999))
                                        continue;
                                }
                                // The key was only checked for being non-empty above; here it must
                                // also parse as an integer from 0 to 255.
                                if (columnNames.Contains("DepartmentNO"))
                                {
                                    if (!IntFieldValidate(dr, "DepartmentNO", dr["DepartmentNO"].ToString(), 0, 255))
                                        continue;
                                }
                                if (columnNames.Contains("NF_Nr"))
                                {
                                    if (!IntFieldValidate(dr, "NF_Nr", dr["NF_Nr"].ToString(), 0, 999999))
                                        continue;
                                }
                                if (columnNames.Contains("MWST_Nr"))
                                {
                                    if (!IntFieldValidate(dr, "MWST_Nr", dr["MWST_Nr"].ToString(), 0, 999999))
                                        continue;
                                }
                                if (columnNames.Contains("pr_ue_schr"))
                                {
                                    // Only empty, "true" or "false" (any case) pass.
                                    // BoolFieldValidate writes no log, so other values drop the
                                    // row silently.
                                    if (!BoolFieldValidate(dr, "pr_ue_schr", dr["pr_ue_schr"].ToString()))
                                        continue;
                                }
                                if (columnNames.Contains("rab_zul"))
                                {
                                    if (!BoolFieldValidate(dr, "rab_zul", dr["rab_zul"].ToString()))
                                        continue;
                                }
                                if (columnNames.Contains("SA_Nr"))
                                {
                                    if (!IntFieldValidate(dr, "SA_Nr", dr["SA_Nr"].ToString(), 0, 999999))
                                        continue;
                                }
                                if (columnNames.Contains("SafeHandlingID"))
                                {
                                    if (!IntFieldValidate(dr, "SafeHandlingID", dr["SafeHandlingID"].ToString(), 0, 2000))
                                        continue;
                                }
                                if (columnNames.Contains("StoreLogoID"))
                                {
                                    if (!IntFieldValidate(dr, "StoreLogoID", dr["StoreLogoID"].ToString(), 0, 2000))
                                        continue;
                                }
                                if (columnNames.Contains("DelFlag"))
                                {
                                    // Unlike the numeric fields, an empty DelFlag is not taken as
                                    // 0; only "0" or "1" pass, and anything else is dropped
                                    // without a log.
                                    string delflag = dr["DelFlag"].ToString();
                                    if (delflag != "0" && delflag != "1")
                                    {
                                        continue;
                                    }
                                }

                                // The keys are inserted as read from the row. They already passed
                                // the integer checks, so they parse as whole numbers.
                                string commandTextPlu = "Select * from bpro_plu_data_rec1a where plu_nr=" + dr["plu_nr"].ToString() + " and iPluGrpCode=" + pluID + " and DepartmentNO=" + dr["DepartmentNO"].ToString();
                                OleDbDataAdapter adapterPLU = new OleDbDataAdapter(commandTextPlu, dbConnection);
                                OleDbCommandBuilder builderPLU = new OleDbCommandBuilder(adapterPLU);
                                // The Fill and command building are outside the per-row try. A
                                // failure there, such as a query the database rejects, ends the
                                // whole call through the outer catch.
                                AutoDownDataSet pluDataSet = new AutoDownDataSet();
                                adapterPLU.Fill(pluDataSet.Tables["PLU"]);
                                DataRow pluRow;
                                // A new record gets only the group id here; plu_nr and
                                // DepartmentNO are set below on both the new and the existing
                                // path.
                                if (pluDataSet.Tables["PLU"].Rows.Count == 0)
                                {
                                    pluRow = pluDataSet.Tables["PLU"].NewRow();
                                    pluRow["iPluGrpCode"] = pluID;
                                }
                                else
                                {
                                    pluRow = pluDataSet.Tables["PLU"].Rows[0];
                                }
                                // As with ET, every column below is rewritten on an existing
                                // record, and a column absent from the input resets the stored
                                // value to 0, empty or "false".
                                if (columnNames.Contains("plu_nr"))
                                {
                                    pluRow["plu_nr"] = IntFieldValue(dr["plu_nr"].ToString());
                                }
                                else
                                {
                                    pluRow["plu_nr"] = 0;
                                }
                                if (columnNames.Contains("DepartmentNO"))
                                {
                                    pluRow["DepartmentNO"] = IntFieldValue(dr["DepartmentNO"].ToString());
                                }
                                else
                                {
                                    pluRow["DepartmentNO"] = 0;
                                }
                                if (columnNames.Contains("EAN_Nr"))
                                {
                                    pluRow["EAN_Nr"] = dr["EAN_Nr"].ToString();
                                }
                                else
                                {
                                    pluRow["EAN_Nr"] = string.Empty;
                                }
                                if (columnNames.Contains("Art_Bez"))
                                {
                                    pluRow["Art_Bez"] = dr["Art_Bez"].ToString();
                                }
                                else
                                {
                                    pluRow["Art_Bez"] = string.Empty;
                                }
                                if (columnNames.Contains("Art_Bez2"))
                                {
                                    pluRow["Art_Bez2"] = dr["Art_Bez2"].ToString();
                                }
                                else
                                {
                                    pluRow["Art_Bez2"] = string.Empty;
                                }
                                if (columnNames.Contains("Wgr"))
                                {
                                    pluRow["Wgr"] = IntFieldValue(dr["Wgr"].ToString());
                                }
                                else
                                {
                                    pluRow["Wgr"] = 0;
                                }
                                if (columnNames.Contains("VK_Preis"))
                                {
                                    // Blank or whitespace-only prices become 0, matching how the
                                    // validator treated an empty value.
                                    pluRow["VK_Preis"] = DoubleFieldValue(dr["VK_Preis"].ToString());
                                }
                                else
                                {
                                    pluRow["VK_Preis"] = 0;
                                }

                                if (columnNames.Contains("VK_Preis2"))
                                {
                                    pluRow["VK_Preis2"] = DoubleFieldValue(dr["VK_Preis2"].ToString());
                                }
                                else
                                {
                                    pluRow["VK_Preis2"] = 0;
                                }
                                if (columnNames.Contains("PriceRuleNr"))
                                {
                                    pluRow["PriceRuleNr"] = IntFieldValue(dr["PriceRuleNr"].ToString());
                                }
                                else
                                {
                                    pluRow["PriceRuleNr"] = 0;
                                }
                                if (columnNames.Contains("stueck"))
                                {
                                    // Checked to 0–255 above, so Byte.Parse cannot overflow here.
                                    pluRow["stueck"] = ByteFieldValue(dr["stueck"].ToString());
                                }
                                else
                                {
                                    pluRow["stueck"] = 0;
                                }
                                if (columnNames.Contains("Tara_Nr"))
                                {
                                    pluRow["Tara_Nr"] = IntFieldValue(dr["Tara_Nr"].ToString());
                                }
                                else
                                {
                                    pluRow["Tara_Nr"] = 0;
                                }
                                if (columnNames.Contains("ByCounts"))
                                {
                                    pluRow["ByCounts"] = IntFieldValue(dr["ByCounts"].ToString());
                                }
                                else
                                {
                                    pluRow["ByCounts"] = 0;
                                }
                                if (columnNames.Contains("Fest_Gew"))
                                {
                                    pluRow["Fest_Gew"] = DoubleFieldValue(dr["Fest_Gew"].ToString());
                                }
                                else
                                {
                                    pluRow["Fest_Gew"] = 0;
                                }
                                if (columnNames.Contains("Label_Nr"))
                                {
                                    pluRow["Label_Nr"] = IntFieldValue(dr["Label_Nr"].ToString());
                                }
                                else
                                {
                                    pluRow["Label_Nr"] = 0;
                                }
                                if (columnNames.Contains("Label_Nr2"))
                                {
                                    pluRow["Label_Nr2"] = IntFieldValue(dr["Label_Nr2"].ToString());
                                }
                                else
                                {
                                    pluRow["Label_Nr2"] = 0;
                                }
                                if (columnNames.Contains("Halt_Dat_Offset"))
                                {
                                    pluRow["Halt_Dat_Offset"] = IntFieldValue(dr["Halt_Dat_Offset"].ToString());
                                }
                                else
                                {
                                    pluRow["Halt_Dat_Offset"] = 0;
                                }
                                if (columnNames.Contains("Verk_Dat_Offset"))
                                {
                                    pluRow["Verk_Dat_Offset"] = IntFieldValue(dr["Verk_Dat_Offset"].ToString());
                                }
                                else
                                {
                                    pluRow["Verk_Dat_Offset"] = 0;
                                }
                                if (columnNames.Contains("PackOnPrintFlag"))
                                {
                                    pluRow["PackOnPrintFlag"] = ByteFieldValue(dr["PackOnPrintFlag"].ToString());
                                }
                                else
                                {
                                    pluRow["PackOnPrintFlag"] = 0;
                                }
                                if (columnNames.Contains("SellByPrintFlag"))
                                {
                                    pluRow["SellByPrintFlag"] = ByteFieldValue(dr["SellByPrintFlag"].ToString());
                                }
                                else
                                {
                                    pluRow["SellByPrintFlag"] = 0;
                                }
                                if (columnNames.Contains("BestBeforeFlag"))
                                {
                                    pluRow["BestBeforeFlag"] = ByteFieldValue(dr["BestBeforeFlag"].ToString());
                                }
                                else
                                {
                                    pluRow["BestBeforeFlag"] = 0;
                                }
                                if (columnNames.Contains("PriceOpenFlag"))
                                {
                                    pluRow["PriceOpenFlag"] = ByteFieldValue(dr["PriceOpenFlag"].ToString());
                                }
                                else
                                {
                                    pluRow["PriceOpenFlag"] = 0;
                                }
                                if (columnNames.Contains("DiscountFlag"))
                                {
                                    pluRow["DiscountFlag"] = ByteFieldValue(dr["DiscountFlag"].ToString());
                                }
                                else
                                {
                                    pluRow["DiscountFlag"] = 0;
                                }
                                if (columnNames.Contains("Extra_Text_Nr"))
                                {
                                    pluRow["Extra_Text_Nr"] = IntFieldValue(dr["Extra_Text_Nr"].ToString());
                                }
                                else
                                {
                                    pluRow["Extra_Text_Nr"] = 0;
                                }
                                if (columnNames.Contains("NF_Nr"))
                                {
                                    pluRow["NF_Nr"] = IntFieldValue(dr["NF_Nr"].ToString());
                                }
                                else
                                {
                                    pluRow["NF_Nr"] = 0;
                                }
                                if (columnNames.Contains("MWST_Nr"))
                                {
                                    pluRow["MWST_Nr"] = IntFieldValue(dr["MWST_Nr"].ToString());
                                }
                                else
                                {
                                    pluRow["MWST_Nr"] = 0;
                                }
                                if (columnNames.Contains("pr_ue_schr"))
                                {
                                    // An empty value stores false. Any other value already passed
                                    // TryParse above, so bool.Parse cannot throw here.
                                    pluRow["pr_ue_schr"] = dr["pr_ue_schr"].ToString() != "" && bool.Parse(dr["pr_ue_schr"].ToString());
                                }
                                else
                                {
                                    // Stores the text "false" where the non-empty path above
                                    // stores a bool value.
                                    pluRow["pr_ue_schr"] = "false";
                                }
                                if (columnNames.Contains("rab_zul"))
                                {
                                    pluRow["rab_zul"] = dr["rab_zul"].ToString() != "" && bool.Parse(dr["rab_zul"].ToString());
                                }
                                else
                                {
                                    pluRow["rab_zul"] = "false";
                                }
                                if (columnNames.Contains("SA_Nr"))
                                {
                                    pluRow["SA_Nr"] = IntFieldValue(dr["SA_Nr"].ToString());
                                }
                                else
                                {
                                    pluRow["SA_Nr"] = 0;
                                }
                                if (columnNames.Contains("SafeHandlingID"))
                                {
                                    pluRow["SafeHandlingID"] = IntFieldValue(dr["SafeHandlingID"].ToString());
                                }
                                else
                                {
                                    pluRow["SafeHandlingID"] = 0;
                                }
                                if (columnNames.Contains("StoreLogoID"))
                                {
                                    pluRow["StoreLogoID"] = IntFieldValue(dr["StoreLogoID"].ToString());
                                }
                                else
                                {
                                    pluRow["StoreLogoID"] = 0;
                                }
                                if (columnNames.Contains("DelFlag"))
                                {
                                    // DelFlag was checked to be exactly "0" or "1", so this stores
                                    // 0 or 1.
                                    pluRow["DelFlag"] = ByteFieldValue(dr["DelFlag"].ToString());
                                }
                                else
                                {
                                    pluRow["DelFlag"] = 0;
                                }
                                // A new row is attached only now, after all columns are set, so
                                // the insert carries the complete record.
                                if (pluDataSet.Tables["PLU"].Rows.Count == 0)
                                {
                                    pluDataSet.Tables["PLU"].Rows.Add(pluRow);
                                }
                                try
                                {
                                    // Only this write is guarded per row; a failure is logged
                                    // below and the next row is processed.
                                    adapterPLU.Update(pluDataSet.Tables["PLU"]);
                                    pluDataSet.Tables["PLU"].AcceptChanges();
                                }
                                catch (Exception e)
                                {
                                    // Logs every value of the input row followed by the exception
                                    // message, so the row can be found and corrected in the
                                    // source.
                                    Utility.WriteLog("Write database error " + dr.Table.TableName + ", content:" + GetRowValues(dr) + e.Message);
                                }
                            }
                            break;
                        // Tables that are neither ET nor PLU are read into the column-name union
                        // but otherwise ignored.
                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Reached by exceptions outside the per-row Update, for example reading a column
                // this table lacks. It closes the connection and returns false.
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                Utility.WriteLog("Write database error, Exception :" + e.Message);
                return false;
            }
            // Normal completion: the connection is closed and true is returned, even if some rows
            // were skipped or failed to write.
            if (dbConnection.State == ConnectionState.Open)
            {
                dbConnection.Close();
                dbConnection.Dispose();
            }
            return true;
        }
        /// <summary>
        /// Finds the t_et_grp row whose name equals etFileName and stamps its modify time, or
        /// inserts one with a create time and reads it back to learn its generated code. Any
        /// exception is swallowed, and the caller takes the returned 0 as failure.
        /// </summary>
        private int GetETFileId(OleDbConnection dbConnection, string etFileName)
        {
            string commandText;
            int etFileId = 0;
            try
            {
                commandText = "Select * from t_et_grp where cEtGrpName = @etFilename";
                OleDbCommand dbCommand = new OleDbCommand(commandText, dbConnection);
                // OleDb binds parameters by position, not by name, so each Add must follow the
                // order in which the placeholders appear in the SQL text.
                dbCommand.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                OleDbDataReader reader = dbCommand.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Read();
                    // Only the first matching group is used when several rows share the name. A
                    // null code makes Convert.ToInt32 throw, which ends in the catch with 0
                    // returned.
                    etFileId = Convert.ToInt32(reader["iEtGrpCode"]);
                    reader.Close();
                    // If this update throws, the catch still returns the id already read, so the
                    // caller proceeds with it.
                    commandText = "Update t_et_grp set dModifyTime = @modifyTime where iEtGrpCode=@fileId";
                    dbCommand = new OleDbCommand(commandText, dbConnection);
                    // The time is passed as text in a fixed year-month-day format rather than as a
                    // date value.
                    dbCommand.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                    dbCommand.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    // The insert supplies only the name and the create time; the code is not set
                    // here and is read back by the select that follows.
                    commandText = "Insert into t_et_grp(cEtGrpName,dCreateTime) values(@fileName,@createTime)";
                    dbCommand = new OleDbCommand(commandText, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@fileName", etFileName));
                    dbCommand.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.ExecuteNonQuery();
                    // Re-reads by name to learn the code of the row just inserted.
                    commandText = "Select * from t_et_grp where cEtGrpName = @etFilename";
                    dbCommand = new OleDbCommand(commandText, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                    reader = dbCommand.ExecuteReader();
                    // No row after the insert leaves etFileId at 0, which the caller treats as
                    // failure.
                    if (!reader.HasRows)
                    {
                        reader.Close();
                        dbCommand.Dispose();
                        reader.Dispose();
                        return etFileId;
                    }
                    reader.Read();
                    etFileId = Convert.ToInt32(reader["iEtGrpCode"]);
                    reader.Close();
                    dbCommand.Dispose();
                    reader.Dispose();
                }
            }
            catch (Exception)
            {
            }
            // Returns 0 when the lookup, the insert or the read-back failed and was swallowed
            // above. The id read before any later failure is returned instead.
            return etFileId;
        }
        /// <summary>
        /// Works like GetETFileId, on t_plu_grp with cPluGrpName and iPluGrpCode: it returns an
        /// existing group's code after stamping its modify time, or inserts one and reads it back.
        /// Every failure becomes a return of 0.
        /// </summary>
        private int GetPluFileId(OleDbConnection dbConnection, string pluFileName)
        {
            string commandText;
            int pluFileId = 0;
            try
            {
                commandText = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                OleDbCommand dbCommand = new OleDbCommand(commandText, dbConnection);
                dbCommand.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                OleDbDataReader reader = dbCommand.ExecuteReader();
                if (reader.HasRows)
                {
                    reader.Read();
                    pluFileId = Convert.ToInt32(reader["iPluGrpCode"]);
                    reader.Close();
                    commandText = "Update t_plu_grp set dModifyTime = @modifyTime where iPluGrpCode=@fileId";
                    dbCommand = new OleDbCommand(commandText, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.Parameters.Add(new OleDbParameter("@fileId", pluFileId));
                    dbCommand.ExecuteNonQuery();
                }
                else
                {
                    reader.Close();
                    commandText = "Insert into t_plu_grp(cPluGrpName,dCreateTime) values(@fileName,@createTime)";
                    dbCommand = new OleDbCommand(commandText, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@fileName", pluFileName));
                    dbCommand.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    dbCommand.ExecuteNonQuery();
                    commandText = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                    dbCommand = new OleDbCommand(commandText, dbConnection);
                    dbCommand.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                    reader = dbCommand.ExecuteReader();
                    if (!reader.HasRows)
                    {
                        reader.Close();
                        dbCommand.Dispose();
                        reader.Dispose();
                        return pluFileId;
                    }
                    reader.Read();
                    pluFileId = Convert.ToInt32(reader["iPluGrpCode"]);
                    reader.Close();
                    dbCommand.Dispose();
                    reader.Dispose();
                }
            }
            catch (Exception)
            {
            }
            return pluFileId;
        }
        /// <summary>
        /// Uses IntFieldValue, so blank text counts as the integer 0. Text Int32.Parse rejects,
        /// like "1.5" or "3000000000", yields false with result 0.
        /// </summary>
        private bool IsInteger(string s, out int result)
        {
            bool isTrue = true;
            try
            {
                result = IntFieldValue(s);
            }
            catch
            {
                result = 0;
                isTrue = false;
            }
            return isTrue;
        }

        /// <summary>
        /// Empty counts as "false" and passes. Otherwise bool.TryParse accepts "true" or "false" in
        /// any case and rejects anything else, such as "1". row and fieldName are not used, so no
        /// log is written.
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
        /// The double counterpart of IsInteger: blank text gives 0 and true, and unparsable text
        /// gives 0 and false.
        /// </summary>
        private bool IsNumeric(string s, out double result)
        {
            bool isTrue = true;
            try
            {
                result = DoubleFieldValue(s);
            }
            catch (Exception)
            {
                result = 0;
                isTrue = false;
            }
            return isTrue;
        }
        /// <summary>
        /// Joins every column value of the row with a comma after each, so values "1" and "A" give
        /// "1,A,". Null or DBNull values appear as empty entries.
        /// </summary>
        private string GetRowValues(DataRow row)
        {
            string values = "";
            foreach (DataColumn dc in row.Table.Columns)
            {
                values += row[dc].ToString() + ",";
            }
            return values;
        }
        /// <summary>
        /// Returns true when the text parses as an integer within the range. Otherwise it logs the
        /// table, field and whole row, then returns false so the caller skips the row.
        /// </summary>
        private bool IntFieldValidate(DataRow row, string fieldName, string fieldValue, int minValue, int maxValue)
        {
            // Empty text is validated as 0. A field left blank therefore passes whenever 0 lies
            // within the range, as it does for every caller in this file.
            if (fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            int value = 0;
            if (!IsInteger(fieldValue, out value))
            {
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row));
                return false;
            }
            // Both bounds are inclusive: with 0 and 99, the values 0 and 99 pass and 100 fails,
            // although the log text prints them with "<".
            if (value > maxValue || value < minValue)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + minValue.ToString() + "<" + fieldName + "<" + maxValue.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors IntFieldValidate for doubles: empty counts as 0, unparsable text and
        /// out-of-range values are logged, and both bounds are inclusive.
        /// </summary>
        private bool DoubleFieldValidate(DataRow row, string fieldName, string fieldValue, double minValue, double maxValue)
        {
            if (fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            double value = 0;
            if (!IsNumeric(fieldValue, out value))
            {
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row));
                return false;
            }
            if (value > maxValue || value < minValue)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + minValue.ToString() + "<" + fieldName + "<" + maxValue.ToString());

                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks only the length. A string exactly fieldLength long passes, and null is taken as
        /// empty.
        /// </summary>
        private bool StringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            if (fieldValue.Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + fieldLength.ToString() + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// A CRLF pair counts as one character toward fieldLength, so "ab\r\ncd" has length 5.
        /// logLength is used only in the message.
        /// </summary>
        private bool ETStringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength, int logLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            if (fieldValue.Replace("\r\n", "\r").Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + logLength.ToString() + ")");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Splits tagged text into up to four parts with their font numbers. "&lt;br&gt;" first
        /// becomes CRLF, and each part is the text after "p font=N&gt;" up to the next "&lt;" or
        /// the end. For "&lt;p font=1&gt;a&lt;br&gt;b&lt;/p&gt;&lt;p font=2&gt;c&lt;/p&gt;" it
        /// yields eta "a\r\nb" with font 1 and etb "c" with font 2.
        /// </summary>
        private void ParseETText(string etTxt, out string eta, out string etb, out string etc, out string etd, out int fonta, out int fontb, out int fontc, out int fontd)
        {
            //<p font=6></p><br>
            etTxt = etTxt.Replace("<br>", "\r\n");
            eta = etb = etc = etd = "";
            fonta = fontb = fontc = fontd = 0;
            try
            {
                // The font number must be 0 or 1–99 without a leading zero. Singleline lets a part
                // span the CRLF that replaced "<br>", and the lazy group stops at the first "<".
                System.Text.RegularExpressions.Regex r
                = new System.Text.RegularExpressions.Regex(@"p font\=(0|[1-9][0-9]{0,1})\>(.{0,}?)(\<|$)",
                  System.Text.RegularExpressions.RegexOptions.Singleline
                  | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                System.Text.RegularExpressions.Match m;
                m = r.Match(etTxt);
                // Regex.Match returns an unsuccessful Match rather than null. When fewer than four
                // parts exist, Convert.ToInt32 of the empty group throws, and the catch leaves the
                // parts found so far, with the rest empty and font 0.
                if (m == null)
                {
                    return;
                }
                fonta = Convert.ToInt32(m.Groups[1].Value);
                eta = (m.Groups[2].Value).TrimEnd('<');
                m = m.NextMatch();
                if (m == null)
                {
                    return;
                }
                fontb = Convert.ToInt32(m.Groups[1].Value);
                etb = (m.Groups[2].Value).TrimEnd('<');
                m = m.NextMatch();
                if (m == null)
                {
                    return;
                }
                fontc = Convert.ToInt32(m.Groups[1].Value);
                etc = (m.Groups[2].Value).TrimEnd('<');
                m = m.NextMatch();
                if (m == null)
                {
                    return;
                }
                fontd = Convert.ToInt32(m.Groups[1].Value);
                etd = (m.Groups[2].Value).TrimEnd('<');
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Blank or whitespace-only text gives 0. Otherwise Int32.Parse throws on text that is not
        /// a whole number or exceeds the int range; the validators turn that into false.
        /// </summary>
        private int IntFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
                return 0;
            return Int32.Parse(fieldValue);
        }
        /// <summary>
        /// Blank text gives 0. Otherwise Double.Parse uses the current culture, so the accepted
        /// decimal and group separators depend on the machine's settings.
        /// </summary>
        private double DoubleFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
                return 0;
            return Double.Parse(fieldValue);
        }
        /// <summary>
        /// Blank text gives 0. Otherwise Byte.Parse accepts 0–255 and throws on anything else.
        /// </summary>
        private byte ByteFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
                return 0;
            return Byte.Parse(fieldValue);
        }
        /// <summary>
        /// Derives the price limit from the current culture's count of currency decimal digits, so
        /// prices can have seven integer digits at most.
        /// </summary>
        private double GetMaxPriceVal()
        {
            int iDecDigit = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
            // The Exp/Log product is about 10 to the power of the digit count, and Floor removes
            // any fraction. When it evaluates to 100 for two digits, the limit is 9999999 / 100 =
            // 99999.99.
            return 9999999 / Math.Floor(Math.Exp(Math.Log(10) * iDecDigit));
        }

    }
}
