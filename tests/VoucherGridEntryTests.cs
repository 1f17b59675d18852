using System;
using System.Data;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PrineVo;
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
    }
}
