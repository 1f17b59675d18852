using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using PrineVo;
using Xunit;

namespace AppManager.Tests
{
    // A click on a check box of a FlatGrid (the return pickers' lines and invoices, SearchChungTu)
    // toggles it once, also under Mono, whose mouse-up reached the check box cell's content click after the
    // grid's own toggle at mouse-down.
    [Collection("StandIn")]
    public class GridCheckClickTests
    {
        internal static void Click(FlatGrid g, int row, string col)
        {
            var r = g.GetCellDisplayRectangle(g.Columns[col].Index, row, false);
            var at = (IntPtr)(((r.Top + r.Height / 2) << 16) | (r.Left + r.Width / 2));
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            wndProc.Invoke(g, new object[] { Message.Create(g.Handle, 0x201, (IntPtr)1, at) });
            wndProc.Invoke(g, new object[] { Message.Create(g.Handle, 0x202, IntPtr.Zero, at) });
            Application.DoEvents();
        }

        // Lines HH01 and HH02 ticked, a click unticks HH02 and the button that stands for the picker's Tiếp tục
        // takes the focus: HH02 stays unticked. A second click ticks it again, on a grid that Mono's mouse-down has
        // put in edit mode on that cell (as on the invoice list): the edited value commits the tick. The same on a
        // grid's check column (WithCheckColumn, the staff list's and others'), which toggles through its own path.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AClickOnACheckBoxTogglesItOnce(bool checkColumn)
        {
            var dt = new DataTable();
            dt.Columns.Add("Chon", typeof(bool));
            dt.Columns.Add("MaHang");
            dt.Rows.Add(true, "HH01");
            dt.Rows.Add(true, "HH02");
            using (var form = new Form { Width = 600, Height = 400 })
            {
                var g = new FlatGrid { Dock = DockStyle.Fill };
                var next = new Button { Dock = DockStyle.Bottom };
                form.Controls.Add(g);
                form.Controls.Add(next);
                g.DataSource = dt;
                if (checkColumn) g.WithCheckColumn("Chon");
                form.Show();
                g.Focus();
                Application.DoEvents();

                Click(g, 1, "Chon");
                next.Focus();
                Application.DoEvents();
                Assert.Equal(new object[] { true, false }, new[] { dt.Rows[0]["Chon"], dt.Rows[1]["Chon"] });

                g.Focus();
                Click(g, 1, "Chon");
                next.Focus();
                Application.DoEvents();
                Assert.Equal(new object[] { true, true }, new[] { dt.Rows[0]["Chon"], dt.Rows[1]["Chon"] });
            }
        }
    }
}
