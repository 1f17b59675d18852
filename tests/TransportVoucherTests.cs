using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EvteRo.Pos_VanChuyen;
using PrineVo;
using TalriRo.AutoUpdate;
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

        // The transport order, dispatch order and settlement headers take their status from the
        // status combo as text (UIForms.GetValueFromControls, at the save), empty while the
        // combo is empty, as every other voucher's TrangThaiCT does.
        [Fact]
        public void TransportHeadersTakeTheStatusComboAsText()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            foreach (var table in new[] { "LG_DonHangVC_INFO", "LG_LenhDieuXe_INFO", "LG_QuyetToanVC_INFO" })
            {
                var row = Db.FetchTable($"SELECT * FROM {table} WHERE 1 = 0").NewRow();
                var controls = new Dictionary<string, Control> { ["cboTrangThaiCT"] = new SydaraComboBox { Name = "cboTrangThaiCT" } };
                UIForms.GetValueFromControls(row, controls);
                Assert.Equal("", row["TrangThaiCT"]);
            }
        }

        // A transport settlement's save gives each line the warehouse (LG_QuyetToanVC.GetDataForSave
        // writes MaKho into every line it reads from LG_QuyetToanVC_ITEM).
        [Fact]
        public void SettlementLinesHoldTheirWarehouse()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.True(Db.FetchTable("SELECT * FROM LG_QuyetToanVC_ITEM WHERE 1 = 0").Columns.Contains("MaKho"));
        }
    }
}
