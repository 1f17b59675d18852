using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using TalriRo;
using Xunit;

namespace AppManager.Tests
{
    // The search dialog of the voucher screens (FormSearch, e.g. the wholesale
    // invoice's promotion picker "Chọn CTKM").
    [Collection("StandIn")]
    public class SearchDialogTests
    {
        // Its "Đóng" closes it and gives the screen behind it back its input (the window stayed
        // disabled and the program took no more clicks).
        [Fact]
        public void ClosingTheSearchDialogGivesTheScreenBackItsInput()
        {
            using (var owner = new Form())
            {
                owner.Show();
                var rows = new DataTable();
                rows.Columns.Add("Code");
                rows.Columns.Add("Name");
                rows.Rows.Add("KM1", "Khuyến mãi");
                var search = new FormSearch().WithOption("Chọn CTKM", "Mã|Tên", "100|200").WithTable(rows);
                owner.BeginInvoke((MethodInvoker)(() => ((Button)search.Controls.Find("btnESC", true).First()).PerformClick()));
                MainUI.ShowDialog(search);
                var hwnd = typeof(Form).Assembly.GetType("System.Windows.Forms.Hwnd");
                var ownerWindow = hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { owner.Handle });
                Assert.True((bool)hwnd.GetProperty("Enabled").GetValue(ownerWindow));
            }
        }

        // The voucher search dialogs ("Tìm hóa đơn mua", "Tìm lệnh điều xe", ...) open inside the screen, also when
        // opened again (without a window manager nothing maximized them: 1517 px wide, 22 px further at each opening).
        [Fact]
        public void TheVoucherSearchDialogOpensInsideTheScreenEveryTime()
        {
            for (int i = 0; i < 5; i++)
                using (var dialog = new EvteRo.Pos_Common.SearchChungTuSingle())
                {
                    dialog.Show();
                    Application.DoEvents();
                    Assert.True(Screen.FromControl(dialog).WorkingArea.Contains(dialog.Bounds), dialog.Bounds + " on " + Screen.FromControl(dialog).WorkingArea);
                }
        }
    }
}
