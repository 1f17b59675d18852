-- System objects that the program's system jobs call:
--  * sys_Acl (rights per group / user, form or grid, control or column: HeThongFuncs, PermissionFactory,
--    GridViewSetting), sys_AclForm (the controls of each form with their captions: PermissionFactory,
--    PermissionChecker, MainUtil, UISetting), sys_AclModule (items hidden or shared per module: ScreenItem),
--    sys_SyncFromAclForm (UISetting.SaveFormSetting: the captions saved in sys_AclForm go to sys_I18n).
--  * sys_GridView: saved grid layouts (GridViewSetting, FrmGridViewSetting, HeThongFuncs).
--  * sys_Attachment: attached files (AttachmentFactory; AttachmentInfo's columns).
--  * sys_CheckStateEdit: is a voucher being edited by another user (DataUtil.CheckStateEdit over
--    S00T_StateEdit, which ChungTuEditLock writes).
--  * Company_Info (DbFuncs.FetchCompanyInfo: the company's row for the e-mailed reports),
--    GetCodeNameBP_User (AllReportLookups: the departments a user may see), S_GhiLog_ThanhLyDL (the
--    purge's and the restore's log), SYS_LoaiNhatKyHT and sys_GetThongTinHeThong (NhatKyHeThong: the
--    activity log by kind), sys_Migration_Control (FlatSettingMenuStrip: registers a form's controls).
--  * CRM_CongViec: work assigned on a document (DMChung "S04S_PhanCongViec", PosCrmTaskWidget, PosTaskWidget).

IF OBJECT_ID(N'[dbo].[sys_Acl]') IS NULL
CREATE TABLE [dbo].[sys_Acl] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GroupID] int NULL,
    [UserID] nvarchar(50) NULL,
    [ModuleID] int NULL,
    [FormName] nvarchar(250) NULL,
    [ControlName] nvarchar(250) NULL,
    [ControlCaption] nvarchar(500) NULL,
    [AclType] int NULL,
    [IsEnabled] bit NOT NULL DEFAULT ((1)),
    [IsSystem] bit NOT NULL DEFAULT ((0)),
    [IsVisible] bit NOT NULL DEFAULT ((1)),
    [Mask] int NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[sys_AclForm]') IS NULL
CREATE TABLE [dbo].[sys_AclForm] (
    [FormID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ModuleID] bigint NULL,
    [FormName] nvarchar(250) NULL,
    [ControlName] nvarchar(250) NULL,
    [ControlCaption] nvarchar(500) NULL,
    [FormType] nvarchar(50) NULL,
    [LabelWidth] int NULL,
    [ParentID] nvarchar(250) NULL
);
GO

-- IsHide 1: the item ModuleName is hidden on the screen of ParentModule; otherwise it is also shown on
-- the screens of ParentModule / ParentModule2.
IF OBJECT_ID(N'[dbo].[sys_AclModule]') IS NULL
CREATE TABLE [dbo].[sys_AclModule] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ModuleName] nvarchar(250) NULL,
    [ParentModule] nvarchar(250) NULL,
    [ParentModule2] nvarchar(250) NULL,
    [IsHide] int NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_GridView]') IS NULL
CREATE TABLE [dbo].[sys_GridView] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GridViewName] nvarchar(250) NOT NULL,
    [ColName] nvarchar(250) NOT NULL,
    [TenViet] nvarchar(500) NULL,
    [TenAnh] nvarchar(500) NULL,
    [ColSize] int NULL,
    [Visible] bit NOT NULL DEFAULT ((1)),
    [AllowEdit] bit NOT NULL DEFAULT ((1)),
    [NotNull] bit NOT NULL DEFAULT ((0)),
    [Format] nvarchar(100) NULL,
    [DisplayIndex] int NULL,
    [KieuDL] nvarchar(50) NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_Attachment]') IS NULL
CREATE TABLE [dbo].[sys_Attachment] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(100) NULL,
    [ID2] nvarchar(100) NULL,
    [FileName] nvarchar(500) NULL,
    [RelativePath] nvarchar(1000) NULL,
    [AbsolutePath] nvarchar(1000) NULL,
    [Status] int NULL,
    [CreatedDate] datetime NULL
);
GO

IF OBJECT_ID(N'[dbo].[CRM_CongViec]') IS NULL
CREATE TABLE [dbo].[CRM_CongViec] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [NgayChungTu] datetime NULL,
    [Loai] nvarchar(100) NULL,
    [TenCongViec] nvarchar(500) NULL,
    [MaNVPhuTrach] nvarchar(50) NULL,
    [TenNVPhuTrach] nvarchar(250) NULL,
    [MaNVHoTro] nvarchar(250) NULL,
    [NgayBatDau] datetime NULL,
    [NgayDuKienHT] datetime NULL,
    [NgayHT] datetime NULL,
    [TrangThai] nvarchar(50) NULL,
    [GhiChu] nvarchar(500) NULL,
    [NguoiTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL DEFAULT (getdate())
);
GO

IF OBJECT_ID(N'[dbo].[SYS_LoaiNhatKyHT]') IS NULL
CREATE TABLE [dbo].[SYS_LoaiNhatKyHT] (
    [MaLoai] nvarchar(50) NOT NULL PRIMARY KEY,
    [TenLoai] nvarchar(250) NULL
);
GO
-- The kinds of the activity log: the purge and the restore (S_GhiLog_ThanhLyDL @Type 0 / 1).
IF NOT EXISTS (SELECT 1 FROM dbo.SYS_LoaiNhatKyHT)
    INSERT INTO dbo.SYS_LoaiNhatKyHT (MaLoai, TenLoai) VALUES (N'0', N'Thanh lý dữ liệu'), (N'1', N'Phục hồi dữ liệu');
GO

IF OBJECT_ID(N'[dbo].[sys_NhatKyHeThong]') IS NULL
CREATE TABLE [dbo].[sys_NhatKyHeThong] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiNhatKy] nvarchar(50) NULL,
    [NoiDung] nvarchar(500) NULL,
    [UserID] nvarchar(50) NULL,
    [MayTram] nvarchar(250) NULL,
    [NgayHT] datetime NULL DEFAULT (getdate())
);
GO

