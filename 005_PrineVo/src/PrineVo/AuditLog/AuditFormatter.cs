/*
 * Turns raw audit values into Vietnamese display text: Transform renders how long ago a DateTime
 * was, TransformTable maps a database table name to the label of its module, and FormatAgent
 * condenses a user-agent string to "Browser (OS)". All three are static and none of them writes
 * shared state, so they can be called in any order. The static constructor fills the thresholds
 * dictionary once, before the class is first used. Input that no rule recognises passes through:
 * an unknown table name comes back unchanged, and a non-browser agent comes back trimmed.
 */
using NLog;
using System;
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    public class AuditFormatter
    {
        /// <summary>
        /// Holds long keys, each paired with a format string; the static constructor fills it once
        /// and nothing else in this class writes to it.
        /// </summary>
        static Dictionary<long, string> thresholds = new Dictionary<long, string>();
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every key must stay distinct. With SECOND =
        /// 60, MINUTE = 3600 and HOUR = 86400, the keys come out as 60, 120, 2700, 7200, 86400,
        /// 172800, 2592000, 31536000 and long.MaxValue.
        /// </summary>
        static AuditFormatter()
        {
            int SECOND = 60;
            int MINUTE = 60 * SECOND;
            int HOUR = 24 * MINUTE;

            thresholds.Add(60, "{0} giây trước");                   // * below 60 seconds
            thresholds.Add(SECOND * 2, "1 phút trước");             // * 1 minute before threshold
            thresholds.Add(SECOND * 45, "{0} phút trước");          // * below 45 minutes
            thresholds.Add(SECOND * 120, "1 giờ trước");            // * 1 hour before threshold
            thresholds.Add(HOUR, "{0} giờ trước");                  // * below 24 hours
            thresholds.Add(HOUR * 2, "hôm qua");                    // * 1 day before threshold
            thresholds.Add(HOUR * 30, "{0} ngày trước");            // * below 30 days
            thresholds.Add(HOUR * 365, "{0} tháng trước");          // * below 1 year
            thresholds.Add(long.MaxValue, "{0} năm trước");         // * above 1 years
        }
        /// <summary>
        /// Takes DateTime.Now minus yourDate and picks the first band the span fits: up to 60
        /// seconds, 60 minutes, 24 hours, 30 days or 365 days, otherwise years. Each bound is
        /// inclusive. Within a band it formats a single TimeSpan component rather than the total,
        /// so 2 hours 40 minutes gives Hours = 2. yourDate is compared with local time.
        /// </summary>
        internal static string Transform (DateTime yourDate)
        {
            string ret = string.Empty;
            // A yourDate later than now gives a negative span, which is below every bound and so
            // lands in the seconds branch.
            var currentTime = DateTime.Now.Subtract(yourDate);
            TimeSpan time = currentTime;
            if (time <= TimeSpan.FromSeconds(60))
            {
                // Seconds is the seconds component of the span, so 45 seconds ago gives 45.
                ret = string.Format("{0} giây trước", currentTime.Seconds);
            }
            else if (time <= TimeSpan.FromMinutes(60))
            {
                // A Minutes component of 0 or 1 takes the fixed one-minute phrase; 150 seconds has
                // Minutes = 2 and is formatted with 2.
                ret = currentTime.Minutes > 1 ? string.Format("{0} phút trước", currentTime.Minutes) : "1 phút trước";
            }
            else if (time <= TimeSpan.FromHours(24))
            {
                // 90 minutes has Hours = 1 and takes the fixed one-hour phrase, while 5 hours 10
                // minutes gives 5.
                ret = currentTime.Hours > 1 ? string.Format("{0} giờ trước", currentTime.Hours) : "1 giờ trước";
            }
            else if (time <= TimeSpan.FromDays(30))
            {
                // A single whole day (for example 36 hours, Days = 1) takes the fixed phrase with
                // no number; 10 days gives 10.
                ret = currentTime.Days > 1 ? string.Format("{0} ngày trước", currentTime.Days) : "hôm qua";
            }
            else if (time <= TimeSpan.FromDays(365))
            {
                // Months are whole days divided by 30 with integer division, so 75 days gives 2. A
                // span of 30 days plus some hours has Days = 30 and takes the fixed one-month
                // phrase.
                ret = currentTime.Days > 30 ? string.Format("{0} tháng trước", (currentTime.Days / 30)) : "1 tháng trước";
            }
            else
            {
                // Years are whole days divided by 365 with integer division, so 800 days gives 2.
                ret = currentTime.Days > 365 ? string.Format("{0} năm trước", currentTime.Days / 365) : "1 năm trước";
            }
            return ret;
        }


        /// <summary>
        /// Maps a table name to the display label of its module, with many tables sharing one
        /// label. A C# string switch compares ordinally and case-sensitively, so each spelling must
        /// be listed separately. A null table reaches the default branch and is returned as null.
        /// </summary>
        public static string TransformTable(string table)
        {
            switch (table)
            {
                case "sys_OmniConfig":
                case "sys_OmniOrder":
                    return "Bán hàng đa kênh";

                case "sys_Counter":
                case "sys_Counter_Nam":
                case "sys_Counter_Thang":
                case "sys_Counter_Ngay":
                    return "Bộ đếm tự tăng";

                case "sys_Report":
                    return "Thiết lập báo cáo";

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

                // These two tables map to an empty string instead of falling through to the
                // default, so the caller gets "" rather than the table name.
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
                // This is the same name in different letter case; the case-sensitive switch would
                // not match it through the line above.
                case "S04T_DonDatHangBan_Info":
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
                // Unknown names are returned as given, including ones that differ only in case
                // from a listed name.
                default:
                    return table;
            }

        }

        /// <summary>
        /// Reduces a user-agent header to a short label: Postman clients become "Postman",
        /// browser-like agents become "Browser (OS)", and anything else is returned trimmed. Null,
        /// empty or whitespace input gives an empty string. Every test is a case-insensitive
        /// substring search, so when an agent contains several tokens, the order of the checks
        /// decides the result.
        /// </summary>
        internal static string FormatAgent(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) return string.Empty;
            var ua = raw.Trim();

            // Postman / API client
            if (ua.IndexOf("PostmanRuntime", StringComparison.OrdinalIgnoreCase) >= 0)
                return "Postman";

            // Browser-based (Mozilla/ Gecko / WebKit...) -> parse OS + Browser
            var isBrowser = ua.IndexOf("Mozilla/", StringComparison.OrdinalIgnoreCase) >= 0
                || ua.IndexOf("Gecko", StringComparison.OrdinalIgnoreCase) >= 0
                || ua.IndexOf("AppleWebKit", StringComparison.OrdinalIgnoreCase) >= 0;

            // Any one of the three tokens is enough to count as a browser; an agent with none of
            // them goes to the trimmed fallback.
            if (isBrowser)
            {
                // OS detection (desktop + mobile)
                string os = "Other";
                // The bare "Windows" test comes after the specific NT versions, so "Windows NT
                // 6.1" yields Windows 7 and any other NT version yields plain Windows. iPhone and
                // iPad come before macOS because their agents also carry "Mac OS X". Android comes
                // before Linux because Android agents also contain "Linux".
                if (ua.IndexOf("Windows NT 10.0", StringComparison.OrdinalIgnoreCase) >= 0
                    || ua.IndexOf("Windows 10", StringComparison.OrdinalIgnoreCase) >= 0
                    || ua.IndexOf("Windows 11", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "Windows 10/11";
                else if (ua.IndexOf("Windows NT 6.3", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "Windows 8.1";
                else if (ua.IndexOf("Windows NT 6.1", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "Windows 7";
                else if (ua.IndexOf("Windows", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "Windows";
                else if (ua.IndexOf("iPhone", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "iPhone";
                else if (ua.IndexOf("iPad", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "iPad";
                else if (ua.IndexOf("Android", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "Android";
                else if (ua.IndexOf("Macintosh", StringComparison.OrdinalIgnoreCase) >= 0 || ua.IndexOf("Mac OS", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "macOS";
                else if (ua.IndexOf("Linux", StringComparison.OrdinalIgnoreCase) >= 0)
                    os = "Linux";

                // Browser detection (order matters: Edge before Chrome)
                string browser = "Browser";
                // Edge and Opera agents also carry "Chrome/", and Chrome agents carry "Safari/",
                // so Safari is tested last. An agent like "Mozilla/5.0 (Windows NT 10.0)
                // AppleWebKit ... Chrome/... Safari/..." stops at the Chrome test.
                if (ua.IndexOf("Edg/", StringComparison.OrdinalIgnoreCase) >= 0 || ua.IndexOf("Edge/", StringComparison.OrdinalIgnoreCase) >= 0)
                    browser = "Edge";
                else if (ua.IndexOf("OPR/", StringComparison.OrdinalIgnoreCase) >= 0 || ua.IndexOf("Opera", StringComparison.OrdinalIgnoreCase) >= 0)
                    browser = "Opera";
                else if (ua.IndexOf("Chrome/", StringComparison.OrdinalIgnoreCase) >= 0 || ua.IndexOf("CriOS/", StringComparison.OrdinalIgnoreCase) >= 0)
                    browser = "Chrome";
                else if (ua.IndexOf("Firefox/", StringComparison.OrdinalIgnoreCase) >= 0 || ua.IndexOf("FxiOS/", StringComparison.OrdinalIgnoreCase) >= 0)
                    browser = "Firefox";
                else if (ua.IndexOf("Safari/", StringComparison.OrdinalIgnoreCase) >= 0)
                    browser = "Safari";

                // The agent above gives "Chrome (Windows 10/11)"; anything not recognised stays
                // "Browser" or "Other".
                return $"{browser} ({os})";
            }

            // Fallback: giữ nguyên
            return ua;
        }
    }
}
