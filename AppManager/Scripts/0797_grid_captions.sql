-- The column captions of the line-grid layouts of 0796 (the purchase and wholesale invoices, the stock
-- receipt, issue and transfer, the cash receipt and payment). GridDefDb.DoGetDtFormatInDb takes a column's
-- title from sys_I18n, form = the grid name, code = the column; without one the header shows the column name.
-- The captions are those of the forms' labels and the program's field titles.
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT g.ColName, c.ColName, v.Caption
FROM (VALUES
    (N'MaBienThe', N'Mã hàng'),
    (N'TenHang', N'Tên hàng'),
    (N'MaDVT', N'ĐVT'),
    (N'TenDVT', N'ĐVT'),
    (N'MaKho', N'Mã kho'),
    (N'MaKhoX', N'Kho xuất'),
    (N'MaKhoN', N'Kho nhập'),
    (N'SoLuong', N'Số lượng'),
    (N'DonGia', N'Đơn giá'),
    (N'GiaBan', N'Đơn giá'),
    (N'GiaVon', N'Giá vốn'),
    (N'TienHang', N'Tiền hàng'),
    (N'CK', N'% CK'),
    (N'TienCK', N'Tiền CK'),
    (N'ThanhTien', N'Thành tiền'),
    (N'GhiChu', N'Ghi chú'),
    (N'DoDai', N'Dài'),
    (N'DoRong', N'Rộng'),
    (N'MaPhi', N'Mã phí'),
    (N'TenPhi', N'Tên phí'),
    (N'BoPhan', N'Bộ phận'),
    (N'TongTien', N'Số tiền')
) v(ColName, Caption)
INNER JOIN dbo.sys_ModuleGrid c ON c.ColName = v.ColName
INNER JOIN dbo.sys_ModuleGrid g ON g.ID = c.GridID AND g.GridID = 0
WHERE g.ColName IN (N'S03F_HoaDonMuaHang.g', N'S04F_HoaDonBanSi.g', N'S01F_PhieuNhapKho.g', N'S01F_PhieuNhapKho_NTP.g', N'S01F_PhieuXuatKho.g',
                    N'S01F_PhieuChuyenKho.g', N'S05F_PhieuThuTien_TTK.g', N'S05F_PhieuChiTien_CTK.g')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = g.ColName AND i.I18nCode = c.ColName);
GO
