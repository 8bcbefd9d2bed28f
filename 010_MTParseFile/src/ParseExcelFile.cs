/*
 * Reads a spreadsheet file named Import.csv from the entry assembly's directory through the Jet
 * OLE DB provider and sorts its rows into two tables, "PLU" and "ET", inside one DataSet.
 * ParseFile(MTAutoImportParsedInfo) wraps ParseFile(object), which calls GetDataFromExcel to load
 * the first sheet, then reads each row's cells by position and routes the row by the flag in its
 * first cell. GetDataFromExcel first calls CheckAndModifyReg to set the Jet Excel TypeGuessRows
 * registry value. The row counters are instance fields that are reset on each parse, so concurrent
 * parses on one instance would share them.
 */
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
         private long succeededRows = 0;
         private int failedRows = 0;
        public ParseExcelFile(string code)
            : base(code)
        {
            _code = code;

        }  
        
          /// <summary>
          /// The counts are copied from the fields the inner ParseFile sets; on a parse error the
          /// result is null and the counts are those reached before the failing row.
          /// </summary>
          public override DataSet ParseFile(MTAutoImportParsedInfo parsedInfo)
        {
            parsedInfo.RepeatTimes = 0;
            // The argument is ignored, because the inner overload always reads the same fixed
            // path.
            DataSet parsedData = ParseFile("");
            parsedInfo.SucceedLines = succeededRows;
            parsedInfo.FailedLines = failedRows;
            return parsedData;
        }

        public override DataSet ParseFile(object args)
        {
            // Both counters are reset first, so a GetDataFromExcel failure leaves both at zero.
            succeededRows = 0;
            failedRows = 0;
            // The file is always Import.csv in the entry assembly's directory, whatever args
            // holds.
            string path = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Import.csv";
            // GetDataFromExcel logs its error and returns null on any failure, so sheetData.Tables then
            // throws inside the try and is reported as a parse error.
            DataSet sheetData = GetDataFromExcel(path);

            CultureInfo savedCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                DataSet parsedData = new DataSet();
                DataTable pluTable = new DataTable("PLU");
                DataTable etTable = new DataTable("ET");
                //add columns to PLU
                pluTable.Columns.Add("DelFlag");
                pluTable.Columns.Add("DepartmentNO");
                pluTable.Columns.Add("plu_nr");
                pluTable.Columns.Add("EAN_Nr");
                pluTable.Columns.Add("Art_Bez2");
                pluTable.Columns.Add("stueck");
                pluTable.Columns.Add("VK_Preis");
                pluTable.Columns.Add("Halt_Dat_Offset");
                pluTable.Columns.Add("Extra_Text_Nr");

                //add columns to ET
                etTable.Columns.Add("nr");
                etTable.Columns.Add("Extra_Text_Nr");
                etTable.Columns.Add("extra_text");
                etTable.Columns.Add("DepartmentNO");

                parsedData.Tables.Add(pluTable);
                parsedData.Tables.Add(etTable);
                string delFlag = "", 
                pluNum = "", departmentNo = "", ean = "", artbez = "", unit = "", price = "", offset = "";
               
                foreach (DataRow dr in sheetData.Tables[0].Rows)
                {
                    // Cells are read by position (0, 1, 2, 3, 4, 6, 11 and 12). A sheet with fewer
                    // than 13 columns throws here, and the catch below turns that into a null
                    // result.
                    delFlag = dr[0].ToString().Trim();
                    ean = dr[1].ToString().Trim();
                    if (string.IsNullOrEmpty(ean))
                    {
                        ean = "0000000";
                    }
                    // Only the first seven characters are kept, so "4006381333931" becomes
                    // "4006381" and "123" stays as it is.
                    ean = ean.Length > 7 ? ean.Substring(0, 7) : ean;
                    departmentNo = dr[2].ToString().Trim();
                    pluNum = dr[3].ToString().Trim();
                    artbez = dr[4].ToString().Trim();
                    unit = dr[6].ToString().Trim();
                    price = dr[11].ToString().Trim();
                    offset = dr[12].ToString().Trim();

                    // Rows with any flag other than 0, 1 or 8, including the header row if
                    // present, are skipped and counted as refused.
                    if (delFlag == "0" || delFlag == "1")
                    {
                        // Quotes are doubled so a value such as O'Neil stays a valid filter
                        // literal. If a (plu_nr, DepartmentNO) pair repeats, only the first row is
                        // stored, but later repeats are still counted as succeeded.
                        DataRow[] matches = pluTable.Select("plu_nr='" + pluNum.Replace("'", "''") + "' and DepartmentNO='" + departmentNo.Replace("'", "''") + "'");
                        if (matches.Length <= 0)
                        {
                            DataRow row = pluTable.NewRow();
                            row["plu_nr"] = pluNum;
                            row["DepartmentNO"] = departmentNo;
                            row["DelFlag"] = delFlag;
                            row["EAN_Nr"] = ean;
                            row["Art_Bez2"] = artbez;
                            row["stueck"] = unit;
                            row["VK_Preis"] = price;
                            row["Halt_Dat_Offset"] = offset;
                            // Extra_Text_Nr is set to the PLU number, so this row shares that
                            // value with any ET row built from flag 8 rows carrying the same
                            // number.
                            row["Extra_Text_Nr"] = pluNum;
                            pluTable.Rows.Add(row);
                            pluTable.AcceptChanges();
                        }
                    }
                    else if (delFlag == "8")
                    {
                        // Flag 8 rows with the same nr and department are merged into one ET row
                        // in sheet order.
                        DataRow[] matches = etTable.Select("nr='" + pluNum.Replace("'", "''") + "' and DepartmentNO='" + departmentNo.Replace("'", "''") + "'");
                        if (matches.Length > 0)
                        {
                            DataRow row = matches[0];
                            // For example, texts "A" and then "B" give "A\r\nB".
                            row["extra_text"] = row["extra_text"] + "\r\n" + artbez;
                        }
                        else
                        {
                            DataRow row = etTable.NewRow();
                            row["nr"] = pluNum;
                            row["Extra_Text_Nr"] = pluNum;
                            row["DepartmentNO"] = departmentNo;
                            row["extra_text"] = artbez;
                            etTable.Rows.Add(row);
                        }
                        etTable.AcceptChanges();
                    }
                    else
                    {
                        failedRows++;
                        continue;
                    }
                    // Stored rows, merged text rows and skipped duplicates all count as succeeded.
                    succeededRows++;
                }

                ParsedFile(succeededRows, failedRows);
                Utility.WriteLog("Parse file OK : success " + succeededRows.ToString() + " error " + failedRows.ToString());
                return parsedData;
            }
            catch (Exception e)
            {
                // The reported line is the count of rows handled before the failure, which is the
                // zero-based index of the failing row.
                Utility.WriteLog("Parse file error : line "
                    + Convert.ToString(succeededRows + failedRows) + " error info :" + e.Message);
                ParseError(-1);
                return null;
            }
            finally
            {
                // The culture saved before parsing is put back whether the parse succeeded or
                // threw.
                Thread.CurrentThread.CurrentCulture = savedCulture;

                GC.Collect();
            }
        }
        public DataSet GetDataFromExcel(string filePath)
        {
            OleDbConnection connection = null;
            try{
                CheckAndModifyReg();
                // HDR=False makes the first sheet row an ordinary data row, and IMEX=1 has the
                // driver read mixed-type columns as text.
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath
                + ";Extended Properties='Excel 8.0;HDR=False;IMEX=1'";
                connection = new OleDbConnection(connectionString);
                connection.Open();
                DataTable sheets = connection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);//得到sheet名称
                // Only the first table the schema lists is read.
                string query = "SELECT * FROM  [" + sheets.Rows[0]["TABLE_NAME"].ToString() + "]";

                OleDbDataAdapter adapter = new OleDbDataAdapter(query, connection);

                DataSet sheetData = new DataSet();

                // The table is always named "Sheet1", whatever the real sheet is called; ParseFile
                // reads it as Tables[0].
                adapter.Fill(sheetData, "Sheet1");

                connection.Close();

                return sheetData;
            }
            catch (Exception e)
            {
                Utility.WriteLog("Parse file error : " + e.Message);
                // Any failure, such as a missing file or an empty schema, is logged and gives null
                // instead of an exception.
                return null;
            }
            finally
            {
                // Disposing in finally also releases the connection when an exception stops the
                // code before Close.
                if (connection != null)
                    connection.Dispose();
            }
        }

        //check the TypeGuessRows of the regedit
        public void CheckAndModifyReg()
        {
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey
                 ("Software\\Microsoft\\Jet\\4.0\\Engines\\Excel");
 
                 // If the key or the value is missing, this line throws and the catch below
                 // ignores it. Any failure, including lacking write rights to LocalMachine, is
                 // skipped silently, and reading the file goes on.
                 if (!key.GetValue("TypeGuessRows").Equals(0))//if the value is different from what we want then modify it
                 {
                     Microsoft.Win32.RegistryKey writableKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey
                       ("Software\\Microsoft\\Jet\\4.0\\Engines\\Excel", true);//we have to enable the write
                     // The value 0 is written as a DWord, so the Equals(0) check above passes on
                     // later calls and no further write is attempted.
                     writableKey.SetValue("TypeGuessRows", 0, Microsoft.Win32.RegistryValueKind.DWord);

                 }
            }
            catch
            {

            }
               
         
        }       
       
    }
}
