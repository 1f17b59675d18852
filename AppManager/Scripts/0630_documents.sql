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
    WHERE ISNULL(h.Huy, 0) = 0 AND (@Type <> 0 OR h.SuDung = 1)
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
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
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
-- and the number of labels (SoDong, 1 each). @Type 0 fills the goods combo, 1 the grid: the goods of
-- the chosen code, group or price list, all goods when none is chosen ('Lấy toàn bộ hàng hóa'; the
-- form opens with the code 'na', which matches none).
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
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
      AND (ISNULL(@MaHang, N'') = N'' OR h.MaHang = @MaHang)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (@Type = 0 OR ISNULL(@MaHang, N'') <> N'' OR ISNULL(@NhomHang, N'') <> N'' OR ISNULL(@MaBG, N'') = N''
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
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
    ORDER BY h.MaHang;
END
GO

-- Sales invoices, header (S04T_HOADONBAN_INFO): wholesale (SiLe 0), retail (SiLe 1), service and
-- repair invoices, told apart by LoaiCT (HDBH, HDBLe, HDDV, HDSC). Columns from HoaDonSiEntity,
-- S04F_HoaDonBanSi / S04F_HoaDonBanLe (bound fields and header totals), EInvoiceRepository and the
-- listing and report SQL that names them.
IF OBJECT_ID(N'[dbo].[S04T_HOADONBAN_INFO]') IS NULL
CREATE TABLE [dbo].[S04T_HOADONBAN_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiPhieu] nvarchar(50) NULL,
    [SiLe] int NULL,
    [NgayLap] datetime NULL,
    [ThoiGianLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayHoaDon] datetime NULL,
    [NgayTT] datetime NULL,
    [NgayGiaoHang] datetime NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [IDHoaDon] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [MaKH2] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [MaTheVip] nvarchar(50) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDa] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NVGiaoHang] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [SalesChannelID] nvarchar(50) NULL,
    [SalesOriginID] nvarchar(50) NULL,
    [SalesSegmentID] nvarchar(50) NULL,
    [SalesSupervisorID] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [HinhThuc] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [ChiPhi] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongThanhToan] decimal(18,4) NULL,
    [TienKhachDua] decimal(18,4) NULL,
    [TienTraLai] decimal(18,4) NULL,
    [TienDaTra] decimal(18,4) NULL,
    [TienConNo] decimal(18,4) NULL,
    [NoCu] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [ThanhToanOnline] bit NULL,
    [DienGiai] nvarchar(500) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [LyDo] nvarchar(500) NULL,
    [isExport] bit NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Sales invoice lines. ID is read back (e-invoice source lines, print labels); the processing export
-- (S06F_ExportGiaCong) lists Field1..Field4 and edits Field3 / Field4.
IF OBJECT_ID(N'[dbo].[S04T_HOADONBAN_ITEM]') IS NULL
CREATE TABLE [dbo].[S04T_HOADONBAN_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [LineType] nvarchar(10) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [KhoiLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [GiaBan] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [CK2] decimal(18,4) NULL,
    [TienCK2] decimal(18,4) NULL,
    [TyLeVAT] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [ThanhTienGC] decimal(18,4) NULL,
    [ThanhTienDV] decimal(18,4) NULL,
    [ThanhTienCP] decimal(18,4) NULL,
    [Num4] decimal(18,4) NULL,
    [Num5] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [KhuyenMai] bit NOT NULL DEFAULT ((0)),
    [GiaTruoc] decimal(18,4) NULL,
    [STCK] bit NOT NULL DEFAULT ((0)),
    [STTien] bit NULL DEFAULT ((0)),
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [LoaiGC] nvarchar(50) NULL,
    [CongDoanSX] nvarchar(50) NULL,
    [MaHD] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Sales orders, header and lines (DonHangBanEntity, S04F_DonDatHangBan). An order split off another
-- ("Tách đơn hàng bán với SL chưa giao") names it in ID1Ref / ID2Ref.
IF OBJECT_ID(N'[dbo].[S04T_DonDatHangBan_INFO]') IS NULL
CREATE TABLE [dbo].[S04T_DonDatHangBan_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayGiaoHang] datetime NULL,
    [NgayTT] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [TenHD] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDa] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NVGiaoHang] nvarchar(50) NULL,
    [SalesChannelID] nvarchar(50) NULL,
    [SalesOriginID] nvarchar(50) NULL,
    [SalesSegmentID] nvarchar(50) NULL,
    [SalesSupervisorID] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [ChiPhi] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TienCoc] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [TrangThaiGH] nvarchar(50) NULL,
    [SiLe] int NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [DienGiai] nvarchar(500) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S04T_DonDatHangBan_ITEM]') IS NULL
