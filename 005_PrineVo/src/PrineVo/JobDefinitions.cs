using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo
{
    /// <summary>
    /// Immutable record describing a single background job.
    /// Key   – job key (its cache key adds the "Lock:" prefix).
    /// Name  – schedule name.
    /// </summary>
    public sealed class JobDefinition
    {
        /// <summary>
        /// Find matches on Key only. Name is the schedule name.
        /// </summary>
        public string Key { get; }
        public string Name { get; }
        public string DisplayName { get; }
        public string ScheduleType { get; } // Interval, Yearly
        public string Expression { get; }   // e.g. PT1H, 04-01
        public string RunLimit { get; }     // Daily, Yearly, None
        public int InitialDelaySeconds { get; }

        /// <summary>Cache key for this job.</summary>
        public string CacheKey => GetCacheKey(Key);

        /// <summary>
        /// Values are stored as given, with no validation.
        /// </summary>
        public JobDefinition(string key, string name, string displayName, string scheduleType, string expression, string runLimit, int initialDelaySeconds)
        {
            Key = key;
            Name = name;
            DisplayName = displayName;
            ScheduleType = scheduleType;
            Expression = expression;
            RunLimit = runLimit;
            InitialDelaySeconds = initialDelaySeconds;
        }

        /// <summary>Static helper – canonical cache key for a job key string.</summary>
        public static string GetCacheKey(string key) =>
            string.IsNullOrWhiteSpace(key) ? string.Empty :
            key.StartsWith("Lock:", StringComparison.OrdinalIgnoreCase) ? key : "Lock:" + key;

        /// <summary>Extracts the bare key from a cache key (removes "Lock:" prefix if present).</summary>
        public static string StripCachePrefix(string key) =>
            string.IsNullOrWhiteSpace(key) ? string.Empty :
            key.StartsWith("Lock:", StringComparison.OrdinalIgnoreCase) ? key.Substring("Lock:".Length) : key;
    }

    /// <summary>
    /// Central registry of all background jobs used in this application.
    /// </summary>
    public static class JobDefinitions
    {
        // ── Define all jobs once ─────────────────────────────────────────────
        public static readonly JobDefinition GhiSo =
            new JobDefinition("GhiSo", "GhiSo", "Ghi sổ", "Interval", "PT1H", "Daily", 300);

        /// <summary>
        /// "Audit:GhiSo" has a colon but not the "Lock:" prefix. Its cache key is
        /// "Lock:Audit:GhiSo", and stripping gives back "Audit:GhiSo".
        /// </summary>
        public static readonly JobDefinition AuditGhiSo =
            new JobDefinition("Audit:GhiSo", "GhiSoStartup", "Audit ghi sổ", "Yearly", "01-01", "Yearly", 60);

        /// <summary>
        /// 7380 s is 2 h 3 min.
        /// </summary>
        public static readonly JobDefinition TinhGiaVon =
            new JobDefinition("TinhGiaVon", "TinhGiaVon", "Tính giá vốn xuất kho", "Interval", "PT2H", "Daily", 7380);

        /// <summary>
        /// Name differs from Key here, so Find("Run Khoa So Auto") returns null.
        /// </summary>
        public static readonly JobDefinition KhoaSo =
            new JobDefinition("KhoaSo", "Run Khoa So Auto", "Khóa sổ", "Interval", "PT2H", "Daily", 300);

        /// <summary>
        /// 1920 s is 32 min.
        /// </summary>
        public static readonly JobDefinition UpdateGiaRecent =
            new JobDefinition("UpdateGiaRecent", "Run update gia gan nhat Auto", "Cập nhật giá gần nhất", "Interval", "PT30M", "None", 1920);

        /// <summary>
        /// 2100 s is 35 min.
        /// </summary>
        public static readonly JobDefinition S10TSoSach =
            new JobDefinition("S10TSoSach", "UpdateS10TSoSach", "Cập nhật sổ sách", "Interval", "PT30M", "None", 2100);

        public static readonly JobDefinition KetChuyenKho =
            new JobDefinition("KetChuyenKho", "Run AutoKetChuyenKho", "Kết chuyển tồn kho", "Yearly", "04-01", "None", -1);

        // ── Ordered list ─────────────────────────────────────────────────────
        public static readonly IReadOnlyList<JobDefinition> All = Array.AsReadOnly(new[]
        {
            GhiSo, AuditGhiSo, TinhGiaVon, KhoaSo, UpdateGiaRecent, S10TSoSach, KetChuyenKho
        });

        // ── Look up by key (strips Lock: prefix if present) ──────────────────
        public static JobDefinition Find(string key)
        {
            // The prefix is stripped first, then keys are compared ignoring case, so "lock:ghiso"
            // finds GhiSo. A blank or unknown key returns null.
            string bare = JobDefinition.StripCachePrefix(key);
            foreach (var j in All)
                if (string.Equals(j.Key, bare, StringComparison.OrdinalIgnoreCase))
                    return j;
            return null;
        }

        /// <summary>Display name for a job key; falls back to key itself.</summary>
        public static string GetDisplayName(string key)
        {
            var j = Find(key);
            // E.g. "Lock:Unknown" shows as "Unknown".
            return j != null ? j.DisplayName : JobDefinition.StripCachePrefix(key);
        }
    }
}
