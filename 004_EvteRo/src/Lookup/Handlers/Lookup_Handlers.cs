/*
 * Defines the lookups that grid and form combo editors use for goods, variants, finished goods,
 * materials, units and pricing models. Each class sets a label and a data source (an SQL text, a
 * stored procedure or a fetch function) and installs a ConfigureCombo callback. That callback adds
 * query parameters and, when the combo edits a grid cell, an OnSelectedItem handler that copies
 * fields from the chosen row into the grid's current row. LookupMaBienThe and LookupHangHoaSetup
 * hold helpers that the other lookups reuse. The static ComboGrid_ helpers register a column's
 * combo editor by lookup name only when a PosThietLap setting is on.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Sync;
using EvteRo.Pos_DanhMuc;
using EvteRo.Pos_VanChuyen;
using EvteRo.DataSync;

namespace EvteRo.Lookup.Handlers
{
	#region Hàng hóa — Danh mục cơ bản
	// Hàng hóa không check giá + kho + tồn + tồn kho cảnh báo
	public sealed class LookupHangHoa : LookupDefinition
	{
		/// <summary>
		/// Lists only rows with SuDung=1 and aliases MaHang and TenHang_V as Code and Name, which
		/// are the names the selection handler reads.
		/// </summary>
		public LookupHangHoa()
		{
			Label = "Hàng hóa";
			SQL = "select Code=MaHang, [Name]=TenHang_V,DVT AS MaDVT,MaDVTCW,HSQDCW from dbo.S00T_HangHoa where SuDung=1";
			ConfigureCombo = (Action<SydaraComboBox>)(cbo =>
			{
				cbo.aaInsertRowNull = true;
				// The selection handler is attached only when the combo edits a grid cell, so a
				// standalone combo fills nothing on selection.
				if (cbo.CurrentGrid != null)
				{
					cbo.OnSelectedItem = (Action<DataRow>)(row =>
					{
						if (row is null) return;
						AdaGrid grid = cbo.CurrentGrid;
						grid.EditorText = CoreCols.GetString("Code", row);
						CoreCols.SetValue("MaHang", grid, CoreCols.GetString("Code", row));
						CoreCols.SetValue("TenHang", grid, CoreCols.GetString("Name", row));
						CoreCols.SetValue("MaDVT", grid, CoreCols.GetString("MaDVT", row));
						CoreCols.SetValue("MaDVTCW", grid, CoreCols.GetString("MaDVTCW", row));
						// HSDVTCB is always written as 1, whatever the chosen row holds.
						CoreCols.SetValue("HSDVTCB", grid, 1);
						CoreCols.SetValue("HSQDCW", grid, CoreCols.GetDouble("HSQDCW", row));
					});
				}
			});
		}
	}
	#endregion

	#region Hàng hóa không mã bộ
	// Hàng hóa không mã bộ (không load giá + kho)
	public sealed class LookupHangHoaKhongMaBo : LookupDefinition
	{
		public LookupHangHoaKhongMaBo()
		{
			Label = "Hàng hóa không mã bộ";
			// An empty @strFilter returns every row with no MaBo. Otherwise the filter matches an
			// exact code once its % signs are removed, or does a LIKE on code and name. For
			// example, "ab%" finds code "ab" exactly and any code or name starting with "ab".
			SQL = "SELECT Code=a.MaHang,BarCode=a.MaHang2,Name=a.TenHang_V,a.DVT From S00T_HangHoa a where isnull(a.MaBo,0)=0 " +
				  "and (@strFilter='' or a.MaHang=REPLACE(@strFilter,'%','') or a.MaHang like @strFilter or a.TenHang_V like @strFilter)";
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)(cbo =>
			{
				cbo.WithComboKey("cboGridMaBo");
				cbo.AddParams("lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
			});
		}
	}
	#endregion

	#region Mô hình giá (Bán sỉ CW)
	// Mô hình tính giá (Bán sỉ CW)
	public sealed class LookupMoHinhGia : LookupDefinition
	{
		public LookupMoHinhGia()
		{
			Label = "Mô hình giá";
			FetchTable = SysList.GetListMoHinhGia;
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)(cbo =>
			{
				if (cbo.CurrentGrid == null) return;
				cbo.OnSelectedItem = (Action<System.Data.DataRow>)(row =>
				{
					if (row is null) return;
					var g = cbo.CurrentGrid;
					if (!g.Cols.Contains("MoHinhGia")) return;
					// The target price column depends on the host form: the wholesale invoice form
					// writes GiaBan and every other form writes DonGia.
					var priceCol = g.FindForm() is EvteRo.BanHang.S04F_HoaDonBanSi ? "GiaBan" : "DonGia";
					g.EditorText = CoreCols.GetString("Code", row);
					g[g.Row, "MoHinhGia"] = CoreCols.GetString("Code", row);
					// A pricing model code below 2 (for example 0 or 1) copies the row's GiaDVTCB
					// into the price column. A code of 2 or more copies GiaDVTCW. Both values come
					// from the grid row, not from the lookup row.
					g[g.Row, priceCol] = CoreCols.GetInt("Code", row, 0) < 2 ? CoreCols.GetDouble("GiaDVTCB", g) : CoreCols.GetDouble("GiaDVTCW", g);
				});
			});
		}

		/// <summary>
		/// When IsQLCatchWeight is off, nothing is registered and the MoHinhGia column keeps its
		/// existing editor.
		/// </summary>
		public static void ComboGrid_MoHinhGia(AdaGrid g)
		{
			if (PosThietLap.IsQLCatchWeight)
				g.RegisterComboEditor("MoHinhGia", "LookupMoHinhGia");
		}
	}
	#endregion

	#region Mã biến thể
	// Mã biến thể — hàng hóa màu, size
	public sealed class LookupMaBienThe : LookupDefinition
	{
		internal const string VariantSql = @"SELECT Code=MaBienThe,Name=TenHang,MaBienThe,MaHang,TenHang,MaDVT,MaKho FROM dbo.S00F_GetList_MaBienThe(@lang) 
where (@strFilter='' or MaBienThe=REPLACE(@strFilter,'%','') or MaBienThe like @strFilter or TenHang like @strFilter)";

		public LookupMaBienThe()
		{
			Label = "Mã biến thể";
			SQL = VariantSql;
			VisibleAddNew = true;
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)(cbo => ConfigureVariant(cbo, bindFields: true));
		}

		internal static void ConfigureVariant(PrineVo.SydaraComboBox cbo, bool bindFields)
		{
			cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
			if (cbo.CurrentGrid == null) return;
			cbo.aaInsertRowNull = true;
			cbo.OnSelectedItem = (Action<DataRow>)(row =>
			{
				if (row is null) return;
				var g = cbo.CurrentGrid;
				g.EditorText = CoreCols.GetString("MaBienThe", row);
				if (bindFields)
				{
					CoreCols.SetValue("MaHang", g, CoreCols.GetString("MaHang", row));
					CoreCols.SetValue("TenHang", g, CoreCols.GetString("TenHang", row));
					CoreCols.SetValue("MaDVT", g, CoreCols.GetString("MaDVT", row));
					CoreCols.SetValue("MaKho", g, CoreCols.GetString("MaKho", row));
				}
			});
		}

		/// <summary>
		/// The rows come from the named stored procedure, and the handler expects that procedure to
		/// return Code, Name, MaDVT and MaKho columns.
		/// </summary>
		internal static void ConfigureStoredProduct(PrineVo.SydaraComboBox cbo, string store)
		{
			cbo.AddStore(store);
			cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
			if (cbo.CurrentGrid == null) return;
			cbo.aaInsertRowNull = true;
			cbo.OnSelectedItem = (Action<DataRow>)(row =>
			{
				if (row is null) return;
				var g = cbo.CurrentGrid;
				g.EditorText = CoreCols.GetString("Code", row);
				CoreCols.SetValue("MaHang", g, CoreCols.GetString("Code", row));
				CoreCols.SetValue("TenHang", g, CoreCols.GetString("Name", row));
				CoreCols.SetValue("MaDVT", g, CoreCols.GetString("MaDVT", row));
				CoreCols.SetValue("MaKho", g, CoreCols.GetString("MaKho", row));
			});
		}

		/// <summary>
		/// The language is embedded as a string literal in the procedure call. Single quotes are
		/// doubled so the value stays inside the literal, and a null language becomes an empty
		/// literal.
		/// </summary>
		public static void ConfigureCodeName_HangHoa(PrineVo.SydaraComboBox cbo) => cbo.AddStore("S00S_GetCodeNhame_HangHoa '" + (PrineVo.CurrentUser.Language ?? "").Replace("'", "''") + "'");
	}
	#endregion

	#region Thành phẩm + NVL bán thành phẩm
	// Thành phẩm
	public sealed class LookupGridMaTP : LookupDefinition
	{
		public LookupGridMaTP()
		{
			Label = "Thành phẩm";
			VisibleAddNew = true;
			// Uses the same stored-procedure setup as LookupGridMaNVL; only the procedure name
			// differs.
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)(cbo => LookupMaBienThe.ConfigureStoredProduct(cbo, "S00S_GetCodeName_ThanhPham"));
		}
	}

	// Nguyên vật liệu bán thành phẩm
	public sealed class LookupGridMaNVL : LookupDefinition
	{
		public LookupGridMaNVL()
		{
			Label = "Nguyên vật liệu";
			VisibleAddNew = true;
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)(cbo => LookupMaBienThe.ConfigureStoredProduct(cbo, "S00S_GetCodeName_NVL"));
		}
	}
	#endregion

	#region Hàng hóa chức năng
	// Hàng hóa chức năng
	public sealed class LookupGridMaHang : LookupDefinition
	{
		public LookupGridMaHang()
		{
			Label = "Hàng hóa";
			SQL = LookupMaBienThe.VariantSql;
			VisibleAddNew = true;
			// Uses the variant query but passes bindFields false, so a selection fills the editor
			// text only.
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)(cbo => LookupMaBienThe.ConfigureVariant(cbo, bindFields: false));
		}
	}
	#endregion

	#region Đơn vị tính hàng hóa
	public sealed class LookupDVTMaHang : LookupDefinition
	{
		public LookupDVTMaHang()
		{
			Label = "Đơn vị tính hàng hóa";
			MenuFormList = "lblS010_DVT";
			// @MaHang may hold a variant code. In that case the subquery maps it to its parent
			// MaHang. When no detail row matches, ISNULL falls back to @MaHang itself.
			SQL = @"SELECT h.MaDVT as Code,TenDVT as [Name] FROM S00T_HangHoa_DVT h 
LEFT OUTER join S00T_DonViTinh d ON h.MaDVT=d.MaDVT WHERE h.MaHang=ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe=@MaHang),@MaHang)";
			LocalFilterOnly = true;
			ColumnHeaders = "Mã ĐVT|Tên ĐVT";
			ColumnWidths = "150|150";
			ConfigureCombo = (Action<PrineVo.SydaraComboBox>)Configure;
			// Before each edit, @MaHang is refreshed from the current row, so the unit list always
			// belongs to that row's item.
			OnStartEdit = (Action<PrineVo.SydaraComboBox>)(cbo => cbo.UpdateParam("@MaHang", TalriRo.CoreCols.GetString("MaHang", cbo.CurrentGrid)));
		}

		public static void ComboGrid_DVT(PrineVo.AdaGrid g, string colName = "TenDVT")
		{
			if (PosThietLap.DMQuanLyMultiDVT)
			{
				g.RegisterComboEditor(colName, "LookupDVTMaHang");
			}
		}

		private static void Configure(PrineVo.SydaraComboBox cbo)
		{
			// The parameter is declared with an empty value here so that the later UpdateParam in
			// OnStartEdit has a parameter to change.
			cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
			if (cbo.CurrentGrid == null)
				return;
			cbo.OnSelectedItem = row =>
			{
				var grid = cbo.CurrentGrid;
				var form = grid.FindForm();
				var cboBangGia = cbo.FindCombo("cboMaBG");
				string value = TalriRo.CoreCols.GetString("Code", row);
				// The editor shows the unit name, while the MaDVT column stores the unit code.
				grid.EditorText = TalriRo.CoreCols.GetString("Name", row);
				TalriRo.CoreCols.SetValue("MaDVT", grid, value);
				TalriRo.CoreCols.SetValue("HSDVTCB", grid, TalriRo.CoreCols.GetDouble("HSDVTCB", row));
				// Without a cboMaBG combo on the form, only the unit and its factor change, and
				// the price and amount columns are left as they were.
				if (cboBangGia is null)
				{
					cbo.ResetSelected();
					return;
				}
				// The price is looked up by the row's item, the chosen unit code and the selected
				// price list.
				double donGia = Pos_BanHang.PosBanHangs.LayDonGia_TheoBG(TalriRo.CoreCols.GetString(TalriRo.Cols.MaHang, grid), value, cboBangGia.SelectedValue);
				// A looked-up price of 0 is written as 1.
				if (donGia == 0) donGia = 1;
				// The form type decides which column receives the price: purchase, order and
				// repair forms use DonGia, the stock-receipt form uses GiaVon, and all others use
				// GiaBan.
				if (form is EvteRo.Pos_MuaHang.S03F_HoaDonMuaHang || form is EvteRo.BanHang.S04F_DonDatHangBan || form is EvteRo.Pos_MuaHang.S03F_DonDatHangMua || form is EvteRo.Pos_MuaHang.S03F_YeuCauMuaHang || form is LG_PhieuSuaChua)
					TalriRo.CoreCols.SetValue("DonGia", grid, donGia);
				else if (form is Pos_Kho.S01F_PhieuNhapKho)
					TalriRo.CoreCols.SetValue("GiaVon", grid, donGia);
				else
					TalriRo.CoreCols.SetValue("GiaBan", grid, donGia);
				double soLuong = TalriRo.CoreCols.GetDouble("SoLuong", grid);
				double ck = TalriRo.CoreCols.GetDouble("CK", grid);
				// Worked example: SoLuong 3, donGia 10000 and CK 5 give TienCK = round(1500) =
				// 1500, ThanhTien = 30000 - 1500 = 28500 and TienHang = 30000. Only the discount
				// part and TienHang pass through RoundSoTien.
				TalriRo.CoreCols.SetValue("TienCK", grid, TalriRo.NumUtils.RoundSoTien(soLuong * donGia * ck / 100));
				TalriRo.CoreCols.SetValue("ThanhTien", grid, soLuong * donGia - TalriRo.NumUtils.RoundSoTien(soLuong * donGia * ck / 100));
				TalriRo.CoreCols.SetValue("TienHang", grid, TalriRo.NumUtils.RoundSoTien(soLuong * donGia));
				cbo.ResetSelected();
			};
		}
	}
	#endregion

	#region Hàng hóa dùng chung - bảng giá
	/// <summary>
	/// Shared query text and parameter setup for product lookups that show a price taken from a
	/// price list.
	/// </summary>
	internal class LookupHangHoaSetup
	{
		/// <summary>
		/// Returns one row per variant. Code is the variant code, or the item code when the variant
		/// code is blank or there is no variant. The price comes from the list entry for that code
		/// in the base unit, else from the primary entry for the item. GiaBanSi takes Gia2 when
		/// MoHinhGia is nonzero, otherwise Gia1, and falls back to 0.
		/// </summary>
		private const string SQL_HangHoaGiaBienThe = @"
SELECT  [Name] = h.TenHang_V,
    Code = COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang),
    h.MaHang,
    MaBarCode = h.MaHang2,
    h.DVT,
    TenMau = ISNULL(color.TenMau, ''),
    TenSize = ISNULL(size.TenSize, ''),
    h.MaDVTCW, h.HSQDCW, h.NhomHang, h.QuiCach, h.IsAutoLot,
    DoDai = ISNULL(h.ChieuDai, 0),
    DoRong = ISNULL(h.ChieuRong, 0),
    DoDay = ISNULL(h.ChieuDay, 0),
    MoHinhGia = ISNULL(h.MoHinhGia, 0),
    h.MoTa,
    MaKho = h.WarehouseID,
    CongThuc = ISNULL(NULLIF(item.CongThuc, ''), h.CongThuc),
    GiaBanSi = CASE WHEN ISNULL(h.MoHinhGia, 0) <> 0
        THEN COALESCE(g.Gia2, gp.Gia2, 0)
        ELSE COALESCE(g.Gia1, gp.Gia1, 0) END,
    GiaDVTCW = ISNULL(g.Gia2, 0),
    GiaDVTCB = ISNULL(g.Gia1, 0),
    dvt.TenDVT, h.ViTriKho, h.SoNgayBH
FROM dbo.S00T_HangHoa h WITH (NOLOCK)
    LEFT JOIN dbo.S00T_HangHoa_Detail item WITH (NOLOCK)
        ON item.MaHang = h.MaHang
    LEFT JOIN dbo.S00T_MauSac color WITH (NOLOCK)
        ON color.MaMau = item.MauSac
    LEFT JOIN dbo.S00T_Size size WITH (NOLOCK)
        ON size.MaSize = item.[Size]
    LEFT JOIN dbo.S00T_DMGiaBan_Item g WITH(NOLOCK)
        ON g.MaBG = @MaBG
       AND COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang) = g.MaHang
       AND h.DVT = g.MaDVT
    LEFT JOIN dbo.S00T_DMGiaBan_Item gp WITH(NOLOCK)
        ON gp.MaBG = @MaBG AND gp.MaHang = gp.MaHangPrimary
       AND h.MaHang = gp.MaHang
       AND h.DVT = gp.MaDVT
    LEFT JOIN dbo.S00T_DonViTinh dvt WITH(NOLOCK) ON h.DVT = dvt.MaDVT
WHERE h.SuDung = 1
  AND (@strFilter = ''
   OR COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang) = REPLACE(@strFilter, '%', '')
   OR COALESCE(NULLIF(item.MaBienThe, ''), h.MaHang) LIKE @strFilter
   OR h.TenHang_V like @strFilter
   OR h.MaHang2 LIKE @strFilter)";

		/// <summary>
		/// Returns one row per item with no color or size. IsAutoLot, MoHinhGia and CongThuc fall
		/// back to the product group's values. GiaBanSi tests h.MoHinhGia alone, not the group
		/// fallback.
		/// </summary>
		private const string SQL_HangHoaGiaCoBan = @"
SELECT  [Name] = h.TenHang_V,
    Code = h.MaHang,
    h.MaHang,
    MaBarCode = h.MaHang2,
    h.DVT,
    TenMau = '',
    TenSize = '',
    h.MaDVTCW, h.HSQDCW, h.NhomHang, h.QuiCach,
    IsAutoLot = ISNULL(h.IsAutoLot, productGroup.IsAutoLot),
    DoDai = ISNULL(h.ChieuDai, 0),
    DoRong = ISNULL(h.ChieuRong, 0),
    DoDay = ISNULL(h.ChieuDay, 0),
    MoHinhGia = COALESCE(h.MoHinhGia, productGroup.MoHinhGia, 0),
    h.MoTa,
    MaKho = h.WarehouseID,
    CongThuc = COALESCE(NULLIF(h.CongThuc, ''), productGroup.CongThuc),
    GiaBanSi = CASE WHEN ISNULL(h.MoHinhGia, 0) <> 0
        THEN COALESCE(g.Gia2, gp.Gia2, 0)
        ELSE COALESCE(g.Gia1, gp.Gia1, 0) END,
    GiaDVTCW = ISNULL(g.Gia2, 0),
    GiaDVTCB = ISNULL(g.Gia1, 0),
    dvt.TenDVT, h.ViTriKho, h.SoNgayBH
FROM dbo.S00T_HangHoa h WITH (NOLOCK)
    LEFT JOIN dbo.S00T_NhomHang productGroup WITH (NOLOCK)
        ON productGroup.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMGiaBan_Item g WITH (NOLOCK)
        ON g.MaBG = @MaBG
       AND h.MaHang = g.MaHang
       AND h.DVT = g.MaDVT
    LEFT JOIN dbo.S00T_DMGiaBan_Item gp WITH (NOLOCK)
        ON gp.MaBG = @MaBG
       AND gp.MaHang = gp.MaHangPrimary
       AND h.MaHang = gp.MaHang
       AND h.DVT = gp.MaDVT
    LEFT JOIN dbo.S00T_DonViTinh dvt WITH (NOLOCK)
        ON h.DVT = dvt.MaDVT
WHERE h.SuDung = 1
  AND (@strFilter = ''
   OR h.MaHang = REPLACE(@strFilter, '%', '')
   OR h.MaHang LIKE @strFilter
   OR h.MaHang2 LIKE @strFilter
   OR h.TenHang_V LIKE @strFilter)";

		internal static void ConfigureProduct(PrineVo.SydaraComboBox cbo, PrineVo.LoaiBangGia type, bool syncFetch)
		{
			var form = cbo.CurrentGrid != null ? cbo.CurrentGrid.FindForm().FindForm() : cbo.FindForm();
			if (SyncManager.AllowSyncAdapter) cbo.BindAdapter(SyncGia.Self);
			var priceCombo = cbo.FindCombo("cboMaBG");
			if (form is EvteRo.BanHang.S04F_HoaDonBanLe) type = PrineVo.LoaiBangGia.BanLe;
			if (priceCombo != null) cbo.AddParams("@MaBG", SqlDbType.NVarChar, priceCombo);
			else cbo.AddParams("@MaBG", SqlDbType.NVarChar, SyncGiaInfo.GetBangGiaMacDinh(type));
			cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)type);
			cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
			cbo.OnAddNewField = Cols.MaHang;
		}

		/// <summary>
		/// Same parameters as ConfigureProduct but always for the Mua price list type, with no form
		/// check and no sync adapter.
		/// </summary>
		internal static void ConfigurePurchase(PrineVo.SydaraComboBox cbo)
		{
			var priceCombo = cbo.FindCombo("cboMaBG");
			if (priceCombo != null) cbo.AddParams("@MaBG", SqlDbType.NVarChar, priceCombo);
			else cbo.AddParams("@MaBG", SqlDbType.NVarChar, SyncGiaInfo.GetBangGiaMacDinh(PrineVo.LoaiBangGia.Mua));
			cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)PrineVo.LoaiBangGia.Mua);
			cbo.AddParams("@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
			cbo.OnAddNewField = Cols.MaHang;
		}

		/// <summary>
		/// The names, headers and widths are pipe-separated lists that must keep the same count: 4
		/// columns normally, 2 when reduced drops the unit and price columns.
		/// </summary>
		internal static void ProductMetadata(Sydara.Lookups.LookupDefinition d, bool reduced = false)
		{
			// The property is read at this call, so the query chosen depends on IsQLColorItem at
			// the moment the definition is built.
			d.SQL = SQL_HangHoaGia;
			d.MenuFormList = "lblS009_DSHangHoa";
			d.VisibleAddNew = true;
			d.FormAddNew = () => new S00F_HangHoa();
			d.ColumnNames = reduced ? "Code|Name" : "Code|Name|TenDVT|GiaBanSi";
			d.ColumnHeaders = reduced ? "Mã hàng|Tên hàng" : "Mã hàng|Tên hàng|ĐVT|Giá";
			d.ColumnWidths = reduced ? "150|400" : "150|400|70|80";
		}

		internal static string SQL_HangHoaGia =>
			PosThietLap.IsQLColorItem ? SQL_HangHoaGiaBienThe : SQL_HangHoaGiaCoBan;

		internal static object[] ProductSearchParameters(Form form, PrineVo.LoaiBangGia type)
		{
			var cbo = form.Controls.Find("cboMaBG", true).FirstOrDefault() as PrineVo.SydaraComboBox;
			return new object[]
			{
				"@MaBG", SqlDbType.NVarChar, cbo == null ? "" : cbo.SelectedValue,
				"@LoaiBG", SqlDbType.Int, (int)type,
				"@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language,
				"@strFilter", SqlDbType.NVarChar, ""
			};
		}
	}
	#endregion
}