CREATE TABLE [dbo].[S04T_DonDatHangBan_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [GiaBan] decimal(18,4) NULL,
    [DonGia] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [CK2] decimal(18,4) NULL,
    [TienCK2] decimal(18,4) NULL,
    [TyLeVAT] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [ThanhTienGC] decimal(18,4) NULL,
    [ThanhTienDV] decimal(18,4) NULL,
    [ThanhTienCP] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [KhuyenMai] bit NOT NULL DEFAULT ((0)),
    [NgayGiaoHang] datetime NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- E-invoices issued through a provider (EInvoiceRepository: insert, status updates, lists).
IF OBJECT_ID(N'[dbo].[S04T_EInvoice_Info]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_Info] (
    [EInvoiceID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ProviderCode] nvarchar(50) NULL,
    [RefID] nvarchar(100) NULL,
    [TransactionID] nvarchar(100) NULL,
    [InvTemplateNo] nvarchar(50) NULL,
    [InvSeries] nvarchar(50) NULL,
    [InvNo] nvarchar(50) NULL,
    [InvDate] datetime NULL,
    [InvoiceWithCode] bit NOT NULL DEFAULT ((0)),
    [IsCashRegister] bit NOT NULL DEFAULT ((0)),
    [IssueMode] nvarchar(50) NULL,
    [PublishStatus] smallint NULL,
    [SendTaxStatus] smallint NULL,
    [TaxAuthorityCode] nvarchar(100) NULL,
    [ReferenceType] int NULL,
    [OrgEInvoiceID] bigint NULL,
    [OrgInvNo] nvarchar(50) NULL,
    [OrgInvSeries] nvarchar(50) NULL,
    [OrgInvTemplateNo] nvarchar(50) NULL,
    [OrgInvDate] datetime NULL,
    [AdjustReasonCode] nvarchar(50) NULL,
    [AdjustReason] nvarchar(500) NULL,
    [BuyerMaKH] nvarchar(50) NULL,
    [BuyerLegalName] nvarchar(250) NULL,
    [BuyerFullName] nvarchar(250) NULL,
    [BuyerTaxCode] nvarchar(50) NULL,
    [BuyerAddress] nvarchar(500) NULL,
    [BuyerEmail] nvarchar(250) NULL,
    [BuyerPhone] nvarchar(100) NULL,
    [BuyerIDNumber] nvarchar(50) NULL,
    [PaymentMethod] nvarchar(50) NULL,
    [CurrencyCode] nvarchar(50) NULL,
    [ExchangeRate] decimal(18,4) NULL,
    [TotalSaleAmountOC] decimal(18,4) NULL,
    [TotalDiscountAmountOC] decimal(18,4) NULL,
    [TotalAmountWithoutVATOC] decimal(18,4) NULL,
    [TotalVATAmountOC] decimal(18,4) NULL,
    [TotalAmountOC] decimal(18,4) NULL,
    [TotalAmountInWords] nvarchar(500) NULL,
    [IsDeletedByProvider] bit NOT NULL DEFAULT ((0)),
    [DeletedDate] datetime NULL,
    [DeletedReason] nvarchar(500) NULL,
    [IsSentEmail] bit NOT NULL DEFAULT ((0)),
    [SentEmailAt] datetime NULL,
    [LastErrorCode] nvarchar(200) NULL,
    [LastErrorMessage] nvarchar(1000) NULL,
    [LastSyncAt] datetime NULL,
    [CreatedBy] nvarchar(50) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedBy] nvarchar(50) NULL,
    [UpdatedAt] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S04T_EInvoice_Item]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_Item] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EInvoiceID] bigint NOT NULL,
    [LineNumber] int NULL,
    [SortOrder] int NULL,
    [LineKind] int NULL,
    [MaHang] nvarchar(50) NULL,
    [ItemName] nvarchar(500) NULL,
    [UnitName] nvarchar(100) NULL,
    [Quantity] decimal(18,4) NULL,
    [UnitPrice] decimal(18,4) NULL,
    [AmountOC] decimal(18,4) NULL,
    [DiscountRate] decimal(18,4) NULL,
    [DiscountAmountOC] decimal(18,4) NULL,
    [AmountWithoutVATOC] decimal(18,4) NULL,
    [VATRateCode] nvarchar(50) NULL,
    [VATAmountOC] decimal(18,4) NULL,
    [SourceID1] nvarchar(50) NULL,
    [SourceItemKey] bigint NULL
);
GO

