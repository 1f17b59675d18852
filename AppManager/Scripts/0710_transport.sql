-- Transport module (ModuleVanTai, switched on by QLVanChuyen): the catalogs, the vehicle
-- depreciation and the list/report procedures its menu opens. Columns come from the code that
-- reads them: Modules/BKVanChuyen.cs, VanChuyen/BkTuyenGhLoader, BkDinhMucDauXeLoader,
-- BkKhauHaoDauXeLoader (RunKhauHaoForm, ShowChiTiet), BcLGRPLoaders (PosReportSources.BaoCaoVanTai),
-- Pos_VanChuyen/LG_DmRecordView (LG_TuyenGH, LG_DMDauXe), Logistics (DeleteTuyenGH, DeleteDauXe,
-- UpdateSoKMLuyKe), Pos_DanhMuc/BKDanhMuc.LoadDanhMucLG (S00T_DauXe_DMDau, S00T_DauXe_GiayTo,
-- S00T_KhachHang_BG, FA_KhauHaoTS_ITEM), the vehicle and route lookups (DauXeLookup,
-- LookupGridDauXe, LookupLoaiXe, LookupGridTuyenGiaoHang, LookupChiPhiTuyenGiaoHang) and
-- SydaraReporter (S00T_KhachHang_BG.MacDinh). Filters that come empty mean "all".

-- ---------------------------------------------------------------------------------------------
-- Vehicles and their fuel norms and papers
-- ---------------------------------------------------------------------------------------------

-- Vehicles (trucks and trailers, IsMooc). bindingQty: picking the vehicle on a line copies its
-- load (TaiTrong) into the quantity. SoKMLuyKe/SoChuyenLuyKe: cumulative kilometres and trips
-- (Logistics.UpdateSoKMLuyKe). NguyenGia, SoThangKH, NgayBDKH: cost, months and start of the
-- depreciation that FA_KhauHaoTS runs over the vehicles (MaTS = MaXe).
IF OBJECT_ID(N'[dbo].[S00T_DauXe]') IS NULL
CREATE TABLE [dbo].[S00T_DauXe] (
    [MaXe] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenXe_V] nvarchar(250) NULL,
    [BienSo] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [TaiXe] nvarchar(50) NULL,
    [TaiTrong] decimal(18,4) NULL,
    [bindingQty] bit NOT NULL DEFAULT ((0)),
    [IsMooc] bit NOT NULL DEFAULT ((0)),
    [SoKMLuyKe] decimal(18,4) NULL,
    [SoChuyenLuyKe] int NULL,
    [NguyenGia] decimal(18,4) NULL,
    [SoThangKH] int NULL,
    [NgayBDKH] datetime NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Fuel norm of a vehicle per fuel type (LoaiNhienLieu, its name in Field1), road type
-- (LoaiDuongDi, name in Field2) and container type (LoaiCont); DinhMuc = litres per 100 km.
IF OBJECT_ID(N'[dbo].[S00T_DauXe_DMDau]') IS NULL
CREATE TABLE [dbo].[S00T_DauXe_DMDau] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaXe] nvarchar(50) NULL,
    [LoaiNhienLieu] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [LoaiDuongDi] nvarchar(50) NULL,
    [Field2] nvarchar(250) NULL,
    [LoaiCont] nvarchar(50) NULL,
    [DinhMuc] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Papers of a vehicle (LoaiGiayTo, its name in NoiDungGiayTo); CanhBaoHH = warn SoNgayCanhBao
-- days before NgayHetHan (LG_ThongKeGiayToHH).
IF OBJECT_ID(N'[dbo].[S00T_DauXe_GiayTo]') IS NULL
CREATE TABLE [dbo].[S00T_DauXe_GiayTo] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaXe] nvarchar(50) NULL,
    [LoaiGiayTo] nvarchar(50) NULL,
    [NoiDungGiayTo] nvarchar(250) NULL,
    [SoGiayTo] nvarchar(50) NULL,
    [NgayCap] datetime NULL,
    [NgayHetHan] datetime NULL,
    [CanhBaoHH] bit NOT NULL DEFAULT ((0)),
    [SoNgayCanhBao] int NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Parties a freight price list (MaBG = S00T_SalesPolicies.PolicyID) applies to; MacDinh = the
-- party's default freight price list (SydaraReporter reads it as MaBGVC).
IF OBJECT_ID(N'[dbo].[S00T_KhachHang_BG]') IS NULL
CREATE TABLE [dbo].[S00T_KhachHang_BG] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaBG] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [MacDinh] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Delivery routes and their default costs per vehicle type
-- ---------------------------------------------------------------------------------------------

-- Route from NoiNhan to NoiGiao (S00T_NoiGiaoNhan); SoKM = its distance, copied onto dispatch and
-- settlement lines (LookupGridTuyenGiaoHangGiaVC).

IF OBJECT_ID(N'[dbo].[LG_TuyenGH_INFO]') IS NULL
CREATE TABLE [dbo].[LG_TuyenGH_INFO] (
    [MaTuyenGH] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenTuyenGH_V] nvarchar(250) NULL,
    [NoiNhan] nvarchar(50) NULL,
    [NoiGiao] nvarchar(50) NULL,
    [SoKM] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Default cost (MaPhi, its name in GhiChu, amount TienPhi) of a route per vehicle type.
IF OBJECT_ID(N'[dbo].[LG_TuyenGH_ITEM]') IS NULL
CREATE TABLE [dbo].[LG_TuyenGH_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaTuyenGH] nvarchar(50) NULL,
    [LoaiXe] nvarchar(50) NULL,
    [MaPhi] nvarchar(50) NULL,
    [GhiChu] nvarchar(250) NULL,
    [TienPhi] decimal(18,4) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- ---------------------------------------------------------------------------------------------
