-- Document lists (bảng kê) of sales, purchases and the warehouse, the stock ledger tables they
-- read, and the sales/stock reports those modules open. Read by: sp_GetList_Master /
-- sp_GetList_Detail (BKBanHang, BKMuaHang, PosKho Bk*Adapter, DsPhieuNhapKho, DSHoaDonGiaCong,
-- PosModule.GetList_Master/GetList_Detail: @Type = PosBKMasterType / PosBKDetailType), the sales
-- reports (BcNhatKybanHangLoader, BcTopSanPhamLoader, BcTopKhachHangLoader, BcLoiNhuanLoader,
-- AllBaoCaoBanHang, BcDThuTonLoader, BcHangKoBanDuocLoader, BcTonKhoLoaders, BcTienDoMuaHangLoader,
-- BcDuBaoNhapHangLoader), the stock forms S01F_PhieuNhapKho / S01F_PhieuXuatKho /
-- S01F_PhieuChuyenKho (NhapKhoEntity, SyncNhapXuatKho), S00F_DKTonKho and the VIP-card lookups.
-- Header columns come from the sync row classes (RowHoaDonMua, RowDonHangMua, RowPhieuTraKH,
-- RowPhieuTraNCC, RowNhapXuatKho) and the forms; line columns from the forms and their SQL.

-- Stock receipts / issues / transfers (LoaiNX 0 = receipt, 1 = issue, 2 = transfer; LoaiCT PNK,
-- NTP, PXK, XNVL, PCK, ...). KhoNhap / KhoXuat are the receiving and issuing warehouses. KhoaSo may be
-- NULL, as the glass cutting slip's stock vouchers (PhieuCatRepository.TaoPhieuKho) insert it unset.
IF OBJECT_ID(N'[dbo].[S01T_PhieuNXCKho_INFO]') IS NULL
CREATE TABLE [dbo].[S01T_PhieuNXCKho_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiPhieu] nvarchar(50) NULL,
    [LoaiNX] int NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayGiao] datetime NULL,
    [NgayXuatKho] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [KhoNhap] nvarchar(50) NULL,
    [KhoXuat] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Buyer] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [NVGiaoHang] nvarchar(50) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [TongSL] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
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

