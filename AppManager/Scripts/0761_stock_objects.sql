-- Stock on hand now and at a date, by warehouse, location and lot; the goods ledger report; the lot
-- checks of the lot report. Callers: Pos_BanHang/PosBanHang and Pos_Kho/TonKhoHienTai (stock of
-- an item now), Pos_Kho/PosKho and HeThong/TinhGiaVon (opening stock), the location / lot lookups
-- (LookupViTriKhoLot_Ton, ViTriKhoNhapLookup, LookupViTriKhoXuat, LookupTrangThaiKK,
-- PosDanhMuc/ViTriKhoCell), Pos_BaoCao/S10_OnhandData and S10F_Onhand, the proposals of
-- S01F_PhieuXuatKho / S01F_PhieuDeNghiXK, S03F_YeuCauMuaHang, S10F_BC_TonKho_HD,
-- S10F_BC_TonKho_lotDate, PosKho/BcTonKhoLoaders, PosReportSources (S10F_BC_SoChiTietHangHoa),
-- S01F_SoDo_VTKho. Stock follows 0670/0690: S00T_DKTonKho of the year + the movements of
-- S10V_NhapXuatKho from 1 January, each taken to the goods' base unit by S00T_HangHoa_DVT.HeSoQD of
-- its unit, as the stock reports of 0670 do. Code lists may be separated by ',', ';' or '|'; empty = all.

-- Stock of @MaHang in @MaKho ('' = every warehouse) at the end of the day @DenNgay, in the goods'
-- unit (SLDK) and catch-weight unit (SoLuongCW): one row.
IF OBJECT_ID(N'[dbo].[S10S_LaySLTonKhoHienTai]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LaySLTonKhoHienTai];
GO
CREATE PROCEDURE [dbo].[S10S_LaySLTonKhoHienTai]
    @DenNgay nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @MaKho nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), GETDATE()) AS datetime), 112) AS datetime));
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(DATEADD(day, -1, @Den)), 1, 1);
    SELECT MaHang = @MaHang, MaKho = @MaKho, MaDVT = MAX(h.DVT), SLDK = ISNULL(SUM(x.SL), 0),
           MaDVTCW = MAX(h.MaDVTCW), SoLuongCW = ISNULL(SUM(x.CW), 0)
    FROM dbo.S00T_HangHoa h
    LEFT JOIN (
        SELECT d.MaHang, d.MaKho, SL = ISNULL(d.SoLuong, 0), CW = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DauNam)
        UNION ALL
        SELECT v.MaHang, v.MaKho, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
    ) x ON x.MaHang = h.MaHang AND (ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho)
    WHERE h.MaHang = @MaHang;
END
GO

-- Opening stock before the day @DenNgay, one row per goods: SLDK, its value TienDK and SoLuongCW;
-- MaKho = @MaKho (several codes summed, '' = every warehouse). @MaBP = the branch of the movements.
IF OBJECT_ID(N'[dbo].[S10S_LayTonKhoDauKy]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LayTonKhoDauKy];
GO
CREATE PROCEDURE [dbo].[S10S_LayTonKhoDauKy]
    @DenNgay nvarchar(50) = NULL,
    @MaHang nvarchar(max) = NULL,
    @MaKho nvarchar(max) = NULL,
    @Type nvarchar(10) = N'0',
    @MaBP nvarchar(50) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), GETDATE()) AS datetime), 112) AS datetime);
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(@Den), 1, 1);
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    SELECT MaKho = ISNULL(@MaKho, N''), x.MaHang, TenHang = MAX(h.TenHang_V), DVT = MAX(h.DVT), MaDVT = MAX(h.DVT),
           SLDK = SUM(x.SL), TienDK = SUM(x.Tien), MaDVTCW = MAX(h.MaDVTCW), SoLuongCW = SUM(x.CW)
    FROM (
        SELECT d.MaHang, d.MaKho, MaBP = CAST(NULL AS nvarchar(50)), SL = ISNULL(d.SoLuong, 0), Tien = ISNULL(d.ThanhTien, 0), CW = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Den)
        UNION ALL
        SELECT v.MaHang, v.MaKho, v.MaBP, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0),
               ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
      AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
      AND (ISNULL(@MaBP, N'') = N'' OR x.MaBP IS NULL OR x.MaBP = @MaBP)
    GROUP BY x.MaHang
    ORDER BY x.MaHang;
END
GO

