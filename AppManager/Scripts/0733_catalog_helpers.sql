-- Helpers of the catalog screens and documents:
-- value lists and partner groups that list SQL joins (S00F_GetListType, S00F_GetTrangThaiCT,
-- S00F_DoiTuong_Nhom), goods variants (S00F_GetList_MaBienThe, S00S_GetList_MaBienThe,
-- S00_LayChiTietHangHoa, S00S_Tao_MauSize), lots and stock on hand for issues (S00S_GetLot_TheoMaHang,
-- S00S_Validate_XuatHang, S00S_GetWarningByDateOfItem), the opening-balance screens (S00F_DKCongNoCT:
-- S00S_GetData_CongNoCT; S00F_DKTien: S00S_GetData_DKTien), the vehicle list (S00F_BK_DauXe:
-- S00S_GetList_DauXe), the invoice total check of the sales lists (S00S_CapNhat_TongTienInfo) and the
-- report headers (BillBaoCao / PosBaoCao / ReportPosService: S00S_LayThongTinHangHoa,
-- S00S_LayThongKhoHang, S00S_LayThongTin_KhachHang). Stock follows 0670 (S00T_DKTonKho of the year +
-- S10V_NhapXuatKho); a variant code (S00T_HangHoa_Detail.MaBienThe) counts the stock of its goods.

-- Values of list @ListType of sys_List (HR repositories join Code / Name).
IF OBJECT_ID(N'[dbo].[S00F_GetListType]') IS NOT NULL DROP FUNCTION [dbo].[S00F_GetListType];
GO
CREATE FUNCTION [dbo].[S00F_GetListType] (@ListType nvarchar(100), @lang nvarchar(10))
RETURNS TABLE
AS
RETURN (SELECT Code = l.ListCode, Name = CASE WHEN @lang = N'e' THEN ISNULL(l.ListName2, l.ListName) ELSE l.ListName END,
               l.MaMau, l.MacDinh, l.SapXep
        FROM dbo.sys_List l WHERE l.ListType = @ListType)
GO

-- Document states of list @ListType ('cboTrangThaiCT') with their colour (S10_OnhandData); @LoaiCT
-- keeps the states of that group (sys_List.Nhom) and those without a group.
IF OBJECT_ID(N'[dbo].[S00F_GetTrangThaiCT]') IS NOT NULL DROP FUNCTION [dbo].[S00F_GetTrangThaiCT];
GO
CREATE FUNCTION [dbo].[S00F_GetTrangThaiCT] (@ListType nvarchar(100), @LoaiCT nvarchar(50), @lang nvarchar(10))
RETURNS TABLE
AS
RETURN (SELECT Code = l.ListCode, Name = CASE WHEN @lang = N'e' THEN ISNULL(l.ListName2, l.ListName) ELSE l.ListName END,
               l.MaMau, l.Nhom, l.SapXep
        FROM dbo.sys_List l
        WHERE l.ListType = @ListType AND (ISNULL(@LoaiCT, N'') = N'' OR ISNULL(l.Nhom, N'') IN (N'', @LoaiCT)))
GO

-- Partners with their group (the warranty checks join MaKH, TenKH): LoaiDT = KH / NCC / NV.
IF OBJECT_ID(N'[dbo].[S00F_DoiTuong_Nhom]') IS NOT NULL DROP FUNCTION [dbo].[S00F_DoiTuong_Nhom];
GO
CREATE FUNCTION [dbo].[S00F_DoiTuong_Nhom] (@lang nvarchar(10))
RETURNS TABLE
AS
RETURN (SELECT a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END,
               a.NhomKH, TenNhom = n.TenNhom_V, a.DienThoai, a.DiaChi,
               LoaiDT = CASE WHEN a.IsKH = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 4) = 1 THEN N'KH'
                             WHEN a.IsNCC = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 2) = 1 THEN N'NCC'
                             WHEN a.IsNV = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 1) = 1 THEN N'NV' ELSE N'' END
        FROM dbo.S00T_KhachHang a LEFT JOIN dbo.S00T_NhomKH n ON n.MaNhom = a.NhomKH)
GO

-- ===== Goods variants =====

