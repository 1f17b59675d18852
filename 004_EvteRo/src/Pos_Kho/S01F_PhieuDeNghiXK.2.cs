/*
 * Runs a Windows Forms document screen whose header fields and item grid are saved to
 * S09T_HopDong_INFO and S09T_HopDong_ITEM. Item rows come from barcode scans, a grid lookup, a
 * multi-item picker, the S01S_TPXK_FTDM query, a stock report table or another voucher's item
 * table. The base form drives the lifecycle: PreEdit gates editing, BeforeSave validates, and Save
 * calls GetDataForSave before writing. The entity's drInfo and dtItem and the grid g are the
 * shared state. TinhTongTien recomputes the two totals from grid subtotals after most changes.
 */
namespace EvteRo.Pos_Kho
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using C1.Win.C1FlexGrid;
	using PrineVo;
	using static PrineVo.Views;
	using PrineVo.Core.DataFuncs;
	using TalriRo;
	using WelteRex;
	using PrineVo.Reports;
	using PrineVo.FormExtensions;
	using EvteRo.Lookup.Handlers;
	using EvteRo.BanHang;
	using EvteRo.LotDate;
	using EvteRo.Pos_BaoCao;
	using EvteRo.Pos_Common;
	using EvteRo.PosKho;
	using PrineVo.Forms;
	using PrineVo.Controls;

	[MenuForm("lblS01_DeNghiXK")]
	public class S01F_PhieuDeNghiXK : SydaraFormChungTu
	{
		/// <summary>
		/// Invoked with this form at the start of NewMode, before SysList.Populate runs and LoaiCT
		/// is set, so a caller can prefill a new document.
		/// </summary>
		public Action<S01F_PhieuDeNghiXK> OnLoadPXK;
		/// <summary>
		/// Read-only total of the grid's ThanhTien column, refreshed only through TinhTongTien.
		/// </summary>
		SydaraNumber txtTongTien;
		SydaraNumber txtTongSL;
		/// <summary>
		/// Scan box whose selected lookup row is appended as a new item by
		/// cbBarcode_aaItemSelected.
		/// </summary>
		BarcodeTextBox cboBarcode;
		/// <summary>
		/// Quantity given to the next scanned item; it is reset to 1 after each scan, and zero or
		/// negative values are treated as 1.
		/// </summary>
		SydaraNumber txtSoLuong;
		GroupBox grpBarCode;
		/// <summary>
		/// Shows stock for an item code and warehouse, updated on grid click and on grid lookup
		/// selection.
		/// </summary>
		StatusLabel lblTonKho;

		/// <summary>
		/// Static factory that returns a new form for the given ID1 and copy flag.
		/// </summary>
		public static Form DeNghiXK(string ID1 = "", bool copy = false)
		{
			return new S01F_PhieuDeNghiXK(ID1, copy);
		}

		/// <summary>
		/// Chains to the main constructor with an empty ID1 and copy false.
		/// </summary>
		public S01F_PhieuDeNghiXK() : this("", false)
		{
			
		}
		/// <summary>
		/// Wired in Setupform to lblTonKho, the grid and the header warehouse combo.
		/// </summary>
		TonKhoHienTai tonKhoNow = new TonKhoHienTai();
		private IContainer components = null;

		/// <summary>
		/// Controls are built first, then the entity is created from ID1 and the copy flag exactly
		/// as passed.
		/// </summary>
		public S01F_PhieuDeNghiXK(string ID1 = "", bool copy = false)
			: base()
		{
			InitializeComponent();
			entity = new DeNghiXuatKhoEntity(ID1, copy);
		}

		/// <summary>
		/// Each attributed property binds a data field and places it in one of the four panel
		/// categories returned by GetPanels; the optional type is its lookup source.
		/// </summary>
		[FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth._1)]
		public SydaraComboBox cboMaKho { get; set; }

		[FieldTLeft("MaBP", typeof(LookupBoPhan), Width = FieldWidth._1)]
		public SydaraComboBox cboMaBP { get; set; }

		[FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth._1)]
		public SydaraComboBox cboMaKH { get; set; }

		[FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth._1)]
		public SydaraComboBox cboMaNV { get; set; }

		[FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth._1)]
		public SydaraComboBox cboMaDA { get; set; }

		[FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth._1)]
		public DateTimeEditor dtpNgayGiao { get; set; }

		[FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth._2)]
		public TextEditor txtGhiChu { get; set; }

		[FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth._2)]
		public TextEditor txtID2 { get; set; }

		[FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth._2)]
		public DateTimeEditor dtpNgayLap { get; set; }

		[FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth._2)]
		public DropdownEditor cboTrangThaiCT { get; set; }

		[FieldBLeft("NguoiLienHe", Label = "Liên hệ", Width = FieldWidth._1)]
		public TextEditor txtNguoiLienHe { get; set; }

		[FieldBLeft("MaNVKD", Label = "NV mua hàng", Width = FieldWidth._1)]
		public SydaraComboBox cboMaNVKD { get; set; }

		[FieldBLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth._1)]
		public SydaraComboBox cboMaBG { get; set; }

		[FieldBRight("MaTien", typeof(LookupTyGia))]
		public SydaraComboBox cboMaTien { get; set; }

		/// <summary>
		/// The two BRightReadOnly fields are shown but not edited; SetEnableControl also disables
		/// cboMaNVLap.
		/// </summary>
		[FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
		public SydaraComboBox cboMaNVLap { get; set; }

		[FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
		public TextEditor txtLoaiCT { get; set; }

		protected override List<FieldCategory> GetPanels()
		{
			return new List<FieldCategory>() { FieldCategory.TopLeft, FieldCategory.TopRight, FieldCategory.BottomLeft, FieldCategory.BottomRight };
		}

		public string MaPhieuParent
		{
			get; set;
		}

		/// <summary>
		/// Từ tính định mức phương án
		/// </summary>
		public void FromTDM(string id1List, string id2List)
		{
			// Redraw stays off during the bulk add, and the finally block restores it and
			// recomputes totals even if the query throws.
			try
			{
				g.Redraw = false;

				// The query receives id1List, the current language and Type 0.
				DataTable dtb = Db.FetchTable("S01S_TPXK_FTDM",
					"@ID1", SqlDbType.NVarChar, id1List,
					"@lang", SqlDbType.NVarChar, lg,
					"@Type", SqlDbType.NVarChar, 0);

				// Header values come from the first result row only; with no rows the header is
				// untouched and no items are added.
				if (dtb.Rows.Count > 0)
				{
					DataRow dr = dtb.Rows[0];
					drInfo.SetValue("id1ref", id1List);
					drInfo.SetValue("Field3", dr.GetString("MaTP"));
					drInfo.SetValue("Field4", dr.GetString("DVTTP"));
					drInfo.SetValue("LoaiCT", "DNXK");
					drInfo.SetValue(Cols.GhiChu, "Xuất kho cho " + dr.GetString("ID2LSX"));
				}
				// Each result row becomes one item row; MaHang and MaBienThe both take MaNVL, and
				// the quantity comes from SLYeuCauHH.
				foreach (DataRow dr in dtb.Rows)
				{
					DataRow drow = dtItem.NewRow();

					drow.SetValue(Cols.TenHang2, dr.GetString(Cols.TenHang));
					// Tên HaHang
					drow.SetValue(Cols.TenHang, dr.GetString(Cols.TenHang));

					// Mã mặt hàng
					drow.SetValue(Cols.MaHang, dr.GetString(Cols.MaNVL));
					// Mã barcode
					drow.SetValue(Cols.MaBienThe, dr.GetString(Cols.MaNVL));
					// Đơn vị tính
					drow.SetValue(Cols.MaDVT, dr.GetString("DVTNVL"));
					// Số lượng
					drow.SetValue(Cols.SoLuong, dr.GetString("SLYeuCauHH"));
					// Mã kho						
					drow.SetValue(Cols.MaKho, dr.GetString("KhoNVL"));

					// ID1 phiếu yêu cầu vật tư					
					drow.SetValue(Cols.ID1Ref, dr.GetString("ID1TDM"));

					// ID item phiếu yêu cầu vật tư					
					drow.SetValue(Cols.IDItemReft, dr.GetString("IDTDM"));
					// ID2 phiếu yêu cầu vật tư					
					drow.SetValue(Cols.ID2Ref, dr.GetString("ID1LSX"));

					// TenDVT hiển thị lên grid
					drow.SetValue("TenDVT", dr.GetString("TenDVTNVL"));
					// Mã thành phẩm
					drow.SetValue("Field3", dr.GetString("MaTP"));
					// Đơn vị thành phẩm
					drow.SetValue("Field4", dr.GetString("DVTTP"));
					// Mã khách hàng
					drow.SetValue("Field5", dr.GetString("MaKH"));
					// Every added row is marked not cancelled and tied to the current document's
					// ID1.
					drow.SetValue("Huy", 0);
					drow.SetValue("ID1", strID1);

					this.Entity.dtItem.Rows.Add(drow);
					// One reference entry is added per item row, so several rows from the same
					// source produce repeated entries.
					this.Entity.IDRefs.Add(new IDRefItem()
					{
						FromID1 = drow.GetString(Cols.ID1Ref),
						FromID2 = drow.GetString(Cols.ID2Ref),
						FromLoai = "TDM",
						GhiChu = "Tính định mức -> phiếu xuất kho"
					});
				}
				g.AfterFormat();
			}
			finally
			{
				g.Redraw = true;
				TinhTongTien();
			}
		}
		/// <summary>
		/// Adds the create button, the multi-item picker only when IV_ChonNhieuMaHangChungTu is
		/// set, and the stock and location buttons; SetEnableControl toggles btn_CreatePXK.
		/// </summary>
		protected override List<ButtonEvent> GetToolbarButtons()
		{
			var list = base.GetToolbarButtons();
			list.Add(ButtonEvent.WithClick("btn_CreatePXK", "Tạo phiếu xuất kho", btn_CreatePNK_Click));
			if (PosThietLap.IV_ChonNhieuMaHangChungTu)
			{
				list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
			}
			list.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", btnOnHand_Click));
			list.Add(ButtonEvent.WithClick("btnDeXuatKho", "Đề xuất V.trí kho", btnDeXuatKho_Click));
			return list;
		}

		/// <summary>
		/// Editing is refused when the period lock check returns true, or when GetIDRefOfPXK
		/// returns a non-empty code, which is shown in the warning.
		/// </summary>
		protected override bool PreEdit()
		{
			if (entity.CheckKhoaSo())
				return false;

			string id2ref = PosKhos.GetIDRefOfPXK(strID1);
			if (!string.IsNullOrEmpty(id2ref))
			{
				Msg.Warning("Phiếu đề nghị đã được tạo phiếu xuất kho " + id2ref);
				return false;
			}

			return base.PreEdit();
		}
		protected override bool BeforeSave()
		{
			// The period-lock check runs again here, since the date may have changed while
			// editing.
			if (entity.CheckKhoaSo())
				return false;

			// An empty string means every check passed; otherwise the accumulated text is shown
			// and saving stops.
			string msg = CheckDataBeforeSave();
			if (!string.IsNullOrEmpty(msg))
			{
				Msg.Warning(msg);

				return false;
			}
			return base.BeforeSave();
		}

		/// <summary>
		/// Deletion is blocked by the period lock; DeletePXK receives the document ID1, its
		/// displayed code and DoClose.
		/// </summary>
		protected override void btnF5_Click(object sender, EventArgs e)
		{
			if (entity.CheckKhoaSo())
				return;

			PosKhos.DeletePXK(strID1, txtID2.Text, DoClose);
			TinhTongTien();
		}

		/// <summary>
		/// Prints with two tables, Info and Item. The QR column is generated on a copy of dtItem,
		/// so the live item table never gets that column.
		/// </summary>
		protected override void btnF9_Click(object sender, EventArgs e)
		{
			DataTable dtb = PosKhos.GetReport_PhieuXuatKho(strID1, lg,0);
			dtb.TableName = "Info";

			DataTable dtbItem = dtItem.Copy();
			QrCodeFactory.Generate(dtbItem, typeof(DeNghiXuatQrCodeBuilder), "QrCode");
			dtbItem.TableName = "Item";

			frmReport.ShowReport(this, new DataSet { Tables = { dtb, dtbItem } }, Name);
		}

		#region SetupForm

		/// <summary>
		/// Registers lookups and editors for header combos and grid columns. Grid MaHang selections
		/// go to sfBarcode_aaItemSelected, and scan selections go to cbBarcode_aaItemSelected.
		/// </summary>
		protected override void Setupform()
		{
			tonKhoNow.Setup(lblTonKho, g, cboMaKho);
			cboMaKH.LookupKey = typeof(LookupDoiTuong);
			cboMaKH.aaInsertRowNull = true;
			LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
			LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
			LookupNhanVien.ComboMaster_MaNV(cboMaNV);
			LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
			LookupKho.ComboGrid_MaKho(g);
			LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);
			LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
			LotDateLookup.ComboGrid_LotDate(g, "SoLot");
			LookupGridDauXe.ComboGrid_DauXe(g);
			LookupCongThuc.ComboGrid_CongThuc(g);
			g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");
			txtSoLuong.NumValue = 1;

			grpBarCode.Visible = true;
			cboBarcode.Visible = true;
			cboBarcode.CurrentGrid = g;
			cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
			cboBarcode.OnSelectedItem = (cbBarcode_aaItemSelected);

			// Both handlers return early in view mode, so loading a document for viewing does not
			// trigger their side effects.
			cboMaKho.aaItemChanged += cboKhoXuat_aaItemChanged;
			cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
		}

		/// <summary>
		/// Appends one item built from the selected lookup row. A null row is ignored.
		/// </summary>
		private void cbBarcode_aaItemSelected(DataRow dr)
		{
			if (dr == null)
				return;
			try
			{
				g.Redraw = false;
				double sl = txtSoLuong.NumValue;
				sl = sl <= 0 ? 1 : sl;

				// The lookup row's Code value becomes the item's MaBienThe and is also used to
				// pick a default warehouse.
				string mabarcode = CoreCols.GetString(Cols.Code, dr);

				DataRow drow = this.Entity.dtItem.NewRow();
				drow.SetValue(Cols.MaBienThe, mabarcode);
				drow.SetValue(Cols.MaBarCode, dr.GetString(Cols.MaBarCode));
				drow.SetValue(Cols.TenHang, dr.GetString(Cols.Name));
				drow.SetValue(Cols.MaHang, dr.GetString(Cols.MaHang));
				drow.SetValue(Cols.TenHang2, dr.GetString(Cols.Name));
				drow.SetValue(Cols.TenQuyCach, dr.GetString(Cols.QuiCach));
				drow.SetValue(Cols.GhiChu, dr.GetString(Cols.MoTa));
				// Đơn vị tính
				PosUIHelper.SetDvt(dr, drow);
				// Size, Màu
				if (PosThietLap.IsQLSizeItem)
				{
					drow.SetValue(Cols.TenSize, dr.GetString(Cols.TenSize));
				}
				if (PosThietLap.IsQLColorItem)
				{
					drow.SetValue(Cols.TenMau, dr.GetString(Cols.TenMau));
				}

				// Giá bán sỉ
				double giaBanSi = CoreCols.GetDouble("GiaBanSi", dr);
				// The unit cost column is filled from the lookup row's GiaBanSi value.
				drow.SetValue(Cols.GiaVon, giaBanSi);

				// Kho mặc định
				LookupKho.SetMaKho(drow, mabarcode, cboMaKho);
				// set default 
				if (string.IsNullOrEmpty(drow[Cols.MaKho].ToText()))
				{
					drow[Cols.MaKho] = cboMaKho.SelectedValue;
					drow[Cols.TenKho] = cboMaKho.aaValueName;
				}

				if (PosThietLap.IsQLCatchWeight)
				{
					// For catch-weight goods, the entered quantity is in catch-weight units and the
					// base quantity is that times its conversion factor. For example, HSQDCW 2.5 with
					// quantity 1 gives SoLuongCW 1 and SoLuong 2.5.
					double hsqdcw = CoreCols.GetDouble("HSQDCW", dr);
					drow.SetValue(Cols.SoLuongCW,sl);
					drow.SetValue("HSQDCW",hsqdcw);
					drow.SetValue(Cols.SoLuong, hsqdcw * sl);
				}
				else
				{
					drow.SetValue(Cols.SoLuong, sl);
				}

				drow.SetValue(Cols.Huy, 0);
				drow.SetValue(Cols.ID1, entity.ID1);

				this.Entity.dtItem.Rows.Add(drow);
				// Grid formatting and the reset to 1 happen only after the row has been added
				// successfully.
				txtSoLuong.NumValue = 1;
				g.AfterFormat();

			}
			finally
			{
				g.Redraw = true;
				TinhTongTien();
			}
			// Focus returns to the scan box so the next code can be scanned at once.
			cboBarcode.Select();
			this.ActiveControl = cboBarcode;
			cboBarcode.Focus();
			cboBarcode.FocusCode();
		}

		/// <summary>
		/// Hiển thị form chọn nhiều mã hàng
		/// </summary>       
		private void btnChonMaHang_Click(object sender, EventArgs e)
		{
			// Rows chosen in the picker are added to dtItem with this document's ID1 and the
			// header warehouse, and then totals are recomputed.
			FormSearchMaHang.ShowChonMaHangMua(this, (rows) =>
			{
				PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, strID1, cboMaKho);
				TinhTongTien();
			});
		}

		/// <summary>
		/// Reacts to a header warehouse change. It does nothing in view mode, when the combo is
		/// empty while F4 is enabled, when there is no header row, or when the value equals the
		/// stored MaKho.
		/// </summary>
		private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
		{
			if (entity.IsViewMode)
				return;
			if ((cboMaKho.IsEmpty && BtnF4Enabled) || dtInfo == null || dtInfo.Rows.Count <= 0)
				return;

			if (CoreCols.Is(dtInfo.Rows[0].GetString(Cols.MaKho), cboMaKho.SelectedValue))
				return;
			PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
		}
		/// <summary>
		/// Fills the price list from the chosen customer's MaBG, or selects the first price list
		/// when that value is empty.
		/// </summary>
		private void cboMaKH_aaItemChanged(object sender, EventArgs e)
		{
			if (entity.IsViewMode)
				return;
			DataRow dr = cboMaKH.SelectedRow;
			if (dr == null)
				return;
			string mabg = dr["MaBG"].ToText();
			// The first price list is chosen when the customer has none.
			if (string.IsNullOrEmpty(mabg))
			{
				cboMaBG.SelectFirstItem();
			}
			else
			{
				cboMaBG.SelectedValue = mabg;
			}
		}

		/// <summary>
		/// Runs ProcessMaVo on the grid table with the selected price list while redraw is
		/// suspended.
		/// </summary>
		private void btnTaoMaVo_Click(object sender, EventArgs e)
		{
			try
			{
				g.Redraw = false;
				PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
			}
			finally
			{
				g.Redraw = true;
			}
		}

		/// <summary>
		/// Requires an item code on the current row. The dialog receives that code and all grid
		/// codes joined with "|".
		/// </summary>
		private void btnOnHand_Click(object sender, EventArgs e)
		{
			string mahang = CoreCols.GetString(Cols.MaHang, g);
			if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
			{
				Msg.Warning("Không có mã hàng hóa");
				return;
			}
			else
			{
				S10F_Onhand frm = new S10F_Onhand();
				frm.MaHH = CoreCols.GetString(Cols.MaHang, g);
				frm.Mahangs = g.colList(Cols.MaHang, "|");
				frm.aaItemSelected += new S10F_Onhand.aaItemSelectedEventHandler(FrmOnhand_aaItemSelected);
				frm.AfterClose += new AfterCloseEventHandler(Frm_AfterClose);
				MainUI.ShowDialog(frm);
			}
		}
		/// <summary>
		/// Gia tri 2 kieu tra ve Radio
		/// </summary>
		private void FrmOnhand_aaItemSelected(System.Collections.Generic.List<DataRow> dr, bool Multi)
		{
			// An empty selection list is ignored.
			if (dr.Count < 1)
				return;
			try
			{
				g.Redraw = false;
				// Each selected grid row takes the first unflagged dialog row with the same
				// MaBienThe, and that dialog row is flagged so it fills at most one grid row.
				foreach (DataRow r in g.SelectedRows)
				{
					string MaBienThe = CoreCols.GetString(Cols.MaBienThe, r);
					string maKho = CoreCols.GetString(Cols.MaKho, r);
					string idlot = CoreCols.GetString(Cols.IdLot, r);
					string soLot = CoreCols.GetString(Cols.SoLot, r);
					string handdung = CoreCols.GetString(Cols.HanDung, r);
					double soluong = CoreCols.GetDouble(Cols.SoLuong, r);
					string viTriKho = CoreCols.GetString("ViTriKho", r);
					string maXe = CoreCols.GetString("MaXe", r);

					foreach (DataRow dr2 in dr)
					{
						bool isMatch = CoreCols.GetBool("flagset", dr2, false);
						if (isMatch)
							continue;
						string maBienThe1 = CoreCols.GetString(Cols.MaBienThe, dr2);
						string maKho1 = CoreCols.GetString(Cols.MaKho, dr2);
						string idlot1 = CoreCols.GetString(Cols.IdLot, dr2);
						string soLot1 = CoreCols.GetString(Cols.SoLot, dr2);
						string handdung1 = CoreCols.GetString(Cols.HanDung, dr2);
						double soluong1 = CoreCols.GetDouble("SoLuongKhaDung", dr2);
						string viTriKho1 = CoreCols.GetString("ViTriKho", dr2);
						string maXe1 = CoreCols.GetString("MaXe", dr2);

						if (MaBienThe.Equals(maBienThe1))
						{

							// Answering anything but Yes stops the whole pass; rows updated before
							// that point keep their new values.
							if (soluong > soluong1)
							{
								if (Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?", "") != DialogResult.Yes)
								{
									g.Redraw = true;
									return;
								}
							}
							// The quantity is capped at the available amount; for example, 10
							// requested with 6 available becomes 6.
							if (soluong > soluong1)
							{
								CoreCols.SetValue(Cols.SoLuong, r, soluong1);
							}

							// Warehouse, lot, expiry, location and MaXe are all replaced by the
							// dialog row's values, even when they are empty there.
							CoreCols.SetValue(Cols.MaKho, r, maKho1);

							CoreCols.SetValue(Cols.IdLot, r, idlot1);
							CoreCols.SetValue(Cols.SoLot, r, soLot1);
							CoreCols.SetValue(Cols.HanDung, r, handdung1);

							CoreCols.SetValue("ViTriKho", r, viTriKho1);
							CoreCols.SetValue("MaXe", r, maXe1);
							isMatch = true;
						}
						if (isMatch)
						{
							CoreCols.SetValue("flagset", dr2, true);
							break;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				g.Redraw = true;
			}
		}

		/// <summary>
		/// Subscribed in btnOnHand_Click; closing the dialog runs nothing.
		/// </summary>
		private void Frm_AfterClose()
		{

		}

		#region Đề xuất vị trí kho
		private void btnDeXuatKho_Click(object sender, EventArgs e)
		{
			// The stock query covers every grid item code, joined with "|", for all warehouses as
			// of now.
			string MaHH2 = g.colList(Cols.MaHang, "|");
			var dt = Db.FetchTable("S10S_BC_Onhand",
				"@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
				"@MaKho", SqlDbType.NVarChar, "",
				"@MaHang", SqlDbType.NVarChar, MaHH2,
				"@chkShowMauSize", SqlDbType.Bit, false,
				"@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
				"@chkShowLotDate", SqlDbType.Bit, PosThietLap.IsQLLotDate,
				"@chkShowViTriKho", SqlDbType.Bit, false,
				"@chkNhomKho", SqlDbType.Bit, true,
				"@aVariable", SqlDbType.Bit, false,
				"@type", SqlDbType.SmallInt, 1,
				"@lang", SqlDbType.NVarChar, CurrentUser.Language);
			// The flagset column, defaulting to false, records which stock rows have already been
			// assigned.
			DataUtil.AddColumnDf(dt, "flagset", typeof(bool), false);

			if (dt.Rows.Count < 1)
			{
                Msg.Info("Không tìm thấy kho phù hợp");
				return;
			}
			try
			{
				g.Redraw = false;
				// Each item takes the first unflagged stock row with the same MaBienThe whose
				// SoLuongKhaDung covers the item quantity. For example, two items of 5 with stock
				// rows of 8 and 6 get the 8 row and the 6 row in turn.
				foreach (DataRow t in this.Entity.dtItem.Rows)
				{
					string maBienThe = CoreCols.GetString(Cols.MaBienThe, t);
					string maKho = CoreCols.GetString(Cols.MaKho, t);
					string idlot = CoreCols.GetString(Cols.IdLot, t);
					string soLot = CoreCols.GetString(Cols.SoLot, t);
					string handdung = CoreCols.GetString(Cols.HanDung, t);
					double soluong = CoreCols.GetDouble(Cols.SoLuong, t);

					foreach (DataRow dr2 in dt.Rows)
					{
						bool isMatch = CoreCols.GetBool("flagset", dr2, false);
						if (isMatch)
							continue;
						string maBienThe1 = CoreCols.GetString(Cols.MaBienThe, dr2);
						string maKho1 = CoreCols.GetString(Cols.MaKho, dr2);
						string idlot1 = CoreCols.GetString(Cols.IdLot, dr2);
						string soLot1 = CoreCols.GetString(Cols.SoLot, dr2);
						string handdung1 = CoreCols.GetString(Cols.HanDung, dr2);
						double soluong1 = CoreCols.GetDouble("SoLuongKhaDung", dr2);

						if (maBienThe.Equals(maBienThe1) && soluong <= soluong1)
						{
							// The warehouse is replaced only by a non-empty value, and lot data
							// only fills items that have no IdLot yet.
							if (!string.IsNullOrEmpty(maKho1))
							{
								CoreCols.SetValue(Cols.MaKho, t, maKho1);
								isMatch = true;
							}
							if (string.IsNullOrEmpty(idlot))
							{
								CoreCols.SetValue(Cols.IdLot, t, idlot1);
								CoreCols.SetValue(Cols.SoLot, t, soLot1);
								CoreCols.SetValue(Cols.HanDung, t, handdung1);
								isMatch = true;
							}
						}
						// A stock row counts as used only if something was written. A row with an
						// empty MaKho, checked against an item that already has a lot, stays free
						// for later items.
						if (isMatch)
						{
							CoreCols.SetValue("flagset", dr2, true);
							break;
						}
					}
				}
			}
			catch
			{
			}
			finally
			{
				g.Redraw = true;
			}
		}
		#endregion
		/// <summary>
		/// Shows stock for the clicked row's MaBienThe, in the row's warehouse or else the header
		/// warehouse.
		/// </summary>
		private void g_Click(object sender, EventArgs e)
		{
			string str = CoreCols.GetString(Cols.MaBienThe, g);
			string makho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, g)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, g);
			if (!string.IsNullOrEmpty(str))
			{
				lblTonKho.ShowTonKho(str, makho);
			}
		}
		/// <summary>
		/// Builds an issue document from the grid table, typed as PhieuDeNghiXK and noted with this
		/// document's code.
		/// </summary>
		private void btn_CreatePNK_Click(object sender, EventArgs e)
		{
			DataTable table = g.Table;
			PosKhos.Create_PXK(table, VCTypes.PhieuDeNghiXK, "Tạo từ đề nghị XK " + entity.ID2);
		}
		#endregion

		#region Fill Data, CheckData, GetData

		/// <summary>
		/// The create button is enabled only while F4 is disabled. The totals and creator fields
		/// are never editable here.
		/// </summary>
		protected override void SetEnableControl(bool IsEnable)
		{
			QuickButtonEnabled("btn_CreatePXK", !BtnF4Enabled);
			this.cboMaNVLap.Enabled = false;
			txtTongTien.AllowEdit = false;
			txtTongSL.AllowEdit = false;
		}

		private string CheckDataBeforeSave()
		{
			string msg = "";
			// focusctl is set to 1 only for code errors, which moves focus to txtID2.
			int focusctl = 0;

			// Kiểm tra nhập mã phiếu.
			if (txtID2.IsEmpty)
			{
				msg = "Chưa nhập mã phiếu.\r\n";
				focusctl = 1;
			}

			string msgMa = "";
			if (!txtID2.IsValidNhapMa(ref msgMa))
			{
				msg += "Mã phiếu " + msgMa + "\r\n";
				if (focusctl == 0) focusctl = 1;
			}

			if (g.IsEmpty) msg += "Chưa nhập hàng hoá và giá.\r\n";

			switch (focusctl - 1)
			{
				case 0: txtID2.Focus(); break;
				case 2: cboMaKho.Focus(); break;
			}

			// Rows failing CanAccess are skipped. The first row missing a warehouse or unit
			// returns at once with the messages gathered so far.
			foreach (DataRow dr in this.dtItem.Rows)
			{
				if (!dr.CanAccess()) continue;

				if (string.IsNullOrEmpty(dr[Cols.MaKho].ToText()))
				{
					msg += dr.GetString(Cols.MaHang) + " Chưa nhập kho hàng.";
					return msg;
				}
				if (string.IsNullOrEmpty(dr[Cols.MaDVT].ToText()))
				{
					msg += "Chưa chọn đơn vị tính cho mã hàng " + dr[Cols.MaHang].ToText();
					return msg;
				}
			}

			return msg;
		}

		private void GetDataForSave()
		{
			entity.drInfo["Huy"] = 0;
			// An empty currency falls back to the system's foreign-currency setting.
			if (cboMaTien.IsEmpty)
			{
				dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
			}
			// TyGia takes the currency combo's value name only when multi-currency is on;
			// otherwise it is "1".
			dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

			// With the MaKho column visible, only empty warehouses get the header value. With it
			// hidden, every accessible row is overwritten with the header warehouse.
			var visibleMaKho = g.Cols["MaKho"].Visible;
			foreach (DataRow dr in this.dtItem.Rows)
			{
				if (dr.CanAccess())
				{
					dr["ID1"] = strID1;
					dr["Huy"] = 0;
					if (visibleMaKho)
					{
						if (string.IsNullOrEmpty(dr["MaKho"].ToText()))
						{
							dr["MaKho"] = cboMaKho.SelectedValue;
						}
					}
					else
					{
						dr["MaKho"] = cboMaKho.SelectedValue;
					}
					// TenHang2 is kept equal to TenHang on every accessible row.
					dr.SetValue(Cols.TenHang2, dr.GetString(Cols.TenHang));
				}
			}
			// Áp giá vốn tạm tính
			if (PosThietLap.IV_ApGiaVonTamTinh_PXK)
			{
				PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, Cols.GiaVon, false);
			}
		}

		/// <summary>
		/// GetDataForSave must run first so ID1, Huy and warehouse are set. Header rows are keyed
		/// by ID1 and items by ID, through the same executor.
		/// </summary>
		protected override void Save(DbExecutor db)
		{
			GetDataForSave();

			db.ExecUpdate("S09T_HopDong_INFO", "ID1", dtInfo);
			db.ExecUpdate("S09T_HopDong_ITEM", "ID", dtItem);
		}

		protected override void FormatGrid()
		{
			// The layout is loaded by name, then lot and date columns for issuing are enabled.
			g.SetFormatGrid("S01F_PhieuDeNghiXK.g");
			LotDateHelper.EnableCotLotDateXuat(g);
		}

		/// <summary>
		/// Totals are grid subtotals of SoLuong and ThanhTien, so they reflect the grid's current
		/// rows.
		/// </summary>
		protected override void TinhTongTien()
		{
			txtTongSL.NumValue = g.GetSubTotal(Cols.SoLuong);
			txtTongTien.NumValue = g.GetSubTotal(Cols.ThanhTien);
		}

		protected override void NewMode()
		{
			OnLoadPXK?.Invoke(this);

			SysList.Populate(this);

			drInfo.SetValue(Cols.LoaiCT, entity.Counter.Code);
			// LoaiCT
			txtLoaiCT.Text = entity.Counter.Code;
		}
		/// <summary>
		/// Copies every input column into a new item, then overrides its warehouse, MaBienThe and
		/// quantity from SLTon, and zeroes its cost and amount. A null table does nothing.
		/// </summary>
		public void FromBaoCaoTon(DataTable dtbInput)
		{
			if (dtbInput == null)
				return;

			CoreCols.SetValue(Cols.GhiChu, this.Entity.drInfo, "Tạo từ báo cáo tồn kho");

			var cols = DataUtil.GetColumns(dtbInput);
			var cols2 = cols;

			foreach (DataRow dr in dtbInput.Rows)
			{
				DataRow drow = this.Entity.dtItem.NewRow();
				DataUtil.CopyRow(dr, drow, cols2);

				var tendvt = PosUIHelper.SetDvt(dr, drow);
				CoreCols.SetValue(Cols.MaKho, drow, CoreCols.GetString(Cols.MaKho, dr));
				CoreCols.SetValue(Cols.MaBienThe, drow, CoreCols.GetString(Cols.MaHang, dr));
				CoreCols.SetValue(Cols.SoLuong, drow, CoreCols.GetString("SLTon", dr));
				CoreCols.SetValue(Cols.GiaVon, drow, 0);
				CoreCols.SetValue(Cols.ThanhTien, drow, 0);
				CoreCols.SetValue(Cols.GhiChu, drow, "Được tạo từ báo cáo tồn");
				CoreCols.SetValue(Cols.STTien, drow, 0);

				CoreCols.SetValue(Cols.Huy, drow, 0);
				CoreCols.SetValue(Cols.ID1, drow, strID1);

				this.Entity.dtItem.Rows.Add(drow);
			}
		}
		/// <summary>
		/// The source's ID, ID1 and ID2 columns are not copied, so new rows do not take the source
		/// keys. Those values go instead to ID1Reft, ID2Reft and IDItemReft.
		/// </summary>
		public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
		{
			if (dtbInput == null)
				return;
			CoreCols.SetValue(Cols.GhiChu, this.Entity.drInfo, GhiChu);
			var cols = DataUtil.GetColumns(dtbInput);
			cols.Remove("ID");
			cols.Remove("ID1");
			cols.Remove("ID2");
			var cols2 = cols;
			foreach (DataRow dr in dtbInput.Rows)
			{
				var id1 = CoreCols.GetString(Cols.ID1, dr);
				var id2 = CoreCols.GetString(Cols.ID2, dr);
				var ItemID = CoreCols.GetInt("ID", dr, 0);
				DataRow drow = this.Entity.dtItem.NewRow();
				DataUtil.CopyRow(dr, drow, cols2);

				var tendvt = PosUIHelper.SetDvt(dr, drow);
				// The source warehouse goes to MaKhoX and the source SoLuong to TrongLuong, and
				// each row gets a reference entry typed VcTypeReft.
				CoreCols.SetValue("MaKhoX", drow, CoreCols.GetString(Cols.MaKho, dr));
				CoreCols.SetValue("ID1Reft", drow, id1);
				CoreCols.SetValue("ID2Reft", drow, id2);
				CoreCols.SetValue(Cols.IDItemReft, drow, ItemID);
				CoreCols.SetValue(Cols.TrongLuong, drow, CoreCols.GetString(Cols.SoLuong, dr));
				CoreCols.SetValue(Cols.GhiChu, drow, "Được tạo từ phiếu nhập kho " + id2);
				CoreCols.SetValue(Cols.STTien, drow, 0);

				CoreCols.SetValue(Cols.Huy, drow, 0);
				CoreCols.SetValue(Cols.ID1, drow, strID1);

				this.Entity.dtItem.Rows.Add(drow);


				this.Entity.IDRefs.Add(new IDRefItem()
				{
					FromID1 = id1,
					FromID2 = id2,
					FromLoai = VcTypeReft,
					GhiChu = ""
				});
			}
		}
		/// <summary>
		/// If the shown total differs from the grid subtotal, totals are recomputed and, for a
		/// saved document, written back to the header table with a parameterized update.
		/// </summary>
		protected override void ReadOnlyMode()
		{
			txtID2.AllowEdit = false;
			double m = g.GetSubTotal(Cols.ThanhTien);
			if (txtTongTien.NumValue != m)
			{
				TinhTongTien();

				if (!string.IsNullOrEmpty(this.Entity.ID1))
				{
					var sql = @"
                        UPDATE S09T_HopDong_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
					Db.ExecNonQuery(sql,
						"@TongTien", SqlDbType.Float, txtTongTien.NumValue,
						"@TongSL", SqlDbType.Float, txtTongSL.NumValue,
						"@ID1", SqlDbType.NVarChar, this.Entity.ID1);
				}
			}
		}

		/// <summary>
		/// The document code stays locked while editing an existing document.
		/// </summary>
		protected override void EditMode()
		{
			txtID2.AllowEdit = false;
		}
		#endregion

		#region Grid event

		/// <summary>
		/// A new grid row gets the header warehouse, this document's ID1 and zero quantity, cost
		/// and amount.
		/// </summary>
		private void g_AfterAddRow(object sender, RowColEventArgs e)
		{
			g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
			g[e.Row, "TenKho"] = cboMaKho.SelectedName;
			g[e.Row, "ID1"] = strID1;
			g[e.Row, "SoLuong"] = 0;
			g[e.Row, "GiaVon"] = 0;
			g[e.Row, "ThanhTien"] = 0;
			g[e.Row, "STTien"] = false;
		}

		/// <summary>
		/// Editing MaBienThe or MaHang reassigns the warehouse from MaHang. Totals are recomputed
		/// in the finally block whatever gEditAfter returns.
		/// </summary>
		private void g_AfterEdit(object sender, RowColEventArgs e)
		{
			try
			{
				g.Redraw = false;
				var ccName = g.Cols[e.Col].Name;
				if (CoreCols.Is(Cols.MaBienThe, ccName) || CoreCols.Is(Cols.MaHang, ccName))
				{
					var mabarCode = g.GetValueString(Cols.MaHang, "");
					LookupKho.SetMaKho(g, mabarCode, cboMaKho);
				}
				if (PosUIHelper.gAfterEdit(g))
				{
					TinhTongTien();
				}
			}
			finally
			{
				TinhTongTien();
				g.Redraw = true;
			}
		}

		/// <summary>
		/// Fills the current grid row from the lookup row, with GiaVon as the price column, sets
		/// its unit and catch-weight data, starts editing SoLuong, then shows stock.
		/// </summary>
		private void sfBarcode_aaItemSelected(DataRow dr)
		{
			if (dr == null)
				return;
			PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaVon");
			PosUIHelper.SetDvt(dr, g);
			PosUIHelper.BindDVTCWBan(g, g.Row, dr);

			// Kho mặc định
			LookupKho.SetMaKho(g, g.EditorText, cboMaKho);

			// StartEditting them so luong
			PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);

			// Hiển thị tồn kho tại kho hiện tại nếu có
			var mabienthe = CoreCols.GetString(Cols.Code, dr);
			var kho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr);
			if (!string.IsNullOrEmpty(mabienthe))
			{
				lblTonKho.ShowTonKho(mabienthe, kho);
			}
		}

		#endregion

		/// <summary>
		/// Disposes the component container only on explicit disposal, then lets the base form
		/// release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds the totals to the bottom panel and the scan group above the grid, sizes inherited
		/// panels, and hooks the grid's AfterEdit, AfterAddRow and Click events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.txtTongTien = new SydaraNumber();
			this.txtTongSL = new SydaraNumber();
			this.cboBarcode = new BarcodeTextBox();
			this.txtSoLuong = new SydaraNumber();
			this.grpBarCode = new GroupBox();
			this.lblTonKho = new StatusLabel();
			this.pnlBottom.SuspendLayout();
			this.tabFormInfo.SuspendLayout();
			this.tabPageInfo.SuspendLayout();
			this.tabPageMore.SuspendLayout();
			((ISupportInitialize)(this.g)).BeginInit();
			this.grpBarCode.SuspendLayout();
			this.SuspendLayout();
			this.pnlBottom.Controls.Add(this.txtTongTien);
			this.pnlBottom.Controls.Add(this.txtTongSL);
			this.pnlBottom.Location = new Point(10, 627);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
			this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
			this.tabFormInfo.Location = new Point(3, 191);
			this.tabFormInfo.Size = new Size(1233, 441);
			this.tabPageInfo.Controls.Add(this.grpBarCode);
			this.tabPageInfo.Size = new Size(1225, 399);
			this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
			this.tabPageInfo.Controls.SetChildIndex(this.grpBarCode, 0);
			this.tabPageMore.Location = new Point(4, 38);
			this.tabPageMore.Size = new Size(1225, 399);
			this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
			this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
			this.g.Location = new Point(-1, 37);
			this.g.Rows.Count = 51;
			this.g.Rows.DefaultSize = 20;
			this.g.Size = new Size(1223, 367);
			this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
			this.g.AfterAddRow += new RowColEventHandler(this.g_AfterAddRow);
			this.g.Click += new EventHandler(this.g_Click);
			this.pnTop.Location = new Point(29, 1);
			this.pnTop.Size = new Size(1207, 48);
			this.pnMore.Location = new Point(251, 189);
			this.flpBottomLeft.Size = new Size(832, 391);
			this.flpBottomRight.Location = new Point(841, 5);
			this.flpBottomRight.Size = new Size(378, 389);
			this.lblLineHeader.Size = new Size(1340, 1);
			this.txtTongTien.aaForeColor = Color.Gray;
			this.txtTongTien.aaLabelWidth = 90;
			this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
			this.txtTongTien.AllowEdit = false;
			this.txtTongTien.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTongTien.BackColor = Color.Transparent;
			this.txtTongTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtTongTien.Label = "Tiền hàng";
			this.txtTongTien.Location = new Point(942, 5);
			this.txtTongTien.Name = "txtTongTien";
			this.txtTongTien.Size = new Size(286, 26);
			this.txtTongTien.TabIndex = 36;
			this.txtTongSL.aaForeColor = Color.Gray;
			this.txtTongSL.aaLabelWidth = 111;
			this.txtTongSL.aaTextAlign = HorizontalAlignment.Right;
			this.txtTongSL.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			this.txtTongSL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTongSL.BackColor = Color.Transparent;
			this.txtTongSL.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtTongSL.Label = "Tổng số lượng";
			this.txtTongSL.Location = new Point(656, 5);
			this.txtTongSL.Name = "txtTongSL";
			this.txtTongSL.Size = new Size(268, 26);
			this.txtTongSL.TabIndex = 37;
			this.cboBarcode.aaAcceptNextControl = false;
			this.cboBarcode.aaCodeWidth = 250;
			this.cboBarcode.aaLabel = "Quét Barcode / QR code";
			this.cboBarcode.aaLabelWidth = 180;
			this.cboBarcode.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.cboBarcode.BackColor = Color.White;
			this.cboBarcode.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboBarcode.Label = "Quét Barcode / QR code";
			this.cboBarcode.Location = new Point(3, 10);
			this.cboBarcode.Margin = new Padding(5, 5, 7, 5);
			this.cboBarcode.Name = "cboBarcode";
			this.cboBarcode.Size = new Size(449, 27);
			this.cboBarcode.TabIndex = 10002;
			this.txtSoLuong.aaForeColor = Color.Black;
			this.txtSoLuong.aaLabelWidth = 30;
			this.txtSoLuong.aaTextAlign = HorizontalAlignment.Right;
			this.txtSoLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtSoLuong.BackColor = Color.Transparent;
			this.txtSoLuong.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.txtSoLuong.Label = "SL";
			this.txtSoLuong.Location = new Point(456, 10);
			this.txtSoLuong.Name = "txtSoLuong";
			this.txtSoLuong.Size = new Size(72, 26);
			this.txtSoLuong.TabIndex = 159;
			this.txtSoLuong.Tag = "N";
			this.grpBarCode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this.grpBarCode.Controls.Add(this.lblTonKho);
			this.grpBarCode.Controls.Add(this.cboBarcode);
			this.grpBarCode.Controls.Add(this.txtSoLuong);
			this.grpBarCode.Location = new Point(0, -5);
			this.grpBarCode.Name = "grpBarCode";
			this.grpBarCode.Size = new Size(1225, 40);
			this.grpBarCode.TabIndex = 1517;
			this.grpBarCode.TabStop = false;
			this.lblTonKho.AutoSize = true;
			this.lblTonKho.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
			this.lblTonKho.ForeColor = Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
			this.lblTonKho.Location = new Point(531, 14);
			this.lblTonKho.Name = "lblTonKho";
			this.lblTonKho.Size = new Size(141, 16);
			this.lblTonKho.TabIndex = 10003;
			this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
			this.AutoScaleDimensions = new SizeF(8F, 20F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(1240, 672);
			this.Name = "S01F_PhieuDeNghiXK";
			this.Text = "Đề nghị xuất kho";
			this.Controls.SetChildIndex(this.flpTopLeft, 0);
			this.Controls.SetChildIndex(this.flpTopRight, 0);
			this.Controls.SetChildIndex(this.pnTop, 0);
			this.Controls.SetChildIndex(this.pnMore, 0);
			this.Controls.SetChildIndex(this.lblLineHeader, 0);
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.tabFormInfo, 0);
			this.pnlBottom.ResumeLayout(false);
			this.tabFormInfo.ResumeLayout(false);
			this.tabPageInfo.ResumeLayout(false);
			this.tabPageMore.ResumeLayout(false);
			((ISupportInitialize)(this.g)).EndInit();
			this.grpBarCode.ResumeLayout(false);
			this.grpBarCode.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
