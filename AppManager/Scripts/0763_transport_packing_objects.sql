-- Transport (module ModuleVanTai, on with S00T_HeThong.QLVanChuyen): freight prices of routes and
-- vehicle types, transport orders to dispatch, dispatch orders to settle, the costs of a settlement,
-- fuel norms, the dispatch analysis, plans and the transport ledger; packing slips. Callers:
-- Lookup/Handlers/LookupGridTuyenGiaoHangGiaVC, Lookup/TuyenGiaoHangGiaVCLookup,
-- Lookup/Lookups_S00_CoreApp (LookupLoaiXeGiaVanChuyen), Pos_VanChuyen/LG_DonHangVC (vehicle types),
-- LG_QuyetToanVC (dispatch order search, costs) and Logistics, Pos_DanhMuc/BKDanhMuc
-- (LG_PhanTich_LDX), the audit log names (AuditFormatter, DbTable) of the plans, the transport ledger
-- and the packing slips. Freight price lists are S00T_SalesPolicies with their lines
-- S00T_SalesPoliciesLines (route MaTuyenGH, vehicle type MaLoaiXe, freight / driver / loading prices);
-- a customer's price list is its S00T_KhachHang_BG row (MacDinh = the default one).

-- Routes with the freight prices of the price list @MaBG (else the customer's default one) for the
-- vehicle type @LoaiXe: a price line of that route and type wins over one of the route for any type.
-- Code / Name = the route; NoiNhan, NoiGiao, SoKM are copied onto dispatch and settlement lines.
-- Only price lists not cancelled and valid today count. @ApGiaDHVC / @LoaiDHVC are accepted; the
-- price lines carry no order kind.
IF OBJECT_ID(N'[dbo].[LG_GetTuyenGH_GiaVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetTuyenGH_GiaVC];
GO
CREATE PROCEDURE [dbo].[LG_GetTuyenGH_GiaVC]
    @MaBG nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v',
    @ApGiaDHVC nvarchar(10) = NULL,
    @LoaiDHVC nvarchar(50) = NULL,
    @LoaiXe nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(8), GETDATE(), 112) AS datetime);
    DECLARE @BG nvarchar(50) = NULLIF(@MaBG, N'');
    IF @BG IS NULL
        SELECT TOP 1 @BG = b.MaBG FROM dbo.S00T_KhachHang_BG b WHERE b.MaKH = @MaKH ORDER BY CASE WHEN b.MacDinh = 1 THEN 0 ELSE 1 END, b.ID;
    IF NOT EXISTS (SELECT 1 FROM dbo.S00T_SalesPolicies p WHERE p.PolicyID = @BG AND ISNULL(p.Huy, 0) = 0
                   AND (p.FromDate IS NULL OR p.FromDate < DATEADD(day, 1, @Ngay)) AND (p.ToDate IS NULL OR p.ToDate >= @Ngay))
        SET @BG = NULL;
    SELECT Code = t.MaTuyenGH, Name = t.TenTuyenGH_V, t.NoiNhan, t.NoiGiao, t.SoKM, MaBG = @BG, LoaiXe = ISNULL(NULLIF(@LoaiXe, N''), l.MaLoaiXe),
           DonGiaVC = ISNULL(l.DonGiaVC, 0), DonGiaTX = ISNULL(l.DonGiaTX, 0), DonGiaXN = ISNULL(l.DonGiaXN, 0)
    FROM dbo.LG_TuyenGH_INFO t
    LEFT JOIN dbo.S00T_SalesPoliciesLines l ON l.ID = (
        SELECT TOP 1 x.ID FROM dbo.S00T_SalesPoliciesLines x
        WHERE x.PolicyID = @BG AND x.MaTuyenGH = t.MaTuyenGH
          AND (ISNULL(@LoaiXe, N'') = N'' OR ISNULL(x.MaLoaiXe, N'') IN (N'', @LoaiXe))
        ORDER BY CASE WHEN x.MaLoaiXe = @LoaiXe THEN 0 ELSE 1 END, x.ID)
    WHERE ISNULL(t.Huy, 0) = 0
    ORDER BY t.MaTuyenGH;
END
GO

