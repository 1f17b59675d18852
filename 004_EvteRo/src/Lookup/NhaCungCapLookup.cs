/*
 * Builds a supplier drop-down. When sync adapters are allowed, it binds to the customer sync
 * adapter and filters it to suppliers (@IsNCC true, @IsKH and @IsNV false). In every case it also
 * registers stored procedure S00S_GetCodeNhame_NhaCungCap with the user's language. Inside a grid,
 * a picked supplier's code goes into the editor and its name into both DienGiai and TenKH.
 */
using Sydara.Lookup;
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using EvteRo.Pos_DanhMuc;
using System;
using System.Windows.Forms;

namespace EvteRo.Lookup
{
    public class NhaCungCapLookup : SydaraLookup
    {
        /// <summary>
        /// Copied onto the combo's own flag; inside a grid that flag is overridden to true.
        /// </summary>
        public bool aaInsertRowNull { get; set; } = false;
        protected override Form FormAddNew() => S00F_KhachHang.NewNhaCC();
        protected override string MenuFormList => "lblS010_2DSNhaCungCap";

        public override Action<SydaraComboBox> ConfigureCombo => delegate (SydaraComboBox cbo)
        {
            cbo.aaInsertRowNull = aaInsertRowNull;
            if (SyncManager.AllowSyncAdapter)
            {
                cbo.BindAdapter(DataSync.SyncKhachHang.Self);
                cbo.WithFetchTable(() => DataSync.SyncKhachHang.Self.LoadComboData("", new System.Collections.Generic.Dictionary<string, object>
                {
                    {"@IsKH", false },
                    {"@IsNCC", true },
                    {"@IsNV", false }
                }));
            }
            cbo.AddStore("S00S_GetCodeNhame_NhaCungCap");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, lg);

            cbo.OnAddNewField = "MaKH";

            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                cbo.OnSelectedItem = new Action<System.Data.DataRow>(delegate (System.Data.DataRow dr)
                {
                    var grid = cbo.CurrentGrid;
                    if (dr == null)
                    {

                    }
                    else
                    {
                        grid.EditorText = CoreCols.GetString("Code", dr);
                        CoreCols.SetValue("DienGiai", grid, CoreCols.GetString("Name", dr));
                        CoreCols.SetValue("TenKH", grid, CoreCols.GetString("Name", dr));
                    }
                });
            }
            else
            {
                // Outside a grid the empty-row setting falls back to this class's aaInsertRowNull
                // value, which is false unless a caller sets it.
                cbo.aaInsertRowNull = aaInsertRowNull;
            }

        };
    }
}
