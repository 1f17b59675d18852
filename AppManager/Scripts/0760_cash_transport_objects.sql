-- Receivables and payables: the documents a receipt or payment settles, opening debts, deposit
-- offsets, receivable/payable offset vouchers and the detailed debt reports. Callers:
-- Pos_ThuChi/S05F_PhieuThuTien_TCN and S05F_PhieuChiTien_CCN with their invoice lookups
-- (LookupGridHoaDonCanTruPhieuThu / PhieuChi), PosCongNo (opening debts), Pos_ThuChis / PosThuChi
-- (cancelling offsets), S05F_PhieuThuTien_TTH, HoaDonSiGhiSoQueue, CongNoTongQuan and
-- S10F_BC_CongNoPhaiThuTheoChungTu (deposit offsets), CongNo/BkBuTruCongNoLoader (offset vouchers),
-- the detail reports S10F_BC_CongNoPhaiThuChiTiet(HH) / PhaiTraChiTiet(HH), CongNoKhachHangOverview.
-- Sources follow 0610/0640: a partner's balance = the opening debts of S00T_DKCongNoCT + the debt
-- ledger S10T_CongNoCT_PhaiThu / _PhaiTra ('Giam' rows decrease, the others increase) - the
-- receipts ('Thu') / payments ('Chi') of S05T_ThuChiTien that name the partner - the posted offsets (BTCN)
-- - the customer returns / returns to the supplier against a ledger invoice; a receipt or payment
-- that is also on the ledger counts once, as the voucher (its ledger rows are left out). Per document the
-- ledger keeps what is paid or offset (TienDaTra) and still owed (TienConNo, HetNo when nothing is).
-- Deposit receipts (S05T_ThuChiTien.LaThuCoc, ID1Ref = the sales order) are offset against the
-- invoices of their order; each offset is a row of S05T_ThuChiTien_CTDC (TrangThai 0 = in force).

-- Deposit receipts in the ledger carry LaThuCoc (the deposit lists of S05F_PhieuThuTien_TCN and
-- S10F_BC_CongNoPhaiThuTheoChungTu select them by it); a cancelled offset keeps who and when.
IF COL_LENGTH(N'dbo.S10T_CongNoCT_PhaiThu', N'LaThuCoc') IS NULL
    ALTER TABLE [dbo].[S10T_CongNoCT_PhaiThu] ADD [LaThuCoc] bit NOT NULL DEFAULT ((0));
GO
IF COL_LENGTH(N'dbo.S05T_ThuChiTien_CTDC', N'UserHuy') IS NULL
    ALTER TABLE [dbo].[S05T_ThuChiTien_CTDC] ADD [UserHuy] nvarchar(50) NULL;
GO
IF COL_LENGTH(N'dbo.S05T_ThuChiTien_CTDC', N'NgayHuy') IS NULL
    ALTER TABLE [dbo].[S05T_ThuChiTien_CTDC] ADD [NgayHuy] datetime NULL;
GO

-- ---------------------------------------------------------------------------------------------
-- Documents still owed, for the lines of a receipt (TCN) or payment (CCN)
-- ---------------------------------------------------------------------------------------------

-- The customer's receivable documents still owed (ledger rows other than 'Giam' with TienConNo > 0):
-- MaPhieu = the document's ID1 (the line's MaHD), MaPhieu2 = its number (MaHD2), TienHD = its total,
-- TienCL = still owed. @MaHopDong narrows to one contract; an empty @MaKH lists every customer's.
IF OBJECT_ID(N'[dbo].[S05S_GetData_HoaDonChoPhieuThu]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_HoaDonChoPhieuThu];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_HoaDonChoPhieuThu]
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @type smallint = 0,
    @MaHopDong nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SELECT c.LoaiCT, MaPhieu = c.ID1, MaPhieu2 = c.ID2, SoHoaDon = ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref),
           NgayHoaDon = c.NgayLap, NgayTT = CAST(c.NgayTT AS datetime), c.MaKH, TenKH = k.TenKH_V, c.DienGiai,
           TienHD = ISNULL(c.TongThanhToan, 0), TienDaTT = ISNULL(c.TienDaTra, 0), TienCL = ISNULL(c.TienConNo, 0),
           MaDA = h.MaDa, MaHopDong = h.MaHopDong, MaTien = h.MaTien
    FROM dbo.S10T_CongNoCT_PhaiThu c
    LEFT JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
      AND (ISNULL(@MaKH, N'') = N'' OR c.MaKH = @MaKH)
      AND (ISNULL(@MaHopDong, N'') = N'' OR h.MaHopDong = @MaHopDong)
    ORDER BY c.NgayLap, c.ID2;
END
GO

-- The supplier's payable documents still owed at @DenNgay (ledger S10T_CongNoCT_PhaiTra), in the
-- same columns; the purchase invoice gives its number, project, contract and currency.
IF OBJECT_ID(N'[dbo].[S05S_GetData_HoaDonChoPhieuChi]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_GetData_HoaDonChoPhieuChi];
GO
CREATE PROCEDURE [dbo].[S05S_GetData_HoaDonChoPhieuChi]
    @MaKH nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @type smallint = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), CAST(ISNULL(NULLIF(@DenNgay, N''), N'29991231') AS datetime), 112) AS datetime));
    SELECT c.LoaiCT, MaPhieu = c.ID1, MaPhieu2 = c.ID2, SoHoaDon = ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref),
           NgayHoaDon = c.NgayLap, NgayTT = CAST(c.NgayTT AS datetime), c.MaKH, TenKH = k.TenKH_V, c.DienGiai,
           TienHD = ISNULL(c.TongThanhToan, 0), TienDaTT = ISNULL(c.TienDaTra, 0), TienCL = ISNULL(c.TienConNo, 0),
           MaDA = h.MaDA, MaHopDong = h.MaHopDong, MaTien = h.MaTien
    FROM dbo.S10T_CongNoCT_PhaiTra c
    LEFT JOIN dbo.S03T_HoaDonMua_INFO h ON h.ID1 = c.ID1
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = c.MaKH
    WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
      AND c.NgayLap < @Den
      AND (ISNULL(@MaKH, N'') = N'' OR c.MaKH = @MaKH)
    ORDER BY c.NgayLap, c.ID2;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Opening debts (PosCongNo): the balance before @DenNgay, one row per partner (DuDK)
-- ---------------------------------------------------------------------------------------------

-- Receivable balance of each customer (or @MaKH) before @DenNgay ('yyyyMMdd' or 'yyyy-MM-dd',
-- with a time when given).
IF OBJECT_ID(N'[dbo].[S10S_LayCongNoDK_PhaiThu]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LayCongNoDK_PhaiThu];
GO
CREATE PROCEDURE [dbo].[S10S_LayCongNoDK_PhaiThu]
    @DenNgay nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @Type nvarchar(10) = N'0',
    @MaBP nvarchar(50) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), N'29991231') AS datetime);
    SELECT t.MaKH, TenKH = MAX(k.TenKH_V), DuDK = SUM(t.SoTien)
    FROM (
        SELECT d.MaKH, SoTien = ISNULL(d.SoTien, 0)
        FROM dbo.S00T_DKCongNoCT d WHERE ISNULL(d.LoaiCN, N'PhaiThu') = N'PhaiThu'
        UNION ALL
        SELECT c.MaKH, CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END * ISNULL(c.TongThanhToan, 0)
        FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.NgayLap < @Den AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
        UNION ALL
        SELECT q.MaKH, ISNULL(q.TongTien, 0) FROM dbo.LG_QuyetToanVC_INFO q WHERE ISNULL(q.Huy, 0) = 0 AND q.NgayLap < @Den AND ISNULL(q.MaKH, N'') <> N''
        UNION ALL
        SELECT p.MaKH, -ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.NgayLap < @Den AND ISNULL(p.MaKH, N'') <> N''
        UNION ALL
        SELECT i.MaKH, -ISNULL(i.SoTien, 0) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiThu' AND v.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, -ISNULL(r.ThanhTien, 0) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Den AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan))
    ) t
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = t.MaKH
    WHERE ISNULL(@MaKH, N'') = N'' OR t.MaKH = @MaKH
    GROUP BY t.MaKH
    ORDER BY t.MaKH;
