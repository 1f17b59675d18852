-- Cost price, year-end carry-forwards and the data purge. Callers: the costing screens (Pos_Kho/TinhGiaVonV2 through TinhGiaVonData, HeThong/TinhGiaVon)
-- and the scheduler's TinhGiaVonJob (S00S_TinhGiaVon_Full / S00S_TinhGiaVon, S00S_ViewGiaVon), the
-- provisional cost of document lines (PosUIHelper / HangHoaRowBinder.BindGiaVonTamTinh:
-- S00S_GetGiaVonTamTinh), the carry-forward screens (HeThong/KetChuyenSoDu, frmKetChuyenSoDu) and jobs
-- (KetChuyenKhoJob, KetChuyenPhaiThuJob, KetChuyenPhaiTraJob), and the purge screen (HeThong/ThanhLyDL).
-- Stock follows 0670: quantities and values are the year's opening stock S00T_DKTonKho plus the
-- movements of S10V_NhapXuatKho (receipts TienNhap, issues TienXuat; LaCK = 1 marks the two sides of a
-- transfer, which move no stock in or out of the company).

-- The cost run keeps, per goods and month, the figures the cost is worked from (S00S_ViewGiaVon).
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'SLDauKy')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD SLDauKy decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'TienDauKy')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD TienDauKy decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'SLNhap')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD SLNhap decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'TienNhap')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD TienNhap decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'SLXuat')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD SLXuat decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'TienXuat')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD TienXuat decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_TinhGiaVon') AND name = N'NguoiTao')
    ALTER TABLE dbo.S00T_TinhGiaVon ADD NguoiTao nvarchar(50) NULL;
GO

