-- The line-grid layouts (sys_ModuleGrid) and captions (sys_I18n) of the outsourcing quotation and contract
-- (S09F_PhieuBaoGia.g, S09F_PhieuHopDong.g, lines S09T_HopDong_ITEM), as 0796/0797 ship those of the main
-- vouchers. The goods lookup sits on MaBienThe and the unit lookup on TenDVT (the forms' Setupform); the
-- forms' AfterEdit computes TienCK and ThanhTien (with STCK/STTien), so the layout has no formulas.
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Mask)
SELECT 0, v.Grid, 7
FROM (VALUES (N'S09F_PhieuBaoGia.g'), (N'S09F_PhieuHopDong.g')) v(Grid)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid m WHERE m.GridID = 0 AND m.ColName = v.Grid);
GO
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, DisplayIndex, ColSize, Mask, SubTotal)
SELECT g.ID, v.ColName, v.DisplayIndex, v.ColSize, v.Mask, v.SubTotal
FROM (VALUES
    (1, N'MaBienThe', 110, 7, NULL),
    (2, N'TenHang', 260, 3, NULL),
    (3, N'TenDVT', 70, 3, NULL),
    (4, N'SoLuong', 80, 3, N'Sum'),
    (5, N'DonGia', 100, 3, NULL),
    (6, N'CK', 60, 3, NULL),
    (7, N'TienCK', 100, 3, N'Sum'),
    (8, N'ThanhTien', 110, 3, N'Sum'),
    (9, N'GhiChu', 180, 3, NULL)
) v(DisplayIndex, ColName, ColSize, Mask, SubTotal)
INNER JOIN dbo.sys_ModuleGrid g ON g.GridID = 0 AND g.ColName IN (N'S09F_PhieuBaoGia.g', N'S09F_PhieuHopDong.g')
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid c WHERE c.GridID = g.ID AND c.ColName = v.ColName);
GO
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT g.ColName, c.ColName, v.Caption
FROM (VALUES
    (N'MaBienThe', N'Mã hàng'),
    (N'TenHang', N'Tên hàng'),
    (N'TenDVT', N'ĐVT'),
    (N'SoLuong', N'Số lượng'),
    (N'DonGia', N'Đơn giá'),
    (N'CK', N'% CK'),
    (N'TienCK', N'Tiền CK'),
    (N'ThanhTien', N'Thành tiền'),
    (N'GhiChu', N'Ghi chú')
) v(ColName, Caption)
INNER JOIN dbo.sys_ModuleGrid c ON c.ColName = v.ColName
INNER JOIN dbo.sys_ModuleGrid g ON g.ID = c.GridID AND g.GridID = 0
WHERE g.ColName IN (N'S09F_PhieuBaoGia.g', N'S09F_PhieuHopDong.g')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = g.ColName AND i.I18nCode = c.ColName);
GO