END
GO

-- The old debt printed on a wholesale invoice: the customer's receivable before the invoice's time
-- @DenNgay, leaving out the invoice @ID1 itself and its offsets and returns.
IF OBJECT_ID(N'[dbo].[S10S_LayCongNoDK_PhaiThu_HDS]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LayCongNoDK_PhaiThu_HDS];
GO
CREATE PROCEDURE [dbo].[S10S_LayCongNoDK_PhaiThu_HDS]
    @DenNgay nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @Type nvarchar(10) = N'1',
    @MaBP nvarchar(50) = NULL,
    @ID1 nvarchar(50) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), N'29991231') AS datetime);
    SELECT MaKH = @MaKH, DuDK = ISNULL(SUM(t.SoTien), 0)
    FROM (
        SELECT SoTien = ISNULL(d.SoTien, 0)
        FROM dbo.S00T_DKCongNoCT d WHERE ISNULL(d.LoaiCN, N'PhaiThu') = N'PhaiThu' AND d.MaKH = @MaKH
        UNION ALL
        SELECT CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END * ISNULL(c.TongThanhToan, 0)
        FROM dbo.S10T_CongNoCT_PhaiThu c
        WHERE c.MaKH = @MaKH AND c.NgayLap < @Den AND ISNULL(c.ID1, N'') <> ISNULL(@ID1, N'') AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
        UNION ALL
        SELECT ISNULL(q.TongTien, 0) FROM dbo.LG_QuyetToanVC_INFO q WHERE ISNULL(q.Huy, 0) = 0 AND q.MaKH = @MaKH AND q.NgayLap < @Den
        UNION ALL
        SELECT -ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap < @Den
        UNION ALL
        SELECT -ISNULL(i.SoTien, 0) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiThu' AND i.MaKH = @MaKH AND v.NgayLap < @Den AND ISNULL(i.ID1CT, N'') <> ISNULL(@ID1, N'')
        UNION ALL
        SELECT -ISNULL(r.ThanhTien, 0) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap < @Den AND COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan) <> ISNULL(@ID1, N'')
          AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan))
    ) t;
END
GO

-- Payable balance of each supplier (or @MaKH) before @DenNgay.
IF OBJECT_ID(N'[dbo].[S10S_LayCongNoDK_PhaiTra]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_LayCongNoDK_PhaiTra];
GO
CREATE PROCEDURE [dbo].[S10S_LayCongNoDK_PhaiTra]
    @DenNgay nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @Type nvarchar(10) = N'0',
    @MaBP nvarchar(50) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Den datetime = CAST(ISNULL(NULLIF(@DenNgay, N''), N'29991231') AS datetime);
    SELECT t.MaKH, TenKH = MAX(k.TenKH_V), DuDK = SUM(t.SoTien)
    FROM (
        SELECT d.MaKH, SoTien = ISNULL(d.SoTien, 0)
        FROM dbo.S00T_DKCongNoCT d WHERE d.LoaiCN = N'PhaiTra'
        UNION ALL
        SELECT c.MaKH, CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END * ISNULL(c.TongThanhToan, 0)
        FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.NgayLap < @Den AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
        UNION ALL
        SELECT p.MaKH, -ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Chi' AND ISNULL(p.Huy, 0) = 0 AND p.NgayLap < @Den AND ISNULL(p.MaKH, N'') <> N''
        UNION ALL
        SELECT i.MaKH, -ISNULL(i.SoTien, 0) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiTra' AND v.NgayLap < @Den
        UNION ALL
        SELECT p.MaKH, -ISNULL(r.ThanhTien, 0) FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.NgayLap < @Den AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)
    ) t
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = t.MaKH
    WHERE ISNULL(@MaKH, N'') = N'' OR t.MaKH = @MaKH
    GROUP BY t.MaKH
    ORDER BY t.MaKH;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Deposit offsets
-- ---------------------------------------------------------------------------------------------

