using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>Danh mục loại hợp đồng (bảng HR_LoaiHopDong).</summary>
    public class LoaiHopDongInfo
    {
        public string MaLoai { get; set; }
        public string TenLoai { get; set; }
        /// <summary>Thuộc nhóm HĐLĐ (có vận hành BHXH). False = thỏa thuận (CTV).</summary>
        public bool LaHDLD { get; set; }
        public bool LaThuViec { get; set; }
        public bool CoThoiHan { get; set; }
        /// <summary>T = tháng, N = ngày</summary>
        public string DonViThoiHan { get; set; }
        public int ThoiHanMacDinh { get; set; }
        public int ThoiHanToiDa { get; set; }
        public bool MacDinhDongBH { get; set; }
        public bool MacDinhKhauTru10 { get; set; }
        public string MauWord { get; set; }
        public bool SuDung { get; set; }
    }

    /// <summary>Hợp đồng theo bảng HR_HopDong (1 NV có thể nhiều hợp đồng).</summary>
    public class HopDongInfo
    {
        public long ID { get; set; }
        public string SoHopDong { get; set; }
        public string MaNV { get; set; }
        public string MaLoai { get; set; }
        public long? HopDongTruocID { get; set; }
        public DateTime NgayHieuLuc { get; set; }
        /// <summary>Ngày hết hạn (null = không xác định).</summary>
        public DateTime? NgayHetHan { get; set; }
        /// <summary>Ngày thực sự kết thúc (chấm dứt sớm / kết thúc thực tế). Null = tới hết hạn.</summary>
        public DateTime? NgayKetThuc { get; set; }
        public int TrangThai { get; set; }     // 1 Hiệu lực · 3 Chấm dứt · 9 Đã hủy
        public string ChucVu { get; set; }
        public string MaBoPhan { get; set; }
        public double LuongCoBan { get; set; }
        public double LuongDongBH { get; set; }
        public bool CoDongBH { get; set; }
        public bool KhauTruThue10 { get; set; }

        /// <summary>Ngày cuối cùng hợp đồng còn hiệu lực: kết thúc thực tế &gt; hết hạn &gt; không xác định.</summary>
        public DateTime? NgayCuoi => NgayKetThuc ?? NgayHetHan;

        /// <summary>Hợp đồng đang chi phối (hiệu lực hoặc chấm dứt).</summary>
        public bool ConTinh => TrangThai == HopDongService.HieuLuc || TrangThai == HopDongService.ChamDut;

        /// <summary>Hợp đồng có hiệu lực vào ngày đó (pháp lý điều khiển bằng ngày).</summary>
        public bool PhuNgay(DateTime ngay)
        {
            var d = ngay.Date;
            return ConTinh && NgayHieuLuc.Date <= d && (NgayCuoi == null || NgayCuoi.Value.Date >= d);
        }
    }

    public class KetQuaKiemTraHopDong
    {
        public List<string> Loi { get; } = new List<string>();
        public List<string> CanhBao { get; } = new List<string>();
        /// <summary>Hợp đồng cũ sẽ bị thay thế khi ghi (nếu có) - UI hỏi xác nhận.</summary>
        public HopDongInfo HopDongBiThayThe { get; set; }
        public bool HopLe => Loi.Count == 0;
    }

    /// <summary>
    /// Nghiệp vụ hợp đồng lao động. Thuần logic - không DB - test được.
    /// </summary>
    public static class HopDongService
    {
        public const int HieuLuc = 1;
        public const int ChamDut = 3;
        public const int DaHuy = 9;

        /// <summary>Mã loại thử việc trong danh mục mặc định.</summary>
        public const string MaThuViec = "TV";
        /// <summary>Mã loại "xác định thời hạn" trong danh mục mặc định.</summary>
        public const string MaXacDinhThoiHan = "XDTH";
        /// <summary>Mã loại "không xác định thời hạn" trong danh mục mặc định.</summary>
        public const string MaKhongXacDinhThoiHan = "KXDTH";

        /// <summary>
        /// Ngày hết hạn gợi ý khi lập hợp đồng: HĐ có thời hạn → hiệu lực + thời hạn mặc định − 1 ngày
        /// (vd 21/08/2025 + 1 tháng = 20/09/2025).
        /// Loại không có thời hạn / chưa có thời hạn mặc định → null.
        /// </summary>
        public static DateTime? GoiYNgayHetHan(LoaiHopDongInfo loai, DateTime ngayHieuLuc)
        {
            if (loai == null || !loai.CoThoiHan || loai.ThoiHanMacDinh <= 0) return null;
            // AddMonths clamps to the last day of a short month, so 31/01/2025 + 1 month gives
            // 28/02/2025, and the suggestion becomes 27/02/2025.
            return CongThoiHan(ngayHieuLuc, loai.ThoiHanMacDinh, loai.DonViThoiHan).AddDays(-1);
        }

        /// <summary>Cộng ngày/tháng theo đơn vị thời hạn.</summary>
        static DateTime CongThoiHan(DateTime tu, int soLuong, string donVi)
        {
            // Any unit other than "N" (case ignored), including null, is treated as months.
            return string.Equals(donVi, "N", StringComparison.OrdinalIgnoreCase)
                ? tu.Date.AddDays(soLuong)
                : tu.Date.AddMonths(soLuong);
        }

        /// <summary>Tên thời hạn để hiển thị: hợp đồng tròn tháng → "N tháng", lẻ ngày → "X ngày", không hạn → "Không xác định".</summary>
        public static string ThoiHanText(DateTime hieuLuc, DateTime? hetHan)
        {
            if (hetHan == null) return "Không xác định thời hạn";
            var thang = SoThangTron(hieuLuc, hetHan.Value);
            // A contract counts as whole months only if adding them back, minus one day, lands
            // exactly on the end date. Otherwise it is shown in days.
            if (thang > 0 && hieuLuc.Date.AddMonths(thang).AddDays(-1) == hetHan.Value.Date)
                return thang + " tháng";
            // Both ends count, so 01/01–15/01 is 15 days.
            return (int)(hetHan.Value.Date - hieuLuc.Date).TotalDays + 1 + " ngày";
        }

        /// <summary>Số tháng tròn giữa 2 ngày (VD 01/01–31/12 = 12 tháng).</summary>
        public static int SoThangTron(DateTime hieuLuc, DateTime hetHan)
        {
            // Adding one day turns an inclusive end into an exclusive one. For 01/01–31/12 that
            // gives 01/01 of the next year, which is 12 months. For 15/03–13/04 it gives 14/04,
            // and since 14 < 15 the result is 0.
            var d = hetHan.Date.AddDays(1);      // ngày hết hạn bao gồm nguyên ngày đó
            var thang = (d.Year - hieuLuc.Year) * 12 + d.Month - hieuLuc.Month;
            if (d.Day < hieuLuc.Day) thang--;
            // An end date before the start gives a negative count, which is clamped to 0.
            return Math.Max(0, thang);
        }

        /// <summary>
        /// Kiểm tra hợp đồng: trùng khoảng cùng NV, ngày hợp lệ, loại &gt; chọn hợp đồng nào bị thay thế.
        /// khac = các hợp đồng của NV (đã loại ID hiện tại).
        /// </summary>
        public static KetQuaKiemTraHopDong KiemTra(HopDongInfo hd, LoaiHopDongInfo loai, IEnumerable<HopDongInfo> khac)
        {
            var q = new KetQuaKiemTraHopDong();

            if (string.IsNullOrWhiteSpace(hd.MaNV)) q.Loi.Add("Chưa chọn nhân viên.");
            if (loai == null) { q.Loi.Add("Chưa chọn loại hợp đồng."); return q; }
            // A default DateTime (year 1) means the date was never entered.
            if (hd.NgayHieuLuc.Year <= 1900) { q.Loi.Add("Chưa nhập ngày hiệu lực."); return q; }

            if (loai.CoThoiHan && hd.NgayHetHan == null)
                q.Loi.Add("Hợp đồng " + loai.TenLoai.ToLower() + " phải có ngày hết hạn.");
            if (hd.NgayHetHan != null && hd.NgayHetHan.Value.Date < hd.NgayHieuLuc.Date)
                q.Loi.Add("Ngày hết hạn phải từ ngày hiệu lực trở đi.");

            // Thời hạn tối đa theo loại hợp đồng
            if (loai.CoThoiHan && loai.ThoiHanToiDa > 0 && hd.NgayHetHan != null
                && hd.NgayHetHan.Value.Date > CongThoiHan(hd.NgayHieuLuc, loai.ThoiHanToiDa, loai.DonViThoiHan).AddDays(-1))
                q.Loi.Add("Hợp đồng " + loai.TenLoai.ToLower() + " tối đa " + loai.ThoiHanToiDa + (loai.DonViThoiHan == "N" ? " ngày." : " tháng."));

            if (hd.LuongCoBan < 0 || hd.LuongDongBH < 0) q.Loi.Add("Lương không được âm.");
            // Overlap checks run only once dates and amounts are valid, because they rely on
            // NgayCuoi.
            if (!q.HopLe) return q;

            // Cancelled contracts and the contract being edited are ignored. A null list means no
            // other contracts.
            var dangChiPhoi = (khac ?? Enumerable.Empty<HopDongInfo>()).Where(x => x.ID != hd.ID && x.ConTinh).ToList();
            // Contracts are checked by start date, so the earliest candidate becomes
            // HopDongBiThayThe and errors are listed in date order.
            foreach (var cu in dangChiPhoi.OrderBy(x => x.NgayHieuLuc))
            {
                // Ranges include both end days, so a contract starting on the day another ends
                // overlaps it. The new one must start the day after.
                if (!ChongNhau(hd.NgayHieuLuc, hd.NgayCuoi, cu.NgayHieuLuc, cu.NgayCuoi)) continue;

                // Ký tiếp liên tiếp: HĐ mới (hiệu lực sau khi HĐ cũ đã bắt đầu) có tham chiếu HĐ trước → tự kết thúc HĐ cũ ngày trước ngày ký mới
                if (cu.TrangThai == HieuLuc && cu.NgayHieuLuc.Date < hd.NgayHieuLuc.Date
                    && (!hd.HopDongTruocID.HasValue || hd.HopDongTruocID.Value == cu.ID)
                    && q.HopDongBiThayThe == null)
                {
                    q.HopDongBiThayThe = cu;
                    q.CanhBao.Add("Hợp đồng " + cu.SoHopDong + " sẽ kết thúc ngày " + hd.NgayHieuLuc.AddDays(-1).ToString("dd/MM/yyyy") + " (thay bằng hợp đồng này).");
                    continue;
                }

                q.Loi.Add("Trùng thời gian với hợp đồng " + cu.SoHopDong + " ("
                    + cu.NgayHieuLuc.ToString("dd/MM/yyyy") + " - " + (cu.NgayCuoi == null ? "không thời hạn" : cu.NgayCuoi.Value.ToString("dd/MM/yyyy")) + ").");
            }

            // Bộ luật LĐ 2019 Đ20: ký HĐLĐ xác định thời hạn liên tiếp 2 lần rồi ký tiếp → phải là không xác định thời hạn
            if (hd.MaLoai == MaXacDinhThoiHan)
            {
                var soLienTiep = SoHopDongXdthLienTiep(hd.NgayHieuLuc, dangChiPhoi);
                // This is only a warning, so the contract can still be saved.
                if (soLienTiep >= 2)
                    q.CanhBao.Add("Nhân viên đã ký " + soLienTiep + " hợp đồng xác định thời hạn liên tiếp: theo BLLĐ 2019 lần này phải ký hợp đồng không xác định thời hạn (trừ trường hợp luật cho phép).");
            }
            return q;
        }

        /// <summary>Số HĐ xác định thời hạn liên tiếp có hiệu lực trước 1 ngày (bỏ qua thử việc/CTV đứng giữa).</summary>
        public static int SoHopDongXdthLienTiep(DateTime truocNgay, IEnumerable<HopDongInfo> khac)
        {
            var dem = 0;
            // Walks newest first. Terminated contracts still count. Probation and "CTV" are
            // skipped. Any other type ends the chain. Only order decides adjacency; date gaps
            // between contracts do not break the chain.
            foreach (var x in khac.Where(x => x.ConTinh && x.NgayHieuLuc.Date < truocNgay.Date).OrderByDescending(x => x.NgayHieuLuc))
            {
                if (x.MaLoai == MaXacDinhThoiHan) dem++;
                else if (x.MaLoai == MaThuViec || x.MaLoai == "CTV") continue;   // thử việc/CTV không chặn, tiếp tục lùi
                else break;
            }
            return dem;
        }

        /// <summary>Khoảng ngày tu1/den1 và tu2/den2 có giao nhau không (den null = vô hạn).</summary>
        public static bool ChongNhau(DateTime tu1, DateTime? den1, DateTime tu2, DateTime? den2)
        {
            // A null end becomes DateTime.MaxValue, so an open-ended contract overlaps everything
            // from its start on.
            DateTime a = tu1.Date, b = (den1 ?? DateTime.MaxValue).Date, c = tu2.Date, d = (den2 ?? DateTime.MaxValue).Date;
            return a <= d && c <= b;
        }

        /// <summary>
        /// Hợp đồng áp dụng tính lương cho 1 ngày: đang HĐ &gt; (không có thì) gần nhất trước/cùng ngày đó.
        /// Cho phép NV làm 1 ngày sau khi hết HĐ vẫn tính theo HĐ cũ.
        /// Không có HĐ → null (caller dùng lương &amp; chức vụ trên hồ sơ).
        /// </summary>
        public static HopDongInfo ChonHienHanh(IEnumerable<HopDongInfo> ds, DateTime ngay)
        {
            var ct = (ds ?? Enumerable.Empty<HopDongInfo>()).Where(x => x.ConTinh).ToList();
            if (ct.Count == 0) return null;
            // Picks the covering contract with the latest start. Failing that, the latest one
            // started on or before the day. Failing that, the earliest future contract. So null
            // only when no contract is in force or terminated.
            return ct.Where(x => x.PhuNgay(ngay))
                       .OrderByDescending(x => x.NgayHieuLuc)
                     .FirstOrDefault()
                ?? ct.Where(x => x.NgayHieuLuc.Date <= ngay.Date).OrderByDescending(x => x.NgayHieuLuc).FirstOrDefault()
                ?? ct.OrderBy(x => x.NgayHieuLuc).First();
        }

        /// <summary>
        /// Hợp đồng phủ 1 ngày theo PHÁP LÝ (NgayHieuLuc→NgayCuoi), khác "ChonHienHanh"
        /// (không lấy HĐ gần nhất khi không có HĐ phủ ngày). Gần nhất thắng khi các HĐ hiệu lực chồng nhau. Null nếu không có HĐ phủ ngày đó.
        /// </summary>
        public static HopDongInfo TaiNgay(IEnumerable<HopDongInfo> ds, DateTime ngay)
        {
            // Unlike ChonHienHanh there is no fallback; a day outside every contract gives null.
            return (ds ?? Enumerable.Empty<HopDongInfo>()).Where(x => x.PhuNgay(ngay))
                .OrderByDescending(x => x.NgayHieuLuc).FirstOrDefault();
        }

        /// <summary>Số ngày báo trước chấm dứt theo loại HĐ: 45 ngày HĐ không xác định thời hạn; 30 HĐ từ 12 tháng; 3 HĐ còn lại. Thử việc/CTV/Thỏa thuận = 0.</summary>
        public static int SoNgayBaoTruoc(LoaiHopDongInfo loai, HopDongInfo hd)
        {
            // Probation gives 0 even when the type is in the HĐLĐ group.
            if (loai == null || !loai.LaHDLD || loai.LaThuViec) return 0;
            if (hd.NgayHetHan == null) return 45;
            // Uses whole months: 01/01/2025–31/12/2025 is 12 months, giving 30 days; 01/01–30/12
            // is 11 months, giving 3.
            return SoThangTron(hd.NgayHieuLuc, hd.NgayHetHan.Value) >= 12 ? 30 : 3;
        }

        /// <summary>Gợi ý loại hợp đồng khi ký tiếp liên tiếp sau hợp đồng cũ (tham chiếu HopDongTruocID).</summary>
        public static string GoiYLoaiTaiKy(HopDongInfo cu, IEnumerable<HopDongInfo> cuaNV)
        {
            if (cu == null) return MaXacDinhThoiHan;                        // chưa có HĐ → mặc định XDTH
            if (cu.MaLoai == MaThuViec) return MaXacDinhThoiHan;            // thử việc xong
            if (cu.MaLoai == MaXacDinhThoiHan)
            {
                // Counts contracts starting before the day after the old one ends, so the old one
                // itself counts if it is in cuaNV. With no end date, the day after its start is
                // used. One earlier XDTH plus the old XDTH gives KXDTH.
                var sauNgay = (cu.NgayCuoi ?? cu.NgayHieuLuc).AddDays(1);
                return SoHopDongXdthLienTiep(sauNgay, cuaNV) >= 2 ? MaKhongXacDinhThoiHan : MaXacDinhThoiHan;
            }
            return cu.MaLoai;                                               // loại khác → giữ loại trước
        }
    }
}
