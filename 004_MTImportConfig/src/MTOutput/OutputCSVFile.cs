/*
 * Writes every table of a data set to Export_<TableName>.csv in the base folder, one line per row,
 * with cells joined by the configured export separator. Passing the same DataSet object as the
 * last call appends to the files, and any other object starts them over. PLU and ET can be
 * switched off through Utility flags. PLU prices are reformatted as numbers, and other tables
 * write only a few named columns. Returns false for a data set with no tables or on a write error.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Configuration;
using BrasaLor;

namespace MTOutput
{
    public class OutputCSVFile : IOutput
    {
        // The data set written last: the import hands its parser's one data set, emptied, to every
        // batch of a run, so the same set again is a later batch, appended to the run's files.
        private static DataSet lastDataSet;

        /// <summary>
        /// The line counts do not change the output.
        /// </summary>
        public bool Output(DataSet dataSet, long succeedLines, long failedLines)
        {
            return Output(dataSet);
        }

        public bool Output(DataSet dataSet) {
            if (dataSet.Tables.Count < 1)
            {
                return false;
            }

            string filePrefix = Utility.BaseDir + "\\Export_";
            // Reference comparison: a different DataSet with the same content still starts fresh
            // files.
            bool append = dataSet == lastDataSet;
            lastDataSet = dataSet;
            // Only the PLU and ET files are removed up front; each table's file is recreated below
            // unless its flag skips it. A later batch keeps them.
            if (!append)
            {
                // These deletes sit outside the try, so an exception here reaches the caller
                // instead of becoming false.
                File.Delete(Utility.BaseDir + "\\Export_PLU.csv");
                File.Delete(Utility.BaseDir + "\\Export_ET.csv");
            }

            string split = MTAutoImportManager.MTAutoImportSetting.Setting.Config.ImportParam.ExportSplit;
            // A literal backslash-t in the setting becomes a real tab.
            split = split.Replace("\\t", "\t");

            try
            {
                foreach (DataTable dataTable in dataSet.Tables)
                {
                    // The flag checks come before the file is created, so a skipped table leaves
                    // no file.
                    if (dataTable.TableName.ToUpper() == "ET" && Utility.HasET == false)
                        continue;

                    if (dataTable.TableName.ToUpper() == "PLU" && Utility.HasPLU == false)
                        continue;

                    // Create truncates an existing file, and Append creates the file if it is
                    // missing.
                    using (FileStream fs = new FileStream(filePrefix + dataTable.TableName + ".csv", append ? FileMode.Append : FileMode.Create))
                    {

                        foreach (DataRow valueRow in dataTable.Rows)
                        {
                            StringBuilder sb = new StringBuilder();
                            foreach (DataColumn col in dataTable.Columns)
                            {
                                // Embedded quotes are doubled, so ab"c becomes ab""c; the value
                                // itself is not wrapped in quotes.
                                string value = valueRow[col].ToString().Replace("\"", "\"\"");

                                // PLU writes every column; other tables write only the extra text,
                                // department and part columns, in column order.
                                if (dataTable.TableName.ToUpper() == "PLU")
                                {
                                    if (col.ColumnName.ToLower() == "vk_preis" || col.ColumnName.ToLower() == "vk_preis2")
                                    {
                                        if (value != "")
                                        {
                                            try
                                            {
                                                // Parsing and reformatting drops trailing zeros:
                                                // "12.50" is written as 12.5 in the current culture.
                                                sb.AppendFormat("{0}" + split, double.Parse(value));
                                            }
                                            catch
                                            {
                                                sb.AppendFormat("{0}" + split, value);
                                            }
                                        }
                                        else
                                        {
                                            sb.AppendFormat("{0}" + split, value);
                                        }
                                    }
                                    else
                                    {
                                        sb.AppendFormat("{0}" + split, value);
                                    }
                                }
                                else if (col.ColumnName.ToLower() == "extra_text_nr" || col.ColumnName.ToLower() == "departmentno")
                                {
                                    sb.AppendFormat("{0}" + split, value);
                                }
                                else if (col.ColumnName.ToLower() == "part_a" || col.ColumnName.ToLower() == "part_b" || col.ColumnName.ToLower() == "part_c" || col.ColumnName.ToLower() == "part_d")
                                {
                                    // Part columns get the "<p font=0>" prefix even when the value
                                    // is empty.
                                    sb.AppendFormat("<p font=0>{0}" + split, value);
                                }
                            }
                            // Drops the trailing separator; a row that wrote no columns is skipped.
                            if (sb.Length == 0)
                                continue;
                            // With split "," a built line "1,abc," becomes "1,abc".
                            string line = sb.ToString().Remove(sb.ToString().Length - split.Length);
                            // Lines end with LF only.
                            line += "\n";
                            // Encoding.Default ties the bytes to the machine's code page on .NET
                            // Framework.
                            fs.Write(Encoding.Default.GetBytes(line), 0, Encoding.Default.GetByteCount(line));
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Files already written for earlier tables stay on disk.
                return false;
            }

        }

        public bool Output(DataSet dataSet, long succeedLines, long failedLines, object Parameters)
        {
            return Output(dataSet);
        }
    }
}
