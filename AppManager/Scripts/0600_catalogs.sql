-- Catalog / master tables (S00T_*) read by the catalog screens (module CN2DanhMuc: BKDanhMuc,
-- DanhMuc/Dm*Loader, Pos_DanhMuc/S00F_*), by the lookups (Lookup/Handlers/*), by the data sync
-- (DataSync/Row*, Sync*), by the goods import (Sydara/PosDanhMuc/Import*Template) and by the
-- document screens that join them. Columns come from the program's own SQL and row reads
-- (TalriRo/PosTables.cs, the S00F_* cards, the Row* classes, the loaders' WithColID/WithDfValue).

-- Partners: customers, suppliers, staff and banks in one table. LoaiKH is a bit set (LoaiKH.cs):
-- staff 1, supplier 2, customer 4; IsKH/IsNCC/IsNV/IsNH are the same kinds as flags.
-- The flags that the Excel import leaves empty take NULL (its MERGE copies every column): read as 0.
IF OBJECT_ID(N'[dbo].[S00T_KhachHang]') IS NULL
CREATE TABLE [dbo].[S00T_KhachHang] (
    [MaKH] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenKH_V] nvarchar(250) NULL,
    [TenKH_E] nvarchar(250) NULL,
    [LoaiKH] int NULL,
    [NhomKH] nvarchar(50) NULL,
    [MaBoPhan] nvarchar(50) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [Mobile] nvarchar(100) NULL,
    [Fax] nvarchar(100) NULL,
    [Email] nvarchar(250) NULL,
    [WebPage] nvarchar(250) NULL,
    [MST] nvarchar(50) NULL,
    [MoTa] nvarchar(max) NULL,
    [Note] nvarchar(max) NULL,
    [SinhNhat] datetime NULL,
    [SoCMND] nvarchar(50) NULL,
    [NgayCap] datetime NULL,
    [NoiCap] nvarchar(250) NULL,
    [ChiTieuDoanhSo] decimal(18,4) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [CheckDebtLimit] bit NULL,
    [DebtLimitAmt] decimal(18,4) NULL,
    [DebtLimitDay] int NULL,
    [OrderDeadline] int NULL,
    [PmtMethodID] nvarchar(50) NULL,
    [SalesChannelID] nvarchar(50) NULL,
    [SalesSegmentID] nvarchar(50) NULL,
    [SalesOriginID] nvarchar(50) NULL,
    [SalespersonID] nvarchar(50) NULL,
    [SalesSupervisorID] nvarchar(50) NULL,
    [ContactID] nvarchar(50) NULL,
    [ContactName] nvarchar(250) NULL,
    [PhoneContact] nvarchar(100) NULL,
    [JobTitleContact] nvarchar(250) NULL,
    [TheoCong] bit NULL DEFAULT ((0)),
    [ChiuThue] bit NULL DEFAULT ((0)),
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [Field6] nvarchar(250) NULL,
    [Field7] nvarchar(250) NULL,
    [Text1] nvarchar(250) NULL,
    [Text2] nvarchar(250) NULL,
    [Text3] nvarchar(250) NULL,
    [Num1] decimal(18,4) NULL,
    [Num2] decimal(18,4) NULL,
    [Num3] decimal(18,4) NULL,
    [Date1] datetime NULL,
    [Date2] datetime NULL,
    [Date3] datetime NULL,
    [ImagePath] nvarchar(500) NULL,
    [SoXe] nvarchar(50) NULL,
    [IsKH] bit NOT NULL DEFAULT ((0)),
    [IsNCC] bit NOT NULL DEFAULT ((0)),
    [IsNV] bit NOT NULL DEFAULT ((0)),
    [IsNVBH] bit NULL DEFAULT ((0)),
    [IsNH] bit NULL DEFAULT ((0)),
    [IsQLBanHang] bit NULL DEFAULT ((0)),
    [IsTaiXe] bit NULL DEFAULT ((0)),
    [IsNhaXe] bit NULL DEFAULT ((0)),
    [SuDung] bit NOT NULL DEFAULT ((1)),
    [Huy] bit NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Goods. LoaiHH is a bit set (PosLoaiHangHoa: supplies / raw material / container); MoHinhGia is
-- the purchase/sale price model pair (PosMoHinhGia); DVT is the base unit, MaDVTCW/HSQDCW the
-- catch-weight unit and its factor.
-- The flags that the Excel import leaves empty take NULL, as for partners: Purchase and Sales read as
-- 1, the others as 0.
IF OBJECT_ID(N'[dbo].[S00T_HangHoa]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa] (
    [MaHang] nvarchar(50) NOT NULL PRIMARY KEY,
    [MaHang2] nvarchar(100) NULL,
    [TenHang_V] nvarchar(250) NULL,
    [TenHang_E] nvarchar(250) NULL,
    [DVT] nvarchar(50) NULL,
    [NhomHang] nvarchar(50) NULL,
    [LoaiHH] int NULL,
    [MoTa] nvarchar(max) NULL,
    [MaNCC] nvarchar(50) NULL,
    [WarehouseID] nvarchar(50) NULL,
    [ViTriKho] nvarchar(50) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [MoHinhGia] int NULL,
    [CongThuc] nvarchar(250) NULL,
    [CachTinhGiaVon] nvarchar(50) NULL,
    [SoNgayBH] int NULL,
    [ChieuDai] decimal(18,4) NULL,
    [ChieuRong] decimal(18,4) NULL,
    [ChieuDay] decimal(18,4) NULL,
    [KichThuoc] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [SLTonToiDa] decimal(18,4) NULL,
    [SLTonToiThieu] decimal(18,4) NULL,
    [QuiCach] nvarchar(250) NULL,
    [Model] nvarchar(250) NULL,
    [MauSac] nvarchar(250) NULL,
    [Label] nvarchar(250) NULL,
    [Origin] nvarchar(250) NULL,
    [NamSX] nvarchar(50) NULL,
    [Text1] nvarchar(250) NULL,
    [Text2] nvarchar(250) NULL,
    [MaVo] nvarchar(50) NULL,
    [MaBo] bit NOT NULL DEFAULT ((0)),
    [IsTP] bit NULL DEFAULT ((0)),
    [IsDV] bit NULL DEFAULT ((0)),
    [IsAutoLot] bit NULL,
    [CheckMaVo] bit NULL DEFAULT ((0)),
    [CheckViTriKho] bit NULL DEFAULT ((0)),
    [Purchase] bit NULL DEFAULT ((1)),
    [Sales] bit NULL DEFAULT ((1)),
    [TinhTonKho] bit NOT NULL DEFAULT ((1)),
    [SuDung] bit NOT NULL DEFAULT ((1)),
    [Huy] bit NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Warehouses (tree by MaKhoCha; KhoMacDinh = the default warehouse, SyncKho).
IF OBJECT_ID(N'[dbo].[S00T_DMKho]') IS NULL
CREATE TABLE [dbo].[S00T_DMKho] (
    [MaKho] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenKho_V] nvarchar(250) NULL,
    [TenKho_E] nvarchar(250) NULL,
    [MaKhoCha] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [KhoMacDinh] bit NOT NULL DEFAULT ((0)),
    [Stop] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Units (RowDvt).
IF OBJECT_ID(N'[dbo].[S00T_DonViTinh]') IS NULL
CREATE TABLE [dbo].[S00T_DonViTinh] (
    [MaDVT] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenDVT] nvarchar(250) NULL,
    [DienGiai] nvarchar(250) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Goods groups (tree by MaNhomCha); MoHinhGia, WarehouseID, CongThuc, IsAutoLot, MinQty are the
-- group defaults that a goods row without its own value takes.
IF OBJECT_ID(N'[dbo].[S00T_NhomHang]') IS NULL
CREATE TABLE [dbo].[S00T_NhomHang] (
    [MaNhom] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenNhom_V] nvarchar(250) NULL,
    [MaNhomCha] nvarchar(50) NULL,
    [MoHinhGia] int NULL,
    [WarehouseID] nvarchar(50) NULL,
    [CongThuc] nvarchar(250) NULL,
    [IsAutoLot] bit NULL,
    [MinQty] decimal(18,4) NULL,
    [MoTa] nvarchar(250) NULL,
    [Stop] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Customer groups (tree by MaNhomCha): the sales and credit defaults of their customers.
IF OBJECT_ID(N'[dbo].[S00T_NhomKH]') IS NULL
CREATE TABLE [dbo].[S00T_NhomKH] (
    [MaNhom] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenNhom_V] nvarchar(250) NULL,
    [MaNhomCha] nvarchar(50) NULL,
    [Note] nvarchar(max) NULL,
    [MaTien] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [CheckDebtLimit] bit NULL,
    [DebtLimitAmt] decimal(18,4) NULL,
    [DebtLimitDay] int NULL,
    [OrderDeadline] int NULL,
    [PmtMethodID] nvarchar(50) NULL,
    [SalesChannelID] nvarchar(50) NULL,
    [SalesSegmentID] nvarchar(50) NULL,
    [SalesOriginID] nvarchar(50) NULL,
    [SalespersonID] nvarchar(50) NULL,
    [SalesSupervisorID] nvarchar(50) NULL,
    [Stop] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Departments (tree by BPCha; IsParent is recomputed on save, DmBoPhanLoader).
IF OBJECT_ID(N'[dbo].[S00T_BoPhan]') IS NULL
CREATE TABLE [dbo].[S00T_BoPhan] (
    [MaBoPhan] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenBoPhan_V] nvarchar(250) NULL,
    [TenBoPhan_E] nvarchar(250) NULL,
    [BPCha] nvarchar(50) NULL,
    [BranchID] nvarchar(50) NULL,
    [IsParent] bit NOT NULL DEFAULT ((0))
);
GO

-- Branches (the company data printed on documents, S04F_HoaDonBanSiAuto.GetInfoBranch).
IF OBJECT_ID(N'[dbo].[S00T_ChiNhanh]') IS NULL
CREATE TABLE [dbo].[S00T_ChiNhanh] (
    [BranchID] nvarchar(50) NOT NULL PRIMARY KEY,
    [BranchName_V] nvarchar(250) NULL,
    [BranchName_E] nvarchar(250) NULL,
    [Address] nvarchar(500) NULL,
    [Email] nvarchar(250) NULL,
    [Tel] nvarchar(100) NULL,
    [MST] nvarchar(50) NULL,
    [SoTKNH] nvarchar(100) NULL,
    [TenNganHang] nvarchar(250) NULL,
    [DonViKinhDoanh] nvarchar(250) NULL
);
GO

-- Payment forms / cash and bank funds: Loai 'TM' = cash, 'NH' = bank; SoDuQuy is refreshed from
-- dbo.S10F_TonTien_SoQuy before the list loads (DmNganHangLoader).
IF OBJECT_ID(N'[dbo].[S00T_HinhThucTT]') IS NULL
CREATE TABLE [dbo].[S00T_HinhThucTT] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [SoDuQuy] decimal(18,4) NULL
);
GO

-- Shared small lists told apart by PhanLoai ('Pallet', 'HSDoanhThu', ...); TuDoanhSo/DenDoanhSo/
-- HeSo are the revenue bands of 'HSDoanhThu' (PhanCongVienEntity).
IF OBJECT_ID(N'[dbo].[S00T_DMChung]') IS NULL
CREATE TABLE [dbo].[S00T_DMChung] (
    [PhanLoai] nvarchar(50) NOT NULL,
    [Ma] nvarchar(50) NOT NULL,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [GhiChu] nvarchar(max) NULL,
    [TuDoanhSo] decimal(18,4) NULL,
    [DenDoanhSo] decimal(18,4) NULL,
    [HeSo] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    PRIMARY KEY ([PhanLoai], [Ma])
);
GO

-- Bit test on a partner kind (S00T_KhachHang.LoaiKH): 1 when every bit of @Bit is set in @Loai.
IF OBJECT_ID(N'[dbo].[f_ktThuocTinh]') IS NOT NULL DROP FUNCTION [dbo].[f_ktThuocTinh];
GO
CREATE FUNCTION [dbo].[f_ktThuocTinh] (@Loai int, @Bit int)
RETURNS int
AS
BEGIN
    IF @Loai IS NULL OR @Bit IS NULL RETURN 0;
    IF (@Loai & @Bit) = @Bit RETURN 1;
    RETURN 0;
END
GO

-- Cost items (tree by NhomPhi; LoaiPhi defaults to 1 on save, DmPhiLoader; KHKyTruoc = charged to
-- the previous period, S05F_PhieuChiTien_CTK).
IF OBJECT_ID(N'[dbo].[S00T_ChiPhi]') IS NULL
CREATE TABLE [dbo].[S00T_ChiPhi] (
    [MaPhi] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenPhi_V] nvarchar(250) NULL,
    [NhomPhi] nvarchar(50) NULL,
    [LoaiPhi] int NULL,
    [KHKyTruoc] bit NOT NULL DEFAULT ((0))
);
GO

-- VAT rates (GiaTri = the rate, joined by PosGiaCong).
IF OBJECT_ID(N'[dbo].[S00T_ThueSuat]') IS NULL
CREATE TABLE [dbo].[S00T_ThueSuat] (
    [MaThue] nvarchar(50) NOT NULL PRIMARY KEY,
    [GiaTri] decimal(18,4) NULL
);
GO

-- Exchange rates: several dated rows per currency (Exrates.TyGia).
IF OBJECT_ID(N'[dbo].[S00T_TyGia]') IS NULL
CREATE TABLE [dbo].[S00T_TyGia] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiTienTe] nvarchar(50) NOT NULL,
    [NgayTyGia] datetime NULL,
    [TyGiaMua] decimal(18,4) NULL,
    [TyGiaChuyen] decimal(18,4) NULL,
    [TyGiaBan] decimal(18,4) NULL,
    [TuDongCapNhat] bit NOT NULL DEFAULT ((0)),
    [LoaiTyGia] smallint NULL,
    [MacDinh] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(250) NULL,
    [NgayHT] datetime NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

-- Business operations (document kinds) and their approval rule (QLXetDuyet) and tables.
IF OBJECT_ID(N'[dbo].[S00T_NghiepVu]') IS NULL
CREATE TABLE [dbo].[S00T_NghiepVu] (
    [MaNVu] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [TableInfo] nvarchar(100) NULL,
    [TableItem] nvarchar(100) NULL,
    [QLXetDuyet] smallint NULL,
    [MaCNBP] nvarchar(50) NULL,
    [UserTao] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Payment terms: LoaiKHTT 'DM' = the catalog of terms (ID = MaKHTT, S00F_DieuKhoanTT), other
-- LoaiKHTT = the instalments of a document (ID = its ID1, DotTT = instalment number,
-- S09F_PhieuHopDong).
IF OBJECT_ID(N'[dbo].[S00T_KeHoacTT]') IS NULL
CREATE TABLE [dbo].[S00T_KeHoacTT] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID] nvarchar(50) NULL,
    [LoaiKHTT] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [TenKHTT_V] nvarchar(250) NULL,
    [TenKHTT_E] nvarchar(250) NULL,
    [DotTT] int NULL,
    [SoNgayTT] int NULL,
    [TyLeTT] decimal(18,4) NULL,
    [SoTienTT] decimal(18,4) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Approval declarations per document type: LoaiCT, its header table and key column, the level.
IF OBJECT_ID(N'[dbo].[S00T_KhaiBaoDuyet]') IS NULL
CREATE TABLE [dbo].[S00T_KhaiBaoDuyet] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiCT] nvarchar(50) NOT NULL,
    [tblInfo] nvarchar(100) NULL,
    [fKey] nvarchar(50) NULL,
    [CapDuyet] int NULL,
    [NgayHT] datetime NULL
);
GO

-- Production / processing stages (CM_Dai, CM_Ngan: cut lengths, LookupGridCongDoanSX).
IF OBJECT_ID(N'[dbo].[S00T_CongDoanSX]') IS NULL
CREATE TABLE [dbo].[S00T_CongDoanSX] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [CM_Dai] decimal(18,4) NULL,
    [CM_Ngan] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Works / projects (tree by NhomCT).
IF OBJECT_ID(N'[dbo].[S00T_DMCongTrinh]') IS NULL
CREATE TABLE [dbo].[S00T_DMCongTrinh] (
    [MaCT] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenCT] nvarchar(250) NULL,
    [NhomCT] nvarchar(50) NULL,
    [DiaChiCT] nvarchar(500) NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Sales channels / segments / origins (also vehicle makes, Loai 'HANGXE', and vehicle types,
-- Loai 'LOAIXE'; Nhom = the parent segment).
IF OBJECT_ID(N'[dbo].[S00T_SalesChannels]') IS NULL
CREATE TABLE [dbo].[S00T_SalesChannels] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S00T_SalesSegments]') IS NULL
CREATE TABLE [dbo].[S00T_SalesSegments] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S00T_SalesOrigins]') IS NULL
CREATE TABLE [dbo].[S00T_SalesOrigins] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

-- Safety-stock model per warehouse and item variant, with its unit and location
-- (DmMoHinhTonKhoAnToanLoader); the minimum / maximum under the goods' names for them.
IF OBJECT_ID(N'[dbo].[S00T_HangHoa_MHKho]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa_MHKho] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaKho] nvarchar(50) NOT NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaViTri] nvarchar(50) NULL,
    [SLTonToiThieu] decimal(18,4) NULL,
    [SLTonToiDa] decimal(18,4) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Processing types: unit price and formula (LoaiGiaCongLookup, SyncLoaiGiaCong).
IF OBJECT_ID(N'[dbo].[S00T_LoaiGC]') IS NULL
CREATE TABLE [dbo].[S00T_LoaiGC] (
    [MaGC] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenGC_V] nvarchar(250) NULL,
    [DonGiaGC] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Warehouses a user may pick (LookupKho: INNER JOIN S00F_GetListPQKho(@User,@Type) ON MaKho = Item).
-- @Type 0 = warehouses managed (sys_User.KhoQL), 1 = warehouses for goods in/out (KhoNX); both
-- are '|'-separated lists that frmUser writes. Only a user with PQKho set is limited to the list.
IF OBJECT_ID(N'[dbo].[S00F_GetListPQKho]') IS NOT NULL DROP FUNCTION [dbo].[S00F_GetListPQKho];
GO
CREATE FUNCTION [dbo].[S00F_GetListPQKho] (@User nvarchar(50), @Type smallint)
RETURNS TABLE
AS
RETURN (SELECT Item = k.MaKho FROM dbo.S00T_DMKho k
    WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_User u WHERE u.UserID = @User AND u.PQKho = 1)
       OR EXISTS (SELECT 1 FROM dbo.sys_User u WHERE u.UserID = @User
            AND N'|' + ISNULL(CASE WHEN @Type = 0 THEN u.KhoQL ELSE u.KhoNX END, N'') + N'|' LIKE N'%|' + k.MaKho + N'|%'))
GO

-- Warehouse locations (S00F_ViTriKho, keyed by RowID; MaViTri within a warehouse by row MaDay,
-- level MaTang and shelf MaKe; SLTon / SLCWTon / SLTonToiDa drive the warehouse map,
-- S00F_ViTriKho_DayKho).
IF OBJECT_ID(N'[dbo].[S00T_DMViTriKho]') IS NULL
CREATE TABLE [dbo].[S00T_DMViTriKho] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaViTri] nvarchar(50) NULL,
    [TenViTri_V] nvarchar(250) NULL,
    [LoaiViTri] nvarchar(50) NULL,
    [NhomViTri] nvarchar(50) NULL,
    [MoTa] nvarchar(250) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaDay] nvarchar(50) NULL,
    [MaTang] nvarchar(50) NULL,
    [MaKe] nvarchar(50) NULL,
    [SLTon] decimal(18,4) NULL,
    [SLCWTon] decimal(18,4) NULL,
    [SLTonToiDa] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

-- Warehouse rows / levels / shelves (Loai 'D' / 'T' / 'K', AllDmChungLoader; STT = display order).
IF OBJECT_ID(N'[dbo].[S00T_DMDayKho]') IS NULL
CREATE TABLE [dbo].[S00T_DMDayKho] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [STT] int NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S00T_DMTangKho]') IS NULL
CREATE TABLE [dbo].[S00T_DMTangKho] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [STT] int NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S00T_DMKeKho]') IS NULL
CREATE TABLE [dbo].[S00T_DMKeKho] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [Nhom] nvarchar(50) NULL,
    [STT] int NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Units of a goods item: CoBan = the base unit, HeSoQD = factor to the base unit, Ban / Mua =
-- used for sales / purchases (PosTables S00T_HangHoa_DVT, PosDanhMuc.SaveHangHoa).
IF OBJECT_ID(N'[dbo].[S00T_HangHoa_DVT]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa_DVT] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaHang] nvarchar(50) NOT NULL,
    [MaDVT] nvarchar(50) NOT NULL,
    [HeSoQD] decimal(18,4) NULL,
    [CoBan] bit NOT NULL DEFAULT ((0)),
    [Ban] bit NOT NULL DEFAULT ((1)),
    [Mua] bit NOT NULL DEFAULT ((1)),
    [DienGiai] nvarchar(250) NULL
);
GO

-- Item variants (colour / size) of a goods item, keyed by MaBienThe.
IF OBJECT_ID(N'[dbo].[S00T_HangHoa_Detail]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa_Detail] (
    [MaBienThe] nvarchar(50) NOT NULL PRIMARY KEY,
    [MaHang] nvarchar(50) NOT NULL,
    [MauSac] nvarchar(50) NULL,
    [Size] nvarchar(50) NULL,
    [CongThuc] nvarchar(250) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S00T_MauSac]') IS NULL
CREATE TABLE [dbo].[S00T_MauSac] (
    [MaMau] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenMau] nvarchar(250) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S00T_Size]') IS NULL
CREATE TABLE [dbo].[S00T_Size] (
    [MaSize] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenSize] nvarchar(250) NULL
);
GO

-- Bundles: the component items (MaHang) of a bundle item (MaHangCha).
IF OBJECT_ID(N'[dbo].[S00T_HangHoa_MaBo]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa_MaBo] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaHangCha] nvarchar(50) NOT NULL,
    [MaHang] nvarchar(50) NOT NULL,
    [SoLuong] decimal(18,4) NULL
);
GO

-- Currencies (the exchange-rate screen lists rates per LoaiTienTe).
IF OBJECT_ID(N'[dbo].[S00T_LoaiTienTe]') IS NULL
CREATE TABLE [dbo].[S00T_LoaiTienTe] (
    [LoaiTienTe] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenTienTe_V] nvarchar(250) NULL,
    [TenTienTe_E] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Links between documents: from (FID1/FID2/FLoai) to (TID1/TID2/TLoai); Huy = 1 drops a link
-- (TalriRo/DataFuncs/LinkChungTu, FormChungTuLQ).
IF OBJECT_ID(N'[dbo].[S00T_LinkChungTu]') IS NULL
CREATE TABLE [dbo].[S00T_LinkChungTu] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [FID1] nvarchar(50) NULL,
    [FID2] nvarchar(50) NULL,
    [FLoai] nvarchar(50) NULL,
    [TID1] nvarchar(50) NULL,
    [TID2] nvarchar(50) NULL,
    [TLoai] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO
