-- Optional modules, part 2 (after 0660_optional_modules.sql): the objects that the screens of the
-- promotions / VIP card module (ModuleKhuyenMai), production (ModuleSanXuat) and transport
-- (ModuleVanTai) still read when they open. Columns come from the code that reads them:
-- promotions S07F_KhuyenMaiMaHang / S07F_KhuyenMaiHoaDon / S07F_KhuyenMaiHangTangHang (Save,
-- GetDataForSave, grid events), BkKhuyenMaiLoader (list, customer assignment SQL),
-- PosKhuyenMaiWidget, BanLeV2DoiDiem / BanLeV2Data (VIP card log), S07F_BK_TheVip,
-- AllBaoCaoKmLoaders / PosBaoCao (VIP reports); glass production PhieuCatRepository,
-- PhieuVoRepository, TongQuanSXKinhRepository, SXK_List*; the production lists BKSanXuat; the
-- transport lists and reports of BKVanChuyen / LogisBaoCao.

-- ---------------------------------------------------------------------------------------------
-- Promotions: header S07T_KhuyenMai (LoaiKMai = KMHoaDon / KMMaHang / KMTangHang, the form that
-- saved it; ApDungKM = ALL / KH / NKH whom it applies to; KetThuc = closed early), one item table
-- per kind, and the customers / customer groups a promotion is limited to.
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S07T_KhuyenMai]') IS NULL
CREATE TABLE [dbo].[S07T_KhuyenMai] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiKMai] nvarchar(50) NULL,
    [TenKM_V] nvarchar(250) NULL,
    [TenKM_E] nvarchar(250) NULL,
    [ApDungKM] nvarchar(50) NULL,
    [NgayBatDau] datetime NULL,
    [NgayKetThuc] datetime NULL,
    [KetThuc] bit NOT NULL DEFAULT ((0)),
    [MaBG] nvarchar(50) NULL,
    [NhomHang] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [UpdateCK] bit NOT NULL DEFAULT ((0)),
    [UpdateGia] bit NOT NULL DEFAULT ((0)),
    [ApDungPhanDoan] bit NOT NULL DEFAULT ((0)),
    [GiaTriPhanDoan] decimal(18,4) NULL,
    [SoLanPhanDoan] int NULL,
    [ColApDungGT] nvarchar(50) NULL,
    [NhomKM] int NULL,
    [GhiChu] nvarchar(500) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NgayLap] datetime NULL DEFAULT (getdate()),
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Item-based promotion lines: price / discount per item and unit (STCK = the discount is an amount,
-- TienCK, not a rate CK), optionally only inside a band TuGiaTri..DenGiaTri of ColApDungGT.
IF OBJECT_ID(N'[dbo].[S07T_KhuyenMai_MaHang]') IS NULL
CREATE TABLE [dbo].[S07T_KhuyenMai_MaHang] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [TenHang] nvarchar(250) NULL,
    [NhomHang] nvarchar(50) NULL,
    [DVT] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [LoaiGiaCong] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [GiaBan] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [STCK] bit NOT NULL DEFAULT ((0)),
    [UpdateCK] bit NOT NULL DEFAULT ((0)),
    [UpdateGia] bit NOT NULL DEFAULT ((0)),
    [ColApDungGT] nvarchar(50) NULL,
    [TuGiaTri] decimal(18,4) NULL,
    [DenGiaTri] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Invoice-total promotion bands: invoices from TuGiaTri to DenGiaTri get rate CK or amount TienCK.
IF OBJECT_ID(N'[dbo].[S07T_KhuyenMai_HoaDon]') IS NULL
CREATE TABLE [dbo].[S07T_KhuyenMai_HoaDon] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [TuGiaTri] decimal(18,4) NULL,
    [DenGiaTri] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [STCK] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Buy-X-get-Y lines: rows of one NhomKM group; KMai = the row is the free item.
IF OBJECT_ID(N'[dbo].[S07T_KhuyenMai_TangHang]') IS NULL
CREATE TABLE [dbo].[S07T_KhuyenMai_TangHang] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [NhomKM] int NULL,
    [MaHang] nvarchar(50) NULL,
    [BarCode] nvarchar(50) NULL,
    [TenHang] nvarchar(250) NULL,
    [DVT] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [KMai] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Customers (ApDungKM 'KH', MaKH = customer) or customer groups ('NKH', MaKH = group) of a promotion
-- MaKM (= S07T_KhuyenMai.ID1); catalog keyed by ID (BkKhuyenMaiLoader.RefKhachHang, BKDanhMuc).
IF OBJECT_ID(N'[dbo].[S07T_KhuyenMai_KhachHang]') IS NULL
CREATE TABLE [dbo].[S07T_KhuyenMai_KhachHang] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ApDungKM] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [MaKM] nvarchar(50) NULL,
    [LoaiKM] nvarchar(50) NULL,
    [DienGiai] nvarchar(500) NULL,
    [MacDinh] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHT] datetime NULL
);
GO

-- VIP card log: one row per credit (LoaiPhieu 'PhaiThu', ThuocTinh 'Tang': points SoDiemTang
-- earned by the sale ID1) or redemption ('DoiDiem': SoDiemTang negative, TongTien paid out), with
-- the card's balance after it (BanLeV2DoiDiem, BanLeV2Data.LoadLichSuTheVip).
IF OBJECT_ID(N'[dbo].[S07T_TheVip_GiaoDich]') IS NULL
CREATE TABLE [dbo].[S07T_TheVip_GiaoDich] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiCT] nvarchar(50) NULL,
    [MaThe] nvarchar(50) NULL,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [TongTien] decimal(18,4) NULL,
    [MucChietKhau] decimal(18,4) NULL,
    [HeSoQuyDoiDiem] decimal(18,4) NULL,
    [SoDiemTang] decimal(18,4) NULL,
    [DiemTichLuy] decimal(18,4) NULL,
    [SoTienTichLuy] decimal(18,4) NULL,
    [LoaiPhieu] nvarchar(50) NULL,
    [ThuocTinh] nvarchar(50) NULL
);
GO

