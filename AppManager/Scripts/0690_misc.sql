-- Objects that no earlier script ships and that screens read when they open:
--  * S02T_PhieuTongHop_INFO / _ITEM: general vouchers. The debt offset list (CongNo/BkBuTruCongNoLoader,
--    Modules/BKThuChi: LoaiCT 'BTCN', GhiSo, TongHop, Huy) and its "Chứng từ công nợ" list
--    (select * from S02T_PhieuTongHop_ITEM where ID1 = ..., key ID); BKKho / BKSanXuat / BkLenhSxLoader
--    cancel rows by ID1 (Huy = 1).
--  * S01T_PhieuKiemKe_INFO / _Item: stock count vouchers (S01F_PhieuKiemKe, PosTtKhoWidget).
--  * S10T_SoHangHoa: the goods ledger (one row per goods line of a posted voucher; LoaiNX 'Nhap'/'Xuat').
--    Readers: PosHome/Widgets/PosTtKhoWidget, Pos_BaoCao/S10_OnhandData, S10F_Onhand, TruyVanNhapXuatLotDate,
--    BangGiaRepository, BkGiaSiLoader, BkHangHoaLoader / BkKhachHangLoader (warranty check), PosGiaCong(s),
--    PhieuCatRepository, AllReportLookups (lots), PosDanhMuc.
--  * S10T_SoTongHop: the general ledger of postings (debt side per voucher). Readers: KhachHangOverviewRepository,
--    PosBanHang(s), PosMuaHang(s), HoaDonSiGhiSoQueue, Pos_ThuChis, S05F_PhieuThuTien_TCN, PosHopDong, BkKhachHangLoader.
--  * Home_TongHop (FrmBCTongHop, the "Xem tất cả" of the home overview widget, no parameters),
--    S00S_PurchaseSchemeByMonth (BcQuanTriLoaders / PosReportSources "S10F_BC_KHMuaHang"),
--    S10S_BC_THChiPhiCuaDNTT (S10F_BC_THChiPhiCuaDNTT, BcTHChiPhiCuaDNTTLoader).
--  * sys_ApprovalRules (SYSF_ApprovalPolicies), SYS_GetCodeName_PPTinhGiaVon (S00F_HangHoa),
--    S00S_GetCodeName_HinhThucTT (payment-method lookups), S10S_LayTonKhoDauKy2 (stock card opening).
-- Stock balances follow 0670: S00T_DKTonKho of the year + movements S10V_NhapXuatKho from 1 January.

IF OBJECT_ID(N'[dbo].[S02T_PhieuTongHop_INFO]') IS NULL
CREATE TABLE [dbo].[S02T_PhieuTongHop_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [DienGiai] nvarchar(500) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongHop] bit NOT NULL DEFAULT ((0)),
    [GhiSo] bit NOT NULL DEFAULT ((0)),
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Lines of a general voucher: for an offset, the receivable / payable documents set against each other
-- (ThuocTinh 'PhaiThu' / 'PhaiTra') and the amount offset.
IF OBJECT_ID(N'[dbo].[S02T_PhieuTongHop_ITEM]') IS NULL
CREATE TABLE [dbo].[S02T_PhieuTongHop_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID1CT] nvarchar(50) NULL,
    [ID2CT] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayCT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [ThuocTinh] nvarchar(50) NULL,
    [SoTien] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Stock count vouchers (S01F_PhieuKiemKe via KiemKeKhoEntity: LoaiCT 'PKK', its totals TongTienHang /
-- TongChenhLech; PosTtKhoWidget counts those not yet done by TrangThaiCT; its Export (F8) writes TongTien in
-- words). Lines: the counted goods with the book balance (SLTon), the difference (SoLuong) and its value (ThanhTien).
IF OBJECT_ID(N'[dbo].[S01T_PhieuKiemKe_INFO]') IS NULL
CREATE TABLE [dbo].[S01T_PhieuKiemKe_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKho] nvarchar(50) NULL,
    [NhomHang] nvarchar(50) NULL,
    [NguoiDaiDien] nvarchar(250) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [GhiChu] nvarchar(500) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [TongTienHang] decimal(18,4) NULL,
    [TongChenhLech] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[S01T_PhieuKiemKe_Item]') IS NULL
