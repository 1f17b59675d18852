using PrineVo;
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace EvteRo.DataSync
{
    /// <summary>
    /// Lớp dùng để sync chung cho cả webmod, pos mod vì loadform nằm ở core, lớp row nằm trong pos module
    /// <code>
    /// select MaNhom, TenNhom=TenNhom_V, MaNhomCha, stop, huy from S00T_NhomHang
    /// </code>
    /// </summary>
    public class SyncNhomHang : SyncAllAdapter<RowNhomHang>
    {
        /// <summary>
        /// Sử dụng SynNhomHang.self này để đảm bảo tất cả lẫy đọc từ cùng 1 bộ nhớ, nếu sync thì việc load form sẽ nhanh hơn
        /// </summary>
        public static new SyncNhomHang Self => (SyncNhomHang)BaseSyncAdapter<RowNhomHang>.self;

        public SyncNhomHang() : base("S00T_NhomHang", "MaNhom")
        {

        }

        public override IEnumerable<RowNhomHang> GetList(SyncContext ctx)
        {
            // TenNhom_V is aliased to TenNhom so it binds to the row property. Stopped and
            // cancelled groups are not filtered out; stop and huy come along so callers can
            // filter.
            return Db.Query<RowNhomHang>("select MaNhom, TenNhom=TenNhom_V, MaNhomCha, stop, huy from S00T_NhomHang WITH (NOLOCK)");
        }
    }

    [Serializable]
    public class RowNhomHang : IRow
    {
        /// <summary>
        /// MaNhom is the LiteDB document id and matches the key column passed to the base
        /// constructor.
        /// </summary>
        [BsonId]
        public string MaNhom { get; set; }
        public string TenNhom { get; set; }
        public string MaNhomCha { get; set; }
        public bool stop { get; set; }
        public bool huy { get; set; }
    }
}
