using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using TalriRo;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Một ký hiệu chấm công trong danh mục.</summary>
    public class KyHieuCong
    {
        public string KyHieu { get; set; }
        public string TenKyHieu { get; set; }
        /// <summary>"L" lễ · "O" khác (ốm, thai sản…).</summary>
        public string Nhom { get; set; }
        /// <summary>Số công quy đổi: 1 = cả ngày làm việc được tính, 0 = nghỉ không công.</summary>
        public double SoCong { get; set; }
        /// <summary>Hệ số hưởng lương: 1 = lương ngày thường, 0 = không lương.</summary>
        public double CongHuongLuong { get; set; }
        public double SoNgayPhep { get; set; }
        public string MauNen { get; set; }
    }

    /// <summary>Đơn nghỉ áp dụng vào bảng công.</summary>
    public class DonNghiApDung
    {
        public long ID { get; set; }
        public string MaNV { get; set; }
        public string KyHieu { get; set; }
        /// <summary>null = một ngày đủ, S = buổi sáng, C = buổi chiều.</summary>
        public string Buoi { get; set; }
        public DateTime TuNgay { get; set; }
        public DateTime DenNgay { get; set; }
    }

    /// <summary>
    /// Một đoạn công trong ngày: ký hiệu + độ dài tính theo NGÀY (0 → 1). 0.5 = nửa ngày,
    /// 2 giờ = 0.25. Giữ cả giờ gốc để hiển thị "2g" thay vì "0.25 ngày".
    /// </summary>
    public class DongCong
    {
        public string KyHieu { get; set; }
        public double SoNgay { get; set; }
        /// <summary>Giờ gốc nếu người dùng gõ "2" + g. Không dùng để tính.</summary>
        public double? SoGio { get; set; }
        public string Buoi { get; set; }
        public long? DonNghiID { get; set; }
        public string GhiChu { get; set; }

        public DongCong Clone()
        {
            return (DongCong)MemberwiseClone();
        }
    }

    /// <summary>
    /// Nguồn sự thật của chấm công một nhân viên một tháng. Bảng hiển thị, báo cáo,
    /// bảng lương đều đọc từ đây, không đọc ô.
    /// </summary>
    public class CongThang
    {
        /// <summary>
        /// Slot index equals the day number (1..31), so slot 0 is never filled by Dat, Clone or
        /// TatCa. Every slot always holds a list, because Dat turns null into an empty list.
        /// </summary>
        private readonly List<DongCong>[] ngay = new List<DongCong>[32];

        public CongThang(string maNV, int nam, int thang)
        {
            MaNV = maNV;
            Nam = nam;
            Thang = thang;
            for (int i = 0; i < ngay.Length; i++)
            {
                ngay[i] = new List<DongCong>();
            }
        }

        public string MaNV { get; private set; }
        public int Nam { get; private set; }
        public int Thang { get; private set; }
        public int SoNgay { get { return DateTime.DaysInMonth(Nam, Thang); } }

        /// <summary>Danh sách đoạn công của ngày d (1..31). Luôn trả về danh sách, có thể rỗng.</summary>
        public List<DongCong> this[int d]
        {
            // Returns the live list, so callers that change it change this month directly. An
            // index outside 0..31 throws.
            get { return ngay[d]; }
        }

        public void Dat(int d, IEnumerable<DongCong> dong)
        {
            // Each entry is copied, so later edits to the caller's entries don't reach this month.
            // DongCong holds only strings and value types, so a memberwise copy shares nothing
            // that can be changed.
            ngay[d] = dong == null ? new List<DongCong>() : dong.Select(x => x.Clone()).ToList();
        }

        public CongThang Clone()
        {
            CongThang kq = new CongThang(MaNV, Nam, Thang);
            for (int d = 1; d <= 31; d++)
            {
                kq.Dat(d, ngay[d]);
            }
            return kq;
        }

        /// <summary>
        /// Yields the stored entries themselves, not copies, in day order.
        /// </summary>
        public IEnumerable<DongCong> TatCa()
        {
            for (int d = 1; d <= 31; d++)
            {
                foreach (DongCong x in ngay[d])
                {
                    yield return x;
                }
            }
        }
    }

    public static class ChamCongService
    {
        public const string KyHieuDiLam = "X";
        public const string KyHieuNuaNgay = "X2";
        public const string KyHieuLe = "L";
        public const string KyHieuPhep = "P";
        public const string KyHieuPhepNuaNgay = "P2";
        public const string BuoiSang = "S";
        public const string BuoiChieu = "C";
        /// <summary>
        /// Tolerance for comparing sums of fractional days. For example, three entries of 1/3 day
        /// must still count as exactly one day.
        /// </summary>
        public const double SaiSo = 0.0001;

        /// <summary>Độ dài tối đa của chuỗi tóm tắt trong ô.</summary>
        public const int DoDaiTomTat = 10;

        public static string TenCot(int ngay)
        {
            return "D" + ngay.ToString("00");
        }

        /// <summary>Cột lưới "D07" → 7. Cột khác → 0.</summary>
        public static int NgayCuaCot(string tenCot)
        {
            int d;
            // Only the three-character form is accepted, so "D7" and "D007" both give 0.
            if (string.IsNullOrEmpty(tenCot) || tenCot.Length != 3 || (tenCot[0] != 'D' && tenCot[0] != 'd'))
            {
                return 0;
            }
            if (int.TryParse(tenCot.Substring(1), out d) && d >= 1 && d <= 31)
            {
                return d;
            }
            return 0;
        }

        /// <summary>Số ngày công chuẩn của tháng: số ngày trừ số ngày nghỉ trong tuần.</summary>
        public static double CongChuan(int nam, int thang, DayOfWeek ngayNghi)
        {
            int chuan = 0;
            int soNgay = DateTime.DaysInMonth(nam, thang);
            for (int d = 1; d <= soNgay; d++)
            {
                // Only one weekly rest day is subtracted, and holidays are not. A 30-day month
                // with four rest weekdays gives 26.
                if (new DateTime(nam, thang, d).DayOfWeek != ngayNghi)
                {
                    chuan++;
                }
            }
            return chuan;
        }

        /// <summary>Ngày nằm trong [vào, nghỉ]. Ngày vào/nghỉ của nhân viên tính đủ.</summary>
        public static bool TrongThoiGianLam(DateTime ngay, DateTime? ngayVao, DateTime? ngayNghi)
        {
            // With no start date, no day falls within working time.
            if (ngayVao == null || ngay.Date < ngayVao.Value.Date)
            {
                return false;
            }
            return ngayNghi == null || ngay.Date <= ngayNghi.Value.Date;
        }

        /// <summary>"X" / "L" / "" cho một ngày, null nếu ngoài thời gian làm việc.</summary>
        public static string KyHieuMacDinh(DateTime ngay, DateTime? ngayVao, DateTime? ngayNghiViec,
            DayOfWeek ngayNghi, ISet<DateTime> ngayLe)
        {
            if (!TrongThoiGianLam(ngay, ngayVao, ngayNghiViec))
            {
                return null;
            }
            // The rest weekday is checked before holidays, so a holiday on the rest day gives ""
            // rather than "L".
            if (ngay.DayOfWeek == ngayNghi)
            {
                return "";
            }
            if (ngayLe != null && ngayLe.Contains(ngay.Date))
            {
                return KyHieuLe;
            }
            return KyHieuDiLam;
        }

        public static bool LaNgayLamViec(DateTime ngay, DateTime? ngayVao, DateTime? ngayNghiViec,
            DayOfWeek ngayNghi, ISet<DateTime> ngayLe)
        {
            return KyHieuMacDinh(ngay, ngayVao, ngayNghiViec, ngayNghi, ngayLe) == KyHieuDiLam;
        }

        public static double TongNgay(IEnumerable<DongCong> dong)
        {
            // No clamping is applied, so a day can total more than 1.
            return dong == null ? 0 : dong.Sum(x => x.SoNgay);
        }

        /// <summary>Sáng trước, đoạn không ghi buổi ở giữa, chiều sau.</summary>
        private static int ThuTuBuoi(string buoi)
        {
            return buoi == BuoiSang ? 0 : (buoi == BuoiChieu ? 2 : 1);
        }

        /// <summary>
        /// Gộp các đoạn cùng (ký hiệu, buổi, nguồn) thành một, bỏ đoạn rỗng và sắp
        /// sáng → không ghi buổi → chiều. Cùng ký hiệu nhưng khác nguồn (một đoạn của
        /// đơn, một đoạn tự nhập) thì giữ hai đoạn, nếu không sẽ mất dấu đơn.
        /// </summary>
        public static void ChuanHoa(List<DongCong> dong)
        {
            // The loop runs backwards so that RemoveAt never shifts unvisited indices, and a
            // duplicate is folded into the earlier entry, which keeps its position.
            for (int i = dong.Count - 1; i >= 0; i--)
            {
                DongCong x = dong[i];
                // Symbols are normalised in place on the caller's entries.
                x.KyHieu = (x.KyHieu ?? "").Trim().ToUpperInvariant();
                // Entries with a note or typed hours never merge, because one merged entry could
                // not keep both notes or both hour counts.
                if (x.SoNgay <= SaiSo || x.KyHieu.Length == 0)
                {
                    dong.RemoveAt(i);
                    continue;
                }
                DongCong giong = dong.Take(i).FirstOrDefault(y =>
                    string.Equals(y.KyHieu, x.KyHieu, StringComparison.OrdinalIgnoreCase)
                    && y.Buoi == x.Buoi && y.DonNghiID == x.DonNghiID
                    && string.IsNullOrEmpty(y.GhiChu) && string.IsNullOrEmpty(x.GhiChu)
                    && y.SoGio == null && x.SoGio == null);
                if (giong != null)
                {
                    giong.SoNgay += x.SoNgay;
                    dong.RemoveAt(i);
                }
            }
            // Sort order is morning, then no session, then afternoon; the original index keeps the
            // order stable within each group. For example, [C:X, P, S:X2] becomes [S:X2, P, C:X].
            List<DongCong> batDau = dong.Select((x, i) => new {x, i})
                .OrderBy(a => ThuTuBuoi(a.x.Buoi)).ThenBy(a => a.i).Select(a => a.x).ToList();
            // The caller's list instance is refilled rather than replaced, so references held
            // elsewhere see the new order.
            dong.Clear();
            dong.AddRange(batDau);
        }

        /// <summary>
        /// Chuỗi đưa vào ô: các ký hiệu nối bằng "/", "P:0.5/X:0.5" → "P/X",
        /// cắt ở DoDaiTomTat ký tự.
        /// </summary>
        public static string TomTat(IEnumerable<DongCong> dong)
        {
            if (dong == null)
            {
                return "";
            }
            List<DongCong> it = dong.Where(x => x.SoNgay > SaiSo).ToList();
            if (it.Count == 0)
            {
                return "";
            }
            // Distinct keeps the first occurrence after sorting. The cut at DoDaiTomTat can split
            // a symbol partway through.
            List<string> kyHieu = it.OrderBy(x => ThuTuBuoi(x.Buoi)).Select(x => x.KyHieu)
                .Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            string kq = string.Join("/", kyHieu);
            return kq.Length > DoDaiTomTat ? kq.Substring(0, DoDaiTomTat) : kq;
        }

        public static string So(double v)
        {
            // Uses invariant culture, so the decimal point is always ".": 0.25 gives "0.25" and
            // 1/3 gives "0.3333".
            return Math.Round(v, 4).ToString("0.####", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Bản diễn giải đầy đủ, mỗi đoạn một dòng.
        /// </summary>
        public static string DienGiai(IEnumerable<DongCong> dong, IDictionary<string, KyHieuCong> danhMuc)
        {
            if (dong == null)
            {
                return "";
            }
            List<string> dong1 = new List<string>();
            foreach (DongCong x in dong)
            {
                KyHieuCong meta; string ten = danhMuc != null && danhMuc.TryGetValue(x.KyHieu ?? "", out meta) ? " - " + meta.TenKyHieu : "";
                StringBuilder sb = new StringBuilder(x.KyHieu).Append(' ').Append(So(x.SoNgay)).Append(" ngày");
                if (x.SoGio != null)
                {
                    sb.Append(" (").Append(So(x.SoGio.Value)).Append(" giờ)");
                }
                if (x.Buoi == BuoiSang)
                {
                    sb.Append(", sáng");
                }
                else if (x.Buoi == BuoiChieu)
                {
                    sb.Append(", chiều");
                }
                if (x.DonNghiID != null)
                {
                    sb.Append(", theo đơn nghỉ");
                }
                if (!string.IsNullOrEmpty(x.GhiChu))
                {
                    sb.Append(", ").Append(x.GhiChu);
                }
                dong1.Add(sb.Append(ten).ToString());
            }
            return string.Join(Environment.NewLine, dong1);
        }

        /// <summary>
        /// Đọc chuỗi công nhập tay. Phân tách "/", "+" và ";". Mục không ghi số chia đều
        /// phần ngày còn lại, "P:0.5" là nửa ngày, "P:2g" là 2 giờ theo gioCongNgay
        /// (mặc định 8). Tổng quá 1 bị từ chối.
        /// </summary>
        public static List<DongCong> DocChuoi(string text, double gioCongNgay, out string loi)
        {
            // Empty text gives an empty list with no error. Any error returns null with loi set.
            loi = null;
            List<DongCong> kq = new List<DongCong>();
            text = (text ?? "").Trim();
            if (text.Length == 0)
            {
                return kq;
            }
            if (gioCongNgay <= 0)
            {
                gioCongNgay = 8;
            }
            List<DongCong> trongCung = new List<DongCong>();
            foreach (string mucGoc in text.Split(new[] {'/', '+', ';'}, StringSplitOptions.RemoveEmptyEntries))
            {
                string muc = mucGoc.Trim();
                if (muc.Length == 0)
                {
                    continue;
                }
                DongCong x = new DongCong();
                // ':', '*' and '=' all separate a symbol from its quantity. The limit of 2 keeps
                // the rest of the item whole.
                string[] tach = muc.Split(new[] {':', '*', '='}, 2);
                x.KyHieu = tach[0].Trim().ToUpperInvariant();
                if (x.KyHieu.Length == 0)
                {
                    loi = "Thiếu ký hiệu trong \"" + muc + "\".";
                    return null;
                }
                if (tach.Length == 2)
                {
                    string ts = tach[1].Trim().ToLowerInvariant();
                    // A trailing "h" or "g" means hours. With gioCongNgay 8, "P:2g" gives SoGio 2
                    // and SoNgay 0.25.
                    bool theoGio = ts.EndsWith("h") || ts.EndsWith("g");
                    if (theoGio)
                    {
                        ts = ts.Substring(0, ts.Length - 1).Trim();
                    }
                    double so = NhanSuThamSo.ParseDouble(ts, -1);
                    // Zero and negative quantities are rejected here.
                    if (so <= 0)
                    {
                        loi = "Số lượng không hợp lệ trong \"" + muc + "\".";
                        return null;
                    }
                    if (theoGio)
                    {
                        x.SoGio = so;
                        x.SoNgay = so / gioCongNgay;
                    }
                    else
                    {
                        x.SoNgay = so;
                    }
                }
                else
                {
                    trongCung.Add(x);
                }
                kq.Add(x);
            }
            // DongCong does not override Equals, so Except removes the shared entries by
            // reference. For "P:0.5/X/X2", da is 0.5, so X and X2 each get 0.25.
            double da = TongNgay(kq.Except(trongCung));
            if (trongCung.Count > 0)
            {
                double rieng = 1 - da;
                // If the explicit quantities already fill the day, the entries without a number
                // would get nothing, so the text is rejected.
                if (rieng <= SaiSo)
                {
                    loi = "Không còn phần ngày cho " + string.Join(", ", trongCung.Select(x => x.KyHieu)) + ".";
                    return null;
                }
                foreach (DongCong x in trongCung)
                {
                    x.SoNgay = rieng / trongCung.Count;
                }
            }
            // Hours can push a day past 1. With 8 hours per day, "X:10g" is 1.25 and is rejected.
            if (TongNgay(kq) > 1 + SaiSo)
            {
                loi = "Tổng công trong ngày vượt 1 ngày (" + So(TongNgay(kq)) + ").";
                return null;
            }
            // Merging happens after splitting, so "X/X" gives two halves that merge into X 1.
            ChuanHoa(kq);
            return kq;
        }

        /// <summary>Danh sách lỗi của một ngày, rỗng là hợp lệ. <paramref name="danhMuc"/> null bỏ qua kiểm tra tồn tại.</summary>
        public static string KiemTraNgay(IList<DongCong> dong, IDictionary<string, KyHieuCong> danhMuc)
        {
            List<string> loi = new List<string>();
            foreach (DongCong x in dong)
            {
                if (string.IsNullOrWhiteSpace(x.KyHieu))
                {
                    loi.Add("Dòng thiếu ký hiệu.");
                }
                else if (danhMuc != null && !danhMuc.ContainsKey(x.KyHieu.Trim()))
                {
                    loi.Add("Ký hiệu " + x.KyHieu + " không có trong danh mục.");
                }
                if (x.SoNgay <= 0 || x.SoNgay > 1 + SaiSo)
                {
                    loi.Add("Phần ngày của " + x.KyHieu + " phải lớn hơn 0 và không quá 1.");
                }
            }
            if (TongNgay(dong) > 1 + SaiSo)
            {
                loi.Add("Tổng công trong ngày vượt 1 ngày (" + So(TongNgay(dong)) + ").");
            }
            // Identical messages from several entries are reported once.
            return string.Join(Environment.NewLine, loi.Distinct());
        }

        /// <summary>
        /// Ghi danh sách đoạn vào một ngày. Đoạn nhập không mang mã đơn mà trùng ký hiệu và
        /// phần ngày với một đoạn của đơn đã có thì giữ đoạn của đơn, để không mất dấu đơn.
        /// </summary>
        public static void DatNgay(CongThang cong, int d, List<DongCong> moi)
        {
            List<DongCong> cu = cong[d];
            List<DongCong> kq = new List<DongCong>();
            foreach (DongCong x0 in moi)
            {
                DongCong x = x0.Clone();
                if (x.DonNghiID == null)
                {
                    // A typed entry equal to an existing order entry (same symbol, same day share)
                    // reuses that entry, keeping its order ID and session. The Contains check
                    // stops one order entry being reused for two typed entries.
                    DongCong co = cu.FirstOrDefault(c => c.DonNghiID != null && !kq.Contains(c)
                        && string.Equals(c.KyHieu, x.KyHieu, StringComparison.OrdinalIgnoreCase)
                        && Math.Abs(c.SoNgay - x.SoNgay) < SaiSo);
                    if (co != null)
                    {
                        kq.Add(co);
                        continue;
                    }
                }
                kq.Add(x);
            }
            ChuanHoa(kq);
            cong.Dat(d, kq);
        }

        /// <summary>
        /// Chấm lại cả tháng theo ký hiệu mặc định. Ngày đã có công chỉ được ghi lại khi
        /// <paramref name="ghiDe"/>. Trả về số ngày đã đổi.
        /// </summary>
        public static int Fill(CongThang cong, DateTime? ngayVao, DateTime? ngayNghiViec,
            DayOfWeek ngayNghi, ISet<DateTime> ngayLe, bool ghiDe)
        {
            int doi = 0;
            int soNgay = cong.SoNgay;
            for (int d = 1; d <= 31; d++)
            {
                List<DongCong> hienTai = cong[d];
                // Days past the month's end are cleared and counted as changes.
                if (d > soNgay)
                {
                    if (hienTai.Count > 0)
                    {
                        cong.Dat(d, null);
                        doi++;
                    }
                    continue;
                }
                DateTime ngay = new DateTime(cong.Nam, cong.Thang, d);
                string ky = KyHieuMacDinh(ngay, ngayVao, ngayNghiViec, ngayNghi, ngayLe);
                List<DongCong> moi;
                // Days outside working time are cleared even when ghiDe is false.
                if (ky == null)
                {
                    moi = new List<DongCong>();
                }
                else if (ghiDe || hienTai.Count == 0)
                {
                    // A rest day gets an empty list. Other days get one full-day entry.
                    moi = ky.Length == 0
                        ? new List<DongCong>()
                        : new List<DongCong> {new DongCong {KyHieu = ky, SoNgay = 1}};
                }
                else
                {
                    continue;
                }
                // Only real changes are written and counted, so the return value is the number of
                // days whose content differed.
                if (!GiongNhau(hienTai, moi))
                {
                    cong.Dat(d, moi);
                    doi++;
                }
            }
            return doi;
        }

        /// <summary>
        /// The comparison is order-sensitive and ignores SoGio and GhiChu.
        /// </summary>
        private static bool GiongNhau(List<DongCong> a, List<DongCong> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (!string.Equals(a[i].KyHieu, b[i].KyHieu, StringComparison.OrdinalIgnoreCase)
                    || Math.Abs(a[i].SoNgay - b[i].SoNgay) > SaiSo
                    || a[i].DonNghiID != b[i].DonNghiID
                    || a[i].Buoi != b[i].Buoi)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Ký hiệu theo buổi: cả ngày giữ nguyên, nửa ngày dùng P2 cho phép, X2 cho các ký hiệu khác.</summary>
        public static string KyHieuTheoBuoi(string kyHieu, string buoi)
        {
            // "CN" is treated like no session, so the symbol stays unchanged.
            if (string.IsNullOrEmpty(buoi) || buoi == CN)
            {
                return kyHieu;
            }
            // Any half-day symbol other than P becomes X2.
            return string.Equals(kyHieu, KyHieuPhep, StringComparison.OrdinalIgnoreCase) ? KyHieuPhepNuaNgay : KyHieuNuaNgay;
        }

        private const string CN = "CN";

        private static bool NuaNgay(string buoi)
        {
            return buoi == BuoiSang || buoi == BuoiChieu;
        }

        /// <summary>
        /// Số ngày nghỉ của một đơn: chỉ đếm ngày làm việc, bỏ ngày nghỉ trong tuần và ngày lễ; đơn nửa ngày tính 0.5 mỗi ngày.
        /// </summary>
        public static double SoNgayNghi(DateTime tuNgay, DateTime denNgay, string buoi, DateTime? ngayVao,
            DateTime? ngayNghiViec, DayOfWeek ngayNghi, ISet<DateTime> ngayLe)
        {
            // A reversed range counts 0.
            if (denNgay.Date < tuNgay.Date)
            {
                return 0;
            }
            int soNgay = 0;
            for (DateTime d = tuNgay.Date; d <= denNgay.Date; d = d.AddDays(1))
            {
                if (LaNgayLamViec(d, ngayVao, ngayNghiViec, ngayNghi, ngayLe))
                {
                    soNgay++;
                }
            }
            // A three-day morning order over working days counts 1.5.
            return NuaNgay(buoi) ? soNgay * 0.5 : soNgay;
        }

        /// <summary>Bớt công từ đoạn cuối ngày trở lên, bỏ qua đoạn của đơn. Trả về phần còn thiếu.</summary>
        private static double BotDongTay(List<DongCong> dong, double can)
        {
            for (int i = dong.Count - 1; i >= 0 && can > SaiSo; i--)
            {
                DongCong x = dong[i];
                if (x.DonNghiID != null)
                {
                    continue;
                }
                if (x.SoNgay <= can + SaiSo)
                {
                    can -= x.SoNgay;
                    dong.RemoveAt(i);
                }
                else
                {
                    if (x.SoGio != null && x.SoNgay > 0)
                    {
                        // Typed hours shrink in proportion. An entry of 1 day and 8 hours trimmed
                        // by 0.5 keeps 0.5 day and 4 hours.
                        x.SoGio = x.SoGio.Value * (x.SoNgay - can) / x.SoNgay;
                    }
                    x.SoNgay -= can;
                    can = 0;
                }
            }
            return Math.Max(0, can);
        }

        /// <summary>
        /// Ghi nhận một đơn nghỉ vào tháng, chỉ trên ngày làm việc. Đơn cả ngày thay toàn bộ công
        /// của ngày; đơn nửa ngày bớt các đoạn tự nhập từ cuối cho đủ chỗ. Ngày đã có đoạn của
        /// đơn được bỏ qua. Trả về số ngày đã ghi.
        /// </summary>
        public static int ApDon(CongThang cong, DateTime? ngayVao, DateTime? ngayNghiViec,
            DayOfWeek ngayNghi, ISet<DateTime> ngayLe, DonNghiApDung don)
        {
            bool nua = NuaNgay(don.Buoi);
            double cong2 = nua ? 0.5 : 1;
            int ghi = 0;
            foreach (DateTime ngay in NgayCuaDonTrongThang(cong.Nam, cong.Thang, don))
            {
                if (!LaNgayLamViec(ngay, ngayVao, ngayNghiViec, ngayNghi, ngayLe))
                {
                    continue;
                }
                int d = ngay.Day;
                // Works on copies, so the month changes only at Dat.
                List<DongCong> dong = cong[d].Select(x => x.Clone()).ToList();
                // Skipping days that already carry this order makes re-applying the same order
                // change nothing.
                if (dong.Any(x => x.DonNghiID == don.ID))
                {
                    continue;
                }
                if (!nua)
                {
                    // A full-day order also removes other orders' entries on that day.
                    dong.Clear();
                }
                else
                {
                    // Only the part that free room doesn't cover is trimmed. A day holding X 1
                    // needs 0.5 trimmed; a day holding X 0.5 needs none.
                    double can = cong2 - (1 - TongNgay(dong));
                    if (can > SaiSo && BotDongTay(dong, can) > SaiSo)
                    {
                        continue;
                    }
                }
                dong.Add(new DongCong
                {
                    KyHieu = (don.KyHieu ?? "").Trim().ToUpperInvariant(),
                    SoNgay = cong2,
                    Buoi = nua ? don.Buoi : null,
                    DonNghiID = don.ID
                });
                ChuanHoa(dong);
                cong.Dat(d, dong);
                ghi++;
            }
            return ghi;
        }

        /// <summary>
        /// Gỡ đơn khỏi tháng và trả phần ngày đã gỡ về ký hiệu mặc định. Khi ngày không có đoạn
        /// mang mã đơn, chỉ gỡ nếu mọi đoạn của ngày đều là ký hiệu của đơn. Trả về số ngày đã gỡ.
        /// </summary>
        public static int GoDon(CongThang cong, DateTime? ngayVao, DateTime? ngayNghiViec,
            DayOfWeek ngayNghi, ISet<DateTime> ngayLe, DonNghiApDung don)
        {
            // Used for days where the order was entered by hand. A half-day P order is looked for
            // as "P2".
            string kyHieuCu = KyHieuTheoBuoi(don.KyHieu, don.Buoi);
            int go = 0;
            foreach (DateTime ngay in NgayCuaDonTrongThang(cong.Nam, cong.Thang, don))
            {
                int d = ngay.Day;
                List<DongCong> dong = cong[d].Select(x => x.Clone()).ToList();
                List<DongCong> cua = dong.Where(x => x.DonNghiID == don.ID).ToList();
                if (cua.Count == 0)
                {
                    cua = dong.Where(x => x.DonNghiID == null
                        && string.Equals(x.KyHieu, kyHieuCu, StringComparison.OrdinalIgnoreCase)).ToList();
                    // Removal without an order ID happens only when every entry on the day is that
                    // symbol, so mixed hand-entered days are left alone.
                    if (cua.Count == 0 || cua.Count != dong.Count)
                    {
                        continue;
                    }
                }
                double asang = TongNgay(cua);
                dong.RemoveAll(cua.Contains);
                // Outside working time, or on the rest day, nothing is put back.
                string ky = KyHieuMacDinh(ngay, ngayVao, ngayNghiViec, ngayNghi, ngayLe) ?? "";
                if (ky.Length > 0 && asang > SaiSo)
                {
                    // What is put back is capped by the room left. Removing P 0.5 from [X 0.5, P
                    // 0.5] adds X 0.5, which ChuanHoa merges into X 1.
                    dong.Add(new DongCong {KyHieu = ky, SoNgay = Math.Min(asang, Math.Max(0, 1 - TongNgay(dong)))});
                }
                ChuanHoa(dong);
                cong.Dat(d, dong);
                go++;
            }
            return go;
        }

        private static IEnumerable<DateTime> NgayCuaDonTrongThang(int nam, int thang, DonNghiApDung don)
        {
            DateTime dau = new DateTime(nam, thang, 1);
            DateTime cuoi = dau.AddMonths(1).AddDays(-1);
            // Clips the order's range to this month and ignores time of day. If they don't
            // overlap, nothing is yielded.
            DateTime tu = don.TuNgay.Date > dau ? don.TuNgay.Date : dau;
            DateTime den = don.DenNgay.Date < cuoi ? don.DenNgay.Date : cuoi;
            for (DateTime d = tu; d <= den; d = d.AddDays(1))
            {
                yield return d;
            }
        }

        /// <summary>Các tháng mà một khoảng ngày chạm vào.</summary>
        public static IEnumerable<Tuple<int, int>> ThangCuaDon(DateTime tuNgay, DateTime denNgay)
        {
            // A range from the 20th of one month to the 5th of the month two later yields three
            // (year, month) pairs. A reversed range yields none.
            for (DateTime m = new DateTime(tuNgay.Year, tuNgay.Month, 1); m <= new DateTime(denNgay.Year, denNgay.Month, 1); m = m.AddMonths(1))
            {
                yield return Tuple.Create(m.Year, m.Month);
            }
        }

        /// <summary>Công hưởng lương của một ngày, dùng trong bảng lương.</summary>
        public static double CongHuongLuongNgay(IEnumerable<DongCong> dong, IDictionary<string, double> congHuongLuong)
        {
            double hl;
            double kq = 0;
            foreach (DongCong x in dong)
            {
                // Symbols missing from the map add nothing. The key is trimmed but its case is not
                // changed.
                if (congHuongLuong.TryGetValue((x.KyHieu ?? "").Trim(), out hl))
                {
                    kq += hl * x.SoNgay;
                }
            }
            return kq;
        }

        /// <summary>
        /// Ghi nội dung từng ngày và các cột tổng của một tháng vào một dòng lưới.
        /// <paramref name="danhMuc"/> null thì không cộng ký hiệu nào vào các cột tổng.
        /// </summary>
        public static void GhiVaoDong(DataRow row, CongThang cong, IDictionary<string, KyHieuCong> danhMuc)
        {
            double congThucTe = 0, congPhep = 0, congLe = 0, congKL = 0, congOm = 0, congHuongLuong = 0;
            int soNgay = cong.SoNgay;
            for (int d = 1; d <= 31; d++)
            {
                string cot = TenCot(d);
                if (row.Table.Columns.Contains(cot))
                {
                    string tomTat = d <= soNgay ? TomTat(cong[d]) : "";
                    // Writes only when the text differs, so unchanged cells are not reassigned.
                    if (!string.Equals(CoreCols.GetString(cot, row), tomTat, StringComparison.Ordinal))
                    {
                        // An empty day is stored as DBNull, not as "".
                        row[cot] = tomTat.Length == 0 ? (object)DBNull.Value : tomTat;
                    }
                }
                if (d > soNgay)
                {
                    continue;
                }
                foreach (DongCong x in cong[d])
                {
                    KyHieuCong meta;
                    // Symbols missing from the catalog, or all symbols when it is null, add to no
                    // total.
                    if (danhMuc == null || !danhMuc.TryGetValue((x.KyHieu ?? "").Trim(), out meta))
                    {
                        continue;
                    }
                    double a = x.SoNgay;
                    congThucTe += meta.SoCong * a;
                    congPhep += meta.SoNgayPhep * a;
                    congHuongLuong += meta.CongHuongLuong * a;
                    // Holiday days are weighted by their paid factor.
                    if (meta.Nhom == "L")
                    {
                        congLe += meta.CongHuongLuong * a;
                    }
                    // Group "O" adds its full share to CongOm. Every other group, including "L",
                    // adds its unpaid share (1 − CongHuongLuong, floored at 0) to CongKL. A symbol
                    // with factor 0 held for half a day adds 0.5.
                    if (meta.Nhom == "O")
                    {
                        congOm += a;
                    }
                    else
                    {
                        congKL += Math.Max(0, 1 - meta.CongHuongLuong) * a;
                    }
                }
            }

            DatSo(row, "CongThucTe", congThucTe);
            DatSo(row, "CongPhep", congPhep);
            DatSo(row, "CongLe", congLe);
            DatSo(row, "CongKL", congKL);
            DatSo(row, "CongOm", congOm);
            DatSo(row, "CongHuongLuong", congHuongLuong);
        }

        /// <summary>
        /// Dựng lại CongThang từ nội dung ô của một dòng lưới. Ô không đọc được
        /// được giữ nguyên thành một ký hiệu cả ngày.
        /// </summary>
        public static CongThang TuCacO(DataRow row, int nam, int thang, double gioCongNgay)
        {
            CongThang kq = new CongThang(row.Table.Columns.Contains("MaNV") ? CoreCols.GetString("MaNV", row) : "", nam, thang);
            int soNgay = kq.SoNgay;
            for (int d = 1; d <= soNgay; d++)
            {
                string cot = TenCot(d);
                if (!row.Table.Columns.Contains(cot))
                {
                    continue;
                }
                string loi;
                // Cells hold TomTat text, so "P/X" reads back as P 0.5 and X 0.5. Typed fractions,
                // hours, sessions and order IDs are not in the cell and are not recovered.
                List<DongCong> dong = DocChuoi(CoreCols.GetString(cot, row), gioCongNgay, out loi);
                if (dong != null)
                {
                    kq.Dat(d, dong);
                    continue;
                }
                // Text that can't be read is kept as one full-day symbol. For example, "X:5"
                // exceeds one day and is stored as the symbol "X:5" with 1 day.
                kq.Dat(d, new[] {new DongCong {KyHieu = CoreCols.GetString(cot, row).Trim().ToUpperInvariant(), SoNgay = 1}});
            }
            return kq;
        }

        /// <summary>Các cột tổng của một dòng lưới.</summary>
        public static readonly string[] CotTong = {"CongThucTe", "CongPhep", "CongLe", "CongKL", "CongOm", "CongHuongLuong"};

        public static int Fill(DataRow row, int nam, int thang, DateTime? ngayVao, DateTime? ngayNghiViec,
            DayOfWeek ngayNghi, ISet<DateTime> ngayLe, bool ghiDe)
        {
            // Hours are converted at a fixed 8 per day here.
            CongThang cong = TuCacO(row, nam, thang, 8);
            int doi = Fill(cong, ngayVao, ngayNghiViec, ngayNghi, ngayLe, ghiDe);
            // With no catalog, every total column present is written as 0.
            GhiVaoDong(row, cong, null);
            return doi;
        }

        /// <summary>Tính lại tổng cho một dòng. Không chấm lại ngày nào.</summary>
        public static void TinhTong(DataRow row, int nam, int thang, IDictionary<string, KyHieuCong> danhMuc)
        {
            GhiVaoDong(row, TuCacO(row, nam, thang, 8), danhMuc);
        }

        private static void DatSo(DataRow row, string cot, double giaTri)
        {
            if (!row.Table.Columns.Contains(cot))
            {
                return;
            }
            // Writes only on a change above SaiSo, rounded to 4 places. A DBNull cell whose value
            // compares as equal is still set to 0.
            if (Math.Abs(CoreCols.GetDouble(cot, row) - giaTri) > SaiSo)
            {
                row[cot] = Math.Round(giaTri, 4);
            }
            else if (row[cot] == DBNull.Value)
            {
                row[cot] = 0d;
            }
        }
    }
}
