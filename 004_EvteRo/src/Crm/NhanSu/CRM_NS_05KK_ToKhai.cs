/*
 * Turns per-payment income rows into the figures of the 05/KK-TNCN withholding return and lays
 * them out as numbered form lines for the TT80 or TT89 layout. PhienBan and KiemTraKy both go
 * through KhoangNgay, so the layout follows from where the period starts compared with
 * NgayApDungTT89. TongHop folds the rows into one SoLieu05KK per period. AnhXa turns that into
 * ChiTieuToKhai lines and tags each with its split code. KiemTraCongThuc re-adds the additive
 * formulas stored on those lines to catch totals that disagree. KetQuaToKhai bundles everything
 * produced for one period.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Số liệu tổng hợp gửi vào chỉ tiêu mẫu 05/KK-TNCN.</summary>
    public class SoLieu05KK
    {
        /// <summary>
        /// Each trailing pair gives the indicator code under TT80, then under TT89. A dash means
        /// the TT80 layout has no such line, so the two TNTT fields are read only by AnhXaTT89.
        /// </summary>
        public int TongNLD { get; set; }                    // chỉ tiêu 16 / 15
        public int NLDCuTruHDLD { get; set; }               // chỉ tiêu 17 / 16
        public int SoCNKhauTruCuTru { get; set; }           // 19 / 18
        public int SoCNKhauTruKhongCuTru { get; set; }      // 20 / 19
        public double TNCTCuTru { get; set; }               // 22 / 21
        public double TNCTKhongCuTru { get; set; }          // 23 / 22
        public double TNCTKhauTruCuTru { get; set; }        // 27 / 30
        public double TNCTKhauTruKhongCuTru { get; set; }   // 28 / 31
        public double TNTTCuTru { get; set; }               // - / 33
        public double TNTTKhongCuTru { get; set; }          // - / 34
        public double ThueCuTru { get; set; }               // 30 / 43
        public double ThueKhongCuTru { get; set; }          // 31 / 44
    }

    /// <summary>Một chỉ tiêu của tờ khai 05/KK-TNCN. Ma là số chỉ tiêu trên mẫu,
    /// So là số thứ tự mục in ra mẫu.</summary>
    public class ChiTieuToKhai
    {
        /// <summary>
        /// Ma must be unique within one list, because KiemTraCongThuc builds a dictionary keyed on
        /// it and looks formula operands up by it.
        /// </summary>
        public string Ma { get; set; }
        /// <summary>
        /// CT assigns this as the 1-based position in the list, so it depends only on the order of
        /// the CT calls.
        /// </summary>
        public int STT { get; set; }
        public string So { get; set; }
        public string Ten { get; set; }
        public string DonVi { get; set; }
        public double GiaTri { get; set; }
        public string CongThuc { get; set; }   // công thức dẫn số, dùng để tự kiểm tra
        /// <summary>
        /// AnhXa sets this to null for any code missing from its split map, for example the fixed
        /// zero lines such as 24 and 25 under TT80.
        /// </summary>
        public string Loc { get; set; }        // phần chia theo CT/KCT hoặc mã đặc biệt (HDLD); rỗng với dòng tổng
    }

    /// <summary>
    /// Lập tờ khai khấu trừ thuế TNCN mẫu 05/KK-TNCN theo TT80 hoặc TT89.
    /// </summary>
    public static class ToKhai05Service
    {
        public const string MauSo = "05/KK-TNCN";
        public const string TT80 = "TT80";
        public const string TT89 = "TT89";
        public const string Thang = "T";
        public const string Quy = "Q";

        /// <summary>Kỳ bắt đầu từ ngày này dùng mẫu TT89.</summary>
        public static readonly DateTime NgayApDungTT89 = new DateTime(2026, 7, 1);

        /// <summary>Khoảng ngày của kỳ tính thuế (tháng hoặc quý).</summary>
        public static void KhoangNgay(string loaiKy, int nam, int ky, out DateTime tu, out DateTime den)
        {
            // Any loaiKy other than Thang falls through to the quarter branch, so callers that
            // need the Thang/Quy check must use KiemTraKy.
            if (loaiKy == Thang)
            {
                if (ky < 1 || ky > 12) // TT80; TT89 không có tờ khai tháng (xem KiemTraKy)
                    throw new ArgumentOutOfRangeException("ky", "Tháng phải từ 1 đến 12.");
                tu = new DateTime(nam, ky, 1);
                // Going to the first of the next month and stepping back one day gives the true
                // last day of the month, so leap-year February needs no special case. For example,
                // ky 2 gives the 1st to the 28th or 29th.
                den = tu.AddMonths(1).AddDays(-1);
            }
            else
            {
                if (ky < 1 || ky > 4)
                    throw new ArgumentOutOfRangeException("ky", "Quý phải từ 1 đến 4.");
                // Maps a quarter to its first month, for example ky 3 gives (3-1)*3+1 = month 7,
                // and den becomes the last day of month 9.
                tu = new DateTime(nam, (ky - 1) * 3 + 1, 1);
                den = tu.AddMonths(3).AddDays(-1);
            }
        }

        /// <summary>Mẫu tờ khai theo kỳ: kỳ bắt đầu từ 01/7/2026 dùng TT89, kỳ trước đó dùng TT80.</summary>
        public static string PhienBan(string loaiKy, int nam, int ky)
        {
            DateTime tu, den;
            KhoangNgay(loaiKy, nam, ky, out tu, out den);
            // Only the period start is compared, so a period is TT89 exactly when it begins on or
            // after the cutoff. Quarters and months always start on a month boundary, so none
            // straddles it.
            return tu >= NgayApDungTT89 ? TT89 : TT80;
        }

        /// <summary>TT89 bỏ tờ khai tháng — Từ quý 3/2026 chỉ tờ khai quý.
        /// Trả về null khi kỳ khai được; chuỗi trả về là lý do không khai được.</summary>
        public static string KiemTraKy(string loaiKy, int nam, int ky)
        {
            if (loaiKy != Thang && loaiKy != Quy)
                return "Loại kỳ phải là tháng hoặc quý.";
            // Monthly periods that fall under TT89 are rejected here. An out-of-range ky still
            // throws from KhoangNgay instead of returning a reason.
            if (loaiKy == Thang && PhienBan(loaiKy, nam, ky) == TT89)
                return "Từ quý 3/2026, mẫu 05/KK-TNCN (Thông tư 89/2026) chỉ khai theo quý.";
            return null;
        }

        /// <summary>
        /// Month numbers are zero-padded to two digits and quarters are not. For example, ("T",
        /// 2025, 3) gives "Tháng 03/2025", and anything other than Thang is rendered as a quarter.
        /// </summary>
        public static string TenKy(string loaiKy, int nam, int ky)
        {
            return (loaiKy == Thang ? "Tháng " + ky.ToString("00") : "Quý " + ky.ToString()) + "/" + nam;
        }

        /// <summary>Tổng hợp các dòng chi trả theo từng người lao động thành số liệu tờ khai.</summary>
        public static SoLieu05KK TongHop(IEnumerable<DongChiTra> dong)
        {
            var so = new SoLieu05KK();
            // Rows are grouped by employee code, case-insensitively. Rows with a null MaNV all
            // merge into one employee under the empty key and are counted once.
            foreach (var nv in (dong ?? Enumerable.Empty<DongChiTra>()).GroupBy(d => (d.MaNV ?? "").ToUpperInvariant()))
            {
                var ds = nv.ToList();
                // Tình trạng cư trú lấy theo dòng chi trả gần nhất của người lao động.
                bool cuTru = ds.OrderBy(d => d.NgayChi).ThenBy(d => d.ChiTraID).Last().CuTru;

                // All of an employee's rows are summed before the residency split, so each
                // person's income lands entirely on one side.
                double thuNhap = ds.Sum(d => d.ThuNhapChiuThue);
                double thuNhapTT = ds.Sum(d => d.ThuNhapTinhThue);
                double thue = ds.Sum(d => d.ThueKhauTru);

                so.TongNLD++;
                // The employee count and this subcount are per person, not per row. One matching
                // row is enough, and only if the person is resident.
                if (cuTru && ds.Any(d => d.Dien == "LT"))
                    so.NLDCuTruHDLD++;

                if (cuTru)
                {
                    so.TNCTCuTru += thuNhap;
                    so.TNTTCuTru += thuNhapTT;
                    so.ThueCuTru += thue;
                    // A person counts as withheld only when their summed tax is positive. For
                    // example, rows of 0 and 500 give 500, so they are counted and all of their
                    // taxable income goes into TNCTKhauTruCuTru.
                    if (thue > 0)
                    {
                        so.SoCNKhauTruCuTru++;
                        so.TNCTKhauTruCuTru += thuNhap;
                    }
                }
                else
                {
                    so.TNCTKhongCuTru += thuNhap;
                    so.TNTTKhongCuTru += thuNhapTT;
                    so.ThueKhongCuTru += thue;
                    if (thue > 0)
                    {
                        so.SoCNKhauTruKhongCuTru++;
                        so.TNCTKhauTruKhongCuTru += thuNhap;
                    }
                }
            }
            return so;
        }

        /// <summary>Ánh xạ số liệu vào đúng các chỉ tiêu của mẫu TT 80/2021 hoặc TT 89/2026.</summary>
        public static List<ChiTieuToKhai> AnhXa(SoLieu05KK s, string phienBan)
        {
            // The line order and codes come from the layout-specific builder, and the split codes
            // are applied afterwards, so the two must agree on the Ma values.
            var ds = phienBan == TT89 ? AnhXaTT89(s) : AnhXaTT80(s);

            // Phần chia của từng chỉ tiêu theo mẫu.
            var loc = phienBan == TT89
                ? new Dictionary<string, string>
                {
                    {"15", ""},                   // tổng NLĐ — hàng 1, không mang phần chia
                    {"16", "HDLD"},
                    {"17", "KT"}, {"18", "KT_CT"}, {"19", "KT_KCT"},
                    {"20", ""},                   // 3 — tổng TNCT
                    {"21", "CT"}, {"22", "KCT"},
                    {"29", "KT"}, {"30", "KT_CT"}, {"31", "KT_KCT"},
                    {"32", ""},                   // 6 — tổng thu nhập tính thuế
                    {"33", "CT"}, {"34", "KCT"},
                    {"35", "KT"},
                    {"42", "KT"}, {"43", "KT_CT"}, {"44", "KT_KCT"}
                }
                : new Dictionary<string, string>
                {
                    {"16", ""},
                    {"17", "HDLD"},
                    {"18", "KT"}, {"19", "KT_CT"}, {"20", "KT_KCT"},
                    {"21", ""},                   // 3 — tổng TNCT
                    {"22", "CT"}, {"23", "KCT"},
                    {"26", "KT"}, {"27", "KT_CT"}, {"28", "KT_KCT"},
                    {"29", "KT"}, {"30", "KT_CT"}, {"31", "KT_KCT"}
                };

            foreach (var c in ds)
            {
                string l;
                // Codes absent from the map get null rather than "", which keeps unsplit detail
                // lines distinguishable from the total rows mapped to "".
                c.Loc = loc.TryGetValue(c.Ma, out l) ? l : null;
            }
            return ds;
        }

        /// <summary>
        /// Appends the line and returns it. The optional congThuc is stored verbatim for
        /// KiemTraCongThuc, which understands only the "[a]+[b]" form.
        /// </summary>
        private static ChiTieuToKhai CT(List<ChiTieuToKhai> ds, string so, string ma, string ten, string donVi, double giaTri, string congThuc = null)
        {
            var c = new ChiTieuToKhai { STT = ds.Count + 1, So = so, Ma = ma, Ten = ten, DonVi = donVi, GiaTri = giaTri, CongThuc = congThuc };
            ds.Add(c);
            return c;
        }

        private static List<ChiTieuToKhai> AnhXaTT80(SoLieu05KK s)
        {
            var ds = new List<ChiTieuToKhai>();
            CT(ds, "1", "16", "Tổng số người lao động", "Người", s.TongNLD);
            CT(ds, "", "17", "Trong đó: Cá nhân cư trú có hợp đồng lao động", "Người", s.NLDCuTruHDLD);
            CT(ds, "2", "18", "Tổng số cá nhân đã khấu trừ thuế", "Người", s.SoCNKhauTruCuTru + s.SoCNKhauTruKhongCuTru, "[19]+[20]");
            CT(ds, "2.1", "19", "Cá nhân cư trú", "Người", s.SoCNKhauTruCuTru);
            CT(ds, "2.2", "20", "Cá nhân không cư trú", "Người", s.SoCNKhauTruKhongCuTru);
            CT(ds, "3", "21", "Tổng thu nhập chịu thuế (TNCT) trả cho cá nhân", "VNĐ", s.TNCTCuTru + s.TNCTKhongCuTru, "[22]+[23]");
            CT(ds, "3.1", "22", "Cá nhân cư trú", "VNĐ", s.TNCTCuTru);
            CT(ds, "3.2", "23", "Cá nhân không cư trú", "VNĐ", s.TNCTKhongCuTru);
            CT(ds, "3.3", "24", "Trong đó: TNCT từ phí mua bảo hiểm nhân thọ, bảo hiểm không bắt buộc khác của DN bảo hiểm không thành lập tại Việt Nam", "VNĐ", 0);
            CT(ds, "3.4", "25", "TNCT được miễn theo Hợp đồng dầu khí", "VNĐ", 0);
            CT(ds, "4", "26", "Tổng TNCT trả cho cá nhân thuộc diện phải khấu trừ thuế", "VNĐ", s.TNCTKhauTruCuTru + s.TNCTKhauTruKhongCuTru, "[27]+[28]");
            CT(ds, "4.1", "27", "Cá nhân cư trú", "VNĐ", s.TNCTKhauTruCuTru);
            CT(ds, "4.2", "28", "Cá nhân không cư trú", "VNĐ", s.TNCTKhauTruKhongCuTru);
            CT(ds, "5", "29", "Tổng số thuế thu nhập cá nhân (TNCN) đã khấu trừ", "VNĐ", s.ThueCuTru + s.ThueKhongCuTru, "[30]+[31]");
            CT(ds, "5.1", "30", "Cá nhân cư trú", "VNĐ", s.ThueCuTru);
            CT(ds, "5.2", "31", "Cá nhân không cư trú", "VNĐ", s.ThueKhongCuTru);
            // The formula uses "x", so KiemTraCongThuc skips this line instead of trying to parse
            // it as a sum.
            CT(ds, "5.3", "32", "Trong đó: Số thuế đã khấu trừ trên tiền phí mua bảo hiểm nhân thọ, bảo hiểm không bắt buộc khác", "VNĐ", 0, "[24]x10%");
            return ds;
        }

        private static List<ChiTieuToKhai> AnhXaTT89(SoLieu05KK s)
        {
            var ds = new List<ChiTieuToKhai>();
            double thue = s.ThueCuTru + s.ThueKhongCuTru;
            CT(ds, "1", "15", "Tổng số người lao động", "Người", s.TongNLD);
            CT(ds, "", "16", "Trong đó: Cá nhân cư trú có hợp đồng lao động", "Người", s.NLDCuTruHDLD);
            CT(ds, "2", "17", "Tổng số cá nhân đã khấu trừ thuế", "Người", s.SoCNKhauTruCuTru + s.SoCNKhauTruKhongCuTru, "[18]+[19]");
            CT(ds, "2.1", "18", "Cá nhân cư trú", "Người", s.SoCNKhauTruCuTru);
            CT(ds, "2.2", "19", "Cá nhân không cư trú", "Người", s.SoCNKhauTruKhongCuTru);
            CT(ds, "3", "20", "Tổng thu nhập chịu thuế trả cho cá nhân", "VNĐ", s.TNCTCuTru + s.TNCTKhongCuTru, "[21]+[22]");
            CT(ds, "3.1", "21", "Cá nhân cư trú", "VNĐ", s.TNCTCuTru);
            CT(ds, "3.2", "22", "Cá nhân không cư trú", "VNĐ", s.TNCTKhongCuTru);
            CT(ds, "3.3", "23", "Trong đó: TNCT từ tiền phí mua bảo hiểm nhân thọ, bảo hiểm không bắt buộc khác của DN bảo hiểm không thành lập tại Việt Nam", "VNĐ", 0);
            // The exemption lines are emitted as fixed zeros. Their formula still passes the check
            // because 0+0+0+0 = 0.
            CT(ds, "4", "24", "Tổng thu nhập được miễn trong kỳ", "VNĐ", 0, "[25]+[26]+[27]+[28]");
            CT(ds, "4.1", "25", "Theo quy định của Hợp đồng dầu khí", "VNĐ", 0);
            CT(ds, "4.2", "26", "Từ thực hiện nhiệm vụ khoa học, công nghệ và đổi mới sáng tạo", "VNĐ", 0);
            CT(ds, "4.3", "27", "Thu nhập của chuyên gia hỗ trợ khởi nghiệp sáng tạo", "VNĐ", 0);
            CT(ds, "4.4", "28", "Thu nhập được miễn khác", "VNĐ", 0);
            CT(ds, "5", "29", "Tổng thu nhập chịu thuế trả cho cá nhân thuộc diện phải khấu trừ thuế", "VNĐ", s.TNCTKhauTruCuTru + s.TNCTKhauTruKhongCuTru, "[30]+[31]");
            CT(ds, "5.1", "30", "Cá nhân cư trú", "VNĐ", s.TNCTKhauTruCuTru);
            CT(ds, "5.2", "31", "Cá nhân không cư trú", "VNĐ", s.TNCTKhauTruKhongCuTru);
            CT(ds, "6", "32", "Thu nhập tính thuế", "VNĐ", s.TNTTCuTru + s.TNTTKhongCuTru, "[33]+[34]");
            CT(ds, "6.1", "33", "Cá nhân cư trú", "VNĐ", s.TNTTCuTru);
            CT(ds, "6.2", "34", "Cá nhân không cư trú", "VNĐ", s.TNTTKhongCuTru);
            CT(ds, "7", "35", "Số thuế thu nhập cá nhân phải khấu trừ trong kỳ", "VNĐ", thue);
            CT(ds, "8", "36", "Số thuế được miễn trong kỳ", "VNĐ", 0);
            CT(ds, "8.1", "37", "Tổng thu nhập của cá nhân là nhân lực công nghiệp công nghệ số chất lượng cao được miễn thuế", "VNĐ", 0);
            CT(ds, "8.2", "38", "Số thuế được miễn của cá nhân là nhân lực công nghiệp công nghệ số chất lượng cao", "VNĐ", 0);
            CT(ds, "8.3", "39", "Tổng thu nhập của cá nhân là nhân lực công nghệ cao được miễn thuế", "VNĐ", 0);
            CT(ds, "8.4", "40", "Số thuế được miễn của cá nhân là nhân lực công nghệ cao", "VNĐ", 0);
            CT(ds, "8.5", "41", "Số thuế được miễn khác theo quy định", "VNĐ", 0);
            CT(ds, "9", "42", "Tổng số thuế thu nhập cá nhân đã khấu trừ", "VNĐ", thue, "[43]+[44]");
            CT(ds, "9.1", "43", "Cá nhân cư trú", "VNĐ", s.ThueCuTru);
            CT(ds, "9.2", "44", "Cá nhân không cư trú", "VNĐ", s.ThueKhongCuTru);
            CT(ds, "9.3", "45", "Trong đó: Thuế đã khấu trừ trên tiền phí mua bảo hiểm nhân thọ, bảo hiểm không bắt buộc khác", "VNĐ", 0);
            return ds;
        }

        /// <summary>Kiểm tra chéo các công thức cộng trong tờ khai; trả về danh sách chỉ tiêu bị lệch.</summary>
        public static List<string> KiemTraCongThuc(IList<ChiTieuToKhai> ds)
        {
            var sai = new List<string>();
            // ToDictionary throws if two lines share a Ma. Lines with an empty code are left out,
            // so they can never be formula operands.
            var theoMa = ds.Where(c => !string.IsNullOrEmpty(c.Ma)).ToDictionary(c => c.Ma, c => c.GiaTri);
            // Only additive formulas are checked. A formula containing "x" is a percentage rule
            // that this parser cannot evaluate.
            foreach (var c in ds.Where(c => !string.IsNullOrEmpty(c.CongThuc) && !c.CongThuc.Contains("x")))
            {
                double tong = 0;
                bool ok = true;
                foreach (var ma in c.CongThuc.Split('+'))
                {
                    // Strips spaces and brackets, so " [22] " becomes the key "22".
                    var key = ma.Trim().Trim('[', ']');
                    // If any operand code is missing, the line is skipped silently instead of
                    // being reported, because a partial sum would give a false mismatch.
                    if (!theoMa.TryGetValue(key, out double gia)) { ok = false; break; }
                    tong += gia;
                }
                // Differences up to 0.5 are tolerated to absorb floating-point summation error.
                // For example, 1,000,000.3 against 1,000,000 passes, while a gap of 1 is reported
                // with both values formatted with thousands separators.
                if (ok && Math.Abs(tong - c.GiaTri) > 0.5)
                    sai.Add($"[{c.Ma}] = {c.GiaTri:#,##0} khác {c.CongThuc} = {tong:#,##0}");
            }
            return sai;
        }
    }

    /// <summary>Kết quả lập tờ khai 05/KK-TNCN cho một kỳ, kèm phiên bản mẫu (TT80 hoặc TT89).</summary>
    public class KetQuaToKhai
    {
        /// <summary>
        /// Only holds values. Nothing in this class computes or cross-checks them, so keeping
        /// LoaiKy, Nam, Ky, the dates and PhienBan consistent is up to whoever fills it.
        /// </summary>
        public string LoaiKy { get; set; }
        public int Nam { get; set; }
        public int Ky { get; set; }
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }
        public string PhienBan { get; set; }
        public SoLieu05KK SoLieu { get; set; }
        public List<ChiTieuToKhai> ChiTieu { get; set; }
        public int SoDotNhap { get; set; }
    }
}
