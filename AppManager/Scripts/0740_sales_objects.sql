-- Sales objects that the sales screens send while a user works (part 1): the draft bills
-- of the table-service sales screen (S04F_HoaDonBan: S04T_HOADONBAN_*_tmp / S04T_PhieuTraHangKH_*_tmp,
-- their reloads S04S_GetData_*_Tmp / CF01S_GetData_*_Temp, Delete_SaleInvoiceTemp, the table
-- transfer log, the cashier's quick report CF01S_GetReport_Fast, the open tables of the booking
-- calendar Calendar_DatPhong), the price history of an invoice line (LookupLichSuGiaBan), the
-- quantities of sales order lines (S04V_SL_DonHangBan, S04F_SL_DonHangBan) with the open orders an
-- invoice is made from (S04S_GetList_DDHBan), splitting an order (S04F_DonDatHangBan.TachDonHangBan),
-- the delivery / purchase status of orders (HoaDonSiGhiSoQueue, PosBanHangs), the receipts a
-- processing invoice is made from (S04F_HoaDonBanSi.btnTimPhieuNhap), the receivable of an invoice
-- (PosBanHangs.UpdateCongNoPhaiThu_HDS), the deposit of an order (S05F_PhieuThuTien_TTH), closing a
-- purchase order (PosMuaHangs.AP_CloseOrder), customer returns (TraHangKhEntity, PosBanHang) and the
-- retail print (PosBanHangs.GetDataPrintHoaDonBanLe).
-- Columns come from the code that reads and writes them; filters left empty mean "all".

-- ---------------------------------------------------------------------------------------------
-- Draft bills of the table-service screen. A bill of a table (MaKV area, MaBan table) is kept
-- here until it is paid (LuuHoaDon copies the rows into S04T_HOADONBAN_* / S04T_PhieuTraHangKH_*
-- by the final table's columns and deletes them), so each draft table has every column of its final
-- table (also those that later scripts add, as TinhTrangGS of 0770) plus the screen's own. Header: IDTuTang is the identity the new draft's key "ID1_IDTuTang" is made from;
-- TrangThai 0 open, 1 sent to the kitchen, 2 bill printed; Field3 = time opened, Field5 = its
-- clock time; the other columns are the screen's fields (txt/cbo names less the prefix).
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S04T_HOADONBAN_INFO_tmp]') IS NULL
CREATE TABLE [dbo].[S04T_HOADONBAN_INFO_tmp] (
    [IDTuTang] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaKV] nvarchar(50) NULL,
    [MaBan] nvarchar(50) NULL,
    [AreaName] nvarchar(250) NULL,
    [TrangThai] int NULL,
    [LoaiCT] nvarchar(50) NULL,
    [LoaiPhieu] nvarchar(50) NULL,
    [SiLe] int NULL,
    [NgayLap] datetime NULL,
    [ThoiGianLap] datetime NULL,
    [NgayHT] datetime NULL,
    [NgayHoaDon] datetime NULL,
    [NgayTT] datetime NULL,
    [NgayGiaoHang] datetime NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [IDHoaDon] nvarchar(50) NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [MaKH2] nvarchar(50) NULL,
    [MaKHTT] nvarchar(50) NULL,
    [MaTheVip] nvarchar(50) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [DienThoaiKH] nvarchar(100) NULL,
    [DcGiaoHang] nvarchar(500) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDa] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNV] nvarchar(50) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NVPVu] nvarchar(50) NULL,
    [NVChonMon] nvarchar(50) NULL,
    [NVGiaoHang] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [SalesChannelID] nvarchar(50) NULL,
    [SalesOriginID] nvarchar(50) NULL,
    [SalesSegmentID] nvarchar(50) NULL,
    [SalesSupervisorID] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [HinhThuc] nvarchar(50) NULL,
    [LoaiThanhToan] nvarchar(50) NULL,
    [SoKhachHang] int NULL,
    [SoLanInCheBien] int NULL,
    [STTien] bit NOT NULL DEFAULT ((0)),
    [STTienPVu] bit NOT NULL DEFAULT ((0)),
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [PhiPhucVu] decimal(18,4) NULL,
    [TienPhiPhucVu] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [ChiPhi] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TongThanhToan] decimal(18,4) NULL,
    [TamUng] decimal(18,4) NULL,
    [TienKhachDua] decimal(18,4) NULL,
    [TienTraLai] decimal(18,4) NULL,
    [TienDaTra] decimal(18,4) NULL,
    [TienConNo] decimal(18,4) NULL,
    [NoCu] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [TinhTrangGS] int NULL,
    [ThanhToanOnline] bit NOT NULL DEFAULT ((0)),
    [GioInBill] datetime NULL,
    [GioLuuPhieu] datetime NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [isExport] bit NOT NULL DEFAULT ((0)),
    [DienGiai] nvarchar(500) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [LyDo] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Lines of a draft bill: TrangThai 0 new, 1 shown, 2 sent to the kitchen / printed; STCK = the
-- discount is the amount TienCK, STTien likewise for the second discount; GiaTruoc = the price
-- before a promotion changed it. Paying copies the lines into S04T_HOADONBAN_ITEM (select *), whose
-- columns they all carry (Field1..Field5 too).
IF OBJECT_ID(N'[dbo].[S04T_HOADONBAN_ITEM_tmp]') IS NULL
CREATE TABLE [dbo].[S04T_HOADONBAN_ITEM_tmp] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [LineType] nvarchar(10) NULL,
    [TrangThai] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [KhoiLuong] decimal(18,4) NULL,
    [TrongLuong] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [GiaTruoc] decimal(18,4) NULL,
    [GiaBan] decimal(18,4) NULL,
    [GiaVon] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [STCK] bit NOT NULL DEFAULT ((0)),
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [STTien] bit NOT NULL DEFAULT ((0)),
    [CK2] decimal(18,4) NULL,
    [TienCK2] decimal(18,4) NULL,
    [TyLeVAT] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [ThanhTienGC] decimal(18,4) NULL,
    [ThanhTienDV] decimal(18,4) NULL,
    [ThanhTienCP] decimal(18,4) NULL,
    [Num4] decimal(18,4) NULL,
    [Num5] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [KhuyenMai] bit NOT NULL DEFAULT ((0)),
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [LoaiGC] nvarchar(50) NULL,
    [CongDoanSX] nvarchar(50) NULL,
    [MaHD] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [GhiChu] nvarchar(500) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Return slip of a draft bill (dishes sent back), one per bill, with its table.
