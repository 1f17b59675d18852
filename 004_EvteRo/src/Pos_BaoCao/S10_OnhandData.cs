/*
 * Builds the DataTables behind an item's onhand-detail view, either by calling stored procedures
 * or by assembling SQL text and handing it to Db.FetchTable with @MaHang and, for most queries,
 * @lang. Most queries match the item in two ways: rows whose MaHang is the code, and rows that
 * name it as variant parent (MaBienThe). These two branches are joined with UNION ALL. Shared
 * fragments (the two filters, the status OUTER APPLY and the status-name expression) are spliced
 * in with string.Format, sometimes in two passes. FetchBanTheoThang reshapes its result in memory
 * into a fixed twelve-month table, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using PrineVo;

namespace EvteRo.Pos_BaoCao
{
    /// <summary>
    /// Data for the onhand-detail view: stock on hand at a chosen date, product
    /// info, open orders, stock issue/receipt history and sales statistics.
    /// </summary>
    public static class S10_OnhandData
    {
        /// <summary>
        /// The two filters never both match a row, because VariantFilter requires MaHang to differ
        /// from the code, so the UNION ALL branches built from them do not count a row twice.
        /// </summary>
        private const string ItemFilter = "a.MaHang = @MaHang";
        private const string VariantFilter = "a.MaBienThe = @MaHang AND a.MaHang <> @MaHang";

        // First status row matching the document's TrangThaiCT code.
        private const string TrangThaiApply =
            "\r\nOUTER APPLY\r\n" +
            "(\r\n" +
            "    SELECT TOP (1) st.MaMau, st.Name\r\n" +
            "    FROM dbo.S00F_GetTrangThaiCT('cboTrangThaiCT', '', @lang) st\r\n" +
            "    WHERE st.Code = {0}.TrangThaiCT\r\n" +
            "    ORDER BY st.Name, st.MaMau\r\n" +
            ") f";

        /// <summary>
        /// {0} is the header alias, and the expression reads f.Name, so it only works in a query
        /// that also includes TrangThaiApply as alias f. With no matching status row, 'LCT' shows a
        /// fixed label and any other code is shown as is.
        /// </summary>
        private const string TenTrangThaiExpr =
            "ISNULL(f.Name, CASE WHEN {0}.TrangThaiCT = 'LCT' THEN N'Lập chứng từ' ELSE {0}.TrangThaiCT END)";

        public static DataTable FetchOnhand(DateTime denNgay, string maKho, string maHang,
                                            bool showMauSize, bool dvtCW, bool showLotDate, bool showViTriKho,
                                            bool nhomKho, bool aVariable, string lang, string vitrikho)
        {
            return Db.FetchTable("S10S_BC_Onhand",
                "@DenNgay", SqlDbType.DateTime, denNgay,
                "@MaKho", SqlDbType.NVarChar, maKho ?? "",
                "@MaHang", SqlDbType.NVarChar, maHang ?? "",
                "@chkShowMauSize", SqlDbType.Bit, showMauSize,
                "@chkDVTCW", SqlDbType.Bit, dvtCW,
                "@chkShowLotDate", SqlDbType.Bit, showLotDate,
                "@chkShowViTriKho", SqlDbType.Bit, showViTriKho,
                "@chkNhomKho", SqlDbType.Bit, nhomKho,
                "@aVariable", SqlDbType.Bit, aVariable,
                "@type", SqlDbType.SmallInt, 1,
                "@lang", SqlDbType.NVarChar, lang ?? "v",
                "@ViTriKho", SqlDbType.NVarChar, vitrikho ?? "");
        }

        /// <summary>Product info for the modal header: full name, stock limits and
        /// tracking state, from S00T_HangHoa left-joined to its product group.</summary>
        public static DataTable FetchThongTinHangHoa(string maHang)
        {
            // NgungTheoDoi is 1 when SuDung is 0 or Huy is 1; a NULL SuDung counts as in use and a
            // NULL Huy as not cancelled. The name falls back to the code, and only the _V name
            // columns are read.
            return Db.FetchTable(
                "\r\nSELECT TOP 1 \r\n" +
                "    h.MaHang, \r\n" +
                "    ISNULL(h.TenHang_V, h.MaHang) AS TenHang, \r\n" +
                "    h.DVT AS MaDVT, \r\n" +
                "    ISNULL(h.SLTonToiThieu, 0) AS TonToiThieu, \r\n" +
                "    ISNULL(h.SLTonToiDa, 0) AS TonToiDa, \r\n" +
                "    h.NhomHang AS MaNhom, \r\n" +
                "    ISNULL(n.TenNhom_V, '') AS TenNhom, \r\n" +
                "    ISNULL(h.MoTa, '') AS MoTa,\r\n" +
                "    CASE WHEN ISNULL(h.SuDung, 1) = 0 OR ISNULL(h.Huy, 0) = 1 THEN 1 ELSE 0 END AS NgungTheoDoi\r\n" +
                "FROM dbo.S00T_HangHoa h WITH (NOLOCK)\r\n" +
                "LEFT JOIN dbo.S00T_NhomHang n WITH (NOLOCK) ON h.NhomHang = n.MaNhom\r\n" +
                "WHERE h.MaHang = @MaHang",
                "@MaHang", SqlDbType.NVarChar, maHang ?? "");
        }

        /// <summary>Open sales orders. A line is open while ordered quantity exceeds
        /// the quantity on non-cancelled invoices.</summary>
        public static DataTable FetchDonHangBan(string maHang, int top = 500, string lang = "v")
        {
            // Sales lines add MaBienThe to the output and name the delivered column SoLuongDaGiao,
            // with LoaiCT fixed to "DHB".
            return FetchDonHang(maHang, top,
                "dbo.S04T_DonDatHangBan_ITEM", "dbo.S04T_DonDatHangBan_INFO",
                "dbo.S04T_HOADONBAN_ITEM", "dbo.S04T_HOADONBAN_INFO",
                "b.MaKH, ISNULL(c.TenKH_V, b.MaKH) AS TenKH, a.MaBienThe,",
                "SoLuongDaGiao", "DHB", lang);
        }

        /// <summary>Open purchase orders, matching the item directly or as a variant parent.</summary>
        public static DataTable FetchDonHangMua(string maHang, int top = 500, string lang = "v")
        {
            // Purchase lines read the partner from the same customer table but label it
            // MaNCC/TenNCC, and name the received column SoLuongDaNhan, with LoaiCT "DHM".
            return FetchDonHang(maHang, top,
                "dbo.S03T_DonDatHangMua_ITEM", "dbo.S03T_DonDatHangMua_INFO",
                "dbo.S03T_HoaDonMua_ITEM", "dbo.S03T_HoaDonMua_INFO",
                "b.MaKH AS MaNCC, ISNULL(c.TenKH_V, b.MaKH) AS TenNCC, a.MaHang,",
                "SoLuongDaNhan", "DHM", lang);
        }

        /// <summary>
        /// Shared body for both order lists: the table names, partner columns, delivered-column
        /// alias and document-type literal are spliced into the SQL text, so callers must pass
        /// fixed strings and not user input.
        /// </summary>
        private static DataTable FetchDonHang(string maHang, int top,
                                              string itemTable, string infoTable,
                                              string invItemTable, string invInfoTable,
                                              string partnerCols, string doneAlias,
                                              string loaiCT, string lang)
        {
            // {0} is left open here and filled twice below, once with ItemFilter and once with
            // VariantFilter, giving the IDs of non-cancelled order lines that match directly or as
            // a variant.
            string refFilter =
                "\r\n    SELECT a.ID FROM " + itemTable + " a WITH (NOLOCK)\r\n" +
                "    WHERE {0} AND ISNULL(a.Huy, 0) = 0";

            // Placeholders: {0} row cap, {1} partner columns, {2} delivered alias, {3} document
            // type, {4} status name, {5}/{6} the two ID branches, {7}–{10} order and invoice
            // tables, {11} the status apply. The CROSS APPLY sums quantities on non-cancelled
            // invoice lines that point back to this order line through ID1Ref and IDItemReft. A
            // line is kept only while the remainder, rounded to two decimals, is at least 1. For
            // example, 10 ordered and 9 invoiced leaves 1 and is listed, but 9.5 invoiced leaves
            // 0.5 and is dropped.
            string sql = string.Format(
                "\r\nSELECT TOP ({0})\r\n" +
                "    b.NgayLap,\r\n" +
                "    b.ID2 AS SoDonHang,\r\n" +
                "    {1}\r\n" +
                "    a.TenHang2 AS DienGiai,\r\n" +
                "    a.MaDVT,\r\n" +
                "    ISNULL(a.SoLuong, 0) AS SoLuong,\r\n" +
                "    g.SoLuong AS {2},\r\n" +
                "    ROUND(ISNULL(a.SoLuong, 0) - g.SoLuong, 2) AS SoLuongCL,\r\n" +
                "    ISNULL(a.DonGia, 0) AS DonGia, \r\n" +
                "    ISNULL(a.ThanhTien, 0) AS ThanhTien, \r\n" +
                "    a.GhiChu, \r\n" +
                "    a.HanDung, \r\n" +
                "    a.SoLot,\r\n" +
                "    a.ID, \r\n" +
                "    a.ID1,\r\n" +
                "    '{3}' AS LoaiCT,\r\n" +
                "    b.TrangThaiCT,\r\n" +
                "    {4} AS TenTrangThai,\r\n" +
                "    f.MaMau AS TrangThaiCTColor\r\n" +
                "FROM ({5}\r\n" +
                "    UNION ALL{6}\r\n" +
                ") k\r\n" +
                "INNER JOIN {7} a WITH (NOLOCK) ON a.ID = k.ID\r\n" +
                "INNER JOIN {8} b WITH (NOLOCK) ON a.ID1 = b.ID1\r\n" +
                "CROSS APPLY\r\n" +
                "(\r\n" +
                "    SELECT ISNULL(SUM(ISNULL(h.SoLuong, 0)), 0) AS SoLuong\r\n" +
                "    FROM {9} h WITH (NOLOCK)\r\n" +
                "    INNER JOIN {10} i WITH (NOLOCK) ON h.ID1 = i.ID1\r\n" +
                "    WHERE h.ID1Ref = a.ID1 AND h.IDItemReft = a.ID AND ISNULL(i.Huy, 0) = 0\r\n" +
                ") g\r\n" +
                "LEFT JOIN dbo.S00T_KhachHang c WITH (NOLOCK) ON b.MaKH = c.MaKH{11}\r\n" +
                "WHERE ISNULL(b.Huy, 0) = 0 AND ROUND(ISNULL(a.SoLuong, 0) - g.SoLuong, 2) >= 1\r\n" +
                "ORDER BY b.NgayLap DESC, b.ID2 DESC",
                top, partnerCols, doneAlias, loaiCT, string.Format(TenTrangThaiExpr, "b"),
                string.Format(refFilter, ItemFilter), string.Format(refFilter, VariantFilter),
                itemTable, infoTable, invItemTable, invInfoTable,
                string.Format(TrangThaiApply, "b"));

            // Only @MaHang and @lang are bound; every other value has already been written into
            // the SQL text.
            return Db.FetchTable(sql,
                "@MaHang", SqlDbType.NVarChar, maHang ?? "",
                "@lang", SqlDbType.NVarChar, lang ?? "v");
        }

        /// <summary>Stock issues from S10T_SoHangHoa, with the sales invoice's
        /// document status.</summary>
        public static DataTable FetchPhieuXuatKho(string maHang, int top = 500, string lang = "v")
        {
            // Issues use SLXuat/TienXuat and label the partner TenKH; only this path gets
            // document-status columns.
            return FetchSoHangHoa(maHang, top, "Xuat", "SLXuat", "TienXuat", "TenKH", lang);
        }

        /// <summary>Stock receipts from S10T_SoHangHoa, variant-aware.</summary>
        public static DataTable FetchPhieuNhapKho(string maHang, int top = 500, string lang = "v")
        {
            // Receipts use SLNhap/TienNhap and label the partner TenNCC, with no status join.
            return FetchSoHangHoa(maHang, top, "Nhap", "SLNhap", "TienNhap", "TenNCC", lang);
        }

        /// <summary>
        /// Reads the stock ledger S10T_SoHangHoa for one direction (loaiNX is written into the SQL
        /// as a literal). It then unions the direct and variant branches and caps the combined
        /// result at top rows, newest first.
        /// </summary>
        private static DataTable FetchSoHangHoa(string maHang, int top, string loaiNX,
                                                string qtyCol, string amountCol,
                                                string partnerAlias, string lang)
        {
            // Document status columns apply to issues only.
            string xuatHead = loaiNX == "Xuat"
                ? ",\r\n    h.TrangThaiCT,\r\n    CASE WHEN h.ID1 IS NULL THEN NULL ELSE " + string.Format(TenTrangThaiExpr, "h") + " END AS TenTrangThai,\r\n    f.MaMau AS TrangThaiCTColor"
                : string.Empty;
            // The head columns reference aliases h and f, which only exist through this join and
            // apply, so the two strings must stay tied to the same condition. TenTrangThai is NULL
            // when no sales invoice header matches the ledger row's ID1.
            string xuatApply = loaiNX == "Xuat"
                ? "\r\nLEFT JOIN dbo.S04T_HOADONBAN_INFO h WITH (NOLOCK) ON h.ID1 = a.ID1" + string.Format(TrangThaiApply, "h")
                : string.Empty;

            // Both UNION ALL branches project this same column list, which keeps their column
            // order aligned.
            string cols =
                "a.NgayLap, a.ID2, a.LoaiCT, a.MaKH, a.MaKho, a.MaHang, a.MaBienThe, a.DVT, " +
                "a." + qtyCol + ", a.DonGia, a." + amountCol + ", a.SoLot, a.HanDung, a.DienGiai, a.ID1, a.MaDVTCW, a.SoLuongCW";
            // {{0}} survives this first Format as {0} and is filled later with a filter. Each
            // branch keeps its newest top rows WITH TIES on NgayLap, so a branch can return more
            // than top rows; the outer TOP trims them again.
            string proj = string.Format(
                "\r\n    SELECT * FROM (SELECT TOP ({0}) WITH TIES {1}" +
                "\r\n                   FROM dbo.S10T_SoHangHoa a WITH (NOLOCK)" +
                "\r\n                   WHERE {{0}} AND a.LoaiNX = '{2}'" +
                "\r\n                   ORDER BY a.NgayLap DESC) t",
                top, cols, loaiNX);

            // The direction-specific quantity and amount columns are renamed SoLuong and
            // ThanhTien, so issues and receipts return the same shape apart from the partner-name
            // alias and the issue-only status columns.
            string sql = string.Format(
                "\r\nSELECT TOP ({0})\r\n" +
                "    a.NgayLap, \r\n" +
                "    a.ID2 AS SoChungTu, \r\n" +
                "    a.LoaiCT, \r\n" +
                "    a.MaKH, \r\n" +
                "    ISNULL(c.TenKH_V, a.MaKH) AS {1}," +
                "\r\n    a.MaKho, \r\n" +
                "    a.MaHang, \r\n" +
                "    a.MaBienThe, \r\n" +
                "    a.DVT," +
                "\r\n    ISNULL(a.{2}, 0) AS SoLuong, \r\n" +
                "    ISNULL(a.DonGia, 0) AS DonGia, \r\n" +
                "    ISNULL(a.{3}, 0) AS ThanhTien," +
                "\r\n    a.SoLot, \r\n" +
                "    a.HanDung, \r\n" +
                "    a.DienGiai, \r\n" +
                "    a.ID1, \r\n" +
                "    a.MaDVTCW," +
                "\r\n    ISNULL(a.SoLuongCW, 0) AS SoLuongCW{4}\r\n" +
                "FROM ({5}\r\n" +
                "    UNION ALL{6}\r\n" +
                ") a\r\n" +
                "LEFT JOIN dbo.S00T_KhachHang c WITH (NOLOCK) ON a.MaKH = c.MaKH{7}\r\n" +
                "ORDER BY a.NgayLap DESC, a.ID2 DESC",
                top, partnerAlias, qtyCol, amountCol, xuatHead,
                string.Format(proj, ItemFilter), string.Format(proj, VariantFilter), xuatApply);

            // @lang feeds only the status function, so receipts bind it without using it.
            return Db.FetchTable(sql,
                "@MaHang", SqlDbType.NVarChar, maHang ?? "",
                "@lang", SqlDbType.NVarChar, lang ?? "v");
        }

        /// <summary>Sales statistics for the item.</summary>
        public static DataTable FetchThongKeBan(string maHang, string lang = "v")
        {
            // Thin wrapper over the S10S_SLTheoMatHang procedure, with nulls replaced by empty or
            // "v".
            return Db.FetchTable("S10S_SLTheoMatHang",
                "@MaHang", SqlDbType.NVarChar, maHang ?? "",
                "@lang", SqlDbType.NVarChar, lang ?? "v");
        }

        /// <summary>Sales for the 12 calendar months up to the current month,
        /// zero-filled, newest first, with previous-month comparison text and
        /// quantity share.</summary>
        public static DataTable FetchBanTheoThang(string maHang)
        {
            // Date.Today drops the time, and the window's start is built from its year and month
            // only.
            DateTime now = DateTime.Today;
            // Gives the first day of the month eleven months back: if the current month is March,
            // the window starts on April 1 of the previous year and covers twelve months including
            // the current one.
            DateTime tuNgay = new DateTime(now.Year, now.Month, 1).AddMonths(-11);

            // Sums only HDBH and HDBLe ledger rows for the item or its variants from @TuNgay
            // onward, grouped by calendar month. Months with no sales return no row at all.
            const string sql =
                "\r\nSELECT YEAR(a.NgayLap) AS Nam, MONTH(a.NgayLap) AS Thang,\r\n" +
                "       SUM(ISNULL(a.SLXuat, 0)) AS SoLuong, SUM(ISNULL(a.TienXuat, 0)) AS ThanhTien\r\n" +
                "FROM (\r\n" +
                "    SELECT a.NgayLap, a.SLXuat, a.TienXuat FROM dbo.S10T_SoHangHoa a WITH (NOLOCK)\r\n" +
                "    WHERE a.MaHang = @MaHang AND a.LoaiCT IN ('HDBH', 'HDBLe') AND a.NgayLap >= @TuNgay\r\n" +
                "    UNION ALL\r\n" +
                "    SELECT a.NgayLap, a.SLXuat, a.TienXuat FROM dbo.S10T_SoHangHoa a WITH (NOLOCK)\r\n" +
                "    WHERE a.MaBienThe = @MaHang AND a.MaHang <> @MaHang AND a.LoaiCT IN ('HDBH', 'HDBLe') AND a.NgayLap >= @TuNgay\r\n" +
                ") a\r\n" +
                "GROUP BY YEAR(a.NgayLap), MONTH(a.NgayLap)";

            DataTable raw = Db.FetchTable(sql,
                "@MaHang", SqlDbType.NVarChar, maHang ?? "",
                "@TuNgay", SqlDbType.DateTime, tuNgay);

            // Keys are year*100+month, so April 2024 becomes 202404; this is the same key computed
            // from months[i] below.
            Dictionary<int, DataRow> lookup = new Dictionary<int, DataRow>();
            if (raw != null)
            {
                foreach (DataRow row in raw.Rows)
                    lookup[Fields.ToInt(row["Nam"], 0) * 100 + Fields.ToInt(row["Thang"], 0)] = row;
            }

            // months[0] is the oldest month and months[11] is the current month.
            List<DateTime> months = new List<DateTime>();
            for (int n = 0; n < 12; n++)
                months.Add(tuNgay.AddMonths(n));

            // Months absent from the query stay at zero, which gives the zero fill.
            double[] qty = new double[12];
            double[] amount = new double[12];
            for (int i = 0; i < 12; i++)
            {
                DataRow row;
                if (lookup.TryGetValue(months[i].Year * 100 + months[i].Month, out row))
                {
                    qty[i] = Fields.ToDouble(row["SoLuong"], 0);
                    amount[i] = Fields.ToDouble(row["ThanhTien"], 0);
                }
            }
            // The total over the window is the denominator for each month's share.
            double totalQty = 0;
            for (int i = 0; i < 12; i++)
                totalQty += qty[i];

            DataTable dt = new DataTable();
            dt.Columns.Add("Thang", typeof(string));
            dt.Columns.Add("SoLuong", typeof(double));
            dt.Columns.Add("ThanhTien", typeof(double));
            dt.Columns.Add("SoSanh", typeof(string));
            dt.Columns.Add("TyTrong", typeof(double));
            // Walking from 11 down to 0 puts the current month in the first row.
            for (int i = 11; i >= 0; i--)
            {
                // The current month gets a dash; the oldest month, and any month whose previous
                // month sold nothing, get an empty string.
                string soSanh = (i == 11) ? "—" : string.Empty;
                // The change is measured against the previous calendar month. With 40 the month
                // before and 50 now, (50-40)/40*100 gives "+25%"; with 30 now it gives "-25%";
                // with equal quantities it gives "0%".
                if (i > 0 && i < 11 && qty[i - 1] != 0)
                {
                    double pct = Math.Round((qty[i] - qty[i - 1]) / Math.Abs(qty[i - 1]) * 100.0);
                    soSanh = (pct > 0 ? "+" : string.Empty) + pct.ToString() + "%";
                }
                // The label is MM/yyyy, and the current, still running month is marked with " *".
                string label = months[i].ToString("MM/yyyy") + ((i == 11) ? " *" : string.Empty);
                // The share is a fraction between 0 and 1 of the twelve-month quantity, and is 0
                // when the total is not positive.
                double tyTrong = totalQty > 0 ? qty[i] / totalQty : 0;
                dt.Rows.Add(label, qty[i], amount[i], soSanh, tyTrong);
            }
            return dt;
        }

        /// <summary>Top customers ranked by total quantity, from sales stock
        /// issues (HDBH / HDBLe), variant-aware.</summary>
        public static DataTable FetchTopKhachHang(string maHang, int top = 50)
        {
            // Grouping includes the joined customer columns, so a code with no customer row still
            // forms one group with empty address and phone. SoLanMua counts distinct document
            // numbers, and LanMuaCuoi is the latest sale date.
            string sql = string.Format(
                "\r\nSELECT TOP ({0})\r\n" +
                "    a.MaKH,\r\n" +
                "    ISNULL(c.TenKH_V, a.MaKH) AS TenKH,\r\n" +
                "    ISNULL(c.DiaChi, '') AS DiaChi,\r\n" +
                "    ISNULL(c.DienThoai, '') AS DienThoai,\r\n" +
                "    SUM(a.SLXuat) AS TongSoLuong,\r\n" +
                "    SUM(a.TienXuat) AS TongThanhTien,\r\n" +
                "    COUNT(DISTINCT a.ID2) AS SoLanMua,\r\n" +
                "    MAX(a.NgayLap) AS LanMuaCuoi\r\n" +
                "FROM (\r\n" +
                "    SELECT a.MaKH, a.SLXuat, a.TienXuat, a.ID2, a.NgayLap FROM dbo.S10T_SoHangHoa a WITH (NOLOCK)\r\n" +
                "    WHERE {1} AND a.LoaiNX = 'Xuat' AND a.LoaiCT IN ('HDBH', 'HDBLe')\r\n" +
                "    UNION ALL\r\n" +
                "    SELECT a.MaKH, a.SLXuat, a.TienXuat, a.ID2, a.NgayLap FROM dbo.S10T_SoHangHoa a WITH (NOLOCK)\r\n" +
                "    WHERE {2} AND a.LoaiNX = 'Xuat' AND a.LoaiCT IN ('HDBH', 'HDBLe')\r\n" +
                ") a\r\n" +
                "LEFT JOIN dbo.S00T_KhachHang c WITH (NOLOCK) ON a.MaKH = c.MaKH\r\n" +
                "GROUP BY a.MaKH, c.TenKH_V, c.DiaChi, c.DienThoai\r\n" +
                "ORDER BY TongSoLuong DESC",
                top, ItemFilter, VariantFilter);

            // Unlike the other queries, this one binds no @lang.
            return Db.FetchTable(sql, "@MaHang", SqlDbType.NVarChar, maHang ?? "");
        }
    }
}
