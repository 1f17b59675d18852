using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_KhuyenMai;
using PrineVo;
using Sydara.Tabs;
using TalriRo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The main tab window: a tab's form sits below the module bar, every tab stays on the strip
    // however many are open, and the promotion screens that the menu opens go into tabs.
    [Collection("StandIn")]
    public class TabWindowTests
    {
        // A tab window sets MainUI's static hooks to itself: they are put back when it is gone, so
        // later tests' forms open as without a window.
        sealed class Window : IDisposable
        {
            readonly Func<Form, DialogResult> addTab = MainUI.AddTabForm, addReport = MainUI.AddTabReportForm;
            readonly Func<string, bool> menuOpened = MainUI.MenuOpened;
            readonly Func<string, IBangKeForm, bool> activate = MainUI.TryActivateDocument;
            readonly Action<string> menuAction = MainUI.OnMenuOpenAction;
            public readonly SydaraTabs Tabs = new SydaraTabs { ClientSize = new Size(1600, 900) };

            public void Dispose()
            {
                Tabs.Dispose();
                MainUI.AddTabForm = addTab;
                MainUI.AddTabReportForm = addReport;
                MainUI.MenuOpened = menuOpened;
                MainUI.TryActivateDocument = activate;
                MainUI.OnMenuOpenAction = menuAction;
            }
        }

        [Fact]
        public void TabsSitBelowTheModuleBar()
        {
            using (var w = new Window())
            {
                var window = w.Tabs;
                window.PerformLayout();
                Assert.True(window.ContentHost.Top >= window.Controls["pnlTop"].Bottom, "content under the module bar");
            }
        }

        [Fact]
        public void EveryTabStaysOnTheStrip()
        {
            using (var w = new Window())
            {
                var window = w.Tabs;
                for (int i = 0; i < 40; i++)
                    window.Tabs.Add(new TitleBarTab(window) { Content = new Form { Text = "Màn hình " + i } });
                using (var bitmap = new Bitmap(1600, 32))
                using (var g = Graphics.FromImage(bitmap))
                    window.TabRenderer.Render(g, window.Tabs, new Rectangle(0, 0, 1600, 32));
                var last = window.TabRenderer.GetTabArea(39);
                Assert.True(last.Right <= 1600, "last tab ends at " + last.Right);
                Assert.Equal(39, window.TabRenderer.GetTabIndexAt(new Point(last.Left + last.Width / 2, 16)));
            }
        }

        // A tab whose form is already disposed does not hold back the application's close.
        [Fact]
        public void ATabWithADisposedFormLetsTheApplicationClose()
        {
            using (var w = new Window())
            {
                var content = new Form { Text = "Đã đóng" };
                w.Tabs.Tabs.Add(new TitleBarTab(w.Tabs) { Content = content });
                content.Dispose();
                var e = new FormClosingEventArgs(CloseReason.UserClosing, false);
                typeof(SydaraTabs).GetMethod("ApplicationFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(w.Tabs, new object[] { null, e });
                Assert.False(e.Cancel);
            }
        }

        // A drop-down under a control of a tab's form moves left only where it would pass the
        // form's right edge on the screen, also when the window is away from the screen's origin.
        [Fact]
        public void ADropDownInATabMovesLeftOnlyAtTheFormsEdge()
        {
            using (var w = new Window())
            {
                w.Tabs.StartPosition = FormStartPosition.Manual;
                w.Tabs.Location = new Point(600, 50);
                w.Tabs.Show();
                var content = new Form { Text = "Danh mục" };
                var button = new Button { Left = 1000, Top = 10 };
                content.Controls.Add(button);
                MainUI.AddTabForm(content);
                Application.DoEvents();
                using (var popup = new Form { Size = new Size(300, 200) })
                    Assert.Equal(button.PointToScreen(Point.Empty).X, Views.FindDropDownLocation(popup, button).X);
            }
        }

        [Fact]
        public void GiftPromotionAndPointRedemptionOpenInTabs()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            using (var w = new Window())
            {
                var window = w.Tabs;
                // As a menu entry opens its form once the access check has passed.
                foreach (var type in new[] { typeof(S07F_KhuyenMaiHangTangHang), typeof(S07F_DoiDiem) })
                    MainUI.OpenMenu(null, () => BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()));
                Assert.Contains(window.Tabs, t => t.Content is S07F_KhuyenMaiHangTangHang);
                Assert.Contains(window.Tabs, t => t.Content is S07F_DoiDiem);
            }
        }

        // A report's stock card (as a report row's double-click opens it) closes from its tab: Mono validates
        // every number box on close, also those never shown.
        [Fact]
        public void AStockCardTabCloses()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            using (var w = new Window())
            {
                w.Tabs.Show();
                var card = new EvteRo.Pos_BaoCao.S10F_BC_TheKho("HH01", DateTime.Today, DateTime.Today, "KHO1");
                MainUI.AddTabReportForm(card);
                Application.DoEvents();
                card.Close();
                Assert.True(card.IsDisposed);
            }
        }

        // A saved retail sale, opened on Màn hình Bán lẻ and on the older retail screen, closes
        // from its tab: Mono validates every child on close, also the read-only date boxes that refuse it.
        [Fact]
        public void ASavedRetailSaleTabCloses()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'T91LE1'; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'T91LE1'");
            Db.ExecNonQuery(@"INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, MaKH, NgayLap, TienHang, TongTien) VALUES (N'T91LE1', N'HDBLe-T91', N'HDBLe', 1, N'KhachLe', GETDATE(), 12500, 12500);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, MaHang, MaDVT, SoLuong, GiaBan, TienHang, ThanhTien) VALUES (N'T91LE1', N'T91A', N'CAI', 1, 12500, 12500, 12500)");
            using (var w = new Window())
            {
                w.Tabs.Show();
                foreach (var form in new Form[] { new EvteRo.BanHang.S04F_HoaDonBanLe("T91LE1"), new EvteRo.BanHang.S04F_HoaDonBanLeV2("T91LE1") })
                {
                    MainUI.ShowChungTu(form);
                    for (var until = DateTime.Now.AddSeconds(10); ((PrineVo.FormExtensions.IFormEdit)form).Entity.dtItem == null && DateTime.Now < until;)
                        Application.DoEvents();
                    var tab = w.Tabs.Tabs.Single(t => t.Content == form);
                    tab.Content.Close(); // as the tab's × does
                    Assert.True(form.IsDisposed, form.GetType().Name);
                    Assert.DoesNotContain(tab, w.Tabs.Tabs);
                }
            }
        }
    }
}
