using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.NhanSu
{
    // Diện khấu trừ: LT lũy tiến, 10 khấu trừ 10%, KKT cam kết không khấu trừ, 20 không cư trú.
    public static class DienKhauTru
    {
        public const string LuyTien = "LT";
        public const string Muoi = "10";
        public const string CamKet = "KKT";
        public const string KhongCuTru = "20";

        /// <summary>
        /// Non-resident overrides every other choice. A resident who did not choose 10% is
        /// progressive. The commitment applies only when its year is unset or equals the payment
        /// year; otherwise 10% is withheld.
        /// </summary>
        public static string XacDinh(bool cuTru, bool khauTru10, bool camKet08, int? namCamKet, int namChi)
        {
            if (!cuTru) return KhongCuTru;
            if (!khauTru10) return LuyTien;
            return camKet08 && (namCamKet == null || namCamKet.Value == namChi) ? CamKet : Muoi;
        }

        /// <summary>
        /// Exact, case-sensitive match against the four codes.
        /// </summary>
        public static bool HopLe(string dien)
            => dien == LuyTien || dien == Muoi || dien == CamKet || dien == KhongCuTru;
    }

    // 1 dòng chi trả thu nhập của 1 NV trong 1 tháng.
    public class DongChiTra
    {
        public long ChiTraID { get; set; }
        public DateTime NgayChi { get; set; }
        public bool DaKhoa { get; set; }
        public string MaNV { get; set; }
        public int SoNguoiPhuThuoc { get; set; }
        public double TongThuNhap { get; set; }      // [11]
        public double ThuNhapMien { get; set; }      // [12]
        public double ThuNhapChiuThue { get; set; }  // [13] = [11] − [12]
        public double BaoHiem { get; set; }          // [14] BH bắt buộc
        public double KhauTruKhac { get; set; }      // [15]
        public bool CuTru { get; set; } = true;
        public string Dien { get; set; } = "LT";
        public double GiamTru { get; set; }          // [16] giảm trừ gia cảnh
        public double ThuNhapTinhThue { get; set; }
        public double ThueKhauTru { get; set; }      // thuế phải khấu trừ
        public double TyLeChi { get; set; } = 1;      // tỷ lệ ước chi
        public double SoTienChi { get; set; }        // = [11] − [14] − [15] − thuế
        public string GhiChu { get; set; }
        /// <summary>
        /// Shallow copy. Every field is a value type or a string, so the copy shares no mutable
        /// state.
        /// </summary>
        public DongChiTra SaoChep() => (DongChiTra)MemberwiseClone();
    }

    public class ThamSoThueChi                      // bộ tham số trích tại thời điểm lập thuế
    {
        public double GiamTruBanThan { get; set; }
        public double GiamTruPhuThuoc { get; set; }
        public double NguongKhauTru10 { get; set; } = 2000000;
        public double ThueSuat10 { get; set; } = 10;
        public double ThueSuatKhongCuTru { get; set; } = 20;
        public List<BacThue> BieuThue { get; set; } = new List<BacThue>();
    }

    public class PhanLuongChi                       // các khoản tiền để chia theo tỷ lệ ước chi
    {
        public double TongThuNhap { get; set; }
        public double ThuNhapMien { get; set; }
        public double ThuNhapChiuThue { get; set; }
        public double BaoHiem { get; set; }
        public double KhauTruKhac { get; set; }
    }

    // Tính thuế các lần chi trong tháng: lũy tiến cộng dồn theo tháng chi, chia theo tỷ lệ ước chi.
    public static class ChiTraService
    {
        /// <summary>
        /// Tolerance so that ratios like 0.3 + 0.3 + 0.4 count as a full 100% despite
        /// floating-point error.
        /// </summary>
        private const double SaiSoTyLe = 0.00001;

        /// <summary>
        /// Month key: the first day of the payment's month.
        /// </summary>
        public static DateTime ThangChi(DateTime ngayChi) => new DateTime(ngayChi.Year, ngayChi.Month, 1);

        // Phần của lần chi = tổng × tỷ lệ; lần chi đủ tỷ lệ (lũy kế ~100%) lấy phần còn lại.
        public static double Phan(double tong, double daGhi, double tyLeDaChi, double tyLe)
        {
            // A zero or negative ratio gets nothing.
            if (tyLe <= 0) return 0;
            // The payment that reaches 100% takes the total minus what is already recorded, so the
            // parts add up exactly. E.g. 1,000,001 in thirds: 333,334, 333,334, then 333,333. This
            // holds only if daGhi is the sum of the earlier parts.
            if (tyLeDaChi + tyLe >= 1 - SaiSoTyLe) return Math.Round(tong - daGhi, 0);
            return Math.Round(tong * tyLe, 0);
        }

        /// <summary>
        /// Each field is split on its own, so a part's ThuNhapChiuThue can differ by one unit from
        /// its TongThuNhap − ThuNhapMien. tong must not be null, and a null daGhi means nothing has
        /// been recorded yet.
        /// </summary>
        public static PhanLuongChi ChiaLuong(PhanLuongChi tong, PhanLuongChi daGhi, double tyLeDaChi, double tyLe)
        {
            daGhi = daGhi ?? new PhanLuongChi();
            return new PhanLuongChi
            {
                TongThuNhap = Phan(tong.TongThuNhap, daGhi.TongThuNhap, tyLeDaChi, tyLe),
                ThuNhapMien = Phan(tong.ThuNhapMien, daGhi.ThuNhapMien, tyLeDaChi, tyLe),
                ThuNhapChiuThue = Phan(tong.ThuNhapChiuThue, daGhi.ThuNhapChiuThue, tyLeDaChi, tyLe),
                BaoHiem = Phan(tong.BaoHiem, daGhi.BaoHiem, tyLeDaChi, tyLe),
                KhauTruKhac = Phan(tong.KhauTruKhac, daGhi.KhauTruKhac, tyLeDaChi, tyLe)
            };
        }

        // Giảm trừ gia cảnh trong tháng = bản thân + phụ thuộc × số người phụ thuộc.
        public static double GiamTruThang(ThamSoThueChi ts, int soNguoiPhuThuoc)
            => ts.GiamTruBanThan + ts.GiamTruPhuThuoc * Math.Max(0, soNguoiPhuThuoc);

        // Diện không lũy tiến: GT=0; 10%: khấu trừ khi thu nhập từ ngưỡng; không cư trú: TNCT×20%.
        private static bool TinhKhongLuyKe(DongChiTra d, ThamSoThueChi ts)
        {
            // Returns false for LT or an unknown code, leaving d unchanged. None of these codes
            // get a family deduction.
            switch (d.Dien)
            {
                case DienKhauTru.Muoi:
                    d.GiamTru = 0;
                    d.ThuNhapTinhThue = d.ThuNhapChiuThue;
                    double tn = d.ThuNhapChiuThue;
                    // Withheld only from the threshold up. E.g. with a threshold of 2,000,000,
                    // taxable 1,999,999 gives 0 and 2,000,000 gives 200,000.
                    d.ThueKhauTru = tn >= ts.NguongKhauTru10 && tn > 0
                        ? Math.Round(tn * ts.ThueSuat10 / 100.0, 0) : 0;
                    return true;
                case DienKhauTru.CamKet:
                    d.GiamTru = 0;
                    d.ThuNhapTinhThue = 0;
                    d.ThueKhauTru = 0;
                    return true;
                case DienKhauTru.KhongCuTru:
                    d.GiamTru = 0;
                    d.ThuNhapTinhThue = Math.Max(0, d.ThuNhapChiuThue);
                    d.ThueKhauTru = Math.Round(d.ThuNhapTinhThue * ts.ThueSuatKhongCuTru / 100.0, 0);
                    return true;
                default: return false;
            }
        }

        // Tính lại các dòng trong tháng: dòng đã khóa trước, rồi theo ngày chi và ChiTraID.
        public static void TinhThangChi(IList<DongChiTra> dong, ThamSoThueChi ts)
        {
            if (dong == null || dong.Count == 0) return;
            // Locked rows come first whatever their date, so open rows are taxed on top of
            // everything already locked.
            var thu = dong.Where(d => d.DaKhoa).OrderBy(d => d.NgayChi).ThenBy(d => d.ChiTraID)
                .Concat(dong.Where(d => !d.DaKhoa).OrderBy(d => d.NgayChi).ThenBy(d => d.ChiTraID)).ToList();
            // Only LT rows feed these totals; rows of other codes, locked or not, are left out.
            double thuNhap = 0, baoHiem = 0, thue = 0;        // LUỸ KẾ trong tháng (kể cả dòng khoá)
            foreach (var d in thu)
            {
                if (d.Dien != DienKhauTru.LuyTien)
                {
                    // Locked rows keep their stored values.
                    if (!d.DaKhoa) { TinhKhongLuyKe(d, ts); d.SoTienChi = SoTienChi(d); }
                    continue;
                }
                // Taken from this row's dependants, so rows of one month with different counts see
                // different monthly deductions.
                double gtThang = GiamTruThang(ts, d.SoNguoiPhuThuoc);
                if (!d.DaKhoa)
                {
                    // TNTT của dòng = lũy kế sau dòng − lũy kế trước dòng, sau giảm trừ tháng.
                    double truoc = Math.Max(0, thuNhap - baoHiem);
                    double sau = Math.Max(0, thuNhap + d.ThuNhapChiuThue - baoHiem - d.BaoHiem);
                    double tnt0 = Math.Max(0, truoc - gtThang);
                    double tnt1 = Math.Max(0, sau - gtThang);
                    // The monthly deduction is used up once across the month's rows. E.g. with a
                    // deduction of 11,000,000: a first row of 8,000,000 gives TNTT 0 and GiamTru
                    // 8,000,000; a second row of 10,000,000 then gives TNTT 7,000,000 and GiamTru
                    // 3,000,000.
                    d.ThuNhapTinhThue = Math.Round(tnt1 - tnt0, 0);
                    d.GiamTru = Math.Round(Math.Min(gtThang, sau) - Math.Min(gtThang, truoc), 0);
                    // Tax on the cumulative base minus tax already withheld this month. Clamped at
                    // 0, so a lower cumulative tax refunds nothing.
                    d.ThueKhauTru = Math.Max(0, ThueTncn.Tinh(tnt1, ts.BieuThue) - thue);
                    d.SoTienChi = SoTienChi(d);
                }
                // Locked rows add their stored amounts, so they count toward later rows.
                thuNhap += d.ThuNhapChiuThue;
                baoHiem += d.BaoHiem;
                thue += d.ThueKhauTru;
            }
        }

        public static void TinhLai(IEnumerable<DongChiTra> dong, ThamSoThueChi ts)
        {
            // Grouped by employee code ignoring case (null counts as empty) and by payment month.
            // Each group is recomputed independently, and the rows are changed in place.
            foreach (var nhom in (dong ?? Enumerable.Empty<DongChiTra>())
                .GroupBy(d => new { MaNV = (d.MaNV ?? "").ToUpperInvariant(), Thang = ThangChi(d.NgayChi) }))
                TinhThangChi(nhom.ToList(), ts);
        }

        // = [11] − [14] − [15] − thuế khấu trừ.
        public static double SoTienChi(DongChiTra d)
            => Math.Round(d.TongThuNhap - d.BaoHiem - d.KhauTruKhac - d.ThueKhauTru, 0);
    }

    // Phiếu chi trả: Loai L=lương/T=thưởng/K=khác; TrangThai 0 nháp/1 đã chi.
    public class ChiTraInfo
    {
        public const string LoaiLuong = "L", LoaiThuong = "T", LoaiKhac = "K";
        public const int Nhap = 0, DaChi = 1;
        public long ID { get; set; }
        public string SoChiTra { get; set; }
        public DateTime NgayChi { get; set; }
        public string Loai { get; set; } = LoaiLuong;
        public int? Nam { get; set; }
        public int? Thang { get; set; }
        public string DienGiai { get; set; }
        public int TrangThai { get; set; }
    }
}
