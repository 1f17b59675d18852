/*
 * Runs one normalized text query against a set of SQL tables and flattens the matching rows into
 * GlobalSearchResult records. SearchAsync cleans and clamps its input, then runs the
 * S04T_HoaDonBan_INFO search on its own, then seven header-table searches concurrently, then five
 * item-table searches concurrently, and concatenates the groups in that fixed order. Each search
 * passes through SearchTargetAsync, which runs the SQL builder on the thread pool, reports each
 * non-empty group to the optional progress sink as soon as it finishes, and turns cancellation or
 * an exception into an empty group. Every SQL builder turns the query into a LIKE pattern on the
 * server and pages with OFFSET/FETCH. Query then executes the statement and maps seven fixed
 * column aliases through GetText.
 */
using WelteRex;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PrineVo.Search
{
    /// <summary>
    /// Flat row shape shared by all targets; Query fills every property from the column alias of
    /// the same name, and it uses an empty string rather than null for missing values.
    /// </summary>
    public sealed class GlobalSearchResult
    {
        public string EntityKey { get; set; }
        public string PrimaryKey { get; set; }
        public string PrimaryText { get; set; }
        public string SecondaryText { get; set; }
        public string MetaText { get; set; }
        public string LoaiCT { get; set; }
        public string ID1 { get; set; }
    }

    public sealed class GlobalSearchRepository
    {
        private static readonly Logger Logger = LogManager.GetLogger("GlobalSearch");
        /// <summary>
        /// Compared after whitespace is collapsed, so " a " becomes "a" (length 1) and returns an
        /// empty list without touching the database.
        /// </summary>
        private const int MinimumQueryLength = 2;
        private const int MaximumQueryLength = 200;

        public async Task<IReadOnlyList<GlobalSearchResult>> SearchAsync(string rawQuery,
                                                                         IProgress<IReadOnlyList<GlobalSearchResult>> progress = null,
                                                                         int skip = 0, int take = 5,
                                                                         CancellationToken cancellationToken = default)
        {
            string query = (rawQuery ?? string.Empty).Trim();
            // A null separator splits on any whitespace, so "  ab \t cd " becomes "ab cd". The
            // single spaces then become % in the SQL pattern.
            query = string.Join(" ", query.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            // An already-cancelled token also returns early, before any logging.
            if (query.Length < MinimumQueryLength || cancellationToken.IsCancellationRequested)
                return new List<GlobalSearchResult>();
            if (query.Length > MaximumQueryLength)
                query = query.Substring(0, MaximumQueryLength);

            skip = Math.Max(0, skip);
            // Clamps take to 1..20, so 0 becomes 1 and 50 becomes 20. Both skip and take apply to
            // each target separately, so one call can return up to 13 × take rows (1 + 7 + 5
            // targets).
            take = Math.Max(1, Math.Min(20, take));

            var totalTimer = Stopwatch.StartNew();
            Logger.Debug("Search started. Query='{0}', Length={1}, Skip={2}, Take={3}", query, query.Length, skip, take);

            // Phase 1: primary targets (HĐ bán) — results render first
            IReadOnlyList<GlobalSearchResult> primaryGroup = await SearchTargetAsync(
                "hdb:first", query,
                () => SearchDocumentInfo(query, "S04T_HoaDonBan_INFO", "HoaDonBanSi", "HDBH", skip, take),
                progress, cancellationToken);
            // The primary group may already have gone to progress; only the return value is
            // emptied.
            if (cancellationToken.IsCancellationRequested)
                return new List<GlobalSearchResult>();

            // Phase 2: secondary targets
            Task<IReadOnlyList<GlobalSearchResult>>[] secondaryTasks =
            {
                SearchTargetAsync("hh", query, () => SearchHangHoa(query, skip, take), progress, cancellationToken),
                SearchTargetAsync("kh", query, () => SearchKhachHang(query, skip, take), progress, cancellationToken),
                SearchTargetAsync("dhb", query, () => SearchDocumentInfo(query, "S04T_DonDatHangBan_INFO", "DonHangBan", "DHB", skip, take), progress, cancellationToken),
                SearchTargetAsync("nxck", query, () => SearchKhoInfo(query, skip, take), progress, cancellationToken),
                SearchTargetAsync("tc", query, () => SearchThuChi(query, skip, take), progress, cancellationToken),
                SearchTargetAsync("dhm", query, () => SearchDocumentInfo(query, "S03T_DonDatHangMua_INFO", "DonHangMua", "DHM", skip, take), progress, cancellationToken),
                SearchTargetAsync("hdm", query, () => SearchDocumentInfo(query, "S03T_HoaDonMua_INFO", "HoaDonMua", "HDMH", skip, take), progress, cancellationToken),
            };

            // Task.WhenAll keeps array order, so the secondary groups come back in the order
            // listed here, whatever order they finish in. A search that throws inside its target
            // yields an empty group rather than failing the batch.
            IReadOnlyList<GlobalSearchResult>[] secondaryGroups = await Task.WhenAll(secondaryTasks);
            // If cancellation is seen here, the detail phase is never started.
            if (cancellationToken.IsCancellationRequested)
                return new List<GlobalSearchResult>();

            // Phase 3: detail targets
            Task<IReadOnlyList<GlobalSearchResult>>[] detailTasks =
            {
                SearchTargetAsync("hdbi", query, () => SearchDocumentItems(query, "S04T_HoaDonBan_ITEM", "HoaDonBanSi", "HDBH", skip, take), progress, cancellationToken),
                SearchTargetAsync("dhbi", query, () => SearchDocumentItems(query, "S04T_DonDatHangBan_ITEM", "DonHangBan", "DHB", skip, take), progress, cancellationToken),
                SearchTargetAsync("nxci", query, () => SearchDocumentItems(query, "S01T_PhieuNXCKho_ITEM", "NhapXuatChuyenKho", "PNK", skip, take), progress, cancellationToken),
                SearchTargetAsync("dhmi", query, () => SearchDocumentItems(query, "S03T_DonDatHangMua_ITEM", "DonHangMua", "DHM", skip, take), progress, cancellationToken),
                SearchTargetAsync("hdmi", query, () => SearchDocumentItems(query, "S03T_HoaDonMua_ITEM", "HoaDonMua", "HDMH", skip, take), progress, cancellationToken),
            };

            // There is no cancellation check after this phase. A target that sees cancellation
            // contributes an empty group, and the assembled list is still returned.
            IReadOnlyList<GlobalSearchResult>[] detailGroups = await Task.WhenAll(detailTasks);

            // The final order is the primary group, then the secondary groups, then the detail
            // groups, each in array order. Progress reports, by contrast, arrive in completion
            // order.
            var allResults = new IReadOnlyList<GlobalSearchResult>[] { primaryGroup }
                .Concat(secondaryGroups)
                .Concat(detailGroups)
                .SelectMany(group => group)
                .ToList();

            totalTimer.Stop();
            Logger.Debug("Search completed. Query='{0}', Results={1}, Skip={2}, Take={3}, ElapsedMs={4}", query, allResults.Count, skip, take, totalTimer.ElapsedMilliseconds);
            return allResults;
        }

        /// <summary>
        /// Wraps one SQL builder so that it always completes with a list. Cancellation and other
        /// exceptions both become an empty list, and only the other exceptions are logged.
        /// </summary>
        private static async Task<IReadOnlyList<GlobalSearchResult>> SearchTargetAsync(
            string target, string query, Func<IReadOnlyList<GlobalSearchResult>> search,
            IProgress<IReadOnlyList<GlobalSearchResult>> progress,
            CancellationToken cancellationToken = default)
        {
            if (cancellationToken.IsCancellationRequested)
                return new List<GlobalSearchResult>();

            var timer = Stopwatch.StartNew();
            Logger.Debug("Search started. Target={0}, Query='{1}'", target, query);
            try
            {
                // The token only keeps the work from being scheduled. Once search() is running it
                // is not interrupted, because the delegate takes no token, and its rows are later
                // held back by the checks that follow.
                IReadOnlyList<GlobalSearchResult> results = await Task.Run(() => search(), cancellationToken);
                timer.Stop();
                Logger.Debug("Search completed. Target={0}, Results={1}, ElapsedMs={2}", target, results.Count, timer.ElapsedMilliseconds);
                // Empty groups, and groups that finish after cancellation, are never reported. A
                // consumer therefore only sees non-empty groups, one Report call per target.
                if (results.Count > 0 && !cancellationToken.IsCancellationRequested)
                    progress?.Report(results);
                return results;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned quietly, with no log entry and no elapsed time.
                return new List<GlobalSearchResult>();
            }
            catch (Exception exception)
            {
                timer.Stop();
                // The exception is logged with its target and query, then swallowed. The caller
                // cannot tell a failed target from one with no matches.
                Logger.Error("Search failed. Target={0}, Query='{1}', ElapsedMs={2}, Exception={3}", target, query, timer.ElapsedMilliseconds, exception);
                return new List<GlobalSearchResult>();
            }
        }

        /// <summary>
        /// Every column is concatenated with spaces and matched against the pattern, so the words
        /// must appear in query order but may fall in different columns. For example, "ab cd"
        /// becomes '%ab%cd%' and matches MaHang 'ab1' followed by TenHang_V 'x cd'.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> SearchHangHoa(string query, int skip, int take)
        {
            string sql = $@"
DECLARE @Pattern nvarchar(202) = N'%' + REPLACE(@Query, N' ', N'%') + N'%';

SELECT
    EntityKey = N'HangHoa',
    PrimaryKey = MaHang,
    PrimaryText = ISNULL(NULLIF(TenHang_V, N''), MaHang),
    SecondaryText = CONCAT(ISNULL(MaHang, N''),
                           CASE WHEN ISNULL(MaHang2, N'') = N'' THEN N'' ELSE N' • ' + MaHang2 END),
    MetaText = CASE WHEN MoTa LIKE @Pattern THEN MoTa
                    ELSE CONCAT(ISNULL(DVT, N''),
                                CASE WHEN ISNULL(NhomHang, N'') = N'' THEN N'' ELSE N' • ' + NhomHang END) END,
    LoaiCT = N'', ID1 = MaHang
FROM dbo.S00T_HangHoa WITH (NOLOCK)
WHERE ISNULL(SuDung, 1) = 1
  AND CONCAT(MaHang, N' ', ISNULL(MaHang2, N''), N' ', ISNULL(TenHang_V, N''), N' ', ISNULL(TenHang_E, N''), N' ', ISNULL(MoTa, N'')) LIKE @Pattern
ORDER BY TenHang_V
OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY
OPTION (RECOMPILE, MAXDOP 1);";
            // Uses 5 as commandTimeoutSeconds. Any exception from the query reaches
            // SearchTargetAsync, which logs it and returns an empty group.
            return Query(sql, query, 5);
        }

        /// <summary>
        /// Follows the same pattern-over-concatenation scheme as SearchHangHoa. MetaText shows MoTa
        /// when MoTa itself matches, and otherwise shows DiaChi.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> SearchKhachHang(string query, int skip, int take)
        {
            string sql = $@"
DECLARE @Pattern nvarchar(202) = N'%' + REPLACE(@Query, N' ', N'%') + N'%';

SELECT
    EntityKey = N'KhachHang',
    PrimaryKey = MaKH,
    PrimaryText = ISNULL(NULLIF(TenKH_V, N''), MaKH),
    SecondaryText = CONCAT(ISNULL(MaKH, N''),
                           CASE WHEN ISNULL(DienThoai, N'') = N'' THEN N'' ELSE N' • ' + DienThoai END),
    MetaText = CASE WHEN MoTa LIKE @Pattern THEN MoTa
                    ELSE ISNULL(DiaChi, N'') END,
    LoaiCT = N'', ID1 = MaKH
FROM dbo.S00T_KhachHang WITH (NOLOCK)
WHERE ISNULL(SuDung, 1) = 1
  AND CONCAT(ISNULL(TenKH_V, N''), N' ', ISNULL(TenKH_E, N''), N' ', MaKH, N' ', ISNULL(DienThoai, N''), N' ', ISNULL(DiaChi, N''), N' ', ISNULL(MoTa, N'')) LIKE @Pattern
ORDER BY TenKH_V
OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY
OPTION (RECOMPILE, MAXDOP 1);";
            return Query(sql, query, 5);
        }

        /// <summary>
        /// infoTable, entityKey and defaultLoaiCT are spliced into the SQL text; SearchAsync only
        /// ever passes fixed literals here. Only S04T_HoaDonBan_INFO selects a real TenKH column.
        /// The other tables select N'' in its place, so both CTEs keep the same column list for the
        /// UNION.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> SearchDocumentInfo(string query, string infoTable,
                                                                           string entityKey, string defaultLoaiCT, int skip, int take)
        {
            bool hasTenKH = string.Equals(infoTable, "S04T_HoaDonBan_INFO", StringComparison.OrdinalIgnoreCase);
            Logger.Debug("Global search schema. Table={0}, HasTenKH={1}", infoTable, hasTenKH);
            string tenKHExpression = hasTenKH ? "a.TenKH" : "N''";

            // Sizes the recent-row window: skip 0 and take 5 gives max(5000, 5000) = 5000, skip 10
            // and take 5 gives 15000, and skip 40 and take 20 gives 60000, capped at 30000.
            int scanLimit = Math.Max(5000, Math.Min(30000, (skip + take) * 1000));
            // DirectMatches adds at most take rows whose ID1 or ID2 match, whatever their age, and
            // TOP without ORDER BY leaves the choice of rows open. RecentDocs holds the newest
            // scanLimit non-cancelled rows. UNION removes duplicates, and the outer filter then
            // tests every field. As a result, matches on customer, phone, address or note fields
            // are found only inside the recent window.
            string sql = $@"
DECLARE @Pattern nvarchar(202) = N'%' + REPLACE(@Query, N' ', N'%') + N'%';

;WITH DirectMatches AS
(
    SELECT TOP ({take})
        a.ID1, a.ID2, a.MaKH, a.DienThoai, a.DiaChi, a.GhiChu, a.NgayLap, a.Huy,
        LoaiCT = ISNULL(a.LoaiCT, N'{defaultLoaiCT}'),
        TenKH = {tenKHExpression}
    FROM dbo.{infoTable} a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0
      AND (a.ID1 LIKE @Pattern OR a.ID2 LIKE @Pattern)
),
RecentDocs AS
(
    SELECT TOP ({scanLimit})
        a.ID1, a.ID2, a.MaKH, a.DienThoai, a.DiaChi, a.GhiChu, a.NgayLap, a.Huy,
        LoaiCT = ISNULL(a.LoaiCT, N'{defaultLoaiCT}'),
        TenKH = {tenKHExpression}
    FROM dbo.{infoTable} a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0
    ORDER BY a.NgayLap DESC
),
Combined AS
(
    SELECT * FROM DirectMatches
    UNION
    SELECT * FROM RecentDocs
)
SELECT
    EntityKey = N'{entityKey}',
    PrimaryKey = a.ID1,
    PrimaryText = ISNULL(NULLIF(a.ID2, N''), a.ID1),
    SecondaryText = CASE
        WHEN ISNULL(a.TenKH, N'') <> N'' AND ISNULL(a.MaKH, N'') <> N'' THEN a.TenKH + N' • ' + a.MaKH
        WHEN ISNULL(a.TenKH, N'') <> N'' THEN a.TenKH
        ELSE ISNULL(a.MaKH, N'') END,
    MetaText = CASE
        WHEN a.GhiChu LIKE @Pattern THEN a.GhiChu
        WHEN a.DienThoai LIKE @Pattern THEN a.DienThoai
        WHEN a.DiaChi LIKE @Pattern THEN a.DiaChi
        ELSE CONVERT(nvarchar(19), a.NgayLap, 120) END,
    LoaiCT = a.LoaiCT,
    ID1 = a.ID1
FROM Combined a
WHERE ISNULL(a.Huy, 0) = 0
  AND (a.ID1 LIKE @Pattern
       OR a.ID2 LIKE @Pattern
       OR a.MaKH LIKE @Pattern
       OR a.TenKH LIKE @Pattern
       OR a.DienThoai LIKE @Pattern
       OR a.DiaChi LIKE @Pattern
       OR a.GhiChu LIKE @Pattern)
ORDER BY a.NgayLap DESC
OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY
OPTION (RECOMPILE, MAXDOP 1);";
            // MetaText shows the first matching field among GhiChu, DienThoai and DiaChi. When
            // none matches, it shows NgayLap in style 120 ("yyyy-mm-dd hh:mi:ss").
            return Query(sql, query, 5);
        }

        /// <summary>
        /// Searches only a recent window of item rows, the newest by ID, with no direct-match
        /// branch, so older items never match. The Huy filter applies after TOP, so cancelled items
        /// still use up window slots.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> SearchDocumentItems(string query, string itemTable,
                                                                            string entityKey, string defaultLoaiCT, int skip, int take)
        {
            // take 5 and skip 0 gives 2500, which is raised to 5000, and skip 40 and take 10 gives
            // 25000, the cap.
            int scanLimit = Math.Max(5000, Math.Min(25000, (skip + take) * 500));
            // For NhapXuatChuyenKho, the type is derived from the ID1 prefix: 'PXK…' gives PXK,
            // 'PCK…' gives PCK, and anything else gives PNK. Every other entity gets the constant
            // defaultLoaiCT.
            string loaiCTExpression = string.Equals(entityKey, "NhapXuatChuyenKho", StringComparison.OrdinalIgnoreCase)
                ? "CASE WHEN itm.ID1 LIKE N'PXK%' THEN N'PXK' WHEN itm.ID1 LIKE N'PCK%' THEN N'PCK' ELSE N'PNK' END"
                : "N'" + defaultLoaiCT + "'";

            // PrimaryKey is the parent document's ID1, so several items of one document can appear
            // as separate results with the same key.
            string sql = $@"
DECLARE @Pattern nvarchar(202) = N'%' + REPLACE(@Query, N' ', N'%') + N'%';

;WITH RecentItems AS
(
    SELECT TOP ({scanLimit})
        itm.ID, itm.ID1, itm.MaHang, itm.Huy, itm.TenHang2, itm.GhiChu
    FROM dbo.{itemTable} itm WITH (NOLOCK)
    ORDER BY itm.ID DESC
)
SELECT
    EntityKey = N'{entityKey}',
    PrimaryKey = itm.ID1,
    PrimaryText = itm.ID1,
    SecondaryText = ISNULL(itm.TenHang2, N''),
    MetaText = CASE
        WHEN itm.GhiChu LIKE @Pattern THEN itm.GhiChu
        WHEN itm.MaHang LIKE @Pattern THEN itm.MaHang
        ELSE ISNULL(itm.MaHang, N'') END,
    LoaiCT = {loaiCTExpression},
    ID1 = itm.ID1
FROM RecentItems itm
WHERE ISNULL(itm.Huy, 0) = 0
  AND (itm.MaHang LIKE @Pattern OR itm.TenHang2 LIKE @Pattern OR itm.GhiChu LIKE @Pattern)
ORDER BY itm.ID DESC
OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY
OPTION (RECOMPILE, MAXDOP 1);";
            return Query(sql, query, 5);
        }

        /// <summary>
        /// Uses the same window and union scheme as SearchDocumentInfo. Here the direct branch also
        /// matches ID1Ref and ID2Ref, and a null or empty LoaiCT falls back to PNK.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> SearchKhoInfo(string query, int skip, int take)
        {
            const string infoTable = "S01T_PhieuNXCKho_INFO";
            int scanLimit = Math.Max(5000, Math.Min(30000, (skip + take) * 1000));
            // SecondaryText skips empty parts, so MaKH 'K1' with an empty KhoXuat and a KhoNhap of
            // 'B' yields 'K1 → B'.
            string sql = $@"
DECLARE @Pattern nvarchar(202) = N'%' + REPLACE(@Query, N' ', N'%') + N'%';

;WITH DirectMatches AS
(
    SELECT TOP ({take})
        a.ID1, a.ID2, a.MaKH, a.KhoXuat, a.KhoNhap, a.GhiChu, a.NgayLap, a.LoaiCT, a.Huy,
        a.ID1Ref, a.ID2Ref
    FROM dbo.{infoTable} a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0
      AND (a.ID1 LIKE @Pattern OR a.ID2 LIKE @Pattern OR a.ID1Ref LIKE @Pattern OR a.ID2Ref LIKE @Pattern)
),
RecentDocs AS
(
    SELECT TOP ({scanLimit})
        a.ID1, a.ID2, a.MaKH, a.KhoXuat, a.KhoNhap, a.GhiChu, a.NgayLap, a.LoaiCT, a.Huy,
        a.ID1Ref, a.ID2Ref
    FROM dbo.{infoTable} a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0
    ORDER BY a.NgayLap DESC
),
Combined AS
(
    SELECT * FROM DirectMatches
    UNION
    SELECT * FROM RecentDocs
)
SELECT
    EntityKey = N'NhapXuatChuyenKho',
    PrimaryKey = a.ID1,
    PrimaryText = ISNULL(NULLIF(a.ID2, N''), a.ID1),
    SecondaryText = CONCAT(ISNULL(a.MaKH, N''),
        CASE WHEN ISNULL(a.KhoXuat, N'') = N'' THEN N'' ELSE N' • ' + a.KhoXuat END,
        CASE WHEN ISNULL(a.KhoNhap, N'') = N'' THEN N'' ELSE N' → ' + a.KhoNhap END),
    MetaText = CASE WHEN a.GhiChu LIKE @Pattern THEN a.GhiChu
                    ELSE CONVERT(nvarchar(19), a.NgayLap, 120) END,
    LoaiCT = ISNULL(NULLIF(a.LoaiCT, N''), N'PNK'),
    ID1 = a.ID1
FROM Combined a
WHERE ISNULL(a.Huy, 0) = 0
  AND (a.ID1 LIKE @Pattern OR a.ID2 LIKE @Pattern OR a.MaKH LIKE @Pattern OR a.GhiChu LIKE @Pattern
       OR a.KhoXuat LIKE @Pattern OR a.KhoNhap LIKE @Pattern OR a.ID1Ref LIKE @Pattern OR a.ID2Ref LIKE @Pattern)
ORDER BY a.NgayLap DESC
OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY
OPTION (RECOMPILE, MAXDOP 1);";
            return Query(sql, query, 5);
        }

        /// <summary>
        /// Uses the same window and union scheme over S05T_ThuChiTien. SecondaryText prefers
        /// NguoiNop and MaKH in the same way that SearchDocumentInfo prefers TenKH and MaKH.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> SearchThuChi(string query, int skip, int take)
        {
            const string infoTable = "S05T_ThuChiTien";
            int scanLimit = Math.Max(5000, Math.Min(30000, (skip + take) * 1000));
            // When LoaiCT is empty, ThuChi decides the type: 'Thu' in any case gives TCN, while
            // anything else, including null, gives CCN.
            string sql = $@"
DECLARE @Pattern nvarchar(202) = N'%' + REPLACE(@Query, N' ', N'%') + N'%';

;WITH DirectMatches AS
(
    SELECT TOP ({take})
        a.ID1, a.ID2, a.MaKH, a.NguoiNop, a.DienThoai, a.DiaChi, a.LyDo, a.NgayLap, a.ThuChi, a.LoaiCT, a.Huy,
        a.ID1Ref, a.ID2Ref
    FROM dbo.{infoTable} a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0
      AND (a.ID1 LIKE @Pattern OR a.ID2 LIKE @Pattern OR a.ID1Ref LIKE @Pattern OR a.ID2Ref LIKE @Pattern)
),
RecentDocs AS
(
    SELECT TOP ({scanLimit})
        a.ID1, a.ID2, a.MaKH, a.NguoiNop, a.DienThoai, a.DiaChi, a.LyDo, a.NgayLap, a.ThuChi, a.LoaiCT, a.Huy,
        a.ID1Ref, a.ID2Ref
    FROM dbo.{infoTable} a WITH (NOLOCK)
    WHERE ISNULL(a.Huy, 0) = 0
    ORDER BY a.NgayLap DESC
),
Combined AS
(
    SELECT * FROM DirectMatches
    UNION
    SELECT * FROM RecentDocs
)
SELECT
    EntityKey = N'ThuChiTien',
    PrimaryKey = a.ID1,
    PrimaryText = ISNULL(NULLIF(a.ID2, N''), a.ID1),
    SecondaryText = CASE
        WHEN ISNULL(a.NguoiNop, N'') <> N'' AND ISNULL(a.MaKH, N'') <> N'' THEN a.NguoiNop + N' • ' + a.MaKH
        WHEN ISNULL(a.NguoiNop, N'') <> N'' THEN a.NguoiNop
        ELSE ISNULL(a.MaKH, N'') END,
    MetaText = CASE
        WHEN a.LyDo LIKE @Pattern THEN a.LyDo
        WHEN a.DienThoai LIKE @Pattern THEN a.DienThoai
        WHEN a.DiaChi LIKE @Pattern THEN a.DiaChi
        ELSE CONVERT(nvarchar(19), a.NgayLap, 120) END,
    LoaiCT = ISNULL(NULLIF(a.LoaiCT, N''),
        CASE WHEN LOWER(ISNULL(a.ThuChi, N'')) = N'thu' THEN N'TCN' ELSE N'CCN' END),
    ID1 = a.ID1
FROM Combined a
WHERE ISNULL(a.Huy, 0) = 0
  AND (a.ID1 LIKE @Pattern OR a.ID2 LIKE @Pattern OR a.NguoiNop LIKE @Pattern OR a.MaKH LIKE @Pattern
       OR a.DienThoai LIKE @Pattern OR a.DiaChi LIKE @Pattern OR a.LyDo LIKE @Pattern
       OR a.ID1Ref LIKE @Pattern OR a.ID2Ref LIKE @Pattern)
ORDER BY a.NgayLap DESC
OFFSET {skip} ROWS FETCH NEXT {take} ROWS ONLY
OPTION (RECOMPILE, MAXDOP 1);";
            return Query(sql, query, 5);
        }

        /// <summary>
        /// Opens one executor per call and disposes of it before mapping, so the rows are read from
        /// the loaded DataTable. Each SQL builder must emit all seven aliases read below, or the
        /// DataRow indexer throws.
        /// </summary>
        private static IReadOnlyList<GlobalSearchResult> Query(string sql, string query, int? commandTimeoutSeconds = null)
        {
            DataTable table;
            using (DbExecutor executor = Db.Executor())
            {
                executor.CommandTimeout = commandTimeoutSeconds;
                table = executor.ExecQuery_ReturnTable(sql,
                    "@Query", SqlDbType.NVarChar, query);
            }

            var results = new List<GlobalSearchResult>(table.Rows.Count);
            foreach (DataRow row in table.Rows)
            {
                results.Add(new GlobalSearchResult
                {
                    EntityKey = GetText(row, "EntityKey"),
                    PrimaryKey = GetText(row, "PrimaryKey"),
                    PrimaryText = GetText(row, "PrimaryText"),
                    SecondaryText = GetText(row, "SecondaryText"),
                    MetaText = GetText(row, "MetaText"),
                    LoaiCT = GetText(row, "LoaiCT"),
                    ID1 = GetText(row, "ID1")
                });
            }
            return results;
        }

        /// <summary>
        /// Turns null and DBNull into an empty string and trims everything else, so 'HD001  '
        /// becomes 'HD001'.
        /// </summary>
        private static string GetText(DataRow row, string column)
        {
            object value = row[column];
            return value == null || value == DBNull.Value
                ? string.Empty
                : Convert.ToString(value).Trim();
        }
    }
}
