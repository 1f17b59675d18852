-- The document types that approval is declared for ("Khai báo xét duyệt", LookupApprovalNghiepVu):
-- those whose lists submit and approve through sys_spRelease / sys_spApproval, with the header
-- table that the declaration's tblInfo takes (S00T_KhaiBaoDuyet) and that carries ApprovalStatus.
-- The catalog of document types (lblS00F_NghiepVu) is shown to super users only, so a new
-- database has them.
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_NghiepVu WHERE MaNVu = N'YCMH')
    INSERT INTO dbo.S00T_NghiepVu (MaNVu, Ten_V, Ten_E, TableInfo, TableItem) VALUES (N'YCMH', N'Yêu cầu mua hàng', N'Purchase request', N'S03T_YCMuaHang_INFO', N'S03T_YCMuaHang_Item');
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_NghiepVu WHERE MaNVu = N'DMSX')
    INSERT INTO dbo.S00T_NghiepVu (MaNVu, Ten_V, Ten_E, TableInfo, TableItem) VALUES (N'DMSX', N'Định mức sản xuất', N'Bill of materials', N'S06T_DinhMuc_INFO', N'S06T_DinhMuc_Item');
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_NghiepVu WHERE MaNVu = N'QTSX')
    INSERT INTO dbo.S00T_NghiepVu (MaNVu, Ten_V, Ten_E, TableInfo, TableItem) VALUES (N'QTSX', N'Quy trình sản xuất', N'Production process', N'S06T_QuyTrinhSX_INFO', N'S06T_QuyTrinhSX_Item');
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_NghiepVu WHERE MaNVu = N'DNSX')
    INSERT INTO dbo.S00T_NghiepVu (MaNVu, Ten_V, Ten_E, TableInfo, TableItem) VALUES (N'DNSX', N'Đề nghị sản xuất', N'Production request', N'S06T_DeNghiSX_INFO', N'S06T_DeNghiSX_Item');
GO