-- Vehicle depreciation: one run per period (KyKhauHao = S10T_KhoaSoCT.MaKy), one line per asset
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[FA_KhauHaoTS_INFO]') IS NULL
CREATE TABLE [dbo].[FA_KhauHaoTS_INFO] (
    [ID1] nvarchar(50) NOT NULL PRIMARY KEY,
    [ID2] nvarchar(50) NULL,
    [KyKhauHao] nvarchar(50) NULL,
    [NgayHT] datetime NULL,
    [NguonTS] nvarchar(50) NULL,
    [NhomTS] nvarchar(50) NULL,
    [MaPhi] nvarchar(50) NULL,
    [TongKhauHao] decimal(18,4) NULL,
    [GhiSo] bit NOT NULL DEFAULT ((0)),
    [MaNVLap] nvarchar(50) NULL,
    [NgayLap] datetime NULL
);
GO

-- KhauHao = this period's amount, LuyKe = depreciated to date, ConLai = NguyenGia - LuyKe.
IF OBJECT_ID(N'[dbo].[FA_KhauHaoTS_ITEM]') IS NULL
CREATE TABLE [dbo].[FA_KhauHaoTS_ITEM] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [KyKhauHao] nvarchar(50) NULL,
    [NguonTS] nvarchar(50) NULL,
    [MaTS] nvarchar(50) NULL,
    [TenTS] nvarchar(250) NULL,
    [MaPhi] nvarchar(50) NULL,
    [NguyenGia] decimal(18,4) NULL,
    [SoThangKH] int NULL,
    [KhauHao] decimal(18,4) NULL,
    [LuyKe] decimal(18,4) NULL,
    [ConLai] decimal(18,4) NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Combos of the transport lists and reports (AllReportLookups / ParameterBase: ComboSoXe,
-- ComboTaiXe, ComboLoaiXe, ComboNoiNhan/ComboNoiGiao; Logistics.GetCodeName_LenhDieuXe)
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_SoXe]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_SoXe];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_SoXe]
    @isMooc nvarchar(10) = N'0', @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = MaXe, Name = TenXe_V, BienSo
    FROM dbo.S00T_DauXe
    WHERE ISNULL(Huy, 0) = 0 AND ISNULL(IsMooc, 0) = CASE WHEN @isMooc IN (N'1', N'True', N'true') THEN 1 ELSE 0 END
    ORDER BY MaXe;
END
GO

IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_TaiXe]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_TaiXe];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_TaiXe]
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = MaKH, Name = TenKH_V
    FROM dbo.S00T_KhachHang
    WHERE ISNULL(SuDung, 0) = 1 AND ISNULL(isTaiXe, 0) = 1
    ORDER BY MaKH;
END
GO

IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_LoaiXe]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_LoaiXe];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_LoaiXe]
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = MaLoaiXe, Name = TenLoaiXe_V FROM dbo.S00T_LoaiXe ORDER BY MaLoaiXe;
END
GO

IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_NoiGN]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_NoiGN];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_NoiGN]
    @lang nvarchar(10) = NULL
AS
BEGIN
    SELECT Code = MaGN, Name = TenGN_V FROM dbo.S00T_NoiGiaoNhan WHERE ISNULL(Huy, 0) = 0 ORDER BY MaGN;
END
GO

IF OBJECT_ID(N'[dbo].[LG_GetCodeName_LDX]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetCodeName_LDX];
GO
CREATE PROCEDURE [dbo].[LG_GetCodeName_LDX]
AS
BEGIN
    SELECT Code = ID1, Name = ID2 FROM dbo.LG_LenhDieuXe_INFO WHERE ISNULL(Huy, 0) = 0 ORDER BY NgayHT DESC, ID2 DESC;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Catalog lists (BK_LG_TuyenGH, BK_LG_DMDauXe, BK_LG_DMBangGiaVC): @Huy '0' lists the rows in use,
-- '1' the cancelled ones. The date and user parameters are accepted and not used (master data).
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[GL_GetList_TuyenGH]') IS NOT NULL DROP PROCEDURE [dbo].[GL_GetList_TuyenGH];
GO
CREATE PROCEDURE [dbo].[GL_GetList_TuyenGH]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @Huy nvarchar(10) = N'0'
AS
BEGIN
    SELECT a.MaTuyenGH, a.TenTuyenGH_V, a.NoiNhan, TenNoiNhan = nn.TenGN_V, a.NoiGiao, TenNoiGiao = ng.TenGN_V, a.SoKM,
        SoChiPhi = (SELECT COUNT(*) FROM dbo.LG_TuyenGH_ITEM i WHERE i.MaTuyenGH = a.MaTuyenGH AND ISNULL(i.Huy, 0) = 0),
        a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.LG_TuyenGH_INFO a
    LEFT JOIN dbo.S00T_NoiGiaoNhan nn ON nn.MaGN = a.NoiNhan
    LEFT JOIN dbo.S00T_NoiGiaoNhan ng ON ng.MaGN = a.NoiGiao
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'') IN (N'1', N'True', N'true') THEN 1 ELSE 0 END
    ORDER BY a.MaTuyenGH;
END
GO

IF OBJECT_ID(N'[dbo].[LG_GetList_DMDauXe]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetList_DMDauXe];
GO
CREATE PROCEDURE [dbo].[LG_GetList_DMDauXe]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @Huy nvarchar(10) = N'0'
AS
BEGIN
    SELECT a.MaXe, a.TenXe_V, a.BienSo, a.LoaiXe, TenLoaiXe = lx.TenLoaiXe_V, a.TaiXe, TenTX = tx.TenKH_V,
        a.TaiTrong, a.IsMooc, a.bindingQty, a.SoKMLuyKe, a.SoChuyenLuyKe, a.NguyenGia, a.SoThangKH, a.NgayBDKH,
        a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S00T_DauXe a
    LEFT JOIN dbo.S00T_LoaiXe lx ON lx.MaLoaiXe = a.LoaiXe
    LEFT JOIN dbo.S00T_KhachHang tx ON tx.MaKH = a.TaiXe
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'') IN (N'1', N'True', N'true') THEN 1 ELSE 0 END
    ORDER BY a.MaXe;
END
GO

