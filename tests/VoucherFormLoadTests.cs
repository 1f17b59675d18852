using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_MuaHang;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    /// <summary>
    /// Mono's WinForms needs an X display: without DISPLAY, a virtual one (Xvfb) is started for
    /// the "StandIn" collection and ended after it (Mono keeps its X connection for the process, so
    /// the display must outlive every test class that shows a form).
    /// </summary>
    public sealed class XDisplay : IDisposable
    {
        private readonly Process xvfb;

        public XDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -screen 0 1600x1000x24")
                { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine().Trim());
        }

        public void Dispose()
        {
            if (xvfb == null) return;
            try { xvfb.Kill(); } catch (InvalidOperationException) { }
            xvfb.Dispose();
        }
    }

    // A voucher form's load: the purchase invoice, made as its menu makes it, renders its fields
    // through FormRenderer (whose drawing scope ends in user32's RedrawWindow); its Shown then runs
    // the form's setup and the first data load, which gives the line grid its columns.
    [Collection("StandIn")]
    public class VoucherFormLoadTests
    {
        [Fact]
        public void PurchaseInvoiceOpensWithItsSetupAndLineGrid()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();

            var type = typeof(S03F_HoaDonMuaHang);
            using (var form = (S03F_HoaDonMuaHang)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                for (var until = DateTime.Now.AddSeconds(15); form.g.Columns.Count == 0 && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.Equal(typeof(LookupTyGia), form.cboMaTien?.LookupKey);
                Assert.Contains("MaHang", form.g.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            }
        }
    }
}