CREATE TABLE [dbo].[S01T_PhieuKiemKe_Item] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [LoaiNX] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaBarCode] nvarchar(100) NULL,
    [TenHang] nvarchar(500) NULL,
    [TenHang2] nvarchar(500) NULL,
    [TenQuyCach] nvarchar(250) NULL,
    [TenSize] nvarchar(100) NULL,
    [TenMau] nvarchar(100) NULL,
    [DVT] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [TenDVT] nvarchar(250) NULL,
    [MaKho] nvarchar(50) NULL,
    [TenKho] nvarchar(250) NULL,
    [ViTriKho] nvarchar(50) NULL,
    [SLTon] decimal(18,4) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [STTien] bit NULL DEFAULT ((0)),
    [IdLot] nvarchar(50) NULL,
    [SoLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S10T_SoHangHoa]') IS NULL
CREATE TABLE [dbo].[S10T_SoHangHoa] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiNX] nvarchar(10) NULL,
    [NgayLap] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [ViTriKho] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [DVT] nvarchar(50) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [SoLuongM] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [SoLuongM3] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SLNhap] decimal(18,4) NULL,
    [SLXuat] decimal(18,4) NULL,
    [Gia] decimal(18,4) NULL,
    [DonGia] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienNhap] decimal(18,4) NULL,
    [TienXuat] decimal(18,4) NULL,
    [TienVon] decimal(18,4) NULL,
    [IdLot] nvarchar(50) NULL,
    [SoLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [DienGiai] nvarchar(500) NULL,
    [MaKy] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[S10T_SoTongHop]') IS NULL
CREATE TABLE [dbo].[S10T_SoTongHop] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [SoPhieu] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [DienGiai] nvarchar(500) NULL,
    [ThuocTinh] nvarchar(50) NULL,
    [TienHangPhaiThu] decimal(18,4) NULL,
    [TienHangPhaiTra] decimal(18,4) NULL,
    [TienPhaiThu_VND] decimal(18,4) NULL,
    [TienPhaiTra_VND] decimal(18,4) NULL
);
GO

