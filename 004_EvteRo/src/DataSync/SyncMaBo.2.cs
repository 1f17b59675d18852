/*
 * Caches S00T_HangHoa_MaBo rows, each tying a MaHang to a MaHangCha with a SoLuong. FindByMa lists
 * the cached rows for one MaHangCha.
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
    [Serializable]
    public class HangHoaMaBoItem : IRow
    {
        /// <summary>
        /// MaHang alone is the document id, so if the table lists one MaHang under two MaHangCha
        /// values, the cache keeps only one row for it.
        /// </summary>
        [BsonId]
        public string MaHang { get; set; }
        public string MaHangCha { get; set; }
        public double SoLuong { get; set; }
    }

    public class SyncMaBo : SyncAllAdapter<HangHoaMaBoItem>
    {
        public static new SyncMaBo Self => (SyncMaBo)self;

        public SyncMaBo():base("S00T_HangHoa_MaBo", "MaHang")
        { }
        public override void Sync(SyncContext ctx)
        {
            var items = GetList(ctx)?.ToList();
            if (items?.Count > 0)
            {
                Upsert(items);
            }
        }
        public static List<HangHoaMaBoItem> FindByMa(string ma)
        {
            // Reads only the local cache, so results reflect the last Sync; an unknown MaHangCha
            // gives an empty list.
            return Self.Collection.Query().Where(x => x.MaHangCha == ma).ToList();
        }

        public override IEnumerable<HangHoaMaBoItem> GetList(SyncContext ctx)
        {
            var sql = $@"select MaHangCha,MaHang,SoLuong from S00T_HangHoa_MaBo";
            return Db.Query<HangHoaMaBoItem>(sql);
        }
    }
}
