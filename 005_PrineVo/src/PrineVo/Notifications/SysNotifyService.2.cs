/*
 * Reads recent activity records for display, from the sys_AuditLog table first and from sys_Notify
 * when the audit query fails or returns nothing. Two paths exist: the async list methods page
 * through rows with a time-and-id cursor, turn each row into a SysNotifyDbRow through
 * RowFromDataRow, and then use Map to build SysNotifyItem objects with a title, display time,
 * entity key and voucher code. FetchEntityActivities instead returns a DataTable for a date range,
 * and PostProcessActivityTable reshapes it in place. Drilldown takes a mapped item and opens the
 * matching screen through ViewProvider, using the EntityKey and LoaiCT values that Map filled in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;
using NLog;

namespace PrineVo.Notifications
{
    /// <summary>
    /// Service to query recent activities from Audit Log and Sys_Notify tables.
    /// </summary>
    public static class SysNotifyService
    {
        /// <summary>
        /// Shared NLog logger under the name "Notification". Every query and drilldown failure is
        /// written here.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("Notification");
        /// <summary>
        /// sys_Notify topic that marks login notifications. The SQL text below hard-codes the same
        /// value as the string '1001', so a change here must also be made there.
        /// </summary>
        public const long LoginNotificationTopic = 1001;

        /// <summary>
        /// Returns one page of entity notifications, newest first. To get the next page, pass the
        /// CreatedTime and Id of the last item received as beforeTime and beforeId. The
        /// cancellation token goes to Task.Run, so it only stops work that has not started yet. It
        /// does not stop a query that is already running.
        /// </summary>
        public async static Task<IReadOnlyList<SysNotifyItem>> ListLatestEntityNotificationsAsync(
            DateTime? beforeTime = null,
            long? beforeId = null,
            int take = 20,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // Limits the page size to the range 1..50. For example, take=0 becomes 1, take=80
            // becomes 50, and take=-5 becomes 1.
            take = Math.Max(1, Math.Min(50, take));

            List<SysNotifyDbRow> rows = null;
            try
            {
                // Problems with the audit table are logged as warnings and swallowed, so the
                // sys_Notify fallback below can still produce a result. This covers an exception
                // from the existence check as well as from the query.
                if (DbSchemas.ExistsTable("sys_AuditLog"))
                {
                    rows = await Task.Run(() => QueryEntityAudits(beforeTime, beforeId, take), cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to query sys_AuditLog, falling back to sys_Notify: {0}", ex.Message);
            }

            // An empty audit result also triggers the fallback, so a page returns audit rows or
            // notify rows and never a mix of both.
            if (rows == null || rows.Count == 0)
            {
                try
                {
                    // A topic of null with exclusion set to true gives all topics except the login
                    // topic.
                    rows = await Task.Run(() => QueryNotify(beforeTime, beforeId, take, null, true), cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to query sys_Notify for entity notifications: {0}", ex.Message);
                    // The fallback is the last source, so its failure is rethrown to the caller
                    // after logging.
                    throw;
                }
            }

            return rows.Select(Map).ToList();
        }

        /// <summary>
        /// Returns one page of login notifications from sys_Notify only. There is no audit fallback
        /// here. It uses the same cursor and page-size rules as the entity list.
        /// </summary>
        public async static Task<IReadOnlyList<SysNotifyItem>> ListLatestLoginNotificationsAsync(
            DateTime? beforeTime = null, long? beforeId = null, int take = 20, CancellationToken cancellationToken = default(CancellationToken))
        {
            take = Math.Max(1, Math.Min(50, take));

            try
            {
                // Filters on LoginNotificationTopic and turns exclusion off, because the exclusion
                // would otherwise remove the very topic being asked for.
                var rows = await Task.Run(() => QueryNotify(beforeTime, beforeId, take, LoginNotificationTopic, false), cancellationToken).ConfigureAwait(false);
                return rows.Select(Map).ToList();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to query sys_Notify for login notifications: {0}", ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Lấy danh sách nhật ký hoạt động phái sinh trong một khoảng thời gian.
        /// Kết hợp cả bảng sys_Notify và bảng sys_AuditLog, loại trừ nhật ký đăng nhập, đăng xuất và thao tác trên nhóm khách hàng.
        /// Sắp xếp theo thời gian giảm dần.
        /// </summary>
        public static DataTable FetchEntityActivities(DateTime fromDate, DateTime toDate)
        {
            // Widens the range to whole days. The end becomes midnight after toDate, and the
            // queries use a half-open range (>= start, < end), so every time on toDate is
            // included. When fromDate and toDate fall on the same day, the window is that day's 24
            // hours.
            DateTime start = fromDate.Date;
            DateTime end = toDate.Date.AddDays(1);

            DataTable resultTable = null;

            try
            {
                if (DbSchemas.ExistsTable("sys_AuditLog"))
                {
                    // Any exception from the existence check or the audit query is caught below,
                    // and the code falls back to sys_Notify.
                    resultTable = QueryEntityAuditsTable(start, end);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("Failed to query sys_AuditLog table, falling back to sys_Notify: {0}", ex.Message);
            }

            // A null table and a table with no rows both lead to the sys_Notify query.
            if (resultTable == null || resultTable.Rows.Count == 0)
            {
                try
                {
                    resultTable = QueryNotifyEntityTable(start, end);
                }
                catch (Exception ex)
                {
                    Log.Error("Failed to query sys_Notify table for entity activities: {0}", ex.Message);
                    // Failure of the fallback source is rethrown, so the caller never receives a
                    // silently empty table for a database error.
                    throw;
                }
            }

            // Hậu xử lý: thêm cột tiện ích, loại bỏ đăng nhập/đăng xuất và nhóm khách hàng
            PostProcessActivityTable(resultTable);

            // Rows have already been removed and new columns added in place, so the returned table
            // has fewer rows than the query produced whenever filtered rows were present.
            return resultTable;
        }

        /// <summary>
        /// Runs the audit query for a date range as a DataTable. When sys_Notify exists, each row
        /// is enriched with an ID2 value from it.
        /// </summary>
        private static DataTable QueryEntityAuditsTable(DateTime start, DateTime end)
        {
            bool hasNotifyTable = DbSchemas.ExistsTable("sys_Notify");

            string sql;
            // Both SQL branches return the same column names, so PostProcessActivityTable sees one
            // table shape whichever branch runs.
            if (hasNotifyTable)
            {
                // OUTER APPLY keeps audit rows that have no match. For each row it takes the
                // newest sys_Notify row (highest ID) that has the same ID1 and a non-empty ID2.
                // Rows without such a match get a null ID2. Entity type 10 is excluded in SQL, and
                // PostProcessActivityTable checks for it again.
                sql = @"
                SELECT 
                       aud.[Id] AS ID,
                       aud.[UserName],
                       aud.[UserEmpId] AS UserEmpName,
                       aud.[ChangeTime],
                       aud.[Agent],
                       aud.[Action],
                       aud.[EntityType],
                       aud.[Id1] AS ID1,
                       notif.[ID2]
                FROM dbo.[sys_AuditLog] AS aud
                OUTER APPLY (
                    SELECT TOP (1) n.[ID2]
                    FROM dbo.sys_Notify n
                    WHERE n.[ID1] = aud.[Id1]
                      AND n.[ID2] IS NOT NULL
                      AND n.[ID2] <> ''
                    ORDER BY n.[ID] DESC
                ) AS notif
                WHERE aud.[EntityType] IS NOT NULL
                  AND aud.[EntityType] <> 10
                  AND aud.[ChangeTime] >= @from AND aud.[ChangeTime] < @to
                ORDER BY aud.[ChangeTime] DESC, aud.[Id] DESC;";
            }
            else
            {
                // Used when sys_Notify is absent. A typed NULL takes the place of ID2, so the ID2
                // column still exists for the later lookups.
                sql = @"
                SELECT 
                       aud.[Id] AS ID,
                       aud.[UserName],
                       aud.[UserEmpId] AS UserEmpName,
                       aud.[ChangeTime],
                       aud.[Agent],
                       aud.[Action],
                       aud.[EntityType],
                       aud.[Id1] AS ID1,
                       CAST(NULL AS nvarchar(50)) AS ID2
                FROM dbo.[sys_AuditLog] AS aud
                WHERE aud.[EntityType] IS NOT NULL
                  AND aud.[EntityType] <> 10
                  AND aud.[ChangeTime] >= @from AND aud.[ChangeTime] < @to
                ORDER BY aud.[ChangeTime] DESC, aud.[Id] DESC;";
            }

            // The executor is disposed when the using block exits, including when the query
            // throws.
            using (var exec = Db.Executor())
            {
                return exec.ExecQuery_ReturnTable(sql,
                    "@from", SqlDbType.DateTime, start,
                    "@to", SqlDbType.DateTime, end);
            }
        }

        /// <summary>
        /// Fallback for the date-range path. It reshapes sys_Notify rows into the audit column
        /// layout. Agent becomes an empty string, and Title is added, which
        /// PostProcessActivityTable uses for content and filtering.
        /// </summary>
        private static DataTable QueryNotifyEntityTable(DateTime start, DateTime end)
        {
            using (var exec = Db.Executor())
            {
                // Topic becomes EntityType only when ISNUMERIC accepts it, and is null otherwise.
                // The topic filter compares text, so ISNULL keeps rows whose Topic is null, and
                // only a topic equal to '1001' is excluded.
                return exec.ExecQuery_ReturnTable(@"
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
                       n.Title
                FROM dbo.sys_Notify n
                WHERE ISNULL(CAST(n.Topic AS nvarchar(50)), '') <> '1001'
                  AND n.CreatedTime >= @from AND n.CreatedTime < @to
                ORDER BY n.CreatedTime DESC, n.ID DESC;",
                    "@from", SqlDbType.DateTime, start,
                    "@to", SqlDbType.DateTime, end);
            }
        }

        /// <summary>
        /// Hậu xử lý dữ liệu: thêm cột ThoiGian (định dạng dd/MM/yyyy), Content (mô tả hoạt động),
        /// và ActionName (thao tác viết bằng chữ), đồng thời loại bỏ các dòng không cần thiết (đăng nhập, đăng xuất, nhóm khách hàng).
        /// </summary>
        private static void PostProcessActivityTable(DataTable table)
        {
            // A null table is left as null. The caller then returns null without raising an error.
            if (table == null) return;

            // New columns are added only when absent, so running this again on the same table does
            // not throw over duplicate columns.
            if (!table.Columns.Contains("ThoiGian")) table.Columns.Add("ThoiGian", typeof(string));
            if (!table.Columns.Contains("Content")) table.Columns.Add("Content", typeof(string));
            if (!table.Columns.Contains("ActionName")) table.Columns.Add("ActionName", typeof(string));

            // Walks backwards because RemoveAt shifts later rows down. Going from the end means
            // removals never skip a row that has not been visited yet.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                // A missing or null EntityType counts as 0. That row is then kept, and it is
                // labelled with whatever name the enum cast below gives for 0.
                DataRow row = table.Rows[i];

                // Xác định EntityType
                int entityType = (row.Table.Columns.Contains("EntityType") && row["EntityType"] != DBNull.Value)
                    ? row["EntityType"].ToInt()
                    : 0;

                // Loại bỏ nhóm khách hàng (EntityType == 10) và thông báo đăng nhập (1001)
                if (entityType == 10 || entityType == 1001)
                {
                    // Removal happens before any column is written, so skipped rows need no
                    // further work.
                    table.Rows.RemoveAt(i);
                    continue;
                }

                // Lọc bỏ các dòng hệ thống đặc biệt (Đăng nhập, Đăng xuất)
                string titleStr = (row.Table.Columns.Contains("Title") && row["Title"] != DBNull.Value) ? row["Title"].ToString().Trim() : null;
                // Only sys_Notify rows carry Title, so this text check in practice filters the
                // fallback source. The match ignores case and finds either phrase anywhere in the
                // title.
                if (!string.IsNullOrEmpty(titleStr) && (titleStr.IndexOf("đăng nhập", StringComparison.OrdinalIgnoreCase) >= 0 || titleStr.IndexOf("đăng xuất", StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    table.Rows.RemoveAt(i);
                    continue;
                }

                // Tính toán Tên thao tác (ActionName)
                int action = (row.Table.Columns.Contains("Action") && row["Action"] != DBNull.Value)
                    ? row["Action"].ToInt()
                    : (row.Table.Columns.Contains("ActionType") && row["ActionType"] != DBNull.Value ? row["ActionType"].ToInt() : 0);
                // Action comes from Action, then ActionType, and is 0 if neither is usable. 1 and
                // 2 get their own labels. Every other value, including 0 and missing data, is
                // labelled "Thêm".
                row["ActionName"] = action == 1 ? "Sửa" : (action == 2 ? "Xóa" : "Thêm");

                // Định dạng Thời gian (ThoiGian)
                DateTime changeTime = row["ChangeTime"] != DBNull.Value ? Convert.ToDateTime(row["ChangeTime"]) : DateTime.MinValue;
                // Null ChangeTime is turned into DateTime.MinValue and then into an empty display
                // string. Both query shapes select ChangeTime, so the column lookup above does not
                // check that it exists.
                row["ThoiGian"] = changeTime != DateTime.MinValue ? PrineVo.AuditLog.AuditFormatter.Transform(changeTime) : string.Empty;

                // Xây dựng Nội dung thông báo (Content)
                EntityTableType tableType = (EntityTableType)entityType;
                // Casting any int to EntityTableType succeeds. A value with no named member turns
                // into its digits in ToString, and TransformTable then receives that text.
                string tableName = PrineVo.AuditLog.AuditFormatter.TransformTable(tableType.ToString());
                string idStr = (row.Table.Columns.Contains("ID2") && row["ID2"] != DBNull.Value) ? row["ID2"].ToString().Trim() : null;
                string id1 = (row.Table.Columns.Contains("ID1") && row["ID1"] != DBNull.Value) ? row["ID1"].ToString().Trim() : null;

                string content;
                // Content priority is: a non-blank title, then the table name with ID2 or else
                // ID1, then the bare ID. For example, with no title, tableName "T", ID2 blank and
                // ID1 "123", the result is "T: 123".
                if (!string.IsNullOrWhiteSpace(titleStr))
                {
                    content = titleStr;
                }
                else if (!string.IsNullOrWhiteSpace(tableName))
                {
                    content = !string.IsNullOrWhiteSpace(idStr) ? $"{tableName}: {idStr}" : (!string.IsNullOrWhiteSpace(id1) ? $"{tableName}: {id1}" : tableName);
                }
                else
                {
                    // Reached only when TransformTable returns a blank name. An empty string is
                    // stored instead of null so the column never holds null here.
                    content = !string.IsNullOrWhiteSpace(idStr) ? idStr : (id1 ?? string.Empty);
                }
                row["Content"] = content;

                // Định dạng Agent (xuống dòng nếu dài)
                if (row.Table.Columns.Contains("Agent") && row["Agent"] != DBNull.Value)
                {
                    // Agent is rewritten only when present and not null. Fallback rows carry an
                    // empty string here, which still goes through FormatAgent.
                    row["Agent"] = PrineVo.AuditLog.AuditFormatter.FormatAgent(row["Agent"].ToString());
                }
            }

            // Xóa các cột không cần thiết và đổi tên cho đồng bộ với Form
            if (table.Columns.Contains("Action")) table.Columns.Remove("Action");
            // Raw source columns are dropped after the loop because ActionName and Content have
            // replaced them for the form. Each removal is guarded, since the two query shapes
            // differ in which of these columns exist.
            if (table.Columns.Contains("ActionType")) table.Columns.Remove("ActionType");
            if (table.Columns.Contains("Title")) table.Columns.Remove("Title");
            if (table.Columns.Contains("EventData")) table.Columns.Remove("EventData");
            if (table.Columns.Contains("LoaiCT")) table.Columns.Remove("LoaiCT");
        }

        /// <summary>
        /// Reads one page of audit rows in the shape that RowFromDataRow expects. IsAudit is set so
        /// that Map treats ChangeTime as UTC.
        /// </summary>
        private static List<SysNotifyDbRow> QueryEntityAudits(
            DateTime? beforeTime,
            long? beforeId,
            int take)
        {
            DataTable resultTable;
            using (var exec = Db.Executor())
            {
                // For each row, the APPLY finds the earliest Action=0 audit of the same entity
                // type and Id1 with Id no greater than the current row. It reads ID2 from that
                // row's JSON Changes at $.m.ID2. For EntityType 402 it also tries $.m."0".
                // Non-JSON Changes are replaced with '{}' so JSON_VALUE yields null instead of
                // failing. CreatedUser falls back to UserName when UserEmpId is null or empty.
                // Title is always null, so BuildTitle composes one.
                resultTable = exec.ExecQuery_ReturnTable(@"
                SELECT TOP (@Take)
                       audit.[Id],
                       CAST(audit.[EntityType] AS bigint) AS Topic,
                       audit.[Id1],
                       initialAudit.ID2 AS Id2,
                       audit.[Action] AS ActionType,
                       CAST(NULL AS nvarchar(255)) AS Title,
                       COALESCE(NULLIF(audit.[UserEmpId], ''), audit.[UserName]) AS CreatedUser,
                       audit.[ChangeTime] AS CreatedTime,
                       CAST(1 AS bit) AS IsAudit
                FROM dbo.[sys_AuditLog] AS audit
                OUTER APPLY
                (
                    SELECT TOP (1)
                           COALESCE(
                               JSON_VALUE(
                                   CASE WHEN ISJSON(CAST(sourceAudit.[Changes] AS nvarchar(max))) = 1
                                        THEN CAST(sourceAudit.[Changes] AS nvarchar(max))
                                        ELSE N'{}'
                                   END,
                                   '$.m.ID2'),
                               CASE WHEN audit.[EntityType] = 402
                                    THEN JSON_VALUE(
                                        CASE WHEN ISJSON(CAST(sourceAudit.[Changes] AS nvarchar(max))) = 1
                                              THEN CAST(sourceAudit.[Changes] AS nvarchar(max))
                                              ELSE N'{}'
                                        END,
                                        '$.m.""0""')
                               END) AS ID2
                    FROM dbo.[sys_AuditLog] AS sourceAudit
                    WHERE sourceAudit.[EntityType] = audit.[EntityType]
                      AND sourceAudit.[Id1] = audit.[Id1]
                      AND sourceAudit.[Action] = 0
                      AND sourceAudit.[Id] <= audit.[Id]
                    ORDER BY sourceAudit.[Id] ASC
                ) AS initialAudit
                WHERE audit.[EntityType] IS NOT NULL
                  AND audit.[EntityType] <> 10
                  AND (@BeforeTime IS NULL OR (audit.[ChangeTime] < @BeforeTime OR (audit.[ChangeTime] = @BeforeTime AND audit.[Id] < @BeforeId)))
                ORDER BY audit.[ChangeTime] DESC, audit.[Id] DESC;",
                  "@Take", SqlDbType.Int, take,
                  "@BeforeTime", SqlDbType.DateTime, beforeTime ?? (object)DBNull.Value,
                  "@BeforeId", SqlDbType.BigInt, beforeId ?? (object)DBNull.Value);
            }

            // Neither query here selects EventData, so RowFromDataRow leaves it null for these
            // rows, and ParseEventFields gets empty input.
            var list = new List<SysNotifyDbRow>(resultTable.Rows.Count);
            foreach (DataRow r in resultTable.Rows)
            {
                list.Add(RowFromDataRow(r));
            }
            return list;
        }

        /// <summary>
        /// Reads one page from sys_Notify. Setting topic restricts the page to that single topic.
        /// Setting excludeLoginNotifications drops topic '1001' while keeping rows with a null
        /// Topic.
        /// </summary>
        private static List<SysNotifyDbRow> QueryNotify(
            DateTime? beforeTime,
            long? beforeId,
            int take,
            long? topic,
            bool excludeLoginNotifications)
        {
            DataTable resultTable;
            using (var exec = Db.Executor())
            {
                // Topic is matched as text on both sides, and the topic value is sent as an
                // NVarChar string. The cursor clause sorts rows by the pair (CreatedTime, ID).
                // When beforeTime is given without beforeId, rows at exactly beforeTime are left
                // out, because ID < NULL is not true.
                resultTable = exec.ExecQuery_ReturnTable(@"
                SELECT TOP (@Take)
                       ID AS Id,
                       CAST(Topic AS bigint) AS Topic,
                       ID1 AS Id1,
                       ID2 AS Id2,
                       ActionType,
                       Title,
                       CreatedUser,
                       CreatedTime,
                       CAST(0 AS bit) AS IsAudit
                FROM dbo.sys_Notify
                WHERE (@Topic IS NULL OR CAST(Topic AS nvarchar(50)) = CAST(@Topic AS nvarchar(50)))
                  AND (@ExcludeLoginNotifications = 0 OR ISNULL(CAST(Topic AS nvarchar(50)), '') <> '1001')
                  AND (@BeforeTime IS NULL OR (CreatedTime < @BeforeTime OR (CreatedTime = @BeforeTime AND ID < @BeforeId)))
                ORDER BY CreatedTime DESC, ID DESC;",
                  "@Take", SqlDbType.Int, take,
                  "@Topic", SqlDbType.NVarChar, topic.HasValue ? topic.Value.ToString() : null,
                  "@ExcludeLoginNotifications", SqlDbType.Int, excludeLoginNotifications ? 1 : 0,
                  "@BeforeTime", SqlDbType.DateTime, beforeTime ?? (object)DBNull.Value,
                  "@BeforeId", SqlDbType.BigInt, beforeId ?? (object)DBNull.Value);
            }

            // Pre-sized to the row count, since every row becomes one list entry in the order of
            // the query.
            var list = new List<SysNotifyDbRow>(resultTable.Rows.Count);
            foreach (DataRow r in resultTable.Rows)
            {
                list.Add(RowFromDataRow(r));
            }
            return list;
        }

        /// <summary>
        /// Turns either query shape into a SysNotifyDbRow. Id must exist and is converted directly.
        /// Every other column may be missing or DBNull and then becomes null, except IsAudit, which
        /// becomes false.
        /// </summary>
        private static SysNotifyDbRow RowFromDataRow(DataRow row)
        {
            return new SysNotifyDbRow
            {
                Id = row["Id"].ToLong(),
                Topic = row.Table.Columns.Contains("Topic") && row["Topic"] != DBNull.Value ? (long?)row["Topic"].ToLong() : null,
                Id1 = row.Table.Columns.Contains("Id1") && row["Id1"] != DBNull.Value ? row["Id1"].ToString() : null,
                Id2 = row.Table.Columns.Contains("Id2") && row["Id2"] != DBNull.Value ? row["Id2"].ToString() : null,
                ActionType = row.Table.Columns.Contains("ActionType") && row["ActionType"] != DBNull.Value ? (int?)row["ActionType"].ToInt() : null,
                Title = row.Table.Columns.Contains("Title") && row["Title"] != DBNull.Value ? row["Title"].ToString() : null,
                CreatedUser = row.Table.Columns.Contains("CreatedUser") && row["CreatedUser"] != DBNull.Value ? row["CreatedUser"].ToString() : null,
                CreatedTime = row.Table.Columns.Contains("CreatedTime") && row["CreatedTime"] != DBNull.Value ? (DateTime?)Convert.ToDateTime(row["CreatedTime"]) : null,
                EventData = row.Table.Columns.Contains("EventData") && row["EventData"] != DBNull.Value ? row["EventData"].ToString() : null,
                IsAudit = row.Table.Columns.Contains("IsAudit") && row["IsAudit"] != DBNull.Value && Convert.ToBoolean(row["IsAudit"])
            };
        }

        /// <summary>
        /// Builds the display item. Event fields are parsed once and passed to both the title and
        /// the LoaiCT resolution, so a LoaiCT or ID2 in EventData takes effect in both.
        /// </summary>
        private static SysNotifyItem Map(SysNotifyDbRow row)
        {
            var fields = ParseEventFields(row.EventData);
            var entityKey = ResolveEntityKey(row.Topic);
            var loaiCt = ResolveLoaiCT(row.Topic, row.Id1, row.Id2, fields);

            return new SysNotifyItem
            {
                Id = row.Id,
                Topic = row.Topic,
                Id1 = row.Id1,
                Id2 = row.Id2,
                ActionType = row.ActionType,
                Title = BuildTitle(row, fields),
                CreatedUser = row.CreatedUser,
                CreatedTime = ToDisplayTime(row),
                RawCreatedTime = row.CreatedTime,
                EventData = row.EventData,
                EntityKey = entityKey,
                LoaiCT = loaiCt,
                EventFields = fields
            };
        }

        /// <summary>
        /// Audit times are treated as UTC and converted to the machine's local time. sys_Notify
        /// times and null times are returned unchanged. RawCreatedTime keeps the stored value,
        /// which is what a paging cursor should use.
        /// </summary>
        private static DateTime? ToDisplayTime(SysNotifyDbRow row)
        {
            if (!row.IsAudit || !row.CreatedTime.HasValue) return row.CreatedTime;
            var utc = DateTime.SpecifyKind(row.CreatedTime.Value, DateTimeKind.Utc);
            return utc.ToLocalTime();
        }

        private static string BuildTitle(SysNotifyDbRow row, IReadOnlyDictionary<string, string> fields)
        {
            // A stored title wins and is only trimmed. Otherwise the title is composed from an
            // action verb and a subject. For example, ActionType 2 with Id2 "HD01" gives "xóa
            // HD01", and a null ActionType falls to "cập nhật".
            if (!string.IsNullOrWhiteSpace(row.Title)) return row.Title.Trim();

            var action = row.ActionType switch
            {
                0 => "tạo mới",
                1 => "sửa",
                2 => "xóa",
                _ => "cập nhật"
            };
            var subject = FindSubject(row, fields);
            return string.IsNullOrWhiteSpace(subject) ? action : action + " " + subject;
        }

        /// <summary>
        /// Picks the subject in priority order: row Id2, then the first non-blank event field in
        /// the key order below, then Id1. Id1 may be null, and BuildTitle then returns the verb
        /// alone.
        /// </summary>
        private static string FindSubject(SysNotifyDbRow row, IReadOnlyDictionary<string, string> fields)
        {
            if (!string.IsNullOrWhiteSpace(row.Id2)) return row.Id2.Trim();
            
            string[] keys = { "ID2", "SoHoaDon", "SoCT", "MaHoaDon", "MaPhieu", "MaHang", "MaKH" };
            foreach (var key in keys)
            {
                // Field lookup ignores case because ParseEventFields builds its dictionary with
                // OrdinalIgnoreCase.
                if (fields.TryGetValue(key, out var v) && !string.IsNullOrWhiteSpace(v)) return v.Trim();
            }
            return row.Id1;
        }

        /// <summary>
        /// Turns EventData JSON into a flat, case-insensitive map of strings. Blank input, JSON
        /// that is not an object, and text that cannot be parsed all give an empty map instead of
        /// an exception.
        /// </summary>
        private static IReadOnlyDictionary<string, string> ParseEventFields(string eventData)
        {
            if (string.IsNullOrWhiteSpace(eventData)) return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var token = JToken.Parse(eventData);
                if (token is JObject obj)
                {
                    var target = obj;
                    // When the object has an "m" property that is itself an object, only that
                    // inner object is read, and the outer properties are ignored.
                    if (obj.TryGetValue("m", out var nested) && nested is JObject nestedObj) target = nestedObj;

                    foreach (var p in target.Properties())
                    {
                        if (p.Value != null && p.Value.Type != JTokenType.Null)
                        {
                            // Properties whose value is JSON null are skipped. Nested objects and
                            // arrays are stored as their JSON text through ToString. A repeated
                            // name overwrites the earlier value.
                            dict[p.Name] = p.Value.ToString();
                        }
                    }
                }
                return dict;
            }
            catch { return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Maps a topic or entity type code to the entity key that Drilldown uses. Any code not
        /// listed, including null, gives null.
        /// </summary>
        public static string ResolveEntityKey(long? topic) => topic switch
        {
            101 => "CongTrinh",
            102 => "BangGia",
            104 => "Kho",
            105 => "Dvt",
            106 => "DiaChi",
            107 => "HangHoa",
            108 => "KhachHang",
            109 => "NhomHang",
            110 => "NhomKh",
            201 => "NhapXuatChuyenKho",
            202 => "NhapKho",
            203 => "XuatKho",
            204 => "ChuyenKho",
            301 => "DonHangMua",
            302 => "HoaDonMua",
            303 => "TraHangNCC",
            401 => "DonHangBan",
            402 => "HoaDonBan",
            404 => "TraHangBan",
            501 => "ThuChiTien",
            502 => "ThuTienMat",
            503 => "ChiTienMat",
            901 => "PhaiThu",
            _ => null
        };

        /// <summary>
        /// Works out the voucher type code for a notification. A non-blank LoaiCT event field
        /// always wins. After that, some topics decide from the prefix of id2 or id1, and the
        /// remaining listed topics return a fixed code.
        /// </summary>
        public static string ResolveLoaiCT(long? topic, string id1, string id2, IReadOnlyDictionary<string, string> fields)
        {
            if (fields != null && fields.TryGetValue("LoaiCT", out var ct) && !string.IsNullOrWhiteSpace(ct)) return ct.Trim();
            if (topic == null) return null;

            switch (topic.Value)
            {
                case 201:
                case 202:
                case 203:
                case 204:
                    // id2 is used when it is not null, even if it is empty, and id1 is used only
                    // when id2 is null. For example, topic 203 with id2 "XK0005" gives "PXK",
                    // "CK01" gives "PCK", and any other prefix gives "PNK".
                    var code = id2 ?? id1 ?? "";
                    if (code.StartsWith("PXK", StringComparison.OrdinalIgnoreCase) || code.StartsWith("XK", StringComparison.OrdinalIgnoreCase)) return "PXK";
                    if (code.StartsWith("PCK", StringComparison.OrdinalIgnoreCase) || code.StartsWith("CK", StringComparison.OrdinalIgnoreCase)) return "PCK";
                    return "PNK";
                case 301: return "DHM";
                case 302: return "HDMH";
                case 303: return "THM";
                case 401: return "DHB";
                case 402:
                    var code2 = id2 ?? id1 ?? "";
                    // A code starting with HDL or HDBL gives "HDBLe". Every other code for topic
                    // 402 gives "HDBH".
                    if (code2.StartsWith("HDL", StringComparison.OrdinalIgnoreCase) || code2.StartsWith("HDBL", StringComparison.OrdinalIgnoreCase)) return "HDBLe";
                    return "HDBH";
                case 404: return "THB";
                case 501:
                case 502:
                case 503:
                    var code3 = id2 ?? id1 ?? "";
                    // A code starting with PC or CT gives "PC". Any other code for topics 501 to
                    // 503 gives "PT".
                    if (code3.StartsWith("PC", StringComparison.OrdinalIgnoreCase) || code3.StartsWith("CT", StringComparison.OrdinalIgnoreCase)) return "PC";
                    return "PT";
            }
            // Topics not handled by the switch, such as the catalog codes in the 100 range, have
            // no voucher type.
            return null;
        }

        public static bool Drilldown(SysNotifyItem item)
        {
            // Id1 is the key passed to every view call, so an item without it cannot be opened.
            if (item == null || string.IsNullOrWhiteSpace(item.Id1)) return false;
            try
            {
                // HangHoa and KhachHang items open as catalog entities and take precedence over
                // any LoaiCT value they carry.
                if (string.Equals(item.EntityKey, "HangHoa", StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(item.EntityKey, "KhachHang", StringComparison.OrdinalIgnoreCase))
                {
                    // When ViewProvider.Instance is null, the ?? false makes the call report
                    // unhandled instead of throwing.
                    bool handled = PrineVo.Forms.ViewProvider.Instance?.ShowGlobalEntity(item.EntityKey, item.Id1) ?? false;
                    Log.Debug("Notification drilldown entity. Entity={0}, PrimaryKey={1}, Handled={2}", item.EntityKey, item.Id1, handled);
                    return handled;
                }
                else if (!string.IsNullOrWhiteSpace(item.LoaiCT))
                {
                    // Rewrites "HoaDonBanSi" to "HDBH" before the call. Every other LoaiCT is
                    // passed to ShowChungTu unchanged.
                    string ct = string.Equals(item.LoaiCT, "HoaDonBanSi", StringComparison.OrdinalIgnoreCase) ? "HDBH" : item.LoaiCT;
                    bool handled = PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(ct, item.Id1) ?? false;
                    Log.Debug("Notification drilldown voucher. Entity={0}, LoaiCT={1}, ID1={2}, Handled={3}", item.EntityKey, ct, item.Id1, handled);
                    return handled;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the view layer are logged and reported as unhandled, so a failed
                // drilldown never reaches the caller as an exception.
                Log.Error("Error during notification drilldown: {0}", ex.Message);
                return false;
            }
        }
    }
}
