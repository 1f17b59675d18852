/*
 * Handles typing, key presses, clicks and disposal for the combo. Typing in the code box either
 * starts a 100 ms debounce before a server search or, when the list is filtered in memory, posts a
 * filter to run after the keystroke. Arrow, Enter, Tab and Escape keys move the highlight in the
 * popup grid, commit a row or pass focus on. A commit goes through g_ItemSeleted, which turns the
 * chosen DataRow into a SelectedCodeNameItem, writes the code and name boxes and raises
 * NotifyChanges. Scrolling to the last grid row raises the fetch limit and asks for more rows
 * through Dispatch, and Dispose unhooks cascade links and releases the owned table, popup and
 * dropdown.
 */
using TalriRo;
using PrineVo.Controls.Dropdown;
using PrineVo.Custom.SydaraDropdown;
using Sydara.Lookups;
using MetroFramework.Controls;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class SydaraComboBox
    {
        /// <summary>
        /// Every combo action (SetValue, DataFetching, DataFetched, SelectionChange, StartEdit) is
        /// raised through this event by Dispatch. The constructor subscribes
        /// SydaraComboBox_ComboAction, which routes each action to its handler.
        /// </summary>
        private event EventHandler<ComboActionEventArgs> ComboEvent;

        /// <summary>
        /// Raised by BtnAddNew_Click after the popup closes. AttachCombo subscribes a handler that
        /// opens the lookup's add-new form and then starts editing with the new row's value.
        /// </summary>
        public event EventHandler aaClickAddNew;

        /// <summary>
        /// Runs when the clear button of the name box is pressed. The pending debounce is stopped
        /// first, so an earlier keystroke cannot start a search after the box is emptied. A fresh
        /// empty-text fetch is needed when the list is filtered on the server, when no table is
        /// loaded, or when the table holds only the row loaded by value. Otherwise the loaded rows
        /// are only unfiltered in memory.
        /// </summary>
        private void TxtDropdown_ClearClicked()
        {
            _searchDebounceTimer.Stop();
            bool localFilter = FilterLookupLocally;
            bool pendingLoadedRow = !localFilter || _DataSource == null || _isLoadedByValue;
            Clear();
            if (pendingLoadedRow)
            {
                // A cleared search starts again from the first page of AutoLocalRowThreshold (200)
                // rows, undoing any growth from scrolling.
                _fetchLimit = AutoLocalRowThreshold;
                // An empty Value forces an empty search text, and RetryForChangedText lets
                // OnDataFetched run FilterData again if the user typed while the fetch was
                // running.
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching, Value = string.Empty, RetryForChangedText = true });
            }
            else
            {
                FilterLocalData(showAll: true);
            }
        }

        /// <summary>
        /// Text written by code is ignored: the box must have focus, must be editable, must not be
        /// in view mode, and must not be in the middle of SetGridEditValue. Without these checks,
        /// setting a value would also start a search.
        /// </summary>
        private void TxtCode_TextChanged(object sender, EventArgs e)
        {
            var searchText = txtCode.Text;
            if (_preparingGridEdit || !txtCode.Focused || txtCode.ReadOnly || _suppressListFetch)
            {
                return;
            }
            if (!FilterLookupLocally)
            {
                // In server mode each keystroke only stores the text and restarts the timer. Only
                // the last keystroke of a burst reaches SearchDebounceTimer_Tick.
                _pendingSearchText = searchText;
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Start();
                return;
            }
            // In local mode the filter is posted with BeginInvoke, so it runs after the current
            // text change has finished.
            BeginInvoke(new MethodInvoker(() =>
            {
                // If another keystroke changed the text before this callback ran, the callback
                // does nothing; that later keystroke posts its own callback.
                if (IsDisposed || !string.Equals(txtCode.Text, searchText, StringComparison.Ordinal))
                {
                    return;
                }
                // An emptied box also drops the selected item, so the old code and name do not
                // stay selected while ForceFilter shows the whole list.
                if (string.IsNullOrEmpty(searchText))
                {
                    Clear();
                }
                ForceFilter();
            }));
        }

        /// <summary>
        /// The timer is stopped at once, so each debounce fires only one search. The guards are
        /// checked again because focus, read-only state or view mode may have changed during the
        /// 100 ms. The tick is dropped when the box no longer holds the text that started the
        /// timer.
        /// </summary>
        private void SearchDebounceTimer_Tick(object sender, EventArgs e)
        {
            _searchDebounceTimer.Stop();
            if (IsDisposed || Disposing || !txtCode.Focused || txtCode.ReadOnly || _suppressListFetch ||
                !string.Equals(txtCode.Text, _pendingSearchText, StringComparison.Ordinal))
            {
                return;
            }
            if (string.IsNullOrEmpty(_pendingSearchText))
            {
                Clear();
            }
            ForceFilter();
        }

        /// <summary>
        /// Runs the filter at once and cancels any debounce. Clearing _pendingSearchText to null
        /// makes a late tick fail its text comparison, so the same filter cannot run a second time.
        /// </summary>
        private void FilterDataImmediately(bool showAll = false)
        {
            _searchDebounceTimer.Stop();
            _pendingSearchText = null;
            FilterData(showAll);
        }

        /// <summary>
        /// Teardown order matters: timers and list handlers are detached first, so no callback runs
        /// against half-released state. The binding source is unbound before the table is disposed.
        /// The table is disposed only when _ownsDataSource says this combo created it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _searchDebounceTimer.Stop();
                _searchDebounceTimer.Tick -= SearchDebounceTimer_Tick;
                _searchDebounceTimer.Dispose();
                _BindingSource.ListChanged -= BindingSource_ListChanged;
                // Each key is a provider combo that this combo observes, set up by Cascade. Its
                // handler is removed from the provider's ValueChanged event so the provider stops
                // calling into this disposed control.
                foreach (var subscription in cascadeSubscriptions)
                {
                    subscription.Key.ValueChanged -= subscription.Value;
                }
                cascadeSubscriptions.Clear();
                ObsParamsMap.Clear();
                _BindingSource.DataSource = null;
                if (_ownsDataSource)
                {
                    _DataSource?.Dispose();
                }
                _DataSource = null;
                _ownsDataSource = false;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // Each release step has its own try block, so a failure is logged and the later steps
            // still run.
            try
            {
                aaClickAddNew = null;
                aaItemChanged = null;
                ValueChanged = null;
                OnSelectedItem = null;
                // Cancelling signals the token that FetchDataAsync passes to Task.Run.
                cancellationToken.Cancel();
                cancellationToken.Dispose();
                if (sqlParams != null)
                {
                    sqlParams.Dispose();
                }
                if (adapterDisposable != null)
                {
                    adapterDisposable.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            try
            {
                if (dropdown != null)
                {
                    dropdown.Dispose();
                    dropdown = null;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            try
            {
                if (popup != null)
                {
                    popup.Dispose();
                    popup = null;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

        }

        /// <summary>
        /// Lays out label, boxes and button again whenever the control is resized. This is skipped
        /// in the designer.
        /// </summary>
        private void MultiColumComboBox_Resize(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            SetControlLocation();
        }

        /// <summary>
        /// The button works as a toggle: when the popup is already open it closes it. Otherwise the
        /// whole list is shown unfiltered and focus goes back to the code box, so typing keeps
        /// filtering. The button does nothing unless editing is allowed or the combo is hosted in
        /// an AdaGrid.
        /// </summary>
        private void btnDropDown_Click(object sender, EventArgs e)
        {
            if (!AllowEdit && !IsInGrid) return;
            if (popup.Visible)
            {
                popup.Close();
                return;
            }
            FilterDataImmediately(showAll: true);
            ShowPopup();
            txtCode.Focus();
        }

        /// <summary>
        /// Tab, Right, or Left with the caret at position 0 close the popup and move focus on.
        /// ClosePopup returns early when the popup is hidden, so these keys move focus only while
        /// the list is open.
        /// </summary>
        void TxtCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (txtCode.ReadOnly) return;
            // close on tab key
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || (e.KeyCode == Keys.Left && txtCode.SelectionStart == 0))
            {
                ClosePopup(e.KeyCode == Keys.Left);
                return;
            }
        }

        /// <summary>
        /// True when the combo sits directly inside an AdaGrid as a cell editor. Many handlers then
        /// move focus by sending Tab to the grid instead of to the next form control.
        /// </summary>
        bool IsInGrid => this.Parent != null && this.Parent is AdaGrid;

        /// <summary>
        /// Handles key release for both the code and name boxes. The order of checks matters. Enter
        /// inside a grid with the popup closed hands focus on before _ClearOnShow is consumed.
        /// Otherwise the first released key after SetClearOnShow(true) empties the box once.
        /// </summary>
        private void txtCode_KeyUp(object sender, KeyEventArgs e)
        {
            MetroGrid g = dropdown.g;
            if (txtCode.ReadOnly) return;

            if (e.KeyCode == Keys.Return && IsInGrid && !popup.Visible)
            {
                _ClearOnShow = false;
                ClosePopupTab();
                return;
            }

            if (_ClearOnShow)
            {
                txtCode.Text = "";
                _ClearOnShow = false;
            }

            // Enter commits the highlighted row (or clears the value when none is highlighted)
            // when the popup is open. On an empty box it opens the list. Otherwise it moves on and
            // keeps the typed text.
            if (e.KeyCode == Keys.Return)
            {
                if (popup.Visible)
                {
                    CommitSelectedRowOrClear();
                    ClosePopupTab();
                    return;
                }
                if (string.IsNullOrEmpty(txtCode.Text.Trim()))
                {
                    // The focus chain popup, dropdown, grid puts keyboard focus into the grid
                    // before the popup opens, so later arrow keys go to the grid.
                    popup.Focus();
                    dropdown.Focus();
                    g.Focus();
                    FilterDataImmediately(showAll: false);
                    ShowPopup();
                    return;
                }
                ClosePopupTab();
                return;
            }

            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || (e.KeyCode == Keys.Left && txtCode.SelectionStart == 0))
            {
                ClosePopup(false);
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                ClosePopup(false);
                return;
            }

            if (e.KeyCode == Keys.Down)
            {
                // Inside a grid with the popup closed, ClosePopup returns at once, so Down does
                // not open the list there.
                if (IsInGrid && !popup.Visible)
                {
                    ClosePopup(false);
                    return;
                }
                popup.Focus();
                dropdown.Focus();
                g.Focus();
                FilterDataImmediately(showAll: false);

                if (!popup.Visible)
                {
                    ShowPopup();
                }
                else
                {
                    // When the list is already open, FilterData has highlighted row 0, so the
                    // first Down moves the highlight to row 1. CurrentCell is set to the first
                    // visible cell, because DataGridView refuses an invisible current cell.
                    if (g.Rows.Count > 1)
                    {
                        g.Rows[0].Selected = false;
                        g.Rows[1].Selected = true;
                        for (int i = 0; i < g.Rows[1].Cells.Count; i++)
                        {
                            if (g.Rows[1].Cells[i].Visible)
                            {
                                g.CurrentCell = g.Rows[1].Cells[i];
                                break;
                            }
                        }
                    }
                }
                return;
            }

            if (e.KeyCode == Keys.Up)
            {
                if (popup.Visible)
                {
                    popup.Focus();
                    dropdown.Focus();
                    g.Focus();
                    if (g.Rows.Count > 0)
                    {
                        // Up moves the highlight one row up and stops at row 0; with no
                        // highlighted row it starts from 0. Example: highlighted index 3 gives 2,
                        // and index 0 stays 0.
                        var currentIndex = g.SelectedRows.Count > 0 ? g.SelectedRows[0].Index : 0;
                        var nextIndex = Math.Max(0, currentIndex - 1);
                        g.ClearSelection();
                        g.Rows[nextIndex].Selected = true;
                        var visibleCell = g.Rows[nextIndex].Cells.Cast<DataGridViewCell>().FirstOrDefault(cell => cell.Visible);
                        if (visibleCell != null)
                        {
                            g.CurrentCell = visibleCell;
                        }
                    }
                }
                return;
            }
            // Any other key filters the list and opens the popup.
            ForceFilter();
            return;
        }

        private void txtCode_Leave(object sender, EventArgs e)
        {
        }

        private void txtbox_FontChanged(object sender, EventArgs e)
        {
            SetControlLocation();
        }

        private void txtName_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When null is not allowed and the code box is empty after validation, a warning box is
        /// shown, unless the dropdown grid is visible.
        /// </summary>
        private void txtCode_Validated(object sender, EventArgs e)
        {
            if (aaAllowNull)
            {
                return;
            }
            if (string.IsNullOrEmpty(txtCode.Text))
            {
                if (!dropdown.g.Visible)
                {
                    Views.Msg.Warning("Không được để trống.");
                }
            }
        }

        /// <summary>
        /// Selects all text on entry, so the first typed character replaces the code. The first
        /// list fetch is deferred until the box is entered and no table is loaded yet.
        /// </summary>
        private void txtCode_Enter(object sender, EventArgs e)
        {
            txtCode.SelectionStart = 0;
            txtCode.SelectionLength = txtCode.Text.Length;
            if (_DataSource == null)
            {
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
            }
        }

        /// <summary>
        /// Focus entering the user control is forwarded to the code box, except inside a grid,
        /// where the grid manages focus.
        /// </summary>
        private void SydaraComboBox_Enter(object sender, EventArgs e)
        {
            if (IsInGrid) return;
            else
            {
                this.txtCode.Focus();
            }
            if (_DataSource == null)
            {
                Dispatch(new ComboActionEventArgs() { Action = ComboAction.DataFetching });
            }
        }

        private void SydaraComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            // close on tab key
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Right || e.KeyCode == Keys.Left)
            {
                ClosePopup(false);
            }
        }

        private void txtName_SizeChanged(object sender, EventArgs e)
        {
        }

        private void SydaraComboBox_FontChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void SydaraComboBox_BackColorChanged(object sender, EventArgs e)
        {
        }

        private void txtCode_DoubleClick(object sender, EventArgs e)
        {
            btnDropDown.PerformClick();
        }

        /// <summary>
        /// Hides Control.Enabled and only switches the drop-down button. BtnDropDown_EnabledChanged
        /// then makes both boxes read-only and grey, but leaves them enabled, so the control itself
        /// never becomes disabled through this property.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return btnDropDown.Enabled;
            }
            set
            {
                btnDropDown.Enabled = value;
            }
        }

        /// <summary>
        /// Runs every second while the popup is open, since ShowPopup enables timer1. The popup
        /// stays open while the pointer is over, or focus is in, the dropdown, its grid, either box
        /// or the button. Otherwise the popup is closed and the timer stops until the next
        /// ShowPopup.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            if (dropdown.Bounds.Contains(dropdown.PointToClient(Control.MousePosition)) ||
                    dropdown.g.Bounds.Contains(dropdown.g.PointToClient(Control.MousePosition)) ||
                    txtCode.Bounds.Contains(PointToClient(Control.MousePosition)) || txtName.Bounds.Contains(PointToClient(Control.MousePosition)) ||
                    btnDropDown.Bounds.Contains(PointToClient(Control.MousePosition)) ||
                    (txtCode.ContainsFocus || txtName.ContainsFocus || dropdown.g.ContainsFocus || dropdown.ContainsFocus || btnDropDown.ContainsFocus))
            {
                return;
            }
            if (popup != null)
            {
                popup.Close();
            }
            timer1.Enabled = false;
        }

        /// <summary>
        /// Creates the dropdown and binds its grid to _BindingSource. Every Filter set on the
        /// binding source therefore narrows the visible grid rows directly.
        /// </summary>
        private void InitializeMultiColumnGridView()
        {
            dropdown = new SydaraComboDropdown(this);
            dropdown.btnAddNew.Click += BtnAddNew_Click;
            dropdown.btnTruyVanDanhMuc.Click += BtnTruyVanDanhMuc_Click;
            dropdown.g.DataSource = _BindingSource;
            MetroGrid g = dropdown.g;
            
            // Loads more rows when the user scrolls to the end of the grid. Example: 20 rows
            // displayed from index 180 of 200 gives 200 >= 200, so the limit grows from 200 to 400
            // and the list is fetched again. This happens only when the last page came back full
            // (_hasMoreData) and no fetch is running.
            g.Scroll += delegate (Object s, ScrollEventArgs e)
            {
                if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
                {
                    if (g.DisplayedRowCount(false) + g.FirstDisplayedScrollingRowIndex >= g.RowCount)
                    {
                        if (_hasMoreData && CurrentState != ComboAction.DataFetching)
                        {
                            _fetchLimit += AutoLocalRowThreshold;
                            Dispatch(new ComboActionEventArgs()
                            {
                                Action = ComboAction.DataFetching
                            });
                        }
                    }
                }
            };

            g.RowEnter += g_RowEnter;
            g.Click += g_Click;
            g.CellDoubleClick += g_CellDoubleClick;
            g.KeyDown += g_KeyDown;
            g.DoubleClick += g_DoubleClick;
            g.Size = new System.Drawing.Size(_DropDownWidth, _DropDownHeight);
            g.CellBorderStyle = DataGridViewCellBorderStyle.Single;
        }

        /// <summary>
        /// Closes the popup first, then raises TruyVanDMClick.
        /// </summary>
        private void BtnTruyVanDanhMuc_Click(object sender, EventArgs e)
        {
            popup.Close();
            TruyVanDMClick?.Invoke(sender, e);
        }

        public event EventHandler TruyVanDMClick;

        /// <summary>
        /// Closes the popup, then raises aaClickAddNew for handlers such as the one added by
        /// AttachCombo.
        /// </summary>
        private void BtnAddNew_Click(object sender, EventArgs e)
        {
            popup.Close();
            aaClickAddNew?.Invoke(sender, e);
        }

        private void g_DoubleClick(object sender, EventArgs e)
        {
            ClosePopup();
        }

        /// <summary>
        /// A single click on the grid commits the highlighted row. Any error is logged and the
        /// popup is closed without letting the exception escape.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            try
            {
                DoSelectedRow();
            }
            catch (Exception ex)
            {
                log.Error("Error do selected row config {0}", ex.Message);
                try
                {
                    ClosePopup(false);
                }
                catch { }
            }
        }

        /// <summary>
        /// Clears _SelectedItem and _SelectedRow before g_ItemSeleted runs. The previous item is
        /// then seen as null, so on the UI-thread path a found row always raises NotifyChanges,
        /// even when it has the same value.
        /// </summary>
        void DoSelectedRow()
        {
            if (dropdown.g.SelectedRows.Count > 0)
            {
                _SelectedItem = null;
                _SelectedRow = null;
                g_ItemSeleted();
            }
        }

        /// <summary>
        /// With no highlighted grid row, Enter empties the value instead of keeping text that
        /// matches nothing.
        /// </summary>
        void CommitSelectedRowOrClear()
        {
            if (dropdown.g.SelectedRows.Count > 0)
            {
                DoSelectedRow();
                return;
            }
            Clear();
        }

        /// <summary>
        /// Commits the binding source's current position as the combo value. When the filter left
        /// no current item, the boxes are cleared, and changes are notified only if there was a
        /// value before. Otherwise the highlighted grid row is used, falling back to the binding
        /// source's current row.
        /// </summary>
        void g_ItemSeleted()
        {
            if (_BindingSource.Current == null)
            {
                bool hadValue = !string.IsNullOrEmpty(SelectedValue);
                _SelectedItem = null;
                _SelectedRow = null;
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        log.Debug("Not found item, clear code before: {0}", txtCode.Text);
                        txtCode.Text = "";
                        txtName.Text = "";
                        if (hadValue)
                        {
                            NotifyChanges();
                        }
                    }));
                }
                else
                {
                    log.Debug("Not found item, clear code before: {0}", txtCode.Text);
                    txtCode.Text = "";
                    txtName.Text = "";
                    if (hadValue)
                    {
                        NotifyChanges();
                    }
                }
            }
            else
            {
                DataRow dataRowSeleted = null;
                MetroGrid g = dropdown.g;

                if (g.SelectedRows.Count > 0)
                {
                    dataRowSeleted = (g.SelectedRows[0].DataBoundItem as DataRowView)?.Row;
                }
                else if (_BindingSource.Current is DataRowView bindingCurrent)
                {
                    dataRowSeleted = bindingCurrent.Row;
                }

                SelectedCodeNameItem tmpSelectItem = new SelectedCodeNameItem();
                // Uses the bound table when _DataSource is null. Missing column names fall back by
                // position: the value comes from column 0, and the display from column 1, or from
                // column 0 when there is only one column. Example: columns Id, Title with the
                // defaults Code and Name give value Id and display Title.
                DataTable dataTable = _DataSource == null ? (DataTable)_BindingSource.DataSource : _DataSource;
                string valueColumnName = dataTable.Columns.Contains(ValueColumnName) ? ValueColumnName : dataTable.Columns[0].ColumnName;
                string displayColumnName = dataTable.Columns.Contains(DisplayColumnName) ? DisplayColumnName : (dataTable.Columns.Count > 1 ? dataTable.Columns[1].ColumnName : dataTable.Columns[0].ColumnName);
                if (dataRowSeleted != null && dataRowSeleted[valueColumnName] != null)
                {
                    tmpSelectItem.Text = dataRowSeleted[displayColumnName]?.ToString() ?? "";
                    tmpSelectItem.Value = Fields.ToText(dataRowSeleted[valueColumnName], "");
                    // ItemData receives the text of every column in column order, so callers can
                    // read cells by position.
                    for (int i = 0; i < dataRowSeleted.ItemArray.Length; i++)
                    {
                        tmpSelectItem.ItemData.Add(Fields.ToText(dataRowSeleted[i], ""));
                    }
                }
                else
                {
                    tmpSelectItem = null;
                }

                // The previous item and the preview flag are saved before they are overwritten.
                // The flag is reset here, so a preview is consumed by exactly one commit.
                SelectedCodeNameItem prevItem = _SelectedItem;
                bool hasPreviewSelection = _hasPreviewSelection;
                _hasPreviewSelection = false;
                _SelectedItem = tmpSelectItem;
                _SelectedRow = dataRowSeleted;
                // Off the UI thread the boxes are written through Invoke, and a found row always
                // notifies. On the UI thread a found row notifies only when it is new, came from a
                // preview, or changed value.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        // if item changed
                        if (_SelectedItem == null)
                        {
                            log.Debug("Not found item, clear code sel null: {0}", txtCode.Text);
                            txtCode.Text = "";
                            txtName.Text = "";
                            if (prevItem != null)
                            {
                                NotifyChanges();
                            }
                        }
                        else
                        {
                            log.Debug<string, bool, string>("Found item, sel: {0}, pendingSet: {1}, prevItem=[{2}]", _SelectedItem.Value, CurrentPendingSetValue, prevItem?.Value);
                            txtCode.Text = _SelectedItem.Value;
                            txtName.Text = _SelectedItem.Text;
                            NotifyChanges();
                        }
                        ClosePopup(false);
                    }));
                }
                else
                {
                    if (_SelectedItem == null)
                    {
                        log.Debug("Not found item, clear code 3: {0}", txtCode.Text);
                        txtCode.Text = "";
                        txtName.Text = "";
                        if (prevItem != null)
                        {
                            NotifyChanges();
                        }
                    }
                    else
                    {
                        txtCode.Text = _SelectedItem.Value;
                        txtName.Text = _SelectedItem.Text;

                        // A preview set by HighlightBestFilterMatch already holds the row in
                        // _SelectedItem without any notification. Committing it must therefore
                        // notify, even though the value compares equal. Example: previous "A01",
                        // new "A01", no preview gives no notification.
                        if (prevItem == null || hasPreviewSelection)
                        {
                            NotifyChanges();
                        }
                        else
                        {
                            if (!StringUtils.IsEqual(prevItem.Value, _SelectedItem.Value))
                            {
                                NotifyChanges();
                            }
                        }
                    }
                    ClosePopup(false);
                }
            }
        }

        /// <summary>
        /// Blanks the value stored in the current item. SelectedValue reads the item while it is
        /// not null, so it then returns an empty string.
        /// </summary>
        public void ResetSelected()
        {
            if (_SelectedItem != null)
            {
                _SelectedItem.Value = "";
            }
        }

        /// <summary>
        /// Clears the value, which may notify, and puts the caret back in the code box.
        /// </summary>
        public void FocusCode()
        {
            Clear();
            txtCode.Focus();
            txtName.Text = "";
        }

        /// <summary>
        /// Raises a change notification for the binding source's current item (failures are
        /// ignored). When the popup is already hidden it returns early, so focus moves on only when
        /// an open popup is being closed.
        /// </summary>
        void ClosePopup(bool isLeftKey = false)
        {
            try
            {
                _BindingSource.ResetCurrentItem();
            }
            catch { }
            // if dropdown grid is visible
            if (popup != null)
            {
                if (!popup.Visible)
                {
                    return;
                }
                popup.Close();
            }

            DoSelectNext();
        }

        /// <summary>
        /// Unlike ClosePopup, this always moves focus on, whether or not the popup was open, and
        /// closes the popup afterwards.
        /// </summary>
        void ClosePopupTab()
        {
            DoSelectNext();
            if (popup != null)
            {
                popup.Close();
            }
        }

        /// <summary>
        /// Inside a grid, a Tab is sent to the parent grid after the current key event finishes, so
        /// the grid leaves the cell. Outside a grid, focus goes to the next form control when
        /// aaAcceptNextControl is set, and otherwise stays on the combo.
        /// </summary>
        void DoSelectNext()
        {
            try
            {
                if (IsInGrid)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        Parent.Focus();
                        SendKeys.Send("{Tab}");
                    }));
                }
                else if (aaAcceptNextControl)
                {
                    MainUI.SelectNextControl(this);
                }
                else
                {
                    Select();
                    Focus();
                }
            }
            catch (Exception ex)
            {
                log.Error("Error close popuptab {0}", ex.Message);
            }
        }

        private void g_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DoSelectedRow();
        }

        /// <summary>
        /// Keys pressed in the grid. Enter commits or clears and moves on; SuppressKeyPress stops
        /// the grid from also moving down a row. Escape closes the popup. Other keys, except Up,
        /// Down and Ctrl or Alt combinations, send focus back to the code box so typing goes on
        /// there.
        /// </summary>
        private void g_KeyDown(object sender, KeyEventArgs e)
        {
            MetroGrid g = dropdown.g;
            if (e.KeyCode == Keys.Return)
            {
                CommitSelectedRowOrClear();
                ClosePopupTab();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                ClosePopup(false);
                e.Handled = true;
            }
            else if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && !e.Control && !e.Alt)
            {
                txtCode.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Tracks the binding source's current row as _SelectedRow while moving through the grid,
        /// without committing a value or notifying. Cast errors are ignored.
        /// </summary>
        private void g_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                _SelectedRow = ((DataRowView)_BindingSource.Current)?.Row;
            }
            catch { }
        }
    }
}
