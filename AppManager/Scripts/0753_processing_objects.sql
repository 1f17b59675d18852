-- Outsourced processing (gia công) and contracts: the vouchers of the processing forms and what their
-- lists, searches and reference views send.
--  * S08T_LenhGiaCong_INFO / _ITEM: processing orders (S08F_LenhGiaCong: header from its form, lines
--    grouped by Group1..Group5 with sizes DoDai / DoRong / DoDay, SoLuongM / M2 / M3 and the stone /
--    processing / polishing prices).
--  * S08T_PhieuNXCFLGC_INFO / _ITEM: the receipts (LoaiNX 0, LoaiCT 'NGC', S08F_PNKCongTrinh) and issues
--    (LoaiNX 1, LoaiCT 'XGC' / 'XHH', S08F_PXKTuLGC) made from the orders; a line refers to its order
--    line by ID1Ref / IDItemReft.
--  * S08T_PhieuQuyetToan_INFO / _ITEM: settlements (S08F_PhieuQuyetToan 'PQT', S08F_PhieuQuyetToanLe
--    'PQTL'), their processing orders linked through S00T_LinkChungTu (FLoai 'LGC', TID1 = settlement).
--  * Contracts and quotations are S09T_HopDong_INFO / _ITEM (LoaiCT 'PHD' / 'PBG'); documents name a
--    contract by its code (ID2) in MaHopDong, and a few by its ID1: both are matched.
-- Lists take the filters of their ReportDef (all optional); @Type 0 lists the vouchers, 1 their lines.

IF OBJECT_ID(N'[dbo].[S08T_LenhGiaCong_INFO]') IS NULL
CREATE TABLE [dbo].[S08T_LenhGiaCong_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayGiao] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [TenHD] nvarchar(500) NULL,
    [TongSL] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NULL,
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

IF OBJECT_ID(N'[dbo].[S08T_LenhGiaCong_ITEM]') IS NULL
CREATE TABLE [dbo].[S08T_LenhGiaCong_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaBarCode] nvarchar(100) NULL,
    [TenHang2] nvarchar(500) NULL,
    [DienGiai] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SoLuongM] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [SoLuongM3] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [DonGia] decimal(18,4) NULL,
    [DonGiaDa] decimal(18,4) NULL,
    [DonGiaGiaCong] decimal(18,4) NULL,
    [DonGiaDanhBong] decimal(18,4) NULL,
    [ThanhTienDa] decimal(18,4) NULL,
    [ThanhTienGiaCong] decimal(18,4) NULL,
    [ThanhTienDanhBong] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [STTien] bit NULL,
    [HangMuc] nvarchar(250) NULL,
    [Group1] nvarchar(250) NULL,
    [Group2] nvarchar(250) NULL,
    [Group3] nvarchar(250) NULL,
    [Group4] nvarchar(250) NULL,
    [Group5] nvarchar(250) NULL,
    [LoaiGC] nvarchar(50) NULL,
    [CongDoanSX] nvarchar(50) NULL,
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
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

IF OBJECT_ID(N'[dbo].[S08T_PhieuNXCFLGC_INFO]') IS NULL
CREATE TABLE [dbo].[S08T_PhieuNXCFLGC_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiNX] int NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayGiao] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [KhoNhap] nvarchar(50) NULL,
    [KhoXuat] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [NVGiaoHang] nvarchar(50) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [CongThuc] nvarchar(250) NULL,
    [TongSL] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NULL,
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

IF OBJECT_ID(N'[dbo].[S08T_PhieuNXCFLGC_ITEM]') IS NULL
CREATE TABLE [dbo].[S08T_PhieuNXCFLGC_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [LoaiNX] int NULL,
    [RowOrder] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaBarCode] nvarchar(100) NULL,
    [MaHang2] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [DienGiai] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [ViTriKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SoLuongM] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [SoLuongM3] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [DonGia] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [STTien] bit NULL,
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [HangMuc] nvarchar(250) NULL,
    [Group1] nvarchar(250) NULL,
    [Group2] nvarchar(250) NULL,
    [Group3] nvarchar(250) NULL,
    [Group4] nvarchar(250) NULL,
    [Group5] nvarchar(250) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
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

IF OBJECT_ID(N'[dbo].[S08T_PhieuQuyetToan_INFO]') IS NULL
CREATE TABLE [dbo].[S08T_PhieuQuyetToan_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [SiLe] int NULL,
    [NgayLap] datetime NULL,
    [ThoiGianLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayHoaDon] datetime NULL,
    [NgayTT] datetime NULL,
    [NgayGiaoHang] datetime NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NVGiaoHang] nvarchar(50) NULL,
    [MaTheVip] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [STTien] bit NULL,
    [ChiPhi] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongTienPhaiTra] decimal(18,4) NULL,
    [TienKhachDua] decimal(18,4) NULL,
    [NoCu] decimal(18,4) NULL,
    [DebtLimitDay] int NULL,
    [TyLeHT] decimal(18,4) NULL,
    [TyLeTT] decimal(18,4) NULL,
    [DotTT] int NULL,
    [HangMuc] nvarchar(250) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [KhoaSo] bit NULL,
    [isExport] bit NULL,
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