-- Overall summary: per indicator the figure of today, this month and this year. Revenue = sales invoices
-- less customer returns; receipts / payments from S05T_ThuChiTien; the debts are the open balances now.
IF OBJECT_ID(N'[dbo].[Home_TongHop]') IS NOT NULL DROP PROCEDURE [dbo].[Home_TongHop];
GO
CREATE PROCEDURE [dbo].[Home_TongHop]
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    DECLARE @Thang datetime = DATEADD(day, 1 - DAY(@Ngay), @Ngay);
    DECLARE @Nam datetime = DATEADD(month, 1 - MONTH(@Thang), @Thang);
    CREATE TABLE #P (STT int, ChiTieu nvarchar(250), NgayLap datetime, GiaTri decimal(18,4));
    INSERT INTO #P SELECT 1, N'Doanh thu bán hàng', NgayLap, ISNULL(TongTien, 0)
        FROM dbo.S04T_HOADONBAN_INFO WHERE ISNULL(Huy, 0) = 0 AND NgayLap >= @Nam;
    INSERT INTO #P SELECT 1, N'Doanh thu bán hàng', NgayLap, -ISNULL(TongTien, 0)
        FROM dbo.S04T_PhieuTraHangKH_INFO WHERE ISNULL(Huy, 0) = 0 AND NgayLap >= @Nam;
    INSERT INTO #P SELECT 2, N'Số hóa đơn bán', NgayLap, 1
        FROM dbo.S04T_HOADONBAN_INFO WHERE ISNULL(Huy, 0) = 0 AND NgayLap >= @Nam;
    INSERT INTO #P SELECT 3, N'Hàng trả lại', NgayLap, ISNULL(TongTien, 0)
        FROM dbo.S04T_PhieuTraHangKH_INFO WHERE ISNULL(Huy, 0) = 0 AND NgayLap >= @Nam;
    INSERT INTO #P SELECT 4, N'Mua hàng', NgayLap, ISNULL(TongTien, 0)
        FROM dbo.S03T_HoaDonMua_INFO WHERE ISNULL(Huy, 0) = 0 AND NgayLap >= @Nam;
    INSERT INTO #P SELECT 5, N'Thu tiền', NgayLap, ISNULL(TongTien, 0)
        FROM dbo.S05T_ThuChiTien WHERE ISNULL(Huy, 0) = 0 AND ThuChi = 'Thu' AND NgayLap >= @Nam;
    INSERT INTO #P SELECT 6, N'Chi tiền', NgayLap, ISNULL(TongTien, 0)
        FROM dbo.S05T_ThuChiTien WHERE ISNULL(Huy, 0) = 0 AND ThuChi = 'Chi' AND NgayLap >= @Nam;
    SELECT STT = k.STT, ChiTieu = k.ChiTieu,
        HomNay = ISNULL((SELECT SUM(p.GiaTri) FROM #P p WHERE p.STT = k.STT AND p.NgayLap >= @Ngay AND p.NgayLap < DATEADD(day, 1, @Ngay)), 0),
        ThangNay = ISNULL((SELECT SUM(p.GiaTri) FROM #P p WHERE p.STT = k.STT AND p.NgayLap >= @Thang AND p.NgayLap < DATEADD(month, 1, @Thang)), 0),
        NamNay = ISNULL((SELECT SUM(p.GiaTri) FROM #P p WHERE p.STT = k.STT AND p.NgayLap >= @Nam AND p.NgayLap < DATEADD(year, 1, @Nam)), 0)
    FROM (SELECT 1 AS STT, N'Doanh thu bán hàng' AS ChiTieu UNION ALL SELECT 2, N'Số hóa đơn bán'
          UNION ALL SELECT 3, N'Hàng trả lại' UNION ALL SELECT 4, N'Mua hàng'
          UNION ALL SELECT 5, N'Thu tiền' UNION ALL SELECT 6, N'Chi tiền') k
    UNION ALL
    SELECT 7, N'Công nợ phải thu', 0, 0, ISNULL((SELECT SUM(TienConNo) FROM dbo.S10T_CongNoCT_PhaiThu WHERE ISNULL(HetNo, 0) = 0), 0)
    UNION ALL
    SELECT 8, N'Công nợ phải trả', 0, 0, ISNULL((SELECT SUM(TienConNo) FROM dbo.S10T_CongNoCT_PhaiTra WHERE ISNULL(HetNo, 0) = 0), 0)
    ORDER BY 1;
    DROP TABLE #P;
END
GO

-- Purchase plan (S10F_BC_KHMuaHang): per warehouse and goods, the balance at @FromDate (SLTon), the
-- average issued per month over the @SoThang months before @FromDate (SLXuatBQ, transfers left out), the
-- need over the next @SoThang months (SLNhuCau = SLXuatBQ * @SoThang) and the quantity to buy
-- (SLCanMua = need + minimum stock - balance, not below 0). @MaKho / @MaHang / @NhomHang: '' = all.
IF OBJECT_ID(N'[dbo].[S00S_PurchaseSchemeByMonth]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_PurchaseSchemeByMonth];
GO
CREATE PROCEDURE [dbo].[S00S_PurchaseSchemeByMonth]
    @MaKho nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @FromDate datetime = NULL,
    @NhomHang nvarchar(50) = NULL,
    @SoThang int = 3,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @FromDate = CAST(CONVERT(nvarchar(10), ISNULL(@FromDate, GETDATE()), 120) AS datetime);
    IF ISNULL(@SoThang, 0) < 1 SET @SoThang = 3;
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @FromDate), @FromDate);
    DECLARE @TuNgayXuat datetime = DATEADD(month, -@SoThang, @FromDate);
    SELECT x.MaKho, x.MaHang, SLTon = SUM(x.SLTon), SLXuat = SUM(x.SLXuat)
    INTO #T
    FROM (
        SELECT d.MaKho, d.MaHang, SLTon = ISNULL(d.SoLuong, 0), SLXuat = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@FromDate)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), 0
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @FromDate
        UNION ALL
        SELECT v.MaKho, v.MaHang, 0, ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.LaCK = 0 AND v.NgayLap >= @TuNgayXuat AND v.NgayLap < @FromDate
    ) x
    WHERE (ISNULL(@MaKho, '') = '' OR x.MaKho = @MaKho)
      AND (ISNULL(@MaHang, '') = '' OR x.MaHang = @MaHang)
    GROUP BY x.MaKho, x.MaHang;
    SELECT t.MaKho, TenKho = k.TenKho_V, t.MaHang, TenHang = CASE WHEN @lang = 'e' THEN h.TenHang_E ELSE h.TenHang_V END,
        h.DVT, h.NhomHang, t.SLTon, SLTonToiThieu = ISNULL(h.SLTonToiThieu, 0),
        SLXuatBQ = t.SLXuat / @SoThang, SoThang = @SoThang, SLNhuCau = t.SLXuat,
        SLCanMua = CASE WHEN t.SLXuat + ISNULL(h.SLTonToiThieu, 0) - t.SLTon > 0
                        THEN t.SLXuat + ISNULL(h.SLTonToiThieu, 0) - t.SLTon ELSE 0 END
    FROM #T t
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = t.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = t.MaKho
    WHERE (ISNULL(@NhomHang, '') = '' OR h.NhomHang = @NhomHang)
      AND (t.SLTon <> 0 OR t.SLXuat <> 0 OR ISNULL(h.SLTonToiThieu, 0) > 0)
    ORDER BY t.MaKho, t.MaHang;
    DROP TABLE #T;
END
GO

-- Company expenses by month (S10F_BC_THChiPhiCuaDNTT): per expense code, the expense lines
-- (S05T_ThuChiTien_TM) of the payments in the period in columns T1..T12 by month of NgayLap, and the
-- total (TongCong). No dates = the current year (the menu loader passes only @MaPhi).
IF OBJECT_ID(N'[dbo].[S10S_BC_THChiPhiCuaDNTT]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_THChiPhiCuaDNTT];
GO
CREATE PROCEDURE [dbo].[S10S_BC_THChiPhiCuaDNTT]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaPhi nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), CAST(YEAR(GETDATE()) AS nvarchar(4)) + '-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), CAST(YEAR(GETDATE()) AS nvarchar(4)) + '-12-31') AS datetime));
    SELECT t.MaPhi, Thang = MONTH(a.NgayLap), ThanhTien = ISNULL(t.TongTien, 0), TenPhi = t.TenPhi
    INTO #CP
    FROM dbo.S05T_ThuChiTien_TM t
    JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(t.Huy, 0) = 0 AND ISNULL(a.ThuChi, '') = 'Chi'
      AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (ISNULL(@MaPhi, '') = '' OR t.MaPhi = @MaPhi);
    SELECT c.MaPhi, TenPhi = ISNULL(MAX(p.TenPhi_V), MAX(c.TenPhi)), NhomPhi = MAX(p.NhomPhi),
        T1 = SUM(CASE WHEN c.Thang = 1 THEN c.ThanhTien ELSE 0 END),
        T2 = SUM(CASE WHEN c.Thang = 2 THEN c.ThanhTien ELSE 0 END),
        T3 = SUM(CASE WHEN c.Thang = 3 THEN c.ThanhTien ELSE 0 END),
        T4 = SUM(CASE WHEN c.Thang = 4 THEN c.ThanhTien ELSE 0 END),
        T5 = SUM(CASE WHEN c.Thang = 5 THEN c.ThanhTien ELSE 0 END),
        T6 = SUM(CASE WHEN c.Thang = 6 THEN c.ThanhTien ELSE 0 END),
        T7 = SUM(CASE WHEN c.Thang = 7 THEN c.ThanhTien ELSE 0 END),
        T8 = SUM(CASE WHEN c.Thang = 8 THEN c.ThanhTien ELSE 0 END),
        T9 = SUM(CASE WHEN c.Thang = 9 THEN c.ThanhTien ELSE 0 END),
        T10 = SUM(CASE WHEN c.Thang = 10 THEN c.ThanhTien ELSE 0 END),
        T11 = SUM(CASE WHEN c.Thang = 11 THEN c.ThanhTien ELSE 0 END),
        T12 = SUM(CASE WHEN c.Thang = 12 THEN c.ThanhTien ELSE 0 END),
        TongCong = SUM(c.ThanhTien)
    FROM #CP c
    LEFT JOIN dbo.S00T_ChiPhi p ON p.MaPhi = c.MaPhi
    GROUP BY c.MaPhi
    ORDER BY c.MaPhi;
    DROP TABLE #CP;
END
GO

-- Rules of an approval policy (SYSF_ApprovalPolicies grid, ApprovalEntity: select * ... where PolicyID;
-- Approver cancels them with the policy): per row the business unit, the object kind and the objects
-- chosen (ObjectType / ObjectSelect, ';'-separated), the amount threshold (BreakValue), the approvers and
-- the user who saved the rule (UserTao).
IF OBJECT_ID(N'[dbo].[sys_ApprovalRules]') IS NULL
CREATE TABLE [dbo].[sys_ApprovalRules] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PolicyID] nvarchar(50) NULL,
    [BusinessUnit] nvarchar(50) NULL,
    [ObjectType] int NULL,
    [ObjectSelect] nvarchar(max) NULL,
    [BreakValue] decimal(18,4) NULL,
    [Approvers] nvarchar(max) NULL,
    [UserTao] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL
);
GO

-- Costing methods for the goods form (S00F_HangHoa CachTinhGiaVon, PosDanhMuc): TB weighted average,
-- FIFO first in first out, DD specific lot (the codes the form and the goods import set).
IF OBJECT_ID(N'[dbo].[SYS_GetCodeName_PPTinhGiaVon]') IS NOT NULL DROP PROCEDURE [dbo].[SYS_GetCodeName_PPTinhGiaVon];
GO
CREATE PROCEDURE [dbo].[SYS_GetCodeName_PPTinhGiaVon]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = N'TB', Name = CASE WHEN @lang = 'e' THEN N'Weighted average' ELSE N'Bình quân' END
    UNION ALL SELECT N'FIFO', CASE WHEN @lang = 'e' THEN N'First in first out' ELSE N'Nhập trước xuất trước' END
    UNION ALL SELECT N'DD', CASE WHEN @lang = 'e' THEN N'Specific lot' ELSE N'Đích danh' END;
END
GO

-- Payment methods / funds (LookupHinhThucTT, HinhThucTTLookup, AllReportLookups): S00T_HinhThucTT,
-- @ht 'TM' cash / 'NH' bank narrows by kind (Loai) or code, '' = all. Callers pass (lang, ht) by position
-- or by the names @lang, @ht.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_HinhThucTT]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_HinhThucTT];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_HinhThucTT]
    @lang nvarchar(10) = N'v',
    @ht nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = h.Ma, Name = CASE WHEN @lang = 'e' THEN ISNULL(h.Ten_E, h.Ten_V) ELSE h.Ten_V END, h.Loai
    FROM dbo.S00T_HinhThucTT h
    WHERE ISNULL(@ht, '') = '' OR h.Loai = @ht OR h.Ma = @ht
    ORDER BY h.Ma;
