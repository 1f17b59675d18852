using System;
using System.Globalization;
using TalriRo;
using PrineVo;

namespace EvteRo.Crm.NhanSu {
    /// <summary>Tham số HR Payroll (bảng dùng chung S00T_ThamSo, key NS_*).</summary>
    public static class NhanSuThamSo {
        /// <summary>
        /// Values are looked up by these exact strings, so renaming a key leaves its saved setting
        /// unread and the default applies.
        /// </summary>
        public const string KeyTyLeBHXH = "NS_TyLeBHXH";
        public const string KeyTyLeBHYT = "NS_TyLeBHYT";
        public const string KeyTyLeBHTN = "NS_TyLeBHTN";
        public const string KeyTyLeCtyBHXH = "NS_TyLeCtyBHXH";
        public const string KeyTyLeCtyBHYT = "NS_TyLeCtyBHYT";
        public const string KeyTyLeCtyBHTN = "NS_TyLeCtyBHTN";
        public const string KeyTranLuongBH = "NS_TranLuongBH";
        public const string KeyGiamTruBanThan = "NS_GiamTruBanThan";
        public const string KeyGiamTruPhuThuoc = "NS_GiamTruPhuThuoc";
        public const string KeyAnCaMienThue = "NS_AnCaMienThue";
        public const string KeyNgayNghiTuan = "NS_NgayNghiTuan";
        public const string KeyGioCongNgay = "NS_GioCongNgay";
        public const string KeyPhepNam = "NS_PhepNam";
        public const string KeyThamNienMoi = "NS_ThamNienMoi";
        public const string KeyThangHetHanPhepCu = "NS_ThangHetHanPhepCu";
        public const string KeyPhepChuyenToiDa = "NS_PhepChuyenToiDa";
        public const string KeyCanhBaoVuotPhep = "NS_CanhBaoVuotPhep";
        public const string KeyTienToSoChiTra = "NS_TienToSoChiTra";
        public const string KeyNgayChiLuong = "NS_NgayChiLuong";
        public const string KeyNguongKhauTru10 = "NS_NguongKhauTru10";
        public const string KeyThueSuatKhauTru10 = "NS_ThueSuatKhauTru10";
        public const string KeyThueSuatKhongCuTru = "NS_ThueSuatKhongCuTru";
        public const string KeyKyKhaiTNCN = "NS_KyKhaiTNCN";

        /// <summary>Ngày trong tháng chi lương mặc định (1..28).</summary>
        public static int NgayChiLuong {
            // Clamped to 1..28 so the day exists in every month, including February. 31 becomes 28
            // and 0 becomes 1.
            get { int d = ThamSoHeThong.GetInt(KeyNgayChiLuong, 5); return Math.Min(28, Math.Max(1, d)); }
        }

        /// <summary>Ngưỡng thu nhập áp thuế theo TỶ LỆ khi khấu trừ 10% — mặc định 2 triệu.</summary>
        public static double NguongKhauTru10 { get { return GetDouble(KeyNguongKhauTru10, 2000000); } }
        /// <summary>Tỷ lệ thuế TNCN (%) khi áp thuế theo tỷ lệ — mặc định 10%.</summary>
        public static double ThueSuatKhauTru10 { get { return GetDouble(KeyThueSuatKhauTru10, 10); } }
        /// <summary>Tỷ lệ thuế TNCN (%) với thu nhập KHÔNG cư trú theo tỷ lệ — mặc định 20%.</summary>
        public static double ThueSuatKhongCuTru { get { return GetDouble(KeyThueSuatKhongCuTru, 20); } }
        /// <summary>Kỳ khai thuế: "Q" = khai theo QUÝ (mặc định), "T" = khai theo THÁNG.</summary>
        public static string KyKhaiTNCN {
            // Any value other than "T" (ignoring case) gives "Q".
            get { string s = (ThamSoHeThong.GetString(KeyKyKhaiTNCN, "Q") ?? "").Trim(); return s.Equals("T", StringComparison.OrdinalIgnoreCase) ? "T" : "Q"; }
        }