-- Receipts an e-invoice was issued from; one active link per receipt (duplicate key 2601/2627
-- is what EInvoiceRepository reports as "already invoiced").
IF OBJECT_ID(N'[dbo].[S04T_EInvoice_Source]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_Source] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EInvoiceID] bigint NOT NULL,
    [SourceTable] nvarchar(100) NULL,
    [SourceID1] nvarchar(50) NULL,
    [SourceID2] nvarchar(50) NULL,
    [SourceLoaiCT] nvarchar(50) NULL,
    [SourceTongTien] decimal(18,4) NULL,
    [IsActive] bit NOT NULL DEFAULT ((1)),
    [CreatedAt] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S04T_EInvoice_DieuChinh]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_DieuChinh] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EInvoiceID] bigint NULL,
    [SourceID1] nvarchar(50) NULL,
    [LoaiDieuChinh] nvarchar(50) NULL,
    [TongTienPhieu] decimal(18,4) NULL,
    [NgayDieuChinh] datetime NULL,
    [GhiChu] nvarchar(500) NULL,
    [UserXuLy] nvarchar(50) NULL,
    [NgayXuLy] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S04T_EInvoice_Log]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_Log] (
    [LogID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [EInvoiceID] bigint NULL,
    [ProviderCode] nvarchar(50) NULL,
    [ActionName] nvarchar(100) NULL,
    [HttpMethod] nvarchar(20) NULL,
    [EndpointUrl] nvarchar(500) NULL,
    [RequestBody] nvarchar(max) NULL,
    [ResponseStatusCode] int NULL,
    [ResponseBody] nvarchar(max) NULL,
    [IsSuccess] bit NOT NULL DEFAULT ((0)),
    [ErrorCode] nvarchar(200) NULL,
    [ErrorMessage] nvarchar(1000) NULL,
    [DurationMs] bigint NULL,
    [CreatedBy] nvarchar(50) NULL,
    [CreatedAt] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S04T_EInvoice_SeriesLock]') IS NULL
CREATE TABLE [dbo].[S04T_EInvoice_SeriesLock] (
    [InvSeries] nvarchar(50) NOT NULL PRIMARY KEY,
    [LockedBy] nvarchar(100) NULL,
    [LockedAt] datetime NULL
);
GO

-- Printed labels (InTemNhomKinhRepository.SaveLog).
IF OBJECT_ID(N'[dbo].[S04T_InTem_Log]') IS NULL
CREATE TABLE [dbo].[S04T_InTem_Log] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiCT] varchar(50) NULL,
    [ID1] nvarchar(50) NULL,
    [IDItem] bigint NULL,
    [SoTem] int NULL,
    [SoBan] int NULL,
    [MauTem] nvarchar(100) NULL,
    [NgayIn] datetime NULL,
    [UserIn] nvarchar(50) NULL
);
GO

