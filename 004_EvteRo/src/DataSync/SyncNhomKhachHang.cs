/*
 * Keeps a synced copy of customer groups from S00T_NhomKH, keyed by group code. GetList reads the
 * listed columns into RowNhomKhachHang rows. Self exposes the adapter instance held by the generic
 * base, so all callers read the same cached collection.
 */
using PrineVo.Sync;
using LiteDB;
using System;
using System.Collections.Generic;
using PrineVo;

namespace EvteRo.DataSync
{
    /// <summary>
    /// Select MaNhom, TenNhom_V, CheckDebtLimit, DebtLimitAmt, DebtLimitDay
    /// , OrderDeadline, Note, MaNhomCha, Stop, MaKHTT, PmtMethodID
    /// , SalespersonID, Huy, NgayHuy, UserHuy, NguoiTao, NgayTao  from S00T_NhomKH
    /// </summary>
    public class SyncNhomKhachHang : SyncAllAdapter<RowNhomKhachHang>
    {
        /// <summary>
        /// Gives the base the table name and the key property; nameof keeps the key name tied to
        /// MaNhom.
        /// </summary>
        public SyncNhomKhachHang() : base("S00T_NhomKH", nameof(RowNhomKhachHang.MaNhom))
        {
        }

        public static new SyncNhomKhachHang Self => (SyncNhomKhachHang)BaseSyncAdapter<RowNhomKhachHang>.self;

        public override IEnumerable<RowNhomKhachHang> GetList(SyncContext ctx)
        {
            // There is no WHERE clause, so cancelled and stopped groups are loaded too; each
            // column fills the property with the same name.
            return Db.Query<RowNhomKhachHang>(@"SELECT MaNhom, TenNhom_V, CheckDebtLimit, DebtLimitAmt, DebtLimitDay
, OrderDeadline, Note, MaNhomCha, Stop, MaKHTT, PmtMethodID
, SalespersonID, Huy, NgayHuy, UserHuy, NguoiTao, NgayTao FROM S00T_NhomKH WITH (NOLOCK)");
        }
    }

    [Serializable]
    public class RowNhomKhachHang : IRow
    {
        /// <summary>
        /// MaNhom is the document id in the local LiteDB store, so two groups with the same code
        /// share one id.
        /// </summary>
        [BsonId]
        public string MaNhom { get; set; }
        public string TenNhom_V { get; set; }
        public DateTime NgayTao { get; set; }
        public string MaNhomCha { get; set; }
        public string Note { get; set; }

        public bool CheckDebtLimit { get; set; }
        public double DebtLimitAmt { get; set; }
        public int DebtLimitDay { get; set; }
        public int OrderDeadline { get; set; }
        public bool Huy { get; set; }
        public bool Stop { get; set; }
        public string SalespersonID { get; set; }
        public string MaKHTT { get; set; }
        public string PmtMethodID { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
        public string NguoiTao { get; set; }
    }
}
