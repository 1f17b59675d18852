-- Cash, debt, price-list and contract tables and their procedures. Columns come from the program's
-- own SQL and the code that reads/writes the rows: the receipt/payment forms (S05F_PhieuThuTien_*,
-- S05F_PhieuChiTien_*, S05F_TamUng, S05F_QuanLyNganQuy, S05F_KhauHaoTaiSan, S05F_ChiPhiTraTruoc),
-- PosThuChis, BKThuChi / BkPhieuThu_New2025, CongNoKhachHangOverviewRepository, PosThuChiWidget,
-- SysNotifyService, VoucherDetailRegistry; the opening balances (DmDkTienLoader, S00F_DKTien,
-- DmDkCongNoLoader, S00F_DKCongNoCT); the price lists (S00F_BangGia, BangGiaRepository,
-- CoreHandlers); the contracts (DmHopDongLoader, S09F_PhieuHopDong, S09F_PhieuBaoGia, PosHopDong);
-- the period lock (KhoaSoChungTu, KhoaSoJob, FormEntity.CheckKhoaSo, BKDanhMuc kỳ tài chính);
-- the cost runs (TinhGiaVon, TinhGiaVonData, BkHangHoaLoader).

-- Receipt / payment header. ThuChi = 'Thu' or 'Chi'; HinhThuc = payment method code ('TM' = cash);
-- ThueSuat = the VAT code of the voucher's rate box (S00T_ThueSuat.MaThue); LaThuCoc and KhoaSo may be
-- NULL, as the voucher forms insert every column and set neither.
IF OBJECT_ID(N'[dbo].[S05T_ThuChiTien]') IS NULL
CREATE TABLE [dbo].[S05T_ThuChiTien] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [ThuChi] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiPhieu] nvarchar(50) NULL,
    [HinhThuc] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [DiaChi] nvarchar(250) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NguoiNop] nvarchar(250) NULL,
    [MaNV] nvarchar(50) NULL,
    [NVKD] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [ID1DHB] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LyDo] nvarchar(500) NULL,
    [GhiChu] nvarchar(500) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongThanhToan] decimal(18,4) NULL,
    [TienPhanBo] decimal(18,4) NULL,
    [TienNo] decimal(18,4) NULL,
    [LaThuCoc] bit NULL DEFAULT ((0)),
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NULL DEFAULT ((0)),
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Lines of a receipt/payment against a customer's running debt (S05F_PhieuThuTien_TTH, _CTH).
IF OBJECT_ID(N'[dbo].[S05T_ThuChiTien_KH]') IS NULL
CREATE TABLE [dbo].[S05T_ThuChiTien_KH] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ThuChi] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongThanhToan] decimal(18,4) NULL,
    [ThuocTinh] nvarchar(50) NULL,
    [LaThuCoc] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Lines of a receipt/payment by expense/income code (S05F_PhieuThuTien_TTK, S05F_PhieuChiTien_CTK).
IF OBJECT_ID(N'[dbo].[S05T_ThuChiTien_TM]') IS NULL
CREATE TABLE [dbo].[S05T_ThuChiTien_TM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ThuChi] nvarchar(50) NULL,
    [MaPhi] nvarchar(50) NULL,
    [TenPhi] nvarchar(250) NULL,
    [BoPhan] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [ThueSuat] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Lines of a receipt/payment settling invoices (S05F_PhieuThuTien_TCN, S05F_PhieuChiTien_CCN).
-- MaHD = invoice ID1, MaPhieu = invoice ID2; Field2 holds the source voucher (PosThuChis).
IF OBJECT_ID(N'[dbo].[S05T_ThuChiTien_CN]') IS NULL
CREATE TABLE [dbo].[S05T_ThuChiTien_CN] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ThuChi] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [MaHD] nvarchar(50) NULL,
    [MaHD2] nvarchar(50) NULL,
    [MaPhieu] nvarchar(50) NULL,
    [MaPhieu2] nvarchar(50) NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [NgayHoaDon] datetime NULL,
    [MaTien] nvarchar(50) NULL,
    [TienHD] decimal(18,4) NULL,
    [TienTT] decimal(18,4) NULL,
    [TienCL] decimal(18,4) NULL,
    [TienCanTru] decimal(18,4) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Offsets of a receipt (ID1PT/ID2PT) against invoices (ID1HD/ID2HD) (S05F_CanTruHoaDonPhieuThu).
IF OBJECT_ID(N'[dbo].[S05T_ThuChiTien_CTDC]') IS NULL
CREATE TABLE [dbo].[S05T_ThuChiTien_CTDC] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1PT] nvarchar(50) NULL,
    [ID2PT] nvarchar(50) NULL,
    [ID1HD] nvarchar(50) NULL,
    [ID2HD] nvarchar(50) NULL,
    [SoPhieu] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [TienDaCanTru] decimal(18,4) NULL,
    [TrangThai] int NULL,
    [Field1] nvarchar(250) NULL
);
GO