-- Header of one promotion (any kind); an empty @ID1 gives the empty row set a new form fills.
IF OBJECT_ID(N'[dbo].[S07S_GetDataInfo_KhuyenMai]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetDataInfo_KhuyenMai];
GO
CREATE PROCEDURE [dbo].[S07S_GetDataInfo_KhuyenMai]
    @ID1 nvarchar(50), @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT * FROM dbo.S07T_KhuyenMai WHERE ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S07S_GetDataItem_KhuyenMaiMaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetDataItem_KhuyenMaiMaHang];
GO
CREATE PROCEDURE [dbo].[S07S_GetDataItem_KhuyenMaiMaHang]
    @ID1 nvarchar(50), @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT * FROM dbo.S07T_KhuyenMai_MaHang WHERE ID1 = @ID1 AND Huy = 0 ORDER BY ID;
END
GO

IF OBJECT_ID(N'[dbo].[S07S_GetDataItem_KhuyenMaiHoaDon]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetDataItem_KhuyenMaiHoaDon];
GO
CREATE PROCEDURE [dbo].[S07S_GetDataItem_KhuyenMaiHoaDon]
    @ID1 nvarchar(50), @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT * FROM dbo.S07T_KhuyenMai_HoaDon WHERE ID1 = @ID1 AND Huy = 0 ORDER BY TuGiaTri, ID;
END
GO

IF OBJECT_ID(N'[dbo].[S07S_GetDataItem_KhuyenMaiTangHang]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetDataItem_KhuyenMaiTangHang];
GO
CREATE PROCEDURE [dbo].[S07S_GetDataItem_KhuyenMaiTangHang]
    @ID1 nvarchar(50), @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT * FROM dbo.S07T_KhuyenMai_TangHang WHERE ID1 = @ID1 AND Huy = 0 ORDER BY NhomKM, ID;
END
GO

-- Promotion list (BkKhuyenMaiLoader): the kinds ticked, running in the date range (a promotion
-- shows when its period overlaps it); @KetThuc = 1 lists the closed ones instead.
IF OBJECT_ID(N'[dbo].[S07S_GetListKhuyenMai]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetListKhuyenMai];
GO
CREATE PROCEDURE [dbo].[S07S_GetListKhuyenMai]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL,
    @MaKM nvarchar(50) = NULL, @TenKM nvarchar(250) = NULL,
    @CKHoaDon bit = 1, @CKHangHoa bit = 1, @CKHangTangHang bit = 1, @KetThuc bit = 0
AS
BEGIN
    SELECT a.*, TenNVLap = nv.TenKH_V
    FROM dbo.S07T_KhuyenMai a
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    WHERE a.Huy = 0
      AND a.KetThuc = ISNULL(@KetThuc, 0)
      AND ((ISNULL(@CKHoaDon, 0) = 1 AND a.LoaiKMai = N'KMHoaDon')
        OR (ISNULL(@CKHangHoa, 0) = 1 AND a.LoaiKMai = N'KMMaHang')
        OR (ISNULL(@CKHangTangHang, 0) = 1 AND a.LoaiKMai = N'KMTangHang'))
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayKetThuc IS NULL OR a.NgayKetThuc >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayBatDau IS NULL OR a.NgayBatDau < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKM, '') = '' OR a.ID2 LIKE N'%' + @MaKM + N'%')
      AND (ISNULL(@TenKM, '') = '' OR a.TenKM_V LIKE N'%' + @TenKM + N'%')
    ORDER BY a.NgayBatDau DESC, a.ID2 DESC;
END
GO

-- VIP card types for the pickers (S07F_KhaiBaoMucChietKhau, PosDanhMuc).
IF OBJECT_ID(N'[dbo].[GetCodeName_LoaiTheVip]') IS NOT NULL DROP PROCEDURE [dbo].[GetCodeName_LoaiTheVip];
GO
CREATE PROCEDURE [dbo].[GetCodeName_LoaiTheVip]
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = MaLoaiThe, Name = TenLoaiThe_V, MaLoaiThe, TenLoaiThe_V, DiemQuyDoiMD, HeSoQuyDoiTien
    FROM dbo.S07T_LoaiTheVip
    ORDER BY MaLoaiThe;
END
GO

-- VIP cards for the report pickers; @Type 0 = cards in use only, otherwise all.
IF OBJECT_ID(N'[dbo].[S07S_GetCodeName_TheVip]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetCodeName_TheVip];
GO
CREATE PROCEDURE [dbo].[S07S_GetCodeName_TheVip]
    @Type int = 0, @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = MaThe, Name = ISNULL(TenKH, TenThe_V), MaThe, TenThe_V, TenKH, DienThoai, LoaiThe
    FROM dbo.S07T_TheVip
    WHERE ISNULL(@Type, 0) <> 0 OR SuDung = 1
    ORDER BY MaThe;
END
GO

-- VIP card list (S07F_BK_TheVip): @Type 0 = the cards issued in the date range that match the
-- filters; @Type 1 = the log rows of those cards in the range (the form filters them per MaThe).
IF OBJECT_ID(N'[dbo].[S07S_GetList_TheVip_InfoItem]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetList_TheVip_InfoItem];
GO
CREATE PROCEDURE [dbo].[S07S_GetList_TheVip_InfoItem]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @LoaiThe nvarchar(50) = NULL,
    @TenKH nvarchar(250) = NULL, @DienThoai nvarchar(100) = NULL, @SuDung bit = 1, @Type int = 0
AS
BEGIN
    IF ISNULL(@Type, 0) = 0
        SELECT v.*, l.TenLoaiThe_V
        FROM dbo.S07T_TheVip v
        LEFT JOIN dbo.S07T_LoaiTheVip l ON l.MaLoaiThe = v.LoaiThe
        WHERE v.SuDung = ISNULL(@SuDung, 1)
          AND (ISNULL(@TuNgay, '') = '' OR v.NgayPhatHanh IS NULL OR v.NgayPhatHanh >= CAST(@TuNgay AS datetime))
          AND (ISNULL(@DenNgay, '') = '' OR v.NgayPhatHanh IS NULL OR v.NgayPhatHanh < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
          AND (ISNULL(@LoaiThe, '') = '' OR v.LoaiThe = @LoaiThe)
          AND (ISNULL(@TenKH, '') = '' OR v.TenKH LIKE N'%' + @TenKH + N'%')
          AND (ISNULL(@DienThoai, '') = '' OR v.DienThoai LIKE N'%' + @DienThoai + N'%')
        ORDER BY v.MaThe;
    ELSE
        SELECT g.*, v.TenKH
        FROM dbo.S07T_TheVip_GiaoDich g
        INNER JOIN dbo.S07T_TheVip v ON v.MaThe = g.MaThe
        WHERE v.SuDung = ISNULL(@SuDung, 1)
          AND (ISNULL(@TuNgay, '') = '' OR g.NgayLap >= CAST(@TuNgay AS datetime))
          AND (ISNULL(@DenNgay, '') = '' OR g.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
          AND (ISNULL(@LoaiThe, '') = '' OR v.LoaiThe = @LoaiThe)
          AND (ISNULL(@TenKH, '') = '' OR v.TenKH LIKE N'%' + @TenKH + N'%')
          AND (ISNULL(@DienThoai, '') = '' OR v.DienThoai LIKE N'%' + @DienThoai + N'%')
        ORDER BY g.MaThe, g.NgayLap;
END
GO

-- VIP sales: the sales invoices credited to a card (its 'PhaiThu' / 'Tang' log rows), per card
-- (S07S_BCDoanhSoTheVip), per invoice (..ChiTiet) and per card and item (S10S_BC_BanHangTheoTheVip).
IF OBJECT_ID(N'[dbo].[S07S_BCDoanhSoTheVip]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_BCDoanhSoTheVip];
GO
CREATE PROCEDURE [dbo].[S07S_BCDoanhSoTheVip]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTheVip nvarchar(50) = NULL, @TenKH nvarchar(250) = NULL
AS
BEGIN
    SELECT MaTheVip = v.MaThe, v.MaThe, v.TenThe_V, v.TenKH, v.DienThoai, v.LoaiThe,
        SoHoaDon = COUNT(h.ID1), TienHang = SUM(ISNULL(h.TienHang, 0)), TienCK = SUM(ISNULL(h.TienCK, 0)),
        TienThue = SUM(ISNULL(h.TienThue, 0)), TongTien = SUM(ISNULL(h.TongTien, 0)),
        SoDiemTang = SUM(ISNULL(g.SoDiemTang, 0))
    FROM dbo.S07T_TheVip_GiaoDich g
    INNER JOIN dbo.S07T_TheVip v ON v.MaThe = g.MaThe
    INNER JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = g.ID1 AND h.Huy = 0
    WHERE g.LoaiPhieu = N'PhaiThu' AND g.ThuocTinh = N'Tang'
      AND (ISNULL(@TuNgay, '') = '' OR h.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR h.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaTheVip, '') = '' OR v.MaThe = @MaTheVip)
      AND (ISNULL(@TenKH, '') = '' OR v.TenKH LIKE N'%' + @TenKH + N'%')
    GROUP BY v.MaThe, v.TenThe_V, v.TenKH, v.DienThoai, v.LoaiThe
    ORDER BY v.MaThe;
END
GO

IF OBJECT_ID(N'[dbo].[S07S_BCDoanhSoTheVipChiTiet]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_BCDoanhSoTheVipChiTiet];
GO
CREATE PROCEDURE [dbo].[S07S_BCDoanhSoTheVipChiTiet]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTheVip nvarchar(50) = NULL
AS
BEGIN
    SELECT h.ID1, h.ID2, h.NgayHT, h.NgayLap, MaTheVip = v.MaThe, v.TenKH, v.DienThoai, h.MaKho,
        h.TienHang, h.TienThue, h.TienCK, h.TongTien, g.SoDiemTang, g.DiemTichLuy, h.DienGiai
    FROM dbo.S07T_TheVip_GiaoDich g
    INNER JOIN dbo.S07T_TheVip v ON v.MaThe = g.MaThe
    INNER JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = g.ID1 AND h.Huy = 0
    WHERE g.LoaiPhieu = N'PhaiThu' AND g.ThuocTinh = N'Tang'
      AND (ISNULL(@TuNgay, '') = '' OR h.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR h.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaTheVip, '') = '' OR v.MaThe = @MaTheVip)
    ORDER BY v.MaThe, h.NgayHT, h.ID2;
END
GO

-- Per card and item; ChietKhau = line discount, ChietKhau2 = second line discount, TienCKHoaDon =
-- the invoice discount shared over the lines by their value. @Type is passed as 1 by both callers.
IF OBJECT_ID(N'[dbo].[S10S_BC_BanHangTheoTheVip]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_BanHangTheoTheVip];
GO
CREATE PROCEDURE [dbo].[S10S_BC_BanHangTheoTheVip]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTheVip nvarchar(50) = NULL, @MaKho nvarchar(50) = NULL, @MaHang nvarchar(50) = NULL, @Type int = 1
AS
BEGIN
    SELECT MaThe = v.MaThe, MaTheVip = v.MaThe, TenThe = ISNULL(v.TenKH, v.TenThe_V), i.MaHang,
        TenHang = hh.TenHang_V, i.MaDVT,
        SoLuong = SUM(ISNULL(i.SoLuong, 0)),
        DoanhThu = SUM(ISNULL(i.TienHang, 0)),
        ChietKhau = SUM(ISNULL(i.TienCK, 0)),
        ChietKhau2 = SUM(ISNULL(i.TienCK2, 0)),
        TienCKHoaDon = SUM(CASE WHEN ISNULL(h.TienHang, 0) = 0 THEN 0
                                ELSE ISNULL(h.TienCKMaster, 0) * ISNULL(i.TienHang, 0) / h.TienHang END),
        ThueGTGT = SUM(ISNULL(i.TienVAT, 0)),
        TongTien = SUM(ISNULL(i.ThanhTien, 0))
    FROM dbo.S07T_TheVip_GiaoDich g
    INNER JOIN dbo.S07T_TheVip v ON v.MaThe = g.MaThe
    INNER JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = g.ID1 AND h.Huy = 0
    INNER JOIN dbo.S04T_HOADONBAN_ITEM i ON i.ID1 = h.ID1 AND i.Huy = 0
    LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = i.MaHang
    WHERE g.LoaiPhieu = N'PhaiThu' AND g.ThuocTinh = N'Tang'
      AND (ISNULL(@TuNgay, '') = '' OR h.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR h.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaTheVip, '') = '' OR v.MaThe = @MaTheVip)
      AND (ISNULL(@MaKho, '') = '' OR ISNULL(i.MaKho, h.MaKho) = @MaKho)
      AND (ISNULL(@MaHang, '') = '' OR i.MaHang = @MaHang)
    GROUP BY v.MaThe, v.TenKH, v.TenThe_V, i.MaHang, hh.TenHang_V, i.MaDVT
    ORDER BY v.MaThe, i.MaHang;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Glass production (PhieuCatRepository, PhieuVoKinh, TongQuanSXKinhRepository): cutting slips
-- (S06T_SXK_PhieuCat: TrangThai 0 draft, 1 posted to stock, 9 cancelled; the sheets cut from
-- (_Nguon: LoaiNguon PHOI new sheet / DU off-cut) and what came out (_KetQua: Loai TP pane of an
-- order or invoice line, DU off-cut kept, PHE scrap)), the off-cut store (S06T_SXK_KinhDu:
-- TrangThai 0 in stock, 1 used, 9 voided) and breakage slips (S06T_SXK_PhieuVo_INFO / _ITEM).
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S06T_SXK_PhieuCat]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_PhieuCat] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SoPhieu] nvarchar(50) NULL,
    [NgayCat] datetime NULL,
    [MaHang] nvarchar(50) NULL,
    [NguonTam] varchar(20) NULL,
    [MaNVCat] nvarchar(50) NULL,
    [MayCat] nvarchar(250) NULL,
    [MaKhoXuat] nvarchar(50) NULL,
    [MaKhoDu] nvarchar(50) NULL,
    [PheKg] decimal(18,4) NULL,
    [GiaM2] decimal(18,4) NULL,
    [ID1PhieuXuat] nvarchar(50) NULL,
    [ID1PhieuNhapDu] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL,
    [NguoiHuy] nvarchar(50) NULL,
    [NgayHuy] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_SXK_PhieuCat_Nguon]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_PhieuCat_Nguon] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PhieuCatID] bigint NULL,
    [STT] int NULL,
    [LoaiNguon] varchar(20) NULL,
    [MaHang] nvarchar(50) NULL,
    [IdLot] varchar(50) NULL,
    [SoLot] nvarchar(50) NULL,
    [KinhDuID] bigint NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [SoTam] int NULL,
    [M2] decimal(18,4) NULL,
    [ViTri] nvarchar(250) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_SXK_PhieuCat_KetQua]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_PhieuCat_KetQua] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PhieuCatID] bigint NULL,
    [STT] int NULL,
    [Loai] varchar(20) NULL,
    [TamID] bigint NULL,
    [IDItemHD] bigint NULL,
    [ID1HD] nvarchar(50) NULL,
    [KinhDuID] bigint NULL,
    [NguonSTT] nvarchar(50) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [SoTam] int NULL,
    [M2] decimal(18,4) NULL,
    [Kg] decimal(18,4) NULL,
    [ViTri] nvarchar(250) NULL,
    [GhiChu] nvarchar(500) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_SXK_KinhDu]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_KinhDu] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaDu] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [M2] decimal(18,4) NULL,
    [MaKho] nvarchar(50) NULL,
    [ViTri] nvarchar(250) NULL,
    [TrangThai] int NOT NULL DEFAULT ((0)),
    [PhieuCatTaoID] bigint NULL,
    [PhieuCatDungID] bigint NULL,
    [NgayTao] datetime NULL
);
GO

