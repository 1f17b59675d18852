-- Tables and procedures of the four modules that the system settings switch on (S00T_HeThong):
-- promotions/VIP cards (ModuleKhuyenMai, QuanLyTheVip / QuanLyCTKM), finance (ModuleTaiChinh,
-- QLTaiChinh), production (ModuleSanXuat, QuanLySanXuat / SXKinh) and transport (ModuleVanTai,
-- QLVanChuyen), plus the address catalogs their catalogs pick from. Columns come from the code
-- that reads them: the catalog loaders (DmChungLGLoader, BKDanhMuc.LoadDanhMucLG/AR,
-- AllDmChungLoader, DmChung_D09_AddAll, DmChungGLLoader, DmTaiKhoanLoader, DmChuyenSXLoader,
-- DmCongDoanSXLoader, DmXuongSXLoader, DmSxkQuyTrinhLoader, DmSxkNguyenNhanVoLoader, FrmDMLaiSuat,
-- BkKhuyenMaiLoader.2), the lookups (LookupHH, LookupLoaiXe, ExtLookup, LogisDanhMuc, PosDanhMuc,
-- SysList.GetListLoaiChungTu, SXKinhLookupDefinitions, LookupLoaiTheVip, GLEditor) and the forms
-- (LG_QuyetToanVC, PosKhuyenMai, BanLeV2Data).

-- ---------------------------------------------------------------------------------------------
-- Address catalogs (provinces, districts, wards) and payment methods
-- ---------------------------------------------------------------------------------------------

-- Provinces; KhuVuc = region code (LogisDanhMuc.GetDMTinhThanh: BTB, DNB, HCM, HN, MB, NTB-TN, TNB).
IF OBJECT_ID(N'[dbo].[S00T_TinhThanh]') IS NULL
CREATE TABLE [dbo].[S00T_TinhThanh] (
    [MaTinh] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenTinh_V] nvarchar(250) NULL,
    [KhuVuc] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S00T_QuanHuyen]') IS NULL
CREATE TABLE [dbo].[S00T_QuanHuyen] (
    [MaHuyen] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenHuyen_V] nvarchar(250) NULL,
    [TenHuyen_E] nvarchar(250) NULL,
    [MaTinh] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S00T_XaPhuong]') IS NULL
CREATE TABLE [dbo].[S00T_XaPhuong] (
    [MaXaPhuong] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenXaPhuong_V] nvarchar(250) NULL,
    [TenXaPhuong_E] nvarchar(250) NULL,
    [MaTinh] nvarchar(50) NULL,
    [MaHuyen] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Payment methods; new rows get Loai 'pmt' (DmChungARLoader).