-- Lines of a fund transfer voucher.
IF OBJECT_ID(N'[dbo].[S05T_ThuChiTien_NQ]') IS NULL
CREATE TABLE [dbo].[S05T_ThuChiTien_NQ] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ThuChi] nvarchar(50) NULL,
    [HinhThuc] nvarchar(50) NULL,
    [TongTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Transfers between funds (S05F_QuanLyNganQuy).
IF OBJECT_ID(N'[dbo].[S05T_QuanLyNganQuy]') IS NULL
CREATE TABLE [dbo].[S05T_QuanLyNganQuy] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [ChiTuNganQuy] nvarchar(50) NULL,
    [ChiDenNganQuy] nvarchar(50) NULL,
    [SoTienChi] decimal(18,4) NULL,
    [TienNganQuy] decimal(18,4) NULL,
    [LyDo] nvarchar(500) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [MaNV] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Assets / prepaid costs written off by month (S05F_KhauHaoTaiSan, S05F_ChiPhiTraTruoc); rows
-- are inserted without ID1 by S05F_PhieuChiTien_CTK, so ID1 is an identity.
IF OBJECT_ID(N'[dbo].[S05T_KhauHaoTS]') IS NULL
CREATE TABLE [dbo].[S05T_KhauHaoTS] (
    [ID1] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaTS] nvarchar(50) NULL,
    [TenTS_V] nvarchar(250) NULL,
    [BoPhan] nvarchar(50) NULL,
    [MaPhi] nvarchar(50) NULL,
    [DienGiai] nvarchar(500) NULL,
    [NgayBD] datetime NULL,
    [NgayKT] datetime NULL,
    [SoThang] int NULL,
    [TongTien] decimal(18,4) NULL,
    [TienKhauHao] decimal(18,4) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

-- Opening cash balance per payment method and year (lblSoDuTien).
IF OBJECT_ID(N'[dbo].[S00T_DKTien]') IS NULL
CREATE TABLE [dbo].[S00T_DKTien] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NULL,
    [MaHTTToan] nvarchar(50) NULL,
    [GiaTri] decimal(18,4) NULL,
    [MoTa] nvarchar(250) NULL,
    [NgayNhap] datetime NULL,
    [MaCNBP] nvarchar(50) NULL
);
GO

-- Opening debt per partner and document (lblS00_3DKCongNo). LoaiCN = 'PhaiThu' / 'PhaiTra'.
IF OBJECT_ID(N'[dbo].[S00T_DKCongNoCT]') IS NULL
CREATE TABLE [dbo].[S00T_DKCongNoCT] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NULL,
    [MaKH] nvarchar(50) NULL,
    [LoaiCN] nvarchar(50) NULL,
    [MaCT] nvarchar(50) NULL,
    [NgayNhap] datetime NULL,
    [SoTien] decimal(18,4) NULL,
    [MoTa] nvarchar(250) NULL,
    [MaCNBP] nvarchar(50) NULL
);
GO

-- Opening debt per partner (totals).
IF OBJECT_ID(N'[dbo].[S00T_DKCongNoKH]') IS NULL
CREATE TABLE [dbo].[S00T_DKCongNoKH] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NULL,
    [MaKH] nvarchar(50) NULL,
    [LoaiCN] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [MoTa] nvarchar(250) NULL
);
GO

-- Price lists. LoaiBG = LoaiBangGia number (retail / wholesale / purchase); MaBGMacDinh marks
-- the default list of its type.
IF OBJECT_ID(N'[dbo].[S00T_DMGiaBan_Info]') IS NULL
CREATE TABLE [dbo].[S00T_DMGiaBan_Info] (
    [MaBG] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenBG_V] nvarchar(250) NULL,
    [LoaiBG] nvarchar(50) NULL,
    [MoTa] nvarchar(500) NULL,
    [TuNgay] datetime NULL,
    [DenNgay] datetime NULL,
    [SuDung] bit NOT NULL DEFAULT ((0)),
    [MaBGMacDinh] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Price list lines: one price per goods code and unit (Gia1 = the price; Gia2..Gia5 extra tiers);
