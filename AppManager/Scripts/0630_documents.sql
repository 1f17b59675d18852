-- Document tables and procedures of the sales, purchase and warehouse modules (CN5BanHang,
-- CN6MuaHang, CN7Kho) and the lookups those screens fill when they open. Columns come from the
-- program's own code: S06F_KBDinhLuong / S06F_ImportDinhLuong (recipes), EInvoiceRepository
-- (e-invoice settings), S00F_DKTonKho (opening stock), S02F_TaoBarCode (barcode printing), the
-- warehouse and goods lookups (KhoHangLookup, LookupKho, KhoLookup, LookupMaBienThe, ComboLoader,
-- AllReportLookups). Names in @lang 'e' come from the *_E columns, otherwise from *_V.

-- Recipes (định lượng): materials (MaNVL) and quantity per unit of a product (MaMon), the
-- warehouse the material is issued from and the validity dates. ID is read back by the grid.
IF OBJECT_ID(N'[dbo].[S06T_DinhLuong]') IS NULL
CREATE TABLE [dbo].[S06T_DinhLuong] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaMon] nvarchar(50) NULL,
    [DVTMon] nvarchar(50) NULL,
    [MaNVL] nvarchar(50) NULL,
    [DVTNVL] nvarchar(50) NULL,
    [DinhLuong] decimal(18,4) NULL,
    [MaKho] nvarchar(50) NULL,
    [NgayBD] datetime NULL,
    [NgayKT] datetime NULL
);
GO

-- E-invoice provider settings (EInvoiceRepository): one active row, tokens cached per provider.
IF OBJECT_ID(N'[dbo].[S04T_EInvoice_Config]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_Config] (
    [ConfigID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProviderCode] nvarchar(50) NULL,
    [BaseUrl] nvarchar(500) NULL,
    [TaxCode] nvarchar(50) NULL,
    [Username] nvarchar(250) NULL,
    [PasswordEnc] nvarchar(max) NULL,
    [ClientId] nvarchar(250) NULL,
    [ClientSecretEnc] nvarchar(max) NULL,
    [AccountName] nvarchar(250) NULL,
    [AccountPasswordEnc] nvarchar(max) NULL,
    [DefaultIssueMode] nvarchar(50) NULL,
    [DefaultInvSeries] nvarchar(50) NULL,
    [RetailInvSeries] nvarchar(50) NULL,
    [DefaultInvTemplateNo] nvarchar(50) NULL,
    [InvoiceTemplateID] nvarchar(100) NULL,
    [DefaultVATRateCode] nvarchar(50) NULL,
    [SellerShopCode] nvarchar(50) NULL,
    [SellerShopName] nvarchar(250) NULL,
    [AutoSendEmail] bit NOT NULL DEFAULT ((0)),
    [AutoSyncMinutes] int NOT NULL DEFAULT ((10)),
    [TemplatesJson] nvarchar(max) NULL,
    [PublishToken] nvarchar(max) NULL,
    [PublishTokenExpiresAt] datetime NULL,
    [WebToken] nvarchar(max) NULL,
    [WebTokenExpiresAt] datetime NULL,
    [IsActive] bit NOT NULL DEFAULT ((0)),
    [UpdatedBy] nvarchar(50) NULL,
    [UpdatedAt] datetime NULL
);
GO

-- S06F_KBDinhLuong: the recipe rows of one product, with the names of material and warehouse.
IF OBJECT_ID(N'[dbo].[S06F_GetData_DinhLuong]') IS NOT NULL DROP PROCEDURE [dbo].[S06F_GetData_DinhLuong];
GO
CREATE PROCEDURE [dbo].[S06F_GetData_DinhLuong]
    @MaMon nvarchar(50),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT dl.ID, dl.MaMon, dl.DVTMon, dl.MaNVL,
           TenNVL = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           dl.DVTNVL, dl.DinhLuong, dl.MaKho,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           dl.NgayBD, dl.NgayKT
    FROM dbo.S06T_DinhLuong dl
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = dl.MaNVL
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = dl.MaKho
    WHERE dl.MaMon = @MaMon
    ORDER BY dl.ID;
END
GO

-- S06F_KBDinhLuong: unit of a product and whether it already has a recipe (DaTaoDL = 1).
IF OBJECT_ID(N'[dbo].[S06S_LayThongTinHH]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_LayThongTinHH];
GO
CREATE PROCEDURE [dbo].[S06S_LayThongTinHH]
    @MaHang nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.MaHang, h.TenHang_V AS TenHang, h.DVT,
           DaTaoDL = CASE WHEN EXISTS (SELECT 1 FROM dbo.S06T_DinhLuong dl WHERE dl.MaMon = h.MaHang) THEN 1 ELSE 0 END
    FROM dbo.S00T_HangHoa h
    WHERE h.MaHang = @MaHang;
END
GO

-- S06F_ImportDinhLuong: an empty recipe table to add the imported rows to.
IF OBJECT_ID(N'[dbo].[S06S_GetListDinhLuongImport]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_GetListDinhLuongImport];
GO
CREATE PROCEDURE [dbo].[S06S_GetListDinhLuongImport]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT ID, MaMon, DVTMon, MaNVL, DVTNVL, DinhLuong, MaKho, NgayBD, NgayKT
    FROM dbo.S06T_DinhLuong
    WHERE 1 = 0;
END
GO

-- Goods list by code (DanhMucs.LayDS_HangHoa_Detail; S00F_DKTonKho checks scanned codes
-- against Code and reads MaHang, Name, DVT, TenSize, TenMau). @Type 0 = goods in use,
-- 1 = every goods row; @strFilter narrows by code or name.
IF OBJECT_ID(N'[dbo].[S00S_LayDS_HangHoa_Detail]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_LayDS_HangHoa_Detail];
GO
CREATE PROCEDURE [dbo].[S00S_LayDS_HangHoa_Detail]
    @lang nvarchar(5) = N'v',
    @LoaiDVT int = 0,
    @Type int = 0,
    @strFilter nvarchar(250) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang, h.MaHang,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenSize = CAST(NULL AS nvarchar(250)), TenMau = h.MauSac
    FROM dbo.S00T_HangHoa h
    WHERE h.Huy = 0 AND (@Type <> 0 OR h.SuDung = 1)
      AND (ISNULL(@strFilter, N'') = N'' OR h.MaHang LIKE N'%' + @strFilter + N'%' OR h.TenHang_V LIKE N'%' + @strFilter + N'%')
    ORDER BY h.MaHang;
END
GO

-- Goods picked by barcode or code (PosKhos, PosMuaHang, S04F_HoaDonBanLe): Code / Name pairs.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HangHoaByBarcode]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HangHoaByBarcode];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HangHoaByBarcode]
    @strFilter nvarchar(250) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang, Name = h.TenHang_V, h.MaHang, h.DVT, MaDVT = h.DVT
    FROM dbo.S00T_HangHoa h
    WHERE h.Huy = 0 AND h.SuDung = 1
      AND (ISNULL(@strFilter, N'') = N'' OR h.MaHang LIKE N'%' + @strFilter + N'%' OR h.TenHang_V LIKE N'%' + @strFilter + N'%')
    ORDER BY h.MaHang;
