-- Production: the material calculations and the vouchers they make.
--  * Recipes (S06T_DinhLuong: materials per unit of a product MaMon, valid NgayBD..NgayKT): their list
--    (S06S_GetList_KBDinhLuong), one product's recipe (S06S_GetData_DinhLuong, PosKhos.TinhXuatNVL), the
--    materials that the sales of a day used (S06S_TinhDinhLuong into S06T_ThanhPham, S06F_TinhDinhLuong).
--  * The material calculation from sales (BKKho "BKS06_TinhDinhLuong": S06S_TinhDinhMuc, listed by
--    S06_GetList_TinhDinhMuc, LoaiCT 'TDM') and from production orders (BkTinhMrpLoader / BKSanXuat:
--    S06S_TinhDMSX, listed by S06_GetList_MRP, LoaiCT 'LSX'): a S06T_TinhDinhLuong_INFO with one line per
--    material (SLDinhMuc per unit of the product, SLYeuCauHH = what is needed), that the issue and the
--    purchase request take over (S01S_TPXK_FTDM).
--  * The finished goods receipt of a production order (S06S_CreateVoucherNX) and the edit history of
--    the processing export (S06T_ExportGC_LichSu).
-- Vouchers made here are numbered as the program numbers them: ID1 = prefix + yyMMddHHmmssfff,
-- ID2 = prefix + yy + MM + a 5-digit sequence, the next one not yet used in the month.

-- Materials used by the sales of each day (S06F_TinhDinhLuong): per day, product MaTP sold (SLTP) and
-- material MaNVL of its recipe (DinhLuong per unit, SLNVL = SLTP * DinhLuong, issued from MaKho).
IF OBJECT_ID(N'[dbo].[S06T_ThanhPham]') IS NULL
CREATE TABLE [dbo].[S06T_ThanhPham] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [NgayLap] datetime NULL,
    [MaTP] nvarchar(50) NULL,
    [DVTTP] nvarchar(50) NULL,
    [SLTP] decimal(18,4) NULL,
    [MaNVL] nvarchar(50) NULL,
    [DVTNVL] nvarchar(50) NULL,
    [DinhLuong] decimal(18,4) NULL,
    [SLNVL] decimal(18,4) NULL,
    [MaKho] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Edits of the processing export grid (ExportGiaCongRepository): one row per changed cell.
IF OBJECT_ID(N'[dbo].[S06T_ExportGC_LichSu]') IS NULL
CREATE TABLE [dbo].[S06T_ExportGC_LichSu] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ItemID] bigint NULL,
    [ID1] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [TenTruong] nvarchar(100) NULL,
    [GiaTriCu] nvarchar(500) NULL,
    [GiaTriMoi] nvarchar(500) NULL,
    [UserName] nvarchar(50) NULL,
    [MayTinh] nvarchar(100) NULL,
    [NgaySua] datetime NULL
);
GO

-- The recipe of product @MaMon valid today: the materials with names, units and warehouses.
IF OBJECT_ID(N'[dbo].[S06S_GetData_DinhLuong]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetData_DinhLuong];
GO
CREATE PROCEDURE [dbo].[S06S_GetData_DinhLuong]
    @MaMon nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 112) AS datetime);
    SELECT dl.ID, dl.MaMon, dl.DVTMon, dl.MaNVL,
           TenNVL = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           MaDVT = ISNULL(NULLIF(dl.DVTNVL, N''), h.DVT), dl.DVTNVL, TenDVT = ISNULL(d.TenDVT, ISNULL(NULLIF(dl.DVTNVL, N''), h.DVT)),
           dl.DinhLuong, dl.MaKho, TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           dl.NgayBD, dl.NgayKT
    FROM dbo.S06T_DinhLuong dl
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = dl.MaNVL
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = ISNULL(NULLIF(dl.DVTNVL, N''), h.DVT)
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = dl.MaKho
    WHERE dl.MaMon = @MaMon AND (dl.NgayBD IS NULL OR dl.NgayBD <= @Nay) AND (dl.NgayKT IS NULL OR dl.NgayKT >= @Nay)
    ORDER BY dl.ID;
