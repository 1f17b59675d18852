/*
 * Static helpers for queries and small tables used by forms and lookups. The filter builders split
 * user input on * or % and turn each piece into OR'd conditions over the given columns, escaping
 * quotes and backslashes through ParseQryString. The table builders create Code/Name tables from
 * lists or argument sequences, and other methods fetch company, counter and payment rows through
 * Db. GetAppForms lists forms and reports from the database, then appends form types found in a
 * module assembly next to the application.
 */
using TalriRo;
using PrineVo.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PrineVo
{  
    public sealed class DbFuncs
    {
        public static string ParseQryString(string str)
        {
            // Doubles single quotes and backslashes so the text can sit inside a single-quoted
            // literal: O'Neil becomes O''Neil. Null or empty input comes back unchanged.
            if (string.IsNullOrEmpty(str)) return str;
            return str.Replace("'", "''").Replace("\\", "\\\\");
        }

        /// <summary>
        /// User input: "ABC*DEF"
        /// Search for: any part in any column
        /// </summary>
        /// <param name="filter">"ABC*DEF"</param>
        /// <param name="cols">Columns, default Code and Name</param>
        /// <returns>{Code like '%ABC%' OR Code like '%DEF%' OR Name like '%ABC%' OR Name like '%DEF%'}</returns> 
        public static string BuildFilterQuery(string filter, List<string> cols)
        {
            // Null, empty or all-whitespace input yields an empty string, which means no filter.
            if (string.IsNullOrEmpty(filter)) return "";
            var _filter = filter.Trim();
            if (string.IsNullOrEmpty(_filter)) return "";

            // % is treated as a separator too, so 'AB%C' splits the same way as 'AB*C'.
            var convFilter = _filter.Replace("%", "*");
            // Split keeps empty pieces. "ABC*" gives "ABC" and "", and the empty piece is
            // skipped below.
            var splFilters = convFilter.Split('*');
            var _cols = cols;
            // cols must not be null. An empty list means Code and Name.
            if (cols.Count == 0) _cols = new List<string>
            { "Code", "Name" };

            List<string> lstFilter = new List<string>();
            foreach (var s in splFilters)
            {
                if (string.IsNullOrEmpty(s)) continue;
                lstFilter.Add(ParseQryString(s));
            }
            // Input made only of separators, such as '**', leaves no terms and so no filter.
            if (lstFilter.Count == 0) return "";

            var listAnd = new List<string>();
            int i = 0;
            // Each column gets one like term per piece, and all terms are joined with OR. For
            // example, 'AB*C' over Code and Name gives Code like '%AB%' OR Code like '%C%' OR Name
            // like '%AB%' OR Name like '%C%'.
            foreach (var c in _cols)
            {
                var listOr = new List<string>();

                if (i == 0)
                {
                    foreach (var item in lstFilter)
                    {
                        listOr.Add($"{c} like '%{item}%'");
                    }
                }
                else
                {
                    foreach (var item in lstFilter)
                    {
                        listOr.Add($"{c} like '%{item}%'");
                    }
                }
                i += 1;

                listAnd.Add(string.Join(" OR ", listOr));
            }
            return String.Join(" OR ", listAnd);
        }
        /// <summary>
        /// User input: "ABC*DEF"
        /// Search for: any part equal to any column
        /// </summary>
        /// <param name="filter">"ABC*DEF"</param>
        /// <param name="cols">Columns, default Code and Name</param>
        /// <returns>{Code = 'ABC' OR Code = 'DEF' OR Name = 'ABC' OR Name = 'DEF'}</returns>
        public static string BuildEqFilterQuery(string filter, List<string> cols)
        {
            if (string.IsNullOrEmpty(filter)) return "";
            var _filter = filter.Trim();
            if (string.IsNullOrEmpty(_filter)) return "";

            // Same splitting and default columns as BuildFilterQuery, but each piece must equal
            // the column: 'A*B' over Code gives Code = 'A' OR Code = 'B'.
            var convFilter = _filter.Replace("%", "*");
            var splFilters = convFilter.Split('*');
            var _cols = cols;
            if (cols.Count == 0) _cols = new List<string>
            { "Code", "Name" };

            List<string> lstFilter = new List<string>();
            foreach (var s in splFilters)
            {
                lstFilter.Add(ParseQryString(s));
            }

            var listAnd = new List<string>();
            int i = 0;
            foreach (var c in _cols)
            {
                var listOr = new List<string>();

                if (i == 0)
                {
                    foreach (var item in lstFilter)
                    {
                        listOr.Add($"{c} = '{item}'");
                    }
                }
                else
                {
                    foreach (var item in lstFilter)
                    {
                        listOr.Add($"{c} = '{item}'");
                    }
                }
                i += 1;

                listAnd.Add(string.Join(" OR ", listOr));
            }
            return String.Join(" OR ", listAnd);
        }
        public static string GetNextId(string prefix, bool isDatetime = false)
        {
            // With isDatetime, the id is yyMMdd-HHmmss plus up to five fraction digits (trailing
            // zeros dropped), followed by a random number from 1 to 99. Otherwise the id is the
            // next 64-bit generated number. Either way it comes after prefix.
            string dt = DateTime.Now.ToString("yyMMdd-HHmmss-FFFFF") + new Random().Next(1, 100).ToString();
            string id = isDatetime ? dt : TalriRo.IdGen.Id64Generator.ID.NextId().ToString();
            return prefix + id;
        }
        //thongtincongty
        public static DataTable GetCompanyInfo()
        {
            DataTable dt = FetchCompanyInfo();
            DataUtil.AddColumn(dt, "CompanyMST", null);
            // The MST value of each row is copied into the added CompanyMST column.
            foreach (DataRow dr in dt.Rows) dr["CompanyMST"] = dr["MST"];
            // AcceptChanges marks the rows unchanged, so the copied column does not show as an
            // edit.
            dt.AcceptChanges();
            return dt;
        }
        public static DataTable FetchCompanyInfo()
        {
            return Db.FetchTable("Company_Info");
        }
        public static DataTable GetDataCounter(string macounter)
        {
            // The counter code goes in as a parameter. At most one row comes back, read with the
            // nolock hint.
            return Db.QueryReturnTable("select top(1) * from sys_Counter with(nolock) where MaCongTo = @MaCongTo", "@MaCongTo", SqlDbType.NVarChar, macounter);
        }

        public static bool IsTienMat(string hinhThuc)
        {
            // A null or empty value counts the same as "TM".
            return String.IsNullOrEmpty(hinhThuc) || StringUtils.IsEqual("TM", hinhThuc);
        }

        public static Tuple<string, string> GetHinhThucTT(string ID1)
        {
            DataTable dt = Db.QueryReturnTable(@"Select top 1 LoaiPhieu,HinhThuc from S05T_ThuChiTien where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1);
            // No matching row gives an empty LoaiPhieu and HinhThuc "TM", which IsTienMat accepts.
            if (!(dt.Rows.Count > 0))
            {
                return new Tuple<string, string>("", "TM");
            }
            string loaiPhieu = CoreCols.GetString("LoaiPhieu", dt.Rows[0]);
            string hinhThuc = CoreCols.GetString("HinhThuc", dt.Rows[0]);
            return new Tuple<string, string>(loaiPhieu, hinhThuc);
        }

        public static DataTable GetTableCodeName(List<string> codes)
        {
            DataTable dt = new DataTable();
            dt.AddColumn("Code", typeof(string));
            dt.AddColumn("Name", typeof(string));
            // Each code becomes one row carrying the same text as both Code and Name.
            foreach (var s in codes)
            {
                var dr = dt.NewRow();
                dr["Code"] = s;
                dr["Name"] = s;
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public static DataTable DtCodeName(params object[] args)
        {
            DataTable dt = new DataTable();
            dt.AddColumn("Code");
            dt.AddColumn("Name");
            if(args == null || args.Length == 0) return dt;
            // Arguments are read in pairs: the i += 1 inside the index moves the loop past the
            // name, so each pass takes two values. ("A","Alpha","B") gives one row, and the
            // trailing B is dropped because i is then the last index. Null values become empty
            // strings.
            for (int i = 0; i < args.Length; i++)
            {
                if (i < args.Length - 1)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["Code"] = args[i + 0]?.ToString() ?? "";
                    dr["Name"] = args[i += 1]?.ToString() ?? "";
                }
            }
            return dt;
        }
        public static DataTable DtListCodeColor(params object[] args)
        {
            DataTable dt = new DataTable();
            dt.AddColumn("Code");
            dt.AddColumn("Name");
            dt.AddColumn("MaMau");
            if (args == null || args.Length == 0) return dt;
            // Same pattern as DtCodeName but three values per row: code, name and MaMau.
            for (int i = 0; i < args.Length; i++)
            {
                if (i < args.Length - 1)
                {
                    DataRow dr = dt.NewRow();
                    dt.Rows.Add(dr);
                    dr["Code"] = args[i + 0]?.ToString() ?? "";
                    dr["Name"] = args[i += 1]?.ToString() ?? "";
                    dr["MaMau"] = args[i += 1]?.ToString() ?? "";
                }
            }
            return dt;
        }

        public static DataTable GetAppForms(bool getOnLyForm = false)
        {
            // Default list: top-level sys_Param entries plus every menu form, captioned by its
            // translation when one exists.
            string queryString = @"select Code=ParamName,Name=ParamTitle 
from sys_Param where isnull(ParentID,'') = ''
union all 
select distinct Code=FormName, Name=isnull(l.I18nCaption,m.FormName)
from sys_ModuleMenu m
    left join sys_I18n l on m.FormName=l.I18nCode and l.I18nForm=l.I18nCode";
            if (getOnLyForm == true)
            {
                // Forms only: menu forms outside module 1, plus report types with the _Excel
                // suffix removed that no form already uses, captioned from sys_I18n or else by the
                // code.
                queryString = @"WITH reports AS (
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
                var dtForm = Db.QueryReturnTable(queryString);
            // Form classes from the module assembly are appended after the query rows.
            LoadDllForms(dtForm);
            return dtForm;
        }
        private static void LoadDllForms(DataTable dtForm)
        {
            // Pos_Modules.dll is preferred and Bill_Modules.dll is used when it is absent. With
            // neither present, nothing is added.
            string dllName = "Pos_Modules.dll";
            if (!File.Exists(Path.Combine(TypeLoader.AppPath, dllName))) dllName = "Bill_Modules.dll";
            if (!File.Exists(Path.Combine(TypeLoader.AppPath, dllName))) dllName = "";
            if (!string.IsNullOrEmpty(dllName))
            {
                // Existence is checked and the assembly is loaded under TypeLoader.AppPath.
                // Any type whose base type name contains "Form" is listed.
                var types = Assembly.LoadFrom(Path.Combine(TypeLoader.AppPath, dllName)).GetTypes()
                    .Where(t => t.BaseType != null && t.BaseType.Name.Contains("Form")).ToList();
                // The set is seeded with the query's codes, so a type is added only when its name
                // is not already listed. Adding each new code also stops repeats among the types.
                var formCodes = new HashSet<string>();
                foreach (DataRow r in dtForm.Rows)
                {
                    formCodes.Add(CoreCols.GetString("Code", r));
                }

                foreach (Type t in types)
                {
                    var code = t.Name;
                    // Code and caption are both the bare type name.
                    var name = t.Name;
                    if (!formCodes.Contains(code))
                    {
                        DataRow dr = dtForm.NewRow();
                        dr["Code"] = code;
                        dr["Name"] = name;
                        dtForm.Rows.Add(dr);
                        formCodes.Add(code);
                    }
                }
            }
        }
    }
}
