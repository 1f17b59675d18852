/*
 * A modal dialog for editing a FlatGrid's multi-level grouping. On Load it reads the grid's active
 * group columns, subtotal position and two display flags. It splits the grid's non-check columns
 * into an ordered grouped list and an available list, then wires the button and list events. The
 * two private lists hold the state: every move edits them first and then rebuilds the owner-drawn
 * list boxes from them. Apply writes the options back and calls ClearGroups or GroupBy with the
 * grouped column names in level order; Clear only clears the groups; Cancel writes nothing to the
 * grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls.Grid
{
    /// <summary>
    /// Hộp thoại giao diện gom nhóm dữ liệu đa cấp cho FlatGrid (Multi-level Grouping Designer)
    /// </summary>
    public class FlatGridGroupDialog : Form
    {
        /// <summary>
        /// The grid being edited; it stays null when the parameterless constructor is used.
        /// </summary>
        private readonly FlatGrid grid;

        // Controls khởi tạo thủ công
        private System.Windows.Forms.Panel pnlTop;
        private Label lblTitle;
        private Label lblSubtitle;

        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlLeft;
        private Label lblAvailable;
        private TextBox txtSearch;
        private ListBox lstAvailable;

        private System.Windows.Forms.Panel pnlCenter;
        private Button btnAddAll;
        private Button btnAdd;
        private Button btnRemove;
        private Button btnClearAll;

        private System.Windows.Forms.Panel pnlRight;
        private Label lblGrouped;
        private ListBox lstGrouped;
        private System.Windows.Forms.Panel pnlRightButtons;
        private Button btnMoveUp;
        private Button btnMoveDown;

        private System.Windows.Forms.Panel pnlOptions;
        private CheckBox chkHideGroupCols;
        private CheckBox chkShowTreeLines;
        private Label lblSubtotalPos;
        private ComboBox cboSubtotalPosition;

        private System.Windows.Forms.Panel pnlBottom;
        private Button btnClear;
        private Button btnCancel;
        private Button btnApply;

        // Dữ liệu nguồn và kết quả
        private readonly List<GroupColumnItem> allAvailableItems = new List<GroupColumnItem>();
        /// <summary>
        /// The order of this list is the grouping level order: index 0 is level 1. Moves transfer
        /// the same item instance between this list and allAvailableItems.
        /// </summary>
        private readonly List<GroupColumnItem> currentGroupedItems = new List<GroupColumnItem>();

        private IContainer components = null;

        public FlatGridGroupDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load is subscribed only here, so the lists are filled and the event handlers wired only
        /// when a grid is supplied.
        /// </summary>
        public FlatGridGroupDialog(FlatGrid grid) : this()
        {
            this.grid = grid;
            this.Load += FlatGridGroupDialog_Load;
        }

        private void FlatGridGroupDialog_Load(object sender, EventArgs e)
        {
            if (grid == null) return;

            // 1. Cấu hình combobox vị trí tổng con
            cboSubtotalPosition.Items.Clear();
            cboSubtotalPosition.Items.Add("Dưới mỗi nhóm (Below Data - Tiêu chuẩn)");
            cboSubtotalPosition.Items.Add("Trên dòng tiêu đề nhóm (Above Data)");
            // Combo index 0 means BelowData and any other subtotal position shows as index 1;
            // BtnApply_Click maps the index back the same way.
            cboSubtotalPosition.SelectedIndex = grid.SubtotalPosition == FlatSubtotalPosition.BelowData ? 0 : 1;

            // 2. Thiết lập trạng thái Checkbox
            chkHideGroupCols.Checked = grid.HideGroupedColumns;
            chkShowTreeLines.Checked = grid.ShowTreeLines;

            // 3. Khởi tạo danh sách
            var activeGroups = grid.GetActiveGroupColumns();
            // The set is case-insensitive, so a column whose Name differs only in case from an
            // active group name is left out of the available list.
            var activeGroupsSet = new HashSet<string>(activeGroups, StringComparer.OrdinalIgnoreCase);

            allAvailableItems.Clear();
            currentGroupedItems.Clear();

            // 4. Lấy toàn bộ cột trong lưới gốc (loại trừ cột checkbox chọn)
            var allDataCols = grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => !grid.IsCheckColumn(c))
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            // Khởi tạo danh sách hiện tại (theo thứ tự gom nhóm cũ)
            foreach (var gColName in activeGroups)
            {
                // This lookup scans every grid column, check columns included. The header falls
                // back to the stored group name when no column matches or the header is empty, so
                // a group on a column that is not found still shows by its name.
                var col = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => string.Equals(c.Name, gColName, StringComparison.OrdinalIgnoreCase));
                string headerText = col != null && !string.IsNullOrEmpty(col.HeaderText) ? col.HeaderText : gColName;
                currentGroupedItems.Add(new GroupColumnItem { ColumnName = gColName, HeaderText = headerText });
            }

            // Khởi tạo danh sách khả dụng (các cột chưa gom nhóm)
            foreach (var col in allDataCols)
            {
                if (!activeGroupsSet.Contains(col.Name))
                {
                    allAvailableItems.Add(new GroupColumnItem
                    {
                        ColumnName = col.Name,
                        HeaderText = !string.IsNullOrEmpty(col.HeaderText) ? col.HeaderText : col.Name
                    });
                }
            }

            // 5. Nạp dữ liệu lên UI
            RefreshAvailableList();
            RefreshGroupedList();

            // 6. Đăng ký sự kiện
            txtSearch.TextChanged += (s, ev) => RefreshAvailableList();
            btnAdd.Click += (s, ev) => AddSelectedAvailable();
            btnAddAll.Click += (s, ev) => AddAllAvailable();
            btnRemove.Click += (s, ev) => RemoveSelectedGrouped();
            btnClearAll.Click += (s, ev) => RemoveAllGrouped();
            btnMoveUp.Click += (s, ev) => MoveGroupItem(-1);
            btnMoveDown.Click += (s, ev) => MoveGroupItem(1);

            lstAvailable.DoubleClick += (s, ev) => AddSelectedAvailable();
            lstGrouped.DoubleClick += (s, ev) => RemoveSelectedGrouped();
            lstGrouped.SelectedIndexChanged += (s, ev) => UpdateButtonsState();

            // VẼ OWNER DRAW CHO CẢ 2 DANH SÁCH
            lstAvailable.DrawItem += LstAvailable_DrawItem;
            lstGrouped.DrawItem += LstGrouped_DrawItem;

            btnApply.Click += BtnApply_Click;
            btnClear.Click += BtnClear_Click;
        }

        /// <summary>
        /// Rebuilds lstAvailable from allAvailableItems, keeping only items whose HeaderText or
        /// ColumnName contains the trimmed search text, compared case-insensitively. For example,
        /// "mou" keeps header "Amount"; an empty box keeps everything. Filtered-out items stay in
        /// allAvailableItems, and the current selection is lost on each rebuild.
        /// </summary>
        private void RefreshAvailableList()
        {
            // BeginUpdate stops redraws during the rebuild, and the finally block ensures
            // EndUpdate runs even if adding throws.
            lstAvailable.BeginUpdate();
            try
            {
                lstAvailable.Items.Clear();
                string keyword = txtSearch.Text.Trim();

                foreach (var item in allAvailableItems)
                {
                    if (!string.IsNullOrEmpty(keyword))
                    {
                        if (item.HeaderText.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) < 0 &&
                            item.ColumnName.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            continue;
                        }
                    }
                    lstAvailable.Items.Add(item);
                }
            }
            finally
            {
                lstAvailable.EndUpdate();
            }
        }

        /// <summary>
        /// Adds the items in list order, so list box index i is currentGroupedItems[i];
        /// RemoveSelectedGrouped and MoveGroupItem depend on this. Clearing the items resets the
        /// selection, so the button states are recomputed afterwards.
        /// </summary>
        private void RefreshGroupedList()
        {
            lstGrouped.BeginUpdate();
            try
            {
                lstGrouped.Items.Clear();
                for (int i = 0; i < currentGroupedItems.Count; i++)
                {
                    lstGrouped.Items.Add(currentGroupedItems[i]);
                }
            }
            finally
            {
                lstGrouped.EndUpdate();
            }
            UpdateButtonsState();
        }

        /// <summary>
        /// With 3 items: index 0 enables only down, index 2 enables only up, and no selection (-1)
        /// disables both. Only the move buttons are toggled.
        /// </summary>
        private void UpdateButtonsState()
        {
            int idx = lstGrouped.SelectedIndex;
            btnMoveUp.Enabled = (idx > 0);
            btnMoveDown.Enabled = (idx >= 0 && idx < lstGrouped.Items.Count - 1);
        }

        // ==============================================================================
        // LOGIC THAO TÁC NÚT CHUYỂN CỤM
        // ==============================================================================

        private void AddSelectedAvailable()
        {
            // The selection is copied first because the refresh below clears Items. Items are
            // appended in selection order, so they become the lowest levels.
            var selected = lstAvailable.SelectedItems.Cast<GroupColumnItem>().ToList();
            if (selected.Count == 0) return;

            foreach (var item in selected)
            {
                allAvailableItems.Remove(item);
                currentGroupedItems.Add(item);
            }
            RefreshAvailableList();
            RefreshGroupedList();

            // Focus lst hiển thị trên cột vừa thêm
            if (lstGrouped.Items.Count > 0)
            {
                // Selects the last row, which is the last column just added.
                lstGrouped.SelectedIndex = lstGrouped.Items.Count - 1;
            }
        }

        /// <summary>
        /// Moves every available item, including those hidden by the search filter, and appends
        /// them in allAvailableItems order.
        /// </summary>
        private void AddAllAvailable()
        {
            if (allAvailableItems.Count == 0) return;
            currentGroupedItems.AddRange(allAvailableItems);
            allAvailableItems.Clear();
            RefreshAvailableList();
            RefreshGroupedList();
        }

        private void RemoveSelectedGrouped()
        {
            int idx = lstGrouped.SelectedIndex;
            // lstGrouped uses the default single selection, so only one item is removed at a time.
            if (idx < 0 || idx >= currentGroupedItems.Count) return;

            var item = currentGroupedItems[idx];
            currentGroupedItems.RemoveAt(idx);
            allAvailableItems.Add(item);

            // Sắp xếp lại danh sách khả dụng theo bảng chữ cái của HeaderText
            allAvailableItems.Sort((a, b) => string.Compare(a.HeaderText, b.HeaderText, StringComparison.CurrentCultureIgnoreCase));

            RefreshAvailableList();
            RefreshGroupedList();

            if (currentGroupedItems.Count > 0)
            {
                // Keeps the selection at the same position, or clamps it to the new last row. For
                // example, removing index 2 of 3 items selects index 1.
                lstGrouped.SelectedIndex = Math.Min(idx, currentGroupedItems.Count - 1);
            }
        }

        private void RemoveAllGrouped()
        {
            if (currentGroupedItems.Count == 0) return;
            allAvailableItems.AddRange(currentGroupedItems);
            currentGroupedItems.Clear();
            allAvailableItems.Sort((a, b) => string.Compare(a.HeaderText, b.HeaderText, StringComparison.CurrentCultureIgnoreCase));
            RefreshAvailableList();
            RefreshGroupedList();
        }

        /// <summary>
        /// Offset -1 moves the selected level up and +1 moves it down. Moves past either end are
        /// ignored, even if a button was enabled. For example, [A,B,C] with index 1 and offset -1
        /// becomes [B,A,C] with index 0 selected.
        /// </summary>
        private void MoveGroupItem(int offset)
        {
            int idx = lstGrouped.SelectedIndex;
            if (idx < 0) return;

            int newIdx = idx + offset;
            if (newIdx < 0 || newIdx >= currentGroupedItems.Count) return;

            var item = currentGroupedItems[idx];
            currentGroupedItems.RemoveAt(idx);
            currentGroupedItems.Insert(newIdx, item);

            RefreshGroupedList();
            // Setting the selection after the rebuild raises SelectedIndexChanged, which updates
            // the up and down buttons for the new position.
            lstGrouped.SelectedIndex = newIdx;
        }

        // ==============================================================================
        // DRAW VISUAL DESIGN
        // ==============================================================================

        private void LstAvailable_DrawItem(object sender, DrawItemEventArgs e)
        {
            // An index outside the item range can reach this handler, for example -1 when the list
            // is empty, so drawing is skipped.
            if (e.Index < 0 || e.Index >= lstAvailable.Items.Count) return;
            var item = lstAvailable.Items[e.Index] as GroupColumnItem;
            if (item == null) return;

            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            // Màu sắc chuẩn Slate/Sky Minimalist
            Color bgColor = isSelected ? Color.FromArgb(224, 242, 254) : Color.White;
            Color fgColor = isSelected ? Color.FromArgb(3, 105, 161) : Color.FromArgb(30, 41, 59);

            using (var bgBrush = new SolidBrush(bgColor))
            {
                e.Graphics.FillRectangle(bgBrush, e.Bounds);
            }

            string displayText = item.ToString();

            using (var font = new Font(this.Font.FontFamily, 9.25f, FontStyle.Regular))
            using (var sf = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            using (var fgBrush = new SolidBrush(fgColor))
            {
                // The text is inset 8 px on the left and its width is cut by 12, leaving a 4 px
                // right margin. Long names are cut off with an ellipsis and do not wrap.
                Rectangle textRect = new Rectangle(e.Bounds.Left + 8, e.Bounds.Top, e.Bounds.Width - 12, e.Bounds.Height);
                e.Graphics.DrawString(displayText, font, fgBrush, textRect, sf);
            }

            // Viền nhấn khi được chọn
            if (isSelected)
            {
                using (var pen = new Pen(Color.FromArgb(186, 230, 253), 1f))
                {
                    // Width and height are reduced by 1 so the 1 px border stays inside the item's
                    // bounds.
                    e.Graphics.DrawRectangle(pen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
                }
            }
        }

        /// <summary>
        /// Each row shows a level badge "Cấp n" (n = index + 1), followed by the bold column text.
        /// </summary>
        private void LstGrouped_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= lstGrouped.Items.Count) return;

            var item = lstGrouped.Items[e.Index] as GroupColumnItem;
            if (item == null) return;

            bool isSelected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;

            // Hiển thị mức cấp hiệu ứng "Level Pill"
            Color bgColor = isSelected ? Color.FromArgb(254, 243, 199) : Color.FromArgb(250, 250, 252);
            Color fgColor = isSelected ? Color.FromArgb(146, 64, 14) : Color.FromArgb(15, 23, 42);

            using (var bgBrush = new SolidBrush(bgColor))
            {
                e.Graphics.FillRectangle(bgBrush, e.Bounds);
            }

            // --- 1. Vẽ huy hiệu Hạng (Level Pill: Cấp 1, Cấp 2, Cấp 3) ---
            int pillW = 52;
            int pillH = 18;
            int pillX = e.Bounds.Left + 8;
            // Centers the badge vertically: with 24 px rows and an 18 px badge, it starts 3 px
            // below the row top.
            int pillY = e.Bounds.Top + (e.Bounds.Height - pillH) / 2;
            Rectangle pillRect = new Rectangle(pillX, pillY, pillW, pillH);

            // Level 1 and level 2 each get their own badge colors; all levels from 3 on share a
            // third color pair.
            Color pillBgColor = e.Index == 0 ? Color.FromArgb(219, 234, 254) : (e.Index == 1 ? Color.FromArgb(220, 252, 231) : Color.FromArgb(243, 232, 255));
            Color pillFgColor = e.Index == 0 ? Color.FromArgb(29, 78, 216) : (e.Index == 1 ? Color.FromArgb(21, 128, 61) : Color.FromArgb(126, 34, 206));

            using (var pillBrush = new SolidBrush(pillBgColor))
            using (var pillPen = new Pen(pillFgColor, 1f))
            using (var pillFont = new Font(this.Font.FontFamily, 8f, FontStyle.Bold))
            using (var pillSf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (var pillTextBrush = new SolidBrush(pillFgColor))
            {
                e.Graphics.FillRectangle(pillBrush, pillRect);
                e.Graphics.DrawRectangle(pillPen, pillRect);
                e.Graphics.DrawString($"Cấp {e.Index + 1}", pillFont, pillTextBrush, pillRect, pillSf);
            }

            // --- 2. Vẽ tên Cột hiển thị phía bên phải ---
            string displayText = item.ToString();
            using (var font = new Font(this.Font.FontFamily, 9.25f, FontStyle.Bold))
            using (var sf = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap })
            using (var fgBrush = new SolidBrush(fgColor))
            {
                // The badge spans Left+8 to Left+60. The text starts at Left+66 and its width is
                // Width-72, so it ends 6 px before the right edge.
                Rectangle textRect = new Rectangle(e.Bounds.Left + pillW + 14, e.Bounds.Top, e.Bounds.Width - pillW - 20, e.Bounds.Height);
                e.Graphics.DrawString(displayText, font, fgBrush, textRect, sf);
            }

            // Viền nhấn cam khi được chọn
            if (isSelected)
            {
                using (var pen = new Pen(Color.FromArgb(245, 158, 11), 1f))
                {
                    e.Graphics.DrawRectangle(pen, e.Bounds.Left, e.Bounds.Top, e.Bounds.Width - 1, e.Bounds.Height - 1);
                }
            }
        }

        /// <summary>
        /// With no grid, the dialog closes with OK and changes nothing.
        /// </summary>
        private void BtnApply_Click(object sender, EventArgs e)
        {
            if (grid == null)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }

            grid.HideGroupedColumns = chkHideGroupCols.Checked;
            grid.ShowTreeLines = chkShowTreeLines.Checked;
            // This reverses the combo mapping from Load: index 1 means AboveData and anything else
            // means BelowData.
            grid.SubtotalPosition = (cboSubtotalPosition.SelectedIndex == 1) ? FlatSubtotalPosition.AboveData : FlatSubtotalPosition.BelowData;

            // Xóa gom nhóm cũ và áp dụng nhóm mới đa cấp tuần tự
            if (currentGroupedItems.Count == 0)
            {
                // An empty grouped list clears grouping; otherwise GroupBy gets the column names
                // in level order, with index 0 as the outermost level.
                grid.ClearGroups();
            }
            else
            {
                var cols = currentGroupedItems.Select(i => i.ColumnName).ToArray();
                grid.GroupBy(cols);
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clears the grid's groups at once, ignoring the edited lists and the option controls, and
        /// still returns OK.
        /// </summary>
        private void BtnClear_Click(object sender, EventArgs e)
        {
            if (grid != null)
            {
                grid.ClearGroups();
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Both list boxes are OwnerDrawFixed with 24 px rows, so the DrawItem handlers paint every
        /// row. lstAvailable allows extended multi-select, which AddSelectedAvailable reads through
        /// SelectedItems. The checked default of chkShowTreeLines is overwritten from the grid in
        /// Load. btnCancel closes the dialog through its DialogResult alone.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new Label();
            this.lblSubtitle = new Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.lstGrouped = new ListBox();
            this.pnlRightButtons = new System.Windows.Forms.Panel();
            this.btnMoveUp = new Button();
            this.btnMoveDown = new Button();
            this.lblGrouped = new Label();
            this.pnlCenter = new System.Windows.Forms.Panel();
            this.btnAddAll = new Button();
            this.btnAdd = new Button();
            this.btnRemove = new Button();
            this.btnClearAll = new Button();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.lstAvailable = new ListBox();
            this.txtSearch = new TextBox();
            this.lblAvailable = new Label();
            this.pnlOptions = new System.Windows.Forms.Panel();
            this.lblSubtotalPos = new Label();
            this.cboSubtotalPosition = new ComboBox();
            this.chkShowTreeLines = new CheckBox();
            this.chkHideGroupCols = new CheckBox();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnClear = new Button();
            this.btnCancel = new Button();
            this.btnApply = new Button();
            
            this.pnlTop.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlRight.SuspendLayout();
            this.pnlRightButtons.SuspendLayout();
            this.pnlCenter.SuspendLayout();
            this.pnlLeft.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();

            // 
            // pnlTop
            // 
            this.pnlTop.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlTop.Controls.Add(this.lblSubtitle);
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Dock = DockStyle.Top;
            this.pnlTop.Location = new Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Padding = new Padding(16, 12, 16, 10);
            this.pnlTop.Size = new Size(684, 60);
            this.pnlTop.TabIndex = 0;

            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Segoe UI", 11.25f, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblTitle.Location = new Point(14, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(346, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Gom nhóm dữ liệu nhiều cấp (Multi-level Grouping)";

            // 
            // lblSubtitle
            // 
            this.lblSubtitle.AutoSize = true;
            this.lblSubtitle.Font = new Font("Segoe UI", 9f);
            this.lblSubtitle.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblSubtitle.Location = new Point(15, 34);
            this.lblSubtitle.Name = "lblSubtitle";
            this.lblSubtitle.Size = new Size(453, 15);
            this.lblSubtitle.TabIndex = 1;
            this.lblSubtitle.Text = "Chọn các cột cần gom nhóm và sắp xếp thứ tự phân cấp (Cấp 1, Cấp 2, Cấp 3...)";

            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.pnlRight);
            this.pnlMain.Controls.Add(this.pnlCenter);
            this.pnlMain.Controls.Add(this.pnlLeft);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Location = new Point(0, 60);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new Padding(16, 12, 16, 8);
            this.pnlMain.Size = new Size(684, 290);
            this.pnlMain.TabIndex = 1;

            // 
            // pnlLeft
            // 
            this.pnlLeft.Controls.Add(this.lstAvailable);
            this.pnlLeft.Controls.Add(this.txtSearch);
            this.pnlLeft.Controls.Add(this.lblAvailable);
            this.pnlLeft.Dock = DockStyle.Left;
            this.pnlLeft.Location = new Point(16, 12);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new Size(270, 270);
            this.pnlLeft.TabIndex = 0;

            // 
            // lblAvailable
            // 
            this.lblAvailable.Dock = DockStyle.Top;
            this.lblAvailable.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.lblAvailable.ForeColor = Color.FromArgb(30, 41, 59);
            this.lblAvailable.Location = new Point(0, 0);
            this.lblAvailable.Name = "lblAvailable";
            this.lblAvailable.Size = new Size(270, 24);
            this.lblAvailable.TabIndex = 0;
            this.lblAvailable.Text = "Cột dữ liệu có sẵn:";

            // 
            // txtSearch
            // 
            this.txtSearch.Dock = DockStyle.Top;
            this.txtSearch.Font = new Font("Segoe UI", 9.5f);
            this.txtSearch.ForeColor = Color.FromArgb(71, 85, 105);
            this.txtSearch.Location = new Point(0, 24);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(270, 24);
            this.txtSearch.TabIndex = 1;

            // 
            // lstAvailable
            // 
            this.lstAvailable.BorderStyle = BorderStyle.FixedSingle;
            this.lstAvailable.Dock = DockStyle.Fill;
            this.lstAvailable.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstAvailable.Font = new Font("Segoe UI", 9.5f);
            this.lstAvailable.ItemHeight = 24;
            this.lstAvailable.Location = new Point(0, 48);
            this.lstAvailable.Name = "lstAvailable";
            this.lstAvailable.SelectionMode = SelectionMode.MultiExtended;
            this.lstAvailable.Size = new Size(270, 222);
            this.lstAvailable.TabIndex = 2;

            // 
            // pnlCenter
            // 
            this.pnlCenter.Controls.Add(this.btnClearAll);
            this.pnlCenter.Controls.Add(this.btnRemove);
            this.pnlCenter.Controls.Add(this.btnAdd);
            this.pnlCenter.Controls.Add(this.btnAddAll);
            this.pnlCenter.Dock = DockStyle.Left;
            this.pnlCenter.Location = new Point(286, 12);
            this.pnlCenter.Name = "pnlCenter";
            this.pnlCenter.Padding = new Padding(12, 50, 12, 0);
            this.pnlCenter.Size = new Size(80, 270);
            this.pnlCenter.TabIndex = 1;

            // 
            // btnAddAll
            // 
            this.btnAddAll.FlatStyle = FlatStyle.Flat;
            this.btnAddAll.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
            this.btnAddAll.Location = new Point(12, 60);
            this.btnAddAll.Name = "btnAddAll";
            this.btnAddAll.Size = new Size(56, 30);
            this.btnAddAll.TabIndex = 0;
            this.btnAddAll.Text = ">>";
            this.btnAddAll.UseVisualStyleBackColor = true;

            // 
            // btnAdd
            // 
            this.btnAdd.FlatStyle = FlatStyle.Flat;
            this.btnAdd.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.btnAdd.Location = new Point(12, 100);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(56, 32);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = ">";
            this.btnAdd.UseVisualStyleBackColor = true;

            // 
            // btnRemove
            // 
            this.btnRemove.FlatStyle = FlatStyle.Flat;
            this.btnRemove.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.btnRemove.Location = new Point(12, 142);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(56, 32);
            this.btnRemove.TabIndex = 2;
            this.btnRemove.Text = "<";
            this.btnRemove.UseVisualStyleBackColor = true;

            // 
            // btnClearAll
            // 
            this.btnClearAll.FlatStyle = FlatStyle.Flat;
            this.btnClearAll.Font = new Font("Segoe UI", 8.5f, FontStyle.Bold);
            this.btnClearAll.Location = new Point(12, 184);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new Size(56, 30);
            this.btnClearAll.TabIndex = 3;
            this.btnClearAll.Text = "<<";
            this.btnClearAll.UseVisualStyleBackColor = true;

            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.lstGrouped);
            this.pnlRight.Controls.Add(this.pnlRightButtons);
            this.pnlRight.Controls.Add(this.lblGrouped);
            this.pnlRight.Dock = DockStyle.Fill;
            this.pnlRight.Location = new Point(366, 12);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new Size(302, 270);
            this.pnlRight.TabIndex = 2;

            // 
            // lblGrouped
            // 
            this.lblGrouped.Dock = DockStyle.Top;
            this.lblGrouped.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.lblGrouped.ForeColor = Color.FromArgb(30, 41, 59);
            this.lblGrouped.Location = new Point(0, 0);
            this.lblGrouped.Name = "lblGrouped";
            this.lblGrouped.Size = new Size(302, 24);
            this.lblGrouped.TabIndex = 0;
            this.lblGrouped.Text = "Thứ tự phân cấp nhóm (Từ cao xuống thấp):";

            // 
            // pnlRightButtons
            // 
            this.pnlRightButtons.Controls.Add(this.btnMoveDown);
            this.pnlRightButtons.Controls.Add(this.btnMoveUp);
            this.pnlRightButtons.Dock = DockStyle.Right;
            this.pnlRightButtons.Location = new Point(252, 24);
            this.pnlRightButtons.Name = "pnlRightButtons";
            this.pnlRightButtons.Padding = new Padding(6, 40, 0, 0);
            this.pnlRightButtons.Size = new Size(50, 246);
            this.pnlRightButtons.TabIndex = 1;

            // 
            // btnMoveUp
            // 
            this.btnMoveUp.FlatStyle = FlatStyle.Flat;
            this.btnMoveUp.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.btnMoveUp.Location = new Point(4, 50);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new Size(42, 34);
            this.btnMoveUp.TabIndex = 0;
            this.btnMoveUp.Text = "▲";
            this.btnMoveUp.UseVisualStyleBackColor = true;

            // 
            // btnMoveDown
            // 
            this.btnMoveDown.FlatStyle = FlatStyle.Flat;
            this.btnMoveDown.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            this.btnMoveDown.Location = new Point(4, 94);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new Size(42, 34);
            this.btnMoveDown.TabIndex = 1;
            this.btnMoveDown.Text = "▼";
            this.btnMoveDown.UseVisualStyleBackColor = true;

            // 
            // lstGrouped
            // 
            this.lstGrouped.BorderStyle = BorderStyle.FixedSingle;
            this.lstGrouped.Dock = DockStyle.Fill;
            this.lstGrouped.DrawMode = DrawMode.OwnerDrawFixed;
            this.lstGrouped.Font = new Font("Segoe UI", 9.5f);
            this.lstGrouped.ItemHeight = 24;
            this.lstGrouped.Location = new Point(0, 24);
            this.lstGrouped.Name = "lstGrouped";
            this.lstGrouped.Size = new Size(252, 246);
            this.lstGrouped.TabIndex = 2;

            // 
            // pnlOptions
            // 
            this.pnlOptions.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlOptions.BorderStyle = BorderStyle.FixedSingle;
            this.pnlOptions.Controls.Add(this.lblSubtotalPos);
            this.pnlOptions.Controls.Add(this.cboSubtotalPosition);
            this.pnlOptions.Controls.Add(this.chkShowTreeLines);
            this.pnlOptions.Controls.Add(this.chkHideGroupCols);
            this.pnlOptions.Dock = DockStyle.Bottom;
            this.pnlOptions.Location = new Point(0, 350);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Padding = new Padding(16, 8, 16, 8);
            this.pnlOptions.Size = new Size(684, 76);
            this.pnlOptions.TabIndex = 2;

            // 
            // chkHideGroupCols
            // 
            this.chkHideGroupCols.AutoSize = true;
            this.chkHideGroupCols.Font = new Font("Segoe UI", 9.25f);
            this.chkHideGroupCols.ForeColor = Color.FromArgb(30, 41, 59);
            this.chkHideGroupCols.Location = new Point(16, 12);
            this.chkHideGroupCols.Name = "chkHideGroupCols";
            this.chkHideGroupCols.Size = new Size(276, 21);
            this.chkHideGroupCols.TabIndex = 0;
            this.chkHideGroupCols.Text = "Ẩn cột sau khi gom nhóm (Hide grouped cols)";
            this.chkHideGroupCols.UseVisualStyleBackColor = true;

            // 
            // chkShowTreeLines
            // 
            this.chkShowTreeLines.AutoSize = true;
            this.chkShowTreeLines.Checked = true;
            this.chkShowTreeLines.CheckState = CheckState.Checked;
            this.chkShowTreeLines.Font = new Font("Segoe UI", 9.25f);
            this.chkShowTreeLines.ForeColor = Color.FromArgb(30, 41, 59);
            this.chkShowTreeLines.Location = new Point(16, 40);
            this.chkShowTreeLines.Name = "chkShowTreeLines";
            this.chkShowTreeLines.Size = new Size(260, 21);
            this.chkShowTreeLines.TabIndex = 1;
            this.chkShowTreeLines.Text = "Hiển thị đường nét đứt cây phân cấp (Tree Lines)";
            this.chkShowTreeLines.UseVisualStyleBackColor = true;

            // 
            // lblSubtotalPos
            // 
            this.lblSubtotalPos.AutoSize = true;
            this.lblSubtotalPos.Font = new Font("Segoe UI", 9f);
            this.lblSubtotalPos.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblSubtotalPos.Location = new Point(320, 14);
            this.lblSubtotalPos.Name = "lblSubtotalPos";
            this.lblSubtotalPos.Size = new Size(130, 15);
            this.lblSubtotalPos.TabIndex = 2;
            this.lblSubtotalPos.Text = "Vị trí dòng tổng con:";

            // 
            // cboSubtotalPosition
            // 
            this.cboSubtotalPosition.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboSubtotalPosition.Font = new Font("Segoe UI", 9f);
            this.cboSubtotalPosition.FormattingEnabled = true;
            this.cboSubtotalPosition.Location = new Point(323, 36);
            this.cboSubtotalPosition.Name = "cboSubtotalPosition";
            this.cboSubtotalPosition.Size = new Size(340, 23);
            this.cboSubtotalPosition.TabIndex = 3;

            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = Color.FromArgb(241, 245, 249);
            this.pnlBottom.Controls.Add(this.btnClear);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnApply);
            this.pnlBottom.Dock = DockStyle.Bottom;
            this.pnlBottom.Location = new Point(0, 426);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Padding = new Padding(16, 8, 16, 8);
            this.pnlBottom.Size = new Size(684, 52);
            this.pnlBottom.TabIndex = 3;

            // 
            // btnClear
            // 
            this.btnClear.FlatStyle = FlatStyle.Flat;
            this.btnClear.Font = new Font("Segoe UI", 9.25f);
            this.btnClear.ForeColor = Color.FromArgb(220, 38, 38);
            this.btnClear.Location = new Point(16, 9);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(130, 34);
            this.btnClear.TabIndex = 0;
            this.btnClear.Text = "Hủy bỏ nhóm";
            this.btnClear.UseVisualStyleBackColor = true;

            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Segoe UI", 9.25f);
            this.btnCancel.ForeColor = Color.FromArgb(71, 85, 105);
            this.btnCancel.Location = new Point(434, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 34);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Hủy";
            this.btnCancel.UseVisualStyleBackColor = true;

            // 
            // btnApply
            // 
            this.btnApply.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.btnApply.BackColor = Color.FromArgb(0, 120, 215);
            this.btnApply.FlatStyle = FlatStyle.Flat;
            this.btnApply.Font = new Font("Segoe UI", 9.5f, FontStyle.Bold);
            this.btnApply.ForeColor = Color.White;
            this.btnApply.Location = new Point(542, 9);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(126, 34);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Áp dụng gom nhóm";
            this.btnApply.UseVisualStyleBackColor = false;

            // 
            // FlatGridGroupDialog
            // 
            this.AcceptButton = this.btnApply;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(684, 478);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlOptions);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlTop);
            this.Font = new Font("Segoe UI", 9.5f);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FlatGridGroupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Thiết lập gom nhóm dữ liệu nhiều cấp";

            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            this.pnlRight.ResumeLayout(false);
            this.pnlRightButtons.ResumeLayout(false);
            this.pnlCenter.ResumeLayout(false);
            this.pnlLeft.ResumeLayout(false);
            this.pnlLeft.PerformLayout();
            this.pnlOptions.ResumeLayout(false);
            this.pnlOptions.PerformLayout();
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        // Model dữ liệu cột thiết lập
        public class GroupColumnItem
        {
            /// <summary>
            /// The grid column Name; BtnApply_Click passes these names to GroupBy.
            /// </summary>
            public string ColumnName { get; set; }
            public string HeaderText { get; set; }

            /// <summary>
            /// Returns just the name when the header equals it ignoring case, for example header
            /// "ID" with name "Id" gives "Id". Otherwise it returns "Header (Name)", for example
            /// "Amount (colAmt)". Both draw handlers display this text.
            /// </summary>
            public override string ToString()
            {
                if (string.Equals(ColumnName, HeaderText, StringComparison.OrdinalIgnoreCase))
                    return ColumnName;
                return $"{HeaderText} ({ColumnName})";
            }
        }

        #endregion
    }
}