-- TenHang = the name given by the price-list import.
IF OBJECT_ID(N'[dbo].[S00T_DMGiaBan_Item]') IS NULL
CREATE TABLE [dbo].[S00T_DMGiaBan_Item] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaBG] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaHangPrimary] nvarchar(50) NULL,
    [TenHang] nvarchar(250) NULL,
    [MaDVT] nvarchar(50) NULL,
    [Gia1] decimal(18,4) NULL,
    [Gia2] decimal(18,4) NULL,
    [Gia3] decimal(18,4) NULL,
    [Gia4] decimal(18,4) NULL,
    [Gia5] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [ChieuDai] decimal(18,4) NULL,
    [ChieuRong] decimal(18,4) NULL,
    [MoHinhGia] nvarchar(50) NULL,
    [WarehouseID] nvarchar(50) NULL,
    [MoTa] nvarchar(500) NULL,
    [Status] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1)),
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Contracts and quotations (LoaiCT = 'PHD' contract, quotation otherwise); ThueSuat is the tax code its combo holds;
-- KhoaSo may be NULL, as the receipt and issue requests (DNNK / DNXK) insert it unset.
IF OBJECT_ID(N'[dbo].[S09T_HopDong_INFO]') IS NULL
CREATE TABLE [dbo].[S09T_HopDong_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [TenHD] nvarchar(250) NULL,
    [NgayLap] datetime NULL,
    [NgayGiao] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [DiaChi] nvarchar(250) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DcGiaoHang] nvarchar(250) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [TongSL] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [TienThue] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCoc] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [KhoaSo] bit NULL DEFAULT ((0)),
    [MaCNBP] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Quotation and contract lines; STCK / STTien mark a discount / line total typed by hand (the forms' AfterEdit);
-- both may be NULL, as a receipt / issue request's lines taken from another voucher leave them unset.
IF OBJECT_ID(N'[dbo].[S09T_HopDong_ITEM]') IS NULL
CREATE TABLE [dbo].[S09T_HopDong_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaHang2] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaBarCode] nvarchar(50) NULL,
    [TenHang] nvarchar(250) NULL,
    [TenHang2] nvarchar(250) NULL,
    [MaDVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [DonGia] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [ThueSuat] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [ThanhTien1Bo] decimal(18,4) NULL,
    [GiaTruoc] decimal(18,4) NULL,
    [STCK] bit NULL DEFAULT ((0)),
    [STTien] bit NULL DEFAULT ((0)),
    [DotTT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Group1] nvarchar(50) NULL,
    [Group2] nvarchar(50) NULL,
    [Group3] nvarchar(50) NULL,
    [Group4] nvarchar(50) NULL,
    [Group5] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Receivable ledger: one row per debt-raising document (LoaiCT) with what is paid and still owed.
IF OBJECT_ID(N'[dbo].[S10T_CongNoCT_PhaiThu]') IS NULL
CREATE TABLE [dbo].[S10T_CongNoCT_PhaiThu] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayTT] datetime NULL,
    [DienGiai] nvarchar(500) NULL,
    [ThuocTinh] nvarchar(50) NULL,
    [TongThanhToan] decimal(18,4) NULL,
    [TienDaTra] decimal(18,4) NULL,
    [TienConNo] decimal(18,4) NULL,
    [HetNo] bit NOT NULL DEFAULT ((0))
);
GO

-- Payable ledger, same shape.
IF OBJECT_ID(N'[dbo].[S10T_CongNoCT_PhaiTra]') IS NULL
CREATE TABLE [dbo].[S10T_CongNoCT_PhaiTra] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayTT] datetime NULL,
    [DienGiai] nvarchar(500) NULL,
    [ThuocTinh] nvarchar(50) NULL,
    [TongThanhToan] decimal(18,4) NULL,
    [TienDaTra] decimal(18,4) NULL,
    [TienConNo] decimal(18,4) NULL,
    [HetNo] bit NOT NULL DEFAULT ((0))
);
GO

-- Period lock per month (KhoaSoChungTu): KhoaSo = locked; DenNgay = last day locked.
IF OBJECT_ID(N'[dbo].[S10T_KhoaSoCT]') IS NULL
CREATE TABLE [dbo].[S10T_KhoaSoCT] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NOT NULL,
    [Thang] int NOT NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [MaKy] nvarchar(50) NULL,
    [LoaiKy] int NULL,
    [TuNgay] datetime NULL,
    [DenNgay] datetime NULL,
    [NgayLap] datetime NULL
);
GO

-- Cost price per goods and month, written by the cost run (TinhGiaVon).
IF OBJECT_ID(N'[dbo].[S00T_TinhGiaVon]') IS NULL
CREATE TABLE [dbo].[S00T_TinhGiaVon] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NULL,
    [Thang] int NULL,
    [MaHang] nvarchar(50) NULL,
    [GiaVon] decimal(18,4) NULL,
    [PPTinhGia] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Procedures
-- ---------------------------------------------------------------------------------------------