-- Stock by warehouse, location and lot before the day @DenNgay (the location and lot pickers pass
-- tomorrow so that today counts): the rows with stock left, with the location's aisle, tier and shelf.
-- Filters: @MaHang, @MaKho, @SoLot, @ViTriKho; @MaXe is a vehicle kept as a location (MaViTri).
IF OBJECT_ID(N'[dbo].[S10S_LayTonKhoDauKy_New]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LayTonKhoDauKy_New];
GO
CREATE PROCEDURE [dbo].[S10S_LayTonKhoDauKy_New]
    @DenNgay nvarchar(50) = NULL,
    @MaHang nvarchar(max) = NULL,
    @MaKho nvarchar(max) = NULL,
    @Type nvarchar(10) = N'0',
    @SoLot nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @User nvarchar(50) = NULL,
    @ViTriKho nvarchar(50) = NULL,
    @MaXe nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), DATEADD(day, 1, GETDATE())) AS datetime), 112) AS datetime);
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(DATEADD(day, -1, @Den)), 1, 1);
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    SELECT y.MaKho, y.MaHang, TenHang = h.TenHang_V, DVT = h.DVT, y.ViTriKho, TenViTri = vt.TenViTri_V, vt.MaDay, vt.MaTang, vt.MaKe,
           y.IdLot, y.SoLot, HanDung = CAST(y.HanDung AS datetime), y.SLDK, y.TienDK, MaDVTCW = h.MaDVTCW, y.SoLuongCW
    FROM (
        SELECT x.MaKho, x.MaHang, ViTriKho = ISNULL(x.ViTriKho, N''), IdLot = ISNULL(x.IdLot, N''), SoLot = ISNULL(x.SoLot, N''), HanDung = MAX(x.HanDung),
               SLDK = SUM(x.SL), TienDK = SUM(x.Tien), SoLuongCW = SUM(x.CW)
        FROM (
            SELECT d.MaKho, d.MaHang, ViTriKho = CAST(NULL AS nvarchar(50)), IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)),
                   HanDung = CAST(NULL AS datetime), SL = ISNULL(d.SoLuong, 0), Tien = ISNULL(d.ThanhTien, 0), CW = CAST(0 AS decimal(18,4))
            FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DauNam)
            UNION ALL
            SELECT v.MaKho, v.MaHang, v.ViTriKho, v.IdLot, v.SoLot, v.HanDung, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1),
                   ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
            FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
        ) x
        WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
          AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
        GROUP BY x.MaKho, x.MaHang, ISNULL(x.ViTriKho, N''), ISNULL(x.IdLot, N''), ISNULL(x.SoLot, N'')
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMViTriKho vt ON vt.MaViTri = y.ViTriKho AND ISNULL(vt.Huy, 0) = 0
    WHERE y.SLDK > 0
      AND (ISNULL(@SoLot, N'') = N'' OR y.SoLot = @SoLot)
      AND (ISNULL(@ViTriKho, N'') = N'' OR y.ViTriKho = @ViTriKho)
      AND (ISNULL(@MaXe, N'') = N'' OR y.ViTriKho = @MaXe)
    ORDER BY y.MaKho, y.MaHang, y.HanDung, y.ViTriKho, y.SoLot;
END
GO

