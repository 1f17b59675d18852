/*
 * Gathers one customer's overview figures and document lists from the database. Load turns the
 * requested dates into whole days, with an exclusive upper bound at the next midnight. It runs
 * eight summary queries in parallel and turns their first rows into totals and counts in a
 * KhachHangOverviewData. LoadDocuments runs one of the document-list queries, chosen by its
 * position in DocumentSql. Both bind the same @MaKH, @FromDate and @ToDate parameters and return
 * an empty table in place of null.
 */
using TalriRo.Dynamics;
using System;
using System.Data;
using System.Linq;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    internal sealed class KhachHangOverviewRepository
    {
        /// <summary>
        /// The LEFT JOINs keep the customer row even when it has no group, salesperson or price
        /// list, and ISNULL turns those missing names into ''. The salesperson's name comes from
        /// the same customer table, matched on SalespersonID. SoDiaChi counts address rows with
        /// ObjectType '1'.
        /// </summary>
        private const string ProfileSql = @"
SELECT TOP (1) kh.*,
       TenNhomKH = ISNULL(n.TenNhom_V, ''),
       TenNhanVien = ISNULL(nv.TenKH_V, ''),
       TenBangGia = ISNULL(bg.TenBG_V, ''),
       SoDiaChi = (SELECT COUNT(*) FROM dbo.S00T_DSDiaChi dc WITH (NOLOCK)
                   WHERE dc.ObjectType = '1' AND dc.ObjectID = kh.MaKH)
FROM dbo.S00T_KhachHang kh WITH (NOLOCK)
LEFT JOIN dbo.S00T_NhomKH n WITH (NOLOCK) ON n.MaNhom = kh.NhomKH
LEFT JOIN dbo.S00T_KhachHang nv WITH (NOLOCK) ON nv.MaKH = kh.SalespersonID
LEFT JOIN dbo.S00T_DMGiaBan_Info bg WITH (NOLOCK) ON bg.MaBG = kh.MaBG
WHERE kh.MaKH = @MaKH";

        /// <summary>
        /// Rows with Huy or SiLe set are excluded, and NULL counts as 0. The CASE expressions give
        /// the period totals and the all-time total in one scan, and ISNULL gives 0 rather than
        /// NULL when there are no invoices.
        /// </summary>
        private const string SalesSql = @"
SELECT TongDoanhSo = ISNULL(SUM(CASE WHEN NgayLap >= @FromDate AND NgayLap < @ToDate THEN TongTien ELSE 0 END), 0),
       SoGiaoDich = ISNULL(SUM(CASE WHEN NgayLap >= @FromDate AND NgayLap < @ToDate THEN 1 ELSE 0 END), 0),
       TongAllTime = ISNULL(SUM(TongTien), 0)
FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
WHERE MaKH = @MaKH AND ISNULL(Huy, 0) = 0 AND ISNULL(SiLe, 0) = 0";

        /// <summary>
        /// Each row's amount is TongThanhToan unless that is 0 or NULL, then TongTien, then 0. For
        /// example, TongThanhToan 0 with TongTien 500 counts as 500. Thu and Chi rows are summed
        /// separately, both for the period and for all time.
        /// </summary>
        private const string CashSql = @"
SELECT TongDaThu = ISNULL(SUM(CASE WHEN ThuChi = N'Thu' AND NgayLap >= @FromDate AND NgayLap < @ToDate THEN COALESCE(NULLIF(TongThanhToan,0),TongTien,0) ELSE 0 END),0),
       SoThu = ISNULL(SUM(CASE WHEN ThuChi = N'Thu' AND NgayLap >= @FromDate AND NgayLap < @ToDate THEN 1 ELSE 0 END),0),
       TongDaChi = ISNULL(SUM(CASE WHEN ThuChi = N'Chi' AND NgayLap >= @FromDate AND NgayLap < @ToDate THEN COALESCE(NULLIF(TongThanhToan,0),TongTien,0) ELSE 0 END),0),
       SoChi = ISNULL(SUM(CASE WHEN ThuChi = N'Chi' AND NgayLap >= @FromDate AND NgayLap < @ToDate THEN 1 ELSE 0 END),0),
       TongThuAllTime = ISNULL(SUM(CASE WHEN ThuChi = N'Thu' THEN COALESCE(NULLIF(TongThanhToan,0),TongTien,0) ELSE 0 END),0),
       TongChiAllTime = ISNULL(SUM(CASE WHEN ThuChi = N'Chi' THEN COALESCE(NULLIF(TongThanhToan,0),TongTien,0) ELSE 0 END),0)
FROM dbo.S05T_ThuChiTien WITH (NOLOCK)
WHERE MaKH = @MaKH AND ISNULL(Huy,0) = 0";

        /// <summary>
        /// COUNT(*) always returns one row, with 0 when there are no matching orders.
        /// </summary>
        private const string OrderSql = @"
SELECT SoDonHang = COUNT(*) FROM dbo.S04T_DonDatHangBan_INFO WITH (NOLOCK)
WHERE MaKH = @MaKH AND ISNULL(Huy,0) = 0 AND NgayLap >= @FromDate AND NgayLap < @ToDate";

        /// <summary>
        /// Only 'Tang' lines with a positive remaining balance are returned, newest first. The date
        /// parameters are bound but not used here, so the list covers every date.
        /// </summary>
        private const string DebtDocumentsSql = @"
SELECT ID = a.ID1,
       a.LoaiCT,
       SoPhieuNhap = a.ID2,
       a.NgayLap,
       DienGiai = ISNULL(a.DienGiai, ''),
       SoTienHD = ISNULL(a.TongThanhToan, 0),
       DaThanhToan = ISNULL(a.TienDaTra, 0),
       ConLai = ISNULL(a.TienConNo, 0),
       a.NgayTT
FROM dbo.S10T_CongNoCT_PhaiThu a WITH (NOLOCK)
WHERE a.MaKH = @MaKH AND a.ThuocTinh = 'Tang' AND ISNULL(a.TienConNo, 0) > 0
ORDER BY a.NgayLap DESC";

        /// <summary>
        /// Months with no sales produce no row, so gaps in the result mean zero revenue.
        /// </summary>
        private const string MonthlyRevenueSql = @"
SELECT Thang = MONTH(NgayLap), Nam = YEAR(NgayLap), DoanhSo = ISNULL(SUM(TongTien), 0)
FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK)
WHERE MaKH = @MaKH AND ISNULL(Huy,0) = 0 AND ISNULL(SiLe,0) = 0 AND NgayLap >= @FromDate AND NgayLap < @ToDate
GROUP BY YEAR(NgayLap), MONTH(NgayLap)
ORDER BY Nam DESC, Thang DESC";

        /// <summary>
        /// An item's key falls back to MaBienThe when MaHang is empty or NULL. Its name is the
        /// catalog name, else the MAX of the non-empty TenHang2 values, else the key itself. Only
        /// the five items with the highest revenue are returned.
        /// </summary>
        private const string TopItemsSql = @"