IF OBJECT_ID(N'[dbo].[S08T_PhieuQuyetToan_ITEM]') IS NULL
CREATE TABLE [dbo].[S08T_PhieuQuyetToan_ITEM] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [MaBarCode] nvarchar(100) NULL,
    [MaHang2] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [DienGiai] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SoLuongM] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [SoLuongM3] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [DonGia] decimal(18,4) NULL,
    [GiaBan] decimal(18,4) NULL,
    [GiaTruoc] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [DonGiaDa] decimal(18,4) NULL,
    [DonGiaGiaCong] decimal(18,4) NULL,
    [DonGiaDanhBong] decimal(18,4) NULL,
    [ThanhTienDa] decimal(18,4) NULL,
    [ThanhTienGiaCong] decimal(18,4) NULL,
    [ThanhTienDanhBong] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [STCK] bit NULL,
    [CK2] decimal(18,4) NULL,
    [TienCK2] decimal(18,4) NULL,
    [DuCK] decimal(18,4) NULL,
    [TyLeVAT] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [STTien] bit NULL,
    [KhuyenMai] bit NULL,
    [SiLe] int NULL,
    [SoLuong1Bo] decimal(18,4) NULL,
    [ThanhTien1Bo] decimal(18,4) NULL,
    [MaDVTBo] nvarchar(50) NULL,
    [DotTT] int NULL,
    [GiaTriTT] decimal(18,4) NULL,
    [SoTien] decimal(18,4) NULL,
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [HangMuc] nvarchar(250) NULL,
    [Group1] nvarchar(250) NULL,
    [Group2] nvarchar(250) NULL,
    [Group3] nvarchar(250) NULL,
    [Group4] nvarchar(250) NULL,
    [Group5] nvarchar(250) NULL,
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

