-- Document-number counters (TalriRo.Counter / TalriRo.ModCounter, fCounter screen).
-- sys_Counter: one row per counter, keyed by MaCongTo. GiaTri is the last number handed out when
-- the counter never resets; ResetNam / ResetThang move the sequence to sys_Counter_Nam /
-- sys_Counter_Thang (one row per year / month), and daily numbers live in sys_Counter_Ngay.
-- ID2 = KyHieu + FORMAT(date, KyHieuNam) + FORMAT(date, KyHieuThang) + number padded to DoDai digits.
-- DoiTuong / CotSo name the table and column that hold the numbers, so used numbers are skipped.
-- SenEmail, EmailTo, EmailCC, EmailBody: mail sent after saving a voucher of this counter.
-- Safe to run again: tables are created when missing, columns added when missing, rows inserted
-- only when their key is absent.

IF OBJECT_ID(N'dbo.sys_Counter') IS NULL
    CREATE TABLE dbo.sys_Counter (
        MaCongTo    NVARCHAR(50)   NOT NULL PRIMARY KEY,
        TenCongTo   NVARCHAR(255)  NULL,
        DoiTuong    NVARCHAR(128)  NULL,
        CotSo       NVARCHAR(128)  NULL,
        KyHieu      NVARCHAR(20)   NULL,
        KyHieuNam   NVARCHAR(10)   NULL,
        KyHieuThang NVARCHAR(10)   NULL,
        DoDai       INT            NOT NULL DEFAULT 5,
        GiaTri      BIGINT         NOT NULL DEFAULT 0,
        ResetNam    BIT            NOT NULL DEFAULT 0,
        ResetThang  BIT            NOT NULL DEFAULT 0,
        SenEmail    BIT            NOT NULL DEFAULT 0,
        EmailTo     NVARCHAR(500)  NULL,
        EmailCC     NVARCHAR(500)  NULL,
        EmailBody   NVARCHAR(MAX)  NULL
    );
GO

-- When an earlier script already created sys_Counter, add the columns the counters read.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'TenCongTo')
    ALTER TABLE dbo.sys_Counter ADD TenCongTo NVARCHAR(255) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'DoiTuong')
    ALTER TABLE dbo.sys_Counter ADD DoiTuong NVARCHAR(128) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'CotSo')
    ALTER TABLE dbo.sys_Counter ADD CotSo NVARCHAR(128) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'KyHieu')
    ALTER TABLE dbo.sys_Counter ADD KyHieu NVARCHAR(20) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'KyHieuNam')
    ALTER TABLE dbo.sys_Counter ADD KyHieuNam NVARCHAR(10) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'KyHieuThang')
    ALTER TABLE dbo.sys_Counter ADD KyHieuThang NVARCHAR(10) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'DoDai')
    ALTER TABLE dbo.sys_Counter ADD DoDai INT NOT NULL DEFAULT 5;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'GiaTri')
    ALTER TABLE dbo.sys_Counter ADD GiaTri BIGINT NOT NULL DEFAULT 0;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'ResetNam')
    ALTER TABLE dbo.sys_Counter ADD ResetNam BIT NOT NULL DEFAULT 0;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'ResetThang')
    ALTER TABLE dbo.sys_Counter ADD ResetThang BIT NOT NULL DEFAULT 0;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'SenEmail')
    ALTER TABLE dbo.sys_Counter ADD SenEmail BIT NOT NULL DEFAULT 0;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'EmailTo')
    ALTER TABLE dbo.sys_Counter ADD EmailTo NVARCHAR(500) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'EmailCC')
    ALTER TABLE dbo.sys_Counter ADD EmailCC NVARCHAR(500) NULL;
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.sys_Counter') AND name = N'EmailBody')
    ALTER TABLE dbo.sys_Counter ADD EmailBody NVARCHAR(MAX) NULL;
GO

IF OBJECT_ID(N'dbo.sys_Counter_Nam') IS NULL
    CREATE TABLE dbo.sys_Counter_Nam (
        MaCongTo NVARCHAR(50) NOT NULL,
        Nam      INT          NOT NULL,
        GiaTri   BIGINT       NOT NULL DEFAULT 0,
        PRIMARY KEY (MaCongTo, Nam)
    );
GO

IF OBJECT_ID(N'dbo.sys_Counter_Thang') IS NULL
    CREATE TABLE dbo.sys_Counter_Thang (
        MaCongTo NVARCHAR(50) NOT NULL,
        Nam      INT          NOT NULL,
        Thang    INT          NOT NULL,
        GiaTri   BIGINT       NOT NULL DEFAULT 0,
        PRIMARY KEY (MaCongTo, Nam, Thang)
    );
GO

IF OBJECT_ID(N'dbo.sys_Counter_Ngay') IS NULL
    CREATE TABLE dbo.sys_Counter_Ngay (
        MaCongTo NVARCHAR(50) NOT NULL,
        Ngay     DATE         NOT NULL,
        GiaTri   BIGINT       NOT NULL DEFAULT 0,
        PRIMARY KEY (MaCongTo, Ngay)
    );
GO

-- fCounter's "create counter" button: a new counter for table @DoiTuong, numbered by its code.
IF OBJECT_ID(N'dbo.sys_CreateAutoNumber') IS NOT NULL
    DROP PROCEDURE dbo.sys_CreateAutoNumber;
GO
CREATE PROCEDURE dbo.sys_CreateAutoNumber
    @TenCongTo NVARCHAR(255),
    @MaCongTo  NVARCHAR(50),
    @DoiTuong  NVARCHAR(128),
    @lang      NVARCHAR(10) = N'v'
