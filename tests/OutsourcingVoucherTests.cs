using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_GiaCong;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Issue 30: the outsourcing vouchers as the outsourcing menu makes them (codes I30*).
    [Collection("StandIn")]
    public class OutsourcingVoucherTests
    {
        static void Login()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The outsourcing module is on (its setting), so its vouchers pass the access check.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'ModGiaCong') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'ModGiaCong', N'1')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
        }

        static Form Open(Type type)
        {
            var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            var entity = ((SydaraFormChungTu)form).Entity;
            WaitFor(() => form.IsDisposed || entity.dtInfo?.Rows.Count > 0);
            return form;
        }

        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).First();

        // A new outsourcing order takes lines in its grid, saves with the counter's number, its type
        // and total, and closes with its "Đóng".
        [Fact]
        public void AnOutsourcingOrderWithTwoLinesSavesAndCloses()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH) VALUES (N'I30KH', N'Khách gia công', 4)");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I30VT1', N'Gỗ', N'KG'), (N'I30VT2', N'Đinh', N'KG')");
            using (var form = Open(typeof(S08F_LenhGiaCong)))
            {
                var g = Find<AdaGrid>(form, "g");
                Assert.True(g.AllowAddNew, "the new order's grid takes new lines");

                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I30KH";
                foreach (var (hang, soLuong) in new[] { ("I30VT1", 3), ("I30VT2", 4) })
                {
                    var row = g.Table.NewRow();
                    row["MaHang"] = hang;
                    row["SoLuong"] = soLuong;
                    g.Table.Rows.Add(row);
                }
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => ((SydaraFormChungTu)form).Entity.IsViewMode);
                Assert.StartsWith("LGC", Convert.ToString(Db.QueryScalar("SELECT ID2 FROM S08T_LenhGiaCong_INFO WHERE MaKH = N'I30KH'")));
                Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S08T_LenhGiaCong_ITEM i JOIN S08T_LenhGiaCong_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'I30KH'")));
                // The header carries its type and the lines' total quantity.
                Assert.Equal("LGC 7", Convert.ToString(Db.QueryScalar("SELECT LoaiCT + N' ' + CAST(CAST(TongSL AS int) AS nvarchar(10)) FROM S08T_LenhGiaCong_INFO WHERE MaKH = N'I30KH'")));

                Find<Button>(form, "btnESC").PerformClick();
                Assert.DoesNotContain(form, Application.OpenForms.Cast<Form>());
            }
        }

        // A quotation's line grid takes its shipped layout, its goods column gives the price list's
        // handler the goods list (g.FindCombo("MaBienThe")), and the save's reset of the lines (its
        // background task accepts them) rebuilds the grid's rows on the grid's own thread.
        [Fact]
        public void AQuotationWithTwoLinesSavesFromItsLaidOutGrid()
        {
            Login();
            Db.ExecNonQuery("INSERT INTO S00T_KhachHang (MaKH, TenKH_V, LoaiKH, IsKH) VALUES (N'I25KH', N'Khách báo giá', 1, 1)");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I25VT1', N'Gỗ', N'KG'), (N'I25VT2', N'Đinh', N'KG')");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'I25BG', N'Bảng giá báo giá', 1, 1)");
            using (var form = (SydaraFormChungTu)Open(typeof(S09F_PhieuBaoGia)))
            {
                var g = Find<AdaGrid>(form, "g");
                Assert.True(g.Cols["MaBienThe"].Visible && g.Cols["ThanhTien"].Visible);
                Assert.False(g.Cols["ID1"].Visible || g.Cols["STCK"].Visible);
                Assert.Contains(g.FindCombo("MaBienThe").DataSource.Rows.Cast<DataRow>(), r => Equals(r["Code"], "I25VT1"));

                Find<SydaraComboBox>(form, "cboMaKH").SelectedValue = "I25KH";
                Find<SydaraComboBox>(form, "cboMaBG").SelectedValue = "I25BG";
                foreach (var hang in new[] { "I25VT1", "I25VT2" })
                {
                    var row = g.Table.NewRow();
                    row["MaHang"] = row["MaBienThe"] = hang;
                    row["SoLuong"] = 2; row["DonGia"] = 1000; row["ThanhTien"] = 2000;
                    g.Table.Rows.Add(row);
                }
                int ui = System.Threading.Thread.CurrentThread.ManagedThreadId;
                bool offThread = false;
                g.AfterDataRefresh += (s, e) => offThread |= System.Threading.Thread.CurrentThread.ManagedThreadId != ui;
                Find<Button>(form, "btnF4").PerformClick();
                WaitFor(() => form.Entity.IsViewMode);
                Assert.False(offThread, "the lines' reset is taken on the grid's thread");
                Assert.Equal(2, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(*) FROM S09T_HopDong_ITEM i JOIN S09T_HopDong_INFO h ON h.ID1 = i.ID1 WHERE h.MaKH = N'I25KH'")));
            }
        }

        // A new contract opens in its new mode with a header row to fill, as the quotation does.
        [Fact]
        public void ANewContractOpensInItsNewMode()
        {
            Login();
            using (var form = (SydaraFormChungTu)Open(typeof(S09F_PhieuHopDong)))
            {
                Assert.True(form.Entity.IsNewMode);
                Assert.Equal(1, form.Entity.dtInfo.Rows.Count);
            }
        }
    }
}
