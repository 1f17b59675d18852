/*
 * Loads one customer's receivable debt for a date range and turns it into a merged timeline,
 * summary metrics and per-tab DataTables, plus separate lookups for the customer header and a
 * single voucher. LoadData runs the ledger procedure, the opening-balance call and four range
 * queries in parallel. It then hands the results to BuildItems, which builds debt-affecting items
 * from ledger rows and adds display-only invoices and receipts/payments missing from the ledger.
 * BuildItems also fills a shared ledgerDirection map that BuildThuChiTable later reads, so
 * BuildItems must run before the table builders. Voucher type names come from a dictionary loaded
 * lazily once per process.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    public class CongNoKhachHangOverviewRepository
    {
        /// <summary>
        /// Used only by LoadLoaiPhieuNames, to warn when the type-name catalogs cannot be read.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Loaded at most once per process and shared by every instance. Lazy's default mode lets
        /// only one thread run the loader. Because the loader catches its own exceptions, a failed
        /// load yields an empty or partial dictionary that stays cached.
        /// </summary>
        private static readonly Lazy<Dictionary<string, string>> LoaiPhieuNames = new Lazy<Dictionary<string, string>>(LoadLoaiPhieuNames);

        /// <summary>
        /// Returns at most one row; the name falls back to the code, and the phone falls back to
        /// Mobile when DienThoai is empty.
        /// </summary>
        private const string ProfileSql = @"
SELECT TOP (1) MaKH = kh.MaKH,
       TenKH = ISNULL(kh.TenKH_V, kh.MaKH),
       NhomKH = COALESCE(n.TenNhom_V, kh.NhomKH, ''),
       MaSoThue = ISNULL(kh.MST, ''),
       DienThoai = COALESCE(NULLIF(kh.DienThoai, ''), kh.Mobile, ''),
       Email = ISNULL(kh.Email, ''),
       DiaChi = ISNULL(kh.DiaChi, '')
FROM dbo.S00T_KhachHang kh WITH (NOLOCK)
LEFT JOIN dbo.S00T_NhomKH n WITH (NOLOCK) ON n.MaNhom = kh.NhomKH
WHERE kh.MaKH = @MaKH;";

        /// <summary>
        /// Gives one row per debt document (GROUP BY ID1) from 'Tang' rows dated in [TuNgay,
        /// DenNgay), with paid and remaining sums and the latest NgayTT. OUTER APPLY makes
        /// SoMatHang 0 when the document has no item lines.
        /// </summary>
        private const string DebtStatusSql = @"
SELECT s.ID1,
       TongThanhToan = SUM(ISNULL(s.TongThanhToan, 0)),
       TienDaTra = SUM(ISNULL(s.TienDaTra, 0)),
       TienConNo = SUM(ISNULL(s.TienConNo, 0)),
       NgayTT = MAX(s.NgayTT),
       SoMatHang = MAX(ISNULL(it.SoMatHang, 0))
FROM dbo.S10T_CongNoCT_PhaiThu s WITH (NOLOCK)
OUTER APPLY (SELECT SoMatHang = COUNT(*) FROM dbo.S04T_HOADONBAN_ITEM i WITH (NOLOCK) WHERE i.ID1 = s.ID1) it
WHERE s.MaKH = @MaKH AND s.ThuocTinh = 'Tang' AND s.NgayLap >= @TuNgay AND s.NgayLap < @DenNgay
GROUP BY s.ID1;";

        /// <summary>
        /// Unions three ways a voucher (ID1PT) is linked to a debt document (ID1HD): a direct
        /// ID1Ref on the voucher, detail lines in _CN matched by MaHD, and offset lines in _CTDC.
        /// The inner join keeps only targets that exist as 'Tang' debt rows and adds their ID2 and
        /// remaining debt. The voucher amount is TongThanhToan, or TongTien when that is 0 or null.
        /// </summary>
        private const string AllocationSql = @"
SELECT x.ID1PT, x.ID1HD, ID2HD = h.ID2, x.SoTien, ConNoHD = ISNULL(h.TienConNo, 0)
FROM (
    SELECT ID1PT = a.ID1, ID1HD = a.ID1Ref, SoTien = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
    FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
    WHERE a.MaKH = @MaKH AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay AND ISNULL(a.Huy, 0) = 0
      AND a.LoaiPhieu <> 'TCN' AND ISNULL(a.ID1Ref, '') <> ''
    UNION ALL
    SELECT a.ID1, b.MaHD, ISNULL(b.TienTT, 0)
    FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
    INNER JOIN dbo.S05T_ThuChiTien_CN b WITH (NOLOCK) ON b.ID1 = a.ID1
    WHERE a.MaKH = @MaKH AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay AND ISNULL(a.Huy, 0) = 0 AND ISNULL(b.Huy, 0) = 0
    UNION ALL
    SELECT c.ID1PT, c.ID1HD, ISNULL(c.TienDaCanTru, 0)
    FROM dbo.S05T_ThuChiTien_CTDC c WITH (NOLOCK)
    INNER JOIN dbo.S05T_ThuChiTien a WITH (NOLOCK) ON a.ID1 = c.ID1PT
    WHERE a.MaKH = @MaKH AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay AND ISNULL(a.Huy, 0) = 0
) x
INNER JOIN dbo.S10T_CongNoCT_PhaiThu h WITH (NOLOCK) ON h.ID1 = x.ID1HD AND h.ThuocTinh = 'Tang';";

        /// <summary>
        /// Lists the customer's non-cancelled Thu/Chi vouchers in the range, ordered by date and
        /// number. LoaiCT falls back to ThuChi when LoaiPhieu is empty.
        /// </summary>
        private const string ThuChiSql = @"
SELECT a.ID1,
       LoaiCT = ISNULL(NULLIF(a.LoaiPhieu, ''), a.ThuChi),
       a.ThuChi,
       a.NgayLap,
       SoChungTu = a.ID2,
       DienGiai = ISNULL(a.LyDo, ''),
       HinhThuc = COALESCE(ht.Ten_V, a.HinhThuc, ''),
       NhanVien = COALESCE(nv.TenNV_V, a.MaNV, ''),
       SoTien = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
LEFT JOIN dbo.S00T_HinhThucTT ht WITH (NOLOCK) ON ht.Ma = a.HinhThuc
LEFT JOIN dbo.S00V_NhanVien nv WITH (NOLOCK) ON nv.MaNV = a.MaNV
WHERE a.MaKH = @MaKH AND a.ThuChi IN (N'Thu', N'Chi') AND ISNULL(a.Huy, 0) = 0
  AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay
ORDER BY a.NgayLap, a.ID2;";

        /// <summary>
        /// Reads the customer's invoice headers in the range. The status name comes from sys_List,
        /// and the ORDER BY CASE makes a 'HDBanSi' entry win over others with the same code.
        /// </summary>
        private const string HoaDonSql = @"
SELECT a.ID1,
       LoaiCT = ISNULL(NULLIF(a.LoaiCT, ''), 'HDBH'),
       a.NgayLap,
       SoChungTu = a.ID2,
       SoHoaDon = ISNULL(a.SoHoaDon, ''),
       GhiChu = ISNULL(a.GhiChu, ''),
       TongTien = ISNULL(a.TongTien, 0),
       TenTrangThai = COALESCE(tt.ListName, a.TrangThaiCT, ''),
       SoMatHang = (SELECT COUNT(*) FROM dbo.S04T_HOADONBAN_ITEM i WITH (NOLOCK) WHERE i.ID1 = a.ID1)
FROM dbo.S04T_HOADONBAN_INFO a WITH (NOLOCK)
OUTER APPLY (SELECT TOP (1) l.ListName
             FROM dbo.sys_List l WITH (NOLOCK)
             WHERE l.ListType = 'cboTrangThaiCT' AND l.ListCode = a.TrangThaiCT
             ORDER BY CASE WHEN l.Nhom = 'HDBanSi' THEN 0 ELSE 1 END) tt
WHERE a.MaKH = @MaKH AND ISNULL(a.Huy, 0) = 0
  AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay
ORDER BY a.NgayLap, a.ID2;";

        /// <summary>
        /// The one-row table k anchors the id, so either the debt row or the invoice header can
        /// supply each field. The WHERE clause returns nothing when neither exists. Notes come from
        /// the invoice header whenever one is joined, otherwise from the debt row.
        /// </summary>
        private const string InvoiceDetailSql = @"
SELECT TOP (1) ID1 = k.ID1,
       LoaiCT = COALESCE(a.LoaiCT, h.LoaiCT, 'HDBH'),
       SoChungTu = COALESCE(a.ID2, h.ID2),
       NgayLap = COALESCE(a.NgayLap, h.NgayLap),
       NgayTT = COALESCE(a.NgayTT, h.NgayTT),
       MaKH = COALESCE(a.MaKH, h.MaKH),
       TenKH = COALESCE(kh.TenKH_V, a.MaKH, h.MaKH),
       NhanVien = COALESCE(nv.TenKH_V, h.MaNVKD, ''),
       BangGia = COALESCE(bg.TenBG_V, h.MaBG, ''),
       GhiChu = CASE WHEN h.ID1 IS NOT NULL THEN ISNULL(h.GhiChu, '') ELSE ISNULL(a.DienGiai, '') END,
       TongTien = COALESCE(a.TongThanhToan, h.TongTien, 0),
       DaThanhToan = ISNULL(a.TienDaTra, 0),
       ConNo = ISNULL(a.TienConNo, 0)
FROM (SELECT ID1 = @ID1) k
LEFT JOIN dbo.S10T_CongNoCT_PhaiThu a WITH (NOLOCK) ON a.ID1 = k.ID1 AND a.ThuocTinh = 'Tang'
LEFT JOIN dbo.S04T_HOADONBAN_INFO h WITH (NOLOCK) ON h.ID1 = k.ID1
LEFT JOIN dbo.S00T_KhachHang kh WITH (NOLOCK) ON kh.MaKH = COALESCE(a.MaKH, h.MaKH)
LEFT JOIN dbo.S00T_KhachHang nv WITH (NOLOCK) ON nv.MaKH = h.MaNVKD
LEFT JOIN dbo.S00T_DMGiaBan_Info bg WITH (NOLOCK) ON bg.MaBG = h.MaBG
WHERE a.ID1 IS NOT NULL OR h.ID1 IS NOT NULL;";

        /// <summary>
        /// Numbers the lines in item-ID order; the name prefers a non-empty TenHang2, then the
        /// catalog name, then the code.
        /// </summary>
        private const string InvoiceItemsSql = @"
SELECT STT = ROW_NUMBER() OVER (ORDER BY i.ID),
       MaHang = i.MaHang,
       TenHang = COALESCE(NULLIF(i.TenHang2, ''), hh.TenHang_V, i.MaHang),
       DVT = ISNULL(i.MaDVT, ''),
       SoLuong = ISNULL(i.SoLuong, 0),
       DonGia = ISNULL(i.GiaBan, 0),
       ThanhTien = ISNULL(i.ThanhTien, 0)
FROM dbo.S04T_HOADONBAN_ITEM i WITH (NOLOCK)
LEFT JOIN dbo.S00T_HangHoa hh WITH (NOLOCK) ON hh.MaHang = i.MaHang
WHERE i.ID1 = @ID1;";

        private const string InvoiceReceiptsSql = @"
SELECT STT = ROW_NUMBER() OVER (ORDER BY x.NgayLap, x.SoPhieu),
       x.ID1, x.LoaiCT, x.SoPhieu, x.NgayLap, x.SoTien,
       HinhThuc = COALESCE(ht.Ten_V, x.HinhThuc, ''),
       GhiChu = ISNULL(x.GhiChu, '')
FROM (
    SELECT a.ID1, LoaiCT = a.LoaiPhieu, SoPhieu = a.ID2, a.NgayLap,
           SoTien = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0), a.HinhThuc, GhiChu = a.LyDo
    FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
    WHERE a.ID1Ref = @ID1 AND ISNULL(a.Huy, 0) = 0 AND a.LoaiPhieu <> 'TCN'
    UNION ALL
    SELECT a.ID1, a.LoaiPhieu, a.ID2, a.NgayLap, cn.SoTien, a.HinhThuc, a.LyDo
    FROM (SELECT b.ID1, SoTien = SUM(ISNULL(b.TienTT, 0))
          FROM dbo.S05T_ThuChiTien_CN b WITH (NOLOCK)
          WHERE b.MaHD = @ID1 AND ISNULL(b.Huy, 0) = 0
          GROUP BY b.ID1) cn
    INNER JOIN dbo.S05T_ThuChiTien a WITH (NOLOCK) ON a.ID1 = cn.ID1
    WHERE ISNULL(a.Huy, 0) = 0
    UNION ALL
    SELECT a.ID1, a.LoaiPhieu, a.ID2, a.NgayLap, ct.SoTien, a.HinhThuc, a.LyDo
    FROM (SELECT c.ID1PT, SoTien = SUM(ISNULL(c.TienDaCanTru, 0))
          FROM dbo.S05T_ThuChiTien_CTDC c WITH (NOLOCK)
          WHERE c.ID1HD = @ID1
          GROUP BY c.ID1PT) ct
    INNER JOIN dbo.S05T_ThuChiTien a WITH (NOLOCK) ON a.ID1 = ct.ID1PT
    WHERE ISNULL(a.Huy, 0) = 0
) x
LEFT JOIN dbo.S00T_HinhThucTT ht WITH (NOLOCK) ON ht.Ma = x.HinhThuc;";

        /// <summary>
        /// Returns the header of a single receipt/payment voucher, with the amount rule used
        /// elsewhere: TongThanhToan unless 0/null, then TongTien.
        /// </summary>
        private const string ReceiptDetailSql = @"
SELECT TOP (1) a.ID1, LoaiCT = a.LoaiPhieu, SoChungTu = a.ID2, a.NgayLap, a.MaKH,
       TenKH = ISNULL(kh.TenKH_V, a.MaKH),
       NhanVien = COALESCE(nv.TenNV_V, a.MaNV, ''),
       HinhThuc = COALESCE(ht.Ten_V, a.HinhThuc, ''),
       GhiChu = ISNULL(a.LyDo, ''),
       TongTien = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
LEFT JOIN dbo.S00T_KhachHang kh WITH (NOLOCK) ON kh.MaKH = a.MaKH
LEFT JOIN dbo.S00V_NhanVien nv WITH (NOLOCK) ON nv.MaNV = a.MaNV
LEFT JOIN dbo.S00T_HinhThucTT ht WITH (NOLOCK) ON ht.Ma = a.HinhThuc
WHERE a.ID1 = @ID1;";

        private const string ReceiptInvoicesSql = @"
SELECT STT = ROW_NUMBER() OVER (ORDER BY h.NgayLap, h.ID2),
       ID1 = h.ID1, LoaiCT = h.LoaiCT, SoPhieu = h.ID2, NgayLap = h.NgayLap, SoTien = x.SoTien,
       HinhThuc = '', GhiChu = ISNULL(h.DienGiai, '')
FROM (
    SELECT ID1HD = a.ID1Ref, SoTien = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
    FROM dbo.S05T_ThuChiTien a WITH (NOLOCK)
    WHERE a.ID1 = @ID1 AND a.LoaiPhieu <> 'TCN' AND ISNULL(a.ID1Ref, '') <> ''
    UNION ALL
    SELECT b.MaHD, SUM(ISNULL(b.TienTT, 0))
    FROM dbo.S05T_ThuChiTien_CN b WITH (NOLOCK)
    WHERE b.ID1 = @ID1 AND ISNULL(b.Huy, 0) = 0
    GROUP BY b.MaHD
    UNION ALL
    SELECT c.ID1HD, SUM(ISNULL(c.TienDaCanTru, 0))
    FROM dbo.S05T_ThuChiTien_CTDC c WITH (NOLOCK)
    WHERE c.ID1PT = @ID1
    GROUP BY c.ID1HD
) x
INNER JOIN dbo.S10T_CongNoCT_PhaiThu h WITH (NOLOCK) ON h.ID1 = x.ID1HD AND h.ThuocTinh = 'Tang';";

        /// <summary>
        /// Returns the profile row when one exists; otherwise it returns a profile carrying only
        /// the trimmed code, so callers never receive null.
        /// </summary>
        public CongNoCustomerProfile LoadProfile(string maKh)
        {
            maKh = (maKh ?? string.Empty).Trim();
            var profile = PrineVo.Db.Query<CongNoCustomerProfile>(ProfileSql,
                new object[] { "@MaKH", SqlDbType.NVarChar, maKh }).FirstOrDefault();
            if (profile == null)
            {
                profile = new CongNoCustomerProfile { MaKH = maKh };
            }
            return profile;
        }

        public CongNoOverviewData LoadData(string maKh, DateTime fromDate, DateTime toDate)
        {
            maKh = (maKh ?? string.Empty).Trim();
            // Truncates both dates to midnight so the range covers whole days.
            fromDate = fromDate.Date;
            toDate = toDate.Date;

            DataTable dtCongNo = null;
            decimal noDauKy = 0m;
            List<CongNoDebtStatusDto> debtStatus = null;
            List<CongNoAllocationDto> allocations = null;
            List<CongNoThuChiDto> thuChi = null;
            List<CongNoHoaDonDto> hoaDon = null;

            // Shares these parameters across the four range queries. @DenNgay is the day after
            // toDate, so the queries' `< @DenNgay` includes the whole last day. For 1–31 Jan, the
            // filter is NgayLap >= 1 Jan and < 1 Feb.
            var rangeArgs = new object[]
            {
                "@MaKH", SqlDbType.NVarChar, maKh,
                "@TuNgay", SqlDbType.DateTime, fromDate,
                "@DenNgay", SqlDbType.DateTime, toDate.AddDays(1)
            };
            // Parallel.Invoke returns only after every action finishes, so the locals assigned
            // inside are ready afterwards; an exception in any action surfaces as an
            // AggregateException. The procedure receives toDate itself plus the user's language,
            // and the opening balance receives fromDate as yyyyMMdd. The last action forces the
            // type-name dictionary to load alongside the queries.
            Parallel.Invoke(
                () => dtCongNo = PrineVo.Db.FetchTable("S10S_BC_CongNoPhaiThuChiTiet",
                    new object[]
                    {
                        "@TuNgay", SqlDbType.DateTime, fromDate,
                        "@DenNgay", SqlDbType.DateTime, toDate,
                        "@MaKH", SqlDbType.NVarChar, maKh,
                        "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language
                    }),
                () => noDauKy = Convert.ToDecimal(PosCongNo.GetValueNoDK_PhaiThu(
                    fromDate.ToString("yyyyMMdd"), maKh, 0, "")),
                () => debtStatus = PrineVo.Db.Query<CongNoDebtStatusDto>(DebtStatusSql, rangeArgs),
                () => allocations = PrineVo.Db.Query<CongNoAllocationDto>(AllocationSql, rangeArgs),
                () => hoaDon = PrineVo.Db.Query<CongNoHoaDonDto>(HoaDonSql, rangeArgs),
                () => thuChi = PrineVo.Db.Query<CongNoThuChiDto>(ThuChiSql, rangeArgs),
                () => { var names = LoaiPhieuNames.Value; });

            // BuildItems iterates dtCongNo and thuChi directly, and the tab builders filter
            // thuChi, so both are replaced when null. debtStatus and allocations are null-guarded
            // inside BuildItems, and hoaDon at the call.
            dtCongNo = dtCongNo ?? new DataTable();
            thuChi = thuChi ?? new List<CongNoThuChiDto>();

            // BuildItems fills this with ID1 → direction text for every voucher seen in the
            // ledger; BuildThuChiTable reads it. Matching is case-insensitive.
            var ledgerDirection = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var items = BuildItems(dtCongNo, debtStatus, allocations, hoaDon ?? new List<CongNoHoaDonDto>(),
                thuChi, ledgerDirection);

            // Metrics count only AffectsDebt items. Display-only invoices and vouchers added from
            // HoaDonSql/ThuChiSql set it false, so they are not counted on top of the ledger.
            // Example: ledger rows for an invoice of 1,000 (increase), a PhieuThu of 600 and
            // another decrease of 100 give PSTang 1,000, ThuTien 600, GiamTru 100, SoHoaDon 1 and
            // SoPhieuThu 1.
            var ledgerItems = items.Where(i => i.AffectsDebt).ToList();
            var data = new CongNoOverviewData();
            data.Items = items;
            data.Metrics = new CongNoMetricsSummary
            {
                NoDauKy = noDauKy,
                PSTang = ledgerItems.Where(i => i.IsTang).Sum(i => i.SoTien),
                ThuTien = ledgerItems.Where(i => !i.IsTang && i.Kind == CongNoVoucherKind.PhieuThu).Sum(i => i.SoTien),
                GiamTru = ledgerItems.Where(i => !i.IsTang && i.Kind != CongNoVoucherKind.PhieuThu).Sum(i => i.SoTien),
                SoHoaDon = ledgerItems.Count(i => i.IsChungTuNo),
                SoPhieuThu = ledgerItems.Count(i => !i.IsTang && i.Kind == CongNoVoucherKind.PhieuThu),
                TuNgay = fromDate,
                DenNgay = toDate
            };
            // The invoice tab comes from the merged items. The receipt and payment tabs come from
            // the raw vouchers, split by IsThu, so they list every voucher in range, including
            // ones absent from the ledger.
            data.DtHoaDon = BuildHoaDonTable(items);
            data.DtPhieuThu = BuildThuChiTable("PhieuThu",
                thuChi.Where(x => x.IsThu), items, ledgerDirection);
            data.DtPhieuChi = BuildThuChiTable("PhieuChi",
                thuChi.Where(x => !x.IsThu), items, ledgerDirection);
            return data;
        }

        /// <summary>
        /// Returns null when there is no item or id. Debt documents load the header, item lines and
        /// paying vouchers. Receipts and payments load the header and paid documents, then compute
        /// totals. Other kinds run no query and are filled from the item itself.
        /// </summary>
        public CongNoVoucherDetail LoadVoucherDetail(CongNoTimelineItem item)
        {
            if (item == null || string.IsNullOrWhiteSpace(item.ID1))
            {
                return null;
            }

            var detail = new CongNoVoucherDetail();
            var args = new object[] { "@ID1", SqlDbType.NVarChar, item.ID1 };
            if (item.IsChungTuNo)
            {
                List<CongNoVoucherHangHoaDto> hangHoa = null;
                List<CongNoVoucherLinkDto> phieuThu = null;
                // Each `?? detail` keeps the blank instance when no row comes back. HangHoa and
                // links are set only after Invoke returns, so they land on whichever object the
                // header query left in detail.
                Parallel.Invoke(
                    () => detail = PrineVo.Db.Query<CongNoVoucherDetail>(InvoiceDetailSql, args)
                        .FirstOrDefault() ?? detail,
                    () => hangHoa = PrineVo.Db.Query<CongNoVoucherHangHoaDto>(InvoiceItemsSql, args),
                    () => phieuThu = PrineVo.Db.Query<CongNoVoucherLinkDto>(InvoiceReceiptsSql, args));
                detail.HangHoa = hangHoa;
                detail.ChungTuLienQuan = phieuThu;
            }
            else if (item.Kind == CongNoVoucherKind.PhieuThu || item.Kind == CongNoVoucherKind.PhieuChi)
            {
                List<CongNoVoucherLinkDto> hoaDon = null;
                Parallel.Invoke(
                    () => detail = PrineVo.Db.Query<CongNoVoucherDetail>(ReceiptDetailSql, args)
                        .FirstOrDefault() ?? detail,
                    () => hoaDon = PrineVo.Db.Query<CongNoVoucherLinkDto>(ReceiptInvoicesSql, args));
                detail.ChungTuLienQuan = hoaDon;
                // Paid and remaining are derived from the linked documents rather than read from a
                // query. For a total of 500 with links of 300 and 300, DaThanhToan is 600 and
                // ConNo is clamped to 0.
                detail.DaThanhToan = detail.ChungTuLienQuan.Sum(x => x.SoTien);
                detail.ConNo = Math.Max(0m, detail.TongTien - detail.DaThanhToan);
            }

            // No header was found, or the kind had no query, so basic fields are copied from the
            // timeline item so the detail still shows them.
            if (string.IsNullOrEmpty(detail.ID1))
            {
                detail.ID1 = item.ID1;
                detail.LoaiCT = item.LoaiCT;
                detail.SoChungTu = item.SoChungTu;
                detail.NgayLap = item.NgayLap;
                detail.GhiChu = item.DienGiai;
                detail.TongTien = item.SoTien;
            }
            return detail;
        }

        private static List<CongNoTimelineItem> BuildItems(
            DataTable dtCongNo,
            List<CongNoDebtStatusDto> debtStatus,
            List<CongNoAllocationDto> allocations,
            List<CongNoHoaDonDto> hoaDon,
            List<CongNoThuChiDto> thuChi,
            Dictionary<string, string> ledgerDirection)
        {
            // Builds case-insensitive lookups, keeping the first row per key: one debt status per
            // document, all allocation rows per paying voucher, and one header per invoice. Rows
            // with an empty key are dropped.
            var debtLookup = (debtStatus ?? new List<CongNoDebtStatusDto>())
                .Where(s => !string.IsNullOrEmpty(s.ID1))
                .GroupBy(s => s.ID1, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            var allocationLookup = (allocations ?? new List<CongNoAllocationDto>())
                .Where(a => !string.IsNullOrEmpty(a.ID1PT))
                .GroupBy(a => a.ID1PT, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.ToList(), StringComparer.OrdinalIgnoreCase);
            var invoiceInfo = hoaDon
                .Where(x => !string.IsNullOrEmpty(x.ID1))
                .GroupBy(x => x.ID1, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);

            var list = new List<CongNoTimelineItem>();
            // Ledger rows are merged by ID1 plus a direction suffix. Rows in the same direction
            // are summed into one item, and the opposite direction gets its own item. Example:
            // rows for "A" with PSTang 100 and PSTang 50 give "A|T" with 150, and a PSGiam 30 row
            // gives a separate "A|G" item.
            var byKey = new Dictionary<string, CongNoTimelineItem>(StringComparer.OrdinalIgnoreCase);

            // S10S_BC_CongNoPhaiThuChiTiet là nguồn công nợ chuẩn: một dòng một chiều PS.
            foreach (DataRow row in dtCongNo.Rows)
            {
                // A row counts as an increase whenever PSTang is non-null, even if it is 0;
                // otherwise it is treated as a decrease.
                bool isTang = HasValue(row, "PSTang");
                string soCt = Str(row, "SoCT");
                string id1 = Str(row, "ID1");
                // Falls back to SoCT when ID1 is blank, so such rows still group per document
                // number.
                if (string.IsNullOrEmpty(id1))
                {
                    id1 = soCt;
                }
                string key = id1 + (isTang ? "|T" : "|G");
                CongNoTimelineItem item;
                if (!byKey.TryGetValue(key, out item))
                {
                    string ledgerRaw = Str(row, "LoaiCT");
                    item = new CongNoTimelineItem
                    {
                        ID1 = id1,
                        SoChungTu = soCt,
                        SoHoaDon = Str(row, "SoHoaDon"),
                        LoaiCT = ledgerRaw,
                        NgayLap = HasValue(row, "NgayCT") ? Convert.ToDateTime(row["NgayCT"]) : DateTime.MinValue,
                        DienGiai = Str(row, "DienGiai"),
                        Kind = CongNoLoaiCT.Classify(ledgerRaw, isTang),
                        IsTang = isTang
                    };
                    // Runs only on a new key. The first direction seen for an ID1 is recorded, and
                    // a later key with the other direction turns the entry into "Tăng/Giảm nợ".
                    byKey[key] = item;
                    list.Add(item);
                    ledgerDirection[id1] = ledgerDirection.ContainsKey(id1)
                        ? "Tăng/Giảm nợ"
                        : (isTang ? "Tăng nợ" : "Giảm nợ");
                }
                // Takes the amount from the column that matches the row's direction; a null value
                // adds 0.
                item.SoTien += Dec(row, isTang ? "PSTang" : "PSGiam");
            }

            // Hóa đơn vẫn cần hiển thị tab Hóa đơn, nhưng không được tính vào Nợ trong ngày
            // vì S10S_BC_CongNoPhaiThuChiTiet đã có dòng phản ánh hóa đơn tăng nợ.
            foreach (CongNoHoaDonDto x in invoiceInfo.Values)
            {
                // Invoices already in the ledger are skipped. The rest are added for display with
                // AffectsDebt false and their header total as the amount.
                if (ledgerDirection.ContainsKey(x.ID1))
                {
                    continue;
                }
                list.Add(new CongNoTimelineItem
                {
                    ID1 = x.ID1,
                    SoChungTu = x.SoChungTu ?? string.Empty,
                    SoHoaDon = x.SoHoaDon ?? string.Empty,
                    LoaiCT = x.LoaiCT ?? "HDBH",
                    NgayLap = x.NgayLap,
                    DienGiai = x.GhiChu ?? string.Empty,
                    Kind = CongNoVoucherKind.HoaDon,
                    IsTang = true,
                    AffectsDebt = false,
                    SoTien = x.TongTien
                });
            }
            // Vouchers are first deduplicated by ID1 and skipped when in the ledger. Payments (not
            // IsThu) are marked as increases and receipts as decreases.
            foreach (CongNoThuChiDto x in thuChi
                .Where(x => !string.IsNullOrEmpty(x.ID1))
                .GroupBy(x => x.ID1, StringComparer.OrdinalIgnoreCase)
                .Select(g => g.First()))
            {
                if (ledgerDirection.ContainsKey(x.ID1))
                {
                    continue;
                }
                list.Add(new CongNoTimelineItem
                {
                    ID1 = x.ID1,
                    SoChungTu = x.SoChungTu ?? string.Empty,
                    LoaiCT = x.LoaiCT ?? string.Empty,
                    NgayLap = x.NgayLap,
                    DienGiai = x.DienGiai ?? string.Empty,
                    Kind = x.IsThu ? CongNoVoucherKind.PhieuThu : CongNoVoucherKind.PhieuChi,
                    IsTang = !x.IsThu,
                    AffectsDebt = false,
                    SoTien = x.SoTien
                });
            }

            // This enrichment pass covers ledger and display-only items alike.
            foreach (var item in list)
            {
                if (item.Kind == CongNoVoucherKind.PhieuThu || item.Kind == CongNoVoucherKind.PhieuChi)
                {
                    item.TenLoaiThuChi = LoaiPhieuName(item.LoaiCT);
                }

                CongNoHoaDonDto invoice;
                // Invoice header data applies to any item with a matching ID1. SoHoaDon is filled
                // only when the item has none.
                if (invoiceInfo.TryGetValue(item.ID1, out invoice))
                {
                    item.TenTrangThaiCT = invoice.TenTrangThai ?? string.Empty;
                    item.GhiChu = invoice.GhiChu ?? string.Empty;
                    item.SoMatHang = invoice.SoMatHang;
                    if (string.IsNullOrEmpty(item.SoHoaDon))
                    {
                        item.SoHoaDon = invoice.SoHoaDon ?? string.Empty;
                    }
                }

                // Only debt-affecting debt documents take paid and remaining amounts from the
                // status query. Without a status row the whole amount counts as still owed, and
                // DaThu stays at its default.
                if (item.IsChungTuNo && item.AffectsDebt)
                {
                    CongNoDebtStatusDto status;
                    if (debtLookup.TryGetValue(item.ID1, out status))
                    {
                        item.DaThu = status.TienDaTra;
                        item.ConNo = status.TienConNo;
                        item.NgayTT = status.NgayTT;
                        // The status item count replaces the header count only when positive.
                        if (status.SoMatHang > 0)
                        {
                            item.SoMatHang = status.SoMatHang;
                        }
                    }
                    else
                    {
                        item.ConNo = item.SoTien;
                    }
                }
                else if (item.Kind == CongNoVoucherKind.PhieuThu)
                {
                    List<CongNoAllocationDto> rows;
                    // Allocations are grouped by target document, so a document linked through
                    // several sources is listed once and its remaining debt is added once. The
                    // label is its ID2, or its ID1 when ID2 is null. This runs for receipts
                    // whether or not they affect debt.
                    if (allocationLookup.TryGetValue(item.ID1, out rows))
                    {
                        foreach (var group in rows.GroupBy(a => a.ID1HD, StringComparer.OrdinalIgnoreCase))
                        {
                            item.HoaDonLienQuan.Add(group.First().ID2HD ?? group.Key);
                            item.ConNoHoaDonLienQuan += group.First().ConNoHD;
                        }
                    }
                }
            }

            // Orders by date, placing debt documents before other vouchers on the same date, then
            // by document number.
            return list
                .OrderBy(i => i.NgayLap)
                .ThenBy(i => i.IsChungTuNo ? 0 : 1)
                .ThenBy(i => i.SoChungTu)
                .ToList();
        }

        /// <summary>
        /// Writes one row per debt-document item, display-only invoices included. The notes column
        /// uses GhiChu for HoaDon items and DienGiai otherwise, and the status text comes from
        /// CongNoTheme.
        /// </summary>
        private static DataTable BuildHoaDonTable(List<CongNoTimelineItem> items)
        {
            var dt = new DataTable("HoaDon");
            dt.Columns.Add("ID1", typeof(string));
            dt.Columns.Add("LoaiCT", typeof(string));
            dt.Columns.Add("NgayLap", typeof(DateTime));
            dt.Columns.Add("SoChungTu", typeof(string));
            dt.Columns.Add("SoHoaDon", typeof(string));
            dt.Columns.Add("TenLoai", typeof(string));
            dt.Columns.Add("GhiChu", typeof(string));
            dt.Columns.Add("TrangThaiCT", typeof(string));
            dt.Columns.Add("TongTien", typeof(decimal));
            dt.Columns.Add("DaThu", typeof(decimal));
            dt.Columns.Add("ConNo", typeof(decimal));
            dt.Columns.Add("NgayTT", typeof(DateTime));
            dt.Columns.Add("TrangThai", typeof(string));
            // BeginLoadData/EndLoadData suspend notifications, index maintenance and constraints
            // while rows are added.
            dt.BeginLoadData();
            foreach (var x in items.Where(x => x.IsChungTuNo))
            {
                dt.Rows.Add(x.ID1, x.LoaiCT, x.NgayLap, x.SoChungTu, x.SoHoaDon, x.TenLoai,
                    x.Kind == CongNoVoucherKind.HoaDon ? x.GhiChu : x.DienGiai,
                    x.TenTrangThaiCT, x.SoTien, x.DaThu, x.ConNo, (object)x.NgayTT ?? DBNull.Value,
                    CongNoTheme.StatusText(x.TrangThai));
            }
            dt.EndLoadData();
            return dt;
        }

        /// <summary>
        /// Writes one row per raw voucher. Related invoices come from the matching timeline item's
        /// HoaDonLienQuan, joined with ", ". The direction comes from ledgerDirection, or "Không
        /// ảnh hưởng" when the voucher never appeared in the ledger.
        /// </summary>
        private static DataTable BuildThuChiTable(string name, IEnumerable<CongNoThuChiDto> vouchers,
            List<CongNoTimelineItem> items, Dictionary<string, string> ledgerDirection)
        {
            var infoLookup = items.Where(i => i.Kind == CongNoVoucherKind.PhieuThu
                    || i.Kind == CongNoVoucherKind.PhieuChi)
                .GroupBy(i => i.ID1, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            var dt = new DataTable(name);
            dt.Columns.Add("ID1", typeof(string));
            dt.Columns.Add("LoaiCT", typeof(string));
            dt.Columns.Add("NgayLap", typeof(DateTime));
            dt.Columns.Add("SoChungTu", typeof(string));
            dt.Columns.Add("TenLoai", typeof(string));
            dt.Columns.Add("DienGiai", typeof(string));
            dt.Columns.Add("HoaDonLienQuan", typeof(string));
            dt.Columns.Add("HinhThuc", typeof(string));
            dt.Columns.Add("NhanVien", typeof(string));
            dt.Columns.Add("SoTien", typeof(decimal));
            dt.Columns.Add("CongNo", typeof(string));
            dt.BeginLoadData();
            foreach (var x in vouchers)
            {
                // A null ID1 is looked up as an empty key, which finds no item or direction.
                string key = x.ID1 ?? string.Empty;
                CongNoTimelineItem info;
                infoLookup.TryGetValue(key, out info);
                string direction;
                ledgerDirection.TryGetValue(key, out direction);
                dt.Rows.Add(x.ID1, x.LoaiCT, x.NgayLap, x.SoChungTu, LoaiPhieuName(x.LoaiCT), x.DienGiai,
                    info == null ? string.Empty : string.Join(", ", info.HoaDonLienQuan),
                    x.HinhThuc, x.NhanVien, x.SoTien, direction ?? "Không ảnh hưởng");
            }
            dt.EndLoadData();
            return dt;
        }

        /// <summary>
        /// Looks up the trimmed code case-insensitively. Empty input gives an empty string, and an
        /// unknown code is returned exactly as passed.
        /// </summary>
        private static string LoaiPhieuName(string loaiCT)
        {
            if (string.IsNullOrEmpty(loaiCT))
            {
                return string.Empty;
            }
            string name;
            return LoaiPhieuNames.Value.TryGetValue(loaiCT.Trim(), out name) ? name : loaiCT;
        }

        /// <summary>
        /// Merges the receipt and payment type catalogs into one map. Columns named Code/Name are
        /// used when present, otherwise the first two columns. Tables with fewer than two columns
        /// are skipped, and a later duplicate code overwrites an earlier one. On an exception it
        /// logs and returns whatever was collected so far.
        /// </summary>
        private static Dictionary<string, string> LoadLoaiPhieuNames()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                foreach (var dt in new[]
                {
                    DanhMucs.GetCodeName_LoaiPhieuThu(),
                    DanhMucs.GetCodeName_LoaiPhieuChi()
                })
                {
                    if (dt == null || dt.Columns.Count < 2)
                    {
                        continue;
                    }
                    string codeCol = dt.Columns.Contains("Code") ? "Code" : dt.Columns[0].ColumnName;
                    string nameCol = dt.Columns.Contains("Name") ? "Name" : dt.Columns[1].ColumnName;
                    foreach (DataRow row in dt.Rows)
                    {
                        string code = Str(row, codeCol);
                        string name = Str(row, nameCol);
                        if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(name))
                        {
                            result[code] = name;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("Không tải được danh mục loại phiếu thu/chi: {0}", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// False for a missing column as well as DBNull, so the helpers tolerate result sets that
        /// lack a column.
        /// </summary>
        private static bool HasValue(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !row.IsNull(column);
        }

        private static string Str(DataRow row, string column)
        {
            // Returns the trimmed text, or an empty string for a missing or null value.
            return HasValue(row, column) ? Convert.ToString(row[column]).Trim() : string.Empty;
        }

        private static decimal Dec(DataRow row, string column)
        {
            // Returns 0 for a missing or null value.
            return HasValue(row, column) ? Convert.ToDecimal(row[column]) : 0m;
        }
    }
}
