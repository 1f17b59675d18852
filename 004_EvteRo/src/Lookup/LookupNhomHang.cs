/*
 * Lookup editor filled from SyncNhomHang.Self.LoadComboData with null arguments. In grid use it
 * binds Code to MaNhom and Name to TenNhom.
 */
using System.Linq;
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
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;

namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblS003_NhomHH")]
    
    public class LookupNhomHang : LookupEditor
    {
        public override void Setup()
        {
            // This delegate is registered without checking SyncManager.AllowSyncAdapter, and no
            // SQL or stored procedure is configured as an alternative source.
            cbo.WithFetchTable(() => SyncNhomHang.Self.LoadComboData(null, null));

            // A blank row is added whether or not a grid is present. Only the MaNhom and TenNhom
            // bindings need a grid.
            if (cbo.CurrentGrid != null)
            {
                cbo.aaInsertRowNull = true;
                cbo.WithBindColToGrid("MaNhom", "Code");
                cbo.WithBindColToGrid("TenNhom", "Name");
            }
            else
            {
                cbo.aaInsertRowNull = true;
            }
        }
    }
}
