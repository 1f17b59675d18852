-- Purchasing: what the purchase order, purchase request and supplier return forms send.
--  * S03S_GetDataInfo_* / S03S_GetDataItem_*: header and lines of a purchase order (DonHangMuaEntity,
--    S03T_DonDatHangMua_INFO / _ITEM), a supplier return (TraHangNccEntity, S03T_PhieuTraHangNCC_*) and
--    the lines of a purchase request (YeuCauMuaHangEntity, S03T_YCMuaHang_Item); no row and the columns
--    of a new voucher for an empty @ID1.
--  * The lists and searches that take lines over into the next voucher: purchase orders
--    (S03S_GetList_DonDatHangMua, S03S_GetData_DonDatHangMua: what is still to receive, SoLuongCG),
--    purchase requests (S03S_GetList_YCMuaHang, S03S_GetList_YCMuaHang_Item: what is still to order),
--    sales orders (S03S_TaoYCMH, S03S_GetItem_DHMua_FromDHBan: what is still to request / order).
--  * Purchase prices: the history of a goods' purchase prices (S03S_GetDonGiaNhap,
--    S03S_GetDonGiaFormHoaDonMua), the comparison of suppliers (S03S_SoSanhGiaMua) and the stock
--    limits of a goods in a warehouse (S06S_GetData_MoHinhTKAT).
-- Lines refer to their source line by ID1Ref / ID2Ref (voucher) and IDItemReft (line ID); what a later
-- voucher took is the sum of its lines that refer to the source line.

-- Header fields of the purchase request form (S03F_YeuCauMuaHang) and of the purchase order
-- (KhoaSo), and the hand-typed total flag of the supplier return lines, that the tables lacked.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S03T_YCMuaHang_INFO') AND name = N'MaNVYeuCau')
    ALTER TABLE dbo.S03T_YCMuaHang_INFO ADD MaNVYeuCau nvarchar(50) NULL, MaBPYeuCau nvarchar(50) NULL,
        MaNVMua nvarchar(50) NULL, LoaiYeuCau nvarchar(50) NULL, KhoaSo bit NULL;
GO
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S03T_DonDatHangMua_INFO') AND name = N'KhoaSo')
    ALTER TABLE dbo.S03T_DonDatHangMua_INFO ADD KhoaSo bit NULL;
GO
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S03T_PhieuTraHangNCC_ITEM') AND name = N'STTien')
    ALTER TABLE dbo.S03T_PhieuTraHangNCC_ITEM ADD STTien bit NULL;
GO

