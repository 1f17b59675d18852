-- Goods data and prices that a document line takes, and the jobs that write prices. Callers: the goods pickers of the sales, purchase and stock
-- documents (HangHoaBanLookup, LookupHangHoaBan / BanLe / Mua, BarcodeMuaLookup, HangHoaIsBanSis,
-- S04F_HoaDonBanSiAuto: S00S_GetDataHangHoaGia; ExtLookup.LookupDataHangHoa, S07F_KhuyenMaiMaHang:
-- S00S_GetDataHangHoa; the scan boxes of S04F_HoaDonBanSi / S03F_HoaDonMuaHang:
-- GetDataHangHoaByBarCode), the price on a quantity change (PosUIHelper / HangHoaBanRowBinder
-- .CapNhatGia: S00S_GetGiaBan), the provisional cost of the lines (BindGiaVonTamTinh:
-- S00S_GetGiaVonTamTinh), the price-list form (BangGiaRepository, S00F_ImportBangGiaOld,
-- ImportBangGiaTemplate), the goods card (S00F_HangHoa: S00S_UpdateGia_FromHangHoa), the purchase
-- invoice and stock receipt (S00S_UpdateGia_FromNhapKho, DanhMucs.UpdateHSQDCW) and the scheduler
-- (UpdateGiaGanNhat). Price lists: S00T_DMGiaBan_Info (LoaiBG 0 wholesale, 1 retail, 2 purchase,
-- 4 freight; MaBGMacDinh = the default of its kind) and S00T_DMGiaBan_Item (Gia1 = the price of a
-- goods code and unit). Stock and cost follow 0670: S00T_DKTonKho of the year + S10V_NhapXuatKho.

