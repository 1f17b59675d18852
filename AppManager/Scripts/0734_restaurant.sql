-- Areas, tables, quick set menus and time-of-day price lists of the restaurant / karaoke sales screen
-- (BanHang/S04F_HoaDonBan: LoadData, KhoiTaoKhuVuc, KhoiTaoDanhSachHangHoa, GetPrice, the move / merge
-- of tables, the kitchen printer of an area).
-- A table is taken while the screen's draft invoice for it (S04T_HOADONBAN_INFO_tmp, lines
-- S04T_HOADONBAN_ITEM_tmp with TrangThai 0 ordered, 1 sent to the kitchen, 2 bill printed) exists.

-- Areas (MaKV) in display order STTu; MayIn = the kitchen printer of the area; Karaoke = rooms charged
-- by the hour; MaBG = the price list of the area.
IF OBJECT_ID(N'[dbo].[S00T_KhuVuc]') IS NULL
CREATE TABLE [dbo].[S00T_KhuVuc] (
    [MaKV] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenKV_V] nvarchar(250) NULL,
    [TenKV_E] nvarchar(250) NULL,
    [STTu] int NULL,
    [MayIn] nvarchar(250) NULL,
    [MaBG] nvarchar(50) NULL,
    [Karaoke] bit NOT NULL DEFAULT ((0)),
    [GhiChu] nvarchar(250) NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Tables / rooms of an area.
IF OBJECT_ID(N'[dbo].[S00T_Ban]') IS NULL
CREATE TABLE [dbo].[S00T_Ban] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaKV] nvarchar(50) NOT NULL,
    [MaBan] nvarchar(50) NOT NULL,
    [TenBan] nvarchar(250) NULL,
    [SoCho] int NULL,
    [STTu] int NULL,
    [GhiChu] nvarchar(250) NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- The screen's price lists (columns of its price panel): a price list of S00T_DMGiaBan_Info (prices
-- in S00T_DMGiaBan_Item.Gia1) applying to area MaKV (all when empty) from TuGio:TuPhut to
-- DenGio:DenPhut (all day when empty), e.g. a happy-hour list.
IF OBJECT_ID(N'[dbo].[S00T_DMBangGia]') IS NULL
CREATE TABLE [dbo].[S00T_DMBangGia] (
    [MaBG] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenBG_V] nvarchar(250) NULL,
    [MaKV] nvarchar(50) NULL,
    [TuGio] int NULL,
    [TuPhut] int NULL,
    [DenGio] int NULL,
    [DenPhut] int NULL,
    [STTu] int NULL,
    [SuDung] bit NOT NULL DEFAULT ((1))
);
GO

-- Quick set menus: ordering goods MaHang adds dish MaMon with quantity SoLuong.
IF OBJECT_ID(N'[dbo].[S00T_HangHoa_GoiMonNhanh]') IS NULL
CREATE TABLE [dbo].[S00T_HangHoa_GoiMonNhanh] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MaHang] nvarchar(50) NOT NULL,
    [MaMon] nvarchar(50) NOT NULL,
    [SoLuong] decimal(18,4) NULL,
    [GhiChu] nvarchar(250) NULL
);
GO

-- Areas in use (Code / Name), in display order.
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_KhuVuc]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_KhuVuc];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_KhuVuc]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = k.MaKV, Name = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKV_E, k.TenKV_V) ELSE k.TenKV_V END, k.MayIn, k.Karaoke
    FROM dbo.S00T_KhuVuc k
    WHERE k.SuDung = 1
    ORDER BY k.STTu, k.MaKV;
END
GO

