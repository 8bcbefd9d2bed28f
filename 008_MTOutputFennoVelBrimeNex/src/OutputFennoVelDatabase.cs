/*
 * Writes the PLU and ET tables of an incoming DataSet into a Jet database file and reports success
 * as a bool. Output opens one OleDb connection and walks the tables in order. For each PLU or ET
 * table it first resolves a group id from a name in the INI config, creating the group if needed,
 * then validates each row field by field and inserts or updates it by a key of number, group and
 * department. The validation helpers log a rejected row and make the loop skip it, and the
 * conversion helpers turn blank strings into zero. Resolving the ET group also deletes that
 * group's existing text rows, so ET output replaces the group's contents while PLU output merges
 * into its group.
 */
using System.Data;
using System.IO;
using System.Reflection;
using System.Data.OleDb;
using BrasaLor;
using System.Text.RegularExpressions;

namespace MTOutputFennoVel_BrimeNex
{
    /// <summary>
    /// Implements MTOutput.IOutput; it holds no fields, so each call works only from its arguments,
    /// the INI files and the database.
    /// </summary>
    class OutputFennoVelDatabase : MTOutput.IOutput
    {
        #region IOutput Members

        /// <summary>
        /// Ignores the line counts and Parameters and hands only the DataSet to the single-argument
        /// overload, so its result is that overload's result.
        /// </summary>
        public bool Output(System.Data.DataSet dataSet, long succeedLines, long failedLines, object Parameters)
        {
            return Output(dataSet);
        }

        /// <summary>
        /// Returns false for a null or table-less DataSet, a failed connection, a group id of 0, or
        /// any exception escaping the row loops; otherwise true, even if some rows were logged and
        /// skipped.
        /// </summary>
        public bool Output(DataSet dataSet)
        {        
            // A null DataSet returns false without writing a log line, unlike the empty case
            // below.
            if(dataSet == null)
            {                
                return false;
            }            

            if(dataSet.Tables.Count < 1)
            {
                Utility.WriteLog("Output file dataset error");
                return false;
            }
           
            OleDbConnection dbConnection = new OleDbConnection();
            // Directory of the entry assembly with forward slashes turned into backslashes, so
            // LastIndexOf('\\') can cut it to its parent; for example ...\App\Bin becomes ...\App,
            // and the database is expected at ...\App\Data\Data.mdb.
            string strExePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location).Replace('/', '\\');
            string strConfigFilePath = Utility.ConfigIniPath;

            // Group names read from the Import section with an empty default; they become
            // cPluGrpName and cEtGrpName in the group tables.
            string pluFileName = Utility.ReadIniData("Import", "PLUFileName", string.Empty, strConfigFilePath);
            string etFileName  = Utility.ReadIniData("Import", "ETFileName", string.Empty, strConfigFilePath);
            int nPluGrpId = 0;
            int nEtGrpId = 0;

            double dblMaxPriceVal = GetMaxPriceVal(); //可允许的最大金额
            double dblDecimalNumber = GetDecimalNumber(); //透明数字的被除数

            try
            {                
                // Jet OLE DB connection to Data\Data.mdb under the parent of the executable's
                // directory; Substring throws if the path holds no backslash, which this catch
                // turns into a false return.
                string connectString = "Provider=Microsoft.Jet.OLEDB.4.0;" +
                                       "Jet OLEDB:Database Password=0000;" +
                                       "User ID=Admin;Data Source=" + strExePath.Substring( 0, strExePath.LastIndexOf('\\')) + @"\Data\Data.mdb";
                dbConnection.ConnectionString = connectString;
                dbConnection.Open();
            }
            catch(System.Exception ex)
            {                
                // Only a connection that reached the Open state is closed and disposed here before
                // the failure is logged.
                if(dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                }
                Utility.WriteLog("Init database error, Exception :" + ex.Message);
                return false;
            }            