-- Breakage slip: the panes broken at stage CongDoanVo (CAT, MAI, KHOAN, TOI, DONGKIEN, CONGTRINH),
-- cause MaNN per pane; LamLai = remake the pane (TamMoiID / MaTamMoi = the new pane).
IF OBJECT_ID(N'[dbo].[S06T_SXK_PhieuVo_INFO]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_PhieuVo_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [CongDoanVo] varchar(20) NULL,
    [MaNVPhatHien] nvarchar(50) NULL,
    [NguoiChiuTN] nvarchar(250) NULL,
    [TrongDinhMuc] bit NOT NULL DEFAULT ((0)),
    [MaCNBP] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [TongTam] int NULL,
    [TongM2] decimal(18,4) NULL,
    [TrangThai] int NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[S06T_SXK_PhieuVo_ITEM]') IS NULL
CREATE TABLE [dbo].[S06T_SXK_PhieuVo_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [TamID] bigint NULL,
    [MaTam] nvarchar(50) NULL,
    [LenhID] bigint NULL,
    [MaHang] nvarchar(50) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [M2] decimal(18,4) NULL,
    [MaNN] nvarchar(50) NULL,
    [LamLai] bit NOT NULL DEFAULT ((0)),
    [TamMoiID] bigint NULL,
    [MaTamMoi] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Glass production order list (SXK_ListLenhSX): orders dated in the range; @TrangThai -1 = all.
IF OBJECT_ID(N'[dbo].[S06S_SXK_ListLenhSX]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_SXK_ListLenhSX];
GO
CREATE PROCEDURE [dbo].[S06S_SXK_ListLenhSX]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @TrangThai int = -1, @MaKH nvarchar(50) = NULL
AS
BEGIN
    SELECT l.ID, l.SoLenh, l.NgayLenh, l.SoHD, l.ID1HD, l.MaKH, TenKH = k.TenKH_V, l.CongTrinh, l.NgayGiao,
        l.UuTien, l.TrangThai,
        TenTrangThai = CASE l.TrangThai WHEN 0 THEN N'Chờ sản xuất' WHEN 1 THEN N'Đang sản xuất'
                                        WHEN 2 THEN N'Hoàn thành' WHEN 9 THEN N'Đã hủy' ELSE N'' END,
        SoTam = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t WHERE t.LenhID = l.ID AND t.DaVo = 0),
        M2 = (SELECT SUM(t.M2) FROM dbo.S06T_LSXKinh_Tam t WHERE t.LenhID = l.ID AND t.DaVo = 0),
        TamXong = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t WHERE t.LenhID = l.ID AND t.DaVo = 0 AND t.TT_DongKien = 2),
        l.GhiChu, l.NguoiTao, l.NgayTao
    FROM dbo.S06T_LSXKinh l
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
    WHERE (ISNULL(@TuNgay, '') = '' OR l.NgayLenh >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR l.NgayLenh < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@TrangThai, -1) = -1 OR l.TrangThai = @TrangThai)
      AND (ISNULL(@MaKH, '') = '' OR l.MaKH = @MaKH)
    ORDER BY l.NgayLenh DESC, l.SoLenh DESC;