-- Offsets @TienCanTru of the deposit receipt @ID1PTCoc against the receivable document @ID1HoaDon
-- of customer @MaKH: at most what the deposit still holds (its amount less its offsets in force)
-- and what the document still owes. Writes the offset row (Field1 'CTCN', SoPhieu = the order's
-- ID1 @ID1DonHang) and moves the amount from owed to paid on the document's ledger row, and on the
-- deposit's ledger row when it has one.
IF OBJECT_ID(N'[dbo].[S05S_CanTruCongNo]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_CanTruCongNo];
GO
CREATE PROCEDURE [dbo].[S05S_CanTruCongNo]
    @MaKH nvarchar(50) = NULL,
    @ID1PTCoc nvarchar(50),
    @ID1DonHang nvarchar(50) = NULL,
    @ID1HoaDon nvarchar(50),
    @MaHopDong nvarchar(50) = NULL,
    @TienCanTru float = 0,
    @type float = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Tien decimal(18,4) = CAST(ISNULL(@TienCanTru, 0) AS decimal(18,4));
    DECLARE @ID2PT nvarchar(50), @TienPT decimal(18,4), @DaCan decimal(18,4), @ID2HD nvarchar(50), @ConNo decimal(18,4);
    SELECT @ID2PT = a.ID2, @TienPT = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
    FROM dbo.S05T_ThuChiTien a WHERE a.ID1 = @ID1PTCoc AND ISNULL(a.Huy, 0) = 0;
    IF @ID2PT IS NULL RETURN;
    SELECT @DaCan = ISNULL(SUM(ISNULL(x.TienDaCanTru, 0)), 0) FROM dbo.S05T_ThuChiTien_CTDC x WHERE x.ID1PT = @ID1PTCoc AND x.TrangThai = 0;
    IF @Tien > @TienPT - @DaCan SET @Tien = @TienPT - @DaCan;
    SELECT TOP 1 @ID2HD = c.ID2, @ConNo = ISNULL(c.TienConNo, 0)
    FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = @ID1HoaDon AND ISNULL(c.ThuocTinh, N'') <> N'Giam';
    IF @ID2HD IS NULL
        SELECT @ID2HD = h.ID2 FROM dbo.S04T_HOADONBAN_INFO h WHERE h.ID1 = @ID1HoaDon;
    ELSE IF @Tien > @ConNo
        SET @Tien = @ConNo;
    IF @Tien <= 0 RETURN;

    INSERT INTO dbo.S05T_ThuChiTien_CTDC (ID1PT, ID2PT, ID1HD, ID2HD, SoPhieu, NgayLap, TienDaCanTru, TrangThai, Field1)
    VALUES (@ID1PTCoc, @ID2PT, @ID1HoaDon, @ID2HD, NULLIF(@ID1DonHang, N''), GETDATE(), @Tien, 0, N'CTCN');
    UPDATE dbo.S10T_CongNoCT_PhaiThu
    SET TienDaTra = ISNULL(TienDaTra, 0) + @Tien, TienConNo = ISNULL(TienConNo, 0) - @Tien,
        HetNo = CASE WHEN ISNULL(TienConNo, 0) - @Tien <= 0 THEN 1 ELSE 0 END
    WHERE ID1 = @ID1HoaDon AND ISNULL(ThuocTinh, N'') <> N'Giam';
    UPDATE dbo.S10T_CongNoCT_PhaiThu
    SET TienDaTra = ISNULL(TienDaTra, 0) + @Tien, TienConNo = ISNULL(TienConNo, 0) - @Tien,
        HetNo = CASE WHEN ISNULL(TienConNo, 0) - @Tien <= 0 THEN 1 ELSE 0 END
    WHERE ID1 = @ID1PTCoc AND LoaiCT = N'TTH';
END
GO

-- Cancels the offsets in force of receipt @ID1PT (deposit offsets; offset vouchers are taken back
-- by CN_BuTruCongNo): each amount goes back to owed on the document's ledger row (and the deposit's),
-- and the offset row is kept as cancelled (TrangThai 1, UserHuy, NgayHuy).
IF OBJECT_ID(N'[dbo].[S05S_HuyCanTruCongNo]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_HuyCanTruCongNo];
GO
CREATE PROCEDURE [dbo].[S05S_HuyCanTruCongNo]
    @ID1PT nvarchar(50),
    @User nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @huy TABLE (ID1HD nvarchar(50), Tien decimal(18,4));
    INSERT INTO @huy (ID1HD, Tien)
    SELECT x.ID1HD, SUM(ISNULL(x.TienDaCanTru, 0))
    FROM dbo.S05T_ThuChiTien_CTDC x
    WHERE x.ID1PT = @ID1PT AND x.TrangThai = 0 AND ISNULL(x.Field1, N'') <> N'BTCN'
    GROUP BY x.ID1HD;
    UPDATE c
    SET TienDaTra = ISNULL(c.TienDaTra, 0) - h.Tien, TienConNo = ISNULL(c.TienConNo, 0) + h.Tien,
        HetNo = CASE WHEN ISNULL(c.TienConNo, 0) + h.Tien <= 0 THEN 1 ELSE 0 END
    FROM dbo.S10T_CongNoCT_PhaiThu c
    INNER JOIN @huy h ON h.ID1HD = c.ID1
    WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam';
    UPDATE dbo.S10T_CongNoCT_PhaiThu
    SET TienDaTra = ISNULL(TienDaTra, 0) - (SELECT ISNULL(SUM(Tien), 0) FROM @huy),
        TienConNo = ISNULL(TienConNo, 0) + (SELECT ISNULL(SUM(Tien), 0) FROM @huy), HetNo = 0
    WHERE ID1 = @ID1PT AND LoaiCT = N'TTH' AND EXISTS (SELECT 1 FROM @huy);
    UPDATE dbo.S05T_ThuChiTien_CTDC
    SET TrangThai = 1, UserHuy = @User, NgayHuy = GETDATE()
    WHERE ID1PT = @ID1PT AND TrangThai = 0 AND ISNULL(Field1, N'') <> N'BTCN';
END
GO

-- Offsets the deposit receipts of customer @MaKH (every customer when empty) against the invoices of
-- the sales orders they were taken for (ID1Ref of the receipt; @pID1 = one order): oldest deposit
-- first, each against the order's oldest documents still owed, until either runs out. An invoice
-- belongs to an order when its ledger row, one of its lines or its header's ';' list names the order.
IF OBJECT_ID(N'[dbo].[S05S_CanTruCongNo_Auto]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_CanTruCongNo_Auto];
GO
CREATE PROCEDURE [dbo].[S05S_CanTruCongNo_Auto]
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @type smallint = 0,
    @pID1 nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @PT nvarchar(50), @KH nvarchar(50), @DH nvarchar(50), @HD nvarchar(50), @ConPT decimal(18,4), @ConHD decimal(18,4), @Tien decimal(18,4);
    DECLARE @n int = 0;
    WHILE @n < 1000
    BEGIN
        SET @n = @n + 1;
        SET @PT = NULL; SET @HD = NULL;
        SELECT TOP 1 @PT = a.ID1, @KH = a.MaKH, @DH = a.ID1Ref,
               @ConPT = COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
                        - ISNULL((SELECT SUM(ISNULL(x.TienDaCanTru, 0)) FROM dbo.S05T_ThuChiTien_CTDC x WHERE x.ID1PT = a.ID1 AND x.TrangThai = 0), 0)
        FROM dbo.S05T_ThuChiTien a
        WHERE a.ThuChi = N'Thu' AND ISNULL(a.Huy, 0) = 0 AND a.LaThuCoc = 1 AND ISNULL(a.ID1Ref, N'') <> N''
          AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
          AND (ISNULL(@pID1, N'') = N'' OR a.ID1Ref = @pID1)
          AND COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
              - ISNULL((SELECT SUM(ISNULL(x.TienDaCanTru, 0)) FROM dbo.S05T_ThuChiTien_CTDC x WHERE x.ID1PT = a.ID1 AND x.TrangThai = 0), 0) > 0
          AND EXISTS (
              SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c
              LEFT JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
              WHERE c.MaKH = a.MaKH AND ISNULL(c.ThuocTinh, N'') <> N'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
                AND (c.ID1Ref = a.ID1Ref OR N';' + REPLACE(ISNULL(h.ID1Ref, N''), N' ', N'') + N';' LIKE N'%;' + a.ID1Ref + N';%'
                     OR EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = c.ID1 AND i.ID1Ref = a.ID1Ref AND ISNULL(i.Huy, 0) = 0)))
        ORDER BY a.NgayLap, a.ID2;
        IF @PT IS NULL BREAK;
        SELECT TOP 1 @HD = c.ID1, @ConHD = ISNULL(c.TienConNo, 0)
        FROM dbo.S10T_CongNoCT_PhaiThu c
        LEFT JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
        WHERE c.MaKH = @KH AND ISNULL(c.ThuocTinh, N'') <> N'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (c.ID1Ref = @DH OR N';' + REPLACE(ISNULL(h.ID1Ref, N''), N' ', N'') + N';' LIKE N'%;' + @DH + N';%'
               OR EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = c.ID1 AND i.ID1Ref = @DH AND ISNULL(i.Huy, 0) = 0))
        ORDER BY c.NgayLap, c.ID2;
        IF @HD IS NULL BREAK;
        SET @Tien = CASE WHEN @ConPT < @ConHD THEN @ConPT ELSE @ConHD END;
        EXEC dbo.S05S_CanTruCongNo @MaKH = @KH, @ID1PTCoc = @PT, @ID1DonHang = @DH, @ID1HoaDon = @HD, @MaHopDong = N'', @TienCanTru = @Tien, @type = 0;
    END
END
GO

-- ---------------------------------------------------------------------------------------------
-- Receivable / payable offset vouchers (BkBuTruCongNoLoader, the list CN_GetList_BuTruCN)
-- ---------------------------------------------------------------------------------------------

