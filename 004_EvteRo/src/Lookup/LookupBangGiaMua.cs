/*
 * Price-table lookup for LoaiBangGia.BangGiaMua. When SyncManager.AllowSyncAdapter is set, it also
 * registers a SyncGiaInfo fetch delegate. It always configures the stored procedure
 * S00S_GetCodeName_BangGia and then preselects a default table.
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
    [LookupAttribute("MaBG","Bảng giá",MenuList = "lblS305_DSBangGiaMua")]
    public class LookupBangGiaMua : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = false;
            if (SyncManager.AllowSyncAdapter)
                cbo.WithFetchTable(() => SyncGiaInfo.Self.LoadCombo(LoaiBangGia.BangGiaMua));

            // These stored-procedure settings are added whether or not the sync delegate was
            // registered above.
            cbo.AddStore("S00S_GetCodeName_BangGia");
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            // The enum is cast to int to match the SqlDbType.Int parameter declared for @LoaiBG.
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.BangGiaMua);
            cbo.SelectedValue = PosEditor.GetBangGiaMacDinh(LoaiBangGia.BangGiaMua);
            // This is the fallback for when assigning the value from PosEditor.GetBangGiaMacDinh
            // leaves the combo empty, for example when no default is configured. The editor then
            // opens on its first item.
            if (cbo.IsEmpty)
                cbo.SelectFirstItem();
        }
    }
}