-- Purchase order.
IF OBJECT_ID(N'[dbo].[S03S_GetDataInfo_DonDatHangMua]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataInfo_DonDatHangMua];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataInfo_DonDatHangMua]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenKho = k.TenKho_V
    FROM dbo.S03T_DonDatHangMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.ID1 = @ID1;
END
GO

-- Lines of a purchase order, with what has been received of them (purchase invoices referring to the
-- line) and what is left (SoLuongCL).
IF OBJECT_ID(N'[dbo].[S03S_GetDataItem_DonDatHangMua]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataItem_DonDatHangMua];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataItem_DonDatHangMua]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           MaHang2 = h.MaHang2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V,
           SLDaNhan = ISNULL(n.SL, 0), SoLuongCL = ISNULL(i.SoLuong, 0) - ISNULL(n.SL, 0)
    FROM dbo.S03T_DonDatHangMua_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN (SELECT x.IDItemReft, SL = SUM(ISNULL(x.SoLuong, 0))
               FROM dbo.S03T_HoaDonMua_ITEM x INNER JOIN dbo.S03T_HoaDonMua_INFO y ON y.ID1 = x.ID1
               WHERE y.Huy = 0 AND x.Huy = 0 AND x.ID1Ref = @ID1
               GROUP BY x.IDItemReft) n ON n.IDItemReft = i.ID
    WHERE i.ID1 = @ID1
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Supplier return.
IF OBJECT_ID(N'[dbo].[S03S_GetDataInfo_PhieuTraHangNCC]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataInfo_PhieuTraHangNCC];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataInfo_PhieuTraHangNCC]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenKho = k.TenKho_V
    FROM dbo.S03T_PhieuTraHangNCC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S03S_GetDataItem_PhieuTraHangNCC]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataItem_PhieuTraHangNCC];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataItem_PhieuTraHangNCC]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           MaHang2 = h.MaHang2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V, MaHDMua = i.ID1Ref
    FROM dbo.S03T_PhieuTraHangNCC_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    WHERE i.ID1 = @ID1
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Lines of a purchase request, with what purchase orders have taken of them (SLDaDat) and what is
-- left to order (SoLuongCL).
IF OBJECT_ID(N'[dbo].[S03S_GetDataItem_YCMuaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataItem_YCMuaHang];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataItem_YCMuaHang]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           MaHang2 = h.MaHang2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V,
           SLDaDat = ISNULL(o.SL, 0), SoLuongCL = ISNULL(i.SoLuong, 0) - ISNULL(o.SL, 0)
    FROM dbo.S03T_YCMuaHang_Item i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN (SELECT x.IDItemReft, SL = SUM(ISNULL(x.SoLuong, 0))
               FROM dbo.S03T_DonDatHangMua_ITEM x INNER JOIN dbo.S03T_DonDatHangMua_INFO y ON y.ID1 = x.ID1
               WHERE y.Huy = 0 AND x.Huy = 0 AND x.ID1Ref = @ID1
               GROUP BY x.IDItemReft) o ON o.IDItemReft = i.ID
    WHERE i.ID1 = @ID1 AND (ISNULL(@type, 0) <> 0 OR i.Huy = 0)
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Purchase orders to take over (PosMuaHang.GetDonDatHangMua, the purchase invoice's order search):
-- orders of the period with their supplier, what was ordered and what is still to receive (TongSLCL).
-- @MaHD / @TenHD search the order number and name; @Type 1 keeps the orders with something left.
IF OBJECT_ID(N'[dbo].[S03S_GetList_DonDatHangMua]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetList_DonDatHangMua];
GO
CREATE PROCEDURE [dbo].[S03S_GetList_DonDatHangMua]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @MaHD nvarchar(50) = N'',
    @TenHD nvarchar(250) = N'',
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           TenKho = k.TenKho_V, TenNVLap = nv.TenKH_V, s.TongSL, TongSLNhan = s.SLNhan, TongSLCL = s.TongSL - s.SLNhan
    FROM dbo.S03T_DonDatHangMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN (SELECT i.ID1, TongSL = SUM(ISNULL(i.SoLuong, 0)),
                      SLNhan = ISNULL(SUM((SELECT SUM(ISNULL(x.SoLuong, 0)) FROM dbo.S03T_HoaDonMua_ITEM x
                                           INNER JOIN dbo.S03T_HoaDonMua_INFO y ON y.ID1 = x.ID1
                                           WHERE y.Huy = 0 AND x.Huy = 0 AND x.ID1Ref = i.ID1 AND x.IDItemReft = i.ID)), 0)
               FROM dbo.S03T_DonDatHangMua_ITEM i WHERE i.Huy = 0 GROUP BY i.ID1) s ON s.ID1 = a.ID1
    WHERE a.Huy = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaNV, N'') = N'' OR a.MaNVLap = @MaNV)
      AND (ISNULL(@MaHD, N'') = N'' OR a.ID2 LIKE N'%' + @MaHD + N'%')
      AND (ISNULL(@TenHD, N'') = N'' OR a.TenHD LIKE N'%' + @TenHD + N'%')
      AND (ISNULL(@Type, N'0') <> N'1' OR ISNULL(s.TongSL, 0) > ISNULL(s.SLNhan, 0))
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Lines of the purchase orders @ID1 (';'-separated) that a purchase invoice or a repair slip takes
-- over: SoLuongCG (and SoLuong) = what is still to receive of SLDat, the order in ID1Ref / ID2Ref and
-- its line in IDItemReft; TienHang / ThanhTien of that quantity.
IF OBJECT_ID(N'[dbo].[S03S_GetData_DonDatHangMua]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetData_DonDatHangMua];
GO
CREATE PROCEDURE [dbo].[S03S_GetData_DonDatHangMua]
    @ID1 nvarchar(max),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ds nvarchar(max) = N';' + REPLACE(ISNULL(@ID1, N''), N',', N';') + N';';
    SELECT x.*, SoLuong = x.SoLuongCG, TienHang = x.SoLuongCG * ISNULL(x.DonGia, 0),
           ThanhTien = x.SoLuongCG * ISNULL(x.DonGia, 0) * (1 - ISNULL(x.CK, 0) / 100) * (1 + ISNULL(x.TyLeVAT, 0) / 100)
    FROM (
        SELECT ID1Ref = i.ID1, ID2Ref = a.ID2, IDItemReft = i.ID, a.MaKH, i.MaHang, i.MaBienThe,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               i.TenHang2, MaHang2 = h.MaHang2, i.MaDVT, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), i.MaKho,
               i.MaDVTCW, i.HSQDCW, i.SoLuongCW, i.DoDai, i.DoRong, i.DoDay, i.CongThuc, i.DonGia, i.CK, i.CK2, i.TyLeVAT,
               i.SoLot, i.IdLot, i.HanDung, i.GhiChu, SLDat = ISNULL(i.SoLuong, 0),
               SoLuongCG = ISNULL(i.SoLuong, 0) - ISNULL((SELECT SUM(ISNULL(x.SoLuong, 0)) FROM dbo.S03T_HoaDonMua_ITEM x
                                                          INNER JOIN dbo.S03T_HoaDonMua_INFO y ON y.ID1 = x.ID1
                                                          WHERE y.Huy = 0 AND x.Huy = 0 AND x.ID1Ref = i.ID1 AND x.IDItemReft = i.ID), 0),
               RowOrder = i.RowOrder
        FROM dbo.S03T_DonDatHangMua_ITEM i
        INNER JOIN dbo.S03T_DonDatHangMua_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
        WHERE CHARINDEX(N';' + i.ID1 + N';', @Ds) > 0 AND i.Huy = 0 AND a.Huy = 0
    ) x
    WHERE x.SoLuongCG > 0
    ORDER BY x.ID2Ref, ISNULL(x.RowOrder, 2147483647), x.IDItemReft;
END
GO

-- Purchase request lines to order (the purchase order's request search): one row per request line
-- with something left to order (SoLuong = what is left), its request (ID1Ref / ID2Ref, IDItemReft)
-- and supplier (the request's, else the goods' usual one). @Type 1 filters on NgayCanHang, else
-- on NgayLap.
IF OBJECT_ID(N'[dbo].[S03S_GetList_YCMuaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetList_YCMuaHang];
GO
CREATE PROCEDURE [dbo].[S03S_GetList_YCMuaHang]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaNVYeuCau nvarchar(50) = N'',
    @MaBPYeuCau nvarchar(50) = N'',
    @MaMaNVMua nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @MaDA nvarchar(50) = N'',
    @MaHopDong nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0,
    @LoaiCT nvarchar(50) = N'YCMH'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    SELECT x.*, SoLuong = x.SoLuongCL, TienHang = x.SoLuongCL * ISNULL(x.DonGia, 0), ThanhTien = x.SoLuongCL * ISNULL(x.DonGia, 0)
    FROM (
        SELECT ID1Ref = a.ID1, ID2Ref = a.ID2, IDItemReft = i.ID, a.NgayLap, a.NgayCanHang, a.LoaiCT,
               MaKH = COALESCE(NULLIF(a.MaKH, N''), h.MaNCC), TenKH = ncc.TenKH_V, a.MaNVYeuCau, a.MaBPYeuCau, a.MaNVMua,
               a.MaDA, a.MaHopDong, i.MaHang, i.MaBienThe,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               i.TenHang2, i.MaDVT, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho),
               i.DonGia, i.CK, i.TyLeVAT, i.GhiChu, SLYeuCau = ISNULL(i.SoLuong, 0),
               SoLuongCL = ISNULL(i.SoLuong, 0) - ISNULL((SELECT SUM(ISNULL(o.SoLuong, 0)) FROM dbo.S03T_DonDatHangMua_ITEM o
                                                          INNER JOIN dbo.S03T_DonDatHangMua_INFO p ON p.ID1 = o.ID1
                                                          WHERE p.Huy = 0 AND o.Huy = 0 AND o.ID1Ref = i.ID1 AND o.IDItemReft = i.ID), 0)
        FROM dbo.S03T_YCMuaHang_Item i
        INNER JOIN dbo.S03T_YCMuaHang_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
        LEFT JOIN dbo.S00T_KhachHang ncc ON ncc.MaKH = COALESCE(NULLIF(a.MaKH, N''), h.MaNCC)
        WHERE i.Huy = 0
          AND ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'0') IN (N'1', N'true', N'True') THEN 1 ELSE 0 END
          AND (ISNULL(@LoaiCT, N'') = N'' OR ISNULL(a.LoaiCT, N'YCMH') = @LoaiCT)
          AND (CASE WHEN ISNULL(@Type, 0) = 1 THEN ISNULL(a.NgayCanHang, a.NgayLap) ELSE a.NgayLap END) >= @Tu
          AND (CASE WHEN ISNULL(@Type, 0) = 1 THEN ISNULL(a.NgayCanHang, a.NgayLap) ELSE a.NgayLap END) < @Den
          AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
          AND (ISNULL(@MaNVYeuCau, N'') = N'' OR a.MaNVYeuCau = @MaNVYeuCau)
          AND (ISNULL(@MaBPYeuCau, N'') = N'' OR a.MaBPYeuCau = @MaBPYeuCau)
          AND (ISNULL(@MaMaNVMua, N'') = N'' OR a.MaNVMua = @MaMaNVMua)
          AND (ISNULL(@NVLP, N'') = N'' OR a.MaNVLap = @NVLP)
          AND (ISNULL(@MaDA, N'') = N'' OR a.MaDA = @MaDA)
          AND (ISNULL(@MaHopDong, N'') = N'' OR a.MaHopDong = @MaHopDong)
          AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
          AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP OR a.MaBPYeuCau = @MaBP)
    ) x
    WHERE x.SoLuongCL > 0 AND (ISNULL(@MaKH, N'') = N'' OR x.MaKH = @MaKH)
    ORDER BY x.NgayLap DESC, x.ID2Ref DESC, x.IDItemReft;