-- Tables of the areas in use (MergeData_KhuVuc_Ban reads MaKV, MaBan), in display order.
IF OBJECT_ID(N'[dbo].[S00S_GetList_KhuVuc_Ban]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_KhuVuc_Ban];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_KhuVuc_Ban]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT b.MaKV, TenKV = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKV_E, k.TenKV_V) ELSE k.TenKV_V END, b.MaBan, b.TenBan, b.SoCho
    FROM dbo.S00T_Ban b
    INNER JOIN dbo.S00T_KhuVuc k ON k.MaKV = b.MaKV AND k.SuDung = 1
    WHERE b.SuDung = 1
    ORDER BY k.STTu, b.MaKV, b.STTu, b.MaBan;
END
GO

-- Tables taken (the screen colours them): each area / table with a draft invoice, ID1 of the draft and
-- TrangThai = the furthest state of its lines (0 ordered, 1 sent to the kitchen, 2 bill printed).
IF OBJECT_ID(N'[dbo].[S00S_GetList_BanDaDat]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_BanDaDat];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_BanDaDat]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.MaKV, a.MaBan, ID1 = MAX(a.ID1),
           TrangThai = ISNULL((SELECT MAX(ISNULL(i.TrangThai, 0)) FROM dbo.S04T_HOADONBAN_ITEM_tmp i
                               INNER JOIN dbo.S04T_HOADONBAN_INFO_tmp p ON p.ID1 = i.ID1
                               WHERE p.MaKV = a.MaKV AND p.MaBan = a.MaBan), 0)
    FROM dbo.S04T_HOADONBAN_INFO_tmp a
    WHERE ISNULL(a.MaBan, N'') <> N''
    GROUP BY a.MaKV, a.MaBan
    ORDER BY a.MaKV, a.MaBan;
END
GO

-- Karaoke areas and their rooms (charged by the hour).
IF OBJECT_ID(N'[dbo].[S00S_LayDSKhuVucKaraoke]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_LayDSKhuVucKaraoke];
GO
CREATE PROCEDURE [dbo].[S00S_LayDSKhuVucKaraoke]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT k.MaKV, TenKV = k.TenKV_V, b.MaBan, b.TenBan
    FROM dbo.S00T_KhuVuc k
    LEFT JOIN dbo.S00T_Ban b ON b.MaKV = k.MaKV AND b.SuDung = 1
    WHERE k.SuDung = 1 AND k.Karaoke = 1
    ORDER BY k.STTu, k.MaKV, b.STTu, b.MaBan;
END
GO

-- Areas offered as the target of a move (@Type 0: areas with a free table) or a merge (@Type 1: areas
-- with a taken table).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_KhuVuc_Chuyen_Doi]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_KhuVuc_Chuyen_Doi];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_KhuVuc_Chuyen_Doi]
    @Type int = 0,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = k.MaKV, Name = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKV_E, k.TenKV_V) ELSE k.TenKV_V END
    FROM dbo.S00T_KhuVuc k
    WHERE k.SuDung = 1
      AND EXISTS (SELECT 1 FROM dbo.S00T_Ban b WHERE b.MaKV = k.MaKV AND b.SuDung = 1
                  AND (CASE WHEN EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_INFO_tmp t WHERE t.MaKV = b.MaKV AND t.MaBan = b.MaBan)
                            THEN 1 ELSE 0 END) = CASE WHEN ISNULL(@Type, 0) = 1 THEN 1 ELSE 0 END)
    ORDER BY k.STTu, k.MaKV;
END
GO

