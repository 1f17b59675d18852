-- HR, payroll and CRM tables of the CNCustom module, with their procedures. Columns come from the
-- program's own SQL and row reads: EvteRo.Crm.NhanSu (NhanSuRepository, HopDongRepository,
-- QuyetDinhRepository, ChiTraRepository, LuongRepository, ChamCongRepository, TonPhepRepository,
-- QuyetToanRepository, ToKhaiRepository, NguoiPhuThuocRepository, TongQuanNhanSuRepository, the
-- Dm*Loader catalogs, S13F_NgayLe, the NS_* lists and reports), EvteRo.Crm (S12_TaskCongViec,
-- S12F_PhanCongViec, S12F_TaskSingle, TaskCongViecRepository, PhanCongVienEntity, CRM_* lists) and
-- GoogleDriveRepository. Money and rates are decimal(18,4); codes nvarchar(50).

-- Tax brackets (DmBieuThueTNCNLoader, LuongRepository.BieuThue). ApDungTuKy = year*100 + month from
-- which the table applies; the newest period <= the pay period is used.
IF OBJECT_ID(N'[dbo].[S13T_BieuThueTNCN]') IS NULL
CREATE TABLE [dbo].[S13T_BieuThueTNCN] (
    [ApDungTuKy] int NOT NULL,
    [Bac] int NOT NULL,
    [TuThuNhap] decimal(18,4) NULL,
    [DenThuNhap] decimal(18,4) NULL,
    [ThueSuat] decimal(18,4) NULL,
    PRIMARY KEY ([ApDungTuKy], [Bac])
);
GO

-- Attendance symbols (DmKyHieuCongLoader, ChamCongRepository.LoadKyHieu, LookupNsKyHieuCong).
IF OBJECT_ID(N'[dbo].[S13T_KyHieuCong]') IS NULL
CREATE TABLE [dbo].[S13T_KyHieuCong] (
    [KyHieu] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenKyHieu] nvarchar(250) NULL,
    [Nhom] nvarchar(50) NULL,
    [SoCong] decimal(18,4) NULL,
    [CongHuongLuong] decimal(18,4) NULL,
    [SoNgayPhep] decimal(18,4) NULL,
    [MauNen] nvarchar(50) NULL,
    [STT] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Salary items: allowances (PC) and deductions (KT) (DmKhoanLuongLoader).
IF OBJECT_ID(N'[dbo].[S13T_KhoanLuong]') IS NULL
CREATE TABLE [dbo].[S13T_KhoanLuong] (
    [MaKhoan] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenKhoan] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [TheoCong] bit NOT NULL DEFAULT ((0)),
    [ChiuThue] bit NOT NULL DEFAULT ((1)),
    [TinhBH] bit NOT NULL DEFAULT ((0)),
    [SoTienMacDinh] decimal(18,4) NULL,
    [STT] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Contract types (DmLoaiHopDongLoader, HopDongRepository.LoadLoai). DonViThoiHan: unit of the terms.
IF OBJECT_ID(N'[dbo].[S13T_LoaiHopDong]') IS NULL
CREATE TABLE [dbo].[S13T_LoaiHopDong] (
    [MaLoai] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoai] nvarchar(250) NULL,
    [LaHDLD] bit NOT NULL DEFAULT ((1)),
    [LaThuViec] bit NOT NULL DEFAULT ((0)),
    [CoThoiHan] bit NOT NULL DEFAULT ((1)),
    [DonViThoiHan] nvarchar(10) NULL,
    [ThoiHanMacDinh] int NULL,
    [ThoiHanToiDa] int NULL,
    [MacDinhDongBH] bit NOT NULL DEFAULT ((0)),
    [MacDinhKhauTru10] bit NOT NULL DEFAULT ((0)),
    [MauWord] nvarchar(500) NULL,
    [STT] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Decision types (DmLoaiQuyetDinhLoader, QuyetDinhRepository.LoadLoai, LookupNsLoaiQuyetDinh).
IF OBJECT_ID(N'[dbo].[S13T_LoaiQuyetDinh]') IS NULL
CREATE TABLE [dbo].[S13T_LoaiQuyetDinh] (
    [MaLoai] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoai] nvarchar(250) NULL,
    [Nhom] nvarchar(50) NULL,
    [TieuDe] nvarchar(250) NULL,
    [DoiLuong] bit NOT NULL DEFAULT ((0)),
    [DoiChucVu] bit NOT NULL DEFAULT ((0)),
    [DoiBoPhan] bit NOT NULL DEFAULT ((0)),
    [CoThoiHan] bit NOT NULL DEFAULT ((0)),
    [PhatSinhTien] bit NOT NULL DEFAULT ((0)),
    [MauWord] nvarchar(500) NULL,
    [STT] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Public holidays (S13F_NgayLe, ChamCongRepository.LoadNgayLe): one row per date.
IF OBJECT_ID(N'[dbo].[S13T_NgayLe]') IS NULL
CREATE TABLE [dbo].[S13T_NgayLe] (
    [Ngay] date NOT NULL PRIMARY KEY,
    [TenNgayLe] nvarchar(250) NULL,
    [GhiChu] nvarchar(500) NULL
);
GO

-- HR record of an employee; the name, department and ID card stay in S00T_KhachHang (NhanSuRepository).
-- TrangThai: DL working, NV left, ... (list NS_TrangThaiNV).
IF OBJECT_ID(N'[dbo].[S13T_HoSoNhanSu]') IS NULL
CREATE TABLE [dbo].[S13T_HoSoNhanSu] (
    [MaNV] nvarchar(50) NOT NULL PRIMARY KEY,
    [GioiTinh] nvarchar(10) NULL,
    [ChucVu] nvarchar(250) NULL,
    [TrangThai] nvarchar(10) NULL,
    [NgayVaoLam] date NULL,
    [NgayChinhThuc] date NULL,
    [NgayNghiViec] date NULL,
    [LoaiHopDong] nvarchar(50) NULL,
    [SoHopDong] nvarchar(50) NULL,
    [NgayHetHanHD] date NULL,
    [LuongCoBan] decimal(18,4) NULL,
    [LuongDongBH] decimal(18,4) NULL,
    [CoDongBH] bit NOT NULL DEFAULT ((0)),
    [SoNguoiPhuThuoc] int NULL,
    [MaSoThueCN] nvarchar(50) NULL,
    [SoSoBHXH] nvarchar(50) NULL,
    [KhauTruThue10] bit NOT NULL DEFAULT ((0)),
    [SoTaiKhoan] nvarchar(50) NULL,
    [NganHang] nvarchar(250) NULL,
    [PhepNamCoDinh] decimal(18,4) NULL,
    [GhiChu] nvarchar(max) NULL,
    [CuTru] bit NULL,
    [CamKet08] bit NULL,
    [NamCamKet08] int NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Labour contracts (HopDongRepository). TrangThai: 1 in force, 3 terminated, 9 cancelled.
IF OBJECT_ID(N'[dbo].[S13T_HopDongLD]') IS NULL
CREATE TABLE [dbo].[S13T_HopDongLD] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SoHopDong] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaLoai] nvarchar(50) NULL,
    [HopDongTruocID] bigint NULL,
    [NgayKy] date NULL,
    [NgayHieuLuc] date NULL,
    [NgayHetHan] date NULL,
    [NgayKetThuc] date NULL,
    [NgayBaoTruoc] date NULL,
    [ChucVu] nvarchar(250) NULL,
    [MaBoPhan] nvarchar(50) NULL,
    [NoiLamViec] nvarchar(500) NULL,
    [CongViec] nvarchar(max) NULL,
    [ThoiGioLamViec] nvarchar(500) NULL,
    [HinhThucTraLuong] nvarchar(500) NULL,
    [LuongCoBan] decimal(18,4) NULL,
    [LuongDongBH] decimal(18,4) NULL,
    [CoDongBH] bit NOT NULL DEFAULT ((0)),
    [KhauTruThue10] bit NOT NULL DEFAULT ((0)),
    [DaiDienCongTy] nvarchar(250) NULL,
    [ChucVuDaiDien] nvarchar(250) NULL,
    [TrangThai] int NOT NULL DEFAULT ((1)),
    [LyDoZenvitiaDut] nvarchar(50) NULL,
    [GhiChuZenvitiaDut] nvarchar(500) NULL,
    [GhiChu] nvarchar(max) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S13T_HopDongLD_KhoanLuong]') IS NULL
CREATE TABLE [dbo].[S13T_HopDongLD_KhoanLuong] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [HopDongID] bigint NOT NULL,
    [MaKhoan] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL
);
GO

-- Salary items of an employee: entered by hand, or generated from a contract or a decision.
IF OBJECT_ID(N'[dbo].[S13T_NhanVienKhoanLuong]') IS NULL
CREATE TABLE [dbo].[S13T_NhanVienKhoanLuong] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaNV] nvarchar(50) NULL,
    [MaKhoan] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [TuNgay] date NULL,
    [DenNgay] date NULL,
    [GhiChu] nvarchar(500) NULL,
    [HopDongID] bigint NULL,
    [QuyetDinhID] bigint NULL
);
GO

