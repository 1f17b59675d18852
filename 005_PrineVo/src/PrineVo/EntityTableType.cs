/*
 * Gives each entity table a fixed numeric code and names the three kinds of entity change.
 */
namespace PrineVo
{
    /// <summary>
    /// Values are explicit and not contiguous. AuditQueueProcessor casts an integer stored with
    /// each queued audit item to this type, so existing members need to keep their numbers.
    /// </summary>
    public enum EntityTableType
    {
        sys_Notify = 10,
        sys_User = 20,
        sys_GroupUser = 21,
        sys_List = 22,
        sys_ModuleMenu = 23,
        sys_Module = 24,
        sys_ModuleControl = 25,
        S00T_HeThong = 26,
        S00T_DMCongTrinh = 101,
        S00T_DMGiaBan_Info = 102,
        S00T_DMGiaBan_Item = 103,
        S00T_DMKho = 104,
        S00T_DonViTinh = 105,
        S00T_DSDiaChi = 106,
        S00T_HangHoa = 107,
        S00T_KhachHang = 108,
        S00T_NhomHang = 109,
        S00T_NhomKH = 110,
        S00T_HangHoa_MaBo = 111,
        S00T_LoaiGC = 112,
        sys_ApprovalPolicies = 113,
        S01T_PhieuNXCKho_INFO = 201,
        S02T_PhieuDongGoi_INFO = 202,
        S03T_DonDatHangMua_INFO = 301,
        S03T_HoaDonMua_INFO = 302,
        S03T_PhieuTraHangNCC_INFO = 303,
        S04T_DonDatHangBan_Info = 401,
        S04T_HOADONBAN_INFO = 402,
        S04T_PhieuTraHangKH_INFO = 404,
        S05T_ThuChiTien = 501,
        S04T_HOADONBAN_ITEM = 601,
        S04T_DonDatHangBan_ITEM = 602,
        S10T_CongNoCT_PhaiThu = 901,
        S04V_SL_DonHangBan = 902,
    }

    public enum EntityChangeAction
    {
        Created = 0,
        Updated = 1,
        Deleted = 2,
    }
}
