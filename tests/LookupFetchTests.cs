using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using PrineVo;
using Xunit;

namespace AppManager.Tests
{
    // A local lookup (every row fetched once, filtered in the box) that brings nothing.
    [Collection("StandIn")]
    public class LookupFetchTests
    {
        // Typing into a box whose lookup fetched no rows fetches again at most once or twice, not
        // without end (the material dialog of the production order kept querying the server).
        [Fact]
        public void AnEmptyLocalLookupIsNotFetchedWithoutEnd()
        {
            int fetches = 0;
            using (var form = new Form())
            {
                var cbo = new SydaraComboBox().WithFetchTable(() =>
                {
                    fetches++;
                    var t = new DataTable();
                    t.Columns.Add("Code");
                    t.Columns.Add("Name");
                    return t;
                });
                form.Controls.Add(cbo);
                form.Show();
                var txtCode = (TextBox)typeof(SydaraComboBox).GetField("txtCode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cbo);
                txtCode.Focus();
                txtCode.Text = "X";
                for (var until = DateTime.Now.AddSeconds(3); DateTime.Now < until;)
                    Application.DoEvents();
                Assert.InRange(fetches, 1, 3);
            }
        }

        // Escape in the open list closes it and leaves the box empty as it was; the highlighted
        // row is not taken.
        [Fact]
        public void EscapeInTheOpenListTakesNoRow()
        {
            using (var form = new Form())
            {
                var cbo = new SydaraComboBox().WithFetchTable(() =>
                {
                    var t = new DataTable();
                    t.Columns.Add("Code");
                    t.Columns.Add("Name");
                    t.Rows.Add("A", "Alpha");
                    t.Rows.Add("B", "Beta");
                    return t;
                });
                form.Controls.Add(cbo);
                form.Show();
                typeof(SydaraComboBox).GetMethod("btnDropDown_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cbo, new object[] { null, EventArgs.Empty });
                var grid = ((PrineVo.Controls.Dropdown.SydaraComboDropdown)typeof(SydaraComboBox).GetField("dropdown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cbo)).g;
                for (var until = DateTime.Now.AddSeconds(5); grid.Rows.Count == 0 && DateTime.Now < until;)
                    Application.DoEvents();
                grid.CurrentCell = grid[0, grid.Rows.Count - 1];
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Escape) });
                for (var until = DateTime.Now.AddSeconds(1); DateTime.Now < until;)
                    Application.DoEvents();
                Assert.Equal("", cbo.SelectedValue ?? "");
            }
        }

        // A box that offers the blank choice (aaInsertRowNull) shows it once, above the rows,
        // however often its list is bound.
        [Fact]
        public void TheBlankChoiceStandsOnceAboveTheRows()
        {
            var t = new DataTable();
            t.Columns.Add("Code");
            t.Columns.Add("Name");
            t.Rows.Add("A", "Alpha");
            var cbo = new SydaraComboBox { aaInsertRowNull = true, DataSource = t };
            cbo.DataSource = t;
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("", t.Rows[0]["Code"]);
        }

        // A fetch cancelled while it runs (a commit that found no row) does not stop the box from
        // searching what is typed next.
        [Fact]
        public void TypingSearchesAgainAfterACancelledFetch()
        {
            int fetches = 0;
            using (var form = new Form())
            {
                var cbo = new SydaraComboBox().WithFetchTable(() =>
                {
                    fetches++;
                    System.Threading.Thread.Sleep(300);
                    var t = new DataTable();
                    t.Columns.Add("Code");
                    t.Columns.Add("Name");
                    t.Rows.Add("A", "Alpha");
                    return t;
                });
                form.Controls.Add(cbo);
                form.Show();
                typeof(SydaraComboBox).GetMethod("btnDropDown_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cbo, new object[] { null, EventArgs.Empty });
                cbo.CancelPendingFetch();
                for (var until = DateTime.Now.AddSeconds(1); DateTime.Now < until;)
                    Application.DoEvents();
                var txtCode = (TextBox)typeof(SydaraComboBox).GetField("txtCode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cbo);
                txtCode.Focus();
                txtCode.Text = "X";
                for (var until = DateTime.Now.AddSeconds(2); fetches < 2 && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.Equal(2, fetches);
            }
        }

        // A drag of the multi-choice list's bottom strip that ends with the button let go inside
        // the strip ends the resize: moving the pointer afterwards leaves the list's size alone.
        [Fact]
        public void ReleasingTheButtonInTheResizeStripEndsTheResize()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(50, 50), Size = new System.Drawing.Size(700, 400) })
            {
                var list = new PrineVo.Controls.Dropdown.AdaMultiComboBoxDropdown();
                form.Controls.Add(list);
                form.Show();
                Application.DoEvents();
                var inStrip = new System.Drawing.Point(100, list.g.Bottom + 5);
                Cursor.Position = list.PointToScreen(inStrip);
                Application.DoEvents();
                Action<string, MouseButtons, int> mouse = (name, button, dy) => typeof(Control).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(list, new object[] { new MouseEventArgs(button, 1, inStrip.X, inStrip.Y + dy, 0) });
                int height = list.Height;
                mouse("OnMouseDown", MouseButtons.Left, 0);
                mouse("OnMouseUp", MouseButtons.Left, 0);
                mouse("OnMouseMove", MouseButtons.None, 30);
                Assert.Equal(height, list.Height);
            }
        }
    }
}
