-- The goods and partner lists one page at a time, as S00S_GetList_NhanVien_Paged (0640) pages the staff
-- list: BkHangHoaLoader and BkKhachHangLoader / BkNccLoader (RemotePaging) call them with the filters of
-- S00S_GetList_HangHoa and S00S_GetList_KhachHang plus @strFilter (the search box: code, name, phone),
-- @SortColumn / @SortDescending and the 1-based @Page of @PageSize rows; __TotalRows carries the count
-- of all matching rows.
IF OBJECT_ID(N'[dbo].[S00S_GetList_HangHoa_Paged]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_HangHoa_Paged];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_HangHoa_Paged]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaHang nvarchar(50) = NULL,
    @MaHang2 nvarchar(100) = NULL,
    @NhomHang nvarchar(50) = NULL,
    @TenHang nvarchar(250) = NULL,
    @Type int = 0,
    @SuDung int = 1,
    @strFilter nvarchar(250) = NULL,
    @SortColumn nvarchar(100) = NULL,
    @SortDescending bit = 0,
    @Page int = 1,
    @PageSize int = 100
AS
BEGIN
    DECLARE @Bo int = (ISNULL(NULLIF(@Page, 0), 1) - 1) * ISNULL(NULLIF(@PageSize, 0), 100);
    SELECT a.*, TenNhomHang = n.TenNhom_V, TenDVT = d.TenDVT, TenNCC = k.TenKH_V
    INTO #HH
    FROM dbo.S00T_HangHoa a
    LEFT JOIN dbo.S00T_NhomHang n ON n.MaNhom = a.NhomHang
    LEFT JOIN dbo.S00T_DonViTinh d ON d.MaDVT = a.DVT
    LEFT JOIN dbo.S00T_KhachHang k ON k.MaKH = a.MaNCC
    WHERE (ISNULL(@SuDung, 1) = 0 AND ISNULL(a.SuDung, 1) = 0 OR ISNULL(@SuDung, 1) <> 0 AND ISNULL(a.SuDung, 1) = 1)
      AND (ISNULL(@MaHang, '') = '' OR a.MaHang LIKE N'%' + @MaHang + N'%')
      AND (ISNULL(@MaHang2, '') = '' OR a.MaHang2 LIKE N'%' + @MaHang2 + N'%')
      AND (ISNULL(@NhomHang, '') = '' OR a.NhomHang = @NhomHang)
      AND (ISNULL(@TenHang, '') = '' OR a.TenHang_V LIKE N'%' + @TenHang + N'%')
      AND (ISNULL(@strFilter, '') = '' OR a.MaHang LIKE N'%' + @strFilter + N'%'
           OR a.TenHang_V LIKE N'%' + @strFilter + N'%' OR a.MaHang2 LIKE N'%' + @strFilter + N'%');
    DECLARE @Tong int = (SELECT COUNT(*) FROM #HH);
    SELECT *, __TotalRows = @Tong FROM #HH
    ORDER BY CASE WHEN @SortColumn = 'TenHang_V' AND ISNULL(@SortDescending, 0) = 0 THEN TenHang_V END,
             CASE WHEN @SortColumn = 'TenHang_V' AND @SortDescending = 1 THEN TenHang_V END DESC,
             CASE WHEN ISNULL(@SortDescending, 0) = 1 THEN MaHang END DESC,
             MaHang
    OFFSET @Bo ROWS FETCH NEXT ISNULL(NULLIF(@PageSize, 0), 100) ROWS ONLY;
    DROP TABLE #HH;
END
GO

IF OBJECT_ID(N'[dbo].[S00S_GetList_KhachHang_Paged]') IS NOT NULL DROP PROCEDURE [dbo].[S00S_GetList_KhachHang_Paged];
GO
CREATE PROCEDURE [dbo].[S00S_GetList_KhachHang_Paged]
    @TuNgay nvarchar(50) = NULL,
    @DenNgay nvarchar(50) = NULL,
    @lang nvarchar(10) = NULL,
    @User nvarchar(50) = NULL,
    @MaKH nvarchar(50) = NULL,
    @NhomKH nvarchar(50) = NULL,
    @SuDung int = 1,
    @LoaiKH int = 0,
    @Type int = 0,
    @strFilter nvarchar(250) = NULL,
    @SortColumn nvarchar(100) = NULL,
    @SortDescending bit = 0,
    @Page int = 1,
    @PageSize int = 100
AS
BEGIN
    DECLARE @Bo int = (ISNULL(NULLIF(@Page, 0), 1) - 1) * ISNULL(NULLIF(@PageSize, 0), 100);
    SELECT a.*, TenNhomKH = n.TenNhom_V, TenBoPhan = b.TenBoPhan_V
    INTO #KH
    FROM dbo.S00T_KhachHang a
    LEFT JOIN dbo.S00T_NhomKH n ON n.MaNhom = a.NhomKH
    LEFT JOIN dbo.S00T_BoPhan b ON b.MaBoPhan = a.MaBoPhan
    WHERE (ISNULL(@SuDung, 1) = 0 AND ISNULL(a.SuDung, 1) = 0 OR ISNULL(@SuDung, 1) <> 0 AND ISNULL(a.SuDung, 1) = 1)
      AND (ISNULL(@LoaiKH, 0) = 0
           OR dbo.f_ktThuocTinh(a.LoaiKH, @LoaiKH) = 1
           OR (@LoaiKH = 1 AND a.IsNV = 1) OR (@LoaiKH = 2 AND a.IsNCC = 1) OR (@LoaiKH = 4 AND a.IsKH = 1))
      AND (ISNULL(@MaKH, '') = '' OR a.MaKH LIKE N'%' + @MaKH + N'%' OR a.TenKH_V LIKE N'%' + @MaKH + N'%')
      AND (ISNULL(@NhomKH, '') = '' OR a.NhomKH = @NhomKH)
      AND (ISNULL(@strFilter, '') = '' OR a.MaKH LIKE N'%' + @strFilter + N'%'
           OR a.TenKH_V LIKE N'%' + @strFilter + N'%' OR a.DienThoai LIKE N'%' + @strFilter + N'%');
    DECLARE @Tong int = (SELECT COUNT(*) FROM #KH);
    SELECT *, __TotalRows = @Tong FROM #KH
    ORDER BY CASE WHEN @SortColumn = 'TenKH_V' AND ISNULL(@SortDescending, 0) = 0 THEN TenKH_V END,
             CASE WHEN @SortColumn = 'TenKH_V' AND @SortDescending = 1 THEN TenKH_V END DESC,
             CASE WHEN ISNULL(@SortDescending, 0) = 1 THEN MaKH END DESC,
             MaKH
    OFFSET @Bo ROWS FETCH NEXT ISNULL(NULLIF(@PageSize, 0), 100) ROWS ONLY;
    DROP TABLE #KH;
END
GO