-- Lines of a stock voucher; a transfer line names both warehouses (MaKhoX issuing, MaKhoN
-- receiving) and their bin positions. ID is the key the forms save by (ExecUpdate ..., "ID").
IF OBJECT_ID(N'[dbo].[S01T_PhieuNXCKho_ITEM]') IS NULL
CREATE TABLE [dbo].[S01T_PhieuNXCKho_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [LoaiNX] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaBarCode] nvarchar(100) NULL,
    [TenHang2] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaKhoX] nvarchar(50) NULL,
    [MaKhoN] nvarchar(50) NULL,
    [ViTriKho] nvarchar(50) NULL,
    [ViTriKhoX] nvarchar(50) NULL,
    [ViTriKhoN] nvarchar(50) NULL,
    [MaXeX] nvarchar(50) NULL,
    [MaXeN] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [KhoiLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [DonGia] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [SeriNo] nvarchar(100) NULL,
    [MaTP] nvarchar(50) NULL,
    [DVTTP] nvarchar(50) NULL,
    [ID1LSX] nvarchar(50) NULL,
    [ID2LSX] nvarchar(50) NULL,
    [ID1TDM] nvarchar(50) NULL,
    [IDTDM] bigint NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Opening stock per year and warehouse (S00F_DKTonKho): quantity in the chosen unit (SoLuongQD)
-- and in the base unit (SoLuong = SoLuongQD * HSDVTCB). ID is read back by the grid.
IF OBJECT_ID(N'[dbo].[S00T_DKTonKho]') IS NULL
CREATE TABLE [dbo].[S00T_DKTonKho] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NULL,
    [MaKho] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuongQD] decimal(18,4) NULL,
    [HSDVTCB] decimal(18,4) NULL,
    [SoLuong] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [NgayNhap] datetime NULL,
    [MoTa] nvarchar(500) NULL
);
GO
-- Purchase orders (RowDonHangMua): NgayGiao = expected delivery; closed by UserDong / NgayDong.
IF OBJECT_ID(N'[dbo].[S03T_DonDatHangMua_INFO]') IS NULL
CREATE TABLE [dbo].[S03T_DonDatHangMua_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [TenHD] nvarchar(250) NULL,
    [NgayGiao] datetime NULL,
    [NgayTT] datetime NULL,
    [Buyer] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [TienCoc] decimal(18,4) NULL,
    [HinhThuc] nvarchar(50) NULL,
    [UserDong] nvarchar(50) NULL,
    [NgayDong] datetime NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Purchase order lines; IDItem links a line back to the order line it was made from.
IF OBJECT_ID(N'[dbo].[S03T_DonDatHangMua_ITEM]') IS NULL
CREATE TABLE [dbo].[S03T_DonDatHangMua_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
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
    [CongThuc] nvarchar(250) NULL,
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
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [IDItem] bigint NULL,
    [MaHD] nvarchar(50) NULL,
    [NgayGiao] datetime NULL,
    [SoLuongDaNhap] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Purchase invoices (RowHoaDonMua); LoaiCT HDMH = purchase, HDGC = processing (gia công).
IF OBJECT_ID(N'[dbo].[S03T_HoaDonMua_INFO]') IS NULL
CREATE TABLE [dbo].[S03T_HoaDonMua_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [NgayHoaDon] datetime NULL,
    [NgayTT] datetime NULL,
    [DonDatHang] nvarchar(50) NULL,
    [Buyer] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [ChiPhi] decimal(18,4) NULL,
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

-- Purchase invoice lines; STTien marks a line total typed by hand (the order import and AfterEdit write it);
-- MaXe is the truck of a transport repair slip's line (LG_PhieuSuaChua).
IF OBJECT_ID(N'[dbo].[S03T_HoaDonMua_ITEM]') IS NULL
CREATE TABLE [dbo].[S03T_HoaDonMua_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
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
    [CongThuc] nvarchar(250) NULL,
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
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [IDItem] bigint NULL,
    [MaXe] nvarchar(50) NULL,
    [ChiPhi] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [STTien] bit NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Returns to suppliers (RowPhieuTraNCC).
IF OBJECT_ID(N'[dbo].[S03T_PhieuTraHangNCC_INFO]') IS NULL
CREATE TABLE [dbo].[S03T_PhieuTraHangNCC_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [NgayHoaDon] datetime NULL,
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

-- Lines returned to suppliers.
IF OBJECT_ID(N'[dbo].[S03T_PhieuTraHangNCC_ITEM]') IS NULL
CREATE TABLE [dbo].[S03T_PhieuTraHangNCC_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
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
    [CongThuc] nvarchar(250) NULL,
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
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [GiaVon] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Returns from customers (RowPhieuTraKH); MaTheVip = the VIP card whose points are given back.
IF OBJECT_ID(N'[dbo].[S04T_PhieuTraHangKH_INFO]') IS NULL
CREATE TABLE [dbo].[S04T_PhieuTraHangKH_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [NgayHoaDon] datetime NULL,
    [MaTheVip] nvarchar(50) NULL,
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

-- Lines returned by customers.
IF OBJECT_ID(N'[dbo].[S04T_PhieuTraHangKH_ITEM]') IS NULL
CREATE TABLE [dbo].[S04T_PhieuTraHangKH_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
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
    [CongThuc] nvarchar(250) NULL,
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
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [GiaVon] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Purchase requests (S03F_YeuCauMuaHang); NgayCanHang = date the goods are needed, CapDuyet = approval level.
IF OBJECT_ID(N'[dbo].[S03T_YCMuaHang_INFO]') IS NULL
CREATE TABLE [dbo].[S03T_YCMuaHang_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [NgayCanHang] datetime NULL,
    [CapDuyet] int NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Purchase request lines.
IF OBJECT_ID(N'[dbo].[S03T_YCMuaHang_Item]') IS NULL
CREATE TABLE [dbo].[S03T_YCMuaHang_Item] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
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
    [CongThuc] nvarchar(250) NULL,
    [DonGia] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TyLeVAT] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [GhiChu] nvarchar(500) NULL,
    [NgayCanHang] datetime NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Stock transfer with change of code (S01F_PhieuCKhoCMa): one voucher issues goods (ID1PX) and
-- receives other codes (ID1PN); the totals of both sides are kept on the header.
IF OBJECT_ID(N'[dbo].[S01T_PhieuCKhoCMa_INFO]') IS NULL
CREATE TABLE [dbo].[S01T_PhieuCKhoCMa_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaNV] nvarchar(50) NULL,
    [KhoNhap] nvarchar(50) NULL,
    [KhoXuat] nvarchar(50) NULL,
    [ID1PX] nvarchar(50) NULL,
    [ID1PN] nvarchar(50) NULL,
    [TongSLN] decimal(18,4) NULL,
    [TongSLX] decimal(18,4) NULL,
    [TongTienN] decimal(18,4) NULL,
    [TongTienX] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S01T_PhieuCKhoCMa_ITEM]') IS NULL
CREATE TABLE [dbo].[S01T_PhieuCKhoCMa_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [LoaiNX] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [DonGia] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [IdLot] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- VIP cards: points and money accumulated, used and left (DiemTichLuy / DiemDaSuDung /
-- DiemConLai, TienTichLuy / TienDaSuDung / TienConLai), card kind LoaiThe and its discount.
IF OBJECT_ID(N'[dbo].[S07T_TheVip]') IS NULL
CREATE TABLE [dbo].[S07T_TheVip] (
    [MaThe] nvarchar(50) NOT NULL PRIMARY KEY,
    [MaThe2] nvarchar(50) NULL,
    [TenThe_V] nvarchar(250) NULL,
    [TenThe_E] nvarchar(250) NULL,
    [LoaiThe] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [SinhNhat] datetime NULL,
    [NgayPhatHanh] datetime NULL,
    [NgayHetHan] datetime NULL,
    [MucChietKhau] decimal(18,4) NULL,
    [DoanhSoTichLuy] decimal(18,4) NULL,
    [DiemTichLuy] decimal(18,4) NULL,
    [DiemDaSuDung] decimal(18,4) NULL,
    [DiemConLai] decimal(18,4) NULL,
    [TienTichLuy] decimal(18,4) NULL,
    [TienDaSuDung] decimal(18,4) NULL,
    [TienConLai] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [SuDung] bit NOT NULL DEFAULT ((1)),
    [SoDiemMacDinh] decimal(18,4) NULL,
    [HeSoQuyDoiDiem] decimal(18,4) NULL,
    [HeSoQuyDoiDiem_SoDiem] decimal(18,4) NULL,
    [HeSoQuyDoiTien] decimal(18,4) NULL,
    [HeSoQuyDoiTien_SoTien] decimal(18,4) NULL,
    [SoTienMacDinh] decimal(18,4) NULL,
    [DiemQuyDoiMD] decimal(18,4) NULL,
    [NgayTao] datetime NULL
);
GO
-- Master list of the document lists (bảng kê). @Type is PosBKMasterType: 0 wholesale invoices
-- (@LoaiCT '0' wholesale, '1' retail, '3' or 'ALL' all, another code = that LoaiCT, e.g. HDSC), 1 retail
-- invoices, 2 sales orders (12: by their delivery date), 3 customer returns, 4 purchase orders, 5 / 10 purchase invoices
-- (LoaiCT HDMH / HDGC), 6 returns to suppliers, 7 / 9 stock receipts (9 = finished goods, NTP),
-- 8 stock issues, 11 stock transfers. Filters left empty select everything (@NVKD / @MaNV = the
-- salesperson or buyer, the employee on stock vouchers); @Huy 1 lists the
-- cancelled documents instead of the live ones. Dates compare by day (@DenNgay inclusive).
IF OBJECT_ID(N'[dbo].[sp_GetList_Master]') IS NOT NULL DROP PROCEDURE [dbo].[sp_GetList_Master];
GO
CREATE PROCEDURE [dbo].[sp_GetList_Master]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @Huy int = 0,
    @Type int = 0,
    @LoaiCT nvarchar(50) = N'',
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @TrangThaiCT nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SET @MaKH = ISNULL(@MaKH, N''); SET @NhomKH = ISNULL(@NhomKH, N''); SET @MaKho = ISNULL(@MaKho, N'');
    SET @NVLP = ISNULL(@NVLP, N''); SET @NVKD = ISNULL(@NVKD, N''); SET @MaNV = ISNULL(@MaNV, N''); SET @MaCN = ISNULL(@MaCN, N'');
    SET @MaBP = ISNULL(@MaBP, N''); SET @Huy = ISNULL(@Huy, 0); SET @LoaiCT = ISNULL(@LoaiCT, N'');
    SET @TrangThaiCT = ISNULL(@TrangThaiCT, N'');
    IF @Type IN (0)
    BEGIN
    SELECT a.*, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    INTO #HD
    FROM dbo.S04T_HOADONBAN_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND ((@LoaiCT IN (N'', N'0') AND ISNULL(a.SiLe, 0) = 0) OR (@LoaiCT = N'1' AND a.SiLe = 1) OR @LoaiCT IN (N'3', N'ALL')
           OR (@LoaiCT NOT IN (N'', N'0', N'1', N'3') AND a.LoaiCT = @LoaiCT));
    -- As the program's own row of the list (RowHoaDonSi): what is paid and owed from the invoice's receivable
    -- row (0 without one), the status by its name in the invoice's status list (sys_List cboTrangThaiCT of
    -- HDBanSi; LCT is "Lập chứng từ" where the list has no row for it, as SysList.TrangThaiCT gives it).
    UPDATE h SET TienDaTra = ISNULL(c.TienDaTra, 0), TienConNo = ISNULL(c.TienConNo, 0),
        TrangThaiCT = COALESCE(l.ListName, CASE WHEN h.TrangThaiCT = N'LCT' THEN N'Lập chứng từ' END, h.TrangThaiCT)
    FROM #HD h
    LEFT JOIN dbo.S10T_CongNoCT_PhaiThu c ON c.ID1 = h.ID1
    LEFT JOIN dbo.sys_List l ON l.ListType = N'cboTrangThaiCT' AND l.Nhom = N'HDBanSi' AND l.ListCode = h.TrangThaiCT;
    SELECT * FROM #HD ORDER BY NgayLap DESC, ID2 DESC;
    DROP TABLE #HD;
    RETURN;
    END
    IF @Type IN (1)
    BEGIN
    SELECT a.*, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S04T_HOADONBAN_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND a.SiLe = 1
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
    IF @Type IN (2, 12)
    BEGIN
    SELECT a.*, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S04T_DonDatHangBan_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE (CASE WHEN @Type = 12 THEN ISNULL(a.NgayGiaoHang, a.NgayLap) ELSE a.NgayLap END) >= @TuNgay
      AND (CASE WHEN @Type = 12 THEN ISNULL(a.NgayGiaoHang, a.NgayLap) ELSE a.NgayLap END) < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
    IF @Type IN (3)
    BEGIN
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S04T_PhieuTraHangKH_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
    IF @Type IN (4)
    BEGIN
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S03T_DonDatHangMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.Buyer = @NVKD)
      AND (@MaNV = N'' OR a.Buyer = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
    IF @Type IN (5, 10)
    BEGIN
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S03T_HoaDonMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.Buyer = @NVKD)
      AND (@MaNV = N'' OR a.Buyer = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
    IF @Type IN (6)
    BEGIN
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S03T_PhieuTraHangNCC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVLap = @NVKD)
      AND (@MaNV = N'' OR a.MaNVLap = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR a.MaKho = @MaKho)
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
    IF @Type IN (7, 8, 9, 11)
    BEGIN
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, TenNhomKH = nk.TenNhom_V, TenNVLap = nv.TenKH_V,
           TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V
    FROM dbo.S01T_PhieuNXCKho_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNV = @NVKD)
      AND (@MaNV = N'' OR a.MaNV = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR (a.KhoNhap = @MaKho OR a.KhoXuat = @MaKho))
      AND (@TrangThaiCT = N'' OR a.TrangThaiCT = @TrangThaiCT)
      AND a.LoaiNX = CASE @Type WHEN 8 THEN 1 WHEN 11 THEN 2 ELSE 0 END AND (@Type <> 9 OR a.LoaiCT = N'NTP') AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    RETURN;
    END
END
GO

-- Line list of the document lists. @Type is PosBKDetailType: 0 / 1 sales order lines by date
-- made / delivery date, 2 customer returns, 3 retail and 4 wholesale invoice lines (@LoaiCT as in
-- sp_GetList_Master), 5 receipts, 6 issues, 7 transfers, 8 / 9 purchase / processing invoices,
-- 10 / 11 purchase order lines by delivery date / date made, 12 returns to suppliers, 13 / 14
-- purchase request lines by date made / date needed. Lines carry the header's number, date and
-- partner and the goods' name, unit, group, colour and size.
IF OBJECT_ID(N'[dbo].[sp_GetList_Detail]') IS NOT NULL DROP PROCEDURE [dbo].[sp_GetList_Detail];
GO
CREATE PROCEDURE [dbo].[sp_GetList_Detail]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @Huy int = 0,
    @Type int = 0,
    @LoaiCT nvarchar(50) = N'',
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @IdLot nvarchar(50) = N'',
    @MaMau nvarchar(50) = N'',
    @MaSize nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SET @MaKH = ISNULL(@MaKH, N''); SET @NhomKH = ISNULL(@NhomKH, N''); SET @MaKho = ISNULL(@MaKho, N'');
    SET @NVLP = ISNULL(@NVLP, N''); SET @NVKD = ISNULL(@NVKD, N''); SET @MaNV = ISNULL(@MaNV, N''); SET @MaCN = ISNULL(@MaCN, N'');
    SET @MaBP = ISNULL(@MaBP, N''); SET @Huy = ISNULL(@Huy, 0); SET @LoaiCT = ISNULL(@LoaiCT, N'');
    SET @MaHang = ISNULL(@MaHang, N''); SET @NhomHang = ISNULL(@NhomHang, N''); SET @IdLot = ISNULL(@IdLot, N'');
    SET @MaMau = ISNULL(@MaMau, N''); SET @MaSize = ISNULL(@MaSize, N'');
    IF @Type IN (0, 1)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, a.TenKH, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S04T_DonDatHangBan_ITEM i
    INNER JOIN dbo.S04T_DonDatHangBan_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE CASE WHEN @Type = 1 THEN a.NgayGiaoHang ELSE a.NgayLap END >= @TuNgay AND CASE WHEN @Type = 1 THEN a.NgayGiaoHang ELSE a.NgayLap END < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND @IdLot = N''
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (2)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S04T_PhieuTraHangKH_ITEM i
    INNER JOIN dbo.S04T_PhieuTraHangKH_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (3)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, a.TenKH, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND a.SiLe = 1
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (4)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, a.TenKH, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
      AND (@MaNV = N'' OR a.MaNVKD = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND ((@LoaiCT IN (N'', N'0') AND ISNULL(a.SiLe, 0) = 0) OR (@LoaiCT = N'1' AND a.SiLe = 1) OR @LoaiCT = N'3'
           OR (@LoaiCT NOT IN (N'', N'0', N'1', N'3') AND a.LoaiCT = @LoaiCT))
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (5, 6, 7)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S01T_PhieuNXCKho_ITEM i
    INNER JOIN dbo.S01T_PhieuNXCKho_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNV = @NVKD)
      AND (@MaNV = N'' OR a.MaNV = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR (i.MaKho = @MaKho OR i.MaKhoX = @MaKho OR i.MaKhoN = @MaKho OR a.KhoNhap = @MaKho OR a.KhoXuat = @MaKho))
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND a.LoaiNX = @Type - 5 AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (8, 9)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S03T_HoaDonMua_ITEM i
    INNER JOIN dbo.S03T_HoaDonMua_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.Buyer = @NVKD)
      AND (@MaNV = N'' OR a.Buyer = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (10, 11)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S03T_DonDatHangMua_ITEM i
    INNER JOIN dbo.S03T_DonDatHangMua_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE CASE WHEN @Type = 10 THEN a.NgayGiao ELSE a.NgayLap END >= @TuNgay AND CASE WHEN @Type = 10 THEN a.NgayGiao ELSE a.NgayLap END < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.Buyer = @NVKD)
      AND (@MaNV = N'' OR a.Buyer = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (12)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S03T_PhieuTraHangNCC_ITEM i
    INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVLap = @NVKD)
      AND (@MaNV = N'' OR a.MaNVLap = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
    IF @Type IN (13, 14)
    BEGIN
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END, a.MaNVLap, a.LoaiCT AS LoaiCTInfo,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V, TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S03T_YCMuaHang_Item i
    INNER JOIN dbo.S03T_YCMuaHang_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail d ON d.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = d.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = d.Size
    WHERE CASE WHEN @Type = 14 THEN a.NgayCanHang ELSE a.NgayLap END >= @TuNgay AND CASE WHEN @Type = 14 THEN a.NgayCanHang ELSE a.NgayLap END < DATEADD(day, 1, @DenNgay)
      AND a.Huy = @Huy
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NhomKH = N'' OR kh.NhomKH = @NhomKH)
      AND (@NVLP = N'' OR a.MaNVLap = @NVLP)
      AND (@NVKD = N'' OR a.MaNVLap = @NVKD)
      AND (@MaNV = N'' OR a.MaNVLap = @MaNV)
      AND (@MaBP = N'' OR a.MaCNBP = @MaBP)
      AND (@MaCN = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
      AND (@MaKho = N'' OR i.MaKho = @MaKho)
      AND (@MaHang = N'' OR i.MaHang = @MaHang)
      AND (@NhomHang = N'' OR h.NhomHang = @NhomHang)
      AND (@IdLot = N'' OR i.IdLot = @IdLot)
      AND (@MaMau = N'' OR d.MauSac = @MaMau)
      AND (@MaSize = N'' OR d.Size = @MaSize)
      AND (@LoaiCT = N'' OR a.LoaiCT = @LoaiCT)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
    RETURN;
    END
END
GO

-- Sales journal (BcNhatKybanHangLoader, S10F_BC_NhatKyBanHang): sales invoices of the period with
-- their amounts (Thue = tax). @type 0 = all invoices, 1 = wholesale only, 2 = retail only.
IF OBJECT_ID(N'[dbo].[AR_RP_Master]') IS NOT NULL DROP PROCEDURE [dbo].[AR_RP_Master];
GO
CREATE PROCEDURE [dbo].[AR_RP_Master]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaNVLap nvarchar(50) = N'',
    @MaNVKD nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT a.ID1, a.ID2, a.NgayLap, a.LoaiCT, a.SoHoaDon, a.MaKH,
           TenKH = ISNULL(NULLIF(a.TenKH, N''), CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END),
           a.MaNVLap, TenNVLap = nl.TenKH_V, a.MaNVKD, TenNVKD = nk.TenKH_V, a.MaKho, a.MaCNBP,
           a.TienHang, Thue = a.TienThue, a.TienCK, a.TongTien, a.TienDaTra, a.TienConNo, a.DienGiai, a.GhiChu
    FROM dbo.S04T_HOADONBAN_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nl ON nl.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang nk ON nk.MaKH = a.MaNVKD
    WHERE a.Huy = 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaNVLap, N'') = N'' OR a.MaNVLap = @MaNVLap)
      AND (ISNULL(@MaNVKD, N'') = N'' OR a.MaNVKD = @MaNVKD)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@type, 0) = 0 OR (@type = 1 AND ISNULL(a.SiLe, 0) = 0) OR (@type = 2 AND a.SiLe = 1))
    ORDER BY a.NgayLap, a.ID2;
END
GO

-- Sold lines of the period (BcChiTietHangBanTheoNhomLoader @type 3, grouped by NhomHang;
-- ReportPosService profit-and-loss detail @type 2): quantity, revenue (DoanhThu), discounts,
-- VAT, total, cost (TienVon = GiaVon * SoLuong * HeSoQD, GiaVon being per base unit) and margin (LaiLo,
-- net of the line and order discounts).
IF OBJECT_ID(N'[dbo].[AR_RP_Detail]') IS NOT NULL DROP PROCEDURE [dbo].[AR_RP_Detail];
GO
CREATE PROCEDURE [dbo].[AR_RP_Detail]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT a.ID1, a.ID2, a.NgayLap, a.SoHoaDon, a.MaKH,
           TenKH = ISNULL(NULLIF(a.TenKH, N''), kh.TenKH_V),
           i.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           h.NhomHang, TenNhom = nh.TenNhom_V, i.MaDVT, i.MaKho, i.SoLuong, i.GiaBan,
           DoanhThu = i.TienHang, ChietKhau = i.TienCK, ChietKhau2 = i.TienCK2, ThueGTGT = i.TienVAT,
           TongTien = i.ThanhTien, i.GiaVon, TienVon = ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1),
           LaiLo = ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0) - ISNULL(i.TienCK2, 0) - ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    WHERE a.Huy = 0 AND i.Huy = 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
    ORDER BY h.NhomHang, a.NgayLap, a.ID2, i.ID;
