using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PrineVo;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // Paths of a run by hand from the program's start that the other test classes do not take.
    [Collection("StandIn")]
    public class HandRunTests
    {
        // A voucher's line import (F7) with the goods code mapped and the variant left unmapped: the
        // voucher grid looks each line up by its variant, which takes the goods code (the lines came
        // with quantity and price but no goods).
        [Fact]
        public void LinesMappedByGoodsCodeCarryTheirGoodsAsVariant()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            string file = Path.Combine(Path.GetTempPath(), "hand-lines.xlsx");
            File.Delete(file);
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                var ws = package.Workbook.Worksheets.Add("Lines");
                object[][] cells = { new object[] { "STT", "MaHang", "SoLuong" }, new object[] { 1, "HR1", 2 }, new object[] { 2, "HR2", 3 } };
                for (int r = 0; r < cells.Length; r++)
                    for (int c = 0; c < cells[r].Length; c++)
                        ws.Cells[r + 1, c + 1].Value = cells[r][c];
                package.Save();
            }
            var lines = new DataTable("Detail");
            lines.Columns.Add("MaBienThe");
            lines.Columns.Add("MaHang");
            lines.Columns.Add("SoLuong", typeof(decimal));
            var stepper = new TalriRo.Forms.DorvoTixStepper(new DataTable("Master"), lines) { FormName = "HandLines" + Guid.NewGuid().ToString("N") };
            stepper.Show();
            var type = typeof(TalriRo.Forms.DorvoTixStepper);
            ((TextBox)type.GetField("txtFile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(stepper)).Text = file;
            type.GetMethod("LoadSheets", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(stepper, null);
            var next = type.GetMethod("btnNext_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int step = 1; step <= 3; step++)
                next.Invoke(stepper, new object[] { null, EventArgs.Empty });
            Assert.Equal(new[] { "HR1", "HR2" }, stepper.DetailResult.Rows.Cast<DataRow>().Select(r => r["MaBienThe"].ToString()).ToArray());
            stepper.Close();
        }
    }
}
