-- Sales objects that the sales screens send while a user works (part 2): the promotions
-- a sale can take and their discounts (PosKhuyenMai(s).LayChuongTrinhKM / KhuyenMaiMaHang /
-- KhuyenMaiTangHang, the sfCTKM_aaItemSelected of the sales forms, S04F_HoaDonBan), quick filling
-- of an item promotion by goods group (S07F_KhuyenMaiMaHang.btnChonNhanh), the new rate of a group
-- (BKKhuyenMai "Cập nhật ck mới cho nhóm hàng"), the VIP cards of the sales and return screens
-- (PosBanHangs.LayThongTin_TheVip), and the figures of the home screen (PosBaoCao / BillBaoCao:
-- revenue, purchases and expenses by day and month, reminders of FrmCalendar).
-- Promotions are S07T_KhuyenMai (0680): LoaiKMai KMHoaDon / KMMaHang / KMTangHang, running from
-- NgayBatDau to NgayKetThuc (no end when empty) unless KetThuc or Huy, for everyone (ApDungKM empty or
-- ALL), the customers (KH) or customer groups (NKH) of S07T_KhuyenMai_KhachHang.

-- Promotions a sale can take on @Ngay for customer @MaKh (S04F_HoaDonBanSi / BanLe / SuaChua /
-- DonDatHangBan "C.Trình K.Mãi"): the FormSearch columns Ưu tiên, ID1, Mã KM, Tên KM, Ngày BD, Đến
-- hết ngày, Loại KM, Tên loại KM in that order; UuTien 1 = the one started last.
IF OBJECT_ID(N'[dbo].[S07F_LayChuongTrinhKM]') IS NOT NULL DROP PROCEDURE [dbo].[S07F_LayChuongTrinhKM];
GO
CREATE PROCEDURE [dbo].[S07F_LayChuongTrinhKM]
    @MaKh nvarchar(50) = N'', @Ngay datetime = NULL, @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @Ngay = CAST(CONVERT(nvarchar(10), ISNULL(@Ngay, GETDATE()), 120) AS datetime);
    SET @MaKh = ISNULL(@MaKh, N'');
    DECLARE @NhomKH nvarchar(50) = (SELECT TOP (1) NhomKH FROM dbo.S00T_KhachHang WHERE MaKH = @MaKh);
    SELECT a.ID1, a.ID2, TenKM = CASE WHEN @lang = N'e' THEN ISNULL(NULLIF(a.TenKM_E, N''), a.TenKM_V) ELSE a.TenKM_V END,
           a.NgayBatDau, a.NgayKetThuc, a.LoaiKMai,
           TenLoaiKM = CASE a.LoaiKMai WHEN N'KMHoaDon' THEN N'Chiết khấu hóa đơn' WHEN N'KMMaHang' THEN N'Chiết khấu hàng hóa'
                                       WHEN N'KMTangHang' THEN N'Hàng tặng hàng' ELSE a.LoaiKMai END
    INTO #KM
    FROM dbo.S07T_KhuyenMai a
    WHERE a.Huy = 0 AND a.KetThuc = 0
      AND (a.NgayBatDau IS NULL OR a.NgayBatDau < DATEADD(day, 1, @Ngay))
      AND (a.NgayKetThuc IS NULL OR a.NgayKetThuc >= @Ngay)
      AND (ISNULL(a.ApDungKM, N'') IN (N'', N'ALL')
           OR (a.ApDungKM = N'KH' AND EXISTS (SELECT 1 FROM dbo.S07T_KhuyenMai_KhachHang k
                                              WHERE k.MaKM = a.ID1 AND k.Huy = 0 AND k.MaKH = @MaKh))
           OR (a.ApDungKM = N'NKH' AND EXISTS (SELECT 1 FROM dbo.S07T_KhuyenMai_KhachHang k
                                               WHERE k.MaKM = a.ID1 AND k.Huy = 0 AND k.MaKH = @NhomKH)));
    SELECT UuTien = (SELECT COUNT(*) FROM #KM b
                     WHERE ISNULL(b.NgayBatDau, '19000101') > ISNULL(k.NgayBatDau, '19000101')
                        OR (ISNULL(b.NgayBatDau, '19000101') = ISNULL(k.NgayBatDau, '19000101') AND b.ID1 <= k.ID1)),
           k.ID1, k.ID2, k.TenKM, k.NgayBatDau, k.NgayKetThuc, k.LoaiKMai, k.TenLoaiKM
    FROM #KM k
    ORDER BY 1;
    DROP TABLE #KM;
