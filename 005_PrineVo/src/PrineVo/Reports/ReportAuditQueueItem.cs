using System;
using System.Collections.Generic;
using LiteDB;

namespace PrineVo.Reports
{
    /// <summary>
    /// Item trong queue khi in-app không submit được lên server.
    /// </summary>
    public class ReportAuditQueueItem
    {
        /// <summary>
        /// The LiteDB document key gets a new GUID in "N" format (32 hex digits, no hyphens) for
        /// every new instance. A document read back from storage keeps its stored Id.
        /// </summary>
        [BsonId]
        public string Id { get; set; } = System.Guid.NewGuid().ToString("N");
        public string ID1 { get; set; }
        public string ID2 { get; set; }
        public string LoaiCT { get; set; }
        public long? ReportID { get; set; }
        public string ReportFile { get; set; }
        public byte OutputMode { get; set; }
        public string UserID { get; set; }
        public string EmpID { get; set; }
        public DateTime NgayGio { get; set; }
        public int LanIn { get; set; }
        /// <summary>
        /// Nothing here initialises Items, so it can be null.
        /// </summary>
        public List<ReportAuditExportItem> Items { get; set; }

        /// <summary>Số lần retry đã thử</summary>
        public int RetryCount { get; set; }
        /// <summary>Thời điểm thử lại</summary>
        public DateTime NextAttemptTime { get; set; }
    }

    /// <summary>Item con — giữ nguyên cấu trúc Request</summary>
    public class ReportAuditExportItem
    {
        public long ID { get; set; }
        public string ID2 { get; set; }
    }
}
