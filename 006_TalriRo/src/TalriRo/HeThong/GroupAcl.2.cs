/*
 * Shows and edits one group's permissions in three areas. The first is the selected menu form: its
 * allowed flag and a list of its controls, each with a show flag and a use flag. The second is the
 * users in the group and the third is the grid forms of the current module. Form controls are held
 * in dtControlsCache and drawn as reusable AclControlRow items whose Tag is their DataRow. Clicks
 * persist through GroupAclData and then refresh the row visuals. User and grid lists load through
 * Utils.Run and are applied back on the UI thread with Invoke. A version counter means only the
 * newest load is applied.
 */
using TalriRo.BaoCao;
using TalriRo.NghiepVu;
using TalriRo.Properties.ExtensionsResource;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using PrineVo;
using PrineVo.Controls;
using PrineVo.ExtensionsCon;
using PrineVo.Menus;
using static PrineVo.Views;

namespace TalriRo.HeThong
{
    public partial class GroupAcl : MetroFramework.Forms.MetroForm, IFormAddTap
    {
        #region " Khai báo, khởi tạo "

        #region " Chọn chức năng phân quyền "

        private void LoadFormDetailInternal(int type = 0)
        {
            // The menu row can be null when no function is picked; every read below checks for
            // that and falls back to an empty string, false or 0.
            var menu = currentMenuRow;
            string caption = menu != null ? CoreCols.GetString("Caption", menu) : string.Empty;
            bool allowed = menu != null && CoreCols.GetBool("Allowed", menu, false);

            SetTextIfChanged(lblFormName, string.IsNullOrEmpty(caption) ? "Chưa chọn chức năng" : caption);
            SetTextIfChanged(lblFormCode, menu != null ? CoreCols.GetString("ControlName", menu) : string.Empty);
            chkFormAllowed.Checked = allowed;

            var headFormID = GroupID;
            // Without a valid group the labels are updated but the cached control list and its
            // rendering are left as they were.
            if (headFormID <= 0) return;

            var formID = menu != null ? CoreCols.GetLong("ID", menu) : 0L;
            var menuName = menu != null ? CoreCols.GetString("MenuName", menu) : string.Empty;
            var dtData = GroupAclData.GetFormControls(headFormID, menuName, type);

            // When the store has no controls for this form, and type is not 1, forms whose
            // ControlName contains "BK" get eight default F-key rows (btnF2..btnF9), all shown and
            // usable.
            if (dtData.Rows.Count <= 0 && type != 1)
            {
                string controlName1 = menu != null ? CoreCols.GetString("ControlName", menu) : string.Empty;
                if (controlName1.Contains("_BK_") || controlName1.Contains("BK_") || controlName1.Contains("BK"))
                {
                    AddRow(dtData, formID, "btnF2", "Sửa");
                    AddRow(dtData, formID, "btnF3", "Thêm mới");
                    AddRow(dtData, formID, "btnF4", "Lưu");
                    AddRow(dtData, formID, "btnF5", "Xóa");
                    AddRow(dtData, formID, "btnF6", "Lọc dữ liệu");
                    AddRow(dtData, formID, "btnF7", "Import");
                    AddRow(dtData, formID, "btnF8", "Export");
                    AddRow(dtData, formID, "btnF9", "In ấn");
                }
            }

            // Kind is added at ordinal 0 only if missing, so reloading a table that already has it
            // does not fail.
            if (!dtData.Columns.Contains("Kind")) dtData.Columns.Add("Kind", typeof(string)).SetOrdinal(0);
            foreach (DataRow row in dtData.Rows)
            {
                string controlName = CoreCols.GetString("ControlName", row);
                if (string.IsNullOrEmpty(controlName)) continue;
                row["Kind"] = GetControlKind(controlName);
                // A known button name replaces the stored caption; for example, the default row
                // "btnF2" added with "Sửa" ends up captioned "F2 - Sửa". Unknown names keep their
                // caption.
                string friendlyName = GetFriendlyButtonName(controlName);
                if (!string.IsNullOrEmpty(friendlyName))
                    row["Caption"] = friendlyName;
            }

            // AcceptChanges marks the default rows and the Kind/Caption edits as Unchanged, so
            // they don't show up as pending changes; later filters only drop rows in the Deleted
            // state.
            dtData.AcceptChanges();
            dtControlsCache = dtData;
            RenderControlList();
        }

