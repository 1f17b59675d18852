-- Stock vouchers: what the stock forms send when a user reopens, checks and prints a voucher.
--  * S01S_GetDataInfo_* / S01S_GetDataItem_*: header and lines of one voucher (FormChungTuEntity's
--    SqlGetInfo / SqlGetItem with @ID1, @lang). NhapKhoEntity / XuatKhoEntity / ChuyenKhoEntity and the
--    export voucher (S08F_PhieuXuatKhau) keep their vouchers in S01T_PhieuNXCKho_INFO / _ITEM (LoaiNX 0
--    receipt, 1 issue, 2 transfer); the receipt and issue requests (DeNghiNhapKhoEntity /
--    DeNghiXuatKhoEntity) in S09T_HopDong_INFO / _ITEM (LoaiCT 'DNNK' / 'DNXK'); the transfer with change
--    of code (S01F_PhieuCKhoCMa) in S01T_PhieuCKhoCMa_INFO / _ITEM, one line pairing the issued code (..X)
--    with the received one (..N). With an empty @ID1 they return no row and the columns of a new voucher.
--    The lines carry TenHang, DVT (the line's unit code, as PosUIHelper.SetDvt writes it), TenDVT, TenKho,
--    TenMau, TenSize and the item columns that the forms write by name (Field1..Field5, STTien, sizes).
-- Stock on hand follows 0670: S00T_DKTonKho of the year + the movements of S10V_NhapXuatKho.

-- Columns that the stock forms write on each line and that S01T_PhieuNXCKho_ITEM lacked: Field1..Field5
-- (source voucher, user and time of the last save), STTien (line total typed by hand) and the sizes
-- that S01F_PhieuCKhoCMa copies onto the receipt and issue lines.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'Field1')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD Field1 nvarchar(250) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'Field2')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD Field2 nvarchar(250) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'Field3')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD Field3 nvarchar(250) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'Field4')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD Field4 nvarchar(250) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'Field5')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD Field5 nvarchar(250) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'STTien')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD STTien bit NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'DoDai')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD DoDai decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'DoRong')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD DoRong decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'DoDay')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD DoDay decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'SoLuongM')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD SoLuongM decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuNXCKho_ITEM') AND name = N'SoLuongM3')
    ALTER TABLE dbo.S01T_PhieuNXCKho_ITEM ADD SoLuongM3 decimal(18,4) NULL;
GO

-- The transfer with change of code: the header fields of S01F_PhieuCKhoCMa and the paired line columns
-- (issued code ..X, received code ..N) that its grid edits and that UpdatePNKPXK copies onto the
-- receipt (ID1PN) and the issue (ID1PX).
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuCKhoCMa_INFO') AND name = N'ID2PX')
    ALTER TABLE dbo.S01T_PhieuCKhoCMa_INFO ADD ID2PX nvarchar(50) NULL, ID2PN nvarchar(50) NULL, MaKH nvarchar(50) NULL,
        MaDA nvarchar(50) NULL, MaHopDong nvarchar(50) NULL, MaNVLap nvarchar(50) NULL, MaCNBP nvarchar(50) NULL,
        TrangThaiCT nvarchar(50) NULL, KhoaSo bit NULL, Field1 nvarchar(250) NULL, Field2 nvarchar(250) NULL,
        Field3 nvarchar(250) NULL, Field4 nvarchar(250) NULL, Field5 nvarchar(250) NULL, NgayHuy datetime NULL,
        UserHuy nvarchar(50) NULL;
GO
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S01T_PhieuCKhoCMa_ITEM') AND name = N'MaHangX')
    ALTER TABLE dbo.S01T_PhieuCKhoCMa_ITEM ADD TenHang2 nvarchar(500) NULL, CongThuc nvarchar(250) NULL,
        MaHangX nvarchar(50) NULL, TenHangX nvarchar(500) NULL, MaKhoX nvarchar(50) NULL, MaDVTX nvarchar(50) NULL,
        MaDVTCWX nvarchar(50) NULL, HSQDCWX decimal(18,4) NULL, SoLuongCWX decimal(18,4) NULL, SoLuongX decimal(18,4) NULL,
        GiaVonX decimal(18,4) NULL, ThanhTienX decimal(18,4) NULL, DoDaiX decimal(18,4) NULL, DoRongX decimal(18,4) NULL,
        DoDayX decimal(18,4) NULL, SoLuongMX decimal(18,4) NULL, SoLuongM3X decimal(18,4) NULL, IdLotX nvarchar(50) NULL,
        SoLotX nvarchar(50) NULL, HanDungX datetime NULL,
        MaHangN nvarchar(50) NULL, TenHangN nvarchar(500) NULL, MaKhoN nvarchar(50) NULL, MaDVTN nvarchar(50) NULL,
        MaDVTCWN nvarchar(50) NULL, HSQDCWN decimal(18,4) NULL, SoLuongCWN decimal(18,4) NULL, SoLuongN decimal(18,4) NULL,
        GiaVonN decimal(18,4) NULL, ThanhTienN decimal(18,4) NULL, DoDaiN decimal(18,4) NULL, DoRongN decimal(18,4) NULL,
        DoDayN decimal(18,4) NULL, SoLuongMN decimal(18,4) NULL, SoLuongM3N decimal(18,4) NULL, IdLotN nvarchar(50) NULL,
        SoLotN nvarchar(50) NULL, HanDungN datetime NULL;
GO