-- Monthly weighted-average cost of months @TuThang..@DenThang of @Nam, for the goods of @MaHang (codes
-- joined by ';' or ','; all when empty) and group @NhomHang. Per goods and month:
--   opening quantity SLDauKy = opening stock of the year + receipts - issues before the month;
--   opening value TienDauKy = SLDauKy x the cost of the month before when that month was costed,
--     else the book value (opening value of the year + TienNhap - TienXuat before the month);
--   receipts SLNhap / TienNhap and issues SLXuat of the month (transfers left out);
--   GiaVon = (TienDauKy + TienNhap) / (SLDauKy + SLNhap), or the month before's cost when nothing is
--     in stock, or 0; TienXuat = SLXuat x GiaVon.
-- Quantities are in the goods' base unit (a line's SoLuong x S00T_HangHoa_DVT.HeSoQD of its unit), so
-- GiaVon is per base unit. The month's rows of S00T_TinhGiaVon are replaced, and the month's issue and
-- transfer lines (GiaVon, ThanhTien = SoLuong x HeSoQD x GiaVon), sales invoice lines and customer
-- return lines (GiaVon) of those goods take the cost.
IF OBJECT_ID(N'[dbo].[S00S_TinhGiaVon]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_TinhGiaVon];
GO
CREATE PROCEDURE [dbo].[S00S_TinhGiaVon]
    @Nam int,
    @TuThang int,
    @DenThang int,
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N'',
    @User nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Thang int = ISNULL(@TuThang, 1);
    DECLARE @DauNam datetime = CAST(CAST(@Nam AS nvarchar(4)) + N'-01-01' AS datetime);
    DECLARE @D1 datetime;
    DECLARE @D2 datetime;
    DECLARE @NamTruoc int;
    DECLARE @ThangTruoc int;
    DECLARE @DS nvarchar(max) = REPLACE(ISNULL(@MaHang, N''), N',', N';');
    CREATE TABLE #H (MaHang nvarchar(50) PRIMARY KEY, Q0 decimal(18,4), B0 decimal(18,4), GiaTruoc decimal(18,4), CoTruoc int,
        QN decimal(18,4), VN decimal(18,4), QX decimal(18,4), V0 decimal(18,4), Gia decimal(18,4));
    IF @Thang < 1 SET @Thang = 1;
    IF ISNULL(@DenThang, 12) > 12 SET @DenThang = 12;
    WHILE @Thang <= ISNULL(@DenThang, 12)
    BEGIN
        SET @D1 = DATEADD(month, @Thang - 1, @DauNam);
        SET @D2 = DATEADD(month, 1, @D1);
        SET @NamTruoc = CASE WHEN @Thang = 1 THEN @Nam - 1 ELSE @Nam END;
        SET @ThangTruoc = CASE WHEN @Thang = 1 THEN 12 ELSE @Thang - 1 END;
        DELETE FROM #H;
        INSERT INTO #H (MaHang)
        SELECT h.MaHang FROM dbo.S00T_HangHoa h
        WHERE (@DS = N'' OR h.MaHang IN (SELECT Ma FROM dbo.S00F_XuLyCatChuoi(@DS, N';')))
          AND (ISNULL(@NhomHang, N'') = N'' OR h.NhomHang = @NhomHang)
          AND (EXISTS (SELECT 1 FROM dbo.S00T_DKTonKho d WHERE d.Nam = @Nam AND d.MaHang = h.MaHang)
               OR EXISTS (SELECT 1 FROM dbo.S10V_NhapXuatKho v WHERE v.MaHang = h.MaHang AND v.NgayLap >= @DauNam AND v.NgayLap < @D2));
        UPDATE #H SET
            Q0 = ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = @Nam AND d.MaHang = #H.MaHang), 0)
               + ISNULL((SELECT SUM((ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                         WHERE v.MaHang = #H.MaHang AND v.NgayLap >= @DauNam AND v.NgayLap < @D1), 0),
            B0 = ISNULL((SELECT SUM(ISNULL(d.ThanhTien, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = @Nam AND d.MaHang = #H.MaHang), 0)
               + ISNULL((SELECT SUM(ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)) FROM dbo.S10V_NhapXuatKho v
                         WHERE v.MaHang = #H.MaHang AND v.NgayLap >= @DauNam AND v.NgayLap < @D1), 0),
            GiaTruoc = (SELECT TOP 1 t.GiaVon FROM dbo.S00T_TinhGiaVon t WHERE t.Nam = @NamTruoc AND t.Thang = @ThangTruoc AND t.MaHang = #H.MaHang ORDER BY t.ID DESC),
            CoTruoc = (SELECT COUNT(*) FROM dbo.S00T_TinhGiaVon t WHERE t.Nam = @NamTruoc AND t.Thang = @ThangTruoc AND t.MaHang = #H.MaHang),
            QN = ISNULL((SELECT SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                         WHERE v.MaHang = #H.MaHang AND v.LaCK = 0 AND v.NgayLap >= @D1 AND v.NgayLap < @D2), 0),
            VN = ISNULL((SELECT SUM(ISNULL(v.TienNhap, 0)) FROM dbo.S10V_NhapXuatKho v
                         WHERE v.MaHang = #H.MaHang AND v.LaCK = 0 AND v.NgayLap >= @D1 AND v.NgayLap < @D2), 0),
            QX = ISNULL((SELECT SUM(ISNULL(v.SLXuat, 0) * ISNULL(q.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                         WHERE v.MaHang = #H.MaHang AND v.LaCK = 0 AND v.NgayLap >= @D1 AND v.NgayLap < @D2), 0);
        UPDATE #H SET V0 = CASE WHEN CoTruoc > 0 THEN Q0 * ISNULL(GiaTruoc, 0) ELSE B0 END;
        UPDATE #H SET Gia = CASE WHEN Q0 + QN > 0 AND V0 + VN >= 0 THEN (V0 + VN) / (Q0 + QN)
                                 WHEN CoTruoc > 0 THEN ISNULL(GiaTruoc, 0)
                                 WHEN QN > 0 THEN VN / QN
                                 ELSE 0 END;
        DELETE FROM dbo.S00T_TinhGiaVon WHERE Nam = @Nam AND Thang = @Thang AND MaHang IN (SELECT MaHang FROM #H);
        INSERT INTO dbo.S00T_TinhGiaVon (Nam, Thang, MaHang, GiaVon, PPTinhGia, NgayTao, SLDauKy, TienDauKy, SLNhap, TienNhap, SLXuat, TienXuat, NguoiTao)
        SELECT @Nam, @Thang, MaHang, Gia, N'TB', GETDATE(), Q0, V0, QN, VN, QX, QX * Gia, @User FROM #H;
        UPDATE i SET GiaVon = h.Gia, ThanhTien = ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * h.Gia
        FROM dbo.S01T_PhieuNXCKho_ITEM i
        INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
        INNER JOIN #H h ON h.MaHang = i.MaHang
        LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
        WHERE p.Huy = 0 AND p.LoaiNX IN (1, 2) AND p.NgayLap >= @D1 AND p.NgayLap < @D2;
        UPDATE i SET GiaVon = h.Gia
        FROM dbo.S04T_HOADONBAN_ITEM i
        INNER JOIN dbo.S04T_HOADONBAN_INFO p ON p.ID1 = i.ID1
        INNER JOIN #H h ON h.MaHang = i.MaHang
        WHERE p.Huy = 0 AND p.NgayLap >= @D1 AND p.NgayLap < @D2;
        UPDATE i SET GiaVon = h.Gia
        FROM dbo.S04T_PhieuTraHangKH_ITEM i
        INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = i.ID1
        INNER JOIN #H h ON h.MaHang = i.MaHang
        WHERE p.Huy = 0 AND p.NgayLap >= @D1 AND p.NgayLap < @D2;
        SET @Thang = @Thang + 1;
    END
    DROP TABLE #H;
END
GO

-- The costing screens' and the scheduler's run: S00S_TinhGiaVon for the months, with the user who ran it.
IF OBJECT_ID(N'[dbo].[S00S_TinhGiaVon_Full]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_TinhGiaVon_Full];
GO
CREATE PROCEDURE [dbo].[S00S_TinhGiaVon_Full]
    @Nam int,
    @TuThang int,
    @DenThang int,
    @MaHang nvarchar(max) = N'',
    @NhomHang nvarchar(50) = N'',
    @User nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.S00S_TinhGiaVon @Nam, @TuThang, @DenThang, @MaHang, @NhomHang, @User;
END
GO

-- Cost detail of the costed months @TuThang..@DenThang of @Nam (TinhGiaVonData.GetChiTiet, the old
-- costing screen's detail grid): per goods the opening, receipts, issues, closing and the cost.
IF OBJECT_ID(N'[dbo].[S00S_ViewGiaVon]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ViewGiaVon];
GO
CREATE PROCEDURE [dbo].[S00S_ViewGiaVon]
    @Nam int,
    @TuThang int,
    @DenThang int,
    @MaHang nvarchar(max) = N'',
    @User nvarchar(50) = N'',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @DS nvarchar(max) = REPLACE(ISNULL(@MaHang, N''), N',', N';');
    SELECT t.Nam, t.Thang, t.MaHang,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT, h.NhomHang,
           SLDauKy = ISNULL(t.SLDauKy, 0), TienDauKy = ISNULL(t.TienDauKy, 0),
           SLNhap = ISNULL(t.SLNhap, 0), TienNhap = ISNULL(t.TienNhap, 0),
           SLXuat = ISNULL(t.SLXuat, 0), TienXuat = ISNULL(t.TienXuat, 0),
           SLCuoiKy = ISNULL(t.SLDauKy, 0) + ISNULL(t.SLNhap, 0) - ISNULL(t.SLXuat, 0),
           TienCuoiKy = ISNULL(t.TienDauKy, 0) + ISNULL(t.TienNhap, 0) - ISNULL(t.TienXuat, 0),
           t.GiaVon, t.PPTinhGia, t.NgayTao, t.NguoiTao
    FROM dbo.S00T_TinhGiaVon t
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = t.MaHang
    WHERE t.Nam = @Nam AND t.Thang >= ISNULL(@TuThang, 1) AND t.Thang <= ISNULL(@DenThang, 12)
      AND (@DS = N'' OR t.MaHang IN (SELECT Ma FROM dbo.S00F_XuLyCatChuoi(@DS, N';')))
    ORDER BY t.Thang, t.MaHang;
END
GO

-- Provisional cost of the goods of @MaHang (codes joined by ';'; a variant takes its goods' cost) at
-- @DenNgay, for the document lines that have none (BindGiaVonTamTinh): the cost of the month of
-- @DenNgay when it is costed; else the closing of the latest costed month before it plus the receipts
-- since, (TienCuoiKy + TienNhap) / (SLCuoiKy + SLNhap); else the year's opening stock plus the receipts
-- of the year up to @DenNgay; else the latest receipt price; else 0. One row per code: MaHang, GiaVon,
-- per base unit (receipt quantities taken to it by S00T_HangHoa_DVT.HeSoQD, as in the cost run).
IF OBJECT_ID(N'[dbo].[S00S_GetGiaVonTamTinh]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetGiaVonTamTinh];
GO
CREATE PROCEDURE [dbo].[S00S_GetGiaVonTamTinh]
    @MaHang nvarchar(max),
    @DenNgay nvarchar(50) = NULL,
    @type smallint = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(10), @Ngay, 120) AS datetime));
    DECLARE @DauNam datetime = CAST(CAST(YEAR(@Ngay) AS nvarchar(4)) + N'-01-01' AS datetime);
    DECLARE @Ky int = YEAR(@Ngay) * 12 + MONTH(@Ngay) - 1;
    CREATE TABLE #M (Ma nvarchar(50), MaHang nvarchar(50), KyTruoc int, SLCK decimal(18,4), TienCK decimal(18,4),
        GiaThang decimal(18,4), QN decimal(18,4), VN decimal(18,4), QD decimal(18,4), VD decimal(18,4), GiaNhap decimal(18,4));
    INSERT INTO #M (Ma, MaHang)
    SELECT DISTINCT c.Ma, ISNULL((SELECT TOP 1 t.MaHang FROM dbo.S00T_HangHoa_Detail t WHERE t.MaBienThe = c.Ma), c.Ma)
    FROM dbo.S00F_XuLyCatChuoi(ISNULL(@MaHang, N''), N';') c;
    UPDATE #M SET
        GiaThang = (SELECT TOP 1 t.GiaVon FROM dbo.S00T_TinhGiaVon t WHERE t.MaHang = #M.MaHang AND t.Nam * 12 + t.Thang - 1 = @Ky ORDER BY t.ID DESC),
        KyTruoc = (SELECT MAX(t.Nam * 12 + t.Thang - 1) FROM dbo.S00T_TinhGiaVon t WHERE t.MaHang = #M.MaHang AND t.Nam * 12 + t.Thang - 1 < @Ky);
    UPDATE #M SET
        SLCK = (SELECT TOP 1 ISNULL(t.SLDauKy, 0) + ISNULL(t.SLNhap, 0) - ISNULL(t.SLXuat, 0) FROM dbo.S00T_TinhGiaVon t
                WHERE t.MaHang = #M.MaHang AND t.Nam * 12 + t.Thang - 1 = #M.KyTruoc ORDER BY t.ID DESC),
        TienCK = (SELECT TOP 1 ISNULL(t.TienDauKy, 0) + ISNULL(t.TienNhap, 0) - ISNULL(t.TienXuat, 0) FROM dbo.S00T_TinhGiaVon t
                  WHERE t.MaHang = #M.MaHang AND t.Nam * 12 + t.Thang - 1 = #M.KyTruoc ORDER BY t.ID DESC)
    WHERE KyTruoc IS NOT NULL;
    UPDATE #M SET
        QN = ISNULL((SELECT SUM(ISNULL(v.SLNhap, 0) * ISNULL(q.HeSoQD, 1)) FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.MaHang = #M.MaHang AND v.LaCK = 0 AND v.NgayLap < @Den
                     AND v.NgayLap >= CASE WHEN #M.KyTruoc IS NULL THEN @DauNam
                                           ELSE DATEADD(month, #M.KyTruoc % 12 + 1, CAST(CAST(#M.KyTruoc / 12 AS nvarchar(4)) + N'-01-01' AS datetime)) END), 0),
        VN = ISNULL((SELECT SUM(ISNULL(v.TienNhap, 0)) FROM dbo.S10V_NhapXuatKho v WHERE v.MaHang = #M.MaHang AND v.LaCK = 0 AND v.NgayLap < @Den
                     AND v.NgayLap >= CASE WHEN #M.KyTruoc IS NULL THEN @DauNam
                                           ELSE DATEADD(month, #M.KyTruoc % 12 + 1, CAST(CAST(#M.KyTruoc / 12 AS nvarchar(4)) + N'-01-01' AS datetime)) END), 0),
        QD = ISNULL((SELECT SUM(ISNULL(d.SoLuong, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay) AND d.MaHang = #M.MaHang), 0),
        VD = ISNULL((SELECT SUM(ISNULL(d.ThanhTien, 0)) FROM dbo.S00T_DKTonKho d WHERE d.Nam = YEAR(@Ngay) AND d.MaHang = #M.MaHang), 0),
        GiaNhap = (SELECT TOP 1 CASE WHEN ISNULL(v.SLNhap, 0) <> 0 THEN v.TienNhap / (v.SLNhap * ISNULL(q.HeSoQD, 1)) END FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT
                   WHERE v.MaHang = #M.MaHang AND v.LaCK = 0 AND ISNULL(v.SLNhap, 0) > 0 AND v.NgayLap < @Den ORDER BY v.NgayLap DESC, v.Seq DESC);
    SELECT MaHang = Ma,
           GiaVon = CASE WHEN GiaThang IS NOT NULL THEN GiaThang
                         WHEN KyTruoc IS NOT NULL AND ISNULL(SLCK, 0) + QN > 0 THEN (ISNULL(TienCK, 0) + VN) / (ISNULL(SLCK, 0) + QN)
                         WHEN KyTruoc IS NULL AND QD + QN > 0 THEN (VD + VN) / (QD + QN)
                         ELSE ISNULL(GiaNhap, 0) END
    FROM #M
    ORDER BY Ma;
    DROP TABLE #M;
END
GO

-- ===== Year-end carry-forwards =====
-- @Ngay names the year Y = YEAR(@Ngay) whose opening balances are written from the closing balances of
-- Y - 1 (the screens pass the chosen date, the daily jobs today's date, so each run keeps the year's
-- opening in step with last year's vouchers). Rows that a carry replaces are those of the keys it
-- computes; opening rows of other keys (entered by hand) stay. Nothing is written when Y - 1 has no data.

-- Stock: S00T_DKTonKho of Y per warehouse and goods = opening stock of Y - 1 + its movements (quantity,
-- in the base unit by S00T_HangHoa_DVT.HeSoQD, and value, the value of issues being their cost once the
-- months are costed).
IF OBJECT_ID(N'[dbo].[S00S_ChuyenSoDu_Kho]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ChuyenSoDu_Kho];
GO
CREATE PROCEDURE [dbo].[S00S_ChuyenSoDu_Kho]
    @Ngay nvarchar(50) = NULL,
    @User nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nam int = YEAR(CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime));
    DECLARE @Tu datetime = CAST(CAST(@Nam - 1 AS nvarchar(4)) + N'-01-01' AS datetime);
    DECLARE @Den datetime = CAST(CAST(@Nam AS nvarchar(4)) + N'-01-01' AS datetime);
    CREATE TABLE #T (MaKho nvarchar(50), MaHang nvarchar(50), SL decimal(18,4), Tien decimal(18,4));
    INSERT INTO #T (MaKho, MaHang, SL, Tien)
    SELECT ISNULL(x.MaKho, N''), x.MaHang, SUM(x.SL), SUM(x.Tien)
    FROM (
        SELECT d.MaKho, d.MaHang, SL = ISNULL(d.SoLuong, 0), Tien = ISNULL(d.ThanhTien, 0)
        FROM dbo.S00T_DKTonKho d WHERE d.Nam = @Nam - 1
        UNION ALL
        SELECT v.MaKho, v.MaHang, (ISNULL(v.SLNhap, 0) - ISNULL(v.SLXuat, 0)) * ISNULL(q.HeSoQD, 1), ISNULL(v.TienNhap, 0) - ISNULL(v.TienXuat, 0)
        FROM dbo.S10V_NhapXuatKho v LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = v.MaHang AND q.MaDVT = v.MaDVT WHERE v.NgayLap >= @Tu AND v.NgayLap < @Den
    ) x
    WHERE ISNULL(x.MaHang, N'') <> N''
    GROUP BY ISNULL(x.MaKho, N''), x.MaHang;
    IF NOT EXISTS (SELECT 1 FROM #T) BEGIN DROP TABLE #T; RETURN; END
    DELETE d FROM dbo.S00T_DKTonKho d
    WHERE d.Nam = @Nam AND EXISTS (SELECT 1 FROM #T t WHERE t.MaKho = ISNULL(d.MaKho, N'') AND t.MaHang = d.MaHang);
    INSERT INTO dbo.S00T_DKTonKho (Nam, MaKho, MaHang, MaDVT, SoLuongQD, HSDVTCB, SoLuong, ThanhTien, NgayNhap, MoTa)
    SELECT @Nam, t.MaKho, t.MaHang, h.DVT, t.SL, 1, t.SL, t.Tien, @Den, N'Kết chuyển số dư năm ' + CAST(@Nam - 1 AS nvarchar(4))
    FROM #T t LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = t.MaHang
    WHERE t.SL <> 0 OR t.Tien <> 0;
    DROP TABLE #T;
END
GO

-- Cash and bank funds: S00T_DKTien of Y per fund (S00T_HinhThucTT.Ma, 'TM' cash) = the fund's opening
-- of its latest year before Y + receipts - payments (S05T_ThuChiTien; no HinhThuc = cash) + transfers in
-- - transfers out (S05T_QuanLyNganQuy) from that year's 1 January to the end of Y - 1, as
-- S10F_TonTien_SoQuy reckons a fund.
IF OBJECT_ID(N'[dbo].[S00S_ChuyenSoDu_Tien]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ChuyenSoDu_Tien];
GO
CREATE PROCEDURE [dbo].[S00S_ChuyenSoDu_Tien]
    @Ngay nvarchar(50) = NULL,
    @User nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nam int = YEAR(CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime));
    DECLARE @Den datetime = CAST(CAST(@Nam AS nvarchar(4)) + N'-01-01' AS datetime);
    CREATE TABLE #Q (Ma nvarchar(50), NamDK int, DauKy decimal(18,4), Thu decimal(18,4), Chuyen decimal(18,4));
    INSERT INTO #Q (Ma)
    SELECT Ma FROM dbo.S00T_HinhThucTT
    UNION SELECT N'TM'
    UNION SELECT DISTINCT MaHTTToan FROM dbo.S00T_DKTien WHERE Nam < @Nam AND ISNULL(MaHTTToan, N'') <> N'';
    UPDATE #Q SET NamDK = (SELECT MAX(d.Nam) FROM dbo.S00T_DKTien d WHERE d.MaHTTToan = #Q.Ma AND d.Nam < @Nam);
    UPDATE #Q SET
        DauKy = ISNULL((SELECT SUM(ISNULL(d.GiaTri, 0)) FROM dbo.S00T_DKTien d WHERE d.MaHTTToan = #Q.Ma AND d.Nam = #Q.NamDK), 0),
        Thu = ISNULL((SELECT SUM(CASE WHEN a.ThuChi = N'Thu' THEN ISNULL(a.TongTien, 0) ELSE -ISNULL(a.TongTien, 0) END)
                      FROM dbo.S05T_ThuChiTien a
                      WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi IN (N'Thu', N'Chi') AND a.NgayLap < @Den
                        AND a.NgayLap >= CAST(CAST(ISNULL(#Q.NamDK, 1900) AS nvarchar(4)) + N'-01-01' AS datetime)
                        AND (a.HinhThuc = #Q.Ma OR (#Q.Ma = N'TM' AND ISNULL(a.HinhThuc, N'') = N''))), 0),
        Chuyen = ISNULL((SELECT SUM(CASE WHEN q.ChiDenNganQuy = #Q.Ma THEN ISNULL(q.SoTienChi, 0) ELSE 0 END)
                               - SUM(CASE WHEN q.ChiTuNganQuy = #Q.Ma THEN ISNULL(q.SoTienChi, 0) ELSE 0 END)
                         FROM dbo.S05T_QuanLyNganQuy q
                         WHERE ISNULL(q.Huy, 0) = 0 AND q.NgayLap < @Den
                           AND q.NgayLap >= CAST(CAST(ISNULL(#Q.NamDK, 1900) AS nvarchar(4)) + N'-01-01' AS datetime)
                           AND (q.ChiDenNganQuy = #Q.Ma OR q.ChiTuNganQuy = #Q.Ma)), 0);
    DELETE FROM #Q WHERE NamDK IS NULL AND Thu = 0 AND Chuyen = 0;
    IF NOT EXISTS (SELECT 1 FROM #Q) BEGIN DROP TABLE #Q; RETURN; END
    DELETE FROM dbo.S00T_DKTien WHERE Nam = @Nam AND MaHTTToan IN (SELECT Ma FROM #Q);
    INSERT INTO dbo.S00T_DKTien (Nam, MaHTTToan, GiaTri, MoTa, NgayNhap)
    SELECT @Nam, Ma, DauKy + Thu + Chuyen, N'Kết chuyển số dư năm ' + CAST(@Nam - 1 AS nvarchar(4)), @Den
    FROM #Q;
    DROP TABLE #Q;
END
GO

-- Receivables: S00T_DKCongNoKH of Y ('PhaiThu') per customer = what the receivables report
-- (S10S_BC_CongNoPhaiThuChoKH) gives as the closing balance at the end of Y - 1: opening debts
-- (S00T_DKCongNoCT 'PhaiThu') + debts raised - 'Giam' rows of S10T_CongNoCT_PhaiThu - receipts
-- (S05T_ThuChiTien 'Thu') - posted offsets (BTCN) - customer returns against a ledger invoice before 1 January of Y.
IF OBJECT_ID(N'[dbo].[S00S_ChuyenSoDu_CNPhaiThu]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ChuyenSoDu_CNPhaiThu];
GO
CREATE PROCEDURE [dbo].[S00S_ChuyenSoDu_CNPhaiThu]
    @Ngay nvarchar(50) = NULL,
    @User nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nam int = YEAR(CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime));
    DECLARE @Den datetime = CAST(CAST(@Nam AS nvarchar(4)) + N'-01-01' AS datetime);
    CREATE TABLE #C (MaKH nvarchar(50), SoTien decimal(18,4));
    INSERT INTO #C (MaKH, SoTien)
    SELECT t.MaKH, SUM(t.SoTien)
    FROM (
        SELECT d.MaKH, SoTien = ISNULL(d.SoTien, 0) FROM dbo.S00T_DKCongNoCT d WHERE ISNULL(d.LoaiCN, N'PhaiThu') = N'PhaiThu'
        UNION ALL
        SELECT c.MaKH, (CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END) * ISNULL(c.TongThanhToan, 0)
        FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, -ISNULL(p.TongTien, 0) FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.NgayLap < @Den AND ISNULL(p.MaKH, N'') <> N''
        UNION ALL
        SELECT i.MaKH, -ISNULL(i.SoTien, 0) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiThu' AND v.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, -ISNULL(r.ThanhTien, 0) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Den AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan))
    ) t
    WHERE ISNULL(t.MaKH, N'') <> N''
    GROUP BY t.MaKH;
    IF NOT EXISTS (SELECT 1 FROM #C) BEGIN DROP TABLE #C; RETURN; END
    DELETE FROM dbo.S00T_DKCongNoKH WHERE Nam = @Nam AND LoaiCN = N'PhaiThu' AND MaKH IN (SELECT MaKH FROM #C);
    INSERT INTO dbo.S00T_DKCongNoKH (Nam, MaKH, LoaiCN, SoTien, MoTa)
    SELECT @Nam, MaKH, N'PhaiThu', SoTien, N'Kết chuyển số dư năm ' + CAST(@Nam - 1 AS nvarchar(4))
    FROM #C WHERE SoTien <> 0;
    DROP TABLE #C;
END
GO

-- Payables: S00T_DKCongNoKH of Y ('PhaiTra') per supplier, from S10T_CongNoCT_PhaiTra, the 'PhaiTra'
-- opening debts, the payments (S05T_ThuChiTien 'Chi'), the posted offsets (BTCN) and the returns to the supplier against a ledger
-- invoice, as S10S_BC_CongNoPhaiTraChoNCC closes them.
IF OBJECT_ID(N'[dbo].[S00S_ChuyenSoDu_CNPhaiTra]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ChuyenSoDu_CNPhaiTra];
GO
CREATE PROCEDURE [dbo].[S00S_ChuyenSoDu_CNPhaiTra]
    @Ngay nvarchar(50) = NULL,
    @User nvarchar(50) = N'',
    @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Nam int = YEAR(CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime));
    DECLARE @Den datetime = CAST(CAST(@Nam AS nvarchar(4)) + N'-01-01' AS datetime);
    CREATE TABLE #C (MaKH nvarchar(50), SoTien decimal(18,4));
    INSERT INTO #C (MaKH, SoTien)
    SELECT t.MaKH, SUM(t.SoTien)
    FROM (
        SELECT d.MaKH, SoTien = ISNULL(d.SoTien, 0) FROM dbo.S00T_DKCongNoCT d WHERE d.LoaiCN = N'PhaiTra'
        UNION ALL
        SELECT c.MaKH, (CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END) * ISNULL(c.TongThanhToan, 0)
        FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, -ISNULL(p.TongTien, 0) FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Chi' AND ISNULL(p.Huy, 0) = 0 AND p.NgayLap < @Den AND ISNULL(p.MaKH, N'') <> N''
        UNION ALL
        SELECT i.MaKH, -ISNULL(i.SoTien, 0) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiTra' AND v.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, -ISNULL(r.ThanhTien, 0) FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Den AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)
    ) t
    WHERE ISNULL(t.MaKH, N'') <> N''
    GROUP BY t.MaKH;
    IF NOT EXISTS (SELECT 1 FROM #C) BEGIN DROP TABLE #C; RETURN; END
    DELETE FROM dbo.S00T_DKCongNoKH WHERE Nam = @Nam AND LoaiCN = N'PhaiTra' AND MaKH IN (SELECT MaKH FROM #C);
    INSERT INTO dbo.S00T_DKCongNoKH (Nam, MaKH, LoaiCN, SoTien, MoTa)
    SELECT @Nam, MaKH, N'PhaiTra', SoTien, N'Kết chuyển số dư năm ' + CAST(@Nam - 1 AS nvarchar(4))
    FROM #C WHERE SoTien <> 0;
    DROP TABLE #C;
END
GO

-- The year-end screen (frmKetChuyenSoDu): the carry-forwards whose box is ticked.
IF OBJECT_ID(N'[dbo].[S00S_ChuyenSoDu_CuoiNam]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ChuyenSoDu_CuoiNam];
GO
CREATE PROCEDURE [dbo].[S00S_ChuyenSoDu_CuoiNam]
    @Ngay nvarchar(50) = NULL,
    @KCPhaiThu bit = 1,
    @KCPhaiTra bit = 1,
    @KCKho bit = 1,
    @KCQuy bit = 1,
    @User nvarchar(50) = N'',
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF @KCKho = 1 EXEC dbo.S00S_ChuyenSoDu_Kho @Ngay, @User, @type;
    IF @KCQuy = 1 EXEC dbo.S00S_ChuyenSoDu_Tien @Ngay, @User, @type;
    IF @KCPhaiThu = 1 EXEC dbo.S00S_ChuyenSoDu_CNPhaiThu @Ngay, @User, @type;
    IF @KCPhaiTra = 1 EXEC dbo.S00S_ChuyenSoDu_CNPhaiTra @Ngay, @User, @type;
END
GO

-- ===== Data purge =====
-- ThanhLyDL, in one transaction with its log: @Type 0 = the documents and their ledgers plus the
-- opening balances, 2 = the documents and ledgers only, 1 = those plus the goods, partner, price-list
-- and promotion catalogs, 3 = only the cancelled documents (Huy = 1) with their lines, 5 = the
-- documents and ledger rows dated before @Ngay (before @GioDen:@PhutDen of that day when
-- @TimKiemTheoGio is set) with their lines. Documents and ledgers are the tables S01T_..S06T_,
-- S08T_..S10T_ (the period lock S10T_KhoaSoCT and the e-invoice settings stay), the cost run
-- S00T_TinhGiaVon, the document links S00T_LinkChungTu and the edit locks S00T_StateEdit; the
-- opening balances S00T_DKTonKho, S00T_DKTien, S00T_DKCongNoCT, S00T_DKCongNoKH. System tables,
-- settings, users, warehouses, units and the organisation stay in every mode.
IF OBJECT_ID(N'[dbo].[S00S_ThanhLyDuLieu]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_ThanhLyDuLieu];
GO
CREATE PROCEDURE [dbo].[S00S_ThanhLyDuLieu]
    @Type int = 0,
    @Ngay nvarchar(50) = NULL,
    @TimKiemTheoGio bigint = 0,
    @GioDen int = 0,
    @PhutDen int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Cat datetime = CAST(ISNULL(NULLIF(@Ngay, N''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    DECLARE @Ten nvarchar(128);
    DECLARE @Info nvarchar(128);
    DECLARE @Sql nvarchar(max);
    DECLARE @T TABLE (STT int IDENTITY(1,1), Ten nvarchar(128), Nhom int, CoHuy int, CoID1 int, CoNgayLap int);
    IF @Type NOT IN (0, 1, 2, 3, 5) RETURN;
    SET @Cat = CAST(CONVERT(nvarchar(10), @Cat, 120) AS datetime);
    IF ISNULL(@TimKiemTheoGio, 0) <> 0
        SET @Cat = DATEADD(minute, ISNULL(@GioDen, 0) * 60 + ISNULL(@PhutDen, 0), @Cat);
    -- Nhom 1 documents and ledgers, 2 opening balances, 3 catalogs
    INSERT INTO @T (Ten, Nhom)
    SELECT t.name, CASE
        WHEN t.name IN (N'S00T_DKTonKho', N'S00T_DKTien', N'S00T_DKCongNoCT', N'S00T_DKCongNoKH') THEN 2
        WHEN LEFT(t.name, 12) = N'S00T_HangHoa' OR LEFT(t.name, 14) = N'S00T_KhachHang' OR LEFT(t.name, 14) = N'S00T_DMGiaBan_'
          OR t.name IN (N'S00T_DSDiaChi', N'S00T_DSLienHe') OR LEFT(t.name, 5) = N'S07T_' THEN 3
        ELSE 1 END
    FROM sys.tables t
    WHERE (LEFT(t.name, 5) IN (N'S01T_', N'S02T_', N'S03T_', N'S04T_', N'S05T_', N'S06T_', N'S08T_', N'S09T_', N'S10T_')
           AND t.name NOT IN (N'S10T_KhoaSoCT', N'S04T_EInvoice_Config'))
       OR t.name IN (N'S00T_TinhGiaVon', N'S00T_LinkChungTu', N'S00T_StateEdit', N'S00T_DKTonKho', N'S00T_DKTien', N'S00T_DKCongNoCT', N'S00T_DKCongNoKH',
                     N'S00T_DSDiaChi', N'S00T_DSLienHe')
       OR LEFT(t.name, 12) = N'S00T_HangHoa' OR LEFT(t.name, 14) = N'S00T_KhachHang' OR LEFT(t.name, 14) = N'S00T_DMGiaBan_' OR LEFT(t.name, 5) = N'S07T_';
    UPDATE @T SET
        CoHuy = (SELECT COUNT(*) FROM sys.columns c WHERE c.object_id = OBJECT_ID(N'dbo.' + Ten) AND c.name = N'Huy'),
        CoID1 = (SELECT COUNT(*) FROM sys.columns c WHERE c.object_id = OBJECT_ID(N'dbo.' + Ten) AND c.name = N'ID1'),
        CoNgayLap = (SELECT COUNT(*) FROM sys.columns c WHERE c.object_id = OBJECT_ID(N'dbo.' + Ten) AND c.name = N'NgayLap');
    IF @Type IN (3, 5)
    BEGIN
        -- lines first, by the header of the same name (X_INFO -> X_ITEM), then the headers / ledger rows
        DECLARE @i int = 1;
        DECLARE @n int = (SELECT COUNT(*) FROM @T);
        WHILE @i <= @n
        BEGIN
            SET @Ten = NULL;
            SELECT @Ten = Ten FROM @T WHERE STT = @i AND Nhom = 1 AND CoID1 = 1 AND UPPER(RIGHT(Ten, 5)) = N'_ITEM';
            IF @Ten IS NOT NULL
            BEGIN
                SET @Info = LEFT(@Ten, LEN(@Ten) - 5) + N'_INFO';
                IF EXISTS (SELECT 1 FROM @T WHERE Ten = @Info AND CoID1 = 1 AND ((@Type = 3 AND CoHuy = 1) OR (@Type = 5 AND CoNgayLap = 1)))
                BEGIN
                    SET @Sql = N'DELETE FROM dbo.[' + @Ten + N'] WHERE ID1 IN (SELECT ID1 FROM dbo.[' + @Info + N'] WHERE '
                        + CASE WHEN @Type = 3 THEN N'Huy = 1' ELSE N'NgayLap < ''' + CONVERT(nvarchar(19), @Cat, 120) + N'''' END + N')';
                    EXEC (@Sql);
                END
            END
            SET @i = @i + 1;
        END
        SET @i = 1;
        WHILE @i <= @n
        BEGIN
            SET @Sql = NULL;
            SELECT @Sql = N'DELETE FROM dbo.[' + Ten + N'] WHERE '
                + CASE WHEN @Type = 3 THEN N'Huy = 1' ELSE N'NgayLap < ''' + CONVERT(nvarchar(19), @Cat, 120) + N'''' END
            FROM @T WHERE STT = @i AND Nhom = 1 AND ((@Type = 3 AND CoHuy = 1) OR (@Type = 5 AND CoNgayLap = 1));
            IF @Sql IS NOT NULL EXEC (@Sql);
            SET @i = @i + 1;
        END
        RETURN;
    END
    DELETE FROM @T WHERE Nhom = 2 AND @Type = 2;
    DELETE FROM @T WHERE Nhom = 3 AND @Type <> 1;
    WHILE EXISTS (SELECT 1 FROM @T)
    BEGIN
        SELECT TOP 1 @Ten = Ten FROM @T ORDER BY STT;
        SET @Sql = N'DELETE FROM dbo.[' + @Ten + N']';
        EXEC (@Sql);
        DELETE FROM @T WHERE Ten = @Ten;
    END
END
GO
