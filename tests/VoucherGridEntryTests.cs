using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // A voucher line grid takes what is typed into an amount cell through its own parsing
    // (FlatGrid.OnCellParsing), also under Mono: an amount with a group separator is stored as the
    // number, an emptied amount as no value.
    [Collection("StandIn")]
    public class VoucherGridEntryTests
    {
        [Fact]
        public void AmountsTypedIntoTheLineGridAreStored()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            var dt = new DataTable();
            dt.Columns.Add("DienGiai", typeof(string));
            dt.Columns.Add("SoTien", typeof(decimal));
            dt.Rows.Add("Chi 1", 1m);
            using (var form = new Form())
            {
                var g = new FlatGrid { Dock = DockStyle.Fill };
                form.Controls.Add(g);
                form.Show();
                g.DataSource = dt;
                foreach (var text in new[] { "50,000", "" })
                {
                    g.CurrentCell = g.Rows[0].Cells["SoTien"];
                    Assert.True(g.BeginEdit(true));
                    g.EditingControl.Text = text;
                    Assert.True(g.EndEdit());
                    Assert.Equal(text == "" ? DBNull.Value : (object)50000m, dt.Rows[0]["SoTien"]);
                }
            }
        }

        // On the FlatGrid line grid of the wholesale invoice's layout (as S04F_HoaDonBanSiV2 lays
        // it out) a quantity typed 3 -> 4 on a line of 44,000 less 5 % gives 167,200: each formula column
        // is computed after the columns it reads.
        [Fact]
        public void AFlatLineGridComputesAFormulaAfterTheColumnsItReads()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            var dt = Db.QueryReturnTable("SELECT * FROM S04T_HOADONBAN_ITEM WHERE 1 = 0");
            DataRow line = dt.Rows.Add();
            using (var form = new Form())
            {
                var g = new FlatGrid { Dock = DockStyle.Fill };
                form.Controls.Add(g);
                form.Show();
                g.DataSource = dt;
                g.SetFormatGrid("S04F_HoaDonBanSi.g");
                foreach (var (col, text) in new[] { ("GiaBan", "44000"), ("SoLuong", "3"), ("CK", "5"), ("SoLuong", "4") })
                {
                    g.CurrentCell = g.Rows[0].Cells[col];
                    Assert.True(g.BeginEdit(true));
                    g.EditingControl.Text = text;
                    Assert.True(g.EndEdit());
                }
            }
            Assert.Equal(167200d, Convert.ToDouble(line["ThanhTien"]));
        }

        // Two lines copied from a spreadsheet whose first description holds a line break (so the
        // spreadsheet quotes that cell) and pasted over two lines of the grid: each amount stays on
        // its own line and no third line is added.
        [Fact]
        public void APastedBlockWithALineBreakInACellKeepsEachAmountOnItsLine()
        {
            var dt = new DataTable();
            dt.Columns.Add("DienGiai", typeof(string));
            dt.Columns.Add("SoTien", typeof(decimal));
            dt.Rows.Add("", DBNull.Value);
            dt.Rows.Add("", DBNull.Value);
            using (var form = new Form())
            {
                var g = new FlatGrid { Dock = DockStyle.Fill };
                form.Controls.Add(g);
                form.Show();
                g.DataSource = dt;
                g.CurrentCell = g.Rows[0].Cells["DienGiai"];
                Clipboard.SetText("\"Chi\nphí\"\t5\r\nThu\t7\r\n");
                g.PasteFromClipboard();
                Assert.Equal(new object[] { 5m, 7m }, dt.Rows.Cast<DataRow>().Select(r => r["SoTien"]));
            }
        }
    }
}
