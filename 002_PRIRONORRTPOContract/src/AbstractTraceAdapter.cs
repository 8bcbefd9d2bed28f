/*
 * Base class for adapters that import a trace file and configure the nine-column trace grid that
 * shows its records. Construction stores an OLE DB connection string for the Jet database
 * TraceManager.mdb, located in the entry assembly's folder, for derived classes to use.
 * GetControlInfo builds a ControlInfo from Config\TraceAdapter.ini, one section per column plus a
 * ControlInfo section for row editing. Hard-coded defaults cover absent keys. The import method
 * here returns true without reading anything; a subclass provides the work.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace PRIRONOR.RTPO.Contract
{
    public abstract class AbstractTraceAdapter : ITraceAdapter
    {
        /// <summary>
        /// Connection string shared with derived classes; set only by the constructor.
        /// </summary>
        public string m_strDBConnectString;

        /// <summary>
        /// Placeholder that succeeds unconditionally; subclasses override it to read
        /// strTraceFilePath.
        /// </summary>
        public virtual bool ImportTraceInfo(string strTraceFilePath)
        {
            return true;
        }

        public AbstractTraceAdapter()
        {
            // Folder of the running executable plus the database file name; the next line embeds
            // it as Data Source.
            m_strDBConnectString = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\TraceManager.mdb";
            m_strDBConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Jet OLEDB:Database Password=<db-password>;Data Source=" + m_strDBConnectString;
        }

        public ControlInfo GetControlInfo()
        {
            ControlInfo controlinfo = new ControlInfo();
            // Every slot starts null, so each gets a fresh ColumnInfo before any property is
            // assigned.
            for (int i = 0; i < controlinfo.Column.Length;++i )
            {
                controlinfo.Column[i] = new ColumnInfo();
            }

            // Exceptions from opening the file or from bool.Parse are swallowed, leaving the
            // remaining columns with ColumnInfo defaults (empty name, hidden, read-only) and the
            // row switches false.
            try
            {
                using (StreamReader sr = new StreamReader(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Config\\TraceAdapter.ini", Encoding.Default))
                {
                    INIFileAccessor iniFileAccessor = new INIFileAccessor(sr);

                    controlinfo.Column[0].Name = "TraceNo";
                    // TraceNo defaults to editable here, unlike in the PLU adapter.
                    controlinfo.Column[0].ReadOnly = bool.Parse(iniFileAccessor.GetValue("TraceNo", "ReadOnly", "false"));
                    controlinfo.Column[0].Visible = bool.Parse(iniFileAccessor.GetValue("TraceNo", "Visable", "true"));

                    controlinfo.Column[1].Name = "TraceInfo";
                    controlinfo.Column[1].ReadOnly = bool.Parse(iniFileAccessor.GetValue("TraceInfo", "ReadOnly", "true"));
                    controlinfo.Column[1].Visible = bool.Parse(iniFileAccessor.GetValue("TraceInfo", "Visable", "true"));

                    controlinfo.Column[2].Name = "PLUNo";
                    controlinfo.Column[2].ReadOnly = bool.Parse(iniFileAccessor.GetValue("PLUNo", "ReadOnly", "true"));
                    controlinfo.Column[2].Visible = bool.Parse(iniFileAccessor.GetValue("PLUNo", "Visable", "true"));

                    controlinfo.Column[3].Name = "PurchaseDate";
                    // PurchaseDate defaults to editable and visible. With TraceNo, TraceInfo and
                    // PLUNo, that makes four visible columns when the INI file is silent.
                    controlinfo.Column[3].ReadOnly = bool.Parse(iniFileAccessor.GetValue("PurchaseDate", "ReadOnly", "false"));
                    controlinfo.Column[3].Visible = bool.Parse(iniFileAccessor.GetValue("PurchaseDate", "Visable", "true"));

                    controlinfo.Column[4].Name = "PLUName";
                    controlinfo.Column[4].ReadOnly = bool.Parse(iniFileAccessor.GetValue("PLUName", "ReadOnly", "true"));
                    controlinfo.Column[4].Visible = bool.Parse(iniFileAccessor.GetValue("PLUName", "Visable", "false"));

                    controlinfo.Column[5].Name = "CustomerNo";
                    controlinfo.Column[5].ReadOnly = bool.Parse(iniFileAccessor.GetValue("CustomerNo", "ReadOnly", "true"));
                    controlinfo.Column[5].Visible = bool.Parse(iniFileAccessor.GetValue("CustomerNo", "Visable", "false"));

                    controlinfo.Column[6].Name = "CustomerName";
                    controlinfo.Column[6].ReadOnly = bool.Parse(iniFileAccessor.GetValue("CustomerName", "ReadOnly", "true"));
                    controlinfo.Column[6].Visible = bool.Parse(iniFileAccessor.GetValue("CustomerName", "Visable", "false"));

                    controlinfo.Column[7].Name = "Quantity";
                    controlinfo.Column[7].ReadOnly = bool.Parse(iniFileAccessor.GetValue("Quantity", "ReadOnly", "true"));
                    controlinfo.Column[7].Visible = bool.Parse(iniFileAccessor.GetValue("Quantity", "Visable", "false"));

                    controlinfo.Column[8].Name = "Weight";
                    controlinfo.Column[8].ReadOnly = bool.Parse(iniFileAccessor.GetValue("Weight", "ReadOnly", "true"));
                    controlinfo.Column[8].Visible = bool.Parse(iniFileAccessor.GetValue("Weight", "Visable", "false"));

                    // Adding and deleting rows stay disabled unless the ControlInfo section sets
                    // them to true.
                    controlinfo.AllowUserToAddRows = bool.Parse(iniFileAccessor.GetValue("ControlInfo", "AllowUserToAddRows", "false"));
                    controlinfo.AllowUserToDeleteRows = bool.Parse(iniFileAccessor.GetValue("ControlInfo", "AllowUserToDeleteRows", "false"));
                }
            }
            catch
            { 
            }

            return controlinfo;
        }
    }
}
