/*
 * Computes an adjusted price from the current one, then clamps it at zero and rounds it;
 * BangGiaGiaItem holds one item and unit price.
 */
using EvteRo.Lookup.Handlers;
using WelteRex;
using PrineVo;
using PrineVo.AuditLog;
using PrineVo;
using NLog;
using System;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    public static class BangGiaDieuChinh
    {
        public static double TinhGiaMoi(double giaHienTai, BangGiaKieuDieuChinh kieu, double giaTri, double lamTron = 0)
        {
            // An unlisted adjustment kind leaves the price unchanged but still rounded.
            double moi = giaHienTai;
            switch (kieu)
            {
                case BangGiaKieuDieuChinh.TangTien: moi = giaHienTai + giaTri; break;
                case BangGiaKieuDieuChinh.GiamTien: moi = giaHienTai - giaTri; break;
                // Percent adjustment, e.g. 10000 raised by 10 gives 11000.
                case BangGiaKieuDieuChinh.TangPhanTram: moi = giaHienTai + giaHienTai * giaTri / 100; break;
                case BangGiaKieuDieuChinh.GiamPhanTram: moi = giaHienTai - giaHienTai * giaTri / 100; break;
                case BangGiaKieuDieuChinh.DatGia: moi = giaTri; break;
            }
            return LamTron(moi, lamTron);
        }

        public static double LamTron(double gia, double lamTron = 0)
        {
            if (gia < 0) gia = 0;
            // Rounds to the nearest multiple of lamTron with halves away from zero: with 100,
            // 12340 becomes 12300 and 12350 becomes 12400.
            if (lamTron > 0) gia = Math.Round(gia / lamTron, MidpointRounding.AwayFromZero) * lamTron;
            return Math.Round(gia, 4);
        }
    }

    public class BangGiaGiaItem
    {
        public string MaHang { get; set; }
        public string MaDVT { get; set; }
        public decimal Gia1 { get; set; }
    }
}
