-- System tables read by the start, the login, the module and menu loading, the permissions and the
-- system parameters. Columns come from the program's own SQL and the code that reads the rows
-- (LoginProcessor, CurrentUser, ModuleRegistry, ModuleFactory, GroupAclData, ThamSoHeThong,
-- I18nProvider, DbFuncs, JobStore, BaseLockedJob, NotifyExecutor). The document counters are in
-- 0500_counters.sql.

-- Role groups. GroupType is a bit set: 1 = system group, 2 = administrators, 4 = users.
IF OBJECT_ID(N'[dbo].[sys_GroupUser]') IS NULL
CREATE TABLE [dbo].[sys_GroupUser] (
    [GroupID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GroupName] nvarchar(100) NOT NULL,
    [GroupNameE] nvarchar(100) NULL,
    [GroupType] int NOT NULL DEFAULT ((4))
);
GO

-- Users. Password = Base64(SHA-256(UTF-8 of "<password>:[<Salt>]")), as Decryptor.Sha256 makes it.
IF OBJECT_ID(N'[dbo].[sys_User]') IS NULL
CREATE TABLE [dbo].[sys_User] (
    [UserID] nvarchar(50) NOT NULL PRIMARY KEY,
    [UserName] nvarchar(100) NULL,
    [Password] nvarchar(128) NULL,
    [Salt] nvarchar(64) NULL,
    [EmpID] nvarchar(50) NULL,
    [GroupID] int NOT NULL,
    [MaCNBP] nvarchar(50) NULL,
    [QLBoPhan] nvarchar(500) NULL,
    [LaQuanLy] bit NOT NULL DEFAULT ((0)),
    [PQKho] bit NOT NULL DEFAULT ((0)),
    [KhoQL] nvarchar(max) NULL,
    [KhoNX] nvarchar(max) NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_UserLogin]') IS NULL
CREATE TABLE [dbo].[sys_UserLogin] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserID] nvarchar(50) NULL,
    [DateLogin] datetime NULL
);
GO

-- Modules: ModuleID is the program's own module number (ModuleRegistry), not an identity.
IF OBJECT_ID(N'[dbo].[sys_Module]') IS NULL
CREATE TABLE [dbo].[sys_Module] (
    [ModuleID] int NOT NULL PRIMARY KEY,
    [ModuleName] nvarchar(100) NOT NULL,
    [Title] nvarchar(250) NULL,
    [ShowOrder] int NULL,
    [SoftType] nvarchar(50) NULL,
    [Enabled] bit NOT NULL DEFAULT ((1))
);
GO

IF OBJECT_ID(N'[dbo].[sys_ModuleMenu]') IS NULL
CREATE TABLE [dbo].[sys_ModuleMenu] (
    [MenuID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ModuleID] int NULL,
    [OriginModuleID] int NULL,
    [MenuName] nvarchar(250) NULL,
    [ShowOrder] int NULL,
    [Enabled] bit NOT NULL DEFAULT ((1)),
    [FormID] int NULL,
    [MenuText] nvarchar(250) NULL,
    [FormName] nvarchar(250) NULL,
    [Version] bigint NULL
);
GO

-- Forms (FormID = 0) and the controls of a form (FormID = the form's ControlID).
IF OBJECT_ID(N'[dbo].[sys_ModuleControl]') IS NULL
CREATE TABLE [dbo].[sys_ModuleControl] (
    [ControlID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ModuleID] int NULL,
    [FormID] int NOT NULL DEFAULT ((0)),
    [ControlName] nvarchar(255) NULL,
    [Enabled] bit NOT NULL DEFAULT ((1)),
    [HasAcl] bit NOT NULL DEFAULT ((1))
);
GO

IF OBJECT_ID(N'[dbo].[sys_ModuleControlExt]') IS NULL
CREATE TABLE [dbo].[sys_ModuleControlExt] (
    [ControlID] int NOT NULL PRIMARY KEY,
    [Pos] int NULL,
    [Category] nvarchar(100) NULL,
    [Kind] nvarchar(50) NULL,
    [Input] nvarchar(50) NULL,
    [Width] int NULL,
    [DefaultValue] nvarchar(500) NULL,
    [BoolValue] bit NULL,
    [ControlWidth] int NULL,
    [LabelWidth] int NULL,
    [Headers] nvarchar(1000) NULL,
    [SQL] nvarchar(max) NULL,
    [Format] nvarchar(100) NULL,
    [Settings] nvarchar(max) NULL
);
GO

-- Rights of a group: TargetType 1 = module (TargetID = ModuleID), 3 = form control (TargetID =
-- ControlID). Allowed is a bit set: 1 = visible, 2 = enabled.
IF OBJECT_ID(N'[dbo].[sys_GroupAcl]') IS NULL
CREATE TABLE [dbo].[sys_GroupAcl] (
    [AclID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GroupID] int NOT NULL,
    [TargetType] int NOT NULL,
    [TargetID] int NOT NULL,
    [Allowed] int NOT NULL DEFAULT ((3))
);
GO

IF OBJECT_ID(N'[dbo].[sys_I18n]') IS NULL
CREATE TABLE [dbo].[sys_I18n] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [I18nForm] nvarchar(250) NOT NULL,
    [I18nCode] nvarchar(250) NOT NULL,
    [I18nCaption] nvarchar(500) NULL,
    [I18nCaption2] nvarchar(500) NULL
);
GO