-- Invoice header with the customer's name (HoaDonSiEntity and the retail screens). A new
-- invoice (empty @ID1) gets the empty result with the columns to fill.
IF OBJECT_ID(N'[dbo].[S04S_GetHoaDonBanSiInfo]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetHoaDonBanSiInfo];
GO
CREATE PROCEDURE [dbo].[S04S_GetHoaDonBanSiInfo]
    @ID1 nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.*, TenKH_V = kh.TenKH_V
    FROM dbo.S04T_HOADONBAN_INFO h
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
    WHERE h.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S04S_GetHoaDonBanLeInfo]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetHoaDonBanLeInfo];
GO
CREATE PROCEDURE [dbo].[S04S_GetHoaDonBanLeInfo]
    @ID1 nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.*, TenKH_V = kh.TenKH_V
    FROM dbo.S04T_HOADONBAN_INFO h
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
    WHERE h.ID1 = @ID1;
END
GO

-- Invoice lines with goods name, unit and warehouse name, and the barcode, colour, size and
-- specification that the auto-filled invoice writes on its lines (S04F_HoaDonBanSiAuto). @type 0 =
-- lines not cancelled, otherwise all lines. Field4 (the order's name that an invoice made from an
-- order puts on a line) is the line's own.
IF OBJECT_ID(N'[dbo].[S04S_GetHoaDonBanSiItem]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetHoaDonBanSiItem];
GO
CREATE PROCEDURE [dbo].[S04S_GetHoaDonBanSiItem]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V,
           MaBarCode = h.MaHang2, TenMau = ms.TenMau, TenSize = sz.TenSize, TenQuyCach = h.QuiCach
    FROM dbo.S04T_HOADONBAN_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = bt.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = bt.Size
    WHERE i.ID1 = @ID1 AND (@type <> 0 OR i.Huy = 0)
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S04S_GetDonDatHangBanInfo]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetDonDatHangBanInfo];
GO
CREATE PROCEDURE [dbo].[S04S_GetDonDatHangBanInfo]
    @ID1 nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.*, TenKH_V = kh.TenKH_V
    FROM dbo.S04T_DonDatHangBan_INFO d
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = d.MaKH
    WHERE d.ID1 = @ID1;
END
GO

