/*
 * Reads the file Import.csv under Utility.BaseDir through Excel automation. It takes each row of
 * one worksheet, from a configured start row, as an array of cell texts and passes it to
 * ParseValue to fill DestDS. Both ParseFile overloads start an Excel instance, reload the
 * settings, rebuild the field lists and open the workbook, then read rows, close the workbook and
 * quit Excel, restoring the thread culture in finally. The overload taking MTAutoImportParsedInfo
 * reads one window of rows per call, checks each row's column count against the template, and
 * stores the counters and next window in that object until RepeatTimes returns to 0; the other
 * reads every row at once.
 */
namespace MTParseFile
{
    using System;
    using System.Data;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;
    using Excel;
    using PRIRONOR.Framework.LogManager;
    using MTAutoImportManager;
    using MTImportConfig;
    using BrasaLor;

    /// <summary>
    /// Excel文档导入
    /// </summary>
    public class ParseExcelFile : AbstractParseFile
    {
        private string _code;

        /// <summary>
        /// 初始化一个<see cref="ParseExcelFile"/>类型的实例。
        /// </summary>
        /// <param name="code">参数模板代码</param>
        public ParseExcelFile(string code)
            : base(code)
        {
            _code = code;
        }

        /// <summary>
        /// 解析文件重载。
        /// </summary>
        /// <param name="parsedInfo">已解析信息实例</param>
        /// <returns>解析后的数据集</returns>
        public override DataSet ParseFile(MTAutoImportParsedInfo parsedInfo)
        {
            // Counters resume from the totals of earlier batches, and the window is computed as in
            // the CSV parser: with ParsedLinesOnce 500 and RepeatTimes 2 it covers data rows
            // 501..1000.
            long successLines = parsedInfo.SucceedLines;
            long failLines = parsedInfo.FailedLines;

            long readLinesFrom = (parsedInfo.RepeatTimes - 1) * MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce + 1;
            long readLinesTo = readLinesFrom + MTAutoImportSetting.Setting.Config.ImportParam.ParsedLinesOnce - 1;

            string fileName = Utility.BaseDir + "\\Import.csv";

            // The DestDS check comes before Excel is started, so Excel is not launched when there
            // is nothing to fill.
            if (null == DestDS)
            {
                Utility.WriteLog("Parse file create dataset error");
                this.ParseError(-1);
                return null;
            }

            // Each call starts its own Excel instance; callerCulture is saved before any change so
            // that finally can put it back.
            ApplicationClass xlApp = new ApplicationClass();
            CultureInfo callerCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // Excel events are switched off while the workbook opens and switched back on once
                // it is open.
                xlApp.EnableEvents = false;
                MTAutoImportSetting.Setting.Config.LoadSettings();
                GenerateConfigFieldList();
                GenerateParamsFieldList(MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"]);

                Workbook workbook = null;

                try
                {
                    workbook = xlApp.Workbooks.Open(fileName, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                }
                catch (Exception)
                {
                    // If the first open throws, the thread culture is switched to en-US and the
                    // open is tried once more; a second failure goes to the outer catch.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    workbook = xlApp.Workbooks.Open(fileName, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                }

                xlApp.EnableEvents = true;

                Utility.WriteLog("Parse file read");

                int sheetIndex = MTAutoImportSetting.Setting.Config.SheetIndex;

                Worksheet sheet;

                // A SheetIndex of 0 or less picks the sheet that is active when the workbook
                // opens; a positive value is a 1-based position in the Worksheets collection.
                if (sheetIndex <= 0)
                {
                    sheet = (Worksheet)workbook.ActiveSheet;
                }
                else
                {
                    sheet = (Worksheet)workbook.Worksheets[sheetIndex];
                }

                // 起始行数
                int dataStart = MTAutoImportSetting.Setting.Config.ExcelDataStart;
                // row is the sheet row being read; lineIndex counts loop passes in this call and
                // is compared with the window bounds.
                int row = dataStart;
                int lineIndex = 0;

                // Columns值;
                int columnCount = sheet.UsedRange.Columns.Count;
                // Rows值;
                int rowCount = sheet.UsedRange.Rows.Count;

                // columnCount and rowCount are taken once above, while the loop condition and the
                // cell loop still re-read UsedRange on each pass.
                if (parsedInfo.RepeatTimes > 1)
                {
                    // Later batches start at the sheet row of data line readLinesFrom, counted from
                    // dataStart. lineIndex still counts from 1, so the window check below is done
                    // against lineIndex.
                    row = dataStart + (int)readLinesFrom - 1;
                }

                // 取值开始
                while (row <= sheet.UsedRange.Rows.Count)
                {
                    lineIndex++;
                    // While lineIndex is below readLinesFrom, a pass only advances lineIndex, not
                    // row. With readLinesFrom 501, the first 500 passes just count, and row,
                    // already moved to dataStart + 500, is read from the 501st pass on.
                    if (lineIndex >= readLinesFrom)
                    {
                        if (lineIndex <= readLinesTo)
                        {
                            string rowText = "";

                            // Cells are read by 1-based column up to the used range's column
                            // count; an empty cell has a null Value2, so ToString throws and the
                            // cell becomes "".
                            String[] cells = new String[sheet.UsedRange.Columns.Count];
                            for (int j = 0; j < sheet.UsedRange.Columns.Count; j++)
                            {
                                try
                                {
                                    cells[j] = ((Range)sheet.Cells[row, j + 1]).Value2.ToString();//第row行第j+1列
                                }
                                catch (Exception)
                                {
                                    cells[j] = "";
                                }

                                // rowText joins the cells with a trailing comma, such as "a,b,,",
                                // and is used only in the error log.
                                rowText += (cells[j] + ",");
                            }

                            // The row's columns run to its last value beyond the template's width,
                            // so empty cells of columns that other rows use do not count.
                            int rowColCount = columnCount;
                            // With a template of 3 fields and 5 used columns, "a,b,c,," trims to 3
                            // and passes; "a,b,,," also trims only down to 3 and passes with its
                            // third cell empty.
                            while (rowColCount > ParamsFieldList.Length && cells[rowColCount - 1] == "")
                            {
                                rowColCount--;
                            }

                            // A row whose count still differs is logged with its sheet row number,
                            // counted as failed and skipped without ParseValue; examples are 4
                            // filled columns against 3 fields, or fewer used columns than fields.
                            if (ParamsFieldList.Length != rowColCount)
                            {
                                string failInfo = string.Format("Row number:{0}! Row data:{1}!The columns count({2}) of current row do not match the field count({3}) of parameter template,please check if any column contains wrong or redundant data!",
                                    row.ToString(), rowText, rowColCount.ToString(), ParamsFieldList.Length.ToString());
                                MTLogger.WriteLog(failInfo);
                                Utility.WriteLog("Parse file error: " + failInfo);
                                failLines++;
                                ParsingFile(successLines, failLines);
                                row++;
                                continue;
                            }

                            try
                            {
                                // ParseValue gets the full cells array, trailing empty cells
                                // included; if it throws, only this row fails.
                                ParseValue(cells);
                                successLines++;
                                ParsingFile(successLines, failLines);
                                System.Windows.Forms.Application.DoEvents();
                                row++;
                            }
                            catch (Exception ex)
                            {
                                failLines++;
                                ParsingFile(successLines, failLines);
                                Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                                System.Windows.Forms.Application.DoEvents();
                                row++;
                            }
                        }
                        else if (lineIndex > readLinesTo)
                        {
                            // Once lineIndex passes readLinesTo, the loop stops with row at the
                            // first unread row, which decides below whether more batches follow.
                            break;
                        }
                    }
                }

                workbook.Close(Missing.Value, fileName, Missing.Value);

                ParsedFile(successLines, failLines);

                // A row beyond rowCount means every used row was read, so RepeatTimes becomes 0;
                // otherwise it rises by one for the next window.
                if (row > rowCount)
                {
                    parsedInfo.RepeatTimes = 0;
                    Utility.WriteLog("Parse file OK : success " + successLines.ToString() + " error " + failLines.ToString());
                }
                else
                {
                    parsedInfo.RepeatTimes += 1;
                }

                parsedInfo.SucceedLines = successLines;
                parsedInfo.FailedLines = failLines;

                xlApp.Quit();

                // The PLU and ET tables are dropped from the result when Utility.HasPLU or
                // Utility.HasET is false.
                if(!Utility.HasPLU&&DestDS.Tables.Contains("PLU"))
                {
                    DestDS.Tables.Remove("PLU");
                }

                if(!Utility.HasET&&DestDS.Tables.Contains("ET"))
                {
                    DestDS.Tables.Remove("ET");
                }

                return DestDS;
            }
            catch (Exception ex)
            {
                // On any failure, Excel is quit, ParseError(-1) is raised and null is returned;
                // unlike the CSV parser, parsedInfo.RepeatTimes is left as it was.
                Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                xlApp.Quit();
                this.ParseError(-1);
                return null;
            }
            finally
            {
                // finally always runs, so the culture is restored even when only the first open
                // failed or nothing failed. Dropping xlApp and forcing a collection lets the
                // interop wrapper be collected.
                System.Threading.Thread.CurrentThread.CurrentCulture = callerCulture;
                xlApp.Quit();
                xlApp = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// 解析文件重载。
        /// </summary>
        /// <param name="args">字符串实例</param>
        /// <returns>解析后的数据集</returns>
        public override DataSet ParseFile(object args)
        {
            // This overload counts from zero and reads every row from ExcelDataStart to the end of
            // the used range in one call, with no window and no RepeatTimes bookkeeping.
            long successLines = 0;
            long failLines = 0;

            // 参数文件
            string paramFile = args.ToString();

            // 文件名
            string fileName = Utility.BaseDir + "\\Import.csv";

            if (null == DestDS)
            {
                Utility.WriteLog("Parse file create dataset error");
                this.ParseError(-1);
                return null;
            }

            ApplicationClass xlApp = new ApplicationClass();
            CultureInfo callerCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                xlApp.EnableEvents = false;
                MTAutoImportSetting.Setting.Config.LoadSettings();
                GenerateConfigFieldList();
                GenerateParamsFieldList(MTAutoImportSetting.Setting.Config.ParamFieldListDS.Tables["FileFormat"]);

                Workbook workbook = null;

                try
                {
                    workbook = xlApp.Workbooks.Open(fileName, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                }
                catch (Exception)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                    workbook = xlApp.Workbooks.Open(fileName, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                }

                xlApp.EnableEvents = true;

                Utility.WriteLog("Parse file read");

                int sheetIndex = MTAutoImportSetting.Setting.Config.SheetIndex;

                Worksheet sheet;

                if (sheetIndex <= 0)
                {
                    sheet = (Worksheet)workbook.ActiveSheet;
                }
                else
                {
                    sheet = (Worksheet)workbook.Worksheets[sheetIndex];
                }

                // 起始行数
                int dataStart = MTAutoImportSetting.Setting.Config.ExcelDataStart;
                int row = dataStart;

                // 取值开始
                while (row <= sheet.UsedRange.Rows.Count)
                {
                    // Unlike the batched overload, this one has no column count check: every row,
                    // empty ones included, goes to ParseValue, and only an exception from it
                    // counts as a failure.
                    String[] cells = new String[sheet.UsedRange.Columns.Count];
                    for (int j = 0; j < sheet.UsedRange.Columns.Count; j++)
                    {
                        try
                        {
                            cells[j] = ((Range)sheet.Cells[row, j + 1]).Value2.ToString();//第row行第j+1列
                        }
                        catch (Exception)
                        {
                            cells[j] = "";
                        }
                    }

                    try
                    {
                        ParseValue(cells);
                        successLines++;
                        ParsingFile(successLines, failLines);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    catch (Exception ex)
                    {
                        failLines++;
                        ParsingFile(successLines, failLines);
                        Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                        System.Windows.Forms.Application.DoEvents();
                    }

                    row++;
                }

                // This overload keeps the PLU and ET tables in the result.
                workbook.Close(Missing.Value, fileName, Missing.Value);
                Utility.WriteLog("Parse file OK : success " + successLines.ToString() + " error " + failLines.ToString());
                ParsedFile(successLines, failLines);
                xlApp.Quit();
                return DestDS;
            }
            catch (Exception ex)
            {
                Utility.WriteLog("Parse file error : line " + Convert.ToString(successLines + failLines) + " error info :" + ex.Message);
                xlApp.Quit();
                this.ParseError(-1);
                return null;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = callerCulture;
                xlApp.Quit();
                xlApp = null;
                GC.Collect();
            }
        }
    }
}
