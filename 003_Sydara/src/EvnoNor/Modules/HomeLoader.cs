/*
 * Gives the home dashboard its data by forwarding each IHomeLoader member to the matching static
 * method on S10_BaoCao.BillBaoCao and returning that method's DataTable unchanged.
 */
using System;
using System.Data;
using TalriRo.Home;

namespace EvnoNor.Modules
{
    public partial class HomeLoader : IHomeLoader
    {
        public DataTable GetCalendar(DateTime dt) => S10_BaoCao.BillBaoCao.GetCalendar(dt);
        /// <summary>
        /// The thang flag goes through unchanged, so the called method decides whether rows are
        /// daily or monthly.
        /// </summary>
        public DataTable HomeChiPhiNgay(bool thang = false) => S10_BaoCao.BillBaoCao.HomeChiPhiNgay(thang);
        public DataTable HomeDoanhThu() => S10_BaoCao.BillBaoCao.HomeDoanhThu();
        public DataTable HomeDoanhThuNgay(bool thang = false) => S10_BaoCao.BillBaoCao.HomeDoanhThuNgay(thang);
        public DataTable HomeNhapHangNgay(bool thang = false) => S10_BaoCao.BillBaoCao.HomeNhapHangNgay();
        public DataTable HomeTongHop() => S10_BaoCao.BillBaoCao.HomeTongHop();
    }
}