-- The goods row a document line takes (the shape of LookupHangHoaSetup's product query): goods in
-- use and their colour/size variants (Code = the variant code, else the goods code) with the price
-- of list @MaBG (else the default list of kind @LoaiBG) for the base unit: GiaBanSi (Gia2 for a
-- catch-weight price model), GiaDVTCB, GiaDVTCW. @strFilter narrows by code, barcode or name ('%'
-- wildcards as the pickers send them).
IF OBJECT_ID(N'[dbo].[S00S_GetDataHangHoaGia]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetDataHangHoaGia];
GO
CREATE PROCEDURE [dbo].[S00S_GetDataHangHoaGia]
    @MaBG nvarchar(50) = N'',
    @LoaiBG int = 0,
    @lang nvarchar(10) = N'v',
    @strFilter nvarchar(250) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @strFilter = ISNULL(@strFilter, N'');
    IF ISNULL(@MaBG, N'') = N''
        SELECT TOP 1 @MaBG = MaBG FROM dbo.S00T_DMGiaBan_Info
        WHERE LoaiBG = CAST(ISNULL(@LoaiBG, 0) AS nvarchar(50)) AND SuDung = 1 AND Huy = 0
        ORDER BY MaBGMacDinh DESC, MaBG;
    SELECT Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           Code = x.Code, h.MaHang, MaBienThe = x.Code, MaBarCode = h.MaHang2, h.DVT, MaDVT = h.DVT,
           TenMau = ISNULL(m.TenMau, N''), TenSize = ISNULL(s.TenSize, N''), MaMau = x.MauSac, MaSize = x.[Size],
           h.MaDVTCW, HSQDCW = ISNULL(h.HSQDCW, 0), h.NhomHang, h.QuiCach,
           IsAutoLot = ISNULL(h.IsAutoLot, n.IsAutoLot),
           DoDai = ISNULL(h.ChieuDai, 0), DoRong = ISNULL(h.ChieuRong, 0), DoDay = ISNULL(h.ChieuDay, 0),
           MoHinhGia = COALESCE(h.MoHinhGia, n.MoHinhGia, 0), h.MoTa,
           MaKho = ISNULL(h.WarehouseID, n.WarehouseID),
           CongThuc = COALESCE(NULLIF(x.CongThuc, N''), NULLIF(h.CongThuc, N''), n.CongThuc),
           GiaBanSi = CASE WHEN COALESCE(h.MoHinhGia, n.MoHinhGia, 0) <> 0 THEN COALESCE(g.Gia2, gp.Gia2, 0) ELSE COALESCE(g.Gia1, gp.Gia1, 0) END,
           GiaDVTCW = COALESCE(g.Gia2, gp.Gia2, 0),
           GiaDVTCB = COALESCE(g.Gia1, gp.Gia1, 0),
           MaBG = @MaBG, TenDVT = ISNULL(d.TenDVT, h.DVT), h.ViTriKho, h.SoNgayBH, h.IsDV, h.TinhTonKho
    FROM (
        SELECT Code = h0.MaHang, MaHang = h0.MaHang, MauSac = CAST(NULL AS nvarchar(50)), [Size] = CAST(NULL AS nvarchar(50)), CongThuc = CAST(NULL AS nvarchar(250))
        FROM dbo.S00T_HangHoa h0
        UNION ALL
        SELECT t.MaBienThe, t.MaHang, t.MauSac, t.[Size], t.CongThuc
        FROM dbo.S00T_HangHoa_Detail t
        WHERE ISNULL(t.MaBienThe, N'') <> N'' AND t.MaBienThe <> t.MaHang
    ) x
    INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_MauSac m ON m.MaMau = x.MauSac
    LEFT JOIN dbo.S00T_Size s ON s.MaSize = x.[Size]
    LEFT JOIN dbo.S00T_DMGiaBan_Item g ON g.MaBG = @MaBG AND g.MaHang = x.Code AND g.MaDVT = h.DVT AND g.Huy = 0
    LEFT JOIN dbo.S00T_DMGiaBan_Item gp ON gp.MaBG = @MaBG AND gp.MaHang = x.MaHang AND gp.MaDVT = h.DVT AND gp.Huy = 0 AND x.Code <> x.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = h.DVT
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
      AND (@strFilter = N'' OR x.Code = REPLACE(@strFilter, N'%', N'') OR x.Code LIKE @strFilter
           OR h.MaHang2 LIKE @strFilter OR h.TenHang_V LIKE @strFilter)
    ORDER BY CASE WHEN x.Code = REPLACE(@strFilter, N'%', N'') THEN 0 ELSE 1 END, x.Code;
END
GO

-- One goods row by scanned code (S04F_HoaDonBanSi, S03F_HoaDonMuaHang take Rows[0]): @Type 1 matches
-- the barcode (MaHang2), @Type 0 the goods or variant code; the row of S00S_GetDataHangHoaGia for
-- that code comes first, priced from the default wholesale list (the scan box applies its own list).
IF OBJECT_ID(N'[dbo].[GetDataHangHoaByBarCode]') IS NOT NULL DROP PROCEDURE [dbo].[GetDataHangHoaByBarCode];
GO
CREATE PROCEDURE [dbo].[GetDataHangHoaByBarCode]
    @MaHang nvarchar(100),
    @lang nvarchar(10) = N'v',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ma nvarchar(100) = LTRIM(RTRIM(ISNULL(@MaHang, N'')));
    DECLARE @Code nvarchar(50) = NULL;
    IF @Type = 1
        SELECT TOP 1 @Code = MaHang FROM dbo.S00T_HangHoa WHERE MaHang2 = @Ma AND @Ma <> N'' AND ISNULL(Huy, 0) = 0 AND SuDung = 1 ORDER BY MaHang;
    ELSE IF EXISTS (SELECT 1 FROM dbo.S00T_HangHoa WHERE MaHang = @Ma AND ISNULL(Huy, 0) = 0 AND SuDung = 1)
         OR EXISTS (SELECT 1 FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe = @Ma)
        SET @Code = @Ma;
    IF ISNULL(@Code, N'') = N'' RETURN;
    EXEC dbo.S00S_GetDataHangHoaGia N'', 0, @lang, @Code;
END
GO

-- Goods and variants for the plain goods pickers (ExtLookup.LookupDataHangHoa, the promotion lines of
-- S07F_KhuyenMaiMaHang): Code, Name, DVT / MaDVT (base unit) and the stock on hand now (SLTon) in
-- warehouse @KhoHang or in all. @Type 0 = goods in use, 1 = all goods; @strFilter as the pickers send it.
IF OBJECT_ID(N'[dbo].[S00S_GetDataHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetDataHangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_GetDataHangHoa]
    @KhoHang nvarchar(50) = N'',
    @Type int = 0,
    @lang nvarchar(10) = N'v',
    @strFilter nvarchar(250) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nay datetime = GETDATE();
    DECLARE @DauNam datetime = CAST(CAST(YEAR(@Nay) AS nvarchar(4)) + N'-01-01' AS datetime);
    SET @strFilter = ISNULL(@strFilter, N'');
    SET @KhoHang = ISNULL(@KhoHang, N'');
    SELECT Code = x.Code, Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.MaHang, MaBienThe = x.Code, DVT = h.DVT, MaDVT = h.DVT, TenDVT = ISNULL(d.TenDVT, h.DVT), h.NhomHang,
           MaKho = h.WarehouseID, h.MaDVTCW, HSQDCW = ISNULL(h.HSQDCW, 0),
           SLTon = ISNULL((SELECT SUM(t.SL) FROM (
                       SELECT SL = ISNULL(k.SoLuong, 0), k.MaKho FROM dbo.S00T_DKTonKho k WHERE k.Nam = YEAR(@Nay) AND k.MaHang = h.MaHang
                       UNION ALL
                       SELECT (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), v.MaKho FROM dbo.S10V_NhapXuatKho v
                       LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                       WHERE v.MaHang = h.MaHang AND v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @Nay)) t
                   WHERE @KhoHang = N'' OR t.MaKho = @KhoHang), 0)
    FROM (
        SELECT Code = h0.MaHang, MaHang = h0.MaHang FROM dbo.S00T_HangHoa h0
        UNION ALL
        SELECT t.MaBienThe, t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE ISNULL(t.MaBienThe, N'') <> N'' AND t.MaBienThe <> t.MaHang
    ) x
    INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = h.DVT
    WHERE (ISNULL(@Type, 0) <> 0 OR (ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1))
      AND (@strFilter = N'' OR x.Code = REPLACE(@strFilter, N'%', N'') OR x.Code LIKE @strFilter
           OR h.MaHang2 LIKE @strFilter OR h.TenHang_V LIKE @strFilter)
    ORDER BY x.Code;
END
GO

-- Selling price of one line for customer @MaKH (PosUIHelper / HangHoaBanRowBinder.CapNhatGia when the
-- quantity changes): the item-promotion price (S07T_KhuyenMai_MaHang with UpdateGia) of a promotion
-- in force today for this customer (ApDungKM ALL, or KH / NKH listed in S07T_KhuyenMai_KhachHang),
-- for the goods or variant @MaHang, unit @MaDVT and processing type @LoaiGC, whose band TuGiaTri..
-- DenGiaTri of column @ColApDungGT holds @SoLuong (lines without a band always apply); else the price
-- of the customer's price list (S00T_KhachHang.MaBG, else the default wholesale list) for the code and
-- unit (the goods' own line for a variant without one). One row: GiaBan, MaBG, ID1KM.
IF OBJECT_ID(N'[dbo].[S00S_GetGiaBan]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetGiaBan];
GO
CREATE PROCEDURE [dbo].[S00S_GetGiaBan]
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50),
    @MaDVT nvarchar(50) = N'',
    @MaMau nvarchar(50) = N'',
    @MaSize nvarchar(50) = N'',
    @SoLuong float = 0,
    @LoaiGC nvarchar(50) = N'',
    @ColApDungGT nvarchar(50) = N'SoLuong'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Goc nvarchar(50) = ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe = @MaHang), @MaHang);
    DECLARE @Nhom nvarchar(50) = (SELECT TOP 1 NhomKH FROM dbo.S00T_KhachHang WHERE MaKH = @MaKH);
    DECLARE @Homnay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    DECLARE @MaBG nvarchar(50) = (SELECT TOP 1 MaBG FROM dbo.S00T_KhachHang WHERE MaKH = @MaKH);
    DECLARE @Gia decimal(18,4) = NULL;
    DECLARE @ID1KM nvarchar(50) = NULL;
    SET @MaDVT = ISNULL(NULLIF(@MaDVT, N''), (SELECT TOP 1 DVT FROM dbo.S00T_HangHoa WHERE MaHang = @Goc));
    SET @SoLuong = ISNULL(@SoLuong, 0);
    IF NOT EXISTS (SELECT 1 FROM dbo.S00T_DMGiaBan_Info WHERE MaBG = @MaBG AND Huy = 0)
        SELECT TOP 1 @MaBG = MaBG FROM dbo.S00T_DMGiaBan_Info
        WHERE LoaiBG = N'0' AND SuDung = 1 AND Huy = 0 ORDER BY MaBGMacDinh DESC, MaBG;
    SELECT TOP 1 @Gia = i.GiaBan, @ID1KM = k.ID1
    FROM dbo.S07T_KhuyenMai_MaHang i
    INNER JOIN dbo.S07T_KhuyenMai k ON k.ID1 = i.ID1
    WHERE i.Huy = 0 AND k.Huy = 0 AND k.KetThuc = 0 AND i.UpdateGia = 1 AND ISNULL(i.GiaBan, 0) > 0
      AND (k.NgayBatDau IS NULL OR k.NgayBatDau < DATEADD(day, 1, @Homnay))
      AND (k.NgayKetThuc IS NULL OR k.NgayKetThuc >= @Homnay)
      AND (ISNULL(k.ApDungKM, N'ALL') IN (N'', N'ALL')
           OR EXISTS (SELECT 1 FROM dbo.S07T_KhuyenMai_KhachHang c WHERE c.MaKM = k.ID1 AND c.Huy = 0
                      AND ((c.ApDungKM = N'KH' AND c.MaKH = @MaKH) OR (c.ApDungKM = N'NKH' AND c.MaKH = @Nhom))))
      AND (i.MaBienThe = @MaHang OR (ISNULL(i.MaBienThe, N'') IN (N'', @Goc) AND i.MaHang = @Goc))
      AND (ISNULL(i.MaDVT, N'') = N'' OR i.MaDVT = @MaDVT)
      AND (ISNULL(i.LoaiGiaCong, N'') = N'' OR i.LoaiGiaCong = ISNULL(@LoaiGC, N''))
      AND (ISNULL(i.ColApDungGT, N'') = N''
           OR (i.ColApDungGT = @ColApDungGT AND @SoLuong >= ISNULL(i.TuGiaTri, 0) AND (ISNULL(i.DenGiaTri, 0) = 0 OR @SoLuong <= i.DenGiaTri)))
    ORDER BY CASE WHEN i.MaBienThe = @MaHang THEN 0 ELSE 1 END, ISNULL(i.TuGiaTri, 0) DESC, k.NgayBatDau DESC;
    IF @Gia IS NULL
        SELECT TOP 1 @Gia = g.Gia1
        FROM dbo.S00T_DMGiaBan_Item g
        WHERE g.MaBG = @MaBG AND g.Huy = 0 AND g.MaDVT = @MaDVT AND g.MaHang IN (@MaHang, @Goc)
        ORDER BY CASE WHEN g.MaHang = @MaHang THEN 0 ELSE 1 END;
    SELECT GiaBan = ISNULL(@Gia, 0), MaBG = @MaBG, ID1KM = @ID1KM
    WHERE @Gia IS NOT NULL;
END
GO

-- Lines of price list @MaBG with the goods and unit names (the price-list form copies them into a
-- new list and saves them back with SELECT * FROM S00T_DMGiaBan_Item; the price import upserts by
-- MaHang|MaDVT). The goods name comes first as TenHang, the line's own name after it (TenHang1 in a
-- DataTable), as the price-list form's own query reads them.
IF OBJECT_ID(N'[dbo].[S0S_GetDataItem_BangGia]') IS NOT NULL DROP PROCEDURE [dbo].[S0S_GetDataItem_BangGia];
GO
CREATE PROCEDURE [dbo].[S0S_GetDataItem_BangGia]
    @MaBG nvarchar(50),
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           i.*, TenDVT = ISNULL(d.TenDVT, i.MaDVT), h.NhomHang
    FROM dbo.S00T_DMGiaBan_Item i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = ISNULL(NULLIF(i.MaHangPrimary, N''), i.MaHang)
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    WHERE i.MaBG = @MaBG AND i.Huy = 0
    ORDER BY i.MaHang, i.MaDVT;