IF OBJECT_ID(N'[dbo].[S00T_PaymentMethods]') IS NULL
CREATE TABLE [dbo].[S00T_PaymentMethods] (
    [Ma] nvarchar(50) NOT NULL PRIMARY KEY,
    [Ten_V] nvarchar(250) NULL,
    [Ten_E] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

-- Document kinds per module and document table (SysList.GetListLoaiChungTu); the transport
-- order kinds are the rows with DoiTuong 'LG_DonHangVC_INFO' (DmChungLGLoader).
IF OBJECT_ID(N'[dbo].[S00T_LoaiChungTu]') IS NULL
CREATE TABLE [dbo].[S00T_LoaiChungTu] (
    [MaLoai] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoai_V] nvarchar(250) NULL,
    [TenLoai_E] nvarchar(250) NULL,
    [Module] nvarchar(50) NULL,
    [DoiTuong] nvarchar(100) NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Transport catalogs (DmChungLGLoader)
-- ---------------------------------------------------------------------------------------------

-- Vehicle types; Loai = vehicle class (LookupPhanLoaiPhuongTien).
IF OBJECT_ID(N'[dbo].[S00T_LoaiXe]') IS NULL
CREATE TABLE [dbo].[S00T_LoaiXe] (
    [MaLoaiXe] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoaiXe_V] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

-- Pick-up / delivery places; LoaiGN 'D' road, 'C' port (BKDanhMuc.LoadDanhMucLG).
IF OBJECT_ID(N'[dbo].[S00T_NoiGiaoNhan]') IS NULL
CREATE TABLE [dbo].[S00T_NoiGiaoNhan] (
    [MaGN] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenGN_V] nvarchar(250) NULL,
    [LoaiGN] nvarchar(50) NULL,
    [MaTinh] nvarchar(50) NULL,
    [MaHuyen] nvarchar(50) NULL,
    [MaXaPhuong] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Customs offices; LoaiHQ 'HQ' department, 'CHQ' branch office; NhomHQ = the department (MaHQ)
-- a branch office belongs to.
IF OBJECT_ID(N'[dbo].[S00T_CucHQ]') IS NULL
CREATE TABLE [dbo].[S00T_CucHQ] (
    [MaHQ] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenHQ_V] nvarchar(250) NULL,
    [LoaiHQ] nvarchar(50) NULL,
    [NhomHQ] nvarchar(50) NULL,
    [MaTinh] nvarchar(50) NULL,
    [MaHuyen] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Shipping lines; LoaiHangTau 'QT' international, 'ND' domestic. The name column follows the
-- catalogs' Ten*_V pattern (no code reads it by name).
IF OBJECT_ID(N'[dbo].[S00T_HangTau]') IS NULL
CREATE TABLE [dbo].[S00T_HangTau] (
    [MaHangTau] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenHangTau_V] nvarchar(250) NULL,
    [LoaiHangTau] nvarchar(50) NULL,
    [MaTinh] nvarchar(50) NULL,
    [MaHuyen] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Transport settings, read as its first row (Logistics.LG_GetParam): default cost codes for
-- transport, driver, driver's mate, loading and depreciation (DFMaCP*, with their names
-- Ten* as the cost combos write them), default order kind, and the fuel unit price
-- (LG_QuyetToanVC: fuel money = litres * DonGiaDau).
IF OBJECT_ID(N'[dbo].[LG_Param]') IS NULL
CREATE TABLE [dbo].[LG_Param] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DFMaCPVC] nvarchar(50) NULL,
    [TenCPVC] nvarchar(250) NULL,
    [DFMaCPTX] nvarchar(50) NULL,
    [TenCPTX] nvarchar(250) NULL,
    [DFMaCPPX] nvarchar(50) NULL,
    [TenCPPX] nvarchar(250) NULL,
    [DFMaCPXN] nvarchar(50) NULL,
    [TenCPXN] nvarchar(250) NULL,
    [DFMaCPTS] nvarchar(50) NULL,
    [DFLoaiDHVC] nvarchar(50) NULL,
    [DonGiaDau] decimal(18,4) NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Finance: chart of accounts and account settings (DmTaiKhoanLoader, DmChungGLLoader)
-- ---------------------------------------------------------------------------------------------

-- Chart of accounts; ChiTiet = a detail (postable) account, MaTKCha = parent account.
IF OBJECT_ID(N'[dbo].[GL_TaiKhoan]') IS NULL
CREATE TABLE [dbo].[GL_TaiKhoan] (
    [MaTaiKhoan] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenTaiKhoan_V] nvarchar(250) NULL,
    [TenTaiKhoan_E] nvarchar(250) NULL,
    [MaTKCha] nvarchar(50) NULL,
    [LoaiTK] int NULL,
    [ChiTiet] bit NOT NULL DEFAULT ((1)),
    [NguoiTao] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Cash / receivable accounts per counterpart type (LoaiDoiTuong), goods type, warehouse, branch
-- and counterpart.
IF OBJECT_ID(N'[dbo].[GL_TaiKhoan_AR]') IS NULL
CREATE TABLE [dbo].[GL_TaiKhoan_AR] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaTaiKhoan] nvarchar(50) NULL,
    [LoaiDoiTuong] smallint NULL,
    [LoaiHangHoa] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDoiTuong] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL
);
GO

-- Cash / payable accounts, the same settings on the supplier side.
IF OBJECT_ID(N'[dbo].[GL_TaiKhoan_AP]') IS NULL
CREATE TABLE [dbo].[GL_TaiKhoan_AP] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaTaiKhoan] nvarchar(50) NULL,
    [LoaiDoiTuong] smallint NULL,
    [LoaiHangHoa] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDoiTuong] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL
);
GO

-- Inventory accounts per goods type and warehouse.
IF OBJECT_ID(N'[dbo].[GL_TaiKhoan_IV]') IS NULL
CREATE TABLE [dbo].[GL_TaiKhoan_IV] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaTaiKhoan] nvarchar(50) NULL,
    [LoaiHangHoa] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL
);
GO

-- Account list (BkTaiKhoanLoader / BKTaiChinh "GLBK_TaiKhoan", always @type = '2'; keyed by
-- MaTaiKhoan). No caller gives @type another value, so it does not filter.
IF OBJECT_ID(N'[dbo].[Get_GL_TaiKhoan]') IS NOT NULL DROP PROCEDURE [dbo].[Get_GL_TaiKhoan];
GO
CREATE PROCEDURE [dbo].[Get_GL_TaiKhoan]
    @type nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*
    FROM dbo.GL_TaiKhoan a
    WHERE ISNULL(a.Huy, 0) = 0
    ORDER BY a.MaTaiKhoan;
