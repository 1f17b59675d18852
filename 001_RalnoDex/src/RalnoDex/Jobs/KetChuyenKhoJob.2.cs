/*
 * Locked job that does nothing unless AppTypes.IsPos is true; when it is, it runs
 * S00S_ChuyenSoDu_Kho for the current date as user "System" with type 1.
 */
using TalriRo;
using PrineVo;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
	public class KetChuyenKhoJob : BaseLockedJob
	{
		protected override string LockKey => JobDefinitions.KetChuyenKho.Key;

		protected override void ExecuteJob()
		{
			if (!AppTypes.IsPos)
				return;

			Db.ProcNonQuery("S00S_ChuyenSoDu_Kho",
				"@Ngay", DateUtils.SqlValue(DateTime.Now),
				"@User", SqlDbType.NVarChar, "System",
				"@Type", SqlDbType.Int, 1);
		}
	}
}
