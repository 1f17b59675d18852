/*
 * Caches S00T_LoaiGC rows as LoaiGiaCongItem, with MaGC renamed to Code. Sync runs only when
 * PosThietLap.IsQLM2 is set, and GetList leaves out rows whose Huy is set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using LiteDB;

namespace EvteRo.DataSync
{
    //lop du lieu chung 
    [Serializable]
    public class LoaiGiaCongItem : IRow
    {
        /// <summary>
        /// Receives MaGC through the Code alias in the SELECTs and serves as the LiteDB document
        /// id.
        /// </summary>
        [BsonId]
        public string Code { get; set; }
        public string CongThuc { get; set; }
        public double DonGiaGC { get; set; }

    }
    public partial class SyncLoaiGiaCong : SyncAllAdapter<LoaiGiaCongItem>
    {
        public static new SyncLoaiGiaCong Self => (SyncLoaiGiaCong)self;
        public SyncLoaiGiaCong() : base("S00T_LoaiGC", "MaGC") { }

        protected override LoaiGiaCongItem FindByKeyInCache(string id)
        {
            return Collection.FindOne(q => q.Code == id);
        }

        protected override LoaiGiaCongItem FindByKeyInDb(string id)
        {
            // Unlike GetList, this query has no Huy filter, so a cancelled code can be found in
            // the database even though Sync never puts it in the cache.
            var sql = "SELECT Code=MaGC,CongThuc,DonGiaGC FROM S00T_LoaiGC where upper(MaGC) = upper(@ID)";
            return Db.QueryFirst<LoaiGiaCongItem>(sql, "@ID", SqlDbType.NVarChar, id);
        }

        public override void Sync(SyncContext ctx)
        {
            // When IsQLM2 is off, nothing is read or upserted, and the cache keeps whatever it
            // already held.
            if (!PosThietLap.IsQLM2)
            {
                return;
            }

            var items = GetList(ctx)?.ToList();
            if (items?.Count > 0)
            {
                Upsert(items);
            }
        }

        public override IEnumerable<LoaiGiaCongItem> GetList(SyncContext ctx)
        {
            var sql = $@"SELECT Code=MaGC,CongThuc,DonGiaGC FROM S00T_LoaiGC WHERE Huy = 0";
            return Db.Query<LoaiGiaCongItem>(sql);
        }
    }
}
