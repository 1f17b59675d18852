/*
 * A Windows Forms entry form for customer return slips, saved as one header row in
 * S04T_PhieuTraHangKH_INFO and its line rows in S04T_PhieuTraHangKH_ITEM. Lines come from typing
 * in the grid `g`, from a search window over wholesale invoices (btnTimHD_Click then
 * frmDDH_SelectItem), or from FromHDS, which copies chosen S04T_HOADONBAN invoice lines. Each of
 * these paths records the source invoices in Entity.IDRefs and stamps every grid row with
 * ID1Ref/ID2Ref/MaHDBan. Grid edits, tax changes and discount changes all end in TinhTongTien,
 * which rebuilds the footer totals from grid subtotals. Saving is gated by the lock check and
 * PosBanHangs.CheckBeforeSave, fills defaults in GetDataForSave, then refreshes receivables for
 * the invoices touched.
 */
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using PrineVo;
using PrineVo.Core;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    [MenuForm("lblS204_PhieuTraHangKH")]
    public class S04F_PhieuTraHangKH : SydaraChungTu
	{
		#region Controls
		private SydaraNumber txtTienHang;
		private SydaraNumber txtTongTien;
		/// <summary>
		/// Side panel for looking up a VIP card; it starts hidden and btnTheVip_Click toggles its
		/// visibility.
		/// </summary>
		private System.Windows.Forms.Panel panTheVip;
		private SydaraNumber txtDiemTichLuy;
		private TextEditor txtDienThoai1;
		private AdaAutoCompleteTextBox txtMaTheVip1;
		private AdaCheckBox chkSuDung;
		private SydaraNumber txtMucChietKhau;
		private DateEditor dtpNgayHetHan;
		private DateEditor dtpNgayPhatHanh;
		private TextEditor txtDiaChi1;
		private TextEditor txtTenKH1;
		private SydaraNumber txtMaTheVip;
		private System.Windows.Forms.Label Label21;
		private SydaraNumber txtTienCK;

		/// <summary>
		/// The Field* attributes place each control in one of the four panels listed by GetPanels
		/// and bind it to the named header column.
		/// </summary>
		[FieldTLeft("MaKH", typeof(LookupKhachHang), Label="Người mua", Width= FieldWidth.Double)] public SydaraComboBox cboMaKH { get; set;}

		[FieldTLeft("DiaChi", Label="Địa chỉ", Width= FieldWidth.Double)] public TextEditor txtDiaChi { get; set;}

		[FieldTLeft("DienThoai", Label="Điện thoại", Width= FieldWidth.Single)] public TextEditor txtDienThoai { get; set;}

		[FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label="Bảng giá", Width= FieldWidth.Single)] public SydaraComboBox cboMaBG { get; set;}

		[FieldTLeft("MaKho", typeof(LookupKho), Label="Kho hàng", Width= FieldWidth.Single)] public SydaraComboBox cboMaKho { get; set;}
		
		[FieldTLeft("GhiChu", Label="Ghi chú", Width= FieldWidth.Double)] public TextEditor txtGhiChu { get; set;}

		[FieldTRight("ID2",Label="Mã phiếu",Width =  FieldWidth.Double)] public TextEditor txtID2 { get; set;}

		[FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)] public DateEditor dtpNgayLap { get; set;}
		
		[FieldTRight("CK", Label = "% CK", Width = FieldWidth.Single)] public SydaraNumber txtCK { get; set;}

		[FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.Single)] public SydaraNumber txtTienCKMaster { get; set;}

		[FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.Single)] public SydaraComboBox cboThueSuat { get; set;}

		[FieldTRight("TienThue", Label = "", Width = FieldWidth.Single, Editable = false)] public SydaraNumber txtTienThue { get; set;}

		[FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)] public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set;}

		[FieldBLeft("SoHoaDon", Label="Số H.Đơn", Width= FieldWidth.Double)] public TextEditor txtSoHoaDon { get; set;}

		[FieldBLeft("SoSeri", Label="Số seri", Width= FieldWidth.Double)] public TextEditor txtSoSeri { get; set;}

		[FieldBLeft("NgayHoaDon", Label = "Ngày H.Đơn", Width = FieldWidth.Double)] public DateEditor dtpNgayHoaDon { get; set;}
		
		[FieldBLeft("Field1", Label="Field1", Width= FieldWidth.Double)] public TextEditor txtField1 { get; set;}

		[FieldBLeft("Field2", Label="Field2", Width= FieldWidth.Double)] public TextEditor txtField2 { get; set;}

		[FieldBLeft("Field3", Label="Field3", Width= FieldWidth.Double)] public TextEditor txtField3 { get; set;}

		[FieldBLeft("Field4", Label="Field4", Width= FieldWidth.Double)] public TextEditor txtField4 { get; set;}

		[FieldBLeft("Field5", Label="Field5", Width= FieldWidth.Double)] public TextEditor txtField5 { get; set;}
		
		[FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)] public DateEditor dtpNgayHT { get; set;}

		[FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)] public SydaraComboBox cboMaTien { get; set;}

		[FieldBRight("MaNVLap", typeof(LookupNhanVien), Label="NV lập phiếu", Width= FieldWidth.Double)] public SydaraComboBox cboMaNVLap { get; set;}

		[FieldBRight("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.Double)] public SydaraComboBox cboMaNVKD { get; set;}

		[FieldBRightReadOnly("ID1Ref",Label = "ID1Reft",Width =  FieldWidth.Double)] public TextEditor txtID1Ref { get; set;}

		[FieldBRightReadOnly("ID2Ref", Label = "ID2Reft", Width = FieldWidth.Double)] public TextEditor txtID2Ref { get; set;}

		[FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)] public TextEditor txtMaCNBP { get; set;}

		[FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)] public AdaCheckBox chkKhoaSo { get; set;}
		#endregion Controls


		protected override List<FieldCategory> GetPanels()
        {
			return new List<FieldCategory>()
			{
				FieldCategory.TLeft,
				FieldCategory.TRight,
				FieldCategory.BLeft,
				FieldCategory.BRight
			};
        }
		/// <summary>
		/// VIP card table loaded once in Setupform; txtMaTheVip1_Validated searches it in memory by
		/// MaThe instead of querying the database per lookup.
		/// </summary>
		DataTable dtDSTheVip;

		public S04F_PhieuTraHangKH() : this("", false)
		{
			
		}

		/// <summary>
		/// Invoked at the end of NewMode, after the defaults are set, so a caller can fill the new
		/// form (for example through FromHDS) without those defaults overwriting its data.
		/// </summary>
		public Action<S04F_PhieuTraHangKH> OnLoadHDS;

		/// <summary>
		/// Grid handlers are attached before the entity is created; an empty ID1 makes a new slip,
		/// and copy is passed straight to TraHangKhEntity.
		/// </summary>
		public S04F_PhieuTraHangKH(string ID1 = "", bool copy = false)
		{
			InitializeComponent();

			g.AfterEdit += g_AfterEdit;
			g.KeyDownEdit += g_KeyDownEdit;
			g.AfterAddRow += g_AfterAddRow;
			g.Click += g_Click;

			entity = new TraHangKhEntity(ID1, copy);
		}
		#region public methods...
		public void FromHDS(string id1List, string id2List, string idList)
        {
			PopulateHDS(id1List, id2List, idList);
		}
		/// <summary>
		/// id1List and id2List are parallel ";"-separated lists of invoice header keys and codes,
		/// and idList is a ";"-separated list of invoice line IDs. Only the lines named in idList
		/// are copied, but every header in id1List becomes an IDRefItem. For example, id1List "A;B"
		/// and idList "7;9" give two references and at most two grid rows.
		/// </summary>
		private void PopulateHDS(string id1List, string id2List, string idList)
		{
			try
			{
				// Existing references are dropped so that only the invoices passed in are linked
				// to this slip.
				Entity.IDRefs.Clear();

				string[] id1s = DataUtil.StringtoArray(id1List, ";");
				string[] id2s = DataUtil.StringtoArray(id2List, ";");

				for (int i = 0; i < id1s.Length; i++)
				{
					Entity.IDRefs.Add(new IDRefItem
					{
						FromID1 = id1s[i],
						FromID2 = id2s[i],
						FromLoai = VCTypes.HoaDonSi,
						GhiChu = idList
					});
				}

				g.Redraw = false;

				DataTable dtInfo = Db.QueryReturnTable(@"SELECT * FROM dbo.S04T_HOADONBAN_INFO WHERE ID1 IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@ID1List,';'))",
					"@ID1List", SqlDbType.NVarChar, id1List);
				DataTable dtItem = Db.QueryReturnTable(@"SELECT a.*,b.TenDVT , a.ID1 as ID1HD, a.ID as IDHD,inf.ID2 as ID2HD
                    FROM S04T_HOADONBAN_INFO inf inner join dbo.S04T_HOADONBAN_ITEM a on (inf.ID1 = a.ID1)
                    LEFT JOIN dbo.S00T_DonViTinh b ON a.MaDVT = b.MaDVT  
                    WHERE ID IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@IDList,';'))",
					"@IDList", SqlDbType.NVarChar, idList);

				// The customer, price list, warehouse and invoice number fields are taken from the
				// first returned invoice header only; other headers in the list add references but
				// do not change these fields.
				if (dtInfo.Rows.Count > 0)
				{
					DataRow dr = dtInfo.Rows[0];
					cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, dr);
					txtDiaChi.Text = CoreCols.GetString("DiaChi", dr);
					txtDienThoai.Text = CoreCols.GetString("DienThoai", dr);
					txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, dr);
					cboMaBG.SelectedValue = CoreCols.GetString(Cols.MaBG, dr);
					cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, dr);
					txtSoHoaDon.Text = CoreCols.GetString("SoHoaDon", dr);
					txtSoSeri.Text = CoreCols.GetString("SoSeri", dr);
					dtpNgayHoaDon.Value = CoreCols.GetDateTime("NgayHoaDon", dr);
					CoreCols.SetValue(Cols.ID1Ref, Entity.dtInfo.Rows[0], CoreCols.GetString(Cols.ID1, dr));
					CoreCols.SetValue(Cols.ID2Ref, Entity.dtInfo.Rows[0], CoreCols.GetString(Cols.ID2, dr));

				}

				// ID, ID1 and ID2 are left out of the copy so each new grid row keeps its own
				// keys; the source keys move to the *Ref columns further down.
				List<string> columns = DataUtil.GetColumns(dtItem);
				columns.Remove("ID");
				columns.Remove("ID1");
				columns.Remove("ID2");

				List<string> selectedCols = columns;

				DataTable gridTable = g.Table;

				foreach (DataRow srcRow in dtItem.Rows)
				{
					DataRow newRow = gridTable.NewRow();
					DataUtil.CopyRow(srcRow, newRow, selectedCols);
					// Every copied line takes the header warehouse name, and the source invoice
					// keys go into MaHDBan, ID1Ref, ID2Ref and IDItemReft so the return can be
					// traced to the invoice line.
					newRow["TenKho"] = cboMaKho.SelectedName;
					newRow[Cols.DVT] = CoreCols.GetString(Cols.TenDVT, srcRow);
					newRow[Cols.TenHang] = CoreCols.GetString(Cols.TenHang2, srcRow);
					newRow["MaHDBan"] = CoreCols.GetString("ID1HD", srcRow);
					newRow[Cols.ID1Ref] = CoreCols.GetString("ID1HD", srcRow);
					newRow[Cols.ID2Ref] = CoreCols.GetString("ID2HD", srcRow);
					newRow[Cols.IDItemReft] = CoreCols.GetString("IDHD", srcRow);

					gridTable.Rows.Add(newRow);
				}
			}
			finally
			{
				FormatGrid();
				TinhTongTien();
				g.Redraw = true;
			}
		}


		#endregion public method

		protected override List<ButtonEvent> GetToolbarButtons()
        {
			var buttons = base.GetToolbarButtons();

			// Button that opens the invoice search window; the VIP card button is added only when
			// the POS setting QuanLyTheVip is on.
			buttons.Add(ButtonEvent.WithClick("btnTimHD", "Tìm chứng từ", this.btnTimHD_Click));
			if (PosThietLap.QuanLyTheVip)

			{
				buttons.Add(ButtonEvent.WithClick("btnTheVip", "Thẻ VIP", btnTheVip_Click));
			}

			return buttons;
        }
		protected override bool PreEdit()
		{
			// A slip in a locked period cannot be opened for editing.
			if (Entity.CheckKhoaSo())
				return false;

			return base.PreEdit();
		}

        protected override bool BeforeSave()
		{
			// The lock is checked here only for new slips, because existing slips already passed
			// the same check in PreEdit.
			if (this.IsNewForm && Entity.CheckKhoaSo())
			{
				return false;
			}

			// kiem tra hop le
			string info = PosBanHangs.CheckBeforeSave(this.txtID2, this.cboMaKH, this.cboMaKho, Entity.dtItem, this.dtpNgayHT, this.cboMaBG, VCTypes.KHTraHang);
			if (!string.IsNullOrEmpty(info))
			{
				Msg.Warning(info);
				return false;
			}

			return base.BeforeSave();
		}

		protected override void PrepareSaveData()
		{
			this.GetDataForSave();
			// The header row is stamped with the customer-return document type before it is
			// written.
			dtInfo.Rows[0]["LoaiCT"] = VCTypes.KHTraHang;
		}

        protected override void Save(DbExecutor db)
		{
			// Invoice IDs linked to this slip are read before and after the update so that
			// invoices dropped by this edit and invoices newly added both get their receivable
			// recomputed. The combined list can hold the same ID twice.
			List<string> idList = PosBanHangs.GetHoaDonIDsOfTraHangKH(db, Entity.ID1);

			db.UpdateTable(@"select * from S04T_PhieuTraHangKH_INFO", dtInfo);
			db.UpdateTable("Select * from S04T_PhieuTraHangKH_ITEM", dtItem);

			idList.AddRange(PosBanHangs.GetHoaDonIDsOfTraHangKH(db, Entity.ID1));

			PosBanHangs.UpdateCongNoPhaiThu_HDS(db, idList);
		}

		private void GetDataForSave()
		{
			dtInfo.Rows[0]["Huy"] = 0;

			// A blank currency falls back to the system's base currency. The rate is stored as "1"
			// unless multi-currency is enabled, in which case it comes from the selected
			// currency's name value.
			if (cboMaTien.IsEmpty)
				dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;

			dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

			string maKhoMaster = cboMaKho.SelectedValue;

			foreach (DataRow dr in dtItem.Rows)
			{
				// Only rows that DataUtil.CanAccess allows are stamped with the slip key and Huy =
				// 0. A line without its own warehouse takes the header warehouse, so a line
				// warehouse chosen in the grid is kept.
				if (DataUtil.CanAccess(dr))
				{
					dr["ID1"] = Entity.ID1;
					dr["Huy"] = 0;

					string maKhoChiTiet = Fields.ToText(dr["MaKho"], "");
					if (string.IsNullOrEmpty(maKhoChiTiet))
					{
						dr["MaKho"] = maKhoMaster;
					}
				}
			}

			// When the provisional-cost setting is on, GiaVon is filled in the grid using the slip
			// date.
			if (PosThietLap.AR_ApGiaVonTamTinh)
				PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", true);
		}

        protected override void btnF5_Click(object sender, EventArgs e)
        {
			// Deleting is blocked for locked slips; DeleteTraHangKH receives DoClose so it can
			// close the form after it deletes.
			if (Entity.CheckKhoaSo())
				return;

			PosBanHangs.DeleteTraHangKH(Entity.ID1, Entity.ID2, DoClose);
			this.TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
			PrintBC();
		}

		private void cboMaKH_aaItemSelected(object sender, EventArgs e)
		{
			DataRow dr = cboMaKH.SelectedRow;
			// Clearing the customer empties address and phone; the currency and price list are
			// left as they were.
			if (dr == null)
			{
				txtDiaChi.Text = "";
				txtDienThoai.Text = "";
				return;
			}

			txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
			txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
			cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"], "");

			// The customer's price list replaces the current one only when the customer has one.
			string bangGiaKH = CoreCols.GetString(Cols.MaBG, dr);
			if (!string.IsNullOrEmpty(bangGiaKH))
			{
				cboMaBG.SelectedValue = bangGiaKH;
			}
		}
		private void txtTienThue_Validated(object sender, EventArgs e)
		{
			TinhTongTien();
		}
		private void txtCK_Validated(object sender, EventArgs e)
		{
			// Spreads the header discount percent into the grid discount columns (skipped
			// behaviour is left to the helper in view mode), then refreshes the footer totals.
			PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
			TinhTongTien();
		}

		private void btnTheVip_Click(object sender, EventArgs e)
		{
			// Toggles the VIP panel. When it becomes visible, focus goes to the card search box;
			// when it is hidden, focus returns to the customer box.
			this.panTheVip.Visible = !this.panTheVip.Visible;
			this.panTheVip.BringToFront();
			if (this.panTheVip.Visible)
			{
				this.txtMaTheVip1.Focus();
			}
			else if (this.panTheVip.Visible)
			{
				return;
			}
			else
			{
				this.cboMaKH.Focus();
			}
		}
		protected override void Setupform()
		{
			LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);

			LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, VCTypes.KHTraHang);

			// The autocomplete source and the in-memory VIP table are loaded separately; the
			// validated handler needs both to be present.
			txtMaTheVip1.aaLoadData = PosBanHangs.GetInfoTheVip();
			dtDSTheVip = PosBanHangs.LayThongTin_TheVip();

			// Events
			cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
			this.dtpNgayLap.Validated += this.dtpNgayLap_Validated;
			this.cboThueSuat.aaItemChanged += this.cboThueSuat_aaItemChanged_1;
			this.txtCK.Validated += this.txtCK_Validated;
			this.txtTienThue.Validated += this.txtTienThue_Validated;


			this.txtTienCKMaster.aaLabelWidth = 0;
			this.txtTienThue.aaLabelWidth = 0;
			// Nguồn GRID
			g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, this.sfBarcode_aaItemSelected);
			LookupKho.ComboGrid_MaKho(g);

			// Invoice picker for a grid line, limited to the current header customer through
			// @MaKH. Picking an invoice writes its ID1 to ID1Ref and MaHDBan and its Code to
			// ID2Ref; picking the empty row (aaInsertRowNull) sets all three to DBNull.
			g.RegisterComboGrid("ID2Ref", (cbo) =>
			{
				cbo.aaInsertRowNull = true;
				cbo.WithComboKey("cboHDSi");
				cbo.AddStore("S00S_GetCodeName_HDSi");
				cbo.AddParams("@MaKH", SqlDbType.NVarChar, this.cboMaKH);

			}, null, (dr) =>
			{
				if (dr != null)
				{
					g.EditorText = Convert.ToString(dr["Code"]);
					g[g.Row, "ID1Ref"] = dr["ID1"];
					g[g.Row, "MaHDBan"] = dr["ID1"];
					g[g.Row, "ID2Ref"] = dr["Code"];
				}
				else
				{
					g.EditorText = "";
					g[g.Row, "ID1Ref"] = DBNull.Value;
					g[g.Row, "MaHDBan"] = DBNull.Value;
					g[g.Row, "ID2Ref"] = DBNull.Value;
				}
			});

			//dynamic lo date
			LotDateLookup.ComboGrid_LotDate(g, "SoLot");
			LookupGridViTriKho.ComboGrid_ViTriKho(g);
			LookupCongThuc.ComboGrid_CongThuc(g);
			LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

			// The price-history lookup keeps whatever OnSelectedItem was already set and calls it
			// first, then recomputes the totals so the chosen price shows up in the footer.
			g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", (cbo) =>
			{
				cbo.AddParams("@MaKH", SqlDbType.NVarChar, this.cboMaKH);

				Action<DataRow> selectPrice = cbo.OnSelectedItem;
				cbo.OnSelectedItem = (dr) =>
				{
					selectPrice?.Invoke(dr);
					this.TinhTongTien();
				};
			});

			g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGiaKhongApLaiGiaVon");
		}

		/// <summary>
		/// The IsEnable argument is not read; these computed or reference fields are kept read-only
		/// in every mode.
		/// </summary>
		protected override void SetEnableControl(bool IsEnable)
		{
			if (cboMaNVLap != null) cboMaNVLap.AllowEdit = false;
			if (txtTongTien != null) txtTongTien.AllowEdit = false;
			if (txtTienThue != null) txtTienThue.AllowEdit = false;
			if (txtTienHang != null) txtTienHang.AllowEdit = false;
			if (txtTienCK != null) txtTienCK.AllowEdit = false;
			if (txtID1Ref != null) txtID1Ref.AllowEdit = false;
			if (txtID2Ref != null) txtID2Ref.AllowEdit = false;
			if(chkKhoaSo != null) chkKhoaSo.Enabled = false;
		}
		protected override void FormatGrid()
		{
			g.SetFormatGrid("S04F_PhieuTraHangKH.g");
			SydaraNumber.SetFormatThanhTien(this.txtTienHang, this.txtTienThue, this.txtTongTien, this.txtTienCK, this.txtCK);
		}

		/// <summary>
		/// Footer totals come from grid subtotals. The discount shown adds both discount columns,
		/// for example TienCK 30 + TienCK2 20 gives 50. TienCKMaster is overwritten only when
		/// TienCK2 is positive and otherwise keeps its previous value.
		/// </summary>
		protected override void TinhTongTien()
		{
			double tienHang = this.g.GetSubTotal("TienHang");
			double thanhTien = this.g.GetSubTotal("ThanhTien");
			double tienCK = this.g.GetSubTotal("TienCK");
			double tienCK2 = this.g.GetSubTotal("TienCK2");
			double tienVAT = this.g.GetSubTotal("TienVAT");
			this.txtTienHang.NumValue = tienHang;
			this.txtTongTien.NumValue = thanhTien;
			this.txtTienThue.NumValue = tienVAT;
			this.txtTienCK.NumValue = tienCK + tienCK2;
			if (tienCK2 > 0.0)
			{
				this.txtTienCKMaster.NumValue = tienCK2;
			}
		}

		/// <summary>
		/// The entity tables are copied so the name columns added for the report do not change the
		/// data that will be saved. The report gets tables named "dtInfo" and "dtItem", and the
		/// report layout is chosen by the form Name.
		/// </summary>
		private void PrintBC()
		{
			DataSet dSrp = new DataSet();
			DataTable infoCopy = base.Entity.dtInfo.Copy();
			infoCopy.TableName = "dtInfo";
			DataTable itemCopy = base.Entity.dtItem.Copy();
			itemCopy.TableName = "dtItem";
			DataUtil.AddColumn(infoCopy, "TenKH");
			DataUtil.AddColumn(infoCopy, "TenNVLap");
			DataUtil.AddColumn(infoCopy, "TenNVKD");
			DataRow infoRow = infoCopy.Rows[0];
			infoRow["TenKH"] = this.cboMaKH.aaValueName;
			infoRow["TenNVLap"] = this.cboMaNVLap.aaValueName;
			infoRow["TenNVKD"] = this.cboMaNVKD.aaValueName;
			dSrp.Tables.Add(infoCopy);
			dSrp.Tables.Add(itemCopy);
			frmReport.ShowReport(this, dSrp, Name);
		}

		/// <summary>
		/// New lines start at zero quantity, price and discount, with flags off. They inherit the
		/// slip key and the header warehouse, and take their VAT and discount defaults from the
		/// header tax rate and discount percent.
		/// </summary>
		private void g_AfterAddRow(object sender, FlatEditEventArgs e)
		{
			g[e.Row, "SoLuong"] = 0;
			g[e.Row, "GiaBan"] = 0;
			g[e.Row, "KhuyenMai"] = false;
			g[e.Row, "STTien"] = false;
			g[e.Row, "KhongApLaiGiaVon"] = false;
			g[e.Row, "ThanhTien"] = 0;
			g[e.Row, "CK"] = 0;
			g[e.Row, "TienCK"] = 0;
			g[e.Row, "ID1"] = Entity.ID1;
			g[e.Row, "MaKho"] = this.cboMaKho.SelectedValue;
			g[e.Row, "TenKho"] = this.cboMaKho.SelectedName;
			PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(this.cboThueSuat.aaValueName, 0.0), this.txtCK.NumValue);
		}

		/// <summary>
		/// After a SoLuongCW edit, editing moves on to GiaBan. The lot/date helper runs for every
		/// column. Totals are recomputed in the finally block, so they refresh even if a helper
		/// throws.
		/// </summary>
		private void g_AfterEdit(object sender, FlatEditEventArgs e)
		{
			try
			{
				g.Redraw = false;
				string col = g.Cols[e.Col].Name;
				if (CoreCols.Is("SoLuongCW", col))
				{
					PosUIHelper.StartEditAfterGia(g, "GiaBan", -1);
				}

				LotDateHelper.AfterEditNhap(g, col, false, true);
			}
			finally
			{
				this.TinhTongTien();
				g.Redraw = true;
			}
		}

		private void g_Click(object sender, EventArgs e)
		{
			string colName = g.Cols[g.Col].Name;
			// Clicking the KhuyenMai cell while it is checked sets the line price to 0.
			if (CoreCols.Is("KhuyenMai", colName) && CoreCols.GetBool("KhuyenMai", g))
			{
				g[g.Row, "GiaBan"] = 0;
			}
		}

		private void g_KeyDownEdit(object sender, FlatKeyEditEventArgs e)
		{
		}

		private void txtMaTheVip1_Validated(object sender, EventArgs e)
		{
			// Empty input is ignored. Otherwise the card fields are set to read-only, and the card
			// code is looked up in dtDSTheVip with single quotes doubled for the Select filter, so
			// code A'1 becomes MaThe='A''1'. No match only shows a warning, and the previous card
			// details stay on screen.
			if (this.txtMaTheVip1.aaText.Trim().Length == 0)
			{
				return;
			}
			this.txtMaTheVip.Text = this.txtMaTheVip1.aaValueCode;
			this.chkSuDung.Enabled = false;
			this.dtpNgayPhatHanh.AllowEdit = false;
			this.dtpNgayHetHan.AllowEdit = false;
			DataRow[] theVipRows = this.dtDSTheVip.Select("MaThe='" + (this.txtMaTheVip.Text ?? "").Replace("'", "''") + "'");
			if (theVipRows.Length != 0)
			{
				this.txtTenKH1.Text = Convert.ToString(theVipRows[0]["TenKH"]);
				this.txtDiaChi1.Text = Convert.ToString(theVipRows[0]["DiaChi"]);
				this.txtDienThoai1.Text = Convert.ToString(theVipRows[0]["DienThoai"]);
				this.dtpNgayPhatHanh.Value = Convert.ToDateTime(theVipRows[0]["NgayPhatHanh"]);
				this.dtpNgayHetHan.Value = Convert.ToDateTime(theVipRows[0]["NgayHetHan"]);
				this.chkSuDung.Checked = Convert.ToBoolean(theVipRows[0]["SuDung"]);
				this.txtMucChietKhau.Text = Convert.ToString(theVipRows[0]["MucChietKhau"]);
				this.txtDiemTichLuy.Text = Convert.ToString(theVipRows[0]["DiemTichLuy"]);
			}
			else
			{
				global::PrineVo.Views.Msg.Warning("Không lấy được thông tin thẻ Vip");
			}
		}
		/// <summary>
		/// Fills the line from the selected item with GiaBan as the price column, then moves
		/// editing to SoLuong; a null row leaves the line unchanged.
		/// </summary>
		public void sfBarcode_aaItemSelected(DataRow dr)
		{
			if (dr == null)
			{
				return;
			}
			PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");
			PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
		}

		protected override void NewMode()
		{
			cboMaKH.SelectedValue = "";
			cboMaKH.Focus();
			cboMaNVLap.SelectedValue = CurrentUser.EmpID;
			txtMaCNBP.Text = CurrentUser.MaCNBP;

			// SysList.Populate(this) runs after the user-based defaults and before OnLoadHDS.
			PrineVo.Core.DataFuncs.SysList.Populate(this);

			OnLoadHDS?.Invoke(this);
		}

		protected override void ReadOnlyMode()
		{
			this.txtID2.AllowEdit = false;
		}

        protected override void OnItemLoaded()
        {
			base.OnItemLoaded();
			// In view mode, if the stored TienHang differs from the grid subtotal, the totals are
			// recomputed and written back to both the database and the in-memory header row. For
			// example, stored 100 against a grid sum of 120 updates all five total columns. The
			// database write is skipped when ID1 is empty.
			if (Mode == Status_Form.View)
			{
				double tienHang = this.g.GetSubTotal("TienHang");
				if (txtTienHang.NumValue != tienHang)
				{
					this.TinhTongTien();
					if (!string.IsNullOrEmpty( Entity.ID1))
					{
						string sql = @"
                            UPDATE S04T_PhieuTraHangKH_INFO 
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";

						Db.ExecNonQuery(sql,
							"@TienHang", SqlDbType.Float, txtTienHang.NumValue,
							"@TongTien", SqlDbType.Float, txtTongTien.NumValue,
							"@TienThue", SqlDbType.Float, txtTienThue.NumValue,
							"@TienCK", SqlDbType.Float, txtTienCK.NumValue,
							"@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
							"@ID1", SqlDbType.NVarChar, Entity.ID1);
					}
					CoreCols.SetValue("TienHang", Entity.drInfo, txtTienHang.NumValue);
					CoreCols.SetValue("TongTien", Entity.drInfo, txtTongTien.NumValue);
					CoreCols.SetValue("TienThue", Entity.drInfo, txtTienThue.NumValue);
					CoreCols.SetValue("TienCK", Entity.drInfo, txtTienCK.NumValue);
					CoreCols.SetValue("TienCKMaster", Entity.drInfo, txtTienCKMaster.NumValue);
				}
				else
				{
					this.TinhTongTien();
				}
			}
		}

		protected override void EditMode()
		{
			this.txtID2.AllowEdit = false;
			this.cboMaKH.Focus();
		}
		private void dtpNgayLap_Validated(object sender, EventArgs e)
		{
			// The slip date is copied into the invoice date only while the slip is new.
			if (this.IsNewForm)
			{
				this.dtpNgayHoaDon.Value = this.dtpNgayLap.Value;
			}
		}
		private void cboThueSuat_aaItemChanged_1(object sender, System.EventArgs e)
		{
			PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
			this.TinhTongTien();
		}
		private void btnTimHD_Click(object sender, EventArgs e)
		{
			// Search over wholesale invoices through sp_GetList_Master with customer, group,
			// warehouse, staff, branch and cancelled filters, and an invoice type choice (HDBH,
			// HDBLe or ALL).
			ReportDef reportDef = ReportDef.New(string.Empty)
				.WithStoreMaster("sp_GetList_Master")
				.WithGrid("S04F_BK_HoaDonBanSi.g")
				.WithSystemParam(true, true, true, true)
				.ComboMaKH("MaKH", "Khách hàng", "", true)
				.ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true)
				.ComboKhoHang("MaKho", "Kho hàng", "", true)
				.ComboNhanVien("NVLP", "NV Lập phiếu", "", true)
				.ComboNhanVien("NVKD", "NV KD", "", true)
				.ComboChiNhanh("MaCN", "Chi nhánh", "")
				.ComboBoPhan("MaBP", "Bộ phận", "")
				.CheckboxHuy("Huy", "Xem các phiếu đã hủy")
				.AddHidden("Type", SqlDbType.Int, PosBKMasterType.HoaDonBanSi)
				.AddComboText("LoaiCT", "Loại hóa đơn", () => DbFuncs.DtCodeName("HDBH", "Hóa đơn sỉ",
				"HDBLe", "Hóa đơn lẻ", "ALL", "Tất cả"), SqlDbType.NVarChar);

			// The search window opens modeless with this form as owner. SetParam presets the
			// customer filter from the header, GetDetail loads the lines of one invoice by ID1,
			// and the chosen rows are handed to frmDDH_SelectItem.
			SearchChungTu frmDDH = new SearchChungTu(new SearchRequest
			{
				ReportMaster = reportDef,
				GridDetailName = $@"S04F_HoaDonBanSi.g",
				OnSelected = this.frmDDH_SelectItem,
				SetParam = (setParam) => setParam("MaKH", this.cboMaKH.SelectedValue),
				GetDetail = (getParam, ID1) => Db.FetchTable("S04S_GetHoaDonBanSiItem",
				"@ID1", SqlDbType.NVarChar, ID1,
				"@lang", SqlDbType.NVarChar, CurrentUser.Language,
				"@type", SqlDbType.Int, 1)
			});

			frmDDH.Owner = this;
			frmDDH.Show();
		}
		private void frmDDH_SelectItem(SearchContext ctx)
		{

			g.Redraw = false;
			try
			{
				// Existing lines are cleared first, so a selection replaces the slip contents
				// instead of adding to them.
				Entity.ClearRows();

				List<DataRow> selInfo = ctx.rowsInfo;
				if (selInfo.Count > 0)
				{
					// The header customer, discount percent, contact details, tax rate,
					// salesperson and note come only from the first selected invoice header.
					DataRow infoRow = selInfo[0];
					this.cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, infoRow);

					this.txtID1Ref.Text = ctx.ID1;
					this.txtCK.NumValue = CoreCols.GetDouble(Cols.CK, infoRow);
					this.txtID2Ref.Text = ctx.ID2;

					this.txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, infoRow);
					this.txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, infoRow);
					this.cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, infoRow);
					this.cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, infoRow);
					this.txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, infoRow);
				}
				List<string> list = DataUtil.GetColumns(ctx.dtItem);
				foreach (DataRow item in ctx.rowsItem)
				{
					DataRow newRow = base.Entity.dtItem.NewRow();
					DataUtil.CopyRow(item, newRow, list);


					newRow["SoLuong"] = CoreCols.GetDouble("SoLuong", item);

					// Copied lines take the header warehouse whatever the invoice line used, and
					// GiaVon, KhuyenMai and STTien are reset to 0.
					newRow["MaKho"] = cboMaKho.SelectedValue;
					newRow["TenKho"] = cboMaKho.SelectedName;

					newRow["GiaBan"] = CoreCols.GetDouble("GiaBan", item);

					string id1Hd = CoreCols.GetString(Cols.ID1, item);
					string id2Hd = CoreCols.GetString(Cols.ID2, item);
					double iD_Hd = CoreCols.GetDouble(Cols.ID, item);

					CoreCols.SetValue("MaHDBan", newRow, id1Hd);
					CoreCols.SetValue(Cols.ID1Ref, newRow, id1Hd);
					CoreCols.SetValue(Cols.ID2Ref, newRow, id2Hd);
					CoreCols.SetValue(Cols.IDItemReft, newRow, iD_Hd);

					newRow["GiaVon"] = 0;

					newRow["KhuyenMai"] = 0;

					newRow["STTien"] = 0;

					Entity.dtItem.Rows.Add(newRow);
					// The computed columns of each new row are evaluated in this order before the
					// footer totals are rebuilt.
					g.Eval(newRow, Cols.TienHang);
					g.Eval(newRow, Cols.TienCK2);
					g.Eval(newRow, Cols.TienCK);
					g.Eval(newRow, Cols.TienVAT);
					g.Eval(newRow, Cols.ThanhTien);

					// One reference is added per copied line, so an invoice with several selected
					// lines is listed several times. Each reference's GhiChu holds the
					// comma-separated ID column of the whole detail table.
					base.Entity.IDRefs.Add(new IDRefItem
					{
						FromID1 = id1Hd,
						FromID2 = id2Hd,
						FromLoai = VCTypes.HoaDonSi,
						GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.ID, ",")
					});

				}
				FormatGrid();
				this.TinhTongTien();
			}
			finally
			{
				g.Redraw = true;
			}
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Releases the designer components container, then the base form's resources.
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
		/// Designer layout: places the three footer totals in pnlBottom and the hidden VIP panel
		/// over the Info tab, and requires MaHang for grid rows through aaColNotNull.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_PhieuTraHangKH));
			this.txtTienHang = new SydaraNumber();
			this.txtTongTien = new SydaraNumber();
			this.txtTienCK = new SydaraNumber();
			this.panTheVip = new System.Windows.Forms.Panel();
			this.txtDiemTichLuy = new SydaraNumber();
			this.txtDienThoai1 = new TextEditor();
			this.txtMaTheVip1 = new AdaAutoCompleteTextBox();
			this.chkSuDung = new AdaCheckBox();
			this.txtMucChietKhau = new SydaraNumber();
			this.dtpNgayHetHan = new DateEditor();
			this.dtpNgayPhatHanh = new DateEditor();
			this.txtDiaChi1 = new TextEditor();
			this.txtTenKH1 = new TextEditor();
			this.txtMaTheVip = new SydaraNumber();
			this.Label21 = new System.Windows.Forms.Label();
			this.pnlBottom.SuspendLayout();
			this.tabFormInfo.SuspendLayout();
			this.tabPageInfo.SuspendLayout();
			this.tabPageMore.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
			this.panTheVip.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.txtTienCK);
			this.pnlBottom.Controls.Add(this.txtTienHang);
			this.pnlBottom.Controls.Add(this.txtTongTien);
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 638);
			this.pnlBottom.Size = new System.Drawing.Size(1240, 35);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
			this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);

			// 
			// tabFormInfo
			// 
			this.tabFormInfo.Location = new System.Drawing.Point(2, 215);
			this.tabFormInfo.Size = new System.Drawing.Size(1233, 422);
			this.tabPageInfo.Controls.Add(this.panTheVip);
			this.tabPageInfo.Size = new System.Drawing.Size(1225, 380);
			this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
			this.tabPageInfo.Controls.SetChildIndex(this.panTheVip, 0);
			this.tabPageMore.Size = new System.Drawing.Size(1225, 380);
			this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
			this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
			this.lbllinebottom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.lbllinebottom.Location = new System.Drawing.Point(0, 0);
			this.lbllinebottom.Size = new System.Drawing.Size(1240, 1);

			this.g.aaColNotNull   = "MaHang";
			this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									| System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.g.Location = new System.Drawing.Point(10, 1);
			this.g.Size = new System.Drawing.Size(1200, 351);
			this.flpBottomLeft.Size = new System.Drawing.Size(840, 340);
			this.flpBottomRight.Location = new System.Drawing.Point(850, 5);
			this.flpBottomRight.Size = new System.Drawing.Size(370, 340);
			this.flpTopLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
									| System.Windows.Forms.AnchorStyles.Right)));
			this.flpTopLeft.Location = new System.Drawing.Point(5, 52);
			this.flpTopLeft.Size = new System.Drawing.Size(861, 160);
			this.flpTopRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.flpTopRight.Location = new System.Drawing.Point(869, 52);
			this.flpTopRight.Size = new System.Drawing.Size(366, 160);
			// 
			// txtTienHang
			// 
			this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
			this.txtTienHang.aaLabelWidth = 80;
			this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienHang.AllowEdit = false;
			this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
			this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienHang.Label = "Tiền hàng";
			this.txtTienHang.Location = new System.Drawing.Point(494, 5);
			this.txtTienHang.Name = "txtTienHang";
			this.txtTienHang.Size = new System.Drawing.Size(206, 27);
			this.txtTienHang.TabIndex = 7;
			this.txtTienHang.Validated += new System.EventHandler(this.txtTienThue_Validated);
			// 
			// txtTongTien
			// 
			this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
			this.txtTongTien.aaLabelWidth = 90;
			this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTongTien.AllowEdit = false;
			this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
			this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTongTien.Label = "Tổng tiền";
			this.txtTongTien.Location = new System.Drawing.Point(1003, 5);
			this.txtTongTien.Name = "txtTongTien";
			this.txtTongTien.Size = new System.Drawing.Size(227, 27);
			this.txtTongTien.TabIndex = 9;
			// 
			// panTheVip
			// 
			this.panTheVip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panTheVip.Controls.Add(this.txtDiemTichLuy);
			this.panTheVip.Controls.Add(this.txtDienThoai1);
			this.panTheVip.Controls.Add(this.txtMaTheVip1);
			this.panTheVip.Controls.Add(this.chkSuDung);
			this.panTheVip.Controls.Add(this.txtMucChietKhau);
			this.panTheVip.Controls.Add(this.dtpNgayHetHan);
			this.panTheVip.Controls.Add(this.dtpNgayPhatHanh);
			this.panTheVip.Controls.Add(this.txtDiaChi1);
			this.panTheVip.Controls.Add(this.txtTenKH1);
			this.panTheVip.Controls.Add(this.txtMaTheVip);
			this.panTheVip.Controls.Add(this.Label21);

			this.panTheVip.Location = new System.Drawing.Point(401, 44);
			this.panTheVip.Name = "panTheVip";
			this.panTheVip.Size = new System.Drawing.Size(465, 224);
			this.panTheVip.TabIndex = 145;
			this.panTheVip.Visible = false;
			// 
			// txtDiemTichLuy
			// 
			this.txtDiemTichLuy.aaForeColor = System.Drawing.Color.Gray;
			this.txtDiemTichLuy.aaLabelWidth = 90;
			this.txtDiemTichLuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtDiemTichLuy.AllowEdit = false;
			this.txtDiemTichLuy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtDiemTichLuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDiemTichLuy.BackColor = System.Drawing.Color.White;
			this.txtDiemTichLuy.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtDiemTichLuy.Label = "Điểm tích lũy";
			this.txtDiemTichLuy.Location = new System.Drawing.Point(6, 165);
			this.txtDiemTichLuy.Name = "txtDiemTichLuy";
			this.txtDiemTichLuy.Size = new System.Drawing.Size(232, 25);
			this.txtDiemTichLuy.TabIndex = 15;
			this.txtDiemTichLuy.Tag = "N";
			// 
			// txtDienThoai1
			// 
			this.txtDienThoai1.aaForeColor = System.Drawing.Color.Gray;
			this.txtDienThoai1.aaLabelWidth = 90;
			this.txtDienThoai1.aaMultiline = false;
			this.txtDienThoai1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtDienThoai1.AllowEdit = false;
			this.txtDienThoai1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtDienThoai1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtDienThoai1.BackColor = System.Drawing.Color.White;
			this.txtDienThoai1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
			this.txtDienThoai1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
			this.txtDienThoai1.Label = "Điện thoại";
			this.txtDienThoai1.Location = new System.Drawing.Point(6, 119);
			this.txtDienThoai1.MaxLength = 0;
			this.txtDienThoai1.Name = "txtDienThoai1";
			this.txtDienThoai1.Size = new System.Drawing.Size(449, 25);
			this.txtDienThoai1.TabIndex = 6;
			this.txtDienThoai1.Tag = "N";
            // 
            // txtMaTheVip1
            // 
            this.txtMaTheVip1.aaAutoFilter = true;
            this.txtMaTheVip1.aaColWidth = 150;
            this.txtMaTheVip1.aaDisplayValue = "Code";
            this.txtMaTheVip1.aaFont = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaTheVip1.aaLabelWidth = 90;
            this.txtMaTheVip1.aaNameWidth = 0;
            this.txtMaTheVip1.aaParaNameFilter = null;
            this.txtMaTheVip1.aaText = "";
            this.txtMaTheVip1.aaTopSelect = 6;
            this.txtMaTheVip1.aaValueCode = "";
            this.txtMaTheVip1.aaValueName = "";
            this.txtMaTheVip1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip1.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip1.Label = "Tìm thẻ Vip";
            this.txtMaTheVip1.Location = new System.Drawing.Point(6, 27);
            this.txtMaTheVip1.Margin = new System.Windows.Forms.Padding(4);
            this.txtMaTheVip1.Name = "txtMaTheVip1";
            this.txtMaTheVip1.Size = new System.Drawing.Size(449, 24);
            this.txtMaTheVip1.TabIndex = 1;
            this.txtMaTheVip1.Tag = "N";
            this.txtMaTheVip1.Validated += new System.EventHandler(this.txtMaTheVip1_Validated);
            // 
            // chkSuDung
            // 
            this.chkSuDung.aaLabel = "Sử dụng";
            this.chkSuDung.BackColor = System.Drawing.Color.White;
            this.chkSuDung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSuDung.Label = "Sử dụng";
            this.chkSuDung.Location = new System.Drawing.Point(98, 194);
            this.chkSuDung.Margin = new System.Windows.Forms.Padding(4);
            this.chkSuDung.Name = "chkSuDung";
            this.chkSuDung.Size = new System.Drawing.Size(78, 24);
            this.chkSuDung.TabIndex = 10;
            this.chkSuDung.Tag = "N";
            this.chkSuDung.Text = "Sử dụng";
            this.chkSuDung.UseCustomBackColor = false;
            this.chkSuDung.UseCustomForeColor = false;
            this.chkSuDung.UseSelectable = false;
            this.chkSuDung.UseStyleColors = false;
            this.chkSuDung.UseVisualStyleBackColor = false;
            // 
            // txtMucChietKhau
            // 
            this.txtMucChietKhau.aaForeColor = System.Drawing.Color.Gray;
            this.txtMucChietKhau.aaLabelWidth = 90;
            this.txtMucChietKhau.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtMucChietKhau.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMucChietKhau.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMucChietKhau.BackColor = System.Drawing.Color.White;
            this.txtMucChietKhau.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMucChietKhau.Label = "Mức CK";
            this.txtMucChietKhau.Location = new System.Drawing.Point(244, 165);
            this.txtMucChietKhau.Name = "txtMucChietKhau";
            this.txtMucChietKhau.Size = new System.Drawing.Size(133, 25);
            this.txtMucChietKhau.TabIndex = 9;
            this.txtMucChietKhau.Tag = "N";
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.aaLabelWidth = 90;
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.Location = new System.Drawing.Point(244, 142);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.Size = new System.Drawing.Size(211, 24);
            this.dtpNgayHetHan.TabIndex = 8;
            this.dtpNgayHetHan.Tag = "N";
            this.dtpNgayHetHan.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // dtpNgayPhatHanh
            // 
            this.dtpNgayPhatHanh.aaLabelWidth = 90;
            this.dtpNgayPhatHanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayPhatHanh.BackColor = System.Drawing.Color.White;
            this.dtpNgayPhatHanh.Label = "Ngày P.Hành";
            this.dtpNgayPhatHanh.Location = new System.Drawing.Point(6, 142);
            this.dtpNgayPhatHanh.Name = "dtpNgayPhatHanh";
            this.dtpNgayPhatHanh.Size = new System.Drawing.Size(232, 24);
            this.dtpNgayPhatHanh.TabIndex = 7;
            this.dtpNgayPhatHanh.Tag = "N";
            this.dtpNgayPhatHanh.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtDiaChi1
            // 
            this.txtDiaChi1.aaForeColor = System.Drawing.Color.Gray;
            this.txtDiaChi1.aaLabelWidth = 90;
            this.txtDiaChi1.aaMultiline = false;
            this.txtDiaChi1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi1.AllowEdit = false;
            this.txtDiaChi1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDiaChi1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi1.BackColor = System.Drawing.Color.White;
            this.txtDiaChi1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiaChi1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDiaChi1.Label = "Địa chỉ";
            this.txtDiaChi1.Location = new System.Drawing.Point(6, 96);
            this.txtDiaChi1.MaxLength = 0;
            this.txtDiaChi1.Name = "txtDiaChi1";
            this.txtDiaChi1.Size = new System.Drawing.Size(449, 25);
            this.txtDiaChi1.TabIndex = 5;
            this.txtDiaChi1.Tag = "N";
            // 
            // txtTenKH1
            // 
            this.txtTenKH1.aaForeColor = System.Drawing.Color.Gray;
            this.txtTenKH1.aaLabelWidth = 90;
            this.txtTenKH1.aaMultiline = false;
            this.txtTenKH1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenKH1.AllowEdit = false;
            this.txtTenKH1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtTenKH1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenKH1.BackColor = System.Drawing.Color.White;
            this.txtTenKH1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenKH1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtTenKH1.Label = "Tên KH";
            this.txtTenKH1.Location = new System.Drawing.Point(6, 73);
            this.txtTenKH1.MaxLength = 0;
            this.txtTenKH1.Name = "txtTenKH1";
            this.txtTenKH1.Size = new System.Drawing.Size(449, 25);
            this.txtTenKH1.TabIndex = 4;
            this.txtTenKH1.Tag = "N";
            // 
            // txtMaTheVip
            // 
            this.txtMaTheVip.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaTheVip.aaLabelWidth = 90;
            this.txtMaTheVip.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaTheVip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaTheVip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTheVip.BackColor = System.Drawing.Color.White;
            this.txtMaTheVip.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtMaTheVip.Label = "Mã thẻ Vip";
            this.txtMaTheVip.Location = new System.Drawing.Point(6, 50);
            this.txtMaTheVip.Name = "txtMaTheVip";
            this.txtMaTheVip.Size = new System.Drawing.Size(449, 25);
            this.txtMaTheVip.TabIndex = 2;
            this.txtMaTheVip.Tag = "";
            // 
            // Label21
            // 
            this.Label21.AutoSize = true;
            this.Label21.Font = new System.Drawing.Font("Arial", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.Label21.ForeColor = System.Drawing.Color.Blue;
            this.Label21.Location = new System.Drawing.Point(3, 5);
            this.Label21.Name = "Label21";
            this.Label21.Size = new System.Drawing.Size(116, 16);
            this.Label21.TabIndex = 14;
            this.Label21.Tag = "s";
            this.Label21.Text = "Thông tin thẻ Vip";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCK.aaLabelWidth = 95;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(720, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(267, 27);
            this.txtTienCK.TabIndex = 193;
            // 
            // S04F_PhieuTraHangKH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S04F_PhieuTraHangKH";
            this.Text = "PHIẾU NHẬP HÀNG BÁN BỊ TRẢ LẠI";
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.panTheVip.ResumeLayout(false);
            this.panTheVip.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
    }
}
