/*
 * Configures the customer-group lookup combo: it binds to the SyncNhomKhachHang adapter and
 * fetches rows from it, and inside a grid it copies the chosen row's Code and Name into the MaNhom
 * and TenNhom columns.
 */
using System;
using TalriRo;
using EvteRo.DataSync;
using Sydara.Lookup;
using PrineVo;
using PrineVo.Sync;
using static TalriRo.CoreCols;
using static EvteRo.Cols;

namespace EvteRo.Lookup.Handlers;
class NhomKhachHang : SydaraLookup
{
	protected override string MenuFormList => "lblS004_NhomKH";
	public override Action<SydaraComboBox> ConfigureCombo => (cbo) =>
	{
		cbo.BindAdapter(SyncNhomKhachHang.Self);
		cbo.WithFetchTable(() => SyncNhomKhachHang.Self.LoadComboData());

		if (cbo.CurrentGrid != null)
		{
			cbo.aaInsertRowNull = true;
			cbo.OnSelectedItem = (dr) =>
			{
				var grid = cbo.CurrentGrid;
				// A null selection leaves the grid's editor text and columns unchanged.
				if (dr == null) return;

				grid.EditorText = GetString("Code", dr);
				SetValue("MaNhom", grid, GetString("Code", dr));
				SetValue("TenNhom", grid, GetString("Name", dr));
			};
		}
		else
			cbo.aaInsertRowNull = true;
	};
}
