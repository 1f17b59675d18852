/*
 * Static helpers for forms. They build filter text from a search string, generate ids, read
 * company, counter and payment rows through Db, and build small code/name tables for combo boxes.
 * They also list form codes from the database and from a module DLL. BuildFilterQuery and
 * BuildEqFilterQuery split the search text the same way, escape each term through ParseQryString
 * and join per-column conditions with OR. GetAppForms runs its query before LoadDllForms appends
 * unregistered form types, so the query result must already hold Code and Name columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;

namespace PrineVo
{
    /// <summary>
    /// Database utility functions used by Sydara UI forms.
    /// </summary>
    public sealed class DbFuncs
    {
        /// <summary>
        /// Escape single quotes and backslashes in a string for safe SQL usage.
        /// </summary>
        public static string ParseQryString(string str)
        {
            // Null and empty input come back unchanged, so a null argument returns null rather
            // than "".
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            // Doubling a single quote keeps the term inside its quoted literal: O'Neil becomes
            // O''Neil. Backslashes are doubled as well.
            return str.Replace(@"'", @"''").Replace(@"\", @"\\");
        }

        /// <summary>
        /// Build a WHERE OR-clause filter across columns (LIKE based).
        /// Example: BuildFilterQuery("ABC", ["Code","Name"]) returns:
        /// "Code like '%ABC%' OR Name like '%ABC%'"
        /// * or % in the filter string split it into several search terms.
        /// </summary>
        public static string BuildFilterQuery(string filter, List<string> cols)
        {
            // Null, empty and whitespace-only filters all give "", which callers can assign as no
            // filter.
            if (string.IsNullOrEmpty(filter))
            {
                return "";
            }

            string filterClean = filter.Trim();
            if (string.IsNullOrEmpty(filterClean))
            {
                return "";
            }

            // Replace SQL wildcard % with * for consistent parsing
            string filterNormalized = filterClean.Replace("%", "*");

            // Split by * to handle multiple search terms
            string[] searchTerms = filterNormalized.Split('*');

            var columns = cols;
            // A null or empty column list falls back to the Code and Name columns.
            if (!(cols?.Count > 0))
            {
                columns = new List<string> { "Code", "Name" };
            }

            // Escape each search term
            var parsedTerms = new List<string>();
            // Terms are joined with OR, so a row matches when any term appears in any column.
            // Leading, trailing or doubled wildcards leave empty terms, which are skipped.
            foreach (string term in searchTerms)
            {
                if (string.IsNullOrEmpty(term))
                {
                    continue;
                }
                parsedTerms.Add(ParseQryString(term));
            }

            // Input made only of wildcards, such as "**", leaves no terms and yields "".
            if (parsedTerms.Count == 0)
            {
                return "";
            }

            var conditions = new List<string>();
            int index = 0;

            // Worked example: " AB*cd%" is trimmed to "AB*cd%", becomes "AB*cd*" and splits into
            // AB, cd and an empty term that is skipped. Each column then gets one LIKE per term.
            foreach (string col in columns)
            {
                var termConditions = new List<string>();

                if (index == 0)
                {
                    // First column: use LIKE '%term%'
                    foreach (string term in parsedTerms)
                    {
                        termConditions.Add($"{col} like '%{term}%'");
                    }
                }
                else
                {
                    // Subsequent columns: same pattern
                    foreach (string term in parsedTerms)
                    {
                        termConditions.Add($"{col} like '%{term}%'");
                    }
                }

                index++;
                conditions.Add(string.Join(" OR ", termConditions));
            }

            // For the example above with the default columns, the result is "Code like '%AB%' OR
            // Code like '%cd%' OR Name like '%AB%' OR Name like '%cd%'".
            return string.Join(" OR ", conditions);
        }

        /// <summary>
        /// Build OR filter using equality (not LIKE).
        /// </summary>
        public static string BuildEqFilterQuery(string filter, List<string> cols)
        {
            // This uses the same trimming, wildcard splitting and column fallback as
            // BuildFilterQuery, but each term must equal the column value. "A*B" with default
            // columns yields "Code = 'A' OR Code = 'B' OR Name = 'A' OR Name = 'B'".
            if (string.IsNullOrEmpty(filter))
            {
                return "";
            }

            string filterClean = filter.Trim();
            if (string.IsNullOrEmpty(filterClean))
            {
                return "";
            }

            string filterNormalized = filterClean.Replace("%", "*");
            string[] searchTerms = filterNormalized.Split('*');

            var columns = cols;
            if (!(cols?.Count > 0))
            {
                columns = new List<string> { "Code", "Name" };
            }

            var parsedTerms = new List<string>();
            foreach (string term in searchTerms)
            {
                parsedTerms.Add(ParseQryString(term));
            }

            var conditions = new List<string>();
            int index = 0;

            foreach (string col in columns)
            {
                var termConditions = new List<string>();

                if (index == 0)
                {
                    foreach (string term in parsedTerms)
                    {
                        termConditions.Add($"{col} = '{term}'");
                    }
                }
                else
                {
                    foreach (string term in parsedTerms)
                    {
                        termConditions.Add($"{col} = '{term}'");
                    }
                }

                index++;
                conditions.Add(string.Join(" OR ", termConditions));
            }

            return string.Join(" OR ", conditions);
        }

        // ---- ID generators ----

        /// <summary>
        /// Generate a new unique ID with optional prefix.
        /// If isDatetime = true, uses timestamp-based ID; otherwise uses ID64 generator.
        /// </summary>
        public static string GetNextId(string prefix, bool isDatetime = false)
        {
            // The timestamp form is a two-digit year through seconds, then up to five fraction
            // digits with trailing zeros dropped by the F specifier. A random number from 1 to 99
            // is appended, because Next excludes its upper bound.
            string idDate = DateTime.Now.ToString("yyMMdd-HHmmss-FFFFF") + new Random().Next(1, 100);

            // The Id64 generator is used unless isDatetime is true.
            string id = isDatetime ? idDate : TalriRo.IdGen.Id64Generator.ID.NextId().ToString();

            // A null prefix concatenates as empty, so the bare id is returned.
            return prefix + id;
        }

        // ---- Company info ----

        public static DataTable GetCompanyInfo()
        {
            DataTable dt = FetchCompanyInfo();
            DataUtil.AddColumn(dt, "CompanyMST", null);
            foreach (DataRow row in dt.Rows)
            {
                // Each row's MST value is copied into the added CompanyMST column.
                row["CompanyMST"] = row["MST"];
            }
            // AcceptChanges marks the copied values as unchanged, so the new column does not show
            // up as pending edits on the returned table.
            dt.AcceptChanges();
            return dt;
        }

        public static DataTable FetchCompanyInfo()
        {
            return Db.FetchTable("Company_Info");
        }

        // ---- Counter / payment helpers ----

        public static DataTable GetDataCounter(string macounter)
        {
            // The counter code is passed as a parameter, and null is sent as "". top(1) returns at
            // most one row.
            return Db.QueryReturnTable("select top(1) * from sys_Counter with(nolock) where MaCongTo = @MaCongTo",
                "@MaCongTo", SqlDbType.NVarChar, macounter ?? "");
        }

        /// <summary>
        /// Check if payment method is cash (HinhThuc empty or "TM").
        /// </summary>
        public static bool IsTienMat(string hinhThuc)
        {
            // A null or empty method counts as cash, as does "TM" compared through
            // StringUtils.IsEqual.
            return string.IsNullOrEmpty(hinhThuc) || StringUtils.IsEqual("TM", hinhThuc);
        }

        /// <summary>
        /// Get payment type + method for a bill by ID1.
        /// </summary>
        public static Tuple<string, string> GetHinhThucTT(string ID1)
        {
            DataTable queryReturn = Db.QueryReturnTable("Select top 1 LoaiPhieu,HinhThuc from S05T_ThuChiTien where ID1 = @ID1",
                "@ID1", SqlDbType.NVarChar, ID1);
            if (queryReturn.Rows.Count <= 0)
            {
                // With no matching record the result is ("", "TM"), which IsTienMat treats as
                // cash.
                return new Tuple<string, string>("", "TM");
            }

            string loaiPhieu = TalriRo.CoreCols.GetString("LoaiPhieu", queryReturn.Rows[0]);
            string hinhThuc = TalriRo.CoreCols.GetString("HinhThuc", queryReturn.Rows[0]);

            return new Tuple<string, string>(loaiPhieu, hinhThuc);
        }

        // ---- Simple table builders (for combo-box datasource) ----

        /// <summary>
        /// Build a code+name DataTable from a list of values.
        /// </summary>
        public static DataTable GetTableCodeName(List<string> codes)
        {
            DataTable dt = new DataTable();
            DataUtil.AddColumn(dt, "Code", typeof(String));
            DataUtil.AddColumn(dt, "Name", typeof(String));

            // Each value becomes both the code and the display name of its row.
            foreach (string code in codes)
            {
                DataRow row = dt.NewRow();
                row["Code"] = code;
                row["Name"] = code;
                dt.Rows.Add(row);
            }

            return dt;
        }

        /// <summary>
        /// Build a code+name DataTable from alternating key/value arguments.
        /// </summary>
        public static DataTable DtCodeName(params object[] args)
        {
            DataTable dt = new DataTable();
            DataUtil.AddColumn(dt, "Code");
            DataUtil.AddColumn(dt, "Name");

            if (args == null || args.Length == 0)
            {
                return dt;
            }

            // Arguments are read in pairs of code and name. ("A", "Alpha", "B", "Beta", "C") gives
            // two rows, and the trailing "C" is skipped by the check below.
            for (int i = 0; i < args.Length; i++)
            {
                if (i >= args.Length - 1)
                {
                    continue;
                }

                DataRow row = dt.NewRow();
                dt.Rows.Add(row);

                row["Code"] = args[i]?.ToString() ?? "";
                // ++i consumes the name, so the loop's own i++ lands on the next pair's code.
                row["Name"] = args[++i]?.ToString() ?? "";
            }

            return dt;
        }

        /// <summary>
        /// Build a code+name+color DataTable from alternating key/value/color arguments.
        /// </summary>
        public static DataTable DtListCodeColor(params object[] args)
        {
            DataTable dt = new DataTable();
            DataUtil.AddColumn(dt, "Code");
            DataUtil.AddColumn(dt, "Name");
            DataUtil.AddColumn(dt, "MaMau");

            if (args == null || args.Length == 0)
            {
                return dt;
            }

            // Arguments are read in triples of code, name and colour, for example ("01", "Open",
            // "Red") gives one row.
            for (int i = 0; i < args.Length; i++)
            {
                if (i >= args.Length - 1)
                {
                    continue;
                }

                DataRow row = dt.NewRow();
                dt.Rows.Add(row);

                row["Code"] = args[i]?.ToString() ?? "";
                row["Name"] = args[++i]?.ToString() ?? "";
                // The two ++i steps consume the name and colour, so the loop's i++ moves on to the
                // next triple's code.
                row["MaMau"] = args[++i]?.ToString() ?? "";
            }

            return dt;
        }

        // ---- Form / Param helpers ----

        /// <summary>
        /// Get available forms from database (and optionally dynamically from DLL types).
        /// </summary>
        public static DataTable GetAppForms(bool getOnLyForm = false)
        {
            // The default list holds the top-level rows of sys_Param plus every menu form. A menu
            // form takes its caption from sys_I18n when a row exists and otherwise its form name.
            string sql = @"select Code=ParamName,Name=ParamTitle 
from sys_Param where isnull(ParentID,'') = ''
union all 
select distinct Code=FormName, Name=isnull(l.I18nCaption,m.FormName)
from sys_ModuleMenu m
    left join sys_I18n l on m.FormName=l.I18nCode and l.I18nForm=l.I18nCode";

            if (getOnLyForm)
            {
                // The forms-only list holds menu forms outside module 1, plus report types with
                // any "_Excel" suffix stripped. Report types appear only when no form already has
                // that code.
                sql = @"WITH reports AS (
    SELECT Code=REPLACE(LoaiBaoCao, '_Excel',''),Name='' FROM dbo.sys_Report
    GROUP BY REPLACE(LoaiBaoCao, '_Excel','')
), forms AS (
    select distinct Code=m.FormName, Name=isnull(l.I18nCaption,m.FormName)
from sys_ModuleMenu m
    left join sys_I18n l on m.FormName=l.I18nCode
        and l.I18nForm=l.I18nCode
    where m.ModuleID <> 1
)
SELECT * FROM forms
UNION ALL
SELECT r.Code, Name=ISNULL(l.I18nCaption, Code) 
FROM reports r LEFT JOIN dbo.sys_I18n l ON r.Code = l.I18nCode
WHERE NOT EXISTS(SELECT 1 FROM forms WHERE forms.Code = r.Code)
ORDER BY forms.Code";
            }

            DataTable dt = Db.QueryReturnTable(sql);

            // Also inspect DLL for forms not registered in DB
            LoadDllForms(dt);

            return dt;
        }

        private static void LoadDllForms(DataTable dtForm)
        {
            // Pos_Modules.dll is preferred. Bill_Modules.dll is used when it is absent, and no DLL
            // is read when neither file exists.
            string appDll = "Pos_Modules.dll";
            if (!System.IO.File.Exists(System.IO.Path.Combine(TypeLoader.AppPath, appDll)))
            {
                appDll = "Bill_Modules.dll";
            }

            if (!System.IO.File.Exists(System.IO.Path.Combine(TypeLoader.AppPath, appDll)))
            {
                appDll = "";
            }

            if (!string.IsNullOrEmpty(appDll))
            {
                var dllType = Assembly.LoadFrom(System.IO.Path.Combine(TypeLoader.AppPath, appDll));

                // Only types whose direct base type name contains "Form" are taken. A type
                // deriving through a base whose name lacks "Form" is not listed.
                List<System.Type> types = dllType.GetTypes().Where(t => t.BaseType != null && t.BaseType.Name.Contains("Form")).ToList();

                // The set is seeded with codes from the query, so a DLL type is added only when
                // its name is not already a code.
                var registered = new HashSet<string>();
                foreach (DataRow row in dtForm.Rows)
                {
                    registered.Add(TalriRo.CoreCols.GetString("Code", row));
                }

                foreach (var t in types)
                {
                    string code = t.Name;
                    string name = t.Name;

                    if (!registered.Contains(code))
                    {
                        DataRow row = dtForm.NewRow();
                        row["Code"] = code;
                        row["Name"] = name;
                        dtForm.Rows.Add(row);
                        // Recording the code prevents duplicate rows when types in different
                        // namespaces share a name.
                        registered.Add(code);
                    }
                }
            }
        }
    }
}