-- Order lines; @type 1 (the order screen) lists every line, 0 only lines not cancelled. SoLuongCG is
-- what is still to invoice (S04V_SL_DonHangBan), the quantity an invoice made from the order takes;
-- the order and its line in ID1Ref / ID2Ref / IDItemReft, the links that invoice keeps.
IF OBJECT_ID(N'[dbo].[S04S_GetDonDatHangBanItem]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetDonDatHangBanItem];
GO
CREATE PROCEDURE [dbo].[S04S_GetDonDatHangBanItem]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), SoLuongCG = v.SoLuongCL, v.TenHD, ID1Ref = i.ID1, ID2Ref = v.ID2, IDItemReft = i.ID
    FROM dbo.S04T_DonDatHangBan_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S04V_SL_DonHangBan v ON v.ID = i.ID
    WHERE i.ID1 = @ID1 AND (@type <> 0 OR i.Huy = 0)
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- S04F_HoaDonDienTu, "waiting" tab: sales receipts of the period, not cancelled, without an
-- active e-invoice link, optionally of one type / customer / branch or matching a search text.
IF OBJECT_ID(N'[dbo].[S04S_EInvoice_GetChoXuat]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_EInvoice_GetChoXuat];
GO
CREATE PROCEDURE [dbo].[S04S_EInvoice_GetChoXuat]
    @TuNgay datetime,
    @DenNgay datetime,
    @LoaiCT nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaCNBP nvarchar(50) = NULL,
    @Search nvarchar(250) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.ID1, h.ID2, SoPhieu = h.ID2, h.NgayLap, h.LoaiCT, h.MaKH,
           TenKH = COALESCE(NULLIF(h.TenKH, N''), kh.TenKH_V), kh.MST, kh.Email,
           h.TienHang, h.TienCK, h.TienThue, h.TongTien, h.MaCNBP, h.GhiChu
    FROM dbo.S04T_HOADONBAN_INFO h
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
    WHERE h.Huy = 0
      AND h.NgayLap >= CAST(@TuNgay AS date) AND h.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS date))
      AND (@LoaiCT IS NULL OR h.LoaiCT = @LoaiCT)
      AND (@MaKH IS NULL OR h.MaKH = @MaKH)
      AND (@MaCNBP IS NULL OR h.MaCNBP = @MaCNBP)
      AND (@Search IS NULL OR h.ID2 LIKE N'%' + @Search + N'%' OR h.TenKH LIKE N'%' + @Search + N'%' OR kh.TenKH_V LIKE N'%' + @Search + N'%')
      AND NOT EXISTS (SELECT 1 FROM dbo.S04T_EInvoice_Source s
                      WHERE s.SourceTable = N'S04T_HOADONBAN_INFO' AND s.SourceID1 = h.ID1 AND s.IsActive = 1)
    ORDER BY h.NgayLap, h.ID2;
END
GO