END
GO

-- Cutting slip list (SXK_ListPhieuCat): slips cut in the range; @TrangThai -1 = all.
IF OBJECT_ID(N'[dbo].[S06S_SXK_ListPhieuCat]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_SXK_ListPhieuCat];
GO
CREATE PROCEDURE [dbo].[S06S_SXK_ListPhieuCat]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @TrangThai int = -1, @MaHang nvarchar(50) = NULL
AS
BEGIN
    SELECT p.ID, p.SoPhieu, p.NgayCat, p.MaHang, TenHang = h.TenHang_V, p.NguonTam, p.MaNVCat, ThoCat = nv.TenKH_V,
        p.MayCat, p.MaKhoXuat, p.MaKhoDu, p.PheKg, p.GiaM2, p.TrangThai,
        TenTrangThai = CASE p.TrangThai WHEN 1 THEN N'Đã ghi kho' WHEN 9 THEN N'Đã hủy' ELSE N'Nháp' END,
        SoTamNguon = (SELECT SUM(n.SoTam) FROM dbo.S06T_SXK_PhieuCat_Nguon n WHERE n.PhieuCatID = p.ID),
        M2Nguon = (SELECT SUM(n.M2) FROM dbo.S06T_SXK_PhieuCat_Nguon n WHERE n.PhieuCatID = p.ID),
        SoTamTP = (SELECT SUM(q.SoTam) FROM dbo.S06T_SXK_PhieuCat_KetQua q WHERE q.PhieuCatID = p.ID AND q.Loai = 'TP'),
        M2TP = (SELECT SUM(q.M2) FROM dbo.S06T_SXK_PhieuCat_KetQua q WHERE q.PhieuCatID = p.ID AND q.Loai = 'TP'),
        M2Du = (SELECT SUM(q.M2) FROM dbo.S06T_SXK_PhieuCat_KetQua q WHERE q.PhieuCatID = p.ID AND q.Loai = 'DU'),
        p.GhiChu, p.NguoiTao, p.NgayTao
    FROM dbo.S06T_SXK_PhieuCat p
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = p.MaHang
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVCat
    WHERE (ISNULL(@TuNgay, '') = '' OR p.NgayCat >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR p.NgayCat < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@TrangThai, -1) = -1 OR p.TrangThai = @TrangThai)
      AND (ISNULL(@MaHang, '') = '' OR p.MaHang = @MaHang)
    ORDER BY p.NgayCat DESC, p.SoPhieu DESC;
