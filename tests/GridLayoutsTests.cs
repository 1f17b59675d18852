/*
 * Builds one line for each of two voucher tables and binds it to a FlatGrid on a throwaway form.
 * The grid loads the migrated layout by name, its formulas fill the computed columns, and the test
 * checks the amounts. The database is migrated and an admin logged in first, because both the
 * layouts and the table columns come from it.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The voucher grids' layouts ship with the migration: the line grid of a voucher reads its layout
    // by name (FlatGrid.SetFormatGrid), shows the goods code where its lookup sits and computes the
    // line amounts from the layout's formulas.
    [Collection("StandIn")]
    public class GridLayoutsTests
    {
        [Fact]
        public void VoucherGridsComputeTheirLinesFromTheShippedLayouts()
        {
            // Running from the build folder makes relative paths and Application.StartupPath point
            // to the same place.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));

            // Purchase invoice: 3 x 25,000 = 75,000; wholesale invoice: 2 x 10,000 less 10 % = 18,000.
            DataRow Line(string grid, string table, string price, decimal priceValue, decimal ck)
            {
                // WHERE 1 = 0 returns no rows but every column, so the new row has all the columns
                // the layout's formulas can use.
                var dt = Db.QueryReturnTable("SELECT * FROM " + table + " WHERE 1 = 0");
                DataRow dr = dt.Rows.Add();
                dr["MaBienThe"] = "HH01";
                // The quantity depends on the grid name: 3 for the S03 purchase grid and 2
                // otherwise, matching the expected totals.
                dr["SoLuong"] = grid.StartsWith("S03") ? 3m : 2m;
                dr[price] = priceValue;
                dr["CK"] = ck;
                using (var form = new Form())
                {
                    var g = new FlatGrid { Dock = DockStyle.Fill };
                    form.Controls.Add(g);
                    form.Show();
                    g.DataSource = dt;
                    g.SetFormatGrid(grid);
                    Assert.True(g.Columns["MaBienThe"].Visible && !g.Columns["MaBienThe"].ReadOnly);
                    Assert.True(g.Columns["TienHang"].Visible && g.Columns["TienHang"].ReadOnly);
                    // Runs the layout's formulas on dr for the price column and then for CK. The
                    // asserts after Line read what they computed.
                    g.EvalOn(dr, price);
                    g.EvalOn(dr, "CK");
                }
                return dr;
            }

            // With CK 0 the purchase line's ThanhTien equals its TienHang: 3 x 25,000 = 75,000.
            var hdmh = Line("S03F_HoaDonMuaHang.g", "S03T_HoaDonMua_ITEM", "DonGia", 25000m, 0m);
            Assert.Equal(75000d, Convert.ToDouble(hdmh["TienHang"]));
            Assert.Equal(75000d, Convert.ToDouble(hdmh["ThanhTien"]));

            // 2 x 10,000 gives a TienHang of 20,000. 10 % of that is a TienCK of 2,000, and
            // ThanhTien is 20,000 - 2,000 = 18,000.
            var hdb = Line("S04F_HoaDonBanSi.g", "S04T_HOADONBAN_ITEM", "GiaBan", 10000m, 10m);
            Assert.Equal(20000d, Convert.ToDouble(hdb["TienHang"]));
            Assert.Equal(2000d, Convert.ToDouble(hdb["TienCK"]));
            Assert.Equal(18000d, Convert.ToDouble(hdb["ThanhTien"]));
        }
    }
}
