-- Catalog tables and the lookups that every document uses. Callers: the lookups of 004_EvteRo/src/Lookup (Code / Name pairs, the columns their
-- OnSelectedItem / WithBindColToGrid read), ComboLoader, AllReportLookups / ParameterBase (report
-- parameters), BKDanhMuc (parent combos of the catalog trees), PosDanhMuc / DanhMucs, the customer
-- address and contact dialogs (S00F_KhachHangDiaChi, S00F_NguoiLienHe), the edit lock
-- (ChungTuEditLock, IdleCondition) and the list screens that pass ';'-separated ID lists
-- (S00F_XuLyCatChuoi). Names in @lang 'e' come from the *_E columns, otherwise from *_V.

-- Delivery addresses of a partner (ObjectType 1 = customer, ObjectID = MaKH); IsDefault marks the
-- one that DanhMucs.GetDataInfo_KhachHang reads as DiaChiGiaoHang. TenKH is the grid's name column.
IF OBJECT_ID(N'[dbo].[S00T_DSDiaChi]') IS NULL
CREATE TABLE [dbo].[S00T_DSDiaChi] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ObjectType] int NULL,
    [ObjectID] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [AdressName] nvarchar(500) NULL,
    [GhiChu] nvarchar(250) NULL,
    [IsDefault] bit NOT NULL DEFAULT ((0))
);
GO

-- Contact people of a partner (same keys); the default one gives NguoiLienHe, SDTNguoiLienHe
-- (Mobile, else Phone) and DiaChiNguoiLienHe (FullAddress) of the customer data.
IF OBJECT_ID(N'[dbo].[S00T_DSLienHe]') IS NULL
CREATE TABLE [dbo].[S00T_DSLienHe] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ObjectType] int NULL,
    [ObjectID] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [ContactName] nvarchar(500) NULL,
    [JobTitle] nvarchar(250) NULL,
    [Phone] nvarchar(100) NULL,
    [Mobile] nvarchar(100) NULL,
    [Email] nvarchar(250) NULL,
    [FullAddress] nvarchar(500) NULL,
    [AdressName] nvarchar(500) NULL,
    [GhiChu] nvarchar(250) NULL,
    [IsDefault] bit NOT NULL DEFAULT ((0))
);
GO

-- Who has a voucher open for editing (ChungTuEditLock: one row per ID1 / LoaiCT; IdleCondition
-- counts the rows of the last minutes).
IF OBJECT_ID(N'[dbo].[S00T_StateEdit]') IS NULL
CREATE TABLE [dbo].[S00T_StateEdit] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiCT] varchar(10) NULL,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [UserID] nvarchar(50) NULL,
    [NgayHT] datetime NULL
);
GO

-- History of the catch-weight factor of a goods item (the goods list's "Truy vấn lịch sử cập nhật
-- hsqd,cw"), written by S00S_UpdateHSQDCW.
IF OBJECT_ID(N'[dbo].[S00T_HangHoa_HSQDCW]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa_HSQDCW] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaHang] nvarchar(50) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCWCu] decimal(18,4) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuong] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [Ngay] datetime NULL,
    [LoaiCT] nvarchar(50) NULL,
    [ID1CT] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL
);
GO

-- Staff: the partners of kind 1 / IsNV (CongNoKhachHangOverviewRepository joins MaNV, TenNV_V).
IF OBJECT_ID(N'[dbo].[S00V_NhanVien]') IS NOT NULL DROP VIEW [dbo].[S00V_NhanVien];
GO
CREATE VIEW [dbo].[S00V_NhanVien] AS
SELECT MaNV = a.MaKH, TenNV_V = a.TenKH_V, TenNV_E = a.TenKH_E, a.MaBoPhan, a.DienThoai, a.Mobile, a.Email, a.SuDung
FROM dbo.S00T_KhachHang a
WHERE a.IsNV = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 1) = 1;
GO

