/*
 * Reads and writes a per-record print log in sys_ReportAudit, keyed by the ID1 string and a report
 * ID. A read returns the row with the highest LanIn. A write adds one row per copy, numbering
 * LanIn on from the stored maximum inside one transaction. Both do nothing when
 * ThamSoHeThong.IsTrackReportPrint is false.
 */
using System;
using System.Data;
using TalriRo;
using WelteRex;

namespace PrineVo.Module.Reports
{
    public class ReportAuditFactory
    {
        public static ReportAudit GetLanInGanNhat(string ID1, long reportID)
        {
            if (!ThamSoHeThong.IsTrackReportPrint)
            {
                return null;
            }

            // Ordering by LanIn descending with top 1 picks the latest print; the result is null
            // when no row matches or tracking is off.
            const string commandText =
@"select top 1 ra.ID1,ra.UserID,ra.NgayGio,ra.LanIn,ra.EmpID from sys_ReportAudit ra 
where ra.ID1=@ID1 and ra.ReportID=@ReportID order by LanIn desc";
            var result = Db.QueryFirstOrDefault<ReportAudit>(commandText,
                        "@ID1", SqlDbType.NVarChar, ID1,
                        "@ReportID", SqlDbType.BigInt, reportID);

            return result;
        }

        public static void SaveLanIn(string ID1, long reportID)
        {
            // Logs one copy for the current user and employee.
            SaveLanIn(ID1, reportID, 1, CurrentUser.User, CurrentUser.EmpID);
        }

        public static void SaveLanIn(string ID1, long reportID, int copies, string userID, string employeeID)
        {
            // Zero or negative copies, or an empty ID1, write nothing.
            if (!ThamSoHeThong.IsTrackReportPrint || copies <= 0 || string.IsNullOrEmpty(ID1))
            {
                return;
            }

            Db.ExecTran(db =>
            {
                // updlock and holdlock keep the matching range locked until the transaction ends,
                // so two saves for the same ID1 and report cannot read the same maximum and write
                // the same LanIn. isnull gives 0 when there is no row yet.
                var maxLanIn = Fields.ToInt(db.ExecQuery_Scalar(
                    @"select isnull(max(LanIn), 0) from sys_ReportAudit with(updlock, holdlock)
where ID1=@ID1 and ReportID=@ReportID",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@ReportID", SqlDbType.BigInt, reportID), 0);

                // Example: stored maximum 3 and copies 2 insert LanIn 4 and 5, each stamped with
                // the local time.
                for (int i = 1; i <= copies; i++)
                {
                    db.ExecNonQuery(
                        @"insert into sys_ReportAudit(UserID,EmpID,NgayGio,ReportID,ID1,LanIn)
values(@UserID,@EmpID,@NgayGio,@ReportID,@ID1,@LanIn)",
                        "@UserID", SqlDbType.NVarChar, userID,
                        "@EmpID", SqlDbType.NVarChar, employeeID,
                        "@NgayGio", SqlDbType.DateTime, DateTime.Now,
                        "@ReportID", SqlDbType.BigInt, reportID,
                        "@ID1", SqlDbType.NVarChar, ID1,
                        "@LanIn", SqlDbType.Int, maxLanIn + i);
                }
            }, null, null);
        }
    }
}
