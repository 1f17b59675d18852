/*
 * Drives the group-permission screen: filtering and selecting group cards, creating, editing,
 * copying and deleting groups through an inline editor panel, choosing a module from a side bar,
 * and granting that module's menus to the selected group. Choosing a module sets currentModuleCode
 * and then loads menus and grid for GroupID. Menu data arrives on a background path into
 * dtMenusCache, which the checklist, counters and saves all read. Successful saves write Allowed
 * and AclID back into the cached rows and repaint from them instead of reloading. IsLoading and
 * isSavingMenus keep programmatic updates and overlapping bulk saves from triggering further
 * saves.
 */
using TalriRo.Finance.Controls;
using TalriRo.HeThong.Models;
using TalriRo.HeThong.Setting_IT;
using TalriRo.Khung.Controls;
using TalriRo.User;
using TalriRo.Util;
using TalriRo.Util.Data;
using TalriRo.Util.Menus;
using TalriRo.Util.Properties;
using TalriRo.Util.UI;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Grids;
using PrineVo.Controls.Loading;
using PrineVo.Controls.Panels;
using PrineVo.Menus;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TalriRo.HeThong
{
    /// <summary>
    /// Màn hình Nhóm quyền V2.
    /// </summary>
    public partial class GroupAcl : MetroForm, IFormAddTap
    {
        #region Search helpers

        /// <summary>
        /// Returns true only when the trimmed text differs from the last value stored for this box
        /// in lastSearchText, and stores the new value at that point. Typing "abc" then "abc "
        /// returns false the second time, so a whitespace-only edit does not re-render. A box never
        /// seen before counts as empty, so an initially empty box also returns false.
        /// </summary>
        private bool SearchTextChanged(ModernSearchBox box)
        {
            var text = (box.Text ?? string.Empty).Trim();
            string lastText;
            if (!lastSearchText.TryGetValue(box, out lastText)) lastText = string.Empty;
            if (string.Equals(lastText, text, StringComparison.Ordinal)) return false;

            lastSearchText[box] = text;
            return true;
        }

        private void txtSearchGroup_TextChanged(object sender, EventArgs e)
        {
            if (!SearchTextChanged(txtSearchGroup)) return;

            // Keep the previous selection so the role details reload only when rendering the
            // filtered cards changed selectedGroupId.
            var oldGroupId = selectedGroupId;
            RenderGroupCards();
            if (selectedGroupId != oldGroupId) LoadSelectedRole();
        }

        #endregion

        #region Nhóm quyền (create/edit/copy/delete)

        /// <summary>
        /// Adding and copying are blocked for accounts flagged NeedUpgrade before any editor state
        /// is touched.
        /// </summary>
        private void btnAddRole_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }
            AddRole();
        }

        private void tlsAddFromRole_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }
            CopyRole();
        }

        private void AddRole()
        {
            // Resetting copyGroupId to 0 makes SaveRole create an empty group instead of cloning
            // permissions from one left over by an earlier copy.
            copyGroupId = 0;
            txtRoleName.Text = string.Empty;
            chkGroupTypeAdmin.Checked = false;
            ShowRoleEditor(RoleEditMode.Add);
        }

        private void EditRole()
        {
            // Editing needs both a positive GroupID and the loaded row, because the name and admin
            // flag are read from selectedGroupRow.
            if (GroupID <= 0 || selectedGroupRow == null)
            {
                Msg.Warning("Vui lòng chọn một nhóm trên danh sách để sửa");
                return;
            }

            copyGroupId = 0;
            txtRoleName.Text = CoreCols.GetString("GroupName", selectedGroupRow);
            chkGroupTypeAdmin.Checked = IsAdminGroup(selectedGroupRow);
            ShowRoleEditor(RoleEditMode.Edit);
        }

        private void tlsEditRole_Click(object sender, EventArgs e)
        {
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }
            EditRole();
        }

        private void CopyRole()
        {
            var sourceGroupId = GroupID;
            if (sourceGroupId <= 0)
            {
                Msg.Warning("Vui lòng chọn một nhóm trên danh sách để sao chép");
                return;
            }
            // A non-zero copyGroupId is passed to GroupAclData.CreateRole on save, so the new
            // group starts from this group's permissions.
            copyGroupId = sourceGroupId;

            var sourceName = CoreCols.GetString("GroupName", selectedGroupRow);
            // Suggested name is the source name plus a suffix, for example "Kế toán" becomes "Kế
            // toán - Bản sao". If the source name is empty, the current editor text is trimmed and
            // used instead.
            txtRoleName.Text = (string.IsNullOrEmpty(sourceName) ? txtRoleName.Text : sourceName).Trim() + " - Bản sao";
            chkGroupTypeAdmin.Checked = IsAdminGroup(selectedGroupRow);
            ShowRoleEditor(RoleEditMode.Copy);
        }

        private void btnCancelRole_Click(object sender, EventArgs e)
        {
            HideRoleEditor();
        }

        private void btnRefreshGroup_Click(object sender, EventArgs e)
        {
            LoadRoles(reloadFromDb: true);
            LoadSelectedRole();
        }

        private void txtRoleName_TextChanged(object sender, EventArgs e)
        {
            // Any edit to the name or the admin flag enables saving, and the F4 handler only saves
            // while this button is enabled.
            btnSaveRole.Enabled = true;
        }

        private void chkGroupTypeAdmin_CheckedChanged(object sender, EventArgs e)
        {
            btnSaveRole.Enabled = true;
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            SaveRole();
        }

        private void GroupAclV2_KeyDown(object sender, KeyEventArgs e)
        {
            // F3 and F2 open the editor only while it is hidden, so they cannot reset a form that
            // is being filled in. F4 and Escape act only while it is visible. Setting Handled
            // stops the key from reaching other handlers.
            if (e.KeyCode == Keys.F3 && !pnlGroupEdit.Visible)
            {
                e.Handled = true;
                AddRole();
                return;
            }

            if (e.KeyCode == Keys.F2 && !pnlGroupEdit.Visible)
            {
                e.Handled = true;
                EditRole();
                return;
            }

            if (e.KeyCode == Keys.F4)
            {
                if (pnlGroupEdit.Visible && btnSaveRole.Enabled)
                {
                    e.Handled = true;
                    SaveRole();
                }
                return;
            }

            if (e.KeyCode == Keys.Escape)
            {
                if (pnlGroupEdit.Visible)
                {
                    e.Handled = true;
                    HideRoleEditor();
                }
            }
        }

        private void SaveRole()
        {
            if (CurrentUser.NeedUpgrade) { Msg.NeedUpgrade(); return; }

            var groupName = txtRoleName.Text.Trim();
            if (string.IsNullOrEmpty(groupName))
            {
                Msg.Warning("Tên nhóm không được để trống");
                txtRoleName.Focus();
                return;
            }

            // Only Edit mode keeps flags from the existing row; Add and Copy start from 0.
            var isEdit = roleEditMode == RoleEditMode.Edit;
            var baseTypeFlags = isEdit && selectedGroupRow != null ? CoreCols.GetInt("GroupType", selectedGroupRow) : 0;
            // Bit 1 of the stored GroupType is carried over, and 2 (admin) or 4 (non-admin) is
            // added. Editing a group stored as 5 (1+4) with admin ticked gives 1+2 = 3. A new
            // non-admin group gives 0+4 = 4. Bits other than 1 from the old value are not kept.
            var groupTypeValue = ((baseTypeFlags & 1) == 1 ? 1 : 0)
                + (chkGroupTypeAdmin.Checked ? 2 : 4);

            try
            {
                if (!isEdit)
                {
                    var newGroupId = GroupAclData.CreateRole(groupName, groupTypeValue, copyGroupId);
                    if (newGroupId <= 0)
                    {
                        Msg.Error("Không thể tạo nhóm người dùng mới.");
                        return;
                    }
                    // Storing the new id before the reload below lets LoadRoles and
                    // LoadSelectedRole pick the newly created group.
                    selectedGroupId = (int)newGroupId; // tick nhóm mới tạo trên list
                }
                else
                {
                    var groupId = GroupID;
                    // With no selected group in Edit mode the method returns without a message and
                    // the editor stays open.
                    if (groupId <= 0) return;

                    GroupAclData.UpdateRole(groupId, groupName, groupTypeValue);
                }

                // Order matters: close the editor, re-read groups from the database, then load the
                // details of selectedGroupId. On an exception none of these run and the editor
                // keeps its input.
                Msg.SaveOk();
                HideRoleEditor();
                LoadRoles(reloadFromDb: true);
                LoadSelectedRole();
            }
            catch (Exception ex)
            {
                log.Error("SaveRole Error: {0}", ex);
                Msg.Error("Lỗi khi lưu nhóm người dùng", ex);
            }
        }

        private void tlsDeleteRole_Click(object sender, EventArgs e)
        {
            DeleteRole();
        }

        private void DeleteRole()
        {
            var groupId = GroupID;
            if (groupId <= 0) return;

            // The checks run in order: system group, then members still assigned, then user
            // confirmation. Only a group passing all three reaches GroupAclData.DeleteRole.
            if (IsSystemGroup())
            {
                Msg.Warning("Bạn không thể xóa nhóm mặc định của hệ thống");
                return;
            }

            var userCount = GroupAclData.GetUserCountByGroup(groupId);
            if (userCount > 0)
            {
                Msg.Warning(string.Format("Đang có {0} người dùng thuộc nhóm này, không được phép xóa nhóm", userCount));
                return;
            }

            // Falls back to the editor text for the confirmation message when no row is loaded.
            var groupName = selectedGroupRow != null ? CoreCols.GetString("GroupName", selectedGroupRow) : txtRoleName.Text;
            var result = Msg.Question("Bạn có chắc muốn xóa nhóm [" + groupName + "]?");
            if (result != DialogResult.Yes) return;

            // Errors and success are reported through the two callbacks. The group list and
            // selection are reloaded only in the success callback.
            GroupAclData.DeleteRole(groupId,
                ex => Msg.Error("Không xóa nhóm được", ex),
                () =>
                {
                    Msg.Info("Xóa nhóm thành công");
                    LoadRoles(reloadFromDb: true);
                    LoadSelectedRole();
                });
        }
        #endregion

        #region Thanh phân hệ

        /// <summary>
        /// Rebuilds the module bar from scratch, clearing both the panel and moduleButtons so they
        /// stay in step. Each button's Tag carries ModuleName, which the rest of the screen uses as
        /// the module code.
        /// </summary>
        private void SetupModulesBar()
        {
            flpModules.SuspendLayout();
            flpModules.Controls.Clear();
            moduleButtons.Clear();

            var modules = ModuleRegistry.AllModules
                .Where(m => m.CanShowOnConfig)
                .OrderBy(m => m.RowOrder)
                .ToList();

            // Fallback: người cấu hình chưa có phân hệ nào cho mình thì hiển thị toàn bộ phân hệ
            if (modules.Count == 0) modules = ModuleRegistry.AccessibleModules;

            foreach (var module in modules)
            {
                var button = new AclListItem
                {
                    Style = AclListItem.ItemStyle.Nav,
                    Text = module.ModuleTitle,
                    Tag = module.ModuleName,
                    IconChar = SydaraToolstrip.GetModuleIcon(module.ModuleType),
                    Font = new Font("Segoe UI", 9f),
                    Height = LogicalToDeviceUnits(34),
                    Margin = new Padding(0, 0, 0, 1)
                };
                button.Click += ModuleButton_Click;
                flpModules.Controls.Add(button);
                moduleButtons.Add(button);
            }

            // Buttons are sized to the panel width while layout is suspended, then laid out once
            // on resume.
            LayoutModuleButtons();
            flpModules.ResumeLayout(true);

            // Selecting the first module here only updates indicators, headings and the module
            // switch; menus and grid are not loaded by this call.
            if (moduleButtons.Count > 0) SelectModule((string)moduleButtons[0].Tag, reloadData: false);
        }

        private void ModuleButton_Click(object sender, EventArgs e)
        {
            var button = sender as AclListItem;
            if (button?.Tag is string moduleCode)
            {
                // Re-clicking the current module, compared case-insensitively, does nothing, so it
                // does not reload menus.
                if (string.Equals(moduleCode, currentModuleCode, StringComparison.OrdinalIgnoreCase)) return;
                SelectModule(moduleCode);
            }
        }

        private void SelectModule(string moduleCode, bool reloadData = true)
        {
            // An empty code falls back to the first button's module. If the bar is empty, the
            // empty code is kept.
            if (string.IsNullOrEmpty(moduleCode) && moduleButtons.Count > 0) moduleCode = (string)moduleButtons[0].Tag;

            currentModuleCode = moduleCode;

            var module = ModuleRegistry.Module(moduleCode);
            // When the registry has no module for the code, the raw code is shown as the title.
            var moduleTitle = module != null ? module.ModuleTitle : moduleCode;

            UpdateModuleIndicators();
            lblModuleTitle.Text = (moduleTitle ?? string.Empty).ToUpper(System.Globalization.CultureInfo.CurrentCulture);
            AlignModuleSwitch();
            lblGridFormsHeader.Text = "FORM CÓ LƯỚI · " + moduleTitle;

            if (module != null && GroupID > 0)
            {
                // IsLoading stays set while the switch reflects the stored value, so
                // chkModuleAllowed_CheckedChanged does not write that value straight back. The
                // finally clears the flag even if the read throws.
                IsLoading = true;
                try { chkModuleAllowed.Checked = GroupAclData.GetModuleAllowed(GroupID, module.ModuleID); }
                finally { IsLoading = false; }
            }

            if (reloadData)
            {
                LoadMenuByRole();
                LoadGridByRole();
            }
        }

        private void UpdateModuleIndicators()
        {
            foreach (var button in moduleButtons)
                button.Selected = string.Equals((string)button.Tag, currentModuleCode, StringComparison.OrdinalIgnoreCase);
        }

        private void LayoutModuleButtons()
        {
            // Buttons fill the panel width minus its padding. When the width is zero or negative,
            // as before the panel is laid out, the current widths are kept.
            var width = flpModules.ClientSize.Width - flpModules.Padding.Horizontal;
            if (width <= 0) return;
            foreach (var button in moduleButtons) button.Width = width;
        }

        private void flpModules_Resize(object sender, EventArgs e)
        {
            LayoutModuleButtons();
        }

        private void chkModuleAllowed_CheckedChanged(object sender, EventArgs e)
        {
            // The warning label is updated even during programmatic loads; only the save is
            // skipped.
            UpdateModuleOffState();
            if (IsLoading) return;

            SaveModuleAllowed();
        }

        private void UpdateModuleOffState()
        {
            // The "module off" warning needs a group, a module and an unticked switch. With no
            // group selected it stays hidden.
            var showWarning = GroupID > 0 && !string.IsNullOrEmpty(currentModuleCode) && !chkModuleAllowed.Checked;
            lblModuleOff.Visible = showWarning;
        }

        private void SaveModuleAllowed()
        {
            var groupId = GroupID;
            if (groupId <= 0 || string.IsNullOrEmpty(currentModuleCode)) return;

            var moduleId = ModuleRegistry.ModuleID(currentModuleCode);
            var allowed = chkModuleAllowed.Checked;

            try
            {
                List<DataRow> menuRows = null;
                List<long> menuIds = null;
                // Menu ids come from the visible rows of the cache, so the current search filter
                // limits which menus are sent along with the module flag. Rows without a positive
                // MenuID are left out. menuIds stays null when no menus are cached.
                if (dtMenusCache != null)
                {
                    menuRows = GetVisibleMenuRows().Where(r => CoreCols.GetLong("MenuID", r) > 0).ToList();
                    menuIds = menuRows.Select(r => CoreCols.GetLong("MenuID", r)).ToList();
                }

                GroupAclData.SaveModuleAllowed(groupId, moduleId, allowed, menuIds);

                Msg.UpdateOk();
                UpdateModuleIndicators();
                // After a successful save the cached rows are updated in place. AclID is set to
                // MenuID, the same values used after bulk menu saves. The list is then repainted
                // from the cache rather than re-queried.
                if (menuRows != null)
                {
                    foreach (var r in menuRows)
                    {
                        CoreCols.SetValue("Allowed", r, allowed);
                        CoreCols.SetValue("AclID", r, CoreCols.GetLong("MenuID", r));
                    }
                }
                RefreshMenuStates();
                LoadFormDetail();
            }
            catch (Exception ex)
            {
                log.Error("SaveModuleAllowed Error: {0}", ex);
                Msg.Error("Lỗi khi lưu quyền phân hệ", ex);
                // On failure the menus are re-read from the database so the list matches what was
                // stored.
                LoadMenuByRole();
            }
        }

        #endregion

        #region Menu

        private void LoadMenuByRole()
        {
            var groupId = GroupID;
            if (groupId <= 0) return;

            var module = ModuleRegistry.Module(currentModuleCode);
            if (module == null) return;

            // Each call increments menuLoadVersion. A result is applied only if no later call has
            // started and GroupID still matches, so a slow load for an earlier module or group
            // cannot overwrite a newer one.
            var requestVersion = ++menuLoadVersion;

            Utils.Run(() =>
            {
                var dtMenus = GroupAclData.GetMenusByRole(groupId, module.ModuleID, module.ModuleName);
                if (requestVersion != menuLoadVersion || groupId != GroupID) return;

                if (IsDisposed || Disposing) return;

                // BeginInvoke moves the UI work to the form's thread. The checks are repeated
                // there because the form or the selection may change between the queuing and the
                // running of this delegate.
                BeginInvoke((MethodInvoker)(() =>
                {
                    if (IsDisposed || Disposing || requestVersion != menuLoadVersion || groupId != GroupID) return;

                    // ToTable copies the returned rows, in the view's order, into a new table that
                    // becomes the cache. The search filter is then applied to the copy.
                    dtMenusCache = dtMenus.DefaultView.ToTable();
                    dtMenusCache.DefaultView.RowFilter = BuildMenuFilter();
                    RenderMenuList();

                    // If there is no current row or it is not one of the new cache rows, the first
                    // row is selected, or none when the cache is empty. Otherwise only the detail
                    // panel is refreshed.
                    if (currentMenuRow == null || !dtMenusCache.Rows.Cast<DataRow>().Any(r => r == currentMenuRow))
                        SelectMenuRow(dtMenusCache.Rows.Count == 0 ? null : dtMenusCache.Rows[0]);
                    else
                        LoadFormDetail();
                }));
            });
        }

        private List<DataRow> GetVisibleMenuRows()
        {
            if (dtMenusCache == null) return new List<DataRow>();
            // Reading through DefaultView honours the search RowFilter, so every caller of this
            // method sees only matching menus.
            return dtMenusCache.DefaultView.Cast<DataRowView>().Select(v => v.Row).ToList();
        }

        private void RenderMenuList()
        {
            pnlMenuList.SuspendLayout();
            try
            {
                // Controls.Clear only detaches controls, so the old items are disposed explicitly.
                // The three tracking lists are then cleared so they never hold disposed controls.
                var oldControls = pnlMenuList.Controls.Cast<Control>().ToList();
                pnlMenuList.Controls.Clear();
                foreach (var c in oldControls)
                    c.Dispose();

                menuItems.Clear();
                menuHeaders.Clear();
                menuSections.Clear();

                var rows = GetVisibleMenuRows();
                if (rows.Count == 0)
                {
                    // The "no matching function" label appears only when a cache exists. Before
                    // the first load the panel stays blank.
                    if (dtMenusCache != null)
                        pnlMenuList.Controls.Add(new Label
                        {
                            AutoSize = false,
                            Text = "Không có chức năng phù hợp.",
                            ForeColor = Color.FromArgb(100, 116, 139),
                            Height = LogicalToDeviceUnits(40),
                            TextAlign = ContentAlignment.MiddleLeft
                        });
                }

                // LINQ GroupBy keeps the order in which each Position first appears, so sections
                // follow the cache order. Each header's Tag holds its section's rows, which
                // RefreshMenuStates and MenuHeader_CheckClick read.
                foreach (var group in rows.GroupBy(r => CoreCols.GetString("Position", r)))
                {
                    var groupRows = group.ToList();

                    var header = new AclMenuCheckItem
                    {
                        IsHeader = true,
                        Text = group.Key,
                        Tag = groupRows,
                        Height = LogicalToDeviceUnits(30),
                        Margin = new Padding(0, menuHeaders.Count == 0 ? 0 : LogicalToDeviceUnits(12), 0, LogicalToDeviceUnits(2))
                    };
                    header.CheckClick += MenuHeader_CheckClick;
                    pnlMenuList.Controls.Add(header);
                    menuHeaders.Add(header);

                    var flow = new FlowLayoutPanel
                    {
                        AutoSize = true,
                        AutoSizeMode = AutoSizeMode.GrowAndShrink,
                        FlowDirection = FlowDirection.LeftToRight,
                        WrapContents = true,
                        BackColor = Color.White,
                        Margin = new Padding(0),
                        Padding = new Padding(0)
                    };

                    foreach (var r in groupRows)
                    {
                        var caption = CoreCols.GetString("Caption", r);
                        var item = new AclMenuCheckItem
                        {
                            Text = string.IsNullOrEmpty(caption) ? CoreCols.GetString("MenuName", r) : caption,
                            Tag = r,
                            Height = LogicalToDeviceUnits(34),
                            Margin = new Padding(0, 0, LogicalToDeviceUnits(8), LogicalToDeviceUnits(2))
                        };
                        item.CheckClick += MenuItem_CheckClick;
                        item.ItemClick += MenuItem_ItemClick;
                        flow.Controls.Add(item);
                        menuItems.Add(item);
                    }

                    pnlMenuList.Controls.Add(flow);
                    menuSections.Add(flow);
                }

                RefreshMenuStates();
                LayoutMenuList();
            }
            finally
            {
                pnlMenuList.ResumeLayout(true);
            }
        }

        private void LayoutMenuList()
        {
            // The vertical scrollbar width is reserved up front so items do not shift when the
            // scrollbar appears.
            var width = pnlMenuList.ClientSize.Width - pnlMenuList.Padding.Horizontal - SystemInformation.VerticalScrollBarWidth;
            if (width <= 0) return;

            var hGap = LogicalToDeviceUnits(8);
            var minCellWidth = LogicalToDeviceUnits(180);
            // Two columns need room for two 180-wide cells plus 8-pixel gaps (376 logical). At 96
            // DPI, a width of 500 gives 2 columns of max(120, 250 - 8) = 242. A width of 300 gives
            // 1 column of 292.
            var columns = width >= 2 * (minCellWidth + hGap) ? 2 : 1;
            var itemWidth = Math.Max(LogicalToDeviceUnits(120), (width / columns) - hGap);

            pnlMenuList.SuspendLayout();
            try
            {
                foreach (Control ctrl in pnlMenuList.Controls)
                {
                    if (ctrl is FlowLayoutPanel flow)
                    {
                        // Pinning both the minimum and maximum width makes each auto-sized flow
                        // panel wrap its items at the list width instead of growing sideways.
                        flow.MinimumSize = new Size(width, 0);
                        flow.MaximumSize = new Size(width, 0);
                    }
                    else ctrl.Width = width;
                }
                foreach (var item in menuItems) item.Width = itemWidth;
            }
            finally
            {
                pnlMenuList.ResumeLayout(true);
            }
        }

        private void pnlMenuList_Resize(object sender, EventArgs e)
        {
            LayoutMenuList();
        }

        private void RefreshMenuStates()
        {
            foreach (var item in menuItems)
            {
                if (!(item.Tag is DataRow row)) continue;
                // Check marks come from the cached Allowed values, and the Current highlight marks
                // the row shown in the detail panel.
                item.Checked = CoreCols.GetBool("Allowed", row);
                item.Current = row == currentMenuRow;
            }

            foreach (var header in menuHeaders)
            {
                if (!(header.Tag is List<DataRow> rows)) continue;
                var count = rows.Count(r => CoreCols.GetBool("Allowed", r));
                // Header state is computed from its section: none allowed is Unchecked, all
                // allowed is Checked, otherwise Indeterminate. For example, 3 of 5 gives
                // Indeterminate with the note "3/5".
                header.CheckState = count == 0 ? CheckState.Unchecked : count == rows.Count ? CheckState.Checked : CheckState.Indeterminate;
                header.Note = $"{count}/{rows.Count}";
            }

            UpdateModuleCount();
        }

        private void UpdateModuleCount()
        {
            if (dtMenusCache == null) { lblModuleCount.Text = string.Empty; return; }

            // Counts every non-deleted cache row, ignoring the search filter, so the total covers
            // the whole module while a search is active.
            var rows = dtMenusCache.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            var allowed = rows.Count(r => CoreCols.GetBool("Allowed", r));
            SetTextIfChanged(lblModuleCount, $"Đã cho phép {allowed} / {rows.Count} chức năng");
        }

        private static void SetTextIfChanged(Control c, string text)
        {
            // Assigns only when the text differs, which avoids a needless repaint and TextChanged
            // event.
            if (!string.Equals(c.Text, text, StringComparison.Ordinal)) c.Text = text;
        }

        private void splitMenuAndControl_Resize(object sender, EventArgs e)
        {
            var available = splitMenuAndControl.ClientSize.Width - splitMenuAndControl.SplitterWidth;
            var leftMin = LogicalToDeviceUnits(440);
            var rightMin = LogicalToDeviceUnits(360);
            if (available < leftMin + rightMin) return;

            // Puts the splitter at 55% of the width, leaving at least 440 logical pixels on the
            // left and 360 on the right. With 1000 available: min(640, 550) = 550. With 900:
            // min(540, 495) = 495. Below 800 the splitter is left where it is.
            var idealDistance = Math.Max(leftMin, Math.Min(available - rightMin, (int)(available * 0.55)));
            if (splitMenuAndControl.SplitterDistance != idealDistance) splitMenuAndControl.SplitterDistance = idealDistance;
        }

        private static void VerticalScrollOnly(ScrollableControl panel)
        {
            // The horizontal bar is set up while AutoScroll is off, then AutoScroll is turned back
            // on, so only vertical scrolling remains.
            panel.AutoScroll = false;
            panel.HorizontalScroll.Maximum = 0;
            panel.HorizontalScroll.Visible = false;
            panel.HorizontalScroll.Enabled = false;
            panel.AutoScroll = true;
        }

        private void AlignModuleSwitch()
        {
            pnlModuleSwitch.Width = lblModuleAllowed.Right + LogicalToDeviceUnits(4);
            // Right-aligns the switch in the header, but keeps it at least 12 logical pixels to
            // the right of the module title.
            pnlModuleSwitch.Left = Math.Max(lblModuleTitle.Right + LogicalToDeviceUnits(12), pnlMenuHeader.ClientSize.Width - pnlModuleSwitch.Width);
        }

        private void lblModuleAllowed_Click(object sender, EventArgs e)
        {
            // Toggling the checkbox raises its CheckedChanged handler, which saves the module flag
            // unless IsLoading is set.
            chkModuleAllowed.Checked = !chkModuleAllowed.Checked;
        }

        private void lblFormAllowed_Click(object sender, EventArgs e)
        {
            if (currentMenuRow == null) return;
            chkFormAllowed.Checked = !chkFormAllowed.Checked;
        }

        private void SelectMenuRow(DataRow row)
        {
            // Passing null clears the current menu. The name is kept alongside the row reference.
            currentMenuRow = row;
            currentMenuName = row != null ? CoreCols.GetString("MenuName", row) : null;

            RefreshMenuStates();
            LoadFormDetail();
        }

        private void MenuItem_ItemClick(object sender, EventArgs e)
        {
            if (!(sender is Control ctrl) || !(ctrl.Tag is DataRow row) || row == currentMenuRow) return;
            SelectMenuRow(row);
        }

        private void MenuItem_CheckClick(object sender, EventArgs e)
        {
            // Ignored while a bulk save runs and for rows without a positive MenuID, which cannot
            // be stored.
            if (!(sender is Control ctrl) || !(ctrl.Tag is DataRow row) || isSavingMenus || CoreCols.GetLong("MenuID", row) <= 0) return;

            // The row is made current first, so the save applies to it. The inverse of its cached
            // Allowed value is then passed on.
            if (row != currentMenuRow) SelectMenuRow(row);
            SaveFormView(!CoreCols.GetBool("Allowed", row), false);
        }

        private async void MenuHeader_CheckClick(object sender, EventArgs e)
        {
            if (!(sender is AclMenuCheckItem header) || !(header.Tag is List<DataRow> rows) || rows.Count == 0) return;

            // A fully checked section is revoked; an unchecked or mixed section is granted in
            // full.
            await SaveMenusAllowed(rows, header.CheckState != CheckState.Checked);
        }

        private void txtSearchMenu_TextChanged(object sender, EventArgs e)
        {
            if (!SearchTextChanged(txtSearchMenu) || dtMenusCache == null) return;

            dtMenusCache.DefaultView.RowFilter = BuildMenuFilter();
            RenderMenuList();
        }

        private string BuildMenuFilter()
        {
            var search = EscapeLikeValue((txtSearchMenu.Text ?? string.Empty).Trim());
            // An empty search gives an empty filter, which shows every row.
            if (string.IsNullOrEmpty(search)) return string.Empty;
            // The same escaped term is matched as a substring of Caption, MenuName and Position.
            return $"Caption LIKE '%{search}%' OR MenuName LIKE '%{search}%' OR Position LIKE '%{search}%'";
        }

        private static string EscapeLikeValue(string value)
        {
            var sb = new StringBuilder(value.Length);
            foreach (var ch in value)
            {
                // Wildcards and brackets are wrapped in brackets so they match literally, and
                // single quotes are doubled to stay inside the quoted literal. "50%" becomes
                // "50[%]", and "a'b" becomes "a''b".
                if (ch == '[' || ch == ']' || ch == '*' || ch == '%') sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'') sb.Append("''");
                else sb.Append(ch);
            }
            return sb.ToString();
        }

        private async void btnSelectAllMenu_Click(object sender, EventArgs e)
        {
            if (Msg.Question("Xác nhận cấp quyền cho toàn bộ menu ?") == DialogResult.Yes) await ToggleAllMenus(allowed: true);
        }

        private async void btnDeselectAllMenu_Click(object sender, EventArgs e)
        {
            if (Msg.Question("Xác nhận bỏ quyền cho toàn bộ menu ?") == DialogResult.Yes) await ToggleAllMenus(allowed: false);
        }

        private async Task ToggleAllMenus(bool allowed)
        {
            if (dtMenusCache == null || isSavingMenus) return;
            // Only visible rows are changed, so with a search active, "select all" applies to the
            // matching menus only.
            await SaveMenusAllowed(GetVisibleMenuRows(), allowed);
        }

        private async Task SaveMenusAllowed(IEnumerable<DataRow> rows, bool allowed)
        {
            var groupId = GroupID;
            if (groupId <= 0 || rows == null || isSavingMenus) return;

            var menuRows = rows.Where(r => r.RowState != DataRowState.Deleted && CoreCols.GetLong("MenuID", r) > 0).ToList();
            if (menuRows.Count == 0) return;

            // Each menu is sent as a MenuID and ControlName pair, built before the background save
            // so that save never reads the DataRows.
            var menus = menuRows.Select(r => new KeyValuePair<long, string>(CoreCols.GetLong("MenuID", r), CoreCols.GetString("ControlName", r))).ToList();

            Exception error = null;
            // isSavingMenus is set before the first await, which blocks another bulk save or
            // single checkbox save from starting. The buttons and a loading overlay show that work
            // is in progress.
            isSavingMenus = true;
            btnSelectAllMenu.Enabled = false;
            btnDeselectAllMenu.Enabled = false;
            pnlMenuList.ShowLoading("Đang lưu phân quyền...");

            try
            {
                await Task.Run(() => GroupAclData.SaveMenusAllowed(groupId, menus, allowed, true));
            }
            catch (Exception ex)
            {
                log.Error("SaveMenusAllowed Error: {0}", ex);
                error = ex;
            }
            finally
            {
                // The finally always clears the saving flag. UI controls are restored only if the
                // form still exists.
                isSavingMenus = false;
                if (!IsDisposed)
                {
                    pnlMenuList.HideLoading();
                    btnSelectAllMenu.Enabled = true;
                    btnDeselectAllMenu.Enabled = true;
                }
            }

            if (IsDisposed) return;

            if (error != null)
            {
                Msg.Error("Lỗi khi lưu phân quyền", error);
                // After an error the menus are reloaded from the database instead of keeping the
                // optimistic state.
                LoadMenuByRole();
                return;
            }

            // Cached rows are updated only after a successful save, using the same Allowed and
            // AclID values as SaveModuleAllowed.
            foreach (var r in menuRows)
            {
                CoreCols.SetValue("Allowed", r, allowed);
                CoreCols.SetValue("AclID", r, CoreCols.GetLong("MenuID", r));
            }

            // Granting menus in a module that is switched off also turns the module on. That save
            // path ends with its own refresh, so this method returns early here.
            if (allowed && !chkModuleAllowed.Checked) { chkModuleAllowed.Checked = true; return; } // chkModuleAllowed_CheckedChanged re-renders

            RefreshMenuStates();
            LoadFormDetail();
        }
        #endregion

        #region Control detail

        private void LoadFormDetail()
        {
            var groupId = GroupID;
            if (groupId <= 0) return;

            // IsLoadFormControl stays set for the whole detail load and is cleared in the finally,
            // even when loading throws. The control kind comes from the selected segment key.
            IsLoadFormControl = true;
            try
            {
                var kind = Fields.ToInt(segControlKind.SelectedKey);
                LoadFormDetailInternal(kind);
            }
            finally
            {
                IsLoadFormControl = false;
            }
        }
        #endregion
    }
}
