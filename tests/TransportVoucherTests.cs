using System.Data;
using System.Windows.Forms;
using EvteRo.Pos_VanChuyen;
using PrineVo;
using Xunit;

namespace AppManager.Tests
{
    // Issue 30: the transport order's save check (Logistics.CheckBeforeSave, as LG_DonHangVC calls it).
    [Collection("StandIn")]
    public class TransportVoucherTests
    {
        // An auto-numbered order's number box is read-only and empty until the save gives the
        // number: it is not a missing number; a box that takes typing and is empty is.
        [Fact]
        public void AnAutoNumberedOrderIsNotMissingItsNumber()
        {
            var lines = new DataTable();
            lines.Rows.Add();
            string Check(bool typed)
            {
                using (var form = new Form())
                {
                    var number = new TextEditor { AllowEdit = typed };
                    var date = new DateEditor { Value = System.DateTime.Today };
                    form.Controls.AddRange(new Control[] { number, date });
                    return Logistics.CheckBeforeSave(number, new SydaraComboBox(), new SydaraComboBox(), lines, date, new SydaraComboBox());
                }
            }
            Assert.DoesNotContain("Chưa nhập mã phiếu", Check(false));
            Assert.Contains("Chưa nhập mã phiếu", Check(true));
        }
    }
}