-- The receipt / issue requests are kept as S09T_HopDong vouchers: the warehouse, department, staff and
-- currency of their headers, and the warehouse, lot and source of their lines.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S09T_HopDong_INFO') AND name = N'MaKho')
    ALTER TABLE dbo.S09T_HopDong_INFO ADD MaKho nvarchar(50) NULL, MaBP nvarchar(50) NULL, MaNV nvarchar(50) NULL,
        MaTien nvarchar(50) NULL, TyGia decimal(18,4) NULL, TrangThaiCT nvarchar(50) NULL, NgayHT datetime NULL,
        MaHopDong nvarchar(50) NULL, Field1 nvarchar(250) NULL, Field2 nvarchar(250) NULL, Field3 nvarchar(250) NULL,
        Field4 nvarchar(250) NULL, Field5 nvarchar(250) NULL, NgayHuy datetime NULL, UserHuy nvarchar(50) NULL;
GO
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S09T_HopDong_ITEM') AND name = N'MaKho')
    ALTER TABLE dbo.S09T_HopDong_ITEM ADD MaKho nvarchar(50) NULL, ViTriKho nvarchar(50) NULL, GiaVon decimal(18,4) NULL,
        MaDVTCW nvarchar(50) NULL, HSQDCW decimal(18,4) NULL, SoLuongCW decimal(18,4) NULL, IdLot nvarchar(50) NULL,
        SoLot nvarchar(50) NULL, HanDung datetime NULL, ID1Ref nvarchar(50) NULL, ID2Ref nvarchar(50) NULL,
        IDItemReft bigint NULL, Field1 nvarchar(250) NULL, Field2 nvarchar(250) NULL, Field3 nvarchar(250) NULL,
        Field4 nvarchar(250) NULL, Field5 nvarchar(250) NULL;
GO

-- Header of a stock receipt (NhapKhoEntity, S08F_PhieuNhapKhau, S01F_PhieuCKhoCMa's linked receipt).
IF OBJECT_ID(N'[dbo].[S01S_GetDataInfo_PhieuNhapKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataInfo_PhieuNhapKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataInfo_PhieuNhapKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V
    FROM dbo.S01T_PhieuNXCKho_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S01S_GetDataInfo_PhieuXuatKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataInfo_PhieuXuatKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataInfo_PhieuXuatKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V
    FROM dbo.S01T_PhieuNXCKho_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S01S_GetDataInfo_PhieuChuyenKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataInfo_PhieuChuyenKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataInfo_PhieuChuyenKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V
    FROM dbo.S01T_PhieuNXCKho_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    WHERE a.ID1 = @ID1;
END
GO

-- Export voucher for processing (S08F_PhieuXuatKhau): an issue of S01T_PhieuNXCKho with its contract.
IF OBJECT_ID(N'[dbo].[S01S_GetDataInfo_PhieuXuatKhau]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataInfo_PhieuXuatKhau];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataInfo_PhieuXuatKhau]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           TenKhoXuat = kx.TenKho_V, TenHD = hd.TenHD
    FROM dbo.S01T_PhieuNXCKho_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    LEFT JOIN dbo.S09T_HopDong_INFO hd ON hd.ID2 = a.MaHopDong
    WHERE a.ID1 = @ID1;
END
GO

-- Lines of a receipt / issue (also the source rows of the "Tạo phiếu ..." actions of the lists).
IF OBJECT_ID(N'[dbo].[S01S_GetDataItem_PhieuNhapKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataItem_PhieuNhapKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataItem_PhieuNhapKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           MaHang2 = h.MaHang2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V,
           TenMau = ms.TenMau, TenSize = sz.TenSize, QuiCach = h.QuiCach, NhomHang = h.NhomHang
    FROM dbo.S01T_PhieuNXCKho_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = bt.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = bt.Size
    WHERE i.ID1 = @ID1
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S01S_GetDataItem_PhieuXuatKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataItem_PhieuXuatKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataItem_PhieuXuatKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           MaHang2 = h.MaHang2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V,
           TenMau = ms.TenMau, TenSize = sz.TenSize, QuiCach = h.QuiCach, NhomHang = h.NhomHang
    FROM dbo.S01T_PhieuNXCKho_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = bt.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = bt.Size
    WHERE i.ID1 = @ID1
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Lines of a transfer: both warehouses (MaKhoX issuing, MaKhoN receiving) with their names; MaKho is
-- the issuing one when a line leaves it empty, as the receipt / issue made from the transfer read it.
IF OBJECT_ID(N'[dbo].[S01S_GetDataItem_PhieuChuyenKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataItem_PhieuChuyenKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataItem_PhieuChuyenKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           MaHang2 = h.MaHang2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT),
           TenKho = ISNULL(k.TenKho_V, kx.TenKho_V), TenKhoX = kx.TenKho_V, TenKhoN = kn.TenKho_V,
           TenMau = ms.TenMau, TenSize = sz.TenSize, QuiCach = h.QuiCach, NhomHang = h.NhomHang
    FROM dbo.S01T_PhieuNXCKho_ITEM i
    INNER JOIN dbo.S01T_PhieuNXCKho_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = ISNULL(NULLIF(i.MaKhoX, N''), a.KhoXuat)
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = ISNULL(NULLIF(i.MaKhoN, N''), a.KhoNhap)
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = bt.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = bt.Size
    WHERE i.ID1 = @ID1
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Receipt / issue request (S09T_HopDong, LoaiCT 'DNNK' / 'DNXK').
IF OBJECT_ID(N'[dbo].[S01S_GetDataInfo_PhieuDeNghi]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataInfo_PhieuDeNghi];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataInfo_PhieuDeNghi]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKho = k.TenKho_V
    FROM dbo.S09T_HopDong_INFO a
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S01S_GetDataItem_PhieuDeNghi]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataItem_PhieuDeNghi];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataItem_PhieuDeNghi]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V, GiaBanSi = i.DonGia,
           TenMau = ms.TenMau, TenSize = sz.TenSize, NhomHang = h.NhomHang
    FROM dbo.S09T_HopDong_ITEM i
    INNER JOIN dbo.S09T_HopDong_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho)
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = bt.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = bt.Size
    WHERE i.ID1 = @ID1
    ORDER BY i.ID;
END
GO

-- Transfer with change of code: header with the numbers of its receipt and issue, and its paired lines
-- with the names of codes, units and warehouses.
IF OBJECT_ID(N'[dbo].[S01S_GetDataInfo_PhieuCKhoCMa]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataInfo_PhieuCKhoCMa];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataInfo_PhieuCKhoCMa]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = kh.TenKH_V, TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V
    FROM dbo.S01T_PhieuCKhoCMa_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S01S_GetDataItem_PhieuCKhoCMa]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetDataItem_PhieuCKhoCMa];
GO
CREATE PROCEDURE [dbo].[S01S_GetDataItem_PhieuCKhoCMa]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), i.TenHangN, hn.TenHang_V),
           TenDVTX = ISNULL(dx.TenDVT, i.MaDVTX), TenDVTN = ISNULL(dn.TenDVT, i.MaDVTN),
           TenKhoX = kx.TenKho_V, TenKhoN = kn.TenKho_V
    FROM dbo.S01T_PhieuCKhoCMa_ITEM i
    LEFT JOIN dbo.S00T_HangHoa hn ON hn.MaHang = i.MaHangN
    LEFT JOIN dbo.S00T_DonViTinh dx ON dx.MaDVT = i.MaDVTX
    LEFT JOIN dbo.S00T_DonViTinh dn ON dn.MaDVT = i.MaDVTN
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = i.MaKhoX
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = i.MaKhoN
    WHERE i.ID1 = @ID1
    ORDER BY i.ID;