IF OBJECT_ID(N'[dbo].[S_GhiLog_ThanhLyDL]') IS NOT NULL DROP PROCEDURE [dbo].[S_GhiLog_ThanhLyDL];
GO
CREATE PROCEDURE [dbo].[S_GhiLog_ThanhLyDL]
    @Type nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    INSERT INTO dbo.sys_NhatKyHeThong (LoaiNhatKy, NoiDung, UserID, MayTram, NgayHT)
    SELECT @Type, ISNULL((SELECT TOP 1 TenLoai FROM dbo.SYS_LoaiNhatKyHT WHERE MaLoai = @Type), @Type),
           SUSER_SNAME(), HOST_NAME(), GETDATE();
END
GO

IF OBJECT_ID(N'[dbo].[sys_GetThongTinHeThong]') IS NOT NULL DROP PROCEDURE [dbo].[sys_GetThongTinHeThong];
GO
CREATE PROCEDURE [dbo].[sys_GetThongTinHeThong]
    @LoaiNhatKy nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SELECT n.ID, n.LoaiNhatKy, l.TenLoai, n.NoiDung, n.UserID, n.MayTram, n.NgayHT
    FROM dbo.sys_NhatKyHeThong n LEFT JOIN dbo.SYS_LoaiNhatKyHT l ON l.MaLoai = n.LoaiNhatKy
    WHERE ISNULL(@LoaiNhatKy, N'') = N'' OR n.LoaiNhatKy = @LoaiNhatKy
    ORDER BY n.NgayHT DESC, n.ID DESC;
END
GO

-- The captions saved in sys_AclForm become the form's captions in sys_I18n (I18nCaption2 for English,
-- 'e' / 'en', I18nCaption otherwise); controls without an I18n row get one.
IF OBJECT_ID(N'[dbo].[sys_SyncFromAclForm]') IS NOT NULL DROP PROCEDURE [dbo].[sys_SyncFromAclForm];
GO
CREATE PROCEDURE [dbo].[sys_SyncFromAclForm]
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @en bit = CASE WHEN @lang IN (N'e', N'en') THEN 1 ELSE 0 END;
    UPDATE i SET I18nCaption = CASE WHEN @en = 1 THEN i.I18nCaption ELSE f.ControlCaption END,
                 I18nCaption2 = CASE WHEN @en = 1 THEN f.ControlCaption ELSE i.I18nCaption2 END
    FROM dbo.sys_I18n i INNER JOIN dbo.sys_AclForm f ON f.FormName = i.I18nForm AND f.ControlName = i.I18nCode
    WHERE ISNULL(f.ControlCaption, N'') <> N'';
    INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption, I18nCaption2)
    SELECT DISTINCT f.FormName, f.ControlName, f.ControlCaption, f.ControlCaption
    FROM dbo.sys_AclForm f
    WHERE ISNULL(f.ControlCaption, N'') <> N'' AND ISNULL(f.FormName, N'') <> N'' AND ISNULL(f.ControlName, N'') <> N''
      AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = f.FormName AND i.I18nCode = f.ControlName);
END
GO

-- A control of a form that has no access row yet gets one (its caption is its name until it is set).
IF OBJECT_ID(N'[dbo].[sys_Migration_Control]') IS NOT NULL DROP PROCEDURE [dbo].[sys_Migration_Control];
GO
CREATE PROCEDURE [dbo].[sys_Migration_Control]
    @FormName nvarchar(250),
    @FormText nvarchar(500) = NULL,
    @MenuName nvarchar(250) = NULL,
    @ControlName nvarchar(250)
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM dbo.sys_AclForm WHERE FormName = @FormName AND ControlName = @FormName)
        INSERT INTO dbo.sys_AclForm (ModuleID, FormName, ControlName, ControlCaption, FormType, ParentID)
        VALUES (0, @FormName, @FormName, ISNULL(NULLIF(@FormText, N''), @FormName), LEFT(@FormName, 3), ISNULL(@MenuName, N''));
    IF NOT EXISTS (SELECT 1 FROM dbo.sys_AclForm WHERE FormName = @FormName AND ControlName = @ControlName)
        INSERT INTO dbo.sys_AclForm (ModuleID, FormName, ControlName, ControlCaption, FormType, ParentID)
        VALUES (0, @FormName, @ControlName, @ControlName, LEFT(@FormName, 3), @FormName);
END
GO

-- @exists = 1 when another user holds the voucher open for editing (a row of S00T_StateEdit).
IF OBJECT_ID(N'[dbo].[sys_CheckStateEdit]') IS NOT NULL DROP PROCEDURE [dbo].[sys_CheckStateEdit];
GO
CREATE PROCEDURE [dbo].[sys_CheckStateEdit]
    @LoaiCT nvarchar(50),
    @ID1 nvarchar(50),
    @ID2 nvarchar(50) = NULL,
    @UserID nvarchar(50),
    @exists bit OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    SET @exists = CASE WHEN EXISTS (SELECT 1 FROM dbo.S00T_StateEdit
                                    WHERE ID1 = @ID1 AND ISNULL(LoaiCT, N'') = ISNULL(@LoaiCT, N'')
                                      AND ISNULL(UserID, N'') <> ISNULL(@UserID, N'')) THEN 1 ELSE 0 END;
END
GO

-- The company's row (CompanyInfo, 0502) with the columns that the e-mailed reports print.
IF OBJECT_ID(N'[dbo].[Company_Info]') IS NOT NULL DROP PROCEDURE [dbo].[Company_Info];
GO
CREATE PROCEDURE [dbo].[Company_Info]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 1 * FROM dbo.CompanyInfo;
END
GO

-- Departments (S00T_BoPhan) that a user may see: every one for a manager (LaQuanLy) or a user without a
-- department, else the user's own department (sys_User.MaCNBP) and those under it (BPCha).
IF OBJECT_ID(N'[dbo].[GetCodeNameBP_User]') IS NOT NULL DROP PROCEDURE [dbo].[GetCodeNameBP_User];
GO
CREATE PROCEDURE [dbo].[GetCodeNameBP_User]
    @user nvarchar(50),
    @lang nvarchar(10) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @bp nvarchar(50), @ql bit;
    SELECT TOP 1 @bp = MaCNBP, @ql = LaQuanLy FROM dbo.sys_User WHERE UserID = @user;
    SELECT Code = b.MaBoPhan, Name = CASE WHEN @lang = N'e' THEN ISNULL(NULLIF(b.TenBoPhan_E, N''), b.TenBoPhan_V) ELSE b.TenBoPhan_V END
    FROM dbo.S00T_BoPhan b
    WHERE ISNULL(@ql, 0) = 1 OR ISNULL(@bp, N'') = N'' OR b.MaBoPhan = @bp OR b.BPCha = @bp
    ORDER BY b.MaBoPhan;