SELECT TOP 5 MaHang = x.MaHang,
       TenHang = COALESCE(hh.TenHang_V, x.TenHang, x.MaHang),
       x.DoanhSo
FROM (
    SELECT MaHang = ISNULL(NULLIF(i.MaHang, ''), i.MaBienThe),
           TenHang = MAX(NULLIF(i.TenHang2, '')),
           DoanhSo = SUM(ISNULL(i.ThanhTien, 0))
    FROM dbo.S04T_HOADONBAN_ITEM i WITH (NOLOCK)
    INNER JOIN dbo.S04T_HOADONBAN_INFO m WITH (NOLOCK) ON m.ID1 = i.ID1
    WHERE m.MaKH = @MaKH AND ISNULL(m.Huy,0) = 0 AND ISNULL(m.SiLe,0) = 0 AND m.NgayLap >= @FromDate AND m.NgayLap < @ToDate
    GROUP BY ISNULL(NULLIF(i.MaHang, ''), i.MaBienThe)
) x
LEFT JOIN dbo.S00T_HangHoa hh WITH (NOLOCK) ON hh.MaHang = x.MaHang
ORDER BY x.DoanhSo DESC";

        /// <summary>
        /// SoTien adds up the absolute value of the first non-zero of four amount columns, over the
        /// rows with the same ID1, LoaiCT and ThuocTinh. RowNo keeps one row per document,
        /// preferring the 'Tang' row and then the earliest date. The 20 newest documents are
        /// returned.
        /// </summary>
        private const string RecentTransactionsSql = @"
