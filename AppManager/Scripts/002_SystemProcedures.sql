-- Procedures called by the system screens.

-- fCounter: adds a document number counter for a table (DoiTuong).
IF OBJECT_ID(N'[dbo].[sys_CreateAutoNumber]') IS NOT NULL DROP PROCEDURE [dbo].[sys_CreateAutoNumber];
GO
CREATE PROCEDURE [dbo].[sys_CreateAutoNumber]
    @TenCongTo nvarchar(250),
    @MaCongTo nvarchar(50),
    @DoiTuong nvarchar(100),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    IF ISNULL(@MaCongTo, N'') = N''
    BEGIN
        RAISERROR(N'Mã công tơ không được để trống.', 16, 1);
        RETURN -1;
    END
    IF EXISTS (SELECT 1 FROM dbo.sys_Counter WHERE MaCongTo = @MaCongTo)
    BEGIN
        RAISERROR(N'Mã công tơ %s đã tồn tại.', 16, 1, @MaCongTo);
        RETURN -1;
    END
    INSERT INTO dbo.sys_Counter (MaCongTo, TenCongTo, DoiTuong, KyHieuThang, KyHieuNam, SenEmail)
    VALUES (@MaCongTo, @TenCongTo, @DoiTuong, N'MM', N'YY', 0);
    RETURN 0;
END
GO
