/*
 * Turns an audit timestamp into short Vietnamese relative-time text, such as "5 minutes ago", and
 * maps a table or entity name to the Vietnamese caption of the module it belongs to.
 * AuditLogs.FetchAudit calls both methods for every audit row it reads, filling the ThoiGian and
 * Content columns. Transform checks fixed time bands from one minute up to one year.
 * TransformTable is a single string switch whose default passes the input through.
 */
using System;
using System.Collections.Generic;

namespace PrineVo.AuditLog
{
    class AuditFormatter
    {
        static Dictionary<long, string> thresholds = new Dictionary<long, string>();

        static AuditFormatter()
        {
            int minute = 60;
            int hour = 60 * minute;
            int day = 24 * hour;
            thresholds.Add(60, "{0} giây trước");
            thresholds.Add(minute * 2, "1 phút trước");
            thresholds.Add(45 * minute, "{0} phút trước");
            thresholds.Add(120 * minute, "1 giờ trước");
            thresholds.Add(day, "{0} giờ trước");
            thresholds.Add(day * 2, "hôm qua");
            thresholds.Add(day * 30, "{0} ngày trước");
            thresholds.Add(day * 365, "{0} tháng trước");
            thresholds.Add(long.MaxValue, "{0} năm trước");
        }

        /// <summary>
        /// Returns the relative text for how long ago yourDate was, measured against the local
        /// clock at the moment of the call, so the same input yields different text as time passes.
        /// </summary>
        internal static string Transform(DateTime yourDate)
        {
            var noYears = false;
            if (noYears)
            {
                long delta = (DateTime.Now.Ticks - yourDate.Ticks) / TimeSpan.TicksPerSecond;
                foreach (long threshold in thresholds.Keys)
                {
                    if (delta < threshold)
                    {
                        TimeSpan ts = new TimeSpan(DateTime.Now.Ticks - yourDate.Ticks);
                        string timeAgoMsg = thresholds[threshold];
                        int timeSince =
                            ts.Days > 365
                                ? ts.Days / 365
                                : ts.Days > 0
                                    ? ts.Days
                                    : ts.Hours > 0
                                        ? ts.Hours
                                        : ts.Minutes > 0
                                            ? ts.Minutes
                                            : ts.Seconds > 0
                                                ? ts.Seconds
                                                : 0;
                        return String.Format(timeAgoMsg, timeSince.ToString());
                    }
                }

                return "";

            }
            else
            {
                // Every branch below assigns str, so the empty start value is never returned.
                var str = string.Empty;
                // Now minus the date gives a positive span for a past date; a date later than now
                // gives a negative span, which is not above 60 seconds and so falls into the first
                // band.
                var t = DateTime.Now.Subtract(yourDate);
                // Bands are tried from shortest to longest and each upper limit is inclusive, so a
                // span of exactly 60 minutes still counts as minutes, not hours.
                if (t <= TimeSpan.FromSeconds(60))
                {
                    // Seconds is the seconds component of the span, so 45.8 seconds prints 45.
                    str = string.Format("{0} giây trước", t.Seconds);
                }
                else if (t <= TimeSpan.FromMinutes(60))
                {
                    // Minutes is the minute component, not the total: 5 minutes 50 seconds prints
                    // 5, while a component of 0 or 1, for example at 90 seconds, gives the fixed
                    // one-minute text.
                    str = t.Minutes > 1 ? String.Format("{0} phút trước", t.Minutes) : "1 phút trước";
                }
                else if (t <= TimeSpan.FromHours(24))
                {
                    // Only the hour component counts: 3 hours 40 minutes prints 3 hours, and 1
                    // hour 30 minutes has Hours 1 and so gives the fixed one-hour text.
                    str = t.Hours > 1 ? String.Format("{0} giờ trước", t.Hours) : "1 giờ trước";
                }
                else if (t <= TimeSpan.FromDays(30))
                {
                    // A span of 1 day 5 hours has Days 1 and reads "hôm qua" (yesterday); 10 days
                    // 2 hours prints 10 days.
                    str = t.Days > 1 ? String.Format("{0} ngày trước", t.Days) : "hôm qua";
                }
                else if (t <= TimeSpan.FromDays(365))
                {
                    // Months are whole 30-day blocks: 75 days gives 75 / 30 = 2 months, and a span
                    // just over 30 days has Days 30, which is not above 30, so it gets the fixed
                    // one-month text.
                    str = t.Days > 30 ? String.Format("{0} tháng trước", t.Days / 30) : "1 tháng trước";
                }
                else
                {
                    // Years are whole 365-day blocks with no leap-year adjustment: 800 days gives
                    // 800 / 365 = 2 years, and Days exactly 365 gives the fixed one-year text.
                    str = t.Days > 365 ? String.Format("{0} năm trước", t.Days / 365) : "1 năm trước";
                }

                return str;
            }
        }

        /// <summary>
        /// Maps a table or entity name to its Vietnamese module caption. Related tables, such as an
        /// INFO header table and its ITEM lines, share one caption. Matching is exact and
        /// case-sensitive, as with any C# string switch.
        /// </summary>
        internal static string TransformTable(string table)
        {
            // there are multiple same table
            switch (table)
            {
                // FetchAudit passes EntityTableType member names here, so renaming either an enum
                // member or a case label stops that entity from getting its caption.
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

                // Stock transfer headers and lines, including the code-changing transfer tables,
                // all share one caption.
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
                    // These two route tables map to an empty caption instead of passing their name
                    // through.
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
            }
            // Any name not listed, including the plain number text that an undefined
            // EntityTableType value turns into, comes back unchanged.
            return table;
        }
    }
}
