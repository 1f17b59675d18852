/*
 * Price-table lookup for LoaiBangGia.BangGiaChuanSi. The optional sync delegate depends on
 * SyncManager.AllowSyncAdapter. The stored procedure S00S_GetCodeName_BangGia is always set up,
 * with the user's language and the table type as parameters.
 */
using System.Linq;
using System.Windows.Forms;

using TalriRo;
using PrineVo;
using EvteRo;
using EvteRo;
using EvteRo;

using Sydara.Lookup;
using LookupAttribute = Sydara.Lookup.LookupAttribute;
using LookupColumnAttribute = Sydara.Lookup.LookupColumnAttribute;
using C1.Win.C1FlexGrid;
using EvteRo.Pos_DanhMuc;
using PrineVo.Sync;
using EvteRo.DataSync;
using PrineVo.Core.DataFuncs;
using System.Data;
using PrineVo.Controls;

namespace EvteRo.Lookup
{
    [LookupAttribute(MenuList = "lblS209_DSBangGiaSi")]
    public class LookupBangGiaSi : LookupEditor
    {
        public override void Setup()
        {
            cbo.aaInsertRowNull = false;
            if (SyncManager.AllowSyncAdapter)
                cbo.WithFetchTable(() => SyncGiaInfo.Self.LoadCombo(LoaiBangGia.BangGiaChuanSi));

            // These settings are added regardless of the AllowSyncAdapter branch above.
            cbo.AddStore("S00S_GetCodeName_BangGia");
            cbo.AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language);
            cbo.AddParams("@LoaiBG", SqlDbType.Int, (int)LoaiBangGia.BangGiaChuanSi);

            // This preselects the configured default table for BangGiaChuanSi. If the combo stays
            // empty afterward, the first item is chosen instead.
            cbo.SelectedValue = PosEditor.GetBangGiaMacDinh(LoaiBangGia.BangGiaChuanSi);
            if (cbo.IsEmpty)
                cbo.SelectFirstItem();
        }
    }
}
