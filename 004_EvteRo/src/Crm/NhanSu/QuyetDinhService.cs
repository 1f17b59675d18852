using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Loại quyết định.
    /// </summary>
    public class LoaiQuyetDinhInfo
    {
        public string MaLoai { get; set; }
        public string TenLoai { get; set; }
        public string Nhom { get; set; }        // CHUCVU|VITRI|...
        public string TieuDe { get; set; }      // hiển thị trên QĐ in
        public bool DoiLuong { get; set; }      // tăng/điều chỉnh lương
        public bool DoiChucVu { get; set; }     // bổ nhiệm/bãi nhiệm chức vụ
        public bool DoiBoPhan { get; set; }     // luân chuyển bộ phận
        public bool CoThoiHan { get; set; }     // bắt buộc ngày hết hiệu lực
        public bool PhatSinhTien { get; set; }  // bắt buộc nhập số tiền thưởng
        public string MauWord { get; set; }     // tên file mẫu QĐ
        public bool SuDung { get; set; }        // ẩn loại không dùng nữa
    }

    public class QuyetDinhSuKien
    {
        public long ID { get; set; }
        public string SoQD { get; set; }
        public string MaLoai { get; set; }
        public string MaNV { get; set; }
        public DateTime NgayHieuLuc { get; set; }
        public DateTime? NgayHetHieuLuc { get; set; }   // null nếu không có thời hạn
        public bool DoiLuong { get; set; }
        public double LuongCoBanCu { get; set; }
        public double LuongCoBanMoi { get; set; }
        public double LuongDongBHCu { get; set; }
        public double LuongDongBHMoi { get; set; }
        public bool DoiChucVu { get; set; }
        public string ChucVuCu { get; set; }
        public string ChucVuMoi { get; set; }
        public bool DoiBoPhan { get; set; }
        public string MaBoPhanCu { get; set; }
        public string MaBoPhanMoi { get; set; }

        public bool ConHieuLuc(DateTime ngay)
        {
            DateTime d = ngay.Date;
            // The comparison uses dates only and includes both ends. A null end date means the
            // decision stays in force indefinitely.
            return NgayHieuLuc.Date <= d && (!NgayHetHieuLuc.HasValue || NgayHetHieuLuc.Value.Date >= d);
        }
    }

    /// <summary>Một mốc lương: từ ngày → lương cơ bản + lương đóng BH.</summary>
    public class MocLuong
    {
        public string Nguon { get; set; }        // "HD:id" | "QD:id" | "QC:id" | "HS"
        public DateTime Ngay { get; set; }
        public double LuongCoBan { get; set; }
        public double LuongDongBH { get; set; }
    }

    public static class QuyetDinhService
    {
        // Trạng thái quyết định
        public const int Nhap = 0;
        public const int BanHanh = 1;
        public const int DaHuy = 9;

        // Mã loại xử lý kỷ luật
        public const string MaKyLuat = "KL";
        public const string KyLuatSaThai = "ST";
        public const string KyLuatCachChuc = "CC";

        // Mã loại thưởng
        public const string MaKhoanThuong = "PC_THUONG";

        #region LƯƠNG TẠI MỘT NGÀY

        /// <summary>
        /// Lương hiệu lực tại ngày: hợp đồng nếu không có QĐ lương còn hiệu lực hoặc QĐ đó có hiệu lực
        /// trước hợp đồng; nếu không thì QĐ lương còn hiệu lực; nếu không thì lương cũ của QĐ tương lai
        /// gần nhất; cuối cùng là lương hồ sơ.
        /// </summary>
        public static MocLuong LuongTaiNgay(IEnumerable<HopDongInfo> hopDong, IEnumerable<QuyetDinhSuKien> quyetDinh,
            DateTime ngay, double luongHoSo, double luongBHHoSo)
        {
            DateTime d = ngay.Date;

            // (1) HĐ tại ngày d
            HopDongInfo hd = HopDongService.TaiNgay(hopDong, d);

            // (2) QĐ điều chỉnh lương, hiệu lực cao nhất tại d (tie-break ID)
            var qdLuong = (quyetDinh ?? Enumerable.Empty<QuyetDinhSuKien>()).Where(q => q.DoiLuong).ToList();
            // When two decisions start on the same day, the higher ID is taken as the later one.
            QuyetDinhSuKien qdHieuLuc = qdLuong.Where(q => q.ConHieuLuc(d))
                                               .OrderByDescending(q => q.NgayHieuLuc).ThenByDescending(q => q.ID)
                                               .FirstOrDefault();

            // Có HĐ và (không QĐ hoặc QĐ hiệu lực trước HĐ) ⇒ HĐ; có QĐ ⇒ QĐ
            if (hd != null && (qdHieuLuc == null || qdHieuLuc.NgayHieuLuc.Date < hd.NgayHieuLuc.Date))
                return new MocLuong { Nguon = "HD:" + hd.ID, Ngay = hd.NgayHieuLuc.Date,
                    LuongCoBan = hd.LuongCoBan, LuongDongBH = hd.LuongDongBH };

            if (qdHieuLuc != null)
            {
                // A new insurance salary of 0 means it was not set. The contract's insurance
                // salary is used instead, or the profile's if there is no contract.
                double bh = qdHieuLuc.LuongDongBHMoi > 0 ? qdHieuLuc.LuongDongBHMoi
                          : (hd != null ? hd.LuongDongBH : luongBHHoSo);
                return new MocLuong { Nguon = "QD:" + qdHieuLuc.ID, Ngay = qdHieuLuc.NgayHieuLuc.Date,
                    LuongCoBan = qdHieuLuc.LuongCoBanMoi, LuongDongBH = bh };
            }

            // (3) lương cũ của QĐ tương lai gần nhất / (4) hồ sơ
            QuyetDinhSuKien qdTuongLai = qdLuong.Where(q => q.NgayHieuLuc.Date > d)
                                                .OrderBy(q => q.NgayHieuLuc).FirstOrDefault();
            // The old salary of the nearest future decision is trusted only when it is positive;
            // otherwise the profile values apply. The date is d itself because the decision's own
            // date has not been reached yet.
            if (qdTuongLai != null && qdTuongLai.LuongCoBanCu > 0)
                return new MocLuong { Nguon = "QC:" + qdTuongLai.ID, Ngay = d, LuongCoBan = qdTuongLai.LuongCoBanCu,
                    LuongDongBH = qdTuongLai.LuongDongBHCu > 0 ? qdTuongLai.LuongDongBHCu : luongBHHoSo };

            return new MocLuong { Nguon = "HS", Ngay = d, LuongCoBan = luongHoSo, LuongDongBH = luongBHHoSo };
        }

        #endregion

        #region CHỨC VỤ / BỘ PHẬN TẠI MỘT NGÀY

        /// <summary>
        /// Chức vụ/chức danh tại một ngày — ưu tiên: quyết định còn hiệu lực (không trước hợp đồng),
        /// rồi hợp đồng, rồi giá trị cũ của quyết định đã hết hiệu lực trước ngày này,
        /// cuối cùng là giá trị mặc định (hồ sơ hiện tại).
        /// </summary>
        public static string ChucVuTaiNgay(IEnumerable<HopDongInfo> hopDong, IEnumerable<QuyetDinhSuKien> quyetDinh,
            DateTime ngay, string macDinh)
        {
            return GiaTriTaiNgay(hopDong, quyetDinh, ngay, macDinh,
                q => q.DoiChucVu, q => q.ChucVuMoi ?? "", q => q.ChucVuCu, h => h.ChucVu);
        }

        public static string BoPhanTaiNgay(IEnumerable<HopDongInfo> hopDong, IEnumerable<QuyetDinhSuKien> quyetDinh,
            DateTime ngay, string macDinh)
        {
            return GiaTriTaiNgay(hopDong, quyetDinh, ngay, macDinh,
                q => q.DoiBoPhan && !string.IsNullOrWhiteSpace(q.MaBoPhanMoi), q => q.MaBoPhanMoi, q => q.MaBoPhanCu, h => h.MaBoPhan);
        }

        private static string GiaTriTaiNgay(IEnumerable<HopDongInfo> hopDong, IEnumerable<QuyetDinhSuKien> quyetDinh,
            DateTime ngay, string macDinh, Func<QuyetDinhSuKien, bool> coDoi, Func<QuyetDinhSuKien, string> giaTriQD,
            Func<QuyetDinhSuKien, string> giaTriCu, Func<HopDongInfo, string> giaTriHD)
        {
            DateTime d = ngay.Date;

            var hopDongKhac = HopDongService.ChonHienHanh(hopDong, d);
            // Hợp đồng bắt đầu sau ngày d → bỏ qua
            if (hopDongKhac != null && hopDongKhac.NgayHieuLuc.Date > d)
                hopDongKhac = null;

            var qd = (quyetDinh ?? Enumerable.Empty<QuyetDinhSuKien>()).Where(coDoi).ToList();

            QuyetDinhSuKien qdHieuLuc = qd.Where(q => q.ConHieuLuc(d))
                                          .OrderByDescending(q => q.NgayHieuLuc).ThenByDescending(q => q.ID)
                                          .FirstOrDefault();

            bool coHD = hopDongKhac != null && !string.IsNullOrWhiteSpace(giaTriHD(hopDongKhac));

            // This uses the same tie rule as the salary lookup: a decision on or after the
            // contract start overrides the contract's value.
            if (qdHieuLuc != null && (!coHD || qdHieuLuc.NgayHieuLuc.Date >= hopDongKhac.NgayHieuLuc.Date))
                return giaTriQD(qdHieuLuc);

            if (coHD)
                return giaTriHD(hopDongKhac);

            // Once every decision has expired, the old value of the one that ended most recently
            // is used. Ties go to the higher ID.
            QuyetDinhSuKien qdCu = qd.Where(q => q.NgayHetHieuLuc.HasValue && q.NgayHetHieuLuc.Value.Date < d
                                                 && !string.IsNullOrWhiteSpace(giaTriCu(q)))
                                     .OrderByDescending(q => q.NgayHetHieuLuc).ThenByDescending(q => q.ID)
                                     .FirstOrDefault();
            return qdCu != null ? giaTriCu(qdCu) : macDinh;
        }

        #endregion

        #region TỶ LỆ TĂNG LƯƠNG (% trên lương cũ)

        public static double TyLeTang(double cu, double moi)
        {
            // Returns 0 when the old salary is 0 or negative, to avoid dividing by zero. For
            // example, 7,000,000 to 7,350,000 gives 5.00.
            return cu > 0 ? Math.Round((moi - cu) / cu * 100.0, 2) : 0;
        }

        /// <summary>Lương = cũ * (1 + tỷ lệ%) rồi làm tròn đến nghìn đồng.</summary>
        public static double LuongTheoTyLe(double cu, double tyLe)
        {
            // Rounds to the nearest thousand, with halves going up. For example, 7,350,000 at 5%
            // gives 7,717,500, which rounds to 7,718,000.
            return Math.Round(cu * (1 + tyLe / 100.0) / 1000.0, 0, MidpointRounding.AwayFromZero) * 1000.0;
        }

        #endregion

        #region KIỂM TRA DỮ LIỆU QUYẾT ĐỊNH

        public static KetQuaKiemTraHopDong KiemTra(LoaiQuyetDinhInfo loai, DateTime ngayHieuLuc,
            DateTime? ngayHetHieuLuc, string hinhThucKL, IList<QuyetDinhSuKien> dong,
            IDictionary<string, double> soTien)
        {
            var kq = new KetQuaKiemTraHopDong();
            if (loai == null) { kq.Loi.Add("Chưa chọn loại quyết định."); return kq; }

            // A year of 1900 or earlier counts as not entered; this also covers default(DateTime).
            if (ngayHieuLuc.Year <= 1900) kq.Loi.Add("Chưa nhập ngày hiệu lực.");
            if (loai.CoThoiHan && !ngayHetHieuLuc.HasValue)
                kq.Loi.Add(loai.TenLoai + " phải có ngày hết hiệu lực.");
            if (ngayHetHieuLuc.HasValue && ngayHetHieuLuc.Value.Date < ngayHieuLuc.Date)
                kq.Loi.Add("Ngày hết hiệu lực phải từ ngày hiệu lực trở đi.");
            // Returns early, because every check below works through the employee rows.
            if (dong == null || dong.Count == 0) { kq.Loi.Add("Chưa có nhân viên nào trong quyết định."); return kq; }

            // Employee codes are compared case-insensitively, and all null codes fall into one ""
            // group.
            var trung = dong.GroupBy(x => x.MaNV ?? "", StringComparer.OrdinalIgnoreCase)
                            .Where(g => g.Count() > 1).Select(g => g.Key).ToList();
            if (trung.Count > 0)
                kq.Loi.Add("Nhân viên nhập hai lần: " + string.Join(", ", trung) + ".");

            if (loai.MaLoai == MaKyLuat && string.IsNullOrWhiteSpace(hinhThucKL))
                kq.Loi.Add("Chưa chọn hình thức kỷ luật.");

            foreach (var q in dong)
            {
                if (loai.DoiLuong && q.LuongCoBanMoi <= 0)
                    kq.Loi.Add(q.MaNV + ": chưa nhập lương mới.");
                // A lower salary is only a warning, so the decision can still be saved.
                if (loai.DoiLuong && q.LuongCoBanMoi > 0 && q.LuongCoBanMoi < q.LuongCoBanCu)
                    kq.CanhBao.Add(q.MaNV + ": lương mới thấp hơn lương cũ (cần thỏa thuận với người lao động).");
                if (loai.DoiBoPhan && loai.Nhom == "VITRI" && string.IsNullOrWhiteSpace(q.MaBoPhanMoi)
                    && string.IsNullOrWhiteSpace(q.ChucVuMoi))
                    kq.Loi.Add(q.MaNV + ": chưa nhập bộ phận / chức danh mới.");
                if (loai.Nhom == "CHUCVU" && loai.MaLoai == "BN" && string.IsNullOrWhiteSpace(q.ChucVuMoi))
                    kq.Loi.Add(q.MaNV + ": chưa nhập chức vụ bổ nhiệm.");
                // The amount is looked up by employee code, with a null code looked up as "". Key
                // matching follows the dictionary's own comparer.
                if (loai.PhatSinhTien && (soTien == null || !soTien.TryGetValue(q.MaNV ?? "", out var v) || v <= 0))
                    kq.Loi.Add(q.MaNV + ": chưa nhập số tiền thưởng.");
            }

            if (loai.MaLoai == "TDC" && ngayHetHieuLuc.HasValue)
            {
                // Both ends are counted and only Sundays are excluded. For example, Monday to the
                // following Sunday gives 6.
                int so = SoNgayLamViec(ngayHieuLuc, ngayHetHieuLuc.Value, DayOfWeek.Sunday);
                if (so > 60)
                    kq.CanhBao.Add("Tạm điều chuyển " + so + " ngày làm việc: quá 60 ngày / năm cần người lao động đồng ý (BLLĐ 2019 Điều 29).");
                // Only rows with both salaries above 0 are checked. For example, an old salary of
                // 10,000,000 warns below 8,500,000.
                foreach (var q in dong.Where(x => x.LuongCoBanMoi > 0 && x.LuongCoBanCu > 0 && x.LuongCoBanMoi < x.LuongCoBanCu * 0.85))
                    kq.CanhBao.Add(q.MaNV + ": lương công việc tạm thời thấp hơn 85% lương cũ.");
            }
            return kq;
        }

        public static int SoNgayLamViec(DateTime tu, DateTime den, DayOfWeek ngayNghi)
        {
            int n = 0;
            // If tu is later than den, the loop never runs and the result is 0.
            for (DateTime d = tu.Date; d <= den.Date; d = d.AddDays(1))
                if (d.DayOfWeek != ngayNghi) n++;
            return n;
        }
        #endregion
    }
}
