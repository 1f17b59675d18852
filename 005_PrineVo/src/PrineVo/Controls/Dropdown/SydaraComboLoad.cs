/*
 * Loads the rows behind a combo dropdown. Load takes one request and first tries the SQL lookup
 * path, which either fetches the whole set for local filtering or runs a capped remote search. It
 * falls back to the request's SqlParams when there is no SQL lookup or the lookup query failed. A
 * fetch mode of Unknown is settled by a capped row count, and the settled mode is returned with
 * the table so the caller can reuse it. Query arguments travel as one flat list of name, SqlDbType
 * and value triples.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data.Sql;

using C1.Win.C1FlexGrid;

using MetroFramework;
using MetroFramework.Controls;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using System.Data;

namespace PrineVo.Controls.Dropdown
{
    sealed class SydaraComboLoadRequest
    {
        public SydaraLookup Lookup { get; set; }
        public SqlParams SqlParams { get; set; }
        public string SearchText { get; set; }
        public string FilterParameterName { get; set; }
        public string ValueColumnName { get; set; }
        public string DisplayColumnName { get; set; }
        public int FetchLimit { get; set; }
        public int AutoLocalRowThreshold { get; set; }
        public ComboFetchMode FetchMode { get; set; }
        public bool IsSelectedRowNull { get; set; }
        public string ControlName { get; set; }
        /// <summary>Cancelled when a newer fetch replaces this one; the loader stops before its queries.</summary>
        public System.Threading.CancellationToken Cancellation { get; set; }
    }

    /// <summary>
    /// FetchMode may differ from the request's mode when an Unknown mode was resolved to Local or
    /// Remote during the load.
    /// </summary>
    sealed class SydaraComboLoadResult
    {
        public DataTable Table { get; set; }
        public ComboFetchMode FetchMode { get; set; }
    }

    sealed class SydaraComboDataLoader
    {
        private readonly NLog.Logger log;

        public SydaraComboDataLoader(NLog.Logger logger)
        {
            // A null logger falls back to the class logger, so log is never null later on.
            log = logger ?? NLog.LogManager.GetCurrentClassLogger();
        }

        public SydaraComboLoadResult Load(SydaraComboLoadRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            // Cancellation is checked only here, before any query; a request cancelled after this
            // point still runs to completion.
            request.Cancellation.ThrowIfCancellationRequested();

            var fetchMode = request.FetchMode;
            // LoadLookup may rewrite fetchMode through ref. A null table from it, whether there is
            // no SQL lookup or a failed query, hands the request to LoadSql.
            var table = LoadLookup(request, ref fetchMode) ?? LoadSql(request);
            return new SydaraComboLoadResult
            {
                Table = table,
                FetchMode = fetchMode
            };
        }

        private DataTable LoadLookup(SydaraComboLoadRequest request, ref ComboFetchMode mode)
        {
            var lookup = request.Lookup;
            if (lookup == null || !lookup.IsSQLLookup)
                return null;

            // LocalFilterOnly forces the full-set fetch whatever mode the request carries.
            if (lookup.LocalFilterOnly || mode == ComboFetchMode.Local)
                return FetchLocalLookupData(request);

            if (mode == ComboFetchMode.Unknown)
            {
                // Counting up to threshold + 1 is enough to tell "more than threshold" without
                // counting the whole set. For example, with a threshold of 500 the count runs TOP
                // 501: 500 resolves to Local, 501 to Remote.
                int? rowCount = CountLookupDataUpTo(request, request.AutoLocalRowThreshold + 1);
                // A failed count (null) resolves to Remote, so a large set is never pulled whole
                // by mistake.
                bool resolvedLocal = rowCount.HasValue && rowCount.Value <= request.AutoLocalRowThreshold;
                if (resolvedLocal)
                {
                    mode = ComboFetchMode.Local;
                    log.Info("Auto lookup mode resolved to local ({0} rows)", rowCount.Value);
                }
                else
                {
                    mode = ComboFetchMode.Remote;
                    log.Info(
                        rowCount.HasValue
                            ? "Auto lookup mode resolved to remote (more than {0} rows)"
                            : "Auto lookup mode count failed; default to remote search",
                        request.AutoLocalRowThreshold
                    );
                }
            }

            if (mode == ComboFetchMode.Local)
                return FetchLocalLookupData(request);

            return FetchLookupData(request);
        }

        private DataTable FetchLookupData(SydaraComboLoadRequest request)
        {
            var lookup = request.Lookup;
            var fetchSql = lookup.FetchSql;
            SydaraLookup.SplitOrderBy(fetchSql, out var baseSql, out var originalOrderBy);
            if (string.IsNullOrEmpty(originalOrderBy))
                originalOrderBy = "ORDER BY Code,Name ASC";

            string paramName = NormalizeFilterParameterName(request.FilterParameterName);
            // When the lookup's own SQL names the filter parameter, that SQL does the filtering
            // and only a row cap and ordering are added. Otherwise BuildFetchSql adds the search
            // condition itself.
            bool hasCustomFilterParam = fetchSql.IndexOf(paramName, StringComparison.OrdinalIgnoreCase) >= 0;
            string exactSearchText = null;
            // With search text, rows whose value column equals the typed text are sorted ahead of
            // the rest.
            string orderByClause = string.IsNullOrEmpty(request.SearchText)
                ? originalOrderBy
                : BuildExactFirstOrderBy(originalOrderBy, request.ValueColumnName, paramName);

            string sql;
            if (hasCustomFilterParam)
            {
                // Without search text, TryInjectTopDirect may place TOP inside the base query.
                // Otherwise the query is wrapped as derived table _t and capped outside it.
                if (string.IsNullOrEmpty(request.SearchText) && SydaraLookup.TryInjectTopDirect(baseSql, request.FetchLimit, out string directTopSql))
                    sql = directTopSql + " " + orderByClause;
                else
                    sql = $"SELECT TOP {request.FetchLimit} * FROM ({baseSql}) _t {orderByClause}";
            }
            else
            {
                sql = SydaraLookup.BuildFetchSql(
                    baseSql,
                    originalOrderBy,
                    request.FetchLimit,
                    request.SearchText,
                    request.ValueColumnName,
                    request.DisplayColumnName,
                    out exactSearchText);
            }

            // The text is wrapped in % for a LIKE match ("ab" becomes "%ab%"), and no search text
            // sends an empty string.
            string searchValue = string.IsNullOrEmpty(request.SearchText) ? string.Empty : "%" + request.SearchText + "%";
            var args = request.SqlParams.ToSqlArgs(request.FilterParameterName, searchValue);
            // This makes sure the @-prefixed name carries searchValue even when ToSqlArgs
            // registered the parameter under the unprefixed name.
            SetOrAddParameter(args, paramName, searchValue, sql);
            if (!string.IsNullOrEmpty(exactSearchText))
            {
                // exactSearchText is a parameter name that BuildFetchSql put into the SQL, so a
                // matching triple is appended with the same LIKE value.
                args.Add(exactSearchText);
                args.Add(SqlDbType.NVarChar);
                args.Add(searchValue);
            }

            try
            {
                DataTable table = Db.QueryReturnTable(sql, args.ToArray());
                log.Info("[{0}] Searched [{1}], top {2}, found {3} rows", request.ControlName, request.SearchText, request.FetchLimit, table.Rows.Count);
                return table;
            }
            catch (Exception ee)
            {
                log.Error("[{0}] Search [{1}] error: {2}", request.ControlName, request.SearchText, ee.Message);
                return null;
            }
        }

        private int? CountLookupDataUpTo(SydaraComboLoadRequest request, int limit)
        {
            string fetchSql = request.Lookup.FetchSql;
            if (string.IsNullOrEmpty(fetchSql) || limit <= 0) return null;

            SydaraLookup.SplitOrderBy(fetchSql, out string baseSql, out _);
            // The inner TOP stops the scan at limit rows, so the returned count is at most limit.
            string sql = $"SELECT COUNT(1) FROM (SELECT TOP {limit} 1 AS [Value] FROM ({baseSql}) _countSource) _countLimit";
            string paramName = NormalizeFilterParameterName(request.FilterParameterName);
            // An empty filter value counts the unfiltered set, the same set FetchLocalLookupData
            // would return.
            var args = request.SqlParams.ToSqlArgs(request.FilterParameterName, string.Empty);
            SetOrAddParameter(args, paramName, string.Empty, sql);

            try
            {
                object rowCount = Db.QueryScalar(sql, args.ToArray());
                return TalriRo.Fields.ToInt(rowCount, 0);
            }
            catch (Exception ee)
            {
                log.Error("[{0}] Count lookup rows error: {1}", request.ControlName, ee.Message);
                return null;
            }
        }

        private DataTable FetchLocalLookupData(SydaraComboLoadRequest request)
        {
            string fetchSql = request.Lookup.FetchSql;
            SydaraLookup.SplitOrderBy(fetchSql, out string baseSql, out string originalOrderBy);
            if (string.IsNullOrEmpty(originalOrderBy))
                originalOrderBy = "ORDER BY Code,Name ASC";

            // No TOP and an empty filter value mean every row of the lookup comes back in its
            // original order.
            string sql = $"SELECT * FROM ({baseSql}) _t {originalOrderBy}";
            string paramName = NormalizeFilterParameterName(request.FilterParameterName);
            var args = request.SqlParams.ToSqlArgs(request.FilterParameterName, string.Empty);
            SetOrAddParameter(args, paramName, string.Empty, sql);

            try
            {
                DataTable table = Db.QueryReturnTable(sql, args.ToArray());
                log.Info("[{0}] Fetched {1} rows for local filtering", request.ControlName, table.Rows.Count);
                return table;
            }
            catch (Exception ee)
            {
                log.Error("[{0}] Local filter fetch error: {1}", request.ControlName, ee.Message);
                return null;
            }
        }

        private static string NormalizeFilterParameterName(string parameterName)
        {
            // Null or "" gives "@strFilter", and "strFilter" also gives "@strFilter".
            string value = string.IsNullOrEmpty(parameterName) ? "@strFilter" : parameterName;
            return value.StartsWith("@") ? value : "@" + value;
        }

        private static void SetOrAddParameter(IList<object> args, string parameterName, object value, string sql)
        {
            // args holds triples of name, type and value, so the loop visits names only and writes
            // the value two slots later.
            for (int i = 0; i < args.Count; i += 3)
            {
                if (string.Equals(args[i]?.ToString(), parameterName, StringComparison.OrdinalIgnoreCase))
                {
                    args[i + 2] = value;
                    return;
                }
            }

            // An unknown parameter is added only when the SQL mentions it, so unused parameters
            // are not sent.
            if (sql.IndexOf(parameterName, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                args.Add(parameterName);
                args.Add(SqlDbType.NVarChar);
                args.Add(value);
            }
        }

        private static string BuildExactFirstOrderBy(string orderByClause, string valueColumnName, string searchParameterName)
        {
            // Example: the clause "ORDER BY _t.Code, Name ASC" with no value column and
            // "@strFilter" yields "ORDER BY CASE WHEN Code = REPLACE(@strFilter, '%', '') THEN 0
            // ELSE 1 END, Code, Name ASC". The Substring expects the clause to start with ORDER
            // BY.
            string value = string.IsNullOrEmpty(valueColumnName) ? "Code" : valueColumnName;
            string sortExpression = string.IsNullOrWhiteSpace(orderByClause)
                ? $"{value} ASC"
                : orderByClause.Trim().Substring("ORDER BY".Length).Trim();
            sortExpression = sortExpression.Replace("_t.", "");

            // REPLACE strips the % wrapping added before the query, so the value column is
            // compared with the bare typed text.
            return $"ORDER BY CASE WHEN {value} = REPLACE({searchParameterName}, '%', '') THEN 0 ELSE 1 END, {sortExpression}";
        }

        private DataTable LoadSql(SydaraComboLoadRequest request)
        {
            var sqlValue = request.SqlParams;
            if (sqlValue == null) return null;

            // A FetchTable delegate takes precedence over StoreName. A delegate that throws is
            // logged and gives a null table.
            if (sqlValue.FetchTable != null)
            {
                try
                {
                    return sqlValue.FetchTable();
                }
                catch (Exception ee)
                {
                    log.Error("Failed to invoke fetch: {0}", ee.Message);
                    return null;
                }
            }

            if (sqlValue.IsEmpty) return null;

            var args = sqlValue.ToSqlArgs(request.FilterParameterName, request.SearchText).ToArray();
            // When IsSQL is false, StoreName and the args go to Db.FetchTable unchanged, with no
            // row cap or ordering added here.
            if (!sqlValue.IsSQL)
                return Db.FetchTable(sqlValue.StoreName, args);

            SydaraLookup.SplitOrderBy(sqlValue.StoreName, out string baseSql, out string orderByClause);

            // For SQL text, the text's ORDER BY is kept apart so BuildFetchSql can apply the cap
            // and search around the base query.
            string sql = SydaraLookup.BuildFetchSql(
                baseSql,
                orderByClause,
                request.FetchLimit,
                request.SearchText,
                request.ValueColumnName,
                request.DisplayColumnName,
                out var exactSearchText);

            var listArgs = new List<object>(args);
            if (!string.IsNullOrEmpty(exactSearchText))
            {
                listArgs.Add(exactSearchText);
                listArgs.Add(SqlDbType.NVarChar);
                // Same % wrapping as the lookup path, here built directly from SearchText.
                listArgs.Add("%" + request.SearchText + "%");
            }

            return Db.QueryReturnTable(sql, listArgs.ToArray());
        }
    }
}
