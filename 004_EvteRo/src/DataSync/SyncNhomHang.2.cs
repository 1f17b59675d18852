/*
 * Copies every row of S00T_NhomHang into the local cache, keyed by MaNhom, with TenNhom taken from
 * the TenNhom_V column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using LiteDB;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowNhomHang : IRow
    {
        [BsonId]
        public string MaNhom { get; set; }
        public string TenNhom { get; set; }
        public string MaNhomCha { get; set; }
        public bool stop { get; set; }
        public bool huy { get; set; }
    }
    public class SyncNhomHang : SyncAllAdapter<RowNhomHang>
    {
        public static new SyncNhomHang Self => (SyncNhomHang)self;

        public SyncNhomHang() : base("S00T_NhomHang", "MaNhom")
        { }
        public override void Sync(SyncContext ctx)
        {
            var lst = GetList(ctx)?.ToList();
            // Null and empty results both skip Upsert; otherwise the list is copied once more
            // before upserting.
            if (lst?.Count > 0)
            {
                Upsert(lst.ToList());
            }
        }
        public override IEnumerable<RowNhomHang> GetList(SyncContext ctx)
        {
            // stop and huy are copied as columns rather than used as filters, so the cache also
            // holds rows with either flag set.
            return Db.Query<RowNhomHang>($@"select MaNhom, TenNhom=TenNhom_V, MaNhomCha,stop,huy from S00T_NhomHang");
        }
    }
}
