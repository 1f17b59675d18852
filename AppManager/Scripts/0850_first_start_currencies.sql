-- The currencies that a first start needs with QLDaTienTe = 1: no screen makes them (the currency
-- list's "Thêm" opens the rates of the selected currency). VND is the home currency
-- (ThamSoHeThong.DongTienNguyenTe, the customer groups' default MaTien); USD is the other one the
-- code knows (DataUtil's amount in words), and the Vietcombank rate update fills the rates of the
-- currencies listed here.
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_LoaiTienTe WHERE LoaiTienTe = N'VND')
    INSERT INTO dbo.S00T_LoaiTienTe (LoaiTienTe, TenTienTe_V, TenTienTe_E) VALUES (N'VND', N'Việt Nam đồng', N'Vietnamese dong');
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_LoaiTienTe WHERE LoaiTienTe = N'USD')
    INSERT INTO dbo.S00T_LoaiTienTe (LoaiTienTe, TenTienTe_V, TenTienTe_E) VALUES (N'USD', N'Đô la Mỹ', N'US dollar');
GO