IF OBJECT_ID(N'[dbo].[LG_GetList_DMBangGiaVC]') IS NOT NULL DROP PROCEDURE [dbo].[LG_GetList_DMBangGiaVC];
GO
CREATE PROCEDURE [dbo].[LG_GetList_DMBangGiaVC]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @Huy nvarchar(10) = N'0'
AS
BEGIN
    SELECT a.PolicyID, a.PolicyName, a.FromDate, a.ToDate,
        SoDong = (SELECT COUNT(*) FROM dbo.S00T_SalesPoliciesLines l WHERE l.PolicyID = a.PolicyID),
        SoDoiTuong = (SELECT COUNT(*) FROM dbo.S00T_KhachHang_BG k WHERE k.MaBG = a.PolicyID),
        a.GhiChu, a.MaNVLap, a.Huy
    FROM dbo.S00T_SalesPolicies a
    WHERE ISNULL(a.Huy, 0) = CASE WHEN ISNULL(@Huy, N'') IN (N'1', N'True', N'true') THEN 1 ELSE 0 END
    ORDER BY a.PolicyID;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Vehicle depreciation (FA_KhauHaoDauXe list, its run and posting, LGRP_KhauHaoDauXe report)
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[FA_GetList_KhauHaoTS]') IS NOT NULL DROP PROCEDURE [dbo].[FA_GetList_KhauHaoTS];
GO
CREATE PROCEDURE [dbo].[FA_GetList_KhauHaoTS]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL
AS
BEGIN
    SELECT a.ID1, a.ID2, a.KyKhauHao, a.NgayHT, a.NguonTS, a.NhomTS, a.MaPhi, TenPhi = cp.TenPhi_V,
        SoTS = (SELECT COUNT(*) FROM dbo.FA_KhauHaoTS_ITEM i WHERE i.ID1 = a.ID1),
        a.TongKhauHao, a.GhiSo, a.MaNVLap, a.NgayLap
    FROM dbo.FA_KhauHaoTS_INFO a
    LEFT JOIN dbo.S00T_ChiPhi cp ON cp.MaPhi = a.MaPhi
    ORDER BY a.NgayHT DESC;
END
GO

-- Runs the depreciation of period @KyKH: straight line, NguyenGia / SoThangKH a month, from the
-- month of NgayBDKH, never beyond the cost less the runs of earlier periods. A run already there for the period is replaced unless
-- it is posted. @MaTS limits the run to one vehicle; @AutoGhiSo posts it at once.
IF OBJECT_ID(N'[dbo].[FA_KhauHaoTS]') IS NOT NULL DROP PROCEDURE [dbo].[FA_KhauHaoTS];
GO
CREATE PROCEDURE [dbo].[FA_KhauHaoTS]
    @KyKH nvarchar(50), @AutoGhiSo bit = 0, @NguonTS nvarchar(50) = N'LG', @MaPhi nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL, @NhomTS nvarchar(50) = NULL, @MaTS nvarchar(50) = NULL,
    @type nvarchar(10) = NULL
AS
BEGIN
    DECLARE @DenNgay datetime, @ID1 nvarchar(50);
    SELECT TOP (1) @DenNgay = DenNgay FROM dbo.S10T_KhoaSoCT WHERE MaKy = @KyKH;
    IF @DenNgay IS NULL
    BEGIN
        RAISERROR(N'Kỳ khấu hao không có trong danh sách kỳ.', 16, 1);
        RETURN;
    END
    IF EXISTS (SELECT 1 FROM dbo.FA_KhauHaoTS_INFO WHERE KyKhauHao = @KyKH AND GhiSo = 1)
    BEGIN
        RAISERROR(N'Kỳ khấu hao đã ghi sổ.', 16, 1);
        RETURN;
    END
    IF ISNULL(@NguonTS, N'') = N'' SET @NguonTS = N'LG';
    IF ISNULL(@MaPhi, N'') = N'' SELECT TOP (1) @MaPhi = DFMaCPTS FROM dbo.LG_Param;
    SET @ID1 = N'KH' + @KyKH;

    DELETE FROM dbo.FA_KhauHaoTS_ITEM WHERE ID1 = @ID1;
    DELETE FROM dbo.FA_KhauHaoTS_INFO WHERE ID1 = @ID1;

    INSERT INTO dbo.FA_KhauHaoTS_ITEM (ID1, KyKhauHao, NguonTS, MaTS, TenTS, MaPhi, NguyenGia, SoThangKH, KhauHao, LuyKe, ConLai)
    SELECT @ID1, @KyKH, @NguonTS, x.MaXe, x.TenXe_V, @MaPhi, x.NguyenGia, x.SoThangKH, 0,
        ISNULL((SELECT SUM(i.KhauHao) FROM dbo.FA_KhauHaoTS_ITEM i INNER JOIN dbo.FA_KhauHaoTS_INFO h ON h.ID1 = i.ID1
                WHERE i.MaTS = x.MaXe AND h.NgayHT < @DenNgay), 0), 0
    FROM dbo.S00T_DauXe x
    WHERE ISNULL(x.Huy, 0) = 0 AND ISNULL(x.NguyenGia, 0) > 0 AND ISNULL(x.SoThangKH, 0) > 0
      AND (x.NgayBDKH IS NULL OR x.NgayBDKH <= @DenNgay)
      AND (ISNULL(@MaTS, N'') = N'' OR x.MaXe = @MaTS);

    UPDATE dbo.FA_KhauHaoTS_ITEM
    SET KhauHao = CASE WHEN NguyenGia - LuyKe < NguyenGia / SoThangKH THEN NguyenGia - LuyKe ELSE NguyenGia / SoThangKH END
    WHERE ID1 = @ID1;
    UPDATE dbo.FA_KhauHaoTS_ITEM SET LuyKe = LuyKe + KhauHao, ConLai = NguyenGia - LuyKe - KhauHao WHERE ID1 = @ID1;
    DELETE FROM dbo.FA_KhauHaoTS_ITEM WHERE ID1 = @ID1 AND KhauHao <= 0;

    INSERT INTO dbo.FA_KhauHaoTS_INFO (ID1, ID2, KyKhauHao, NgayHT, NguonTS, NhomTS, MaPhi, TongKhauHao, GhiSo, MaNVLap, NgayLap)
    SELECT @ID1, @ID1, @KyKH, @DenNgay, @NguonTS, @NhomTS, @MaPhi,
        ISNULL((SELECT SUM(KhauHao) FROM dbo.FA_KhauHaoTS_ITEM WHERE ID1 = @ID1), 0), ISNULL(@AutoGhiSo, 0), @User, GETDATE();