-- HR decisions (QuyetDinhRepository). TrangThai: 0 draft, 1 issued, 9 cancelled.
IF OBJECT_ID(N'[dbo].[S13T_QuyetDinh]') IS NULL
CREATE TABLE [dbo].[S13T_QuyetDinh] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SoQD] nvarchar(50) NULL,
    [MaLoai] nvarchar(50) NULL,
    [NgayKy] date NULL,
    [NgayHieuLuc] date NULL,
    [NgayHetHieuLuc] date NULL,
    [NguoiKy] nvarchar(250) NULL,
    [ChucVuNguoiKy] nvarchar(250) NULL,
    [CanCu] nvarchar(max) NULL,
    [LyDo] nvarchar(max) NULL,
    [NoiDung] nvarchar(max) NULL,
    [HinhThucKL] nvarchar(50) NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(max) NULL,
    [NguoiBanHanh] nvarchar(50) NULL,
    [NgayBanHanh] datetime NULL,
    [NguoiHuy] nvarchar(50) NULL,
    [NgayHuy] datetime NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S13T_QuyetDinh_NhanVien]') IS NULL
CREATE TABLE [dbo].[S13T_QuyetDinh_NhanVien] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [QuyetDinhID] bigint NOT NULL,
    [MaNV] nvarchar(50) NULL,
    [ChucVuCu] nvarchar(250) NULL,
    [ChucVuMoi] nvarchar(250) NULL,
    [MaBoPhanCu] nvarchar(50) NULL,
    [MaBoPhanMoi] nvarchar(50) NULL,
    [NoiLamViecMoi] nvarchar(500) NULL,
    [LuongCoBanCu] decimal(18,4) NULL,
    [LuongCoBanMoi] decimal(18,4) NULL,
    [LuongDongBHCu] decimal(18,4) NULL,
    [LuongDongBHMoi] decimal(18,4) NULL,
    [SoTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL
);
GO

-- Salary items changed by a decision; Thoi = the item stops.
IF OBJECT_ID(N'[dbo].[S13T_QuyetDinh_KhoanLuong]') IS NULL
CREATE TABLE [dbo].[S13T_QuyetDinh_KhoanLuong] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [QuyetDinhID] bigint NOT NULL,
    [MaKhoan] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [Thoi] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL
);
GO

-- One-off amounts of a pay month (bonus/fine of a decision).
IF OBJECT_ID(N'[dbo].[S13T_KhoanPhatSinh]') IS NULL
CREATE TABLE [dbo].[S13T_KhoanPhatSinh] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NULL,
    [Thang] int NULL,
    [MaNV] nvarchar(50) NULL,
    [MaKhoan] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [QuyetDinhID] bigint NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Attendance period (ChamCongRepository, LuongRepository). TrangThai: 0 open, 1 locked, 2 payroll closed.
IF OBJECT_ID(N'[dbo].[S13T_KyCong]') IS NULL
CREATE TABLE [dbo].[S13T_KyCong] (
    [Nam] int NOT NULL,
    [Thang] int NOT NULL,
    [CongChuan] decimal(18,4) NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [NguoiKhoa] nvarchar(50) NULL,
    [NgayKhoa] datetime NULL,
    PRIMARY KEY ([Nam], [Thang])
);
GO

-- Monthly attendance sheet: one symbol per day column D01..D31 and the totals (ChamCongRepository.GhiDong).
IF OBJECT_ID(N'[dbo].[S13T_BangCong]') IS NULL
CREATE TABLE [dbo].[S13T_BangCong] (
    [Nam] int NOT NULL,
    [Thang] int NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [D01] nvarchar(50) NULL, [D02] nvarchar(50) NULL, [D03] nvarchar(50) NULL, [D04] nvarchar(50) NULL,
    [D05] nvarchar(50) NULL, [D06] nvarchar(50) NULL, [D07] nvarchar(50) NULL, [D08] nvarchar(50) NULL,
    [D09] nvarchar(50) NULL, [D10] nvarchar(50) NULL, [D11] nvarchar(50) NULL, [D12] nvarchar(50) NULL,
    [D13] nvarchar(50) NULL, [D14] nvarchar(50) NULL, [D15] nvarchar(50) NULL, [D16] nvarchar(50) NULL,
    [D17] nvarchar(50) NULL, [D18] nvarchar(50) NULL, [D19] nvarchar(50) NULL, [D20] nvarchar(50) NULL,
    [D21] nvarchar(50) NULL, [D22] nvarchar(50) NULL, [D23] nvarchar(50) NULL, [D24] nvarchar(50) NULL,
    [D25] nvarchar(50) NULL, [D26] nvarchar(50) NULL, [D27] nvarchar(50) NULL, [D28] nvarchar(50) NULL,
    [D29] nvarchar(50) NULL, [D30] nvarchar(50) NULL, [D31] nvarchar(50) NULL,
    [CongThucTe] decimal(18,4) NULL,
    [CongPhep] decimal(18,4) NULL,
    [CongLe] decimal(18,4) NULL,
    [CongKL] decimal(18,4) NULL,
    [CongOm] decimal(18,4) NULL,
    [CongHuongLuong] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL,
    PRIMARY KEY ([Nam], [Thang], [MaNV])
);
GO

-- Attendance detail: several entries per day (half days, hours, leave requests).
IF OBJECT_ID(N'[dbo].[S13T_BangCongChiTiet]') IS NULL
CREATE TABLE [dbo].[S13T_BangCongChiTiet] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NOT NULL,
    [Thang] int NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [Ngay] date NOT NULL,
    [STT] int NULL,
    [KyHieu] nvarchar(50) NULL,
    [SoNgay] decimal(18,4) NULL,
    [SoGio] decimal(18,4) NULL,
    [Buoi] nvarchar(10) NULL,
    [DonNghiID] bigint NULL,
    [GhiChu] nvarchar(500) NULL
);
GO

-- Leave requests (ChamCongRepository, DonNghiThaoTac). TrangThai: 0 waiting, 1 approved, 2 refused.
IF OBJECT_ID(N'[dbo].[S13T_DonNghi]') IS NULL
CREATE TABLE [dbo].[S13T_DonNghi] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SoDon] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [KyHieu] nvarchar(50) NULL,
    [Buoi] nvarchar(10) NULL,
    [TuNgay] date NULL,
    [DenNgay] date NULL,
    [SoNgay] decimal(18,4) NULL,
    [LyDo] nvarchar(max) NULL,
    [NgayGui] datetime NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [NguoiDuyet] nvarchar(50) NULL,
    [NgayDuyet] datetime NULL,
    [LyDoTuChoi] nvarchar(max) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Leave balance per year (TonPhepRepository).
IF OBJECT_ID(N'[dbo].[S13T_TonPhep]') IS NULL
CREATE TABLE [dbo].[S13T_TonPhep] (
    [Nam] int NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [PhepTonDauNam] decimal(18,4) NULL,
    [PhepDieuChinh] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL,
    PRIMARY KEY ([Nam], [MaNV])
);
GO

-- Payroll (LuongRepository).
IF OBJECT_ID(N'[dbo].[S13T_BangLuong]') IS NULL
CREATE TABLE [dbo].[S13T_BangLuong] (
    [Nam] int NOT NULL,
    [Thang] int NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [LuongCoBan] decimal(18,4) NULL,
    [LuongDongBH] decimal(18,4) NULL,
    [CongChuan] decimal(18,4) NULL,
    [CongHuongLuong] decimal(18,4) NULL,
    [LuongTheoCong] decimal(18,4) NULL,
    [TongPhuCap] decimal(18,4) NULL,
    [PhuCapMienThue] decimal(18,4) NULL,
    [BHXH] decimal(18,4) NULL,
    [BHYT] decimal(18,4) NULL,
    [BHTN] decimal(18,4) NULL,
    [TongBH] decimal(18,4) NULL,
    [BHXH_CT] decimal(18,4) NULL,
    [BHYT_CT] decimal(18,4) NULL,
    [BHTN_CT] decimal(18,4) NULL,
    [SoNguoiPhuThuoc] int NULL,
    [GiamTruBanThan] decimal(18,4) NULL,
    [GiamTruPhuThuoc] decimal(18,4) NULL,
    [ThuNhapChiuThue] decimal(18,4) NULL,
    [ThuNhapTinhThue] decimal(18,4) NULL,
    [KhauTruThue10] bit NOT NULL DEFAULT ((0)),
    [ThueTNCN] decimal(18,4) NULL,
    [KhauTruCoDinh] decimal(18,4) NULL,
    [KhauTruKhac] decimal(18,4) NULL,
    [ThucLinh] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [NguoiTinh] nvarchar(50) NULL,
    [NgayTinh] datetime NULL,
    PRIMARY KEY ([Nam], [Thang], [MaNV])
);
GO