-- The twelve months of @Nam for the period-lock grid (KhoaSoChungTu), creating the missing month
-- rows first so the grid's rows can be saved back to S10T_KhoaSoCT.
IF OBJECT_ID(N'[dbo].[S10S_KhoaSoChungTu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_KhoaSoChungTu];
GO
CREATE PROCEDURE [dbo].[S10S_KhoaSoChungTu]
    @Nam int
AS
BEGIN
    DECLARE @Thang int = 1;
    DECLARE @TuNgay datetime;
    WHILE @Thang <= 12
    BEGIN
        IF NOT EXISTS (SELECT 1 FROM dbo.S10T_KhoaSoCT WHERE Nam = @Nam AND Thang = @Thang)
        BEGIN
            SET @TuNgay = CAST(CAST(@Nam AS nvarchar(4)) + '-' + RIGHT('0' + CAST(@Thang AS nvarchar(2)), 2) + '-01' AS datetime);
            INSERT INTO dbo.S10T_KhoaSoCT (Nam, Thang, KhoaSo, MaKy, LoaiKy, TuNgay, DenNgay, NgayLap)
            VALUES (@Nam, @Thang, 0,
                CAST(@Nam AS nvarchar(4)) + '/' + RIGHT('0' + CAST(@Thang AS nvarchar(2)), 2), 0,
                @TuNgay, DATEADD(day, -1, DATEADD(month, 1, @TuNgay)), GETDATE());
        END
        SET @Thang = @Thang + 1;
    END
    SELECT * FROM dbo.S10T_KhoaSoCT WHERE Nam = @Nam ORDER BY Thang;
END
GO

-- Locks every month up to @Thang/@Nam; the month @Thang itself is locked up to @DenNgay.
IF OBJECT_ID(N'[dbo].[S10S_CapNhatKhoaSoChungTu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_CapNhatKhoaSoChungTu];
GO
CREATE PROCEDURE [dbo].[S10S_CapNhatKhoaSoChungTu]
    @Nam int,
    @DenNgay nvarchar(50),
    @Thang int,
    @type int = 0
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.S10T_KhoaSoCT WHERE Nam = @Nam AND Thang = @Thang)
        INSERT INTO dbo.S10T_KhoaSoCT (Nam, Thang, KhoaSo, MaKy, LoaiKy, NgayLap)
        VALUES (@Nam, @Thang, 0, CAST(@Nam AS nvarchar(4)) + '/' + RIGHT('0' + CAST(@Thang AS nvarchar(2)), 2), 0, GETDATE());
    UPDATE dbo.S10T_KhoaSoCT SET KhoaSo = 1
    WHERE Nam < @Nam OR (Nam = @Nam AND Thang <= @Thang);
    UPDATE dbo.S10T_KhoaSoCT SET DenNgay = CAST(@DenNgay AS datetime)
    WHERE Nam = @Nam AND Thang = @Thang;
END
GO

-- Assets / prepaid costs still being written off in the period (S05F_KhauHaoTaiSan; its grid is
-- saved back to S05T_KhauHaoTS, so the rows come out whole).
IF OBJECT_ID(N'[dbo].[S05S_GetData_KhauHaoTS]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_KhauHaoTS];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_KhauHaoTS]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @BoPhan nvarchar(50) = NULL,
    @TenTS nvarchar(250) = NULL,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.*
    FROM dbo.S05T_KhauHaoTS a
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayBD IS NULL OR a.NgayBD < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayKT IS NULL OR a.NgayKT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@BoPhan, '') = '' OR a.BoPhan = @BoPhan)
      AND (ISNULL(@TenTS, '') = '' OR a.TenTS_V LIKE N'%' + @TenTS + N'%' OR a.MaTS LIKE N'%' + @TenTS + N'%')
    ORDER BY a.NgayBD, a.MaTS;
END
GO

-- Receipt / payment header of one voucher (the forms' SqlGetInfo), with the partner's name.
IF OBJECT_ID(N'[dbo].[S05S_GetDataInfo_ThuTien]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetDataInfo_ThuTien];
GO
CREATE PROCEDURE [dbo].[S05S_GetDataInfo_ThuTien]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien a WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetDataInfo_ChiTien]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetDataInfo_ChiTien];
GO
CREATE PROCEDURE [dbo].[S05S_GetDataInfo_ChiTien]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien a WHERE a.ID1 = @ID1;
END
GO