        private void RenderControlList()
        {
            // A null cache renders as an empty list, which shows the empty-state label.
            var rows = dtControlsCache == null
                ? new List<DataRow>()
                : dtControlsCache.Rows.Cast<DataRow>()
                                  .Where(r => r.RowState != DataRowState.Deleted)
                                  .ToList();

            // Drawing and layout are both suspended so the whole rebuild paints once; the finally
            // block resumes them in reverse order even if a step throws.
            AclPaint.SuspendDrawing(pnlControlList);
            pnlControlList.SuspendLayout();
            try
            {
                // Row controls are reused: surplus ones are removed from the end and disposed, and
                // missing ones are created. For example, with 5 existing controls and 3 rows, the
                // last 2 go; with 3 existing controls and 8 rows, 5 are added.
                while (controlRows.Count > rows.Count)
                {
                    var emptyRow = controlRows[controlRows.Count - 1];
                    controlRows.RemoveAt(controlRows.Count - 1);
                    pnlControlList.Controls.Remove(emptyRow);
                    emptyRow.Dispose();
                }

                while (controlRows.Count < rows.Count)
                {
                    var control = new AclControlRow
                    {
                        Height = LogicalToDeviceUnits(44),
                        Margin = new Padding(0)
                    };
                    // Handlers are attached only when a control is created, so reused controls are
                    // never subscribed twice.
                    control.ShowClick += ControlRow_ShowClick;
                    control.UseClick += ControlRow_UseClick;
                    pnlControlList.Controls.Add(control);
                    controlRows.Add(control);
                }

                for (int i = 0; i < rows.Count; i++)
                {
                    var row = rows[i];
                    string caption = CoreCols.GetString("Caption", row);
                    string controlName = CoreCols.GetString("ControlName", row);
                    var control = controlRows[i];
                    // The Tag binds the control to its DataRow; the click handlers read the row
                    // back from it.
                    control.Tag = row;
                    SetTextIfChanged(control, string.IsNullOrEmpty(caption) ? controlName : caption);
                    // When a caption exists the control name is appended to the kind, e.g. "Nút ·
                    // btnSave"; otherwise the name is already the text, so only the kind is shown.
                    control.Kind = string.IsNullOrEmpty(caption)
                        ? CoreCols.GetString("Kind", row)
                        : CoreCols.GetString("Kind", row) + " · " + controlName;
                }

                // The empty-state label is created once and kept in the panel, so
                // LayoutControlList sizes it along with the rows.
                if (lblControlListEmpty == null)
                {
                    lblControlListEmpty = new Label
                    {
                        AutoSize = false,
                        ForeColor = System.Drawing.Color.FromArgb(100, 116, 139),
                        Height = LogicalToDeviceUnits(48),
                        TextAlign = System.Drawing.ContentAlignment.MiddleLeft,
                        Padding = new Padding(LogicalToDeviceUnits(6), 0, 0, 0),
                        Margin = new Padding(0)
                    };
                    pnlControlList.Controls.Add(lblControlListEmpty);
                }
                // The message depends on whether a function is selected at all, or the selected
                // form simply has no controls.
                SetTextIfChanged(lblControlListEmpty, currentMenuRow == null
                    ? "Chọn một chức năng để xem quyền chi tiết."
                    : "Form này chưa có thành phần nào để phân quyền.");
                lblControlListEmpty.Visible = rows.Count == 0;

                RefreshControlRows();
                LayoutControlList();
                pnlControlList.AutoScrollPosition = System.Drawing.Point.Empty;
            }
            finally
            {
                pnlControlList.ResumeLayout(true);
                AclPaint.ResumeDrawing(pnlControlList);
            }
        }