END
GO

-- Lines checked before an issue is saved (S01F_PhieuXuatKho, S01F_PhieuChuyenKho, S08F_PhieuXuatKhau,
-- PosKhos.CanhBaoXuatKho): DataUtil.CopyDataCol of the grid, matched by position. The first column is
-- the goods code (or the variant code, btnValidateLotDate), MaKho / ViTriKho the issuing warehouse
-- and position, ID1 the voucher being edited (its own movements are left out of the stock).
IF OBJECT_ID(N'[dbo].[S01S_KiemTra_XuatKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_KiemTra_XuatKho];
GO
IF TYPE_ID(N'dbo.S01TT_KiemTraXuatKho') IS NULL
CREATE TYPE [dbo].[S01TT_KiemTraXuatKho] AS TABLE (
    [MaHang] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [IdLot] nvarchar(50) NULL,
    [ViTriKho] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [ID1] nvarchar(50) NULL,
    [ID] bigint NULL
);
GO

-- Issue check: one row per problem, none when the issue can go (CanhBaoXuatHang lists them; Status
-- is CanhBaoLotDate): 7 the goods' stock in the warehouse (base unit, S00T_HangHoa_DVT.HeSoQD) is
-- less than the quantity issued, 3 what is left falls under the goods' minimum (SLTonToiThieu),
-- 6 the catch-weight stock is less than the catch-weight issued, 1 the lot holds less than its
-- lines issue, 2 the lot's expiry date (HanDung of its receipt) is past. SoLuong = quantity issued,
-- SLCLai = what is left after it. Stock = opening of this year + this year's movements.
CREATE PROCEDURE [dbo].[S01S_KiemTra_XuatKho]
    @TVP [dbo].[S01TT_KiemTraXuatKho] READONLY,
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#YC') IS NOT NULL DROP TABLE #YC;
    IF OBJECT_ID(N'tempdb..#Xuat') IS NOT NULL DROP TABLE #Xuat;
    IF OBJECT_ID(N'tempdb..#Ton') IS NOT NULL DROP TABLE #Ton;
    IF OBJECT_ID(N'tempdb..#Lot') IS NOT NULL DROP TABLE #Lot;
    DECLARE @Nay datetime = GETDATE();
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Nay), CAST(CONVERT(nvarchar(10), @Nay, 112) AS datetime));

    SELECT MaHang = ISNULL(bt.MaHang, t.MaHang), MaKho = ISNULL(t.MaKho, N''), IdLot = ISNULL(t.IdLot, N''),
           ID1 = ISNULL(t.ID1, N''), SL = ISNULL(t.SoLuong, 0) * ISNULL(q.HeSoQD, 1), SLCW = ISNULL(t.SoLuongCW, 0)
    INTO #YC
    FROM @TVP t
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = t.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = ISNULL(bt.MaHang, t.MaHang) AND q.MaDVT = t.MaDVT
    WHERE ISNULL(t.MaHang, N'') <> N'' AND ISNULL(t.SoLuong, 0) > 0;

    SELECT y.MaHang, y.MaKho, SL = SUM(y.SL), SLCW = SUM(y.SLCW)
    INTO #Xuat
    FROM #YC y
    GROUP BY y.MaHang, y.MaKho;

    SELECT x.MaHang, x.MaKho,
           SLTon = ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d
                           WHERE d.Nam = YEAR(@Nay) AND d.MaHang = x.MaHang AND d.MaKho = x.MaKho), 0)
                 + ISNULL((SELECT SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1))
                           FROM dbo.S10V_NhapXuatKho v
                           LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                           WHERE v.MaHang = x.MaHang AND v.MaKho = x.MaKho AND v.NgayLap >= @DauNam
                             AND v.ID1 NOT IN (SELECT y.ID1 FROM #YC y)), 0),
           SLCWTon = ISNULL((SELECT SUM(ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0))
                             FROM dbo.S10V_NhapXuatKho v
                             WHERE v.MaHang = x.MaHang AND v.MaKho = x.MaKho AND v.NgayLap >= @DauNam
                               AND v.ID1 NOT IN (SELECT y.ID1 FROM #YC y)), 0),
           x.SL, x.SLCW, SLMin = ISNULL(h.SLTonToiThieu, 0), TenHang = h.TenHang_V
    INTO #Ton
    FROM #Xuat x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang;

    SELECT y.MaHang, y.MaKho, y.IdLot, SL = SUM(y.SL),
           SLTon = ISNULL((SELECT SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1))
                           FROM dbo.S10V_NhapXuatKho v
                           LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                           WHERE v.MaHang = y.MaHang AND v.MaKho = y.MaKho AND v.IdLot = y.IdLot
                             AND v.ID1 NOT IN (SELECT z.ID1 FROM #YC z)), 0),
           SoLot = (SELECT MAX(v.SoLot) FROM dbo.S10V_NhapXuatKho v WHERE v.IdLot = y.IdLot AND v.SLNhap > 0),
           HanDung = (SELECT MIN(v.HanDung) FROM dbo.S10V_NhapXuatKho v WHERE v.IdLot = y.IdLot AND v.SLNhap > 0)
    INTO #Lot
    FROM #YC y
    WHERE y.IdLot <> N''
    GROUP BY y.MaHang, y.MaKho, y.IdLot;

    SELECT MaBienThe = t.MaHang, t.TenHang, t.MaKho, SoLuong = t.SL, SLCLai = t.SLTon - t.SL, IdLot = N'', SoLot = N'',
           HanDung = CAST(NULL AS datetime), Status = 7,
           DienGiai = N'Xuất vượt tồn kho: tồn ' + CONVERT(nvarchar(30), CAST(t.SLTon AS decimal(18,2))) + N', xuất ' + CONVERT(nvarchar(30), CAST(t.SL AS decimal(18,2)))
    FROM #Ton t WHERE t.SL > t.SLTon
    UNION ALL
    SELECT t.MaHang, t.TenHang, t.MaKho, t.SL, t.SLTon - t.SL, N'', N'', NULL, 3,
           N'Tồn sau khi xuất dưới mức tối thiểu ' + CONVERT(nvarchar(30), CAST(t.SLMin AS decimal(18,2)))
    FROM #Ton t WHERE t.SL <= t.SLTon AND t.SLMin > 0 AND t.SLTon - t.SL < t.SLMin
    UNION ALL
    SELECT t.MaHang, t.TenHang, t.MaKho, t.SLCW, t.SLCWTon - t.SLCW, N'', N'', NULL, 6,
           N'Xuất vượt tồn theo ĐVT catch weight: tồn ' + CONVERT(nvarchar(30), CAST(t.SLCWTon AS decimal(18,2)))
    FROM #Ton t WHERE t.SLCW > 0 AND t.SLCW > t.SLCWTon
    UNION ALL
    SELECT l.MaHang, h.TenHang_V, l.MaKho, l.SL, l.SLTon - l.SL, l.IdLot, l.SoLot, l.HanDung, 1,
           N'Xuất vượt số lượng của lô: tồn lô ' + CONVERT(nvarchar(30), CAST(l.SLTon AS decimal(18,2)))
    FROM #Lot l LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = l.MaHang WHERE l.SL > l.SLTon
    UNION ALL
    SELECT l.MaHang, h.TenHang_V, l.MaKho, l.SL, l.SLTon - l.SL, l.IdLot, l.SoLot, l.HanDung, 2,
           N'Lô đã hết hạn dùng'
    FROM #Lot l LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = l.MaHang WHERE l.HanDung IS NOT NULL AND l.HanDung < CAST(CONVERT(nvarchar(10), @Nay, 112) AS datetime)
    ORDER BY 1, 9;
END
GO

-- Lines to split over lots (S01F_PhieuXuatKho, "Kiểm tra lô fifo"): goods, unit and quantity.
IF OBJECT_ID(N'[dbo].[S01S_Break_LotFiFo]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_Break_LotFiFo];
GO
IF TYPE_ID(N'dbo.S01TT_LotFiFo') IS NULL
CREATE TYPE [dbo].[S01TT_LotFiFo] AS TABLE (
    [MaHang] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL
);
GO

-- First in, first out: each line's quantity is taken from the lots in stock at @DenNgay (per lot
-- and warehouse, base unit), the earliest expiry first, then the earliest receipt. One row per lot
-- used, in the line's unit; what no lot covers stays on a row without a lot. The rows replace the
-- issue's lines (the form copies them column by column: TenHang2 becomes TenHang).
CREATE PROCEDURE [dbo].[S01S_Break_LotFiFo]
    @TVP [dbo].[S01TT_LotFiFo] READONLY,
    @DenNgay nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#YC') IS NOT NULL DROP TABLE #YC;
    IF OBJECT_ID(N'tempdb..#Lo') IS NOT NULL DROP TABLE #Lo;
    IF OBJECT_ID(N'tempdb..#Chia') IS NOT NULL DROP TABLE #Chia;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime));

    SELECT Dong = ROW_NUMBER() OVER (ORDER BY (SELECT 1)), MaHang = ISNULL(bt.MaHang, t.MaHang), t.MaDVT,
           HeSo = ISNULL(q.HeSoQD, 1), SL = SUM(ISNULL(t.SoLuong, 0)) * ISNULL(q.HeSoQD, 1)
    INTO #YC
    FROM @TVP t
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = t.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = ISNULL(bt.MaHang, t.MaHang) AND q.MaDVT = t.MaDVT
    WHERE ISNULL(t.MaHang, N'') <> N'' AND ISNULL(t.SoLuong, 0) > 0
    GROUP BY ISNULL(bt.MaHang, t.MaHang), t.MaDVT, ISNULL(q.HeSoQD, 1);

    SELECT v.MaHang, v.MaKho, v.IdLot, SoLot = MAX(v.SoLot), HanDung = MAX(v.HanDung), NgayNhap = MIN(CASE WHEN v.SLNhap > 0 THEN v.NgayLap END),
           SLTon = SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1))
    INTO #Lo
    FROM dbo.S10V_NhapXuatKho v
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
    WHERE ISNULL(v.IdLot, N'') <> N'' AND v.NgayLap < @Den AND v.MaHang IN (SELECT y.MaHang FROM #YC y)
    GROUP BY v.MaHang, v.MaKho, v.IdLot
    HAVING SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)) > 0;

    SELECT y.Dong, y.MaHang, y.MaDVT, y.HeSo, y.SL, l.MaKho, l.IdLot, l.SoLot, l.HanDung, l.SLTon,
           Truoc = SUM(l.SLTon) OVER (PARTITION BY y.Dong ORDER BY ISNULL(l.HanDung, '99991231'), l.NgayNhap, l.IdLot
                                      ROWS BETWEEN UNBOUNDED PRECEDING AND CURRENT ROW) - l.SLTon,
           Thu = ROW_NUMBER() OVER (PARTITION BY y.Dong ORDER BY ISNULL(l.HanDung, '99991231'), l.NgayNhap, l.IdLot)
    INTO #Chia
    FROM #YC y INNER JOIN #Lo l ON l.MaHang = y.MaHang;

    SELECT x.MaHang, MaBienThe = x.MaHang, TenHang2 = h.TenHang_V, x.MaDVT, DVT = x.MaDVT, x.MaKho, TenKho = k.TenKho_V,
           x.IdLot, x.SoLot, x.HanDung, SoLuong = x.SoLuong
    FROM (
        SELECT c.Dong, c.Thu, c.MaHang, c.MaDVT, c.MaKho, c.IdLot, c.SoLot, c.HanDung,
               SoLuong = CASE WHEN c.SL - c.Truoc < c.SLTon THEN c.SL - c.Truoc ELSE c.SLTon END / c.HeSo
        FROM #Chia c WHERE c.SL > c.Truoc
        UNION ALL
        SELECT y.Dong, 2147483647, y.MaHang, y.MaDVT, N'', N'', N'', NULL,
               (y.SL - ISNULL((SELECT SUM(l.SLTon) FROM #Lo l WHERE l.MaHang = y.MaHang), 0)) / y.HeSo
        FROM #YC y WHERE y.SL > ISNULL((SELECT SUM(l.SLTon) FROM #Lo l WHERE l.MaHang = y.MaHang), 0)
    ) x
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    ORDER BY x.Dong, x.Thu;
END
GO

-- Material lines of the material calculations @ID1 (';'-separated ID1 of S06T_TinhDinhLuong_INFO) that
-- the issue, the issue request (@Type 0: the quantity required, SLYeuCauHH) and the purchase request
-- (@Type 1: what the stock of KhoNVL does not cover, in the material's unit DVTNVL) take over in FromTDM, with the production order
-- (ID1LSX / ID2LSX) and its sales order (ID1SO / ID2SO / IDSO) they serve.
IF OBJECT_ID(N'[dbo].[S01S_TPXK_FTDM]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_TPXK_FTDM];
GO
CREATE PROCEDURE [dbo].[S01S_TPXK_FTDM]
    @ID1 nvarchar(max),
    @lang nvarchar(5) = N'v',
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ds nvarchar(max) = N';' + REPLACE(ISNULL(@ID1, N''), N',', N';') + N';';
    DECLARE @Nay datetime = GETDATE();
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Nay), CAST(CONVERT(nvarchar(10), @Nay, 112) AS datetime));
    SELECT ID1TDM = i.ID1, IDTDM = i.ID, ID2TDM = a.ID2, i.ID1LSX, i.ID2LSX, i.MaTP, i.DVTTP,
           TenTP = CASE WHEN @lang = N'e' THEN ISNULL(tp.TenHang_E, tp.TenHang_V) ELSE tp.TenHang_V END,
           i.MaNVL, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           i.DVTNVL, TenDVTNVL = ISNULL(d.TenDVT, i.DVTNVL), i.KhoNVL, TenKho = k.TenKho_V, i.SLDinhMuc,
           SLYeuCauHH = CASE WHEN ISNULL(@Type, N'0') = N'1'
                             THEN ISNULL(i.SLYeuCauHH, 0) - ISNULL(s.SLTon, 0) / ISNULL(qn.HeSoQD, 1)
                             ELSE ISNULL(i.SLYeuCauHH, 0) END,
           SLTon = ISNULL(s.SLTon, 0) / ISNULL(qn.HeSoQD, 1), MaKH = ISNULL(NULLIF(i.MaKH, N''), a.MaKH), a.MaNVLap,
           ID1SO = l.ID1Ref, ID2SO = l.ID2Ref, IDSO = l.ID1Reft
    FROM dbo.S06T_TinhDinhLuong_ITEM i
    INNER JOIN dbo.S06T_TinhDinhLuong_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S06T_LenhSX_INFO l ON l.ID1 = i.ID1LSX
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaNVL
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = i.MaTP
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.DVTNVL
    LEFT JOIN dbo.S00T_HangHoa_DVT qn ON qn.MaHang = i.MaNVL AND qn.MaDVT = i.DVTNVL
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.KhoNVL
    LEFT JOIN (
        SELECT x.MaHang, x.MaKho, SLTon = SUM(x.SL)
        FROM (
            SELECT d0.MaHang, d0.MaKho, SL = ISNULL(d0.SoLuong, 0) FROM dbo.S00T_DKTonKho d0 WHERE d0.Nam = YEAR(@Nay)
            UNION ALL
            SELECT v.MaHang, v.MaKho, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1) FROM dbo.S10V_NhapXuatKho v
            LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
            WHERE v.NgayLap >= @DauNam
        ) x
        GROUP BY x.MaHang, x.MaKho
    ) s ON s.MaHang = i.MaNVL AND s.MaKho = i.KhoNVL
    WHERE CHARINDEX(N';' + i.ID1 + N';', @Ds) > 0 AND i.Huy = 0 AND a.Huy = 0
      AND (ISNULL(@Type, N'0') <> N'1' OR ISNULL(i.SLYeuCauHH, 0) > ISNULL(s.SLTon, 0) / ISNULL(qn.HeSoQD, 1))
    ORDER BY a.ID2, i.ID;
END
GO

-- Warehouses (@chkShowViTriKho 0) or positions of @MaKho (1) proposed for the goods @MaHang
-- (';'-separated) on a receipt: Code / Name, MaKhoCha, the room left (SoLuongToiDa of a position,
-- less what it holds) and what of these goods it holds now (SoLuongHH), those holding them first.
IF OBJECT_ID(N'[dbo].[S01S_DeXuatViTriKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_DeXuatViTriKho];
GO
CREATE PROCEDURE [dbo].[S01S_DeXuatViTriKho]
    @DenNgay nvarchar(50) = NULL,
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(max) = N'',
    @chkShowMauSize bit = 0,
    @chkDVTCW bit = 0,
    @chkShowViTriKho bit = 0,
    @chkNhomKho bit = 1,
    @type smallint = 0,
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime));
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, DATEADD(day, -1, @Den)), CAST(CONVERT(nvarchar(10), DATEADD(day, -1, @Den), 112) AS datetime));
    DECLARE @Hang nvarchar(max) = N';' + REPLACE(ISNULL(@MaHang, N''), N',', N';') + N';';
    IF ISNULL(@chkShowViTriKho, 0) = 1
    BEGIN
        SELECT Code = p.MaViTri, Name = p.TenViTri_V, MaKhoCha = p.MaKho, TenKho = k.TenKho_V, p.MaDay, p.MaTang, p.MaKe,
               SoLuongToiDa = ISNULL(p.SLTonToiDa, 0), SoLuongTon = ISNULL(t.SLTon, 0), SoLuongHH = ISNULL(t.SLHang, 0),
               SoLuongConTrong = CASE WHEN ISNULL(p.SLTonToiDa, 0) > 0 THEN p.SLTonToiDa - ISNULL(t.SLTon, 0) END
        FROM dbo.S00T_DMViTriKho p
        LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = p.MaKho
        LEFT JOIN (
            SELECT v.MaKho, v.ViTriKho, SLTon = SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)),
                   SLHang = SUM(CASE WHEN CHARINDEX(N';' + v.MaHang + N';', @Hang) > 0 THEN (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1) ELSE 0 END)
            FROM dbo.S10V_NhapXuatKho v
            LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
            WHERE v.NgayLap < @Den AND ISNULL(v.ViTriKho, N'') <> N''
            GROUP BY v.MaKho, v.ViTriKho
        ) t ON t.MaKho = p.MaKho AND t.ViTriKho = p.MaViTri
        WHERE ISNULL(p.Huy, 0) = 0 AND (ISNULL(@MaKho, N'') = N'' OR p.MaKho = @MaKho)
          AND (ISNULL(p.SLTonToiDa, 0) = 0 OR p.SLTonToiDa > ISNULL(t.SLTon, 0) OR ISNULL(t.SLHang, 0) > 0)
        ORDER BY CASE WHEN ISNULL(t.SLHang, 0) > 0 THEN 0 ELSE 1 END, p.MaKho, p.MaViTri;
        RETURN;
    END
    SELECT Code = k.MaKho, Name = k.TenKho_V, k.MaKhoCha,
           SoLuongToiDa = ISNULL((SELECT SUM(ISNULL(p.SLTonToiDa, 0)) FROM dbo.S00T_DMViTriKho p WHERE p.MaKho = k.MaKho AND ISNULL(p.Huy, 0) = 0), 0),
           SoLuongHH = ISNULL(t.SLHang, 0)
    FROM dbo.S00T_DMKho k
    LEFT JOIN (
        SELECT x.MaKho, SLHang = SUM(x.SL)
        FROM (
            SELECT d.MaKho, SL = ISNULL(d.SoLuong, 0) FROM dbo.S00T_DKTonKho d
            WHERE d.Nam = YEAR(@DauNam) AND CHARINDEX(N';' + d.MaHang + N';', @Hang) > 0
            UNION ALL
            SELECT v.MaKho, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1) FROM dbo.S10V_NhapXuatKho v
            LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
            WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den AND CHARINDEX(N';' + v.MaHang + N';', @Hang) > 0
        ) x
        GROUP BY x.MaKho
    ) t ON t.MaKho = k.MaKho
    WHERE ISNULL(k.Stop, 0) = 0 AND ISNULL(k.Huy, 0) = 0 AND (ISNULL(@MaKho, N'') = N'' OR k.MaKho = @MaKho)
    ORDER BY CASE WHEN ISNULL(t.SLHang, 0) > 0 THEN 0 ELSE 1 END, k.MaKho;