END
GO

-- Best-selling goods of the period (BcTopSanPhamLoader): the @top goods by revenue.
IF OBJECT_ID(N'[dbo].[AR_TopSanPham]') IS NOT NULL DROP PROCEDURE [dbo].[AR_TopSanPham];
GO
CREATE PROCEDURE [dbo].[AR_TopSanPham]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @top int = 30
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT TOP (ISNULL(@top, 30)) i.MaHang,
           TenHang = MAX(CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = MAX(h.DVT), NhomHang = MAX(h.NhomHang),
           SoLuong = SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)), DoanhThu = SUM(ISNULL(i.ThanhTien, 0)),
           SoHoaDon = COUNT(DISTINCT a.ID1)
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE a.Huy = 0 AND i.Huy = 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
    GROUP BY i.MaHang
    ORDER BY SUM(ISNULL(i.ThanhTien, 0)) DESC;
END
GO

-- Best customers (BcTopKhachHangLoader by name; PosBaoCao.AR_TopKhachHang by position: two dates,
-- twelve text filters, @top, @type). @type 0 = the dates given, 1 = the month of @TuNgay,
-- 2 = the year of @TuNgay. The @top customers by revenue.
IF OBJECT_ID(N'[dbo].[AR_TopKhachHang]') IS NOT NULL DROP PROCEDURE [dbo].[AR_TopKhachHang];
GO
CREATE PROCEDURE [dbo].[AR_TopKhachHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @LoaiCT nvarchar(50) = N'',
    @top int = 15,
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    IF @type = 1
    BEGIN
        SET @TuNgay = DATEADD(day, 1 - DAY(@TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
        SET @DenNgay = DATEADD(day, -1, DATEADD(month, 1, @TuNgay));
    END
    IF @type = 2
    BEGIN
        SET @TuNgay = DATEADD(day, 1 - DATEPART(dayofyear, @TuNgay), CAST(CONVERT(nvarchar(10), @TuNgay, 112) AS datetime));
        SET @DenNgay = DATEADD(day, -1, DATEADD(year, 1, @TuNgay));
    END
    SELECT TOP (ISNULL(@top, 15)) a.MaKH,
           TenKH = MAX(CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE ISNULL(kh.TenKH_V, a.TenKH) END),
           NhomKH = MAX(kh.NhomKH), DienThoai = MAX(kh.DienThoai),
           SoHoaDon = COUNT(DISTINCT a.ID1), SoLuong = SUM(ISNULL(i.SoLuong, 0)), DoanhThu = SUM(ISNULL(i.ThanhTien, 0))
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE a.Huy = 0 AND i.Huy = 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@NVKD, N'') = N'' OR a.MaNVKD = @NVKD)
      AND (ISNULL(@NVLP, N'') = N'' OR a.MaNVLap = @NVLP)
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
    GROUP BY a.MaKH
    ORDER BY SUM(ISNULL(i.ThanhTien, 0)) DESC;
END
GO

-- Purchase forecast (BcDuBaoNhapHangLoader): per goods, what sold in the period, the average per
-- day, the stock on hand at @DenNgay (opening stock of that year + stock receipts - stock issues
-- up to @DenNgay) and the quantity to buy to cover @SoNgayBanTT days of sales.
IF OBJECT_ID(N'[dbo].[AP_DuBaoNhapHang]') IS NOT NULL DROP PROCEDURE [dbo].[AP_DuBaoNhapHang];
GO
CREATE PROCEDURE [dbo].[AP_DuBaoNhapHang]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @SoNgayBanTT int = 5
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, DATEADD(day, -30, @DenNgay));
    DECLARE @SoNgay int = DATEDIFF(day, @TuNgay, @DenNgay) + 1;
    IF @SoNgay < 1 SET @SoNgay = 1;
    SELECT x.MaHang, x.TenHang, x.DVT, x.NhomHang, x.SLBan,
           SLBanTB = x.SLBan / @SoNgay, x.TonKho,
           SLCanNhap = CASE WHEN x.SLBan / @SoNgay * ISNULL(@SoNgayBanTT, 5) > x.TonKho
                            THEN x.SLBan / @SoNgay * ISNULL(@SoNgayBanTT, 5) - x.TonKho ELSE 0 END
    FROM (
        SELECT h.MaHang, h.DVT, h.NhomHang,
               TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
               SLBan = ISNULL((SELECT SUM(i.SoLuong * ISNULL(q.HeSoQD, 1)) FROM dbo.S04T_HOADONBAN_ITEM i
                               INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
                               LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
                               WHERE i.MaHang = h.MaHang AND a.Huy = 0 AND i.Huy = 0
                                 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
                                 AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)), 0),
               TonKho = ISNULL((SELECT SUM(d.SoLuong) FROM dbo.S00T_DKTonKho d
                                WHERE d.MaHang = h.MaHang AND d.Nam = YEAR(@DenNgay)
                                  AND (ISNULL(@MaKho, N'') = N'' OR d.MaKho = @MaKho)), 0)
                      + ISNULL((SELECT SUM(CASE WHEN p.LoaiNX = 0 THEN i.SoLuong WHEN p.LoaiNX = 1 THEN -i.SoLuong ELSE 0 END * ISNULL(q.HeSoQD, 1))
                                FROM dbo.S01T_PhieuNXCKho_ITEM i
                                INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
                                LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
                                WHERE i.MaHang = h.MaHang AND p.Huy = 0 AND i.Huy = 0
                                  AND p.NgayLap >= DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime))
                                  AND p.NgayLap < DATEADD(day, 1, @DenNgay)
                                  AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)), 0)
        FROM dbo.S00T_HangHoa h
        WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
          AND (ISNULL(@MaHang, N'') = N'' OR h.MaHang = @MaHang)
          AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    ) x
    WHERE x.SLBan <> 0 OR x.TonKho <> 0
    ORDER BY x.MaHang;