END
GO

-- Opening balance of the stock card (S10F_BC_TheKho, BcTheKhoLoader): one row, the quantity (SLTon) and
-- catch-weight quantity (SoLuongCW) of @MaHang in @MaKho (several codes with ',', '' = all) before the day
-- @DenNgay: S00T_DKTonKho of that year + movements from 1 January. @Type is passed as 0 (quantities).
IF OBJECT_ID(N'[dbo].[S10S_LayTonKhoDauKy2]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LayTonKhoDauKy2];
GO
CREATE PROCEDURE [dbo].[S10S_LayTonKhoDauKy2]
    @DenNgay nvarchar(50) = NULL,
    @MaHang nvarchar(max) = NULL,
    @MaKho nvarchar(max) = NULL,
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, ''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    DECLARE @DauNam datetime = DATEADD(day, 1 - DATEPART(dayofyear, @Den), @Den);
    DECLARE @Kho nvarchar(max) = ',' + REPLACE(ISNULL(@MaKho, ''), ' ', '') + ',';
    DECLARE @Hang nvarchar(max) = ',' + REPLACE(ISNULL(@MaHang, ''), ' ', '') + ',';
    SELECT SLTon = ISNULL(SUM(x.SL), 0), SoLuongCW = ISNULL(SUM(x.CW), 0)
    FROM (
        SELECT d.MaKho, d.MaHang, SL = ISNULL(d.SoLuong, 0), CW = CAST(0 AS decimal(18,4))
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Den)
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.SLCWNhap, 0) - ISNULL(v.SLCWXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @DauNam AND v.NgayLap < @Den
    ) x
    WHERE (@Kho = ',,' OR @Kho LIKE '%,' + x.MaKho + ',%')
      AND (@Hang = ',,' OR @Hang LIKE '%,' + x.MaHang + ',%');
END
GO
