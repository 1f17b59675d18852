/*
 * Runs follow-up work in the background for each wholesale invoice ID passed to Enqueue: it
 * re-posts the invoice to the ledger, offsets deposits on the linked sales orders, recalculates
 * CRM points and refreshes those orders' delivery status. Enqueue records the connection string,
 * user and CRM flag at call time, then makes sure a worker task is running. A single worker,
 * guarded by an interlocked flag, empties the queue in FIFO order and runs the four steps in
 * sequence for each request. Each step opens its own DbExecutor and catches and logs its own
 * exceptions, so a failing step does not stop later steps or later requests.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using TalriRo;
using WelteRex;
using PrineVo;
using NLog;

namespace EvteRo.BanHang
{
    internal static class HoaDonSiGhiSoQueue
    {
        private static readonly Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly ConcurrentQueue<Request> pending = new ConcurrentQueue<Request>();
        /// <summary>
        /// Holds 0 when no worker is running and 1 while one is draining the queue; it is changed
        /// only through Interlocked calls.
        /// </summary>
        private static int workerRunning;

        public static void Enqueue(string id1)
        {
            // Null or empty IDs are dropped silently and are never queued.
            if (string.IsNullOrEmpty(id1)) return;

            // The settings are copied now because Drain runs later on a thread-pool thread, and
            // the shared values may have changed by then.
            pending.Enqueue(new Request
            {
                ID1 = id1,
                ConnectionString = DbConfig.ConnectionString,
                User = CurrentUser.User,
                TinhDiemCrm = PosThietLap.QuanLyCRM
            });
            StartWorker();
        }

        private static void StartWorker()
        {
            // Only the caller that switches the flag from 0 to 1 starts a task. Concurrent callers
            // leave their request in the queue for that running worker.
            if (Interlocked.CompareExchange(ref workerRunning, 1, 0) == 0)
            {
                Task.Run(new Action(Drain));
            }
        }

        private static void Drain()
        {
            try
            {
                Request request;
                // The loop ends as soon as the queue is seen empty.
                while (pending.TryDequeue(out request))
                {
                    GhiSoBu(request);
                    CanTruCocDonHang(request);
                    TinhDiemCrm(request);
                    CapNhatTrangThaiGHDonHang(request);
                }
            }
            finally
            {
                // The flag is reset and the queue checked again. A request enqueued after the last
                // TryDequeue but before this reset saw the flag at 1 and started no worker, so the
                // recheck picks it up. CompareExchange still prevents a second worker from
                // starting.
                Interlocked.Exchange(ref workerRunning, 0);
                if (!pending.IsEmpty) StartWorker();
            }
        }

        private static void GhiSoBu(Request request)
        {
            try
            {
                // ShouldGhiSo and sys_GhiSo share one transaction, so the UPDLOCK that ShouldGhiSo
                // takes on the invoice row is held until Commit.
                using (DbExecutor db = new DbExecutor(request.ConnectionString))
                {
                    try
                    {
                        db.BeginTransaction();
                        if (ShouldGhiSo(db, request.ID1))
                        {
                            db.ExecProc_NonQuery("sys_GhiSo",
                                "@sID1", SqlDbType.NVarChar, request.ID1,
                                "@MaNVu", SqlDbType.NVarChar, VCTypes.HoaDonSi,
                                "@LoaiCT", SqlDbType.NVarChar, VCTypes.HoaDonSi,
                                "@User", SqlDbType.NVarChar, request.User,
                                "@LoaiGS", SqlDbType.NVarChar, 0);
                            log.Info("[GhiSo:{0}] Re-posted HDS from queue", request.ID1);
                        }
                        db.Commit();
                    }
                    catch
                    {
                        // The transaction is rolled back and the exception rethrown to the outer
                        // catch, which logs it, so no exception ever leaves this method.
                        RollbackQuietly(db, request.ID1);
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                log.ErrorException(string.Format("[GhiSo:{0}] Queued re-post failed", request.ID1), ex);
            }
        }

        private static void TinhDiemCrm(Request request)
        {
            // Skipped when CRM management was off at enqueue time.
            if (!request.TinhDiemCrm) return;

            try
            {
                using (DbExecutor db = new DbExecutor(request.ConnectionString))
                {
                    db.ExecProc_NonQuery("CRM_TinhAllDiemCV",
                        "@ID1", SqlDbType.NVarChar, request.ID1,
                        "@LoaiCV", SqlDbType.NVarChar, "",
                        "@Type", SqlDbType.SmallInt, 0);
                }
                log.Debug("[GhiSo:{0}] Recalculated CRM points", request.ID1);
            }
            catch (Exception ex)
            {
                log.WarnException(string.Format("[GhiSo:{0}] Could not recalculate CRM points", request.ID1), ex);
            }
        }

        private static void CapNhatTrangThaiGHDonHang(Request request)
        {
            if (string.IsNullOrEmpty(request.ID1)) return;

            try
            {
                using (DbExecutor db = new DbExecutor(request.ConnectionString))
                {
                    var idRefs = LayDanhSachDonHang(db, request.ID1);
                    // Returning inside the using block still disposes the executor, and the
                    // procedure is not called when no orders are linked.
                    if (idRefs.Count == 0) return;

                    // For example, linked orders A and B produce the list "A;B".
                    var idRefList = string.Join(";", idRefs);
                    db.ExecProc_NonQuery("S04U_CapNhatTrangThaiGH_DonHangBan",
                        "@ID1List", SqlDbType.NVarChar, idRefList);
                    log.Info("[GhiSo:{0}] Đã cập nhật TrangThaiGH cho {1} ĐHB: {2}",
                        request.ID1, idRefs.Count, idRefList);
                }
            }
            catch (Exception ex)
            {
                log.WarnException(string.Format("[GhiSo:{0}] Không thể cập nhật TrangThaiGH ĐHB từ queue", request.ID1), ex);
            }
        }

        private static void CanTruCocDonHang(Request request)
        {
            try
            {
                using (DbExecutor db = new DbExecutor(request.ConnectionString))
                {
                    var makh = Convert.ToString(db.ExecQuery_Scalar(
                        "SELECT TOP (1) MaKH FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK) WHERE ID1 = @ID1 AND ISNULL(Huy, 0) = 0",
                        "@ID1", SqlDbType.NVarChar, request.ID1));

                    // An invoice that is missing or cancelled (Huy set) gets no deposit offset.
                    if (string.IsNullOrEmpty(makh)) return;

                    foreach (var idRef in LayDanhSachDonHang(db, request.ID1))
                    {
                        // Each order has its own try block, so one failed offset does not skip the
                        // remaining orders.
                        try
                        {
                            db.ExecProc_NonQuery("S05S_CanTruCongNo_Auto",
                                "@MaKH", SqlDbType.NVarChar, makh,
                                "@lang", SqlDbType.VarChar, "v",
                                "@type", SqlDbType.SmallInt, 0,
                                "@pID1", SqlDbType.NVarChar, idRef);
                        }
                        catch (Exception refEx)
                        {
                            log.WarnException(
                                string.Format("[GhiSo:{0}] Cấn trừ cọc ĐHB {1} lỗi", request.ID1, idRef),
                                refEx);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.WarnException(string.Format("[GhiSo:{0}] Không thể cấn trừ cọc từ queue", request.ID1), ex);
            }
        }

        /// <summary>
        /// Collects the sales order IDs linked to the invoice from two sources: item rows, and the
        /// header ID1Ref split on ';'. UNION removes exact duplicates, but only the header branch
        /// is trimmed in SQL, so the loop trims again and skips repeats. For example, item " X" and
        /// header "X;Y" come back as " X", "X" and "Y", which the loop turns into [X, Y].
        /// </summary>
        private static System.Collections.Generic.List<string> LayDanhSachDonHang(DbExecutor db, string id1)
        {
            var result = new System.Collections.Generic.List<string>();
            var dt = db.ExecQuery_ReturnTable(
                @"
SELECT DISTINCT h.ID1Ref
FROM dbo.S04T_HOADONBAN_ITEM h WITH (NOLOCK)
WHERE h.ID1 = @ID1
  AND ISNULL(h.ID1Ref, '') <> ''
UNION
SELECT DISTINCT LTRIM(RTRIM(c.Ma)) AS ID1Ref
FROM dbo.S04T_HOADONBAN_INFO i WITH (NOLOCK)
CROSS APPLY dbo.S00F_XuLyCatChuoi(i.ID1Ref, ';') c
WHERE i.ID1 = @ID1
  AND ISNULL(c.Ma, '') <> ''",
                "@ID1", SqlDbType.NVarChar, id1);

            // When no table comes back, an empty list is returned, so callers do nothing.
            if (dt == null) return result;

            foreach (System.Data.DataRow row in dt.Rows)
            {
                var idRef = Convert.ToString(row["ID1Ref"]).Trim();
                if (!string.IsNullOrEmpty(idRef) && !result.Contains(idRef))
                    result.Add(idRef);
            }

            return result;
        }

        /// <summary>
        /// A failed rollback is logged at debug level and swallowed, so the caller's rethrow
        /// carries the original exception.
        /// </summary>
        private static void RollbackQuietly(DbExecutor db, string id1)
        {
            try
            {
                db.Rollback();
            }
            catch (Exception rollbackEx)
            {
                log.Debug("[GhiSo:{0}] Rollback skipped: {1}", id1, rollbackEx.Message);
            }
        }

        /// <summary>
        /// Is true only when the invoice exists, has the wholesale type and is not cancelled. In
        /// addition, either the status setting is 0 or missing, or the invoice's TrangThaiCT is not
        /// marked GhiSo = 0. Finally, either TinhTrangGS is not 0 (null counts as 1), or the
        /// invoice has no row in S10T_SoTongHop yet.
        /// </summary>
        private static bool ShouldGhiSo(DbExecutor db, string id1)
        {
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
) THEN 1 ELSE 0 END",
                "@ID1", SqlDbType.NVarChar, id1,
                "@LoaiCT", SqlDbType.NVarChar, VCTypes.HoaDonSi), false);
        }

        /// <summary>
        /// Holds the ID and the settings captured at enqueue time, so each step of Drain uses those
        /// values rather than the current shared state.
        /// </summary>
        private sealed class Request
        {
            public string ID1;
            public string ConnectionString;
            public string User;
            public bool TinhDiemCrm;
        }
    }
}
