/*
 * Configures the customer combo over active S00T_KhachHang rows whose LoaiKH is 4 or whose IsKH is
 * 1, showing code, name, address and phone. aaInsertRowNull ends up true on both the grid and the
 * standalone branch. Inside a grid, picking a row copies its Code into the editor and its Name
 * into DienGiai and TenKH.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using EvteRo.Pos_DanhMuc;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Lookup.Handlers
{
	public class KhachHangLookup : SydaraLookup
	{
		public override bool VisibleAddNew
		{
			get { return true; }
		}

		public bool aaInsertRowNull { get; set; }

		protected override Form FormAddNew()
		{
			return EvteRo.Pos_DanhMuc.S00F_KhachHang.NewKhachHang();
		}
		protected override string MenuFormList
		{
			get { return "lblS010_DSDoiTac"; }
		}

		public override Action<SydaraComboBox> ConfigureCombo
		{
			get
			{
				return cbo =>
				{
					cbo.WithColumns(
						colNames: "Code|Name|DiaChi|DienThoai",
						colHeaders: "Mã khách hàng|Tên khách hàng|Địa chỉ|Điện thoại",
						colWidths: "200|500|500|200"
					);
					var sql = @"SELECT Code=MaKH,Name=TenKH_V,DiaChi,DienThoai
FROM dbo.S00T_KhachHang where SuDung = 1 and (LoaiKH=4 or IsKH = 1)";

					cbo.AddSQL(sql);
					cbo.OnAddNewField = "MaKH";

					if (cbo.CurrentGrid != null)
                    {
						cbo.aaInsertRowNull = true;
						// A null row returns early, so clearing the selection changes no grid
						// cell.
						cbo.OnSelectedItem = (dr) =>
						{
							var grid = cbo.CurrentGrid;
							if (dr == null)
								return;

							grid.EditorText = CoreCols.GetString("Code", dr);
							CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", dr));

							CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", dr));
						};
					}
                    else
                    {
						cbo.aaInsertRowNull = true;
					}
					
					// This runs after the SQL is added. When sync adapters are allowed, the combo
					// also binds SyncKhachHang.Self and fetches with only @IsKH true, so just
					// customers are requested.
					if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
					{
						cbo.BindAdapter(EvteRo.DataSync.SyncKhachHang.Self);
						cbo.WithFetchTable(() =>
						{
							Dictionary<string, object> pars = new Dictionary<string, object>();
							pars["@IsKH"] = true;
							pars["@IsNCC"] = false;
							pars["@IsNV"] = false;
							return EvteRo.DataSync.SyncKhachHang.Self.LoadComboData("", pars);
						});

					}
				};
			}
		}
	}
}