AS
BEGIN
    IF ISNULL(@MaCongTo, N'') = N''
    BEGIN
        RAISERROR(N'MaCongTo is required', 16, 1);
        RETURN;
    END
    IF EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = @MaCongTo)
        UPDATE dbo.sys_Counter SET TenCongTo = @TenCongTo, DoiTuong = @DoiTuong WHERE MaCongTo = @MaCongTo;
    ELSE
        INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, DoiTuong, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
        VALUES (@MaCongTo, @TenCongTo, @DoiTuong, @MaCongTo, N'yy', N'MM', 5, 0, 0, 1, 0);
END
GO

-- The counters of TalriRo.ModCounter, numbered per month (e.g. PNK2401-style prefix + 00001).
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuNhapKho')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuNhapKho', N'Phiếu nhập kho', N'PNK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'NTP')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'NTP', N'Phiếu nhập thành phẩm', N'NTP', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuXuatKho')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuXuatKho', N'Phiếu xuất kho', N'PXK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuChuyenKho')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuChuyenKho', N'Phiếu chuyển kho', N'PCK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuKiemKe')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuKiemKe', N'Phiếu kiểm kê', N'PKK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DeNghiNK')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DeNghiNK', N'Đề nghị nhập kho', N'DNNK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DeNghiXK')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DeNghiXK', N'Đề nghị xuất kho', N'DNXK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'ChuyenKhoChuyenMa')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'ChuyenKhoChuyenMa', N'Chuyển kho chuyển mã', N'CKCM', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'GiaCongChuyenMa')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'GiaCongChuyenMa', N'Gia công chuyển mã', N'GCCM', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HDBanLe')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HDBanLe', N'Hóa đơn bán lẻ', N'HDBLe', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HDDichVu')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HDDichVu', N'Hóa đơn dịch vụ', N'HDDV', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HDSuaChua')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HDSuaChua', N'Hóa đơn sửa chữa', N'HDSC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DDHBan')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DDHBan', N'Đơn đặt hàng bán', N'DHB', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'TraHangKH')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'TraHangKH', N'Phiếu trả hàng khách hàng', N'KHTraHang', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuBaoGia')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuBaoGia', N'Phiếu báo giá', N'PBG', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HoaDonMuaHang')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HoaDonMuaHang', N'Hóa đơn mua hàng', N'HDMH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DonDatHangMua')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DonDatHangMua', N'Đơn đặt hàng mua', N'DHM', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'YeuCauMuaHang')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'YeuCauMuaHang', N'Yêu cầu mua hàng', N'YCMH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuTraHangMua')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuTraHangMua', N'Phiếu trả hàng nhà cung cấp', N'TraHangNCC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuThuTien')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuThuTien', N'Phiếu thu tiền', N'PT', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuChiTien')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuChiTien', N'Phiếu chi tiền', N'PC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuThuNganHang')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuThuNganHang', N'Phiếu thu ngân hàng', N'BC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuChiNganHang')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuChiNganHang', N'Phiếu chi ngân hàng', N'BN', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuTamUng')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuTamUng', N'Phiếu tạm ứng', N'PTU', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'ChiNganQuy')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'ChiNganQuy', N'Chuyển ngân quỹ', N'CNQ', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'CongNoDK')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'CongNoDK', N'Công nợ đầu kỳ', N'CNDK', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'BangGia')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'BangGia', N'Bảng giá', N'BG', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HangHoa')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HangHoa', N'Hàng hóa', N'HH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'NhanVien')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'NhanVien', N'Nhân viên', N'NV', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DoiTac')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DoiTac', N'Đối tác', N'KH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'TheVip')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'TheVip', N'Thẻ VIP', N'VIP', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'KMHoaDon')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'KMHoaDon', N'Khuyến mãi hóa đơn', N'KMHD', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'KMMaHang')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'KMMaHang', N'Khuyến mãi mã hàng', N'KMMH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'KMTangHang')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'KMTangHang', N'Khuyến mãi tặng hàng', N'KMTH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HopDong')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HopDong', N'Hợp đồng', N'HD', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'NhapGiaCong')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'NhapGiaCong', N'Nhập gia công', N'NGC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'XuatGiaCong')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'XuatGiaCong', N'Xuất gia công', N'XGC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'LenhGiaCong')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'LenhGiaCong', N'Lệnh gia công', N'LGC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuQuyetToan')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuQuyetToan', N'Phiếu quyết toán', N'PQT', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuSuaChua')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuSuaChua', N'Phiếu sửa chữa', N'PSC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DonHangVC')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DonHangVC', N'Đơn hàng vận chuyển', N'DHVC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'QuyetToanVC')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'QuyetToanVC', N'Quyết toán vận chuyển', N'QTVC', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'LenhDieuXe')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'LenhDieuXe', N'Lệnh điều xe', N'LDX', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DNSX')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DNSX', N'Đề nghị sản xuất', N'DNSX', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'LRTD')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'LRTD', N'Lệnh lắp ráp/tháo dỡ', N'LLP', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'QTSX')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'QTSX', N'Quy trình sản xuất', N'QTSX', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'DMSX')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'DMSX', N'Định mức sản xuất', N'DMSX', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'LenhSX')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'LenhSX', N'Lệnh sản xuất', N'LSX', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'HDBanSi')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'HDBanSi', N'Hóa đơn bán sỉ', N'HDBH', N'yy', N'MM', 5, 0, 0, 1, 0);
IF NOT EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = N'PhieuVoKinh')
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, KyHieu, KyHieuNam, KyHieuThang, DoDai, GiaTri, ResetNam, ResetThang, SenEmail)
    VALUES (N'PhieuVoKinh', N'Phiếu vỡ kính', N'PV', N'yy', N'MM', 5, 0, 0, 1, 0);
GO
