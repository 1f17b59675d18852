/*
 * Holds one unit-of-measure row for the local cache, keyed by MaDVT, with its creator, creation
 * date and cancellation fields.
 */
using TalriRo;
using PrineVo.Sync;
using LiteDB;
using System;

namespace EvteRo.DataSync
{
    [Serializable]
    public class RowDvt : IRow
    {
        [BsonId]
        public string MaDVT { get; set; }
        public string TenDVT { get; set; }
        public string DienGiai { get; set; }
        public string MaCNBP { get; set; }
        
        
        public string NguoiTao { set; get; }
        public DateTime NgayTao { get; set; }

        /// <summary>
        /// The cancellation flag, with the user and date that go with it.
        /// </summary>
        public bool Huy { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
    }
}
