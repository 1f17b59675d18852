using TalriRo;
using PrineVo;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    public class KhoaSoJob : BaseLockedJob
    {
        protected override string LockKey => JobDefinitions.KhoaSo.Key;

        protected override bool CheckDailyRun => true;

        protected override void ExecuteJob()
        {
            if (!ThamSoHeThong.AutoKhoaSo || !AppTypes.IsPos) return;

            // Locks entries up to yesterday so today's documents stay open. Year and month are
            // taken from yesterday's date.
            var denNgay = DateTime.Now.AddDays(-1);
            Db.ProcNonQuery("S10S_CapNhatKhoaSoChungTu",
                     "@Nam", SqlDbType.Int, denNgay.Year,
                     "@DenNgay", DateUtils.SqlValue(denNgay),
                     "@Thang", SqlDbType.Int, denNgay.Month,
                     "@type", SqlDbType.Int, 1);
        }
    }
}
