-- Production module (CN14SanXuat, general variant): the voucher tables of the production forms and
-- the lists that read them. Code that reads them: 004_EvteRo/src/PosSanXuat/S06F_ChungTuSX.cs
-- (S06F_DinhMuc, S06F_QuyTrinhSX, S06F_DeNghiSX, S06F_LenhLapRapTD, S06F_LenhSanXuat: header
-- S06T_<x>_INFO and lines S06T_<x>_Item, both keyed by ID1, read with SELECT * and saved with
-- UpdateTable), the list loaders Bk*Loader.cs / BkLenhSxLoader.cs (BkTinhMrpLoader) and
-- Modules/BKSanXuat.cs, PosBanHangs.Delete* / DataUtil.DeleteVoucher (Huy, NgayHuy, UserHuy),
-- FormChungTuEntity (NgayHT, MaNVLap, ID1Ref/ID2Ref on copy), BkDonHangBanCtAdapter (ID1Reft of
-- a production order), the lookups LookupDinhMucSX / LookupQuyTrinhSX / LenhSXLookup, and the
-- material calculation (S06T_TinhDinhLuong_INFO/ITEM: GhiSo, TaoPhieuXNVL, the columns that the
-- stock issue and purchase request forms take over in FromTDM). Names in @lang 'e' come from
-- the *_E columns, otherwise from *_V. @Huy = 0 lists live vouchers, 1 the cancelled ones.

-- Bill of materials: finished product MaTP and quantity SoLuong; lines = materials per that quantity.
IF OBJECT_ID(N'[dbo].[S06T_DinhMuc_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_DinhMuc_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [MaTP] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_DinhMuc_Item]') IS NULL
CREATE TABLE [dbo].[S06T_DinhMuc_Item] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaNVL] nvarchar(50) NULL,
    [DVTNVL] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [KhoNVL] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Production process: finished product MaTP; lines = its stages (MaCD) in order.
IF OBJECT_ID(N'[dbo].[S06T_QuyTrinhSX_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_QuyTrinhSX_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [MaTP] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_QuyTrinhSX_Item]') IS NULL
CREATE TABLE [dbo].[S06T_QuyTrinhSX_Item] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [STT] int NULL,
    [MaCD] nvarchar(50) NULL,
    [TenCD] nvarchar(250) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Production request: needed by NgayGiao; lines = the products (MaHang) and quantities asked for.
IF OBJECT_ID(N'[dbo].[S06T_DeNghiSX_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_DeNghiSX_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiSX] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [NgayGiao] datetime NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_DeNghiSX_Item]') IS NULL
CREATE TABLE [dbo].[S06T_DeNghiSX_Item] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [NgayGiao] datetime NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Assembly (LLR) / disassembly (LTD) order: product MaTP x SoLuong in warehouse MaKho; lines = components.
IF OBJECT_ID(N'[dbo].[S06T_LapRapTD_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_LapRapTD_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaTP] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_LapRapTD_Item]') IS NULL
CREATE TABLE [dbo].[S06T_LapRapTD_Item] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaKho] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Production order: MaTP x SoLuong from bill of materials MaDMSX into warehouse MaKhoTP;
-- SoLuongDaSX = quantity received so far (BkLenhSxLoader recounts it); ID1Reft = the sales order
-- it was made from (S06F_LenhSanXuat.FromDHB, BkDonHangBanCtAdapter). Lines = its materials.
IF OBJECT_ID(N'[dbo].[S06T_LenhSX_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_LenhSX_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [MaDMSX] nvarchar(50) NULL,
    [MaKhoTP] nvarchar(50) NULL,
    [MaTP] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [SoLuongDaSX] decimal(18,4) NULL,
    [ID1Reft] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_LenhSX_Item]') IS NULL
CREATE TABLE [dbo].[S06T_LenhSX_Item] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaNVL] nvarchar(50) NULL,
    [DVTNVL] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [KhoNVL] nvarchar(50) NULL,
    [MaCD] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Material requirement calculation (MRP, S06BK_TinhMRP): one run per order ID1LSX / product MaTP;
