/*
 * Most types here are LookupDefinition subclasses whose constructors set a label, a column layout
 * and a data source (a FetchTable delegate or a SQL string), plus an optional ConfigureCombo hook.
 * Most hooks branch on whether the combo sits in a grid. Inside a grid, the selected row's values
 * are written into the grid's editor text or cells; outside a grid, a null row is allowed instead.
 * The ComboMaster helpers set the combo's visibility from PosThietLap.YTPTBanHang and attach a
 * lookup only when it is shown. The LichSu lookups bind a stored procedure whose parameters start
 * as placeholders and are refilled from the current grid row when G is pressed.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using EvteRo.DanhMuc;
using EvteRo.Pos_KhuyenMai;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers;

internal static class BanHangLookupDefinitions
{
    /// <summary>
    /// The combo gets one of two behaviours, never both: in a grid, choosing a row puts its Code
    /// into the cell editor; outside a grid, the list gets an inserted null row instead.
    /// </summary>
    internal static void ConfigureGridOrNull(SydaraComboBox cbo)
    {
        if (cbo.CurrentGrid != null) cbo.OnSelectedItem = row => cbo.CurrentGrid.EditorText = Cols.GetString(Cols.Code, row);
        else cbo.aaInsertRowNull = true;
    }

    /// <summary>
    /// The same for the flat-grid combo editor.
    /// </summary>
    internal static void ConfigureGridOrNull(FlatGridComboEditor cbo)
    {
        // CurrentGridData plays the role that CurrentGrid has in the overload above.
        if (cbo.CurrentGridData != null) cbo.OnSelectedItem = row => cbo.CurrentGridData.EditorText = Cols.GetString(Cols.Code, row);
        else cbo.aaInsertRowNull = true;
    }
}

public sealed class LookupColApDungGiaTri : LookupDefinition
{
    public LookupColApDungGiaTri()
    {
        base.Label = "Loại giá trị";
        base.ColumnHeaders = $"{Cols.Code}|Loại giá trị";
        base.ColumnWidths = "200|400";
        base.FetchTable = PosKhuyenMais.GetColApDungGT;
        // Only a combo hosted in a grid reacts here; a standalone combo's selection writes
        // nothing.
        base.OnSelect = delegate (SydaraComboBox cbo, DataRow row)
        {
            if (cbo.CurrentGrid != null) cbo.CurrentGrid.EditorText = Cols.GetString(Cols.Code, row);
        };
    }
}

public sealed class LookupCaLamViec : LookupDefinition
{
	public LookupCaLamViec()
	{
		base.Label = "Ca làm việc";
		base.FetchTable = () => SysList.GetValueList("CboCaLV");
	}
}
public sealed class LookupLoaiCongViec : LookupDefinition
{
	public LookupLoaiCongViec()
	{
		base.Label = "Loại công việc";
		base.FetchTable = () => SysList.GetValueList("cboLoaiCV");
	}
}
public sealed class LookupTrangThaiPhanBoCongViec : LookupDefinition
{
	public LookupTrangThaiPhanBoCongViec()
	{
		base.Label = "Trạng thái";
		base.FetchTable = () => SysList.GetValueList("cboTrangThaiPBCV");
	}
}
public sealed class LookupHeSoVatVa : LookupDefinition
{
	public LookupHeSoVatVa()
	{
		base.Label = "Hệ số vất vả";
		base.FetchTable = delegate
		{
			// Builds 20 strings: an empty pair first, then each multiple of 5 from 5 to 45 twice.
			// For example, i=1 adds 5 and 5, and i=9 adds 45 and 45, so read as code/name pairs
			// each value names itself.
			List<string> list = new List<string>(new string[2] { "", "" });
			for (int i = 1; i <= 9; i++)
			{
				list.Add((i * 5).ToString());
				list.Add((i * 5).ToString());
			}
			return DbFuncs.DtCodeName(list.ToArray());
		};
	}
}
public sealed class LookupSalesChannel : LookupDefinition
{
	public LookupSalesChannel()
	{
		base.Label = "Kênh bán hàng";
		base.SQL = "select Code=Ma,[Name]=Ten_V from dbo.S00T_SalesChannels";
		base.ConfigureCombo = (SydaraComboBox cbo) => cbo.aaInsertRowNull = true;
	}

	/// <summary>
	/// A hidden combo returns before any lookup is attached. The object initializer runs after the
	/// constructor and replaces its ConfigureCombo, which always inserted a null row. With the
	/// default allowInsertNull of false, the master combo therefore gets no null row.
	/// </summary>
	public static void ComboMaster(SydaraComboBox cbo, bool allowInsertNull = false)
	{
		cbo.Visible = PosThietLap.YTPTBanHang;
		if (!cbo.Visible) return;
		var def = new LookupSalesChannel()
		{
			ConfigureCombo = combo => combo.aaInsertRowNull = allowInsertNull,
		};
		cbo.Lookup = new SydaraLookup(def);
	}
}
public sealed class LookupSalesSegment : LookupDefinition
{
	public LookupSalesSegment()
	{
		base.Label = "Phân khúc bán hàng";
		base.SQL = "select Code=Ma,[Name]=Ten_V,Nhom from dbo.S00T_SalesSegments";
		base.ConfigureCombo = (SydaraComboBox cbo) => cbo.aaInsertRowNull = true;
	}

	/// <summary>
	/// Uses the same visibility gate as LookupSalesChannel.ComboMaster but registers the lookup by
	/// type through LookupKey instead of by an instance.
	/// </summary>
	public static void ComboMaster(SydaraComboBox cbo)
	{
		cbo.Visible = PosThietLap.YTPTBanHang;
		if (cbo.Visible) cbo.LookupKey = typeof(LookupSalesSegment);
	}


	/// <summary>
	/// Has no visibility gate; the selection handler writes the chosen Code into the grid editor.
	/// </summary>
	public static void ComboGrid(SydaraComboBox cbo)
	{
		cbo.LookupKey = typeof(LookupSalesSegment);
		cbo.OnSelectedItem = row => cbo.CurrentGrid.EditorText = Cols.GetString(Cols.Code, row);
	}
}
public sealed class LookupSalesOrigin : LookupDefinition
{
	public LookupSalesOrigin()
	{
		base.Label = "Nguồn bán hàng";
		base.SQL = "select Code=Ma,[Name]=Ten_V,Nhom from dbo.S00T_SalesOrigins";
		base.ConfigureCombo = (SydaraComboBox cbo) => cbo.aaInsertRowNull = true;
	}

	public static void ComboMaster(SydaraComboBox cbo)
	{
		cbo.Visible = PosThietLap.YTPTBanHang;
		if (cbo.Visible) cbo.LookupKey = typeof(LookupSalesOrigin);
	}
}

public sealed class LookupSalesPerson : LookupDefinition
{
	public LookupSalesPerson()
	{
		base.Label = "Nhân viên bán hàng";
		base.SQL = """
                select Code=MaKH, [Name]=TenKH_V,SalespersonID as SalesSupervisorID
                from dbo.S00T_KhachHang where dbo.f_ktThuocTinh(LoaiKH,1)=1 and SuDung=1
                """;
		base.ConfigureCombo = (SydaraComboBox cbo) => cbo.aaInsertRowNull = true;
	}
}
public sealed partial class LookupLichSuCk : LookupDefinition
{
	private static void Configure(SydaraComboBox cbo)
	{
		cbo.AddStore("S10S_GetHistoryValField");
		cbo.AddParams("@MaKH", SqlDbType.NVarChar, "")
		   .AddParams("@MaHang", SqlDbType.NVarChar, "")
		   .AddParams("@Table", SqlDbType.NVarChar, Tables.S10T_SoHangHoa)
		   .AddParams("@Field", SqlDbType.NVarChar, "a.MaHang,TenHang_V AS TenHang,CK,ID2,ID1, ID")
		   .AddParams("@LoaiCT", SqlDbType.NVarChar, "HDBH;HDBLe")
		   .AddParams("@FieldGet", SqlDbType.NVarChar, "CK")
		   .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);

		if (cbo.CurrentGrid != null) cbo.AddParams("@MaKH", SqlDbType.NVarChar, cbo.FindCombo("cboMaKH"));
	}

	/// <summary>
	/// Writes the chosen row's CK column, not its Code, into the grid editor, then clears the
	/// combo's selection.
	/// </summary>
	private static void Select(SydaraComboBox cbo, DataRow row)
	{
		cbo.CurrentGrid.EditorText = Cols.GetString("CK", row);
		cbo.ResetSelected();
	}

	private static bool HandleKeyDown(SydaraComboBox cbo, KeyEventArgs e)
	{
		if (e.KeyCode != Keys.G || cbo?.CurrentGrid == null) return false;
		var row = cbo.CurrentGrid;
		string mahang = row.GetString(Cols.MaBienThe);
		if (string.IsNullOrEmpty(mahang))
		{
			mahang = row.GetString(Cols.MaHang);
		}
		cbo.UpdateParam("@MaHang", mahang);
		cbo.UpdateParam("@MaKH", cbo.FindCombo("cboMaKH")?.SelectedValue ?? "");
		return true;
	}
}
public sealed partial class LookupLichSuGiaBan : LookupDefinition
{
	private static void Configure(SydaraComboBox cbo)
	{
		cbo.AddStore("S04S_GetDonGiaBanFormHDBan");
		cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
		cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
		cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
		cbo.WithComboKey("cboLichSuGiaBan");
	}

	/// <summary>
	/// Puts the chosen row's GiaBan value in the editor; nameof yields the literal column name
	/// GiaBan.
	/// </summary>
	private static void Select(SydaraComboBox cbo, DataRow row)
	{
		cbo.CurrentGrid.EditorText = Cols.GetString(nameof(Cols.GiaBan), row);
		cbo.ResetSelected();
	}

	private static bool HandleKeyDown(SydaraComboBox cbo, KeyEventArgs e)
	{
		if (e.KeyCode != Keys.G || cbo?.CurrentGrid == null) return false;

		var row = cbo.CurrentGrid;
		string mahang = Cols.GetString(Cols.MaBienThe, row);
		if (string.IsNullOrEmpty(mahang))
		{
			mahang = Cols.GetString(Cols.MaHang, row);
		}
		cbo.UpdateParam("@MaHang", mahang);
		return true;
	}
}

public sealed class LookupThueSuat : LookupDefinition
{
	public LookupThueSuat()
	{
		base.Label = "Thuế suất";
		base.ValueField = "Code";
		base.DisplayField = "Name";
		base.ColumnNames = $"{Cols.Code}|{Cols.Name}";
		base.ColumnHeaders = $"Mã thuế|Tỷ lệ";
		base.ColumnWidths = $"200|450";
		base.MenuFormList = nameof(MenuKey.lblS008_DMThueSuat);
		base.FetchTable = delegate { return Db.FetchTable("S00S_GetCodeNhame_ThueSuat '" + (CurrentUser.Language ?? "").Replace("'", "''") + " '"); };

		base.ConfigureCombo = Configure;
	}

	private static void Configure(SydaraComboBox cbo)
	{
		// Standalone combos get no selection handler.
		if (cbo.CurrentGrid == null) return;
		cbo.OnSelectedItem = delegate (DataRow row)
		{
			if (row == null) return;
			var g = cbo.CurrentGrid;
			// Code goes into the editor and ThueSuat; Name goes into both TyleThue and TyLeVAT.
			g.EditorText = row.GetString(Cols.Code);
			g[Cols.ThueSuat] = row.GetString(Cols.Code);
			g[Cols.TyleThue] = row.GetString(Cols.Name);
			g[Cols.TyLeVAT] = row.GetString(Cols.Name);

			// Tax is ThanhTienVC times Code read as a number, and the result is copied into both
			// TienThue and TienVAT. For example, ThanhTienVC 200 with a Code reading 0.1 gives 20.
			double tien = g[Cols.ThanhTienVC].ToDouble() * row.GetDouble(Cols.Code);
			g[Cols.TienThue] = tien;
			g[Cols.TienVAT] = tien;
		};
	}
}
