using System;
using System.Linq;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Globalization;
using System.Data.OleDb;
using System.Windows.Forms;

using MTAutoImportManager;
using BrasaLor;

namespace MTParseFile
{
    public class ParseExcelFile: AbstractParseFile
    {
         private string _code;
         // Rows taken and rows refused by the last ParseFile(object), for the parsed info.
         private long line = 0;
         private int count = 0;
        public ParseExcelFile(string code)
            : base(code)
        {
            _code = code;

        }  
        
          public override DataSet ParseFile(MTAutoImportParsedInfo parsedInfo)
        {
            // Parsing never repeats, so the import runs once per call.
            parsedInfo.RepeatTimes = 0;
            DataSet ds = ParseFile("");
            parsedInfo.SucceedLines = line;
            parsedInfo.FailedLines = count;
            return ds;
        }

        public override DataSet ParseFile(object args)
        {
            line = 0;
            count = 0;
            // Despite the .csv name, the file is opened through the Jet Excel 8.0 provider, so it
            // must be in a format that provider accepts.
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Import.csv";
            // GetDataFromExcel logs its error and returns null on any failure, so ds.Tables then
            // throws inside the try and is reported as a parse error.
            DataSet ds = GetDataFromExcel(
                path);

            CultureInfo savedCI = Thread.CurrentThread.CurrentCulture;

            try
            {
                DataSet _ds = new DataSet();
                DataTable _dtPLU = new DataTable("PLU");
                DataTable _dtET = new DataTable("ET");
                //add columns to PLU
                _dtPLU.Columns.Add("DelFlag");
                _dtPLU.Columns.Add("DepartmentNO");
                _dtPLU.Columns.Add("plu_nr");
                _dtPLU.Columns.Add("EAN_Nr");
                _dtPLU.Columns.Add("Art_Bez2");
                _dtPLU.Columns.Add("stueck");
                _dtPLU.Columns.Add("VK_Preis");
                _dtPLU.Columns.Add("Halt_Dat_Offset");
                _dtPLU.Columns.Add("Extra_Text_Nr");

                //add columns to ET
                _dtET.Columns.Add("nr");
                _dtET.Columns.Add("Extra_Text_Nr");
                _dtET.Columns.Add("extra_text");
                _dtET.Columns.Add("DepartmentNO");

                _ds.Tables.Add(_dtPLU);
                _ds.Tables.Add(_dtET);
                string DelFlag = "", 
                pluNum = "", deptno = "", ean = "", artbez = "", unit = "", price = "", offset = "";
               
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Columns are read by position, not header, because the sheet is opened with
                    // HDR=False; column 11 must exist or the row indexer throws and the whole
                    // parse returns null.
                    DelFlag = dr[0].ToString().Trim();
                    ean = dr[1].ToString().Trim();
                    if (string.IsNullOrEmpty(ean))
                    {
                        ean = "0000000";
                    }
                    // The barcode is cut to at most seven characters, and an empty cell becomes
                    // seven zeros, so "12345678901" is stored as "1234567".
                    ean = ean.Length > 7 ? ean.Substring(0, 7) : ean;
                    deptno = dr[2].ToString().Trim();
                    pluNum = dr[3].ToString().Trim();
                    artbez = dr[4].ToString().Trim();
                    unit = dr[6].ToString().Trim();
                    price = dr[11].ToString().Trim();
                    offset = dr[12].ToString().Trim();

                    // Rows with any flag other than 0, 1 or 8, including the header row if
                    // present, are skipped and counted as refused.
                    if (DelFlag == "0" || DelFlag == "1")
                    {
                        // A product is added only once per number and department pair; later rows
                        // with the same pair are dropped, so the first row wins. Quotes are
                        // doubled so a value cannot end the filter literal early.
                        DataRow[] _drs = _dtPLU.Select("plu_nr='" + pluNum.Replace("'", "''") + "' and DepartmentNO='" + deptno.Replace("'", "''") + "'");
                        if (_drs.Length <= 0)
                        {
                            DataRow _dr = _dtPLU.NewRow();
                            _dr["plu_nr"] = pluNum;
                            _dr["DepartmentNO"] = deptno;
                            _dr["DelFlag"] = DelFlag;
                            _dr["EAN_Nr"] = ean;
                            _dr["Art_Bez2"] = artbez;
                            _dr["stueck"] = unit;
                            _dr["VK_Preis"] = price;
                            _dr["Halt_Dat_Offset"] = offset;
                            _dr["Extra_Text_Nr"] = pluNum;
                            _dtPLU.Rows.Add(_dr);
                            _dtPLU.AcceptChanges();
                        }
                    }
                    else if (DelFlag == "8")
                    {
                        // Rows flagged 8 with the same number and department are merged into one
                        // record, each new name appended on its own line in sheet order.
                        DataRow[] _drs = _dtET.Select("nr='" + pluNum.Replace("'", "''") + "' and DepartmentNO='" + deptno.Replace("'", "''") + "'");
                        if (_drs.Length > 0)
                        {
                            DataRow _dr = _drs[0];
                            _dr["extra_text"] = _dr["extra_text"] + "\r\n" + artbez;
                        }
                        else
                        {
                            DataRow _dr = _dtET.NewRow();
                            _dr["nr"] = pluNum;
                            _dr["Extra_Text_Nr"] = pluNum;
                            _dr["DepartmentNO"] = deptno;
                            _dr["extra_text"] = artbez;
                            _dtET.Rows.Add(_dr);
                        }
                        _dtET.AcceptChanges();
                    }
                    else
                    {
                        count++;
                        continue;
                    }
                    line++;
                }

                ParsedFile(line, count);
                Utility.WriteLog("Parse file OK : success " + line.ToString() + " error " + count.ToString());
                return _ds;
            }
            catch (Exception e)
            {
                Utility.WriteLog("Parse file error : line "
                    + Convert.ToString(line + count) + " error info :" + e.Message);
                ParseError(-1);
                return null;
            }
            finally
            {
                // The culture is restored here even though nothing above changes it, so any later
                // culture change stays scoped to this call.
                Thread.CurrentThread.CurrentCulture = savedCI;

                GC.Collect();
            }
        }
        public DataSet GetDataFromExcel(string filePath)
        {
            OleDbConnection myConn = null;
            try{
                CheckAndModifyReg();
                string strCon = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath
                + ";Extended Properties='Excel 8.0;HDR=False;IMEX=1'";
                myConn = new OleDbConnection(strCon);
                myConn.Open();
                DataTable sheetsName = new DataTable();
                sheetsName = myConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);//得到sheet名称
                // Only the first table the schema query returns is read; other sheets are ignored.
                string strCom = "SELECT * FROM  [" + sheetsName.Rows[0]["TABLE_NAME"].ToString() + "]";

                OleDbDataAdapter myAdapter = new OleDbDataAdapter(strCom, myConn);

                DataSet ds = new DataSet();

                myAdapter.Fill(ds, "Sheet1");

                myConn.Close();

                return ds;
            }
            catch (Exception e)
            {
                Utility.WriteLog("Parse file error : " + e.Message);
                return null;
            }
            finally
            {
                if (myConn != null)
                    myConn.Dispose();
            }
        }

        //check the TypeGuessRows of the regedit
        public void CheckAndModifyReg()
        {
            try
            {
                Microsoft.Win32.RegistryKey Key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey
                 ("Software\\Microsoft\\Jet\\4.0\\Engines\\Excel");
 
                 // If the key or value is missing this throws, and the catch leaves the registry
                 // unchanged; writing needs rights to the local machine hive.
                 if (!Key.GetValue("TypeGuessRows").Equals(0))//if the value is different from what we want then modify it
                 {
                     Microsoft.Win32.RegistryKey Key1 = Microsoft.Win32.Registry.LocalMachine.OpenSubKey
                       ("Software\\Microsoft\\Jet\\4.0\\Engines\\Excel", true);//we have to enable the write
                     Key1.SetValue("TypeGuessRows", 0, Microsoft.Win32.RegistryValueKind.DWord);

                 }
            }
            catch
            {

            }
               
         
        }       
       
    }
}
