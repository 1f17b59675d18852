-- The cash fund that a first start needs: 'TM', which no screen creates (the fund list shows and makes
-- only funds whose Loai is not 'TM'); bank funds are made there. LookupHinhThucTTTienMat and
-- DbFuncs.IsTienMat know the cash fund by this code.
IF NOT EXISTS (SELECT 1 FROM dbo.S00T_HinhThucTT WHERE Ma = N'TM')
    INSERT INTO dbo.S00T_HinhThucTT (Ma, Ten_V, Ten_E, Loai) VALUES (N'TM', N'Tiền mặt', N'Cash', N'TM');
GO
