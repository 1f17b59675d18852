/*
 * Supplies a lot and expiry lookup for grid cells, registered on a column only when
 * PosThietLap.IsQLLotDate is on. The combo binds a stored procedure whose four parameters start as
 * placeholders. At each edit start, Start refills them from the current row and the form's combos,
 * then triggers the fetch. A selection copies the lot number, id, expiry and price back into the
 * row.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers;

public sealed class LotDateLookup : LookupDefinition
{
	public static void ComboGrid_LotDate(AdaGrid g, string bindCol = Cols.SoLot)
	{
		if (PosThietLap.IsQLLotDate)
			g.RegisterComboEditor(bindCol, nameof(LotDateLookup));
	}

	public LotDateLookup()
	{
		base.Label = "Số lô";
		base.ValueField = Cols.IdLot;
		base.DisplayField = Cols.SoLot;
		base.ColumnNames = $"{Cols.MaBienThe}|{Cols.SoLot}|{Cols.HanDung}|SLN|SLX|SLCLai|DonGia";
		base.ColumnHeaders = ThamSoHeThong.GridCboLotDateHeaders;
		base.ColumnWidths = ThamSoHeThong.GridCboLotDateWidths;
		base.ConfigureCombo = delegate (SydaraComboBox cbo)
		{
			cbo.AddStore("S00S_GetLot_TheoMaHang");
			cbo.AddParams("@MaKho", SqlDbType.NVarChar, "");
			cbo.AddParams("@SoLuongXuat", SqlDbType.Int, 1);
			cbo.AddParams("@DonViTinhXuat ", SqlDbType.NVarChar, "");
			cbo.AddParams("@MaHang", SqlDbType.NVarChar, "");
			cbo.aaInsertRowNull = true;

			if (cbo.CurrentGrid != null) cbo.OnSelectedItem = delegate (DataRow row)
			{
				AdaGrid g = cbo.CurrentGrid;
				// A null selection clears only the editor text and leaves the row's previous lot
				// columns in place.
				if (row == null)
				{
					g.EditorText = "";
					return;
				}

				g.EditorText = row[Cols.SoLot].GetString();
				g[Cols.SoLot] = row[Cols.SoLot];
				g[Cols.IdLot] = row[Cols.IdLot];
				g[Cols.HanDung] = row[Cols.HanDung];
				// The lot's DonGia goes to the cost column matching the column being edited:
				// GiaVonN or GiaVonX if the current column is SoLotN or SoLotX, else GiaVon.
				string priceCol = Cols.GiaVon;
				string currentCol = g.Cols[g.Col].Name;
				if (Cols.Is("SoLotN", currentCol)) priceCol = Cols.GiaVonN;
				else if (Cols.Is("SoLotX", currentCol)) priceCol = Cols.GiaVonX;

				g[priceCol] = row.GetDouble("DonGia");
			};
		};

		base.OnStartEdit = Start;
	}

	/// <summary>
	/// Resolves the warehouse in order: on a S01F_PhieuChuyenKho form, cboKhoXuat; otherwise the
	/// row's MaKho, then the form's cboMaKho, then cboKhoNhap or cboKhoXuat depending on whether
	/// the edited column is SoLotN or SoLotX. If all of these are empty, the value passed may be
	/// empty or null.
	/// </summary>
	private static void Start(SydaraComboBox cbo)
	{
		AdaGrid grid = cbo.CurrentGrid;
		cbo.UpdateParam("@MaHang", grid.GetValueString(Cols.MaBienThe));

		string warehouseCode;
		var isPC = grid.FindForm() is Pos_Kho.S01F_PhieuChuyenKho;
		if (isPC) warehouseCode = grid.FindFormCombo("cboKhoXuat")?.SelectedValue;
		else
		{
			//Mã đang sửa
			warehouseCode = grid.GetValueString(Cols.MaKho);
			if (string.IsNullOrEmpty(warehouseCode))
			{
				//Mã nằm ngoài bảng
				warehouseCode = grid.FindFormCombo("cboMaKho")?.SelectedValue;


				if (string.IsNullOrEmpty(warehouseCode))
				{
					var currentCol = grid.Cols[grid.Col].Name;
					if (Cols.Is("SoLotN", currentCol)) warehouseCode = grid.FindFormCombo("cboKhoNhap")?.SelectedValue;
					else if ((Cols.Is("SoLotX", currentCol))) warehouseCode = grid.FindFormCombo("cboKhoXuat")?.SelectedValue;
				}
			}
		}
		cbo.UpdateParam("@MaKho", warehouseCode);
		// All parameters are updated before DispatchFetching, so the fetch sees the current row's
		// item, warehouse, quantity and unit.
		cbo.UpdateParam("@SoLuongXuat", grid.GetInt(Cols.SoLuong));
		cbo.UpdateParam("@DonViTinhXuat ", grid.GetString(Cols.MaDVT));
		cbo.DispatchFetching();
    }
}