END
GO

-- Stock of each warehouse position at @DenNgay (S00F_ViTriKho, S01F_SoDo_Kho, S01F_SoDo_VTKho):
-- SLTon / SLCWTon of S00T_DMViTriKho = what the stock vouchers up to that day moved into and out
-- of it (lines with ViTriKho, a transfer's ViTriKhoX / ViTriKhoN), SLTon in the goods' base unit.
IF OBJECT_ID(N'[dbo].[S01S_CapNhatSLTon_ViTriKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_CapNhatSLTon_ViTriKho];
GO
CREATE PROCEDURE [dbo].[S01S_CapNhatSLTon_ViTriKho]
    @DenNgay nvarchar(50) = NULL,
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime));
    UPDATE dbo.S00T_DMViTriKho
    SET SLTon = ISNULL((SELECT SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho v
                        LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                        WHERE v.MaKho = S00T_DMViTriKho.MaKho AND v.ViTriKho = S00T_DMViTriKho.MaViTri AND v.NgayLap < @Den), 0),
        SLCWTon = ISNULL((SELECT SUM(ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)) FROM dbo.S10V_NhapXuatKho v
                          WHERE v.MaKho = S00T_DMViTriKho.MaKho AND v.ViTriKho = S00T_DMViTriKho.MaViTri AND v.NgayLap < @Den), 0);
