/*
 * Holds the data shapes for a customer debt overview: row DTOs for invoices, receipt or payment
 * vouchers, debt status and allocations, detail DTOs for one voucher with its goods lines and
 * linked vouchers, and CongNoTimelineItem, a single timeline entry. CongNoOverviewData bundles the
 * timeline list with three DataTables and a CongNoMetricsSummary. Only CongNoTimelineItem has
 * logic. Its TrangThai, TenLoai, TieuDe and MoTa are worked out from its own fields on every read
 * and are never stored, so they follow whatever was last assigned.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    public sealed class CongNoTimelineItem
    {
        public DateTime NgayLap { get; set; }
        public CongNoVoucherKind Kind { get; set; }
        public bool IsTang { get; set; }
        /// <summary>
        /// Only the HoaDon and TangKhac kinds count as debt vouchers, and only these get a status
        /// other than None from TrangThai.
        /// </summary>
        public bool IsChungTuNo => Kind == CongNoVoucherKind.HoaDon || Kind == CongNoVoucherKind.TangKhac;
        public string ID1 { get; set; } = string.Empty;
        public string SoChungTu { get; set; } = string.Empty;
        public string SoHoaDon { get; set; } = string.Empty;
        public string LoaiCT { get; set; } = string.Empty;
        public string DienGiai { get; set; } = string.Empty;
        public decimal SoTien { get; set; }
        public decimal DaThu { get; set; }
        public decimal ConNo { get; set; }
        public DateTime? NgayTT { get; set; }
        /// <summary>
        /// Defaults to true. When false, a debt voucher reports ChuaGhiSo whatever its ConNo or due
        /// date.
        /// </summary>
        public bool AffectsDebt { get; set; } = true;
        public string TenLoaiThuChi { get; set; } = string.Empty;
        public string GhiChu { get; set; } = string.Empty;
        public string TenTrangThaiCT { get; set; } = string.Empty;
        public int SoMatHang { get; set; }
        /// <summary>
        /// Get-only and created empty, so callers fill it in place. MoTa picks its wording from the
        /// number of entries.
        /// </summary>
        public List<string> HoaDonLienQuan { get; } = new List<string>();
        public decimal ConNoHoaDonLienQuan { get; set; }

        /// <summary>
        /// The checks run in a fixed order: kind, then AffectsDebt, then ConNo, then due date. For
        /// a HoaDon with ConNo 500 and NgayTT yesterday the result is QuaHanTT. With NgayTT today
        /// or null it is ChuaThu. With ConNo 0 or below it is DaThuDu even if the due date has
        /// passed.
        /// </summary>
        public CongNoTrangThai TrangThai
        {
            get
            {
                if (!IsChungTuNo) return CongNoTrangThai.None;
                if (!AffectsDebt) return CongNoTrangThai.ChuaGhiSo;
                if (ConNo <= 0) return CongNoTrangThai.DaThuDu;
                // Only the date parts are compared, so a due date equal to today is not yet
                // overdue. The result depends on the local clock at the moment of reading.
                return NgayTT.HasValue && NgayTT.Value.Date < DateTime.Today
                    ? CongNoTrangThai.QuaHanTT
                    : CongNoTrangThai.ChuaThu;
            }
        }

        /// <summary>
        /// The display name comes from CongNoLoaiCT using both the LoaiCT code and the Kind. TieuDe
        /// appends SoChungTu after a single space, even when SoChungTu is empty.
        /// </summary>
        public string TenLoai => CongNoLoaiCT.DisplayName(LoaiCT, Kind);
        public string TieuDe => TenLoai + " " + SoChungTu;

        /// <summary>
        /// HoaDon entries show GhiChu and any kind other than PhieuThu shows DienGiai. A PhieuThu
        /// falls back step by step: linked invoices first, then DienGiai, then TenLoaiThuChi, then
        /// a fixed text. Blank or whitespace-only strings count as missing.
        /// </summary>
        public string MoTa
        {
            get
            {
                if (Kind == CongNoVoucherKind.HoaDon) return GhiChu;
                if (Kind == CongNoVoucherKind.PhieuThu)
                {
                    if (HoaDonLienQuan.Count == 1) return "Thu tiền cho hóa đơn " + HoaDonLienQuan[0];
                    // With two or more entries, for example "A" and "B", every entry is joined in
                    // order with ", " inside the parentheses as "(A, B)".
                    if (HoaDonLienQuan.Count > 1) return "Thu cho nhiều hóa đơn (" + string.Join(", ", HoaDonLienQuan) + ")";
                    if (!string.IsNullOrWhiteSpace(DienGiai)) return DienGiai;
                    return string.IsNullOrWhiteSpace(TenLoaiThuChi) ? "Thu tiền riêng (không gắn hóa đơn)" : TenLoaiThuChi;
                }

                return DienGiai;
            }
        }
    }

    public sealed class CongNoHoaDonDto
    {
        public string ID1 { get; set; }
        public string LoaiCT { get; set; }
        public DateTime NgayLap { get; set; }
        public string SoChungTu { get; set; }
        public string SoHoaDon { get; set; }
        public string GhiChu { get; set; }
        public decimal TongTien { get; set; }
        public string TenTrangThai { get; set; }
        public int SoMatHang { get; set; }
    }

    public sealed class CongNoThuChiDto
    {
        public string ID1 { get; set; }
        public string LoaiCT { get; set; }
        public string ThuChi { get; set; }
        public DateTime NgayLap { get; set; }
        public string SoChungTu { get; set; }
        public string DienGiai { get; set; }
        public string HinhThuc { get; set; }
        public string NhanVien { get; set; }
        public decimal SoTien { get; set; }
        /// <summary>
        /// The match ignores case, so "thu" and "THU" count too. A null or any other value gives
        /// false.
        /// </summary>
        public bool IsThu => string.Equals(ThuChi, "Thu", StringComparison.OrdinalIgnoreCase);
    }

    public sealed class CongNoDebtStatusDto
    {
        public string ID1 { get; set; }
        public string ThuocTinh { get; set; }
        public decimal TongThanhToan { get; set; }
        public decimal TienDaTra { get; set; }
        public decimal TienConNo { get; set; }
        public DateTime? NgayTT { get; set; }
        public int SoMatHang { get; set; }
    }

    public sealed class CongNoAllocationDto
    {
        public string ID1PT { get; set; }
        public string ID1HD { get; set; }
        public string ID2HD { get; set; }
        public decimal SoTien { get; set; }
        public decimal ConNoHD { get; set; }
    }

    public sealed class CongNoVoucherDetail
    {
        public string ID1 { get; set; } = string.Empty;
        public string LoaiCT { get; set; } = string.Empty;
        public DateTime NgayLap { get; set; }
        public DateTime? NgayTT { get; set; }
        public string SoChungTu { get; set; } = string.Empty;
        public string MaKH { get; set; } = string.Empty;
        public string TenKH { get; set; } = string.Empty;
        public string BangGia { get; set; } = string.Empty;
        public string NhanVien { get; set; } = string.Empty;
        public string HinhThuc { get; set; } = string.Empty;
        public string GhiChu { get; set; } = string.Empty;
        public decimal TongTien { get; set; }
        public decimal DaThanhToan { get; set; }
        public decimal ConNo { get; set; }
        /// <summary>
        /// Both lists start empty and have setters, so they are null only if a caller assigns null.
        /// </summary>
        public List<CongNoVoucherHangHoaDto> HangHoa { get; set; } = new List<CongNoVoucherHangHoaDto>();
        public List<CongNoVoucherLinkDto> ChungTuLienQuan { get; set; } = new List<CongNoVoucherLinkDto>();
    }

    public sealed class CongNoVoucherHangHoaDto
    {
        public long STT { get; set; }
        public string MaHang { get; set; } = string.Empty;
        public string TenHang { get; set; } = string.Empty;
        public string DVT { get; set; } = string.Empty;
        public decimal SoLuong { get; set; }
        public decimal DonGia { get; set; }
        public decimal ThanhTien { get; set; }
    }

    public sealed class CongNoVoucherLinkDto
    {
        public long STT { get; set; }
        public string ID1 { get; set; } = string.Empty;
        public string LoaiCT { get; set; } = string.Empty;
        public DateTime NgayLap { get; set; }
        public string SoPhieu { get; set; } = string.Empty;
        public string HinhThuc { get; set; } = string.Empty;
        public decimal SoTien { get; set; }
        public string GhiChu { get; set; } = string.Empty;
    }

    public sealed class CongNoOverviewData
    {
        public List<CongNoTimelineItem> Items { get; set; } = new List<CongNoTimelineItem>();
        /// <summary>
        /// Each DataTable defaults to an empty table with no columns, so readers get an empty table
        /// rather than null until one is assigned.
        /// </summary>
        public DataTable DtHoaDon { get; set; } = new DataTable();
        public DataTable DtPhieuThu { get; set; } = new DataTable();
        public DataTable DtPhieuChi { get; set; } = new DataTable();
        public CongNoMetricsSummary Metrics { get; set; } = new CongNoMetricsSummary();
    }
}
