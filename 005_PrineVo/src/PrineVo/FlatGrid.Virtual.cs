/*
 * Adds an on-demand (virtual) mode to the grid. BindVirtual hands an IFlatVirtualSource to the
 * grid and turns VirtualMode on. From then on, OnCellValueNeeded and OnCellValuePushed read and
 * write values through VirtualFieldOf, which maps each column to a source field. The source's
 * Reset and RowChanged events are moved onto the UI thread, where they resize or repaint the grid
 * and drop the cached footer totals. Totals are then recomputed on a background task, and a result
 * is kept only if the source and a version counter are unchanged. Row helpers such as GetDataRow,
 * VisibleDataRows and CellTextAt branch between virtual, grouped and plain bound views, and the
 * rest handles cell errors, the combo key hint overlay and progress-bar column registration.
 */
using PrineVo.Controls.Grid;
using MetroFramework.Controls;
using NLog;
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Drawing.Drawing2D;
using System.Data.Common;
using System.Globalization;
using PrineVo.Common;
using System.Linq;
using System.Media;
using System.Threading.Tasks;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        #region Virtual (on-demand) binding

        /// <summary>
        /// Adatforrás a rácshoz virtuális (on-demand) módban: csak az aktuálisan
        /// látható sorokat kéri le a forrásból CellValueNeeded-kor (régi TableAdapter.cs
        /// StartProcess mintára). A forrás tulajdonjogát a grid veszi át (Dispose).
        /// </summary>
        public void BindVirtual(IFlatVirtualSource source)
        {
            // A null source means leaving virtual mode: any current source is unbound and
            // disposed, and DataSource, columns and formatting are left as they are.
            if (source == null)
            {
                UnbindVirtual();
                return;
            }

            // Order matters here. A pending edit is committed before the old source is unhooked
            // and disposed, then grouped virtual mode is left and the normal binding and rows are
            // dropped, so VirtualMode starts from an empty grid.
            EndEdit();
            UnbindVirtual();
            ExitGroupVirtualMode();
            DataSource = null;
            Rows.Clear();

            // From here the grid owns the source and UnbindVirtual disposes it. The add-row
            // setting is saved so UnbindVirtual can restore it, because the virtual grid runs
            // without a new-row placeholder.
            virtualSource = source;
            virtualSavedAllowAdd = AllowUserToAddRows;
            AllowUserToAddRows = false;
            VirtualMode = true;

            // Formatting comes from the colViewMap entries when there are any, and otherwise from
            // the named grid view layout. If neither exists, the columns stay as
            // EnsureColumnsFromDataSource created them.
            EnsureColumnsFromDataSource();
            if (colViewMap.Count > 0)
                FormatGridViewFromDb(colViewMap.Values.ToList());
            else if (!String.IsNullOrEmpty(GridViewName))
                SetFormatGrid(GridViewName, 0);

            // Automatikus rendezést kapott oszlopok ideiglenes programmatic módra váltása,
            // hogy a rendezést a forrás végezze.
            foreach (DataGridViewColumn col in Columns)
            {
                // Only the columns switched here are remembered. UnbindVirtual therefore restores
                // exactly these and leaves alone any column that was already programmatic.
                if (col.SortMode == DataGridViewColumnSortMode.Automatic)
                {
                    col.SortMode = DataGridViewColumnSortMode.Programmatic;
                    virtualProgrammaticSortCols.Add(col);
                }
            }

            // UnbindVirtual detaches these handlers. ResetVirtualRowCount then sets RowCount from
            // the source's Count, starting from zero because Rows was cleared above.
            source.Reset += VirtualSource_Reset;
            source.RowChanged += VirtualSource_RowChanged;
            ApplyAllFilters();
            ResetVirtualRowCount(false);
            AfterFormat();
        }

        public void UnbindVirtual()
        {
            // Does nothing when no source is bound, so calling it twice or before any bind has no
            // effect.
            if (virtualSource == null)
                return;

            EndEdit();
            // The field is cleared before Dispose. Any event the source raises while disposing, or
            // a call already queued by BeginInvoke, then fails the sender check in the handlers
            // and is ignored.
            var source = virtualSource;
            source.Reset -= VirtualSource_Reset;
            source.RowChanged -= VirtualSource_RowChanged;
            virtualSource = null;
            source.Dispose();
            // Rows are cleared while VirtualMode is still on, and only then are the mode and the
            // saved add-row flag restored.
            Rows.Clear();
            VirtualMode = false;
            AllowUserToAddRows = virtualSavedAllowAdd;

            // Virtual módból kilépéskor a programmatic rendezésű oszlopok visszaállítása
            // automatikus rendezésre (a programozott sort-glyph is), különben a normál
            // DataGridView-rendezés kikapcsolva maradna a panelen.
            foreach (DataGridViewColumn col in virtualProgrammaticSortCols)
            {
                // A column is restored only if it still belongs to this grid and is still
                // programmatic. A column that was removed or set to another mode in the meantime
                // is skipped.
                if (ReferenceEquals(col.DataGridView, this) && col.SortMode == DataGridViewColumnSortMode.Programmatic)
                {
                    col.HeaderCell.SortGlyphDirection = SortOrder.None;
                    col.SortMode = DataGridViewColumnSortMode.Automatic;
                }
            }
            virtualProgrammaticSortCols.Clear();
            // Forgetting the sort column means the next bind starts without a remembered
            // direction. Invalidating the totals bumps the version, so any background total
            // computation still running is discarded.
            virtualSortColumn = null;
            InvalidateVirtualTotals();
            Footer?.Invalidate();
        }

        private void VirtualSource_Reset(object sender, EventArgs e)
        {
            // Source events may arrive on a worker thread, so the handler posts itself back to the
            // UI thread and repeats its checks there. The sender check drops late events from a
            // source that has since been replaced or unbound.
            if (IsDisposed || Disposing)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => VirtualSource_Reset(sender, e)));
                return;
            }
            if (!ReferenceEquals(sender, virtualSource))
                return;
            // A Reset may change both the row count and the row order, so the row count is
            // rebuilt; this also clears the totals.
            ResetVirtualRowCount(false);
        }

        private void VirtualSource_RowChanged(object sender, FlatVirtualRowEventArgs e)
        {
            if (IsDisposed || Disposing)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => VirtualSource_RowChanged(sender, e)));
                return;
            }
            if (!ReferenceEquals(sender, virtualSource))
                return;
            // Only one record changed, so the totals are dropped and just that row is repainted.
            // An index outside 0..RowCount-1, for example -1, only refreshes the footer.
            InvalidateVirtualTotals();
            if (e.Index >= 0 && e.Index < RowCount)
                InvalidateRow(e.Index);
            Footer?.Invalidate();
        }

        private void ResetVirtualRowCount(bool recreateRows = false)
        {
            // Totals are invalidated first because any change in row count makes them stale.
            InvalidateVirtualTotals();
            int count = virtualSource?.Count ?? 0;
            // If rows already exist and either a rebuild is requested or the source shrank,
            // RowCount goes to 0 and back so cached rows are discarded; otherwise growth simply
            // appends rows. Example: 100 rows become 40, so the first visible row 70 becomes
            // min(70, 39) = 39, and a current cell in row 50 is not restored.
            if (RowCount > 0 && (recreateRows || count < RowCount))
            {
                // aktuális cella és görgetési pozíció megtartása az újraépítés után
                Point current = CurrentCellAddress;
                int firstRow = FirstDisplayedScrollingRowIndex;
                // An active edit is cancelled rather than committed, because after the reset its
                // row index may point at a different record.
                if (IsCurrentCellInEditMode)
                    CancelEdit();
                EndEdit();
                RowCount = 0;
                RowCount = count;
                if (firstRow >= 0 && count > 0)
                    FirstDisplayedScrollingRowIndex = Math.Min(firstRow, count - 1);
                // The current cell is restored only for a row still in range and a visible column,
                // because DataGridView refuses a hidden cell as CurrentCell.
                if (current.Y >= 0 && current.Y < count && current.X >= 0 && current.X < Columns.Count && Columns[current.X].Visible)
                    CurrentCell = this[current.X, current.Y];
            }
            else if (RowCount != count)
            {
                RowCount = count;
            }
            AdjustRowHeadersWidth();
            Invalidate();
            Footer?.Invalidate();
        }

        /// <summary>
        /// DataPropertyName wins when the source has that field, and the column Name is the
        /// fallback. Example: a column named colQty with DataPropertyName Qty resolves to Qty if
        /// the source has it, else to colQty if the source has that, else null (an unbound column).
        /// </summary>
        private string VirtualFieldOf(int columnIndex)
        {
            if (virtualSource == null || columnIndex < 0 || columnIndex >= Columns.Count)
                return null;
            var col = Columns[columnIndex];
            if (!String.IsNullOrEmpty(col.DataPropertyName) && virtualSource.HasColumn(col.DataPropertyName))
                return col.DataPropertyName;
            return virtualSource.HasColumn(col.Name) ? col.Name : null;
        }

        /// <summary>
        /// Takes a name instead of an index. A grid column name goes through the column mapping
        /// first. A name that is not a grid column, or whose column maps to nothing, is accepted as
        /// a raw source field if the source has it.
        /// </summary>
        private string VirtualFieldOf(string field)
        {
            if (virtualSource == null || String.IsNullOrEmpty(field))
                return null;
            if (Columns.Contains(field))
            {
                var fieldName = VirtualFieldOf(Columns[field].Index);
                if (fieldName != null)
                    return fieldName;
            }
            return virtualSource.HasColumn(field) ? field : null;
        }

        #endregion

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            // base raises CellValueNeeded first, so for mapped columns any value set by
            // subscribers is overwritten below. Unmapped columns keep whatever the subscribers
            // supplied.
            base.OnCellValueNeeded(e);

            // Without a source this override serves only grouped views; a plain VirtualMode grid
            // without groups leaves e.Value untouched.
            if (virtualSource == null)
            {
                // Csoportos nézet: a csoport-fejléc értéke tárolt, adatsor a forrásból.
                if (groupRowItems != null)
                    e.Value = GetGroupCellValue(e.RowIndex, e.ColumnIndex);
                return;
            }
            string fieldName = VirtualFieldOf(e.ColumnIndex);
            if (fieldName != null)
                e.Value = virtualSource.GetValue(e.RowIndex, fieldName);
        }

        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e)
        {
            // As with reading, base raises CellValuePushed before the value is stored.
            base.OnCellValuePushed(e);

            if (virtualSource == null)
            {
                if (groupRowItems != null)      // csoportos: bontás nélkül (swift-group-mode.md)
                {
                    // In a grouped view the value goes to the group storage. A checkbox column is
                    // then repainted as a whole instead of cell by cell, and the footer is
                    // refreshed.
                    PushGroupCellValue(e.RowIndex, e.ColumnIndex, e.Value);
                    // a bontott nézet frissül
                    if (e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count && Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
                        InvalidateColumn(e.ColumnIndex);
                    Footer?.Invalidate();
                }
                return;
            }
            string fieldName = VirtualFieldOf(e.ColumnIndex);
            if (fieldName == null) return;      // pl. custom (unbound) oszlop
            // If SetValue throws, for example on a type or constraint error in the source, the
            // exception is only logged with the field name. The edit is not rejected, and the cell
            // redraws with whatever the source now returns.
            try
            {
                virtualSource.SetValue(e.RowIndex, fieldName, e.Value);
            }
            catch (Exception ex)
            {
                // hiba a forrásba íráskor: csak naplózzuk
                log.Warn("Virtual CellValuePushed {0}: {1}", fieldName, ex.Message);
            }
            InvalidateVirtualTotals();          // a szerkesztett sor aggregátuma érvényét vesztette
            Footer?.Invalidate();
        }

        /// <summary>
        /// Forrás-módosulás a gridben: a virtuális totals cache törlése; a következő
        /// lekérés háttérfeladatban számolja újra.
        /// </summary>
        private void InvalidateVirtualTotals()
        {
            // Bumping the version makes CompleteVirtualTotals discard the result of any
            // computation started earlier. Clearing the dictionary makes the next
            // TryGetVirtualTotal miss and start a new computation.
            virtualTotalsVersion++;
            virtualTotals.Clear();
        }

        private bool TryGetVirtualTotal(string columnName, out double value)
        {
            // On a cache hit the value is returned at once. On a miss the caller gets false and a
            // background run starts; when it finishes it repaints the footer, so the next request
            // hits the cache.
            if (virtualTotals.TryGetValue(columnName, out value))
                return true;
            EnsureVirtualTotalsAsync();
            return false;
        }

        private void EnsureVirtualTotalsAsync()
        {
            // When virtualTotalsTaskVersion already equals virtualTotalsVersion, a run for the
            // current data has been started or has finished. Repeated footer paints therefore do
            // not start duplicate tasks.
            if (virtualSource == null || virtualTotalsTaskVersion == virtualTotalsVersion || IsDisposed || Disposing)
                return;

            var requests = new List<VirtualAggregateRequest>();
            // Entries marked None or Clear give no request, and neither do columns that map to no
            // source field.
            foreach (var pair in aggCols)
            {
                if (pair.Value == FlatAggregate.None || pair.Value == FlatAggregate.Clear)
                    continue;
                var fieldName = VirtualFieldOf(pair.Key);
                if (fieldName != null)
                    requests.Add(new VirtualAggregateRequest
                    {
                        ColumnName = pair.Key,
                        FieldName = fieldName,
                        Aggregate = pair.Value
                    });
            }
            // Group expression columns are always added as expression requests, whether or not
            // they appear in aggCols.
            foreach (var columnName in GroupExpressionColumns())
                requests.Add(new VirtualAggregateRequest
                {
                    ColumnName = columnName,
                    Expression = GetGroupExpression(columnName)
                });
            if (requests.Count == 0)
                return;

            // Source, count and version are captured before Task.Run so the worker reads no grid
            // fields. Count is the smaller of RowCount and the source's Count, so neither is read
            // past its end: RowCount 120 with a source Count of 118 gives 118.
            var version = virtualTotalsVersion;
            var count = Math.Min(RowCount, virtualSource.Count);
            var source = virtualSource;
            // The run is marked as started before the task begins, so further calls return at the
            // version check until the next invalidation.
            virtualTotalsTaskVersion = version;
            Task.Run(() => ComputeVirtualTotals(source, count, requests))
                .ContinueWith(task =>
                {
                    // The continuation runs on a pool thread, and the result is dropped if the
                    // grid is gone or has no handle. If the handle is destroyed between this check
                    // and BeginInvoke, the resulting InvalidOperationException is swallowed.
                    if (IsDisposed || Disposing || !IsHandleCreated)
                        return;

                    try
                    {
                        BeginInvoke(new Action(() => CompleteVirtualTotals(source, version, task)));
                    }
                    catch (InvalidOperationException) { }
                }, TaskScheduler.Default);
        }

        private static Dictionary<string, double> ComputeVirtualTotals(
            IFlatVirtualSource source,
            int count,
            List<VirtualAggregateRequest> requests)
        {
            // Result keys compare without regard to case. An expression is evaluated with a
            // resolver that streams the first count values of a field, or an empty sequence for an
            // unknown field. The bool returned by TryEvaluate is not checked, so whatever value it
            // outputs is stored.
            var result = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            foreach (var request in requests)
            {
                double value;
                if (!String.IsNullOrEmpty(request.Expression))
                    FlatGroupExpression.TryEvaluate(
                        request.Expression,
                        field => source.HasColumn(field) ? VirtualSourceValues(source, field, count) : Enumerable.Empty<object>(),
                        out value);
                else
                {
                    // Percent needs the column sum as its base, so a Sum pass runs first and is
                    // passed as the third argument; other aggregates get 0. For Percent the field
                    // is therefore read twice.
                    double avg = request.Aggregate == FlatAggregate.Percent
                        ? FlatAggregateCalculator.Compute(FlatAggregate.Sum, VirtualSourceValues(source, request.FieldName, count), 0)
                        : 0;
                    value = FlatAggregateCalculator.Compute(
                        request.Aggregate,
                        VirtualSourceValues(source, request.FieldName, count),
                        avg);
                }
                result[request.ColumnName] = value;
            }
            return result;
        }

        private static IEnumerable<object> VirtualSourceValues(IFlatVirtualSource source, string field, int count)
        {
            // The values are produced lazily. Each GetValue runs on the worker thread, rows 0 to
            // count-1, as the calculator enumerates them.
            for (var i = 0; i < count; i++)
                yield return source.GetValue(i, field);
        }

        private void CompleteVirtualTotals(
            IFlatVirtualSource source,
            int version,
            Task<Dictionary<string, double>> task)
        {
            // The result is stale if the source was rebound or the version moved on. It is
            // dropped, but the footer still repaints; its next request misses the cache and,
            // because the task version no longer matches, a new run starts.
            if (!ReferenceEquals(source, virtualSource) || version != virtualTotalsVersion)
            {
                Footer?.Invalidate();
                return;
            }

            // On failure the error is logged and nothing is cached. The task version still
            // matches, so no retry happens until the next invalidation.
            if (task.IsFaulted)
            {
                log.Warn("Virtual footer aggregate error: {0}", task.Exception?.GetBaseException().Message);
                Footer?.Invalidate();
                return;
            }

            // The results are merged into the cache and the footer repaints to show them.
            foreach (var pair in task.Result)
                virtualTotals[pair.Key] = pair.Value;
            Footer?.Invalidate();
        }

        protected override void OnCellErrorTextNeeded(DataGridViewCellErrorTextNeededEventArgs e)
        {
            base.OnCellErrorTextNeeded(e);
            // Error text already set by base or by subscribers takes precedence. Otherwise the
            // column error of the source DataRow is shown, and an unmapped column does not look up
            // a row at all.
            if (virtualSource == null || !String.IsNullOrEmpty(e.ErrorText))
                return;
            var field = VirtualFieldOf(e.ColumnIndex);
            var row = field != null ? virtualSource.GetRow(e.RowIndex) : null;
            if (row != null && row.HasErrors)
                e.ErrorText = row.GetColumnError(field);
        }

        /// <summary>
        /// Virtuális módban a kattintott oszlop szerinti programozott
        /// rendezés (a forrás Sort-ja újra + az aktív sor követése).
        /// </summary>
        private void VirtualSortByColumn(int columnIndex)
        {
            // Only a column that maps to a source field and is not NotSortable can be sorted.
            if (virtualSource == null || columnIndex < 0 || columnIndex >= Columns.Count)
                return;
            var col = Columns[columnIndex];
            var fieldName = VirtualFieldOf(columnIndex);
            if (fieldName == null || col.SortMode == DataGridViewColumnSortMode.NotSortable)
                return;

            EndEdit();
            // Clicking the current sort column flips its direction, and any other column starts
            // ascending. Example: clicking Qty three times gives ASC, then DESC, then ASC.
            bool descending = ReferenceEquals(virtualSortColumn, col) && !virtualSortDescending;
            // The current record is captured as a DataRow because its index changes once the
            // source re-sorts.
            var currentRow = GetDataRow(CurrentCellAddress.Y);
            int currentColumn = CurrentCellAddress.X;

            // The field name is bracketed with any ']' doubled, the DataView sort escaping: a
            // field named Net]Price becomes "[Net]]Price] ASC".
            virtualSource.Sort = "[" + fieldName.Replace("]", "]]") + "]" + (descending ? " DESC" : " ASC");

            virtualSortColumn = col;
            virtualSortDescending = descending;
            // The glyphs on all other sortable columns are cleared so only one column shows a
            // direction.
            foreach (DataGridViewColumn c in Columns)
                if (!ReferenceEquals(c, col) && c.SortMode != DataGridViewColumnSortMode.NotSortable)
                    c.HeaderCell.SortGlyphDirection = SortOrder.None;
            col.HeaderCell.SortGlyphDirection = descending ? SortOrder.Descending : SortOrder.Ascending;

            // A rendezés után az aktuális sor (a szerkesztett rekorddal együtt) tovább-lép
            // az új pozíciójába (régi TableAdapter.DataView_ListChanged sortIx mintára).
            if (currentRow != null && currentColumn >= 0)
            {
                // IndexOf gives the record's new position. If the record is gone or its position
                // is outside the rows, the current cell stays where it was.
                int newIndex = virtualSource.IndexOf(currentRow);
                if (newIndex >= 0 && newIndex < RowCount && Columns[currentColumn].Visible)
                    CurrentCell = Rows[newIndex].Cells[currentColumn];
            }
            Invalidate();
        }

        private DataView PlainBoundView()
        {
            // Returns a DataView only when the grid's rows map onto the view's rows. That needs no
            // virtual source, no grouped view and no DataMember, and a data source that is a
            // DataView, a DataTable (through its DefaultView) or a BindingSource without a
            // DataMember whose list is a DataView.
            if (virtualSource != null || IsGroupedView || !String.IsNullOrEmpty(DataMember))
                return null;
            var view = base.DataSource as DataView;
            if (view == null && base.DataSource is DataTable table)
                view = table.DefaultView;
            if (view == null && base.DataSource is BindingSource bindingSource
                && String.IsNullOrEmpty(bindingSource.DataMember))
                view = bindingSource.List as DataView;
            // nem klónozott (group-expanded) DataView-n a grid sorai nem 1:1 (üres
            // DataView-nél Rows.Count == 1) – ilyenkor a ciklusos utak maradnak
            if (view != null && Rows.Count != view.Count && Rows.Count != view.Count + 1)
                return null;
            return view;
        }

        private string BoundFieldOf(DataView view, string colName)
        {
            // Returns the column's DataPropertyName only if the view's table has a column of that
            // name; unbound or unknown columns give null.
            if (view == null || view.Table == null || String.IsNullOrEmpty(colName) || !Columns.Contains(colName))
                return null;
            var fieldName = Columns[colName].DataPropertyName;
            return !String.IsNullOrEmpty(fieldName) && view.Table.Columns.Contains(fieldName) ? fieldName : null;
        }

        /// <summary>
        /// SharedRow reads the row's Tag without unsharing the row. Group header rows are the ones
        /// tagged with FlatGroupRowInfo.
        /// </summary>
        private bool IsGroupRowIndex(int rowIndex) =>
            Rows.SharedRow(rowIndex).Tag is FlatGroupRowInfo;

        /// <summary>
        /// Az adott sor adatrekordja.
        /// Virtuális sornál: a forrás sorrekordja.
        /// </summary>
        public DataRow GetDataRow(int rowIndex)
        {
            // In virtual mode the index goes straight to the source, with no range check against
            // RowCount.
            if (virtualSource != null)
                return virtualSource.GetRow(rowIndex);
            if (rowIndex < 0 || rowIndex >= Rows.Count)
                return null;
            // csoportos nézet: adatsor a forrás DataTable-ból; csoport-fejléc: null
            if (groupRowItems != null)
                return GroupDataRowAt(rowIndex);
            // Egyszerű kötött nézet: a sor a DataView-pozíció szerint.
            var view = PlainBoundView();
            // The NewRow and indexes beyond the view's count give null. Example: a 10-row view
            // with adding enabled has Rows.Count 11, and index 10 is the NewRow, so it returns
            // null.
            if (view != null)
                return rowIndex != NewRowIndex && rowIndex < view.Count ? view[rowIndex].Row : null;
            // Egyéb esetben: a sorhoz kötött rekord; csoportosnál a Rows[]-sorrend a
            // fejlécek miatt NEM a view-sorrend.
            return ExtractDataRow(Rows[rowIndex]);
        }

        /// <summary>
        /// True, ha az adott index valódi adatsor: nem a NewRow és nem csoport-fejléc.
        /// Virtuálisban: minden 0..RowCount-1 sor.
        /// </summary>
        private bool IsDataRowIndex(int rowIndex)
        {
            if (virtualSource != null)
                return rowIndex >= 0 && rowIndex < RowCount;
            if (rowIndex < 0 || rowIndex >= Rows.Count)
                return false;
            return rowIndex != NewRowIndex && !IsGroupRowIndex(rowIndex);
        }

        /// <summary>
        /// In a plain bound view the rows are read directly from the view, skipping the uncommitted
        /// new row. Otherwise the method walks the visible data indexes and drops any row without a
        /// DataRow.
        /// </summary>
        public IEnumerable<DataRow> VisibleDataRows()
        {
            var view = PlainBoundView();
            if (view != null)
            {
                // nem-csoportos kötött nézet: közvetlenül a view-ból, az új sor kihagyásával
                foreach (DataRowView drv in view)
                    if (!drv.IsNew)
                        yield return drv.Row;
                yield break;
            }
            foreach (var i in VisibleDataRowIndexes())
            {
                var dr = GetDataRow(i);
                if (dr != null)
                    yield return dr;
            }
        }

        /// <summary>
        /// Látható adatsorok indexei: virtuálisban 0..RowCount-1,
        /// különben a NewRow/csoport-fejléc kizárásával.
        /// </summary>
        private IEnumerable<int> VisibleDataRowIndexes()
        {
            if (virtualSource != null)
            {
                // Count is read once, so the range stays fixed even if RowCount changes while the
                // caller is still enumerating.
                for (int i = 0, count = RowCount; i < count; i++)
                    yield return i;
                yield break;
            }
            // Hidden rows are skipped along with the NewRow and group headers. GetRowState reads
            // the row state without unsharing the row.
            for (int i = 0; i < Rows.Count; i++)
                if (i != NewRowIndex
                    && (Rows.GetRowState(i) & DataGridViewElementStates.Visible) != 0
                    && !IsGroupRowIndex(i))
                    yield return i;
        }

        private object CellValueAt(int rowIndex, DataGridViewColumn col)
        {
            // The value comes from the mapped source field in virtual mode, from the group storage
            // in a grouped view, and from the cell's own Value otherwise.
            if (virtualSource != null)
            {
                var fieldName = VirtualFieldOf(col.Index);
                return fieldName != null ? virtualSource.GetValue(rowIndex, fieldName) : null;
            }
            if (groupRowItems != null)  // csoportos: a bontott nézet cella-értéke (swift-group-mode.md)
                return GetGroupCellValue(rowIndex, col.Index);
            return Rows[rowIndex].Cells[col.Index].Value;
        }

        private string CellTextAt(int rowIndex, DataGridViewColumn col)
        {
            // Outside virtual mode the grid's FormattedValue is used. In virtual mode the text is
            // built by hand: the column's format, else the grid's default format, applied in the
            // current culture.
            if (virtualSource == null)
                return Rows[rowIndex].Cells[col.Index].FormattedValue?.ToString() ?? String.Empty;
            var value = CellValueAt(rowIndex, col);
            if (value == null || value == DBNull.Value)
                return String.Empty;
            // Az oszlop-stílus formátuma, ennek hiányában a rács alapértelmezett formátuma
            var format = col.DefaultCellStyle?.Format;
            if (String.IsNullOrEmpty(format)) format = DefaultCellStyle?.Format;
            // A format string the value rejects throws FormatException, and the code falls back to
            // plain Convert.ToString. Example: 1234.5 with format N2 gives "1,234.50" in an
            // English culture.
            if (!String.IsNullOrEmpty(format) && value is IFormattable fmt)
            {
                try
                {
                    return fmt.ToString(format, CultureInfo.CurrentCulture);
                }
                catch (FormatException) { }
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private void ApplyVirtualCellColor(DataGridViewCellFormattingEventArgs e)
        {
            if (virtualSource == null || e.CellStyle == null || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            // a színszabályok mezőértékei a forrásból
            int rowIndex = e.RowIndex;
            // Colour rules resolve field names with VirtualFieldOf and read their values from the
            // source for the row being formatted. The row index is copied into a local, so the
            // lambda captures that instead of e.
            ApplyCellColorRules(
                e,
                VirtualFieldOf,
                field => virtualSource.GetValue(rowIndex, field));
        }

        #region Cell Error handling

        // SetCellError writes the error to the source DataRow, falling back to
        // grid-side DataGridViewCell.ErrorText if no source DataRow is available.

        public void SetCellError(int rowIndex, string colName, string message)
        {
            // The range check uses Rows.Count, which in virtual mode equals RowCount.
            if (rowIndex < 0 || rowIndex >= Rows.Count || String.IsNullOrEmpty(colName))
                return;
            if (!Columns.Contains(colName))
                return;

            DataRow dr = GetDataRow(rowIndex);
            string boundField = Columns[colName].DataPropertyName;

            // When the column's DataPropertyName exists in the row's table, the error is written
            // to the DataRow and moves with the record on sorting; otherwise it goes on the grid
            // cell. A null message becomes an empty string, which clears the error.
            if (dr != null && !String.IsNullOrEmpty(boundField) && dr.Table.Columns.Contains(boundField))
                dr.SetColumnError(boundField, message ?? String.Empty);
            else
                Rows[rowIndex].Cells[colName].ErrorText = message ?? String.Empty;

            InvalidateCell(Columns[colName].Index, rowIndex);
        }

        /// <summary>
        ///  Get the error on cell, reading from the source DataRow first, then
        /// falling back to DataGridViewCell.ErrorText.
        /// </summary>
        public string GetCellError(int rowIndex, string colName)
        {
            if (rowIndex < 0 || rowIndex >= Rows.Count || String.IsNullOrEmpty(colName))
                return String.Empty;
            if (!Columns.Contains(colName))
                return String.Empty;

            DataRow dr = GetDataRow(rowIndex);
            string boundField = Columns[colName].DataPropertyName;

            // Makes the same DataRow-or-cell choice as SetCellError, so an error written by one is
            // read back by the other.
            if (dr != null && !String.IsNullOrEmpty(boundField) && dr.Table.Columns.Contains(boundField))
                return dr.GetColumnError(boundField);

            return Rows[rowIndex].Cells[colName].ErrorText;
        }

        public void ClearCellErrors()
        {
            // Clears the errors of every row in Table that has any.
            if (Table != null)
            {
                foreach (DataRow dr in Table.Rows)
                    if (dr.HasErrors)
                        dr.ClearErrors();
            }

            IEnumerable<DataGridViewRow> newRows;
            // Cell ErrorText is cleared only where errors can sit on grid cells. That means no
            // rows in virtual mode, only the NewRow in a plain bound view, and otherwise the rows
            // without a DataBoundItem.
            if (IsVirtual)  // soha nincs Rows-sorhiba
                newRows = Enumerable.Empty<DataGridViewRow>();
            else if (PlainBoundView() != null)  // kötött nézet: cella-hiba csak a NewRow-n lehet
                newRows = NewRowIndex >= 0 ? new[] { Rows[NewRowIndex] } : Enumerable.Empty<DataGridViewRow>();
            else
                newRows = Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem == null);
            foreach (DataGridViewRow row in newRows)
                foreach (DataGridViewCell cell in row.Cells)
                    cell.ErrorText = String.Empty;

            Invalidate();
        }

        private void PaintCellError(DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= Rows.Count)
                return;

            // Group header rows never show an error marker.
            if (Rows[e.RowIndex].Tag is FlatGroupRowInfo)
                return;

            if (String.IsNullOrEmpty(e.ErrorText))
                return;

            // The default cell error icon is masked out here
            // (DataGridViewPaintParts.ErrorIcon); the triangle below replaces it.
            // The cell-content paint must run separately; otherwise we lose
            // the entire cell painting (background fallback colour, etc.).
            if (!e.Handled)
            {
                // The cell is painted without the default error icon, and the triangle below is
                // drawn over it.
                e.Paint(e.ClipBounds, e.PaintParts & ~DataGridViewPaintParts.ErrorIcon);
                e.Handled = true;
            }

            // The triangle's side is a third of the cell height, kept within 5..8 pixels. A
            // 22-pixel row gives 7, a 12-pixel row gives 5 (4 raised to 5), and a 30-pixel row
            // gives 8; it sits in the top-right corner.
            int triSize = Math.Min(8, Math.Max(5, e.CellBounds.Height / 3));
            Rectangle bounds = e.CellBounds;
            Point[] tri = new Point[]
            {
                new Point(bounds.Right - 1 - triSize, bounds.Top),
                new Point(bounds.Right - 1, bounds.Top),
                new Point(bounds.Right - 1, bounds.Top + triSize)
            };

            using (SolidBrush brush = new SolidBrush(CellErrorColor))
            {
                e.Graphics.FillPolygon(brush, tri);
            }
        }

        private void FlatGrid_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= Rows.Count)
                return;

            // An error text takes precedence; the combo hint tooltip appears only on the current
            // row when there is no error.
            string err = Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText;
            if (!String.IsNullOrEmpty(err))
                e.ToolTipText = err;
            else if (e.RowIndex == CurrentCellAddress.Y && IsComboKeyHintCell(e.RowIndex, e.ColumnIndex))
                e.ToolTipText = ComboKeyHint.ToolTip;
        }

        private Font ComboKeyHintFont
        {
            get
            {
                // The font is created on first use from the grid's Font and cached until
                // DisposeComboKeyDownIndicator releases it.
                if (comboKeyHintFont == null)
                    comboKeyHintFont = ComboKeyHint.CreateFont(Font);
                return comboKeyHintFont;
            }
        }

        private bool IsComboKeyHintCell(int rowIndex, int columnIndex)
        {
            // A hint applies only to an editable data cell with a combo key-down hook. The grid,
            // row, column or kept-read-only cell must not be read-only, and the row must be
            // neither the NewRow nor a group header.
            if (ReadOnly || rowIndex < 0 || rowIndex >= Rows.Count || columnIndex < 0 || columnIndex >= Columns.Count)
                return false;
            DataGridViewRow row = Rows[rowIndex];
            DataGridViewColumn col = Columns[columnIndex];
            if (row.IsNewRow || row.Tag is FlatGroupRowInfo || row.ReadOnly || col.ReadOnly || IsKeptReadOnly(rowIndex, columnIndex))
                return false;
            return HasComboKeyDownHook(col.Name);
        }

        private bool ShouldShowComboKeyDownIndicator(int rowIndex, int columnIndex)
        {
            // The editor overlay shows only while the current cell is in edit mode and is itself a
            // hint cell.
            return IsCurrentCellInEditMode
                && CurrentCell != null
                && CurrentCell.RowIndex == rowIndex
                && CurrentCell.ColumnIndex == columnIndex
                && IsComboKeyHintCell(rowIndex, columnIndex);
        }

        private bool HasAnyComboKeyHintColumn()
        {
            // Lets InvalidateComboKeyHintRows skip its repaint when no visible, editable column
            // has a hook.
            foreach (DataGridViewColumn col in Columns)
                if (col.Visible && !col.ReadOnly && HasComboKeyDownHook(col.Name))
                    return true;
            return false;
        }

        private void PaintComboKeyHint(DataGridViewCellPaintingEventArgs e)
        {
            // The hint is painted only in the current row.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex != CurrentCellAddress.Y || !IsComboKeyHintCell(e.RowIndex, e.ColumnIndex))
                return;
            if (!e.Handled)
            {
                // The whole cell is painted first and the hint is drawn on top of it.
                e.Paint(e.ClipBounds, e.PaintParts);
                e.Handled = true;
            }
            ComboKeyHint.Draw(e.Graphics, e.CellBounds, this.GetDeviceDpi(), ComboKeyHintFont);
        }

        private void InvalidateComboKeyHintRows(int previousRow, int currentRow)
        {
            if (!HasAnyComboKeyHintColumn())
                return;
            // The row left and the row entered are both repainted so the hint follows the current
            // row. When they are the same row, it is repainted once.
            if (previousRow >= 0 && previousRow < Rows.Count)
                InvalidateRow(previousRow);
            if (currentRow >= 0 && currentRow < Rows.Count && currentRow != previousRow)
                InvalidateRow(currentRow);
        }

        private void ShowComboKeyDownEditorIndicator(Control editingControl)
        {
            // The overlay is hidden first, so one left over from a previous edit does not stay
            // visible when any check below fails.
            HideComboKeyDownEditorIndicator();
            if (editingControl == null || editingControl.IsDisposed || !IsCurrentCellInEditMode || !ReferenceEquals(EditingControl, editingControl) || CurrentCell == null)
                return;
            if (!ShouldShowComboKeyDownIndicator(CurrentCell.RowIndex, CurrentCell.ColumnIndex))
                return;

            if (comboKeyDownIndicatorOverlay == null || comboKeyDownIndicatorOverlay.IsDisposed)
            {
                // The label is created once and reused across edits until
                // DisposeComboKeyDownIndicator releases it.
                comboKeyDownIndicatorOverlay = new Label
                {
                    AutoSize = false,
                    BorderStyle = BorderStyle.None,
                    BackColor = ComboKeyHint.BackColor,
                    Text = String.Empty,
                    TabStop = false
                };
                comboKeyDownIndicatorOverlay.Paint += delegate(object sender, PaintEventArgs args)
                {
                    Label overlay = (Label)sender;
                    ComboKeyHint.DrawMark(args.Graphics, overlay.ClientRectangle, ComboKeyHintFont);
                };
                comboKeyDownIndicatorOverlay.MouseDown += delegate(object sender, MouseEventArgs args)
                {
                    // Clicking the overlay sends focus back to the editing control instead of
                    // leaving it on the label.
                    attachedEditingControl?.Focus();
                };
            }

            // The overlay goes into the editing control's parent so that its bounds share the
            // coordinate space of editingControl.Bounds. It is moved whenever that parent changes.
            Control host = editingControl.Parent;
            if (host == null || host.IsDisposed)
                return;
            if (!ReferenceEquals(comboKeyDownIndicatorOverlay.Parent, host))
                host.Controls.Add(comboKeyDownIndicatorOverlay);
            // The tooltip is created once, bound to the reused overlay.
            if (comboKeyDownIndicatorToolTip == null)
            {
                comboKeyDownIndicatorToolTip = new ToolTip();
                comboKeyDownIndicatorToolTip.SetToolTip(comboKeyDownIndicatorOverlay, ComboKeyHint.ToolTip);
            }
            comboKeyDownIndicatorOverlay.Bounds = ComboKeyHint.Bounds(editingControl.Bounds, this.GetDeviceDpi());
            comboKeyDownIndicatorOverlay.Visible = true;
            // BringToFront keeps the overlay above the editing control inside the same host.
            comboKeyDownIndicatorOverlay.BringToFront();
        }

        private void HideComboKeyDownEditorIndicator()
        {
            if (comboKeyDownIndicatorOverlay != null && !comboKeyDownIndicatorOverlay.IsDisposed)
                comboKeyDownIndicatorOverlay.Visible = false;
        }

        private void DisposeComboKeyDownIndicator()
        {
            // Releases the tooltip, overlay and font. Each one is created again on demand the next
            // time it is needed.
            if (comboKeyDownIndicatorToolTip != null)
            {
                comboKeyDownIndicatorToolTip.Dispose();
                comboKeyDownIndicatorToolTip = null;
            }
            if (comboKeyDownIndicatorOverlay != null)
            {
                comboKeyDownIndicatorOverlay.Dispose();
                comboKeyDownIndicatorOverlay = null;
            }
            if (comboKeyHintFont != null)
            {
                comboKeyHintFont.Dispose();
                comboKeyHintFont = null;
            }
        }

        #endregion

        // === Progressbar rendering ===
        public FlatGrid WithProgressBar(string colName, double maximum = 100)
        {
            // Registration is by column name, so it can come before the column exists. A maximum
            // of 0 or less removes the entry, and only an existing column is repainted.
            if (String.IsNullOrEmpty(colName))
                return this;
            if (maximum <= 0)
                progressColumns.Remove(colName);
            else
                progressColumns[colName] = maximum;
            if (Columns.Contains(colName))
                InvalidateColumn(Columns[colName].Index);
            return this;
        }
    }
}
