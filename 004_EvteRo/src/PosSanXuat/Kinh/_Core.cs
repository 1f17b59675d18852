using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Common;
using PrineVo.Controls;
using WelteRex;

// ---------------------------------------------------------------
// CORE SẢN XUẤT KÍNH
//
// Phần thuần logic, không phụ thuộc SQL / UI:
//  - Công đoạn kính: cắt, mài, khoan-khoét, tôi, đóng kiện (trạng thái Chờ / Xong / —)
//  - Thứ tự xác nhận / bỏ xác nhận công đoạn theo từng tấm
//  - Số tấm theo số lượng tấm + tính toán thuần (diện tích tấm, trạng thái lệnh)
// ---------------------------------------------------------------
namespace EvteRo.PosSanXuat.Kinh
{
    // =================================================================
    // 1) TRẠNG THÁI TẤM THEO CÔNG ĐOẠN
    // =================================================================

    public sealed class CongDoanKinh
    {
        /// <summary>
        /// Ma is the code TamTrangThai is keyed by and TheoMa matches on. Renaming it leaves saved
        /// states unreadable.
        /// </summary>
        public string Ma   { get; private set; }
        public string Ten  { get; private set; }
        public string Cot  { get; private set; }
        private CongDoanKinh(string ma, string ten, string cot) { Ma = ma; Ten = ten; Cot = cot; }

        public static readonly CongDoanKinh Cat      = new CongDoanKinh("CAT",     "Cắt",           "TT_Cat");
        public static readonly CongDoanKinh Mai      = new CongDoanKinh("MAI",     "Mài",           "TT_Mai");
        public static readonly CongDoanKinh Khoan    = new CongDoanKinh("KHOAN",   "Khoan / khoét", "TT_Khoan");
        public static readonly CongDoanKinh Toi      = new CongDoanKinh("TOI",     "Tôi",           "TT_Toi");
        public static readonly CongDoanKinh DongKien = new CongDoanKinh("DONGKIEN", "Đóng kiện",    "TT_DongKien");

        /// <summary>
        /// Stages in working order. TheoMa and TrangThaiLenh scan this array, so a new stage must
        /// be added here.
        /// </summary>
        public static readonly CongDoanKinh[] TatCa = new[] { Cat, Mai, Khoan, Toi, DongKien };

        /// <summary>Tìm công đoạn theo mã lưu trữ (CAT/MAI/KHOAN/TOI/DONGKIEN); null nếu không khớp.</summary>
        public static CongDoanKinh TheoMa(string ma)
        {
            // A null code is compared as empty, so it finds no stage and returns null instead of
            // throwing. Matching ignores case.
            foreach (var cd in TatCa)
                if (string.Equals(cd.Ma, ma ?? "", StringComparison.OrdinalIgnoreCase)) return cd;
            return null;
        }
    }

    /// <summary>Quy tắc nghiệp vụ của Sản xuất Kính (cắt -> mài / khoan -> tôi -> đóng kiện).</summary>
    public static class LenhSXKinhService
    {
        /// <summary>Chờ</summary>
        public const int Cho    = 0;
        /// <summary>Đang</summary>
        public const int Dang   = 1;
        /// <summary>Xong</summary>
        public const int Xong   = 2;
        /// <summary>"—" : không có công việc này với tấm / lệnh</summary>
        public const int KhongCan = 9;

        // ---- Trạng thái lệnh ----
        public const int LenhChoSX    = 0;
        /// <summary>
        /// TrangThaiLenh only ever yields 0, 1 or 2. LenhHuy is never derived from sheet states.
        /// These values match the filter in SXK_ListLenhSX.
        /// </summary>
        public const int LenhDangSX   = 1;
        public const int LenhHoanThanh = 2;
        public const int LenhHuy      = 9;

        /// <summary>Tên trạng thái công đoạn hiển thị ("—" cho ô không cần làm).</summary>
        public static string TenTrangThaiCD(int tt)
        {
            // Any unrecognised value, not only Cho, shows as "Chờ".
            switch (tt)
            {
                case Xong: return "Xong";
                case Dang: return "Đang";
                case KhongCan: return "—";   // ô không cần -> hiện "—"
                default: return "Chờ";
            }
        }

        /// <summary>Tên trạng thái lệnh hiển thị.</summary>
        public static string TenTrangThaiLenh(int tt)
        {
            switch (tt)
            {
                case LenhDangSX:    return "Đang sản xuất";
                case LenhHoanThanh: return "Hoàn thành";
                case LenhHuy:       return "Đã hủy";
                default:            return "Chờ sản xuất";
            }
        }

        // =================================================================
        // 2) SỐ TẤM theo Số lượng (tấm)
        // =================================================================