END
GO

-- Lines of the request @ID1 still to order (PosMuaHangs.CreateDHM_FromYCMH makes one purchase order
-- per supplier MaKH), in the columns of a purchase order line.
IF OBJECT_ID(N'[dbo].[S03S_GetList_YCMuaHang_Item]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetList_YCMuaHang_Item];
GO
CREATE PROCEDURE [dbo].[S03S_GetList_YCMuaHang_Item]
    @ID1 nvarchar(max),
    @MaKH nvarchar(50) = N'',
    @Type int = 0,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ds nvarchar(max) = N';' + REPLACE(ISNULL(@ID1, N''), N',', N';') + N';';
    SELECT x.*, SoLuong = x.SoLuongCL, TienHang = x.SoLuongCL * ISNULL(x.DonGia, 0), ThanhTien = x.SoLuongCL * ISNULL(x.DonGia, 0)
    FROM (
        SELECT ID1Ref = a.ID1, ID2Ref = a.ID2, IDItemReft = i.ID, MaKH = COALESCE(NULLIF(a.MaKH, N''), h.MaNCC),
               i.MaHang, i.MaBienThe,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               i.TenHang2, i.MaDVT, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho),
               i.MaDVTCW, i.HSQDCW, i.SoLuongCW, i.DonGia, i.CK, i.TyLeVAT, i.GhiChu, NgayGiao = ISNULL(i.NgayCanHang, a.NgayCanHang),
               SLYeuCau = ISNULL(i.SoLuong, 0),
               SoLuongCL = ISNULL(i.SoLuong, 0) - ISNULL((SELECT SUM(ISNULL(o.SoLuong, 0)) FROM dbo.S03T_DonDatHangMua_ITEM o
                                                          INNER JOIN dbo.S03T_DonDatHangMua_INFO p ON p.ID1 = o.ID1
                                                          WHERE p.Huy = 0 AND o.Huy = 0 AND o.ID1Ref = i.ID1 AND o.IDItemReft = i.ID), 0)
        FROM dbo.S03T_YCMuaHang_Item i
        INNER JOIN dbo.S03T_YCMuaHang_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
        WHERE CHARINDEX(N';' + i.ID1 + N';', @Ds) > 0 AND i.Huy = 0 AND a.Huy = 0
    ) x
    WHERE x.SoLuongCL > 0 AND (ISNULL(@MaKH, N'') = N'' OR x.MaKH = @MaKH)
    ORDER BY x.ID2Ref, x.IDItemReft;
