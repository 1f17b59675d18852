/*
 * Mirrors S00T_DonViTinh into the local Collection, leaving out rows with a blank MaDvt. Key
 * lookups go to the cache or to the database, and the cached rows can be loaded as a grid table.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Sync;

namespace EvteRo.DataSync
{
    public class SyncDvt : SyncAllAdapter<RowDvt>
    {
        public static new SyncDvt Self => (SyncDvt)self;

        public SyncDvt() : base("S00T_DonViTinh", "MaDvt")
        { }

        protected override RowDvt FindByKeyInCache(string id)
        {
            return Collection.FindOne(q => q.MaDVT == id);
        }

        protected override RowDvt FindByKeyInDb(string id)
        {
            // The database lookup compares in upper case, so 'kg' finds 'KG'; the cache lookup
            // above matches MaDVT exactly.
            var sql = "select top 1 * from S00T_DonViTinh where upper(MaDvt) = upper(@ID)";
            return Db.QueryFirst<RowDvt>(sql, "@ID", SqlDbType.NVarChar, id);
        }
        public override void Sync(SyncContext ctx)
        {
            var items = GetList(ctx)?.ToList();
            if (items?.Count > 0)
            {
                Upsert(items);
            }
        }
        public override IEnumerable<RowDvt> GetList(SyncContext ctx)
        {
            var sql = $@"select * from S00T_DonViTinh where MaDvt <> ''";
            return Db.Query<RowDvt>(sql);
        }

        public override DataTable LoadGridDanhMuc()
        {
            var list = Collection.Query().ToList();

            // Returns null when Total is zero or below, even though the list has already been
            // read; otherwise the cached rows become a DataTable.
            if (Total <= 0)
            {
                return null;
            }

            return PrineVo.DataUtil.ToDataTable<RowDvt>(list);
        }
    }
}