END
GO

-- Breakage slip list (SXK_ListPhieuVo): slips in the range, not cancelled.
IF OBJECT_ID(N'[dbo].[S06S_SXK_ListPhieuVo]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_SXK_ListPhieuVo];
GO
CREATE PROCEDURE [dbo].[S06S_SXK_ListPhieuVo]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @CongDoanVo varchar(20) = NULL, @MaNN nvarchar(50) = NULL
AS
BEGIN
    SELECT p.ID1, p.ID2, p.NgayLap, p.NgayHT, p.CongDoanVo, p.MaNVPhatHien, NguoiPhatHien = nv.TenKH_V,
        p.NguoiChiuTN, p.TrongDinhMuc, p.TongTam, p.TongM2, p.GhiChu, p.MaNVLap
    FROM dbo.S06T_SXK_PhieuVo_INFO p
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = p.MaNVPhatHien
    WHERE p.Huy = 0
      AND (ISNULL(@TuNgay, '') = '' OR p.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR p.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@CongDoanVo, '') = '' OR p.CongDoanVo = @CongDoanVo)
      AND (ISNULL(@MaNN, '') = '' OR EXISTS (SELECT 1 FROM dbo.S06T_SXK_PhieuVo_ITEM i
                                             WHERE i.ID1 = p.ID1 AND i.Huy = 0 AND i.MaNN = @MaNN))
    ORDER BY p.NgayLap DESC, p.ID2 DESC;