-- @type 0: for partner @MaKH (every partner when empty) that is owed and owes at once, a general
-- voucher S02T_PhieuTongHop_INFO (LoaiCT 'BTCN', dated @NgayBuTru at the time it is made, TongHop as asked) sets the smaller
-- of the two open totals against each other: its lines name the receivable (ThuocTinh 'PhaiThu') and
-- payable ('PhaiTra') documents taken oldest first, and the offset rows (S05T_ThuChiTien_CTDC, Field1
-- 'BTCN', ID1PT = the voucher) repeat them. Documents already on a voucher not yet posted are left
-- out. With @AutoGS the voucher is posted at once. @type 1 posts voucher @ID1: each line's amount moves
-- from owed to paid on its ledger row and the offset rows come into force (TrangThai 0); @type 2 takes
-- the posting back.
IF OBJECT_ID(N'[dbo].[CN_BuTruCongNo]') IS NOT NULL DROP PROCEDURE [dbo].[CN_BuTruCongNo];
GO
CREATE PROCEDURE [dbo].[CN_BuTruCongNo]
    @ID1 nvarchar(50) = NULL,
    @AutoGS bit = 0,
    @NgayBuTru nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @TongHop bit = 0,
    @MaNVLap nvarchar(50) = NULL,
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Ngay datetime = CAST(ISNULL(NULLIF(@NgayBuTru, N''), CONVERT(nvarchar(8), GETDATE(), 112)) AS datetime);
    IF @type = 0
    BEGIN
        DECLARE @dt TABLE (STT int IDENTITY(1,1), MaKH nvarchar(50), SoTien decimal(18,4));
        DECLARE @pt TABLE (MaKH nvarchar(50), ID1 nvarchar(50), ID2 nvarchar(50), LoaiCT nvarchar(50), NgayLap datetime, ConNo decimal(18,4), ThuocTinh nvarchar(50));
        INSERT INTO @pt (MaKH, ID1, ID2, LoaiCT, NgayLap, ConNo, ThuocTinh)
        SELECT c.MaKH, c.ID1, c.ID2, c.LoaiCT, c.NgayLap, ISNULL(c.TienConNo, 0), N'PhaiThu'
        FROM dbo.S10T_CongNoCT_PhaiThu c
        WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND c.NgayLap < DATEADD(day, 1, @Ngay) AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (ISNULL(@MaKH, N'') = N'' OR c.MaKH = @MaKH)
        UNION ALL
        SELECT c.MaKH, c.ID1, c.ID2, c.LoaiCT, c.NgayLap, ISNULL(c.TienConNo, 0), N'PhaiTra'
        FROM dbo.S10T_CongNoCT_PhaiTra c
        WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam' AND ISNULL(c.HetNo, 0) = 0 AND ISNULL(c.TienConNo, 0) > 0 AND c.NgayLap < DATEADD(day, 1, @Ngay) AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (ISNULL(@MaKH, N'') = N'' OR c.MaKH = @MaKH);
        DELETE p FROM @pt p
        WHERE EXISTS (SELECT 1 FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
                      WHERE v.LoaiCT = N'BTCN' AND ISNULL(v.Huy, 0) = 0 AND ISNULL(v.GhiSo, 0) = 0 AND i.ID1CT = p.ID1 AND i.ThuocTinh = p.ThuocTinh);
        INSERT INTO @dt (MaKH, SoTien)
        SELECT MaKH, CASE WHEN SUM(CASE WHEN ThuocTinh = N'PhaiThu' THEN ConNo ELSE 0 END) < SUM(CASE WHEN ThuocTinh = N'PhaiTra' THEN ConNo ELSE 0 END)
                          THEN SUM(CASE WHEN ThuocTinh = N'PhaiThu' THEN ConNo ELSE 0 END) ELSE SUM(CASE WHEN ThuocTinh = N'PhaiTra' THEN ConNo ELSE 0 END) END
        FROM @pt GROUP BY MaKH
        HAVING SUM(CASE WHEN ThuocTinh = N'PhaiThu' THEN ConNo ELSE 0 END) > 0 AND SUM(CASE WHEN ThuocTinh = N'PhaiTra' THEN ConNo ELSE 0 END) > 0
        ORDER BY MaKH;

        DECLARE @i int = 1, @n int = (SELECT COUNT(*) FROM @dt), @DoiTuong nvarchar(50), @Tong decimal(18,4), @New1 nvarchar(50), @New2 nvarchar(50);
        DECLARE @Seq int = (SELECT COUNT(*) FROM dbo.S02T_PhieuTongHop_INFO WHERE LoaiCT = N'BTCN');
        WHILE @i <= @n
        BEGIN
            SELECT @DoiTuong = MaKH, @Tong = SoTien FROM @dt WHERE STT = @i;
            SET @Seq = @Seq + 1;
            SET @New1 = CONVERT(nvarchar(36), NEWID());
            SET @New2 = N'BTCN' + FORMAT(@Ngay, 'yyMM') + RIGHT(N'0000' + CAST(@Seq AS nvarchar(10)), 5);
            INSERT INTO dbo.S02T_PhieuTongHop_INFO (ID1, ID2, LoaiCT, NgayLap, MaKH, TenKH, MaNVLap, DienGiai, TongTien, TongHop, GhiSo, Huy, NguoiTao, NgayTao)
            VALUES (@New1, @New2, N'BTCN', DATEADD(second, DATEDIFF(second, CAST(GETDATE() AS date), GETDATE()), @Ngay), @DoiTuong, (SELECT k.TenKH_V FROM dbo.S00T_KhachHang k WHERE k.MaKH = @DoiTuong),
                    @MaNVLap, N'Bù trừ công nợ ' + @DoiTuong, @Tong, ISNULL(@TongHop, 0), 0, 0, @User, GETDATE());
            -- Each side is taken oldest first until the offset total is reached.
            INSERT INTO dbo.S02T_PhieuTongHop_ITEM (ID1, ID1CT, ID2CT, LoaiCT, NgayCT, MaKH, ThuocTinh, SoTien, GhiChu, Huy)
            SELECT @New1, y.ID1, y.ID2, y.LoaiCT, y.NgayLap, @DoiTuong, y.ThuocTinh,
                   CASE WHEN y.LuyKe <= @Tong THEN y.ConNo ELSE @Tong - (y.LuyKe - y.ConNo) END, NULL, 0
            FROM (SELECT p.*, LuyKe = SUM(p.ConNo) OVER (PARTITION BY p.ThuocTinh ORDER BY p.NgayLap, p.ID2, p.ID1)
                  FROM @pt p WHERE p.MaKH = @DoiTuong) y
            WHERE y.LuyKe - y.ConNo < @Tong;
            INSERT INTO dbo.S05T_ThuChiTien_CTDC (ID1PT, ID2PT, ID1HD, ID2HD, SoPhieu, NgayLap, TienDaCanTru, TrangThai, Field1)
            SELECT @New1, @New2, i.ID1CT, i.ID2CT, i.ThuocTinh, @Ngay, i.SoTien, 1, N'BTCN'
            FROM dbo.S02T_PhieuTongHop_ITEM i WHERE i.ID1 = @New1;
            IF ISNULL(@AutoGS, 0) = 1
                EXEC dbo.CN_BuTruCongNo @ID1 = @New1, @AutoGS = 0, @NgayBuTru = @NgayBuTru, @MaKH = N'', @lang = @lang, @User = @User,
                     @TongHop = @TongHop, @MaNVLap = @MaNVLap, @type = 1;
            SET @i = @i + 1;
        END
        RETURN;
    END

    DECLARE @GhiSo bit = (SELECT ISNULL(GhiSo, 0) FROM dbo.S02T_PhieuTongHop_INFO WHERE ID1 = @ID1 AND LoaiCT = N'BTCN' AND ISNULL(Huy, 0) = 0);
    IF @GhiSo IS NULL RETURN;
    IF @type = 1 AND @GhiSo = 0
    BEGIN
        UPDATE c SET TienDaTra = ISNULL(c.TienDaTra, 0) + i.SoTien, TienConNo = ISNULL(c.TienConNo, 0) - i.SoTien,
            HetNo = CASE WHEN ISNULL(c.TienConNo, 0) - i.SoTien <= 0 THEN 1 ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiThu c INNER JOIN dbo.S02T_PhieuTongHop_ITEM i ON i.ID1CT = c.ID1 AND i.ID1 = @ID1 AND i.ThuocTinh = N'PhaiThu'
        WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam';
        UPDATE c SET TienDaTra = ISNULL(c.TienDaTra, 0) + i.SoTien, TienConNo = ISNULL(c.TienConNo, 0) - i.SoTien,
            HetNo = CASE WHEN ISNULL(c.TienConNo, 0) - i.SoTien <= 0 THEN 1 ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiTra c INNER JOIN dbo.S02T_PhieuTongHop_ITEM i ON i.ID1CT = c.ID1 AND i.ID1 = @ID1 AND i.ThuocTinh = N'PhaiTra'
        WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam';
        UPDATE dbo.S05T_ThuChiTien_CTDC SET TrangThai = 0, UserHuy = NULL, NgayHuy = NULL WHERE ID1PT = @ID1 AND Field1 = N'BTCN';
        UPDATE dbo.S02T_PhieuTongHop_INFO SET GhiSo = 1, NguoiSua = @User, NgaySua = GETDATE() WHERE ID1 = @ID1;
    END
    IF @type = 2 AND @GhiSo = 1
    BEGIN
        UPDATE c SET TienDaTra = ISNULL(c.TienDaTra, 0) - i.SoTien, TienConNo = ISNULL(c.TienConNo, 0) + i.SoTien,
            HetNo = CASE WHEN ISNULL(c.TienConNo, 0) + i.SoTien <= 0 THEN 1 ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiThu c INNER JOIN dbo.S02T_PhieuTongHop_ITEM i ON i.ID1CT = c.ID1 AND i.ID1 = @ID1 AND i.ThuocTinh = N'PhaiThu'
        WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam';
        UPDATE c SET TienDaTra = ISNULL(c.TienDaTra, 0) - i.SoTien, TienConNo = ISNULL(c.TienConNo, 0) + i.SoTien,
            HetNo = CASE WHEN ISNULL(c.TienConNo, 0) + i.SoTien <= 0 THEN 1 ELSE 0 END
        FROM dbo.S10T_CongNoCT_PhaiTra c INNER JOIN dbo.S02T_PhieuTongHop_ITEM i ON i.ID1CT = c.ID1 AND i.ID1 = @ID1 AND i.ThuocTinh = N'PhaiTra'
        WHERE ISNULL(c.ThuocTinh, N'') <> N'Giam';
        UPDATE dbo.S05T_ThuChiTien_CTDC SET TrangThai = 1, UserHuy = @User, NgayHuy = GETDATE() WHERE ID1PT = @ID1 AND Field1 = N'BTCN';
        UPDATE dbo.S02T_PhieuTongHop_INFO SET GhiSo = 0, NguoiSua = @User, NgaySua = GETDATE() WHERE ID1 = @ID1;
    END