        private void RefreshControlRows()
        {
            // Rows are dimmed while the form itself is not allowed.
            bool dimmed = !chkFormAllowed.Checked;
            // The header aggregates start false for an empty list and stay true only while every
            // bound row is on. For example, three rows with Visible true, true, false give a
            // header ShowOn of false.
            bool allShown = controlRows.Count > 0;
            bool allUsed = controlRows.Count > 0;
            foreach (var control in controlRows)
            {
                var row = control.Tag as DataRow;
                // Controls whose Tag is not a DataRow are skipped and don't affect the header
                // state.
                if (row == null) continue;

                control.ShowOn = CoreCols.GetBool("Visible", row, false);
                control.UseOn = CoreCols.GetBool("Enabled", row, false);
                control.Dimmed = dimmed;
                allShown &= control.ShowOn;
                allUsed &= control.UseOn;
            }
            controlHeaderRow.ShowOn = allShown;
            controlHeaderRow.UseOn = allUsed;
            controlHeaderRow.Dimmed = dimmed || controlRows.Count == 0;
            controlHeaderRow.Enabled = controlRows.Count > 0;
        }

        private void LayoutControlList()
        {
            // Every child gets the panel width minus its horizontal padding; for example, a 400 px
            // client with 8 px of padding on each side gives 384.
            int width = pnlControlList.ClientSize.Width - pnlControlList.Padding.Horizontal;
            if (width <= 0) return;
            foreach (Control control in pnlControlList.Controls)
                control.Width = width;
            // The header's right padding grows by the scrollbar width while the list scrolls, so
            // header columns stay aligned with the row columns.
            pnlControlListHeader.Padding = new Padding(
                pnlControlList.Padding.Left,
                0,
                pnlControlList.Padding.Right + (pnlControlList.VerticalScroll.Visible ? SystemInformation.VerticalScrollBarWidth : 0),
                0);
        }

        private void controlHeaderRow_ShowClick(object sender, EventArgs e)
        {
            // Clicking the header sets the whole column to the opposite of its aggregate, so a
            // mixed column (aggregate false) turns fully on.
            ToggleControlColumn(true, !controlHeaderRow.ShowOn);
        }

        private void controlHeaderRow_UseClick(object sender, EventArgs e)
        {
            ToggleControlColumn(false, !controlHeaderRow.UseOn);
        }

        private void ToggleControlColumn(bool showColumn, bool value)
        {
            int headFormId = GroupID;
            string headFormCode = currentMenuRow != null ? CoreCols.GetString("ControlName", currentMenuRow) : string.Empty;
            // Saving needs the cached table, a positive group id and the selected form's
            // ControlName; otherwise the click does nothing.
            if (dtControlsCache == null || headFormId <= 0 || string.IsNullOrEmpty(headFormCode)) return;

            var rows = dtControlsCache.Rows.Cast<DataRow>()
                                      .Where(r => r.RowState != DataRowState.Deleted
                                          && !string.IsNullOrEmpty(CoreCols.GetString("ControlName", r)))
                                      .ToList();
            if (rows.Count == 0) return;
            // Each pair is ControlName to (Visible, Enabled): the toggled column gets the new
            // value and the other keeps the row's current value.
            var values = rows.Select(r => new KeyValuePair<string, Tuple<bool, bool>>(
                CoreCols.GetString("ControlName", r),
                Tuple.Create(showColumn ? value : CoreCols.GetBool("Visible", r, false), showColumn ? CoreCols.GetBool("Enabled", r, false) : value))).ToList();
            try
            {
                // The store is written before the cached rows, so a failed save leaves the rows
                // untouched and the detail is reloaded from the store.
                GroupAclData.SaveFormControls(headFormId, headFormCode, values);
                foreach (var row in rows)
                    row[showColumn ? "Visible" : "Enabled"] = value;
                RefreshControlRows();
            }
            catch (Exception ex)
            {
                log.Error("ToggleControlColumn Error: {0}", ex);
                Msg.Error("Lỗi khi lưu phân quyền", ex);
                LoadFormDetail();
            }
        }

        private void pnlControlList_Resize(object sender, EventArgs e)
        {
            LayoutControlList();
        }

