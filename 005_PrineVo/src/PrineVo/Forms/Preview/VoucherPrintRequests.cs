/*
 * Passes a print request for a voucher ID1 to whoever subscribes to Requested. If no handler sets
 * Handled, the ID is kept with its request time, so a later TryConsume for it returns true once
 * within 30 seconds. Cancel drops it, and IDs are matched case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo.Forms.Preview
{
    public sealed class VoucherPrintRequestEventArgs : EventArgs
    {
        public VoucherPrintRequestEventArgs(string id1)
        {
            ID1 = id1;
        }

        public string ID1 { get; private set; }
        public bool Handled { get; set; }
    }

    public static class VoucherPrintRequests
    {
        static readonly TimeSpan PendingLifetime = TimeSpan.FromSeconds(30);
        static readonly Dictionary<string, DateTime> pending = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);

        public static event EventHandler<VoucherPrintRequestEventArgs> Requested;

        public static void Request(string id1)
        {
            if (string.IsNullOrEmpty(id1))
                return;
            var args = new VoucherPrintRequestEventArgs(id1);
            // Handlers are called with a null sender. If any handler sets Handled, nothing is
            // kept.
            Requested?.Invoke(null, args);
            if (!args.Handled)
                pending[id1] = DateTime.Now;
        }

        public static void Cancel(string id1)
        {
            if (!string.IsNullOrEmpty(id1))
                pending.Remove(id1);
        }

        public static bool TryConsume(string id1)
        {
            if (string.IsNullOrEmpty(id1) || pending.Count == 0)
                return false;
            var now = DateTime.Now;
            // Stale entries are purged only here, so an entry older than 30 seconds is dropped
            // before the lookup and TryConsume returns false.
            foreach (var expired in pending.Where(p => now - p.Value > PendingLifetime).Select(p => p.Key).ToList())
                pending.Remove(expired);
            return pending.Remove(id1);
        }
    }
}
