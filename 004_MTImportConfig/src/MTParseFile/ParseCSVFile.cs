/*
 * Reads the file Import.csv under Utility.BaseDir line by line and splits each data line into
 * cells, either by a configured separator or by the fixed widths of the template fields. It hands
 * the cells to ParseValue, which fills DestDS. After checking DestDS, both ParseFile overloads
 * reload the settings, rebuild the config and template field lists, and skip the header lines set
 * by CSVDataStart. The overload taking MTAutoImportParsedInfo reads one window of lines per call
 * and keeps its counters and its next window in that object, so callers repeat it until
 * RepeatTimes returns to 0; the other overload reads the whole file at once. Progress goes out
 * through ParsingFile and final counts through ParsedFile.
 */
namespace MTParseFile
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using PRIRONOR.Framework.LogManager;
    using MTAutoImportManager;
    using MTImportConfig;
    using MTImportConfig.Regular;
    using BrasaLor;

    /// <summary>
    /// CSV文档解析。
    /// </summary>
    public class ParseCSVFile : AbstractParseFile
    {
        /// <summary>
        /// Template code, set by either constructor; _param stays null when the string constructor
        /// is used.
        /// </summary>
        private string _code;
        private MTAutoImportParams _param;

        /// <summary>
        /// 初始化一个<see cref="ParseCSVFile"/>类型的实例。
        /// </summary>
        /// <param name="code">参数模板代码</param>
        public ParseCSVFile(string code)
            : base(code)
        {
            _code = code;
        }

        /// <summary>
        /// 初始化一个<see cref="ParseCSVFile"/>类型的实例。
        /// </summary>
        /// <param name="Param">实例化的参数</param>
        public ParseCSVFile(MTAutoImportParams Param)
            : base(Param)
        {
            _param = Param;
            _code = _param.Code;
        }

        /// <summary>
        /// 解析文件重载。
        /// </summary>
        /// <param name="parsedInfo">已解析信息实例</param>
        /// <returns>解析后的数据集</returns>
        public override DataSet ParseFile(MTAutoImportParsedInfo parsedInfo)
        {
            // Counts start from the totals of earlier batches, so the figures reported and stored
            // back are running totals for the whole file.
            long successLines = parsedInfo.SucceedLines;
            long failLines = parsedInfo.FailedLines;

            // The window covers data lines readLinesFrom..readLinesTo, 1-based and inclusive: with
            // ParsedLinesOnce 1000, RepeatTimes 1 gives 1..1000 and RepeatTimes 3 gives
            // 2001..3000. RepeatTimes 0 gives a window ending at 0, so no line is parsed.
            long readLinesFrom = (parsedInfo.RepeatTimes - 1) * MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce + 1;
            long readLinesTo = readLinesFrom + MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce - 1;
            bool valid = true;

            StreamReader sr = null;

            try
            {
                string fileName = Utility.BaseDir + "\\Import.csv";
                string content = "";

                // DestDS comes from the base class; without it nothing can be filled, so the error
                // is raised before the file is opened.
                if (null == DestDS)
                {
                    Utility.WriteLog("Parse file create dataset error");
                    this.ParseError(-1);
                    return null;
                }

                // Settings are reloaded on every call, so each batch sees the current separator,
                // data start line and field layout.
                MTAutoImportSetting.Setting.Config.LoadSettings();
                GenerateConfigFieldList();
                GenerateParamsFieldList(MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"]);

                // The reader uses the encoding Utility.GetType returns for the file; the file is
                // reopened for every batch and earlier lines are skipped again below.
                sr = new StreamReader(fileName, Utility.GetType(fileName));

                int dataStartLine = MTAutoImportSetting.Setting.Config.CSVDataStart;
                int lineNumber = 1;

                // Reads CSVDataStart - 1 header lines: a value of 2 skips one line, and 1 or less
                // skips none.
                while (lineNumber < dataStartLine && !sr.EndOfStream)
                {
                    content = sr.ReadLine();
                    lineNumber++;
                }

                string separator = MTAutoImportSetting.Setting.Config.Seperator;
                // dataLine counts the lines after the header from 1, on the same scale as the
                // window bounds.
                int dataLine = 0;

                while (!sr.EndOfStream)
                {
                    dataLine++;
                    // Lines before the window are consumed without parsing. On reaching the first
                    // line past the window, the loop stops before reading it, so the stream is not
                    // at its end and the batch is marked as unfinished.
                    if (dataLine < readLinesFrom)
                    {
                        sr.ReadLine();
                    }
                    else if (dataLine > readLinesTo)
                    {
                        break;
                    }
                    else
                    {
                        content = sr.ReadLine();
                        string rawLine = content;
                        // Empty lines still count toward dataLine, so they use up a place in
                        // the window.
                        if (!string.IsNullOrEmpty(content))
                        {
                            string[] cells;
                            if (MTAutoImportSetting.Setting.Config.UseSeperator)
                            {
                                // A separator stored as the two characters backslash and t is
                                // turned into a real tab.
                                separator = separator.Replace("\\t", "\t");
                                // StringSplitOptions.None keeps empty cells, so "a,,c" gives three
                                // cells, and every column is compared with the template field
                                // count.
                                cells = content.Split(new string[1] { separator }, StringSplitOptions.None);
                                if (cells.Length == ParamsFieldList.Length)
                                {
                                    valid = true;
                                }
                                else
                                {
                                    valid = false;
                                }
                            }
                            else
                            {
                                // Fixed-width mode cuts FieldLength characters for each template
                                // field from the front, in order. With lengths 3 and 2, "ABCDE"
                                // gives "ABC" and "DE", "AB" gives "AB" and "", and "ABCDEF"
                                // leaves "F" over.
                                cells = new string[ParamsFieldList.Length];
                                for (int i = 0; i < ParamsFieldList.Length; i++)
                                {
                                    if (content.Length < ParamsFieldList[i].FieldLength)
                                    {
                                        cells[i] = content.Substring(0, content.Length);
                                        content = content.Remove(0, content.Length);
                                    }
                                    else
                                    {
                                        cells[i] = content.Substring(0, ParamsFieldList[i].FieldLength);
                                        content = content.Remove(0, ParamsFieldList[i].FieldLength);
                                    }
                                }

                                // A line is valid only if every character was used; short lines
                                // pass, with the missing fields left empty.
                                if (string.IsNullOrEmpty(content))
                                {
                                    valid = true;
                                }
                                else
                                {
                                    valid = false;
                                }
                            }

                            // Rejected lines are logged with their data line number and raw text
                            // and counted as failed, without reaching ParseValue.
                            if (!valid)
                            {
                                string failInfo = string.Format("Row number:{0}! Row data:{1}!The columns count of current row do not match the field count({2}) of parameter template,please check if any column contains wrong or redundant data!",
                                    dataLine.ToString(), rawLine, ParamsFieldList.Length.ToString());
                                MTLogger.WriteLog(failInfo);
                                Utility.WriteLog("Parse file error: " + failInfo);
                                failLines++;
                            }
                            else
                            {
                                try
                                {
                                    // ParseValue turns the cells into rows of DestDS; if it
                                    // throws, only this line fails and the loop goes on.
                                    ParseValue(cells);
                                    successLines++;
                                    ParsingFile(successLines, failLines);
                                    // Processes pending window messages between lines while this
                                    // runs on the UI thread.
                                    Application.DoEvents();
                                }
                                catch (Exception ex)
                                {
                                    failLines++;
                                    ParsingFile(successLines, failLines);
                                    // The number logged is successLines + failLines, the running
                                    // count of processed lines, not the line's position in the
                                    // file.
                                    Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                                    Application.DoEvents();
                                }
                            }
                        }
                    }
                }

                // Commits all rows added to DestDS so they no longer show as added.
                this.DestDS.AcceptChanges();
                ParsedFile(successLines, failLines);

                // Reaching the end of the file sets RepeatTimes to 0 to mark the import as done;
                // otherwise it rises by one so the next call reads the following window.
                if (sr.EndOfStream)
                {
                    parsedInfo.RepeatTimes = 0;
                    Utility.WriteLog("Parse file OK : success " + successLines.ToString() + " error " + failLines.ToString());
                }
                else
                {
                    parsedInfo.RepeatTimes += 1;
                }

                // The running totals are written back for the next batch.
                parsedInfo.SucceedLines = successLines;
                parsedInfo.FailedLines = failLines;
                sr.Dispose();

                // The PLU and ET tables are dropped from the result when Utility.HasPLU or
                // Utility.HasET is false.
                if (!Utility.HasPLU && DestDS.Tables.Contains("PLU"))
                {
                    DestDS.Tables.Remove("PLU");
                }

                if (!Utility.HasET && DestDS.Tables.Contains("ET"))
                {
                    DestDS.Tables.Remove("ET");
                }

                return DestDS;
            }
            catch (Exception ex)
            {
                Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                // On any error, RepeatTimes is reset so no further batches are requested, and the
                // file is closed.
                parsedInfo.RepeatTimes = 0;
                if (sr != null)
                    sr.Dispose();
                this.ParseError(-1);
                return null;
            }
        }

        /// <summary>
        /// 解析文件重载。
        /// </summary>
        /// <param name="args">字符串实例</param>
        /// <returns>解析后的数据集</returns>
        public override DataSet ParseFile(object args)
        {
            // This overload counts from zero and reads the whole file in one call, with no window
            // and no RepeatTimes bookkeeping.
            long successLines = 0;
            long failLines = 0;

            // 参数文件
            string paramFile = args.ToString();
            StreamReader sr = null;

            try
            {
                // 文件名
                string fileName = Utility.BaseDir + "\\Import.csv";
                string content = "";

                if (null == DestDS)
                {
                    Utility.WriteLog("Parse file create dataset error");
                    this.ParseError(-1);
                    return null;
                }

                MTAutoImportSetting.Setting.Config.LoadSettings();
                GenerateConfigFieldList();
                GenerateParamsFieldList(MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"]);

                // The encoding here is always Encoding.Default, not the per-file encoding used by
                // the batched overload.
                sr = new StreamReader(fileName, Encoding.Default);

                int dataStartLine = MTAutoImportSetting.Setting.Config.CSVDataStart;
                int lineNumber = 1;

                while (lineNumber < dataStartLine && !sr.EndOfStream)
                {
                    content = sr.ReadLine();
                    lineNumber++;
                }

                string separator = MTAutoImportSetting.Setting.Config.Seperator;
                while (!sr.EndOfStream)
                {
                    content = sr.ReadLine();
                    if (!string.IsNullOrEmpty(content))
                    {
                        string[] cells;
                        // No cell count or leftover check is made here: every non-empty line goes
                        // to ParseValue, and only an exception from it counts as a failure.
                        if (MTAutoImportSetting.Setting.Config.UseSeperator)
                        {
                            separator = separator.Replace("\\t", "\t");
                            cells = content.Split(new string[1] { separator }, StringSplitOptions.None);
                        }
                        else
                        {
                            cells = new string[ParamsFieldList.Length];
                            for (int i = 0; i < ParamsFieldList.Length; i++)
                            {
                                if (content.Length < ParamsFieldList[i].FieldLength)
                                {
                                    cells[i] = content.Substring(0, content.Length);
                                    content = content.Remove(0, content.Length);
                                }
                                else
                                {
                                    cells[i] = content.Substring(0, ParamsFieldList[i].FieldLength);
                                    content = content.Remove(0, ParamsFieldList[i].FieldLength);
                                }
                            }
                        }

                        try
                        {
                            ParseValue(cells);
                            successLines++;
                            ParsingFile(successLines, failLines);
                            Application.DoEvents();
                        }
                        catch (Exception ex)
                        {
                            failLines++;
                            ParsingFile(successLines, failLines);
                            Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                            Application.DoEvents();
                        }
                    }
                }

                // Unlike the batched overload, this one keeps the PLU and ET tables in the result.
                this.DestDS.AcceptChanges();
                ParsedFile(successLines, failLines);
                Utility.WriteLog("Parse file OK : success " + successLines.ToString() + " error " + failLines.ToString());
                sr.Dispose();

                return DestDS;
            }
            catch (Exception ex)
            {
                Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                if (sr != null)
                    sr.Dispose();
                this.ParseError(-1);
                return null;
            }
        }
    }
}