-- Lines of one voucher, per line table (the forms' SqlGetItem).
IF OBJECT_ID(N'[dbo].[S05S_GetData_ThuTien_KH]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_ThuTien_KH];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_ThuTien_KH]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien_KH a WHERE a.ID1 = @ID1 ORDER BY a.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetData_ChiTien_KH]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_ChiTien_KH];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_ChiTien_KH]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien_KH a WHERE a.ID1 = @ID1 ORDER BY a.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetData_ThuTien_TM]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_ThuTien_TM];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_ThuTien_TM]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien_TM a WHERE a.ID1 = @ID1 ORDER BY a.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetData_ChiTien_TM]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_ChiTien_TM];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_ChiTien_TM]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien_TM a WHERE a.ID1 = @ID1 ORDER BY a.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetData_ThuTien_CN]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_ThuTien_CN];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_ThuTien_CN]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien_CN a WHERE a.ID1 = @ID1 ORDER BY a.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetData_ChiTien_CN]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_ChiTien_CN];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_ChiTien_CN]
    @ID1 nvarchar(50),
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.* FROM dbo.S05T_ThuChiTien_CN a WHERE a.ID1 = @ID1 ORDER BY a.ID;
END
GO

-- Voucher lists (BkThuTienLoader / BkChiTienLoader / BkCTuTienLoader). @MaPhieu = 'Thu' / 'Chi'
-- ('' = both); @LoaiHT = 'TM' cash only, 'NH' non-cash only, 'ALL' or '' all; other filters apply
-- when given.
IF OBJECT_ID(N'[dbo].[S05S_GetList_CTTien]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetList_CTTien];
GO
CREATE PROCEDURE [dbo].[S05S_GetList_CTTien]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaPhieu nvarchar(50) = NULL,
    @LoaiHT nvarchar(50) = NULL,
    @Loai nvarchar(50) = NULL,
    @LoaiPhieu nvarchar(50) = NULL,
    @HinhThuc nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @MaNVLap nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*, TenDoiTuong = ISNULL(b.TenKH_V, a.NguoiNop), TenHinhThuc = c.Ten_V
    FROM dbo.S05T_ThuChiTien a
    LEFT JOIN dbo.S00T_KhachHang b ON b.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_HinhThucTT c ON c.Ma = a.HinhThuc
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@MaPhieu, '') = '' OR a.ThuChi = @MaPhieu)
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiHT, '') IN ('', 'ALL')
           OR (@LoaiHT = 'TM' AND ISNULL(a.HinhThuc, '') IN ('', 'TM'))
           OR (@LoaiHT = 'NH' AND ISNULL(a.HinhThuc, '') NOT IN ('', 'TM')))
      AND (ISNULL(@LoaiPhieu, '') = '' OR a.LoaiPhieu = @LoaiPhieu)
      AND (ISNULL(@HinhThuc, '') = '' OR a.HinhThuc = @HinhThuc)
      AND (ISNULL(@MaNV, '') = '' OR a.MaNV = @MaNV)
      AND (ISNULL(@MaNVLap, '') = '' OR a.MaNVLap = @MaNVLap)
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH = @MaKH)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetList_PhieuThuTien]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetList_PhieuThuTien];
GO
CREATE PROCEDURE [dbo].[S05S_GetList_PhieuThuTien]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaPhieu nvarchar(50) = 'Thu',
    @LoaiHT nvarchar(50) = NULL,
    @Loai nvarchar(50) = NULL,
    @LoaiPhieu nvarchar(50) = NULL,
    @HinhThuc nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @MaNVLap nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL
AS
BEGIN
    EXEC dbo.S05S_GetList_CTTien @TuNgay, @DenNgay, 'Thu', @LoaiHT, @Loai, @LoaiPhieu, @HinhThuc, @MaNV, @MaNVLap, @MaKH;
END
GO

IF OBJECT_ID(N'[dbo].[S05S_GetList_PhieuChiTien]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetList_PhieuChiTien];
GO
CREATE PROCEDURE [dbo].[S05S_GetList_PhieuChiTien]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaPhieu nvarchar(50) = 'Chi',
    @LoaiHT nvarchar(50) = NULL,
    @Loai nvarchar(50) = NULL,
    @LoaiPhieu nvarchar(50) = NULL,
    @HinhThuc nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @MaNVLap nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL
AS
BEGIN
    EXEC dbo.S05S_GetList_CTTien @TuNgay, @DenNgay, 'Chi', @LoaiHT, @Loai, @LoaiPhieu, @HinhThuc, @MaNV, @MaNVLap, @MaKH;
END
GO

-- Fund transfers in the period (BkNganQuyLoader); @HinhThuc = a fund on either side.
IF OBJECT_ID(N'[dbo].[S05S_GetList_NganQuy]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetList_NganQuy];
GO
CREATE PROCEDURE [dbo].[S05S_GetList_NganQuy]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaPhieu nvarchar(50) = NULL,
    @HinhThuc nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*
    FROM dbo.S05T_QuanLyNganQuy a
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@HinhThuc, '') = '' OR a.ChiTuNganQuy = @HinhThuc OR a.ChiDenNganQuy = @HinhThuc)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Receivables per customer over a period (lblS220_BCCongNoPhaiThuKH): DuDK opening balance
-- (opening debts of S00T_DKCongNoCT + movements before @TuNgay), PSTang debts raised (ledger rows
-- other than 'Giam', transport settlements), PSGiam receipts, posted offsets (BTCN), customer returns against a ledger invoice and 'Giam' rows, DuCK closing. @type = 2: only customers
-- with movements in the period.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThuChoKH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChoKH];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChoKH]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @type int = 0
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    SELECT t.MaKH, TenKH = MAX(k.TenKH_V),
        DuDK = SUM(t.DuDK), PSTang = SUM(t.PSTang), PSGiam = SUM(t.PSGiam),
        DuCK = SUM(t.DuDK) + SUM(t.PSTang) - SUM(t.PSGiam)
    FROM (
        SELECT d.MaKH, DuDK = ISNULL(d.SoTien, 0), PSTang = 0, PSGiam = 0
        FROM dbo.S00T_DKCongNoCT d WHERE ISNULL(d.LoaiCN, 'PhaiThu') = 'PhaiThu'
        UNION ALL
        SELECT c.MaKH,
            DuDK = CASE WHEN c.NgayLap < @Tu THEN (CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END) * ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            PSTang = CASE WHEN c.NgayLap >= @Tu AND c.NgayLap < @Den AND ISNULL(c.ThuocTinh, '') <> 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            PSGiam = CASE WHEN c.NgayLap >= @Tu AND c.NgayLap < @Den AND ISNULL(c.ThuocTinh, '') = 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.NgayLap < @Den
        UNION ALL
        SELECT q.MaKH, CASE WHEN q.NgayLap < @Tu THEN ISNULL(q.TongTien, 0) ELSE 0 END, CASE WHEN q.NgayLap >= @Tu THEN ISNULL(q.TongTien, 0) ELSE 0 END, 0
        FROM dbo.LG_QuyetToanVC_INFO q WHERE ISNULL(q.Huy, 0) = 0 AND q.NgayLap < @Den AND ISNULL(q.MaKH, '') <> ''
        UNION ALL
        SELECT p.MaKH,
            DuDK = CASE WHEN p.NgayLap < @Tu THEN -ISNULL(p.TongTien, 0) ELSE 0 END,
            PSTang = 0,
            PSGiam = CASE WHEN p.NgayLap >= @Tu THEN ISNULL(p.TongTien, 0) ELSE 0 END
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = 'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.NgayLap < @Den AND ISNULL(p.MaKH, '') <> ''
        UNION ALL
        SELECT i.MaKH, CASE WHEN v.NgayLap < @Tu THEN -ISNULL(i.SoTien, 0) ELSE 0 END, 0, CASE WHEN v.NgayLap >= @Tu THEN ISNULL(i.SoTien, 0) ELSE 0 END
        FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = 'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = 'PhaiThu' AND v.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, CASE WHEN p.NgayLap < @Tu THEN -ISNULL(r.ThanhTien, 0) ELSE 0 END, 0, CASE WHEN p.NgayLap >= @Tu THEN ISNULL(r.ThanhTien, 0) ELSE 0 END
        FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Den AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, ''), r.MaHDBan))
    ) t
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = t.MaKH
    WHERE (ISNULL(@MaKH, '') = '' OR t.MaKH = @MaKH)
    GROUP BY t.MaKH
    HAVING (ISNULL(@type, 0) <> 2 OR SUM(t.PSTang) <> 0 OR SUM(t.PSGiam) <> 0)
    ORDER BY t.MaKH;