        private void pnlControlActions_Resize(object sender, EventArgs e)
        {
            int gap = LogicalToDeviceUnits(8);
            // The panel is split into two equal buttons with a gap between them; for example, a
            // width of 208 with a gap of 8 gives two 100 px buttons, the second at x = 108. An odd
            // leftover pixel is dropped by integer division.
            int width = (pnlControlActions.ClientSize.Width - gap) / 2;
            if (width <= 0) return;
            btnSelectAllControls.SetBounds(0, pnlControlActions.Padding.Top, width, btnSelectAllControls.Height);
            btnDeselectAllControls.SetBounds(width + gap, pnlControlActions.Padding.Top, width, btnDeselectAllControls.Height);
        }

        private void ControlRow_ShowClick(object sender, EventArgs e)
        {
            var row = (sender as Control)?.Tag as DataRow;
            if (row == null) return;
            // Flips only Visible and keeps the row's current Enabled value.
            SaveControlRow(row, !CoreCols.GetBool("Visible", row, false), CoreCols.GetBool("Enabled", row, false));
        }

        private void ControlRow_UseClick(object sender, EventArgs e)
        {
            var row = (sender as Control)?.Tag as DataRow;
            if (row == null) return;
            // Flips only Enabled and keeps the row's current Visible value.
            SaveControlRow(row, CoreCols.GetBool("Visible", row, false), !CoreCols.GetBool("Enabled", row, false));
        }

        private static string GetControlKind(string name)
        {
            // Matching is by lowercase prefix and the first match wins, so "btnDate" is a button,
            // not a date. A null name falls through to "Khác".
            string text = (name ?? string.Empty).ToLowerInvariant();
            if (text.StartsWith("btn")) return "Nút";
            if (text.StartsWith("tls")) return "Menu";
            if (text.StartsWith("txt")) return "Ô nhập";
            if (text.StartsWith("cbo") || text.StartsWith("cmb") || text.StartsWith("dd") || text.StartsWith("lookup")) return "Combo";
            if (text.StartsWith("dt") || text.StartsWith("date")) return "Ngày";
            if (text.StartsWith("chk") || text.StartsWith("tog") || text.StartsWith("rdo") || text.StartsWith("opt")) return "Lựa chọn";
            if (text.StartsWith("num")) return "Số";
            // This check reads the original name because lowercasing loses case: "gChiTiet" counts
            // as a grid, while "groupBox" falls through to "Khác".
            if (text.StartsWith("g") && text.Length > 1 && char.IsUpper(name[1])) return "Lưới";
            return "Khác";
        }

        private static string GetFriendlyButtonName(string name)
        {
            if (string.IsNullOrEmpty(name)) return string.Empty;
            // The match is exact and case-insensitive, so "BTNF5" and "btnF5" both map; anything
            // else returns empty and the caller keeps the stored caption.
            switch (name.ToLowerInvariant())
            {
                case "btnf2": return "F2 - Sửa";
                case "btnf3": return "F3 - Thêm mới";
                case "btnf4": return "F4 - Lưu";
                case "btnf5": return "F5 - Xóa";
                case "btnf6": return "F6 - Tìm kiếm / Lọc";
                case "btnf7": return "F7 - Nhập file Excel (Import)";
                case "btnf8": return "F8 - Xuất file Excel (Export)";
                case "btnf9": return "F9 - In ấn / Xem trước";
                case "btnf10": return "F10 - Ghi sổ / Bỏ ghi sổ";
                case "btnf11": return "F11 - Tiện ích / Mở rộng";
                case "btnf12": return "F12 - Hướng dẫn";
                case "btnesc": return "ESC - Thoát / Đóng";
                case "btncancel": return "Hủy bỏ";
                case "btnrefresh": return "Nạp lại";
                case "btnsave": return "Lưu lại";
                case "btnadd": return "Thêm";
                case "btnedit": return "Sửa";
                case "btndelete": return "Xóa";
                case "btnprint": return "In chứng từ";
                default: return string.Empty;
            }
        }

        private void AddRow(DataTable dt, long formId, string name, string text)
        {
            DataRow dr = dt.NewRow();
            dr["ControlName"] = name;
            dr["Caption"] = text;
            dr["Visible"] = true;
            dr["Enabled"] = true;
            // The row is only added to the table here; nothing is written to the store until a
            // toggle saves it.
            dt.Rows.Add(dr);
        }