IF OBJECT_ID(N'[dbo].[S13T_BangLuongChiTiet]') IS NULL
CREATE TABLE [dbo].[S13T_BangLuongChiTiet] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Nam] int NOT NULL,
    [Thang] int NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [MaKhoan] nvarchar(50) NULL,
    [TenKhoan] nvarchar(250) NULL,
    [Loai] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [ChiuThue] bit NOT NULL DEFAULT ((0))
);
GO

-- Payouts (ChiTraRepository). Loai: L salary, ... (list NS_LoaiChiTra). TrangThai: 0 draft, 1 paid.
IF OBJECT_ID(N'[dbo].[S13T_ChiTra]') IS NULL
CREATE TABLE [dbo].[S13T_ChiTra] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SoChiTra] nvarchar(50) NULL,
    [NgayChi] date NULL,
    [Loai] nvarchar(50) NULL,
    [Nam] int NULL,
    [Thang] int NULL,
    [DienGiai] nvarchar(500) NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [NguoiGhiNhan] nvarchar(50) NULL,
    [NgayGhiNhan] datetime NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S13T_ChiTraNV]') IS NULL
CREATE TABLE [dbo].[S13T_ChiTraNV] (
    [ChiTraID] bigint NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [CuTru] bit NOT NULL DEFAULT ((1)),
    [DienKhauTru] nvarchar(50) NULL,
    [SoNguoiPhuThuoc] int NULL,
    [TyLeChi] decimal(18,4) NULL,
    [TongThuNhap] decimal(18,4) NULL,
    [ThuNhapMien] decimal(18,4) NULL,
    [ThuNhapChiuThue] decimal(18,4) NULL,
    [BaoHiem] decimal(18,4) NULL,
    [KhauTruKhac] decimal(18,4) NULL,
    [GiamTru] decimal(18,4) NULL,
    [ThuNhapTinhThue] decimal(18,4) NULL,
    [ThueKhauTru] decimal(18,4) NULL,
    [SoTienChi] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    PRIMARY KEY ([ChiTraID], [MaNV])
);
GO

-- Dependants for the family deduction (NguoiPhuThuocRepository). TuThang/DenThang: first day of the month.
IF OBJECT_ID(N'[dbo].[S13T_NguoiPhuThuoc]') IS NULL
CREATE TABLE [dbo].[S13T_NguoiPhuThuoc] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaNV] nvarchar(50) NULL,
    [HoTen] nvarchar(250) NULL,
    [NgaySinh] date NULL,
    [QuanHe] nvarchar(50) NULL,
    [MaSoThue] nvarchar(50) NULL,
    [SoCCCD] nvarchar(50) NULL,
    [QuocTich] nvarchar(50) NULL,
    [TuThang] date NULL,
    [DenThang] date NULL,
    [GhiChu] nvarchar(500) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Yearly PIT settlement (QuyetToanRepository).
IF OBJECT_ID(N'[dbo].[S13T_QuyetToanTNCN]') IS NULL
CREATE TABLE [dbo].[S13T_QuyetToanTNCN] (
    [Nam] int NOT NULL PRIMARY KEY,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [NguoiLap] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NguoiChot] nvarchar(50) NULL,
    [NgayChot] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S13T_QuyetToanTNCN_NV]') IS NULL
CREATE TABLE [dbo].[S13T_QuyetToanTNCN_NV] (
    [Nam] int NOT NULL,
    [MaNV] nvarchar(50) NOT NULL,
    [PhuLuc] nvarchar(50) NULL,
    [UyQuyen] bit NOT NULL DEFAULT ((0)),
    [CuTru] bit NOT NULL DEFAULT ((1)),
    [SoLanChi] int NULL,
    [SoThangCoTN] int NULL,
    [TongThuNhap] decimal(18,4) NULL,
    [ThuNhapChiuThue] decimal(18,4) NULL,
    [BaoHiem] decimal(18,4) NULL,
    [SoThangBanThan] int NULL,
    [GiamTruBanThan] decimal(18,4) NULL,
    [SoNguoiPhuThuoc] int NULL,
    [SoThangNPT] int NULL,
    [GiamTruNPT] decimal(18,4) NULL,
    [ThuNhapTinhThue] decimal(18,4) NULL,
    [ThueDaKhauTru] decimal(18,4) NULL,
    [ThuePhaiKhauTru] decimal(18,4) NULL,
    [ThueConPhaiNop] decimal(18,4) NULL,
    [ThueNopThua] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    PRIMARY KEY ([Nam], [MaNV])
);
GO

-- PIT returns (ToKhaiRepository). LoaiKy: month or quarter; TrangThai: 0 drafted, 1 filed.
IF OBJECT_ID(N'[dbo].[S13T_ToKhaiTNCN]') IS NULL
CREATE TABLE [dbo].[S13T_ToKhaiTNCN] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MauSo] nvarchar(50) NULL,
    [PhienBan] nvarchar(50) NULL,
    [LoaiKy] nvarchar(10) NULL,
    [Nam] int NULL,
    [Ky] int NULL,
    [LanBoSung] int NULL,
    [TuNgay] date NULL,
    [DenNgay] date NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL,
    [NguoiLap] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NguoiNop] nvarchar(50) NULL,
    [NgayNop] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S13T_ToKhaiTNCN_ChiTieu]') IS NULL
CREATE TABLE [dbo].[S13T_ToKhaiTNCN_ChiTieu] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ToKhaiID] bigint NOT NULL,
    [MaChiTieu] nvarchar(50) NULL,
    [STT] int NULL,
    [TenChiTieu] nvarchar(500) NULL,
    [DonVi] nvarchar(50) NULL,
    [GiaTri] decimal(18,4) NULL
);
GO

-- Work assignments on sales invoices (S12_TaskCongViec, S12F_PhanCongViec, TaskCongViecRepository,
-- PhanCongVienEntity). ID1/ID2/LoaiCT/NgayChungTu: the invoice; the point columns are filled by
-- CRM_TinhAllDiemCV.
IF OBJECT_ID(N'[dbo].[CRM_PhanBoCongViec]') IS NULL
CREATE TABLE [dbo].[CRM_PhanBoCongViec] (
    [RowID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayChungTu] datetime NULL,
    [MaNVPhuTrach] nvarchar(50) NULL,
    [LoaiCV] nvarchar(50) NULL,
    [CaLV] nvarchar(50) NULL,
    [TenCongViec] nvarchar(500) NULL,
    [TrangThai] nvarchar(50) NULL,
    [NgayThucHien] datetime NULL,
    [NgayHoanThanh] datetime NULL,
    [TongTien] decimal(18,4) NULL,
    [TongTienDo] decimal(18,4) NULL,
    [LuotTuTinh] int NULL,
    [TongLuotLap] int NULL,
    [HeSoDoanhThu] decimal(18,4) NULL,
    [NoiDiemLap] decimal(18,4) NULL,
    [DiemCoBan1Luot] decimal(18,4) NULL,
    [DiemCoBan] decimal(18,4) NULL,
    [HeSoVatVa] int NULL,
    [DiemThucNhan] decimal(18,4) NULL,
    [GhiChu] nvarchar(max) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL DEFAULT (getdate()),
    [UserCapNhat] nvarchar(50) NULL,
    [NgayCapNhat] datetime NULL
);
GO

-- Google Drive connection of the file manager (GoogleDriveRepository); the active row with the
-- highest ConfigID is used.
IF OBJECT_ID(N'[dbo].[S12T_GoogleDrive_Config]') IS NULL
CREATE TABLE [dbo].[S12T_GoogleDrive_Config] (
    [ConfigID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Email] nvarchar(250) NULL,
    [RefreshTokenEnc] nvarchar(max) NULL,
    [Scope] nvarchar(500) NULL,
    [RootFolderId] nvarchar(250) NULL,
    [RootFolderName] nvarchar(250) NULL,
    [IsActive] bit NOT NULL DEFAULT ((1)),
    [ConnectedAt] datetime NULL,
    [ConnectedBy] nvarchar(50) NULL,
    [LastSyncAt] datetime NULL,
    [LastSyncMachine] nvarchar(250) NULL,
    [LastSyncStatus] nvarchar(500) NULL
);
GO