-- Tables of area @AreaID a table can be moved to (@Type 0: free ones) or merged into (@Type 1: taken
-- ones), leaving out the table being moved (@AreaChon / @TableChon).
IF OBJECT_ID(N'[dbo].[S00S_GetCodeName_Table_Chuyen_Gop]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetCodeName_Table_Chuyen_Gop];
GO
CREATE PROCEDURE [dbo].[S00S_GetCodeName_Table_Chuyen_Gop]
    @AreaID nvarchar(50),
    @AreaChon nvarchar(50) = N'',
    @TableChon nvarchar(50) = N'',
    @Type int = 0,
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = b.MaBan, Name = ISNULL(NULLIF(b.TenBan, N''), b.MaBan), b.MaKV
    FROM dbo.S00T_Ban b
    WHERE b.MaKV = @AreaID AND b.SuDung = 1
      AND NOT (b.MaKV = ISNULL(@AreaChon, N'') AND b.MaBan = ISNULL(@TableChon, N''))
      AND (CASE WHEN EXISTS (SELECT 1 FROM dbo.S04T_HOADONBAN_INFO_tmp t WHERE t.MaKV = b.MaKV AND t.MaBan = b.MaBan)
                THEN 1 ELSE 0 END) = CASE WHEN ISNULL(@Type, 0) = 1 THEN 1 ELSE 0 END
    ORDER BY b.STTu, b.MaBan;
END
GO

-- Kitchen printer of area @AreaID.
IF OBJECT_ID(N'[dbo].[S00F_GetMayIn_KhuVuc]') IS NOT NULL DROP FUNCTION [dbo].[S00F_GetMayIn_KhuVuc];
GO
CREATE FUNCTION [dbo].[S00F_GetMayIn_KhuVuc] (@AreaID nvarchar(50))
RETURNS nvarchar(250)
AS
BEGIN
    RETURN (SELECT TOP 1 MayIn FROM dbo.S00T_KhuVuc WHERE MaKV = @AreaID);
END
GO

-- Dishes by group for the dish panel (grouped by TenNhom; MaNhom, MaHang, STTu, MayIn hidden): goods
-- for sale in use with the area-independent retail price.
IF OBJECT_ID(N'[dbo].[S00S_GetList_HangHoaNhomHang]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_HangHoaNhomHang];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_HangHoaNhomHang]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @MaBG nvarchar(50) = (SELECT TOP 1 MaBG FROM dbo.S00T_DMGiaBan_Info WHERE LoaiBG = N'1' AND SuDung = 1 AND Huy = 0 ORDER BY MaBGMacDinh DESC, MaBG);
    SELECT MaNhom = ISNULL(h.NhomHang, N''), TenNhom = ISNULL(n.TenNhom_V, N''), h.MaHang,
           TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
           DVT = h.DVT,
           GiaBan = ISNULL((SELECT TOP 1 g.Gia1 FROM dbo.S00T_DMGiaBan_Item g WHERE g.MaBG = @MaBG AND g.MaHang = h.MaHang AND g.MaDVT = h.DVT AND g.Huy = 0), 0),
           STTu = ROW_NUMBER() OVER (PARTITION BY h.NhomHang ORDER BY h.MaHang), MayIn = CAST(NULL AS nvarchar(250))
    FROM dbo.S00T_HangHoa h
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = h.NhomHang
    WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND ISNULL(h.Sales, 1) = 1
    ORDER BY ISNULL(n.TenNhom_V, N''), h.MaHang;
END
GO

-- Prices of goods @MaHang (all when empty) in every list of S00T_DMBangGia, one column per MaBG (the
-- screen reads row[MaBG] for each row of S00T_DMBangGia).
IF OBJECT_ID(N'[dbo].[S00S_GetListBangGia_HangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetListBangGia_HangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_GetListBangGia_HangHoa]
    @MaHang nvarchar(50) = N'',
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @B TABLE (STT int IDENTITY(1,1), MaBG nvarchar(50));
    DECLARE @i int = 1;
    DECLARE @n int;
    DECLARE @Ma nvarchar(50);
    DECLARE @Sql nvarchar(max) = N'SELECT h.MaHang, TenHang = h.TenHang_V, DVT = h.DVT';
    INSERT INTO @B (MaBG) SELECT MaBG FROM dbo.S00T_DMBangGia ORDER BY STTu, MaBG;
    SET @n = (SELECT COUNT(*) FROM @B);
    WHILE @i <= @n
    BEGIN
        SELECT @Ma = MaBG FROM @B WHERE STT = @i;
        SET @Sql = @Sql + N', [' + REPLACE(@Ma, N']', N']]') + N'] = (SELECT TOP 1 g.Gia1 FROM dbo.S00T_DMGiaBan_Item g WHERE g.MaBG = N'''
            + REPLACE(@Ma, N'''', N'''''') + N''' AND g.MaHang = h.MaHang AND g.Huy = 0)';
        SET @i = @i + 1;
    END
    SET @Sql = @Sql + N' FROM dbo.S00T_HangHoa h WHERE ISNULL(h.Huy, 0) = 0 AND h.SuDung = 1 AND (N''' + REPLACE(ISNULL(@MaHang, N''), N'''', N'''''')
        + N''' = N'''' OR h.MaHang = N''' + REPLACE(ISNULL(@MaHang, N''), N'''', N'''''') + N''') ORDER BY h.MaHang';
    EXEC (@Sql);
END
GO

-- Price of dish @DishID ordered in area @AreaID at @hour:@min: the list of S00T_DMBangGia for that
-- area (else for all areas) whose time window holds the time and that prices the dish, else the
-- area's own list, else the default retail list. One value (first column).
IF OBJECT_ID(N'[dbo].[S00S_GetDonGia_HangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetDonGia_HangHoa];
GO
CREATE PROCEDURE [dbo].[S00S_GetDonGia_HangHoa]
    @AreaID nvarchar(50) = N'',
    @hour int = 0,
    @min int = 0,
    @DishID nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Phut int = ISNULL(@hour, 0) * 60 + ISNULL(@min, 0);
    DECLARE @Gia decimal(18,4) = NULL;
    SELECT TOP 1 @Gia = g.Gia1
    FROM dbo.S00T_DMBangGia b
    INNER JOIN dbo.S00T_DMGiaBan_Item g ON g.MaBG = b.MaBG AND g.MaHang = @DishID AND g.Huy = 0
    WHERE b.SuDung = 1 AND (ISNULL(b.MaKV, N'') = N'' OR b.MaKV = @AreaID)
      AND (b.TuGio IS NULL OR ISNULL(b.TuGio, 0) * 60 + ISNULL(b.TuPhut, 0) <= @Phut)
      AND (b.DenGio IS NULL OR ISNULL(b.DenGio, 0) * 60 + ISNULL(b.DenPhut, 0) >= @Phut)
    ORDER BY CASE WHEN b.MaKV = @AreaID THEN 0 ELSE 1 END, CASE WHEN b.TuGio IS NULL THEN 1 ELSE 0 END, b.STTu;
    IF @Gia IS NULL
        SELECT TOP 1 @Gia = g.Gia1 FROM dbo.S00T_KhuVuc k
        INNER JOIN dbo.S00T_DMGiaBan_Item g ON g.MaBG = k.MaBG AND g.MaHang = @DishID AND g.Huy = 0
        WHERE k.MaKV = @AreaID;
    IF @Gia IS NULL
        SELECT TOP 1 @Gia = g.Gia1 FROM dbo.S00T_DMGiaBan_Info i
        INNER JOIN dbo.S00T_DMGiaBan_Item g ON g.MaBG = i.MaBG AND g.MaHang = @DishID AND g.Huy = 0
        WHERE i.LoaiBG = N'1' AND i.SuDung = 1 AND i.Huy = 0
        ORDER BY i.MaBGMacDinh DESC, i.MaBG;
    SELECT GiaBan = @Gia WHERE @Gia IS NOT NULL;
END
GO

-- The draft invoice and the draft customer return of table @TableID in area @AreaID.
IF OBJECT_ID(N'[dbo].[S00S_GetData_HoaDonBan_Info_Temp]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetData_HoaDonBan_Info_Temp];
GO
CREATE PROCEDURE [dbo].[S00S_GetData_HoaDonBan_Info_Temp]
    @TableID nvarchar(50),
    @AreaID nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.* FROM dbo.S04T_HOADONBAN_INFO_tmp a
    WHERE a.MaBan = @TableID AND a.MaKV = @AreaID
    ORDER BY a.ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S00S_GetData_KHTraHang_Info_Temp]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetData_KHTraHang_Info_Temp];
GO
CREATE PROCEDURE [dbo].[S00S_GetData_KHTraHang_Info_Temp]
    @TableID nvarchar(50),
    @AreaID nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    SELECT a.* FROM dbo.S04T_PhieuTraHangKH_INFO_tmp a
    WHERE a.MaBan = @TableID AND a.MaKV = @AreaID
    ORDER BY a.ID1;
END
GO