END
GO

-- Goods sales against stock (BcHangKoBanDuocLoader @type 0: only goods that did not sell in the
-- period; BcDThuTonLoader @type 1 and the stock reports S07R_* @type 2..4: every goods row). Per
-- goods: quantity and revenue sold in the period and the stock at @DenNgay (opening stock of that
-- year + stock receipts - stock issues). @MaKho may list several warehouses (',' or ';').
IF OBJECT_ID(N'[dbo].[S04S_MatHangKhongBanDuoc]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_MatHangKhongBanDuoc];
GO
CREATE PROCEDURE [dbo].[S04S_MatHangKhongBanDuoc]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaKho nvarchar(max) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = ISNULL(@DenNgay, GETDATE());
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    DECLARE @Kho nvarchar(max) = N',' + REPLACE(REPLACE(ISNULL(@MaKho, N''), N';', N','), N' ', N'') + N',';
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @DenNgay), CAST(CONVERT(nvarchar(10), @DenNgay, 112) AS datetime));
    SELECT x.MaHang, x.TenHang, x.DVT, x.NhomHang, x.TenNhom, x.SLBan, x.DoanhThu, x.TonKho,
           NgayBanCuoi = (SELECT MAX(a.NgayLap) FROM dbo.S04T_HOADONBAN_ITEM i
                          INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
                          WHERE i.MaHang = x.MaHang AND a.Huy = 0 AND i.Huy = 0)
    FROM (
        SELECT h.MaHang, h.DVT, h.NhomHang, TenNhom = nh.TenNhom_V,
               TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
               SLBan = ISNULL((SELECT SUM(i.SoLuong * ISNULL(q.HeSoQD, 1)) FROM dbo.S04T_HOADONBAN_ITEM i
                               INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
                               LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
                               WHERE i.MaHang = h.MaHang AND a.Huy = 0 AND i.Huy = 0
                                 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
                                 AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
                                 AND (@Kho = N',,' OR CHARINDEX(N',' + i.MaKho + N',', @Kho) > 0)), 0),
               DoanhThu = ISNULL((SELECT SUM(i.ThanhTien) FROM dbo.S04T_HOADONBAN_ITEM i
                               INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
                               WHERE i.MaHang = h.MaHang AND a.Huy = 0 AND i.Huy = 0
                                 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
                                 AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
                                 AND (@Kho = N',,' OR CHARINDEX(N',' + i.MaKho + N',', @Kho) > 0)), 0),
               TonKho = ISNULL((SELECT SUM(d.SoLuong) FROM dbo.S00T_DKTonKho d
                                WHERE d.MaHang = h.MaHang AND d.Nam = YEAR(@DenNgay)
                                  AND (@Kho = N',,' OR CHARINDEX(N',' + d.MaKho + N',', @Kho) > 0)), 0)
                      + ISNULL((SELECT SUM(CASE WHEN p.LoaiNX = 0 THEN i.SoLuong WHEN p.LoaiNX = 1 THEN -i.SoLuong ELSE 0 END * ISNULL(q.HeSoQD, 1))
                                FROM dbo.S01T_PhieuNXCKho_ITEM i
                                INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
                                LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
                                WHERE i.MaHang = h.MaHang AND p.Huy = 0 AND i.Huy = 0
                                  AND p.NgayLap >= @DauNam AND p.NgayLap < DATEADD(day, 1, @DenNgay)
                                  AND (@Kho = N',,' OR CHARINDEX(N',' + i.MaKho + N',', @Kho) > 0)), 0)
        FROM dbo.S00T_HangHoa h
        LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
        WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
          AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    ) x
    WHERE ISNULL(@type, 0) <> 0 OR x.SLBan = 0
    ORDER BY x.NhomHang, x.MaHang;
