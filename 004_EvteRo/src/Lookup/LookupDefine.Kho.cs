/*
 * Defines the lookup editors that fill drop-down lists for items, units, costs, departments,
 * partners, vehicles and contracts. Each class derives from LookupEditor and overrides Setup to
 * register one data source: a stored procedure name with parameters, a SQL string, or a delegate
 * that returns a DataTable. When CurrentGrid is set, most of them map result columns onto grid
 * columns with WithBindColToGrid. Some also override GridStartEdit to refresh a parameter before
 * editing, or GridSelectedRow to write the chosen row's values into the grid row. Several gate
 * themselves through AllowUse on PosThietLap settings. When SyncManager.AllowSyncAdapter is true,
 * several also register a sync fetch delegate alongside the store.
 */
using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using TalriRo;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;

using System.Windows.Forms;

using Sydara.Lookup;
using PrineVo;
using PrineVo.Sync;
using EvteRo;
using Sydara.Analytics;
using EvteRo.DataSync;
using System.Diagnostics;
using EvteRo;

namespace EvteRo.Lookup
{
	[LookupAttribute]
	public class LookupDinhMucSX : LookupEditor
	{
		public override void GridStartEdit()
		{
			// FindCombo can return null, and the null-conditional then sends null for @MaHang. The
			// parameter is refreshed on every edit start, so the list follows the current cboMaTP
			// choice rather than the value it had at Setup.
			SydaraComboBox cboMaHang = cbo.FindCombo("cboMaTP");
			cbo.UpdateParam("@MaHang", cboMaHang?.SelectedValue);
		}

		public LookupDinhMucSX()
		{
	

		}

