-- The column captions of the line-grid layouts of 0810 (sys_I18n, form = the grid name, code = the column), as
-- 0797 ships those of 0796: without one the header shows the column name.
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT g.ColName, c.ColName, v.Caption
FROM (VALUES
    (N'MaBienThe', N'Mã hàng'),
    (N'TenHang', N'Tên hàng'),
    (N'MaDVT', N'ĐVT'),
    (N'MaKho', N'Mã kho'),
    (N'SoLuong', N'Số lượng'),
    (N'DonGia', N'Đơn giá'),
    (N'TienHang', N'Tiền hàng'),
    (N'CK', N'% CK'),
    (N'TienCK', N'Tiền CK'),
    (N'TyLeVAT', N'% VAT'),
    (N'TienVAT', N'Tiền VAT'),
    (N'ThanhTien', N'Thành tiền'),
    (N'GhiChu', N'Ghi chú'),
    (N'GiaBan', N'Đơn giá'),
    (N'GiaVon', N'Giá vốn'),
    (N'MaKH', N'Nhà cung cấp'),
    (N'NgayCanHang', N'Ngày cần hàng'),
    (N'MaTuyenGH', N'Tuyến giao hàng'),
    (N'NoiNhan', N'Nơi nhận'),
    (N'NoiGiao', N'Nơi giao'),
    (N'LoaiXe', N'Loại xe'),
    (N'TrongLuong', N'Trọng lượng'),
    (N'DonGiaVC', N'Đơn giá VC'),
    (N'ThanhTienVC', N'Tiền VC'),
    (N'MaHangX', N'Mã hàng xuất'),
    (N'TenHangX', N'Tên hàng xuất'),
    (N'TenDVTX', N'ĐVT xuất'),
    (N'MaKhoX', N'Kho xuất'),
    (N'SoLuongX', N'SL xuất'),
    (N'GiaVonX', N'Giá vốn xuất'),
    (N'ThanhTienX', N'Tiền xuất'),
    (N'MaHangN', N'Mã hàng nhập'),
    (N'TenHangN', N'Tên hàng nhập'),
    (N'TenDVTN', N'ĐVT nhập'),
    (N'MaKhoN', N'Kho nhập'),
    (N'SoLuongN', N'SL nhập'),
    (N'GiaVonN', N'Giá vốn nhập'),
    (N'ThanhTienN', N'Tiền nhập'),
    (N'SLTon', N'Tồn sổ sách'),
    (N'DVT', N'ĐVT'),
    (N'ColApDungGT', N'Áp dụng theo'),
    (N'TuGiaTri', N'Từ giá trị'),
    (N'DenGiaTri', N'Đến giá trị'),
    (N'UpdateGia', N'Cập nhật giá'),
    (N'UpdateCK', N'Cập nhật CK'),
    (N'DotTT', N'Đợt'),
    (N'TenKHTT_V', N'Tên đợt'),
    (N'SoNgayTT', N'Số ngày TT'),
    (N'TyLeTT', N'% thanh toán'),
    (N'SoTienTT', N'Số tiền TT')
) v(ColName, Caption)
INNER JOIN dbo.sys_ModuleGrid c ON c.ColName = v.ColName
INNER JOIN dbo.sys_ModuleGrid g ON g.ID = c.GridID AND g.GridID = 0
WHERE g.ColName IN (N'S04F_DonDatHangBan.g', N'S04F_PhieuTraHangKH.g', N'S03F_YeuCauMuaHang.g',
                    N'S03F_DonDatHangMua.g', N'S03F_PhieuTraHangNCC.g', N'S04F_HoaDonDichVu.g',
                    N'LG_DonHangVC.g', N'S01F_PhieuCKhoCMa.g', N'S01F_PhieuKiemKe', N'S01F_PhieuDeNghiNK.g',
                    N'S01F_PhieuDeNghiXK.g', N'S07F_KhuyenMaiMaHang.g', N'S09F_PhieuHopDong.gDotTT')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = g.ColName AND i.I18nCode = c.ColName);
GO
