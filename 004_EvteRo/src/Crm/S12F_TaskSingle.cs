// S12F_TaskSingle: the task-edit panel of the task board S12F_Task (the board uses its
// kbbTasks, Context, TenKH, AddNew, CellClicked, CopyClicked). It edits one CRM_PhanBoCongViec row
// and saves it the way S12_TaskCongViec does (TaskCongViecRepository, points recalculated by
// CRM_TinhAllDiemCV), then puts the card on the board.
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Panels;
using static PrineVo.Views;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Crm
{
    /// <summary>
    /// Keeps one task row in dtInfo and shows it through ShowRow and ShowPanel. AddNew loads an
    /// empty row, CellClicked loads the stored row, and CopyClicked loads a copy of another row
    /// without its key. btnLuu_Click writes the controls back into that same row, saves it and
    /// recalculates points in one Db.ExecTran call, then adds or moves the card on kbbTasks;
    /// btnXoa_Click deletes the row and removes its card. isNew and editingCell are set by
    /// whichever open method ran last, and they decide whether a save adds a new card or moves the
    /// existing one. The panel starts hidden and is hidden again after a save, a delete or a close.
    /// </summary>
    public class S12F_TaskSingle : UserControl
    {
        /// <summary>The board the saved or deleted cards are shown on.</summary>
        public KanbanBoardPanel kbbTasks { get; set; }
        /// <summary>The voucher the tasks belong to (ID1, ID2, VcType, NgayLap).</summary>
        public IBoardCellContext Context { get; set; }
        /// <summary>
        /// Text that ShowPanel appends to the panel title after " - "; when it is null or empty the
        /// title is left as is.
        /// </summary>
        public string TenKH { get; set; }

        /// <summary>
        /// Always holds a single row, the task being edited; save and delete read Rows[0] and do
        /// nothing while the table is null or empty.
        /// </summary>
        private DataTable dtInfo;
        /// <summary>
        /// Card that opened the edit, or null for a new or copied task; save moves this card
        /// instead of adding one, and delete removes only this card.
        /// </summary>
        private KanbanBoardCell editingCell;
        /// <summary>
        /// Chooses the creator and voucher fields in GetDataForSave, hides the delete button in
        /// ShowRow, and makes save fetch the new RowID.
        /// </summary>
        private bool isNew;

        private Label lblTitle;
        private SydaraComboBox cboLoaiCV;
        private SydaraComboBox cboMaNVPhuTrach;
        private DateEditor dtpNgayThucHien;
        private SydaraComboBox cboCaLV;
        private SydaraComboBox cboTrangThai;
        private TextEditor txtGhiChu;
        private NormalButton btnLuu;
        private NormalButton btnXoa;
        private NormalButton btnDong;

        public S12F_TaskSingle()
        {
            InitializeComponent();
            Visible = false;
            // Lookup lists are attached through WithFetchTable delegates, so they are fetched when
            // needed; this happens only outside design mode.
            if (!DesignMode)
            {
                cboLoaiCV.WithFetchTable(() => SysList.GetListLoaiCongViec());
                cboLoaiCV.HideCode = true;
                cboTrangThai.WithFetchTable(() => SysList.GetListTrangThaiCV());
                cboTrangThai.HideCode = true;
                cboCaLV.WithFetchTable(() => SysList.GetListCaLV());
                cboMaNVPhuTrach.LookupKey = typeof(LookupNhanVien);
            }
        }

        /// <summary>Opens an empty task with the given status and staff member.</summary>
        public void AddNew(string trangThai, string maNV)
        {
            // A zero-row query returns an empty table with the table's columns, so the new row has
            // every column of CRM_PhanBoCongViec.
            dtInfo = Db.QueryReturnTable("select top 0 * from CRM_PhanBoCongViec");
            dtInfo.Rows.Add(dtInfo.NewRow());
            editingCell = null;
            // isNew must be set before ShowRow, which uses it to hide the delete button.
            isNew = true;
            // ShowRow clears the controls from the blank row; the defaults below run after it so
            // they are not overwritten.
            ShowRow(dtInfo.Rows[0]);
            cboTrangThai.SelectedValue = trangThai ?? "";
            cboMaNVPhuTrach.SelectedValue = maNV ?? "";
            cboCaLV.SelectedValue = "S";
            // Falls back to now when there is no Context or its NgayLap is unset (MinValue).
            dtpNgayThucHien.Value = Context == null || Context.NgayLap == DateTime.MinValue ? DateTime.Now : Context.NgayLap;
            ShowPanel("Thêm công việc");
        }

        /// <summary>Opens the task of the clicked card for editing.</summary>
        public void CellClicked(KanbanBoardCell kbCell)
        {
            BoardCellItem item = kbCell?.CellItem;
            // A card without a positive RowID has no stored row to load, so the click is ignored.
            if (item == null || item.RowID <= 0) return;
            DataTable dt = TaskCongViecRepository.LayThongTin(item.RowID.ToString());
            // An empty result means the row no longer exists; the panel keeps whatever it showed
            // before.
            if (dt == null || dt.Rows.Count == 0)
            {
                Msg.Warning("Công việc không còn tồn tại.");
                return;
            }
            dtInfo = dt;
            editingCell = kbCell;
            isNew = false;
            ShowRow(dtInfo.Rows[0]);
            ShowPanel("Sửa công việc");
        }

        /// <summary>Opens a new task filled from the task rowId (the copy button of a card).</summary>
        public void CopyClicked(long rowId, KanbanBoardCell e)
        {
            // A non-positive id or a missing source row returns silently, with no message shown.
            if (rowId <= 0) return;
            DataTable src = TaskCongViecRepository.LayThongTin(rowId.ToString());
            if (src == null || src.Rows.Count == 0) return;
            dtInfo = Db.QueryReturnTable("select top 0 * from CRM_PhanBoCongViec");
            DataRow dr = dtInfo.NewRow();
            foreach (DataColumn col in dtInfo.Columns)
            {
                // Skipping key and computed columns leaves RowID empty, so the copy is saved as a
                // new row and save then looks up its RowID.
                if (col.AutoIncrement || col.ReadOnly || "RowID".Equals(col.ColumnName, StringComparison.OrdinalIgnoreCase)) continue;
                // Only columns found in both tables are copied; the copy's ID1 and ID2 come from
                // the source until GetDataForSave overwrites them from Context.
                if (src.Columns.Contains(col.ColumnName)) dr[col.ColumnName] = src.Rows[0][col.ColumnName];
            }
            dtInfo.Rows.Add(dr);
            editingCell = null;
            isNew = true;
            ShowRow(dr);
            ShowPanel("Sao chép công việc");
        }

        /// <summary>
        /// Fills the controls from a row; an unset NgayThucHien (MinValue) shows today instead.
        /// </summary>
        private void ShowRow(DataRow dr)
        {
            cboLoaiCV.SelectedValue = CoreCols.GetString("LoaiCV", dr);
            cboMaNVPhuTrach.SelectedValue = CoreCols.GetString("MaNVPhuTrach", dr);
            cboCaLV.SelectedValue = CoreCols.GetString("CaLV", dr);
            cboTrangThai.SelectedValue = CoreCols.GetString("TrangThai", dr);
            DateTime ngay = CoreCols.GetDateTime("NgayThucHien", dr);
            dtpNgayThucHien.Value = ngay == DateTime.MinValue ? DateTime.Now : ngay;
            txtGhiChu.Text = CoreCols.GetString("GhiChu", dr);
            btnXoa.Visible = !isNew;
        }

        /// <summary>
        /// Shows the panel in front of its sibling controls.
        /// </summary>
        private void ShowPanel(string title)
        {
            lblTitle.Text = title + (string.IsNullOrEmpty(TenKH) ? "" : " - " + TenKH);
            Visible = true;
            BringToFront();
        }

        /// <summary>
        /// Creator fields and the voucher keys ID1, ID2 and LoaiCT (empty when Context is null) are
        /// written only for new rows, so an edit never moves a task to another voucher.
        /// </summary>
        private void GetDataForSave(DataRow dr)
        {
            if (isNew)
            {
                Fields.SetValue(dr, "NgayTao", DateTime.Now);
                Fields.SetValue(dr, "NguoiTao", CurrentUser.User);
                Fields.SetValue(dr, "ID1", Context?.ID1 ?? "");
                Fields.SetValue(dr, "ID2", Context?.ID2 ?? "");
                Fields.SetValue(dr, "LoaiCT", Context?.VcType ?? "");
            }
            else
            {
                Fields.SetValue(dr, "NgayCapNhat", DateTime.Now);
                Fields.SetValue(dr, "UserCapNhat", CurrentUser.User);
            }
            Fields.SetValue(dr, "LoaiCV", cboLoaiCV.SelectedValue);
            // Display names are stored next to the codes; the card title and the delete prompt
            // read TenCongViec and TenNVPhuTrach from the row.
            Fields.SetValue(dr, "TenCongViec", cboLoaiCV.SelectedName);
            Fields.SetValue(dr, "MaNVPhuTrach", cboMaNVPhuTrach.SelectedValue);
            Fields.SetValue(dr, "TenNVPhuTrach", cboMaNVPhuTrach.SelectedName);
            Fields.SetValue(dr, "NgayThucHien", dtpNgayThucHien.Value);
            Fields.SetValue(dr, "CaLV", cboCaLV.SelectedValue);
            // Shift "SC" counts as 2 visits, as in S12_TaskCongViec.
            Fields.SetValue(dr, "LuotTuTinh", cboCaLV.SelectedValue == "SC" ? 2 : 1);
            Fields.SetValue(dr, "TrangThai", cboTrangThai.SelectedValue);
            Fields.SetValue(dr, "GhiChu", txtGhiChu.Text);
        }

        private void btnLuu_Click(object sender, EventArgs e)
        {
            if (dtInfo == null || dtInfo.Rows.Count == 0) return;
            string msg = "";
            // Messages are collected so all missing fields show in one warning; with neither
            // chosen the user sees two lines.
            if (cboLoaiCV.IsEmpty) msg += "Chưa chọn loại công việc.\r\n";
            if (cboMaNVPhuTrach.IsEmpty) msg += "Chưa chọn nhân viên phụ trách.\r\n";
            if (msg != "")
            {
                Msg.Warning(msg);
                return;
            }
            DataRow dr = dtInfo.Rows[0];
            GetDataForSave(dr);
            // Read after GetDataForSave, so a new row already has the ID1 value taken from
            // Context.
            string id1 = CoreCols.GetString("ID1", dr);
            try
            {
                // Any exception from these steps lands in the catch below, which leaves the panel
                // open and skips AcceptChanges and the card update.
                Db.ExecTran(db =>
                {
                    TaskCongViecRepository.Luu(db, dtInfo);
                    if (isNew)
                    {
                        // The new RowID is looked up by ID1, ID2, staff and task type after the
                        // save; the card and any later edit or delete need it.
                        string rowID = TaskCongViecRepository.LayRowIDMoi(db, id1, CoreCols.GetString("ID2", dr),
                            CoreCols.GetString("MaNVPhuTrach", dr), CoreCols.GetString("LoaiCV", dr));
                        if (!StringUtils.IsNullOrEmpty(rowID)) Fields.SetValue(dr, "RowID", rowID);
                    }
                    // Points are recalculated for the whole voucher, with an empty LoaiCV and Type
                    // 0, and only when ID1 is set.
                    if (!StringUtils.IsNullOrEmpty(id1))
                    {
                        db.ExecProc_NonQuery("CRM_TinhAllDiemCV",
                            "@ID1", SqlDbType.NVarChar, id1,
                            "@LoaiCV", SqlDbType.NVarChar, "",
                            "@Type", SqlDbType.SmallInt, 0);
                    }
                });
            }
            catch (Exception ex)
            {
                Msg.Error("Lưu công việc không thành công.", ex);
                return;
            }
            dtInfo.AcceptChanges();

            // The card is rebuilt from the saved row; an existing card keeps its own click
            // handler, while a new card gets CellClicked.
            BoardCellItem item = new BoardCellItem()
            {
                RowID = CoreCols.GetLong("RowID", dr),
                Status = CoreCols.GetString("TrangThai", dr),
                Title = CoreCols.GetString("TenCongViec", dr),
                MaNV = CoreCols.GetString("MaNVPhuTrach", dr),
                NgayLap = CoreCols.GetDateTime("NgayThucHien", dr),
                GhiChu = CoreCols.GetString("GhiChu", dr),
                Context = Context,
                OnClick = editingCell?.CellItem?.OnClick ?? CellClicked,
            };
            if (kbbTasks != null)
            {
                // The cell that is returned becomes editingCell, so a second save of the
                // still-loaded row moves this card instead of adding another.
                editingCell = editingCell == null ? kbbTasks.AddCell(item) : kbbTasks.MoveCell(editingCell, item);
            }
            // From here on the row counts as stored, so a later save takes the update path and the
            // delete button applies.
            isNew = false;
            Visible = false;
        }

        private void btnXoa_Click(object sender, EventArgs e)
        {
            // Delete needs a stored row, so new rows return at once, and so do rows without a
            // RowID.
            if (isNew || dtInfo == null || dtInfo.Rows.Count == 0) return;
            DataRow dr = dtInfo.Rows[0];
            string rowId = CoreCols.GetString("RowID", dr);
            if (StringUtils.IsNullOrEmpty(rowId)) return;
            if (Msg.Question("Bạn có chắc muốn xóa: " + CoreCols.GetString("TenCongViec", dr) +
                             ", của " + CoreCols.GetString("TenNVPhuTrach", dr) + "?", "") != DialogResult.Yes) return;
            try
            {
                // On failure the card stays on the board and the panel stays open.
                TaskCongViecRepository.Xoa(rowId, CoreCols.GetString("ID1", dr));
            }
            catch (Exception ex)
            {
                Msg.Error("Xóa công việc không thành công.", ex);
                return;
            }
            // The card is removed only if this panel opened one; the row is deleted either way.
            if (kbbTasks != null && editingCell != null)
            {
                kbbTasks.RemoveCell(editingCell, editingCell.CellItem);
            }
            editingCell = null;
            Visible = false;
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.cboLoaiCV = new SydaraComboBox();
            this.cboMaNVPhuTrach = new SydaraComboBox();
            this.dtpNgayThucHien = new DateEditor();
            this.cboCaLV = new SydaraComboBox();
            this.cboTrangThai = new SydaraComboBox();
            this.txtGhiChu = new TextEditor();
            this.btnLuu = new NormalButton();
            this.btnXoa = new NormalButton();
            this.btnDong = new NormalButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("Segoe UI", 12F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.FromArgb(10, 111, 168);
            this.lblTitle.Location = new Point(12, 10);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(600, 28);
            // 
            // cboLoaiCV
            // 
            this.cboLoaiCV.Label = "Công việc (*)";
            this.cboLoaiCV.LabelHorizontal = true;
            this.cboLoaiCV.Location = new Point(12, 48);
            this.cboLoaiCV.Name = "cboLoaiCV";
            this.cboLoaiCV.Size = new Size(296, 56);
            this.cboLoaiCV.TabIndex = 1;
            // 
            // cboMaNVPhuTrach
            // 
            this.cboMaNVPhuTrach.Label = "NV phụ trách (*)";
            this.cboMaNVPhuTrach.LabelHorizontal = true;
            this.cboMaNVPhuTrach.Location = new Point(318, 48);
            this.cboMaNVPhuTrach.Name = "cboMaNVPhuTrach";
            this.cboMaNVPhuTrach.Size = new Size(296, 56);
            this.cboMaNVPhuTrach.TabIndex = 2;
            // 
            // dtpNgayThucHien
            // 
            this.dtpNgayThucHien.Label = "Ngày thực hiện";
            this.dtpNgayThucHien.LabelHorizontal = true;
            this.dtpNgayThucHien.Location = new Point(12, 110);
            this.dtpNgayThucHien.Name = "dtpNgayThucHien";
            this.dtpNgayThucHien.Size = new Size(296, 59);
            this.dtpNgayThucHien.TabIndex = 3;
            // 
            // cboCaLV
            // 
            this.cboCaLV.Label = "Ca làm việc";
            this.cboCaLV.LabelHorizontal = true;
            this.cboCaLV.Location = new Point(318, 110);
            this.cboCaLV.Name = "cboCaLV";
            this.cboCaLV.Size = new Size(296, 56);
            this.cboCaLV.TabIndex = 4;
            // 
            // cboTrangThai
            // 
            this.cboTrangThai.Label = "Trạng thái";
            this.cboTrangThai.LabelHorizontal = true;
            this.cboTrangThai.Location = new Point(12, 174);
            this.cboTrangThai.Name = "cboTrangThai";
            this.cboTrangThai.Size = new Size(296, 56);
            this.cboTrangThai.TabIndex = 5;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.Label = "Mô tả";
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new Point(12, 238);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new Size(602, 96);
            this.txtGhiChu.TabIndex = 6;
            // 
            // btnLuu
            // 
            this.btnLuu.IconChar = IconChar.FloppyDisk;
            this.btnLuu.Location = new Point(300, 348);
            this.btnLuu.Name = "btnLuu";
            this.btnLuu.Size = new Size(100, 34);
            this.btnLuu.TabIndex = 7;
            this.btnLuu.Text = "Lưu";
            this.btnLuu.Click += new EventHandler(this.btnLuu_Click);
            // 
            // btnXoa
            // 
            this.btnXoa.IconChar = IconChar.TrashCan;
            this.btnXoa.Location = new Point(406, 348);
            this.btnXoa.Name = "btnXoa";
            this.btnXoa.Size = new Size(100, 34);
            this.btnXoa.TabIndex = 8;
            this.btnXoa.Text = "Xóa";
            this.btnXoa.Click += new EventHandler(this.btnXoa_Click);
            // 
            // btnDong
            // 
            this.btnDong.IconChar = IconChar.Xmark;
            this.btnDong.Location = new Point(512, 348);
            this.btnDong.Name = "btnDong";
            this.btnDong.Size = new Size(100, 34);
            this.btnDong.TabIndex = 9;
            this.btnDong.Text = "Đóng";
            this.btnDong.Click += new EventHandler(this.btnDong_Click);
            // 
            // S12F_TaskSingle
            // 
            this.BackColor = Color.White;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.cboLoaiCV);
            this.Controls.Add(this.cboMaNVPhuTrach);
            this.Controls.Add(this.dtpNgayThucHien);
            this.Controls.Add(this.cboCaLV);
            this.Controls.Add(this.cboTrangThai);
            this.Controls.Add(this.txtGhiChu);
            this.Controls.Add(this.btnLuu);
            this.Controls.Add(this.btnXoa);
            this.Controls.Add(this.btnDong);
            this.Name = "S12F_TaskSingle";
            this.Size = new Size(630, 396);
            this.ResumeLayout(false);
        }
    }
}
