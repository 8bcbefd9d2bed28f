/*
 * Provides the base for output writers and the helpers they share. AbstractOutput leaves Output to
 * subclasses. It offers two helpers that test a DataTable for a fixed list of column names and
 * return the answers as a PLUColumnsExist or ETColumnsExist flag object. A subclass can read those
 * flags instead of the table's column collection. The flag objects are snapshots: columns added or
 * removed afterwards are not reflected. UpdateDatas separately pairs a file ID with the row
 * indexes, grouped by table index, that are marked for update.
 */
using System;
using System.Collections.Generic;
using System.Data;

using PRIRONOR.Framework.LogManager;
using BrasaLor;

namespace MTOutput
{
    /// <summary>
    /// Declares IOutput but implements only the column helpers. Output stays abstract, so every
    /// concrete writer supplies it.
    /// </summary>
    public abstract class AbstractOutput : IOutput
    {
        /// <summary>
        /// The caller passes the succeeded and failed line counts alongside the data. Parameters is
        /// typed object, so each subclass casts it to whatever it expects.
        /// </summary>
        public abstract bool Output(DataSet dataSet, long succeedLines, long failedLines, object Parameters);

        /// <summary>
        /// Each flag is the result of one Columns.Contains call, and an absent column leaves its
        /// flag false. For example, a table with only plu_nr and VK_Preis yields ContainsPlu_nr and
        /// ContainsVK_Preis true and every other flag false. The table must not be null, since its
        /// Columns property is read for every flag.
        /// </summary>
        protected PLUColumnsExist CheckPLUColumnsExistence(DataTable table)
        {
            // Each string literal is the column name actually tested. The property name only
            // mirrors it, for example ContainsPlu_nr tests "plu_nr". Adding a column means adding
            // both a property on PLUColumnsExist and a line here. Without the line, the new flag
            // stays false.
            return new PLUColumnsExist()
            {
                ContainsPlu_nr = table.Columns.Contains("plu_nr"),
                ContainsEAN_Nr = table.Columns.Contains("EAN_Nr"),
                ContainsFest_Gew = table.Columns.Contains("Fest_Gew"),
                ContainsTara_Nr = table.Columns.Contains("Tara_Nr"),
                ContainsWgr = table.Columns.Contains("Wgr"),
                ContainsStueck = table.Columns.Contains("Stueck"),
                ContainsByCounts = table.Columns.Contains("ByCounts"),
                ContainsExtra_Text_Nr = table.Columns.Contains("Extra_Text_Nr"),
                ContainsHalt_Dat_Offset = table.Columns.Contains("Halt_Dat_Offset"),
                ContainsVerk_Dat_Offset = table.Columns.Contains("Verk_Dat_Offset"),
                ContainsPriceRuleNr = table.Columns.Contains("PriceRuleNr"),
                ContainsPackOnPrintFlag = table.Columns.Contains("PackOnPrintFlag"),
                ContainsSellByPrintFlag = table.Columns.Contains("SellByPrintFlag"),
                ContainsBestBeforeFlag = table.Columns.Contains("BestBeforeFlag"),
                ContainsPriceOpenFlag = table.Columns.Contains("PriceOpenFlag"),
                ContainsDiscountFlag = table.Columns.Contains("DiscountFlag"),
                ContainsNF_Nr = table.Columns.Contains("NF_Nr"),
                ContainsGraphicID = table.Columns.Contains("GraphicID"),
                ContainsSafeHandlingID = table.Columns.Contains("SafeHandlingID"),
                ContainsSA_Nr = table.Columns.Contains("SA_Nr"),
                ContainsUnit = table.Columns.Contains("Unit"),
                ContainsCount_No = table.Columns.Contains("Count_No"),
                ContainsStoreLogoID = table.Columns.Contains("StoreLogoID"),
                ContainsTax_No = table.Columns.Contains("Tax_No"),
                ContainsOperator_No = table.Columns.Contains("Operator_No"),
                ContainsDelFlag = table.Columns.Contains("DelFlag"),
                ContainsSP_Begin_Date = table.Columns.Contains("SP_Begin_Date"),
                ContainsSP_End_Date = table.Columns.Contains("SP_End_Date"),
                ContainsSP_Begin_Time = table.Columns.Contains("SP_Begin_Time"),
                ContainsSP_End_Time = table.Columns.Contains("SP_End_Time"),
                ContainsSpecial_Price = table.Columns.Contains("Special_Price"),
                ContainsTraceability_Flag = table.Columns.Contains("Traceability_Flag"),
                ContainsCategory = table.Columns.Contains("Category"),
                ContainsArt_Bez = table.Columns.Contains("Art_Bez"),
                ContainsArt_Bez2 = table.Columns.Contains("Art_Bez2"),
                ContainsArt_Bez3 = table.Columns.Contains("Art_Bez3"),
                ContainsArt_Bez4 = table.Columns.Contains("Art_Bez4"),
                ContainsVK_Preis = table.Columns.Contains("VK_Preis"),
                ContainsVK_Preis2 = table.Columns.Contains("VK_Preis2"),
                ContainsVK_Preis3 = table.Columns.Contains("VK_Preis3"),
                ContainsVK_Preis4 = table.Columns.Contains("VK_Preis4"),
                ContainsVK_Preis5 = table.Columns.Contains("VK_Preis5"),
                ContainsVK_Preis6 = table.Columns.Contains("VK_Preis6"),
                ContainsLabel_Nr = table.Columns.Contains("Label_Nr"),
                ContainsLabel_Nr2 = table.Columns.Contains("Label_Nr2"),
                ContainsLabel_Nr3 = table.Columns.Contains("Label_Nr3"),
                ContainsLabel_Nr4 = table.Columns.Contains("Label_Nr4"),
                ContainsLabel_Nr5 = table.Columns.Contains("Label_Nr5"),
                ContainsDepartmentNO = table.Columns.Contains("DepartmentNO"),
                ContainsStoreNo = table.Columns.Contains("StoreNo"),
                ContainsSequenceNo = table.Columns.Contains("SequenceNo"),
                ContainsOriginCN = table.Columns.Contains("OriginCN"),
                ContainsOriginEN = table.Columns.Contains("OriginEN"),
                ContainsIngredientsCN = table.Columns.Contains("IngredientsCN"),
                ContainsIngredientsEN = table.Columns.Contains("IngredientsEN"),
                ContainsStorageConditionCN = table.Columns.Contains("StorageConditionCN"),
                ContainsStorageConditionEN = table.Columns.Contains("StorageConditionEN")
            };
        }