END
GO

-- Transfers with change of code (BkPhieuChuyenKhoChuyenMaAdapter, BkGiaCong): vouchers of the
-- period with their receiving / issuing warehouses; @MaHang / @NhomHang keep vouchers that have
-- such a line. @Type 0 lists the headers, otherwise the lines.
IF OBJECT_ID(N'[dbo].[S01S_GetList_PhieuCKhoCMa]') IS NOT NULL DROP PROCEDURE [dbo].[S01S_GetList_PhieuCKhoCMa];
GO
CREATE PROCEDURE [dbo].[S01S_GetList_PhieuCKhoCMa]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @KhoNhap nvarchar(50) = N'',
    @KhoXuat nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @Type int = 0,
    @LoaiCT nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    IF ISNULL(@Type, 0) = 0
    BEGIN
        SELECT a.*, TenNV = nv.TenKH_V, TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V
        FROM dbo.S01T_PhieuCKhoCMa_INFO a
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNV
        LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
        LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
        WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
          AND (ISNULL(@MaNV, N'') = N'' OR a.MaNV = @MaNV)
          AND (ISNULL(@KhoNhap, N'') = N'' OR a.KhoNhap = @KhoNhap)
          AND (ISNULL(@KhoXuat, N'') = N'' OR a.KhoXuat = @KhoXuat)
          AND (ISNULL(@MaHang, N'') = N'' AND ISNULL(@NhomHang, N'') = N''
               OR EXISTS (SELECT 1 FROM dbo.S01T_PhieuCKhoCMa_ITEM i LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
                          WHERE i.ID1 = a.ID1 AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
                            AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)))
        ORDER BY a.NgayLap DESC, a.ID2 DESC;
        RETURN;
    END
    SELECT i.*, a.ID2, a.NgayLap, a.KhoNhap, a.KhoXuat, a.MaNV, TenHang = h.TenHang_V, h.DVT, h.NhomHang
    FROM dbo.S01T_PhieuCKhoCMa_ITEM i
    INNER JOIN dbo.S01T_PhieuCKhoCMa_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE a.Huy = 0 AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaNV, N'') = N'' OR a.MaNV = @MaNV)
      AND (ISNULL(@KhoNhap, N'') = N'' OR a.KhoNhap = @KhoNhap)
      AND (ISNULL(@KhoXuat, N'') = N'' OR a.KhoXuat = @KhoXuat)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