END
GO

-- ---------------------------------------------------------------------------------------------
-- Detailed receivable / payable reports: the movements of one partner in the period, one row per
-- direction (an increase has PSTang, a decrease PSGiam, the other NULL: CongNoKhachHangOverview
-- tells them apart so), SoDu = the balance after the row, from the opening balance of the
-- S10S_LayCongNoDK_* procedures. The forms add that opening balance themselves.
-- ---------------------------------------------------------------------------------------------

IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThuChiTiet]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTiet];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTiet]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaDa nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    DECLARE @DK decimal(18,4) =
          ISNULL((SELECT SUM(ISNULL(d.SoTien, 0)) FROM dbo.S00T_DKCongNoCT d WHERE ISNULL(d.LoaiCN, N'PhaiThu') = N'PhaiThu' AND d.MaKH = @MaKH), 0)
        + ISNULL((SELECT SUM(CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END * ISNULL(c.TongThanhToan, 0))
                  FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.MaKH = @MaKH AND c.NgayLap < @TuNgay AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)), 0)
        + ISNULL((SELECT SUM(ISNULL(q.TongTien, 0)) FROM dbo.LG_QuyetToanVC_INFO q WHERE ISNULL(q.Huy, 0) = 0 AND q.MaKH = @MaKH AND q.NgayLap < @TuNgay), 0)
        - ISNULL((SELECT SUM(ISNULL(p.TongTien, 0)) FROM dbo.S05T_ThuChiTien p
                  WHERE p.ThuChi = N'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap < @TuNgay), 0)
        - ISNULL((SELECT SUM(ISNULL(i.SoTien, 0)) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
                  WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiThu' AND i.MaKH = @MaKH AND v.NgayLap < @TuNgay), 0)
        - ISNULL((SELECT SUM(ISNULL(r.ThanhTien, 0)) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
                  WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap < @TuNgay AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan))), 0);
    SELECT z.ID1, z.SoCT, z.SoHoaDon, z.LoaiCT, z.NgayCT, NgayTT = CAST(z.NgayTT AS datetime), z.MaKH, z.TenKH, z.DienGiai,
           PSTang = CAST(z.PSTang AS decimal(18,4)), PSGiam = CAST(z.PSGiam AS decimal(18,4)), SoDu = CAST(@DK + z.LuyKe AS decimal(18,4))
    FROM (
    SELECT x.ID1, x.SoCT, x.SoHoaDon, x.LoaiCT, x.NgayCT, x.NgayTT, x.MaKH, TenKH = k.TenKH_V, x.DienGiai, x.PSTang, x.PSGiam, x.Thu,
           LuyKe = SUM(ISNULL(x.PSTang, 0) - ISNULL(x.PSGiam, 0)) OVER (ORDER BY x.NgayCT, x.Thu, x.SoCT, x.ID1)
    FROM (
        SELECT c.ID1, SoCT = c.ID2, SoHoaDon = ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref), c.LoaiCT, NgayCT = c.NgayLap, c.NgayTT, c.MaKH,
               DienGiai = ISNULL(c.DienGiai, h.DienGiai), Thu = 0,
               PSTang = CASE WHEN ISNULL(c.ThuocTinh, N'') <> N'Giam' THEN ISNULL(c.TongThanhToan, 0) END,
               PSGiam = CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN ISNULL(c.TongThanhToan, 0) END
        FROM dbo.S10T_CongNoCT_PhaiThu c
        LEFT JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
        WHERE c.MaKH = @MaKH AND c.NgayLap >= @TuNgay AND c.NgayLap < @DenNgay AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (ISNULL(@MaDa, N'') = N'' OR h.MaDa = @MaDa)
        UNION ALL
        SELECT q.ID1, q.ID2, NULL, ISNULL(q.LoaiCT, N'QTVC'), q.NgayLap, NULL, q.MaKH, q.GhiChu, 0, ISNULL(q.TongTien, 0), NULL
        FROM dbo.LG_QuyetToanVC_INFO q
        WHERE ISNULL(q.Huy, 0) = 0 AND q.MaKH = @MaKH AND q.NgayLap >= @TuNgay AND q.NgayLap < @DenNgay AND ISNULL(@MaDa, N'') = N''
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, ISNULL(NULLIF(p.LoaiPhieu, N''), p.LoaiCT), p.NgayLap, NULL, p.MaKH, ISNULL(p.LyDo, p.GhiChu), 1,
               NULL, ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay
          AND (ISNULL(@MaDa, N'') = N'' OR p.MaDA = @MaDa)
        UNION ALL
        SELECT v.ID1, v.ID2, NULL, v.LoaiCT, v.NgayLap, NULL, v.MaKH, v.DienGiai, 1, NULL, SUM(ISNULL(i.SoTien, 0))
        FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiThu' AND i.MaKH = @MaKH AND v.NgayLap >= @TuNgay AND v.NgayLap < @DenNgay
          AND ISNULL(@MaDa, N'') = N''
        GROUP BY v.ID1, v.ID2, v.LoaiCT, v.NgayLap, v.MaKH, v.DienGiai
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, p.LoaiCT, p.NgayLap, NULL, p.MaKH, p.GhiChu, 1, NULL, SUM(ISNULL(r.ThanhTien, 0))
        FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay AND ISNULL(@MaDa, N'') = N''
          AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan))
        GROUP BY p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.GhiChu
    ) x
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.MaKH
    ) z
    ORDER BY z.NgayCT, z.Thu, z.SoCT, z.ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiTraChiTiet]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiTraChiTiet];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiTraChiTiet]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaDa nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    DECLARE @DK decimal(18,4) =
          ISNULL((SELECT SUM(ISNULL(d.SoTien, 0)) FROM dbo.S00T_DKCongNoCT d WHERE d.LoaiCN = N'PhaiTra' AND d.MaKH = @MaKH), 0)
        + ISNULL((SELECT SUM(CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN -1 ELSE 1 END * ISNULL(c.TongThanhToan, 0))
                  FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.MaKH = @MaKH AND c.NgayLap < @TuNgay AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)), 0)
        - ISNULL((SELECT SUM(ISNULL(p.TongTien, 0)) FROM dbo.S05T_ThuChiTien p
                  WHERE p.ThuChi = N'Chi' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap < @TuNgay), 0)
        - ISNULL((SELECT SUM(ISNULL(i.SoTien, 0)) FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
                  WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiTra' AND i.MaKH = @MaKH AND v.NgayLap < @TuNgay), 0)
        - ISNULL((SELECT SUM(ISNULL(r.ThanhTien, 0)) FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
                  WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap < @TuNgay AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)), 0);
    SELECT z.ID1, z.SoCT, z.SoHoaDon, z.LoaiCT, z.NgayCT, NgayTT = CAST(z.NgayTT AS datetime), z.MaKH, z.TenKH, z.DienGiai,
           PSTang = CAST(z.PSTang AS decimal(18,4)), PSGiam = CAST(z.PSGiam AS decimal(18,4)), SoDu = CAST(@DK + z.LuyKe AS decimal(18,4))
    FROM (
    SELECT x.ID1, x.SoCT, x.SoHoaDon, x.LoaiCT, x.NgayCT, x.NgayTT, x.MaKH, TenKH = k.TenKH_V, x.DienGiai, x.PSTang, x.PSGiam, x.Chi,
           LuyKe = SUM(ISNULL(x.PSTang, 0) - ISNULL(x.PSGiam, 0)) OVER (ORDER BY x.NgayCT, x.Chi, x.SoCT, x.ID1)
    FROM (
        SELECT c.ID1, SoCT = c.ID2, SoHoaDon = ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref), c.LoaiCT, NgayCT = c.NgayLap, c.NgayTT, c.MaKH,
               DienGiai = ISNULL(c.DienGiai, h.GhiChu), Chi = 0,
               PSTang = CASE WHEN ISNULL(c.ThuocTinh, N'') <> N'Giam' THEN ISNULL(c.TongThanhToan, 0) END,
               PSGiam = CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN ISNULL(c.TongThanhToan, 0) END
        FROM dbo.S10T_CongNoCT_PhaiTra c
        LEFT JOIN dbo.S03T_HoaDonMua_INFO h ON h.ID1 = c.ID1
        WHERE c.MaKH = @MaKH AND c.NgayLap >= @TuNgay AND c.NgayLap < @DenNgay AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (ISNULL(@MaDa, N'') = N'' OR h.MaDA = @MaDa)
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, ISNULL(NULLIF(p.LoaiPhieu, N''), p.LoaiCT), p.NgayLap, NULL, p.MaKH, ISNULL(p.LyDo, p.GhiChu), 1,
               NULL, ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Chi' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay
          AND (ISNULL(@MaDa, N'') = N'' OR p.MaDA = @MaDa)
        UNION ALL
        SELECT v.ID1, v.ID2, NULL, v.LoaiCT, v.NgayLap, NULL, v.MaKH, v.DienGiai, 1, NULL, SUM(ISNULL(i.SoTien, 0))
        FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiTra' AND i.MaKH = @MaKH AND v.NgayLap >= @TuNgay AND v.NgayLap < @DenNgay
          AND ISNULL(@MaDa, N'') = N''
        GROUP BY v.ID1, v.ID2, v.LoaiCT, v.NgayLap, v.MaKH, v.DienGiai
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, p.LoaiCT, p.NgayLap, NULL, p.MaKH, p.GhiChu, 1, NULL, SUM(ISNULL(r.ThanhTien, 0))
        FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay AND ISNULL(@MaDa, N'') = N''
          AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)
        GROUP BY p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.GhiChu
    ) x
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.MaKH
    ) z
    ORDER BY z.NgayCT, z.Chi, z.SoCT, z.ID1;