-- NS_ListHoSoNhanSu: employees (S00T_KhachHang.IsNV) with their HR record. @TrangThai: a code of
-- NS_TrangThaiNV, 'CHS' = no HR record yet, empty = all.
IF OBJECT_ID(N'[dbo].[S13S_ListHoSoNhanSu]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ListHoSoNhanSu];
GO
CREATE PROCEDURE [dbo].[S13S_ListHoSoNhanSu]
    @MaBP nvarchar(50) = N'',
    @TrangThai nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT k.MaKH AS MaNV, k.TenKH_V AS TenNV, k.MaBoPhan, bp.TenBoPhan_V AS TenBoPhan,
        h.GioiTinh, h.ChucVu, ISNULL(h.TrangThai, N'CHS') AS TrangThai,
        h.NgayVaoLam, h.NgayChinhThuc, h.NgayNghiViec, h.LoaiHopDong, h.SoHopDong, h.NgayHetHanHD,
        h.LuongCoBan, h.LuongDongBH, h.CoDongBH, h.SoNguoiPhuThuoc, h.MaSoThueCN, h.SoSoBHXH,
        h.SoTaiKhoan, h.NganHang, k.SinhNhat, k.DienThoai, k.Email, k.SoCMND, h.GhiChu
    FROM dbo.S00T_KhachHang k
        LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = k.MaKH
        LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
    WHERE (k.IsNV = 1 OR h.MaNV IS NOT NULL)
        AND (ISNULL(@MaBP, N'') = N'' OR k.MaBoPhan = @MaBP)
        AND (ISNULL(@TrangThai, N'') = N'' OR ISNULL(h.TrangThai, N'CHS') = @TrangThai)
    ORDER BY k.MaBoPhan, k.MaKH;
END
GO

-- NS_ListHopDong: contracts taking effect in the period. @TinhTrang (list NS_TrangThaiHD): 0 not yet
-- in force, 1 in force, 2 expired, 3 terminated, 9 cancelled; empty = all.
IF OBJECT_ID(N'[dbo].[S13S_ListHopDong]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ListHopDong];
GO
CREATE PROCEDURE [dbo].[S13S_ListHopDong]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @TinhTrang nvarchar(50) = N'',
    @MaLoai nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaNV nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @HomNay date = CONVERT(date, GETDATE());
    SELECT * FROM (
        SELECT h.ID, h.SoHopDong, h.MaNV, k.TenKH_V AS TenNV, ISNULL(h.MaBoPhan, k.MaBoPhan) AS MaBoPhan,
            bp.TenBoPhan_V AS TenBoPhan, h.MaLoai, l.TenLoai, h.NgayKy, h.NgayHieuLuc, h.NgayHetHan, h.NgayKetThuc,
            h.ChucVu, h.LuongCoBan, h.LuongDongBH, h.CoDongBH, h.KhauTruThue10, tr.SoHopDong AS HopDongTruoc,
            h.TrangThai,
            TinhTrang = CASE WHEN h.TrangThai IN (3, 9) THEN CONVERT(nvarchar(10), h.TrangThai)
                WHEN h.NgayHieuLuc > @HomNay THEN N'0'
                WHEN ISNULL(h.NgayKetThuc, h.NgayHetHan) IS NULL OR ISNULL(h.NgayKetThuc, h.NgayHetHan) >= @HomNay THEN N'1'
                ELSE N'2' END,
            TenTinhTrang = CASE h.TrangThai WHEN 9 THEN N'Đã hủy' WHEN 3 THEN N'Đã chấm dứt'
                ELSE CASE WHEN h.NgayHieuLuc > @HomNay THEN N'Chưa hiệu lực'
                    WHEN ISNULL(h.NgayKetThuc, h.NgayHetHan) IS NULL OR ISNULL(h.NgayKetThuc, h.NgayHetHan) >= @HomNay THEN N'Đang hiệu lực'
                    ELSE N'Đã kết thúc' END END,
            h.GhiChu, h.NguoiTao, h.NgayTao
        FROM dbo.S13T_HopDongLD h
            LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = h.MaNV
            LEFT JOIN dbo.S13T_LoaiHopDong l ON l.MaLoai = h.MaLoai
            LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = ISNULL(h.MaBoPhan, k.MaBoPhan)
            LEFT JOIN dbo.S13T_HopDongLD tr ON tr.ID = h.HopDongTruocID
        WHERE (@TuNgay IS NULL OR h.NgayHieuLuc >= CONVERT(date, @TuNgay))
            AND (@DenNgay IS NULL OR h.NgayHieuLuc <= CONVERT(date, @DenNgay))
            AND (ISNULL(@MaLoai, N'') = N'' OR h.MaLoai = @MaLoai)
            AND (ISNULL(@MaNV, N'') = N'' OR h.MaNV = @MaNV)
    ) x
    WHERE (ISNULL(@TinhTrang, N'') = N'' OR x.TinhTrang = @TinhTrang)
        AND (ISNULL(@MaBP, N'') = N'' OR x.MaBoPhan = @MaBP)
    ORDER BY x.NgayHieuLuc DESC, x.ID DESC;
END
GO

-- NS_ListQuyetDinh: decisions effective in the period, one row per decision and employee.
-- @TrangThai: -1 all, 0 draft, 1 issued, 9 cancelled.
IF OBJECT_ID(N'[dbo].[S13S_ListQuyetDinh]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ListQuyetDinh];
GO
CREATE PROCEDURE [dbo].[S13S_ListQuyetDinh]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @TrangThai int = -1,
    @MaLoai nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaNV nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT q.ID, q.SoQD, q.MaLoai, l.TenLoai, q.NgayKy, q.NgayHieuLuc, q.NgayHetHieuLuc,
        n.MaNV, k.TenKH_V AS TenNV, k.MaBoPhan, bp.TenBoPhan_V AS TenBoPhan,
        n.ChucVuCu, n.ChucVuMoi, n.MaBoPhanCu, n.MaBoPhanMoi, n.LuongCoBanCu, n.LuongCoBanMoi, n.SoTien,
        q.HinhThucKL, q.LyDo, q.NguoiKy, TrangThai = CONVERT(int, q.TrangThai),
        TenTrangThai = CASE q.TrangThai WHEN 0 THEN N'Nháp' WHEN 9 THEN N'Đã hủy' ELSE N'Đã ban hành' END,
        q.GhiChu, q.NguoiTao, q.NgayTao
    FROM dbo.S13T_QuyetDinh q
        LEFT JOIN dbo.S13T_QuyetDinh_NhanVien n ON n.QuyetDinhID = q.ID
        LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = n.MaNV
        LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
        LEFT JOIN dbo.S13T_LoaiQuyetDinh l ON l.MaLoai = q.MaLoai
    WHERE (@TuNgay IS NULL OR q.NgayHieuLuc >= CONVERT(date, @TuNgay))
        AND (@DenNgay IS NULL OR q.NgayHieuLuc <= CONVERT(date, @DenNgay))
        AND (ISNULL(@TrangThai, -1) = -1 OR q.TrangThai = @TrangThai)
        AND (ISNULL(@MaLoai, N'') = N'' OR q.MaLoai = @MaLoai)
        AND (ISNULL(@MaBP, N'') = N'' OR k.MaBoPhan = @MaBP)
        AND (ISNULL(@MaNV, N'') = N'' OR n.MaNV = @MaNV)
    ORDER BY q.NgayHieuLuc DESC, q.ID DESC, n.MaNV;
END
GO

-- NS_ListDonNghi: leave requests overlapping the period. @TrangThai: -1 all, 0 waiting, 1 approved, 2 refused.
IF OBJECT_ID(N'[dbo].[S13S_ListDonNghi]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ListDonNghi];
GO
CREATE PROCEDURE [dbo].[S13S_ListDonNghi]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @TrangThai int = -1,
    @KyHieu nvarchar(50) = N'',
    @MaNV nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT d.ID, d.SoDon, d.MaNV, k.TenKH_V AS TenNV, k.MaBoPhan, bp.TenBoPhan_V AS TenBoPhan,
        d.KyHieu, TenLoai = ISNULL(kh.TenKyHieu, d.KyHieu), d.Buoi, d.TuNgay, d.DenNgay, d.SoNgay, d.LyDo, d.NgayGui,
        TrangThai = CONVERT(int, d.TrangThai),
        TenTrangThai = CASE d.TrangThai WHEN 0 THEN N'Chờ duyệt' WHEN 1 THEN N'Đã duyệt' WHEN 2 THEN N'Từ chối' ELSE N'' END,
        d.NguoiDuyet, d.NgayDuyet, d.LyDoTuChoi, d.NguoiTao, d.NgayTao
    FROM dbo.S13T_DonNghi d
        LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = d.MaNV
        LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
        LEFT JOIN dbo.S13T_KyHieuCong kh ON kh.KyHieu = d.KyHieu
    WHERE (@DenNgay IS NULL OR d.TuNgay <= CONVERT(date, @DenNgay))
        AND (@TuNgay IS NULL OR d.DenNgay >= CONVERT(date, @TuNgay))
        AND (ISNULL(@TrangThai, -1) = -1 OR d.TrangThai = @TrangThai)
        AND (ISNULL(@KyHieu, N'') = N'' OR d.KyHieu = @KyHieu)
        AND (ISNULL(@MaNV, N'') = N'' OR d.MaNV = @MaNV)
    ORDER BY d.TuNgay DESC, d.ID DESC;
END
GO

-- NS_ListChiTra: payouts dated in the period with their totals. @TrangThai: -1 all, 0 draft, 1 paid;
-- @MaNV keeps the payouts that pay this employee.
IF OBJECT_ID(N'[dbo].[S13S_ListChiTra]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ListChiTra];
GO
CREATE PROCEDURE [dbo].[S13S_ListChiTra]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @Loai nvarchar(50) = N'',
    @TrangThai int = -1,
    @MaNV nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT t.ID, t.SoChiTra, t.NgayChi, t.Loai, t.Nam, t.Thang, t.DienGiai,
        TrangThai = CONVERT(int, t.TrangThai),
        TenTrangThai = CASE t.TrangThai WHEN 1 THEN N'Đã chi' ELSE N'Nháp' END,
        SoNV = (SELECT COUNT(*) FROM dbo.S13T_ChiTraNV c WHERE c.ChiTraID = t.ID),
        TongThuNhap = (SELECT SUM(c.TongThuNhap) FROM dbo.S13T_ChiTraNV c WHERE c.ChiTraID = t.ID),
        ThueKhauTru = (SELECT SUM(c.ThueKhauTru) FROM dbo.S13T_ChiTraNV c WHERE c.ChiTraID = t.ID),
        SoTienChi = (SELECT SUM(c.SoTienChi) FROM dbo.S13T_ChiTraNV c WHERE c.ChiTraID = t.ID),
        t.NguoiGhiNhan, t.NgayGhiNhan, t.NguoiTao, t.NgayTao
    FROM dbo.S13T_ChiTra t
    WHERE (@TuNgay IS NULL OR t.NgayChi >= CONVERT(date, @TuNgay))
        AND (@DenNgay IS NULL OR t.NgayChi <= CONVERT(date, @DenNgay))
        AND (ISNULL(@Loai, N'') = N'' OR t.Loai = @Loai)
        AND (ISNULL(@TrangThai, -1) = -1 OR t.TrangThai = @TrangThai)
        AND (ISNULL(@MaNV, N'') = N'' OR EXISTS (SELECT 1 FROM dbo.S13T_ChiTraNV c WHERE c.ChiTraID = t.ID AND c.MaNV = @MaNV))
    ORDER BY t.NgayChi DESC, t.ID DESC;
END
GO

-- NS_ThueTNCN_CaNhan: PIT withheld per employee and payout in the period. @ChiDaChi: 1 paid payouts
-- only, 0 drafts too. ID = the payout (opens S13F_ChiTra).
IF OBJECT_ID(N'[dbo].[S13S_ThueTNCN_CaNhan]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ThueTNCN_CaNhan];
GO
CREATE PROCEDURE [dbo].[S13S_ThueTNCN_CaNhan]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaBP nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @ChiDaChi int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SELECT t.ID, t.SoChiTra, t.NgayChi, t.Loai, t.Nam, t.Thang, c.MaNV, k.TenKH_V AS TenNV, k.MaBoPhan,
        bp.TenBoPhan_V AS TenBoPhan, h.MaSoThueCN, c.CuTru, c.DienKhauTru, c.SoNguoiPhuThuoc, c.TyLeChi,
        c.TongThuNhap, c.ThuNhapMien, c.ThuNhapChiuThue, c.BaoHiem, c.KhauTruKhac, c.GiamTru,
        c.ThuNhapTinhThue, c.ThueKhauTru, c.SoTienChi, TrangThai = CONVERT(int, t.TrangThai), c.GhiChu
    FROM dbo.S13T_ChiTraNV c
        INNER JOIN dbo.S13T_ChiTra t ON t.ID = c.ChiTraID
        LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaNV
        LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = k.MaBoPhan
        LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = c.MaNV
    WHERE (@TuNgay IS NULL OR t.NgayChi >= CONVERT(date, @TuNgay))
        AND (@DenNgay IS NULL OR t.NgayChi <= CONVERT(date, @DenNgay))
        AND (ISNULL(@ChiDaChi, 1) = 0 OR t.TrangThai = 1)
        AND (ISNULL(@MaBP, N'') = N'' OR k.MaBoPhan = @MaBP)
        AND (ISNULL(@MaNV, N'') = N'' OR c.MaNV = @MaNV)
    ORDER BY c.MaNV, t.NgayChi, t.ID;
END
GO

-- NS_ThueTNCN_TongHop: PIT withheld on paid payouts of the period, grouped by @NhomTheo:
-- 1 month, 2 quarter, 3 year, 4 employee.
IF OBJECT_ID(N'[dbo].[S13S_ThueTNCN_TongHop]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_ThueTNCN_TongHop];
GO
CREATE PROCEDURE [dbo].[S13S_ThueTNCN_TongHop]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaBP nvarchar(50) = N'',
    @NhomTheo int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SELECT
        Nhom = CASE @NhomTheo
            WHEN 4 THEN c.MaNV
            WHEN 3 THEN CONVERT(nvarchar(4), YEAR(t.NgayChi))
            WHEN 2 THEN CONVERT(nvarchar(4), YEAR(t.NgayChi)) + N'-Q' + CONVERT(nvarchar(1), (MONTH(t.NgayChi) + 2) / 3)
            ELSE CONVERT(nvarchar(4), YEAR(t.NgayChi)) + N'-' + RIGHT(N'0' + CONVERT(nvarchar(2), MONTH(t.NgayChi)), 2) END,
        TenNhom = CASE @NhomTheo WHEN 4 THEN MAX(k.TenKH_V) ELSE NULL END,
        SoNV = COUNT(DISTINCT c.MaNV),
        SoLanChi = COUNT(*),
        TongThuNhap = SUM(c.TongThuNhap),
        ThuNhapMien = SUM(c.ThuNhapMien),
        ThuNhapChiuThue = SUM(c.ThuNhapChiuThue),
        BaoHiem = SUM(c.BaoHiem),
        GiamTru = SUM(c.GiamTru),
        ThuNhapTinhThue = SUM(c.ThuNhapTinhThue),
        ThueKhauTru = SUM(c.ThueKhauTru),
        SoTienChi = SUM(c.SoTienChi)
    FROM dbo.S13T_ChiTraNV c
        INNER JOIN dbo.S13T_ChiTra t ON t.ID = c.ChiTraID
        LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaNV
    WHERE t.TrangThai = 1
        AND (@TuNgay IS NULL OR t.NgayChi >= CONVERT(date, @TuNgay))
        AND (@DenNgay IS NULL OR t.NgayChi <= CONVERT(date, @DenNgay))
        AND (ISNULL(@MaBP, N'') = N'' OR k.MaBoPhan = @MaBP)
    GROUP BY CASE @NhomTheo
            WHEN 4 THEN c.MaNV
            WHEN 3 THEN CONVERT(nvarchar(4), YEAR(t.NgayChi))
            WHEN 2 THEN CONVERT(nvarchar(4), YEAR(t.NgayChi)) + N'-Q' + CONVERT(nvarchar(1), (MONTH(t.NgayChi) + 2) / 3)
            ELSE CONVERT(nvarchar(4), YEAR(t.NgayChi)) + N'-' + RIGHT(N'0' + CONVERT(nvarchar(2), MONTH(t.NgayChi)), 2) END
    ORDER BY 1;
END
GO

-- S13F_TongQuanNhanSu: the HR overview of month @Thang/@Nam, six result sets in this order (the
-- repository maps them by position): figures, head count by department, by contract kind, by length
-- of service, movement over the last 12 months, things to handle. @MaBP empty = all departments.
IF OBJECT_ID(N'[dbo].[S13S_TongQuanNhanSu]') IS NOT NULL DROP PROCEDURE [dbo].[S13S_TongQuanNhanSu];
GO
CREATE PROCEDURE [dbo].[S13S_TongQuanNhanSu]
    @Nam int,
    @Thang int,
    @MaBP nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Dau date = DATEFROMPARTS(@Nam, @Thang, 1);
    DECLARE @Cuoi date = DATEADD(DAY, -1, DATEADD(MONTH, 1, @Dau));
    DECLARE @HomNay date = CONVERT(date, GETDATE());
    DECLARE @NhacHD int = 30;
    SELECT @NhacHD = CONVERT(int, GiaTri) FROM dbo.S00T_HeThong WHERE MaTS = N'NS_NhacHetHanHD' AND ISNUMERIC(GiaTri) = 1;

    -- Employees of the chosen department with their record and current contract.
    DECLARE @NV TABLE (MaNV nvarchar(50) PRIMARY KEY, TenNV nvarchar(250), MaBoPhan nvarchar(50), GioiTinh nvarchar(10),
        NgayVao date, NgayChinhThuc date, NgayNghi date, SinhNhat datetime, CoHoSo bit, ThieuMST bit, ThieuBHXH bit, ThieuSTK bit,
        HopDongID bigint, LaThuViec bit, LaHDLD bit, CoThoiHan bit, NgayHetHan date);
    INSERT INTO @NV (MaNV, TenNV, MaBoPhan, GioiTinh, NgayVao, NgayChinhThuc, NgayNghi, SinhNhat, CoHoSo, ThieuMST, ThieuBHXH, ThieuSTK)
    SELECT k.MaKH, k.TenKH_V, k.MaBoPhan, h.GioiTinh, h.NgayVaoLam, h.NgayChinhThuc, h.NgayNghiViec, k.SinhNhat,
        CASE WHEN h.MaNV IS NULL THEN 0 ELSE 1 END,
        CASE WHEN ISNULL(h.MaSoThueCN, N'') = N'' THEN 1 ELSE 0 END,
        CASE WHEN ISNULL(h.SoSoBHXH, N'') = N'' THEN 1 ELSE 0 END,
        CASE WHEN ISNULL(h.SoTaiKhoan, N'') = N'' THEN 1 ELSE 0 END
    FROM dbo.S00T_KhachHang k
        LEFT JOIN dbo.S13T_HoSoNhanSu h ON h.MaNV = k.MaKH
    WHERE (k.IsNV = 1 OR h.MaNV IS NOT NULL)
        AND (ISNULL(@MaBP, N'') = N'' OR k.MaBoPhan = @MaBP);
    UPDATE n SET HopDongID = x.ID, LaThuViec = l.LaThuViec, LaHDLD = l.LaHDLD, CoThoiHan = l.CoThoiHan,
        NgayHetHan = ISNULL(x.NgayKetThuc, x.NgayHetHan)
    FROM @NV n
        INNER JOIN dbo.S13T_HopDongLD x ON x.ID = (SELECT TOP 1 h.ID FROM dbo.S13T_HopDongLD h
            WHERE h.MaNV = n.MaNV AND h.TrangThai <> 9 AND h.NgayHieuLuc <= @Cuoi
            ORDER BY h.NgayHieuLuc DESC, h.ID DESC)
        LEFT JOIN dbo.S13T_LoaiHopDong l ON l.MaLoai = x.MaLoai;

    -- 1. Figures.
    SELECT
        CongChuan = (SELECT CongChuan FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang),
        DangLam = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND NgayVao <= @Cuoi AND (NgayNghi IS NULL OR NgayNghi > @Cuoi)),
        DauKy = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND NgayVao < @Dau AND (NgayNghi IS NULL OR NgayNghi >= @Dau)),
        VaoKy = (SELECT COUNT(*) FROM @NV WHERE NgayVao BETWEEN @Dau AND @Cuoi),
        NghiKy = (SELECT COUNT(*) FROM @NV WHERE NgayNghi BETWEEN @Dau AND @Cuoi),
        ChinhThuc = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND NgayVao <= @Cuoi AND (NgayNghi IS NULL OR NgayNghi > @Cuoi) AND ISNULL(LaThuViec, 0) = 0 AND NgayChinhThuc <= @Cuoi),
        ThuViec = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND NgayVao <= @Cuoi AND (NgayNghi IS NULL OR NgayNghi > @Cuoi) AND (LaThuViec = 1 OR NgayChinhThuc IS NULL OR NgayChinhThuc > @Cuoi)),
        Nam = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND (NgayNghi IS NULL OR NgayNghi > @Cuoi) AND GioiTinh = N'Nam'),
        Nu = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND (NgayNghi IS NULL OR NgayNghi > @Cuoi) AND GioiTinh = N'Nu'),
        NghiPhep = (SELECT SUM(d.SoNgay) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV INNER JOIN dbo.S13T_KyHieuCong kh ON kh.KyHieu = d.KyHieu
            WHERE d.TrangThai = 1 AND d.TuNgay <= @Cuoi AND d.DenNgay >= @Dau AND ISNULL(kh.SoNgayPhep, 0) > 0),
        NghiOm = (SELECT SUM(d.SoNgay) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV INNER JOIN dbo.S13T_KyHieuCong kh ON kh.KyHieu = d.KyHieu
            WHERE d.TrangThai = 1 AND d.TuNgay <= @Cuoi AND d.DenNgay >= @Dau AND kh.Nhom = N'O'),
        NghiKL = (SELECT SUM(d.SoNgay) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV INNER JOIN dbo.S13T_KyHieuCong kh ON kh.KyHieu = d.KyHieu
            WHERE d.TrangThai = 1 AND d.TuNgay <= @Cuoi AND d.DenNgay >= @Dau AND ISNULL(kh.CongHuongLuong, 0) = 0),
        NghiHomNay = (SELECT COUNT(DISTINCT d.MaNV) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV
            WHERE d.TrangThai = 1 AND @HomNay BETWEEN d.TuNgay AND d.DenNgay),
        DonCho = (SELECT COUNT(*) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV WHERE d.TrangThai = 0),
        DonChoLauNhat = (SELECT MAX(DATEDIFF(DAY, ISNULL(d.NgayGui, d.NgayTao), GETDATE())) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV WHERE d.TrangThai = 0),
        HDSapHet = (SELECT COUNT(*) FROM @NV WHERE HopDongID IS NOT NULL AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND NgayHetHan BETWEEN @HomNay AND DATEADD(DAY, @NhacHD, @HomNay)),
        HDQuaHan = (SELECT COUNT(*) FROM @NV WHERE HopDongID IS NOT NULL AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND NgayHetHan < @HomNay),
        HDGap = (SELECT COUNT(*) FROM @NV WHERE HopDongID IS NOT NULL AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND NgayHetHan BETWEEN @HomNay AND DATEADD(DAY, 7, @HomNay)),
        SoNgayNhacHD = @NhacHD,
        SoNVCoCong = (SELECT COUNT(*) FROM dbo.S13T_BangCong b INNER JOIN @NV n ON n.MaNV = b.MaNV WHERE b.Nam = @Nam AND b.Thang = @Thang),
        KyCongTrangThai = ISNULL((SELECT TrangThai FROM dbo.S13T_KyCong WHERE Nam = @Nam AND Thang = @Thang), 0),
        SoNVCoLuong = (SELECT COUNT(*) FROM dbo.S13T_BangLuong l INNER JOIN @NV n ON n.MaNV = l.MaNV WHERE l.Nam = @Nam AND l.Thang = @Thang),
        ChiTraTrangThai = ISNULL((SELECT MIN(TrangThai) FROM dbo.S13T_ChiTra WHERE Loai = N'L' AND Nam = @Nam AND Thang = @Thang), -1),
        SoDonChuaApKy = (SELECT COUNT(*) FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV
            WHERE d.TrangThai = 1 AND d.TuNgay <= @Cuoi AND d.DenNgay >= @Dau
                AND NOT EXISTS (SELECT 1 FROM dbo.S13T_BangCongChiTiet c WHERE c.DonNghiID = d.ID)),
        ToKhaiTrangThai = ISNULL((SELECT TOP 1 TrangThai FROM dbo.S13T_ToKhaiTNCN WHERE @Dau BETWEEN TuNgay AND DenNgay ORDER BY LanBoSung DESC, ID DESC), -1),
        ToKhaiGanNhat = (SELECT TOP 1 ISNULL(LoaiKy, N'') + N' ' + CONVERT(nvarchar(10), Ky) + N'/' + CONVERT(nvarchar(10), Nam)
            FROM dbo.S13T_ToKhaiTNCN WHERE TrangThai = 1 ORDER BY DenNgay DESC, LanBoSung DESC),
        SoNVHoSoThieu = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND (ThieuMST = 1 OR ThieuBHXH = 1 OR ThieuSTK = 1)),
        ChuaHoSo = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 0),
        ThieuMST = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND ThieuMST = 1),
        ThieuBHXH = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND ThieuBHXH = 1),
        ThieuSTK = (SELECT COUNT(*) FROM @NV WHERE CoHoSo = 1 AND (NgayNghi IS NULL OR NgayNghi > @HomNay) AND ThieuSTK = 1),
        SinhNhat = (SELECT COUNT(*) FROM @NV WHERE (NgayNghi IS NULL OR NgayNghi > @HomNay) AND MONTH(SinhNhat) = @Thang),
        HDThuViec = (SELECT COUNT(*) FROM @NV WHERE (NgayNghi IS NULL OR NgayNghi > @HomNay) AND LaThuViec = 1);

    -- 2. Working head count by department.
    SELECT n.MaBoPhan, TenBoPhan = ISNULL(MAX(bp.TenBoPhan_V), n.MaBoPhan), SoNV = COUNT(*)
    FROM @NV n LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = n.MaBoPhan
    WHERE n.CoHoSo = 1 AND n.NgayVao <= @Cuoi AND (n.NgayNghi IS NULL OR n.NgayNghi > @Cuoi)
    GROUP BY n.MaBoPhan
    ORDER BY COUNT(*) DESC, n.MaBoPhan;

    -- 3. By contract kind: KXDTH open-ended, XDTH fixed-term, TV probation, TVU other (not a labour
    -- contract), CHD no contract.
    SELECT g.Nhom, g.TenNhom, SoNV = (SELECT COUNT(*) FROM @NV n
        WHERE n.CoHoSo = 1 AND n.NgayVao <= @Cuoi AND (n.NgayNghi IS NULL OR n.NgayNghi > @Cuoi)
            AND g.Nhom = CASE WHEN n.HopDongID IS NULL THEN N'CHD' WHEN n.LaThuViec = 1 THEN N'TV'
                WHEN ISNULL(n.LaHDLD, 1) = 0 THEN N'TVU' WHEN n.CoThoiHan = 1 THEN N'XDTH' ELSE N'KXDTH' END)
    FROM (SELECT 1 AS STT, N'KXDTH' AS Nhom, N'Không xác định thời hạn' AS TenNhom
          UNION ALL SELECT 2, N'XDTH', N'Xác định thời hạn'
          UNION ALL SELECT 3, N'TV', N'Thử việc'
          UNION ALL SELECT 4, N'TVU', N'Thời vụ / cộng tác'
          UNION ALL SELECT 5, N'CHD', N'Chưa có hợp đồng') g
    ORDER BY g.STT;

    -- 4. By length of service at the end of the month.
    SELECT g.TenNhom, SoNV = (SELECT COUNT(*) FROM @NV n
        WHERE n.CoHoSo = 1 AND n.NgayVao <= @Cuoi AND (n.NgayNghi IS NULL OR n.NgayNghi > @Cuoi)
            AND DATEDIFF(MONTH, n.NgayVao, @Cuoi) >= g.TuThang AND DATEDIFF(MONTH, n.NgayVao, @Cuoi) < g.DenThang)
    FROM (SELECT 1 AS STT, N'Dưới 1 năm' AS TenNhom, 0 AS TuThang, 12 AS DenThang
          UNION ALL SELECT 2, N'1 - 3 năm', 12, 36
          UNION ALL SELECT 3, N'3 - 5 năm', 36, 60
          UNION ALL SELECT 4, N'Trên 5 năm', 60, 100000) g
    ORDER BY g.STT;

    -- 5. Joiners, leavers and head count of the 12 months ending with the chosen one.
    DECLARE @BD TABLE (Nam int, Thang int, Dau date, Cuoi date);
    DECLARE @i int = 11;
    WHILE @i >= 0
    BEGIN
        INSERT INTO @BD (Nam, Thang, Dau, Cuoi)
        SELECT YEAR(DATEADD(MONTH, -@i, @Dau)), MONTH(DATEADD(MONTH, -@i, @Dau)), DATEADD(MONTH, -@i, @Dau),
            DATEADD(DAY, -1, DATEADD(MONTH, 1 - @i, @Dau));
        SET @i = @i - 1;
    END
    SELECT b.Nam, b.Thang,
        Vao = (SELECT COUNT(*) FROM @NV n WHERE n.NgayVao BETWEEN b.Dau AND b.Cuoi),
        Nghi = (SELECT COUNT(*) FROM @NV n WHERE n.NgayNghi BETWEEN b.Dau AND b.Cuoi),
        DangLam = (SELECT COUNT(*) FROM @NV n WHERE n.CoHoSo = 1 AND n.NgayVao <= b.Cuoi AND (n.NgayNghi IS NULL OR n.NgayNghi > b.Cuoi))
    FROM @BD b
    ORDER BY b.Nam, b.Thang;

    -- 6. Things to handle: HD contract ending, DON leave request waiting, NGHI on leave today,
    -- HS record incomplete, SN birthday this month. SoNgay: days left / waiting.
    SELECT x.Loai, x.RefID, x.STT, x.MaNV, n.TenNV, TenBoPhan = bp.TenBoPhan_V, x.NoiDung, x.Ngay, x.SoNgay
    FROM (
        SELECT Loai = N'HD', RefID = n.HopDongID, STT = 1, n.MaNV, NoiDung = N'Hợp đồng sắp hết hạn / quá hạn',
            Ngay = n.NgayHetHan, SoNgay = DATEDIFF(DAY, @HomNay, n.NgayHetHan)
        FROM @NV n WHERE n.HopDongID IS NOT NULL AND (n.NgayNghi IS NULL OR n.NgayNghi > @HomNay)
            AND n.NgayHetHan <= DATEADD(DAY, @NhacHD, @HomNay)
        UNION ALL
        SELECT N'DON', d.ID, 2, d.MaNV, N'Đơn nghỉ ' + ISNULL(d.SoDon, N'') + N' chờ duyệt', d.TuNgay,
            DATEDIFF(DAY, ISNULL(d.NgayGui, d.NgayTao), GETDATE())
        FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV WHERE d.TrangThai = 0
        UNION ALL
        SELECT N'NGHI', d.ID, 3, d.MaNV, N'Nghỉ hôm nay (' + d.KyHieu + N')', d.DenNgay, DATEDIFF(DAY, @HomNay, d.DenNgay)
        FROM dbo.S13T_DonNghi d INNER JOIN @NV n ON n.MaNV = d.MaNV WHERE d.TrangThai = 1 AND @HomNay BETWEEN d.TuNgay AND d.DenNgay
        UNION ALL
        SELECT N'HS', NULL, 4, n.MaNV,
            CASE WHEN n.CoHoSo = 0 THEN N'Chưa có hồ sơ nhân sự' ELSE N'Hồ sơ thiếu:'
                + (CASE WHEN n.ThieuMST = 1 THEN N' MST' ELSE N'' END)
                + (CASE WHEN n.ThieuBHXH = 1 THEN N' BHXH' ELSE N'' END)
                + (CASE WHEN n.ThieuSTK = 1 THEN N' STK' ELSE N'' END) END,
            NULL, NULL
        FROM @NV n WHERE (n.NgayNghi IS NULL OR n.NgayNghi > @HomNay)
            AND (n.CoHoSo = 0 OR n.ThieuMST = 1 OR n.ThieuBHXH = 1 OR n.ThieuSTK = 1)
        UNION ALL
        SELECT N'SN', NULL, 5, n.MaNV, N'Sinh nhật', n.SinhNhat, NULL
        FROM @NV n WHERE (n.NgayNghi IS NULL OR n.NgayNghi > @HomNay) AND MONTH(n.SinhNhat) = @Thang
    ) x
        INNER JOIN @NV n ON n.MaNV = x.MaNV
        LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = n.MaBoPhan
    ORDER BY x.STT, x.Ngay, x.MaNV;