END
GO

-- Sales summary by cashier and invoice (AllBaoCaoBanHang, S10F_BCTongHopNhaHang): invoice lines
-- of @FromDate..@ToDate, grouped on screen by TenThuNgan and ID2. With @TimKiemTheoGio on, only
-- invoices made between GioTu:PhutTu and GioDen:PhutDen of each day.
IF OBJECT_ID(N'[dbo].[S00S_BaoCaoTongHop]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_BaoCaoTongHop];
GO
CREATE PROCEDURE [dbo].[S00S_BaoCaoTongHop]
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @FromDate datetime = NULL,
    @ToDate datetime = NULL,
    @MaNV nvarchar(50) = N'',
    @TimKiemTheoGio bigint = 0,
    @GioTu int = 0,
    @PhutTu int = 0,
    @GioDen int = 0,
    @PhutDen int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @FromDate = ISNULL(@FromDate, '19000101');
    SET @ToDate = ISNULL(@ToDate, '99981231');
    SELECT a.ID1, a.ID2, a.NgayLap, a.MaNVLap, TenThuNgan = ISNULL(nv.TenKH_V, a.MaNVLap),
           a.MaKH, TenKH = ISNULL(NULLIF(a.TenKH, N''), kh.TenKH_V),
           i.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           i.MaDVT, i.SoLuong, DonGia = i.GiaBan, ThanhTien = i.TienHang, i.CK,
           CKTienHang = i.TienCK, CKHoaDon = i.TienCK2, TienThue = i.TienVAT, Total = i.ThanhTien
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE a.Huy = 0 AND i.Huy = 0
      AND a.NgayLap >= @FromDate AND a.NgayLap <= @ToDate
      AND (ISNULL(@MaNV, N'') = N'' OR a.MaNVLap = @MaNV)
      AND (ISNULL(@TimKiemTheoGio, 0) = 0
           OR DATEPART(hour, a.NgayLap) * 60 + DATEPART(minute, a.NgayLap) BETWEEN @GioTu * 60 + @PhutTu AND @GioDen * 60 + @PhutDen)
    ORDER BY TenThuNgan, a.ID2, i.ID;
END
GO

-- Tax rates (LookupThueSuat, ThueSuatLookup): Code / Name = the rate code, GiaTri = the rate.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_ThueSuat]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_ThueSuat];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_ThueSuat]
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = t.MaThue, Name = t.MaThue, t.MaThue, t.GiaTri
    FROM dbo.S00T_ThueSuat t
    ORDER BY t.GiaTri, t.MaThue;
