using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Lookup.Handlers;
using EvteRo.Modules;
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
    /// the display must outlive every test class that shows a form; -noreset: the server does not reset,
    /// refusing connections for a moment, each time its last client leaves).
    /// </summary>
    public sealed class XDisplay : IDisposable
    {
        private readonly Process xvfb;

        public XDisplay()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"))) return;
            xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -noreset -screen 0 1600x1000x24")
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

        // The wholesale invoice list paints its rows (a formatted date column among them) without
        // invalidating itself while it paints: a self-invalidating paint repaints for ever and holds
        // the UI thread when a saved invoice is opened from the list.
        [Fact]
        public void TheInvoiceListPaintsItsRowsWithoutRepaintingItself()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            Db.ExecNonQuery("DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, "TP1");
            Db.ExecNonQuery("INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, SiLe, NgayLap, TongTien) VALUES (@ID1, @ID2, N'HDBH', 0, @Ngay, 30000)",
                "@ID1", SqlDbType.NVarChar, "TP1", "@ID2", SqlDbType.NVarChar, "HDBH-TP1", "@Ngay", SqlDbType.DateTime, DateTime.Today);

            var attr = typeof(BkHoaDonSiAdapter).GetCustomAttribute<MenuFormAttribute>();
            using (var form = (SydaraFormBangKe)MenuForms.Get(attr.MenuName, attr.FormName))
            {
                int invalidated = 0;
                // Stops a repaint loop (the message pump would not return), so that the test fails instead.
                form.g.Invalidated += (s, e) => { if (++invalidated > 1000) form.g.Redraw = false; };
                form.Show();
                for (var until = DateTime.Now.AddSeconds(15); form.g.Rows.Count <= form.g.Rows.Fixed && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.True(form.g.Rows.Count > form.g.Rows.Fixed);
                Assert.True(form.g.Redraw, "the grid kept invalidating itself");
                form.g.Invalidate();
                invalidated = 0;
                form.g.Update();
                Assert.Equal(0, invalidated);
            }
        }
    }
}
