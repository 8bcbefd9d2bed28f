/*
 * Relation for SellByPrintFlag on the newest PLU row, driven by Halt_Dat_Offset. The value "-999"
 * is changed in place to "0" and "0" comes back; a null or any other offset returns the existing
 * SellByPrintFlag as text.
 */
namespace MTImportConfig.Relation
{
    public class SellByPrintFlagRelation : IRelation
    {
        /// <summary>
        /// 头文件P表字段，Halt_Dat_Offset = -999，则Halt_Dat_Offset = 0，SellByPrintFlag = 0
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="fieldEntity"></param>
        /// <returns></returns>
        public string Execue(System.Data.DataSet dataSet, FieldEntity fieldEntity)
        {
            System.Data.DataTable dt = dataSet.Tables["PLU"];
            if (dt.Rows[dt.Rows.Count - 1].IsNull("Halt_Dat_Offset"))
            {
                return dt.Rows[dt.Rows.Count - 1]["SellByPrintFlag"].ToString();
            }
            if (dt.Rows[dt.Rows.Count - 1]["Halt_Dat_Offset"].ToString() == "-999")
            {
                // Writing the offset back changes the data set, not just the return value.
                dt.Rows[dt.Rows.Count - 1]["Halt_Dat_Offset"] = "0";
                return "0";
            }
            else
            {
                return dt.Rows[dt.Rows.Count - 1]["SellByPrintFlag"].ToString();
            }
        }
    }
}