END
GO

-- Print data of an issue (the "Info" table of the issue, export and issue request prints): the header
-- with the partner's name, address, phone and tax code, the warehouses' and staff names and the
-- totals of its lines. An issue request (S01F_PhieuDeNghiXK) is found in S09T_HopDong_INFO.
IF OBJECT_ID(N'[dbo].[S01S_GetReport_PhieuXuatKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetReport_PhieuXuatKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetReport_PhieuXuatKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM dbo.S01T_PhieuNXCKho_INFO WHERE ID1 = @ID1)
    BEGIN
        SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
               DiaChi = kh.DiaChi, DienThoai = ISNULL(kh.DienThoai, kh.Mobile), MST = kh.MST,
               TenKhoXuat = kx.TenKho_V, TenKhoNhap = kn.TenKho_V, TenNV = nv.TenKH_V, TenNVLap = nl.TenKH_V,
               TenNVGiaoHang = gh.TenKH_V,
               TongSLCT = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = a.ID1),
               TongTienCT = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = a.ID1),
               SoDong = (SELECT COUNT(*) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = a.ID1)
        FROM dbo.S01T_PhieuNXCKho_INFO a
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
        LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNV
        LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = a.MaNVLap
        LEFT JOIN dbo.S00T_KhachHang gh ON gh.MaKH = a.NVGiaoHang
        WHERE a.ID1 = @ID1;
        RETURN;
    END
    SELECT a.*, TenKH = ISNULL(NULLIF(a.TenKH, N''), CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END),
           DiaChiKH = kh.DiaChi, MST = kh.MST, KhoXuat = a.MaKho, TenKhoXuat = k.TenKho_V, TenNV = nv.TenKH_V,
           TenNVLap = nl.TenKH_V,
           TongSLCT = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S09T_HopDong_ITEM i WHERE i.ID1 = a.ID1),
           TongTienCT = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S09T_HopDong_ITEM i WHERE i.ID1 = a.ID1),
           SoDong = (SELECT COUNT(*) FROM dbo.S09T_HopDong_ITEM i WHERE i.ID1 = a.ID1)
    FROM dbo.S09T_HopDong_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNV
    LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = a.MaNVLap
    WHERE a.ID1 = @ID1;