END
GO

-- Revenue coefficient of an amount from the HSDoanhThu rows of S00T_DMChung, as
-- PhanCongVienEntity.TinhHeSoDoanhThu: the first bracket (by TuDoanhSo) holding the amount gives its
-- HeSo, except the last bracket; from the last bracket on, its HeSo plus one per 10,000,000 above
-- 70,000,000 (truncated toward zero). No brackets: 0.
IF OBJECT_ID(N'[dbo].[CRM_HeSoDoanhThu]') IS NOT NULL DROP FUNCTION [dbo].[CRM_HeSoDoanhThu];
GO
CREATE FUNCTION [dbo].[CRM_HeSoDoanhThu] (@TongTien decimal(18,4))
RETURNS int
AS
BEGIN
    DECLARE @CuoiTu decimal(18,4), @CuoiHeSo int, @TimTu decimal(18,4), @TimHeSo int;
    SELECT TOP 1 @CuoiTu = TuDoanhSo, @CuoiHeSo = HeSo FROM dbo.S00T_DMChung
    WHERE PhanLoai = 'HSDoanhThu' AND Huy = 0 ORDER BY TuDoanhSo DESC;
    IF @CuoiHeSo IS NULL RETURN 0;
    SELECT TOP 1 @TimTu = TuDoanhSo, @TimHeSo = HeSo FROM dbo.S00T_DMChung
    WHERE PhanLoai = 'HSDoanhThu' AND Huy = 0 AND @TongTien >= TuDoanhSo AND @TongTien <= DenDoanhSo
    ORDER BY TuDoanhSo;
    IF @TimHeSo IS NOT NULL AND @TimTu < @CuoiTu RETURN @TimHeSo;
    RETURN @CuoiHeSo + CONVERT(int, (@TongTien - 70000000) / 10000000);
