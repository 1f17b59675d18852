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

            Assert.Equal(14, ModuleRegistry.AllModules.Count);
            Assert.Contains(ModuleRegistry.AllModules, m => m.ModuleType == ModuleType.lblCN10GiaCong);
            Assert.Contains(modules, m => m.ModuleType == ModuleType.lblCN5BanHang);
            Assert.Contains(modules, m => m.ModuleType == ModuleType.lblCN1HeThong);
            var menus = ModuleRegistry.GetAllMenus();
            foreach (var module in modules)
                Assert.Contains(menus, x => x.Module == module.ModuleType);
            Assert.All(menus, x => Assert.True(x.OnClick != null || x.OnForm != null || x.MenuFormType != null, x.Name));
        }
    }
}