END
GO

-- Posting to the ledgers. sys_GhiSo(@sID1: one ID1 or a list separated by ',' or ';', @MaNVu: the voucher's
-- table 'S01T_PhieuNXCKho_INFO' for stock vouchers, else a sales invoice of S04T_HOADONBAN_INFO such as
-- 'HDBH', @LoaiGS 0 posts, another value takes the posting back). Posting replaces the voucher's earlier
-- rows: the goods ledger S10T_SoHangHoa gets a row per goods line ('Nhap' / 'Xuat'; a transfer both), the
-- general ledger S10T_SoTongHop and the receivable ledger S10T_CongNoCT_PhaiThu the invoice's receivable, an invoice with a VIP card
-- (MaTheVip) its earning on the card: S07T_TheVip_GiaoDich 'PhaiThu' / 'Tang' (SoDiemTang = the total over the card's money per point
-- HeSoQuyDoiDiem, in whole points) added to DiemTichLuy and the total to DoanhSoTichLuy, taken back before posting again or taking
-- the posting back, as the invoice's delete does (BanLeV2DoiDiem.GoDiemTichLuy). TinhTrangGS of an invoice (read by the wholesale
-- posting queue) is 0 once posted, 1 when the posting was taken back.
IF COL_LENGTH(N'dbo.S04T_HOADONBAN_INFO', N'TinhTrangGS') IS NULL
    ALTER TABLE [dbo].[S04T_HOADONBAN_INFO] ADD [TinhTrangGS] int NULL;
GO