-- Report and form parameters.
IF OBJECT_ID(N'[dbo].[sys_Param]') IS NULL
CREATE TABLE [dbo].[sys_Param] (
    [ParamID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ParentID] int NULL,
    [ParamName] nvarchar(250) NULL,
    [ParamTitle] nvarchar(500) NULL,
    [ModuleName] nvarchar(100) NULL,
    [ParamType] nvarchar(50) NULL,
    [BindTo] nvarchar(250) NULL,
    [ShowMode] nvarchar(10) NULL
);
GO

-- System settings (ThamSoHeThong): MaTS = key, GiaTri = value.
IF OBJECT_ID(N'[dbo].[S00T_HeThong]') IS NULL
CREATE TABLE [dbo].[S00T_HeThong] (
    [MaTS] nvarchar(100) NOT NULL PRIMARY KEY,
    [TenTS] nvarchar(500) NULL,
    [GiaTri] nvarchar(max) NULL,
    [Field1] nvarchar(500) NULL
);
GO

-- Scheduled jobs (JobStore): times in UTC.
IF OBJECT_ID(N'[dbo].[sys_JobSchedule]') IS NULL
CREATE TABLE [dbo].[sys_JobSchedule] (
    [JobKey] varchar(60) NOT NULL PRIMARY KEY,
    [ScheduleType] varchar(20) NOT NULL,
    [ScheduleExpression] varchar(100) NOT NULL,
    [RunLimit] varchar(10) NULL,
    [NextRunUtc] datetime NULL,
    [IsEnabled] bit NOT NULL DEFAULT ((1)),
    [SuccessCount] int NOT NULL DEFAULT ((0)),
    [FailureCount] int NOT NULL DEFAULT ((0)),
    [LastRunUtc] datetime NULL,
    [LastRunFinishedUtc] datetime NULL,
    [LastRunClientId] nvarchar(32) NULL,
    [LastRunClientName] nvarchar(100) NULL,
    [LastRunStatus] varchar(20) NULL
);
GO

-- Run markers of jobs (CacheVersion = yyyymmdd or year).
IF OBJECT_ID(N'[dbo].[Cache]') IS NULL
CREATE TABLE [dbo].[Cache] (
    [CacheKey] varchar(65) NOT NULL PRIMARY KEY,
    [CacheVersion] bigint NULL
);
GO

IF OBJECT_ID(N'[dbo].[sys_Notify]') IS NULL
CREATE TABLE [dbo].[sys_Notify] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Topic] nvarchar(100) NULL,
    [ActionType] nvarchar(50) NULL,
    [Title] nvarchar(500) NULL,
    [ID1] nvarchar(50) NULL,
    [ID2] nvarchar(50) NULL,
    [EventData] nvarchar(max) NULL,
    [CreatedUser] nvarchar(50) NULL,
    [CreatedTime] datetime NOT NULL DEFAULT (getdate())
);
GO

IF OBJECT_ID(N'[dbo].[sys_CacheConsumer]') IS NULL
CREATE TABLE [dbo].[sys_CacheConsumer] (
    [ClientID] nvarchar(100) NOT NULL,
    [TopicID] int NOT NULL,
    [LastOffset] bigint NOT NULL DEFAULT ((0)),
    [EntityType] nvarchar(100) NULL,
    PRIMARY KEY ([ClientID], [TopicID])
);
GO
