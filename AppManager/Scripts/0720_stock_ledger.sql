-- Objects that the code reads and no earlier script ships:
--  * S10V_SoHangHoa: the goods ledger S10T_SoHangHoa (0690) without cancelled rows. Reader:
--    Pos_DanhMuc/HangHoaRepository.DvtDaPhatSinh (units already used for an item: MaHang, DVT).
--  * S13F_SoNguoiPhuThuoc(@MaNV, @Ngay): the employee's dependants in force at the date, from
--    S13T_NguoiPhuThuoc: the months TuThang..DenThang (first days of months; DenThang NULL = open).
--    NULL when the employee has no dependant rows at all, so the callers fall back to
--    S13T_HoSoNhanSu.SoNguoiPhuThuoc (LuongRepository, NguoiPhuThuocRepository, ChiTraRepository).
--  * sys_GetDayIsMonth(@Thang, @Nam): the number of days of the month (BKDanhMuc "cập nhật kỳ tài
--    chính", DmTaiKhoanLoader: DenNgay = last day of the period's month).

IF OBJECT_ID(N'[dbo].[S10V_SoHangHoa]') IS NOT NULL DROP VIEW [dbo].[S10V_SoHangHoa];
GO
CREATE VIEW [dbo].[S10V_SoHangHoa] AS
SELECT ID, ID1, ID2, ID1Ref, ID2Ref, LoaiCT, LoaiNX, NgayLap, MaKH, MaKho, ViTriKho,
       MaHang, MaBienThe, DVT, MaDVT, SLNhap, SLXuat, TienNhap, TienXuat, IdLot, SoLot, HanDung, DienGiai
FROM dbo.S10T_SoHangHoa
WHERE Huy = 0;
GO

IF OBJECT_ID(N'[dbo].[S13F_SoNguoiPhuThuoc]') IS NOT NULL DROP FUNCTION [dbo].[S13F_SoNguoiPhuThuoc];
GO
CREATE FUNCTION [dbo].[S13F_SoNguoiPhuThuoc] (@MaNV nvarchar(50), @Ngay date)
RETURNS int
AS
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.S13T_NguoiPhuThuoc WHERE MaNV = @MaNV) RETURN NULL;
    RETURN (SELECT COUNT(*) FROM dbo.S13T_NguoiPhuThuoc
            WHERE MaNV = @MaNV AND DATEDIFF(month, TuThang, @Ngay) >= 0
              AND (DenThang IS NULL OR DATEDIFF(month, @Ngay, DenThang) >= 0));
END
GO

IF OBJECT_ID(N'[dbo].[sys_GetDayIsMonth]') IS NOT NULL DROP FUNCTION [dbo].[sys_GetDayIsMonth];
GO
CREATE FUNCTION [dbo].[sys_GetDayIsMonth] (@Thang int, @Nam int)
RETURNS int
AS
BEGIN
    RETURN DAY(DATEADD(day, -1, DATEADD(month, 1, DATEFROMPARTS(@Nam, @Thang, 1))));
END
GO