END
GO

-- Points of the work assignments of one sales invoice (S12_TaskCongViec, S12F_PhanCongViec,
-- CRM_ListPhanBoCongViec, TaskCongViecRepository), the rules of PhanCongVienEntity.TinhDiemRow:
-- assembly jobs (cboLoaiCV rows flagged GhiSo) count 2 turns on shift SC, else 1; the invoice's
-- assembly points (20 per revenue coefficient, 5 for DoSX) are shared over the assembly turns; other
-- jobs get 1 point; a status flagged GhiSo in cboTrangThaiPBCV (an error) gets 0, else the points plus
-- HeSoVatVa. @Type 0 recalculates and stores; @Type 1 returns the invoice summary row.
-- @LoaiCV not empty limits the recalculation to that job type.
IF OBJECT_ID(N'[dbo].[CRM_TinhAllDiemCV]') IS NOT NULL DROP PROCEDURE [dbo].[CRM_TinhAllDiemCV];
GO
CREATE PROCEDURE [dbo].[CRM_TinhAllDiemCV]
    @ID1 nvarchar(50),
    @LoaiCV nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF ISNULL(@Type, 0) = 1
    BEGIN
        SELECT i.ID1, i.ID2, NgayChungTu = i.NgayLap, i.TenKH, i.DcGiaoHang, i.TongTien, i.LoaiCT,
            HeSoDoanhThu = dbo.CRM_HeSoDoanhThu(ISNULL(i.TongTien, 0)),
            NoiDiemLap = 20 * dbo.CRM_HeSoDoanhThu(ISNULL(i.TongTien, 0)),
            TongLuotLap = (SELECT ISNULL(SUM(p.LuotTuTinh), 0) FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1 AND p.LoaiCV = 'LAP'),
            TongLuotDo = (SELECT COUNT(*) FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1 AND p.LoaiCV = 'DO'),
            TongTienDo = (SELECT SUM(p.TongTienDo) FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1 AND p.LoaiCV = 'DO')
        FROM dbo.S04T_HOADONBAN_INFO i
        WHERE i.ID1 = @ID1;
        RETURN;
    END

    DECLARE @TongLuotLap int;
    SELECT @TongLuotLap = ISNULL(SUM(LuotTuTinh), 0) FROM dbo.CRM_PhanBoCongViec WHERE ID1 = @ID1 AND LoaiCV = 'LAP';

    DECLARE @RowID bigint = 0, @CaLV nvarchar(50), @Loai nvarchar(50), @TrangThai nvarchar(50),
        @TongTien decimal(18,4), @HeSoVatVa int, @LaLap bit, @Luot int, @HeSo int, @NoiDiem int,
        @Diem1Luot decimal(18,4), @DiemCoBan decimal(18,4), @DiemThucNhan decimal(18,4);
    WHILE 1 = 1
    BEGIN
        SET @CaLV = NULL;
        SELECT TOP 1 @RowID = RowID, @CaLV = CaLV, @Loai = LoaiCV, @TrangThai = TrangThai,
            @TongTien = ISNULL(TongTien, 0), @HeSoVatVa = ISNULL(HeSoVatVa, 0)
        FROM dbo.CRM_PhanBoCongViec
        WHERE ID1 = @ID1 AND RowID > @RowID AND (ISNULL(@LoaiCV, N'') = N'' OR LoaiCV = @LoaiCV)
        ORDER BY RowID;
        IF @@ROWCOUNT = 0 BREAK;

        SET @LaLap = CASE WHEN EXISTS (SELECT 1 FROM dbo.sys_List WHERE ListType = 'cboLoaiCV' AND ListCode = @Loai AND GhiSo = 1) THEN 1 ELSE 0 END;
        SET @Luot = CASE WHEN @LaLap = 1 AND @CaLV = 'SC' THEN 2 ELSE 1 END;
        SET @HeSo = dbo.CRM_HeSoDoanhThu(@TongTien);
        SET @NoiDiem = CASE WHEN @Loai = 'DoSX' THEN 5 ELSE 20 END * @HeSo;
        SET @Diem1Luot = CASE WHEN @TongLuotLap > 0 THEN ROUND(CONVERT(decimal(18,4), @NoiDiem) / @TongLuotLap, 2) ELSE 0 END;
        SET @DiemCoBan = CASE WHEN @LaLap = 1 THEN @Diem1Luot * @Luot ELSE 1 END;
        SET @DiemThucNhan = CASE WHEN EXISTS (SELECT 1 FROM dbo.sys_List WHERE ListType = 'cboTrangThaiPBCV' AND ListCode = @TrangThai AND GhiSo = 1)
            THEN 0 ELSE @DiemCoBan + @HeSoVatVa END;

        UPDATE dbo.CRM_PhanBoCongViec
        SET LuotTuTinh = @Luot, TongLuotLap = @TongLuotLap, HeSoDoanhThu = @HeSo, NoiDiemLap = @NoiDiem,
            DiemCoBan1Luot = @Diem1Luot, DiemCoBan = @DiemCoBan, DiemThucNhan = @DiemThucNhan
        WHERE RowID = @RowID;
    END