-- The items of a list joined by @KyTu ('a;b;c'), trimmed, one row each (column Ma), as the list
-- screens read them: ... IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1List, ';')).
IF OBJECT_ID(N'[dbo].[S00F_XuLyCatChuoi]') IS NOT NULL DROP FUNCTION [dbo].[S00F_XuLyCatChuoi];
GO
CREATE FUNCTION [dbo].[S00F_XuLyCatChuoi] (@Chuoi nvarchar(max), @KyTu nvarchar(10))
RETURNS @KQ TABLE ([Ma] nvarchar(500))
AS
BEGIN
    DECLARE @Vt int;
    DECLARE @Tach nvarchar(500);
    SET @Chuoi = ISNULL(@Chuoi, N'');
    IF ISNULL(@KyTu, N'') = N'' SET @KyTu = N';';
    WHILE LEN(@Chuoi) > 0
    BEGIN
        SET @Vt = CHARINDEX(@KyTu, @Chuoi);
        IF @Vt = 0
        BEGIN
            SET @Tach = @Chuoi;
            SET @Chuoi = N'';
        END
        ELSE
        BEGIN
            SET @Tach = LEFT(@Chuoi, @Vt - 1);
            SET @Chuoi = SUBSTRING(@Chuoi, @Vt + LEN(@KyTu), LEN(@Chuoi));
        END
        SET @Tach = LTRIM(RTRIM(@Tach));
        IF @Tach <> N'' INSERT INTO @KQ (Ma) VALUES (@Tach);
    END
    RETURN;
END
GO

-- ===== Partners =====

-- Customers in use (S04F_HoaDonBan cboMaKH, PosDanhMuc.GetCodeName_KhachHang).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_KhachHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_KhachHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_KhachHang]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = a.MaKH,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END,
           a.DiaChi, a.DienThoai, a.Mobile, a.MST, a.Email, a.NhomKH, a.MaBG
    FROM dbo.S00T_KhachHang a
    WHERE a.SuDung = 1 AND ISNULL(a.Huy, 0) = 0 AND (a.IsKH = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 4) = 1)
    ORDER BY a.MaKH;
END
GO

-- Suppliers in use (NhaCungCapLookup, LookupNhaCungCap: the name goes to DienGiai / TenKH).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_NhaCungCap]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_NhaCungCap];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_NhaCungCap]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = a.MaKH,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END,
           a.DiaChi, a.DienThoai, a.MST, a.Email, a.MaTien, a.MaBG
    FROM dbo.S00T_KhachHang a
    WHERE a.SuDung = 1 AND ISNULL(a.Huy, 0) = 0 AND (a.IsNCC = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 2) = 1)
    ORDER BY a.MaKH;
END
GO

-- Staff in use (LookupNhanVien, NhanVienLookup, CreatedUserLookup, ComboLoader.LoadNVLapPhieu).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_NhanVien]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_NhanVien];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_NhanVien]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = a.MaKH,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END,
           a.MaBoPhan, a.DienThoai, a.Mobile, a.Email
    FROM dbo.S00T_KhachHang a
    WHERE a.SuDung = 1 AND ISNULL(a.Huy, 0) = 0 AND (a.IsNV = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 1) = 1)
    ORDER BY a.MaKH;
END
GO

-- Partners that are banks (LookupKhachHangIsNganHang, KhachHangIsNganHangLookup).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_KHISNganHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_KHISNganHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_KHISNganHang]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = a.MaKH,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END,
           a.DiaChi, a.DienThoai, a.MST
    FROM dbo.S00T_KhachHang a
    WHERE a.SuDung = 1 AND ISNULL(a.Huy, 0) = 0 AND a.IsNH = 1
    ORDER BY a.MaKH;
END
GO