END
GO

-- Account combo (GLEditor.GLComboG_TaiKhoan): Code/Name in the user's language; @Detail = 1 only
-- detail accounts; @Type = LoaiTK when not 0.
IF OBJECT_ID(N'[dbo].[GL_Get_TaiKhoan]') IS NOT NULL DROP PROCEDURE [dbo].[GL_Get_TaiKhoan];
GO
CREATE PROCEDURE [dbo].[GL_Get_TaiKhoan]
    @Lang nvarchar(10) = 'v',
    @Type nvarchar(50) = NULL,
    @Detail int = 1
AS
BEGIN
    SELECT Code = a.MaTaiKhoan,
           Name = CASE WHEN @Lang = 'e' THEN ISNULL(a.TenTaiKhoan_E, a.TenTaiKhoan_V) ELSE a.TenTaiKhoan_V END
    FROM dbo.GL_TaiKhoan a
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@Detail, 0) = 0 OR a.ChiTiet = 1)
      AND (ISNULL(@Type, '') IN ('', '0') OR CAST(a.LoaiTK AS nvarchar(50)) = @Type)
    ORDER BY a.MaTaiKhoan;
END
GO

-- Interest rates of the pawn contracts (FrmDMLaiSuat); LaiSuat = rate in percent.
IF OBJECT_ID(N'[dbo].[S09T_DMLaiSuat]') IS NULL
CREATE TABLE [dbo].[S09T_DMLaiSuat] (
    [MaLS] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLS_V] nvarchar(250) NULL,
    [LaiSuat] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Production catalogs
-- ---------------------------------------------------------------------------------------------

-- Workshops; LoaiXuong 'Chung' by default.
IF OBJECT_ID(N'[dbo].[S06T_XuongSX]') IS NULL
CREATE TABLE [dbo].[S06T_XuongSX] (
    [MaXuong] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenXuong_V] nvarchar(250) NULL,
    [LoaiXuong] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Production lines of a workshop; NhomChuyen = parent line.
IF OBJECT_ID(N'[dbo].[S06T_ChuyenSX]') IS NULL
CREATE TABLE [dbo].[S06T_ChuyenSX] (
    [MaChuyen] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenChuyen_V] nvarchar(250) NULL,
    [MaXuong] nvarchar(50) NULL,
    [BoPhan] nvarchar(50) NULL,
    [NhomChuyen] nvarchar(50) NULL,
    [LoaiChuyen] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Production stages; LoaiCD 'Chung' by default, NhomCD = parent stage.
IF OBJECT_ID(N'[dbo].[S06T_CongDoanSX]') IS NULL
CREATE TABLE [dbo].[S06T_CongDoanSX] (
    [MaCD] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenCD_V] nvarchar(250) NULL,
    [TenCD_E] nvarchar(250) NULL,
    [LoaiCD] nvarchar(50) NULL,
    [NhomCD] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Glass processing routes: which stages a route needs (grind, drill, temper); a NULL flag falls
-- back to the default (DmSxkQuyTrinhLoader).
IF OBJECT_ID(N'[dbo].[S06T_SXK_QuyTrinh]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_QuyTrinh] (
    [MaQT] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenQT] nvarchar(250) NULL,
    [CanMai] bit NULL,
    [CanKhoan] bit NULL,
    [CanToi] bit NULL,
    [STT] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Glass breakage causes.
IF OBJECT_ID(N'[dbo].[S06T_SXK_NguyenNhanVo]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_NguyenNhanVo] (
    [MaNN] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenNN] nvarchar(250) NULL,
    [STT] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- ---------------------------------------------------------------------------------------------
-- Promotions and VIP cards
-- ---------------------------------------------------------------------------------------------

-- VIP card types: default points conversion (DiemQuyDoiMD) and money rate (HeSoQuyDoiTien) that a
-- card without its own values falls back to.
IF OBJECT_ID(N'[dbo].[S07T_LoaiTheVip]') IS NULL
CREATE TABLE [dbo].[S07T_LoaiTheVip] (
    [MaLoaiThe] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoaiThe_V] nvarchar(250) NULL,
    [DiemQuyDoiMD] decimal(18,4) NULL,
    [HeSoQuyDoiTien] decimal(18,4) NULL
);
GO