END
GO

-- Discount of an invoice-total promotion @MaKM at goods total @SoTien: the band of
-- S07T_KhuyenMai_HoaDon it falls in (TuGiaTri <= @SoTien <= DenGiaTri, DenGiaTri 0 = no upper
-- limit; the highest band when bands meet), one row: STCK 1 = the amount TienCK, 0 = the rate CK;
-- TienCKTinh = the discount that gives on @SoTien. No row when no band applies.
IF OBJECT_ID(N'[dbo].[S07S_TinhChietKhauHoaDon]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_TinhChietKhauHoaDon];
GO
CREATE PROCEDURE [dbo].[S07S_TinhChietKhauHoaDon]
    @MaKM nvarchar(50), @SoTien float = 0
AS
BEGIN
    SET NOCOUNT ON;
    SET @SoTien = ISNULL(@SoTien, 0);
    SELECT TOP (1) d.ID1, d.ID2, d.TuGiaTri, d.DenGiaTri, STCK = d.STCK, CK = ISNULL(d.CK, 0), TienCK = ISNULL(d.TienCK, 0),
           TienCKTinh = CASE WHEN d.STCK = 1 THEN ISNULL(d.TienCK, 0) ELSE ROUND(@SoTien * ISNULL(d.CK, 0) / 100, 0) END
    FROM dbo.S07T_KhuyenMai_HoaDon d
    INNER JOIN dbo.S07T_KhuyenMai a ON a.ID1 = d.ID1
    WHERE d.ID1 = @MaKM AND d.Huy = 0 AND a.Huy = 0
      AND ISNULL(d.TuGiaTri, 0) <= @SoTien
      AND (ISNULL(d.DenGiaTri, 0) = 0 OR d.DenGiaTri >= @SoTien)
    ORDER BY ISNULL(d.TuGiaTri, 0) DESC, d.ID;
END
GO

-- Lines of item promotion @MaKM for the goods or variants of the '|' list @MaHang (all when empty);
-- @MaKM empty = the item promotions running today (S04F_HoaDonBan reads one row per goods). A line
-- changes the price (UpdateGia: GiaBan) and / or the discount (UpdateCK: rate CK, or amount TienCK
-- when STCK), for the processing kind LoaiGC if set, in bands TuGiaTri..DenGiaTri of the line column
-- ColApDungGT names (SoLuong, ThanhTien, SoLuongM2) when the promotion has ApDungPhanDoan.
-- ID2 = the promotion's code, written into the sale line's Field3.
IF OBJECT_ID(N'[dbo].[S07S_LayChietKhauHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_LayChietKhauHangHoa];
GO
CREATE PROCEDURE [dbo].[S07S_LayChietKhauHangHoa]
    @MaKM nvarchar(50) = N'', @MaHang nvarchar(max) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @MaKM = ISNULL(@MaKM, N'');
    DECLARE @List nvarchar(max) = N'|' + ISNULL(@MaHang, N'') + N'|';
    DECLARE @HomNay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    SELECT i.ID, i.ID1, ID2 = a.ID2, i.MaHang, i.MaBienThe, i.TenHang, i.NhomHang, i.DVT,
           MaDVT = ISNULL(NULLIF(i.MaDVT, N''), i.DVT), i.LoaiGiaCong, LoaiGC = i.LoaiGiaCong, i.SoLuong,
           i.GiaBan, CK = ISNULL(i.CK, 0), TienCK = ISNULL(i.TienCK, 0), i.STCK,
           UpdateGia = CAST(CASE WHEN i.UpdateGia = 1 OR a.UpdateGia = 1 THEN 1 ELSE 0 END AS bit),
           UpdateCK = CAST(CASE WHEN i.UpdateCK = 1 OR a.UpdateCK = 1 THEN 1 ELSE 0 END AS bit),
           a.ApDungPhanDoan, ColApDungGT = ISNULL(NULLIF(i.ColApDungGT, N''), ISNULL(NULLIF(a.ColApDungGT, N''), N'SoLuong')),
           TuGiaTri = ISNULL(i.TuGiaTri, 0), DenGiaTri = ISNULL(i.DenGiaTri, 0), a.TenKM_V, a.LoaiKMai
    FROM dbo.S07T_KhuyenMai_MaHang i
    INNER JOIN dbo.S07T_KhuyenMai a ON a.ID1 = i.ID1
    WHERE i.Huy = 0 AND a.Huy = 0
      AND ((@MaKM <> N'' AND i.ID1 = @MaKM)
           OR (@MaKM = N'' AND a.LoaiKMai = N'KMMaHang' AND a.KetThuc = 0
               AND (a.NgayBatDau IS NULL OR a.NgayBatDau < DATEADD(day, 1, @HomNay))
               AND (a.NgayKetThuc IS NULL OR a.NgayKetThuc >= @HomNay)))
      AND (@List = N'||' OR CHARINDEX(N'|' + i.MaHang + N'|', @List) > 0 OR CHARINDEX(N'|' + i.MaBienThe + N'|', @List) > 0)
    ORDER BY i.MaHang, ISNULL(i.TuGiaTri, 0), i.ID;
END
GO

-- Rows of a buy-and-get promotion @MaKM: per group NhomKM the goods to buy (KMai 0) and the goods
-- given (KMai 1) with their quantities.
IF OBJECT_ID(N'[dbo].[S07S_LayChietKhauHangTangHang]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_LayChietKhauHangTangHang];
GO
CREATE PROCEDURE [dbo].[S07S_LayChietKhauHangTangHang]
    @MaKM nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT t.ID, t.ID1, t.ID2, NhomKM = ISNULL(t.NhomKM, 0), t.MaHang, t.BarCode,
           TenHang = ISNULL(NULLIF(t.TenHang, N''), h.TenHang_V), DVT = ISNULL(NULLIF(t.DVT, N''), h.DVT),
           SoLuong = ISNULL(t.SoLuong, 0), t.KMai
    FROM dbo.S07T_KhuyenMai_TangHang t
    INNER JOIN dbo.S07T_KhuyenMai a ON a.ID1 = t.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = t.MaHang
    WHERE t.ID1 = @MaKM AND t.Huy = 0 AND a.Huy = 0
    ORDER BY ISNULL(t.NhomKM, 0), t.KMai, t.ID;
END
GO

-- Quick fill of an item promotion (S07F_KhuyenMaiMaHang.btnChonNhanh): the goods of group
-- @NhomHang (and its sub-groups) in each unit they are sold in, priced from list @MaBG, with the
-- rate @TyLeCK or the amount @TienCK (STCK). With @ApDungPhanDoan, @SoLanPhanDoan bands of width
-- @GiaTriPhanDoan of the column @ColApDungGT names per goods, band k from (k-1) * width to k * width
-- with k times the discount.
IF OBJECT_ID(N'[dbo].[S07S_GetHangHoaByNhomHang]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_GetHangHoaByNhomHang];
GO
CREATE PROCEDURE [dbo].[S07S_GetHangHoaByNhomHang]
    @NhomHang nvarchar(50),
    @UpdateGia bit = 0,
    @UpdateCK bit = 0,
    @ApDungPhanDoan bit = 0,
    @GiaTriPhanDoan float = 0,
    @SoLanPhanDoan int = 0,
    @ColApDungGT nvarchar(50) = N'SoLuong',
    @TyLeCK float = 0,
    @TienCK float = 0,
    @MaBG nvarchar(50) = N'',
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @TyLeCK = ISNULL(@TyLeCK, 0); SET @TienCK = ISNULL(@TienCK, 0);
    CREATE TABLE #Nhom (MaNhom nvarchar(50));
    INSERT INTO #Nhom (MaNhom) VALUES (@NhomHang);
    WHILE @@ROWCOUNT > 0
        INSERT INTO #Nhom (MaNhom)
        SELECT n.MaNhom FROM dbo.S00T_NhomHang n
        WHERE n.MaNhomCha IN (SELECT MaNhom FROM #Nhom) AND n.MaNhom NOT IN (SELECT MaNhom FROM #Nhom);
    CREATE TABLE #Doan (k int);
    DECLARE @k int = 1;
    DECLARE @n int = CASE WHEN ISNULL(@ApDungPhanDoan, 0) = 1 AND ISNULL(@SoLanPhanDoan, 0) > 0 AND ISNULL(@GiaTriPhanDoan, 0) > 0 THEN @SoLanPhanDoan ELSE 1 END;
    WHILE @k <= @n
    BEGIN
        INSERT INTO #Doan (k) VALUES (@k);
        SET @k = @k + 1;
    END
    SELECT g.MaHang, TenHang = CASE WHEN @lang = N'e' THEN ISNULL(g.TenHang_E, g.TenHang_V) ELSE g.TenHang_V END,
           g.NhomHang, DVT = u.MaDVT, u.MaDVT,
           GiaBan = ISNULL((SELECT TOP (1) p.Gia1 FROM dbo.S00T_DMGiaBan_Item p
                            WHERE p.MaBG = @MaBG AND p.Huy = 0 AND p.MaHang = g.MaHang AND p.MaDVT = u.MaDVT), 0),
           CK = @TyLeCK * d.k, TienCK = @TienCK * d.k,
           STCK = CAST(CASE WHEN @TyLeCK = 0 AND @TienCK > 0 THEN 1 ELSE 0 END AS bit),
           UpdateGia = CAST(ISNULL(@UpdateGia, 0) AS bit), UpdateCK = CAST(ISNULL(@UpdateCK, 0) AS bit),
           ColApDungGT = ISNULL(NULLIF(@ColApDungGT, N''), N'SoLuong'),
           TuGiaTri = CASE WHEN @n > 1 THEN (d.k - 1) * @GiaTriPhanDoan ELSE 0 END,
           DenGiaTri = CASE WHEN @n > 1 THEN d.k * @GiaTriPhanDoan ELSE 0 END
    FROM dbo.S00T_HangHoa g
    INNER JOIN (SELECT MaHang, MaDVT = DVT FROM dbo.S00T_HangHoa WHERE ISNULL(DVT, N'') <> N''
                UNION
                SELECT MaHang, MaDVT FROM dbo.S00T_HangHoa_DVT WHERE Ban = 1) u ON u.MaHang = g.MaHang
    CROSS JOIN #Doan d
    WHERE ISNULL(g.Huy, 0) = 0 AND g.SuDung = 1 AND g.NhomHang IN (SELECT MaNhom FROM #Nhom)
    ORDER BY g.MaHang, u.MaDVT, d.k;
    DROP TABLE #Doan;
    DROP TABLE #Nhom;
END
GO

-- New discount of an item promotion for a goods group (BKKhuyenMai "Cập nhật ck mới cho nhóm
-- hàng"): the lines of promotion @ID1 whose goods are of @NhomHang (all lines when empty) take the
-- rate @CK, or the amount @TienCK when the rate is 0, and are set to change the discount.
IF OBJECT_ID(N'[dbo].[S07S_UpdateCKNew_KMMaHang]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_UpdateCKNew_KMMaHang];
GO
CREATE PROCEDURE [dbo].[S07S_UpdateCKNew_KMMaHang]
    @CK nvarchar(50) = N'0', @TienCK nvarchar(50) = N'0', @ID1 nvarchar(50), @ID2 nvarchar(50) = NULL, @NhomHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @TyLe decimal(18,4) = CAST(ISNULL(NULLIF(@CK, N''), N'0') AS decimal(18,4));
    DECLARE @Tien decimal(18,4) = CAST(ISNULL(NULLIF(@TienCK, N''), N'0') AS decimal(18,4));
    SET @NhomHang = ISNULL(@NhomHang, N'');
    UPDATE dbo.S07T_KhuyenMai_MaHang
    SET CK = @TyLe,
        TienCK = CASE WHEN @TyLe > 0 THEN 0 ELSE @Tien END,
        STCK = CASE WHEN @TyLe > 0 THEN 0 ELSE 1 END,
        UpdateCK = 1
    WHERE ID1 = @ID1 AND Huy = 0
      AND (@NhomHang = N'' OR NhomHang = @NhomHang
           OR MaHang IN (SELECT h.MaHang FROM dbo.S00T_HangHoa h WHERE h.NhomHang = @NhomHang));
    IF @NhomHang <> N''
        UPDATE dbo.S07T_KhuyenMai SET NhomHang = @NhomHang WHERE ID1 = @ID1;
END
GO

-- VIP cards of the sales and return screens (S04F_ThongTinTheVip, S04F_HoaDonBanLe_TheVip,
-- S04F_PhieuTraHangKH look a card up by MaThe): holder, address, phone, issue / expiry dates, in use,
-- discount rate and points, with the card kind and what is left.
IF OBJECT_ID(N'[dbo].[S07S_LayThongTin_TheVip]') IS NOT NULL DROP PROCEDURE [dbo].[S07S_LayThongTin_TheVip];
GO
CREATE PROCEDURE [dbo].[S07S_LayThongTin_TheVip]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT t.MaThe, t.MaThe2, t.TenThe_V, t.LoaiThe, TenLoaiThe = l.TenLoaiThe_V, t.MaKH,
           TenKH = ISNULL(NULLIF(t.TenKH, N''), kh.TenKH_V), DiaChi = ISNULL(NULLIF(t.DiaChi, N''), kh.DiaChi),
           DienThoai = ISNULL(NULLIF(t.DienThoai, N''), kh.DienThoai), t.SinhNhat,
           t.NgayPhatHanh, t.NgayHetHan, t.SuDung, MucChietKhau = ISNULL(t.MucChietKhau, 0),
           DiemTichLuy = ISNULL(t.DiemTichLuy, 0), DiemDaSuDung = ISNULL(t.DiemDaSuDung, 0), DiemConLai = ISNULL(t.DiemConLai, 0),
           TienTichLuy = ISNULL(t.TienTichLuy, 0), TienDaSuDung = ISNULL(t.TienDaSuDung, 0), TienConLai = ISNULL(t.TienConLai, 0),
           t.DoanhSoTichLuy, t.HeSoQuyDoiDiem, t.GhiChu
    FROM dbo.S07T_TheVip t
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = t.MaKH
    LEFT JOIN dbo.S07T_LoaiTheVip l ON l.MaLoaiThe = t.LoaiThe
    ORDER BY t.MaThe;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Home screen (PosBaoCao / BillBaoCao, the products' home loaders). Revenue = sales invoices less
-- customer returns; purchases = purchase invoices less returns to suppliers; expenses = payment
-- vouchers (S05T_ThuChiTien, ThuChi 'Chi'); cancelled documents left out. Days are those of the
-- current month up to today, months those of the current year.
-- ---------------------------------------------------------------------------------------------

-- Revenue today, yesterday, this month, last month and this year, with the invoice counts.
IF OBJECT_ID(N'[dbo].[Home_DoanSo]') IS NOT NULL DROP PROCEDURE [dbo].[Home_DoanSo];
GO
CREATE PROCEDURE [dbo].[Home_DoanSo]
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    DECLARE @Thang datetime = DATEADD(day, 1 - DAY(@Ngay), @Ngay);
    DECLARE @ThangTruoc datetime = DATEADD(month, -1, @Thang);
    DECLARE @Nam datetime = DATEADD(month, 1 - MONTH(@Thang), @Thang);
    DECLARE @TuNgay datetime = CASE WHEN @ThangTruoc < @Nam THEN @ThangTruoc ELSE @Nam END;
    SELECT NgayLap, GiaTri = ISNULL(TongTien, 0), SoHD = 1 INTO #P
    FROM dbo.S04T_HOADONBAN_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
    INSERT INTO #P SELECT NgayLap, -ISNULL(TongTien, 0), 0 FROM dbo.S04T_PhieuTraHangKH_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
    SELECT HomNay = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @Ngay AND NgayLap < DATEADD(day, 1, @Ngay)), 0),
           HomQua = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= DATEADD(day, -1, @Ngay) AND NgayLap < @Ngay), 0),
           ThangNay = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @Thang AND NgayLap < DATEADD(month, 1, @Thang)), 0),
           ThangTruoc = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @ThangTruoc AND NgayLap < @Thang), 0),
           NamNay = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @Nam AND NgayLap < DATEADD(year, 1, @Nam)), 0),
           SoHDHomNay = ISNULL((SELECT SUM(SoHD) FROM #P WHERE NgayLap >= @Ngay AND NgayLap < DATEADD(day, 1, @Ngay)), 0),
           SoHDThangNay = ISNULL((SELECT SUM(SoHD) FROM #P WHERE NgayLap >= @Thang AND NgayLap < DATEADD(month, 1, @Thang)), 0);
    DROP TABLE #P;
END
GO

-- Purchases, the same figures.
IF OBJECT_ID(N'[dbo].[Home_NhapHang]') IS NOT NULL DROP PROCEDURE [dbo].[Home_NhapHang];
GO
CREATE PROCEDURE [dbo].[Home_NhapHang]
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    DECLARE @Thang datetime = DATEADD(day, 1 - DAY(@Ngay), @Ngay);
    DECLARE @ThangTruoc datetime = DATEADD(month, -1, @Thang);
    DECLARE @Nam datetime = DATEADD(month, 1 - MONTH(@Thang), @Thang);
    DECLARE @TuNgay datetime = CASE WHEN @ThangTruoc < @Nam THEN @ThangTruoc ELSE @Nam END;
    SELECT NgayLap, GiaTri = ISNULL(TongTien, 0), SoHD = 1 INTO #P
    FROM dbo.S03T_HoaDonMua_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
    INSERT INTO #P SELECT NgayLap, -ISNULL(TongTien, 0), 0 FROM dbo.S03T_PhieuTraHangNCC_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
    SELECT HomNay = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @Ngay AND NgayLap < DATEADD(day, 1, @Ngay)), 0),
           HomQua = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= DATEADD(day, -1, @Ngay) AND NgayLap < @Ngay), 0),
           ThangNay = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @Thang AND NgayLap < DATEADD(month, 1, @Thang)), 0),
           ThangTruoc = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @ThangTruoc AND NgayLap < @Thang), 0),
           NamNay = ISNULL((SELECT SUM(GiaTri) FROM #P WHERE NgayLap >= @Nam AND NgayLap < DATEADD(year, 1, @Nam)), 0),
           SoHDHomNay = ISNULL((SELECT SUM(SoHD) FROM #P WHERE NgayLap >= @Ngay AND NgayLap < DATEADD(day, 1, @Ngay)), 0),
           SoHDThangNay = ISNULL((SELECT SUM(SoHD) FROM #P WHERE NgayLap >= @Thang AND NgayLap < DATEADD(month, 1, @Thang)), 0);
    DROP TABLE #P;
END
GO

-- One row per day of the current month up to today (Ngay, Thu = its day) or per month of the
-- current year (Thang), with the period's value and document count: @Loai 0 revenue, 1 purchases,
-- 2 expenses, @Thang 1 by month. The Home_* series below call it.
IF OBJECT_ID(N'[dbo].[Home_ChuoiSoLieu]') IS NOT NULL DROP PROCEDURE [dbo].[Home_ChuoiSoLieu];
GO
CREATE PROCEDURE [dbo].[Home_ChuoiSoLieu]
    @Loai int = 0, @Thang bit = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(CONVERT(nvarchar(10), GETDATE(), 120) AS datetime);
    DECLARE @DauThang datetime = DATEADD(day, 1 - DAY(@Ngay), @Ngay);
    DECLARE @DauNam datetime = DATEADD(month, 1 - MONTH(@DauThang), @DauThang);
    DECLARE @TuNgay datetime = CASE WHEN @Thang = 1 THEN @DauNam ELSE @DauThang END;
    CREATE TABLE #Ky (TuNgay datetime, DenNgay datetime);
    DECLARE @d datetime = @TuNgay;
    WHILE (@Thang = 1 AND @d < DATEADD(year, 1, @DauNam)) OR (ISNULL(@Thang, 0) = 0 AND @d <= @Ngay)
    BEGIN
        INSERT INTO #Ky (TuNgay, DenNgay) VALUES (@d, CASE WHEN @Thang = 1 THEN DATEADD(month, 1, @d) ELSE DATEADD(day, 1, @d) END);
        SET @d = CASE WHEN @Thang = 1 THEN DATEADD(month, 1, @d) ELSE DATEADD(day, 1, @d) END;
    END
    CREATE TABLE #P (NgayLap datetime, GiaTri decimal(18,4), SoCT int);
    IF @Loai = 0
    BEGIN
        INSERT INTO #P SELECT NgayLap, ISNULL(TongTien, 0), 1 FROM dbo.S04T_HOADONBAN_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
        INSERT INTO #P SELECT NgayLap, -ISNULL(TongTien, 0), 0 FROM dbo.S04T_PhieuTraHangKH_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
    END
    ELSE IF @Loai = 1
    BEGIN
        INSERT INTO #P SELECT NgayLap, ISNULL(TongTien, 0), 1 FROM dbo.S03T_HoaDonMua_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
        INSERT INTO #P SELECT NgayLap, -ISNULL(TongTien, 0), 0 FROM dbo.S03T_PhieuTraHangNCC_INFO WHERE Huy = 0 AND NgayLap >= @TuNgay;
    END
    ELSE
        INSERT INTO #P SELECT NgayLap, ISNULL(TongTien, 0), 1 FROM dbo.S05T_ThuChiTien WHERE Huy = 0 AND ThuChi = N'Chi' AND NgayLap >= @TuNgay;
    SELECT Ngay = k.TuNgay, Thang = MONTH(k.TuNgay), Thu = CASE WHEN @Thang = 1 THEN MONTH(k.TuNgay) ELSE DAY(k.TuNgay) END,
           GiaTri = ISNULL((SELECT SUM(p.GiaTri) FROM #P p WHERE p.NgayLap >= k.TuNgay AND p.NgayLap < k.DenNgay), 0),
           SoCT = ISNULL((SELECT SUM(p.SoCT) FROM #P p WHERE p.NgayLap >= k.TuNgay AND p.NgayLap < k.DenNgay), 0)
    FROM #Ky k
    ORDER BY k.TuNgay;
    DROP TABLE #P;
    DROP TABLE #Ky;
END
GO

IF OBJECT_ID(N'[dbo].[Home_DoanhSo_Ngay]') IS NOT NULL DROP PROCEDURE [dbo].[Home_DoanhSo_Ngay];
GO
CREATE PROCEDURE [dbo].[Home_DoanhSo_Ngay]
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.Home_ChuoiSoLieu @Loai = 0, @Thang = 0;
END
GO

IF OBJECT_ID(N'[dbo].[Home_DoanhSo_Thang]') IS NOT NULL DROP PROCEDURE [dbo].[Home_DoanhSo_Thang];
GO
CREATE PROCEDURE [dbo].[Home_DoanhSo_Thang]
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.Home_ChuoiSoLieu @Loai = 0, @Thang = 1;
END
GO

IF OBJECT_ID(N'[dbo].[Home_NhapHang_Ngay]') IS NOT NULL DROP PROCEDURE [dbo].[Home_NhapHang_Ngay];
GO
CREATE PROCEDURE [dbo].[Home_NhapHang_Ngay]
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.Home_ChuoiSoLieu @Loai = 1, @Thang = 0;
END
GO

IF OBJECT_ID(N'[dbo].[Home_NhapHang_Thang]') IS NOT NULL DROP PROCEDURE [dbo].[Home_NhapHang_Thang];
GO
CREATE PROCEDURE [dbo].[Home_NhapHang_Thang]
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.Home_ChuoiSoLieu @Loai = 1, @Thang = 1;
END
GO

IF OBJECT_ID(N'[dbo].[Home_ChiPhi_Ngay]') IS NOT NULL DROP PROCEDURE [dbo].[Home_ChiPhi_Ngay];
GO
CREATE PROCEDURE [dbo].[Home_ChiPhi_Ngay]
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.Home_ChuoiSoLieu @Loai = 2, @Thang = 0;
END
GO

IF OBJECT_ID(N'[dbo].[Home_ChiPhi_Thang]') IS NOT NULL DROP PROCEDURE [dbo].[Home_ChiPhi_Thang];
GO
CREATE PROCEDURE [dbo].[Home_ChiPhi_Thang]
AS
BEGIN
    SET NOCOUNT ON;
    EXEC dbo.Home_ChuoiSoLieu @Loai = 2, @Thang = 1;
END
GO

-- Reminders due up to @DenNgay (FrmCalendar, the home loaders' calendar), overdue ones included:
-- receivables and payables whose payment date has come and that are still owed, sales orders to
-- deliver (not fully delivered), purchase orders to receive (not closed), VIP cards expiring.
IF OBJECT_ID(N'[dbo].[Home_NhacNho]') IS NOT NULL DROP PROCEDURE [dbo].[Home_NhacNho];
GO
CREATE PROCEDURE [dbo].[Home_NhacNho]
    @DenNgay datetime = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(10), ISNULL(@DenNgay, GETDATE()), 120) AS datetime));
    SELECT Ngay = c.NgayTT, NhacNho = N'Thu công nợ', SoCT = c.ID2, c.MaKH, TenKH = kh.TenKH_V, SoTien = c.TienConNo, c.ID1
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = c.MaKH
    WHERE ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND c.NgayTT < @DenNgay
    UNION ALL
    SELECT c.NgayTT, N'Trả công nợ', c.ID2, c.MaKH, kh.TenKH_V, c.TienConNo, c.ID1
    FROM dbo.S10T_CongNoCT_PhaiTra c
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = c.MaKH
    WHERE ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND c.NgayTT < @DenNgay
    UNION ALL
    SELECT o.NgayGiaoHang, N'Giao hàng đơn bán', o.ID2, o.MaKH, ISNULL(NULLIF(o.TenKH, N''), kh.TenKH_V), o.TongTien, o.ID1
    FROM dbo.S04T_DonDatHangBan_INFO o
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = o.MaKH
    WHERE o.Huy = 0 AND ISNULL(o.TrangThaiGH, N'CGH') <> N'DGH' AND o.NgayGiaoHang < @DenNgay
    UNION ALL
    SELECT o.NgayGiao, N'Nhận hàng đơn mua', o.ID2, o.MaKH, kh.TenKH_V, o.TongTien, o.ID1
    FROM dbo.S03T_DonDatHangMua_INFO o
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = o.MaKH
    WHERE o.Huy = 0 AND o.NgayDong IS NULL AND o.NgayGiao < @DenNgay
    UNION ALL
    SELECT t.NgayHetHan, N'Thẻ VIP hết hạn', t.MaThe, t.MaKH, ISNULL(NULLIF(t.TenKH, N''), kh.TenKH_V), t.TienConLai, t.MaThe
    FROM dbo.S07T_TheVip t
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = t.MaKH
    WHERE t.SuDung = 1 AND t.NgayHetHan < @DenNgay AND t.NgayHetHan >= DATEADD(day, -30, @DenNgay)
    ORDER BY 1, 2, 3;
END
GO