        /// <summary>Số tấm = Số lượng CW nếu > 0, ngược lại dùng Số lượng, tối thiểu 1.</summary>
        public static int SoTamTuDong(double soLuong, double soLuongCW)
        {
            // The CW count wins only when positive. Zero or negative falls back to soLuong.
            double n = soLuongCW > 0 ? soLuongCW : soLuong;
            // Example: 2.5 gives 3 and 2.4 gives 2. 0.4 rounds to 0 and is raised to 1, so even a
            // zero or negative quantity yields one sheet.
            int soTam = (int)Math.Round(n, MidpointRounding.AwayFromZero);
            return soTam < 1 ? 1 : soTam;
        }

        // =================================================================
        // 3) TÍNH TOÁN THUẦN
        // =================================================================

        /// <summary>m² của 1 tấm. Ưu tiên SoLuongM2 / số tấm khi đã có (đúng cho kính khoét,
        /// hình dạng lạ). Nếu không thì suy từ kích thước — coi là mm khi kích thước lớn hơn 20.</summary>
        public static double M2MotTam(double doDai, double doRong, double soLuongM2, int soTam)
        {
            // Example: 3.6 m² over 4 sheets gives 0.9 m². The result is rounded to 4 decimals.
            if (soLuongM2 > 0 && soTam > 0) return Math.Round(soLuongM2 / soTam, 4);
            if (doDai <= 0 || doRong <= 0) return 0;
            //kích thước > 20 coi là mm; 20 trở xuống giữ nguyên đơn vị
            double heSo = (doDai > 20 || doRong > 20) ? 1000 : 1;
            // Both sides are scaled when either exceeds 20. 1200 × 800 gives 0.96 m², 1.5 × 2
            // stays 3.0, and a mixed 25 × 10 gives 0.0003.
            return Math.Round((doDai / heSo) * (doRong / heSo), 4);
        }

        /// <summary>Gia công có khoan / khoét không (theo Mã hoặc Tên gia công, không phân biệt hoa thường).
        /// Dùng khi dòng không có đủ cờ quy trình.</summary>
        public static bool CoKhoan(string maGC, string tenGC)
        {
            // Null parts concatenate as empty. Any code or name merely containing one of the words
            // counts.
            string gop = (maGC + " " + tenGC).ToLowerInvariant();
            return gop.Contains("khoan") || gop.Contains("khoét") || gop.Contains("khoet");
        }

        /// <summary>
        /// Tách 3 cờ công đoạn (Mài / Khoan / Tôi) theo quy trình của dòng hóa đơn.
        /// Có đủ cả 3 cờ thì dùng đúng cờ; thiếu cờ nào (NULL) thì mặc định mài + tôi,
        /// khoan theo mã / tên gia công.
        /// </summary>
        public static void CongDoanTheoQuyTrinh(
            bool? qtMai, bool? qtKhoan, bool? qtToi,
            string maGC, string tenGC,
            out bool canMai, out bool canKhoan, out bool canToi)
        {
            // All three flags must be present to use the routine. A single NULL discards the other
            // two and falls back to the defaults below.
            if (qtMai.HasValue && qtKhoan.HasValue && qtToi.HasValue)
            {
                canMai   = qtMai.Value;
                canKhoan = qtKhoan.Value;
                canToi   = qtToi.Value;
                return;
            }

            //mặc định mài + tôi; khoan do tên / mã gia công quyết định
            canMai   = true;
            canKhoan = CoKhoan(maGC, tenGC);
            canToi   = true;
        }

        /// <summary>Đọc cờ nullable từ SQL: trả null khi NULL, ngược lại ép Boolean.</summary>
        public static bool? CoNull(object v)
        {
            // Both null and DBNull mean "flag not set".
            if (v == null || v == DBNull.Value) return null;
            return Convert.ToBoolean(v);
        }

        /// <summary>Lý do công đoạn không thể đặt "Xong" lúc này để hiện cho người dùng biết.
        /// null nếu Xong được.</summary>
        public static string LyDoKhongDuocXong(TamTrangThai t, CongDoanKinh cd)
        {
            // Not-needed and already-done are reported before any ordering check.
            int tt = t.Lay(cd);
            if (tt == KhongCan) return "không cần " + cd.Ten.ToLowerInvariant();
            if (tt == Xong)     return "đã xong " + cd.Ten.ToLowerInvariant();

            // các công đoạn sau bắt buộc xong theo thứ tự
            if (cd == CongDoanKinh.Cat) return null;             // cắt trước
            // Cutting has no prerequisite. Every later stage requires cutting to be Xong; Dang or
            // KhongCan does not count.
            if (t.Lay(CongDoanKinh.Cat)    != Xong) return "chưa cắt";
            // Tempered glass cannot be reworked, so grinding and drilling must be done or not
            // needed first. There is no order between grinding and drilling.
            if (cd == CongDoanKinh.Toi)
            {
                if (!XongHoacKhongCan(t.Lay(CongDoanKinh.Mai)))  return "chưa mài";
                if (!XongHoacKhongCan(t.Lay(CongDoanKinh.Khoan))) return "chưa khoan / khoét";
            }
            // Packing needs grinding, drilling and tempering each done or not needed. A stage in
            // Dang blocks it.
            if (cd == CongDoanKinh.DongKien)
                foreach (var con in new[] { CongDoanKinh.Mai, CongDoanKinh.Khoan, CongDoanKinh.Toi })
                    if (!XongHoacKhongCan(t.Lay(con))) return "chưa " + con.Ten.ToLowerInvariant();
            return null;
        }

