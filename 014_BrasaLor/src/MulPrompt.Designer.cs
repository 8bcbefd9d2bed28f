namespace BrasaLor {
    /// <summary>
    ///   一个强类型的资源类，用于查找本地化的字符串等。
    /// </summary>
    // 此类是由 StronglyTypedResourceBuilder
    // 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
    // 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
    // (以 /str 作为命令选项)，或重新生成 VS 项目。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MulPrompt {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MulPrompt() {
        }
        
        /// <summary>
        ///   返回此类使用的缓存的 ResourceManager 实例。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BrasaLor.MulPrompt", typeof(MulPrompt).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此强类型的资源类，为所有资源查找
        ///   重写当前线程的 CurrentUICulture 属性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查找类似 Artikel 1 的本地化字符串。
        /// </summary>
        internal static string Field_Art_Bez {
            get {
                return ResourceManager.GetString("Field_Art_Bez", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Artikel 1 translation 2 的本地化字符串。
        /// </summary>
        internal static string Field_Art_Bez2 {
            get {
                return ResourceManager.GetString("Field_Art_Bez2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Artikel 1 translation 3 的本地化字符串。
        /// </summary>
        internal static string Field_Art_Bez3 {
            get {
                return ResourceManager.GetString("Field_Art_Bez3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Artikel 1 translation 4 的本地化字符串。
        /// </summary>
        internal static string Field_Art_Bez4 {
            get {
                return ResourceManager.GetString("Field_Art_Bez4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Best before flag of Product 的本地化字符串。
        /// </summary>
        internal static string Field_BestBeforeFlag {
            get {
                return ResourceManager.GetString("Field_BestBeforeFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The number of pack type for the product 的本地化字符串。
        /// </summary>
        internal static string Field_ByCounts {
            get {
                return ResourceManager.GetString("Field_ByCounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Category number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Category {
            get {
                return ResourceManager.GetString("Field_Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The product is prepacked? 的本地化字符串。
        /// </summary>
        internal static string Field_ContainET {
            get {
                return ResourceManager.GetString("Field_ContainET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Counter for labels for plu 的本地化字符串。
        /// </summary>
        internal static string Field_Count_No {
            get {
                return ResourceManager.GetString("Field_Count_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Department of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_DepartmentNO {
            get {
                return ResourceManager.GetString("Field_DepartmentNO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Discount flag of Product 的本地化字符串。
        /// </summary>
        internal static string Field_DiscountFlag {
            get {
                return ResourceManager.GetString("Field_DiscountFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 EAN codenumber of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_EAN_Nr {
            get {
                return ResourceManager.GetString("Field_EAN_Nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Text1 font 的本地化字符串。
        /// </summary>
        internal static string Field_ETFont1 {
            get {
                return ResourceManager.GetString("Field_ETFont1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Text2 font 的本地化字符串。
        /// </summary>
        internal static string Field_ETFont2 {
            get {
                return ResourceManager.GetString("Field_ETFont2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Text3 font 的本地化字符串。
        /// </summary>
        internal static string Field_ETFont3 {
            get {
                return ResourceManager.GetString("Field_ETFont3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Text4 font 的本地化字符串。
        /// </summary>
        internal static string Field_ETFont4 {
            get {
                return ResourceManager.GetString("Field_ETFont4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 weight element id 的本地化字符串。
        /// </summary>
        internal static string Field_EtIndex1 {
            get {
                return ResourceManager.GetString("Field_EtIndex1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 seller numer element id 的本地化字符串。
        /// </summary>
        internal static string Field_EtIndex2 {
            get {
                return ResourceManager.GetString("Field_EtIndex2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 company name element id 的本地化字符串。
        /// </summary>
        internal static string Field_EtIndex3 {
            get {
                return ResourceManager.GetString("Field_EtIndex3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 supplier address element id 的本地化字符串。
        /// </summary>
        internal static string Field_EtIndex4 {
            get {
                return ResourceManager.GetString("Field_EtIndex4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Extra Text Number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Extra_Text_Nr {
            get {
                return ResourceManager.GetString("Field_Extra_Text_Nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Net weight of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Fest_Gew {
            get {
                return ResourceManager.GetString("Field_Fest_Gew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Font code of Translation 1。 的本地化字符串。
        /// </summary>
        internal static string Field_font_a {
            get {
                return ResourceManager.GetString("Field_font_a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Font code of Translation 2。 的本地化字符串。
        /// </summary>
        internal static string Field_font_b {
            get {
                return ResourceManager.GetString("Field_font_b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Font code of Translation 3。 的本地化字符串。
        /// </summary>
        internal static string Field_font_c {
            get {
                return ResourceManager.GetString("Field_font_c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Font of Translation 4。 的本地化字符串。
        /// </summary>
        internal static string Field_font_d {
            get {
                return ResourceManager.GetString("Field_font_d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Graphic Mapping number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_GraphicID {
            get {
                return ResourceManager.GetString("Field_GraphicID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 displacement of sell date 的本地化字符串。
        /// </summary>
        internal static string Field_Halt_Dat_Offset {
            get {
                return ResourceManager.GetString("Field_Halt_Dat_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Label layout 1 number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Label_Nr {
            get {
                return ResourceManager.GetString("Field_Label_Nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Label layout 2 number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Label_Nr2 {
            get {
                return ResourceManager.GetString("Field_Label_Nr2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Label layout 3 number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Label_Nr3 {
            get {
                return ResourceManager.GetString("Field_Label_Nr3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Label layout 4 number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Label_Nr4 {
            get {
                return ResourceManager.GetString("Field_Label_Nr4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Label layout 5 number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Label_Nr5 {
            get {
                return ResourceManager.GetString("Field_Label_Nr5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Such as Sart1029, Should be set 1 。 的本地化字符串。
        /// </summary>
        internal static string Field_NeedBackward {
            get {
                return ResourceManager.GetString("Field_NeedBackward", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PLU number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_NF_Nr {
            get {
                return ResourceManager.GetString("Field_NF_Nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Operator number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_Operator_No {
            get {
                return ResourceManager.GetString("Field_Operator_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Pack on print flag of Product 的本地化字符串。
        /// </summary>
        internal static string Field_PackOnPrintFlag {
            get {
                return ResourceManager.GetString("Field_PackOnPrintFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Part of custom variables 1 的本地化字符串。
        /// </summary>
        internal static string Field_part_a {
            get {
                return ResourceManager.GetString("Field_part_a", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Part of custom variables 2 的本地化字符串。
        /// </summary>
        internal static string Field_part_b {
            get {
                return ResourceManager.GetString("Field_part_b", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Part of custom variables 3 的本地化字符串。
        /// </summary>
        internal static string Field_part_c {
            get {
                return ResourceManager.GetString("Field_part_c", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Part of custom variables 4 的本地化字符串。
        /// </summary>
        internal static string Field_part_d {
            get {
                return ResourceManager.GetString("Field_part_d", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 PLU number of the scale 的本地化字符串。
        /// </summary>
        internal static string Field_plu_nr {
            get {
                return ResourceManager.GetString("Field_plu_nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Open price flag of Product 0 is open price 的本地化字符串。
        /// </summary>
        internal static string Field_PriceOpenFlag {
            get {
                return ResourceManager.GetString("Field_PriceOpenFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The number of the price rule for product° 的本地化字符串。
        /// </summary>
        internal static string Field_PriceRuleNr {
            get {
                return ResourceManager.GetString("Field_PriceRuleNr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Special text number of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_SA_Nr {
            get {
                return ResourceManager.GetString("Field_SA_Nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The code of the warning number° 的本地化字符串。
        /// </summary>
        internal static string Field_SafeHandlingID {
            get {
                return ResourceManager.GetString("Field_SafeHandlingID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Prohibit weighting while printing label° 的本地化字符串。
        /// </summary>
        internal static string Field_SaleUnit {
            get {
                return ResourceManager.GetString("Field_SaleUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Sell by date print flag of Product 0 is default no° 的本地化字符串。
        /// </summary>
        internal static string Field_SellByPrintFlag {
            get {
                return ResourceManager.GetString("Field_SellByPrintFlag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Special Price Begin Date of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_SP_Begin_Date {
            get {
                return ResourceManager.GetString("Field_SP_Begin_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Special Price Begin Time of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_SP_Begin_Time {
            get {
                return ResourceManager.GetString("Field_SP_Begin_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Special Price End Date of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_SP_End_Date {
            get {
                return ResourceManager.GetString("Field_SP_End_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Special Price EndTime of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_SP_End_Time {
            get {
                return ResourceManager.GetString("Field_SP_End_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Space fields° 的本地化字符串。
        /// </summary>
        internal static string Field_spacefield {
            get {
                return ResourceManager.GetString("Field_spacefield", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Special Price： The Discount price from the manufacturer° 的本地化字符串。
        /// </summary>
        internal static string Field_Special_Price {
            get {
                return ResourceManager.GetString("Field_Special_Price", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Store number of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_StoreNo {
            get {
                return ResourceManager.GetString("Field_StoreNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Article price what is calculated per piece° 的本地化字符串。
        /// </summary>
        internal static string Field_Stueck {
            get {
                return ResourceManager.GetString("Field_Stueck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Tare number of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_Tara_Nr {
            get {
                return ResourceManager.GetString("Field_Tara_Nr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Tax number of the scale° 的本地化字符串。
        /// </summary>
        internal static string Field_Tax_No {
            get {
                return ResourceManager.GetString("Field_Tax_No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Traceablility flag° 的本地化字符串。
        /// </summary>
        internal static string Field_Traceability_Flag {
            get {
                return ResourceManager.GetString("Field_Traceability_Flag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Certification unit of Product 1 for weighting0 for inventory° 的本地化字符串。
        /// </summary>
        internal static string Field_Unit {
            get {
                return ResourceManager.GetString("Field_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 displacement of use-by date° 的本地化字符串。
        /// </summary>
        internal static string Field_Verk_Dat_Offset {
            get {
                return ResourceManager.GetString("Field_Verk_Dat_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The first unit price of the productರ 的本地化字符串。
        /// </summary>
        internal static string Field_VK_Preis {
            get {
                return ResourceManager.GetString("Field_VK_Preis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The second unit price of the product≠ 的本地化字符串。
        /// </summary>
        internal static string Field_VK_Preis2 {
            get {
                return ResourceManager.GetString("Field_VK_Preis2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The third unit price of the product¯ 的本地化字符串。
        /// </summary>
        internal static string Field_VK_Preis3 {
            get {
                return ResourceManager.GetString("Field_VK_Preis3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The fourth unit price of the product˘ 的本地化字符串。
        /// </summary>
        internal static string Field_VK_Preis4 {
            get {
                return ResourceManager.GetString("Field_VK_Preis4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The fifth unit price of the productÍ 的本地化字符串。
        /// </summary>
        internal static string Field_VK_Preis5 {
            get {
                return ResourceManager.GetString("Field_VK_Preis5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 The sixth unit price of the product˛ 的本地化字符串。
        /// </summary>
        internal static string Field_VK_Preis6 {
            get {
                return ResourceManager.GetString("Field_VK_Preis6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Commodity weight Unit 的本地化字符串。
        /// </summary>
        internal static string Field_Weight_Unit {
            get {
                return ResourceManager.GetString("Field_Weight_Unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Wgr: 变动重量商品使用˜Fest_Gew：固定重量商品使用 的本地化字符串。
        /// </summary>
        internal static string Field_Wgr {
            get {
                return ResourceManager.GetString("Field_Wgr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 程序异常 的本地化字符串。
        /// </summary>
        internal static string Str_AppErr {
            get {
                return ResourceManager.GetString("Str_AppErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Bak directory 的本地化字符串。
        /// </summary>
        internal static string Str_Bak {
            get {
                return ResourceManager.GetString("Str_Bak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set value (Integer) for default best before date in multitool system. Call BestBefore(PLU no, days) to calculate date 的本地化字符串。
        /// </summary>
        internal static string Str_BestBeforeDaysToolTip {
            get {
                return ResourceManager.GetString("Str_BestBeforeDaysToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 0/1 的本地化字符串。
        /// </summary>
        internal static string Str_BooleanRegularToolTip {
            get {
                return ResourceManager.GetString("Str_BooleanRegularToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 yymmdd, y:Year m:Month d:Day, for example: 150521 的本地化字符串。
        /// </summary>
        internal static string Str_DateTimeRegularToolTip {
            get {
                return ResourceManager.GetString("Str_DateTimeRegularToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 时间 的本地化字符串。
        /// </summary>
        internal static string Str_Delay {
            get {
                return ResourceManager.GetString("Str_Delay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Field Caption 的本地化字符串。
        /// </summary>
        internal static string Str_FieldCaption {
            get {
                return ResourceManager.GetString("Str_FieldCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Discount flag of the product 0 (without discount) is default value. 的本地化字符串。
        /// </summary>
        internal static string Str_FieldDiscountFlag_Hint {
            get {
                return ResourceManager.GetString("Str_FieldDiscountFlag_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set value (Integer) for displacement of sell date 的本地化字符串。
        /// </summary>
        internal static string Str_FieldHalt_Dat_Offset_Hint {
            get {
                return ResourceManager.GetString("Str_FieldHalt_Dat_Offset_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 字段最大值 的本地化字符串。
        /// </summary>
        internal static string Str_FieldLength {
            get {
                return ResourceManager.GetString("Str_FieldLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Price Open Flag hint 的本地化字符串。
        /// </summary>
        internal static string Str_FieldPriceOpenFlag_Hint {
            get {
                return ResourceManager.GetString("Str_FieldPriceOpenFlag_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Field regular hint 的本地化字符串。
        /// </summary>
        internal static string Str_FieldRegularDesc {
            get {
                return ResourceManager.GetString("Str_FieldRegularDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Article price what is calculated per piece. Set 0 for articles with variable weight. 的本地化字符串。
        /// </summary>
        internal static string Str_FieldStueck_Hint {
            get {
                return ResourceManager.GetString("Str_FieldStueck_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set value (Integer) for displacement of use-by date 的本地化字符串。
        /// </summary>
        internal static string Str_FieldVerk_Dat_Offset_Hint {
            get {
                return ResourceManager.GetString("Str_FieldVerk_Dat_Offset_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set value(Integer) for article price with 2 digits after the decimal point. （0.00~999999.99） 的本地化字符串。
        /// </summary>
        internal static string Str_FieldVK_Preis_Hint {
            get {
                return ResourceManager.GetString("Str_FieldVK_Preis_Hint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 **文件格式不正确。 的本地化字符串。
        /// </summary>
        internal static string Str_FileFormatErr {
            get {
                return ResourceManager.GetString("Str_FileFormatErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GetFile 的本地化字符串。
        /// </summary>
        internal static string Str_GetFile {
            get {
                return ResourceManager.GetString("Str_GetFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 读 的本地化字符串。
        /// </summary>
        internal static string Str_GetFileErr {
            get {
                return ResourceManager.GetString("Str_GetFileErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 GetFile 失败！ 的本地化字符串。
        /// </summary>
        internal static string Str_GetFileErr_Break {
            get {
                return ResourceManager.GetString("Str_GetFileErr_Break", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 读取 的本地化字符串。
        /// </summary>
        internal static string Str_GotFile {
            get {
                return ResourceManager.GetString("Str_GotFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 导入 的本地化字符串。
        /// </summary>
        internal static string Str_ImportErr {
            get {
                return ResourceManager.GetString("Str_ImportErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 输出 的本地化字符串。
        /// </summary>
        internal static string Str_OutputErr {
            get {
                return ResourceManager.GetString("Str_OutputErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 结束 的本地化字符串。
        /// </summary>
        internal static string Str_Over {
            get {
                return ResourceManager.GetString("Str_Over", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 文件处理模式 的本地化字符串。
        /// </summary>
        internal static string Str_ParmMode {
            get {
                return ResourceManager.GetString("Str_ParmMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存失败 的本地化字符串。
        /// </summary>
        internal static string Str_ParmMode_SaveFail {
            get {
                return ResourceManager.GetString("Str_ParmMode_SaveFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存成功 的本地化字符串。
        /// </summary>
        internal static string Str_ParmMode_SaveOK {
            get {
                return ResourceManager.GetString("Str_ParmMode_SaveOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 保存参数 的本地化字符串。
        /// </summary>
        internal static string Str_ParmSave {
            get {
                return ResourceManager.GetString("Str_ParmSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 保存参数 的本地化字符串。
        /// </summary>
        internal static string Str_ParmSaveErr {
            get {
                return ResourceManager.GetString("Str_ParmSaveErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 解析 的本地化字符串。
        /// </summary>
        internal static string Str_ParseFile {
            get {
                return ResourceManager.GetString("Str_ParseFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 解析文件失败！ 的本地化字符串。
        /// </summary>
        internal static string Str_ParseFileErr {
            get {
                return ResourceManager.GetString("Str_ParseFileErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 成功 的本地化字符串。
        /// </summary>
        internal static string Str_ParseFileOK {
            get {
                return ResourceManager.GetString("Str_ParseFileOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 解析结果 的本地化字符串。
        /// </summary>
        internal static string Str_ParseResult {
            get {
                return ResourceManager.GetString("Str_ParseResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * 解析结果 的本地化字符串。
        /// </summary>
        internal static string Str_ParseResultErr {
            get {
                return ResourceManager.GetString("Str_ParseResultErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 解析结果失败， 程序停止。 的本地化字符串。
        /// </summary>
        internal static string Str_ParseResultErr_Break {
            get {
                return ResourceManager.GetString("Str_ParseResultErr_Break", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 解析结果完成。 的本地化字符串。
        /// </summary>
        internal static string Str_ParseResultOK {
            get {
                return ResourceManager.GetString("Str_ParseResultOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 Set value (Numeric) for article price with 2 digits after the decimal point. （0.00~999999.99）, ^ is a decimal point 的本地化字符串。
        /// </summary>
        internal static string Str_PriceRegularToolTip {
            get {
                return ResourceManager.GetString("Str_PriceRegularToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DD0MM0YYZ  0 separator; example: 18 09 10 Z, means: 18 Sep 2010 的本地化字符串。
        /// </summary>
        internal static string Str_QKLSellByDaysRegularToolTip {
            get {
                return ResourceManager.GetString("Str_QKLSellByDaysRegularToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 DD0MM0YYZ  0 separator; example: 18 09 10 Z, means: 18 Sep 2010 的本地化字符串。
        /// </summary>
        internal static string Str_SellByDaysRegularToolTip {
            get {
                return ResourceManager.GetString("Str_SellByDaysRegularToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 另外一个程序正在运行，请离开后尝试 的本地化字符串。
        /// </summary>
        internal static string Str_SingleRunning_Break {
            get {
                return ResourceManager.GetString("Str_SingleRunning_Break", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 * text without blank lines or spaces 的本地化字符串。
        /// </summary>
        internal static string Str_StandardRegularToolTip {
            get {
                return ResourceManager.GetString("Str_StandardRegularToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   查找类似 0/1 的本地化字符串。
        /// </summary>
        internal static string Str_StueckRegularToolTip {
            get {
                return ResourceManager.GetString("Str_StueckRegularToolTip", resourceCulture);
            }
        }
    }
}