END
GO

-- The same movements by goods: a sales invoice on the ledger shows its goods lines (PSTang = the
-- line's amount) and, when the invoice total differs from its lines (discount on the whole
-- invoice, costs), one more row for the difference; other documents, receipts, posted offsets and returns show one row.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThuChiTietHH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTietHH];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTietHH]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    SELECT x.ID1, x.SoCT, x.SoHoaDon, x.LoaiCT, x.NgayCT, x.MaKH, TenKH = k.TenKH_V, x.MaHang,
           TenHang = ISNULL(NULLIF(x.TenHang, N''), CASE WHEN @lang = N'e' THEN ISNULL(hh.TenHang_E, hh.TenHang_V) ELSE hh.TenHang_V END),
           x.DVT, SoLuong = CAST(x.SoLuong AS decimal(18,4)), DonGia = CAST(x.DonGia AS decimal(18,4)), x.DienGiai,
           PSTang = CAST(x.PSTang AS decimal(18,4)), PSGiam = CAST(x.PSGiam AS decimal(18,4))
    FROM (
        SELECT c.ID1, SoCT = c.ID2, SoHoaDon = ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref), c.LoaiCT, NgayCT = c.NgayLap, c.MaKH, Thu = 0, STT = i.ID,
               i.MaHang, TenHang = i.TenHang2, DVT = i.MaDVT, SoLuong = i.SoLuong, DonGia = i.GiaBan, DienGiai = i.GhiChu,
               PSTang = ISNULL(i.ThanhTien, 0), PSGiam = CAST(NULL AS decimal(18,4))
        FROM dbo.S10T_CongNoCT_PhaiThu c
        INNER JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1
        INNER JOIN dbo.S04T_HOADONBAN_ITEM i ON i.ID1 = c.ID1 AND ISNULL(i.Huy, 0) = 0
        WHERE c.MaKH = @MaKH AND ISNULL(c.ThuocTinh, N'') <> N'Giam' AND c.NgayLap >= @TuNgay AND c.NgayLap < @DenNgay
        UNION ALL
        SELECT c.ID1, c.ID2, ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref), c.LoaiCT, c.NgayLap, c.MaKH, 0, 2147483647,
               NULL, NULL, NULL, NULL, NULL, ISNULL(c.DienGiai, CASE WHEN h.ID1 IS NOT NULL THEN N'Chiết khấu / chi phí hóa đơn' END),
               CASE WHEN ISNULL(c.ThuocTinh, N'') <> N'Giam' THEN ISNULL(c.TongThanhToan, 0) - ISNULL(l.Tien, 0) END,
               CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN ISNULL(c.TongThanhToan, 0) END
        FROM dbo.S10T_CongNoCT_PhaiThu c
        LEFT JOIN dbo.S04T_HOADONBAN_INFO h ON h.ID1 = c.ID1 AND ISNULL(c.ThuocTinh, N'') <> N'Giam'
        LEFT JOIN (SELECT i.ID1, Tien = SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S04T_HOADONBAN_ITEM i WHERE ISNULL(i.Huy, 0) = 0 GROUP BY i.ID1) l
               ON l.ID1 = h.ID1
        WHERE c.MaKH = @MaKH AND c.NgayLap >= @TuNgay AND c.NgayLap < @DenNgay AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (ISNULL(c.ThuocTinh, N'') = N'Giam' OR ISNULL(c.TongThanhToan, 0) <> ISNULL(l.Tien, 0))
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, ISNULL(NULLIF(p.LoaiPhieu, N''), p.LoaiCT), p.NgayLap, p.MaKH, 1, 0,
               NULL, NULL, NULL, NULL, NULL, ISNULL(p.LyDo, p.GhiChu), NULL, ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Thu' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay
        UNION ALL
        SELECT v.ID1, v.ID2, NULL, v.LoaiCT, v.NgayLap, v.MaKH, 1, 0, NULL, NULL, NULL, NULL, NULL, v.DienGiai, NULL, SUM(ISNULL(i.SoTien, 0))
        FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiThu' AND i.MaKH = @MaKH AND v.NgayLap >= @TuNgay AND v.NgayLap < @DenNgay
        GROUP BY v.ID1, v.ID2, v.LoaiCT, v.NgayLap, v.MaKH, v.DienGiai
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, p.LoaiCT, p.NgayLap, p.MaKH, 1, 0, NULL, NULL, NULL, NULL, NULL, p.GhiChu, NULL, SUM(ISNULL(r.ThanhTien, 0))
        FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay
          AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiThu c WHERE c.ID1 = COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan))
        GROUP BY p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.GhiChu
    ) x
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.MaKH
    LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = x.MaHang
    ORDER BY x.NgayCT, x.Thu, x.SoCT, x.ID1, x.STT;
