using System;
using System.Data;
using System.IO;
using System.Reflection;
using MTAutoImportManager;
using BrasaLor;

namespace MTParseFile
{
    // Parse CSV local file
    public class ParseCSVFile : AbstractParseFile
    {
        private string _code;

        // constructor
        public ParseCSVFile(string code)
            : base(code)
        {
            _code = code;
        }

        // implement base class abstract method, parse import file.
        public override DataSet ParseFile(MTAutoImportParsedInfo parsedInfo)
        {
            long succeedLines = parsedInfo.SucceedLines;
            long errorLines = parsedInfo.FailedLines;

            // compute strarting line and end line
            long startLine = (parsedInfo.RepeatTimes - 1) * MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce + 1;
            long endLine = startLine + MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce - 1;

            try
            {
                // get file full path
                string sFilePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\Import.csv";
                string sLine = "";

                // create reader, open file 
                using (StreamReader sr = new StreamReader(sFilePath, Utility.GetType(sFilePath)))
                {
                    int lineIndex = 0;

                    // create database
                    DataSet dataSet = new DataSet();
                    DataTable dt_Head = new DataTable("PLU");
                    dt_Head.Columns.Add("DelFlag");
                    dt_Head.Columns.Add("plu_nr");
                    dt_Head.Columns.Add("EAN_Nr");
                    dt_Head.Columns.Add("VK_Preis");
                    dt_Head.Columns.Add("Art_Bez");
                    dt_Head.Columns.Add("stueck");
                    dt_Head.Columns.Add("Halt_Dat_Offset");
                    dt_Head.Columns.Add("DepartmentNO");
                    dataSet.Tables.Add(dt_Head);

                    // while file do not get end
                    while (!sr.EndOfStream)
                    {
                        lineIndex++;
                        // Lines before the window are read and discarded, so every pass rereads
                        // the file from the start.
                        if (lineIndex < startLine)
                        {
                            sr.ReadLine();
                            continue;
                        }

                        if (lineIndex > endLine)
                        {
                            break;
                        }

                        // get one line
                        sLine = sr.ReadLine();
                        // Blank lines and lines with an unknown command type count as neither
                        // success nor error.
                        if (!String.IsNullOrEmpty(sLine))
                        {
                            string[] words = sLine.Split(new string[] { MTAutoImportSetting.Setting.Config.Seperator }, StringSplitOptions.None);
                            //parse each field
                            if (words.Length > 0)
                            {
                                // Fixed field positions: 0 command type, 1 barcode, 3 price, 4
                                // description, 6 weighed flag, 7 shelf-life offset. A line of a
                                // command type with fewer than eight fields or an offset that is not
                                // a number is counted as an error and skipped; any other line, a
                                // header line among them, is skipped uncounted.
                                string type = words[0].Trim();    //Commandtype          
                                bool knownCommand = (String.Compare(type, "A", true) == 0) || (String.Compare(type, "D", true) == 0) || (String.Compare(type, "C", true) == 0);
                                int offset = 0;
                                if (words.Length < 8 || !int.TryParse(words[7].Trim(), out offset))
                                {
                                    if (knownCommand)
                                        errorLines++;
                                    continue;
                                }
                                string eanNr = words[1].Trim();
                                string vkPreis = words[3].Trim();            //Price 
                                string artBez = words[4].Trim();        //Item description
                                string stueck = words[6].Trim();          //Catch weight Item ==Y
                                // The number drops leading zeros and signs, so "007" is stored as "7".
                                string haltDatOffset = offset.ToString();
                                string departmentNO = "0";
             
                                if (knownCommand)
                                {
                                    int pluNumber;
                                    if (eanNr.Length != 13 || !int.TryParse(eanNr.Substring(2, 4), out pluNumber))
                                    {
                                        // A barcode that is not 13 characters long, or without a
                                        // number after its prefix, is counted as an error and the
                                        // line is skipped.
                                        errorLines++;
                                        continue;
                                    }

                                    // The item number is the four digits after the two-digit
                                    // prefix of the 13-digit barcode, with leading zeros dropped:
                                    // "2100420000007" gives "42".
                                    string pluNr = pluNumber.ToString();
                                    //Check item exists or not in temp dataset

                                    DataRow[] dr = dt_Head.Select("plu_nr='" + pluNr + "' and DepartmentNO='" + departmentNO + "'");
                                    //no duplicate data
                                    if (dr.Length == 0)
                                    {

                                        DataRow dr_Head = dt_Head.NewRow();
                                        // "D" sets the delete flag in either case, as the type check above.
                                        dr_Head["DelFlag"] = (String.Compare(type, "D", true) == 0) ? 1 : 0;
                                        dr_Head["plu_nr"] = pluNr;
                                        dr_Head["EAN_Nr"] = eanNr;
                                        dr_Head["VK_Preis"] = vkPreis;
                                        dr_Head["Art_Bez"] = artBez;
                                        // The value is 1 when the flag is exactly "N", and 0 for
                                        // "Y", lower case or anything else.
                                        dr_Head["stueck"] = (String.Equals(stueck, "N")) ? 1 : 0;
                                        dr_Head["Halt_Dat_Offset"] = haltDatOffset;
                                        dr_Head["DepartmentNO"] = departmentNO;
                                        dt_Head.Rows.Add(dr_Head);
                                    }
                                    dt_Head.AcceptChanges();
                                    succeedLines++;
                                }


                            }
                        }
                    }
                    //Update Received count
                    base.ParsedFile(succeedLines, errorLines);
                    // parse complete one file
                    if (sr.EndOfStream)
                    {
                        parsedInfo.RepeatTimes = 0;
                        Utility.WriteLog("Parse file OK : success " + succeedLines.ToString() + " error "
                                         + errorLines.ToString());
                    }
                    else
                    {
                        parsedInfo.RepeatTimes++;
                    }
                    // Running totals are written back so the next batch continues the counts.
                    parsedInfo.SucceedLines = succeedLines;
                    parsedInfo.FailedLines = errorLines;

                    return dataSet;
                }

            } // end try
            catch (Exception e)
            {
                Utility.WriteLog("Parse file error : line " + System.Convert.ToString(succeedLines + errorLines)
                             + " error info :" + e.Message);
                // Any failure resets the counter so the next attempt starts from the first line.
                parsedInfo.RepeatTimes = 0;
                base.ParseError(-1);
                return null;
            }

        }

        // overaide parse file method
        public override DataSet ParseFile(object args)
        {
            // A fresh info object carries only its default counters, not the progress of earlier
            // batches.
            MTAutoImportParsedInfo parsedInfo = new MTAutoImportParsedInfo();
            return ParseFile(parsedInfo);
        }
    }
}
