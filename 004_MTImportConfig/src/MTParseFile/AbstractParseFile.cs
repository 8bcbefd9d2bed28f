/*
 * Base for file parsers that turn split input lines into rows of a destination data set. The
 * constructor builds that data set from the field list XML: one table per XML table, with string
 * columns gathered from every field that names the table. ParseValue maps each raw cell by
 * position to a parameter field, strips quotes, formats the cell through the field's IRegular and
 * writes it to each owning table's new row. Once the rows are added, IRelation handlers rewrite
 * cells in each table's last row. GenerateParamsFieldList and GenerateConfigFieldList must both
 * run before ParseValue, which reads their results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MTImportConfig;
using MTImportConfig.Regular;
using MTAutoImportManager;
using BrasaLor;
using System.Reflection;
using System.Configuration;

namespace MTParseFile
{
    /// <summary>
    /// Rows accumulate in DestDS across ParseValue calls until something clears or replaces it.
    /// </summary>
    public abstract class AbstractParseFile : IParseFile
    {
        #region 变量
        /// <summary>
        /// 生成Config文件的字段集合
        /// </summary>
        private Dictionary<string, Dictionary<string, FieldEntity>> _configFieldList;
        /// <summary>
        /// 生成Setting文件的字段集合
        /// </summary>
        private FieldEntity[] _paramsFieldList;

        private DataSet _destDS;                        //目标DataSet
        /// <summary>
        /// Set only by the MTAutoImportParams constructor; the other constructors leave it null.
        /// </summary>
        private MTAutoImportParams _param = null;
        private string _code;
        #endregion

        #region 构造方法
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="code"></param>
        public AbstractParseFile(string code)
        {
            // Null if the field list file cannot be read (the cause is logged); the parsers then
            // report the error.
            _destDS = GenerateDestDS();
            this._code = code;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="Param"></param>
        public AbstractParseFile(MTAutoImportParams Param)
        {
            _destDS = GenerateDestDS();
            this._param = Param;
            // Reads Code from Param, so a null Param throws here after DestDS is built.
            this._code = this._param.Code;
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public AbstractParseFile()
        {
            _destDS = GenerateDestDS();
        }
        #endregion

        #region 支持类
        /// <summary>
        /// 开始解析文件
        /// </summary>
        public abstract DataSet ParseFile(object args);

        /// <summary>
        /// 开始解析文件
        /// </summary>
        public abstract DataSet ParseFile(MTAutoImportParsedInfo parsedInfo);

        /// <summary>
        /// 生成数据集
        /// </summary>
        /// <returns></returns>
        protected DataSet GenerateDestDS()
        {
            DataSet dsAllTable, ds;
            DataTable dtTarget;
            string[] fieldBelongs;

            try
            {
                dsAllTable = new DataSet();
                // Each XML table holds field rows that need FieldName, FieldBelongs and
                // FieldDefault columns; a missing column throws and ends in the null return.
                dsAllTable.ReadXml(Utility.FieldListFilePath);

                ds = new DataSet();
                // Destination tables take the XML table names, but their columns come from rows of
                // all XML tables. With tables PLU and ET, a row "Verk_Dat_Offset" whose
                // FieldBelongs is "PLU,ET" adds that column to both.
                foreach (DataTable dt in dsAllTable.Tables)
                {
                    dtTarget = new DataTable(dt.TableName);
                    foreach (DataTable table in dsAllTable.Tables)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // Commas are split without trimming and with empty parts kept, so
                            // "PLU, ET" yields " ET", which matches no table.
                            fieldBelongs = row["FieldBelongs"].ToString().Split(new string[] { "," }, StringSplitOptions.None);
                            foreach (string belongs in fieldBelongs)
                            {
                                if (belongs == dt.TableName)
                                {
                                    // Every column is a string that defaults to FieldDefault, so a
                                    // cell that no field writes keeps that default. A field listed
                                    // twice for one table makes Columns.Add throw, which also
                                    // returns null.
                                    DataColumn dc = new DataColumn(row["FieldName"].ToString(), typeof(string));
                                    dc.DefaultValue = row["FieldDefault"].ToString();
                                    dtTarget.Columns.Add(dc);
                                }
                            }
                        }
                    }

                    ds.Tables.Add(dtTarget);
                }

                return ds;
            }
            catch (Exception ex)
            {
                Utility.WriteLog("Parse file create dataset error : " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 自动导入配置文件的字段集合
        /// </summary>
        protected Dictionary<string, Dictionary<string, FieldEntity>> ConfigFieldList
        {
            get { return _configFieldList; }
            set { _configFieldList = value; }
        }

        /// <summary>
        /// 自动导入参数文件的字段集合
        /// </summary>
        protected FieldEntity[] ParamsFieldList
        {
            get { return _paramsFieldList; }
            set { _paramsFieldList = value; }
        }

        /// <summary>
        /// 目标数据集
        /// </summary>
        protected DataSet DestDS
        {
            get { return _destDS; }
            set { _destDS = value; }
        }

        /// <summary>
        /// 生成自动导入配置文件的字段集合
        /// </summary>
        protected void GenerateConfigFieldList()
        {
            // Rebuilt on every call: for each destination table, only columns whose configured
            // entity has a FieldRelation are kept, keyed by FieldName.
            _configFieldList = new Dictionary<string, Dictionary<string, FieldEntity>>();

            FieldEntity fieldEntity;
            Dictionary<string, FieldEntity> fieldCollections;
            foreach (DataTable dt in _destDS.Tables)
            {
                fieldCollections = new Dictionary<string, FieldEntity>();
                foreach (DataColumn dc in dt.Columns)
                {
                    // Needs MTAutoImportSetting.Setting.Config set by an earlier Init; a null
                    // result is skipped.
                    fieldEntity = MTAutoImportSetting.Setting.Config.GetFieldEntityFromFieldName(dc.ColumnName);
                    if (fieldEntity != null && fieldEntity.FieldRelation != null)
                    {
                        // ParseValue later looks entities up by column name, so only a FieldName
                        // equal to the column name is ever found.
                        if (!fieldCollections.ContainsKey(fieldEntity.FieldName))
                        {
                            fieldCollections.Add(fieldEntity.FieldName, fieldEntity);
                        }
                    }
                }
                if (!_configFieldList.ContainsKey(dt.TableName))
                {
                    _configFieldList.Add(dt.TableName, fieldCollections);
                }
            }
        }

        /// <summary>
        /// 生成自动导入参数文件的字段集合
        /// </summary>
        protected void GenerateParamsFieldList(DataTable parseParamsTable)
        {
            // Row order is input column order: row i of the parameter table reads cell i of each
            // line in ParseValue.
            _paramsFieldList = new FieldEntity[parseParamsTable.Rows.Count];
            for (int i = 0; i < parseParamsTable.Rows.Count; i++)
            {
                DataRow fieldRow = parseParamsTable.Rows[i];
                FieldEntity fieldEntity = new FieldEntity();
                fieldEntity.FieldCaption = fieldRow["FieldCaption"].ToString();
                fieldEntity.FieldName = fieldRow["FieldName"].ToString();
                fieldEntity.FieldBelongs = fieldRow["FieldBelongs"].ToString().Split(new string[] { "," }, StringSplitOptions.None);
                fieldEntity.FieldDefault = fieldRow["FieldDefault"].ToString();
                // A blank value gives 0. Non-numeric or out-of-Int16-range text throws, leaving
                // the later array slots null.
                if (fieldRow["FieldLength"].ToString() == "")
                {
                    fieldEntity.FieldLength = 0;
                }
                else
                {
                    fieldEntity.FieldLength = Convert.ToInt16(fieldRow["FieldLength"].ToString());
                }
                fieldEntity.FieldType = fieldRow["FieldType"].ToString();
                // FieldRegular holds a full type name, created by reflection from the
                // MTAutoImportManager assembly. An unknown name gives null, so the field is copied
                // unformatted, and a type that is not an IRegular throws on the cast.
                // FieldRelation is not set here.
                fieldEntity.FieldRegular = fieldRow["FieldRegular"].ToString() == "" ? null : (IRegular)Assembly.Load("MTAutoImportManager").CreateInstance(fieldRow["FieldRegular"].ToString());
                fieldEntity.FieldRegularDesc = fieldRow["FieldRegularDesc"].ToString();
                _paramsFieldList[i] = fieldEntity;
            }
        }

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="fieldValueCells">所有的字符数据</param>
        protected void ParseValue(string[] fieldValueCells)
        {
            // NewRow fills in column defaults; the rows are only added to their tables after all
            // fields are applied.
            Dictionary<string, DataRow> fieldRows = new Dictionary<string, DataRow>();
            foreach (DataTable dt in _destDS.Tables)
            {
                fieldRows.Add(dt.TableName, dt.NewRow());
            }

            string fieldValue;

            // Extra cells past the parameter count are ignored, and missing ones become "". With 3
            // fields and cells "a","b", the third field formats an empty string.
            for (int paramsFieldIndex = 0; paramsFieldIndex < _paramsFieldList.Length; paramsFieldIndex++)
            {
                fieldValue = "";

                if (paramsFieldIndex < fieldValueCells.Length)
                {
                    // Trimming happens before quote stripping, so "x" with surrounding spaces ends
                    // as x.
                    fieldValue = fieldValueCells[paramsFieldIndex].Trim();
                }
                fieldRows = ExecueRegular(_paramsFieldList[paramsFieldIndex], fieldValue, fieldRows);
            }

            //在解析字符数据，应用正则表达式后，将解析后的正则表达式解析后的数据插入到该数据集的表格中
            //如：解析"225092020002553626000100000000049"，解析为定义了"条码2表字段"数据类型为ET
            //则应将正则格式化后的数据值添加到ET表中的一行
            foreach (DataTable dtNew in _destDS.Tables)
            {
                // Rows must be in their tables before relations run, since relations read and edit
                // each table's last row.
                dtNew.Rows.Add(fieldRows[dtNew.TableName]);
            }

            //对当前的相应的数据集进行字段级联操作
            //如：对"头文件P表字段"进行"有效期（天）" == 0 的级联操作，如下
            //配置如下：
            /*  <FieldName>Verk_Dat_Offset</FieldName>
                <FieldBelongs>PLU</FieldBelongs>
                <FieldDefault>-999</FieldDefault>
                <FieldLength>4</FieldLength>
                <FieldType>nvarchar</FieldType>
                <FieldRegular>MTImportConfig.Regular.RegularExpressionRegular.NumOnlyRegular</FieldRegular>
                <FieldRegularDesc>N/A</FieldRegularDesc>
                <FieldRelation> 
                    <AppliedField>BestBeforeFlag</AppliedField> 
                    <Relation>MTImportConfig.Relation.BestBeforeFlagRelation</Relation>
                </FieldRelation>
            */

            FieldEntity fieldEntity;
            Dictionary<string, FieldEntity> tableFields;
            foreach (DataTable dtCurrent in _destDS.Tables)
            {
                foreach (DataColumn dcCurrent in dtCurrent.Columns)
                {
                    fieldEntity = null;
                    // Tables with no entry in ConfigFieldList get no relations.
                    if (_configFieldList.TryGetValue(dtCurrent.TableName, out tableFields))
                    {
                        tableFields.TryGetValue(dcCurrent.ColumnName, out fieldEntity);
                    }
                    if (fieldEntity != null && fieldEntity.FieldRelation != null)
                    {
                        // The relation receives the whole data set and may change other cells of
                        // the last row, which later columns in this loop then see. Its return
                        // value replaces the visited column's cell.
                        dtCurrent.Rows[dtCurrent.Rows.Count - 1][dcCurrent] = fieldEntity.FieldRelation.Execue(_destDS, fieldEntity);
                    }
                }
            }
        }

        /// <summary>
        /// 应用正则表达式，格式化值
        /// </summary>
        /// <param name="fieldEntity"></param>
        /// <param name="fieldValue"></param>
        /// <param name="rowList"></param>
        /// <returns></returns>
        private Dictionary<string, DataRow> ExecueRegular(FieldEntity fieldEntity, string fieldValue, Dictionary<string, DataRow> rowList)
        {
            // Strips one matching pair of quotes: "\"abc\"" becomes "abc". A lone quote character
            // is kept as it is.
            if (fieldValue.Length > 1 && ((fieldValue.StartsWith("\"") && fieldValue.EndsWith("\"")) || (fieldValue.StartsWith("'") && fieldValue.EndsWith("'"))))
            {
                fieldValue = fieldValue.Substring(1, fieldValue.Length - 2);
            }

            string formattedFieldValue;
            //如果正则表达式为空，则格式化后的值，等于格式化前的值
            if (fieldEntity.FieldRegular == null)
            {
                formattedFieldValue = fieldValue;
            }
            //格式化数据
            else
            {
                // One IRegular instance per field is shared across lines, so Description is reset
                // from FieldRegularDesc before each call.
                fieldEntity.FieldRegular.Description = fieldEntity.FieldRegularDesc;
                formattedFieldValue = fieldEntity.FieldRegular.Execue(fieldValue, fieldEntity, this._destDS);
            }

            // A FieldBelongs name that is not a destination table throws KeyNotFoundException, and
            // a FieldName missing from that table's columns throws from the row indexer.
            foreach (string fieldBelongsItem in fieldEntity.FieldBelongs)
            {
                rowList[fieldBelongsItem][fieldEntity.FieldName] = formattedFieldValue;
            }
            // Returns the same dictionary it received, edited in place.
            return rowList;
        }
        #endregion

        #region events
        #region ParsingFileHandler
        /// <summary>
        /// Handlers run synchronously when a subclass calls ParsingFile; with no subscriber nothing
        /// happens.
        /// </summary>
        public event ParsingFileHandler OnParsingFile;
        protected virtual void ParsingFile(long parsedLine, long errorLine)
        {
            if (OnParsingFile != null)
                OnParsingFile(parsedLine, errorLine);
        }
        #endregion

        #region ParsedFileHandler
        /// <summary>
        /// Raised through ParsedFile with the parsed and error line counts.
        /// </summary>
        public event ParsedFileHandler OnParsedFile;
        protected virtual void ParsedFile(long parsedLine, long errorLine)
        {
            if (OnParsedFile != null)
                OnParsedFile(parsedLine, errorLine);
        }
        #endregion

        #region ParseError
        /// <summary>
        /// Raised through ParseError with the errorLine value given by the subclass.
        /// </summary>
        public event ParseError OnParseError;
        protected virtual void ParseError(long errorLine)
        {
            if (OnParseError != null)
                OnParseError(errorLine);
        }
        #endregion
        #endregion
    }
}