-- Customer groups (report combos, LookupNhomKhachHang, the group tree's parent combo).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_NhomKH]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_NhomKH];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_NhomKH]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = n.MaNhom, Name = n.TenNhom_V, n.MaNhomCha
    FROM dbo.S00T_NhomKH n
    WHERE n.Huy = 0 AND n.Stop = 0
    ORDER BY n.MaNhom;
END
GO

-- Objects an approval rule applies to (SYSF_ApprovalPolicies, ObjectSelect by the row's ObjectType,
-- SysList.GetListLoaiDoiTuong): 0 customers, 1 suppliers, 2 customer groups, 3 departments, 4 staff.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_DoiTuong_Policies]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_DoiTuong_Policies];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_DoiTuong_Policies]
    @type nvarchar(10) = N'',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @type = ISNULL(NULLIF(LTRIM(RTRIM(@type)), N''), N'0');
    IF @type = N'2'
        SELECT Code = n.MaNhom, Name = n.TenNhom_V FROM dbo.S00T_NhomKH n WHERE n.Huy = 0 ORDER BY n.MaNhom;
    ELSE IF @type = N'3'
        SELECT Code = b.MaBoPhan, Name = CASE WHEN @lang = N'e' THEN ISNULL(b.TenBoPhan_E, b.TenBoPhan_V) ELSE b.TenBoPhan_V END
        FROM dbo.S00T_BoPhan b ORDER BY b.MaBoPhan;
    ELSE
        SELECT Code = a.MaKH, Name = CASE WHEN @lang = N'e' THEN ISNULL(a.TenKH_E, a.TenKH_V) ELSE a.TenKH_V END
        FROM dbo.S00T_KhachHang a
        WHERE a.SuDung = 1 AND ISNULL(a.Huy, 0) = 0
          AND ((@type = N'1' AND (a.IsNCC = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 2) = 1))
            OR (@type = N'4' AND (a.IsNV = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 1) = 1))
            OR (@type NOT IN (N'1', N'4') AND (a.IsKH = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 4) = 1)))
        ORDER BY a.MaKH;
END
GO

-- ===== Organisation =====

-- Departments (BKDanhMuc parent combo BPCha, frmUser cboQLBoPhan).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_BoPhan]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_BoPhan];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_BoPhan]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = b.MaBoPhan,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(b.TenBoPhan_E, b.TenBoPhan_V) ELSE b.TenBoPhan_V END,
           b.BPCha, b.BranchID
    FROM dbo.S00T_BoPhan b
    ORDER BY b.MaBoPhan;
END
GO

-- Branches with the company data printed on documents (Sydara LookupChiNhanh columns CompanyName,
-- CompanyAddress, Tel, MST, SoTKNH, TenNganHang; report combos read Code / Name).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_ChiNhanh]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_ChiNhanh];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_ChiNhanh]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = c.BranchID,
           Name = CASE WHEN LTRIM(RTRIM(@lang)) = N'e' THEN ISNULL(c.BranchName_E, c.BranchName_V) ELSE c.BranchName_V END,
           CompanyName = CASE WHEN LTRIM(RTRIM(@lang)) = N'e' THEN ISNULL(c.BranchName_E, c.BranchName_V) ELSE c.BranchName_V END,
           CompanyAddress = c.[Address], c.Tel, c.MST, c.Email, c.SoTKNH, c.TenNganHang, c.DonViKinhDoanh
    FROM dbo.S00T_ChiNhanh c
    ORDER BY c.BranchID;
END
GO

