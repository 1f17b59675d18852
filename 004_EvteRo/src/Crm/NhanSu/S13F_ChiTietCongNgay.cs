/*
 * Edits the attendance entries of one day for one employee, where each row pairs a type code with
 * a fraction of the day, optional hours, a half-day marker and a note. The constructor copies the
 * given DongCong rows into a local DataTable, and Load binds that table to the grid. Each edit,
 * add or delete recomputes the total label from a fresh DocLuoi snapshot. Rows tied to a leave
 * request (DonNghiID set) are blocked from editing and deletion. Confirming validates and
 * normalises the rows through ChamCongService, then exposes them in KetQua with DialogResult.OK.
 */
using TalriRo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Forms;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Chi tiết công một ngày: một ngày gồm nhiều loại công, mỗi loại chiếm một phần của ngày
    /// (tổng phần không quá 1). Dòng do đơn nghỉ sinh ra chỉ xem, đổi loại qua đơn.
    /// </summary>
    public class S13F_ChiTietCongNgay : MetroForm
    {
        /// <summary>
        /// Only builds the controls; the working constructor chains here, so controls exist before
        /// it writes the title and table.
        /// </summary>
        public S13F_ChiTietCongNgay()
        {
            InitializeComponent();
        }

        public S13F_ChiTietCongNgay(DateTime ngay, string tenNhanVien, IEnumerable<DongCong> dong,
            IDictionary<string, KyHieuCong> danhMuc, double gioCongNgay, bool chiXem) : this()
        {
            this.danhMuc = danhMuc;
            // A non-positive value falls back to 8 hours, so hour/day conversions never divide by
            // zero; with 8, 4 hours becomes 0.5 day.
            this.gioCongNgay = gioCongNgay > 0 ? gioCongNgay : 8;
            this.chiXem = chiXem;
            lblTieuDe.Text = "Ngày " + ngay.ToString("dd/MM/yyyy") + " (" + TenThu(ngay.DayOfWeek) + ") · " + tenNhanVien;

            // Column order must match the positional values passed to dt.Rows.Add below and in
            // btnThem_Click.
            dt.Columns.Add("KyHieu", typeof(string));
            dt.Columns.Add("SoNgay", typeof(double));
            dt.Columns.Add("SoGio", typeof(double));
            dt.Columns.Add("Buoi", typeof(string));
            dt.Columns.Add("GhiChu", typeof(string));
            dt.Columns.Add("Nguon", typeof(string));
            dt.Columns.Add("DonNghiID", typeof(long));
            // A null sequence yields an empty table; rows without DonNghiID keep DBNull there,
            // which is what LaDongDon tests.
            foreach (DongCong d in dong ?? Enumerable.Empty<DongCong>())
                dt.Rows.Add(d.KyHieu, d.SoNgay, d.SoGio.HasValue ? (object)d.SoGio.Value : DBNull.Value,
                    d.Buoi ?? "", d.GhiChu ?? "", d.DonNghiID.HasValue ? "Đơn nghỉ" : "",
                    d.DonNghiID.HasValue ? (object)d.DonNghiID.Value : DBNull.Value);

            Load += S13F_ChiTietCongNgay_Load;
            g.BeforeEdit += G_BeforeEdit;
            g.AfterEdit += G_AfterEdit;
        }

        /// <summary>
        /// Stays null unless Đồng ý passes validation.
        /// </summary>
        public List<DongCong> KetQua { get; private set; }

        private static string TenThu(DayOfWeek thu)
        {
            // Monday (1) gives "Thứ 2" and Saturday (6) gives "Thứ 7"; Sunday has its own name.
            return thu == DayOfWeek.Sunday ? "Chủ nhật" : "Thứ " + ((int)thu + 1);
        }

        private void S13F_ChiTietCongNgay_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            g.RegisterComboEditor("KyHieu", "LookupNsKyHieuCong");
            g.DataSource = dt;
            g.SetFormatGrid();
            g.Column("KyHieu").Caption("Ký hiệu").Width(90);
            g.Column("SoNgay").Caption("Phần ngày").Width(104).Format("0.####");
            g.Column("SoGio").Caption("Số giờ").Width(80).Format("0.##");
            g.Column("Buoi").Caption("Buổi").Width(70);
            g.Column("GhiChu").Caption("Ghi chú").Width(200);
            g.Column("Nguon").Caption("Nguồn").Width(90).AllowEdit(false);
            g.Column("DonNghiID").Visible(false);
            // Read-only mode disables grid editing and the three action buttons; G_BeforeEdit also
            // cancels edits as a second guard.
            g.AllowEditing = !chiXem;
            btnThem.Enabled = !chiXem;
            btnXoa.Enabled = !chiXem;
            btnDongY.Enabled = !chiXem;
            if (chiXem) Text = "Chi tiết công trong ngày (chỉ xem)";
            CapNhatTong();
        }

        private static bool LaDongDon(DataRow r)
        {
            // Deleted rows are excluded first because reading a field of a deleted DataRow throws.
            return r != null && r.RowState != DataRowState.Deleted && !(r["DonNghiID"] is DBNull);
        }

        private void G_BeforeEdit(object sender, FlatEditEventArgs e)
        {
            if (chiXem || LaDongDon(g.GetDataRow(e.Row))) e.Cancel = true;
        }

        private void G_AfterEdit(object sender, FlatEditEventArgs e)
        {
            DataRow r = g.GetDataRow(e.Row);
            // dangTinh prevents re-entry while this handler writes values back into the same row.
            if (r == null || dangTinh) return;
            dangTinh = true;
            try
            {
                switch (e.ColName)
                {
                    case "KyHieu":
                        r["KyHieu"] = CoreCols.GetString("KyHieu", r).Trim().ToUpperInvariant();
                        break;
                    case "SoGio":
                        // Empty or zero hours leave SoNgay untouched; 6 hours with an 8-hour day
                        // gives 0.75.
                        if (r["SoGio"] != DBNull.Value && CoreCols.GetDouble("SoGio", r) > 0)
                            r["SoNgay"] = Math.Round(CoreCols.GetDouble("SoGio", r) / gioCongNgay, 4);
                        break;
                    case "SoNgay":
                        // Hours are rewritten only when already filled, so a pure fraction row
                        // stays without hours; 0.25 × 8 gives 2.
                        if (r["SoGio"] != DBNull.Value)
                            r["SoGio"] = Math.Round(CoreCols.GetDouble("SoNgay", r) * gioCongNgay, 2);
                        break;
                    case "Buoi":
                        string b = CoreCols.GetString("Buoi", r).Trim().ToUpperInvariant();
                        // Any input starting with S becomes "S", with C becomes "C", anything else
                        // is cleared.
                        r["Buoi"] = b.StartsWith("S") ? "S" : (b.StartsWith("C") ? "C" : "");
                        break;
                }
            }
            finally { dangTinh = false; }
            // Runs after the finally block, so the total is computed with dangTinh already reset.
            CapNhatTong();
        }

        private List<DongCong> DocLuoi()
        {
            // Skips deleted rows and blank rows with neither a code nor a positive fraction; blank
            // Buoi and GhiChu become null.
            return dt.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .Where(r => !string.IsNullOrWhiteSpace(CoreCols.GetString("KyHieu", r))
                            || CoreCols.GetDouble("SoNgay", r) > 0)
                .Select(r => new DongCong
                {
                    KyHieu = CoreCols.GetString("KyHieu", r).Trim().ToUpperInvariant(),
                    SoNgay = CoreCols.GetDouble("SoNgay", r),
                    SoGio = r["SoGio"] is DBNull ? (double?)null : CoreCols.GetDouble("SoGio", r),
                    Buoi = string.IsNullOrWhiteSpace(CoreCols.GetString("Buoi", r)) ? null : CoreCols.GetString("Buoi", r).Trim(),
                    GhiChu = string.IsNullOrWhiteSpace(CoreCols.GetString("GhiChu", r)) ? null : CoreCols.GetString("GhiChu", r).Trim(),
                    DonNghiID = r["DonNghiID"] is DBNull ? (long?)null : Fields.ToLong(r["DonNghiID"], 0),
                })
                .ToList();
        }

        private void CapNhatTong()
        {
            double tong = ChamCongService.TongNgay(DocLuoi());
            // Uses a 0.0001 tolerance around 1: a total of 0.75 shows 0.25 still free, 1.2 shows
            // the overflow note, and 0 adds nothing.
            lblTong.Text = "Tổng: " + ChamCongService.So(tong) + " ngày (" + ChamCongService.So(tong * gioCongNgay) + " giờ)"
                + (tong > 1.0001 ? " · vượt 1 ngày" : (tong < 0.9999 && tong > 0 ? " · còn trống " + ChamCongService.So(1 - tong) : ""));
        }

        #region Buttons ---------------------------------------------------------

        private void btnThem_Click(object sender, EventArgs e)
        {
            // The new row is prefilled with the unfilled part of the day: after 0.75 it gets 0.25,
            // and a full day leaves SoNgay empty.
            double conLai = Math.Max(0, 1 - ChamCongService.TongNgay(DocLuoi()));
            dt.Rows.Add("", conLai > 0.0001 ? (object)Math.Round(conLai, 4) : DBNull.Value, DBNull.Value, "", "", "", DBNull.Value);
            CapNhatTong();
            // Moves the cursor to the code cell of the last grid row, where the new row is
            // expected to appear.
            if (g.RowCount > 0 && g.Columns.Contains("KyHieu"))
                g.CurrentCell = g.Rows[g.RowCount - 1].Cells["KyHieu"];
        }

        private void btnXoa_Click(object sender, EventArgs e)
        {
            if (g.CurrentCell == null) return;
            DataRow r = g.GetDataRow(g.CurrentCell.RowIndex);
            if (r == null) return;
            // Leave-request rows are refused with a warning instead of being deleted.
            if (LaDongDon(r)) { Msg.Warning("Dòng theo đơn nghỉ: hủy duyệt đơn để gỡ khỏi bảng công."); return; }
            // Marks the row Deleted rather than removing it; DocLuoi and LaDongDon both skip such
            // rows.
            r.Delete();
            CapNhatTong();
        }

        private void btnDongY_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits any pending cell edit so the snapshot below includes it.
                g.FinishEditing(true);
                List<DongCong> ds = DocLuoi();
                // A non-empty message means the day is invalid; the dialog stays open for
                // correction.
                string loi = ChamCongService.KiemTraNgay(ds, danhMuc);
                if (!string.IsNullOrEmpty(loi)) { Msg.Warning(loi); return; }
                ChamCongService.ChuanHoa(ds);
                KetQua = ds;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex) { log.Error("Chi tiet cong ngay: {0}", ex); Msg.Error(ex.Message, ex); }
        }
         
        #endregion

        #region Designer --------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnDong is both CancelButton and DialogResult.Cancel, so leaving through it or Esc
        /// returns no KetQua. Enter goes to btnDongY's validating handler. AllowAddNew and
        /// AllowDelete are off, so rows change only through the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblTieuDe = new SydaraLabel();
            lblHuongDan = new Label();
            g = new PrineVo.FlatGrid();
            lblTong = new SydaraLabel();
            flpButtons = new CustomFlowLayoutPanel();
            btnDong = new SecondaryButton();
            btnDongY = new NormalButton();
            btnXoa = new NormalButton();
            btnThem = new NormalButton();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            flpButtons.SuspendLayout();
            SuspendLayout();
            // 
            // lblTieuDe
            // 
            lblTieuDe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTieuDe.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblTieuDe.IconChar = IconChar.CalendarDay;
            lblTieuDe.Location = new Point(20, 62);
            lblTieuDe.Name = "lblTieuDe";
            lblTieuDe.Size = new Size(720, 26);
            lblTieuDe.TabIndex = 0;
            lblTieuDe.Text = "Ngày";
            // 
            // lblHuongDan
            // 
            lblHuongDan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblHuongDan.Font = new Font("Segoe UI", 9F);
            lblHuongDan.ForeColor = Color.FromArgb(91, 101, 115);
            lblHuongDan.Location = new Point(20, 90);
            lblHuongDan.Name = "lblHuongDan";
            lblHuongDan.Size = new Size(720, 40);
            lblHuongDan.TabIndex = 1;
            lblHuongDan.Text = "Một ngày có thể gồm nhiều loại công, tổng phần ngày không quá 1. Nhập số giờ thì phần ngày tự quy đổi theo giờ công chuẩn. Buổi: S sáng, C chiều. Dòng theo đơn nghỉ chỉ đổi được qua đơn.";
            // 
            // g
            // 
            g.AllowAddNew = false;
            g.AllowDelete = false;
            g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            g.ExtendLastCol = true;
            g.Location = new Point(20, 134);
            g.Margin = new Padding(3, 2, 3, 2);
            g.Name = "g";
            g.Size = new Size(720, 216);
            g.TabIndex = 2;
            // 
            // lblTong
            // 
            lblTong.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblTong.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold);
            lblTong.IconChar = IconChar.Calculator;
            lblTong.Location = new Point(20, 356);
            lblTong.Name = "lblTong";
            lblTong.Size = new Size(720, 24);
            lblTong.TabIndex = 3;
            lblTong.Text = "Tổng";
            // 
            // flpButtons
            // 
            flpButtons.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flpButtons.Controls.Add(btnDong);
            flpButtons.Controls.Add(btnDongY);
            flpButtons.Controls.Add(btnXoa);
            flpButtons.Controls.Add(btnThem);
            flpButtons.FlowDirection = FlowDirection.RightToLeft;
            flpButtons.Location = new Point(20, 386);
            flpButtons.Name = "flpButtons";
            flpButtons.Size = new Size(720, 42);
            flpButtons.TabIndex = 4;
            // 
            // btnDong
            // 
            btnDong.BackColor = Color.White;
            btnDong.BorderRadius = 4;
            btnDong.DialogResult = DialogResult.Cancel;
            btnDong.FlatAppearance.BorderColor = Color.DarkGray;
            btnDong.FlatStyle = FlatStyle.Flat;
            btnDong.Font = new Font("Segoe UI", 9.75F);
            btnDong.ForeColor = Color.DimGray;
            btnDong.IconChar = IconChar.Xmark;
            btnDong.IconColor = Color.DimGray;
            btnDong.IconFont = IconFont.Auto;
            btnDong.IconSize = 18;
            btnDong.ImageAlign = ContentAlignment.MiddleLeft;
            btnDong.Kind = ButtonKind.Neutral;
            btnDong.Location = new Point(625, 3);
            btnDong.Name = "btnDong";
            btnDong.Size = new Size(92, 34);
            btnDong.TabIndex = 3;
            btnDong.Text = "Đóng";
            btnDong.TextAlign = ContentAlignment.MiddleRight;
            btnDong.UseVisualStyleBackColor = false;
            // 
            // btnDongY
            // 
            btnDongY.BackColor = Color.FromArgb(47, 168, 210);
            btnDongY.BorderRadius = 4;
            btnDongY.BorderSize = 0;
            btnDongY.FlatAppearance.BorderSize = 0;
            btnDongY.FlatStyle = FlatStyle.Flat;
            btnDongY.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnDongY.ForeColor = Color.White;
            btnDongY.IconChar = IconChar.Check;
            btnDongY.IconColor = Color.White;
            btnDongY.IconFont = IconFont.Auto;
            btnDongY.IconSize = 18;
            btnDongY.ImageAlign = ContentAlignment.MiddleLeft;
            btnDongY.Kind = ButtonKind.Primary;
            btnDongY.Location = new Point(503, 3);
            btnDongY.Name = "btnDongY";
            btnDongY.Size = new Size(116, 34);
            btnDongY.TabIndex = 2;
            btnDongY.Text = "Đồng ý";
            btnDongY.TextAlign = ContentAlignment.MiddleRight;
            btnDongY.UseVisualStyleBackColor = false;
            btnDongY.Click += btnDongY_Click;
            // 
            // btnXoa
            // 
            btnXoa.BackColor = Color.White;
            btnXoa.BorderRadius = 4;
            btnXoa.BorderSize = 1;
            btnXoa.FlatAppearance.BorderColor = Color.DarkGray;
            btnXoa.FlatStyle = FlatStyle.Flat;
            btnXoa.Font = new Font("Segoe UI", 9.75F);
            btnXoa.ForeColor = Color.DimGray;
            btnXoa.IconChar = IconChar.TrashCan;
            btnXoa.IconColor = Color.DimGray;
            btnXoa.IconFont = IconFont.Auto;
            btnXoa.IconSize = 18;
            btnXoa.ImageAlign = ContentAlignment.MiddleLeft;
            btnXoa.Location = new Point(385, 3);
            btnXoa.Name = "btnXoa";
            btnXoa.Size = new Size(112, 34);
            btnXoa.TabIndex = 1;
            btnXoa.Text = "Xóa dòng";
            btnXoa.TextAlign = ContentAlignment.MiddleRight;
            btnXoa.UseVisualStyleBackColor = false;
            btnXoa.Click += btnXoa_Click;
            // 
            // btnThem
            // 
            btnThem.BackColor = Color.White;
            btnThem.BorderRadius = 4;
            btnThem.BorderSize = 1;
            btnThem.FlatAppearance.BorderColor = Color.DarkGray;
            btnThem.FlatStyle = FlatStyle.Flat;
            btnThem.Font = new Font("Segoe UI", 9.75F);
            btnThem.ForeColor = Color.DimGray;
            btnThem.IconChar = IconChar.Plus;
            btnThem.IconColor = Color.DimGray;
            btnThem.IconFont = IconFont.Auto;
            btnThem.IconSize = 18;
            btnThem.ImageAlign = ContentAlignment.MiddleLeft;
            btnThem.Location = new Point(259, 3);
            btnThem.Name = "btnThem";
            btnThem.Size = new Size(120, 34);
            btnThem.TabIndex = 0;
            btnThem.Text = "Thêm dòng";
            btnThem.TextAlign = ContentAlignment.MiddleRight;
            btnThem.UseVisualStyleBackColor = false;
            btnThem.Click += btnThem_Click;
            // 
            // S13F_ChiTietCongNgay
            // 
            AcceptButton = btnDongY;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnDong;
            ClientSize = new Size(760, 448);
            Controls.Add(flpButtons);
            Controls.Add(lblTong);
            Controls.Add(g);
            Controls.Add(lblHuongDan);
            Controls.Add(lblTieuDe);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "S13F_ChiTietCongNgay";
            Padding = new Padding(20, 60, 20, 20);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Chi tiết công trong ngày";
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            flpButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// True only while G_AfterEdit is writing derived values.
        /// </summary>
        private bool dangTinh;
        private readonly bool chiXem;
        private readonly IDictionary<string, KyHieuCong> danhMuc;
        /// <summary>
        /// Hours in one full day; used in both conversion directions and in the total label.
        /// </summary>
        private readonly double gioCongNgay;
        /// <summary>
        /// Holds the grid rows; DocLuoi reads it on every change and on confirm.
        /// </summary>
        private readonly DataTable dt = new DataTable();
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private System.ComponentModel.IContainer components = null;
        private SydaraLabel lblTieuDe;
        private Label lblHuongDan;
        private FlatGrid g;
        private SydaraLabel lblTong;
        private CustomFlowLayoutPanel flpButtons;
        private SecondaryButton btnDong;
        private NormalButton btnDongY;
        private NormalButton btnXoa;
        private NormalButton btnThem; 
        #endregion
    }
}
