-- The company's own information (Checker.CanConnectToDatabase and GetCompany read it at the login;
-- the company-information screen edits its one row; registration writes it).
IF OBJECT_ID(N'[dbo].[CompanyInfo]') IS NULL
CREATE TABLE [dbo].[CompanyInfo] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Company] nvarchar(255) NULL,
    [DonViKinhDoanh] nvarchar(255) NULL,
    [MST] nvarchar(50) NULL,
    [Address] nvarchar(500) NULL,
    [Tel] nvarchar(50) NULL,
    [Email] nvarchar(255) NULL
);
GO

-- A new database's company row, which the first-run form's template database brings: the
-- company-information screen and the print settings update this one row and insert none.
IF NOT EXISTS (SELECT 1 FROM dbo.CompanyInfo)
    INSERT INTO dbo.CompanyInfo (Company) VALUES (N'');
GO