END
GO

-- Posts (@type 1) or unposts (@type 0) a depreciation run.
IF OBJECT_ID(N'[dbo].[FA_GhiSoKhauHaoTS]') IS NOT NULL DROP PROCEDURE [dbo].[FA_GhiSoKhauHaoTS];
GO
CREATE PROCEDURE [dbo].[FA_GhiSoKhauHaoTS]
    @ID1 nvarchar(50), @NguonTS nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL, @type int = 1
AS
BEGIN
    UPDATE dbo.FA_KhauHaoTS_INFO SET GhiSo = CASE WHEN @type = 1 THEN 1 ELSE 0 END WHERE ID1 = @ID1;
END
GO

-- Depreciation per asset over the runs dated in the period: cost, amount of the period, total
-- depreciated and remaining value at the last run.
IF OBJECT_ID(N'[dbo].[FARP_KhauHaoTS]') IS NOT NULL DROP PROCEDURE [dbo].[FARP_KhauHaoTS];
GO
CREATE PROCEDURE [dbo].[FARP_KhauHaoTS]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaTS nvarchar(50) = NULL, @NguonTS nvarchar(50) = NULL, @NhomTS nvarchar(50) = NULL
AS
BEGIN
    SELECT i.MaTS, TenTS = MAX(i.TenTS), NguonTS = MAX(i.NguonTS), NguyenGia = MAX(i.NguyenGia), SoThangKH = MAX(i.SoThangKH),
        KhauHao = SUM(i.KhauHao), LuyKe = MAX(i.LuyKe), ConLai = MIN(i.ConLai)
    FROM dbo.FA_KhauHaoTS_ITEM i
    INNER JOIN dbo.FA_KhauHaoTS_INFO a ON a.ID1 = i.ID1
    WHERE (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaTS, N'') = N'' OR i.MaTS = @MaTS)
      AND (ISNULL(@NguonTS, N'') = N'' OR i.NguonTS = @NguonTS)
      AND (ISNULL(@NhomTS, N'') = N'' OR a.NhomTS = @NhomTS)
    GROUP BY i.MaTS
    ORDER BY i.MaTS;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Driver wages (BKLG_LuongVanChuyen): per settlement, the driver's amount (TongTienTX) and the
-- mate's (settlement costs of the default mate cost LG_Param.DFMaCPPX). @Type 1 drivers, 2 mates,
-- 3 or empty both.
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[LGBK_LuongTaiXe]') IS NOT NULL DROP PROCEDURE [dbo].[LGBK_LuongTaiXe];
GO
CREATE PROCEDURE [dbo].[LGBK_LuongTaiXe]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @TaiXe nvarchar(50) = NULL, @Type nvarchar(10) = NULL
AS
BEGIN
    DECLARE @MaCPPX nvarchar(50);
    SELECT TOP (1) @MaCPPX = DFMaCPPX FROM dbo.LG_Param;

    SELECT ID1 = a.ID1, ID2 = a.ID2, NgayHT = a.NgayHT, ID2LDX = a.ID2LDX, SoXe = a.SoXe, LoaiDT = N'1', MaNV = a.TaiXe, TenNV = nv.TenKH_V,
        TienLuong = ISNULL(a.TongTienTX, 0)
    FROM dbo.LG_QuyetToanVC_INFO a
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.TaiXe
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.TaiXe, N'') <> N'' AND ISNULL(@Type, N'') IN (N'', N'1', N'3')
      AND (ISNULL(@TaiXe, N'') = N'' OR a.TaiXe = @TaiXe)
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
    UNION ALL
    SELECT a.ID1, a.ID2, a.NgayHT, a.ID2LDX, a.SoXe, LoaiDT = N'2', MaNV = a.PhuXe, TenNV = nv.TenKH_V,
        TienLuong = ISNULL((SELECT SUM(c.SoTien) FROM dbo.LG_QuyetToanVC_CPHI c
                            WHERE c.ID1 = a.ID1 AND c.MaPhi = @MaCPPX AND ISNULL(c.Huy, 0) = 0), 0)
    FROM dbo.LG_QuyetToanVC_INFO a
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.PhuXe
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.PhuXe, N'') <> N'' AND ISNULL(@Type, N'') IN (N'', N'2', N'3')
      AND (ISNULL(@TaiXe, N'') = N'' OR a.PhuXe = @TaiXe)
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
    ORDER BY NgayHT, ID2;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Transport reports (BcLGRPLoaders). The settlements (LG_QuyetToanVC_INFO, not cancelled, NgayHT in
-- the period) are the source; MaCN/MaBP both match the settlement's MaCNBP.
-- ---------------------------------------------------------------------------------------------

-- Costs incurred: the settlement costs. @Type 0 by vehicle (MaXe), 1 by dispatch order (SoLenhDX),
-- 2 by cost code and vehicle type, 3 every cost line.
IF OBJECT_ID(N'[dbo].[LG_BCChiPhi_PhatSinh]') IS NOT NULL DROP PROCEDURE [dbo].[LG_BCChiPhi_PhatSinh];
GO
CREATE PROCEDURE [dbo].[LG_BCChiPhi_PhatSinh]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @LoaiXe nvarchar(50) = NULL, @SoXe nvarchar(50) = NULL, @MaKH nvarchar(50) = NULL, @NhomKH nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL, @Type nvarchar(10) = N'3',
    @LoaiCT nvarchar(50) = NULL, @NVLP nvarchar(50) = NULL, @ID1LDX nvarchar(50) = NULL
