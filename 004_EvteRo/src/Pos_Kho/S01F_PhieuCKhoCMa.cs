/*
 * Edits a stock transfer or code-change voucher in which each grid row pairs an issued item
 * (columns ending in X, taken from the issue warehouse) with a received item (columns ending in N,
 * put into the receipt warehouse). The factory methods fix the voucher kind and its counter.
 * Setupform wires the lookups, and the grid edit handlers copy issue-side values to the receipt
 * side and recompute quantities, amounts and footer totals. On save, PrepareSaveData fills row
 * defaults. Save then creates or refreshes a linked goods-receipt and goods-issue voucher pair,
 * writes their references into the header row, and only then stores this voucher's own header and
 * item tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_Kho
{
	// Token: 0x020005E2 RID: 1506
	public class S01F_PhieuCKhoCMa : SydaraChungTu
	{
		// Token: 0x060009D8 RID: 2520 RVA: 0x00003D18 File Offset: 0x00001F18
		public static S01F_PhieuCKhoCMa Build(S01F_PhieuCKhoCMaType type, string MaPhieu = "", bool copy = false)
		{
			// Only GCCM is tested here, so every other enum value falls through to the CKCM form.
			// The copy argument is not passed on.
			if (type == S01F_PhieuCKhoCMaType.GCCM)
			{
				return S01F_PhieuCKhoCMa.GCCM(MaPhieu);
			}
			return S01F_PhieuCKhoCMa.CKCM(MaPhieu);
		}

		// Token: 0x060009DA RID: 2522 RVA: 0x0001F65C File Offset: 0x0001D85C
		public static S01F_PhieuCKhoCMa GCCM(string MaPhieu = "")
		{
			// The object initializer runs after the constructor, so it overrides the constructor's
			// default kind and counter. The kind set here decides the LoaiCT value written in
			// GetDataForSave.
			return new S01F_PhieuCKhoCMa(MaPhieu, false)
			{
				CKhoCMaType = S01F_PhieuCKhoCMaType.GCCM,
				Counter = ModCounter.GiaCongChuyenMa
			};
		}

		// Token: 0x060009DB RID: 2523 RVA: 0x0001F688 File Offset: 0x0001D888
		public static S01F_PhieuCKhoCMa CKCM(string MaPhieu = "")
		{
			// Same as GCCM, except for the kind and the counter, which feed LoaiCT and numbering.
			return new S01F_PhieuCKhoCMa(MaPhieu, false)
			{
				CKhoCMaType = S01F_PhieuCKhoCMaType.CKCM,
				Counter = ModCounter.ChuyenKhoChuyenMa
			};
		}

		// Token: 0x160001F4 RID: 500
		// (get) Token: 0x060009DD RID: 2525 RVA: 0x00003D30 File Offset: 0x00001F30
		protected bool IsGCCM
		{
			get
			{
				// True only when the kind set by a factory, or the constructor default, is GCCM.
				return this.CKhoCMaType == S01F_PhieuCKhoCMaType.GCCM;
			}
		}

		// Token: 0x060009DE RID: 2526 RVA: 0x0001F6E4 File Offset: 0x0001D8E4
		public S01F_PhieuCKhoCMa(string MaPhieu = "", bool copy = false)
		{
			// The default kind here is replaced when a factory's object initializer sets
			// CKhoCMaType afterwards.
			this.CKhoCMaType = S01F_PhieuCKhoCMaType.GCCM;
			this.components = null;
			this.InitializeComponent();
			// The handlers are attached after InitializeComponent, once the grid exists.
			this.g.AfterEdit += this.g_AfterEdit;
			this.g.AfterAddRow += this.g_AfterAddRow;
			base.strID1 = MaPhieu;
			// An empty code opens a blank voucher. Any other code opens that voucher for browsing.
			base.Mode = (string.IsNullOrEmpty(MaPhieu) ? Status_Form.New : Status_Form.Browse);
			// This fallback applies only to the plain constructor. The factories assign their own
			// counter after it runs.
			if (base.Counter == null)
			{
				base.Counter = ModCounter.GiaCongChuyenMa;
			}
			base.Entity.ID2ByCreateDate = true;
			// The entity loads its header and items through these procedures, keyed by strID1.
			this.entity.SqlGetInfo = "S01S_GetDataInfo_PhieuCKhoCMa";
			this.entity.SqlGetItem = "S01S_GetDataItem_PhieuCKhoCMa";
			this.entity.EntityType = EntityTableType.S01T_PhieuNXCKho_INFO;
		}

		// Token: 0x060009E0 RID: 2528 RVA: 0x00003D55 File Offset: 0x00001F55
		protected override bool PreEdit()
		{
			// Editing is refused while the voucher's book is locked. The base checks run only when
			// it is not.
			return !this.entity.CheckKhoaSo() && base.PreEdit();
		}

		// Token: 0x060009E1 RID: 2529 RVA: 0x0001F78C File Offset: 0x0001D98C
		protected override bool BeforeSave()
		{
			// The lock check on save applies only to new vouchers, because existing ones were
			// already stopped in PreEdit.
			if (base.IsNewForm && this.entity.CheckKhoaSo())
			{
				return false;
			}
			// All validation messages are joined into one warning, and any message cancels the
			// save.
			string message = this.CheckDataBeforeSave();
			if (!string.IsNullOrEmpty(message))
			{
				Msg.Warning(message, null);
				return false;
			}
			return base.BeforeSave();
		}

		// Token: 0x060009E2 RID: 2530 RVA: 0x00003D6C File Offset: 0x00001F6C
		protected override void btnF5_Click(object sender, EventArgs e)
		{
			// A locked voucher cannot be deleted. The user is asked to confirm, using the visible
			// code, before the deletion by internal ID.
			if (this.entity.CheckKhoaSo())
			{
				return;
			}
			if (Msg.ConfirmDelete(this.txtID2.Text) != DialogResult.Yes)
			{
				return;
			}
			PosKhos.DeletePhieuCKCMa(base.strID1);
			Msg.DeleteOk(null);
			base.DoClose();
		}

		// Token: 0x060009E3 RID: 2531 RVA: 0x0001F7CC File Offset: 0x0001D9CC
		protected override void btnF9_Click(object sender, EventArgs e)
		{
			// The header is copied so that adding the TenKH column for the report does not change
			// the entity's own table.
			DataTable dtInfo = base.Entity.dtInfo.Copy();
			DataUtil.AddColumn(dtInfo, "TenKH", null);
			if (base.Entity.dtInfo.Rows.Count > 0)
			{
				// The partner name is looked up from the first header row's MaKH and taken from
				// the TenKH_V column. If nothing is found, TenKH stays empty.
				DataTable dtKhachHang = DanhMucs.GetDataInfo_KhachHang(Fields.ToText(base.Entity.dtInfo.Rows[0]["MaKH"], ""));
				if (dtKhachHang.Rows.Count > 0)
				{
					dtInfo.Rows[0]["TenKH"] = dtKhachHang.Rows[0]["TenKH_V"];
				}
			}
			DataTable dtItem = base.Entity.dtItem.Copy();
			// The report receives the two tables under these names.
			dtInfo.TableName = "Info";
			dtItem.TableName = "Item";
			DataSet dataSet = new DataSet
			{
				Tables = { dtInfo, dtItem }
			};
			frmReport.ShowReportWithMeta(this, dataSet, base.Name, new ReportRequest
			{
				TableCompany = "Company"
			});
		}

		// Token: 0x060009E4 RID: 2532 RVA: 0x0001F8CC File Offset: 0x0001DACC
		protected override void Setupform()
		{
			this.cboMaKH.LookupKey = typeof(LookupDoiTuong);
			this.cboKhoNhap.LookupKey = typeof(LookupKho);
			this.cboKhoXuat.LookupKey = typeof(LookupKho);
			this.cboMaDA.LookupKey = typeof(LookupDuAn);
			this.cboMaHopDong.LookupKey = typeof(LookupHopDong);
			// Đăng ký cột MaHangN dạng ComboGrid
			g.RegisterComboEditor("MaHangN", "LookupGridHangHoaMua", null, OnSelectMaHangN, null);
			g.RegisterComboEditor("MaHangX", "LookupGridHangHoaMua", null, OnSelectMaHangX, null);
			// Đăng ký cột DVT dạng ComboGrid
			g.RegisterComboEditor("TenDVTN", "LookupGridDVTTheoMaHang", null,
				(System.Data.DataRow dr) => OnSelectDVT(dr, "MaDVTN"),
				(PrineVo.FlatGridComboEditor cbo) =>
					cbo.UpdateParam("@MaHang", g.GetValueString("MaHangN", "")));
			g.RegisterComboEditor("TenDVTX", "LookupGridDVTTheoMaHang", null,
				(System.Data.DataRow dr) => OnSelectDVT(dr, "MaDVTX"),
				(PrineVo.FlatGridComboEditor cbo) =>
					cbo.UpdateParam("@MaHang", g.GetValueString("MaHangX", "")));
			// Đăng ký cột SoLot dạng ComboGrid
			LotDateLookup.ComboGrid_LotDate(g, "SoLotX");
			LotDateLookup.ComboGrid_LotDate(g, "SoLotN");
			// The status list depends on the entity counter's code, so the counter must be set
			// before this runs.
			LookupTrangThaiCT.ComboTrangThaiCT(this.cboTrangThaiCT, this.entity.Counter.MaCounter);
		}
		private void OnSelectMaHangN(DataRow dr)
		{
			// A null row means nothing was chosen, and the grid is left untouched.
			if(dr == null)
				return;

			try
			{
				// Redraw is turned off while several cells are written, and the finally block
				// turns it back on even if a write throws.
				g.Redraw = false;

				g[g.Row, "TenHangN"] = CoreCols.GetString("Name", dr);
				g[g.Row, "MaHangN"] = CoreCols.GetString("Code", dr);

				// Thay CW
				g[g.Row, "MaDVTCWN"] = dr["MaDVTCW"];
				g[g.Row, "HSQDCWN"] = dr["HSQDCW"];

				// Đồng bộ DVT
				string dvt = CoreCols.GetString("DVT", dr);

				g[g.Row, "MaDVTN"] = dvt;
				// The unit name shown in the grid comes from the unit code, so the code and name
				// columns agree.
				g[g.Row, "TenDVTN"] = PosUIHelper.GetTenDVT(dvt);
				g[g.Row, "ID1"] = base.strID1;
			}
			finally
			{
				g.Redraw = true;
			}
			// BeginInvoke waits until the current selection event has finished, then moves the
			// editor to the received quantity.
			base.BeginInvoke(
				new MethodInvoker(() => g.StartEditCol("SoLuongN"))
			);
		}
		private void OnSelectMaHangX(DataRow dr)  
		{
			// This mirrors OnSelectMaHangN for the issue side and also sets a default price.
			if(dr == null)
				return;
			
			try
			{
				g.Redraw = false;
				
				g[g.Row, "TenHangX"] = CoreCols.GetString("Name", dr);
				g[g.Row, "MaHangX"] = CoreCols.GetString("Code", dr);
				
				// Thay CW
				g[g.Row, "MaDVTCWX"] = dr["MaDVTCW"];
				g[g.Row, "HSQDCWX"] = dr["HSQDCW"];
				
				// Đồng bộ DVT
				string dvt = CoreCols.GetString("DVT", dr);
				
				g[g.Row, "MaDVTX"] = dvt;
				g[g.Row, "TenDVTX"] = PosUIHelper.GetTenDVT(dvt);      
				g[g.Row, "ID1"] = base.strID1;
				// The issue cost defaults to the item's GiaBanSi value from the lookup. Editing
				// GiaVonX later triggers TinhThanhTien.
				g[g.Row, "GiaVonX"] = dr["GiaBanSi"];
			}
			finally
			{
				g.Redraw = true;
			}
			// After a selection, editing moves on to the issued quantity.
			base.BeginInvoke(new MethodInvoker(() => g.StartEditCol("SoLuongX")));
	
		}
		private void OnSelectDVT(DataRow dr, string maCol)
		{
			if(dr == null)
				return;

			// The unit code goes into maCol, either MaDVTN or MaDVTX. The editor's text is set to
			// the name so that the TenDVT cell being edited shows the name, not the code.
			g[g.Row, maCol] = CoreCols.GetString("Code", dr);
			g.EditorText = CoreCols.GetString("Name", dr);
		}
		// Token: 0x060009E7 RID: 2535 RVA: 0x00003E0D File Offset: 0x0002000D
		protected override List<FieldCategory> GetPanels()
		{
			// The form shows these field categories in this order.
			return new List<FieldCategory>
			{
				FieldCategory.A,
				FieldCategory.B,
				FieldCategory.F,
				FieldCategory.E
			};
		}

		// Token: 0x060009E9 RID: 2537 RVA: 0x00003E3C File Offset: 0x0002003C
		protected override void SetEnableControl(bool IsEnable)
		{
			// Whatever IsEnable is, only the creator combo is changed here, and it stays disabled.
			if (this.cboMaNVLap != null)
			{
				this.cboMaNVLap.Enabled = false;
			}
		}

		// Token: 0x060009EA RID: 2538 RVA: 0x0001FAC8 File Offset: 0x0001DCC8
		private string CheckDataBeforeSave()
		{
			string message = "";
			// focusIndex keeps the first failing check in the order they run. For example, if both
			// warehouses are missing it stays 2, and focus goes to cboKhoNhap, not cboKhoXuat.
			int focusIndex = 0;
			if (this.txtID2.IsMissingID2)
			{
				message = "Chưa nhập mã phiếu.\r\n";
				if (focusIndex == 0)
				{
					focusIndex = 1;
				}
			}
			string error = "";
			// IsValidNhapMa fills error with the reason, which is added after the words "Mã
			// phiếu".
			if (!this.txtID2.IsValidNhapMa(ref error))
			{
				message = message + "Mã phiếu " + error + "\r\n";
				if (focusIndex == 0)
				{
					focusIndex = 1;
				}
			}
			if (this.cboKhoNhap.IsEmpty)
			{
				message += "Chưa chọn kho nhập.\r\n";
				if (focusIndex == 0)
				{
					focusIndex = 2;
				}
			}
			if (this.cboKhoXuat.IsEmpty)
			{
				message += "Chưa chọn kho xuất.\r\n";
				if (focusIndex == 0)
				{
					focusIndex = 3;
				}
			}
			// An empty grid adds a message but does not move focus.
			if (this.g.IsEmpty)
			{
				message += "Chưa nhập hàng hoá.\r\n";
			}
			if (this.dtpNgayHT.IsEmpty)
			{
				message += "Ngày HT không được để trống.";
				if (focusIndex == 0)
				{
					focusIndex = 5;
				}
			}
			switch (focusIndex)
			{
			case 1:
				this.txtID2.Focus();
				break;
			case 2:
				this.cboKhoNhap.Focus();
				break;
			case 3:
				this.cboKhoXuat.Focus();
				break;
			case 4:
				this.cboMaNVLap.Focus();
				break;
			case 5:
				this.dtpNgayHT.Focus();
				break;
			}
			int rowIndex = 0;
			// The row check stops at the first counted row that is missing either item code and
			// returns everything gathered so far. rowIndex counts only rows that pass CanAccess,
			// starting at 0.
			foreach (DataRow dataRow in base.Entity.dtItem.Rows)
			{
				if (dataRow.CanAccess())
				{
					if (string.IsNullOrEmpty(Fields.ToText(dataRow["MaHangX"], "")) || string.IsNullOrEmpty(Fields.ToText(dataRow["MaHangN"], "")))
					{
						message += string.Format("Chưa nhập mã hàng cho dòng {0}", rowIndex);
						return message;
					}
					rowIndex++;
				}
			}
			return message;
		}

		// Token: 0x060009EC RID: 2540 RVA: 0x0001FADC File Offset: 0x0001DCDC
		private void GetDataForSave()
		{
			// The stored LoaiCT comes from the kind chosen at creation, not from the counter.
			this.entity.drInfo["LoaiCT"] = ((this.CKhoCMaType == S01F_PhieuCKhoCMaType.GCCM) ? "GCCM" : "CKCM");
			this.entity.drInfo["Huy"] = 0;
			string khoNhap = this.cboKhoNhap.SelectedValue;
			string khoXuat = this.cboKhoXuat.SelectedValue;
			// Only rows that pass CanAccess are changed. Blank row warehouses take the header
			// warehouses, so per-row overrides set in the grid are kept.
			foreach (DataRow row in this.entity.dtItem.Rows)
			{
				if (row.CanAccess())
				{
					row["ID1"] = base.strID1;
					row["Huy"] = 0;
					if (string.IsNullOrEmpty(CoreCols.GetString("MaKhoN", row)))
					{
						row["MaKhoN"] = khoNhap;
					}
					if (string.IsNullOrEmpty(CoreCols.GetString("MaKhoX", row)))
					{
						row["MaKhoX"] = khoXuat;
					}
					// If the receipt lot is empty, it takes the issue lot. For example, SoLotX
					// "L01" with an empty SoLotN saves "L01" on both sides.
					if (string.IsNullOrEmpty(CoreCols.GetString("SoLotN", row)))
					{
						row["SoLotN"] = row["SoLotX"];
					}
					// TenHang2 always takes a copy of the value in TenHang.
					CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString(Cols.TenHang, row));
				}
			}
		}

		// Token: 0x060009EE RID: 2542 RVA: 0x00003E52 File Offset: 0x00002052
		protected override void PrepareSaveData()
		{
			this.GetDataForSave();
		}

		// Token: 0x060009EF RID: 2543 RVA: 0x0001FC08 File Offset: 0x0001DE08
		protected override void Save(DbExecutor db)
		{
			// The linked vouchers are written first because UpdatePNKPXK puts ID1PN, ID2PN, ID1PX
			// and ID2PX into the header row, and the next call saves that row.
			this.UpdatePNKPXK(db);
			db.UpdateTable("select * from S01T_PhieuCKhoCMa_INFO", this.entity.dtInfo, new object[0]);
			db.UpdateTable("select * from S01T_PhieuCKhoCMa_ITEM", this.entity.dtItem, new object[0]);
		}

		// Token: 0x060009F0 RID: 2544 RVA: 0x0001FC60 File Offset: 0x0001DE60
		private void UpdatePNKPXK(DbExecutor db)
		{
			// The IDs of a pair saved earlier come from the header row. When no receipt ID is
			// stored, a fresh receipt ID and issue ID are taken from the two counters.
			string id1PN = CoreCols.GetString("ID1PN", this.entity.drInfo);
			string id1PX = CoreCols.GetString("ID1PX", this.entity.drInfo);
			if (string.IsNullOrEmpty(id1PN))
			{
				id1PN = ModCounter.PhieuNhapKho.GetID1(db);
				id1PX = ModCounter.PhieuXuatKho.GetID1(db);
			}
			// The existing receipt and issue, header and items, are loaded by ID. For a new pair
			// these return no rows.
			DataTable dtInfoPN = db.ExecProc_ReturnTable("S01S_GetDataInfo_PhieuNhapKho", new object[]
			{
				"@ID1",
				SqlDbType.NVarChar,
				id1PN,
				"@lang",
				SqlDbType.NVarChar,
				base.lg
			});
			DataTable dtItemPN = db.ExecProc_ReturnTable("S01S_GetDataItem_PhieuNhapKho", new object[]
			{
				"@ID1",
				SqlDbType.NVarChar,
				id1PN,
				"@lang",
				SqlDbType.NVarChar,
				base.lg
			});
			DataTable dtInfoPX = db.ExecProc_ReturnTable("S01S_GetDataInfo_PhieuXuatKho", new object[]
			{
				"@ID1",
				SqlDbType.NVarChar,
				id1PX,
				"@lang",
				SqlDbType.NVarChar,
				base.lg
			});
			DataTable dtItemPX = db.ExecProc_ReturnTable("S01S_GetDataItem_PhieuXuatKho", new object[]
			{
				"@ID1",
				SqlDbType.NVarChar,
				id1PX,
				"@lang",
				SqlDbType.NVarChar,
				base.lg
			});
			bool isNew = false;
			// Whether the pair is new depends only on the receipt header being missing. Each empty
			// table gets one blank row, so row 0 can always be used below.
			if (dtInfoPN.Rows.Count <= 0)
			{
				isNew = true;
				dtInfoPN.Rows.Add(dtInfoPN.NewRow());
			}
			if (dtInfoPX.Rows.Count <= 0)
			{
				dtInfoPX.Rows.Add(dtInfoPX.NewRow());
			}
			if (dtItemPN.Rows.Count <= 0)
			{
				dtItemPN.Rows.Add(dtItemPN.NewRow());
			}
			if (dtItemPX.Rows.Count <= 0)
			{
				dtItemPX.Rows.Add(dtItemPX.NewRow());
			}
			string id1 = base.strID1;
			string id2 = CoreCols.GetString("ID2", this.entity.drInfo);
			string khoNhap = this.cboKhoNhap.SelectedValue;
			string khoXuat = this.cboKhoXuat.SelectedValue;
			DataRow drPN = dtInfoPN.Rows[0];
			DataRow drPX = dtInfoPX.Rows[0];
			if (isNew)
			{
				// Only a new pair gets IDs, document codes, dates and types. The counters are
				// increased only in this branch, and after the codes are read, so saving again
				// does not use up more numbers.
				CoreCols.SetValue(Cols.ID1, drPN, id1PN);
				string id2PN = ModCounter.PhieuNhapKho.GetID2(db, true);
				CoreCols.SetValue(Cols.ID2, drPN, id2PN);
				CoreCols.SetValue(Cols.NgayHT, drPN, DateTime.Now);
				CoreCols.SetValue(Cols.NgayLap, drPN, DateTime.Now);
				CoreCols.SetValue(Cols.LoaiCT, drPN, "PNK");
				CoreCols.SetValue(Cols.ID1, drPX, id1PX);
				string id2PX = ModCounter.PhieuXuatKho.GetID2(db, true);
				CoreCols.SetValue(Cols.ID2, drPX, id2PX);
				CoreCols.SetValue(Cols.NgayHT, drPX, DateTime.Now);
				CoreCols.SetValue(Cols.NgayLap, drPX, DateTime.Now);
				CoreCols.SetValue(Cols.LoaiCT, drPX, "PXK");
				CoreCols.SetValue("ID1PN", this.entity.dtInfo.Rows[0], id1PN);
				CoreCols.SetValue("ID2PN", this.entity.dtInfo.Rows[0], id2PN);
				CoreCols.SetValue("ID1PX", this.entity.dtInfo.Rows[0], id1PX);
				CoreCols.SetValue("ID2PX", this.entity.dtInfo.Rows[0], id2PX);
				ModCounter.PhieuNhapKho.IncreID1(db);
				ModCounter.PhieuNhapKho.IncreID2(db);
				ModCounter.PhieuXuatKho.IncreID1(db);
				ModCounter.PhieuXuatKho.IncreID2(db);
			}
			// The fields below are rewritten on every save, so the linked pair follows this
			// voucher's totals, warehouses and references. LoaiNX is 0 on the receipt and 1 on the
			// issue.
			CoreCols.SetValue(Cols.GhiChu, drPN, "Nhập kho từ phiếu " + id2);
			CoreCols.SetValue("TongTien", drPN, this.txtTongTienN.NumValue);
			CoreCols.SetValue("TongSL", drPN, this.txtTongSLN.NumValue);
			CoreCols.SetValue(Cols.ID1Ref, drPN, id1);
			CoreCols.SetValue(Cols.ID2Ref, drPN, id2);
			CoreCols.SetValue(Cols.LoaiNX, drPN, 0);
			CoreCols.SetValue(Cols.Huy, drPN, 0);
			CoreCols.SetValue("KhoNhap", drPN, khoNhap);
			CoreCols.SetValue("MaNVLap", drPN, this.cboMaNVLap.SelectedValue);
			CoreCols.SetValue("MaKH", drPN, this.cboMaKH.SelectedValue);
			CoreCols.SetValue(Cols.MaDA, drPN, this.cboMaDA.SelectedValue);
			CoreCols.SetValue(Cols.MaHopDong, drPN, this.cboMaHopDong.SelectedValue);
			CoreCols.SetValue(Cols.GhiChu, drPX, "Xuất kho từ phiếu " + id2);
			CoreCols.SetValue("TongTien", drPX, this.txtTongTienX.NumValue);
			CoreCols.SetValue("TongSL", drPX, this.txtTongSLX.NumValue);
			CoreCols.SetValue(Cols.ID1Ref, drPX, id1);
			CoreCols.SetValue(Cols.ID2Ref, drPX, id2);
			CoreCols.SetValue(Cols.LoaiNX, drPX, 1);
			CoreCols.SetValue(Cols.Huy, drPX, 0);
			CoreCols.SetValue("KhoXuat", drPX, khoXuat);
			CoreCols.SetValue("MaNVLap", drPX, this.cboMaNVLap.SelectedValue);
			CoreCols.SetValue("MaKH", drPX, this.cboMaKH.SelectedValue);
			CoreCols.SetValue(Cols.MaDA, drPX, this.cboMaDA.SelectedValue);
			CoreCols.SetValue(Cols.MaHopDong, drPX, this.cboMaHopDong.SelectedValue);
			// Item rows are matched by position. Row i of this voucher updates row i of both the
			// receipt items and the issue items, and new rows are appended when those tables are
			// shorter.
			int index = -1;
			foreach (DataRow item in this.entity.dtItem.Rows)
			{
				index++;
				if (!item.CanAccess())
				{
					// A row that fails CanAccess deletes the receipt and issue rows at the same
					// position, so the positions stay in line.
					if (index < dtItemPN.Rows.Count)
					{
						dtItemPN.Rows[index].Delete();
					}
					if (index < dtItemPX.Rows.Count)
					{
						dtItemPX.Rows[index].Delete();
					}
				}
				else
				{
					DataRow itemPN = null;
					if (index < dtItemPN.Rows.Count)
					{
						itemPN = dtItemPN.Rows[index];
					}
					else
					{
						itemPN = dtItemPN.NewRow();
						dtItemPN.Rows.Add(itemPN);
					}
					itemPN["ID1"] = id1PN;
					itemPN["ID1Ref"] = id1;
					itemPN["ID2Ref"] = id2;
					itemPN["STTien"] = false;
					itemPN["LoaiNX"] = 0;
					itemPN["Huy"] = 0;
					// The receipt line takes the N-side columns, such as item, warehouse, unit,
					// quantities, dimensions, lot and expiry. CongThuc is shared by both sides.
					itemPN["MaHang"] = item["MaHangN"];
					itemPN["TenHang"] = item["TenHangN"];
					itemPN["MaKho"] = item["MaKhoN"];
					itemPN["MaDVT"] = item["MaDVTN"];
					itemPN["MaDVTCW"] = item["MaDVTCWN"];
					itemPN["SoLuongCW"] = item["SoLuongCWN"];
					itemPN["HSQDCW"] = item["HSQDCWN"];
					itemPN["SoLuong"] = item["SoLuongN"];
					itemPN["GiaVon"] = item["GiaVonN"];
					itemPN["ThanhTien"] = item["ThanhTienN"];
					itemPN["DoDai"] = item["DoDaiN"];
					itemPN["DoRong"] = item["DoRongN"];
					itemPN["DoDay"] = item["DoDayN"];
					itemPN["SoLuongM"] = item["SoLuongMN"];
					itemPN["SoLuongM3"] = item["SoLuongM3N"];
					itemPN["CongThuc"] = item["CongThuc"];
					itemPN["IdLot"] = item["IdLotN"];
					itemPN["SoLot"] = item["SoLotN"];
					itemPN["HanDung"] = item["HanDungN"];
					DataRow itemPX = null;
					if (index < dtItemPX.Rows.Count)
					{
						itemPX = dtItemPX.Rows[index];
					}
					else
					{
						itemPX = dtItemPX.NewRow();
						dtItemPX.Rows.Add(itemPX);
					}
					itemPX["ID1"] = id1PX;
					itemPX["ID1Ref"] = id1;
					itemPX["ID2Ref"] = id2;
					itemPX["STTien"] = false;
					itemPX["Huy"] = 0;
					itemPX["LoaiNX"] = 1;
					// The issue line takes the X-side columns in the same layout.
					itemPX["MaHang"] = item["MaHangX"];
					itemPX["TenHang"] = item["TenHangX"];
					itemPX["MaKho"] = item["MaKhoX"];
					itemPX["MaDVT"] = item["MaDVTX"];
					itemPX["MaDVTCW"] = item["MaDVTCWX"];
					itemPX["SoLuongCW"] = item["SoLuongCWX"];
					itemPX["HSQDCW"] = item["HSQDCWX"];
					itemPX["SoLuong"] = item["SoLuongX"];
					itemPX["GiaVon"] = item["GiaVonX"];
					itemPX["ThanhTien"] = item["ThanhTienX"];
					itemPX["DoDai"] = item["DoDaiX"];
					itemPX["DoRong"] = item["DoRongX"];
					itemPX["DoDay"] = item["DoDayX"];
					itemPX["SoLuongM"] = item["SoLuongMX"];
					itemPX["SoLuongM3"] = item["SoLuongM3X"];
					itemPX["CongThuc"] = item["CongThuc"];
					itemPX["IdLot"] = item["IdLotX"];
					itemPX["SoLot"] = item["SoLotX"];
					itemPX["HanDung"] = item["HanDungX"];
				}
			}
			// The receipt and the issue are both stored in the same header and item tables, one
			// after the other, on the same executor as this voucher.
			db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", dtInfoPN, new object[0]);
			db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", dtItemPN, new object[0]);
			db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", dtInfoPX, new object[0]);
			db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", dtItemPX, new object[0]);
		}

		// Token: 0x060009F1 RID: 2545 RVA: 0x00003E5A File Offset: 0x00002052
		protected override void FormatGrid()
		{
			// The grid layout is loaded from the settings saved under this key.
			this.g.SetFormatGrid("S01F_PhieuCKhoCMa.g", 0);
		}

		// Token: 0x060009F2 RID: 2546 RVA: 0x000206A4 File Offset: 0x0001E8A4
		protected override void TinhTongTien()
		{
			// Each total is the sum of one item column over the entity's item table, and each
			// feeds one footer box.
			this.txtTongTienX.NumValue = this.entity.dtItem.Sum_Col("ThanhTienX", "");
			this.txtTongSLX.NumValue = this.entity.dtItem.Sum_Col("SoLuongX", "");
			this.txtTongTienN.NumValue = this.entity.dtItem.Sum_Col("ThanhTienN", "");
			this.txtTongSLN.NumValue = this.entity.dtItem.Sum_Col("SoLuongN", "");
		}

		// Token: 0x060009F3 RID: 2547 RVA: 0x0001532C File Offset: 0x0001352C
		protected override void NewMode()
		{
			// A new voucher defaults the creator to the current employee and the branch to the
			// user's branch before SysList fills the remaining controls.
			this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
			this.txtMaCNBP.Text = CurrentUser.MaCNBP;
			SysList.Populate(this);
		}

		// Token: 0x060009F4 RID: 2548 RVA: 0x00020760 File Offset: 0x0001E960
		protected override void ReadOnlyMode()
		{
			// When a loaded voucher's stored totals differ from the sums of its item rows, the
			// totals are recomputed and written straight back to the header table.
			double tongTienX = this.entity.dtItem.Sum_Col("ThanhTienX", "");
			double tongTienN = this.entity.dtItem.Sum_Col("ThanhTienN", "");
			if (this.txtTongTienX.NumValue != tongTienX || this.txtTongTienN.NumValue != tongTienN)
			{
				this.TinhTongTien();
				if (!string.IsNullOrEmpty(this.entity.ID1))
				{
					// InvariantCulture makes the numbers use a decimal point, so 1234.5 is not
					// written as 1234,5. The single quotes in the ID are doubled, so a'b becomes
					// 'a''b'.
					string sql = string.Format(CultureInfo.InvariantCulture, "\r\n                        UPDATE S01T_PhieuCKhoCMa_INFO\r\n                        SET TongTienX = {0},\r\n                            TongSLX = {1},\r\n                            TongTienN = {2},\r\n                            TongSLN = {3}\r\n                        WHERE ID1 = '{4}'", new object[]
					{
						this.txtTongTienX.NumValue,
						this.txtTongSLX.NumValue,
						this.txtTongTienN.NumValue,
						this.txtTongSLN.NumValue,
						this.entity.ID1.Replace("'", "''")
					});
					Db.ExecNonQuery(sql, new object[0]);
				}
			}
		}

		// Token: 0x060009F5 RID: 2549 RVA: 0x00003E71 File Offset: 0x00002071
		protected override void EditMode()
		{
			// Edit mode starts on the receipt warehouse.
			this.cboKhoNhap.Focus();
		}

		// Token: 0x060009F6 RID: 2550 RVA: 0x00003E7E File Offset: 0x0002007E
		private void g_AfterAddRow(object sender, FlatEditEventArgs e)
		{
			try
			{
				// A new row starts with this voucher's ID, both header warehouses and zero
				// quantities. Any exception while these are set is ignored.
				this.g[e.Row, "ID1"] = base.strID1;
				this.g[e.Row, "MaKhoN"] = this.cboKhoNhap.SelectedValue;
				this.g[e.Row, "MaKhoX"] = this.cboKhoXuat.SelectedValue;
				this.g[e.Row, "SoLuongN"] = 0;
				this.g[e.Row, "SoLuongX"] = 0;
			}
			catch
			{
			}
		}

		// Token: 0x060009F7 RID: 2551 RVA: 0x00020840 File Offset: 0x0001EA40
		private void g_AfterEdit(object sender, FlatEditEventArgs e)
		{
			// The handler chooses its work from the edited column's name. The first matching
			// branch wins, so GiaVonX is handled only by the second branch.
			string colName = this.g.Cols[e.Col].Name;
			// Choosing a receipt item copies the issue side across only while the receipt
			// catch-weight quantity is 0 or less.
			if (CoreCols.Is("MaHangN", colName) && !string.IsNullOrEmpty(CoreCols.GetString("MaHangN", this.g)))
			{
				if (CoreCols.GetDouble("SoLuongCWN", this.g) <= 0.0)
				{
					this.BindingNhapFromXuat();
				}
			}
			else if (CoreCols.Is("SoLuongN", colName) || CoreCols.Is("GiaVonN", colName) || CoreCols.Is("SoLuongX", colName) || CoreCols.Is("GiaVonX", colName))
			{
				// A change to a quantity or price only recomputes the amounts. For example,
				// SoLuongN 3 at GiaVonN 50 gives ThanhTienN 150.
				this.TinhThanhTien();
			}
			else if (CoreCols.Is("DoDaiN", colName) || CoreCols.Is("DoRongN", colName) || CoreCols.Is("DoDayN", colName) || CoreCols.Is("SoLuongCWN", colName))
			{
				// A change to a receipt dimension first rebuilds the receipt quantities from the N
				// dimensions, then the amounts.
				this.TinhSLNhap();
				this.TinhThanhTien();
			}
			else if (CoreCols.Is("DoDaiX", colName) || CoreCols.Is("DoRongX", colName) || CoreCols.Is("DoDayX", colName) || CoreCols.Is("SoLuongCWX", colName) || CoreCols.Is("GiaVonX", colName))
			{
				double doDai = CoreCols.GetDouble("DoDaiX", this.g);
				double doRong = CoreCols.GetDouble("DoRongX", this.g);
				double doDay = CoreCols.GetDouble("DoDayX", this.g);
				double soLuongCW = CoreCols.GetDouble("SoLuongCWX", this.g);
				double slM2 = Fields.GetSoLuongM2(doDai, doRong, soLuongCW);
				double slM = Fields.GetSoLuongM(doDai, soLuongCW);
				double slM3 = Fields.GetSoLuongM3(doDai, doRong, doDay, soLuongCW);
				// SoLuongX takes the square-metre value computed from the X dimensions. The
				// receipt side then fills any empty fields from it, and its quantities are rebuilt
				// from its own dimensions.
				CoreCols.SetValue("SoLuongX", this.g, slM2);
				CoreCols.SetValue("SoLuongM2X", this.g, slM2);
				CoreCols.SetValue("SoLuongMX", this.g, slM);
				CoreCols.SetValue("SoLuongM3X", this.g, slM3);
				this.BindingNhapFromXuat();
				this.TinhSLNhap();
				this.TinhThanhTien();
			}
		}

		// Token: 0x060009F8 RID: 2552 RVA: 0x00020A6C File Offset: 0x0001EC6C
		private void BindingNhapFromXuat()
		{
			// Nothing is copied until an issue item is chosen.
			string maHangX = CoreCols.GetString("MaHangX", this.g);
			if (string.IsNullOrEmpty(maHangX))
			{
				return;
			}
			double doDai = CoreCols.GetDouble("DoDaiX", this.g);
			double doRong = CoreCols.GetDouble("DoRongX", this.g);
			double doDay = CoreCols.GetDouble("DoDayX", this.g);
			double soLuongCW = CoreCols.GetDouble("SoLuongCWX", this.g);
			double slM2 = Fields.GetSoLuongM2(doDai, doRong, soLuongCW);
			double slM = Fields.GetSoLuongM(doDai, soLuongCW);
			double slM3 = Fields.GetSoLuongM3(doDai, doRong, doDay, soLuongCW);
			// Each receipt field is filled only when it is 0 or less, so values the user entered
			// are kept. For example, DoDaiN 0 with DoDaiX 2.5 becomes 2.5, but DoDaiN 3 stays 3.
			if (CoreCols.GetDouble("DoDaiN", this.g) <= 0.0)
			{
				CoreCols.SetValue("DoDaiN", this.g, doDai);
			}
			if (CoreCols.GetDouble("DoRongN", this.g) <= 0.0)
			{
				CoreCols.SetValue("DoRongN", this.g, doRong);
			}
			if (CoreCols.GetDouble("DoDayN", this.g) <= 0.0)
			{
				CoreCols.SetValue("DoDayN", this.g, doDay);
			}
			if (CoreCols.GetDouble("SoLuongCWN", this.g) <= 0.0)
			{
				CoreCols.SetValue("SoLuongCWN", this.g, soLuongCW);
			}
			if (CoreCols.GetDouble("SoLuongN", this.g) <= 0.0)
			{
				CoreCols.SetValue("SoLuongN", this.g, slM2);
			}
			if (CoreCols.GetDouble("SoLuongMN", this.g) <= 0.0)
			{
				CoreCols.SetValue("SoLuongMN", this.g, slM);
			}
			if (CoreCols.GetDouble("SoLuongM2N", this.g) <= 0.0)
			{
				CoreCols.SetValue("SoLuongM2N", this.g, slM2);
			}
			if (CoreCols.GetDouble("SoLuongM3N", this.g) <= 0.0)
			{
				CoreCols.SetValue("SoLuongM3N", this.g, slM3);
			}
			// The price and amount are copied as they stand, with no recalculation. TinhThanhTien
			// is what recomputes the amount afterwards.
			if (CoreCols.GetDouble("GiaVonN", this.g) <= 0.0)
			{
				CoreCols.SetValue("GiaVonN", this.g, CoreCols.GetDouble("GiaVonX", this.g));
			}
			if (CoreCols.GetDouble("ThanhTienN", this.g) <= 0.0)
			{
				CoreCols.SetValue("ThanhTienN", this.g, CoreCols.GetDouble("ThanhTienX", this.g));
			}
		}

		// Token: 0x060009F9 RID: 2553 RVA: 0x00020C7C File Offset: 0x0001EE7C
		private void TinhThanhTien()
		{
			// The amount on each side is its quantity times its cost, and the footer totals are
			// then refreshed.
			this.g.SetValue("ThanhTienN", CoreCols.GetDouble("SoLuongN", this.g) * CoreCols.GetDouble("GiaVonN", this.g));
			this.g.SetValue("ThanhTienX", CoreCols.GetDouble("SoLuongX", this.g) * CoreCols.GetDouble("GiaVonX", this.g));
			this.TinhTongTien();
		}

		// Token: 0x060009FA RID: 2554 RVA: 0x00020D38 File Offset: 0x0001EF38
		private void TinhSLNhap()
		{
			// The receipt quantities are always overwritten from the N dimensions and the
			// catch-weight count. SoLuongN takes the square-metre value.
			double doDai = CoreCols.GetDouble("DoDaiN", this.g);
			double doRong = CoreCols.GetDouble("DoRongN", this.g);
			double doDay = CoreCols.GetDouble("DoDayN", this.g);
			double soLuongCW = CoreCols.GetDouble("SoLuongCWN", this.g);
			CoreCols.SetValue("SoLuongN", this.g, Fields.GetSoLuongM2(doDai, doRong, soLuongCW));
			CoreCols.SetValue("SoLuongMN", this.g, Fields.GetSoLuongM(doDai, soLuongCW));
			CoreCols.SetValue("SoLuongM3N", this.g, Fields.GetSoLuongM3(doDai, doRong, doDay, soLuongCW));
		}

		// Token: 0x060009FB RID: 2555 RVA: 0x00003E8C File Offset: 0x0002008C
		protected override void Dispose(bool disposing)
		{
			// The designer container is released only on an explicit dispose, and the base form is
			// disposed in every case.
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		// Token: 0x060009FC RID: 2556 RVA: 0x00020DDC File Offset: 0x0001EFDC
		private void InitializeComponent()
		{
			this.txtTongTienN = new SydaraNumber();
			this.txtTongSLN = new SydaraNumber();
			this.txtTongTienX = new SydaraNumber();
			this.txtTongSLX = new SydaraNumber();
			this.pnlBottom.SuspendLayout();
			this.tabFormInfo.SuspendLayout();
			this.tabPageInfo.SuspendLayout();
			this.tabPageMore.SuspendLayout();
			((ISupportInitialize)this.g).BeginInit();
			base.SuspendLayout();
			this.pnlBottom.Controls.Add(this.txtTongTienX);
			this.pnlBottom.Controls.Add(this.txtTongSLX);
			this.pnlBottom.Controls.Add(this.txtTongTienN);
			this.pnlBottom.Controls.Add(this.txtTongSLN);
			this.pnlBottom.Location = new Point(2, 637);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongSLN, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongTienN, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongSLX, 0);
			this.pnlBottom.Controls.SetChildIndex(this.txtTongTienX, 0);
			this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
			this.tabFormInfo.Location = new Point(2, 210);
			this.tabFormInfo.SelectedIndex = 1;
			this.tabFormInfo.Size = new Size(1233, 423);
			this.tabPageInfo.Location = new Point(4, 38);
			this.tabPageInfo.Size = new Size(1225, 381);
			this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
			this.tabPageMore.Location = new Point(4, 38);
			this.tabPageMore.Size = new Size(1225, 381);
			this.g.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.g.Location = new Point(10, 3);
			this.g.Size = new Size(1200, 350);
			this.txtTongTienN.aaForeColor = Color.Gray;
			this.txtTongTienN.AllowEdit = false;
			this.txtTongTienN.aaTextAlign = HorizontalAlignment.Right;
			this.txtTongTienN.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.txtTongTienN.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTongTienN.BackColor = Color.Transparent;
			this.txtTongTienN.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTongTienN.FormatType = AdaTxtFormat.SoTien;
			this.txtTongTienN.Label = "Tổng tiền nhập";
			this.txtTongTienN.Location = new Point(922, 5);
			this.txtTongTienN.Name = "txtTongTienN";
			this.txtTongTienN.NumValue = 0.0;
			this.txtTongTienN.Size = new Size(303, 24);
			this.txtTongTienN.TabIndex = 35;
			this.txtTongSLN.aaForeColor = Color.Gray;
			this.txtTongSLN.AllowEdit = false;
			this.txtTongSLN.aaTextAlign = HorizontalAlignment.Right;
			this.txtTongSLN.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.txtTongSLN.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTongSLN.BackColor = Color.Transparent;
			this.txtTongSLN.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTongSLN.FormatType = AdaTxtFormat.SoLuong;
			this.txtTongSLN.Label = "Tổng SL nhập";
			this.txtTongSLN.Location = new Point(654, 5);
			this.txtTongSLN.Name = "txtTongSLN";
			this.txtTongSLN.NumValue = 0.0;
			this.txtTongSLN.Size = new Size(249, 24);
			this.txtTongSLN.TabIndex = 36;
			this.txtTongTienX.aaForeColor = Color.Gray;
			this.txtTongTienX.AllowEdit = false;
			this.txtTongTienX.aaTextAlign = HorizontalAlignment.Right;
			this.txtTongTienX.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.txtTongTienX.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTongTienX.BackColor = Color.Transparent;
			this.txtTongTienX.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTongTienX.FormatType = AdaTxtFormat.SoTien;
			this.txtTongTienX.Label = "Tổng tiền xuất";
			this.txtTongTienX.Location = new Point(331, 5);
			this.txtTongTienX.Name = "txtTongTienX";
			this.txtTongTienX.NumValue = 0.0;
			this.txtTongTienX.Size = new Size(312, 24);
			this.txtTongTienX.TabIndex = 37;
			this.txtTongSLX.aaForeColor = Color.Gray;
			this.txtTongSLX.AllowEdit = false;
			this.txtTongSLX.aaTextAlign = HorizontalAlignment.Right;
			this.txtTongSLX.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.txtTongSLX.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.txtTongSLX.BackColor = Color.Transparent;
			this.txtTongSLX.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.txtTongSLX.FormatType = AdaTxtFormat.SoLuong;
			this.txtTongSLX.Label = "Tổng SL xuất";
			this.txtTongSLX.Location = new Point(61, 5);
			this.txtTongSLX.Name = "txtTongSLX";
			this.txtTongSLX.NumValue = 0.0;
			this.txtTongSLX.Size = new Size(267, 24);
			this.txtTongSLX.TabIndex = 38;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(1240, 673);
			base.Name = "S01F_PhieuCKhoCMa";
			this.Text = "XUẤT CHUYỂN KHO/CHUYỂN MÃ";
			base.Controls.SetChildIndex(this.pnlBottom, 0);
			base.Controls.SetChildIndex(this.tabFormInfo, 0);
			this.pnlBottom.ResumeLayout(false);
			this.tabFormInfo.ResumeLayout(false);
			this.tabPageInfo.ResumeLayout(false);
			this.tabPageMore.ResumeLayout(false);
			this.tabPageMore.PerformLayout();
			((ISupportInitialize)this.g).EndInit();
			base.ResumeLayout(false);
		}

		// Token: 0x04000CFC RID: 3324
		private S01F_PhieuCKhoCMaType CKhoCMaType;

		// Token: 0x04000CFD RID: 3325
		private IContainer components;

		// Token: 0x04000CD0 RID: 3280
		private SydaraNumber txtTongTienN;

		// Token: 0x04000CD1 RID: 3281
		private SydaraNumber txtTongSLN;

		// Token: 0x04000CD2 RID: 3282
		private SydaraNumber txtTongTienX;

		// Token: 0x04000CD3 RID: 3283
		private SydaraNumber txtTongSLX;

		/// <summary>
		/// Each attribute binds a property to a header column name with a label and width. The
		/// FieldTLeft, FieldTRight, FieldBLeft and FieldBRight forms, including the read-only one,
		/// give its placement, and an optional lookup type fills the combo.
		/// </summary>
		[FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Wide)]
		public SydaraComboBox cboMaKH { get; set; }

		[FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.Wide)]
		public SydaraComboBox cboKhoXuat { get; set; }

		[FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho nhập", Width = FieldWidth.Wide)]
		public SydaraComboBox cboKhoNhap { get; set; }

		[FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Wide)]
		public SydaraComboBox cboMaDA { get; set; }

		[FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Wide)]
		public SydaraComboBox cboMaHopDong { get; set; }

		[FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Normal)]
		public TextEditor txtGhiChu { get; set; }

		/// <summary>
		/// The visible voucher code, which is separate from the internal strID1.
		/// </summary>
		[FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Normal)]
		public TextEditor txtID2 { get; set; }

		[FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Normal)]
		public DateTimeEditor dtpNgayLap { get; set; }

		[FieldTRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Normal)]
		public DateTimeEditor dtpNgayHT { get; set; }

		[FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Normal)]
		public SydaraComboBox cboMaNVLap { get; set; }

		[FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Normal)]
		public TextEditor txtField1 { get; set; }

		[FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Normal)]
		public TextEditor txtField2 { get; set; }

		[FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Normal)]
		public TextEditor txtField3 { get; set; }

		/// <summary>
		/// These two hold the codes of the linked issue and receipt that UpdatePNKPXK writes into
		/// the header row.
		/// </summary>
		[FieldBRight("ID2PX", Label = "Phiếu xuất", Width = FieldWidth.Normal)]
		public TextEditor txtID2PX { get; set; }

		[FieldBRight("ID2PN", Label = "Phiêu nhập", Width = FieldWidth.Normal)]
		public TextEditor txtID2PN { get; set; }

		[FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Normal)]
		public TextEditor txtMaCNBP { get; set; }

		[FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Normal)]
		public DropdownEditor cboTrangThaiCT { get; set; }

		/// <summary>
		/// The voucher's lock flag.
		/// </summary>
		[FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Normal)]
		public AdaCheckBox chkKhoaSo { get; set; }

		[FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Normal)]
		public TextEditor txtField4 { get; set; }

		[FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Normal)]
		public TextEditor txtField5 { get; set; }
	}
}
