-- The business result and its formula lines, sales journals and sales analyses, commission detail,
-- the history of a line value, the yearly sales analysis of a customer and the period codes of the
-- ledgers. Callers: Pos_BaoCao/BcQuanTriLoaders and PosReportSources (S10F_BC_KetQuaKinhDoanh),
-- the formula setup S10T_BCKQKD (BKDanhMuc, BcKHKDLoader), RenneNia/BanHang/BanHangLoader,
-- RenneNia/Home/HomeLoader, AutoEmailReport/ReportBillService, S10_BaoCao/BillBaoCao,
-- EvteRo/PosBaoCao (the web and e-mailed reports), S10F_BC_HoaHongTheoNVKD_Detail, the discount
-- history lookups (ExtLookup, LookupDefinitions.Core), the customer lists (DmXuLyLoader,
-- BKDanhMuc "Phân tích doanh số KH"), the scheduler job UpdateS10TSoSach. Sales come from
-- S04T_HOADONBAN_* less customer returns S04T_PhieuTraHangKH_*, as in 0640/0670; expenses and other
-- income from the expense lines S05T_ThuChiTien_TM of payments / receipts. Dates are days,
-- @DenNgay inclusive.

-- Formula lines of the business result (S10T_BCKQKD, edited in the "Thiết lập công thức" grid by
-- RowID; MauBaoCao 'KQHDKD'). MaSo = the line's code, CongThuc = codes added and subtracted
-- ("10-11", "[20]-[25]-[26]"); a line without a formula takes the figure the report computes for its
-- code. NguonDuLieu = a table the line is taken from (informative).
IF OBJECT_ID(N'[dbo].[S10T_BCKQKD]') IS NULL
CREATE TABLE [dbo].[S10T_BCKQKD] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MauBaoCao] nvarchar(50) NULL,
    [STT] int NULL,
    [MaSo] nvarchar(50) NULL,
    [ChiTieu] nvarchar(250) NULL,
    [ThuyetMinh] nvarchar(50) NULL,
    [CongThuc] nvarchar(500) NULL,
    [NguonDuLieu] nvarchar(128) NULL,
    [InDam] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL
);
GO