-- Stock on hand at the end of @DenNgay (S10F_Onhand, the warehouse proposals of the issue and
-- issue-request forms): per goods, and per warehouse with @chkNhomKho, per lot with @chkShowLotDate,
-- per location with @chkShowViTriKho. SoLuongDHB / SoLuongDHM = what open sales / purchase orders
-- still have to deliver / receive of the goods (order lines less the invoice lines made from them);
-- SoLuongKhaDung = SLDK less SoLuongDHB when @aVariable, else SLDK. MaBienThe = the goods code.
IF OBJECT_ID(N'[dbo].[S10S_BC_Onhand]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_Onhand];
GO
CREATE PROCEDURE [dbo].[S10S_BC_Onhand]
    @DenNgay nvarchar(50) = NULL,
    @MaKho nvarchar(max) = NULL,
    @MaHang nvarchar(max) = NULL,
    @chkShowMauSize bit = 0,
    @chkDVTCW bit = 0,
    @chkShowLotDate bit = 0,
    @chkShowViTriKho bit = 0,
    @chkNhomKho bit = 1,
    @aVariable bit = 0,
    @type smallint = 1,
    @lang nvarchar(10) = N'v',
    @ViTriKho nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), GETDATE()) AS datetime), 112) AS datetime));
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(DATEADD(day, -1, @Den)), 1, 1);
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @NhomKho bit = ISNULL(@chkNhomKho, 0), @Lot bit = ISNULL(@chkShowLotDate, 0), @ViTri bit = ISNULL(@chkShowViTriKho, 0);

    CREATE TABLE #dh (MaHang nvarchar(50), MaKho nvarchar(50), SLDHB decimal(18,4), SLDHM decimal(18,4));
    INSERT INTO #dh (MaHang, MaKho, SLDHB, SLDHM)
    SELECT ISNULL(NULLIF(a.MaBienThe, N''), a.MaHang), CASE WHEN @NhomKho = 1 THEN ISNULL(NULLIF(a.MaKho, N''), b.MaKho) ELSE N'' END,
           ISNULL(a.SoLuong, 0) * ISNULL(qa.HeSoQD, 1) - ISNULL((SELECT SUM(ISNULL(h.SoLuong, 0) * ISNULL(qh.HeSoQD, 1)) FROM dbo.S04T_HOADONBAN_ITEM h INNER JOIN dbo.S04T_HOADONBAN_INFO i ON i.ID1 = h.ID1
                                          LEFT JOIN dbo.S00T_HangHoa_DVT qh ON qh.MaHang = h.MaHang AND qh.MaDVT = h.MaDVT
                                          WHERE h.ID1Ref = a.ID1 AND h.IDItemReft = a.ID AND ISNULL(i.Huy, 0) = 0 AND ISNULL(h.Huy, 0) = 0), 0), 0
    FROM dbo.S04T_DonDatHangBan_ITEM a INNER JOIN dbo.S04T_DonDatHangBan_INFO b ON b.ID1 = a.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT qa ON qa.MaHang = a.MaHang AND qa.MaDVT = a.MaDVT
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(b.Huy, 0) = 0
    UNION ALL
    SELECT ISNULL(NULLIF(a.MaBienThe, N''), a.MaHang), CASE WHEN @NhomKho = 1 THEN ISNULL(NULLIF(a.MaKho, N''), b.MaKho) ELSE N'' END, 0,
           ISNULL(a.SoLuong, 0) * ISNULL(qa.HeSoQD, 1) - ISNULL((SELECT SUM(ISNULL(h.SoLuong, 0) * ISNULL(qh.HeSoQD, 1)) FROM dbo.S03T_HoaDonMua_ITEM h INNER JOIN dbo.S03T_HoaDonMua_INFO i ON i.ID1 = h.ID1
                                          LEFT JOIN dbo.S00T_HangHoa_DVT qh ON qh.MaHang = h.MaHang AND qh.MaDVT = h.MaDVT
                                          WHERE h.ID1Ref = a.ID1 AND h.IDItemReft = a.ID AND ISNULL(i.Huy, 0) = 0 AND ISNULL(h.Huy, 0) = 0), 0)
    FROM dbo.S03T_DonDatHangMua_ITEM a INNER JOIN dbo.S03T_DonDatHangMua_INFO b ON b.ID1 = a.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT qa ON qa.MaHang = a.MaHang AND qa.MaDVT = a.MaDVT
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(b.Huy, 0) = 0;
    DELETE FROM #dh WHERE SLDHB <= 0 AND SLDHM <= 0;
    UPDATE #dh SET SLDHB = CASE WHEN SLDHB < 0 THEN 0 ELSE SLDHB END, SLDHM = CASE WHEN SLDHM < 0 THEN 0 ELSE SLDHM END;

    SELECT y.MaKho, TenKho = k.TenKho_V, y.MaHang, MaBienThe = y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, NhomHang = h.NhomHang, y.ViTriKho, y.IdLot, y.SoLot, HanDung = CAST(y.HanDung AS datetime), y.SLDK, y.TienDK,
           MaDVTCW = CASE WHEN @chkDVTCW = 1 THEN h.MaDVTCW END, SoLuongCW = CAST(CASE WHEN @chkDVTCW = 1 THEN y.SoLuongCW END AS decimal(18,4)),
           SoLuongDHB = ISNULL(o.SLDHB, 0), SoLuongDHM = ISNULL(o.SLDHM, 0),
           SoLuongKhaDung = y.SLDK - CASE WHEN @aVariable = 1 THEN ISNULL(o.SLDHB, 0) ELSE 0 END
    FROM (
        SELECT MaKho = CASE WHEN @NhomKho = 1 THEN x.MaKho ELSE N'' END, x.MaHang,
               ViTriKho = CASE WHEN @ViTri = 1 THEN ISNULL(x.ViTriKho, N'') ELSE N'' END,
               IdLot = CASE WHEN @Lot = 1 THEN ISNULL(x.IdLot, N'') ELSE N'' END,
               SoLot = CASE WHEN @Lot = 1 THEN ISNULL(x.SoLot, N'') ELSE N'' END,
               HanDung = MAX(CASE WHEN @Lot = 1 THEN x.HanDung END),
               SLDK = SUM(x.SL), TienDK = SUM(x.Tien), SoLuongCW = SUM(x.CW)
        FROM (
            SELECT d.MaKho, d.MaHang, ViTriKho = CAST(NULL AS nvarchar(50)), IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)),
                   HanDung = CAST(NULL AS datetime), SL = ISNULL(d.SoLuong, 0), Tien = ISNULL(d.ThanhTien, 0), CW = CAST(0 AS decimal(18,4))
            FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DauNam)
            UNION ALL
            SELECT v.MaKho, v.MaHang, v.ViTriKho, v.IdLot, v.SoLot, v.HanDung, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1),
                   ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
            FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
        ) x
        WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
          AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
          AND (ISNULL(@ViTriKho, N'') = N'' OR x.ViTriKho = @ViTriKho)
        GROUP BY CASE WHEN @NhomKho = 1 THEN x.MaKho ELSE N'' END, x.MaHang,
                 CASE WHEN @ViTri = 1 THEN ISNULL(x.ViTriKho, N'') ELSE N'' END,
                 CASE WHEN @Lot = 1 THEN ISNULL(x.IdLot, N'') ELSE N'' END, CASE WHEN @Lot = 1 THEN ISNULL(x.SoLot, N'') ELSE N'' END
    ) y
    LEFT JOIN (SELECT MaHang, MaKho, SLDHB = SUM(SLDHB), SLDHM = SUM(SLDHM) FROM #dh GROUP BY MaHang, MaKho) o
           ON o.MaHang = y.MaHang AND o.MaKho = y.MaKho AND y.IdLot = N'' AND y.ViTriKho = N''
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    WHERE y.SLDK <> 0
    ORDER BY y.MaKho, y.MaHang, y.HanDung, y.SoLot, y.ViTriKho;
    DROP TABLE #dh;
END
GO

-- Sales of one goods (or variant) per period (S10F_Onhand "Thống kê bán"): quantity and amount
-- of the sales invoice lines today, yesterday, this and last week, month and year.
IF OBJECT_ID(N'[dbo].[S10S_SLTheoMatHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_SLTheoMatHang];
GO
CREATE PROCEDURE [dbo].[S10S_SLTheoMatHang]
    @MaHang nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @HomNay datetime = CAST(CONVERT(nvarchar(8), GETDATE(), 112) AS datetime);
    DECLARE @Tuan datetime = DATEADD(day, 1 - DATEPART(weekday, @HomNay), @HomNay);
    DECLARE @Thang datetime = DATEFROMPARTS(YEAR(@HomNay), MONTH(@HomNay), 1);
    DECLARE @Nam datetime = DATEFROMPARTS(YEAR(@HomNay), 1, 1);
    DECLARE @ky TABLE (STT int, DienGiai nvarchar(100), TuNgay datetime, DenNgay datetime);
    INSERT INTO @ky (STT, DienGiai, TuNgay, DenNgay) VALUES
        (1, N'Số lượng bán hôm nay', @HomNay, DATEADD(day, 1, @HomNay)),
        (2, N'Số lượng bán hôm qua', DATEADD(day, -1, @HomNay), @HomNay),
        (3, N'Số lượng bán tuần này', @Tuan, DATEADD(day, 7, @Tuan)),
        (4, N'Số lượng bán tuần trước', DATEADD(day, -7, @Tuan), @Tuan),
        (5, N'Số lượng bán tháng này', @Thang, DATEADD(month, 1, @Thang)),
        (6, N'Số lượng bán tháng trước', DATEADD(month, -1, @Thang), @Thang),
        (7, N'Số lượng bán năm nay', @Nam, DATEADD(year, 1, @Nam)),
        (8, N'Số lượng bán năm trước', DATEADD(year, -1, @Nam), @Nam);
    SELECT k.STT, k.DienGiai, k.TuNgay, DenNgay = DATEADD(day, -1, k.DenNgay),
           SoLuong = ISNULL(SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)), 0), ThanhTien = ISNULL(SUM(ISNULL(i.ThanhTien, 0)), 0),
           SoHoaDon = COUNT(DISTINCT a.ID1)
    FROM @ky k
    LEFT JOIN dbo.S04T_HOADONBAN_INFO a ON ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= k.TuNgay AND a.NgayLap < k.DenNgay
    LEFT JOIN dbo.S04T_HOADONBAN_ITEM i ON i.ID1 = a.ID1 AND ISNULL(i.Huy, 0) = 0 AND (i.MaHang = @MaHang OR i.MaBienThe = @MaHang)
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    GROUP BY k.STT, k.DienGiai, k.TuNgay, k.DenNgay
    ORDER BY k.STT;