        /// <summary>
        /// Works like CheckPLUColumnsExistence over the 15 names below. Extra_Text_Nr, DelFlag and
        /// DepartmentNO are tested here as well, each on its own, so their answers depend on the
        /// table passed in.
        /// </summary>
        protected ETColumnsExist CheckETColumnsExistence(DataTable table)
        {
            return new ETColumnsExist()
            {
                ContainsExtra_Text_Nr = table.Columns.Contains("Extra_Text_Nr"),
                ContainsPart_a = table.Columns.Contains("part_a"),
                ContainsPart_b = table.Columns.Contains("part_b"),
                ContainsPart_c = table.Columns.Contains("part_c"),
                ContainsPart_d = table.Columns.Contains("part_d"),
                ContainsEtIndex1 = table.Columns.Contains("EtIndex1"),
                ContainsEtIndex2 = table.Columns.Contains("EtIndex2"),
                ContainsEtIndex3 = table.Columns.Contains("EtIndex3"),
                ContainsEtIndex4 = table.Columns.Contains("EtIndex4"),
                ContainsETFont1 = table.Columns.Contains("ETFont1"),
                ContainsETFont2 = table.Columns.Contains("ETFont2"),
                ContainsETFont3 = table.Columns.Contains("ETFont3"),
                ContainsETFont4 = table.Columns.Contains("ETFont4"),
                ContainsDelFlag = table.Columns.Contains("DelFlag"),
                ContainsDepartmentNO = table.Columns.Contains("DepartmentNO")
            };
        }
    }