END
GO

IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiTraChiTietHH]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiTraChiTietHH];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiTraChiTietHH]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @MaKH nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    SELECT x.ID1, x.SoCT, x.SoHoaDon, x.LoaiCT, x.NgayCT, x.MaKH, TenKH = k.TenKH_V, x.MaHang,
           TenHang = ISNULL(NULLIF(x.TenHang, N''), CASE WHEN @lang = N'e' THEN ISNULL(hh.TenHang_E, hh.TenHang_V) ELSE hh.TenHang_V END),
           x.DVT, SoLuong = CAST(x.SoLuong AS decimal(18,4)), DonGia = CAST(x.DonGia AS decimal(18,4)), x.DienGiai,
           PSTang = CAST(x.PSTang AS decimal(18,4)), PSGiam = CAST(x.PSGiam AS decimal(18,4))
    FROM (
        SELECT c.ID1, SoCT = c.ID2, SoHoaDon = ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref), c.LoaiCT, NgayCT = c.NgayLap, c.MaKH, Chi = 0, STT = i.ID,
               i.MaHang, TenHang = i.TenHang2, DVT = i.MaDVT, SoLuong = i.SoLuong, DonGia = i.DonGia, DienGiai = i.GhiChu,
               PSTang = ISNULL(i.ThanhTien, 0), PSGiam = CAST(NULL AS decimal(18,4))
        FROM dbo.S10T_CongNoCT_PhaiTra c
        INNER JOIN dbo.S03T_HoaDonMua_INFO h ON h.ID1 = c.ID1
        INNER JOIN dbo.S03T_HoaDonMua_ITEM i ON i.ID1 = c.ID1 AND ISNULL(i.Huy, 0) = 0
        WHERE c.MaKH = @MaKH AND ISNULL(c.ThuocTinh, N'') <> N'Giam' AND c.NgayLap >= @TuNgay AND c.NgayLap < @DenNgay
        UNION ALL
        SELECT c.ID1, c.ID2, ISNULL(NULLIF(h.SoHoaDon, N''), c.ID2Ref), c.LoaiCT, c.NgayLap, c.MaKH, 0, 2147483647,
               NULL, NULL, NULL, NULL, NULL, ISNULL(c.DienGiai, CASE WHEN h.ID1 IS NOT NULL THEN N'Chiết khấu / chi phí hóa đơn' END),
               CASE WHEN ISNULL(c.ThuocTinh, N'') <> N'Giam' THEN ISNULL(c.TongThanhToan, 0) - ISNULL(l.Tien, 0) END,
               CASE WHEN ISNULL(c.ThuocTinh, N'') = N'Giam' THEN ISNULL(c.TongThanhToan, 0) END
        FROM dbo.S10T_CongNoCT_PhaiTra c
        LEFT JOIN dbo.S03T_HoaDonMua_INFO h ON h.ID1 = c.ID1 AND ISNULL(c.ThuocTinh, N'') <> N'Giam'
        LEFT JOIN (SELECT i.ID1, Tien = SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S03T_HoaDonMua_ITEM i WHERE ISNULL(i.Huy, 0) = 0 GROUP BY i.ID1) l
               ON l.ID1 = h.ID1
        WHERE c.MaKH = @MaKH AND c.NgayLap >= @TuNgay AND c.NgayLap < @DenNgay AND NOT EXISTS (SELECT 1 FROM dbo.S05T_ThuChiTien r WHERE r.ID1 = c.ID1)
          AND (ISNULL(c.ThuocTinh, N'') = N'Giam' OR ISNULL(c.TongThanhToan, 0) <> ISNULL(l.Tien, 0))
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, ISNULL(NULLIF(p.LoaiPhieu, N''), p.LoaiCT), p.NgayLap, p.MaKH, 1, 0,
               NULL, NULL, NULL, NULL, NULL, ISNULL(p.LyDo, p.GhiChu), NULL, ISNULL(p.TongTien, 0)
        FROM dbo.S05T_ThuChiTien p
        WHERE p.ThuChi = N'Chi' AND ISNULL(p.Huy, 0) = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay
        UNION ALL
        SELECT v.ID1, v.ID2, NULL, v.LoaiCT, v.NgayLap, v.MaKH, 1, 0, NULL, NULL, NULL, NULL, NULL, v.DienGiai, NULL, SUM(ISNULL(i.SoTien, 0))
        FROM dbo.S02T_PhieuTongHop_ITEM i INNER JOIN dbo.S02T_PhieuTongHop_INFO v ON v.ID1 = i.ID1
        WHERE v.LoaiCT = N'BTCN' AND v.GhiSo = 1 AND v.Huy = 0 AND i.ThuocTinh = N'PhaiTra' AND i.MaKH = @MaKH AND v.NgayLap >= @TuNgay AND v.NgayLap < @DenNgay
        GROUP BY v.ID1, v.ID2, v.LoaiCT, v.NgayLap, v.MaKH, v.DienGiai
        UNION ALL
        SELECT p.ID1, p.ID2, NULL, p.LoaiCT, p.NgayLap, p.MaKH, 1, 0, NULL, NULL, NULL, NULL, NULL, p.GhiChu, NULL, SUM(ISNULL(r.ThanhTien, 0))
        FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
        WHERE p.Huy = 0 AND r.Huy = 0 AND p.MaKH = @MaKH AND p.NgayLap >= @TuNgay AND p.NgayLap < @DenNgay
          AND EXISTS (SELECT 1 FROM dbo.S10T_CongNoCT_PhaiTra c WHERE c.ID1 = r.ID1Ref)
        GROUP BY p.ID1, p.ID2, p.LoaiCT, p.NgayLap, p.MaKH, p.GhiChu
    ) x
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = x.MaKH
    LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = x.MaHang
    ORDER BY x.NgayCT, x.Chi, x.SoCT, x.ID1, x.STT;