SELECT TOP 20 x.NgayLap, x.ID2, x.DienGiai, x.LoaiCT, ID = x.ID1, x.SoTien
FROM (
    SELECT t.NgayLap, t.ID2, t.DienGiai, t.LoaiCT, t.ID1,
           SoTien = SUM(ABS(CASE WHEN ISNULL(t.TienPhaiThu_VND,0) <> 0 THEN t.TienPhaiThu_VND
                                 WHEN ISNULL(t.TienPhaiTra_VND,0) <> 0 THEN t.TienPhaiTra_VND
                                 WHEN ISNULL(t.TienHangPhaiThu,0) <> 0 THEN t.TienHangPhaiThu
                                 ELSE ISNULL(t.TienHangPhaiTra,0) END)) OVER (PARTITION BY t.ID1, t.LoaiCT, t.ThuocTinh),
           RowNo = ROW_NUMBER() OVER (PARTITION BY t.ID1, t.LoaiCT
                                      ORDER BY CASE WHEN t.ThuocTinh = 'Tang' THEN 0 ELSE 1 END, t.NgayLap)
    FROM dbo.S10T_SoTongHop t WITH (NOLOCK)
    WHERE t.MaKH = @MaKH AND t.NgayLap >= @FromDate AND t.NgayLap < @ToDate
) x
WHERE x.RowNo = 1
ORDER BY x.NgayLap DESC";

        /// <summary>
        /// LoadDocuments picks a query by array position, so changing the order here changes what
        /// each caller's index returns. These queries do not filter out rows with Huy set.
        /// </summary>
        private static readonly string[] DocumentSql = new string[] {
            "SELECT * FROM dbo.S04T_HOADONBAN_INFO WITH (NOLOCK) WHERE MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC",
            "SELECT * FROM dbo.S01T_PhieuNXCKho_INFO WITH (NOLOCK) WHERE LoaiNX = 0 AND MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC",
            "SELECT * FROM dbo.S01T_PhieuNXCKho_INFO WITH (NOLOCK) WHERE LoaiNX = 1 AND MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC",
            "SELECT * FROM dbo.S03T_HoaDonMua_INFO WITH (NOLOCK) WHERE MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC",
            "SELECT * FROM dbo.S05T_ThuChiTien WITH (NOLOCK) WHERE ThuChi = N'Thu' AND MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC",
            "SELECT * FROM dbo.S05T_ThuChiTien WITH (NOLOCK) WHERE ThuChi = N'Chi' AND MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC",
            "SELECT * FROM dbo.S04T_PhieuTraHangKH_INFO WITH (NOLOCK) WHERE MaKH = @MaKH AND NgayLap >= @FromDate AND NgayLap < @ToDate ORDER BY NgayLap DESC"
        };

        public KhachHangOverviewData Load(string maKh, DateTime fromDate, DateTime toDate)
        {
            // A blank code throws before any query runs.
            if (string.IsNullOrWhiteSpace(maKh)) throw new ArgumentException("Mã khách hàng không hợp lệ.", "maKh");
            fromDate = fromDate.Date;
            var toDateExclusive = toDate.Date.AddDays(1);
            // The lambdas assign these locals. Parallel.Invoke returns only after every query
            // finishes, and if any query throws, it throws an AggregateException instead of
            // returning.
            DataTable profile = null, sales = null, cash = null, orders = null, debtDocuments = null, monthlyRevenue = null, topItems = null, recentTransactions = null;
            // Các query tổng quan này đọc độc lập trên WITH (NOLOCK), vì vậy chạy song song
            // để giảm thời gian chờ trước khi mở form.
            System.Threading.Tasks.Parallel.Invoke(
                () => profile = Query(ProfileSql, maKh, fromDate, toDateExclusive),
                () => sales = Query(SalesSql, maKh, fromDate, toDateExclusive),
                () => cash = Query(CashSql, maKh, fromDate, toDateExclusive),
                () => orders = Query(OrderSql, maKh, fromDate, toDateExclusive),
                () => debtDocuments = Query(DebtDocumentsSql, maKh, fromDate, toDateExclusive),
                () => monthlyRevenue = Query(MonthlyRevenueSql, maKh, fromDate, toDateExclusive),
                () => topItems = Query(TopItemsSql, maKh, fromDate, toDateExclusive),
                () => recentTransactions = Query(RecentTransactionsSql, maKh, fromDate, toDateExclusive));
            // First gives null when a query returns no rows.
            var s = First(sales);
            var c = First(cash);
            return new KhachHangOverviewData
            {
                FromDate = fromDate,
                ToDate = toDate.Date,
                Profile = First(profile),
                TongDoanhSo = KhachHangOverviewValue.Decimal(s, "TongDoanhSo"),
                SoGiaoDichDoanhSo = KhachHangOverviewValue.Int(s, "SoGiaoDich"),
                TongDoanhSoAllTime = KhachHangOverviewValue.Decimal(s, "TongAllTime"),
                TongDaThu = KhachHangOverviewValue.Decimal(c, "TongDaThu"),
                SoGiaoDichThu = KhachHangOverviewValue.Int(c, "SoThu"),
                TongThuAllTime = KhachHangOverviewValue.Decimal(c, "TongThuAllTime"),
                TongDaChi = KhachHangOverviewValue.Decimal(c, "TongDaChi"),
                SoGiaoDichChi = KhachHangOverviewValue.Int(c, "SoChi"),
                TongChiAllTime = KhachHangOverviewValue.Decimal(c, "TongChiAllTime"),
                ConNo = debtDocuments.Rows.Cast<DataRow>().Sum(r => KhachHangOverviewValue.Decimal(r, "ConLai")),
                SoHoaDonConNo = debtDocuments.Rows.Count,
                SoDonHang = KhachHangOverviewValue.Int(First(orders), "SoDonHang"),
                DebtDocuments = debtDocuments,
                MonthlyRevenue = monthlyRevenue,
                TopItems = topItems,
                RecentTransactions = recentTransactions
            };
        }

        public DataTable LoadDocuments(string maKh, int documentIndex, DateTime fromDate, DateTime toDate)
        {
            if (string.IsNullOrWhiteSpace(maKh)) throw new ArgumentException("Mã khách hàng không hợp lệ.", "maKh");
            // The index must lie within DocumentSql, otherwise it throws before any query runs.
            if (documentIndex < 0 || documentIndex >= DocumentSql.Length) throw new ArgumentOutOfRangeException("documentIndex");
            fromDate = fromDate.Date;
            var toDateExclusive = toDate.Date.AddDays(1);
            return PrineVo.Db.QueryReturnTable(DocumentSql[documentIndex],
                "@MaKH", SqlDbType.NVarChar, maKh,
                "@FromDate", SqlDbType.DateTime, fromDate,
                "@ToDate", SqlDbType.DateTime, toDateExclusive) ?? new DataTable();
        }

        /// <summary>
        /// Replacing a null result with an empty table lets callers read Rows without checking for
        /// null.
        /// </summary>
        private static DataTable Query(string sql, string maKh, DateTime fromDate, DateTime toDate)
        {
            return PrineVo.Db.QueryReturnTable(sql,
                "@MaKH", SqlDbType.NVarChar, maKh,
                "@FromDate", SqlDbType.DateTime, fromDate,
                "@ToDate", SqlDbType.DateTime, toDate) ?? new DataTable();
        }

        private static DataRow First(DataTable table) => table == null || table.Rows.Count <= 0 ? null : table.Rows[0];
    }
}