-- Lines of processing order @ID1 with what receipts (LoaiNX 0) and issues (LoaiNX 1) took of each
-- line (SLDaNhap / SLDaXuat). @Type 1 (the order form) lists every line as saved; @Type 0 (the
-- receipt made from the order) only what is still to receive, as SoLuong.
IF OBJECT_ID(N'[dbo].[S08S_GetLenhGiaCongItem]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetLenhGiaCongItem];
GO
CREATE PROCEDURE [dbo].[S08S_GetLenhGiaCongItem]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @Type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.*
    FROM (
        SELECT i.ID, i.ID1, ID2 = a.ID2, i.RowOrder, i.MaHang, i.MaBienThe, i.MaBarCode, i.TenHang2, i.DienGiai,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               MaHang2 = h.MaHang2, i.MaDVT, DVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT), TenDVT = ISNULL(d.TenDVT, ISNULL(NULLIF(i.MaDVT, N''), h.DVT)),
               i.MaKho, TenKho = k.TenKho_V,
               SoLuong = CASE WHEN ISNULL(@Type, 1) = 0 THEN ISNULL(i.SoLuong, 0) - ISNULL(n.SL, 0) ELSE i.SoLuong END,
               SLLenh = i.SoLuong, SLDaNhap = ISNULL(n.SL, 0), SLDaXuat = ISNULL(xx.SL, 0),
               i.MaDVTCW, i.HSQDCW, i.SoLuongCW, i.DoDai, i.DoRong, i.DoDay, i.SoLuongM, i.SoLuongM2, i.SoLuongM3, i.CongThuc,
               i.DonGia, i.DonGiaDa, i.DonGiaGiaCong, i.DonGiaDanhBong, i.ThanhTienDa, i.ThanhTienGiaCong, i.ThanhTienDanhBong,
               i.GiaVon, i.ThanhTien, i.STTien, i.HangMuc, i.Group1, i.Group2, i.Group3, i.Group4, i.Group5, i.LoaiGC, i.CongDoanSX,
               i.SoLot, i.IdLot, i.HanDung, i.ID1Ref, i.ID2Ref, i.IDItemReft, i.GhiChu,
               i.Field1, i.Field2, i.Field3, i.Field4, i.Field5, i.Huy,
               a.MaDA, TenCongTrinh = ct.TenCT, a.MaHopDong
        FROM dbo.S08T_LenhGiaCong_ITEM i
        INNER JOIN dbo.S08T_LenhGiaCong_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT)
        LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
        LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
        LEFT JOIN (SELECT r.IDItemReft, SL = SUM(ISNULL(r.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM r
                   INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO p ON p.ID1 = r.ID1
                   WHERE p.Huy = 0 AND r.Huy = 0 AND r.LoaiNX = 0 AND r.ID1Ref = @ID1 GROUP BY r.IDItemReft) n ON n.IDItemReft = i.ID
        LEFT JOIN (SELECT r.IDItemReft, SL = SUM(ISNULL(r.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM r
                   INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO p ON p.ID1 = r.ID1
                   WHERE p.Huy = 0 AND r.Huy = 0 AND r.LoaiNX = 1 AND r.ID1Ref = @ID1 GROUP BY r.IDItemReft) xx ON xx.IDItemReft = i.ID
        WHERE i.ID1 = @ID1 AND (ISNULL(@Type, 1) <> 0 OR i.Huy = 0)
    ) x
    WHERE ISNULL(@Type, 1) <> 0 OR x.SoLuong > 0
    ORDER BY x.Group1, x.Group2, x.Group3, x.Group4, x.Group5, ISNULL(x.RowOrder, 2147483647), x.ID;
END
GO

-- Lines of processing order @ID1 that its issue takes over (S08F_PXKTuLGC.PopulateFromRef): what is
-- still to issue of each line (SoLuong = ordered - issued), ID = the order line.
IF OBJECT_ID(N'[dbo].[S08S_TaoPXKTuLGC]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_TaoPXKTuLGC];
GO
CREATE PROCEDURE [dbo].[S08S_TaoPXKTuLGC]
    @ID1 nvarchar(50),
    @lang nvarchar(5) = N'v',
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.*
    FROM (
        SELECT i.ID, i.ID1, ID2 = a.ID2, i.MaHang, i.MaBienThe, i.TenHang2, i.DienGiai,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               DVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT), TenDVT = ISNULL(d.TenDVT, ISNULL(NULLIF(i.MaDVT, N''), h.DVT)),
               SoLuong = ISNULL(i.SoLuong, 0) - ISNULL((SELECT SUM(ISNULL(r.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM r
                                                        INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO p ON p.ID1 = r.ID1
                                                        WHERE p.Huy = 0 AND r.Huy = 0 AND r.LoaiNX = 1 AND r.ID1Ref = i.ID1 AND r.IDItemReft = i.ID), 0),
               SLLenh = i.SoLuong, i.MaDVTCW, i.HSQDCW, i.SoLuongCW, i.DoDai, i.DoRong, i.DoDay, i.SoLuongM, i.SoLuongM2, i.SoLuongM3,
               i.CongThuc, i.DonGia, i.HangMuc, i.Group1, i.Group2, i.Group3, i.Group4, i.Group5, i.SoLot, i.IdLot, i.HanDung, i.GhiChu,
               a.MaDA, a.MaHopDong, i.RowOrder
        FROM dbo.S08T_LenhGiaCong_ITEM i
        INNER JOIN dbo.S08T_LenhGiaCong_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT)
        WHERE i.ID1 = @ID1 AND i.Huy = 0 AND a.Huy = 0
    ) x
    WHERE x.SoLuong > 0
    ORDER BY x.Group1, x.Group2, x.Group3, x.Group4, x.Group5, ISNULL(x.RowOrder, 2147483647), x.ID;
END
GO

-- Header and lines of a processing receipt / issue (@LoaiNX 0 / 1) for S08F_PXKTuLGC.
IF OBJECT_ID(N'[dbo].[S08S_GetDataInfo_NXCGC]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetDataInfo_NXCGC];
GO
CREATE PROCEDURE [dbo].[S08S_GetDataInfo_NXCGC]
    @ID1 nvarchar(50),
    @LoaiNX nvarchar(10) = N'1',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = CASE WHEN @lang = N'e' THEN ISNULL(kh.TenKH_E, kh.TenKH_V) ELSE kh.TenKH_V END,
           TenDuAn = ct.TenCT, DiaChiCT = ct.DiaChiCT, TenHopDong = hd.TenHD,
           TenKhoXuat = kx.TenKho_V, TenKhoNhap = kn.TenKho_V
    FROM dbo.S08T_PhieuNXCFLGC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S09T_HopDong_INFO hd ON hd.ID2 = a.MaHopDong
    LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
    LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
    WHERE a.ID1 = @ID1 AND ISNULL(a.LoaiNX, 0) = CAST(ISNULL(NULLIF(@LoaiNX, N''), N'1') AS int);
END
GO

IF OBJECT_ID(N'[dbo].[S08S_GetDataItem_NXCGC]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetDataItem_NXCGC];
GO
CREATE PROCEDURE [dbo].[S08S_GetDataItem_NXCGC]
    @ID1 nvarchar(50),
    @LoaiNX nvarchar(10) = N'1',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT), TenDVT = ISNULL(d.TenDVT, ISNULL(NULLIF(i.MaDVT, N''), h.DVT)),
           TenKho = k.TenKho_V, TenMau = ms.TenMau, TenSize = sz.TenSize
    FROM dbo.S08T_PhieuNXCFLGC_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT)
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    LEFT JOIN dbo.S00T_HangHoa_Detail bt ON bt.MaBienThe = i.MaBienThe
    LEFT JOIN dbo.S00T_MauSac ms ON ms.MaMau = bt.MauSac
    LEFT JOIN dbo.S00T_Size sz ON sz.MaSize = bt.Size
    WHERE i.ID1 = @ID1 AND ISNULL(i.LoaiNX, 0) = CAST(ISNULL(NULLIF(@LoaiNX, N''), N'1') AS int)
    ORDER BY i.Group1, i.Group2, i.Group3, i.Group4, i.Group5, ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Processing orders (S08F_BKLenhGiaCong / ...CT, S08R_BangKe): @Type 0 the orders with their totals
-- and what was received / issued of them, 1 their lines.
IF OBJECT_ID(N'[dbo].[S08S_GetList_LenhGiaCong]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetList_LenhGiaCong];
GO
CREATE PROCEDURE [dbo].[S08S_GetList_LenhGiaCong]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVLapPhieu nvarchar(50) = N'',
    @MaDA nvarchar(50) = N'',
    @MaHopDong nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#Lenh') IS NOT NULL DROP TABLE #Lenh;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    DECLARE @NV nvarchar(50) = COALESCE(NULLIF(@NVLP, N''), NULLIF(@NVLapPhieu, N''), NULLIF(@MaNV, N''), N'');
    SELECT a.ID1 INTO #Lenh
    FROM dbo.S08T_LenhGiaCong_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'0') IN (N'1', N'true', N'True') THEN 1 ELSE 0 END
      AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR a.MaKho = @MaKho)
      AND (@NV = N'' OR a.MaNVLap = @NV OR a.MaNV = @NV)
      AND (ISNULL(@MaDA, N'') = N'' OR a.MaDA = @MaDA)
      AND (ISNULL(@MaHopDong, N'') = N'' OR a.MaHopDong = @MaHopDong)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP);
    IF ISNULL(@Type, 0) = 0
    BEGIN
        SELECT a.*, TenKH = kh.TenKH_V, TenDuAn = ct.TenCT, DiaChiCT = ct.DiaChiCT, TenKho = k.TenKho_V, TenNVLap = nv.TenKH_V,
               TongSLLenh = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S08T_LenhGiaCong_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = a.Huy),
               TongTienLenh = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S08T_LenhGiaCong_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = a.Huy),
               SLDaNhap = ISNULL((SELECT SUM(ISNULL(r.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM r INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO p ON p.ID1 = r.ID1
                                  WHERE p.Huy = 0 AND r.Huy = 0 AND r.LoaiNX = 0 AND r.ID1Ref = a.ID1), 0),
               SLDaXuat = ISNULL((SELECT SUM(ISNULL(r.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM r INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO p ON p.ID1 = r.ID1
                                  WHERE p.Huy = 0 AND r.Huy = 0 AND r.LoaiNX = 1 AND r.ID1Ref = a.ID1), 0)
        FROM dbo.S08T_LenhGiaCong_INFO a
        INNER JOIN #Lenh l ON l.ID1 = a.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
        LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
        ORDER BY a.NgayLap DESC, a.ID2 DESC;
        RETURN;
    END
    SELECT i.*, a.ID2, a.NgayLap, a.MaKH, TenKH = kh.TenKH_V, a.MaDA, TenDuAn = ct.TenCT, a.MaHopDong, a.TenHD,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT), TenKho = k.TenKho_V
    FROM dbo.S08T_LenhGiaCong_ITEM i
    INNER JOIN dbo.S08T_LenhGiaCong_INFO a ON a.ID1 = i.ID1
    INNER JOIN #Lenh l ON l.ID1 = a.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    WHERE i.Huy = a.Huy
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.Group1, i.Group2, i.Group3, i.Group4, i.Group5, i.ID;
END
GO

-- Processing orders with something left (the searches of S08F_PNKCongTrinh, @Type 0: to receive, and
-- of S08F_PXKTuLGC, @Type 1: to issue): the orders with SLLenh, SLDaThucHien and SLConLai.
IF OBJECT_ID(N'[dbo].[S08S_GetList_LGC_ConHang]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetList_LGC_ConHang];
GO
CREATE PROCEDURE [dbo].[S08S_GetList_LGC_ConHang]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaDA nvarchar(50) = N'',
    @NVLapPhieu nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    DECLARE @LoaiNX int = CASE WHEN ISNULL(@Type, 0) = 1 THEN 1 ELSE 0 END;
    SELECT x.*, SLConLai = x.SLLenh - x.SLDaThucHien
    FROM (
        SELECT a.*, TenKH = kh.TenKH_V, TenDuAn = ct.TenCT, DiaChiCT = ct.DiaChiCT, TenKho = k.TenKho_V,
               SLLenh = ISNULL((SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S08T_LenhGiaCong_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0), 0),
               SLDaThucHien = ISNULL((SELECT SUM(ISNULL(r.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM r INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO p ON p.ID1 = r.ID1
                                      WHERE p.Huy = 0 AND r.Huy = 0 AND r.LoaiNX = @LoaiNX AND r.ID1Ref = a.ID1), 0)
        FROM dbo.S08T_LenhGiaCong_INFO a
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
        LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
        WHERE a.Huy = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
          AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
          AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
          AND (ISNULL(@MaKho, N'') = N'' OR a.MaKho = @MaKho)
          AND (ISNULL(@MaDA, N'') = N'' OR a.MaDA = @MaDA)
          AND (ISNULL(@NVLapPhieu, N'') = N'' OR a.MaNVLap = @NVLapPhieu)
          AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
          AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
    ) x
    WHERE x.SLLenh > x.SLDaThucHien
    ORDER BY x.NgayLap DESC, x.ID2 DESC;
END
GO

-- Processing receipts / issues (@LoaiCT 'NGC' receipts, 'XGC' issues; an issue's 'XHH' remainders
-- are listed with the issues): @Type 0 the vouchers, 1 their lines.
IF OBJECT_ID(N'[dbo].[S08S_GetList_NXCFLGC]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetList_NXCFLGC];
GO
CREATE PROCEDURE [dbo].[S08S_GetList_NXCFLGC]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @MaDA nvarchar(50) = N'',
    @MaHopDong nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0,
    @LoaiCT nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#Phieu') IS NOT NULL DROP TABLE #Phieu;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    DECLARE @NV nvarchar(50) = COALESCE(NULLIF(@NVLP, N''), NULLIF(@MaNV, N''), N'');
    DECLARE @LoaiNX int = CASE WHEN @LoaiCT IN (N'NGC', N'PNK') THEN 0 WHEN @LoaiCT IN (N'XGC', N'XHH', N'PXK') THEN 1 ELSE -1 END;
    SELECT a.ID1 INTO #Phieu
    FROM dbo.S08T_PhieuNXCFLGC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'0') IN (N'1', N'true', N'True') THEN 1 ELSE 0 END
      AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (@LoaiNX = -1 OR ISNULL(a.LoaiNX, 0) = @LoaiNX)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR a.KhoNhap = @MaKho OR a.KhoXuat = @MaKho)
      AND (@NV = N'' OR a.MaNVLap = @NV OR a.MaNV = @NV)
      AND (ISNULL(@MaDA, N'') = N'' OR a.MaDA = @MaDA)
      AND (ISNULL(@MaHopDong, N'') = N'' OR a.MaHopDong = @MaHopDong)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP);
    IF ISNULL(@Type, 0) = 0
    BEGIN
        SELECT a.*, TenKH = kh.TenKH_V, TenDuAn = ct.TenCT, TenKhoNhap = kn.TenKho_V, TenKhoXuat = kx.TenKho_V, TenNVLap = nv.TenKH_V,
               SLCT = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = a.Huy),
               TienCT = (SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S08T_PhieuNXCFLGC_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = a.Huy)
        FROM dbo.S08T_PhieuNXCFLGC_INFO a
        INNER JOIN #Phieu p ON p.ID1 = a.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
        LEFT JOIN dbo.S00T_DMKho kn ON kn.MaKho = a.KhoNhap
        LEFT JOIN dbo.S00T_DMKho kx ON kx.MaKho = a.KhoXuat
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
        ORDER BY a.NgayLap DESC, a.ID2 DESC;
        RETURN;
    END
    SELECT i.*, a.ID2, a.LoaiCT, a.NgayLap, a.MaKH, TenKH = kh.TenKH_V, a.MaDA, TenDuAn = ct.TenCT, a.MaHopDong,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT), TenKho = k.TenKho_V
    FROM dbo.S08T_PhieuNXCFLGC_ITEM i
    INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO a ON a.ID1 = i.ID1
    INNER JOIN #Phieu p ON p.ID1 = a.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    WHERE i.Huy = a.Huy
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.ID;
END
GO

-- Settlements (@LoaiCT 'PQT' / 'PQTL'): the vouchers with the contract's name (TenHopDong).
IF OBJECT_ID(N'[dbo].[S08S_GetList_PQT]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetList_PQT];
GO
CREATE PROCEDURE [dbo].[S08S_GetList_PQT]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0,
    @LoaiCT nvarchar(50) = N'PQT'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    SELECT a.*, TenKHDM = kh.TenKH_V, TenHopDong = hd.TenHD, TenDuAn = ct.TenCT, TenKho = k.TenKho_V,
           TenNVLap = nv.TenKH_V, TenNVKD = kd.TenKH_V
    FROM dbo.S08T_PhieuQuyetToan_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S09T_HopDong_INFO hd ON hd.ID2 = a.MaHopDong OR hd.ID1 = a.MaHopDong
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang kd ON kd.MaKH = a.MaNVKD
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'0') IN (N'1', N'true', N'True') THEN 1 ELSE 0 END
      AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR a.MaKho = @MaKho)
      AND (ISNULL(@NVLP, N'') = N'' OR a.MaNVLap = @NVLP)
      AND (ISNULL(@NVKD, N'') = N'' OR a.MaNVKD = @NVKD)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Settlement lines (@LoaiCT 'PQT' / 'PQTL') with their settlement, of goods @MaHang / group @NhomHang.
IF OBJECT_ID(N'[dbo].[S08S_GetList_PQT_CT]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetList_PQT_CT];
GO
CREATE PROCEDURE [dbo].[S08S_GetList_PQT_CT]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @NhomHang nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 1,
    @LoaiCT nvarchar(50) = N'PQT'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    SELECT i.*, a.ID2, a.LoaiCT, a.NgayLap, a.MaKH, TenKH = ISNULL(NULLIF(a.TenKH, N''), kh.TenKH_V), a.MaHopDong, TenHopDong = hd.TenHD,
           a.MaDA, TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = ISNULL(NULLIF(i.MaDVT, N''), h.DVT), h.NhomHang, TenKho = k.TenKho_V,
           TienThue = i.TienVAT, TongTien = i.ThanhTien
    FROM dbo.S08T_PhieuQuyetToan_ITEM i
    INNER JOIN dbo.S08T_PhieuQuyetToan_INFO a ON a.ID1 = i.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S09T_HopDong_INFO hd ON hd.ID2 = a.MaHopDong OR hd.ID1 = a.MaHopDong
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = ISNULL(NULLIF(i.MaKho, N''), a.MaKho)
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'0') IN (N'1', N'true', N'True') THEN 1 ELSE 0 END AND i.Huy = a.Huy
      AND a.NgayLap >= @Tu AND a.NgayLap < @Den
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR ISNULL(NULLIF(i.MaKho, N''), a.MaKho) = @MaKho)
      AND (ISNULL(@NVLP, N'') = N'' OR a.MaNVLap = @NVLP)
      AND (ISNULL(@NVKD, N'') = N'' OR a.MaNVKD = @NVKD)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
      AND (ISNULL(@MaHang, N'') = N'' OR i.MaHang = @MaHang)
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.Group1, i.Group2, i.Group3, i.Group4, i.Group5, i.ID;
END
GO

