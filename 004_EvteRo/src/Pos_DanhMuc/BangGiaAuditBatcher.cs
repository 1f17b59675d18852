/*
 * Collects price edits per item and unit and sends them to the audit queue as one update entry for
 * the current price list. Record keeps the latest price per key and restarts a two-second timer.
 * When the timer ticks after a quiet period, it stops and calls Flush. Grid edits can be parked in
 * a separate pending set: CommitPending pushes them through Record and flushes at once, while
 * ClearPending drops them. Flush empties the recorded set only after the queue accepts the entry,
 * and Dispose flushes before releasing the timer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PrineVo;
using PrineVo.AuditLog;
using NLog;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Ghi log thay đổi giá theo lô. Người dùng có thể chỉnh rất nhiều dòng liên tiếp; nếu ghi audit từng lần thay đổi thì rất chậm.
    /// Lớp này chỉ lưu lần sửa gần nhất của từng mặt hàng/ĐVT, đợi một khoảng nghỉ nhỏ rồi gửi một hàng audit gộp.
    /// </summary>
    public sealed class BangGiaAuditBatcher : IDisposable
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private readonly Func<string> getMaBG;
        private Timer flushTimer;
        /// <summary>
        /// Holds the latest unsent price per key and survives a failed or skipped flush, so it is
        /// retried on the next one.
        /// </summary>
        private readonly Dictionary<string, BangGiaGiaItem> modifiedPrices = new Dictionary<string, BangGiaGiaItem>();
        /// <summary>
        /// Holds edits not yet saved, which never reach the audit until CommitPending.
        /// </summary>
        private readonly Dictionary<string, BangGiaGiaItem> pendingPrices = new Dictionary<string, BangGiaGiaItem>();

        public BangGiaAuditBatcher(Func<string> getMaBG)
        {
            this.getMaBG = getMaBG;
            flushTimer = new Timer { Interval = 2000 };
            flushTimer.Tick += (s, e) =>
            {
                // Stopping first makes each quiet period produce one flush rather than one every
                // two seconds.
                flushTimer.Stop();
                Flush();
            };
        }

        private static string Key(string maHang, string maDVT)
        {
            // Null parts become empty and case is ignored, so ("sp01", null) gives "SP01:", the
            // same key as ("SP01", "").
            return ((maHang ?? "") + ":" + (maDVT ?? "")).ToUpperInvariant();
        }

        public void Record(string maHang, string maDVT, decimal giaMoi)
        {
            if (string.IsNullOrEmpty(maHang)) return;
            modifiedPrices[Key(maHang, maDVT)] = new BangGiaGiaItem
            {
                MaHang = maHang,
                MaDVT = maDVT,
                Gia1 = giaMoi
            };

            if (flushTimer != null)
            {
                // Restarting the countdown debounces, so edits arriving less than two seconds
                // apart keep delaying the flush. After Dispose the timer is null, so entries wait
                // for an explicit Flush.
                flushTimer.Stop();
                flushTimer.Start();
            }
        }


        /// <summary>Đưa dữ liệu đang sửa trên lưới thành thay đổi chờ. Chỉ ghi CSDL/audit khi bấm Lưu.</summary>
        public void RecordPending(IEnumerable<BangGiaGiaItem> items)
        {
            foreach (var item in items)
            {
                if (string.IsNullOrEmpty(item.MaHang)) continue;
                pendingPrices[Key(item.MaHang, item.MaDVT)] = item;
            }
        }

        public void ClearPending()
        {
            pendingPrices.Clear();
        }

        public void CommitPending()
        {
            foreach (var item in pendingPrices.Values)
                Record(item.MaHang, item.MaDVT, item.Gia1);
            pendingPrices.Clear();
            Flush();
        }
        public void Flush()
        {
            if (modifiedPrices.Count == 0) return;
            try
            {
                string maBG = ((getMaBG == null) ? "" : getMaBG() ?? "").Trim();
                // Without a price list code the method returns but keeps the entries for a later
                // flush.
                if (string.IsNullOrEmpty(maBG)) return;

                var info = new Dictionary<string, object> { { "0", maBG } };
                var items = new List<Dictionary<string, object>>();
                foreach (var p in modifiedPrices.Values)
                {
                    items.Add(new Dictionary<string, object> { { "0", p.MaHang }, { "1", p.MaDVT ?? "" }, { "2", p.Gia1 } });
                }

                var data = new AuditData { Info = info, Items = items };
                var queueItem = new AuditQueueItem
                {
                    UserName = CurrentUser.User,
                    Action = (int)AuditAction.Update,
                    EntityType = (int)EntityTableType.S00T_DMGiaBan_Info,
                    Id1 = maBG,
                    Changes = new AuditRow().ToChanges(data),
                    ChangeTime = DateTime.Now,
                    SkipNotify = true
                };

                // A rejected enqueue leaves the entries in place for a retry.
                if (AuditQueueProcessor.Enqueue(queueItem))
                    modifiedPrices.Clear();
            }
            catch (Exception ex)
            {
                log.Error("FlushAuditBangGia: {0}", ex.Message);
            }
        }

        public void Dispose()
        {
            Flush();
            if (flushTimer != null) { flushTimer.Stop(); flushTimer.Dispose(); flushTimer = null; }
        }
    }
}