-- The settings row the forms read as Rows[0] (LG_QuyetToanVC.txtTongDauTT_Validated: "that row
-- must exist"); one empty row so the screen can open before anyone fills the settings in.
IF NOT EXISTS (SELECT 1 FROM dbo.LG_Param)
INSERT INTO dbo.LG_Param (DonGiaDau) VALUES (0);
GO

-- ---------------------------------------------------------------------------------------------
-- Transport documents: orders (LG_DonHangVC), dispatch orders (LG_LenhDieuXe, the same form) and
-- settlements (LG_QuyetToanVC). Header columns are the forms' bound controls (SetRowToControl),
-- line columns what the forms' grids and the lists (BkChungTuVcLoaders) name.
-- TrangThaiCT: the status combo's code as text, '0' new ... '5' finished (SysList.GetListTinhTrangLDX), empty while none is chosen.
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[LG_DonHangVC_INFO]') IS NULL
CREATE TABLE [dbo].[LG_DonHangVC_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayTT] datetime NULL,
    [SoNgayTT] int NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaBGVC] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TienCoc] decimal(18,4) NULL,
    [TongTienVC] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongTienPhaiTra] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(max) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Order lines: one route (MaTuyenGH, from NoiNhan to NoiGiao) per vehicle type, with the
-- transport, driver and loading prices (DonGia*) and amounts (ThanhTien*).
IF OBJECT_ID(N'[dbo].[LG_DonHangVC_ITEM]') IS NULL
CREATE TABLE [dbo].[LG_DonHangVC_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [MaTuyenGH] nvarchar(50) NULL,
    [NoiNhan] nvarchar(50) NULL,
    [NoiGiao] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [DonGiaVC] decimal(18,4) NULL,
    [DonGiaTX] decimal(18,4) NULL,
    [DonGiaXN] decimal(18,4) NULL,
    [ThanhTienVC] decimal(18,4) NULL,
    [ThanhTienTX] decimal(18,4) NULL,
    [ThanhTienXN] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [SoNgayTT] int NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Dispatch orders: the order header plus the vehicle (SoXe = S00T_DauXe.MaXe), driver (TaiXe),
-- mate (PhuXe), trip dates and distance (TongKM, summed per vehicle by Logistics.UpdateSoKMLuyKe).
IF OBJECT_ID(N'[dbo].[LG_LenhDieuXe_INFO]') IS NULL
CREATE TABLE [dbo].[LG_LenhDieuXe_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayTT] datetime NULL,
    [NgayDi] datetime NULL,
    [NgayVe] datetime NULL,
    [SoNgayTT] int NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaBGVC] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [SoXe] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [TaiXe] nvarchar(50) NULL,
    [PhuXe] nvarchar(50) NULL,
    [TongKM] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TienCoc] decimal(18,4) NULL,
    [TongTienVC] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongTienPhaiTra] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(max) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[LG_LenhDieuXe_ITEM]') IS NULL
CREATE TABLE [dbo].[LG_LenhDieuXe_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [MaTuyenGH] nvarchar(50) NULL,
    [NoiNhan] nvarchar(50) NULL,
    [NoiGiao] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [DonGiaVC] decimal(18,4) NULL,
    [DonGiaTX] decimal(18,4) NULL,
    [DonGiaXN] decimal(18,4) NULL,
    [ThanhTienVC] decimal(18,4) NULL,
    [ThanhTienTX] decimal(18,4) NULL,
    [ThanhTienXN] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [SoNgayTT] int NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Costs of a dispatch order (same shape as the settlement costs below).
IF OBJECT_ID(N'[dbo].[LG_LenhDieuXe_CPHI]') IS NULL
CREATE TABLE [dbo].[LG_LenhDieuXe_CPHI] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [MaPhi] nvarchar(50) NULL,
    [TenPhi] nvarchar(250) NULL,
    [SoTien] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [IsThuHo] bit NOT NULL DEFAULT ((0)),
    [IsChiHo] bit NOT NULL DEFAULT ((0)),
    [DoiTuong] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Settlements of a dispatch order (ID1LDX/ID2LDX): trip, fuel (TongDMDau norm, TongDauTT actual
-- litres, DonGiaDau, TienDau*), costs, pass-through amounts (TongThuHo/TongChiHo) and advances.
IF OBJECT_ID(N'[dbo].[LG_QuyetToanVC_INFO]') IS NULL
CREATE TABLE [dbo].[LG_QuyetToanVC_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [ID1LDX] nvarchar(50) NULL,
    [ID2LDX] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiDHVC] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayDi] datetime NULL,
    [NgayVe] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [XeNgoai] bit NOT NULL DEFAULT ((0)),
    [NhaXe] nvarchar(50) NULL,
    [SoXe] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [TaiXe] nvarchar(50) NULL,
    [PhuXe] nvarchar(50) NULL,
    [SoCont] nvarchar(50) NULL,
    [SoMooc] nvarchar(50) NULL,
    [SoSeal] nvarchar(50) NULL,
    [SoToKhai] nvarchar(50) NULL,
    [TongKM] decimal(18,4) NULL,
    [TongDMDau] decimal(18,4) NULL,
    [TongDauTT] decimal(18,4) NULL,
    [DonGiaDau] decimal(18,4) NULL,
    [TienDauDM] decimal(18,4) NULL,
    [TienDauTT] decimal(18,4) NULL,
    [TongCuocVC] decimal(18,4) NULL,
    [TongTienTX] decimal(18,4) NULL,
    [TongTienXN] decimal(18,4) NULL,
    [TongChiPhi] decimal(18,4) NULL,
    [TongThuHo] decimal(18,4) NULL,
    [TongChiHo] decimal(18,4) NULL,
    [TongTamUng] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(max) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Settled lines, each from a dispatch order (ID1LenhDX).