-- Lots of goods @MaHang in warehouse @MaKho (the processing lot pickers): per lot what came in (SLN) and
-- went out (SLX) on the stock vouchers and the processing receipts / issues, what is left (LSCLai),
-- its price, sizes and expiry; of the receipts of contract @MaHopDong when given. Lots with nothing
-- left are not listed.
IF OBJECT_ID(N'[dbo].[S08S_GetLotDateMaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetLotDateMaHang];
GO
CREATE PROCEDURE [dbo].[S08S_GetLotDateMaHang]
    @MaKho nvarchar(50) = N'',
    @MaHang nvarchar(50) = N'',
    @MaHopDong nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT x.IdLot, SoLot = MAX(x.SoLot), x.MaHang, MaBienThe = x.MaHang, x.MaKho,
           SLN = SUM(x.SLN), SLX = SUM(x.SLX), LSCLai = SUM(x.SLN) - SUM(x.SLX),
           DonGia = MAX(x.DonGia), DoDai = MAX(x.DoDai), DoRong = MAX(x.DoRong), DoDay = MAX(x.DoDay),
           HanDung = MAX(x.HanDung), NgayNhap = MIN(x.NgayNhap), MaHopDong = MAX(x.MaHopDong)
    FROM (
        SELECT v.IdLot, SoLot = CASE WHEN v.SLNhap > 0 THEN v.SoLot END, v.MaHang, v.MaKho, SLN = ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1), SLX = ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1),
               DonGia = CASE WHEN v.SLNhap > 0 AND ISNULL(v.SLNhap, 0) <> 0 THEN v.TienNhap / v.SLNhap END,
               DoDai = CAST(NULL AS decimal(18,4)), DoRong = CAST(NULL AS decimal(18,4)), DoDay = CAST(NULL AS decimal(18,4)),
               HanDung = CASE WHEN v.SLNhap > 0 THEN v.HanDung END, NgayNhap = CASE WHEN v.SLNhap > 0 THEN v.NgayLap END,
               MaHopDong = CAST(NULL AS nvarchar(50))
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
        WHERE ISNULL(v.IdLot, N'') <> N''
        UNION ALL
        SELECT i.IdLot, CASE WHEN a.LoaiNX = 0 THEN i.SoLot END, i.MaHang, i.MaKho,
               CASE WHEN a.LoaiNX = 0 THEN ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) ELSE 0 END, CASE WHEN a.LoaiNX = 1 THEN ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) ELSE 0 END,
               CASE WHEN a.LoaiNX = 0 THEN ISNULL(NULLIF(i.GiaVon, 0), i.DonGia) END,
               CASE WHEN a.LoaiNX = 0 THEN i.DoDai END, CASE WHEN a.LoaiNX = 0 THEN i.DoRong END, CASE WHEN a.LoaiNX = 0 THEN i.DoDay END,
               CASE WHEN a.LoaiNX = 0 THEN i.HanDung END, CASE WHEN a.LoaiNX = 0 THEN a.NgayLap END,
               CASE WHEN a.LoaiNX = 0 THEN a.MaHopDong END
        FROM dbo.S08T_PhieuNXCFLGC_ITEM i
        INNER JOIN dbo.S08T_PhieuNXCFLGC_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
        WHERE a.Huy = 0 AND i.Huy = 0 AND ISNULL(i.IdLot, N'') <> N''
    ) x
    WHERE (ISNULL(@MaKho, N'') = N'' OR x.MaKho = @MaKho)
      AND (ISNULL(@MaHang, N'') = N'' OR x.MaHang = @MaHang)
    GROUP BY x.IdLot, x.MaHang, x.MaKho
    HAVING SUM(x.SLN) - SUM(x.SLX) > 0
       AND (ISNULL(@MaHopDong, N'') = N'' OR MAX(x.MaHopDong) = @MaHopDong)
    ORDER BY MIN(x.NgayNhap), x.IdLot;
