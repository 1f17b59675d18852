/*
 * Starts helper programs on local ports and drives the application's outbound jobs against them:
 * e-mailed reports, e-invoice publishing, bank exchange rates, marketplace order fetching,
 * printing and Excel print preview. OutsideHost owns one such process for the length of a using
 * block: it picks a port, launches the host with that port and a scratch folder, waits for the
 * port to accept connections, and kills the process and deletes the folder on Dispose. Tests that
 * need a database call Migrate first, then seed rows and settings that point the application's
 * code at the host's URL or folder. The print tests start a CUPS file queue through a shell
 * script, point CUPS_SERVER at it, and read the PostScript it writes back through Ghostscript.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EvteRo.EInvoice;
using EvteRo.EInvoice.Misa;
using EvteRo.EInvoice.Vnpt;
using EvteRo.Pos_DanhMuc;
using EvteRo.PosOmni;
using EvteRo.PosOmni.Lazada;
using EvteRo.PosOmni.Sendo;
using EvteRo.PosOmni.Service;
using PrineVo;
using RalnoDex.AutoEmailReport;
using TalriRo;
using TalriRo.AutoUpdate;
using Xunit;

namespace AppManager.Tests
{
    /// <summary>
    /// One of the outside hosts of stubs/ (a dotnet program built by the solution), started on a
    /// free port of 127.0.0.1 for one test and ended after it.
    /// </summary>
    public sealed class OutsideHost : IDisposable
    {
        /// <summary>
        /// Set in the constructor and read again by Dispose, which kills it.
        /// </summary>
        private readonly Process process;
        /// <summary>
        /// Field initializers run before the constructor body, so the port is already picked when
        /// the command line is built.
        /// </summary>
        public readonly int Port = FreePort();
        /// <summary>
        /// A unique scratch folder per host; tests read the host's output files from it and Dispose
        /// removes it.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The args template may hold {folder}, which becomes the quoted scratch folder, so hosts
        /// can write to or read from files the test can see.
        /// </summary>
        public OutsideHost(string project, string dll, string args)
        {
            Directory.CreateDirectory(Folder);
            // The built host lives under Root/stubs/<project>/bin/<project>/Debug/<dll>; for
            // example "Smtp" and "SmtpStandIn.dll" give stubs/Smtp/bin/Smtp/Debug/SmtpStandIn.dll.
            string path = Path.Combine(Root, "stubs", project, "bin", project, "Debug", dll);
            args = args.Replace("{folder}", "\"" + Folder + "\"");
            // Run as "dotnet <dll> --port <port> <args>" without a shell, so stdout can be
            // redirected.
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{path}\" --port {Port} {args}") { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading stdout asynchronously keeps draining the pipe, so a chatty host is not
            // blocked by a full output buffer.
            process.BeginOutputReadLine();
            // Waits at most about 10 seconds (100 tries of 100 ms) for the host to listen; if it
            // never does, the constructor returns anyway and the test's first request fails
            // instead.
            for (int i = 0; i < 100; i++)
            {
                // A successful connection only proves the port is open; the client is closed at
                // once.
                try { using (new TcpClient("127.0.0.1", Port)) break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>
        /// Four directories up from the test binaries' folder, the folder that holds stubs/.
        /// </summary>
        public static string Root => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));

        /// <summary>
        /// Binding to port 0 makes the OS assign an unused loopback port; the listener is stopped
        /// so the host can bind that port itself.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Ending order matters: the process is killed and disposed before its folder is deleted,
        /// so no open file holds the folder.
        /// </summary>
        public void Dispose()
        {
            // Kill throws InvalidOperationException when the process has already exited, which is
            // ignored.
            try { process.Kill(); } catch (InvalidOperationException) { }
            process.Dispose();
            // A folder that cannot be removed is left behind rather than failing the test.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    // The jobs that reach a server outside the program, each run by the program's own code against
    // its host here (stubs/Smtp, stubs/WebHosts, stubs/Cups, stubs/Microsoft.Office.Interop.Excel).
    [Collection("StandIn")]
    public class OutsideHostsTests
    {
        /// <summary>
        /// A one-page FastReport definition with a single text object; the e-mail test exports it,
        /// and the print tests print it or extend it with two more pages.
        /// </summary>
        private const string Frx = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Report><ReportPage Name=\"Page1\"><ReportTitleBand Name=\"ReportTitle1\" Height=\"40\">"
            + "<TextObject Name=\"Text1\" Width=\"500\" Height=\"20\" Text=\"Sổ quỹ tiền mặt\"/></ReportTitleBand></ReportPage></Report>";

        /// <summary>
        /// Each test that touches the database begins here: the current directory is set to the
        /// binaries' folder, DbUp.last is removed, and the schema update is run.
        /// </summary>
        private static void Migrate()
        {
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            File.Delete(Path.Combine(Application.StartupPath, "DbUp.last"));
            DbMigrate.DbUpdate(new NoopMigrateReporter());
        }

        // The scheduler's e-mailed report (EmailReportService, as the config screen's test runs it):
        // the cash book exported to PDF arrives attached in the SMTP host's folder; an empty
        // recipient stops at the program's own address check.
        [Fact]
        public void TheEmailedReportArrivesWithItsPdf()
        {
            Migrate();
            // The report file goes into BaoCao/Reports under the application path, where the saved
            // report item's Code names it.
            string reports = Path.Combine(TypeLoader.AppPath, "BaoCao", "Reports");
            Directory.CreateDirectory(reports);
            File.WriteAllText(Path.Combine(reports, "TestSoQuy.frx"), Frx);
            // Removing the type's existing rows leaves the new item as the only report registered
            // for the cash book.
            Db.ExecNonQuery("DELETE FROM sys_Report WHERE LoaiBaoCao = @L", "@L", SqlDbType.NVarChar, "S10F_BC_SoQuyTienMat");
            ReportUtils.SaveReportItem(new PrineVo.Module.Reports.ReportItem { LoaiBaoCao = "S10F_BC_SoQuyTienMat", Code = "TestSoQuy.frx", Name = "Sổ quỹ", STT = 0 });

            // The SMTP host writes each message it receives as an .eml file into its scratch
            // folder.
            using (var smtp = new OutsideHost("Smtp", "SmtpStandIn.dll", "--dir {folder}"))
            {
                var config = new EmailReportSetting
                {
                    email = new EmailSetting { Host = "127.0.0.1", Port = smtp.Port, Protocol = MailProtocol.NONE, From = "shop@example.test", To = "boss@example.test" },
                    reports = new List<ReportSetting> { new ReportSetting { Type = ReportEmailType.POS_THU_CHI, SendMail = true } },
                };
                // Test runs the service once with this configuration; POS_THU_CHI with SendMail
                // set selects the cash book report registered above.
                EmailReportService.Test(config);
                // Single() also checks that exactly one message arrived.
                string mail = File.ReadAllText(Directory.GetFiles(smtp.Folder, "*.eml").Single());
                Assert.Contains("To: boss@example.test", mail);
                Assert.Contains("application/pdf", mail);

                // Only the recipient changes, so the exception comes from the address check and
                // not from the server.
                config.email.To = "";
                Assert.ThrowsAny<ArgumentException>(() => EmailReportService.Test(config));
            }
        }
        // E-invoices (EInvoiceService as the e-invoice screens run it) against the MISA and VNPT
        // stand-ins: a wrong password fails the config screen's test; an invoice is published with
        // the provider's number, its status read back and its PDF downloaded; MISA's mail needs an
        // address.
        [Fact]
        public void AnInvoiceIsPublishedAndDownloadedFromEachProvider()
        {
            Migrate();
            string series = "1C" + (DateTime.Today.Year % 100).ToString("00") + "TAA";
            using (var web = new OutsideHost("WebHosts", "WebHostsStandIn.dll", "--user u1 --password p1 --admin a1 --admin-password ap1"))
            {
                var repo = new EInvoiceRepository();
                // One configuration per provider, both on the same host under different paths;
                // VNPT also needs the admin account and a template ID, matching the host's --admin
                // arguments.
                var configs = new[]
                {
                    new EInvoiceConfigDto { ProviderCode = "MISA_MEINVOICE", BaseUrl = web.Url + "/misa", TaxCode = "0101234567", Username = "u1", Password = "p1", DefaultInvSeries = series, DefaultIssueMode = "HSM" },
                    new EInvoiceConfigDto { ProviderCode = "VNPT_INVOICE", BaseUrl = web.Url + "/vnpt", TaxCode = "0101234567", Username = "u1", Password = "p1",
                        AccountName = "a1", AccountPassword = "ap1", DefaultInvSeries = series, InvoiceTemplateID = "1/001", DefaultIssueMode = "HSM" },
                };
                foreach (EInvoiceConfigDto config in configs)
                {
                    // Same provider and URL with password "sai" instead of p1, so the connection
                    // test must throw.
                    var wrong = EInvoiceProviderFactory.Create(new EInvoiceConfigDto { ProviderCode = config.ProviderCode, BaseUrl = config.BaseUrl, Username = "u1", Password = "sai", AccountName = "a1", AccountPassword = "ap1" }, repo);
                    Assert.Throws<EInvoiceProviderException>(() => wrong.TestConnection());
                    var service = new EInvoiceService(repo, EInvoiceProviderFactory.Create(config, repo), config);
                    service.Provider.TestConnection();
                    // The service is only used once the right credentials pass the test and the
                    // series appears among the provider's templates.
                    Assert.Contains(service.Provider.GetTemplates(), t => t.InvSeries == series);

                    // Totals agree with the single line: 2 × 50,000 = 100,000 before VAT, 10 % VAT
                    // of 10,000, 110,000 in all.
                    var inv = new EInvoiceInfoDto
                    {
                        ProviderCode = config.ProviderCode, InvSeries = series, InvoiceWithCode = true, InvDate = DateTime.Today,
                        BuyerLegalName = "Công ty Thử", BuyerTaxCode = "0109876543", BuyerAddress = "Hà Nội", BuyerEmail = "mua@example.test",
                        TotalSaleAmountOC = 100000, TotalAmountWithoutVATOC = 100000, TotalVATAmountOC = 10000, TotalAmountOC = 110000,
                    };
                    inv.Items.Add(new EInvoiceItemDto { LineNumber = 1, SortOrder = 1, MaHang = "H1", ItemName = "Hàng một", UnitName = "cái", Quantity = 2, UnitPrice = 50000,
                        AmountOC = 100000, AmountWithoutVATOC = 100000, VATRateCode = "10%", VATAmountOC = 10000 });
                    // Export publishes the list and returns one result per invoice; the result's
                    // Message is shown if it fails.
                    EInvoiceOperationResult result = service.Export(new[] { inv }).Single();
                    Assert.True(result.Success, result.Message);
                    // Export fills the invoice with the provider's number; each provider's first
                    // invoice here is expected as 00000001.
                    Assert.Equal("00000001", inv.InvNo);
                    Assert.True(service.Provider.GetPublishedStatusByRefId(new[] { inv.RefID }, true, false).Single().IsPublished);
                    // The downloaded content is checked only by its first four bytes, the ASCII
                    // "%PDF" signature of a PDF file.
                    byte[] pdf = service.Download(inv.EInvoiceID, false).Content;
                    Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
                    if (config.ProviderCode == "MISA_MEINVOICE")
                    {
                        // An empty address must be refused by the MISA provider; the service call
                        // after it sends with a real one.
                        Assert.Throws<EInvoiceProviderException>(() => service.Provider.SendEmail(inv.TransactionID, "A", "", true, false, null));
                        service.SendEmail(inv.EInvoiceID, "mua@example.test", "A");
                    }
                }
            }
        }

        // The currency catalog's "Lấy tỷ giá từ Vietcombank" (Exrates.UpdateTyGia) reads the rates
        // XML at URL_TYGIA_VCB and adds the catalog's currencies to S00T_TyGia.
        [Fact]
        public void TheBankRatesLandInTheRateTable()
        {
            Migrate();
            // The host serves the file from its scratch folder, so the XML is written there after
            // the host starts.
            using (var web = new OutsideHost("WebHosts", "WebHostsStandIn.dll", "--rates {folder}/rates.xml"))
            {
                // Two rates are offered, USD and JPY; amounts use commas as thousands separators.
                File.WriteAllText(Path.Combine(web.Folder, "rates.xml"), "<ExrateList><DateTime>1/1/2026</DateTime>"
                    + "<Exrate CurrencyCode=\"USD\" CurrencyName=\"US DOLLAR\" Buy=\"25,950.00\" Transfer=\"25,980.00\" Sell=\"26,310.00\" />"
                    + "<Exrate CurrencyCode=\"JPY\" CurrencyName=\"YEN\" Buy=\"163.45\" Transfer=\"165.10\" Sell=\"173.80\" /></ExrateList>");
                // Emptying the rate table makes the single row checked below the one this update
                // added.
                Db.ExecNonQuery("DELETE FROM S00T_TyGia");
                // USD is put into the currency catalog and JPY is not, so only USD is expected in
                // S00T_TyGia.
                Db.ExecNonQuery("DELETE FROM S00T_LoaiTienTe WHERE LoaiTienTe = @L", "@L", SqlDbType.NVarChar, "USD");
                Db.ExecNonQuery("INSERT INTO S00T_LoaiTienTe (LoaiTienTe, TenTienTe_V) VALUES (@L, @T)", "@L", SqlDbType.NVarChar, "USD", "@T", SqlDbType.NVarChar, "Đô la Mỹ");
                Db.ExecNonQuery("DELETE FROM S00T_HeThong WHERE MaTS = @M", "@M", SqlDbType.NVarChar, "URL_TYGIA_VCB");
                Db.ExecNonQuery("INSERT INTO S00T_HeThong (MaTS, GiaTri) VALUES (@M, @G)", "@M", SqlDbType.NVarChar, "URL_TYGIA_VCB", "@G", SqlDbType.NVarChar, web.Url + "/vcb/rates.xml");
                // The system setting just written is the URL the update reads, so the cached
                // configuration is cleared first.
                PrineVo.Sync.SyncConfig.Self.ClearCache();

                Exception error = null;
                // The first callback receives any failure; the second is the completion callback
                // and does nothing here.
                Exrates.UpdateTyGia(ex => error = ex, () => { });
                Assert.Null(error);
                DataTable rates = Db.QueryReturnTable("SELECT LoaiTienTe, TyGiaMua, TyGiaBan FROM S00T_TyGia");
                Assert.Equal("USD", rates.Rows.Cast<DataRow>().Single()["LoaiTienTe"]);
                // "25,950.00" from the XML becomes a purchase rate of 25950.
                Assert.Equal(25950m, Convert.ToDecimal(rates.Rows[0]["TyGiaMua"]));
            }
        }

        // The sales channels: Lazada's code is traded for a token (a wrong app secret fails the
        // signature), "Lấy đơn hàng" (OmniManager's providers) fetches the shop's orders into
        // sys_OmniOrder; Sendo's connection test gets its token.
        [Fact]
        public void LazadaOrdersAreFetchedIntoTheOrderTable()
        {
            Migrate();
            using (var web = new OutsideHost("WebHosts", "WebHostsStandIn.dll", "--app-key k1 --app-secret s1"))
            using (var http = new WebClient { Encoding = Encoding.UTF8 })
            {
                // Both tables are emptied so the fetched orders and the saved channel
                // configuration are the only rows.
                Db.ExecNonQuery("DELETE FROM sys_OmniOrder");
                Db.ExecNonQuery("DELETE FROM sys_OmniConfig");
                http.Headers[HttpRequestHeader.ContentType] = "application/json";
                // Posting JSON to /lazada/_orders seeds the host with two orders, L1 (COD,
                // 150,000) and L2 (PayPal, 99,000).
                http.UploadString(web.Url + "/lazada/_orders", "[{\"order_id\":\"L1\",\"customer_first_name\":\"Lan\",\"statuses\":[\"pending\"],\"payment_method\":\"COD\",\"price\":\"150000.00\"},"
                    + "{\"order_id\":\"L2\",\"customer_first_name\":\"Minh\",\"statuses\":[\"delivered\"],\"payment_method\":\"PAYPAL\",\"price\":\"99000.00\"}]");
                // Each call fetches a fresh authorization code: the last space-separated word of
                // the authorize response.
                string Code() => http.DownloadString(web.Url + "/lazada/auth/oauth/authorize?client_id=k1").Split(' ').Last();

                var lazada = new LazadaProvider { Name = "Shop", Enabled = true, RestUrl = web.Url + "/lazada/rest", AuthRestUrl = web.Url + "/lazada/auth", LazadaAppKey = "k1", LazadaAppSecret = "sai" };
                // The app secret "sai" does not match the host's s1, so the signed token request
                // fails.
                Assert.False(lazada.TestConnection(Code()).ConnectionStatus);
                lazada.LazadaAppSecret = "s1";
                Assert.True(lazada.TestConnection(Code()).ConnectionStatus);
                // The saved configuration is what LoadProviders reads back below, so the fetch
                // uses the secret that passed.
                OmniConfig.SaveConfig(lazada);

                // Every configured provider fetches; with only the Lazada row saved, the orders
                // come from the Lazada host.
                foreach (OmniProvider p in OmniManager.LoadProviders())
                    p.FetchOrders();
                DataTable orders = Db.QueryReturnTable("SELECT MaOrder, TenKH, TienCOD, TongTien FROM sys_OmniOrder ORDER BY MaOrder");
                // Sorted by MaOrder, the rows must be exactly L1 then L2.
                Assert.Equal(new[] { "L1", "L2" }, orders.Rows.Cast<DataRow>().Select(r => (string)r["MaOrder"]));
                Assert.Equal(150000m, Convert.ToDecimal(orders.Rows[0]["TongTien"]));

                // Sendo's connection test takes the app key; "khac" is not the host's k1 and must
                // fail.
                var sendo = new SendoProvider { RestUrl = web.Url + "/sendo/shop", SendoAppSecret = "s1" };
                Assert.False(sendo.TestConnection("khac").ConnectionStatus);
                Assert.True(sendo.TestConnection("k1").ConnectionStatus);
            }
        }

        // Printing (ReportPrinter, the report preview's print) through Mono's System.Drawing.Printing to
        // the CUPS file queue of stubs/Cups: the printed page lands in its file as PostScript.
        [Fact]
        public void AReportPrintsToTheFileQueue()
        {
            // A free port and a unique folder for the CUPS server that the script sets up with a
            // file queue.
            int port = OutsideHost.FreePort();
            string dir = Path.Combine(Path.GetTempPath(), "cups-" + Guid.NewGuid().ToString("N"));
            // The script is awaited so the queue exists before printing starts.
            var setup = Process.Start(new ProcessStartInfo("bash", $"\"{Path.Combine(OutsideHost.Root, "stubs", "Cups", "file-printer.sh")}\" {port} \"{dir}\"") { UseShellExecute = false });
            setup.WaitForExit();
            try
            {
                // Read by libcups, so the print below reaches this server rather than a default
                // one.
                Environment.SetEnvironmentVariable("CUPS_SERVER", "127.0.0.1:" + port);
                var report = new FastReport.Report();
                report.LoadFromString(Frx);
                // libcups keeps the server of a thread's first call: a thread on which another test already
                // asked for printers (none, without CUPS_SERVER) would not see the queue, so the print runs on
                // a thread of its own.
                Exception error = null;
                var printing = new Thread(() => { try { PrineVo.Reports.ReportPrinter.Print(report, "FilePrinter"); } catch (Exception e) { error = e; } });
                printing.Start();
                printing.Join();
                // An exception caught on the printing thread is rethrown here so the test fails
                // with it.
                if (error != null) throw error;
                string printed = Path.Combine(dir, "out", "print.ps");
                // Waits up to about 10 seconds for the queue to write print.ps, then 300 ms more
                // for the write to finish.
                for (int i = 0; i < 100 && !File.Exists(printed); i++) Thread.Sleep(100);
                Thread.Sleep(300);
                Assert.StartsWith("%!PS", File.ReadAllText(printed));
                // The page holds the report's text as the preview shows it: a whole line at the 10 mm margin
                // (Ghostscript, which cups needs, reads the file).
                Func<string, string> gs = device =>
                {
                    // Runs Ghostscript with the given device and returns its standard output and
                    // error together.
                    var run = Process.Start(new ProcessStartInfo("gs", $"-q -dNOPAUSE -dBATCH -sDEVICE={device} -sOutputFile=- \"{printed}\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
                    string output = run.StandardOutput.ReadToEnd() + run.StandardError.ReadToEnd();
                    run.WaitForExit();
                    return output;
                };
                Assert.Contains("Sổ quỹ tiền mặt", gs("txtwrite"));
                // The bbox device reports "%%HiResBoundingBox: x1 y1 x2 y2" in points; the four
                // numbers after the label are parsed with invariant culture.
                float[] box = gs("bbox").Split('\n').First(l => l.StartsWith("%%HiResBoundingBox:")).Split(' ').Skip(1)
                    .Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                // The left edge at 28 to 32 points matches the 10 mm margin, which is about 28.35
                // points.
                Assert.InRange(box[0], 28f, 32f);
                // Height from bottom to top of 8 to 14 points fits a single line of text.
                Assert.InRange(box[3] - box[1], 8f, 14f);
            }
            finally
            {
                // Cleared so later tests do not reach this server, which is then stopped by the
                // PID in cupsd.pid; failures there are ignored.
                Environment.SetEnvironmentVariable("CUPS_SERVER", null);
                try { Process.GetProcessById(int.Parse(File.ReadAllText(Path.Combine(dir, "cupsd.pid")).Trim())).Kill(); } catch (Exception) { }
            }
        }

        // The preview's print button with pages 2 to 2 of a three-page report picked in the print dialog
        // prints page 2 alone to the file queue.
        [Fact]
        public void ThePreviewPrintsThePagesPickedInThePrintDialog()
        {
            int port = OutsideHost.FreePort();
            string dir = Path.Combine(Path.GetTempPath(), "cups-" + Guid.NewGuid().ToString("N"));
            Process.Start(new ProcessStartInfo("bash", $"\"{Path.Combine(OutsideHost.Root, "stubs", "Cups", "file-printer.sh")}\" {port} \"{dir}\"") { UseShellExecute = false }).WaitForExit();
            try
            {
                Environment.SetEnvironmentVariable("CUPS_SERVER", "127.0.0.1:" + port);
                const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                Exception error = null;
                // The whole print runs on its own thread so its libcups calls see CUPS_SERVER, as
                // in the test above.
                var printing = new Thread(() =>
                {
                    try
                    {
                        var report = new FastReport.Report();
                        // Pages 2 and 3, each with its own text, are added before the closing tag,
                        // giving a three-page report.
                        report.LoadFromString(Frx.Replace("</Report>", "<ReportPage Name=\"Page2\"><ReportTitleBand Name=\"ReportTitle2\" Height=\"40\"><TextObject Name=\"Text2\" Width=\"500\" Height=\"20\" Text=\"Trang hai\"/></ReportTitleBand></ReportPage>"
                            + "<ReportPage Name=\"Page3\"><ReportTitleBand Name=\"ReportTitle3\" Height=\"40\"><TextObject Name=\"Text3\" Width=\"500\" Height=\"20\" Text=\"Trang ba\"/></ReportTitleBand></ReportPage></Report>"));
                        report.Prepare();
                        using (var form = new Form())
                        {
                            var preview = new PrineVo.Reports.SydaraReportPreview { Dock = DockStyle.Fill };
                            form.Controls.Add(preview);
                            form.Show();
                            preview.AttachReport(report);
                            // The print dialog is modal, so a timer polls for it every 300 ms from
                            // inside the dialog's message loop.
                            var pick = new System.Windows.Forms.Timer { Interval = 300 };
                            pick.Tick += (s, e) =>
                            {
                                // The dialog is found by its type name among open forms; until it
                                // appears the tick returns and keeps polling.
                                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
                                if (dialog == null) return;
                                pick.Stop();
                                // The dialog's owner field holds the PrintDialog, whose non-public
                                // controls are set through reflection to pages 2 to 2 before
                                // Accept is clicked.
                                object pd = dialog.GetType().GetField("owner", flags).GetValue(dialog);
                                Func<string, object> field = name => typeof(PrintDialog).GetField(name, flags).GetValue(pd);
                                ((RadioButton)field("radio_pages")).Checked = true;
                                ((TextBox)field("txtFrom")).Text = "2";
                                ((TextBox)field("txtTo")).Text = "2";
                                ((Button)field("accept_button")).PerformClick();
                            };
                            pick.Start();
                            // Calling the preview's print button handler opens the print dialog
                            // and blocks until it is closed.
                            typeof(PrineVo.Reports.SydaraReportPreview).GetMethod("btnPrint_Click", flags).Invoke(preview, new object[] { null, EventArgs.Empty });
                        }
                    }
                    catch (Exception e) { error = e; }
                });
                // Windows Forms dialogs need a single-threaded apartment thread.
                printing.SetApartmentState(ApartmentState.STA);
                printing.Start();
                printing.Join();
                if (error != null) throw error;
                string printed = Path.Combine(dir, "out", "print.ps");
                for (int i = 0; i < 100 && !File.Exists(printed); i++) Thread.Sleep(100);
                Thread.Sleep(300);
                // The printed file is turned into text; only page 2's text may appear in it.
                var run = Process.Start(new ProcessStartInfo("gs", $"-q -dNOPAUSE -dBATCH -sDEVICE=txtwrite -sOutputFile=- \"{printed}\"") { UseShellExecute = false, RedirectStandardOutput = true });
                string text = run.StandardOutput.ReadToEnd();
                run.WaitForExit();
                Assert.Contains("Trang hai", text);
                Assert.DoesNotContain("Sổ quỹ tiền mặt", text);
                Assert.DoesNotContain("Trang ba", text);
            }
            finally
            {
                Environment.SetEnvironmentVariable("CUPS_SERVER", null);
                try { Process.GetProcessById(int.Parse(File.ReadAllText(Path.Combine(dir, "cupsd.pid")).Trim())).Kill(); } catch (Exception) { }
            }
        }

        // "In" of an Excel export (XlsxReader.Print, preview by default): the Excel stand-in opens the
        // saved workbook, takes the paper size and the print preview, and records them.
        [Fact]
        public void AnExcelExportIsOpenedForPrintPreview()
        {
            string log = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid().ToString("N") + ".log");
            string file = Path.Combine(Path.GetTempPath(), "excel-" + Guid.NewGuid().ToString("N") + ".xlsx");
            Environment.SetEnvironmentVariable("EXCEL_STANDIN_LOG", log);
            try
            {
                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(file)))
                {
                    package.Workbook.Worksheets.Add("Sheet1").Cells[1, 1].Value = "Phiếu xuất kho";
                    package.Save();
                }
                // Print is called with A4 and no other options, so preview is the mode checked
                // below.
                using (var reader = new ValvaTix.XlsxReader(file))
                    reader.Print(ValvaTix.XlsxPageSize.A4);
                // The first 20 characters of each log line are dropped so only the recorded action
                // is compared.
                string[] lines = File.ReadAllLines(log).Select(l => l.Substring(20)).ToArray();
                Assert.Equal(new[] { "Start", "Open " + file, "PaperSize xlPaperA4 on " + file + " sheet 1", "PrintPreview " + file, "Close " + file + " (not saved)", "Quit" }, lines);
            }
            finally
            {
                // Cleared so later tests do not log to this path; the workbook is deleted too.
                Environment.SetEnvironmentVariable("EXCEL_STANDIN_LOG", null);
                File.Delete(file);
            }
        }
    }
}
