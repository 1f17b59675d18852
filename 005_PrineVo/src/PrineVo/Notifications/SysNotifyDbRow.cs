using System;

namespace PrineVo.Notifications
{
    /// <summary>
    /// Dòng trả về của <c>EXEC sys_sp_Notify</c> SHOW_AUDIT_PANEL — kiểu riêng, ánh xạ theo tên cột.
    /// </summary>
    public sealed class SysNotifyDbRow
    {
        /// <summary>
        /// Columns map by name, so renaming a property here breaks that column.
        /// </summary>
        public long Id { get; set; }
        public long? Topic { get; set; }
        public string Id1 { get; set; }
        public string Id2 { get; set; }
        public string MaKH { get; set; }
        public string TenKH { get; set; }
        public string ThuChi { get; set; }
        public int? ActionType { get; set; }
        public string Title { get; set; }
        public string CreatedUser { get; set; }
        public DateTime? CreatedTime { get; set; }
        public string EventData { get; set; }
        public bool IsAudit { get; set; }
    }
}