END
GO

-- Documents of settlement @ID1PQT ("Truy vấn chứng từ"): its processing orders (linked through
-- S00T_LinkChungTu), the processing receipts its lines came from, and the receipts of money made for it.
IF OBJECT_ID(N'[dbo].[S08S_GetRef_PhieuQuyetToan_LGC]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetRef_PhieuQuyetToan_LGC];
GO
CREATE PROCEDURE [dbo].[S08S_GetRef_PhieuQuyetToan_LGC]
    @ID1PQT nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = kh.TenKH_V, TenDuAn = ct.TenCT
    FROM dbo.S08T_LenhGiaCong_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    WHERE a.Huy = 0
      AND (EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu l WHERE l.TID1 = @ID1PQT AND l.FID1 = a.ID1 AND ISNULL(l.Huy, 0) = 0)
           OR EXISTS (SELECT 1 FROM dbo.S08T_PhieuQuyetToan_ITEM q WHERE q.ID1 = @ID1PQT AND q.ID1Ref = a.ID1))
    ORDER BY a.NgayLap, a.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S08S_GetRef_PhieuQuyetToan_PNK]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetRef_PhieuQuyetToan_PNK];
GO
CREATE PROCEDURE [dbo].[S08S_GetRef_PhieuQuyetToan_PNK]
    @ID1PQT nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenKH = kh.TenKH_V, TenDuAn = ct.TenCT
    FROM dbo.S08T_PhieuNXCFLGC_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    WHERE a.Huy = 0 AND ISNULL(a.LoaiNX, 0) = 0
      AND (EXISTS (SELECT 1 FROM dbo.S08T_PhieuQuyetToan_ITEM q WHERE q.ID1 = @ID1PQT AND q.ID1Ref = a.ID1)
           OR EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu l WHERE l.TID1 = @ID1PQT AND l.FID1 = a.ID1 AND ISNULL(l.Huy, 0) = 0)
           OR EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu l WHERE l.FID1 = @ID1PQT AND l.TID1 = a.ID1 AND ISNULL(l.Huy, 0) = 0))
    ORDER BY a.NgayLap, a.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S08S_GetRef_PhieuQuyetToan_PTT]') IS NOT NULL DROP PROCEDURE [dbo].[S08S_GetRef_PhieuQuyetToan_PTT];