        private void segControlKind_SelectedKeyChanged(object sender, EventArgs e)
        {
            // Reloads the detail so the list follows the selected control kind segment.
            LoadFormDetail();
        }

        private void chkFormAllowed_CheckedChanged(object sender, EventArgs e)
        {
            // Dimming is refreshed on every change, including programmatic ones.
            RefreshControlRows();
            // Persisting is skipped while IsLoading or IsLoadFormControl is set, so values
            // assigned while those flags are set are not written back.
            if (IsLoading || IsLoadFormControl) return;
            SaveFormView(chkFormAllowed.Checked, false);
        }

        private void btnSelectAllControls_Click(object sender, EventArgs e)
        {
            ToggleAllControls(true, true);
        }

        private void btnDeselectAllControls_Click(object sender, EventArgs e)
        {
            ToggleAllControls(false, false);
        }

        private void ToggleAllControls(bool visible, bool enabled)
        {
            // Here the cached rows and visuals change first and the save follows, unlike the
            // single-row and column toggles.
            if (dtControlsCache == null) return;

            var rows = dtControlsCache.Rows.Cast<DataRow>()
                                      .Where(r => r.RowState != DataRowState.Deleted)
                                      .ToList();
            foreach (DataRow row in rows)
            {
                row["Visible"] = visible;
                row["Enabled"] = enabled;
            }
            RefreshControlRows();

            int headFormId = GroupID;
            string headFormCode = currentMenuRow != null ? CoreCols.GetString("ControlName", currentMenuRow) : string.Empty;
            var controlNames = rows.Select(r => CoreCols.GetString("ControlName", r)).Where(n => !string.IsNullOrEmpty(n)).ToList();
            // With no group, no form code or no named row, the change stays only in the cached
            // table.
            if (!(headFormId > 0 && !string.IsNullOrEmpty(headFormCode)) || controlNames.Count == 0) return;

            try
            {
                GroupAclData.SaveFormControls(headFormId, headFormCode, controlNames, visible, enabled);
            }
            catch (Exception ex)
            {
                log.Error("ToggleAllControls Error: {0}", ex);
                Msg.Error("Lỗi khi lưu phân quyền", ex);
                // After a failed save the detail is reloaded so the list matches the store again.
                LoadFormDetail();
            }
        }

        #endregion

        #region Sửa quyền

        private void SaveFormView(bool enabled, bool reload)
        {
            var menu = currentMenuRow;
            // IsTogChecking blocks re-entry: setting chkFormAllowed.Checked below raises
            // CheckedChanged, which calls back into this method and returns at once.
            if (IsTogChecking || menu == null) return;
            IsTogChecking = true;
            try
            {
                long menuID = CoreCols.GetLong("MenuID", menu);
                string controlName = CoreCols.GetString("ControlName", menu);

                GroupAclData.SaveFormView(GroupID, menuID, controlName, enabled, true);

                // The menu row is updated in memory after the save, and AclID takes the menu id,
                // so RefreshMenuStates reflects the new state without a reload.
                CoreCols.SetValue("Allowed", menu, enabled);
                CoreCols.SetValue("AclID", menu, menuID);
                RefreshMenuStates();

                // Allowing a form also checks the module if it is not checked yet; revoking a form
                // leaves the module as it is.
                if (enabled && !chkModuleAllowed.Checked)
                    chkModuleAllowed.Checked = true;
                chkFormAllowed.Checked = enabled;
            }
            catch (Exception ex)
            {
                log.Error("SaveFormView Error: {0}", ex);
                Msg.Error("Lỗi khi lưu phân quyền", ex);
                // On failure the menu tree is reloaded so the switches show the stored state
                // again.
                LoadMenuByRole();
            }
            finally
            {
                IsTogChecking = false;
            }
        }
        private void SaveControlRow(DataRow row, bool visible, bool enabled)
        {
            int headFormId = GroupID;
            string headFormCode = currentMenuRow != null ? CoreCols.GetString("ControlName", currentMenuRow) : string.Empty;
            string controlName = CoreCols.GetString("ControlName", row);
            // Rows with no ControlName, or a missing form or group, are not saved.
            if (string.IsNullOrEmpty(controlName) || string.IsNullOrEmpty(headFormCode) || headFormId <= 0) return;

            try
            {
                // The store is written first; if it throws, the row keeps its old values and the
                // visuals stay as they were.
                GroupAclData.SaveFormControl(headFormId, headFormCode, controlName, visible, enabled);
                row["Visible"] = visible;
                row["Enabled"] = enabled;
                RefreshControlRows();
            }
            catch (Exception ex)
            {
                log.Error("SaveControlRow Error: {0}", ex);
                Msg.Error("Lỗi khi lưu phân quyền", ex);
            }
        }