END
GO

-- CRM_ListPhanBoCongViec: the work assignments with their invoice and employee. @MaKH: customer of
-- the invoice; @MaNV: the employee in charge; empty = all.
IF OBJECT_ID(N'[dbo].[CRM_ListPhanBoCongViec]') IS NOT NULL DROP PROCEDURE [dbo].[CRM_ListPhanBoCongViec];
GO
CREATE PROCEDURE [dbo].[CRM_ListPhanBoCongViec]
    @MaKH nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT p.RowID, p.ID1, p.ID2, p.LoaiCT, p.NgayChungTu, i.MaKH, i.TenKH, i.DcGiaoHang,
        p.MaNVPhuTrach, TenPhuTrach = nv.TenKH_V, p.LoaiCV, p.CaLV, p.TenCongViec, p.TrangThai,
        p.NgayThucHien, p.NgayHoanThanh, i.NgayGiaoHang, p.TongTien, p.TongTienDo, p.LuotTuTinh, p.TongLuotLap,
        p.HeSoDoanhThu, p.NoiDiemLap, p.DiemCoBan1Luot, p.DiemCoBan, p.HeSoVatVa, p.DiemThucNhan, p.GhiChu,
        p.NguoiTao, p.NgayTao, p.UserCapNhat, p.NgayCapNhat
    FROM dbo.CRM_PhanBoCongViec p
        LEFT JOIN dbo.S04T_HOADONBAN_INFO i ON i.ID1 = p.ID1
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVPhuTrach
    WHERE (ISNULL(@MaKH, N'') = N'' OR i.MaKH = @MaKH)
        AND (ISNULL(@MaNV, N'') = N'' OR p.MaNVPhuTrach = @MaNV)
    ORDER BY p.NgayChungTu DESC, p.ID1, p.RowID;