GO
CREATE PROCEDURE [dbo].[S08S_GetRef_PhieuQuyetToan_PTT]
    @ID1PQT nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*
    FROM dbo.S05T_ThuChiTien a
    WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi = N'Thu'
      AND (a.ID1Ref = @ID1PQT
           OR EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien_KH k WHERE k.ID1 = a.ID1 AND k.Field1 = @ID1PQT)
           OR EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu l WHERE l.TID1 = a.ID1 AND l.FID1 = @ID1PQT AND ISNULL(l.Huy, 0) = 0)
           OR EXISTS (SELECT 1 FROM dbo.S00T_LinkChungTu l WHERE l.FID1 = a.ID1 AND l.TID1 = @ID1PQT AND ISNULL(l.Huy, 0) = 0))
    ORDER BY a.NgayLap, a.ID2;
END
GO

-- Contracts (LoaiCT 'PHD') and quotations ('PBG'): @Type 0 the vouchers, 1 their lines.
IF OBJECT_ID(N'[dbo].[S09S_GetList_HopDongBaoGia]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetList_HopDongBaoGia];
GO
CREATE PROCEDURE [dbo].[S09S_GetList_HopDongBaoGia]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaNV nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVLapPhieu nvarchar(50) = N'',
    @MaDA nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0,
    @LoaiCT nvarchar(50) = N'PHD'
AS
BEGIN
    SET NOCOUNT ON;
    IF OBJECT_ID(N'tempdb..#HD') IS NOT NULL DROP TABLE #HD;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    DECLARE @NV nvarchar(50) = COALESCE(NULLIF(@NVLP, N''), NULLIF(@NVLapPhieu, N''), NULLIF(@MaNV, N''), N'');
    SELECT a.ID1 INTO #HD
    FROM dbo.S09T_HopDong_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'0') IN (N'1', N'true', N'True') THEN 1 ELSE 0 END
      AND ISNULL(a.NgayLap, @Tu) >= @Tu AND ISNULL(a.NgayLap, @Tu) < @Den
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR a.MaKho = @MaKho)
      AND (@NV = N'' OR a.MaNVLap = @NV OR a.MaNVKD = @NV)
      AND (ISNULL(@MaDA, N'') = N'' OR a.MaDA = @MaDA)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP OR a.MaBP = @MaBP);
    IF ISNULL(@Type, 0) = 0
    BEGIN
        SELECT a.*, TenKHDM = kh.TenKH_V, TenDuAn = ct.TenCT, TenNVKD = kd.TenKH_V, TenNVLap = nv.TenKH_V, MaHopDong = a.ID2,
               SoDong = (SELECT COUNT(*) FROM dbo.S09T_HopDong_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = a.Huy)
        FROM dbo.S09T_HopDong_INFO a
        INNER JOIN #HD x ON x.ID1 = a.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
        LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
        LEFT JOIN dbo.S00T_KhachHang kd ON kd.MaKH = a.MaNVKD
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
        ORDER BY a.NgayLap DESC, a.ID2 DESC;
        RETURN;
    END
    SELECT i.*, a.ID2, a.LoaiCT, a.NgayLap, a.MaKH, TenKH = ISNULL(NULLIF(a.TenKH, N''), kh.TenKH_V), a.TenHD, a.MaDA, TenDuAn = ct.TenCT,
           MaHopDong = a.ID2, DVT = i.MaDVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT)
    FROM dbo.S09T_HopDong_ITEM i
    INNER JOIN dbo.S09T_HopDong_INFO a ON a.ID1 = i.ID1
    INNER JOIN #HD x ON x.ID1 = a.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    WHERE i.Huy = a.Huy
    ORDER BY a.NgayLap DESC, a.ID2 DESC, i.Group1, i.Group2, i.Group3, i.Group4, i.Group5, i.ID;
