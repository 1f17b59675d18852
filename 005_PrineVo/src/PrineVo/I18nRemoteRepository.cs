/*
 * Reads and writes translations in the SQL table sys_I18n, where I18nForm and I18nCode identify a
 * text and I18nCaption or I18nCaption2 holds it per locale. Writes fetch the matching rows into a
 * DataTable, change them and send the table back through Db.QueryUpdateTable.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TalriRo;
using Dapper;
using NLog;
using System.Linq;

namespace PrineVo
{
    class I18nRemoteRepository : I18nRepository
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        internal override List<I18nItem> Load(I18nLocale locale)
        {
            // For a non-primary locale, coalesce falls back to I18nCaption when the locale column
            // is null, so every row yields some text; Load returns full "form.code" keys.
            var localeColumn = GetLocaleColumn(locale);
            if (!"I18nCaption".Equals(localeColumn))
            {
                localeColumn = "coalesce(" + localeColumn + ",I18nCaption)";
            }
            string sql = "select Code=I18nForm + '.' + I18nCode,Text=" + localeColumn + " from sys_I18n";
            return Db.Query<I18nItem>(sql);
        }

        internal override List<I18nItem> GetTexts(I18nLocale locale, string prefix)
        {
            var localeColumn = GetLocaleColumn(locale);
            if (!"I18nCaption".Equals(localeColumn))
            {
                localeColumn = "coalesce(" + localeColumn + ",I18nCaption)";
            }
            // Unlike Load, Code here is only I18nCode; callers join the prefix themselves.
            string sql = "select Code=I18nCode,Text=" + localeColumn + " from sys_I18n where I18nForm=@I18nForm ";
            return Db.Query<I18nItem>(sql, "@I18nForm", SqlDbType.NVarChar, prefix);
        }

        internal override void Save(I18nLocale locale, I18nItem item)
        {
            // The match is on the joined "form.code" string, the same shape Load produces.
            string sql = "select * from sys_I18n where I18nForm + '.' + I18nCode = @Code";
            DataTable dt = Db.FetchTable(sql, "@Code", SqlDbType.NVarChar, item.Code);
            DataRow row;
            if (dt.Rows.Count > 0) row = dt.Rows[0];
            else
            {
                // A new row gets I18nForm and I18nCode split back from the code at its last dot
                // (a grid name such as "F.g" holds a dot itself), and a primary caption so the
                // coalesce fallback in reads has a value.
                row = dt.NewRow();
                dt.Rows.Add(row);
                int dot = item.Code.LastIndexOf('.');
                row["I18nForm"] = dot >= 0 ? item.Code.Substring(0, dot) : "";
                row["I18nCode"] = item.Code.Substring(dot + 1);
                row["I18nCaption"] = item.Text;
            }
            // The locale column is written for found and new rows alike; for the primary locale it
            // is the same I18nCaption column.
            row[GetLocaleColumn(locale)] = item.Text;
            Db.QueryUpdateTable("select * from sys_I18n", dt);
        }

        internal void SaveAll(string prefix, I18nLocale locale, Dictionary<string, string> texts)
        {
            string sql = "select * from sys_I18n where I18nForm = @Form";
            // All rows of the form are fetched once and matched in memory per key, so the whole
            // batch goes back in a single update.
            DataTable dt = Db.FetchTable(sql, "@Form", SqlDbType.NVarChar, prefix);
            string column = GetLocaleColumn(locale);
            foreach (var kv in texts)
            {
                // Single quotes in the key are doubled so it fits the DataTable filter string
                // literal.
                DataRow row = DataUtil.SelectOne(dt, "I18nCode = '" + kv.Key.Replace("'", "''") + "'");
                if (row == null)
                {
                    row = dt.NewRow();
                    dt.Rows.Add(row);
                    row["I18nForm"] = prefix;
                    row["I18nCode"] = kv.Key;
                    row["I18nCaption"] = kv.Value;
                }
                row[column] = kv.Value;
            }
            Db.QueryUpdateTable(sql, dt, "@Form", SqlDbType.NVarChar, prefix);
        }

        internal override string Get(I18nLocale locale, string code)
        {
            // No coalesce here, so an unset locale column comes back as stored; the result is null
            // when the row is missing or the query fails.
            string sql = "select Text=" + GetLocaleColumn(locale) + " from sys_I18n where I18nForm + '.' + I18nCode = @Code";
            try
            {
                var key = Db.QueryFirstOrDefault<I18nItem>(sql, "@Code", SqlDbType.NVarChar, code);
                return key == null ? null : key.Text;
            }
            catch (Exception ex)
            {
                log.Error("Error get key: {0}, {1}", code, ex.Message);
                return null;
            }
        }
    }
}
