/*
 * Makes two checks on module state after migration. The first loads the modules as admin and
 * checks that they are all registered and that each returned module has menus that can act. The
 * second checks that ModuleRegistry.HideControl disables a control only on the form it names. The
 * second test writes its form and control rows straight into sys_ModuleControl and reads them back
 * by SQL, without logging in.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The start's module loading: the POS view provider registers the modules, the admin's group
    // reaches those that the database enables, and each menu of them can open its screen.
    [Collection("StandIn")]
    public class ModuleMenusTests
    {
        [Fact]
        public void AdminSeesTheModulesAndTheirMenus()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            var modules = ModuleRegistry.LoadModules();

            // AllModules counts every registered module, 14, while modules holds only those
            // returned for the admin; lblCN10GiaCong is checked against AllModules only.
            Assert.Equal(14, ModuleRegistry.AllModules.Count);
            Assert.Contains(ModuleRegistry.AllModules, m => m.ModuleType == ModuleType.lblCN10GiaCong);
            Assert.Contains(modules, m => m.ModuleType == ModuleType.lblCN5BanHang);
            Assert.Contains(modules, m => m.ModuleType == ModuleType.lblCN1HeThong);
            var menus = ModuleRegistry.GetAllMenus();
            foreach (var module in modules)
                Assert.Contains(menus, x => x.Module == module.ModuleType);
            // Every menu needs at least one way to open: OnClick, OnForm or MenuFormType. The
            // failure message is the menu's Name.
            Assert.All(menus, x => Assert.True(x.OnClick != null || x.OnForm != null || x.MenuFormType != null, x.Name));
        }

        // "Ẩn" on a control of one form hides it there, even when another form has a control of that name.
        [Fact]
        public void AControlIsHiddenOnItsOwnForm()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("INSERT INTO sys_ModuleControl (ModuleID, FormID, ControlName, Enabled, HasAcl) VALUES (77, 0, N'FrmHideA', 1, 1), (77, 0, N'FrmHideB', 1, 1)");
            // btnHide is inserted only under FrmHideA, with its FormID taken from FrmHideA's
            // ControlID.
            Db.ExecNonQuery("INSERT INTO sys_ModuleControl (ModuleID, FormID, ControlName, Enabled, HasAcl) SELECT 77, ControlID, N'btnHide', 1, 1 FROM sys_ModuleControl WHERE ControlName = N'FrmHideA'");

            ModuleRegistry.HideControl("FrmHideB", "btnHide");

            string onForm = "SELECT c.Enabled FROM sys_ModuleControl c INNER JOIN sys_ModuleControl f ON c.FormID = f.ControlID WHERE c.ControlName = N'btnHide' AND f.ControlName = ";
            // The ?? -1 keeps a missing row from passing: Convert.ToInt32 turns null into 0, which
            // would match the expected 0.
            Assert.Equal(0, Convert.ToInt32(Db.QueryScalar(onForm + "N'FrmHideB'") ?? -1));
            Assert.Equal(1, Convert.ToInt32(Db.QueryScalar(onForm + "N'FrmHideA'") ?? -1));
        }
    }
}