END
GO

-- The recipes declared (S06F_BK_KBDinhLuong, ColID MaMon): one row per product and material.
IF OBJECT_ID(N'[dbo].[S06S_GetList_KBDinhLuong]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetList_KBDinhLuong];
GO
CREATE PROCEDURE [dbo].[S06S_GetList_KBDinhLuong]
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT dl.ID, dl.MaMon, TenMon = CASE WHEN @lang = N'e' THEN ISNULL(m.TenHang_E, m.TenHang_V) ELSE m.TenHang_V END,
           DVTMon = ISNULL(NULLIF(dl.DVTMon, N''), m.DVT), dl.MaNVL,
           TenNVL = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVTNVL = ISNULL(NULLIF(dl.DVTNVL, N''), h.DVT), dl.DinhLuong, dl.MaKho, TenKho = k.TenKho_V, dl.NgayBD, dl.NgayKT,
           SoNVL = (SELECT COUNT(*) FROM dbo.S06T_DinhLuong x WHERE x.MaMon = dl.MaMon)
    FROM dbo.S06T_DinhLuong dl
    LEFT JOIN dbo.S00T_HangHoa m ON m.MaHang = dl.MaMon
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = dl.MaNVL
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = dl.MaKho
    ORDER BY dl.MaMon, dl.ID;
END
GO

-- Materials that the sales invoices of @TuNgay..@DenNgay used, per day: the days are computed again
-- (their rows of S06T_ThanhPham replaced) from the invoice lines and the recipes valid that day.
IF OBJECT_ID(N'[dbo].[S06S_TinhDinhLuong]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_TinhDinhLuong];
GO
CREATE PROCEDURE [dbo].[S06S_TinhDinhLuong]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), @Tu, 112)) AS datetime));
    DELETE FROM dbo.S06T_ThanhPham WHERE NgayLap >= @Tu AND NgayLap < @Den;
    INSERT INTO dbo.S06T_ThanhPham (NgayLap, MaTP, DVTTP, SLTP, MaNVL, DVTNVL, DinhLuong, SLNVL, MaKho, NguoiTao, NgayTao)
    SELECT s.Ngay, s.MaHang, MAX(s.MaDVT), SUM(s.SL), dl.MaNVL, MAX(dl.DVTNVL), MAX(dl.DinhLuong), SUM(s.SL) * MAX(dl.DinhLuong), MAX(dl.MaKho),
           NULL, GETDATE()
    FROM (
        SELECT Ngay = CAST(CONVERT(nvarchar(10), a.NgayLap, 112) AS datetime), i.MaHang, i.MaDVT, SL = ISNULL(i.SoLuong, 0)
        FROM dbo.S04T_HOADONBAN_ITEM i
        INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
        WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
    ) s
    INNER JOIN dbo.S06T_DinhLuong dl ON dl.MaMon = s.MaHang
        AND (dl.NgayBD IS NULL OR dl.NgayBD <= s.Ngay) AND (dl.NgayKT IS NULL OR dl.NgayKT >= s.Ngay)
    GROUP BY s.Ngay, s.MaHang, dl.MaNVL;
END
GO

