/*
 * Configures a price-list combo filtered by the instance's LoaiBG. When the sync adapter is
 * allowed, it fetches rows from DataSync.SyncGiaInfo. It always registers the
 * S00S_GetCodeName_BangGia store with language and type parameters, then preselects the default
 * price list for that type.
 */
using System;
using System.Linq;
using PrineVo;
using Sydara.Lookup;
using PrineVo.Controls;

namespace EvteRo.Lookup.Handlers
{
    public class BangGiaLookup : SydaraLookup

    {
        protected override string MenuFormList => "lblS005_BoPhan";
        /// <summary>
        /// Read both during setup and each time the fetch lambda runs, so it must be set before the
        /// combo is configured.
        /// </summary>
        public LoaiBangGia LoaiBG { get; set; }
        public override Action<SydaraComboBox>? ConfigureCombo => (cbo) =>
        {

            cbo.aaInsertRowNull = false;


            if (PrineVo.Sync.SyncManager.AllowSyncAdapter)
            {
                cbo.WithFetchTable(() =>
                {
                    return DataSync.SyncGiaInfo.Self.LoadCombo(this.LoaiBG);
                });
            }
            cbo.AddStore("S00S_GetCodeName_BangGia");
            cbo.AddParams("@lang", System.Data.SqlDbType.NVarChar, lg);
            cbo.AddParams("@LoaiBG", System.Data.SqlDbType.Int, (int)this.LoaiBG);
            cbo.SelectedValue = PosLookup.GetBangGiaMacDinh(this.LoaiBG);
            // If the default from PosLookup.GetBangGiaMacDinh leaves the combo empty, the first
            // row is picked so a price list is always chosen.
            if (cbo.IsEmpty)
            {
                cbo.SelectFirstItem();
            }
        };
    }
}
