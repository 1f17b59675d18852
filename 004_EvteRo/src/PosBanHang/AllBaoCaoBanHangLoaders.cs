/*
 * Declares sales report loaders, each a BaoCaoLoader subclass tagged with a MenuForm attribute and
 * overriding ReportDef to configure the supplied ReportDef through one chain of calls. Each chain
 * names a stored procedure with WithStore, passes three flags to WithSystemParam and lists the
 * columns to subtotal. Some chains also add grouping and filter parameters. The loaders share no
 * state with each other.
 */
using PrineVo;
using PrineVo.Reports;
using System;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Declares no members; the report loaders are the separate classes below.
    /// </summary>
    internal class AllBaoCaoBanHangLoaders
    {
    }

    [MenuForm("lblS231_BCTongHopTheoHoaDon", "S10F_BCTongHopNhaHang")]
    public class BcTongHopHoaDonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Groups by TenThuNgan and then ID2, and subtotals seven amount columns; unlike the
            // other loaders, the first two WithSystemParam flags are false.
            report.WithStore("S00S_BaoCaoTongHop")
                .WithSystemParam(false, false, true)
                .WithSubTotalCols("SoLuong", "ThanhTien", "CK", "CKTienHang", "CKHoaDon", "TienThue", "Total")
                .WithGroupBy("TenThuNgan", "ID2")
                .AddSystemDate("FromDate", true)
                .AddSystemDate("ToDate", false, true)
                .ComboNhanVien("MaNV", "Nhân viên", addEmpty: true)
                .AddHidden("TimKiemTheoGio", SqlDbType.BigInt, false)
                .AddHidden("GioTu", SqlDbType.Int, 0)
                .AddHidden("PhutTu", SqlDbType.Int, 0)
                .AddHidden("GioDen", SqlDbType.Int, 0)
                .AddHidden("PhutDen", SqlDbType.Int, 0);
        }
    }

    [MenuForm("lblS212_BCBanHangNhomKH", "S10F_BC_BanHangNhomTheoKH")]
    public class BcBanHangNhomKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_BanHangNhomTheoKH")
                .WithSystemParam(true, true, true)
                .WithGroupBy("NhomKH", "MaKH")
                .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "TienCKHoaDon", "ThueGTGT", "TongTien")
                .WithShowOnGroup("TenHang", "TenNhom", 1)
                .WithShowOnGroup("TenHang", "TenKH", 2)

                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboMaHang("MaHang", "Hàng hóa", "", true)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .ComboNhomKH("MaNhom", "Nhóm khách hàng", "", true)
                .AddComboInt("Type", "Xem theo đơn vị tính", () => DbFuncs.DtCodeName("0", "ĐVT Cơ bản", "1", "ĐVT Xuất bán"), SqlDbType.Int);
        }
    }

    [MenuForm("S04R_DoanhSo_Nhom", "S04R_DoanhSo_Nhom")]
    public class S04R_DoanhSo_Nhom : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Only this loader passes false as the third WithSystemParam flag, and its Type
            // parameter is fixed at 0.
            report.WithStore("S04R_DoanhSo_Nhom")
                .WithSystemParam(true, true, false)
                .WithSubTotalCols("SoLuong", "ThanhTien")

                .AddHidden("Type", SqlDbType.Int, 0);
        }
    }

    [MenuForm("lblS225_BCTongHopDoanhThuNgay", "S10F_BC_TongHopDoanhThuNgay")]
    public class BcTongHopDThuNgayLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_TongHopDoanhThuNgay")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "PhaiThu", "PhaiTra");
        }
    }

    [MenuForm("lblS213_THHangXuatTra", "S10F_BC_TongHopHangXuatTraTuKH")]
    public class BcTongHopXuatTraKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_TongHopHangXuatTraTuKH")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "TienVon", "DoanhThu", "ThueGTGT", "TongTien")

                .AddHidden("Type", SqlDbType.Int, 1)

                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .ComboMaHang("MaHang", "Hàng hóa", "", true)
                ;
        }
    }
}
