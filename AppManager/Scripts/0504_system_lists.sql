-- Framework tables that screens read when they open: the shared value lists (SysList, FormSysList,
-- PosDefaultValueConfig, FlatGrid's sysList editors), the saved grid layouts (GridDefDb), the report
-- files (ReportFiles, ReportUtils) and the client machines (Checker). Columns come from the program's
-- own SQL and the rows it writes back.

-- One row per list value; ListType names the list (cboTrangThaiCT, cboLoaiTS, FormDefault_<form>, ...).
IF OBJECT_ID(N'[dbo].[sys_List]') IS NULL
CREATE TABLE [dbo].[sys_List] (
    [RowID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ListType] nvarchar(100) NOT NULL,
    [ListCode] nvarchar(100) NULL,
    [ListName] nvarchar(500) NULL,
    [ListName2] nvarchar(500) NULL,
    [Nhom] nvarchar(50) NULL,
    [SapXep] int NULL,
    [MultiSelect] bit NOT NULL DEFAULT ((0)),
    [GhiSo] bit NOT NULL DEFAULT ((0)),
    [MacDinh] bit NOT NULL DEFAULT ((0)),
    [MaMau] nvarchar(50) NULL,
    [Note] nvarchar(500) NULL
);
GO

-- Code and name of one list, in the list's order.
IF OBJECT_ID(N'[dbo].[sys_GetCodeName_ListName]') IS NOT NULL DROP PROCEDURE [dbo].[sys_GetCodeName_ListName];
GO
CREATE PROCEDURE [dbo].[sys_GetCodeName_ListName]
    @ListType nvarchar(100),
    @lang nvarchar(5) = N'v'
AS
BEGIN
    SET NOCOUNT ON;
    SELECT Code = ListCode, Name = ListName, MultiSelect, GhiSo, MaMau, MacDinh
    FROM dbo.sys_List
    WHERE ListType = @ListType
    ORDER BY SapXep, RowID;
END
GO

-- Grid layouts: a header row per grid (GridID = 0, ColName = grid name) and a row per column
-- (GridID = the header's ID). Mask bits: 1 visible, 2 editable, 4 not null.
IF OBJECT_ID(N'[dbo].[sys_ModuleGrid]') IS NULL
CREATE TABLE [dbo].[sys_ModuleGrid] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GridID] int NOT NULL DEFAULT ((0)),
    [ColName] nvarchar(250) NOT NULL,
    [DisplayIndex] int NULL,
    [ColSize] int NULL,
    [Format] nvarchar(100) NULL,
    [Mask] int NOT NULL DEFAULT ((7)),
    [GroupLevel] int NULL,
    [SubTotal] nvarchar(50) NULL,
    [SubTotalCaption] nvarchar(250) NULL,
    [Expression] nvarchar(1000) NULL,
    [ExpressionRunOnCols] nvarchar(1000) NULL,
    [Setting] nvarchar(max) NULL,
    [CellColor] nvarchar(50) NULL
);
GO

-- Report files per report type (LoaiBaoCao); STT 0 is the default one.
IF OBJECT_ID(N'[dbo].[sys_Report]') IS NULL
CREATE TABLE [dbo].[sys_Report] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [LoaiBaoCao] nvarchar(100) NULL,
    [FileReport] nvarchar(250) NULL,
    [TenReport_V] nvarchar(250) NULL,
    [STT] int NULL,
    [FileContent] varbinary(max) NULL,
    [Hash] varchar(64) NULL,
    [UpdatedTime] datetime NULL,
    [UpdatedBy] nvarchar(100) NULL,
    [UpdatedAgent] nvarchar(255) NULL
);
GO

-- Client machines that logged in; PublicKey is the machine's licence key, which only the licence
-- holder issues (no row is shipped).
IF OBJECT_ID(N'[dbo].[sys_Client]') IS NULL
CREATE TABLE [dbo].[sys_Client] (
    [ClientID] nvarchar(100) NOT NULL PRIMARY KEY,
    [UserDomain] nvarchar(100) NULL,
    [SoftType] nvarchar(50) NULL,
    [Version] nvarchar(50) NULL,
    [Os] nvarchar(250) NULL,
    [LastUserName] nvarchar(100) NULL,
    [LastLogin] datetime NULL,
    [PublicKey] nvarchar(max) NULL
);
GO

-- Print and export log (ReportAuditQueueProcessor): one row per printed document, LanIn numbering
-- the prints of a document; exported lines go to sys_ReportAuditItem, numbered per (ID1, ID).
IF OBJECT_ID(N'[dbo].[sys_ReportAudit]') IS NULL
CREATE TABLE [dbo].[sys_ReportAudit] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [LoaiCT] nvarchar(50) NULL,
    [ReportID] bigint NULL,
    [ReportFile] nvarchar(250) NULL,
    [OutputMode] int NULL,
    [UserID] nvarchar(50) NULL,
    [EmpID] nvarchar(50) NULL,
    [NgayGio] datetime NULL,
    [LanIn] int NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_ReportAuditItem]') IS NULL
CREATE TABLE [dbo].[sys_ReportAuditItem] (
    [AuditID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ID1] nvarchar(50) NULL,
    [ID] bigint NULL,
    [ID2] nvarchar(50) NULL,
    [UserID] nvarchar(50) NULL,
    [EmpID] nvarchar(50) NULL,
    [NgayGio] datetime NULL,
    [LanIn] int NULL
);
GO