-- S04F_HoaDonDienTu, "issued" tab: e-invoices of the period with the receipts they came from.
IF OBJECT_ID(N'[dbo].[S04S_EInvoice_GetDaXuat]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_EInvoice_GetDaXuat];
GO
CREATE PROCEDURE [dbo].[S04S_EInvoice_GetDaXuat]
    @TuNgay datetime,
    @DenNgay datetime,
    @PublishStatus smallint = NULL,
    @MaKH nvarchar(50) = NULL,
    @Search nvarchar(250) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           SourceID1 = (SELECT TOP 1 s.SourceID1 FROM dbo.S04T_EInvoice_Source s WHERE s.EInvoiceID = i.EInvoiceID AND s.IsActive = 1 ORDER BY s.ID),
           SoPhieu = (SELECT TOP 1 s.SourceID2 FROM dbo.S04T_EInvoice_Source s WHERE s.EInvoiceID = i.EInvoiceID AND s.IsActive = 1 ORDER BY s.ID),
           LoaiCT = (SELECT TOP 1 s.SourceLoaiCT FROM dbo.S04T_EInvoice_Source s WHERE s.EInvoiceID = i.EInvoiceID AND s.IsActive = 1 ORDER BY s.ID)
    FROM dbo.S04T_EInvoice_Info i
    WHERE ISNULL(i.InvDate, i.CreatedAt) >= CAST(@TuNgay AS date)
      AND ISNULL(i.InvDate, i.CreatedAt) < DATEADD(day, 1, CAST(@DenNgay AS date))
      AND (@PublishStatus IS NULL OR i.PublishStatus = @PublishStatus)
      AND (@MaKH IS NULL OR i.BuyerMaKH = @MaKH)
      AND (@Search IS NULL OR i.InvNo LIKE N'%' + @Search + N'%' OR i.BuyerLegalName LIKE N'%' + @Search + N'%'
           OR i.BuyerFullName LIKE N'%' + @Search + N'%' OR i.BuyerTaxCode LIKE N'%' + @Search + N'%')
    ORDER BY i.EInvoiceID DESC;
END
GO

-- S04F_HoaDonDienTu, "adjust" tab: receipts of the period that were cancelled (HUY) or whose
-- total changed (SUA) after their e-invoice was issued; DaXuLy = already marked as handled.
IF OBJECT_ID(N'[dbo].[S04S_EInvoice_GetDieuChinh]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_EInvoice_GetDieuChinh];
GO
CREATE PROCEDURE [dbo].[S04S_EInvoice_GetDieuChinh]
    @TuNgay datetime,
    @DenNgay datetime
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.*, ChenhLech = x.TongTienPhieu - x.TongTienGoc,
           DaXuLy = CASE WHEN EXISTS (SELECT 1 FROM dbo.S04T_EInvoice_DieuChinh d
                                      WHERE d.EInvoiceID = x.EInvoiceID AND d.SourceID1 = x.SourceID1 AND d.LoaiDieuChinh = x.LoaiDieuChinh
                                        AND (x.LoaiDieuChinh = N'HUY' OR d.TongTienPhieu = x.TongTienPhieu)) THEN 1 ELSE 0 END
    FROM (
        SELECT s.EInvoiceID, s.SourceID1, SourceID2 = h.ID2, h.LoaiCT, h.NgayLap, h.MaKH, h.TenKH,
               i.InvNo, i.InvSeries, i.InvDate,
               TongTienGoc = ISNULL(s.SourceTongTien, 0), TongTienPhieu = ISNULL(h.TongTien, 0),
               LoaiDieuChinh = CASE WHEN h.Huy = 1 THEN N'HUY' ELSE N'SUA' END,
               NgayDieuChinh = ISNULL(h.NgayHuy, h.NgaySua)
        FROM dbo.S04T_EInvoice_Source s
        JOIN dbo.S04T_EInvoice_Info i ON i.EInvoiceID = s.EInvoiceID
        JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = s.SourceID1
        WHERE s.IsActive = 1 AND s.SourceTable = N'S04T_HOADONBAN_INFO'
          AND (h.Huy = 1 OR ISNULL(h.TongTien, 0) <> ISNULL(s.SourceTongTien, 0))
          AND ISNULL(h.NgayHuy, ISNULL(h.NgaySua, h.NgayLap)) >= CAST(@TuNgay AS date)
          AND ISNULL(h.NgayHuy, ISNULL(h.NgaySua, h.NgayLap)) < DATEADD(day, 1, CAST(@DenNgay AS date))
    ) x
    ORDER BY x.NgayDieuChinh, x.SourceID1;
END
GO

-- Goods group lookups (LookupNhomHang, report filters): Code / Name.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_NhomHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_NhomHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_NhomHang]
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = n.MaNhom, Name = n.TenNhom_V, n.MaNhomCha
    FROM dbo.S00T_NhomHang n
    WHERE n.Huy = 0 AND n.Stop = 0
    ORDER BY n.MaNhom;
END
GO

-- S04F_InTemNhomKinh: sales orders (DDH) and wholesale invoices (HDB) of the period, for label
-- printing. @LoaiCT 'ALL' = both kinds.
IF OBJECT_ID(N'[dbo].[S04S_InTem_GetChungTu]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_InTem_GetChungTu];
GO
CREATE PROCEDURE [dbo].[S04S_InTem_GetChungTu]
    @LoaiCT varchar(50) = 'ALL',
    @TuNgay datetime,
    @DenNgay datetime
AS
BEGIN
    SET NOCOUNT ON;
    SELECT LoaiCT = 'DDH', d.ID1, SoCT = d.ID2, NgayCT = d.NgayLap, NgayGiao = d.NgayGiaoHang,
           d.MaKH, TenKH = COALESCE(NULLIF(d.TenKH, N''), kh.TenKH_V), d.DcGiaoHang, GhiChuCT = d.GhiChu
    FROM dbo.S04T_DonDatHangBan_INFO d
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = d.MaKH
    WHERE d.Huy = 0 AND @LoaiCT IN ('ALL', 'DDH')
      AND d.NgayLap >= CAST(@TuNgay AS date) AND d.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS date))
    UNION ALL
    SELECT 'HDB', h.ID1, h.ID2, h.NgayLap, h.NgayGiaoHang,
           h.MaKH, COALESCE(NULLIF(h.TenKH, N''), kh.TenKH_V), h.DcGiaoHang, h.GhiChu
    FROM dbo.S04T_HOADONBAN_INFO h
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
    WHERE h.Huy = 0 AND h.SiLe = 0 AND @LoaiCT IN ('ALL', 'HDB')
      AND h.NgayLap >= CAST(@TuNgay AS date) AND h.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS date))
    ORDER BY 4, 3;
