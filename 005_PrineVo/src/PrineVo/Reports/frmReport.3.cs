/*
 * Opens a window that previews, prints, exports and sends a FastReport report for a DataSet
 * supplied by a calling form. The static ShowReport methods build the form around a ReportRequest
 * (Meta) that holds the data sources and report type, and they copy the visible combo selections
 * of the caller into ComboValues. On Load, setupform adds extra columns to row 0 of dtFind and
 * fills the branch, report and printer controls while the loading flag silences their change
 * handlers, then the first preview is rendered. BeforePrint adds company tables and the print
 * count to Meta.Sources before preview, export or design. Printing hands a copied snapshot to a
 * background queue, while export, email and Zalo reuse the report prepared by the preview.
 */
using TalriRo;
using PrineVo.Forms;
using PrineVo.Module.Reports;
using static PrineVo.Views;
using FastReport;
using FastReport.Export;
using FastReport.Export.Email;
using FastReport.Export.Pdf;
using FastReport.Export.OoXML;
using FastReport.Preview;
using FastReport.Utils;
using LiteDB;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    public partial class frmReport : MetroFramework.Forms.MetroForm
    {

       /// <summary>
       /// Wraps two loose tables into one DataSet: a copy of tableInfo renamed dtInfo, plus dtFind
       /// itself. dtFind is added directly, so it must not already belong to another DataSet,
       /// because DataTableCollection.Add throws for a table that another set owns. When loaiBaoCao
       /// is null, the report type falls back to the calling form's Name.
       /// </summary>
       public static void ShowReport(Form f, DataTable dtFind, DataTable tableInfo, string loaiBaoCao = null)
        {
            var ds_ = new DataSet();
            var info= tableInfo.Copy();
            // Renaming and adding a copy leaves the caller's table untouched and avoids the
            // one-DataSet-per-table ownership rule.
            info.TableName = "dtInfo"; //info ko được chuẩn hóa đặt tên nên phải hardcode
            ds_.Tables.Add(info);
            ds_.Tables.Add(dtFind);
            ShowReport(f, ds_, loaiBaoCao ?? f.Name);
        }

        /// <summary>
        /// Opens the report as a tab in the main UI. When LoaiBaoCao_ is null, f.Name is read, so f
        /// must not be null in that case.
        /// </summary>
        public static void ShowReport(Form f, DataSet ds_, string LoaiBaoCao_ = null)
        {
            var fReport = new frmReport(ds_, LoaiBaoCao_ ?? f.Name);
            var fchungtu = f as PrineVo.Forms.SydaraFormChungTu;

            // ComboValues must be filled before the form loads, because setupform copies them into
            // dtFind during Load.
            fReport.LoadComboValues(f);

            // Only voucher forms set ID1. A non-empty ID1 is what makes BeforePrint look up the
            // print count, and the tab title is built from the voucher's ID2.
            if (fchungtu != null)
            {
                fReport.ID1 = fchungtu.strID1;
                fReport.Text = "In/ấn-" + fchungtu.Entity.ID2;
            }

            MainUI.AddTabForm(fReport);

        }

        /// <summary>
        /// Same as ShowReport, but it keeps the caller's ReportRequest, so settings such as
        /// HasCompany and TableCompany carry over. A form that is not a voucher form opens as an
        /// owned standalone window instead of a tab.
        /// </summary>
        public static void ShowReportWithMeta(Form f, DataSet ds_, string LoaiBaoCao_, ReportRequest reportMeta)
        {
            var fReport = new frmReport(ds_, LoaiBaoCao_, reportMeta);
            var fchungtu = f as PrineVo.Forms.SydaraFormChungTu;

            fReport.LoadComboValues(f);

            if (fchungtu != null)
            {
                fReport.ID1 = fchungtu.strID1;
                fReport.Text = "In/ấn-" + fchungtu.Entity.ID2;
                MainUI.AddTabForm(fReport);
            }
            else
            {
                // Form không phải chứng từ — mở như popup độc lập
                fReport.Owner = f;
                fReport.Show();
            }
        }

        /// <summary>
        /// Records SelectedName for each visible combo that TypeLoader.GetCombos returns, keyed by
        /// control name. A repeated name overwrites the earlier entry, and hidden combos are
        /// skipped.
        /// </summary>
        private void LoadComboValues(Form f)
        {
            if (f == null)
                return;
            var coms = TypeLoader.GetCombos(f);
            foreach (var c in coms)
            {
                if (c.Visible)
                    ComboValues[c.Name] = c.SelectedName;
            }
        }
        /// <summary>
        /// Voucher id of the calling form. When it is empty, BeforePrint leaves LanIn unset.
        /// </summary>
        public string ID1 { set; get; }

        /// <summary>
        /// Control name mapped to its selected display text. setupform turns each entry into two
        /// dtFind columns.
        /// </summary>
        public IDictionary<string, string> ComboValues = new Dictionary<string, string>();

        public ReportRequest Meta { get; private set; } = new ReportRequest();
        
        /// <summary>
        /// A passed reportMeta object is reused, and loaiBC replaces its LoaiBaoCao only when
        /// loaiBC is non-empty. For example, a meta holding type "X" with loaiBC "" keeps "X".
        /// Sources is always replaced by dataSet.
        /// </summary>
        public frmReport(DataSet dataSet, string loaiBC = "", ReportRequest reportMeta = null)
        {
            InitializeComponent();
            Meta = reportMeta ?? new ReportRequest();
            if (!string.IsNullOrEmpty(loaiBC))
            {
                Meta.LoaiBaoCao = loaiBC;
            }
            Meta.Sources = dataSet;
        }

        /// <summary>
        /// setupform fills the controls with loading set to true, so the report combo's own change
        /// event does nothing. The explicit handler call below therefore renders the first preview.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            setupform();

            // Overrides the preview style set in the designer.
            this.prvPreviewReport.UIStyle = (FastReport.Utils.UIStyle)1;

            cboDSReport_SelectedIndexChanged(sender, e);

        }

        /// <summary>
        /// Writes the email account entries into FastReport's saved EmailExport settings. The
        /// recipient comes from txtEmailNhan and the subject and template from the selected report
        /// name. The work runs through Utils.Run, and an exception here is logged rather than
        /// raised.
        /// </summary>
        public void setEmail()
        {
            try
            {
                Utils.Run(() =>
                {
                    var account = Config.Root.FindItem("EmailExport").FindItem("AccountSettings");

                    account.SetProp("RecentAddresses", txtEmailNhan.Text);
                    account.SetProp("RecentSubjects", cboDSReport.Text);
                    account.SetProp("Address", "report.sender@mail.example");
                    account.SetProp("Name", "Phần mềm Sydara");
                    account.SetProp("Template", cboDSReport.Text);
                    account.SetProp("Host", "smtp.gmail.com");
                    account.SetProp("Port", "587");
                    account.SetProp("UserName", "report.sender@mail.example");
                    account.SetProp("Password", "<SMTP_PASSWORD>");
                    account.SetProp("EnableSSL", "1");
                });
            }
            catch (Exception ex)
            {
                log.Error("Report {0}", ex.Message, ex);
            }
        }



        /// <summary>
        /// Sends the given prepared report by email as a PDF attachment, built with PDFExport. The
        /// selected report name serves as both subject and body, and the recipient is txtEmailNhan.
        /// </summary>
        public void SendMessage(FastReport.Report report)
        {
            var email = new EmailExport();
            email.Subject = cboDSReport.Text;
            email.Address = txtEmailNhan.Text;

            email.Account.Address = "report.sender@mail.example";
            email.Account.Host = "smtp.gmail.com";
            email.Account.Name = "Phần mềm Sydara";
            email.Account.UserName = "report.sender@mail.example";
            email.Account.Password = "<SMTP_PASSWORD>";
            email.Account.Port = 587;
            email.Account.EnableSSL = true;

            email.MessageBody = cboDSReport.Text;
            PDFExport pdf = new PDFExport();
            email.Export = pdf;
            email.SendEmail(report);
        }


        /// <summary>
        /// loading stays true until the finally block below, so the programmatic assignments to the
        /// paper size, copies, toggles and report list neither save settings nor trigger a preview.
        /// </summary>
        private void setupform()
        {
            loading = true;
            // Chi nhanh combo thi tham so HasChiNhanh
            cboChiNhanh.Visible = ThamSoHeThong.HasChiNhanh;

            // Index 0 is the default item, for which GetPaperSize returns -1 and the preview keeps
            // the template's paper.
            cboPaperSize.SelectedIndex = 0;
            try
            {
                // A failure while preparing dtFind is only logged, so branch, report and printer
                // loading still go ahead.
                try
                {
                    DataTable dtFind;
                    // Later code, including BeforePrint, writes into Rows[0]. That is why a
                    // missing dtFind is created with one empty row. An existing dtFind with no
                    // rows makes Rows[0] throw, and that error is caught and logged.
                    if (Meta.Sources.Tables.Contains("dtFind"))
                    {
                        dtFind = Meta.Sources.Tables["dtFind"];
                    }
                    else
                    {
                        dtFind = new DataTable();
                        dtFind.TableName = "dtFind";
                        Meta.Sources.Tables.Add(dtFind);
                        dtFind.Rows.Add();
                    }
                    // These are extra fields the templates can read: image paths, the print count
                    // and the printing user and employee.
                    DataUtil.AddColumn(dtFind, "KhachHangImage");
                    DataUtil.AddColumn(dtFind, "HangHoaImage");
                    DataUtil.AddColumn(dtFind, "LanIn");
                    DataUtil.AddColumn(dtFind, "UserIn");
                    DataUtil.AddColumn(dtFind, "UserEmpIn");

                    dtFind.Rows[0]["HangHoaImage"] = DataUtil.GetPathImgItem();
                    dtFind.Rows[0]["KhachHangImage"] = DataUtil.GetPathImgCus();
                    dtFind.Rows[0]["UserIn"] = CurrentUser.User;
                    dtFind.Rows[0]["UserEmpIn"] = CurrentUser.EmpID;

                    //loc combo the gia tri khi in
                    foreach (var cb in ComboValues)
                    {
                        // Each captured combo becomes two columns that hold the same selected
                        // text. For example, cboKho = "Kho A" gives row 0 the values cboKho = "Kho
                        // A" and cboKho_Ten = "Kho A".
                        DataUtil.AddColumn(dtFind, cb.Key);
                        DataUtil.AddColumn(dtFind, cb.Key + "_Ten");
                        dtFind.Rows[0][cb.Key] = cb.Value;
                        dtFind.Rows[0][cb.Key + "_Ten"] = cb.Value;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("setupform {0}", ex.Message, ex);
                }

                if (cboChiNhanh.Visible)
                {
                    // The query's column aliases (Code, CompanyName, Address and so on) become the
                    // company table that BeforePrint and CreatePrintSnapshot copy from the
                    // selected row.
                    cboChiNhanh.WithComboKey("cboChiNhanh");
                    cboChiNhanh.DisplayColumnName = "CompanyName";
                    cboChiNhanh.DataSource = Db.QueryReturnTable(@"select Code=BranchID,CompanyName=BranchName_V,CompanyAddress=Address,Tel,MST,SoTKNH,TenNganHang
 from s00t_chinhanh");
                    cboChiNhanh.SelectFirstItem();
                }

                // Binding the report list here, while loading is true, does not start a preview.
                LoadReportItems();
                // The saved printer settings give the copy count and the close-after-print choice.
                // The printer list itself arrives asynchronously, and the saved printer is
                // selected once it does.
                var ps =  PrinterSetting.LoadPrinter();
                numSoLanIn.Value = (decimal)ps.SoLanIn;
                togCloseAfterPrint.Checked = ps.ClosePrint;

                LoadPrintersAsync(ps.MayIn);

                // Trial users cannot edit or upload templates.
                var isTrial = CurrentUser.IsTrial;
                if (isTrial)
                {
                    btnEdit.Enabled = !isTrial;
                    btnUpload.Enabled = !isTrial;
                }
            }
            finally
            {
                loading = false;
            }

            // Runs outside the loading scope. It loads the first company email (isnull turns NULL
            // into an empty string) as the recipient, then pushes the account settings.
            txtEmailNhan.Text = Db.QueryScalar(@"select top(1) isnull(Email,'') from CompanyInfo  WITH(NOLOCK)").ToString();
            setEmail();

        }

        /// <summary>
        /// The method is async void, so there is no task for a caller to observe, and exceptions
        /// are caught and logged here. The disposal check covers a form that closes while the
        /// printer list is still being fetched.
        /// </summary>
        private async void LoadPrintersAsync(string defaultPrinter)
        {
            try
            {
                var printers = await PrinterSetting.GetListPrinterAsync(false);
                if (!IsDisposed && !Disposing)
                    ApplyPrinters(printers, defaultPrinter);
            }
            catch (Exception ex)
            {
                log.Error("Load printers failed: {0}", ex);
            }
        }

        /// <summary>
        /// Binds the printer names and selects the one matching defaultPrinter, ignoring case, so
        /// "hp laserjet" selects "HP LaserJet". When nothing matches, the combo keeps whatever
        /// binding selected, and the default toggle is switched off. loading prevents that toggle
        /// change from saving a printer.
        /// </summary>
        private void ApplyPrinters(IEnumerable<string> printerNames, string defaultPrinter)
        {
            var printerList = printerNames.ToList();
            loading = true;
            try
            {
                cboMayIn.DataSource = printerList;
                var selectedPrinter = printerList.FirstOrDefault(name =>
                    string.Equals(name, defaultPrinter, StringComparison.OrdinalIgnoreCase));
                var hasDefaultPrinter = !string.IsNullOrEmpty(selectedPrinter);
                if (hasDefaultPrinter)
                    cboMayIn.SelectedItem = selectedPrinter;

                togSetPrinterDefault.Checked = hasDefaultPrinter;
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Changes Meta.Sources in place. When the report needs company data, it writes a company
        /// table under Meta.TableCompany and a duplicate named "Company". It also sets LanIn for
        /// vouchers. Each table is removed before it is added, because DataSet table names must be
        /// unique.
        /// </summary>
        private void BeforePrint()
        {

            if (Meta.HasCompany)
            {
                if (cboChiNhanh.Visible)
                {
                    // Clone copies only the schema. The single row is copied from the branch
                    // chosen in the combo.
                    var dt_ = cboChiNhanh.DataSource.Clone();
                    var r = dt_.NewRow();

                    var columns = DataUtil.GetColumns(dt_);
                    DataUtil.CopyRow(cboChiNhanh.SelectedRow, r, columns);
                    dt_.Rows.Add(r);
                    dt_.TableName = Meta.TableCompany;
                    
                    if (Meta.Sources.Tables.Contains(Meta.TableCompany))
                    {
                        Meta.Sources.Tables.Remove(Meta.TableCompany);
                    }
                    Meta.Sources.Tables.Add(dt_);

                    if (Meta.Sources.Tables.Contains("Company"))
                    {
                        Meta.Sources.Tables.Remove("Company");
                    }
                    // A second table is needed because one DataTable cannot belong to two
                    // DataSets.
                    var t = dt_.Copy();
                    t.TableName = "Company";
                    Meta.Sources.Tables.Add(t);
                }
                else
                {
                    // When the branch combo is hidden, company data comes from the database.
                    var dt_ = DbFuncs.GetCompanyInfo();
                    dt_.TableName = Meta.TableCompany;
                    if (Meta.Sources.Tables.Contains(Meta.TableCompany))
                    {
                        Meta.Sources.Tables.Remove(Meta.TableCompany);
                    }
                    Meta.Sources.Tables.Add(dt_);

                    
                    if (Meta.Sources.Tables.Contains("Company"))
                    {
                        Meta.Sources.Tables.Remove("Company");
                    }

                    var t = dt_.Copy();
                    t.TableName = "Company";
                    Meta.Sources.Tables.Add(t);
                }
            }

            if (!string.IsNullOrEmpty(this.ID1))
            {
                // No selected report means no report ID to look up, so LanIn is left as it was.
                if (cboDSReport.SelectedItem == null)
                    return;
                //lấy thông tin từ lịch sử in gần nhất
                var info = ReportAuditFactory.GetLanInGanNhat(this.ID1, ((ReportItem)cboDSReport.SelectedItem).ID);
                // LanIn is the last recorded count plus one, or 1 when there is no history. For
                // example, a previous LanIn of 2 gives 3. Row 0 of dtFind is expected to exist.
                if (info != null)
                {
                    Meta.Sources.Tables["dtFind"].Rows[0]["LanIn"] = (info.LanIn + 1);
                }
                else
                {
                    Meta.Sources.Tables["dtFind"].Rows[0]["LanIn"] = 1;
                }

            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// BeforePrint runs first so the designer sees the company tables and LanIn. The form then
        /// closes after the designer call returns.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            //thêm thông tin công ty
            BeforePrint();
            var selectedValue = cboDSReport.SelectedValue?.ToString() ?? "";
            ReportProcessor.ShowReportDesigner(selectedValue, Meta.Sources);
            Close();
        }

        /// <summary>
        /// Disabling the button blocks double submits. The finally block re-enables it only while
        /// the form still exists.
        /// </summary>
        private async void btnPrint_Click(object sender, EventArgs e)
        {
            PrintJob job = null;
            btnPrint.Enabled = false;
            try
            {
                var reportItem = cboDSReport.SelectedItem as ReportItem;
                if (reportItem == null)
                    return;

                var printerName = (cboMayIn.Text ?? string.Empty).Trim();

                // The printer list is fetched again, with true as the argument, right before
                // printing. The form may have closed during the await.
                var availablePrinters = await PrinterSetting.GetListPrinterAsync(true);
                if (IsDisposed || Disposing)
                    return;

                if (string.IsNullOrEmpty(printerName) ||
                    !availablePrinters.Any(name => string.Equals(name, printerName, StringComparison.OrdinalIgnoreCase)))
                {
                    // Rebinds the list, keeping the typed name selected if it is there, so the
                    // user can pick again.
                    ApplyPrinters(availablePrinters, printerName);
                    Msg.Warning("Máy in không tồn tại hoặc hiện không thể truy cập. Vui lòng chọn lại máy in.");
                    return;
                }

                // Completed is invoked from the print queue, so the result is posted back to the
                // UI context captured here. The weak reference keeps a queued job from holding a
                // closed form alive. closeAfterPrint is read now, at queue time.
                var syncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
                var weakForm = new WeakReference<frmReport>(this);
                var closeAfterPrint = togCloseAfterPrint.Checked;

                // The job receives a copy of the data, so later changes in this form do not affect
                // it, and Copies is at least 1. LoadCompany is true only when company data is
                // needed and the branch combo is hidden. When the combo is visible, the snapshot
                // already holds the branch table.
                job = new PrintJob
                {
                    Sources = CreatePrintSnapshot(),
                    ReportFile = ReportFiles.GetReportFile(reportItem.Code),
                    PrinterName = printerName,
                    Copies = Math.Max(1, (int)numSoLanIn.Value),
                    PageNumbers = txtPagePrint.Text,
                    PaperSize = GetPaperSize(),
                    VoucherID = this.ID1,
                    ReportID = reportItem.ID,
                    UserID = CurrentUser.User,
                    EmployeeID = CurrentUser.EmpID,
                    LoadCompany = Meta.HasCompany && !cboChiNhanh.Visible,
                    CompanyTableName = Meta.TableCompany,
                    Completed = result => syncContext.Post(_ =>
                    {
                        frmReport form;
                        if (!weakForm.TryGetTarget(out form) || form.IsDisposed || form.Disposing)
                            return;

                        if (!result.Success)
                        {
                            Msg.Warning("Lỗi in ấn", result.Error);
                            return;
                        }

                        if (result.AuditError != null)
                            Msg.Warning("Đã gửi lệnh in nhưng không ghi được lịch sử in.", result.AuditError);

                        if (closeAfterPrint)
                            form.Close();
                    }, null)
                };

                // Ownership passes to the queue only on Queued. Otherwise the job is disposed
                // here, and clearing the variable keeps the catch block from disposing a job the
                // queue now owns.
                var enqueueResult = StaPrintQueue.TryEnqueue(job);
                if (enqueueResult != PrintEnqueueResult.Queued)
                {
                    job.Dispose();
                    job = null;
                    if (enqueueResult == PrintEnqueueResult.Duplicate)
                        Msg.Warning("Yêu cầu in giống nhau đã có trong hàng đợi.");
                    else if (enqueueResult == PrintEnqueueResult.QueueFull)
                        Msg.Warning("Hàng đợi in đã đầy, vui lòng thử lại sau.");
                    else
                        Msg.Warning("Hàng đợi in đã dừng.");
                    return;
                }

                job = null;
                Msg.Notify("Đã đưa yêu cầu vào hàng đợi in.", "In ấn");
            }
            catch (Exception ex)
            {
                job?.Dispose();
                Msg.Warning("Lỗi in ấn", ex);
            }
            finally
            {
                if (!IsDisposed && !Disposing)
                    btnPrint.Enabled = true;
            }
        }

        /// <summary>
        /// Copies the whole DataSet, then replaces the company tables with the selected branch when
        /// company data is needed and a branch row is selected. Otherwise the copy is returned as
        /// it is. On failure, the copy is disposed and the exception is rethrown.
        /// </summary>
        private DataSet CreatePrintSnapshot()
        {
            var sources = Meta.Sources.Copy();
            try
            {
                if (!Meta.HasCompany || !cboChiNhanh.Visible || cboChiNhanh.SelectedRow == null)
                    return sources;

                var companyTable = cboChiNhanh.DataSource.Clone();
                var companyRow = companyTable.NewRow();
                DataUtil.CopyRow(cboChiNhanh.SelectedRow, companyRow, DataUtil.GetColumns(companyTable));
                companyTable.Rows.Add(companyRow);
                companyTable.TableName = Meta.TableCompany;
                ReplaceSnapshotTable(sources, companyTable);

                var companyCopy = companyTable.Copy();
                companyCopy.TableName = "Company";
                ReplaceSnapshotTable(sources, companyCopy);
                return sources;
            }
            catch
            {
                sources.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The old table with the same name is removed first, because names must be unique within a
        /// DataSet.
        /// </summary>
        private static void ReplaceSnapshotTable(DataSet sources, DataTable table)
        {
            if (sources.Tables.Contains(table.TableName))
                sources.Tables.Remove(table.TableName);
            sources.Tables.Add(table);
        }

        /// <summary>
        /// Returns the raw paper size codes that System.Drawing.Printing.PaperKind uses for A4 (9)
        /// and A5 (11). -1 means keep the template's paper.
        /// </summary>
        private int GetPaperSize()
        {
            var id = cboPaperSize.Text;
            if ("A4".Equals(id))
                return 9;
            if ("A5".Equals(id))
                return 11;
            return -1;
        }

        private void LoadReportItems()
        {

            // Report items are looked up by report type. When none exist but Meta's report file
            // does, one item is built from Meta.FileName and Title with STT 0, and the list that
            // SaveReportItem returns is used.
            List<ReportItem> lst = ReportUtils.GetReportItems(Meta.LoaiBaoCao); ;
            var isRp = lst != null && lst.Count > 0;
            if (!isRp)
            {
                if (ReportFiles.IsReportExists(Meta))
                {
                    ReportItem r = new ReportItem();
                    r.Code = Meta.FileName;
                    r.Name = Meta.Title;
                    r.LoaiBaoCao = Meta.LoaiBaoCao;
                    r.STT = 0;
                    lst = ReportUtils.SaveReportItem(r);
                    isRp = true;
                }
            }

            if (!isRp)
            {
                Msg.Warning("Chưa thiết lập tập tin báo cáo, vui lòng kiểm tra lại");
            }
            // DisplayMember and ValueMember are set before DataSource, so SelectedValue is the
            // item's Code, which the preview uses to find the template file.
            cboDSReport.DisplayMember = "Name";
            cboDSReport.ValueMember = "Code";
            cboDSReport.DataSource = lst;
        }
        private void btnExport_Click(object sender, EventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Nothing happens if the save dialog is cancelled. Otherwise the method reuses the report
        /// already prepared in the preview, or runs a preview to get one, and writes it to the
        /// chosen path with FileMode.Create, which overwrites an existing file.
        /// </summary>
        private void Export(bool toExcel = true)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = toExcel ? "Excel|*.xlsx|All files|*.*" : "Pdf|*.pdf|All files|*.*";
            dialog.FileName = cboDSReport.Text;
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            var file = dialog.FileName;
            BeforePrint();
            FastReport.Report r = prvPreviewReport.Report;
            if (prvPreviewReport.Report == null)
            {
                btnPreview.PerformClick();
                r = prvPreviewReport.Report;
            }
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.Create))
                {
                    if (toExcel)
                    {
                        Excel2007Export exportPro = new Excel2007Export();
                        r.Export(exportPro, fs);
                    }
                    else
                    {
                        PDFExport exportPro = new PDFExport();
                        r.Export(exportPro, fs);
                    }
                }
                Msg.Info("Xuất excel thành công.", "");
                // The print audit is saved only after the file has been written. It needs a
                // selected report item.
                ReportAuditFactory.SaveLanIn(this.ID1, ((ReportItem)cboDSReport.SelectedItem).ID);
                Process.Start(file);
            }
            finally
            {
                // Runs in finally, so the form also closes after a failed write when the toggle is
                // on.
                if (togCloseAfterPrint.Checked)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// KeyPreview lets the form see these keys before the focused control does. Enter starts a
        /// print.
        /// </summary>
        private void frmReport_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                btnPrint.PerformClick();
            }
        }

        private void radMayIn_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void btnPreview_Click(object sender, EventArgs e)
        {
            // BeforePrint runs first so the template sees current company data and LanIn.
            BeforePrint();
            if (cboDSReport.SelectedValue == null)
                return;
            // The previous report is detached and disposed before a new one is loaded.
            if (prvPreviewReport.Report != null)
            {
                FastReport.Report r = prvPreviewReport.Report;
                prvPreviewReport.Clear();
                r.Dispose();
            }
            Report fReport = new Report();
            fReport.Load(ReportFiles.GetReportFile(cboDSReport.SelectedValue?.ToString() ?? ""));
            ReportProcessor.LoadDll(fReport);
            Config.PreviewSettings.Buttons ^= PreviewButtons.Print;
            fReport.Preview = this.prvPreviewReport;
            fReport.RegisterData(Meta.Sources);

            PrintSettings pSetting = new PrintSettings();
            pSetting.Printer = cboMayIn.Text;
            var paperSize = GetPaperSize();
            // The paper size is overridden only when A4 or A5 is chosen. No print dialog is shown.
            if (paperSize >= 0)
                pSetting.PrintOnSheetRawPaperSize = paperSize;
            pSetting.Duplex = Duplex.Default;
            pSetting.ShowDialog = false;

            fReport.PrintSettings.Assign(pSetting);
            try
            {
                // An exception while preparing the preview is logged rather than raised.
                fReport.Show();
            }
            catch (Exception ex)
            {
                log.Error("Show report {0}", ex.Message, ex);
            }
        }

        private void chkSetDefault_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only switching the toggle on saves anything: the current printer, copy count and close
        /// option. Switching it off leaves the saved settings as they are.
        /// </summary>
        private void togSetPrinterDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            if (togSetPrinterDefault.Checked)
            {
                var mayIn = cboMayIn.SelectedValue?.ToString() ?? "";
                PrinterSetting.SavePrinter(mayIn, (int)numSoLanIn.Value, togCloseAfterPrint.Checked);
                Msg.Info("Đã thiết lập máy in [" + mayIn + "] làm máy in mặc định.", "");
            }
        }

        private void togCloseAfterPrint_CheckedChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            // Persists the copy count and the close option together, the same pair
            // numSoLanIn_ValueChanged saves.
            PrinterSetting.SaveOptions((int)numSoLanIn.Value, togCloseAfterPrint.Checked);
            Msg.Info("Đã thiết lập " + togCloseAfterPrint.Text, "");
        }

        private void numSoLanIn_ValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            PrinterSetting.SaveOptions((int)numSoLanIn.Value, togCloseAfterPrint.Checked);
            Msg.Info("Đã thiết lập " + lblSoLanIn.Text, "");
        }

        private void btnExportPdf_Click(object sender, EventArgs e)
        {
            Export(false);
        }

        /// <summary>
        /// Changing the selected report re-renders the preview, except during setup.
        /// </summary>
        private void cboDSReport_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            btnPreview.PerformClick();
        }

        /// <summary>
        /// Marks the selected template file as the default for this report type.
        /// </summary>
        private void btnDefaultTemplate_Click(object sender, EventArgs e)
        {
            var file = cboDSReport.SelectedValue.ToString();
            var loaiBC = Meta.LoaiBaoCao;
            ReportUtils.SetDefaultReport(file, loaiBC);
        }

        private void btnSenEmail_Click(object sender, EventArgs e)
        {
            // Uses the prepared preview report, creating it first if needed. Sending runs through
            // Utils.Run.
            var r = prvPreviewReport.Report;
            if (prvPreviewReport.Report == null)
            {
                btnPreview.PerformClick();
                r = prvPreviewReport.Report;
            }

            Utils.Run(() =>
            {
                SendMessage(r);
                Msg.Info("Gửi email thành công","");
            });
        }

        private void btnSendZalo_Click(object sender, EventArgs e)
        {
            // BeforePrint and the preview fallback make sure a prepared report exists before the
            // PDF is written.
            BeforePrint();
            var r = prvPreviewReport.Report;
            if (prvPreviewReport.Report == null)
            {
                btnPreview.PerformClick();
                r = prvPreviewReport.Report;
            }
            string id2 = "";
            // The file name is chosen in this order. With the system setting on, it is the invoice
            // number from dtInfo. Otherwise, for a voucher, it is ID2 from dtInfo, replaced by ID2
            // from Info when both tables exist.
            if (ThamSoHeThong.SendZaloTheoSoHoaDon)
            {
                if (Meta.Sources.Tables.Contains("dtInfo"))
                    id2 = TalriRo.CoreCols.GetString("SoHoaDon",Meta.Sources.Tables["dtInfo"].Rows[0]);
            }
            else if (!StringUtils.IsNullOrEmpty(this.ID1))
            {
                if (Meta.Sources.Tables.Contains("dtInfo"))
                {
                    id2 = TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, Meta.Sources.Tables["dtInfo"].Rows[0]);
                }
                if (Meta.Sources.Tables.Contains("Info"))
                {
                    id2 = TalriRo.CoreCols.GetString(TalriRo.Cols.ID2, Meta.Sources.Tables["Info"].Rows[0]);
                }
            }
            if (string.IsNullOrEmpty(id2))
            {
                // The fallback name is the report name plus a yyMMddhhmmss timestamp. hh is a
                // 12-hour clock, so a morning time and its evening counterpart give the same name.
                id2 = cboDSReport.Text + "_" + DateTime.Now.ToString("yyMMddhhmmss");
            }
            // A character a file name cannot hold (a slash in a voucher number) becomes '_'.
            foreach (char c in Path.GetInvalidFileNameChars()) id2 = id2.Replace(c, '_');
            // The PDF goes into the temp folder, and an existing file with the same name is
            // overwritten.
            var reportPath = Path.Combine(TypeLoader.TempDir ,   id2 + ".pdf");

            using (FileStream fs = new FileStream(reportPath, FileMode.Create))
            {
                PDFExport exportPro = new PDFExport();
                r.Export(exportPro, fs);
            }

            var zalo = UserSetting.GetFileZalo();
            // sl.exe is expected in the same folder as the configured Zalo executable. It is
            // started hidden with the Zalo path and the PDF path as arguments.
            string slexeTool = Path.Combine(new FileInfo(zalo).Directory.FullName, "sl.exe");
            var cmdargs = "\" % 1\" \"" + zalo + "\" \"" + reportPath + "\" --si-timeout 1000"; //thoi gian khoi dong zalo

            try
            {
                var cmdProc = new Process();
                cmdProc.StartInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = slexeTool,
                    Arguments = cmdargs
                };
                cmdProc.Start();
            }
            catch (Exception ex)
            {
                // Only a failure to start the helper process is reported. What sl.exe does
                // afterwards is not checked.
                Msg.Warning("Gửi Zalo thất bại: " + ex.Message);
            }

        }

        private void label4_Click(object sender, EventArgs e)
        {

        }

        private void cboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // Nothing happens when no report item is selected.
            var item = cboDSReport.SelectedItem as ReportItem;
            if (item == null)
                return;
            ReportFiles.UploadMauIn(item);
        }

        private void prvPreviewReport_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// While true, the change handlers for the report list, toggles and copy count return
        /// early. This lets setupform and ApplyPrinters fill controls without saving settings or
        /// starting a preview.
        /// </summary>
        private bool loading;

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }

}