        #endregion
        #endregion

        #region " Danh sách người dùng "

        private void LoadUserByRole()
        {
            int groupId = GroupID;
            if (groupId <= 0) return;

            // Each call takes a new version number. A result is applied only if no newer call
            // started meanwhile: if call 1 finishes after call 2, then 1 ≠ 2 and it is dropped.
            int requestVersion = ++userLoadVersion;
            Utils.Run(() =>
            {
                try
                {
                    DataTable dtRole = GroupAclData.GetUsersByRole(groupId);
                    // Invoke runs the update on the UI thread that owns the form; the check inside
                    // also drops results that arrive after the form is disposed.
                    Invoke((MethodInvoker)(() =>
                    {
                        if (requestVersion != userLoadVersion || IsDisposed) return;
                        dtUsersCache = dtRole;
                        lastUserCount = dtRole != null ? dtRole.Rows.Count : 0;
                        UpdateRoleInfo();
                        ApplyUserFilter();
                    }));
                }
                catch (Exception ex) { log.Error("LoadUserByRole Error: {0}", ex); }
            });
        }

        private void txtSearchUser_TextChanged(object sender, EventArgs e)
        {
            // Filtering runs only when SearchTextChanged returns true for the box.
            if (!SearchTextChanged(txtSearchUser)) return;
            ApplyUserFilter();
        }

        private void ApplyUserFilter()
        {
            if (dtUsersCache == null)
            {
                lblUserCount.Text = string.Empty;
                RenderUserList(new List<DataRow>());
                return;
            }
            // The trimmed search text goes through EscapeLikeValue before it is embedded in the
            // RowFilter, then matched anywhere in UserID, UserName or TenKH_V via '%' on both
            // sides.
            string search = EscapeLikeValue((txtSearchUser.Text ?? string.Empty).Trim());
            if (string.IsNullOrEmpty(search))
                dtUsersCache.DefaultView.RowFilter = string.Empty;
            else
                dtUsersCache.DefaultView.RowFilter = "UserID LIKE '%" + search + "%' OR UserName LIKE '%" + search + "%' OR TenKH_V LIKE '%" + search + "%'";
            // The label shows matching over total, e.g. "3 / 12 người dùng"; the tab always shows
            // the total.
            lblUserCount.Text = string.Format("{0} / {1} người dùng", dtUsersCache.DefaultView.Count, dtUsersCache.Rows.Count);
            tabUsers.Text = string.Format("Người dùng ({0})", dtUsersCache.Rows.Count);
            RenderUserList(dtUsersCache.DefaultView.Cast<DataRowView>().Select(v => v.Row).ToList());
        }

