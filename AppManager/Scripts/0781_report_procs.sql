-- Production order detail (S06R_ChiTietLSX, BcChiTietLSXLoader): the material lines of the production
-- orders (S06T_LenhSX_INFO / _Item) dated in the period, with the order's finished goods, its quantity,
-- what is already made (SoLuongDaSX) and what is still to make; @MaHang keeps the orders whose finished
-- goods or a material is that item (empty = all). @User is the report's user parameter.
IF OBJECT_ID(N'[dbo].[S06R_ChiTietLSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06R_ChiTietLSX];
GO
CREATE PROCEDURE [dbo].[S06R_ChiTietLSX]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SELECT o.ID1, o.ID2, o.NgayLap, o.LoaiCT, o.TrangThaiCT, o.MaBP, o.MaDMSX, o.MaKhoTP,
           o.MaTP, TenTP = CASE WHEN @lang = N'e' THEN ISNULL(tp.TenHang_E, tp.TenHang_V) ELSE tp.TenHang_V END, DVTTP = tp.DVT,
           SoLuongTP = ISNULL(o.SoLuong, 0), SoLuongDaSX = ISNULL(o.SoLuongDaSX, 0),
           SoLuongConLai = CASE WHEN ISNULL(o.SoLuong, 0) > ISNULL(o.SoLuongDaSX, 0) THEN ISNULL(o.SoLuong, 0) - ISNULL(o.SoLuongDaSX, 0) ELSE 0 END,
           i.MaNVL, TenNVL = CASE WHEN @lang = N'e' THEN ISNULL(nvl.TenHang_E, nvl.TenHang_V) ELSE nvl.TenHang_V END, i.DVTNVL,
           SoLuong = ISNULL(i.SoLuong, 0), i.KhoNVL, i.MaCD, i.GhiChu, o.MaNVLap
    FROM dbo.S06T_LenhSX_INFO o
    INNER JOIN dbo.S06T_LenhSX_Item i ON i.ID1 = o.ID1 AND i.Huy = 0
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = o.MaTP
    LEFT JOIN dbo.S00T_HangHoa nvl ON nvl.MaHang = i.MaNVL
    WHERE o.Huy = 0 AND o.NgayLap >= CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime) AND o.NgayLap < DATEADD(day, 1, CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime))
      AND (ISNULL(@MaHang, N'') = N'' OR o.MaTP = @MaHang
           OR EXISTS (SELECT 1 FROM dbo.S06T_LenhSX_Item m WHERE m.ID1 = o.ID1 AND m.Huy = 0 AND m.MaNVL = @MaHang))
    ORDER BY o.NgayLap, o.ID2, i.ID;
END
GO

