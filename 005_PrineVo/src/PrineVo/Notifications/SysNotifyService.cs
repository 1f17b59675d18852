/*
 * Reads change activity from the sys_AuditLog and sys_Notify tables and turns it into either paged
 * SysNotifyItem lists or one DataTable of activities. The entity list tries sys_AuditLog through
 * QueryEntityAudits and falls back to QueryNotify. The login list goes straight to QueryNotify.
 * Both convert rows with RowFromDataRow, then Map fills gaps in Id2, MaKH and TenKH from the
 * parsed event JSON and derives the title, entity key and LoaiCT. FetchEntityActivities runs
 * QueryEntityAuditsTable, falls back to QueryNotifyEntityTable when that yields nothing, and lets
 * PostProcessActivityTable drop login rows and add display columns. Table-existence checks share
 * one static cache, and Drilldown opens the record behind a mapped item.
 */
using TalriRo;
using WelteRex;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PrineVo.Notifications
{
    /// <summary>
    /// All members are static and the only shared state is the table-existence cache, so no
    /// instance is needed and every caller sees the same cached answers.
    /// </summary>
    public static class SysNotifyService
    {
        /// <summary>
        /// Fallbacks that are recovered from are logged as warnings; failures that are rethrown,
        /// and drilldown errors, are logged as errors.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("Notification");

        /// <summary>
        /// Remembers, per table name, what DbSchemas.ExistsTable reported, with names compared
        /// regardless of case so "sys_auditlog" and "sys_AuditLog" share one entry. Nothing in this
        /// class removes entries, so a result, true or false, is reused for the life of the
        /// process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _tableExistsCache =
            new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The first call for a name runs DbSchemas.ExistsTable and later calls return the stored
        /// answer. GetOrAdd may run the lookup more than once when two threads ask for a new name
        /// at the same moment, but only one result is kept.
        /// </summary>
        public static bool ExistsTableCached(string tableName)
        {
            // Blank names return false without touching the cache, so no empty key is ever stored.
            if (string.IsNullOrWhiteSpace(tableName)) return false;
            return _tableExistsCache.GetOrAdd(tableName, t => DbSchemas.ExistsTable(t));
        }

        /// <summary>
        /// Marks login notifications: ListLatestLoginNotificationsAsync selects this topic and
        /// PostProcessActivityTable drops it. The SQL in QueryNotify and QueryNotifyEntityTable
        /// repeats the value as the literal '1001', so changing the constant alone does not change
        /// those filters.
        /// </summary>
        public const long LoginNotificationTopic = 1001;

        /// <summary>
        /// Returns one page of entity change notifications, newest first. For the next page pass
        /// the last item's Id as beforeId; beforeTime only applies when beforeId is null.
        /// </summary>
        public static async Task<IReadOnlyList<SysNotifyItem>> ListLatestEntityNotificationsAsync(DateTime? beforeTime = null,
            long? beforeId = null,
            int take = 10,
            CancellationToken cancellationToken = default)
        {
            // Clamps the page size to 1..50: take 0 becomes 1 and take 200 becomes 50.
            take = Math.Max(1, Math.Min(50, take));
            // Stays null when sys_AuditLog is missing or its query fails, which sends control to
            // the sys_Notify fallback below.
            List<SysNotifyDbRow> rows = null;

            try
            {
                if (ExistsTableCached("sys_AuditLog"))
                {
                    // The query runs on a pool thread; the token can only keep it from starting,
                    // because QueryEntityAudits itself never receives the token.
                    rows = await Task.Run(() => QueryEntityAudits(beforeTime, beforeId, take), cancellationToken)
                        .ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Audit failures are logged and swallowed so the sys_Notify path still gets a
                // chance to produce the page.
                Log.Warn("Failed to query sys_AuditLog, falling back to sys_Notify: {0}", ex.Message);
            }

            // An empty audit page is treated like a failure. The same page is requested from
            // sys_Notify with no topic filter and the login exclusion turned on.
            if (rows == null || rows.Count == 0)
            {
                try
                {
                    // The paging arguments are passed unchanged. A beforeId taken from an audit
                    // page is then compared with sys_Notify IDs.
                    rows = await Task.Run(() => QueryNotify(beforeTime, beforeId, take, null, true), cancellationToken)
                        .ConfigureAwait(false);
                }
                catch (Exception notEx)
                {
                    Log.Error("Failed to query sys_Notify for entity notifications: {0}", notEx.Message);
                    // A sys_Notify failure is rethrown. The caller therefore gets an exception
                    // whenever this last source fails, even if the audit query succeeded with zero
                    // rows.
                    throw;
                }
            }

            // Each row goes through Map, which may overwrite Id2, MaKH and TenKH on the row object
            // while it builds the item.
            IReadOnlyList<SysNotifyItem> result = rows?.Select(Map).ToList() ?? new List<SysNotifyItem>();
            return result;
        }

        /// <summary>
        /// Returns one page of topic 1001 notifications from sys_Notify only, newest first, with
        /// the same beforeId/beforeTime paging as the entity list. sys_AuditLog is never consulted.
        /// </summary>
        public static async Task<IReadOnlyList<SysNotifyItem>> ListLatestLoginNotificationsAsync(DateTime? beforeTime = null,
            long? beforeId = null,
            int take = 10,
            CancellationToken cancellationToken = default)
        {
            // Same 1..50 clamp as the entity list.
            take = Math.Max(1, Math.Min(50, take));
            try
            {
                // excludeLoginNotifications is false here because the topic filter already keeps
                // only login rows; turning it on would exclude every row.
                var rows = await Task.Run(() => QueryNotify(beforeTime, beforeId, take, LoginNotificationTopic, false),
                    cancellationToken).ConfigureAwait(false);
                IReadOnlyList<SysNotifyItem> result = rows?.Select(Map).ToList() ?? new List<SysNotifyItem>();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to query sys_Notify for login notifications: {0}", ex.Message);
                // Errors are logged and rethrown; login notifications have no fallback source.
                throw;
            }
        }

        /// <summary>
        /// Builds the activity table for a date range. It can be narrowed by entity type, action
        /// code and, for entity type 501 only, thuChi. Rows come from sys_AuditLog when it exists
        /// and returns rows, otherwise from sys_Notify. Either way they pass through
        /// PostProcessActivityTable before returning.
        /// </summary>
        public static DataTable FetchEntityActivities(DateTime fromDate, DateTime toDate,
            int? entityType = null, int? action = null, string thuChi = null)
        {
            // Both bounds are widened to whole days. A fromDate of 15:30 becomes 00:00 of that
            // day, and any toDate becomes 00:00 of the following day. The queries use that as an
            // exclusive upper bound, so the whole last day is included.
            var start = fromDate.Date;
            var end = toDate.Date.AddDays(1);

            // Remains null when sys_AuditLog is absent or its query throws; that state, like an
            // empty table, triggers the sys_Notify query.
            DataTable table = null;

            try
            {
                if (ExistsTableCached("sys_AuditLog"))
                {
                    // Any exception here, from building or running the audit SQL, is caught below,
                    // logged as a warning, and leaves table null.
                    table = QueryEntityAuditsTable(start, end, entityType, action, thuChi);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to query sys_AuditLog table, falling back to sys_Notify: {0}", ex.Message);
            }

            if (table == null || table.Rows.Count == 0)
            {
                try
                {
                    // The same start, end, entityType, action and thuChi go to the fallback,
                    // though it can only approximate the thuChi filter from ID prefixes and Title.
                    table = QueryNotifyEntityTable(start, end, entityType, action, thuChi);
                }
                catch (Exception notEx)
                {
                    Log.Error("Failed to query sys_Notify table for entity activities: {0}", notEx.Message);
                    // A sys_Notify failure is rethrown after logging, so PostProcessActivityTable
                    // never runs on a failed result.
                    throw;
                }
            }

            // Runs on whichever table was produced. It deletes login and type-10 rows and fills
            // display columns in place, so the returned row count can be lower than the query
            // produced.
            PostProcessActivityTable(table);
            return table;
        }

        /// <summary>
        /// Runs the synchronous version on a pool thread; it takes no cancellation token, so it
        /// always runs to completion or failure.
        /// </summary>
        public static Task<DataTable> FetchEntityActivitiesAsync(DateTime fromDate, DateTime toDate,
            int? entityType = null, int? action = null, string thuChi = null) =>
            Task.Run(() => FetchEntityActivities(fromDate, toDate, entityType, action, thuChi));

        /// <summary>
        /// Maps an EntityTableType to its table name and to the column names QueryEntityAuditsTable
        /// splices into SQL. These are the key matched against the audit Id1, the ID2 source, the
        /// description, and the TongTien, GhiChu, MaKH and TenKH columns. A null column makes the
        /// SQL use a typed NULL instead. For unlisted types every out value is null and false is
        /// returned, which sends the caller to the generic joined query.
        /// </summary>
        private static bool TryGetEntityTableMapping(EntityTableType type, out string rawTableName,
            out string keyCol, out string id2Col, out string descCol, out string tongTienCol, out string ghiChuCol, out string maKhCol, out string tenKhCol)
        {
            switch (type)
            {
                // Voucher tables are matched on ID1 and show ID2 as the displayed number.
                case EntityTableType.S04T_HOADONBAN_INFO:
                    rawTableName = "S04T_HOADONBAN_INFO";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "TenKH"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = "TenKH";
                    return true;
                case EntityTableType.S04T_DonDatHangBan_Info:
                    rawTableName = "S04T_DonDatHangBan_Info";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "TenHD"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = null;
                    return true;
                case EntityTableType.S04T_PhieuTraHangKH_INFO:
                    rawTableName = "S04T_PhieuTraHangKH_INFO";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "GhiChu"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = null;
                    return true;
                case EntityTableType.S03T_HoaDonMua_INFO:
                    rawTableName = "S03T_HoaDonMua_INFO";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "GhiChu"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = null;
                    return true;
                case EntityTableType.S03T_DonDatHangMua_INFO:
                    rawTableName = "S03T_DonDatHangMua_INFO";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "TenHD"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = null;
                    return true;
                case EntityTableType.S03T_PhieuTraHangNCC_INFO:
                    rawTableName = "S03T_PhieuTraHangNCC_INFO";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "GhiChu"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = null;
                    return true;
                case EntityTableType.S01T_PhieuNXCKho_INFO:
                    rawTableName = "S01T_PhieuNXCKho_INFO";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "GhiChu"; tongTienCol = "TongTien"; ghiChuCol = "GhiChu"; maKhCol = "MaKH"; tenKhCol = null;
                    return true;
                case EntityTableType.S05T_ThuChiTien:
                    rawTableName = "S05T_ThuChiTien";
                    keyCol = "ID1"; id2Col = "ID2"; descCol = "LyDo"; tongTienCol = "TongTien"; ghiChuCol = "LyDo"; maKhCol = "MaKH"; tenKhCol = "NguoiNop";
                    return true;
                // Catalog tables use their own code as both key and ID2, so the audit Id1 must
                // hold that code for the join to match.
                case EntityTableType.S00T_HangHoa:
                    rawTableName = "S00T_HangHoa";
                    keyCol = "MaHang"; id2Col = "MaHang"; descCol = "TenHang_V"; tongTienCol = null; ghiChuCol = "MoTa"; maKhCol = "MaNCC"; tenKhCol = null;
                    return true;
                case EntityTableType.S00T_KhachHang:
                    rawTableName = "S00T_KhachHang";
                    keyCol = "MaKH"; id2Col = "MaKH"; descCol = "TenKH_V"; tongTienCol = null; ghiChuCol = "MoTa"; maKhCol = "MaKH"; tenKhCol = "TenKH_V";
                    return true;
                // S00T_DMGiaBan_Info and the two tables after it have no MaKH column, so no
                // S00T_KhachHang join is built for them.
                case EntityTableType.S00T_DMGiaBan_Info:
                    rawTableName = "S00T_DMGiaBan_Info";
                    keyCol = "MaBG"; id2Col = "MaBG"; descCol = "TenBG_V"; tongTienCol = null; ghiChuCol = "MoTa"; maKhCol = null; tenKhCol = null;
                    return true;
                case EntityTableType.S00T_DMCongTrinh:
                    rawTableName = "S00T_DMCongTrinh";
                    keyCol = "MaCT"; id2Col = "MaCT"; descCol = "TenCT"; tongTienCol = null; ghiChuCol = null; maKhCol = null; tenKhCol = null;
                    return true;
                case EntityTableType.S00T_DMKho:
                    rawTableName = "S00T_DMKho";
                    keyCol = "MaKho"; id2Col = "MaKho"; descCol = "TenKho"; tongTienCol = null; ghiChuCol = null; maKhCol = null; tenKhCol = null;
                    return true;
            }

            // C# requires every out parameter to be assigned before returning, hence the explicit
            // nulls on the unmapped path.
            rawTableName = null; keyCol = null; id2Col = null; descCol = null; tongTienCol = null; ghiChuCol = null; maKhCol = null; tenKhCol = null;
            return false;
        }

        /// <summary>
        /// Builds and runs one of two query shapes. With a mapped entityType whose table exists, it
        /// joins sys_AuditLog to that one table and reads real TongTien, GhiChu, MaKH, TenKH,
        /// ThuChi and Huy values. Otherwise it joins every known table, gated by EntityType, and
        /// leaves TongTien, GhiChu and Huy NULL for TryExtractAuditProperties to fill. Each shape
        /// has one variant with sys_Notify and one without; sys_Notify serves only as an extra ID2
        /// source.
        /// </summary>
        private static DataTable QueryEntityAuditsTable(DateTime start, DateTime end, int? entityType = null, int? action = null, string thuChi = null)
        {
            // Decides between the two variants of each shape, so sys_Notify is referenced in SQL
            // only when the cache says it exists.
            var hasSysNotify = ExistsTableCached("sys_Notify");

            // The int is cast straight to EntityTableType. A value the mapping switch does not
            // list fails the mapping and drops to the generic query.
            if (entityType.HasValue && TryGetEntityTableMapping((EntityTableType)entityType.Value, out string rawTableName, out string keyCol, out string id2Col, out string descCol, out string tongTienCol, out string ghiChuCol, out string maKhCol, out string tenKhCol))
            {
                // If the mapped table is absent, control falls through to the generic query below.
                var hasEntityTable = ExistsTableCached(rawTableName);
                if (hasEntityTable)
                {
                    var hasCustomer = ExistsTableCached("S00T_KhachHang");
                    // S00T_KhachHang is joined as kh only when the source has a MaKH column and
                    // S00T_KhachHang exists. It is also skipped when the source is S00T_KhachHang
                    // itself, because ent already holds those values.
                    var joinCustomer = !string.IsNullOrWhiteSpace(maKhCol) && hasCustomer && !string.Equals(rawTableName, "S00T_KhachHang", StringComparison.OrdinalIgnoreCase);
                    var customerJoinSql = joinCustomer ? $"LEFT JOIN dbo.[S00T_KhachHang] AS kh WITH (NOLOCK) ON ent.[{maKhCol}] = kh.[MaKH]" : "";

                    // Optional columns become typed NULL casts so both shapes and all variants
                    // return the same column names and types.
                    var tongTienSql = !string.IsNullOrWhiteSpace(tongTienCol) ? $"CAST(ent.[{tongTienCol}] AS decimal(18,2))" : "CAST(NULL AS decimal(18,2))";
                    var ghiChuSql = !string.IsNullOrWhiteSpace(ghiChuCol) ? $"CAST(ent.[{ghiChuCol}] AS nvarchar(500))" : "CAST(NULL AS nvarchar(500))";
                    var maKhSql = !string.IsNullOrWhiteSpace(maKhCol) ? $"CAST(ent.[{maKhCol}] AS nvarchar(50))" : "CAST(NULL AS nvarchar(50))";
                    // Only S05T_ThuChiTien supplies ThuChi; every other table gets a NULL
                    // nvarchar(20).
                    var thuChiSql = string.Equals(rawTableName, "S05T_ThuChiTien", StringComparison.OrdinalIgnoreCase) ? $"CAST(ent.[ThuChi] AS nvarchar(20))" : "CAST(NULL AS nvarchar(20))";

                    // Huy becomes 1 when the entity row is gone (the LEFT JOIN key is NULL) or
                    // flagged. The flag is SuDung = 0 for S00T_KhachHang, Huy = 1 or SuDung = 0
                    // for S00T_HangHoa, and Huy = 1 for the rest. The ISNULL defaults make a NULL
                    // flag count as not flagged. PostProcessActivityTable then labels such rows
                    // like deletions.
                    string huySql;
                    if (string.Equals(rawTableName, "S00T_KhachHang", StringComparison.OrdinalIgnoreCase))
                    {
                        huySql = "CASE WHEN ent.[MaKH] IS NULL THEN 1 WHEN ISNULL(ent.[SuDung], 1) = 0 THEN 1 ELSE 0 END";
                    }
                    else if (string.Equals(rawTableName, "S00T_HangHoa", StringComparison.OrdinalIgnoreCase))
                    {
                        huySql = "CASE WHEN ent.[MaHang] IS NULL THEN 1 WHEN ISNULL(ent.[Huy], 0) = 1 OR ISNULL(ent.[SuDung], 1) = 0 THEN 1 ELSE 0 END";
                    }
                    else
                    {
                        huySql = $"CASE WHEN ent.[{keyCol}] IS NULL THEN 1 WHEN ISNULL(ent.[Huy], 0) = 1 THEN 1 ELSE 0 END";
                    }

                    var thuChiFilter = "";
                    // Applies only to entity type 501 with a non-blank thuChi. A row passes when
                    // ent.ThuChi equals @thuChi. When ent.ThuChi is NULL, it also passes when the
                    // audit JSON's $.m.ThuChi equals @thuChi, or when Id1 starts with PT/TT for
                    // 'Thu' or PC/CT for 'Chi'.
                    if (entityType == 501 && !string.IsNullOrWhiteSpace(thuChi))
                    {
                        thuChiFilter = @"
                      AND (
                          ent.[ThuChi] = @thuChi
                          OR (ent.[ThuChi] IS NULL AND (
                              CASE 
                                  WHEN ISJSON(CAST(aud.[Changes] AS nvarchar(max))) = 1 
                                  THEN JSON_VALUE(CAST(aud.[Changes] AS nvarchar(max)), '$.m.ThuChi')
                                  ELSE NULL
                              END = @thuChi
                              OR (@thuChi = 'Thu' AND (aud.[Id1] LIKE 'PT%' OR aud.[Id1] LIKE 'TT%'))
                              OR (@thuChi = 'Chi' AND (aud.[Id1] LIKE 'PC%' OR aud.[Id1] LIKE 'CT%'))
                          ))
                      )";
                    }

                    // TenKH prefers the source table's own name column and falls back to
                    // kh.TenKH_V when the S00T_KhachHang join was built. With neither, it is a
                    // NULL nvarchar(255).
                    string customerNameSql;
                    if (!string.IsNullOrWhiteSpace(tenKhCol) && joinCustomer)
                    {
                        customerNameSql = $"COALESCE(CAST(ent.[{tenKhCol}] AS nvarchar(255)), kh.[TenKH_V])";
                    }
                    else if (!string.IsNullOrWhiteSpace(tenKhCol))
                    {
                        customerNameSql = $"CAST(ent.[{tenKhCol}] AS nvarchar(255))";
                    }
                    else if (joinCustomer)
                    {
                        customerNameSql = "kh.[TenKH_V]";
                    }
                    else
                    {
                        customerNameSql = "CAST(NULL AS nvarchar(255))";
                    }

                    // Identifiers spliced in come only from TryGetEntityTableMapping, and caller
                    // values are bound as parameters. ID2 resolves in this order: the entity's ID2
                    // column, then the newest non-empty sys_Notify ID2 for the same ID1 (first
                    // variant only), then $.m.ID2 when Changes is valid JSON, then Id1. So ID2 is
                    // NULL only when Id1 is. Rows come newest ChangeTime first, with Id as
                    // tiebreaker.
                    var directSql = hasSysNotify ? $@"
                    SELECT 
                           aud.[Id] AS ID,
                           aud.[UserName],
                           aud.[UserEmpId] AS UserEmpName,
                           aud.[ChangeTime],
                           aud.[Agent],
                           aud.[Action],
                           aud.[EntityType],
                           aud.[Id1] AS ID1,
                           COALESCE(
                               ent.[{id2Col}],
                               notif.[ID2],
                               CASE 
                                   WHEN ISJSON(CAST(aud.[Changes] AS nvarchar(max))) = 1 
                                   THEN JSON_VALUE(CAST(aud.[Changes] AS nvarchar(max)), '$.m.ID2')
                                   ELSE NULL
                               END,
                               aud.[Id1]
                           ) AS ID2,
                           CAST(ent.[{descCol}] AS nvarchar(255)) AS EntityDesc,
                           {tongTienSql} AS TongTien,
                           {ghiChuSql} AS GhiChu,
                           {maKhSql} AS MaKH,
                           {customerNameSql} AS TenKH,
                           {thuChiSql} AS ThuChi,
                           {huySql} AS Huy,
                           CAST(aud.[Changes] AS nvarchar(max)) AS Changes
                    FROM dbo.[sys_AuditLog] AS aud WITH (NOLOCK)
                    LEFT JOIN dbo.[{rawTableName}] AS ent WITH (NOLOCK)
                        ON aud.[Id1] = ent.[{keyCol}]
                    {customerJoinSql}
                    OUTER APPLY (
                        SELECT TOP (1) n.[ID2]
                        FROM dbo.sys_Notify n
                        WHERE n.[ID1] = aud.[Id1]
                          AND n.[ID2] IS NOT NULL
                          AND n.[ID2] <> ''
                        ORDER BY n.[ID] DESC
                    ) AS notif
                    WHERE aud.[EntityType] = @entityType
                      AND aud.[ChangeTime] >= @from AND aud.[ChangeTime] < @to
                      AND (@action IS NULL OR aud.[Action] = @action)
                      {thuChiFilter}
                    ORDER BY aud.[ChangeTime] DESC, aud.[Id] DESC;" : $@"
                    SELECT 
                           aud.[Id] AS ID,
                           aud.[UserName],
                           aud.[UserEmpId] AS UserEmpName,
                           aud.[ChangeTime],
                           aud.[Agent],
                           aud.[Action],
                           aud.[EntityType],
                           aud.[Id1] AS ID1,
                           COALESCE(
                               ent.[{id2Col}],
                               CASE 
                                   WHEN ISJSON(CAST(aud.[Changes] AS nvarchar(max))) = 1 
                                   THEN JSON_VALUE(CAST(aud.[Changes] AS nvarchar(max)), '$.m.ID2')
                                   ELSE NULL
                               END,
                               aud.[Id1]
                           ) AS ID2,
                           CAST(ent.[{descCol}] AS nvarchar(255)) AS EntityDesc,
                           {tongTienSql} AS TongTien,
                           {ghiChuSql} AS GhiChu,
                           {maKhSql} AS MaKH,
                           {customerNameSql} AS TenKH,
                           {thuChiSql} AS ThuChi,
                           {huySql} AS Huy,
                           CAST(aud.[Changes] AS nvarchar(max)) AS Changes
                    FROM dbo.[sys_AuditLog] AS aud WITH (NOLOCK)
                    LEFT JOIN dbo.[{rawTableName}] AS ent WITH (NOLOCK)
                        ON aud.[Id1] = ent.[{keyCol}]
                    {customerJoinSql}
                    WHERE aud.[EntityType] = @entityType
                      AND aud.[ChangeTime] >= @from AND aud.[ChangeTime] < @to
                      AND (@action IS NULL OR aud.[Action] = @action)
                      {thuChiFilter}
                    ORDER BY aud.[ChangeTime] DESC, aud.[Id] DESC;";

                    // @thuChi is bound even when thuChiFilter is empty. A NULL @action turns the
                    // action condition into a no-op through its '@action IS NULL OR' test.
                    using (var exec = Db.Executor())
                    {
                        return exec.ExecQuery_ReturnTable(directSql,
                            "@from", SqlDbType.DateTime, start,
                            "@to", SqlDbType.DateTime, end,
                            "@entityType", SqlDbType.Int, entityType.Value,
                            "@action", SqlDbType.Int, (object)action ?? DBNull.Value,
                            "@thuChi", SqlDbType.NVarChar, (object)thuChi ?? DBNull.Value);
                    }
                }
            }

            // Generic shape. Each table's LEFT JOIN carries an aud.EntityType condition (402, 401,
            // 404, 301, 302, 303, 201, 501, 107, 102), so only the table for a row's type can
            // match. Each COALESCE then takes the first non-NULL value in list order.
            // S00T_KhachHang joins either directly for type 108 or through the MaKH of the matched
            // voucher. NULL types and type 10 are excluded, and a NULL @entityType means all
            // types.
            var allSql = hasSysNotify ? @"
                SELECT 
                       aud.[Id] AS ID,
                       aud.[UserName],
                       aud.[UserEmpId] AS UserEmpName,
                       aud.[ChangeTime],
                       aud.[Agent],
                       aud.[Action],
                       aud.[EntityType],
                       aud.[Id1] AS ID1,
                       COALESCE(
                           hdb.[ID2], dhb.[ID2], thb.[ID2], dhm.[ID2], hdm.[ID2], thm.[ID2], nx.[ID2], tc.[ID2], hh.[MaHang], kh.[MaKH], bg.[MaBG],
                           notif.[ID2],
                           aud.[Id1]
                       ) AS ID2,
                       COALESCE(
                           kh.[TenKH_V], hdb.[TenKH], dhb.[TenHD], dhm.[TenHD], hh.[TenHang_V], bg.[TenBG_V], tc.[NguoiNop],
                           CAST(NULL AS nvarchar(255))
                       ) AS EntityDesc,
                       CAST(NULL AS decimal(18,2)) AS TongTien,
                       CAST(NULL AS nvarchar(500)) AS GhiChu,
                       COALESCE(
                           kh.[MaKH], hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH]
                       ) AS MaKH,
                       COALESCE(
                           kh.[TenKH_V], hdb.[TenKH], dhb.[TenHD], dhm.[TenHD], hh.[TenHang_V], bg.[TenBG_V], tc.[NguoiNop]
                       ) AS TenKH,
                       tc.[ThuChi] AS ThuChi,
                       CAST(NULL AS int) AS Huy,
                       CAST(aud.[Changes] AS nvarchar(max)) AS Changes
                FROM dbo.[sys_AuditLog] AS aud WITH (NOLOCK)
                LEFT JOIN dbo.[S04T_HOADONBAN_INFO] AS hdb WITH (NOLOCK) ON aud.[EntityType] = 402 AND aud.[Id1] = hdb.[ID1]
                LEFT JOIN dbo.[S04T_DonDatHangBan_Info] AS dhb WITH (NOLOCK) ON aud.[EntityType] = 401 AND aud.[Id1] = dhb.[ID1]
                LEFT JOIN dbo.[S04T_PhieuTraHangKH_INFO] AS thb WITH (NOLOCK) ON aud.[EntityType] = 404 AND aud.[Id1] = thb.[ID1]
                LEFT JOIN dbo.[S03T_DonDatHangMua_INFO] AS dhm WITH (NOLOCK) ON aud.[EntityType] = 301 AND aud.[Id1] = dhm.[ID1]
                LEFT JOIN dbo.[S03T_HoaDonMua_INFO] AS hdm WITH (NOLOCK) ON aud.[EntityType] = 302 AND aud.[Id1] = hdm.[ID1]
                LEFT JOIN dbo.[S03T_PhieuTraHangNCC_INFO] AS thm WITH (NOLOCK) ON aud.[EntityType] = 303 AND aud.[Id1] = thm.[ID1]
                LEFT JOIN dbo.[S01T_PhieuNXCKho_INFO] AS nx WITH (NOLOCK) ON aud.[EntityType] = 201 AND aud.[Id1] = nx.[ID1]
                LEFT JOIN dbo.[S05T_ThuChiTien] AS tc WITH (NOLOCK) ON aud.[EntityType] = 501 AND aud.[Id1] = tc.[ID1]
                LEFT JOIN dbo.[S00T_HangHoa] AS hh WITH (NOLOCK) ON aud.[EntityType] = 107 AND aud.[Id1] = hh.[MaHang]
                LEFT JOIN dbo.[S00T_KhachHang] AS kh WITH (NOLOCK) ON (aud.[EntityType] = 108 AND aud.[Id1] = kh.[MaKH]) OR (kh.[MaKH] = COALESCE(hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH]))
                LEFT JOIN dbo.[S00T_DMGiaBan_Info] AS bg WITH (NOLOCK) ON aud.[EntityType] = 102 AND aud.[Id1] = bg.[MaBG]
                OUTER APPLY (
                    SELECT TOP (1) n.[ID2]
                    FROM dbo.sys_Notify n WITH (NOLOCK)
                    WHERE n.[ID1] = aud.[Id1]
                      AND n.[ID2] IS NOT NULL
                      AND n.[ID2] <> ''
                    ORDER BY n.[ID] DESC
                ) AS notif
                WHERE aud.[EntityType] IS NOT NULL
                  AND aud.[EntityType] <> 10
                  AND aud.[ChangeTime] >= @from AND aud.[ChangeTime] < @to
                  AND (@entityType IS NULL OR aud.[EntityType] = @entityType)
                  AND (@action IS NULL OR aud.[Action] = @action)
                ORDER BY aud.[ChangeTime] DESC, aud.[Id] DESC;" : @"
                SELECT 
                       aud.[Id] AS ID,
                       aud.[UserName],
                       aud.[UserEmpId] AS UserEmpName,
                       aud.[ChangeTime],
                       aud.[Agent],
                       aud.[Action],
                       aud.[EntityType],
                       aud.[Id1] AS ID1,
                       COALESCE(
                           hdb.[ID2], dhb.[ID2], thb.[ID2], dhm.[ID2], hdm.[ID2], thm.[ID2], nx.[ID2], tc.[ID2], hh.[MaHang], kh.[MaKH], bg.[MaBG],
                           aud.[Id1]
                       ) AS ID2,
                       COALESCE(
                           kh.[TenKH_V], hdb.[TenKH], dhb.[TenHD], dhm.[TenHD], hh.[TenHang_V], bg.[TenBG_V], tc.[NguoiNop],
                           CAST(NULL AS nvarchar(255))
                       ) AS EntityDesc,
                       CAST(NULL AS decimal(18,2)) AS TongTien,
                       CAST(NULL AS nvarchar(500)) AS GhiChu,
                       COALESCE(
                           kh.[MaKH], hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH]
                       ) AS MaKH,
                       COALESCE(
                           kh.[TenKH_V], hdb.[TenKH], dhb.[TenHD], dhm.[TenHD], hh.[TenHang_V], bg.[TenBG_V], tc.[NguoiNop]
                       ) AS TenKH,
                       tc.[ThuChi] AS ThuChi,
                       CAST(NULL AS int) AS Huy,
                       CAST(aud.[Changes] AS nvarchar(max)) AS Changes
                FROM dbo.[sys_AuditLog] AS aud WITH (NOLOCK)
                LEFT JOIN dbo.[S04T_HOADONBAN_INFO] AS hdb WITH (NOLOCK) ON aud.[EntityType] = 402 AND aud.[Id1] = hdb.[ID1]
                LEFT JOIN dbo.[S04T_DonDatHangBan_Info] AS dhb WITH (NOLOCK) ON aud.[EntityType] = 401 AND aud.[Id1] = dhb.[ID1]
                LEFT JOIN dbo.[S04T_PhieuTraHangKH_INFO] AS thb WITH (NOLOCK) ON aud.[EntityType] = 404 AND aud.[Id1] = thb.[ID1]
                LEFT JOIN dbo.[S03T_DonDatHangMua_INFO] AS dhm WITH (NOLOCK) ON aud.[EntityType] = 301 AND aud.[Id1] = dhm.[ID1]
                LEFT JOIN dbo.[S03T_HoaDonMua_INFO] AS hdm WITH (NOLOCK) ON aud.[EntityType] = 302 AND aud.[Id1] = hdm.[ID1]
                LEFT JOIN dbo.[S03T_PhieuTraHangNCC_INFO] AS thm WITH (NOLOCK) ON aud.[EntityType] = 303 AND aud.[Id1] = thm.[ID1]
                LEFT JOIN dbo.[S01T_PhieuNXCKho_INFO] AS nx WITH (NOLOCK) ON aud.[EntityType] = 201 AND aud.[Id1] = nx.[ID1]
                LEFT JOIN dbo.[S05T_ThuChiTien] AS tc WITH (NOLOCK) ON aud.[EntityType] = 501 AND aud.[Id1] = tc.[ID1]
                LEFT JOIN dbo.[S00T_HangHoa] AS hh WITH (NOLOCK) ON aud.[EntityType] = 107 AND aud.[Id1] = hh.[MaHang]
                LEFT JOIN dbo.[S00T_KhachHang] AS kh WITH (NOLOCK) ON (aud.[EntityType] = 108 AND aud.[Id1] = kh.[MaKH]) OR (kh.[MaKH] = COALESCE(hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH]))
                LEFT JOIN dbo.[S00T_DMGiaBan_Info] AS bg WITH (NOLOCK) ON aud.[EntityType] = 102 AND aud.[Id1] = bg.[MaBG]
                WHERE aud.[EntityType] IS NOT NULL
                  AND aud.[EntityType] <> 10
                  AND aud.[ChangeTime] >= @from AND aud.[ChangeTime] < @to
                  AND (@entityType IS NULL OR aud.[EntityType] = @entityType)
                  AND (@action IS NULL OR aud.[Action] = @action)
                ORDER BY aud.[ChangeTime] DESC, aud.[Id] DESC;";

            // Only the range, type and action are bound; this shape contains no @thuChi reference.
            using (var exec = Db.Executor())
            {
                return exec.ExecQuery_ReturnTable(allSql,
                    "@from", SqlDbType.DateTime, start,
                    "@to", SqlDbType.DateTime, end,
                    "@entityType", SqlDbType.Int, (object)entityType ?? DBNull.Value,
                    "@action", SqlDbType.Int, (object)action ?? DBNull.Value);
            }
        }

        private static DataTable QueryNotifyEntityTable(DateTime start, DateTime end, int? entityType = null, int? action = null, string thuChi = null)
        {
            var thuChiFilter = "";
            // sys_Notify has no ThuChi column, so the filter can only match ID1 or ID2 prefixes
            // (PT/TT or PC/CT) or a word in Title. thuChi is compared case-insensitively, values
            // other than Thu or Chi add no filter, and only fixed text is concatenated into the
            // SQL.
            if (entityType == 501 && !string.IsNullOrWhiteSpace(thuChi))
            {
                if (string.Equals(thuChi, "Thu", StringComparison.OrdinalIgnoreCase))
                {
                    thuChiFilter = "AND (n.ID1 LIKE 'PT%' OR n.ID1 LIKE 'TT%' OR n.ID2 LIKE 'PT%' OR n.ID2 LIKE 'TT%' OR n.Title LIKE N'%thu%')";
                }
                else if (string.Equals(thuChi, "Chi", StringComparison.OrdinalIgnoreCase))
                {
                    thuChiFilter = "AND (n.ID1 LIKE 'PC%' OR n.ID1 LIKE 'CT%' OR n.ID2 LIKE 'PC%' OR n.ID2 LIKE 'CT%' OR n.Title LIKE N'%chi%')";
                }
            }

            // TongTien, GhiChu, MaKH, TenKH, ThuChi and Huy are typed NULLs that
            // TryExtractAuditProperties may fill later from EventData, exposed here as Changes.
            // Agent is an empty string rather than NULL, so FormatAgent still runs on it during
            // post-processing.
            var sql = @"
                SELECT 
                       n.ID,
                       n.CreatedUser AS UserName,
                       n.CreatedUser AS UserEmpName,
                       n.CreatedTime AS ChangeTime,
                       CAST('' AS nvarchar(255)) AS Agent,
                       n.ActionType AS [Action],
                       CASE WHEN ISNUMERIC(CAST(n.Topic AS nvarchar(50))) = 1 THEN CAST(n.Topic AS int) ELSE NULL END AS EntityType,
                       n.ID1,
                       n.ID2,
                       n.Title,
                       CAST(NULL AS decimal(18,2)) AS TongTien,
                       CAST(NULL AS nvarchar(500)) AS GhiChu,
                       CAST(NULL AS nvarchar(50)) AS MaKH,
                       CAST(NULL AS nvarchar(255)) AS TenKH,
                       CAST(NULL AS nvarchar(20)) AS ThuChi,
                       CAST(NULL AS int) AS Huy,
                       n.EventData AS Changes
                FROM dbo.sys_Notify n
                WHERE ISNULL(CAST(n.Topic AS nvarchar(50)), '') <> '1001'
                  AND n.CreatedTime >= @from AND n.CreatedTime < @to
                  AND (@entityType IS NULL OR (ISNUMERIC(CAST(n.Topic AS nvarchar(50))) = 1 AND CAST(n.Topic AS int) = @entityType))
                  AND (@action IS NULL OR n.ActionType = @action)
                  " + thuChiFilter + @"
                ORDER BY n.CreatedTime DESC, n.ID DESC;";

            using (var exec = Db.Executor())
            {
                return exec.ExecQuery_ReturnTable(sql,
                    "@from", SqlDbType.DateTime, start,
                    "@to", SqlDbType.DateTime, end,
                    "@entityType", SqlDbType.Int, (object)entityType ?? DBNull.Value,
                    "@action", SqlDbType.Int, (object)action ?? DBNull.Value);
            }
        }

        /// <summary>
        /// Mutates the table in place. It ensures the display and detail columns exist, then walks
        /// rows from last to first. Each row may be removed as a login or type-10 row; otherwise
        /// its detail columns are filled from the Changes JSON, ActionName, ThoiGian and Content
        /// are set, and Agent is formatted. Helper columns are dropped at the end. Null input is
        /// ignored.
        /// </summary>
        private static void PostProcessActivityTable(DataTable table)
        {
            if (table == null) return;

            // Columns are added before the loop because TryExtractAuditProperties reads TongTien,
            // GhiChu, MaKH and TenKH without checking that they exist. A newly added column holds
            // DBNull in every existing row.
            if (!table.Columns.Contains("ThoiGian")) table.Columns.Add("ThoiGian", typeof(string));
            if (!table.Columns.Contains("Content")) table.Columns.Add("Content", typeof(string));
            if (!table.Columns.Contains("ActionName")) table.Columns.Add("ActionName", typeof(string));
            if (!table.Columns.Contains("Changes")) table.Columns.Add("Changes", typeof(string));
            if (!table.Columns.Contains("TongTien")) table.Columns.Add("TongTien", typeof(decimal));
            if (!table.Columns.Contains("GhiChu")) table.Columns.Add("GhiChu", typeof(string));
            if (!table.Columns.Contains("MaKH")) table.Columns.Add("MaKH", typeof(string));
            if (!table.Columns.Contains("TenKH")) table.Columns.Add("TenKH", typeof(string));
            if (!table.Columns.Contains("ThuChi")) table.Columns.Add("ThuChi", typeof(string));
            if (!table.Columns.Contains("Huy")) table.Columns.Add("Huy", typeof(int));

            // Iterates backwards so RemoveAt only shifts rows already visited; a forward loop
            // would skip the row after each removal.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                var row = table.Rows[i];
                // A missing or NULL EntityType counts as 0, which matches neither exclusion below.
                int entityType = (row.Table.Columns.Contains("EntityType") && row["EntityType"] != DBNull.Value) ? TalriRo.Fields.ToInt(row["EntityType"], 0) : 0;

                // The audit SQL excludes only type 10 and the notify SQL only topic 1001; this
                // check applies both rules to rows from either source.
                if (entityType == 10 || entityType == LoginNotificationTopic)
                {
                    table.Rows.RemoveAt(i);
                    continue;
                }

                string titleStr = (row.Table.Columns.Contains("Title") && row["Title"] != DBNull.Value) ? row["Title"].ToString().Trim() : null;

                if (!string.IsNullOrEmpty(titleStr))
                {
                    // Only sys_Notify rows carry Title, so this removes fallback rows whose title
                    // contains either of the two phrases QueryNotify also excludes.
                    if (titleStr.IndexOf("đăng nhập", StringComparison.OrdinalIgnoreCase) >= 0 || titleStr.IndexOf("đăng xuất", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        table.Rows.RemoveAt(i);
                        continue;
                    }
                }

                // 1. Extract Changes JSON to populate properties like ID2, MaKH, etc.
                var changesStr = (row.Table.Columns.Contains("Changes") && row["Changes"] != DBNull.Value) ? row["Changes"].ToString() : null;
                if (!string.IsNullOrWhiteSpace(changesStr))
                {
                    // Runs before ActionName and Content are built, so the ID2 and ThuChi values
                    // filled from JSON feed the label and Content below.
                    TryExtractAuditProperties(changesStr, entityType, row);
                }

                // 2. Resolve Action string
                var actionType = (row.Table.Columns.Contains("Action") && row["Action"] != DBNull.Value) ? TalriRo.Fields.ToInt(row["Action"], 0) : ((row.Table.Columns.Contains("ActionType") && row["ActionType"] != DBNull.Value) ? TalriRo.Fields.ToInt(row["ActionType"], 0) : 0);
                var huy = (row.Table.Columns.Contains("Huy") && row["Huy"] != DBNull.Value) ? TalriRo.Fields.ToInt(row["Huy"], 0) : 0;

                // Huy = 1, set by the per-table SQL when a record is flagged or no longer found,
                // outranks the action code. An edit to a record that has since been flagged
                // therefore shows 'Đã xóa'. Any code other than 1 or 2, including the default 0,
                // shows 'Thêm'.
                if (actionType == 2 || huy == 1)
                {
                    row["ActionName"] = "Đã xóa";
                }
                else if (actionType == 1)
                {
                    row["ActionName"] = "Sửa";
                }
                else
                {
                    row["ActionName"] = "Thêm";
                }

                // 3. Resolve Time String
                DateTime ngay = (row["ChangeTime"] != DBNull.Value) ? Convert.ToDateTime(row["ChangeTime"]) : DateTime.MinValue;
                // ChangeTime is read without a column check; both sources alias it. A NULL value
                // leaves ThoiGian empty instead of formatting DateTime.MinValue.
                row["ThoiGian"] = (ngay != DateTime.MinValue) ? PrineVo.AuditLog.AuditFormatter.Transform(ngay) : string.Empty;

                // 4. Resolve Table Type String and combine into Content format: "[Tên chứng từ]: [Số chứng từ] - [Tên khách hàng]"
                var entityTypeEnum = (EntityTableType)entityType;
                string tableDesc;
                // For type 501 the label follows ThuChi, which TryExtractAuditProperties may just
                // have filled. Other types get AuditFormatter.TransformTable of the enum name; for
                // a value the enum does not define, that name is the number as text.
                if (entityTypeEnum == EntityTableType.S05T_ThuChiTien)
                {
                    var thuChiVal = (row.Table.Columns.Contains("ThuChi") && row["ThuChi"] != DBNull.Value) ? row["ThuChi"].ToString().Trim() : null;
                    if (string.Equals(thuChiVal, "Thu", StringComparison.OrdinalIgnoreCase))
                        tableDesc = "Phiếu thu";
                    else if (string.Equals(thuChiVal, "Chi", StringComparison.OrdinalIgnoreCase))
                        tableDesc = "Phiếu chi";
                    else
                        tableDesc = "Thu chi";
                }
                else
                {
                    tableDesc = PrineVo.AuditLog.AuditFormatter.TransformTable(entityTypeEnum.ToString());
                }
                string soCT = (row.Table.Columns.Contains("ID2") && row["ID2"] != DBNull.Value) ? row["ID2"].ToString().Trim() : null;
                string id1Val = (row.Table.Columns.Contains("ID1") && row["ID1"] != DBNull.Value) ? row["ID1"].ToString().Trim() : null;
                // For types 102, 107 and 108 the record's own code is in ID1, so an empty ID2 is
                // replaced by it and written back to the row.
                if (string.IsNullOrWhiteSpace(soCT) && !string.IsNullOrWhiteSpace(id1Val))
                {
                    if (entityType == 102 || entityType == 107 || entityType == 108)
                    {
                        soCT = id1Val;
                        if (row.Table.Columns.Contains("ID2")) row["ID2"] = soCT;
                    }
                }
                string entityDesc = (row.Table.Columns.Contains("EntityDesc") && row["EntityDesc"] != DBNull.Value) ? row["EntityDesc"].ToString().Trim() : null;

                // A non-empty sys_Notify Title is used verbatim as Content. Otherwise the key is
                // ID2, or ID1 when ID2 is blank, with ' - EntityDesc' appended when it differs.
                // With tableDesc T, ID2 'HD01' and EntityDesc 'ABC', Content is 'T: HD01 - ABC'.
                // With no key it is just T, and with no T just the key.
                if (!string.IsNullOrWhiteSpace(titleStr))
                {
                    row["Content"] = titleStr;
                }
                else
                {
                    var displayKey = !string.IsNullOrWhiteSpace(soCT) ? soCT : id1Val;
                    if (!string.IsNullOrWhiteSpace(entityDesc) && entityDesc != displayKey)
                    {
                        displayKey = displayKey + " - " + entityDesc;
                    }

                    if (!string.IsNullOrWhiteSpace(tableDesc))
                    {
                        row["Content"] = string.IsNullOrWhiteSpace(displayKey) ? tableDesc : $"{tableDesc}: {displayKey}";
                    }
                    else
                    {
                        row["Content"] = displayKey ?? string.Empty;
                    }
                }

                // 5. Format Agent (User Agent) string
                if (row.Table.Columns.Contains("Agent") && row["Agent"] != DBNull.Value)
                {
                    row["Agent"] = PrineVo.AuditLog.AuditFormatter.FormatAgent(row["Agent"].ToString());
                }
            }

            // Clean up raw minor columns
            if (table.Columns.Contains("ActionType")) table.Columns.Remove("ActionType");
            // Title and EntityDesc are removed only after the loop because Content is built from
            // them.
            if (table.Columns.Contains("Title")) table.Columns.Remove("Title");
            if (table.Columns.Contains("EventData")) table.Columns.Remove("EventData");
            if (table.Columns.Contains("LoaiCT")) table.Columns.Remove("LoaiCT");
            if (table.Columns.Contains("EntityDesc")) table.Columns.Remove("EntityDesc");
        }

        /// <summary>
        /// Fills empty detail columns of one activity row from its Changes JSON, read as AuditData.
        /// Info is searched through FindFieldValue, with the entity's watch-field list (from its
        /// handler, else AuditConfig) mapping names to numeric keys. Only blank or DBNull targets
        /// are written, so values from the SQL joins win. Any exception, invalid JSON included, is
        /// swallowed and keeps writes already made.
        /// </summary>
        private static void TryExtractAuditProperties(string changesJson, int entityType, DataRow row)
        {
            if (string.IsNullOrWhiteSpace(changesJson) || row == null) return;
            try
            {
                var audData = Newtonsoft.Json.JsonConvert.DeserializeObject<PrineVo.AuditLog.AuditData>(changesJson);
                if (audData != null && audData.Info != null && audData.Info.Count > 0)
                {
                    var entityTypeEnum = (EntityTableType)entityType;
                    var handler = PrineVo.AuditLog.AuditHandlers.GetHandler(entityTypeEnum);
                    List<string> infoFields = handler?.GetWatchInfoFields();
                    // AuditConfig is consulted only when there is no handler or the handler gives
                    // no list. Without either, infoFields stays null and only literal keys are
                    // searched.
                    if (infoFields == null && PrineVo.AuditLog.AuditConfig.WatchInfoFields.ContainsKey(entityTypeEnum))
                    {
                        infoFields = PrineVo.AuditLog.AuditConfig.WatchInfoFields[entityTypeEnum];
                    }

                    if (row.Table.Columns.Contains("ID2"))
                    {
                        var id2Val = row["ID2"] != DBNull.Value ? row["ID2"].ToString() : null;
                        // ID2 is also replaced when it parses as a GUID. Candidates are tried in
                        // the order ID2, MaHang, MaKH, MaBG, then the raw key '0'.
                        if (string.IsNullOrWhiteSpace(id2Val) || Guid.TryParse(id2Val, out _))
                        {
                            var newId2 = FindFieldValue(audData.Info, infoFields, "ID2", "MaHang", "MaKH", "MaBG", "0");
                            if (newId2 != null && !string.IsNullOrWhiteSpace(newId2.ToString()))
                            {
                                row["ID2"] = newId2.ToString().Trim();
                            }
                        }
                    }

                    // TongTien, ThanhTien and TongThanhToan are tried in that order. A value is
                    // stored only if decimal.TryParse accepts it under the current culture.
                    if (row["TongTien"] == DBNull.Value)
                    {
                        var tongTienObj = FindFieldValue(audData.Info, infoFields, "TongTien", "ThanhTien", "TongThanhToan");
                        if (tongTienObj != null && decimal.TryParse(tongTienObj.ToString(), out decimal val))
                        {
                            row["TongTien"] = val;
                        }
                    }

                    // GhiChu counts as empty when DBNull or whitespace. The first of GhiChu, LyDo
                    // and MoTa found is stored as text.
                    if (row["GhiChu"] == DBNull.Value || string.IsNullOrWhiteSpace(row["GhiChu"].ToString()))
                    {
                        var ghiChuObj = FindFieldValue(audData.Info, infoFields, "GhiChu", "LyDo", "MoTa");
                        if (ghiChuObj != null)
                        {
                            row["GhiChu"] = ghiChuObj.ToString();
                        }
                    }

                    // MaKH falls back to MaNCC when no MaKH entry exists, so supplier codes land
                    // in the same column.
                    if (row["MaKH"] == DBNull.Value || string.IsNullOrWhiteSpace(row["MaKH"].ToString()))
                    {
                        var maKhObj = FindFieldValue(audData.Info, infoFields, "MaKH", "MaNCC");
                        if (maKhObj != null)
                        {
                            row["MaKH"] = maKhObj.ToString();
                        }
                    }

                    // TenKH candidates are tried in the order TenKH, TenKH_V, TenHD, NguoiNop.
                    if (row["TenKH"] == DBNull.Value || string.IsNullOrWhiteSpace(row["TenKH"].ToString()))
                    {
                        var tenKhObj = FindFieldValue(audData.Info, infoFields, "TenKH", "TenKH_V", "TenHD", "NguoiNop");
                        if (tenKhObj != null)
                        {
                            row["TenKH"] = tenKhObj.ToString();
                        }
                    }

                    if (row.Table.Columns.Contains("ThuChi") && (row["ThuChi"] == DBNull.Value || string.IsNullOrWhiteSpace(row["ThuChi"].ToString())))
                    {
                        var thuChiObj = FindFieldValue(audData.Info, infoFields, "ThuChi", "LoaiPhieu");
                        if (thuChiObj != null)
                        {
                            var cleanVal = thuChiObj.ToString().Trim();
                            // A found value is reduced to Thu or Chi by substring, checking Thu
                            // first. 'PT01' gives Thu, 'PhieuChi' gives Chi, and a value
                            // containing both words gives Thu. A value matching neither leaves the
                            // column unchanged.
                            if (cleanVal.IndexOf("Thu", StringComparison.OrdinalIgnoreCase) >= 0 || cleanVal.IndexOf("PT", StringComparison.OrdinalIgnoreCase) >= 0)
                                row["ThuChi"] = "Thu";
                            else if (cleanVal.IndexOf("Chi", StringComparison.OrdinalIgnoreCase) >= 0 || cleanVal.IndexOf("PC", StringComparison.OrdinalIgnoreCase) >= 0)
                                row["ThuChi"] = "Chi";
                        }
                        else
                        {
                            // Without a ThuChi or LoaiPhieu entry, prefixes decide. ID2 'PT' or
                            // ID1 'PT'/'TT' gives Thu; ID2 'PC' or ID1 'PC'/'CT' gives Chi.
                            var idStr = (row.Table.Columns.Contains("ID2") && row["ID2"] != DBNull.Value) ? row["ID2"].ToString().Trim() : "";
                            var id1Str = (row.Table.Columns.Contains("ID1") && row["ID1"] != DBNull.Value) ? row["ID1"].ToString().Trim() : "";
                            if (idStr.StartsWith("PT", StringComparison.OrdinalIgnoreCase) || id1Str.StartsWith("PT", StringComparison.OrdinalIgnoreCase) || id1Str.StartsWith("TT", StringComparison.OrdinalIgnoreCase))
                                row["ThuChi"] = "Thu";
                            else if (idStr.StartsWith("PC", StringComparison.OrdinalIgnoreCase) || id1Str.StartsWith("PC", StringComparison.OrdinalIgnoreCase) || id1Str.StartsWith("CT", StringComparison.OrdinalIgnoreCase))
                                row["ThuChi"] = "Chi";
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the first non-null value for fieldNames, in priority order. For each name it
        /// first checks the key equal to that name's index in infoFields, then the name itself.
        /// With infoFields ['SoCT','MaKH'] and names ('MaKH','MaNCC'), it checks key '1', then
        /// 'MaKH', then 'MaNCC'. Name matching in infoFields ignores case, while Info lookups use
        /// that dictionary's own comparer.
        /// </summary>
        private static object FindFieldValue(Dictionary<string, object> info, List<string> infoFields, params string[] fieldNames)
        {
            if (info == null || fieldNames == null) return null;
            foreach (var fn in fieldNames)
            {
                if (infoFields != null)
                {
                    int idx = infoFields.FindIndex(f => string.Equals(f, fn, StringComparison.OrdinalIgnoreCase));
                    if (idx >= 0 && info.TryGetValue(idx.ToString(), out var val) && val != null && val != DBNull.Value)
                    {
                        return val;
                    }
                }

                if (info.TryGetValue(fn, out var direct) && direct != null && direct != DBNull.Value)
                {
                    return direct;
                }
            }
            return null;
        }

        private static List<SysNotifyDbRow> QueryEntityAudits(DateTime? beforeTime, long? beforeId, int take)
        {
            DataTable table;
            using (var exec = Db.Executor())
            {
                exec.CommandTimeout = 15;
                // With @BeforeId set, only Id < @BeforeId applies and @BeforeTime is ignored; with
                // only @BeforeTime, rows at or before it are kept. CreatedUser is UserEmpId unless
                // empty, then UserName. Title is NULL, so Map always builds audit titles.
                // S00T_KhachHang is joined twice: kh_direct for type 108 and kh_voucher through
                // the voucher's MaKH.
                table = exec.ExecQuery_ReturnTable(@"
                WITH RawAudits AS (
                    SELECT TOP (@Take)
                           aud.[Id],
                           aud.[EntityType],
                           aud.[Id1],
                           aud.[Action],
                           aud.[UserEmpId],
                           aud.[UserName],
                           aud.[ChangeTime],
                           aud.[Changes]
                    FROM dbo.[sys_AuditLog] AS aud WITH (NOLOCK)
                    WHERE aud.[EntityType] IS NOT NULL
                      AND aud.[EntityType] <> 10
                      AND (@BeforeId IS NULL OR aud.[Id] < @BeforeId)
                      AND (@BeforeTime IS NULL OR @BeforeId IS NOT NULL OR aud.[ChangeTime] <= @BeforeTime)
                    ORDER BY aud.[Id] DESC
                )
                SELECT a.[Id],
                       CAST(a.[EntityType] AS bigint) AS Topic,
                       a.[Id1],
                       COALESCE(
                           hdb.[ID2], dhb.[ID2], thb.[ID2], dhm.[ID2], hdm.[ID2], thm.[ID2], nx.[ID2], tc.[ID2], hh.[MaHang], kh_direct.[MaKH], bg.[MaBG],
                           notif.[ID2],
                           a.[Id1]
                       ) AS Id2,
                       COALESCE(
                           kh_direct.[MaKH], hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH]
                       ) AS MaKH,
                       COALESCE(
                           kh_direct.[TenKH_V], kh_voucher.[TenKH_V], hdb.[TenKH], dhb.[TenHD], dhm.[TenHD], hh.[TenHang_V], bg.[TenBG_V], tc.[NguoiNop]
                       ) AS TenKH,
                       tc.[ThuChi] AS ThuChi,
                       a.[Action] AS ActionType,
                       CAST(NULL AS nvarchar(255)) AS Title,
                       COALESCE(NULLIF(a.[UserEmpId], ''), a.[UserName]) AS CreatedUser,
                       a.[ChangeTime] AS CreatedTime,
                       CAST(a.[Changes] AS nvarchar(max)) AS EventData,
                       CAST(1 AS bit) AS IsAudit
                FROM RawAudits AS a
                LEFT JOIN dbo.[S04T_HOADONBAN_INFO] AS hdb WITH (NOLOCK) ON a.[EntityType] = 402 AND a.[Id1] = hdb.[ID1]
                LEFT JOIN dbo.[S04T_DonDatHangBan_Info] AS dhb WITH (NOLOCK) ON a.[EntityType] = 401 AND a.[Id1] = dhb.[ID1]
                LEFT JOIN dbo.[S04T_PhieuTraHangKH_INFO] AS thb WITH (NOLOCK) ON a.[EntityType] = 404 AND a.[Id1] = thb.[ID1]
                LEFT JOIN dbo.[S03T_DonDatHangMua_INFO] AS dhm WITH (NOLOCK) ON a.[EntityType] = 301 AND a.[Id1] = dhm.[ID1]
                LEFT JOIN dbo.[S03T_HoaDonMua_INFO] AS hdm WITH (NOLOCK) ON a.[EntityType] = 302 AND a.[Id1] = hdm.[ID1]
                LEFT JOIN dbo.[S03T_PhieuTraHangNCC_INFO] AS thm WITH (NOLOCK) ON a.[EntityType] = 303 AND a.[Id1] = thm.[ID1]
                LEFT JOIN dbo.[S01T_PhieuNXCKho_INFO] AS nx WITH (NOLOCK) ON a.[EntityType] = 201 AND a.[Id1] = nx.[ID1]
                LEFT JOIN dbo.[S05T_ThuChiTien] AS tc WITH (NOLOCK) ON a.[EntityType] = 501 AND a.[Id1] = tc.[ID1]
                LEFT JOIN dbo.[S00T_HangHoa] AS hh WITH (NOLOCK) ON a.[EntityType] = 107 AND a.[Id1] = hh.[MaHang]
                LEFT JOIN dbo.[S00T_KhachHang] AS kh_direct WITH (NOLOCK) ON a.[EntityType] = 108 AND a.[Id1] = kh_direct.[MaKH]
                LEFT JOIN dbo.[S00T_KhachHang] AS kh_voucher WITH (NOLOCK) ON kh_voucher.[MaKH] = COALESCE(hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH])
                LEFT JOIN dbo.[S00T_DMGiaBan_Info] AS bg WITH (NOLOCK) ON a.[EntityType] = 102 AND a.[Id1] = bg.[MaBG]
                OUTER APPLY (
                    SELECT TOP (1) n.[ID2]
                    FROM dbo.sys_Notify n WITH (NOLOCK)
                    WHERE n.[ID1] = a.[Id1]
                      AND n.[ID2] IS NOT NULL
                      AND n.[ID2] <> ''
                    ORDER BY n.[ID] DESC
                ) AS notif
                ORDER BY a.[Id] DESC;",
                    "@Take", SqlDbType.Int, take,
                    "@BeforeTime", SqlDbType.DateTime, (object)beforeTime ?? DBNull.Value,
                    "@BeforeId", SqlDbType.BigInt, (object)beforeId ?? DBNull.Value);
            }

            // RowFromDataRow reads the Id column without checking for it; the other columns may be
            // absent.
            var list = new List<SysNotifyDbRow>(table.Rows.Count);
            foreach (DataRow row in table.Rows) list.Add(RowFromDataRow(row));
            return list;
        }

        /// <summary>
        /// Loads one page from sys_Notify in the same shape as QueryEntityAudits, with IsAudit
        /// false. topic, sent as text, keeps one topic. excludeLoginNotifications drops topic
        /// '1001' and titles containing either of two fixed phrases.
        /// </summary>
        private static List<SysNotifyDbRow> QueryNotify(DateTime? beforeTime, long? beforeId, int take, long? topic, bool excludeLoginNotifications)
        {
            DataTable table;
            using (var exec = Db.Executor())
            {
                exec.CommandTimeout = 15;
                // Topic is turned into bigint only when ISNUMERIC accepts it, so other values join
                // nothing. Id2 prefers the entity tables' codes, then sys_Notify's own ID2, then
                // Id1. Paging follows the same @BeforeId-over-@BeforeTime rule as the audit query.
                table = exec.ExecQuery_ReturnTable(@"
                WITH RawNotify AS (
                    SELECT TOP (@Take)
                           n.ID AS Id,
                           CASE WHEN ISNUMERIC(CAST(n.Topic AS nvarchar(50))) = 1 THEN CAST(n.Topic AS bigint) ELSE NULL END AS Topic,
                           n.ID1 AS Id1,
                           n.ID2 AS Id2,
                           n.ActionType,
                           n.Title,
                           n.CreatedUser,
                           n.CreatedTime,
                           n.EventData,
                           CAST(0 AS bit) AS IsAudit
                    FROM dbo.sys_Notify AS n WITH (NOLOCK)
                    WHERE (@Topic IS NULL OR n.Topic = @Topic)
                      AND (@ExcludeLoginNotifications = 0 OR (n.Topic <> '1001' AND ISNULL(n.Title, '') NOT LIKE N'%đăng nhập%' AND ISNULL(n.Title, '') NOT LIKE N'%đăng xuất%'))
                      AND (@BeforeId IS NULL OR n.ID < @BeforeId)
                      AND (@BeforeTime IS NULL OR @BeforeId IS NOT NULL OR n.CreatedTime <= @BeforeTime)
                    ORDER BY n.ID DESC
                )
                SELECT n.Id,
                       n.Topic,
                       n.Id1,
                       COALESCE(
                           hdb.[ID2], dhb.[ID2], thb.[ID2], dhm.[ID2], hdm.[ID2], thm.[ID2], nx.[ID2], tc.[ID2], hh.[MaHang], kh_direct.[MaKH], bg.[MaBG],
                           n.Id2,
                           n.Id1
                       ) AS Id2,
                       COALESCE(
                           kh_direct.[MaKH], hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH]
                       ) AS MaKH,
                       COALESCE(
                           kh_direct.[TenKH_V], kh_voucher.[TenKH_V], hdb.[TenKH], dhb.[TenHD], dhm.[TenHD], hh.[TenHang_V], bg.[TenBG_V], tc.[NguoiNop]
                       ) AS TenKH,
                       tc.[ThuChi] AS ThuChi,
                       n.ActionType,
                       n.Title,
                       n.CreatedUser,
                       n.CreatedTime,
                       n.EventData,
                       n.IsAudit
                FROM RawNotify AS n
                LEFT JOIN dbo.[S04T_HOADONBAN_INFO] AS hdb WITH (NOLOCK) ON n.Topic = 402 AND n.Id1 = hdb.[ID1]
                LEFT JOIN dbo.[S04T_DonDatHangBan_Info] AS dhb WITH (NOLOCK) ON n.Topic = 401 AND n.Id1 = dhb.[ID1]
                LEFT JOIN dbo.[S04T_PhieuTraHangKH_INFO] AS thb WITH (NOLOCK) ON n.Topic = 404 AND n.Id1 = thb.[ID1]
                LEFT JOIN dbo.[S03T_DonDatHangMua_INFO] AS dhm WITH (NOLOCK) ON n.Topic = 301 AND n.Id1 = dhm.[ID1]
                LEFT JOIN dbo.[S03T_HoaDonMua_INFO] AS hdm WITH (NOLOCK) ON n.Topic = 302 AND n.Id1 = hdm.[ID1]
                LEFT JOIN dbo.[S03T_PhieuTraHangNCC_INFO] AS thm WITH (NOLOCK) ON n.Topic = 303 AND n.Id1 = thm.[ID1]
                LEFT JOIN dbo.[S01T_PhieuNXCKho_INFO] AS nx WITH (NOLOCK) ON n.Topic = 201 AND n.Id1 = nx.[ID1]
                LEFT JOIN dbo.[S05T_ThuChiTien] AS tc WITH (NOLOCK) ON n.Topic = 501 AND n.Id1 = tc.[ID1]
                LEFT JOIN dbo.[S00T_HangHoa] AS hh WITH (NOLOCK) ON n.Topic = 107 AND n.Id1 = hh.[MaHang]
                LEFT JOIN dbo.[S00T_KhachHang] AS kh_direct WITH (NOLOCK) ON n.Topic = 108 AND n.Id1 = kh_direct.[MaKH]
                LEFT JOIN dbo.[S00T_KhachHang] AS kh_voucher WITH (NOLOCK) ON kh_voucher.[MaKH] = COALESCE(hdb.[MaKH], dhb.[MaKH], thb.[MaKH], dhm.[MaKH], hdm.[MaKH], thm.[MaKH], nx.[MaKH], tc.[MaKH])
                LEFT JOIN dbo.[S00T_DMGiaBan_Info] AS bg WITH (NOLOCK) ON n.Topic = 102 AND n.Id1 = bg.[MaBG]
                ORDER BY n.Id DESC;",
                    "@Take", SqlDbType.Int, take,
                    "@Topic", SqlDbType.NVarChar, (object)topic?.ToString() ?? DBNull.Value,
                    "@ExcludeLoginNotifications", SqlDbType.Int, excludeLoginNotifications ? 1 : 0,
                    "@BeforeTime", SqlDbType.DateTime, (object)beforeTime ?? DBNull.Value,
                    "@BeforeId", SqlDbType.BigInt, (object)beforeId ?? DBNull.Value);
            }

            // Rows keep the SQL order, newest ID first, which Map preserves.
            var list = new List<SysNotifyDbRow>(table.Rows.Count);
            foreach (DataRow row in table.Rows) list.Add(RowFromDataRow(row));
            return list;
        }

        /// <summary>
        /// Copies one result row into SysNotifyDbRow. Absent columns and DBNull become null, and a
        /// missing IsAudit becomes false. Id is read without a column check, so both page queries
        /// must return it.
        /// </summary>
        private static SysNotifyDbRow RowFromDataRow(DataRow row)
        {
            return new SysNotifyDbRow
            {
                Id = Fields.ToLong(row["Id"], 0L),
                Topic = row.Table.Columns.Contains("Topic") && row["Topic"] != DBNull.Value ? (long?)Fields.ToLong(row["Topic"], 0L) : null,
                Id1 = row.Table.Columns.Contains("Id1") && row["Id1"] != DBNull.Value ? row["Id1"].ToString() : null,
                Id2 = row.Table.Columns.Contains("Id2") && row["Id2"] != DBNull.Value ? row["Id2"].ToString() : null,
                MaKH = row.Table.Columns.Contains("MaKH") && row["MaKH"] != DBNull.Value ? row["MaKH"].ToString() : null,
                TenKH = row.Table.Columns.Contains("TenKH") && row["TenKH"] != DBNull.Value ? row["TenKH"].ToString() : null,
                ThuChi = row.Table.Columns.Contains("ThuChi") && row["ThuChi"] != DBNull.Value ? row["ThuChi"].ToString() : null,
                ActionType = row.Table.Columns.Contains("ActionType") && row["ActionType"] != DBNull.Value ? (int?)Fields.ToInt(row["ActionType"], 0) : null,
                Title = row.Table.Columns.Contains("Title") && row["Title"] != DBNull.Value ? row["Title"].ToString() : null,
                CreatedUser = row.Table.Columns.Contains("CreatedUser") && row["CreatedUser"] != DBNull.Value ? row["CreatedUser"].ToString() : null,
                CreatedTime = row.Table.Columns.Contains("CreatedTime") && row["CreatedTime"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["CreatedTime"]) : null,
                EventData = row.Table.Columns.Contains("EventData") && row["EventData"] != DBNull.Value ? row["EventData"].ToString() : null,
                IsAudit = row.Table.Columns.Contains("IsAudit") && row["IsAudit"] != DBNull.Value && Convert.ToBoolean(row["IsAudit"])
            };
        }

        /// <summary>
        /// Builds the item after first completing Id2, MaKH and TenKH on the row itself. Each is
        /// taken from event fields only where the row value is blank (for Id2, also when it is a
        /// GUID), in the key orders below. The same eventFields map then feeds the title, LoaiCT
        /// and the item's EventFields.
        /// </summary>
        private static SysNotifyItem Map(SysNotifyDbRow row)
        {
            // Parse toàn bộ EventData một lần; fields dùng chung cho Id2/MaKH resolve và EventFields trong item
            var eventFields = ParseEventFields(row.EventData, row.Topic);

            // Id2 fallback: sys_Notify.ID2 là GUID, không phải mã công trình/hàng hóa/khách hàng
            if (string.IsNullOrWhiteSpace(row.Id2) || Guid.TryParse(row.Id2, out _))
            {
                // Id2 candidates are tried in the order ID2, MaHang, MaKH, MaBG, then the raw key
                // '0'; if none is found, the GUID or blank stays.
                if (eventFields.TryGetValue("ID2", out var newId2) && !string.IsNullOrWhiteSpace(newId2))
                {
                    row.Id2 = newId2.Trim();
                }
                else if (eventFields.TryGetValue("MaHang", out var maHangCandidate) && !string.IsNullOrWhiteSpace(maHangCandidate))
                {
                    row.Id2 = maHangCandidate.Trim();
                }
                else if (eventFields.TryGetValue("MaKH", out var maKhCandidate) && !string.IsNullOrWhiteSpace(maKhCandidate))
                {
                    row.Id2 = maKhCandidate.Trim();
                }
                else if (eventFields.TryGetValue("MaBG", out var maBgCandidate) && !string.IsNullOrWhiteSpace(maBgCandidate))
                {
                    row.Id2 = maBgCandidate.Trim();
                }
                else if (eventFields.TryGetValue("0", out var fallback0) && !string.IsNullOrWhiteSpace(fallback0))
                {
                    row.Id2 = fallback0.Trim();
                }
            }

            // MaKH falls back to MaNCC when the event has no MaKH.
            if (string.IsNullOrWhiteSpace(row.MaKH))
            {
                if (eventFields.TryGetValue("MaKH", out var newMaKH) && !string.IsNullOrWhiteSpace(newMaKH))
                {
                    row.MaKH = newMaKH.Trim();
                }
                else if (eventFields.TryGetValue("MaNCC", out var newMaNCC) && !string.IsNullOrWhiteSpace(newMaNCC))
                {
                    row.MaKH = newMaNCC.Trim();
                }
            }

            // TenKH also takes TenHang_V, so product rows get their name here.
            if (string.IsNullOrWhiteSpace(row.TenKH))
            {
                if (eventFields.TryGetValue("TenKH", out var newTenKH) && !string.IsNullOrWhiteSpace(newTenKH))
                {
                    row.TenKH = newTenKH.Trim();
                }
                else if (eventFields.TryGetValue("TenKH_V", out var newTenKHV) && !string.IsNullOrWhiteSpace(newTenKHV))
                {
                    row.TenKH = newTenKHV.Trim();
                }
                else if (eventFields.TryGetValue("TenHD", out var newTenHD) && !string.IsNullOrWhiteSpace(newTenHD))
                {
                    row.TenKH = newTenHD.Trim();
                }
                else if (eventFields.TryGetValue("TenHang_V", out var newTenHang) && !string.IsNullOrWhiteSpace(newTenHang))
                {
                    row.TenKH = newTenHang.Trim();
                }
                else if (eventFields.TryGetValue("NguoiNop", out var newNguoiNop) && !string.IsNullOrWhiteSpace(newNguoiNop))
                {
                    row.TenKH = newNguoiNop.Trim();
                }
            }

            // Both are derived after the fallbacks, so the LoaiCT prefix checks see the completed
            // Id2.
            string entityKey = ResolveEntityKey(row.Topic);
            string loaiCT = ResolveLoaiCT(row.Topic, row.Id1, row.Id2, eventFields);

            // CreatedTime carries the display time and RawCreatedTime the value as read, so
            // callers can page with the raw value.
            return new SysNotifyItem
            {
                Id = row.Id,
                Topic = row.Topic,
                Id1 = row.Id1,
                Id2 = row.Id2,
                MaKH = row.MaKH,
                TenKH = row.TenKH,
                ActionType = row.ActionType,
                Title = BuildTitle(row, eventFields),
                CreatedUser = row.CreatedUser,
                CreatedTime = ToDisplayTime(row),
                RawCreatedTime = row.CreatedTime,
                EventData = row.EventData,
                EntityKey = entityKey,
                LoaiCT = loaiCT,
                EventFields = eventFields
            };
        }

        /// <summary>
        /// Audit times are relabelled as UTC without shifting and then converted to the machine's
        /// local zone: 03:00 becomes 05:00 on a UTC+2 machine. sys_Notify times and missing times
        /// are returned unchanged.
        /// </summary>
        private static DateTime? ToDisplayTime(SysNotifyDbRow row)
        {
            if (!row.IsAudit || !row.CreatedTime.HasValue)
            {
                return row.CreatedTime;
            }

            var utcTime = DateTime.SpecifyKind(row.CreatedTime.Value, DateTimeKind.Utc);
            return utcTime.ToLocalTime();
        }

        /// <summary>
        /// A stored Title, trimmed, always wins. Otherwise the title is the action prefix, the
        /// entity label and the subject, with empty parts dropped. ActionType 0, 1 and 2 have their
        /// own prefixes; any other value, null included, takes the 'cập nhật' prefix.
        /// </summary>
        private static string BuildTitle(SysNotifyDbRow row, IReadOnlyDictionary<string, string> fields)
        {
            if (!string.IsNullOrWhiteSpace(row.Title))
            {
                return row.Title.Trim();
            }

            string actionPrefix;
            switch (row.ActionType)
            {
                case 0: actionPrefix = "tạo mới"; break;
                case 1: actionPrefix = "sửa"; break;
                case 2: actionPrefix = "xóa"; break;
                default: actionPrefix = "cập nhật"; break;
            }

            string entityLabel = GetEntityDisplayName(row.Topic, row, fields);
            string subject = BuildSubjectDisplay(row, fields);

            var baseTitle = !string.IsNullOrWhiteSpace(entityLabel) ? actionPrefix + " " + entityLabel : actionPrefix;
            if (!string.IsNullOrWhiteSpace(subject))
            {
                return (baseTitle + " " + subject).Trim();
            }

            return baseTitle;
        }

        /// <summary>
        /// Chooses the text after the entity label. Id2, MaKH and TenKH come from the row, or from
        /// event fields when blank (Id2 also when a GUID), in the listed key orders. A GUID Id2
        /// never counts, and MaKH or TenKH only count when they do not repeat a code already
        /// chosen.
        /// </summary>
        private static string BuildSubjectDisplay(SysNotifyDbRow row, IReadOnlyDictionary<string, string> fields)
        {
            // Resolve columns from fields if available/cleaner
            var resolvedId2 = row.Id2;
            if (string.IsNullOrWhiteSpace(resolvedId2) || Guid.TryParse(resolvedId2, out _))
            {
                string[] id2Keys = { "ID2", "0", "SoHoaDon", "SoCT", "MaHoaDon", "MaPhieu", "MaHang", "MaKH", "MaBG" };
                foreach (var key in id2Keys)
                {
                    if (fields.TryGetValue(key, out var val) && !string.IsNullOrWhiteSpace(val))
                    {
                        resolvedId2 = val.Trim();
                        break;
                    }
                }
            }

            var resolvedMaKH = row.MaKH;
            if (string.IsNullOrWhiteSpace(resolvedMaKH))
            {
                string[] maKHKeys = { "MaKH", "MaNCC" };
                foreach (var key in maKHKeys)
                {
                    if (fields.TryGetValue(key, out var val) && !string.IsNullOrWhiteSpace(val))
                    {
                        resolvedMaKH = val.Trim();
                        break;
                    }
                }
            }

            var resolvedTenKH = row.TenKH;
            if (string.IsNullOrWhiteSpace(resolvedTenKH))
            {
                string[] tenKHKeys = { "TenKH", "TenKH_V", "TenHang_V", "TenHD", "NguoiNop" };
                foreach (var key in tenKHKeys)
                {
                    if (fields.TryGetValue(key, out var val) && !string.IsNullOrWhiteSpace(val))
                    {
                        resolvedTenKH = val.Trim();
                        break;
                    }
                }
            }

            // hasTenKH rejects a name equal to either code, so a name that is really a code is not
            // shown twice.
            bool hasSoCT = !string.IsNullOrWhiteSpace(resolvedId2) && !Guid.TryParse(resolvedId2, out _);
            bool hasMK = !string.IsNullOrWhiteSpace(resolvedMaKH) && !string.Equals(resolvedMaKH, resolvedId2, StringComparison.OrdinalIgnoreCase);
            bool hasTenKH = !string.IsNullOrWhiteSpace(resolvedTenKH) && 
                            !string.Equals(resolvedTenKH, resolvedId2, StringComparison.OrdinalIgnoreCase) &&
                            !string.Equals(resolvedTenKH, resolvedMaKH, StringComparison.OrdinalIgnoreCase);

            // Suffix for entities where the ID1 is the actual customer / product code
            if (row.Topic == 108 || row.Topic == 107 || row.Topic == 102)
            {
                var suffix = hasSoCT ? resolvedId2 : (hasMK ? resolvedMaKH : row.Id1);
                if (hasTenKH)
                    return suffix + " - " + resolvedTenKH;
                return suffix;
            }

            // Regular voucher / document format
            if (hasSoCT && hasMK)
                return resolvedId2 + " - " + resolvedMaKH;
            if (hasSoCT)
                return resolvedId2;
            if (hasMK)
                return hasTenKH ? resolvedMaKH + " - " + resolvedTenKH : resolvedMaKH;
            if (!string.IsNullOrWhiteSpace(row.Id1) && !Guid.TryParse(row.Id1, out _))
                return row.Id1.Trim();
            return string.Empty;
        }

        /// <summary>
        /// Returns the display label for a topic, or null for topics it does not list; BuildTitle
        /// then omits the label. row and fields are used only for topic 501.
        /// </summary>
        public static string GetEntityDisplayName(long? topic, SysNotifyDbRow row = null, IReadOnlyDictionary<string, string> fields = null)
        {
            if (!topic.HasValue) return null;
            switch (topic.Value)
            {
                case 101: return "Công trình";
                case 102: return "Bảng giá";
                case 104: return "Kho";
                case 107: return "Hàng hóa";
                case 108: return "Khách hàng";
                case 201: return "Phiếu kho";
                case 301: return "Đơn hàng mua";
                case 302: return "Hóa đơn mua";
                case 303: return "Trả hàng NCC";
                case 401: return "Đơn hàng bán";
                case 402: return "Hóa đơn bán";
                case 404: return "Trả hàng bán";
                // ThuChi comes from the row, else from fields. The Chi test runs first and also
                // accepts Id2 prefixes PC or CT, so ThuChi 'Thu' with Id2 'PC01' still gets the
                // 'Phiếu chi' label. The Thu test accepts 'Thu' or the prefixes PT/TT; anything
                // else gets 'Thu chi'.
                case 501:
                    {
                        var thuChiVal = row?.ThuChi;
                        if (string.IsNullOrWhiteSpace(thuChiVal) && fields != null)
                        {
                            fields.TryGetValue("ThuChi", out thuChiVal);
                        }

                        if (string.Equals(thuChiVal, "Chi", StringComparison.OrdinalIgnoreCase) ||
                            (row != null && row.Id2 != null && (row.Id2.StartsWith("PC", StringComparison.OrdinalIgnoreCase) || row.Id2.StartsWith("CT", StringComparison.OrdinalIgnoreCase))))
                        {
                            return "Phiếu chi";
                        }
                        else if (string.Equals(thuChiVal, "Thu", StringComparison.OrdinalIgnoreCase) ||
                                 (row != null && row.Id2 != null && (row.Id2.StartsWith("PT", StringComparison.OrdinalIgnoreCase) || row.Id2.StartsWith("TT", StringComparison.OrdinalIgnoreCase))))
                        {
                            return "Phiếu thu";
                        }
                        else
                        {
                            return "Thu chi";
                        }
                    }
                default: return null;
            }
        }

        /// <summary>
        /// Flattens event JSON into a case-insensitive string map. When the root object has an
        /// object property 'm', its properties are read instead of the root's. Every non-null
        /// property is stored under its name. For a defined EntityTableType with a watch-field
        /// list, numeric names also get an alias, so {"m":{"0":"HD01","1":"KH01"}} with fields
        /// ['ID2','MaKH'] yields keys 0, 1, ID2 and MaKH. A non-object root or invalid JSON gives
        /// an empty map.
        /// </summary>
        private static IReadOnlyDictionary<string, string> ParseEventFields(string eventData, long? topic = null)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrWhiteSpace(eventData)) return result;
            try
            {
                var token = Newtonsoft.Json.Linq.JToken.Parse(eventData);

                if (token is Newtonsoft.Json.Linq.JObject rootObj)
                {
                    Newtonsoft.Json.Linq.JObject detailsObj = rootObj;
                    if (rootObj.TryGetValue("m", out var mToken) && mToken is Newtonsoft.Json.Linq.JObject mObj)
                    {
                        detailsObj = mObj;
                    }

                    List<string> infoFields = null;
                    // Topic is checked against the enum before the cast, so unknown topics get no
                    // aliases, only raw keys.
                    if (topic.HasValue && topic.Value > 0 && Enum.IsDefined(typeof(EntityTableType), (int)topic.Value))
                    {
                        var eType = (EntityTableType)(int)topic.Value;
                        var handler = PrineVo.AuditLog.AuditHandlers.GetHandler(eType);
                        infoFields = handler?.GetWatchInfoFields();
                        if (infoFields == null && PrineVo.AuditLog.AuditConfig.WatchInfoFields.ContainsKey(eType))
                        {
                            infoFields = PrineVo.AuditLog.AuditConfig.WatchInfoFields[eType];
                        }
                    }

                    foreach (var prop in detailsObj.Properties())
                    {
                        if (prop.Value != null && prop.Value.Type != Newtonsoft.Json.Linq.JTokenType.Null)
                        {
                            // JToken.ToString on a nested object or array yields its JSON text, so
                            // such values are stored as text rather than flattened.
                            var val = prop.Value.ToString();
                            // Later properties overwrite earlier keys, so an alias and a real
                            // property with the same name replace each other in property order.
                            result[prop.Name] = val;
                            if (infoFields != null && int.TryParse(prop.Name, out int idx) && idx >= 0 && idx < infoFields.Count)
                            {
                                var alias = infoFields[idx];
                                if (!string.IsNullOrWhiteSpace(alias))
                                {
                                    result[alias] = val;
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch
            {
                return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Maps a topic to the entity key stored on SysNotifyItem and checked by Drilldown.
        /// Unlisted topics, including 1001, give null.
        /// </summary>
        public static string ResolveEntityKey(long? topic)
        {
            if (!topic.HasValue) return null;
            switch (topic.Value)
            {
                case 101: return "CongTrinh";
                case 102: return "BangGia";
                case 104: return "Kho";
                case 105: return "Dvt";
                case 106: return "DiaChi";
                case 107: return "HangHoa";
                case 108: return "KhachHang";
                case 109: return "NhomHang";
                case 110: return "NhomKh";
                case 201: return "NhapXuatChuyenKho";
                case 202: return "NhapKho";
                case 203: return "XuatKho";
                case 204: return "ChuyenKho";
                case 301: return "DonHangMua";
                case 302: return "HoaDonMua";
                case 303: return "TraHangNCC";
                case 401: return "DonHangBan";
                case 402: return "HoaDonBan";
                case 404: return "TraHangBan";
                case 501: return "ThuChiTien";
                case 502: return "ThuTienMat";
                case 503: return "ChiTienMat";
                case 901: return "PhaiThu";
                default: return null;
            }
        }

        /// <summary>
        /// A LoaiCT entry in the event fields, trimmed, wins over the topic. Otherwise voucher
        /// topics are classified by the prefix of id2, or of id1 when id2 is null. Catalog and
        /// unlisted topics give null, which keeps Drilldown from opening a voucher for them.
        /// </summary>
        public static string ResolveLoaiCT(long? topic, string id1, string id2, IReadOnlyDictionary<string, string> fields)
        {
            if (fields != null && fields.TryGetValue("LoaiCT", out var loaiCT) && !string.IsNullOrWhiteSpace(loaiCT))
                return loaiCT.Trim();
            if (!topic.HasValue) return null;

            switch (topic.Value)
            {
                // Phiếu kho
                case 201:
                case 202:
                case 203:
                case 204:
                    {
                        // 'XK0005' gives PXK and 'CK12' gives PCK; any other value, empty
                        // included, gives PNK.
                        var ct = id2 ?? id1 ?? "";
                        if (ct.StartsWith("PXK", StringComparison.OrdinalIgnoreCase) || ct.StartsWith("XK", StringComparison.OrdinalIgnoreCase)) return "PXK";
                        if (ct.StartsWith("PCK", StringComparison.OrdinalIgnoreCase) || ct.StartsWith("CK", StringComparison.OrdinalIgnoreCase)) return "PCK";
                        return "PNK";
                    }
                // Mua
                case 301: return "DHM";
                case 302: return "HDMH";
                case 303: return "THM";
                // Bán
                case 401: return "DHB";
                case 402:
                    {
                        // Numbers starting 'HDL' or 'HDBL' give HDBLe; every other 402 number
                        // gives HDBH.
                        var ct = id2 ?? id1 ?? "";
                        if (ct.StartsWith("HDL", StringComparison.OrdinalIgnoreCase) || ct.StartsWith("HDBL", StringComparison.OrdinalIgnoreCase)) return "HDBLe";
                        return "HDBH";
                    }
                case 404: return "THB";
                // Thu chi
                case 501:
                case 502:
                case 503:
                    {
                        // PC or CT prefixes give PC; everything else, including an empty value,
                        // gives PT.
                        var ct = id2 ?? id1 ?? "";
                        if (ct.StartsWith("PC", StringComparison.OrdinalIgnoreCase) || ct.StartsWith("CT", StringComparison.OrdinalIgnoreCase)) return "PC";
                        return "PT";
                    }
                default: return null;
            }
        }

        /// <summary>
        /// Opens the record behind an item and reports whether a view handled it. HangHoa and
        /// KhachHang items open through ShowGlobalEntity; any other item with a LoaiCT opens
        /// through ShowChungTu. A missing ViewProvider instance, a missing LoaiCT or any exception
        /// gives false, and exceptions are logged, not rethrown.
        /// </summary>
        public static bool Drilldown(SysNotifyItem item)
        {
            // Id1 is the key both view calls receive, so items without it cannot open anything.
            if (item == null || string.IsNullOrWhiteSpace(item.Id1)) return false;
            try
            {
                // Drilldown cho các đối tượng danh mục (HangHoa, KhachHang) - mở detail view
                bool isEntityKeyCatalog = string.Equals(item.EntityKey, "HangHoa", StringComparison.OrdinalIgnoreCase) ||
                                          string.Equals(item.EntityKey, "KhachHang", StringComparison.OrdinalIgnoreCase);
                if (isEntityKeyCatalog)
                {
                    // Id1 is passed, not Id2, because for catalog rows Id1 holds the record code
                    // that the queries join on.
                    var ok = PrineVo.Forms.ViewProvider.Instance?.ShowGlobalEntity(item.EntityKey, item.Id1) ?? false;
                    Log.Debug("Notification drilldown entity. Entity={0}, PrimaryKey={1}, Handled={2}", item.EntityKey, item.Id1, ok);
                    return ok;
                }

                // Drilldown dành cho chứng từ kho, mua, bán, thu chi
                if (!string.IsNullOrWhiteSpace(item.LoaiCT))
                {
                    // 'HoaDonBanSi' is passed as 'HDBH', the code ResolveLoaiCT produces for most
                    // type-402 numbers; other LoaiCT values pass unchanged.
                    var ctKey = string.Equals(item.LoaiCT, "HoaDonBanSi", StringComparison.OrdinalIgnoreCase) ? "HDBH" : item.LoaiCT;
                    var ok = PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(ctKey, item.Id1) ?? false;
                    Log.Debug("Notification drilldown voucher. Entity={0}, LoaiCT={1}, ID1={2}, Handled={3}", item.EntityKey, ctKey, item.Id1, ok);
                    return ok;
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Error("Error during notification drilldown: {0}", ex.Message);
                return false;
            }
        }
    }
}