-- Warehouses in use (ComboLoader.LoadKhoHang, the goods' default warehouse combo).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_KhoHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_KhoHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_KhoHang]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = k.MaKho,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           k.MaKhoCha, k.MaCNBP, k.KhoMacDinh
    FROM dbo.S00T_DMKho k
    WHERE k.Huy = 0 AND k.Stop = 0
    ORDER BY k.MaKho;
END
GO

-- Works / projects in use (LookupDuAn, DuAnLookup, the project tree's parent combo NhomCT).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_CongTrinh]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_CongTrinh];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_CongTrinh]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = c.MaCT, Name = c.TenCT, c.NhomCT, c.DiaChiCT
    FROM dbo.S00T_DMCongTrinh c
    WHERE c.SuDung = 1
    ORDER BY c.MaCT;
END
GO

-- Contracts of customer @MaKH (all customers when empty), LoaiCT 'PHD' when given. Documents keep
-- the contract number (ID2) in MaHopDong.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HopDong]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HopDong];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HopDong]
    @MaKH nvarchar(50) = N'',
    @LoaiCT nvarchar(50) = N'',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.ID2, Name = ISNULL(NULLIF(h.TenHD, N''), h.ID2), h.ID1, h.NgayLap, h.MaKH, h.TenKH, h.MaDA, h.MaBG, h.TongTien
    FROM dbo.S09T_HopDong_INFO h
    WHERE h.Huy = 0
      AND (ISNULL(@MaKH, N'') = N'' OR h.MaKH = @MaKH)
      AND (ISNULL(@LoaiCT, N'') = N'' OR h.LoaiCT = @LoaiCT)
    ORDER BY h.NgayLap DESC, h.ID2;
END
GO

-- Delivery routes (report combo MaTuyenGH).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_TuyenGH]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_TuyenGH];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_TuyenGH]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = t.MaTuyenGH, Name = t.TenTuyenGH_V, t.NoiNhan, t.NoiGiao, t.SoKM
    FROM dbo.LG_TuyenGH_INFO t
    WHERE t.Huy = 0
    ORDER BY t.MaTuyenGH;
END
GO

