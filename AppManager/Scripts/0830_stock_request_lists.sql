-- The lists of the receipt and issue requests (Bảng kê "Đề nghị nhập kho" / "Đề nghị xuất kho",
-- BkDeNghiNkAdapter / BkDeNghiXkAdapter): the S09T_HopDong vouchers of @LoaiCT ('DNNK' / 'DNXK') in the
-- date range, with the warehouse's and the makers' names. Filters left empty select everything; @Huy 1
-- lists the cancelled requests instead of the live ones; @Type is the list kind the registration passes.
IF OBJECT_ID(N'[dbo].[sp_GetList_PhieuDeNghi]') IS NOT NULL DROP PROCEDURE [dbo].[sp_GetList_PhieuDeNghi];
GO
CREATE PROCEDURE [dbo].[sp_GetList_PhieuDeNghi]
    @TuNgay datetime = NULL,
    @DenNgay datetime = NULL,
    @lang nvarchar(5) = N'v',
    @User nvarchar(50) = N'',
    @MaKH nvarchar(50) = N'',
    @NhomKH nvarchar(50) = N'',
    @MaKho nvarchar(50) = N'',
    @NVLP nvarchar(50) = N'',
    @NVKD nvarchar(50) = N'',
    @MaCN nvarchar(50) = N'',
    @MaBP nvarchar(50) = N'',
    @Huy int = 0,
    @Type int = 0,
    @LoaiCT nvarchar(50) = N''
AS
BEGIN
    SET NOCOUNT ON;
    SET @TuNgay = ISNULL(@TuNgay, '19000101');
    SET @DenNgay = ISNULL(@DenNgay, '99981231');
    SELECT a.*, TenKho = CASE WHEN @lang = N'e' THEN ISNULL(k.TenKho_E, k.TenKho_V) ELSE k.TenKho_V END,
           TenNVLap = nv.TenKH_V, TenNhomKH = nk.TenNhom_V
    FROM dbo.S09T_HopDong_INFO a
    LEFT JOIN dbo.S00T_KhachHang kh ON kh.MaKH = a.MaKH
    LEFT JOIN dbo.S00T_KhachHang nv ON nv.MaKH = a.MaNVLap
    LEFT JOIN dbo.S00T_BoPhan bp ON bp.MaBoPhan = a.MaCNBP
    LEFT JOIN dbo.S00T_NhomKH nk ON nk.MaNhom = kh.NhomKH
    LEFT JOIN dbo.S00T_DMKho k ON k.MaKho = a.MaKho
    WHERE a.LoaiCT = @LoaiCT
      AND a.NgayLap >= @TuNgay AND a.NgayLap < DATEADD(day, 1, @DenNgay)
      AND a.Huy = ISNULL(@Huy, 0)
      AND (ISNULL(@MaKH, N'') = N'' OR a.MaKH = @MaKH)
      AND (ISNULL(@NhomKH, N'') = N'' OR kh.NhomKH = @NhomKH)
      AND (ISNULL(@MaKho, N'') = N'' OR a.MaKho = @MaKho)
      AND (ISNULL(@NVLP, N'') = N'' OR a.MaNVLap = @NVLP)
      AND (ISNULL(@NVKD, N'') = N'' OR a.MaNVKD = @NVKD)
      AND (ISNULL(@MaBP, N'') = N'' OR a.MaCNBP = @MaBP)
      AND (ISNULL(@MaCN, N'') = N'' OR a.MaCNBP = @MaCN OR bp.BranchID = @MaCN)
    ORDER BY a.NgayLap DESC, a.ID2 DESC;
END
GO

-- Their layouts and captions, as the other stock lists have theirs (0799): the grid is the form name + ".g".
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, Mask)
SELECT 0, v.Grid, 1
FROM (VALUES (N'S01BK_DeNghiNK.g'), (N'S01BK_DeNghiXK.g')) v(Grid)
WHERE NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid m WHERE m.GridID = 0 AND m.ColName = v.Grid);
GO
INSERT INTO dbo.sys_ModuleGrid (GridID, ColName, DisplayIndex, ColSize, Mask)
SELECT g.ID, v.ColName, v.DisplayIndex, v.ColSize, 1
FROM (VALUES
    (1, N'ID2', 120), (2, N'NgayLap', 90), (3, N'TenKho', 140), (4, N'TongSL', 90),
    (5, N'TongTien', 110), (6, N'TrangThaiCT', 90), (7, N'GhiChu', 220), (8, N'TenNVLap', 130)
) v(DisplayIndex, ColName, ColSize)
CROSS JOIN dbo.sys_ModuleGrid g
WHERE g.GridID = 0 AND g.ColName IN (N'S01BK_DeNghiNK.g', N'S01BK_DeNghiXK.g')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_ModuleGrid c WHERE c.GridID = g.ID AND c.ColName = v.ColName);
GO
INSERT INTO dbo.sys_I18n (I18nForm, I18nCode, I18nCaption)
SELECT g.ColName, v.ColName, CASE WHEN v.ColName = N'TenKho' AND g.ColName = N'S01BK_DeNghiXK.g' THEN N'Kho xuất'
                                  WHEN v.ColName = N'TenKho' THEN N'Kho nhập' ELSE v.Caption END
FROM (VALUES
    (N'ID2', N'Số đề nghị'), (N'NgayLap', N'Ngày lập'), (N'TenKho', N'Kho'), (N'TongSL', N'Tổng SL'),
    (N'TongTien', N'Tổng tiền'), (N'TrangThaiCT', N'Tình trạng'), (N'GhiChu', N'Ghi chú'), (N'TenNVLap', N'NV lập phiếu')
) v(ColName, Caption)
CROSS JOIN dbo.sys_ModuleGrid g
WHERE g.GridID = 0 AND g.ColName IN (N'S01BK_DeNghiNK.g', N'S01BK_DeNghiXK.g')
  AND NOT EXISTS (SELECT 1 FROM dbo.sys_I18n i WHERE i.I18nForm = g.ColName AND i.I18nCode = v.ColName);
GO
