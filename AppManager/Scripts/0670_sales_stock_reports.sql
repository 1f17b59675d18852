-- Report procedures that the report screens of CN5BanHang, CN6MuaHang, CN7Kho, CN8QuanTri (management
-- reports) and CN4ThuChiTien run when they open. Callers: PosReportSources (BaoCaoBanHang / BaoCaoMuaHang /
-- BaoCaoTonKho / BaoCaoThuChi / BaoCaoQuanTri), the MenuForm loaders (PosBanHang/Bc*, MuaHang/Bc*,
-- PosKho/BcTonKhoLoaders, Pos_BaoCao/BcQuanTriLoaders, PosThuChi/Bc*), S10F_BC_TheKho, S10F_BC_NTP_XNVL,
-- S10F_BC_HoaHongTheoNVKD, the warehouse-position lookups and BkApprovalPoliciesLoader.
-- Parameters are those the callers pass (all optional); result columns are those the reports sum,
-- group and colour by (WithSubTotalCols / WithGroupBy / WithShowOnGroup / WithColor) plus the codes and
-- names a row needs. Sales come from S04T_HOADONBAN_*, customer returns from S04T_PhieuTraHangKH_*,
-- orders from S04T_DonDatHangBan_* / S03T_DonDatHangMua_*, purchases from S03T_HoaDonMua_*, returns to
-- suppliers from S03T_PhieuTraHangNCC_*, stock from S00T_DKTonKho (opening per year) and
-- S01T_PhieuNXCKho_* (LoaiNX 0 receipt, 1 issue, 2 transfer MaKhoX -> MaKhoN) with the sales invoices'
-- goods issued, cash from S05T_ThuChiTien*.
-- Dates compare by day (@DenNgay inclusive). Multi-choice filters (MultiCombo*) may list codes with ','.

-- Stock movements, one row per warehouse and line: receipts and issues as they are, a transfer line as
-- an issue from MaKhoX and a receipt into MaKhoN, a sales invoice's goods line as an issue at its cost,
-- SoLuong x HeSoQD x GiaVon (GiaVon is per base unit, as the cost run writes it). Seq orders the
-- rows of one voucher (stock cards). Quantities are in the line's unit (MaDVT); the stock reports below
-- take them to the goods' base unit by S00T_HangHoa_DVT.HeSoQD, as the stock procedures of 0750 do.
IF OBJECT_ID(N'[dbo].[S10V_NhapXuatKho]') IS NOT NULL DROP VIEW [dbo].[S10V_NhapXuatKho];
GO
CREATE VIEW [dbo].[S10V_NhapXuatKho] AS
SELECT p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.MaBP, p.GhiChu AS DienGiai, i.ID * 2 AS Seq,
       ISNULL(NULLIF(i.MaKho, N''), p.KhoNhap) AS MaKho, i.MaHang, i.MaDVT, i.ViTriKho, i.IdLot, i.SoLot, i.HanDung,
       i.SoLuong AS SLNhap, i.SoLuongCW AS SLCWNhap, i.ThanhTien AS TienNhap,
       CAST(0 AS decimal(18,4)) AS SLXuat, CAST(0 AS decimal(18,4)) AS SLCWXuat, CAST(0 AS decimal(18,4)) AS TienXuat, 0 AS LaCK
FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
WHERE p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX = 0
UNION ALL
SELECT p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.MaBP, p.GhiChu, i.ID * 2,
       ISNULL(NULLIF(i.MaKho, N''), p.KhoXuat), i.MaHang, i.MaDVT, i.ViTriKho, i.IdLot, i.SoLot, i.HanDung,
       0, 0, 0, i.SoLuong, i.SoLuongCW, i.ThanhTien, 0
FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
WHERE p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX = 1
UNION ALL
SELECT p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.MaBP, p.GhiChu, i.ID * 2,
       ISNULL(NULLIF(i.MaKhoX, N''), p.KhoXuat), i.MaHang, i.MaDVT, i.ViTriKhoX, i.IdLot, i.SoLot, i.HanDung,
       0, 0, 0, i.SoLuong, i.SoLuongCW, i.ThanhTien, 1
FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
WHERE p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX = 2
UNION ALL
SELECT p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.MaBP, p.GhiChu, i.ID * 2 + 1,
       ISNULL(NULLIF(i.MaKhoN, N''), p.KhoNhap), i.MaHang, i.MaDVT, i.ViTriKhoN, i.IdLot, i.SoLot, i.HanDung,
       i.SoLuong, i.SoLuongCW, i.ThanhTien, 0, 0, 0, 1
FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
WHERE p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX = 2
UNION ALL
SELECT p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.MaCNBP, p.DienGiai, i.ID * 2,
       ISNULL(NULLIF(i.MaKho, N''), p.MaKho), i.MaHang, i.MaDVT, NULL, i.IdLot, i.SoLot, i.HanDung,
       0, 0, 0, i.SoLuong, i.SoLuongCW, ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * ISNULL(i.GiaVon, 0), 0
