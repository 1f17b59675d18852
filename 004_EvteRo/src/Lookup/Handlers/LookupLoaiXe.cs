/*
 * Defines the lookups behind the vehicle, route, fuel, driver, carrier and address pickers. Each
 * constructor sets a label and a data source, either SQL text with a @strFilter search or a
 * FetchTable delegate, plus optional column headers and widths. Callbacks configure a form combo
 * box or a grid combo editor. On selection, the callbacks copy the row's Code into the editor text
 * and into named grid columns. Static helpers on LookupTinhThanh set up province, district and
 * ward combos directly with SQL, parameters and selection handlers.
 */
using System;
using System.Data;
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using EvteRo.VanChuyen;

namespace EvteRo.Lookup.Handlers
{
	/// <summary>LG5301: MaLoaiXe → Field3</summary>
	public sealed class LookupLoaiXe : LookupDefinition
	{
		public LookupLoaiXe()
		{
			Label            = "Loại xe";
			// An empty @strFilter returns every vehicle type. Otherwise a row matches on an exact
			// code with % stripped, or on a LIKE against code or name. Example: filter 'XT%'
			// matches code 'XT' exactly, plus any code or name starting with 'XT'.
			SQL              = "select Code=MaLoaiXe,[Name]=TenLoaiXe_V from dbo.S00T_LoaiXe where (@strFilter='' or MaLoaiXe=REPLACE(@strFilter,'%','') or MaLoaiXe like @strFilter or TenLoaiXe_V like @strFilter)";
			// The form combo and the grid editor below get identical settings.
			ConfigureForm    = (SydaraComboBox cbo) =>
			{
				cbo.aaInsertRowNull = false;
				cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
			};
			ConfigureFlatGridCombo = (FlatGridComboEditor cbo) =>
			{
				cbo.aaInsertRowNull = false;
				cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
			};
			OnFlatGridSelect = (FlatGridComboEditor cbo, DataRow row) =>
			{
				// A null row or a missing CurrentGridData leaves the grid untouched, so neither
				// write below runs.
				if (row == null) return;
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				// The code becomes the editor text, and the row's Name is written into Field3 of
				// the same grid data.
				gd.EditorText = CoreCols.GetString("Code", row);
				CoreCols.SetValue("Field3", gd, CoreCols.GetString("Name", row));
			};
		}
	}

	/// <summary>LG3007: Loại xe kéo (IsMooc=0)</summary>
	public sealed class LookupSoXe : LookupDefinition
	{
		/// <summary>
		/// The public constructor passes false, so this lookup lists rows whose IsMooc is 0 or
		/// NULL.
		/// </summary>
		public LookupSoXe() : this(false, "Số xe") { }

		private LookupSoXe(bool isMooc, string label)
		{
			Label = label;
			// ISNULL makes a NULL IsMooc count as 0, so such rows match when @isMooc is false and
			// never when it is true.
			SQL =
@"select Code=MaXe,[Name]=TenXe_V,IsMooc,BienSo,GhiChu from dbo.S00T_DauXe
WHERE ISNULL(IsMooc,0)=@isMooc and (@strFilter='' or MaXe=REPLACE(@strFilter,'%','') or MaXe like @strFilter or TenXe_V like @strFilter or BienSo like @strFilter)";
			ConfigureForm = (SydaraComboBox cbo) =>
			{
				cbo.aaInsertRowNull = true;
				cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
				// The captured constructor argument becomes the @isMooc bit that the WHERE clause
				// compares against.
				cbo.AddParams("@isMooc", System.Data.SqlDbType.Bit, isMooc);
			};
		}
	}

	/// <summary>LG1301: Mooc (IsMooc=1)</summary>
	public sealed class LookupMooc : LookupDefinition
	{
		public LookupMooc()
		{
			Label = "Sơ mi rơ moóc";
			SQL =
@"select Code=MaXe,[Name]=TenXe_V,IsMooc,BienSo,GhiChu from dbo.S00T_DauXe
WHERE ISNULL(IsMooc,0)=@isMooc and (@strFilter='' or MaXe=REPLACE(@strFilter,'%','') or MaXe like @strFilter or TenXe_V like @strFilter or BienSo like @strFilter)";
			ConfigureForm = (SydaraComboBox cbo) =>
			{
				cbo.aaInsertRowNull = true;
				cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
				// Binding @isMooc to true selects only rows with IsMooc = 1, from the same query
				// text LookupSoXe uses.
				cbo.AddParams("@isMooc", System.Data.SqlDbType.Bit, true);
			};
		}
	}

