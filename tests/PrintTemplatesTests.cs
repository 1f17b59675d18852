/*
 * Drives the program's screens and services against a migrated database to check that the shipped
 * print and Excel templates produce output holding the seeded data. Each test first migrates the
 * database (through Start or the same steps written inline), then seeds its own rows after
 * deleting any left over from an earlier run. It then opens a form or calls a service, often
 * reaching private handlers and fields by reflection to act as a key press or click would. Grids,
 * previews and files are awaited with Until or PreviewOf, which pump the message loop, and the
 * assertions come only after those waits. Output is read back as FastReport prepared-page texts or
 * EPPlus worksheet cells and matched against the seeded names and codes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvteRo.Pos_MuaHang;
using OfficeOpenXml;
using PrineVo;
using PrineVo.ImportExport;
using PrineVo.Forms;
using PrineVo.Menus;
using PrineVo.Reports;
using RalnoDex.AutoEmailReport;
using TalriRo.AutoUpdate;
using TalriRo.User;
using Xunit;

namespace AppManager.Tests
{
    // The shipped print and export templates (BaoCao/Reports, BaoCao/Excels, the sys_Report rows of
    // 0795) as the program loads them: a voucher's print preview, a report's preview and e-mailed
    // export, the Excel exports from a generated and from a named template.
    [Collection("StandIn")]
    public class PrintTemplatesTests
    {
        /// <summary>
        /// Common setup for most tests: a migrated database, a logged-in admin session, and the
        /// goods P25A and P25B whose names the later assertions look for.
        /// </summary>
        private static void Start()
        {
            // The working directory is set to the test binaries' folder so that relative paths
            // used while migrating and loading templates resolve there.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            Assert.Equal(DialogResult.OK, LoginProcessor.DoLogin("admin", "admin"));
            // Deleting before inserting lets the test run again on the same database without a
            // duplicate-key failure on the two goods codes.
            Db.ExecNonQuery(@"DELETE FROM S00T_HangHoa WHERE MaHang IN (N'P25A', N'P25B');
INSERT INTO S00T_HangHoa (MaHang, TenHang_V, DVT, SuDung) VALUES (N'P25A', N'Bút bi xanh', N'Cai', 1), (N'P25B', N'Vở học sinh', N'Cai', 1);");
        }

        /// <summary>
        /// Polls the condition while pumping Windows messages, so work that runs on the UI thread
        /// can progress. It gives up silently after 20 seconds; callers must assert afterwards,
        /// because a timeout is not reported here.
        /// </summary>
        private static void Until(Func<bool> done)
        {
            // The deadline is fixed once, when the loop starts, and the condition is checked
            // before each DoEvents, so a condition that is already true returns at once.
            for (var until = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < until;)
                Application.DoEvents();
        }

        /// <summary>The report that an open print preview (frmReport) has prepared.</summary>
        private static FastReport.Report PreviewOf(Func<frmReport> preview)
        {
            // Set inside the polling lambda, so it holds whatever the last poll saw when Until
            // returns, whether that poll succeeded or timed out.
            SydaraReportPreview control = null;
            // The preview getter is called again on every poll because the frmReport may not be
            // open yet. The private rptPreview field is read by reflection, and the wait lasts
            // until that control reports a prepared report.
            Until(() => (control = preview() == null ? null : (SydaraReportPreview)typeof(frmReport)
                .GetField("rptPreview", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(preview())) != null && control.HasReport);
            // The assertion repeats the wait's condition, so a 20-second timeout becomes a test
            // failure with a message instead of a null dereference below.
            Assert.True(control != null && control.HasReport, "the preview prepared no report");
            return control.Report;
        }

        /// <summary>
        /// Returns the last frmReport in Application.OpenForms, or null while none is open. Each
        /// test closes its preview at the end so the next lookup does not find a stale one.
        /// </summary>
        private static frmReport OpenPreview() => Application.OpenForms.OfType<frmReport>().LastOrDefault();

        [Fact]
        public void APurchaseInvoicePrintsItsHeaderAndLinesAndExportsToPdf()
        {
            // The invoice has two lines, 10 × 5000 = 50000 and 20 × 15000 = 300000. Their sum,
            // 350000, is stored as both TienHang and TongTien in the header.
            Start();
            Db.ExecNonQuery(@"DELETE FROM S03T_HoaDonMua_ITEM WHERE ID1 = N'P25-HD';
DELETE FROM S03T_HoaDonMua_INFO WHERE ID1 = N'P25-HD';
INSERT INTO S03T_HoaDonMua_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, MaKH, TienHang, TongTien, Huy) VALUES (N'P25-HD', N'MH2501', N'HDMH', GETDATE(), GETDATE(), N'', 350000, 350000, 0);
INSERT INTO S03T_HoaDonMua_ITEM (ID1, RowOrder, MaHang, MaBienThe, TenHang2, MaDVT, SoLuong, DonGia, ThanhTien, Huy) VALUES
 (N'P25-HD', 1, N'P25A', N'P25A', N'Bút bi xanh', N'Cai', 10, 5000, 50000, 0), (N'P25-HD', 2, N'P25B', N'P25B', N'Vở học sinh', N'Cai', 20, 15000, 300000, 0);");

            // The view provider and the modules are loaded before the voucher form is built, which
            // is the order the other voucher tests here also follow.
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            using (var form = new S03F_HoaDonMuaHang("P25-HD", false))
            {
                form.Show();
                // The form's grid g must show both seeded lines before printing, so that the
                // preview is built from a fully loaded voucher.
                Until(() => form.g.Rows.Count >= 2);
                // F9, as the form's key handler runs it: PrintBC hands the invoice to frmReport.
                typeof(S03F_HoaDonMuaHang).GetMethod("btnF9_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                // OpenPreview is passed as a delegate, not called, so PreviewOf can keep looking
                // until the frmReport opened by the F9 handler appears.
                var report = PreviewOf(OpenPreview);
                // Only the first prepared page is checked; the voucher number MH2501 and both
                // goods names are expected on it.
                var texts = report.PreparedPages.GetPage(0).Texts.ToList();
                Assert.Contains("MH2501", texts);
                Assert.Contains("Bút bi xanh", texts);
                Assert.Contains("Vở học sinh", texts);

                // A fresh GUID in the file name keeps repeated or parallel runs from writing over
                // one another's PDF.
                var pdf = Path.Combine(Path.GetTempPath(), "p25-" + Guid.NewGuid().ToString("N") + ".pdf");
                using (var stream = new FileStream(pdf, FileMode.Create))
                using (var exporter = new FastReport.Export.Pdf.PDFExport())
                    report.Export(exporter, stream);
                // A PDF file begins with the bytes "%PDF", so the first four characters show that
                // the exporter wrote a PDF and not an empty or other file.
                Assert.StartsWith("%PDF", File.ReadAllText(pdf).Substring(0, 4));
                // The preview is closed so that later OpenPreview calls in other tests do not pick
                // up this form.
                OpenPreview()?.Close();
            }
        }

        // Sending a print by Zalo writes its PDF, named after the voucher number, to the temp folder; a slash in
        // the number becomes '_' (no Zalo here, so its start fails with a warning).
        [Fact]
        public void ZaloSendWritesThePdfOfAVoucherNumberWithASlash()
        {
            // The voucher number MH/2542 contains a slash, which is the case this test exercises.
            Start();
            Db.ExecNonQuery(@"DELETE FROM S03T_HoaDonMua_ITEM WHERE ID1 = N'P42-HD'; DELETE FROM S03T_HoaDonMua_INFO WHERE ID1 = N'P42-HD';
INSERT INTO S03T_HoaDonMua_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, MaKH, TienHang, TongTien, Huy) VALUES (N'P42-HD', N'MH/2542', N'HDMH', GETDATE(), GETDATE(), N'', 50000, 50000, 0);
INSERT INTO S03T_HoaDonMua_ITEM (ID1, RowOrder, MaHang, MaBienThe, TenHang2, MaDVT, SoLuong, DonGia, ThanhTien, Huy) VALUES (N'P42-HD', 1, N'P25A', N'P25A', N'Bút bi xanh', N'Cai', 10, 5000, 50000, 0);");
            // Expected file name: MH/2542 with its slash turned into '_', giving MH_2542.pdf in
            // TypeLoader.TempDir. Any copy left by an earlier run is deleted, so the File.Exists
            // check proves a new write.
            var pdf = Path.Combine(TypeLoader.TempDir, "MH_2542.pdf");
            File.Delete(pdf);
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // A WinForms timer ticks on the UI thread while Until pumps messages. Every 200 ms it
            // answers OK to any open FlatMessageBox, so the warning shown when Zalo cannot start
            // does not block the test.
            var ok = new Timer { Interval = 200 };
            ok.Tick += (s, e) => { foreach (var box in Application.OpenForms.OfType<PrineVo.Controls.FlatMessageBox>().ToList()) box.DialogResult = DialogResult.OK; };
            using (var form = new S03F_HoaDonMuaHang("P42-HD", false))
            {
                form.Show();
                Until(() => form.g.Rows.Count >= 1);
                typeof(S03F_HoaDonMuaHang).GetMethod("btnF9_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                PreviewOf(OpenPreview);
                // The timer starts only once the preview is ready, so it can press OK only on
                // boxes raised by the Zalo send.
                ok.Start();
                typeof(frmReport).GetMethod("btnSendZalo_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(OpenPreview(), new object[] { null, EventArgs.Empty });
                // The send is awaited by the file's appearance, up to Until's 20 seconds; the
                // assertion two steps later reports the path if it never appears.
                Until(() => File.Exists(pdf));
                ok.Stop();
                Assert.True(File.Exists(pdf), pdf);
                OpenPreview()?.Close();
            }
        }

        [Fact]
        public void ASalesReportPreviewsAndExportsToExcelAndTheSchedulerMailsItsReports()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'P25-BH';
DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'P25-BH';
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, MaKH, TongTien, Huy) VALUES (N'P25-BH', N'BH2501', N'HDBH', GETDATE(), GETDATE(), N'', 420000, 0);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, RowOrder, MaHang, MaBienThe, MaDVT, SoLuong, GiaBan, TienHang, ThanhTien, Huy) VALUES
 (N'P25-BH', 1, N'P25A', N'P25A', N'Cai', 6, 7000, 42000, 42000, 0), (N'P25-BH', 2, N'P25B', N'P25B', N'Cai', 18, 21000, 378000, 378000, 0);");

            // The report's rows as the sales-profit report loads them, in its print preview.
            var service = new ReportPosService { TempFolder = Path.Combine(Path.GetTempPath(), "p25-" + Guid.NewGuid().ToString("N")) };
            // The service's temp folder gets a fresh GUID name and is created before use, so the
            // Excel file and the mailed exports land in an empty folder of their own.
            Directory.CreateDirectory(service.TempFolder);
            // The date range runs from today to tomorrow, so it takes in the invoice dated
            // GETDATE().
            var rows = service.S10F_BC_ChiTietBanHangPTLaiLo("", "", "", 2, DateTime.Today, DateTime.Today.AddDays(1));
            using (var caller = new Form())
            {
                // The caller form is disposed when its using block ends, after the preview it owns
                // has been checked and closed.
                frmReport.ShowReport(caller, service.S10F_BC_ChiTietBanHangPTLaiLo_GetDs(rows, DateTime.Today, DateTime.Today), "S10F_BC_ChiTietBanHangPTLaiLo");
                var report = PreviewOf(OpenPreview);
                var xlsx = Path.Combine(service.TempFolder, "report.xlsx");
                using (var stream = new FileStream(xlsx, FileMode.Create))
                using (var exporter = new FastReport.Export.OoXML.Excel2007Export())
                    report.Export(exporter, stream);
                using (var book = new ExcelPackage(new FileInfo(xlsx)))
                {
                    // All cell texts of the exported worksheet are gathered, so the goods names
                    // may sit in any cell.
                    var cells = book.Workbook.Worksheets[1].Cells.Select(c => c.Text).ToList();
                    Assert.Contains("Bút bi xanh", cells);
                    Assert.Contains("Vở học sinh", cells);
                }
                // The preview is closed before the second ShowReport, so PreviewOf finds the new
                // frmReport and not this one.
                OpenPreview()?.Close();
            }

            // The report screen streams its rows (DbExecutor.StreamTable): their amounts stay numbers,
            // so the print's totals sum them (as SqlDecimal they printed as text and summed to 0).
            DataTable streamed = null;
            // The callback keeps only the first table handed to it (streamed ?? b), so a later
            // batch cannot replace the one the report is built from.
            using (var executor = new WelteRex.DbExecutor())
                executor.StreamTable("S10S_BC_ChiTietBanHangPTLaiLo", 200, 1000, b => streamed = streamed ?? b, System.Threading.CancellationToken.None,
                    "@TuNgay", SqlDbType.DateTime, DateTime.Today, "@DenNgay", SqlDbType.DateTime, DateTime.Today);
            using (var caller = new Form())
            {
                // The same GetDs step as above is used, so the only difference between the two
                // previews is where the rows came from.
                frmReport.ShowReport(caller, service.S10F_BC_ChiTietBanHangPTLaiLo_GetDs(streamed, DateTime.Today, DateTime.Today), "S10F_BC_ChiTietBanHangPTLaiLo");
                // Commas and dots are stripped so that an amount printed with separators, such as
                // 420,000 or 420.000, compares equal to the plain number 420000.
                var texts = PreviewOf(OpenPreview).PreparedPages.GetPage(0).Texts.Select(t => t.Replace(",", "").Replace(".", "")).ToList();
                // 42000 + 378000 = 420000, so both totals read 420000 when the streamed amounts
                // are summed as numbers.
                Assert.True(texts.Count(t => t == "420000") >= 2, "the sales total and the profit total");
                OpenPreview()?.Close();
            }

            // The scheduler's e-mailed sales and stock reports: each a PDF of its shipped template.
            var files = service.DoExport(null, new[] { ReportEmailType.POS_BAN_HANG, ReportEmailType.POS_TON_KHO }
                .Select(t => new ReportSetting { Type = t, SendMail = true }).ToList());
            // One file is expected for each of the two requested report types.
            Assert.Equal(2, files.Count);
            // Each file must exist and be larger than 1000 bytes, which rules out an empty or
            // header-only export.
            Assert.All(files, f => Assert.True(File.Exists(f.FileName) && new FileInfo(f.FileName).Length > 1000, f.FileName));
        }

        [Fact]
        public void ExcelExportsFillTheGeneratedAndTheNamedTemplates()
        {
            Start();
            // This table is used only for the named-template export below. Its two rows match the
            // customers inserted for the SQL console.
            var table = new DataTable();
            table.Columns.Add("MaKH");
            table.Columns.Add("TenKH_V");
            table.Rows.Add("KH25A", "Công ty An Bình");
            table.Rows.Add("KH25B", "Cửa hàng Minh Châu");

            // The SQL console's export of its query's rows: a grid without a template of its own, so
            // Template.xlsx gives the generated one, which the background export fills.
            Db.ExecNonQuery(@"DELETE FROM S00T_KhachHang WHERE MaKH IN (N'KH25A', N'KH25B');
INSERT INTO S00T_KhachHang (MaKH, TenKH_V) VALUES (N'KH25A', N'Công ty An Bình'), (N'KH25B', N'Cửa hàng Minh Châu');");
            // The console's private grid g is given the query result directly, so the export sees
            // the two KH25 rows without running a query through the form.
            using (var console = new TalriRo.Setting.FrmRunScript())
            {
                console.Show();
                ((AdaGrid)typeof(TalriRo.Setting.FrmRunScript).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(console))
                    .DataSource = Db.QueryReturnTable("SELECT MaKH, TenKH_V FROM S00T_KhachHang WHERE MaKH LIKE N'KH25%' ORDER BY MaKH");
                // The export runs in the background. The last exported file is noted first, and
                // the wait lasts until a different name is recorded.
                string before = ExportTaskManager.Instance.LastExportedFile;
                typeof(TalriRo.Setting.FrmRunScript).GetMethod("btnExportEx_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(console, new object[] { null, EventArgs.Empty });
                Until(() => ExportTaskManager.Instance.LastExportedFile != before);
                // Sheet 1 of the generated workbook is expected to hold the rows.
                AssertRows(ExportTaskManager.Instance.LastExportedFile, 1);
            }

            // A list with a named template: the partner list's sheet of DanhMucBanHang.xlsx.
            using (var exporter = new ValvaTix.XlsxExporter("DanhMucBanHang.xlsx", 2))
            {
                exporter.ExportCompany();
                // A copy of the table is passed, so whatever the exporter does to the DataTable it
                // receives leaves table itself unchanged.
                exporter.ExportItems(table.Copy());
                exporter.Save(ValvaTix.XlsxPageSize.A4, false);
                AssertRows(exporter.ExcelFileName, 2);
            }
        }

        // A background export of more than 50,000 rows into a chosen folder and name (a list's export per group)
        // is written there, as a smaller one is.
        [Fact]
        public void ALargeExportIsWrittenToTheChosenFolderAndName()
        {
            Start();
            var table = new DataTable();
            table.Columns.Add("MaKH");
            // The loop runs from 0 to 50000 inclusive, giving 50,001 rows, one more than 50,000,
            // so the large-export path is taken.
            for (int i = 0; i <= 50000; i++) table.Rows.Add("KH" + i);
            var folder = Path.Combine(Path.GetTempPath(), "p41-" + Guid.NewGuid().ToString("N"));
            // The target folder is a new GUID-named path under the temp folder, and "Nhóm A" is
            // passed as the file name.
            var task = ExportTaskManager.Instance.StartExport("Danh mục", "Nhóm A", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BaoCao", "Excels", "DanhMucBanHang.xlsx"),
                table, null, null, null, true, false, null, null, folder, "Nhóm A");
            // The wait lasts up to three minutes, for either end state, Completed or Failed. A
            // failed export then fails the path assertion below instead of hanging the test.
            for (var until = DateTime.Now.AddMinutes(3); task.Status != ExportTaskStatus.Completed && task.Status != ExportTaskStatus.Failed && DateTime.Now < until;)
                Application.DoEvents();
            // The file path is expected to be the chosen folder joined with the chosen name plus
            // .xlsx.
            Assert.Equal(Path.Combine(folder, "Nhóm A.xlsx"), task.FilePath);
        }

        // The vouchers' own Excel exports: the stock count's Export (F8, its header's TongTien in words),
        // the processing order's and the quotation's prints, each a workbook of its lines written from
        // its shipped template (S01F_PhieuKiemKe.xlsx, S08F_LenhGiaCong.xlsx, S09F_PhieuBaoGia.xlsx).
        [Fact]
        public void VoucherExportsWriteTheirLinesIntoTheirTemplates()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S01T_PhieuKiemKe_Item WHERE ID1 = N'P25-KK'; DELETE FROM S01T_PhieuKiemKe_INFO WHERE ID1 = N'P25-KK';
INSERT INTO S01T_PhieuKiemKe_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, Huy) VALUES (N'P25-KK', N'KK2501', N'PKK', GETDATE(), GETDATE(), 0);
INSERT INTO S01T_PhieuKiemKe_Item (ID1, MaHang, MaBienThe, TenHang, DVT, SLTon, SoLuong, Huy) VALUES (N'P25-KK', N'P25A', N'P25A', N'Bút bi xanh', N'Cai', 10, 2, 0), (N'P25-KK', N'P25B', N'P25B', N'Vở học sinh', N'Cai', 20, 4, 0);
DELETE FROM S08T_LenhGiaCong_ITEM WHERE ID1 = N'P25-LGC'; DELETE FROM S08T_LenhGiaCong_INFO WHERE ID1 = N'P25-LGC';
INSERT INTO S08T_LenhGiaCong_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, Huy) VALUES (N'P25-LGC', N'LGC2501', N'LGC', GETDATE(), GETDATE(), 0);
INSERT INTO S08T_LenhGiaCong_ITEM (ID1, RowOrder, MaHang, MaBienThe, MaDVT, SoLuong, SoLuongM2, Group1, Huy) VALUES (N'P25-LGC', 1, N'P25A', N'P25A', N'Cai', 2, 2, N'Tầng 1', 0), (N'P25-LGC', 2, N'P25B', N'P25B', N'Cai', 3, 3, N'Tầng 1', 0);
DELETE FROM S09T_HopDong_ITEM WHERE ID1 = N'P25-BG'; DELETE FROM S09T_HopDong_INFO WHERE ID1 = N'P25-BG';
INSERT INTO S09T_HopDong_INFO (ID1, ID2, LoaiCT, NgayLap, Huy) VALUES (N'P25-BG', N'BG2501', N'PBG', GETDATE(), 0);
INSERT INTO S09T_HopDong_ITEM (ID1, MaHang, MaBienThe, TenHang, MaDVT, SoLuong, DonGia, ThanhTien, Group1, Huy) VALUES (N'P25-BG', N'P25A', N'P25A', N'Bút bi xanh', N'Cai', 2, 5000, 10000, N'Tầng 1', 0), (N'P25-BG', N'P25B', N'P25B', N'Vở học sinh', N'Cai', 3, 15000, 45000, N'Tầng 1', 0);");
            // The outsourcing module is on (its setting), as its menu needs.
            Db.ExecNonQuery("IF NOT EXISTS (SELECT 1 FROM S00T_HeThong WHERE MaTS = N'ModGiaCong') INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'ModGiaCong', N'1')");
            // The cached system settings are cleared so that the ModGiaCong row just ensured is
            // read on the next lookup. The IF NOT EXISTS insert leaves an existing row's value
            // unchanged.
            ThamSoHeThong.ClearCache();
            ViewProvider.Instance = new EvteRo.Modules.PosViewProvider();
            ViewProvider.Instance.Load();
            ModuleRegistry.LoadModules();
            // The stock count exports on F8; the processing order and the quotation below export
            // on F9. The third argument is the file-name prefix that AssertExport searches for.
            AssertExport(new EvteRo.Pos_Kho.S01F_PhieuKiemKe("P25-KK", false), "btnF8_Click", "S01F_PhieuKiemKe");
            AssertExport(new EvteRo.Pos_GiaCong.S08F_LenhGiaCong("P25-LGC", false), "btnF9_Click", "S08F_LenhGiaCong");
            AssertExport(new EvteRo.Pos_GiaCong.S09F_PhieuBaoGia("P25-BG", false), "btnF9_Click", "S09F_PhieuBaoGia");
        }

        // The processing export (S06F_ExportGiaCong's F8): each item's sales invoice lines in a workbook of its
        // own, named after the item and the days, from ExportSanXuatWelnoZa.xlsx.
        [Fact]
        public void TheProcessingExportWritesAWorkbookPerItem()
        {
            Start();
            Db.ExecNonQuery(@"DELETE FROM S04T_HOADONBAN_ITEM WHERE ID1 = N'P25-GC'; DELETE FROM S04T_HOADONBAN_INFO WHERE ID1 = N'P25-GC';
INSERT INTO S04T_HOADONBAN_INFO (ID1, ID2, LoaiCT, NgayLap, NgayHT, MaKH, Huy) VALUES (N'P25-GC', N'GC2501', N'HDBH', GETDATE(), GETDATE(), N'', 0);
INSERT INTO S04T_HOADONBAN_ITEM (ID1, RowOrder, MaHang, MaBienThe, MaDVT, SoLuong, DoDai, DoRong, Huy) VALUES (N'P25-GC', 1, N'P25A', N'P25A', N'Cai', 2, 1.2, 0.6, 0), (N'P25-GC', 2, N'P25B', N'P25B', N'Cai', 3, 1, 0.5, 0);");
            // Rows are limited to the invoice P25-GC, so other invoices dated today cannot add
            // files. The Where is lazy and is evaluated only when Xuat enumerates it.
            var rows = EvteRo.PosSanXuat.ExportGiaCong.ExportGiaCongRepository.LayDuLieu(EvteRo.PosSanXuat.ExportGiaCong.LoaiNgayExport.NgayLap,
                DateTime.Today, DateTime.Today, "", EvteRo.PosSanXuat.ExportGiaCong.TrangThaiExport.TatCa).Rows.Cast<DataRow>().Where(r => Equals(r["ID1"], "P25-GC"));
            var folder = Path.Combine(Path.GetTempPath(), "p25-" + Guid.NewGuid().ToString("N"));
            // Xuat writes into a new GUID-named folder and returns one entry per item, each with
            // its code and file path.
            var files = EvteRo.PosSanXuat.ExportGiaCong.ExportGiaCongService.Xuat(rows, folder, DateTime.Today, DateTime.Today);
            // Item codes are sorted before comparison, so the order in which Xuat returns the
            // files does not matter.
            Assert.Equal(new[] { "P25A", "P25B" }, files.Select(f => f.MaHang).OrderBy(m => m));
            foreach (var f in files)
                using (var book = new ExcelPackage(new FileInfo(f.DuongDan)))
                {
                    Assert.EndsWith(".xlsx", f.DuongDan);
                    // Each workbook must hold the name of its own item: P25A's file the blue pen
                    // and P25B's the notebook.
                    Assert.Contains(f.MaHang == "P25A" ? "Bút bi xanh" : "Vở học sinh", book.Workbook.Worksheets[1].Cells.Select(c => c.Text));
                }
        }

        /// <summary>
        /// Opens a voucher form, runs one of its export handlers by reflection, and checks the
        /// newest matching workbook in the data folder. The form is disposed by the using block.
        /// </summary>
        private static void AssertExport(Form form, string handler, string template)
        {
            using (form)
            {
                form.Show();
                // The form's Entity is read through reflection because the caller passes only a
                // Form; its dtItem gives the loaded lines.
                var entity = (PrineVo.FormExtensions.FormChungTuEntity)form.GetType().GetProperty("Entity").GetValue(form);
                // While dtItem is still null, the null-conditional yields null and the comparison
                // is false, so the wait goes on until both seeded lines are in.
                Until(() => entity.dtItem?.Rows.Count >= 2);
                // A two-second margin before the call lets a file whose recorded write time falls
                // slightly before this moment still count as written by this export.
                var since = DateTime.Now.AddSeconds(-2);
                try
                {
                    // Invoking through reflection wraps the handler's exceptions in
                    // TargetInvocationException, which is why the catch below unwraps one to test
                    // for Win32Exception.
                    form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                }
                catch (TargetInvocationException e) when (e.InnerException is System.ComponentModel.Win32Exception)
                {
                    // The saved workbook is then opened with the program for .xlsx, which this machine lacks.
                }
                // Only files named template_*.xlsx written since the call are considered, and the
                // most recently written one is taken.
                var file = new DirectoryInfo(ExportUtils.FullDataFolder).GetFiles(template + "_*.xlsx")
                    .Where(f => f.LastWriteTime >= since).OrderBy(f => f.LastWriteTime).LastOrDefault();
                Assert.True(file != null, template + ": no workbook written");
                using (var book = new ExcelPackage(file))
                {
                    var cells = book.Workbook.Worksheets[1].Cells.Select(c => c.Text).ToList();
                    Assert.Contains("Bút bi xanh", cells);
                    Assert.Contains("Vở học sinh", cells);
                }
            }
        }

        [Fact]
        public void TheBarcodeLabelsOfEveryGoodsPreview()
        {
            // The barcode screen's select-all gathers every goods item, so the two seeded ones
            // must be among the labels.
            Start();
            using (var form = new EvteRo.Pos_DanhMuc.S02F_TaoBarCode())
            {
                form.Show();
                // "Lấy toàn bộ hàng hóa", then "Preview".
                typeof(EvteRo.Pos_DanhMuc.S02F_TaoBarCode).GetMethod("btnSelectAll_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                var grid = (FlatGrid)typeof(EvteRo.Pos_DanhMuc.S02F_TaoBarCode).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // The grid must hold at least the two seeded goods before the preview is asked
                // for.
                Until(() => grid.Rows.Count >= 2);
                typeof(EvteRo.Pos_DanhMuc.S02F_TaoBarCode).GetMethod("btnPreview_Click", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                var report = ((FastReport.Preview.PreviewControl)typeof(EvteRo.Pos_DanhMuc.S02F_TaoBarCode)
                    .GetField("prvPreviewReport", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Report;
                // Texts from every prepared page are gathered, since with all goods selected the
                // two labels may fall on any page.
                var texts = Enumerable.Range(0, report.PreparedPages.Count).SelectMany(i => report.PreparedPages.GetPage(i).Texts).ToList();
                Assert.Contains("Bút bi xanh", texts);
                Assert.Contains("Vở học sinh", texts);
            }
        }

        // A goods item added on the barcode screen after a price list was chosen carries that list's price.
        [Fact]
        public void ABarcodeLabelTakesThePriceOfTheChosenList()
        {
            Start();
            // The price list P60BG is not the default and prices P25A at 12345, a value distinct
            // enough that the label's price can only have come from it.
            Db.ExecNonQuery(@"DELETE FROM S00T_DMGiaBan_Info WHERE MaBG = N'P60BG'; DELETE FROM S00T_DMGiaBan_Item WHERE MaBG = N'P60BG';
INSERT INTO S00T_DMGiaBan_Info (MaBG, TenBG_V, LoaiBG, SuDung, MaBGMacDinh) VALUES (N'P60BG', N'Bảng giá P60', 1, 1, 0);
INSERT INTO S00T_DMGiaBan_Item (MaBG, MaHang, MaDVT, Gia1, Huy) VALUES (N'P60BG', N'P25A', N'Cai', 12345, 0);");
            var type = typeof(EvteRo.Pos_DanhMuc.S02F_TaoBarCode);
            using (var form = new EvteRo.Pos_DanhMuc.S02F_TaoBarCode())
            {
                form.Show();
                // The local function reads the private combo field again on each call, so the same
                // name always reaches the form's live control.
                SydaraComboBox Combo(string name) => (SydaraComboBox)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Combo("cboMaBG").SelectedValue = "P60BG";
                // Each selection is awaited until the combo reports a selected row, so the goods
                // item is added only after the list is in effect.
                Until(() => Combo("cboMaBG").SelectedRow != null);
                Combo("cboHangHoa").SelectedValue = "P25A";
                Until(() => Combo("cboHangHoa").SelectedRow != null);
                type.GetMethod("btnF3_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                var items = (DataTable)type.GetField("dtItem", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Exactly one line for P25A is expected in dtItem, and its GiaBan must equal the
                // list's 12345.
                Assert.Equal(12345m, Convert.ToDecimal(items.Select("MaHang = 'P25A'").Single()["GiaBan"]));
            }
        }

        // A voucher's own export (F8, ReportProcessor.DoExportVoucher) whose header has no customer code
        // names no customer on its lines, not the first one of the catalog.
        [Fact]
        public void AVoucherExportWithoutACustomerNamesNone()
        {
            Start();
            var master = new DataTable();
            master.Columns.Add("ID2");
            master.Columns.Add("MaKH");
            // The header's customer code is empty, which is the case under test.
            master.Rows.Add("P25-X", "");
            var lines = new DataTable();
            lines.Columns.Add("MaHang");
            lines.Rows.Add("P25A");
            using (var form = new Form { Name = "P25ExportNoCustomer", Text = "P25" })
            {
                var g = new AdaGrid();
                // No fixed columns are set on the grid, so the bound columns start at the first
                // column.
                g.Cols.Fixed = 0;
                g.DataSource = lines;
                form.Controls.Add(g);
                // DoExportVoucher is called directly, so an exception from opening the saved
                // workbook arrives unwrapped as Win32Exception.
                try { ReportProcessor.DoExportVoucher(form, null, g, new Button(), master); }
                catch (System.ComponentModel.Win32Exception) { } // the saved workbook is then opened
                // The export is expected to add a TenKH column to the lines and leave it empty for
                // a header without a customer.
                Assert.Equal("", lines.Rows[0]["TenKH"]);
            }
        }

        /// <summary>
        /// Checks that the workbook exists and that the given sheet holds a code from the first row
        /// and a name from the second.
        /// </summary>
        private static void AssertRows(string file, int sheet)
        {
            Assert.True(file != null && File.Exists(file), "no workbook written");
            using (var book = new ExcelPackage(new FileInfo(file)))
            {
                var cells = book.Workbook.Worksheets[sheet].Cells.Select(c => c.Text).ToList();
                Assert.Contains("KH25A", cells);
                Assert.Contains("Cửa hàng Minh Châu", cells);
            }
        }

        // The glass label screen: F9 typed while a label count is still in its cell commits the count first,
        // so the row it checks goes to the print (its printer dialog, cancelled here) instead of being left out.
        [Fact]
        public void F9InALabelCountCellPrintsThatRow()
        {
            Start();
            // The sales order DH5501 has one line; the test enters its label count by hand.
            Db.ExecNonQuery(@"DELETE FROM S04T_DonDatHangBan_ITEM WHERE ID1 = N'P55-DH'; DELETE FROM S04T_DonDatHangBan_INFO WHERE ID1 = N'P55-DH';
INSERT INTO S04T_DonDatHangBan_INFO (ID1, ID2, NgayLap, MaKH, Huy) VALUES (N'P55-DH', N'DH5501', GETDATE(), N'', 0);
INSERT INTO S04T_DonDatHangBan_ITEM (ID1, RowOrder, MaHang, SoLuong, Huy) VALUES (N'P55-DH', 1, N'P25A', 3, 0);");
            var shown = new System.Collections.Generic.List<string>();
            var cancel = new Timer { Interval = 200 };
            // Every tick records the type of each modal form and cancels it, so a printer dialog
            // neither blocks the test nor prints, and the list shows whether one was reached.
            cancel.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) { shown.Add(f.GetType().FullName); f.DialogResult = DialogResult.Cancel; } };
            using (var form = new EvteRo.PosBanHang.InTem.S04F_InTemNhomKinh())
            {
                form.Show();
                var g = (FlatGrid)typeof(EvteRo.PosBanHang.InTem.S04F_InTemNhomKinh).GetField("g", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                int row = -1;
                // The row index stays -1 until a grid row with SoCT DH5501 appears.
                // DefaultIfEmpty(-1).First() yields that -1 while no row matches.
                Until(() => (row = Enumerable.Range(0, g.Rows.Count).Where(i => "DH5501".Equals(g.GetDataRow(i)?["SoCT"])).DefaultIfEmpty(-1).First()) >= 0);
                g.CurrentCell = g["SLTem", row];
                // The cell is put into edit mode and its editor's text set to 2 without
                // committing, so the value is still pending when F9 arrives.
                g.BeginEdit(true);
                g.EditingControl.Text = "2";
                cancel.Start();
                // The form's own KeyDown handler is invoked with F9, the path a key press takes
                // when the editor still holds the count.
                typeof(EvteRo.PosBanHang.InTem.S04F_InTemNhomKinh).GetMethod("SydaraForm_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { form, new KeyEventArgs(Keys.F9) });
                cancel.Stop();
                // Past the row check the print goes on to its dialog, or to Mono's printer settings, which fail once a
                // print test's queue is gone; before it the screen warns that no row has a label count.
                var toasts = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Append(c))).Select(c => c.Text).ToList();
                // The warning that no row was chosen must be absent; it appears only if the
                // pending count was not committed before the row check.
                Assert.DoesNotContain(toasts, t => t.StartsWith("Chưa chọn dòng nào"));
                // Either a printer dialog was reached and cancelled or a print-error message was
                // shown; both mean the row passed the check.
                Assert.True(shown.Any(name => name.StartsWith("System.Windows.Forms.CommonDialog")) || toasts.Any(t => t.StartsWith("In tem lỗi")));
            }
        }

        // A document's older print rows, stored without an output mode, count as prints: the next print goes on from them.
        [Fact]
        public void APrintCountsOnFromOlderPrintRows()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
            // Print tracking is switched on, and an older audit row with LanIn 2 is inserted
            // without an output mode.
            Db.ExecNonQuery(@"DELETE FROM S00T_HeThong WHERE MaTS = N'IsTrackReportPrint'; INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (N'IsTrackReportPrint', N'1');
INSERT INTO sys_ReportAudit (ID1, ReportID, LanIn) VALUES (N'P26DOC', 5, 2);");
            // The settings cache is cleared so that the new IsTrackReportPrint value is read by
            // SaveLanIn.
            ThamSoHeThong.ClearCache();
            try
            {
                PrineVo.Module.Reports.ReportAudits.SaveLanIn("P26DOC", 5L, 1, "admin", null);
                // Going on from the older row's 2, the next print is numbered 3, so the maximum
                // LanIn for P26DOC must be 3.
                Assert.Equal(3, Convert.ToInt32(Db.QueryScalar("SELECT MAX(LanIn) FROM sys_ReportAudit WHERE ID1 = N'P26DOC'")));
            }
            finally
            {
                // The tracking setting is removed and the cache cleared even if the assertion
                // fails, so later tests see tracking off.
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = N'IsTrackReportPrint'");
                ThamSoHeThong.ClearCache();
            }
        }

        // The settings menu's import template (TlsGenXlsx) for a grid given alone, without Form: the
        // template is generated under the name of the grid's own form.
        [Fact]
        public void TheImportTemplateOfAGridGivenWithoutItsFormIsGenerated()
        {
            Start();
            using (var form = new Form { Name = "frmP68", Text = "Mẫu nhập" })
            {
                var grid = new AdaGrid { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                form.Show();
                var table = new DataTable();
                table.Columns.Add("MaKH");
                grid.DataSource = table;
                grid.Cols[0].Name = "STT";
                // The expected template path is deleted first, so File.Exists afterwards proves
                // the menu generated it anew.
                string file = ExportUtils.GetDestFile("frmP68.xlsx");
                File.Delete(file);
                // The menu is given only the grid, with no Form, so the file name must come from
                // the grid's own form, frmP68.
                var menu = new FlatSettingMenuStrip { g = grid };
                typeof(FlatSettingMenuStrip).GetMethod("TlsGenXlsx_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { null, EventArgs.Empty });
                Assert.True(File.Exists(file), file);
            }
        }
    }
}
