-- The line-grid layouts (sys_ModuleGrid) of more voucher grids of the menus that had none, as 0810: the repair
-- and retail invoices, the cash receipt and payment by invoices, the invoice-total promotion and the dispatch order.
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Mask)
SELECT 0, v.Grid, 7
FROM (VALUES
    (N'S04F_HoaDonSuaChua.g'),
    (N'S04F_HoaDonBanLe.g'),
    (N'S05F_PhieuThuTien_TCN.g'),
    (N'S05F_PhieuChiTien_CCN.g'),
    (N'S07F_KhuyenMaiHoaDon.g'),
    (N'LG_LenhDieuXe.g')
) v(Grid)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid m WHERE m.GridID = 0 AND m.ColName = v.Grid);
GO
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, DisplayIndex, ColSize, Mask, SubTotal, Expression, ExpressionRunOnCols)
SELECT g.ID, v.ColName, v.DisplayIndex, v.ColSize, v.Mask, v.SubTotal, v.Expression, NULL
FROM (VALUES
    -- Repair invoice (S04T_HOADONBAN_ITEM), as the wholesale invoice
    (N'S04F_HoaDonSuaChua.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 3, N'TenDVT', 70, 3, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S04F_HoaDonSuaChua.g', 6, N'GiaBan', 100, 3, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 7, N'TienHang', 110, 1, N'Sum', N'SoLuong*GiaBan'),
    (N'S04F_HoaDonSuaChua.g', 8, N'CK', 60, 3, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 9, N'TienCK', 100, 1, N'Sum', N'(TienHang*CK)/100'),
    (N'S04F_HoaDonSuaChua.g', 10, N'TyLeVAT', 60, 3, NULL, NULL),
    (N'S04F_HoaDonSuaChua.g', 11, N'TienVAT', 100, 1, N'Sum', N'(TyLeVAT*(TienHang-TienCK-TienCK2))/100'),
    (N'S04F_HoaDonSuaChua.g', 12, N'ThanhTien', 110, 1, N'Sum', N'TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP'),
    (N'S04F_HoaDonSuaChua.g', 13, N'GhiChu', 180, 3, NULL, NULL),
    -- Retail invoice of the invoice screen (S04T_HOADONBAN_ITEM), as the repair invoice
    (N'S04F_HoaDonBanLe.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 3, N'MaDVT', 70, 3, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S04F_HoaDonBanLe.g', 6, N'GiaBan', 100, 3, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 7, N'TienHang', 110, 1, N'Sum', N'SoLuong*GiaBan'),
    (N'S04F_HoaDonBanLe.g', 8, N'CK', 60, 3, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 9, N'TienCK', 100, 1, N'Sum', N'(TienHang*CK)/100'),
    (N'S04F_HoaDonBanLe.g', 10, N'TyLeVAT', 60, 3, NULL, NULL),
    (N'S04F_HoaDonBanLe.g', 11, N'TienVAT', 100, 1, N'Sum', N'(TyLeVAT*(TienHang-TienCK-TienCK2))/100'),
    (N'S04F_HoaDonBanLe.g', 12, N'ThanhTien', 110, 1, N'Sum', N'TienHang-TienCK-TienCK2+TienVAT+ThanhTienGC+ThanhTienDV+ThanhTienCP'),
    (N'S04F_HoaDonBanLe.g', 13, N'GhiChu', 180, 3, NULL, NULL),
    -- Receipt by invoices (S05T_ThuChiTien_CN): the invoices the form brings in, their remaining amount and the amount typed against each (TienTT)
    (N'S05F_PhieuThuTien_TCN.g', 1, N'MaHD2', 120, 1, NULL, NULL),
    (N'S05F_PhieuThuTien_TCN.g', 2, N'SoHoaDon', 90, 1, NULL, NULL),
    (N'S05F_PhieuThuTien_TCN.g', 3, N'NgayHoaDon', 90, 1, NULL, NULL),
    (N'S05F_PhieuThuTien_TCN.g', 4, N'TienHD', 110, 1, N'Sum', NULL),
    (N'S05F_PhieuThuTien_TCN.g', 5, N'TienCL', 110, 1, N'Sum', NULL),
    (N'S05F_PhieuThuTien_TCN.g', 6, N'TienTT', 110, 3, N'Sum', NULL),
    (N'S05F_PhieuThuTien_TCN.g', 7, N'TienCanTru', 100, 1, N'Sum', NULL),
    (N'S05F_PhieuThuTien_TCN.g', 8, N'GhiChu', 180, 3, NULL, NULL),
    -- Payment by invoices (S05T_ThuChiTien_CN), as the receipt
    (N'S05F_PhieuChiTien_CCN.g', 1, N'MaHD2', 120, 1, NULL, NULL),
    (N'S05F_PhieuChiTien_CCN.g', 2, N'SoHoaDon', 90, 1, NULL, NULL),
    (N'S05F_PhieuChiTien_CCN.g', 3, N'NgayHoaDon', 90, 1, NULL, NULL),
    (N'S05F_PhieuChiTien_CCN.g', 4, N'TienHD', 110, 1, N'Sum', NULL),
    (N'S05F_PhieuChiTien_CCN.g', 5, N'TienCL', 110, 1, N'Sum', NULL),
    (N'S05F_PhieuChiTien_CCN.g', 6, N'TienTT', 110, 3, N'Sum', NULL),
    (N'S05F_PhieuChiTien_CCN.g', 7, N'TienCanTru', 100, 1, N'Sum', NULL),
    (N'S05F_PhieuChiTien_CCN.g', 8, N'GhiChu', 180, 3, NULL, NULL),
    -- Invoice-total promotion (S07T_KhuyenMai_HoaDon): bands from TuGiaTri to DenGiaTri with a rate or an amount
    (N'S07F_KhuyenMaiHoaDon.g', 1, N'TuGiaTri', 120, 7, NULL, NULL),
    (N'S07F_KhuyenMaiHoaDon.g', 2, N'DenGiaTri', 120, 3, NULL, NULL),
    (N'S07F_KhuyenMaiHoaDon.g', 3, N'CK', 70, 3, NULL, NULL),
    (N'S07F_KhuyenMaiHoaDon.g', 4, N'TienCK', 110, 3, NULL, NULL),
    (N'S07F_KhuyenMaiHoaDon.g', 5, N'GhiChu', 200, 3, NULL, NULL),
    -- Dispatch order (LG_LenhDieuXe_ITEM), as the transport order, with the driver (TX) and loading (XN) amounts
    (N'LG_LenhDieuXe.g', 1, N'MaTuyenGH', 110, 7, NULL, NULL),
    (N'LG_LenhDieuXe.g', 2, N'NoiNhan', 150, 3, NULL, NULL),
    (N'LG_LenhDieuXe.g', 3, N'NoiGiao', 150, 3, NULL, NULL),
    (N'LG_LenhDieuXe.g', 4, N'LoaiXe', 90, 3, NULL, NULL),
    (N'LG_LenhDieuXe.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'LG_LenhDieuXe.g', 6, N'TrongLuong', 90, 3, N'Sum', NULL),
    (N'LG_LenhDieuXe.g', 7, N'DonGiaVC', 110, 3, NULL, NULL),
    (N'LG_LenhDieuXe.g', 8, N'ThanhTienVC', 120, 1, N'Sum', N'DonGiaVC*SoLuong'),
    (N'LG_LenhDieuXe.g', 9, N'DonGiaTX', 100, 3, NULL, NULL),
    (N'LG_LenhDieuXe.g', 10, N'ThanhTienTX', 110, 1, N'Sum', N'DonGiaTX*SoLuong'),
    (N'LG_LenhDieuXe.g', 11, N'DonGiaXN', 100, 3, NULL, NULL),
    (N'LG_LenhDieuXe.g', 12, N'ThanhTienXN', 110, 1, N'Sum', N'DonGiaXN*SoLuong'),
    (N'LG_LenhDieuXe.g', 13, N'ThanhTien', 120, 1, N'Sum', N'ThanhTienVC'),
    (N'LG_LenhDieuXe.g', 14, N'GhiChu', 180, 3, NULL, NULL)
) v(Grid, DisplayIndex, ColName, ColSize, Mask, SubTotal, Expression)
INNER JOIN dbo.sys_ModuleGrid g ON g.GridID = 0 AND g.ColName = v.Grid
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid c WHERE c.GridID = g.ID AND c.ColName = v.ColName);
GO