END
GO

-- CRM_TongHopTheoNV: jobs and points per employee in charge. @Type is sent as '0' (all).
IF OBJECT_ID(N'[dbo].[CRM_TongHopTheoNV]') IS NOT NULL DROP PROCEDURE [dbo].[CRM_TongHopTheoNV];
GO
CREATE PROCEDURE [dbo].[CRM_TongHopTheoNV]
    @MaNV nvarchar(50) = N'',
    @Type nvarchar(50) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT p.MaNVPhuTrach AS MaNV, TenNV = MAX(nv.TenKH_V),
        SoCongViec = COUNT(*),
        SoDonHang = COUNT(DISTINCT p.ID1),
        SoLuot = SUM(ISNULL(p.LuotTuTinh, 0)),
        DiemCoBan = SUM(ISNULL(p.DiemCoBan, 0)),
        DiemThucNhan = SUM(ISNULL(p.DiemThucNhan, 0))
    FROM dbo.CRM_PhanBoCongViec p
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVPhuTrach
    WHERE (ISNULL(@MaNV, N'') = N'' OR p.MaNVPhuTrach = @MaNV)
    GROUP BY p.MaNVPhuTrach
    ORDER BY p.MaNVPhuTrach;
END
GO

-- CRM_CongViecTheoDonHang: sales invoices with their assignments. @Type 0 all invoices, 1 only
-- invoices with assignments; @MaNV keeps invoices where that employee has a job.
IF OBJECT_ID(N'[dbo].[CRM_CongViecTheoDonHang]') IS NOT NULL DROP PROCEDURE [dbo].[CRM_CongViecTheoDonHang];
GO
CREATE PROCEDURE [dbo].[CRM_CongViecTheoDonHang]
    @MaKH nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.ID1, i.ID2, NgayChungTu = i.NgayLap, i.MaKH, i.TenKH, i.DcGiaoHang, i.TongTien, i.NgayGiaoHang,
        SoCongViec = (SELECT COUNT(*) FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1),
        NhanVien = (SELECT COUNT(DISTINCT p.MaNVPhuTrach) FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1),
        DiemThucNhan = (SELECT SUM(p.DiemThucNhan) FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1)
    FROM dbo.S04T_HOADONBAN_INFO i
    WHERE ISNULL(i.Huy, 0) <> 1
        AND (ISNULL(@MaKH, N'') = N'' OR i.MaKH = @MaKH)
        AND (ISNULL(@MaNV, N'') = N'' OR EXISTS (SELECT 1 FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1 AND p.MaNVPhuTrach = @MaNV))
        AND (ISNULL(@Type, 0) = 0 OR EXISTS (SELECT 1 FROM dbo.CRM_PhanBoCongViec p WHERE p.ID1 = i.ID1))
    ORDER BY i.NgayLap DESC, i.ID1;
END
GO