-- Business result of the period and of the same period a year earlier (KyTruoc), in the lines of
-- the income statement: 01 sales (invoice TienHang), 02 deductions (invoice discounts and goods
-- returned by customers), 10 net sales, 11 cost of goods sold (invoice lines less returned lines,
-- SoLuong x GiaVon), 20 gross profit, 25 expenses (expense lines of payments), 30 operating profit,
-- 31 other income (income lines of receipts), 50 profit. When S10T_BCKQKD holds lines of MauBaoCao
-- 'KQHDKD', those lines are listed instead, in STT order, each its formula over the codes before it.
IF OBJECT_ID(N'[dbo].[S10S_BC_KetQuaKinhDoanh]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_KetQuaKinhDoanh];
GO
CREATE PROCEDURE [dbo].[S10S_BC_KetQuaKinhDoanh]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(10) = N'v',
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, DATEFROMPARTS(YEAR(GETDATE()), 1, 1)), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, GETDATE()), 112) AS datetime));
    DECLARE @v TABLE (MaSo nvarchar(50), Ky int, SoTien decimal(18,4));
    DECLARE @Ky int = 0, @Tu datetime, @Den datetime;
    WHILE @Ky <= 1
    BEGIN
        SET @Tu = DATEADD(year, -@Ky, @TuNgay);
        SET @Den = DATEADD(year, -@Ky, @DenNgay);
        INSERT INTO @v (MaSo, Ky, SoTien)
        SELECT N'01', @Ky, ISNULL(SUM(ISNULL(a.TienHang, 0)), 0) FROM dbo.S04T_HOADONBAN_INFO a
        WHERE ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
        UNION ALL
        SELECT N'02', @Ky,
               ISNULL((SELECT SUM(ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0)) FROM dbo.S04T_HOADONBAN_INFO a
                       WHERE ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den), 0)
             + ISNULL((SELECT SUM(ISNULL(r.TienHang, 0) - ISNULL(r.TienCK, 0) - ISNULL(r.TienCKMaster, 0)) FROM dbo.S04T_PhieuTraHangKH_INFO r
                       WHERE ISNULL(r.Huy, 0) = 0 AND r.NgayLap >= @Tu AND r.NgayLap < @Den), 0)
        UNION ALL
        SELECT N'11', @Ky,
               ISNULL((SELECT SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * ISNULL(i.GiaVon, 0)) FROM dbo.S04T_HOADONBAN_ITEM i INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
                       LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
                       WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den), 0)
             - ISNULL((SELECT SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * ISNULL(i.GiaVon, 0)) FROM dbo.S04T_PhieuTraHangKH_ITEM i INNER JOIN dbo.S04T_PhieuTraHangKH_INFO r ON r.ID1 = i.ID1
                       LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
                       WHERE ISNULL(r.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND r.NgayLap >= @Tu AND r.NgayLap < @Den), 0)
        UNION ALL
        SELECT N'25', @Ky, ISNULL(SUM(CASE WHEN a.ThuChi = N'Chi' THEN ISNULL(t.TongTien, 0) ELSE 0 END), 0)
        FROM dbo.S05T_ThuChiTien_TM t INNER JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
        WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(t.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
        UNION ALL
        SELECT N'31', @Ky, ISNULL(SUM(CASE WHEN a.ThuChi = N'Thu' THEN ISNULL(t.TongTien, 0) ELSE 0 END), 0)
        FROM dbo.S05T_ThuChiTien_TM t INNER JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
        WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(t.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den;
        SET @Ky = @Ky + 1;
    END
    INSERT INTO @v (MaSo, Ky, SoTien)
    SELECT N'10', Ky, SUM(CASE MaSo WHEN N'01' THEN SoTien WHEN N'02' THEN -SoTien ELSE 0 END) FROM @v GROUP BY Ky;
    INSERT INTO @v (MaSo, Ky, SoTien)
    SELECT N'20', Ky, SUM(CASE MaSo WHEN N'10' THEN SoTien WHEN N'11' THEN -SoTien ELSE 0 END) FROM @v GROUP BY Ky;
    INSERT INTO @v (MaSo, Ky, SoTien)
    SELECT N'30', Ky, SUM(CASE MaSo WHEN N'20' THEN SoTien WHEN N'25' THEN -SoTien ELSE 0 END) FROM @v GROUP BY Ky;
    INSERT INTO @v (MaSo, Ky, SoTien)
    SELECT N'50', Ky, SUM(CASE MaSo WHEN N'30' THEN SoTien WHEN N'31' THEN SoTien ELSE 0 END) FROM @v GROUP BY Ky;

    DECLARE @dong TABLE (STT int, MaSo nvarchar(50), ChiTieu nvarchar(250), ThuyetMinh nvarchar(50), CongThuc nvarchar(500), InDam bit);
    INSERT INTO @dong (STT, MaSo, ChiTieu, ThuyetMinh, CongThuc, InDam)
    SELECT ISNULL(b.STT, b.RowID), LTRIM(RTRIM(b.MaSo)), b.ChiTieu, b.ThuyetMinh, REPLACE(REPLACE(REPLACE(ISNULL(b.CongThuc, N''), N'[', N''), N']', N''), N' ', N''), b.InDam
    FROM dbo.S10T_BCKQKD b WHERE ISNULL(b.MauBaoCao, N'KQHDKD') = N'KQHDKD' AND ISNULL(b.MaSo, N'') <> N'';
    IF NOT EXISTS (SELECT 1 FROM @dong)
    BEGIN
        INSERT INTO @dong (STT, MaSo, ChiTieu, ThuyetMinh, CongThuc, InDam) VALUES
            (1, N'01', N'Doanh thu bán hàng và cung cấp dịch vụ', NULL, N'', 0),
            (2, N'02', N'Các khoản giảm trừ doanh thu', NULL, N'', 0),
            (3, N'10', N'Doanh thu thuần về bán hàng và cung cấp dịch vụ', NULL, N'', 1),
            (4, N'11', N'Giá vốn hàng bán', NULL, N'', 0),
            (5, N'20', N'Lợi nhuận gộp về bán hàng và cung cấp dịch vụ', NULL, N'', 1),
            (6, N'25', N'Chi phí', NULL, N'', 0),
            (7, N'30', N'Lợi nhuận thuần từ hoạt động kinh doanh', NULL, N'', 1),
            (8, N'31', N'Thu nhập khác', NULL, N'', 0),
            (9, N'50', N'Tổng lợi nhuận', NULL, N'', 1);
    END
    ELSE
    BEGIN
        -- Each line with a formula, in STT order: the codes of CongThuc are summed with their signs.
        DECLARE @STT int = (SELECT MIN(STT) FROM @dong WHERE CongThuc <> N''), @f nvarchar(500), @Ma nvarchar(50), @p int, @dau int, @ma1 nvarchar(50), @c nchar(1);
        WHILE @STT IS NOT NULL
        BEGIN
            SELECT TOP 1 @f = CongThuc + N'+', @Ma = MaSo FROM @dong WHERE STT = @STT AND CongThuc <> N'';
            DELETE FROM @v WHERE MaSo = @Ma;
            INSERT INTO @v (MaSo, Ky, SoTien) VALUES (@Ma, 0, 0), (@Ma, 1, 0);
            SET @p = 1; SET @dau = 1; SET @ma1 = N'';
            WHILE @p <= LEN(@f)
            BEGIN
                SET @c = SUBSTRING(@f, @p, 1);
                IF @c = N'+' OR @c = N'-'
                BEGIN
                    IF @ma1 <> N''
                        UPDATE t SET SoTien = t.SoTien + @dau * ISNULL((SELECT SUM(s.SoTien) FROM @v s WHERE s.MaSo = @ma1 AND s.Ky = t.Ky), 0)
                        FROM @v t WHERE t.MaSo = @Ma;
                    SET @dau = CASE WHEN @c = N'-' THEN -1 ELSE 1 END;
                    SET @ma1 = N'';
                END
                ELSE SET @ma1 = @ma1 + @c;
                SET @p = @p + 1;
            END
            SET @STT = (SELECT MIN(STT) FROM @dong WHERE CongThuc <> N'' AND STT > @STT);
        END
    END
    SELECT d.STT, d.MaSo, d.ChiTieu, d.ThuyetMinh,
           SoTien = ISNULL((SELECT SUM(v.SoTien) FROM @v v WHERE v.MaSo = d.MaSo AND v.Ky = 0), 0),
           KyTruoc = ISNULL((SELECT SUM(v.SoTien) FROM @v v WHERE v.MaSo = d.MaSo AND v.Ky = 1), 0),
           d.InDam, Color = CASE WHEN d.InDam = 1 THEN N'Blue' END
    FROM @dong d
    ORDER BY d.STT;
END
GO

-- Sales journal (BanHangLoader.BCBH_NhatKyBanHang): the sales invoices of the period, filtered by
-- customer, document number (@SoPhieu, part of ID2) and invoice number (@SoHoaDon).
IF OBJECT_ID(N'[dbo].[S10S_BC_NhatKyBanHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_NhatKyBanHang];
GO
CREATE PROCEDURE [dbo].[S10S_BC_NhatKyBanHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @SoPhieu nvarchar(50) = NULL,
    @SoHoaDon nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    SELECT a.NgayLap, a.ID1, a.ID2, a.LoaiCT, a.SoHoaDon, a.SoSeri, a.NgayHoaDon, a.MaKH, TenKH = ISNULL(NULLIF(a.TenKH, N''), k.TenKH_V),
           DienGiai = ISNULL(a.DienGiai, a.GhiChu), a.MaNVKD, a.MaNVLap, TienHang = ISNULL(a.TienHang, 0),
           TienCK = ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0), TienThue = ISNULL(a.TienThue, 0), ChiPhi = ISNULL(a.ChiPhi, 0),
           TongTien = ISNULL(a.TongTien, 0)
    FROM dbo.S04T_HOADONBAN_INFO a
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@SoPhieu, N'') = N'' OR a.ID2 LIKE N'%' + @SoPhieu + N'%')
      AND (ISNULL(@SoHoaDon, N'') = N'' OR a.SoHoaDon LIKE N'%' + @SoHoaDon + N'%')
    ORDER BY a.NgayLap, a.ID2;
END
GO

-- Sold lines with their cost: per invoice line (customer returns as negative lines) the revenue
-- DoanhThu = TienHang - TienCK, the cost TienVon = SoLuong x HeSoQD x GiaVon and LaiLo = DoanhThu - TienVon.
-- @Type 1 totals them per goods. Filters: customer, warehouse, goods, goods group (@MaNhom).
IF OBJECT_ID(N'[dbo].[S10S_BC_ChiTietHangBanCoGiaVon]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_ChiTietHangBanCoGiaVon];
GO
CREATE PROCEDURE [dbo].[S10S_BC_ChiTietHangBanCoGiaVon]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaKho nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @MaNhom nvarchar(50) = NULL,
    @Type int = 0,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    SELECT x.NgayLap, x.ID1, x.ID2, x.LoaiCT, x.SoHoaDon, x.MaKH, TenKH = k.TenKH_V, x.MaKho, x.MaHang,
           TenHang = ISNULL(NULLIF(x.TenHang, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = ISNULL(x.DVT, h.DVT), NhomHang = h.NhomHang, x.SoLuong, x.DonGia, x.DoanhThu, x.GiaVon, TienVon = x.SoLuong * ISNULL(q.HeSoQD, 1) * x.GiaVon,
           LaiLo = x.DoanhThu - x.SoLuong * ISNULL(q.HeSoQD, 1) * x.GiaVon
    INTO #bh
    FROM (
        SELECT a.NgayLap, a.ID1, a.ID2, a.LoaiCT, a.SoHoaDon, a.MaKH, MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho), i.MaHang, TenHang = i.TenHang2,
               DVT = i.MaDVT, SoLuong = ISNULL(i.SoLuong, 0), DonGia = i.GiaBan, DoanhThu = ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0),
               GiaVon = ISNULL(i.GiaVon, 0)
        FROM dbo.S04T_HOADONBAN_ITEM i INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
        WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay
        UNION ALL
        SELECT r.NgayLap, r.ID1, r.ID2, r.LoaiCT, r.SoHoaDon, r.MaKH, ISNULL(NULLIF(i.MaKho, N''), r.MaKho), i.MaHang, i.TenHang2,
               i.MaDVT, -ISNULL(i.SoLuong, 0), i.DonGia, -(ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0)), ISNULL(i.GiaVon, 0)
        FROM dbo.S04T_PhieuTraHangKH_ITEM i INNER JOIN dbo.S04T_PhieuTraHangKH_INFO r ON r.ID1 = i.ID1
        WHERE ISNULL(r.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < @DenNgay
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = x.MaHang AND q.MaDVT = x.DVT
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.MaKH
    WHERE (ISNULL(@MaKH, N'') = N'' OR x.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR x.MaHang = @MaHang)
      AND (ISNULL(@MaNhom, N'') = N'' OR h.NhomHang = @MaNhom);
    IF ISNULL(@Type, 0) = 1
        SELECT MaHang, TenHang = MAX(TenHang), DVT = MAX(DVT), NhomHang = MAX(NhomHang), SoLuong = SUM(SoLuong), DoanhThu = SUM(DoanhThu),
               TienVon = SUM(TienVon), LaiLo = SUM(LaiLo)
        FROM #bh GROUP BY MaHang ORDER BY MaHang;
    ELSE
        SELECT * FROM #bh ORDER BY NgayLap, ID2, MaHang;
    DROP TABLE #bh;
END
GO

-- Sales lines with profit (S10F_BC_ChiTietBanHangPTLaiLo, the e-mailed and web reports): as the
-- report above, per line, also filtered by who made the invoice (@NVLapPhieu) and, with
-- @TimKiemTheoGio, by the time of day between @GioTu:@PhutTu and @GioDen:@PhutDen (ThoiGianLap, or
-- NgayLap). TyLeLai = LaiLo / DoanhThu in percent. @Type 1 totals per goods.
IF OBJECT_ID(N'[dbo].[S10S_BC_ChiTietBanHangPTLaiLo]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_ChiTietBanHangPTLaiLo];
GO
CREATE PROCEDURE [dbo].[S10S_BC_ChiTietBanHangPTLaiLo]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaKho nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v',
    @NVLapPhieu nvarchar(50) = NULL,
    @TimKiemTheoGio bigint = 0,
    @GioTu int = 0,
    @PhutTu int = 0,
    @GioDen int = 23,
    @PhutDen int = 59,
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    DECLARE @Tu int = ISNULL(@GioTu, 0) * 60 + ISNULL(@PhutTu, 0), @Den int = ISNULL(@GioDen, 23) * 60 + ISNULL(@PhutDen, 59);
    SELECT a.NgayLap, GioBan = ISNULL(a.ThoiGianLap, a.NgayLap), a.ID1, a.ID2, a.LoaiCT, a.SoHoaDon, a.MaKH,
           TenKH = ISNULL(NULLIF(a.TenKH, N''), k.TenKH_V), a.MaNVLap, MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho), i.MaHang,
           TenHang = ISNULL(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = ISNULL(i.MaDVT, h.DVT), SoLuong = ISNULL(i.SoLuong, 0), DonGia = i.GiaBan,
           DoanhThu = ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0), GiaVon = ISNULL(i.GiaVon, 0),
           TienVon = ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * ISNULL(i.GiaVon, 0),
           LaiLo = ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0) - ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * ISNULL(i.GiaVon, 0)
    INTO #ll
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND (ISNULL(@NVLapPhieu, N'') = N'' OR a.MaNVLap = @NVLapPhieu)
      AND (ISNULL(@TimKiemTheoGio, 0) = 0
           OR DATEPART(hour, ISNULL(a.ThoiGianLap, a.NgayLap)) * 60 + DATEPART(minute, ISNULL(a.ThoiGianLap, a.NgayLap)) BETWEEN @Tu AND @Den);
    IF ISNULL(@Type, 0) = 1
        SELECT MaHang, TenHang = MAX(TenHang), DVT = MAX(DVT), SoLuong = SUM(SoLuong), DoanhThu = SUM(DoanhThu), TienVon = SUM(TienVon),
               LaiLo = SUM(LaiLo), TyLeLai = CASE WHEN SUM(DoanhThu) <> 0 THEN ROUND(SUM(LaiLo) * 100 / SUM(DoanhThu), 2) ELSE 0 END
        FROM #ll GROUP BY MaHang ORDER BY MaHang;
    ELSE
        SELECT *, TyLeLai = CASE WHEN DoanhThu <> 0 THEN ROUND(LaiLo * 100 / DoanhThu, 2) ELSE 0 END FROM #ll ORDER BY NgayLap, ID2, MaHang;
    DROP TABLE #ll;
END
GO

-- Sold goods by goods group (lblS211_BCChiTietHangBanTheoNhomHang, the home and shift reports): per
-- group and goods the quantity and amounts of the invoice lines of the period, with the same filters
-- as the report above.
IF OBJECT_ID(N'[dbo].[S10S_BC_ChiTietHangBanTheoNhomHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_ChiTietHangBanTheoNhomHang];
GO
CREATE PROCEDURE [dbo].[S10S_BC_ChiTietHangBanTheoNhomHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaKho nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v',
    @NVLapPhieu nvarchar(50) = NULL,
    @TimKiemTheoGio bigint = 0,
    @GioTu int = 0,
    @PhutTu int = 0,
    @GioDen int = 23,
    @PhutDen int = 59
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    DECLARE @Tu int = ISNULL(@GioTu, 0) * 60 + ISNULL(@PhutTu, 0), @Den int = ISNULL(@GioDen, 23) * 60 + ISNULL(@PhutDen, 59);
    SELECT NhomHang = ISNULL(h.NhomHang, N''), TenNhom = MAX(n.TenNhom_V), i.MaHang,
           TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END), DVT = MAX(ISNULL(h.DVT, i.MaDVT)),
           SoLuong = SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)), TienHang = SUM(ISNULL(i.TienHang, 0)), TienCK = SUM(ISNULL(i.TienCK, 0)),
           TienThue = SUM(ISNULL(i.TienVAT, 0)), ThanhTien = SUM(ISNULL(i.ThanhTien, 0)), SoHoaDon = COUNT(DISTINCT a.ID1)
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < @DenNgay
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND (ISNULL(@NVLapPhieu, N'') = N'' OR a.MaNVLap = @NVLapPhieu)
      AND (ISNULL(@TimKiemTheoGio, 0) = 0
           OR DATEPART(hour, ISNULL(a.ThoiGianLap, a.NgayLap)) * 60 + DATEPART(minute, ISNULL(a.ThoiGianLap, a.NgayLap)) BETWEEN @Tu AND @Den)
    GROUP BY ISNULL(h.NhomHang, N''), i.MaHang
    ORDER BY ISNULL(h.NhomHang, N''), i.MaHang;
END
GO

-- Commission detail of one salesperson (S10F_BC_HoaHongTheoNVKD_Detail; @DenNgay is already the day
-- after): the receipts they brought in (NVKD / MaNVKD of the receipt) ...
IF OBJECT_ID(N'[dbo].[S10S_BCHHNVKD_ShowPT]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCHHNVKD_ShowPT];
GO
CREATE PROCEDURE [dbo].[S10S_BCHHNVKD_ShowPT]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @SalespersonID nvarchar(50) = NULL,
    @Type nvarchar(10) = N'0',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), N'29991231') AS datetime);
    SELECT a.ID1, a.ID2, a.LoaiCT, a.LoaiPhieu, a.NgayLap, a.MaKH, TenKH = ISNULL(k.TenKH_V, a.TenKH), a.NguoiNop, a.LyDo, a.HinhThuc,
           MaNVKD = ISNULL(NULLIF(a.MaNVKD, N''), a.NVKD), TongTien = ISNULL(a.TongTien, 0), TongThanhToan = ISNULL(a.TongThanhToan, a.TongTien)
    FROM dbo.S05T_ThuChiTien a
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
    WHERE a.ThuChi = N'Thu' AND ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND ISNULL(NULLIF(a.MaNVKD, N''), a.NVKD) = @SalespersonID
    ORDER BY a.NgayLap, a.ID2;
