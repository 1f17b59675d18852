/*
 * Drives the voucher form for selling items out of stock to a customer: a header of customer,
 * warehouse, price list, dates and tax, over a grid of item rows whose quantity, price and two
 * discounts give each line's amount. Picking a customer fills contact data, payment term, price
 * list and prior debt. Each edit to a grid or header money field flows into TinhTongTien, which
 * rebuilds the footer totals from the rows. Before saving, BeforeSave runs field checks, a
 * lot-date warning dialog and a check for lot rows that must be loaded first. Save then writes the
 * header table, then the item table, then any voucher links. SoNgayTT, strID1, Entity.dtInfo and
 * g.Table are shared across the handlers.
 */
using TalriRo;
using WelteRex;
using TalriRo.DataFuncs;
using TalriRo.Forms;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.ImportExport;
using static PrineVo.Views;
using ValvaTix;
using Sydara.Lookup;
using EvteRo.LotDate;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_GiaCong
{
	[PrineVo.MenuFormAttribute("lblS1001_PhieuQuyetToanLe")]
	public partial class S08F_PhieuQuyetToanLe : SydaraFormChungTu
	{
		/// <summary>
		/// Written into the header's LoaiCT column on every save, and passed as the voucher type
		/// when links are saved.
		/// </summary>
		private static readonly string LoaiCT = "PQTL";
		/// <summary>
		/// Payment term in days, taken from the customer's DebtLimitDay; reset to 0 when the
		/// customer lookup finds nothing, and used by dtpNgayPhatHanh_Validated to derive the
		/// payment date.
		/// </summary>
		private int SoNgayTT = 0;

		/// <summary>
		/// Opens with no ID and no copy, so the constructor below puts the form in New mode.
		/// </summary>
		public S08F_PhieuQuyetToanLe() : this("", false)
		{

		}

		public S08F_PhieuQuyetToanLe(string ID1 = "", bool copy = false)
		{
			InitializeComponent();

			strID1 = ID1;
			IsCopy = copy;

			// ("", false) gives New, ("X", true) gives New, and ("X", false) gives Edit, so a copy
			// always starts as a new record even when an ID is passed.
			Mode = (string.IsNullOrEmpty(ID1) || IsCopy) ? Status_Form.New : Status_Form.Edit;

			Counter = ModCounter.PhieuQuyetToan;
			Entity.ID2ByCreateDate = true;

			entity.HasLangParam = false;
			entity.ItemHasLangParam = false;
			entity.SqlGetInfo = PosGiaCongs.SqlGetPqtInfo;
			entity.SqlGetItem = PosGiaCongs.SqlGetPqtItem;

		}

		protected override System.Collections.Generic.List<PrineVo.ButtonEvent> GetToolbarButtons()
		{
			var lst = base.GetToolbarButtons();
			// The three buttons follow the base toolbar in this order; their names are used later,
			// for example to enable btnChonNhieuMH in SetEnableControl.
			lst.Add(PrineVo.ButtonEvent.WithClick("btnLoadLotBeGoc", "Kiểm tra bể góc", BtnLoadLotBeGoc_Click));
			lst.Add(PrineVo.ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click));
			lst.Add(PrineVo.ButtonEvent.WithClick("btnChonNhieuMH", "Chọn nhiều mã hàng", btnChonMaHang_Click));

			return lst;
		}

		/// <summary>
		/// Three gates run in order, and any one of them stops the save by returning false: the
		/// field check message, the lot-date warning dialog, and the corner-lot check. Only when
		/// all pass does the base save logic run.
		/// </summary>
		protected override bool BeforeSave()
		{
			string str = CheckDataBeforeSave();

			if (!string.IsNullOrEmpty(str))
			{
				PrineVo.Views.Msg.Warning(str, null);
				return false;
			}

			if (CheckCanhBao())
				return false;

			if (NeedAddVienBeGoc())
			{
                // The answer to this question is not read; the save is refused either way.
                Msg.Question("Xuất bán viên bể góc, yêu cầu bấm chọn [Kiểm tra bể góc] trước khi lưu", "");
                return false;
			}

			return base.BeforeSave();
		}

		protected override void btnF5_Click(object sender, EventArgs e)
		{
			// Deletes this voucher by its internal ID1 and its visible number, handing DoClose to
			// the delete routine.
			PosGiaCongs.DeletePQT(strID1, txtID2.Text, DoClose);
		}

		#region Load master info
		/// <summary>
		/// Fills contact fields, payment term and price list from the customer record. It then
		/// recomputes prior debt and loads suggestion lists. When no record is found, only phone,
		/// name and the term are cleared; address, contact and the term box keep their old values.
		/// </summary>
		private void cboMaKH_aaItemChanged(object sender, EventArgs e)
		{
			DataTable dataInfo_KhachHang = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);

			if (dataInfo_KhachHang.Rows.Count == 0)
			{
				txtDienThoai.Text = "";
				txtTenKH.Text = "";
				SoNgayTT = 0;
			}
			else
			{
				DataRow dataInfo_KH = dataInfo_KhachHang.Rows[0];
				SoNgayTT = CoreCols.GetInt("DebtLimitDay", dataInfo_KH, 0);
				txtDebtLimitDay.NumValue = SoNgayTT;

				txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dataInfo_KH);
				txtNguoiLienHe.Text = CoreCols.GetString(Cols.NguoiLienHe, dataInfo_KH);
				txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dataInfo_KH);
				txtDcGiaoHang.Text = CoreCols.GetString("DiaChiGiaoHang", dataInfo_KH);
				txtTenKH.Text = cboMaKH.aaValueName;

				string maBG = CoreCols.GetString(Cols.MaBG, dataInfo_KH);

				// The customer's own list is used; the default sale list is used when the customer
				// has none.
				if (string.IsNullOrEmpty(maBG))
				{
					// A customer with no own price list gets the default sale list.
					cboMaBG.SelectedValue = PosLookup.GetBangGiaMacDinh(LoaiBangGia.Ban);
				}
				else
				{
					cboMaBG.SelectedValue = maBG;
				}
			}

			// An empty customer means no prior debt. Otherwise debt is refetched only when the box
			// holds 0 or less, or the form is new, so a saved voucher keeps a positive debt it
			// already shows.
			if (cboMaKH.IsEmpty)
			{
				txtNoCu.NumValue = 0;
			}
			else
			{
				if ((txtNoCu.NumValue <= 0) || (Mode == Status_Form.New))
				{
					DateTime today = DateTime.Now;

					// For a saved voucher, debt is taken as of the day before its NgayLap; a new
					// voucher uses the current time.
					if (Mode != Status_Form.New)
					{
						if (Entity.dtInfo.Rows.Count > 0)
						{
							try
							{
								// If NgayLap cannot be read as a date, the exception is swallowed
								// and the current time stays in use.
								today = Fields.ToDateTime(Entity.dtInfo.Rows[0]["NgayLap"]).AddDays(-1);
							}
							catch { }
						}
					}

					DataTable dtCongNo = Pos_BanHang.PosBanHang.S10S_BC_CongNoPhaiThuChoKH(cboMaKH.SelectedValue, today);

					if (dtCongNo.Rows.Count > 0)
					{
						// Only the first row's DuCK is used; no rows gives 0.
						txtNoCu.NumValue = Fields.ToDouble(dtCongNo.Rows[0]["DuCK"], 0);
					}
					else
					{
						txtNoCu.NumValue = 0;
					}
				}


				// lấy danh sách địa chỉ giao hàng
				List<string> dcGiaoHang = DanhMucs.GetListDCGiaoHang(cboMaKH.SelectedValue);

				txtDcGiaoHang.AddSuggestSource(dcGiaoHang);

				List<string> nguoiLienHe = DanhMucs.GetListNguoiLienHe(cboMaKH.SelectedValue);

				txtNguoiLienHe.AddSuggestSource(nguoiLienHe);

				// For a saved voucher, the stored delivery address and contact overwrite what the
				// customer lookup filled above. This must stay after that fill, or reopening a
				// voucher would show the customer's defaults.
				if (Mode != Status_Form.New)
				{
					if (Entity.dtInfo.Rows.Count > 0)
					{
						txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, Entity.dtInfo.Rows[0]);
						txtNguoiLienHe.Text = CoreCols.GetString(Cols.NguoiLienHe, Entity.dtInfo.Rows[0]);
					}
					else
					{
						// Only the address is cleared here; the contact keeps the customer's
						// value.
						txtDcGiaoHang.Text = "";
					}
				}
			}
		}
		#endregion
		private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
		{
			TinhTongTien();
		}

		private void txtTienThue_Validated(object sender, EventArgs e)
		{
			TinhTongTien();
		}

		private void txtChiPhi_Validated(object sender, EventArgs e)
		{
			TinhTongTien();
		}

		/// <summary>
		/// Spreads a header discount percent over the lines. A positive percent locks the grid's CK
		/// and TienCK columns. Qualifying rows are those DataUtil.CanAccess accepts with quantity
		/// and price above 0. The header amount is goods total × percent / 100, split equally per
		/// row whatever each row's value: 1,000,000 at 5 gives 50,000, so four rows get 12,500
		/// each. txtTienHang here still holds the total from the previous TinhTongTien.
		/// </summary>
		private void txtCK_Validated(object sender, EventArgs e)
		{
			bool flag = (txtCK.NumValue > 0);
			g.Cols["CK"].AllowEditing = !flag;
			g.Cols["TienCK"].AllowEditing = !flag;

			double ck = txtCK.NumValue;
			int rowCount2 = 0;
			foreach (DataRow dataRow2 in g.Table.Rows)
			{
				if (DataUtil.CanAccess(dataRow2) && CoreCols.GetDouble(Cols.SoLuong, dataRow2) > 0 && CoreCols.GetDouble(Cols.GiaBan, dataRow2) > 0)
				{
					rowCount2 += 1;
				}
			}
			txtTienCK.NumValue = (txtTienHang.NumValue * txtCK.NumValue) / 100;
			double nCkDong = txtTienCK.NumValue / rowCount2;

			foreach (DataRow row in g.Table.Rows)
			{
				if (DataUtil.CanAccess(row) && CoreCols.GetDouble(Cols.SoLuong, row) > 0 && CoreCols.GetDouble(Cols.GiaBan, row) > 0)
				{
					// Values are written straight to each qualifying table row.
					row["CK"] = (object)ck;
					row["TienCK"] = (object)nCkDong;
				}
			}

			// Row values changed above, so the footer is rebuilt from them.
			TinhTongTien();
		}

		#region KeyDown
		private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Enter in the notes box moves the user into the grid at its first data cell.
				g.StartEdittingGrid(1, 1, '\0');
			}
		}
		#endregion


		/// <summary>
		/// The reverse of txtCK_Validated: the amount drives the percent. An amount of 0 or less
		/// resets the text to "0" and unlocks the grid discount columns. Totals are not rebuilt
		/// here; txtTienCK_Validated does that, since WinForms raises Validated after Leave. Any
		/// exception is swallowed.
		/// </summary>
		private void txtTienCK_Leave(object sender, EventArgs e)
		{
			try
			{
				bool tempFlag = txtTienCK.NumValue > 0;

				if (!tempFlag)
				{
					txtTienCK.Text = "0";
				}

				g.Cols["CK"].AllowEditing = !tempFlag;
				g.Cols["TienCK"].AllowEditing = !tempFlag;

				if (!txtTienHang.IsEmpty)
				{
					// Rounded to a whole percent: 50,000 of 1,200,000 is 4.17, which becomes 4. So
					// the row CK may not reproduce the amount; GetDataForSave records that
					// mismatch in STTien.
					txtCK.NumValue = Math.Round(txtTienCK.NumValue * 100 / txtTienHang.NumValue, 0);
				}

				double nCk = txtCK.NumValue;
				int nRows = 0;

				foreach (DataRow dr in g.Table.Rows)
				{
					if (DataUtil.CanAccess(dr) && CoreCols.GetDouble(Cols.SoLuong, dr) > 0 && CoreCols.GetDouble(Cols.GiaBan, dr) > 0)
					{
						nRows += 1;
					}
				}

				// As in txtCK_Validated, the amount is split equally across the qualifying rows,
				// not in proportion to their value.
				double nCkDong = txtTienCK.NumValue / nRows;

				foreach (DataRow dr in g.Table.Rows)
				{
					if (DataUtil.CanAccess(dr) && CoreCols.GetDouble(Cols.SoLuong, dr) > 0 && CoreCols.GetDouble(Cols.GiaBan, dr) > 0)
					{
						dr["CK"] = (object)nCk;
						dr["TienCK"] = (object)nCkDong;
					}
				}

			}
			catch { }
		}

		private void txtTienCK_Validated(object sender, EventArgs e)
		{
			TinhTongTien();
		}

		#region Init Form

		protected override void Setupform()
		{
			PosEditor.ComboMaster_MaNVLap(cboMaNVLap);
			PosEditor.ComboMaster_MaNV(cboMaNVKD);
			PosEditor.ComboMaster_MaNV(cboNVGiaoHang);
			PosEditor.ComboMaster_KhachHang(cboMaKH);
			PosEditor.ComboMaster_MaKho(cboMaKho);
			PosEditor.ComboMaster_BangGiaBan(cboMaBG);
			PosEditor.ComboThueSuat(cboThueSuat);

			// Choosing an item in the grid combo calls sfBarcode_aaItemSelected to fill the row.
			PosEditor.ComboGrid_MaHangGiaBan(g, sfBarcode_aaItemSelected);
			PosEditor.ComboGrid_MaKho(g);
			PosEditor.ComboGrid_DVT(g, "TenDVT");

			// The lot list is queried for the current row's MaBienThe and warehouse; a row with no
			// warehouse falls back to the header warehouse.
			PosEditor.ComboGrid_LotDateFromLenh(g, cbo =>
			{
				cbo.AddParams("@MaHang", SqlDbType.NVarChar, g.GetValueString("MaBienThe", ""));

				string maKho = g.GetValueString("MaKho", "");
				if (string.IsNullOrEmpty(maKho))
				{
					maKho = cboMaKho.SelectedValue;
				}

				cbo.AddParams("@MaKho", SqlDbType.NVarChar, maKho);
			});

			
		}

		/// <summary>
		/// Called by ReadOnlyMode and EditMode. With a header row, it loads address suggestions for
		/// the stored MaKH. Without one, it sets the term box to 1 while SoNgayTT stays as it was.
		/// </summary>
		private void SetDataControl()
		{
			if (Entity.dtInfo.Rows.Count > 0)
			{
				DataRow dataInfo = Entity.dtInfo.Rows[0];
				// lấy danh sách địa chỉ giao hàng

				List<string> dcGiaoHang = DanhMucs.GetListDCGiaoHang(Fields.ToText(dataInfo["MaKH"], ""));
				txtDcGiaoHang.AddSuggestSource(dcGiaoHang);

			}
			else
			{
				txtDebtLimitDay.NumValue = 1;
			}
		}
		#endregion

		#region Init Mode
		/// <summary>
		/// The IsEnable argument is not read. The creator combo is always disabled, the deposit box
		/// follows a setting, and the multi-item picker is enabled only in edit mode.
		/// </summary>
		protected override void SetEnableControl(bool IsEnable)
		{
			cboMaNVLap.Enabled = false;
			txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
			QuickButtonEnabled("btnChonNhieuMH", Entity.IsEditMode);
		}
		#endregion

		#region Func
		protected override void FormatGrid()
		{
			// Also called after an Excel import to reformat the refilled grid.
			g.SetFormatGrid("", 0);

			SydaraNumber.SetFormatThanhTien(txtTienHang, txtTienThue, txtTongTien);
		}

		/// <summary>
		/// Collects every problem into one message; an empty string means the data may be saved.
		/// </summary>
		private string CheckDataBeforeSave()
		{
			string str = "";

			Control ctrlFocus = cboMaKH;

			// An auto-numbered number box is read-only and gets its number at the save, so only a
			// user-editable box must be filled.
			if (txtID2.IsEmpty && txtID2.AllowEdit) // an auto-numbered (read-only) box gets its number at the save
				str += "Chưa nhập mã phiếu.\r\n";

			string temp = "";
			if (txtID2.AllowEdit && !txtID2.IsValidNhapMa(ref temp))
				str += "Mã phiếu " + temp + "\r\n";

			if (cboMaKH.IsEmpty || cboMaKH.SelectedRow == null)
			{
				str += "Chưa chọn người mua (khách hàng).\r\n";
				ctrlFocus = cboMaKH;
			}

			if (cboMaKho.IsEmpty)
			{
				str += "Chưa chọn kho hàng.\r\n";
				ctrlFocus = cboMaKho;
			}

			// Rows.Count counts every row in the table, including those the loop below skips.
			if (!(g.Table.Rows.Count > 0))
				str += "Lưới dữ liệu không có chi tiết.";

			if (dtpNgayHT.IsEmpty)
			{
				str += "Ngày HT không được để trống.";
				ctrlFocus = dtpNgayHT;
			}

			if (cboMaBG.IsEmpty)
			{
				str += "Chưa chọn bảng giá bán.\r\n";
				ctrlFocus = cboMaBG;
			}

			// Stops at the first accessible row that lacks a warehouse or unit and returns at
			// once, so only one such row is reported.
			foreach (DataRow dr in g.Table.Rows)
			{
				if (!DataUtil.CanAccess(dr))
					continue;

				if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
				{
					str += "Lưới dữ liệu chưa nhập kho hàng.";
					return str;
				}

				if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")))
				{
					str += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
					return str;
				}
			}

			return str;
		}

		private void GetDataForSave()
		{
			Entity.dtInfo.Rows[0]["Huy"] = 0;
			Entity.dtInfo.Rows[0]["SiLe"] = 0;
			Entity.dtInfo.Rows[0]["LoaiCT"] = LoaiCT;
			// Flags a header discount amount that does not equal the percent of goods. For
			// example, goods 1,200,000 at 4% gives 48,000; a TienCK of 50,000 makes STTien true.
			Entity.dtInfo.Rows[0]["STTien"] = (txtTienCK.NumValue != ((txtTienHang.NumValue * txtCK.NumValue) / 100));
			txtGhiChu.Focus();

			// Stamps the header ID onto each accessible item row, so the rows saved next belong to
			// this voucher.
			foreach (DataRow dr in g.Table.Rows)
			{
				if (DataUtil.CanAccess(dr))
				{
					dr["ID1"] = strID1;
				}
			}
		}

		protected override void Save(DbExecutor db)
		{
			// The creation time and export flag are set only for a new voucher.
			if (IsNewForm)
			{
				Entity.dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
				Entity.dtInfo.Rows[0]["isExport"] = false;
			}

			// Must run before the updates, because it writes header and row fields that are saved
			// below.
			GetDataForSave();

			// The header is written before the items.
			db.UpdateTable("select * from S08T_PhieuQuyetToan_INFO", Entity.dtInfo);
			db.UpdateTable("Select * from S08T_PhieuQuyetToan_ITEM", g.Table);

			// Links to source vouchers are saved only when any are present, with "NGC" as their
			// type.
			if (Entity.IDRefs.Count > 0)
				TalriRo.DataFuncs.LinkChungTu.Save(db, LoaiCT, strID1, txtID2.Text, "NGC", Entity.IDRefs);
		}

		/// <summary>
		/// Rebuilds the footer totals from the grid. Goods total is the sum of TienHang. Tax is the
		/// sum of ThanhTien × rate / 100, with the rate read from the tax combo's name text; an
		/// empty combo leaves the tax box as typed. Total = goods + tax + cost − header discount,
		/// and payable = total + prior debt. For example, 1,000,000 + 100,000 + 0 − 50,000 gives
		/// 1,050,000, and a prior debt of 200,000 makes 1,250,000 payable.
		/// </summary>
		protected override void TinhTongTien()
		{
			DataTable dt = g.Table;
			txtTienHang.NumValue = DataUtil.Sum_Col(dt, "TienHang", "");
			double nThanhTienHang = DataUtil.Sum_Col(dt, "ThanhTien", "");
			

			if (!cboThueSuat.IsEmpty)
				txtTienThue.NumValue = nThanhTienHang * Fields.ToDouble(cboThueSuat.aaValueName, 0) / 100;


			double nTienCK = DataUtil.Sum_Col(dt, "TienCK", "");

			// The header amount is typeable unless the grid TienCK column is editable and its sum
			// is above 0; in that case the box is locked and mirrors the sum.
			txtTienCK.AllowEdit = !g.Column("TienCK").IsAllowEdit || nTienCK <= 0;
			if (!txtTienCK.AllowEdit)
			{
				txtTienCK.NumValue = nTienCK;
			}

			txtCK.AllowEdit = !g.Column("CK").IsAllowEdit || nTienCK <= 0;

			// When the header percent is locked, it shows the rounded average of the positive row
			// percents. Rows at 5, 10 and 0 give 15 / 2 = 7.5, and Math.Round's default
			// half-to-even rounding makes that 8.
			if (!txtCK.AllowEdit)
			{
				// lấy chiết khấu trên 1 dòng
				double nPhanTramCK = 0;
				int rowCount2 = 0;

				foreach (DataRow dataRow2 in dt.Rows)
				{
					if (DataUtil.CanAccess(dataRow2) && CoreCols.GetDouble(Cols.SoLuong, dataRow2) > 0 && CoreCols.GetDouble(Cols.GiaBan, dataRow2) > 0)
					{
						double nChieKHauDong = CoreCols.GetDouble(Cols.CK, dataRow2);

						if (nChieKHauDong > 0)
						{
							nPhanTramCK += CoreCols.GetDouble(Cols.CK, dataRow2);
							rowCount2 += 1;
						}
					}
				}

				if (nPhanTramCK > 0 && rowCount2 > 0)
				{
					nPhanTramCK = Math.Round(nPhanTramCK / rowCount2);
				}

				if (txtCK.NumValue != nPhanTramCK)
					txtCK.NumValue = nPhanTramCK;
			}

			double nTongTThan = txtTienHang.NumValue + txtTienThue.NumValue + txtChiPhi.NumValue - txtTienCK.NumValue;
			txtTongTien.NumValue = nTongTThan;

			txtTongTienPhaiTra.NumValue = nTongTThan + txtNoCu.NumValue;

		}

		/// <summary>
		/// New grid rows start with false flags and zero amounts, this voucher's ID1 and the header
		/// warehouse. Errors are logged, not shown.
		/// </summary>
		private void g_AfterAddRow(object sender, RowColEventArgs e)
		{
			try
			{
				g[e.Row, "KhuyenMai"] = false;
				g[e.Row, "STTien"] = false;
				g[e.Row, "STCK"] = false;

				g[e.Row, "SoLuong"] = 0;
				g[e.Row, "CK"] = 0;
				g[e.Row, "GiaBan"] = 0;
				g[e.Row, "TienCK"] = 0;
				g[e.Row, "TienCK2"] = 0;
				g[e.Row, "ThanhTien"] = 0;
				g[e.Row, "TienHang"] = 0;
				g[e.Row, "ID1"] = strID1;


				CoreCols.SetValue("MaKho", e.Row, g, cboMaKho.SelectedValue);
				CoreCols.SetValue("TenKho", e.Row, g, cboMaKho.aaValueName);
			}
			catch (Exception ex)
			{
				Msg.LogError(ex);
			}

		}

		/// <summary>
		/// Dispatches on the edited column. Quantity, price and CK2 only need the line rebuilt, and
		/// a price edit is also copied to GiaTruoc. A CK edit recomputes TienCK, and a TienCK edit
		/// recomputes CK. The shared helpers then run, and each may ask for a rebuild. Any rebuild
		/// request leads to CapNhatThanhTienRow, which also refreshes the totals.
		/// </summary>
		private void g_AfterEdit(object sender, RowColEventArgs e)
		{
			try
			{
				string cName = g.Cols[e.Col].Name;

				double nTienCK = Fields.ToDouble(g.GetValue("TienCK"), 0);
				double nCK = Fields.ToDouble(g.GetValue("CK"), 0);
				double nSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0);
				double nGiaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
				double nThanhTienHang = Fields.ToDouble(g.GetValue("ThanhTien"), 0);

				bool daUpdate = false;

				if (CoreCols.Is("SoLuong", cName) || CoreCols.Is("GiaBan", cName) || CoreCols.Is("CK2", cName))
				{
					if (CoreCols.Is("GiaBan", cName))
					{
						g[e.Row, "GiaTruoc"] = g[e.Row, "GiaBan"];
					}

					daUpdate = true;
				}
				else if (CoreCols.Is("CK", cName))
				{
					CapNhatTienCK(true);
					daUpdate = true;
				}
				else if (CoreCols.Is("TienCK", cName))
				{
					// kiểm tra số lượng * giá bán
					CapNhatCK();
					daUpdate = true;
				}

				PosUIHelper.CW_GridAfterEdit(g, cName);
				LotDateHelper.AfterEditXuat(g, cName);

				if (PosGiaCongs.HopDong_UpdateSoLuongM2(g, cName))
				{
					daUpdate = true;
				}

				if (PosGiaCongs.UpdateDonGiaTong(g, cName, "GiaBan"))
				{
					daUpdate = true;
				}

				if (daUpdate)
				{
					CapNhatThanhTienRow();
				}
			}
			catch (Exception ex)
			{
				Msg.CommonError(ex);
			}
		}

		/// <summary>
		/// Recomputes the row amount from the percent, rounded to a whole number: 3 × 15,000 at 5%
		/// gives 2,250. STCK is true when the stored amount had to change.
		/// </summary>
		private double CapNhatTienCK(bool isSuaCK)
		{
			double nChietKhau = Fields.ToDouble(g.GetValue("CK"), 0);
			double nSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0);
			double nGiaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
			double nTienChietKhau = Fields.ToDouble(g.GetValue("TienCK"), 0);

			// tính lại tiền CK
			double nTienCK = Math.Round((nSoLuong * nGiaBan * nChietKhau) / 100);

			g[g.Row, "STCK"] = (nTienCK != nTienChietKhau);

			if (nTienCK != nTienChietKhau)
			{
				g[g.Row, "TienCK"] = nTienCK;
				nTienChietKhau = nTienCK;
			}

			return nTienChietKhau;
		}

		/// <summary>
		/// Recomputes the percent from the amount, to one decimal: 2,000 on 3 × 15,000 = 45,000
		/// gives 4.4. When quantity × price is 0, nothing changes and the current CK is returned.
		/// </summary>
		private double CapNhatCK()
		{
			double nChietKhau = Fields.ToDouble(g.GetValue("CK"), 0);
			double nSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0);
			double nGiaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
			double nTienChietKhau = Fields.ToDouble(g.GetValue("TienCK"), 0);

			// tính lại tiền CK
			if (nSoLuong * nGiaBan != 0)
			{
				double nChietKhauMoi = Math.Round(nTienChietKhau * 100 / (nSoLuong * nGiaBan), 1);

				if (nChietKhau != nChietKhauMoi)
				{
					g.SetValue("CK", nChietKhauMoi);
				}

				g[g.Row, "STCK"] = (nChietKhau != nChietKhauMoi);
				nChietKhau = nChietKhauMoi;
			}

			return nChietKhau;
		}

		/// <summary>
		/// The second discount CK2 applies to what remains after the first. For example, 3 × 15,000
		/// with TienCK 2,250 and CK2 at 10 leaves 42,750, so TienCK2 is 4,275 and ThanhTien is
		/// 38,475. STTien records whether the stored ThanhTien differed from the new value.
		/// </summary>
		private void CapNhatThanhTienRow()
		{
			double nSoLuong = Fields.ToDouble(g.GetValue("SoLuong"), 0);
			double nGiaBan = Fields.ToDouble(g.GetValue("GiaBan"), 0);
			double nCkHangLoat = Fields.ToDouble(g.GetValue("CK2"), 0);
			double nTienChietKhau = Fields.ToDouble(g.GetValue("TienCK"), 0);

			// tính lại tiền CK
			double nTienCK = ((nSoLuong * nGiaBan) - nTienChietKhau) * nCkHangLoat / 100;
			if (Fields.ToDouble(g.GetValue("TienCK2"), 0) != nTienCK)
			{
				g[g.Row, "TienCK2"] = nTienCK;
			}

			double nThanhTienRow = Fields.ToDouble(g.GetValue("ThanhTien"), 0);

			// tính thành tiền >> tính lại CK
			g[g.Row, "STTien"] = (nThanhTienRow != ((nSoLuong * nGiaBan) - nTienChietKhau - nTienCK));

			g[g.Row, "ThanhTien"] = (nSoLuong * nGiaBan) - nTienChietKhau - nTienCK;
			g[g.Row, "TienHang"] = (nSoLuong * nGiaBan);

			TinhTongTien();
		}


		/// <summary>
		/// Fills the current row from the chosen item: quantity 1, price from GiaBanSi, zero
		/// discounts, and an amount equal to the price. The cursor then moves to SoLuong. A null
		/// row does nothing.
		/// </summary>
		private void sfBarcode_aaItemSelected(DataRow dr)
		{
			if (dr == null)
			{
				return;
			}
			try
			{
				g.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));


				string itemBarcode = Fields.ToText(dr["MaBarCode"], "");
				g[g.Row, "MaBarCode"] = itemBarcode;

				string itemMaHang = Fields.ToText(CoreCols.GetString("MaHang", dr), "");
				// MaBienThe falls back to MaHang when the item has no barcode, and that fallback
				// value is also used to pick the warehouse.
				itemBarcode = string.IsNullOrEmpty(itemBarcode) ? itemMaHang : itemBarcode;
				g[g.Row, "MaBienThe"] = itemBarcode;

				PosLookup.SetMaKho(g, itemBarcode, cboMaKho);
				g[g.Row, "MaHang"] = itemMaHang;

				g[g.Row, "TenHang2"] = CoreCols.GetString("Name", dr);
				PosUIHelper.SetDvt(dr, g, "DVT");

				int itemSoLuong = 1;
				g[g.Row, "SoLuong"] = itemSoLuong;

				double itemGiaBan = Fields.ToDouble(dr["GiaBanSi"], 0);
				g[g.Row, "GiaBan"] = itemGiaBan;
				g[g.Row, "TienCK"] = 0;
				g[g.Row, "TienCK2"] = 0;
				g[g.Row, "ThanhTien"] = itemSoLuong * itemGiaBan;
				g[g.Row, "TienHang"] = itemSoLuong * itemGiaBan;

				PosUIHelper.BindDVTCWBan(g, g.Row, dr);

				TinhTongTien();
				PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
			}
			catch (Exception ex)
			{
				Msg.CommonError(ex);
			}
		}
		#endregion

		#region Toolbar
		protected override void NewMode()
		{
			try
			{
				// A number that is already filled, such as a generated one, cannot be typed over;
				// an empty one must be typed.
				if (!txtID2.IsEmpty)
				{
					txtID2.AllowEdit = false;
				}
				else
				{
					txtID2.AllowEdit = true;
				}
				// The creator is always the current user.
				cboMaNVLap.SelectedValue = CurrentUser.EmpID;
				// Until a customer is picked, the voucher is on the list of a customer without one.
				if (cboMaBG.IsEmpty)
				{
					cboMaBG.SelectedValue = PosLookup.GetBangGiaMacDinh(LoaiBangGia.Ban);
				}

				cboMaKH.Focus();
				SysList.Populate(this);
			}
			finally
			{ }
		}

		protected override void ReadOnlyMode()
		{
			SetDataControl();

			txtID2.AllowEdit = false;
		}

		protected override void EditMode()
		{
			SetDataControl();
			txtID2.AllowEdit = false;
			g.Focus();
			g.StartEdittingGrid(1, 1, '\0');
		}

		protected override void btnDeleteRow_Click(object sender, EventArgs e)
		{
			// A row with no item code is not deleted. Otherwise the delete is followed by
			// TinhTongTien.
			string ma = CoreCols.GetString(Cols.MaBienThe, g);
			if (string.IsNullOrEmpty(ma))
				return;

			g.CallDeleteRows(TinhTongTien);
			return;
		}
		#endregion

		private void dtpNgayLap_aaDateChanged(object sender, EventArgs e)
		{
			// The posting date always follows the creation date, both when it changes and when it
			// is validated.
			dtpNgayHT.Value = dtpNgayLap.Value;
		}
		private void dtpNgayLap_Validated(object sender, EventArgs e)
		{
			dtpNgayHT.Value = dtpNgayLap.Value;
		}

		private void txtNoCu_aaTextChanged(object sender, EventArgs e)
		{
			// Same formula as the last step of TinhTongTien: payable = prior debt + total.
			txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
		}

		private void txtTongTien_aaTextChanged(object sender, EventArgs e)
		{
			txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
		}

		private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
		{
			string maKH = cboMaKH.SelectedValue;
			string sid2 = txtID2.Text;

			// Builds a cash receipt from this voucher's customer, number and header row. A header
			// row must exist.
			var frm = EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN.FromPQTThuTM(maKH, sid2, Entity.dtInfo.Rows[0]);
			MainUI.OpenForm(frm, false);
		}

		private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
		{
			string maKH = cboMaKH.SelectedValue;
			string sid2 = txtID2.Text;

			// Same as the cash receipt, but for a bank receipt.
			var frm = EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN.FromPQTThuNH(maKH, sid2, Entity.dtInfo.Rows[0]);
			MainUI.OpenForm(frm, false);
		}

		private void btnMenuBottom_Click(object sender, EventArgs e)
		{
			// Shows the two receipt items under the toolbar button that was clicked.
			UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
		}

		/// <summary>
		/// Adds one row per picked item, with the header warehouse and price GiaBanSi, then
		/// rebuilds the totals.
		/// </summary>
		private void btnChonMaHang_Click(object sender, EventArgs e)
		{
			PosEditor.ShowChonMaHang(this, g.FindCombo("MaBienThe"), delegate (DataRow[] rows)
			{
				DataTable dt = g.Table;

				foreach (DataRow dr in rows)
				{
					DataRow newRow = dt.NewRow();
					string itemBarcode = Convert.ToString(CoreCols.GetString("Code", dr));
					newRow["MaBienThe"] = itemBarcode;
					newRow["MaKho"] = cboMaKho.SelectedValue;
					newRow["TenKho"] = cboMaKho.SelectedName;
					newRow["TenHang2"] = CoreCols.GetString("Name", dr);
					newRow["MaBarCode"] = dr["MaBarCode"];

					newRow["MaHang"] = CoreCols.GetString("MaHang", dr);
					PosUIHelper.SetDvt(dr, newRow, "DVT");

					// With quantity 0, every derived amount below comes out 0 until a quantity is
					// entered; CK and CK2 are whatever the new row holds by default.
					int itemSoLuong = 0;
					newRow["SoLuong"] = itemSoLuong;
					newRow["GiaBan"] = dr["GiaBanSi"];

					double nGiaBan = Fields.ToDouble(newRow["GiaBan"], 0);

					double nCK = Fields.ToDouble(newRow["CK"], 0);

					double nCK2 = Fields.ToDouble(newRow["CK2"], 0);

					double itemTienCK = itemSoLuong * nGiaBan * nCK / 100;

					newRow["TienCK"] = itemTienCK;

					double nTienCK2 = ((itemSoLuong * nGiaBan) - itemTienCK) * nCK2 / 100;
					newRow["TienCK2"] = nTienCK2;

					newRow["ThanhTien"] = (itemSoLuong * nGiaBan) - itemTienCK - nTienCK2;
					newRow["TienHang"] = (itemSoLuong * nGiaBan);
					newRow["ID1"] = strID1;

					dt.Rows.Add(newRow);
				}

				TinhTongTien();
			});
		}

		/// <summary>
		/// Uses SoNgayTT, while the ValueChanged handler below uses the term box, and the two can
		/// differ. For example, SetDataControl puts 1 in the box while SoNgayTT is still 0. An
		/// issue date plus a 30-day term gives a payment date 30 days later. Exceptions are
		/// swallowed.
		/// </summary>
		private void dtpNgayPhatHanh_Validated(object sender, EventArgs e)
		{
			try
			{
				dtpNgayTT.Value = dtpNgayPhatHanh.Value.AddDays(Convert.ToDouble(SoNgayTT));
			}
			catch { }
		}

		private void dtpNgayPhatHanh_aaDateSelected(object sender, EventArgs e)
		{
			try
			{
				dtpNgayTT.Value = dtpNgayPhatHanh.Value.AddDays(txtDebtLimitDay.IntValue);
			}
			catch { }
		}

		private void cboMaKho_aaItemChanged(object sender, EventArgs e)
		{
			// Passes the new header warehouse to the grid through BindMaKho.
			PosGiaCongs.BindMaKho(cboMaKho, g);
		}

		protected override void btnF7_Click(object sender, EventArgs e)
		{
			// Imports Excel rows into the grid through OnReadExcel; the totals are rebuilt when
			// the import window closes.
			SydaraFormImport frm = new SydaraFormImport(g, entity.dtItem);

			frm.OnReader += OnReadExcel;

			frm.AfterClose += () => TinhTongTien();

			ShowImport(frm);
		}

		private void OnReadExcel(ValvaTix.XlsxReader reader)
		{
			// Runs the import while the form is blocked; ProcessReader hands the work to the UI
			// thread with Invoke.
			UIBlock.Block(this, () => ProcessReader(reader));
		}

		/// <summary>
		/// Clears the grid, then walks the sheet rows in order. Rows before the first header are
		/// skipped. Each header row rebuilds the column map and sets the header warehouse as the
		/// default. After a header, reading stops at ShouldStop, and group and ignored rows are
		/// skipped. Every other row becomes an item row carrying this voucher's ID1.
		/// </summary>
		private void ProcessReader(ValvaTix.XlsxReader reader)
		{
			Invoke(new MethodInvoker(() =>
			{
				ColPQuyetToanLe cols = new ColPQuyetToanLe();

				g.Redraw = false;

				DataTable dtItem = g.Table;

				try
				{
					g.ClearRows();


					DataTable dtItem2 = g.Table;

					var rows = reader.GetRows();

					int rowIndex = 1;

					bool hasHeader = false;
					while (rows.Count > 0)
					{
						var row = rows.Dequeue();
						// rowIndex is incremented before use, so the first sheet row is examined
						// as 2.
						rowIndex++;

						if (cols.IsHeader(row, rowIndex))
						{
							cols = ColPQuyetToanLe.Parse(reader, row.Start.Row);

							cols.Prepare();

							cols.Kho = new LookupItem()
							{
								Code = cboMaKho.SelectedValue,
								Name = cboMaKho.aaValueName
							};

							hasHeader = true;
						}
						else
						{
							if (!hasHeader)
								continue;

							if (cols.ShouldStop(row, rowIndex))
								break;

							if (cols.IsGroup(row, rowIndex))
								continue;

							if (cols.Ignore(row, rowIndex))
							{
								continue;
							}

							DataRow newRowItem = dtItem.NewRow();

							newRowItem["ID1"] = strID1;

							cols.UpdateRowNoGroup(row, rowIndex, newRowItem);

							dtItem.Rows.Add(newRowItem);
						}
					}
				}
				finally
				{
					// The grid is reformatted even if reading fails, but EndImport and the totals
					// run only when it succeeds.
					FormatGrid();
				}

				cols.EndImport();

				TinhTongTien();
			}));
		}

		/// <summary>
		/// Used as the callback by every export and print. It adds report columns to the header
		/// table, copies control values into the row, and takes HangMuc from the notes and the VAT
		/// rate from the tax combo text. The customer name falls back to the combo, and the address
		/// comes from the customer record when one is found.
		/// </summary>
		private void FillRowInfo(DataRow rowInfo)
		{
			DataTable info = rowInfo.Table;

			info.AddColumn("TenDuAn");
			info.AddColumn("TenHD");
			info.AddColumn("TenHopDong");
			info.AddColumn("TenCongTrinh");
			info.AddColumn("HangMuc");
			info.AddColumn("TenKH");
			info.AddColumn("DiaChi");
			info.AddColumn("DiaChiCT");
			info.AddColumn("TyLeTT", typeof(double));
			info.AddColumn("TyLeHT", typeof(double));
			info.AddColumn("TyLeVAT", typeof(double));


			UIForms.GetDataFromControl(this, rowInfo);

			rowInfo["HangMuc"] = txtGhiChu.Text;
			rowInfo["TyLeVAT"] = Fields.ToDouble(cboThueSuat.aaValueName, 0);


			DataRow drKH = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue).FirstRow();
			if (string.IsNullOrEmpty(CoreCols.GetString(Cols.TenKH, rowInfo)))
			{
				CoreCols.SetValue(Cols.TenKH, rowInfo, cboMaKH.aaValueName);
			}

			if (drKH != null)
			{
				rowInfo["DiaChi"] = CoreCols.GetString(Cols.DiaChi, drKH);
			}
		}

		protected override void btnF8_Click(object sender, EventArgs e)
		{
			List<ButtonEvent> events = new List<ButtonEvent>
			{
				ButtonEvent.New("PhieuQuyetToan", "Phiếu quyết toán", TlsExportPhieuQuyetToan_Click),
				ButtonEvent.New("PXKChiTiet", "PXK chi tiết", tlsExportPXKDetail_Click),
				ButtonEvent.New("PXKTongHop", "PXK tổng hợp", tlsExportPXKMaster_Click),
			};
			ShowExportMenu(events);
		}

		private void tlsExportPXKDetail_Click(ActionArgs ctx)
		{
			// false is passed here, as in the other export handlers; the TlsPrint handlers below
			// pass true.
			PosExportPQT.DoExportXK(Entity.dtInfo, g.Table, FillRowInfo, false);
		}

		private void tlsExportPXKMaster_Click(ActionArgs ctx)
		{
			PosExportPQT.DoExportMasterXK(Entity.dtInfo, g.Table, FillRowInfo, false);
		}

		private void TlsExportPhieuQuyetToan_Click(ActionArgs ctx)
		{
			PosExportPQT.DoExportHDLe(Entity.dtInfo, g.Table, FillRowInfo, false);
		}



		protected override void btnF9_Click(object sender, EventArgs e)
		{
			// The print menu lists the same three entries with the same handlers as the export
			// menu.
			List<ButtonEvent> events = new List<ButtonEvent>
			{
				ButtonEvent.New("PhieuQuyetToan", "Phiếu quyết toán", TlsExportPhieuQuyetToan_Click),
				ButtonEvent.New("PXKChiTiet", "PXK chi tiết", tlsExportPXKDetail_Click),
				ButtonEvent.New("PXKTongHop", "PXK tổng hợp", tlsExportPXKMaster_Click),
			};
			ShowInAnMenu(events);
		}

		private void TlsPrintPQT_Click(object sender, EventArgs e)
		{
			PosExportPQT.DoExportHDLe(Entity.dtInfo, g.Table, FillRowInfo, true);
		}
		private void TlsPrintPXKDetail_Click(object sender, EventArgs e)
		{
			PosExportPQT.DoExportXK(Entity.dtInfo, g.Table, FillRowInfo, true);
		}
		private void TlsPrintPXKTongHop_Click(object sender, EventArgs e)
		{
			PosExportPQT.DoExportMasterXK(Entity.dtInfo, g.Table, FillRowInfo, true);
		}

		private void G_MouseClick(object sender, MouseEventArgs e)
		{
			// Only Ctrl with a left click opens the row menu, at the click point.
			if (e.Button == MouseButtons.Left && ModifierKeys == Keys.Control)
			{
				Point point = g.PointToScreen(e.Location);
				ctmGridAction.Show(point);
			}
		}

		/// <summary>
		/// Appends a blank row that copies Group1 to Group4 from the current row. Nothing happens
		/// on row 1 or earlier, on a node row, or without a table.
		/// </summary>
		private void TlsCtmGridAddRow_Click(object sender, EventArgs e)
		{
			if (g.Row <= 1)
				return;

			if (g.Rows[g.Row].IsNode)
				return;

			DataTable dt = g.Table;
			if (dt == null)
				return;

			g.Redraw = false;
			try
			{
				string g1 = CoreCols.GetString("Group1", g);
				string g2 = CoreCols.GetString("Group2", g);
				string g3 = CoreCols.GetString("Group3", g);
				string g4 = CoreCols.GetString("Group4", g);

				DataRow row = dt.NewRow();

				row["MaBienThe"] = "";

				row["Group1"] = g1;
				row["Group2"] = g2;
				row["Group3"] = g3;
				row["Group4"] = g4;

				dt.Rows.Add(row);
			}
			finally
			{
				// Reformats the grid even if adding the row fails.
				g.AfterFormat();
			}
		}

		/// <summary>
		/// For each row with an item and a lot, looks up the matching corner-lot rows. Each match
		/// not yet present is inserted right after that row. The new row takes the current row's
		/// values, overlaid with the corner-lot columns, and gets ID 0. TienHang and ThanhTien are
		/// the corner-lot quantity × the current price, and IDItemReft is the corner-lot ID.
		/// </summary>
		private void BtnLoadLotBeGoc_Click(object sender, EventArgs e)
		{
			DataTable dt = g.Table;
			DataTable dtLotGoc = PosGiaCongs.GetLotBeGoc(dt);
			if (dtLotGoc.Rows.Count <= 0)
			{
				Msg.Info("Không có phần bể góc nào.", "");
				return;
			}
			int index = 0;
		
			List<string> colsPXK = DataUtil.GetColumns(dt);
			List<string> colsBeGoc = DataUtil.GetColumns(dtLotGoc);

			while (index < dt.Rows.Count)
			{
				DataRow rowPXK = dt.Rows[index];
				string maHang = CoreCols.GetString(Cols.MaBienThe, rowPXK);
				string soLot = CoreCols.GetString(Cols.SoLot, rowPXK);

				if (string.IsNullOrEmpty(maHang) || string.IsNullOrEmpty(soLot))
				{
					index++;
					continue;
				}

				// Single quotes are doubled so the codes can sit inside DataTable.Select filters.
				string maHangFilter = maHang.Replace("'", "''");
				string soLotFilter = soLot.Replace("'", "''");

				DataRow[] drBeGocs = dtLotGoc.Select("MaHang='" + maHangFilter + "' AND SoLot='" + soLotFilter + "'");
				if (drBeGocs.Length == 0)
				{
					index++;
					continue;
				}

				// lấy dòng trả còn lại
				DataRow[] drPXKLot = dt.Select("MaHang='" + maHangFilter + "' AND SoLot='" + soLotFilter + "' AND SoLuong < 0");

				index++;

				// Only existing rows with a negative quantity are checked by IDItemReft, so a
				// corner lot already loaded is not added again.
				Dictionary<string, DataRow> rowCheck = new Dictionary<string, DataRow>();
				// nếu thấy tồn tại Id thì bỏ qua
				if(drPXKLot.Length > 0)
				{
					foreach (DataRow drIdLot in drPXKLot)
					{
						string idLot = CoreCols.GetString(Cols.IDItemReft, drIdLot);
						rowCheck[idLot] = drIdLot;
					}
				}
				

				foreach (DataRow drBeGoc in drBeGocs)
				{
					string idBeGoc = CoreCols.GetString(Cols.ID, drBeGoc);
					if (rowCheck.ContainsKey(idBeGoc))
						continue;

					DataRow rowNew = dt.NewRow();
					DataUtil.CopyRow(rowPXK, rowNew, colsPXK);
					DataUtil.CopyRow(drBeGoc, rowNew, colsBeGoc);
					rowNew["ID"] = 0;
					double so = CoreCols.GetDouble(Cols.SoLuong, drBeGoc);
					double gia = CoreCols.GetDouble(Cols.GiaBan, rowPXK);
					CoreCols.SetValue(Cols.TienHang, rowNew, so * gia);
					CoreCols.SetValue(Cols.ThanhTien, rowNew, so * gia);
					CoreCols.SetValue(Cols.IDItemReft, rowNew, idBeGoc);

					// index moves past each inserted row, so new rows are not scanned again. A row
					// at index 3 with two new matches gets them at 4 and 5, and the scan resumes
					// at 6.
					dt.Rows.InsertAt(rowNew, index++);
				}
			}

			TinhTongTien();
		}

		/// <summary>
		/// Returns true, which blocks the save, only when there are warnings and the user does not
		/// answer Yes.
		/// </summary>
		private bool CheckCanhBao()
		{
			ValidateLotDateRes result = PosGiaCongs.ValidateXuatLotDateGiaCong(g, strID1);

			if (result.HasWarn)
			{
				CanhBaoLotDateDialog cb = new CanhBaoLotDateDialog(result.dtWarn);

				if (cb.ShowDialog() != DialogResult.Yes)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Any negative-quantity row in the grid ends the check with false. Otherwise, a corner lot
		/// with a non-empty lot number and no grid row matching both its SoLot and its ID in
		/// IDItemReft returns true. Lots with an empty number never trigger it.
		/// </summary>
		private bool NeedAddVienBeGoc()
		{
			DataTable dtItem = g.Table;
			if (dtItem.Select("SoLuong<0").Length == 0)
			{
				// chỉ có số Lượng > 0
				// kiểm tra xem còn lot bể góc chưa xóa ko
				DataTable dt2 = PosGiaCongs.GetLotBeGoc(dtItem);

				if (dt2.Rows.Count <= 0)
					return false;

				int t = 0;
				while (t < dt2.Rows.Count)
				{
					string soLot = CoreCols.GetString(Cols.SoLot, dt2.Rows[t]);
					long id = CoreCols.GetLong(Cols.ID, dt2.Rows[t]);

					DataRow[] dr = dtItem.Select(string.Format("SoLot='{0}' and IDItemReft={1}", (soLot ?? "").Replace("'", "''"), id));
					if (dr.Length == 0)
					{
						if (!string.IsNullOrEmpty(soLot))
							return true;
					}

					t++;
				}
			}

			return false;
		}
	}
}
