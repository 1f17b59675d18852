namespace Sydara.Analytics.Dashboard {
    /// <summary>
    /// Creates the dashboard tables (sys_Dashboard, sys_Chart, sys_ChartSerie) when they do not
    /// exist yet. The columns are those of RowDashboard, RowChart and RowChartSerie; enum columns
    /// hold the enum's number.
    /// </summary>
    public static class DashboardMigrator {
        const string Schema = @"
IF OBJECT_ID(N'dbo.sys_Dashboard', N'U') IS NULL
CREATE TABLE dbo.sys_Dashboard (
    ID bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Title nvarchar(255) NULL,
    Config nvarchar(max) NULL
);
IF OBJECT_ID(N'dbo.sys_Chart', N'U') IS NULL
CREATE TABLE dbo.sys_Chart (
    ID bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name nvarchar(100) NULL,
    FormID bigint NOT NULL,
    Position int NOT NULL DEFAULT 0,
    Title nvarchar(255) NULL,
    ChartType int NOT NULL DEFAULT 0,
    Legend int NOT NULL DEFAULT 2,
    Zoom int NOT NULL DEFAULT 2,
    BindFilters nvarchar(500) NULL,
    Query nvarchar(max) NULL,
    Config nvarchar(max) NULL
);
IF OBJECT_ID(N'dbo.sys_ChartSerie', N'U') IS NULL
CREATE TABLE dbo.sys_ChartSerie (
    ID bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ChartID bigint NOT NULL,
    Title nvarchar(255) NULL,
    XAxis bit NOT NULL DEFAULT 0,
    ColumnBy nvarchar(100) NULL,
    AggregateBy int NOT NULL DEFAULT 0,
    GroupBy nvarchar(100) NULL,
    SerieType int NOT NULL DEFAULT 0,
    CustomFormat nvarchar(50) NULL,
    Config nvarchar(max) NULL
);";

        /// <summary>
        /// Existing tables are left as they are.
        /// </summary>
        public static void EnsureSchema() {
            PrineVo.Db.ExecNonQuery(Schema);
        }
    }
}
