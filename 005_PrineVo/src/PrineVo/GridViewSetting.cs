/*
 * Reads and writes per-grid column layouts in the sys_GridView table and applies them to AdaGrid
 * controls. Each write runs in a database transaction and then calls CacheManager.UpdateGridView,
 * so later reads see the new layout. DoGetDtFormatInDb reads a layout through
 * CacheManager.FetchTable unless a fresh read is forced, and it applies the current user's sys_Acl
 * flags. Both SaveFormatGrid overloads build a replacement row set and pass it to DoSaveGridView,
 * which deletes the grid's rows and inserts the new ones. DoFormatGrid and FormatGridView apply a
 * layout to the grid's column order, captions, widths, visibility, editing and formats.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using WelteRex;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;

#endregion


namespace PrineVo
{
    /// <summary>
    /// Quản lý Cấu hình cột trên lưới
    /// </summary>
    public static class GridViewSetting
    {
        /// <summary>
        /// Cập nhật cột
        /// </summary>
        public static bool UpdateColumn(params ColView[] cvis)
        {
            // Statements and parameters for all columns are collected first and then run as two
            // batches in one transaction: every delete first, then every insert.
            var lstDelete = new List<string>();
            var lstInsert = new List<string>();
            var deleteArgs = new List<object>();
            var insertArgs = new List<object>();
            using (var executor = Db.NewExecutor())
            {
                try
                {
                    executor.BeginTransaction();
                    int n = 0;
                    foreach (var cvi in cvis)
                    {
                        // Each parameter name carries the loop counter; for example, the second
                        // column binds @GridViewName1 and @ColName1, so the statements in one
                        // batch do not share values.
                        lstDelete.Add(
                            string.Format("delete from sys_GridView where GridViewName = @GridViewName{0} and ColName = @ColName{0};", n));
                        // Arguments are flat groups of name, SqlDbType and value, the same layout
                        // used by the other ExecNonQuery calls in this class.
                        deleteArgs.AddRange(new object[]
                        {
                            "@GridViewName" + n, SqlDbType.NVarChar, cvi.GridViewName ?? "",
                            "@ColName" + n, SqlDbType.NVarChar, cvi.ColName ?? ""
                        });
                        // Title is written to both TenViet and TenAnh.
                        lstInsert.Add(
                            string.Format(@"INSERT INTO dbo.sys_GridView(GridViewName, ColName, TenViet, TenAnh, ColSize, Visible, AllowEdit, Format, DisplayIndex)
VALUES(@GridViewName{0}, @ColName{0}, @Title{0}, @Title{0},
@ColSize{0}, @Visible{0}, @AllowEdit{0}, @Format{0}, @DisplayIndex{0});", n));
                        insertArgs.AddRange(new object[]
                        {
                            "@GridViewName" + n, SqlDbType.NVarChar, cvi.GridViewName ?? "",
                            "@ColName" + n, SqlDbType.NVarChar, cvi.ColName ?? "",
                            "@Title" + n, SqlDbType.NVarChar, cvi.Title ?? "",
                            "@ColSize" + n, SqlDbType.Int, cvi.ColSize,
                            "@Visible" + n, SqlDbType.Int, cvi.Visible,
                            "@AllowEdit" + n, SqlDbType.Int, cvi.AllowEdit,
                            "@Format" + n, SqlDbType.NVarChar, cvi.Format ?? "",
                            "@DisplayIndex" + n, SqlDbType.Int, cvi.DisplayIndex
                        });
                        // This runs for each column before the batches execute, so it is also
                        // called when the transaction later rolls back.
                        CacheManager.UpdateGridView(cvi.GridViewName);
                        n++;
                    }

                    // Deleting before inserting replaces an existing row for the same grid and
                    // column instead of adding a duplicate.
                    executor.ExecNonQuery(string.Join("\r\n", lstDelete), deleteArgs.ToArray());
                    executor.ExecNonQuery(string.Join("\r\n", lstInsert), insertArgs.ToArray());
                    executor.Commit();

                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure is logged, the whole transaction is rolled back, and the caller
                    // gets false.
                    Msg.LogError(ex);
                    executor.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// Remove column
        /// </summary>
        public static bool RemoveGridViewColumn(ColView cvi)
        {
            using (var executor = Db.NewExecutor())
            {
                try
                {
                    executor.BeginTransaction();

                    // The IF EXISTS guard makes removing an absent column a no-op that still
                    // commits and returns true.
                    var sql =
                        @"
                        IF EXISTS (SELECT TOP(1) * FROM dbo.sys_GridView WHERE GridViewName = @GridViewName AND ColName = @ColName)
                        BEGIN
                            DELETE from dbo.sys_GridView where GridViewName = @GridViewName
                            AND ColName = @ColName
                        END";
                    executor.ExecNonQuery(sql, "@GridViewName", SqlDbType.NVarChar, cvi.GridViewName ?? "",
                        "@ColName", SqlDbType.NVarChar, cvi.ColName ?? "");
                    executor.Commit();

                    // The cache is refreshed only after a successful commit; the failure path
                    // skips it.
                    CacheManager.UpdateGridView(cvi.GridViewName);
                    return true;
                }
                catch(Exception ex)
                {
                    Msg.LogError(ex);
                    executor.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// Them cot theo bang vao csdl
        /// </summary>
        public static bool AddDbColumn(string tableName, ColView cvi, string datatype)
        {
            using (var executor = Db.NewExecutor())
            {
                try
                {
                    #region add column & update format column

                    executor.BeginTransaction();

                    // The table name and data type become part of the statement text as given. The
                    // column name is bracketed with any "]" doubled, so "a]b" becomes [a]]b]. The
                    // existence check binds both names as parameters.
                    var query1 =
                        @"
                        IF NOT EXISTS ( SELECT TOP(1) COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = @ColName AND TABLE_NAME = @TableName)
                        BEGIN
                            ALTER TABLE " + tableName + " add [" + (cvi.ColName ?? "").Replace("]", "]]") + "] " + datatype + @" NULL
                        END";
                    executor.ExecNonQuery(query1, "@ColName", SqlDbType.NVarChar, cvi.ColName ?? "",
                        "@TableName", SqlDbType.NVarChar, tableName ?? "");

                    // The layout row is inserted only when the grid has no row for this column; an
                    // existing row is left as it is.
                    var query2 =
                        @"
                        IF NOT EXISTS (SELECT TOP(1) * FROM dbo.sys_GridView WHERE GridViewName = @GridViewName AND ColName = @ColName)
                        BEGIN
                        INSERT INTO dbo.sys_GridView(GridViewName, ColName, TenViet, TenAnh, ColSize, Visible, AllowEdit, Format, DisplayIndex)
                        VALUES
                        ( @GridViewName, @ColName, @Title, @Title, @ColSize, @Visible, @AllowEdit, @Format, @DisplayIndex)
                        END";

                    executor.ExecNonQuery(query2,
                                      "@GridViewName", SqlDbType.NVarChar, cvi.GridViewName ?? "",
                                      "@ColName", SqlDbType.NVarChar, cvi.ColName ?? "",
                                      "@Title", SqlDbType.NVarChar, cvi.Title ?? "",
                                      "@ColSize", SqlDbType.Int, cvi.ColSize,
                                      "@Visible", SqlDbType.Int, cvi.Visible,
                                      "@AllowEdit", SqlDbType.Int, cvi.AllowEdit,
                                      "@Format", SqlDbType.NVarChar, cvi.Format ?? "",
                                      "@DisplayIndex", SqlDbType.Int, cvi.DisplayIndex);

                    // Here the cache refresh comes before Commit, so it also happens when Commit
                    // then throws and the changes roll back.
                    CacheManager.UpdateGridView(cvi.GridViewName);

                    executor.Commit();
                    return true;

                    #endregion
                }
                catch(Exception ex)
                {
                    Msg.LogError(ex);
                    executor.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// These are compared with DataType.ToString() in SaveFormatGrid to choose a default format
        /// for columns that have none.
        /// </summary>
        private static List<string> typeOfNumbers = new List<string> { "System.Decimal", "System.Int64", "System.Int32", "System.Int16", "System.Double" };
        private static List<string> typeOfDates = new List<string> { "System.DateTime" };

        /// <summary>
        /// Format cấu hình đọc từ database
        /// </summary>
        public static DataTable DoGetDtFormatInDb(string GridName, bool forceGet = false)
        {
            // The left join matches a sys_Acl row for the current user on form = grid and control
            // = column. An ACL flag of 0 forces AllowEdit or Visible to 0, and a missing ACL row
            // gives NULL, which leaves the stored values unchanged. Rows come back ordered by
            // DisplayIndex.
            const string sqlDef =
@"select distinct GridViewName,ColName,TenViet,TenAnh,ColSize,
AllowEdit=case when a.IsEnabled = 0 then 0 else AllowEdit end,
Visible=case when a.IsVisible = 0 then 0 else Visible end,Format,DisplayIndex,NotNull
from sys_GridView g
	left join sys_Acl a on a.UserID = @UserID
	and a.FormName = g.GridViewName
    and a.ControlName = g.ColName
where GridViewName = @GridViewName
order by DisplayIndex";

            // forceGet goes straight to the database. Otherwise the cache key contains the user
            // and grid name, so each user has a separate cached layout per grid, kept under
            // DbTable.sys_GridView.
            if (forceGet)
            {
                return Db.QueryReturnTable(sqlDef, "@UserID", SqlDbType.NVarChar, GlobalRequest.Request.User,
                            "@GridViewName", SqlDbType.NVarChar, GridName);
            }
            else
            {
                return CacheManager.FetchTable(DbTable.sys_GridView, sqlDef, "@UserID", SqlDbType.NVarChar, GlobalRequest.Request.User,
                            "@GridViewName", SqlDbType.NVarChar, GridName);
            }
        }

        /// <summary>
        /// Lưu cấu hình hiện tại
        /// </summary>
        public static DataTable SaveFormatGrid(AdaGrid g, string GridName)
        {
            // A null grid or a grid without columns saves nothing and returns null.
            if (g == null || g.Cols == null || g.Cols.Count < 1)
                return null;

            var formatNum = ThamSoHeThong.FormatNumReport;
            var formatDate = ThamSoHeThong.FormatDate;

            // count is the last column index and the loop runs up to it inclusively, so every
            // column, fixed ones included, becomes a layout row.
            int count = g.Cols.Count - 1;

            int index = 0;
            DataTable dt = DoSaveGridView(GridName, dt2 =>
            {
                while (index <= count)
                {
                    DataRow dr = dt2.NewRow();
                    dr["GridViewName"] = GridName;
                    dr["ColName"] = g.Cols[index].Name;
                    dr["TenViet"] = g.Cols[index].Caption;
                    dr["TenAnh"] = g.Cols[index].Caption;
                    // A visible column with a width of 0 or less is saved as 100, while hidden
                    // columns keep their width; for example, visible width 0 becomes 100 and
                    // hidden width 0 stays 0.
                    dr["ColSize"] = g.Cols[index].Width > 0 || !g.Cols[index].Visible ? g.Cols[index].Width : 100;
                    dr["Visible"] = g.Cols[index].Visible;
                    dr["AllowEdit"] = g.Cols[index].AllowEditing;
                    dr["KieuDL"] = g.Cols[index].DataType;
                    // The stored type's text is a full type name such as "System.Decimal", which
                    // is what the type lists hold.
                    var kieuDL = dr["KieuDL"].ToString();

                    var format = g.Cols[index].Format;
                    // Only columns without their own format get a default: the report number
                    // format for numeric types or the date format for DateTime. Other columns keep
                    // their format.
                    if (string.IsNullOrEmpty(format) && typeOfNumbers.Contains(kieuDL))
                    {
                        format = formatNum;
                    }
                    else if (string.IsNullOrEmpty(format) && typeOfDates.Contains(kieuDL))
                    {
                        format = formatDate;
                    }

                    dr["Format"] = format;
                    // The saved DisplayIndex is the column's current position in the grid.
                    dr["DisplayIndex"] = g.Cols[index].Index;
                    dt2.Rows.Add(dr);
                    index++;
                }
            });
            // The success message is shown only when DoSaveGridView committed; it returns null
            // after a rollback.
            if (dt != null)
                Msg.SaveOk();
            return dt;
        }

        /// <summary>
        /// Lưu cấu hình mới. False when the save was rolled back.
        /// </summary>
        public static bool SaveFormatGrid(string GridName, DataTable dtChangedItem)
        {
            // Having nothing to save counts as success: it returns true without touching the
            // database.
            if (string.IsNullOrEmpty(GridName) || dtChangedItem == null || dtChangedItem.Rows.Count <= 0)
                return true;

            return DoSaveGridView(GridName, dt =>
            {
                foreach (DataRow row in dtChangedItem.Rows)
                {
                    DataRow dr = dt.NewRow();
                    dr["GridViewName"] = GridName;
                    dr["ColName"] = row["ColName"];
                    dr["TenViet"] = row["TenViet"];
                    dr["TenAnh"] = row["TenAnh"];
                    dr["ColSize"] = row["ColSize"];
                    dr["Visible"] = row["Visible"];
                    dr["AllowEdit"] = row["AllowEdit"];
                    dr["Format"] = row["Format"];
                    dr["DisplayIndex"] = row["DisplayIndex"];
                    // NotNull is copied as the boolean that CoreCols.GetBool reads from the source
                    // row.
                    CoreCols.SetValue("NotNull", dr, CoreCols.GetBool("NotNull", row));
                    dt.Rows.Add(dr);
                }
            }) != null;
        }

        private static DataTable DoSaveGridView(string GridName, Action<DataTable> action)
        {
            // "top 0" returns only the schema, so the callback fills rows that have exactly the
            // sys_GridView columns.
            string sql = "Select top 0 * from sys_GridView where GridViewName = @GridViewName";
            DataTable dtOld = Db.QueryReturnTable(sql, "@GridViewName", SqlDbType.NVarChar, GridName);
            DataTable dtNew = dtOld.Copy();
            dtNew.Rows.Clear();
            action(dtNew);
            // DataRow.SetAdded only works on Unchanged rows, so AcceptChanges must come first.
            // After this, every row is marked Added, ready to be inserted.
            dtNew.AcceptChanges();
            foreach (DataRow row in dtNew.Rows)
            {
                row.SetAdded();
            }
            bool saved = false;
            using (var csdl = new DbExecutor())
            {
                try
                {
                    csdl.BeginTransaction();

                    // Deleting all of the grid's rows and then writing the new set in one
                    // transaction replaces the layout as a whole; a failure rolls back and leaves
                    // the old rows.
                    sql = "Delete from sys_GridView where GridViewName = @GridViewName";
                    csdl.ExecNonQuery(sql, "@GridViewName", SqlDbType.NVarChar, GridName);
                    sql = "Select * from sys_GridView";
                    csdl.UpdateTable(sql, dtNew);

                    csdl.Commit();
                    saved = true;
                }
                catch (Exception ex)
                {
                    Msg.LogError(ex);
                    csdl.Rollback();
                }
            }

            // The cache is refreshed whether or not the save committed. The caller gets a copy of
            // the saved rows, or null after a rollback.
            CacheManager.UpdateGridView(GridName);
            return saved ? dtNew.Copy() : null;
        }

        /// <summary>
        /// Áp dụng lại cấu hình trên lưới
        /// </summary>
        public static void DoFormatGrid(this AdaGrid g, DataTable dtFormat)
        {
            // dtFormat must not be null, because this loop runs outside the try.
            var colKeep = new HashSet<string>();
            var colToFormat = new List<ColView>();
            int displayIndex = 0;
            foreach (DataRow row in dtFormat.Rows)
            {
                var colName = CoreCols.GetString("ColName", row);
                // Layout rows for columns the grid lacks are skipped. The kept rows are renumbered
                // in table order, so stored indexes 3, 7 and 9 become 0, 1 and 2.
                if (g.Cols.IndexOf(colName) < 0)
                    continue;

                var cv = ColView.From(row);
                cv.DisplayIndex = displayIndex++;
                colKeep.Add(cv.ColName);
                colToFormat.Add(cv);

            }
            // The loop below reads the columns back from g.Options.Cols after they are handed to
            // WithCols.
            g.Options.WithCols(colToFormat);

            try
            {
                var swidth = 0;

                foreach (var co in g.Options.Cols)
                {
                    var coname = co.ColName;
                    var coSize = co.ColSize;
                    // The STT column gets none of the other settings: it is moved to position 0,
                    // and its width is kept to be applied afterwards.
                    if (StringUtils.IsEqual("stt", coname))
                    {
                        swidth = coSize;
                        g.Cols[coname].Move(0);
                        continue;
                    }

                    g.Cols[coname].Move(co.DisplayIndex);

                    var column = g.Cols[coname];
                    column.Caption = co.Title;
                    column.Width = coSize;
                    column.Visible = co.Visible;
                    column.AllowEditing = co.AllowEdit;
                    var format = co.Format;
                    if (!string.IsNullOrEmpty(format))
                        column.Format = format;
                }

                // The STT width is applied only when it is greater than 1, so a stored 0 or 1
                // leaves the current width.
                if (swidth > 1)
                    g.Cols["STT"].Width = swidth;

                // When at least one layout column matched, every other grid column except STT is
                // hidden. When none matched, visibility is left unchanged.
                if (colKeep.Count > 0)
                {
                    foreach (C1.Win.C1FlexGrid.Column column in g.Cols)
                    {
                        if ("STT".Equals(column.Name))
                            continue;
                        if (!colKeep.Contains(column.Name))
                            column.Visible = false;
                    }
                }


                g.RefreshStyleInfo();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Áp dụng lại cấu hình trên lưới
        /// </summary>
        public static void FormatGridView(this AdaGrid g, bool hideUnknown = false)
        {
            try
            {
                // hideUnknown hides every column first, so only columns listed in Options.Cols
                // with Visible set are shown again.
                if (hideUnknown)
                {
                    foreach (C1.Win.C1FlexGrid.Column column in g.Cols)
                    {
                        column.Visible = false;
                    }
                }

                foreach (var co in g.Options.Cols)
                {
                    var coname = co.ColName;
                    var coSize = co.ColSize;
                    // STT and columns the grid does not have are skipped; STT is handled after the
                    // loop.
                    if (StringUtils.IsEqual("stt", coname))
                        continue;
                    if (!g.Cols.Contains(coname))
                        continue;

                    g.Cols[coname].Move(co.DisplayIndex);

                    var column = g.Cols[coname];
                    column.Caption = co.Title;
                    column.Width = coSize;
                    column.Visible = co.Visible;
                    column.AllowEditing = co.AllowEdit;
                    var format = co.Format;
                    if (!string.IsNullOrEmpty(format))
                        column.Format = format;
                }

                // STT is moved to the front only after all other columns have been placed, so the
                // other columns' DisplayIndex moves cannot push it out of first place.
                g.Column("STT").Move(0).Display();
                g.AfterFormat();
                g.RefreshStyleInfo();
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }
    }
}
