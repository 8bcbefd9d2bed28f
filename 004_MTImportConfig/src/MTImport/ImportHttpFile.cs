/*
 * Downloads one remote file over HTTP to the local path toFile, deleting any file already there,
 * and returns true or false instead of throwing.
 */
namespace MTImport
{
    using System;
    using System.IO;
    using System.Net;

    /// <summary>
    /// 导入Http文档类
    /// </summary>
    public class ImportHttpFile : AbstractImport
    {
        /// <inheritdoc/>
        public override object Import(object args)
        {
            try
            {
                ImportFileEntity fileEntity = GetImportFileEntity();

                if (File.Exists(toFile))
                {
                    File.Delete(toFile);
                }

                WebClient webClient = new WebClient();
                // The URL is CheckUrlName applied to ImportURL, followed directly by FileName.
                string url = CheckUrlName(fileEntity.ImportURL) + fileEntity.FileName;
                webClient.DownloadFile(url, toFile);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
