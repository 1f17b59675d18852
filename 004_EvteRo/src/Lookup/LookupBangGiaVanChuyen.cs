/*
 * Price-table lookup for LoaiBangGia.BangGiaVanChuyen. It follows the same steps as the other
 * price-table lookups: an optional SyncGiaInfo delegate, then the stored procedure
 * S00S_GetCodeName_BangGia, then the default selection.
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
using PrineVo.Core.DataFuncs;
using System.Data;
using PrineVo.Controls;

namespace EvteRo.Lookup
{
    /// <summary>
    /// MenuList reuses the label lblS209_DSBangGiaSi, the same one that LookupBangGiaSi declares.
    /// </summary>
    [LookupAttribute(MenuList ="lblS209_DSBangGiaSi")]
    public class LookupBangGiaVanChuyen : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = false;
            if (SyncManager.AllowSyncAdapter)
                cbo.WithFetchTable(() => SyncGiaInfo.Self.LoadCombo(LoaiBangGia.BangGiaVanChuyen));

            cbo.AddStore("S00S_GetCodeName_BangGia");
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            // The enum value is cast to int so that the SQL parameter carries the numeric table
            // type.
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.BangGiaVanChuyen);
            cbo.SelectedValue = PosEditor.GetBangGiaMacDinh(LoaiBangGia.BangGiaVanChuyen);
            // If the default table from GetBangGiaMacDinh leaves the combo empty, the first item
            // is selected instead.
            if (cbo.IsEmpty)
                cbo.SelectFirstItem();
        }
    }
}
