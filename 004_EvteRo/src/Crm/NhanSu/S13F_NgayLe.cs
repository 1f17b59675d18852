/*
 * Keeps a list of holiday dates. Rows are loaded from dbo.S13T_NgayLe into dtInfo, a tree lists
 * each year found in the data plus the current year, and picking a year narrows the grid with a
 * RowFilter on dtInfo's DefaultView. Grid edits are checked and then passed with dtInfo to
 * Db.QueryUpdateTable, after which everything is reloaded; deletions are sent at once as a one-row
 * table. Holidays can also be generated for a year from NgayLeCoDinhConfig, with lunar entries
 * converted by LunarCalendarHelper. BuildTreeView must run before ApplyFilter, because the filter
 * reads the Tag of the selected node.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Controls;
using FontAwesome.Sharp;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_NgayLe", "S13F_NgayLe")]
    public class S13F_NgayLe : SydaraForm, PrineVo.IFormAddTap, PrineVo.IMenuName
    {
        /// <summary>
        /// Holds every holiday row for all years, not only the selected year, so counts, duplicate
        /// checks and generation see all years; it is null until the first load, which ApplyFilter
        /// and FormClosing check.
        /// </summary>
        private DataTable dtInfo;
        /// <summary>
        /// Rows arrive newest first; no Sort is set on the view here, so this is the order the grid
        /// starts with.
        /// </summary>
        private const string SqlQuery = @"select * from dbo.S13T_NgayLe order by Ngay desc";
        /// <summary>
        /// Used only as the select passed with a table to Db.QueryUpdateTable, so it has no ORDER
        /// BY or filter.
        /// </summary>
        private const string SqlUpdate = @"select * from dbo.S13T_NgayLe";

        #region Khởi tạo form

        public S13F_NgayLe()
        {
            InitializeComponent();
            InitTreeViewImageList();
            // Puts the current year in the year box in place of the designer value.
            numNam.NumValue = DateTime.Today.Year;
        }

        /// <summary>
        /// Makes 16-pixel icons in the theme color; the keys Folder, FolderOpen and Calendar must
        /// match the ImageKey values set in BuildTreeView.
        /// </summary>
        private void InitTreeViewImageList()
        {
            ImageList il = new ImageList();
            il.ImageSize = new Size(16, 16);
            il.ColorDepth = ColorDepth.Depth32Bit;

            Color themeColor = FlatGlobalLayout.PrimaryColor;

            il.Images.Add("Folder", IconChar.Folder.ToBitmap(themeColor, 16));
            il.Images.Add("FolderOpen", IconChar.FolderOpen.ToBitmap(themeColor, 16));
            il.Images.Add("Calendar", IconChar.CalendarDays.ToBitmap(themeColor, 16));
            
            trvItems.ImageList = il;
        }

        #endregion

        #region Sự kiện Form

        public string MenuName { get; set; } = "S13F_NgayLe";

        private void S13F_NgayLe_Load(object sender, EventArgs e)
        {
            // Falls back to the form's own key when MenuName is empty.
            this.Text = I18n.GetTileText(string.IsNullOrEmpty(MenuName) ? "S13F_NgayLe" : MenuName, "Ngày nghỉ lễ");

            // Set before LoadData, which calls g.SetFormatGrid.
            g.GridViewName = "S13F_NgayLe.g";
            LoadData(DateTime.Today.Year);
        }

        /// <summary>
        /// Queries the whole table again, rebuilds the tree with selectYear selected when it is
        /// listed, then applies the filter. Any unsaved edits in the old dtInfo are replaced, and
        /// redraw is turned back on in finally even if the query throws.
        /// </summary>
        private void LoadData(int? selectYear = null)
        {
            g.Redraw = false;
            try
            {
                dtInfo = Db.QueryReturnTable(SqlQuery);
                BuildTreeView(selectYear);
                ApplyFilter();
                g.SetFormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }
        }

        #endregion

        #region TreeView & Filter

        /// <summary>
        /// Node 0 is always the all-years node with a null Tag, and each later node holds an int
        /// year in Tag; ApplyFilter, g_AfterAddRow and the reload after a save rely on this.
        /// Deleted rows and rows with no Ngay are left out of every count.
        /// </summary>
        private void BuildTreeView(int? selectYear)
        {
            trvItems.BeginUpdate();
            try
            {
                trvItems.Nodes.Clear();

                // Đếm số lượng bản ghi hợp lệ
                int totalCount = dtInfo.AsEnumerable()
                    .Count(r => r.RowState != DataRowState.Deleted && !r.IsNull("Ngay"));

                // Node "Tất cả các năm"
                TreeNode allNode = new TreeNode(string.Format("Tất cả các năm ({0} ngày)", totalCount))
                {
                    Tag = null,
                    ImageKey = "Folder",
                    SelectedImageKey = "FolderOpen"
                };
                trvItems.Nodes.Add(allNode);

                // Lấy danh sách các năm đang có trong dữ liệu
                List<int> years = dtInfo.AsEnumerable()
                    .Where(r => r.RowState != DataRowState.Deleted && !r.IsNull("Ngay"))
                    .Select(r => Convert.ToDateTime(r["Ngay"]).Year)
                    .Distinct()
                    .ToList();

                // Đảm bảo năm hiện tại luôn có trong danh sách để người dùng dễ nhập mới
                int currentYear = DateTime.Today.Year;
                // Example: if the data holds only years Y-1 and Y-2 and today is in year Y, the
                // list becomes Y-1, Y-2, Y, and after the descending sort Y, Y-1, Y-2, with Y
                // shown with a count of 0.
                if (!years.Contains(currentYear))
                {
                    years.Add(currentYear);
                }

                // Sắp xếp giảm dần (năm mới nhất lên trên)
                years.Sort((a, b) => b.CompareTo(a));

                TreeNode nodeToSelect = null;
                foreach (var year in years)
                {
                    // Scans the whole table once for each year, so the work grows with years times
                    // rows.
                    int count = dtInfo.AsEnumerable()
                        .Count(r => r.RowState != DataRowState.Deleted && !r.IsNull("Ngay") && Convert.ToDateTime(r["Ngay"]).Year == year);

                    TreeNode yearNode = new TreeNode(string.Format("Năm {0} ({1} ngày)", year, count))
                    {
                        Tag = year,
                        ImageKey = "Calendar",
                        SelectedImageKey = "Calendar"
                    };
                    trvItems.Nodes.Add(yearNode);

                    if (selectYear.HasValue && year == selectYear.Value)
                    {
                        nodeToSelect = yearNode;
                    }
                }

                // Setting SelectedNode raises AfterSelect when the selection changes, so the
                // filter may already be applied before LoadData calls ApplyFilter itself. When
                // selectYear is null or not listed, index 1, the newest year, is chosen.
                if (nodeToSelect != null)
                {
                    trvItems.SelectedNode = nodeToSelect;
                }
                else if (trvItems.Nodes.Count > 1)
                {
                    trvItems.SelectedNode = trvItems.Nodes[1]; // Chọn năm mới nhất
                }
                else
                {
                    trvItems.SelectedNode = allNode;
                }
            }
            finally
            {
                trvItems.EndUpdate();
            }
        }

        /// <summary>
        /// Copies the chosen year into numNam so that generation targets the year being viewed; the
        /// all-years node leaves numNam as it was.
        /// </summary>
        private void trvItems_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null && e.Node.Tag is int year)
            {
                numNam.NumValue = year;
            }
            ApplyFilter();
        }

        /// <summary>
        /// Filters on the range from 1 January to 31 December of the selected year, both ends
        /// included, written as invariant-culture #yyyy-MM-dd# literals that DataView expressions
        /// read as dates; the all-years node clears the filter.
        /// </summary>
        private void ApplyFilter()
        {
            // Covers calls that arrive before the first load, such as AfterSelect.
            if (dtInfo == null) return;

            g.Redraw = false;
            try
            {
                if (trvItems.SelectedNode != null && trvItems.SelectedNode.Tag is int year)
                {
                    DateTime startDate = new DateTime(year, 1, 1);
                    DateTime endDate = new DateTime(year, 12, 31);
                    dtInfo.DefaultView.RowFilter = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Ngay >= #{0:yyyy-MM-dd}# AND Ngay <= #{1:yyyy-MM-dd}#", startDate, endDate);
                }
                else
                {
                    dtInfo.DefaultView.RowFilter = "";
                }

                g.DataSource = dtInfo.DefaultView;
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Fills Ngay on a new grid row with 1 January of the selected year, or with today when the
        /// all-years node is selected; a negative g.Row returns without filling anything.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            if (g.Row < 0) return;

            // Gán mặc định giá trị ngày đầu năm theo Tree View lúc nhấn nút thêm dòng
            if (trvItems.SelectedNode != null && trvItems.SelectedNode.Tag is int year)
            {
                g.SetValue(g.Row, "Ngay", new DateTime(year, 1, 1));
            }
            else
            {
                g.SetValue(g.Row, "Ngay", DateTime.Today);
            }
        }

        #endregion

        #region Lưu dữ liệu F4

        /// <summary>
        /// Checks every non-deleted row, then looks for duplicates, and only then saves; a failed
        /// check shows a warning and returns before anything is passed on.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits the cell being edited so its value is in dtInfo before the checks run.
                g.EndEdit();

                // Kiểm tra tính hợp lệ trước khi cập nhật DB
                foreach (DataRow dr in dtInfo.Rows)
                {
                    if (dr.RowState == DataRowState.Deleted) continue;

                    if (dr.IsNull("Ngay"))
                    {
                        Msg.Warning("Vui lòng nhập ngày nghỉ lễ.");
                        return;
                    }
                    // A name made only of whitespace counts as missing.
                    string name = (dr["TenNgayLe"] ?? "").ToString().Trim();
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        Msg.Warning("Vui lòng nhập tên ngày nghỉ lễ.");
                        return;
                    }
                }

                // Kiểm tra xem ngày có bị trùng lặp ngay trên lưới hay không
                var dupDates = dtInfo.AsEnumerable()
                    .Where(r => r.RowState != DataRowState.Deleted && !r.IsNull("Ngay"))
                    .GroupBy(r => Convert.ToDateTime(r["Ngay"]).Date)
                    .Where(grp => grp.Count() > 1)
                    .Select(grp => grp.Key)
                    .ToList();

                // Rows are grouped by their date part, so two rows on the same day with different
                // times still clash; only the first clashing date is shown.
                if (dupDates.Count > 0)
                {
                    Msg.Warning(string.Format("Ngày {0:dd/MM/yyyy} bị trùng lặp trong danh sách.", dupDates[0]));
                    return;
                }

                Db.QueryUpdateTable(SqlUpdate, dtInfo);
                Msg.SaveOk();

                // The all-years node has a null Tag, which casts to a null int?, so LoadData then
                // selects the newest year.
                int? selectedYear = trvItems.SelectedNode != null ? (int?)trvItems.SelectedNode.Tag : null;
                LoadData(selectedYear);
            }
            catch (Exception ex)
            {
                Msg.SaveError(ex);
            }
        }

        /// <summary>
        /// Deletes the current row at once, without waiting for F4. A copy of the row goes into an
        /// empty clone of dtInfo, is marked deleted there and passed alone to Db.QueryUpdateTable,
        /// so other pending edits in dtInfo are not part of this call.
        /// </summary>
        private void btnF5_Click(object sender, EventArgs e)
        {
            if (g.CurrentRow == null || g.CurrentRow.Index < 0) return;

            DataRowView drv = g.CurrentRow.DataBoundItem as DataRowView;
            if (drv == null) return;

            string strDate = drv["Ngay"] is DateTime dt ? dt.ToString("dd/MM/yyyy") : "";
            string tenNgayLe = (drv["TenNgayLe"] ?? "").ToString();

            if (Msg.ConfirmDelete(strDate + " - " + tenNgayLe) == DialogResult.Yes)
            {
                try
                {
                    DataRow row = drv.Row;
                    DataTable dtDel = dtInfo.Clone();
                    // ImportRow keeps the row's state, so a row loaded from the table stays
                    // Unchanged and Delete then marks it Deleted.
                    dtDel.ImportRow(row);
                    dtDel.Rows[0].Delete();
                    Db.QueryUpdateTable(SqlUpdate, dtDel);
                    row.Delete();
                    // A row loaded from the table becomes Deleted, and AcceptChanges then removes
                    // it from dtInfo. This keeps it out of the unsaved-changes prompt at close and
                    // out of the next F4 save.
                    if (row.RowState == DataRowState.Deleted) row.AcceptChanges();
                    int? selectedYear = trvItems.SelectedNode != null ? (int?)trvItems.SelectedNode.Tag : null;
                    // Updates the counts and the filter without a new query, so other unsaved grid
                    // edits are kept.
                    BuildTreeView(selectedYear);
                    ApplyFilter();
                }
                catch (Exception ex)
                {
                    Msg.SaveError(ex);
                }
            }
        }

        #endregion

        #region Cấu hình ngày lễ

        /// <summary>
        /// Enabled entries in the fixed configuration become dates in the chosen year. An entry is
        /// added only when no non-deleted row already has that date, and after that the whole
        /// dtInfo is passed to Db.QueryUpdateTable.
        /// </summary>
        private void btnGenNgayLe_Click(object sender, EventArgs e)
        {
            // The cast drops any fraction; any year outside 2000 to 2099 is replaced with the
            // current year.
            int year = (int)numNam.NumValue;
            if (year < 2000 || year > 2099) year = DateTime.Today.Year;

            if (Msg.Question(string.Format("Bạn có chắc chắn muốn tự động sinh ngày nghỉ lễ cho năm {0} từ cấu hình cố định không?", year)) == DialogResult.Yes)
            {
                try
                {
                    var list = NgayLeCoDinhConfig.GetConfig();
                    int count = 0;

                    foreach (var item in list)
                    {
                        if (!item.SuDung) continue;

                        DateTime? targetDate = null;

                        if (item.LaAmLich)
                        {
                            // Chuyển đổi từ âm lịch sang dương lịch
                            targetDate = LunarCalendarHelper.ConvertLunarToSolarInYear(item.Ngay, item.Thang, year);
                        }
                        else
                        {
                            // Ngày Dương lịch
                            try
                            {
                                // The DateTime constructor also throws for a month or day out of
                                // range, such as month 13, and that entry is skipped as well.
                                targetDate = new DateTime(year, item.Thang, item.Ngay);
                            }
                            catch
                            {
                                // Bỏ qua ngày không hợp lệ (ví dụ 29/02 của năm không nhuận)
                                continue;
                            }
                        }

                        // When the lunar conversion returns null, the entry is skipped.
                        if (!targetDate.HasValue) continue;

                        // Kiểm tra xem ngày này đã tồn tại trong năm đó chưa
                        bool exists = dtInfo.AsEnumerable()
                            .Any(r => r.RowState != DataRowState.Deleted && !r.IsNull("Ngay") &&
                                      Convert.ToDateTime(r["Ngay"]).Date == targetDate.Value.Date);

                        if (!exists)
                        {
                            DataRow newRow = dtInfo.NewRow();
                            newRow["Ngay"] = targetDate.Value.Date;
                            newRow["TenNgayLe"] = item.TenNgayLe ?? "";
                            // Lunar entries store their lunar day and month as two-digit text; for
                            // example Ngay 1 and Thang 1 give (01/01 Âm lịch). Solar entries copy
                            // the configured note.
                            newRow["GhiChu"] = item.LaAmLich ? string.Format("({0:00}/{1:00} Âm lịch)", item.Ngay, item.Thang) : (item.GhiChu ?? "");
                            dtInfo.Rows.Add(newRow);
                            count++;
                        }
                    }

                    // When nothing new was added, there is no save and no reload.
                    if (count > 0)
                    {
                        Db.QueryUpdateTable(SqlUpdate, dtInfo);
                        Msg.Info(string.Format("Đã sinh {0} ngày nghỉ lễ cho năm {1} thành công.", count, year));
                        // Reloads with the generated year selected, and dtInfo is replaced by a
                        // fresh query.
                        LoadData(year);
                    }
                    else
                    {
                        Msg.Info(string.Format("Các ngày nghỉ lễ cố định cho năm {0} đã tồn tại đầy đủ trong danh sách.", year));
                    }
                }
                catch (Exception ex)
                {
                    Msg.SaveError(ex);
                }
            }
        }

        /// <summary>
        /// Edits the fixed list that generation reads; GetConfig is called again on each generate,
        /// so new settings take effect the next time without a reload here.
        /// </summary>
        private void btnConfig_Click(object sender, EventArgs e)
        {
            using (var frm = new S13F_ConfigNgayLeCoDinh())
            {
                frm.ShowDialog(this);
            }
        }

        #endregion

        #region Export

        private void btnF8_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(g);
        }

        #endregion

        #region KeyDown & Close

        private void S13F_NgayLe_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                // The delete handler does not use its sender or event arguments, so nulls are
                // passed.
                btnF5_Click(null, null);
                e.Handled = true;
            }
        }

        private void S13F_NgayLe_FormClosing(object sender, FormClosingEventArgs e)
        {
            // GetChanges returns null when no row is added, modified or deleted, so the prompt
            // appears only when there are unsaved edits; answering No keeps the form open.
            if (dtInfo != null && dtInfo.GetChanges() != null)
            {
                if (Msg.QuestionClose() == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        #endregion

        #region Designer

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree panel on the left with the toolbar and grid to its right, and wires up
        /// every event handler this form uses. The 1-pixel padding on pnlTrvBorder lets its back
        /// color show as a border around the tree.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            pnlTrvBorder = new Panel();
            trvItems = new TreeView();
            pnlToolbar = new Panel();
            txtTimKiem = new SydaraSearch();
            lblNam = new Label();
            numNam = new SydaraNumber();
            btnGenNgayLe = new NormalButton();
            btnConfig = new SecondaryButton();
            btnF8 = new SecondaryButton();
            btnF5 = new SecondaryButton();
            g = new FlatGrid();

            pnlTrvBorder.SuspendLayout();
            pnlToolbar.SuspendLayout();
            ((ISupportInitialize)g).BeginInit();
            SuspendLayout();

            // pnlTrvBorder (Panel cha chứa trvItems)
            pnlTrvBorder.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            pnlTrvBorder.BackColor = Color.FromArgb(47, 168, 210); // Xanh dương nhạt
            pnlTrvBorder.Controls.Add(trvItems);
            pnlTrvBorder.Location = new Point(10, 52);
            pnlTrvBorder.Name = "pnlTrvBorder";
            pnlTrvBorder.Padding = new Padding(1);
            pnlTrvBorder.Size = new Size(260, 616);
            pnlTrvBorder.TabIndex = 0;

            // trvItems
            trvItems.BorderStyle = BorderStyle.None;
            trvItems.Dock = DockStyle.Fill;
            trvItems.Font = new Font("Segoe UI", 9.75F);
            trvItems.FullRowSelect = true;
            trvItems.HideSelection = false;
            trvItems.ItemHeight = 26;
            trvItems.LineColor = Color.DeepSkyBlue;
            trvItems.Location = new Point(1, 1);
            trvItems.Name = "trvItems";
            trvItems.ShowLines = true;
            trvItems.Size = new Size(258, 614);
            trvItems.TabIndex = 0;
            trvItems.AfterSelect += trvItems_AfterSelect;

            // pnlToolbar
            pnlToolbar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlToolbar.Controls.Add(txtTimKiem);
            pnlToolbar.Controls.Add(lblNam);
            pnlToolbar.Controls.Add(numNam);
            pnlToolbar.Controls.Add(btnGenNgayLe);
            pnlToolbar.Controls.Add(btnConfig);
            pnlToolbar.Controls.Add(btnF8);
            pnlToolbar.Controls.Add(btnF5);
            pnlToolbar.Location = new Point(278, 52);
            pnlToolbar.Name = "pnlToolbar";
            pnlToolbar.Size = new Size(912, 38);
            pnlToolbar.TabIndex = 1;

            // txtTimKiem
            ((MetroTextBox)txtTimKiem).CustomButton.Location = new Point(202, 2);
            ((MetroTextBox)txtTimKiem).CustomButton.Name = "";
            ((MetroTextBox)txtTimKiem).CustomButton.Size = new Size(25, 25);
            ((MetroTextBox)txtTimKiem).CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            ((MetroTextBox)txtTimKiem).CustomButton.TabIndex = 1;
            ((MetroTextBox)txtTimKiem).CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            ((MetroTextBox)txtTimKiem).CustomButton.UseSelectable = true;
            txtTimKiem.FlatGrid = g;
            txtTimKiem.Label = "Tìm kiếm";
            ((MetroTextBox)txtTimKiem).Lines = new string[0];
            ((MetroTextBox)txtTimKiem).Location = new Point(0, 4);
            ((MetroTextBox)txtTimKiem).MaxLength = 32767;
            ((MetroTextBox)txtTimKiem).Name = "txtTimKiem";
            txtTimKiem.OnRemoteSearch = null;
            ((MetroTextBox)txtTimKiem).PasswordChar = '\0';
            ((MetroTextBox)txtTimKiem).PromptText = "Tìm kiếm ngày lễ...";
            ((MetroTextBox)txtTimKiem).ScrollBars = ScrollBars.None;
            ((MetroTextBox)txtTimKiem).SelectedText = "";
            ((MetroTextBox)txtTimKiem).SelectionLength = 0;
            ((MetroTextBox)txtTimKiem).SelectionStart = 0;
            ((MetroTextBox)txtTimKiem).ShortcutsEnabled = true;
            ((MetroTextBox)txtTimKiem).ShowButton = true;
            ((MetroTextBox)txtTimKiem).Size = new Size(230, 30);
            ((MetroTextBox)txtTimKiem).TabIndex = 0;
            ((MetroTextBox)txtTimKiem).Tag = "N";
            ((MetroTextBox)txtTimKiem).UseSelectable = true;
            ((MetroTextBox)txtTimKiem).WaterMark = "Tìm kiếm ngày lễ...";
            ((MetroTextBox)txtTimKiem).WaterMarkColor = Color.FromArgb(109, 109, 109);
            ((MetroTextBox)txtTimKiem).WaterMarkFont = new Font("Segoe UI", 12F, FontStyle.Italic, GraphicsUnit.Pixel);

            // lblNam
            lblNam.AutoSize = true;
            lblNam.Font = new Font("Segoe UI", 9.75F);
            lblNam.Location = new Point(240, 10);
            lblNam.Name = "lblNam";
            lblNam.Size = new Size(39, 17);
            lblNam.TabIndex = 1;
            lblNam.Text = "Năm:";

            // numNam
            numNam.BackColor = Color.White;
            numNam.CustomFormat = "####";
            numNam.Location = new Point(282, 5);
            numNam.Name = "numNam";
            numNam.NumValue = 2026D;
            numNam.Size = new Size(65, 29);
            numNam.TabIndex = 2;
            numNam.aaTextAlign = HorizontalAlignment.Center;

            // btnGenNgayLe
            btnGenNgayLe.BackColor = Color.FromArgb(47, 168, 210);
            btnGenNgayLe.BorderRadius = 4;
            btnGenNgayLe.BorderSize = 0;
            btnGenNgayLe.FlatAppearance.BorderSize = 0;
            btnGenNgayLe.FlatStyle = FlatStyle.Flat;
            btnGenNgayLe.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            btnGenNgayLe.ForeColor = Color.White;
            btnGenNgayLe.IconChar = IconChar.CalendarPlus;
            btnGenNgayLe.IconColor = Color.White;
            btnGenNgayLe.IconFont = IconFont.Auto;
            btnGenNgayLe.IconSize = 18;
            btnGenNgayLe.ImageAlign = ContentAlignment.MiddleLeft;
            btnGenNgayLe.Location = new Point(353, 4);
            btnGenNgayLe.Name = "btnGenNgayLe";
            btnGenNgayLe.Size = new Size(150, 30);
            btnGenNgayLe.TabIndex = 3;
            btnGenNgayLe.Text = "Tự sinh ngày lễ";
            btnGenNgayLe.TextAlign = ContentAlignment.MiddleRight;
            btnGenNgayLe.UseVisualStyleBackColor = false;
            btnGenNgayLe.Click += btnGenNgayLe_Click;

            // btnConfig
            btnConfig.BackColor = Color.White;
            btnConfig.BorderRadius = 4;
            btnConfig.FlatAppearance.BorderColor = Color.DarkGray;
            btnConfig.FlatStyle = FlatStyle.Flat;
            btnConfig.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            btnConfig.ForeColor = Color.FromArgb(64, 64, 64);
            btnConfig.IconChar = IconChar.Sliders;
            btnConfig.IconColor = Color.FromArgb(64, 64, 64);
            btnConfig.IconFont = IconFont.Auto;
            btnConfig.IconSize = 18;
            btnConfig.ImageAlign = ContentAlignment.MiddleLeft;
            btnConfig.Location = new Point(509, 4);
            btnConfig.Name = "btnConfig";
            btnConfig.Size = new Size(175, 30);
            btnConfig.TabIndex = 4;
            btnConfig.Text = "Cấu hình ngày cố định";
            btnConfig.TextAlign = ContentAlignment.MiddleRight;
            btnConfig.UseVisualStyleBackColor = false;
            btnConfig.Click += btnConfig_Click;

            // btnF8
            btnF8.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF8.BackColor = Color.White;
            btnF8.BorderRadius = 4;
            btnF8.FlatAppearance.BorderColor = Color.DarkGray;
            btnF8.FlatStyle = FlatStyle.Flat;
            btnF8.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            btnF8.ForeColor = Color.FromArgb(64, 64, 64);
            btnF8.IconChar = IconChar.Download;
            btnF8.IconColor = Color.FromArgb(64, 64, 64);
            btnF8.IconFont = IconFont.Auto;
            btnF8.IconSize = 18;
            btnF8.ImageAlign = ContentAlignment.MiddleLeft;
            btnF8.Location = new Point(734, 4);
            btnF8.Name = "btnF8";
            btnF8.Size = new Size(85, 30);
            btnF8.TabIndex = 5;
            btnF8.Text = "Export";
            btnF8.TextAlign = ContentAlignment.MiddleRight;
            btnF8.UseVisualStyleBackColor = false;
            btnF8.Click += btnF8_Click;

            // btnF5
            btnF5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnF5.BackColor = Color.White;
            btnF5.BorderRadius = 4;
            btnF5.FlatAppearance.BorderColor = Color.DarkGray;
            btnF5.FlatStyle = FlatStyle.Flat;
            btnF5.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            btnF5.ForeColor = Color.FromArgb(64, 64, 64);
            btnF5.IconChar = IconChar.TrashCan;
            btnF5.IconColor = Color.FromArgb(64, 64, 64);
            btnF5.IconFont = IconFont.Auto;
            btnF5.IconSize = 18;
            btnF5.ImageAlign = ContentAlignment.MiddleLeft;
            btnF5.Location = new Point(825, 4);
            btnF5.Name = "btnF5";
            btnF5.Size = new Size(84, 30);
            btnF5.TabIndex = 6;
            btnF5.Text = "Xóa";
            btnF5.TextAlign = ContentAlignment.MiddleRight;
            btnF5.UseVisualStyleBackColor = false;
            btnF5.Click += btnF5_Click;

            // g (FlatGrid)
            g.aaColNotNull = "";
            g.AllowAddNew = true;
            g.AllowDelete = true;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.ExtendLastCol = true;
            g.Location = new Point(278, 96);
            g.Margin = new Padding(3, 2, 3, 2);
            g.Name = "g";
            g.Size = new Size(912, 572);
            g.TabIndex = 2;
            g.AfterAddRow += g_AfterAddRow;

            // S13F_NgayLe (Form)
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1200, 680);
            Controls.Add(g);
            Controls.Add(pnlToolbar);
            Controls.Add(pnlTrvBorder);
            Name = "S13F_NgayLe";
            Padding = new Padding(10, 50, 10, 10);
            Text = "Ngày nghỉ lễ";
            FormClosing += S13F_NgayLe_FormClosing;
            Load += S13F_NgayLe_Load;
            KeyDown += S13F_NgayLe_KeyDown;
            Controls.SetChildIndex(pnlTrvBorder, 0);
            Controls.SetChildIndex(pnlToolbar, 0);
            Controls.SetChildIndex(g, 0);

            pnlTrvBorder.ResumeLayout(false);
            pnlToolbar.ResumeLayout(false);
            pnlToolbar.PerformLayout();
            ((ISupportInitialize)g).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Created and configured in InitializeComponent.
        /// </summary>
        private Panel pnlTrvBorder;
        private TreeView trvItems;
        private Panel pnlToolbar;
        private SydaraSearch txtTimKiem;
        private Label lblNam;
        private SydaraNumber numNam;
        private NormalButton btnGenNgayLe;
        private SecondaryButton btnConfig;
        private SecondaryButton btnF8;
        private SecondaryButton btnF5;
        public FlatGrid g;

        #endregion

        private IContainer components = null;
    }
}
