-- Rows a first start needs: one administrator group (GroupID 10, GroupType 3 = system group with
-- administrator rights) and one administrator user.
--   user "admin", password "admin": Password = Base64(SHA-256("admin:[standin-salt]")), the form
--   LoginProcessor.IsPasswordValid checks (Decryptor.Sha256(password, Salt)).
-- Change the password after the first login.
IF NOT EXISTS (SELECT 1 FROM dbo.sys_GroupUser WHERE GroupID = 10)
BEGIN
    SET IDENTITY_INSERT dbo.sys_GroupUser ON;
    INSERT INTO dbo.sys_GroupUser (GroupID, GroupName, GroupType) VALUES (10, N'Admin', 3);
    SET IDENTITY_INSERT dbo.sys_GroupUser OFF;
END
GO

IF NOT EXISTS (SELECT 1 FROM dbo.sys_User WHERE UserID = N'admin')
    INSERT INTO dbo.sys_User (UserID, UserName, Password, Salt, EmpID, GroupID, LaQuanLy)
    VALUES (N'admin', N'Administrator', N'79/EuUNpc1ZAjB84EW7T1GtgjmwT/GDkMFRzKYQX63o=', N'standin-salt', N'admin', 10, 1);
GO