END
GO

-- Purchase state of the goods of purchase requests (S03F_YeuCauMuaHang "Tình trạng SL mua"): per
-- goods of @MaHang, what the requests @ID1 ask for, what purchase orders made from them order
-- (ID1Ref = the request), what purchase invoices received of those orders, and the stock now.
IF OBJECT_ID(N'[dbo].[S10S_ViewSoLuong]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_ViewSoLuong];
GO
CREATE PROCEDURE [dbo].[S10S_ViewSoLuong]
    @MaHang nvarchar(max) = NULL,
    @ID1 nvarchar(max) = NULL,
    @type smallint = 0,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @IDs nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@ID1, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(GETDATE()), 1, 1);
    SELECT h.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT,
           SLYeuCau = ISNULL((SELECT SUM(ISNULL(r.SoLuong, 0) * ISNULL(q.HeSoQD, 1)) FROM dbo.S03T_YCMuaHang_Item r LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = r.MaHang AND q.MaDVT = r.MaDVT
                              WHERE r.MaHang = h.MaHang AND ISNULL(r.Huy, 0) = 0 AND CHARINDEX(N',' + r.ID1 + N',', @IDs) > 0), 0),
           SLDatMua = ISNULL((SELECT SUM(ISNULL(o.SoLuong, 0) * ISNULL(q.HeSoQD, 1)) FROM dbo.S03T_DonDatHangMua_ITEM o INNER JOIN dbo.S03T_DonDatHangMua_INFO oi ON oi.ID1 = o.ID1
                              LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = o.MaHang AND q.MaDVT = o.MaDVT
                              WHERE o.MaHang = h.MaHang AND ISNULL(o.Huy, 0) = 0 AND ISNULL(oi.Huy, 0) = 0
                                AND (CHARINDEX(N',' + ISNULL(o.ID1Ref, N'') + N',', @IDs) > 0 OR CHARINDEX(N',' + ISNULL(oi.ID1Ref, N'') + N',', @IDs) > 0)), 0),
           SLDaNhan = ISNULL((SELECT SUM(ISNULL(m.SoLuong, 0) * ISNULL(q.HeSoQD, 1)) FROM dbo.S03T_HoaDonMua_ITEM m INNER JOIN dbo.S03T_HoaDonMua_INFO mi ON mi.ID1 = m.ID1
                              LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = m.MaHang AND q.MaDVT = m.MaDVT
                              WHERE m.MaHang = h.MaHang AND ISNULL(m.Huy, 0) = 0 AND ISNULL(mi.Huy, 0) = 0
                                AND m.ID1Ref IN (SELECT o.ID1 FROM dbo.S03T_DonDatHangMua_ITEM o INNER JOIN dbo.S03T_DonDatHangMua_INFO oi ON oi.ID1 = o.ID1
                                                 WHERE CHARINDEX(N',' + ISNULL(o.ID1Ref, N'') + N',', @IDs) > 0 OR CHARINDEX(N',' + ISNULL(oi.ID1Ref, N'') + N',', @IDs) > 0)), 0),
           SLTon = ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DauNam) AND d.MaHang = h.MaHang), 0)
                 + ISNULL((SELECT SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.MaHang = h.MaHang AND v.NgayLap >= @DauNam), 0)
    INTO #sl
    FROM dbo.S00T_HangHoa h
    WHERE CHARINDEX(N',' + h.MaHang + N',', @Hang) > 0;
    SELECT s.*, SLConLai = s.SLYeuCau - s.SLDatMua FROM #sl s ORDER BY s.MaHang;
    DROP TABLE #sl;