END
GO

-- ... and their sales invoices, DoanhThuHH = the revenue the commission is on (TienHang - TienCK).
IF OBJECT_ID(N'[dbo].[S10S_BCHHNVKD_ShowHD]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCHHNVKD_ShowHD];
GO
CREATE PROCEDURE [dbo].[S10S_BCHHNVKD_ShowHD]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @SalespersonID nvarchar(50) = NULL,
    @Type nvarchar(10) = N'0',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), N'29991231') AS datetime);
    SELECT a.ID1, a.ID2, a.LoaiCT, a.NgayLap, a.SoHoaDon, a.MaKH, TenKH = ISNULL(NULLIF(a.TenKH, N''), k.TenKH_V), a.MaNVKD,
           TienHang = ISNULL(a.TienHang, 0), TienThue = ISNULL(a.TienThue, 0), TienCK = ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0),
           TongTien = ISNULL(a.TongTien, 0), DoanhThuHH = ISNULL(a.TienHang, 0) - ISNULL(a.TienCK, 0) - ISNULL(a.TienCKMaster, 0)
    FROM dbo.S04T_HOADONBAN_INFO a
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den AND a.MaNVKD = @SalespersonID
    ORDER BY a.NgayLap, a.ID2;
END
GO

-- Earlier values of a line field (the discount history lookups: FieldGet 'CK' of the goods ledger,
-- LoaiCT 'HDBH;HDBLe'): the rows of @Table (a table or view) of document kinds @LoaiCT for customer
-- @MaKH and goods @MaHang (empty = any), newest first, with the columns @Field (the goods name from
-- S00T_HangHoa as TenHang_V). @Table and the column list come from the program, not from the user.
IF OBJECT_ID(N'[dbo].[S10S_GetHistoryValField]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_GetHistoryValField];
GO
CREATE PROCEDURE [dbo].[S10S_GetHistoryValField]
    @MaKH nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @Table nvarchar(128) = N'S10T_SoHangHoa',
    @Field nvarchar(1000) = N'a.MaHang, TenHang_V AS TenHang, CK, ID2, ID1, ID',
    @LoaiCT nvarchar(500) = N'HDBH;HDBLe',
    @FieldGet nvarchar(128) = N'CK',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'dbo.' + @Table) IS NULL OR CHARINDEX(N';', ISNULL(@Field, N'')) > 0 OR CHARINDEX(N'--', ISNULL(@Field, N'')) > 0 RETURN;
    DECLARE @sql nvarchar(max) = N'SELECT TOP 200 ' + @Field + N', a.NgayLap FROM dbo.' + N'[' + REPLACE(@Table, N']', N']]') + N']' + N' a'
        + N' LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = a.MaHang'
        + N' WHERE (@MaKH = N'''' OR a.MaKH = @MaKH) AND (@MaHang = N'''' OR a.MaHang = @MaHang)'
        + N' AND (@LoaiCT = N'''' OR CHARINDEX(N'';'' + a.LoaiCT + N'';'', N'';'' + @LoaiCT + N'';'') > 0)'
        + CASE WHEN COL_LENGTH(N'dbo.' + @Table, @FieldGet) IS NOT NULL THEN N' AND a.' + N'[' + REPLACE(@FieldGet, N']', N']]') + N']' + N' IS NOT NULL' ELSE N'' END
        + CASE WHEN COL_LENGTH(N'dbo.' + @Table, N'Huy') IS NOT NULL THEN N' AND ISNULL(a.Huy, 0) = 0' ELSE N'' END
        + N' ORDER BY a.NgayLap DESC';
    DECLARE @kh nvarchar(50) = ISNULL(@MaKH, N''), @hang nvarchar(50) = ISNULL(@MaHang, N''), @loai nvarchar(500) = REPLACE(ISNULL(@LoaiCT, N''), N',', N';');
    EXEC sp_executesql @sql, N'@MaKH nvarchar(50), @MaHang nvarchar(50), @LoaiCT nvarchar(500)', @MaKH = @kh, @MaHang = @hang, @LoaiCT = @loai;
END
GO

-- Sales of one customer this year against last year (the customer lists' "Phân tích doanh số KH",
-- keyed by DienGiai): per month and a total row, NamNay / NamTruoc = invoices less customer returns,
-- ChenhLech and TyLe (this year / last year - 1, in percent).
IF OBJECT_ID(N'[dbo].[S10S_PhanTichDS_KH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_PhanTichDS_KH];
GO
CREATE PROCEDURE [dbo].[S10S_PhanTichDS_KH]
    @MaKH nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nam int = YEAR(GETDATE());
    DECLARE @ds TABLE (Nam int, Thang int, DoanhSo decimal(18,4));
    INSERT INTO @ds (Nam, Thang, DoanhSo)
    SELECT YEAR(a.NgayLap), MONTH(a.NgayLap), ISNULL(a.TongTien, 0)
    FROM dbo.S04T_HOADONBAN_INFO a
    WHERE ISNULL(a.Huy, 0) = 0 AND a.MaKH = @MaKH AND YEAR(a.NgayLap) IN (@Nam, @Nam - 1)
    UNION ALL
    SELECT YEAR(r.NgayLap), MONTH(r.NgayLap), -ISNULL(r.TongTien, 0)
    FROM dbo.S04T_PhieuTraHangKH_INFO r
    WHERE ISNULL(r.Huy, 0) = 0 AND r.MaKH = @MaKH AND YEAR(r.NgayLap) IN (@Nam, @Nam - 1);
    DECLARE @t TABLE (STT int, DienGiai nvarchar(50), NamNay decimal(18,4), NamTruoc decimal(18,4));
    DECLARE @m int = 1;
    WHILE @m <= 12
    BEGIN
        INSERT INTO @t (STT, DienGiai, NamNay, NamTruoc)
        SELECT @m, N'Tháng ' + RIGHT(N'0' + CAST(@m AS nvarchar(2)), 2),
               ISNULL((SELECT SUM(DoanhSo) FROM @ds WHERE Nam = @Nam AND Thang = @m), 0),
               ISNULL((SELECT SUM(DoanhSo) FROM @ds WHERE Nam = @Nam - 1 AND Thang = @m), 0);
        SET @m = @m + 1;
    END
    INSERT INTO @t (STT, DienGiai, NamNay, NamTruoc)
    SELECT 13, N'Cả năm', SUM(NamNay), SUM(NamTruoc) FROM @t;
    SELECT MaKH = @MaKH, TenKH = (SELECT k.TenKH_V FROM dbo.S00T_KhachHang k WHERE k.MaKH = @MaKH), t.STT, t.DienGiai, t.NamNay, t.NamTruoc,
           ChenhLech = t.NamNay - t.NamTruoc,
           TyLe = CASE WHEN t.NamTruoc <> 0 THEN ROUND((t.NamNay / t.NamTruoc - 1) * 100, 2) END
    FROM @t t
    ORDER BY t.STT;
END
GO

-- Period codes of the goods ledger (scheduler job UpdateS10TSoSach): the rows of S10T_SoHangHoa take
-- the code of the period of S10T_KhoaSoCT their date falls in (TuNgay..DenNgay, or the period's year
-- and month), else 'yyyy/MM' of their date. @Type 0 fills only rows without a code, 1 all rows.
IF OBJECT_ID(N'[dbo].[S10S_Update_MaKySo]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_Update_MaKySo];
GO
CREATE PROCEDURE [dbo].[S10S_Update_MaKySo]
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE s
    SET MaKy = ISNULL((SELECT TOP 1 k.MaKy FROM dbo.S10T_KhoaSoCT k
                       WHERE ISNULL(k.MaKy, N'') <> N''
                         AND ((k.TuNgay IS NOT NULL AND k.DenNgay IS NOT NULL AND s.NgayLap >= k.TuNgay AND s.NgayLap < DATEADD(day, 1, k.DenNgay))
                              OR ((k.TuNgay IS NULL OR k.DenNgay IS NULL) AND k.Nam = YEAR(s.NgayLap) AND k.Thang = MONTH(s.NgayLap)))
                       ORDER BY k.Nam, k.Thang),
                      CAST(YEAR(s.NgayLap) AS nvarchar(4)) + N'/' + RIGHT(N'0' + CAST(MONTH(s.NgayLap) AS nvarchar(2)), 2))
    FROM dbo.S10T_SoHangHoa s
    WHERE s.NgayLap IS NOT NULL AND (ISNULL(@Type, 0) = 1 OR ISNULL(s.MaKy, N'') = N'');
END
GO
