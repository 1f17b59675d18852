/*
 * Previews, prints, exports and sends a report built from the DataSet kept in Meta.Sources. The
 * static ShowReport entry points build the form, copy the caller's visible combo selections into
 * ComboValues, and for voucher forms set ID1 and the window title. On Load, setupform fills the
 * single dtFind row with image paths, user and combo values, binds branches, the report list and
 * the saved printer options, while the loading flag keeps change handlers from saving settings or
 * re-rendering. Preview, export, template editing and the send-to-app path call BeforePrint first
 * to put company tables and the print count into Sources. Printing instead copies Sources into a
 * snapshot and hands a PrintJob to StaPrintQueue, whose completion callback is posted back to the
 * UI thread.
 */
namespace PrineVo.Reports;

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using TalriRo;
using TalriRoRepo;
using NLog;
using static PrineVo.Views;
using ofx;
using PrineVo.Forms;
using System.Threading;
using PrineVo.Module.Reports;
using FastReport;
using FastReport.Export.Email;
using FastReport.Preview;
using FastReport.Utils;
using PrineVo.Annotations;

[UsedImplicitly]
public partial class frmReport : MetroFramework.Forms.MetroForm
{
    private static readonly Logger log = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Set while setupform and ApplyPrinters fill controls, so the change handlers neither persist
    /// printer options nor rebuild the preview for changes made by code.
    /// </summary>
    private bool loading;

    /// <summary>
    /// Meta falls back to a new ReportRequest when none is given, and loaiBC overrides its
    /// LoaiBaoCao only when non-empty. Sources always takes this DataSet reference, so setupform
    /// and BeforePrint add tables and columns to the caller's own DataSet.
    /// </summary>
    public frmReport(DataSet dataSet, string loaiBC = "", ReportRequest reportMeta = null)
    {
        InitializeComponent();

        Meta = reportMeta;
        if (Meta == null)
        {
            Meta = new ReportRequest();
        }

        if (!string.IsNullOrEmpty(loaiBC))
        {
            Meta.LoaiBaoCao = loaiBC;
        }

        Meta.Sources = dataSet;

    }
    
    /// <summary>
    /// Voucher id taken from a SydaraFormChungTu; when non-empty, BeforePrint fills dtFind.LanIn
    /// from the print audit and Export records a new print.
    /// </summary>
    public string ID1 { get; set; }

    /// <summary>
    /// The initializer is always replaced in the constructor.
    /// </summary>
    public ReportRequest Meta { get; private set; } = new();

    /// <summary>
    /// tableInfo is copied and renamed dtInfo, but dtFind is added as the same instance, and
    /// ADO.NET refuses a table that already belongs to another DataSet. A null loaiBaoCao falls
    /// back to the caller form's Name.
    /// </summary>
    public static void ShowReport(Form f, DataTable dtFind, DataTable tableInfo, 
        string loaiBaoCao = null)
    {
        var ds = new DataSet();
        var info = tableInfo.Copy();
        info.TableName = "dtInfo";
        ds.Tables.Add(info);

        ds.Tables.Add(dtFind);
        ShowReport(f, ds, loaiBaoCao ?? f.Name);
    }

    [UsedImplicitly]
    public static void ShowReport(Form f, DataSet ds_, 
        
        // Loại báo cáo là mã màn hình để lưu lần in gần nhất cho từng form
        string LoaiBaoCao_ = null)
    {
        var frm = new frmReport(ds_, LoaiBaoCao_ ?? f.Name);
        // Must run before the form loads, because setupform turns ComboValues into dtFind columns.
        frm.LoadComboValues(f);

        // Voucher forms supply the voucher id and a title built from the entity's ID2; every form
        // shown here opens as a main UI tab.
        if (f is SydaraFormChungTu b)
        {
            frm.ID1 = b.strID1;
            frm.Text = "In/ấn-" + b.Entity.ID2;
        }

        MainUI.AddTabForm(frm);
    }
    
    public static void ShowReportWithMeta(Form f, DataSet ds_, string LoaiBaoCao_, ReportRequest reportMeta)
    {
        var frm = new frmReport(ds_, LoaiBaoCao_, reportMeta);
        frm.LoadComboValues(f);

        // Only voucher forms open as a tab here; any other caller gets a separate window owned by
        // the calling form.
        if (f is SydaraFormChungTu b)
        {
            frm.ID1 = b.strID1;
            frm.Text = "In/ấn-" + b.Entity.ID2;

            MainUI.AddTabForm(frm);

            return;
        }
        
        frm.Owner = f; frm.Show();
    }

