/*
 * Holds the file name, target URL, login and SSL flag for one file import. The strings start as
 * null and EnableSsl starts false, with no validation on assignment.
 */
namespace MTImport
{
    public class ImportFileEntity
    {
        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private string _importURL;
        public string ImportURL
        {
            get { return _importURL; }
            set { _importURL = value; }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        private bool _enableSsl;
        public bool EnableSsl
        {
            get { return _enableSsl; }
            set { _enableSsl = value; }
        }
    }
}
