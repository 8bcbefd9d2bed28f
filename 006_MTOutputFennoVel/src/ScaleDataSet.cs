using System.Data;

namespace MTOutput
{
    /// <summary>
    /// The typed DataSet the output plug-ins write the scale database through: tables ET
    /// (bpro_extra_txt_rec) and PLU (bpro_plu_data_rec1a), read from ScaleDataSet.xsd, which each
    /// plug-in embeds. Each plug-in names it in its own namespace (FennoVelDataSet, AutoDownDataSet).
    /// </summary>
    internal class ScaleDataSet : DataSet
    {
        public ScaleDataSet()
        {
            ReadXmlSchema(typeof(ScaleDataSet).Assembly.GetManifestResourceStream("ScaleDataSet.xsd"));
        }
    }
}
