/*
 * Reads and writes grid column layouts kept in sys_ModuleGrid, where a grid row and its column
 * rows live in the same table and each column row points to its grid row through GridID. Reads
 * join the grid row to its columns, turn the Mask bits (1 visible, 2 editable, 4 not null) into
 * flags, and fill each Title from I18nProvider texts, then I18n.Get, then the column name. Writes
 * either run single-column UPDATEs matched by grid name and column name, or load rows into a
 * DataTable, edit them and push the table back with Db.QueryUpdateTable. Per-group limits live in
 * sys_GroupAcl rows with TargetType 4. The static LayoutOverride is shared state that makes both
 * list lookups skip the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using PrineVo;
using Newtonsoft.Json;
using NLog;

namespace PrineVo
{
    public static class GridDefDb
    {

        /// <summary>
        /// Class-wide NLog logger, written to only from the catch blocks below.
        /// </summary>
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Optional hook that replaces the <c>sys_ModuleGrid</c> lookup done by
        /// <see cref="DoGetDtFormatInDb"/> and <see cref="GetComboGrid"/>.
        /// When set, these return the list the delegate produces for the given
        /// grid name, and never touch the database.
        /// </summary>
        public static Func<string, List<ColView>> LayoutOverride { get; set; }

        /// <summary>
        /// Returns the grid's columns as filtered for CurrentUser.GroupID. Each flag is true only
        /// when its bit is set both in the column's Mask and in the group's Allowed value. With no
        /// sys_GroupAcl row, Allowed falls back to Mask, so the column's own bits decide. Example:
        /// Mask 7 and Allowed 5 give Visible true, AllowEdit false and NotNull true. Rows whose
        /// effective Allowed value has bit 1 come first, then the rest, each part ordered by
        /// DisplayIndex.
        /// </summary>
        public static List<ColView> DoGetDtFormatInDb(string gridName)
        {
            // A null result from the delegate becomes an empty list, so callers can iterate
            // without a null check.
            if (LayoutOverride != null)
                return LayoutOverride(gridName) ?? new List<ColView>();

            var sql = @"SELECT c.DisplayIndex,c.ColName,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 and isnull(ga.Allowed,c.Mask) & 1=1 THEN 1 else 0 end)
    ,AllowEdit=convert(bit, CASE WHEN c.Mask & 2=2 and isnull(ga.Allowed,c.Mask) & 2=2 THEN 1 else 0 end)
    ,NotNull=convert(bit, CASE WHEN c.Mask & 4=4 and isnull(ga.Allowed,c.Mask) & 4=4 THEN 1 else 0 end)
    ,c.GroupLevel,SubTotalValue=c.SubTotal,c.SubTotalCaption,c.Expression,TriggerCols=c.ExpressionRunOnCols,c.Setting,c.CellColor
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
	LEFT JOIN dbo.sys_GroupAcl ga WITH(NOLOCK) ON c.ID=ga.TargetID AND ga.TargetType=4 AND ga.GroupID=@GroupID 
WHERE g.ColName=@Grid 
order by convert(bit, CASE WHEN isnull(ga.Allowed,c.Mask) & 1=1 THEN 1 else 0 end) desc,c.DisplayIndex";
            // A null or empty grid name is sent as the literal "NA", so the query always gets a
            // value and returns whatever rows a grid of that name has.
            var items = Db.Query<ColView>(sql, "@GroupID", SqlDbType.NVarChar, CurrentUser.GroupID, "@Grid", SqlDbType.NVarChar, string.IsNullOrEmpty(gridName) ? "NA" : gridName);
            var texts = I18nProvider.GetTexts(gridName);
            foreach (var item in items)
            {
                string title;
                // When the key is absent, TryGetValue leaves title null, and the next line treats
                // that the same as an empty caption.
                texts.TryGetValue(item.ColName, out title);
                item.Title = string.IsNullOrEmpty(title) ? I18n.Get(item.ColName, item.ColName) : title;
            }
            return items;
        }
        /// <summary>
        /// A lighter lookup that ignores group ACLs and returns only columns whose Mask has bit 1,
        /// with Visible as the only flag mapped. Any exception is logged as a warning and yields an
        /// empty list instead of propagating. Unlike DoGetDtFormatInDb, the grid name is passed as
        /// given, without the "NA" substitution.
        /// </summary>
        public static List<ColView> GetComboGrid(string gridName)
        {
            if (LayoutOverride != null)
                return LayoutOverride(gridName) ?? new List<ColView>();

            try
            {
                // Title is selected as ColName only as a placeholder; the loop below always
                // overwrites it.
                var sql = @"SELECT c.DisplayIndex,c.ColName, Title=c.ColName,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID
WHERE g.ColName=@Grid AND convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)=1
order by c.DisplayIndex";
                var items = Db.Query<ColView>(sql, "@Grid", SqlDbType.NVarChar, gridName);
                var texts = I18nProvider.GetTexts(gridName);
                foreach (var item in items)
                {
                    string title;
                    texts.TryGetValue(item.ColName, out title);
                    item.Title = string.IsNullOrEmpty(title) ? I18n.Get(item.ColName, item.ColName) : title;
                }
                return items;
            }
            catch (Exception ex)
            {
                log.Warn("GridDefDb.GetComboGrid failed for [{0}]: {1}", gridName, ex.Message);
                return new List<ColView>();
            }
        }
        
        /// <summary>
        /// Returns every column of the grid, hidden ones included, as a DataTable with Visible
        /// taken from Mask bit 1 alone. Titles are filled in place, and exceptions propagate to the
        /// caller.
        /// </summary>
        public static DataTable GetSettingComboGrid(string gridName)
        {
    
            var sql=@"SELECT c.DisplayIndex,c.ColName,Title=c.ColName,c.ColSize,c.Format
    ,Visible=convert(bit, CASE WHEN c.Mask & 1=1 THEN 1 else 0 end)
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID=c.GridID 
WHERE g.ColName=@Grid
order by c.DisplayIndex";
            var table= Db.FetchTable(sql, "@Grid", SqlDbType.NVarChar, gridName);
            var texts = I18nProvider.GetTexts(gridName);
            foreach (System.Data.DataRow dr in table.Rows)
            {
                var colName = TalriRo.CoreCols.GetString("ColName", dr);
                string title;
                texts.TryGetValue(colName, out title);
                dr["Title"] = string.IsNullOrEmpty(title) ? I18n.Get(colName, colName) : title;
            }
            // AcceptChanges resets each row to Unchanged, so the title edits are not reported as
            // pending modifications if the table is later written through an adapter.
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Returns true only when colName equals one of the three listed names, ignoring case, and
        /// the grid name does not contain "BK". Example: ("Orders", "mahang") gives true, while
        /// ("OrdersBK", "MaHang") gives false. Contains is case-sensitive, so "bk" does not count,
        /// and an empty colName always gives false.
        /// </summary>
        public static  bool IsNotAllowHideCol(string grid, string colName) {
            if (string.IsNullOrEmpty(colName)) return false;
            if (!string.IsNullOrEmpty(grid) && grid.Contains("BK")) return false;
            var lstColName = new List<string> { "MaBienThe", "MaHang", "ID2" };
            return lstColName.Where(c => c.ToLower() == colName.ToLower()).Any();
        }
        /// <summary>
        /// Sets or clears only bit 1 of Mask and keeps the other bits. Returns the rows affected,
        /// or 0 without touching the database when either name is empty. Example: Mask 6 with
        /// visible true becomes (6 &amp; ~1) | 1 = 7, and Mask 7 with visible false becomes 6. A
        /// NULL Mask is treated as 0.
        /// </summary>
        public static int  VisibleCol(string gridName, string colName, bool visible = false)
        {
            if (string.IsNullOrEmpty(gridName) || string.IsNullOrEmpty(colName)) return 0;
          
             var sql=@"UPDATE sys_ModuleGrid
                        SET Mask = (ISNULL(Mask, 0) & ~1) | @Bit
                        WHERE ColName = @ColName AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";
            return  Db.ExecNonQuery(sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, colName, "@Bit", SqlDbType.Int, visible ? 1 : 0);
        }

        /// <summary>
        /// Replaces the whole Mask with the value ColView.GetMask builds from the three flags and
        /// returns the affected row count. Invalid input returns 0 without a query. The grid is
        /// matched by name with GridID 0, so only columns under such a grid row change. AddDbColumn
        /// calls this overload.
        /// </summary>
        public static int UpdateColumn(string gridName, ColView column)
        {
            if (string.IsNullOrEmpty(gridName) || column == null || string.IsNullOrEmpty(column.ColName))
                return 0;

            var mask = ColView.GetMask(column.Visible, column.AllowEdit, column.NotNull);
            var sql = @"UPDATE sys_ModuleGrid
                        SET Mask = @Mask
                        WHERE ColName = @ColName AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";
            return Db.ExecNonQuery(sql,
                "@Grid", SqlDbType.NVarChar, gridName,
                "@ColName", SqlDbType.NVarChar, column.ColName,
                "@Mask", SqlDbType.Int, mask);
        }
        /// <summary>
        /// Marks the column's SubTotal as 'Sum'. The arguments are not checked and the affected
        /// count is discarded.
        /// </summary>
        public static void SetSumCol(string gridName,string colName)
        {
            var sql=@"UPDATE sys_ModuleGrid
                        SET SubTotal = 'Sum'
                        WHERE ColName = @ColName AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";
            Db.ExecNonQuery(sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, colName);
        }

        /// <summary>
        /// Writes size, format and mask for one column. It then saves the caption under the single
        /// key gridName + "." + ColName, so grid "Orders" and column "Qty" give "Orders.Qty".
        /// SaveGridView instead passes the grid name with a dictionary of titles.
        /// </summary>
        public static void UpdateCol(string gridName, ColView col)
        {
            var mask= ColView.GetMask(col.Visible,col.AllowEdit,col.NotNull);
            var sql=$@"UPDATE sys_ModuleGrid SET ColSize = @ColSize, Format=@Format,Mask={mask}
WHERE ColName = @ColName
AND GridID IN (SELECT id FROM sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";
            Db.ExecNonQuery( sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, col.ColName, "@Format", SqlDbType.NVarChar, col.Format, "@ColSize", SqlDbType.Int, col.ColSize);
            string textKey = gridName + "." + col.ColName;
            I18nProvider.Save(textKey, col.Title);
        }

        /// <summary>
        /// Returns the affected row count, which is 0 when the grid or the column is not found.
        /// </summary>
        public static int UpdateColSize(string gridName, string colName, int colSize)
        {
            var sql=@"UPDATE dbo.sys_ModuleGrid
SET ColSize = @ColSize
WHERE ColName = @ColName
AND GridID IN (SELECT ID FROM dbo.sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";

            return Db.ExecNonQuery(sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, colName, "@ColSize", SqlDbType.Int, colSize);
        }
        /// <summary>
        /// Same matching as UpdateColSize; returns the affected row count.
        /// </summary>
        public static int UpdateDisplayIndex(string gridName, string colName, int displayIndex)
        {
            var sql=@"UPDATE dbo.sys_ModuleGrid
SET DisplayIndex = @DisplayIndex
WHERE ColName = @ColName
AND GridID IN (SELECT ID FROM dbo.sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)";
            return Db.ExecNonQuery(sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, colName, "@DisplayIndex", SqlDbType.Int, displayIndex);
        }

        /// <summary>
        /// Keys are column names and values are the new indexes. Each pair runs its own UPDATE
        /// through the executor that Db.ExecTran hands to the callback. Null, empty or blank input
        /// returns without any database call.
        /// </summary>
        public static void UpdateDisplayIndexes(string gridName, IDictionary<string, int> displayIndexes)
        {
            if (string.IsNullOrEmpty(gridName) || displayIndexes == null || displayIndexes.Count == 0)
                return;

            Db.ExecTran(db =>
            {
                foreach (var pair in displayIndexes)
                {
                    db.ExecNonQuery(@"UPDATE dbo.sys_ModuleGrid
SET DisplayIndex = @DisplayIndex
WHERE ColName = @ColName
AND GridID IN (SELECT ID FROM dbo.sys_ModuleGrid WHERE ColName = @Grid AND GridID = 0)",
                        "@Grid", SqlDbType.NVarChar, gridName,
                        "@ColName", SqlDbType.NVarChar, pair.Key,
                        "@DisplayIndex", SqlDbType.Int, pair.Value);
                }
            }, null, null);
        }

        /// <summary>
        /// Converts each row that DataUtil.CanAccess accepts into a ColView, skipping the rest, and
        /// saves them through SaveGridView with removeInvisible false. It then reports success
        /// through Views.Msg.SaveOk and returns the saved list.
        /// </summary>
        public static IEnumerable<ColView> SaveGrid(string grid, DataTable table)
        {
            List<ColView> cols = new List<ColView>();
            foreach (DataRow dr in table.Rows)
            {
                if (!DataUtil.CanAccess(dr))
                    continue;
                cols.Add( ColView.FromRow(dr));
            }
            var result= SaveGridView(grid, cols);
            Views.Msg.SaveOk(null);
            return result;
        }

        /// <summary>
        /// Persist a list of ColView rows to the database (sys_ModuleGrid / sys_I18n).
        /// </summary>
        public static IEnumerable<ColView> SaveGridView(string gridName, IEnumerable<ColView> cvis, bool removeInvisible = false)
        {
            if (string.IsNullOrWhiteSpace(gridName))
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            if (cvis == null)
                throw new ArgumentNullException(nameof(cvis));

            // Materialized once because the list is enumerated twice, in the update loop and in
            // the removeInvisible pass.
            var lstCV = cvis.ToList();
            // Makes sure the grid row exists and takes its ID for new column rows. Rows[0] relies
            // on SaveGridName returning at least one row.
            DataTable dtGridName = SaveGridName(gridName);
            var gridNameId = dtGridName.Rows[0]["ID"];
            // Loads every field of every stored column of the grid, so they can be edited in
            // memory and written back in one update call.
            var query = @"SELECT g.*
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid gv WITH(NOLOCK) ON g.GridID=gv.ID
where gv.ColName=@Grid";
            var tbl = Db.QueryReturnTable(query, "@Grid", SqlDbType.NVarChar, gridName);
            var titles = new Dictionary<string, string>();
            foreach (var col in lstCV)
            {
                try
                {
                    // Matching ignores case, so "qty" updates a stored "Qty" row instead of adding
                    // a duplicate, and the stored name keeps its casing.
                    var row = tbl.AsEnumerable().FirstOrDefault(r => string.Equals(r.Field<string>("ColName"), col.ColName, StringComparison.OrdinalIgnoreCase));
                    if (row == null)
                    {
                        // A column with no stored row gets a new row tied to the grid row; the
                        // fields below fill in the rest.
                        row = tbl.NewRow();
                        tbl.Rows.Add(row);
                        row["ColName"] = col.ColName;
                        row["GridID"] = gridNameId;
                    }

                    row["DisplayIndex"] = col.DisplayIndex;
                    row["ColSize"] = col.ColSize;
                    row["CellColor"] = col.CellColor;
                    row["Format"] = col.Format;
                    row["Mask"] = col.Mask;
                    row["GroupLevel"] = col.GroupLevel;
                    // AggregateEnum.None is stored as an empty string, and any other value as its
                    // enum name, such as "Sum".
                    row["SubTotal"] = col.SubTotal == C1.Win.C1FlexGrid.AggregateEnum.None ? "" : col.SubTotal.ToString();
                    row["SubTotalCaption"] = col.SubTotalCaption;
                    row["Expression"] = col.Expression;
                    // The trigger columns are stored comma-joined, so ["A", "B"] becomes "A,B".
                    row["ExpressionRunOnCols"] = string.Join(",", col.ExpressionOnCols);
                    row["Setting"] = col.Setting;

                    // Only a Title that differs from the column name, ignoring case and
                    // surrounding spaces, is saved as a caption.
                    if (IsRealCaption(col.ColName, col.Title))
                        titles[col.ColName] = col.Title;
                }
                catch (Exception ex)
                {
                    // A failure on one column is logged and the loop continues, so the other
                    // columns are still saved.
                    log.Error("SaveGrid {0}", ex.Message, ex);
                }
            }

            if (removeInvisible)
            {
                // Deletes the stored rows of columns marked not visible. Rows already deleted are
                // skipped, because reading Field from a deleted row throws; this also matters when
                // the list names a column twice. Deleting a row added earlier in this call removes
                // it from the table entirely, so it is never inserted.
                foreach (var col in lstCV.Where(c => !c.Visible))
                {
                    var row = tbl.AsEnumerable().FirstOrDefault(dr => dr.RowState != DataRowState.Deleted && string.Equals(dr.Field<string>("ColName"), col.ColName, StringComparison.OrdinalIgnoreCase));
                    if (row != null)
                        row.Delete();
                }
            }

            // Pushes all inserts, updates and deletes back in one call. The captions are saved
            // only after that, and the full input list is returned whether or not a column failed.
            Db.QueryUpdateTable("select * from sys_ModuleGrid", tbl);
            I18nProvider.Save(gridName, titles);
            return lstCV;
        }

        /// <summary>
        /// Auto-populate missing Title/I18n entries for all columns in a grid.
        /// For each column where the stored caption is missing or equal to ColName,
        /// finds an existing caption from sys_I18n with matching I18nCode,
        /// or falls back to the column's title or name.
        /// Returns the number of captions that were populated.
        /// </summary>
        public static int AutoPopulateI18n(string gridName)
        {
            // Loads the column names under the grid row that has GridID 0, in DisplayIndex order,
            // and hands them to the overload below. Only ColName is selected.
            if (string.IsNullOrWhiteSpace(gridName))
                throw new ArgumentException("Grid name is required.", nameof(gridName));

            var sql = @"SELECT c.ColName
FROM dbo.sys_ModuleGrid g WITH(NOLOCK)
INNER JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) ON g.ID = c.GridID
WHERE g.ColName = @Grid AND g.GridID = 0
ORDER BY c.DisplayIndex";
            var columns = Db.Query<ColView>(sql, "@Grid", SqlDbType.NVarChar, gridName);
            return AutoPopulateI18n(gridName, columns);
        }

        /// <summary>
        /// Auto-populate missing Title/I18n entries for the supplied columns using the caller's current view order.
        /// </summary>
        public static int AutoPopulateI18n(string gridName, IEnumerable<ColView> columns)
        {
            // Fills captions only for columns that have no real stored caption, and never
            // overwrites one. It returns how many captions were saved, so 0 means nothing was
            // written.
            if (string.IsNullOrWhiteSpace(gridName))
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            if (columns == null)
                throw new ArgumentNullException(nameof(columns));

            // Captions already stored for this grid; a column with a real caption here is skipped.
            var existingTexts = I18nProvider.GetRemoteTexts(gridName);
            // Code-to-caption map built from the whole sys_I18n table, so a caption written for
            // any form can be reused here.
            var reusableTexts = GetReusableI18nTexts();
            var titles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Null entries and blank names are dropped. Names that differ only in case collapse to
            // their first occurrence, so each column is handled once.
            var lookup = columns
                .Where(col => col != null && !string.IsNullOrWhiteSpace(col.ColName))
                .GroupBy(col => col.ColName, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First());

            foreach (var col in lookup)
            {
                string existing;
                existingTexts.TryGetValue(col.ColName, out existing);
                if (IsRealCaption(col.ColName, existing))
                    continue;

                // The fallback is saved only when it differs from the column name. Example: column
                // "Qty" with no stored caption, no reusable text and Title "Quantity" saves
                // "Quantity". With Title "Qty", nothing is saved.
                var fallback = GetI18nFallbackText(col, reusableTexts);
                if (IsRealCaption(col.ColName, fallback))
                    titles[col.ColName] = fallback;
            }

            // Save is skipped when there is nothing to write.
            if (titles.Count > 0)
                I18nProvider.Save(gridName, titles);

            return titles.Count;
        }

        /// <summary>
        /// Returns true when the text is non-blank and, once trimmed, differs from colName ignoring
        /// case. Example: ("Qty", " qty ") gives false and ("Qty", "Quantity") gives true.
        /// </summary>
        private static bool IsRealCaption(string colName, string text)
        {
            return !string.IsNullOrWhiteSpace(text)
                && !string.Equals(text.Trim(), colName, StringComparison.OrdinalIgnoreCase);
        }

        private static Dictionary<string, string> GetReusableI18nTexts()
        {
            // For English, the second caption is used when it is non-empty and I18nCaption
            // otherwise; every other locale uses I18nCaption. One of these two fixed expressions
            // is spliced three times into the SQL.
            var captionExpression = I18nProvider.CurrentLocale == I18nLocale.en
                ? "COALESCE(NULLIF(I18nCaption2, ''), I18nCaption)"
                : "I18nCaption";
            // The SQL already drops empty captions and captions equal to their code. Rows are
            // ordered by I18nForm, and only the first row per code, ignoring case, is kept in the
            // map.
            var sql = "SELECT Code=I18nCode, Text=" + captionExpression + @"
FROM dbo.sys_I18n WITH(NOLOCK)
WHERE NULLIF(" + captionExpression + @", '') IS NOT NULL AND " + captionExpression + @" <> I18nCode
ORDER BY I18nForm";

            var items = Db.Query<I18nItem>(sql);
            return items
                .Where(item => item != null && !string.IsNullOrWhiteSpace(item.Code) && !string.IsNullOrWhiteSpace(item.Text))
                .GroupBy(item => item.Code, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.First().Text, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tries three sources in order: a reusable caption for the column name, then the column's
        /// non-blank Title, then the column name itself.
        /// </summary>
        private static string GetI18nFallbackText(ColView column, IDictionary<string, string> reusable)
        {
            string reused;
            if (reusable.TryGetValue(column.ColName, out reused) && !string.IsNullOrWhiteSpace(reused))
                return reused;

            return string.IsNullOrWhiteSpace(column.Title) ? column.ColName : column.Title;
        }

        /// <summary>
        /// Returns every row whose ColName equals the grid name. When there is none, it inserts a
        /// grid row with GridID 0 and reads it back, so the caller gets the ID the database
        /// assigned.
        /// </summary>
        private static DataTable SaveGridName(string gridName)
        {
            var query = "select* from sys_ModuleGrid WITH(NOLOCK) where ColName = @Grid";
            var tbl = Db.QueryReturnTable(query, "@Grid", SqlDbType.NVarChar, gridName);
            if (tbl.Rows.Count <= 0)
            {
                var newrow = tbl.NewRow();
                newrow["GridID"] = 0;
                newrow["ColName"] = gridName;
                tbl.Rows.Add(newrow);
                Db.QueryUpdateTable("select * from sys_ModuleGrid", tbl);
                tbl = Db.QueryReturnTable(query, "@Grid", SqlDbType.NVarChar, gridName);
            }
            return tbl;
        }

        /// <summary>
        /// Updates size, display index, mask, expression and cell color only for listed columns
        /// that already exist. Unknown names are skipped and never inserted. It returns true when
        /// no exception occurs, including when no usable name is given, and exceptions propagate to
        /// the caller.
        /// </summary>
        public static bool UpdateColumn(string gridName, params ColView[] cvis)
        {
            if (string.IsNullOrWhiteSpace(gridName))
                throw new ArgumentException("Grid name is required.", nameof(gridName));
            if (cvis == null)
                throw new ArgumentNullException(nameof(cvis));
            // Distinct, non-blank names used as a filter. A name that appears twice still passes
            // for both entries, so the later entry's values end up in the row.
            var allColumns = new HashSet<string>(cvis.Where(col => col != null && !string.IsNullOrWhiteSpace(col.ColName)).Select(col => col.ColName), StringComparer.OrdinalIgnoreCase);
            if (allColumns.Count == 0)
                return true;
            var query = @"SELECT Grid=gv.ColName,g.*
FROM dbo.sys_ModuleGrid g  WITH(NOLOCK)
	INNER JOIN dbo.sys_ModuleGrid gv WITH(NOLOCK) ON g.GridID=gv.ID
WHERE gv.ColName = @Grid";
            var tbl = Db.QueryReturnTable(query, "@Grid", SqlDbType.NVarChar, gridName);

            foreach (var col in cvis.Where(col => col != null && allColumns.Contains(col.ColName)))
            {
                var row = tbl.AsEnumerable().FirstOrDefault(r => string.Equals(r.Field<string>("ColName"), col.ColName, StringComparison.OrdinalIgnoreCase));
                if (row == null)
                    continue;

                row["ColSize"] = col.ColSize;
                row["DisplayIndex"] = col.DisplayIndex;
                row["Mask"] = col.Mask;
                row["Expression"] = col.Expression;
                row["CellColor"] = col.CellColor;
            }

            // Writes the edited rows back in one call before the ACL updates run.
            Db.QueryUpdateTable("select * from sys_ModuleGrid", tbl);

            // Every sys_GroupAcl row for the column, in any group, gets Allowed set to the new
            // Mask. After that, the AND in DoGetDtFormatInDb matches the column's own bits for
            // those groups.
            foreach (var col in cvis.Where(col => col != null && allColumns.Contains(col.ColName)))
            {
                var sql = string.Format(@"UPDATE dbo.sys_GroupAcl
SET Allowed = {0}
 FROM dbo.sys_ModuleGrid g
	INNER JOIN dbo.sys_GroupAcl ga
	ON g.ID=ga.TargetID AND ga.TargetType=4
	INNER JOIN dbo.sys_ModuleGrid gv ON g.GridID=gv.ID
WHERE gv.ColName=@Grid AND g.ColName=@ColName", col.Mask);
                Db.ExecNonQuery(sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, col.ColName);
            }

            return true;
        }

        /// <summary>
        /// Deletes the column's ACL rows and then its grid row in one transaction on one executor.
        /// Any failure is logged, rolled back and reported as false. The ACL rows go first because
        /// the delete finds them by joining TargetID to the column row, and that join would find
        /// nothing once the column row is gone.
        /// </summary>
        public static bool RemoveGridViewColumn(string gridName, string colName)
        {
            using (var db = Db.Executor())
            {

                try
                {
                    db.BeginTransaction();
                    var sql = @"Delete sys_GroupAcl
FROM dbo.sys_ModuleGrid g
	INNER JOIN dbo.sys_GroupAcl ga
	ON g.ID=ga.TargetID AND ga.TargetType=4
	INNER JOIN dbo.sys_ModuleGrid gv ON g.GridID=gv.ID
WHERE gv.ColName=@Grid AND g.ColName=@ColName";
                    db.ExecNonQuery(sql, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, colName);

                    // The grid row is matched by name here without a GridID filter, unlike the
                    // update methods.
                    var sqlGrid = @"delete dbo.sys_ModuleGrid
where ColName=@ColName and GridID in (select ID from sys_ModuleGrid where ColName=@Grid)";
                    db.ExecNonQuery(sqlGrid, "@Grid", SqlDbType.NVarChar, gridName, "@ColName", SqlDbType.NVarChar, colName);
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
        /// Adds a nullable column of the given type to the table, unless INFORMATION_SCHEMA already
        /// lists a column of that name in a table of that name. It then updates the grid column's
        /// mask. It always returns true, and exceptions propagate.
        /// </summary>
        public static bool AddDbColumn(string tableName,string gridName,ColView cvi,string datatype)
        {
            var sql= @"IF NOT EXISTS ( SELECT TOP(1) COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = @ColName AND TABLE_NAME = @TableName)
BEGIN
ALTER TABLE " + QuoteName(tableName) + @" add " + QuoteName(cvi.ColName) + " "+datatype+ " NULL"+ @"
END";
            Db.ExecNonQuery(sql, "@ColName", SqlDbType.NVarChar, cvi.ColName, "@TableName", SqlDbType.NVarChar, tableName);
            // With a single ColView argument this binds to the int-returning UpdateColumn
            // overload, and its result is ignored.
            GridDefDb.UpdateColumn(gridName, cvi);
            return true;
        }

        private static string QuoteName(string name)
        {
            // Wraps a name in brackets and doubles any ']', so "a]b" becomes "[a]]b]" and null
            // becomes "[]".
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Persists the colName-to-source-column binding for many columns.
        /// The mapping is a collection of key/value pairs where the key is the grid
        /// column name and the value is the source column name. An empty or null
        /// value removes the binding for that column.
        ///
        /// Existing sys_ModuleGrid rows whose Setting / bind_src need to change get
        /// one UPDATE statement each; all statements run in one transaction.
        /// The lookup is bulk-fetched via one IN-list SELECT.
        /// </summary>
        public static bool BatchUpdateBindSource(string gridName, IDictionary<string, string> colBindMap, IDictionary<string, string> colTitles = null)
        {
            // A blank grid name or a null map gives false, and an empty map gives true, with no
            // database work in either case.
            if (string.IsNullOrWhiteSpace(gridName) || colBindMap == null)
                return false;
            if (colBindMap.Count == 0)
                return true;

            try
            {
                // Build a case-insensitive lookup snapshot of the requested bindings.
                var requested = new Dictionary<string, string>(colBindMap, StringComparer.OrdinalIgnoreCase);
                // A blank key aborts the whole batch before any query runs.
                if (requested.Keys.Any(k => string.IsNullOrWhiteSpace(k)))
                    return false;

                var requestedKeys = requested.Keys.ToList();

                // 1. Single lookup of the grid row and the requested column rows.
                var paramNames = new List<string>();
                var queryParams = new List<object>{ "@GridName", SqlDbType.NVarChar, gridName.Trim() };
                // One parameter per requested name. For keys ["Qty", "Price"] this builds IN
                // (@C_0,@C_1). Parameters are passed as flat triples of name, type and value.
                for (int i = 0; i < requestedKeys.Count; i++)
                {
                    var p = $"@C_{i}";
                    paramNames.Add(p);
                    queryParams.Add(p);
                    queryParams.Add(SqlDbType.NVarChar);
                    queryParams.Add(requestedKeys[i]);
                }
                // The LEFT JOIN still returns the grid row, with a NULL ColID, when no requested
                // column exists. Zero rows therefore means the grid itself was not found.
                var sqlLookup = @"
SELECT gv.ID AS GridID, c.ID AS ColID, c.ColName, c.Setting
FROM dbo.sys_ModuleGrid gv WITH(NOLOCK)
LEFT JOIN dbo.sys_ModuleGrid c WITH(NOLOCK) 
    ON c.GridID = gv.ID AND c.ColName IN (" + string.Join(",", paramNames) + @")
WHERE gv.ColName = @GridName AND gv.GridID = 0";

                var dt = Db.FetchTable(sqlLookup, queryParams.ToArray());

                if (dt == null || dt.Rows.Count == 0)
                    return false;

                // Every row carries the same grid ID, so the first row supplies the GridID for
                // inserts.
                int topID = Convert.ToInt32(dt.Rows[0]["GridID"]);

                // 2. Prepare UPDATE for existing columns + INSERT for new columns.
                var updSql = new StringBuilder();
                var updParams = new List<object>();
                int opIndex = 0;
                var existingCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                // Phase A: existing columns
                foreach (DataRow row in dt.Rows)
                {
                    var colIDObj = row["ColID"];
                    var colName = TalriRo.CoreCols.GetString("ColName", row);
                    // Skips the placeholder row produced by the LEFT JOIN and rows without a name.
                    if (colIDObj == DBNull.Value || String.IsNullOrEmpty(colName))
                        continue;

                    int colID = Convert.ToInt32(colIDObj);
                    existingCols.Add(colName);

                    var setting = TalriRo.CoreCols.GetString("Setting", row);
                    Dictionary<string, string> settingMap;
                    try
                    {
                        // Blank or JSON-null Setting starts as an empty map, and any other keys in
                        // the map are kept.
                        settingMap = string.IsNullOrWhiteSpace(setting)
                            ? new Dictionary<string, string>()
                            : JsonConvert.DeserializeObject<Dictionary<string, string>>(setting)
                                ?? new Dictionary<string, string>();
                    }
                    catch (JsonException ex)
                    {
                        // Unreadable JSON on any column stops the batch and returns false before
                        // anything is written.
                        log.Error("Invalid Setting JSON for grid {0}, column {1}: {2}", gridName, colName, ex.Message);
                        return false;
                    }

                    string desiredBind;
                    requested.TryGetValue(colName, out desiredBind);

                    // A null or empty binding removes bind_src and leaves the other settings in
                    // place.
                    if (!string.IsNullOrEmpty(desiredBind))
                    {
                        settingMap["bind_src"] = desiredBind;
                    }
                    else
                    {
                        settingMap.Remove("bind_src");
                    }

                    // An empty map is stored as "" rather than "{}". For example, {"bind_src":"A"}
                    // with its binding removed becomes "".
                    var newSetting = settingMap.Count > 0 ? JsonConvert.SerializeObject(settingMap) : "";

                    // Only changed settings are written. The comparison is ordinal on the text, so
                    // identical content with different formatting is still rewritten.
                    if (!string.Equals(setting, newSetting, StringComparison.Ordinal))
                    {
                        // opIndex is shared with the insert phase, so every parameter name in the
                        // combined batch is unique.
                        var pId = $"@UID_{opIndex}";
                        var pSet = $"@USet_{opIndex}";
                        opIndex++;

                        updSql.AppendLine($"UPDATE dbo.sys_ModuleGrid SET Setting = {pSet} WHERE ID = {pId};");
                        updParams.Add(pId); updParams.Add(SqlDbType.Int); updParams.Add(colID);
                        updParams.Add(pSet); updParams.Add(SqlDbType.NVarChar); updParams.Add(newSetting);
                    }
                }

                // Phase B: one INSERT per new column that has a binding.
                foreach (var kv in requested)
                {
                    var colName = kv.Key;
                    // Columns handled in phase A are skipped. A removal request for a column that
                    // does not exist produces nothing.
                    if (existingCols.Contains(colName)) continue;
                    var bind = kv.Value;
                    if (string.IsNullOrEmpty(bind)) continue;

                    var cmap = new Dictionary<string, string>();
                    if (!string.IsNullOrEmpty(bind)) cmap["bind_src"] = bind;
                    var newSetting = cmap.Count > 0 ? JsonConvert.SerializeObject(cmap) : "";

                    var pGridId = $"@IG_{opIndex}";
                    var pCol = $"@IC_{opIndex}";
                    var pSet = $"@ISet_{opIndex}";
                    opIndex++;

                    // New columns start with size 100, display index 10 and mask 1, meaning
                    // visible only.
                    updSql.AppendLine($"INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Setting, ColSize, DisplayIndex, Mask) VALUES ({pGridId}, {pCol}, {pSet}, 100, 10, 1);");
                    updParams.Add(pGridId); updParams.Add(SqlDbType.Int); updParams.Add(topID);
                    updParams.Add(pCol); updParams.Add(SqlDbType.NVarChar); updParams.Add(colName);
                    updParams.Add(pSet); updParams.Add(SqlDbType.NVarChar); updParams.Add(newSetting);
                }

                // 3. Apply changes in one transaction, then save translations.
                if (updSql.Length > 0)
                {
                    // All statements go to the database as one command inside one transaction. A
                    // failure rolls back, logs and rethrows to the outer catch, which logs again
                    // and returns false.
                    using (var db = Db.Executor())
                    {
                        try
                        {
                            db.BeginTransaction();
                            db.ExecNonQuery(updSql.ToString(), updParams.ToArray());
                            db.Commit();
                        }
                        catch (Exception ex)
                        {
                            db.Rollback();
                            log.Error("BatchUpdateBindSource DB error: {0}", ex.Message, ex);
                            throw;
                        }
                    }
                }

                // Titles are saved after the commit, even when no setting changed. A failure here
                // only logs a warning, so the method still returns true.
                if (colTitles != null && colTitles.Count > 0)
                {
                    try
                    {
                        var copiedTitles = new Dictionary<string, string>(colTitles, StringComparer.OrdinalIgnoreCase);
                        I18nProvider.Save(gridName, copiedTitles);
                    }
                    catch (Exception ex)
                    {
                        // Titles are optional; do not fail the whole batch.
                        log.Warn("BatchUpdateBindSource i18n error on {0}: {1}", gridName, ex.Message);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any other failure, including a rethrown database error, is logged and reported
                // as false.
                log.Error("BatchUpdateBindSource error: {0}", ex.Message, ex);
                return false;
            }
        }
    }
}