-- Vehicle types with the freight prices of the price list (as above) on the route @TuyenGH (a line
-- of that route wins over a line without route).
IF OBJECT_ID(N'[dbo].[LG_GetLoaiXe_GiaVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetLoaiXe_GiaVC];
GO
CREATE PROCEDURE [dbo].[LG_GetLoaiXe_GiaVC]
    @MaBG nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v',
    @ApGiaDHVC nvarchar(10) = NULL,
    @LoaiDHVC nvarchar(50) = NULL,
    @TuyenGH nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(8), GETDATE(), 112) AS datetime);
    DECLARE @BG nvarchar(50) = NULLIF(@MaBG, N'');
    IF @BG IS NULL
        SELECT TOP 1 @BG = b.MaBG FROM dbo.S00T_KhachHang_BG b WHERE b.MaKH = @MaKH ORDER BY CASE WHEN b.MacDinh = 1 THEN 0 ELSE 1 END, b.ID;
    IF NOT EXISTS (SELECT 1 FROM dbo.S00T_SalesPolicies p WHERE p.PolicyID = @BG AND ISNULL(p.Huy, 0) = 0
                   AND (p.FromDate IS NULL OR p.FromDate < DATEADD(day, 1, @Ngay)) AND (p.ToDate IS NULL OR p.ToDate >= @Ngay))
        SET @BG = NULL;
    SELECT Code = x.MaLoaiXe, Name = x.TenLoaiXe_V, x.Loai, MaBG = @BG, MaTuyenGH = ISNULL(NULLIF(@TuyenGH, N''), l.MaTuyenGH),
           DonGiaVC = ISNULL(l.DonGiaVC, 0), DonGiaTX = ISNULL(l.DonGiaTX, 0), DonGiaXN = ISNULL(l.DonGiaXN, 0)
    FROM dbo.S00T_LoaiXe x
    LEFT JOIN dbo.S00T_SalesPoliciesLines l ON l.ID = (
        SELECT TOP 1 y.ID FROM dbo.S00T_SalesPoliciesLines y
        WHERE y.PolicyID = @BG AND y.MaLoaiXe = x.MaLoaiXe
          AND (ISNULL(@TuyenGH, N'') = N'' OR ISNULL(y.MaTuyenGH, N'') IN (N'', @TuyenGH))
        ORDER BY CASE WHEN y.MaTuyenGH = @TuyenGH THEN 0 ELSE 1 END, y.ID)
    ORDER BY x.MaLoaiXe;
END
GO