	/// <summary>LG3007.ValChiPhi: LoaiDVHC</summary>
	public sealed class LookupLoaiDVHC : LookupDefinition
	{
		public LookupLoaiDVHC()
		{
			Label         = "Loại đơn hàng vận chuyển";
			ColumnHeaders = "Loại DHVC|Tên DHVC";
			ColumnWidths  = "200|450";
			// The list comes from a document-type list call with the arguments "LG" and
			// "LG_DonHangVC_INFO" rather than from SQL text.
			FetchTable    = () => PrineVo.Core.DataFuncs.SysList.GetListLoaiChungTu("LG", "LG_DonHangVC_INFO");
			ConfigureForm = (SydaraComboBox cbo) => cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
			ConfigureFlatGridCombo = (FlatGridComboEditor cbo) => cbo.WithOpenDanhMuc(typeof(DmChungLGLoader));
			OnFlatGridSelect = (FlatGridComboEditor cbo, DataRow row) =>
			{
				if (row == null) return;
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", row);
				// The selected code, now in EditorText, is copied into LoaiDHVC. No name column is
				// filled by this lookup.
				CoreCols.SetValue("LoaiDHVC", gd, gd.EditorText);
			};
		}
	}

	/// <summary>LG3007, LG4001: LoaiDuongDi → Field2</summary>
	public sealed class LookupLoaiDuongDi : LookupDefinition
	{
		public LookupLoaiDuongDi()
		{
			Label = "Loại đường đi";
			ColumnHeaders = "Loại đường đi|Tên đường đi";
			ColumnWidths = "200|450";
			FetchTable = PrineVo.Core.DataFuncs.SysList.GetListLoaiDuongDi;
			// This lookup sets no ConfigureForm or ConfigureFlatGridCombo. Only the selection
			// handler customises it.
			OnFlatGridSelect = (FlatGridComboEditor cbo, DataRow row) =>
			{
				if (row == null) return;
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", row);
				CoreCols.SetValue("LoaiDuongDi", gd, gd.EditorText);
				// LoaiDuongDi is set unconditionally. Field2 gets the name only when the grid has
				// that column, so grids without Field2 can still use this lookup.
				if (gd.ContainsCol("Field2")) CoreCols.SetValue("Field2", gd, CoreCols.GetString("Name", row));
			};
		}
	}

	/// <summary>LG2001, LG3007: LoaiNhienLieu → Field1</summary>
	public sealed class LookupLoaiNhienLieu : LookupDefinition
	{
		public LookupLoaiNhienLieu()
		{
			Label = "Loại nhiên liệu";
			ColumnHeaders = "Loại nhiên liệu|Tên nhiên liệu";
			ColumnWidths = "200|450";
			FetchTable = PrineVo.Core.DataFuncs.SysList.GetListLoaiNhienLieu;
			// Only the grid editor is configured here. Form combos get no ConfigureForm from this
			// lookup.
			ConfigureFlatGridCombo = (FlatGridComboEditor cbo) => cbo.aaInsertRowNull = true;
			OnFlatGridSelect = (FlatGridComboEditor cbo, DataRow row) =>
			{
				if (row == null) return;
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", row);
				CoreCols.SetValue("LoaiNhienLieu", gd, gd.EditorText);
				// Same pattern as LookupLoaiDuongDi: the code always goes to LoaiNhienLieu, and
				// the name goes to Field1 only if that column exists.
				if (gd.ContainsCol("Field1")) CoreCols.SetValue("Field1", gd, CoreCols.GetString("Name", row));
			};
		}
	}

	/// <summary>LG3211, LG4001: MaTaiXe</summary>
	public sealed class LookupTaiXe : LookupDefinition
	{
		public LookupTaiXe()
		{
			Label = "Tài xế";
			// Rows need SuDung = 1 and isTaiXe = 1. A NULL isTaiXe fails the bare comparison, so
			// such customers are excluded.
			FetchTable = () => Db.QueryReturnTable("SELECT Code=MaKH,Name=TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0)=1 and isTaiXe=1");
			ConfigureForm = (SydaraComboBox cbo) => cbo.aaInsertRowNull = true;
		}
	}

	/// <summary>LG3007: MaNhaXe</summary>
	public sealed class LookupNhaXe : LookupDefinition
	{
		public LookupNhaXe()
		{
			Label = "Nhà xe";
			// isNhaXe is wrapped in ISNULL, so a NULL flag counts as 0 and excludes the row.
			FetchTable = () => Db.QueryReturnTable("SELECT Code=MaKH,Name=TenKH_V FROM dbo.S00T_KhachHang WHERE ISNULL(SuDung,0)=1 and isnull(isNhaXe,0)=1");
			ConfigureForm = (SydaraComboBox cbo) => cbo.aaInsertRowNull = true;
		}
	}