-- Goods in use and their colour / size variants (LookupMaBienThe.VariantSql): MaBienThe = the variant
-- code, else the goods code; MaDVT the base unit, MaKho the goods' warehouse.
IF OBJECT_ID(N'[dbo].[S00F_GetList_MaBienThe]') IS NOT NULL DROP FUNCTION [dbo].[S00F_GetList_MaBienThe];
GO
CREATE FUNCTION [dbo].[S00F_GetList_MaBienThe] (@lang nvarchar(10))
RETURNS TABLE
AS
RETURN (SELECT MaBienThe = x.Code, h.MaHang,
               TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
               MaDVT = h.DVT, MaKho = h.WarehouseID, x.MauSac, x.[Size], MaBarCode = h.MaHang2
        FROM (SELECT Code = h0.MaHang, MaHang = h0.MaHang, MauSac = CAST(NULL AS nvarchar(50)), [Size] = CAST(NULL AS nvarchar(50))
              FROM dbo.S00T_HangHoa h0
              UNION ALL
              SELECT t.MaBienThe, t.MaHang, t.MauSac, t.[Size] FROM dbo.S00T_HangHoa_Detail t
              WHERE ISNULL(t.MaBienThe, N'') <> N'' AND t.MaBienThe <> t.MaHang) x
        INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
        WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1)
GO

