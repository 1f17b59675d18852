/*
 * Runs the production vouchers and their stored procedures end to end against a freshly migrated
 * database. Every test sets the working directory, deletes DbUp.last and calls DbMigrate.DbUpdate
 * before it seeds rows with Db.ExecNonQuery. Form tests then log in as admin, install
 * PosViewProvider, load the module registry and open the form the way its menu does, through
 * BaseFormLoader.NewForm with the loader type's MenuFormAttribute. They press its buttons and poll
 * with WaitFor until the form has loaded before they act. Report tests call the procedures
 * directly and compare their columns with numbers worked out from the seeded rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.BanHang;
using EvteRo.PosSanXuat;
using EvteRo.Pos_Kho;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Menus;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The production vouchers as their menus and lists make them (codes I30*).
    [Collection("StandIn")]
    public class ProductionVoucherTests
    {
        /// <summary>
        /// Keeps the Windows Forms message queue running on the test thread with
        /// Application.DoEvents, so the shown forms can process their messages while the test
        /// waits. It stops once done() is true or 15 seconds of wall-clock time have passed. A
        /// timeout returns quietly, so the assertion that follows is what reports it.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            // done() is checked before the deadline, so a condition that already holds returns
            // without pumping any messages.
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        // A saved bill of materials opens again from its list (F2 / double-click) and closes with
        // its "Đóng".
        [Fact]
        public void ABillOfMaterialsReopensFromItsListAndCloses()
        {
            // Relative paths used later then resolve against the test assembly's folder rather
            // than the runner's working directory.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // File.Delete does not throw when the file is absent, so this works on the first run
            // as well as on later ones.
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The production module is on (its setting), so its vouchers pass the access check.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLySanXuat') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLySanXuat', N'1')");
            // The setting row was just written by SQL, so the cached system settings are cleared
            // before login and module loading read them.
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // Seeds one header and one line that share ID1 I30DM1 and ID2 DM-I30-1. The list poll
            // waits for that ID1, and the opened form's caption is matched against that ID2.
            Db.ExecNonQuery(@"INSERT INTO S06T_DinhMuc_INFO (ID1, ID2, NgayLap, MaTP, SoLuong) VALUES (N'I30DM1', N'DM-I30-1', GETDATE(), N'I30TP', 1);
INSERT INTO S06T_DinhMuc_Item (ID1, ID2, MaNVL, SoLuong) VALUES (N'I30DM1', N'DM-I30-1', N'I30NVL', 2)");

            var type = typeof(BkDinhMucSXLoader);
            // The loader type and its MenuFormAttribute give the same list form the menu opens.
            // The cast holds only because this loader builds a SydaraBangKe.
            using (var list = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                list.Show();
                list.BtnF6Click();
                // F6 is pressed before polling, and the poll then waits until the list's grid
                // reports ID1 I30DM1, so F2 acts on the seeded row.
                WaitFor(() => list.g.ID1 == "I30DM1");
                list.BtnF2Click();
                // BtnF2Click returns nothing, so the opened bill-of-materials form is looked up
                // among Application.OpenForms. FirstOrDefault yields null if none opened, which
                // the next assertion reports.
                var bom = Application.OpenForms.OfType<S06F_DinhMuc>().FirstOrDefault();
                Assert.NotNull(bom);
                // The caption becoming the seeded ID2 shows that the record has loaded into the
                // form before btnESC is clicked.
                WaitFor(() => bom.Text == "DM-I30-1");
                ((Button)bom.Controls.Find("btnESC", true).Single()).PerformClick();
                // A closed form leaves Application.OpenForms, so its absence shows that btnESC
                // actually closed it.
                Assert.DoesNotContain(bom, Application.OpenForms.Cast<Form>());
            }
        }

        // A new database's production orders take their numbers from their counter (LSX…).
        [Fact]
        public void AProductionOrderGetsItsNumber()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // GetID2 is read straight after the migration, with no order inserted, so the number
            // comes from the counter's own setup.
            Assert.StartsWith("LSX", S06F_LenhSanXuat.CounterLenhSX.GetID2());
        }

        // The production order detail and the expected stock read the open production orders: of
        // 10 finished goods 4 are made, so 6 are still to receive and 6/10 of the 20 kg of material
        // are still to issue (12).
        [Fact]
        public void TheProductionReportsReadTheOpenOrders()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The order makes 10 of I30TP with 4 already made, and its one line needs 20 of
            // I30NVL. NgayLap is GETDATE(), so the order falls inside the TuNgay/DenNgay range of
            // today used below.
            Db.ExecNonQuery(@"INSERT INTO S06T_LenhSX_INFO (ID1, ID2, NgayLap, MaTP, MaKhoTP, SoLuong, SoLuongDaSX) VALUES (N'I30LSX1', N'LSX-I30-1', GETDATE(), N'I30TP', N'I30K', 10, 4);
INSERT INTO S06T_LenhSX_Item (ID1, ID2, MaNVL, DVTNVL, SoLuong, KhoNVL) VALUES (N'I30LSX1', N'LSX-I30-1', N'I30NVL', N'kg', 20, N'I30K')");

            // Parameters go as name, SqlDbType, value triples. Filtering by @MaHang I30NVL narrows
            // the detail to the seeded line.
            var lines = Db.FetchTable("S06R_ChiTietLSX", "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today,
                "@lang", SqlDbType.NVarChar, "v", "@User", SqlDbType.NVarChar, "admin", "@MaHang", SqlDbType.NVarChar, "I30NVL");
            var line = lines.Rows.Cast<DataRow>().Single();
            // Both sides are tuples, so each element is compared with Equals. The numeric columns
            // go through Convert.ToDecimal so that 6m and 20m match whatever numeric type the
            // procedure returns. SoLuongConLai 6 is 10 − 4.
            Assert.Equal(("LSX-I30-1", "I30TP", 6m, 20m), (line["ID2"], line["MaTP"], Convert.ToDecimal(line["SoLuongConLai"]), Convert.ToDecimal(line["SoLuong"])));

            // Reads one column of the first row of the expected-stock report for one goods code in
            // warehouse I30K as of today.
            decimal Plan(string hang, string col) => Convert.ToDecimal(Db.FetchTable("S07R_TonKhoDuKien", "@DenNgay", SqlDbType.DateTime, DateTime.Today,
                "@lang", SqlDbType.NVarChar, "v", "@MaHang", SqlDbType.NVarChar, hang, "@MaKho", SqlDbType.NVarChar, "I30K").Rows[0][col]);
            Assert.Equal(6m, Plan("I30TP", "SLKeHoachN"));
            // The planned issue is 12: the line's 20 scaled by the 6 of 10 units still to make, 20
            // × 6 / 10 = 12.
            Assert.Equal(12m, Plan("I30NVL", "SLKeHoachX"));
            // SLDuKien for I30NVL comes out as the negative of that planned issue, −12.
            Assert.Equal(-12m, Plan("I30NVL", "SLDuKien"));
        }

        // The production vouchers carry their class name, by which the access check and the menu
        // know them (the designer sets it on the other vouchers).
        [Fact]
        public void ProductionVouchersCarryTheirClassName()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The forms below are created under a logged-in user; NewForm runs after this login.
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // Each of the five types is built as the menu builds it, and its Name must equal the
            // class name. The using disposes each form after its check.
            foreach (var type in new[] { typeof(S06F_DinhMuc), typeof(S06F_QuyTrinhSX), typeof(S06F_DeNghiSX), typeof(S06F_LenhLapRapTD), typeof(S06F_LenhSanXuat) })
                using (var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
                    Assert.Equal(type.Name, form.Name);
        }

        // The production request's menu item has its caption, and a goods code picked in
        // a request line brings the goods' unit (MaDVT), which the unit cell does not take typed.
        [Fact]
        public void ARequestLineTakesItsGoodsUnit()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLySanXuat') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLySanXuat', N'1')");
            Db.ExecNonQuery("INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I53TP', N'Bàn I53', N'I53C')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // First throws if no menu is named S06F_DeNghiSX, so a missing menu fails here rather
            // than at the Assert.Equal.
            Assert.Equal("Đề nghị sản xuất", ModuleRegistry.GetAllMenus().First(m => m.Name == "S06F_DeNghiSX").Title);

            var type = typeof(S06F_DeNghiSX);
            using (var form = BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                var g = (FlatGrid)form.Controls.Find("g", true).First();
                // The grid fills its columns and its new-row line after Show, so the test waits
                // for both before it targets the new row's MaHang cell.
                WaitFor(() => g.Columns.Contains("MaHang") && g.NewRowIndex >= 0);
                g.CurrentCell = g.Rows[g.NewRowIndex].Cells["MaHang"];
                // The cell is made current first, and the combo editor is then opened for that
                // cell with its dropdown closed, so no list is waiting for a pick.
                g.ShowComboEditorForCell(g.NewRowIndex, g.Columns["MaHang"].Index, openDropdown: false);
                FlatGridComboEditor editor = null;
                // The assignment inside the lambda keeps the first visible flat_cbo_MaHang editor
                // found, so editor is not null once WaitFor succeeds.
                WaitFor(() => (editor = form.Controls.Find("flat_cbo_MaHang", true).OfType<FlatGridComboEditor>().FirstOrDefault(c => c.Visible)) != null);
                editor.Controls.Find("txtCode", true).Single().Text = "I53TP";
                // CommitPendingEdit pushes the typed code into the grid's row. The row then
                // carries MaHang I53TP, and MaDVT I53C taken from the goods' DVT.
                editor.CommitPendingEdit();
                Assert.Equal(("I53TP", "I53C"), (g.Table.Rows[0]["MaHang"], g.Table.Rows[0]["MaDVT"]));
            }
        }

        // A norm (Định mức Sản xuất) keeps the material lines typed in its entry boxes and
        // added with "Thêm NVL": the save wrote the boxes (the last material typed) over line 1.
        [Fact]
        public void ANormSavesItsMaterialLinesAsTyped()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'QuanLySanXuat') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'QuanLySanXuat', N'1')");
            Db.ExecNonQuery(@"INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I65TP', N'Bàn I65', N'CAI'), (N'I65V1', N'Gỗ I65', N'KG'), (N'I65V2', N'Ốc I65', N'CAI');
INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I65K', N'Kho I65')");
            ThamSoHeThong.ClearCache();
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();

            var type = typeof(S06F_KBDinhLuong);
            using (var form = (SydaraFormEdit)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                // dtInfo holds rows once the form has loaded, and entry before that point could be
                // overwritten.
                WaitFor(() => form.dtInfo.Rows.Count > 0);
                T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).First();
                Find<SydaraComboBox>("cboMaMon").SelectedValue = "I65TP";
                // Each pass fills the entry boxes with one material, warehouse I65K and an amount,
                // then adds it with btnThemNVL. The boxes are left holding I65V2 when F4 is
                // pressed.
                foreach (var (nvl, dinhLuong) in new[] { ("I65V1", 2.5), ("I65V2", 4.0) })
                {
                    Find<SydaraComboBox>("cboMaNVL").SelectedValue = nvl;
                    Find<SydaraComboBox>("cboMaKho").SelectedValue = "I65K";
                    Find<SydaraNumber>("txtDinhLuong").NumValue = dinhLuong;
                    Find<Button>("btnThemNVL").PerformClick();
                }
                Find<Button>("btnF4").PerformClick();
                // Lines are read back in ID order, which is the order they were added, and each is
                // formatted as MaNVL, DinhLuong and MaKho. The 0.## format drops trailing zeros,
                // so 2.5 prints as "2.5" and 4.0 as "4".
                Assert.Equal("I65V1 2.5 I65K,I65V2 4 I65K", string.Join(",", Db.FetchTable("SELECT MaNVL, DinhLuong, MaKho FROM S06T_DinhLuong WHERE MaMon = N'I65TP' ORDER BY ID")
                    .Rows.Cast<DataRow>().Select(r => $"{r[0]} {Convert.ToDecimal(r[1]):0.##} {r[2]}")));
            }
        }

        // A norm opened from its list ("Định mức": new S06F_KBDinhLuong(MaMon)), edited (F2)
        // with its second material line deleted, saves (F4) and keeps only its first line.
        [Fact]
        public void ANormSavesWithoutItsDeletedMaterialLine()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The DELETE and the IF NOT EXISTS guards let the test run again on the same database.
            // I97TP always starts with exactly two lines, I97V1 with 2 and I97V2 with 3, and the
            // goods and warehouse are not inserted twice.
            Db.ExecNonQuery(@"DELETE FROM S06T_DinhLuong WHERE MaMon = N'I97TP';
IF NOT EXISTS (SELECT 1 FROM S00T_HangHoa WHERE MaHang = N'I97TP') INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'I97TP', N'Bàn I97', N'CAI'), (N'I97V1', N'Gỗ I97', N'KG'), (N'I97V2', N'Ốc I97', N'CAI');
IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I97K') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I97K', N'Kho I97');
INSERT INTO S06T_DinhLuong (MaMon, DVTMon, MaNVL, DVTNVL, DinhLuong, MaKho) VALUES (N'I97TP', N'CAI', N'I97V1', N'KG', 2, N'I97K'), (N'I97TP', N'CAI', N'I97V2', N'CAI', 3, N'I97K')");
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // This constructor takes the goods code and opens that norm directly, as its list
            // does.
            using (var form = new S06F_KBDinhLuong("I97TP"))
            {
                form.Show();
                WaitFor(() => form.dtInfo.Rows.Count > 1);
                T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).First();
                Find<Button>("btnF2").PerformClick();
                // After F2 the test waits again for both lines before it deletes the one at index
                // 1.
                WaitFor(() => form.dtInfo.Rows.Count > 1);
                // DataRow.Delete marks the row as deleted instead of removing it from the table,
                // so the F4 save that follows sees it as a deletion.
                form.dtInfo.Rows[1].Delete();
                Find<Button>("btnF4").PerformClick();
                Assert.Equal("I97V1", string.Join(",", Db.FetchTable("SELECT MaNVL FROM S06T_DinhLuong WHERE MaMon = N'I97TP' ORDER BY ID")
                    .Rows.Cast<DataRow>().Select(r => r[0])));
            }
        }

        // A new database has the months of its year in the period table, from which the
        // financial-period and vehicle depreciation dialogs start.
        [Fact]
        public void ANewDatabaseHasItsYearsPeriods()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Counts the distinct months stored for the current year; all twelve must be present.
            Assert.Equal(12, Convert.ToInt32(Db.QueryScalar("SELECT COUNT(DISTINCT Thang) FROM S10T_KhoaSoCT WHERE Nam = YEAR(GETDATE())")));
        }
    }
}