    /// <summary>
    /// Every flag is an auto-property that defaults to false. A new ETColumnsExist therefore
    /// reports no columns until CheckETColumnsExistence fills it.
    /// </summary>
    public class ETColumnsExist
    {
        public bool ContainsExtra_Text_Nr
        {
            get;
            set;
        }

        /// <summary>
        /// Paired with the lowercase column name "part_a". The same pattern applies to part_b,
        /// part_c and part_d.
        /// </summary>
        public bool ContainsPart_a
        {
            get;
            set;
        }

        public bool ContainsPart_b
        {
            get;
            set;
        }

        public bool ContainsPart_c
        {
            get;
            set;
        }

        public bool ContainsPart_d
        {
            get;
            set;
        }

        /// <summary>
        /// EtIndex1..4 and ETFont1..4 are separate flags, one per numbered column. A table may
        /// carry some numbers and not others.
        /// </summary>
        public bool ContainsEtIndex1
        {
            get;
            set;
        }

        public bool ContainsEtIndex2
        {
            get;
            set;
        }

        public bool ContainsEtIndex3
        {
            get;
            set;
        }

        public bool ContainsEtIndex4
        {
            get;
            set;
        }

        public bool ContainsETFont1
        {
            get;
            set;
        }

        public bool ContainsETFont2
        {
            get;
            set;
        }

        public bool ContainsETFont3
        {
            get;
            set;
        }

        public bool ContainsETFont4
        {
            get;
            set;
        }

        /// <summary>
        /// This flag and ContainsDepartmentNO repeat flags that PLUColumnsExist also has, but the
        /// two objects are filled separately.
        /// </summary>
        public bool ContainsDelFlag
        {
            get;
            set;
        }

        public bool ContainsDepartmentNO
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Holds one flag per column name tested by CheckPLUColumnsExistence, in the same order. Each
    /// flag defaults to false on a fresh instance.
    /// </summary>
    public class PLUColumnsExist
    {
        /// <summary>
        /// Tests the lowercase name "plu_nr", unlike most other names here, which are mixed case.
        /// </summary>
        public bool ContainsPlu_nr
        {
            get;
            set;
        }

        public bool ContainsEAN_Nr
        {
            get;
            set;
        }

        public bool ContainsFest_Gew
        {
            get;
            set;
        }

        public bool ContainsTara_Nr
        {
            get;
            set;
        }

        public bool ContainsWgr
        {
            get;
            set;
        }

        public bool ContainsStueck
        {
            get;
            set;
        }

        public bool ContainsByCounts
        {
            get;
            set;
        }

        public bool ContainsExtra_Text_Nr
        {
            get;
            set;
        }

        public bool ContainsHalt_Dat_Offset
        {
            get;
            set;
        }

        public bool ContainsVerk_Dat_Offset
        {
            get;
            set;
        }

        public bool ContainsPriceRuleNr
        {
            get;
            set;
        }

        public bool ContainsPackOnPrintFlag
        {
            get;
            set;
        }

        public bool ContainsSellByPrintFlag
        {
            get;
            set;
        }

        public bool ContainsBestBeforeFlag
        {
            get;
            set;
        }

        public bool ContainsPriceOpenFlag
        {
            get;
            set;
        }

        public bool ContainsDiscountFlag
        {
            get;
            set;
        }

        public bool ContainsNF_Nr
        {
            get;
            set;
        }

        public bool ContainsGraphicID
        {
            get;
            set;
        }

        public bool ContainsSafeHandlingID
        {
            get;
            set;
        }

        public bool ContainsSA_Nr
        {
            get;
            set;
        }

        public bool ContainsUnit
        {
            get;
            set;
        }

        public bool ContainsCount_No
        {
            get;
            set;
        }

        public bool ContainsStoreLogoID
        {
            get;
            set;
        }

        public bool ContainsTax_No
        {
            get;
            set;
        }

        public bool ContainsOperator_No
        {
            get;
            set;
        }

        public bool ContainsDelFlag
        {
            get;
            set;
        }