END
GO

-- Print data of a transfer (S01F_PhieuChuyenKho): the header with both warehouses, the partner and
-- staff names and the totals of its lines.
IF OBJECT_ID(N'[dbo].[S01S_GetReport_PhieuChuyenKho]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetReport_PhieuChuyenKho];
GO
CREATE PROCEDURE [dbo].[S01S_GetReport_PhieuChuyenKho]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           DiaChi = kh.DiaChi, DienThoai = ISNULL(kh.DienThoai, kh.Mobile),
           TenKhoXuat = kx.TenKho_V, TenKhoNhap = kn.TenKho_V, TenNVLap = nl.TenKH_V, TenNVGiaoHang = gh.TenKH_V,
           TongSLCT = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = a.ID1),
           TongTienCT = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = a.ID1),
           SoDong = (SELECT COUNT(*) FROM dbo.S01T_PhieuNXCKho_ITEM i WHERE i.ID1 = a.ID1)
    FROM dbo.S01T_PhieuNXCKho_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang gh ON gh.MaKH = a.NVGiaoHang
    WHERE a.ID1 = @ID1;
END
GO

-- Print data of an issue made from a processing order (PosGiaCongs.GetReport_PhieuXuatKhoFLGC): the
-- S08T_PhieuNXCFLGC_INFO issue with its order, contract, partner and warehouse names and totals.
IF OBJECT_ID(N'[dbo].[S01S_GetReport_PhieuXuatKhoFLGC]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetReport_PhieuXuatKhoFLGC];
GO
CREATE PROCEDURE [dbo].[S01S_GetReport_PhieuXuatKhoFLGC]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           DiaChi = kh.DiaChi, DienThoai = ISNULL(kh.DienThoai, kh.Mobile), MST = kh.MST,
           TenKhoXuat = kx.TenKho_V, TenKhoNhap = kn.TenKho_V, TenCT = ct.TenCT, DiaChiCT = ct.DiaChiCT,
           TenNVLap = nl.TenKH_V,
           TongSLCT = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0),
           TongTienCT = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0)
    FROM dbo.S08T_PhieuNXCFLGC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = a.MaNVLap
    WHERE a.ID1 = @ID1 AND a.LoaiNX = 1;
