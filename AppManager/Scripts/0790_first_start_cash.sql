-- The funds that a first start needs: the cash fund 'TM' (no screen creates it: the bank list shows and
-- makes only funds whose Loai is not 'TM') and the bank fund 'NH' that the bank vouchers open with
-- (ThuChi_PhieuThu/ThuChi_PhieuChi with "NH", S05F_PhieuThuTien_TTH("", "NH")).
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_HinhThucTT WHERE Ma = N'TM')
    INSERT INTO dbo.S00T_HinhThucTT (Ma, Ten_V, Ten_E, Loai) VALUES (N'TM', N'Tiền mặt', N'Cash', N'TM');
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_HinhThucTT WHERE Ma = N'NH')
    INSERT INTO dbo.S00T_HinhThucTT (Ma, Ten_V, Ten_E, Loai) VALUES (N'NH', N'Ngân hàng', N'Bank', N'NH');
GO