IF OBJECT_ID(N'[dbo].[LG_QuyetToanVC_ITEM]') IS NULL
CREATE TABLE [dbo].[LG_QuyetToanVC_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID1LenhDX] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaTuyenGH] nvarchar(50) NULL,
    [NoiNhan] nvarchar(50) NULL,
    [NoiGiao] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [DonGiaVC] decimal(18,4) NULL,
    [DonGiaTX] decimal(18,4) NULL,
    [DonGiaXN] decimal(18,4) NULL,
    [ThanhTienVC] decimal(18,4) NULL,
    [ThanhTienTX] decimal(18,4) NULL,
    [ThanhTienXN] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Settlement costs: TongTien = SoTien + TienVAT (the form's expression); a pass-through row
-- (IsThuHo / IsChiHo, never both; empty on a row typed in the grid) names its counterpart DoiTuong; each row
-- keeps its dispatch order (ID1LenhDX) and the dates, maker and GhiNhanNo that the form's new row writes.
IF OBJECT_ID(N'[dbo].[LG_QuyetToanVC_CPHI]') IS NULL
CREATE TABLE [dbo].[LG_QuyetToanVC_CPHI] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [MaPhi] nvarchar(50) NULL,
    [TenPhi] nvarchar(250) NULL,
    [SoTien] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [IsThuHo] bit NULL DEFAULT ((0)),
    [IsChiHo] bit NULL DEFAULT ((0)),
    [DoiTuong] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [ID1LenhDX] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [NgayLap] datetime NULL,
    [MaNVLap] nvarchar(50) NULL,
    [GhiNhanNo] bit NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Document lists (BkChungTuVcLoaders / BKVanChuyen: BK_LG_DonHangVC_INFO, BK_LG_LenhDieuXe,
-- BK_LG_QuyetToanVC): one row per document with its line totals. Filters that come empty mean
-- "all"; @Huy = 1 lists the cancelled documents instead; line filters (route, places, vehicle
-- type) match when any line matches. @Type is the list kind (LG_BKType) each procedure already is.
IF OBJECT_ID(N'[dbo].[LG_GetList_DonHangVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetList_DonHangVC];
GO
CREATE PROCEDURE [dbo].[LG_GetList_DonHangVC]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTuyenGH nvarchar(50) = NULL, @NoiNhan nvarchar(50) = NULL, @NoiGiao nvarchar(50) = NULL, @LoaiXe nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL, @NhomKH nvarchar(50) = NULL, @MaKho nvarchar(50) = NULL, @MaNV nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL, @Huy nvarchar(10) = NULL,
    @Type int = 1, @LoaiCT nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*, TenKHHT = kh.TenKH_V,
        SoLuong = (SELECT SUM(i.SoLuong) FROM dbo.LG_DonHangVC_ITEM i WHERE i.ID1 = a.ID1),
        TrongLuong = (SELECT SUM(i.TrongLuong) FROM dbo.LG_DonHangVC_ITEM i WHERE i.ID1 = a.ID1),
        ThanhTienVC = (SELECT SUM(i.ThanhTienVC) FROM dbo.LG_DonHangVC_ITEM i WHERE i.ID1 = a.ID1),
        ThanhTien = (SELECT SUM(i.ThanhTien) FROM dbo.LG_DonHangVC_ITEM i WHERE i.ID1 = a.ID1)
    FROM dbo.LG_DonHangVC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, '') IN ('1', 'true', 'True') THEN 1 ELSE 0 END
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, '') = '' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, '') = '' OR a.MaKho = @MaKho)
      AND (ISNULL(@MaNV, '') = '' OR a.MaNVLap = @MaNV)
      AND (ISNULL(@NVKD, '') = '' OR a.MaNVKD = @NVKD)
      AND (ISNULL(@MaCN, '') = '' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, '') = '' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaTuyenGH, '') + ISNULL(@NoiNhan, '') + ISNULL(@NoiGiao, '') + ISNULL(@LoaiXe, '') = ''
           OR EXISTS (SELECT 1 FROM dbo.LG_DonHangVC_ITEM i WHERE i.ID1 = a.ID1
                      AND (ISNULL(@MaTuyenGH, '') = '' OR i.MaTuyenGH = @MaTuyenGH)
                      AND (ISNULL(@NoiNhan, '') = '' OR i.NoiNhan = @NoiNhan)
                      AND (ISNULL(@NoiGiao, '') = '' OR i.NoiGiao = @NoiGiao)
                      AND (ISNULL(@LoaiXe, '') = '' OR i.LoaiXe = @LoaiXe)))
    ORDER BY a.NgayHT DESC, a.ID2 DESC;
