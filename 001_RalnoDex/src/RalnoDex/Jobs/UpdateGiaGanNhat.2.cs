/*
 * Registers a job on POS installs that runs every 30 minutes after a two-minute delay. Under the
 * BaseLockedJob lock, it looks up the default, active, non-cancelled price list for each of LoaiBG
 * 0, 1 and 2. For each code found, it runs S00S_UpdateGiaGanNhat with type 1.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using FluentScheduler;
using System.Data;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Job cập nhật giá gần nhất
    /// </summary>
    public class UpdateGiaGanNhat : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            if (AppTypes.IsPos)
            {
                registry.Schedule(new UpdateGiaGanNhat())
                .WithName("Run update gia gan nhat Auto")
                .ToRunEvery(30)
                .Minutes().DelayFor(2).Minutes();
            }
        }

        /// <summary>
        /// CheckDailyRun keeps the base default of true, so despite the 30-minute trigger a
        /// successful run is not repeated the same day. The last run is stored under this key.
        /// </summary>
        protected override string LockKey => "AutoUpdateGiaGanNhat";

        protected override void ExecuteJob()
        {
            if (!AppTypes.IsPos) return;
            // ISNULL turns a null code into an empty string, and an empty code skips the procedure
            // for this type. TOP(1) picks a single row if several are flagged default.
            var maBGMacDinhLe = Fields.ToText(Db.QueryScalar(@"SELECT TOP(1) ISNULL(MaBG,'') AS MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE LoaiBG = 0 AND SuDung = 1 AND MaBGMacDinh = 1 AND ISNULL(Huy,0) = 0"), "");

            if (!StringUtils.IsNullOrEmpty(maBGMacDinhLe))
            {
                Db.ProcNonQuery("S00S_UpdateGiaGanNhat",
                    "@MaBG", SqlDbType.NVarChar, maBGMacDinhLe,
                    "@type", SqlDbType.Int, 1);
            }

            // The same lookup and call for LoaiBG 1.
            var maBGMacDinh = Fields.ToText(Db.QueryScalar(@"SELECT TOP(1) ISNULL(MaBG,'') AS MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE LoaiBG = 1 AND SuDung = 1 AND MaBGMacDinh = 1 AND ISNULL(Huy,0) = 0"), "");

            if (!StringUtils.IsNullOrEmpty(maBGMacDinh))
            {
                Db.ProcNonQuery("S00S_UpdateGiaGanNhat",
                    "@MaBG", SqlDbType.NVarChar, maBGMacDinh,
                    "@type", SqlDbType.Int, 1);
            }

            // The same for LoaiBG 2. The three lookups are independent, so a missing list for one
            // type does not stop the others.
            var maBGMacDinhVND = Fields.ToText(Db.QueryScalar(@"SELECT TOP(1) ISNULL(MaBG,'') AS MaBG FROM dbo.S00T_DMGiaBan_Info WITH(NOLOCK) WHERE LoaiBG = 2 AND SuDung = 1 AND MaBGMacDinh = 1 AND ISNULL(Huy,0) = 0"), "");

            if (!StringUtils.IsNullOrEmpty(maBGMacDinhVND))
            {
                Db.ProcNonQuery("S00S_UpdateGiaGanNhat",
                    "@MaBG", SqlDbType.NVarChar, maBGMacDinhVND,
                    "@type", SqlDbType.Int, 1);
            }
        }
    }
}
