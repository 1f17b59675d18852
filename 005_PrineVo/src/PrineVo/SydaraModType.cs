/*
 * Module identifiers. None is -1 and lblCN1HeThong is 0; every other member is a distinct power of
 * two, from 1 up to 1024.
 */
namespace PrineVo
{
    public enum SydaraModType
    {
        None = -1,
        lblCN1HeThong = 0,
        lblCN2DanhMuc = 1,
        lblCN5BanHang = 2,
        lblCN6MuaHang = 4,
        lblCN9CongNo = 8,
        lblCN7Kho = 16,
        lblCN4ThuChiTien = 32,
        lblCN3KhuyenMai = 64,
        lblCN8QuanTri = 128,
        lblCN10GiaCong = 256,
        lblCN11VanTai = 512,
        lblCN12CamDo = 1024
    }
}