END
GO

-- Receivables by sales order and goods (lblS226_CongNoPhaiThuChiTietHH_DHB): per order of the
-- period (@MaKH / @MaBP = the order's customer / branch, '' = all), its goods lines (PSTang = the
-- line's amount) and the money taken against it: deposit receipts naming the order (ID1Ref) and the
-- receipts settling its invoices (S05T_ThuChiTien_CN lines of invoices made from the order), as
-- PSGiam. ConLai on the order's last row = ordered less paid; Color: Red while money is still owed,
-- Green once paid in full. @Type 2 lists every order, 1 only those still owed.
IF OBJECT_ID(N'[dbo].[S10S_BC_CongNoPhaiThuChiTietHH_DHB]') IS NOT NULL DROP PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTietHH_DHB];
GO
CREATE PROCEDURE [dbo].[S10S_BC_CongNoPhaiThuChiTietHH_DHB]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @Type nvarchar(10) = N'2',
    @MaBP nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = CAST(CONVERT(nvarchar(8), ISNULL(@TuNgay, '19000101'), 112) AS datetime);
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(8), ISNULL(@DenNgay, '29991231'), 112) AS datetime));
    CREATE TABLE #dh (ID1 nvarchar(50), ID2 nvarchar(50), NgayLap datetime, MaKH nvarchar(50), Tong decimal(18,4), DaTra decimal(18,4));
    INSERT INTO #dh (ID1, ID2, NgayLap, MaKH, Tong, DaTra)
    SELECT d.ID1, d.ID2, d.NgayLap, d.MaKH,
           ISNULL((SELECT SUM(ISNULL(i.ThanhTien, 0)) FROM dbo.S04T_DonDatHangBan_ITEM i WHERE i.ID1 = d.ID1 AND ISNULL(i.Huy, 0) = 0), 0), 0
    FROM dbo.S04T_DonDatHangBan_INFO d
    WHERE ISNULL(d.Huy, 0) = 0 AND d.NgayLap >= @TuNgay AND d.NgayLap < @DenNgay
      AND (ISNULL(@MaKH, N'') = N'' OR d.MaKH = @MaKH)
      AND (ISNULL(@MaBP, N'') = N'' OR d.MaCNBP = @MaBP);
    CREATE TABLE #tt (ID1DH nvarchar(50), ID1 nvarchar(50), ID2 nvarchar(50), LoaiCT nvarchar(50), NgayLap datetime, DienGiai nvarchar(500), SoTien decimal(18,4));
    INSERT INTO #tt (ID1DH, ID1, ID2, LoaiCT, NgayLap, DienGiai, SoTien)
    SELECT a.ID1Ref, a.ID1, a.ID2, ISNULL(NULLIF(a.LoaiPhieu, N''), a.LoaiCT), a.NgayLap, ISNULL(a.LyDo, a.GhiChu), COALESCE(NULLIF(a.TongThanhToan, 0), a.TongTien, 0)
    FROM dbo.S05T_ThuChiTien a
    WHERE a.ThuChi = N'Thu' AND ISNULL(a.Huy, 0) = 0 AND a.ID1Ref IN (SELECT ID1 FROM #dh)
    UNION ALL
    SELECT x.ID1Ref, a.ID1, a.ID2, ISNULL(NULLIF(a.LoaiPhieu, N''), a.LoaiCT), a.NgayLap, b.GhiChu, ISNULL(b.TienTT, 0)
    FROM dbo.S05T_ThuChiTien_CN b
    INNER JOIN dbo.S05T_ThuChiTien a ON a.ID1 = b.ID1
    INNER JOIN (SELECT DISTINCT i.ID1, i.ID1Ref FROM dbo.S04T_HOADONBAN_ITEM i WHERE ISNULL(i.Huy, 0) = 0) x ON x.ID1 = b.MaHD
    WHERE ISNULL(a.Huy, 0) = 0 AND ISNULL(b.Huy, 0) = 0 AND x.ID1Ref IN (SELECT ID1 FROM #dh);
    UPDATE d SET DaTra = ISNULL((SELECT SUM(t.SoTien) FROM #tt t WHERE t.ID1DH = d.ID1), 0) FROM #dh d;
    IF ISNULL(@Type, N'2') = N'1' DELETE FROM #dh WHERE Tong - DaTra <= 0;

    SELECT IDDonHang = d.ID1, SoDonHang = d.ID2, NgayDonHang = d.NgayLap, d.MaKH, TenKH = k.TenKH_V,
           y.ID1, y.SoCT, y.LoaiCT, y.NgayCT, y.MaHang,
           TenHang = ISNULL(NULLIF(y.TenHang, N''), CASE WHEN @lang = N'e' THEN ISNULL(hh.TenHang_E, hh.TenHang_V) ELSE hh.TenHang_V END),
           y.DVT, SoLuong = CAST(y.SoLuong AS decimal(18,4)), DonGia = CAST(y.DonGia AS decimal(18,4)), y.DienGiai,
           PSTang = CAST(y.PSTang AS decimal(18,4)), PSGiam = CAST(y.PSGiam AS decimal(18,4)),
           ConLai = CAST(CASE WHEN y.Cuoi = 1 THEN d.Tong - d.DaTra END AS decimal(18,4)),
           Color = CASE WHEN d.Tong - d.DaTra > 0 THEN N'Red' ELSE N'Green' END
    FROM #dh d
    INNER JOIN (
        SELECT ID1DH = i.ID1, ID1 = i.ID1, SoCT = o.ID2, o.LoaiCT, NgayCT = o.NgayLap, Nhom = 0, STT = i.ID, Cuoi = 0,
               i.MaHang, TenHang = i.TenHang2, DVT = i.MaDVT, i.SoLuong, DonGia = i.GiaBan, DienGiai = i.GhiChu,
               PSTang = ISNULL(i.ThanhTien, 0), PSGiam = CAST(NULL AS decimal(18,4))
        FROM dbo.S04T_DonDatHangBan_ITEM i INNER JOIN dbo.S04T_DonDatHangBan_INFO o ON o.ID1 = i.ID1
        WHERE ISNULL(i.Huy, 0) = 0
        UNION ALL
        SELECT t.ID1DH, t.ID1, t.ID2, t.LoaiCT, t.NgayLap, 1, ROW_NUMBER() OVER (PARTITION BY t.ID1DH ORDER BY t.NgayLap, t.ID2), 0,
               NULL, NULL, NULL, NULL, NULL, t.DienGiai, NULL, t.SoTien
        FROM #tt t
        UNION ALL
        SELECT d2.ID1, d2.ID1, d2.ID2, N'DHB', d2.NgayLap, 2, 0, 1, NULL, NULL, NULL, NULL, NULL, N'Còn lại', NULL, NULL
        FROM #dh d2
    ) y ON y.ID1DH = d.ID1
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = d.MaKH
    LEFT JOIN dbo.S00T_HangHoa hh ON hh.MaHang = y.MaHang
    ORDER BY d.NgayLap, d.ID2, y.Nhom, y.STT;
    DROP TABLE #tt;
    DROP TABLE #dh;
END
GO
