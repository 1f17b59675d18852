/*
 * Defines related-document lookups and the queries that feed them. A RefInfo holds RefItems keyed
 * by title. Each RefItem carries a grid name, a document type, a loader that turns a code into a
 * DataTable, and a row-click handler. RefDataService runs parameterized SQL that finds records
 * linked to a document ID, and returns an empty table when the ID is null or empty. It also builds
 * a default RefInfo that wires GetLinkChungTu to a click handler, which opens the clicked row's
 * document by its type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrineVo;

namespace TalriRo.DataFuncs
{
    public class RefInfo
    {
        public string Key { get; set; }

        /// <summary>
        /// Keyed by RefItem.Title as it was when WithRefs ran. Changing an item's Title afterwards
        /// does not re-key the entry.
        /// </summary>
        public readonly IDictionary<string, RefItem> RefItems = new Dictionary<string, RefItem>();

        public Func<IGridData, string> OnTitle { get; set; }
        /// <summary>
        /// Stores the title callback and returns the same instance so calls can be chained.
        /// </summary>
        public RefInfo WithOnTitle(Func<IGridData, string> action)
        {
            OnTitle = action;
            return this;
        }

        public RefInfo WithRefs(params RefItem[] items)
        {
            foreach (var item in items)
            {
                // Indexer assignment replaces an item with the same title instead of throwing, so
                // the last one passed wins. A null Title throws from the Dictionary.
                RefItems[item.Title] = item;
            }
            return this;
        }
    }

    public class RefItem
    {
        public string Title { get; set; }
        public string GridViewName { get; set; }
        public LoadRefs.LoaiCT LoaiCT { get; set; }

        public Func<string, DataTable> OnGetData { get; set; }
        public Action<string, FlatGrid> OnClickRow { get; set; }

        /// <summary>
        /// Defaults to true unless set.
        /// </summary>
        public bool AutoOpenSingle { get; set; } = true;

        /// <summary>
        /// The document type defaults to LoaiCT.None when it is omitted.
        /// </summary>
        public RefItem(string title, string grid, LoadRefs.LoaiCT type = LoadRefs.LoaiCT.None)
        {
            Title = title;
            GridViewName = grid;
            LoaiCT = type;
        }

        public RefItem WithTitle(string title) { Title = title; return this; }
        public RefItem WithGrid(string grid) { GridViewName = grid; return this; }
        public RefItem WithGetData(Func<string, DataTable> action) { OnGetData = action; return this; }
        public RefItem WithClickRow(Action<string, FlatGrid> action) { OnClickRow = action; return this; }
    }

    public static class RefDataService
    {
        /// <summary>
        /// Follows links in both directions and reports the other end of each one. If a row has
        /// FID1=A and TID1=B, GetLinkChungTu("B") yields ID1=A with FLoai, and GetLinkChungTu("A")
        /// yields ID1=B with TLoai. Cancelled links are skipped, and the newest links come first.
        /// </summary>
        public static DataTable GetLinkChungTu(string code)
        {
            // The empty table has no columns, so callers get no rows and no schema.
            if (string.IsNullOrEmpty(code)) return new DataTable();
            return Db.QueryReturnTable(@"
SELECT FID1 AS ID1, FID2 AS ID2, FLoai AS Loai, NgayHT, GhiChu 
FROM dbo.S00T_LinkChungTu WITH(NOLOCK) 
WHERE TID1 = @Code AND (Huy = 0 OR Huy IS NULL)
UNION ALL
SELECT TID1 AS ID1, TID2 AS ID2, TLoai AS Loai, NgayHT, GhiChu 
FROM dbo.S00T_LinkChungTu WITH(NOLOCK) 
WHERE FID1 = @Code AND (Huy = 0 OR Huy IS NULL)
ORDER BY NgayHT DESC",
                new object[] { "@Code", System.Data.SqlDbType.NVarChar, code });
        }

        /// <summary>
        /// Gathers receipt IDs from two sources: ThuChiTien rows whose ID1Ref matches, and _CN rows
        /// whose MaHD matches. UNION removes duplicate IDs.
        /// </summary>
        public static DataTable GetPhieuThuTien(string id1)
        {
            if (string.IsNullOrEmpty(id1)) return new DataTable();
            return Db.QueryReturnTable(@"
WITH Matched AS (
    SELECT a.ID1
    FROM dbo.S05T_ThuChiTien a WITH(NOLOCK)
    WHERE a.ID1Ref = @ID1 AND a.ThuChi = N'Thu'
    UNION
    SELECT cn.ID1
    FROM dbo.S05T_ThuChiTien_CN cn WITH(NOLOCK)
    WHERE cn.MaHD = @ID1
)
SELECT a.*, ht.Ten_V AS TenHinhThucTT,
       CASE WHEN ISNULL(a.Huy, 0) = 1 THEN N'Đã hủy' ELSE N'Còn hiệu lực' END AS TrangThai
FROM Matched m
INNER JOIN dbo.S05T_ThuChiTien a WITH(NOLOCK) ON a.ID1 = m.ID1 AND a.ThuChi = N'Thu'
LEFT JOIN dbo.S00T_HinhThucTT ht WITH(NOLOCK) ON ht.Ma = a.HinhThuc
ORDER BY a.NgayLap DESC, a.ID2 DESC",
                new object[] { "@ID1", System.Data.SqlDbType.NVarChar, id1 });
        }

        public static DataTable GetDonDatHangBan(string id1)
        {
            if (string.IsNullOrEmpty(id1)) return new DataTable();
            // Candidate order IDs come from the invoice items' ID1Ref, the invoice header's
            // ID1Ref, and active links in either direction. Blank ID1Ref values are dropped so
            // they cannot match an order.
            return Db.QueryReturnTable(@"
SELECT DISTINCT a.*, kh.TenKH_V AS TenKH,
       CASE WHEN ISNULL(a.Huy, 0) = 1 THEN N'Đã hủy' ELSE N'Còn hiệu lực' END AS TrangThai
FROM dbo.S04T_DonDatHangBan_INFO AS a WITH(NOLOCK)
LEFT JOIN dbo.S00T_KhachHang AS kh WITH(NOLOCK) ON kh.MaKH = a.MaKH
WHERE a.ID1 IN (
    SELECT b.ID1Ref FROM dbo.S04T_HOADONBAN_ITEM AS b WITH(NOLOCK) WHERE b.ID1 = @ID1 AND ISNULL(b.ID1Ref, '') <> ''
    UNION
    SELECT c.ID1Ref FROM dbo.S04T_HOADONBAN_INFO AS c WITH(NOLOCK) WHERE c.ID1 = @ID1 AND ISNULL(c.ID1Ref, '') <> ''
    UNION
    SELECT l.FID1 FROM dbo.S00T_LinkChungTu AS l WITH(NOLOCK) WHERE l.TID1 = @ID1 AND ISNULL(l.Huy, 0) <> 1
    UNION
    SELECT l.TID1 FROM dbo.S00T_LinkChungTu AS l WITH(NOLOCK) WHERE l.FID1 = @ID1 AND ISNULL(l.Huy, 0) <> 1
)
ORDER BY a.NgayLap DESC, a.ID2 DESC",
                new object[] { "@ID1", System.Data.SqlDbType.NVarChar, id1 });
        }

        public static DataTable GetHoaDonBanSi(string id1)
        {
            if (string.IsNullOrEmpty(id1)) return new DataTable();
            // Cancelled invoices are filtered out here, so TrangThai is always the active label.
            return Db.QueryReturnTable(@"
SELECT DISTINCT a.*,
       CASE WHEN ISNULL(a.Huy, 0) = 1 THEN N'Đã hủy' ELSE N'Còn hiệu lực' END AS TrangThai
FROM dbo.S04T_HOADONBAN_INFO AS a WITH(NOLOCK)
WHERE ISNULL(a.Huy, 0) = 0
  AND (
      a.ID1Ref = @ID1
      OR EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_ITEM AS b WITH(NOLOCK) WHERE b.ID1 = a.ID1 AND b.ID1Ref = @ID1)
      OR EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu AS l WITH(NOLOCK) WHERE ((l.TID1 = a.ID1 AND l.FID1 = @ID1) OR (l.FID1 = a.ID1 AND l.TID1 = @ID1)) AND ISNULL(l.Huy, 0) <> 1)
  )
ORDER BY a.NgayLap DESC, a.ID2 DESC",
                new object[] { "@ID1", System.Data.SqlDbType.NVarChar, id1 });
        }

        public static DataTable GetDonDatHangMua(string id1)
        {
            if (string.IsNullOrEmpty(id1)) return new DataTable();
            // The inner join on items drops orders that have no items. DISTINCT collapses orders
            // with several matching items into one row.
            return Db.QueryReturnTable(@"
SELECT DISTINCT a.*, ncc.TenKH_V AS TenNCC,
       CASE WHEN ISNULL(a.Huy, 0) = 1 THEN N'Đã hủy' ELSE N'Còn hiệu lực' END AS TrangThai
FROM dbo.S03T_DonDatHangMua_INFO AS a WITH(NOLOCK)
INNER JOIN dbo.S03T_DonDatHangMua_ITEM AS b WITH(NOLOCK) ON a.ID1 = b.ID1
LEFT JOIN dbo.S00T_KhachHang AS ncc WITH(NOLOCK) ON ncc.MaKH = a.MaKH
WHERE b.ID1Ref = @ID1 AND ISNULL(a.Huy, 0) = 0
ORDER BY a.NgayLap DESC, a.ID2 DESC",
                new object[] { "@ID1", System.Data.SqlDbType.NVarChar, id1 });
        }

        /// <summary>
        /// Returns a fresh RefInfo on each call, holding one item whose title is also used as the
        /// title for any grid data.
        /// </summary>
        public static RefInfo DefaultLinkChungTuInfo()
        {
            var refLink = Refs.RefItem("Chứng từ liên quan", "grid_ChungTuLienQuan", LoadRefs.LoaiCT.None)
                .WithGetData(code => GetLinkChungTu(code))
                .WithClickRow((id, grid) =>
                {
                    // Reads the Loai value from the grid and passes it with the row ID to
                    // ShowChungTu. The null-conditional call does nothing when no ViewProvider
                    // instance exists.
                    string loai = CoreCols.GetString("Loai", grid);
                    PrineVo.Forms.ViewProvider.Instance?.ShowChungTu(loai, id);
                });

            return new RefInfo()
                .WithOnTitle(g => "Chứng từ liên quan")
                .WithRefs(refLink);
        }
    }
}
