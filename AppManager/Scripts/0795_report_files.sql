-- The report file of each report type that a print or export loads (sys_Report: LoaiBaoCao, the
-- caller's report code, to FileReport, a file of BaoCao/Reports beside the program; STT 0 is the
-- type's default). The files ship with the build (AppManager/BaoCao).
INSERT INTO dbo.sys_Report (LoaiBaoCao, FileReport, TenReport_V, STT)
SELECT v.LoaiBaoCao, v.FileReport, v.TenReport_V, 0
FROM (VALUES
    (N'S04F_HoaDonBanSi', N'S04F_HoaDonBanSi.frx', N'Hóa đơn bán hàng'),
    (N'S03F_HoaDonMuaHang', N'S03F_HoaDonMuaHang.frx', N'Hóa đơn mua hàng'),
    (N'S01F_PhieuNhapKho', N'S01F_PhieuNhapKho.frx', N'Phiếu nhập kho'),
    (N'S05F_PhieuThuTien_TTK_TM', N'S05F_PhieuThuTien.frx', N'Phiếu thu tiền mặt'),
    (N'S05F_PhieuThuTien_TTK_NH', N'S05F_PhieuThuTien.frx', N'Phiếu thu ngân hàng'),
    (N'S10F_BC_ChiTietBanHangPTLaiLo', N'S10F_BC_ChiTietBanHangPTLaiLo.frx', N'Báo cáo lãi lỗ chi tiết bán hàng'),
    (N'S10F_BC_NhapXuatTon', N'S10F_BC_NhapXuatTon.frx', N'Báo cáo tổng hợp nhập xuất tồn')
) AS v (LoaiBaoCao, FileReport, TenReport_V)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_Report r WHERE r.LoaiBaoCao = v.LoaiBaoCao AND r.FileReport = v.FileReport);
GO

-- The voucher prints add the goods' details to their lines: DanhMucs.FillHangHoaExtra reads
-- S00T_HangHoa.CheckWarehouse with the goods' other columns.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_HangHoa') AND name = N'CheckWarehouse')
    ALTER TABLE dbo.S00T_HangHoa ADD CheckWarehouse bit NULL;
GO
