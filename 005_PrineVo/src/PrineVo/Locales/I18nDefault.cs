/*
 * Holds the built-in fallback texts that I18nProvider.Get uses as its last source, after the local
 * LiteDB repository and the remote sys_I18n table both return an empty result. A key found here
 * with non-empty text is then saved in the background to both repositories, so later lookups for
 * it are served locally. I18nProvider.WithDefault adds more entries at run time under a "Main."
 * prefix, so this dictionary is shared, mutable state even though the field itself is readonly.
 */
using System.Collections.Generic;

namespace PrineVo.Locales
{
    /// <summary>
    /// Keys are matched exactly as passed to Get, with the dictionary's default case-sensitive
    /// comparison and no prefix added, so "msg.caption" matches only a request for "msg.caption".
    /// Values are returned as stored, keeping spaces such as the leading one in "msg.helpText".
    /// WithDefault uses Add, so supplying a key whose "Main."-prefixed form is already present
    /// throws ArgumentException; the entries here carry no "Main." prefix. When a fallback is saved
    /// remotely, a dotted key such as "msg.caption" is split at the dot into form "msg" and code
    /// "caption".
    /// </summary>
    public static class I18nDefault
    {
        /// <summary>
        /// Store value for default language not in translation key default
        /// </summary>
        public static readonly IDictionary<string, string> Store = new Dictionary<string, string>()
        {
            { "lblCNCustom" , @"Mặc định"},
            { "lblCN1HeThong" , @"Hệ Thống"},
            { "lblCN2DanhMuc" , @"Danh Mục"},
            { "lblCN5BanHang" , @"Bán Hàng"},
            { "lblCN6MuaHang" , @"Mua Hàng"},
            { "lblCN9CongNo" , @"Công Nợ"},
            { "lblCN7Kho" , @"Tồn Kho"},
            { "lblCN4ThuChiTien" , @"Thu Chi"},
            { "lblCN3KhuyenMai" , @"Khyến Mãi"},
            { "lblCN8QuanTri" , @"Quản Trị"},
            { "lblCN10GiaCong" , @"Gia Công"},
            { "lblCN13TaiChinh" , @"Tài chính"},
            { "lblCN14SanXuat" , @"Sản xuất"},
            { "lblCN12CamDo" , @"Cầm đồ"},
            { "lblCN11VanTai" , @"Vận Tải"},
            { "lblS01ShowDashboard" , @"Dashboard" },
            { "lblS01ShowCalendar" , @"Nhắc nhở" },
            { "lblS01Activity" , @"Activity" },
            { "lblS501_ThongTinCongTy" , @"Thông tin công ty" },
            { "lblS502_DanhSoChungTu" , @"Đánh số chứng từ" },
            { "lblS503_NhapDuLieu" , @"Nhập dữ liệu" },
            { "lblS510_NhatKyHT" , @"Nhật ký hệ thống" },
            { "lblS506_LuuTruDL" , @"Sao lưu dữ liệu" },
            { "lblS507_PhucHoiDL" , @"Phục hồi dữ liệu" },
            { "lblS505_ThanhLy" , @"Thanh lý dữ liệu" },
            { "lblS508_DangKyBQ" , @"Bản quyền" },
            { "lblS513_DoiLogo" , @"Tự động sao lưu" },
            { "lblS514_DonViTrienKhai" , @"Cập nhật dữ liệu" },
            { "lblS515_HoTroKH" , @"Hỗ trợ Khách hàng" },
            { "lblS516_HDSD" , @"Hướng dẫn" },
            { "lblS510_KhoaSo" , @"Khóa sổ Chứng từ" },
            { "AD_KyTaiChinh" , @"Kỳ tài chính"},
            { "lblsys_Approvers" , @"Khai báo xét duyệt"},
            { "lblsys_ApprovalPolicies" , @"Danh sách duyệt"},
            { "lblSoDuTien" , @"Số dư tiền đầu kỳ"},
            { "lblS00_3DKCongNo" , @"Công nợ đầu kỳ"},
            { "lblS514_ThietLap" , @"Thiết lập"},
            { "lbl_KetchuyenSoDu" , @"Kết chuyển số dư"},
            { "lblS504_PhanQuyen" , @"Phân quyền"},
            { "lblS111_AutoBackup" , @"Tự động sao lưu"},
            { "lblS513_SendMailReport" , @"Tự động gửi Báo cáo qua email"},
            { "lblS513_ReportOnline" , @"Báo cáo Online"},
            {"msg.checkSuccess", @"Kiểm tra thành công !"},
            {"msg.updateSuccess", @"Lưu thành công !"},
            {"msg.caption", @"Thông Báo"},
            {"msg.confirmClose", @"Dữ liệu đã thay đổi, bạn có muốn thoát không ?"},
            {"msg.content", @"Message"},
            {"msg.fileNotFound", @"Không tìm thấy file" },
            {"msg.exists", @"Đã tồn tại " },
            {"msg.updateFail", @"Lưu thất bại!" },
            {"msg.deleteFail", @"Xóa thất bại!" },
            {"msg.deleteSuccess", @"Xóa thành công!" },
            {"msg.confirmDelete", @"Bạn có chắc muốn xoá " },
            {"msg.notSupport", @"Không hỗ trợ tính năng này, vui lòng liên hệ Sydara để được hỗ trợ. !" },
            {"msg.accessDenied", @"Bạn không có quyền truy cập chức năng này. " },
            {"msg.loadDataFail", @"Không lấy được dữ liệu " },
            {"msg.maintenance", @"Đang bảo trì" },
            {"msg.supportText", @"Gửi id và mật khẩu ultraviewer tới Sydara qua cửa sổ chat để được hỗ trợ" },
            {"msg.helpText", @" (Nhấn F1 để xem hướng dẫn)" },
            {"msg.refExists", @"Đã có chứng từ liên quan vui lòng vào bảng kê -> mở rộng -> chứng từ liên quan để kiểm tra lại " },
            {"msg.bomExists", @"Đã tạo BOM cho mã thành phẩm này" },
            {"msg.qtsxExists", @"Đã tạo QTSX cho mã thành phẩm này " },

        };
    }
}
