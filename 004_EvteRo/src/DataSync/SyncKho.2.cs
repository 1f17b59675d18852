/*
 * Defines the warehouse row type for S00T_DMKho, keyed by MaKho, and its full-table sync into the
 * local store. Sync reads the whole table and upserts only when rows came back. The default
 * warehouse is the first local row with KhoMacDinh set, or, from the database, the top row with
 * KhoMacDinh=1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using PrineVo.Sync;
using LiteDB;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowKho : IRow
    {
        /// <summary>
        /// MaKho is the LiteDB document id, so an upsert replaces the stored row with the same
        /// code.
        /// </summary>
        [BsonId]
        public string MaKho { get; set; }

        public string TenKho_V { get; set; }

        public bool KhoMacDinh { get; set; }

        public bool Stop { get; set; }

        public bool Huy { get; set; }
    }

    public class SyncKho : SyncAllAdapter<RowKho>
    {
        public static new SyncKho Self => (SyncKho)self;

        public SyncKho() : base("S00T_DMKho", "MaKho")
        {
        }

        protected override RowKho FindDefaultValueInCache()
        {
            return Collection.Query().Where(x => x.KhoMacDinh).FirstOrDefault();
        }

        protected override RowKho FindDefaultValueInDb()
        {
            // FindByKeyInDb does not use its id and always queries for KhoMacDinh=1, so passing ""
            // still returns the default warehouse.
            return FindByKeyInDb("");
        }

        protected override RowKho FindByKeyInDb(string id)
        {
            return Db.Query<RowKho>("SELECT top 1 * FROM S00T_DMKho WITH(NOLOCK) where KhoMacDinh=1").FirstOrDefault();
        }



        public override void Sync(SyncContext ctx)
        {
            // A null or empty result skips Upsert, so an empty read leaves the stored rows
            // unchanged.
            var lst = GetList(ctx)?.ToList();
            if (lst?.Count > 0)
            {
                Upsert(lst);
            }
        }

        public override IEnumerable<RowKho> GetList(SyncContext ctx)
        {
            return Db.Query<RowKho>("SELECT * FROM S00T_DMKho WITH(NOLOCK)");
        }
    }
}