-- GhiSo = posted (no delete), TaoPhieuXNVL = material issue already made. Lines = material
-- needs, read by the stock issue / purchase request forms (FromTDM) and the detail view
-- (DMChung "S06T_TinhDinhLuong_ITEM").
IF OBJECT_ID(N'[dbo].[S06T_TinhDinhLuong_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_TinhDinhLuong_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [TuNgay] datetime NULL,
    [DenNgay] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [ID1LSX] nvarchar(50) NULL,
    [ID2LSX] nvarchar(50) NULL,
    [MaTP] nvarchar(50) NULL,
    [DVTTP] nvarchar(50) NULL,
    [SLSanXuat] decimal(18,4) NULL,
    [MaKH] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [UserID] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [TaoPhieuXNVL] bit NOT NULL DEFAULT ((0)),
    [GhiSo] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_TinhDinhLuong_ITEM]') IS NULL
CREATE TABLE [dbo].[S06T_TinhDinhLuong_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [ID1LSX] nvarchar(50) NULL,
    [ID2LSX] nvarchar(50) NULL,
    [MaTP] nvarchar(50) NULL,
    [DVTTP] nvarchar(50) NULL,
    [MaNVL] nvarchar(50) NULL,
    [DVTNVL] nvarchar(50) NULL,
    [KhoNVL] nvarchar(50) NULL,
    [SLDinhMuc] decimal(18,4) NULL,
    [SLYeuCauHH] decimal(18,4) NULL,
    [MaKH] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- BkDinhMucSXLoader: one row per material line of the bills in the period, with the product.
IF OBJECT_ID(N'[dbo].[S06S_GetList_DinhMucSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetList_DinhMucSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetList_DinhMucSX]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiCT nvarchar(50) = NULL,
    @MaTP nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @Huy int = 0,
    @Type int = 0
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayLap, a.LoaiCT, a.TrangThaiCT, a.MaBP,
           TenBP = CASE WHEN @lang = 'e' THEN bp.TenBoPhan_E ELSE bp.TenBoPhan_V END,
           a.MaTP, TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END,
           SoLuongTP = a.SoLuong,
           b.MaNVL, TenNVL = CASE WHEN @lang = 'e' THEN nvl.TenHang_E ELSE nvl.TenHang_V END,
           b.DVTNVL, b.SoLuong, b.SoLuongCW, b.KhoNVL,
           a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S06T_DinhMuc_INFO a
    LEFT JOIN dbo.S06T_DinhMuc_Item b ON b.ID1 = a.ID1 AND ISNULL(b.Huy, 0) = 0
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    LEFT JOIN dbo.S00T_HangHoa nvl ON nvl.MaHang = b.MaNVL
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaBP
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaTP, '') = '' OR a.MaTP = @MaTP)
      AND (ISNULL(@MaBP, '') = '' OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, b.ID;
END
GO

-- BkQuyTrinhSxLoader: the processes in the period, with their number of stages.
IF OBJECT_ID(N'[dbo].[S06S_GetList_QuyTrinhSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetList_QuyTrinhSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetList_QuyTrinhSX]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiCT nvarchar(50) = NULL,
    @MaTP nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @Huy int = 0,
    @Type int = 0
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayLap, a.LoaiCT, a.TrangThaiCT, a.MaBP,
           TenBP = CASE WHEN @lang = 'e' THEN bp.TenBoPhan_E ELSE bp.TenBoPhan_V END,
           a.MaTP, TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END,
           SoCongDoan = (SELECT COUNT(*) FROM dbo.S06T_QuyTrinhSX_Item b WHERE b.ID1 = a.ID1 AND ISNULL(b.Huy, 0) = 0),
           a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S06T_QuyTrinhSX_INFO a
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaBP
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaTP, '') = '' OR a.MaTP = @MaTP)
      AND (ISNULL(@MaBP, '') = '' OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- BkDeNghiSxLoader: one row per requested product of the requests in the period.
IF OBJECT_ID(N'[dbo].[S06S_GetList_DeNghiSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetList_DeNghiSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetList_DeNghiSX]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiSX nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @Huy int = 0,
    @Type int = 0
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayLap, a.LoaiCT, a.LoaiSX, a.TrangThaiCT, a.MaBP,
           TenBP = CASE WHEN @lang = 'e' THEN bp.TenBoPhan_E ELSE bp.TenBoPhan_V END,
           NgayGiao = ISNULL(b.NgayGiao, a.NgayGiao),
           b.MaHang, TenHang = CASE WHEN @lang = 'e' THEN hh.TenHang_E ELSE hh.TenHang_V END,
           b.MaDVT, b.SoLuong, a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S06T_DeNghiSX_INFO a
    LEFT JOIN dbo.S06T_DeNghiSX_Item b ON b.ID1 = a.ID1 AND ISNULL(b.Huy, 0) = 0
    LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = b.MaHang
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaBP
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiSX, '') = '' OR a.LoaiSX = @LoaiSX)
      AND (ISNULL(@MaHang, '') = '' OR b.MaHang = @MaHang)
      AND (ISNULL(@MaBP, '') = '' OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, b.ID;
END
GO

-- BkLenhSxLoader: the production orders in the period, with quantity ordered and produced.
IF OBJECT_ID(N'[dbo].[S06S_GetList_LenhSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetList_LenhSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetList_LenhSX]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiCT nvarchar(50) = NULL,
    @MaDMSX nvarchar(50) = NULL,
    @MaKhoTP nvarchar(50) = NULL,
    @MaTP nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @Huy int = 0,
    @Type int = 0
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayLap, a.LoaiCT, a.TrangThaiCT, a.MaBP,
           TenBP = CASE WHEN @lang = 'e' THEN bp.TenBoPhan_E ELSE bp.TenBoPhan_V END,
           a.MaDMSX, dm.ID2 AS SoDMSX,
           a.MaKhoTP, TenKhoTP = CASE WHEN @lang = 'e' THEN k.TenKho_E ELSE k.TenKho_V END,
           a.MaTP, TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END, tp.DVT,
           a.SoLuong, SoLuongDaSX = ISNULL(a.SoLuongDaSX, 0),
           SoLuongConLai = ISNULL(a.SoLuong, 0) - ISNULL(a.SoLuongDaSX, 0),
           a.ID1Reft, a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S06T_LenhSX_INFO a
    LEFT JOIN dbo.S06T_DinhMuc_INFO dm ON dm.ID1 = a.MaDMSX
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKhoTP
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaBP
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaDMSX, '') = '' OR a.MaDMSX = @MaDMSX)
      AND (ISNULL(@MaKhoTP, '') = '' OR a.MaKhoTP = @MaKhoTP)
      AND (ISNULL(@MaTP, '') = '' OR a.MaTP = @MaTP)
      AND (ISNULL(@MaBP, '') = '' OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- BkLenhLapRapTdLoader: the assembly / disassembly orders in the period.
IF OBJECT_ID(N'[dbo].[S06S_GetList_LenhLapRapTD]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetList_LenhLapRapTD];
GO
CREATE PROCEDURE [dbo].[S06S_GetList_LenhLapRapTD]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiCT nvarchar(50) = NULL,
    @MaTP nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @Huy int = 0,
    @Type int = 0
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayLap, a.LoaiCT, a.TrangThaiCT, a.MaBP,
           TenBP = CASE WHEN @lang = 'e' THEN bp.TenBoPhan_E ELSE bp.TenBoPhan_V END,
           a.MaKho, TenKho = CASE WHEN @lang = 'e' THEN k.TenKho_E ELSE k.TenKho_V END,
           a.MaTP, TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END, tp.DVT,
           a.SoLuong, a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S06T_LapRapTD_INFO a
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaBP
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaTP, '') = '' OR a.MaTP = @MaTP)
      AND (ISNULL(@MaBP, '') = '' OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- BkTinhMrpLoader / BKSanXuat "S06F_BK_TinhMRP": the material calculations in the period;
-- @XuatNVL 0 = issue not made yet, 1 = made, 2 (or NULL) = all; @ID1LSX = of one order.
IF OBJECT_ID(N'[dbo].[S06_GetList_MRP]') IS NOT NULL DROP PROCEDURE [dbo].[S06_GetList_MRP];
GO
CREATE PROCEDURE [dbo].[S06_GetList_MRP]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiCT nvarchar(50) = NULL,
    @TrangThaiCT nvarchar(50) = NULL,
    @ID1LSX nvarchar(50) = NULL,
    @XuatNVL int = 2,
    @Huy int = 0,
    @Type int = 0,
    @MaBP nvarchar(50) = NULL
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayLap, a.TuNgay, a.DenNgay, a.LoaiCT, a.TrangThaiCT, a.MaBP,
           TenBP = CASE WHEN @lang = 'e' THEN bp.TenBoPhan_E ELSE bp.TenBoPhan_V END,
           a.ID1LSX, ID2LSX = ISNULL(a.ID2LSX, l.ID2),
           a.MaTP, TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END, a.DVTTP,
           a.SLSanXuat, a.MaKH, a.TaoPhieuXNVL, a.GhiSo, a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S06T_TinhDinhLuong_INFO a
    LEFT JOIN dbo.S06T_LenhSX_INFO l ON l.ID1 = a.ID1LSX
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaBP
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@TrangThaiCT, '') = '' OR a.TrangThaiCT = @TrangThaiCT)
      AND (ISNULL(@ID1LSX, '') = '' OR a.ID1LSX = @ID1LSX)
      AND (ISNULL(@XuatNVL, 2) NOT IN (0, 1) OR a.TaoPhieuXNVL = @XuatNVL)
      AND (ISNULL(@MaBP, '') = '' OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- LookupDinhMucSX / DinhMucSXLookup: the live bills of materials, of product @MaHang when given.
IF OBJECT_ID(N'[dbo].[S06S_GetCodeName_DinhMucSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetCodeName_DinhMucSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetCodeName_DinhMucSX]
    @MaHang nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = a.ID1, Name = a.ID2, a.MaTP,
           TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END, a.SoLuong, a.GhiChu
    FROM dbo.S06T_DinhMuc_INFO a
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@MaHang, '') = '' OR a.MaTP = @MaHang)
    ORDER BY a.NgayLap DESC;