        private void RenderUserList(List<DataRow> rows)
        {
            // Dùng UserID để khôi phục lựa chọn cũ (nếu có).
            string previousUserId = selectedUserRow == null || selectedUserRow.RowState == DataRowState.Detached || selectedUserRow.RowState == DataRowState.Deleted
                ? null
                : CoreCols.GetString("UserID", selectedUserRow);
            // The selection is cleared before rebuilding and restored only by UserID match. Rows
            // can be new DataRow instances after a reload, so reference equality alone would lose
            // the selection, and a user hidden by the filter ends up unselected.
            selectedUserRow = null;
            pnlUserList.SuspendLayout();
            try
            {
                // Unlike the control list, user rows are fully rebuilt each time; every old child,
                // the empty label included, is disposed.
                var oldRows = pnlUserList.Controls.Cast<Control>().ToList();
                pnlUserList.Controls.Clear();
                foreach (Control oldRow in oldRows)
                    oldRow.Dispose();
                userRows.Clear();
                // The "no matching users" label appears only once data has loaded, not while the
                // cache is still null.
                if (rows.Count == 0 && dtUsersCache != null)
                    pnlUserList.Controls.Add(new Label { AutoSize = false, Text = "Không có người dùng phù hợp.", ForeColor = System.Drawing.Color.FromArgb(100, 116, 139), Height = LogicalToDeviceUnits(56), TextAlign = System.Drawing.ContentAlignment.MiddleCenter });

                foreach (var row in rows)
                {
                    string empId = CoreCols.GetString("EmpID", row);
                    string empName = CoreCols.GetString("TenKH_V", row);
                    string role = CoreCols.GetBool("LaQuanLy", row, false) ? "Quản lý" : CoreCols.GetBool("QLBoPhan", row, false) ? "QL bộ phận" : string.Empty;
                    var item = new AclUserRow
                    {
                        Text = CoreCols.GetString("UserName", row),
                        Login = CoreCols.GetString("UserID", row),
                        Employee = string.IsNullOrEmpty(empId) ? empName : string.IsNullOrEmpty(empName) ? empId : empId + " · " + empName,
                        Branch = CoreCols.GetString("MaCNBP", row),
                        Role = role,
                        Tag = row,
                        Height = LogicalToDeviceUnits(52),
                        Margin = new Padding(0)
                    };
                    item.Click += new EventHandler(UserRow_Click);
                    item.DoubleClick += new EventHandler(UserRow_DoubleClick);
                    item.KeyDown += new KeyEventHandler(UserRow_KeyDown);
                    pnlUserList.Controls.Add(item);
                    userRows.Add(item);

                    // The login comparison ignores case, the same as the delete check against the
                    // current user.
                    if (previousUserId != null && string.Equals(previousUserId, item.Login, StringComparison.OrdinalIgnoreCase))
                        selectedUserRow = row;
                }
                RefreshUserSelection();
                LayoutUserList();
            }
            finally { pnlUserList.ResumeLayout(true); }
        }

        private void RefreshUserSelection()
        {
            foreach (var row in userRows)
                row.Selected = ReferenceEquals(row.Tag, selectedUserRow);
            // Action buttons follow the selection on every refresh.
            UpdateUserActions();
        }

        private void LayoutUserList()
        {
            int width = pnlUserList.ClientSize.Width;
            if (width <= 0) return;
            foreach (Control row in pnlUserList.Controls)
                row.Width = width;
        }

        private void pnlUserList_Resize(object sender, EventArgs e)
        {
            LayoutUserList();
        }

        private void UserRow_Click(object sender, EventArgs e)
        {
            selectedUserRow = (sender as Control)?.Tag as DataRow;
            RefreshUserSelection();
        }

        private void UserRow_DoubleClick(object sender, EventArgs e)
        {
            selectedUserRow = (sender as Control)?.Tag as DataRow;
            RefreshUserSelection();
            OnEditUser();
        }