END
GO

-- Sales order lines to request for purchase (the purchase request's "Chọn ĐH bán"): one row per order
-- line with something not yet requested (SoLuongCL = ordered - what purchase requests took), with the
-- order (ID1Ref / ID2Ref, IDItemReft) and its customer. @ID1 searches the order number.
IF OBJECT_ID(N'[dbo].[S03S_TaoYCMH]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_TaoYCMH];
GO
CREATE PROCEDURE [dbo].[S03S_TaoYCMH]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @ID1 nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @type int = 0,
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    SELECT x.*, SoLuong = x.SoLuongCL
    FROM (
        SELECT ID1Ref = a.ID1, ID2Ref = a.ID2, IDItemReft = i.ID, a.NgayLap, a.MaKH,
               TenKH = COALESCE(NULLIF(a.TenKH, N''), kh.TenKH_V), a.TenHD, i.MaHang, i.MaBienThe,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               i.TenHang2, i.MaDVT, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho),
               NgayCanHang = ISNULL(i.NgayGiaoHang, a.NgayGiaoHang), SLDatHang = ISNULL(i.SoLuong, 0),
               SoLuongCL = ISNULL(i.SoLuong, 0) - ISNULL((SELECT SUM(ISNULL(y.SoLuong, 0)) FROM dbo.S03T_YCMuaHang_Item y
                                                          INNER JOIN dbo.S03T_YCMuaHang_INFO z ON z.ID1 = y.ID1
                                                          WHERE z.Huy = 0 AND y.Huy = 0 AND y.ID1Ref = i.ID1 AND y.IDItemReft = i.ID), 0)
        FROM dbo.S04T_DonDatHangBan_ITEM i
        INNER JOIN dbo.S04T_DonDatHangBan_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
        WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
          AND (ISNULL(@ID1, N'') = N'' OR a.ID2 LIKE N'%' + @ID1 + N'%' OR a.ID1 = @ID1)
          AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
          AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    ) x
    WHERE x.SoLuongCL > 0
    ORDER BY x.NgayLap DESC, x.ID2Ref DESC, x.IDItemReft;
END
GO

-- Sales order lines @ID1 (';'-separated) taken over by a purchase order: what purchase orders have
-- not yet taken of each line, priced at the goods' last purchase price (purchase invoices).
IF OBJECT_ID(N'[dbo].[S03S_GetItem_DHMua_FromDHBan]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetItem_DHMua_FromDHBan];
GO
CREATE PROCEDURE [dbo].[S03S_GetItem_DHMua_FromDHBan]
    @ID1 nvarchar(max),
    @lang nvarchar(5) = N'v',
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ds nvarchar(max) = N';' + REPLACE(ISNULL(@ID1, N''), N',', N';') + N';';
    SELECT x.*, SoLuong = x.SoLuongCL, TienHang = x.SoLuongCL * x.DonGia, ThanhTien = x.SoLuongCL * x.DonGia
    FROM (
        SELECT ID1Ref = a.ID1, ID2Ref = a.ID2, IDItemReft = i.ID, a.TenHD, a.DienGiai, i.MaHang, i.MaBienThe,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               i.TenHang2, i.MaDVT, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho),
               NgayGiao = ISNULL(i.NgayGiaoHang, a.NgayGiaoHang), GhiChu = a.ID2,
               DonGia = ISNULL((SELECT TOP 1 m.DonGia FROM dbo.S03T_HoaDonMua_ITEM m INNER JOIN dbo.S03T_HoaDonMua_INFO n ON n.ID1 = m.ID1
                                WHERE n.Huy = 0 AND m.Huy = 0 AND m.MaHang = i.MaHang ORDER BY n.NgayLap DESC, m.ID DESC), 0),
               SoLuongCL = ISNULL(i.SoLuong, 0) - ISNULL((SELECT SUM(ISNULL(o.SoLuong, 0)) FROM dbo.S03T_DonDatHangMua_ITEM o
                                                          INNER JOIN dbo.S03T_DonDatHangMua_INFO p ON p.ID1 = o.ID1
                                                          WHERE p.Huy = 0 AND o.Huy = 0 AND o.ID1Ref = i.ID1 AND o.IDItemReft = i.ID), 0)
        FROM dbo.S04T_DonDatHangBan_ITEM i
        INNER JOIN dbo.S04T_DonDatHangBan_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
        WHERE CHARINDEX(N';' + i.ID1 + N';', @Ds) > 0 AND a.Huy = 0 AND i.Huy = 0
    ) x
    WHERE x.SoLuongCL > 0
    ORDER BY x.ID2Ref, x.IDItemReft;
END
GO

-- Purchase price history of a goods (LookupLichSuGiaMua*, LookupLichSuGiaNhap): the purchase invoice
-- lines and the stock receipt lines up to @DenNgay, of the supplier @MaKH when one is given, the
-- latest first. DonGia = the price paid, GiaVon = the cost per unit.
IF OBJECT_ID(N'[dbo].[S03S_GetDonGiaNhap]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDonGiaNhap];
GO
CREATE PROCEDURE [dbo].[S03S_GetDonGiaNhap]
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @lang nvarchar(5) = N'v',
    @DenNgay nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime));
    SELECT TOP 200 x.*, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           TenKH = kh.TenKH_V, TenDVT = ISNULL(d.TenDVT, x.MaDVT)
    FROM (
        SELECT i.MaHang, i.MaBienThe, i.MaDVT, DonGia = i.DonGia,
               GiaVon = ISNULL(NULLIF(i.GiaVon, 0), CASE WHEN ISNULL(i.SoLuong, 0) <> 0 THEN i.ThanhTien / i.SoLuong END),
               SoLuong = i.SoLuong, SoPhieu = a.ID2, a.ID1, a.NgayLap, a.MaKH, LoaiCT = a.LoaiCT, ID = i.ID
        FROM dbo.S03T_HoaDonMua_ITEM i INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1
        WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap < @Den
        UNION ALL
        SELECT i.MaHang, i.MaBienThe, i.MaDVT, ISNULL(NULLIF(i.DonGia, 0), i.GiaVon), i.GiaVon, i.SoLuong, a.ID2, a.ID1, a.NgayLap, a.MaKH, a.LoaiCT, i.ID
        FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO a ON a.ID1 = i.ID1
        WHERE a.Huy = 0 AND i.Huy = 0 AND a.LoaiNX = 0 AND a.NgayLap < @Den AND ISNULL(i.GiaVon, 0) <> 0
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = x.MaKH
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = x.MaDVT
    WHERE (ISNULL(@MaHang, N'') = N'' OR x.MaHang = @MaHang OR x.MaBienThe = @MaHang)
      AND (ISNULL(@MaKH, N'') = N'' OR x.MaKH = @MaKH)
    ORDER BY x.NgayLap DESC, x.ID DESC;
END
GO

-- Prices of a goods on the purchase invoices (LookupLichSuGiaMuaHoaDon, LookupLichSuGiaHoaDonMua):
-- MaHang, TenHang, GiaBan (the purchase price), the invoice ID2 / ID1, NgayLap and the line ID.
IF OBJECT_ID(N'[dbo].[S03S_GetDonGiaFormHoaDonMua]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDonGiaFormHoaDonMua];
GO
CREATE PROCEDURE [dbo].[S03S_GetDonGiaFormHoaDonMua]
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 200 i.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           GiaBan = i.DonGia, DonGia = i.DonGia, a.ID2, a.ID1, a.NgayLap, i.ID, i.MaDVT, a.MaKH, TenKH = kh.TenKH_V
    FROM dbo.S03T_HoaDonMua_ITEM i
    INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE a.Huy = 0 AND i.Huy = 0
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang OR i.MaBienThe = @MaHang)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
    ORDER BY a.NgayLap DESC, i.ID DESC;
END
GO

-- Supplier price comparison (S03F_YeuCauMuaHang "So sánh giá"): per goods of @MaHang (';'-separated)
-- and supplier, from the purchase invoices: the last price and its date, the lowest, highest and
-- average price, the quantity bought and the number of invoices; the cheapest last price first.
IF OBJECT_ID(N'[dbo].[S03S_SoSanhGiaMua]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_SoSanhGiaMua];
GO
CREATE PROCEDURE [dbo].[S03S_SoSanhGiaMua]
    @MaHang nvarchar(max) = N'',
    @type smallint = 0,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Hang nvarchar(max) = N';' + REPLACE(ISNULL(@MaHang, N''), N',', N';') + N';';
    SELECT s.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT,
           s.MaKH, TenKH = kh.TenKH_V, kh.DienThoai,
           GiaCuoi = (SELECT TOP 1 m.DonGia FROM dbo.S03T_HoaDonMua_ITEM m INNER JOIN dbo.S03T_HoaDonMua_INFO n ON n.ID1 = m.ID1
                      WHERE n.Huy = 0 AND m.Huy = 0 AND m.MaHang = s.MaHang AND n.MaKH = s.MaKH ORDER BY n.NgayLap DESC, m.ID DESC),
           s.NgayMuaCuoi, s.GiaThapNhat, s.GiaCaoNhat, s.GiaTrungBinh, s.SoLuongMua, s.SoHoaDon
    FROM (
        SELECT i.MaHang, a.MaKH, NgayMuaCuoi = MAX(a.NgayLap), GiaThapNhat = MIN(i.DonGia), GiaCaoNhat = MAX(i.DonGia),
               GiaTrungBinh = CASE WHEN SUM(ISNULL(i.SoLuong, 0)) <> 0 THEN SUM(ISNULL(i.SoLuong, 0) * ISNULL(i.DonGia, 0)) / SUM(ISNULL(i.SoLuong, 0)) END,
               SoLuongMua = SUM(ISNULL(i.SoLuong, 0)), SoHoaDon = COUNT(DISTINCT a.ID1)
        FROM dbo.S03T_HoaDonMua_ITEM i
        INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1
        WHERE a.Huy = 0 AND i.Huy = 0 AND ISNULL(a.MaKH, N'') <> N'' AND CHARINDEX(N';' + i.MaHang + N';', @Hang) > 0
        GROUP BY i.MaHang, a.MaKH
    ) s
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = s.MaHang
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = s.MaKH
    ORDER BY s.MaHang, 7, s.MaKH;
END
GO

-- Stock limits of a goods (variant @MaHang) in a warehouse (PosMuaHang(s).SoLuongTonMax): the
-- minimum / maximum of S00T_HangHoa_MHKho (else the goods' own SLTonToiThieu / SLTonToiDa) and the
-- stock at @DenNgay (SoLuongTon, in the unit MaDVT of the limits).
IF OBJECT_ID(N'[dbo].[S06S_GetData_MoHinhTKAT]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetData_MoHinhTKAT];
GO
CREATE PROCEDURE [dbo].[S06S_GetData_MoHinhTKAT]
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Ngay), @Ngay);
    DECLARE @Hang nvarchar(50) = ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe = @MaHang), @MaHang);
    DECLARE @Ton decimal(18,4) =
        ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay) AND d.MaHang = @Hang AND d.MaKho = @MaKho), 0)
      + ISNULL((SELECT SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1))
                FROM dbo.S10V_NhapXuatKho v
                LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                WHERE v.MaHang = @Hang AND v.MaKho = @MaKho AND v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @Ngay)), 0);
    SELECT MaBienThe = @MaHang, MaHang = @Hang, m.MaKho, m.MaDVT, m.MaViTri, m.SLTonToiThieu, m.SLTonToiDa,
           SoLuongTon = @Ton / ISNULL((SELECT TOP 1 q.HeSoQD FROM dbo.S00T_HangHoa_DVT q WHERE q.MaHang = @Hang AND q.MaDVT = m.MaDVT), 1)
    FROM dbo.S00T_HangHoa_MHKho m
    WHERE (m.MaBienThe = @MaHang OR m.MaBienThe = @Hang) AND (ISNULL(@MaKho, N'') = N'' OR m.MaKho = @MaKho)
    UNION ALL
    SELECT @MaHang, h.MaHang, @MaKho, h.DVT, NULL, h.SLTonToiThieu, h.SLTonToiDa, @Ton
    FROM dbo.S00T_HangHoa h
    WHERE h.MaHang = @Hang
      AND NOT EXISTS (SELECT 1 FROM dbo.S00T_HangHoa_MHKho m WHERE (m.MaBienThe = @MaHang OR m.MaBienThe = @Hang)
                                                         AND (ISNULL(@MaKho, N'') = N'' OR m.MaKho = @MaKho));
END
GO