-- Financial periods (the period-creation dialog's MaKy combo): the months of S10T_KhoaSoCT.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_KyTaiChinh]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_KyTaiChinh];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_KyTaiChinh]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = k.MaKy, Name = N'Tháng ' + RIGHT(N'0' + CAST(k.Thang AS nvarchar(2)), 2) + N'/' + CAST(k.Nam AS nvarchar(4)),
           k.Nam, k.Thang, k.TuNgay, k.DenNgay, k.KhoaSo
    FROM dbo.S10T_KhoaSoCT k
    WHERE ISNULL(k.MaKy, N'') <> N''
    ORDER BY k.Nam DESC, k.Thang;
END
GO

-- Creates the twelve monthly periods of year @Nam in S10T_KhoaSoCT (MaKy 'yyyy/MM', first and last
-- day of the month); months that exist are kept.
IF OBJECT_ID(N'[dbo].[S00S_TaoKyTaiChinh]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_TaoKyTaiChinh];
GO
CREATE PROCEDURE [dbo].[S00S_TaoKyTaiChinh]
    @Nam nvarchar(10)
AS
BEGIN
    DECLARE @N int = CAST(@Nam AS int);
    DECLARE @Thang int = 1;
    DECLARE @TuNgay datetime;
    IF @N IS NULL OR @N < 1900 OR @N > 9999
    BEGIN
        RAISERROR(N'Năm tài chính không hợp lệ.', 16, 1);
        RETURN;
    END
    WHILE @Thang <= 12
    BEGIN
        IF NOT EXISTS (SELECT 1 FROM dbo.S10T_KhoaSoCT WHERE Nam = @N AND Thang = @Thang)
        BEGIN
            SET @TuNgay = CAST(CAST(@N AS nvarchar(4)) + N'-' + RIGHT(N'0' + CAST(@Thang AS nvarchar(2)), 2) + N'-01' AS datetime);
            INSERT INTO dbo.S10T_KhoaSoCT (Nam, Thang, KhoaSo, MaKy, LoaiKy, TuNgay, DenNgay, NgayLap)
            VALUES (@N, @Thang, 0, CAST(@N AS nvarchar(4)) + N'/' + RIGHT(N'0' + CAST(@Thang AS nvarchar(2)), 2), 0,
                    @TuNgay, DATEADD(day, -1, DATEADD(month, 1, @TuNgay)), GETDATE());
        END
        SET @Thang = @Thang + 1;
    END
END
GO

-- ===== Money =====

-- Currencies with their latest rate of kind @LoaiTyGia ('TyGiaBan', 'TyGiaMua', 'TyGiaChuyen');
-- a currency without rates has 1 (the home currency). Name is that rate: the documents store the
-- combo's name (cboMaTien.aaValueName) as their TyGia.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_TyGia]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_TyGia];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_TyGia]
    @LoaiTyGia nvarchar(50) = N'TyGiaBan',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = c.LoaiTienTe,
           Name = ISNULL((SELECT TOP 1 CASE WHEN @LoaiTyGia = N'TyGiaMua' THEN r.TyGiaMua
                                            WHEN @LoaiTyGia = N'TyGiaChuyen' THEN r.TyGiaChuyen ELSE r.TyGiaBan END
                          FROM dbo.S00T_TyGia r
                          WHERE r.LoaiTienTe = c.LoaiTienTe AND r.Huy = 0
                          ORDER BY r.NgayTyGia DESC, r.ID DESC), 1),
           TenTienTe = CASE WHEN @lang = N'e' THEN ISNULL(c.TenTienTe_E, c.TenTienTe_V) ELSE c.TenTienTe_V END,
           TyGia = ISNULL((SELECT TOP 1 CASE WHEN @LoaiTyGia = N'TyGiaMua' THEN r.TyGiaMua
                                             WHEN @LoaiTyGia = N'TyGiaChuyen' THEN r.TyGiaChuyen ELSE r.TyGiaBan END
                           FROM dbo.S00T_TyGia r
                           WHERE r.LoaiTienTe = c.LoaiTienTe AND r.Huy = 0
                           ORDER BY r.NgayTyGia DESC, r.ID DESC), 1),
           NgayTyGia = (SELECT MAX(r.NgayTyGia) FROM dbo.S00T_TyGia r WHERE r.LoaiTienTe = c.LoaiTienTe AND r.Huy = 0)
    FROM dbo.S00T_LoaiTienTe c
    WHERE c.Huy = 0
    ORDER BY c.LoaiTienTe;
END
GO

-- Cost items (the cost tree's parent combo NhomPhi).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_ChiPhi]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_ChiPhi];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_ChiPhi]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = p.MaPhi, Name = p.TenPhi_V, p.NhomPhi, p.LoaiPhi
    FROM dbo.S00T_ChiPhi p
    ORDER BY p.MaPhi;
END
GO

-- Cost items for vouchers and report filters (ComboLoader.LoadPhi, ComboChiPhi).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_ChiPhi]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_ChiPhi];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_ChiPhi]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = p.MaPhi, Name = p.TenPhi_V, p.NhomPhi, p.LoaiPhi, p.KHKyTruoc
    FROM dbo.S00T_ChiPhi p
    ORDER BY p.MaPhi;
END
GO

-- Transport cost items (DanhMucs.GetCodeName_LGChiPhi @User, @LoaiCP; PosDanhMuc passes the language
-- first). @LoaiCP is a mask of ten '0'/'1' flags: position n set keeps the items of LoaiPhi n; all
-- zeros keeps every item.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_LGChiPhi]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_LGChiPhi];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_LGChiPhi]
    @User nvarchar(50) = N'',
    @LoaiCP nvarchar(20) = N'0000000000'
AS
BEGIN
    SET NOCOUNT ON;
    SET @LoaiCP = ISNULL(@LoaiCP, N'');
    SELECT Code = p.MaPhi, Name = p.TenPhi_V, p.NhomPhi, p.LoaiPhi
    FROM dbo.S00T_ChiPhi p
    WHERE CHARINDEX(N'1', @LoaiCP) = 0
       OR (ISNULL(p.LoaiPhi, 0) BETWEEN 1 AND LEN(@LoaiCP) AND SUBSTRING(@LoaiCP, p.LoaiPhi, 1) = N'1')
    ORDER BY p.MaPhi;