-- The same rows for the variant pickers (MaBienTheLookup, MaHangLookup, LookupMaBienThe), with the
-- colour and size names.
IF OBJECT_ID(N'[dbo].[S00S_GetList_MaBienThe]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_MaBienThe];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_MaBienThe]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = v.MaBienThe, Name = v.TenHang, v.MaBienThe, v.MaHang, v.TenHang, v.MaDVT, DVT = v.MaDVT, v.MaKho,
           v.MauSac, TenMau = m.TenMau, v.[Size], TenSize = s.TenSize, v.MaBarCode
    FROM dbo.S00F_GetList_MaBienThe(@lang) v
    LEFT JOIN dbo.S00T_MauSac m ON m.MaMau = v.MauSac
    LEFT JOIN dbo.S00T_Size s ON s.MaSize = v.[Size]
    ORDER BY v.MaBienThe;
END
GO

-- Colour / size rows of goods @MaHang for the goods card's variant grid (saved back to
-- S00T_HangHoa_Detail).
IF OBJECT_ID(N'[dbo].[S00_LayChiTietHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00_LayChiTietHangHoa];
GO
CREATE PROCEDURE [dbo].[S00_LayChiTietHangHoa]
    @MaHang nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.*, TenMau = m.TenMau, TenSize = s.TenSize
    FROM dbo.S00T_HangHoa_Detail d
    LEFT JOIN dbo.S00T_MauSac m ON m.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size s ON s.MaSize = d.[Size]
    WHERE d.MaHang = @MaHang
    ORDER BY d.MauSac, d.[Size];
END
GO

-- Every colour x size combination for goods @MaHang (the goods card's "create colours / sizes"; only
-- colour @MaMau / size @MaSize when given; colours alone or sizes alone when the other catalog is
-- empty): MaBienThe = MaHang|MauSac|Size as the card keys it, with the goods' formula.
IF OBJECT_ID(N'[dbo].[S00S_Tao_MauSize]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_Tao_MauSize];
GO
CREATE PROCEDURE [dbo].[S00S_Tao_MauSize]
    @MaHang nvarchar(50),
    @MaMau nvarchar(50) = N'',
    @MaSize nvarchar(50) = N'',
    @MaDVT nvarchar(50) = N'',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @M TABLE (MaMau nvarchar(50), TenMau nvarchar(250));
    DECLARE @S TABLE (MaSize nvarchar(50), TenSize nvarchar(250));
    INSERT INTO @M SELECT MaMau, TenMau FROM dbo.S00T_MauSac WHERE ISNULL(@MaMau, N'') = N'' OR MaMau = @MaMau;
    INSERT INTO @S SELECT MaSize, TenSize FROM dbo.S00T_Size WHERE ISNULL(@MaSize, N'') = N'' OR MaSize = @MaSize;
    IF NOT EXISTS (SELECT 1 FROM @M) INSERT INTO @M VALUES (N'', NULL);
    IF NOT EXISTS (SELECT 1 FROM @S) INSERT INTO @S VALUES (N'', NULL);
    SELECT MaBienThe = @MaHang + N'|' + m.MaMau + N'|' + s.MaSize, MaHang = @MaHang, MauSac = m.MaMau, [Size] = s.MaSize,
           CongThuc = h.CongThuc, m.TenMau, s.TenSize
    FROM @M m CROSS JOIN @S s
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = @MaHang
    WHERE m.MaMau <> N'' OR s.MaSize <> N''
    ORDER BY m.MaMau, s.MaSize;
END
GO

-- ===== Lots and stock on hand =====

-- Lots of goods @MaHang (a variant counts its goods) in warehouse @MaKho (all when empty) that still
-- hold stock today (LotDateLookup: MaBienThe, SoLot, HanDung, SLN received, SLX issued, SLCLai left,
-- DonGia = receipt value / quantity; IdLot is the value picked), earliest expiry first.
-- @SoLuongXuat / @DonViTinhXuat are the quantity and unit of the line being issued.
IF OBJECT_ID(N'[dbo].[S00S_GetLot_TheoMaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetLot_TheoMaHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetLot_TheoMaHang]
    @MaKho nvarchar(50) = N'',
    @SoLuongXuat int = 1,
    @DonViTinhXuat nvarchar(50) = N'',
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nay datetime = GETDATE();
    DECLARE @DauNam datetime = CAST(CAST(YEAR(@Nay) AS nvarchar(4)) + N'-01-01' AS datetime);
    DECLARE @Goc nvarchar(50) = ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe = @MaHang), @MaHang);
    SELECT MaBienThe = @MaHang, v.IdLot, SoLot = MAX(ISNULL(NULLIF(v.SoLot, N''), v.IdLot)), HanDung = MAX(v.HanDung),
           MaKho = CASE WHEN ISNULL(@MaKho, N'') = N'' THEN MAX(v.MaKho) ELSE @MaKho END,
           SLN = SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)), SLX = SUM(ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1)),
           SLCLai = SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)) - SUM(ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1)),
           DonGia = CASE WHEN SUM(ISNULL(v.SLNhap, 0)) <> 0 THEN SUM(ISNULL(v.TienNhap, 0)) / SUM(ISNULL(v.SLNhap, 0)) ELSE 0 END,
           NgayNhap = MIN(CASE WHEN ISNULL(v.SLNhap, 0) > 0 THEN v.NgayLap END)
    FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
    WHERE v.MaHang = @Goc AND ISNULL(v.IdLot, N'') <> N'' AND v.NgayLap < DATEADD(day, 1, @Nay)
      AND (ISNULL(@MaKho, N'') = N'' OR v.MaKho = @MaKho)
    GROUP BY v.IdLot
    HAVING SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)) - SUM(ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1)) > 0
    ORDER BY CASE WHEN MAX(v.HanDung) IS NULL THEN 1 ELSE 0 END, MAX(v.HanDung), MIN(v.NgayLap);
END
GO

