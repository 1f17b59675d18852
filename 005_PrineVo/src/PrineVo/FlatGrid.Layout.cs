/*
 * Styles and lays out a data grid: it locks or recolours rows and cells, freezes leading columns
 * within a width limit, loads a saved column layout from the database and saves it back, and drops
 * rows that lack required values before a save. SetFormatGrid is the main entry point. It reduces
 * the grid name, loads the saved ColView list, builds the columns and formats them through
 * FormatGridViewFromDb. It then loads subtotals, restores the stored frozen-column count and
 * resets redraw, unless a report form will reset it later. The fixedCols field is shared by
 * FixedCols, ApplyFixedCols, RestoreUserFixedCols, SaveUserFixedCols and the resize handler.
 * Grouping state lives in groupCols, aggCols and subtotalCaptions, which GroupBy and the Subtotal
 * overloads fill before BuildGroupRows rebuilds the group rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Controls ;
using PrineVo.Controls.Grid;
using PrineVo.Forms;
using NLog;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, System.ComponentModel.ISupportInitialize, IGridData
    {
        /// <summary>Khoá hàng: ReadOnly + màu chữ (Col.Rows[r].Style.ForeColor).</summary>
        /// <param name="BackColor">Optional background color; "" = keep existing BackColor.</param>
        /// <param name="ForeColor">Optional. "" or null = #FF5722 (cảnh báo/không khả dụng).</param>
        public void LockRow(int row, int cell = 0, string BackColor = "", string ForeColor = "")
        {
            // Negative or too-large row indexes are ignored silently instead of throwing.
            if (row < 0 || row >= this.Rows.Count)
                return;

            var dgvr = this.Rows[row];
            // The whole row becomes read-only in both branches below, even when only one cell is
            // restyled.
            dgvr.ReadOnly = true;

            // A null or empty ForeColor falls back to the default fore colour. An empty BackColor
            // becomes Color.Empty, which both branches read as "leave the back colour as it is".
            Color fgColor = string.IsNullOrEmpty(ForeColor) ? FlatColors.ParseColor("#FF5722") : FlatColors.ParseColor(ForeColor);
            Color bgColorThisCol = string.IsNullOrEmpty(BackColor) ? Color.Empty : FlatColors.ParseColor(BackColor);

            // Column 0 cannot be targeted on its own: a cell of 0, a negative value or an index
            // past the last column all lock the whole row. For example, LockRow(3, 2) locks only
            // cell 2 of row 3, while LockRow(3) or LockRow(3, 99) locks every cell of row 3.
            if (cell > 0 && cell < this.Columns.Count)
            {
                var dgvc = dgvr.Cells[cell];
                dgvc.ReadOnly = true;
                dgvc.Style.ForeColor = fgColor;
                if (bgColorThisCol != Color.Empty)
                    dgvc.Style.BackColor = bgColorThisCol;
                // The final true passes the lock flag; SetStyleRow and SetStyleCell pass false for
                // the same call.
                KeepCellStyleOf(row, cell, bgColorThisCol, fgColor, null, null, true);
            }
            else
            {
                // Colours are written to the row default style and also to each cell's own style,
                // because a value set on a cell's Style takes precedence over the row's
                // DefaultCellStyle.
                dgvr.DefaultCellStyle.ForeColor = fgColor;
                if (bgColorThisCol != Color.Empty)
                    dgvr.DefaultCellStyle.BackColor = bgColorThisCol;

                foreach (DataGridViewCell c in dgvr.Cells)
                {
                    c.ReadOnly = true;
                    c.Style.ForeColor = fgColor;
                    if (bgColorThisCol != Color.Empty)
                        c.Style.BackColor = bgColorThisCol;
                }

                // Back colour is passed as Color.Empty when none was given, together with the lock
                // flag.
                KeepRowStyleOf(row, bgColorThisCol, fgColor, true);
            }
        }

        /// <summary>Đổi màu nền và/hoặc màu chữ (Col.Rows[r].Style.ForeColor). Lock = false.</summary>
        public void SetStyleRow(int row, int cell = 0, string BackColor = "", string ForeColor = "")
        {
            if (row < 0 || row >= this.Rows.Count)
                return;

            var dgvr = this.Rows[row];
            // Unlike LockRow, this skips the new-row placeholder and group rows tagged with
            // FlatGroupRowInfo.
            if (dgvr.IsNewRow || dgvr.Tag is FlatGroupRowInfo)
                return;

            // Uses the same rule as LockRow: only a cell index from 1 up to the last column
            // targets a single cell; anything else styles the whole row.
            if (cell > 0 && cell < this.Columns.Count)
            {
                var dgvc = dgvr.Cells[cell];
                if (!string.IsNullOrEmpty(BackColor))
                    dgvc.Style.BackColor = FlatColors.ParseColor(BackColor);
                // The fore colour is always rewritten. A call that only supplies BackColor
                // therefore also resets the fore colour to the default.
                dgvc.Style.ForeColor = string.IsNullOrEmpty(ForeColor) ? FlatColors.ParseColor("#FF5722") : FlatColors.ParseColor(ForeColor);
                // Passes the cell's resulting colours, so with an empty BackColor the cell's
                // current back colour is forwarded.
                KeepCellStyleOf(row, cell, dgvc.Style.BackColor, dgvc.Style.ForeColor, null, null, false);
            }
            else
            {
                if (!string.IsNullOrEmpty(BackColor))
                    dgvr.DefaultCellStyle.BackColor = FlatColors.ParseColor(BackColor);
                dgvr.DefaultCellStyle.ForeColor = string.IsNullOrEmpty(ForeColor) ? FlatColors.ParseColor("#FF5722") : FlatColors.ParseColor(ForeColor);
                // Row-level colours are read back from DefaultCellStyle after assignment and
                // passed with the lock flag set to false.
                KeepRowStyleOf(row, dgvr.DefaultCellStyle.BackColor, dgvr.DefaultCellStyle.ForeColor, false);
            }
        }

        /// <summary>Đổi màu cho các ô của cột field trên mọi hàng dữ liệu.</summary>
        public void SetStyleCell(string field, string vfield, string BackColor = "", string ForeColor = "")
        {
            if (!this.Columns.Contains(field))
                return;
            // Every data row gets the same colours in this column, whatever its value; new and
            // group rows are skipped.
            foreach (DataGridViewRow dr in this.Rows)
            {
                if (dr.IsNewRow || dr.Tag is FlatGroupRowInfo)
                    continue;
                var dgvc = dr.Cells[field];
                if (!string.IsNullOrEmpty(BackColor))
                    dgvc.Style.BackColor = FlatColors.ParseColor(BackColor);
                dgvc.Style.ForeColor = string.IsNullOrEmpty(ForeColor) ? FlatColors.ParseColor("#FF5722") : FlatColors.ParseColor(ForeColor);
                // dr.Index and the column index identify the cell for KeepCellStyleOf.
                KeepCellStyleOf(dr.Index, dgvc.ColumnIndex, dgvc.Style.BackColor, dgvc.Style.ForeColor, null, null, false);
            }
        }

        /// <summary>Lock/disable rows where column value matches vfields.</summary>
        public void LockRow(string field, params string[] vfields)
        {
            if (!this.Columns.Contains(field))
                return;
            if (vfields == null)
                return;

            // Matching is case-insensitive and duplicate values collapse, so "a" and "A" in
            // vfields both match a cell value of "a".
            var set = new HashSet<string>(vfields, StringComparer.OrdinalIgnoreCase);
            var view = PlainBoundView();
            // When BoundFieldOf resolves a bound column name, values are read from the view's
            // DataRows and the view position i is passed to LockRowAt as the row index; otherwise
            // the displayed cells are scanned below.
            string boundField = BoundFieldOf(view, field);
            if (boundField != null)
            {
                for (int i = 0; i < view.Count; i++)
                {
                    // A DBNull value turns into an empty string, not null, so it only matches when
                    // an empty string was passed in vfields.
                    string v = view[i].Row[boundField]?.ToString();
                    if (v != null && set.Contains(v))
                        LockRowAt(i);
                }
                return;
            }

            // Fallback for unbound or unresolved columns: reads the displayed cell values and
            // skips new and group rows.
            foreach (DataGridViewRow dr in this.Rows)
            {
                if (dr.IsNewRow || dr.Tag is FlatGroupRowInfo)
                    continue;
                string v = dr.Cells[field].Value?.ToString();
                if (v != null && set.Contains(v))
                    LockRowAt(dr.Index);
            }
        }

        /// <summary>
        /// Locks with the default fore colour only. Cell styles and the back colour are left alone,
        /// and Color.Empty is passed as the back colour.
        /// </summary>
        private void LockRowAt(int rowIndex)
        {
            var dgvr = this.Rows[rowIndex];
            dgvr.ReadOnly = true;
            dgvr.DefaultCellStyle.ForeColor = FlatColors.ParseColor("#FF5722");
            KeepRowStyleOf(rowIndex, Color.Empty, dgvr.DefaultCellStyle.ForeColor, true);
        }

        /// <summary>
        /// Makes the whole column read-only on every row, despite acting on one field; unknown
        /// names are ignored.
        /// </summary>
        public void SetLockCell(string field)
        {
            if (this.Columns.Contains(field))
            {
                this.Columns[field].ReadOnly = true;
            }
        }

        /// <summary>
        /// Runs the post-format steps in order: theme, per-column colours, check-column layout and
        /// footer repaint. FormatApplied is raised only after all of these, so subscribers see the
        /// final styling.
        /// </summary>
        public void AfterFormat()
        {
            // Apply shared theme BEFORE ApplyColor so that per-column colors still win.
            ApplyBaseTheme();
            ApplyColor();

            // Update footer after format
            this.ApplyCheckColumnLayout();
            this.Footer?.Invalidate();

            // 240412 FormatApplied event
            FormatApplied?.Invoke(this, EventArgs.Empty);

            // Khi grid nằm trong form báo cáo / bảng kê, form sẽ chủ động ResetRedraw
            // một lần ở cuối LoadDataToGrid (tránh vòng lặp Suspend/ResetRedraw lồng nhau).
            var parentForm = this.FindForm();
            if (!(parentForm is IBangKeForm) && !(parentForm is IBaoCaoForm))
                this.ResetRedraw();
        }

        [DefaultValue(0)]
        [Category("Sydara")]
        [Description("Số lượng cột cố định bên trái khi cuộn ngang (tương đương C1FlexGrid.Cols.Fixed)")]
        public int FixedCols
        {
            get => this.fixedCols;
            set
            {
                // Negative values clamp to 0, and every assignment reapplies freezing at once; the
                // value is not saved by this setter.
                this.fixedCols = Math.Max(0, value);
                this.ApplyFixedCols();
            }
        }

        /// <summary>
        /// Cố định N cột đầu tiên (sau khi sắp theo DisplayIndex) trên DataGridView.
        /// </summary>
        public void ApplyFixedCols()
        {
            if (this.Columns.Count == 0)
                return;

            // Only visible columns are counted, in display order; hidden columns keep whatever
            // Frozen value they already have.
            var ordered = this.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            // The requested count is capped by the width rule. For example, FixedCols = 5 with
            // room for only 2 columns freezes 2, while fixedCols stays 5 so a wider window can
            // freeze more later.
            int frozenCount = Math.Min(this.fixedCols, this.MaxFrozenColumnCount(ordered));

            // DataGridView keeps frozen columns as one leading block, so trailing columns are
            // unfrozen from the right end first and the prefix is frozen afterwards.
            for (int i = ordered.Count - 1; i >= frozenCount; i--)
                ordered[i].Frozen = false;

            for (int i = 0; i < frozenCount; i++)
                ordered[i].Frozen = true;
        }

        private int MaxFrozenColumnCount(List<DataGridViewColumn> orderedCols)
        {
            // Trừ dải chỉ số hàng trước khi kiểm tra bề ngang,
            // rồi giữ tổng bề rộng cột cố định không vượt 75%.
            int gridWidth = this.ClientSize.Width - (this.RowHeadersVisible ? this.RowHeadersWidth : 0);
            // Before layout the width can be zero or negative, and then no limit applies.
            if (gridWidth <= 0)
                return orderedCols.Count;

            // Math.Max(1, i) still allows the first column to freeze when it alone is wider than
            // 75% of the grid.
            int maxFrozenWidth = gridWidth * 3 / 4;
            int frozenWidth = 0;
            for (int i = 0; i < orderedCols.Count; i++)
            {
                frozenWidth += orderedCols[i].Width;
                if (frozenWidth > maxFrozenWidth)
                    return Math.Max(1, i);
            }

            return orderedCols.Count;
        }

        /// <summary>
        /// The key comes from ReduceGridName(null), the same call SaveFormatGrid makes when it gets
        /// no name.
        /// </summary>
        private string FixedColsSettingKey => ReduceGridName(null);

        /// <summary>
        /// Restore the user-chosen frozen column count stored in UserSetting.GridFixedCols(genGridViewName)
        /// and re-apply it to ALL columns (resetting any previous per-column Frozen=true).
        /// Must be called AFTER FormatGridView has finished re-assigning widths/visibility,
        /// so the stored FixedCols value is not overwritten by a per-column visibility toggle.
        /// </summary>
        public void RestoreUserFixedCols()
        {
            int? stored = null;
            // A read failure is only logged, and the current fixedCols value is kept.
            try { stored = UserSetting.GetGridFixedCols(FixedColsSettingKey); }
            catch (Exception ex) { log.Warn("Read frozen columns setting: {0}", ex.Message); }

            // Writes the field directly rather than the property, because ApplyFixedCols runs once
            // below in either case, even when nothing is stored.
            if (stored.HasValue)
                this.fixedCols = Math.Max(0, stored.Value);

            // Re-apply frozen columns to all columns (differential)
            ApplyFixedCols();
        }
        #region Footer

        private void SaveUserFixedCols()
        {
            // Save failures are logged and swallowed, so freezing still takes effect for the
            // session.
            try { UserSetting.SetGridFixedCols(FixedColsSettingKey, this.fixedCols); }
            catch (Exception ex) { log.Warn("Save frozen columns setting: {0}", ex.Message); }
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // The width cap depends on the client width, so freezing is recomputed on resize;
            // nothing runs when no columns are meant to freeze.
            if (this.fixedCols > 0)
                this.ApplyFixedCols();
        }

        public FlatGrid WithFrozenCols(int count)
        {
            // Goes through the property, so the count is clamped and applied but not saved.
            this.FixedCols = count;
            return this;
        }

        /// <summary>
        /// Freezes the named columns directly without changing fixedCols. A later ApplyFixedCols,
        /// for example on resize when fixedCols &gt; 0, unfreezes any of them that lie past the
        /// computed count.
        /// </summary>
        public FlatGrid WithFrozenCols(params string[] colNames)
        {
            // Fluent helper to mark specific columns as frozen by name
            if (colNames != null)
            {
                foreach (var name in colNames)
                {
                    if (this.Columns.Contains(name))
                        this.Columns[name].Frozen = true;
                }
            }
            return this;
        }

        /// <summary>
        /// Fluent helper: freeze columns from the start up to and including colName.
        /// If remember=true, also persist this choice into UserSetting.
        /// </summary>
        public void FreezeToColumn(string colName, bool remember = false)
        {
            if (string.IsNullOrEmpty(colName) || !this.Columns.Contains(colName))
                return;

            var col = this.Columns[colName];
            var ordered = this.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .ToList();
            // The index is taken among visible columns only. A hidden column gives -1 and nothing
            // changes.
            int idx = ordered.IndexOf(col);
            if (idx < 0) return;

            // Example: the third visible column has idx 2, so FixedCols becomes 3, which is still
            // subject to the 75% width cap.
            this.FixedCols = idx + 1; // 1-based count
            if (remember)
                SaveUserFixedCols();
        }

        /// <summary>
        /// Fluent helper: unfreeze all columns.
        /// If remember=true, also clear any stored user preference.
        /// </summary>
        public void UnfreezeAllColumns(bool remember = false)
        {
            this.FixedCols = 0;
            // FixedCols = 0 only clears visible columns through ApplyFixedCols; this loop also
            // clears hidden ones.
            foreach (DataGridViewColumn col in this.Columns)
                col.Frozen = false;

            if (remember)
                SaveUserFixedCols();
        }

        /// <summary>
        /// Commits in-progress edits on all types of cells.
        ///</summary>
        /// <param name="force">Ignored (kept for callers).</param>
        public void FinishEditing(bool force=true)
            {
                // The active combo editor is committed before the cell edit ends, and the pending
                // new row is committed last, once its cell values are in place.
                this.CommitActiveComboEditor();
                if (this.IsCurrentCellInEditMode)
                    this.EndEdit();
                this.CommitPendingNewRow();
            }

        /// <summary>Commits the virtual add row; DataTable.NewRow exists only in this DataRowView.</summary>
        private void CommitPendingNewRow()
        {
            // Nothing is done unless the current row has uncommitted changes and PendingNewRowView
            // returns a view.
            if (!this.IsCurrentRowDirty) return;
            DataRowView target = this.PendingNewRowView();
            if (target == null) return;
            try
            {
                // DataRowView.EndEdit on a new row adds it to the DataTable. A failure, such as a
                // constraint error, is logged rather than thrown, so the row stays uncommitted and
                // the save continues.
                target.EndEdit();
            }
            catch (Exception ex)
            {
                log.Error("Commit pending new row failed: {0}", ex);
            }
            
        }

        public void BeginSave() 
        {
            // Edits are committed first so that a pending new row is already in the table when the
            // required-value check below runs.
            this.FinishEditing(true);
             
            aaDeleteRowNull();
        }

        public void aaDeleteRowNull()
        {
            DataTable dt = this.Table;
            if (dt == null || dt.Rows.Count == 0) return;

            string cols = this.aaColNotNull;
            // An empty aaColNotNull means no column is required, and no row is deleted.
            if (string.IsNullOrEmpty(cols)) return;

            // Column names may be separated by ',', ';' or '|', are trimmed, and are dropped when
            // the table lacks them. For example, "Code; Name|X" with no X column yields Code and
            // Name.
            var colNames = cols
                .Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(s => s.Trim())
                .Where(s => dt.Columns.Contains(s))
                .ToList();
            if (colNames.Count == 0) return;

            // The loop runs backwards because deleting a row that was only Added removes it from
            // Rows, which would shift the indexes still to be visited.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached)
                    continue;

                bool anyEmpty = false;
                foreach (var cn in colNames)
                {
                    // DBNull becomes an empty string, and whitespace-only text also counts as
                    // empty; one empty required column is enough to delete the row.
                    string val = dr[cn]?.ToString();
                    if (string.IsNullOrWhiteSpace(val))
                    {
                        anyEmpty = true;
                        break;
                    }
                }
                if (anyEmpty)
                {
                    // deletingNullRows is true only for the duration of each Delete call, and the
                    // finally block clears it even if Delete throws.
                    deletingNullRows = true;
                    try { dr.Delete(); }
                    finally { deletingNullRows = false; }
                }
            }
        }


        public void EnableControl(bool isEnable)
        {
            // Disabling makes the grid read-only, blocks adding and deleting rows, and hides any
            // open combo editor; enabling restores all three.
            this.ReadOnly = !isEnable;
            this.AllowUserToAddRows = isEnable;
            this.AllowUserToDeleteRows = isEnable;
            if (!isEnable) HideActiveComboEditor();
        }

        private void ConfigureSettingEditors(IEnumerable<ColView> cols)
        {
            if (cols == null) return;
            // Only columns with an editor named "sysList" (any case) and a non-blank EditorSource
            // get a combo.
            foreach (var col in cols.Where(c => c != null && c.HasEditor))
            {
                if (!string.Equals(col.Editor, "sysList", StringComparison.OrdinalIgnoreCase) || string.IsNullOrWhiteSpace(col.EditorSource))
                    continue;
                // The callback captures the loop variable, and a C# foreach variable is a fresh
                // variable on each pass, so each combo queries its own EditorSource. The query is
                // parameterised with @ListType, and Code and Name both come from ListCode.
                RegisterComboGrid(col.ColName, cbo =>
                {
                    cbo.aaInsertRowNull = true;
                    cbo.ValueColumnName = "Code";
                    cbo.DisplayColumnName = "Name";
                    cbo.DataSource = Db.QueryReturnTable(
                        @"SELECT Code = ListCode, Name = ListCode, ListName, ListName2
FROM dbo.sys_List WITH (NOLOCK)
WHERE ListType = @ListType
ORDER BY SapXep, ListCode",
                        "@ListType", System.Data.SqlDbType.NVarChar, col.EditorSource);
                },
                null,
                row => ApplySettingEditorValue(col, row));
            }
        }

        private void ApplySettingEditorValue(ColView col, DataRow row)
        {
            // A null row does nothing. Otherwise EditorText takes the row's Code, and the bind map
            // then copies further fields.
            if (row == null) return;
            this.EditorText = CoreCols.GetString("Code", row);
            // EditorBindMap has the form "source:target|source:target". For example,
            // "ListName:Title" copies the picked row's ListName into grid column Title. A null map
            // splits to one empty entry, which is skipped.
            foreach (string pair in (col.EditorBindMap ?? string.Empty).Split('|'))
            {
                string[] parts = pair.Split(':');
                // Entries without exactly one colon, with blank names, or naming a column missing
                // on either side are skipped.
                if (parts.Length != 2) continue;
                string source = parts[0].Trim();
                string target = parts[1].Trim();
                if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target) || !row.Table.Columns.Contains(source) || !this.Columns.Contains(target))
                    continue;
                object value = row[source];
                Type type = this.Columns[target].ValueType;
                if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                    value = value.ToDouble();
                this.SetValue(target, value);
            }
        }

        /// <summary>
        /// Load format from DB and rebuild all columns/subtotals/footer.
        /// Then automatically call ViewProvider.SetupGrid(grid) if available.
        /// If the current form is a bang ke/bao cao, skip SetupGrid and the redraw reset here,
        /// because that form will call ResetRedraw again at the end of its own load cycle.
        /// </summary>
        public void SetFormatGrid(string gridViewName = "", int maxWidth = 0)
        {
            try
            {
                var reducedView = ReduceGridName(gridViewName);
                // GridViewName takes the reduced name even when it is empty.
                this.GridViewName = reducedView;

                if (!string.IsNullOrEmpty(reducedView))
                {
                    // Order matters here: columns come from the saved definitions and the data
                    // source before WithCols, WithExprs and the editor setup bind to them.
                    // FormatGridViewFromDb then repeats the column creation and WithCols itself.
                    var dt = GridDefDb.DoGetDtFormatInDb(reducedView);
                    if (dt != null && dt.Count > 0)
                    {
                        log.Debug("FlatGrid layout loaded: GridView={0}, SavedColumns={1}, DataColumns={2}",
                            reducedView, dt.Count, Table?.Columns.Count ?? 0);
                        EnsureColumnsFromCols(dt);
                        EnsureColumnsFromDataSource();
                        this.WithCols(dt);
                        this.WithExprs(this.FindForm(), reducedView, dt);
                        ConfigureSettingEditors(dt);
                        this.FormatGridViewFromDb(dt);
                    }
                    else
                    {
                        // With no saved layout, only data-source columns are created, and the
                        // default formatting applies.
                        log.Info("FlatGrid layout not found: GridView={0}, DataColumns={1}. Using data-source columns.",
                            reducedView, Table?.Columns.Count ?? 0);
                        EnsureColumnsFromDataSource();
                    }
                }
                else
                {
                    EnsureColumnsFromDataSource();
                }
            }
            finally
            {
                // Let deferred report forms drive the final redraw reset (avoids suspend/reset ping-pong).
                var hostForm = this.FindForm();
                // The finally block runs even when loading throws, so grid setup, subtotals and
                // frozen columns are still applied before the exception propagates.
                bool deferRedrawToForm = hostForm is IBangKeForm || hostForm is IBaoCaoForm;

                    if (!deferRedrawToForm && ViewProvider.Instance != null)
                    {
                        try
                        {
                            // Errors from SetupGrid are logged as warnings and do not stop the
                            // remaining steps.
                            ViewProvider.Instance.SetupGrid(this);
                        }
                        catch (Exception ex)
                        {
                            log.Warn("SetupGrid error on [{0}]: {1}", this.GridViewName, ex.Message);
                        }
                    }

                // These steps run after the column layout is final; RestoreUserFixedCols must
                // follow FormatGridViewFromDb so that the stored count survives its visibility
                // changes.
                this.LoadSubTotals();
                this.RowBinder?.ResolveColumns();
                this.RestoreUserFixedCols();
                this.AdjustLastColumnWidth();

                if (!deferRedrawToForm)
                    this.ResetRedraw();
            }
        }

        /// <summary>Apply ColView definitions loaded from DB to this FlatGrid.</summary>
        /// <param name="cols">List of ColView with grid column definitions.</param>
        public void FormatGridViewFromDb(System.Collections.Generic.List<ColView> cols)
        {
            if (cols == null || cols.Count == 0)
                return;

            // The cached ColView map is cleared before WithCols runs again.
            colViewMap.Clear();
            this.EnsureColumnsFromCols(cols);
            this.EnsureColumnsFromDataSource();
            this.WithCols(cols);

            // Remember columns named in the layout.
            HashSet<string> savedColNames = new HashSet<string>(
                cols.Select(c => c.ColName ?? string.Empty),
                StringComparer.OrdinalIgnoreCase);

            // The currently frozen column names are remembered so that freezing can be restored
            // after the columns are reordered below.
            var frozenNames = new HashSet<string>(
                this.Columns.Cast<DataGridViewColumn>()
                    .Where(c => c.Frozen)
                    .Select(c => c.Name),
                StringComparer.OrdinalIgnoreCase);

            if (frozenNames.Count > 0)
            {
                // Columns are unfrozen from the highest DisplayIndex down, so the DisplayIndex
                // assignments below work on an unfrozen grid.
                var snapshot = this.Columns.Cast<DataGridViewColumn>()
                    .OrderByDescending(c => c.DisplayIndex)
                    .ToList();

                foreach (var col in snapshot)
                    if (col.Frozen)
                        col.Frozen = false;
            }

            // Columns are placed by their saved DisplayIndex: saved values 5, 2 and 9 for A, B and
            // C give B position 0, A position 1 and C position 2.
            var ordered = cols.OrderBy(c => c.DisplayIndex).ToList();
            int frozenIdx = 0;
            foreach (var c in ordered)
            {
                if (!string.IsNullOrEmpty(c.ColName) && this.Columns.Contains(c.ColName))
                {
                    var col = this.Columns[c.ColName];
                    if (!string.IsNullOrEmpty(c.Title)) col.HeaderText = c.Title;
                    var setWidth = c.ColSize;
                    // A saved width of 0 or less falls back to a computed default, and the result
                    // is never below MinRowHeight.
                    int w = setWidth > 0 ? setWidth : GetDefaultColumnWidth(col.Name, col.ValueType, col.HeaderText);
                    col.Width = Math.Max(MinRowHeight, w);
                    c.ColSize = setWidth;
                    SetOriginalColumnWidth(col.Name, Math.Max(MinRowHeight, w));
                    // A column is visible only if the bound table has it (or nothing is bound),
                    // the layout marks it visible, its saved width is 0 or above 3, and it is not
                    // in ColsToHide. A saved width of 2 therefore hides it.
                    col.Visible = (this.Table == null || this.Table.Columns.Contains(c.ColName)) && c.Visible && (setWidth <= 0 || setWidth > 3) && !ColsToHide.Contains(col.Name);
                    // A failure to set ReadOnly is logged, and the rest of the column's settings
                    // are still applied.
                    try { col.ReadOnly = !c.AllowEdit; }
                    catch (Exception ex) { log.Warn("FlatGrid.FormatGridViewFromDb: unable to set ReadOnly on column {0}: {1}", col.Name, ex.Message); }
                    string fmt = ReduceFormat(col, c.Format);
                    if (!string.IsNullOrEmpty(fmt))
                        col.DefaultCellStyle.Format = fmt;
                    // SubTotalValue is parsed case-insensitively. Unknown text or None leaves
                    // aggCols untouched, so an entry registered earlier is not removed.
                    if (!string.IsNullOrEmpty(c.SubTotalValue) &&
                        Enum.TryParse<FlatAggregate>(c.SubTotalValue, true, out var sa) && sa != FlatAggregate.None)
                        this.aggCols[c.ColName] = sa;
                    if (frozenIdx < this.Columns.Count)
                    {
                        // DisplayIndex errors are logged at debug level, and frozenIdx then stays
                        // put for the next column.
                        try { col.DisplayIndex = frozenIdx; frozenIdx++; }
                        catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
                    }
                }
            }

            if (frozenNames.Count > 0)
            {
                var orderedCols = this.Columns.Cast<DataGridViewColumn>()
                    .Where(c => c.Visible)
                    .OrderBy(c => c.DisplayIndex)
                    .ToList();
                // Only an unbroken run of previously frozen columns from the first visible column
                // is refrozen. If A and C were frozen and the order is A, B, C, only A is frozen
                // again.
                for (int i = 0; i < orderedCols.Count; i++)
                {
                    if (frozenNames.Contains(orderedCols[i].Name))
                        orderedCols[i].Frozen = true;
                    else break;
                }
            }

            // Group columns are those marked IsGroup or given a GroupLevel above 0, ordered by
            // level.
            var groupLevelCols = cols
                .Where(c => (c.IsGroup || c.GroupLevel > 0) && !string.IsNullOrEmpty(c.ColName))
                .OrderBy(c => c.GroupLevel)
                .ToList();

            if (groupLevelCols.Count > 0)
            {
                // groupCols is replaced only when the layout defines groups; otherwise the
                // existing grouping is kept. Duplicate names are skipped.
                groupCols.Clear();
                foreach (var gc in groupLevelCols)
                {
                    if (!groupCols.Contains(gc.ColName))
                        groupCols.Add(gc.ColName);
                }
            }

            // Hide grid columns that are not part of the saved layout.
            foreach (DataGridViewColumn col in this.Columns)
                if (!savedColNames.Contains(col.Name))
                    col.Visible = false;

            // STT stays hidden whenever row headers are shown.
            if (RowHeadersVisible && Columns.Contains("STT"))
                Columns["STT"].Visible = false;

            this.AdjustLastColumnWidth();
            this.Footer?.Invalidate();
        }

        private static bool ColumnAllowsEdit(DataGridViewColumn col) =>
            col != null && (col.State & DataGridViewElementStates.ReadOnly) == 0;

        /// <summary>Save current GridDetailViewdef snapshot for gridView name.</summary>
        public void SaveFormatGrid(string gridViewName = null)
        {
            var reducedView = ReduceGridName( gridViewName);
            // Nothing is saved when no grid name can be resolved.
            if (string.IsNullOrEmpty(reducedView))
                return;

            List<ColView> cols = ColViewsForSave();

            GridDefDb.SaveGridView(reducedView, cols, false);
        }

        private List<ColView> ColViewsForSave()
        {
            var cols = new List<ColView>();
            var dt = this.Table;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                var col = this.Columns[i];
                // Check columns are never saved in the layout.
                if (this.IsCheckColumn(col))
                    continue;
                int groupIdx = this.groupCols != null ? this.groupCols.IndexOf(col.Name) : -1;
                // The group level is the column's 1-based position in groupCols: with groupCols
                // [A, B], B saves level 2, and an ungrouped column saves 0.
                int gl = groupIdx >= 0 ? groupIdx + 1 : 0;
                // DisplayIndex is saved 1-based; loading only sorts by it, so the offset does not
                // change the order.
                int di = col.DisplayIndex + 1;
                int w;
                // A stretched last column saves its width from before stretching, so the stretch
                // is not persisted.
                if (col == this.stretchedLastCol && this.originalColWidths.TryGetValue(col.Name, out int orig) && orig > 0)
                    w = orig;
                else
                    w = col.Width;

                bool hiddenByGroup =
                    !col.Visible &&
                    this.hiddenGroupCols.Contains(col.Name);  // chỉ group-hidden mới lưu true

                // Columns hidden at runtime (ColsToHide, STT beside row headers, or missing from
                // the table) keep the Visible value they were loaded with.
                bool isRuntimeColumn =
                    !col.Visible &&
                    (this.ColsToHide.Contains(col.Name)
                        || (this.RowHeadersVisible && string.Equals(col.Name, "STT", StringComparison.OrdinalIgnoreCase))
                        || (dt != null && !dt.Columns.Contains(col.Name)));

                // An existing ColView is updated in place, so fields such as AllowEdit, the editor
                // settings and SubTotalValue survive the save.
                if (this.colViewMap.TryGetValue(col.Name, out var cv))
                {
                    cv.Title = col.HeaderText;
                    cv.ColSize = w;
                    if (hiddenByGroup)
                    {
                        cv.Visible = true;   // restore về grid layout
                    }
                    else if (!isRuntimeColumn)
                    {
                        cv.Visible = col.Visible;
                    }
                    cv.Format = col.DefaultCellStyle.Format;
                    cv.DisplayIndex = di;
                    cv.GroupLevel = gl;
                    cols.Add(cv);
                }
                else
                {
                    // Columns that are not in the loaded layout get a new ColView built from their
                    // current state.
                    cols.Add(new ColView
                    {
                        ColName = col.Name,
                        Title = col.HeaderText,
                        ColSize = w,
                        Visible = col.Visible || hiddenByGroup,   // restore nếu group-hidden
                        AllowEdit = ColumnAllowsEdit(col),
                        Format = col.DefaultCellStyle.Format,
                        DisplayIndex = di,
                        GroupLevel = gl
                    });
                }
            }
            return cols;
        }
        #endregion

        #region Fluent API — mirrors C1FlexGrid fluent style

        // C1: g.Col("PaoRecv").Format("#,##0.0")
        // Sydara:   g.Column("PaoRecv").Format("#,##0.0")
        /// <summary>Fluent column selector. Returns a FlatColumnChain.</summary>
        public FlatColumnChain Column(string col)
            => new FlatColumnChain(this.Columns.Contains(col) ? this.Columns[col] : null);

        /// <summary>CheckBox column: set the bool value on every row; other columns: toggle visibility.</summary>
        public void ToggleColumn(string column, bool value)
        {
            if (!this.Columns.Contains(column))
                return;

            // In virtual mode every index below RowCount is set directly, with no row-type checks.
            if (this.Columns[column] is DataGridViewCheckBoxColumn bCol && this.IsVirtual)
            {
                for (int row = 0; row < this.RowCount; row++)
                    this.SetValue(row, column, value);
                return;
            }

            // For bound check-box columns, only data rows are set; the new-row placeholder and
            // group rows are skipped.
            if (this.Columns[column] is DataGridViewCheckBoxColumn checkCol)
            {
                foreach (DataGridViewRow row in this.Rows)
                {
                    if (!row.IsNewRow && !(row.Tag is FlatGroupRowInfo))
                        this.SetValue(row.Index, column, value);
                }
                return;
            }

            // For any other column, value acts as the visibility flag.
            this.Columns[column].Visible = value;
        }

        // C1: g.GroupBy("TienAc") or g.GroupBy("TienAc", "TyGia")
        // Sydara:   g.GroupBy("StaId") or g.GroupBy("StaId", "StadId", "MatchDate")
        /// <summary>Group rows by column name(s). Triggers group row rebuild.</summary>
        public FlatGrid GroupBy(params string[] cols)
        {
            // Grouping defaults to ascending order.
            return this.GroupBy(ListSortDirection.Ascending, cols);
        }

        public FlatGrid GroupBy(ListSortDirection direction, params string[] cols)
        {
            this.groupSortDirection = direction;
            // Replaces the whole grouping; blank names and duplicates are dropped.
            this.groupCols.Clear();
            if (cols != null)
            {
                foreach (var c in cols)
                    if (!string.IsNullOrEmpty(c) && !this.groupCols.Contains(c))
                        this.groupCols.Add(c);
            }
            // Group rows are rebuilt only when a table or grouped source exists; otherwise the
            // settings wait until data arrives.
            if (this.Table != null || this.groupedSourceTable != null)
                BuildGroupRows();
            return this;
        }

        // Alias matching C1 naming
        public FlatGrid WithColsToGroup(params string[] cols) => this.GroupBy(cols);

        /// <summary>Current group columns.</summary>
        [Browsable(false)]
        public IReadOnlyList<string> GroupCols => this.groupCols.AsReadOnly();

        /// <summary>Đặt cột dùng cho chế độ Tree.</summary>
        public FlatGrid TreeOn(string col)
        {
            // Stores the column name without any check that the column exists.
            this.treeColumnName = col;
            return this;
        }
        // C1: g.SubtotalPosition = AggregatePositionEnum.AboveData
        // Sydara:   g.SubtotalPosition = FlatSubtotalPosition.AboveData
        /// <summary>Set default subtotal row position.</summary>
        public FlatGrid WithSubtotalPosition(FlatSubtotalPosition pos)
        {
            this.SubtotalPosition = pos;
            return this;
        }

        /// <summary>Show a subtotal row per group using aggregate columns from LoadSubTotals/Subtotal.</summary>
        public FlatGrid WithShowGroupSubtotalRow(bool show = true)
        {
            this.ShowGroupSubtotalRow = show;
            return this;
        }
        /// <summary>Xoá toàn bộ tổng phụ khi aggType là Clear.</summary>
        /// <param name="aggType">FlatAggregate.Clear to remove.</param>
        public FlatGrid Subtotal(FlatAggregate aggType)
        {
            // Any aggregate other than Clear is ignored by this overload.
            if (aggType == FlatAggregate.Clear)
                this.ClearSubtotals();
            return this;
        }

        /// <summary>Group on groupOn and aggregate totalOn; groupOn is also used as caption key.</summary>
        public FlatGrid Subtotal(
        FlatAggregate aggType, int level, string groupOn, string totalOn, string caption = null)
            => Subtotal(aggType, level, groupOn, groupOn, totalOn, caption);
        /// <param name="groupCol">
        /// Cột dùng làm key cho caption của dòng tổng phụ (ví dụ "sizeVat,Asta").
        /// Tổng luôn dựa trên <paramref name="totalOn"/>; nhóm dựa trên <paramref name="groupOn"/>.
        /// </param>
        public FlatGrid Subtotal(
            FlatAggregate aggType, int level, string groupOn, string groupCol, string totalOn, string caption = null)
        {
            // Clear removes the subtotals and returns at once, leaving groupCols unchanged.
            if (aggType == FlatAggregate.Clear) { this.ClearSubtotals(); return this; }
            // The group column is appended to the existing groups rather than replacing them.
            if (!string.IsNullOrEmpty(groupOn) && !this.groupCols.Contains(groupOn))
                this.groupCols.Add(groupOn);
            if (!string.IsNullOrEmpty(caption))
            {
                // Store caption keyed by the group column (distinguishes sibling subtotal rows)
                // Fall back to groupOn/totalOn for backward compat with single-row usage
                if (!string.IsNullOrEmpty(groupCol))  subtotalCaptions[groupCol]  = caption;
                // The same caption is stored under up to three keys, and later calls overwrite
                // earlier captions. Subtotal(Sum, 1, "StaId", "Amount", "Total") maps StaId and
                // Amount to "Total" and sets aggCols[Amount] to Sum.
                if (!string.IsNullOrEmpty(groupOn))   subtotalCaptions[groupOn]   = caption;
                if (!string.IsNullOrEmpty(totalOn))   subtotalCaptions[totalOn]   = caption;
            }
            // None registers no aggregate, but a caption and group column passed with it are still
            // stored.
            if (!string.IsNullOrEmpty(totalOn) && aggType != FlatAggregate.None) this.aggCols[totalOn] = aggType;
            if (this.Table != null || this.groupedSourceTable != null) this.BuildGroupRows();
            return this;
        }


        // Index-based overload for subtotals (C1 used index, Sydara uses column names)
        /// <summary>Index-based Subtotal overload (C1 legacy). Converts to column names internally.</summary>
        public FlatGrid Subtotal(FlatAggregate aggType, int level, int groupOn, int totalOn, string caption = null)
        {
            var dt = this.Table ?? this.groupedSourceTable;
            // An index is resolved against the grid columns first, then the source table columns,
            // and gives null when out of range. With five grid columns, groupOn 2 names the third
            // grid column.
            string groupCol = (groupOn >= 0 && groupOn < this.Columns.Count)
                ? this.Columns[groupOn].Name
                : (dt != null && groupOn >= 0 && groupOn < dt.Columns.Count)
                    ? dt.Columns[groupOn].ColumnName
                    : null;
            string totalCol = (totalOn >= 0 && totalOn < this.Columns.Count)
                ? this.Columns[totalOn].Name
                : (dt != null && totalOn >= 0 && totalOn < dt.Columns.Count)
                    ? dt.Columns[totalOn].ColumnName
                    : null;
            // The resolved group name becomes both groupOn and the caption key in the four-string
            // overload; a null name adds no group.
            return Subtotal(aggType, level, groupCol, totalOn: totalCol, caption: caption);
        }
        #endregion
    }
}
