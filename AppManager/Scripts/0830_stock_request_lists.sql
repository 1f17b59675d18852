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
