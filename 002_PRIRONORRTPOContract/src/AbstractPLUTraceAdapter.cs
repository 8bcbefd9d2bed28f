/*
 * Base class for adapters that import a PLU trace file and describe how a nine-column trace grid
 * should look. The constructor builds an OLE DB connection string for a Jet database file beside
 * the entry assembly and stores it in a public field for derived classes. GetControlInfo reads
 * per-column ReadOnly and visibility flags, and the add/delete row switches, from an INI file in
 * the Config folder. It fills in code defaults for any key the file lacks. ImportPLUTraceInfo only
 * reports success here, so the real import comes from a derived class's override.
 */
using System.IO;
using System.Reflection;
using System.Text;

namespace PRIRONOR.RTPO.Contract
{
    public abstract class AbstractPLUTraceAdapter : IPLUTraceAdapter
    {
        /// <summary>
        /// Full OLE DB connection string, assigned once in the constructor; derived classes read it
        /// to reach the trace database.
        /// </summary>
        public string m_strDBConnectString;

        /// <summary>
        /// Does no work and returns true; an override supplies the actual import of the file at
        /// strTraceFilePath.
        /// </summary>
        public virtual bool ImportPLUTraceInfo(string strTraceFilePath)
        {
            return true;
        }

        public AbstractPLUTraceAdapter()
        {
            // The database path is built first and then wrapped, so the Data Source part is the
            // entry assembly's folder plus TraceManager.mdb.
            m_strDBConnectString = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\TraceManager.mdb";
            m_strDBConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;User ID=Admin;Jet OLEDB:Database Password=<db-password>;Data Source=" + m_strDBConnectString;
        }

        public ControlInfo GetControlInfo()
        {
            ControlInfo controlinfo = new ControlInfo();
            // ControlInfo allocates nine null slots, so each needs a ColumnInfo before its fields
            // are set below.
            for (int i = 0; i < controlinfo.Column.Length; ++i)
            {
                controlinfo.Column[i] = new ColumnInfo();
            }

            // Any failure, such as a missing file or a value bool.Parse rejects, lands in the
            // empty catch and stops filling at that point. Columns not yet reached keep the
            // ColumnInfo defaults of empty name, hidden and read-only, so with no file every name
            // is empty.
            try
            {
                using (StreamReader sr = new StreamReader(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + "\\Config\\PLUTraceAdapter.ini", Encoding.Default))
                {
                    INIFileAccessor iniFileAccessor = new INIFileAccessor(sr);

                    controlinfo.Column[0].Name = "TraceNo";
                    // Each flag is read from the section named after the column. The visibility
                    // key is spelled Visable, and the third argument is used when the key or
                    // section is absent. Here only TraceNo, TraceInfo and PLUNo default to
                    // visible, and every column defaults to read-only.
                    controlinfo.Column[0].ReadOnly = bool.Parse(iniFileAccessor.GetValue("TraceNo", "ReadOnly", "true"));
                    controlinfo.Column[0].Visible = bool.Parse(iniFileAccessor.GetValue("TraceNo", "Visable", "true"));

                    controlinfo.Column[1].Name = "TraceInfo";
                    controlinfo.Column[1].ReadOnly = bool.Parse(iniFileAccessor.GetValue("TraceInfo", "ReadOnly", "true"));
                    controlinfo.Column[1].Visible = bool.Parse(iniFileAccessor.GetValue("TraceInfo", "Visable", "true"));

                    controlinfo.Column[2].Name = "PLUNo";
                    controlinfo.Column[2].ReadOnly = bool.Parse(iniFileAccessor.GetValue("PLUNo", "ReadOnly", "true"));
                    controlinfo.Column[2].Visible = bool.Parse(iniFileAccessor.GetValue("PLUNo", "Visable", "true"));

                    controlinfo.Column[3].Name = "PurchaseDate";
                    controlinfo.Column[3].ReadOnly = bool.Parse(iniFileAccessor.GetValue("PurchaseDate", "ReadOnly", "true"));
                    controlinfo.Column[3].Visible = bool.Parse(iniFileAccessor.GetValue("PurchaseDate", "Visable", "false"));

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

                    // Row switches come from the ControlInfo section and default to false.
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
