// S13F_HoSoNhanSu, the employee record screen that the HR lists,
// the HR overviews and ModuleCustom open. Built on NhanSuRepository
// (LoadHoSo / LoadKhoanLuong / KiemTra / SaveHoSo), laid out like its sibling S13F_NguoiPhuThuoc.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Hồ sơ nhân sự của một nhân viên: thông tin cá nhân (S00T_KhachHang), hồ sơ (S13T_HoSoNhanSu)
    /// và các khoản lương nhập tay. Mã trống = thêm mới.
    /// </summary>
    [MenuForm("S13F_HoSoNhanSu", "S13F_HoSoNhanSu")]
    public class S13F_HoSoNhanSu : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Used only by Nap to log load failures; save failures go through LogError.
        /// </summary>
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>Kiểu ô nhập của một cột hồ sơ.</summary>
        enum KieuO { Chu, Ngay, So, Co, Chon }

        /// <summary>
        /// Column, caption, kind and, for combos, the lookup. The order here is the order on screen.
        /// </summary>
        static readonly (string Cot, string Nhan, KieuO Kieu, Type Lookup)[] DsCot =
        {
            ("MaKH", "Mã nhân viên *", KieuO.Chu, null),
            ("TenKH_V", "Họ và tên *", KieuO.Chu, null),
            ("GioiTinh", "Giới tính", KieuO.Chon, typeof(LookupNsGioiTinh)),
            ("SinhNhat", "Ngày sinh", KieuO.Ngay, null),
            ("DienThoai", "Điện thoại", KieuO.Chu, null),
            ("Email", "Email", KieuO.Chu, null),
            ("DiaChi", "Địa chỉ", KieuO.Chu, null),
            ("SoCMND", "Số CCCD", KieuO.Chu, null),
            ("NgayCap", "Ngày cấp", KieuO.Ngay, null),
            ("NoiCap", "Nơi cấp", KieuO.Chu, null),
            ("MaBoPhan", "Bộ phận", KieuO.Chon, typeof(LookupBoPhan)),
            ("ChucVu", "Chức vụ", KieuO.Chu, null),
            ("TrangThai", "Trạng thái", KieuO.Chon, typeof(LookupNsTrangThaiNV)),
            ("NgayVaoLam", "Ngày vào làm *", KieuO.Ngay, null),
            ("NgayChinhThuc", "Ngày chính thức", KieuO.Ngay, null),
            ("NgayNghiViec", "Ngày nghỉ việc", KieuO.Ngay, null),
            ("LoaiHopDong", "Loại hợp đồng", KieuO.Chon, typeof(LookupNsLoaiHopDong)),
            ("SoHopDong", "Số hợp đồng", KieuO.Chu, null),
            ("NgayHetHanHD", "Hết hạn hợp đồng", KieuO.Ngay, null),
            ("LuongCoBan", "Lương cơ bản", KieuO.So, null),
            ("LuongDongBH", "Lương đóng BH", KieuO.So, null),
            ("CoDongBH", "Đóng bảo hiểm", KieuO.Co, null),
            ("SoNguoiPhuThuoc", "Số người phụ thuộc", KieuO.So, null),
            ("MaSoThueCN", "MST cá nhân", KieuO.Chu, null),
            ("SoSoBHXH", "Số sổ BHXH", KieuO.Chu, null),
            ("KhauTruThue10", "Khấu trừ 10%", KieuO.Co, null),
            ("CuTru", "Cá nhân cư trú", KieuO.Co, null),
            ("CamKet08", "Cam kết 08", KieuO.Co, null),
            ("NamCamKet08", "Năm cam kết", KieuO.So, null),
            ("SoTaiKhoan", "Số tài khoản", KieuO.Chu, null),
            ("NganHang", "Ngân hàng", KieuO.Chu, null),
            ("PhepNamCoDinh", "Phép năm cố định", KieuO.So, null),
            ("GhiChu", "Ghi chú", KieuO.Chu, null),
            ("SuDung", "Đang sử dụng", KieuO.Co, null),
        };

        /// <summary>
        /// Contract fields are written back by HopDongRepository.DongBoHoSo after each save, so they
        /// are shown but not typed here.
        /// </summary>
        static readonly string[] CotTheoHopDong = { "LoaiHopDong", "SoHopDong", "NgayHetHanHD" };

        /// <summary>
        /// Maps each column name to its input control. TaoONhap fills it once; GanO and DocO then
        /// cast each control by its DsCot kind, so a control must match its kind.
        /// </summary>
        readonly Dictionary<string, Control> oNhap = new Dictionary<string, Control>();
        /// <summary>
        /// An empty value means adding a new record. OnSaveData replaces it with the saved code so
        /// that the following Nap reloads that record.
        /// </summary>
        string maNV;
        /// <summary>
        /// Set by Nap. It decides whether MaKH can be edited, the window title and the "(chưa lưu)"
        /// note, and it is passed to SaveHoSo.
        /// </summary>
        bool themMoi;
        /// <summary>
        /// Only row 0 is edited and saved; any other rows returned by LoadHoSo are ignored.
        /// </summary>
        DataTable dtInfo;
        /// <summary>
        /// Bound directly to gKhoanLuong, so grid edits, added rows and Delete marks all land in
        /// this table. It is then passed to KiemTra and SaveHoSo.
        /// </summary>
        DataTable dtKhoanLuong;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlLoc;
        private PrineVo.Controls.CustomFlowLayoutPanel flpLoc;
        private FontAwesome.Sharp.NormalButton btnNap;
        private FontAwesome.Sharp.NormalButton btnThemDong;
        private FontAwesome.Sharp.NormalButton btnXoaDong;
        private System.Windows.Forms.Label lblThongKe;
        private System.Windows.Forms.FlowLayoutPanel flpThongTin;
        private FlatGrid gKhoanLuong;

        public S13F_HoSoNhanSu() : this("") { }

        public S13F_HoSoNhanSu(string maNV)
        {
            // Must run first, because TaoONhap adds into flpThongTin and RegisterComboEditor acts
            // on gKhoanLuong.
            InitializeComponent();
            this.maNV = maNV ?? "";
            TaoONhap();
            gKhoanLuong.RegisterComboEditor("MaKhoan", "LookupNsKhoanLuong");
            // Loading waits for Load and is skipped in the designer, so opening the form there
            // never queries the database.
            Load += (s, e) =>
            {
                if (DesignMode) return;
                Nap();
            };
        }

        // =====================================================================
        // Ô nhập
        // =====================================================================

        void TaoONhap()
        {
            // TabIndex follows DsCot order, so Tab moves through the fields in their on-screen
            // order.
            int tab = 0;
            foreach (var d in DsCot)
            {
                Control o;
                switch (d.Kieu)
                {
                    case KieuO.Ngay:
                        var dtp = new DateEditor { Label = d.Nhan, LabelHorizontal = false, Size = new System.Drawing.Size(200, 53) };
                        // Date editors are prepared through NgayTuyChon, which GanO and DocO also
                        // use to clear, sync and test an empty date.
                        NgayTuyChon.Gan(dtp);
                        o = dtp;
                        break;
                    case KieuO.So:
                        o = new SydaraNumber { Label = d.Nhan, LabelHorizontal = false, Size = new System.Drawing.Size(200, 53) };
                        break;
                    case KieuO.Co:
                        o = new CheckBox { Text = d.Nhan, AutoSize = false, Size = new System.Drawing.Size(200, 53), TextAlign = System.Drawing.ContentAlignment.BottomLeft, CheckAlign = System.Drawing.ContentAlignment.BottomLeft };
                        break;
                    case KieuO.Chon:
                        var cbo = new SydaraComboBox { Label = d.Nhan, LabelHorizontal = false, Size = new System.Drawing.Size(260, 53) };
                        cbo.LookupKey = d.Lookup;
                        o = cbo;
                        break;
                    default:
                        // The address and note fields get double width; every other text field is
                        // 200 pixels wide.
                        o = new TextEditor { Label = d.Nhan, LabelHorizontal = false, Size = new System.Drawing.Size(d.Cot == "DiaChi" || d.Cot == "GhiChu" ? 410 : 200, 53) };
                        break;
                }
                o.Name = "o" + d.Cot;
                o.Margin = new Padding(0, 0, 10, 6);
                o.TabIndex = tab++;
                oNhap[d.Cot] = o;
                flpThongTin.Controls.Add(o);
            }
        }

        /// <summary>Đưa giá trị của dòng hồ sơ lên các ô.</summary>
        void GanO(DataRow dr)
        {
            foreach (var d in DsCot)
            {
                var o = oNhap[d.Cot];
                // A column missing from the loaded table shows as empty instead of throwing. DocO
                // then skips it when writing back.
                object v = dr.Table.Columns.Contains(d.Cot) ? dr[d.Cot] : DBNull.Value;
                switch (d.Kieu)
                {
                    case KieuO.Ngay:
                        var dtp = (DateEditor)o;
                        DateTime? ngay = NhanSuRepository.NgayGiaTri(dr, d.Cot);
                        // The date comes from NgayGiaTri rather than from v. A null result clears
                        // the editor through DatTrong instead of showing a date.
                        if (ngay.HasValue) dtp.SetValue(ngay.Value);
                        else NgayTuyChon.DatTrong(dtp);
                        NgayTuyChon.DongBo(dtp, ngay);
                        break;
                    case KieuO.So:
                        ((SydaraNumber)o).NumValue = v == DBNull.Value ? 0 : Fields.ToDouble(v);
                        break;
                    case KieuO.Co:
                        ((CheckBox)o).Checked = v != DBNull.Value && Convert.ToBoolean(v);
                        break;
                    case KieuO.Chon:
                        ((SydaraComboBox)o).SetValue(v == DBNull.Value ? "" : Convert.ToString(v));
                        break;
                    default:
                        ((TextEditor)o).Text = v == DBNull.Value ? "" : Convert.ToString(v);
                        break;
                }
            }
            ((TextEditor)oNhap["MaKH"]).AllowEdit = themMoi;
            foreach (var c in CotTheoHopDong)
            {
                if (oNhap[c] is BaseEditor be) be.AllowEdit = false;
            }
        }

        /// <summary>Đọc các ô về dòng hồ sơ; ô ngày trống và ô chọn trống thành DBNull.</summary>
        void DocO(DataRow dr)
        {
            foreach (var d in DsCot)
            {
                // Only columns that LoadHoSo returned are written, so a control whose column is
                // absent never reaches the row.
                if (!dr.Table.Columns.Contains(d.Cot)) continue;
                var o = oNhap[d.Cot];
                object v;
                switch (d.Kieu)
                {
                    case KieuO.Ngay:
                        var dtp = (DateEditor)o;
                        // An empty date is stored as DBNull; otherwise only the date part of the
                        // picker value is kept.
                        v = NgayTuyChon.LaTrong(dtp) ? (object)DBNull.Value : dtp.Picker.Value.Date;
                        break;
                    case KieuO.So:
                        v = ((SydaraNumber)o).NumValue;
                        break;
                    case KieuO.Co:
                        v = ((CheckBox)o).Checked;
                        break;
                    case KieuO.Chon:
                        var ma = ((SydaraComboBox)o).SelectedValue;
                        v = string.IsNullOrEmpty(ma) ? (object)DBNull.Value : ma;
                        break;
                    default:
                        v = ((TextEditor)o).Text ?? "";
                        break;
                }
                // The table's column types decide the stored form (an int column takes the number
                // rounded by Convert).
                Type t = dr.Table.Columns[d.Cot].DataType;
                // Converts to the column's own type. For example, a NumValue of 2.6 in an Int32
                // column stores 3, and 2.5 stores 2, because Convert rounds halves to even.
                // Columns typed as object keep the value as read.
                if (v != DBNull.Value && t != typeof(object) && t != v.GetType())
                    v = Convert.ChangeType(v, t);
                dr[d.Cot] = v;
            }
        }

        // =====================================================================
        // Nạp / lưu
        // =====================================================================

        void Nap()
        {
            try
            {
                dtInfo = NhanSuRepository.LoadHoSo(maNV);
                // This is true both for an empty code and for a code with no record yet. In the
                // second case the typed code is pre-filled into MaKH.
                themMoi = string.IsNullOrEmpty(maNV) || dtInfo.Rows.Count == 0;
                DataRow dr;
                if (dtInfo.Rows.Count == 0)
                {
                    // Mới: trạng thái đang làm, đang sử dụng, cư trú, vào làm hôm nay.
                    dr = dtInfo.NewRow();
                    if (!string.IsNullOrEmpty(maNV)) dr["MaKH"] = maNV;
                    dr["TrangThai"] = "DL";
                    dr["SuDung"] = true;
                    dr["CuTru"] = true;
                    dr["NgayVaoLam"] = DateTime.Today;
                    // Adding the row to dtInfo is what lets OnSaveData pass its Rows.Count check
                    // and lets DocO write into a row of this table.
                    dtInfo.Rows.Add(dr);
                }
                else dr = dtInfo.Rows[0];
                dtKhoanLuong = NhanSuRepository.LoadKhoanLuong(maNV);
                GanO(dr);
                GanLuoi();
                Text = themMoi ? "Hồ sơ nhân sự - thêm mới" : "Hồ sơ nhân sự - " + CoreCols.GetString("TenKH_V", dr);
                // Runs after LoadKhoanLuong and GanO, because it counts salary rows and reads the
                // dates from the loaded row.
                CapNhatThongKe(dr);
            }
            catch (Exception ex)
            {
                // A load failure is logged and shown, and the form stays open.
                log.Error("Load ho so nhan su {0}: {1}", maNV, ex.Message);
                Msg.Error("Không nạp được hồ sơ nhân sự: " + ex.Message, ex);
            }
        }

        void GanLuoi()
        {
            gKhoanLuong.DataSource = dtKhoanLuong;
            // Formatting is applied after binding, so the column chain below acts on the columns
            // of the newly loaded table.
            gKhoanLuong.SetFormatGrid();
            // These columns are hidden but still read. btnXoaDong checks HopDongID and QuyetDinhID
            // to refuse deleting rows tied to a contract or decision.
            foreach (var c in new[] { "RowID", "MaNV", "Loai", "TheoCong", "ChiuThue", "HopDongID", "QuyetDinhID" })
                gKhoanLuong.Column(c).Visible(false);
            // Each entry holds the column, caption, width, format (or null) and whether it is
            // editable. Move(thuTu++) makes the array order the display order.
            object[][] colDef =
            {
                new object[]{ "MaKhoan",      "Mã khoản",  120, null,         true },
                new object[]{ "TenKhoan",     "Tên khoản", 220, null,         false },
                new object[]{ "TenLoai",      "Loại",       90, null,         false },
                new object[]{ "TheoCongText", "Theo công",  80, null,         false },
                new object[]{ "ChiuThueText", "Chịu thuế",  80, null,         false },
                new object[]{ "SoTien",       "Số tiền",   130, "#,##0",      true },
                new object[]{ "TuNgay",       "Từ ngày",   105, "dd/MM/yyyy", true },
                new object[]{ "DenNgay",      "Đến ngày",  105, "dd/MM/yyyy", true },
                new object[]{ "NguonText",    "Nguồn",     140, null,         false },
                new object[]{ "GhiChu",       "Ghi chú",   200, null,         true },
            };
            int thuTu = 0;
            foreach (object[] d in colDef)
            {
                FlatColumnChain c = gKhoanLuong.Column((string)d[0])
                    .Caption((string)d[1]).Width((int)d[2]).AllowEdit((bool)d[4]).Move(thuTu++);
                if (d[3] != null) c.Format((string)d[3]);
            }
        }

        /// <summary>Thâm niên tính đến hôm nay (hoặc đến ngày nghỉ việc).</summary>
        void CapNhatThongKe(DataRow dr)
        {
            DateTime? vao = NhanSuRepository.NgayGiaTri(dr, "NgayVaoLam");
            DateTime? nghi = NhanSuRepository.NgayGiaTri(dr, "NgayNghiViec");
            // Rows marked Deleted are not counted, so the label reflects deletions that are still
            // waiting for a save.
            int soKhoan = dtKhoanLuong == null ? 0 : dtKhoanLuong.Rows.Cast<DataRow>().Count(r => r.RowState != DataRowState.Deleted);
            // Seniority runs from the start date to the leaving date when one is set, otherwise to
            // today.
            lblThongKe.Text = (vao.HasValue ? "Thâm niên: " + NhanSuRepository.ThamNienText(NhanSuRepository.SoThangLamViec(vao.Value, nghi ?? DateTime.Today)) : "Chưa có ngày vào làm")
                + " · " + soKhoan + " khoản lương" + (themMoi ? " · (chưa lưu)" : "");
        }

        public override void OnSaveData()
        {
            // Nothing is saved until Nap has produced a row.
            if (dtInfo == null || dtInfo.Rows.Count == 0) return;
            // Commits any cell still being edited into dtKhoanLuong before validation reads it.
            gKhoanLuong.FinishEditing(true);
            DataRow dr = dtInfo.Rows[0];
            // The screen values are copied into the row before KiemTra, so validation and the save
            // both see what was typed.
            DocO(dr);
            string loi = NhanSuRepository.KiemTra(dr, dtKhoanLuong);
            // The missing-name message is put ahead of any messages from KiemTra.
            if (string.IsNullOrEmpty(CoreCols.GetString("TenKH_V", dr).Trim()))
                loi = "Chưa nhập họ tên nhân viên." + (string.IsNullOrEmpty(loi) ? "" : Environment.NewLine + loi);
            if (!string.IsNullOrEmpty(loi))
            {
                Msg.Warning(loi);
                return;
            }
            try
            {
                // The record row and the salary rows are saved through a single Db.ExecTran call.
                Db.ExecTran(db => NhanSuRepository.SaveHoSo(db, dr, themMoi, dtKhoanLuong, CurrentUser.User));
                // Read back from the row and trimmed, so a newly added record is reloaded by Nap
                // under its own code.
                maNV = CoreCols.GetString("MaKH", dr).Trim();
                Msg.SaveOk("Đã lưu hồ sơ " + maNV + ".");
                // Reloading resets themMoi, the title, the summary and the grid from the stored
                // data.
                Nap();
            }
            catch (InvalidOperationException ex)
            {
                // An InvalidOperationException is shown as a plain warning and not logged, unlike
                // other save errors.
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.SaveError(ex);
            }
        }

        void btnNap_Click(object sender, EventArgs e)
        {
            Nap();
        }

        void btnThemDong_Click(object sender, EventArgs e)
        {
            // Adding a row does nothing before the first successful load.
            if (dtKhoanLuong == null) return;
            gKhoanLuong.FinishEditing(true);
            var dr = dtKhoanLuong.NewRow();
            // For a record that has not been saved yet, maNV may still be empty here.
            if (dtKhoanLuong.Columns.Contains("MaNV")) dr["MaNV"] = maNV;
            // A new salary row starts on the first day of the current month.
            if (dtKhoanLuong.Columns.Contains("TuNgay")) dr["TuNgay"] = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            dtKhoanLuong.Rows.Add(dr);
        }

        void btnXoaDong_Click(object sender, EventArgs e)
        {
            // Does nothing when no grid row is selected.
            if (gKhoanLuong.CurrentCell == null || gKhoanLuong.CurrentCell.RowIndex < 0) return;
            DataRow dr = gKhoanLuong.GetDataRow(gKhoanLuong.CurrentCell.RowIndex);
            if (dr == null) return;
            // Rows that came from a contract or a decision are kept by SaveKhoanLuong anyway.
            if (dr["HopDongID"] != DBNull.Value || dr["QuyetDinhID"] != DBNull.Value)
            {
                Msg.Warning("Khoản lương theo hợp đồng / quyết định: sửa trên hợp đồng hoặc quyết định.");
                return;
            }
            if (Msg.Question("Xóa khoản " + CoreCols.GetString("MaKhoan", dr) + "? (Lưu để ghi)") != DialogResult.Yes) return;
            // Delete only marks a loaded row for removal at save time. A row added since the last
            // load disappears at once, as DataRow.Delete does for Added rows.
            dr.Delete();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are disposed with
            // the form.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed designer layout: a button bar at the top, then the summary label, the record
        /// fields and the salary grid. The grid alone is anchored to the bottom so it takes any
        /// extra height.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlLoc = new System.Windows.Forms.Panel();
            this.flpLoc = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.btnNap = new FontAwesome.Sharp.NormalButton();
            this.btnThemDong = new FontAwesome.Sharp.NormalButton();
            this.btnXoaDong = new FontAwesome.Sharp.NormalButton();
            this.lblThongKe = new System.Windows.Forms.Label();
            this.flpThongTin = new System.Windows.Forms.FlowLayoutPanel();
            this.gKhoanLuong = new FlatGrid();
            this.pnlLoc.SuspendLayout();
            this.flpLoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLoc
            // 
            this.pnlLoc.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.pnlLoc.BackColor = System.Drawing.Color.White;
            this.pnlLoc.Controls.Add(this.flpLoc);
            this.pnlLoc.Location = new System.Drawing.Point(0, 48);
            this.pnlLoc.Name = "pnlLoc";
            this.pnlLoc.Padding = new System.Windows.Forms.Padding(10, 4, 10, 0);
            this.pnlLoc.Size = new System.Drawing.Size(1200, 40);
            this.pnlLoc.TabIndex = 10;
            // 
            // flpLoc
            // 
            this.flpLoc.BackColor = System.Drawing.Color.White;
            this.flpLoc.Controls.Add(this.btnNap);
            this.flpLoc.Controls.Add(this.btnThemDong);
            this.flpLoc.Controls.Add(this.btnXoaDong);
            this.flpLoc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpLoc.Name = "flpLoc";
            this.flpLoc.TabIndex = 0;
            this.flpLoc.WrapContents = false;
            // 
            // btnNap
            // 
            this.btnNap.BorderRadius = 6;
            this.btnNap.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNap.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnNap.IconSize = 15;
            this.btnNap.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnNap.Name = "btnNap";
            this.btnNap.Size = new System.Drawing.Size(78, 30);
            this.btnNap.TabIndex = 1;
            this.btnNap.Text = "Nạp";
            this.btnNap.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnNap.Click += new System.EventHandler(this.btnNap_Click);
            // 
            // btnThemDong
            // 
            this.btnThemDong.BorderRadius = 6;
            this.btnThemDong.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnThemDong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThemDong.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnThemDong.IconSize = 15;
            this.btnThemDong.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnThemDong.Name = "btnThemDong";
            this.btnThemDong.Size = new System.Drawing.Size(140, 30);
            this.btnThemDong.TabIndex = 2;
            this.btnThemDong.Text = "Thêm khoản";
            this.btnThemDong.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnThemDong.Click += new System.EventHandler(this.btnThemDong_Click);
            // 
            // btnXoaDong
            // 
            this.btnXoaDong.BorderRadius = 6;
            this.btnXoaDong.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnXoaDong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXoaDong.IconChar = FontAwesome.Sharp.IconChar.Minus;
            this.btnXoaDong.IconSize = 15;
            this.btnXoaDong.Margin = new System.Windows.Forms.Padding(0, 2, 6, 0);
            this.btnXoaDong.Name = "btnXoaDong";
            this.btnXoaDong.Size = new System.Drawing.Size(120, 30);
            this.btnXoaDong.TabIndex = 3;
            this.btnXoaDong.Text = "Xóa khoản";
            this.btnXoaDong.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnXoaDong.Click += new System.EventHandler(this.btnXoaDong_Click);
            // 
            // lblThongKe
            // 
            this.lblThongKe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.lblThongKe.AutoEllipsis = true;
            this.lblThongKe.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblThongKe.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblThongKe.Location = new System.Drawing.Point(10, 92);
            this.lblThongKe.Name = "lblThongKe";
            this.lblThongKe.Size = new System.Drawing.Size(1180, 22);
            this.lblThongKe.TabIndex = 20;
            this.lblThongKe.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // flpThongTin
            // 
            this.flpThongTin.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
                | System.Windows.Forms.AnchorStyles.Right;
            this.flpThongTin.AutoScroll = true;
            this.flpThongTin.BackColor = System.Drawing.Color.White;
            this.flpThongTin.Location = new System.Drawing.Point(10, 118);
            this.flpThongTin.Name = "flpThongTin";
            this.flpThongTin.Padding = new System.Windows.Forms.Padding(8);
            this.flpThongTin.Size = new System.Drawing.Size(1180, 300);
            this.flpThongTin.TabIndex = 21;
            // 
            // gKhoanLuong
            // 
            this.gKhoanLuong.AllowAddNew = false;
            this.gKhoanLuong.AllowDelete = false;
            this.gKhoanLuong.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gKhoanLuong.Location = new System.Drawing.Point(10, 424);
            this.gKhoanLuong.Name = "gKhoanLuong";
            this.gKhoanLuong.Size = new System.Drawing.Size(1180, 166);
            this.gKhoanLuong.TabIndex = 22;
            // 
            // S13F_HoSoNhanSu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.ClientSize = new System.Drawing.Size(1200, 600);
            this.Controls.Add(this.pnlLoc);
            this.Controls.Add(this.lblThongKe);
            this.Controls.Add(this.flpThongTin);
            this.Controls.Add(this.gKhoanLuong);
            this.ShowHeaderLine = false;
            this.Name = "S13F_HoSoNhanSu";
            this.Text = "Hồ sơ nhân sự";
            this.flpLoc.ResumeLayout(false);
            this.pnlLoc.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