    /// <summary>
    /// Combo name to selected display name; each key becomes two dtFind columns in setupform.
    /// </summary>
    public IDictionary<string, string> ComboValues = new Dictionary<string, string>();

    private void LoadComboValues(Form f)
    {
        if (f == null)
        {
            return;
        }

        // Only list and report forms have a FilterManager; for other forms this step is skipped
        // and only the visible combos are read.
        var filters = ((f as SydaraFormBangKe)?.FilterManager ?? (f as SydaraFormBaoCao)?.FilterManager);
        if (filters != null)
        {
            foreach (var keyValuePair in filters.GetSelectedComboNames())
            {
                ComboValues[keyValuePair.Key] = keyValuePair.Value;
            }
        }

        // Runs after the filter selections, so a visible combo with the same name overwrites the
        // FilterManager value.
        var cc = TypeLoader.GetCombos(f);
        foreach (var c in cc.Where(x => x.Visible))
        {
            ComboValues[c.Name] = c.SelectedName;
        }
    }


    private void Form1_Load(object sender, EventArgs e)
    {
        setupform();
        prvPreviewReport.UIStyle = UIStyle.Office2003;

        // During setupform the loading flag kept the report combo binding from rendering, so this
        // call draws the first preview.
        cboDSReport_SelectedIndexChanged(sender, e);
    }

