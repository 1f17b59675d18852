using System.Data;
using System.Linq;
using PrineVo;
using EvteRo.DataSync;

namespace EvteRo.Lookup
{
    /// <summary>
    /// SyncGiaInfo.LoadCombo, called by the price-list lookups when the sync cache is on: the
    /// cached price lists of one kind (LoaiBG) that are not cancelled, as a Code/Name table.
    /// </summary>
    public static class SyncGiaInfoCombo
    {
        public static DataTable LoadCombo(this SyncGiaInfo sync, LoaiBangGia loaiBg)
        {
            var items = sync.Collection.FindAll()
                .Where(x => x.LoaiBG == (int)loaiBg && !x.Huy)
                .Select(x => new CodeNameItem() { Code = x.MaBG, Name = x.TenBG_V })
                .ToList();
            return DataUtil.ToDataTable(items);
        }
    }
}
