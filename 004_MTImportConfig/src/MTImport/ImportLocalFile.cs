/*
 * Copies the configured source file over the shared local import file and returns a boxed bool
 * that reports success.
 */
using System;
using System.IO;

namespace MTImport
{
    /// <summary>
    /// 从本机文件导入
    /// </summary>
    public class ImportLocalFile : AbstractImport
    {
        public override object Import(object args)
        {
            ImportFileEntity entity = GetImportFileEntity();
            // CheckUrlName appends "/" when it is missing, so folder "C:\in" and name "a.csv" give
            // "C:\in/a.csv".
            string fromFile = CheckUrlName(entity.ImportURL) + entity.FileName;
            if (String.IsNullOrEmpty(fromFile))
            {
                return false;
            }
            if (!File.Exists(fromFile))
            {
                return false;
            }
            try
            {
                // Overwrites the previous import file; any copy error becomes false.
                File.Copy(fromFile, this.toFile, true);
            }
            catch (Exception ex)
            {
                return false;
            }
            if (!File.Exists(this.toFile))
            {
                return false;
            }
            return true;
        }
    }
}
