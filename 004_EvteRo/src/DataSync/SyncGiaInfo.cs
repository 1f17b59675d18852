/*
 * Caches price lists and finds the default list for each price-list type. GetList reads the whole
 * S00T_DMGiaBan_Info table, and Sync upserts that result into the local collection. GetBgMacDinh
 * checks the cache first and falls back to the database, caching whatever row it reads there.
 */
using PrineVo;
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.DataSync
{
    public class SyncGiaInfo : SyncAllAdapter<RowGiaInfo>
    {
        public static new SyncGiaInfo Self => (SyncGiaInfo)self;

        public SyncGiaInfo() : base("S00T_DMGiaBan_Info", "MaBG") { }

        public RowGiaInfo GetBgMacDinh(LoaiBangGia loaiBg)
        {
            try
            {
                int bg = (int)loaiBg;
                // Only an active list that is flagged as default and has the requested type
                // counts.
                var r = Collection.FindOne(x => x.MaBGMacDinh == true && x.LoaiBG == bg && x.Huy == false);
                if (r == null)
                {
                    // On a cache miss the same conditions are queried in the database, and the row
                    // is upserted so the next call is answered from the cache.
                    r = Db.QueryFirst<RowGiaInfo>($"select top 1 * from {Entity.TableName} where LoaiBG={(int)loaiBg} and MaBGMacDinh=1 and Huy=0");
                    Upsert(new List<RowGiaInfo> { r });
                }
                return r;
            }
            catch (Exception ex)
            {
                // Any exception on either path is logged and turned into a null result.
                log.Error("GetBgMacDinh error: {0}", ex.Message);
                return null;
            }
        }

        public static string GetBangGiaMacDinh(LoaiBangGia loaiBangGia)
        {
            // Returns an empty string instead of null when no default list is found.
            return Self.GetBgMacDinh(loaiBangGia)?.MaBG ?? "";
        }

        public override void Sync(SyncContext ctx)
        {
            var list = GetList(ctx)?.ToList();
            // An empty or null result leaves the cache unchanged, and no code here removes cached
            // rows.
            if (list?.Count > 0)
            {
                Upsert(list);
            }
        }
        public override IEnumerable<RowGiaInfo> GetList(SyncContext ctx)
        {
            // Cancelled lists are included; GetBgMacDinh filters Huy itself on both the cache and
            // database paths.
            var sql = "SELECT MaBG,TenBG_V,LoaiBG,MoTa,SuDung,Huy,MaBGMacDinh from S00T_DMGiaBan_Info";
            return Db.Query<RowGiaInfo>(sql);
        }
    }

    [Serializable]
    public class RowGiaInfo : IRow
    {
        /// <summary>
        /// MaBG is the LiteDB document id, so an upsert replaces the row that has the same
        /// price-list code.
        /// </summary>
        [LiteDB.BsonId]
        public string MaBG { get; set; }
        public string TenBG_V { get; set; }
        public string MoTa { get; set; }
        public bool SuDung { get; set; }
        public bool MaBGMacDinh { get; set; }
        public bool Huy { get; set; }
        public int LoaiBG { get; set; }
    }
}