IF OBJECT_ID(N'[dbo].[S04T_PhieuTraHangKH_INFO_tmp]') IS NULL
CREATE TABLE [dbo].[S04T_PhieuTraHangKH_INFO_tmp] (
    [IDTuTang] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaKV] nvarchar(50) NULL,
    [MaBan] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [SiLe] int NULL,
    [NgayLap] datetime NULL,
    [NgayHT] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [NguoiLienHe] nvarchar(250) NULL,
    [DiaChi] nvarchar(500) NULL,
    [DienThoai] nvarchar(100) NULL,
    [MaKho] nvarchar(50) NULL,
    [MaNVLap] nvarchar(50) NULL,
    [NVPVu] nvarchar(50) NULL,
    [NVChonMon] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [MaDA] nvarchar(50) NULL,
    [MaHopDong] nvarchar(50) NULL,
    [MaBG] nvarchar(50) NULL,
    [MaXe] nvarchar(50) NULL,
    [MaTien] nvarchar(50) NULL,
    [TyGia] decimal(18,4) NULL,
    [ThueSuat] nvarchar(50) NULL,
    [CK] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [TienCKMaster] decimal(18,4) NULL,
    [PhiPhucVu] decimal(18,4) NULL,
    [TienPhiPhucVu] decimal(18,4) NULL,
    [TienThue] decimal(18,4) NULL,
    [ChiPhi] decimal(18,4) NULL,
    [TongTien] decimal(18,4) NULL,
    [TrangThaiCT] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [Field3] nvarchar(250) NULL,
    [Field4] nvarchar(250) NULL,
    [Field5] nvarchar(250) NULL,
    [MaNVKD] nvarchar(50) NULL,
    [SoHoaDon] nvarchar(50) NULL,
    [SoSeri] nvarchar(50) NULL,
    [NgayHoaDon] datetime NULL,
    [MaTheVip] nvarchar(50) NULL,
    [KhoaSo] bit NOT NULL DEFAULT ((0)),
    [Huy] bit NOT NULL DEFAULT ((0)),
    [NgayHuy] datetime NULL,
    [UserHuy] nvarchar(50) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL,
    [NguoiSua] nvarchar(50) NULL,
    [NgaySua] datetime NULL
);
GO

-- Lines sent back (S04F_HoaDonBan.ItemReturn: GiaBan, Field1 = 1 a returned dish, Field2 = when).
IF OBJECT_ID(N'[dbo].[S04T_PhieuTraHangKH_ITEM_tmp]') IS NULL
CREATE TABLE [dbo].[S04T_PhieuTraHangKH_ITEM_tmp] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [RowOrder] int NULL,
    [TrangThai] int NULL,
    [MaHang] nvarchar(50) NULL,
    [MaBienThe] nvarchar(50) NULL,
    [TenHang2] nvarchar(500) NULL,
    [MaDVT] nvarchar(50) NULL,
    [MaKho] nvarchar(50) NULL,
    [SoLuong] decimal(18,4) NULL,
    [MaDVTCW] nvarchar(50) NULL,
    [HSQDCW] decimal(18,4) NULL,
    [SoLuongCW] decimal(18,4) NULL,
    [DoDai] decimal(18,4) NULL,
    [DoRong] decimal(18,4) NULL,
    [DoDay] decimal(18,4) NULL,
    [SoLuongM2] decimal(18,4) NULL,
    [CongThuc] nvarchar(250) NULL,
    [GiaTruoc] decimal(18,4) NULL,
    [GiaBan] decimal(18,4) NULL,
    [DonGia] decimal(18,4) NULL,
    [TienHang] decimal(18,4) NULL,
    [CK] decimal(18,4) NULL,
    [TienCK] decimal(18,4) NULL,
    [CK2] decimal(18,4) NULL,
    [TienCK2] decimal(18,4) NULL,
    [TyLeVAT] decimal(18,4) NULL,
    [TienVAT] decimal(18,4) NULL,
    [ThanhTienGC] decimal(18,4) NULL,
    [ThanhTienDV] decimal(18,4) NULL,
    [ThanhTienCP] decimal(18,4) NULL,
    [ThanhTien] decimal(18,4) NULL,
    [KhuyenMai] bit NOT NULL DEFAULT ((0)),
    [STTien] bit NOT NULL DEFAULT ((0)),
    [SoLot] nvarchar(50) NULL,
    [IdLot] nvarchar(50) NULL,
    [HanDung] datetime NULL,
    [MaHDBan] nvarchar(50) NULL,
    [ID1Ref] nvarchar(50) NULL,
    [ID2Ref] nvarchar(50) NULL,
    [IDItemReft] bigint NULL,
    [Field1] nvarchar(250) NULL,
    [Field2] nvarchar(250) NULL,
    [GhiChu] nvarchar(500) NULL,
    [GiaVon] decimal(18,4) NULL,
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

-- Transfers and merges of tables (S04F_HoaDonBan.GhiLogChuyenGopBan; Loai 'ChuyenBan' / 'GopBan').
IF OBJECT_ID(N'[dbo].[S04T_LogChuyenGopBan]') IS NULL
CREATE TABLE [dbo].[S04T_LogChuyenGopBan] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [MaBanCu] nvarchar(50) NULL,
    [KhuVucCu] nvarchar(50) NULL,
    [MaBanMoi] nvarchar(50) NULL,
    [KhuVucMoi] nvarchar(50) NULL,
    [Loai] nvarchar(50) NULL,
    [NgayLap] datetime NULL DEFAULT (getdate())
);
GO

-- Columns that callers of existing tables read: the order's delivery date NgayGiao and its purchase
-- status TrangThaiMH (S04F_DonDatHangBan.TachDonHangBan, the order preview, S04U_CapNhatTrangThaiMH);
-- the invoice a returned line came from, MaHDBan (PosBanHangs.SqlHoaDonIDsOfTraHangKH).
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_INFO') AND name = N'NgayGiao')
    ALTER TABLE dbo.S04T_DonDatHangBan_INFO ADD NgayGiao datetime NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_INFO') AND name = N'TrangThaiMH')
    ALTER TABLE dbo.S04T_DonDatHangBan_INFO ADD TrangThaiMH nvarchar(50) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_PhieuTraHangKH_ITEM') AND name = N'MaHDBan')
    ALTER TABLE dbo.S04T_PhieuTraHangKH_ITEM ADD MaHDBan nvarchar(50) NULL;
GO

-- The order line's catch-weight unit, sizes, area quantity, formula and specification, which the
-- purchase invoice's search of sales orders reads (S03F_HoaDonMuaHang.btnTimDHB).
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'MaDVTCW')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD MaDVTCW nvarchar(50) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'HSQDCW')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD HSQDCW decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'DoDai')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD DoDai decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'DoRong')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD DoRong decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'SoLuongM2')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD SoLuongM2 decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'CongThuc')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD CongThuc nvarchar(250) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_DonDatHangBan_ITEM') AND name = N'TenQuyCach')
    ALTER TABLE dbo.S04T_DonDatHangBan_ITEM ADD TenQuyCach nvarchar(250) NULL;
GO

-- ---------------------------------------------------------------------------------------------
-- Reloading a draft bill: by its number (S04F_HoaDonBan.GetData(ID1, GomNhom)) or by its table
-- (GetData(MaKV, MaBan), GetData_SaleInvoice_Temp). Lines carry the goods name and unit and the
-- grid's delete column Del.
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S04S_GetData_HoaDonBan_Info_Tmp]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetData_HoaDonBan_Info_Tmp];
GO
CREATE PROCEDURE [dbo].[S04S_GetData_HoaDonBan_Info_Tmp]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.*, TenKH_V = kh.TenKH_V
    FROM dbo.S04T_HOADONBAN_INFO_tmp h
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
    WHERE h.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S04S_GetData_HoaDonBan_Item_Tmp]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetData_HoaDonBan_Item_Tmp];