    /// <summary>
    /// Writes recipient, subject and account values into FastReport's global EmailExport settings,
    /// so the preview toolbar's email dialog opens filled in. Any exception escaping Utils.Run is
    /// only logged.
    /// </summary>
    public void setEmail()
    {
        try
        {
            Utils.Run(() =>
            {
                var xml = FastReport.Utils.Config.Root.FindItem("EmailExport").FindItem("AccountSettings");
                xml.SetProp("RecentAddresses", txtEmailNhan.Text);
                xml.SetProp("RecentSubjects", cboDSReport.Text);

                xml.SetProp("Address", "no-reply@mailer.example");
                xml.SetProp("Name", "Phần mềm Sydara");
                xml.SetProp("Template", cboDSReport.Text);
                xml.SetProp("Host", "smtp.gmail.com");
                xml.SetProp("Port", "587");
                xml.SetProp("UserName", "no-reply@mailer.example");
                xml.SetProp("Password", "<SMTP_PASSWORD>");
                xml.SetProp("EnableSSL", "1");
            });

        }
        catch (Exception ex)
        {
            log.Error("Report {0}", ex.Message, ex);
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Potential Code Quality Issues", "RECS0002:Convert anonymous method to method group", Justification = "<Pending>")]
    public void SendMessage(Report report)
    {
        var email = new EmailExport();
        email.Subject = cboDSReport.Text;

        email.Address = txtEmailNhan.Text;
        email.Account.Address = "no-reply@mailer.example";
        email.Account.Host = "smtp.gmail.com";
        email.Account.Name = "Phần mềm Sydara";
        email.Account.UserName = "no-reply@mailer.example";
        email.Account.Password = "<SMTP_PASSWORD>";
        email.Account.Port = 587;
        email.Account.EnableSSL = true;
        email.MessageBody = cboDSReport.Text;

        var pdf = new FastReport.Export.Pdf.PDFExport();
        email.Export = pdf;
        email.SendEmail(report);
    }

    private void setupform()
    {
        // Cleared in the finally block below, so even a failure here leaves the change handlers
        // active.
        loading = true;

        cboChiNhanh.Visible = ThamSoHeThong.HasChiNhanh;

        // định dạng trang in: mặc định
        cboPaperSize.SelectedIndex = 0;
        cboOrientation.SelectedIndex = 0;

        try
        {
            // dtFind có dòng dtFind.Rows.New(); khi cần lấy các tham số tìm kiếm để in ra file excel
            try
            {
                DataTable dtFind = null;
                // A caller-supplied dtFind is reused; otherwise one is created with a single empty
                // row so Rows[0] always exists. A supplied dtFind with no rows makes Rows[0]
                // throw, which the catch below logs, and the remaining fields stay unset.
                if (Meta.Sources.Tables.Contains("dtFind"))
                {
                    dtFind = Meta.Sources.Tables["dtFind"];
                }
                else
                {
                    dtFind = new DataTable
                    {
                        TableName = "dtFind"
                    };

                    Meta.Sources.Tables.Add(dtFind);
                    dtFind.Rows.Add();
                }

                dtFind.AddColumn("KhachHangImage");
                dtFind.AddColumn("HangHoaImage");
                dtFind.AddColumn("LanIn");
                dtFind.AddColumn("UserIn");
                dtFind.AddColumn("UserEmpIn");

                dtFind.Rows[0]["HangHoaImage"] = DataUtil.GetPathImgItem();
                dtFind.Rows[0]["KhachHangImage"] = DataUtil.GetPathImgCus();
                dtFind.Rows[0]["UserIn"] = CurrentUser.User;
                dtFind.Rows[0]["UserEmpIn"] = CurrentUser.EmpID;

                // Each combo name gets two columns, name and name_Ten, both holding the selected
                // display name.
                foreach (var keyValuePair in ComboValues)
                {
                    dtFind.AddColumn(keyValuePair.Key);
                    dtFind.AddColumn(keyValuePair.Key + "_Ten");
                    dtFind.Rows[0][keyValuePair.Key] = keyValuePair.Value;
                    dtFind.Rows[0][keyValuePair.Key + "_Ten"] = keyValuePair.Value;
                }
            }
            catch (Exception e)
            {
                log.Error("setupform {0}", e.Message, e);
            }

            if (cboChiNhanh.Visible)
            {
                // The selected branch row is later copied into the company tables by BeforePrint
                // and CreatePrintSnapshot, so these column names are the ones the templates see.
                cboChiNhanh.WithComboKey("cboChiNhanh");
                cboChiNhanh.DisplayColumnName = "CompanyName";
                cboChiNhanh.DataSource = Db.QueryReturnTable(@"select Code=BranchID,CompanyName=BranchName_V,CompanyAddress=Address,Tel,MST,SoTKNH,TenNganHang
 from s00t_chinhanh");

                cboChiNhanh.SelectFirstItem();
            }

            // Danh sách báo cáo
            LoadReportItems();

            // Load printer name
            var def = PrinterSetting.LoadPrinter();
            numSoLanIn.Value = def.SoLanIn;
            togCloseAfterPrint.Checked = def.ClosePrint;
            // Not awaited, so loading is cleared below before the printer list arrives;
            // ApplyPrinters sets the flag again itself for that reason.
            LoadPrintersAsync(def.MayIn);
            
            var isTrial = CurrentUser.IsTrial;
            if (isTrial)
            {
                // In trial mode, editing and uploading templates are turned off.
                btnEdit.Enabled = !isTrial;
                btnUpload.Enabled = !isTrial;
            }
        }
        finally
        {
            loading = false;
        }
        
        // Read after loading is cleared; isnull returns an empty string for a null Email in the
        // first CompanyInfo row.
        var email =
            Db.QueryScalar("select top(1) isnull(Email,'') from CompanyInfo  WITH(NOLOCK)");
        txtEmailNhan.Text = email.ToString();
        setEmail();
    }

    /// <summary>
    /// Fills the printer combo without blocking form load. The form may be closed while the list is
    /// awaited, so the result is dropped if it is disposed; failures are only logged.
    /// </summary>
    private async void LoadPrintersAsync(string defaultPrinter)
    {
        try
        {
            var printers = await PrinterSetting.GetListPrinterAsync(false);
            if (IsDisposed || Disposing)
            {
                return;
            }

            ApplyPrinters(printers, defaultPrinter);
        }
        catch (Exception ex)
        {
            log.Error("Load printers failed: {0}", ex);
        }
    }

    /// <summary>
    /// Binds the list and selects the entry matching defaultPrinter case-insensitively, e.g. a
    /// saved "hp laserjet" selects "HP LaserJet" and turns the default toggle on; no match leaves
    /// the toggle off. loading keeps that toggle change from saving the printer again.
    /// </summary>
    private void ApplyPrinters(IEnumerable<string> printerNames, string defaultPrinter)
    {
        var printers = printerNames.ToList();

        loading = true;
        try
        {
            cboMayIn.DataSource = printers;
            var selectedPrinter = printers.FirstOrDefault(name =>
                string.Equals(name, defaultPrinter, StringComparison.OrdinalIgnoreCase));
            var hasDefaultPrinter = !string.IsNullOrEmpty(selectedPrinter);
            if (hasDefaultPrinter)
            {
                cboMayIn.SelectedItem = selectedPrinter;
            }
            togSetPrinterDefault.Checked = hasDefaultPrinter;
        }
        finally
        {
            loading = false;
        }
    }

    /// <summary>
    /// With HasCompany, puts a one-row company table into Sources under Meta.TableCompany plus a
    /// copy named Company, from the selected branch when the branch combo is shown and from
    /// DbFuncs.GetCompanyInfo otherwise. Then, for a voucher, sets dtFind.LanIn to the last audited
    /// count plus one, e.g. 2 becomes 3, or 1 when there is no earlier print.
    /// </summary>
    private void BeforePrint()
    {
        if (Meta.HasCompany)
        {
            if (cboChiNhanh.Visible)
            {
                // Clone takes only the schema; the selected branch row is copied in as the only
                // row.
                var tableFind = cboChiNhanh.DataSource.Clone();
                var dr = tableFind.NewRow();
                var cols = DataUtil.GetColumns(tableFind);
                DataUtil.CopyRow(cboChiNhanh.SelectedRow, dr, cols);
                tableFind.Rows.Add(dr);

                tableFind.TableName = Meta.TableCompany;

                // A DataSet rejects a second table with the same name, so any table from an
                // earlier call is removed first.
                if (Meta.Sources.Tables.Contains(Meta.TableCompany))
                {
                    Meta.Sources.Tables.Remove(Meta.TableCompany);
                }

                Meta.Sources.Tables.Add(tableFind);

                // Chi nhánh được chọn là thông tin công ty
                if (Meta.Sources.Tables.Contains("Company"))
                {
                    Meta.Sources.Tables.Remove("Company");
                }

                // A DataTable belongs to one DataSet at a time, so the Company entry has to be a
                // separate copy.
                var clone = tableFind.Copy();
                clone.TableName = "Company";
                Meta.Sources.Tables.Add(clone);
            }
            else
            {
                var tableFind = DbFuncs.GetCompanyInfo();
                tableFind.TableName = Meta.TableCompany;

                if (Meta.Sources.Tables.Contains(Meta.TableCompany))
                {
                    Meta.Sources.Tables.Remove(Meta.TableCompany);
                }
                Meta.Sources.Tables.Add(tableFind);
                
                if (Meta.Sources.Tables.Contains("Company"))
                {
                    Meta.Sources.Tables.Remove("Company");
                }
                
                var clone = tableFind.Copy();
                clone.TableName= "Company";
                Meta.Sources.Tables.Add(clone);
            }
        }

        if (!string.IsNullOrEmpty(ID1))
        {
            // With no report chosen there is no ID to look up; the company tables above are
            // already replaced.
            if (cboDSReport.SelectedItem == null)
            {
                return;
            }

            var lanInGanNhat =
                ReportAuditFactory.GetLanInGanNhat(ID1,
                    ((ReportItem)cboDSReport.SelectedItem).ID);
            if (lanInGanNhat != null)
            {
                // Relies on the dtFind row that setupform created or reused.
                Meta.Sources.Tables["dtFind"].Rows[0]["LanIn"] = lanInGanNhat.LanIn + 1;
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

    private void btnEdit_Click(object sender, EventArgs e)
    {
        // The designer receives the selected report Code, or an empty string, with the prepared
        // Sources; the form closes afterwards.
        BeforePrint();
        var v = cboDSReport.SelectedValue?.ToString() ?? "";
        ReportProcessor.ShowReportDesigner(v, Meta.Sources);
        Close();
    }

    private async void btnPrint_Click(object sender, EventArgs e)
    {
        PrintJob job = null;
        // Disabled for the whole click, including the printer refresh, so double clicks do not
        // queue duplicate jobs.
        btnPrint.Enabled = false;
        try
        {
            var reportItem = cboDSReport.SelectedItem as ReportItem;
            if (reportItem == null)
            {
                return;
            }

            var printerName = cboMayIn.Text == null ? string.Empty : cboMayIn.Text.Trim();
            // Printers are re-enumerated because the chosen one may have gone offline since the
            // form loaded.
            var availablePrinters = await PrinterSetting.GetListPrinterAsync(forceRefresh: true);
            if (IsDisposed || Disposing)
            {
                return;
            }

            if (string.IsNullOrEmpty(printerName) ||
                !availablePrinters.Any(name => string.Equals(name, printerName, StringComparison.OrdinalIgnoreCase)))
            {
                // Rebinds the combo with the fresh list and keeps the typed name as the match
                // candidate, so the user can pick again.
                ApplyPrinters(availablePrinters, printerName);
                Msg.Warning("Máy in không tồn tại hoặc hiện không thể truy cập. Vui lòng chọn lại máy in.");
                return;
            }

            // The callback runs on the print queue's side; posting through the UI context lets it
            // touch the form. The weak reference keeps a queued job from holding a closed form
            // alive, and closeAfterPrint is read now so later toggle changes do not affect this
            // job.
            var syncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            var weakForm = new WeakReference<frmReport>(this);
            var closeAfterPrint = togCloseAfterPrint.Checked;

            // Copies are clamped to at least 1. LoadCompany is true only when company data is
            // needed and no branch is shown, because with a branch the snapshot already holds the
            // company tables.
            job = new PrintJob
            {
                Sources = CreatePrintSnapshot(),
                ReportFile = ReportFiles.GetReportFile(reportItem.Code),
                PrinterName = printerName,
                Copies = Math.Max(1, (int)numSoLanIn.Value),
                PageNumbers = txtPagePrint.Text,
                PaperSize = GetPaperSize(),
                Landscape = GetLandscapeMode(),
                VoucherID = ID1,
                ReportID = reportItem.ID,
                UserID = CurrentUser.User,
                EmployeeID = CurrentUser.EmpID,
                LoadCompany = Meta.HasCompany && !cboChiNhanh.Visible,
                CompanyTableName = Meta.TableCompany,
                Completed = result => syncContext.Post(_ =>
                {
                    if (!weakForm.TryGetTarget(out var form) || form.IsDisposed || form.Disposing)
                    {
                        return;
                    }

                    if (!result.Success)
                    {
                        Msg.Warning("Lỗi in ấn", result.Error);
                        return;
                    }

                    if (result.AuditError != null)
                    {
                        Msg.Warning("Đã gửi lệnh in nhưng không ghi được lịch sử in.", result.AuditError);
                    }

                    if (closeAfterPrint)
                    {
                        form.Close();
                    }
                }, null)
            };

            // Ownership rule: a job that is not queued is disposed here, and once queued job is
            // set to null so the catch below never disposes a job the queue owns.
            var enqueueResult = StaPrintQueue.TryEnqueue(job);
            if (enqueueResult != PrintEnqueueResult.Queued)
            {
                job.Dispose();
                job = null;
                if (enqueueResult == PrintEnqueueResult.Duplicate)
                {
                    Msg.Warning("Yêu cầu in giống nhau đã có trong hàng đợi.");
                    return;
                }
                if (enqueueResult == PrintEnqueueResult.QueueFull)
                {
                    Msg.Warning("Hàng đợi in đã đầy, vui lòng thử lại sau.");
                    return;
                }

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
            // Skipped when the completion callback has already closed and disposed the form.
            if (!IsDisposed && !Disposing)
            {
                btnPrint.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Copies Sources so the queued job keeps its data even if a later preview or BeforePrint
    /// changes the form's DataSet. The selected branch becomes both company tables only when
    /// company data is needed, the branch is shown and a row is selected; otherwise the copy is
    /// returned as is. On failure the copy is disposed and the exception rethrown.
    /// </summary>
    private DataSet CreatePrintSnapshot()
    {
        var source = Meta.Sources.Copy();
        try
        {
            if (!Meta.HasCompany || cboChiNhanh.Visible == false || cboChiNhanh.SelectedRow == null)
            {
                return source;
            }

            var tableFind = cboChiNhanh.DataSource.Clone();
            var dataRow = tableFind.NewRow();
            DataUtil.CopyRow(cboChiNhanh.SelectedRow, dataRow, DataUtil.GetColumns(tableFind));
            tableFind.Rows.Add(dataRow);
            tableFind.TableName = Meta.TableCompany;
            ReplaceSnapshotTable(source, tableFind);

            var clone = tableFind.Copy();
            clone.TableName = "Company";
            ReplaceSnapshotTable(source, clone);
            return source;
        }
        catch
        {
            source.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Removes any table with the same name first, since a DataSet rejects duplicate table names.
    /// </summary>
    private static void ReplaceSnapshotTable(DataSet sources, DataTable table)
    {
        if (sources.Tables.Contains(table.TableName))
        {
            sources.Tables.Remove(table.TableName);
        }
        sources.Tables.Add(table);
    }

    /// <summary>
    /// Index 1 is portrait (false), 2 landscape (true); 0, the default, or no selection returns
    /// null, which keeps the template orientation.
    /// </summary>
    private bool? GetLandscapeMode()
    {
        if (cboOrientation.SelectedIndex == 1)
        {
            return false;
        }

        if (cboOrientation.SelectedIndex == 2)
        {
            return true;
        }

        return null;
    }

    /// <summary>
    /// Orientation is set first because the size swap reads page.Landscape. A4 is 210 by 297 mm and
    /// A5 148 by 210, swapped in landscape, so A5 landscape gives width 210 and height 148; any
    /// other paperSize, such as -1, leaves the template size.
    /// </summary>
    internal static void ApplyPageSettings(ReportPage page, int paperSize, bool? landscape)
    {
        if (landscape.HasValue)
        {
            page.Landscape = landscape.Value;
        }

        if (paperSize == (int)System.Drawing.Printing.PaperKind.A4)
        {
            page.RawPaperSize = (int)System.Drawing.Printing.PaperKind.A4;
            page.PaperWidth = page.Landscape ? 297 : 210;
            page.PaperHeight = page.Landscape ? 210 : 297;
            return;
        }

        if (paperSize == (int)System.Drawing.Printing.PaperKind.A5)
        {
            page.RawPaperSize = (int)System.Drawing.Printing.PaperKind.A5;
            page.PaperWidth = page.Landscape ? 210 : 148;
            page.PaperHeight = page.Landscape ? 148 : 210;
        }
    }

    /// <summary>
    /// Matches the combo text exactly; the default entry and anything else return -1.
    /// </summary>
    private int GetPaperSize()
    {
        var paperSize = cboPaperSize.Text;
        if ("A4".Equals(paperSize))
        {
            return (int)System.Drawing.Printing.PaperKind.A4;
        }

        if ("A5".Equals(paperSize))
        {
            return (int)System.Drawing.Printing.PaperKind.A5;
        }
        return -1;
    }

    private void LoadReportItems()
    {
        // Report items are looked up by LoaiBaoCao, normally the caller form's name.
        var rpts = ReportUtils.GetReportItems(Meta.LoaiBaoCao);

        var found = rpts is { Count: >= 1 };

        // nếu trong CSDL không thấy, tự động thêm tên báo cáo
        if (!found)
        {
            // When nothing is registered but a template file exists for Meta, one item is saved
            // with STT 0 and the list returned by the save is used.
            if (!ReportFiles.IsReportExists(Meta))
            {
                found = false;
            }
            else
            {
                rpts = ReportUtils.SaveReportItem(new ReportItem
                {
                    Code = Meta.FileName,
                    Name = Meta.Title,
                    LoaiBaoCao = Meta.LoaiBaoCao,
                    STT = 0
                });
                found = true;
            }
        }

        if (!found)
        {
            Msg.Warning("Chưa thiết lập tập tin báo cáo, vui lòng kiểm tra lại");
        }

        cboDSReport.DisplayMember = nameof(ReportItem.Name);
        cboDSReport.ValueMember = nameof(ReportItem.Code);
        // Binding raises SelectedIndexChanged, which the loading flag suppresses during setup.
        cboDSReport.DataSource = rpts;
    }

    private void btnExport_Click(object sender, EventArgs e)
    {
        Export();
    }

    /// <summary>
    /// Asks for the file path before preparing data, so a cancelled dialog changes nothing. It
    /// reuses the rendered preview or renders one, writes Excel or PDF, records a print in the
    /// audit, opens the file, and in the finally block closes the form when close-after-print is
    /// on, even if the export failed.
    /// </summary>
    private void Export(bool toExcel = true)
    {
        var saveFileDialog1 = new SaveFileDialog();
        saveFileDialog1.Filter = toExcel ? "Excel|*.xlsx|All files|*.*" : "Pdf|*.pdf|All files|*.*";
        saveFileDialog1.FileName = cboDSReport.Text;

        if (saveFileDialog1.ShowDialog() != DialogResult.OK)
        {
            return;
        }

        var reportName = saveFileDialog1.FileName;

        BeforePrint();
        var report = prvPreviewReport.Report;

        if (prvPreviewReport.Report == null)
        {
            btnPreview.PerformClick();
            report = prvPreviewReport.Report;
        }

        try
        {
            using (var fileStream = new FileStream(reportName, FileMode.Create))
            {
                if (toExcel)
                {
                    var export = new FastReport.Export.OoXML.Excel2007Export();
                    report.Export(export, fileStream);
                }
                else
                {
                    var export = new FastReport.Export.Pdf.PDFExport();
                    report.Export(export, fileStream);
                }
            }
            Msg.Info("Xuất excel thành công.");
            ReportAuditFactory.SaveLanIn(ID1, ((ReportItem)cboDSReport.SelectedItem).ID);
            System.Diagnostics.Process.Start(reportName);
        }
        finally
        {
            if (togCloseAfterPrint.Checked)
            {
                Close();
            }
        }
    }

    private void frmReport_KeyDown(object sender, KeyEventArgs e)
    {
        // KeyPreview is on, so these keys reach the form before the focused control: Escape closes
        // and Enter runs the print button.
        if (e.KeyCode == Keys.Escape)
        {
            Close();
            return;
        }

        if (e.KeyCode == Keys.Return)
        {
            btnPrint.PerformClick();
        }
    }

    private void radMayIn_CheckedChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Re-renders the preview: BeforePrint first updates Sources, the old report is cleared from
    /// the control before it is disposed, and a fresh report is loaded from the selected template,
    /// registered with Sources, given the paper and orientation choices and shown.
    /// </summary>
    private void btnPreview_Click(object sender, EventArgs e)
    {
        BeforePrint();


        // Không kiểm tra đã in chưa nữa
        if (cboDSReport.SelectedValue == null)
        {
            return;
        }

        // dispose report cũ và tạo mới
        if (prvPreviewReport.Report != null)
        {
            var oldReport = prvPreviewReport.Report;
            prvPreviewReport.Clear();
            oldReport.Dispose();
        }

        var freshReport = new FastReport.Report();

        //Load template
        freshReport.Load(ReportFiles.GetReportFile(Convert.ToString(cboDSReport.SelectedValue)));

        ReportProcessor.LoadDll(freshReport);

        FastReport.Utils.Config.PreviewSettings.Buttons ^=
            FastReport.PreviewButtons.Print;
        freshReport.Preview = prvPreviewReport;

        // Tables are registered by name, which is why dtFind, dtInfo and Company must keep these
        // names.
        freshReport.RegisterData(Meta.Sources);

        var paperSize = GetPaperSize();
        var landscape = GetLandscapeMode();
        foreach (var item in freshReport.Pages)
        {
            if (item is ReportPage page)
            {
                ApplyPageSettings(page, paperSize, landscape);
            }
        }


        //configure print settings
        var printSettings = new FastReport.PrintSettings
        {
            Printer = cboMayIn.Text
        };
        // With the default size (-1), the printer's own paper size is left unchanged.
        if (paperSize >= 0)
        {
            printSettings.PrintOnSheetRawPaperSize = paperSize;
        }
        printSettings.Duplex = Duplex.Default;
        // Printing from this report goes straight to the chosen printer without FastReport's print
        // dialog.
        printSettings.ShowDialog = false;

        freshReport.PrintSettings.Assign(printSettings);

        try
        {
            freshReport.Show();
        }
        catch (Exception ex)
        {
            // A render failure is only logged; the preview control is left empty.
            log.Error("Show report {0}", ex.Message, ex);
        }
    }

    private void chkSetDefault_CheckedChanged(object sender, EventArgs e)
    {

    }

    private void togSetPrinterDefault_CheckedChanged(object sender, EventArgs e)
    {
        if (loading)
        {
            return;
        }

        // Only switching the toggle on saves anything, storing printer, copies and the close
        // option together; switching it off saves nothing.
        if (togSetPrinterDefault.Checked)
        {
            var v = cboMayIn.SelectedValue?.ToString() ?? "";
            PrinterSetting.SavePrinter(v, (int)numSoLanIn.Value, togCloseAfterPrint.Checked);
            Msg.Info($"Đã thiết lập máy in [{v}] làm máy in mặc định.");
        }
    }

    private void togCloseAfterPrint_CheckedChanged(object sender, EventArgs e)
    {
        if (loading)
        {
            return;
        }

        // Persists both options together, so a change to either keeps the other's current value.
        PrinterSetting.SaveOptions((int)numSoLanIn.Value, togCloseAfterPrint.Checked);
        Msg.Info("Đã thiết lập " + togCloseAfterPrint.Text);
    }

    private void numSoLanIn_ValueChanged(object sender, EventArgs e)
    {
        if (loading)
        {
            return;
        }

        PrinterSetting.SaveOptions((int)numSoLanIn.Value, togCloseAfterPrint.Checked);
        Msg.Info("Đã thiết lập " + lblSoLanIn.Text);
    }

    private void btnExportPdf_Click(object sender, EventArgs e)
    {
        Export(false);
    }

    private void cboDSReport_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (loading)
        {
            return;
        }
        
        // Each new report choice re-renders the preview, except while setup is binding the list.
        btnPreview.PerformClick();
    }

    private void btnDefaultTemplate_Click(object sender, EventArgs e)
    {
        // Needs a selected report; with none, SelectedValue is null.
        var currentReportFile = cboDSReport.SelectedValue.ToString();
        var loaiBaoCao = Meta.LoaiBaoCao;
        ReportUtils.SetDefaultReport(currentReportFile, loaiBaoCao);
    }

    private void btnSenEmail_Click(object sender, EventArgs e)
    {
        // Reuses the rendered preview or renders one first; sending and the success message run
        // inside Utils.Run.
        var report = prvPreviewReport.Report;
        if (prvPreviewReport.Report == null)
        {
            btnPreview.PerformClick();
            report = prvPreviewReport.Report;
        }

        Utils.Run(() =>
        {
            SendMessage(report);
            Msg.Info("Gửi email thành công");
        });
    }

    private void btnSendZalo_Click(object sender, EventArgs e)
    {
        BeforePrint();
        var report = prvPreviewReport.Report;
        if (prvPreviewReport.Report == null)
        {
            btnPreview.PerformClick();
            report = prvPreviewReport.Report;
        }

        var soHD = "";
        // Có ID1 -> là hóa đơn, lấy số hóa đơn
        if (ThamSoHeThong.SendZaloTheoSoHoaDon)
        {
            if (Meta.Sources.Tables.Contains("dtInfo"))
            {
                soHD = CoreCols.GetString("SoHoaDon", Meta.Sources.Tables["dtInfo"].Rows[0]);
            }
        }
        else if (!StringUtils.IsNullOrEmpty(ID1))
        {
            if (Meta.Sources.Tables.Contains("dtInfo"))
            {
                soHD = CoreCols.GetString(TalriRo.Cols.ID2, Meta.Sources.Tables["dtInfo"].Rows[0]);
            }
            if (Meta.Sources.Tables.Contains("Info"))
            {
                soHD = CoreCols.GetString(TalriRo.Cols.ID2, Meta.Sources.Tables["Info"].Rows[0]);
            }
        }

        if (string.IsNullOrEmpty(soHD))
        {
            // Without a number, the report name plus a timestamp keeps file names apart.
            soHD = cboDSReport.Text + "_" + DateTime.Now.ToString("yyMMddhhmmss");
        }
        // A character a file name cannot hold (a slash in a voucher number) becomes '_'.
        foreach (char c in Path.GetInvalidFileNameChars()) soHD = soHD.Replace(c, '_');

        // The PDF goes to TempDir, and FileMode.Create overwrites an earlier file of the same
        // name.
        var pathPdf = Path.Combine(TypeLoader.TempDir, soHD + ".pdf");
        using (var stream = new FileStream(pathPdf, FileMode.Create))
        {
            var pdfExport = new FastReport.Export.Pdf.PDFExport();
            report.Export(pdfExport, stream);
        }

        // sl.exe is expected in the same folder as the file returned by GetFileZalo and gets that
        // file and the PDF path as arguments. It starts hidden and is not awaited, so only a
        // failure to start is reported.
        var pathZalo = UserSetting.GetFileZalo();
        var dir = new FileInfo(pathZalo).Directory.FullName;
        var sl = Path.Combine(dir, "sl.exe");
        var args = $"\" % 1\" \"{pathZalo}\" \"{pathPdf}\" --si-timeout 1000";
        try
        {
            var nProcess = new System.Diagnostics.Process();
            var startInfo = new System.Diagnostics.ProcessStartInfo
            {
                WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                FileName = sl,
                Arguments = args
            };
            nProcess.StartInfo = startInfo;
            nProcess.Start();
        }
        catch (Exception ex)
        {
            Msg.Warning("Gửi Zalo thất bại: " + ex.Message);
        }
    }

    private void label4_Click(object sender, EventArgs e)
    {

    }

    private void cboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (loading)
        {
            return;
        }

        // Paper size changes re-render the preview outside setup.
        btnPreview.PerformClick();
    }

    private void cboOrientation_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (loading)
        {
            return;
        }

        // Orientation changes re-render the preview outside setup.
        btnPreview.PerformClick();
    }

    private void btnUpload_Click(object sender, EventArgs e)
    {
        // Nothing happens when no report is selected.
        var reportItem = cboDSReport.SelectedItem as ReportItem;
        if (reportItem == null)
        {
            return;
        }

        // Upload vào đường dẫn trên máy
        ReportFiles.UploadMauIn(reportItem);
    }

    private void prvPreviewReport_Load(object sender, EventArgs e)
    {

    }
}
