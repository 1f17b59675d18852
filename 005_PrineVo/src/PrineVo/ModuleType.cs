/*
 * Module identifiers with explicit values; declaration order does not follow value order, so go by
 * each number, not by position.
 */
namespace PrineVo
{
    public enum ModuleType
    {
        None = -1,


        lblCNCustom = 100,

        /* Module ID for lblControlName_Text */
        lblCN1HeThong = 1,
        lblCN2DanhMuc = 2,
        lblCN5BanHang = 3,
        lblCN6MuaHang = 4,
        lblCN9CongNo = 5,
        lblCN7Kho = 6,
        lblCN4ThuChiTien = 7,
        lblCN3KhuyenMai = 8,
        lblCN8QuanTri = 9,
        lblCN10GiaCong = 10,
        lblCN13TaiChinh = 11,
        lblCN14SanXuat = 12,
        lblCN12CamDo = 13,
        lblCN11VanTai = 14
    }
}