END
GO

-- Debt kinds of the opening-debt screen (S00F_DKCongNoCT): the 'cboLoaiCongNo' list of sys_List,
-- else receivable / payable as SysList.GetListLoaiCongNo gives them.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_LoaiCN]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_LoaiCN];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_LoaiCN]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM dbo.sys_List WHERE ListType = N'cboLoaiCongNo')
        SELECT Code = ListCode, Name = CASE WHEN LTRIM(RTRIM(@lang)) = N'e' THEN ISNULL(ListName2, ListName) ELSE ListName END
        FROM dbo.sys_List WHERE ListType = N'cboLoaiCongNo' ORDER BY SapXep, RowID;
    ELSE
        SELECT Code = N'PhaiThu', Name = CASE WHEN LTRIM(RTRIM(@lang)) = N'e' THEN N'Receivable' ELSE N'Phải thu' END
        UNION ALL
        SELECT N'PhaiTra', CASE WHEN LTRIM(RTRIM(@lang)) = N'e' THEN N'Payable' ELSE N'Phải trả' END;
END
GO

-- Kinds of cash vouchers, receipts (@Loai 'Thu'), payments ('Chi') or both: the 'cboLoaiThu' /
-- 'cboLoaiChi' lists of sys_List, else the kinds the cash forms write (SysList.GetListLoaiThu /
-- GetListLoaiChi and the forms' own codes TCN, TTK, CCN, CTK).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_LoaiPhieuTC]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_LoaiPhieuTC];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_LoaiPhieuTC]
    @lang nvarchar(10) = N'v',
    @Loai nvarchar(10) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @L TABLE (ThuChi nvarchar(10), Code nvarchar(100), Name nvarchar(500), STT int);
    INSERT INTO @L (ThuChi, Code, Name, STT)
    SELECT CASE WHEN ListType = N'cboLoaiThu' THEN N'Thu' ELSE N'Chi' END, ListCode, ListName, ISNULL(SapXep, 0) * 1000 + RowID
    FROM dbo.sys_List WHERE ListType IN (N'cboLoaiThu', N'cboLoaiChi');
    IF NOT EXISTS (SELECT 1 FROM @L WHERE ThuChi = N'Thu')
        INSERT INTO @L (ThuChi, Code, Name, STT) VALUES
            (N'Thu', N'TTH', N'Thu tiền hàng công nợ KH (giảm nợ phải thu)', 1),
            (N'Thu', N'TBT', N'Thu tiền KH (tăng công nợ phải thu)', 2),
            (N'Thu', N'TCN', N'Thu tiền KH theo từng hóa đơn', 3),
            (N'Thu', N'TTK', N'Thu tiền khác', 4);
    IF NOT EXISTS (SELECT 1 FROM @L WHERE ThuChi = N'Chi')
        INSERT INTO @L (ThuChi, Code, Name, STT) VALUES
            (N'Chi', N'CTH', N'Chi tiền trả công nợ NCC (giảm nợ phải trả)', 1),
            (N'Chi', N'CBT', N'Chi tiền KH tăng công nợ phải thu', 2),
            (N'Chi', N'CCN', N'Chi tiền cho NCC theo từng hóa đơn', 3),
            (N'Chi', N'CTK', N'Chi các khoản chi phí của doanh nghiệp', 4);
    SELECT Code, Name, ThuChi
    FROM @L
    WHERE ISNULL(LTRIM(RTRIM(@Loai)), N'') = N'' OR ThuChi = LTRIM(RTRIM(@Loai))
    ORDER BY ThuChi DESC, STT;
END
GO

-- Report view types (ComboLoaiXem: @cboName names the list): the rows of sys_List with that ListType;
-- without rows, the delivery journal's 'cboTypeNKGH' offers what S10S_NhatKyGiaoHang lists by @Type
-- (0 invoices, 1 sales orders).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_cboType]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_cboType];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_cboType]
    @cboName nvarchar(100) = N'',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM dbo.sys_List WHERE ListType = @cboName) AND @cboName = N'cboTypeNKGH'
        SELECT Code = N'0', Name = N'Hóa đơn bán hàng', MacDinh = CAST(1 AS bit)
        UNION ALL SELECT N'1', N'Đơn đặt hàng bán', CAST(0 AS bit);
    ELSE
        SELECT Code = ListCode, Name = CASE WHEN LTRIM(RTRIM(@lang)) = N'e' THEN ISNULL(ListName2, ListName) ELSE ListName END, MacDinh
        FROM dbo.sys_List
        WHERE ListType = @cboName
        ORDER BY SapXep, RowID;