        /// <summary>
        /// The four special-period flags (begin and end date, begin and end time) are independent,
        /// so any subset may be true.
        /// </summary>
        public bool ContainsSP_Begin_Date
        {
            get;
            set;
        }

        public bool ContainsSP_End_Date
        {
            get;
            set;
        }

        public bool ContainsSP_Begin_Time
        {
            get;
            set;
        }

        public bool ContainsSP_End_Time
        {
            get;
            set;
        }

        public bool ContainsSpecial_Price
        {
            get;
            set;
        }

        public bool ContainsTraceability_Flag
        {
            get;
            set;
        }

        public bool ContainsCategory
        {
            get;
            set;
        }

        /// <summary>
        /// Numbered series start unsuffixed and continue from 2: Art_Bez to Art_Bez4, VK_Preis to
        /// VK_Preis6, and Label_Nr to Label_Nr5.
        /// </summary>
        public bool ContainsArt_Bez
        {
            get;
            set;
        }

        public bool ContainsArt_Bez2
        {
            get;
            set;
        }

        public bool ContainsArt_Bez3
        {
            get;
            set;
        }

        public bool ContainsArt_Bez4
        {
            get;
            set;
        }

        public bool ContainsVK_Preis
        {
            get;
            set;
        }

        public bool ContainsVK_Preis2
        {
            get;
            set;
        }

        public bool ContainsVK_Preis3
        {
            get;
            set;
        }

        public bool ContainsVK_Preis4
        {
            get;
            set;
        }

        public bool ContainsVK_Preis5
        {
            get;
            set;
        }

        public bool ContainsVK_Preis6
        {
            get;
            set;
        }

        public bool ContainsLabel_Nr
        {
            get;
            set;
        }

        public bool ContainsLabel_Nr2
        {
            get;
            set;
        }

        public bool ContainsLabel_Nr3
        {
            get;
            set;
        }

        public bool ContainsLabel_Nr4
        {
            get;
            set;
        }

        public bool ContainsLabel_Nr5
        {
            get;
            set;
        }

        public bool ContainsDepartmentNO
        {
            get;
            set;
        }

        public bool ContainsStoreNo
        {
            get;
            set;
        }

        public bool ContainsSequenceNo
        {
            get;
            set;
        }

        /// <summary>
        /// Each content field has a CN and an EN column with separate flags, so a table may carry
        /// one language without the other.
        /// </summary>
        public bool ContainsOriginCN
        {
            get;
            set;
        }

        public bool ContainsOriginEN
        {
            get;
            set;
        }

        public bool ContainsIngredientsCN
        {
            get;
            set;
        }

        public bool ContainsIngredientsEN
        {
            get;
            set;
        }

        public bool ContainsStorageConditionCN
        {
            get;
            set;
        }

        public bool ContainsStorageConditionEN
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Pairs a file ID with row indexes grouped by table index. For example, rows 3 and 7 of table
    /// 0 are stored as {0: [3, 7]}.
    /// </summary>
    public class UpdateDatas
    {
        string m_strFileID;

        /// <summary>
        /// 需要更新的行,KEY为表索引，List<int>为需要更新的行的索引
        /// </summary>
        Dictionary<int, List<int>> m_dictNeedUpdateDatas;

        /// <summary>
        /// The dictionary is created here, so NeedUpdateDatas is never null on a new instance. The
        /// file ID starts empty.
        /// </summary>
        public UpdateDatas()
        {
            m_strFileID = string.Empty;
            m_dictNeedUpdateDatas = new Dictionary<int, List<int>>();
        }

        public string FileID
        {
            get { return m_strFileID; }
            set { m_strFileID = value; }
        }

        /// <summary>
        /// The property only has a getter, so the dictionary itself cannot be replaced, but callers
        /// add to it directly. Reading a table index that has no entry throws KeyNotFoundException.
        /// Nothing prevents duplicate row indexes within a list.
        /// </summary>
        public Dictionary<int, List<int>> NeedUpdateDatas
        {
            get { return m_dictNeedUpdateDatas; }
        }

    }
}
