/*
 * Reads a delimited text file in fixed-size batches of lines. Each valid line becomes a row of a
 * PLU table, and each extra-text string not seen before also becomes a row of an ET table; both
 * tables are returned in one DataSet. Before reading the file, it loads the existing extra texts
 * and their numbers from an Access database, so a repeated text reuses its number and a new text
 * gets the next free one. The caller drives the batches through the MTAutoImportParsedInfo it
 * passes in. RepeatTimes picks the batch and is advanced after each one, then set back to zero
 * when the file ends or a failure occurs, while the running success and error counts are carried
 * over and written back. The end of each batch is reported through ParsedFile, and failures
 * through ParseError(-1) with a null result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using BrasaLor;
using System.Data.OleDb;
using MTAutoImportManager;

namespace MTParseFile
{
    /// <summary>
    /// 解析CSV格式的类
    /// </summary>
    public class ParseCSVFile : AbstractParseFile
    {
        //业务代码，用以标识此次转换文件来自哪个业务模块
        private string _code;

        /// <summary>
        /// The business code is passed to the base class as ParseName and is also kept in _code.
        /// </summary>
        public ParseCSVFile(string code)
            : base(code)
        {
            _code = code;
        }

        /// <summary>
        /// 解析转换文件，DataSet不包含重复项
        /// </summary>
        /// <param name="parsedInfo">记录已转换信息</param>
        /// <returns></returns>
        public override DataSet ParseFile(MTAutoImportParsedInfo parsedInfo)
        {
            // Counts start from the totals of earlier batches, so they keep running across calls
            // and are stored back into parsedInfo at the end.
            long nSucceed = parsedInfo.SucceedLines;
            long nError = parsedInfo.FailedLines;

            long nBeginIndex =
                (parsedInfo.RepeatTimes - 1) *
                MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce
                + 1;
            long nEndIndex =
                nBeginIndex
                + MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce - 1;

            try
            {
                string importFile = Utility.BaseDir + "\\Import.csv";
                string strLine = "";

                OleDbConnection conn = null;

                // Maps each full extra-text string to its number. The seed key is exactly what the
                // format further down yields when all four parts are empty, so a line with no
                // extra text gets number 0 and adds no ET row.
                Dictionary<string, int> dicET = new Dictionary<string, int>();
                dicET["<p font=21><p font=28><p font=21><p font=21>"] = 0;
                int nMaxETNo = 0;
                try
                {
                    using (conn = new OleDbConnection())
                    {
                        //Data Source 为数据库文件的路径
                        string connString = "Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Database Password=DB_PASSWORD_PLACEHOLDER;User ID=Admin;Data Source="
                            + MTAutoImportSetting.Setting.Config.ImportParam.DbFilePath + "\\Data\\Data.mdb";
                        conn.ConnectionString = connString;
                        conn.Open();

                        using (OleDbCommand cmd = new OleDbCommand())
                        {
                            cmd.Connection = conn;
                            // Rows come in order of nr, so if one text is stored twice, the later,
                            // higher number wins in dicET. nMaxETNo ends as the largest nr, and
                            // new texts are numbered from there.
                            cmd.CommandText = "Select * from bpro_extra_txt_rec order by nr";
                            OleDbDataReader dr = cmd.ExecuteReader();
                            if (dr.HasRows)
                            {
                                while (dr.Read())
                                {
                                    string txt = Utility.GetRealString(dr, "extra_txt");
                                    // An nr that is not an integer throws here and lands in the
                                    // catch below, which aborts the whole parse.
                                    int nETNo = int.Parse(Utility.GetRealString(dr, "nr"));
                                    if (nETNo > nMaxETNo)
                                    {
                                        nMaxETNo = nETNo;
                                    }

                                    dicET[txt] = nETNo;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any failure while loading the texts stops the parse before the file is
                    // opened: the batch counter is reset, ParseError gets -1 and null is returned.
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                    parsedInfo.RepeatTimes = 0;
                    this.ParseError(-1);
                    return null;
                }

                // The file is decoded with the encoding that Utility.GetType returns for it.
                using (StreamReader sr = new StreamReader(importFile, Utility.GetType(importFile)))
                {
                    DataSet ds = new DataSet();
                    DataTable pluTable = new DataTable("PLU");
                    pluTable.Columns.Add("plu_nr");
                    pluTable.Columns.Add("EAN_Nr");
                    pluTable.Columns.Add("Art_Bez");
                    pluTable.Columns.Add("VK_Preis");
                    pluTable.Columns.Add("stueck");
                    pluTable.Columns.Add("DepartmentNO");
                    pluTable.Columns.Add("Extra_Text_Nr");
                    pluTable.Columns.Add("Label_Nr");
                    pluTable.Columns.Add("DelFlag");
                    ds.Tables.Add(pluTable);

                    DataTable etTable = new DataTable("ET");
                    etTable.Columns.Add("nr");
                    etTable.Columns.Add("extra_txt");
                    etTable.Columns.Add("DepartmentNO");
                    etTable.Columns.Add("part_a");
                    etTable.Columns.Add("part_b");
                    etTable.Columns.Add("part_c");
                    etTable.Columns.Add("part_d");
                    etTable.Columns.Add("font_a");
                    etTable.Columns.Add("font_b");
                    etTable.Columns.Add("font_c");
                    etTable.Columns.Add("font_d");
                    etTable.Columns.Add("DelFlag");
                    ds.Tables.Add(etTable);

                    // nCurLine counts every physical line, blank ones included. Lines before the
                    // batch start are read and dropped only to move the reader forward.
                    int nCurLine = 0;
                    while (!sr.EndOfStream)
                    {
                        ++nCurLine;

                        if (nCurLine < nBeginIndex)
                        {
                            //跳到开始页
                            sr.ReadLine();
                        }
                        else
                        {
                            // Stopping here leaves line nEndIndex + 1 unread, so EndOfStream stays
                            // false and another batch is scheduled. That next call reopens the
                            // file and skips up to that line.
                            if (nCurLine > nEndIndex)
                            {
                                break;
                            }

                            strLine = sr.ReadLine();
                            //4 一行内容为空，继续解析
                            if (string.IsNullOrEmpty(strLine))
                            {
                                continue;
                            }

                            // The separator from the settings is matched as a whole string. Empty
                            // fields are kept, so column positions stay fixed even when a value is
                            // missing.
                            string[] strFields = strLine.Split(new string[] { MTAutoImportSetting.Setting.Config.Seperator }, StringSplitOptions.None);
                            //4 没有找到分割符，继续解析
                            if (strFields.Length < 1)
                            {
                                continue;
                            }

                            #region parse csv file

                            string strFullPluNo = strFields[0].Trim();
                            if (string.IsNullOrEmpty(strFullPluNo))
                            {
                                ++nError;
                                continue;
                            }
                            // A code that is not a number, or beyond an int, is counted as an error
                            // and skipped. Leading zeros are dropped, so "00123" gives plu_nr "123",
                            // while EAN_Nr keeps "00123".
                            int nPluNo;
                            if (!int.TryParse(strFullPluNo, out nPluNo))
                            {
                                ++nError;
                                continue;
                            }
                            string strPluNo = nPluNo.ToString();
                            // Columns 1 to 5 are read below. A line with fewer than six fields
                            // is counted as an error and skipped.
                            if (strFields.Length < 6)
                            {
                                ++nError;
                                continue;
                            }
                            // Name and price must be present. Field 3 is never read, and quantity
                            // and department may be empty.
                            if (string.IsNullOrEmpty(strFields[1].Trim()))
                            {
                                ++nError;
                                continue;
                            }
                            if (string.IsNullOrEmpty(strFields[2].Trim()))
                            {
                                ++nError;
                                continue;
                            }

                            DataRow dr = pluTable.NewRow();

                            dr["plu_nr"] = strPluNo;
                            dr["EAN_Nr"] = strFullPluNo;
                            dr["Art_Bez"] = strFields[1].Trim();
                            dr["VK_Preis"] = strFields[2].Trim();
                            dr["stueck"] = strFields[4].Trim();
                            dr["DepartmentNo"] = strFields[5].Trim();
                            dr["DelFlag"] = 0;
                            // The label depends on the length of the code as written, leading
                            // zeros included.
                            dr["Label_Nr"] = GetLabelNo(strFullPluNo, strFields[4].Trim());

                            string strPart_a = string.Empty;
                            string strPart_b = string.Empty;
                            string strPart_c = string.Empty;
                            string strPart_d = string.Empty;
                            string strET = string.Empty;

                            //4 part_a
                            if (strFields.Length > 6)
                            {
                                strPart_a = strFields[6].Trim();
                            }
                            //4 part_b
                            if (strFields.Length > 7)
                            {
                                strPart_b = strFields[7].Trim();
                            }
                            //4 part_c
                            if (strFields.Length > 8)
                            {
                                strPart_c = strFields[8].Trim();
                            }
                            //4 part_d
                            if (strFields.Length > 9)
                            {
                                strPart_d = strFields[9].Trim();
                            }
                            // The font numbers in the tags match the font_a to font_d values
                            // stored in the ET row below.
                            strET = string.Format(
                                "<p font=21>{0}<p font=28>{1}<p font=21>{2}<p font=21>{3}",
                                strPart_a,
                                strPart_b,
                                strPart_c,
                                strPart_d
                                );

                            bool bExist = false;
                            //4 extra text代码
                            string strETNo = GetETNo(dicET, ref bExist, strET, ref nMaxETNo);
                            dr["Extra_Text_Nr"] = strETNo;
                            pluTable.Rows.Add(dr);
                            // AcceptChanges marks each new row as Unchanged right away, so the
                            // returned rows do not show as Added.
                            pluTable.AcceptChanges();

                            // A known text only links the PLU row to its existing number. No ET
                            // row is added, and the line still counts as a success.
                            if (bExist)
                            {
                                ++nSucceed;
                                continue;
                            }

                            #endregion

                            //4 part_a
                            dr = etTable.NewRow();
                            dr["nr"] = strETNo;
                            dr["DepartmentNo"] = strFields[5].Trim();
                            dr["DelFlag"] = 0;
                            dr["part_a"] = strPart_a;
                            //4 part_b
                            dr["part_b"] = strPart_b;
                            //4 part_c
                            dr["part_c"] = strPart_c;
                            //4 part_d
                            dr["part_d"] = strPart_d;
                            dr["font_a"] = 21;
                            dr["font_b"] = 28;
                            dr["font_c"] = 21;
                            dr["font_d"] = 21;
                            dr["extra_txt"] = strET;
                            etTable.Rows.Add(dr);
                            etTable.AcceptChanges();

                            ++nSucceed;
                        }
                    }

                    // ParsedFile is called after every batch, with the running totals.
                    ParsedFile(nSucceed, nError);

                    // EndOfStream is true only when this batch used up the file. Otherwise
                    // RepeatTimes moves on to the next batch.
                    if (sr.EndOfStream)
                    {
                        parsedInfo.RepeatTimes = 0;
                        Utility.WriteLog("Parse file OK : success " + nSucceed.ToString() + " error " + nError.ToString());
                    }
                    else
                    {
                        parsedInfo.RepeatTimes += 1;
                    }

                    parsedInfo.SucceedLines = nSucceed;
                    parsedInfo.FailedLines = nError;

                    return ds;
                }
            }
            catch (Exception ee)
            {
                // The line number logged is the running success plus error count. It leaves out
                // blank lines, so it can differ from the physical line in the file.
                Utility.WriteLog("Parse file error : line " + Convert.ToString(nSucceed + nError) + " error info :" + ee.Message);
                parsedInfo.RepeatTimes = 0;
                ParseError(-1);
                return null;
            }
        }

        /// <summary>
        /// Uses a fresh MTAutoImportParsedInfo, so the batch and the counts come from that object's
        /// initial values.
        /// </summary>
        public override DataSet ParseFile(object args)
        {
            MTAutoImportParsedInfo info = new MTAutoImportParsedInfo();
            return ParseFile(info);
        }

        /// <summary>
        /// Picks a label from the code length and the quantity field: "012345" with "1" gives "2",
        /// and "12345" with "0" gives "3". Any other length or quantity gives "0".
        /// </summary>
        private string GetLabelNo(string strFullPluNo, string strStueck)
        {
            string ret = "0";
            if (strFullPluNo.Length == 6
                && strStueck == "0")
            {
                ret = "1";
            }
            else if (strFullPluNo.Length == 6
                && strStueck == "1")
            {
                ret = "2";
            }
            else if (strFullPluNo.Length == 5
                && strStueck == "0")
            {
                ret = "3";
            }
            else if (strFullPluNo.Length == 5
                && strStueck == "1")
            {
                ret = "4";
            }

            return ret;
        }

        /// <summary>
        /// Returns the number of a known text and sets bExist to true. Otherwise it takes the next
        /// number after nMaxETNo and adds it to dict, so a later line with the same text in this
        /// call reuses it. For example, with 7 as the maximum, a new text gets "8", and that text
        /// seen again returns "8" with bExist set to true.
        /// </summary>
        private string GetETNo(Dictionary<string, int> dict, ref bool bExist, string strET, ref int nMaxETNo)
        {
            if (dict.ContainsKey(strET))
            {
                bExist = true;
                return dict[strET].ToString();
            }

            nMaxETNo += 1;
            dict[strET] = nMaxETNo;
            bExist = false;

            return nMaxETNo.ToString();
        }
    }
}
