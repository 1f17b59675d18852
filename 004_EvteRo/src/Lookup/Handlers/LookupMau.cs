/*
 * Defines the colour and size lookups, which share one pattern. Rows come from a SQL query that
 * aliases the key and name columns to Code and Name, and the add-new button opens the shared IV
 * catalogue form. In a grid, the picked code goes into the editor and the name into the matching
 * name column, then editing moves there. Editing is gated by the PosThietLap colour or size
 * setting, and no null row is offered.
 */
using Sydara.Lookups;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Core.DataLoaders;
using EvteRo.DanhMuc;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers;

public sealed class LookupMau : LookupDefinition
{
	public LookupMau()
	{
		base.Label = "Màu sắc";
		base.SQL = $"SELECT {Cols.MaMau} as Code, {Cols.TenMau} as [Name] FROM {Tables.S00T_MauSac}";
		base.ColumnHeaders = "Mã màu|Tên màu";
		base.ColumnWidths = "100|150";
		base.MenuFormList = nameof(MenuKey.lblS009_DMIVChung);
		base.VisibleAddNew = true;
		base.FormAddNew = () => DmChungLoader.NewForm(typeof(DmChungIVLoader));

		base.ConfigureCombo = delegate (SydaraComboBox cbo)
		{
			cbo.aaInsertRowNull = false;
			cbo.AllowEdit = PosThietLap.IsQLColorItem;
			if (cbo.CurrentGrid != null) cbo.OnSelectedItem = delegate (DataRow row)
			{
				var g = cbo.CurrentGrid;
				// The nameof keys resolve to Code and Name, matching the aliases in the SQL.
				g.Editor.Text = row[nameof(Cols.Code)].GetString();
				g[Cols.TenMau] = row[nameof(Cols.Name)].GetString();
				g.StartEditCol(Cols.TenMau);
			};
		};
	}
}

public sealed class LookupSize : LookupDefinition
{
	public LookupSize()
	{
		base.Label = "Kích thước";
		base.SQL = $"SELECT {Cols.MaSize} as Code, {Cols.TenSize} as [Name] FROM {Tables.S00T_Size}";
		base.ColumnHeaders = "Mã size|Tên size";
		base.ColumnWidths = "100|150";
		base.MenuFormList = nameof(MenuKey.lblS009_DMIVChung);
		base.VisibleAddNew = true;
		base.FormAddNew = () => DmChungLoader.NewForm(typeof(DmChungIVLoader));

		base.ConfigureCombo = delegate (SydaraComboBox cbo)
		{
			cbo.aaInsertRowNull = false;
			cbo.AllowEdit = PosThietLap.IsQLSizeItem;
			if (cbo.CurrentGrid != null) cbo.OnSelectedItem = delegate (DataRow row)
			{
				var g = cbo.CurrentGrid;
				g.EditorText = row[nameof(Cols.Code)].GetString();
				g[Cols.TenSize] = row[nameof(Cols.Name)].GetString();
				// Starting the edit on TenSize lets the user adjust the copied size name straight
				// away.
				g.StartEditCol(Cols.TenSize);
			};
		};
	}
}