END
GO

-- S00F_DKTonKho: opening stock rows of one year and warehouse (all warehouses when empty).
IF OBJECT_ID(N'[dbo].[S00S_GetData_TonKhoDK]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetData_TonKhoDK];
GO
CREATE PROCEDURE [dbo].[S00S_GetData_TonKhoDK]
    @Nam int,
    @MaKho nvarchar(50) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.*,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           TenSize = CAST(NULL AS nvarchar(250)), TenMau = h.MauSac
    FROM dbo.S00T_DKTonKho d
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = d.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = d.MaKho
    WHERE d.Nam = @Nam AND (ISNULL(@MaKho, N'') = N'' OR d.MaKho = @MaKho)
    ORDER BY d.ID;
END
GO

-- S02F_TaoBarCode: goods to print barcodes for, with the price of the chosen price list (Gia1)
-- and the number of labels (SoDong, 1 each). @Type 0 fills the goods combo, 1 the grid, which
-- starts empty until a goods code, group or price list is chosen.
IF OBJECT_ID(N'[dbo].[S02S_GetListHangHoaInBarCode]') IS NOT NULL DROP PROCEDURE [dbo].[S02S_GetListHangHoaInBarCode];
GO
CREATE PROCEDURE [dbo].[S02S_GetListHangHoaInBarCode]
    @MaHang nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaBG nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang, Name = h.TenHang_V, h.MaHang, TenHang = h.TenHang_V, h.MaHang2, h.DVT,
           h.NhomHang, h.QuiCach, h.MauSac,
           GiaBan = ISNULL((SELECT TOP 1 i.Gia1 FROM dbo.S00T_DMGiaBan_Item i
                            WHERE i.MaBG = @MaBG AND i.MaHang = h.MaHang AND i.Huy = 0), 0),
           SoDong = 1
    FROM dbo.S00T_HangHoa h
    WHERE h.Huy = 0 AND h.SuDung = 1
      AND (ISNULL(@MaHang, N'') = N'' OR h.MaHang = @MaHang)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (@Type = 0 OR ISNULL(@MaHang, N'') <> N'' OR ISNULL(@NhomHang, N'') <> N''
           OR EXISTS (SELECT 1 FROM dbo.S00T_DMGiaBan_Item i WHERE i.MaBG = @MaBG AND i.MaHang = h.MaHang AND i.Huy = 0))
    ORDER BY h.MaHang;
END
GO

-- Warehouse lookups (Code / Name). @Type 0 = warehouses in use, 1 = all (report filters).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_KhoHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_KhoHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_KhoHang]
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @Type smallint = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = k.MaKho,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           k.MaKho, TenKho = k.TenKho_V, k.MaKhoCha, k.MaCNBP, k.KhoMacDinh
    FROM dbo.S00T_DMKho k
    WHERE k.Huy = 0 AND (@Type <> 0 OR k.Stop = 0)
    ORDER BY k.MaKho;
END
GO

-- Goods lookups (Code / Name, with the unit MaDVT and the goods' warehouse MaKho).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_HangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_HangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_HangHoa]
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           MaDVT = h.DVT, MaKho = h.WarehouseID, h.NhomHang
    FROM dbo.S00T_HangHoa h
    WHERE h.Huy = 0 AND h.SuDung = 1
    ORDER BY h.MaHang;
END
GO

-- Warehouses a user may use (LookupKho, LookupHH, S00F_ViTriKho join it on Item). The shipped
-- sys_User carries no per-user warehouse rights (no PQKho / KhoQL / KhoNX columns), so every
-- warehouse that is not cancelled is allowed; @Type 1 also lists stopped warehouses.
IF OBJECT_ID(N'[dbo].[S00F_GetListPQKho]') IS NOT NULL DROP FUNCTION [dbo].[S00F_GetListPQKho];
GO
CREATE FUNCTION [dbo].[S00F_GetListPQKho] (@User nvarchar(50), @Type int)
RETURNS TABLE
AS
RETURN (
    SELECT Item = k.MaKho
    FROM dbo.S00T_DMKho k
    WHERE k.Huy = 0 AND (@Type = 1 OR k.Stop = 0)
);
GO
