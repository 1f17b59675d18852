/*
 * Shows each employee's annual leave balance for a chosen year up to a chosen month. The user can
 * edit three cells per row, save those edits, and close the year into the next one. Nap loads rows
 * from TonPhepRepository, appends the CotTinh columns, fills them through TinhDong and binds the
 * grid through GanLuoi. Each cell edit recomputes that row and sets coThayDoi. The fields nam and
 * denThang, not the input boxes, define the period that recomputing, saving and year closing use,
 * so they always describe the table on screen.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;
using NLog;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Tồn phép năm — số dư chuyển, điều chỉnh (sửa lưới), chốt chuyển năm.</summary>
    [MenuForm("S13F_TonPhep", "S13F_TonPhep")]
    public class S13F_TonPhep : SydaraForm, IFormAddTap
    {
        static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Computed columns appended after each load and filled by TinhDong, so every name here
        /// must match an assignment there; ThamNien and SoThangHuong are int, the rest double.
        /// </summary>
        static readonly string[] CotTinh = new[] { "ThamNien", "PhepNam", "SoThangHuong", "DuocHuong", "HetHan", "DungTruoc", "DungThang", "DaDung", "ConLai" };

        /// <summary>
        /// Period of the loaded table; it only changes when Nap succeeds, so editing the input
        /// boxes alone does not affect save or year closing.
        /// </summary>
        int nam, denThang;
        DataTable bang;
        /// <summary>
        /// Set by any grid edit and cleared after a successful load or save; reload, close and year
        /// closing all check it.
        /// </summary>
        bool coThayDoi;

        Panel pnlNen;
        Panel pnlLoc;
        CustomFlowLayoutPanel flpLoc;
        SydaraNumber txtNam;
        SydaraNumber txtDenThang;
        SydaraComboBox cboMaBoPhan;
        NormalButton btnNap;
        NormalButton btnChotNam;
        NormalButton btnExcel;
        Label lblThongKe;
        Label lblChuThich;
        FlatGrid gTonPhep;
        IContainer components = null;

        public S13F_TonPhep()
        {
            InitializeComponent();
            Load += S13F_TonPhep_Load;
            gTonPhep.AfterEdit += GTonPhep_AfterEdit;
            gTonPhep.CellFormatting += GTonPhep_CellFormatting;
            FormClosing += (s, e) =>
            {
                // Only a user-initiated close asks for confirmation; other close reasons discard
                // unsaved edits silently.
                if (coThayDoi && e.CloseReason == CloseReason.UserClosing &&
                    Msg.Question("Có điều chỉnh chưa lưu. Đóng và bỏ thay đổi?") != DialogResult.Yes)
                    e.Cancel = true;
            };
        }

        void S13F_TonPhep_Load(object sender, EventArgs e)
        {
            // Keeps the designer from reaching the database.
            if (DesignMode) return;
            txtNam.NumValue = DateTime.Today.Year;
            txtDenThang.NumValue = DateTime.Today.Month;
            cboMaBoPhan.aaInsertRowNull = true;
            cboMaBoPhan.LookupKey = typeof(LookupBoPhan);
            Nap(hoi: false);
        }

        void Nap(bool hoi)
        {
            // Validation happens before any state changes, so an invalid year or month leaves the
            // current table and period untouched.
            int n = (int)txtNam.NumValue, tu = (int)txtDenThang.NumValue;
            if (n < 2000 || n > 2100 || tu < 1 || tu > 12)
            {
                Msg.Warning("Năm / tháng không hợp lệ.");
                return;
            }
            if (hoi && coThayDoi && Msg.Question("Có điều chỉnh chưa lưu. Nạp lại và bỏ thay đổi?") != DialogResult.Yes) return;
            Cursor = Cursors.WaitCursor;
            // Snapshot of the current period and table, restored in the catch so later recomputes
            // and saves still match what was loaded before.
            int namCu = nam, thangCu = denThang;
            var bangCu = bang;
            try
            {
                nam = n;
                denThang = tu;
                // A null department selection is passed as an empty string.
                bang = TonPhepRepository.LoadTonPhep(nam, cboMaBoPhan.SelectedValue ?? "");
                // Thêm cột tính toán
                foreach (string c in CotTinh)
                    bang.Columns.Add(c, c == "ThamNien" || c == "SoThangHuong" ? typeof(int) : typeof(double));
                // Writing the computed values marks every row Modified; AcceptChanges right after
                // resets that, so only later user edits register as changes.
                foreach (DataRow row in bang.Rows)
                    TinhDong(row);
                bang.AcceptChanges();
                GanLuoi();
                coThayDoi = false;
                Text = "Tồn phép năm " + nam + " (đến tháng " + denThang + ")";
                Invalidate();
                CapNhatThongKe();
            }
            catch (Exception ex)
            {
                log.Error("Load ton phep {0}: {1}", nam, ex.Message);
                nam = namCu;
                denThang = thangCu;
                bang = bangCu;
                Msg.Error("Không nạp được tồn phép: " + ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reference date is the last day of denThang, so denThang = 2 yields the last day of
        /// February, leap years included. In the current year, if that month end is still in the
        /// future, today is used instead; past and future years always use month end.
        /// </summary>
        DateTime NgayThamChieu()
        {
            var cuoiThang = new DateTime(nam, denThang, 1).AddMonths(1).AddDays(-1);
            return cuoiThang > DateTime.Today && nam == DateTime.Today.Year ? DateTime.Today : cuoiThang;
        }

        /// <summary>
        /// Recomputes one row from its current cells and the reference date; called on load and
        /// after every edit, so edited carry-over or adjustment values flow into the balance.
        /// </summary>
        void TinhDong(DataRow row)
        {
            var kq = TonPhepRepository.Tinh(nam, denThang, row, NgayThamChieu());
            row["ThamNien"] = kq.SoNamThamNien;
            row["PhepNam"] = kq.PhepNam;
            row["SoThangHuong"] = kq.SoThangHuong;
            row["DuocHuong"] = kq.DuocHuong;
            row["HetHan"] = kq.HetHan;
            row["DungTruoc"] = kq.DungTruoc;
            row["DungThang"] = kq.DungThang;
            row["DaDung"] = kq.DaDung;
            row["ConLai"] = kq.ConLai;
        }

        void GanLuoi()
        {
            // Redraw is suspended while rebinding and restored in finally even if column setup
            // throws.
            gTonPhep.Redraw = false;
            try
            {
                gTonPhep.DataSource = bang;
                gTonPhep.SetFormatGrid("", 0);
                // Helper columns and the twelve monthly P01–P12 columns remain in the table but
                // are hidden from view.
                var ma = "MaBoPhan,PhepNamCoDinh,CoTonPhep,SoThangHuong".Split(',');
                foreach (var c in ma) gTonPhep.Column(c).Visible(false);
                for (int m = 1; m <= 12; m++) gTonPhep.Column("P" + m.ToString("00")).Visible(false);
                // Each entry holds name, caption, width, format (or null) and an editable flag;
                // list order becomes column order through Move(vt++). Captions include denThang,
                // e.g. denThang = 5 gives "Đã dùng T1-T4", so the grid is rebuilt on every load.
                var cot = new object[][]
                {
                    new object[]{ "MaNV", "Mã NV", 90, null, false },
                    new object[]{ "TenNV", "Họ tên", 170, null, false },
                    new object[]{ "TenBoPhan", "Bộ phận", 120, null, false },
                    new object[]{ "NgayVaoLam", "Ngày vào", 100, "dd/MM/yyyy", false },
                    new object[]{ "NgayNghiViec", "Ngày nghỉ", 100, "dd/MM/yyyy", false },
                    new object[]{ "ThamNien", "Thâm niên\n(năm)", 80, "#,##0", false },
                    new object[]{ "PhepNam", "Phép\n/năm", 70, "#,##0.##", false },
                    new object[]{ "PhepTonDauNam", "Chuyển từ\nnăm trước", 95, "#,##0.##", true },
                    new object[]{ "HetHan", "Hết hạn", 75, "#,##0.##", false },
                    new object[]{ "DuocHuong", "Được hưởng\nđến T" + denThang, 100, "#,##0.##", false },
                    new object[]{ "PhepDieuChinh", "Điều\nchỉnh", 75, "#,##0.##", true },
                    new object[]{ "DungTruoc", denThang > 1 ? "Đã dùng\nT1-T" + (denThang - 1) : "Dùng\ntrước", 85, "#,##0.##", false },
                    new object[]{ "DungThang", "Dùng\nT" + denThang, 70, "#,##0.##", false },
                    new object[]{ "DaDung", "Tổng\nđã dùng", 80, "#,##0.##", false },
                    new object[]{ "ConLai", "Còn lại", 85, "#,##0.##", false },
                    new object[]{ "GhiChu", "Ghi chú", 200, null, true },
                };
                int vt = 0;
                foreach (var o in cot)
                {
                    var c = gTonPhep.Column((string)o[0]).Caption((string)o[1]).Width((int)o[2])
                        .AllowEdit((bool)o[4]).Move(vt++);
                    if (o[3] != null) c.Format((string)o[3]);
                    // The header wrap setting is applied only when the column actually exists in
                    // the grid.
                    if (gTonPhep.Columns.Contains((string)o[0]))
                        gTonPhep.Columns[(string)o[0]].HeaderCell.Style.WrapMode = DataGridViewTriState.True;
                }
                // Minimum 46-pixel header height so the two-line captions fit.
                gTonPhep.ColumnHeadersHeight = Math.Max(gTonPhep.ColumnHeadersHeight, 46);
                gTonPhep.WithSubTotalCols(new[] { "PhepTonDauNam", "HetHan", "DuocHuong", "PhepDieuChinh", "DungTruoc", "DungThang", "DaDung", "ConLai" });
                // The employee code and name columns stay visible while scrolling horizontally.
                gTonPhep.FixedCols = 2;
                gTonPhep.ApplyFixedCols();
                gTonPhep.AllowEditing = true;
            }
            finally
            {
                gTonPhep.Redraw = true;
            }
        }

        Font fontDam;
        /// <summary>
        /// Creates the bold font once on first use and disposes it together with the form.
        /// </summary>
        void GTonPhep_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            string col = gTonPhep.Columns[e.ColumnIndex].Name;
            if (col == "ConLai")
            {
                var row = gTonPhep.GetDataRow(e.RowIndex);
                // A negative remaining balance is drawn in red; all ConLai cells are bold.
                if (row != null && CoreCols.GetDouble("ConLai", row) < 0)
                    e.CellStyle.ForeColor = Color.FromArgb(220, 38, 38);
                if (fontDam == null)
                {
                    fontDam = new Font(gTonPhep.Font, FontStyle.Bold);
                    Disposed += (s, a) => fontDam.Dispose();
                }
                e.CellStyle.Font = fontDam;
            }
            else if (col == "PhepTonDauNam" || col == "PhepDieuChinh" || col == "GhiChu")
                e.CellStyle.BackColor = Color.FromArgb(255, 251, 235); // vàng nhạt — ô cho sửa
        }

        /// <summary>
        /// Recomputes only the edited row, then refreshes the grid and the summary line.
        /// </summary>
        void GTonPhep_AfterEdit(object sender, FlatEditEventArgs e)
        {
            var row = gTonPhep.GetDataRow(e.Row);
            if (row == null) return;
            TinhDong(row);
            coThayDoi = true;
            gTonPhep.Invalidate();
            CapNhatThongKe();
        }

        /// <summary>
        /// Summary shows row count, leave parameters, total ConLai, number of employees with a
        /// negative balance, and an unsaved marker.
        /// </summary>
        void CapNhatThongKe()
        {
            if (bang == null) return;
            var rows = bang.Rows.Cast<DataRow>().ToList();
            lblThongKe.Text = string.Format(
                "{0} nhân viên · Phép năm cơ bản {1} ngày (+1 mỗi {2} năm thâm niên) · Phép cũ dùng đến hết tháng {3} · Tổng còn lại {4} · Âm phép {5} người{6}",
                rows.Count, NhanSuThamSo.ToText(NhanSuThamSo.PhepNam), NhanSuThamSo.ThamNienMoi,
                NhanSuThamSo.ThangHetHanPhepCu,
                NhanSuThamSo.ToText(rows.Sum(r => CoreCols.GetDouble("ConLai", r))),
                rows.Count(r => CoreCols.GetDouble("ConLai", r) < 0),
                coThayDoi ? " · (chưa lưu)" : "");
        }

        void btnNap_Click(object sender, EventArgs e) => Nap(hoi: true);

        public override void OnSaveData()
        {
            if (bang == null) return;
            // Commits any cell still being edited so its value is in the table before saving.
            gTonPhep.FinishEditing(true);
            try
            {
                int n = 0;
                // Save runs inside Db.ExecTran and reports how many employees were written. After
                // success the data is reloaded without asking; on failure coThayDoi stays set.
                Db.ExecTran(db => n = TonPhepRepository.SaveDieuChinh(db, nam, bang, CurrentUser.User));
                coThayDoi = false;
                Msg.SaveOk(n > 0 ? "Đã lưu " + n + " nhân viên." : "Không có thay đổi.");
                Nap(hoi: false);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.SaveError(ex);
            }
        }

        void btnChotNam_Click(object sender, EventArgs e)
        {
            if (bang == null) return;
            // Year closing reads balances from the table, so unsaved adjustments must be saved
            // first.
            if (coThayDoi)
            {
                Msg.Warning("Lưu điều chỉnh trước khi chốt chuyển năm.");
                return;
            }
            // When this returns 0 for December of nam, the confirmation adds a note that month 12
            // attendance is not locked yet.
            int thangKhoa = ChamCongRepository.TrangThaiKy(null, nam, 12);
            if (Msg.Question("Chốt phép năm " + nam + " sang năm " + (nam + 1) + ": phép chuyển = còn lại cuối năm, tối đa "
                    + NhanSuThamSo.ToText(NhanSuThamSo.PhepChuyenToiDa) + " ngày (ghi đè phép chuyển đã có của năm " + (nam + 1) + ")."
                    + (thangKhoa == 0 ? "\r\n\r\nLưu ý: công tháng 12/" + nam + " chưa khóa, số phép đã dùng có thể còn thay đổi." : "")
                    + "\r\n\r\nTiếp tục?") != DialogResult.Yes)
                return;
            try
            {
                // The returned list is shown as employees with a negative balance, capped at 15
                // entries in the message.
                var amPhep = TonPhepRepository.ChotChuyenNam(nam, bang, CurrentUser.User);
                Msg.Info("Đã chốt chuyển phép sang năm " + (nam + 1) + "." +
                    (amPhep.Count > 0 ? "\r\nNhân viên âm phép (chuyển 0, cần xử lý):\r\n" + string.Join("\r\n", amPhep.Take(15)) : ""));
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Error(ex.Message, ex);
            }
        }

        void btnExcel_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(gTonPhep);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the filter bar, summary, grid and footnote. The SetChildIndex calls bring pnlLoc
        /// to the front, with pnlNen left behind everything as the background.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            pnlNen = new Panel();
            pnlLoc = new Panel();
            flpLoc = new CustomFlowLayoutPanel();
            txtNam = new SydaraNumber();
            txtDenThang = new SydaraNumber();
            cboMaBoPhan = new SydaraComboBox();
            btnNap = new NormalButton();
            btnChotNam = new NormalButton();
            btnExcel = new NormalButton();
            lblThongKe = new Label();
            lblChuThich = new Label();
            gTonPhep = new FlatGrid();
            pnlLoc.SuspendLayout();
            flpLoc.SuspendLayout();
            SuspendLayout();
            // pnlNen
            pnlNen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlNen.BackColor = Color.FromArgb(245, 248, 253);
            pnlNen.Location = new Point(0, 48);
            pnlNen.Name = "pnlNen";
            pnlNen.Size = new Size(1300, 652);
            pnlNen.TabIndex = 0;
            // pnlLoc
            pnlLoc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlLoc.BackColor = Color.White;
            pnlLoc.Controls.Add(flpLoc);
            pnlLoc.Location = new Point(0, 48);
            pnlLoc.Name = "pnlLoc";
            pnlLoc.Padding = new Padding(10, 4, 10, 4);
            pnlLoc.Size = new Size(1300, 64);
            pnlLoc.TabIndex = 10;
            // flpLoc
            flpLoc.BackColor = Color.White;
            flpLoc.Controls.Add(txtNam);
            flpLoc.Controls.Add(txtDenThang);
            flpLoc.Controls.Add(cboMaBoPhan);
            flpLoc.Controls.Add(btnNap);
            flpLoc.Controls.Add(btnChotNam);
            flpLoc.Controls.Add(btnExcel);
            flpLoc.Location = new Point(10, 4);
            flpLoc.Name = "flpLoc";
            flpLoc.Size = new Size(1280, 56);
            flpLoc.TabIndex = 0;
            flpLoc.WrapContents = false;
            flpLoc.Dock = DockStyle.Fill;
            // txtNam
            txtNam.aaForeColor = SystemColors.WindowText;
            txtNam.aaTextAlign = HorizontalAlignment.Right;
            txtNam.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNam.BackColor = Color.White;
            txtNam.CustomFormat = "0";
            txtNam.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNam.ForeColor = Color.Black;
            txtNam.FormatType = AdaTxtFormat.Number;
            txtNam.Label = "Năm";
            txtNam.LabelHorizontal = true;
            txtNam.Location = new Point(0, 3);
            txtNam.Margin = new Padding(0, 3, 8, 0);
            txtNam.Name = "txtNam";
            txtNam.Size = new Size(90, 50);
            txtNam.TabIndex = 0;
            // txtDenThang
            txtDenThang.aaForeColor = SystemColors.WindowText;
            txtDenThang.aaTextAlign = HorizontalAlignment.Right;
            txtDenThang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDenThang.BackColor = Color.White;
            txtDenThang.CustomFormat = "0";
            txtDenThang.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDenThang.ForeColor = Color.Black;
            txtDenThang.FormatType = AdaTxtFormat.Number;
            txtDenThang.Label = "Đến tháng";
            txtDenThang.LabelHorizontal = true;
            txtDenThang.Location = new Point(98, 3);
            txtDenThang.Margin = new Padding(0, 3, 8, 0);
            txtDenThang.Name = "txtDenThang";
            txtDenThang.Size = new Size(112, 50);
            txtDenThang.TabIndex = 1;
            // cboMaBoPhan
            cboMaBoPhan.aaCodeWidth = 90;
            cboMaBoPhan.aaLabel = "Bộ phận";
            cboMaBoPhan.aaLabelWidth = 200;
            cboMaBoPhan.aaParaNameFilter = null;
            cboMaBoPhan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaBoPhan.BackColor = Color.White;
            cboMaBoPhan.FetchOnCascade = true;
            cboMaBoPhan.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaBoPhan.Label = "Bộ phận";
            cboMaBoPhan.LabelHorizontal = true;
            cboMaBoPhan.Location = new Point(218, 3);
            cboMaBoPhan.Margin = new Padding(0, 3, 8, 0);
            cboMaBoPhan.Name = "cboMaBoPhan";
            cboMaBoPhan.Size = new Size(230, 49);
            cboMaBoPhan.TabIndex = 2;
            // btnNap
            btnNap.BackColor = Color.White;
            btnNap.BorderRadius = 6;
            btnNap.Cursor = Cursors.Hand;
            btnNap.FlatAppearance.BorderSize = 0;
            btnNap.FlatStyle = FlatStyle.Flat;
            btnNap.Font = new Font("Segoe UI", 9.75f);
            btnNap.IconChar = IconChar.Rotate;
            btnNap.IconFont = IconFont.Auto;
            btnNap.IconSize = 15;
            btnNap.Kind = ButtonKind.Default;
            btnNap.Location = new Point(456, 22);
            btnNap.Margin = new Padding(0, 22, 6, 0);
            btnNap.Name = "btnNap";
            btnNap.Padding = new Padding(8, 0, 10, 0);
            btnNap.Size = new Size(78, 30);
            btnNap.TabIndex = 3;
            btnNap.Text = "Nạp";
            btnNap.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnNap.UseVisualStyleBackColor = false;
            btnNap.Variant = ButtonVariant.Primary;
            btnNap.Click += btnNap_Click;
            // btnChotNam
            btnChotNam.BackColor = Color.White;
            btnChotNam.BorderRadius = 6;
            btnChotNam.Cursor = Cursors.Hand;
            btnChotNam.FlatAppearance.BorderSize = 0;
            btnChotNam.FlatStyle = FlatStyle.Flat;
            btnChotNam.Font = new Font("Segoe UI", 9.75f);
            btnChotNam.IconChar = IconChar.ArrowRotateRight;
            btnChotNam.IconFont = IconFont.Auto;
            btnChotNam.IconSize = 15;
            btnChotNam.Kind = ButtonKind.Default;
            btnChotNam.Location = new Point(540, 22);
            btnChotNam.Margin = new Padding(0, 22, 6, 0);
            btnChotNam.Name = "btnChotNam";
            btnChotNam.Padding = new Padding(8, 0, 10, 0);
            btnChotNam.Size = new Size(172, 30);
            btnChotNam.TabIndex = 4;
            btnChotNam.Text = "Chốt chuyển năm";
            btnChotNam.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnChotNam.UseVisualStyleBackColor = false;
            btnChotNam.Variant = ButtonVariant.Warning;
            btnChotNam.Click += btnChotNam_Click;
            // btnExcel
            btnExcel.BackColor = Color.White;
            btnExcel.BorderRadius = 6;
            btnExcel.Cursor = Cursors.Hand;
            btnExcel.FlatAppearance.BorderSize = 0;
            btnExcel.FlatStyle = FlatStyle.Flat;
            btnExcel.Font = new Font("Segoe UI", 9.75f);
            btnExcel.IconChar = IconChar.FileExcel;
            btnExcel.IconFont = IconFont.Auto;
            btnExcel.IconSize = 15;
            btnExcel.Kind = ButtonKind.Default;
            btnExcel.Location = new Point(718, 22);
            btnExcel.Margin = new Padding(0, 22, 6, 0);
            btnExcel.Name = "btnExcel";
            btnExcel.Padding = new Padding(8, 0, 10, 0);
            btnExcel.Size = new Size(82, 30);
            btnExcel.TabIndex = 5;
            btnExcel.Text = "Excel";
            btnExcel.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnExcel.UseVisualStyleBackColor = false;
            btnExcel.Variant = ButtonVariant.Success;
            btnExcel.Click += btnExcel_Click;
            // lblThongKe
            lblThongKe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblThongKe.AutoEllipsis = true;
            lblThongKe.BackColor = Color.FromArgb(245, 248, 253);
            lblThongKe.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold);
            lblThongKe.ForeColor = Color.FromArgb(30, 41, 59);
            lblThongKe.Location = new Point(10, 116);
            lblThongKe.Name = "lblThongKe";
            lblThongKe.Size = new Size(1280, 22);
            lblThongKe.TabIndex = 20;
            lblThongKe.TextAlign = ContentAlignment.MiddleLeft;
            // lblChuThich
            lblChuThich.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblChuThich.AutoEllipsis = true;
            lblChuThich.BackColor = Color.FromArgb(245, 248, 253);
            lblChuThich.Font = new Font("Segoe UI", 9f);
            lblChuThich.ForeColor = Color.FromArgb(91, 101, 115);
            lblChuThich.Location = new Point(10, 672);
            lblChuThich.Name = "lblChuThich";
            lblChuThich.Size = new Size(1280, 22);
            lblChuThich.TabIndex = 22;
            lblChuThich.Text = "Sửa trực tiếp cột Chuyển từ năm trước / Điều chỉnh / Ghi chú rồi bấm Lưu. Phép hưởng theo tháng (vào làm trước ngày 15), phép năm cũ dùng trước và hết hạn sau tháng cấu hình.";
            lblChuThich.TextAlign = ContentAlignment.MiddleLeft;
            // gTonPhep
            gTonPhep.AllowAddNew = false;
            gTonPhep.AllowDelete = false;
            gTonPhep.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gTonPhep.Location = new Point(10, 142);
            gTonPhep.Name = "gTonPhep";
            gTonPhep.Size = new Size(1280, 526);
            gTonPhep.TabIndex = 21;
            // S13F_TonPhep
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(245, 248, 253);
            ClientSize = new Size(1300, 700);
            Controls.Add(pnlLoc);
            Controls.Add(lblThongKe);
            Controls.Add(gTonPhep);
            Controls.Add(lblChuThich);
            ShowHeaderLine = false;
            Controls.Add(pnlNen);
            Name = "S13F_TonPhep";
            Text = "Tồn phép năm";
            Controls.SetChildIndex(lblChuThich, 0);
            Controls.SetChildIndex(gTonPhep, 0);
            Controls.SetChildIndex(lblThongKe, 0);
            Controls.SetChildIndex(pnlLoc, 0);
            flpLoc.ResumeLayout(false);
            flpLoc.PerformLayout();
            pnlLoc.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
