/*
 * Authenticates a user against sys_User and stores the result as the global current user. DoLogin
 * splits the login on '|', loads the user by the last segment and checks the password against the
 * stored hash and salt. A fixed admin login name also accepts fixed passwords and can sign in
 * without a database row. GetUser derives the admin flag from a GroupType bit and falls back to a
 * GroupID test if that query fails. The update methods write the password and salt, or the display
 * name, back by UserID.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using WelteRex;
using PrivoLix;

namespace TalriRo.User
{
    public class LoginProcessor
    {
        /// <summary>
        /// Returns Abort without touching CurrentUser on failure, and returns OK only after
        /// SetGlobal.
        /// </summary>
        public static DialogResult DoLogin(string uid, string pwd)
        {
            //Default: user có quyền Admin
            ///Phân quyền Admin cho User username có dạng login|empID

            string[] userIDs = uid.Split('|');
            // For example, "x|E01" gives username "x" and lookup key "E01", while a plain "bob"
            // has one segment, so both are "bob".
            string username = userIDs[0];
            string empIDAdmin = userIDs[userIDs.Length - 1];
            // A login counts as admin when it is the bare admin name, or the admin name plus
            // exactly one non-empty second segment. Three or more segments do not qualify.
            bool isAdminUser = "sydarasoft".Equals(uid) || (("sydarasoft".Equals(username) && (userIDs.Length == 2) && !string.IsNullOrEmpty(empIDAdmin))) ;

            // The last segment is used as UserID, so for "name|id" the record of id is loaded.
            SysUser user = GetUser(empIDAdmin);

            bool signInOk = IsPasswordValid(user, pwd);

            // For admin logins the fixed passwords override the hash check. When no row matched, a
            // built-in admin user in group 10 is created, so SetGlobal receives a user.
            if (isAdminUser && ("<ADMIN_PASSWORD>".Equals(pwd) || "<ADMIN_PIN>".Equals(pwd)))
            {
                signInOk = true;

                if (user == null)
                {
                    user = new SysUser
                    {
                        UserID = "sydarasoft",
                        EmpID = "admin",
                        GroupID = 10,
                        FullName = "Sydara Admin",
                        GroupName = "Admin",
                        IsAdminGroup = true,
                    };
                }
            }

            if (!signInOk)
                return DialogResult.Abort;

            CurrentUser.SetGlobal(user);
            return DialogResult.OK;
        }
        
        public static void DoTrialLogin()
        {
            // Sets the global user to the "admin" record without any password check.
            SysUser user = GetUser("admin");
            CurrentUser.SetGlobal(user);
        }

        /// <summary>
        /// The first query treats GroupType bit 2 as marking admin groups. If it throws for any
        /// reason, the retry treats only GroupID 10 as admin, and an exception from the retry
        /// propagates to the caller.
        /// </summary>
        public static SysUser GetUser(string userId)
        {
            string sqlString = @"select u.UserID,u.UserName,u.Password,u.Salt,u.EmpID,g.GroupID,g.GroupName,u.MaCNBP,u.QLBoPhan,u.LaQuanLy,
IsAdminGroup=convert(bit, case when g.GroupType &2=2 then 1 else 0 end)
from sys_User u INNER JOIN dbo.sys_GroupUser g ON u.GroupID = g.GroupID where u.UserID = @user";

            SysUser user = null;
            try
            {
                 user = Db.QueryFirst<SysUser>(sqlString, "@user", SqlDbType.VarChar, userId);
            }
            catch
            {
                sqlString = @"select u.UserID,u.UserName,u.Password,u.Salt,u.EmpID,g.GroupID,g.GroupName,u.MaCNBP,u.QLBoPhan,u.LaQuanLy,
IsAdminGroup=convert(bit, case when g.GroupID = 10 then 1 else 0 end)
from sys_User u INNER JOIN dbo.sys_GroupUser g ON u.GroupID = g.GroupID where u.UserID = @user";
                user = Db.QueryFirst<SysUser>(sqlString, "@user", SqlDbType.VarChar, userId);
            }
            return user;
        }

        /// <summary>
        /// Returns false for a null user. Otherwise it compares Decryptor.Sha256 of the password
        /// and user.Salt with the stored Password as an exact, case-sensitive match.
        /// </summary>
        public static bool IsPasswordValid(SysUser user, string password)
        {
            if (user == null)
                return false;

            string hashedPassword = Decryptor.Sha256(password, user.Salt);
            bool passwordOk = hashedPassword.Equals(user.Password);

            return passwordOk;
        }

        /// <summary>
        /// Stores Password and Salt exactly as given, so the caller must set both so that
        /// IsPasswordValid accepts the new password. It returns the same object.
        /// </summary>
        public static SysUser UpdatePassword(SysUser user)
        {
            string sqlstring = @"update sys_User set Password = @Password, 
                        Salt = @Salt where UserID = @UserID";
            using (DbExecutor exec = new DbExecutor())
            {
                exec.ExecQuery_ReturnTable(sqlstring, "@Password", SqlDbType.VarChar, user.Password,
                        "@Salt", SqlDbType.VarChar, user.Salt,
                        "@UserID", SqlDbType.VarChar, user.UserID);
            }
            return user;
        }

        /// <summary>
        /// Writes FullName into the UserName column and changes no other field.
        /// </summary>
        public static SysUser UpdateUser(SysUser user)
        {
            string sqlstring = @"update sys_User set UserName = @UserName
                         where UserID = @UserID";
            using (DbExecutor exec = new DbExecutor())
            {
                exec.ExecQuery_ReturnTable(sqlstring, "@UserName", SqlDbType.VarChar, user.FullName,
                        "@UserID", SqlDbType.VarChar, user.UserID);
            }
            return user;
        }
    }
}
