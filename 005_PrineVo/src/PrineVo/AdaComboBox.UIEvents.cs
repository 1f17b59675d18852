/*
 * Manages the bound table, the grid columns, value resolution and form-mode handling.
 * DoSetDataSource swaps the table, optionally adds a blank first row, and disposes the replaced
 * table only when the combo owns it. Column views come from a fallback chain and are turned into
 * grid columns and the popup width. TryCommitLoadedValue, SetEditValue (through StartEditGrid) and
 * LoadByValue resolve a code to a row, fetching by value when the list lacks it, and
 * BindUnresolvedValue keeps an unmatched code visible. Form-mode callbacks switch editing and
 * fetch suppression and start list loads.
 */
using TalriRo;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using PrineVo.Menus;
using Sydara.Lookups;
using MetroFramework.Controls;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class SydaraComboBox
    {
        // Holds the last loaded data table reference for disposal
        DataTable _DataSource;
        /// <summary>
        /// True when the current table came from a load here. Tables given through the DataSource
        /// property are bound with ownsTable false and are never disposed by the combo.
        /// </summary>
        private bool _ownsDataSource;
        /// <summary>
        /// Data source of the dropdown grid; all filtering is done through its Filter.
        /// </summary>
        BindingSource _BindingSource;

        #region Datasource        
        /// <summary>
        /// With aaInsertRowNull, a blank row is added to the passed table: as the only row of an
        /// empty table, or at index 0 unless the first row already has an empty code. The table is
        /// changed in place. Errors are logged and binding continues.
        /// </summary>
        private void DoSetDataSource(DataTable table, bool ownsTable = false)
        {
            try
            {
                if (aaInsertRowNull && table != null)
                {
                    if (table.Rows.Count <= 0)
                    {
                        var row = table.NewRow();
                        CoreCols.SetValue(ValueColumnName, row, "");
                        CoreCols.SetValue(DisplayColumnName, row, "");
                        table.Rows.Add(row);
                    }
                    else
                    {
                        string val = CoreCols.GetString(ValueColumnName, table.Rows[0]);
                        if (String.IsNullOrEmpty(val))
                        {
                            var row = table.NewRow();
                            CoreCols.SetValue(ValueColumnName, row, "");
                            CoreCols.SetValue(DisplayColumnName, row, "");
                            table.Rows.InsertAt(row, 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Insert empty error: {0}", ex.Message);
            }
            DataTable previousTable = _DataSource;
            // The old table is disposed only when owned, present and actually replaced. Re-binding
            // the same table keeps its ownership flag, as the next assignment shows.
            bool disposePrevious = _ownsDataSource &&
                previousTable != null &&
                !ReferenceEquals(previousTable, table);
            if (!ReferenceEquals(previousTable, table))
            {
                // A new table may have other columns, so the cached filter columns are rebuilt on
                // next use.
                FilterColumns.Clear();
            }
            _DataSource = table;
            _ownsDataSource = ownsTable || (ReferenceEquals(previousTable, table) && _ownsDataSource);
            _BindingSource.Sort = null;
            // This method is also reached from non-UI code paths, so the binding assignment is
            // marshalled to the grid's thread.
            if (dropdown.g.InvokeRequired)
            {
                dropdown.g.Invoke(new MethodInvoker(() =>
                {
                    _BindingSource.DataSource = table;
                }));
            }
            else
            {
                _BindingSource.DataSource = table;
            }
            if (disposePrevious)
            {
                // A selected row that belongs to the table about to be disposed is dropped first.
                if (_SelectedRow != null && ReferenceEquals(_SelectedRow.Table, previousTable))
                {
                    _SelectedRow = null;
                }
                previousTable.Dispose();
            }
            ScrollRow();
        }
        /// <summary>
        /// Reads the grid's first displayed row and assigns it back when it is still within the row
        /// count, on the grid's thread. Grid exceptions are ignored.
        /// </summary>
        private void ScrollRow()
        {
            if (dropdown == null || !dropdown.Visible) return;
            int scrollRow = -1;
            if (dropdown.g.InvokeRequired)
            {
                dropdown.g.Invoke(new MethodInvoker(() =>
                {
                    if (dropdown.g != null && dropdown.g.IsHandleCreated)
                    {
                        try { scrollRow = dropdown.g.FirstDisplayedScrollingRowIndex; }
                        catch { }
                    }
                    if (scrollRow >= 0 && dropdown != null && dropdown.g != null && scrollRow < dropdown.g.RowCount)
                    {
                        try { dropdown.g.FirstDisplayedScrollingRowIndex = scrollRow; }
                        catch { }
                    }
                }));
            }
            else
            {
                if (dropdown.g != null && dropdown.g.IsHandleCreated)
                {
                    try { scrollRow = dropdown.g.FirstDisplayedScrollingRowIndex; }
                    catch { }
                }
                if (scrollRow >= 0 && dropdown != null && dropdown.g != null && scrollRow < dropdown.g.RowCount)
                {
                    try { dropdown.g.FirstDisplayedScrollingRowIndex = scrollRow; }
                    catch { }
                }
            }
        }
        #endregion

        /// <summary>
        /// Set by SetClearOnShow; consumed by the next key release in the code box, which then
        /// empties the box.
        /// </summary>
        bool _ClearOnShow;

        #region Column Definitions
        /// <summary>
        /// Column views of the last render. defaultColView holds the views given by WithColumns or
        /// WithHeaderWidth, one step of the fallback chain.
        /// </summary>
        List<ColView> _columns = new List<ColView>();
        List<ColView> defaultColView = new List<ColView>();

        /// <summary>
        /// Default name for to read and save default combolist col view
        /// </summary>
        string defaultComboKey = null;

        /// <summary>
        /// Second key under which the view provider is asked for column views when GridName has
        /// none.
        /// </summary>
        public void WithComboKey(string key)
        {
            defaultComboKey = key;
        }

        public void WithColumns(string colNames, string colHeaders, string colWidths)
        {
            defaultColView = SydaraLookup.WithCols(colNames, colHeaders, colWidths);
        }

        public void WithHeaderWidth(string colHeaders, string colWidths)
        {
            defaultColView = SydaraLookup.WithColsDefault(colHeaders, colWidths);
        }

        // Show grid settings
        public DataTable GetSettingColumns()
        {
            // Reads saved settings for this form and combo. When none exist, the fallback chain
            // builds them, they are saved, and then read again. Otherwise hidden columns of the
            // current render are appended as extra rows.
            string g = GridName;
            DataTable dt = GridDefDb.GetSettingComboGrid(g);

            if (DataUtil.IsEmpty(dt))
            {
                _columns = GetColViews();

                GridDefDb.SaveGridView(GridName, _columns, false);
                dt = GridDefDb.GetSettingComboGrid(g);
            }
            else
            {
                foreach (ColView c in _columns.Where(c => !c.Visible))
                {
                    DataRow dr = dt.NewRow();
                    dr["ColName"] = c.ColName;
                    dr["DisplayIndex"] = c.DisplayIndex;
                    dr["Title"] = c.Title;
                    dr["ColSize"] = c.ColSize;
                    dr["Format"] = c.Format;
                    dr["Visible"] = c.Visible;

                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        /// <summary>
        /// The first non-empty source wins: view provider by GridName, then by defaultComboKey, the
        /// lookup, defaultColView, the stored grid definition, the code/name default when there is
        /// no table or it has exactly two columns, and finally views derived from the table. The
        /// defaultColView copy is a new list whose ColView items are the same objects.
        /// </summary>
        private List<ColView> GetColViews()
        {
            List<ColView> cols = Forms.ViewProvider.Instance?.GetComboCol(GridName);
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }
            if (defaultComboKey != null)
            {
                cols = Forms.ViewProvider.Instance?.GetComboCol(defaultComboKey);
            }
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }
            if (Lookup != null)
            {
                cols = Lookup.GetColViews();
            }
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }
            if (defaultColView.Count > 0)
            {
                return new List<ColView>(defaultColView);
            }
            cols = GridDefDb.GetComboGrid(GridName);
            if (cols != null && cols.Count > 0)
            {
                return cols;
            }
            if (_DataSource == null || _DataSource.Columns.Count == 2)
            {
                return SydaraLookup.GetDefaultCodeName();
            }
            return SydaraLookup.GetFromTable(_DataSource);
        }

        /// <summary>
        /// Returns fresh ColView objects, so callers can change them without touching _columns.
        /// </summary>
        public List<ColView> ToColViews()
        {
            return _columns.Select(c => new ColView
            {
                DisplayIndex = c.DisplayIndex,
                ColName = c.ColName,
                ColSize = c.ColSize,
                Title = c.Title,
                Format = c.Format,
                Visible = c.Visible
            }).ToList();
        }

        /// <summary>
        /// Forgets the current views and renders again through the fallback chain.
        /// </summary>
        public void ReloadColumns()
        {
            _columns.Clear();
            DoRenderGrid();
        }
        /// <summary>
        /// Rendering must happen on the grid's thread; errors are logged.
        /// </summary>
        private void DoRenderGrid()
        {
            try
            {
                MetroGrid g = dropdown.g;
                if (g.InvokeRequired)
                {
                    g.Invoke(new MethodInvoker(() =>
                    {
                        RenderGridInternal();
                    }));
                }
                else RenderGridInternal();
            }
            catch (Exception ex)
            {
                log.Error("Error render combo: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Popup width is 50 plus the widths of visible columns. Example: visible columns of 100
        /// and 200 give 350. A size of 0 or less becomes 100. UseStatus hides every column. With no
        /// views, the grid generates columns itself.
        /// </summary>
        private void RenderGridInternal()
        {
            MetroGrid g = dropdown.g;
            _columns = GetColViews();
            if (_columns != null && _columns.Count > 0)
            {
                g.AutoGenerateColumns = false;
                g.Columns.Clear();

                _DropDownWidth = 50;
                foreach (var c in _columns.OrderBy(c => c.DisplayIndex))
                {
                    var textCol = new DataGridViewTextBoxColumn
                    {
                        Name = c.ColName,
                        DataPropertyName = c.ColName,
                        HeaderText = (String.IsNullOrEmpty(c.Title) ? c.ColName : c.Title),
                        Width = (c.ColSize <= 0 ? 100 : c.ColSize),
                        Visible = c.Visible
                    };

                    if (UseStatus)
                    {
                        textCol.Visible = false;
                    }
                    if (!String.IsNullOrEmpty(c.Format))
                    {
                        textCol.DefaultCellStyle.Format = c.Format;
                    }
                    g.Columns.Add(textCol);

                    if (textCol.Visible)
                    {
                        _DropDownWidth += textCol.Width;
                    }
                }
                // Tính tổng chiều rộng các cột
                int totalcolumnwidth = _columns.Where(c => c.Visible).Sum(c => c.ColSize);
                // The sum uses the configured ColSize values. When it is below the grid width, the
                // last visible column is widened to fill the gap, minus 5, and the new width is
                // stored back. Example: grid 400, total 300, last column 200 gives 400 - 300 + 200
                // - 5 = 295.
                if (totalcolumnwidth < g.Width && g.Columns.Count > 0)
                {
                    // Gán thêm kích thước = tổng kích thước gird - tổng kích shước cột
                    var textCol = g.Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
                    if (textCol != null)
                    {
                        int w_ = textCol.Width;
                        textCol.Width = g.Width - totalcolumnwidth + w_ - 5;
                        // Cập nhật lại col
                        var vcol = _columns.LastOrDefault(c => c.Visible);
                        if (vcol != null)
                        {
                            vcol.ColSize = textCol.Width;
                        }

                    }
                }
            }
            else
            {
                g.AutoGenerateColumns = true;
            }

            // Cells can be changed only by code, never typed into.
            g.EditMode = DataGridViewEditMode.EditProgrammatically;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Empty always counts as confirmed. Otherwise the selected item, preview or committed,
        /// must hold exactly this value.
        /// </summary>
        public bool IsValueConfirmed(string value)
        {
            return String.IsNullOrEmpty(value) || _SelectedItem != null && String.Equals(_SelectedItem.Value, value, StringComparison.Ordinal);
        }

        /// <summary>
        /// Bumping the generation makes OnDataFetched treat any running result as stale and dispose
        /// it. Clearing the active id and text stops the next request for the same text from being
        /// skipped as a duplicate.
        /// </summary>
        public void CancelPendingFetch()
        {
            Interlocked.Increment(ref _fetchGeneration);
            _activeFetchRequestId = 0L;
            _activeFetchText = null;
            CurrentPendingSetValue = false;
            _SelectedItem = null;
            _SelectedRow = null;
            _hasPreviewSelection = false;
        }

        /// <summary>
        /// Returns the first row from the value filter, which may match on the name as well as on
        /// the exact code. Returns null for no table, an empty value or a missing value column.
        /// </summary>
        DataRow FindMatchingRow(DataTable table, string value)
        {
            if (table == null || String.IsNullOrEmpty(value) || !table.Columns.Contains(ValueColumnName))
            {
                return null;
            }

            try
            {
                var filter = GetValueFilterExp(value);
                if (!String.IsNullOrEmpty(filter))
                {
                    var rows = table.Select(filter);
                    if (rows != null && rows.Length > 0)
                    {
                        return rows[0];
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("FindMatchingRow select error for [{0}]: {1}", value, ex.Message);
            }

            // Fallback when the filter is empty, matches nothing or throws: a case-insensitive
            // scan of the value column's text, for example "x" on a numeric column.
            return table.AsEnumerable()
                .FirstOrDefault(row => String.Equals(Fields.ToText(row[ValueColumnName], ""), value, StringComparison.OrdinalIgnoreCase));
        }

        DataRow FindByValue(string value)
        {
            return FindMatchingRow(_DataSource, value);
        }

        /// <summary>
        /// Only searches the loaded table. A found value is applied through the SelectedValue
        /// setter, so it goes through the SetValue action.
        /// </summary>
        public bool SetByValue(string value)
        {
            DataRow row = FindByValue(value);
            if (row == null)
            {
                return false;
            }
            SelectedValue = Fields.ToText(row[ValueColumnName], "");
            return true;
        }

        /// <summary>
        /// Returns true for an empty or already confirmed value; a pending preview is committed and
        /// notified. Otherwise the loaded table is searched, then a synchronous load on the
        /// caller's thread uses the value as search text. The loaded table is adopted only if it
        /// holds the row. Returns false after cancelling pending fetch state when nothing matches.
        /// </summary>
        public bool TryCommitLoadedValue(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return true;
            }
            if (IsValueConfirmed(value))
            {
                if (_hasPreviewSelection)
                {
                    _hasPreviewSelection = false;
                    NotifyChanges();
                }
                return true;
            }

            DataRow row = FindMatchingRow(_DataSource, value);
            if (row == null)
            {
                try
                {
                    SydaraComboLoadRequest loadRequest = CreateLoadRequest(value, aaParaNameFilter, isSelectedRowNull: true);
                    DataTable table = DoLoadData(force: true, request: loadRequest);
                    if (table != null)
                    {
                        row = FindMatchingRow(table, value);
                        if (row != null)
                        {
                            DoSetDataSource(table, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error<string, string>("TryCommitLoadedValue load error for [{0}]: {1}", value, ex.Message);
                }
            }

            if (row == null)
            {
                CancelPendingFetch();
                return false;
            }

            // Reuses PreviewSelectedRow to fill item and name, then turns the preview into a
            // commit by clearing the flag and notifying.
            PreviewSelectedRow(row);
            _hasPreviewSelection = false;
            txtCode.Text = _SelectedItem.Value;
            NotifyChanges();
            return true;
        }

        /// <summary>
        /// Sets the value for a grid cell edit on the UI thread, blocking the caller until it is
        /// done.
        /// </summary>
        public void StartEditGrid(string value)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    SetGridEditValue(value);
                })); // occurs on ui thread
            }
            else
                SetGridEditValue(value);
        }

        /// <summary>
        /// Only inside a grid. The current code is remembered in _gridShowAllSelectionValue and the
        /// whole list is shown. If no fetch is running, that row is highlighted now; otherwise
        /// OnDataFetched highlights it when the result arrives.
        /// </summary>
        public void ShowGridSearchDropdown()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(ShowGridSearchDropdown));
                return;
            }
            if (!IsInGrid || IsDisposed)
            {
                return;
            }
            if (!popup.Visible)
            {
                _gridShowAllSelectionValue = txtCode.Text;
                FilterDataImmediately(showAll: true);
                ShowPopup();
                if (CurrentState != ComboAction.DataFetching)
                {
                    HighlightDropdownValue(_gridShowAllSelectionValue);
                    _gridShowAllSelectionValue = null;
                }
            }
            txtCode.Focus();
            txtCode.SelectAll();
        }

        /// <summary>
        /// Highlights the row whose code equals the value, ignoring case, and scrolls it to the
        /// top. Otherwise the highlight is cleared.
        /// </summary>
        private void HighlightDropdownValue(string value)
        {
            MetroGrid grid = dropdown.g;
            if (grid.Rows.Count == 0 || String.IsNullOrEmpty(value))
            {
                grid.ClearSelection();
                return;
            }

            var found = grid.Rows.Cast<DataGridViewRow>()
                .FirstOrDefault(row =>
                {
                    var rowView = row.DataBoundItem as DataRowView;
                    return rowView != null && rowView.Row.Table.Columns.Contains(ValueColumnName) &&
                        String.Equals(Fields.ToText(rowView.Row[ValueColumnName], ""), value, StringComparison.OrdinalIgnoreCase);
                });
            if (found == null)
            {
                grid.ClearSelection();
                return;
            }

            grid.ClearSelection();
            found.Selected = true;
            var visibleCell = found.Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
            if (visibleCell != null)
            {
                grid.CurrentCell = visibleCell;
            }
            if (found.Index >= 0)
            {
                grid.FirstDisplayedScrollingRowIndex = found.Index;
            }
        }

        /// <summary>
        /// The flag makes TxtCode_TextChanged ignore the text written by SetEditValue. It is reset
        /// in finally so a throw cannot leave typing disabled.
        /// </summary>
        private void SetGridEditValue(string value)
        {
            _preparingGridEdit = true;
            try
            {
                _searchDebounceTimer.Stop();
                SetEditValue(value);
            }
            finally
            {
                _preparingGridEdit = false;
            }
        }

        /// <summary>
        /// Queued as a StartEdit action; OnStartEdit writes CurrentStateValue into the code box and
        /// clicks the drop-down button.
        /// </summary>
        public void StartEdit(string value)
        {
            Dispatch(new ComboActionEventArgs()
            {
                Action = ComboAction.StartEdit,
                Value = value
            });
        }

        public void SetClearOnShow(bool value) { _ClearOnShow = value; }
        /// <summary>
        /// With no item, SelectedValue falls back to the code text, so typed text counts as a value
        /// and clearing it notifies.
        /// </summary>
        public void Clear()
        {
            bool hadValue = !String.IsNullOrEmpty(SelectedValue);
            _SelectedItem = null;
            _hasPreviewSelection = false;
            _SelectedRow = null;
            txtCode.Text = "";
            txtName.Text = "";
            if (hadValue)
            {
                NotifyChanges();
            }
        }
        /// <summary>
        /// Only when empty. It loads synchronously if no table exists, then takes row 0's value
        /// from the first rendered column view, or from the value column when nothing was rendered.
        /// </summary>
        public void SelectFirstItem()
        {
            if (String.IsNullOrEmpty(SelectedValue))
            {
                if (_DataSource == null)
                {
                    LoadData(true);
                }
                if (_DataSource != null && _DataSource.Rows.Count > 0)
                {
                    var tmpRow = _DataSource.Rows[0];
                    SelectedValue = (_columns.Count > 0 ? Fields.ToText(tmpRow[_columns.FirstOrDefault().ColName], "") : Fields.ToText(tmpRow[ValueColumnName], ""));
                }
            }
        }
        #endregion

        #region Enable / Disable

        /// <summary>
        /// Lifts the view-mode block, enables editing and requests the list.
        /// </summary>
        public void Start()
        {
            _suppressListFetch = false;
            AllowEdit = true;
            Enabled = true;
            EnableControl(true);
            Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching });
        }

        #endregion
        #region Form state handler

        /// <summary>
        /// True in view and after-save modes; Dispatch then drops every fetch request.
        /// </summary>
        bool _suppressListFetch = false;
        FormEntityMode? _currentFormMode = null;

        /// <summary>
        /// View and AfterSave block fetching, AfterAdd and EditItem lift the block, and other modes
        /// keep the current setting. Lookup setup runs before the base handler.
        /// </summary>
        public override void OnFormAction(FormEntityEventArgs e)
        {
            _currentFormMode = e.Mode;
            if (e.Mode == FormEntityMode.ViewItem || e.Mode == FormEntityMode.AfterSave)
            {
                _suppressListFetch = true;
            }
            else if (e.Mode == FormEntityMode.AfterAdd || e.Mode == FormEntityMode.EditItem)
            {
                _suppressListFetch = false;
            }
            SetupIfAny();
            base.OnFormAction(e);

            // NewItem loads the list only if none is loaded or only the by-value row is present.
            if (e.Mode == FormEntityMode.NewItem)
            {
                // reuse edit value method
                if (_DataSource == null || _isLoadedByValue)   // if data source is not set or has been loaded by value change...
                {
                    Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching, Value = String.Empty });
                }
            }
            else if (e.Mode == FormEntityMode.EditItem)
            {
                // EditItem always refetches the full list. A selected row keeps the by-value flag,
                // so OnDataFetched keeps that row through IncludeSelectedRow.
                _isLoadedByValue = _SelectedRow != null;
                Dispatch(new ComboActionEventArgs
                {
                    Action = ComboAction.DataFetching,
                    Value = String.Empty // loading list
                });
            }
        }

        public override void OnNewItem(FormEntityEventArgs e)
        {
            EnableControl(true);
            Lookup?.OnNewItem(this, e);
        }

        /// <summary>
        /// Disables editing and resolves the field's stored value to a single row for display.
        /// </summary>
        public override void OnViewItem(FormEntityEventArgs e)
        {
            EnableControl(false);
            var val = Fields.ToText(Field.GetValue(e), "");
            LoadByValue(val, e);
        }

        /// <summary>
        /// True when the bound table holds only the row(s) fetched for one value, not a searched
        /// list.
        /// </summary>
        private bool _isLoadedByValue = false;
        /// <summary>
        /// Bumping the generation discards results of any running list fetch, and state NA keeps
        /// Dispatch from dropping the SetValue that follows. There are three sources: the lookup's
        /// FetchByValue, SQL text, or a stored procedure.
        /// </summary>
        protected virtual void LoadByValue(string val, FormEntityEventArgs e)
        {
            Interlocked.Increment(ref _fetchGeneration);
            CurrentPendingSetValue = false;
            SetState(ComboAction.NA);

            DataTable table = null;

            if (Lookup != null)
            {
                table = Lookup.FetchByValue(this, val, e);
            }
            else if (!sqlParams.IsEmpty)
            {
                // The filter parameter is passed as "" so the source returns its unfiltered rows.
                object[] args = sqlParams.ToSqlArgs(aaParaNameFilter, "").ToArray();
                if (sqlParams.IsSQL)
                {
                    string qry;
                    string orderByClause;
                    // SQL text is wrapped as a subquery filtered by @val on the value column,
                    // which defaults to "Code". Any ORDER BY is moved outside the wrapper.
                    SydaraLookup.SplitOrderBy(sqlParams.StoreName, out qry, out orderByClause);
                    string valCol = String.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;
                    string valQry = String.IsNullOrEmpty(orderByClause) ?
                        "SELECT * FROM (" + sqlParams.StoreName + ") _t WHERE _t." + valCol + " = @val" :
                        "SELECT * FROM (" + qry + ") _t WHERE _t." + valCol + " = @val " + orderByClause;

                    var valArgs = new List<object>(args);
                    valArgs.Add("@val"); valArgs.Add(System.Data.SqlDbType.NVarChar); valArgs.Add(val);

                    try
                    {
                        table = Db.QueryReturnTable(valQry, valArgs.ToArray());
                    }
                    catch (Exception ex)
                    {
                        log.Error("LoadByValue: Failed to fetch by value using SQL subquery: {0}", ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        // Stored procedures run in full, then the first matching row is copied
                        // into a clone. The source table is disposed by the using block.
                        using (var src = Db.FetchTable(sqlParams.StoreName, args))
                        {
                            if (src != null)
                            {
                                string valueColumn = String.IsNullOrEmpty(ValueColumnName) ? "Code" : ValueColumnName;
                                var found = src.Select(valueColumn + " = '" + (val ?? "").Replace("'", "''") + "'");
                                if (found.Length > 0)
                                {
                                    table = src.Clone();
                                    table.ImportRow(found[0]);
                                }
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        log.Error("LoadByValue: Failed to fetch by value using Stored Procedure: {0}", ex.Message);
                    }
                }
            }

            // A found row becomes an owned single-value table and the selected row, and SetValue
            // then writes the code. The item's text comes from the "Name" column.
            if (table != null && table.Rows.Count > 0)
            {
                log.Info<string, int>("LoadByValue: Value {0}, found {1} rows", val, table.Rows.Count);
                _isLoadedByValue = true;
                DoSetDataSource(table, true);
                // set item text
                _SelectedRow = _DataSource.Rows[0];
                _SelectedItem = new SelectedCodeNameItem();
                _SelectedItem.Text = CoreCols.GetString("Name", _SelectedRow);
                _SelectedItem.Value = val;
                Dispatch(new ComboActionEventArgs()
                {
                    Action = ComboAction.SetValue,
                    Value = val
                });
            }
            else
            {
                table?.Dispose();
                // An empty or missing result is disposed, and the raw code is kept on screen.
                BindUnresolvedValue(val);
            }
        }

        /// <summary>
        /// Keeps a value that could not be resolved against the lookup visible
        /// instead of blanking the field.
        /// </summary>
        private void BindUnresolvedValue(string value)
        {
            // State becomes SetValue with no pending work. The list is dropped and marked
            // by-value, so the next list request fetches again. The boxes are written on the UI
            // thread.
            CurrentStateValue = value == null ? "" : value.Trim();
            CurrentPendingSetValue = false;
            SetState(ComboAction.SetValue);
            _SelectedItem = null;
            _SelectedRow = null;
            DoSetDataSource(null);
            _isLoadedByValue = true;
            MethodInvoker setText = () =>
            {
                txtCode.Text = CurrentStateValue;
                txtName.Text = "";
                if (!String.IsNullOrEmpty(CurrentStateValue))
                {
                    log.Debug("Value not found by exact lookup, preserve code: [{0}]", CurrentStateValue);
                }
            };
            if (InvokeRequired)
            {
                Invoke(setText);
            }
            else
            {
                setText();
            }
        }

        public override void OnAfterSave(FormEntityEventArgs e)
        {
            EnableControl(false);
        }

        public override void OnEditItem(FormEntityEventArgs e)
        {
            EnableControl(AllowEdit);
        }

        #endregion

        #region Object States
        /// <summary>
        /// Inside a grid, editing is always allowed when enabled. Elsewhere AllowEdit decides.
        /// Disabling always makes both boxes read-only and turns off the grid and the button.
        /// </summary>
        public void EnableControl(Boolean edit)
        {
            if (edit)
            {
                if(IsInGrid)
                {
                    AllowEdit = true;
                }
                txtCode.ReadOnly = !AllowEdit;
                txtName.ReadOnly = !AllowEdit;
                btnDropDown.Enabled = AllowEdit;

                if (dropdown.g != null)
                {
                    dropdown.g.Enabled = AllowEdit;
                }
            }
            else
            {
                txtCode.ReadOnly = true;
                txtName.ReadOnly = true;
                if (dropdown.g != null)
                {
                    dropdown.g.Enabled = false;
                }
                btnDropDown.Enabled = false;
            }
        }
        #endregion

        #region Context menu
        /// <summary>
        /// Opens a dialog for renaming this control's label on its form.
        /// </summary>
        private void tlsTileMenuRename_Click(object sender, EventArgs e)
        {
            RenameControlLabel frm = new RenameControlLabel()
            {
                CurrentControl = this,
                FormName = this.FindForm().Name
            };
            MainUI.ShowDialog(frm);
        }

        /// <summary>
        /// Hides this control by form and control name through ModuleRegistry.
        /// </summary>
        private void tlsHideControl_Click(object sender, EventArgs e)
        {
            string formName = this.FindForm().Name;
            string conName = this.Name;
            ModuleRegistry.HideControl(formName, conName);

        }
        #endregion
    }
}