		public override void Setup()
		{

			this.cbo.AddStore("S06S_GetCodeName_DinhMucSX");
			// Passes the combo object itself as the parameter value, not its SelectedValue.
			// LookupDVTMaHangInfo, LookupDVTMaTP, LookupHangHoaMua and LookupHopDong do the same.
			this.cbo.AddParams("@MaHang", SqlDbType.NVarChar, this.cbo.FindCombo("cboMaTP"));

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
			}
		}
	}

	[LookupAttribute]
	public class LookupCongDoanSX : LookupEditor
	{
		private DataTable GetCodeName_CongDoanSX()
		{
			// isnull maps a NULL huy to 0, so only rows with a nonzero huy are left out. The Code
			// and Name aliases are the names the grid binding below refers to.
			string sql = "SELECT Code = MaCD, Name = TenCD_V FROM S06T_CongDoanSX WHERE isnull(huy,0) = 0";

			return Db.QueryReturnTable(sql);
		}

		public override void Setup()
		{

			// A method group is registered, so the query runs each time the delegate is invoked,
			// not during Setup.
			this.cbo.WithFetchTable(GetCodeName_CongDoanSX);

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
				this.cbo.WithBindColToGrid("TenCD", "Name");
			}
			else
			{
			}


		}

	}

	[LookupAttribute(MenuList = "lblS009_DMIVChung")]
	[LookupColumnCode("Mã màu", 200)]
	[LookupColumnName("Tên màu", 450)]
	public class LookupMau : LookupEditor
	{
		public override bool AllowUse
		{
			get
			{
				return PosThietLap.IsQLColorItem;
			}
		}

		protected override Form OnFormAddNew()
		{

			// LookupSize opens the same shared catalog form through MenuProcessor with the
			// DmChungIVLoader type.
			return MenuProcessor.GetDmChung(typeof(DanhMuc.DmChungIVLoader));
		}

		public override void Setup()
		{
			this.cbo.AddSQL("S00S_GetCodeName_MauSac");

			// Set to false explicitly, whether or not a grid is attached.
			this.cbo.aaInsertRowNull = false;

			if (this.cbo.CurrentGrid == null)
			{
			}
			else
			{
				this.cbo.WithBindColToGrid("TenMau", "Name");
			}
		}

	}

	[LookupAttribute(MenuList = "lblS009_DMIVChung")]
	[LookupColumnCode("Mã size", 200)]
	[LookupColumnName("Tên size", 450)]
	class LookupSize : LookupEditor
	{

		protected override Form OnFormAddNew()
		{

			return MenuProcessor.GetDmChung(typeof(DanhMuc.DmChungIVLoader));
		}

		public override bool AllowUse
		{
			get
			{
				return PosThietLap.IsQLSizeItem;
			}
		}

		public override void Setup()
		{
			this.cbo.AddSQL("S00S_GetCodeName_Size");

			this.cbo.aaInsertRowNull = false;

			if (this.cbo.CurrentGrid == null)
			{
			}
			else
			{
				this.cbo.WithBindColToGrid("TenSize", "Name");
			}
		}
	}

	[LookupAttribute( "MaBP", "Bộ phận", MenuList = "lblS005_BoPhan")]
	[LookupColumnCode("Mã phận", 200)]
	[LookupColumnName("Tên bộ phận", 400)]
	public class LookupBoPhan : LookupEditor
	{
		public override void Setup()
		{
			// Unlike the other lookups, this one binds TenBoPhan without checking CurrentGrid.
			this.cbo.WithFetchTable(GetCodeName_BoPhan);

			this.cbo.WithBindColToGrid("TenBoPhan", "Name");
		}

		private static DataTable GetCodeName_BoPhan()
		{
			string lang = CurrentUser.Language;
			// Trailing spaces are trimmed and case is ignored, so "v" and "V " both pick
			// TenBoPhan_V. A null language becomes "" and, like any other value, falls back to
			// TenBoPhan_E.
			string nameColumn = string.Equals((lang ?? "").TrimEnd(), "v", StringComparison.OrdinalIgnoreCase)
				? "TenBoPhan_V"
				: "TenBoPhan_E";

			// nameColumn can only be one of the two literals above, so Format always inserts a
			// fixed column name. The subquery removes every department named as another row's
			// BPCha, which leaves only leaf departments. For example, if B has BPCha A, then A is
			// omitted and B is listed. Blank and NULL BPCha values are filtered out because a NULL
			// inside NOT IN would make the outer WHERE return no rows.
			string q = string.Format(
				"SELECT 'Code' = MaBoPhan ," +
				"'Name' = {0} " +
				"FROM dbo.S00T_BoPhan " +
				"WHERE MaBoPhan NOT IN  (SELECT DISTINCT BPCha  FROM dbo.S00T_BoPhan WHERE ISNULL(BPCha,'')<>'')",
				nameColumn);
			return Db.QueryReturnTable(q);
		}

	}



	[LookupAttribute(MenuList = "lblS006_DMPhi")]
	[LookupColumn("Code", "Mã phí", 150)]
	[LookupColumn("Name", "Tên phí", 350)]
	public class LookupChiPhi : LookupEditor
	{
		public LookupChiPhi()
		{
	

		}

		private DataTable GetCodeName_ChiPhi()
		{
			// Also returns LoaiPhi as a third column. There is no cancellation filter, unlike the
			// S06T and S00T_DauXe queries.
			string q = "select Code=MaPhi, [Name]= TenPhi_V  , LoaiPhi from dbo.S00T_ChiPhi";
			return Db.QueryReturnTable(q);
		}

		public override void Setup()
		{

			this.cbo.WithFetchTable(GetCodeName_ChiPhi);



			if (this.cbo.CurrentGrid != null)
			{
				// The selected Name goes to both TenPhi and Field2.
				this.cbo.WithBindColToGrid("TenPhi", "Name");
				this.cbo.WithBindColToGrid("Field2", "Name");

			}

		}

	}

	[LookupAttribute(MenuList = "lblS006_DMPhi")]
	[LookupColumn("Code", "Mã phí", 150)]
	[LookupColumn("Name", "Tên phí", 350)]
	public class LookupChiPhiVanTai : LookupEditor
	{
		/// <summary>
		/// The lambda in Setup reads LoaiCP when it runs, not when it is registered. A caller can
		/// therefore change LoaiCP after Setup and affect later fetches.
		/// </summary>
		public string LoaiCP { get; set; } = "0000000000";

		/// <summary>
		/// Both column names are read only inside Setup, so a caller must set them before Setup
		/// runs.
		/// </summary>
		public string ColBindName { get; set; } = "GhiChu";
		public string ColBindTienPhi { get; set; } = "TienPhi";

		public LookupChiPhiVanTai()
		{
	

		}

		public override void Setup()
		{

			this.cbo.WithFetchTable(() => { return DanhMucs.GetCodeName_LGChiPhi(LoaiCP); });

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.WithBindColToGrid("TenPhi", "Name");
				// If ColBindName is set to "TenPhi", Name is bound to that column twice.
				this.cbo.WithBindColToGrid(ColBindName, "Name");
				this.cbo.WithBindColToGrid(ColBindTienPhi, "TienPhi");
			}

		
		}

	}

	[LookupAttribute]
	[LookupColumnCode("Code", 500)]
	[LookupColumnName("Công thức", 300)]
	class LookupCongThuc : LookupEditor
	{
		public override bool AllowUse => PosThietLap.IsQLM2;
		public override void Setup()
		{
			this.cbo.aaInsertRowNull = true;
			// The flag is set before the fetch delegate is registered, and it is set even when no
			// grid is attached.
			this.cbo.WithFetchTable(() => PosCongThuc.GetCboCongThuc(true));
		

		}

		public override void GridSelectedRow(DataRow dr)
		{
			// Ignores dr. Calls Eval for SoLuong on the row at the grid's current Row index and
			// discards the result.
			this.g.Eval(this.g.Rows[this.g.Row], "SoLuong");

		}

	}

	[LookupAttribute]
	public class LookupMaBienThe : LookupEditor
	{
		public override void Setup()
		{
			// Expects result columns named MaHang and TenHang. LookupMaTP and MaNVLLookup map Code
			// and Name onto the same grid columns instead.
			this.cbo.AddStore("S00S_GetList_MaBienThe");
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
				this.cbo.WithBindColToGrid("MaHang", "MaHang");
				this.cbo.WithBindColToGrid("TenHang", "TenHang");
				this.cbo.WithBindColToGrid("MaDVT", "MaDVT");
				this.cbo.WithBindColToGrid("MaKho", "MaKho");


			}

		}

	}

	[LookupAttribute]
	public class LookupMaTP : LookupEditor
	{
		public override void Setup()
		{
			this.cbo.AddStore("S00S_GetCodeName_ThanhPham");
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
				this.cbo.WithBindColToGrid("MaHang", "Code");
				this.cbo.WithBindColToGrid("TenHang", "Name");
				this.cbo.WithBindColToGrid("MaDVT", "MaDVT");
				this.cbo.WithBindColToGrid("MaKho", "MaKho");
			}
		}
	}

	[LookupAttribute]
	public class MaNVLLookup : LookupEditor
	{
		public override void Setup()
		{
			this.cbo.AddStore("S00S_GetCodeName_NVL");
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
				this.cbo.WithBindColToGrid("MaHang", "Code");
				this.cbo.WithBindColToGrid("TenHang", "Name");
				this.cbo.WithBindColToGrid("MaDVT", "MaDVT");
				this.cbo.WithBindColToGrid("MaKho", "MaKho");
			}
		}
	}

	[LookupAttribute]
	public class MaHangLookup : LookupEditor
	{
		public override void Setup()
		{
			// Uses the same store as LookupMaBienThe but binds no columns. GridSelectedRow writes
			// MaBienThe into the editor text instead.
			this.cbo.AddStore("S00S_GetList_MaBienThe");
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
			}
		}

		public override void GridSelectedRow(DataRow dr)
		{
			this.g.EditorText = CoreCols.GetString("MaBienThe", dr);
		}

	}

	[LookupAttribute(MenuList = "lblLG_DMDauXe")]
	public class LookupDauXe : LookupEditor
	{
		public static DataTable GetData_DauXe()
		{
			// isnull turns a missing bindingQty into 0, and rows with a nonzero Huy are excluded.
			return Db.QueryReturnTable(
				"SELECT Code = MaXe,Name=TenXe_V,TaiTrong,isnull(bindingQty,0) as bindingQty  FROM dbo.S00T_DauXe WHERE ISNULL(Huy,0) = 0");
		}

		public override void Setup()
		{
			this.cbo.WithFetchTable(() => GetData_DauXe());
			this.cbo.aaInsertRowNull = true;
			
		}

		public override void GridSelectedRow(DataRow dr)
		{
			// Code from the chosen row goes into MaXe. SoLuong changes only when the vehicle's
			// binding flag is set.
			CoreCols.SetValue("MaXe", g, CoreCols.GetString("Code", dr));

			// Both spellings of the column name are checked, and false is the default when neither
			// holds a true value.
			bool bindingQty = CoreCols.GetBool("bindingQty", dr, false) || CoreCols.GetBool("BindingQty", dr, false);
			if (bindingQty)
			{
				// For example, TaiTrong 5 with bindingQty 1 sets SoLuong to 5. With bindingQty 0,
				// SoLuong keeps its current value.
				CoreCols.SetValue("SoLuong", g, CoreCols.GetDouble("TaiTrong", dr));
			}
		}

	}

	[LookupAttribute(MenuList = "lblS010_DVT")]
	[LookupColumnCode("Mã ĐVT", 150)]
	[LookupColumnName("Tên ĐVT", 250)]
	class LookupDVTMaHang : LookupEditor
	{
		public override bool AllowUse
		{
			get
			{
				return PosThietLap.DMQuanLyMultiDVT;
			}
		}

		public override void GridStartEdit()
		{
			// @MaHang is reloaded from the current grid row each time editing starts. This is what
			// limits the unit list to that item's units.
			this.cbo.UpdateParam("@MaHang", CoreCols.GetString("MaHang", this.g));
		}

		public override void Setup()
		{

			this.cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
			// Registered with an empty string so that the parameter exists when GridStartEdit
			// calls UpdateParam.
			this.cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
		}

		public override void GridSelectedRow(DataRow dr)
		{
			// Without a cboMaBG combo, only the unit code and HSDVTCB are written. With one, the
			// price is also looked up for the item, the chosen unit and the selected price list,
			// and the amounts are recomputed.
			var cboMaBG = cbo.FindCombo("cboMaBG");
			if (cboMaBG == null)
			{
				base.g.EditorText = CoreCols.GetString("Name", dr);

				string maDVT = CoreCols.GetString("Code", dr);
				CoreCols.SetValue("MaDVT", base.g, maDVT);
				CoreCols.SetValue("HSDVTCB", base.g, CoreCols.GetDouble("HSDVTCB", dr));
				cbo.ResetSelected();
			}
			else
			{
				base.g.EditorText = CoreCols.GetString("Name", dr);

				string maDVT = CoreCols.GetString("Code", dr);
				CoreCols.SetValue("MaDVT", base.g, maDVT);
				CoreCols.SetValue("HSDVTCB", base.g, CoreCols.GetDouble("HSDVTCB", dr));
				
				double newgiaban = Pos_BanHang.PosBanHangs.LayDonGia_TheoBG(CoreCols.GetString(Cols.MaHang, base.g), maDVT, cboMaBG.SelectedValue);
					
				Form sender = cbo.FindForm();

				// The price column depends on the hosting form type. The purchase invoice, both
				// order forms, the purchase request and the repair slip get DonGia, the stock
				// receipt gets GiaVon, and every other form gets GiaBan.
				if (sender is Pos_MuaHang.S03F_HoaDonMuaHang
					|| sender is BanHang.S04F_DonDatHangBan
					|| sender is Pos_MuaHang.S03F_DonDatHangMua
					|| sender is Pos_MuaHang.S03F_YeuCauMuaHang
					|| sender is Pos_VanChuyen.LG_PhieuSuaChua)
				{
					CoreCols.SetValue("DonGia", base.g, newgiaban);
				}
				else if (sender is Pos_Kho.S01F_PhieuNhapKho)
				{
					CoreCols.SetValue("GiaVon", base.g, newgiaban);
				}	
				else
				{
					CoreCols.SetValue("GiaBan", base.g, newgiaban);
				}
					

				double sl = CoreCols.GetDouble("SoLuong", base.g);
				double ck = CoreCols.GetDouble("CK", base.g);


				// Example: SoLuong 2, price 150000 and CK 10 give TienCK = RoundSoTien(30000),
				// ThanhTien 300000 − 30000 = 270000, and TienHang 300000. In ThanhTien only the
				// discount part is rounded, not the whole.
				CoreCols.SetValue("TienCK", base.g, NumUtils.RoundSoTien(sl * newgiaban * ck / 100));
				CoreCols.SetValue("ThanhTien", base.g, sl * newgiaban - NumUtils.RoundSoTien(sl * newgiaban * ck / 100));
				CoreCols.SetValue("TienHang", base.g, NumUtils.RoundSoTien(sl * newgiaban));

				// ResetSelected runs at the end of both branches, after all the grid writes.
				cbo.ResetSelected();
			}


			

		}

	}

	[LookupAttribute(MenuList = "lblS010_DVT")]
	[LookupColumnCode("Mã ĐVT", 150)]
	[LookupColumnName("Tên ĐVT", 250)]
	class LookupDVT : LookupEditor
	{
		public override void Setup()
		{
			this.cbo.WithFetchTable(DanhMucs.GetCodeName_DVT);
		}

	}

	[LookupAttribute(MenuList = "lblS010_DVT")]
	[LookupColumnCode("Mã ĐVT", 150)]
	[LookupColumnName("Tên ĐVT", 250)]
	class LookupDVTMaHangInfo : LookupEditor
	{
		public override void Setup()
		{
			this.cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
			// SelectFirstItem comes after the store and parameter have been registered.
			this.cbo.AddParams("@MaHang", SqlDbType.NVarChar, this.cbo.FindCombo("cboMaHang"));

			this.cbo.SelectFirstItem();

		}

	}

	[LookupAttribute(MenuList = "lblS010_DVT")]
	[LookupColumnCode("Mã ĐVT", 150)]
	[LookupColumnName("Tên ĐVT", 250)]
	class LookupDVTMaTP : LookupEditor
	{
		public override void Setup()
		{
			this.cbo.AddStore("S00S_GetCodeName_DVTTheoMaHang");
			this.cbo.AddParams("@MaHang", SqlDbType.NVarChar, this.cbo.FindCombo("cboMaTP"));

			this.cbo.SelectFirstItem();
		}

	}

	[LookupAttribute(MenuList = "lblS009_DSHangHoa")]
	[LookupColumnCode("Mã hàng", 150)]
	[LookupColumnName("Tên hàng", 400)]
	[LookupColumn("TenDVT", "ĐVT", 80)]
	[LookupColumn("GiaBanSi", "Giá", 100)]
	public class LookupHangHoaBan : LookupEditor
	{
		public static DataTable GetDataHangHoaGia(LoaiBangGia lbg, string maBG = "")
		{
			// maBG defaults to "". The enum is cast to int for @LoaiBG, and @strFilter is always
			// empty.
			DataTable tbl = Db.FetchTable(
				"S00S_GetDataHangHoaGia",
				"@MaBG", SqlDbType.NVarChar, maBG,
				"@LoaiBG", SqlDbType.Int, (int)lbg,
				"@lang", SqlDbType.NVarChar, CurrentUser.Language,
				"@strFilter", SqlDbType.NVarChar, ""
				);

			return tbl;
		}

		/// <summary>
		/// Of the lookups defined here, only LookupHangHoaBan overrides AutoStart.
		/// </summary>
		public override bool AutoStart => true;

		protected override Form OnFormAddNew()
		{

			return new Pos_DanhMuc.S00F_HangHoa();
		}

		public override void Setup()
		{

			if (SyncManager.AllowSyncAdapter)
			{
				// The delegate reads cboMaBG at fetch time. Without that combo it uses the default
				// wholesale price list, and it passes LoaiBG as the enum value rather than an int.
				this.cbo.WithFetchTable(() =>
				{
					var pars = new Dictionary<string, object>();
					pars["@LoaiBG"] = LoaiBangGia.Si;

					var cboMaBG = cbo.FindCombo("cboMaBG");
					if (cboMaBG != null)
					{
						pars["@MaBG"] = cboMaBG.SelectedValue;
					}
					else
					{
						pars["@MaBG"] = PosEditor.GetBangGiaMacDinh(LoaiBangGia.Si);
					}

					return SyncGia.Self.LoadComboData("", pars);
				});
			}
			// The store is registered whether or not sync is enabled. Its @MaBG is fixed at Setup
			// to the default wholesale list and does not follow cboMaBG.
			this.cbo.AddStore("S00S_GetDataHangHoaGia");
			this.cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosEditor.GetBangGiaMacDinh(LoaiBangGia.Si));
			this.cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.Si);
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language).AddParams("@strFilter", SqlDbType.NVarChar, "");
			this.cbo.OnAddNewField = Cols.MaHang;
			log.Debug("[cboBarcode] Done setup");

		}

	}

	[LookupAttribute(MenuList = "lblS009_DSHangHoa")]
	[LookupColumnCode("Mã hàng", 150)]
	[LookupColumnName("Tên hàng", 400)]
	[LookupColumn("TenDVT", "ĐVT", 80)]
	[LookupColumn("GiaBanSi", "Giá", 100)]
	public class LookupHangHoaBanLe : LookupEditor
	{
		public static DataTable GetDataHangHoaGia(LoaiBangGia lbg, string maBG = "")
		{
			DataTable tbl = Db.FetchTable(
				"S00S_GetDataHangHoaGia",
				"@MaBG", SqlDbType.NVarChar, maBG,
				"@LoaiBG", SqlDbType.Int, (int)lbg,
				"@lang", SqlDbType.NVarChar, CurrentUser.Language,
				"@strFilter", SqlDbType.NVarChar, ""
				);

			return tbl;
		}

		protected override Form OnFormAddNew()
		{

			return new Pos_DanhMuc.S00F_HangHoa();
		}

		public override void Setup()
		{
	

			if (SyncManager.AllowSyncAdapter)
			{
				// FetchDataLooseSaleAsync runs synchronously and returns the table directly.
				this.cbo.WithFetchTable(FetchDataLooseSaleAsync);
			}
			this.cbo.AddStore("S00S_GetDataHangHoaGia");
			this.cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosEditor.GetBangGiaMacDinh(LoaiBangGia.Le));
			this.cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.Le);
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language).AddParams("@strFilter", SqlDbType.NVarChar, "");
			this.cbo.OnAddNewField = Cols.MaHang;
		}

		DataTable FetchDataLooseSaleAsync()
		{
			var pars = new Dictionary<string, object>();
			pars["@LoaiBG"] = LoaiBangGia.Le;

			var cboMaBG = cbo.FindCombo("cboMaBG");

			// Unlike the wholesale lookup, there is no default fallback here, so @MaBG is null
			// when the form has no cboMaBG.
			pars["@MaBG"] = cboMaBG?.SelectedValue;
			return SyncGia.Self.LoadComboData("", pars);



		}

	}

	[LookupAttribute(MenuList = "lblS009_DSHangHoa")]
	[LookupColumnCode("Mã hàng", 150)]
	[LookupColumnName("Tên hàng", 400)]
	[LookupColumn("TenDVT", "ĐVT", 70)]
	[LookupColumn("GiaBanSi", "Giá", 80)]
	public class LookupHangHoaMua : LookupEditor
	{
		protected override Form OnFormAddNew()
		{
			return new Pos_DanhMuc.S00F_HangHoa();
		}

		public override void Setup()
		{
			
			this.cbo.AddStore("S00S_GetDataHangHoaGia");
			SydaraComboBox cboMaBG;
			if (this.cbo.CurrentGrid != null)
			{
				cboMaBG = cbo.FindCombo("cboMaBG");
			}
			else
			{
				cboMaBG = cbo.FindCombo("cboMaBG");
			}


			// Without a price-list combo, the default purchase (Nhap) price list is fixed at
			// Setup. Otherwise the combo object itself is passed.
			if (cboMaBG == null)
			{
				this.cbo.AddParams("@MaBG", SqlDbType.NVarChar, PosEditor.GetBangGiaMacDinh(LoaiBangGia.Nhap));
			}
			else
			{
				this.cbo.AddParams("@MaBG", SqlDbType.NVarChar, cboMaBG);
			}

			this.cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.Nhap);
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language).AddParams("@strFilter", SqlDbType.NVarChar, "");
			this.cbo.OnAddNewField = Cols.MaHang;
		}

	}

	[LookupAttribute()]
	[LookupColumnCode("Mã", 140)]
	[LookupColumnName("Tên", 280)]
	[LookupColumn("DiaChi", "Địa chỉ", 140)]
	[LookupColumn("DienThoai", "Điện thoại", 90)]
	public class LookupDoiTuong : LookupEditor
	{
		/// <summary>
		/// Setup, OnFormAddNew and MenuFormList all branch on this flag, so it must be set before
		/// Setup runs.
		/// </summary>
		public bool ShowNccOnly { get; set; }
		protected override Form OnFormAddNew()
		{
			if (ShowNccOnly)
			{
				return Pos_DanhMuc.S00F_KhachHang.NewNhaCC("");
			}
			else
				return Pos_DanhMuc.S00F_KhachHang.NewKhachHang("");
		}

		public override string MenuFormList
		{
			get
			{
				if (ShowNccOnly)
				{
					return "lblS010_2DSNhaCungCap";
				}
				else
					return "lblS010_DSDoiTac";
			}
		}

		public override void Setup()
		{
			if (ShowNccOnly)
			{
				SetupNcc();
			}
			else
			{
				if (SyncManager.AllowSyncAdapter)
				{
					// The sync fetch receives an empty parameter dictionary, so it sends no
					// partner-type flags, unlike SetupNcc.
					this.cbo.WithFetchTable(() =>
					{
						var pars = new Dictionary<string, object>();
						return SyncKhachHang.Self.LoadComboData("", pars);
					});
				}

				// Lists only rows with SuDung = 1. DiaChi and DienThoai match the extra
				// LookupColumn attributes on the class.
				string sql =
@"
	select Code=MaKH,[Name]=TenKH_V,DiaChi,DienThoai
	from S00T_KhachHang
	where SuDung=1";

				this.cbo.AddSQL(sql);

				this.cbo.OnAddNewField = "MaKH";

				if (this.cbo.CurrentGrid != null)
				{
					this.cbo.aaInsertRowNull = true;
					this.cbo.WithBindColToGrid("DienGiai", "Name");
					this.cbo.WithBindColToGrid("TenKH", "Name");

				}
				else
				{
				}
			}
		}

		/// <summary>
		/// Registers the same sync delegate, store, add-new field and bindings as
		/// LookupNhaCungCap.Setup.
		/// </summary>
		void SetupNcc()
		{
			if (SyncManager.AllowSyncAdapter)
			{
				this.cbo.WithFetchTable(() =>
				{
					var pars = new Dictionary<string, object>();
					// Restricts the sync fetch to suppliers: only @IsNCC is true.
					pars["@IsKH"] = false;
					pars["@IsNCC"] = true;
					pars["@IsNV"] = false;
					return SyncKhachHang.Self.LoadComboData("", pars);
				});
			}
			this.cbo.AddStore("S00S_GetCodeNhame_NhaCungCap");
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
			this.cbo.OnAddNewField = "MaKH";

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
				this.cbo.WithBindColToGrid("DienGiai", "Name");
				this.cbo.WithBindColToGrid("TenKH", "Name");
			}
		}
	}

	[LookupAttribute(MenuList = "lblS010_2DSNhaCungCap")]
	public class LookupNhaCungCap : LookupEditor
	{
		protected override Form OnFormAddNew()
		{
			return Pos_DanhMuc.S00F_KhachHang.NewNhaCC("");
		}

		public override void Setup()
		{
			if (SyncManager.AllowSyncAdapter)
			{
				this.cbo.WithFetchTable(() =>
				{
					var pars = new Dictionary<string, object>();
					pars["@IsKH"] = false;
					pars["@IsNCC"] = true;
					pars["@IsNV"] = false;
					return SyncKhachHang.Self.LoadComboData("", pars);
				});
			}
			this.cbo.AddStore("S00S_GetCodeNhame_NhaCungCap");
			this.cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
			this.cbo.OnAddNewField = "MaKH";

			if (this.cbo.CurrentGrid != null)
			{
				this.cbo.aaInsertRowNull = true;
				this.cbo.WithBindColToGrid("DienGiai", "Name");
				this.cbo.WithBindColToGrid("TenKH", "Name");
			}
		}

	}

	[LookupAttribute("MaHopDong", "Hợp đồng")]
	public class LookupHopDong : LookupEditor
	{
		public override bool AllowUse => PosThietLap.QLHopDong;


		public override void Setup()
		{

			this.cbo.aaInsertRowNull = true;

			this.cbo.AddStore("S00S_GetCodeName_HopDong");
			// Branches on g being non-null rather than on CurrentGrid. In that case @MaKH is empty
			// and no @LoaiCT is added. Otherwise @MaKH comes from the cboMaKH combo and @LoaiCT is
			// "PHD".
			if (this.g != null)
			{
				this.cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");

			}
			else
			{
				this.cbo.AddParams("@MaKH", SqlDbType.NVarChar, this.cbo.FindCombo("cboMaKH"));
				this.cbo.AddParams("@LoaiCT", SqlDbType.NVarChar, "PHD");
			}
		}
	}

}
