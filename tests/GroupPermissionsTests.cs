using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.HeThong;
using Xunit;

namespace AppManager.Tests
{
    // The permission screen's job: a new role gets menus of a module allowed and taken away again,
    // and the module's menu list shows what was saved.
    [Collection("StandIn")]
    public class GroupPermissionsTests
    {
        [Fact]
        public void ARolesMenusAreAllowedAndTakenAway()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("INSERT INTO sys_ModuleMenu (ModuleID, MenuName, FormName, Enabled) VALUES (77, N'mnuA', N'FormA', 1), (77, N'mnuB', N'FormB', 1)");
            var menus = Db.QueryReturnTable("SELECT MenuID, FormName FROM sys_ModuleMenu WHERE ModuleID = 77 ORDER BY MenuID").Rows.Cast<DataRow>()
                .Select(r => new KeyValuePair<long, string>(Convert.ToInt64(r["MenuID"]), Convert.ToString(r["FormName"]))).ToList();

            long role = GroupAclData.CreateRole("Thu ngân", 4);
            Assert.True(role > 0);
            bool Allowed(string menu) => GroupAclData.GetMenusByModule(role, 77).Rows.Cast<DataRow>()
                .Where(r => Convert.ToString(r["MenuName"]) == menu).Select(r => Convert.ToBoolean(r["Allowed"])).Single();

            GroupAclData.SaveMenusAllowed(role, menus, true);
            Assert.True(Allowed("mnuA"));
            Assert.True(Allowed("mnuB"));

            GroupAclData.SaveMenusAllowed(role, menus.Take(1), false);
            Assert.False(Allowed("mnuA"));
            Assert.True(Allowed("mnuB"));
        }
    }
}