-- Expected stock at @DenNgay (S07R_TonKhoDuKien, BcTonDuKienLoader): the stock on hand today (SLDK: the
-- year's opening stock and its movements on the stock vouchers, as S10S_BC_TonKhoKhaDung counts it), the
-- planned receipts due by @DenNgay (SLKeHoachN: open purchase order lines not yet invoiced, by their
-- delivery date, and the finished goods still to make on open production orders) and the planned issues
-- due by @DenNgay (SLKeHoachX: open sales order lines not yet invoiced, by their delivery date, and the
-- materials of open production orders in the share still to make); SLDuKien = SLDK + SLKeHoachN - SLKeHoachX.
IF OBJECT_ID(N'[dbo].[S07R_TonKhoDuKien]') IS NOT NULL DROP PROCEDURE [dbo].[S07R_TonKhoDuKien];
GO
CREATE PROCEDURE [dbo].[S07R_TonKhoDuKien]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @HomNay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 112) AS datetime);
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @HomNay), @HomNay);
    DECLARE @Het datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    SELECT y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT,
           SLDK = SUM(y.SLDK), SLKeHoachN = SUM(y.SLN), SLKeHoachX = SUM(y.SLX),
           SLDuKien = SUM(y.SLDK) + SUM(y.SLN) - SUM(y.SLX)
    FROM (
        SELECT d.MaHang, SLDK = ISNULL(d.SoLuong, 0), SLN = CAST(0 AS decimal(18,4)), SLX = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d
        WHERE d.Nam = YEAR(@HomNay) AND (ISNULL(@MaKho, N'') = N'' OR d.MaKho = @MaKho)
        UNION ALL
        SELECT v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), 0, 0
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @HomNay) AND (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho)
        UNION ALL
        SELECT d.MaHang, 0, ISNULL(d.SoLuong, 0) * ISNULL(qd.HeSoQD, 1) - ISNULL((SELECT SUM(b.SoLuong * ISNULL(qb.HeSoQD, 1)) FROM dbo.S03T_HoaDonMua_ITEM b
               LEFT JOIN dbo.S00T_HangHoa_DVT qb ON qb.MaHang = b.MaHang AND qb.MaDVT = b.MaDVT WHERE b.IDItem = d.ID AND b.Huy = 0), 0), 0
        FROM dbo.S03T_DonDatHangMua_ITEM d INNER JOIN dbo.S03T_DonDatHangMua_INFO o ON o.ID1 = d.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT qd ON qd.MaHang = d.MaHang AND qd.MaDVT = d.MaDVT
        WHERE o.Huy = 0 AND d.Huy = 0 AND o.NgayDong IS NULL AND ISNULL(d.NgayGiao, ISNULL(o.NgayGiao, o.NgayLap)) < @Het
          AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(d.MaKho, N''), o.MaKho) = @MaKho)
        UNION ALL
        SELECT o.MaTP, 0, ISNULL(o.SoLuong, 0) - ISNULL(o.SoLuongDaSX, 0), 0
        FROM dbo.S06T_LenhSX_INFO o
        WHERE o.Huy = 0 AND ISNULL(o.SoLuong, 0) > ISNULL(o.SoLuongDaSX, 0) AND o.NgayLap < @Het
          AND (ISNULL(@MaKho, N'') = N'' OR o.MaKhoTP = @MaKho)
        UNION ALL
        SELECT d.MaHang, 0, 0, ISNULL(d.SoLuong, 0) * ISNULL(qd.HeSoQD, 1) - ISNULL((SELECT SUM(b.SoLuong * ISNULL(qb.HeSoQD, 1)) FROM dbo.S04T_HOADONBAN_ITEM b
               LEFT JOIN dbo.S00T_HangHoa_DVT qb ON qb.MaHang = b.MaHang AND qb.MaDVT = b.MaDVT WHERE b.IDItemReft = d.ID AND b.Huy = 0), 0)
        FROM dbo.S04T_DonDatHangBan_ITEM d INNER JOIN dbo.S04T_DonDatHangBan_INFO o ON o.ID1 = d.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT qd ON qd.MaHang = d.MaHang AND qd.MaDVT = d.MaDVT
        WHERE o.Huy = 0 AND d.Huy = 0 AND ISNULL(d.NgayGiaoHang, ISNULL(o.NgayGiaoHang, o.NgayLap)) < @Het
          AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(d.MaKho, N''), o.MaKho) = @MaKho)
        UNION ALL
        SELECT i.MaNVL, 0, 0, ISNULL(i.SoLuong, 0) * (ISNULL(o.SoLuong, 0) - ISNULL(o.SoLuongDaSX, 0)) / o.SoLuong
        FROM dbo.S06T_LenhSX_Item i INNER JOIN dbo.S06T_LenhSX_INFO o ON o.ID1 = i.ID1
        WHERE o.Huy = 0 AND i.Huy = 0 AND ISNULL(o.SoLuong, 0) > ISNULL(o.SoLuongDaSX, 0) AND o.NgayLap < @Het
          AND (ISNULL(@MaKho, N'') = N'' OR i.KhoNVL = @MaKho)
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    WHERE ISNULL(@MaHang, N'') = N'' OR y.MaHang = @MaHang
    GROUP BY y.MaHang, h.TenHang_V, h.TenHang_E, h.DVT
    HAVING SUM(y.SLDK) <> 0 OR SUM(y.SLN) <> 0 OR SUM(y.SLX) <> 0
    ORDER BY y.MaHang;
END
GO
