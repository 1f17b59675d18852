using C1.Win.C1FlexGrid;
using NLog;
using TalriRo;
using WelteRex;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrineVo
{
    public static class GridDefDb
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        #region Sys_ModuleGrid
        /// <summary>
        /// Get List ColView
        /// </summary>
        /// <param name="gridName"></param>
        /// <returns></returns>
        public static List<ColView> DoGetDtFormatInDb(string gridName)
        {
            // Effective permission is the column Mask ANDed with the group's Allowed value, so a
            // group ACL can only remove bits, never add them. With no ACL row for the group,
            // isnull falls back to the Mask and it applies unchanged. Bit 1 is Visible, bit 2 is
            // AllowEdit, bit 4 is NotNull; for example Mask 7 with Allowed 5 yields visible, not
            // editable, not null.
            const string sql = @"SELECT c.DisplayIndex,c.ColName,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 and isnull(ga.Allowed,c.Mask) & 1=1 THEN 1 else 0 end)
    ,AllowEdit=convert(bit, CASE WHEN c.Mask & 2=2 and isnull(ga.Allowed,c.Mask) & 2=2 THEN 1 else 0 end)
    ,NotNull=convert(bit, CASE WHEN c.Mask & 4=4 and isnull(ga.Allowed,c.Mask) & 4=4 THEN 1 else 0 end)
    ,c.GroupLevel,SubTotalValue=c.SubTotal,c.SubTotalCaption,c.Expression,TriggerCols=c.ExpressionRunOnCols,c.Setting,c.CellColor
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
	LEFT JOIN dbo.sys_GroupAcl ga WITH(NOLOCK) ON c.ID=ga.TargetID AND ga.TargetType=4 AND ga.GroupID=@GroupID 
WHERE g.ColName=@Grid 
order by convert(bit, CASE WHEN isnull(ga.Allowed,c.Mask) & 1=1 THEN 1 else 0 end) desc,c.DisplayIndex";

            // A null or empty grid name is sent as "NA" so the query still runs with a non-null
            // parameter.
            var lst = Db.Query<ColView>
            (
                sql
                , "@GroupID", SqlDbType.NVarChar, CurrentUser.GroupID
                , "@Grid", SqlDbType.NVarChar, string.IsNullOrEmpty(gridName) ? "NA" : gridName
            );

            // A caption found for the grid wins; otherwise the general I18n text keyed by ColName
            // is used, with the ColName itself as the last fallback.
            var titles = I18nProvider.GetTexts(gridName);
            foreach (var item in lst)
            {
                titles.TryGetValue(item.ColName, out var title);
                item.Title = string.IsNullOrEmpty(title) ? I18n.Get(item.ColName, item.ColName) : title;
            }

            return lst;
        }

        /// <summary>
        /// Danh sách ColView dành cho ComboGrid.
        /// Ko xét quyền
        /// </summary>
        /// <param name="gridName">Tên Grid, VD: SP_ACC_IMPORT_REVIEW_RD2005_ComboCalcVoucher</param>
        /// <returns></returns>
        public static List<ColView> GetComboGrid(string gridName)
        {
            // Only columns whose Mask has bit 1 set are returned, and group permissions are
            // ignored here.
            const string sql = @"SELECT c.DisplayIndex,c.ColName, Title=c.ColName,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
WHERE g.ColName=@Grid AND convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)=1
order by c.DisplayIndex";
            var lst = Db.Query<ColView>(sql, "@Grid", SqlDbType.NVarChar, gridName);
            var titles = I18nProvider.GetTexts(gridName);
            foreach (var item in lst)
            {
                titles.TryGetValue(item.ColName, out var title);
                item.Title = string.IsNullOrEmpty(title) ? I18n.Get(item.ColName, item.ColName) : title;
            }

            return lst;
        }

        /// <summary>
        /// Danh sách dành cho ComboGrid.
        /// Ko xét quyền
        /// </summary>
        /// <param name="gridName">Tên Grid, VD: SP_ACC_IMPORT_REVIEW_RD2005_ComboCalcVoucher</param>
        /// <returns></returns>
        public static DataTable GetSettingComboGrid(string gridName)
        {
            // Unlike GetComboGrid, hidden columns are included, with Visible reporting the bit so
            // callers can toggle it.
            const string sql = @"SELECT c.DisplayIndex,c.ColName,Title=c.ColName,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID 
WHERE g.ColName=@Grid
order by c.DisplayIndex";
            var dt = Db.FetchTable(sql, "@Grid", SqlDbType.NVarChar, gridName);
            var titles = I18nProvider.GetTexts(gridName);
            foreach (DataRow dr in dt.Rows)
            {
                var colName = CoreCols.GetString("ColName", dr);
                titles.TryGetValue(colName, out var title);
                dr["Title"] = string.IsNullOrEmpty(title) ? I18n.Get(colName, colName) : title;
            }

            // AcceptChanges clears the Modified state that filling the titles causes, so a later
            // save does not treat the captions as user edits.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// Update col auto
        /// </summary>
        /// <param name="gridName"></param>
        /// <param name="colName"></param>
        public static void VisibleCol(string gridName, string colName)
        {
            // Setting Mask to 0 clears all three bits, so the column becomes hidden, read-only and
            // nullable at once. The subquery with GridID = 0 limits the match to a grid header row
            // named @Grid, not a column that happens to share the name.
            const string sql = @"UPDATE sys_ModuleGrid
                        SET Mask = 0
                        WHERE ColName = @ColName AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";

            Db.ExecNonQuery(sql,
                "@Grid", SqlDbType.NVarChar, gridName,
                "@ColName", SqlDbType.NVarChar, colName
            );
        }

        /// <summary>
        /// Cập nhật MASK của cấu hình
        /// </summary>
        /// <param name="gridName">Tên Grid, VD: SP_ACC_IMPORT_REVIEW_RD2005_ComboCalcVoucher</param>
        /// <param name="column"></param>
        public static void UpdateColumn(string gridName, ColView column)
        {
            int mask = ColView.GetMask(column.Visible, column.AllowEdit, column.NotNull);

            const string sql = @"UPDATE sys_ModuleGrid
                        SET Mask = @Mask
                        WHERE ColName = @ColName AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";

            Db.ExecNonQuery(sql,
                "@Grid", SqlDbType.NVarChar, gridName,
                "@ColName", SqlDbType.NVarChar, column.ColName,
                "@Mask", SqlDbType.Int, mask
            );
        }

        /// <summary>
        /// Update col auto
        /// </summary>
        /// <param name="gridName"></param>
        /// <param name="colName"></param>
        public static void SetSumCol(string gridName, string colName)
        {
            const string sql = @"UPDATE sys_ModuleGrid
                        SET SubTotal = 'Sum'
                        WHERE ColName = @ColName AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";

            Db.ExecNonQuery(sql,
                "@Grid", SqlDbType.NVarChar, gridName,
                "@ColName", SqlDbType.NVarChar, colName
            );
        }

        /// <summary>
        /// Cập nhật cột.
        /// </summary>
        /// <param name="gridName"></param>
        /// <param name="col"></param>
        public static void UpdateCol(string gridName, ColView col)
        {
            int mask = ColView.GetMask(col.Visible, col.AllowEdit, col.NotNull);
            // The mask is an int from GetMask and is formatted straight into the SQL text; the
            // string values still go through parameters.
            string sql = string.Format("UPDATE sys_ModuleGrid SET ColSize = @ColSize, Format=@Format,Mask={0}\r\n" +
                                       "WHERE ColName = @ColName\r\nAND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)",
                mask);

            Db.ExecNonQuery(sql,
                "@Grid", SqlDbType.NVarChar, gridName,
                "@ColName", SqlDbType.NVarChar, col.ColName,
                "@Format", SqlDbType.NVarChar, col.Format,
                "@ColSize", SqlDbType.Int, col.ColSize
            );

            // The caption is stored under the code "grid.column", which keeps it separate from
            // other grids that use the same column name.
            var i18nCode = gridName + "." + col.ColName;
            I18nProvider.Save(i18nCode, col.Title);
        }

        /// <summary>
        /// Save grid column settings read from a DataTable.
        /// </summary>
        /// <param name="grid">Grid name (e.g. "CostAllocatedDetail")</param>
        /// <param name="table">DataTable containing column settings</param>
        /// <returns>The list of successfully saved ColView objects</returns>
        public static IEnumerable<ColView> SaveGrid(string grid, DataTable table)
        {
            var list = new List<ColView>();
            foreach (DataRow dr in table.Rows)
            {
                // Rows rejected by DataUtil.CanAccess are left out of the list, so their stored
                // settings stay as they are.
                if (DataUtil.CanAccess(dr) == false) continue;
                list.Add(ColView.FromRow(dr));
            }
            var result = SaveGridView(grid, list);
            Msg.SaveOk();
            return result;
        }

        /// <summary>
        /// Save grid view settings into sys_ModuleGrid.
        /// </summary>
        /// <param name="gridName">Grid name (e.g. "CostAllocatedDetail")</param>
        /// <param name="cvis">Collection of ColView representing grid columns</param>
        /// <param name="removeInvisible">If true, hidden columns in cvis are deleted from DB</param>
        /// <returns>The same list as input</returns>
        public static IEnumerable<ColView> SaveGridView(string gridName, IEnumerable<ColView> cvis, bool removeInvisible = false)
        {
            if (string.IsNullOrWhiteSpace(gridName))
            {
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            }
            if (cvis == null)
            {
                throw new ArgumentNullException(nameof(cvis));
            }

            var columns = cvis.ToList();
            // The header row is created first when it does not exist yet, so gridId is always
            // available for new child rows.
            var gridNameTable = SaveGridName(gridName);
            var gridId = gridNameTable.Rows[0]["ID"];

            var sql = @"SELECT g.*
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid gv WITH(NOLOCK) ON g.GridID=gv.ID
where gv.ColName=@Grid";

            var dt = Db.QueryReturnTable(
                sql,
                "@Grid", SqlDbType.NVarChar, gridName
            );

            var titles = new Dictionary<string, string>();

            // Merge all columns into the DataTable
            foreach (var col in columns)
            {
                try
                {
                    // ColName is matched case-insensitively, so "Qty" and "QTY" update the same
                    // stored row and no duplicate is created.
                    var row = dt.AsEnumerable().FirstOrDefault(r => string.Equals(r.Field<string>("ColName"), col.ColName, StringComparison.OrdinalIgnoreCase));
                    if (row == null)
                    {
                        row = dt.NewRow();
                        dt.Rows.Add(row);
                        row["ColName"] = col.ColName;
                        row["GridID"] = gridId;
                    }

                    row["DisplayIndex"] = col.DisplayIndex;
                    row["ColSize"] = col.ColSize;
                    row["CellColor"] = col.CellColor;
                    row["Format"] = col.Format;
                    row["Mask"] = col.Mask;
                    row["GroupLevel"] = col.GroupLevel;
                    // AggregateEnum.None is stored as an empty string, not as "None".
                    row["SubTotal"] = col.SubTotal == AggregateEnum.None ? "" : col.SubTotal.ToString();
                    row["SubTotalCaption"] = col.SubTotalCaption;
                    row["Expression"] = col.Expression;
                    // ExpressionOnCols must not be null here; if it is, the catch below logs the
                    // error and skips only this column.
                    row["ExpressionRunOnCols"] = string.Join(",", col.ExpressionOnCols);
                    row["Setting"] = col.Setting;

                    titles[col.ColName] = col.Title;
                }
                catch (Exception ex)
                {
                    // A failure in one column is logged and that column is skipped, while the
                    // remaining columns and the final update still go ahead.
                    log.Error("SaveGrid {0}", ex.Message, ex);
                }
            }

            // Remove hidden columns from the DB (if requested)
            if (removeInvisible)
            {
                // Deleting a row leaves a pending delete, so the update below removes a column
                // that is already stored. A row added by this call is simply dropped.
                foreach (var col in columns.Where(c => !c.Visible))
                {
                    var row = dt.AsEnumerable().FirstOrDefault(dr => dr.RowState != DataRowState.Deleted && string.Equals(dr.Field<string>("ColName"), col.ColName, StringComparison.OrdinalIgnoreCase));
                    if (row != null)
                    {
                        row.Delete();
                    }
                }
            }

            // One batch update writes every added and changed row, and captions are saved only
            // after that update succeeds.
            Db.QueryUpdateTable("select * from sys_ModuleGrid", dt);
            I18nProvider.Save(gridName, titles);

            return columns;
        }

        /// <summary>
        /// Fill missing sys_I18n captions for the columns of a grid. Columns that
        /// already have a caption are left untouched. Returns the number of
        /// captions written.
        /// </summary>
        public static int AutoPopulateI18n(string gridName)
        {
            if (string.IsNullOrWhiteSpace(gridName))
            {
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            }

            // g.GridID = 0 ensures the name matches a grid header row and not a column row with
            // the same name.
            var columns = Db.Query<ColView>(
                @"SELECT c.ColName
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID = c.GridID
WHERE g.ColName = @Grid AND g.GridID = 0
ORDER BY c.DisplayIndex",
                "@Grid", SqlDbType.NVarChar, gridName);

            return AutoPopulateI18n(gridName, columns);
        }

        /// <summary>
        /// Same as AutoPopulateI18n, but uses an explicit column list instead of rescanning
        /// the DB. This is the caller path for code that already has the current grid view.
        /// </summary>
        public static int AutoPopulateI18n(string gridName, IEnumerable<ColView> columns)
        {
            if (string.IsNullOrWhiteSpace(gridName))
            {
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            }
            if (columns == null)
            {
                throw new ArgumentNullException(nameof(columns));
            }

            // Build a fallback map from any translation saved in sys_I18n,
            // then finally fall back to the live grid title/ColName.
            var existing = I18nProvider.GetRemoteTexts(gridName);
            // Every non-empty caption in sys_I18n is loaded across all forms so they can be reused
            // by code.
            var reusable = GetReusableI18nTexts();

            // Null or blank column names are dropped, and duplicate names are reduced
            // case-insensitively to the first one, so ToDictionary cannot throw on repeated keys.
            var toInsert = columns
                .Where(col => col != null && !string.IsNullOrWhiteSpace(col.ColName))
                .GroupBy(col => col.ColName, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .Where(col =>
                {
                    // Only columns with no caption, or a blank one, are filled, so translations
                    // already written are never overwritten.
                    existing.TryGetValue(col.ColName, out var current);
                    return string.IsNullOrWhiteSpace(current);
                })
                .ToDictionary(col => col.ColName, col => GetI18nFallbackText(col, reusable), StringComparer.OrdinalIgnoreCase);

            // The save is skipped when nothing is missing; the return value is the number of
            // captions written, 0 in that case.
            if (toInsert.Count > 0)
            {
                I18nProvider.Save(gridName, toInsert);
            }

            return toInsert.Count;
        }

        private static Dictionary<string, string> GetReusableI18nTexts()
        {
            // English => I18nCaption2 first, then I18nCaption; other locales => I18nCaption only.
            var textExpr = I18nProvider.CurrentLocale == I18nLocale.en
                ? "COALESCE(NULLIF(I18nCaption2, ''), I18nCaption)"
                : "I18nCaption";
            // The ordering puts real translations before texts that only echo their code. Taking
            // First per code then prefers a translated caption, with ties broken by I18nForm.
            var sql = "SELECT Code=I18nCode, Text=" + textExpr
                   + "\nFROM dbo.sys_I18n WITH(NOLOCK)"
                   + "\nWHERE NULLIF(" + textExpr + ", '') IS NOT NULL"
                   + "\nORDER BY CASE WHEN " + textExpr + " = I18nCode THEN 1 ELSE 0 END, I18nForm";

            return Db.Query<I18nItem>(sql)
                .Where(item => item != null && !string.IsNullOrWhiteSpace(item.Code) && !string.IsNullOrWhiteSpace(item.Text))
                .GroupBy(item => item.Code, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key,
                              group => group.First().Text,
                              StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The result is never blank, because ColName was already checked for being non-blank by
        /// the caller.
        /// </summary>
        private static string GetI18nFallbackText(ColView column, IDictionary<string, string> reusable)
        {
            // 1. Prefer any translation already saved in sys_I18n for the same token/code.
            if (reusable.TryGetValue(column.ColName, out var reused) && !string.IsNullOrWhiteSpace(reused))
            {
                return reused;
            }

            // 2. Fall back to the runtime grid title if it already carries readable text.
            if (!string.IsNullOrWhiteSpace(column.Title))
            {
                return column.Title;
            }

            // 3. Final fallback keeps the row populated so sys_I18n is not empty by default.
            return column.ColName;
        }

        /// <summary>
        /// A grid header is a sys_ModuleGrid row with GridID 0 whose ColName holds the grid name.
        /// The table is read again after the insert so the ID assigned by the database is present.
        /// </summary>
        private static DataTable SaveGridName(string gridName)
        {
            var sql = @"select* from sys_ModuleGrid WITH(NOLOCK) where ColName = @Grid";
            var gridNameTable = Db.QueryReturnTable(sql, "@Grid", SqlDbType.NVarChar, gridName);

            if (gridNameTable.Rows.Count == 0)
            {
                var dr = gridNameTable.NewRow();
                dr["GridID"] = 0;
                dr["ColName"] = gridName;
                gridNameTable.Rows.Add(dr);
                Db.QueryUpdateTable("select * from sys_ModuleGrid", gridNameTable);
                gridNameTable = Db.QueryReturnTable(sql, "@Grid", SqlDbType.NVarChar, gridName);
            }

            return gridNameTable;
        }

        /// <summary>
        /// Cập nhât cột trong sys_ModuleGrid
        /// </summary>
        /// <param name="cvis"></param>
        /// <returns></returns>
        public static bool UpdateColumn(string gridName, params ColView[] cvis)
        {
            if (string.IsNullOrWhiteSpace(gridName))
            {
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            }
            if (cvis == null)
            {
                throw new ArgumentNullException(nameof(cvis));
            }

            var allColumns = new HashSet<string>(
                cvis.Where(col => col != null && !string.IsNullOrWhiteSpace(col.ColName)).Select(col => col.ColName),
                StringComparer.OrdinalIgnoreCase);
            // When there are no usable column names, nothing is done and the method still reports
            // success.
            if (allColumns.Count == 0)
            {
                return true;
            }

            var sql = @"SELECT Grid=gv.ColName,g.*
FROM dbo.sys_ModuleGrid g  WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid gv WITH(NOLOCK) ON g.GridID=gv.ID
WHERE gv.ColName = @Grid";

            // Fetch the current grid layout once and update its existing child rows.
            var dt = Db.QueryReturnTable(sql, "@Grid", SqlDbType.NVarChar, gridName);

            foreach (var col in cvis.Where(col => col != null && allColumns.Contains(col.ColName)))
            {
                var row = dt.AsEnumerable().FirstOrDefault(r => string.Equals(r.Field<string>("ColName"), col.ColName, StringComparison.OrdinalIgnoreCase));
                // Only existing rows are updated here; unknown columns are skipped and never
                // inserted.
                if (row == null) continue;// không nên bao giờ xẩy ra, mà chỉ để an toàn

                row["ColSize"] = col.ColSize;
                row["DisplayIndex"] = col.DisplayIndex;
                row["Mask"] = col.Mask;
                row["Expression"] = col.Expression;
                row["CellColor"] = col.CellColor;// màu nhập liệu
            }
            Db.QueryUpdateTable("select * from sys_ModuleGrid", dt);

            foreach (var col in cvis.Where(col => col != null && allColumns.Contains(col.ColName)))
            {
                // The group ACL is overwritten with the full Mask for every group that has a row
                // for this column, so per-group restrictions on it are lost. Groups without an ACL
                // row are unaffected and follow the Mask.
                var sql2 = $@"UPDATE dbo.sys_GroupAcl
SET Allowed = {col.Mask}
 FROM dbo.sys_ModuleGrid g
	INNER JOIN dbo.sys_GroupAcl ga
	ON g.ID=ga.TargetID AND ga.TargetType=4
	INNER JOIN dbo.sys_ModuleGrid gv ON g.GridID=gv.ID
WHERE gv.ColName=@Grid AND g.ColName=@ColName";

                Db.ExecNonQuery(sql2
                    , "@Grid", SqlDbType.NVarChar, gridName
                    , "@ColName", SqlDbType.NVarChar, col.ColName
                );
            }

            return true;
        }

        /// <summary>
        /// Xóa cột trong sys_ModuleGrid
        /// </summary>
        /// <param name="gridName"></param>
        /// <param name="colName"></param>
        public static bool RemoveGridViewColumn(string gridName, string colName)
        {
            // ACL rows go first because their join relies on the column rows; once the columns are
            // deleted, the ACL rows could no longer be found. The transaction makes both deletes
            // succeed or neither.
            using (var db = Db.Executor())
            {
                try
                {
                    // Start transaction
                    db.BeginTransaction();
                    // xóa đi
                    var sql2 = @"Delete sys_GroupAcl
FROM dbo.sys_ModuleGrid g
	INNER JOIN dbo.sys_GroupAcl ga
	ON g.ID=ga.TargetID AND ga.TargetType=4
	INNER JOIN dbo.sys_ModuleGrid gv ON g.GridID=gv.ID
WHERE gv.ColName=@Grid AND g.ColName=@ColName";

                    db.ExecNonQuery(sql2
                        , "@Grid", SqlDbType.NVarChar, gridName
                        , "@ColName", SqlDbType.NVarChar, colName
                    );

                   var sql = @"delete dbo.sys_ModuleGrid
where ColName=@ColName and GridID in (select ID from sys_ModuleGrid where ColName=@Grid)";

                    db.ExecNonQuery(sql
                        , "@Grid", SqlDbType.NVarChar, gridName
                        , "@ColName", SqlDbType.NVarChar, colName
                    );

                    db.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    log.Error("RemoveGridViewColumn {0}", ex.Message, ex);
                    db.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// Thêm 1 cột mới cho table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="gridName">Tên Grid muốn hiển thị</param>
        /// <param name="cvi"></param>
        /// <param name="datatype">Ví dụ: nvarchar(50)</param>
        public static bool AddDbColumn(string tableName, string gridName, ColView cvi, string datatype)
        {
            // Names are bracket-quoted because identifiers cannot be parameters. The datatype is
            // inserted as given, for example "nvarchar(50)". IF NOT EXISTS makes repeated calls
            // harmless.
            var sql = @"IF NOT EXISTS ( SELECT TOP(1) COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = @ColName AND TABLE_NAME = @Table)"
                + "\r\nBEGIN\r\nALTER TABLE " + QuoteIdentifier(tableName) + " add " + QuoteIdentifier(cvi.ColName) + " " + datatype + " NULL"
                + "\r\nEND";

            Db.ExecNonQuery(sql,
                "@ColName", SqlDbType.NVarChar, cvi.ColName,
                "@Table", SqlDbType.NVarChar, tableName
            );

            // This only updates grid settings for a column that is already registered; if the grid
            // has no such column yet, nothing is written.
            UpdateColumn(gridName, cvi);

            return true;
        }

        private static string QuoteIdentifier(string name)
        {
            // A null name becomes "[]"; each "]" is doubled, so "a]b" becomes "[a]]b]".
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }
        #endregion
    }

    /// <summary>
    /// Dây xích kết nối cột giúp thiết lập được nhiều thuộc tính hơn
    /// </summary>
    /// <example>
    /// demo:
    /// Grid.SetupCol("OrderId").Caption("Id").AllowEdit(false);
    /// if (Grid.SetupCol("SoThamChieu").IsVisible)...
    /// Grid.SetupCol("SanLuong").Editor(AddonHandler.NumBox).Format("#,##0")
    /// .DataType(typeof(int32)).Display(Ck.Item14).EditMask("#,##0")
    /// Grid.SetupCol("T1,T2,T3,T4,T5,T6,T7,T8,T9,T10,T11,T12,SanLuong,SanLuongNhap").Width(60)
    //    .EditMask(sEditMask).Format(sFormat).AllowEdit(true);
    // ---> 1 tham số duy nhất hoặc tất cả hoặc ít nhất là v. trí cuối cùng (VD: SanLuong).
    /// => Risk: Nếu có 2 cột cùng tên nhau thì sai nhé (VD: có 2 cột tên MaSP)
    /// </example>
    public class ColumnChain
    {
        /// <summary>
        /// Col may be null when the column was not found. Every setter then does nothing, and every
        /// getter returns false or an empty string, so a chain never throws.
        /// </summary>
        public Column Col { get; private set; }

        public ColumnChain(Column col)
        {
            Col = col;
        }

        public ColumnChain Move(int indexNew)
        {
            if (Col != null) Col.Move(indexNew);
            return this;
        }

        /// <summary>
        /// Đặt tiêu đề cột
        /// </summary>
        /// <param name="caption"></param>
        /// <returns></returns>
        public ColumnChain Caption(string caption)
        {
            if (Col != null) Col.Caption = caption;
            return this;
        }

        /// <summary>
        /// Ẩn/hiện cột
        /// </summary>
        /// <param name="visible"></param>
        /// <returns></returns>
        public ColumnChain Display(bool visible)
        {
            if (Col != null) Col.Visible = visible;
            return this;
        }

        /// <summary>
        /// Set độ rộng cột
        /// </summary>
        /// <param name="width"></param>
        /// <returns></returns>
        public ColumnChain Width(int width)
        {
            if (Col != null) Col.Width = width;
            return this;
        }

        /// <summary>
        /// Lấy format cột
        /// </summary>
        /// <returns></returns>
        public string Format()
        {
            if (Col != null)
            {
                return Col.Format;
            }

            return "";
        }

        /// <summary>
        /// Đặt format cột
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public ColumnChain Format(string format)
        {
            if (Col != null) Col.Format = format;
            return this;
        }

        /// <summary>
        /// Đặt kiểu dữ liệu
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ColumnChain DataType(Type type)
        {
            if (Col != null) Col.DataType = type;
            return this;
        }

        /// <summary>
        /// Đặt mặt nạ nhập liệu
        /// </summary>
        /// <param name="editMask"></param>
        /// <returns></returns>
        public ColumnChain EditMask(string editMask)
        {
            if (Col != null) Col.EditMask = editMask;
            return this;
        }

        /// <summary>
        /// Cho phép sửa nội dung
        /// </summary>
        /// <param name="allowEdit"></param>
        /// <returns></returns>
        public ColumnChain AllowEdit(bool allowEdit)
        {
            if (Col != null) Col.AllowEditing = allowEdit;
            return this;
        }

        /// <summary>
        /// Col có được hiển thị hay không (Ẩn/hiện cột)
        /// </summary>
        public bool IsVisible
        {
            get
            {
                if (Col != null) return Col.Visible;
                return false;
            }
        }

        /// <summary>
        /// Col có tồn tại hay không
        /// </summary>
        public bool IsExists
        {
            get { return Col != null; }
        }

        /// <summary>
        /// Có được phép sửa cột này hay không
        /// </summary>
        public bool IsAllowEdit
        {
            get
            {
                if (Col != null) return Col.AllowEditing;
                return false;
            }
        }

        /// <summary>
        /// Đặt editor cho cột
        /// </summary>
        /// <param name="editor"></param>
        /// <returns></returns>
        public ColumnChain Editor(System.Windows.Forms.Control editor)
        {
            if (Col != null) Col.Editor = editor;
            return this;
        }
    }
}
