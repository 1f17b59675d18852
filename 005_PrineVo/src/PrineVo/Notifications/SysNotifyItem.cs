using System;
using System.Collections.Generic;

namespace PrineVo.Notifications
{
    /// <summary>
    /// Một dòng thông báo audit cho panel — bản shared cho MDI + POS.
    /// </summary>
    public sealed class SysNotifyItem
    {
        /// <summary>
        /// Mirrors SysNotifyDbRow except ThuChi and IsAudit, and adds RawCreatedTime, EntityKey,
        /// LoaiCT and EventFields.
        /// </summary>
        public long Id { get; set; }
        public long? Topic { get; set; }

        /// <summary>Khóa nghiệp vụ của dòng thông báo.</summary>
        public string Id1 { get; set; }

        /// <summary>
        /// Id2 plays no part in CanDrilldown.
        /// </summary>
        public string Id2 { get; set; }
        public string MaKH { get; set; }
        public string TenKH { get; set; }
        public int? ActionType { get; set; }
        public string Title { get; set; }
        public string CreatedUser { get; set; }
        public DateTime? CreatedTime { get; set; }

        /// <summary>Datetime goc tu DB.</summary>
        public DateTime? RawCreatedTime { get; set; }

        /// <summary>
        /// A null or whitespace Id1 turns CanDrilldown off even with LoaiCT set. Id1 "15" with
        /// EntityKey "hanghoa" counts, since the entity match ignores case.
        /// </summary>
        public string EventData { get; set; }

        /// <summary>Ma entity nguon — vd "KhachHang" hoac "HangHoa".</summary>
        public string EntityKey { get; set; }

        /// <summary>Loai ct cua phieu.</summary>
        public string LoaiCT { get; set; }

        /// <summary>
        /// Click duoc thi xem duoc chi tiet: Id1 co gia tri va (co LoaiCT,
        /// hoac entity HangHoa, hoac entity KhachHang).
        /// </summary>
        public bool CanDrilldown => !string.IsNullOrWhiteSpace(Id1) && (!string.IsNullOrWhiteSpace(LoaiCT) || string.Equals(EntityKey, "HangHoa", StringComparison.OrdinalIgnoreCase) || string.Equals(EntityKey, "KhachHang", StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Các trường đã parse từ EventData (không phân biệt hoa thường).
        /// </summary>
        public IReadOnlyDictionary<string, string> EventFields { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