END
GO

-- Glass production overview (S06F_TongQuanSXKinh): eight result sets in this order: key figures
-- (one row), stage load (CAT, MAI, KHOAN, TOI, DONGKIEN: panes waiting (state 0) / in progress
-- (1) / done in the period, from the stage log), orders needing attention (late or due within
-- 3 days, not finished), breakage by stage, breakage by cause, output per day (m2 packed), off-cut
-- stock per glass, and the latest stage confirmations.
IF OBJECT_ID(N'[dbo].[S06S_SXK_TongQuan]') IS NOT NULL DROP PROCEDURE [dbo].[S06S_SXK_TongQuan];
GO
CREATE PROCEDURE [dbo].[S06S_SXK_TongQuan]
    @TuNgay datetime, @DenNgay datetime
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, @DenNgay);
    DECLARE @DauThang datetime = DATEADD(day, 1 - DAY(GETDATE()), CAST(CAST(GETDATE() AS date) AS datetime));
    DECLARE @SoNgay int = DATEDIFF(day, @TuNgay, @Den);
    DECLARE @TruocTu datetime = DATEADD(day, -@SoNgay, @TuNgay);

    -- 0: key figures
    SELECT
        SoLenhDangSX = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh WHERE TrangThai IN (0, 1)),
        SoLenhQuaHan = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh WHERE TrangThai IN (0, 1) AND NgayGiao < CAST(GETDATE() AS date)),
        SoLenhSapGiao = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh WHERE TrangThai IN (0, 1)
                         AND NgayGiao >= CAST(GETDATE() AS date) AND NgayGiao < DATEADD(day, 3, CAST(GETDATE() AS date))),
        SoLenhSapGiaoZenvitia = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh WHERE TrangThai IN (0, 1)
                         AND NgayGiao >= CAST(GETDATE() AS date) AND NgayGiao < DATEADD(day, 3, CAST(GETDATE() AS date))),
        SoTamTrongXuong = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
                           WHERE l.TrangThai IN (0, 1) AND t.DaVo = 0 AND t.TT_DongKien <> 2),
        M2TrongXuong = (SELECT ISNULL(SUM(t.M2), 0) FROM dbo.S06T_LSXKinh_Tam t INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
                        WHERE l.TrangThai IN (0, 1) AND t.DaVo = 0 AND t.TT_DongKien <> 2),
        TamQuaHan = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
                     WHERE l.TrangThai IN (0, 1) AND t.DaVo = 0 AND t.TT_DongKien <> 2 AND l.NgayGiao < CAST(GETDATE() AS date)),
        TamChuaInTem = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
                        WHERE l.TrangThai IN (0, 1) AND t.DaVo = 0 AND ISNULL(t.SoLanInTem, 0) = 0),
        TamLamLai = (SELECT COUNT(*) FROM dbo.S06T_SXK_PhieuVo_ITEM i INNER JOIN dbo.S06T_SXK_PhieuVo_INFO p ON p.ID1 = i.ID1
                     WHERE p.Huy = 0 AND i.Huy = 0 AND i.LamLai = 1 AND p.NgayLap >= @TuNgay AND p.NgayLap < @Den),
        TamChuaCatLai = (SELECT COUNT(*) FROM dbo.S06T_SXK_PhieuVo_ITEM i INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = i.TamMoiID
                         WHERE i.Huy = 0 AND i.LamLai = 1 AND t.TT_Cat = 0),
        DongKienKy = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_NhatKy n WHERE n.MaCD = 'DONGKIEN' AND n.TrangThaiMoi = 2
                      AND n.ThoiGian >= @TuNgay AND n.ThoiGian < @Den),
        M2DongKienKy = (SELECT ISNULL(SUM(t.M2), 0) FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID
                        WHERE n.MaCD = 'DONGKIEN' AND n.TrangThaiMoi = 2 AND n.ThoiGian >= @TuNgay AND n.ThoiGian < @Den),
        M2DongKienTruoc = (SELECT ISNULL(SUM(t.M2), 0) FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID
                           WHERE n.MaCD = 'DONGKIEN' AND n.TrangThaiMoi = 2 AND n.ThoiGian >= @TruocTu AND n.ThoiGian < @TuNgay),
        M2DongKienThang = (SELECT ISNULL(SUM(t.M2), 0) FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID
                           WHERE n.MaCD = 'DONGKIEN' AND n.TrangThaiMoi = 2 AND n.ThoiGian >= @DauThang),
        M2NguonCatThang = (SELECT ISNULL(SUM(n.M2), 0) FROM dbo.S06T_SXK_PhieuCat_Nguon n INNER JOIN dbo.S06T_SXK_PhieuCat p ON p.ID = n.PhieuCatID
                           WHERE p.TrangThai = 1 AND p.NgayCat >= @DauThang),
        HieuSuatCat = (SELECT CASE WHEN ISNULL(SUM(n.M2), 0) = 0 THEN 0 ELSE
                              100.0 * (SELECT ISNULL(SUM(q.M2), 0) FROM dbo.S06T_SXK_PhieuCat_KetQua q INNER JOIN dbo.S06T_SXK_PhieuCat p2 ON p2.ID = q.PhieuCatID
                                       WHERE p2.TrangThai = 1 AND p2.NgayCat >= @DauThang AND q.Loai IN ('TP', 'DU')) / SUM(n.M2) END
                       FROM dbo.S06T_SXK_PhieuCat_Nguon n INNER JOIN dbo.S06T_SXK_PhieuCat p ON p.ID = n.PhieuCatID
                       WHERE p.TrangThai = 1 AND p.NgayCat >= @DauThang),
        TamVoThang = (SELECT COUNT(*) FROM dbo.S06T_SXK_PhieuVo_ITEM i INNER JOIN dbo.S06T_SXK_PhieuVo_INFO p ON p.ID1 = i.ID1
                      WHERE p.Huy = 0 AND i.Huy = 0 AND p.NgayLap >= @DauThang),
        M2VoThang = (SELECT ISNULL(SUM(i.M2), 0) FROM dbo.S06T_SXK_PhieuVo_ITEM i INNER JOIN dbo.S06T_SXK_PhieuVo_INFO p ON p.ID1 = i.ID1
                     WHERE p.Huy = 0 AND i.Huy = 0 AND p.NgayLap >= @DauThang),
        ThangVo = MONTH(GETDATE()),
        PhieuCatNhap = (SELECT COUNT(*) FROM dbo.S06T_SXK_PhieuCat WHERE TrangThai = 0),
        KinhDuSoMau = (SELECT COUNT(*) FROM dbo.S06T_SXK_KinhDu WHERE TrangThai = 0),
        KinhDuM2 = (SELECT ISNULL(SUM(M2), 0) FROM dbo.S06T_SXK_KinhDu WHERE TrangThai = 0);

    -- 1: stage load
    SELECT c.MaCD,
        Cho = SUM(CASE c.TT WHEN 0 THEN 1 ELSE 0 END), ChoM2 = SUM(CASE c.TT WHEN 0 THEN c.M2 ELSE 0 END),
        Dang = SUM(CASE c.TT WHEN 1 THEN 1 ELSE 0 END), DangM2 = SUM(CASE c.TT WHEN 1 THEN c.M2 ELSE 0 END),
        XongKy = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_NhatKy n WHERE n.MaCD = c.MaCD AND n.TrangThaiMoi = 2
                  AND n.ThoiGian >= @TuNgay AND n.ThoiGian < @Den),
        XongKyM2 = (SELECT ISNULL(SUM(t2.M2), 0) FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t2 ON t2.ID = n.TamID
                    WHERE n.MaCD = c.MaCD AND n.TrangThaiMoi = 2 AND n.ThoiGian >= @TuNgay AND n.ThoiGian < @Den)
    FROM (SELECT MaCD = 'CAT', TT = t.TT_Cat, t.M2, t.LenhID, t.DaVo FROM dbo.S06T_LSXKinh_Tam t
          UNION ALL SELECT 'MAI', t.TT_Mai, t.M2, t.LenhID, t.DaVo FROM dbo.S06T_LSXKinh_Tam t
          UNION ALL SELECT 'KHOAN', t.TT_Khoan, t.M2, t.LenhID, t.DaVo FROM dbo.S06T_LSXKinh_Tam t
          UNION ALL SELECT 'TOI', t.TT_Toi, t.M2, t.LenhID, t.DaVo FROM dbo.S06T_LSXKinh_Tam t
          UNION ALL SELECT 'DONGKIEN', t.TT_DongKien, t.M2, t.LenhID, t.DaVo FROM dbo.S06T_LSXKinh_Tam t) c
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = c.LenhID
    WHERE l.TrangThai IN (0, 1) AND c.DaVo = 0
    GROUP BY c.MaCD;

    -- 2: orders needing attention
    SELECT TOP (20) l.ID, l.SoLenh, l.SoHD, TenKH = k.TenKH_V, l.CongTrinh, l.NgayGiao, l.TrangThai,
        SoNgayCon = DATEDIFF(day, CAST(GETDATE() AS date), l.NgayGiao),
        SoTam = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t WHERE t.LenhID = l.ID AND t.DaVo = 0),
        TamXong = (SELECT COUNT(*) FROM dbo.S06T_LSXKinh_Tam t WHERE t.LenhID = l.ID AND t.DaVo = 0 AND t.TT_DongKien = 2),
        M2 = (SELECT ISNULL(SUM(t.M2), 0) FROM dbo.S06T_LSXKinh_Tam t WHERE t.LenhID = l.ID AND t.DaVo = 0),
        CongDoanKet = (SELECT TOP (1) n.MaCD FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID
                       WHERE t.LenhID = l.ID ORDER BY n.ThoiGian DESC)
    FROM dbo.S06T_LSXKinh l
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
    WHERE l.TrangThai IN (0, 1) AND l.NgayGiao < DATEADD(day, 3, CAST(GETDATE() AS date))
    ORDER BY l.NgayGiao, l.UuTien DESC;

    -- 3: breakage by stage (period)
    SELECT p.CongDoanVo, SoTam = COUNT(*), M2 = ISNULL(SUM(i.M2), 0)
    FROM dbo.S06T_SXK_PhieuVo_ITEM i INNER JOIN dbo.S06T_SXK_PhieuVo_INFO p ON p.ID1 = i.ID1
    WHERE p.Huy = 0 AND i.Huy = 0 AND p.NgayLap >= @TuNgay AND p.NgayLap < @Den
    GROUP BY p.CongDoanVo;

    -- 4: breakage by cause (period)
    SELECT i.MaNN, TenNN = ISNULL(nn.TenNN, i.MaNN), SoTam = COUNT(*), M2 = ISNULL(SUM(i.M2), 0)
    FROM dbo.S06T_SXK_PhieuVo_ITEM i INNER JOIN dbo.S06T_SXK_PhieuVo_INFO p ON p.ID1 = i.ID1
    LEFT JOIN dbo.S06T_SXK_NguyenNhanVo nn ON nn.MaNN = i.MaNN
    WHERE p.Huy = 0 AND i.Huy = 0 AND p.NgayLap >= @TuNgay AND p.NgayLap < @Den
    GROUP BY i.MaNN, nn.TenNN
    ORDER BY COUNT(*) DESC;

    -- 5: output per day (panes packed)
    SELECT Ngay = CAST(n.ThoiGian AS date), SoTam = COUNT(*), M2 = ISNULL(SUM(t.M2), 0)
    FROM dbo.S06T_LSXKinh_NhatKy n INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID
    WHERE n.MaCD = 'DONGKIEN' AND n.TrangThaiMoi = 2 AND n.ThoiGian >= @TuNgay AND n.ThoiGian < @Den
    GROUP BY CAST(n.ThoiGian AS date)
    ORDER BY CAST(n.ThoiGian AS date);

    -- 6: off-cut stock per glass
    SELECT kd.MaHang, TenHang = ISNULL(h.TenHang_V, kd.MaHang), SoMau = COUNT(*), M2 = ISNULL(SUM(kd.M2), 0)
    FROM dbo.S06T_SXK_KinhDu kd LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = kd.MaHang
    WHERE kd.TrangThai = 0
    GROUP BY kd.MaHang, h.TenHang_V
    ORDER BY SUM(kd.M2) DESC;

    -- 7: latest stage confirmations (one row per stage, order, user and minute)
    SELECT TOP (30) n.MaCD, n.TrangThaiMoi, n.NguoiDung, ThoiGian = MAX(n.ThoiGian), l.SoLenh, TenKH = k.TenKH_V, SoTam = COUNT(*)
    FROM dbo.S06T_LSXKinh_NhatKy n
    INNER JOIN dbo.S06T_LSXKinh_Tam t ON t.ID = n.TamID
    INNER JOIN dbo.S06T_LSXKinh l ON l.ID = t.LenhID
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = l.MaKH
    WHERE n.ThoiGian >= @TuNgay AND n.ThoiGian < @Den
    GROUP BY n.MaCD, n.TrangThaiMoi, n.NguoiDung, l.SoLenh, k.TenKH_V, CONVERT(varchar(16), n.ThoiGian, 120)
    ORDER BY MAX(n.ThoiGian) DESC;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Transport: the vehicle repair slip (LG_PhieuSuaChua) is kept as a purchase invoice
