/*
 * Writes the ET and PLU tables of an imported DataSet into a Jet database file, one row at a time.
 * Output opens one connection, and every helper that queries uses that connection. For each table,
 * Output first resolves a group id by name with GetETFileId or GetPluFileId. These find the group
 * row or create it. Each source row is then checked by the *FieldValidate helpers, which log and
 * reject bad values. A row that passes is matched against the database by key. It is inserted if
 * absent; otherwise only the columns listed in the parameter field list are overwritten. The
 * change is saved through a command builder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using MTAutoImportSetting = MTAutoImportManager.MTAutoImportSetting;
using BrasaLor;

namespace MTOutputFennoVel
{
    /// <summary>
    /// Implements MTOutput.IOutput with no fields. All working state lives in the connection and
    /// the lists that are local to Output.
    /// </summary>
    public class OutputFennoVelDatabase : MTOutput.IOutput
    {
        #region IOutput 成员

        /// <summary>
        /// The row counts and Parameters are ignored; the work is done entirely by the
        /// single-argument overload.
        /// </summary>
        public bool Output(DataSet dataSet, long succeedLines, long failedLines, object Parameters)
        {
            return Output(dataSet);
        }

        /// <summary>
        /// Returns false when the DataSet has no tables, when the connection fails, when a group id
        /// resolves to 0, or when an exception escapes the row loops. A row that fails validation
        /// or saving is logged and skipped without changing the result, so true can come back even
        /// when no row was written.
        /// </summary>
        public bool Output(DataSet dataSet)
        {
            if (dataSet.Tables.Count < 1)
            {
                Utility.WriteLog("Output file dataset error");
                return false;
            }

            // Created before the try so that the catch blocks can check its State and close it.
            OleDbConnection dbConnection = new OleDbConnection();
            // These names key the group rows in t_plu_grp and t_et_grp; rows written later carry
            // the resulting group id.
            string pluFilename = MTAutoImportSetting.Setting.Config.ImportParam.PluFileName;
            string etFilename = MTAutoImportSetting.Setting.Config.ImportParam.EtFileName;
            // Zero doubles as the failure value of the group id helpers, so a real group code of 0
            // would be treated as an error.
            int pluFileId = 0;
            int etFileId = 0;

            #region 初始化数据库
            try
            {
                // The database path is DbFilePath followed by \Data\Data.mdb, so a DbFilePath of
                // C:\App opens C:\App\Data\Data.mdb through the Jet 4.0 OLE DB provider.
                string connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Database Password=DB_PASSWORD;User ID=Admin;Data Source=" + MTAutoImportSetting.Setting.Config.ImportParam.DbFilePath + @"\Data\Data.mdb";
                dbConnection.ConnectionString = connStr;
                dbConnection.Open();
            }
            catch (Exception ex)
            {
                // Open can fail before the state changes, so the connection is closed only if it
                // actually reached the Open state.
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                Utility.WriteLog("Init database error, Exception :" + ex.Message);
                return false;
            }
            #endregion

            try
            {
                // Holds lower-cased field names from the parameter field list. For rows that
                // already exist, only the columns named here are overwritten; new rows always get
                // every column.
                List<string> paramFields = new List<string>();
                // Settings are reloaded before the field list is read, so the list matches the
                // current configuration. If ParamFieldListDS has no table, Tables[0] throws and
                // the outer catch returns false.
                MTAutoImportSetting.Setting.Config.LoadSettings();
                foreach (DataRow paramRow in MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables[0].Rows)
                {
                    // Lower-cased so the later Contains checks, which also lower-case their
                    // literals, match regardless of how the names were configured.
                    paramFields.Add(paramRow["FieldName"].ToString().ToLower());
                }

                // Tables are handled in DataSet order. Each row is committed as soon as it is
                // processed, so a failure that returns false partway through leaves the earlier
                // tables and rows already written.
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    // Matching is case-insensitive through ToUpper; tables named anything other
                    // than ET or PLU fall to default and are ignored.
                    switch (dataTable.TableName.ToUpper())
                    {
                        #region ET文件处理
                        case "ET":
                            MTAutoImportSetting.Setting.Config.LoadSettings();
                            // When HasET is false the ET table is skipped silently and the method
                            // can still return true.
                            if (Utility.HasET == false)
                            {
                                break;
                            }

                            // Resolved once per table. This either stamps the existing group's
                            // modify time or creates the group, so it writes to the database even
                            // if no row is later saved.
                            etFileId = GetETFileId(dbConnection, etFilename);
                            if (etFileId == 0)
                            {
                                // Abandons the whole output. Any PLU table processed earlier has
                                // already been written.
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                Utility.WriteLog("Output file get et file id error");
                                return false;
                            }

                            // A missing Extra_Text_Nr field definition skips the entire ET table
                            // without logging. The definition's FieldDefault is used below to drop
                            // rows that carry the default number.
                            MTImportConfig.FieldEntity etIdField = MTAutoImportSetting.Setting.Config.GetFieldEntityFromFieldName("Extra_Text_Nr");
                            if(etIdField == null)
                            {
                                break;
                            }

                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                // The source column Extra_Text_Nr supplies the value stored in the
                                // nr column of bpro_extra_txt_rec.
                                string id = dataRow["Extra_Text_Nr"].ToString();

                                string depNo = dataRow["DepartmentNO"].ToString();
                                // An empty number is read as 0 and accepted. The range check is
                                // inclusive at both ends. Both the number and the department are
                                // checked before the lookup reads them as integers.
                                if (!IntFieldValidate(dataRow, "nr", id, 0, 999999999) || !IntFieldValidate(dataRow, "DepartmentNO", depNo, 0, 999))
                                {
                                    continue;
                                }
                                // OLE DB binds these parameters by position, not by name, so the
                                // Add calls below must stay in the same order as the placeholders:
                                // file id, nr, then department.
                                string sql = "select * from bpro_extra_txt_rec where file_id=@fileId and nr=@nr and DepartmentNo=@departmentNo";
                                OleDbCommand selectCommand = new OleDbCommand(sql, dbConnection);
                                selectCommand.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                                selectCommand.Parameters.Add(new OleDbParameter("@nr", IntFieldValue(id)));
                                selectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(depNo)));
                                OleDbDataAdapter dbAdapter = new OleDbDataAdapter(selectCommand);
                                // Supplies the INSERT and UPDATE commands that dbAdapter.Update
                                // runs. It derives them from the select, which must therefore stay
                                // a single-table query returning the table's key.
                                OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(dbAdapter);

                                // A fresh dataset per row means the ET table holds only the rows
                                // matching this key. An exception from Fill is not caught inside
                                // the loop, so it reaches the outer catch and ends the whole
                                // output with false.
                                FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                dbAdapter.Fill(fennoVelDataSet.Tables["ET"]);

                                // Rows whose number equals the configured default are skipped
                                // without logging. The check runs after the lookup, so the lookup
                                // has already been done.
                                if (id == etIdField.FieldDefault)//code default不导出
                                {
                                    continue;
                                }

                                #region 行内容处理
                                // Concatenation of every part_ column in column order, each one
                                // starting with a font tag.
                                string etText = "";
                                bool isExportRow = false;

                                // A row is exported only when a column whose name contains
                                // "part_" holds text; a row whose parts are all empty is skipped.
                                foreach (DataColumn dataCol in dataTable.Columns)
                                {
                                    if (dataCol.ColumnName.Contains("part_"))
                                    {
                                        if (dataRow[dataCol].ToString() != "")
                                        {
                                            isExportRow = true;
                                            break;
                                        }
                                    }
                                }
                                if (!isExportRow)
                                {
                                    continue;
                                }

                                // Every part_ column is appended, including empty ones. For
                                // example, parts "Hi", "<p font=3>Yo" and "" become "<p
                                // font=0>Hi<p font=3>Yo<p font=0>".
                                foreach (DataColumn dataCol in dataTable.Columns)
                                {
                                    if (dataCol.ColumnName.Contains("part_"))
                                    {
                                        // Matches a leading tag with font 0 to 99 written without
                                        // a leading zero, ignoring case. "<p font=07>x" does not
                                        // match, so it gets a second "<p font=0>" tag in front.
                                        Regex r = new Regex(@"^\<p font\=(0|[1-9][0-9]{0,1})\>", RegexOptions.IgnoreCase);
                                        if (r.IsMatch(dataRow[dataCol].ToString()))
                                        {
                                            etText += dataRow[dataCol].ToString();
                                        }
                                        else
                                        {
                                            etText += @"<p font=0>" + dataRow[dataCol].ToString();
                                        }
                                    }
                                }
                                if (etText == "")
                                {
                                    continue;
                                }

                                // The configured character limit for the extra text. It is
                                // compared against the parts' text with the tags removed.
                                int contentMaxLength = MTAutoImportSetting.Setting.Config.ImportParam.EtMaxLength;

                                string eta = "";
                                string etb = "";
                                string etc = "";
                                string etd = "";
                                int fonta = 0;
                                int fontb = 0;
                                int fontc = 0;
                                int fontd = 0;

                                // Splits the tagged text into up to four segments; segments that
                                // are not found stay empty with font 0.
                                ParseETText(etText, out eta, out etb, out etc, out etd, out fonta, out fontb, out fontc, out fontd);

                                // Each non-empty part after the first lowers the allowed length by
                                // one. With EtMaxLength 100 and parts a, b and c filled, the
                                // combined text may be at most 98 characters, while the log
                                // message still shows 100.
                                int extraPartCount = 0;
                                if (etb != "")
                                {
                                    extraPartCount++;
                                }
                                if (etc != "")
                                {
                                    extraPartCount++;
                                }
                                if (etd != "")
                                {
                                    extraPartCount++;
                                }
                                // The length is measured on the parts joined without their tags,
                                // and ETStringFieldValidate counts each "\r\n" as one character.
                                if (!ETStringFieldValidate(dataRow, "extra_txt", eta + etb + etc + etd, contentMaxLength - extraPartCount, contentMaxLength))
                                {
                                    continue;
                                }

                                DataRow dbDataRow;
                                if (fennoVelDataSet.Tables["ET"].Rows.Count == 0)
                                {
                                    // New rows get every column, with nr parsed as an integer and
                                    // file_id set to the current ET group.
                                    dbDataRow = fennoVelDataSet.Tables["ET"].NewRow();
                                    dbDataRow["nr"] = IntFieldValue(id);
                                    dbDataRow["extra_txt"] = etText;
                                    dbDataRow["DepartmentNo"] = depNo;
                                    dbDataRow["part_a"] = eta;
                                    dbDataRow["part_b"] = etb;
                                    dbDataRow["part_c"] = etc;
                                    dbDataRow["part_d"] = etd;
                                    dbDataRow["font_a"] = fonta;
                                    dbDataRow["font_b"] = fontb;
                                    dbDataRow["font_c"] = fontc;
                                    dbDataRow["font_d"] = fontd;
                                    dbDataRow["file_id"] = etFileId;
                                }
                                else
                                {
                                    // For an existing row the full tagged text is always replaced,
                                    // but a part and its font change only when that part's name is
                                    // in the parameter field list.
                                    dbDataRow = fennoVelDataSet.Tables["ET"].Rows[0];
                                    dbDataRow["extra_txt"] = etText;
                                    if (paramFields.Contains("part_a"))
                                    {
                                        dbDataRow["part_a"] = eta;
                                        dbDataRow["font_a"] = fonta;
                                    }
                                    if (paramFields.Contains("part_b"))
                                    {
                                        dbDataRow["part_b"] = etb;
                                        dbDataRow["font_b"] = fontb;
                                    }
                                    if (paramFields.Contains("part_c"))
                                    {
                                        dbDataRow["part_c"] = etc;
                                        dbDataRow["font_c"] = fontc;
                                    }
                                    if (paramFields.Contains("part_d"))
                                    {
                                        dbDataRow["part_d"] = etd;
                                        dbDataRow["font_d"] = fontd;
                                    }
                                }

                                // A newly created row is not in Rows until it is added, so a count
                                // of zero here means the insert path was taken.
                                if (fennoVelDataSet.Tables["ET"].Rows.Count == 0)
                                {
                                    fennoVelDataSet.Tables["ET"].Rows.Add(dbDataRow);
                                }
                                try
                                {
                                    // Sends a single INSERT or UPDATE. If it fails, the error is
                                    // logged with the source row's values and processing moves on
                                    // to the next row.
                                    dbAdapter.Update(fennoVelDataSet.Tables["ET"]);
                                    fennoVelDataSet.Tables["ET"].AcceptChanges();
                                }
                                catch (Exception ex)
                                {
                                    Utility.WriteLog("Write database error " + dataRow.Table.TableName + ", content:"
                                        + GetRowValues(dataRow) + ex.Message);
                                    continue;
                                }
                                #endregion
                            }
                            break;
                        #endregion

                        #region PLU文件处理
                        case "PLU":
                            // When HasPLU is false the PLU table is skipped without logging.
                            if (Utility.HasPLU == false)
                            {
                                break;
                            }
                            // Resolved once for the whole PLU table; it creates the group row in
                            // t_plu_grp when no row has that name.
                            pluFileId = GetPluFileId(dbConnection, pluFilename);
                            if (pluFileId == 0)
                            {
                                if (dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                Utility.WriteLog("Output file get plu file id error");
                                return false;
                            }

                            foreach (DataRow dataRow in dataTable.Rows)
                            {
                                #region 数据项验证
                                // Validations run in this order and stop at the first failure,
                                // which is logged under the field name given here. Empty numeric
                                // values count as 0 and every range includes its bounds.
                                if (!IntFieldValidate(dataRow, "plu_nr", dataRow["plu_nr"].ToString(), 0, 999999999))
                                {
                                    continue;
                                }

                                // Length limits of 13, 40 and 255 characters; a value exactly at
                                // the limit passes.
                                if (!StringFieldValidate(dataRow, "EAN_Nr", dataRow["EAN_Nr"].ToString(), 13))
                                {
                                    continue;
                                }
                                if (!StringFieldValidate(dataRow, "Art_Bez", dataRow["Art_Bez"].ToString(), 40))
                                {
                                    continue;
                                }
                                if (!StringFieldValidate(dataRow, "Art_Bez2", dataRow["Art_Bez2"].ToString(), 255))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Wgr", dataRow["Wgr"].ToString(), 0, 99))
                                {
                                    continue;
                                }
                                // The price ceiling depends on the configured number of decimal
                                // digits and is recomputed for each field of each row.
                                if (!DoubleFieldValidate(dataRow, "VK_Preis", dataRow["VK_Preis"].ToString(), 0, GetMaxPriceVal()))
                                {
                                    continue;
                                }
                                if (!DoubleFieldValidate(dataRow, "VK_Preis2", dataRow["VK_Preis2"].ToString(), 0, GetMaxPriceVal()))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "PriceRuleNr", dataRow["PriceRuleNr"].ToString(), 0, 10))
                                {
                                    continue;
                                }
                                // A range of 0 to 255 keeps the value inside byte, which
                                // ByteFieldValue needs when stueck is written.
                                if (!IntFieldValidate(dataRow, "stueck", dataRow["stueck"].ToString(), 0, 255))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Tara_Nr", dataRow["Tara_Nr"].ToString(), 0, 25))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "ByCounts", dataRow["ByCounts"].ToString(), 0, 9999))
                                {
                                    continue;
                                }
                                // The weight can range up to 1e11 and is stored as a double.
                                if (!DoubleFieldValidate(dataRow, "Fest_Gew", dataRow["Fest_Gew"].ToString(), 0, 100000000000))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Label_Nr", dataRow["Label_Nr"].ToString(), 0, 99))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Label_Nr2", dataRow["Label_Nr2"].ToString(), 0, 99))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Halt_Dat_Offset", dataRow["Halt_Dat_Offset"].ToString(), 0, 999))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Verk_Dat_Offset", dataRow["Verk_Dat_Offset"].ToString(), 0, 999))
                                {
                                    continue;
                                }
                                // These flags are written with ByteFieldValue, so their ranges of
                                // 0 to 64 and 0 to 1 stay within a byte.
                                if (!IntFieldValidate(dataRow, "PackOnPrintFlag", dataRow["PackOnPrintFlag"].ToString(), 0, 64))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "SellByPrintFlag", dataRow["SellByPrintFlag"].ToString(), 0, 64))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "BestBeforeFlag", dataRow["BestBeforeFlag"].ToString(), 0, 64))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "PriceOpenFlag", dataRow["PriceOpenFlag"].ToString(), 0, 1))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "DiscountFlag", dataRow["DiscountFlag"].ToString(), 0, 1))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "Extra_Text_Nr", dataRow["Extra_Text_Nr"].ToString(), 0, 999999999))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "DepartmentNO", dataRow["DepartmentNO"].ToString(), 0, 999))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "NF_Nr", dataRow["NF_Nr"].ToString(), 0, 999999))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "SafeHandlingID", dataRow["SafeHandlingID"].ToString(), 0, 2000))
                                {
                                    continue;
                                }
                                // The value comes from the GraphicID column, is logged as
                                // StoreLogoID, and is written to the database column StoreLogoID.
                                if (!IntFieldValidate(dataRow, "StoreLogoID", dataRow["GraphicID"].ToString(), 0, 2000))
                                {
                                    continue;
                                }
                                // The source column Barcode_No feeds the database column
                                // BarcodeNo.
                                if (!IntFieldValidate(dataRow, "BarcodeNo", dataRow["Barcode_No"].ToString(), 0, 25))
                                {
                                    continue;
                                }
                                if (!IntFieldValidate(dataRow, "DelFlag", dataRow["DelFlag"].ToString(), 0, 255))
                                {
                                    continue;
                                }
                                #endregion

                                // A row is identified by plu_nr, group code and department
                                // together. Parameters bind by position in the order plu number,
                                // group id, department.
                                string sql = " Select * from bpro_plu_data_rec1a where plu_nr=@pluNr and iPluGrpCode=@fileId and DepartmentNo=@departmentNo";
                                OleDbCommand selectCommand = new OleDbCommand(sql, dbConnection);
                                selectCommand.Parameters.Add(new OleDbParameter("@pluNr", IntFieldValue(dataRow["plu_nr"].ToString())));
                                selectCommand.Parameters.Add(new OleDbParameter("@fileId", pluFileId));
                                // The source column is read here as DepartmentNo and elsewhere as
                                // DepartmentNO. DataRow column lookup falls back to a
                                // case-insensitive match, so both reach the same column when only
                                // one such column exists.
                                selectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(dataRow["DepartmentNo"].ToString())));
                                OleDbDataAdapter dbAdapter = new OleDbDataAdapter(selectCommand);
                                OleDbCommandBuilder commandBuilder = new OleDbCommandBuilder(dbAdapter);

                                FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                dbAdapter.Fill(fennoVelDataSet.Tables["PLU"]);

                                DataRow dbDataRow;
                                // No match means insert. Every column is filled from the source
                                // row and iPluGrpCode is set to the current group.
                                if (fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                {
                                    dbDataRow = fennoVelDataSet.Tables["PLU"].NewRow();
                                    dbDataRow["plu_nr"] = IntFieldValue(dataRow["plu_nr"].ToString());
                                    dbDataRow["EAN_Nr"] = dataRow["EAN_Nr"].ToString();
                                    dbDataRow["Art_Bez"] = dataRow["Art_Bez"].ToString();
                                    dbDataRow["Art_Bez2"] = dataRow["Art_Bez2"].ToString();
                                    dbDataRow["Wgr"] = IntFieldValue(dataRow["Wgr"].ToString());
                                    dbDataRow["VK_Preis"] = DoubleFieldValue(dataRow["VK_Preis"].ToString());
                                    dbDataRow["VK_Preis2"] = DoubleFieldValue(dataRow["VK_Preis2"].ToString());
                                    dbDataRow["PriceRuleNr"] = IntFieldValue(dataRow["PriceRuleNr"].ToString());
                                    dbDataRow["stueck"] = ByteFieldValue(dataRow["stueck"].ToString());
                                    dbDataRow["Tara_Nr"] = IntFieldValue(dataRow["Tara_Nr"].ToString());
                                    dbDataRow["ByCounts"] = IntFieldValue(dataRow["ByCounts"].ToString());
                                    dbDataRow["Fest_Gew"] = DoubleFieldValue(dataRow["Fest_Gew"].ToString());
                                    dbDataRow["Label_Nr"] = IntFieldValue(dataRow["Label_Nr"].ToString());
                                    dbDataRow["Label_Nr2"] = IntFieldValue(dataRow["Label_Nr2"].ToString());
                                    dbDataRow["Halt_Dat_Offset"] = IntFieldValue(dataRow["Halt_Dat_Offset"].ToString());
                                    dbDataRow["Verk_Dat_Offset"] = IntFieldValue(dataRow["Verk_Dat_Offset"].ToString());
                                    dbDataRow["PackOnPrintFlag"] = ByteFieldValue(dataRow["PackOnPrintFlag"].ToString());
                                    dbDataRow["SellByPrintFlag"] = ByteFieldValue(dataRow["SellByPrintFlag"].ToString());
                                    dbDataRow["BestBeforeFlag"] = ByteFieldValue(dataRow["BestBeforeFlag"].ToString());
                                    dbDataRow["PriceOpenFlag"] = ByteFieldValue(dataRow["PriceOpenFlag"].ToString());
                                    dbDataRow["DiscountFlag"] = ByteFieldValue(dataRow["DiscountFlag"].ToString());
                                    dbDataRow["Extra_Text_Nr"] = IntFieldValue(dataRow["Extra_Text_Nr"].ToString());
                                    dbDataRow["DepartmentNO"] = IntFieldValue(dataRow["DepartmentNO"].ToString());
                                    dbDataRow["NF_Nr"] = IntFieldValue(dataRow["NF_Nr"].ToString());
                                    dbDataRow["iPluGrpCode"] = pluFileId;
                                    dbDataRow["SafeHandlingID"] = IntFieldValue(dataRow["SafeHandlingID"].ToString());
                                    dbDataRow["StoreLogoID"] = IntFieldValue(dataRow["GraphicID"].ToString());
                                    dbDataRow["DelFlag"] = IntFieldValue(dataRow["DelFlag"].ToString());
                                    dbDataRow["BarcodeNo"] = IntFieldValue(dataRow["Barcode_No"].ToString());
                                }
                                #region Update DB
                                else
                                {
                                    // Overwrites only the fields named in the parameter list. The
                                    // key columns plu_nr, DepartmentNO and iPluGrpCode are never
                                    // changed. GraphicID and Barcode_No are looked up by their
                                    // source names but written to StoreLogoID and BarcodeNo.
                                    dbDataRow = fennoVelDataSet.Tables["PLU"].Rows[0];
                                    if (paramFields.Contains("EAN_Nr".ToLower()))
                                    {
                                        dbDataRow["EAN_Nr"] = dataRow["EAN_Nr"].ToString();
                                    }
                                    if (paramFields.Contains("Art_Bez".ToLower()))
                                    {
                                        dbDataRow["Art_Bez"] = dataRow["Art_Bez"].ToString();
                                    }
                                    if (paramFields.Contains("Art_Bez2".ToLower()))
                                    {
                                        dbDataRow["Art_Bez2"] = dataRow["Art_Bez2"].ToString();
                                    }
                                    if (paramFields.Contains("Wgr".ToLower()))
                                    {
                                        dbDataRow["Wgr"] = IntFieldValue(dataRow["Wgr"].ToString());
                                    }
                                    if (paramFields.Contains("VK_Preis".ToLower()))
                                    {
                                        dbDataRow["VK_Preis"] = DoubleFieldValue(dataRow["VK_Preis"].ToString());
                                    }
                                    if (paramFields.Contains("VK_Preis2".ToLower()))
                                    {
                                        dbDataRow["VK_Preis2"] = DoubleFieldValue(dataRow["VK_Preis2"].ToString());
                                    }
                                    if (paramFields.Contains("PriceRuleNr".ToLower()))
                                    {
                                        dbDataRow["PriceRuleNr"] = IntFieldValue(dataRow["PriceRuleNr"].ToString());
                                    }
                                    if (paramFields.Contains("stueck".ToLower()))
                                    {
                                        dbDataRow["stueck"] = ByteFieldValue(dataRow["stueck"].ToString());
                                    }
                                    if (paramFields.Contains("Tara_Nr".ToLower()))
                                    {
                                        dbDataRow["Tara_Nr"] = IntFieldValue(dataRow["Tara_Nr"].ToString());
                                    }
                                    if (paramFields.Contains("ByCounts".ToLower()))
                                    {
                                        dbDataRow["ByCounts"] = IntFieldValue(dataRow["ByCounts"].ToString());
                                    }
                                    if (paramFields.Contains("Fest_Gew".ToLower()))
                                    {
                                        dbDataRow["Fest_Gew"] = DoubleFieldValue(dataRow["Fest_Gew"].ToString());
                                    }
                                    if (paramFields.Contains("Label_Nr".ToLower()))
                                    {
                                        dbDataRow["Label_Nr"] = IntFieldValue(dataRow["Label_Nr"].ToString());
                                    }
                                    if (paramFields.Contains("Label_Nr2".ToLower()))
                                    {
                                        dbDataRow["Label_Nr2"] = IntFieldValue(dataRow["Label_Nr2"].ToString());
                                    }
                                    if (paramFields.Contains("Halt_Dat_Offset".ToLower()))
                                    {
                                        dbDataRow["Halt_Dat_Offset"] = IntFieldValue(dataRow["Halt_Dat_Offset"].ToString());
                                    }
                                    if (paramFields.Contains("Verk_Dat_Offset".ToLower()))
                                    {
                                        dbDataRow["Verk_Dat_Offset"] = IntFieldValue(dataRow["Verk_Dat_Offset"].ToString());
                                    }
                                    if (paramFields.Contains("PackOnPrintFlag".ToLower()))
                                    {
                                        dbDataRow["PackOnPrintFlag"] = ByteFieldValue(dataRow["PackOnPrintFlag"].ToString());
                                    }
                                    if (paramFields.Contains("SellByPrintFlag".ToLower()))
                                    {
                                        dbDataRow["SellByPrintFlag"] = ByteFieldValue(dataRow["SellByPrintFlag"].ToString());
                                    }
                                    if (paramFields.Contains("BestBeforeFlag".ToLower()))
                                    {
                                        dbDataRow["BestBeforeFlag"] = ByteFieldValue(dataRow["BestBeforeFlag"].ToString());
                                    }
                                    if (paramFields.Contains("PriceOpenFlag".ToLower()))
                                    {
                                        dbDataRow["PriceOpenFlag"] = ByteFieldValue(dataRow["PriceOpenFlag"].ToString());
                                    }
                                    if (paramFields.Contains("DiscountFlag".ToLower()))
                                    {
                                        dbDataRow["DiscountFlag"] = ByteFieldValue(dataRow["DiscountFlag"].ToString());
                                    }
                                    if (paramFields.Contains("Extra_Text_Nr".ToLower()))
                                    {
                                        dbDataRow["Extra_Text_Nr"] = IntFieldValue(dataRow["Extra_Text_Nr"].ToString());
                                    }
                                    if (paramFields.Contains("NF_Nr".ToLower()))
                                    {
                                        dbDataRow["NF_Nr"] = IntFieldValue(dataRow["NF_Nr"].ToString());
                                    }
                                    if (paramFields.Contains("SafeHandlingID".ToLower()))
                                    {
                                        dbDataRow["SafeHandlingID"] = IntFieldValue(dataRow["SafeHandlingID"].ToString());
                                    }
                                    if (paramFields.Contains("GraphicID".ToLower()))
                                    {
                                        dbDataRow["StoreLogoID"] = IntFieldValue(dataRow["GraphicID"].ToString());
                                    }
                                    if (paramFields.Contains("DelFlag".ToLower()))
                                    {
                                        dbDataRow["DelFlag"] = IntFieldValue(dataRow["DelFlag"].ToString());
                                    }
                                    if (paramFields.Contains("Barcode_No".ToLower()))
                                    {
                                        dbDataRow["BarcodeNo"] = IntFieldValue(dataRow["Barcode_No"].ToString());
                                    }
                                }
                                #endregion
                                // The new row is not attached until this Add, so an empty table
                                // still means the insert path.
                                if (fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                {
                                    fennoVelDataSet.Tables["PLU"].Rows.Add(dbDataRow);
                                }
                                try
                                {
                                    // Commits this one row. A failure is logged with the source
                                    // values and the loop continues with the next row.
                                    dbAdapter.Update(fennoVelDataSet.Tables["PLU"]);
                                    fennoVelDataSet.Tables["PLU"].AcceptChanges();
                                }
                                catch (Exception ex)
                                {
                                    Utility.WriteLog("Write database error " + dataRow.Table.TableName + ", content:"
                                        + GetRowValues(dataRow) + ex.Message);
                                    continue;
                                }
                            }
                            break;
                        #endregion

                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached by exceptions outside the per-row save, such as a failing Fill, a
                // missing source column, or a failure reading the parameter field list. It aborts
                // all remaining rows.
                if (dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                Utility.WriteLog("Write database error, Exception :" + ex.Message);
                return false;
            }

            // Normal exit: the connection is released and true is returned, whatever number of
            // rows were skipped.
            if (dbConnection.State == ConnectionState.Open)
            {
                dbConnection.Close();
                dbConnection.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Finds the t_et_grp row by name and returns its iEtGrpCode. If found, it stamps
        /// dModifyTime. If not, it inserts a row with dCreateTime and selects it again to read the
        /// generated code. It returns 0 when no row is found after the insert or when any exception
        /// occurs, except that an id already read is kept if the later update throws. With several
        /// rows of the same name, the first one read is used.
        /// </summary>
        private int GetETFileId(OleDbConnection dbConnection, string etFileName)
        {
            int fileId = 0;
            try
            {
                string sqlCommandText = "Select * from t_et_grp where cEtGrpName = @etFilename";
                OleDbCommand cmd = new OleDbCommand(sqlCommandText, dbConnection);
                cmd.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                // The reader is closed before any further command runs on the same connection.
                OleDbDataReader dataReader = cmd.ExecuteReader();
                if (dataReader.HasRows)
                {
                    dataReader.Read();
                    fileId = Convert.ToInt32(dataReader["iEtGrpCode"]);
                    dataReader.Close();
                    sqlCommandText = "Update t_et_grp set dModifyTime = @modifyTime where iEtGrpCode=@fileId";
                    cmd = new OleDbCommand(sqlCommandText, dbConnection);
                    // The timestamp is sent as text in yyyy-MM-dd HH:mm:ss form for the database
                    // to convert.
                    cmd.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.Parameters.Add(new OleDbParameter("@fileId", fileId));
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    dataReader.Close();
                    sqlCommandText = "Insert into t_et_grp(cEtGrpName,dCreateTime) values(@fileName,@createTime)";
                    cmd = new OleDbCommand(sqlCommandText, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@fileName", etFileName));
                    cmd.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.ExecuteNonQuery();
                    // Selecting again by name is how the generated group code is obtained after
                    // the insert.
                    sqlCommandText = "Select * from t_et_grp where cEtGrpName = @etFilename";
                    cmd = new OleDbCommand(sqlCommandText, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                    dataReader = cmd.ExecuteReader();
                    // The caller treats this 0 as a failure and abandons the whole output.
                    if (!dataReader.HasRows)
                    {
                        dataReader.Close();
                        cmd.Dispose();
                        dataReader.Dispose();
                        return fileId;
                    }
                    dataReader.Read();
                    fileId = Convert.ToInt32(dataReader["iEtGrpCode"]);
                    dataReader.Close();
                    cmd.Dispose();
                    dataReader.Dispose();
                }
            }
            catch (Exception)
            {
            }

            return fileId;
        }

        /// <summary>
        /// Works like GetETFileId against t_plu_grp: it finds or creates the group by name and
        /// returns iPluGrpCode, or 0 when none is found after the insert or an exception occurs
        /// before the id is read.
        /// </summary>
        private int GetPluFileId(OleDbConnection dbConnection, string pluFileName)
        {
            int fileId = 0;
            try
            {
                string sqlCommandText = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                OleDbCommand cmd = new OleDbCommand(sqlCommandText, dbConnection);
                cmd.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                OleDbDataReader dataReader = cmd.ExecuteReader();
                if (dataReader.HasRows)
                {
                    dataReader.Read();
                    fileId = Convert.ToInt32(dataReader["iPluGrpCode"]);
                    dataReader.Close();
                    sqlCommandText = "Update t_plu_grp set dModifyTime = @modifyTime where iPluGrpCode=@fileId";
                    cmd = new OleDbCommand(sqlCommandText, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@modifyTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.Parameters.Add(new OleDbParameter("@fileId", fileId));
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    dataReader.Close();
                    sqlCommandText = "Insert into t_plu_grp(cPluGrpName,dCreateTime) values(@fileName,@createTime)";
                    cmd = new OleDbCommand(sqlCommandText, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@fileName", pluFileName));
                    cmd.Parameters.Add(new OleDbParameter("@createTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.ExecuteNonQuery();
                    sqlCommandText = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                    cmd = new OleDbCommand(sqlCommandText, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                    dataReader = cmd.ExecuteReader();
                    if (!dataReader.HasRows)
                    {
                        dataReader.Close();
                        cmd.Dispose();
                        dataReader.Dispose();
                        return fileId;
                    }
                    dataReader.Read();
                    fileId = Convert.ToInt32(dataReader["iPluGrpCode"]);
                    dataReader.Close();
                    cmd.Dispose();
                    dataReader.Dispose();
                }
            }
            catch (Exception)
            {
            }

            return fileId;
        }

        /// <summary>
        /// Reports whether IntFieldValue accepts the text. Blank text gives true with 0, "12a"
        /// gives false, and "3000000000" overflows Int32 and gives false; every failure sets result
        /// to 0.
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
        /// Same pattern as IsInteger using Double.Parse, which follows the current culture, so the
        /// accepted decimal separator depends on the machine's regional settings.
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
        /// Used only in log messages. It joins every column value with a comma after each one, so
        /// values 1, "abc" and empty give "1,abc,,".
        /// </summary>
        private string GetRowValues(DataRow row)
        {
            string content = "";
            foreach (DataColumn col in row.Table.Columns)
            {
                content = content + row[col].ToString() + ",";
            }
            return content;
        }
        /// <summary>
        /// Empty text is treated as 0 and whitespace-only text parses to 0, so blanks pass any
        /// range that includes 0. Both bounds are inclusive: with max 999, 999 passes and 1000 is
        /// logged and rejected.
        /// </summary>
        private bool IntFieldValidate(DataRow row, string fieldName, string fieldValue, int minValue, int maxValue)
        {
            if (fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            int resultData = 0;
            if (!IsInteger(fieldValue, out resultData))
            {
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:"
                    + GetRowValues(row));
                return false;
            }

            if (resultData > maxValue || resultData < minValue)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:"
                    + GetRowValues(row) + " (" + minValue + "<" + fieldName + "<" + maxValue + ")");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same rules as IntFieldValidate for doubles. Empty counts as 0 and both bounds are
        /// inclusive.
        /// </summary>
        private bool DoubleFieldValidate(DataRow row, string fieldName, string fieldValue, double minValue, double maxValue)
        {
            if (fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            double resultData = 0;
            if (!IsNumeric(fieldValue, out resultData))
            {
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:"
                    + GetRowValues(row));
                return false;
            }

            if (resultData > maxValue || resultData < minValue)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) + " (" + minValue + "<" + fieldName + "<" + maxValue + ")");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The check is on character count only. A value whose length equals fieldLength passes,
        /// and one that is longer is logged and rejected.
        /// </summary>
        private bool StringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            if (fieldValue.Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName
                    + " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + fieldLength + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Each "\r\n" is counted as one character before comparing with fieldLength, so "ab\r\ncd"
        /// counts as 5. LogLength appears only in the log message and does not affect the check.
        /// </summary>
        private bool ETStringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength, int LogLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            if (fieldValue.Replace("\r\n", "\r").Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName
                    + " , content:" + GetRowValues(row) + " (" + fieldName + ": length>" + LogLength + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns &lt;br&gt; into "\r\n", then reads up to four "p font=N&gt;" segments in order.
        /// Each segment's text runs lazily to the next '&lt;' or to the end, with Singleline
        /// letting it span line breaks. For example, "&lt;p font=0&gt;Hi&lt;br&gt;yo&lt;p
        /// font=3&gt;X" gives part a "Hi\r\nyo" with font 0 and part b "X" with font 3. A '&lt;'
        /// inside a part's text ends that part. Parts after the last segment found keep empty text
        /// and font 0.
        /// </summary>
        private void ParseETText(string etTxt, out string eta, out string etb, out string etc, out string etd, out int fonta, out int fontb, out int fontc, out int fontd)
        {
            etTxt = etTxt.Replace("<br>", "\r\n");
            // Defaults are set first so every out parameter has a value even when parsing stops
            // early.
            eta = etb = etc = etd = "";
            fonta = fontb = fontc = fontd = 0;
            try
            {
                Regex r = new Regex(@"p font\=(0|[1-9][0-9]{0,1})\>(.{0,}?)(\<|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                Match m = r.Match(etTxt);
                if (m == null)
                {
                    return;
                }
                // Group 1 is the font number, limited by the pattern to 0 to 99.
                fonta = Convert.ToInt32(m.Groups[1].Value);
                eta = m.Groups[2].Value.TrimEnd('<');

                m = m.NextMatch();
                if (m == null)
                {
                    return;
                }
                fontb = Convert.ToInt32(m.Groups[1].Value);
                etb = m.Groups[2].Value.TrimEnd('<');

                m = m.NextMatch();
                if (m == null)
                {
                    return;
                }
                fontc = Convert.ToInt32(m.Groups[1].Value);
                etc = m.Groups[2].Value.TrimEnd('<');

                m = m.NextMatch();
                if (m == null)
                {
                    return;
                }
                fontd = Convert.ToInt32(m.Groups[1].Value);
                etd = m.Groups[2].Value.TrimEnd('<');
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Blank or whitespace-only text gives 0. Otherwise Int32.Parse accepts surrounding
        /// whitespace and a sign, and throws on bad format or overflow, which IsInteger turns into
        /// false.
        /// </summary>
        private int IntFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
            {
                return 0;
            }
            return Int32.Parse(fieldValue);
        }

        /// <summary>
        /// Blank text gives 0. Otherwise Double.Parse uses the current culture and throws on text
        /// it cannot read.
        /// </summary>
        private double DoubleFieldValue(string fieldValue)
        {
            if (fieldValue.Trim() == "")
            {
                return 0.00;
            }
            return Double.Parse(fieldValue);
        }

        /// <summary>
        /// Blank text gives 0. Otherwise byte.Parse throws for anything outside 0 to 255, which is
        /// why the validations feeding these fields keep within that range.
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
        /// Divides 9999999 by 10 raised to DecimalDigits, computed as exp(ln 10 × digits) and
        /// floored. With 2 digits the divisor is about 100, giving a ceiling of about 99999.99, and
        /// with 0 digits it is 9999999.
        /// </summary>
        private double GetMaxPriceVal()
        {
            return 9999999.0 / Math.Floor(Math.Exp(Math.Log(10) * MTAutoImportSetting.Setting.Config.ImportParam.DecimalDigits));
        }
        #endregion
    }
}