END
GO

-- ===== Goods =====

-- Goods in use for the goods pickers (HangHoaLookup, ExtLookup, Sydara LookupHangHoa): on pick the
-- line takes MaDVT, MaDVTCW and HSQDCW.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HangHoa]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           Barcode = h.MaHang2, DVT = h.DVT, MaDVT = h.DVT, h.MaDVTCW, HSQDCW = ISNULL(h.HSQDCW, 0),
           MaKho = h.WarehouseID, h.NhomHang
    FROM dbo.S00T_HangHoa h
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1
    ORDER BY h.MaHang;
END
GO

-- Goods that are not bundles (LookupGridMaBo: the components a bundle can list).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HangHoa_KhongMaBo]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HangHoa_KhongMaBo];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HangHoa_KhongMaBo]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang, Barcode = h.MaHang2,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, MaDVT = h.DVT
    FROM dbo.S00T_HangHoa h
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND h.MaBo = 0
    ORDER BY h.MaHang;
END
GO

-- Goods the restaurant screen sells (S04F_HoaDonBan txtDishID): goods for sale in use.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HangHoa_ThanhPham]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HangHoa_ThanhPham];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HangHoa_ThanhPham]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, h.NhomHang
    FROM dbo.S00T_HangHoa h
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND ISNULL(h.Sales, 1) = 1
    ORDER BY h.MaHang;
END
GO

-- Finished products (IsTP): LookupMaTP, MaTPLookup and the report combo MaTP; a pick fills
-- MaHang, TenHang, MaDVT and MaKho of the line.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_ThanhPham]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_ThanhPham];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_ThanhPham]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           MaDVT = h.DVT, DVT = h.DVT, MaKho = h.WarehouseID, h.NhomHang
    FROM dbo.S00T_HangHoa h
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND h.IsTP = 1
    ORDER BY h.MaHang;
END
GO

-- Raw materials (LoaiHH bit 2, PosLoaiHangHoa.IsNVL): MaNVLLookup and the report combo MaNVL.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_NVL]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_NVL];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_NVL]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.MaHang,
           Name = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           MaDVT = h.DVT, DVT = h.DVT, MaKho = h.WarehouseID, h.NhomHang
    FROM dbo.S00T_HangHoa h
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND dbo.f_ktThuocTinh(h.LoaiHH, 2) = 1
    ORDER BY h.MaHang;
END
GO

-- Units (LookupDVT, report combo MaDVT, the voucher import that matches units by Code).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_DVT]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_DVT];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_DVT]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = d.MaDVT, Name = ISNULL(NULLIF(d.TenDVT, N''), d.MaDVT), d.DienGiai
    FROM dbo.S00T_DonViTinh d
    WHERE d.Huy = 0
    ORDER BY d.MaDVT;
END
GO

