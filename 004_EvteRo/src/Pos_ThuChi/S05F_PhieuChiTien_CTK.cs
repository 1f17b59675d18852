/*
 * Runs a Windows Forms editor for one payment voucher ("Chi") of kind CTK. Header controls are
 * bound by attribute to columns of dtInfo, and the grid g edits the lines in dtItem, one per cost
 * code MaPhi. The constructor picks new or edit mode and a cash or bank counter from the payment
 * method. Setupform wires lookups and events, and any grid edit or tax-rate change reruns
 * TinhTongTien. BeforeSave validates and PrepareSaveData stamps the rows. Save writes header and
 * lines, and AfterSave builds prepaid-expense schedules from the saved lines.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TalriRo;
using static TalriRo.Utils;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_ThuChi;

public class S05F_PhieuChiTien_CTK : SydaraChungTu
{
	/// <summary>
	/// Holds only "TM" or "NH" once the constructor finishes. It chooses the counter and the
	/// initial payment-method selection in Setupform.
	/// </summary>
	private string strHinhThuc;

	/// <summary>
	/// Set to Normal in the constructor. When it is ReadOnly, choosing an object in cboMaKH no
	/// longer fills address and phone.
	/// </summary>
	public PTMode PTMode;

	private System.ComponentModel.IContainer components;

	private SydaraNumber txtTongThanhToan;

	private SydaraNumber txtTienThue;

	private SydaraNumber txtTongTien;

	[PrineVo.Forms.FieldTLeft("HinhThuc", typeof(LookupHinhThucTT), Width = FieldWidth.Narrow)]
	public SydaraComboBox cboHinhThuc { get; set; }

	[PrineVo.Forms.FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Narrow)]
	public SydaraComboBox cboMaNV { get; set; }

	[PrineVo.Forms.FieldTLeft("NguoiNop", Label = "Người nhận", Width = FieldWidth.Wide)]
	public TextEditor txtNguoiNop { get; set; }

	[PrineVo.Forms.FieldTLeft("LyDo", Label = "Lý do", Width = FieldWidth.Wide)]
	public TextEditor txtLyDo { get; set; }

	[PrineVo.Forms.FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Narrow)]
	public SydaraComboBox cboMaKH { get; set; }

	[PrineVo.Forms.FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Narrow)]
	public TextEditor txtDienThoai { get; set; }

	[PrineVo.Forms.FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Wide)]
	public TextEditor txtID2 { get; set; }

	[PrineVo.Forms.FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Wide)]
	public DateTimeEditor dtpNgayLap { get; set; }

	[PrineVo.Forms.FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Wide)]
	public SydaraComboBox cboThueSuat { get; set; }

	[PrineVo.Forms.FieldTRight("TrangThaiCT", Label = "Tình trạng", Width = FieldWidth.Wide)]
	public DropdownEditor cboTrangThaiCT { get; set; }

	[PrineVo.Forms.FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Wide)]
	public TextEditor txtDiaChi { get; set; }

	[PrineVo.Forms.FieldBRight("MaTien", typeof(LookupTyGia))]
	public SydaraComboBox cboMaTien { get; set; }

	[PrineVo.Forms.FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
	public SydaraComboBox cboMaNVLap { get; set; }

	[PrineVo.Forms.FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
	public TextEditor txtLoaiCT { get; set; }

	/// <summary>
	/// Panel categories the base form lays the attributed fields into, in this order.
	/// </summary>
	protected override System.Collections.Generic.List<PrineVo.Forms.FieldCategory> GetPanels()
	{
		return new System.Collections.Generic.List<PrineVo.Forms.FieldCategory>
		{
			PrineVo.Forms.FieldCategory.Left,
			PrineVo.Forms.FieldCategory.Right,
			PrineVo.Forms.FieldCategory.Bottom,
			PrineVo.Forms.FieldCategory.Extra
		};
	}

	protected override string DeleteRowKeyColumn => "MaPhi";

	/// <summary>
	/// Built anew on each read. TinhTongTien reads the grid subtotal of this TongTien column.
	/// </summary>
	protected override System.Collections.Generic.HashSet<string> SubTotalOns => new System.Collections.Generic.HashSet<string> { "TongTien" };

	/// <summary>
	/// An empty maPhieu or copy = true opens a new voucher. Otherwise the stored voucher is edited
	/// and its payment method is looked up by ID rather than taken from the argument.
	/// </summary>
	public S05F_PhieuChiTien_CTK(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
	{
		strHinhThuc = "TM";
		PTMode = PTMode.Normal;
		InitializeComponent();
		g.BeforeEdit += g_BeforeEdit;
		g.StartEdit += gTM_StartEdit;
		g.AfterEdit += gTM_AfterEdit;
		this.Resize += new System.EventHandler(this.S05F_PhieuChiTien_CTK_Resize);
		// The Resize handler is detached only when the close goes through, so a cancelled close
		// leaves the overlay fix in place.
		this.FormClosing += (object s, System.Windows.Forms.FormClosingEventArgs e) =>
		{
			if (!e.Cancel) this.Resize -= new EventHandler(S05F_PhieuChiTien_CTK_Resize);
		};
		base.strID1 = maPhieu;
		// Assigns IsCopy and tests it in one step. A copy keeps the caller's HinhThuc because its
		// new ID has no stored method yet.
		string hinhThuc = (IsCopy = copy) ? HinhThuc : PosThuChis.GetHTTTForID1(HinhThuc, maPhieu);
		base.Mode = ((!(string.IsNullOrEmpty(maPhieu) || IsCopy)) ? Status_Form.EditMode : Status_Form.NewObject);
		entity.SqlGetInfo = "S05S_GetDataInfo_ChiTien";
		entity.SqlGetItem = "S05S_GetData_ChiTien_TM";
		// Every value IsTienMat accepts becomes "TM" and anything else becomes "NH", so the branch
		// below only sees these two codes.
		strHinhThuc = (DbFuncs.IsTienMat(hinhThuc) ? "TM" : "NH");
		if (DbFuncs.IsTienMat(strHinhThuc))
		{
			base.Counter = TalriRo.ModCounter.PhieuChiTien;
		}
		else
		{
			base.Counter = TalriRo.ModCounter.PhieuChiNganHang;
		}
		// Runs after InitializeComponent, so it replaces the "ID1,MaPhi" set there with "MaPhi"
		// alone.
		g.aaColNotNull = "MaPhi";
		base.Entity.EntityType = EntityTableType.S05T_ThuChiTien;
	}

	private void S05F_PhieuThuTien_Load(object sender, System.EventArgs e)
	{
		txtTienThue.FormatType = AdaTxtFormat.Number;
		txtTongTien.FormatType = AdaTxtFormat.Number;
		txtTongThanhToan.FormatType = AdaTxtFormat.Number;

		RestoreOverlayOrder();
	}
		private void S05F_PhieuChiTien_CTK_Resize(object sender, System.EventArgs e)
		{
			RestoreOverlayOrder();
		}
		/// <summary>
		/// Each BringToFront puts its panel above the ones before it, so pnlBottom ends on top. The
		/// guard skips a form that is being torn down or has no window handle yet, since Resize can
		/// fire in those states.
		/// </summary>
		private void RestoreOverlayOrder()
		{
			if (this.Disposing || this.IsDisposed || !this.IsHandleCreated)
				return;

			flpTopLeft?.BringToFront();
			flpTopRight?.BringToFront();
			pnlBottom?.BringToFront();
		}

	private void MyForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
	}

	protected override bool PreEdit()
	{
		return base.PreEdit();
	}

	/// <summary>
	/// Stops with a warning when CheckDataBeforeSave returns any text. A new voucher in a locked
	/// period is refused here without a message of its own. The typed NguoiNop text is copied into
	/// the header row before the base checks run.
	/// </summary>
	protected override bool BeforeSave()
	{
		string text = CheckDataBeforeSave();
		if (!string.IsNullOrEmpty(text))
		{
			Msg.Warning(text);
			return false;
		}
		if (IsNewForm && entity.CheckKhoaSo())
		{
			return false;
		}
		TalriRo.CoreCols.SetValue(TalriRo.Cols.NguoiNop, base.dtInfo.Rows[0], txtNguoiNop.Text);
		return base.BeforeSave();
	}

	/// <summary>
	/// When the period is locked nothing happens. Otherwise the delete is passed both IDs and
	/// closes the form through DoClose.
	/// </summary>
	protected override void btnF5_Click(object sender, System.EventArgs e)
	{
		if (entity.CheckKhoaSo())
		{
		}
		else
			PosThuChis.DeletePhieuChi(strID1, txtID2.Text, new Action(this.DoClose));
	}

	protected override void btnF9_Click(object sender, System.EventArgs e)
	{
		PrintBC();
	}

	protected override System.Collections.Generic.List<ButtonEvent> GetToolbarButtons()
	{
		return base.GetToolbarButtons();
	}

	/// <summary>
	/// Builds one prepaid-expense allocation schedule per line whose cost type has LoaiPhi of 2 or
	/// more. It runs only when PhanBoChiPhiTraTruoc is on. The rows of an ID1 and MaPhi are deleted
	/// before the first line with that MaPhi is inserted, so saving again replaces them rather than
	/// adding copies, and two lines with the same MaPhi each keep their schedule.
	/// </summary>
	private void btnTaoChiPhiPhanBo_Click()
	{
		if (!PosThietLap.PhanBoChiPhiTraTruoc)
		{
			return;
		}
		var daXoa = new System.Collections.Generic.HashSet<string>();
		foreach (DataRow row in base.dtItem.Rows)
		{
			string maPhi = TalriRo.CoreCols.GetString("MaPhi", row);
			// Looked up per line. Lines whose cost type is below 2 are only logged and get no
			// schedule.
			int loaiPhi = Fields.ToInt(Db.QueryScalar("SELECT TOP(1) LoaiPhi FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, maPhi));
			if (loaiPhi < 2)
			{
				SydaraChungTu.log.Info(maPhi + " không phải là chi phí phân bổ");
				continue;
			}
			// Field3 holds the month count. If it is empty, below 1 or cannot be read, the count
			// falls back to 1.
			int soThang = 1;
			try
			{
				if (StringUtils.IsNullOrEmpty(TalriRo.CoreCols.GetString("Field3", row)))
				{
					soThang = 1;
				}
				else
				{
					soThang = Math.Max(1, Fields.ToInt(TalriRo.CoreCols.GetInt("Field3", row)));
				}
			}
			catch
			{
				soThang = 1;
			}
			// Example: TongTien 1,200,000 with Field3 = 12 gives 100,000 per month.
			double tongTien = TalriRo.CoreCols.GetDouble("TongTien", row);
			double tienKhauHao = tongTien / (double)soThang;
			DateTime dateTime = dtpNgayLap.Value;
			bool kyTruoc = Fields.ToBool(Db.QueryScalar("SELECT TOP(1) isnull(KHKyTruoc,0) FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, maPhi));
			// With KHKyTruoc set, the schedule starts one month before NgayLap. NgayKT is soThang
			// − 1 months after that start, so a 3-month schedule ends two months after it begins.
			if (kyTruoc)
			{
				dateTime = dateTime.AddMonths(-1);
			}
			string sql = "\r\n                                Delete S05T_KhauHaoTS where @XoaCu = 1 and Id1Ref = @ID1Refdel and MaPhi = @MaPhi\r\n                                INSERT INTO dbo.S05T_KhauHaoTS(MaTS, TenTS_V, NgayBD, NgayKT, SoThang, TongTien, TienKhauHao, BoPhan, DienGiai,ID1Ref,ID2Ref,MaNVLap,MaPhi)\r\n                                SELECT @MaTS as MaTS, @TenTS_V as TenTS_V, @NgayBD as NgayBD, @NgayKT as NgayKT, @SoThang as SoThang, @TongTien as TongTien, @TienKhauHao as TienKhauHao, @BoPhan as BoPhan, @DienGiai as DienGiai,@ID1Ref as ID1Ref,@ID2Ref as ID2Ref,@MaNVLap as MaNVLap,@MaPhi";
			// MaTS joins MaPhi and ID2, so lines sharing a MaPhi share that code. HashSet.Add
			// returns true only on a MaPhi's first appearance, which turns @XoaCu on for that line
			// alone.
			Db.ExecNonQuery(sql, "@MaTS", SqlDbType.NVarChar, TalriRo.CoreCols.GetString("MaPhi", row) + "_" + entity.ID2, "@TenTS_V", SqlDbType.NVarChar, TalriRo.CoreCols.GetString("TenPhi", row) + " " + dtpNgayLap.Value.ToString("yyyy/MM"), "@NgayBD", SqlDbType.DateTime, dateTime, "@NgayKT", SqlDbType.DateTime, dateTime.AddMonths(soThang - 1), "@SoThang", SqlDbType.Int, soThang, "@TongTien", SqlDbType.Float, tongTien, "@TienKhauHao", SqlDbType.Float, tienKhauHao, "@BoPhan", SqlDbType.NVarChar, TalriRo.CoreCols.GetString("BoPhan", row), "@DienGiai", SqlDbType.NVarChar, TalriRo.CoreCols.GetString("GhiChu", row), "@ID1Ref", SqlDbType.NVarChar, entity.ID1, "@ID1Refdel", SqlDbType.NVarChar, entity.ID1, "@ID2Ref", SqlDbType.NVarChar, entity.ID2, "@MaPhi", SqlDbType.NVarChar, maPhi, "@XoaCu", SqlDbType.Int, daXoa.Add(maPhi) ? 1 : 0, "@MaNVLap", SqlDbType.NVarChar, CurrentUser.EmpID);
		}
	}

	/// <summary>
	/// Called with the entity already loaded, since entity.Counter and IsNewForm are read here.
	/// </summary>
	protected override void Setupform()
	{
		cboMaKH.LookupKey = typeof(LookupDoiTuong);
		LookupNhanVien.ComboMaster_MaNV(cboMaNV);
		LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.Code);
		if (!string.IsNullOrEmpty(strHinhThuc))
		{
			// cboHinhThuc's change handler is attached only at the end of this method, so this
			// selection does not reload the voucher number.
			cboHinhThuc.SelectedValue = strHinhThuc;
		}
		txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
		txtNguoiNop.Visible = true;
		txtNguoiNop.BringToFront();
		if (IsNewForm)
		{
			dtpNgayLap.Value = System.DateTime.Now;
			cboHinhThuc.SelectFirstItem();
		}
		g.RegisterComboEditor(TalriRo.Cols.MaPhi, "LookupChiPhi");
		g.RegisterComboEditor("BoPhan", "LookupBoPhan");
		g.RegisterComboEditor("MaHopDong", "LookupHopDong");
		g.RegisterComboEditor("MaDA", "LookupDuAn");
		// Field5 picks a non-cancelled sales invoice dated in NgayLap's month: from the first day
		// of that month up to, not including, the first day of the next. Choosing one shows its
		// Name in the cell and stores its Code in Field4.
		g.RegisterComboGrid("Field5", delegate (FlatGridComboEditor cbo)
		{
			cbo.aaInsertRowNull = true;
			string sql = "SELECT ID1 as Code,ID2 as Name,TongTien,TenKH, NgayLap,DcGiaoHang\r\n\t\t                    FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)\r\n\t\t                    WHERE @TuNgay <= NgayLap\r\n                                AND NgayLap < @DenNgay\r\n\t\t                    AND ISNULL(Huy,0) = 0";
			cbo.AddSQL(sql);
			cbo.AddParams("@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value)));
			cbo.AddParams("@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value.AddMonths(1))));
		}, null, delegate (System.Data.DataRow dr)
		{
			if (dr != null)
			{
				string text = System.Convert.ToString(TalriRo.CoreCols.GetString("Name", dr));
				g.EditorText = text;
				g.SetValue("Field4", TalriRo.CoreCols.GetString("Code", dr));
			}
		});
		// Renews both date bounds each time Field5 editing starts, so a NgayLap changed after
		// setup moves the invoice window with it.
		g.WithStartAction("Field5", delegate (FlatGridComboEditor cb)
		{
			cb.UpdateParam("@TuNgay", DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value)));
			cb.UpdateParam("@DenNgay", DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value.AddMonths(1))));
		});
		txtNguoiNop.aaKeyDown += txtNguoiNop_aaKeyDown;
		cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
		cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
		cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
	}

	/// <summary>
	/// Same month window as the Field5 list, but returned as a table and without DcGiaoHang.
	/// </summary>
	public DataTable LayDSHoaDon()
	{
		return Db.FetchTable("\r\n                SELECT ID1 as Code,ID2 as Name,TongTien,TenKH, NgayLap\r\n\t\tFROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)\r\n\t\tWHERE @fd <= NgayLap AND NgayLap < @td\r\n\t\tAND ISNULL(Huy,0) = 0\r\n\r\n        ", "@fd", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value)), "@td", SqlDbType.NVarChar, DateUtils.SqlValue(DateUtils.GetFirstDayOfMonth(dtpNgayLap.Value.AddMonths(1))));
	}

	/// <summary>
	/// These settings hold whatever IsEnable says. The NguoiNop text is reloaded from the entity's
	/// header row, and the print template follows the payment method the same way PrintBC picks its
	/// report.
	/// </summary>
	protected override void SetEnableControl(bool IsEnable)
	{
		cboMaNVLap.Enabled = false;
		txtTongTien.AllowEdit = false;
		txtTongThanhToan.AllowEdit = false;
		txtNguoiNop.Text = TalriRo.CoreCols.GetString(TalriRo.Cols.NguoiNop, base.Entity.drInfo);
		ctmFrmTemplate.FormMauIn = ((DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) == true) ? "S05F_PhieuChiTien_CTK_TM" : "S05F_PhieuChiTien_CTK_NH");
	}

	/// <summary>
	/// Collects every failing check into one CRLF-separated message and returns "" when all pass.
	/// num keeps the first failing control to focus. An empty detail list adds a message but moves
	/// no focus.
	/// </summary>
	private string CheckDataBeforeSave()
	{
		string text = "";
		int num = 0;
		if (txtID2.IsMissingID2)
		{
			text += "Chưa nhập mã phiếu.\r\n";
			if (num == 0)
				num = 2;
		}
		string msgMa = "";
		if (!txtID2.IsValidNhapMa(ref msgMa))
		{
			text = text + "Mã phiếu " + msgMa + "\r\n";
			if (num == 0)
				num = 2;
		}
		if (cboHinhThuc.IsEmpty)
		{
			text += "Chưa chọn hình thức thanh toán.\r\n";
			if (num == 0)
				num = 3;
		}
		if (entity.dtItem.Rows.Count == 0)
			text += "Chưa nhập chi tiết chi.\r\n";
		switch (num)
		{
			case 2:
				txtID2.Focus();
				break;
			case 3:
				cboHinhThuc.Focus();
				break;
			case 4:
				cboMaNVLap.Focus();
				break;
			case 1:
				cboMaKH.Focus();
				break;
		}
		return text;
	}

	protected override void PrepareSaveData()
	{
		GetDataForSave();
		// Its type is its kind (TCN, TTK, CTH …), by which the cash book's drill-down opens it.
		dtInfo.Rows[0]["LoaiCT"] = dtInfo.Rows[0]["LoaiPhieu"];
	}

	/// <summary>
	/// Only rows that pass CanAccess get the header ID1, ThuChi "Chi" and Huy 0. An empty currency
	/// falls back to the system currency. The rate is the currency's value name when multi-currency
	/// is on and "1" otherwise. An empty LyDo takes TenPhi as read from the grid.
	/// </summary>
	private void GetDataForSave()
	{
		foreach (DataRow row in base.dtItem.Rows)
		{
			if (row.CanAccess())
			{
				TalriRo.CoreCols.SetValue(TalriRo.Cols.ID1, row, entity.ID1);
				TalriRo.CoreCols.SetValue(TalriRo.Cols.ThuChi, row, "Chi");
				TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, row, 0);
			}
		}
		TalriRo.CoreCols.SetValue(TalriRo.Cols.ThuChi, entity.drInfo, "Chi");
		TalriRo.CoreCols.SetValue(TalriRo.Cols.Huy, entity.drInfo, 0);
		TalriRo.CoreCols.SetValue("LoaiPhieu", entity.drInfo, "CTK");
		if (cboMaTien.IsEmpty)
		{
			base.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
		}
		base.dtInfo.Rows[0]["TyGia"] = ((PosThietLap.QLDaTienTe == true) ? cboMaTien.aaValueName : "1");
		if (StringUtils.IsNullOrEmpty(txtLyDo.Text))
		{
			TalriRo.CoreCols.SetValue("LyDo", entity.drInfo, TalriRo.CoreCols.GetString("TenPhi", g));
		}
	}

	/// <summary>
	/// IDs are refreshed before any write if they already exist in S05T_ThuChiTien, so the header
	/// and the lines written after it carry the same ID1.
	/// </summary>
	protected override void Save(WelteRex.DbExecutor db)
	{
		entity.ReloadIDsIfDuplicate(db, "S05T_ThuChiTien");
		db.ExecUpdate("S05T_ThuChiTien", "ID1", base.dtInfo);
		db.ExecUpdate("S05T_ThuChiTien_TM", "ID", base.dtItem);
	}

	protected override void AfterSave()
	{
		btnTaoChiPhiPhanBo_Click();
	}

	/// <summary>
	/// Hides the contract and project columns unless project management is on.
	/// </summary>
	protected override void FormatGrid()
	{
		g.SetFormatGrid("");
		if (!PosThietLap.IsQLDuAn)
		{
			g.Column("MaHopDong").Display(false);
			g.Column("TenHD").Display(false);
			g.Column("MaDA").Display(false);
			g.Column("TenDA").Display(false);
		}
	}

	protected override void TinhTongTien()
	{
		// Example: a subtotal of 1,000,000 at rate 10 gives tax of 100,000 and a total of
		// 1,100,000. With no rate chosen, the tax is zero.
		txtTongTien.Text = System.Convert.ToString(g.GetSubTotal("TongTien"));
		// A blank or whitespace-only rate counts as no rate. The percentage comes from the combo's
		// value name, not its SelectedValue.
		if (!cboThueSuat.IsEmpty && cboThueSuat.SelectedValue.Trim().Length > 0)
		{
			txtTienThue.Text = (txtTongTien.NumValue * TalriRo.Fields.ToDouble(cboThueSuat.aaValueName) / 100.0).ToString();
		}
		else
		{
			txtTienThue.NumValue = 0;
		}
		txtTongThanhToan.NumValue = txtTongTien.NumValue + txtTienThue.NumValue;
	}

	/// <summary>
	/// Works on copies, so adding TenKH, TenNVLap and TienChu leaves the form's tables unchanged.
	/// TienChu is TongThanhToan spelled out in words. The tables are named dtInfo and dtTienKH for
	/// the report, and the layout follows the payment method.
	/// </summary>
	private void PrintBC()
	{
		DataSet dataSet = new DataSet();
		DataTable dataTable = base.dtInfo.Copy();
		dataTable.TableName = "dtInfo";
		dataTable.AddColumn("TenKH");
		dataTable.AddColumn("TenNVLap");
		dataTable.AddColumn("TienChu");
		DataRow dataRow = dataTable.Rows[0];
		dataRow["TenKH"] = cboMaKH.aaValueName;
		dataRow["TenNVLap"] = cboMaNVLap.aaValueName;
		dataRow["TienChu"] = DataUtil.TranslateToText(dataRow["TongThanhToan"]);
		DataTable dtChiTiet = base.dtItem.Copy();
		dtChiTiet.TableName = "dtTienKH";
		dataSet.Tables.Add(dataTable);
		dataSet.Tables.Add(dtChiTiet);
		if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
		{
			frmReport.ShowReport(this, dataSet, "S05F_PhieuChiTien_CTK_TM");
		}
		else
		{
			frmReport.ShowReport(this, dataSet, "S05F_PhieuChiTien_CTK_NH");
		}
	}

	/// <summary>
	/// Prepares a blank voucher: no object, kind CTK, the current user as preparer, the date set to
	/// now, and the grid reformatted after the lists are filled.
	/// </summary>
	protected override void NewMode()
	{
		cboMaKH.SelectedValue = "";
		entity.drInfo["LoaiPhieu"] = "CTK";
		cboMaNVLap.SelectedValue = CurrentUser.EmpID;
		SysList.Populate(this);
		FormatGrid();
		dtpNgayLap.Value = System.DateTime.Now;
	}

	protected override void ReadOnlyMode()
	{
		txtID2.AllowEdit = false;
	}

	/// <summary>
	/// Recomputes the method code from the loaded selection and locks the voucher number, since an
	/// existing voucher keeps its ID2.
	/// </summary>
	protected override void EditMode()
	{
		strHinhThuc = ((DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) == true) ? "TM" : "NH");
		txtID2.AllowEdit = false;
		dtpNgayLap.Focus();
	}

	private void gTM_AfterEdit(object sender, FlatEditEventArgs e)
	{
		TinhTongTien();
	}

	private void gTM_StartEdit(object sender, FlatEditEventArgs e)
	{
	}

	/// <summary>
	/// Enter in the NguoiNop field starts editing the grid's first cell.
	/// </summary>
	private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Return)
		{
			g.StartEditFirstCell();
		}
	}

	/// <summary>
	/// Clearing the selection also clears address and phone.
	/// </summary>
	private void cboMaKH_aaItemSelected(object sender, System.EventArgs e)
	{
		DataRow selectedRow = cboMaKH.SelectedRow;
		if (selectedRow == null)
		{
			txtDiaChi.Text = "";
			txtDienThoai.Text = "";
		}
		else
		{
			if (PTMode != PTMode.ReadOnly)
			{
				txtDiaChi.Text = TalriRo.CoreCols.GetString(TalriRo.Cols.DiaChi, selectedRow);
				txtDienThoai.Text = TalriRo.CoreCols.GetString(TalriRo.Cols.DienThoai, selectedRow);
			}
		}
	}

	private void cboThueSuat_aaItemChanged(object sender, System.EventArgs e)
	{
		TinhTongTien();
	}

	private void S05F_PhieuThuTien_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
	}

	/// <summary>
	/// In read-only mode a change only writes a note into the current line's GhiChu. On a new
	/// voucher it switches between the cash and bank counters and reloads the IDs, so the number
	/// shown matches the chosen method. Existing vouchers in edit mode are left alone.
	/// </summary>
	private void cboHinhThuc_aaItemChanged(object sender, System.EventArgs e)
	{
		if (base.Mode == Status_Form.ReadOnly)
		{
			string ghiChu = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue;
			g.SetValue("GhiChu", ghiChu);
		}
		else if (IsNewForm && base.Counter != null)
		{
			strHinhThuc = ((DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) == true) ? "TM" : "NH");
			if (DbFuncs.IsTienMat(strHinhThuc))
			{
				base.Counter = TalriRo.ModCounter.PhieuChiTien;
			}
			else
			{
				base.Counter = TalriRo.ModCounter.PhieuChiNganHang;
			}
			entity.LoadIDs();
			txtID2.Text = entity.ID2;
		}
	}

	/// <summary>
	/// With prepaid allocation on, Field5 cannot be edited on a line whose cost type is exactly 2.
	/// A type of 3 stays editable.
	/// </summary>
	private void g_BeforeEdit(object sender, FlatEditEventArgs e)
	{
		string name = g.Cols[e.Col].Name;
		if (TalriRo.CoreCols.Is("Field5", name) && PosThietLap.PhanBoChiPhiTraTruoc)
		{
			int loaiPhi = TalriRo.Fields.ToInt(Db.QueryScalar("SELECT TOP(1) LoaiPhi  FROM dbo.S00T_ChiPhi WHERE MaPhi = @MaPhi", "@MaPhi", SqlDbType.NVarChar, TalriRo.CoreCols.GetString("MaPhi", g)));
			if (loaiPhi == 2)
			{
				e.Cancel = true;
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Adds the three read-only total boxes to pnlBottom and sets child order, sizes and the grid's
	/// required columns. It hooks Load, KeyDown and FormClosing, and Load applies number formatting
	/// and the overlay order.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.txtTongThanhToan = new PrineVo.SydaraNumber();
		this.txtTienThue = new PrineVo.SydaraNumber();
		this.txtTongTien = new PrineVo.SydaraNumber();
		this.pnlBottom.SuspendLayout();
		this.tabFormInfo.SuspendLayout();
		this.tabPageInfo.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
		this.SuspendLayout();
		// 
		// pnlBottom
		// 
		this.pnlBottom.Controls.Add(this.txtTongThanhToan);
		this.pnlBottom.Controls.Add(this.txtTienThue);
		this.pnlBottom.Controls.Add(this.txtTongTien);
		this.pnlBottom.Location = new System.Drawing.Point(2, 636);
		this.pnlBottom.Size = new System.Drawing.Size(1233, 35);
		this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
		this.pnlBottom.Controls.SetChildIndex(this.txtTienThue, 0);
		this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
		this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
		// 
		// tabFormInfo
		// 
		this.tabFormInfo.Location = new System.Drawing.Point(2, 187);
		this.tabFormInfo.Size = new System.Drawing.Size(1233, 442);
		// 
		// tabPageInfo
		// 
		this.tabPageInfo.Size = new System.Drawing.Size(1225, 400);
		this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
		// 
		// tabPageMore
		// 
		this.tabPageMore.Location = new System.Drawing.Point(4, 38);
		this.tabPageMore.Size = new System.Drawing.Size(1225, 414);
		// 
		// lbllinebottom
		// 
		this.lbllinebottom.Size = new System.Drawing.Size(1229, 1);
		// 
		// g
		// 
		this.g.aaColNotNull = "ID1,MaPhi";
		this.g.Location = new System.Drawing.Point(1, 2);
		this.g.Size = new System.Drawing.Size(1222, 400);
		// 
		// txtTongThanhToan
		// 
		this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
		this.txtTongThanhToan.aaLabelWidth = 150;
		this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.txtTongThanhToan.AllowEdit = false;
		this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
		this.txtTongThanhToan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtTongThanhToan.Label = "Tổng tiền thu";
		this.txtTongThanhToan.Location = new System.Drawing.Point(890, 5);
		this.txtTongThanhToan.Name = "txtTongThanhToan";
		this.txtTongThanhToan.Size = new System.Drawing.Size(336, 26);
		this.txtTongThanhToan.TabIndex = 166;
		// 
		// txtTienThue
		// 
		this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
		this.txtTienThue.aaLabelWidth = 120;
		this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.txtTienThue.AllowEdit = false;
		this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
		this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtTienThue.Label = "Tiền thuế";
		this.txtTienThue.Location = new System.Drawing.Point(497, 5);
		this.txtTienThue.Name = "txtTienThue";
		this.txtTienThue.Size = new System.Drawing.Size(301, 26);
		this.txtTienThue.TabIndex = 165;
		// 
		// txtTongTien
		// 
		this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
		this.txtTongTien.aaLabelWidth = 120;
		this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
		this.txtTongTien.AllowEdit = false;
		this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
		this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.txtTongTien.Label = "Tiền thu";
		this.txtTongTien.Location = new System.Drawing.Point(164, 5);
		this.txtTongTien.Name = "txtTongTien";
		this.txtTongTien.Size = new System.Drawing.Size(281, 26);
		this.txtTongTien.TabIndex = 164;
		// 
		// S05F_PhieuChiTien_CTK
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 25F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(1240, 673);
		this.Name = "S05F_PhieuChiTien_CTK";
		this.Text = "S05F_PhieuThuTien";
		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
		this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
		this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
		this.Controls.SetChildIndex(this.pnlBottom, 0);
		this.Controls.SetChildIndex(this.tabFormInfo, 0);
		this.pnlBottom.ResumeLayout(false);
		this.tabFormInfo.ResumeLayout(false);
		this.tabPageInfo.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
		this.ResumeLayout(false);

	}
}
