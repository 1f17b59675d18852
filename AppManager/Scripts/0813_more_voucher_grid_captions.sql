-- The column captions of the line-grid layouts of 0812 (sys_I18n, form = the grid name, code = the column), as 0811.
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT g.ColName, c.ColName, v.Caption
FROM (VALUES
    (N'MaBienThe', N'Mã hàng'),
    (N'TenHang', N'Tên hàng'),
    (N'MaDVT', N'ĐVT'),
    (N'TenDVT', N'ĐVT'),
    (N'MaKho', N'Mã kho'),
    (N'SoLuong', N'Số lượng'),
    (N'GiaBan', N'Đơn giá'),
    (N'TienHang', N'Tiền hàng'),
    (N'CK', N'% CK'),
    (N'TienCK', N'Tiền CK'),
    (N'TyLeVAT', N'% VAT'),
    (N'TienVAT', N'Tiền VAT'),
    (N'ThanhTien', N'Thành tiền'),
    (N'GhiChu', N'Ghi chú'),
    (N'MaHD2', N'Số chứng từ'),
    (N'SoHoaDon', N'Số hóa đơn'),
    (N'NgayHoaDon', N'Ngày hóa đơn'),
    (N'TienHD', N'Tiền hóa đơn'),
    (N'TienCL', N'Còn lại'),
    (N'TienTT', N'Thanh toán'),
    (N'TienCanTru', N'Cấn trừ'),
    (N'TuGiaTri', N'Từ giá trị'),
    (N'DenGiaTri', N'Đến giá trị'),
    (N'MaTuyenGH', N'Tuyến giao hàng'),
    (N'NoiNhan', N'Nơi nhận'),
    (N'NoiGiao', N'Nơi giao'),
    (N'LoaiXe', N'Loại xe'),
    (N'TrongLuong', N'Trọng lượng'),
    (N'DonGiaVC', N'Đơn giá VC'),
    (N'ThanhTienVC', N'Tiền VC'),
    (N'DonGiaTX', N'Đơn giá TX'),
    (N'ThanhTienTX', N'Tiền TX'),
    (N'DonGiaXN', N'Đơn giá XN'),
    (N'ThanhTienXN', N'Tiền XN')
) v(ColName, Caption)
INNER JOIN dbo.sys_ModuleGrid c ON c.ColName = v.ColName
INNER JOIN dbo.sys_ModuleGrid g ON g.ID = c.GridID AND g.GridID = 0
WHERE g.ColName IN (N'S04F_HoaDonSuaChua.g', N'S04F_HoaDonBanLe.g', N'S05F_PhieuThuTien_TCN.g', N'S05F_PhieuChiTien_CCN.g',
                    N'S07F_KhuyenMaiHoaDon.g', N'LG_LenhDieuXe.g')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = g.ColName AND i.I18nCode = c.ColName);
GO
