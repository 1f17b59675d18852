/*
 * Builds load requests from the combo's current state, runs them through the data loader, and
 * filters the loaded table for display. Rows come from a lookup, a stored procedure, SQL text or a
 * fetch delegate. These are set through fluent Add methods that bump PendingChanges until
 * DispatchFetching rebuilds the list. On each search, FilterData chooses between filtering loaded
 * rows through the binding source and requesting a fetch, and HighlightBestFilterMatch previews an
 * exact code match without committing it. Cascade links combos, so a provider's value change
 * updates a parameter in each observer, clears its value and refetches its list.
 */
using TalriRo;
using PrineVo.Controls;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using Sydara.Lookups;
using MetroFramework.Controls;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class SydaraComboBox
    {
        #region Functions

        /// <summary>
        /// The request needs the code box text, so it must be read on the UI thread. From a worker
        /// thread with a window handle it is read through Invoke. A disposed control, a worker
        /// thread without a handle, or disposal during Invoke all yield an empty request: empty
        /// search, no filter parameter, selected row treated as null.
        /// </summary>
        private SydaraComboLoadRequest ReadLoadRequest()
        {
            if (IsDisposed)
            {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }
            if (InvokeRequired && IsHandleCreated)
            {
                SydaraComboLoadRequest request = null;
                try
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        if (IsDisposed) return;
                        request = CreateLoadRequest(txtCode.Text, aaParaNameFilter, SelectedRow == null);
                    }));
                }
                catch (ObjectDisposedException)
                {
                    return CreateLoadRequest(string.Empty, string.Empty, true);
                }
                return request ?? CreateLoadRequest(string.Empty, string.Empty, true);
            }
            if (InvokeRequired)
            {
                return CreateLoadRequest(string.Empty, string.Empty, true);
            }
            return CreateLoadRequest(txtCode.Text, aaParaNameFilter, SelectedRow == null);
        }

        /// <summary>
        /// The request is a snapshot: fetch limit and fetch mode are copied when it is created.
        /// Later changes to those fields do not affect a load already running on a worker.
        /// </summary>
        private SydaraComboLoadRequest CreateLoadRequest(string searchText, string filterParameterName, bool isSelectedRowNull)
        {
            return new SydaraComboLoadRequest()
            {
                Lookup = Lookup,
                SqlParams = sqlParams,
                SearchText = searchText,
                FilterParameterName = filterParameterName,
                ValueColumnName = ValueColumnName,
                DisplayColumnName = DisplayColumnName,
                FetchLimit = _fetchLimit,
                AutoLocalRowThreshold = AutoLocalRowThreshold,
                FetchMode = _autoFetchMode,
                IsSelectedRowNull = isSelectedRowNull,
                ControlName = this.Name
            };
        }

        /// <summary>
        /// Reads the request from the control, then loads.
        /// </summary>
        DataTable DoLoadData(bool force = false)
        {
            return DoLoadData(force, ReadLoadRequest());
        }

        /// <summary>
        /// Without force, the current table is returned unchanged when it has rows and a row is
        /// selected. Otherwise the loader runs. Its FetchMode is stored, which FilterLookupLocally
        /// reads to choose local or server filtering. FetchDataAsync always passes force.
        /// </summary>
        DataTable DoLoadData(bool force, SydaraComboLoadRequest request)
        {
            if (!force && _DataSource != null && _DataSource.Rows.Count > 0 && !request.IsSelectedRowNull)
            {
                return _DataSource;
            }

            log.Info<string, bool, string>("Fetching data: searchText='{0}' (force={1}, filterColumn='{2}')", request.SearchText, force, request.FilterParameterName);
            SydaraComboLoadResult result = _dataLoader.Load(request);
            _autoFetchMode = result.FetchMode;
            return result.Table;
        }

        /// <summary>
        /// More rows can be loaded only for SQL-backed sources filtered on the server whose last
        /// page came back full. Example: limit 200 with 200 rows returned gives true; 150 rows
        /// gives false. Local filtering always gives false.
        /// </summary>
        void UpdateHasMoreData(DataTable table)
        {
            bool isSQL = (Lookup != null && Lookup.IsSQLLookup) || (Lookup == null && !sqlParams.IsEmpty && sqlParams.IsSQL);
            bool localLookup = FilterLookupLocally;
            // set _hasMoreData 
            _hasMoreData = ((!localLookup && table != null) && isSQL) && !(table.Rows.Count < _fetchLimit);
        }

        /// <summary>
        /// Refreshes the dropdown's row count whenever the bound list changes, for example after a
        /// filter or a new table.
        /// </summary>
        private void BindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (dropdown == null || dropdown.IsDisposed) return;
            dropdown.SetResultCount(_BindingSource.Count, _hasMoreData);
        }

        /// <summary>
        /// Loads on the caller's thread and binds the result as an owned table. Errors are logged
        /// and swallowed, so a failed load leaves the old list in place.
        /// </summary>
        public void LoadData(bool force = false)
        {
            try
            {
                DataTable table = DoLoadData(force);
                if (table != null)
                {
                    _isLoadedByValue = false;
                    UpdateHasMoreData(table);
                    DoSetDataSource(table, true);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error loaddata {0}", ex.Message);
            }
        }

        /// <summary>
        /// Fluent setup. PendingChanges tells DispatchFetching and SetEditValue that the list must
        /// be rebuilt.
        /// </summary>
        public SydaraComboBox AddStore(string strStoreName)
        {
            PendingChanges++;
            sqlParams.StoreName = strStoreName;
            return this;
        }

        /// <summary>
        /// SQL text is kept in StoreName with IsSQL set. LoadByValue later wraps it as a subquery
        /// to fetch a single value.
        /// </summary>
        public SydaraComboBox AddSQL(string sql)
        {
            PendingChanges++;
            sqlParams.StoreName = sql;
            sqlParams.IsSQL = true;
            return this;
        }

        public SydaraComboBox WithFetchTable(Func<DataTable> func)
        {
            PendingChanges++;
            sqlParams.FetchTable = func;
            return this;
        }

        /// <summary>
        /// Maps a provider combo's Name to the parameter it feeds. Dispatch(ValueChangeEventArgs)
        /// uses the ComboName from the event to find the parameter.
        /// </summary>
        Dictionary<string, string> ObsParamsMap = new Dictionary<string, string>(); // combo name : parameter name

        /// <summary>
        /// A combo passed as the value registers a cascade and seeds the parameter with that
        /// combo's current value. A plain value equal to the stored one returns without counting a
        /// change. The first parameter whose name contains "strFilter" becomes the search parameter
        /// if none is set.
        /// </summary>
        public SydaraComboBox AddParams(string paramName, SqlDbType dbType, object value)
        {
            ResetAutoFetchMode();
            if (value is SydaraComboBox obsv)
            {
                sqlParams.Add(paramName, dbType, obsv.SelectedValue);
                ObsParamsMap[obsv.Name] = paramName;
                obsv.Cascade(this);
            }
            else
            {
                object sqlParamVal = sqlParams.ParamValue(paramName);
                if (object.Equals(sqlParamVal, value))
                {
                    return this;
                }
                sqlParams.Add(paramName, dbType, value);
            }
            // aaParaNameFilter is a generic name for filter parameter in stored procedure for combobox, used when FilterLookupLocally is false
            if (String.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter"))
            {
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            return this;
        }

        /// <summary>
        /// Same rules as AddParams, but a changed value also starts a fetch at once.
        /// </summary>
        public SydaraComboBox UpdateParam(string paramName, object value)
        {
            if (value is SydaraComboBox obsv)
            {
                sqlParams.UpdateParam(paramName, obsv.SelectedValue);
                ObsParamsMap[obsv.Name] = paramName;
                obsv.Cascade(this);
            }
            else
            {
                object sqlParamVal = sqlParams.ParamValue(paramName);
                if (object.Equals(sqlParamVal, value))
                {
                    return this;
                }
                sqlParams.UpdateParam(paramName, value);
            }
            ResetAutoFetchMode();
            if (String.IsNullOrEmpty(aaParaNameFilter) && paramName.Contains("strFilter"))
            {
                aaParaNameFilter = paramName;
            }
            PendingChanges++;
            Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching });
            return this;
        }

        /// <summary>
        /// Does nothing unless setup changed. Otherwise it drops the selected row and the list,
        /// lets the loader choose the fetch mode again, fetches, and zeroes the counter.
        /// </summary>
        public void DispatchFetching()
        {
            if (PendingChanges > 0)
            {
                _SelectedRow = null;
                DoSetDataSource(null);
                ResetAutoFetchMode();
                Dispatch(new ComboActionEventArgs { Action = ComboAction.DataFetching });
                PendingChanges = 0;
            }
        }

        /// <summary>
        /// Counts setup changes since the last rebuild; zero means the current list still matches
        /// the parameters.
        /// </summary>
        int PendingChanges = 0; // indicate we need to invoke data source

        /// <summary>
        /// Filters and opens the popup if closed, keeping the caret in the code box.
        /// </summary>
        public void ForceFilter()
        {
            FilterData(false);
            if (!popup.Visible)
            {
                ShowPopup();
            }
            txtCode.Focus();
        }

        /// <summary>
        /// Every search starts from the first page. Local mode fetches only when no rows are loaded
        /// or only the by-value row is loaded, and otherwise filters in memory. Server mode fetches
        /// when the search is empty, data is missing or by-value, or the text differs from the last
        /// fetched text. When the text is unchanged, it fetches only if no row matches and the
        /// highlighted row does not contain the text.
        /// </summary>
        private void FilterData(bool showAll = false)
        {
            _fetchLimit = AutoLocalRowThreshold;
            if (FilterLookupLocally)
            {
                if (_DataSource == null || _DataSource.Rows.Count == 0 || _isLoadedByValue)
                {
                    Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching, Value = string.Empty, RetryForChangedText = true });
                }
                else
                {
                    FilterLocalData(showAll);
                }
                return;
            }

            try
            {
                string searchText = showAll ? string.Empty : txtCode.Text;
                bool needFetch = string.IsNullOrEmpty(searchText) || _DataSource == null || _DataSource.Rows.Count == 0 || _isLoadedByValue ||
                    !string.Equals(searchText, _lastFetchedText, StringComparison.Ordinal);
                if (!needFetch)
                {
                    if (_DataSource.Columns.Contains(ValueColumnName))
                    {
                        DataRow[] found = _DataSource.Select(GetFilterExp(txtCode.Text));
                        if (found.Length == 0)
                        {
                            DataRowView selectedView = dropdown.g.SelectedRows.Count > 0 ? dropdown.g.SelectedRows[0].DataBoundItem as DataRowView : null;
                            if (selectedView != null)
                            {
                                needFetch = !selectedView.Row.ItemArray.Any(itm => Fields.ToText(itm, "").Contains(txtCode.Text));
                            }
                            else
                            {
                                needFetch = true;
                            }
                        }
                    }
                    else if (dropdown.g.Rows.Count == 0)
                    {
                        needFetch = true;
                    }
                }
                if (needFetch)
                {
                    // An empty Value forces an empty search. Null keeps the text that
                    // ReadLoadRequest reads from the box. OnDataFetched treats a null Value as
                    // eligible for retrying with newer text.
                    Dispatch(new ComboActionEventArgs()
                    {
                        Action = ComboAction.DataFetching,
                        Value = string.IsNullOrEmpty(searchText) ? string.Empty : null,
                        RetryForChangedText = string.IsNullOrEmpty(searchText)
                    });
                }
                // The filter is applied at once to the rows already loaded, even while a fetch is
                // pending, so the grid narrows without waiting. Row 0 is highlighted so Enter
                // commits it.
                if (showAll)
                {
                    SetFilter("");
                }
                else
                {
                    SetFilter(txtCode.Text);
                    if (dropdown.g.Rows.Count > 0) dropdown.g.Rows[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Filter {0}", ex.Message);
            }
        }

        private void FilterLocalData(bool showAll)
        {
            try
            {
                SetFilter(showAll ? string.Empty : txtCode.Text);
                if (!showAll && dropdown.g.Rows.Count > 0)
                {
                    dropdown.g.Rows[0].Selected = true;
                }
            }
            catch (Exception ex)
            {
                log.Error("Local filter {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds a DataTable filter that matches codes starting with the typed text. Example: "AB"
        /// on a string column gives "Code like 'AB%'"; "12" on a numeric column gives "Code = 12";
        /// "x" on a numeric column gives "1 = 0", which matches nothing. Empty text gives "",
        /// meaning no filter.
        /// </summary>
        private string GetFilterExp(string filter)
        {
            string text = filter == null ? string.Empty : filter.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            if (!_DataSource.Columns.Contains(ValueColumnName))
            {
                return "";
            }
            DataColumn column = _DataSource.Columns[ValueColumnName];
            string escaped = DbFuncs.ParseQryString(text);
            if (column.DataType == typeof(string))
            {
                return ValueColumnName + " like '" + escaped + "%'";
            }
            decimal number;
            return decimal.TryParse(text, out number) ? ValueColumnName + " = " + text : "1 = 0";
        }

        /// <summary>
        /// Filter used to locate a given value. Example: "A1" with a string Name column gives "Code
        /// = 'A1' or Name like '%A1%'". Without a string display column it matches the exact code
        /// or a code prefix. Numeric value columns follow the same rules as GetFilterExp.
        /// </summary>
        private string GetValueFilterExp(string value)
        {
            if (_DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
            {
                return "";
            }
            string text = value == null ? string.Empty : value.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            DataColumn column = _DataSource.Columns[ValueColumnName];
            if (column.DataType == typeof(string))
            {
                string escaped = DbFuncs.ParseQryString(text);
                if (_DataSource.Columns.Contains(DisplayColumnName) && _DataSource.Columns[DisplayColumnName].DataType == typeof(string))
                {
                    return ValueColumnName + " = '" + escaped + "' or " + DisplayColumnName + " like '%" + escaped + "%'";
                }
                return ValueColumnName + " = '" + escaped + "' or " + ValueColumnName + " like '" + escaped + "%'";
            }
            decimal number;
            return decimal.TryParse(text, out number) ? ValueColumnName + " = " + text : "1 = 0";
        }

        /// <summary>
        /// FilterEqual selects the equality builder, otherwise the pattern builder, over the cached
        /// filter columns. If the filter throws, a filter that matches nothing is set, and if that
        /// also fails, filtering is removed.
        /// </summary>
        private void SetFilter(string filterText)
        {
            try
            {
                string filter = FilterEqual
                    ? DbFuncs.BuildEqFilterQuery(filterText, GetFilterColumns())
                    : DbFuncs.BuildFilterQuery(filterText, GetFilterColumns());
                _BindingSource.Filter = filter;
                HighlightBestFilterMatch(filterText);
            }
            catch (Exception ex)
            {
                log.Error("Error setfilter {0}", ex.Message);
                try
                {
                    _BindingSource.Filter = "1 = 0";
                }
                catch
                {
                    _BindingSource.RemoveFilter();
                }
            }
        }

        /// <summary>
        /// Runs only while the dropdown is visible and text is present. An exact code match,
        /// ignoring case, is preferred; otherwise the first code starting with the text is
        /// highlighted. Only an exact match becomes a preview. A prefix match or no match clears
        /// the selection and the name box.
        /// </summary>
        private void HighlightBestFilterMatch(string filterText)
        {
            if (!dropdown.Visible || string.IsNullOrWhiteSpace(filterText) || _DataSource == null || !_DataSource.Columns.Contains(ValueColumnName))
            {
                return;
            }
            string value = filterText.Trim();
            IEnumerable<DataGridViewRow> rows = dropdown.g.Rows.Cast<DataGridViewRow>();
            DataGridViewRow exactRow = rows.FirstOrDefault(row =>
            {
                var rowView = row.DataBoundItem as DataRowView;
                return rowView != null && string.Equals(Fields.ToText(rowView.Row[ValueColumnName], ""), value, StringComparison.OrdinalIgnoreCase);
            });
            DataGridViewRow bestRow = exactRow ?? rows.FirstOrDefault(row =>
            {
                var rowView = row.DataBoundItem as DataRowView;
                return rowView != null && Fields.ToText(rowView.Row[ValueColumnName], "").StartsWith(value, StringComparison.OrdinalIgnoreCase);
            });
            if (bestRow == null)
            {
                _SelectedItem = null;
                _SelectedRow = null;
                _hasPreviewSelection = false;
                txtName.Text = string.Empty;
                return;
            }

            dropdown.g.ClearSelection();
            bestRow.Selected = true;
            var visibleCell = bestRow.Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
            if (visibleCell != null)
            {
                dropdown.g.CurrentCell = visibleCell;
            }
            var exactView = exactRow?.DataBoundItem as DataRowView;
            if (exactView != null)
            {
                PreviewSelectedRow(exactView.Row);
            }
            else
            {
                _SelectedItem = null;
                _SelectedRow = null;
                _hasPreviewSelection = false;
                txtName.Text = string.Empty;
            }
        }

        /// <summary>
        /// Fills _SelectedItem and the name box from the row without raising NotifyChanges.
        /// _hasPreviewSelection tells g_ItemSeleted and TryCommitLoadedValue to notify when the
        /// preview is committed. Column fallback is the same as in g_ItemSeleted.
        /// </summary>
        private void PreviewSelectedRow(DataRow row)
        {
            if (row == null || row.Table == null || row.Table.Columns.Count == 0)
            {
                return;
            }
            string valueColumn = row.Table.Columns.Contains(ValueColumnName) ? ValueColumnName : row.Table.Columns[0].ColumnName;
            string displayColumn = row.Table.Columns.Contains(DisplayColumnName)
                ? DisplayColumnName
                : (row.Table.Columns.Count > 1 ? row.Table.Columns[1].ColumnName : valueColumn);
            SelectedCodeNameItem item = new SelectedCodeNameItem()
            {
                Value = Fields.ToText(row[valueColumn], ""),
                Text = Fields.ToText(row[displayColumn], "")
            };
            foreach (object cellValue in row.ItemArray)
            {
                item.ItemData.Add(Fields.ToText(cellValue, ""));
            }
            _SelectedRow = row;
            _SelectedItem = item;
            _hasPreviewSelection = true;
            txtName.Text = item.Text;
        }

        /// <summary>
        /// Filter columns are derived from the table once and cached; DoSetDataSource clears the
        /// cache whenever the table changes.
        /// </summary>
        private List<string> GetFilterColumns()
        {
            if (FilterColumns.Count > 0 || _DataSource == null)
            {
                return FilterColumns;
            }
            FilterColumns.AddRange(DataUtil.GetFilterColumns(_DataSource));
            return FilterColumns;
        }

        /// <summary>
        /// Notification order: OnSelectedItem callback with the row, then aaItemChanged, then
        /// ValueChanged, which is the event that Cascade observers subscribe to.
        /// </summary>
        private void NotifyChanges()
        {
            OnSelectedItem?.Invoke(SelectedRow);
            aaItemChanged?.Invoke(this, EventArgs.Empty);
            ValueChanged?.Invoke(this, new ValueChangeEventArgs { ComboName = this.Name, Value = this.SelectedValue });
        }

        /// <summary>
        /// Copies the selected row's "Code" into the current grid's editor text and its "Name" into
        /// the "DienGiai" cell and each named cell. It does nothing without a selected row or grid.
        /// </summary>
        public void OnSelectedBindColumnName(params string[] nameColumns)
        {
            var selRow = SelectedRow;
            var grid = CurrentGrid;
            if (selRow == null || grid == null) { return; }
            grid.EditorText = CoreCols.GetString("Code", selRow);
            CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", selRow));
            foreach (var name in nameColumns)
            {
                CoreCols.SetValue(name, grid, CoreCols.GetString("Name", selRow));
            }
        }

        /// <summary>
        /// Held by the observer and keyed by provider, so one provider is linked at most once and
        /// Dispose can unsubscribe from each provider.
        /// </summary>
        Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>> cascadeSubscriptions = 
            new Dictionary<SydaraComboBox, EventHandler<ValueChangeEventArgs>>();
        // linked to others
        public void Cascade(SydaraComboBox observer)
        {
            // Called on the provider with the observer to notify. Null, self and already-linked
            // observers are skipped. The handler forwards the provider's value change to the
            // observer's Dispatch. When the provider is disposed, its entry is removed from the
            // observer.
            if (observer == null || observer == this || observer.cascadeSubscriptions.ContainsKey(this))
            {
                return;
            }

            EventHandler<ValueChangeEventArgs> subscription = (ss, ee) => observer.Dispatch(ee);
            observer.cascadeSubscriptions[this] = subscription;
            ValueChanged += subscription;
            EventHandler providerDisposedHandler = null;
            providerDisposedHandler = (s, e) =>
            {
                Disposed -= providerDisposedHandler;
                if (observer != null && !observer.IsDisposed)
                {
                    observer.cascadeSubscriptions.Remove(this);
                }
            };
            Disposed += providerDisposedHandler;
        }

        /// <summary>
        /// Runs on the observer. Events from combos not mapped in ObsParamsMap are ignored, and so
        /// is an unchanged parameter value, which stops repeated refetches. Otherwise the parameter
        /// is updated and the list and fetch mode are reset. Clearing the value may notify this
        /// combo's own observers, so changes can pass down a chain of combos before the new list is
        /// fetched.
        /// </summary>
        private void Dispatch(ValueChangeEventArgs value)
        {
            if ((IsDisposed || Disposing) || value == null) { return; } // fail safe
            if (!ObsParamsMap.TryGetValue(value.ComboName, out var parameterName))
            {
                return;
            }
            object sqlParamVal = sqlParams.ParamValue(parameterName);
            if (object.Equals(sqlParamVal, value.Value))
            {
                return;
            }
            sqlParams.Update(parameterName, value.Value);
            DoSetDataSource(null);
            ResetAutoFetchMode();
            ClearSelectionAndNotify();
            Dispatch(new ComboActionEventArgs
            {
                Action = ComboAction.DataFetching
            });
        }

        /// <summary>
        /// Marshals to the UI thread. Changes are notified only if there was a value, so a chain of
        /// cascades stops at combos that are already empty.
        /// </summary>
        private void ClearSelectionAndNotify()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ClearSelectionAndNotify));
                return;
            }
            var hadValue = !String.IsNullOrEmpty(SelectedValue);
            _SelectedItem = null;
            _SelectedRow = null;
            txtCode.Text = "";
            txtName.Text = "";
            if (hadValue)
            {
                NotifyChanges();
            }
        }
        #endregion

        #region Setup events, load data
        /// <summary>
        /// Single entry point for combo actions. Fetch requests are dropped in view or after-save
        /// mode, and a new fetch is dropped while one is running. ComboEvent is raised
        /// synchronously on the caller's thread and has no null check, so the constructor's
        /// subscription must exist.
        /// </summary>
        private void Dispatch(ComboActionEventArgs e)
        {
            if (_suppressListFetch && e.Action == ComboAction.DataFetching)
            {
                log.Debug("[{0}] Skip list fetch while combo is in read-only/view mode", Name);
                return;
            }
            if (CurrentState == ComboAction.DataFetching && CurrentState == e.Action)
            {
                return;
            }
            if (IsDisposed) { return; }
            ComboEvent(this, e);
        }
        #endregion
    }
}
