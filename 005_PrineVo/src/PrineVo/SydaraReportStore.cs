/*
 * Keeps a process-wide registry of report definitions keyed by name and, only when AppTypes.IsPos
 * is true, fills it from the sys_Param table. Init loads the whole table once. Each row with
 * ParamType 1 becomes a ReportDef, and that report's remaining rows become input parameters whose
 * control kind is chosen by ParamType. Combo-box parameters can take their list source from
 * another row named in BindTo. Add and Get let other code register or look up definitions by key,
 * and a later registration under the same key replaces the earlier one.
 */
using TalriRo;
using PrineVo.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo
{
	public static class SydaraReportStore
    {
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Chứa các mô tả Report là bộ report
        /// </summary>
        static IDictionary<string, ReportDef> REPORTS = new Dictionary<string, ReportDef>();
 
        /// <summary>
        /// Đăng ky report đã tao san
        /// </summary>
        public static ReportDef Add(string key, ReportDef report)
        {
            // A null report or an empty key is ignored without error, yet the report is still
            // returned, so callers can chain the call. An existing key is overwritten.
            if (report != null && !string.IsNullOrEmpty(key))
            {
                REPORTS[key] = report;
            }
            return report;
        }
        
        /// <summary>
        /// Lấy report tương ứng với key
        /// </summary>
        public static ReportDef Get(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;
            // Unknown or empty keys give null, so callers must check the result before using it.
            return REPORTS.ContainsKey(key) ? REPORTS[key] : null;
        }

        public static void Init()
        {
            // Outside POS, the registry stays empty unless Add is called.
            if (!AppTypes.IsPos)
                return;
            try
            {
                // nạp tất cả các report
                RegisterReports();
            }
            catch (Exception ex)
            {
                // Registration stops at the first failure, and reports stored before it remain in
                // REPORTS.
                log.Error("Init {0}", ex.Message, ex);
            }
       
        }

        private static void RegisterReports()
        { 
            // The whole table is read once and then filtered in memory with DataTable.Select.
            var dtParam = Db.QueryReturnTable("select * from sys_Param");

            var rows = dtParam.Select("ParamType=1");

            foreach (var row in rows)
            {
                var report = ReportDef.Parse(row);

                // Reassigning rows here does not disturb the outer loop, which enumerates the
                // array captured when its foreach began. A row belongs to a report as a parameter
                // when both ReportID and ParentID equal the report's FormName.
                rows = dtParam.Select("ReportID='" + report.FormName + "' and ParentID='" + report.FormName + "' and ParamType <> 1");

                foreach (var r in rows)
                {
                    var paramtype = (ReportParamType)CoreCols.GetInt(tblsys_Param.ParamType, r, 0);
                    var paramname = CoreCols.GetString(tblsys_Param.ParamName, r);
                    var paramlabel = CoreCols.GetString(tblsys_Param.ParamTitle, r);
                    var paramsystem = CoreCols.GetInt(tblsys_Param.ParamSystemVar, r, 0);

                    IReportParam param;

                    var paramSqlDbType = CoreCols.GetString(tblsys_Param.ParamSqlDbType, r);
                    SqlDbType sqlParamType = SqlDbType.NVarChar;
                    try
                    {
                        // Enum.Parse is case-sensitive here, so a stored "int" or "nvarchar" fails
                        // just like an empty value, and each falls back to NVarChar. "Int" parses
                        // to SqlDbType.Int.
                        sqlParamType = (SqlDbType)Enum.Parse(typeof(SqlDbType), paramSqlDbType);
                    }
                    catch
                    {
                        sqlParamType = SqlDbType.NVarChar;
                    }

                    // ParamType selects the control. Any value not tested below becomes a plain
                    // ReportParam holding the row's default value.
                    if (paramtype == ReportParamType.ComboBox)
                    {
                        param = BuildParamCombo(dtParam, r);
                    }
                    else if (paramtype == ReportParamType.MultiCombo)
                    {
                        param = BuildParamMultiCombo(dtParam, r);
                    }
                    else if (paramtype == ReportParamType.DateTime)
                    {
                        // Whether the picker is a range start or end comes from tblsys_Param tests
                        // on the ParamSystemVar value.
                        param = new ReportParamDatePicker(paramname)
                        {
                            Label = paramlabel,
                            IsFromDateParam = tblsys_Param.HasFromDate(paramsystem),
                            IsToDateParam = tblsys_Param.HasToDate(paramsystem)
                        };
                    }
                    else if (paramtype == ReportParamType.Textbox)
                    {
                        param = new ReportParamTextBox(paramname, sqlParamType)
                        {
                            Label = paramlabel,
                            Value = r[tblsys_Param.ParamDefaultValue]
                        };
                    }
                    else if (paramtype == ReportParamType.Checkbox)
                    {
                        // CheckedValue reads the default value as an integer, with 0 passed as the
                        // fallback argument to CoreCols.GetInt.
                        param = new ReportParameterCheckbox(paramname, paramlabel, sqlParamType)
                        {
                            CheckedValue = CoreCols.GetInt(tblsys_Param.ParamDefaultValue, r, 0)
                        };
                    }
                    else
                    {
                        param = new ReportParam(paramname, sqlParamType, r[tblsys_Param.ParamDefaultValue])
                        {
                            Label = paramlabel
                        };
                    }

                    if (param != null)
                    { report.Add(param); }
                }

                // Keyed by FormName, so when two header rows share a FormName only the later one
                // stays.
                REPORTS[report.FormName] = report;
            }
        }
        /// <summary>
        /// Takes name, title, system flags and StoreName from the row. When BindTo is set and
        /// DataUtil.SelectOne finds the top-level row whose ParamName equals it, that row supplies
        /// the system flags, StoreName and combo name. It also supplies the title, but only when
        /// this row has none.
        /// </summary>
        private static IReportParam BuildParamCombo(DataTable dtParam, DataRow row)
        {
            var paramName = CoreCols.GetString(tblsys_Param.ParamName, row);
            var paramLabel = CoreCols.GetString(tblsys_Param.ParamTitle, row);
            var paramSys = CoreCols.GetInt(tblsys_Param.ParamSystemVar, row, 0);
            var paramStore = CoreCols.GetString(tblsys_Param.StoreName, row);
            var bindto = CoreCols.GetString(tblsys_Param.BindTo, row);
            var paramName_ = CoreCols.GetString("ReportID", row);

            var paramNameCombo = paramName;

            // lay dl tu bind
            if (!string.IsNullOrEmpty(bindto))
            {
                DataRow row_ = DataUtil.SelectOne(dtParam, "ParamName='" + bindto + "' and isnull(ParentID,'')=''");
                if (row_ != null)
                {
                    if (string.IsNullOrEmpty(paramLabel))
                        paramLabel = CoreCols.GetString(tblsys_Param.ParamTitle, row_);
                    paramSys = CoreCols.GetInt(tblsys_Param.ParamSystemVar, row_, 0);
                    paramStore = CoreCols.GetString(tblsys_Param.StoreName, row_);
                    paramNameCombo = CoreCols.GetString(tblsys_Param.ParamName, row_);
                }
            }
      
            var cbo_ = new ReportParamComboBox(paramName, paramLabel, true, null)
            {
                StoreName = paramStore,
                HasLangParam = tblsys_Param.HasLang(paramSys),
                Value= CoreCols.GetString(tblsys_Param.ParamDefaultValue, row),
            };

            // Sub-parameters are rows with a ParamType other than 1 or 2 whose ParentID is the
            // combo name within this row's ReportID. For a bound combo, the combo name is the
            // bound row's name, so it gathers sub-parameters registered under that name.
            var rows=dtParam.Select("ParamType not in (1,2) and ParentID='" + paramNameCombo + "' and ReportID='" + paramName_ + "'");
            foreach (var row_ in rows)
            {
                // Unlike the guarded parse in RegisterReports, an empty or unknown type name
                // throws here and ends registration through Init's catch.
                var sqlType = (SqlDbType)Enum.Parse(typeof(SqlDbType), CoreCols.GetString(tblsys_Param.ParamSqlDbType,row_));
                cbo_.AddParam(CoreCols.GetString(tblsys_Param.ParamName,row_), sqlType, row_[tblsys_Param.ParamDefaultValue]);
            }

            return cbo_;
        }

        /// <summary>
        /// Follows the same steps as BuildParamCombo, including the BindTo lookup and the unguarded
        /// type parse, but builds a multi-select combo box.
        /// </summary>
        private static IReportParam BuildParamMultiCombo(DataTable dtParam, DataRow row)
        {
            var paramName = CoreCols.GetString(tblsys_Param.ParamName, row);
            var paramLabel = CoreCols.GetString(tblsys_Param.ParamTitle, row);
            var paramSys = CoreCols.GetInt(tblsys_Param.ParamSystemVar, row, 0);
            var paramStore = CoreCols.GetString(tblsys_Param.StoreName, row);
            var bindto = CoreCols.GetString(tblsys_Param.BindTo, row);
            var paramName_ = CoreCols.GetString("ReportID", row);
            var paramNameCombo = paramName;

            // lay dl tu bind
            if (!string.IsNullOrEmpty(bindto))
            {
                DataRow row_ = DataUtil.SelectOne(dtParam, "ParamName='" + bindto + "' and isnull(ParentID,'')=''");
                if (row_ != null)
                {
                    if (string.IsNullOrEmpty(paramLabel))
                        paramLabel = CoreCols.GetString(tblsys_Param.ParamTitle, row_);
                    paramSys = CoreCols.GetInt(tblsys_Param.ParamSystemVar, row_, 0);
                    paramStore = CoreCols.GetString(tblsys_Param.StoreName, row_);
                    paramNameCombo = CoreCols.GetString(tblsys_Param.ParamName, row_);
                }
            }

            var cbo_ = new ReportParamMultiComboBox(paramName, paramLabel, true)
            {
                StoreName = paramStore,
                HasLangParam = tblsys_Param.HasLang(paramSys),
                Value = CoreCols.GetString(tblsys_Param.ParamDefaultValue, row),
            };

            var rows = dtParam.Select("ParamType not in (1,2) and ParentID='" + paramNameCombo+ "' and ReportID='" + paramName_ + "'");
            foreach (var row_ in rows)
            {
                var sqlType = (SqlDbType)Enum.Parse(typeof(SqlDbType), CoreCols.GetString(tblsys_Param.ParamSqlDbType, row_));
                cbo_.AddParam(CoreCols.GetString(tblsys_Param.ParamName, row_), sqlType, row_[tblsys_Param.ParamDefaultValue]);
            }

            return cbo_;
        }
    }
}