END
GO

-- Stock by lot and expiry date at the end of @DenNgay (S10F_BC_TonKho_HD): per warehouse, goods and
-- lot with stock left, NgayHetHan = the lot's expiry and SoNgayConLai = days from @DenNgay to it
-- (Color Red when expired, Orange within 30 days). Filters @MaKho, @MaHang, @IDLot.
IF OBJECT_ID(N'[dbo].[S10S_BaoCaoTonKho_HD]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BaoCaoTonKho_HD];
GO
CREATE PROCEDURE [dbo].[S10S_BaoCaoTonKho_HD]
    @DenNgay nvarchar(50) = NULL,
    @MaKho nvarchar(max) = NULL,
    @MaHang nvarchar(max) = NULL,
    @IDLot nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), GETDATE()) AS datetime), 112) AS datetime);
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(@Ngay), 1, 1);
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    SELECT y.MaKho, TenKho = k.TenKho_V, y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, y.IdLot, y.SoLot, NgayHetHan = CAST(y.HanDung AS datetime), SoNgayConLai = CAST(DATEDIFF(day, @Ngay, y.HanDung) AS int), y.SLTon, y.TienTon,
           Color = CASE WHEN y.HanDung < @Ngay THEN N'Red' WHEN DATEDIFF(day, @Ngay, y.HanDung) <= 30 THEN N'Orange' END
    FROM (
        SELECT x.MaKho, x.MaHang, IdLot = ISNULL(x.IdLot, N''), SoLot = ISNULL(x.SoLot, N''), HanDung = MAX(x.HanDung),
               SLTon = SUM(x.SL), TienTon = SUM(x.Tien)
        FROM (
            SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
                   SL = ISNULL(d.SoLuong, 0), Tien = ISNULL(d.ThanhTien, 0)
            FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay)
            UNION ALL
            SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
            FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @Ngay)
        ) x
        WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
          AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
          AND (ISNULL(@IDLot, N'') = N'' OR x.IdLot = @IDLot)
        GROUP BY x.MaKho, x.MaHang, ISNULL(x.IdLot, N''), ISNULL(x.SoLot, N'')
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    WHERE y.SLTon <> 0
    ORDER BY y.HanDung, y.MaKho, y.MaHang, y.SoLot;