AS
BEGIN
    DECLARE @cp TABLE (ID1 nvarchar(50), ID2 nvarchar(50), NgayHT datetime, MaXe nvarchar(50), LoaiXe nvarchar(50),
        SoLenhDX nvarchar(50), TaiXe nvarchar(50), MaKH nvarchar(50), MaPhi nvarchar(50), TenPhi nvarchar(250),
        SoTien decimal(18,4), TienVAT decimal(18,4), TongTien decimal(18,4), GhiChu nvarchar(250));

    INSERT INTO @cp (ID1, ID2, NgayHT, MaXe, LoaiXe, SoLenhDX, TaiXe, MaKH, MaPhi, TenPhi, SoTien, TienVAT, TongTien, GhiChu)
    SELECT a.ID1, a.ID2, a.NgayHT, a.SoXe, a.LoaiXe, a.ID2LDX, a.TaiXe, a.MaKH, c.MaPhi, ISNULL(c.TenPhi, cp.TenPhi_V),
        ISNULL(c.SoTien, 0), ISNULL(c.TienVAT, 0), ISNULL(c.TongTien, 0), c.GhiChu
    FROM dbo.LG_QuyetToanVC_CPHI c
    INNER JOIN dbo.LG_QuyetToanVC_INFO a ON a.ID1 = c.ID1
    LEFT JOIN dbo.S00T_ChiPhi cp ON cp.MaPhi = c.MaPhi
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(c.Huy, 0) = 0
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiXe, N'') = N'' OR a.LoaiXe = @LoaiXe)
      AND (ISNULL(@SoXe, N'') = N'' OR a.SoXe = @SoXe)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@NVLP, N'') = N'' OR a.MaNVLap = @NVLP)
      AND (ISNULL(@ID1LDX, N'') = N'' OR a.ID1LDX = @ID1LDX);

    IF @Type = N'0'
        SELECT MaXe, MaPhi, TenPhi = MAX(TenPhi), SoTien = SUM(SoTien), TienVAT = SUM(TienVAT), TongTien = SUM(TongTien)
        FROM @cp GROUP BY MaXe, MaPhi ORDER BY MaXe, MaPhi;
    ELSE IF @Type = N'1'
        SELECT SoLenhDX, MaXe = MAX(MaXe), MaPhi, TenPhi = MAX(TenPhi), SoTien = SUM(SoTien), TienVAT = SUM(TienVAT), TongTien = SUM(TongTien)
        FROM @cp GROUP BY SoLenhDX, MaPhi ORDER BY SoLenhDX, MaPhi;
    ELSE IF @Type = N'2'
        SELECT MaPhi, TenPhi = MAX(TenPhi), LoaiXe, SoTien = SUM(SoTien), TienVAT = SUM(TienVAT), TongTien = SUM(TongTien)
        FROM @cp GROUP BY MaPhi, LoaiXe ORDER BY MaPhi, LoaiXe;
    ELSE
        SELECT * FROM @cp ORDER BY NgayHT, ID2;
END
GO

-- Fuel use and revenue/cost. Per settlement: DoanhThu = TongCuocVC, TongChiPhi = its costs,
-- LaiLo = the difference; fuel: norm (TongDMDau) and actual litres (TongDauTT) and money.
-- @Type 0 fuel by dispatch order, 1 by vehicle, 2 by driver, 3 by dispatch order, 4 outside
-- vehicles (XeNgoai) by owner (NhaXe).
IF OBJECT_ID(N'[dbo].[LG_BCSDNhienLieu]') IS NOT NULL DROP PROCEDURE [dbo].[LG_BCSDNhienLieu];
GO
CREATE PROCEDURE [dbo].[LG_BCSDNhienLieu]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @LoaiXe nvarchar(50) = NULL, @SoXe nvarchar(50) = NULL, @TaiXe nvarchar(50) = NULL, @MaKH nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL, @Type nvarchar(10) = N'0',
    @LoaiCT nvarchar(50) = NULL, @ID1LDX nvarchar(50) = NULL
