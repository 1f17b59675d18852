-- Payable of a purchase invoice (S05F_PhieuChiTien_CCN.AfterSave, "Chi theo chứng từ"), the payable
-- counterpart of S04S_UpdateCongNo_PhaiThu_HDS: its ledger row S10T_CongNoCT_PhaiTra gets TienDaTra =
-- payment lines settling it (S05T_ThuChiTien_CN.MaHD of a 'Chi' voucher) + offsets against it
-- (S05T_ThuChiTien_CTDC in force, TrangThai 0) + lines returned to the supplier from it (S03T_PhieuTraHangNCC_ITEM.ID1Ref,
-- their ThanhTien, VAT included, as the return's TongTien), TienConNo = TongThanhToan - TienDaTra, HetNo when nothing is left.
IF OBJECT_ID(N'[dbo].[S05S_UpdateCongNo_PhaiTra_HDM]') IS NOT NULL DROP PROCEDURE [dbo].[S05S_UpdateCongNo_PhaiTra_HDM];
GO
CREATE PROCEDURE [dbo].[S05S_UpdateCongNo_PhaiTra_HDM]
    @ID1 nvarchar(50)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @DaTra decimal(18,4) =
        ISNULL((SELECT SUM(ISNULL(c.TienTT, 0)) FROM dbo.S05T_ThuChiTien_CN c INNER JOIN dbo.S05T_ThuChiTien t ON t.ID1 = c.ID1
                WHERE c.MaHD = @ID1 AND c.Huy = 0 AND t.Huy = 0 AND t.ThuChi = N'Chi'), 0)
      + ISNULL((SELECT SUM(ISNULL(d.TienDaCanTru, 0)) FROM dbo.S05T_ThuChiTien_CTDC d
                WHERE d.ID1HD = @ID1 AND ISNULL(d.TrangThai, 0) = 0), 0)
      + ISNULL((SELECT SUM(ISNULL(r.ThanhTien, 0)) FROM dbo.S03T_PhieuTraHangNCC_ITEM r INNER JOIN dbo.S03T_PhieuTraHangNCC_INFO p ON p.ID1 = r.ID1
                WHERE p.Huy = 0 AND r.Huy = 0 AND r.ID1Ref = @ID1), 0);
    UPDATE dbo.S10T_CongNoCT_PhaiTra
    SET TienDaTra = @DaTra,
        TienConNo = ISNULL(TongThanhToan, 0) - @DaTra,
        HetNo = CASE WHEN ISNULL(TongThanhToan, 0) - @DaTra <= 0 THEN 1 ELSE 0 END
    WHERE ID1 = @ID1;
END
GO