END
GO

-- Issue prices of lots (the lot report's "Kiểm tra giá xuất lot" / "Cập nhật xuất giá vốn"): every
-- issue line dated up to @DenNgay that names a lot (issues, and the issuing side of transfers) takes
-- the lot's receipt price (received amount / received quantity of that goods and lot) as its cost
-- price GiaVon and DonGia, its amount ThanhTien = SoLuong x that price; the vouchers' totals follow.
IF OBJECT_ID(N'[dbo].[S10S_KTGiaXuatLot]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_KTGiaXuatLot];
GO
CREATE PROCEDURE [dbo].[S10S_KTGiaXuatLot]
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), GETDATE()) AS datetime), 112) AS datetime));
    DECLARE @gia TABLE (MaHang nvarchar(50), IdLot nvarchar(50), Gia decimal(18,4));
    INSERT INTO @gia (MaHang, IdLot, Gia)
    SELECT i.MaHang, i.IdLot, ROUND(SUM(ISNULL(i.ThanhTien, 0)) / SUM(i.SoLuong), 4)
    FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
    WHERE p.LoaiNX = 0 AND ISNULL(p.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND ISNULL(i.IdLot, N'') <> N'' AND p.NgayLap < @Den
    GROUP BY i.MaHang, i.IdLot
    HAVING SUM(ISNULL(i.SoLuong, 0)) <> 0;
    DECLARE @doi TABLE (ID bigint, ID1 nvarchar(50), Gia decimal(18,4));
    INSERT INTO @doi (ID, ID1, Gia)
    SELECT i.ID, i.ID1, g.Gia
    FROM dbo.S01T_PhieuNXCKho_ITEM i
    INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
    INNER JOIN @gia g ON g.MaHang = i.MaHang AND g.IdLot = i.IdLot
    WHERE p.LoaiNX IN (1, 2) AND ISNULL(p.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND p.NgayLap < @Den
      AND (ISNULL(i.GiaVon, -1) <> g.Gia OR ISNULL(i.ThanhTien, -1) <> ROUND(ISNULL(i.SoLuong, 0) * g.Gia, 4));
    UPDATE i SET GiaVon = d.Gia, DonGia = d.Gia, ThanhTien = ROUND(ISNULL(i.SoLuong, 0) * d.Gia, 4)
    FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN @doi d ON d.ID = i.ID;
    UPDATE p SET TongTien = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = p.ID1 AND ISNULL(i.Huy, 0) = 0)
    FROM dbo.S01T_PhieuNXCKho_INFO p WHERE p.ID1 IN (SELECT ID1 FROM @doi);
    SELECT SoDong = (SELECT COUNT(*) FROM @doi);
END
GO

-- Lots of retail invoices (the lot report's "Tính lot date HĐL"): each line of a retail invoice
-- (LoaiCT 'HDBLe') dated up to @DenNgay that names no lot takes the lot of its goods (in its
-- warehouse when it has one) that still has stock there and expires first: IdLot, SoLot, HanDung.
IF OBJECT_ID(N'[dbo].[S10S_TinhLotDate_HDL]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_TinhLotDate_HDL];
GO
CREATE PROCEDURE [dbo].[S10S_TinhLotDate_HDL]
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), GETDATE()) AS datetime), 112) AS datetime));
    DECLARE @lot TABLE (MaKho nvarchar(50), MaHang nvarchar(50), IdLot nvarchar(50), SoLot nvarchar(50), HanDung datetime, SLTon decimal(18,4));
    INSERT INTO @lot (MaKho, MaHang, IdLot, SoLot, HanDung, SLTon)
    SELECT v.MaKho, v.MaHang, v.IdLot, MAX(v.SoLot), MAX(v.HanDung), SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1))
    FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
    WHERE ISNULL(v.IdLot, N'') <> N'' AND v.NgayLap < @Den
    GROUP BY v.MaKho, v.MaHang, v.IdLot
    HAVING SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)) > 0;
    UPDATE i
    SET IdLot = l.IdLot, SoLot = l.SoLot, HanDung = l.HanDung
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    INNER JOIN @lot l ON l.IdLot = (SELECT TOP 1 x.IdLot FROM @lot x
                                    WHERE x.MaHang = i.MaHang AND (ISNULL(NULLIF(i.MaKho, N''), a.MaKho) IS NULL OR x.MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho))
                                    ORDER BY CASE WHEN x.HanDung IS NULL THEN 1 ELSE 0 END, x.HanDung, x.IdLot)
                     AND l.MaHang = i.MaHang
    WHERE a.LoaiCT = N'HDBLe' AND ISNULL(a.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND a.NgayLap < @Den AND ISNULL(i.IdLot, N'') = N'';
END
GO

-- Stock per warehouse location kept for the location map (S01F_SoDo_VTKho deletes its rows by RowID,
-- marking Huy / UserHuy / NgayHuy).
IF OBJECT_ID(N'[dbo].[S10T_ViTri_SLTon]') IS NULL
CREATE TABLE [dbo].[S10T_ViTri_SLTon] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaKho] nvarchar(50) NULL,
    [MaViTri] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [SoLot] nvarchar(50) NULL,
    [SLTon] decimal(18,4) NULL,
    [SLCWTon] decimal(18,4) NULL,
    [NgayCapNhat] datetime NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