END
GO

-- Payables per supplier over a period (lblS320_BCCongNoPhaiTraChoNCC), same columns, from the
-- payable ledger, payments ('Chi', not an employee's advance PTU), posted offsets, returns to the supplier against a ledger
-- invoice and the 'PhaiTra' opening debts.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiTraChoNCC]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiTraChoNCC];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiTraChoNCC]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @MaKH nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    SELECT t.MaKH, TenKH = MAX(k.TenKH_V),
        DuDK = SUM(t.DuDK), PSTang = SUM(t.PSTang), PSGiam = SUM(t.PSGiam),
        DuCK = SUM(t.DuDK) + SUM(t.PSTang) - SUM(t.PSGiam)
    FROM (
        SELECT d.MaKH, DuDK = ISNULL(d.SoTien, 0), PSTang = 0, PSGiam = 0
        FROM dbo.S00T_DKCongNoCT d WHERE d.LoaiCN = 'PhaiTra'
        UNION ALL
        SELECT c.MaKH,
            DuDK = CASE WHEN c.NgayLap < @Tu THEN (CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END) * ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            PSTang = CASE WHEN c.NgayLap >= @Tu AND c.NgayLap < @Den AND ISNULL(c.ThuocTinh, '') <> 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            PSGiam = CASE WHEN c.NgayLap >= @Tu AND c.NgayLap < @Den AND ISNULL(c.ThuocTinh, '') = 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH,
            DuDK = CASE WHEN p.NgayLap < @Tu THEN -ISNULL(p.TongTien, 0) ELSE 0 END,
            PSTang = 0,
            PSGiam = CASE WHEN p.NgayLap >= @Tu THEN ISNULL(p.TongTien, 0) ELSE 0 END
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = 'Chi' AND ISNULL(p.Huy, 0) = 0 AND p.NgayLap < @Den AND ISNULL(p.MaKH, '') <> ''
          AND ISNULL(p.LoaiCT, '') <> 'PTU'
        UNION ALL
        SELECT i.MaKH, CASE WHEN v.NgayLap < @Tu THEN -ISNULL(i.SoTien, 0) ELSE 0 END, 0, CASE WHEN v.NgayLap >= @Tu THEN ISNULL(i.SoTien, 0) ELSE 0 END
        FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = 'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = 'PhaiTra' AND v.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, CASE WHEN p.NgayLap < @Tu THEN -ISNULL(r.ThanhTien, 0) ELSE 0 END, 0, CASE WHEN p.NgayLap >= @Tu THEN ISNULL(r.ThanhTien, 0) ELSE 0 END
        FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Den AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)
    ) t
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = t.MaKH
    WHERE (ISNULL(@MaKH, '') = '' OR t.MaKH = @MaKH)
    GROUP BY t.MaKH
    ORDER BY t.MaKH;
