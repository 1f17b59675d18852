/*
 * Turns audit data into Vietnamese display text: a timestamp becomes a relative phrase such as "3
 * giờ trước" (3 hours ago), a database table name becomes the label of its business area, and a
 * raw user-agent string becomes a short "browser (OS)" label. The three static methods share no
 * state and can be called in any order; the static constructor fills the thresholds table once,
 * before the class is first used. Input that matches nothing is passed back as given: unknown
 * table names, and agents without a browser marker, are returned unchanged.
 */
using System;
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Phân tích chuỗi agent
    /// </summary>
    class AuditFormatter
    {
        /// <summary>
        /// Hàm xử lí hiển thị notification
        /// </summary>
        /// <param name="yourDate"> ngày lập của thông báo </param>
        internal static string Transform(DateTime yourDate)
        {
            bool firstRun = false;
            if (firstRun)
            {
                long seconds = (DateTime.Now.Ticks - yourDate.Ticks) / 10000000L;
                foreach (var key in thresholds.Keys)
                {
                    if (seconds < key)
                    {
                        TimeSpan diff = new TimeSpan(DateTime.Now.Ticks - yourDate.Ticks);
                        string format = thresholds[key];
                        string result = "";
                        int input = diff.Days > 365 ? diff.Days / 365 : diff.Days > 0 ? diff.Days : diff.Hours > 0 ? diff.Hours : diff.Minutes > 0 ? diff.Minutes : diff.Seconds > 0 ? diff.Seconds : 0;
                        result = string.Format(format, input.ToString());
                        return result;
                    }
                }
                return "";
            }
            else
            {
                string retVal = string.Empty;
                // Measures the time from yourDate to the local clock. Subtract compares ticks
                // without converting DateTimeKind, so yourDate is expected in local time. A
                // yourDate later than now gives a negative span, which also passes the first test
                // below.
                TimeSpan diff = DateTime.Now.Subtract(yourDate);

                // The tests use increasing upper bounds, so the first one that holds picks the
                // unit. Each branch prints one component of the span (Seconds, Minutes, Hours or
                // Days), not a total. Months and years are whole days divided by 30 or 365, with
                // the remainder dropped. Examples: 3 h 20 min is over 60 minutes but within 24
                // hours, and Hours is 3, giving "3 giờ trước". 25 hours has Days 1, giving "hôm
                // qua" (yesterday). 95 days gives 95 / 30 = 3, so "3 tháng trước". 800 days gives
                // 800 / 365 = 2 years.
                if (diff <= TimeSpan.FromSeconds(60))
                    retVal = string.Format("{0} giây trước", diff.Seconds);
                else if (diff <= TimeSpan.FromMinutes(60))
                    retVal = (diff.Minutes > 1) ? string.Format("{0} phút trước", diff.Minutes) : "1 phút trước";
                else if (diff <= TimeSpan.FromHours(24))
                    retVal = (diff.Hours > 1) ? string.Format("{0} giờ trước", diff.Hours) : "1 giờ trước";
                else if (diff <= TimeSpan.FromDays(30))
                    retVal = (diff.Days > 1) ? string.Format("{0} ngày trước", diff.Days) : "hôm qua";
                else if (diff <= TimeSpan.FromDays(365))
                    retVal = (diff.Days > 30) ? string.Format("{0} tháng trước", diff.Days / 30) : "1 tháng trước";
                else
                    retVal = (diff.Days > 365) ? string.Format("{0} năm trước", diff.Days / 365) : "1 năm trước";
                return retVal;
            }
        }

        /// <summary>
        /// Maps an upper bound in seconds to a format string; the static constructor below fills
        /// it.
        /// </summary>
        static Dictionary<long, string> thresholds = new Dictionary<long, string>();
        static AuditFormatter()
        {
            // Units are in seconds: minute 60, hour 3600, day 86400. The largest finite bound, day
            // * 365 = 31,536,000, still fits in int, and long.MaxValue is the catch-all last
            // bound. Dictionary.Add throws on a duplicate key, so any new bound must differ from
            // these nine.
            int minute = 60, hour = 60 * minute, day = 24 * hour;
            thresholds.Add(minute, "{0} giây trước");
            thresholds.Add(minute * 2, "1 phút trước");
            thresholds.Add((long)(45 * minute), "{0} phút trước");
            thresholds.Add(120L * minute, "1 giờ trước");
            thresholds.Add(day, "{0} giờ trước");
            thresholds.Add(day * 2, "hôm qua");
            thresholds.Add(day * 30, "{0} ngày trước");
            thresholds.Add(day * 365, "{0} tháng trước");
            thresholds.Add(long.MaxValue, "{0} năm trước");
        }

        /// <summary>
        /// Đinh nghĩa tên bảng nghiệp vụ
        /// </summary>
        internal static string TransformTable(string table)
        {
            // The table name must match exactly, case-sensitively. Related tables, such as an
            // _INFO header and its _ITEM lines, share one label. For example,
            // "S04T_HOADONBAN_INFO" and "S04T_HOADONBAN_ITEM" both give "Hóa đơn bán" (sales
            // invoice), while "s04t_hoadonban_info" falls through to the default.
            switch (table)
            {
                case "sys_OmniConfig":
                case "sys_OmniOrder":
                    return "Bán hàng đa kênh";
                // The base counter table and its year, month and day variants all share the
                // auto-increment counter label.
                case "sys_Counter":
                case "sys_Counter_Nam":
                case "sys_Counter_Thang":
                case "sys_Counter_Ngay":
                    return "Bộ đếm tự tăng";
                case "sys_Report":
                    return "Thiết lập báo cáo";
                // User, group, ACL, i18n and every module table are grouped under the single
                // permissions label.
                case "sys_User":
                case "sys_GroupUser":
                case "sys_GroupAcl":
                case "sys_I18n":
                case "sys_ModuleMenu":
                case "sys_ModuleGrid":
                case "sys_ModuleControl":
                case "sys_ModuleControlExt":
                case "sys_Module":
                    return "Phân quyền";
                case "CompanyInfo":
                    return "Thông tin công ty";
                case "S00T_DonViTinh":
                    return "Đơn vị tính";
                case "S00T_HangHoa_Detail":
                case "S00T_HangHoa_DVT":
                case "S00T_MauSac":
                case "S00T_HangHoa":
                case "S00T_HangHoa_DongGoi":
                case "S00T_HangHoa_MaBo":
                case "S00T_Size":
                case "S00T_NhomHang":
                    return "Hàng hóa";
                case "S00T_DMGiaBan_Info":
                case "S00T_DMGiaBan_Item":
                    return "Bảng giá";
                case "S00T_DMKho":
                case "S00T_DMDayKho":
                case "S00T_DMKeKho":
                case "S00T_DMTangKho":
                case "S00T_DMViTriKho":
                    return "Thông tin kho hàng";
                case "S00T_KhachHang":
                case "S00T_DSDiaChi":
                case "S00T_DSLienHe":
                case "S00T_KhachHang_BG":
                case "S00T_NhomKH":
                case "S00T_NoiGiaoNhan":
                    return "Khách hàng/Nhà cung cấp/Nhân viên";
                case "S01T_PhieuNXCKho_INFO":
                case "S01T_PhieuCKhoCMa_INFO":
                case "S01T_PhieuCKhoCMa_ITEM":
                case "S01T_PhieuNXCKho_ITEM":
                    return "Nhập xuất chuyển kho";
                case "LG_DonHangVC_INFO":
                case "LG_DonHangVC_ITEM":
                    return "Đơn hàng VC";
                case "LG_KeHoachVC_INFO":
                case "LG_KeHoachVC_ITEM":
                    return "Kế hoạch VC";
                case "LG_LenhDieuXe_CPHI":
                case "LG_LenhDieuXe_INFO":
                case "LG_LenhDieuXe_ITEM":
                    return "Lệnh điều xe";
                case "LG_QuyetToanVC_CPHI":
                case "LG_QuyetToanVC_INFO":
                case "LG_QuyetToanVC_ITEM":
                    return "Quyết toán VC";
                case "LG_TuyenGH_INFO":
                    return "";
                case "LG_TuyenGH_ITEM":
                    return "";
                case "S00T_BoPhan":
                    return "Bộ phận";
                case "S00T_ChiNhanh":
                    return "Chi nhánh";
                case "S00T_ChiPhi":
                    return "Chi phí";
                case "S00T_CucHQ":
                    return "Chi cục HQ";
                case "S00T_DauXe_DMDau":
                case "S00T_DauXe_GiayTo":
                case "S00T_LoaiXe":
                case "S00T_DauXe":
                    return "Đầu xe";
                case "S00T_DKTien":
                case "S00T_DKCongNoCT":
                case "S00T_DKCongNoKH":
                    return "Công nợ ĐK";
                case "S00T_DMCongTrinh":
                    return "Công trình";
                case "S00T_HangTau":
                    return "Hãng tàu";
                case "S00T_HinhThucGH":
                    return "Hình thức giao hàng";
                case "S00T_LoaiTienTe":
                    return "Loại tiền tệ";
                case "S00T_TyGia":
                    return "Tỷ giá";
                case "S02T_PhieuDongGoi_INFO":
                case "S02T_PhieuDongGoi_ITEM":
                case "S02T_PhieuTongHop_INFO":
                case "S02T_PhieuTongHop_ITEM":
                    return "Phiếu đóng gói";
                case "S03T_DonDatHangMua_INFO":
                case "S03T_DonDatHangMua_ITEM":
                    return "Đơn hàng mua";
                case "S03T_HoaDonMua_INFO":
                case "S03T_HoaDonMua_ITEM":
                    return "Hóa đơn mua";
                case "S03T_PhieuTraHangNCC_INFO":
                case "S03T_PhieuTraHangNCC_ITEM":
                    return "Trả hàng NCC";
                case "S04T_DonDatHangBan_INFO":
                case "S04T_DonDatHangBan_ITEM":
                    return "Đơn hàng bán";
                case "S04T_HOADONBAN_ITEM":
                case "S04T_HOADONBAN_INFO":
                    return "Hóa đơn bán";
                case "S04T_PhieuTraHangKH_INFO":
                case "S04T_PhieuTraHangKH_ITEM":
                    return "Trả hàng KH";
                case "S05T_QuanLyNganQuy":
                    return "Ngân quỹ";
                case "S05T_ThuChiTien":
                case "S05T_ThuChiTien_CN":
                case "S05T_ThuChiTien_CTDC":
                case "S05T_ThuChiTien_KH":
                case "S05T_ThuChiTien_NQ":
                case "S05T_ThuChiTien_TM":
                    return "Thu chi";
                case "S06T_ThanhPham":
                case "S06T_DinhLuong":
                case "S06T_TinhDinhLuong_INFO":
                case "S06T_TinhDinhLuong_ITEM":
                    return "Định lượng";
                case "S07T_KhaiBaoMucChietKhau":
                    return "Mức CK";
                case "S07T_KhuyenMai_HoaDon":
                case "S07T_KhuyenMai_KhachHang":
                case "S07T_KhuyenMai_MaHang":
                case "S07T_ThuTuKhuyenMai":
                case "S07T_KhuyenMai_TangHang":
                case "S07T_KhuyenMai":
                    return "Khuyến mãi";
                // S00T_TheVip sits in this S07 group, so the VIP card table reads "Thẻ VIP" under
                // either prefix.
                case "S07T_LoaiTheVip":
                case "S00T_TheVip":
                case "S07T_TheVip":
                case "S07T_TheVip_GiaoDich":
                    return "Thẻ VIP";
                case "S08T_LenhGiaCong_INFO":
                case "S08T_LenhGiaCong_ITEM":
                    return "Lệnh gia công";
                case "S08T_PhieuNXCFLGC_INFO":
                case "S08T_PhieuNXCFLGC_ITEM":
                    return "Chuyển kho chuyển mã";
                case "S08T_PhieuQuyetToan_INFO":
                case "S08T_PhieuQuyetToan_ITEM":
                    return "Quyết toán";
                case "S09T_HopDong_INFO":
                case "S09T_HopDong_ITEM":
                    return "Hợp đồng";
                case "S10T_CongNoCT_PhaiThu":
                case "S10T_CongNoCT_PhaiTra":
                    return "Công nợ";
                case "S10T_SoHangHoa":
                case "S10T_SoTongHop":
                case "S10T_SoVanTai":
                    return "Sổ cái";
                // Any other name, including null, is returned unchanged.
                default:
                    return table;
            }
        }

        /// <summary>
        /// Phân tích chuỗi agent
        /// </summary>
        internal static string FormatAgent(string raw)
        {
            // Null, empty or whitespace-only input gives an empty string. Otherwise surrounding
            // whitespace is removed before matching.
            if (string.IsNullOrWhiteSpace(raw)) return string.Empty;
            var agent = raw.Trim();

            // Postman is tested first and returned by itself. Every test in this method is a
            // case-insensitive substring search.
            if (agent.IndexOf("PostmanRuntime", StringComparison.OrdinalIgnoreCase) >= 0)
                return "Postman";

            // Only agents carrying one of these browser markers are classified. Anything else,
            // such as a bare client-library name, reaches the end and is returned trimmed but
            // otherwise as given.
            if (agent.IndexOf("Mozilla/", StringComparison.OrdinalIgnoreCase) >= 0 ||
                agent.IndexOf("AppleWebKit", StringComparison.OrdinalIgnoreCase) >= 0 ||
                agent.IndexOf("Gecko", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // OS tests run from most to least specific. "Windows NT 10.0" is sent by both
                // Windows 10 and 11, so they share one label, and plain "Windows" is reached only
                // after the versioned checks. iPhone and iPad are tested before macOS because
                // their agents also contain "Mac OS". Android is tested before Linux because
                // Android agents also contain "Linux".
                string os = "Other";
                if (agent.IndexOf("Windows NT 10.0", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    agent.IndexOf("Windows 10", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    agent.IndexOf("Windows 11", StringComparison.OrdinalIgnoreCase) >= 0) os = "Windows 10/11";
                else if (agent.IndexOf("Windows NT 6.3", StringComparison.OrdinalIgnoreCase) >= 0) os = "Windows 8.1";
                else if (agent.IndexOf("Windows NT 6.1", StringComparison.OrdinalIgnoreCase) >= 0) os = "Windows 7";
                else if (agent.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) >= 0) os = "Windows";
                else if (agent.IndexOf("iPhone", StringComparison.OrdinalIgnoreCase) >= 0) os = "iPhone";
                else if (agent.IndexOf("iPad", StringComparison.OrdinalIgnoreCase) >= 0) os = "iPad";
                else if (agent.IndexOf("Android", StringComparison.OrdinalIgnoreCase) >= 0) os = "Android";
                else if (agent.IndexOf("Macintosh", StringComparison.OrdinalIgnoreCase) >= 0 ||
                         agent.IndexOf("Mac OS", StringComparison.OrdinalIgnoreCase) >= 0) os = "macOS";
                else if (agent.IndexOf("Linux", StringComparison.OrdinalIgnoreCase) >= 0) os = "Linux";

                // Browser tests follow the same rule: Edge and Opera agents also contain
                // "Chrome/", and Chrome agents also contain "Safari/", so the more specific tokens
                // must come first. Example: an agent with "Windows NT 10.0", "Chrome/" and
                // "Safari/" but no "Edg/" or "OPR/" gives "Chrome (Windows 10/11)".
                string br = "Browser";
                if (agent.IndexOf("Edg/", StringComparison.OrdinalIgnoreCase) >= 0 ||
                    agent.IndexOf("Edge/", StringComparison.OrdinalIgnoreCase) >= 0) br = "Edge";
                else if (agent.IndexOf("OPR/", StringComparison.OrdinalIgnoreCase) >= 0 ||
                         agent.IndexOf("Opera", StringComparison.OrdinalIgnoreCase) >= 0) br = "Opera";
                else if (agent.IndexOf("Chrome/", StringComparison.OrdinalIgnoreCase) >= 0 ||
                         agent.IndexOf("CriOS/", StringComparison.OrdinalIgnoreCase) >= 0) br = "Chrome";
                else if (agent.IndexOf("Firefox/", StringComparison.OrdinalIgnoreCase) >= 0 ||
                         agent.IndexOf("FxiOS/", StringComparison.OrdinalIgnoreCase) >= 0) br = "Firefox";
                else if (agent.IndexOf("Safari/", StringComparison.OrdinalIgnoreCase) >= 0) br = "Safari";

                // Any part left unmatched keeps its default, so a Mozilla agent with no known OS
                // or browser token gives "Browser (Other)".
                return br + " (" + os + ")";
            }
            return agent;
        }
    }
}
