using System;
using System.Collections.Generic;
using System.Data;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Values are explicit, so each action keeps its number if members are reordered.
    /// </summary>
    public enum AuditAction
    {
        /// <summary>
        /// Tạo mới
        /// </summary>
        Create = 0,
        Update = 1,
        Delete = 2,
    }

    /// <summary>
    /// Thông tin ghi lịch sử
    /// </summary>
    public class AuditTable
    {
        /// <summary>
        /// Selects both the sync target and the audit handler when the event is added.
        /// </summary>
        public EntityTableType EntityType { get; set; }
        /// <summary>
        /// Tham chiếu chức chức năng trên form
        /// </summary>
        public AuditAction Action { get; set; }
        /// <summary>
        /// Mã chức năng
        /// </summary>
        public string MaCounter { get; set; }
        /// <summary>
        /// Mã mới
        /// </summary>
        public string ID1 { get; set; }
        /// <summary>
        /// Mã cũ
        /// </summary>
        public string ID2 { get; set; }
        /// <summary>
        /// THông tinh phiếu
        /// </summary>
        public DataTable Info { get; set; }

        /// <summary>
        /// Chi tiết chứng từ
        /// </summary>
        public DataTable Item { get; set; }

        /// <summary>
        /// Ngày lập
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Thông tin chi tiết dữ liệu của thông báo để gọi hiển thị
        /// </summary>
        public Dictionary<string, object> NotifyData { get; set; }
    }
}