END
GO

-- Quotations that no live contract has been made from (S09F_PhieuHopDong "Tìm báo giá").
IF OBJECT_ID(N'[dbo].[S09S_GetList_BaoGia]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetList_BaoGia];
GO
CREATE PROCEDURE [dbo].[S09S_GetList_BaoGia]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @MaDA nvarchar(50) = N'',
    @NVLapPhieu nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @Huy nvarchar(10) = N'0',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, N''), N'19000101') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, N''), N'99981231') AS datetime));
    SELECT a.*, TenKHDM = kh.TenKH_V, TenDuAn = ct.TenCT, TenNVLap = nv.TenKH_V,
           TongSLCT = (SELECT SUM(ISNULL(i.SoLuong, 0)) FROM dbo.S09T_HopDong_ITEM i WHERE i.ID1 = a.ID1 AND i.Huy = 0)
    FROM dbo.S09T_HopDong_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = a.MaDA
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    WHERE a.LoaiCT = N'PBG' AND ISNULL(a.Huy, 0) = 0
      AND ISNULL(a.NgayLap, @Tu) >= @Tu AND ISNULL(a.NgayLap, @Tu) < @Den
      AND NOT EXISTS (SELECT 1 FROM dbo.S09T_HopDong_INFO c WHERE c.ID1Ref = a.ID1 AND c.LoaiCT = N'PHD' AND ISNULL(c.Huy, 0) = 0)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR a.MaKho = @MaKho)
      AND (ISNULL(@MaDA, N'') = N'' OR a.MaDA = @MaDA)
      AND (ISNULL(@NVLapPhieu, N'') = N'' OR a.MaNVLap = @NVLapPhieu)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP OR a.MaBP = @MaBP)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Documents of contract @MaHopDong (its code ID2, or its ID1) for "Truy vấn chứng từ": settlements,