END
GO

IF OBJECT_ID(N'[dbo].[LG_GetList_LenhDieuXe]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetList_LenhDieuXe];
GO
CREATE PROCEDURE [dbo].[LG_GetList_LenhDieuXe]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTuyenGH nvarchar(50) = NULL, @NoiNhan nvarchar(50) = NULL, @NoiGiao nvarchar(50) = NULL, @LoaiXe nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL, @NhomKH nvarchar(50) = NULL, @MaKho nvarchar(50) = NULL, @MaNV nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL, @Huy nvarchar(10) = NULL,
    @Type int = 2, @LoaiCT nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*, TenKHHT = kh.TenKH_V, TenTX = tx.TenKH_V,
        SoLuong = (SELECT SUM(i.SoLuong) FROM dbo.LG_LenhDieuXe_ITEM i WHERE i.ID1 = a.ID1),
        TrongLuong = (SELECT SUM(i.TrongLuong) FROM dbo.LG_LenhDieuXe_ITEM i WHERE i.ID1 = a.ID1),
        ThanhTienVC = (SELECT SUM(i.ThanhTienVC) FROM dbo.LG_LenhDieuXe_ITEM i WHERE i.ID1 = a.ID1),
        ThanhTien = (SELECT SUM(i.ThanhTien) FROM dbo.LG_LenhDieuXe_ITEM i WHERE i.ID1 = a.ID1)
    FROM dbo.LG_LenhDieuXe_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang tx ON tx.MaKH = a.TaiXe
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, '') IN ('1', 'true', 'True') THEN 1 ELSE 0 END
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, '') = '' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, '') = '' OR a.MaKho = @MaKho)
      AND (ISNULL(@MaNV, '') = '' OR a.MaNVLap = @MaNV)
      AND (ISNULL(@NVKD, '') = '' OR a.MaNVKD = @NVKD)
      AND (ISNULL(@MaCN, '') = '' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, '') = '' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@LoaiXe, '') = '' OR a.LoaiXe = @LoaiXe
           OR EXISTS (SELECT 1 FROM dbo.LG_LenhDieuXe_ITEM i WHERE i.ID1 = a.ID1 AND i.LoaiXe = @LoaiXe))
      AND (ISNULL(@MaTuyenGH, '') + ISNULL(@NoiNhan, '') + ISNULL(@NoiGiao, '') = ''
           OR EXISTS (SELECT 1 FROM dbo.LG_LenhDieuXe_ITEM i WHERE i.ID1 = a.ID1
                      AND (ISNULL(@MaTuyenGH, '') = '' OR i.MaTuyenGH = @MaTuyenGH)
                      AND (ISNULL(@NoiNhan, '') = '' OR i.NoiNhan = @NoiNhan)
                      AND (ISNULL(@NoiGiao, '') = '' OR i.NoiGiao = @NoiGiao)))
    ORDER BY a.NgayHT DESC, a.ID2 DESC;
END
GO

