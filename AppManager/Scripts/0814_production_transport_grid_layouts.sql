-- The line-grid layouts (sys_ModuleGrid) of the last voucher grids of the menus that had none, as 0810 and 0812:
-- the transport settlement's trips and costs, the vehicle repair voucher, the glass breakage voucher, the
-- production vouchers (norms, process, request, assembly and production orders), the pawn contract and
-- the gift promotion. The forms that work their amounts in AfterEdit get the same formulas in their layout.
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Mask)
SELECT 0, v.Grid, 7
FROM (VALUES
    (N'LG_QuyetToanVC.g'),
    (N'LG_QuyetToanCP.g'),
    (N'LG_PhieuSuaChua.g'),
    (N'S06F_PhieuVoKinh.g'),
    (N'S06F_DinhMuc.g'),
    (N'S06F_QuyTrinhSX.g'),
    (N'S06F_DeNghiSX.g'),
    (N'S06F_LenhLapRapTD.g'),
    (N'S06F_LenhSanXuat.g'),
    (N'S09F_HDCamDo.g'),
    (N'S07F_KhuyenMaiHangTangHang.g')
) v(Grid)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid m WHERE m.GridID = 0 AND m.ColName = v.Grid);
GO
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, DisplayIndex, ColSize, Mask, SubTotal, Expression, ExpressionRunOnCols)
SELECT g.ID, v.ColName, v.DisplayIndex, v.ColSize, v.Mask, v.SubTotal, v.Expression, NULL
FROM (VALUES
    -- Transport settlement (LG_QuyetToanVC_ITEM): the dispatch order's trips that LG_GetQTVC_FLDX brings in, as the dispatch order
    (N'LG_QuyetToanVC.g', 1, N'MaTuyenGH', 110, 7, NULL, NULL),
    (N'LG_QuyetToanVC.g', 2, N'NoiNhan', 150, 3, NULL, NULL),
    (N'LG_QuyetToanVC.g', 3, N'NoiGiao', 150, 3, NULL, NULL),
    (N'LG_QuyetToanVC.g', 4, N'LoaiXe', 90, 3, NULL, NULL),
    (N'LG_QuyetToanVC.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'LG_QuyetToanVC.g', 6, N'TrongLuong', 90, 3, N'Sum', NULL),
    (N'LG_QuyetToanVC.g', 7, N'DonGiaVC', 110, 3, NULL, NULL),
    (N'LG_QuyetToanVC.g', 8, N'ThanhTienVC', 120, 1, N'Sum', N'DonGiaVC*SoLuong'),
    (N'LG_QuyetToanVC.g', 9, N'DonGiaTX', 100, 3, NULL, NULL),
    (N'LG_QuyetToanVC.g', 10, N'ThanhTienTX', 110, 1, N'Sum', N'DonGiaTX*SoLuong'),
    (N'LG_QuyetToanVC.g', 11, N'DonGiaXN', 100, 3, NULL, NULL),
    (N'LG_QuyetToanVC.g', 12, N'ThanhTienXN', 110, 1, N'Sum', N'DonGiaXN*SoLuong'),
    (N'LG_QuyetToanVC.g', 13, N'ThanhTien', 120, 1, N'Sum', N'ThanhTienVC'),
    (N'LG_QuyetToanVC.g', 14, N'GhiChu', 180, 3, NULL, NULL),
    -- Its costs (LG_QuyetToanVC_CPHI): TongTien = SoTien + TienVAT, as the form's ColExpression
    (N'LG_QuyetToanCP.g', 1, N'MaPhi', 110, 7, NULL, NULL),
    (N'LG_QuyetToanCP.g', 2, N'TenPhi', 220, 3, NULL, NULL),
    (N'LG_QuyetToanCP.g', 3, N'SoTien', 110, 3, N'Sum', NULL),
    (N'LG_QuyetToanCP.g', 4, N'TienVAT', 100, 3, N'Sum', NULL),
    (N'LG_QuyetToanCP.g', 5, N'TongTien', 120, 1, N'Sum', N'SoTien+TienVAT'),
    (N'LG_QuyetToanCP.g', 6, N'IsThuHo', 60, 3, NULL, NULL),
    (N'LG_QuyetToanCP.g', 7, N'IsChiHo', 60, 3, NULL, NULL),
    (N'LG_QuyetToanCP.g', 8, N'DoiTuong', 110, 3, NULL, NULL),
    (N'LG_QuyetToanCP.g', 9, N'GhiChu', 180, 3, NULL, NULL),
    -- Vehicle repair (S03T_HoaDonMua_ITEM): its AfterEdit's TienHang = SoLuong x DonGia and ThanhTien net of the discounts
    (N'LG_PhieuSuaChua.g', 1, N'MaBienThe', 110, 7, NULL, NULL),
    (N'LG_PhieuSuaChua.g', 2, N'TenHang', 260, 3, NULL, NULL),
    (N'LG_PhieuSuaChua.g', 3, N'MaDVT', 70, 3, NULL, NULL),
    (N'LG_PhieuSuaChua.g', 4, N'MaKho', 80, 3, NULL, NULL),
    (N'LG_PhieuSuaChua.g', 5, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'LG_PhieuSuaChua.g', 6, N'DonGia', 100, 3, NULL, NULL),
    (N'LG_PhieuSuaChua.g', 7, N'TienHang', 110, 1, N'Sum', N'SoLuong*DonGia'),
    (N'LG_PhieuSuaChua.g', 8, N'CK', 60, 3, NULL, NULL),
    (N'LG_PhieuSuaChua.g', 9, N'TienCK', 100, 3, N'Sum', N'(TienHang*CK)/100'),
    (N'LG_PhieuSuaChua.g', 10, N'ThanhTien', 110, 3, N'Sum', N'TienHang-TienCK-TienCK2'),
    (N'LG_PhieuSuaChua.g', 11, N'GhiChu', 180, 3, NULL, NULL),
    -- Glass breakage (the panes scanned in; the cause MaNN, the re-cut flag and the note are typed)
    (N'S06F_PhieuVoKinh.g', 1, N'MaTam', 120, 7, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 2, N'SoLenh', 110, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 3, N'TenKH', 180, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 4, N'TenHang', 200, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 5, N'KichThuoc', 120, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 6, N'M2', 80, 1, N'Sum', NULL),
    (N'S06F_PhieuVoKinh.g', 7, N'DaQua', 160, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 8, N'MaNN', 110, 3, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 9, N'TenNN', 160, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 10, N'LamLai', 70, 3, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 11, N'MaTamMoi', 120, 1, NULL, NULL),
    (N'S06F_PhieuVoKinh.g', 12, N'GhiChu', 180, 3, NULL, NULL),
    -- Production norm (S06T_DinhMuc_Item): the materials of the finished good
    (N'S06F_DinhMuc.g', 1, N'MaNVL', 120, 7, NULL, NULL),
    (N'S06F_DinhMuc.g', 2, N'DVTNVL', 70, 3, NULL, NULL),
    (N'S06F_DinhMuc.g', 3, N'SoLuong', 90, 3, N'Sum', NULL),
    (N'S06F_DinhMuc.g', 4, N'KhoNVL', 90, 3, NULL, NULL),
    (N'S06F_DinhMuc.g', 5, N'GhiChu', 200, 3, NULL, NULL),
    -- Production process (S06T_QuyTrinhSX_Item): its stages in order
    (N'S06F_QuyTrinhSX.g', 1, N'STT', 50, 3, NULL, NULL),
    (N'S06F_QuyTrinhSX.g', 2, N'MaCD', 110, 7, NULL, NULL),
    (N'S06F_QuyTrinhSX.g', 3, N'TenCD', 240, 3, NULL, NULL),
    (N'S06F_QuyTrinhSX.g', 4, N'GhiChu', 200, 3, NULL, NULL),
    -- Production request (S06T_DeNghiSX_Item)
    (N'S06F_DeNghiSX.g', 1, N'MaHang', 120, 7, NULL, NULL),
    (N'S06F_DeNghiSX.g', 2, N'MaDVT', 70, 3, NULL, NULL),
    (N'S06F_DeNghiSX.g', 3, N'SoLuong', 90, 3, N'Sum', NULL),
    (N'S06F_DeNghiSX.g', 4, N'NgayGiao', 100, 3, NULL, NULL),
    (N'S06F_DeNghiSX.g', 5, N'GhiChu', 200, 3, NULL, NULL),
    -- Assembly / disassembly order (S06T_LapRapTD_Item)
    (N'S06F_LenhLapRapTD.g', 1, N'MaHang', 120, 7, NULL, NULL),
    (N'S06F_LenhLapRapTD.g', 2, N'MaDVT', 70, 3, NULL, NULL),
    (N'S06F_LenhLapRapTD.g', 3, N'SoLuong', 90, 3, N'Sum', NULL),
    (N'S06F_LenhLapRapTD.g', 4, N'MaKho', 90, 3, NULL, NULL),
    (N'S06F_LenhLapRapTD.g', 5, N'GhiChu', 200, 3, NULL, NULL),
    -- Production order (S06T_LenhSX_Item): the materials and the stage that takes them
    (N'S06F_LenhSanXuat.g', 1, N'MaNVL', 120, 7, NULL, NULL),
    (N'S06F_LenhSanXuat.g', 2, N'DVTNVL', 70, 3, NULL, NULL),
    (N'S06F_LenhSanXuat.g', 3, N'SoLuong', 90, 3, N'Sum', NULL),
    (N'S06F_LenhSanXuat.g', 4, N'KhoNVL', 90, 3, NULL, NULL),
    (N'S06F_LenhSanXuat.g', 5, N'MaCD', 100, 3, NULL, NULL),
    (N'S06F_LenhSanXuat.g', 6, N'GhiChu', 200, 3, NULL, NULL),
    -- Pawn contract (S09T_HopDong_ITEM): its AfterEdit's TienCK = SoLuong x DonGia x CK / 100 and ThanhTien = SoLuong x DonGia - TienCK
    (N'S09F_HDCamDo.g', 1, N'MaHang', 110, 7, NULL, NULL),
    (N'S09F_HDCamDo.g', 2, N'TenHang', 240, 3, NULL, NULL),
    (N'S09F_HDCamDo.g', 3, N'MaDVT', 70, 3, NULL, NULL),
    (N'S09F_HDCamDo.g', 4, N'SoLuong', 80, 3, N'Sum', NULL),
    (N'S09F_HDCamDo.g', 5, N'DonGia', 110, 3, NULL, NULL),
    (N'S09F_HDCamDo.g', 6, N'CK', 60, 3, NULL, NULL),
    (N'S09F_HDCamDo.g', 7, N'TienCK', 100, 3, N'Sum', N'(SoLuong*DonGia*CK)/100'),
    (N'S09F_HDCamDo.g', 8, N'ThanhTien', 120, 3, N'Sum', N'SoLuong*DonGia-TienCK'),
    (N'S09F_HDCamDo.g', 9, N'GhiChu', 180, 3, NULL, NULL),
    -- Gift promotion (S07T_KhuyenMai_TangHang): the goods of each group, KMai ticking the ones given
    (N'S07F_KhuyenMaiHangTangHang.g', 1, N'NhomKM', 70, 3, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 2, N'MaHang', 110, 5, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 3, N'BarCode', 110, 1, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 4, N'TenHang', 240, 1, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 5, N'DVT', 70, 1, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 6, N'SoLuong', 80, 3, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 7, N'KMai', 60, 3, NULL, NULL),
    (N'S07F_KhuyenMaiHangTangHang.g', 8, N'GhiChu', 180, 3, NULL, NULL)
) v(Grid, DisplayIndex, ColName, ColSize, Mask, SubTotal, Expression)
INNER JOIN dbo.sys_ModuleGrid g ON g.GridID = 0 AND g.ColName = v.Grid
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid c WHERE c.GridID = g.ID AND c.ColName = v.ColName);
GO
