/*
 * Report lookup targets; NhaCungCap is an alias of NhaCC, both 1.
 */
namespace PrineVo.Reports
{
    public enum LookupType
    {
        NhanVien, NhaCC, DoiTuong, BoPhan, KhachHang, Kho
        , NhomHang, HangHoa, DuAn, HopDong
        , VanChuyen, NhaCungCap = NhaCC
    }
}
