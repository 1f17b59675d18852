-- The report file of each report type that a print or export loads (sys_Report: LoaiBaoCao, the
-- caller's report code, to FileReport, a file of BaoCao/Reports beside the program; STT 0 is the
-- type's default; an …_Excel type names an Excel template of BaoCao/Excels). The files ship with the build
-- (AppManager/BaoCao).
INSERT INTO dbo.sys_Report (LoaiBaoCao, FileReport, TenReport_V, STT)
SELECT v.LoaiBaoCao, v.FileReport, v.TenReport_V, 0
FROM (VALUES
    (N'S04F_HoaDonBanSi', N'S04F_HoaDonBanSi.frx', N'Hóa đơn bán hàng'),
    (N'S04F_HoaDonBanLe', N'rptHoaDonBanLe.frx', N'Hóa đơn bán lẻ'),
    (N'S04F_DonDatHangBan', N'S04F_DonDatHangBan.frx', N'Đơn đặt hàng bán'),
    (N'S03F_HoaDonMuaHang', N'S03F_HoaDonMuaHang.frx', N'Hóa đơn mua hàng'),
    (N'S01F_PhieuNhapKho', N'S01F_PhieuNhapKho.frx', N'Phiếu nhập kho'),
    (N'S01F_PhieuXuatKho', N'S01F_PhieuXuatKho.frx', N'Phiếu xuất kho'),
    (N'S01F_PhieuChuyenKho', N'S01F_PhieuChuyenKho.frx', N'Phiếu chuyển kho'),
    (N'S05F_PhieuThuTien_TTK_TM', N'S05F_PhieuThuTien.frx', N'Phiếu thu tiền mặt'),
    (N'S05F_PhieuThuTien_TTK_NH', N'S05F_PhieuThuTien.frx', N'Phiếu thu ngân hàng'),
    (N'S05F_PhieuChiTien_CTK_TM', N'S05F_PhieuChiTien.frx', N'Phiếu chi tiền mặt'),
    (N'S05F_PhieuChiTien_CTK_NH', N'S05F_PhieuChiTien.frx', N'Phiếu chi ngân hàng'),
    (N'S05F_PhieuThuTien_Mat', N'S05F_PhieuThuTien_KH.frx', N'Phiếu thu tiền hàng'),
    (N'S05F_PhieuThuTien_NH', N'S05F_PhieuThuTien_KH.frx', N'Phiếu thu tiền hàng qua ngân hàng'),
    (N'S05F_PhieuChiTien_Mat', N'S05F_PhieuChiTien_KH.frx', N'Phiếu chi tiền hàng'),
    (N'S05F_PhieuChiTien_NH', N'S05F_PhieuChiTien_KH.frx', N'Phiếu chi tiền hàng qua ngân hàng'),
    (N'S05F_PhieuThuTien_TCN_TM', N'S05F_PhieuThuTien_CN.frx', N'Phiếu thu công nợ'),
    (N'S05F_PhieuThuTien_TCN_NH', N'S05F_PhieuThuTien_CN.frx', N'Phiếu thu công nợ qua ngân hàng'),
    (N'S05F_PhieuChiTien_CCN_TM', N'S05F_PhieuChiTien_CN.frx', N'Phiếu chi công nợ'),
    (N'S05F_PhieuChiTien_CCN_NH', N'S05F_PhieuChiTien_CN.frx', N'Phiếu chi công nợ qua ngân hàng'),
    (N'S06F_LenhSXKinh', N'S06F_LenhSXKinh.frx', N'Lệnh sản xuất kính'),
    (N'S06F_PhieuCatKinh', N'S06F_PhieuCatKinh.frx', N'Phiếu cắt kính'),
    (N'S06F_PhieuVoKinh', N'S06F_PhieuVoKinh.frx', N'Phiếu kính vỡ'),
    (N'LG_DonHangVC', N'LG_DonHangVC.frx', N'Đơn hàng vận chuyển'),
    (N'LG_QuyetToanVC', N'LG_QuyetToanVC.frx', N'Quyết toán vận chuyển'),
    (N'LG_PhieuSuaChua', N'LG_PhieuSuaChua.frx', N'Phiếu sửa chữa'),
    (N'S02F_TaoBarCode', N'S02F_TaoBarCode.frx', N'Tem mã vạch'),
    (N'S04F_InTemNhomKinh', N'S04F_InTemNhomKinh.frx', N'Tem nhôm kính'),
    (N'S06F_LenhSXKinh_Tem', N'S06F_LenhSXKinh_Tem.frx', N'Tem tấm kính'),
    (N'S10F_BC_ChiTietBanHangPTLaiLo', N'S10F_BC_ChiTietBanHangPTLaiLo.frx', N'Báo cáo lãi lỗ chi tiết bán hàng'),
    (N'S10F_BC_NhapXuatTon', N'S10F_BC_NhapXuatTon.frx', N'Báo cáo tổng hợp nhập xuất tồn'),
    (N'S10F_BC_SoQuyTienMat', N'S10F_BC_SoQuyTienMat.frx', N'Sổ quỹ tiền mặt'),
    (N'S10F_BC_TongHopDoanhThuNgay', N'S10F_BC_TongHopDoanhThuNgay.frx', N'Báo cáo tổng hợp doanh thu theo ngày'),
    (N'S10F_BCDoanhThuNhomTheoNgay', N'S10F_BCDoanhThuNhomTheoNgay.frx', N'Báo cáo doanh số nhóm theo ngày'),
    (N'S10S_NhatKyGiaoHang', N'S10S_NhatKyGiaoHang.frx', N'Nhật ký giao hàng'),
    (N'S08F_PXKTuLGC_Excel', N'S08F_PXKTuLGC.xlsx', N'Phiếu xuất kho chi tiết'),
    (N'S08F_PXKTuLGC_Excel', N'S08F_PXKTuLGC_TongHop.xlsx', N'Phiếu xuất kho tổng hợp')
) AS v (LoaiBaoCao, FileReport, TenReport_V)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_Report r WHERE r.LoaiBaoCao = v.LoaiBaoCao AND r.FileReport = v.FileReport);
GO

-- The voucher prints add the goods' details to their lines: DanhMucs.FillHangHoaExtra reads
-- S00T_HangHoa.CheckWarehouse with the goods' other columns.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.S00T_HangHoa') AND name = N'CheckWarehouse')
    ALTER TABLE dbo.S00T_HangHoa ADD CheckWarehouse bit NULL;
GO

-- The print settings (PanelPrintReportSetting) show and keep the company's logo on its row.
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.CompanyInfo') AND name = N'Logo')
    ALTER TABLE dbo.CompanyInfo ADD Logo varbinary(max) NULL;
GO

-- and keep the signers' names and the five extra fields that it edits (its boxes txtGiamDoc … txtField5).
IF NOT EXISTS (SELECT 1 FROM sys.columns WHERE object_id = OBJECT_ID(N'dbo.CompanyInfo') AND name = N'GiamDoc')
    ALTER TABLE dbo.CompanyInfo ADD GiamDoc nvarchar(255) NULL, KeToanTruong nvarchar(255) NULL, ThuKho nvarchar(255) NULL,
        ThuQuy nvarchar(255) NULL, NguoiInPhieu nvarchar(255) NULL, Field1 nvarchar(255) NULL, Field2 nvarchar(255) NULL,
        Field3 nvarchar(255) NULL, Field4 nvarchar(255) NULL, Field5 nvarchar(255) NULL;
GO