        /// <summary>Lý do không thể bỏ xác nhận công đoạn: công đoạn chưa xác nhận, hoặc công đoạn sau
        /// đã xong. null nếu bỏ được.</summary>
        public static string LyDoKhongDuocBo(TamTrangThai t, CongDoanKinh cd)
        {
            int tt = t.Lay(cd);
            // Only Xong or Dang can be undone. Cho and KhongCan cannot.
            if (tt != Xong && tt != Dang) return "chưa xác nhận " + cd.Ten.ToLowerInvariant();
            // Only a dependent stage in Xong blocks the undo. One in Dang does not.
            foreach (var sau in CongDoanPhuThuoc(cd))
                if (t.Lay(sau) == Xong) return "đã xong " + sau.Ten.ToLowerInvariant();
            return null;
        }

        /// <summary>Các công đoạn làm sau, phụ thuộc vào công đoạn cd.</summary>
        private static CongDoanKinh[] CongDoanPhuThuoc(CongDoanKinh cd)
        {
            // Must mirror the prerequisites in LyDoKhongDuocXong. Otherwise an undo could leave a
            // later stage done without its prerequisite.
            if (cd == CongDoanKinh.Cat)  return new[] { CongDoanKinh.Mai, CongDoanKinh.Khoan, CongDoanKinh.Toi, CongDoanKinh.DongKien };
            if (cd == CongDoanKinh.Mai || cd == CongDoanKinh.Khoan) return new[] { CongDoanKinh.Toi, CongDoanKinh.DongKien };
            if (cd == CongDoanKinh.Toi)  return new[] { CongDoanKinh.DongKien };
            // Packing has no dependents, so once confirmed it can always be undone.
            return new CongDoanKinh[0];
        }

        private static bool XongHoacKhongCan(int tt) { return tt == Xong || tt == KhongCan; }

        /// <summary>
        /// Trạng thái của lệnh từ trạng thái công đoạn các tấm.
        ///  - Chờ sản xuất : chưa có tấm nào làm gì.
        ///  - Đang sản xuất: đã có tấm được làm (Đang / Xong) nhưng chưa đóng kiện hết.
        ///  - Hoàn thành   : mọi tấm đều đã đóng kiện xong.
        /// </summary>
        public static int TrangThaiLenh(IEnumerable<TamTrangThai> tams)
        {
            // moiTamDongKien starts true. An empty sheet list is caught by coTam and returns
            // waiting.
            bool coTam = false, coLamGi = false, moiTamDongKien = true;
            foreach (var t in tams)
            {
                coTam = true;
                foreach (var cd in CongDoanKinh.TatCa)
                {
                    int tt = t.Lay(cd);
                    // Dang or Xong on any stage of any sheet leaves waiting. KhongCan does not
                    // count.
                    if (tt == Xong || tt == Dang) coLamGi = true;
                }
                if (t.Lay(CongDoanKinh.DongKien) != Xong) moiTamDongKien = false;
            }
            // Example: three sheets with one cut gives in production. All three packed gives
            // complete.
            if (!coTam || !coLamGi) return LenhChoSX;
            return moiTamDongKien ? LenhHoanThanh : LenhDangSX;
        }

        /// <summary>Trạng thái từng công đoạn của một tấm, theo mã công đoạn.</summary>
        public sealed class TamTrangThai
        {
            /// <summary>
            /// Keys are stage codes, compared ignoring case. A missing key reads as Cho.
            /// </summary>
            public readonly Dictionary<string, int> TT = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

            /// <summary>Trạng thái của công đoạn; chưa có thì là Chờ.</summary>
            public int Lay(CongDoanKinh cd)
            {
                int tt;
                // An absent code reads as Cho (0), so a new sheet needs no entries.
                return TT.TryGetValue(cd.Ma, out tt) ? tt : Cho;
            }
        }
    }
}