-- processing receipts, processing orders, receipts and payments of money naming it.
IF OBJECT_ID(N'[dbo].[S09S_GetRef_HopDong_PQT]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetRef_HopDong_PQT];
GO
CREATE PROCEDURE [dbo].[S09S_GetRef_HopDong_PQT]
    @MaHopDong nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenHopDong = hd.TenHD
    FROM dbo.S08T_PhieuQuyetToan_INFO a
    INNER JOIN dbo.S09T_HopDong_INFO hd ON (hd.ID2 = @MaHopDong OR hd.ID1 = @MaHopDong) AND (a.MaHopDong = hd.ID2 OR a.MaHopDong = hd.ID1)
    WHERE a.Huy = 0
    ORDER BY a.NgayLap, a.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S09S_GetRef_HopDong_PNK]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetRef_HopDong_PNK];
GO
CREATE PROCEDURE [dbo].[S09S_GetRef_HopDong_PNK]
    @MaHopDong nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenHopDong = hd.TenHD
    FROM dbo.S08T_PhieuNXCFLGC_INFO a
    INNER JOIN dbo.S09T_HopDong_INFO hd ON (hd.ID2 = @MaHopDong OR hd.ID1 = @MaHopDong) AND (a.MaHopDong = hd.ID2 OR a.MaHopDong = hd.ID1)
    WHERE a.Huy = 0 AND ISNULL(a.LoaiNX, 0) = 0
    ORDER BY a.NgayLap, a.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S09S_GetRef_HopDong_LGC]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetRef_HopDong_LGC];
GO
CREATE PROCEDURE [dbo].[S09S_GetRef_HopDong_LGC]
    @MaHopDong nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenHopDong = hd.TenHD
    FROM dbo.S08T_LenhGiaCong_INFO a
    INNER JOIN dbo.S09T_HopDong_INFO hd ON (hd.ID2 = @MaHopDong OR hd.ID1 = @MaHopDong) AND (a.MaHopDong = hd.ID2 OR a.MaHopDong = hd.ID1)
    WHERE a.Huy = 0
    ORDER BY a.NgayLap, a.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S09S_GetRef_HopDong_PTT]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetRef_HopDong_PTT];
GO
CREATE PROCEDURE [dbo].[S09S_GetRef_HopDong_PTT]
    @MaHopDong nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenHopDong = hd.TenHD
    FROM dbo.S05T_ThuChiTien a
    INNER JOIN dbo.S09T_HopDong_INFO hd ON (hd.ID2 = @MaHopDong OR hd.ID1 = @MaHopDong) AND (a.MaHopDong = hd.ID2 OR a.MaHopDong = hd.ID1)
    WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi = N'Thu'
    ORDER BY a.NgayLap, a.ID2;
END
GO

IF OBJECT_ID(N'[dbo].[S09S_GetRef_HopDong_PCT]') IS NOT NULL DROP PROCEDURE [dbo].[S09S_GetRef_HopDong_PCT];
GO
CREATE PROCEDURE [dbo].[S09S_GetRef_HopDong_PCT]
    @MaHopDong nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.*, TenHopDong = hd.TenHD
    FROM dbo.S05T_ThuChiTien a
    INNER JOIN dbo.S09T_HopDong_INFO hd ON (hd.ID2 = @MaHopDong OR hd.ID1 = @MaHopDong) AND (a.MaHopDong = hd.ID2 OR a.MaHopDong = hd.ID1)
    WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi = N'Chi'
    ORDER BY a.NgayLap, a.ID2;
END
GO