AS
BEGIN
    DECLARE @qt TABLE (ID1LDX nvarchar(50), SoLenhDX nvarchar(50), SoXe nvarchar(50), TaiXe nvarchar(50), NhaXe nvarchar(50),
        XeNgoai bit, TongKM decimal(18,4), TongDMDau decimal(18,4), TongDauTT decimal(18,4), TienDauDM decimal(18,4),
        TienDauTT decimal(18,4), DoanhThu decimal(18,4), TongChiPhi decimal(18,4));

    INSERT INTO @qt (ID1LDX, SoLenhDX, SoXe, TaiXe, NhaXe, XeNgoai, TongKM, TongDMDau, TongDauTT, TienDauDM, TienDauTT, DoanhThu, TongChiPhi)
    SELECT a.ID1LDX, a.ID2LDX, a.SoXe, a.TaiXe, a.NhaXe, ISNULL(a.XeNgoai, 0), ISNULL(a.TongKM, 0), ISNULL(a.TongDMDau, 0),
        ISNULL(a.TongDauTT, 0), ISNULL(a.TienDauDM, 0), ISNULL(a.TienDauTT, 0), ISNULL(a.TongCuocVC, 0), ISNULL(a.TongChiPhi, 0)
    FROM dbo.LG_QuyetToanVC_INFO a
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiXe, N'') = N'' OR a.LoaiXe = @LoaiXe)
      AND (ISNULL(@SoXe, N'') = N'' OR a.SoXe = @SoXe)
      AND (ISNULL(@TaiXe, N'') = N'' OR a.TaiXe = @TaiXe)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@ID1LDX, N'') = N'' OR a.ID1LDX = @ID1LDX);

    IF @Type = N'0'
        SELECT ID1LDX, SoLenhDX, SoXe = MAX(SoXe), TaiXe = MAX(TaiXe), TongKM = SUM(TongKM), TongDMDau = SUM(TongDMDau),
            TongDauTT = SUM(TongDauTT), ChenhLech = SUM(TongDauTT) - SUM(TongDMDau), TienDauDM = SUM(TienDauDM), TienDauTT = SUM(TienDauTT)
        FROM @qt WHERE XeNgoai = 0 GROUP BY ID1LDX, SoLenhDX ORDER BY SoLenhDX;
    ELSE IF @Type = N'1'
        SELECT SoXe, TenXe = MAX(x.TenXe_V), SoChuyen = COUNT(*), TongKM = SUM(TongKM), DoanhThu = SUM(DoanhThu),
            TongChiPhi = SUM(TongChiPhi), LaiLo = SUM(DoanhThu) - SUM(TongChiPhi)
        FROM @qt q LEFT JOIN dbo.S00T_DauXe x ON x.MaXe = q.SoXe WHERE XeNgoai = 0 GROUP BY SoXe ORDER BY SoXe;
    ELSE IF @Type = N'2'
        SELECT TaiXe, TenTX = MAX(k.TenKH_V), SoChuyen = COUNT(*), TongKM = SUM(TongKM), DoanhThu = SUM(DoanhThu),
            TongChiPhi = SUM(TongChiPhi), LaiLo = SUM(DoanhThu) - SUM(TongChiPhi)
        FROM @qt q LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = q.TaiXe WHERE XeNgoai = 0 GROUP BY TaiXe ORDER BY TaiXe;
    ELSE IF @Type = N'3'
        SELECT ID1LDX, SoLenhDX, SoXe = MAX(SoXe), TaiXe = MAX(TaiXe), TongKM = SUM(TongKM), DoanhThu = SUM(DoanhThu),
            TongChiPhi = SUM(TongChiPhi), LaiLo = SUM(DoanhThu) - SUM(TongChiPhi)
        FROM @qt WHERE XeNgoai = 0 GROUP BY ID1LDX, SoLenhDX ORDER BY SoLenhDX;
    ELSE
        SELECT NhaXe, TenNhaXe = MAX(k.TenKH_V), SoChuyen = COUNT(*), DoanhThu = SUM(DoanhThu),
            TongChiPhi = SUM(TongChiPhi), LaiLo = SUM(DoanhThu) - SUM(TongChiPhi)
        FROM @qt q LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = q.NhaXe WHERE XeNgoai = 1 GROUP BY NhaXe ORDER BY NhaXe;
END
GO

-- Analysis per vehicle: trips, kilometres, revenue, costs, fuel and margin.
IF OBJECT_ID(N'[dbo].[LG_PhanTichTheoXe]') IS NOT NULL DROP PROCEDURE [dbo].[LG_PhanTichTheoXe];
GO
CREATE PROCEDURE [dbo].[LG_PhanTichTheoXe]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @LoaiXe nvarchar(50) = NULL, @SoXe nvarchar(50) = NULL, @TaiXe nvarchar(50) = NULL, @MaKH nvarchar(50) = NULL,
    @NVKD nvarchar(50) = NULL, @MaCN nvarchar(50) = NULL, @MaBP nvarchar(50) = NULL, @Type nvarchar(10) = N'0',
    @LoaiCT nvarchar(50) = NULL, @ID1LDX nvarchar(50) = NULL
AS
BEGIN
    SELECT a.SoXe, TenXe = MAX(x.TenXe_V), LoaiXe = MAX(a.LoaiXe), SoChuyen = COUNT(*), TongKM = SUM(ISNULL(a.TongKM, 0)),
        DoanhThu = SUM(ISNULL(a.TongCuocVC, 0)), TienDauTT = SUM(ISNULL(a.TienDauTT, 0)), TongChiPhi = SUM(ISNULL(a.TongChiPhi, 0)),
        LaiLo = SUM(ISNULL(a.TongCuocVC, 0)) - SUM(ISNULL(a.TongChiPhi, 0))
    FROM dbo.LG_QuyetToanVC_INFO a
    LEFT JOIN dbo.S00T_DauXe x ON x.MaXe = a.SoXe
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.XeNgoai, 0) = 0
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@LoaiXe, N'') = N'' OR a.LoaiXe = @LoaiXe)
      AND (ISNULL(@SoXe, N'') = N'' OR a.SoXe = @SoXe)
      AND (ISNULL(@TaiXe, N'') = N'' OR a.TaiXe = @TaiXe)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@LoaiCT, N'') = N'' OR a.LoaiCT = @LoaiCT)
      AND (ISNULL(@ID1LDX, N'') = N'' OR a.ID1LDX = @ID1LDX)
    GROUP BY a.SoXe
    ORDER BY a.SoXe;
END
GO

