/*
 * Copies every row of S00T_HangHoa_DVT into the local cache. Sync reads the whole table through
 * GetList and upserts the rows, keyed by ID.
 */
using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.DataSync
{
    public class SynHangHoaDVT : SyncAllAdapter<RowHangHoaDVT>
    {
        public static new SynHangHoaDVT Self => (SynHangHoaDVT)self;

        public SynHangHoaDVT():base("S00T_HangHoa_DVT", "ID")
        { }
        public override void Sync(SyncContext ctx)
        {
            var items = GetList(ctx)?.ToList();
            // A null list makes the lifted comparison false, so both a null and an empty result
            // skip Upsert.
            if (items?.Count > 0)
            {
                Upsert(items.ToList());
            }
        }
        public override IEnumerable<RowHangHoaDVT> GetList(SyncContext ctx)
        {
            return Db.Query<RowHangHoaDVT>($@"SELECT * FROM S00T_HangHoa_DVT WITH(NOLOCK)");
        }
    }
}
