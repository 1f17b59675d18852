/*
 * Defines the customer-group row stored under the id MaNhom and an adapter that reads the whole
 * S00T_NhomKH table. Sync loads every group through GetList and upserts them in one call. When the
 * query returns null or no rows, Sync skips the write.
 */
using TalriRo;
using PrineVo;
using PrineVo.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;

namespace EvteRo.DataSync
{
    [Serializable()]
    public class RowNhomKhachHang : PrineVo.Sync.IRow
    {
        /// <summary>
        /// MaNhom is the document id, so upserting a group whose MaNhom already exists replaces the
        /// stored group.
        /// </summary>
        [BsonId()]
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
        public bool SalespersonID { get; set; }
        public string MaKHTT { get; set; }
        public string PmtMethodID { get; set; }
        public string UserHuy { get; set; }
        public DateTime NgayHuy { get; set; }
        public string NguoiTao { get; set; }

    }

    public class SyncNhomKhachHang : SyncAllAdapter<RowNhomKhachHang>
    {
        public SyncNhomKhachHang()
                    : base("S00T_NhomKH", "MaNhom") { }

        public static SyncNhomKhachHang Self { get => (SyncNhomKhachHang)self; }

        public override void Sync(SyncContext ctx)
        {
            // A null result from GetList makes list null, and list?.Count > 0 is then false, so
            // both null and empty results skip Upsert.
            var list = GetList(ctx)?.ToList();
            if (list?.Count > 0)
            {
                Upsert(list);
            }
        }

        public override IEnumerable<RowNhomKhachHang> GetList(SyncContext ctx)
        {
            // The query has no WHERE or offset clause, so every group row is read on each sync.
            return Db.Query<RowNhomKhachHang>(
                "SELECT MaNhom, TenNhom_V, CheckDebtLimit, DebtLimitAmt, DebtLimitDay\r\n" +
                ", OrderDeadline, Note, MaNhomCha, Stop, MaKHTT, PmtMethodID\r\n" +
                ", SalespersonID, Huy, NgayHuy, UserHuy, NguoiTao, NgayTao FROM S00T_NhomKH");
        }
    }
}
