/*
 * Edits one payout batch of employee income: a header (number, pay date, type, period,
 * description) and a grid of employee rows whose tax figures come from ChiTraRepository. Nap loads
 * the header and the DataTable bang, adds the PhanTram column, binds the grid, then calls DoiLoai
 * to set visibility and editability by batch type and status. Rows come from a closed payroll
 * period (LayLuong), from active employees (btnThemNV_Click) or from manual entry, and DienHoSo
 * fills each row's tax profile; LayLuong and grid edits then recalculate through XemTruoc, which
 * reads rows with DocDong and writes the results back. Save, record-as-paid, unrecord and delete
 * each run inside a Db.ExecTran transaction. The shared flags dangNap and coThayDoi mute change
 * handlers during loading and drive the unsaved-changes prompt and the status line.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;

namespace EvteRo.Crm.NhanSu
{
	// Đợt chi trả thu nhập: header đợt + nhân viên nhận, thuế khấu trừ tính theo ngày chi.
	// B1: header + nhân viên + lập đợt từ bảng lương.
	// B2: tính thuế theo ngày chi.
	// B3: ghi nhận đã chi / bỏ ghi nhận → tờ khai 05/KK-TNCN lấy số liệu từ đây.
	[MenuForm("S13F_ChiTra", "S13F_ChiTra")]
	public class S13F_ChiTra : SydaraForm, IFormAddTap
	{
		private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Batch key; 0 means not yet saved. Luu replaces it with the id returned by the
		/// repository, and Nap resets it to 0 when no batch loads for it.
		/// </summary>
		private long id;
		/// <summary>
		/// Batch status; the value 1 makes DaChi true, which locks the form and changes what the
		/// record button does.
		/// </summary>
		private int trangThai;
		/// <summary>
		/// Grid data source; the employee rows. Rows removed in the form are only marked Deleted,
		/// so every reader skips that RowState.
		/// </summary>
		private DataTable bang;
		/// <summary>
		/// Unsaved-changes flag. The closing prompt and the stats line read it, and
		/// btnGhiNhan_Click reads it to decide whether to save first.
		/// </summary>
		private bool coThayDoi;
		/// <summary>
		/// True while Nap runs, so that setting controls does not trigger DoiLoai or mark the batch
		/// as changed.
		/// </summary>
		private bool dangNap;
		/// <summary>
		/// Bold font for the tax and net-pay cells. It is created on first use in
		/// GChi_CellFormatting and disposed in the Disposed handler.
		/// </summary>
		private Font fontDam;

		/// <summary>
		/// Period passed by ChiLuong; when set, a new batch gets its period and pay date from it
		/// and loads payroll rows straight away.
		/// </summary>
		private readonly int? namMacDinh, thangMacDinh;

		public S13F_ChiTra() : this(0) { }

		public S13F_ChiTra(long id) : this(id, null, null) { }

		// Mở đợt mới chi lương kỳ nam/thang: ngày chi theo tham số ngày chi lương của tháng
		// sau và lấy luôn nhân viên từ bảng lương.
		public static S13F_ChiTra ChiLuong(int nam, int thang)
		{
			return new S13F_ChiTra(0, nam, thang);
		}

		private S13F_ChiTra(long id, int? nam, int? thang)
		{
			InitializeComponent();
			this.id = id;
			namMacDinh = nam;
			thangMacDinh = thang;

			cboLoai.LookupKey = typeof(LookupNsLoaiChiTra);

			// Load is subscribed here rather than called directly, so Nap runs once the controls
			// exist and never in the designer.
			Load += new EventHandler(S13F_ChiTra_Load);

			// Changing the type by hand re-applies the layout and marks the batch changed. During
			// Nap the guard skips this, and Nap calls DoiLoai(false) itself.
			cboLoai.ValueChanged += delegate(object s, ValueChangeEventArgs e)
			{
				if (!dangNap) DoiLoai(true);
			};
			dtpNgayChi.ValueChanged += delegate(object s, EventArgs e) { DanhDauThayDoi(); };
			txtDienGiai.aaTextChanged += delegate(object s, EventArgs e) { DanhDauThayDoi(); };

			gChi.BeforeEdit += new EventHandler<FlatEditEventArgs>(GChi_BeforeEdit);
			gChi.AfterEdit += new EventHandler<FlatEditEventArgs>(GChi_AfterEdit);
			gChi.CellFormatting += new DataGridViewCellFormattingEventHandler(GChi_CellFormatting);

			// Hỏi trước khi đóng form còn thay đổi chưa lưu.
			FormClosing += delegate(object s, FormClosingEventArgs e)
			{
				if (coThayDoi && e.CloseReason == CloseReason.UserClosing
					&& Msg.Question("Đợt chi chưa lưu. Đóng và bỏ thay đổi?", "") != DialogResult.Yes)
					e.Cancel = true;
			};
			// fontDam is created outside the components container, so it is released here.
			Disposed += delegate(object s, EventArgs e) { fontDam?.Dispose(); };
		}

		// ===== thuộc tính =====
		// Loại trống thì coi là lương ('L').
		private string Loai
		{
			get { return string.IsNullOrEmpty(cboLoai.SelectedValue) ? "L" : cboLoai.SelectedValue; }
		}
		private bool LaLuong { get { return Loai == "L"; } }
		private bool DaChi { get { return trangThai == 1; } }

		private void S13F_ChiTra_Load(object sender, EventArgs e)
		{
			// The designer instantiates the form, and Nap would call the database.
			if (DesignMode) return;
			Nap();
		}

		// ===== form =====

		private void Nap()
		{
			dangNap = true;
			Cursor = Cursors.WaitCursor;
			try
			{
				// A missing record is handled like a new batch, so an id that no longer exists
				// opens an empty draft.
				var info = id > 0 ? ChiTraRepository.LoadInfo(null, id) : null;

				if (info == null)
				{
					id = 0;
					trangThai = 0;
					// Example: ChiLuong with month 3 gives refer = day 1 of month 3. Without a
					// period, refer is today moved back one month.
					var refer = thangMacDinh.HasValue && namMacDinh.HasValue
						? new DateTime(namMacDinh.Value, thangMacDinh.Value, 1) : DateTime.Today.AddMonths(-1);
					txtSoChiTra.Text = "";
					cboLoai.SetValue("L");
					txtThang.NumValue = refer.Month;
					txtNam.NumValue = refer.Year;
					// First day of the month after the period. With NgayChiLuong = 10, a period in
					// month 3 gets its pay date on day 10 of month 4. A batch opened without a
					// period uses today instead.
					DateTime thang1 = new DateTime(refer.Year, refer.Month, 1).AddMonths(1);
					dtpNgayChi.Value = thangMacDinh.HasValue
						? thang1.AddDays(NhanSuThamSo.NgayChiLuong - 1) : DateTime.Today;
					txtDienGiai.Text = "";
					bang = ChiTraRepository.BangNhanVienRong();
				}
				else
				{
					trangThai = info.TrangThai;
					txtSoChiTra.Text = info.SoChiTra;
					cboLoai.SetValue(info.Loai);
					txtThang.NumValue = info.Thang ?? DateTime.Today.Month;
					txtNam.NumValue = info.Nam ?? DateTime.Today.Year;
					dtpNgayChi.Value = info.NgayChi;
					txtDienGiai.Text = info.DienGiai ?? "";
					bang = ChiTraRepository.LoadNhanVien(id);
				}
				// Both branches go through this so that the grid always has the PhanTram column.
				ThemCotPhanTram(bang);

				GanLuoi();
				coThayDoi = false;
				// The batch type and status are set by now, so the layout can be applied. doiTay
				// false keeps the freshly loaded batch marked unchanged.
				DoiLoai(false);
				// Only a new batch opened through ChiLuong fills itself from payroll, without
				// asking.
				if (id == 0 && thangMacDinh.HasValue) LayLuong(false);
			}
			catch (Exception ex)
			{
				log.Error("Load dot chi tra {0}: {1}", id, ex.Message);
				Msg.Error("Không nạp được đợt chi: " + ex.Message, ex);
			}
			finally
			{
				dangNap = false;
				Cursor = Cursors.Default;
			}
		}

		// Cột phần trăm hiển thị cho TyLeChi.
		private static void ThemCotPhanTram(DataTable dt)
		{
			// PhanTram is a display copy of TyLeChi times 100, rounded to two decimals. For
			// example, TyLeChi 0.375 shows as 37.5. DocDong converts it back.
			if (!dt.Columns.Contains("PhanTram")) dt.Columns.Add("PhanTram", typeof(double));
			foreach (DataRow r in dt.Rows)
				r["PhanTram"] = Math.Round(CoreCols.GetDouble("TyLeChi", r) * 100.0, 2);
			// Accepting changes keeps the computed column from making loaded rows look modified.
			dt.AcceptChanges();
		}

		private void GanLuoi()
		{
			// Redraw stays off while columns are rebuilt, and the finally block turns it back on
			// even when the setup throws.
			gChi.Redraw = false;
			try
			{
				gChi.DataSource = bang;
				gChi.SetFormatGrid("", 0);
				gChi.RegisterComboEditor("MaNV", "LookupNsNhanVienLuoi", null, null, null);
				gChi.RegisterComboEditor("DienKhauTru", "LookupNsDienKhauTruLuoi", null, null, null);
				gChi.Column("TyLeChi").Visible(false);
				// Each entry holds the column name, caption, width and an optional number format.
				// Array order sets the display order through Move(move++).
				var cot = new object[][]
				{
					new object[]{"MaNV", "Mã NV", 90, null},
					new object[]{"TenNV", "Họ tên", 170, null},
					new object[]{"TenBoPhan", "Bộ phận", 110, null},
					new object[]{"MaSoThueCN", "MST cá nhân", 110, null},
					new object[]{"CuTru", "Cư trú", 62, null},
					new object[]{"DienKhauTru", "Diện", 62, null},
					new object[]{"SoNguoiPhuThuoc", "NPT", 50, "#,##0"},
					new object[]{"PhanTram", "Tỷ lệ %", 76, "#,##0.##"},
					new object[]{"TongThuNhap", "Tổng TN", 120, "#,##0"},
					new object[]{"ThuNhapMien", "TN miễn", 110, "#,##0"},
					new object[]{"ThuNhapChiuThue", "TNCT", 120, "#,##0"},
					new object[]{"BaoHiem", "BH NLĐ", 105, "#,##0"},
					new object[]{"KhauTruKhac", "KT khác", 105, "#,##0"},
					new object[]{"GiamTru", "Giảm trừ", 110, "#,##0"},
					new object[]{"ThuNhapTinhThue", "TNTT", 120, "#,##0"},
					new object[]{"ThueKhauTru", "Thuế", 110, "#,##0"},
					new object[]{"SoTienChi", "Thực chi", 125, "#,##0"},
					new object[]{"GhiChu", "Ghi chú", 180, null},
				};
				int move = 0;
				foreach (var c in cot)
				{
					string colName = (string)c[0];
					var ch = gChi.Column(colName).Caption((string)c[1]).Width((int)c[2]).Move(move++);
					if (c[3] != null) ch.Format((string)c[3]);
					// Tiêu đề cột xuống dòng.
					if (gChi.Columns.Contains(colName))
						gChi.Columns[colName].HeaderCell.Style.WrapMode = DataGridViewTriState.True;
				}
				// Wrapped two-line captions need the taller header, and Math.Max keeps any taller
				// height already set.
				gChi.ColumnHeadersHeight = Math.Max(gChi.ColumnHeadersHeight, 58);
				gChi.WithSubTotalCols(CotTong);
				// The first two columns (code and name) stay fixed while the grid scrolls
				// horizontally.
				gChi.FixedCols = 2;
				gChi.ApplyFixedCols();
			}
			finally { gChi.Redraw = true; }
		}

		/// <summary>
		/// Money columns that get subtotals in the grid. DienHoSo, LayLuong and btnThemNV_Click
		/// also set these columns to 0 on new rows.
		/// </summary>
		private static readonly string[] CotTong = new string[]
			{ "TongThuNhap", "ThuNhapMien", "ThuNhapChiuThue", "BaoHiem", "KhauTruKhac",
			  "GiamTru", "ThuNhapTinhThue", "ThueKhauTru", "SoTienChi" };

		private void DoiLoai(bool doiTay)
		{
			// luong selects the salary layout (period fields, payroll button, percent column). sua
			// is false once the batch is paid, which makes everything read-only.
			bool luong = LaLuong, sua = !DaChi;

			txtThang.Visible = luong;
			txtNam.Visible = luong;
			btnLayLuong.Visible = luong;
			btnThemNV.Visible = !luong;
			// Đợt đã chi: khóa các ô nhập và nút.
			foreach (var c in new Control[] { dtpNgayChi, cboLoai, txtThang, txtNam, txtDienGiai,
					btnLayLuong, btnThemNV, btnBoDong, btnTinhThue })
					c.Enabled = sua;
			// A saved batch that already has rows cannot change type. In a new batch the type
			// stays free until LayLuong or btnThemNV_Click disables it.
			cboLoai.Enabled = sua && !(id != 0 && bang != null && bang.Rows.Count > 0);
			btnXoaDot.Enabled = id > 0 && sua;
			// Record and unrecord work only on a saved batch, and stay enabled after payment so
			// the payment can be undone.
			btnGhiNhan.Enabled = id > 0;
			btnGhiNhan.Text = DaChi ? "Bỏ ghi nhận" : "Ghi nhận đã chi";
			btnF4Enabled = sua;

			gChi.AllowEditing = sua;
			// A salary batch gets its rows only from payroll; other types allow new rows typed
			// into the grid.
			gChi.AllowAddNew = sua && !luong;
			gChi.Column("PhanTram").Visible(luong).AllowEdit(sua && luong);
			gChi.Column("BaoHiem").Visible(luong);
			gChi.Column("KhauTruKhac").Visible(luong);
			gChi.Column("TongThuNhap").AllowEdit(false);
			// Taxable and exempt income can be typed only in a non-salary batch. In a salary batch
			// the XemTruoc results fill them.
			gChi.Column("ThuNhapChiuThue").AllowEdit(sua && !luong);
			gChi.Column("ThuNhapMien").AllowEdit(sua && !luong);
			gChi.Column("CuTru").AllowEdit(sua);
			gChi.Column("DienKhauTru").AllowEdit(sua);
			gChi.Column("GhiChu").AllowEdit(sua);
			gChi.Column("MaNV").AllowEdit(sua && !luong);
			gChi.Column("TenNV").AllowEdit(false);
			gChi.Column("TenBoPhan").AllowEdit(false);
			gChi.Column("MaSoThueCN").AllowEdit(false);
			gChi.Column("SoNguoiPhuThuoc").AllowEdit(false);
			gChi.Column("GiamTru").AllowEdit(false);
			gChi.Column("ThuNhapTinhThue").AllowEdit(false);
			gChi.Column("ThueKhauTru").AllowEdit(false);
			gChi.Column("SoTienChi").AllowEdit(false);

			lblTrangThai.Text = DaChi ? "Đã chi" : "Nháp";
			lblTrangThai.BackColor = DaChi ? Color.FromArgb(220, 252, 231) : Color.FromArgb(254, 243, 199);
			lblTrangThai.ForeColor = DaChi ? Color.FromArgb(22, 101, 52) : Color.FromArgb(146, 64, 14);

			Text = id > 0 ? "Đợt chi " + txtSoChiTra.Text : "Đợt chi trả mới";
			if (doiTay) DanhDauThayDoi();
			CapNhatThongKe();
		}

		private void DanhDauThayDoi()
		{
			// Control events fired while loading must not mark the freshly loaded batch as
			// changed.
			if (dangNap) return;
			coThayDoi = true;
			CapNhatThongKe();
		}

		private void CapNhatThongKe()
		{
			if (bang == null) return;
			// Rows marked Deleted are excluded here; reading their columns would throw.
			var sc = bang.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
			var ngay = dtpNgayChi.Value.Date;
			lblThongKe.Text = string.Format(
				"{0} nhân viên · Tổng thu nhập {1} · TN chịu thuế {2} · Thuế khấu trừ {3} · " +
				"Thực chi {4} · Kê khai tháng {5:MM/yyyy}, quý {6}/{7}{8}",
				sc.Count, Tien(sc.Sum(r => CoreCols.GetDouble("TongThuNhap", r))),
				Tien(sc.Sum(r => CoreCols.GetDouble("ThuNhapChiuThue", r))),
				Tien(sc.Sum(r => CoreCols.GetDouble("ThueKhauTru", r))),
				Tien(sc.Sum(r => CoreCols.GetDouble("SoTienChi", r))),
				ngay, (ngay.Month - 1) / 3 + 1, ngay.Year, coThayDoi ? " · (chưa lưu)" : "");
		}

		/// <summary>
		/// Whole-number amount with thousands grouping. For example, 12345678.4 shows as
		/// 12,345,678.
		/// </summary>
		private static string Tien(double v) { return v.ToString("#,##0"); }

		// Thuế (đỏ) và thực chi (xanh) in đậm; ô nhập tay được tô nền.
		private void GChi_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			// Header cells arrive with negative indexes.
			if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
			string colName = gChi.Columns[e.ColumnIndex].Name;
			if (colName == "SoTienChi" || colName == "ThueKhauTru")
			{
				if (fontDam == null)
					fontDam = new Font(gChi.Font, FontStyle.Bold);
				e.CellStyle.Font = fontDam;
				e.CellStyle.ForeColor = colName == "SoTienChi"
					? Color.FromArgb(21, 128, 61) : Color.FromArgb(185, 28, 28);
			}
			else if (!DaChi && !gChi.Columns[e.ColumnIndex].ReadOnly
				&& (colName == "PhanTram" || colName == "ThuNhapChiuThue" || colName == "ThuNhapMien"
					|| colName == "GhiChu" || colName == "DienKhauTru"))
				e.CellStyle.BackColor = Color.FromArgb(255, 251, 235);
		}

		// ===== grid =====

		// Dòng đã có mã NV thì không sửa mã; muốn đổi thì bỏ dòng rồi thêm lại.
		private void GChi_BeforeEdit(object sender, FlatEditEventArgs e)
		{
			if (e.ColName != "MaNV") return;
			var r = gChi.GetDataRow(e.Row);
			// Only a row whose code is already set is blocked; new or empty rows can still choose
			// an employee.
			if (r != null && !string.IsNullOrEmpty(CoreCols.GetString("MaNV", r))) e.Cancel = true;
		}

		private void GChi_AfterEdit(object sender, FlatEditEventArgs e)
		{
			var r = gChi.GetDataRow(e.Row);
			if (r == null) return;

			if (e.ColName == "MaNV")
			{
				string ma = CoreCols.GetString("MaNV", r);
				// Mỗi nhân viên chỉ có một dòng trong đợt.
				if (bang.Rows.Cast<DataRow>().Count(x => x.RowState != DataRowState.Deleted
					&& string.Equals(CoreCols.GetString("MaNV", x), ma,
						StringComparison.OrdinalIgnoreCase)) > 1)
				{
					Msg.Warning("Nhân viên " + ma + " đã có trong đợt chi.", null);
					r["MaNV"] = DBNull.Value;
					return;
				}
				DienHoSo(new[] { r });
			}
			else if (e.ColName == "CuTru")
			{
				// True residence sets the deduction type to LT; otherwise it becomes 20.
				r["DienKhauTru"] = CoreCols.GetBool("CuTru", r) ? "LT" : "20";
			}
			else if (e.ColName == "PhanTram")
			{
				// Tỷ lệ % giới hạn trong 0–100.
				double val = CoreCols.GetDouble("PhanTram", r);
				// For example, 120 becomes 100 and -5 becomes 0.
				r["PhanTram"] = Math.Max(0, Math.Min(100, val));
			}

			coThayDoi = true;
			// A note does not affect tax, so editing it skips the recalculation.
			if (e.ColName != "GhiChu") XemTruoc(false);
			CapNhatThongKe();
		}

		// Điền hồ sơ thuế (cư trú, diện, số người phụ thuộc) và bộ phận, MST của nhân viên;
		// tỷ lệ và số tiền trống thì lấy mặc định.
		private void DienHoSo(IEnumerable<DataRow> dong)
		{
			// Rows without an employee code are left untouched, and with none at all no repository
			// calls are made.
			var ma = dong.Where(r => !string.IsNullOrEmpty(CoreCols.GetString("MaNV", r))).ToList();
			if (ma.Count == 0) return;

			// Tax profiles are fetched as of the pay date, so a changed pay date can give a
			// different profile.
			var hoSo = ChiTraRepository.HoSoThue(null, ma.Select(r => CoreCols.GetString("MaNV", r)),
				dtpNgayChi.Value.Date);
			// Employees are grouped by code without case, and the first row of each code is used,
			// so duplicate codes in the source do not break the dictionary.
			var phong = ChiTraRepository.NhanVienDangLam().Rows.Cast<DataRow>()
				.GroupBy(x => CoreCols.GetString("MaNV", x), StringComparer.OrdinalIgnoreCase)
				.ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
			foreach (var r in ma)
			{
				DongChiTra info;
				if (hoSo.TryGetValue(CoreCols.GetString("MaNV", r), out info))
				{
					r["CuTru"] = info.CuTru;
					r["DienKhauTru"] = info.Dien;
					r["SoNguoiPhuThuoc"] = info.SoNguoiPhuThuoc;
				}
				DataRow nv;
				if (phong.TryGetValue(CoreCols.GetString("MaNV", r), out nv))
				{
					// A name already on the row is kept. Department and tax code are always
					// overwritten.
					if (string.IsNullOrEmpty(CoreCols.GetString("TenNV", r)))
						r["TenNV"] = CoreCols.GetString("TenNV", nv);
					r["TenBoPhan"] = CoreCols.GetString("TenBoPhan", nv);
					r["MaSoThueCN"] = CoreCols.GetString("MaSoThueCN", nv);
				}
				// Rows still empty here default to paying 100% and zero amounts, so later sums and
				// the tax calculation never see DBNull.
				if (r["TyLeChi"] == DBNull.Value) r["TyLeChi"] = 1.0;
				foreach (string c in CotTong)
					if (r[c] == DBNull.Value) r[c] = 0.0;
			}
		}

		private ChiTraInfo DocInfo()
		{
			var i = new ChiTraInfo
			{
				ID = id, SoChiTra = txtSoChiTra.Text, NgayChi = dtpNgayChi.Value.Date,
				Loai = Loai, DienGiai = txtDienGiai.Text, TrangThai = trangThai,
			};
			// Period year and month are saved only for a salary batch; other types leave them
			// unset.
			if (i.Loai == "L") { i.Nam = (int)txtNam.NumValue; i.Thang = (int)txtThang.NumValue; }
			return i;
		}

		// Đọc các dòng có mã NV; đợt lương lấy tỷ lệ chi từ cột %.
		private List<KeyValuePair<DataRow, DongChiTra>> DocDong()
		{
			// Commits the cell being edited, so the value typed last is included.
			gChi.FinishEditing();
			var ds = new List<KeyValuePair<DataRow, DongChiTra>>();
			foreach (DataRow r in bang.Rows)
			{
				if (r.RowState == DataRowState.Deleted) continue;
				if (string.IsNullOrWhiteSpace(CoreCols.GetString("MaNV", r))) continue;
				var d = ChiTraRepository.DocDong(r);
				// A salary row pays the percent entered (37.5 → 0.375). Any other type always pays
				// the full amount.
				d.TyLeChi = LaLuong ? CoreCols.GetDouble("PhanTram", r) / 100.0 : 1.0;
				ds.Add(new KeyValuePair<DataRow, DongChiTra>(r, d));
			}
			return ds;
		}

		// Tính thử thuế và ghi kết quả lên lưới; baoLoi thì báo lỗi bằng hộp thoại.
		private bool XemTruoc(bool baoLoi)
		{
			// A paid batch keeps its recorded figures and is not recomputed.
			if (DaChi || bang == null) return true;
			var ds = DocDong();
			if (ds.Count == 0) { CapNhatThongKe(); return true; }
			try
			{
				// The tax is computed for the whole batch at once. The values read back from each
				// DongChiTra afterwards are copied onto its grid row, and GhiDong writes the rest.
				ChiTraRepository.XemTruoc(DocInfo(), ds.Select(p => p.Value).ToList());
				foreach (var p in ds)
				{
					var r = p.Key;
					var d = p.Value;
					r["TongThuNhap"] = d.TongThuNhap;
					r["ThuNhapMien"] = d.ThuNhapMien;
					r["ThuNhapChiuThue"] = d.ThuNhapChiuThue;
					r["BaoHiem"] = d.BaoHiem;
					r["KhauTruKhac"] = d.KhauTruKhac;
					r["DienKhauTru"] = d.Dien;
					ChiTraRepository.GhiDong(r, d);
				}
				gChi.Invalidate();
				CapNhatThongKe();
				return true;
			}
			catch (InvalidOperationException ex)
			{
				// InvalidOperationException carries a message for the user. A silent call shows it
				// in the stats line instead of a dialog.
				if (baoLoi) Msg.Warning(ex.Message, null);
				else lblThongKe.Text = "Chưa tính được thuế: " + ex.Message;
				return false;
			}
			catch (Exception ex) { LogError(ex); if (baoLoi) Msg.Error(ex.Message, ex); return false; }
		}

		// ===== nút =====

		// Lấy nhân viên từ bảng lương kỳ đã chốt, mỗi người phần lương còn chưa chi.
		private void LayLuong(bool hoi)
		{
			int thang = (int)txtThang.NumValue, nam = (int)txtNam.NumValue;
			// The period must be a real month, with the year between 2000 and 2100, before the
			// database is queried.
			if (thang < 1 || thang > 12 || nam < 2000 || nam > 2100)
			{ Msg.Warning("Kỳ lương không hợp lệ.", null); return; }
			// The user is asked only for a button click with live rows already present; the
			// automatic call from Nap never asks.
			if (hoi && bang.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted)
				&& Msg.Question("Thay danh sách hiện tại bằng nhân viên của bảng lương tháng "
					+ thang + "/" + nam + "?", "") != DialogResult.Yes)
				return;

			try
			{
				// Chỉ chi lương của kỳ đã chốt.
				if (ChamCongRepository.TrangThaiKy(null, nam, thang) != 2)
				{
					Msg.Warning("Kỳ lương " + thang + "/" + nam
						+ " chưa chốt lương. Chốt lương ở form Tính lương trước khi chi.", null);
					return;
				}
				var tLuc = ChiTraRepository.LuongKy(null, nam, thang, id);

				// The current list is replaced, not merged. Rows are marked Deleted so that saving
				// can remove them.
				foreach (var r in bang.Rows.Cast<DataRow>().ToList()) r.Delete();
				var moi = new List<DataRow>();
				foreach (DataRow l in tLuc.Rows)
				{
					// con is the share of the salary still unpaid. For example, TyLeDaChi 0.6
					// gives con 0.4, shown as 40%. The 0.00001 margin treats rounding leftovers as
					// fully paid.
					double con = 1.0 - CoreCols.GetDouble("TyLeDaChi", l);
					if (con <= 0.00001) continue;              // đã chi hết
					var r = bang.NewRow();
					r["MaNV"] = CoreCols.GetString("MaNV", l);
					r["TenNV"] = CoreCols.GetString("TenNV", l);
					r["TenBoPhan"] = CoreCols.GetString("TenBoPhan", l);
					r["TyLeChi"] = con;
					r["PhanTram"] = Math.Round(con * 100.0, 2);
					foreach (string c in CotTong) r[c] = 0.0;
					bang.Rows.Add(r);
					moi.Add(r);
				}
				DienHoSo(moi);
				if (string.IsNullOrWhiteSpace(txtDienGiai.Text))
					txtDienGiai.Text = "Chi lương tháng " + thang.ToString("00") + "/" + nam;
				coThayDoi = true;
				// With rows present the type is fixed, the same rule DoiLoai applies to a saved
				// batch.
				cboLoai.Enabled = false;
				if (moi.Count == 0)
					Msg.Info("Lương tháng " + thang + "/" + nam + " đã chi hết cho mọi nhân viên.", "");
				XemTruoc(true);
			}
			catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
		}

		private void btnLayLuong_Click(object sender, EventArgs e) { LayLuong(true); }

		// Thêm các nhân viên đang làm chưa có trong đợt.
		private void btnThemNV_Click(object sender, EventArgs e)
		{
			try
			{
				// Codes already in the batch, compared without case, so the same employee is not
				// added twice.
				var dung = new HashSet<string>(bang.Rows.Cast<DataRow>()
					.Where(r => r.RowState != DataRowState.Deleted)
					.Select(r => CoreCols.GetString("MaNV", r)), StringComparer.OrdinalIgnoreCase);
				var moi = new List<DataRow>();
				// Active employees are taken as of the pay date.
				foreach (DataRow n in ChiTraRepository.NhanVienDangLam(dtpNgayChi.Value.Date).Rows)
				{
					if (dung.Contains(CoreCols.GetString("MaNV", n))) continue;   // đã có trong đợt
					var r = bang.NewRow();
					r["MaNV"] = CoreCols.GetString("MaNV", n);
					r["TenNV"] = CoreCols.GetString("TenNV", n);
					r["TyLeChi"] = 1.0;
					foreach (string c in CotTong) r[c] = 0.0;
					bang.Rows.Add(r);
					moi.Add(r);
				}
				DienHoSo(moi);
				coThayDoi = true;
				cboLoai.Enabled = false;
				// Only the stats are refreshed; new rows keep zero amounts until a grid edit or
				// Tính thuế recomputes them.
				CapNhatThongKe();
				if (moi.Count == 0)
					Msg.Info("Không còn nhân viên đang làm nào chưa có trong đợt.", "");
			}
			catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
		}

		private void btnBoDong_Click(object sender, EventArgs e)
		{
			if (gChi.CurrentCell == null || gChi.CurrentCell.RowIndex < 0) return;
			var r = gChi.GetDataRow(gChi.CurrentCell.RowIndex);
			if (r == null) return;
			// A recompute follows, because the remaining rows share monthly totals in the tax
			// calculation.
			r.Delete();
			coThayDoi = true;
			XemTruoc(false);
			CapNhatThongKe();
		}

		private void btnTinhThue_Click(object sender, EventArgs e) { XemTruoc(true); }

		// Lưu form → lưu nháp.
		public override void OnSaveData() { Luu(true); }

		private bool Luu(bool baoXong)
		{
			// A paid batch cannot be saved. DocDong runs before the transaction so that pending
			// grid edits are included.
			if (DaChi || bang == null) return false;
			var info = DocInfo();
			var dong = DocDong().Select(p => p.Value).ToList();
			try
			{
				long moi = 0;
				// The repository writes inside one transaction and returns the batch id, which is
				// new for a new batch.
				Db.ExecTran(db => { moi = ChiTraRepository.Luu(db, info, dong, CurrentUser.User); });
				id = moi; coThayDoi = false;
				if (baoXong) Msg.SaveOk("Đã lưu đợt chi " + info.SoChiTra + ".");
				// Reloading takes the number and figures assigned on save and resets the change
				// flag.
				Nap();                        // nạp lại đợt vừa lưu
				return true;
			}
			catch (InvalidOperationException ex) { Msg.Warning(ex.Message, null); return false; }
			catch (Exception ex) { LogError(ex); Msg.SaveError(ex); return false; }
		}

		// Ghi nhận đã chi (lưu trước nếu còn thay đổi) hoặc bỏ ghi nhận đợt đã chi.
		private void btnGhiNhan_Click(object sender, EventArgs e)
		{
			if (id <= 0) return;
			if (DaChi)
			{
				if (Msg.Question("Bỏ ghi nhận đã chi đợt " + txtSoChiTra.Text
					+ "? Đợt trở về nháp, thuế các đợt nháp cùng tháng sẽ tính lại.", "") != DialogResult.Yes)
					return;
			}
			else
			{
				// Unsaved edits are saved first. If that save fails, the batch is not recorded.
				if (coThayDoi && !Luu(false)) return;
				if (Msg.Question("Ghi nhận đã chi đợt " + txtSoChiTra.Text + " ngày "
					+ dtpNgayChi.Value.ToString("dd/MM/yyyy")
					+ "? Số thuế được khóa và đưa vào tờ khai 05/KK-TNCN.", "") != DialogResult.Yes)
					return;
			}
			try
			{
				// DaChi is read before the transaction because Nap refreshes trangThai afterwards.
				bool boGhi = DaChi;
				Db.ExecTran(db =>
				{
					if (boGhi) ChiTraRepository.BoGhiNhan(db, id, CurrentUser.User);
					else ChiTraRepository.GhiNhan(db, id, CurrentUser.User);
				});
				Nap();
			}
			catch (InvalidOperationException ex) { Msg.Warning(ex.Message, null); }
			catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
		}

		private void btnXoaDot_Click(object sender, EventArgs e)
		{
			if (id <= 0) return;
			if (Msg.ConfirmDelete(txtSoChiTra.Text) != DialogResult.Yes) return;
			try
			{
				Db.ExecTran(db => ChiTraRepository.Xoa(db, id));
				// The flag is cleared so that Close does not ask about unsaved changes for a
				// deleted batch.
				coThayDoi = false;
				Msg.DeleteOk();
				Close();
			}
			catch (InvalidOperationException ex) { Msg.Warning(ex.Message, null); }
			catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
		}

		private void btnExcel_Click(object sender, EventArgs e)
		{
			ExportUtils.ExportXlsx(gChi);
		}

		// ===== thiết kế =====

		private System.ComponentModel.IContainer components = null;

		private Panel pnlNen;
		private Panel pnlLoc;
		private CustomFlowLayoutPanel flpLoc;
		private TextEditor txtSoChiTra;
		private DateEditor dtpNgayChi;
		private SydaraComboBox cboLoai;
		private SydaraNumber txtThang;
		private SydaraNumber txtNam;
		private TextEditor txtDienGiai;
		private Label lblTrangThai;
		private Panel pnlNut;
		private CustomFlowLayoutPanel flpNut;
		private NormalButton btnLayLuong;
		private NormalButton btnThemNV;
		private NormalButton btnBoDong;
		private NormalButton btnTinhThue;
		private NormalButton btnGhiNhan;
		private NormalButton btnXoaDot;
		private NormalButton btnExcel;
		private Label lblThongKe;
		private FlatGrid gChi;
		private Label lblChuThich;

		protected override void Dispose(bool disposing)
		{
			// Only container-managed components are released here; fontDam is released in the
			// Disposed handler.
			if (disposing && components != null) components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. pnlNen is added last, and the SetChildIndex calls bring every other
		/// panel, the grid and the labels in front of it.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			pnlNen = new Panel();
			pnlLoc = new Panel();
			flpLoc = new CustomFlowLayoutPanel();
			txtSoChiTra = new TextEditor();
			dtpNgayChi = new DateEditor();
			cboLoai = new SydaraComboBox();
			txtThang = new SydaraNumber();
			txtNam = new SydaraNumber();
			txtDienGiai = new TextEditor();
			lblTrangThai = new Label();
			pnlNut = new Panel();
			flpNut = new CustomFlowLayoutPanel();
			btnLayLuong = new NormalButton();
			btnThemNV = new NormalButton();
			btnBoDong = new NormalButton();
			btnTinhThue = new NormalButton();
			btnGhiNhan = new NormalButton();
			btnXoaDot = new NormalButton();
			btnExcel = new NormalButton();
			lblThongKe = new Label();
			gChi = new FlatGrid();
			lblChuThich = new Label();
			pnlLoc.SuspendLayout();
			flpLoc.SuspendLayout();
			pnlNut.SuspendLayout();
			flpNut.SuspendLayout();
			SuspendLayout();
			// 
			// pnlNen
			// 
			pnlNen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlNen.BackColor = Color.FromArgb(245, 248, 253);
			pnlNen.Location = new Point(0, 48);
			pnlNen.Name = "pnlNen";
			pnlNen.Size = new Size(1300, 652);
			pnlNen.TabIndex = 0;
			// 
			// pnlLoc
			// 
			pnlLoc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			pnlLoc.BackColor = Color.White;
			pnlLoc.Controls.Add(flpLoc);
			pnlLoc.Location = new Point(0, 48);
			pnlLoc.Name = "pnlLoc";
			pnlLoc.Padding = new Padding(10, 4, 10, 0);
			pnlLoc.Size = new Size(1300, 62);
			pnlLoc.TabIndex = 10;
			// 
			// flpLoc
			// 
			flpLoc.BackColor = Color.White;
			flpLoc.Controls.Add(txtSoChiTra);
			flpLoc.Controls.Add(dtpNgayChi);
			flpLoc.Controls.Add(cboLoai);
			flpLoc.Controls.Add(txtThang);
			flpLoc.Controls.Add(txtNam);
			flpLoc.Controls.Add(txtDienGiai);
			flpLoc.Controls.Add(lblTrangThai);
			flpLoc.Dock = DockStyle.Fill;
			flpLoc.Location = new Point(10, 4);
			flpLoc.Name = "flpLoc";
			flpLoc.Size = new Size(1280, 58);
			flpLoc.TabIndex = 0;
			flpLoc.WrapContents = false;
			// 
			// txtSoChiTra
			// 
			txtSoChiTra.BackColor = Color.White;
			txtSoChiTra.Enabled = false;
			txtSoChiTra.Font = new Font("Segoe UI", 11.75F);
			txtSoChiTra.Label = "Số đợt chi";
			txtSoChiTra.LabelHorizontal = true;
			txtSoChiTra.Location = new Point(0, 3);
			txtSoChiTra.Margin = new Padding(0, 3, 8, 0);
			txtSoChiTra.MaxLength = 50;
			txtSoChiTra.Name = "txtSoChiTra";
			txtSoChiTra.Size = new Size(150, 50);
			txtSoChiTra.TabIndex = 0;
			// 
			// dtpNgayChi
			// 
			dtpNgayChi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			dtpNgayChi.BackColor = Color.White;
			dtpNgayChi.Font = new Font("Segoe UI", 11.75F);
			dtpNgayChi.Label = "Ngày chi *";
			dtpNgayChi.LabelHorizontal = true;
			dtpNgayChi.Location = new Point(158, 3);
			dtpNgayChi.Margin = new Padding(0, 3, 8, 0);
			dtpNgayChi.Name = "dtpNgayChi";
			dtpNgayChi.Size = new Size(160, 50);
			dtpNgayChi.SkipInitValue = false;
			dtpNgayChi.TabIndex = 1;
			dtpNgayChi.UseCustomBackColor = false;
			// 
			// cboLoai
			// 
			cboLoai.aaCodeWidth = 40;
			cboLoai.aaLabel = "Loại chi *";
			cboLoai.aaLabelWidth = 200;
			cboLoai.aaParaNameFilter = null;
			cboLoai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			cboLoai.BackColor = Color.White;
			cboLoai.FetchOnCascade = true;
			cboLoai.Font = new Font("Segoe UI", 11.75F);
			cboLoai.Label = "Loại chi *";
			cboLoai.LabelHorizontal = true;
			cboLoai.Location = new Point(326, 3);
			cboLoai.Margin = new Padding(0, 3, 8, 0);
			cboLoai.Name = "cboLoai";
			cboLoai.Size = new Size(190, 50);
			cboLoai.TabIndex = 2;
			// 
			// txtThang
			// 
			txtThang.aaForeColor = SystemColors.WindowText;
			txtThang.aaTextAlign = HorizontalAlignment.Right;
			txtThang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			txtThang.BackColor = Color.White;
			txtThang.CustomFormat = "0";
			txtThang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			txtThang.ForeColor = Color.Black;
			txtThang.FormatType = AdaTxtFormat.Custom;
			txtThang.Label = "Kỳ lương tháng";
			txtThang.LabelHorizontal = true;
			txtThang.Location = new Point(524, 3);
			txtThang.Margin = new Padding(0, 3, 8, 0);
			txtThang.Name = "txtThang";
			txtThang.Size = new Size(110, 50);
			txtThang.TabIndex = 3;
			// 
			// txtNam
			// 
			txtNam.aaForeColor = SystemColors.WindowText;
			txtNam.aaTextAlign = HorizontalAlignment.Right;
			txtNam.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			txtNam.BackColor = Color.White;
			txtNam.CustomFormat = "0";
			txtNam.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			txtNam.ForeColor = Color.Black;
			txtNam.FormatType = AdaTxtFormat.Custom;
			txtNam.Label = "Năm";
			txtNam.LabelHorizontal = true;
			txtNam.Location = new Point(642, 3);
			txtNam.Margin = new Padding(0, 3, 8, 0);
			txtNam.Name = "txtNam";
			txtNam.Size = new Size(80, 50);
			txtNam.TabIndex = 4;
			// 
			// txtDienGiai
			// 
			txtDienGiai.BackColor = Color.White;
			txtDienGiai.Font = new Font("Segoe UI", 11.75F);
			txtDienGiai.Label = "Diễn giải";
			txtDienGiai.LabelHorizontal = true;
			txtDienGiai.Location = new Point(730, 3);
			txtDienGiai.Margin = new Padding(0, 3, 8, 0);
			txtDienGiai.MaxLength = 500;
			txtDienGiai.Name = "txtDienGiai";
			txtDienGiai.Size = new Size(360, 50);
			txtDienGiai.TabIndex = 5;
			// 
			// lblTrangThai
			// 
			lblTrangThai.AutoSize = true;
			lblTrangThai.BackColor = Color.FromArgb(254, 243, 199);
			lblTrangThai.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
			lblTrangThai.ForeColor = Color.FromArgb(146, 64, 14);
			lblTrangThai.Location = new Point(1104, 28);
			lblTrangThai.Margin = new Padding(6, 28, 0, 0);
			lblTrangThai.Name = "lblTrangThai";
			lblTrangThai.Padding = new Padding(6, 2, 6, 2);
			lblTrangThai.Size = new Size(52, 19);
			lblTrangThai.TabIndex = 6;
			lblTrangThai.Text = "Nháp";
			// 
			// pnlNut
			// 
			pnlNut.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			pnlNut.BackColor = Color.White;
			pnlNut.Controls.Add(flpNut);
			pnlNut.Location = new Point(0, 110);
			pnlNut.Name = "pnlNut";
			pnlNut.Padding = new Padding(10, 4, 10, 6);
			pnlNut.Size = new Size(1300, 44);
			pnlNut.TabIndex = 11;
			// 
			// flpNut
			// 
			flpNut.BackColor = Color.White;
			flpNut.Controls.Add(btnLayLuong);
			flpNut.Controls.Add(btnThemNV);
			flpNut.Controls.Add(btnBoDong);
			flpNut.Controls.Add(btnTinhThue);
			flpNut.Controls.Add(btnGhiNhan);
			flpNut.Controls.Add(btnXoaDot);
			flpNut.Controls.Add(btnExcel);
			flpNut.Dock = DockStyle.Fill;
			flpNut.Location = new Point(10, 4);
			flpNut.Name = "flpNut";
			flpNut.Size = new Size(1280, 34);
			flpNut.TabIndex = 0;
			flpNut.WrapContents = false;
			// 
			// btnLayLuong
			// 
			btnLayLuong.BackColor = Color.White;
			btnLayLuong.BorderRadius = 6;
			btnLayLuong.Cursor = Cursors.Hand;
			btnLayLuong.FlatAppearance.BorderSize = 0;
			btnLayLuong.FlatStyle = FlatStyle.Flat;
			btnLayLuong.Font = new Font("Segoe UI", 9.75F);
			btnLayLuong.IconChar = IconChar.FileInvoiceDollar;
			btnLayLuong.IconFont = IconFont.Auto;
			btnLayLuong.IconSize = 15;
			btnLayLuong.Kind = ButtonKind.Normal;
			btnLayLuong.Location = new Point(0, 2);
			btnLayLuong.Margin = new Padding(0, 2, 6, 0);
			btnLayLuong.Name = "btnLayLuong";
			btnLayLuong.Padding = new Padding(8, 0, 10, 0);
			btnLayLuong.Size = new Size(170, 30);
			btnLayLuong.TabIndex = 0;
			btnLayLuong.Text = "Lấy từ bảng lương";
			btnLayLuong.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnLayLuong.UseVisualStyleBackColor = false;
			btnLayLuong.Variant = ButtonVariant.Outline;
			btnLayLuong.Click += new EventHandler(btnLayLuong_Click);
			// 
			// btnThemNV
			// 
			btnThemNV.BackColor = Color.White;
			btnThemNV.BorderRadius = 6;
			btnThemNV.Cursor = Cursors.Hand;
			btnThemNV.FlatAppearance.BorderSize = 0;
			btnThemNV.FlatStyle = FlatStyle.Flat;
			btnThemNV.Font = new Font("Segoe UI", 9.75F);
			btnThemNV.IconChar = IconChar.UserPlus;
			btnThemNV.IconFont = IconFont.Auto;
			btnThemNV.IconSize = 15;
			btnThemNV.Kind = ButtonKind.Normal;
			btnThemNV.Location = new Point(176, 2);
			btnThemNV.Margin = new Padding(0, 2, 6, 0);
			btnThemNV.Name = "btnThemNV";
			btnThemNV.Padding = new Padding(8, 0, 10, 0);
			btnThemNV.Size = new Size(196, 30);
			btnThemNV.TabIndex = 1;
			btnThemNV.Text = "Thêm NV đang làm";
			btnThemNV.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnThemNV.UseVisualStyleBackColor = false;
			btnThemNV.Variant = ButtonVariant.Outline;
			btnThemNV.Click += new EventHandler(btnThemNV_Click);
			// 
			// btnBoDong
			// 
			btnBoDong.BackColor = Color.White;
			btnBoDong.BorderRadius = 6;
			btnBoDong.Cursor = Cursors.Hand;
			btnBoDong.FlatAppearance.BorderSize = 0;
			btnBoDong.FlatStyle = FlatStyle.Flat;
			btnBoDong.Font = new Font("Segoe UI", 9.75F);
			btnBoDong.IconChar = IconChar.UserMinus;
			btnBoDong.IconFont = IconFont.Auto;
			btnBoDong.IconSize = 15;
			btnBoDong.Kind = ButtonKind.Normal;
			btnBoDong.Location = new Point(352, 2);
			btnBoDong.Margin = new Padding(0, 2, 6, 0);
			btnBoDong.Name = "btnBoDong";
			btnBoDong.Padding = new Padding(8, 0, 10, 0);
			btnBoDong.Size = new Size(110, 30);
			btnBoDong.TabIndex = 2;
			btnBoDong.Text = "Bỏ dòng";
			btnBoDong.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnBoDong.UseVisualStyleBackColor = false;
			btnBoDong.Variant = ButtonVariant.Secondary;
			btnBoDong.Click += new EventHandler(btnBoDong_Click);
			// 
			// btnTinhThue
			// 
			btnTinhThue.BackColor = Color.White;
			btnTinhThue.BorderRadius = 6;
			btnTinhThue.Cursor = Cursors.Hand;
			btnTinhThue.FlatAppearance.BorderSize = 0;
			btnTinhThue.FlatStyle = FlatStyle.Flat;
			btnTinhThue.Font = new Font("Segoe UI", 9.75F);
			btnTinhThue.IconChar = IconChar.Calculator;
			btnTinhThue.IconFont = IconFont.Auto;
			btnTinhThue.IconSize = 15;
			btnTinhThue.Kind = ButtonKind.Normal;
			btnTinhThue.Location = new Point(468, 2);
			btnTinhThue.Margin = new Padding(0, 2, 6, 0);
			btnTinhThue.Name = "btnTinhThue";
			btnTinhThue.Padding = new Padding(8, 0, 10, 0);
			btnTinhThue.Size = new Size(120, 30);
			btnTinhThue.TabIndex = 3;
			btnTinhThue.Text = "Tính thuế";
			btnTinhThue.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnTinhThue.UseVisualStyleBackColor = false;
			btnTinhThue.Variant = ButtonVariant.Primary;
			btnTinhThue.Click += new EventHandler(btnTinhThue_Click);
			// 
			// btnGhiNhan
			// 
			btnGhiNhan.BackColor = Color.White;
			btnGhiNhan.BorderRadius = 6;
			btnGhiNhan.Cursor = Cursors.Hand;
			btnGhiNhan.FlatAppearance.BorderSize = 0;
			btnGhiNhan.FlatStyle = FlatStyle.Flat;
			btnGhiNhan.Font = new Font("Segoe UI", 9.75F);
			btnGhiNhan.IconChar = IconChar.CircleCheck;
			btnGhiNhan.IconFont = IconFont.Auto;
			btnGhiNhan.IconSize = 15;
			btnGhiNhan.Kind = ButtonKind.Normal;
			btnGhiNhan.Location = new Point(594, 2);
			btnGhiNhan.Margin = new Padding(0, 2, 6, 0);
			btnGhiNhan.Name = "btnGhiNhan";
			btnGhiNhan.Padding = new Padding(8, 0, 10, 0);
			btnGhiNhan.Size = new Size(160, 30);
			btnGhiNhan.TabIndex = 4;
			btnGhiNhan.Text = "Ghi nhận đã chi";
			btnGhiNhan.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnGhiNhan.UseVisualStyleBackColor = false;
			btnGhiNhan.Variant = ButtonVariant.Primary;
			btnGhiNhan.Click += new EventHandler(btnGhiNhan_Click);
			// 
			// btnXoaDot
			// 
			btnXoaDot.BackColor = Color.White;
			btnXoaDot.BorderRadius = 6;
			btnXoaDot.Cursor = Cursors.Hand;
			btnXoaDot.FlatAppearance.BorderSize = 0;
			btnXoaDot.FlatStyle = FlatStyle.Flat;
			btnXoaDot.Font = new Font("Segoe UI", 9.75F);
			btnXoaDot.IconChar = IconChar.TrashCan;
			btnXoaDot.IconFont = IconFont.Auto;
			btnXoaDot.IconSize = 15;
			btnXoaDot.Kind = ButtonKind.Normal;
			btnXoaDot.Location = new Point(760, 2);
			btnXoaDot.Margin = new Padding(0, 2, 6, 0);
			btnXoaDot.Name = "btnXoaDot";
			btnXoaDot.Padding = new Padding(8, 0, 10, 0);
			btnXoaDot.Size = new Size(110, 30);
			btnXoaDot.TabIndex = 5;
			btnXoaDot.Text = "Xóa đợt";
			btnXoaDot.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnXoaDot.UseVisualStyleBackColor = false;
			btnXoaDot.Variant = ButtonVariant.Secondary;
			btnXoaDot.Click += new EventHandler(btnXoaDot_Click);
			// 
			// btnExcel
			// 
			btnExcel.BackColor = Color.White;
			btnExcel.BorderRadius = 6;
			btnExcel.Cursor = Cursors.Hand;
			btnExcel.FlatAppearance.BorderSize = 0;
			btnExcel.FlatStyle = FlatStyle.Flat;
			btnExcel.Font = new Font("Segoe UI", 9.75F);
			btnExcel.IconChar = IconChar.FileExcel;
			btnExcel.IconFont = IconFont.Auto;
			btnExcel.IconSize = 15;
			btnExcel.Kind = ButtonKind.Normal;
			btnExcel.Location = new Point(876, 2);
			btnExcel.Margin = new Padding(0, 2, 6, 0);
			btnExcel.Name = "btnExcel";
			btnExcel.Padding = new Padding(8, 0, 10, 0);
			btnExcel.Size = new Size(82, 30);
			btnExcel.TabIndex = 6;
			btnExcel.Text = "Excel";
			btnExcel.TextImageRelation = TextImageRelation.ImageBeforeText;
			btnExcel.UseVisualStyleBackColor = false;
			btnExcel.Variant = ButtonVariant.Secondary;
			btnExcel.Click += new EventHandler(btnExcel_Click);
			// 
			// lblThongKe
			// 
			lblThongKe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lblThongKe.AutoEllipsis = true;
			lblThongKe.BackColor = Color.FromArgb(245, 248, 253);
			lblThongKe.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold);
			lblThongKe.ForeColor = Color.FromArgb(30, 41, 59);
			lblThongKe.Location = new Point(10, 158);
			lblThongKe.Name = "lblThongKe";
			lblThongKe.Size = new Size(1280, 22);
			lblThongKe.TabIndex = 20;
			lblThongKe.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// gChi
			// 
			gChi.AllowAddNew = false;
			gChi.AllowDelete = false;
			gChi.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			gChi.Location = new Point(10, 184);
			gChi.Name = "gChi";
			gChi.Size = new Size(1280, 484);
			gChi.TabIndex = 21;
			// 
			// lblChuThich
			// 
			lblChuThich.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lblChuThich.AutoEllipsis = true;
			lblChuThich.BackColor = Color.FromArgb(245, 248, 253);
			lblChuThich.Font = new Font("Segoe UI", 9F);
			lblChuThich.ForeColor = Color.FromArgb(91, 101, 115);
			lblChuThich.Location = new Point(10, 672);
			lblChuThich.Name = "lblChuThich";
			lblChuThich.Size = new Size(1280, 22);
			lblChuThich.TabIndex = 22;
			lblChuThich.Text = "Thuế tính theo ngày chi: mọi lần chi trong cùng tháng của một người cộng dồn, một lần giảm trừ gia cảnh. Ghi nhận đã chi thì số thuế được khóa và đưa vào tờ khai 05/KK-TNCN.";
			lblChuThich.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// S13F_ChiTra
			// 
			AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.FromArgb(245, 248, 253);
			ClientSize = new Size(1300, 700);
			Controls.Add(pnlLoc);
			Controls.Add(pnlNut);
			Controls.Add(lblThongKe);
			Controls.Add(gChi);
			Controls.Add(lblChuThich);
			ShowHeaderLine = false;
			Controls.Add(pnlNen);
			Name = "S13F_ChiTra";
			Text = "Đợt chi trả thu nhập";
			Controls.SetChildIndex(lblChuThich, 0);
			Controls.SetChildIndex(gChi, 0);
			Controls.SetChildIndex(lblThongKe, 0);
			Controls.SetChildIndex(pnlNut, 0);
			Controls.SetChildIndex(pnlLoc, 0);
			flpNut.ResumeLayout(false);
			pnlNut.ResumeLayout(false);
			flpLoc.ResumeLayout(false);
			flpLoc.PerformLayout();
			pnlLoc.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