END
GO

-- VIP cards in use (PosBanHangs.GetInfoTheVip, the card box of the retail invoice and return
-- forms): Code / Name and the card's holder, expiry, points and balance.
IF OBJECT_ID(N'[dbo].[S07S_GetInfo_TheVip]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetInfo_TheVip];
GO
CREATE PROCEDURE [dbo].[S07S_GetInfo_TheVip]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = t.MaThe, Name = ISNULL(t.TenThe_V, ISNULL(kh.TenKH_V, t.TenKH)),
           t.MaThe, t.MaThe2, TenThe = t.TenThe_V, t.LoaiThe, t.MaKH, TenKH = ISNULL(kh.TenKH_V, t.TenKH),
           DienThoai = ISNULL(t.DienThoai, kh.DienThoai), t.NgayPhatHanh, t.NgayHetHan, t.MucChietKhau,
           t.DiemTichLuy, t.DiemDaSuDung, t.DiemConLai, t.TienTichLuy, t.TienDaSuDung, t.TienConLai
    FROM dbo.S07T_TheVip t
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = t.MaKH
    WHERE t.SuDung = 1
    ORDER BY t.MaThe;
END
GO

-- Profit by day (BcLoiNhuanLoader): revenue, cost (GiaVon * SoLuong * HeSoQD) and profit of the sales
-- invoice lines per invoice date.
IF OBJECT_ID(N'[dbo].[S04R_LoiNhuan]') IS NOT NULL DROP PROCEDURE [dbo].[S04R_LoiNhuan];
GO
CREATE PROCEDURE [dbo].[S04R_LoiNhuan]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT Ngay = CAST(CONVERT(nvarchar(10), a.NgayLap, 112) AS datetime),
           SoHoaDon = COUNT(DISTINCT a.ID1),
           DoanhThu = SUM(ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0)),
           GiaVon = SUM(ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1)),
           LoiNhuan = SUM(ISNULL(i.TienHang, 0) - ISNULL(i.TienCK, 0) - ISNULL(i.GiaVon, 0) * ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1))
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    WHERE a.Huy = 0 AND i.Huy = 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    GROUP BY CAST(CONVERT(nvarchar(10), a.NgayLap, 112) AS datetime)
    ORDER BY Ngay;
