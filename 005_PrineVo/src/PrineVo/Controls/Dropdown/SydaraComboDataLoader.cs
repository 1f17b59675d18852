/*
 * Loads the table behind a combo for one request. An SQL lookup is tried first, either as a full
 * local fetch or as a top-N remote search. If that gives no table, the request's SqlParams are
 * used: a fetch delegate, a store name or SQL text. When the fetch mode is Unknown, a capped row
 * count decides between local and remote, and the mode it settles on is returned in the result so
 * the caller can reuse it. Query failures are logged and turn into null, but exceptions raised
 * while cancellation is requested propagate. Argument lists are flat triples of parameter name,
 * SqlDbType and value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using NLog;

namespace PrineVo.Controls.Dropdown
{
	/// <summary>Loads combo source data from lookup, SQL/store, or explicit fetch delegate.</summary>
	internal sealed class SydaraComboDataLoader
	{
		private readonly Logger log;

		public SydaraComboDataLoader(Logger logger)
		{
			// With no logger passed in, the logger for this class is used.
			log = logger ?? LogManager.GetCurrentClassLogger();
		}

		public SydaraComboLoadResult Load(SydaraComboLoadRequest request)
		{
			if (request == null) throw new ArgumentNullException("request");
			ComboFetchMode mode = request.FetchMode;
			// A null from the lookup path, meaning no SQL lookup or a failed lookup query, falls
			// through to LoadSql.
			DataTable result = LoadLookup(request, ref mode) ?? LoadSql(request);
			return new SydaraComboLoadResult { Table = result, FetchMode = mode };
		}

		private DataTable LoadLookup(SydaraComboLoadRequest request, ref ComboFetchMode mode)
		{
			SydaraLookup lookup = request.Lookup;
			if (lookup == null || !lookup.IsSQLLookup) return null;
			// LocalFilterOnly forces the full fetch even when the request asks for another mode.
			if (lookup.LocalFilterOnly || mode == ComboFetchMode.Local) return FetchLocalLookupData(request);
			if (mode == ComboFetchMode.Unknown)
			{
				// Counting one row past the threshold is enough to tell "at most the threshold"
				// from "more". Example: with a threshold of 500, a count of 500 gives Local and a
				// count of 501 gives Remote.
				int? rowCount = CountLookupDataUpTo(request, request.AutoLocalRowThreshold + 1);
				if (rowCount.HasValue && rowCount.Value <= request.AutoLocalRowThreshold)
				{
					mode = ComboFetchMode.Local;
					log.Info("Auto lookup mode resolved to local ({0} rows)", rowCount.Value);
				}
				else
				{
					mode = ComboFetchMode.Remote;
					// A failed count (null) also resolves to Remote, so a lookup whose size is
					// unknown is never fetched in full.
					log.Info(rowCount.HasValue ? "Auto lookup mode resolved to remote (more than {0} rows)" : "Auto lookup mode count failed; default to remote search", request.AutoLocalRowThreshold);
				}
			}
			if (mode == ComboFetchMode.Local) return FetchLocalLookupData(request);
			return FetchLookupData(request);
		}

		private DataTable FetchLookupData(SydaraComboLoadRequest request)
		{
			string fetchSql = request.Lookup.FetchSql;
			string rowsSql, orderByClause;
			SydaraLookup.SplitOrderBy(fetchSql, out rowsSql, out orderByClause);
			// Without an ORDER BY in the lookup SQL, results are sorted by Code and then Name.
			if (string.IsNullOrEmpty(orderByClause)) orderByClause = "ORDER BY Code,Name ASC";
			string filterParam = NormalizeFilterParameterName(request.FilterParameterName);
			// When the lookup SQL itself mentions the filter parameter, it does its own filtering
			// and is only capped with TOP. Otherwise BuildFetchSql adds the search and may return
			// an extra parameter name.
			bool enableDynamicSearch = fetchSql.IndexOf(filterParam, StringComparison.OrdinalIgnoreCase) >= 0;
			string dynamicSearchParam = null;
			// Exact-match-first ordering applies only when there is search text, and only the
			// dynamic-search branch uses it.
			string orderByForSql = string.IsNullOrEmpty(request.SearchText) ? orderByClause : BuildExactFirstOrderBy(orderByClause, request.ValueColumnName, filterParam);
			string sql;
			string direct;
			string searchLikeParam;
			if (enableDynamicSearch)
			{
				// With no search text, a TOP is put straight into the lookup SQL if possible;
				// otherwise the SQL is wrapped as the subquery _t.
				if (string.IsNullOrEmpty(request.SearchText) && SydaraLookup.TryInjectTopDirect(rowsSql, request.FetchLimit, out direct))
				{
					sql = direct + " " + orderByForSql;
				}
				else sql = string.Format("SELECT TOP {0} * FROM ({1}) _t {2}", request.FetchLimit, rowsSql, orderByForSql);
			}
			else sql = SydaraLookup.BuildFetchSql(rowsSql, orderByClause, request.FetchLimit, request.SearchText, request.ValueColumnName, request.DisplayColumnName, out dynamicSearchParam);
			// The search text becomes a contains pattern, for example "AB" becomes "%AB%"; empty
			// text stays an empty string.
			searchLikeParam = string.IsNullOrEmpty(request.SearchText) ? string.Empty : "%" + request.SearchText + "%";
			var args = request.SqlParams.ToSqlArgs(request.FilterParameterName, searchLikeParam);
			// Overwrites the filter parameter that ToSqlArgs produced with the LIKE pattern, or
			// adds it when the final SQL uses it.
			SetOrAddParameter(args, filterParam, searchLikeParam, sql);
			if (!string.IsNullOrEmpty(dynamicSearchParam))
			{
				args.Add(dynamicSearchParam);
				args.Add(SqlDbType.NVarChar);
				args.Add(searchLikeParam);
			}
			try
			{
				DataTable dt = Db.QueryReturnTable(request.Cancellation, sql, args.ToArray());
				log.Info("[{0}] Searched [{1}], top {2}, found {3} rows", request.ControlName, request.SearchText, request.FetchLimit, dt.Rows.Count);
				return dt;
			}
			catch (Exception ex) when (!request.Cancellation.IsCancellationRequested)
			{
				// Reached only when cancellation was not requested; the null returned sends Load
				// on to LoadSql.
				log.Error("[{0}] Search [{1}] error: {2}", request.ControlName, request.SearchText, ex.Message);
				return null;
			}
		}

		/// <summary>Đếm tối đa limit dòng, không COUNT * full (bảng hàng triệu dòng).</summary>
		private int? CountLookupDataUpTo(SydaraComboLoadRequest request, int limit)
		{
			string fetchSql = request.Lookup.FetchSql;
			if (string.IsNullOrEmpty(fetchSql) || limit <= 0) return null;
			string rowsSql, orderByClause;
			SydaraLookup.SplitOrderBy(fetchSql, out rowsSql, out orderByClause);
			// The inner TOP stops the scan after limit rows, so the count is at most limit.
			// Example: a limit of 501 gives 501 even if the source holds far more rows.
			string sql = string.Format("SELECT COUNT(1) FROM (SELECT TOP {0} 1 AS [Value] FROM ({1}) _countSource) _countLimit", limit, rowsSql);
			string filterParam = NormalizeFilterParameterName(request.FilterParameterName);
			var args = request.SqlParams.ToSqlArgs(request.FilterParameterName, string.Empty);
			// The filter parameter is bound to an empty string, as in the local fetch.
			SetOrAddParameter(args, filterParam, string.Empty, sql);
			try
			{
				// A null scalar is read as 0 rows.
				return TalriRo.Fields.ToInt(Db.QueryScalar(request.Cancellation, sql, args.ToArray()), 0);
			}
			catch (Exception ex) when (!request.Cancellation.IsCancellationRequested)
			{
				log.Error("[{0}] Count lookup rows error: {1}", request.ControlName, ex.Message);
				return null;
			}
		}

		private DataTable FetchLocalLookupData(SydaraComboLoadRequest request)
		{
			string fetchSql = request.Lookup.FetchSql;
			string rowsSql, orderByClause;
			SydaraLookup.SplitOrderBy(fetchSql, out rowsSql, out orderByClause);
			if (string.IsNullOrEmpty(orderByClause)) orderByClause = "ORDER BY Code,Name ASC";
			// No TOP here: every row the lookup SQL returns is fetched.
			string sql = string.Format("SELECT * FROM ({0}) _t {1}", rowsSql, orderByClause);
			string filterParam = NormalizeFilterParameterName(request.FilterParameterName);
			var args = request.SqlParams.ToSqlArgs(request.FilterParameterName, string.Empty);
			SetOrAddParameter(args, filterParam, string.Empty, sql);
			try
			{
				DataTable dt = Db.QueryReturnTable(request.Cancellation, sql, args.ToArray());
				log.Info("[{0}] Fetched {1} rows for local filtering", request.ControlName, dt.Rows.Count);
				return dt;
			}
			catch (Exception ex) when (!request.Cancellation.IsCancellationRequested)
			{
				log.Error("[{0}] Local filter fetch error: {1}", request.ControlName, ex.Message);
				return null;
			}
		}

		private static string NormalizeFilterParameterName(string parameterName)
		{
			// Example: null or empty gives "@strFilter", "strFilter" gives "@strFilter", and
			// "@code" stays as it is.
			string value = string.IsNullOrEmpty(parameterName) ? "@strFilter" : parameterName;
			return value.StartsWith("@") ? value : "@" + value;
		}

		private static void SetOrAddParameter(IList<object> args, string parameterName, object value, string sql)
		{
			// Parameter names sit at every third entry. A match, compared without regard to case,
			// has its value replaced at offset 2 and keeps its SqlDbType.
			for (int i = 0; i < args.Count; i += 3)
			{
				if (string.Equals(args[i]?.ToString(), parameterName, StringComparison.OrdinalIgnoreCase))
				{
					args[i + 2] = value;
					return;
				}
			}
			// An absent parameter is appended only if the SQL text contains its name, so a
			// parameter the query never uses is not sent.
			if (sql.IndexOf(parameterName, StringComparison.OrdinalIgnoreCase) < 0) return;
			args.Add(parameterName);
			args.Add(SqlDbType.NVarChar);
			args.Add(value);
		}

		private static string BuildExactFirstOrderBy(string orderByClause, string valueColumnName, string searchParameterName)
		{
			string valueColumn = string.IsNullOrEmpty(valueColumnName) ? "Code" : valueColumnName;
			// Expects the clause to begin with "ORDER BY" and keeps what follows those eight
			// characters. The "_t." prefixes are then dropped.
			string suffix = string.IsNullOrWhiteSpace(orderByClause) ? valueColumn + " ASC" : orderByClause.Trim().Substring("ORDER BY".Length).Trim();
			suffix = suffix.Replace("_t.", "");
			// REPLACE strips the % signs from the LIKE pattern so rows whose value equals the
			// search text sort first. Example: "ORDER BY _t.Code, Name" with no value column gives
			// "ORDER BY CASE WHEN Code = REPLACE(@strFilter, '%', '') THEN 0 ELSE 1 END, Code,
			// Name".
			return string.Format("ORDER BY CASE WHEN {0} = REPLACE({1}, '%', '') THEN 0 ELSE 1 END, {2}", valueColumn, searchParameterName, suffix);
		}

		private DataTable LoadSql(SydaraComboLoadRequest request)
		{
			SqlParams sqlParams = request.SqlParams;
			if (sqlParams == null) return null;
			// A fetch delegate takes precedence over StoreName, and cancellation is checked before
			// it is invoked.
			if (sqlParams.FetchTable != null)
			{
				request.Cancellation.ThrowIfCancellationRequested();
				try { return sqlParams.FetchTable(); } catch (Exception ex) when (!request.Cancellation.IsCancellationRequested) { log.Error("Failed to invoke fetch: {0}", ex.Message); return null; }
			}
			if (sqlParams.IsEmpty) return null;
			object[] args = sqlParams.ToSqlArgs(request.FilterParameterName, request.SearchText).ToArray();
			// When the params are not SQL text, StoreName goes to Db.FetchTable as is, with the
			// arguments from ToSqlArgs.
			if (!sqlParams.IsSQL)
			{
				return Db.FetchTable(request.Cancellation, sqlParams.StoreName, args);
			}
			string rowsSql, orderByClause;
			// The SQL-text path builds its query the same way as a lookup without dynamic search,
			// using BuildFetchSql and the same parameter handling.
			SydaraLookup.SplitOrderBy(sqlParams.StoreName, out rowsSql, out orderByClause);
			string dynamicSearchParam;
			string sql = SydaraLookup.BuildFetchSql(rowsSql, orderByClause, request.FetchLimit, request.SearchText, request.ValueColumnName, request.DisplayColumnName, out dynamicSearchParam);
			List<object> finalArgs = new List<object>(args);
			string filterParam = NormalizeFilterParameterName(request.FilterParameterName);
			string searchLikeParam = string.IsNullOrEmpty(request.SearchText) ? string.Empty : "%" + request.SearchText + "%";
			SetOrAddParameter(finalArgs, filterParam, searchLikeParam, sql);
			if (!string.IsNullOrEmpty(dynamicSearchParam))
			{
				finalArgs.Add(dynamicSearchParam);
				finalArgs.Add(SqlDbType.NVarChar);
				finalArgs.Add("%" + request.SearchText + "%");
			}
			// There is no try/catch on this path, so query errors reach Load's caller.
			return Db.QueryReturnTable(request.Cancellation, sql, finalArgs.ToArray());
		}
	}
}
