/*
 * Downloads one file from an FTP server into the local file toFile, using the URL, file name,
 * credentials and SSL flag from GetImportFileEntity. It returns true on success and false on any
 * failure without throwing, and DoWork reports that as a fetch error.
 */
using System;
using System.Net;
using System.IO;

namespace MTImport
{
    public class ImportFtpFile : AbstractImport
    {
        public override object Import( object args )
        {
            try
            {
                //导入FTP模式获取数据源文件
                ImportFileEntity entity = GetImportFileEntity();
                // The value returned by CheckUrlName is joined directly to the file name.
                string url = CheckUrlName( entity.ImportURL ) + entity.FileName;
                // No Method is set, so the request uses FtpWebRequest's default, which is a file
                // download.
                FtpWebRequest request = (FtpWebRequest) WebRequest.Create( url );
                request.Credentials = new NetworkCredential( entity.UserName, entity.Password );
                if ( entity.EnableSsl )
                {
                    request.EnableSsl = true;
                }
                using ( FtpWebResponse response = (FtpWebResponse) request.GetResponse() )
                {
                    Stream ftpStream = response.GetResponseStream();

                    // FileMode.CreateNew throws if the file exists, so any earlier copy is deleted
                    // first.
                    if ( File.Exists( toFile ) )
                    {
                        File.Delete( toFile );
                    }
                    byte[] buffer = new byte[1024 * 4];

                    using ( FileStream outputStream = new FileStream( toFile, FileMode.CreateNew ) )
                    {
                        // Copies in 4 KB chunks until Read returns 0. A failure midway leaves a
                        // partial file and returns false; the next call deletes that file before
                        // writing.
                        int count = 0;
                        do
                        {
                            count = ftpStream.Read( buffer, 0, buffer.Length );
                            if ( count > 0 )
                            {
                                outputStream.Write( buffer, 0, count );
                            }
                        } while ( count > 0 );
                    }
                    response.Close();
                }
                return true;
            }
            catch ( Exception )
            {
               return false;
            }
        }
    }
}
