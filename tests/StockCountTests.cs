/*
 * Tests the barcode pick of S01F_PhieuKiemKe. A shared helper migrates the database, logs in,
 * loads views and modules, and makes sure warehouse I30K exists. It then opens the form, selects
 * that warehouse and calls the private cbBarcode_aaItemSelected handler twice with goods rows
 * built by hand. One test checks the lines in the grid's table; the other saves with btnF4 and
 * counts the rows written to the database.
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
    // The stock count's scan (S01F_PhieuKiemKe), goods picked one after another (codes I30*).
    [Collection("StandIn")]
    public class StockCountTests
    {
        /// <summary>
        /// Pumps Windows messages until the condition holds or 15 seconds pass; it returns quietly
        /// on timeout, so the asserts that follow are what fail.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (var until = DateTime.Now.AddSeconds(15); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        static S01F_PhieuKiemKe OpenWithTwoGoods(bool newRowCurrent)
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // IF NOT EXISTS keeps repeated runs from inserting the warehouse twice, since nothing
            // here ever deletes it.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_DMKho WHERE MaKho = N'I30K') INSERT INTO S00T_DMKho (MaKho, TenKho_V) VALUES (N'I30K', N'Kho kiểm')");
            var type = typeof(S01F_PhieuKiemKe);
            var form = (S01F_PhieuKiemKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>());
            form.Show();
            // Waiting for the header rows in dtInfo means loading has finished before cboMaKho is
            // set; IsDisposed ends the wait early if the form closed itself, and the next assert
            // then fails.
            WaitFor(() => form.IsDisposed || form.Entity?.dtInfo?.Rows.Count > 0);
            Assert.False(form.IsDisposed);
            form.cboMaKho.SelectedValue = "I30K";
            var goods = new DataTable();
            foreach (var c in new[] { "Code", "Name", "MaHang", "MaBarCode", "DVT" }) goods.Columns.Add(c);
            goods.Rows.Add("I30H1", "Hàng 1", "I30H1", "I30H1", "CAI");
            goods.Rows.Add("I30H2", "Hàng 2", "I30H2", "I30H2", "CAI");
            // The handler is private, so reflection finds it by name; if the name changes,
            // GetMethod returns null and Invoke throws.
            var pick = type.GetMethod("cbBarcode_aaItemSelected", BindingFlags.Instance | BindingFlags.NonPublic);
            pick.Invoke(form, new object[] { goods.Rows[0] });
            var g = form.g;
            // With newRowCurrent, the grid's current cell moves to the first visible cell of the
            // new-row line between the two picks, so the second pick starts from that line.
            if (newRowCurrent) g.CurrentCell = g.Rows[g.NewRowIndex].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            pick.Invoke(form, new object[] { goods.Rows[1] });
            return form;
        }

        // Each pick adds its own line with the count's warehouse, whatever line of the grid is
        // current (here the new-row line, as after the first pick under Mono).
        [Fact]
        public void TwoPickedGoodsGiveTwoLinesWithTheWarehouse()
        {
            using (var form = OpenWithTwoGoods(newRowCurrent: true))
            {
                var lines = form.Entity.dtItem.Rows.Cast<DataRow>().ToList();
                // The lines must come out in pick order, one per pick, with no merging and no
                // overwriting of the current line.
                Assert.Equal(new[] { "I30H1", "I30H2" }, lines.Select(r => Convert.ToString(r["MaBienThe"])));
                Assert.All(lines, r => Assert.Equal("I30K", Convert.ToString(r["MaKho"])));
            }
        }

        // A count is saved where it is read again (KiemKeKhoEntity: S01T_PhieuKiemKe_INFO / _Item),
        // its lines with the goods' and warehouse's names.
        [Fact]
        public void AStockCountSavesWhereItIsRead()
        {
            using (var form = OpenWithTwoGoods(newRowCurrent: false))
            {
                string id1 = form.Entity.ID1;
                ((Button)form.Controls.Find("btnF4", true).First()).PerformClick();
                // IsViewMode turning true is taken as the end of the save; on timeout, the counts
                // below fail instead.
                WaitFor(() => form.Entity.IsViewMode);
                // id1 was read before the save, so this also checks that the save keeps the ID1
                // the form had on load.
                Assert.Equal(1, Convert.ToInt32(Db.QueryScalar($"SELECT COUNT(*) FROM S01T_PhieuKiemKe_INFO WHERE ID1 = N'{id1}' AND LoaiCT = N'PKK'")));
                Assert.Equal(2, Convert.ToInt32(Db.QueryScalar($"SELECT COUNT(*) FROM S01T_PhieuKiemKe_Item WHERE ID1 = N'{id1}'")));
                // with the names the pick writes into its line
                Assert.Equal("Hàng 1|Kho kiểm", Convert.ToString(Db.QueryScalar($"SELECT TenHang + N'|' + TenKho FROM S01T_PhieuKiemKe_Item WHERE ID1 = N'{id1}' AND MaHang = N'I30H1'")));
            }
        }
    }
}