END
GO

-- LookupQuyTrinhSX / QuyTrinhSXLookup: the live processes, of product @MaTP when given
-- (TenQuyTrinh = the process description).
IF OBJECT_ID(N'[dbo].[S06S_GetCodeName_QuyTrinhSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetCodeName_QuyTrinhSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetCodeName_QuyTrinhSX]
    @MaTP nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = a.ID1, Name = a.ID2, TenQuyTrinh = a.GhiChu, a.MaTP
    FROM dbo.S06T_QuyTrinhSX_INFO a
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@MaTP, '') = '' OR a.MaTP = @MaTP)
    ORDER BY a.NgayLap DESC;
END
GO

-- LenhSXLookup / LookupLenhSX: the live production orders with product and quantity.
IF OBJECT_ID(N'[dbo].[S06S_GetCodeName_LenhSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetCodeName_LenhSX];
GO
CREATE PROCEDURE [dbo].[S06S_GetCodeName_LenhSX]
    @type int = 0,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = a.ID1, Name = a.ID2, a.MaTP,
           TenTP = CASE WHEN @lang = 'e' THEN tp.TenHang_E ELSE tp.TenHang_V END, a.SoLuong
    FROM dbo.S06T_LenhSX_INFO a
    LEFT JOIN dbo.S00T_HangHoa tp ON tp.MaHang = a.MaTP
    WHERE ISNULL(a.Huy, 0) = 0
    ORDER BY a.NgayLap DESC;
END
GO
