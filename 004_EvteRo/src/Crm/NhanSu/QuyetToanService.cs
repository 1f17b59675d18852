using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Đợt giảm trừ NPT. TuThang/DenThang tính theo tháng; DenThang null = đến cuối năm.
    /// </summary>
    public class NguoiPhuThuocKy
    {
        public string MaNV { get; set; }
        public DateTime TuThang { get; set; }
        public DateTime? DenThang { get; set; }
    }

    /// <summary>
    /// Một dòng quyết toán năm của NLĐ. Giá trị (TNCT/bảo hiểm/thuế đã khấu trừ...)
    /// tổng từ tất cả các lần chi trong năm; cư trú/không cư trú lấy từ lần chi cuối cùng.
    /// </summary>
    public class DongQuyetToan
    {
        public int Nam { get; set; }
        public string MaNV { get; set; }
        public bool CuTru { get; set; } = true;
        public string PhuLuc { get; set; } = QuyetToanService.PhuLuc1;   // 05-1 Cư trú / 05-2 Không cư trú
        public bool UyQuyen { get; set; }           // ủy quyền cho tổ chức trả thu nhập quyết toán
        public int SoLanChi { get; set; }
        public int SoThangCoTN { get; set; }
        public double TongThuNhap { get; set; }
        public double ThuNhapChiuThue { get; set; }
        public double BaoHiem { get; set; }
        public int SoThangBanThan { get; set; }
        public double GiamTruBanThan { get; set; }
        public int SoNguoiPhuThuoc { get; set; }
        public int SoThangNPT { get; set; }
        public double GiamTruNPT { get; set; }
        public double ThuNhapTinhThue { get; set; }
        public double ThueDaKhauTru { get; set; }
        public double ThuePhaiKhauTru { get; set; }
        public double ThueConPhaiNop { get; set; }
        public double ThueNopThua { get; set; }
    }

    /// <summary>
    /// Quyết toán thuế TNCN năm (Phụ lục 05-1 cư trú / 05-2 không cư trú, kèm 05/KK-TNCN):
    /// NLĐ ủy quyền cho tổ chức trả thu nhập → cộng thu nhập cả năm, giãn bậc thuế tháng sang năm
    /// (×12), giảm trừ bản thân 12 tháng và NPT theo số tháng thực có → số thuế phải
    /// khấu trừ cả năm, so số đã khấu trừ để biết nộp thêm hay nộp thừa.
    /// NLĐ không ủy quyền thì không tính.
    /// </summary>
    public static class QuyetToanService
    {
        public const string PhuLuc1 = "05-1";
        public const string PhuLuc2 = "05-2";

        /// <summary>Bậc thuế tháng nhân 12 → bậc thuế năm (luỹ tiến tính theo năm).</summary>
        public static List<BacThue> BieuNam(IEnumerable<BacThue> bieuThang) =>
            (bieuThang ?? Enumerable.Empty<BacThue>()).Select(b => new BacThue
            {
                Bac = b.Bac,
                TuThuNhap = b.TuThuNhap * 12,
                DenThuNhap = b.DenThuNhap.HasValue ? b.DenThuNhap.Value * 12 : (double?)null,
                ThueSuat = b.ThueSuat
            }).ToList();

        /// <summary>Tổng số tháng có NPT trong năm (cộng theo từng đợt đăng ký).</summary>
        public static int SoThangNPT(IEnumerable<NguoiPhuThuocKy> ds, int nam)
        {
            var dauNam = new DateTime(nam, 1, 1);
            // Every date is moved to the first of its month, so 1 December stands for the last
            // month of the year.
            var cuoiNam = new DateTime(nam, 12, 1);
            int tong = 0;
            // MaNV is ignored, so callers must pass one employee's periods only. Overlapping
            // periods are each counted.
            foreach (var n in ds ?? Enumerable.Empty<NguoiPhuThuocKy>())
            {
                var tu = new DateTime(n.TuThang.Year, n.TuThang.Month, 1);
                var den = n.DenThang.HasValue ? new DateTime(n.DenThang.Value.Year, n.DenThang.Value.Month, 1) : cuoiNam;
                if (tu < dauNam) tu = dauNam;
                if (den > cuoiNam) den = cuoiNam;
                // Inclusive month count after clipping to the year, e.g. 15 Apr–3 Jun gives 3. A
                // period outside the year gives 0.
                if (den >= tu) tong += (den.Year - tu.Year) * 12 + (den.Month - tu.Month) + 1;
            }
            return tong;
        }

        /// <summary>
        /// Counts periods with at least one month in the year, not distinct people.
        /// </summary>
        public static int SoNPTTrongNam(IEnumerable<NguoiPhuThuocKy> ds, int nam) =>
            (ds ?? Enumerable.Empty<NguoiPhuThuocKy>()).Count(n => SoThangNPT(new[] { n }, nam) > 0);

        /// <summary>
        /// Tổng hợp theo NLĐ từ các đợt CHI: giá trị tổng năm (tất cả các lần
        /// chi trong năm), cư trú/không cư trú lấy từ lần chi cuối cùng. Thứ tự: 05-1, 05-2.
        /// </summary>
        public static List<DongQuyetToan> TongHop(int nam, IEnumerable<DongChiTra> dongNam)
        {
            var ketQua = new List<DongQuyetToan>();
            // MaNV is grouped case-insensitively, and null is treated as "".
            foreach (var nhom in (dongNam ?? Enumerable.Empty<DongChiTra>()).GroupBy(d => d.MaNV ?? "", StringComparer.OrdinalIgnoreCase))
            {
                // Sorting by date, then ChiTraID, makes Last() the latest payment. Residency and
                // MaNV spelling come from it.
                var ds = nhom.OrderBy(d => d.NgayChi).ThenBy(d => d.ChiTraID).ToList();
                var cuoi = ds.Last();
                bool cuTru = cuoi.CuTru;
                ketQua.Add(new DongQuyetToan
                {
                    Nam = nam,
                    MaNV = cuoi.MaNV,
                    CuTru = cuTru,
                    PhuLuc = (cuTru && ds.Any(d => d.Dien == "LT")) ? QuyetToanService.PhuLuc1 : QuyetToanService.PhuLuc2,
                    SoLanChi = ds.Count,
                    SoThangCoTN = ds.Select(d => d.NgayChi.Month).Distinct().Count(),
                    TongThuNhap = ds.Sum(d => d.TongThuNhap),
                    ThuNhapChiuThue = ds.Sum(d => d.ThuNhapChiuThue),
                    BaoHiem = ds.Sum(d => d.BaoHiem),
                    ThueDaKhauTru = ds.Sum(d => d.ThueKhauTru)
                });
            }
            // "05-1" sorts before "05-2", which keeps resident progressive rows first.
            return ketQua.OrderBy(d => d.PhuLuc).ThenBy(d => d.MaNV).ToList();
        }

        /// <summary>Giảm trừ + thuế phải khấu trừ cả năm cho một dòng (chỉ dòng ủy quyền).</summary>
        public static void Tinh(DongQuyetToan d, ThamSoThueChi ts, int soNguoiPhuThuoc, int soThangNPT)
        {
            // Rows that are not delegated, and all 05-2 rows, get zero allowances and tax. UyQuyen
            // is forced false, so 05-2 rows never count in part II of ChiTieu.
            if (!d.UyQuyen || d.PhuLuc != QuyetToanService.PhuLuc1) // NLĐ không ủy quyền / không cư trú không quyết toán 05-1
            {
                d.UyQuyen = false;
                d.SoThangBanThan = 0;
                d.GiamTruBanThan = 0;
                // A 05-1 row keeps its dependent count even when not delegated.
                d.SoNguoiPhuThuoc = d.PhuLuc == QuyetToanService.PhuLuc1 ? Math.Max(0, soNguoiPhuThuoc) : 0;
                d.SoThangNPT = 0;
                d.GiamTruNPT = 0;
                d.ThuNhapTinhThue = 0;
                d.ThuePhaiKhauTru = 0;
                d.ThueConPhaiNop = 0;
                d.ThueNopThua = 0;
                return;
            }
            // The personal allowance always covers 12 months, however many months had income.
            d.SoThangBanThan = 12;
            // Example: a monthly allowance of 11,000,000 gives 132,000,000.
            d.GiamTruBanThan = Math.Round(ts.GiamTruBanThan * 12, 0);
            d.SoNguoiPhuThuoc = Math.Max(0, soNguoiPhuThuoc);
            d.SoThangNPT = Math.Max(0, soThangNPT);
            d.GiamTruNPT = Math.Round(ts.GiamTruPhuThuoc * d.SoThangNPT, 0);
            // Floored at zero and rounded to whole dong.
            d.ThuNhapTinhThue = Math.Max(0, Math.Round(d.ThuNhapChiuThue - d.BaoHiem - d.GiamTruBanThan - d.GiamTruNPT, 0));
            d.ThuePhaiKhauTru = ThueTncn.Tinh(d.ThuNhapTinhThue, BieuNam(ts.BieuThue));
            // At most one of ThueConPhaiNop / ThueNopThua is nonzero. When the amounts are equal,
            // both are 0.
            d.ThueConPhaiNop = Math.Max(0, d.ThuePhaiKhauTru - d.ThueDaKhauTru);
            d.ThueNopThua = Math.Max(0, d.ThueDaKhauTru - d.ThuePhaiKhauTru);
        }

        /// <summary>Chỉ tiêu tờ khai 05/KK-TNCN: phần chung từ bảng kê + phần quyết toán ủy quyền.</summary>
        public static List<ChiTieuToKhai> ChiTieu(IEnumerable<DongChiTra> dongNam, IList<DongQuyetToan> qt)
        {
            var tk = ToKhai05Service.TongHop(dongNam);
            var ds = new List<ChiTieuToKhai>();
            // ds.Count is read before Add, so STT and Ma start at 1 and QT1. Reordering or
            // inserting a call renumbers every later MaChiTieu. Loc is null on section headers and
            // empty on unfiltered rows.
            Action<string, string, string, double, string> them = (so, ten, dv, v, loc) =>
                ds.Add(new ChiTieuToKhai { STT = ds.Count + 1, So = so, Ma = "QT" + (ds.Count + 1), Ten = ten, DonVi = dv, GiaTri = v, Loc = loc });
            // After Tinh, only delegated 05-1 rows are flagged, so part II totals cover them
            // alone.
            var uyQuyen = qt.Where(x => x.UyQuyen).ToList();

            them("I", "NGHĨA VỤ KHẤU TRỪ THUẾ CỦA TỔ CHỨC TRẢ THU NHẬP", "", 0, null);
            them("1", "Tổng số người lao động", "Người", tk.TongNLD, "");
            them("", "Trong đó: Cá nhân cư trú có hợp đồng lao động", "Người", tk.NLDCuTruHDLD, "HDLD");
            them("2", "Tổng số cá nhân đã khấu trừ thuế", "Người", tk.SoCNKhauTruCuTru + tk.SoCNKhauTruKhongCuTru, "KT");
            them("2.1", "Cá nhân cư trú", "Người", tk.SoCNKhauTruCuTru, "KT_CT");
            them("2.2", "Cá nhân không cư trú", "Người", tk.SoCNKhauTruKhongCuTru, "KT_KCT");
            them("3", "Tổng thu nhập chịu thuế trả cho cá nhân", "VNĐ", tk.TNCTCuTru + tk.TNCTKhongCuTru, "");
            them("3.1", "Cá nhân cư trú", "VNĐ", tk.TNCTCuTru, "CT");
            them("3.2", "Cá nhân không cư trú", "VNĐ", tk.TNCTKhongCuTru, "KCT");
            them("4", "Tổng thu nhập chịu thuế trả cho cá nhân thuộc diện phải khấu trừ thuế", "VNĐ", tk.TNCTKhauTruCuTru + tk.TNCTKhauTruKhongCuTru, "KT");
            them("4.1", "Cá nhân cư trú", "VNĐ", tk.TNCTKhauTruCuTru, "KT_CT");
            them("4.2", "Cá nhân không cư trú", "VNĐ", tk.TNCTKhauTruKhongCuTru, "KT_KCT");
            them("5", "Tổng số thuế thu nhập cá nhân đã khấu trừ", "VNĐ", tk.ThueCuTru + tk.ThueKhongCuTru, "KT");
            them("5.1", "Cá nhân cư trú", "VNĐ", tk.ThueCuTru, "KT_CT");
            them("5.2", "Cá nhân không cư trú", "VNĐ", tk.ThueKhongCuTru, "KT_KCT");

            them("II", "NGHĨA VỤ QUYẾT TOÁN THAY CHO CÁ NHÂN", "", 0, null);
            them("6", "Tổng số cá nhân ủy quyền cho tổ chức trả thu nhập quyết toán thay", "Người", uyQuyen.Count, "UQ");
            them("7", "Tổng số thuế thu nhập cá nhân phải khấu trừ", "VNĐ", uyQuyen.Sum(x => x.ThuePhaiKhauTru), "UQ");
            them("8", "Tổng số thuế thu nhập cá nhân đã khấu trừ", "VNĐ", uyQuyen.Sum(x => x.ThueDaKhauTru), "UQ");
            them("9", "Tổng số thuế thu nhập cá nhân còn phải nộp NSNN", "VNĐ", uyQuyen.Sum(x => x.ThueConPhaiNop), "UQ_NOP");
            them("10", "Tổng số thuế thu nhập cá nhân đã nộp thừa", "VNĐ", uyQuyen.Sum(x => x.ThueNopThua), "UQ_THUA");
            return ds;
        }
    }
}
