/*
 * Locked job that runs dbo.sys_CheckGhiSo for HDBH documents from one day before the database's
 * current time, and it uses the same lock key as GhiSoStartupJob.
 */
using PrineVo;

namespace RalnoDex.Jobs
{
	public class GhiSoJob : BaseLockedJob
	{
		protected override string LockKey => JobDefinitions.GhiSo.Key;
		protected override bool CheckDailyRun => true;

		protected override void ExecuteJob()
		{
			Db.ExecNonQuery(@"
DECLARE @fd DATETIME = DATEADD(day, -1, GETDATE());
EXEC dbo.sys_CheckGhiSo @TuNgay = @fd, @LoaiCT = N'HDBH', @type = 1;");
		}
	}
}
