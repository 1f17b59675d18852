/*
 * Runs dbo.sys_CheckGhiSo for HDBH documents from the start of the current year, under the same
 * lock key as GhiSoJob. It overrides HasRunToday and UpdateLastRunTime so that its run record is a
 * year number stored in dbo.Cache under the audit cache key.
 */
using PrineVo;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    public class GhiSoStartupJob : BaseLockedJob
    {
        private static readonly string AuditCacheKey = JobDefinitions.AuditGhiSo.CacheKey;

        protected override string LockKey => JobDefinitions.GhiSo.Key;
        protected override string JobKey => JobDefinitions.AuditGhiSo.Key;
        protected override bool CheckDailyRun => true;

        /// <summary>
        /// Returns true only when the cache row exists and its CacheVersion equals the database's
        /// current year; a missing row yields null, so the answer is false.
        /// </summary>
        protected override bool HasRunToday(string lockKey)
        {
            object t = Db.QueryScalar(@"
SELECT CASE WHEN CacheVersion = YEAR(GETDATE()) THEN 1 ELSE 0 END
FROM dbo.Cache WHERE CacheKey = @CacheKey",
                "@CacheKey", SqlDbType.VarChar, AuditCacheKey);

            return t != null && t != DBNull.Value && Convert.ToInt32(t) == 1;
        }

        protected override void ExecuteJob()
        {
            // DATEDIFF from day 0 and DATEADD back truncate GETDATE() to midnight on the first day
            // of the current year.
            Db.ExecNonQuery(@"
DECLARE @fd DATETIME = DATEADD(year, DATEDIFF(year, 0, GETDATE()), 0);
EXEC dbo.sys_CheckGhiSo @TuNgay = @fd, @LoaiCT = N'HDBH', @type = 1;");
        }

        /// <summary>
        /// Writes the current year into CacheVersion by updating the row, or inserts the row when
        /// the update matched nothing, so HasRunToday returns true for the rest of that year.
        /// </summary>
        protected override void UpdateLastRunTime(string lockKey)
        {
            Db.ExecNonQuery(@"
DECLARE @year bigint = YEAR(GETDATE());
UPDATE dbo.Cache SET CacheVersion = @year WHERE CacheKey = @CacheKey;
IF @@ROWCOUNT = 0
    INSERT INTO dbo.Cache (CacheKey, CacheVersion) VALUES (@CacheKey, @year);",
                "@CacheKey", SqlDbType.VarChar, AuditCacheKey);
        }
    }
}
