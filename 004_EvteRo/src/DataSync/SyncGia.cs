/*
 * Syncs price list items from S00T_DMGiaBan_Item into the local LiteDB store and serves price
 * lookups keyed by product and unit. GetSyncSql joins the items to the sync table on RowID and
 * adds the version column. GetGiaItems returns a dictionary for one price list and caches it for
 * three minutes; FetchGiaItems fills it with a direct database query that keeps the newest row for
 * each key. Each Upsert clears that static cache. LoadCombo merges active products with those
 * prices and with the unit catalog into a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrineVo;
using PrineVo.Sync;
using LiteDB;

namespace EvteRo.DataSync
{
    public class SyncGia : SyncAdapter<RowGiaItem>
    {
        public static new SyncGia Self => (SyncGia)self;

        public SyncGia() : base("S00T_DMGiaBan_Item", "RowID")
        {
            // Sync for this entity is turned off when the adapter is built. GetGiaItems still
            // reads prices from the database through FetchGiaItems.
            Entity.EnableSync = false;
        }

        public override string GetSyncSql(SyncContext ctx)
        {
            // RowID is returned as ID and a null Huy becomes 0. The clause that GetSqlOffset
            // builds from ctx is appended after the join.
            string sql = $@"select ID=m.RowID,m.MaBG,m.MaHang,m.MaDvt,m.Gia1,m.MaHangPrimary,Huy=isnull(m.Huy,0),s.Version
            from S00T_DMGiaBan_Item m WITH (NOLOCK)
            inner join {SyncTableName} s WITH (NOLOCK) on m.RowID = s.PID 
            {GetSqlOffset(ctx)}";
            return sql;

        }

        protected override ILiteQueryable<RowGiaItem> ApplyCustomGridFilters(ILiteQueryable<RowGiaItem> query, LoadGridContext ctx)
        {
            // An empty or missing @MaBG leaves the query unfiltered, so items from every price
            // list are returned.
            string maBG = ctx.Param("@MaBG");
            return string.IsNullOrEmpty(maBG) ? query : query.Where(x => x.MaBG == maBG);
        }

        public override void Upsert(System.Collections.Generic.IEnumerable<RowGiaItem> items)
        {
            base.Upsert(items);
            // The cache is cleared after the store is written, so the next GetGiaItems call
            // fetches fresh rows instead of a dictionary that could be up to three minutes old.
            ClearGiaItemsCache();
        }
        static readonly object cacheLock = new object();

        /// <summary>
        /// Keys are price list codes compared without case, so "bg01" and "BG01" share one entry.
        /// The dictionary is shared by all instances, and every access takes cacheLock.
        /// </summary>
        static readonly Dictionary<string, CacheGiaItems> giaItemsCache
            = new Dictionary<string, CacheGiaItems>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// An entry loaded at minute 0 is reused until the age check fails after minute 3; the
        /// comparison uses &lt;=, so exactly three minutes still counts as fresh.
        /// </summary>
        static readonly TimeSpan giaItemsCacheTtl = TimeSpan.FromMinutes(3);



        private DataTable LoadCombo(int loaiBg, string maBg, string filter = null, int topLimit = 0)
        {
            RowGiaInfo row;
            // When maBg is empty, the default price list for the given loaiBg type supplies the
            // code. If no default exists, maBg stays null.
            if (string.IsNullOrEmpty(maBg))
            {
                var rowGia = SyncGiaInfo.Self.GetBgMacDinh((LoaiBangGia)loaiBg);
                maBg = rowGia?.MaBG;
                row = rowGia;
            }
            else
            {
                row = SyncGiaInfo.Self.FindById(maBg);
            }
            var dicGiaItems = FetchGiaItems(maBg);
            // Units are grouped by their upper-cased code and the first of each group is kept, so
            // codes that differ only in case collapse into one entry.
            var dicDvt = SyncDvt.Self.Collection
                .Query().ToList()
                .GroupBy(d => d.MaDVT.ToUpper(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(k => k.Key, d => d.First(), StringComparer.OrdinalIgnoreCase);

            var query = SyncHangHoa.Self.Collection
                           .Query()
                           .Where(x => x.SuDung == 1);

            if (!string.IsNullOrEmpty(filter))
            {
                query = query.Where(x => x.MaHang.Contains(filter) || (x.TenHang_V != null && x.TenHang_V.Contains(filter)));
            }

            List<RowHangHoa> items;

            // A topLimit of 0 or less loads every matching active product.
            if (topLimit > 0)
            {
                items = query.Limit(topLimit).ToList();
            }
            else
            {
                items = query.ToList();
            }

            var giads = items.Select(x =>
            {
                // The key is the lower-cased "MaHang_DVT" string, the same form FetchGiaItems
                // builds; for example, MaHang "A1" with DVT "Cai" gives "a1_cai". When no price
                // matches, gia1 stays null.
                dicGiaItems.TryGetValue((x.MaHang + "_" + x.DVT).ToLower(), out var gia1);
                dicDvt.TryGetValue(gia1?.MaDvt ?? x.DVT?.ToUpper() ?? string.Empty, out var dvt);

                // The unit falls back from the price row's unit to the catalog unit and then to
                // the product's own DVT. The price falls back to the product's GiaSi.
                string dvtCode = gia1?.MaDvt ?? dvt?.MaDVT ?? x.DVT;

                return new RowGiaItem
                {
                    RefMaHang = x,
                    RefDvt = dvt,
                    MaHang = x.MaHang,
                    MaDvt = (dvt?.MaDVT ?? dvtCode),
                    Gia1 = gia1?.Gia1 ?? x.GiaSi,
                    Huy = false,
                    MaHangPrimary = x.MaHang
                };
            }).ToList();

            // The method returns null when the price list has no items or when no products match,
            // not an empty table.
            if (dicGiaItems != null && dicGiaItems.Count>0 && giads != null && giads.Count > 0)
            {
                var dt = DataUtil.ToDataTable(giads, "RowID", "MaBG");//field ko append vô tt
                return dt;
            }

            return null;
        }



        /// <summary>
        /// Queries the database directly for one price list. When several rows share a lower-cased
        /// product and unit key, the row with the larger numeric ID wins; for example, IDs 15 and
        /// 42 under "a1_cai" keep 42. ID is parsed as a long, so a non-numeric ID throws.
        /// </summary>
        private Dictionary<string, RowGiaItem> FetchGiaItems(string maBg)
        {
            var lst = Db.Query<RowGiaItem>("select ID=m.RowID,m.MaHang,m.MaDvt,m.Gia1,m.MaHangPrimary\r\n" +
               "from S00T_DMGiaBan_Item m WITH (NOLOCK) where  m.MaBG=@MaBG",
                  "@MaBG", SqlDbType.NVarChar, maBg
               );

            var dicGiaItems = new Dictionary<string, RowGiaItem>();
            foreach (var item in lst)
            {
                string key = (item.MaHang + "_" + item.MaDvt).ToLower();

                dicGiaItems.TryGetValue(key, out var existed);

                if (existed != null)
                {
                    // so sánh bằng thời gian 
                    if (long.Parse(item.ID) > long.Parse(existed.ID))
                    {
                        dicGiaItems[key] = item; // ghi đè bản mới hơn
                    }
                }
                else
                {
                    dicGiaItems[key] = item; // chưa có -> thêm
                }
            }
            return dicGiaItems;
        }
        
        /// <summary>
        /// An empty code returns a new empty dictionary that is not cached. The lock is held only
        /// for the lookup and the store, not for the database fetch, so two callers that miss at
        /// the same time may both fetch, and the later store wins. Callers on a hit receive the
        /// same cached dictionary object.
        /// </summary>
        public Dictionary<string , RowGiaItem> GetGiaItems(string mabg)
        {
            if (string.IsNullOrEmpty(mabg))
                return new Dictionary<string, RowGiaItem>();

            // The time is captured before the fetch, so LoadedAt records when loading started.
            var now = DateTime.UtcNow;
            lock (cacheLock)
            {
                if (giaItemsCache.TryGetValue(mabg, out var cached) && now - cached.LoadedAt <= giaItemsCacheTtl)
                {
                    return cached.Items;
                }
            }

            var items = FetchGiaItems(mabg);
            lock (cacheLock)
            {
                giaItemsCache[mabg] = new CacheGiaItems { LoadedAt = now, Items = items };
            }
            return items;
        }

        
        private static void ClearGiaItemsCache()
        {
            lock (cacheLock)
            {
                giaItemsCache.Clear();
            }
        }

    }
    /// <summary>
    /// Pairs a fetched dictionary with its UTC load time so that GetGiaItems can check its age.
    /// </summary>
    class CacheGiaItems
    {
        public DateTime LoadedAt { get; set; }

        public Dictionary<string, RowGiaItem> Items { get; set; }
    }
}