FROM dbo.S04T_HOADONBAN_ITEM i INNER JOIN dbo.S04T_HOADONBAN_INFO p ON p.ID1 = i.ID1
LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
WHERE ISNULL(p.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND ISNULL(i.MaHang, N'') <> N'';
GO

-- ===== Sales (CN5BanHang) =====

-- Daily sales summary (S10F_BC_TongHopDoanhThuNgay): per day the invoices (PhaiThu) and the customer
-- returns (PhaiTra); DoanhThu = PhaiThu - PhaiTra.
IF OBJECT_ID(N'[dbo].[S10S_BC_TongHopDoanhThuNgay]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TongHopDoanhThuNgay];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TongHopDoanhThuNgay]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT Ngay = CAST(x.Ngay AS datetime), SoHoaDon = SUM(x.SoHD), TienHang = SUM(x.TienHang), TienThue = SUM(x.TienThue),
           TienCK = SUM(x.TienCK), PhaiThu = SUM(x.PhaiThu), PhaiTra = SUM(x.PhaiTra), DoanhThu = SUM(x.PhaiThu) - SUM(x.PhaiTra)
    FROM (
        SELECT Ngay = CONVERT(nvarchar(10), a.NgayLap, 112), SoHD = 1, TienHang = ISNULL(a.TienHang, 0), TienThue = ISNULL(a.TienThue, 0),
               TienCK = ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0), PhaiThu = ISNULL(a.TongTien, 0), PhaiTra = CAST(0 AS decimal(18,4))
        FROM dbo.S04T_HOADONBAN_INFO a
        WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
        UNION ALL
        SELECT CONVERT(nvarchar(10), r.NgayLap, 112), 0, -ISNULL(r.TienHang, 0), -ISNULL(r.TienThue, 0), -ISNULL(r.TienCK, 0), 0, ISNULL(r.TongTien, 0)
        FROM dbo.S04T_PhieuTraHangKH_INFO r
        WHERE r.Huy = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
    GROUP BY x.Ngay
    ORDER BY x.Ngay;
END
GO

-- Daily sales in detail (S10F_BC_ChiTietDoanhThuNgay): every invoice (PhaiThu) and customer return
-- (PhaiTra) of the period; CKHoaDon = the discount on the whole invoice.
IF OBJECT_ID(N'[dbo].[S10S_BC_ChiTietDoanhThuNgay]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_ChiTietDoanhThuNgay];
GO
CREATE PROCEDURE [dbo].[S10S_BC_ChiTietDoanhThuNgay]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @Type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT x.NgayLap, x.ID1, x.ID2, x.LoaiCT, x.SoHoaDon, x.MaKH, TenKH = ISNULL(NULLIF(x.TenKH, N''), kh.TenKH_V),
           x.TienHang, x.TienThue, x.TienCK, x.CKHoaDon, x.PhaiThu, x.PhaiTra
    FROM (
        SELECT a.NgayLap, a.ID1, a.ID2, a.LoaiCT, a.SoHoaDon, a.MaKH, a.TenKH, TienHang = ISNULL(a.TienHang, 0), TienThue = ISNULL(a.TienThue, 0),
               TienCK = ISNULL(a.TienCK, 0), CKHoaDon = ISNULL(a.TienCKMaster, 0), PhaiThu = ISNULL(a.TongTien, 0), PhaiTra = CAST(0 AS decimal(18,4))
        FROM dbo.S04T_HOADONBAN_INFO a
        WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
        UNION ALL
        SELECT r.NgayLap, r.ID1, r.ID2, r.LoaiCT, r.SoHoaDon, r.MaKH, NULL, ISNULL(r.TienHang, 0), ISNULL(r.TienThue, 0),
               ISNULL(r.TienCK, 0), ISNULL(r.TienCKMaster, 0), 0, ISNULL(r.TongTien, 0)
        FROM dbo.S04T_PhieuTraHangKH_INFO r
        WHERE r.Huy = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = x.MaKH
    ORDER BY x.NgayLap, x.ID2;
END
GO

-- Sales by day (S10F_BCDoanhThuNhomTheoNgay, the home revenue widget): invoice totals per day.
IF OBJECT_ID(N'[dbo].[S10S_BCDoanhThuNhomTheoNgay]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCDoanhThuNhomTheoNgay];
GO
CREATE PROCEDURE [dbo].[S10S_BCDoanhThuNhomTheoNgay]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT Ngay = CAST(CONVERT(nvarchar(10), a.NgayLap, 112) AS datetime), SoHoaDon = COUNT(*),
           TienHang = SUM(ISNULL(a.TienHang, 0)), TienThue = SUM(ISNULL(a.TienThue, 0)),
           TienCK = SUM(ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0)), TongTien = SUM(ISNULL(a.TongTien, 0))
    FROM dbo.S04T_HOADONBAN_INFO a
    WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
    GROUP BY CONVERT(nvarchar(10), a.NgayLap, 112)
    ORDER BY CONVERT(nvarchar(10), a.NgayLap, 112);
END
GO

-- Sales by month (S10F_BCDoanhThuNhomTheoThang): from month @TuThang/@TuNam to @DenThang/@DenNam.
IF OBJECT_ID(N'[dbo].[S10S_BCDoanhThuNhomTheoThang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCDoanhThuNhomTheoThang];
GO
CREATE PROCEDURE [dbo].[S10S_BCDoanhThuNhomTheoThang]
    @TuThang int = 1,
    @TuNam int = NULL,
    @DenThang int = 12,
    @DenNam int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu int = ISNULL(@TuNam, 1900) * 100 + ISNULL(@TuThang, 1);
    DECLARE @Den int = ISNULL(@DenNam, 9998) * 100 + ISNULL(@DenThang, 12);
    SELECT Nam = YEAR(a.NgayLap), Thang = MONTH(a.NgayLap),
           Ky = RIGHT(N'0' + CAST(MONTH(a.NgayLap) AS nvarchar(2)), 2) + N'/' + CAST(YEAR(a.NgayLap) AS nvarchar(4)),
           SoHoaDon = COUNT(*), TienHang = SUM(ISNULL(a.TienHang, 0)), TienThue = SUM(ISNULL(a.TienThue, 0)),
           TienCK = SUM(ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0)), TongTien = SUM(ISNULL(a.TongTien, 0))
    FROM dbo.S04T_HOADONBAN_INFO a
    WHERE a.Huy = 0 AND YEAR(a.NgayLap) * 100 + MONTH(a.NgayLap) BETWEEN @Tu AND @Den
    GROUP BY YEAR(a.NgayLap), MONTH(a.NgayLap)
    ORDER BY YEAR(a.NgayLap), MONTH(a.NgayLap);
END
GO

-- Sales by year (S10F_BCDoanhThuNhomTheoNam).
IF OBJECT_ID(N'[dbo].[S10S_BCDoanhThuNhomTheoNam]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCDoanhThuNhomTheoNam];
GO
CREATE PROCEDURE [dbo].[S10S_BCDoanhThuNhomTheoNam]
    @TuNam int = NULL,
    @DenNam int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Nam = YEAR(a.NgayLap), SoHoaDon = COUNT(*), TienHang = SUM(ISNULL(a.TienHang, 0)), TienThue = SUM(ISNULL(a.TienThue, 0)),
           TienCK = SUM(ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0)), TongTien = SUM(ISNULL(a.TongTien, 0))
    FROM dbo.S04T_HOADONBAN_INFO a
    WHERE a.Huy = 0 AND YEAR(a.NgayLap) BETWEEN ISNULL(@TuNam, 1900) AND ISNULL(@DenNam, 9998)
    GROUP BY YEAR(a.NgayLap)
    ORDER BY YEAR(a.NgayLap);
END
GO

-- Sales per employee who made the invoice (S10F_BC_DoanhSoNhanVienLapPhieu).
IF OBJECT_ID(N'[dbo].[S10S_BC_DoanhSoNhanVienLapPhieu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_DoanhSoNhanVienLapPhieu];
GO
CREATE PROCEDURE [dbo].[S10S_BC_DoanhSoNhanVienLapPhieu]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaNV nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT MaNV = a.MaNVLap, TenNV = MAX(nv.TenKH_V), SoHoaDon = COUNT(*), TienHang = SUM(ISNULL(a.TienHang, 0)),
           TienCK = SUM(ISNULL(a.TienCK, 0) + ISNULL(a.TienCKMaster, 0)), TienThue = SUM(ISNULL(a.TienThue, 0)), TongTien = SUM(ISNULL(a.TongTien, 0))
    FROM dbo.S04T_HOADONBAN_INFO a
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaNV, N'') = N'' OR a.MaNVLap = @MaNV)
    GROUP BY a.MaNVLap
    ORDER BY a.MaNVLap;
END
GO

-- Sales per salesperson (S10F_BC_DoanhSoTheoNVKD): invoices less the customer returns of the same
-- salesperson.
IF OBJECT_ID(N'[dbo].[S10S_BC_DoanhSoTheoNVKD]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_DoanhSoTheoNVKD];
GO
CREATE PROCEDURE [dbo].[S10S_BC_DoanhSoTheoNVKD]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaNV nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT MaNV = x.MaNV, TenNV = MAX(nv.TenKH_V), SoHoaDon = SUM(x.SoHD), DoanhSo = SUM(x.DoanhSo),
           TraHang = SUM(x.TraHang), TongTien = SUM(x.DoanhSo) - SUM(x.TraHang)
    FROM (
        SELECT MaNV = a.MaNVKD, SoHD = 1, DoanhSo = ISNULL(a.TongTien, 0), TraHang = CAST(0 AS decimal(18,4))
        FROM dbo.S04T_HOADONBAN_INFO a
        WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
        UNION ALL
        SELECT r.MaNVKD, 0, 0, ISNULL(r.TongTien, 0)
        FROM dbo.S04T_PhieuTraHangKH_INFO r
        WHERE r.Huy = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = x.MaNV
    WHERE ISNULL(@MaNV, N'') = N'' OR x.MaNV = @MaNV
    GROUP BY x.MaNV
    ORDER BY x.MaNV;
END
GO

-- Sales per customer (S10F_BC_TongHopDoanhSoKH): quantity and amount sold (SoTien) per customer.
IF OBJECT_ID(N'[dbo].[S10S_TongHopDoanhSoKhachHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_TongHopDoanhSoKhachHang];
GO
CREATE PROCEDURE [dbo].[S10S_TongHopDoanhSoKhachHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT a.MaKH, TenKH = MAX(ISNULL(kh.TenKH_V, a.TenKH)), NhomKH = MAX(kh.NhomKH), TenNhom = MAX(nk.TenNhom_V),
           DienThoai = MAX(kh.DienThoai), SoHoaDon = COUNT(DISTINCT a.ID1),
           SoLuong = SUM(ISNULL(i.SoLuong, 0)), SoTien = SUM(ISNULL(i.ThanhTien, 0))
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    GROUP BY a.MaKH
    ORDER BY SUM(ISNULL(i.ThanhTien, 0)) DESC;
END
GO

-- Sold goods grouped by customer group and customer (S10F_BC_BanHangNhomTheoKH). @Type 0 shows the
-- quantity in the base unit (S00T_HangHoa.DVT, through S00T_HangHoa_DVT.HeSoQD), 1 in the unit sold.
-- TienCKHoaDon = the line's share of the whole-invoice discount.
IF OBJECT_ID(N'[dbo].[S10S_BC_BanHangNhomTheoKH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_BanHangNhomTheoKH];
GO
CREATE PROCEDURE [dbo].[S10S_BC_BanHangNhomTheoKH]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaNhom nvarchar(50) = N'',
    @MaTheVip nvarchar(50) = N'',
    @coCK int = 0,
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT NhomKH = kh.NhomKH, TenNhom = nk.TenNhom_V, a.MaKH, TenKH = ISNULL(kh.TenKH_V, a.TenKH),
           a.ID1, a.ID2, a.NgayLap, a.SoHoaDon, i.MaHang,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = CASE WHEN ISNULL(@Type, 0) = 1 THEN i.MaDVT ELSE ISNULL(h.DVT, i.MaDVT) END,
           SoLuong = CASE WHEN ISNULL(@Type, 0) = 1 THEN ISNULL(i.SoLuong, 0) ELSE ISNULL(i.SoLuong, 0) * ISNULL(NULLIF(d.HeSoQD, 0), 1) END,
           DonGia = i.GiaBan, DoanhThu = ISNULL(i.TienHang, 0), ChietKhau = ISNULL(i.TienCK, 0), ChietKhau2 = ISNULL(i.TienCK2, 0),
           TienCKHoaDon = CASE WHEN ISNULL(a.TienHang, 0) <> 0 THEN ISNULL(a.TienCKMaster, 0) * ISNULL(i.TienHang, 0) / a.TienHang ELSE 0 END,
           ThueGTGT = ISNULL(i.TienVAT, 0), TongTien = ISNULL(i.ThanhTien, 0)
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT d ON d.MaHang = i.MaHang AND d.MaDVT = i.MaDVT
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)
      AND (ISNULL(@MaNhom, N'') = N'' OR kh.NhomKH = @MaNhom)
    ORDER BY kh.NhomKH, a.MaKH, a.NgayLap, a.ID2, i.ID;
END
GO

-- Sold lines per invoice (S10F_BC_ChiTietHangBanTheoHoaDon); rows of one invoice stay together (the
-- export totals them by SoHoaDon). CKHoaDon = the line's share of the whole-invoice discount.
IF OBJECT_ID(N'[dbo].[S10S_BaoCaoChiTietHangBanTheoHoaDon]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BaoCaoChiTietHangBanTheoHoaDon];
GO
CREATE PROCEDURE [dbo].[S10S_BaoCaoChiTietHangBanTheoHoaDon]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT NgayHT = ISNULL(a.NgayHT, a.NgayLap), SoHoaDon = ISNULL(NULLIF(a.SoHoaDon, N''), a.ID2), a.ID1, a.ID2, a.MaKH,
           TenKH = ISNULL(NULLIF(a.TenKH, N''), kh.TenKH_V), i.MaHang, TenHang = ISNULL(NULLIF(i.TenHang2, N''), h.TenHang_V),
           DVT = i.MaDVT, SoLuong = ISNULL(i.SoLuong, 0), DonGia = i.GiaBan, TienHang = ISNULL(i.TienHang, 0),
           TienCK = ISNULL(i.TienCK, 0), TienCK2 = ISNULL(i.TienCK2, 0),
           CKHoaDon = CASE WHEN ISNULL(a.TienHang, 0) <> 0 THEN ISNULL(a.TienCKMaster, 0) * ISNULL(i.TienHang, 0) / a.TienHang ELSE 0 END,
           TienThue = ISNULL(i.TienVAT, 0), ThanhTien = ISNULL(i.ThanhTien, 0)
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
    ORDER BY ISNULL(NULLIF(a.SoHoaDon, N''), a.ID2), a.NgayLap, i.ID;
END
GO

-- Goods returned by customers (S10F_BC_TongHopHangXuatTraTuKH), totals per goods (the report passes
-- @Type 1). DoanhThu = goods value returned, TienVon = cost returned.
IF OBJECT_ID(N'[dbo].[S10S_BC_TongHopHangXuatTraTuKH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TongHopHangXuatTraTuKH];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TongHopHangXuatTraTuKH]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @Type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT i.MaHang, TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(ISNULL(h.DVT, i.MaDVT)), SoLuong = SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)),
           TienVon = SUM(ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)), DoanhThu = SUM(ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0)),
           ThueGTGT = SUM(ISNULL(i.TienVAT, 0)), TongTien = SUM(ISNULL(i.ThanhTien, 0))
    FROM dbo.S04T_PhieuTraHangKH_ITEM i
    INNER JOIN dbo.S04T_PhieuTraHangKH_INFO r ON r.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    WHERE r.Huy = 0 AND i.Huy = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR r.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), r.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    GROUP BY i.MaHang
    ORDER BY i.MaHang;
END
GO

-- Progress of sales orders (S10F_BC_TinhHinhTH_DonHangBan): per order line the quantity ordered (SLDat),
-- invoiced (SoLuongHDB: invoice lines made from it, IDItemReft = the order line, or ID1Ref = the order
-- and the same goods) and still open (SoLuongCL); the same for the catch-weight (CW) and area (M2)
-- quantities. TenHD = the order number and customer, the group title. @Type 3 = one row per order.
IF OBJECT_ID(N'[dbo].[S10S_BC_TinhHinhTH_DonHangBan]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TinhHinhTH_DonHangBan];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TinhHinhTH_DonHangBan]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaDDH nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT y.*, SoLuongCL = y.SLDat - y.SoLuongHDB, SoLuongCWCL = y.SoLuongCW - y.SoLuongCWHDB, SoLuongM2CL = y.SoLuongM2 - y.SoLuongM2HDB
    FROM (
        SELECT o.ID1, o.ID2, o.NgayLap, NgayGiao = ISNULL(d.NgayGiaoHang, o.NgayGiaoHang), o.MaKH,
               TenKH = ISNULL(NULLIF(o.TenKH, N''), kh.TenKH_V), TenHD = ISNULL(o.ID2, N'') + N' - ' + ISNULL(NULLIF(o.TenKH, N''), ISNULL(kh.TenKH_V, N'')),
               d.ID AS IDItem, d.MaHang, TenHang = ISNULL(NULLIF(d.TenHang2, N''), h.TenHang_V), DVT = d.MaDVT,
               SLDat = ISNULL(d.SoLuong, 0), DonGia = d.GiaBan, TienDat = ISNULL(d.ThanhTien, 0),
               TienCoc = CASE WHEN d.ID = (SELECT MIN(d2.ID) FROM dbo.S04T_DonDatHangBan_ITEM d2 WHERE d2.ID1 = o.ID1 AND d2.Huy = 0) THEN ISNULL(o.TienCoc, 0) ELSE 0 END,
               SoLuong = ISNULL(d.SoLuong, 0), SoLuongCW = ISNULL(d.SoLuongCW, 0), SoLuongM2 = CAST(0 AS decimal(18,4)),
               SoLuongHDB = ISNULL((SELECT SUM(b.SoLuong) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                    WHERE a.Huy = 0 AND b.Huy = 0 AND (b.IDItemReft = d.ID OR (b.IDItemReft IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
               SoLuongCWHDB = ISNULL((SELECT SUM(b.SoLuongCW) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                    WHERE a.Huy = 0 AND b.Huy = 0 AND (b.IDItemReft = d.ID OR (b.IDItemReft IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
               SoLuongM2HDB = ISNULL((SELECT SUM(b.SoLuongM2) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                    WHERE a.Huy = 0 AND b.Huy = 0 AND (b.IDItemReft = d.ID OR (b.IDItemReft IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
               o.TrangThaiCT, o.MaNVKD
        FROM dbo.S04T_DonDatHangBan_ITEM d
        INNER JOIN dbo.S04T_DonDatHangBan_INFO o ON o.ID1 = d.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = o.MaKH
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = d.MaHang
        WHERE o.Huy = 0 AND d.Huy = 0 AND o.NgayLap >= @TuNgay AND o.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@MaKH, N'') = N'' OR o.MaKH = @MaKH)
          AND (ISNULL(@MaHang, N'') = N'' OR d.MaHang = @MaHang)
          AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
          AND (ISNULL(@MaDDH, N'') = N'' OR o.ID2 LIKE N'%' + @MaDDH + N'%' OR o.ID1 = @MaDDH)
    ) y
    ORDER BY y.NgayLap, y.ID2, y.IDItem;
END
GO

-- Progress of purchase orders (S10F_BC_TinhHinhTH_DonHangMua): per order line the quantity ordered
-- (SLDat), received on purchase invoices (SoLuongHDM: invoice lines with IDItem = the order line, or
-- ID1Ref = the order and the same goods) and still open (SoLuongCL); also CW and M2 quantities.
IF OBJECT_ID(N'[dbo].[S10S_BC_TinhHinhTH_DonHangMua]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TinhHinhTH_DonHangMua];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TinhHinhTH_DonHangMua]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaDDH nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT y.*, SoLuongCL = y.SLDat - y.SoLuongHDM, SoLuongCWCL = y.SoLuongCW - y.SoLuongCWHDM, SoLuongM2CL = y.SoLuongM2 - y.SoLuongM2HDM
    FROM (
        SELECT o.ID1, o.ID2, o.NgayLap, NgayGiao = ISNULL(d.NgayGiao, o.NgayGiao), o.MaKH, TenKH = kh.TenKH_V,
               TenHD = ISNULL(NULLIF(o.TenHD, N''), ISNULL(o.ID2, N'') + N' - ' + ISNULL(kh.TenKH_V, N'')),
               d.ID AS IDItem, d.MaHang, TenHang = ISNULL(NULLIF(d.TenHang2, N''), h.TenHang_V), DVT = d.MaDVT,
               SLDat = ISNULL(d.SoLuong, 0), d.DonGia, TienDat = ISNULL(d.ThanhTien, 0),
               TienCoc = CASE WHEN d.ID = (SELECT MIN(d2.ID) FROM dbo.S03T_DonDatHangMua_ITEM d2 WHERE d2.ID1 = o.ID1 AND d2.Huy = 0) THEN ISNULL(o.TienCoc, 0) ELSE 0 END,
               SoLuong = ISNULL(d.SoLuong, 0), SoLuongCW = ISNULL(d.SoLuongCW, 0), SoLuongM2 = ISNULL(d.SoLuongM2, 0),
               SoLuongHDM = ISNULL((SELECT SUM(b.SoLuong) FROM dbo.S03T_HoaDonMua_ITEM b INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = b.ID1
                                    WHERE a.Huy = 0 AND b.Huy = 0 AND (b.IDItem = d.ID OR (b.IDItem IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
               SoLuongCWHDM = ISNULL((SELECT SUM(b.SoLuongCW) FROM dbo.S03T_HoaDonMua_ITEM b INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = b.ID1
                                    WHERE a.Huy = 0 AND b.Huy = 0 AND (b.IDItem = d.ID OR (b.IDItem IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
               SoLuongM2HDM = ISNULL((SELECT SUM(b.SoLuongM2) FROM dbo.S03T_HoaDonMua_ITEM b INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = b.ID1
                                    WHERE a.Huy = 0 AND b.Huy = 0 AND (b.IDItem = d.ID OR (b.IDItem IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
               o.TrangThaiCT, o.NgayDong
        FROM dbo.S03T_DonDatHangMua_ITEM d
        INNER JOIN dbo.S03T_DonDatHangMua_INFO o ON o.ID1 = d.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = o.MaKH
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = d.MaHang
        WHERE o.Huy = 0 AND d.Huy = 0 AND o.NgayLap >= @TuNgay AND o.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@MaKH, N'') = N'' OR o.MaKH = @MaKH)
          AND (ISNULL(@MaHang, N'') = N'' OR d.MaHang = @MaHang)
          AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
          AND (ISNULL(@MaDDH, N'') = N'' OR o.ID1 = @MaDDH OR o.ID2 = @MaDDH)
    ) y
    ORDER BY y.NgayLap, y.ID2, y.IDItem;
END
GO

-- Delivery journal (S10S_NhatKyGiaoHang): invoices of the period with their delivery data. @Type '1' lists
-- the sales orders instead (with the deposit TienCoc); on invoices TienCoc = what was already paid.
IF OBJECT_ID(N'[dbo].[S10S_NhatKyGiaoHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_NhatKyGiaoHang];
GO
CREATE PROCEDURE [dbo].[S10S_NhatKyGiaoHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @NhomKH nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVGiaoHang nvarchar(50) = N'',
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT x.ID1, x.ID2, x.NgayLap, x.NgayGiaoHang, x.MaKH, TenKH = ISNULL(NULLIF(x.TenKH, N''), kh.TenKH_V), NhomKH = kh.NhomKH,
           x.DienThoai, x.DcGiaoHang, x.MaKho, x.MaNVKD, TenNVKD = nk.TenKH_V, x.MaNVLap, TenNVLap = nl.TenKH_V,
           x.NVGiaoHang, TenNVGiaoHang = ng.TenKH_V, x.TongTien, x.TienCoc, ConLai = ISNULL(x.TongTien, 0) - ISNULL(x.TienCoc, 0), x.GhiChu
    FROM (
        SELECT a.ID1, a.ID2, a.NgayLap, a.NgayGiaoHang, a.MaKH, a.TenKH, a.DienThoai, a.DcGiaoHang, a.MaKho, a.MaNVKD, a.MaNVLap, a.NVGiaoHang,
               TongTien = ISNULL(a.TongTien, 0), TienCoc = ISNULL(a.TienDaTra, 0), a.GhiChu
        FROM dbo.S04T_HOADONBAN_INFO a
        WHERE ISNULL(@Type, N'') <> N'1' AND a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
        UNION ALL
        SELECT o.ID1, o.ID2, o.NgayLap, o.NgayGiaoHang, o.MaKH, o.TenKH, o.DienThoai, o.DcGiaoHang, o.MaKho, o.MaNVKD, o.MaNVLap, o.NVGiaoHang,
               ISNULL(o.TongTien, 0), ISNULL(o.TienCoc, 0), o.GhiChu
        FROM dbo.S04T_DonDatHangBan_INFO o
        WHERE @Type = N'1' AND o.Huy = 0 AND o.NgayLap >= @TuNgay AND o.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = x.MaKH
    LEFT JOIN dbo.S00T_KhachHang nk ON nk.MaKH = x.MaNVKD
    LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = x.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang ng ON ng.MaKH = x.NVGiaoHang
    WHERE (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKH, N'') = N'' OR x.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho)
      AND (ISNULL(@NVKD, N'') = N'' OR x.MaNVKD = @NVKD)
      AND (ISNULL(@NVLP, N'') = N'' OR x.MaNVLap = @NVLP)
      AND (ISNULL(@NVGiaoHang, N'') = N'' OR x.NVGiaoHang = @NVGiaoHang)
    ORDER BY x.NgayLap, x.ID2;
END
GO

-- Sales per salesperson for the commission report (S10F_BC_HoaHongTheoNVKD; the detail form reads
-- MaNVKD / TenNVKD): invoices less customer returns of the period per salesperson (SalespersonID
-- filters one). The commission rates of the sales policies (S00T_SalesPolicies) are not shipped.
IF OBJECT_ID(N'[dbo].[S10S_DiscountSalesPolicies]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_DiscountSalesPolicies];
GO
CREATE PROCEDURE [dbo].[S10S_DiscountSalesPolicies]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @SalespersonID nvarchar(50) = N'',
    @Type nvarchar(10) = N'0',
    @Groupby nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT MaNVKD = x.MaNVKD, TenNVKD = MAX(nv.TenKH_V), SoHoaDon = SUM(x.SoHD), TienHang = SUM(x.TienHang),
           DoanhSo = SUM(x.DoanhSo), TraHang = SUM(x.TraHang), DoanhSoThuan = SUM(x.DoanhSo) - SUM(x.TraHang)
    FROM (
        SELECT MaNVKD = a.MaNVKD, SoHD = 1, TienHang = ISNULL(a.TienHang, 0), DoanhSo = ISNULL(a.TongTien, 0), TraHang = CAST(0 AS decimal(18,4))
        FROM dbo.S04T_HOADONBAN_INFO a
        WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
        UNION ALL
        SELECT r.MaNVKD, 0, 0, 0, ISNULL(r.TongTien, 0)
        FROM dbo.S04T_PhieuTraHangKH_INFO r
        WHERE r.Huy = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = x.MaNVKD
    WHERE ISNULL(x.MaNVKD, N'') <> N'' AND (ISNULL(@SalespersonID, N'') = N'' OR x.MaNVKD = @SalespersonID)
    GROUP BY x.MaNVKD
    ORDER BY x.MaNVKD;
END
GO

-- Customers whose birthday (day and month of S00T_KhachHang.SinhNhat) falls between @TuNgay and @DenNgay
-- (S10F_NhacNhoSinhNhat); a range over the new year wraps.
IF OBJECT_ID(N'[dbo].[S10S_SinhNhatTrongThang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_SinhNhatTrongThang];
GO
CREATE PROCEDURE [dbo].[S10S_SinhNhatTrongThang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, GETDATE());
    SET @DenNgay = ISNULL(@DenNgay, @TuNgay);
    DECLARE @Tu int = MONTH(@TuNgay) * 100 + DAY(@TuNgay);
    DECLARE @Den int = MONTH(@DenNgay) * 100 + DAY(@DenNgay);
    SELECT k.MaKH, TenKH = k.TenKH_V, k.SinhNhat, NgaySinh = DAY(k.SinhNhat), ThangSinh = MONTH(k.SinhNhat),
           k.NhomKH, k.DienThoai, k.Mobile, k.Email, k.DiaChi
    FROM dbo.S00T_KhachHang k
    WHERE ISNULL(k.Huy, 0) = 0 AND k.SinhNhat IS NOT NULL
      AND ((@Tu <= @Den AND MONTH(k.SinhNhat) * 100 + DAY(k.SinhNhat) BETWEEN @Tu AND @Den)
        OR (@Tu > @Den AND (MONTH(k.SinhNhat) * 100 + DAY(k.SinhNhat) >= @Tu OR MONTH(k.SinhNhat) * 100 + DAY(k.SinhNhat) <= @Den)))
    ORDER BY MONTH(k.SinhNhat), DAY(k.SinhNhat), k.MaKH;
END
GO

-- Quantities per month in columns (S10F_BC_NhapHangTheoThang): one row per goods, one column per month
-- of the period ([MM/yyyy]) and TongCong. @SourceType: 1 stock receipts, 2 stock issues (transfers left
-- out), 3 purchase invoices, 4 sales invoices, 6 returns to suppliers.
IF OBJECT_ID(N'[dbo].[S10S_ReportColForMonth]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_ReportColForMonth];
GO
CREATE PROCEDURE [dbo].[S10S_ReportColForMonth]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @SourceType nvarchar(10) = N'4',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKH nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(month, -11, @DenNgay));
    DECLARE @src nvarchar(max);
    IF @SourceType = N'1'
        SET @src = N'SELECT NgayLap, MaKho, MaHang, MaKH, SoLuong = SLNhap, MaDVT FROM dbo.S10V_NhapXuatKho WHERE LaCK = 0 AND SLNhap <> 0';
    ELSE IF @SourceType = N'2'
        SET @src = N'SELECT NgayLap, MaKho, MaHang, MaKH, SoLuong = SLXuat, MaDVT FROM dbo.S10V_NhapXuatKho WHERE LaCK = 0 AND SLXuat <> 0';
    ELSE IF @SourceType = N'3'
        SET @src = N'SELECT a.NgayLap, MaKho = ISNULL(NULLIF(i.MaKho, N''''), a.MaKho), i.MaHang, a.MaKH, i.SoLuong, i.MaDVT FROM dbo.S03T_HoaDonMua_ITEM i INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1 WHERE a.Huy = 0 AND i.Huy = 0';
    ELSE IF @SourceType = N'6'
        SET @src = N'SELECT a.NgayLap, MaKho = ISNULL(NULLIF(i.MaKho, N''''), a.MaKho), i.MaHang, a.MaKH, i.SoLuong, i.MaDVT FROM dbo.S03T_PhieuTraHangNCC_ITEM i INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO a ON a.ID1 = i.ID1 WHERE a.Huy = 0 AND i.Huy = 0';
    ELSE
        SET @src = N'SELECT a.NgayLap, MaKho = ISNULL(NULLIF(i.MaKho, N''''), a.MaKho), i.MaHang, a.MaKH, i.SoLuong, i.MaDVT FROM dbo.S04T_HOADONBAN_ITEM i INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1 WHERE a.Huy = 0 AND i.Huy = 0';
    DECLARE @cols nvarchar(max) = N'';
    DECLARE @m datetime = DATEADD(day, 1 - DAY(@TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    WHILE @m <= @DenNgay
    BEGIN
        SET @cols = @cols + N', [' + RIGHT(N'0' + CAST(MONTH(@m) AS nvarchar(2)), 2) + N'/' + CAST(YEAR(@m) AS nvarchar(4))
                  + N'] = SUM(CASE WHEN YEAR(x.NgayLap) = ' + CAST(YEAR(@m) AS nvarchar(4)) + N' AND MONTH(x.NgayLap) = '
                  + CAST(MONTH(@m) AS nvarchar(2)) + N' THEN ISNULL(x.SoLuong, 0) * ISNULL(q.HeSoQD, 1) ELSE 0 END)';
        SET @m = DATEADD(month, 1, @m);
    END
    DECLARE @sql nvarchar(max) = N'SELECT x.MaHang, TenHang = MAX(h.TenHang_V), DVT = MAX(h.DVT)' + @cols
        + N', TongCong = SUM(ISNULL(x.SoLuong, 0) * ISNULL(q.HeSoQD, 1)) FROM (' + @src + N') x LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang'
        + N' LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = x.MaHang AND q.MaDVT = x.MaDVT'
        + N' WHERE x.NgayLap >= @TuNgay AND x.NgayLap < DATEADD(day, 1, @DenNgay)'
        + N' AND (ISNULL(@MaKho, N'''') = N'''' OR x.MaKho = @MaKho) AND (ISNULL(@MaHang, N'''') = N'''' OR x.MaHang = @MaHang)'
        + N' AND (ISNULL(@MaKH, N'''') = N'''' OR x.MaKH = @MaKH) GROUP BY x.MaHang ORDER BY x.MaHang';
    EXEC sp_executesql @sql, N'@TuNgay datetime, @DenNgay datetime, @MaKho nvarchar(50), @MaHang nvarchar(50), @MaKH nvarchar(50)',
         @TuNgay = @TuNgay, @DenNgay = @DenNgay, @MaKho = @MaKho, @MaHang = @MaHang, @MaKH = @MaKH;
END
GO

-- Orders per month in columns (S10S_ReportQueryOrder): @SourceType 1 sales orders, 2 purchase orders;
-- one row per goods, one column per month ([MM/yyyy]) and TongCong. @Type 2 sums amounts, otherwise
-- quantities.
IF OBJECT_ID(N'[dbo].[S10S_ReportQueryOrder]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_ReportQueryOrder];
GO
CREATE PROCEDURE [dbo].[S10S_ReportQueryOrder]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @SourceType nvarchar(10) = N'1',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @Type nvarchar(10) = N'1'
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(month, -11, @DenNgay));
    DECLARE @val nvarchar(50) = CASE WHEN @Type = N'2' THEN N'i.ThanhTien' ELSE N'i.SoLuong * ISNULL(q.HeSoQD, 1)' END;
    DECLARE @src nvarchar(max);
    IF @SourceType = N'2'
        SET @src = N'SELECT a.NgayLap, MaKho = ISNULL(NULLIF(i.MaKho, N''''), a.MaKho), i.MaHang, a.MaKH, SoLuong = ' + @val + N' FROM dbo.S03T_DonDatHangMua_ITEM i INNER JOIN dbo.S03T_DonDatHangMua_INFO a ON a.ID1 = i.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT WHERE a.Huy = 0 AND i.Huy = 0';
    ELSE
        SET @src = N'SELECT a.NgayLap, MaKho = ISNULL(NULLIF(i.MaKho, N''''), a.MaKho), i.MaHang, a.MaKH, SoLuong = ' + @val + N' FROM dbo.S04T_DonDatHangBan_ITEM i INNER JOIN dbo.S04T_DonDatHangBan_INFO a ON a.ID1 = i.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT WHERE a.Huy = 0 AND i.Huy = 0';
    DECLARE @cols nvarchar(max) = N'';
    DECLARE @m datetime = DATEADD(day, 1 - DAY(@TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    WHILE @m <= @DenNgay
    BEGIN
        SET @cols = @cols + N', [' + RIGHT(N'0' + CAST(MONTH(@m) AS nvarchar(2)), 2) + N'/' + CAST(YEAR(@m) AS nvarchar(4))
                  + N'] = SUM(CASE WHEN YEAR(x.NgayLap) = ' + CAST(YEAR(@m) AS nvarchar(4)) + N' AND MONTH(x.NgayLap) = '
                  + CAST(MONTH(@m) AS nvarchar(2)) + N' THEN ISNULL(x.SoLuong, 0) ELSE 0 END)';
        SET @m = DATEADD(month, 1, @m);
    END
    DECLARE @sql nvarchar(max) = N'SELECT x.MaHang, TenHang = MAX(h.TenHang_V), DVT = MAX(h.DVT)' + @cols
        + N', TongCong = SUM(ISNULL(x.SoLuong, 0)) FROM (' + @src + N') x LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang'
        + N' WHERE x.NgayLap >= @TuNgay AND x.NgayLap < DATEADD(day, 1, @DenNgay)'
        + N' AND (ISNULL(@MaKho, N'''') = N'''' OR x.MaKho = @MaKho) AND (ISNULL(@MaHang, N'''') = N'''' OR x.MaHang = @MaHang)'
        + N' AND (ISNULL(@MaKH, N'''') = N'''' OR x.MaKH = @MaKH) GROUP BY x.MaHang ORDER BY x.MaHang';
    EXEC sp_executesql @sql, N'@TuNgay datetime, @DenNgay datetime, @MaKho nvarchar(50), @MaHang nvarchar(50), @MaKH nvarchar(50)',
         @TuNgay = @TuNgay, @DenNgay = @DenNgay, @MaKho = @MaKho, @MaHang = @MaHang, @MaKH = @MaKH;
END
GO

-- ===== Purchases (CN6MuaHang) =====

-- Purchased lines grouped by supplier (S10F_BC_NhapMuaNhomTheoNCC); ChiPhi = the purchase costs put on the line.
IF OBJECT_ID(N'[dbo].[S10S_BC_NhapMuaNhomTheoNCC]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_NhapMuaNhomTheoNCC];
GO
CREATE PROCEDURE [dbo].[S10S_BC_NhapMuaNhomTheoNCC]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @Type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT a.MaKH, TenKH = kh.TenKH_V, a.ID1, a.ID2, a.NgayLap, a.SoHoaDon, i.MaHang,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE ISNULL(NULLIF(i.TenHang2, N''), h.TenHang_V) END,
           DVT = i.MaDVT, MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho), SoLuong = ISNULL(i.SoLuong, 0), i.DonGia,
           ChiPhi = ISNULL(i.ChiPhi, 0), ThanhTien = ISNULL(i.ThanhTien, 0)
    FROM dbo.S03T_HoaDonMua_ITEM i
    INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    ORDER BY a.MaKH, a.NgayLap, a.ID2, i.ID;
END
GO

-- Purchased goods totalled per goods (S10F_BC_TongHopHangNhapMua): TongTien = ThanhTien + ChiPhi.
IF OBJECT_ID(N'[dbo].[S10S_BC_TongHopHangNhapMua]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TongHopHangNhapMua];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TongHopHangNhapMua]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @Type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT i.MaHang, TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(ISNULL(h.DVT, i.MaDVT)), SoLuong = SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)), ThanhTien = SUM(ISNULL(i.ThanhTien, 0)),
           ChiPhi = SUM(ISNULL(i.ChiPhi, 0)), TongTien = SUM(ISNULL(i.ThanhTien, 0) + ISNULL(i.ChiPhi, 0))
    FROM dbo.S03T_HoaDonMua_ITEM i
    INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    GROUP BY i.MaHang
    ORDER BY i.MaHang;
END
GO

-- Goods returned to suppliers totalled per goods (S10F_BC_TongHopHangXuatTraNCC).
IF OBJECT_ID(N'[dbo].[S10S_BC_TongHopHangXuatTraNCC]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TongHopHangXuatTraNCC];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TongHopHangXuatTraNCC]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @Type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT i.MaHang, TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(ISNULL(h.DVT, i.MaDVT)), SoLuong = SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)), ThanhTien = SUM(ISNULL(i.ThanhTien, 0))
    FROM dbo.S03T_PhieuTraHangNCC_ITEM i
    INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    GROUP BY i.MaHang
    ORDER BY i.MaHang;
END
GO

-- Purchase journal (S10F_BC_NhatKyMuaHang): purchase invoices of the period (Thue = tax).
IF OBJECT_ID(N'[dbo].[S10S_BC_NhatKyMuaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_NhatKyMuaHang];
GO
CREATE PROCEDURE [dbo].[S10S_BC_NhatKyMuaHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKH nvarchar(50) = N'',
    @SoPhieu nvarchar(50) = N'',
    @SoHoaDon nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT a.ID1, a.ID2, a.LoaiCT, a.NgayLap, a.SoHoaDon, a.SoSeri, a.NgayHoaDon, a.MaKH, TenKH = kh.TenKH_V, a.MaKho,
           TienHang = ISNULL(a.TienHang, 0), TienCK = ISNULL(a.TienCK, 0), Thue = ISNULL(a.TienThue, 0),
           ChiPhi = ISNULL(a.ChiPhi, 0), TongTien = ISNULL(a.TongTien, 0), a.GhiChu
    FROM dbo.S03T_HoaDonMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@SoPhieu, N'') = N'' OR a.ID2 LIKE N'%' + @SoPhieu + N'%')
      AND (ISNULL(@SoHoaDon, N'') = N'' OR a.SoHoaDon LIKE N'%' + @SoHoaDon + N'%')
    ORDER BY a.NgayLap, a.ID2;
END
GO

-- ===== Stock (CN7Kho) =====
-- A balance at a date = S00T_DKTonKho of that year + the movements (S10V_NhapXuatKho) from 1 January
-- to that date.

-- Receipts / issues / balance of the period (S10F_BC_NhapXuatTon): opening (SLDK, TienDK), receipts,
-- issues and closing (SLTon, TienTon) per goods, per warehouse when @NhomTheoKho = 1. @coCK 0 leaves
-- the transfers out of the receipts and issues. @MaKho / @MaHang may list several codes.
IF OBJECT_ID(N'[dbo].[S10S_BC_NhapXuatTon]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_NhapXuatTon];
GO
CREATE PROCEDURE [dbo].[S10S_BC_NhapXuatTon]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @NhomTheoKho int = 1,
    @coCK int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime)));
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    DECLARE @NhomKho int = ISNULL(@NhomTheoKho, 1);
    SELECT MaKho = CASE WHEN @NhomKho = 1 THEN x.MaKho ELSE N'' END, TenKho = MAX(CASE WHEN @NhomKho = 1 THEN k.TenKho_V ELSE N'' END),
           x.MaHang, TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(h.DVT), NhomHang = MAX(h.NhomHang), TenNhom = MAX(nh.TenNhom_V),
           SLDK = SUM(x.SLDK), TienDK = SUM(x.TienDK), SLDKCW = SUM(x.SLDKCW),
           SLNhap = SUM(x.SLNhap), SLCWNhap = SUM(x.SLCWNhap), TienNhap = SUM(x.TienNhap),
           SLXuat = SUM(x.SLXuat), SLCWXuat = SUM(x.SLCWXuat), TienXuat = SUM(x.TienXuat),
           SLTon = SUM(x.SLDK + x.SLNhap - x.SLXuat), SLCWTon = SUM(x.SLDKCW + x.SLCWNhap - x.SLCWXuat),
           TienTon = SUM(x.TienDK + x.TienNhap - x.TienXuat)
    FROM (
        SELECT d.MaKho, d.MaHang, SLDK = ISNULL(d.SoLuong, 0), TienDK = ISNULL(d.ThanhTien, 0), SLDKCW = CAST(0 AS decimal(18,4)),
               SLNhap = CAST(0 AS decimal(18,4)), SLCWNhap = CAST(0 AS decimal(18,4)), TienNhap = CAST(0 AS decimal(18,4)),
               SLXuat = CAST(0 AS decimal(18,4)), SLCWXuat = CAST(0 AS decimal(18,4)), TienXuat = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@TuNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0),
               ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), 0, 0, 0, 0, 0, 0
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @TuNgay
        UNION ALL
        SELECT v.MaKho, v.MaHang, 0, 0, 0, ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0), ISNULL(v.TienNhap, 0),
               ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWXuat, 0), ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay) AND (ISNULL(@coCK, 1) = 1 OR v.LaCK = 0)
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
      AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaBP, N'') = N'' OR k.MaCNBP = @MaBP)
    GROUP BY CASE WHEN @NhomKho = 1 THEN x.MaKho ELSE N'' END, x.MaHang
    ORDER BY CASE WHEN @NhomKho = 1 THEN x.MaKho ELSE N'' END, x.MaHang;
END
GO

-- Receipts / issues / balance per goods group (S10F_BC_NXT_TheoNhomHang): as S10S_BC_NhapXuatTon, all
-- warehouses of the filter together, with the group (MaNhom, TenNhom) the report groups by.
IF OBJECT_ID(N'[dbo].[S10S_BC_NhapXuatTon_TheoNhomHang]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_NhapXuatTon_TheoNhomHang];
GO
CREATE PROCEDURE [dbo].[S10S_BC_NhapXuatTon_TheoNhomHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @coCK int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime)));
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    SELECT MaNhom = ISNULL(h.NhomHang, N''), TenNhom = ISNULL(MAX(nh.TenNhom_V), N''),
           x.MaHang, TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END), DVT = MAX(h.DVT),
           SLDK = SUM(x.SLDK), TienDK = SUM(x.TienDK), SLNhap = SUM(x.SLNhap), TienNhap = SUM(x.TienNhap),
           SLXuat = SUM(x.SLXuat), TienXuat = SUM(x.TienXuat),
           SLTon = SUM(x.SLDK + x.SLNhap - x.SLXuat), TienTon = SUM(x.TienDK + x.TienNhap - x.TienXuat)
    FROM (
        SELECT d.MaKho, d.MaHang, SLDK = ISNULL(d.SoLuong, 0), TienDK = ISNULL(d.ThanhTien, 0),
               SLNhap = CAST(0 AS decimal(18,4)), TienNhap = CAST(0 AS decimal(18,4)), SLXuat = CAST(0 AS decimal(18,4)), TienXuat = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@TuNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0), 0, 0, 0, 0
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @TuNgay
        UNION ALL
        SELECT v.MaKho, v.MaHang, 0, 0, ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0), ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay) AND (ISNULL(@coCK, 1) = 1 OR v.LaCK = 0)
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
      AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaBP, N'') = N'' OR k.MaCNBP = @MaBP)
    GROUP BY ISNULL(h.NhomHang, N''), x.MaHang
    ORDER BY ISNULL(h.NhomHang, N''), x.MaHang;
END
GO

-- Stock at @DenNgay per warehouse and goods (S10F_BC_TonKho); GiaVon = TienTon / SLTon.
IF OBJECT_ID(N'[dbo].[S10S_BC_TonKho]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TonKho];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TonKho]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    SELECT x.MaKho, TenKho = MAX(k.TenKho_V), x.MaHang,
           TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(h.DVT), NhomHang = MAX(h.NhomHang), TenNhom = MAX(nh.TenNhom_V),
           SLTon = SUM(x.SL), SLCWTon = SUM(x.SLCW), TienTon = SUM(x.Tien),
           GiaVon = CASE WHEN SUM(x.SL) <> 0 THEN SUM(x.Tien) / SUM(x.SL) ELSE 0 END
    FROM (
        SELECT d.MaKho, d.MaHang, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
      AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaBP, N'') = N'' OR k.MaCNBP = @MaBP)
    GROUP BY x.MaKho, x.MaHang
    HAVING SUM(x.SL) <> 0 OR SUM(x.Tien) <> 0
    ORDER BY x.MaKho, x.MaHang;
END
GO

-- Stock at @DenNgay by several dimensions (S10F_BC_TonKho_DaChieu, S10F_BC_TonKho_CW): per goods, and per
-- warehouse (@GroupKho 1), lot (@GroupLot 1 lot and receipt date, 2 lot only) and position (@GroupVitriKho 1)
-- when asked. The size / colour / project / contract choices are accepted; those dimensions are not kept
-- on the stock lines.
IF OBJECT_ID(N'[dbo].[S10S_BC_TonKho_DaChieu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TonKho_DaChieu];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TonKho_DaChieu]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N'',
    @GroupKho int = 1,
    @MaSize nvarchar(max) = N'',
    @GroupSize int = 0,
    @MaMau nvarchar(max) = N'',
    @GroupMau int = 0,
    @GroupLot int = 0,
    @GroupSerial int = 0,
    @MaDA nvarchar(50) = N'',
    @GroupMaDa int = 0,
    @MaHopDong nvarchar(50) = N'',
    @GroupMaHopDong int = 0,
    @GroupVitriKho int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    SELECT y.MaKho, TenKho = k.TenKho_V, y.ViTriKho, y.IdLot, y.SoLot, y.HanDung, y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT,
           h.MaDVTCW, NhomHang = h.NhomHang, TenNhom = nh.TenNhom_V, y.SLTon, y.SLCWTon, y.TienTon,
           GiaVon = CASE WHEN y.SLTon <> 0 THEN y.TienTon / y.SLTon ELSE 0 END
    FROM (
        SELECT MaKho = CASE WHEN ISNULL(@GroupKho, 1) = 1 THEN x.MaKho ELSE N'' END,
               ViTriKho = CASE WHEN @GroupVitriKho = 1 THEN ISNULL(x.ViTriKho, N'') ELSE N'' END,
               IdLot = CASE WHEN @GroupLot = 1 THEN ISNULL(x.IdLot, N'') ELSE N'' END,
               SoLot = CASE WHEN @GroupLot IN (1, 2) THEN ISNULL(x.SoLot, N'') ELSE N'' END,
               HanDung = MAX(x.HanDung), x.MaHang, SLTon = SUM(x.SL), SLCWTon = SUM(x.SLCW), TienTon = SUM(x.Tien)
        FROM (
        SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               ViTriKho = CAST(NULL AS nvarchar(50)), NgayNhap = d.NgayNhap, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, v.ViTriKho, CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.NgayLap END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
        WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
          AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
        GROUP BY CASE WHEN ISNULL(@GroupKho, 1) = 1 THEN x.MaKho ELSE N'' END,
                 CASE WHEN @GroupVitriKho = 1 THEN ISNULL(x.ViTriKho, N'') ELSE N'' END,
                 CASE WHEN @GroupLot = 1 THEN ISNULL(x.IdLot, N'') ELSE N'' END,
                 CASE WHEN @GroupLot IN (1, 2) THEN ISNULL(x.SoLot, N'') ELSE N'' END, x.MaHang
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    WHERE (y.SLTon <> 0 OR y.TienTon <> 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaBP, N'') = N'' OR k.MaCNBP = @MaBP OR y.MaKho = N'')
    ORDER BY y.MaKho, y.MaHang, y.SoLot;
END
GO

-- Stock at @DenNgay in the base unit and in the largest other unit of the goods (S10F_BC_TonKho_MultilDVT):
-- SLTon base quantity; DVTLon / HeSoQD from S00T_HangHoa_DVT; SLTonDVTLon whole large units, SLLe the rest.
IF OBJECT_ID(N'[dbo].[S10S_BC_TonKho_multilDVT]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TonKho_multilDVT];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TonKho_multilDVT]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    SELECT y.MaKho, TenKho = k.TenKho_V, y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT, y.SLTon, y.TienTon,
           DVTLon = q.MaDVT, HeSoQD = q.HeSoQD,
           SLTonDVTLon = CASE WHEN ISNULL(q.HeSoQD, 0) > 0 THEN FLOOR(y.SLTon / q.HeSoQD) END,
           SLLe = CASE WHEN ISNULL(q.HeSoQD, 0) > 0 THEN y.SLTon - FLOOR(y.SLTon / q.HeSoQD) * q.HeSoQD END
    FROM (
        SELECT x.MaKho, x.MaHang, SLTon = SUM(x.SL), TienTon = SUM(x.Tien)
        FROM (
        SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               ViTriKho = CAST(NULL AS nvarchar(50)), NgayNhap = d.NgayNhap, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, v.ViTriKho, CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.NgayLap END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
        WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
          AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
        GROUP BY x.MaKho, x.MaHang
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = y.MaHang AND q.HeSoQD = (SELECT MAX(q2.HeSoQD) FROM dbo.S00T_HangHoa_DVT q2 WHERE q2.MaHang = y.MaHang AND q2.HeSoQD > 1)
    WHERE (y.SLTon <> 0 OR y.TienTon <> 0) AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    ORDER BY y.MaKho, y.MaHang;
END
GO

-- Available stock at @DenNgay (S07R_TonKhoKhaDung): on hand (SLDK), still to come on open purchase orders
-- (SLKeHoachN = ordered - invoiced) and still to deliver on open sales orders (SLKeHoachX);
-- SLKhaDung = SLDK + SLKeHoachN - SLKeHoachX.
IF OBJECT_ID(N'[dbo].[S10S_BC_TonKhoKhaDung]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TonKhoKhaDung];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TonKhoKhaDung]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    SELECT y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT, SLDK = SUM(y.SLDK), SLKeHoachN = SUM(y.SLN), SLKeHoachX = SUM(y.SLX),
           SLKhaDung = SUM(y.SLDK) + SUM(y.SLN) - SUM(y.SLX)
    FROM (
        SELECT x.MaHang, SLDK = x.SL, SLN = CAST(0 AS decimal(18,4)), SLX = CAST(0 AS decimal(18,4))
        FROM (
        SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               ViTriKho = CAST(NULL AS nvarchar(50)), NgayNhap = d.NgayNhap, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, v.ViTriKho, CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.NgayLap END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
        WHERE ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho
        UNION ALL
        SELECT d.MaHang, 0, ISNULL(d.SoLuong, 0) * ISNULL(qd.HeSoQD, 1) - ISNULL((SELECT SUM(b.SoLuong * ISNULL(qb.HeSoQD, 1)) FROM dbo.S03T_HoaDonMua_ITEM b
               LEFT JOIN dbo.S00T_HangHoa_DVT qb ON qb.MaHang = b.MaHang AND qb.MaDVT = b.MaDVT WHERE b.IDItem = d.ID AND b.Huy = 0), 0), 0
        FROM dbo.S03T_DonDatHangMua_ITEM d INNER JOIN dbo.S03T_DonDatHangMua_INFO o ON o.ID1 = d.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT qd ON qd.MaHang = d.MaHang AND qd.MaDVT = d.MaDVT
        WHERE o.Huy = 0 AND d.Huy = 0 AND o.NgayDong IS NULL AND o.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(d.MaKho, N''), o.MaKho) = @MaKho)
        UNION ALL
        SELECT d.MaHang, 0, 0, ISNULL(d.SoLuong, 0) * ISNULL(qd.HeSoQD, 1) - ISNULL((SELECT SUM(b.SoLuong * ISNULL(qb.HeSoQD, 1)) FROM dbo.S04T_HOADONBAN_ITEM b
               LEFT JOIN dbo.S00T_HangHoa_DVT qb ON qb.MaHang = b.MaHang AND qb.MaDVT = b.MaDVT WHERE b.IDItemReft = d.ID AND b.Huy = 0), 0)
        FROM dbo.S04T_DonDatHangBan_ITEM d INNER JOIN dbo.S04T_DonDatHangBan_INFO o ON o.ID1 = d.ID1 LEFT JOIN dbo.S00T_HangHoa_DVT qd ON qd.MaHang = d.MaHang AND qd.MaDVT = d.MaDVT
        WHERE o.Huy = 0 AND d.Huy = 0 AND o.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(d.MaKho, N''), o.MaKho) = @MaKho)
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    WHERE ISNULL(@MaHang, N'') = N'' OR y.MaHang = @MaHang
    GROUP BY y.MaHang, h.TenHang_V, h.TenHang_E, h.DVT
    HAVING SUM(y.SLDK) <> 0 OR SUM(y.SLN) <> 0 OR SUM(y.SLX) <> 0
    ORDER BY y.MaHang;
END
GO

-- Stock at @DenNgay against the minimum / maximum of the goods (S00T_HangHoa.SLTonToiThieu / SLTonToiDa;
-- S10F_BC_TonKhoToiThieuToiDa). @type 0 all goods with a limit, 1 below the minimum, 2 above the maximum.
-- Color: Red below the minimum, Blue above the maximum.
IF OBJECT_ID(N'[dbo].[S10S_BC_SLTonToiThieu_ToiDa]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_SLTonToiThieu_ToiDa];
GO
CREATE PROCEDURE [dbo].[S10S_BC_SLTonToiThieu_ToiDa]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    SELECT h.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT, SLTonToiThieu = ISNULL(h.SLTonToiThieu, 0), SLTonToiDa = ISNULL(h.SLTonToiDa, 0),
           SLTon = ISNULL(t.SLTon, 0),
           SLCanNhap = CASE WHEN ISNULL(t.SLTon, 0) < ISNULL(h.SLTonToiThieu, 0) THEN ISNULL(h.SLTonToiThieu, 0) - ISNULL(t.SLTon, 0) ELSE 0 END,
           SLVuot = CASE WHEN ISNULL(h.SLTonToiDa, 0) > 0 AND ISNULL(t.SLTon, 0) > h.SLTonToiDa THEN ISNULL(t.SLTon, 0) - h.SLTonToiDa ELSE 0 END,
           Color = CASE WHEN ISNULL(t.SLTon, 0) < ISNULL(h.SLTonToiThieu, 0) THEN N'Red'
                        WHEN ISNULL(h.SLTonToiDa, 0) > 0 AND ISNULL(t.SLTon, 0) > h.SLTonToiDa THEN N'Blue' ELSE N'' END
    FROM dbo.S00T_HangHoa h
    LEFT JOIN (
        SELECT x.MaHang, SLTon = SUM(x.SL)
        FROM (
        SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               ViTriKho = CAST(NULL AS nvarchar(50)), NgayNhap = d.NgayNhap, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, v.ViTriKho, CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.NgayLap END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
        WHERE ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho
        GROUP BY x.MaHang
    ) t ON t.MaHang = h.MaHang
    WHERE ISNULL(h.Huy, 0) = 0 AND (ISNULL(h.SLTonToiThieu, 0) <> 0 OR ISNULL(h.SLTonToiDa, 0) <> 0)
      AND (ISNULL(@MaHang, N'') = N'' OR h.MaHang = @MaHang)
      AND (ISNULL(@type, 0) = 0
        OR (@type = 1 AND ISNULL(t.SLTon, 0) < ISNULL(h.SLTonToiThieu, 0))
        OR (@type = 2 AND ISNULL(h.SLTonToiDa, 0) > 0 AND ISNULL(t.SLTon, 0) > h.SLTonToiDa))
    ORDER BY h.MaHang;
END
GO

-- Stock at @DenNgay per warehouse, goods and lot (R01_BCTK_Theolotdate): SLDK / TienDK = quantity and value
-- on hand, NgayNhap = first receipt of the lot, NgayHetHan = its expiry date.
IF OBJECT_ID(N'[dbo].[S10S_BCTK_Theolotdate]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCTK_Theolotdate];
GO
CREATE PROCEDURE [dbo].[S10S_BCTK_Theolotdate]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @IdLot nvarchar(50) = N'',
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    SELECT y.MaKho, TenKho = k.TenKho_V, y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT, y.IdLot, y.SoLot, NgayHetHan = y.HanDung,
           y.NgayNhap, y.SLDK, y.TienDK, SLTon = y.SLDK
    FROM (
        SELECT x.MaKho, x.MaHang, IdLot = ISNULL(x.IdLot, N''), SoLot = MAX(x.SoLot), HanDung = MAX(x.HanDung), NgayNhap = MIN(x.NgayNhap),
               SLDK = SUM(x.SL), TienDK = SUM(x.Tien)
        FROM (
        SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               ViTriKho = CAST(NULL AS nvarchar(50)), NgayNhap = d.NgayNhap, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, v.ViTriKho, CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.NgayLap END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
        WHERE (@Kho = N',,' OR CHARINDEX(N',' + x.MaKho + N',', @Kho) > 0)
          AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
          AND (ISNULL(@IdLot, N'') = N'' OR x.IdLot = @IdLot)
        GROUP BY x.MaKho, x.MaHang, ISNULL(x.IdLot, N'')
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    WHERE y.SLDK <> 0 OR y.TienDK <> 0
    ORDER BY y.MaKho, y.MaHang, y.HanDung;
END
GO

-- Stock at @DenNgay per warehouse position (S10S_BCTK_TheoViTriKho report and the position lookups):
-- MaViTri / TenViTri from S00T_DMViTriKho, quantity on hand SLTon (and catch weight SLCWTon).
IF OBJECT_ID(N'[dbo].[S10S_BCTK_TheoViTriKho]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCTK_TheoViTriKho];
GO
CREATE PROCEDURE [dbo].[S10S_BCTK_TheoViTriKho]
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaViTri nvarchar(50) = N'',
    @MaDVT nvarchar(50) = N'',
    @MaDVTCW nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    SELECT y.MaKho, TenKho = k.TenKho_V, MaViTri = y.ViTriKho, ViTriKho = y.ViTriKho, TenViTri = vt.TenViTri_V,
           y.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END, DVT = h.DVT, MaDVT = h.DVT, MaDVTCW = h.MaDVTCW, y.SLTon, y.SLCWTon
    FROM (
        SELECT x.MaKho, ViTriKho = ISNULL(x.ViTriKho, N''), x.MaHang, SLTon = SUM(x.SL), SLCWTon = SUM(x.SLCW)
        FROM (
        SELECT d.MaKho, d.MaHang, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               ViTriKho = CAST(NULL AS nvarchar(50)), NgayNhap = d.NgayNhap, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@DenNgay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, v.IdLot, v.SoLot, v.HanDung, v.ViTriKho, CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.NgayLap END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) x
        WHERE (ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho)
          AND (ISNULL(@MaHang, N'') = N'' OR x.MaHang = @MaHang)
          AND (ISNULL(@MaViTri, N'') = N'' OR x.ViTriKho = @MaViTri)
        GROUP BY x.MaKho, ISNULL(x.ViTriKho, N''), x.MaHang
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    LEFT JOIN dbo.S00T_DMViTriKho vt ON vt.MaViTri = y.ViTriKho
    WHERE y.SLTon <> 0
    ORDER BY y.MaKho, y.ViTriKho, y.MaHang;
END
GO

-- Stock card of one goods (S10F_BC_TheKho): the movements of the period in order, SLTon = @SLDK (the
-- opening the form read) + the running balance, quantities in the goods' base unit. @MaKho empty = every warehouse.
IF OBJECT_ID(N'[dbo].[S10S_BC_TheKho]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TheKho];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TheKho]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @SLDK float = 0,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT v.NgayLap, v.ID1, v.ID2, v.LoaiCT, v.DienGiai, v.MaKH, TenKH = kh.TenKH_V, v.MaKho, v.MaHang, MaDVT = ISNULL(h.DVT, v.MaDVT), v.SoLot,
           SLNhap = ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1), SLXuat = ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1), TienNhap = ISNULL(v.TienNhap, 0), TienXuat = ISNULL(v.TienXuat, 0),
           SLTon = ISNULL(@SLDK, 0) + (SELECT SUM((ISNULL(w.SLNhap, 0) - ISNULL(w.SLXuat, 0)) * ISNULL(qw.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho w LEFT JOIN dbo.S00T_HangHoa_DVT qw ON qw.MaHang = w.MaHang AND qw.MaDVT = w.MaDVT
                                       WHERE w.MaHang = v.MaHang AND (ISNULL(@MaKho, N'') = N'' OR w.MaKho = @MaKho)
                                         AND w.NgayLap >= @TuNgay
                                         AND (w.NgayLap < v.NgayLap OR (w.NgayLap = v.NgayLap AND (w.ID1 < v.ID1 OR (w.ID1 = v.ID1 AND w.Seq <= v.Seq)))))
    FROM dbo.S10V_NhapXuatKho v
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = v.MaKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = v.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
    WHERE v.MaHang = @MaHang AND (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho)
      AND v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ORDER BY v.NgayLap, v.ID1, v.Seq;
END
GO

-- Stock card of several goods (S10F_BC_TheKho_Multil): per goods an opening row (Color Blue, the balance
-- at the start of @TuNgay) and its movements with the running balance SLTon.
IF OBJECT_ID(N'[dbo].[S10S_BC_TheKho_Multil]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TheKho_Multil];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TheKho_Multil]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaHang nvarchar(max) = N'',
    @MaKho nvarchar(50) = N'',
    @MaBP nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime)));
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    DECLARE @Hang nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaHang, N''), N';', N','), N' ', N'') + N',';
    SELECT z.MaHang, TenHang = h.TenHang_V, DVT = h.DVT, z.NgayLap, z.ID1, z.ID2, z.LoaiCT, z.DienGiai, z.MaKho,
           z.SLNhap, z.SLXuat, SLTon = z.SLDau + z.SLLuyKe, z.Color
    FROM (
        SELECT g.MaHang, NgayLap = @TuNgay, ID1 = N'', ID2 = N'', LoaiCT = N'DK', DienGiai = N'Tồn đầu kỳ', MaKho = @MaKho, Seq = 0,
               SLNhap = CAST(0 AS decimal(18,4)), SLXuat = CAST(0 AS decimal(18,4)), SLDau = g.SLDau, SLLuyKe = CAST(0 AS decimal(18,4)), Color = N'Blue', Thu = 0
        FROM (
            SELECT x.MaHang, SLDau = SUM(x.SL)
            FROM (
                SELECT d.MaHang, d.MaKho, SL = ISNULL(d.SoLuong, 0) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@TuNgay)
                UNION ALL
                SELECT v.MaHang, v.MaKho, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1) FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @TuNgay
                UNION ALL
                SELECT v.MaHang, v.MaKho, 0 FROM dbo.S10V_NhapXuatKho v WHERE v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay)
            ) x
            WHERE (ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho) AND (@Hang = N',,' OR CHARINDEX(N',' + x.MaHang + N',', @Hang) > 0)
            GROUP BY x.MaHang
        ) g
        UNION ALL
        SELECT v.MaHang, v.NgayLap, v.ID1, v.ID2, v.LoaiCT, v.DienGiai, v.MaKho, v.Seq, ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1),
               ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@TuNgay) AND d.MaHang = v.MaHang AND (ISNULL(@MaKho, N'') = N'' OR d.MaKho = @MaKho)), 0)
               + ISNULL((SELECT SUM((ISNULL(w.SLNhap, 0) - ISNULL(w.SLXuat, 0)) * ISNULL(qw.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho w LEFT JOIN dbo.S00T_HangHoa_DVT qw ON qw.MaHang = w.MaHang AND qw.MaDVT = w.MaDVT
                         WHERE w.MaHang = v.MaHang AND (ISNULL(@MaKho, N'') = N'' OR w.MaKho = @MaKho) AND w.NgayLap >= @DauNam AND w.NgayLap < @TuNgay), 0),
               (SELECT SUM((ISNULL(w.SLNhap, 0) - ISNULL(w.SLXuat, 0)) * ISNULL(qw.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho w LEFT JOIN dbo.S00T_HangHoa_DVT qw ON qw.MaHang = w.MaHang AND qw.MaDVT = w.MaDVT
                WHERE w.MaHang = v.MaHang AND (ISNULL(@MaKho, N'') = N'' OR w.MaKho = @MaKho) AND w.NgayLap >= @TuNgay
                  AND (w.NgayLap < v.NgayLap OR (w.NgayLap = v.NgayLap AND (w.ID1 < v.ID1 OR (w.ID1 = v.ID1 AND w.Seq <= v.Seq))))),
               N'', 1
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho) AND (@Hang = N',,' OR CHARINDEX(N',' + v.MaHang + N',', @Hang) > 0)
          AND v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay)
    ) z
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = z.MaHang
    ORDER BY z.MaHang, z.Thu, z.NgayLap, z.ID1, z.Seq;
END
GO

-- Receipts (@Type '0') or issues ('1') of lots in the period (S10F_BC_NhapCT_lotDate / S10F_BC_XuatCT_lotDate).
IF OBJECT_ID(N'[dbo].[S10S_BCChiTietNhapXuatTheoLot]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCChiTietNhapXuatTheoLot];
GO
CREATE PROCEDURE [dbo].[S10S_BCChiTietNhapXuatTheoLot]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @IdLot nvarchar(50) = N'',
    @Type nvarchar(10) = N'0',
    @Lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT v.NgayLap, v.ID1, v.ID2, v.LoaiCT, v.MaKH, TenKH = kh.TenKH_V, v.MaKho, v.MaHang, TenHang = h.TenHang_V, DVT = ISNULL(v.MaDVT, h.DVT),
           v.IdLot, v.SoLot, NgayHetHan = v.HanDung,
           SoLuong = CASE WHEN @Type = N'1' THEN ISNULL(v.SLXuat, 0) ELSE ISNULL(v.SLNhap, 0) END,
           ThanhTien = CASE WHEN @Type = N'1' THEN ISNULL(v.TienXuat, 0) ELSE ISNULL(v.TienNhap, 0) END, v.DienGiai
    FROM dbo.S10V_NhapXuatKho v
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = v.MaHang
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = v.MaKH
    WHERE v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay)
      AND ((@Type = N'1' AND ISNULL(v.SLXuat, 0) <> 0) OR (ISNULL(@Type, N'0') <> N'1' AND ISNULL(v.SLNhap, 0) <> 0))
      AND ISNULL(v.IdLot, N'') <> N''
      AND (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR v.MaHang = @MaHang)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaKH, N'') = N'' OR v.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@IdLot, N'') = N'' OR v.IdLot = @IdLot)
    ORDER BY v.NgayLap, v.ID2, v.Seq;
END
GO

-- Finished goods received (LoaiCT NTP) against materials issued (LoaiCT XNVL) in the period
-- (S10F_BC_NTP_XNVL): per voucher line, receipts in SLNhap / TienNhap, issues in SLXuat / TienXuat;
-- ID1PNTP is the line's finished-goods receipt (an issue's receipt is the NTP whose number its Field2 holds).
IF OBJECT_ID(N'[dbo].[S10S_BC_XNVL_NTP]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_XNVL_NTP];
GO
CREATE PROCEDURE [dbo].[S10S_BC_XNVL_NTP]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT v.LoaiCT, v.NgayLap, v.ID1, v.ID2, v.MaKho, v.MaHang, TenHang = h.TenHang_V, DVT = ISNULL(v.MaDVT, h.DVT),
           SLNhap = ISNULL(v.SLNhap, 0), TienNhap = ISNULL(v.TienNhap, 0), SLXuat = ISNULL(v.SLXuat, 0), TienXuat = ISNULL(v.TienXuat, 0), v.DienGiai,
           ID1PNTP = CASE WHEN v.LoaiCT = N'NTP' THEN v.ID1 ELSE p.ID1 END
    FROM dbo.S10V_NhapXuatKho v
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = v.MaHang
    LEFT JOIN dbo.S01T_PhieuNXCKho_INFO x ON x.ID1 = v.ID1
    LEFT JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID2 = x.Field2 AND p.LoaiCT = N'NTP' AND p.Huy = 0
    WHERE v.LoaiCT IN (N'NTP', N'XNVL') AND v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR v.MaHang = @MaHang)
    ORDER BY v.LoaiCT, v.NgayLap, v.ID2, v.Seq;
END
GO

-- Stock per month (S10F_BC_TonKhoTheoThang): per goods and month of the period the receipts, issues and
-- closing balance (SLTon at the month's end, or at @DenNgay for the last month).
IF OBJECT_ID(N'[dbo].[S10S_BC_TonKhoTT2]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_TonKhoTT2];
GO
CREATE PROCEDURE [dbo].[S10S_BC_TonKhoTT2]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime)));
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    SELECT m.Nam, m.Thang, Ky = RIGHT(N'0' + CAST(m.Thang AS nvarchar(2)), 2) + N'/' + CAST(m.Nam AS nvarchar(4)),
           m.MaHang, TenHang = h.TenHang_V, DVT = h.DVT, m.SLNhap, m.SLXuat,
           SLTon = ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@TuNgay) AND d.MaHang = m.MaHang
                             AND (ISNULL(@MaKho, N'') = N'' OR d.MaKho = @MaKho)), 0)
                 + ISNULL((SELECT SUM((ISNULL(w.SLNhap, 0) - ISNULL(w.SLXuat, 0)) * ISNULL(qw.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho w LEFT JOIN dbo.S00T_HangHoa_DVT qw ON qw.MaHang = w.MaHang AND qw.MaDVT = w.MaDVT
                           WHERE w.MaHang = m.MaHang AND (ISNULL(@MaKho, N'') = N'' OR w.MaKho = @MaKho)
                             AND w.NgayLap >= @DauNam AND YEAR(w.NgayLap) * 100 + MONTH(w.NgayLap) <= m.Nam * 100 + m.Thang
                             AND w.NgayLap < DATEADD(day, 1, @DenNgay)), 0)
    FROM (
        SELECT Nam = YEAR(v.NgayLap), Thang = MONTH(v.NgayLap), v.MaHang, SLNhap = SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)), SLXuat = SUM(ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1))
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @TuNgay AND v.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho) AND (ISNULL(@MaHang, N'') = N'' OR v.MaHang = @MaHang)
        GROUP BY YEAR(v.NgayLap), MONTH(v.NgayLap), v.MaHang
    ) m
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = m.MaHang
    ORDER BY m.MaHang, m.Nam, m.Thang;
END
GO

-- ===== Cash and management (CN4ThuChiTien, CN8QuanTri) =====

-- Expenses per department (S10F_BC_ChiPhiNhomTheoPB): the expense lines (S05T_ThuChiTien_TM) of the
-- payments (ThuChi 'Chi') of the period, grouped by the department MaPhongBan.
IF OBJECT_ID(N'[dbo].[S10S_BC_ChiPhiTheoPhongBan]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_ChiPhiTheoPhongBan];
GO
CREATE PROCEDURE [dbo].[S10S_BC_ChiPhiTheoPhongBan]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @PhongBan nvarchar(50) = N'',
    @MaPhi nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT MaPhongBan = ISNULL(NULLIF(t.BoPhan, N''), a.MaCNBP), TenPhongBan = bp.TenBoPhan_V, t.MaPhi, TenPhi = ISNULL(cp.TenPhi_V, t.TenPhi),
           a.ID1, a.ID2, a.NgayLap, a.MaKH, a.TenKH, DienGiai = ISNULL(NULLIF(t.GhiChu, N''), a.LyDo), ThanhTien = ISNULL(t.TongTien, 0)
    FROM dbo.S05T_ThuChiTien_TM t
    INNER JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = ISNULL(NULLIF(t.BoPhan, N''), a.MaCNBP)
    LEFT JOIN dbo.S00T_ChiPhi cp ON cp.MaPhi = t.MaPhi
    WHERE a.Huy = 0 AND t.Huy = 0 AND a.ThuChi = N'Chi' AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@PhongBan, N'') = N'' OR ISNULL(NULLIF(t.BoPhan, N''), a.MaCNBP) = @PhongBan)
      AND (ISNULL(@MaPhi, N'') = N'' OR t.MaPhi = @MaPhi)
    ORDER BY ISNULL(NULLIF(t.BoPhan, N''), a.MaCNBP), a.NgayLap, a.ID2;
END
GO

-- Vouchers per expense code (S10F_BC_BKChungTuTheoMaPhi): the receipt / payment lines of the period that
-- name an expense code; payments count negative in SoTien.
IF OBJECT_ID(N'[dbo].[S10S_BC_BKChungTuTheoMaPhi]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_BKChungTuTheoMaPhi];
GO
CREATE PROCEDURE [dbo].[S10S_BC_BKChungTuTheoMaPhi]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaPhi nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT t.MaPhi, TenPhi = ISNULL(cp.TenPhi_V, t.TenPhi), a.ThuChi, a.LoaiCT, a.ID1, a.ID2, a.NgayLap, a.MaKH, a.TenKH, a.HinhThuc,
           BoPhan = t.BoPhan, DienGiai = ISNULL(NULLIF(t.GhiChu, N''), a.LyDo), ThanhTien = ISNULL(t.TongTien, 0),
           SoTien = CASE WHEN a.ThuChi = N'Chi' THEN -ISNULL(t.TongTien, 0) ELSE ISNULL(t.TongTien, 0) END
    FROM dbo.S05T_ThuChiTien_TM t
    INNER JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
    LEFT JOIN dbo.S00T_ChiPhi cp ON cp.MaPhi = t.MaPhi
    WHERE a.Huy = 0 AND t.Huy = 0 AND ISNULL(t.MaPhi, N'') <> N''
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaPhi, N'') = N'' OR t.MaPhi = @MaPhi)
    ORDER BY t.MaPhi, a.NgayLap, a.ID2;
END
GO

-- Cash flow (S05R_BaoCaoDongTien): opening balance (S00T_DKTien of the year + receipts - payments before
-- @TuNgay), receipts and payments of the period per voucher kind, closing balance. Color marks the
-- balance rows (Blue) and the totals (Green).
IF OBJECT_ID(N'[dbo].[S05R_BaoCaoDongTien]') IS NOT NULL DROP PROCEDURE [dbo].[S05R_BaoCaoDongTien];
GO
CREATE PROCEDURE [dbo].[S05R_BaoCaoDongTien]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaBP nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime)));
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
    DECLARE @DauKy decimal(18,4) =
        ISNULL((SELECT SUM(ISNULL(d.GiaTri, 0)) FROM dbo.S00T_DKTien d WHERE d.Nam = YEAR(@TuNgay) AND (ISNULL(@MaBP, N'') = N'' OR d.MaCNBP = @MaBP)), 0)
      + ISNULL((SELECT SUM(CASE WHEN a.ThuChi = N'Chi' THEN -ISNULL(a.TongTien, 0) ELSE ISNULL(a.TongTien, 0) END) FROM dbo.S05T_ThuChiTien a
                WHERE a.Huy = 0 AND a.NgayLap >= @DauNam AND a.NgayLap < @TuNgay AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)), 0);
    DECLARE @Thu decimal(18,4) = ISNULL((SELECT SUM(ISNULL(a.TongTien, 0)) FROM dbo.S05T_ThuChiTien a WHERE a.Huy = 0 AND a.ThuChi <> N'Chi'
                AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay) AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)), 0);
    DECLARE @Chi decimal(18,4) = ISNULL((SELECT SUM(ISNULL(a.TongTien, 0)) FROM dbo.S05T_ThuChiTien a WHERE a.Huy = 0 AND a.ThuChi = N'Chi'
                AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay) AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)), 0);
    SELECT z.STT, z.MaChiTieu, z.ChiTieu, z.SoTien, z.Color
    FROM (
        SELECT STT = 1, MaChiTieu = N'DK', ChiTieu = N'Tiền đầu kỳ', SoTien = @DauKy, Color = N'Blue', Thu = 0
        UNION ALL
        SELECT 2, N'THU', N'Tổng thu trong kỳ', @Thu, N'Green', 0
        UNION ALL
        SELECT 3, N'THU_' + ISNULL(a.LoaiCT, N''), N'   Thu - ' + ISNULL(a.LoaiCT, N''), SUM(ISNULL(a.TongTien, 0)), N'', 1
        FROM dbo.S05T_ThuChiTien a
        WHERE a.Huy = 0 AND a.ThuChi <> N'Chi' AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay) AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
        GROUP BY a.LoaiCT
        UNION ALL
        SELECT 4, N'CHI', N'Tổng chi trong kỳ', @Chi, N'Green', 0
        UNION ALL
        SELECT 5, N'CHI_' + ISNULL(a.LoaiCT, N''), N'   Chi - ' + ISNULL(a.LoaiCT, N''), SUM(ISNULL(a.TongTien, 0)), N'', 1
        FROM dbo.S05T_ThuChiTien a
        WHERE a.Huy = 0 AND a.ThuChi = N'Chi' AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay) AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
        GROUP BY a.LoaiCT
        UNION ALL
        SELECT 6, N'CK', N'Tiền cuối kỳ', @DauKy + @Thu - @Chi, N'Blue', 0
    ) z
    ORDER BY z.STT, z.MaChiTieu;
END
GO

-- Analysis by party (S10F_BC_PhanTichDoiTuong): sales, customer returns, cost of goods sold and gross
-- profit of the period per party. @LoaiDT: NV = salesperson, KHO = warehouse, NH = goods group,
-- otherwise customer. MaDT / TenDT name the party.
IF OBJECT_ID(N'[dbo].[S10S_BC_PhanTichDoiTuong]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_PhanTichDoiTuong];
GO
CREATE PROCEDURE [dbo].[S10S_BC_PhanTichDoiTuong]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @LoaiDT nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT y.MaDT, TenDT = CASE WHEN @LoaiDT = N'KHO' THEN MAX(k.TenKho_V) WHEN @LoaiDT = N'NH' THEN MAX(nh.TenNhom_V) ELSE MAX(kh.TenKH_V) END,
           DoanhThu = SUM(y.DoanhThu), TraHang = SUM(y.TraHang), DoanhThuThuan = SUM(y.DoanhThu) - SUM(y.TraHang),
           GiaVon = SUM(y.GiaVon), LaiGop = SUM(y.DoanhThu) - SUM(y.TraHang) - SUM(y.GiaVon)
    FROM (
        SELECT MaDT = CASE WHEN @LoaiDT = N'NV' THEN a.MaNVKD WHEN @LoaiDT = N'KHO' THEN ISNULL(NULLIF(i.MaKho, N''), a.MaKho)
                           WHEN @LoaiDT = N'NH' THEN h.NhomHang ELSE a.MaKH END,
               DoanhThu = ISNULL(i.ThanhTien, 0) - ISNULL(i.TienVAT, 0), TraHang = CAST(0 AS decimal(18,4)),
               GiaVon = ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0)
        FROM dbo.S04T_HOADONBAN_ITEM i
        INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        WHERE a.Huy = 0 AND i.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
        UNION ALL
        SELECT CASE WHEN @LoaiDT = N'NV' THEN r.MaNVKD WHEN @LoaiDT = N'KHO' THEN ISNULL(NULLIF(i.MaKho, N''), r.MaKho)
                    WHEN @LoaiDT = N'NH' THEN h.NhomHang ELSE r.MaKH END,
               0, ISNULL(i.ThanhTien, 0) - ISNULL(i.TienVAT, 0), -ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0)
        FROM dbo.S04T_PhieuTraHangKH_ITEM i
        INNER JOIN dbo.S04T_PhieuTraHangKH_INFO r ON r.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        WHERE r.Huy = 0 AND i.Huy = 0 AND r.NgayLap >= @TuNgay AND r.NgayLap < DATEADD(day, 1, @DenNgay)
    ) y
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = y.MaDT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaDT
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = y.MaDT
    GROUP BY y.MaDT
    ORDER BY SUM(y.DoanhThu) - SUM(y.TraHang) DESC;
END
GO

-- Approval policies (SYSF_ApprovalPolicies header; Approver.DeleteApprovalPolicies cancels by PolicyID).
-- Columns from the form's fields (txtPolicyID, txtPolicyName, cboTransType, cboTableName, cboTblBreakpoint,
-- cboFbreakpoint, chkCustomer, chkBreakpoint, chkBusinessUnit, dtpStartDate, dtpEndDate, dtpNgayTao,
-- txtUserTao) and the cancel statement.
IF OBJECT_ID(N'[dbo].[sys_ApprovalPolicies]') IS NULL
CREATE TABLE [dbo].[sys_ApprovalPolicies] (
    [PolicyID] nvarchar(50) NOT NULL PRIMARY KEY,
    [PolicyName] nvarchar(250) NULL,
    [TransType] nvarchar(50) NULL,
    [TableName] nvarchar(100) NULL,
    [TblBreakpoint] nvarchar(100) NULL,
    [Fbreakpoint] nvarchar(100) NULL,
    [Customer] bit NOT NULL DEFAULT ((0)),
    [Breakpoint] bit NOT NULL DEFAULT ((0)),
    [BusinessUnit] bit NOT NULL DEFAULT ((0)),
    [MaCNBP] nvarchar(50) NULL,
    [StartDate] datetime NULL,
    [EndDate] datetime NULL,
    [NgayTao] datetime NULL,
    [UserTao] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

-- List of approval policies (BkApprovalPoliciesLoader): policies made in the period, @loaict filters the
-- document kind (TransType), @type the state: 0 in force today, 1 not yet / no longer in force, else all.
IF OBJECT_ID(N'[dbo].[sys_getlist_ApprovalPolicies]') IS NOT NULL DROP PROCEDURE [dbo].[sys_getlist_ApprovalPolicies];
GO
CREATE PROCEDURE [dbo].[sys_getlist_ApprovalPolicies]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @type int = NULL,
    @loaict nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    DECLARE @HomNay datetime = GETDATE();
    SELECT p.PolicyID, p.PolicyName, p.TransType, p.TableName, p.TblBreakpoint, p.Fbreakpoint, p.Customer, p.Breakpoint, p.BusinessUnit,
           p.MaCNBP, p.StartDate, p.EndDate, p.NgayTao, p.UserTao
    FROM dbo.sys_ApprovalPolicies p
    WHERE p.Huy = 0
      AND (p.NgayTao IS NULL OR (p.NgayTao >= @TuNgay AND p.NgayTao < DATEADD(day, 1, @DenNgay)))
      AND (ISNULL(@loaict, N'') = N'' OR p.TransType = @loaict)
      AND (@type IS NULL OR @type NOT IN (0, 1)
        OR (@type = 0 AND (p.StartDate IS NULL OR p.StartDate <= @HomNay) AND (p.EndDate IS NULL OR p.EndDate >= @HomNay))
        OR (@type = 1 AND ((p.StartDate IS NOT NULL AND p.StartDate > @HomNay) OR (p.EndDate IS NOT NULL AND p.EndDate < @HomNay))))
    ORDER BY p.PolicyID;
END
GO
