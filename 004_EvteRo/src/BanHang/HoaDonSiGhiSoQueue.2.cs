/*
 * Posts wholesale invoices to the ledger on a background task, so Enqueue returns without waiting.
 * Enqueue stores the ID with the current connection string and user, then makes sure a drain task
 * is running. Drain takes requests one at a time and skips any whose database or user has changed
 * since queuing. Otherwise it re-checks that inside a transaction, confirms the invoice qualifies
 * through ShouldGhiSo, and runs sys_GhiSo. The workerRunning flag, shared across threads, keeps
 * the drain loop to one at a time.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Threading;
using System.Threading.Tasks;

namespace EvteRo.BanHang
{
    internal static class HoaDonSiGhiSoQueue
    {
        private sealed class Request
        {
            public string ID1;
            public string ConnectionString;
            public string User;
        }

        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static readonly ConcurrentQueue<Request> pending = new ConcurrentQueue<Request>();
        /// <summary>
        /// Holds 0 when no drain task is active and 1 while one runs; it is changed only through
        /// Interlocked.
        /// </summary>
        private static int workerRunning;

        public static void Enqueue(string id1)
        {
            if (string.IsNullOrEmpty(id1))
                return;

            pending.Enqueue(new Request
            {
                ID1 = id1,
                ConnectionString = DbConfig.ConnectionString,
                User = CurrentUser.User
            });
            StartWorker();
        }

        private static void StartWorker()
        {
            // Only the caller that flips 0 to 1 starts a task; other callers rely on the running
            // loop to dequeue their item.
            if (Interlocked.CompareExchange(ref workerRunning, 1, 0) == 0)
                Task.Run(Drain);
        }

        private static void Drain()
        {
            try
            {
                while (pending.TryDequeue(out Request request))
                {
                    try
                    {
                        // A request queued under another database or user is dropped rather than
                        // posted under the current one.
                        if (request.ConnectionString != DbConfig.ConnectionString ||
                            request.User != CurrentUser.User)
                        {
                            log.Warn("[GhiSo:{0}] Skipped after database or user changed", request.ID1);
                            continue;
                        }

                        Db.ExecTran(db =>
                        {
                            // The check is repeated because settings can change before the
                            // transaction opens; the UPDLOCK in ShouldGhiSo holds the invoice row
                            // until commit.
                            if (request.ConnectionString != DbConfig.ConnectionString ||
                                request.User != CurrentUser.User || !ShouldGhiSo(db, request.ID1))
                                return;

                            db.ExecProc_NonQuery("sys_GhiSo",
                                "@sID1", SqlDbType.NVarChar, request.ID1,
                                "@MaNVu", SqlDbType.NVarChar, VCTypes.HoaDonSi,
                                "@LoaiCT", SqlDbType.NVarChar, VCTypes.HoaDonSi,
                                "@User", SqlDbType.NVarChar, CurrentUser.User,
                                "@LoaiGS", SqlDbType.NVarChar, 0);
                            log.Debug("[GhiSo:{0}] Exec ghiSo HDS loaiGS {1}", request.ID1, 0);
                        }, null, null);
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and the loop moves on, so one bad ID does not stop
                        // later requests.
                        log.Error("[GhiSo:{0}] Queued check failed: {1}", request.ID1, ex);
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref workerRunning, 0);
                // An item enqueued after the last failed TryDequeue but before the reset saw
                // workerRunning = 1 and started nothing; this check starts a worker for it.
                if (!pending.IsEmpty)
                    StartWorker();
            }
        }

        private static bool ShouldGhiSo(DbExecutor db, string id1)
        {
            // True only if an uncancelled invoice of this type exists whose status allows posting
            // (tracking off, or no matching status row with GhiSo = 0), and TinhTrangGS is not 0
            // or no S10T_SoTongHop row exists yet.
            return Fields.ToBool(db.ExecQuery_Scalar(@"
SELECT CASE WHEN EXISTS (
    SELECT 1
    FROM dbo.S04T_HOADONBAN_INFO AS info WITH (UPDLOCK, ROWLOCK)
    WHERE info.ID1 = @ID1
      AND info.LoaiCT = @LoaiCT
      AND ISNULL(info.Huy, 0) = 0
      AND (
          ISNULL((SELECT TOP (1) GiaTri FROM dbo.S00T_HeThong
                  WHERE MaTS = 'AR_QuanLyTinhTrang_HDS'), 0) = 0
          OR NOT EXISTS (
              SELECT 1 FROM dbo.sys_List AS status
              WHERE status.ListType = 'cboTrangThaiCT'
                AND status.Nhom IN ('HDBanSi', @LoaiCT)
                AND status.ListCode = info.TrangThaiCT
                AND status.GhiSo = 0)
      )
      AND (ISNULL(info.TinhTrangGS, 1) <> 0 OR NOT EXISTS (
          SELECT 1 FROM dbo.S10T_SoTongHop AS ledger
          WHERE ledger.ID1 = info.ID1))
) THEN 1 ELSE 0 END", "@ID1", SqlDbType.NVarChar, id1,
                "@LoaiCT", SqlDbType.NVarChar, VCTypes.HoaDonSi), false);
        }
    }
}
