/*
 * Excel-style imports are exercised here by building sheets in memory as DataTables, or as a real
 * xlsx file for the barcode parser. The sheets are fed to the import templates or forms, and the
 * catalog tables and lookup procedures are queried afterwards. Import templates run through
 * Import, which clears the SQL connection pools first. The form-based imports set private fields
 * by reflection and call the private ExecuteBatchImportAsync, running the message loop until its
 * Task completes. Most tests bring the database up to date first and seed or delete their own TI,
 * A2, IB2 codes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_DanhMuc;
using PrineVo;
using PrineVo.ImportExport;
using Sydara.PosDanhMuc;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    // The goods and customer Excel imports copy every column of their table into a #temp and MERGE
    // it back, so the flags a sheet leaves empty arrive as NULL.
    [Collection("StandIn")]
    public class CatalogImportTests
    {
        /// <summary>
        /// Columns are added by name only, so each is a string column. Each row's array fills them
        /// in order and must not be longer than the header.
        /// </summary>
        static DataTable Sheet(string[] head, params object[][] rows)
        {
            var dt = new DataTable();
            foreach (var h in head) dt.Columns.Add(h);
            foreach (var r in rows) dt.Rows.Add(r);
            return dt;
        }

        // An import's #temp table lives in its pooled session; closing the pool first keeps an
        // earlier import's table out of this one's session on the stand-in.
        static void Import(ImportTableTemplate template, DataTable sheet)
        {
            // Clears every SqlClient pool so the import opens a new session.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            // Column mappings come from the sheet's headers, then a preview table is built from
            // them and its rows are imported. The completion callback does nothing, and results
            // are checked by querying the tables afterwards.
            template.ImportRows(template.CreatePreviewTable(sheet, template.BuildColumnMappings(sheet)), done => { });
        }

        // Customers and goods of a sheet reach the lookups of their catalogs, a row without a code
        // is left out, and the goods' prices land in the chosen price list.
        [Fact]
        public void GoodsAndCustomersOfASheetAreInTheirCatalogs()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The TIBG price list is deleted and inserted again, so exactly one row with LoaiBG 0
            // exists before the goods import writes prices into it.
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = @MaBG", "@MaBG", SqlDbType.NVarChar, "TIBG");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (@MaBG, N'Giá sỉ', N'0', 1)", "@MaBG", SqlDbType.NVarChar, "TIBG");

            // The middle row of each sheet has an empty code and must not appear in the lookups.
            Import(new ImportKhachHangTemplate(), Sheet(new[] { "Mã khách hàng", "Tên khách hàng", "Nhóm" },
                new object[] { "TIK1", "Công ty A", "TIN" }, new object[] { "", "Không mã", "TIN" }, new object[] { "TIK2", "Cửa hàng B", "TIN" }));
            // Gias sends the sheet's "Giá bán" prices to price list TIBG as LoaiBangGia.BanBuon.
            Import(new ImportHangHoaTemplate { Gias = new Dictionary<string, LoaiBangGia> { ["TIBG"] = LoaiBangGia.BanBuon } },
                Sheet(new[] { "Mã hàng", "Tên hàng", "Giá bán" },
                new object[] { "TIH1", "Bút bi", "5000" }, new object[] { "", "Không mã", "1000" }, new object[] { "TIH2", "Vở", "12000" }));

            // Only codes starting with TI are kept, so other catalog rows don't count. The
            // expected order is the order the procedure returns.
            var customers = Db.FetchTable("S00S_GetCodeNhame_KhachHang", "@lang", SqlDbType.NVarChar, "v").Rows.Cast<DataRow>()
                .Select(r => r["Code"].ToString()).Where(c => c.StartsWith("TI")).ToArray();
            Assert.Equal(new[] { "TIK1", "TIK2" }, customers);
            var goods = Db.FetchTable("S00S_GetCodeNhame_HangHoa", "@lang", SqlDbType.NVarChar, "v").Rows.Cast<DataRow>()
                .Select(r => r["Code"].ToString()).Where(c => c.StartsWith("TI")).ToArray();
            Assert.Equal(new[] { "TIH1", "TIH2" }, goods);
            // Sorting by MaHang lines the prices up as TIH1 then TIH2, so 5000 then 12000.
            var prices = BangGiaRepository.LoadItems("TIBG", "v").Rows.Cast<DataRow>().OrderBy(r => r["MaHang"])
                .Select(r => Convert.ToDecimal(r["Gia1"])).ToArray();
            Assert.Equal(new[] { 5000m, 12000m }, prices);
        }

        // A price-list sheet row with an empty price cell leaves the list's stored price, while
        // the row with a price updates its line.
        [Fact]
        public void AnEmptyPriceCellLeavesTheStoredPrice()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Stored prices start at 12000 for A2P1 and 10000 for A2P2.
            Db.ExecNonQuery(@"DELETE FROM S00T_HangHoa WHERE MaHang IN (N'A2P1', N'A2P2'); DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'A2BG'; DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = N'A2BG';
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung) VALUES (N'A2BG', N'Giá lẻ', N'1', 1);
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT) VALUES (N'A2P1', N'Bút', N'CAI'), (N'A2P2', N'Vở', N'CAI');
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaHangPrimary, MaDVT, Gia1) VALUES (N'A2BG', N'A2P1', N'A2P1', N'CAI', 12000), (N'A2BG', N'A2P2', N'A2P2', N'CAI', 10000)");
            using (var form = new S00F_ImportBangGia("A2BG"))
            {
                form.Show();
                const BindingFlags inner = BindingFlags.Instance | BindingFlags.NonPublic;
                // Setting the private sheet and column map directly skips the file and mapping
                // steps. The map ignores header case.
                typeof(S00F_ImportBangGia).GetField("currentExcelTable", inner).SetValue(form,
                    Sheet(new[] { "Mã hàng", "ĐVT", "Giá bán" }, new object[] { "A2P1", "CAI", "" }, new object[] { "A2P2", "CAI", "15500" }));
                typeof(S00F_ImportBangGia).GetField("dicColumnsMap", inner).SetValue(form, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    { ["Mã hàng"] = "MaHang", ["ĐVT"] = "MaDVT", ["Giá bán"] = "Gia1" });
                // The private async method returns a Task, and the loop waits up to 30 seconds for
                // it. A faulted Task also counts as completed, so a failure shows up in the price
                // assertion.
                var import = (System.Threading.Tasks.Task)typeof(S00F_ImportBangGia).GetMethod("ExecuteBatchImportAsync", inner).Invoke(form, null);
                for (var until = DateTime.Now.AddSeconds(30); !import.IsCompleted && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.True(import.IsCompleted);
            }
            var prices = Db.QueryReturnTable("SELECT MaHang, Gia1 FROM S00T_DMGiaBan_Item WHERE MaBG = N'A2BG' ORDER BY MaHang").Rows.Cast<DataRow>()
                .Select(r => r["MaHang"] + "=" + Convert.ToDecimal(r["Gia1"]).ToString("0")).ToArray();
            // The price list is removed before the assertion, so a failing check does not leave it
            // behind.
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'A2BG'; DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = N'A2BG'");
            // A2P1's empty cell keeps 12000, and A2P2 goes from 10000 to 15500.
            Assert.Equal(new[] { "A2P1=12000", "A2P2=15500" }, prices);
        }

        // A column given the Upper transform in the Excel import stepper is saved in capitals.
        [Fact]
        public void AnUpperTransformOfTheStepperReachesTheSavedName()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Deleting A2U1 first makes the import insert the customer rather than update it.
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'A2U1'");
            using (var form = new S02F_ImportExcelStepper(ImportType.KhachHang))
            {
                form.Show();
                const BindingFlags inner = BindingFlags.Instance | BindingFlags.NonPublic;
                var sheet = Sheet(new[] { "Mã khách hàng", "Tên khách hàng" }, new object[] { "A2U1", "Công ty a" });
                typeof(S02F_ImportExcelStepper).GetField("currentExcelTable", inner).SetValue(form, sheet);
                typeof(S02F_ImportExcelStepper).GetField("dicColumnsMap", inner).SetValue(form,
                    new ImportKhachHangTemplate().BuildColumnMappings(sheet));
                // The stepper's own transform dictionary is changed in place, keyed by the sheet
                // header.
                var transforms = (Dictionary<string, string>)typeof(S02F_ImportExcelStepper).GetField("dicTransformsMap", inner).GetValue(form);
                transforms["Tên khách hàng"] = "Upper";
                // Step 3's preview is prepared before the import, in the stepper's order.
                typeof(S02F_ImportExcelStepper).GetMethod("PrepareStep3Preview", inner).Invoke(form, null);
                var import = (System.Threading.Tasks.Task)typeof(S02F_ImportExcelStepper).GetMethod("ExecuteBatchImportAsync", inner).Invoke(form, null);
                for (var until = DateTime.Now.AddSeconds(30); !import.IsCompleted && DateTime.Now < until;)
                    Application.DoEvents();
                Assert.True(import.IsCompleted);
            }
            // "Công ty a" must be stored as "CÔNG TY A".
            Assert.Equal("CÔNG TY A", Db.QueryScalar("SELECT TenKH_V FROM S00T_KhachHang WHERE MaKH = N'A2U1'"));
        }

        // A customer already in the catalog with a mobile number keeps it when a sheet of code and
        // name renames it: the import writes only the columns it fills.
        [Fact]
        public void ACustomerImportedAgainKeepsTheColumnsTheSheetDoesNotFill()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // The sheet has no mobile column, so Mobile 0901 must survive while TenKH_V changes
            // from Cũ to Mới.
            Db.ExecNonQuery("DELETE FROM S00T_KhachHang WHERE MaKH = N'IB2K'; INSERT INTO S00T_KhachHang (MaKH, TenKH_V, Mobile) VALUES (N'IB2K', N'Cũ', N'0901')");

            Import(new ImportKhachHangTemplate(), Sheet(new[] { "Mã khách hàng", "Tên khách hàng" }, new object[] { "IB2K", "Mới" }));
            var row = Db.FetchTable("SELECT TenKH_V, Mobile FROM S00T_KhachHang WHERE MaKH = N'IB2K'").Rows[0];
            Assert.Equal("Mới", row["TenKH_V"]);
            Assert.Equal("0901", row["Mobile"]);
        }

        // The wholesale price-list list (a FlatGrid list) gives its row's MaBG to F2 / double-click,
        // which open that list in the editor (not an empty new one).
        [Fact]
        public void TheWholesalePriceListListOpensTheListOfItsRow()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // This test logs in, unlike the other tests in this file.
            Assert.Equal(DialogResult.OK, TalriRo.User.LoginProcessor.DoLogin("admin", "admin"));
            // Every list with LoaiBG 0 is deleted, so TIBS, dated today, is the only row the list
            // can show.
            Db.ExecNonQuery("DELETE FROM S00T_DMGiaBan_Info WHERE LoaiBG = N'0'");
            Db.ExecNonQuery("INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung, TuNgay) VALUES (@MaBG, N'Giá sỉ', N'0', 1, @Ngay)",
                "@MaBG", SqlDbType.NVarChar, "TIBS", "@Ngay", SqlDbType.DateTime, DateTime.Today);

            var type = typeof(EvteRo.Modules.BkGiaSiLoader);
            using (var form = (SydaraBangKe)BaseFormLoader.NewForm(type, type.GetCustomAttribute<MenuFormAttribute>()))
            {
                form.Show();
                // Waits until the grid has rows, for up to 15 seconds.
                for (var until = DateTime.Now.AddSeconds(15); form.g.Rows.Count == 0 && DateTime.Now < until;)
                    Application.DoEvents();
                // ActionArgs built from the form must carry the current row's MaBG as ID1.
                Assert.Equal("TIBS", ActionArgs.Form(form).Build().ID1);
            }
        }

        // A barcode sheet's description column reaches the line's description, the unit column does not.
        [Fact]
        public void ABarcodeSheetsDescriptionComesFromItsOwnColumn()
        {
            // A new GUID name in the temp folder keeps runs from sharing a file.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
            {
                package.Workbook.Worksheets.Add("Tem").Cells["A1"].LoadFromArrays(new[] { new object[] { "STT", "Mã Barcode", "Mã Hàng", "Tên Hàng", "ĐVT", "Đơn Giá", "Số Lượng", "Mô Tả" },
                    new object[] { 1, "8930001", "TIB1", "Bút bi", "Cây", 5000, 2, "Mực xanh" } });
                package.Save();
            }
            using (var reader = new ValvaTix.XlsxReader(file))
            {
                // The row belongs to a table with only MaHang and MoTa, and it is never added to
                // that table.
                var line = new DataTable { Columns = { "MaHang", "MoTa" } }.NewRow();
                // Parse builds the column map from the reader, and UpdateRow fills the line from
                // worksheet row 2.
                ColImportBarCode.Parse(reader).UpdateRow(reader.Worksheet.Cells, 2, line);
                Assert.Equal("Mực xanh", line["MoTa"]);
            }
            // The file is deleted only after the reader is disposed.
            File.Delete(file);
        }
    }
}