END
GO

-- S04F_InTemNhomKinh: the lines of those documents (optionally of one customer or document),
-- with the labels already printed for each line (DaIn, from S04T_InTem_Log).
IF OBJECT_ID(N'[dbo].[S04S_InTem_GetItems]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_InTem_GetItems];
GO
CREATE PROCEDURE [dbo].[S04S_InTem_GetItems]
    @LoaiCT varchar(50) = 'ALL',
    @TuNgay datetime,
    @DenNgay datetime,
    @MaKH nvarchar(50) = N'',
    @ID1 nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT c.*,
           DaIn = ISNULL((SELECT SUM(l.SoTem) FROM dbo.S04T_InTem_Log l
                          WHERE l.LoaiCT = c.LoaiCT AND l.ID1 = c.ID1 AND l.IDItem = c.IDItem), 0)
    FROM (
        SELECT LoaiCT = 'DDH', d.ID1, SoCT = d.ID2, NgayCT = d.NgayLap, NgayGiao = d.NgayGiaoHang,
               d.MaKH, TenKH = COALESCE(NULLIF(d.TenKH, N''), kh.TenKH_V), d.DcGiaoHang, GhiChuCT = d.GhiChu,
               IDItem = i.ID, i.MaHang, TenHang = COALESCE(NULLIF(i.TenHang2, N''), hh.TenHang_V), DVT = ISNULL(i.MaDVT, hh.DVT),
               DoDai = hh.ChieuDai, DoRong = hh.ChieuRong, DoDay = hh.ChieuDay, i.SoLuong, i.SoLuongCW, i.GhiChu
        FROM dbo.S04T_DonDatHangBan_INFO d
        JOIN dbo.S04T_DonDatHangBan_ITEM i ON i.ID1 = d.ID1 AND i.Huy = 0
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = d.MaKH
        LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = i.MaHang
        WHERE d.Huy = 0 AND @LoaiCT IN ('ALL', 'DDH')
          AND d.NgayLap >= CAST(@TuNgay AS date) AND d.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS date))
        UNION ALL
        SELECT 'HDB', h.ID1, h.ID2, h.NgayLap, h.NgayGiaoHang,
               h.MaKH, COALESCE(NULLIF(h.TenKH, N''), kh.TenKH_V), h.DcGiaoHang, h.GhiChu,
               i.ID, i.MaHang, COALESCE(NULLIF(i.TenHang2, N''), hh.TenHang_V), ISNULL(i.MaDVT, hh.DVT),
               i.DoDai, i.DoRong, i.DoDay, i.SoLuong, i.SoLuongCW, i.GhiChu
        FROM dbo.S04T_HOADONBAN_INFO h
        JOIN dbo.S04T_HOADONBAN_ITEM i ON i.ID1 = h.ID1 AND i.Huy = 0
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
        LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = i.MaHang
        WHERE h.Huy = 0 AND h.SiLe = 0 AND @LoaiCT IN ('ALL', 'HDB')
          AND h.NgayLap >= CAST(@TuNgay AS date) AND h.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS date))
    ) c
    WHERE (ISNULL(@MaKH, N'') = N'' OR c.MaKH = @MaKH)
      AND (ISNULL(@ID1, N'') = N'' OR c.ID1 = @ID1)
    ORDER BY c.NgayCT, c.SoCT, c.IDItem;
END
GO