IF OBJECT_ID(N'[dbo].[sys_GhiSo]') IS NOT NULL DROP PROCEDURE [dbo].[sys_GhiSo];
GO
CREATE PROCEDURE [dbo].[sys_GhiSo]
    @sID1 nvarchar(max),
    @MaNVu nvarchar(100),
    @LoaiCT nvarchar(50) = NULL,
    @User nvarchar(50) = NULL,
    @LoaiGS nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @ids TABLE (ID1 nvarchar(50) PRIMARY KEY);
    DECLARE @s nvarchar(max) = REPLACE(ISNULL(@sID1, N''), N';', N',') + N',', @p int, @id nvarchar(50);
    WHILE LEN(@s) > 0
    BEGIN
        SET @p = CHARINDEX(N',', @s);
        SET @id = LTRIM(RTRIM(LEFT(@s, @p - 1)));
        IF @id <> N'' AND NOT EXISTS (SELECT 1 FROM @ids WHERE ID1 = @id) INSERT INTO @ids (ID1) VALUES (@id);
        SET @s = SUBSTRING(@s, @p + 1, LEN(@s));
    END

    DELETE FROM dbo.S10T_SoHangHoa WHERE ID1 IN (SELECT ID1 FROM @ids);
    DELETE FROM dbo.S10T_SoTongHop WHERE ID1 IN (SELECT ID1 FROM @ids);

    IF @MaNVu = N'S01T_PhieuNXCKho_INFO'
    BEGIN
        IF ISNULL(@LoaiGS, N'0') <> N'0' RETURN;
        -- Receipts (LoaiNX 0) and the receiving side of a transfer (2).
        INSERT INTO dbo.S10T_SoHangHoa (ID1, ID2, ID1Ref, ID2Ref, LoaiCT, LoaiNX, NgayLap, MaKH, MaKho, ViTriKho, MaCNBP, MaDA,
               MaHopDong, MaBG, MaHang, MaBienThe, DVT, MaDVT, MaDVTCW, SoLuong, SoLuongCW, SLNhap, SLXuat, DonGia, GiaVon,
               TienNhap, TienXuat, TienVon, IdLot, SoLot, HanDung, DienGiai, Huy)
        SELECT p.ID1, p.ID2, ISNULL(i.ID1Ref, p.ID1Ref), ISNULL(i.ID2Ref, p.ID2Ref), p.LoaiCT, N'Nhap', p.NgayLap, p.MaKH,
               CASE WHEN p.LoaiNX = 2 THEN ISNULL(NULLIF(i.MaKhoN, N''), p.KhoNhap) ELSE ISNULL(NULLIF(i.MaKho, N''), p.KhoNhap) END,
               CASE WHEN p.LoaiNX = 2 THEN i.ViTriKhoN ELSE i.ViTriKho END, p.MaCNBP, p.MaDA, p.MaHopDong, p.MaBG,
               i.MaHang, i.MaBienThe, i.MaDVT, i.MaDVT, i.MaDVTCW, i.SoLuong, i.SoLuongCW, i.SoLuong, 0, i.DonGia, i.GiaVon,
               ISNULL(i.ThanhTien, 0), 0, ISNULL(i.SoLuong, 0) * ISNULL(i.GiaVon, 0), i.IdLot, i.SoLot, i.HanDung,
               ISNULL(i.GhiChu, p.GhiChu), 0
        FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
        WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX IN (0, 2);
        -- Issues (LoaiNX 1) and the issuing side of a transfer (2).
        INSERT INTO dbo.S10T_SoHangHoa (ID1, ID2, ID1Ref, ID2Ref, LoaiCT, LoaiNX, NgayLap, MaKH, MaKho, ViTriKho, MaCNBP, MaDA,
               MaHopDong, MaBG, MaHang, MaBienThe, DVT, MaDVT, MaDVTCW, SoLuong, SoLuongCW, SLNhap, SLXuat, DonGia, GiaVon,
               TienNhap, TienXuat, TienVon, IdLot, SoLot, HanDung, DienGiai, Huy)
        SELECT p.ID1, p.ID2, ISNULL(i.ID1Ref, p.ID1Ref), ISNULL(i.ID2Ref, p.ID2Ref), p.LoaiCT, N'Xuat', p.NgayLap, p.MaKH,
               CASE WHEN p.LoaiNX = 2 THEN ISNULL(NULLIF(i.MaKhoX, N''), p.KhoXuat) ELSE ISNULL(NULLIF(i.MaKho, N''), p.KhoXuat) END,
               CASE WHEN p.LoaiNX = 2 THEN i.ViTriKhoX ELSE i.ViTriKho END, p.MaCNBP, p.MaDA, p.MaHopDong, p.MaBG,
               i.MaHang, i.MaBienThe, i.MaDVT, i.MaDVT, i.MaDVTCW, i.SoLuong, i.SoLuongCW, 0, i.SoLuong, i.DonGia, i.GiaVon,
               0, ISNULL(i.ThanhTien, 0), ISNULL(i.SoLuong, 0) * ISNULL(i.GiaVon, 0), i.IdLot, i.SoLot, i.HanDung,
               ISNULL(i.GhiChu, p.GhiChu), 0
        FROM dbo.S01T_PhieuNXCKho_ITEM i INNER JOIN dbo.S01T_PhieuNXCKho_INFO p ON p.ID1 = i.ID1
        WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND p.Huy = 0 AND i.Huy = 0 AND p.LoaiNX IN (1, 2);
        RETURN;
    END

    DELETE FROM dbo.S10T_CongNoCT_PhaiThu WHERE ID1 IN (SELECT ID1 FROM @ids);
    UPDATE v SET DiemTichLuy = ISNULL(v.DiemTichLuy, 0) - d.SoDiem, DiemConLai = ISNULL(v.DiemTichLuy, 0) - d.SoDiem,
        DoanhSoTichLuy = ISNULL(v.DoanhSoTichLuy, 0) - d.SoTien
    FROM dbo.S07T_TheVip v
        JOIN (SELECT MaThe, SoDiem = SUM(ISNULL(SoDiemTang, 0)), SoTien = SUM(ISNULL(TongTien, 0)) FROM dbo.S07T_TheVip_GiaoDich
              WHERE ID1 IN (SELECT ID1 FROM @ids) AND LoaiPhieu = N'PhaiThu' AND ThuocTinh = N'Tang' GROUP BY MaThe) d ON d.MaThe = v.MaThe;
    DELETE FROM dbo.S07T_TheVip_GiaoDich WHERE ID1 IN (SELECT ID1 FROM @ids) AND LoaiPhieu = N'PhaiThu' AND ThuocTinh = N'Tang';
    IF ISNULL(@LoaiGS, N'0') <> N'0'
    BEGIN
        UPDATE dbo.S04T_HOADONBAN_INFO SET TinhTrangGS = 1 WHERE ID1 IN (SELECT ID1 FROM @ids);
        RETURN;
    END
    -- A sales invoice: its goods lines leave the warehouse at their amount, the customer owes the total.
    INSERT INTO dbo.S10T_SoHangHoa (ID1, ID2, ID1Ref, ID2Ref, LoaiCT, LoaiNX, NgayLap, MaKH, MaKho, MaCNBP, MaDA, MaHopDong,
           MaBG, MaHang, MaBienThe, DVT, MaDVT, MaDVTCW, SoLuong, SoLuongCW, SoLuongM2, DoDai, DoRong, DoDay, SLNhap, SLXuat,
           Gia, DonGia, GiaVon, TienHang, TienNhap, TienXuat, TienVon, IdLot, SoLot, HanDung, DienGiai, CK, Huy)
    SELECT p.ID1, p.ID2, ISNULL(i.ID1Ref, p.ID1Ref), ISNULL(i.ID2Ref, p.ID2Ref), ISNULL(p.LoaiCT, @LoaiCT), N'Xuat', p.NgayLap,
           p.MaKH, ISNULL(NULLIF(i.MaKho, N''), p.MaKho), p.MaCNBP, p.MaDa, p.MaHopDong, p.MaBG, i.MaHang, i.MaBienThe,
           i.MaDVT, i.MaDVT, i.MaDVTCW, i.SoLuong, i.SoLuongCW, i.SoLuongM2, i.DoDai, i.DoRong, i.DoDay, 0, i.SoLuong,
           i.GiaBan, i.GiaBan, i.GiaVon, i.TienHang, 0, ISNULL(i.ThanhTien, 0), ISNULL(i.SoLuong, 0) * ISNULL(i.GiaVon, 0),
           i.IdLot, i.SoLot, i.HanDung, ISNULL(i.GhiChu, p.DienGiai), i.CK, 0
    FROM dbo.S04T_HOADONBAN_ITEM i INNER JOIN dbo.S04T_HOADONBAN_INFO p ON p.ID1 = i.ID1
    WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND ISNULL(p.Huy, 0) = 0 AND ISNULL(i.Huy, 0) = 0 AND ISNULL(i.MaHang, N'') <> N'';
    INSERT INTO dbo.S10T_SoTongHop (ID1, ID2, ID1Ref, ID2Ref, SoPhieu, LoaiCT, NgayLap, MaKH, MaHopDong, DienGiai, ThuocTinh,
           TienHangPhaiThu, TienHangPhaiTra, TienPhaiThu_VND, TienPhaiTra_VND)
    SELECT p.ID1, p.ID2, p.ID1Ref, p.ID2Ref, p.ID2, ISNULL(p.LoaiCT, @LoaiCT), p.NgayLap, p.MaKH, p.MaHopDong, p.DienGiai, N'PhaiThu',
           ISNULL(p.TongTien, 0), 0, ISNULL(p.TongTien, 0) * ISNULL(NULLIF(p.TyGia, 0), 1), 0
    FROM dbo.S04T_HOADONBAN_INFO p
    WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND ISNULL(p.Huy, 0) = 0;
    -- The invoice's receivable row (what "Thu theo chứng từ" offers): the total less what was paid on the invoice
    -- (a POS sale's payment at the till, never owed), then less its receipts, offsets and returns (S04S_UpdateCongNo_PhaiThu_HDS).
    INSERT INTO dbo.S10T_CongNoCT_PhaiThu (ID1, ID2, ID1Ref, ID2Ref, LoaiCT, MaKH, DienThoai, NgayLap, NgayTT, DienGiai, ThuocTinh,
           TongThanhToan, TienDaTra, TienConNo, HetNo)
    SELECT p.ID1, p.ID2, p.ID1Ref, p.ID2Ref, ISNULL(p.LoaiCT, @LoaiCT), p.MaKH, p.DienThoai, p.NgayLap, p.NgayTT, p.DienGiai, N'Tang',
           COALESCE(NULLIF(p.TongThanhToan, 0), p.TongTien, 0) - ISNULL(p.TienDaTra, 0), 0,
           COALESCE(NULLIF(p.TongThanhToan, 0), p.TongTien, 0) - ISNULL(p.TienDaTra, 0),
           CASE WHEN COALESCE(NULLIF(p.TongThanhToan, 0), p.TongTien, 0) - ISNULL(p.TienDaTra, 0) <= 0 THEN 1 ELSE 0 END
    FROM dbo.S04T_HOADONBAN_INFO p
    WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND ISNULL(p.Huy, 0) = 0;
    UPDATE v SET DiemTichLuy = ISNULL(v.DiemTichLuy, 0) + d.SoDiem, DiemConLai = ISNULL(v.DiemTichLuy, 0) + d.SoDiem,
        DoanhSoTichLuy = ISNULL(v.DoanhSoTichLuy, 0) + d.SoTien
    FROM dbo.S07T_TheVip v
        JOIN (SELECT p.MaTheVip, SoDiem = SUM(FLOOR(ISNULL(p.TongTien, 0) / ISNULL(c.HeSoQuyDoiDiem, 1))), SoTien = SUM(ISNULL(p.TongTien, 0))
              FROM dbo.S04T_HOADONBAN_INFO p INNER JOIN dbo.S07T_TheVip c ON c.MaThe = p.MaTheVip
              WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND ISNULL(p.Huy, 0) = 0 AND ISNULL(c.HeSoQuyDoiDiem, 1) > 0 GROUP BY p.MaTheVip) d ON d.MaTheVip = v.MaThe;
    INSERT INTO dbo.S07T_TheVip_GiaoDich (LoaiCT, MaThe, ID1, ID2, NgayLap, NgayHT, TongTien, MucChietKhau, HeSoQuyDoiDiem, SoDiemTang,
           DiemTichLuy, SoTienTichLuy, LoaiPhieu, ThuocTinh)
    SELECT ISNULL(p.LoaiCT, @LoaiCT), v.MaThe, p.ID1, p.ID2, p.NgayLap, GETDATE(), ISNULL(p.TongTien, 0), v.MucChietKhau, ISNULL(v.HeSoQuyDoiDiem, 1),
           FLOOR(ISNULL(p.TongTien, 0) / ISNULL(v.HeSoQuyDoiDiem, 1)), v.DiemTichLuy, v.DoanhSoTichLuy, N'PhaiThu', N'Tang'
    FROM dbo.S04T_HOADONBAN_INFO p INNER JOIN dbo.S07T_TheVip v ON v.MaThe = p.MaTheVip
    WHERE p.ID1 IN (SELECT ID1 FROM @ids) AND ISNULL(p.Huy, 0) = 0 AND ISNULL(v.HeSoQuyDoiDiem, 1) > 0;
    SET @id = (SELECT MIN(ID1) FROM @ids);
    WHILE @id IS NOT NULL
    BEGIN
        EXEC dbo.S04S_UpdateCongNo_PhaiThu_HDS @id;
        SET @id = (SELECT MIN(ID1) FROM @ids WHERE ID1 > @id);
    END
    UPDATE dbo.S04T_HOADONBAN_INFO SET TinhTrangGS = 0 WHERE ID1 IN (SELECT ID1 FROM @ids) AND ISNULL(Huy, 0) = 0;
END
GO

-- The scheduler's posting check: the invoices of @LoaiCT dated from @TuNgay that are not cancelled are
-- posted, with @type 1 only those that have no ledger rows yet.
IF OBJECT_ID(N'[dbo].[sys_CheckGhiSo]') IS NOT NULL DROP PROCEDURE [dbo].[sys_CheckGhiSo];
GO
CREATE PROCEDURE [dbo].[sys_CheckGhiSo]
    @TuNgay datetime,
    @LoaiCT nvarchar(50) = N'HDBH',
    @type int = 1
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @list nvarchar(max) = STUFF((
        SELECT N',' + p.ID1 FROM dbo.S04T_HOADONBAN_INFO p
        WHERE ISNULL(p.Huy, 0) = 0 AND p.LoaiCT = @LoaiCT AND p.NgayLap >= @TuNgay
          AND (@type <> 1 OR NOT EXISTS (SELECT 1 FROM dbo.S10T_SoTongHop l WHERE l.ID1 = p.ID1))
        FOR XML PATH('')), 1, 1, N'');
    IF ISNULL(@list, N'') <> N''
        EXEC dbo.sys_GhiSo @sID1 = @list, @MaNVu = @LoaiCT, @LoaiCT = @LoaiCT, @User = N'system', @LoaiGS = N'0';
END
GO

-- An advance (S05T_ThuChiTien, LoaiCT 'PTU'): the employee owes the amount paid out.
IF OBJECT_ID(N'[dbo].[sys_GhiSo_PTU]') IS NOT NULL DROP PROCEDURE [dbo].[sys_GhiSo_PTU];
GO
CREATE PROCEDURE [dbo].[sys_GhiSo_PTU]
    @ID1 nvarchar(50),
    @LoaiGS nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1;
    IF ISNULL(@LoaiGS, N'0') = N'0'
        INSERT INTO dbo.S10T_SoTongHop (ID1, ID2, ID1Ref, ID2Ref, SoPhieu, LoaiCT, NgayLap, MaKH, MaHopDong, DienGiai, ThuocTinh,
               TienHangPhaiThu, TienHangPhaiTra, TienPhaiThu_VND, TienPhaiTra_VND)
        SELECT t.ID1, t.ID2, t.ID1Ref, t.ID2Ref, t.ID2, t.LoaiCT, t.NgayLap, t.MaKH, t.MaHopDong, ISNULL(t.LyDo, t.GhiChu), N'TamUng',
               ISNULL(t.TongTien, 0), 0, ISNULL(t.TongTien, 0) * ISNULL(NULLIF(t.TyGia, 0), 1), 0
        FROM dbo.S05T_ThuChiTien t
        WHERE t.ID1 = @ID1 AND t.LoaiCT = N'PTU' AND ISNULL(t.Huy, 0) = 0;
    SELECT * FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1;
END
GO

-- A transport settlement (LG_QuyetToanVC_INFO): the customer owes the settled total.
IF OBJECT_ID(N'[dbo].[sys_GhiSo_QTVC]') IS NOT NULL DROP PROCEDURE [dbo].[sys_GhiSo_QTVC];
GO
CREATE PROCEDURE [dbo].[sys_GhiSo_QTVC]
    @ID1 nvarchar(50),
    @LoaiGS nvarchar(10) = N'0'
AS
BEGIN
    SET NOCOUNT ON;
    DELETE FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1;
    IF ISNULL(@LoaiGS, N'0') = N'0'
        INSERT INTO dbo.S10T_SoTongHop (ID1, ID2, ID1Ref, ID2Ref, SoPhieu, LoaiCT, NgayLap, MaKH, DienGiai, ThuocTinh,
               TienHangPhaiThu, TienHangPhaiTra, TienPhaiThu_VND, TienPhaiTra_VND)
        SELECT q.ID1, q.ID2, q.ID1Ref, q.ID2Ref, q.ID2, ISNULL(q.LoaiCT, N'QTVC'), q.NgayLap, q.MaKH, q.GhiChu, N'PhaiThu',
               ISNULL(q.TongTien, 0), 0, ISNULL(q.TongTien, 0), 0
        FROM dbo.LG_QuyetToanVC_INFO q
        WHERE q.ID1 = @ID1 AND ISNULL(q.Huy, 0) = 0;
    SELECT * FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1;
END
GO

-- Renaming a catalog code everywhere it is used: every table (not view) with one of the code's columns gets
-- the new code. The new code must not be in use yet.
IF OBJECT_ID(N'[dbo].[sys_DoiMaCot]') IS NOT NULL DROP PROCEDURE [dbo].[sys_DoiMaCot];
GO
CREATE PROCEDURE [dbo].[sys_DoiMaCot]
    @Cot nvarchar(128),
    @strMaMoi nvarchar(50),
    @strMaCu nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @t TABLE (TABLE_NAME nvarchar(128) PRIMARY KEY);
    INSERT INTO @t (TABLE_NAME)
    SELECT c.TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS c INNER JOIN INFORMATION_SCHEMA.TABLES t ON t.TABLE_NAME = c.TABLE_NAME
    WHERE t.TABLE_TYPE = 'BASE TABLE' AND c.COLUMN_NAME = @Cot;
    DECLARE @tbl nvarchar(128), @sql nvarchar(max);
    WHILE EXISTS (SELECT 1 FROM @t)
    BEGIN
        SELECT TOP 1 @tbl = TABLE_NAME FROM @t ORDER BY TABLE_NAME;
        SET @sql = N'UPDATE dbo.' + QUOTENAME(@tbl) + N' SET ' + QUOTENAME(@Cot) + N' = @Moi WHERE ' + QUOTENAME(@Cot) + N' = @Cu';
        EXEC sp_executesql @sql, N'@Moi nvarchar(50), @Cu nvarchar(50)', @Moi = @strMaMoi, @Cu = @strMaCu;
        DELETE FROM @t WHERE TABLE_NAME = @tbl;
    END
END
GO

-- Goods: MaHang, and the material / finished-goods codes of production.
IF OBJECT_ID(N'[dbo].[sys_DoiMaDanhMuc]') IS NOT NULL DROP PROCEDURE [dbo].[sys_DoiMaDanhMuc];
GO
CREATE PROCEDURE [dbo].[sys_DoiMaDanhMuc]
    @strMaMoi nvarchar(50),
    @strMaCu nvarchar(50),
    @userid nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @strMaMoi = LTRIM(RTRIM(ISNULL(@strMaMoi, N'')));
    IF @strMaMoi = N'' OR @strMaMoi = @strMaCu RETURN;
    IF EXISTS (SELECT 1 FROM dbo.S00T_HangHoa WHERE MaHang = @strMaMoi)
    BEGIN
        RAISERROR(N'Mã hàng %s đã tồn tại.', 16, 1, @strMaMoi);
        RETURN;
    END
    EXEC dbo.sys_DoiMaCot N'MaHang', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaNVL', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaTP', @strMaMoi, @strMaCu;
END
GO

-- Customers, suppliers and staff (the same catalog S00T_KhachHang): the partner and staff code columns.
IF OBJECT_ID(N'[dbo].[sys_DoiMaDMKhachHang]') IS NOT NULL DROP PROCEDURE [dbo].[sys_DoiMaDMKhachHang];
GO
CREATE PROCEDURE [dbo].[sys_DoiMaDMKhachHang]
    @strMaMoi nvarchar(50),
    @strMaCu nvarchar(50),
    @userid nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    SET @strMaMoi = LTRIM(RTRIM(ISNULL(@strMaMoi, N'')));
    IF @strMaMoi = N'' OR @strMaMoi = @strMaCu RETURN;
    IF EXISTS (SELECT 1 FROM dbo.S00T_KhachHang WHERE MaKH = @strMaMoi)
    BEGIN
        RAISERROR(N'Mã %s đã tồn tại.', 16, 1, @strMaMoi);
        RETURN;
    END
    EXEC dbo.sys_DoiMaCot N'MaKH', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaKH2', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaKHTT', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaNCC', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaNV', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaNVKD', @strMaMoi, @strMaCu;
    EXEC dbo.sys_DoiMaCot N'MaNVLap', @strMaMoi, @strMaCu;
END
GO

-- A unit of one goods item (all goods when @strMaHang is empty): its base unit and the unit of its lines.
IF OBJECT_ID(N'[dbo].[sys_DoiMaDVT]') IS NOT NULL DROP PROCEDURE [dbo].[sys_DoiMaDVT];
GO
CREATE PROCEDURE [dbo].[sys_DoiMaDVT]
    @strMaMoi nvarchar(50),
    @strMaCu nvarchar(50),
    @strMaHang nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF ISNULL(@strMaMoi, N'') = N'' OR @strMaMoi = @strMaCu RETURN;
    SET @strMaHang = ISNULL(@strMaHang, N'');
    UPDATE dbo.S00T_HangHoa SET DVT = @strMaMoi WHERE DVT = @strMaCu AND (@strMaHang = N'' OR MaHang = @strMaHang);
    DECLARE @t TABLE (TABLE_NAME nvarchar(128) PRIMARY KEY);
    INSERT INTO @t (TABLE_NAME)
    SELECT c.TABLE_NAME FROM INFORMATION_SCHEMA.COLUMNS c INNER JOIN INFORMATION_SCHEMA.TABLES t ON t.TABLE_NAME = c.TABLE_NAME
    WHERE t.TABLE_TYPE = 'BASE TABLE' AND c.COLUMN_NAME = N'MaDVT'
      AND EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS h WHERE h.TABLE_NAME = c.TABLE_NAME AND h.COLUMN_NAME = N'MaHang');
    DECLARE @tbl nvarchar(128), @sql nvarchar(max);
    WHILE EXISTS (SELECT 1 FROM @t)
    BEGIN
        SELECT TOP 1 @tbl = TABLE_NAME FROM @t ORDER BY TABLE_NAME;
        SET @sql = N'UPDATE dbo.' + QUOTENAME(@tbl) + N' SET MaDVT = @Moi WHERE MaDVT = @Cu AND (@MaHang = N'''' OR MaHang = @MaHang)';
        EXEC sp_executesql @sql, N'@Moi nvarchar(50), @Cu nvarchar(50), @MaHang nvarchar(50)', @Moi = @strMaMoi, @Cu = @strMaCu, @MaHang = @strMaHang;
        DELETE FROM @t WHERE TABLE_NAME = @tbl;
    END
END
GO

-- The goods ledger's lines without a unit take the goods' base unit.
IF OBJECT_ID(N'[dbo].[sys_CheckDVTSoHangHoa]') IS NOT NULL DROP PROCEDURE [dbo].[sys_CheckDVTSoHangHoa];
GO
CREATE PROCEDURE [dbo].[sys_CheckDVTSoHangHoa]
    @User nvarchar(50) = NULL,
    @type int = 0
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE s SET MaDVT = h.DVT, DVT = h.DVT
    FROM dbo.S10T_SoHangHoa s INNER JOIN dbo.S00T_HangHoa h ON h.MaHang = s.MaHang
    WHERE ISNULL(s.MaDVT, N'') = N'' AND ISNULL(h.DVT, N'') <> N'';
END
GO

-- Approvals. Groups of approvers and their members (the catalogs of BKDanhMuc); a voucher kind's table
-- and key come from S00T_KhaiBaoDuyet. ApprovalStatus: 1 draft, 3 submitted, 97 approved.
IF OBJECT_ID(N'[dbo].[sys_ApproverGroups]') IS NULL
CREATE TABLE [dbo].[sys_ApproverGroups] (
    [ApproverGroupID] nvarchar(50) NOT NULL PRIMARY KEY,
    [Description] nvarchar(250) NULL,
    [Description2] nvarchar(250) NULL,
    [ApprovalRule] nvarchar(50) NULL,
    [MaCNBP] nvarchar(50) NULL,
    [UserTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL DEFAULT (getdate()),
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[sys_Approvers]') IS NULL
CREATE TABLE [dbo].[sys_Approvers] (
    [RecID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ApproverGroupID] nvarchar(50) NULL,
    [Approver] nvarchar(50) NULL,
    [ApprovalLevel] int NULL,
    [MaCNBP] nvarchar(50) NULL,
    [UserTao] nvarchar(50) NULL,
    [NgayTao] datetime NULL DEFAULT (getdate()),
    [Huy] bit NOT NULL DEFAULT ((0))
);
GO

IF COL_LENGTH(N'dbo.S06T_DinhMuc_INFO', N'ApprovalStatus') IS NULL ALTER TABLE [dbo].[S06T_DinhMuc_INFO] ADD [ApprovalStatus] int NULL;
GO
IF COL_LENGTH(N'dbo.S06T_QuyTrinhSX_INFO', N'ApprovalStatus') IS NULL ALTER TABLE [dbo].[S06T_QuyTrinhSX_INFO] ADD [ApprovalStatus] int NULL;
GO
IF COL_LENGTH(N'dbo.S06T_DeNghiSX_INFO', N'ApprovalStatus') IS NULL ALTER TABLE [dbo].[S06T_DeNghiSX_INFO] ADD [ApprovalStatus] int NULL;
GO
IF COL_LENGTH(N'dbo.S03T_YCMuaHang_INFO', N'ApprovalStatus') IS NULL ALTER TABLE [dbo].[S03T_YCMuaHang_INFO] ADD [ApprovalStatus] int NULL;
GO

IF OBJECT_ID(N'[dbo].[sys_SetApprovalStatus]') IS NOT NULL DROP PROCEDURE [dbo].[sys_SetApprovalStatus];
GO
CREATE PROCEDURE [dbo].[sys_SetApprovalStatus]
    @ID1 nvarchar(50),
    @LoaiCT nvarchar(50),
    @Tu int,
    @Den int,
    @Loi nvarchar(250)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @tbl nvarchar(128), @key nvarchar(128), @sql nvarchar(max), @n int;
    SELECT TOP 1 @tbl = tblInfo, @key = ISNULL(NULLIF(fKey, N''), N'ID1') FROM dbo.S00T_KhaiBaoDuyet WHERE LoaiCT = @LoaiCT ORDER BY RowID;
    IF @tbl IS NULL
    BEGIN
        RAISERROR(N'Chưa khai báo xét duyệt cho loại chứng từ %s.', 16, 1, @LoaiCT);
        RETURN;
    END
    SET @sql = N'UPDATE dbo.' + QUOTENAME(@tbl) + N' SET ApprovalStatus = @Den WHERE ' + QUOTENAME(@key) + N' = @ID1'
             + N' AND (@Tu IS NULL OR ISNULL(ApprovalStatus, 1) = @Tu); SET @n = @@ROWCOUNT;';
    EXEC sp_executesql @sql, N'@ID1 nvarchar(50), @Tu int, @Den int, @n int OUTPUT', @ID1 = @ID1, @Tu = @Tu, @Den = @Den, @n = @n OUTPUT;
    IF ISNULL(@n, 0) = 0 RAISERROR(@Loi, 16, 1);
END
GO

-- Submitting (@type 3) a draft, or taking a submission back (@type 1).
IF OBJECT_ID(N'[dbo].[sys_spRelease]') IS NOT NULL DROP PROCEDURE [dbo].[sys_spRelease];
GO
CREATE PROCEDURE [dbo].[sys_spRelease]
    @ID1 nvarchar(50),
    @LoaiCT nvarchar(50),
    @type nvarchar(10),
    @User nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @MaCNBP nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF @type = N'3'
        EXEC dbo.sys_SetApprovalStatus @ID1, @LoaiCT, 1, 3, N'Chứng từ không ở trạng thái nháp.';
    ELSE
        EXEC dbo.sys_SetApprovalStatus @ID1, @LoaiCT, 3, 1, N'Chứng từ chưa đề nghị duyệt.';
END
GO

-- Approving (@Status 97) a submitted voucher, or taking the approval back (99: submitted again). Where
-- approvers are declared, only they may approve.
IF OBJECT_ID(N'[dbo].[sys_spApproval]') IS NOT NULL DROP PROCEDURE [dbo].[sys_spApproval];
GO
CREATE PROCEDURE [dbo].[sys_spApproval]
    @ID1 nvarchar(50),
    @LoaiCT nvarchar(50),
    @Status nvarchar(10),
    @User nvarchar(50) = NULL,
    @MaNV nvarchar(50) = NULL,
    @lydo nvarchar(500) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF EXISTS (SELECT 1 FROM dbo.sys_Approvers WHERE ISNULL(Huy, 0) = 0)
       AND NOT EXISTS (SELECT 1 FROM dbo.sys_Approvers WHERE ISNULL(Huy, 0) = 0 AND Approver IN (@User, @MaNV))
    BEGIN
        RAISERROR(N'Người dùng không có trong danh sách xét duyệt.', 16, 1);
        RETURN;
    END
    IF @Status = N'97'
        EXEC dbo.sys_SetApprovalStatus @ID1, @LoaiCT, 3, 97, N'Chứng từ chưa đề nghị duyệt.';
    ELSE
        EXEC dbo.sys_SetApprovalStatus @ID1, @LoaiCT, 97, 3, N'Chứng từ chưa được duyệt.';
END
GO

-- Settings the system screens edit as tables: the voucher print template of the sales screen
-- (DefaultFlg, BanSao: copy), report settings per report form (ReportID), default values and information
-- (FrmTableEdit), the sales channels and their orders (OmniConfig, OmniManager, the channel factories).
IF OBJECT_ID(N'[dbo].[sys_CauHinhPhieuThanhToan]') IS NULL
CREATE TABLE [dbo].[sys_CauHinhPhieuThanhToan] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TenMau] nvarchar(250) NULL,
    [FileReport] nvarchar(250) NULL,
    [DefaultFlg] bit NOT NULL DEFAULT ((0)),
    [BanSao] bit NOT NULL DEFAULT ((0))
);
GO

IF OBJECT_ID(N'[dbo].[sys_ReportConfig]') IS NULL
CREATE TABLE [dbo].[sys_ReportConfig] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ReportID] nvarchar(250) NULL,
    [TenBaoCao] nvarchar(250) NULL,
    [FileReport] nvarchar(250) NULL,
    [GhiChu] nvarchar(500) NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_GiaTriMacDinh]') IS NULL
CREATE TABLE [dbo].[sys_GiaTriMacDinh] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TenBang] nvarchar(128) NULL,
    [TenCot] nvarchar(128) NULL,
    [GiaTri] nvarchar(500) NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_Info]') IS NULL
CREATE TABLE [dbo].[sys_Info] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ma] nvarchar(100) NULL,
    [Ten] nvarchar(250) NULL,
    [GiaTri] nvarchar(max) NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_OmniConfig]') IS NULL
CREATE TABLE [dbo].[sys_OmniConfig] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [KenhBanHang] int NULL,
    [Name] nvarchar(250) NULL,
    [Enabled] bit NOT NULL DEFAULT ((0)),
    [ConnectionStatus] bit NOT NULL DEFAULT ((0)),
    [Data] nvarchar(max) NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_OmniOrder]') IS NULL
CREATE TABLE [dbo].[sys_OmniOrder] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OmniConfigID] bigint NULL,
    [KenhBanHang] int NULL,
    [NgayHT] datetime NULL,
    [MaOrder] nvarchar(100) NULL,
    [TenOrder] nvarchar(250) NULL,
    [NgayTao] datetime NULL,
    [NgaySua] datetime NULL,
    [MaKH] nvarchar(50) NULL,
    [TenKH] nvarchar(250) NULL,
    [MaTrangThai] nvarchar(100) NULL,
    [TrangThai] nvarchar(250) NULL,
    [MaThanhToan] nvarchar(100) NULL,
    [ThanhToan] nvarchar(250) NULL,
    [TienCOD] nvarchar(50) NULL,
    [TongTien] decimal(18,4) NULL,
    [ExtData] nvarchar(max) NULL
);
GO

-- A common setting switched on the settings panel (PanelCommonSetting): @type 7 shows the goods' second
-- code (VisibleMaPhu).
IF OBJECT_ID(N'[dbo].[sys_SettingHT]') IS NOT NULL DROP PROCEDURE [dbo].[sys_SettingHT];
GO
CREATE PROCEDURE [dbo].[sys_SettingHT]
    @type nvarchar(10),
    @update nvarchar(10)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @MaTS nvarchar(100) = CASE @type WHEN N'7' THEN N'VisibleMaPhu' END;
    IF @MaTS IS NULL
    BEGIN
        RAISERROR(N'Thiết lập %s không có.', 16, 1, @type);
        RETURN;
    END
    UPDATE dbo.S00T_HeThong SET GiaTri = @update WHERE MaTS = @MaTS;
    IF @@ROWCOUNT = 0
        INSERT INTO dbo.S00T_HeThong (MaTS, TenTS, GiaTri) VALUES (@MaTS, N'Hiện mã phụ', @update);
END
GO