        private void UserRow_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter selects the row and opens the editor; Space only selects. Both are marked
            // handled.
            if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Space)
            {
                e.Handled = true;
                UserRow_Click(sender, EventArgs.Empty);
                if (e.KeyCode == Keys.Return) OnEditUser();
            }
        }

        private string SelectedUserId => selectedUserRow != null ? CoreCols.GetString("UserID", selectedUserRow) : string.Empty;

        private void UpdateUserActions()
        {
            // A selected row with an empty UserID counts as no selection.
            bool has = !string.IsNullOrEmpty(SelectedUserId);
            btnEditUser.Enabled = has;
            btnResetPwd.Enabled = has;
            btnDeleteUser.Enabled = has;
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            // Adding is blocked when CurrentUser.NeedUpgrade is set; frmUser gets an empty id and
            // group 0 for a new user.
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }
            var f = new frmUser("", 0);
            // The user list reloads whenever the dialog reports an update.
            f.AfterUpdateUser += (u) => LoadUserByRole();
            f.ShowDialog(this);
        }

        private void btnEditUser_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }
            OnEditUser();
        }

        private void OnEditUser()
        {
            string userId = SelectedUserId;
            // The user's own GroupID from the row is passed to the editor, with 0 when it is
            // missing.
            int groupId = selectedUserRow != null ? CoreCols.GetInt("GroupID", selectedUserRow, 0) : 0;
            if (string.IsNullOrEmpty(userId)) return;
            var f = new frmUser(userId, groupId);
            f.AfterUpdateUser += (u) => LoadUserByRole();
            f.ShowDialog(this);
        }

        private void btnResetPwd_Click(object sender, EventArgs e)
        {
            string userId = SelectedUserId;
            if (string.IsNullOrEmpty(userId)) return;
            MainUI.LoadDialog(sender, () => new CyreLia.FrmDoiMatKhau(userId));
        }

        private void btnDeleteUser_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }
            string userId = SelectedUserId;
            if (string.IsNullOrEmpty(userId)) return;
            // The account currently logged in cannot be deleted; the comparison ignores case.
            if (userId.Equals(CurrentUser.User, StringComparison.OrdinalIgnoreCase))
            {
                Msg.Warning("Không được phép xóa tài khoản đang đăng nhập hiện tại");
                return;
            }
            if (Msg.Question("Xác nhận xóa người dùng [" + userId + "]?") == DialogResult.No) return;
            // DeleteUser reports through callbacks: the first shows the error, the second confirms
            // and reloads the list.
            GroupAclData.DeleteUser(userId,
                ex => Msg.DeleteError(ex),
                () => { Msg.DeleteOk(); LoadUserByRole(); });
        }

        #endregion

        #region " Phân quyền cột lưới "

        private void LoadGridByRole()
        {
            // Grid permissions load only while their tab is enabled and the current module code
            // resolves to a module.
            if (!tabGrids.Enabled) return;
            var module = ModuleRegistry.Module(currentModuleCode);
            if (module == null) return;

            int requestVersion = ++gridLoadVersion;
            Utils.Run(() =>
            {
                try
                {
                    DataTable dt = GroupAclData.GetGridFormsByModule(module.ModuleID);
                    // Rows for the permission forms themselves, and rows whose MenuName the module
                    // doesn't contain, are selected for removal.
                    var rowsInView = dt.AsEnumerable().Where(row =>
                        CoreCols.GetString("Form", row) == "frmPhanQuyen" || CoreCols.GetString("Form", row) == "GroupAcl" || CoreCols.GetString("Form", row) == "GroupAclV2" || !module.Contains(CoreCols.GetString("MenuName", row))).ToList();
                    foreach (DataRow row in rowsInView) row.Delete();
                    // Delete followed by AcceptChanges removes those rows from the table, so
                    // Rows.Count in the tab title counts only the kept forms.
                    dt.AcceptChanges();

                    Invoke((MethodInvoker)(() =>
                    {
                        // Same versioning as the user list: an older or post-dispose result is
                        // discarded.
                        if (requestVersion != gridLoadVersion || IsDisposed) return;
                        dtGridFormsCache = dt;
                        tabGrids.Text = string.Format("Cột lưới ({0})", dt.Rows.Count);
                        ApplyGridFormFilter();
                        LoadGridDetail();
                    }));
                }
                catch (Exception ex) { log.Error("LoadGridByRole Error: {0}", ex); }
            });
        }

        private void txtSearchFormGrid_TextChanged(object sender, EventArgs e)
        {
            if (!SearchTextChanged(txtSearchFormGrid) || dtGridFormsCache == null) return;
            var oldRow = currentGridRow;
            ApplyGridFormFilter();
            // ApplyGridFormFilter can change currentGridRow; the detail reloads only when the
            // selected row is no longer the same object.
            if (!ReferenceEquals(oldRow, currentGridRow)) LoadGridDetail();
        }

        #endregion
    }
}