        public static double TyLeBHXH { get { return GetDouble(KeyTyLeBHXH, 8); } }
        public static double TyLeBHYT { get { return GetDouble(KeyTyLeBHYT, 1.5); } }
        public static double TyLeBHTN { get { return GetDouble(KeyTyLeBHTN, 1); } }
        public static double TyLeCtyBHXH { get { return GetDouble(KeyTyLeCtyBHXH, 17.5); } }
        public static double TyLeCtyBHYT { get { return GetDouble(KeyTyLeCtyBHYT, 3); } }
        public static double TyLeCtyBHTN { get { return GetDouble(KeyTyLeCtyBHTN, 1); } }
        public static double TranLuongBH { get { return GetDouble(KeyTranLuongBH, 46800000); } }
        public static double GiamTruBanThan { get { return GetDouble(KeyGiamTruBanThan, 15500000); } }
        public static double GiamTruPhuThuoc { get { return GetDouble(KeyGiamTruPhuThuoc, 6200000); } }
        public static double AnCaMienThue { get { return GetDouble(KeyAnCaMienThue, 730000); } }

        public static DayOfWeek NgayNghiTuan {
            get {
                int d = ThamSoHeThong.GetInt(KeyNgayNghiTuan, (int)DayOfWeek.Sunday);
                // Values follow DayOfWeek (0 = Sunday); anything outside 0..6 falls back to
                // Sunday.
                return (DayOfWeek)(d >= 0 && d <= 6 ? d : (int)DayOfWeek.Sunday);
            }
        }

        public static double GioCongNgay {
            get {
                double v = GetDouble(KeyGioCongNgay, 8);
                // Must be above 0 and at most 24; otherwise 8 is used.
                return v > 0 && v <= 24 ? v : 8;
            }
        }

        public static double PhepNam { get { return GetDouble(KeyPhepNam, 12); } }

        /// <summary>Cứ bao nhiêu năm thâm niên thì +1 ngày phép/năm (mặc định 5).</summary>
        public static int ThamNienMoi { get { return Math.Max(1, ThamSoHeThong.GetInt(KeyThamNienMoi, 5)); } }

        /// <summary>Tháng trong năm cũ bị hết hạn phép (mặc định 3 = cuối quý I).</summary>
        public static int ThangHetHanPhepCu { get { return Math.Min(12, Math.Max(0, ThamSoHeThong.GetInt(KeyThangHetHanPhepCu, 3))); } }

        /// <summary>Số ngày phép tối đa chuyển sang năm sau.</summary>
        public static double PhepChuyenToiDa { get { return GetDouble(KeyPhepChuyenToiDa, 5); } }

        public static bool CanhBaoVuotPhep { get { return ThamSoHeThong.GetBool(KeyCanhBaoVuotPhep, true); } }

        /// <summary>Số ngày phép được hưởng trong năm theo thâm niên: PhepNam + floor(nămThamNiên / ThamNienMoi).</summary>
        public static double PhepNamTheoThamNien(int soNamThamNien) {
            // Integer division, and ThamNienMoi is never below 1, so the divisor is never zero.
            // With PhepNam 12 and ThamNienMoi 5, 11 years gives 12 + 2 = 14.
            return PhepNam + (soNamThamNien > 0 ? soNamThamNien / ThamNienMoi : 0);
        }

        /// <summary>
        /// The value is read as text and parsed here, so both "1.5" and "1,5" are accepted.
        /// </summary>
        public static double GetDouble(string key, double def) {
            return ParseDouble(ThamSoHeThong.GetString(key, ""), def);
        }

        public static double ParseDouble(string text, double def) {
            if (string.IsNullOrWhiteSpace(text))
                return def;
            // Removing spaces lets "46 800 000" parse.
            text = text.Trim().Replace(" ", "");
            // Invariant culture is tried first. If that fails, commas become dots, so "1,5" reads
            // as 1.5. "46,800,000" fails both attempts and returns def.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double v))
                return v;
            if (double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                return v;
            return def;
        }

        public static string ToText(double val) {
            // Invariant culture, up to four decimals, no trailing zeros: 17.50 gives "17.5" and
            // 0.123456 gives "0.1235". The result parses back through ParseDouble.
            return val.ToString("0.####", CultureInfo.InvariantCulture);
        }
    }
}