	// ── LG3007 Địa chỉ nhận hàng ──────────────────────────────────
	/// <summary>LG3007: Quốc gia.</summary>
	public sealed class LookupQuocGia : LookupDefinition
	{
		public LookupQuocGia()
		{
			Label          = "Quốc gia";
			ColumnHeaders  = "Mã QG|Tên QG";
			// Both the form combo and the grid editor open AllDmChungLoader and allow a null row.
			FetchTable     = LogisDanhMuc.GetDMQuocGia;
			ConfigureForm  = (SydaraComboBox cbo) =>
			{
				cbo.WithOpenDanhMuc(typeof(DanhMuc.AllDmChungLoader));
				cbo.aaInsertRowNull = true;
			};
			ConfigureFlatGridCombo = (FlatGridComboEditor cbo) =>
			{
				cbo.WithOpenDanhMuc(typeof(DanhMuc.AllDmChungLoader));
				cbo.aaInsertRowNull = true;
			};
		}
	}

	/// <summary>LG3007: Khu vực — show code + name.</summary>
	public sealed class LookupKhuVuc : LookupDefinition
	{
		public LookupKhuVuc()
		{
			Label         = "Khu vực";
			ColumnHeaders = "Mã khu vực|Tên khu vực";
			FetchTable    = LogisDanhMuc.GetDMKhuVuc;
			// Only the grid editor is configured. This lookup sets no ConfigureForm and no
			// selection handler.
			ConfigureFlatGridCombo = (FlatGridComboEditor cbo) =>
			{
				cbo.WithOpenDanhMuc(typeof(DanhMuc.AllDmChungLoader));
				cbo.aaInsertRowNull = true;
			};
		}
	}

	/// <summary>LG3007: Tỉnh thành.</summary>
	public sealed class LookupTinhThanh : LookupDefinition
	{
		public LookupTinhThanh()
		{
			Label         = "Tỉnh thành";
			// Only rows whose Huy is 0 or NULL are listed. This query has no @strFilter clause.
			SQL           = "SELECT Code=MaTinh,Name=TenTinh_V FROM dbo.S00T_TinhThanh WHERE ISNULL(Huy,0)=0";
			ColumnHeaders = "Mã Tỉnh|Tên Tỉnh";
			ColumnWidths  = "";
			ConfigureForm = (SydaraComboBox cbo) => cbo.WithOpenDanhMuc(typeof(DanhMuc.AllDmChungLoader));
			ConfigureFlatGridCombo = (FlatGridComboEditor cbo) => cbo.WithOpenDanhMuc(typeof(DanhMuc.AllDmChungLoader));
			OnFlatGridSelect = (FlatGridComboEditor cbo, DataRow row) =>
			{
				if (row == null) return;
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				// The selected code goes to both EditorText and MaTinh.
				gd.EditorText = CoreCols.GetString("Code", row);
				CoreCols.SetValue("MaTinh", gd, gd.EditorText);
			};
		}

		/// <summary>
		/// Cấu hình combo Tỉnh cho Địa chỉ nhận / Địa chỉ hàng đến.
		/// Gọi: <c>LookupTinhThanh.ComboGrid_VungMien(btnMaTinhNhan);</c>
		/// </summary>
		public static void ComboGrid_VungMien(SydaraComboBox cbo)
		{
			cbo.aaInsertRowNull = true;
			cbo.WithHeaderWidth("Mã Tỉnh|Tên Tỉnh", "");
			// This handler is assigned directly to OnSelectedItem, bypassing the instance lookup's
			// OnFlatGridSelect.
			cbo.OnSelectedItem = (System.Data.DataRow dr) =>
			{
				IGridData gd = cbo.CurrentGridData;
				if (dr == null || gd == null) return;
				gd.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
				// The selected code is written to KhuVuc, whereas the instance handler above
				// writes MaTinh.
				CoreCols.SetValue("KhuVuc", gd, CoreCols.GetString("Code", dr));
			};
		}

		/// <summary>Phiên bản FlatGridComboEditor — dùng cho ADT.</summary>
		public static void ComboGrid_VungMien(FlatGridComboEditor cbo)
		{
			cbo.aaInsertRowNull = true;
			cbo.WithHeaderWidth("Mã Tỉnh|Tên Tỉnh", "");
			// Same body as the SydaraComboBox overload. Edits to one generally need mirroring in
			// the other.
			cbo.OnSelectedItem = (System.Data.DataRow dr) =>
			{
				IGridData gd = cbo.CurrentGridData;
				if (dr == null || gd == null) return;
				gd.EditorText = Convert.ToString(CoreCols.GetString("Code", dr));
				CoreCols.SetValue("KhuVuc", gd, CoreCols.GetString("Code", dr));
			};
		}

