/*
 * Runs approval actions on documents from the UI. Release and Approval split a semicolon-separated
 * ID list and call a stored procedure once per ID, each in its own transaction. Each call passes
 * the document type, a status and the current user's name and employee ID. DeleteApprovalPolicies
 * asks for confirmation, then soft-deletes policies, their rules and their document links per ID.
 * The class also attaches approval lookups to grid combo editors and reports whether approval
 * management is switched on.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace EvteRo
{
    public static class Approver
    {
        /// <summary>
        /// Read from the system parameter on every access, so a changed setting takes effect on the
        /// next call.
        /// </summary>
        public static bool IsApprover { get => ThamSoHeThong.QLXetDuyet; }

        // Combo editors of the approval catalogs (S00F_NghiepVu, S00F_KhaiBaoDuyet, sys_Approvers).
        public static void ComboGrid_TableName(FlatGridComboEditor cbo) => cbo.Lookup = new SydaraLookup(new Lookup.Handlers.LookupApprovalTableName());
        public static void ComboGrid_NghiepVu(FlatGridComboEditor cbo) => cbo.Lookup = new SydaraLookup(new Lookup.Handlers.LookupApprovalNghiepVu());
        public static void ComboGrid_ApproverGroup(FlatGridComboEditor cbo) => cbo.Lookup = new SydaraLookup(new Lookup.Handlers.LookupApproverGroup());
        static string user { get => CurrentUser.User; }

        /// <summary>
        /// từ chối xét duyệt
        /// </summary>
        public static void Release(string ID1List, string Trantype, string Status, Action onOk = null)
        {
            // Each ID gets its own transaction, so a failure on one ID does not roll back or stop
            // the others. An empty input or a trailing ';' yields an empty ID that is still sent
            // to the procedure.
            var arr = ID1List.Split(';').ToList();
            foreach (var ID1 in arr)
            {

                Action<DbExecutor> a = (db) =>
                {
                    db.ExecProc_NonQuery("sys_spRelease"
                        , "@ID1", SqlDbType.NVarChar, ID1
                        , "@LoaiCT", SqlDbType.NVarChar, Trantype
                        , "@type", SqlDbType.NVarChar, Status
                        , "@User", SqlDbType.NVarChar, user
                        , "@MaNV", SqlDbType.NVarChar, CurrentUser.EmpID
                        , "@MaCNBP", SqlDbType.NVarChar, CurrentUser.MaCNBP);
                };

                // On failure the exception message is shown as a warning and the loop moves on to
                // the next ID.
                Action<Exception> onFail = (ex) => Msg.Warning($"Thông báo:{ex.Message}", (Exception)null);
                // On success the message and onOk run once per committed ID, not once for the
                // whole list.
                Db.ExecTran(a, onFail, () =>
                {
                    Msg.Success("Xử lý thành công", "");
                    onOk?.Invoke();
                });
            }

        }

        public static void Approval(string ID1List, string LoaiCT, string Status, Action onOk = null)
        {
            var arr = ID1List.Split(';').ToList();
            foreach (var ID1 in arr)
            {

                Action<DbExecutor> a = (db) =>
                {
                    db.ExecProc_NonQuery("sys_spApproval"
                        , "@ID1", SqlDbType.NVarChar, ID1
                        , "@LoaiCT", SqlDbType.NVarChar, LoaiCT
                        , "@Status", SqlDbType.NVarChar, Status
                        , "@User", SqlDbType.NVarChar, user
                        , "@MaNV", SqlDbType.NVarChar, CurrentUser.EmpID,
                        "@lydo", SqlDbType.NVarChar, "");


                };

                // Any exception from the procedure is shown as a refusal to approve, followed by
                // the exception text.
                Action<Exception> onFail = (ex) => Msg.Warning($"Bạn không được phép duyệt: {ex.Message}", (Exception)null);
                Db.ExecTran(a, onFail, () =>
                {
                    Msg.Success("Xử lý thành công", "");
                    onOk?.Invoke();
                });
            }
        }

        public static void DeleteApprovalPolicies(string ID1List, string ID2List, Action onOk = null)
        {
            // The confirmation shows ID2List while the updates use ID1List. Answering No returns
            // before anything is changed.
            if (Msg.ConfirmDelete(ID2List) == System.Windows.Forms.DialogResult.No)
                return;
            var arr = ID1List.Split(';').ToList();
            foreach (var ID1 in arr)
            {
                // The three updates share one transaction, so the policy, its rules and its link
                // rows are flagged together or not at all.
                Db.ExecTran((db) =>
                {
                    db.ExecNonQuery("Update sys_ApprovalPolicies set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where PolicyID=@ID1"
                        , "@ID1", SqlDbType.NVarChar, ID1
                        , "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now)
                        , "@UserHuy", SqlDbType.NVarChar, user);

                    db.ExecNonQuery("Update sys_ApprovalRules set Huy = 1,NgayHuy = @NgayHuy,UserHuy = @UserHuy where PolicyID=@ID1"
                       , "@ID1", SqlDbType.NVarChar, ID1
                       , "@NgayHuy", SqlDbType.NVarChar, DateUtils.SqlValueTime(DateTime.Now)
                       , "@UserHuy", SqlDbType.NVarChar, user);

                    // Link rows are flagged only by TID1 and get no deletion date or user, unlike
                    // the two tables above.
                    db.ExecNonQuery(@" UPDATE dbo.S00T_LinkChungTu SET Huy = 1 where TID1=@ID1"
                        , "@ID1", SqlDbType.NVarChar, ID1
                    );

                }, (ex) => Msg.DeleteError(ex), () =>
                {
                    // Reports the deleted ID1 after its transaction commits.
                    Msg.DeleteOk(ID1);
                    onOk?.Invoke();
                });
            }
        }

    }
}