-- Transport order lines not yet dispatched (no dispatch order names the order in ID1Ref), for a new
-- dispatch order: order ID1Ref / ID2Ref, its customer and the line's route, places, vehicle type,
-- quantities, prices and amounts. Filters: order date, customer, salesperson @NVKD, order @ID1;
-- @Type '1' lists dispatched orders too.
IF OBJECT_ID(N'[dbo].[LG_GetLDX_FDHVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetLDX_FDHVC];
GO
CREATE PROCEDURE [dbo].[LG_GetLDX_FDHVC]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL,
    @ID1 nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v',
    @Type nvarchar(10) = N'0',
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    SELECT ID1Ref = d.ID1, ID2Ref = d.ID2, ID2DHVC = d.ID2, LoaiDHVC = d.LoaiCT, d.NgayLap, d.MaKH, TenKH = ISNULL(NULLIF(d.TenKH, N''), k.TenKH_V),
           d.MaBGVC, d.MaNVKD, i.MaTuyenGH, TenTuyenGH = t.TenTuyenGH_V, i.NoiNhan, i.NoiGiao, SoKM = t.SoKM, i.LoaiXe, i.MaKho,
           i.SoLuong, i.TrongLuong, i.DonGiaVC, i.DonGiaTX, i.DonGiaXN, i.ThanhTienVC, i.ThanhTienTX, i.ThanhTienXN, i.ThanhTien, i.SoNgayTT, i.GhiChu
    FROM dbo.LG_DonHangVC_ITEM i
    INNER JOIN dbo.LG_DonHangVC_INFO d ON d.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = d.MaKH
    LEFT JOIN dbo.LG_TuyenGH_INFO t ON t.MaTuyenGH = i.MaTuyenGH
    WHERE ISNULL(d.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND d.NgayLap >= @TuNgay AND d.NgayLap < @DenNgay
      AND (ISNULL(@MaKH, N'') = N'' OR d.MaKH = @MaKH)
      AND (ISNULL(@NVKD, N'') = N'' OR d.MaNVKD = @NVKD)
      AND (ISNULL(@ID1, N'') = N'' OR d.ID1 = @ID1)
      AND (ISNULL(@Type, N'0') = N'1' OR NOT EXISTS (SELECT 1 FROM dbo.LG_LenhDieuXe_INFO x WHERE x.ID1Ref = d.ID1 AND ISNULL(x.Huy, 0) = 0))
    ORDER BY d.NgayLap, d.ID2, i.ID;
END
GO

-- Dispatch order lines not yet settled (no settlement names the order in ID1LDX), for a settlement
-- (LG_QuyetToanVC "Tìm lệnh điều xe"): the dispatch order ID1Ref / ID2Ref (ID1LenhDX on the line), the
-- transport order it came from (ID2DHVC), vehicle, driver, trip dates and kilometres, the advances
-- paid to it (TongTamUng: payments 'PTU' naming the dispatch order), the fuel norm of the trip
-- (TongDMDau = TongKM x the vehicle's norm per 100 km, TienDauDM at LG_Param.DonGiaDau) and the
-- line's route, quantities, prices and amounts. Filters: trip date, customer, driver @TaiXe,
-- salesperson @NVKD, dispatch order @ID1; @Type '1' lists settled orders too.
IF OBJECT_ID(N'[dbo].[LG_GetQTVC_FLDX]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetQTVC_FLDX];
GO
CREATE PROCEDURE [dbo].[LG_GetQTVC_FLDX]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(10) = N'v',
    @MaKH nvarchar(50) = NULL,
    @TaiXe nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL,
    @ID1 nvarchar(50) = NULL,
    @Type nvarchar(10) = N'0',
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    DECLARE @GiaDau decimal(18,4) = ISNULL((SELECT TOP 1 DonGiaDau FROM dbo.LG_Param ORDER BY ID), 0);
    SELECT ID1Ref = x.ID1, ID2Ref = x.ID2, ID1LenhDX = x.ID1, ID2DHVC = x.ID2Ref, LoaiDHVC = x.LoaiCT, x.NgayLap, x.MaKH,
           TenKH = ISNULL(NULLIF(x.TenKH, N''), k.TenKH_V), x.SoXe, LoaiXe = ISNULL(NULLIF(i.LoaiXe, N''), x.LoaiXe), x.TaiXe, x.PhuXe,
           XeNgoai = CAST(0 AS bit), NgayDi = ISNULL(x.NgayDi, x.NgayLap), NgayVe = ISNULL(x.NgayVe, ISNULL(x.NgayDi, x.NgayLap)), x.TongKM,
           TongTamUng = ISNULL((SELECT SUM(ISNULL(p.TongTien, 0)) FROM dbo.S05T_ThuChiTien p
                                WHERE p.ID1Ref = x.ID1 AND p.LoaiCT = N'PTU' AND ISNULL(p.Huy, 0) = 0), 0),
           TongDMDau = ROUND(ISNULL(x.TongKM, 0) * ISNULL(dm.DinhMuc, 0) / 100, 2),
           TienDauDM = ROUND(ROUND(ISNULL(x.TongKM, 0) * ISNULL(dm.DinhMuc, 0) / 100, 2) * @GiaDau, 0),
           i.MaTuyenGH, TenTuyenGH = t.TenTuyenGH_V, i.NoiNhan, i.NoiGiao, SoKM = t.SoKM, i.SoLuong, i.TrongLuong,
           i.DonGiaVC, i.DonGiaTX, i.DonGiaXN, i.ThanhTienVC, i.ThanhTienTX, i.ThanhTienXN, i.ThanhTien, i.GhiChu
    FROM dbo.LG_LenhDieuXe_ITEM i
    INNER JOIN dbo.LG_LenhDieuXe_INFO x ON x.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.MaKH
    LEFT JOIN dbo.LG_TuyenGH_INFO t ON t.MaTuyenGH = i.MaTuyenGH
    LEFT JOIN dbo.S00T_DauXe_DMDau dm ON dm.ID = (SELECT TOP 1 n.ID FROM dbo.S00T_DauXe_DMDau n WHERE n.MaXe = x.SoXe AND ISNULL(n.Huy, 0) = 0 ORDER BY n.ID)
    WHERE ISNULL(x.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0
      AND ISNULL(x.NgayDi, x.NgayLap) >= @TuNgay AND ISNULL(x.NgayDi, x.NgayLap) < @DenNgay
      AND (ISNULL(@MaKH, N'') = N'' OR x.MaKH = @MaKH)
      AND (ISNULL(@TaiXe, N'') = N'' OR x.TaiXe = @TaiXe)
      AND (ISNULL(@NVKD, N'') = N'' OR x.MaNVKD = @NVKD)
      AND (ISNULL(@ID1, N'') = N'' OR x.ID1 = @ID1)
      AND (ISNULL(@Type, N'0') = N'1' OR NOT EXISTS (SELECT 1 FROM dbo.LG_QuyetToanVC_INFO q WHERE q.ID1LDX = x.ID1 AND ISNULL(q.Huy, 0) = 0))
    ORDER BY ISNULL(x.NgayDi, x.NgayLap), x.ID2, i.ID;
END
GO

-- Costs of a settlement, in the rows of LG_QuyetToanVC_CPHI: the fixed costs of the route @MaTuyenGH
-- (LG_TuyenGH_ITEM, for the settlement's vehicle type or any), the fuel @TienDau ('DAU'), and with a
-- full call the freight paid to an outside vehicle's owner @NhaXe (@TienVC, LG_Param.DFMaCPVC), the
-- driver's and assistant's pay (@TienTX / @TienPX to @TaiXe / @PhuXe, DFMaCPTX / DFMaCPPX), loading
-- (@TienXN, DFMaCPXN) and the costs already on the dispatch order @IDLDX (LG_LenhDieuXe_CPHI).
IF OBJECT_ID(N'[dbo].[LG_GetChiPhi_QTVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetChiPhi_QTVC];
GO
CREATE PROCEDURE [dbo].[LG_GetChiPhi_QTVC]
    @MaKH nvarchar(50) = NULL,
    @MaTuyenGH nvarchar(50) = NULL,
    @TienVC nvarchar(50) = NULL,
    @TienXN nvarchar(50) = NULL,
    @TienTX nvarchar(50) = NULL,
    @TienPX nvarchar(50) = NULL,
    @TaiXe nvarchar(50) = NULL,
    @PhuXe nvarchar(50) = NULL,
    @NhaXe nvarchar(50) = NULL,
    @ID1 nvarchar(50) = NULL,
    @IDLDX nvarchar(50) = NULL,
    @SoXe nvarchar(50) = NULL,
    @XeNgoai bit = 0,
    @lang nvarchar(10) = N'v',
    @TienDau float = 0,
    @type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @LoaiXe nvarchar(50) = (SELECT TOP 1 LoaiXe FROM dbo.S00T_DauXe WHERE MaXe = @SoXe);
    DECLARE @cp TABLE (STT int IDENTITY(1,1), MaPhi nvarchar(50), TenPhi nvarchar(250), SoTien decimal(18,4), DoiTuong nvarchar(50), IsChiHo bit, GhiChu nvarchar(500));
    INSERT INTO @cp (MaPhi, TenPhi, SoTien, DoiTuong, IsChiHo, GhiChu)
    SELECT c.MaPhi, p.TenPhi_V, ISNULL(c.TienPhi, 0), NULL, 0, ISNULL(c.GhiChu, N'Chi phí tuyến ' + c.MaTuyenGH)
    FROM dbo.LG_TuyenGH_ITEM c LEFT JOIN dbo.S00T_ChiPhi p ON p.MaPhi = c.MaPhi
    WHERE c.MaTuyenGH = @MaTuyenGH AND ISNULL(c.Huy, 0) = 0 AND (ISNULL(c.LoaiXe, N'') = N'' OR @LoaiXe IS NULL OR c.LoaiXe = @LoaiXe)
    ORDER BY c.ID;
    IF ISNULL(@TienDau, 0) > 0
        INSERT INTO @cp (MaPhi, TenPhi, SoTien, DoiTuong, IsChiHo, GhiChu)
        VALUES (N'DAU', ISNULL((SELECT TenPhi_V FROM dbo.S00T_ChiPhi WHERE MaPhi = N'DAU'), N'Tiền dầu'), CAST(@TienDau AS decimal(18,4)), NULL, 0, NULL);
    INSERT INTO @cp (MaPhi, TenPhi, SoTien, DoiTuong, IsChiHo, GhiChu)
    SELECT v.MaPhi, v.TenPhi, v.SoTien, v.DoiTuong, 0, NULL
    FROM (
        SELECT MaPhi = p.DFMaCPVC, TenPhi = p.TenCPVC, SoTien = TRY_CAST(NULLIF(@TienVC, N'') AS decimal(18,4)), DoiTuong = @NhaXe, STT = 1
        FROM dbo.LG_Param p WHERE ISNULL(@XeNgoai, 0) = 1
        UNION ALL SELECT p.DFMaCPTX, p.TenCPTX, TRY_CAST(NULLIF(@TienTX, N'') AS decimal(18,4)), @TaiXe, 2 FROM dbo.LG_Param p
        UNION ALL SELECT p.DFMaCPPX, p.TenCPPX, TRY_CAST(NULLIF(@TienPX, N'') AS decimal(18,4)), @PhuXe, 3 FROM dbo.LG_Param p
        UNION ALL SELECT p.DFMaCPXN, p.TenCPXN, TRY_CAST(NULLIF(@TienXN, N'') AS decimal(18,4)), NULL, 4 FROM dbo.LG_Param p
    ) v
    WHERE ISNULL(v.MaPhi, N'') <> N'' AND ISNULL(v.SoTien, 0) <> 0
    ORDER BY v.STT;
    INSERT INTO @cp (MaPhi, TenPhi, SoTien, DoiTuong, IsChiHo, GhiChu)
    SELECT c.MaPhi, c.TenPhi, ISNULL(c.SoTien, 0), c.DoiTuong, ISNULL(c.IsChiHo, 0), c.GhiChu
    FROM dbo.LG_LenhDieuXe_CPHI c
    WHERE ISNULL(@IDLDX, N'') <> N'' AND c.ID1 = @IDLDX AND ISNULL(c.Huy, 0) = 0
    ORDER BY c.ID;
    SELECT ID1 = @ID1, c.MaPhi, TenPhi = ISNULL(c.TenPhi, p.TenPhi_V), c.SoTien, TienVAT = CAST(0 AS decimal(18,4)), TongTien = c.SoTien,
           IsThuHo = CAST(0 AS bit), IsChiHo = c.IsChiHo, c.DoiTuong, c.GhiChu, MaKH = @MaKH, ID1LenhDX = @IDLDX
    FROM @cp c LEFT JOIN dbo.S00T_ChiPhi p ON p.MaPhi = c.MaPhi
    ORDER BY c.STT;
END
GO

-- Fuel norm of a settlement (@DoiTuongTinh 'QTVC', or the settlements of the dispatch order @ID1 with
-- 'LDX'): TongKM (else the routes' kilometres), TongDMDau = TongKM x the vehicle's norm per 100 km
-- (S00T_DauXe_DMDau of SoXe), TienDauDM = TongDMDau x DonGiaDau (the settlement's, else LG_Param's).
IF OBJECT_ID(N'[dbo].[LG_TinhDinhMucDau]') IS NOT NULL DROP PROCEDURE [dbo].[LG_TinhDinhMucDau];
GO
CREATE PROCEDURE [dbo].[LG_TinhDinhMucDau]
    @ID1 nvarchar(50),
    @DoiTuongTinh nvarchar(50) = N'QTVC',
    @UserID nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @GiaDau decimal(18,4) = ISNULL((SELECT TOP 1 DonGiaDau FROM dbo.LG_Param ORDER BY ID), 0);
    DECLARE @qt TABLE (ID1 nvarchar(50));
    INSERT INTO @qt (ID1)
    SELECT q.ID1 FROM dbo.LG_QuyetToanVC_INFO q
    WHERE ISNULL(q.Huy, 0) = 0 AND (q.ID1 = @ID1 OR (@DoiTuongTinh = N'LDX' AND q.ID1LDX = @ID1));
    UPDATE q
    SET TongKM = CASE WHEN ISNULL(q.TongKM, 0) <> 0 THEN q.TongKM
                      ELSE ISNULL((SELECT SUM(ISNULL(t.SoKM, 0)) FROM dbo.LG_QuyetToanVC_ITEM i INNER JOIN dbo.LG_TuyenGH_INFO t ON t.MaTuyenGH = i.MaTuyenGH
                                   WHERE i.ID1 = q.ID1 AND ISNULL(i.Huy, 0) = 0), 0) END,
        DonGiaDau = CASE WHEN ISNULL(q.DonGiaDau, 0) <> 0 THEN q.DonGiaDau ELSE @GiaDau END
    FROM dbo.LG_QuyetToanVC_INFO q WHERE q.ID1 IN (SELECT ID1 FROM @qt);
    UPDATE q
    SET TongDMDau = ROUND(ISNULL(q.TongKM, 0) * ISNULL((SELECT TOP 1 n.DinhMuc FROM dbo.S00T_DauXe_DMDau n WHERE n.MaXe = q.SoXe AND ISNULL(n.Huy, 0) = 0 ORDER BY n.ID), 0) / 100, 2)
    FROM dbo.LG_QuyetToanVC_INFO q WHERE q.ID1 IN (SELECT ID1 FROM @qt);
    UPDATE q SET TienDauDM = ROUND(ISNULL(q.TongDMDau, 0) * ISNULL(q.DonGiaDau, 0), 0)
    FROM dbo.LG_QuyetToanVC_INFO q WHERE q.ID1 IN (SELECT ID1 FROM @qt);
END
GO

-- Dispatch orders per driver (BKDanhMuc "Phân tích lệnh điều xe"): all trips, those not accepted
-- yet (TrangThaiCT '0' or none), in progress, and completed ('5').
IF OBJECT_ID(N'[dbo].[LG_PhanTich_LDX]') IS NOT NULL DROP VIEW [dbo].[LG_PhanTich_LDX];
GO
CREATE VIEW [dbo].[LG_PhanTich_LDX] AS
SELECT x.TaiXe, TenTX = MAX(k.TenKH_V), TongSoChuyen = COUNT(x.ID1),
       SoChuyenChuaNhan = SUM(CASE WHEN x.TrangThaiCT IS NULL OR x.TrangThaiCT IN (N'', N'0') THEN 1 ELSE 0 END),
       SoChuyenDangNhanLenh = SUM(CASE WHEN x.TrangThaiCT IS NOT NULL AND x.TrangThaiCT NOT IN (N'', N'0', N'5') THEN 1 ELSE 0 END),
       SoChuyenHoanThanh = SUM(CASE WHEN x.TrangThaiCT = N'5' THEN 1 ELSE 0 END),
       TongKM = SUM(ISNULL(x.TongKM, 0))
FROM dbo.LG_LenhDieuXe_INFO x
LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.TaiXe
WHERE ISNULL(x.Huy, 0) = 0
GROUP BY x.TaiXe;
GO

-- Transport plans (LG_KeHoachVC_*, named by the audit log): the trips planned per day, route,
-- vehicle and driver, and the transport orders they serve (ID1Ref).
IF OBJECT_ID(N'[dbo].[LG_KeHoachVC_INFO]') IS NULL
CREATE TABLE [dbo].[LG_KeHoachVC_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [TuNgay] datetime NULL,
    [DenNgay] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [TongSoChuyen] int NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[LG_KeHoachVC_ITEM]') IS NULL
CREATE TABLE [dbo].[LG_KeHoachVC_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [NgayDi] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [MaTuyenGH] nvarchar(50) NULL,
    [NoiNhan] nvarchar(250) NULL,
    [NoiGiao] nvarchar(250) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [SoXe] nvarchar(50) NULL,
    [TaiXe] nvarchar(50) NULL,
    [SoChuyen] int NULL,
    [SoLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Transport ledger (S10T_SoVanTai, named by the audit log): per trip of a settled dispatch order the
-- vehicle, driver, route and kilometres, the freight earned and the costs and fuel spent.
IF OBJECT_ID(N'[dbo].[S10T_SoVanTai]') IS NULL
CREATE TABLE [dbo].[S10T_SoVanTai] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [MaKy] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [SoXe] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [TaiXe] nvarchar(50) NULL,
    [PhuXe] nvarchar(50) NULL,
    [MaTuyenGH] nvarchar(50) NULL,
    [SoKM] decimal(18,4) NULL,
    [SoLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [DoanhThu] decimal(18,4) NULL,
    [ChiPhi] decimal(18,4) NULL,
    [DinhMucDau] decimal(18,4) NULL,
    [DauThucTe] decimal(18,4) NULL,
    [TienDau] decimal(18,4) NULL,
    [DienGiai] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Packing slips (S02T_PhieuDongGoi_*, named by the audit log and the stock vouchers' deletion): the
-- packages of a delivery (ID1Ref / ID2Ref = the sales order, invoice or issue voucher packed) and the
-- goods in each package (SoKien = the package's number).
IF OBJECT_ID(N'[dbo].[S02T_PhieuDongGoi_INFO]') IS NULL
CREATE TABLE [dbo].[S02T_PhieuDongGoi_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [MaKho] nvarchar(50) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [SoKien] int NULL,
    [TongSL] decimal(18,4) NULL,
    [TongTrongLuong] decimal(18,4) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S02T_PhieuDongGoi_ITEM]') IS NULL
CREATE TABLE [dbo].[S02T_PhieuDongGoi_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [SoKien] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [KichThuoc] nvarchar(100) NULL,
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO
