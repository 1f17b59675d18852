-- The walk-in customer that a first start needs: 'KhachLe', which the retail screens put on every
-- invoice without a customer (S04F_HoaDonBanLeV2.SetKhachLe, S04F_HoaDonBanLe, S04F_HoaDonBan,
-- EInvoiceRepository.MaKhachLe) and no screen creates. The customer lookups list rows in use
-- (SuDung) of kind customer (LoaiKH 4 / IsKH), as the customer card saves them; a return of a
-- retail invoice takes its customer from that list.
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_KhachHang WHERE MaKH = N'KhachLe')
    INSERT INTO dbo.S00T_KhachHang (MaKH, TenKH_V, TenKH_E, LoaiKH, IsKH, SuDung) VALUES (N'KhachLe', N'Khách lẻ', N'Walk-in customer', 4, 1, 1);
GO
