-- List and report procedures/functions that screens call when they open, over the tables that
-- 0600 (catalogs), 0610 (cash S05T_*, debt S10T_*, contracts S09T_*) and 0630 (documents) ship.
-- Parameters and result columns come from the callers: the catalog lists (BKDanhMuc,
-- BkHangHoaLoader.2, DmXuLyLoader, BkLoaiTienTeLoader, DmNganHangLoader, S00F_ViTriKho), the cash
-- ledgers (BcSoQuyTienMatLoader, BcSoQuyNganHangLoader, S10F_BC_SoQuyTienNH, S05F_QuanLyNganQuy,
-- PosNganQuyWidget), the debt reports of CongNo/* and Pos_BaoCao/S10F_BC_*, and the home widgets
-- (PosHome). A list's filter that comes empty, NULL or 0 means "no filter".

-- ---------------------------------------------------------------------------------------------
-- Cash
-- ---------------------------------------------------------------------------------------------

-- Balance of a cash/bank fund (S00T_HinhThucTT.Ma; 'TM' = cash) before @Ngay: the fund's opening
-- balance S00T_DKTien of the latest year up to @Ngay, plus receipts, minus payments (S05T_ThuChiTien
-- by HinhThuc; an empty HinhThuc is cash) and plus/minus the transfers between funds
-- (S05T_QuanLyNganQuy) dated from 1 January of that year to the day before @Ngay.
IF OBJECT_ID(N'[dbo].[S10F_TonTien_SoQuy]') IS NOT NULL DROP FUNCTION [dbo].[S10F_TonTien_SoQuy];
GO
CREATE FUNCTION [dbo].[S10F_TonTien_SoQuy] (@Ngay datetime, @HinhThuc nvarchar(50))
RETURNS decimal(18,4)
AS
BEGIN
    DECLARE @Nam int;
    DECLARE @Tu datetime;
    DECLARE @DauKy decimal(18,4);
    DECLARE @Thu decimal(18,4);
    DECLARE @Chuyen decimal(18,4);
    SET @Ngay = CAST(CONVERT(nvarchar(10), @Ngay, 120) AS datetime);
    SELECT @Nam = MAX(Nam) FROM dbo.S00T_DKTien WHERE MaHTTToan = @HinhThuc AND Nam <= YEAR(@Ngay);
    IF @Nam IS NULL
    BEGIN
        SET @DauKy = 0;
        SET @Tu = '1900-01-01';
    END
    ELSE
    BEGIN
        SELECT @DauKy = ISNULL(SUM(GiaTri), 0) FROM dbo.S00T_DKTien WHERE MaHTTToan = @HinhThuc AND Nam = @Nam;
        SET @Tu = CAST(CAST(@Nam AS nvarchar(4)) + '-01-01' AS datetime);
    END
    SELECT @Thu = ISNULL(SUM(CASE WHEN a.ThuChi = 'Thu' THEN ISNULL(a.TongTien, 0) ELSE -ISNULL(a.TongTien, 0) END), 0)
    FROM dbo.S05T_ThuChiTien a
    WHERE ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Ngay
      AND (a.HinhThuc = @HinhThuc OR (@HinhThuc = 'TM' AND ISNULL(a.HinhThuc, '') = ''));
    SELECT @Chuyen = ISNULL(SUM(CASE WHEN q.ChiDenNganQuy = @HinhThuc THEN ISNULL(q.SoTienChi, 0) ELSE 0 END)
                          - SUM(CASE WHEN q.ChiTuNganQuy = @HinhThuc THEN ISNULL(q.SoTienChi, 0) ELSE 0 END), 0)
    FROM dbo.S05T_QuanLyNganQuy q
    WHERE ISNULL(q.Huy, 0) = 0 AND q.NgayLap >= @Tu AND q.NgayLap < @Ngay
      AND (q.ChiDenNganQuy = @HinhThuc OR q.ChiTuNganQuy = @HinhThuc);
    RETURN @DauKy + ISNULL(@Thu, 0) + ISNULL(@Chuyen, 0);
END
GO

-- Fund ledger of @HinhThuc from @TuNgay to @DenNgay (S10F_BC_SoQuyTienNH / _TienMat, the fund
-- transfer form): one row per receipt (PSNo), payment (PSCo) or transfer in/out, in date order.
-- The opening balance is S10F_TonTien_SoQuy(@TuNgay, @HinhThuc); the screens add PSNo - PSCo.
IF OBJECT_ID(N'[dbo].[S10S_SoQuyTienNH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_SoQuyTienNH];
GO
CREATE PROCEDURE [dbo].[S10S_SoQuyTienNH]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @HinhThuc nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    DECLARE @HT nvarchar(50) = ISNULL(NULLIF(@HinhThuc, ''), 'TM');
    SELECT t.* FROM (
        SELECT a.ID1, a.ID2, a.LoaiCT, a.NgayLap, a.NgayHT, a.MaKH,
            TenKH = ISNULL(k.TenKH_V, ISNULL(a.TenKH, a.NguoiNop)), DienGiai = a.LyDo, HinhThuc = @HT,
            PSNo = CASE WHEN a.ThuChi = 'Thu' THEN ISNULL(a.TongTien, 0) ELSE 0 END,
            PSCo = CASE WHEN a.ThuChi = 'Thu' THEN 0 ELSE ISNULL(a.TongTien, 0) END
        FROM dbo.S05T_ThuChiTien a
        LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
        WHERE ISNULL(a.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den
          AND (a.HinhThuc = @HT OR (@HT = 'TM' AND ISNULL(a.HinhThuc, '') = ''))
        UNION ALL
        SELECT q.ID1, q.ID2, 'NQ', q.NgayLap, q.NgayHT, NULL,
            NULL, q.LyDo, @HT,
            CASE WHEN q.ChiDenNganQuy = @HT THEN ISNULL(q.SoTienChi, 0) ELSE 0 END,
            CASE WHEN q.ChiTuNganQuy = @HT THEN ISNULL(q.SoTienChi, 0) ELSE 0 END
        FROM dbo.S05T_QuanLyNganQuy q
        WHERE ISNULL(q.Huy, 0) = 0 AND q.NgayLap >= @Tu AND q.NgayLap < @Den
          AND (q.ChiDenNganQuy = @HT OR q.ChiTuNganQuy = @HT)
    ) t
    ORDER BY t.NgayLap, t.ID2;
END
GO

-- The cash ledger (S05F_TamUng, S05F_QuanLyNganQuy, the e-mailed day report): the same ledger.
IF OBJECT_ID(N'[dbo].[S10S_SoQuyTienMat]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_SoQuyTienMat];
GO
CREATE PROCEDURE [dbo].[S10S_SoQuyTienMat]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @HinhThuc nvarchar(50) = 'TM',
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    EXEC dbo.S10S_SoQuyTienNH @TuNgay, @DenNgay, @HinhThuc, @lang, @User;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Catalog lists
-- ---------------------------------------------------------------------------------------------

-- Goods list (S00F_BK_HangHoa, grouped by NhomHang with TenNhomHang). @SuDung 1 = in use,
-- 0 = deleted (SuDung 0).
IF OBJECT_ID(N'[dbo].[S00S_GetList_HangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_HangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_HangHoa]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @MaHang2 nvarchar(100) = NULL,
    @NhomHang nvarchar(50) = NULL,
    @TenHang nvarchar(250) = NULL,
    @Type int = 0,
    @SuDung int = 1
AS
BEGIN
    SELECT a.*, TenNhomHang = n.TenNhom_V, TenDVT = d.TenDVT, TenNCC = k.TenKH_V
    FROM dbo.S00T_HangHoa a
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = a.NhomHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = a.DVT
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaNCC
    WHERE (ISNULL(@SuDung, 1) = 0 AND ISNULL(a.SuDung, 1) = 0 OR ISNULL(@SuDung, 1) <> 0 AND ISNULL(a.SuDung, 1) = 1)
      AND (ISNULL(@MaHang, '') = '' OR a.MaHang LIKE N'%' + @MaHang + N'%')
      AND (ISNULL(@MaHang2, '') = '' OR a.MaHang2 LIKE N'%' + @MaHang2 + N'%')
      AND (ISNULL(@NhomHang, '') = '' OR a.NhomHang = @NhomHang)
      AND (ISNULL(@TenHang, '') = '' OR a.TenHang_V LIKE N'%' + @TenHang + N'%')
    ORDER BY a.NhomHang, a.MaHang;
END
GO

-- Partner list (S00F_BK_KhachHang_KH / _NCC, grouped by NhomKH with TenNhomKH). @LoaiKH is the
-- partner kind bit (LoaiKH.cs: staff 1, supplier 2, customer 4; the IsNV/IsNCC/IsKH flags say the
-- same); 0 = all kinds.
IF OBJECT_ID(N'[dbo].[S00S_GetList_KhachHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_KhachHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_KhachHang]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @NhomKH nvarchar(50) = NULL,
    @SuDung int = 1,
    @LoaiKH int = 0,
    @Type int = 0
AS
BEGIN
    SELECT a.*, TenNhomKH = n.TenNhom_V, TenBoPhan = b.TenBoPhan_V
    FROM dbo.S00T_KhachHang a
    LEFT JOIN dbo.S00T_NhomKH n ON n.MaNhom = a.NhomKH
    LEFT JOIN dbo.S00T_BoPhan b ON b.MaBoPhan = a.MaBoPhan
    WHERE (ISNULL(@SuDung, 1) = 0 AND ISNULL(a.SuDung, 1) = 0 OR ISNULL(@SuDung, 1) <> 0 AND ISNULL(a.SuDung, 1) = 1)
      AND (ISNULL(@LoaiKH, 0) = 0
           OR dbo.f_ktThuocTinh(a.LoaiKH, @LoaiKH) = 1
           OR (@LoaiKH = 1 AND a.IsNV = 1) OR (@LoaiKH = 2 AND a.IsNCC = 1) OR (@LoaiKH = 4 AND a.IsKH = 1))
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH LIKE N'%' + @MaKH + N'%' OR a.TenKH_V LIKE N'%' + @MaKH + N'%')
      AND (ISNULL(@NhomKH, '') = '' OR a.NhomKH = @NhomKH)
    ORDER BY a.NhomKH, a.MaKH;
END
GO

-- Staff list (S00F_BK_KhachHang_NV, grouped by MaBoPhan with TenBoPhan): staff are the partners of
-- kind 1 / IsNV; MaNV and TenNV_V are their code and name.
IF OBJECT_ID(N'[dbo].[S00S_GetList_NhanVien]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_NhanVien];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_NhanVien]
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @NhomNV nvarchar(50) = NULL,
    @BoPhan nvarchar(50) = NULL,
    @SuDung int = 1,
    @Type int = 0
AS
BEGIN
    SELECT MaNV = a.MaKH, TenNV_V = a.TenKH_V, TenBoPhan = b.TenBoPhan_V, TenNhomNV = n.TenNhom_V, a.*
    FROM dbo.S00T_KhachHang a
    LEFT JOIN dbo.S00T_BoPhan b ON b.MaBoPhan = a.MaBoPhan
    LEFT JOIN dbo.S00T_NhomKH n ON n.MaNhom = a.NhomKH
    WHERE (a.IsNV = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 1) = 1)
      AND (ISNULL(@SuDung, 1) = 0 AND ISNULL(a.SuDung, 1) = 0 OR ISNULL(@SuDung, 1) <> 0 AND ISNULL(a.SuDung, 1) = 1)
      AND (ISNULL(@MaNV, '') = '' OR a.MaKH = @MaNV)
      AND (ISNULL(@NhomNV, '') = '' OR a.NhomKH = @NhomNV)
      AND (ISNULL(@BoPhan, '') = '' OR a.MaBoPhan = @BoPhan)
    ORDER BY a.MaBoPhan, a.MaKH;
END
GO

-- The same staff list one page at a time (BkNhanVienLoader with RemotePaging): @Page is 1-based;
-- @strFilter searches code, name and phone; __TotalRows carries the count of all matching rows.
IF OBJECT_ID(N'[dbo].[S00S_GetList_NhanVien_Paged]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_NhanVien_Paged];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_NhanVien_Paged]
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @NhomNV nvarchar(50) = NULL,
    @BoPhan nvarchar(50) = NULL,
    @SuDung int = 1,
    @Type int = 0,
    @strFilter nvarchar(250) = NULL,
    @SortColumn nvarchar(100) = NULL,
    @SortDescending bit = 0,
    @Page int = 1,
    @PageSize int = 100
AS
BEGIN
    DECLARE @Bo int = (ISNULL(NULLIF(@Page, 0), 1) - 1) * ISNULL(NULLIF(@PageSize, 0), 100);
    SELECT MaNV = a.MaKH, TenNV_V = a.TenKH_V, TenBoPhan = b.TenBoPhan_V, a.*
    INTO #NV
    FROM dbo.S00T_KhachHang a
    LEFT JOIN dbo.S00T_BoPhan b ON b.MaBoPhan = a.MaBoPhan
    WHERE (a.IsNV = 1 OR dbo.f_ktThuocTinh(a.LoaiKH, 1) = 1)
      AND (ISNULL(@SuDung, 1) = 0 AND ISNULL(a.SuDung, 1) = 0 OR ISNULL(@SuDung, 1) <> 0 AND ISNULL(a.SuDung, 1) = 1)
      AND (ISNULL(@MaNV, '') = '' OR a.MaKH = @MaNV)
      AND (ISNULL(@NhomNV, '') = '' OR a.NhomKH = @NhomNV)
      AND (ISNULL(@BoPhan, '') = '' OR a.MaBoPhan = @BoPhan)
      AND (ISNULL(@strFilter, '') = '' OR a.MaKH LIKE N'%' + @strFilter + N'%'
           OR a.TenKH_V LIKE N'%' + @strFilter + N'%' OR a.DienThoai LIKE N'%' + @strFilter + N'%');
    DECLARE @Tong int = (SELECT COUNT(*) FROM #NV);
    SELECT *, __TotalRows = @Tong FROM #NV
    ORDER BY CASE WHEN @SortColumn = 'TenNV_V' AND ISNULL(@SortDescending, 0) = 0 THEN TenNV_V END,
             CASE WHEN @SortColumn = 'TenNV_V' AND @SortDescending = 1 THEN TenNV_V END DESC,
             CASE WHEN ISNULL(@SortDescending, 0) = 1 THEN MaNV END DESC,
             MaNV
    OFFSET @Bo ROWS FETCH NEXT ISNULL(NULLIF(@PageSize, 0), 100) ROWS ONLY;
    DROP TABLE #NV;
END
GO

-- Currencies (S00T_LoaiTienTe list) with their latest exchange rates.
IF OBJECT_ID(N'[dbo].[S00S_GetList_TienTe]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_TienTe];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_TienTe]
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @Huy int = 0
AS
BEGIN
    SELECT a.*,
        NgayTyGia = (SELECT MAX(t.NgayTyGia) FROM dbo.S00T_TyGia t WHERE t.LoaiTienTe = a.LoaiTienTe AND ISNULL(t.Huy, 0) = 0),
        TyGiaMua = (SELECT TOP 1 t.TyGiaMua FROM dbo.S00T_TyGia t WHERE t.LoaiTienTe = a.LoaiTienTe AND ISNULL(t.Huy, 0) = 0 ORDER BY t.NgayTyGia DESC),
        TyGiaChuyen = (SELECT TOP 1 t.TyGiaChuyen FROM dbo.S00T_TyGia t WHERE t.LoaiTienTe = a.LoaiTienTe AND ISNULL(t.Huy, 0) = 0 ORDER BY t.NgayTyGia DESC),
        TyGiaBan = (SELECT TOP 1 t.TyGiaBan FROM dbo.S00T_TyGia t WHERE t.LoaiTienTe = a.LoaiTienTe AND ISNULL(t.Huy, 0) = 0 ORDER BY t.NgayTyGia DESC)
    FROM dbo.S00T_LoaiTienTe a
    WHERE ISNULL(a.Huy, 0) = ISNULL(@Huy, 0)
    ORDER BY a.LoaiTienTe;
END
GO

-- Warehouse locations (S00F_ViTriKho; its grid is saved back to S00T_DMViTriKho, so the rows come
-- out whole). @type 1 ("Tự động sinh vị trí theo dãy, tầng, kệ") first adds
-- the missing location of every warehouse x row x level x shelf (S00T_DMDayKho / DMTangKho /
-- DMKeKho), coded MaKho-Day-Tang-Ke.
IF OBJECT_ID(N'[dbo].[S00S_GetDataViTriKho]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetDataViTriKho];
GO
CREATE PROCEDURE [dbo].[S00S_GetDataViTriKho]
    @lang nvarchar(10) = NULL,
    @type smallint = 0
AS
BEGIN
    IF @type = 1
    BEGIN
        INSERT INTO dbo.S00T_DMViTriKho (MaViTri, TenViTri_V, MaKho, MaDay, MaTang, MaKe, Huy, NgayTao, NgayHT)
        SELECT k.MaKho + '-' + d.Ma + '-' + t.Ma + '-' + e.Ma,
            ISNULL(d.Ten_V, d.Ma) + ' / ' + ISNULL(t.Ten_V, t.Ma) + ' / ' + ISNULL(e.Ten_V, e.Ma),
            k.MaKho, d.Ma, t.Ma, e.Ma, 0, GETDATE(), GETDATE()
        FROM dbo.S00T_DMKho k
        CROSS JOIN dbo.S00T_DMDayKho d
        CROSS JOIN dbo.S00T_DMTangKho t
        CROSS JOIN dbo.S00T_DMKeKho e
        WHERE ISNULL(k.Huy, 0) = 0 AND ISNULL(d.Huy, 0) = 0 AND ISNULL(t.Huy, 0) = 0 AND ISNULL(e.Huy, 0) = 0
          AND NOT EXISTS (SELECT 1 FROM dbo.S00T_DMViTriKho v
                          WHERE v.MaKho = k.MaKho AND v.MaDay = d.Ma AND v.MaTang = t.Ma AND v.MaKe = e.Ma);
        RETURN;
    END
    SELECT a.*
    FROM dbo.S00T_DMViTriKho a
    WHERE ISNULL(a.Huy, 0) = 0
    ORDER BY a.MaKho, a.MaViTri;
END
GO

-- Offset vouchers between receivables and payables (CN_BuTruCongNo list): the general vouchers
-- S02T_PhieuTongHop_INFO that CN_BuTruCongNo writes with LoaiCT 'BTCN' (the mark its offset rows
-- carry in S05T_ThuChiTien_CTDC.Field1), dated in the period.
IF OBJECT_ID(N'[dbo].[CN_GetList_BuTruCN]') IS NOT NULL DROP PROCEDURE [dbo].[CN_GetList_BuTruCN];
GO
CREATE PROCEDURE [dbo].[CN_GetList_BuTruCN]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SELECT a.*
    FROM dbo.S02T_PhieuTongHop_INFO a
    WHERE a.LoaiCT = 'BTCN' AND ISNULL(a.Huy, 0) = 0
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Funds summary (S05R_BaoCaoTongQuy): per cash/bank fund, balance before @TuNgay (SoDuDK), money
-- in (PSTang) and out (PSGiam) in the period, net change (SoDuTK) and closing balance (SoDuCK).
-- @HinhThuc = the chosen funds separated by ',' or ';' ('' = all).
IF OBJECT_ID(N'[dbo].[S05R_BaoCaoTongQuy]') IS NOT NULL DROP PROCEDURE [dbo].[S05R_BaoCaoTongQuy];
GO
CREATE PROCEDURE [dbo].[S05R_BaoCaoTongQuy]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @HinhThuc nvarchar(max) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime));
    DECLARE @DS nvarchar(max) = ';' + REPLACE(REPLACE(ISNULL(@HinhThuc, ''), ',', ';'), ' ', '') + ';';
    SELECT h.Ma AS HinhThuc, TenHinhThuc = h.Ten_V, h.Loai,
        SoDuDK = dbo.S10F_TonTien_SoQuy(@Tu, h.Ma),
        SoDuCK = dbo.S10F_TonTien_SoQuy(@Den, h.Ma)
    INTO #Quy
    FROM dbo.S00T_HinhThucTT h
    WHERE @DS = ';;' OR @DS LIKE '%;' + h.Ma + ';%';
    SELECT q.HinhThuc, q.TenHinhThuc, q.Loai, q.SoDuDK,
        PSTang = ISNULL((SELECT SUM(s.PSNo) FROM (
            SELECT PSNo = ISNULL(a.TongTien, 0) FROM dbo.S05T_ThuChiTien a
            WHERE ISNULL(a.Huy, 0) = 0 AND a.ThuChi = 'Thu' AND a.NgayLap >= @Tu AND a.NgayLap < @Den
              AND (a.HinhThuc = q.HinhThuc OR (q.HinhThuc = 'TM' AND ISNULL(a.HinhThuc, '') = ''))
            UNION ALL
            SELECT ISNULL(n.SoTienChi, 0) FROM dbo.S05T_QuanLyNganQuy n
            WHERE ISNULL(n.Huy, 0) = 0 AND n.ChiDenNganQuy = q.HinhThuc AND n.NgayLap >= @Tu AND n.NgayLap < @Den) s), 0),
        PSGiam = ISNULL((SELECT SUM(s.PSCo) FROM (
            SELECT PSCo = ISNULL(a.TongTien, 0) FROM dbo.S05T_ThuChiTien a
            WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(a.ThuChi, '') <> 'Thu' AND a.NgayLap >= @Tu AND a.NgayLap < @Den
              AND (a.HinhThuc = q.HinhThuc OR (q.HinhThuc = 'TM' AND ISNULL(a.HinhThuc, '') = ''))
            UNION ALL
            SELECT ISNULL(n.SoTienChi, 0) FROM dbo.S05T_QuanLyNganQuy n
            WHERE ISNULL(n.Huy, 0) = 0 AND n.ChiTuNganQuy = q.HinhThuc AND n.NgayLap >= @Tu AND n.NgayLap < @Den) s), 0),
        SoDuTK = q.SoDuCK - q.SoDuDK,
        q.SoDuCK
    FROM #Quy q
    ORDER BY q.Loai DESC, q.HinhThuc;
    DROP TABLE #Quy;
END
GO

-- Company expenses (S10F_BC_THChiPhiCuaDN): the expense lines (S05T_ThuChiTien_TM) of the payments
-- in the period. @Type 0 = one row per expense code, 1 = per contract and code, 2 = per project and
-- code, other = every line with its voucher. Positional callers pass (TuNgay, DenNgay, MaPhi,
-- MaHopDong, MaDA, Type, lang).
IF OBJECT_ID(N'[dbo].[S10S_BC_THChiPhiCuaDN]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_THChiPhiCuaDN];
GO
CREATE PROCEDURE [dbo].[S10S_BC_THChiPhiCuaDN]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaPhi nvarchar(50) = NULL,
    @MaHopDong nvarchar(50) = NULL,
    @MaDA nvarchar(50) = NULL,
    @Type int = 0,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SELECT a.ID1, a.ID2, a.LoaiCT, a.NgayLap, a.MaKH, TenKH = ISNULL(k.TenKH_V, a.TenKH), DienGiai = ISNULL(t.GhiChu, a.LyDo),
        t.MaPhi, TenPhi = ISNULL(p.TenPhi_V, t.TenPhi), p.NhomPhi, BoPhan = t.BoPhan,
        MaHopDong = ISNULL(NULLIF(t.MaHopDong, ''), a.MaHopDong), MaDA = ISNULL(NULLIF(t.MaDA, ''), a.MaDA),
        ThanhTien = ISNULL(t.TongTien, 0)
    INTO #CP
    FROM dbo.S05T_ThuChiTien_TM t
    JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
    LEFT JOIN dbo.S00T_ChiPhi p ON p.MaPhi = t.MaPhi
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaKH
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(t.Huy, 0) = 0 AND ISNULL(a.ThuChi, '') = 'Chi'
      AND (ISNULL(@TuNgay, '') = '' OR a.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR a.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaPhi, '') = '' OR t.MaPhi = @MaPhi);
    DELETE FROM #CP WHERE (ISNULL(@MaHopDong, '') <> '' AND ISNULL(MaHopDong, '') <> @MaHopDong)
                       OR (ISNULL(@MaDA, '') <> '' AND ISNULL(MaDA, '') <> @MaDA);
    IF ISNULL(@Type, 0) = 0
        SELECT MaPhi, TenPhi = MAX(TenPhi), NhomPhi = MAX(NhomPhi), ThanhTien = SUM(ThanhTien)
        FROM #CP GROUP BY MaPhi ORDER BY MaPhi;
    ELSE IF @Type = 1
        SELECT MaHopDong, MaPhi, TenPhi = MAX(TenPhi), ThanhTien = SUM(ThanhTien)
        FROM #CP GROUP BY MaHopDong, MaPhi ORDER BY MaHopDong, MaPhi;
    ELSE IF @Type = 2
        SELECT MaDA, MaPhi, TenPhi = MAX(TenPhi), ThanhTien = SUM(ThanhTien)
        FROM #CP GROUP BY MaDA, MaPhi ORDER BY MaDA, MaPhi;
    ELSE
        SELECT * FROM #CP ORDER BY NgayLap, ID2;
    DROP TABLE #CP;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Debt reports. Receivables: S10T_CongNoCT_PhaiThu rows (ThuocTinh 'Giam' lowers the debt), transport settlements,
-- receipts S05T_ThuChiTien 'Thu', posted offsets (BTCN), customer returns against a ledger invoice and the opening debts
-- S00T_DKCongNoCT 'PhaiThu', as in S10S_BC_CongNoPhaiThuChoKH; payables the same with _PhaiTra, 'Chi', returns to the supplier
-- and 'PhaiTra'.
-- A document's due date is NgayTT, or NgayLap when it has none.
-- ---------------------------------------------------------------------------------------------

-- Debt overview (S10F_TongQuanCongNo). @Mode 'TongQuan' gives four result sets: the receivable /
-- payable balance at the end of each of the last 12 months (NgayMoc, PhaiThu, PhaiTra; the last
-- one at @DenNgay), the open documents' debt per side and ageing band (Loai 'Thu'/'Tra', Nhom
-- TH / QH1..QH5, SoTien), the indicators (one row), and the 10 customers owing most. @Mode
-- 'HoaDon' gives the count and total of the open documents matching @Loai / @TuSoNgay..@DenSoNgay
-- (SoNgay = due date - @DenNgay) / @MaKH, then up to @Top of those documents.
IF OBJECT_ID(N'[dbo].[S10S_TongQuanCongNo]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_TongQuanCongNo];
GO
CREATE PROCEDURE [dbo].[S10S_TongQuanCongNo]
    @DenNgay datetime = NULL,
    @User nvarchar(50) = NULL,
    @Mode nvarchar(20) = 'TongQuan',
    @Loai nvarchar(10) = NULL,
    @TuSoNgay int = NULL,
    @DenSoNgay int = NULL,
    @MaKH nvarchar(50) = NULL,
    @Top int = 2000,
    @lang nvarchar(10) = NULL
AS
BEGIN
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(10), ISNULL(@DenNgay, GETDATE()), 120) AS datetime);
    DECLARE @Sau datetime = DATEADD(day, 1, @Ngay);
    SELECT Loai = 'Thu', c.ID1, c.LoaiCT, SoHoaDon = c.ID2, c.NgayLap, HanTT = ISNULL(c.NgayTT, c.NgayLap),
        c.MaKH, TenKH = k.TenKH_V, TongTien = ISNULL(c.TongThanhToan, 0), DaThanhToan = ISNULL(c.TienDaTra, 0),
        ConNo = ISNULL(c.TienConNo, 0), SoNgay = DATEDIFF(day, @Ngay, ISNULL(c.NgayTT, c.NgayLap))
    INTO #HD
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, '') <> 'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND c.NgayLap < @Sau;
    INSERT INTO #HD
    SELECT 'Tra', c.ID1, c.LoaiCT, c.ID2, c.NgayLap, ISNULL(c.NgayTT, c.NgayLap),
        c.MaKH, k.TenKH_V, ISNULL(c.TongThanhToan, 0), ISNULL(c.TienDaTra, 0),
        ISNULL(c.TienConNo, 0), DATEDIFF(day, @Ngay, ISNULL(c.NgayTT, c.NgayLap))
    FROM dbo.S10T_CongNoCT_PhaiTra c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, '') <> 'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND c.NgayLap < @Sau;

    IF @Mode = 'HoaDon'
    BEGIN
        DELETE FROM #HD
        WHERE (ISNULL(@Loai, '') <> '' AND Loai <> @Loai)
           OR (@TuSoNgay IS NOT NULL AND SoNgay < @TuSoNgay)
           OR (@DenSoNgay IS NOT NULL AND SoNgay > @DenSoNgay)
           OR (ISNULL(@MaKH, '') <> '' AND ISNULL(MaKH, '') <> @MaKH);
        SELECT SoHD = COUNT(*), TongConNo = SUM(ConNo) FROM #HD;
        SELECT TOP (ISNULL(@Top, 2000)) * FROM #HD ORDER BY SoNgay, NgayLap;
        DROP TABLE #HD;
        RETURN;
    END

    -- 1. Balance at the end of each of the last 12 months.
    CREATE TABLE #BD (STT int, NgayMoc datetime, PhaiThu decimal(18,4), PhaiTra decimal(18,4));
    DECLARE @i int = 11;
    DECLARE @Moc datetime;
    WHILE @i >= 0
    BEGIN
        IF @i = 0 SET @Moc = @Ngay;
        ELSE SET @Moc = DATEADD(day, -1, DATEADD(month, 1 - @i, DATEADD(day, 1 - DAY(@Ngay), @Ngay)));
        INSERT INTO #BD (STT, NgayMoc, PhaiThu, PhaiTra)
        SELECT 12 - @i, @Moc,
            ISNULL((SELECT SUM(ISNULL(SoTien, 0)) FROM dbo.S00T_DKCongNoCT WHERE ISNULL(LoaiCN, 'PhaiThu') = 'PhaiThu'), 0)
            + ISNULL((SELECT SUM(CASE WHEN ISNULL(ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END * ISNULL(TongThanhToan, 0))
                      FROM dbo.S10T_CongNoCT_PhaiThu WHERE NgayLap < DATEADD(day, 1, @Moc)), 0)
            + ISNULL((SELECT SUM(ISNULL(TongTien, 0)) FROM dbo.LG_QuyetToanVC_INFO
                      WHERE ISNULL(Huy, 0) = 0 AND ISNULL(MaKH, '') <> '' AND NgayLap < DATEADD(day, 1, @Moc)), 0)
            - ISNULL((SELECT SUM(ISNULL(TongTien, 0)) FROM dbo.S05T_ThuChiTien
                      WHERE ThuChi = 'Thu' AND ISNULL(Huy, 0) = 0 AND ISNULL(MaKH, '') <> '' AND NgayLap < DATEADD(day, 1, @Moc)), 0)
            - ISNULL((SELECT SUM(ISNULL(i.SoTien, 0)) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
                      WHERE v.LoaiCT = 'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = 'PhaiThu' AND v.NgayLap < DATEADD(day, 1, @Moc)), 0)
            - ISNULL((SELECT SUM(ISNULL(r.ThanhTien, 0)) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
                      WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < DATEADD(day, 1, @Moc) AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, ''), r.MaHDBan))), 0),
            ISNULL((SELECT SUM(ISNULL(SoTien, 0)) FROM dbo.S00T_DKCongNoCT WHERE LoaiCN = 'PhaiTra'), 0)
            + ISNULL((SELECT SUM(CASE WHEN ISNULL(ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END * ISNULL(TongThanhToan, 0))
                      FROM dbo.S10T_CongNoCT_PhaiTra WHERE NgayLap < DATEADD(day, 1, @Moc)), 0)
            - ISNULL((SELECT SUM(ISNULL(TongTien, 0)) FROM dbo.S05T_ThuChiTien
                      WHERE ThuChi = 'Chi' AND ISNULL(LoaiCT, '') <> 'PTU' AND ISNULL(Huy, 0) = 0 AND ISNULL(MaKH, '') <> '' AND NgayLap < DATEADD(day, 1, @Moc)), 0)
            - ISNULL((SELECT SUM(ISNULL(i.SoTien, 0)) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
                      WHERE v.LoaiCT = 'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = 'PhaiTra' AND v.NgayLap < DATEADD(day, 1, @Moc)), 0)
            - ISNULL((SELECT SUM(ISNULL(r.ThanhTien, 0)) FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
                      WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < DATEADD(day, 1, @Moc) AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)), 0);
        SET @i = @i - 1;
    END
    SELECT NgayMoc, PhaiThu, PhaiTra FROM #BD ORDER BY STT;

    -- 2. Open documents per side and ageing band.
    SELECT Loai,
        Nhom = CASE WHEN SoNgay >= 0 THEN 'TH' WHEN SoNgay >= -30 THEN 'QH1' WHEN SoNgay >= -60 THEN 'QH2'
                    WHEN SoNgay >= -90 THEN 'QH3' WHEN SoNgay >= -150 THEN 'QH4' ELSE 'QH5' END,
        SoTien = SUM(ConNo)
    FROM #HD
    GROUP BY Loai, CASE WHEN SoNgay >= 0 THEN 'TH' WHEN SoNgay >= -30 THEN 'QH1' WHEN SoNgay >= -60 THEN 'QH2'
                        WHEN SoNgay >= -90 THEN 'QH3' WHEN SoNgay >= -150 THEN 'QH4' ELSE 'QH5' END;

    -- 3. Indicators.
    SELECT
        TongKH = (SELECT COUNT(*) FROM dbo.S00T_KhachHang WHERE ISNULL(Huy, 0) = 0 AND (IsKH = 1 OR dbo.f_ktThuocTinh(LoaiKH, 4) = 1)),
        -- Customers whose balance (opening debt + ledger + settlements - receipts - offsets - returns) is above 0 at @Ngay.
        SoKHConNo = (SELECT COUNT(*) FROM (
            SELECT n.MaKH FROM (
                SELECT MaKH, SoTien = ISNULL(SoTien, 0) FROM dbo.S00T_DKCongNoCT WHERE ISNULL(LoaiCN, 'PhaiThu') = 'PhaiThu'
                UNION ALL
                SELECT MaKH, CASE WHEN ISNULL(ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END * ISNULL(TongThanhToan, 0)
                FROM dbo.S10T_CongNoCT_PhaiThu WHERE NgayLap < @Sau
                UNION ALL
                SELECT MaKH, ISNULL(TongTien, 0) FROM dbo.LG_QuyetToanVC_INFO WHERE ISNULL(Huy, 0) = 0 AND ISNULL(MaKH, '') <> '' AND NgayLap < @Sau
                UNION ALL
                SELECT MaKH, -ISNULL(TongTien, 0) FROM dbo.S05T_ThuChiTien
                WHERE ThuChi = 'Thu' AND ISNULL(Huy, 0) = 0 AND ISNULL(MaKH, '') <> '' AND NgayLap < @Sau
                UNION ALL
                SELECT i.MaKH, -ISNULL(i.SoTien, 0) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
                WHERE v.LoaiCT = 'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = 'PhaiThu' AND v.NgayLap < @Sau
                UNION ALL
                SELECT p.MaKH, -ISNULL(r.ThanhTien, 0) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
                WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Sau AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, ''), r.MaHDBan))) n
            GROUP BY n.MaKH HAVING SUM(n.SoTien) > 0) d),
        SoKHQuaHan = (SELECT COUNT(DISTINCT MaKH) FROM #HD WHERE Loai = 'Thu' AND SoNgay < 0),
        TienThuHD = ISNULL((SELECT SUM(ConNo) FROM #HD WHERE Loai = 'Thu'), 0),
        TienTraHD = ISNULL((SELECT SUM(ConNo) FROM #HD WHERE Loai = 'Tra'), 0),
        SoHDSapDenHan = (SELECT COUNT(*) FROM #HD WHERE Loai = 'Thu' AND SoNgay BETWEEN 0 AND 7),
        TienSapDenHan = ISNULL((SELECT SUM(ConNo) FROM #HD WHERE Loai = 'Thu' AND SoNgay BETWEEN 0 AND 7), 0);

    -- 4. The 10 customers owing most.
    SELECT TOP 10 MaKH, TenKH = MAX(TenKH), TongNo = SUM(ConNo),
        NoTruocHan = SUM(CASE WHEN SoNgay >= 0 THEN ConNo ELSE 0 END),
        NoQuaHan = SUM(CASE WHEN SoNgay < 0 THEN ConNo ELSE 0 END),
        SoNgayQuaHan = CASE WHEN MIN(SoNgay) < 0 THEN -MIN(SoNgay) ELSE 0 END
    FROM #HD
    WHERE Loai = 'Thu'
    GROUP BY MaKH
    ORDER BY SUM(ConNo) DESC;
    DROP TABLE #BD;
    DROP TABLE #HD;
END
GO

-- Bad debts at @DenNgay (S10F_BC_CongNoXau): per customer, the receivable documents still owed
-- more than 90 days past their due date (the overview's "khó đòi" and "không thể đòi" bands);
-- DuDK = that debt.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoXau]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoXau];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoXau]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaBP nvarchar(50) = NULL,
    @type int = 0
AS
BEGIN
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@DenNgay, ''), CONVERT(nvarchar(10), GETDATE(), 120)) AS datetime);
    SELECT c.MaKH, TenKH = MAX(k.TenKH_V), DienThoai = MAX(k.DienThoai), MaBoPhan = MAX(k.MaBoPhan),
        SoHD = COUNT(*), NgayHanCu = MIN(ISNULL(c.NgayTT, c.NgayLap)),
        SoNgayQuaHan = MAX(DATEDIFF(day, ISNULL(c.NgayTT, c.NgayLap), @Ngay)),
        DuDK = SUM(ISNULL(c.TienConNo, 0))
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, '') <> 'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0
      AND c.NgayLap < DATEADD(day, 1, @Ngay)
      AND DATEDIFF(day, ISNULL(c.NgayTT, c.NgayLap), @Ngay) > 90
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (ISNULL(@MaBP, '') = '' OR k.MaBoPhan = @MaBP)
    GROUP BY c.MaKH
    ORDER BY SUM(ISNULL(c.TienConNo, 0)) DESC;
END
GO

-- Debt ratio per customer and month (S10F_BC_CongNoPhaiThu_TyLeNo): receivable documents raised
-- in the period, what they came to, what is paid and still owed, TyLeNo = owed / total in %.
-- @SoHoaDon narrows to one document number.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThu_TyLeNo]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_TyLeNo];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_TyLeNo]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @SoHoaDon nvarchar(50) = NULL,
    @type int = 0
AS
BEGIN
    SELECT c.MaKH, TenKH = MAX(k.TenKH_V), Nam = YEAR(c.NgayLap), Thang = MONTH(c.NgayLap),
        SoHD = COUNT(*), TongThanhToan = SUM(ISNULL(c.TongThanhToan, 0)),
        TienDaTra = SUM(ISNULL(c.TienDaTra, 0)), TienConNo = SUM(ISNULL(c.TienConNo, 0)),
        TyLeNo = CASE WHEN SUM(ISNULL(c.TongThanhToan, 0)) = 0 THEN 0
                      ELSE ROUND(SUM(ISNULL(c.TienConNo, 0)) * 100.0 / SUM(ISNULL(c.TongThanhToan, 0)), 2) END
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, '') <> 'Giam'
      AND (ISNULL(@TuNgay, '') = '' OR c.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR c.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (ISNULL(@SoHoaDon, '') = '' OR c.ID2 = @SoHoaDon OR c.ID2Ref = @SoHoaDon)
    GROUP BY c.MaKH, YEAR(c.NgayLap), MONTH(c.NgayLap)
    ORDER BY c.MaKH, YEAR(c.NgayLap), MONTH(c.NgayLap);
END
GO

-- Receivables per customer group (S10F_BC_CongNoPhaiThuTheoNhomKH): the per-customer balances of
-- S10S_BC_CongNoPhaiThuChoKH (same sources) with the customer's group (MaNhom, TenNhom); @NhomKH
-- narrows to one group.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThuTheoNhomKH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuTheoNhomKH];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuTheoNhomKH]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @NhomKH nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    SELECT MaNhom = ISNULL(MAX(k.NhomKH), ''), TenNhom = MAX(n.TenNhom_V), t.MaKH, TenKH = MAX(k.TenKH_V),
        DuDK = SUM(t.DuDK), PSTang = SUM(t.PSTang), PSGiam = SUM(t.PSGiam),
        DuCK = SUM(t.DuDK) + SUM(t.PSTang) - SUM(t.PSGiam)
    FROM (
        SELECT d.MaKH, DuDK = ISNULL(d.SoTien, 0), PSTang = 0, PSGiam = 0
        FROM dbo.S00T_DKCongNoCT d WHERE ISNULL(d.LoaiCN, 'PhaiThu') = 'PhaiThu'
        UNION ALL
        SELECT c.MaKH,
            CASE WHEN c.NgayLap < @Tu THEN (CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END) * ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            CASE WHEN c.NgayLap >= @Tu AND ISNULL(c.ThuocTinh, '') <> 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            CASE WHEN c.NgayLap >= @Tu AND ISNULL(c.ThuocTinh, '') = 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.NgayLap < @Den
        UNION ALL
        SELECT q.MaKH, CASE WHEN q.NgayLap < @Tu THEN ISNULL(q.TongTien, 0) ELSE 0 END, CASE WHEN q.NgayLap >= @Tu THEN ISNULL(q.TongTien, 0) ELSE 0 END, 0
        FROM dbo.LG_QuyetToanVC_INFO q WHERE ISNULL(q.Huy, 0) = 0 AND q.NgayLap < @Den AND ISNULL(q.MaKH, '') <> ''
        UNION ALL
        SELECT p.MaKH,
            CASE WHEN p.NgayLap < @Tu THEN -ISNULL(p.TongTien, 0) ELSE 0 END, 0,
            CASE WHEN p.NgayLap >= @Tu THEN ISNULL(p.TongTien, 0) ELSE 0 END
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
    LEFT JOIN dbo.S00T_NhomKH n ON n.MaNhom = k.NhomKH
    WHERE (ISNULL(@MaKH, '') = '' OR t.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, '') = '' OR k.NhomKH = @NhomKH)
    GROUP BY t.MaKH
    ORDER BY ISNULL(MAX(k.NhomKH), ''), t.MaKH;
END
GO

-- Receivables by contract. A sales invoice carries its contract (S04T_HOADONBAN_INFO.MaHopDong =
-- S09T_HopDong_INFO.ID2), so its ledger rows count for that contract; receipts carry MaHopDong
-- themselves; an opening debt (S00T_DKCongNoCT 'PhaiThu') counts for the contract its MaCT names.

-- Debt of customer @MaKH on contract @MaHopDong before @Ngay (S10F_BC_CongNoPhaiThuChiTietDA).
IF OBJECT_ID(N'[dbo].[S10F_LayCongNoDK_PhaiThu_HopDong]') IS NOT NULL DROP FUNCTION [dbo].[S10F_LayCongNoDK_PhaiThu_HopDong];
GO
CREATE FUNCTION [dbo].[S10F_LayCongNoDK_PhaiThu_HopDong] (@MaKH nvarchar(50), @MaHopDong nvarchar(50), @Ngay datetime)
RETURNS decimal(18,4)
AS
BEGIN
    DECLARE @DK decimal(18,4);
    DECLARE @CN decimal(18,4);
    DECLARE @TT decimal(18,4);
    SELECT @DK = SUM(ISNULL(d.SoTien, 0)) FROM dbo.S00T_DKCongNoCT d
    WHERE ISNULL(d.LoaiCN, 'PhaiThu') = 'PhaiThu' AND d.MaKH = @MaKH AND d.MaCT = @MaHopDong;
    SELECT @CN = SUM(CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END * ISNULL(c.TongThanhToan, 0))
    FROM dbo.S10T_CongNoCT_PhaiThu c
    JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
    WHERE c.MaKH = @MaKH AND h.MaHopDong = @MaHopDong AND c.NgayLap < @Ngay;
    SELECT @TT = SUM(ISNULL(a.TongTien, 0)) FROM dbo.S05T_ThuChiTien a
    WHERE a.ThuChi = 'Thu' AND ISNULL(a.Huy, 0) = 0 AND a.MaKH = @MaKH AND a.MaHopDong = @MaHopDong AND a.NgayLap < @Ngay;
    RETURN ISNULL(@DK, 0) + ISNULL(@CN, 0) - ISNULL(@TT, 0);
END
GO

-- Receivables per customer and contract over the period (S10F_BC_CongNoPhaiThuChoDA; the
-- settlement form reads DuCK of one customer and contract at one date).
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThu_HopDong]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_HopDong];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_HopDong]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaHopDong nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    SELECT t.MaKH, TenKH = MAX(k.TenKH_V), t.MaHopDong, TenHD = MAX(hd.TenHD),
        DuDK = SUM(t.DuDK), PSTang = SUM(t.PSTang), PSGiam = SUM(t.PSGiam),
        DuCK = SUM(t.DuDK) + SUM(t.PSTang) - SUM(t.PSGiam)
    FROM (
        SELECT d.MaKH, MaHopDong = d.MaCT, DuDK = ISNULL(d.SoTien, 0), PSTang = 0, PSGiam = 0
        FROM dbo.S00T_DKCongNoCT d
        WHERE ISNULL(d.LoaiCN, 'PhaiThu') = 'PhaiThu' AND EXISTS (SELECT 1 FROM dbo.S09T_HopDong_INFO x WHERE x.ID2 = d.MaCT)
        UNION ALL
        SELECT c.MaKH, h.MaHopDong,
            CASE WHEN c.NgayLap < @Tu THEN (CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN -1 ELSE 1 END) * ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            CASE WHEN c.NgayLap >= @Tu AND ISNULL(c.ThuocTinh, '') <> 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            CASE WHEN c.NgayLap >= @Tu AND ISNULL(c.ThuocTinh, '') = 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiThu c
        JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
        WHERE ISNULL(h.MaHopDong, '') <> '' AND c.NgayLap < @Den
        UNION ALL
        SELECT a.MaKH, a.MaHopDong,
            CASE WHEN a.NgayLap < @Tu THEN -ISNULL(a.TongTien, 0) ELSE 0 END, 0,
            CASE WHEN a.NgayLap >= @Tu THEN ISNULL(a.TongTien, 0) ELSE 0 END
        FROM dbo.S05T_ThuChiTien a
        WHERE a.ThuChi = 'Thu' AND ISNULL(a.Huy, 0) = 0 AND ISNULL(a.MaHopDong, '') <> '' AND a.NgayLap < @Den
    ) t
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = t.MaKH
    LEFT JOIN dbo.S09T_HopDong_INFO hd ON hd.ID2 = t.MaHopDong
    WHERE (ISNULL(@MaKH, '') = '' OR t.MaKH = @MaKH)
      AND (ISNULL(@MaHopDong, '') = '' OR t.MaHopDong = @MaHopDong)
    GROUP BY t.MaKH, t.MaHopDong
    ORDER BY t.MaKH, t.MaHopDong;
END
GO

-- Movements of one customer's contract debt in the period (S10F_BC_CongNoPhaiThuChiTietDA): each
-- invoice / debt row (PSTang, or PSGiam for 'Giam' rows) and each receipt (PSGiam), in date order.
-- The opening balance comes from S10F_LayCongNoDK_PhaiThu_HopDong.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThuChiTiet_HopDong]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTiet_HopDong];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTiet_HopDong]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaHopDong nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    SELECT t.* FROM (
        SELECT c.ID1, c.ID2, c.LoaiCT, c.NgayLap, c.NgayTT, c.MaKH, h.MaHopDong, DienGiai = ISNULL(c.DienGiai, h.DienGiai),
            SoHoaDon = h.SoHoaDon,
            PSTang = CASE WHEN ISNULL(c.ThuocTinh, '') <> 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            PSGiam = CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiThu c
        JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
        WHERE ISNULL(h.MaHopDong, '') <> '' AND c.NgayLap >= @Tu AND c.NgayLap < @Den
        UNION ALL
        SELECT a.ID1, a.ID2, a.LoaiCT, a.NgayLap, NULL, a.MaKH, a.MaHopDong, a.LyDo, NULL, 0, ISNULL(a.TongTien, 0)
        FROM dbo.S05T_ThuChiTien a
        WHERE a.ThuChi = 'Thu' AND ISNULL(a.Huy, 0) = 0 AND ISNULL(a.MaHopDong, '') <> '' AND a.NgayLap >= @Tu AND a.NgayLap < @Den
    ) t
    WHERE (ISNULL(@MaKH, '') = '' OR t.MaKH = @MaKH)
      AND (ISNULL(@MaHopDong, '') = '' OR t.MaHopDong = @MaHopDong)
    ORDER BY t.NgayLap, t.ID2;
END
GO

-- Receivable documents with their contract (S10F_BC_CongNoPhaiThuTheoChungTuHD): amount, paid,
-- still owed per document raised in the period; SoPhieuNhap = the document number that the
-- double-click looks up in the ledger. @HienthiHDdaTT 1 = only documents paid in full.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThu_TheoChungTuHD]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_TheoChungTuHD];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThu_TheoChungTuHD]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaHopDong nvarchar(50) = NULL,
    @SoPhieuNhap nvarchar(50) = NULL,
    @SoHoaDon nvarchar(50) = NULL,
    @HienthiHDdaTT int = 0,
    @TypeBC int = 0
AS
BEGIN
    SELECT c.ID1, SoPhieuNhap = c.ID2, c.LoaiCT, c.NgayLap, c.NgayTT, SoHoaDon = ISNULL(h.SoHoaDon, c.ID2Ref),
        c.MaKH, TenKH = k.TenKH_V, h.MaHopDong, TenHD = hd.TenHD, c.DienGiai,
        SoTienHD = ISNULL(c.TongThanhToan, 0), DaThanhToan = ISNULL(c.TienDaTra, 0), ConLai = ISNULL(c.TienConNo, 0)
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
    LEFT JOIN dbo.S09T_HopDong_INFO hd ON hd.ID2 = h.MaHopDong
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, '') <> 'Giam'
      AND (ISNULL(@TuNgay, '') = '' OR c.NgayLap >= CAST(@TuNgay AS datetime))
      AND (ISNULL(@DenNgay, '') = '' OR c.NgayLap < DATEADD(day, 1, CAST(@DenNgay AS datetime)))
      AND (ISNULL(@MaKH, '') = '' OR c.MaKH = @MaKH)
      AND (ISNULL(@MaHopDong, '') = '' OR h.MaHopDong = @MaHopDong)
      AND (ISNULL(@SoPhieuNhap, '') = '' OR c.ID2 LIKE N'%' + @SoPhieuNhap + N'%')
      AND (ISNULL(@SoHoaDon, '') = '' OR h.SoHoaDon LIKE N'%' + @SoHoaDon + N'%' OR c.ID2Ref LIKE N'%' + @SoHoaDon + N'%')
      AND (ISNULL(@HienthiHDdaTT, 0) = 0 OR ISNULL(c.TienConNo, 0) = 0)
    ORDER BY c.NgayLap, c.ID2;
END
GO

-- Contracts and what is paid on them (S10F_BC_THHopDongDaTT): per contract signed up to @DenNgay,
-- its value (GiaTriHD), the invoices raised on it (GiaTriQT), the receipts on it up to @DenNgay
-- (GiaTriDaTT) and what remains (GiaTriCL, against the invoiced value, or the contract value while
-- nothing is invoiced).
IF OBJECT_ID(N'[dbo].[S10F_BC_THHopDongDaTT]') IS NOT NULL DROP PROCEDURE [dbo].[S10F_BC_THHopDongDaTT];
GO
CREATE PROCEDURE [dbo].[S10F_BC_THHopDongDaTT]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @MaHopDong nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Den datetime = DATEADD(day, 1, CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime));
    SELECT t.*, GiaTriCL = CASE WHEN t.GiaTriQT <> 0 THEN t.GiaTriQT ELSE t.GiaTriHD END - t.GiaTriDaTT
    FROM (
        SELECT hd.MaKH, TenKH = ISNULL(k.TenKH_V, hd.TenKH), MaHopDong = hd.ID2, hd.TenHD, hd.NgayLap, hd.MaDA,
            GiaTriHD = ISNULL(hd.TongTien, 0),
            GiaTriQT = ISNULL((SELECT SUM(ISNULL(h.TongThanhToan, 0)) FROM dbo.S04T_HOADONBAN_INFO h
                               WHERE h.MaHopDong = hd.ID2 AND ISNULL(h.Huy, 0) = 0 AND h.NgayLap < @Den), 0),
            GiaTriDaTT = ISNULL((SELECT SUM(ISNULL(a.TongTien, 0)) FROM dbo.S05T_ThuChiTien a
                                 WHERE a.MaHopDong = hd.ID2 AND a.ThuChi = 'Thu' AND ISNULL(a.Huy, 0) = 0 AND a.NgayLap < @Den), 0)
        FROM dbo.S09T_HopDong_INFO hd
        LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = hd.MaKH
        WHERE ISNULL(hd.Huy, 0) = 0 AND ISNULL(hd.LoaiCT, 'PHD') = 'PHD' AND hd.NgayLap < @Den
          AND (ISNULL(@MaKH, '') = '' OR hd.MaKH = @MaKH)
          AND (ISNULL(@MaHopDong, '') = '' OR hd.ID2 = @MaHopDong)
    ) t
    ORDER BY t.MaKH, t.NgayLap;
END
GO

-- Payables per supplier and project (S10F_BCCN_PhaiTra_CongTrinh), as of now: the payable ledger
-- rows of purchase invoices (S03T_HoaDonMua_INFO.MaDA) less the payments that name the project.
-- TienNo = still owed.
IF OBJECT_ID(N'[dbo].[S10S_BCCN_PhaiTra_CongTrinh]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BCCN_PhaiTra_CongTrinh];
GO
CREATE PROCEDURE [dbo].[S10S_BCCN_PhaiTra_CongTrinh]
    @MaKH nvarchar(50) = NULL,
    @MaDA nvarchar(50) = NULL,
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SELECT t.MaKH, TenKH = MAX(k.TenKH_V), t.MaDA, TenDA = MAX(ct.TenCT),
        TongTien = SUM(t.Tang), DaTra = SUM(t.Giam), TienNo = SUM(t.Tang) - SUM(t.Giam)
    FROM (
        SELECT c.MaKH, h.MaDA,
            Tang = CASE WHEN ISNULL(c.ThuocTinh, '') <> 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END,
            Giam = CASE WHEN ISNULL(c.ThuocTinh, '') = 'Giam' THEN ISNULL(c.TongThanhToan, 0) ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiTra c
        JOIN dbo.S03T_HoaDonMua_INFO h ON h.ID1 = c.ID1
        WHERE ISNULL(h.MaDA, '') <> ''
        UNION ALL
        SELECT a.MaKH, a.MaDA, 0, ISNULL(a.TongTien, 0)
        FROM dbo.S05T_ThuChiTien a
        WHERE a.ThuChi = 'Chi' AND ISNULL(a.Huy, 0) = 0 AND ISNULL(a.MaDA, '') <> '' AND ISNULL(a.MaKH, '') <> ''
    ) t
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = t.MaKH
    LEFT JOIN dbo.S00T_DMCongTrinh ct ON ct.MaCT = t.MaDA
    WHERE (ISNULL(@MaKH, '') = '' OR t.MaKH = @MaKH)
      AND (ISNULL(@MaDA, '') = '' OR t.MaDA = @MaDA)
    GROUP BY t.MaKH, t.MaDA
    ORDER BY t.MaKH, t.MaDA;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Business result (home widget "Kết quả kinh doanh", S10F_BK_KetQuaKinhDoanh): one row per line
-- (Muc, ChiTieu, TongTien) for the period: 01 sales (S04T_HOADONBAN_INFO.TienHang), 02 sales
-- discounts (TienCK), 03 cost of goods sold (lines' SoLuong x GiaVon), 04 expenses paid (expense
-- lines of payments, S05T_ThuChiTien_TM), 06 other income (income lines of receipts), 08 gross
-- profit (01 - 02 - 03), 11 profit (08 - 04 + 06).
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S10S_BC_KetQuaKinhDoanh_New]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_KetQuaKinhDoanh_New];
GO
CREATE PROCEDURE [dbo].[S10S_BC_KetQuaKinhDoanh_New]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    DECLARE @Tu datetime = CAST(ISNULL(NULLIF(@TuNgay, ''), '1900-01-01') AS datetime);
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(10), CAST(ISNULL(NULLIF(@DenNgay, ''), '2999-12-31') AS datetime), 120) AS datetime));
    DECLARE @DoanhThu decimal(18,4), @ChietKhau decimal(18,4), @GiaVon decimal(18,4), @ChiPhi decimal(18,4), @ThuKhac decimal(18,4);
    SELECT @DoanhThu = ISNULL(SUM(ISNULL(h.TienHang, 0)), 0), @ChietKhau = ISNULL(SUM(ISNULL(h.TienCK, 0)), 0)
    FROM dbo.S04T_HOADONBAN_INFO h
    WHERE ISNULL(h.Huy, 0) = 0 AND h.NgayLap >= @Tu AND h.NgayLap < @Den;
    SELECT @GiaVon = ISNULL(SUM(ISNULL(i.SoLuong, 0) * ISNULL(q.HeSoQD, 1) * ISNULL(i.GiaVon, 0)), 0)
    FROM dbo.S04T_HOADONBAN_ITEM i
    JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa_DVT q ON q.MaHang = i.MaHang AND q.MaDVT = i.MaDVT
    WHERE ISNULL(h.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND h.NgayLap >= @Tu AND h.NgayLap < @Den;
    SELECT @ChiPhi = ISNULL(SUM(CASE WHEN a.ThuChi = 'Chi' THEN ISNULL(t.TongTien, 0) ELSE 0 END), 0),
           @ThuKhac = ISNULL(SUM(CASE WHEN a.ThuChi = 'Thu' THEN ISNULL(t.TongTien, 0) ELSE 0 END), 0)
    FROM dbo.S05T_ThuChiTien_TM t
    JOIN dbo.S05T_ThuChiTien a ON a.ID1 = t.ID1
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(t.Huy, 0) = 0 AND a.NgayLap >= @Tu AND a.NgayLap < @Den;
    SELECT Muc = '01', ChiTieu = N'Doanh thu bán hàng', TongTien = @DoanhThu
    UNION ALL SELECT '02', N'Chiết khấu bán hàng', @ChietKhau
    UNION ALL SELECT '03', N'Giá vốn hàng bán', @GiaVon
    UNION ALL SELECT '04', N'Chi phí', @ChiPhi
    UNION ALL SELECT '06', N'Thu nhập khác', @ThuKhac
    UNION ALL SELECT '08', N'Lợi nhuận gộp', @DoanhThu - @ChietKhau - @GiaVon
    UNION ALL SELECT '11', N'Lợi nhuận', @DoanhThu - @ChietKhau - @GiaVon - @ChiPhi + @ThuKhac;
END
GO
