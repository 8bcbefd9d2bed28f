/*
 * Picks the Extra_Text_Nr for the PLU row being built. It uses the last rows of the ET and PLU
 * tables and returns the PLU number when the ET row is a part entry with the default text number.
 */
using System;
using System.Data;

namespace MTImportConfig.Relation
{
    public class ExtraNrRelation : IRelation
    {
        #region IRelation 成员

        public string Execue( DataSet dataSet, FieldEntity fieldEntity )
        {
            DataTable dtET = dataSet.Tables["ET"];
            DataTable dtPLU = dataSet.Tables["PLU"];

            // Both tables must exist and hold at least one row; with no rows, the index -1 throws.
            string pluNr = dtPLU.Rows[dataSet.Tables["PLU"].Rows.Count - 1]["plu_nr"].ToString();

            bool isPart = false;
            // Uses the same "part_" test as the HasET flag in ImportManagerForFile. For example, a
            // last ET row with Part_1 "A" and Extra_Text_Nr equal to FieldDefault returns the
            // PLU's plu_nr.
            foreach ( DataColumn dc in dtET.Columns )
            {
                if ( dc.ColumnName.ToLower().Contains( "part_" ) && dtET.Rows[dtET.Rows.Count - 1][dc].ToString() != "" )
                {
                    isPart = true;
                    break;
                }
            }
            if ( isPart && dtET.Rows[dtET.Rows.Count - 1]["Extra_Text_Nr"].ToString() == fieldEntity.FieldDefault )
            {
                return pluNr;
            }

            return dtPLU.Rows[dataSet.Tables["PLU"].Rows.Count - 1]["Extra_Text_Nr"].ToString();
        }


        #endregion
    }
}