IF OBJECT_ID(N'[dbo].[LG_GetList_QuyetToanVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetList_QuyetToanVC];
GO
CREATE PROCEDURE [dbo].[LG_GetList_QuyetToanVC]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTuyenGH nvarchar(50) = NULL, @NoiNhan nvarchar(50) = NULL, @NoiGiao nvarchar(50) = NULL, @LoaiXe nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL, @NhomKH nvarchar(50) = NULL, @MaKho nvarchar(50) = NULL, @MaNV nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL, @Huy nvarchar(10) = NULL,
    @Type int = 3, @LoaiCT nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*, TenKHHT = kh.TenKH_V, TenTX = tx.TenKH_V,
        SoLuong = (SELECT SUM(i.SoLuong) FROM dbo.LG_QuyetToanVC_ITEM i WHERE i.ID1 = a.ID1),
        TrongLuong = (SELECT SUM(i.TrongLuong) FROM dbo.LG_QuyetToanVC_ITEM i WHERE i.ID1 = a.ID1),
        ThanhTienVC = (SELECT SUM(i.ThanhTienVC) FROM dbo.LG_QuyetToanVC_ITEM i WHERE i.ID1 = a.ID1),
        ThanhTien = (SELECT SUM(i.ThanhTien) FROM dbo.LG_QuyetToanVC_ITEM i WHERE i.ID1 = a.ID1)
    FROM dbo.LG_QuyetToanVC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang tx ON tx.MaKH = a.TaiXe
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, '') IN ('1', 'true', 'True') THEN 1 ELSE 0 END
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, '') = '' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, '') = '' OR a.MaKho = @MaKho)
      AND (ISNULL(@MaNV, '') = '' OR a.MaNVLap = @MaNV)
      AND (ISNULL(@MaCN, '') = '' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, '') = '' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@LoaiCT, '') = '' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@LoaiXe, '') = '' OR a.LoaiXe = @LoaiXe
           OR EXISTS (SELECT 1 FROM dbo.LG_QuyetToanVC_ITEM i WHERE i.ID1 = a.ID1 AND i.LoaiXe = @LoaiXe))
      AND (ISNULL(@MaTuyenGH, '') + ISNULL(@NoiNhan, '') + ISNULL(@NoiGiao, '') = ''
           OR EXISTS (SELECT 1 FROM dbo.LG_QuyetToanVC_ITEM i WHERE i.ID1 = a.ID1
                      AND (ISNULL(@MaTuyenGH, '') = '' OR i.MaTuyenGH = @MaTuyenGH)
                      AND (ISNULL(@NoiNhan, '') = '' OR i.NoiNhan = @NoiNhan)
                      AND (ISNULL(@NoiGiao, '') = '' OR i.NoiGiao = @NoiGiao)))
    ORDER BY a.NgayHT DESC, a.ID2 DESC;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Glass production orders (LenhSXKinhRepository): the order (S06T_LSXKinh, from a sales invoice
-- ID1HD; TrangThai 0 new ... 9 cancelled), its lines (_Dong: one glass size per line, SoTam
-- panes of M2Tam m2 each, and the stages it needs), its panes (_Tam: one row per pane with the
-- state of each stage TT_* 0 waiting, 1/2 in progress/done, 9 skipped; DaVo = broken) and the
-- stage change log (_NhatKy).
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[S06T_LSXKinh]') IS NULL
CREATE TABLE [dbo].[S06T_LSXKinh] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SoLenh] nvarchar(50) NULL,
    [NgayLenh] datetime NULL,
    [ID1HD] nvarchar(50) NULL,
    [SoHD] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [CongTrinh] nvarchar(250) NULL,
    [NgayGiao] datetime NULL,
    [UuTien] tinyint NULL,
    [TrangThai] tinyint NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(max) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_LSXKinh_Dong]') IS NULL
CREATE TABLE [dbo].[S06T_LSXKinh_Dong] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LenhID] bigint NOT NULL,
    [STT] int NULL,
    [IDItemHD] bigint NULL,
    [MaHang] nvarchar(50) NULL,
    [TenHang] nvarchar(250) NULL,
    [DoDai] float NULL,
    [DoRong] float NULL,
    [DoDay] float NULL,
    [SoTam] int NULL,
    [M2Tam] float NULL,
    [LoaiGC] nvarchar(50) NULL,
    [CongDoanSX] nvarchar(250) NULL,
    [CanMai] bit NULL,
    [CanKhoan] bit NULL,
    [CanToi] bit NULL,
    [ViTriLap] nvarchar(250) NULL,
    [GhiChu] nvarchar(250) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_LSXKinh_Tam]') IS NULL