		/// <summary>Quận/Huyện cascade theo tỉnh — dùng cho ADT.</summary>
		public static void ComboGrid_QuanHuyen(SydaraComboBox cbo)
		{
			cbo.aaInsertRowNull = true;
            // @lang = 'v' returns TenHuyen_V as Name; any other language value returns TenHuyen_E.
            string sql = @"SELECT Code = MaHuyen,Name= case when @lang = 'v' then TenHuyen_V else TenHuyen_E end
FROM dbo.S00T_QuanHuyen WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '')";
			cbo.AddSQL(sql);
			cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar,PrineVo.CurrentUser.Language);
			// With @MaTinh bound to the empty string, the clause (MaTinh = @MaTinh or @MaTinh =
			// '') returns districts of every province. A value such as '01' would restrict the
			// list to that province's districts.
			cbo.AddParams("@MaTinh", System.Data.SqlDbType.NVarChar, "");
			cbo.WithHeaderWidth("Mã Huyện|Tên Huyện", "");
			cbo.OnSelectedItem = (System.Data.DataRow dr) =>
			{
				IGridData gd = cbo.CurrentGridData;
				// Only gd is checked before writing. The code lands in EditorText and MaHuyen.
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", dr);
				CoreCols.SetValue("MaHuyen", gd, gd.EditorText);
			};
			// The catalogue opener is attached after the SQL, parameters and handler are set.
			cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
		}

		/// <summary>
		/// Same setup as the SydaraComboBox overload, for grid editors.
		/// </summary>
		public static void ComboGrid_QuanHuyen(FlatGridComboEditor cbo)
		{
			cbo.aaInsertRowNull = true;
            // Same SQL, parameters and handler as the SydaraComboBox overload, applied to a grid
            // editor.
            string sql = @"SELECT Code = MaHuyen,Name= case when @lang = 'v' then TenHuyen_V else TenHuyen_E end
FROM dbo.S00T_QuanHuyen WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '')";
            cbo.AddSQL(sql);
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            cbo.AddParams("@MaTinh", System.Data.SqlDbType.NVarChar, "");
			cbo.WithHeaderWidth("Mã Huyện|Tên Huyện", "");
			cbo.OnSelectedItem = (System.Data.DataRow dr) =>
			{
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", dr);
				CoreCols.SetValue("MaHuyen", gd, gd.EditorText);
			};
			cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
		}

		/// <summary>Xã/Phường cascade theo tỉnh+huyện — dùng cho ADT.</summary>
		public static void ComboGrid_XaPhuong(SydaraComboBox cbo)
		{
			cbo.aaInsertRowNull = true;
			cbo.AddSQL(@"SELECT Code = MaXaPhuong,Name= case when @lang = 'v' then TenXaPhuong_V else TenXaPhuong_E end
FROM dbo.S00T_XaPhuong WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '') and (MaHuyen = @MaHuyen or @MaHuyen = '')");
			cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
			cbo.AddParams("@MaTinh", System.Data.SqlDbType.NVarChar, "");
			// Both cascade parameters start empty, so the initial list holds every ward that is
			// not cancelled.
			cbo.AddParams("@MaHuyen", System.Data.SqlDbType.NVarChar, "");
			cbo.OnSelectedItem = (System.Data.DataRow dr) =>
			{
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", dr);
				// The selected ward code is copied into EditorText and MaXaPhuong.
				CoreCols.SetValue("MaXaPhuong", gd, gd.EditorText);
			};
			cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
		}

		/// <summary>
		/// Same setup as the SydaraComboBox overload, for grid editors.
		/// </summary>
		public static void ComboGrid_XaPhuong(FlatGridComboEditor cbo)
		{
			cbo.aaInsertRowNull = true;
            // Same query and parameters as the SydaraComboBox overload, registered on the grid
            // editor.
            cbo.AddSQL(@"SELECT Code = MaXaPhuong,Name= case when @lang = 'v' then TenXaPhuong_V else TenXaPhuong_E end
FROM dbo.S00T_XaPhuong WHERE ISNULL(Huy,0) = 0 and (MaTinh = @MaTinh or @MaTinh = '') and (MaHuyen = @MaHuyen or @MaHuyen = '')");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, PrineVo.CurrentUser.Language);
            cbo.AddParams("@MaTinh", System.Data.SqlDbType.NVarChar, "");
            cbo.AddParams("@MaHuyen", System.Data.SqlDbType.NVarChar, "");
			cbo.OnSelectedItem = (System.Data.DataRow dr) =>
			{
				IGridData gd = cbo.CurrentGridData;
				if (gd == null) return;
				gd.EditorText = CoreCols.GetString("Code", dr);
				// As in the form overload, only gd is checked before the code is written to
				// MaXaPhuong.
				CoreCols.SetValue("MaXaPhuong", gd, gd.EditorText);
			};
			cbo.WithOpenDanhMuc(typeof(EvteRo.VanChuyen.DmChungLGLoader));
		}
	}
}