-- (S03T_HoaDonMua_INFO / _ITEM, LoaiCT 'HDMSC', MaXe = the vehicle), loaded like one
-- (HoaDonMuaEntity: S03S_GetDataInfo_HoaDonMuaHang / S03S_GetDataItem_HoaDonMuaHang).
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S03S_GetDataInfo_HoaDonMuaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataInfo_HoaDonMuaHang];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataInfo_HoaDonMuaHang]
    @ID1 nvarchar(50), @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT a.*, TenKH = kh.TenKH_V
    FROM dbo.S03T_HoaDonMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE a.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S03S_GetDataItem_HoaDonMuaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S03S_GetDataItem_HoaDonMuaHang];
GO
CREATE PROCEDURE [dbo].[S03S_GetDataItem_HoaDonMuaHang]
    @ID1 nvarchar(50), @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT i.*, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
        DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT), TenKho = k.TenKho_V
    FROM dbo.S03T_HoaDonMua_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    WHERE i.ID1 = @ID1 AND i.Huy = 0
    ORDER BY ISNULL(i.RowOrder, 0), i.ID;
END
GO

-- Repair slip list (BKVanChuyen / BkChungTuVcLoaders): the purchase invoices that LG_PhieuSuaChua saves (LoaiCT
-- 'HDMSC', whatever the list's hidden @LoaiCT 'HDSC' says) in the range.
IF OBJECT_ID(N'[dbo].[LG_GetList_PhieuSuaChua]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetList_PhieuSuaChua];
GO
CREATE PROCEDURE [dbo].[LG_GetList_PhieuSuaChua]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL, @NVKD nvarchar(50) = NULL, @MaXe nvarchar(50) = NULL, @NhomKH nvarchar(50) = NULL,
    @MaKho nvarchar(50) = NULL, @MaNV nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL,
    @Huy nvarchar(10) = NULL, @Type int = 0, @LoaiCT nvarchar(50) = N'HDSC'
AS
BEGIN
    SELECT a.*, TenKH = kh.TenKH_V
    FROM dbo.S03T_HoaDonMua_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE a.LoaiCT = N'HDMSC'
      AND ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, '') IN ('1', 'true', 'True') THEN 1 ELSE 0 END
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, '') = '' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaXe, '') = '' OR a.MaXe = @MaXe)
      AND (ISNULL(@MaKho, '') = '' OR a.MaKho = @MaKho)
      AND (ISNULL(@MaNV, '') = '' OR a.MaNVLap = @MaNV)
      AND (ISNULL(@MaCN, '') = '' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, '') = '' OR a.MaCNBP = @MaBP)
    ORDER BY a.NgayHT DESC, a.ID2 DESC;
END
GO