GO
CREATE PROCEDURE [dbo].[S04S_GetData_HoaDonBan_Item_Tmp]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, Del = CAST(0 AS bit)
    FROM dbo.S04T_HOADONBAN_ITEM_tmp i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE i.ID1 = @ID1 AND i.Huy = 0
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- The same lines grouped: one line per goods, status, price and discount per unit (as
-- S04F_HoaDonBan.MergeTable joins lines), quantities and amounts added up.
IF OBJECT_ID(N'[dbo].[S04S_GetData_HoaDonBan_Item_Tmp_GomNhom]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetData_HoaDonBan_Item_Tmp_GomNhom];
GO
CREATE PROCEDURE [dbo].[S04S_GetData_HoaDonBan_Item_Tmp_GomNhom]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, Del = CAST(0 AS bit)
    FROM (
        SELECT ID = MIN(t.ID), t.ID1, RowOrder = MIN(t.RowOrder), t.TrangThai, t.MaHang, MaBienThe = MAX(t.MaBienThe),
               TenHang2 = MAX(t.TenHang2), MaDVT = MAX(t.MaDVT), MaKho = MAX(t.MaKho),
               SoLuong = SUM(ISNULL(t.SoLuong, 0)), GiaTruoc = MAX(t.GiaTruoc), t.GiaBan, GiaVon = MAX(t.GiaVon),
               TienHang = SUM(ISNULL(t.TienHang, 0)), STCK = CAST(MAX(CAST(t.STCK AS int)) AS bit), CK = MAX(t.CK), TienCK = SUM(ISNULL(t.TienCK, 0)),
               STTien = CAST(MAX(CAST(t.STTien AS int)) AS bit), CK2 = MAX(t.CK2), TienCK2 = SUM(ISNULL(t.TienCK2, 0)),
               TyLeVAT = MAX(t.TyLeVAT), TienVAT = SUM(ISNULL(t.TienVAT, 0)), ThanhTien = SUM(ISNULL(t.ThanhTien, 0)),
               KhuyenMai = CAST(MAX(CAST(t.KhuyenMai AS int)) AS bit), GhiChu = MAX(t.GhiChu), Field1 = MAX(t.Field1), Huy = CAST(0 AS bit)
        FROM dbo.S04T_HOADONBAN_ITEM_tmp t
        WHERE t.ID1 = @ID1 AND t.Huy = 0
        GROUP BY t.ID1, t.MaHang, t.TrangThai, t.GiaBan, ISNULL(t.TienCK, 0) / CASE WHEN ISNULL(t.SoLuong, 0) = 0 THEN 1 ELSE t.SoLuong END
    ) i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

IF OBJECT_ID(N'[dbo].[S04S_GetData_KHTraHang_Info_Tmp]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetData_KHTraHang_Info_Tmp];
GO
CREATE PROCEDURE [dbo].[S04S_GetData_KHTraHang_Info_Tmp]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT r.* FROM dbo.S04T_PhieuTraHangKH_INFO_tmp r WHERE r.ID1 = @ID1;
END
GO

IF OBJECT_ID(N'[dbo].[S04S_GetData_KHTraHang_Item_Tmp]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetData_KHTraHang_Item_Tmp];
GO
CREATE PROCEDURE [dbo].[S04S_GetData_KHTraHang_Item_Tmp]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, Del = CAST(0 AS bit)
    FROM dbo.S04T_PhieuTraHangKH_ITEM_tmp i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE i.ID1 = @ID1 AND i.Huy = 0
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Lines of the draft bills of one table (all its drafts; the screen keeps one per table).
IF OBJECT_ID(N'[dbo].[CF01S_GetData_HoaDonBan_Item_Temp]') IS NOT NULL DROP PROCEDURE [dbo].[CF01S_GetData_HoaDonBan_Item_Temp];
GO
CREATE PROCEDURE [dbo].[CF01S_GetData_HoaDonBan_Item_Temp]
    @TableID nvarchar(50), @AreaID nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, Del = CAST(0 AS bit)
    FROM dbo.S04T_HOADONBAN_ITEM_tmp i
    INNER JOIN dbo.S04T_HOADONBAN_INFO_tmp b ON b.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE b.MaBan = @TableID AND b.MaKV = @AreaID AND i.Huy = 0
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

IF OBJECT_ID(N'[dbo].[CF01S_GetData_KHTraHang_Item_Temp]') IS NOT NULL DROP PROCEDURE [dbo].[CF01S_GetData_KHTraHang_Item_Temp];
GO
CREATE PROCEDURE [dbo].[CF01S_GetData_KHTraHang_Item_Temp]
    @TableID nvarchar(50), @AreaID nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, Del = CAST(0 AS bit)
    FROM dbo.S04T_PhieuTraHangKH_ITEM_tmp i
    INNER JOIN dbo.S04T_PhieuTraHangKH_INFO_tmp r ON r.ID1 = i.ID1
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    WHERE r.MaBan = @TableID AND r.MaKV = @AreaID AND i.Huy = 0
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- Cancelling the open bill of a table (S04F_HoaDonBan.Delete_SaleInvoiceTemp): its draft bills,
-- return slips and their lines.
IF OBJECT_ID(N'[dbo].[Delete_SaleInvoiceTemp]') IS NOT NULL DROP PROCEDURE [dbo].[Delete_SaleInvoiceTemp];
GO
CREATE PROCEDURE [dbo].[Delete_SaleInvoiceTemp]
    @AreaID nvarchar(50), @TableID nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.S04T_HOADONBAN_ITEM_tmp
    WHERE ID1 IN (SELECT b.ID1 FROM dbo.S04T_HOADONBAN_INFO_tmp b WHERE b.MaKV = @AreaID AND b.MaBan = @TableID);
    DELETE FROM dbo.S04T_PhieuTraHangKH_ITEM_tmp
    WHERE ID1 IN (SELECT r.ID1 FROM dbo.S04T_PhieuTraHangKH_INFO_tmp r WHERE r.MaKV = @AreaID AND r.MaBan = @TableID);
    DELETE FROM dbo.S04T_PhieuTraHangKH_INFO_tmp WHERE MaKV = @AreaID AND MaBan = @TableID;
    DELETE FROM dbo.S04T_HOADONBAN_INFO_tmp WHERE MaKV = @AreaID AND MaBan = @TableID;
END
GO

IF OBJECT_ID(N'[dbo].[S04S_GhiLogChuyenGopBan]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GhiLogChuyenGopBan];
GO
CREATE PROCEDURE [dbo].[S04S_GhiLogChuyenGopBan]
    @ID1 nvarchar(50), @ID2 nvarchar(50) = NULL,
    @MaBanCu nvarchar(50) = NULL, @KhuVucCu nvarchar(50) = NULL,
    @MaBanMoi nvarchar(50) = NULL, @KhuVucMoi nvarchar(50) = NULL,
    @Loai nvarchar(50) = NULL, @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.S04T_LogChuyenGopBan (ID1, ID2, MaBanCu, KhuVucCu, MaBanMoi, KhuVucMoi, Loai, NgayLap)
    VALUES (@ID1, @ID2, @MaBanCu, @KhuVucCu, @MaBanMoi, @KhuVucMoi, @Loai, GETDATE());
END
GO

-- The cashier's quick report of a day (S04F_HoaDonBan.btnF8, rptGetReport_Fast): @Type 0 one row of
-- the day's paid table-service bills of the cashier @NVThuNgan (all cashiers when empty): bills,
-- guests, goods, discount, service charge, tax, total, cash and other payments, returns and the
-- bills still open; @Type 1 the paid bills themselves.
IF OBJECT_ID(N'[dbo].[CF01S_GetReport_Fast]') IS NOT NULL DROP PROCEDURE [dbo].[CF01S_GetReport_Fast];
GO
CREATE PROCEDURE [dbo].[CF01S_GetReport_Fast]
    @Ngay datetime = NULL, @NVThuNgan nvarchar(50) = N'', @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @TuNgay datetime = CAST(CONVERT(nvarchar(10), ISNULL(@Ngay, GETDATE()), 120) AS datetime);
    DECLARE @DenNgay datetime = DATEADD(day, 1, @TuNgay);
    SET @NVThuNgan = ISNULL(@NVThuNgan, N'');
    SELECT h.ID1, h.ID2, h.NgayLap, h.MaKH, TenKH = ISNULL(NULLIF(h.TenKH, N''), kh.TenKH_V), h.MaNVLap, h.HinhThuc,
           h.TienHang, h.TienCK, h.TienThue, h.ChiPhi, h.TongTien
    INTO #HD
    FROM dbo.S04T_HOADONBAN_INFO h
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
    WHERE h.Huy = 0 AND h.SiLe = 1 AND h.NgayLap >= @TuNgay AND h.NgayLap < @DenNgay
      AND (@NVThuNgan = N'' OR h.MaNVLap = @NVThuNgan);
    IF @Type = 1
    BEGIN
        SELECT * FROM #HD ORDER BY NgayLap, ID2;
        RETURN;
    END
    SELECT Ngay = @TuNgay, NVThuNgan = @NVThuNgan,
           SoHoaDon = (SELECT COUNT(*) FROM #HD),
           TienHang = ISNULL((SELECT SUM(ISNULL(TienHang, 0)) FROM #HD), 0),
           TienCK = ISNULL((SELECT SUM(ISNULL(TienCK, 0)) FROM #HD), 0),
           TienThue = ISNULL((SELECT SUM(ISNULL(TienThue, 0)) FROM #HD), 0),
           ChiPhi = ISNULL((SELECT SUM(ISNULL(ChiPhi, 0)) FROM #HD), 0),
           TongTien = ISNULL((SELECT SUM(ISNULL(TongTien, 0)) FROM #HD), 0),
           TienMat = ISNULL((SELECT SUM(ISNULL(TongTien, 0)) FROM #HD WHERE ISNULL(HinhThuc, N'TM') IN (N'', N'TM')), 0),
           TienKhac = ISNULL((SELECT SUM(ISNULL(TongTien, 0)) FROM #HD WHERE ISNULL(HinhThuc, N'TM') NOT IN (N'', N'TM')), 0),
           TienTraHang = ISNULL((SELECT SUM(ISNULL(r.TongTien, 0)) FROM dbo.S04T_PhieuTraHangKH_INFO r
                                 WHERE r.Huy = 0 AND r.ID1 IN (SELECT ID1 FROM #HD)), 0),
           SoBanDangMo = (SELECT COUNT(*) FROM dbo.S04T_HOADONBAN_INFO_tmp t WHERE ISNULL(t.Huy, 0) = 0),
           TienBanDangMo = ISNULL((SELECT SUM(ISNULL(t.TongTien, 0)) FROM dbo.S04T_HOADONBAN_INFO_tmp t WHERE ISNULL(t.Huy, 0) = 0), 0);
END
GO

-- Booking calendar of the hotel build (BillBaoCao.GetCalendar): the rooms / tables taken, i.e. the
-- open draft bills opened up to @DenNgay, with their area, guest, guests count and amount so far.
IF OBJECT_ID(N'[dbo].[Calendar_DatPhong]') IS NOT NULL DROP PROCEDURE [dbo].[Calendar_DatPhong];
GO
CREATE PROCEDURE [dbo].[Calendar_DatPhong]
    @DenNgay datetime = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @DenNgay = DATEADD(day, 1, CAST(CONVERT(nvarchar(10), ISNULL(@DenNgay, GETDATE()), 120) AS datetime));
    SELECT t.MaKV, t.AreaName, t.MaBan, t.ID1, t.ID2,
           NgayDen = ISNULL(t.NgayLap, t.NgayHT), GioDen = t.Field5, t.MaKH, TenKH = ISNULL(NULLIF(t.TenKH, N''), kh.TenKH_V),
           t.SoKhachHang, t.TrangThai, t.TongTien, t.TamUng, t.GhiChu
    FROM dbo.S04T_HOADONBAN_INFO_tmp t
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = t.MaKH
    WHERE ISNULL(t.Huy, 0) = 0 AND ISNULL(t.NgayLap, t.NgayHT) < @DenNgay
    ORDER BY ISNULL(t.NgayLap, t.NgayHT), t.MaKV, t.MaBan;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Price history of an invoice line (LookupLichSuGiaBan on GiaBan, key G): the prices the goods
-- @MaHang (a goods or variant code) was sold at on the invoices of customer @MaKH (all customers
-- when empty), newest first, then its prices in the customer's price list (MaHoaDon = the list).
-- Picking a row writes its GiaBan into the line.
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S04S_GetDonGiaBanFormHDBan]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetDonGiaBanFormHDBan];
GO
CREATE PROCEDURE [dbo].[S04S_GetDonGiaBanFormHDBan]
    @MaKH nvarchar(50) = N'', @MaHang nvarchar(50) = N'', @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SET @MaKH = ISNULL(@MaKH, N''); SET @MaHang = ISNULL(@MaHang, N'');
    SELECT x.MaHang, x.TenHang, x.MaDVT, x.GiaBan, x.MaHoaDon, x.MaPhieu, x.NgayCT, x.ID, x.MaKH
    FROM (
        SELECT TOP (50) i.MaHang,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               i.MaDVT, i.GiaBan, MaHoaDon = a.ID2, MaPhieu = a.ID1, NgayCT = a.NgayLap, ID = i.ID, a.MaKH, Nguon = 0
        FROM dbo.S04T_HOADONBAN_ITEM i
        INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = i.ID1
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        WHERE a.Huy = 0 AND i.Huy = 0 AND ISNULL(i.KhuyenMai, 0) = 0
          AND (@MaKH = N'' OR a.MaKH = @MaKH)
          AND (@MaHang = N'' OR i.MaHang = @MaHang OR i.MaBienThe = @MaHang)
        ORDER BY a.NgayLap DESC, i.ID DESC
        UNION ALL
        SELECT p.MaHang,
               TenHang = CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END,
               p.MaDVT, p.Gia1, b.MaBG, b.TenBG_V, b.TuNgay, p.RowID, @MaKH, 1
        FROM dbo.S00T_DMGiaBan_Item p
        INNER JOIN dbo.S00T_DMGiaBan_Info b ON b.MaBG = p.MaBG
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = p.MaHang
        WHERE b.Huy = 0 AND p.Huy = 0 AND @MaHang <> N''
          AND (p.MaHang = @MaHang OR p.MaHangPrimary = @MaHang)
          AND b.MaBG IN (SELECT k.MaBG FROM dbo.S00T_KhachHang k WHERE k.MaKH = @MaKH)
    ) x
    ORDER BY x.Nguon, x.NgayCT DESC, x.ID DESC;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Quantities of sales order lines: ordered (SoLuong / CW / M2), invoiced (HDB: sales invoice lines
-- made from the line, IDItemReft = the line of the order in ID1Ref, or without it the same goods of
-- an invoice whose line or header ID1Ref is the order), still to invoice (CL), ordered from suppliers (DHM: purchase order
-- lines) and bought (HDM: purchase invoice lines, linked the same way), still to buy (HDMCL).
-- Read by SyncSLDonHangBan (RowSLDonHangBan) and through S04F_SL_DonHangBan.
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S04V_SL_DonHangBan]') IS NOT NULL DROP VIEW [dbo].[S04V_SL_DonHangBan];
GO
CREATE VIEW [dbo].[S04V_SL_DonHangBan] AS
SELECT y.ID, y.ID1, y.ID2, y.MaKH, y.TenHD, y.MaHang, y.MaBienThe, y.SoLuong, y.SoLuongCW, y.SoLuongM2,
       y.SoLuongHDB, y.SoLuongCWHDB, y.SoLuongM2HDB,
       SoLuongCL = y.SoLuong - y.SoLuongHDB, SoLuongCWCL = y.SoLuongCW - y.SoLuongCWHDB, SoLuongM2CL = y.SoLuongM2 - y.SoLuongM2HDB,
       y.SoLuongDHM, y.SoLuongCWDHM, y.SoLuongM2DHM, y.SoLuongHDM, y.SoLuongCWHDM,
       SoLuongHDMCL = y.SoLuong - y.SoLuongHDM, SoLuongCWHDMCL = y.SoLuongCW - y.SoLuongCWHDM
FROM (
    SELECT d.ID, d.ID1, o.ID2, o.MaKH,
           TenHD = ISNULL(o.ID2, N'') + N' - ' + ISNULL(NULLIF(o.TenKH, N''), ISNULL(kh.TenKH_V, N'')),
           d.MaHang, MaBienThe = ISNULL(NULLIF(d.MaBienThe, N''), d.MaHang),
           SoLuong = ISNULL(d.SoLuong, 0), SoLuongCW = ISNULL(d.SoLuongCW, 0), SoLuongM2 = ISNULL(d.SoLuongM2, 0),
           SoLuongHDB = ISNULL((SELECT SUM(b.SoLuong) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                WHERE a.Huy = 0 AND b.Huy = 0 AND ((b.IDItemReft = d.ID AND ISNULL(NULLIF(b.ID1Ref, N''), o.ID1) = o.ID1) OR (b.IDItemReft IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
           SoLuongCWHDB = ISNULL((SELECT SUM(b.SoLuongCW) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                WHERE a.Huy = 0 AND b.Huy = 0 AND ((b.IDItemReft = d.ID AND ISNULL(NULLIF(b.ID1Ref, N''), o.ID1) = o.ID1) OR (b.IDItemReft IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
           SoLuongM2HDB = ISNULL((SELECT SUM(b.SoLuongM2) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                WHERE a.Huy = 0 AND b.Huy = 0 AND ((b.IDItemReft = d.ID AND ISNULL(NULLIF(b.ID1Ref, N''), o.ID1) = o.ID1) OR (b.IDItemReft IS NULL AND b.MaHang = d.MaHang AND (b.ID1Ref = o.ID1 OR a.ID1Ref = o.ID1)))), 0),
           SoLuongDHM = ISNULL((SELECT SUM(m.SoLuong) FROM dbo.S03T_DonDatHangMua_ITEM m INNER JOIN dbo.S03T_DonDatHangMua_INFO mi ON mi.ID1 = m.ID1
                                WHERE mi.Huy = 0 AND m.Huy = 0 AND ((m.IDItemReft = d.ID AND ISNULL(NULLIF(m.ID1Ref, N''), o.ID1) = o.ID1) OR (m.IDItemReft IS NULL AND m.MaHang = d.MaHang AND m.ID1Ref = o.ID1))), 0),
           SoLuongCWDHM = ISNULL((SELECT SUM(m.SoLuongCW) FROM dbo.S03T_DonDatHangMua_ITEM m INNER JOIN dbo.S03T_DonDatHangMua_INFO mi ON mi.ID1 = m.ID1
                                WHERE mi.Huy = 0 AND m.Huy = 0 AND ((m.IDItemReft = d.ID AND ISNULL(NULLIF(m.ID1Ref, N''), o.ID1) = o.ID1) OR (m.IDItemReft IS NULL AND m.MaHang = d.MaHang AND m.ID1Ref = o.ID1))), 0),
           SoLuongM2DHM = ISNULL((SELECT SUM(m.SoLuongM2) FROM dbo.S03T_DonDatHangMua_ITEM m INNER JOIN dbo.S03T_DonDatHangMua_INFO mi ON mi.ID1 = m.ID1
                                WHERE mi.Huy = 0 AND m.Huy = 0 AND ((m.IDItemReft = d.ID AND ISNULL(NULLIF(m.ID1Ref, N''), o.ID1) = o.ID1) OR (m.IDItemReft IS NULL AND m.MaHang = d.MaHang AND m.ID1Ref = o.ID1))), 0),
           SoLuongHDM = ISNULL((SELECT SUM(m.SoLuong) FROM dbo.S03T_HoaDonMua_ITEM m INNER JOIN dbo.S03T_HoaDonMua_INFO mi ON mi.ID1 = m.ID1
                                WHERE mi.Huy = 0 AND m.Huy = 0 AND ((m.IDItemReft = d.ID AND ISNULL(NULLIF(m.ID1Ref, N''), o.ID1) = o.ID1) OR (m.IDItemReft IS NULL AND m.MaHang = d.MaHang AND m.ID1Ref = o.ID1))), 0),
           SoLuongCWHDM = ISNULL((SELECT SUM(m.SoLuongCW) FROM dbo.S03T_HoaDonMua_ITEM m INNER JOIN dbo.S03T_HoaDonMua_INFO mi ON mi.ID1 = m.ID1
                                WHERE mi.Huy = 0 AND m.Huy = 0 AND ((m.IDItemReft = d.ID AND ISNULL(NULLIF(m.ID1Ref, N''), o.ID1) = o.ID1) OR (m.IDItemReft IS NULL AND m.MaHang = d.MaHang AND m.ID1Ref = o.ID1))), 0)
    FROM dbo.S04T_DonDatHangBan_ITEM d
    INNER JOIN dbo.S04T_DonDatHangBan_INFO o ON o.ID1 = d.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = o.MaKH
    WHERE o.Huy = 0 AND d.Huy = 0
) y;
GO

-- The lines of one order (@ID1; every order when empty) of customer @MaKH and goods @MaHang
-- (empty = all), as S03F_HoaDonMuaHang's search of sales orders reads them.
IF OBJECT_ID(N'[dbo].[S04F_SL_DonHangBan]') IS NOT NULL DROP FUNCTION [dbo].[S04F_SL_DonHangBan];
GO
CREATE FUNCTION [dbo].[S04F_SL_DonHangBan] (@MaKH nvarchar(50), @MaHang nvarchar(50), @ID1 nvarchar(50))
RETURNS TABLE
AS
RETURN (SELECT v.* FROM dbo.S04V_SL_DonHangBan v
    WHERE (ISNULL(@ID1, N'') = N'' OR v.ID1 = @ID1)
      AND (ISNULL(@MaKH, N'') = N'' OR v.MaKH = @MaKH)
      AND (ISNULL(@MaHang, N'') = N'' OR v.MaHang = @MaHang OR v.MaBienThe = @MaHang))
GO

-- Open sales orders to make an invoice from (S04F_HoaDonBanSi.btnTimHD: @Type 0, orders with lines
-- still to invoice) or a purchase invoice from (S03F_HoaDonMuaHang.btnTimDHB: @Type 4, lines still
-- to buy), dated in the period, of customer @MaKH, created by @NVLapPhieu, sold by @NVKD, having
-- goods @MaHang; the order list's columns with the open quantity.
IF OBJECT_ID(N'[dbo].[S04S_GetList_DDHBan]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetList_DDHBan];
GO
CREATE PROCEDURE [dbo].[S04S_GetList_DDHBan]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NVLapPhieu nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @Type int = 0,
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SET @MaKH = ISNULL(@MaKH, N''); SET @NVLapPhieu = ISNULL(@NVLapPhieu, N''); SET @NVKD = ISNULL(@NVKD, N'');
    SET @MaHang = ISNULL(@MaHang, N''); SET @Type = ISNULL(@Type, 0);
    SELECT v.ID1, SoLuongDat = SUM(v.SoLuong),
           SoLuongCL = SUM(CASE WHEN @Type = 4 THEN CASE WHEN v.SoLuongHDMCL > 0 THEN v.SoLuongHDMCL ELSE 0 END
                                ELSE CASE WHEN v.SoLuongCL > 0 THEN v.SoLuongCL ELSE 0 END END)
    INTO #CL
    FROM dbo.S04V_SL_DonHangBan v
    WHERE (@MaHang = N'' OR v.MaHang = @MaHang OR v.MaBienThe = @MaHang)
    GROUP BY v.ID1;
    SELECT a.*, TenKH_V = kh.TenKH_V, TenNVLap = nv.TenKH_V, TenNVKD = kd.TenKH_V,
           c.SoLuongDat, c.SoLuongCL
    FROM dbo.S04T_DonDatHangBan_INFO a
    INNER JOIN #CL c ON c.ID1 = a.ID1
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang kd ON kd.MaKH = a.MaNVKD
    WHERE a.Huy = 0 AND c.SoLuongCL > 0
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND (@MaKH = N'' OR a.MaKH = @MaKH)
      AND (@NVLapPhieu = N'' OR a.MaNVLap = @NVLapPhieu)
      AND (@NVKD = N'' OR a.MaNVKD = @NVKD)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
    DROP TABLE #CL;
END
GO

-- Splitting an order (S04F_DonDatHangBan.TachDonHangBan): the lines of order(s) @ID1 (';' list)
-- with what is still to invoice, as lines of the new order (amounts at the remaining quantity; DonGia
-- is the price that the order screen's line formulas read).
IF OBJECT_ID(N'[dbo].[S04S_TachDonHangBan_Item]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_TachDonHangBan_Item];
GO
CREATE PROCEDURE [dbo].[S04S_TachDonHangBan_Item]
    @ID1 nvarchar(max), @lang nvarchar(5) = N'v', @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @List nvarchar(max) = N';' + REPLACE(ISNULL(@ID1, N''), N' ', N'') + N';';
    SELECT d.RowOrder, d.MaHang, d.MaBienThe, d.TenHang2,
           TenHang = COALESCE(NULLIF(d.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, d.MaDVT, d.MaKho,
           SoLuong = v.SoLuongCL, SoLuongCW = v.SoLuongCWCL,
           d.DonGia, d.GiaBan, TienHang = v.SoLuongCL * ISNULL(d.GiaBan, 0),
           d.CK, TienCK = v.SoLuongCL * ISNULL(d.GiaBan, 0) * ISNULL(d.CK, 0) / 100,
           d.CK2, d.TyLeVAT, d.KhuyenMai, d.NgayGiaoHang, d.GhiChu,
           ID1Ref = d.ID1, ID2Ref = v.ID2, IDItemReft = d.ID
    FROM dbo.S04T_DonDatHangBan_ITEM d
    INNER JOIN dbo.S04V_SL_DonHangBan v ON v.ID = d.ID
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = d.MaHang
    WHERE CHARINDEX(N';' + d.ID1 + N';', @List) > 0 AND v.SoLuongCL > 0
    ORDER BY d.ID1, ISNULL(d.RowOrder, 2147483647), d.ID;
END
GO

-- Delivery status of sales orders (HoaDonSiGhiSoQueue, after an invoice is posted): per order of
-- the ';' list, CGH nothing invoiced yet, GMP part of it, DGH all of it.
IF OBJECT_ID(N'[dbo].[S04U_CapNhatTrangThaiGH_DonHangBan]') IS NOT NULL DROP PROCEDURE [dbo].[S04U_CapNhatTrangThaiGH_DonHangBan];
GO
CREATE PROCEDURE [dbo].[S04U_CapNhatTrangThaiGH_DonHangBan]
    @ID1List nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @List nvarchar(max) = N';' + REPLACE(ISNULL(@ID1List, N''), N' ', N'') + N';';
    SELECT v.ID1, SoLuong = SUM(v.SoLuong), SoLuongHDB = SUM(CASE WHEN v.SoLuongHDB > v.SoLuong THEN v.SoLuong ELSE v.SoLuongHDB END)
    INTO #T
    FROM dbo.S04V_SL_DonHangBan v
    WHERE CHARINDEX(N';' + v.ID1 + N';', @List) > 0
    GROUP BY v.ID1;
    UPDATE dbo.S04T_DonDatHangBan_INFO
    SET TrangThaiGH = (SELECT CASE WHEN t.SoLuongHDB <= 0 THEN N'CGH' WHEN t.SoLuongHDB >= t.SoLuong THEN N'DGH' ELSE N'GMP' END
                       FROM #T t WHERE t.ID1 = S04T_DonDatHangBan_INFO.ID1)
    WHERE ID1 IN (SELECT ID1 FROM #T);
    DROP TABLE #T;
END
GO

-- Purchase status of sales orders (PosBanHangs.CapNhatTrangThaiMH_DonHangBan, after a purchase
-- invoice or the order is saved): CMH nothing bought yet, MMP part of it, DMH all of it.
IF OBJECT_ID(N'[dbo].[S04U_CapNhatTrangThaiMH_DonHangBan]') IS NOT NULL DROP PROCEDURE [dbo].[S04U_CapNhatTrangThaiMH_DonHangBan];
GO
CREATE PROCEDURE [dbo].[S04U_CapNhatTrangThaiMH_DonHangBan]
    @ID1List nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @List nvarchar(max) = N';' + REPLACE(ISNULL(@ID1List, N''), N' ', N'') + N';';
    SELECT v.ID1, SoLuong = SUM(v.SoLuong), SoLuongHDM = SUM(CASE WHEN v.SoLuongHDM > v.SoLuong THEN v.SoLuong ELSE v.SoLuongHDM END)
    INTO #T
    FROM dbo.S04V_SL_DonHangBan v
    WHERE CHARINDEX(N';' + v.ID1 + N';', @List) > 0
    GROUP BY v.ID1;
    UPDATE dbo.S04T_DonDatHangBan_INFO
    SET TrangThaiMH = (SELECT CASE WHEN t.SoLuongHDM <= 0 THEN N'CMH' WHEN t.SoLuongHDM >= t.SoLuong THEN N'DMH' ELSE N'MMP' END
                       FROM #T t WHERE t.ID1 = S04T_DonDatHangBan_INFO.ID1)
    WHERE ID1 IN (SELECT ID1 FROM #T);
    DROP TABLE #T;
END
GO

-- Closing purchase orders (PosMuaHangs.AP_CloseOrder, ';' list): who closed them and when; the
-- closed orders come back.
IF OBJECT_ID(N'[dbo].[AP_CloseOrder]') IS NOT NULL DROP PROCEDURE [dbo].[AP_CloseOrder];
GO
CREATE PROCEDURE [dbo].[AP_CloseOrder]
    @ID1 nvarchar(max), @User nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @List nvarchar(max) = N';' + REPLACE(ISNULL(@ID1, N''), N' ', N'') + N';';
    UPDATE dbo.S03T_DonDatHangMua_INFO
    SET NgayDong = GETDATE(), UserDong = @User, NguoiSua = @User, NgaySua = GETDATE()
    WHERE CHARINDEX(N';' + ID1 + N';', @List) > 0 AND Huy = 0 AND NgayDong IS NULL;
    SELECT ID1, ID2, NgayDong, UserDong FROM dbo.S03T_DonDatHangMua_INFO WHERE CHARINDEX(N';' + ID1 + N';', @List) > 0;
END
GO

-- Goods received for processing that a processing invoice is made from (S04F_HoaDonBanSi
-- .btnTimPhieuNhap, grouped by receipt ID2Ref): the lines of stock receipts (LoaiNX 0) of customer
-- @MaKH dated in the period, with what is not yet on an invoice (SoLuongCL; invoice lines made from
-- a receipt line carry it in IDItemReft and the receipt in ID1Ref), priced from the customer's
-- price list.
IF OBJECT_ID(N'[dbo].[S04S_TaoHDS_PNK]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_TaoHDS_PNK];
GO
CREATE PROCEDURE [dbo].[S04S_TaoHDS_PNK]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @ID1 nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @type int = 0,
    @MaHang nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SET @ID1 = ISNULL(@ID1, N''); SET @MaKH = ISNULL(@MaKH, N''); SET @MaHang = ISNULL(@MaHang, N'');
    SELECT x.*, SoLuongCL = x.SoLuongNhap - x.SoLuongHD, TienHang = (x.SoLuongNhap - x.SoLuongHD) * x.GiaBan,
           ThanhTien = (x.SoLuongNhap - x.SoLuongHD) * x.GiaBan
    FROM (
        SELECT ID1Ref = p.ID1, ID2Ref = p.ID2, IDItemReft = i.ID, p.NgayLap, p.MaKH, TenKH = kh.TenKH_V,
               i.MaHang, MaBienThe = ISNULL(NULLIF(i.MaBienThe, N''), i.MaHang), i.TenHang2,
               TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
               DVT = h.DVT, i.MaDVT, MaKho = ISNULL(NULLIF(i.MaKho, N''), p.KhoNhap), i.MaDVTCW, i.HSQDCW, i.SoLuongCW,
               i.SoLot, i.IdLot, i.HanDung, i.GhiChu,
               SoLuongNhap = ISNULL(i.SoLuong, 0),
               SoLuongHD = ISNULL((SELECT SUM(b.SoLuong) FROM dbo.S04T_HOADONBAN_ITEM b INNER JOIN dbo.S04T_HOADONBAN_INFO a ON a.ID1 = b.ID1
                                   WHERE a.Huy = 0 AND b.Huy = 0 AND b.IDItemReft = i.ID AND ISNULL(NULLIF(b.ID1Ref, N''), a.ID1Ref) = p.ID1), 0),
               GiaBan = ISNULL((SELECT TOP (1) g.Gia1 FROM dbo.S00T_DMGiaBan_Item g
                                WHERE g.MaBG = kh.MaBG AND g.Huy = 0 AND g.MaHang = i.MaHang AND (g.MaDVT = i.MaDVT OR i.MaDVT IS NULL)), 0)
        FROM dbo.S01T_PhieuNXCKho_ITEM i
        INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = p.MaKH
        LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
        WHERE p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX = 0 AND ISNULL(p.MaKH, N'') <> N''
          AND p.NgayLap >= @TuNgay AND p.NgayLap < DATEADD(day, 1, @DenNgay)
          AND (@MaKH = N'' OR p.MaKH = @MaKH)
          AND (@ID1 = N'' OR p.ID1 = @ID1 OR p.ID2 LIKE N'%' + @ID1 + N'%')
          AND (@MaHang = N'' OR i.MaHang = @MaHang OR i.MaBienThe = @MaHang)
    ) x
    WHERE x.SoLuongNhap - x.SoLuongHD > 0
    ORDER BY x.NgayLap, x.ID2Ref, x.IDItemReft;
END
GO

-- Receivable of a sales invoice (PosBanHangs.UpdateCongNoPhaiThu_HDS, after receipts, offsets,
-- customer returns and edits): its ledger row S10T_CongNoCT_PhaiThu gets TienDaTra = receipt lines
-- settling it (S05T_ThuChiTien_CN.MaHD) + offsets against it (S05T_ThuChiTien_CTDC) + lines returned
-- from it (ID1Ref / MaHDBan), TienConNo = TongThanhToan - TienDaTra, HetNo when nothing is left.
-- With nothing paid the row is left as posted unless @CapNhatKhiBang0 = 1.
IF OBJECT_ID(N'[dbo].[S04S_UpdateCongNo_PhaiThu_HDS]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_UpdateCongNo_PhaiThu_HDS];
GO
CREATE PROCEDURE [dbo].[S04S_UpdateCongNo_PhaiThu_HDS]
    @ID1 nvarchar(50), @CapNhatKhiBang0 bit = 0
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @DaTra decimal(18,4) =
        ISNULL((SELECT SUM(ISNULL(c.TienTT, 0)) FROM dbo.S05T_ThuChiTien_CN c INNER JOIN dbo.S05T_ThuChiTien t ON t.ID1 = c.ID1
                WHERE c.MaHD = @ID1 AND c.Huy = 0 AND t.Huy = 0 AND t.ThuChi = N'Thu'), 0)
      + ISNULL((SELECT SUM(ISNULL(d.TienDaCanTru, 0)) FROM dbo.S05T_ThuChiTien_CTDC d
                WHERE d.ID1HD = @ID1 AND ISNULL(d.TrangThai, 0) >= 0), 0)
      + ISNULL((SELECT SUM(ISNULL(r.ThanhTien, 0)) FROM dbo.S04T_PhieuTraHangKH_ITEM r INNER JOIN dbo.S04T_PhieuTraHangKH_INFO p ON p.ID1 = r.ID1
                WHERE p.Huy = 0 AND r.Huy = 0 AND COALESCE(NULLIF(r.ID1Ref, N''), r.MaHDBan) = @ID1), 0);
    IF @DaTra = 0 AND ISNULL(@CapNhatKhiBang0, 0) = 0 RETURN;
    UPDATE dbo.S10T_CongNoCT_PhaiThu
    SET TienDaTra = @DaTra,
        TienConNo = ISNULL(TongThanhToan, 0) - @DaTra,
        HetNo = CASE WHEN ISNULL(TongThanhToan, 0) - @DaTra <= 0 THEN 1 ELSE 0 END
    WHERE ID1 = @ID1;
END
GO

-- Deposits of a sales order (S05F_PhieuThuTien_TTH.AfterSave for a deposit receipt, @LoaiPhieu
-- 'TTH'): the order's TienCoc becomes the total of the deposit receipts made for it.
IF OBJECT_ID(N'[dbo].[S04S_UpdateTong_Info]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_UpdateTong_Info];
GO
CREATE PROCEDURE [dbo].[S04S_UpdateTong_Info]
    @ID1 nvarchar(50), @LoaiPhieu nvarchar(50) = N'TTH', @UserID nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE dbo.S04T_DonDatHangBan_INFO
    SET TienCoc = ISNULL((SELECT SUM(ISNULL(t.TongTien, 0)) FROM dbo.S05T_ThuChiTien t
                          WHERE t.Huy = 0 AND t.ThuChi = N'Thu' AND t.LaThuCoc = 1
                            AND (t.ID1Ref = @ID1 OR t.ID1DHB = @ID1)), 0),
        NguoiSua = ISNULL(@UserID, NguoiSua), NgaySua = GETDATE()
    WHERE ID1 = @ID1;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Customer returns (TraHangKhEntity, PosBanHang.GetItemKHTraHang, the return preview): the slip
-- with the customer's and staff names, and its lines with goods, unit and warehouse names. Lines
-- keep the price GiaBan, the promotion flag and STTien that the return screen writes.
-- ---------------------------------------------------------------------------------------------
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_PhieuTraHangKH_ITEM') AND name = N'GiaBan')
    ALTER TABLE dbo.S04T_PhieuTraHangKH_ITEM ADD GiaBan decimal(18,4) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_PhieuTraHangKH_ITEM') AND name = N'KhuyenMai')
    ALTER TABLE dbo.S04T_PhieuTraHangKH_ITEM ADD KhuyenMai bit NOT NULL DEFAULT ((0));
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S04T_PhieuTraHangKH_ITEM') AND name = N'STTien')
    ALTER TABLE dbo.S04T_PhieuTraHangKH_ITEM ADD STTien bit NOT NULL DEFAULT ((0));
GO

IF OBJECT_ID(N'[dbo].[S04S_GetKHTraHangInfo]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetKHTraHangInfo];
GO
CREATE PROCEDURE [dbo].[S04S_GetKHTraHangInfo]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT r.*, TenKH = kh.TenKH_V, TenKH_V = kh.TenKH_V, TenNVLap = nv.TenKH_V, TenNVKD = kd.TenKH_V,
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S04T_PhieuTraHangKH_INFO r
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = r.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = r.MaNVLap
    LEFT JOIN dbo.S00T_KhachHang kd ON kd.MaKH = r.MaNVKD
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = r.MaKho
    WHERE r.ID1 = @ID1;
END
GO

-- @type 0 = lines not cancelled, otherwise all lines.
IF OBJECT_ID(N'[dbo].[S04S_GetKHTraHangItem]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_GetKHTraHangItem];
GO
CREATE PROCEDURE [dbo].[S04S_GetKHTraHangItem]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v', @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    SELECT i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT),
           TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END
    FROM dbo.S04T_PhieuTraHangKH_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = i.MaKho
    WHERE i.ID1 = @ID1 AND (ISNULL(@type, 0) <> 0 OR i.Huy = 0)
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO

-- ---------------------------------------------------------------------------------------------
-- Retail print (rptHoaDonBanLe: tables Info and Item): @Type 0 the invoice header with the
-- customer's, cashier's and warehouse names and the payment method's name (PmtMethodID only when
-- paid online: the print shows it as the online payment), @Type 1 its lines with goods and unit
-- names and their row number.
-- ---------------------------------------------------------------------------------------------
IF OBJECT_ID(N'[dbo].[S04S_PrintHoaDonBanLe]') IS NOT NULL DROP PROCEDURE [dbo].[S04S_PrintHoaDonBanLe];
GO
CREATE PROCEDURE [dbo].[S04S_PrintHoaDonBanLe]
    @ID1 nvarchar(50), @lang nvarchar(5) = N'v', @Type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    IF ISNULL(@Type, 0) = 0
    BEGIN
        SELECT h.*, TenKH_V = kh.TenKH_V, TenKHIn = ISNULL(NULLIF(h.TenKH, N''), kh.TenKH_V),
               DiaChiKH = ISNULL(NULLIF(h.DiaChi, N''), kh.DiaChi), DienThoaiKH = ISNULL(NULLIF(h.DienThoai, N''), kh.DienThoai),
               kh.MST, TenNVLap = nv.TenKH_V,
               TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
               PmtMethodID = CASE WHEN h.ThanhToanOnline = 1 THEN h.HinhThuc END, TenHinhThuc = tt.Ten_V,
               SoLuong = ISNULL((SELECT SUM(i.SoLuong) FROM dbo.S04T_HOADONBAN_ITEM i WHERE i.ID1 = h.ID1 AND i.Huy = 0), 0)
        FROM dbo.S04T_HOADONBAN_INFO h
        LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = h.MaKH
        LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = h.MaNVLap
        LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = h.MaKho
        LEFT JOIN dbo.S00T_HinhThucTT tt ON tt.Ma = h.HinhThuc
        WHERE h.ID1 = @ID1;
        RETURN;
    END
    SELECT STT = (SELECT COUNT(*) FROM dbo.S04T_HOADONBAN_ITEM j
                  WHERE j.ID1 = i.ID1 AND j.Huy = 0
                    AND (ISNULL(j.RowOrder, 2147483647) < ISNULL(i.RowOrder, 2147483647)
                         OR (ISNULL(j.RowOrder, 2147483647) = ISNULL(i.RowOrder, 2147483647) AND j.ID <= i.ID))),
           i.*,
           TenHang = COALESCE(NULLIF(i.TenHang2, N''), CASE WHEN @lang = N'e' THEN ISNULL(h.TenHang_E, h.TenHang_V) ELSE h.TenHang_V END),
           DVT = h.DVT, TenDVT = ISNULL(d.TenDVT, i.MaDVT)
    FROM dbo.S04T_HOADONBAN_ITEM i
    LEFT JOIN dbo.S00T_HangHoa h ON h.MaHang = i.MaHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = i.MaDVT
    WHERE i.ID1 = @ID1 AND i.Huy = 0
    ORDER BY ISNULL(i.RowOrder, 2147483647), i.ID;
END
GO