-- Transport debts with drivers (LoaiDT 1: settlement TongTienTX owed, advances TongTamUng paid)
-- and outside-vehicle owners (LoaiDT 2: settlement costs of an outside vehicle owed), less the
-- payments ('Chi' in S05T_ThuChiTien) made to them. LoaiDT 3 or empty = both.
IF OBJECT_ID(N'[dbo].[LGRP_CongNo_TongHop]') IS NOT NULL DROP PROCEDURE [dbo].[LGRP_CongNo_TongHop];
GO
CREATE PROCEDURE [dbo].[LGRP_CongNo_TongHop]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL, @LoaiDT nvarchar(10) = NULL
AS
BEGIN
    DECLARE @Tu datetime, @Den datetime;
    SET @Tu = CASE WHEN ISNULL(@TuNgay, N'') = N'' THEN CAST('1900-01-01' AS datetime) ELSE CAST(@TuNgay AS datetime) END;
    SET @Den = CASE WHEN ISNULL(@DenNgay, N'') = N'' THEN CAST('9999-12-30' AS datetime) ELSE DATEADD(day, 1, CAST(@DenNgay AS datetime)) END;

    DECLARE @ps TABLE (MaKH nvarchar(50), LoaiDT nvarchar(10), NgayHT datetime, PSTang decimal(18,4), PSGiam decimal(18,4));
    INSERT INTO @ps (MaKH, LoaiDT, NgayHT, PSTang, PSGiam)
    SELECT a.TaiXe, N'1', a.NgayHT, ISNULL(a.TongTienTX, 0), ISNULL(a.TongTamUng, 0)
    FROM dbo.LG_QuyetToanVC_INFO a WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.TaiXe, N'') <> N'' AND ISNULL(a.XeNgoai, 0) = 0;
    INSERT INTO @ps (MaKH, LoaiDT, NgayHT, PSTang, PSGiam)
    SELECT a.NhaXe, N'2', a.NgayHT, ISNULL(a.TongChiPhi, 0), 0
    FROM dbo.LG_QuyetToanVC_INFO a WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.NhaXe, N'') <> N'' AND ISNULL(a.XeNgoai, 0) = 1;
    INSERT INTO @ps (MaKH, LoaiDT, NgayHT, PSTang, PSGiam)
    SELECT t.MaKH, (SELECT MIN(p.LoaiDT) FROM @ps p WHERE p.MaKH = t.MaKH), t.NgayHT, 0, ISNULL(t.TongTien, 0)
    FROM dbo.S05T_ThuChiTien t
    WHERE ISNULL(t.Huy, 0) = 0 AND t.ThuChi = N'Chi' AND t.MaKH IN (SELECT p.MaKH FROM @ps p);

    SELECT p.MaKH, TenKH = MAX(k.TenKH_V), LoaiDT = MIN(p.LoaiDT),
        DuDK = SUM(CASE WHEN p.NgayHT < @Tu THEN p.PSTang - p.PSGiam ELSE 0 END),
        PSTang = SUM(CASE WHEN p.NgayHT >= @Tu AND p.NgayHT < @Den THEN p.PSTang ELSE 0 END),
        PSGiam = SUM(CASE WHEN p.NgayHT >= @Tu AND p.NgayHT < @Den THEN p.PSGiam ELSE 0 END),
        DuCK = SUM(CASE WHEN p.NgayHT < @Den THEN p.PSTang - p.PSGiam ELSE 0 END)
    FROM @ps p
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = p.MaKH
    WHERE (ISNULL(@MaKH, N'') = N'' OR p.MaKH = @MaKH)
      AND (ISNULL(@LoaiDT, N'') IN (N'', N'3') OR p.LoaiDT = @LoaiDT)
    GROUP BY p.MaKH
    ORDER BY p.MaKH;
END
GO

-- The same movements one by one, after an opening-balance row per party.
IF OBJECT_ID(N'[dbo].[LGRP_CongNo_ChiTiet]') IS NOT NULL DROP PROCEDURE [dbo].[LGRP_CongNo_ChiTiet];
GO
CREATE PROCEDURE [dbo].[LGRP_CongNo_ChiTiet]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime, @Den datetime;
    SET @Tu = CASE WHEN ISNULL(@TuNgay, N'') = N'' THEN CAST('1900-01-01' AS datetime) ELSE CAST(@TuNgay AS datetime) END;
    SET @Den = CASE WHEN ISNULL(@DenNgay, N'') = N'' THEN CAST('9999-12-30' AS datetime) ELSE DATEADD(day, 1, CAST(@DenNgay AS datetime)) END;

    DECLARE @ps TABLE (MaKH nvarchar(50), NgayHT datetime, ID1 nvarchar(50), ID2 nvarchar(50), DienGiai nvarchar(250),
        PSTang decimal(18,4), PSGiam decimal(18,4));
    INSERT INTO @ps (MaKH, NgayHT, ID1, ID2, DienGiai, PSTang, PSGiam)
    SELECT a.TaiXe, a.NgayHT, a.ID1, a.ID2, N'Quyết toán ' + ISNULL(a.ID2LDX, N''), ISNULL(a.TongTienTX, 0), ISNULL(a.TongTamUng, 0)
    FROM dbo.LG_QuyetToanVC_INFO a WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.TaiXe, N'') <> N'' AND ISNULL(a.XeNgoai, 0) = 0;
    INSERT INTO @ps (MaKH, NgayHT, ID1, ID2, DienGiai, PSTang, PSGiam)
    SELECT a.NhaXe, a.NgayHT, a.ID1, a.ID2, N'Quyết toán xe ngoài ' + ISNULL(a.SoXe, N''), ISNULL(a.TongChiPhi, 0), 0
    FROM dbo.LG_QuyetToanVC_INFO a WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.NhaXe, N'') <> N'' AND ISNULL(a.XeNgoai, 0) = 1;
    INSERT INTO @ps (MaKH, NgayHT, ID1, ID2, DienGiai, PSTang, PSGiam)
    SELECT t.MaKH, t.NgayHT, t.ID1, t.ID2, ISNULL(t.LyDo, N'Phiếu chi'), 0, ISNULL(t.TongTien, 0)
    FROM dbo.S05T_ThuChiTien t
    WHERE ISNULL(t.Huy, 0) = 0 AND t.ThuChi = N'Chi' AND t.MaKH IN (SELECT p.MaKH FROM @ps p);

    SELECT MaKH = p.MaKH, TenKH = MAX(k.TenKH_V), NgayHT = @Tu, ID1 = N'', ID2 = N'', DienGiai = N'Số dư đầu kỳ',
        PSTang = CAST(0 AS decimal(18,4)), PSGiam = CAST(0 AS decimal(18,4)), SoDu = SUM(p.PSTang - p.PSGiam)
    FROM @ps p LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = p.MaKH
    WHERE p.NgayHT < @Tu AND (ISNULL(@MaKH, N'') = N'' OR p.MaKH = @MaKH)
    GROUP BY p.MaKH
    UNION ALL
    SELECT p.MaKH, k.TenKH_V, p.NgayHT, p.ID1, p.ID2, p.DienGiai, p.PSTang, p.PSGiam, p.PSTang - p.PSGiam
    FROM @ps p LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = p.MaKH
    WHERE p.NgayHT >= @Tu AND p.NgayHT < @Den AND (ISNULL(@MaKH, N'') = N'' OR p.MaKH = @MaKH)
    ORDER BY MaKH, NgayHT, ID2;
END
GO

