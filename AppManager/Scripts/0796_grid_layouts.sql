-- The grid layouts (sys_ModuleGrid) of the main vouchers, which FlatGrid.SetFormatGrid reads by grid
-- name: a header row per grid (GridID 0, ColName = grid name) and a row per column. Mask bits: 1 visible,
-- 2 editable, 4 not null. Expression is a line formula over the row's columns, recomputed when a column
-- it names changes; PosExp registers the same formulas in code for these grid names once a layout is
-- found. The lookups of the cells come from the forms' own code: the goods lookup sits on MaBienThe (the
-- goods or variant code typed in the line; the pick fills MaHang, name and unit), warehouse and expense on
-- MaKho/MaKhoX/MaKhoN and MaPhi. The name shown is TenHang, which the lines' read gives from the goods
-- and the pick fills; the forms copy it to the line's TenHang2 when they save.
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Mask)
SELECT 0, v.Grid, 7
FROM (VALUES
    (N'S03F_HoaDonMuaHang.g'),
    (N'S04F_HoaDonBanSi.g'),
    (N'S01F_PhieuNhapKho.g'),
    (N'S01F_PhieuNhapKho_NTP.g'),
    (N'S01F_PhieuXuatKho.g'),
    (N'S01F_PhieuChuyenKho.g'),
    (N'S05F_PhieuThuTien_TTK.g'),
    (N'S05F_PhieuChiTien_CTK.g')
) v(Grid)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid m WHERE m.GridID = 0 AND m.ColName = v.Grid);
GO
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, DisplayIndex, ColSize, Mask, SubTotal, Expression, ExpressionRunOnCols)
SELECT g.ID, v.ColName, v.DisplayIndex, v.ColSize, v.Mask, v.SubTotal, v.Expression, NULL
FROM (VALUES
    -- Purchase invoice (S03T_HoaDonMua_ITEM)
    (N'S03F_HoaDonMuaHang.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S03F_HoaDonMuaHang.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S03F_HoaDonMuaHang.g', 3, N'TenDVT', 70, 3, NULL, NULL),
    (N'S03F_HoaDonMuaHang.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S03F_HoaDonMuaHang.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S03F_HoaDonMuaHang.g', 6, N'DonGia', 100, 3, NULL, NULL),
    (N'S03F_HoaDonMuaHang.g', 7, N'TienHang', 110, 1, N'Sum', N'SoLuong*DonGia'),
    (N'S03F_HoaDonMuaHang.g', 8, N'CK', 60, 3, NULL, NULL),
    (N'S03F_HoaDonMuaHang.g', 9, N'TienCK', 100, 1, N'Sum', N'(TienHang*CK)/100'),
    (N'S03F_HoaDonMuaHang.g', 10, N'ThanhTien', 110, 1, N'Sum', N'TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP'),
    (N'S03F_HoaDonMuaHang.g', 11, N'GhiChu', 180, 3, NULL, NULL),
    -- Wholesale invoice (S04T_HOADONBAN_ITEM)
    (N'S04F_HoaDonBanSi.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 3, N'TenDVT', 70, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S04F_HoaDonBanSi.g', 6, N'GiaBan', 100, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 7, N'TienHang', 110, 1, N'Sum', N'SoLuong*GiaBan'),
    (N'S04F_HoaDonBanSi.g', 8, N'CK', 60, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 9, N'TienCK', 100, 1, N'Sum', N'(TienHang*CK)/100'),
    (N'S04F_HoaDonBanSi.g', 10, N'ThanhTien', 110, 1, N'Sum', N'TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP+Num4+Num5'),
    (N'S04F_HoaDonBanSi.g', 11, N'GhiChu', 180, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 12, N'DoDai', 70, 3, NULL, NULL),
    (N'S04F_HoaDonBanSi.g', 13, N'DoRong', 70, 3, NULL, NULL),
    -- Stock receipt, issue and transfer (S01T_PhieuNXCKho_ITEM)
    (N'S01F_PhieuNhapKho.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S01F_PhieuNhapKho.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho.g', 3, N'TenDVT', 70, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S01F_PhieuNhapKho.g', 6, N'GiaVon', 100, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho.g', 7, N'ThanhTien', 110, 1, N'Sum', N'SoLuong*GiaVon'),
    (N'S01F_PhieuNhapKho.g', 8, N'GhiChu', 180, 3, NULL, NULL),
    -- Finished-goods receipt (LoaiCT NTP, the same lines)
    (N'S01F_PhieuNhapKho_NTP.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S01F_PhieuNhapKho_NTP.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho_NTP.g', 3, N'TenDVT', 70, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho_NTP.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho_NTP.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S01F_PhieuNhapKho_NTP.g', 6, N'GiaVon', 100, 3, NULL, NULL),
    (N'S01F_PhieuNhapKho_NTP.g', 7, N'ThanhTien', 110, 1, N'Sum', N'SoLuong*GiaVon'),
    (N'S01F_PhieuNhapKho_NTP.g', 8, N'GhiChu', 180, 3, NULL, NULL),
    (N'S01F_PhieuXuatKho.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S01F_PhieuXuatKho.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S01F_PhieuXuatKho.g', 3, N'TenDVT', 70, 3, NULL, NULL),
    (N'S01F_PhieuXuatKho.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S01F_PhieuXuatKho.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S01F_PhieuXuatKho.g', 6, N'GiaVon', 100, 3, NULL, NULL),
    (N'S01F_PhieuXuatKho.g', 7, N'ThanhTien', 110, 1, N'Sum', N'SoLuong*GiaVon'),
    (N'S01F_PhieuXuatKho.g', 8, N'GhiChu', 180, 3, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 3, N'MaDVT', 70, 3, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 4, N'MaKhoX', 80, 3, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 5, N'MaKhoN', 80, 3, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 6, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S01F_PhieuChuyenKho.g', 7, N'GiaVon', 100, 3, NULL, NULL),
    (N'S01F_PhieuChuyenKho.g', 8, N'ThanhTien', 110, 1, N'Sum', N'SoLuong*GiaVon'),
    (N'S01F_PhieuChuyenKho.g', 9, N'GhiChu', 180, 3, NULL, NULL),
    -- Cash receipt and payment (S05T_ThuChiTien_TM); the amount is typed
    (N'S05F_PhieuThuTien_TTK.g', 1, N'MaPhi', 100, 7, NULL, NULL),
    (N'S05F_PhieuThuTien_TTK.g', 2, N'TenPhi', 240, 3, NULL, NULL),
    (N'S05F_PhieuThuTien_TTK.g', 3, N'BoPhan', 90, 3, NULL, NULL),
    (N'S05F_PhieuThuTien_TTK.g', 4, N'TongTien', 120, 3, N'Sum', NULL),
    (N'S05F_PhieuThuTien_TTK.g', 5, N'GhiChu', 200, 3, NULL, NULL),
    (N'S05F_PhieuChiTien_CTK.g', 1, N'MaPhi', 100, 7, NULL, NULL),
    (N'S05F_PhieuChiTien_CTK.g', 2, N'TenPhi', 240, 3, NULL, NULL),
    (N'S05F_PhieuChiTien_CTK.g', 3, N'BoPhan', 90, 3, NULL, NULL),
    (N'S05F_PhieuChiTien_CTK.g', 4, N'TongTien', 120, 3, N'Sum', NULL),
    (N'S05F_PhieuChiTien_CTK.g', 5, N'GhiChu', 200, 3, NULL, NULL)
) v(Grid, DisplayIndex, ColName, ColSize, Mask, SubTotal, Expression)
INNER JOIN dbo.sys_ModuleGrid g ON g.GridID = 0 AND g.ColName = v.Grid
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid c WHERE c.GridID = g.ID AND c.ColName = v.ColName);
GO