CREATE TABLE [dbo].[S06T_LSXKinh_Tam] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaTam] nvarchar(50) NULL,
    [LenhID] bigint NOT NULL,
    [DongID] bigint NOT NULL,
    [STT] int NULL,
    [MaHang] nvarchar(50) NULL,
    [DoDai] float NULL,
    [DoRong] float NULL,
    [M2] float NULL,
    [TT_Cat] tinyint NOT NULL DEFAULT ((0)),
    [TT_Mai] tinyint NOT NULL DEFAULT ((0)),
    [TT_Khoan] tinyint NOT NULL DEFAULT ((0)),
    [TT_Toi] tinyint NOT NULL DEFAULT ((0)),
    [TT_DongKien] tinyint NOT NULL DEFAULT ((0)),
    [TamGocID] bigint NULL,
    [SoPhieuCat] nvarchar(50) NULL,
    [SoLanInTem] int NOT NULL DEFAULT ((0)),
    [NgayInTem] datetime NULL,
    [DaVo] bit NOT NULL DEFAULT ((0)),
    [PhieuVo] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [NgayTao] datetime NULL
);
GO

-- Nguon 'TAY' = set by hand on the order screen.
IF OBJECT_ID(N'[dbo].[S06T_LSXKinh_NhatKy]') IS NULL
CREATE TABLE [dbo].[S06T_LSXKinh_NhatKy] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TamID] bigint NULL,
    [MaCD] varchar(50) NULL,
    [TrangThaiCu] tinyint NULL,
    [TrangThaiMoi] tinyint NULL,
    [Nguon] nvarchar(50) NULL,
    [NguoiDung] nvarchar(50) NULL,
    [ThoiGian] datetime NOT NULL DEFAULT (getdate())
);
GO

-- Discount rate per VIP card type (S07F_KhaiBaoMucChietKhau; one row per MaLoaiThe) for the points
-- TuGiaTri..DenGiaTri, which the card screen (S07F_TheVip) picks by a card's points.
IF OBJECT_ID(N'[dbo].[S07T_KhaiBaoMucChietKhau]') IS NULL
CREATE TABLE [dbo].[S07T_KhaiBaoMucChietKhau] (
    [MaLoaiThe] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoaiThe] nvarchar(250) NULL,
    [ChietKhau] decimal(18,4) NULL,
    [TuGiaTri] decimal(18,4) NULL,
    [DenGiaTri] decimal(18,4) NULL
);
GO

-- Fiscal periods (BkKyTaiChinhLoader, AD_KyTaiChinh): the months of S10T_KhoaSoCT, newest first.
IF OBJECT_ID(N'[dbo].[AD_GetList_KyTaiChinh]') IS NOT NULL DROP PROCEDURE [dbo].[AD_GetList_KyTaiChinh];
GO
CREATE PROCEDURE [dbo].[AD_GetList_KyTaiChinh]
AS
BEGIN
    SELECT a.ID, a.Nam, a.Thang, a.MaKy, a.LoaiKy, a.TuNgay, a.DenNgay, a.KhoaSo, a.NgayLap
    FROM dbo.S10T_KhoaSoCT a
    ORDER BY a.Nam DESC, a.Thang DESC;
END
GO

-- Freight price lists (LG_BangGiaVC over LG_DmRecordView; Logistics.DeleteBangGia sets Huy) and their
-- lines (the S00T_SalesPoliciesLines catalog opened from the list, keyed by PolicyID; route, vehicle
-- type, the customers it applies to, and the freight, driver and loading prices that the order lines'
-- DonGiaVC / DonGiaTX / DonGiaXN take). FrmSalesPolicy edits both tables.
IF OBJECT_ID(N'[dbo].[S00T_SalesPolicies]') IS NULL
CREATE TABLE [dbo].[S00T_SalesPolicies] (
    [PolicyID] nvarchar(50) NOT NULL PRIMARY KEY,
    [PolicyName] nvarchar(250) NULL,
    [FromDate] datetime NULL,
    [ToDate] datetime NULL,
    [GhiChu] nvarchar(500) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S00T_SalesPoliciesLines]') IS NULL
CREATE TABLE [dbo].[S00T_SalesPoliciesLines] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PolicyID] nvarchar(50) NULL,
    [MaTuyenGH] nvarchar(50) NULL,
    [MaLoaiXe] nvarchar(50) NULL,
    [CustSelect] nvarchar(max) NULL,
    [DonGiaVC] decimal(18,4) NULL,
    [DonGiaTX] decimal(18,4) NULL,
    [DonGiaXN] decimal(18,4) NULL
);
GO
