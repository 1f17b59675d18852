/*
 * NhanVien lookup. OnFormAddNew opens S00F_NhanVien.NewNhanVien with an empty argument. Setup
 * registers a SyncKhachHang delegate when AllowSyncAdapter is on, configures
 * S00S_GetCodeNhame_NhanVien with the user's language, and in a grid binds the chosen Name to
 * three columns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using PrineVo;
using C1.Win.C1FlexGrid;

using TalriRo;
using EvteRo;
using EvteRo;
using EvteRo.Pos_DanhMuc;
using PrineVo.Sync;
using EvteRo.DataSync;
using PrineVo.Core.DataFuncs;
using System.Data;
using PrineVo.Controls;
namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblS010_1DSNhanVien")]
    [LookupColumn("Code", "Mã", 140)]
    [LookupColumn("Name", "Tên", 280)]
    public class LookupNhanVien : LookupEditor
    {
        protected override Form OnFormAddNew()
        {
            return S00F_NhanVien.NewNhanVien("");
        }
        public override void Setup()
        {
            if (SyncManager.AllowSyncAdapter)
                cbo.WithFetchTable(() =>
                {
                    // SyncKhachHang is shared with other lookups, so the flags narrow it: @IsNV is
                    // true, and @IsKH and @IsNCC are false.
                    var pars = new Dictionary<string, object>();
                    pars["@IsKH"] = false;
                    pars["@IsNCC"] = false;
                    pars["@IsNV"] = true;
                    return SyncKhachHang.Self.LoadComboData("", pars);
                });

            cbo.AddStore("S00S_GetCodeNhame_NhanVien");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language);
            // aaInsertRowNull is true in both branches. Only the column bindings depend on having
            // a grid.
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                // The same Name field feeds three different grid columns: DienGiai, TenNV and
                // TenNVPhuTrach.
                cbo.WithBindColToGrid("DienGiai", "Name");
                cbo.WithBindColToGrid("TenNV", "Name");
                cbo.WithBindColToGrid("TenNVPhuTrach", "Name");
            }
            else
            {
                cbo.aaInsertRowNull = true;
            }
        }
    }
}
