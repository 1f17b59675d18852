-- Classic rights (sys_Acl) used by frmPhanQuyen / TalriRo.Funcs.HeThongFuncs.
-- sys_Acl is expected with these columns, in this order (frmPhanQuyen inserts without a column
-- list): GroupID, UserID, ModuleID, FormName, ControlName, ControlCaption, AclType, IsEnabled,
-- IsSystem, IsVisible, Mask. Group rows have an empty UserID; a user's rows are copies of the
-- group's rows.

-- After a group's rights are saved: every user of the group gets fresh copies of the group rows.
IF OBJECT_ID(N'dbo.sys_UpdateAllUserAclFromGroup') IS NOT NULL
    DROP PROCEDURE dbo.sys_UpdateAllUserAclFromGroup;
GO
CREATE PROCEDURE dbo.sys_UpdateAllUserAclFromGroup
    @GroupID INT
AS
BEGIN
    DELETE FROM dbo.sys_Acl
    WHERE ISNULL(UserID, N'') <> N''
      AND UserID IN (SELECT UserID FROM dbo.sys_User WHERE GroupID = @GroupID);

    INSERT INTO dbo.sys_Acl (GroupID, UserID, ModuleID, FormName, ControlName, ControlCaption, AclType, IsEnabled, IsSystem, IsVisible, Mask)
    SELECT a.GroupID, u.UserID, a.ModuleID, a.FormName, a.ControlName, a.ControlCaption, a.AclType, a.IsEnabled, a.IsSystem, a.IsVisible, a.Mask
    FROM dbo.sys_Acl a
    INNER JOIN dbo.sys_User u ON u.GroupID = a.GroupID
    WHERE a.GroupID = @GroupID AND ISNULL(a.UserID, N'') = N'';
END
GO
