using System;
using System.Data;

namespace TalriRo.Home
{
    /// <summary>
    /// Data of the home screen of a product (EvteRo.Modules.HomeLoader): calendar, revenue,
    /// purchases and costs by day or month, and the summary.
    /// </summary>
    public interface IHomeLoader
    {
        DataTable GetCalendar(DateTime dt);
        DataTable HomeChiPhiNgay(bool thang = false);
        DataTable HomeDoanhThu();
        DataTable HomeDoanhThuNgay(bool thang = false);
        DataTable HomeNhapHangNgay(bool thang = false);
        DataTable HomeTongHop();
    }
}
