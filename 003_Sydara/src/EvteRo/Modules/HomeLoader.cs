/*
 * Implements IHomeLoader by passing each call straight to a static PosBaoCao method. The dashboard
 * receives whatever DataTable that method returns, with no caching or reshaping.
 */
using System;
using System.Data;
using TalriRo.Home;
using EvteRo;

namespace EvteRo.Modules
{
    public class HomeLoader : IHomeLoader
    {
        public DataTable GetCalendar(DateTime dt) => PosBaoCao.GetCalendar(dt);
        public DataTable HomeChiPhiNgay(bool thang = false) => PosBaoCao.HomeChiPhiNgay(thang);
        public DataTable HomeDoanhThu() => PosBaoCao.HomeDoanhThu();
        public DataTable HomeNhapHang() => PosBaoCao.HomeNhapHang();
        public DataTable HomeDoanhThuNgay(bool thang = false) => PosBaoCao.HomeDoanhThuNgay(thang);
        public DataTable TopMatHang() => PosBaoCao.TopMatHang();
        public DataTable ChiPhiMucPhi() => PosBaoCao.ChiPhiMucPhi();
        /// <summary>
        /// Fixes the arguments at top = 10 and type = 2. PosBaoCao then limits the report to today
        /// by passing the current time as both range bounds.
        /// </summary>
        public DataTable TopKhachHang() => PosBaoCao.AR_TopKhachHang(10, 2);
        public DataTable HomeNhapHangNgay(bool thang = false) => PosBaoCao.HomeNhapHangNgay(thang);
        public DataTable HomeTongHop() => PosBaoCao.HomeTongHop();
    }
}
