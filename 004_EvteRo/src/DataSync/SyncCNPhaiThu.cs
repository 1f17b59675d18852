/*
 * Reads receivable balances for HDBH documents straight from S10T_CongNoCT_PhaiThu. Both sync SQL
 * hooks return null here, and rows are read through the static Find query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Sync;

namespace EvteRo.DataSync
{
    public class SyncCNPhaiThu : SyncAdapter<RowCNPhaiThu>
    {
        public static new SyncCNPhaiThu Self => (SyncCNPhaiThu)self;

        public SyncCNPhaiThu():base("S10T_CongNoCT_PhaiThu", "ID1")
        { }

        protected override string GetLatestSql()
        {
           return null;
        }
        public override string GetSyncSql(SyncContext ctx)
        {
            return null;
        }

        /// <summary>
        /// Selects rows whose NgayLap falls in [tuNgay, denNgay + 1 day), so the whole end day
        /// counts: 1 Mar to 5 Mar selects NgayLap from 1 Mar up to just before 6 Mar. Null paid or
        /// owed amounts come back as 0.
        /// </summary>
        public static List<RowCNPhaiThu> Find(DateTime tuNgay,DateTime denNgay)
        {
            var _tuNgay = tuNgay;
            var _denNgay = denNgay;

            var sql = $@"
SELECT ID1, ISNULL(TienDaTra,0) TienDaTra, ISNULL(TienConNo,0) as TienConNo
FROM S10T_CongNoCT_PhaiThu a WITH(NOLOCK) where @TuNgay <= NgayLap  and NgayLap<@DenNgay
and LoaiCT = 'HDBH'
            ";
            return Db.Query<RowCNPhaiThu>(sql,
                "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(_tuNgay),
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(_denNgay.AddDays(1)));
        }
    }
}