END
GO

-- Goods in use, and their variants, that list @MaBG has no line for in their base unit: the rows
-- (in this column order) that BangGiaRepository.InsertMissingItems adds with price 0 and the
-- price-list form offers to fill (MaHangPrimary = the goods of a variant).
IF OBJECT_ID(N'[dbo].[S00S_LayDSHH_KhongTrongBG]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_LayDSHH_KhongTrongBG];
GO
CREATE PROCEDURE [dbo].[S00S_LayDSHH_KhongTrongBG]
    @MaBG nvarchar(50),
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT MaBG = @MaBG, MaHang = x.Code,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           MaDVT = h.DVT, Gia1 = CAST(0 AS decimal(18,4)), Gia2 = CAST(0 AS decimal(18,4)), Gia3 = CAST(0 AS decimal(18,4)),
           Gia4 = CAST(0 AS decimal(18,4)), Gia5 = CAST(0 AS decimal(18,4)), Huy = CAST(0 AS bit), MaHangPrimary = h.MaHang
    FROM (
        SELECT Code = h0.MaHang, MaHang = h0.MaHang FROM dbo.S00T_HangHoa h0
        UNION ALL
        SELECT t.MaBienThe, t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE ISNULL(t.MaBienThe, N'') <> N'' AND t.MaBienThe <> t.MaHang
    ) x
    INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND ISNULL(h.DVT, N'') <> N''
      AND NOT EXISTS (SELECT 1 FROM dbo.S00T_DMGiaBan_Item g
                      WHERE g.MaBG = @MaBG AND g.MaHang = x.Code AND g.MaDVT = h.DVT AND g.Huy = 0)
    ORDER BY x.Code;
END
GO

-- The goods card's prices into the price lists (S00F_HangHoa on save): @GiaSi into @IDGiaSi, @GiaLe
-- into @IDGiaLe, @GiaMua into @IDGiaMua (an empty list code = the default list of that kind: 0
-- wholesale, 1 retail, 2 purchase), for goods @MaHang in unit @MaDVT. An existing line takes the
-- price; a missing one is added when the price is above 0.
IF OBJECT_ID(N'[dbo].[S00S_UpdateGia_FromHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_UpdateGia_FromHangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_UpdateGia_FromHangHoa]
    @MaHang nvarchar(50),
    @MaDVT nvarchar(50),
    @GiaSi float = 0,
    @GiaLe float = 0,
    @GiaMua float = 0,
    @IDGiaSi nvarchar(50) = N'',
    @IDGiaLe nvarchar(50) = N'',
    @IDGiaMua nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @G TABLE (MaBG nvarchar(50), Gia decimal(18,4));
    IF ISNULL(@IDGiaSi, N'') = N'' SELECT TOP 1 @IDGiaSi = MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = N'0' AND Huy = 0 ORDER BY MaBGMacDinh DESC, SuDung DESC, MaBG;
    IF ISNULL(@IDGiaLe, N'') = N'' SELECT TOP 1 @IDGiaLe = MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = N'1' AND Huy = 0 ORDER BY MaBGMacDinh DESC, SuDung DESC, MaBG;
    IF ISNULL(@IDGiaMua, N'') = N'' SELECT TOP 1 @IDGiaMua = MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = N'2' AND Huy = 0 ORDER BY MaBGMacDinh DESC, SuDung DESC, MaBG;
    IF ISNULL(@IDGiaSi, N'') <> N'' INSERT INTO @G (MaBG, Gia) VALUES (@IDGiaSi, ISNULL(@GiaSi, 0));
    IF ISNULL(@IDGiaLe, N'') <> N'' AND ISNULL(@IDGiaLe, N'') <> ISNULL(@IDGiaSi, N'') INSERT INTO @G (MaBG, Gia) VALUES (@IDGiaLe, ISNULL(@GiaLe, 0));
    IF ISNULL(@IDGiaMua, N'') <> N'' AND ISNULL(@IDGiaMua, N'') NOT IN (ISNULL(@IDGiaSi, N''), ISNULL(@IDGiaLe, N'')) INSERT INTO @G (MaBG, Gia) VALUES (@IDGiaMua, ISNULL(@GiaMua, 0));
    UPDATE i SET Gia1 = g.Gia
    FROM dbo.S00T_DMGiaBan_Item i
    INNER JOIN @G g ON g.MaBG = i.MaBG
    WHERE i.MaHang = @MaHang AND i.MaDVT = @MaDVT AND i.Huy = 0;
    INSERT INTO dbo.S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1, Huy)
    SELECT g.MaBG, @MaHang, @MaHang, @MaDVT, g.Gia, 0
    FROM @G g
    WHERE g.Gia > 0
      AND NOT EXISTS (SELECT 1 FROM dbo.S00T_DMGiaBan_Item i WHERE i.MaBG = g.MaBG AND i.MaHang = @MaHang AND i.MaDVT = @MaDVT AND i.Huy = 0);
END
GO

-- Purchase prices of a saved receipt into the default purchase price list (S03F_HoaDonMuaHang,
-- S01F_PhieuNhapKho after save, when UpdateGiaFromNhapKho is set): each goods / unit of voucher @ID1
-- (@Loaict 'HDMH' = purchase invoice lines DonGia, otherwise the stock receipt lines DonGia, or
-- GiaVon when DonGia is empty) sets Gia1 of its line, which is added when missing. A later
-- voucher of the same goods keeps its price: lines are written only when no live voucher of that
-- kind dated after @NgayCT has the goods.
IF OBJECT_ID(N'[dbo].[S00S_UpdateGia_FromNhapKho]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_UpdateGia_FromNhapKho];
GO
CREATE PROCEDURE [dbo].[S00S_UpdateGia_FromNhapKho]
    @ID1 nvarchar(50),
    @type smallint = 0,
    @NgayCT nvarchar(50) = NULL,
    @Loaict nvarchar(50) = N'PNK'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @MaBG nvarchar(50) = NULL;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@NgayCT, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    DECLARE @L TABLE (MaHang nvarchar(50), MaDVT nvarchar(50), Gia decimal(18,4));
    SELECT TOP 1 @MaBG = MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = N'2' AND SuDung = 1 AND Huy = 0 ORDER BY MaBGMacDinh DESC, MaBG;
    IF @MaBG IS NULL RETURN;
    IF @Loaict = N'HDMH'
        INSERT INTO @L (MaHang, MaDVT, Gia)
        SELECT ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.MaDVT, MAX(i.DonGia)
        FROM dbo.S03T_HoaDonMua_ITEM i
        WHERE i.ID1 = @ID1 AND i.Huy = 0 AND ISNULL(i.DonGia, 0) > 0 AND ISNULL(i.MaHang, N'') <> N''
          AND NOT EXISTS (SELECT 1 FROM dbo.S03T_HoaDonMua_ITEM j INNER JOIN dbo.S03T_HoaDonMua_INFO p ON p.ID1 = j.ID1
                          WHERE p.Huy = 0 AND j.Huy = 0 AND j.MaHang = i.MaHang AND p.NgayLap > DATEADD(day, 1, @Ngay))
        GROUP BY ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.MaDVT;
    ELSE
        INSERT INTO @L (MaHang, MaDVT, Gia)
        SELECT ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.MaDVT, MAX(ISNULL(NULLIF(i.DonGia, 0), i.GiaVon))
        FROM dbo.S01T_PhieuNXCKho_ITEM i
        WHERE i.ID1 = @ID1 AND i.Huy = 0 AND ISNULL(NULLIF(i.DonGia, 0), ISNULL(i.GiaVon, 0)) > 0 AND ISNULL(i.MaHang, N'') <> N''
          AND NOT EXISTS (SELECT 1 FROM dbo.S01T_PhieuNXCKho_ITEM j INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = j.ID1
                          WHERE p.Huy = 0 AND j.Huy = 0 AND p.LoaiNX = 0 AND j.MaHang = i.MaHang AND p.NgayLap > DATEADD(day, 1, @Ngay))
        GROUP BY ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.MaDVT;
    UPDATE g SET Gia1 = l.Gia
    FROM dbo.S00T_DMGiaBan_Item g
    INNER JOIN @L l ON l.MaHang = g.MaHang AND l.MaDVT = g.MaDVT
    WHERE g.MaBG = @MaBG AND g.Huy = 0;
    INSERT INTO dbo.S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1, Huy)
    SELECT @MaBG, l.MaHang, ISNULL((SELECT TOP 1 t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE t.MaBienThe = l.MaHang), l.MaHang), l.MaDVT, l.Gia, 0
    FROM @L l
    WHERE NOT EXISTS (SELECT 1 FROM dbo.S00T_DMGiaBan_Item g WHERE g.MaBG = @MaBG AND g.MaHang = l.MaHang AND g.MaDVT = l.MaDVT AND g.Huy = 0);
END
GO

-- Recent-price refresh of price list @MaBG (the scheduler's UpdateGiaGanNhat for the default lists):
-- every line takes the unit price of the latest live voucher of its goods and unit, sales invoices
-- (GiaBan; retail invoices for a retail list, the others for a wholesale list) or, for a purchase
-- list (LoaiBG 2), purchase invoices (DonGia). @type 1 also adds the goods / units sold or bought
-- that the list has no line for.
IF OBJECT_ID(N'[dbo].[S00S_UpdateGiaGanNhat]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_UpdateGiaGanNhat];
GO
CREATE PROCEDURE [dbo].[S00S_UpdateGiaGanNhat]
    @MaBG nvarchar(50),
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Loai nvarchar(50) = (SELECT TOP 1 LoaiBG FROM dbo.S00T_DMGiaBan_Info WHERE MaBG = @MaBG AND Huy = 0);
    DECLARE @L TABLE (MaHang nvarchar(50), MaDVT nvarchar(50), Gia decimal(18,4), Ngay datetime, ID bigint);
    IF @Loai IS NULL RETURN;
    IF @Loai = N'2'
        INSERT INTO @L (MaHang, MaDVT, Gia, Ngay, ID)
        SELECT ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.MaDVT, i.DonGia, p.NgayLap, i.ID
        FROM dbo.S03T_HoaDonMua_ITEM i INNER JOIN dbo.S03T_HoaDonMua_INFO p ON p.ID1 = i.ID1
        WHERE p.Huy = 0 AND i.Huy = 0 AND ISNULL(i.DonGia, 0) > 0 AND ISNULL(i.MaHang, N'') <> N'';
    ELSE
        INSERT INTO @L (MaHang, MaDVT, Gia, Ngay, ID)
        SELECT ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.MaDVT, i.GiaBan, p.NgayLap, i.ID
        FROM dbo.S04T_HOADONBAN_ITEM i INNER JOIN dbo.S04T_HOADONBAN_INFO p ON p.ID1 = i.ID1
        WHERE p.Huy = 0 AND i.Huy = 0 AND ISNULL(i.GiaBan, 0) > 0 AND ISNULL(i.MaHang, N'') <> N'' AND i.KhuyenMai = 0
          AND ((@Loai = N'1' AND ISNULL(p.SiLe, 0) = 1) OR (@Loai <> N'1' AND ISNULL(p.SiLe, 0) <> 1));
    DELETE l FROM @L l
    WHERE EXISTS (SELECT 1 FROM @L m WHERE m.MaHang = l.MaHang AND m.MaDVT = l.MaDVT
                  AND (m.Ngay > l.Ngay OR (m.Ngay = l.Ngay AND m.ID > l.ID)));
    UPDATE g SET Gia1 = l.Gia
    FROM dbo.S00T_DMGiaBan_Item g
    INNER JOIN @L l ON l.MaHang = g.MaHang AND l.MaDVT = g.MaDVT
    WHERE g.MaBG = @MaBG AND g.Huy = 0;
    IF @type = 1
        INSERT INTO dbo.S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1, Huy)
        SELECT @MaBG, l.MaHang, ISNULL((SELECT TOP 1 t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE t.MaBienThe = l.MaHang), l.MaHang), l.MaDVT, l.Gia, 0
        FROM @L l
        WHERE NOT EXISTS (SELECT 1 FROM dbo.S00T_DMGiaBan_Item g WHERE g.MaBG = @MaBG AND g.MaHang = l.MaHang AND g.MaDVT = l.MaDVT AND g.Huy = 0);
END
GO

-- Catch-weight factor of goods from their receipts (DanhMucs.UpdateHSQDCW after a purchase invoice
-- or stock receipt, when UpdateHSQDCW and catch weight are on): for each goods of @MaHang (codes
-- joined by '|' or ';', variants stand for their goods) HSQDCW = catch-weight quantity / quantity of
-- the receipt lines, of voucher @ID1CT when given, else of every live receipt up to @Ngay. A changed
-- factor is written to S00T_HangHoa and logged in S00T_HangHoa_HSQDCW; the result lists the goods
-- with the old and new factors.
IF OBJECT_ID(N'[dbo].[S00S_UpdateHSQDCW]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_UpdateHSQDCW];
GO
CREATE PROCEDURE [dbo].[S00S_UpdateHSQDCW]
    @MaHang nvarchar(max),
    @user nvarchar(50) = N'',
    @lang nvarchar(10) = N'v',
    @LoaiCT nvarchar(50) = N'',
    @ID1CT nvarchar(50) = N'',
    @Type smallint = 0,
    @Ngay nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime));
    DECLARE @H TABLE (MaHang nvarchar(50) PRIMARY KEY, SL decimal(18,4), SLCW decimal(18,4), Cu decimal(18,4), Moi decimal(18,4), MaDVTCW nvarchar(50));
    INSERT INTO @H (MaHang)
    SELECT DISTINCT ISNULL((SELECT TOP 1 t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE t.MaBienThe = c.Ma), c.Ma)
    FROM dbo.S00F_XuLyCatChuoi(REPLACE(ISNULL(@MaHang, N''), N'|', N';'), N';') c;
    UPDATE h SET SL = x.SL, SLCW = x.SLCW
    FROM @H h
    INNER JOIN (
        SELECT i.MaHang, SL = SUM(ISNULL(i.SoLuong, 0)), SLCW = SUM(ISNULL(i.SoLuongCW, 0))
        FROM (
            SELECT j.MaHang, j.SoLuong, j.SoLuongCW, j.ID1, p.NgayLap
            FROM dbo.S01T_PhieuNXCKho_ITEM j INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = j.ID1
            WHERE p.Huy = 0 AND j.Huy = 0 AND p.LoaiNX = 0
            UNION ALL
            SELECT j.MaHang, j.SoLuong, j.SoLuongCW, j.ID1, p.NgayLap
            FROM dbo.S03T_HoaDonMua_ITEM j INNER JOIN dbo.S03T_HoaDonMua_INFO p ON p.ID1 = j.ID1
            WHERE p.Huy = 0 AND j.Huy = 0
        ) i
        WHERE ISNULL(i.SoLuongCW, 0) > 0 AND ISNULL(i.SoLuong, 0) > 0
          AND ((ISNULL(@ID1CT, N'') <> N'' AND i.ID1 = @ID1CT) OR (ISNULL(@ID1CT, N'') = N'' AND i.NgayLap < @Den))
        GROUP BY i.MaHang
    ) x ON x.MaHang = h.MaHang;
    UPDATE h SET Cu = g.HSQDCW, MaDVTCW = g.MaDVTCW, Moi = CASE WHEN h.SL > 0 THEN ROUND(h.SLCW / h.SL, 4) END
    FROM @H h INNER JOIN dbo.S00T_HangHoa g ON g.MaHang = h.MaHang;
    INSERT INTO dbo.S00T_HangHoa_HSQDCW (MaHang, MaDVTCW, HSQDCWCu, HSQDCW, SoLuong, SoLuongCW, Ngay, LoaiCT, ID1CT, NguoiTao, NgayTao)
    SELECT h.MaHang, h.MaDVTCW, h.Cu, h.Moi, h.SL, h.SLCW, DATEADD(day, -1, @Den), @LoaiCT, @ID1CT, @user, GETDATE()
    FROM @H h WHERE h.Moi IS NOT NULL AND h.Moi <> ISNULL(h.Cu, 0);
    UPDATE g SET HSQDCW = h.Moi
    FROM dbo.S00T_HangHoa g INNER JOIN @H h ON h.MaHang = g.MaHang
    WHERE h.Moi IS NOT NULL AND h.Moi <> ISNULL(h.Cu, 0);
    SELECT h.MaHang, HSQDCWCu = h.Cu, HSQDCW = ISNULL(h.Moi, h.Cu), h.SL AS SoLuong, h.SLCW AS SoLuongCW FROM @H h ORDER BY h.MaHang;
END
GO