END
GO

-- Sales by goods group (S04R_DoanhSo_Nhom): quantity and revenue of the period per group.
IF OBJECT_ID(N'[dbo].[S04R_DoanhSo_Nhom]') IS NOT NULL DROP PROCEDURE [dbo].[S04R_DoanhSo_Nhom];
GO
CREATE PROCEDURE [dbo].[S04R_DoanhSo_Nhom]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT NhomHang = ISNULL(h.NhomHang, N''), TenNhom = MAX(nh.TenNhom_V),
           SoLuong = SUM(ISNULL(i.SoLuong, 0)), DoanhThu = SUM(ISNULL(i.ThanhTien, 0)),
           SoHoaDon = COUNT(DISTINCT a.ID1)
    FROM dbo.S04T_HOADONBAN_ITEM i
    INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_NhomHang nh ON nh.MaNhom = h.NhomHang
    WHERE a.Huy = 0 AND i.Huy = 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
    GROUP BY ISNULL(h.NhomHang, N'')
    ORDER BY SUM(ISNULL(i.ThanhTien, 0)) DESC;
END
GO

-- Jobs on sales invoices per employee (BcThongKeCvHDBHLoader @type 0: one row per employee;
-- BcCTietCvHDBHLoader @type 1: one row per job), from the job assignments (CRM_PhanBoCongViec)
-- of invoices (LoaiCT HDBH) dated in the period.
IF OBJECT_ID(N'[dbo].[S04R_ThongKeCV_TheoNV]') IS NOT NULL DROP PROCEDURE [dbo].[S04R_ThongKeCV_TheoNV];
GO
CREATE PROCEDURE [dbo].[S04R_ThongKeCV_TheoNV]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    IF ISNULL(@type, 0) = 0
    BEGIN
        SELECT p.MaNVPhuTrach, TenNV = MAX(nv.TenKH_V),
               SoCongViec = COUNT(*), SoHoaDon = COUNT(DISTINCT p.ID1),
               TongTien = SUM(ISNULL(p.TongTien, 0)), DiemThucNhan = SUM(ISNULL(p.DiemThucNhan, 0))
        FROM dbo.CRM_PhanBoCongViec p
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVPhuTrach
        WHERE p.LoaiCT = N'HDBH'
          AND p.NgayChungTu >= @TuNgay AND p.NgayChungTu < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@MaNV, N'') = N'' OR p.MaNVPhuTrach = @MaNV)
        GROUP BY p.MaNVPhuTrach
        ORDER BY p.MaNVPhuTrach;
        RETURN;
    END
    SELECT p.ID1, p.ID2, p.NgayChungTu, p.MaNVPhuTrach, TenNV = nv.TenKH_V, p.LoaiCV, p.TenCongViec,
           p.TrangThai, p.NgayThucHien, p.NgayHoanThanh, p.TongTien, p.DiemThucNhan, p.GhiChu
    FROM dbo.CRM_PhanBoCongViec p
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVPhuTrach
    WHERE p.LoaiCT = N'HDBH'
      AND p.NgayChungTu >= @TuNgay AND p.NgayChungTu < DATEADD(day, 1, @DenNgay)
      AND (ISNULL(@MaNV, N'') = N'' OR p.MaNVPhuTrach = @MaNV)
    ORDER BY p.MaNVPhuTrach, p.NgayChungTu;
END
GO

-- Purchase progress of sales orders (BcTienDoMuaHangLoader): each sales order line with the
-- quantity ordered from suppliers for it (purchase order lines whose ID1Ref is the sales order)
-- and what is left to buy.
IF OBJECT_ID(N'[dbo].[S04R_TienDoMuaHang_DHB]') IS NOT NULL DROP PROCEDURE [dbo].[S04R_TienDoMuaHang_DHB];
GO
CREATE PROCEDURE [dbo].[S04R_TienDoMuaHang_DHB]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @ID2 nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @MaBP nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT x.*, SLConLai = CASE WHEN x.SLDat > x.SLDaMua THEN x.SLDat - x.SLDaMua ELSE 0 END
    FROM (
        SELECT a.ID1, a.ID2, a.NgayLap, a.NgayGiaoHang, a.MaKH, TenKH = ISNULL(NULLIF(a.TenKH, N''), kh.TenKH_V),
               a.MaNVKD, i.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
               i.MaDVT, i.MaKho, SLDat = ISNULL(i.SoLuong, 0),
               SLDaMua = ISNULL((SELECT SUM(m.SoLuong) FROM dbo.S03T_DonDatHangMua_ITEM m
                                 INNER JOIN dbo.S03T_DonDatHangMua_INFO mi ON mi.ID1 = m.ID1
                                 WHERE mi.Huy = 0 AND m.Huy = 0 AND m.ID1Ref = a.ID1 AND m.MaHang = i.MaHang), 0)
        FROM dbo.S04T_DonDatHangBan_ITEM i
        INNER JOIN dbo.S04T_DonDatHangBan_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        WHERE a.Huy = 0 AND i.Huy = 0
          AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (ISNULL(@ID2, N'') = N'' OR a.ID2 LIKE N'%' + @ID2 + N'%')
          AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
          AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
          AND (ISNULL(@MaKho, N'') = N'' OR i.MaKho = @MaKho)
          AND (ISNULL(@NVKD, N'') = N'' OR a.MaNVKD = @NVKD)
          AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
    ) x
    ORDER BY x.NgayLap DESC, x.ID2, x.MaHang;
END
GO