-- Stock left for the issue checks (LotDateHelper.GetSumSLConLai: codes @MaHang joined by '|'): per
-- code, warehouse and lot (@Type 0) or per code and warehouse (@Type 1) the quantity on hand at @Ngay
-- (SLDK / SLCLai / SoLuongKhaDung), its catch-weight quantity (SoLuongCW), the minimum stock
-- (SLTonToiThieu, else the group's MinQty) and the lot's expiry. Lines of voucher @ID1 are left out, so
-- an edited voucher is checked against the stock without its own issue.
IF OBJECT_ID(N'[dbo].[S00S_Validate_XuatHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_Validate_XuatHang];
GO
CREATE PROCEDURE [dbo].[S00S_Validate_XuatHang]
    @Ngay nvarchar(50) = NULL,
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(max) = N'',
    @Type smallint = 0,
    @ID1 nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(10), CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(19), GETDATE(), 120)) AS datetime), 120) AS datetime));
    DECLARE @Nam int = YEAR(DATEADD(day, -1, @Den));
    DECLARE @DauNam datetime = CAST(CAST(@Nam AS nvarchar(4)) + N'-01-01' AS datetime);
    DECLARE @C TABLE (Ma nvarchar(50), MaHang nvarchar(50));
    INSERT INTO @C (Ma, MaHang)
    SELECT DISTINCT c.Ma, ISNULL((SELECT TOP 1 t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE t.MaBienThe = c.Ma), c.Ma)
    FROM dbo.S00F_XuLyCatChuoi(REPLACE(ISNULL(@MaHang, N''), N';', N'|'), N'|') c;
    SELECT MaBienThe = c.Ma, c.MaHang, x.MaKho,
           IdLot = CASE WHEN @Type = 1 THEN N'' ELSE ISNULL(x.IdLot, N'') END,
           SoLot = MAX(x.SoLot), HanDung = MAX(x.HanDung),
           SLDK = SUM(x.SL), SLCLai = SUM(x.SL), SoLuongKhaDung = SUM(x.SL), SoLuongCW = SUM(x.SLCW),
           SLTonToiThieu = MAX(ISNULL(h.SLTonToiThieu, ISNULL(n.MinQty, 0))), MinQty = MAX(ISNULL(n.MinQty, 0)),
           CheckTonKho = MAX(CASE WHEN h.TinhTonKho = 1 THEN 1 ELSE 0 END)
    FROM @C c
    INNER JOIN (
        SELECT d.MaHang, d.MaKho, IdLot = CAST(NULL AS nvarchar(50)), SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime),
               SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = @Nam
        UNION ALL
        SELECT v.MaHang, v.MaKho, v.IdLot, v.SoLot, v.HanDung, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den AND (ISNULL(@ID1, N'') = N'' OR v.ID1 <> @ID1)
    ) x ON x.MaHang = c.MaHang
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = c.MaHang
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = h.NhomHang
    WHERE ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho
    GROUP BY c.Ma, c.MaHang, x.MaKho, CASE WHEN @Type = 1 THEN N'' ELSE ISNULL(x.IdLot, N'') END
    ORDER BY c.Ma, x.MaKho;
END
GO

-- Lots in stock whose expiry (HanDung) falls within @DayNumber days from today or has passed (the
-- expiry warning): per warehouse, goods and lot the quantity left and the days to expiry
-- (SoNgayConLai, negative once expired); @Source 0 lists only the lots already expired.
IF OBJECT_ID(N'[dbo].[S00S_GetWarningByDateOfItem]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetWarningByDateOfItem];
GO
CREATE PROCEDURE [dbo].[S00S_GetWarningByDateOfItem]
    @NhomHang nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @DayNumber int = 30,
    @lang nvarchar(10) = N'v',
    @Source nvarchar(10) = N'1'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Homnay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    DECLARE @DauNam datetime = CAST(CAST(YEAR(@Homnay) AS nvarchar(4)) + N'-01-01' AS datetime);
    SELECT y.MaKho, TenKho = k.TenKho_V, y.MaHang,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, h.NhomHang, y.IdLot, y.SoLot, y.HanDung, y.SLTon,
           SoNgayConLai = DATEDIFF(day, @Homnay, y.HanDung)
    FROM (
        SELECT v.MaKho, v.MaHang, v.IdLot, SoLot = MAX(ISNULL(NULLIF(v.SoLot, N''), v.IdLot)), HanDung = MAX(v.HanDung),
               SLTon = SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)) - SUM(ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1))
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE ISNULL(v.IdLot, N'') <> N'' AND v.NgayLap < DATEADD(day, 1, @Homnay)
        GROUP BY v.MaKho, v.MaHang, v.IdLot
    ) y
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = y.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = y.MaKho
    WHERE y.SLTon > 0 AND y.HanDung IS NOT NULL
      AND y.HanDung < DATEADD(day, CASE WHEN ISNULL(@Source, N'1') = N'0' THEN 0 ELSE ISNULL(@DayNumber, 0) + 1 END, @Homnay)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaHang, N'') = N'' OR y.MaHang = @MaHang)
      AND (ISNULL(@MaKho, N'') = N'' OR y.MaKho = @MaKho)
    ORDER BY y.HanDung, y.MaKho, y.MaHang;