END
GO

-- Receivable documents (S10S_BC_CongNoPhaiThu_TheoChungTu): amount, paid and still owed per
-- document raised in the period. @HienthiHDdaTT = 1: only documents paid in full.
-- "DS hóa đơn còn nợ" calls it by position (dates, '', '', MaKH, 0, language, 0), hence the order.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThu_TheoChungTu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_TheoChungTu];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_TheoChungTu]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @SoPhieuNhap nvarchar(50) = NULL,
    @SoHoaDon nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @HienthiHDdaTT int = 0,
    @lang nvarchar(10) = NULL,
    @TypeBC int = 0,
    @User nvarchar(50) = NULL,
    @NhomKH nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL
AS
BEGIN
    SELECT c.ID1, c.ID2, c.LoaiCT, c.NgayLap, c.NgayTT, c.MaKH, TenKH = k.TenKH_V, c.DienGiai,
        SoTienHD = ISNULL(c.TongThanhToan, 0), DaThanhToan = ISNULL(c.TienDaTra, 0), ConLai = ISNULL(c.TienConNo, 0)
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE (ISNULL(@TuNgay, '') = '' OR c.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR c.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (ISNULL(@SoPhieuNhap, '') = '' OR c.ID2 LIKE N'%' + @SoPhieuNhap + N'%')
      AND (ISNULL(@SoHoaDon, '') = '' OR c.ID2Ref LIKE N'%' + @SoHoaDon + N'%')
      AND (ISNULL(@HienthiHDdaTT, 0) = 0 OR ISNULL(c.TienConNo, 0) = 0)
    ORDER BY c.NgayLap, c.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiTra_TheoChungTu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiTra_TheoChungTu];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiTra_TheoChungTu]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @MaKH nvarchar(50) = NULL,
    @SoPhieuNhap nvarchar(50) = NULL,
    @SoHoaDon nvarchar(50) = NULL,
    @HienthiHDdaTT int = 0,
    @TypeBC int = 0