            try
            {                
                // Tables are processed in DataSet order and matched by upper-cased name, so "plu"
                // or "Et" also match; any other table falls to the default branch and is ignored.
                foreach(DataTable dt in dataSet.Tables)
                {
                    switch(dt.TableName.ToUpper())
                    {
                        case "PLU":
                            // Resolved once per PLU table; GetPluFileId swallows its own
                            // exceptions and returns 0 on any early failure, which aborts the
                            // whole output while tables written earlier stay in the database.
                            nPluGrpId = GetPluFileId(dbConnection, pluFileName); //数据库PLU组文件ID
                            if(nPluGrpId == 0)
                            {                                
                                if(dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                Utility.WriteLog("Output file get plu file id error");
                                return false;
                            }

                            // Each check below logs through its helper and skips the row on the
                            // first failing field, so the log shows only that field even if later
                            // fields are also bad.
                            foreach(DataRow dr in dt.Rows)
                            {
                                #region 字段合法性验证
                                
                                //PLU号
                                if(!IntFieldValidate(dr, "plu_nr", dr["plu_nr"].ToString(), 0, 999999999))
                                {                                    
                                    // A plu_nr that is not an integer, or lies outside
                                    // 0..999999999, lands here; a blank value counts as 0 and
                                    // passes.
                                    continue;
                                }

                                //条码
                                if(!StringFieldValidate(dr, "EAN_Nr", dr["EAN_Nr"].ToString(), 13))
                                {                                                                       
                                    // EAN_Nr is checked only for length: 13 characters pass, 14
                                    // are rejected, and its characters are not checked for digits.
                                    continue;
                                }
                               
                                //商品名1
                                if(!StringFieldValidate(dr, "Art_Bez", dr["Art_Bez"].ToString(), 40))
                                {                                    
                                    continue;
                                }

                                //商品名2
                                if(!StringFieldValidate(dr, "Art_Bez2", dr["Art_Bez2"].ToString(), 40))
                                {                                    
                                    continue;
                                }

                                //组别
                                if(!IntFieldValidate(dr, "Wgr", dr["Wgr"].ToString(), 0, 99))
                                {                                    
                                    continue;
                                }
                                
                                //单价
                                if(!DoubleFieldValidate(dr, "VK_Preis", dr["VK_Preis"].ToString(), 0, GetMaxPriceVal()))
                                {                                    
                                    // The upper bound comes from GetMaxPriceVal, which rereads the
                                    // INI on every call; with 2 decimal digits a price of 99999.99
                                    // passes and 100000 is rejected.
                                    continue;
                                }
                                //单价
                                if(!DoubleFieldValidate(dr, "VK_Preis2", dr["VK_Preis2"].ToString(), 0, GetMaxPriceVal()))
                                {
                                    // The second price gets the same bound as VK_Preis; a blank
                                    // value counts as 0 and passes.
                                    continue;
                                }

                                //调价编号
                                if(!IntFieldValidate( dr, "PriceRuleNr", dr["PriceRuleNr"].ToString(), 0, 10))
                                {                                    
                                    continue;
                                }
                                
                                //包装数量
                                if(!IntFieldValidate( dr, "stueck", dr["stueck"].ToString(), 0, 255))
                                {                                    
                                    continue;
                                }

                                //去皮率
                                if(!IntFieldValidate( dr, "Tara_Nr", dr["Tara_Nr"].ToString(), 0, 16))
                                {                                    
                                    continue;
                                }

                                //计件商品份数
                                if(!IntFieldValidate( dr, "ByCounts", dr["ByCounts"].ToString(), 0, 9999))
                                {                                    
                                    // ByCounts accepts 0..9999 inclusive, so 9999 passes and 10000
                                    // is skipped.
                                    continue;
                                }

                                //定额重量
                                if(!DoubleFieldValidate( dr, "Fest_Gew", dr["Fest_Gew"].ToString(), 0, 100000000000))
                                {                                    
                                    // Fest_Gew is parsed as a double with the current culture and
                                    // limited to 0..100000000000 inclusive.
                                    continue;
                                }

                                //标签编号
                                if(!IntFieldValidate( dr, "Label_Nr", dr["Label_Nr"].ToString(), 0, 99))
                                {                                    
                                    continue;
                                }

                                //标签编号2
                                if(!IntFieldValidate( dr, "Label_Nr2", dr["Label_Nr2"].ToString(), 0, 99))
                                {                                    
                                    continue;
                                }

                                //保质期
                                if(!IntFieldValidate( dr, "Halt_Dat_Offset", dr["Halt_Dat_Offset"].ToString(), 0, 999))
                                {                                    
                                    continue;
                                }

                                //有效期
                                if(!IntFieldValidate( dr, "Verk_Dat_Offset", dr["Verk_Dat_Offset"].ToString(), 0, 999))
                                {                                    
                                    continue;
                                }

                                //打印等级
                                if(!IntFieldValidate( dr, "PackOnPrintFlag", dr["PackOnPrintFlag"].ToString(), 0, 64))
                                {                                    
                                    continue;
                                }

                                //销售期
                                if(!IntFieldValidate( dr, "SellByPrintFlag", dr["SellByPrintFlag"].ToString(), 0, 64))
                                {                                    
                                    continue;
                                }

                                //最佳有效期
                                if(!IntFieldValidate( dr, "BestBeforeFlag", dr["BestBeforeFlag"].ToString(), 0, 64))
                                {                                    
                                    continue;
                                }

                                //变价商品
                                if(!IntFieldValidate( dr, "PriceOpenFlag", dr["PriceOpenFlag"].ToString(), 0, 1))
                                {                                    
                                    // Flag fields here accept only 0 or 1; a value of 2 skips the
                                    // row.
                                    continue;
                                }

                                //折扣商品
                                if(!IntFieldValidate( dr, "DiscountFlag", dr["DiscountFlag"].ToString(), 0, 1))
                                {                                    
                                    continue;
                                }

                                //文本编号
                                if(!IntFieldValidate( dr, "Extra_Text_Nr", dr["Extra_Text_Nr"].ToString(), 0, 999999999))
                                {                                    
                                    continue;
                                }

                                //部门号
                                if(!IntFieldValidate( dr, "DepartmentNO", dr["DepartmentNO"].ToString(), 0, 255))
                                {                                    
                                    continue;
                                }

                                //成份编号
                                if(!IntFieldValidate( dr, "NF_Nr", dr["NF_Nr"].ToString(), 0, 999999))
                                {                                    
                                    continue;
                                }

                                //保存处理编号
                                if(!IntFieldValidate( dr, "SafeHandlingID", dr["SafeHandlingID"].ToString(), 0, 2000))
                                {                                    
                                    continue;
                                }

                                //商品标志编号
                                if(!IntFieldValidate( dr, "StoreLogoID", dr["StoreLogoID"].ToString(), 0, 2000))
                                {                                    
                                    // After this last check the row is known to parse, so the
                                    // IntFieldValue and ByteFieldValue calls below do not throw
                                    // for the fields checked above.
                                    continue;
                                }                                                          
                                
                                #endregion                                                          

                                // Selects by the composite key plu_nr, group id and department.
                                // OleDb binds parameters by position, so the three Add calls must
                                // stay in the same order as the placeholders.
                                string strSQL = "Select * " +
                                                "from bpro_plu_data_rec1a " +
                                                "where plu_nr=@pluNr and iPluGrpCode=@fileId and DepartmentNO=@departmentNo";
                                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSQL, dbConnection);
                                dataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@pluNr", IntFieldValue(dr["plu_nr"].ToString())));
                                dataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@fileId", nPluGrpId));
                                dataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(dr["DepartmentNO"].ToString())));
                                // The command builder derives INSERT and UPDATE commands from this
                                // SELECT when Update runs, so it must be created on this adapter
                                // before Update is called.
                                OleDbCommandBuilder pluCommandBuilder = new OleDbCommandBuilder(dataAdapter);                                

                                // A new dataset per source row, so the PLU table holds only the
                                // rows that match this one key.
                                FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();

                                dataAdapter.Fill(fennoVelDataSet.Tables["PLU"]);
                                
                                // No existing record: a new row is built from a subset of the
                                // source fields, and fields that were validated but not assigned
                                // below are not written by this method.
                                if(fennoVelDataSet.Tables["PLU"].Rows.Count == 0)
                                {
                                    DataRow newRow = fennoVelDataSet.Tables["PLU"].NewRow();
                                    newRow["plu_nr"] = IntFieldValue(dr["plu_nr"].ToString());
                                    newRow["Art_Bez"] = dr["Art_Bez"].ToString();                                    
                                    newRow["VK_Preis"] = DoubleFieldValue(dr["VK_Preis"].ToString());
                                    // stueck was checked against 0..255, so byte.Parse here fits;
                                    // PackOnPrintFlag and SellByPrintFlag were checked against
                                    // 0..64.
                                    newRow["stueck"] = ByteFieldValue(dr["stueck"].ToString());
                                    newRow["Halt_Dat_Offset"] = IntFieldValue(dr["Halt_Dat_Offset"].ToString());
                                    newRow["DepartmentNO"] = IntFieldValue(dr["DepartmentNO"].ToString());
                                    newRow["PackOnPrintFlag"] = ByteFieldValue(dr["PackOnPrintFlag"].ToString());
                                    newRow["SellByPrintFlag"] = ByteFieldValue(dr["SellByPrintFlag"].ToString());
                                    // Ties the new record to the group resolved for this table,
                                    // the same id the SELECT filtered on.
                                    newRow["iPluGrpCode"] = nPluGrpId;
                                    fennoVelDataSet.Tables["PLU"].Rows.Add(newRow);
                                }
                                else
                                {
                                    // DelFlag is written only here, so it is checked only here.
                                    if(!IntFieldValidate( dr, "DelFlag", dr["DelFlag"].ToString(), 0, 255))
                                    {
                                        // An out-of-range DelFlag skips only this update; the
                                        // other field checks have already passed.
                                        continue;
                                    }
                                    // Only the first matching record is changed, and its key
                                    // columns plu_nr, iPluGrpCode and DepartmentNO are kept.
                                    DataRow updaterow = fennoVelDataSet.Tables["PLU"].Rows[0];
                                    updaterow["Art_Bez"] = dr["Art_Bez"].ToString();
                                    updaterow["VK_Preis"] = DoubleFieldValue(dr["VK_Preis"].ToString());
                                    updaterow["stueck"] = ByteFieldValue(dr["stueck"].ToString());
                                    updaterow["Halt_Dat_Offset"] = IntFieldValue(dr["Halt_Dat_Offset"].ToString());
                                    updaterow["DelFlag"] = ByteFieldValue(dr["DelFlag"].ToString());
                                }

                                try
                                {
                                    // Update sends an INSERT or an UPDATE depending on the row's
                                    // state, and AcceptChanges then marks the row unchanged.
                                    dataAdapter.Update(fennoVelDataSet.Tables["PLU"]);
                                    fennoVelDataSet.Tables["PLU"].AcceptChanges();
                                }
                                catch(System.Exception ex)
                                {                                                                        
                                    // A failed write logs every column of the source row and moves
                                    // on to the next row without failing the output.
                                    Utility.WriteLog("Write database error " + dr.Table.TableName + ", content:" + GetRowValues(dr) + ex.Message);
                                    continue;
                                }
                            }
                            break;
                        case "ET":                            
                            // Besides resolving the id, GetETFileId deletes every existing text
                            // row of the group, so only the rows written below remain in it.
                            nEtGrpId = GetETFileId(dbConnection, etFileName); //数据库文本组文件ID
                            if(nEtGrpId == 0)
                            {                                
                                if(dbConnection.State == ConnectionState.Open)
                                {
                                    dbConnection.Close();
                                    dbConnection.Dispose();
                                }
                                Utility.WriteLog("Output file get et file id error");
                                return false;
                            }

                            foreach(DataRow dr in dt.Rows)
                            {
                                #region 字段合法性验证

                                //文本编号    
                                string nr = dr["nr"].ToString();

                                //商店号
                                string departmentNO = dr["DepartmentNO"].ToString();
                                
                                //文本内容
                                string extraTxt = dr["extra_txt"].ToString();
                                // A row with empty extra_txt is skipped before any other check and
                                // without a log line.
                                if (extraTxt == "")
                                {
                                    continue;
                                }

                                if(!IntFieldValidate(dr, "nr", dr["nr"].ToString(), 0, 999999))
                                {                                    
                                    continue;
                                }

                                if(!IntFieldValidate(dr, "DepartmentNO", departmentNO, 0, 255))
                                {
                                    continue;
                                }

                                // MaxLength comes from the ET section of Config.ini in the
                                // executable's parent directory, default 500, and is reread for
                                // every row; a non-numeric value makes int.Parse throw into the
                                // outer catch and the whole output returns false.
                                int maxLength = int.Parse(Utility.ReadIniData("ET", "MaxLength","500", strExePath.Substring(0, strExePath.LastIndexOf('\\'))+@"\Config.ini"));
                                string etTxta = string.Empty;
                                string etTxtb = string.Empty;
                                string etTxtc = string.Empty;
                                string etTxtd = string.Empty;
                                etTxta = dr["part_a"].ToString();
                                etTxtb = dr["part_b"].ToString();
                                etTxtc = dr["part_c"].ToString();
                                etTxtd = dr["part_d"].ToString();
                                // The same value is passed as both the limit and the logged
                                // length; a 501-character text with a limit of 500 is logged by
                                // its nr and skipped.
                                if(!ETStringFieldValidate(dr, "extra_txt", extraTxt, maxLength, maxLength))
                                {                                    
                                    continue;
                                }

                                #endregion

                                // Same upsert pattern as PLU, keyed by text number, group id and
                                // department, with positional parameters in placeholder order.
                                string strSQL = "Select * " +
                                                "from bpro_extra_txt_rec " +
                                                "where nr=@nr and file_id=@fileId and DepartmentNO=@departmentNo";
                                OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSQL, dbConnection);
                                dataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@nr", IntFieldValue(nr)));
                                dataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@fileId", nEtGrpId));
                                dataAdapter.SelectCommand.Parameters.Add(new OleDbParameter("@departmentNo", IntFieldValue(departmentNO)));
                                // Must exist before Update so the adapter gets generated INSERT
                                // and UPDATE commands.
                                OleDbCommandBuilder etCommandBuilder = new OleDbCommandBuilder(dataAdapter);                                

                                FennoVelDataSet fennoVelDataSet = new FennoVelDataSet();
                                dataAdapter.Fill(fennoVelDataSet.Tables["ET"]);
                                
                                // No existing text: a new record carries the key, the text, its
                                // four parts and the four font numbers.
                                if (fennoVelDataSet.Tables["ET"].Rows.Count == 0)
                                   {                                        
                                       DataRow newRow = fennoVelDataSet.Tables["ET"].NewRow();
                                       newRow["nr"] = IntFieldValue(nr);
                                       newRow["extra_txt"] = extraTxt;
                                       newRow["DepartmentNO"] = departmentNO;
                                       newRow["part_a"] = etTxta;
                                       newRow["part_b"] = etTxtb;
                                       newRow["part_c"] = etTxtc;
                                       newRow["part_d"] = etTxtd;
                                       // The font values are not range-checked, and one that is
                                       // not an integer throws outside the inner try, ending the
                                       // whole output with false.
                                       newRow["font_a"] = IntFieldValue(dr["font_a"].ToString());
                                       newRow["font_b"] = IntFieldValue(dr["font_b"].ToString());
                                       newRow["font_c"] = IntFieldValue(dr["font_c"].ToString());
                                       newRow["font_d"] = IntFieldValue(dr["font_d"].ToString());                                       
                                       newRow["file_id"] = nEtGrpId.ToString();
                                       fennoVelDataSet.Tables["ET"].Rows.Add(newRow);
                                   }
                                   else
                                   {
                                       // Only the text, its parts and its fonts change; nr,
                                       // DepartmentNO and file_id are kept.
                                       DataRow updaterow = fennoVelDataSet.Tables["ET"].Rows[0];
                                       updaterow["extra_txt"] = extraTxt;
                                       updaterow["part_a"] = etTxta;
                                       updaterow["part_b"] = etTxtb;
                                       updaterow["part_c"] = etTxtc;
                                       updaterow["part_d"] = etTxtd;
                                       updaterow["font_a"] = IntFieldValue(dr["font_a"].ToString());
                                       updaterow["font_b"] = IntFieldValue(dr["font_b"].ToString());
                                       updaterow["font_c"] = IntFieldValue(dr["font_c"].ToString());
                                       updaterow["font_d"] = IntFieldValue(dr["font_d"].ToString());
                                   }
                                
                                try
                                {
                                    // A write failure is logged with all source columns; the loop
                                    // then reaches the next row on its own, because nothing
                                    // follows this try.
                                    dataAdapter.Update(fennoVelDataSet.Tables["ET"]);
                                    fennoVelDataSet.Tables["ET"].AcceptChanges();
                                }
                                catch(System.Exception ex)
                                {
                                    Utility.WriteLog("Write database error " + dr.Table.TableName+ ", content:" + GetRowValues(dr) + ex.Message);
                                }
                            }
                            break;
                        default:
                            // Inside the switch, continue moves on to the next table, which is how
                            // unknown table names are ignored.
                            continue;
                    }
                   
                }
                
            }
            catch(System.Exception ex)
            {
                // Any exception in the loops ends the output; rows written before it stay, since
                // the writes are not wrapped in a transaction.
                if(dbConnection.State == ConnectionState.Open)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();                    
                }
                Utility.WriteLog("Write database error, Exception :" + ex.Message);
                return false;
            }

            // Normal exit: the connection is closed and disposed before true is returned.
            if(dbConnection.State == ConnectionState.Open)
            {
                dbConnection.Close();
                dbConnection.Dispose();                
            }
            return true;
        }

        /// <summary>
        /// 获取数据库ET文件组ID
        /// </summary>
        /// <param name="etValue"></param>
        /// <returns></returns>
        private int GetETFileId(OleDbConnection dbConnection, string etFileName)
        {
            // Finds the ET group by name in t_et_grp. If it exists, its text rows are deleted and
            // its modify time is stamped; if not, it is inserted and read back by name to get the
            // id the database assigned. Exceptions are swallowed, so the result is whatever id was
            // set before the failure: 0 if the first read failed, or the found id if a later
            // statement failed.
            string strSQL;
            OleDbCommand cmd;
            OleDbDataReader reader;

            int etFileId = 0;

            try
            {
                strSQL = "Select * from t_et_grp where cEtGrpName = @etFilename";
                cmd = new OleDbCommand(strSQL, dbConnection);
                cmd.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                reader = cmd.ExecuteReader();
                // If several groups share the name, only the first row read is used.
                if(reader.HasRows)
                {                    
                    reader.Read();
                    
                    //文件存在
                    etFileId = System.Convert.ToInt32(reader["iEtGrpCode"]);
                    
                    reader.Close();
                    //清除文件内容
                    strSQL = "Delete * from bpro_extra_txt_rec where file_id = @fileId";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                    cmd.ExecuteNonQuery();

                    //更新文件信息
                    strSQL = "Update t_et_grp set dModifyTime = @modifyTime where iEtGrpCode=@fileId";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    // The timestamp is passed as a local-time string in yyyy-MM-dd HH:mm:ss
                    // format, not as a DateTime.
                    cmd.Parameters.Add(new OleDbParameter("@modifyTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.Parameters.Add(new OleDbParameter("@fileId", etFileId));
                    cmd.ExecuteNonQuery();
                }
                else
                {              
                    reader.Close();
                    //插入文件信息
                    strSQL = "Insert into t_et_grp(cEtGrpName,dCreateTime) values(@fileName,@createTime)";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@fileName", etFileName));
                    cmd.Parameters.Add(new OleDbParameter("@createTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.ExecuteNonQuery();

                    //重新获取配置文件id
                    strSQL = "Select * from t_et_grp where cEtGrpName = @etFilename";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@etFilename", etFileName));
                    reader = cmd.ExecuteReader();

                    // If the inserted group cannot be read back, 0 is returned and Output aborts.
                    if(!reader.HasRows)
                    {                        
                        reader.Close();
                        cmd.Dispose();
                        reader.Dispose();
                        return etFileId;
                    }
                    
                    reader.Read();
                    etFileId = System.Convert.ToInt32(reader["iEtGrpCode"]);                    

                    reader.Close();
                    cmd.Dispose();
                    reader.Dispose();
                }
            }
            catch(System.Exception)
            {
            }

            return etFileId;
        }

        /// <summary>
        /// 获取数据库PLU文件组ID
        /// </summary>
        /// <param name="pluFileName"></param>
        /// <returns></returns>
        private int GetPluFileId(OleDbConnection dbConnection, string pluFileName)
        {
            // Same lookup-or-create as GetETFileId, but on t_plu_grp and without deleting records,
            // so PLU rows of the group not in this import stay in place. Exceptions are swallowed
            // and the id set so far is returned.
            string strSQL;
            OleDbCommand cmd;            
            OleDbDataReader reader;

            int pluFileId = 0;

            try
            {
                strSQL = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                cmd = new OleDbCommand(strSQL, dbConnection);
                cmd.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                reader = cmd.ExecuteReader();

                if(reader.HasRows)
                {                    
                    reader.Read();
                    
                    //文件存在
                    pluFileId = System.Convert.ToInt32(reader["iPluGrpCode"]);
                    
                    reader.Close();
                    
                    //更新文件信息
                    strSQL = "Update t_plu_grp set dModifyTime = @modifyTime where iPluGrpCode=@fileId";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@modifyTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.Parameters.Add(new OleDbParameter("@fileId", pluFileId));
                    cmd.ExecuteNonQuery();
                }
                else
                {              
                    reader.Close();
                    //插入文件信息
                    strSQL = "Insert into t_plu_grp(cPluGrpName,dCreateTime) values(@fileName,@createTime)";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@fileName", pluFileName));
                    cmd.Parameters.Add(new OleDbParameter("@createTime", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                    cmd.ExecuteNonQuery();

                    //重新获取配置文件id
                    strSQL = "Select * from t_plu_grp where cPluGrpName = @pluFilename";
                    cmd = new OleDbCommand(strSQL, dbConnection);
                    cmd.Parameters.Add(new OleDbParameter("@pluFilename", pluFileName));
                    reader = cmd.ExecuteReader();

                    // Returns 0 when the reselect finds nothing, which Output treats as failure.
                    if(!reader.HasRows)
                    {                        
                        reader.Close();
                        cmd.Dispose();
                        reader.Dispose();
                        return pluFileId;
                    }
                    
                    reader.Read();
                    pluFileId = System.Convert.ToInt32(reader["iPluGrpCode"]);                    

                    reader.Close();
                    cmd.Dispose();
                    reader.Dispose();
                }
            }
            catch(System.Exception)
            {
            }
            return pluFileId;
        }

        /// <summary>
        /// 判断字符串是否可转换成整数
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool IsInteger(string s, out int result)
        {
            // Delegates to IntFieldValue, so a blank or whitespace-only string gives 0 and true,
            // while "1.5", "abc" or "3000000000" make int.Parse throw and give false with result
            // 0.
            try
            {
                result = IntFieldValue(s);
                return true;
            }
            catch
            {
                result = 0;
                return false;
            }
        }

        /// <summary>
        /// 判断字符串是否可转换成浮点数
        /// </summary>
        /// <param name="s"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private bool IsNumeric(string s, out double result)
        {
            // Delegates to DoubleFieldValue, which parses with the current culture; "1,5" is 15
            // where the comma is a group separator, and 1.5 where it is the decimal separator.
            try
            {
                result = DoubleFieldValue(s);
                return true;
            }
            catch(System.Exception)
            {
                result = 0;
                return false;
            }
        }

        /// <summary>
        /// 获取DataRow各字段的值
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private string GetRowValues(DataRow row)
        {
            // Joins every column value with a trailing comma, for log lines; a DBNull value shows
            // as empty, so a row of 1, "A" and null gives "1,A,,".
            string strValues = "";
            foreach(DataColumn dc in row.Table.Columns)
            {
                strValues = strValues + row[dc].ToString() + ",";
            }
            return strValues;
        }

        private string GetRowValues(DataRow row, string name)
        {
            // Returns a single column's value; the ET length check uses it to log only nr instead
            // of the whole row.
            return row[name].ToString();
        }

        /// <summary>
        /// 校验整型字段合法性
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        private bool IntFieldValidate(DataRow row, string fieldName, string fieldValue, int minValue, int maxValue)
        {
            // A blank value is treated as "0", so an empty field passes any range that starts at
            // 0, which every caller's does.
            if(fieldValue == string.Empty)
            {
                fieldValue = "0";
            }

            int result = 0;
            // Values that do not parse are logged with the whole row and rejected.
            if(!IsInteger(fieldValue, out result))
            {                
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row));
                return false;
            }
            
            // Both bounds are inclusive: with 0..99, 99 passes and 100 fails.
            if(result > maxValue || result < minValue)
            {                
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) +
                    " (" + minValue.ToString() + "<" + fieldName + "<" + maxValue.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验浮点型字段合法性
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        private bool DoubleFieldValidate(DataRow row, string fieldName, string fieldValue, double minValue, double maxValue)
        {
            // Same flow as IntFieldValidate but for doubles: blank counts as 0, unparsable or
            // out-of-range values are logged and rejected, and the bounds are inclusive.
            if(fieldValue == string.Empty)
            {
                fieldValue = "0";
            }
            double result = 0;
            if(!IsNumeric(fieldValue, out result))
            {                
                Utility.WriteLog("Write database error," + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row));
                return false;
            }
            if(result > maxValue || result < minValue)
            {                
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) +
                    " (" + minValue.ToString() + "<" + fieldName + "<" + maxValue.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 校验字符串字段合法性
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldName"></param>
        /// <param name="fieldValue"></param>
        /// <param name="fieldLength"></param>
        /// <returns></returns>
        private bool StringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength)
        {
            // The value comes from ToString, so the null guard only turns a null into an empty
            // string, which passes.
            if(fieldValue == null)
            {
                fieldValue = "";
            }
            // Length is counted in UTF-16 chars: with limit 40, a 40-character name passes and 41
            // fails.
            if(fieldValue.Length > fieldLength)
            {                
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row) +
                    " (" + fieldName + ": length>" + fieldLength.ToString() + ")");
                return false;
            }
            return true;
        }

        private bool ETStringFieldValidate(DataRow row, string fieldName, string fieldValue, int fieldLength,int LogLength)
        {
            if (fieldValue == null)
            {
                fieldValue = "";
            }
            // Same length rule as StringFieldValidate, but the log shows only the nr column and
            // reports LogLength as the limit.
            if (fieldValue.Length > fieldLength)
            {
                Utility.WriteLog("Write database error " + row.Table.TableName + ", field:" + fieldName + " , content:" + GetRowValues(row, "nr") +
                    " (" + fieldName + ": length>" + LogLength.ToString() + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 解析文本内容中的字体和文本
        /// </summary>
        /// <param name="etTxt"></param>
        /// <param name="eta"></param>
        /// <param name="etb"></param>
        /// <param name="etc"></param>
        /// <param name="etd"></param>
        /// <param name="fonta"></param>
        /// <param name="fontb"></param>
        /// <param name="fontc"></param>
        /// <param name="fontd"></param>
        private void ParseETText(string etTxt, out string eta, out string etb, out string etc, out string etd, out int fonta, out int fontb, out int fontc, out int fontd)
        {
            // Splits a text into up to four parts, each led by a "p font=N>" marker, after turning
            // each "<br>" into "\n\r". Outputs start empty and zero. For "<p font=3>Hi<p
            // font=12>Yo" the result is fonta 3, eta "Hi", fontb 12, etb "Yo".
            etTxt = etTxt.Replace("<br>", "\n\r");

            etd = etc = etb = eta = "";
            fontd = fontc = fontb = fonta = 0;

            try
            {
                // Group 1 is a font number from 0 to 99 without a leading zero; group 2 lazily
                // takes the text up to the next "<" or the end; the trailing "<" is consumed, so
                // the next match starts just after it.
                Regex regex = new Regex(@"p font\=(0|[1-9][0-9]{0,1})\>(.{0,}?)(\<|$)", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match match = regex.Match(etTxt);
                // Regex.Match returns an unsuccessful Match rather than null; its empty group 1
                // makes Convert.ToInt32 throw, and the catch leaves the remaining parts empty and
                // their fonts zero.
                if(match == null)
                {
                    return;
                }
                fonta = System.Convert.ToInt32(match.Groups[1].Value);
                eta = match.Groups[2].Value.TrimEnd('<');
                match = match.NextMatch();
                if(match == null)
                {
                    return;
                }
                fontb = System.Convert.ToInt32(match.Groups[1].Value);
                etb = match.Groups[2].Value.TrimEnd('<');
                match = match.NextMatch();
                if(match == null)
                {
                    return;
                }
                fontc = System.Convert.ToInt32(match.Groups[1].Value);
                etc = match.Groups[2].Value.TrimEnd('<');
                match = match.NextMatch();
                if(match == null)
                {
                    return;
                }
                fontd = System.Convert.ToInt32(match.Groups[1].Value);
                etd = match.Groups[2].Value.TrimEnd('<');
            }
            catch(System.Exception)
            {
            }
        }

        /// <summary>
        /// INT类型的值转换
        /// </summary>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        private int IntFieldValue(string fieldValue)
        {
            // A blank or whitespace-only value gives 0. Anything else goes to int.Parse with the
            // current culture, which throws FormatException or OverflowException; IsInteger turns
            // those into false.
            if(fieldValue.Trim() == "")
            {
                return 0;
            }
            else
            {
                return int.Parse(fieldValue);
            }
        }

        /// <summary>
        /// 浮点类型的值转换
        /// </summary>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        private double DoubleFieldValue(string fieldValue)
        {
            // A blank value gives 0; otherwise double.Parse with the current culture, which throws
            // on unparsable text.
            if(fieldValue.Trim() == "")
            {
                return 0;
            }
            else
            {
                return double.Parse(fieldValue);
            }
        }

        /// <summary>
        /// BYTE类型的值转换
        /// </summary>
        /// <param name="fieldValue"></param>
        /// <returns></returns>
        private byte ByteFieldValue(string fieldValue)
        {
            // A blank value gives 0; byte.Parse throws OverflowException for values outside
            // 0..255, such as "256" or "-1".
            if(fieldValue.Trim() == "")
            {
                return 0;
            }
            else
            {
                return byte.Parse(fieldValue);
            }
        }

        
        /// <summary>
        /// 获取最大单价值
        /// </summary>
        /// <returns></returns>
        private double GetMaxPriceVal()
        {
            // Exp(Log(10) * digits) computes 10 to the power of digits in floating point, floored
            // to a whole number; 9999999 divided by it gives the price limit, for example 99999.99
            // for 2 digits where the power evaluates to 100.
            return 9999999.0 / System.Math.Floor(System.Math.Exp(System.Math.Log(10) * GetDigits()));
        }


        /// <summary>
        /// 取得透明数字系数
        /// </summary>
        /// <returns></returns>
        private double GetDecimalNumber()
        {
            // Returns the same power of ten, for example 100 for 2 digits and 1 for 0 digits.
            return System.Math.Floor(System.Math.Exp(System.Math.Log(10) * GetDigits()));
        }


        /// <summary>
        /// 获取小数位数，跨币种需根据本地化配置进行读取
        /// </summary>
        /// <returns></returns>
        private int GetDigits()
        {
            // Reads Digits from the Digits section of Config.ini in the executable's parent
            // directory, with the current culture's currency decimal digits as the default, such
            // as 2 for en-US.
            string strExePath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location).Replace('/', '\\');
            int defaultDigits = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
            int digits = 0;

            string digitsFromConfig = Utility.ReadIniData("Digits", "Digits", System.Convert.ToString(defaultDigits), strExePath.Substring(0, strExePath.LastIndexOf('\\'))+@"\Config.ini");
            // An empty config value falls back to the culture default; a non-numeric value makes
            // int.Parse throw to the caller.
            if (string.IsNullOrEmpty(digitsFromConfig))
                digits = defaultDigits;
            else
                digits = int.Parse(digitsFromConfig);

            // GetMaxPriceVal calls this each time, so each PLU row's two price checks read the INI
            // again.
            return digits;
        }

        #endregion
    }
}
