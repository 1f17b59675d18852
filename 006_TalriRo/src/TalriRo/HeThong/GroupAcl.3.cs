/*
 * Drives the grid-column permission panel of the group ACL form. The left side is a searchable
 * list of forms that have grids, and the right side shows, for the selected form, each column's
 * order, caption, visibility and edit right for the current group. ApplyGridFormFilter rebuilds
 * the list from dtGridFormsCache and settles currentGridRow, which is the state that links the
 * list, the detail view and saving. A click on an item selects its row and calls LoadGridDetail,
 * which binds the group's column settings. Edits and check-all toggles mark the panel dirty, and
 * btnSaveGrid_Click writes the bound table back through GroupAclData, clearing the dirty label on
 * success.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Module.Settings;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using NLog;

namespace TalriRo.HeThong
{
    public partial class GroupAcl : MetroFramework.Forms.MetroForm, IFormAddTap
    {
        /// <summary>
        /// Empty when nothing is selected; LoadGridDetail and btnSaveGrid_Click treat an empty code
        /// as nothing to show or save.
        /// </summary>
        private string CurrentGridCode => currentGridRow != null ? CoreCols.GetString("Grid", currentGridRow) : string.Empty;

        #region GRID Columns
            private void ApplyGridFormFilter()
            {
                if (dtGridFormsCache == null)
                    return;

                // Doubling single quotes keeps the text inside the quoted RowFilter literal, so
                // O'Neil becomes O''Neil.
                var filter = (txtSearchFormGrid.Text ?? string.Empty).Trim().Replace("'", "''");
                // Brackets make LIKE treat these characters literally, so a search for 50% becomes
                // 50[%] rather than a wildcard.
                filter = System.Text.RegularExpressions.Regex.Replace(filter, @"[\[\]\*%]", "[$0]");
                dtGridFormsCache.DefaultView.RowFilter =
                    string.IsNullOrEmpty(filter)
                        ? string.Empty
                        : "Title LIKE '%" + filter + "%' OR Grid LIKE '%" + filter + "%'";

                // Rows are taken from the filtered view, so only matches get list items.
                var rows = dtGridFormsCache.DefaultView.Cast<System.Data.DataRowView>().Select(v => v.Row).ToList();
                // The previous selection is reused only while its row is still attached and not
                // deleted.
                string keepGrid = currentGridRow != null && currentGridRow.RowState != System.Data.DataRowState.Detached
                                  && currentGridRow.RowState != System.Data.DataRowState.Deleted
                    ? CoreCols.GetString("Grid", currentGridRow)
                    : null;
                // Matching is by grid code, case-insensitive, not by row reference. When the old
                // code was filtered out, the first visible row is taken, or null if nothing
                // matched. The detail panel is not reloaded here.
                currentGridRow = rows.FirstOrDefault(r => keepGrid != null && string.Equals(CoreCols.GetString("Grid", r), keepGrid, StringComparison.OrdinalIgnoreCase))
                                  ?? rows.FirstOrDefault();

                flpGridForms.SuspendLayout();
                try
                {
                    // The controls are copied first because Clear removes them from the panel
                    // without disposing them, and they are disposed afterwards.
                    var oldControls = flpGridForms.Controls.Cast<Control>().ToList();
                    flpGridForms.Controls.Clear();
                    foreach (var c in oldControls)
                        c.Dispose();

                    // gridFormItems mirrors the panel's items and is what selection and width
                    // updates walk over.
                    gridFormItems.Clear();
                    foreach (var row in rows)
                    {
                        var title = CoreCols.GetString("Title", row);
                        var item = new AclListItem
                        {
                            Style  = AclListItem.ItemStyle.Nav,
                            Text   = string.IsNullOrEmpty(title) ? CoreCols.GetString("Grid", row) : title,
                            Tag    = row,
                            Font   = new Font("Segoe UI", 9f),
                            Height = LogicalToDeviceUnits(36),
                            Margin = new Padding(0, 0, 0, 1),
                        };
                        // The tooltip always shows the grid code, even when the text shows the
                        // title.
                        toolTipGroup.SetToolTip(item, CoreCols.GetString("Grid", row));
                        item.Click += GridFormItem_Click;
                        flpGridForms.Controls.Add(item);
                        gridFormItems.Add(item);
                    }
                    // Selection and widths are set only after every item exists.
                    RefreshGridFormSelection();
                    LayoutGridForms();
                }
                finally
                {
                    flpGridForms.ResumeLayout(true);
                }
            }

            private void RefreshGridFormSelection()
            {
                // Selection is by reference to the DataRow held in Tag, so only the exact row
                // instance in currentGridRow is highlighted.
                foreach (var it in gridFormItems)
                    it.Selected = ReferenceEquals(it.Tag, currentGridRow);
            }

            private void LayoutGridForms()
            {
                // The usable width excludes padding. It can be zero or negative while the panel is
                // collapsed, and then item widths are left unchanged.
                int w = flpGridForms.ClientSize.Width - flpGridForms.Padding.Horizontal;
                if (w <= 0)
                    return;

                foreach (var it in gridFormItems)
                    it.Width = w;
            }

            private void flpGridForms_Resize(object sender, EventArgs e) => LayoutGridForms();

            private void GridFormItem_Click(object sender, EventArgs e)
            {
                // Senders that are not controls carrying a DataRow are ignored.
                if (!(sender is Control ctrl) || !(ctrl.Tag is System.Data.DataRow row))
                    return;
                // Clicking the already selected item does not reload, so unsaved edits stay in the
                // grid.
                if (ReferenceEquals(row, currentGridRow))
                    return;

                currentGridRow = row;
                RefreshGridFormSelection();
                LoadGridDetail();
            }

            private void LoadGridDetail()
            {
                var grid  = CurrentGridCode;
                var title = currentGridRow != null ? CoreCols.GetString("Title", currentGridRow) : string.Empty;

                // With no grid selected, a message replaces the title and the actions, grid and
                // hint are hidden.
                lblGridTitle.Text = string.IsNullOrEmpty(grid) ? "Phân hệ này chưa có form có lưới."
                                     : (string.IsNullOrEmpty(title) ? grid : title);
                lblGridTitle.ForeColor = string.IsNullOrEmpty(grid) ? AclPaint.TextMuted : AclPaint.Text;
                flpGridActions.Visible = !string.IsNullOrEmpty(grid);
                gGridColumns.Visible = !string.IsNullOrEmpty(grid);
                lblGridHint.Visible  = !string.IsNullOrEmpty(grid);

                if (string.IsNullOrEmpty(grid))
                {
                    // The dirty flag is cleared and the method returns before any data is fetched.
                    SetGridDirty(false);
                    return;
                }
                int groupId = GroupID;
                var dt = GroupAclData.GetGridColumns(groupId, grid);
                // Freshly loaded data is unedited, so the dirty flag is reset before binding.
                SetGridDirty(false);

                // Repainting is suspended while columns are configured and restored in finally
                // even if setup throws.
                gGridColumns.Redraw = false;
                try
                {
                    gGridColumns.DataSource = dt;
                    gGridColumns.Options.HideColumns("ID");
                    gGridColumns.Column("DisplayIndex").Caption("Thứ tự").Width(55);
                    // ColName identifies the column being configured, so it is read-only.
                    gGridColumns.Column("ColName").Caption("Mã cột").Width(140).AllowEdit(false);
                    gGridColumns.Column("Title").Caption("Tên tiêu đề cột").Width(260);
                    gGridColumns.Column("Visible").Caption("Xem").Width(70);
                    gGridColumns.Column("AllowEdit").Caption("Sửa").Width(70);
                    if (gGridColumns.Cols.Contains("Visible")) gGridColumns.Cols["Visible"].TextAlign = TextAlignEnum.CenterCenter;
                    if (gGridColumns.Cols.Contains("AllowEdit")) gGridColumns.Cols["AllowEdit"].TextAlign = TextAlignEnum.CenterCenter;
                    gGridColumns.SetFormatGrid("", 0);
                    SetupGridLargeCheckBox(gGridColumns);
                }
                finally
                {
                    gGridColumns.Redraw = true;
                }
            }

            private void gGridColumns_StartEdit(object sender, FlatEditEventArgs e)
            {
                // The panel is marked dirty as soon as editing starts, even if the value ends up
                // unchanged.
                btnSaveGrid.Enabled = true;
                SetGridDirty(true);
            }

            private void chkCheckAllVisible_CheckedChanged(object sender, EventArgs e)
            {
                // Sets Visible on every row to the checkbox state.
                gGridColumns.ToggleColumn("Visible", chkCheckAllVisible.Checked);
                btnSaveGrid.Enabled = true;
                SetGridDirty(true);
            }

            private void chkCheckAllAllowEdit_CheckedChanged(object sender, EventArgs e)
            {
                gGridColumns.ToggleColumn("AllowEdit", chkCheckAllAllowEdit.Checked);
                btnSaveGrid.Enabled = true;
                SetGridDirty(true);
            }

            private void SetGridDirty(bool dirty) => lblGridDirty.Visible = dirty;

            private void btnSaveGrid_Click(object sender, EventArgs e)
            {
                // Accounts that need an upgrade get a notice and nothing is saved.
                if (CurrentUser.NeedUpgrade)
                {
                    PrineVo.Views.Msg.NeedUpgrade();
                    return;
                }

                var groupId = GroupID;
                var grid    = CurrentGridCode;
                // Saving requires a positive group id and a selected grid.
                if (groupId <= 0 || string.IsNullOrEmpty(grid)) return;
                var dt = gGridColumns.Table;
                if (dt == null) return;

                try
                {
                    // Failures reported through the error callback are shown to the user; the
                    // success callback clears the dirty label. Exceptions thrown directly by the
                    // call are only logged.
                    GroupAclData.SaveGridColumns(groupId, grid, dt,
                        ex2 => PrineVo.Views.Msg.Error("Không lưu được phân quyền lưới", ex2),
                        () =>
                        {
                            SetGridDirty(false);
                            PrineVo.Views.Msg.SaveOk(null);
                        });
                }
                catch (Exception ex)
                {
                    log.Error<Exception>("btnSaveGrid_Click Error: {0}", ex);
                }
            }

            private void tlsSetting_Click(object sender, EventArgs e)
            {
                FormSetting view = new FormSetting();
                // Opens the settings view bound to this form, its permission label key and its
                // Name.
                view.WithControls(this, "lblS504_PhanQuyen", Name);
                MainUI.ShowUC(tlsSetting.Text, view);
            }

            private void tlsSaveGrid_Click(object sender, EventArgs e)
            {
                // Saves the layout of every grid found on this form, then confirms once.
                var list = TypeLoader.GetGrids(this);
                foreach (var grd in list)
                    grd.SaveFormatGrid(null);
                PrineVo.Views.Msg.SaveOk(null);
            }

            /// <summary>
            /// The timer stops on its first tick, so it fires only once per start.
            /// </summary>
            private void timer1_Tick(object sender, EventArgs e) => timer1.Stop();
        #endregion

        #region Component

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose, not
            // from a finalizer.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }
        #endregion
    }
}