-- Units of goods @MaHang (a variant code stands for its goods): Code = unit, Name = its name,
-- HSDVTCB = the factor to the base unit that the line takes on pick. Goods without unit rows
-- offer their base unit.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_DVTTheoMaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_DVTTheoMaHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_DVTTheoMaHang]
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ma nvarchar(50) = ISNULL((SELECT TOP 1 MaHang FROM dbo.S00T_HangHoa_Detail WHERE MaBienThe = @MaHang), @MaHang);
    SELECT Code = u.MaDVT, Name = ISNULL(NULLIF(d.TenDVT, N''), u.MaDVT),
           HSDVTCB = ISNULL(NULLIF(u.HeSoQD, 0), 1), u.CoBan, u.Ban, u.Mua
    FROM dbo.S00T_HangHoa_DVT u
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = u.MaDVT
    WHERE u.MaHang = @Ma
    UNION ALL
    SELECT h.DVT, ISNULL(NULLIF(d.TenDVT, N''), h.DVT), 1, CAST(1 AS bit), CAST(1 AS bit), CAST(1 AS bit)
    FROM dbo.S00T_HangHoa h
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = h.DVT
    WHERE h.MaHang = @Ma AND ISNULL(h.DVT, N'') <> N''
      AND NOT EXISTS (SELECT 1 FROM dbo.S00T_HangHoa_DVT u WHERE u.MaHang = @Ma)
    ORDER BY 4 DESC, 1;
END
GO

-- Colours and sizes (MauLookup, SizeLookup, report combos).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_MauSac]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_MauSac];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_MauSac]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = m.MaMau, Name = ISNULL(NULLIF(m.TenMau, N''), m.MaMau)
    FROM dbo.S00T_MauSac m
    ORDER BY m.MaMau;
END
GO

IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_Size]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_Size];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_Size]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = s.MaSize, Name = ISNULL(NULLIF(s.TenSize, N''), s.MaSize)
    FROM dbo.S00T_Size s
    ORDER BY s.MaSize;
END
GO

-- Lots that came into stock (report combo IdLot): one row per lot of the stock movements.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeNhame_LotDate]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeNhame_LotDate];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeNhame_LotDate]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = v.IdLot, Name = MAX(ISNULL(NULLIF(v.SoLot, N''), v.IdLot)), MaHang = MAX(v.MaHang),
           HanDung = MAX(v.HanDung), NgayNhap = MIN(v.NgayLap)
    FROM dbo.S10V_NhapXuatKho v
    WHERE ISNULL(v.IdLot, N'') <> N'' AND ISNULL(v.SLNhap, 0) <> 0
    GROUP BY v.IdLot
    ORDER BY MIN(v.NgayLap) DESC, v.IdLot;
END
GO

-- Price lists in use of kind @LoaiBG (0 wholesale, 1 retail, 2 purchase, 4 freight; NULL = all),
-- valid today or without dates (BangGiaLookup, LookupBangGiaSi / Mua / VanChuyen).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_BangGia]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_BangGia];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_BangGia]
    @lang nvarchar(10) = N'v',
    @LoaiBG int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = b.MaBG, Name = b.TenBG_V, b.LoaiBG, b.MaBGMacDinh, b.TuNgay, b.DenNgay
    FROM dbo.S00T_DMGiaBan_Info b
    WHERE b.Huy = 0 AND b.SuDung = 1
      AND (@LoaiBG IS NULL OR b.LoaiBG = CAST(@LoaiBG AS nvarchar(50)))
      AND (b.TuNgay IS NULL OR b.TuNgay < DATEADD(day, 1, GETDATE()))
      AND (b.DenNgay IS NULL OR b.DenNgay >= CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime))
    ORDER BY b.MaBGMacDinh DESC, b.MaBG;
END
GO

-- Sales invoices of customer @MaKH (all when empty) that a customer return line can refer to: Code =
-- the invoice number ID2, ID1 its key.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HDSi]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HDSi];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HDSi]
    @MaKH nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = a.ID2, Name = CONVERT(nvarchar(10), a.NgayLap, 103), a.ID1, a.NgayLap, a.MaKH, a.MaNVLap, a.MaNVKD,
           a.TongTien, a.SoSeri, a.SoHoaDon, a.NgayHoaDon
    FROM dbo.S04T_HOADONBAN_INFO a
    WHERE a.Huy = 0 AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO
