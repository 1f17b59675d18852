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
    // The menus that a new database shows (its modules' items less those they hide) have captions,
    // not their keys.
    [Collection("StandIn")]
    public class MenuCaptionTests
    {
        [Fact]
        public void EveryMenuShowsACaption()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            var modules = ModuleRegistry.LoadModules();
            var menus = ModuleRegistry.GetAllMenus();
            var raw = modules.SelectMany(module => menus.Where(m => m.Module == module.ModuleType
                && !module.GetHideItem().Contains(m.Name) && (string.IsNullOrEmpty(m.Title) || m.Title == m.Name))).Select(m => m.Name);
            Assert.Empty(raw);
        }

        // A user menu item with a label shows the label just before it in the strip it is added to.
        [Fact]
        public void AUserMenuItemShowsItsLabel()
        {
            var strip = new MenuStrip();
            strip.Items.Add(UIBuilder.NewUserMenuItem(new Form(), new MenuActionItem { Name = "mnuBan", Text = "Bán hàng", Label = "Nhóm" }));
            Assert.Equal(new[] { "Nhóm", "Bán hàng" }, strip.Items.Cast<ToolStripItem>().Select(i => i.Text));
        }
    }
}
