/*
 * Relation that derives BestBeforeFlag for the last PLU row from Verk_Dat_Offset. An offset of
 * "-999" is rewritten to "0" in the row and "0" is returned, while a null or any other offset
 * returns the row's current BestBeforeFlag as text.
 */
namespace MTImportConfig.Relation
{
    public class BestBeforeFlagRelation : IRelation
    {
        /// <summary>
        /// 头文件P表字段，Verk_Dat_Offset = -999，则Verk_Dat_Offset = 0，BestBeforeFlag = 0
        /// </summary>
        /// <param name="dataSet"></param>
        /// <param name="fieldEntity"></param>
        /// <returns></returns>
        public string Execue(System.Data.DataSet dataSet,FieldEntity fieldEntity)
        {
            System.Data.DataTable dt = dataSet.Tables["PLU"];
            // Requires a PLU table with at least one row.
            if (dt.Rows[dt.Rows.Count - 1].IsNull("Verk_Dat_Offset"))
            {
                return dt.Rows[dt.Rows.Count - 1]["BestBeforeFlag"].ToString();
            }
            if (dt.Rows[dt.Rows.Count - 1]["Verk_Dat_Offset"].ToString() == "-999")
            {
                dt.Rows[dt.Rows.Count - 1]["Verk_Dat_Offset"] = "0";
                return "0";
            }
            else
            {
                return dt.Rows[dt.Rows.Count - 1]["BestBeforeFlag"].ToString();
            }
        }
    }
}
