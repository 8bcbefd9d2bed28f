using System;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using System.IO;
using BrasaLor;

namespace MTParseFile{
    public class ParseCSVFile : AbstractParseFile{
        string _code = "";
        // Lines taken and lines refused by the last ParseFile(object), for the parsed info.
        long repeatTimes = 0;
        long parsePosition = 0;
        public ParseCSVFile(string code)
            :base(code)
        {
            _code = code;
        }
        public override DataSet ParseFile(MTAutoImportManager.MTAutoImportParsedInfo parsedInfo)
        {
            parsedInfo.RepeatTimes = 0;
            DataSet ds = ParseFile("");
            parsedInfo.SucceedLines = repeatTimes;
            parsedInfo.FailedLines = parsePosition;
            return ds;
        }

        public override DataSet ParseFile(object args)
        {
            repeatTimes = 0;
            parsePosition = 0;
            string fileName = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location) + "\\Import.csv";
            DataSet ds = GetDataFromTxt(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Import.csv");
            try
            {
                DataSet tmpds = new DataSet();
                DataTable tmpdt = new DataTable("PLU");
                tmpdt.Columns.Add("DelFlag");
                tmpdt.Columns.Add("DepartmentNO");
                tmpdt.Columns.Add("plu_nr");
                tmpdt.Columns.Add("Art_Bez");
                tmpdt.Columns.Add("EAN_Nr");
                tmpdt.Columns.Add("stueck");
                tmpdt.Columns.Add("Halt_Dat_Offset");
                tmpdt.Columns.Add("VK_Preis");
                tmpdt.Columns.Add("Art_Bez2");
                tmpdt.Columns.Add("Extra_Text_Nr");
                tmpds.Tables.Add(tmpdt);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string Opflag = dr[0].ToString().Trim();
                    string DepartmentNO = dr[2].ToString().Trim();
                    string plu_nr = dr[4].ToString().Trim();
                    string Art_Bez = dr[5].ToString().Trim();
                    string EAN_Nr = dr[6].ToString().Trim();
                    string stueck = dr[7].ToString().Trim();
                    string Halt_Dat_Offset = dr[8].ToString().Trim();
                    string VK_Preis = dr[9].ToString().Trim();
                    string Art_Bez2 = dr[11].ToString().Trim();
                    if (Opflag == "A" || Opflag == "D")
                    {
                        DataRow[] rows = tmpdt.Select("plu_nr='" + plu_nr.Replace("'", "''") + "' and DepartmentNO='" + DepartmentNO.Replace("'", "''") + "'");
                        if (rows.Length <= 0)
                        {
                            DataRow newRow = tmpdt.NewRow();
                            newRow["DelFlag"] = Opflag == "D" ? 1:0;
                            newRow["DepartmentNO"] = DepartmentNO;
                            newRow["plu_nr"] = plu_nr;
                            newRow["Art_Bez"] = Art_Bez;
                            newRow["EAN_Nr"] = EAN_Nr;
                            newRow["stueck"] = stueck == "0" ? 1 : 0;
                            newRow["Halt_Dat_Offset"] = Halt_Dat_Offset;
                            newRow["VK_Preis"] = VK_Preis;
                            newRow["Art_Bez2"] = Art_Bez2;
                            newRow["Extra_Text_Nr"] = 0;
                            tmpdt.Rows.Add(newRow);
                            tmpdt.AcceptChanges();
                        }
                        repeatTimes++;
                    }
                    else
                    {
                        parsePosition++;
                    }
                }
                this.ParsedFile(repeatTimes, parsePosition);
                Utility.WriteLog("Parse file OK : success " + repeatTimes.ToString() + " error " + parsePosition.ToString());
                return tmpds;
            }
            catch (Exception error)
            {
                Utility.WriteLog("Parse file error : line " + Convert.ToString(repeatTimes + parsePosition) + " error info :" + error.Message);
                this.ParseError(-1);
                return null;
            }
        }

        public DataSet GetDataFromTxt(string filePath, string fileName)
        {
            try
            {
                DataSet txtds = new DataSet();
                string strSqlConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";Extended Properties='text;HDR=No;FMT=Delimited'";
                string strsql = "select * from [" + fileName + "]";
                OleDbConnection myCon = new OleDbConnection(strSqlConnection);
                myCon.Open();
                OleDbDataAdapter myConad = new OleDbDataAdapter(strsql, myCon);
                myConad.Fill(txtds);
                myCon.Close();
                myConad.Dispose();
                myCon.Dispose();
                return txtds;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
