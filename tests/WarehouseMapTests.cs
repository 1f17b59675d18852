/*
 * Checks the two warehouse map screens. The first test seeds a warehouse, a row and two locations,
 * opens the map through BaseFormLoader and pumps messages until a control named for the row
 * appears, then checks the selected warehouse. The second test loads the modules and checks that
 * both map menus have a caption of their own.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_Kho;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The warehouse map, made as its menu makes it: its Load gives the warehouse combo its lookup
    // and loads the list, so the first warehouse is chosen and its locations are drawn.
    [Collection("StandIn")]
    public class WarehouseMapTests
    {
        [Fact]
        public void WarehouseMapOpensWithTheFirstWarehouseAndItsLocations()
        {
            // Migration and login come before any insert, since both tests rely on the updated
            // schema and a logged-in user.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // Plain inserts with no guard, so these codes must not exist yet when the test runs.
            Db.ExecNonQuery("INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (@Kho, N'Kho sơ đồ')", "@Kho", SqlDbType.NVarChar, "000SD");
            Db.ExecNonQuery("INSERT INTO S00T_DMDayKho (Ma, Ten_V, STT) VALUES (@Day, N'Dãy A', 1)", "@Day", SqlDbType.NVarChar, "SDA");
            foreach (var viTri in new[] { "SDA-1", "SDA-2" })
                Db.ExecNonQuery("INSERT INTO S00T_DMViTriKho (MaViTri, MaKho, MaDay, SLTon, SLTonToiDa) VALUES (@ViTri, @Kho, @Day, 1, 10)",
                    "@ViTri", SqlDbType.NVarChar, viTri, "@Kho", SqlDbType.NVarChar, "000SD", "@Day", SqlDbType.NVarChar, "SDA");

            var type = typeof(S01F_SoDo_Kho);
            using (var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                Control day = null;
                // Pumps messages for up to 15 seconds until the card for row SDA is created. A
                // timeout leaves day null, and the assertion below reports it.
                for (var until = DateTime.Now.AddSeconds(15); day == null && DateTime.Now < until;)
                {
                    Application.DoEvents();
                    day = form.Controls.Find("dayCard_SDA", true).FirstOrDefault();
                }
                // The combo holds 000SD only if the Load bound its lookup and chose the first
                // warehouse.
                Assert.Equal("000SD", ((SydaraComboBox)form.Controls.Find("cboMaKho", true).Single()).SelectedValue);
                Assert.NotNull(day);
            }
        }

        // With the warehouse locations on, the stock menu shows both maps by their captions.
        [Fact]
        public void TheWarehouseMapMenusShowTheirCaptions()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            foreach (var name in new[] { "S01F_SoDo_Kho", "S01F_SoDo_VTKho" })
            {
                var menu = ModuleRegistry.GetAllMenus().First(m => m.Name == name);
                // A title that is empty or equal to the menu's Name counts as missing. The name is
                // passed as the assertion message.
                Assert.False(string.IsNullOrEmpty(menu.Title) || menu.Title == menu.Name, name);
            }
        }
    }
}
