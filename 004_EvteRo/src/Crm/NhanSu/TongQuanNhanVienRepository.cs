// TongQuanNhanVienRepository, the loader behind
// S13F_TongQuanNhanVien. It gathers one employee's month from the existing
// HR repositories (profile, attendance sheet, symbols, holidays, leave balance, contract and
// decision history) plus the payroll and leave-request rows of that employee.
using System;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;

namespace EvteRo.Crm.NhanSu
{
    public static class TongQuanNhanVienRepository
    {
        /// <summary>Payroll rows of the six months that end with the chosen month (the salary chart).</summary>
        const string SqlLuong = @"SELECT l.Nam, l.Thang, l.LuongCoBan, l.CongHuongLuong, l.LuongTheoCong, l.TongPhuCap,
    l.TongBH, l.ThueTNCN, l.ThucLinh
FROM dbo.S13T_BangLuong l
WHERE l.MaNV = @MaNV AND (l.Nam * 12 + l.Thang) BETWEEN @Tu AND @Den
ORDER BY l.Nam, l.Thang";

        /// <summary>Leave requests of the employee, newest first.</summary>
        const string SqlDonNghi = @"SELECT d.ID, d.SoDon, TenLoai = ISNULL(kh.TenKyHieu, d.KyHieu), d.TuNgay, d.DenNgay, d.SoNgay, d.Buoi,
    TrangThai = CONVERT(INT, d.TrangThai),
    TenTrangThai = CASE d.TrangThai WHEN 0 THEN N'Chờ duyệt' WHEN 1 THEN N'Đã duyệt' WHEN 2 THEN N'Từ chối' ELSE N'' END,
    d.LyDo
FROM dbo.S13T_DonNghi d
    LEFT JOIN dbo.S13T_KyHieuCong kh ON kh.KyHieu = d.KyHieu
WHERE d.MaNV = @MaNV
ORDER BY d.TuNgay DESC, d.ID DESC";

        const string SqlTenBoPhan = "SELECT TenBoPhan_V FROM dbo.S00T_BoPhan WHERE MaBoPhan = @MaBP";

        /// <summary>
        /// HoSo is null when the code is not an S00T_KhachHang row. An employee without an HR record
        /// gets TrangThai "CHS".
        /// </summary>
        public static TongQuanNhanVienData Load(string maNV, int nam, int thang)
        {
            var data = new TongQuanNhanVienData();
            DataTable hoSo = NhanSuRepository.LoadHoSo(maNV);
            if (hoSo.Rows.Count == 0) return data;
            DataRow hs = hoSo.Rows[0];
            hoSo.Columns.Add("TenTrangThai", typeof(string));
            hoSo.Columns.Add("TenBoPhan", typeof(string));
            if (!CoreCols.GetBool("CoHoSo", hs, false))
                hs["TrangThai"] = "CHS";
            hs["TenTrangThai"] = TenTrangThai(CoreCols.GetString("TrangThai", hs));
            string maBP = CoreCols.GetString("MaBoPhan", hs);
            if (!string.IsNullOrEmpty(maBP))
                hs["TenBoPhan"] = Convert.ToString(Db.QueryScalar<object>(SqlTenBoPhan, "@MaBP", maBP) ?? "");
            data.HoSo = hs;

            data.BangCong = ChamCongRepository.LoadBangCong(nam, thang, "").Rows.Cast<DataRow>()
                .FirstOrDefault(r => string.Equals(CoreCols.GetString("MaNV", r), maNV, StringComparison.OrdinalIgnoreCase)
                                     && CoreCols.GetBool("CoBangCong", r, false));
            data.CongChuan = LuongRepository.CongChuan(null, nam, thang);
            data.KyHieu = ChamCongRepository.LoadKyHieu();
            var dau = new DateTime(nam, thang, 1);
            data.NgayLe = ChamCongRepository.LoadNgayLe(null, dau, dau.AddMonths(1).AddDays(-1));
            data.TonPhep = TonPhepRepository.TinhChoNhanVien(maNV, nam, thang);
            int den = nam * 12 + thang;
            data.Luong = Db.QueryReturnTable(SqlLuong,
                "@MaNV", SqlDbType.NVarChar, maNV, "@Tu", SqlDbType.Int, den - 5, "@Den", SqlDbType.Int, den);
            data.DonNghi = Db.QueryReturnTable(SqlDonNghi, "@MaNV", SqlDbType.NVarChar, maNV);
            data.LichSu = HopDongRepository.LoadLichSu(maNV);
            return data;
        }

        /// <summary>Name of a status code from the NS_TrangThaiNV list; CHS reads "Chưa có hồ sơ".</summary>
        static string TenTrangThai(string ma)
        {
            if (string.IsNullOrEmpty(ma)) return "";
            if (ma == "CHS") return "Chưa có hồ sơ";
            var dt = PrineVo.Core.DataFuncs.SysList.GetValueList("NS_TrangThaiNV");
            var r = dt?.Rows.Cast<DataRow>().FirstOrDefault(x => string.Equals(CoreCols.GetString("Code", x), ma, StringComparison.OrdinalIgnoreCase));
            return r == null ? ma : CoreCols.GetString("Name", r);
        }
    }
}