-- Order progress: each transport order with its dispatch order (LG_LenhDieuXe_INFO.ID1Ref) and
-- that one's settlement (LG_QuyetToanVC_INFO.ID1LDX).
IF OBJECT_ID(N'[dbo].[LG_TinhHinhDonHang]') IS NOT NULL DROP PROCEDURE [dbo].[LG_TinhHinhDonHang];
GO
CREATE PROCEDURE [dbo].[LG_TinhHinhDonHang]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL, @Type nvarchar(10) = N'0'
AS
BEGIN
    SELECT a.ID1, a.ID2, a.NgayHT, a.MaKH, TenKH = ISNULL(a.TenKH, k.TenKH_V), a.TongTien,
        SoLenhDX = l.ID2, NgayDi = l.NgayDi, SoXe = l.SoXe, TrangThaiLDX = l.TrangThaiCT, SoQuyetToan = q.ID2,
        TinhTrang = CASE WHEN q.ID1 IS NOT NULL THEN N'Đã quyết toán' WHEN l.ID1 IS NOT NULL THEN N'Đã điều xe' ELSE N'Chưa điều xe' END
    FROM dbo.LG_DonHangVC_INFO a
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
    LEFT JOIN dbo.LG_LenhDieuXe_INFO l ON l.ID1Ref = a.ID1 AND ISNULL(l.Huy, 0) = 0
    LEFT JOIN dbo.LG_QuyetToanVC_INFO q ON q.ID1LDX = l.ID1 AND ISNULL(q.Huy, 0) = 0
    WHERE ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@TuNgay, N'') = N'' OR a.NgayHT >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, N'') = N'' OR a.NgayHT < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
    ORDER BY a.NgayHT, a.ID2;
END
GO

-- Vehicle papers: @Type 0 all, 1 only those to warn about (CanhBaoHH) that expire within
-- SoNgayCanhBao days of @DenNgay (today when empty) or have expired.
IF OBJECT_ID(N'[dbo].[LG_ThongKeGiayToHH]') IS NOT NULL DROP PROCEDURE [dbo].[LG_ThongKeGiayToHH];
GO
CREATE PROCEDURE [dbo].[LG_ThongKeGiayToHH]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @MaXe nvarchar(50) = NULL, @Type int = 0
AS
BEGIN
    DECLARE @Ngay datetime;
    SET @Ngay = CASE WHEN ISNULL(@DenNgay, N'') = N'' THEN GETDATE() ELSE CAST(@DenNgay AS datetime) END;

    SELECT g.MaXe, x.TenXe_V, x.BienSo, g.LoaiGiayTo, g.NoiDungGiayTo, g.SoGiayTo, g.NgayCap, g.NgayHetHan,
        SoNgayConLai = DATEDIFF(day, @Ngay, g.NgayHetHan), g.CanhBaoHH, g.SoNgayCanhBao, g.GhiChu
    FROM dbo.S00T_DauXe_GiayTo g
    LEFT JOIN dbo.S00T_DauXe x ON x.MaXe = g.MaXe
    WHERE ISNULL(g.Huy, 0) = 0
      AND (ISNULL(@MaXe, N'') = N'' OR g.MaXe = @MaXe)
      AND (ISNULL(@Type, 0) = 0
           OR (g.CanhBaoHH = 1 AND g.NgayHetHan IS NOT NULL AND g.NgayHetHan <= DATEADD(day, ISNULL(g.SoNgayCanhBao, 0), @Ngay)))
    ORDER BY g.NgayHetHan, g.MaXe;
END
GO

-- Vehicle condition: cumulative figures, trips and kilometres of the dispatch orders in the
-- period, and the papers to warn about.
IF OBJECT_ID(N'[dbo].[LGRP_TinhTrangDauXe]') IS NOT NULL DROP PROCEDURE [dbo].[LGRP_TinhTrangDauXe];
GO
CREATE PROCEDURE [dbo].[LGRP_TinhTrangDauXe]
    @TuNgay nvarchar(50) = NULL, @DenNgay nvarchar(50) = NULL, @lang nvarchar(10) = NULL, @User nvarchar(50) = NULL,
    @Type nvarchar(10) = N'0'
AS
BEGIN
    DECLARE @Tu datetime, @Den datetime;
    SET @Tu = CASE WHEN ISNULL(@TuNgay, N'') = N'' THEN CAST('1900-01-01' AS datetime) ELSE CAST(@TuNgay AS datetime) END;
    SET @Den = CASE WHEN ISNULL(@DenNgay, N'') = N'' THEN DATEADD(day, 1, GETDATE()) ELSE DATEADD(day, 1, CAST(@DenNgay AS datetime)) END;

    SELECT x.MaXe, x.TenXe_V, x.BienSo, x.LoaiXe, x.TaiXe, TenTX = k.TenKH_V, x.TaiTrong, x.SoKMLuyKe, x.SoChuyenLuyKe,
        SoChuyen = (SELECT COUNT(*) FROM dbo.LG_LenhDieuXe_INFO l
                    WHERE l.SoXe = x.MaXe AND ISNULL(l.Huy, 0) = 0 AND l.NgayHT >= @Tu AND l.NgayHT < @Den),
        TongKM = ISNULL((SELECT SUM(l.TongKM) FROM dbo.LG_LenhDieuXe_INFO l
                    WHERE l.SoXe = x.MaXe AND ISNULL(l.Huy, 0) = 0 AND l.NgayHT >= @Tu AND l.NgayHT < @Den), 0),
        SoGiayToSapHH = (SELECT COUNT(*) FROM dbo.S00T_DauXe_GiayTo g
                    WHERE g.MaXe = x.MaXe AND ISNULL(g.Huy, 0) = 0 AND g.CanhBaoHH = 1
                      AND g.NgayHetHan <= DATEADD(day, ISNULL(g.SoNgayCanhBao, 0), @Den))
    FROM dbo.S00T_DauXe x
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.TaiXe
    WHERE ISNULL(x.Huy, 0) = 0
    ORDER BY x.MaXe;
END
GO