END
GO

-- ===== Opening balances =====

-- Opening debts per document of kind @LoaiCN ('PhaiThu' / 'PhaiTra') with the partner's name
-- (S00F_DKCongNoCT: the grid is saved back with SELECT * FROM S00T_DKCongNoCT).
IF OBJECT_ID(N'[dbo].[S00S_GetData_CongNoCT]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetData_CongNoCT];
GO
CREATE PROCEDURE [dbo].[S00S_GetData_CongNoCT]
    @lang nvarchar(10) = N'v',
    @LoaiCN nvarchar(50) = N'PhaiThu'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKH_E, k.TenKH_V) ELSE k.TenKH_V END
    FROM dbo.S00T_DKCongNoCT d
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = d.MaKH
    WHERE ISNULL(d.LoaiCN, N'PhaiThu') = ISNULL(NULLIF(@LoaiCN, N''), N'PhaiThu')
    ORDER BY d.Nam DESC, d.MaCT, d.ID;
END
GO

-- Opening balances of the cash and bank funds with the fund's name (S00F_DKTien: saved back with
-- SELECT * FROM S00T_DKTien).
IF OBJECT_ID(N'[dbo].[S00S_GetData_DKTien]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetData_DKTien];
GO
CREATE PROCEDURE [dbo].[S00S_GetData_DKTien]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.*, TenHTTToan = CASE WHEN @lang = N'e' THEN ISNULL(h.Ten_E, h.Ten_V) ELSE h.Ten_V END
    FROM dbo.S00T_DKTien d
    LEFT JOIN dbo.S00T_HinhThucTT h ON h.Ma = d.MaHTTToan
    ORDER BY d.Nam DESC, d.MaHTTToan, d.ID;
END
GO

-- ===== Lists and report headers =====

-- Vehicles (S00F_BK_DauXe): @SuDung 1 those in use, 0 the deleted ones, with the type and driver names.
IF OBJECT_ID(N'[dbo].[S00S_GetList_DauXe]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_DauXe];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_DauXe]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = N'v',
    @SuDung int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.*, TenLoaiXe = l.TenLoaiXe_V, TenTaiXe = t.TenKH_V
    FROM dbo.S00T_DauXe x
    LEFT JOIN dbo.S00T_LoaiXe l ON l.MaLoaiXe = x.LoaiXe
    LEFT JOIN dbo.S00T_KhachHang t ON t.MaKH = x.TaiXe
    WHERE x.Huy = CASE WHEN ISNULL(@SuDung, 1) = 0 THEN 1 ELSE 0 END
    ORDER BY x.MaXe;
END
GO

-- The invoice total check of the sales lists ("Kiểm tra tổng tiền chứng từ"): the header totals of
-- invoice @ID1 (every live invoice when empty) are worked again from its lines as HoaDonSiEntity does:
-- TienHang, TienThue (TienVAT), TienCK (TienCK + TienCK2), TienCKMaster (TienCK2), TongTien (ThanhTien
-- + the header's ChiPhi). The invoices whose figures changed are listed with the old and new total.
IF OBJECT_ID(N'[dbo].[S00S_CapNhat_TongTienInfo]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_CapNhat_TongTienInfo];
GO
CREATE PROCEDURE [dbo].[S00S_CapNhat_TongTienInfo]
    @ID1 nvarchar(50) = N'',
    @type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    CREATE TABLE #T (ID1 nvarchar(50), TienHang decimal(18,4), TienThue decimal(18,4), TienCK decimal(18,4),
        TienCKMaster decimal(18,4), TongTien decimal(18,4), TongTienCu decimal(18,4));
    INSERT INTO #T (ID1, TienHang, TienThue, TienCK, TienCKMaster, TongTien, TongTienCu)
    SELECT a.ID1,
           ISNULL((SELECT SUM(ISNULL(i.TienHang, 0)) FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0), 0),
           ISNULL((SELECT SUM(ISNULL(i.TienVAT, 0)) FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0), 0),
           ISNULL((SELECT SUM(ISNULL(i.TienCK, 0) + ISNULL(i.TienCK2, 0)) FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0), 0),
           ISNULL((SELECT SUM(ISNULL(i.TienCK2, 0)) FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0), 0),
           ISNULL((SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0), 0) + ISNULL(a.ChiPhi, 0),
           ISNULL(a.TongTien, 0)
    FROM dbo.S04T_HOADONBAN_INFO a
    WHERE a.Huy = 0 AND (ISNULL(@ID1, N'') = N'' OR a.ID1 = @ID1)
      AND EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0);
    DELETE t FROM #T t INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = t.ID1
    WHERE ISNULL(a.TienHang, 0) = t.TienHang AND ISNULL(a.TienThue, 0) = t.TienThue AND ISNULL(a.TienCK, 0) = t.TienCK
      AND ISNULL(a.TienCKMaster, 0) = t.TienCKMaster AND ISNULL(a.TongTien, 0) = t.TongTien;
    UPDATE a SET TienHang = t.TienHang, TienThue = t.TienThue, TienCK = t.TienCK, TienCKMaster = t.TienCKMaster, TongTien = t.TongTien
    FROM dbo.S04T_HOADONBAN_INFO a INNER JOIN #T t ON t.ID1 = a.ID1;
    SELECT a.ID1, a.ID2, a.NgayLap, a.MaKH, TongTienCu = t.TongTienCu, TongTien = t.TongTien
    FROM #T t INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = t.ID1
    ORDER BY a.NgayLap, a.ID2;
    DROP TABLE #T;
END
GO

-- Goods data for report headers and bills: one row of goods @MaHang (a variant shows its goods).
IF OBJECT_ID(N'[dbo].[S00S_LayThongTinHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_LayThongTinHangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_LayThongTinHangHoa]
    @MaHang nvarchar(50),
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Goc nvarchar(50) = ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe = @MaHang), @MaHang);
    SELECT MaHang = @MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.MaHang2, h.DVT, TenDVT = ISNULL(d.TenDVT, h.DVT), h.NhomHang, TenNhom = n.TenNhom_V, h.QuiCach, h.MauSac, h.Model,
           h.Origin, h.MoTa, MaKho = h.WarehouseID, h.SoNgayBH, h.MaDVTCW, h.HSQDCW
    FROM dbo.S00T_HangHoa h
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = h.DVT
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = h.NhomHang
    WHERE h.MaHang = @Goc;
END
GO

-- Warehouse data for report headers (TenKho of the chosen warehouse).
IF OBJECT_ID(N'[dbo].[S00S_LayThongKhoHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_LayThongKhoHang];
GO
CREATE PROCEDURE [dbo].[S00S_LayThongKhoHang]
    @MaKho nvarchar(50),
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT k.MaKho, TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           k.MaKhoCha, k.MaCNBP, TenChiNhanh = c.BranchName_V, DiaChi = c.[Address], DienThoai = c.Tel
    FROM dbo.S00T_DMKho k
    LEFT JOIN dbo.S00T_ChiNhanh c ON c.BranchID = k.MaCNBP
    WHERE k.MaKho = @MaKho;
END
GO

-- Customer data for bills and report headers, with the default delivery address and contact.
IF OBJECT_ID(N'[dbo].[S00S_LayThongTin_KhachHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_LayThongTin_KhachHang];
GO
CREATE PROCEDURE [dbo].[S00S_LayThongTin_KhachHang]
    @MaKH nvarchar(50),
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END,
           a.DiaChi, a.DienThoai, a.Mobile, a.Fax, a.Email, a.MST, a.NhomKH, TenNhom = n.TenNhom_V, a.MaBG,
           DiaChiGiaoHang = (SELECT TOP 1 d.AdressName FROM dbo.S00T_DSDiaChi d WHERE d.ObjectID = a.MaKH AND d.IsDefault = 1 ORDER BY d.ID),
           NguoiLienHe = (SELECT TOP 1 c.ContactName FROM dbo.S00T_DSLienHe c WHERE c.ObjectID = a.MaKH AND c.IsDefault = 1 ORDER BY c.ID)
    FROM dbo.S00T_KhachHang a
    LEFT JOIN dbo.S00T_NhomKH n ON n.MaNhom = a.NhomKH
    WHERE a.MaKH = @MaKH;
END
GO