AS
BEGIN
    SELECT c.ID1, c.ID2, c.LoaiCT, c.NgayLap, c.NgayTT, c.MaKH, TenKH = k.TenKH_V, c.DienGiai,
        SoTienHD = ISNULL(c.TongThanhToan, 0), DaThanhToan = ISNULL(c.TienDaTra, 0), ConLai = ISNULL(c.TienConNo, 0)
    FROM dbo.S10T_CongNoCT_PhaiTra c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE (ISNULL(@TuNgay, '') = '' OR c.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR c.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (ISNULL(@SoPhieuNhap, '') = '' OR c.ID2 LIKE N'%' + @SoPhieuNhap + N'%')
      AND (ISNULL(@SoHoaDon, '') = '' OR c.ID2Ref LIKE N'%' + @SoHoaDon + N'%')
      AND (ISNULL(@HienthiHDdaTT, 0) = 0 OR ISNULL(c.TienConNo, 0) = 0)
    ORDER BY c.NgayLap, c.ID2;
END
GO

-- Debt ageing of receivable / payable documents still owed at @DenNgay (S10F_BC_TuoiNo_*):
-- SoNgay = days since the document (LoaiNgay 0) or since its due date NgayTT (LoaiNgay 1).
-- Type '1' = one row per partner; '3' = documents past their due date; otherwise per document.
IF OBJECT_ID(N'[dbo].[S10S_BaoCaoTuoiNoPhaiThu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BaoCaoTuoiNoPhaiThu];
GO
CREATE PROCEDURE [dbo].[S10S_BaoCaoTuoiNoPhaiThu]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @MaKH nvarchar(50) = NULL,
    @Type nvarchar(10) = '0',
    @LoaiNgay nvarchar(10) = '0'
AS
BEGIN
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, ''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    SELECT c.MaKH, TenKH = k.TenKH_V, c.ID1, c.ID2, c.LoaiCT, c.NgayLap, c.NgayTT,
        TongThanhToan = ISNULL(c.TongThanhToan, 0), TienDaTra = ISNULL(c.TienDaTra, 0), TienConNo = ISNULL(c.TienConNo, 0),
        SoNgay = DATEDIFF(day, CASE WHEN @LoaiNgay = '1' THEN ISNULL(c.NgayTT, c.NgayLap) ELSE c.NgayLap END, @Den)
    INTO #TuoiNo
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.TienConNo, 0) <> 0 AND c.NgayLap < DATEADD(day, 1, @Den)
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (@Type <> '3' OR c.NgayTT < @Den);
    IF @Type = '1'
        SELECT MaKH, TenKH = MAX(TenKH), TienConNo = SUM(TienConNo),
            Tu0Den30 = SUM(CASE WHEN SoNgay <= 30 THEN TienConNo ELSE 0 END),
            Tu31Den60 = SUM(CASE WHEN SoNgay BETWEEN 31 AND 60 THEN TienConNo ELSE 0 END),
            Tu61Den90 = SUM(CASE WHEN SoNgay BETWEEN 61 AND 90 THEN TienConNo ELSE 0 END),
            Tren90 = SUM(CASE WHEN SoNgay > 90 THEN TienConNo ELSE 0 END)
        FROM #TuoiNo GROUP BY MaKH ORDER BY MaKH;
    ELSE
        SELECT *,
            Tu0Den30 = CASE WHEN SoNgay <= 30 THEN TienConNo ELSE 0 END,
            Tu31Den60 = CASE WHEN SoNgay BETWEEN 31 AND 60 THEN TienConNo ELSE 0 END,
            Tu61Den90 = CASE WHEN SoNgay BETWEEN 61 AND 90 THEN TienConNo ELSE 0 END,
            Tren90 = CASE WHEN SoNgay > 90 THEN TienConNo ELSE 0 END
        FROM #TuoiNo ORDER BY MaKH, NgayLap;
    DROP TABLE #TuoiNo;
END
GO

IF OBJECT_ID(N'[dbo].[S10S_BaoCaoTuoiNoPhaiTra]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BaoCaoTuoiNoPhaiTra];
GO
CREATE PROCEDURE [dbo].[S10S_BaoCaoTuoiNoPhaiTra]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @MaKH nvarchar(50) = NULL,
    @Type nvarchar(10) = '0',
    @LoaiNgay nvarchar(10) = '0'
AS
BEGIN
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, ''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    SELECT c.MaKH, TenKH = k.TenKH_V, c.ID1, c.ID2, c.LoaiCT, c.NgayLap, c.NgayTT,
        TongThanhToan = ISNULL(c.TongThanhToan, 0), TienDaTra = ISNULL(c.TienDaTra, 0), TienConNo = ISNULL(c.TienConNo, 0),
        SoNgay = DATEDIFF(day, CASE WHEN @LoaiNgay = '1' THEN ISNULL(c.NgayTT, c.NgayLap) ELSE c.NgayLap END, @Den)
    INTO #TuoiNo
    FROM dbo.S10T_CongNoCT_PhaiTra c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.TienConNo, 0) <> 0 AND c.NgayLap < DATEADD(day, 1, @Den)
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (@Type <> '3' OR c.NgayTT < @Den);
    IF @Type = '1'
        SELECT MaKH, TenKH = MAX(TenKH), TienConNo = SUM(TienConNo),
            Tu0Den30 = SUM(CASE WHEN SoNgay <= 30 THEN TienConNo ELSE 0 END),
            Tu31Den60 = SUM(CASE WHEN SoNgay BETWEEN 31 AND 60 THEN TienConNo ELSE 0 END),
            Tu61Den90 = SUM(CASE WHEN SoNgay BETWEEN 61 AND 90 THEN TienConNo ELSE 0 END),
            Tren90 = SUM(CASE WHEN SoNgay > 90 THEN TienConNo ELSE 0 END)
        FROM #TuoiNo GROUP BY MaKH ORDER BY MaKH;
    ELSE
        SELECT *,
            Tu0Den30 = CASE WHEN SoNgay <= 30 THEN TienConNo ELSE 0 END,
            Tu31Den60 = CASE WHEN SoNgay BETWEEN 31 AND 60 THEN TienConNo ELSE 0 END,
            Tu61Den90 = CASE WHEN SoNgay BETWEEN 61 AND 90 THEN TienConNo ELSE 0 END,
            Tren90 = CASE WHEN SoNgay > 90 THEN TienConNo ELSE 0 END
        FROM #TuoiNo ORDER BY MaKH, NgayLap;
    DROP TABLE #TuoiNo;
END
GO

-- Price-list lists (BkDsGiaSiLoader, BkGiaSiLoader, BkDsGiaMuaLoader, BKDanhMuc's S00F_BK_BangGia_*):
-- the lists of one type (LoaiBG 0 wholesale, 1 retail, 2 purchase) in force (SuDung) or deleted (Huy)
-- whose validity meets the date range; @MaBG = '' lists them all.
IF OBJECT_ID(N'[dbo].[S00S_GetList_BangGia]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_BangGia];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_BangGia]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @MaBG nvarchar(50) = N'',
    @LoaiBG int = 0,
    @SuDung int = 1,
    @Huy int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*
    FROM dbo.S00T_DMGiaBan_Info a
    WHERE a.LoaiBG = CAST(@LoaiBG AS nvarchar(50))
        AND (ISNULL(@MaBG, N'') = N'' OR a.MaBG = @MaBG)
        AND a.SuDung = ISNULL(@SuDung, a.SuDung)
        AND a.Huy = ISNULL(@Huy, 0)
        AND (@DenNgay IS NULL OR a.TuNgay IS NULL OR a.TuNgay < DATEADD(day, 1, @DenNgay))
        AND (@TuNgay IS NULL OR a.DenNgay IS NULL OR a.DenNgay >= @TuNgay)
    ORDER BY a.TuNgay DESC, a.MaBG;
END
GO
