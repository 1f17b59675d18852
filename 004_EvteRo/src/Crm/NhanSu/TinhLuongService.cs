using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.NhanSu
{
    // Lương theo khoản: lương theo công + các khoản phụ cấp/khấu trừ; trừ BH và thuế TNCN.
    public class KhoanLuongNV
    {
        public string MaKhoan { get; set; }
        public string TenKhoan { get; set; }
        public string Loai { get; set; }           // TH | PC | KT
        public bool TheoCong { get; set; }         // x (công hưởng lương) / theo giá trị
        public bool ChiuThue { get; set; }
        public double SoTien { get; set; }         // số tiền trên phiếu
        public double SoTienKy { get; set; }       // đã quy theo công hưởng lương
        public double? CongApDung { get; set; }    // công áp dụng; null = quy theo công hưởng lương
    }
    public class DoanLuong                 // 1 đoạn lương = 1 mức lương trong tháng
    {
        public double LuongCoBan { get; set; }
        public double CongHuongLuong { get; set; }
    }
    public class BacThue
    {
        public int Bac { get; set; }
        public double TuThuNhap { get; set; }
        public double? DenThuNhap { get; set; }
        public double ThueSuat { get; set; }
    }
    public class ThamSoLuong
    {
        public double TyLeBHXH { get; set; }      // NLĐ đóng %
        public double TyLeBHYT { get; set; }
        public double TyLeBHTN { get; set; }
        public double TyLeCtyBHXH { get; set; }   // Cty đóng %
        public double TyLeCtyBHYT { get; set; }
        public double TyLeCtyBHTN { get; set; }
        public double TranLuongBH { get; set; }    // 0 = không giới hạn
        public double GiamTruBanThan { get; set; }
        public double GiamTruPhuThuoc { get; set; }
        public double TyLeKhauTru10 { get; set; } = 10;   // NV tự chọn khấu trừ 10% (không lũy tiến)
        public double AnCaMienThue { get; set; }          // trần ăn ca miễn thuế (PC_ANCA)
        public List<BacThue> BieuThue { get; set; } = new List<BacThue>();

        // Lấy tham số từ NhanSuThamSo.
        public static ThamSoLuong TuHeThong(List<BacThue> bieuThue)
            => new ThamSoLuong
            {
                TyLeBHXH = NhanSuThamSo.TyLeBHXH, TyLeBHYT = NhanSuThamSo.TyLeBHYT,
                TyLeBHTN = NhanSuThamSo.TyLeBHTN,
                TyLeCtyBHXH = NhanSuThamSo.TyLeCtyBHXH, TyLeCtyBHYT = NhanSuThamSo.TyLeCtyBHYT,
                TyLeCtyBHTN = NhanSuThamSo.TyLeCtyBHTN,
                TranLuongBH = NhanSuThamSo.TranLuongBH,
                GiamTruBanThan = NhanSuThamSo.GiamTruBanThan,
                GiamTruPhuThuoc = NhanSuThamSo.GiamTruPhuThuoc,
                AnCaMienThue = NhanSuThamSo.AnCaMienThue,
                BieuThue = bieuThue ?? new List<BacThue>()
            };
    }

    public class DauVaoLuong
    {
        public string MaNV { get; set; }
        public double LuongCoBan { get; set; }
        public double LuongDongBH { get; set; }        // căn cứ BH
        public bool CoDongBH { get; set; }             // true=đóng BHXH/YT/TN, false=không đóng
        public int SoNguoiPhuThuoc { get; set; }
        public bool KhauTruThue10 { get; set; }        // NV chọn khấu trừ 10%, không giảm trừ
        public double CongChuan { get; set; }
        public double CongHuongLuong { get; set; }      // công cả tháng (khi không tách đoạn)
        public double KhauTruKhac { get; set; }         // trừ khác ngoài khoản khấu trừ
        public List<KhoanLuongNV> Khoan { get; set; } = new List<KhoanLuongNV>();   // bảng PhieuLuong
        public List<DoanLuong> Doan { get; set; } = new List<DoanLuong>();           // đổi mức lương (rỗng = 1 mức)
    }

    public class KetQuaLuong
    {
        public string MaNV { get; set; }
        public double LuongCoBan { get; set; }
        public double LuongDongBH { get; set; }
        public double CongChuan { get; set; }
        public double CongHuongLuong { get; set; }
        public double LuongTheoCong { get; set; }
        public double TongPhuCap { get; set; }          // tổng các khoản không phải khấu trừ
        public double PhuCapMienThue { get; set; }
        public double ThuNhapChiuThue { get; set; }     // LuongTheoCong + phụ cấp chịu thuế
        public double BHXH { get; set; }                // NV đóng
        public double BHYT { get; set; }
        public double BHTN { get; set; }
        public double TongBH => BHXH + BHYT + BHTN;
        public double BHXH_CT { get; set; }             // Cty đóng (không vào thực lĩnh)
        public double BHYT_CT { get; set; }
        public double BHTN_CT { get; set; }
        public double GiamTruBanThan { get; set; }
        public int SoNguoiPhuThuoc { get; set; }
        public double GiamTruPhuThuoc { get; set; }
        public double ThuNhapTinhThue { get; set; }
        public double ThueTNCN { get; set; }
        public bool KhauTruThue10 { get; set; }
        public double KhauTruCoDinh { get; set; }       // khoản Loai=KT
        public double KhauTruKhac { get; set; }
        public double ThucLinh { get; set; }
        public List<KhoanLuongNV> ChiTiet { get; set; } = new List<KhoanLuongNV>();
    }

    // Biểu thuế lũy tiến từng phần.
    public static class ThueTncn
    {
        /// <summary>
        /// Progressive tax. Rates are percentages, and brackets are walked from the lowest lower
        /// bound, each taxing only the part of income inside it. A bracket with no upper bound
        /// takes all remaining income. E.g. brackets 0–5,000,000 at 5% and 5,000,000–10,000,000 at
        /// 10%, income 7,000,000: 250,000 + 200,000 = 450,000.
        /// </summary>
        public static double Tinh(double thuNhapTinhThue, IList<BacThue> bieuThue)
        {
            // Zero or negative income, or a null or empty table, gives 0 tax.
            if (thuNhapTinhThue <= 0 || bieuThue == null || bieuThue.Count == 0) return 0;
            double thue = 0;
            foreach (var b in bieuThue.OrderBy(b => b.TuThuNhap))
            {
                // Brackets are sorted, so once income stops exceeding a lower bound no later
                // bracket can add anything.
                if (thuNhapTinhThue <= b.TuThuNhap) break;
                double den = b.DenThuNhap.HasValue ? Math.Min(thuNhapTinhThue, b.DenThuNhap.Value) : thuNhapTinhThue;
                thue += (den - b.TuThuNhap) * b.ThueSuat / 100.0;
            }
            // Rounded to whole units. Math.Round defaults to banker's rounding, so an exact half
            // goes to the even neighbour.
            return Math.Round(thue, 0);
        }
    }

    public static class TinhLuongService
    {
        public const string MaAnCa = "PC_ANCA";

        /// <summary>
        /// v and ts must not be null. Taxable income must exist before tax is computed, and
        /// insurance before progressive tax.
        /// </summary>
        public static KetQuaLuong Tinh(DauVaoLuong v, ThamSoLuong ts)
        {
            var kq = new KetQuaLuong
            {
                MaNV = v.MaNV, LuongCoBan = v.LuongCoBan, LuongDongBH = v.LuongDongBH,
                CongChuan = v.CongChuan, CongHuongLuong = v.CongHuongLuong,
                SoNguoiPhuThuoc = Math.Max(0, v.SoNguoiPhuThuoc), KhauTruThue10 = v.KhauTruThue10,
                KhauTruKhac = Math.Max(0, v.KhauTruKhac)
            };

            double congNgay = Math.Max(0, v.CongHuongLuong);
            // A zero standard-day count makes the ratio 0, so day-based pay becomes 0 instead of
            // dividing by zero. With segments, salary is Σ(segment salary × segment days) /
            // standard days and LuongCoBan is not used. E.g. 10,000,000 × 12 + 12,000,000 × 10
            // over 22 standard days = 10,909,091.
            double tiLeCong = v.CongChuan > 0 ? congNgay / v.CongChuan : 0;

            // 1. Lương theo công
            if (v.Doan != null && v.Doan.Count > 0 && v.CongChuan > 0)
                kq.LuongTheoCong = Math.Round(v.Doan.Sum(d => d.LuongCoBan * Math.Max(0, d.CongHuongLuong)) / v.CongChuan, 0);
            else
                kq.LuongTheoCong = Math.Round(v.LuongCoBan * tiLeCong, 0);

            // 2. Khoản lương: quy theo công áp dụng hoặc công hưởng lương, gộp theo mã khoản.
            foreach (var k in (v.Khoan ?? new List<KhoanLuongNV>()))
            {
                // With CongApDung, a day-based item is scaled by applied days over standard days,
                // and a fixed item by applied days over paid days. E.g. a fixed 1,000,000 with 11
                // of 22 paid days gives 500,000. Without CongApDung, day-based items follow the
                // paid-day ratio and fixed items are taken whole.
                double tienQuyCong;
                if (k.CongApDung.HasValue)
                    tienQuyCong = k.TheoCong
                        ? (v.CongChuan > 0 ? k.SoTien * Math.Max(0, k.CongApDung.Value) / v.CongChuan : 0)
                        : (congNgay > 0 ? k.SoTien * Math.Max(0, k.CongApDung.Value) / congNgay : 0);
                else tienQuyCong = k.TheoCong ? k.SoTien * tiLeCong : k.SoTien;
                // Items are merged by code, ignoring case. The first row keeps its name, type and
                // flags, SoTien is overwritten by the last item, and SoTienKy accumulates.
                var row = kq.ChiTiet.FirstOrDefault(x => string.Equals(x.MaKhoan, k.MaKhoan, StringComparison.OrdinalIgnoreCase));
                if (row == null)
                {
                    row = new KhoanLuongNV { MaKhoan = k.MaKhoan, TenKhoan = k.TenKhoan, Loai = k.Loai, TheoCong = k.TheoCong, ChiuThue = k.ChiuThue };
                    kq.ChiTiet.Add(row);
                }
                row.SoTien = k.SoTien;                 // số tiền gốc
                row.SoTienKy += tienQuyCong;           // tổng (+/-) theo công
            }
            double chiuThue = 0;
            foreach (var row in kq.ChiTiet)
            {
                // Rounded once per merged code after summing. The totals below are built from
                // these rounded values.
                row.SoTienKy = Math.Round(row.SoTienKy, 0);
                // Deductions (KT) reduce pay but never reduce taxable income.
                if (row.Loai == "KT")
                {
                    kq.KhauTruCoDinh += row.SoTienKy;     // khoản khấu trừ
                    continue;
                }
                kq.TongPhuCap += row.SoTienKy;       // gộp mọi khoản thuộc PHỤ CẤP
                if (row.ChiuThue) chiuThue += row.SoTienKy;
                else if (string.Equals(row.MaKhoan, MaAnCa, StringComparison.OrdinalIgnoreCase) && ts.AnCaMienThue > 0)
                {
                    // Meal allowance is exempt up to the cap, and only the excess is taxed. E.g.
                    // 900,000 against a 730,000 cap taxes 170,000. With a cap of 0, the whole meal
                    // allowance counts as exempt.
                    double mien = Math.Min(row.SoTienKy, ts.AnCaMienThue);   // phần vượt trần chịu thuế
                    kq.PhuCapMienThue += mien;
                    chiuThue += row.SoTienKy - mien;
                }
                else kq.PhuCapMienThue += row.SoTienKy;
            }
            // Day-based salary is always taxable.
            kq.ThuNhapChiuThue = kq.LuongTheoCong + chiuThue;

            // 3. BH NV đóng (trừ lương) và Cty đóng (chỉ hiển thị).
            if (v.CoDongBH)
            {
                // The insurance base is clamped at 0 and limited by the ceiling only when the
                // ceiling is positive. Each share is rounded on its own. Company shares never
                // enter take-home pay, and without CoDongBH all shares stay 0.
                double nencBH = Math.Min(Math.Max(0, v.LuongDongBH), ts.TranLuongBH > 0 ? ts.TranLuongBH : double.MaxValue);
                kq.BHXH = Math.Round(nencBH * ts.TyLeBHXH / 100, 0);
                kq.BHYT = Math.Round(nencBH * ts.TyLeBHYT / 100, 0);
                kq.BHTN = Math.Round(nencBH * ts.TyLeBHTN / 100, 0);
                kq.BHXH_CT = Math.Round(nencBH * ts.TyLeCtyBHXH / 100, 0);
                kq.BHYT_CT = Math.Round(nencBH * ts.TyLeCtyBHYT / 100, 0);
                kq.BHTN_CT = Math.Round(nencBH * ts.TyLeCtyBHTN / 100, 0);
            }

            // 4. Thuế TNCN
            if (v.KhauTruThue10)
            {
                // The flat rate applies to taxable income with no insurance or family deductions.
                // TuHeThong leaves TyLeKhauTru10 at its default of 10.
                kq.ThuNhapTinhThue = kq.ThuNhapChiuThue;   // không giảm trừ
                kq.ThueTNCN = Math.Round(kq.ThuNhapChiuThue * ts.TyLeKhauTru10 / 100.0, 0);
            }
            else
            {
                kq.GiamTruBanThan = ts.GiamTruBanThan;
                kq.GiamTruPhuThuoc = ts.GiamTruPhuThuoc * kq.SoNguoiPhuThuoc;
                // Clamped at 0 so large deductions never give a negative base. E.g. 20,000,000 −
                // 2,100,000 insurance − 11,000,000 − 1 × 4,400,000 = 2,500,000.
                kq.ThuNhapTinhThue = Math.Max(0, kq.ThuNhapChiuThue - kq.TongBH - kq.GiamTruBanThan - kq.GiamTruPhuThuoc);
                kq.ThueTNCN = ThueTncn.Tinh(kq.ThuNhapTinhThue, ts.BieuThue);
            }

            TinhThucLinh(kq);
            return kq;
        }

        // Thực lĩnh = lương theo công + phụ cấp − BH − thuế − khấu trừ cố định − trừ khác.
        public static void TinhThucLinh(KetQuaLuong kq)
        {
            // TongPhuCap includes exempt allowances, and KT items are subtracted here. This must
            // stay the same formula as ThucLinh below.
            kq.ThucLinh = Math.Round(kq.LuongTheoCong + kq.TongPhuCap
                - kq.TongBH - kq.ThueTNCN - kq.KhauTruCoDinh - kq.KhauTruKhac, 0);
        }

        /// <summary>
        /// Same formula as TinhThucLinh, for callers that hold the amounts without a KetQuaLuong.
        /// </summary>
        public static double ThucLinh(double luongTheoCong, double tongPhuCap, double tongBH,
            double thue, double khauTruCoDinh, double khauTruKhac)
            => Math.Round(luongTheoCong + tongPhuCap - tongBH - thue - khauTruCoDinh - khauTruKhac, 0);
    }
}