-- The material calculations from sales (LoaiCT 'TDM') of the period, with the number of invoices and
-- of material lines, and the issue made from them.
IF OBJECT_ID(N'[dbo].[S06_GetList_TinhDinhMuc]') IS NOT NULL DROP PROCEDURE [dbo].[S06_GetList_TinhDinhMuc];
GO
CREATE PROCEDURE [dbo].[S06_GetList_TinhDinhMuc]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.ID1, a.ID2, ID = a.ID1, a.NgayLap, a.TuNgay, a.DenNgay, a.LoaiCT, a.TrangThaiCT, a.MaTP, a.SLSanXuat,
           a.GhiSo, a.TaoPhieuXNVL, a.GhiChu, a.MaNVLap, TenNVLap = nv.TenKH_V, a.UserID,
           SoHoaDon = (SELECT COUNT(*) FROM dbo.S00T_LinkChungTu l WHERE l.FID1 = a.ID1 AND ISNULL(l.Huy, 0) = 0),
           SoNVL = (SELECT COUNT(*) FROM dbo.S06T_TinhDinhLuong_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0),
           PhieuXuat = (SELECT MAX(x.ID2) FROM dbo.S01T_PhieuNXCKho_INFO x WHERE x.ID1Ref = a.ID1 AND x.Huy = 0)
    FROM dbo.S06T_TinhDinhLuong_INFO a
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    WHERE a.Huy = 0 AND ISNULL(a.LoaiCT, N'TDM') = N'TDM'
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Material calculation from sales. @Type 0 (@ID1 empty): a new calculation of the sales invoices of
-- @TuNgay..@DenNgay (of goods @MaHang when given) that no live calculation has taken: per product sold
-- and material of its recipe, SLDinhMuc = the recipe's quantity per unit and SLYeuCauHH = quantity
-- sold * SLDinhMuc; the invoices are linked to it (S00T_LinkChungTu, FID1 = the calculation); posted
-- when @AutoGS; with @TaoPhieuXNVL the material issue (LoaiCT 'XNVL', ID1Ref = the calculation) is made
-- too. @Type 1 posts the calculation @ID1 (GhiSo = 1), @Type 2 takes the posting back.
IF OBJECT_ID(N'[dbo].[S06S_TinhDinhMuc]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_TinhDinhMuc];
GO
CREATE PROCEDURE [dbo].[S06S_TinhDinhMuc]
    @ID1 nvarchar(50) = N'',
    @AutoGS bit = 0,
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaHang nvarchar(50) = N'',
    @TaoPhieuXNVL bit = 0,
    @MaNVLap nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#Ban') IS NOT NULL DROP TABLE #Ban;
    IF ISNULL(@Type, 0) = 1
    BEGIN
        UPDATE dbo.S06T_TinhDinhLuong_INFO SET GhiSo = 1 WHERE ID1 = @ID1;
        RETURN;
    END
    IF ISNULL(@Type, 0) = 2
    BEGIN
        UPDATE dbo.S06T_TinhDinhLuong_INFO SET GhiSo = 0 WHERE ID1 = @ID1;
        RETURN;
    END

    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), @Tu, 112)) AS datetime));
    DECLARE @Nay datetime = GETDATE();
    DECLARE @Stamp nvarchar(20) = RIGHT(CONVERT(nvarchar(8), @Nay, 112), 6) + REPLACE(CONVERT(nvarchar(8), @Nay, 108), N':', N'')
                                  + RIGHT(N'000' + CAST(DATEPART(millisecond, @Nay) AS nvarchar(3)), 3);

    SELECT a.ID1, a.ID2, a.LoaiCT, a.NgayLap, i.MaHang, i.MaDVT, SL = ISNULL(i.SoLuong, 0)
    INTO #Ban
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND EXISTS (SELECT 1 FROM dbo.S06T_DinhLuong dl WHERE dl.MaMon = i.MaHang)
      AND NOT EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu l INNER JOIN dbo.S06T_TinhDinhLuong_INFO t ON t.ID1 = l.FID1
                      WHERE l.TID1 = a.ID1 AND ISNULL(l.Huy, 0) = 0 AND t.Huy = 0);
    IF NOT EXISTS (SELECT 1 FROM #Ban) RETURN;

    DECLARE @ID1Moi nvarchar(50) = N'TDM' + @Stamp;
    DECLARE @Ky nvarchar(10) = N'TDM' + SUBSTRING(CONVERT(nvarchar(8), @Nay, 112), 3, 4);
    DECLARE @So int = 1 + (SELECT COUNT(*) FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID2 LIKE @Ky + N'%');
    WHILE EXISTS (SELECT 1 FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID2 = @Ky + RIGHT(N'00000' + CAST(@So AS nvarchar(10)), 5)) SET @So = @So + 1;
    DECLARE @ID2Moi nvarchar(50) = @Ky + RIGHT(N'00000' + CAST(@So AS nvarchar(10)), 5);

    INSERT INTO dbo.S06T_TinhDinhLuong_INFO (ID1, ID2, NgayLap, TuNgay, DenNgay, LoaiCT, MaTP, SLSanXuat, GhiChu, MaNVLap, NgayHT, TaoPhieuXNVL, GhiSo, Huy)
    VALUES (@ID1Moi, @ID2Moi, @Tu, @Tu, DATEADD(day, -1, @Den), N'TDM', NULLIF(@MaHang, N''), (SELECT SUM(SL) FROM #Ban),
            N'Tính định mức từ hóa đơn bán ' + CONVERT(nvarchar(10), @Tu, 103) + N' - ' + CONVERT(nvarchar(10), DATEADD(day, -1, @Den), 103),
            NULLIF(@MaNVLap, N''), @Nay, ISNULL(@TaoPhieuXNVL, 0), ISNULL(@AutoGS, 0), 0);

    INSERT INTO dbo.S06T_TinhDinhLuong_ITEM (ID1, ID2, MaTP, DVTTP, MaNVL, DVTNVL, KhoNVL, SLDinhMuc, SLYeuCauHH, Huy)
    SELECT @ID1Moi, @ID2Moi, b.MaHang, MAX(b.MaDVT), dl.MaNVL, MAX(ISNULL(NULLIF(dl.DVTNVL, N''), h.DVT)), MAX(dl.MaKho),
           MAX(dl.DinhLuong), SUM(b.SL) * MAX(dl.DinhLuong), 0
    FROM #Ban b
    INNER JOIN dbo.S06T_DinhLuong dl ON dl.MaMon = b.MaHang
        AND (dl.NgayBD IS NULL OR dl.NgayBD <= b.NgayLap) AND (dl.NgayKT IS NULL OR dl.NgayKT >= CAST(CONVERT(nvarchar(10), b.NgayLap, 112) AS datetime))
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = dl.MaNVL
    GROUP BY b.MaHang, dl.MaNVL
    ORDER BY b.MaHang, dl.MaNVL;

    INSERT INTO dbo.S00T_LinkChungTu (FID1, FID2, FLoai, TID1, TID2, TLoai, NgayHT, GhiChu, Huy)
    SELECT DISTINCT @ID1Moi, @ID2Moi, N'TDM', b.ID1, b.ID2, b.LoaiCT, @Nay, N'Tính định mức', 0
    FROM #Ban b;

    IF ISNULL(@TaoPhieuXNVL, 0) = 1
    BEGIN
        DECLARE @KyX nvarchar(10) = ISNULL((SELECT TOP 1 KyHieu FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuXuatKho'), N'PXK') + SUBSTRING(CONVERT(nvarchar(8), @Nay, 112), 3, 4);
        DECLARE @SoX int = 1 + (SELECT COUNT(*) FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID2 LIKE @KyX + N'%');
        WHILE EXISTS (SELECT 1 FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID2 = @KyX + RIGHT(N'00000' + CAST(@SoX AS nvarchar(10)), 5)) SET @SoX = @SoX + 1;
        DECLARE @ID1X nvarchar(50) = N'XNVL' + @Stamp;
        INSERT INTO dbo.S01T_PhieuNXCKho_INFO (ID1, ID2, LoaiCT, LoaiNX, NgayLap, NgayHT, KhoXuat, MaNVLap, TongSL, GhiChu, ID1Ref, ID2Ref, Huy, NgayTao)
        SELECT @ID1X, @KyX + RIGHT(N'00000' + CAST(@SoX AS nvarchar(10)), 5), N'XNVL', 1, @Tu, @Nay,
               (SELECT TOP 1 i.KhoNVL FROM dbo.S06T_TinhDinhLuong_ITEM i WHERE i.ID1 = @ID1Moi AND ISNULL(i.KhoNVL, N'') <> N'' ORDER BY i.ID),
               NULLIF(@MaNVLap, N''), (SELECT SUM(i.SLYeuCauHH) FROM dbo.S06T_TinhDinhLuong_ITEM i WHERE i.ID1 = @ID1Moi),
               N'Xuất kho cho ' + @ID2Moi, @ID1Moi, @ID2Moi, 0, @Nay;
        INSERT INTO dbo.S01T_PhieuNXCKho_ITEM (ID1, RowOrder, LoaiNX, MaHang, MaBienThe, MaDVT, MaKho, SoLuong, MaTP, DVTTP, ID1TDM, IDTDM, ID1Ref, ID2Ref, IDItemReft, Huy)
        SELECT @ID1X, ROW_NUMBER() OVER (ORDER BY i.ID), 1, i.MaNVL, i.MaNVL, i.DVTNVL, i.KhoNVL, i.SLYeuCauHH, i.MaTP, i.DVTTP,
               i.ID1, i.ID, @ID1Moi, @ID2Moi, i.ID, 0
        FROM dbo.S06T_TinhDinhLuong_ITEM i WHERE i.ID1 = @ID1Moi;
    END
END
GO

-- Material calculation of production (MRP). With @MaHang and @SLSanXuat: one calculation of product
-- @MaHang for that quantity from its latest live bill of materials. Otherwise one calculation per
-- live production order of @TuNgay..@DenNgay, or the order @ID1 alone when given (of product
-- @MaHang when given), that has none yet, for
-- what is left to produce (SoLuong - SoLuongDaSX): from the order's own material lines when it has
-- them (their quantities are for the whole order), else from its bill of materials MaDMSX (its lines
-- are for the bill's SoLuong). SLDinhMuc = material per unit of product, SLYeuCauHH = SLDinhMuc *
-- quantity to produce.
IF OBJECT_ID(N'[dbo].[S06S_TinhDMSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_TinhDMSX];
GO
CREATE PROCEDURE [dbo].[S06S_TinhDMSX]
    @ID1 nvarchar(50) = N'',
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaHang nvarchar(50) = N'',
    @SLSanXuat nvarchar(50) = N'',
    @UserID nvarchar(50) = N'',
    @MaNVLap nvarchar(50) = N'',
    @Type int = 0,
    @LoaiCT nvarchar(50) = N'LSX'
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#Lenh') IS NOT NULL DROP TABLE #Lenh;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), @Tu, 112)) AS datetime));
    DECLARE @SL decimal(18,4) = CASE WHEN ISNUMERIC(ISNULL(@SLSanXuat, N'')) = 1 THEN CAST(@SLSanXuat AS decimal(18,4)) ELSE 0 END;
    DECLARE @Nay datetime = GETDATE();
    DECLARE @Ky nvarchar(10) = N'TDM' + SUBSTRING(CONVERT(nvarchar(8), @Nay, 112), 3, 4);
    DECLARE @So int = 1 + (SELECT COUNT(*) FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID2 LIKE @Ky + N'%');

    -- The orders (or the one product) to calculate: key, product, quantity and where the materials come from.
    CREATE TABLE #Lenh (Dong int IDENTITY(1,1), ID1LSX nvarchar(50), ID2LSX nvarchar(50), MaTP nvarchar(50), DVTTP nvarchar(50),
                        SLSX decimal(18,4), SLLenh decimal(18,4), MaDMSX nvarchar(50), CoDong int, MaBP nvarchar(50), MaKH nvarchar(50));
    IF ISNULL(@MaHang, N'') <> N'' AND @SL > 0
        INSERT INTO #Lenh (ID1LSX, ID2LSX, MaTP, DVTTP, SLSX, SLLenh, MaDMSX, CoDong, MaBP, MaKH)
        SELECT NULL, NULL, @MaHang, h.DVT, @SL, @SL,
               (SELECT TOP 1 d.ID1 FROM dbo.S06T_DinhMuc_INFO d WHERE d.MaTP = @MaHang AND d.Huy = 0 ORDER BY d.NgayLap DESC, d.ID1 DESC), 0, NULL, NULL
        FROM dbo.S00T_HangHoa h WHERE h.MaHang = @MaHang;
    ELSE
        INSERT INTO #Lenh (ID1LSX, ID2LSX, MaTP, DVTTP, SLSX, SLLenh, MaDMSX, CoDong, MaBP, MaKH)
        SELECT l.ID1, l.ID2, l.MaTP, h.DVT, ISNULL(l.SoLuong, 0) - ISNULL(l.SoLuongDaSX, 0), ISNULL(l.SoLuong, 0),
               ISNULL(NULLIF(l.MaDMSX, N''), (SELECT TOP 1 d.ID1 FROM dbo.S06T_DinhMuc_INFO d WHERE d.MaTP = l.MaTP AND d.Huy = 0 ORDER BY d.NgayLap DESC, d.ID1 DESC)),
               CASE WHEN EXISTS (SELECT 1 FROM dbo.S06T_LenhSX_Item x WHERE x.ID1 = l.ID1 AND x.Huy = 0) THEN 1 ELSE 0 END,
               l.MaBP, (SELECT TOP 1 o.MaKH FROM dbo.S04T_DonDatHangBan_INFO o WHERE o.ID1 = ISNULL(NULLIF(l.ID1Reft, N''), l.ID1Ref))
        FROM dbo.S06T_LenhSX_INFO l
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = l.MaTP
        WHERE l.Huy = 0 AND (l.ID1 = @ID1 OR (ISNULL(@ID1, N'') = N'' AND l.NgayLap >= @Tu AND l.NgayLap < @Den))
          AND (ISNULL(@MaHang, N'') = N'' OR l.MaTP = @MaHang)
          AND ISNULL(l.SoLuong, 0) - ISNULL(l.SoLuongDaSX, 0) > 0
          AND NOT EXISTS (SELECT 1 FROM dbo.S06T_TinhDinhLuong_INFO t WHERE t.ID1LSX = l.ID1 AND t.Huy = 0)
        ORDER BY l.NgayLap, l.ID2;

    DECLARE @i int = 1, @n int = (SELECT COUNT(*) FROM #Lenh);
    WHILE @i <= @n
    BEGIN
        WHILE EXISTS (SELECT 1 FROM dbo.S06T_TinhDinhLuong_INFO WHERE ID2 = @Ky + RIGHT(N'00000' + CAST(@So AS nvarchar(10)), 5)) SET @So = @So + 1;
        DECLARE @ID1Moi nvarchar(50) = N'TDM' + RIGHT(CONVERT(nvarchar(8), @Nay, 112), 6) + REPLACE(CONVERT(nvarchar(8), @Nay, 108), N':', N'')
                                       + RIGHT(N'000' + CAST(DATEPART(millisecond, @Nay) AS nvarchar(3)), 3) + N'_' + CAST(@i AS nvarchar(10));
        DECLARE @ID2Moi nvarchar(50) = @Ky + RIGHT(N'00000' + CAST(@So AS nvarchar(10)), 5);

        INSERT INTO dbo.S06T_TinhDinhLuong_INFO (ID1, ID2, NgayLap, TuNgay, DenNgay, LoaiCT, MaBP, ID1LSX, ID2LSX, MaTP, DVTTP, SLSanXuat, MaKH,
                                                 GhiChu, MaNVLap, UserID, NgayHT, TaoPhieuXNVL, GhiSo, Huy)
        SELECT @ID1Moi, @ID2Moi, @Nay, @Tu, DATEADD(day, -1, @Den), ISNULL(NULLIF(@LoaiCT, N''), N'LSX'), l.MaBP, l.ID1LSX, l.ID2LSX, l.MaTP, l.DVTTP,
               l.SLSX, l.MaKH, N'Nhu cầu nguyên vật liệu' + ISNULL(N' cho ' + l.ID2LSX, N''), NULLIF(@MaNVLap, N''), NULLIF(@UserID, N''), @Nay, 0, 0, 0
        FROM #Lenh l WHERE l.Dong = @i;

        INSERT INTO dbo.S06T_TinhDinhLuong_ITEM (ID1, ID2, ID1LSX, ID2LSX, MaTP, DVTTP, MaNVL, DVTNVL, KhoNVL, SLDinhMuc, SLYeuCauHH, MaKH, Huy)
        SELECT @ID1Moi, @ID2Moi, l.ID1LSX, l.ID2LSX, l.MaTP, l.DVTTP, x.MaNVL, MAX(x.DVTNVL), MAX(x.KhoNVL),
               SUM(x.SoLuong) / l.SLLenh, SUM(x.SoLuong) / l.SLLenh * l.SLSX, l.MaKH, 0
        FROM #Lenh l INNER JOIN dbo.S06T_LenhSX_Item x ON x.ID1 = l.ID1LSX AND x.Huy = 0
        WHERE l.Dong = @i AND l.CoDong = 1 AND l.SLLenh > 0
        GROUP BY l.ID1LSX, l.ID2LSX, l.MaTP, l.DVTTP, l.SLLenh, l.SLSX, l.MaKH, x.MaNVL;

        INSERT INTO dbo.S06T_TinhDinhLuong_ITEM (ID1, ID2, ID1LSX, ID2LSX, MaTP, DVTTP, MaNVL, DVTNVL, KhoNVL, SLDinhMuc, SLYeuCauHH, MaKH, Huy)
        SELECT @ID1Moi, @ID2Moi, l.ID1LSX, l.ID2LSX, l.MaTP, l.DVTTP, x.MaNVL, MAX(x.DVTNVL), MAX(x.KhoNVL),
               SUM(x.SoLuong) / MAX(d.SoLuong), SUM(x.SoLuong) / MAX(d.SoLuong) * l.SLSX, l.MaKH, 0
        FROM #Lenh l
        INNER JOIN dbo.S06T_DinhMuc_INFO d ON d.ID1 = l.MaDMSX AND ISNULL(d.SoLuong, 0) > 0
        INNER JOIN dbo.S06T_DinhMuc_Item x ON x.ID1 = d.ID1 AND x.Huy = 0
        WHERE l.Dong = @i AND l.CoDong = 0
        GROUP BY l.ID1LSX, l.ID2LSX, l.MaTP, l.DVTTP, l.SLSX, l.MaKH, x.MaNVL;

        SET @So = @So + 1;
        SET @i = @i + 1;
    END
END
GO

-- The finished goods receipt of production order @ID1 ("Tạo nhập thành phẩm", S01F_PhieuNhapKho.PTP_LSX):
-- one line of its product for what is left to produce (SoLuong - SoLuongDaSX) into its warehouse
-- MaKhoTP; ID1 / ID2 are the order's (the receipt lines refer to it), ID1Ref / ID2Ref its sales order.
IF OBJECT_ID(N'[dbo].[S06S_CreateVoucherNX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_CreateVoucherNX];
GO
CREATE PROCEDURE [dbo].[S06S_CreateVoucherNX]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT l.ID1, l.ID2, MaHang = l.MaTP, MaBienThe = l.MaTP,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, TenHang2 = h.TenHang_V,
           DVT = h.DVT, MaDVT = h.DVT, TenDVT = ISNULL(d.TenDVT, h.DVT), MaKho = l.MaKhoTP, KhoNhap = l.MaKhoTP, TenKho = k.TenKho_V,
           SoLuong = ISNULL(l.SoLuong, 0) - ISNULL(l.SoLuongDaSX, 0), SoLuongLenh = l.SoLuong, l.SoLuongDaSX,
           MaTP = l.MaTP, DVTTP = h.DVT, ID1LSX = l.ID1, ID2LSX = l.ID2,
           ID1Ref = ISNULL(NULLIF(l.ID1Reft, N''), l.ID1Ref), ID2Ref = l.ID2Ref, IDItemReft = CAST(NULL AS bigint),
           NgayGiao = l.NgayHT, NgayXuatXuong = GETDATE(),
           QuyTrinhSX = (SELECT TOP 1 q.ID1 FROM dbo.S06T_QuyTrinhSX_INFO q WHERE q.MaTP = l.MaTP AND q.Huy = 0 ORDER BY q.NgayLap DESC),
           GiaVon = CAST(0 AS decimal(18,4)), ThanhTien = CAST(0 AS decimal(18,4))
    FROM dbo.S06T_LenhSX_INFO l
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = l.MaTP
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = h.DVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = l.MaKhoTP
    WHERE l.ID1 = @ID1 AND l.Huy = 0 AND ISNULL(l.SoLuong, 0) - ISNULL(l.SoLuongDaSX, 0) > 0;
END
GO
