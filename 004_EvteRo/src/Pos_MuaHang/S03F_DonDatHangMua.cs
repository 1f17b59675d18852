/*
 * Purchase order entry form: header editors and an item grid are filled from a DonHangMuaEntity.
 * Items are typed in, pulled from purchase requests through the search button or FromYCMH, or
 * pulled from sales orders through FromDHBan. Grid edits and changes to discount, tax or deposit
 * all lead to TinhTongTien, which sums grid columns into the footer totals. Saving runs
 * BeforeSave's checks, then GetDataForSave fills defaults and keys, then Save writes the header
 * table before the item table. Editing and deletion are blocked by a locked period or an existing
 * purchase invoice, except that a setting lets editing proceed after a confirmation.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Pos_Common;
using WelteRex;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using FastReport;
using EvteRo.Lookup.Handlers;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


namespace EvteRo.Pos_MuaHang
{
	[MenuForm("lblS301_DonDatHangMua")]

	public class S03F_DonDatHangMua : SydaraChungTu
	{
		/// <summary>
		/// Called by NewMode after SysList.Populate and before the three dates are set to now, so a
		/// caller can fill a blank form (for example with sales-order lines) before it is shown.
		/// </summary>
		public Action<S03F_DonDatHangMua> OnLoadDHB;

		private IContainer components;
		/// <summary>
		/// The four footer totals are built in InitializeComponent and placed on pnlBottom rather
		/// than through field attributes.
		/// </summary>
		private SydaraNumber txtTongTien;
		private SydaraNumber txtTienCoc;
		private SydaraNumber txtTienHang;
		private SydaraNumber txtTienCK;

		/// <summary>
		/// Opens a blank form in New mode.
		/// </summary>
		public S03F_DonDatHangMua()
			: this("", false)
		{
		}

		public S03F_DonDatHangMua(string MaPhieu, bool copy)
		{
			this.components = null;
			this.InitializeComponent();
			this.g.AfterEdit += this.g_AfterEdit;
            this.g.ValidateEdit += this.g_ValidateEdit;
			this.g.AfterAddRow += this.g_AfterAddRow;

			this.entity = new DonHangMuaEntity(MaPhieu, copy);
			this.Mode = string.IsNullOrEmpty(MaPhieu) || this.IsCopy ? Status_Form.New : Status_Form.Edit;
		}

		/// <summary>
		/// Each attribute names the header column, its label and width, and the panel group
		/// (TRight, TLeft, BLeft or BRight) that GetPanels returns. Where a lookup type is given,
		/// it is the same type Setupform assigns as the combo's LookupKey.
		/// </summary>
		[FieldTRight("ID2", Label="Mã phiếu", Width=FieldWidth.Small)]
		public TextEditor txtID2 { get; set; }

		[FieldTRight("NgayLap", Label="Ngày lập", Width=FieldWidth.Small)]
		public DateTimeEditor dtpNgayLap { get; set; }

		[FieldTRight("CK", Label="% Chiết khấu", Width=FieldWidth.Mini)]
		public SydaraNumber txtCK { get; set; }

		[FieldTRight("TienCKMaster", Label="Tiền CK", Width=FieldWidth.Mini)]
		public SydaraNumber txtTienCKMaster { get; set; }

		[FieldTRight("ThueSuat", typeof(LookupThueSuat), Label="Thuế suất", Width=FieldWidth.Mini)]
		public SydaraComboBox cboThueSuat { get; set; }

		[FieldTRight("TienThue", Label="Tiền thuế", Width=FieldWidth.Mini)]
		public SydaraNumber txtTienThue { get; set; }

		[FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label="Khách hàng", Width=FieldWidth.Small)]
		public SydaraComboBox cboMaKH { get; set; }

		[FieldTLeft("TenHD", Label="Tên HD", Width=FieldWidth.Mini)]
		public TextEditor txtTenHD { get; set; }

		[FieldTLeft("MaBG", typeof(LookupBangGiaMua), Label="Bảng giá", Width=FieldWidth.Mini)]
		public SydaraComboBox cboMaBG { get; set; }

		[FieldTLeft("DiaChi", Label="Địa chỉ", Width=FieldWidth.Small)]
		public TextEditor txtDiaChi { get; set; }

		[FieldTLeft("DienThoai", Label="Điện thoại", Width=FieldWidth.Mini)]
		public TextEditor txtDienThoai { get; set; }

		[FieldTLeft("NgayGiao", Label="Ngày giao", Width=FieldWidth.Mini)]
		public DateTimeEditor dtpNgayGiao { get; set; }

		[FieldTLeft("GhiChu", Label="Ghi chú", Width=FieldWidth.Small)]
		public TextEditor txtGhiChu { get; set; }


		[FieldBLeft("ID1Ref", Label="Chứng từ gốc", Width=FieldWidth.Small)]
		public TextEditor txtID1Ref { get; set; }

		[FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label="NV Lập", Width=FieldWidth.Small)]
		public SydaraComboBox cboMaNVLap { get; set; }

		[FieldBLeft("Field1", Label="Trường mở rộng 1", Width=FieldWidth.Small)]
		public TextEditor txtField1 { get; set; }

		[FieldBLeft("Field2", Label="Trường mở rộng 2", Width=FieldWidth.Small)]
		public TextEditor txtField2 { get; set; }

		[FieldBLeft("Field3", Label="Trường mở rộng 3", Width=FieldWidth.Small)]
		public TextEditor txtField3 { get; set; }


		[FieldBRight("ID2Ref", Label="Số CT gốc", Width=FieldWidth.Small)]
		public TextEditor txtID2Ref { get; set; }

		[FieldBRight("MaTien", typeof(LookupTyGia), Label="Loại tiền", Width=FieldWidth.Small)]
		public SydaraComboBox cboMaTien { get; set; }

		[FieldBRight("MaCNBP", Label="Chi nhánh", Width=FieldWidth.Small)]
		public TextEditor txtMaCNBP { get; set; }

		[FieldBRight("LoaiCT", Label="Loại CT", Width=FieldWidth.Small)]
		public TextEditor txtLoaiCT { get; set; }

		[FieldBRight("TrangThaiCT", Label="Trạng thái", Width=FieldWidth.Small)]
		public DropdownEditor cboTrangThaiCT { get; set; }

		[FieldBRight("NgayHT", Label="Ngày HT", Width=FieldWidth.Small)]
		public DateTimeEditor dtpNgayHT { get; set; }

		[FieldBRight("KhoaSo", Label="Khóa sổ", Width=FieldWidth.Small)]
		public AdaCheckBox chkKhoaSo { get; set; }

		[FieldBRight("Field4", Label="Trường mở rộng 4", Width=FieldWidth.Small)]
		public TextEditor txtField4 { get; set; }

		[FieldBRight("Field5", Label="Trường mở rộng 5", Width=FieldWidth.Small)]
		public TextEditor txtField5 { get; set; }

		#region "Form"
		protected override List<FieldCategory> GetPanels()
		{ 
			return new List<FieldCategory>() { 
				FieldCategory.TRight,
				FieldCategory.TLeft,
				FieldCategory.BLeft,
				FieldCategory.BRight  };
		}

		protected override List<ButtonEvent> GetToolbarButtons()
		{
			var btns = base.GetToolbarButtons();
			// The purchase-request search button is always added; the multi-item picker only when
			// the AP_ChonNhieuMaHangChungTu setting is on.
			btns.Add(ButtonEvent.WithClick("btnTimHD", "Tìm YC mua hàng", this.btnTimHD_Click));
			if (PosThietLap.AP_ChonNhieuMaHangChungTu)
			{
				btns.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", this.btnChonMaHang_Click));
			}
			return btns;
		}

		protected override bool PreEdit()
		{
			// Editing is refused here when either holds: the period is locked or the status is
			// "Close".
			if (this.entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, Entity.dtInfo.Rows[0]).Equals("Close"))
			{
				Msg.Warning("Đơn hàng đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
				return false;
			}
			
			// When an invoice already exists, the ChoSuaDHMDaLapHDM setting decides the outcome.
			// If it is on, the user may confirm and edit; if it is off, editing is refused with
			// the invoice number shown.
			var sHDM = PosMuaHangs.GetHDMOfDHM(this.strID1);

			if (!string.IsNullOrEmpty(sHDM))
			{
				if (PosThietLap.ChoSuaDHMDaLapHDM)
				{
					if (PrineVo.Views.Msg.Question("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + sHDM + " , bạn có muốn sửa một số thông tin " , "") == DialogResult.Yes)
					{
						return true;
					}
					else return false;
				}
				else
				{
					Msg.Warning("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + sHDM + " , không được phép chỉnh sửa ");
					return false;
				}
			}

			return true;
		}

        #region Kéo Từ đơn hàng bán
        /// <summary>
        /// Adds sales-order lines to the current items; id2List is not read here.
        /// </summary>
        public void FromDHBan(string id1List, string id2List, string id1)
		{
			PopulateDHBan(this.g.Table, id1List, id2List, id1);
		}

		/// <summary>
		/// Each row of dtbInput becomes a new item row. All columns are copied, the unit is set
		/// through SetDvt, GhiChu takes the source's ID2Ref, and ID1 points at this order. Each row
		/// also adds one IDRefs link of type VcTypeReft. A null table leaves the form unchanged.
		/// The supplier combo is set last, so its selection handler fills address, currency and
		/// price list.
		/// </summary>
		public void FromYCMH(string makh, DataTable dtbInput, string VcTypeReft = "YCMH", string GhiChu = "Tạo từ yêu cầu mua hàng")
		{
			if (dtbInput == null) return;

			CoreCols.SetValue("GhiChu", Entity.drInfo, GhiChu);

			List<string> columns = DataUtil.GetColumns(dtbInput);
			List<string> cols = columns;

			string ID1Ref;
			string ID2Ref;
			Int32 IDItemReft;
			DataRow drItem;

			foreach (DataRow drRef in dtbInput.Rows)
			{
				ID1Ref = CoreCols.GetString(Cols.ID1Ref, drRef);
				ID2Ref = CoreCols.GetString(Cols.ID2Ref, drRef);
				IDItemReft = CoreCols.GetInt(Cols.IDItemReft, drRef);
				drItem = Entity.dtItem.NewRow();

				DataUtil.CopyRow(drRef, drItem, cols);
				var DVT = PosUIHelper.SetDvt(drRef, drItem);

				CoreCols.SetValue(Cols.GhiChu, drItem, ID2Ref);
				CoreCols.SetValue(Cols.ID1, drItem, this.strID1);
				Entity.dtItem.Rows.Add(drItem);
				Entity.IDRefs.Add(new IDRefItem { FromID1 = ID1Ref, FromID2 = ID2Ref, FromLoai = VcTypeReft, GhiChu = "" });
			}
			cboMaKH.SelectedValue = makh;
		}

		private void PopulateDHBan(DataTable dt, string id1List, string id2List, string ID1)
		{
			try
			{
				this.g.Redraw = false;

				// The stored procedure is given the comma list id1List as @ID1. The header's
				// id1ref is set to the same list even when no rows come back.
				DataTable dtbDHB = Db.FetchTable("S03S_GetItem_DHMua_FromDHBan",
				"@ID1", SqlDbType.NVarChar, id1List,
				"@lang", SqlDbType.NVarChar, this.lg,
				"@Type", SqlDbType.NVarChar, 0);

				List<string> columns = DataUtil.GetColumns(dtbDHB);
				// The source's ID, ID1 and ID2 are removed from the copy list, so the new item
				// rows keep their own key columns instead of the sales-order keys.
				columns.Remove("ID");
				columns.Remove("ID1");
				columns.Remove("ID2");
				List<string> cols = columns;
				this.Entity.dtInfo.Rows[0]["id1ref"] = id1List;

				if (dtbDHB.Rows.Count > 0)
				{
					DataRow dataRow = dtbDHB.Rows[0];
					// TenHD and GhiChu become the ';'-joined values of every returned row. For
					// example, two orders named A and B give "A;B".
					this.txtTenHD.Text = StringUtils.join("TenHD", dtbDHB, ";");
					this.txtGhiChu.Text = StringUtils.join("DienGiai", dtbDHB, ";");
				}

				foreach (DataRow drRef in dtbDHB.Rows)
				{
					
					DataRow drItem = this.Entity.dtItem.NewRow();
					DataUtil.CopyRow(drRef, drItem, cols);
					this.Entity.dtItem.Rows.Add(drItem);

					// Every link gets the same GhiChu: the list of IDItemReft over the whole
					// fetched table, not just this row.
					this.Entity.IDRefs.Add(new IDRefItem
					{
						FromID1 = CoreCols.GetString(Cols.ID1Ref, drItem),
						FromID2 = CoreCols.GetString(Cols.ID2Ref, drItem),
						FromLoai = VCTypes.DonHangBan,
						GhiChu = DataUtil.GetValueList(dtbDHB, Cols.IDItemReft)
					});
				}
				this.g.AfterFormat();
			}
			finally
			{
				this.g.Redraw = true;
				this.TinhTongTien();
			}
		}
        #endregion
        #endregion

        #region "Protected Method Save"

        protected override bool BeforeSave()
		{
			// A new document dated in a locked period is rejected before field validation; this
			// method shows no message for that case.
			if (this.IsNewForm && this.entity.CheckKhoaSo())
			{
				return false;
			}

			// Any non-empty text from CheckDataBeforeSave blocks saving and is shown as one
			// warning.
			var err = CheckDataBeforeSave();
			if (!string.IsNullOrEmpty(err))
			{
				Msg.Warning(err);
				return false;
			}

			return base.BeforeSave();
		}

		protected override void PrepareSaveData()
		{
			this.GetDataForSave();
		}

		protected override void btnF5_Click(object sender, EventArgs e)
		{
			// Deletion is silently skipped in a locked period. It is refused with a warning when
			// an invoice exists; otherwise DeleteDonHangMua is called with DoClose as its
			// callback.
			if (this.entity.CheckKhoaSo())
			{
				return;
			}

			var sHDM = PosMuaHangs.GetHDMOfDHM(this.strID1);
			if (!string.IsNullOrEmpty(sHDM))
			{
				Msg.Warning("Đã tạo hóa đơn cho đơn hàng này, không được phép xóa. Số hóa đơn: " + sHDM);
			}
			else
			{
				PosMuaHangs.DeleteDonHangMua(this.strID1, this.txtID2.Text, this.DoClose);
				TinhTongTien();
			}
		}

		protected override void btnF9_Click(object sender, EventArgs e)
		{
			this.PrintBC();
		}
		/// <summary>
		/// Binds lookups and handlers once. The discount controls use Validated, so their
		/// recalculation runs when focus leaves, not on every keystroke.
		/// </summary>
		protected override void Setupform()
		{
			this.txtGhiChu.aaMultiline = true;
			cboMaKH.LookupKey = typeof(LookupNhaCungCap);
			cboMaTien.LookupKey = typeof(LookupTyGia);
			cboMaBG.LookupKey = typeof(LookupBangGiaMua);
			cboThueSuat.LookupKey = typeof(LookupThueSuat);
			LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, this.entity.Counter.MaCounter);
			this.txtGhiChu.KeyDown += this.txtGhiChu_aaKeyDown;
			cboThueSuat.aaItemChanged += this.cboThueSuat_aaItemSelected;
			cboMaKH.aaItemChanged += this.cboMaKH_aaItemSelected;
			txtTienCKMaster.Validated += this.txtTienCKMaster_Validated;
			txtCK.Validated += this.txtCK_Validated;

			// The item-code combo calls sf_aaItemSelected, which binds the picked goods row and
			// moves editing to quantity.
			LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(this.g, this.sf_aaItemSelected);
			LookupCongThuc.ComboGrid_CongThuc(this.g);
			LookupDVTMaHang.ComboGrid_DVT(this.g, "TenDVT");
			this.g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
			LookupMoHinhGia.ComboGrid_MoHinhGia(this.g);
		}
		protected override void SetEnableControl(bool IsEnable)
		{
			// The totals are always read-only. The ApTheoTyLeCKMaster setting makes exactly one of
			// the percent (txtCK) or the amount (txtTienCKMaster) editable, so the other is
			// derived from it.
			cboMaNVLap.Enabled = false;
			txtTongTien.AllowEdit = false;
			txtTienThue.AllowEdit = false;
			txtTienHang.AllowEdit = false;
			txtTienCK.AllowEdit = false;
			txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
			txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
			txtTienCKMaster.FormatType = AdaTxtFormat.Number;
		}
		#endregion

		/// <summary>
		/// Collects all header errors into one message. num keeps the first failing field, so focus
		/// goes to the first problem: a missing code plus a missing supplier focuses txtID2. An
		/// empty grid adds text but moves no focus.
		/// </summary>
		private string CheckDataBeforeSave()
		{
			string str = "";
			int num = 0;

			if (this.txtID2.IsMissingID2)
			{
				str = "Chưa nhập mã phiếu.\r\n";
				if (num == 0) num = 1;
			}

			var err = "";
			if (!this.txtID2.IsValidNhapMa(ref err))
			{
				str = str + "Mã phiếu " + err + "\r\n";
				if (num == 0) num = 1;
			}

			if (this.cboMaKH.IsEmpty)
			{
				str = str + "Chưa chọn khách hàng.\r\n";
				if (num == 0) num = 3;
			}

			if (g.IsEmpty)
			{
				str += "Chưa nhập hàng hoá.\r\n";
			}
			if (this.dtpNgayGiao.IsEmpty)
			{
				str += "Ngày giao không được để trống.";
				if (num == 0) num = 4;
			}

			switch (num - 1)
			{
				case 0:
					this.txtID2.Focus();
					break;
				case 1:
					this.cboMaNVLap.Focus();
					break;
				case 2:
					this.cboMaKH.Focus();
					break;
				case 3:
					this.dtpNgayGiao.Focus();
					break;
			}

			// The unit check stops at the first accessible line without MaDVT and appends only
			// that item's code.
			foreach (DataRow drowUIEx in this.Entity.dtItem.Rows)
			{
				if (!DataUtil.CanAccess(drowUIEx)) continue;

				if (string.IsNullOrEmpty(Fields.ToText(drowUIEx["MaDVT"], "")))
				{
					str = str + "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(drowUIEx["MaHang"], "");
					return str;
				}
			}

			return str;
		}
		private void GetDataForSave()
		{
			// An empty currency defaults to the system's base currency. The rate is the combo's
			// value name when multi-currency is on, otherwise "1".
			if (this.cboMaTien.IsEmpty)
			{
				this.Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
			}

			this.Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
			this.Entity.dtInfo.Rows[0]["Huy"] = 0;

			// Lines that CanAccess rejects are left untouched. The others get this order's ID1,
			// are marked not cancelled, and copy TenHang into TenHang2.
			foreach (DataRow rUIEx in this.Entity.dtItem.Rows)
			{
				if (!DataUtil.CanAccess(rUIEx)) continue;

				rUIEx["ID1"] = this.strID1;
				rUIEx["Huy"] = 0;
				CoreCols.SetValue(Cols.TenHang2, rUIEx, CoreCols.GetString(Cols.TenHang, rUIEx));
			}
		}

		protected override void Save(DbExecutor db)
		{
			// The header is written keyed by ID1, then the lines keyed by ID, both through the
			// same DbExecutor.
			db.ExecUpdate("S03T_DonDatHangMua_INFO", "ID1", base.dtInfo);
			db.ExecUpdate("S03T_DonDatHangMua_ITEM", "ID", base.dtItem);
		}

		protected override void FormatGrid()
		{
			this.g.SetFormatGrid("S03F_DonDatHangMua.g", 0);
			SydaraNumber.SetFormatThanhTien(this.txtTienHang, this.txtTongTien, this.txtTienCK, this.txtCK, this.txtTienThue);
		}
		/// <summary>
		/// Totals come from grid subtotals. Total discount is line discount plus the master
		/// discount sum. The amount payable is the ThanhTien sum minus the deposit; for example,
		/// lines of 600 and 400 with a 100 deposit give 900.
		/// </summary>
		protected override void TinhTongTien()
		{
			txtTienHang.NumValue = this.g.GetSubTotal(Cols.TienHang);
			this.txtTienCKMaster.NumValue = this.g.GetSubTotal(Cols.TienCK2);
			this.txtTienThue.NumValue = this.g.GetSubTotal(Cols.TienVAT);
			txtTienCK.NumValue = this.g.GetSubTotal(Cols.TienCK) + this.txtTienCKMaster.NumValue;
			var tongTien = this.g.GetSubTotal(Cols.ThanhTien);

			this.txtTongTien.NumValue = tongTien - txtTienCoc.NumValue;
		}

		private void PrintBC()
		{
			DataSet ds = new DataSet();

			// Works on copies of the header and item tables, so the added name columns never reach
			// the entity. Supplier and creator names are taken from the combos' display values.
			DataTable dtb = this.Entity.dtInfo.Copy();
			dtb.TableName = "dtInfo";
			DataTable dti = this.Entity.dtItem.Copy();
			dti.TableName = "dtItem";
			DataUtil.AddColumn(dtb, "TenNCC");
			DataUtil.AddColumn(dtb, "TenNVLap");

			DataRow dr = dtb.Rows[0];

			dr["TenNCC"] = this.cboMaKH.aaValueName;
			dr["TenNVLap"] = this.cboMaNVLap.aaValueName;

			ds.Tables.Add(dtb);
			ds.Tables.Add(dti);

			frmReport.ShowReport(this, ds, this.Name);
		}

		protected override void NewMode()
		{
			// Defaults run before OnLoadDHB, so a caller's values override the supplier and
			// branch. The dates are set after the callback, so they always start as now.
			this.cboMaKH.SelectedValue = "";
			this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
			this.txtMaCNBP.Text = CurrentUser.MaCNBP;
			PrineVo.Core.DataFuncs.SysList.Populate(this);
			this.OnLoadDHB?.Invoke(this);
			this.dtpNgayLap.Value = DateTime.Now;
			this.dtpNgayHT.Value = DateTime.Now;
			this.dtpNgayGiao.Value = DateTime.Now;
		}

		protected override void ReadOnlyMode()
		{
			this.txtID2.AllowEdit = false;

		}

		protected override void OnItemLoaded()
		{
			base.OnItemLoaded();
			// On opening an existing order, the stored TienHang is compared with the grid's sum.
			// If they differ (say 1000 stored against 1200 summed), all totals are recomputed and
			// written back to the database and to drInfo so the header matches its lines.
			if (Mode == Status_Form.Edit)
			{
				var tongTienHang = this.g.GetSubTotal(Cols.TienHang);
				if (this.txtTienHang.NumValue != tongTienHang)
				{
					TinhTongTien();
					// The database is updated only when the entity has an ID1; drInfo is updated
					// either way.
					if (!string.IsNullOrEmpty(this.Entity.ID1))
					{
						string sql = @"
                            UPDATE S03T_DonDatHangMua_INFO
                            SET TienHang = @TienHang,
                                TienCKMaster = @TienCKMaster,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TongTien = @TongTien
                            WHERE ID1 = @ID1";

						Db.ExecNonQuery(sql,
							"@TienHang", SqlDbType.Float, this.txtTienHang.NumValue,
							"@TienCKMaster", SqlDbType.Float, this.txtTienCKMaster.NumValue,
							"@TienThue", SqlDbType.Float, this.txtTienThue.NumValue,
							"@TienCK", SqlDbType.Float, this.txtTienCK.NumValue,
							"@TongTien", SqlDbType.Float, this.txtTongTien.NumValue,
							"@ID1", SqlDbType.NVarChar, this.Entity.ID1);
					}
					CoreCols.SetValue(Cols.TienHang, this.Entity.drInfo, this.txtTienHang.NumValue);
					CoreCols.SetValue(Cols.TienCKMaster, this.Entity.drInfo, this.txtTienCKMaster.NumValue);
					CoreCols.SetValue(Cols.TienThue, this.Entity.drInfo, this.txtTienThue.NumValue);
					CoreCols.SetValue(Cols.TienCK, this.Entity.drInfo, this.txtTienCK.NumValue);
					CoreCols.SetValue(Cols.TongTien, this.Entity.drInfo, this.txtTongTien.NumValue);
				}
				else {
					TinhTongTien();
				}
			}
		}

		protected override void EditMode()
		{
			this.txtID2.AllowEdit = false;           
			this.txtTenHD.Focus();
			// Item IDs returned by GetHDBMOfDHM for this order are locked in the grid. When any
			// exist, the supplier and the three dates are locked too.
			string[] rowIDs = PosMuaHangs.GetHDBMOfDHM(this.strID1, Cols.IDItemReft).ToArray();
			if (rowIDs.Length > 0)
			{
				this.g.LockRow("ID", rowIDs);

				this.cboMaKH.AllowEdit = false;
				this.dtpNgayGiao.AllowEdit = false;
				this.dtpNgayLap.AllowEdit = false;
				dtpNgayHT.AllowEdit = false;
			}
		}

        #region "Grid Event"
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
		{
			// A new line starts linked to this order with zero quantity, price and amount. Tax
			// rate and discount percent are taken from the header (a rate that cannot be parsed
			// counts as 0).
			g[e.Row, Cols.ID1] = strID1;
			g[e.Row, Cols.SoLuong] = 0;
			g[e.Row, Cols.STTien] = false;
			g[e.Row, Cols.DonGia] = 0;
			g[e.Row, Cols.ThanhTien] = 0;
			PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName, 0), txtCK.NumValue);
		}

		private void g_AfterEdit(object sender, FlatEditEventArgs e)
		{
			try
			{
				this.g.Redraw = false;
				string colName = this.g.Cols[e.Col].Name;

				// After editing the SoLuongCW column, the cursor jumps to DonGia. Returning inside
				// try still runs the finally block, so totals are recomputed and redraw restored.
				if (colName.Equals(Cols.SoLuongCW))
				{
					PosUIHelper.StartEditAfterGia(this.g, Cols.DonGia, -1);
					return;
				}
                // Every other column goes to the lot/date handler for receipts.
                LotDate.LotDateHelper.AfterEditNhap(this.g, colName, false, false);                
            }
			finally
			{
				this.TinhTongTien();
				this.g.Redraw = true;
			}
		}

        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            LotDate.LotDateHelper.ValidateLotDateNhap(this.g, e);
        }
        #endregion

        #region "TextBoxes and ComboBoxes events"
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
		{
			// Pressing Enter in the notes box moves editing into the grid's first cell; other keys
			// are ignored.
			if (e.KeyCode != Keys.Return) return;
			g.StartEditFirstCell();
		}

		private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
		{
			// The tax amount is recalculated for the selected rate before totals are summed.
			PosUIHelper.CalculateTienVAT(this.cboThueSuat, this.txtTienThue, this.g, this.IsNewForm);
			TinhTongTien();
		}

		/// <summary>
		/// The total is recomputed by TinhTongTien from the ThanhTien sum minus the deposit.
		/// </summary>
		private void txtTienCoc_Validated(object sender, EventArgs e)
		{
			this.TinhTongTien();
		}

		private void cboMaKH_aaItemSelected(object sender, EventArgs e)
		{
			// With no supplier row, address and phone are cleared but currency and price list stay
			// as they were.
			DataRow selectedRow = this.cboMaKH.SelectedRow;
			if (selectedRow == null)
			{
				this.txtDiaChi.Text = "";
				this.txtDienThoai.Text = "";
			}
			else
			{
				this.txtDiaChi.Text = Convert.ToString(selectedRow["DiaChi"]);
                this.txtDienThoai.Text = Convert.ToString(selectedRow["DienThoai"]);
                this.cboMaTien.SelectedValue = Fields.ToText(selectedRow["MaTien"], "");

                string maBG = Fields.ToText(selectedRow["MaBG"], "");
                // The supplier's own price list is used when it has one. Otherwise the first price
                // list is chosen only when the combo is empty.
                if (!string.IsNullOrEmpty(maBG))
				{
					this.cboMaBG.SelectedValue = maBG;
				}
                else if (this.cboMaBG.IsEmpty)
                {
                    this.cboMaBG.SelectFirstItem();
                }
            }
		}
		#endregion

		public void sf_aaItemSelected(DataRow dr)
		{
			// Null rows (nothing picked) are ignored.
			if (dr == null) return;

			PosUIHelper.Binding_AfterSfBarCodeMua(this.g, dr, Cols.DonGia);
			PosUIHelper.StartEditAfterItemSelected(this.g, Cols.SoLuong);
			this.TinhTongTien();
		}

		protected override void btnF8_Click(object sender, EventArgs e)
		{
			// The export table is built from the header only, with date parts and the amount in
			// words added.
			var dt = ExportTableBuilder.WithInfo(this.Entity.dtInfo)
				.WithNgayThangNam()
				.WithTienBangChu().Build();
			this.ShowExport(dt);
		}



        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Picked goods are added as lines using the header tax rate and discount percent; no
            // warehouse combo is passed.
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, this.Entity.dtItem, rows, strID1, cboMaKho: null, cboThueSuat.aaValueName, this.txtCK.NumValue, false);
                TinhTongTien();
            });
        }

        private void txtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // suaCK false means the discount amount was typed and the percent is derived from it;
            // txtCK_Validated passes true for the opposite direction.
            PosUIHelper.CalculateTienCK(
                suaCK: false,
                txtCK,
                txtTienCKMaster,
                txtTienHang,
                ((IGridData)(g)),
                this.Entity.IsViewMode);
            TinhTongTien();
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(
                suaCK: true,
                txtCK,
                txtTienCKMaster,
                txtTienHang,
                ((IGridData)(g)),
                this.Entity.IsViewMode);
            TinhTongTien();
        }


        private void btnTimHD_Click(object sender, EventArgs e)
        {
            // Lists purchase requests (LoaiCT hidden as YCMH). Type chooses whether to filter by
            // needed date (1) or by creation date (0).
            ReportDef qry = ReportDef.New("")
                .WithStore("S03S_GetList_YCMuaHang")
                .WithGrid("S03F_BK_YCMuaHang.gSearch")
                .WithSystemParam(true, true, true, true)

                .ComboMaKH("MaKH", "Khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboNhanVien("MaNVYeuCau", "NV Yêu cầu")
                .ComboBoPhan("MaBPYeuCau", "Bộ phận")
                .ComboNhanVien("MaMaNVMua", "NV Mua")
                .ComboNhanVien("NVLP", "NV Lập phiếu")
                .ComboDuAn("MaDA", "Dự án")
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .ComboChiNhanh("MaCN", "Chi nhánh")

                .ComboBoPhan("MaBP", "Bộ phận")
                .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
                .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName(new[] { "1", "Xem theo ngày cần hàng", "0", "Xem theo ngày lập" }))
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "YCMH");

            var search = new SearchChungTuSingle(new SearchRequest()
            {
                Multiple = true,
                ReportMaster = qry,
                OnSelected = ctx => UIBlock.Block(this, () =>
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        frmSearchDDH_SelectItem(ctx);
                    }));
                }),
                OnCanSelect = rows =>
                {
                    var MaKHList = new HashSet<string>();
                    foreach (DataRow dr in rows)
                    {
                        var ma = CoreCols.GetString(Cols.MaKH, dr);
                        if (!string.IsNullOrEmpty(ma))
                        {
                            MaKHList.Add(ma);
                        }
                    }
                    if (MaKHList.Count > 1)
                    {
                        Msg.Warning($"Các phiếu đã chọn không cùng nhà cung cấp, vui lòng xem lại.\r\n");
                    }
                    return MaKHList.Count == 1;
                }
            });
            search.Owner = this;
            search.Show();
        }

        /// <summary>
        /// Replaces the current lines instead of adding to them. The supplier comes from the first
        /// selected row, which OnCanSelect has limited to one supplier.
        /// </summary>
        private void frmSearchDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                Entity.ClearRows();
                var dr = ctx.rowsItem[0];
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, dr);
                List<string> cols = DataUtil.GetColumns(ctx.dtItem);
                foreach (DataRow drf in ctx.rowsItem)
                {
                    DataRow drowUI = Entity.dtItem.NewRow();
                    DataUtil.CopyRow(drf, drowUI, cols);
                    PosUIHelper.SetDvt(drf, drowUI);

                    drowUI[Cols.ID1] = this.strID1;
                    Entity.dtItem.Rows.Add(drowUI);

                    // The derived money columns of each new row are evaluated so the subtotals
                    // used by TinhTongTien include it.
                    g.Eval(drowUI, Cols.TienCK2);
                    g.Eval(drowUI, Cols.TienCK);
                    g.Eval(drowUI, Cols.TienVAT);
                    g.Eval(drowUI, Cols.TienHang);
                    g.Eval(drowUI, Cols.ThanhTien);

                    Entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, drowUI),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, drowUI),
                        FromLoai = VCTypes.YCMuaHang,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft)
                    });
                }
            }
            finally
            {
                g.Redraw = true;
            }

            // Formatting and totals run after redraw is restored and only if the fill did not
            // throw.
            FormatGrid();
            TinhTongTien();
        }

        protected override void Dispose(bool disposing)
		{
			// Only the container created in InitializeComponent is disposed here; the base handles
			// the rest.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Creates the four footer totals, places them on pnlBottom, and sizes the grid and tabs.
		/// The deposit's Validated handler is attached here, not in Setupform. The grid requires
		/// MaHang on its lines through aaColNotNull.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.txtTongTien = new SydaraNumber();
			this.txtTienCoc = new SydaraNumber();
			this.txtTienHang = new SydaraNumber();
			this.txtTienCK = new SydaraNumber();

			this.pnlBottom.SuspendLayout();
			this.tabFormInfo.SuspendLayout();
			this.tabPageInfo.SuspendLayout();
			this.tabPageMore.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.g).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.txtTienCK);
			this.pnlBottom.Controls.Add(this.txtTongTien);
			this.pnlBottom.Controls.Add(this.txtTienCoc);
			this.pnlBottom.Controls.Add(this.txtTienHang);
			this.pnlBottom.Location = new System.Drawing.Point(2, 636);
			this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTienCoc, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
			this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
			// 
			// tabFormInfo
			// 
			this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
			this.tabFormInfo.Size = new System.Drawing.Size(1233, 423);

			// 
			// tabPageInfo
			// 
			this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
			this.tabPageInfo.Size = new System.Drawing.Size(1225, 381);
			this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
			this.tabPageMore.Size = new System.Drawing.Size(1225, 381);

			this.g.aaColNotNull = "MaHang";
			this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.g.Location = new System.Drawing.Point(10, 3);
			this.g.Size = new System.Drawing.Size(1200, 350);
			// 
			// txtTongTien
			// 
			this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
			this.txtTongTien.aaLabelWidth = 110;
			this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTongTien.AllowEdit = false;
			this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
			this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTongTien.Label = "Tổng tiền trả";
			this.txtTongTien.Location = new System.Drawing.Point(953, 6);
			this.txtTongTien.Name = "txtTongTien";
			this.txtTongTien.Size = new System.Drawing.Size(274, 26);
			this.txtTongTien.TabIndex = 10;
			// 
			// txtTienCoc
			// 
			this.txtTienCoc.aaForeColor = System.Drawing.Color.Black;
			this.txtTienCoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienCoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.txtTienCoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
			this.txtTienCoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienCoc.Label = "Tiền đặt cọc";
			this.txtTienCoc.Location = new System.Drawing.Point(699, 6);
			this.txtTienCoc.Name = "txtTienCoc";
			this.txtTienCoc.Size = new System.Drawing.Size(253, 26);
			this.txtTienCoc.TabIndex = 9;
			this.txtTienCoc.Validated += new System.EventHandler(this.txtTienCoc_Validated);
			// 
			// txtTienHang
			// 
			this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
			this.txtTienHang.aaLabelWidth = 80;
			this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienHang.AllowEdit = false;
			this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
			this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienHang.Label = "Tiền hàng";
			this.txtTienHang.Location = new System.Drawing.Point(8, 6);
			this.txtTienHang.Name = "txtTienHang";
			this.txtTienHang.Size = new System.Drawing.Size(211, 26);
			this.txtTienHang.TabIndex = 7;
			// 
			// txtTienCK
			// 
			this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
			this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtTienCK.AllowEdit = false;
			this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
			this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtTienCK.Label = "Tổng Tiền CK";
			this.txtTienCK.Location = new System.Drawing.Point(241, 6);
			this.txtTienCK.Name = "txtTienCK";
			this.txtTienCK.Size = new System.Drawing.Size(190, 27);
			this.txtTienCK.TabIndex = 34;
			this.txtTienCK.Tag = "";
			// 
			// S03F_DonDatHangMua
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1240, 673);
			this.Name = "S03F_DonDatHangMua";
			this.Text = "ĐƠN ĐẶT HÀNG MUA";
			this.Controls.SetChildIndex(this.pnlBottom, 0);
			this.Controls.SetChildIndex(this.tabFormInfo, 0);
			this.pnlBottom.ResumeLayout(false);
			this.tabFormInfo.ResumeLayout(false);
			this.tabPageInfo.ResumeLayout(false);
			this.tabPageMore.ResumeLayout(false);
			this.tabPageMore.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
