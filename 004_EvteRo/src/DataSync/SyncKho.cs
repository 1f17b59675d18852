using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvteRo.DataSync
{
    /// <summary>
    /// Lớp dùng để sync chung cho cả webmod, pos mod vì loadform nằm ở core, lớp row nằm trong pos module
    /// </summary>
    public class SyncKho : SyncAllAdapter<RowKho>
    {
        public static new SyncKho Self => (SyncKho)BaseSyncAdapter<RowKho>.self;

        public SyncKho() : base("S00T_DMKho", "MaKho")
        {

        }

        public override IEnumerable<RowKho> GetList(SyncContext ctx)
        {
            // Loads every warehouse, including stopped and cancelled ones.
            return Db.Query<RowKho>("SELECT * FROM S00T_DMKho WITH(NOLOCK)");
        }
        protected override RowKho FindDefaultValueInCache()
        {
            // The cached default is the first warehouse flagged KhoMacDinh. If several are
            // flagged, which one comes first depends on collection order.
            return this.Collection.Query().Where(x => x.KhoMacDinh).FirstOrDefault();
        }
        protected override RowKho FindDefaultValueInDb()
        {
            return this.FindByKeyInDb("");
        }
        protected override RowKho FindByKeyInDb(string id)// do not call base method
        {
            // The id argument is ignored: this always returns the first default warehouse, or null
            // when none is flagged.
            var defaultKho = Db.Query<RowKho>("SELECT top 1 * FROM S00T_DMKho WITH(NOLOCK) where KhoMacDinh=1").FirstOrDefault();
            return defaultKho;
        }
    }
    [Serializable]
    public class RowKho : IRow
    {
        [BsonId]
        public string MaKho { get; set; }
        public string TenKho_V { get; set; }
        public bool KhoMacDinh { get; set; }
        public bool Stop { get; set; }
        public bool Huy { get; set; }
    }
}
