-- The modules that the POS view provider registers, enabled (ModuleRegistry reads the rows of
-- sys_Module; a module without a row stays locked). ModuleID is the program's ModuleType number.
INSERT INTO dbo.sys_Module (ModuleID, ModuleName, Title, ShowOrder, SoftType, Enabled)
SELECT v.ModuleID, v.ModuleName, v.Title, v.ShowOrder, v.ModuleName, 1
FROM (VALUES
    (100, N'lblCNCustom', N'Công việc', 1),
    (1, N'lblCN1HeThong', N'Hệ Thống', 2),
    (2, N'lblCN2DanhMuc', N'Danh Mục', 3),
    (3, N'lblCN5BanHang', N'Bán Hàng', 4),
    (4, N'lblCN6MuaHang', N'Mua Hàng', 5),
    (5, N'lblCN9CongNo', N'Công Nợ', 6),
    (6, N'lblCN7Kho', N'Tồn Kho', 7),
    (7, N'lblCN4ThuChiTien', N'Thu Chi', 8),
    (8, N'lblCN3KhuyenMai', N'Khuyến Mãi', 9),
    (9, N'lblCN8QuanTri', N'Quản Trị', 10),
    (11, N'lblCN13TaiChinh', N'Tài chính', 11),
    (12, N'lblCN14SanXuat', N'Sản xuất', 12),
    (10, N'lblCN10GiaCong', N'Gia Công', 13),
    (14, N'lblCN11VanTai', N'Vận Tải', 14)
) AS v (ModuleID, ModuleName, Title, ShowOrder)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_Module m WHERE m.ModuleID = v.ModuleID);
GO
