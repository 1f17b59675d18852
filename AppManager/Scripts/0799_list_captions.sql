-- The layouts and column captions of the voucher lists (B.kê): purchase and wholesale invoices, stock
-- receipts, issues and transfers, cash receipts and payments. A list's grid is its form name + ".g"
-- (ReportDef.GridName); ReportProcessor binds the list procedure's rows and calls AdaGrid.SetFormatGrid,
-- which takes the columns from sys_ModuleGrid and their titles from sys_I18n (GridDefDb.DoGetDtFormatInDb,
-- as for the line grids in 0796/0797). Without a layout every column of the procedure's result shows
-- under its raw name. The columns are those the list procedures return (sp_GetList_Master,
-- S05S_GetList_CTTien); Mask 1 = visible.
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Mask)
SELECT 0, v.Grid, 1
FROM (VALUES
    (N'S03F_BK_HoaDonMuaHang_HDMH.g'),
    (N'S04F_BK_HoaDonBanSi.g'),
    (N'S01F_BK_PhieuNhapKho_PNK.g'),
    (N'S01F_BK_PhieuXuatKho.g'),
    (N'S01F_BK_PhieuChuyenKho.g'),
    (N'S05F_BK_PhieuThuTien_TM.g'),
    (N'S05F_BK_PhieuChiTien_TM.g')
) v(Grid)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid m WHERE m.GridID = 0 AND m.ColName = v.Grid);
GO
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, DisplayIndex, ColSize, Mask)
SELECT g.ID, v.ColName, v.DisplayIndex, v.ColSize, 1
FROM (VALUES
    -- Purchase invoices (S03T_HoaDonMua_INFO)
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 1, N'ID2', 110),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 2, N'NgayLap', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 3, N'MaKH', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 4, N'TenKH', 220),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 5, N'TenKho', 120),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 6, N'SoHoaDon', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 7, N'TienHang', 110),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 8, N'TienCK', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 9, N'TienThue', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 10, N'ChiPhi', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 11, N'TongTien', 110),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 12, N'TrangThaiCT', 90),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 13, N'GhiChu', 200),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', 14, N'TenNVLap', 130),
    -- Wholesale invoices (S04T_HOADONBAN_INFO)
    (N'S04F_BK_HoaDonBanSi.g', 1, N'ID2', 110),
    (N'S04F_BK_HoaDonBanSi.g', 2, N'NgayLap', 90),
    (N'S04F_BK_HoaDonBanSi.g', 3, N'MaKH', 90),
    (N'S04F_BK_HoaDonBanSi.g', 4, N'TenKH', 220),
    (N'S04F_BK_HoaDonBanSi.g', 5, N'TenKho', 120),
    (N'S04F_BK_HoaDonBanSi.g', 6, N'SoHoaDon', 90),
    (N'S04F_BK_HoaDonBanSi.g', 7, N'TienHang', 110),
    (N'S04F_BK_HoaDonBanSi.g', 8, N'TienCK', 90),
    (N'S04F_BK_HoaDonBanSi.g', 9, N'TienThue', 90),
    (N'S04F_BK_HoaDonBanSi.g', 10, N'TongTien', 110),
    (N'S04F_BK_HoaDonBanSi.g', 11, N'TienDaTra', 110),
    (N'S04F_BK_HoaDonBanSi.g', 12, N'TienConNo', 110),
    (N'S04F_BK_HoaDonBanSi.g', 13, N'TrangThaiCT', 90),
    (N'S04F_BK_HoaDonBanSi.g', 14, N'DienGiai', 200),
    (N'S04F_BK_HoaDonBanSi.g', 15, N'TenNVLap', 130),
    -- Stock receipts, issues and transfers (S01T_PhieuNXCKho_INFO)
    (N'S01F_BK_PhieuNhapKho_PNK.g', 1, N'ID2', 110),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 2, N'NgayLap', 90),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 3, N'MaKH', 90),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 4, N'TenKH', 220),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 5, N'TenKhoNhap', 140),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 6, N'TongSL', 90),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 7, N'TongTien', 110),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 8, N'GhiChu', 200),
    (N'S01F_BK_PhieuNhapKho_PNK.g', 9, N'TenNVLap', 130),
    (N'S01F_BK_PhieuXuatKho.g', 1, N'ID2', 110),
    (N'S01F_BK_PhieuXuatKho.g', 2, N'NgayLap', 90),
    (N'S01F_BK_PhieuXuatKho.g', 3, N'MaKH', 90),
    (N'S01F_BK_PhieuXuatKho.g', 4, N'TenKH', 220),
    (N'S01F_BK_PhieuXuatKho.g', 5, N'TenKhoXuat', 140),
    (N'S01F_BK_PhieuXuatKho.g', 6, N'TongSL', 90),
    (N'S01F_BK_PhieuXuatKho.g', 7, N'TongTien', 110),
    (N'S01F_BK_PhieuXuatKho.g', 8, N'GhiChu', 200),
    (N'S01F_BK_PhieuXuatKho.g', 9, N'TenNVLap', 130),
    (N'S01F_BK_PhieuChuyenKho.g', 1, N'ID2', 110),
    (N'S01F_BK_PhieuChuyenKho.g', 2, N'NgayLap', 90),
    (N'S01F_BK_PhieuChuyenKho.g', 3, N'TenKhoXuat', 140),
    (N'S01F_BK_PhieuChuyenKho.g', 4, N'TenKhoNhap', 140),
    (N'S01F_BK_PhieuChuyenKho.g', 5, N'TongSL', 90),
    (N'S01F_BK_PhieuChuyenKho.g', 6, N'TongTien', 110),
    (N'S01F_BK_PhieuChuyenKho.g', 7, N'GhiChu', 200),
    (N'S01F_BK_PhieuChuyenKho.g', 8, N'TenNVLap', 130),
    -- Cash receipts and payments (S05T_ThuChiTien)
    (N'S05F_BK_PhieuThuTien_TM.g', 1, N'ID2', 110),
    (N'S05F_BK_PhieuThuTien_TM.g', 2, N'NgayLap', 90),
    (N'S05F_BK_PhieuThuTien_TM.g', 3, N'MaKH', 90),
    (N'S05F_BK_PhieuThuTien_TM.g', 4, N'TenDoiTuong', 220),
    (N'S05F_BK_PhieuThuTien_TM.g', 5, N'NguoiNop', 140),
    (N'S05F_BK_PhieuThuTien_TM.g', 6, N'TenHinhThuc', 120),
    (N'S05F_BK_PhieuThuTien_TM.g', 7, N'TongTien', 110),
    (N'S05F_BK_PhieuThuTien_TM.g', 8, N'LyDo', 200),
    (N'S05F_BK_PhieuThuTien_TM.g', 9, N'GhiChu', 200),
    (N'S05F_BK_PhieuChiTien_TM.g', 1, N'ID2', 110),
    (N'S05F_BK_PhieuChiTien_TM.g', 2, N'NgayLap', 90),
    (N'S05F_BK_PhieuChiTien_TM.g', 3, N'MaKH', 90),
    (N'S05F_BK_PhieuChiTien_TM.g', 4, N'TenDoiTuong', 220),
    (N'S05F_BK_PhieuChiTien_TM.g', 5, N'NguoiNop', 140),
    (N'S05F_BK_PhieuChiTien_TM.g', 6, N'TenHinhThuc', 120),
    (N'S05F_BK_PhieuChiTien_TM.g', 7, N'TongTien', 110),
    (N'S05F_BK_PhieuChiTien_TM.g', 8, N'LyDo', 200),
    (N'S05F_BK_PhieuChiTien_TM.g', 9, N'GhiChu', 200)
) v(Grid, DisplayIndex, ColName, ColSize)
INNER JOIN dbo.sys_ModuleGrid g ON g.GridID = 0 AND g.ColName = v.Grid
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid c WHERE c.GridID = g.ID AND c.ColName = v.ColName);
GO
-- Captions that differ by list come first; the rest are shared.
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT v.Grid, v.ColName, v.Caption
FROM (VALUES
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', N'MaKH', N'Mã NCC'),
    (N'S03F_BK_HoaDonMuaHang_HDMH.g', N'TenKH', N'Nhà cung cấp'),
    (N'S04F_BK_HoaDonBanSi.g', N'MaKH', N'Mã KH'),
    (N'S04F_BK_HoaDonBanSi.g', N'TenKH', N'Khách hàng'),
    (N'S05F_BK_PhieuChiTien_TM.g', N'NguoiNop', N'Người nhận')
) v(Grid, ColName, Caption)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = v.Grid AND i.I18nCode = v.ColName);
GO
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT g.ColName, c.ColName, v.Caption
FROM (VALUES
    (N'ID2', N'Số chứng từ'),
    (N'NgayLap', N'Ngày lập'),
    (N'MaKH', N'Mã đối tượng'),
    (N'TenKH', N'Đối tượng'),
    (N'TenDoiTuong', N'Đối tượng'),
    (N'NguoiNop', N'Người nộp'),
    (N'TenHinhThuc', N'Hình thức'),
    (N'TenKho', N'Kho hàng'),
    (N'TenKhoNhap', N'Kho nhập'),
    (N'TenKhoXuat', N'Kho xuất'),
    (N'SoHoaDon', N'Số hóa đơn'),
    (N'TongSL', N'Tổng SL'),
    (N'TienHang', N'Tiền hàng'),
    (N'TienCK', N'Tiền CK'),
    (N'TienThue', N'Tiền thuế'),
    (N'ChiPhi', N'Chi phí'),
    (N'TongTien', N'Tổng tiền'),
    (N'TienDaTra', N'Đã trả'),
    (N'TienConNo', N'Còn nợ'),
    (N'TrangThaiCT', N'Tình trạng'),
    (N'LyDo', N'Lý do'),
    (N'DienGiai', N'Diễn giải'),
    (N'GhiChu', N'Ghi chú'),
    (N'TenNVLap', N'NV lập phiếu')
) v(ColName, Caption)
INNER JOIN dbo.sys_ModuleGrid c ON c.ColName = v.ColName
INNER JOIN dbo.sys_ModuleGrid g ON g.ID = c.GridID AND g.GridID = 0
WHERE g.ColName IN (N'S03F_BK_HoaDonMuaHang_HDMH.g', N'S04F_BK_HoaDonBanSi.g', N'S01F_BK_PhieuNhapKho_PNK.g', N'S01F_BK_PhieuXuatKho.g',
                    N'S01F_BK_PhieuChuyenKho.g', N'S05F_BK_PhieuThuTien_TM.g', N'S05F_BK_PhieuChiTien_TM.g')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = g.ColName AND i.I18nCode = c.ColName);
GO
