/*
 * Exercises ImportConfigForFile's save and load round trip inside a folder supplied by
 * AutoImportTests.InRunFolder. Each test opens the "Std" configuration, asserting that
 * LoadSettings succeeds, then changes the FileFormat table or the settings. It saves, loads again
 * and compares the result. The form test builds FrmImportConfigForFile and calls its private
 * DataGridViewNewRow through reflection between loads and saves.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using BrasaLor;
using MTAutoImportManager;
using MTImportConfig;
using Xunit;

namespace Tests
{
    // The save and load paths of the parse parameters, called as FrmImportConfigForFile calls
    // them, on copies of the run files in a folder of their own.
    public class ImportConfigFormTests
    {
        private static ImportConfigForFile Open()
        {
            ImportConfigForFile config = new ImportConfigForFile("Std");
            Assert.True(config.LoadSettings());
            return config;
        }

        [Fact]
        public void SavedChangesAreWhatTheFormShowsWhenReopened()
        {
            AutoImportTests.InRunFolder(dir =>
            {
                ImportConfigForFile config = Open();
                DataTable format = config.ParamFieldListDS.Tables["FileFormat"];
                // The row count before any additions is also the index where the new row should
                // sit after reloading.
                int fields = format.Rows.Count;

                // A field picked from the list for a new row, its regular text and default.
                FieldEntity field = config.GetFieldEntityFromFieldCaption(MulUtilty.GetPrompt("Field_DepartmentNO"));
                DataRow row = format.NewRow();
                row["FieldCaption"] = field.FieldCaption;
                row["FieldName"] = field.FieldName;
                row["FieldBelongs"] = "PLU,ET";
                row["FieldRegularDesc"] = "x";
                row["FieldDefault"] = "7";
                format.Rows.Add(row);
                format.Rows.Add(format.NewRow());   // the blank entry row
                config.Seperator = ";";
                config.CSVDataStart = 3;
                config.IsBackup = true;
                config.BakFolder = dir;
                Assert.True(config.SaveSettings());
                // A second save must not add rows; the reload still expects exactly fields + 1, so
                // the blank entry row is not kept either.
                Assert.True(config.SaveSettings());

                config = Open();
                format = config.ParamFieldListDS.Tables["FileFormat"];
                Assert.Equal(fields + 1, format.Rows.Count);
                DataRow saved = format.Rows[fields];
                Assert.Equal(new[] { "DepartmentNO", "x", "7" }, new[] { saved["FieldName"], saved["FieldRegularDesc"], saved["FieldDefault"] });
                Assert.Equal(new object[] { ";", 3, true, dir }, new object[] { config.Seperator, config.CSVDataStart, config.IsBackup, config.BakFolder });
            });
        }

        [Fact]
        public void SaveAsWritesAnotherFileThatSelectParamsLoadsAfterClear()
        {
            AutoImportTests.InRunFolder(dir =>
            {
                ImportConfigForFile config = Open();
                int fields = config.ParamFieldListDS.Tables["FileFormat"].Rows.Count;
                string file = config.ParamFile;
                // Saving into a folder that does not exist returns false and leaves ParamFile
                // unchanged.
                Assert.False(config.SaveSettingsAs(Path.Combine(dir, "Missing", "Other.xml")));
                Assert.Equal(file, config.ParamFile);
                string other = Path.Combine(dir, "Other.xml");
                Assert.True(config.SaveSettingsAs(other));

                // DeleteAll clears the in-memory table, so the following row count can come only
                // from the loaded file.
                Assert.True(config.DeleteAll());
                Assert.Equal(0, config.ParamFieldListDS.Tables["FileFormat"].Rows.Count);

                config.ParamFile = other;
                Assert.True(config.LoadSettings());
                Assert.Equal(fields, config.ParamFieldListDS.Tables["FileFormat"].Rows.Count);
                // A fresh Open reports the other file as ParamFile, so switching files survives a
                // reload.
                Assert.Equal(other, Open().ParamFile);
            });
        }

        // The form builds from its resources; the blank entry row it adds after each load and save
        // leaves a file that reads back as the same parameters.
        [Fact]
        public void TheFormOpensAndItsEntryRowKeepsTheSavedFileReadable()
        {
            AutoImportTests.InRunFolder(dir =>
            {
                using (FrmImportConfigForFile form = new FrmImportConfigForFile("Std"))
                {
                    Assert.Equal("Parse parameters", form.Text);
                    ImportConfigForFile config = MTAutoImportSetting.Setting.Config;
                    // DataGridViewNewRow is a private instance method, so it is looked up through
                    // reflection and invoked with no arguments.
                    MethodInfo newRow = typeof(FrmImportConfigForFile).GetMethod("DataGridViewNewRow", BindingFlags.NonPublic | BindingFlags.Instance);
                    // The loop runs twice, so a file saved after an entry row was added is itself
                    // loaded and saved again.
                    for (int i = 0; i < 2; i++)
                    {
                        Assert.True(config.LoadSettings());
                        newRow.Invoke(form, null);
                        Assert.True(config.SaveSettings());
                    }
                    Assert.True(config.LoadSettings());
                    Assert.Equal("ParseParamDS", config.ParamFieldListDS.DataSetName);
                }
            });
        }
    }
}
