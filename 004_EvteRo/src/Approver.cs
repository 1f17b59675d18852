/*
 * Runs approval-workflow actions for a semicolon-separated list of voucher IDs: releasing,
 * approving, and soft-deleting approval policies. Each method splits the list and makes its own
 * Db.ExecTran call for each ID. That call gets a database action, an error callback that shows a
 * warning, and a success callback that shows a message and invokes the caller's onOk. Because the
 * success callback is passed once per ID, a list of several IDs can show several messages and run
 * onOk more than once.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using System;
using System.Data;
using System.Linq;
using AV = PrineVo.Views.Msg;
using SqlVar = PrineVo.ADOHelper.SqlVar;

//Class xử lý duyệt của người duyệt
namespace EvteRo
{
    public static class Approver
    {
        /// <summary>
        /// Reads the system parameter each time it is accessed, so the value is never cached here.
        /// </summary>
        public static bool IsApprover { get => ThamSoHeThong.QLXetDuyet; }
        static string user => CurrentUser.User;

        public static void Release(string ID1List, string Trantype, string Status, Action onOk = null)
        {
            // Split keeps empty segments, so the trailing one in "A;B;" is sent to the procedure
            // as an empty ID.
            var list = ID1List.Split(';').ToList();
            foreach (string ID1 in list)
            {
                // Giai phóng
                Action<DbExecutor> action = db =>
                {
                    // The Status argument goes to the procedure's @type parameter, together with
                    // the current user, employee and branch/department codes.
                    db.ExecProc_NonQuery("sys_spRelease", "@ID1", SqlDbType.NVarChar, ID1, "@LoaiCT", SqlDbType.NVarChar, Trantype, "@type", SqlDbType.NVarChar, Status,
                        "@User", SqlDbType.NVarChar, user, "@MaNV", SqlDbType.NVarChar, CurrentUser.EmpID, "@MaCNBP", SqlDbType.NVarChar, CurrentUser.MaCNBP);
                };
                Action<Exception> eAction = (ex) => AV.Warning("Thông báo:" + ex.Message);

                Db.ExecTran(action, eAction, () =>
                {
                    AV.Success("Xử lý thành công", "");
                    onOk?.Invoke();
                });
            }
        }

        public static void Approval(string ID1List, string LoaiCT, string Status, Action onOk = null)
        {
            var list = ID1List.Split(';').ToList();
            foreach (string ID1 in list)
            {
                // PheDuyet
                Action<DbExecutor> action = db =>
                {
                    // Unlike Release, the status goes to @Status, and no branch/department code is
                    // sent.
                    db.ExecProc_NonQuery("sys_spApproval", "@ID1", SqlDbType.NVarChar, ID1, "@LoaiCT", SqlDbType.NVarChar, LoaiCT, "@Status", SqlDbType.NVarChar, Status,
                      "@User", SqlDbType.NVarChar, user, "@MaNV", SqlDbType.NVarChar, CurrentUser.EmpID, "@lydo", SqlDbType.NVarChar, "");
                };
                Action<Exception> eAction = (ex) => AV.Warning("Bạn không được phép duyệt: " + ex.Message);

                Db.ExecTran(action, eAction, () =>
                {
                    AV.Success("Xử lý thành công", "");// kết quả sp vẫn chưa xử lý
                    onOk?.Invoke();
                });
            }
        }

        public static void DeleteApprovalPolicies(string ID1List, string ID2List, Action onOk = null)
        {
            // The confirmation shows the caller's ID2List codes, but the deletes use ID1List;
            // answering No returns before any ID is touched.
            if (AV.ConfirmDelete(ID2List) == System.Windows.Forms.DialogResult.No) return;
            var list = ID1List.Split(';').ToList();
            foreach (string ID1 in list)
            {
                // The policy, its rules and its voucher links are marked cancelled (Huy = 1)
                // inside one transaction, so for each ID the three updates commit or fail
                // together.
                Db.ExecTran(db =>
                {
                    // The cancel time is passed as NVarChar text from SqlValueTime, and
                    // DateTime.Now is read separately for each statement.
                    db.ExecNonQuery("Update sys_ApprovalPolicies set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where PolicyID=@ID1", "@ID1", SqlDbType.NVarChar, ID1
                        , "@NgayHuy", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValueTime(DateTime.Now)
                        , "@UserHuy", SqlDbType.NVarChar, user);

                    db.ExecNonQuery("Update sys_ApprovalRules set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where PolicyID=@ID1", "@ID1", SqlDbType.NVarChar, ID1
                     , "@NgayHuy", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValueTime(DateTime.Now)
                     , "@UserHuy", SqlDbType.NVarChar, user);

                    db.ExecNonQuery(" UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                }, ex => AV.DeleteError(ex), () =>
                {
                    AV.DeleteOk(ID1);
                    onOk?.Invoke();
                });
            }
        }
    }
}