END
GO

-- Stock count sheet (S01F_BK_KiemKe, S01F_KiemKeKho): one row per goods (and warehouse when @MaKho is
-- empty) that the warehouse held or moved this year up to @DenNgay: the book stock TonLT (opening of
-- the year + movements to that day, base unit DVT), the counted stock TonTT (0 until counted or
-- imported), ChenhLech = TonTT - TonLT once counted (empty before), DaKiemKe. @MaHang / @MaKho may
-- list several codes (';' or ',').
IF OBJECT_ID(N'[dbo].[S01S_PhieuKiemKe]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_PhieuKiemKe];
GO
CREATE PROCEDURE [dbo].[S01S_PhieuKiemKe]
    @DenNgay nvarchar(50) = NULL,
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, @Ngay);
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Ngay), @Ngay);
    DECLARE @Kho nvarchar(max) = N';' + REPLACE(ISNULL(@MaKho, N''), N',', N';') + N';';
    DECLARE @Hang nvarchar(max) = N';' + REPLACE(ISNULL(@MaHang, N''), N',', N';') + N';';
    SELECT x.MaKho, TenKho = MAX(k.TenKho_V), x.MaHang, MaBienThe = x.MaHang,
           TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(h.DVT), MaDVT = MAX(h.DVT), NhomHang = MAX(h.NhomHang), TenNhom = MAX(nh.TenNhom_V),
           TonLT = SUM(x.SL), TonTT = CAST(0 AS decimal(18,4)), ChenhLech = CAST(NULL AS decimal(18,4)),
           DaKiemKe = CAST(0 AS bit), GhiChu = CAST(N'' AS nvarchar(250))
    FROM (
        SELECT d.MaKho, d.MaHang, SL = ISNULL(d.SoLuong, 0) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)
        FROM dbo.S10V_NhapXuatKho v
        LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
    ) x
    INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    WHERE (@Kho = N';;' OR CHARINDEX(N';' + x.MaKho + N';', @Kho) > 0)
      AND (@Hang = N';;' OR CHARINDEX(N';' + x.MaHang + N';', @Hang) > 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    GROUP BY x.MaKho, x.MaHang
    ORDER BY x.MaKho, x.MaHang;
END
GO

-- The count sheet with catch weight: TonLTCW / TonTTCW / ChenhLechCW beside the base-unit figures.
IF OBJECT_ID(N'[dbo].[S01S_PhieuKiemKeCW]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_PhieuKiemKeCW];
GO
CREATE PROCEDURE [dbo].[S01S_PhieuKiemKeCW]
    @DenNgay nvarchar(50) = NULL,
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, @Ngay);
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Ngay), @Ngay);
    DECLARE @Kho nvarchar(max) = N';' + REPLACE(ISNULL(@MaKho, N''), N',', N';') + N';';
    DECLARE @Hang nvarchar(max) = N';' + REPLACE(ISNULL(@MaHang, N''), N',', N';') + N';';
    SELECT x.MaKho, TenKho = MAX(k.TenKho_V), x.MaHang, MaBienThe = x.MaHang,
           TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(h.DVT), MaDVT = MAX(h.DVT), MaDVTCW = MAX(h.MaDVTCW), NhomHang = MAX(h.NhomHang), TenNhom = MAX(nh.TenNhom_V),
           TonLT = SUM(x.SL), TonTT = CAST(0 AS decimal(18,4)), ChenhLech = CAST(NULL AS decimal(18,4)),
           TonLTCW = SUM(x.SLCW), TonTTCW = CAST(0 AS decimal(18,4)), ChenhLechCW = CAST(NULL AS decimal(18,4)),
           DaKiemKe = CAST(0 AS bit), GhiChu = CAST(N'' AS nvarchar(250))
    FROM (
        SELECT d.MaKho, d.MaHang, SL = ISNULL(d.SoLuong, 0), SLCW = CAST(0 AS decimal(18,4)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
        FROM dbo.S10V_NhapXuatKho v
        LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
    ) x
    INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    WHERE (@Kho = N';;' OR CHARINDEX(N';' + x.MaKho + N';', @Kho) > 0)
      AND (@Hang = N';;' OR CHARINDEX(N';' + x.MaHang + N';', @Hang) > 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    GROUP BY x.MaKho, x.MaHang
    ORDER BY x.MaKho, x.MaHang;
END
GO

-- The count sheet by lot: one row per goods, warehouse and lot (IdLot, SoLot, HanDung of its receipt);
-- stock without a lot (the opening, lines without IdLot) on a row with an empty lot.
IF OBJECT_ID(N'[dbo].[S01S_PhieuKiemKeLotDate]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_PhieuKiemKeLotDate];
GO
CREATE PROCEDURE [dbo].[S01S_PhieuKiemKeLotDate]
    @DenNgay nvarchar(50) = NULL,
    @MaKho nvarchar(max) = N'',
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 112)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, @Ngay);
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Ngay), @Ngay);
    DECLARE @Kho nvarchar(max) = N';' + REPLACE(ISNULL(@MaKho, N''), N',', N';') + N';';
    DECLARE @Hang nvarchar(max) = N';' + REPLACE(ISNULL(@MaHang, N''), N',', N';') + N';';
    SELECT x.MaKho, TenKho = MAX(k.TenKho_V), x.MaHang, MaBienThe = x.MaHang, x.IdLot,
           SoLot = MAX(x.SoLot), HanDung = MAX(x.HanDung),
           TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(h.DVT), MaDVT = MAX(h.DVT), NhomHang = MAX(h.NhomHang), TenNhom = MAX(nh.TenNhom_V),
           TonLT = SUM(x.SL), TonTT = CAST(0 AS decimal(18,4)), ChenhLech = CAST(NULL AS decimal(18,4)),
           DaKiemKe = CAST(0 AS bit), GhiChu = CAST(N'' AS nvarchar(250))
    FROM (
        SELECT d.MaKho, d.MaHang, IdLot = N'', SoLot = CAST(NULL AS nvarchar(50)), HanDung = CAST(NULL AS datetime), SL = ISNULL(d.SoLuong, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay)
        UNION ALL
        SELECT v.MaKho, v.MaHang, ISNULL(v.IdLot, N''), CASE WHEN v.SLNhap > 0 THEN v.SoLot END, CASE WHEN v.SLNhap > 0 THEN v.HanDung END,
               (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)
        FROM dbo.S10V_NhapXuatKho v
        LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
    ) x
    INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = x.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = x.MaKho
    WHERE (@Kho = N';;' OR CHARINDEX(N';' + x.MaKho + N';', @Kho) > 0)
      AND (@Hang = N';;' OR CHARINDEX(N';' + x.MaHang + N';', @Hang) > 0)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    GROUP BY x.MaKho, x.MaHang, x.IdLot
    ORDER BY x.MaKho, x.MaHang, MAX(x.HanDung);
END
GO
