/*
 * Reads a headerless delimited file named Import.csv from the entry assembly's folder through the
 * Jet OLE DB text driver and builds a single "PLU" table from its rows. The parsed-info overload
 * resets the repeat count, calls the object overload and then copies the succeeded and failed line
 * counts out of the fields that the object overload fills. Rows whose first column is "A" or "D"
 * count as succeeded, and all other rows count as failed. If parsing throws, the error is logged,
 * ParseError(-1) is called and null is returned.
 */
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
        long succeededLines = 0;
        long failedLines = 0;
        public ParseCSVFile(string code)
            :base(code)
        {
            _code = code;
        }
        public override DataSet ParseFile(MTAutoImportManager.MTAutoImportParsedInfo parsedInfo)
        {
            parsedInfo.RepeatTimes = 0;
            // The argument is not read by the object overload, so an empty string is passed.
            DataSet parsedData = ParseFile("");
            parsedInfo.SucceedLines = succeededLines;
            parsedInfo.FailedLines = failedLines;
            return parsedData;
        }

        public override DataSet ParseFile(object args)
        {
            // The counters are reset here so that they describe only this call and do not build up
            // across parses.
            succeededLines = 0;
            failedLines = 0;
            // If reading fails, GetDataFromTxt returns null and the Tables[0] access below throws,
            // so control ends up in the catch block.
            DataSet fileData = GetDataFromTxt(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), "Import.csv");
            try
            {
                DataSet parsedData = new DataSet();
                DataTable pluTable = new DataTable("PLU");
                pluTable.Columns.Add("DelFlag");
                pluTable.Columns.Add("DepartmentNO");
                pluTable.Columns.Add("plu_nr");
                pluTable.Columns.Add("Art_Bez");
                pluTable.Columns.Add("EAN_Nr");
                pluTable.Columns.Add("stueck");
                pluTable.Columns.Add("Halt_Dat_Offset");
                pluTable.Columns.Add("VK_Preis");
                pluTable.Columns.Add("Art_Bez2");
                pluTable.Columns.Add("Extra_Text_Nr");
                parsedData.Tables.Add(pluTable);
                // Columns are read by position because the file has no header row: 0 is the
                // operation flag, 2 the department, 4 to 9 the item fields and 11 the second
                // description.
                foreach (DataRow dr in fileData.Tables[0].Rows)
                {
                    string opFlag = dr[0].ToString().Trim();
                    string departmentNo = dr[2].ToString().Trim();
                    string pluNr = dr[4].ToString().Trim();
                    string artBez = dr[5].ToString().Trim();
                    string eanNr = dr[6].ToString().Trim();
                    string stueck = dr[7].ToString().Trim();
                    string haltDatOffset = dr[8].ToString().Trim();
                    string vkPreis = dr[9].ToString().Trim();
                    string artBez2 = dr[11].ToString().Trim();
                    if (opFlag == "A" || opFlag == "D")
                    {
                        // Single quotes are doubled so that an apostrophe in a value cannot break
                        // the filter expression. The lookup uses the pair of PLU number and
                        // department.
                        DataRow[] rows = pluTable.Select("plu_nr='" + pluNr.Replace("'", "''") + "' and DepartmentNO='" + departmentNo.Replace("'", "''") + "'");
                        // Only the first row for a given PLU and department is kept. Later
                        // duplicates are skipped but still counted as succeeded.
                        if (rows.Length <= 0)
                        {
                            DataRow newRow = pluTable.NewRow();
                            // "D" gives DelFlag 1 and "A" gives 0.
                            newRow["DelFlag"] = opFlag == "D" ? 1:0;
                            newRow["DepartmentNO"] = departmentNo;
                            newRow["plu_nr"] = pluNr;
                            newRow["Art_Bez"] = artBez;
                            newRow["EAN_Nr"] = eanNr;
                            // Inverted mapping: "0" becomes 1 and any other value, such as "5",
                            // becomes 0.
                            newRow["stueck"] = stueck == "0" ? 1 : 0;
                            newRow["Halt_Dat_Offset"] = haltDatOffset;
                            newRow["VK_Preis"] = vkPreis;
                            newRow["Art_Bez2"] = artBez2;
                            newRow["Extra_Text_Nr"] = 0;
                            pluTable.Rows.Add(newRow);
                            pluTable.AcceptChanges();
                        }
                        succeededLines++;
                    }
                    else
                    {
                        failedLines++;
                    }
                }
                this.ParsedFile(succeededLines, failedLines);
                Utility.WriteLog("Parse file OK : success " + succeededLines.ToString() + " error " + failedLines.ToString());
                return parsedData;
            }
            catch (Exception error)
            {
                // The reported line is the number of rows counted before the failure. A throw on
                // the fifth row after four counted rows reports 4.
                Utility.WriteLog("Parse file error : line " + Convert.ToString(succeededLines + failedLines) + " error info :" + error.Message);
                this.ParseError(-1);
                return null;
            }
        }

        public DataSet GetDataFromTxt(string folderPath, string fileName)
        {
            try
            {
                DataSet fileData = new DataSet();
                // HDR=No makes the first line data. Data Source is the folder, and the query below
                // names the file as the table.
                string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + folderPath + ";Extended Properties='text;HDR=No;FMT=Delimited'";
                string query = "select * from [" + fileName + "]";
                OleDbConnection connection = new OleDbConnection(connectionString);
                connection.Open();
                OleDbDataAdapter adapter = new OleDbDataAdapter(query, connection);
                adapter.Fill(fileData);
                connection.Close();
                adapter.Dispose();
                connection.Dispose();
                return fileData;
            }
            catch (Exception)
            {
                // Any failure in opening or reading the file is swallowed here and shows up only
                // as a null result.
                return null;
            }
        }
    }
}