-- Goods ledger (lblS410_SoChiTietHH): per warehouse and goods an opening row (SLDK / TienDK at the start of @TuNgay), the movements
-- of the period (SLNhap, TienNhap, SLXuat, TienXuat, with the running balance SLLuyKe) and a closing
-- row (SLTon / TienTon), so that each column's subtotal is the goods' figure. Filters: @MaKho and
-- @MaHang (lists), @NhomHang (goods group), @MaBP (branch of the movements).
IF OBJECT_ID(N'[dbo].[S10S_BC_SoChiTietHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_SoChiTietHangHoa];
GO
CREATE PROCEDURE [dbo].[S10S_BC_SoChiTietHangHoa]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(10) = N'v',
    @User nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @NhomHang nvarchar(50) = NULL,
    @MaKho nvarchar(max) = NULL,
    @MaHang nvarchar(max) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, GETDATE()), 112) AS datetime));
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, DATEFROMPARTS(YEAR(DATEADD(day, -1, @DenNgay)), 1, 1)), 112) AS datetime);
    DECLARE @DauNam datetime = DATEFROMPARTS(YEAR(@TuNgay), 1, 1);
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N'|', N','), N' ', N'') + N',';
    CREATE TABLE #ps (MaKho nvarchar(50), MaHang nvarchar(50), NgayLap datetime, ID1 nvarchar(50), ID2 nvarchar(50), LoaiCT nvarchar(50),
                      DienGiai nvarchar(500), MaKH nvarchar(50), Seq bigint, Loai int,
                      SLNhap decimal(18,4), TienNhap decimal(18,4), SLXuat decimal(18,4), TienXuat decimal(18,4));
    INSERT INTO #ps (MaKho, MaHang, NgayLap, ID1, ID2, LoaiCT, DienGiai, MaKH, Seq, Loai, SLNhap, TienNhap, SLXuat, TienXuat)
    SELECT d.MaKho, d.MaHang, NULL, NULL, NULL, NULL, NULL, NULL, 0, 0, ISNULL(d.SoLuong, 0), ISNULL(d.ThanhTien, 0), 0, 0
    FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@TuNgay)
    UNION ALL
    SELECT v.MaKho, v.MaHang, v.NgayLap, v.ID1, v.ID2, v.LoaiCT, v.DienGiai, v.MaKH, v.Seq, CASE WHEN v.NgayLap < @TuNgay THEN 0 ELSE 1 END,
           ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0), ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienXuat, 0)
    FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
    WHERE v.NgayLap >= @DauNam AND v.NgayLap < @DenNgay AND (ISNULL(@MaBP, N'') = N'' OR v.MaBP = @MaBP);
    DELETE p FROM #ps p
    WHERE NOT ((@Kho = N',,' OR CHARINDEX(N',' + p.MaKho + N',', @Kho) > 0)
               AND (@Hang = N',,' OR CHARINDEX(N',' + p.MaHang + N',', @Hang) > 0)
               AND (ISNULL(@NhomHang, N'') = N'' OR EXISTS (SELECT 1 FROM dbo.S00T_HangHoa h WHERE h.MaHang = p.MaHang AND h.NhomHang = @NhomHang)));

    SELECT z.MaKho, TenKho = k.TenKho_V, z.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, z.NgayLap, z.ID1, z.ID2, z.LoaiCT, z.DienGiai, z.MaKH, TenKH = kh.TenKH_V,
           SLDK = CAST(z.SLDK AS decimal(18,4)), TienDK = CAST(z.TienDK AS decimal(18,4)), SLNhap = CAST(z.SLNhap AS decimal(18,4)),
           TienNhap = CAST(z.TienNhap AS decimal(18,4)), SLXuat = CAST(z.SLXuat AS decimal(18,4)), TienXuat = CAST(z.TienXuat AS decimal(18,4)),
           SLLuyKe = CAST(z.SLLuyKe AS decimal(18,4)), SLTon = CAST(z.SLTon AS decimal(18,4)), TienTon = CAST(z.TienTon AS decimal(18,4))
    FROM (
        SELECT g.MaKho, g.MaHang, NgayLap = @TuNgay, ID1 = N'', ID2 = N'', LoaiCT = N'DK', DienGiai = N'Tồn đầu kỳ', MaKH = N'', Nhom = 0, Seq = CAST(0 AS bigint),
               SLDK = g.SLDK, TienDK = g.TienDK, SLNhap = CAST(NULL AS decimal(18,4)), TienNhap = CAST(NULL AS decimal(18,4)),
               SLXuat = CAST(NULL AS decimal(18,4)), TienXuat = CAST(NULL AS decimal(18,4)), SLLuyKe = g.SLDK,
               SLTon = CAST(NULL AS decimal(18,4)), TienTon = CAST(NULL AS decimal(18,4))
        FROM (SELECT MaKho, MaHang, SLDK = SUM(CASE WHEN Loai = 0 THEN SLNhap - SLXuat ELSE 0 END), TienDK = SUM(CASE WHEN Loai = 0 THEN TienNhap - TienXuat ELSE 0 END)
              FROM #ps GROUP BY MaKho, MaHang) g
        UNION ALL
        SELECT p.MaKho, p.MaHang, p.NgayLap, p.ID1, p.ID2, p.LoaiCT, p.DienGiai, p.MaKH, 1, p.Seq, NULL, NULL, p.SLNhap, p.TienNhap, p.SLXuat, p.TienXuat,
               (SELECT SUM(q.SLNhap - q.SLXuat) FROM #ps q WHERE q.MaKho = p.MaKho AND q.MaHang = p.MaHang
                AND (q.Loai = 0 OR q.NgayLap < p.NgayLap OR (q.NgayLap = p.NgayLap AND (q.ID1 < p.ID1 OR (q.ID1 = p.ID1 AND q.Seq <= p.Seq))))),
               NULL, NULL
        FROM #ps p WHERE p.Loai = 1
        UNION ALL
        SELECT g.MaKho, g.MaHang, DATEADD(day, -1, @DenNgay), N'', N'', N'CK', N'Tồn cuối kỳ', N'', 2, 0, NULL, NULL, NULL, NULL, NULL, NULL, g.SL, g.SL, g.Tien
        FROM (SELECT MaKho, MaHang, SL = SUM(SLNhap - SLXuat), Tien = SUM(TienNhap - TienXuat) FROM #ps GROUP BY MaKho, MaHang) g
    ) z
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = z.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = z.MaKho
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = z.MaKH
    ORDER BY z.MaKho, z.MaHang, z.Nhom, z.NgayLap, z.ID1, z.Seq;
    DROP TABLE #ps;
END
GO
