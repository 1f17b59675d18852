/*
 * Opens a report window for a calling form and drives preview, printing, file export, email and
 * Zalo sending from one DataSet held in Meta.Sources. The static ShowReport and ShowReportWithMeta
 * entry points build the form, copy the caller's filter combo selections into ComboValues, and add
 * voucher identifiers when the caller is a voucher form. On load, setupform fills the single-row
 * dtFind table and loads branches, templates, saved printer options and the printer list, then
 * asks for the first preview. A preview first runs BeforePrint, which refreshes the company tables
 * and print count in the live DataSet, then renders from a copy made by CreatePrintSnapshot.
 * Printing copies the DataSet again into a queued PrintJob, while export, email and Zalo reuse the
 * report the preview built. The loading flag keeps the change handlers from saving settings or
 * refreshing the preview while code fills the controls, and ApplyLayoutMode places the toolbar
 * controls by hand for a top bar or a left column.
 */
using TalriRo;
using PrineVo.Controls;
using PrineVo.Module.Reports;
using static PrineVo.Views;
using FastReport;
using FastReport.Utils;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using MetroFramework.Forms;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo.Reports
{
    /// <summary>
    /// State is split three ways: Meta carries the report type, template and DataSet given to
    /// FastReport; ComboValues holds the caller's filter selections; ID1, ID2 and LoaiCT identify a
    /// voucher for print and export history.
    /// </summary>
    public class frmReport : MetroForm
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One shared bold font that ApplyPrintButtonStyle assigns on every layout switch, so
        /// switching layouts does not create a new Font each time.
        /// </summary>
        private static readonly Font PrintButtonFont = new Font("Segoe UI", 9.75f, FontStyle.Bold);

        /// <summary>
        /// True while setupform or ApplyPrinters fill controls from code; every change handler
        /// returns early while it is set, so those assignments neither save printer options nor
        /// start a preview.
        /// </summary>
        private bool loading;
        private MetroComboBox cboMayIn;
        private MetroComboBox cboDSReport;
        private NumericUpDown numSoLanIn;
        private Label lblSoLanIn;
        private SecondaryButton btnClose;
        private FlatButton btnPrint;
        private NormalButton btnExport;
        private NormalButton btnPreview;
        private Toggle togCloseAfterPrint;
        private Label lblCloseAfterPrint;
        private Label lblSetPrinterDefault;
        private Toggle togSetPrinterDefault;
        private Label label2;
        private Label label3;
        private SydaraComboBox cboChiNhanh;
        private NormalButton btnExportPdf;
        private SydaraReportPreview rptPreview;
        private Label lblPagePrint;
        private TextBox txtPagePrint;
        private ToolTip toolTip1;
        private Label lblOrientation;
        private MetroComboBox cboOrientation;
        private Label label4;
        private MetroComboBox cboPaperSize;
        private NormalButton btnSenEmail;
        private TextEditor txtEmailNhan;
        private NormalButton btnSendZalo;
        private NormalButton btnEmailSetting;
        private Panel pnlControls;
        private Panel pnlMainContainer;
        private Splitter splSplitter;
        private SecondaryButton btnThietLap;
        private NormalButton btnMore;
        private FlatContextMenuStrip ctmMore;
        private IconMenuItem tlsDefaultTemplate;
        private IconMenuItem tlsSuaMauIn;
        private IconMenuItem tlsUploadMauIn;
        private IconMenuItem tlsThietLap;
        private IContainer components = null;

        /// <summary>
        /// Packs the caller's tables into a new DataSet: a copy of tableInfo renamed dtInfo, plus
        /// dtFind added as the same object. setupform looks for a table named "dtFind", so a dtFind
        /// with another TableName leads it to add a fresh one-row table instead. The report type
        /// falls back to the calling form's Name.
        /// </summary>
        public static void ShowReport(Form f, DataTable dtFind, DataTable tableInfo, string loaiBaoCao = null)
        {
            DataSet ds = new DataSet();
            // Copied so that the rename and the add leave the caller's own table unchanged.
            DataTable dt = tableInfo.Copy();
            dt.TableName = "dtInfo";
            ds.Tables.Add(dt);
            ds.Tables.Add(dtFind);
            ShowReport(f, ds, (loaiBaoCao ?? f.Name));
        }
        /// <summary>
        /// Shows the report as a tab in the main UI. When the caller is a voucher form, its voucher
        /// ID, number and type are copied in so BeforePrint can look up the print count and print
        /// jobs carry history data, and the title becomes "In/ấn-" followed by the voucher number.
        /// </summary>
        public static void ShowReport(Form f, DataSet ds_, string LoaiBaoCao_ = null)
        {
            frmReport frm = new frmReport(ds_, LoaiBaoCao_ ?? f.Name);
            // Runs before the form is shown, because setupform copies ComboValues into dtFind
            // while the form loads.
            frm.LoadComboValues(f);
            if (f is IChungTuForm frm2)
            {
                frm.ID1 = frm2.strID1;
                frm.ID2 = frm2.Entity.ID2;
                frm.LoaiCT = CoreCols.GetString("LoaiCT", frm2.Entity.drInfo);
                frm.Text = "In/ấn-" + frm2.Entity.ID2;
            }
            MainUI.AddTabForm(frm);
        }

        /// <summary>
        /// Mở form Report với ReportRequest metadata (xác định trước từ menu)
        /// </summary>
        public static void ShowReportWithMeta(Form f, DataSet ds_, string LoaiBaoCao_, ReportRequest reportMeta)
        {
            // Nếu là chứng từ form, lấy thông tin để lưu lịch sử in
            if (f is IChungTuForm chungTuForm)
            {
                // Voucher forms go to the overload that takes IDs, which opens the report as a tab
                // rather than an owned window.
                ShowReportWithMeta(f, ds_, LoaiBaoCao_, reportMeta, chungTuForm.strID1, chungTuForm.Entity.ID2, CoreCols.GetString("LoaiCT", chungTuForm.Entity.drInfo));
                return;
            }

            // Form không phải chứng từ, giữ nguyên logic cũ
            frmReport frm = new frmReport(ds_, LoaiBaoCao_, reportMeta);
            frm.LoadComboValues(f);
            // A non-voucher caller becomes the owner of a separate window, so this path adds no
            // tab and sets no voucher IDs, and BeforePrint skips the print-count lookup.
            frm.Owner = f;
            frm.Show();
        }

        /// <summary>
        /// Mở form Report với thông tin chứng từ để lưu lịch sử in
        /// </summary>
        public static void ShowReportWithMeta(Form f, DataSet ds_, string LoaiBaoCao_, 
            ReportRequest reportMeta, string id1, string id2, string loaiCT)
        {
            // id1 may be null or empty, in which case BeforePrint does not set LanIn.
            frmReport frm = new frmReport(ds_, LoaiBaoCao_, reportMeta);
            frm.LoadComboValues(f);
            frm.ID1 = id1;
            frm.ID2 = id2;
            frm.LoaiCT = loaiCT;
            frm.Text = "In/ấn-" + id2;

            MainUI.AddTabForm(frm);
        }

        /// <summary>
        /// Load giá trị combo filter từ form để truyền sang IN
        /// Hỗ trợ cả IBangKeForm và IBaoCaoForm
        /// </summary>
        private void LoadComboValues(Form f)
        {
            // A null caller leaves ComboValues empty, so dtFind gets no combo columns.
            if (f == null)
                return;

            // Lấy combo đã chọn từ FilterManager của form bảng kê hoặc báo cáo
            var filterManager = (f as IBangKeForm)?.FilterManager ?? (f as IBaoCaoForm)?.FilterManager;
            if (filterManager != null)
            {
                foreach (var kvp in filterManager.GetSelectedComboNames())
                {
                    // Assigning through the indexer makes a repeated key overwrite the earlier
                    // value instead of throwing.
                    ComboValues[kvp.Key] = kvp.Value;
                }
            }

            // Lấy các combo còn lại
            var combos = TypeLoader.GetCombos(f);
            foreach (var cbo in combos)
            {
                if (cbo.Visible)
                {
                    ComboValues[cbo.Name] = cbo.SelectedName;
                }
            }
        }

        #region Properties lưu thông tin cho lịch sử in
        /// <summary>
        /// ID chứng từ (nhiều vế) - dùng để lưu lịch sử in
        /// </summary>
        public string ID1 { get; set; }

        /// <summary>
        /// Số chứng từ - dùng để lưu lịch sử in
        /// </summary>
        public string ID2 { get; set; }

        /// <summary>
        /// Loại chứng từ - dùng để lưu lịch sử in
        /// </summary>
        public string LoaiCT { get; set; }
        #endregion

        /// <summary>
        /// Scales the resource image to 18 by 18 pixels for the button; any failure only logs a
        /// warning and leaves the button without an image.
        /// </summary>
        private void LoadZaloIcon()
        {
            try
            {
                if (this.btnSendZalo != null && Properties.Resources.zalo != null)
                {
                    this.btnSendZalo.Image = new System.Drawing.Bitmap(Properties.Resources.zalo, new System.Drawing.Size(18, 18));
                }
            }
            catch (Exception ex)
            {
                log.Warn("LoadZaloIcon: " + ex.Message);
            }
        }

        /// <summary>
        /// Stays LeftRight only until setupform applies the saved layout mode through
        /// ApplyLayoutMode, which sets this property.
        /// </summary>
        public ReportLayoutMode CurrentLayoutMode { get; private set; } = ReportLayoutMode.LeftRight;

        public ReportRequest Meta { get; private set; } = new ReportRequest();
        /// <summary>
        /// Keyed by combo name; setupform turns each entry into two dtFind columns, the name and
        /// the name plus "_Ten", and puts the same value in both.
        /// </summary>
        public IDictionary<string, string> ComboValues = new Dictionary<string, string>();
        /// <summary>
        /// The given reportMeta is used as is, not copied, so its LoaiBaoCao and Sources are
        /// overwritten here for every caller that passes one.
        /// </summary>
        public frmReport(DataSet dataSet, string loaiBC = "", ReportRequest reportMeta = null)
        {
            InitializeComponent();
            
            // Load Zalo icon
            LoadZaloIcon();
            
            // Sử dụng ReportRequest nếu có, nếu không thì tạo mới (backward compatible)
            Meta = reportMeta;
            if (Meta == null)
                Meta = new ReportRequest();

            if (!string.IsNullOrEmpty(loaiBC))
                Meta.LoaiBaoCao = loaiBC;
            // Sources is replaced by dataSet every time, even when reportMeta already held a
            // DataSet.
            Meta.Sources = dataSet;
        }

        /// <summary>
        /// setupform fills the template combo while loading is set, so no preview starts then;
        /// calling the handler here starts the first preview once setup has finished.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            setupform();
            cboDSReport_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Uses the saved email setting when it loads and has a Host. A load exception is logged,
        /// and either that or an empty Host makes the method return the built-in fallback sender.
        /// </summary>
        private static EmailSetting GetSenderSetting()
        {
            EmailSetting setting = null;
            try
            {
                setting = EmailSetting.LoadCurrent();
            }
            catch (Exception ex)
            {
                log.Warn("Load email setting failed: {0}", ex.Message);
            }

            if (setting != null && !string.IsNullOrEmpty(setting.Host))
                return setting;

            return GetFallbackSenderSetting();
        }

        /// <summary>
        /// Built-in sender used whenever no setting with a Host is saved: fixed account and display
        /// name, port 587, TLS.
        /// </summary>
        private static EmailSetting GetFallbackSenderSetting()
        {
            return new EmailSetting
            {
                From = "sender@mail.example",
                FromName = "Phần mềm Sydara",
                Host = "smtp.gmail.com",
                Port = 587,
                Username = "sender@mail.example",
                Password = "<SMTP_PASSWORD>",
                Protocol = MailProtocol.TLS
            };
        }

        /// <summary>
        /// Writes the recipient, the template name (as subject and template) and the sender account
        /// into FastReport's global EmailExport/AccountSettings config item. The sender address
        /// falls back to Username when From is empty, a non-positive port becomes 587, and
        /// EnableSSL is "1" for any protocol but NONE. Any exception is only logged.
        /// </summary>
        public void setEmail()
        {
            string recentAddress = txtEmailNhan.Text;
            string subject = cboDSReport.Text;
            try
            {
                // sử dụng Confiuguration chung, phải lưu thông tin User Email trước chạy hàm export.SendEmail()
                Utils.Run(() =>
                {
                    XmlItem item = Config.Root.FindItem("EmailExport").FindItem("AccountSettings");
                    item.SetProp("RecentAddresses", recentAddress);
                    item.SetProp("RecentSubjects", subject);
                    item.SetProp("Template", subject);
                    EmailSetting sender = GetSenderSetting();
                    item.SetProp("Address", !string.IsNullOrEmpty(sender.From) ? sender.From : sender.Username);
                    item.SetProp("Name", !string.IsNullOrEmpty(sender.FromName) ? sender.FromName : "Phần mềm Sydara");
                    item.SetProp("Host", sender.Host);
                    item.SetProp("Port", (sender.Port > 0 ? sender.Port : 587).ToString());
                    item.SetProp("UserName", sender.Username);
                    item.SetProp("Password", sender.Password);
                    item.SetProp("EnableSSL", sender.Protocol != MailProtocol.NONE ? "1" : "0");
                });
            }
            catch (Exception ex)
            {
                log.Error("Report {0}", ex.Message, ex);
            }
        }
        /// <summary>
        /// Sends on a thread-pool task so the UI thread does not wait for SMTP. The body repeats
        /// the subject, and the PDF bytes are attached as BaoCao.pdf from a read-only MemoryStream.
        /// A failure is only logged, so the user, already told the email is on its way, sees no
        /// error.
        /// </summary>
        public void SendMessage(byte[] pdfData, string subject, string address)
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                try
                {
                    var set = GetSenderSetting();
                    // To is set on the setting object that GetSenderSetting returned for this
                    // call.
                    set.To = address;

                    Mailer.SendMail(set, subject, subject, mail =>
                    {
                        var pdfStream = new System.IO.MemoryStream(pdfData, false);
                        var attachment = new System.Net.Mail.Attachment(pdfStream, "BaoCao.pdf", "application/pdf");
                        mail.Attachments.Add(attachment);
                    });
                }
                catch (Exception ex)
                {
                    log.Error("Send email failed: {0}", ex);
                }
            });
        }

        /// <summary>
        /// Prepares data and controls once per load. loading stays set through the try and is
        /// cleared in finally, so none of the control assignments here trigger saves or previews.
        /// </summary>
        private void setupform()
        {
            loading = true;
            // Branch combo is shown only when the system uses branches; its visibility later
            // decides whether company data comes from the chosen branch or from
            // DbFuncs.GetCompanyInfo.
            cboChiNhanh.Visible = ThamSoHeThong.HasChiNhanh;
            // Index 0 is "Mặc định" in both combos, which GetPaperSize maps to -1 and
            // GetLandscapeMode to null, so the template keeps its own page size and orientation.
            cboPaperSize.SelectedIndex = 0;
            cboOrientation.SelectedIndex = 0;
            try
            {
                try
                {
                    // Row 0 of dtFind is the single parameter row that templates read. When the
                    // DataSet has no dtFind, a table with one blank row is added so the Rows[0]
                    // writes below have a target; an existing dtFind with no rows makes those
                    // writes throw, and the catch below logs it.
                    DataTable dtFind = null;
                    if (Meta.Sources.Tables.Contains("dtFind"))
                    {
                        dtFind = Meta.Sources.Tables["dtFind"];
                    }
                    else
                    {
                        dtFind = new DataTable();
                        dtFind.TableName = "dtFind";
                        Meta.Sources.Tables.Add( dtFind );
                        dtFind.Rows.Add();
                    }
                    DataUtil.AddColumn(dtFind, "KhachHangImage");
                    DataUtil.AddColumn(dtFind, "HangHoaImage");
                    DataUtil.AddColumn(dtFind, "LanIn");
                    DataUtil.AddColumn(dtFind, "UserIn");
                    DataUtil.AddColumn(dtFind, "UserEmpIn");
                    dtFind.Rows[0]["HangHoaImage"] = DataUtil.GetPathImgItem();
                    dtFind.Rows[0]["KhachHangImage"] = DataUtil.GetPathImgCus();
                    // Printing user and employee are stamped on every load, so a template always
                    // sees who opened the window.
                    dtFind.Rows[0]["UserIn"] = CurrentUser.User;
                    dtFind.Rows[0]["UserEmpIn"] = CurrentUser.EmpID;
                    // For a combo entry with key cboKho and value K01, dtFind gains columns cboKho
                    // and cboKho_Ten, both set to K01.
                    foreach (KeyValuePair<string, string> p in ComboValues)
                    {
                        DataUtil.AddColumn(dtFind, p.Key);
                        DataUtil.AddColumn(dtFind, p.Key + "_Ten");
                        dtFind.Rows[0][p.Key] = p.Value;
                        dtFind.Rows[0][p.Key + "_Ten"] = p.Value;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while filling dtFind is only logged; branches, templates and
                    // printer options still load.
                    log.Error("setupform {0}", ex.Message, ex);
                }
                if (cboChiNhanh.Visible)
                {
                    cboChiNhanh
                        .WithComboKey("cboChiNhanh");
                    cboChiNhanh.DisplayColumnName = "CompanyName";
                    // The query renames branch columns (BranchID to Code, BranchName_V to
                    // CompanyName, Address to CompanyAddress), so the row copied in BeforePrint
                    // and CreatePrintSnapshot carries company-style column names.
                    cboChiNhanh.DataSource = Db.QueryReturnTable(@"select Code=BranchID,CompanyName=BranchName_V,CompanyAddress=Address,Tel,MST,SoTKNH,TenNganHang
 from s00t_chinhanh");
                    // Selecting the first branch happens with loading set, so
                    // cboChiNhanh_aaItemChanged does not preview yet.
                    cboChiNhanh.SelectFirstItem();
                }

                // Binding the template list can change the selected index; loading keeps that from
                // starting a preview.
                LoadReportItems();
                PrinterSetting setting = PrinterSetting.LoadPrinter();
                numSoLanIn.Value = setting.SoLanIn;
                togCloseAfterPrint.Checked = setting.ClosePrint;
                // The saved layout is stored as a number and cast to ReportLayoutMode;
                // ApplyLayoutMode then also records it in CurrentLayoutMode.
                ApplyLayoutMode((ReportLayoutMode)setting.ReportLayoutMode);
                rptPreview.ZoomMode = setting.PreviewZoom;
                // Not awaited: the printer list arrives later through ApplyPrinters, which sets
                // and clears loading on its own because this method's finally has usually cleared
                // it by then.
                LoadPrintersAsync(setting.MayIn);

                // Trial or upgrade-needed users lose the designer and upload menu items; for other
                // users the items keep their designer state.
                bool isTrial = CurrentUser.IsTrial || CurrentUser.NeedUpgrade;
                if (isTrial)
                {
                    tlsSuaMauIn.Enabled = !isTrial;
                    tlsUploadMauIn.Enabled = !isTrial;
                }
            }
            finally
            {
                loading = false;
            }

            // The recipient comes from the first CompanyInfo row (none yet on a new database gives
            // an empty one), read after loading is cleared, and is then pushed into the FastReport
            // e-mail settings.
            txtEmailNhan.Text = Convert.ToString(Db.QueryScalar(@"select top(1) isnull(Email,'') from CompanyInfo  WITH(NOLOCK)"));
            // Runs after the recipient is filled in, so FastReport's email config gets the company
            // address as the recent recipient.
            setEmail();
        }

        /// <summary>
        /// async void, so every exception has to be caught here. The disposed check stops it from
        /// writing to the controls of a window closed while printers were being listed.
        /// </summary>
        private async void LoadPrintersAsync(string defaultPrinter)
        {
            try
            {
                var printers = await PrinterSetting.GetListPrinterAsync(false);
                if (IsDisposed || Disposing)
                    return;

                ApplyPrinters(printers, defaultPrinter);
            }
            catch (Exception ex)
            {
                log.Error("Load printers failed: {0}", ex);
            }
        }

        /// <summary>
        /// The names are copied into a list so the combo binding and the default lookup use the
        /// same items. The saved default is matched ignoring case: for default "hp laserjet" and
        /// list ["HP LaserJet", "PDF"], "HP LaserJet" is selected and the default toggle turns on;
        /// with no match the toggle turns off. loading keeps those changes from saving the printer
        /// again.
        /// </summary>
        private void ApplyPrinters(IEnumerable<string> printerNames, string defaultPrinter)
        {
            var printers = new List<string>(printerNames);
            loading = true;
            try
            {
                cboMayIn.DataSource = printers;
                string defaultName = printers.FirstOrDefault(name =>
                    string.Equals(name, defaultPrinter, StringComparison.OrdinalIgnoreCase));
                bool hasDefault = !string.IsNullOrEmpty(defaultName);
                if (hasDefault)
                    cboMayIn.SelectedItem = defaultName;
                togSetPrinterDefault.Checked = hasDefault;
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Updates the live Meta.Sources before a preview or the designer. When the report needs
        /// company data, the table named Meta.TableCompany and a table named "Company" are rebuilt
        /// from the selected branch row, or from DbFuncs.GetCompanyInfo when there is no branch
        /// combo. For vouchers, dtFind's LanIn is set to the next print count.
        /// </summary>
        private void BeforePrint()
        {
            if (Meta.HasCompany)
            {
                if (cboChiNhanh.Visible)
                {
                    // Clone copies only the schema; the single selected branch row is then copied
                    // into it, so the company table always holds exactly one row.
                    var dt = cboChiNhanh.DataSource.Clone();
                    var row = dt.NewRow();
                    var cols = DataUtil.GetColumns(dt);
                    DataUtil.CopyRow(cboChiNhanh.SelectedRow, row, cols);
                    dt.Rows.Add(row);
                    dt.TableName = Meta.TableCompany;
                    // A table of the same name is removed first, because adding a duplicate name
                    // to DataSet.Tables throws.
                    if (Meta.Sources.Tables.Contains(Meta.TableCompany))
                        Meta.Sources.Tables.Remove(Meta.TableCompany);
                    Meta.Sources.Tables.Add(dt);
                    if (Meta.Sources.Tables.Contains("Company"))
                        Meta.Sources.Tables.Remove("Company");

                    // A separate copy, because one DataTable cannot belong to a DataSet twice
                    // under two names.
                    var dt2 = dt.Copy();
                    dt2.TableName = "Company";
                    Meta.Sources.Tables.Add(dt2);
                }
                else
                {
                    var dt = DbFuncs.GetCompanyInfo();
                    dt.TableName = Meta.TableCompany;
                    if (Meta.Sources.Tables.Contains(Meta.TableCompany))
                        Meta.Sources.Tables.Remove(Meta.TableCompany);
                    Meta.Sources.Tables.Add(dt);
                    if (Meta.Sources.Tables.Contains("Company"))
                        Meta.Sources.Tables.Remove("Company");

                    var dt2 = dt.Copy();
                    dt2.TableName = "Company";
                    Meta.Sources.Tables.Add(dt2);
                }
            }

            if(!string.IsNullOrEmpty(ID1))
            {
                // Without a selected template there is no report ID to look up, so LanIn keeps its
                // previous value.
                if (cboDSReport.SelectedItem == null)
                    return;

                // Looks up the latest print history for this voucher and template: a last LanIn of
                // 2 gives 3, and no history gives 1.
                var lanIngGanNhat = ReportAudits.GetLanInGanNhat(ID1, ((ReportItem)cboDSReport.SelectedItem).ID);
                if (lanIngGanNhat != null)
                    Meta.Sources.Tables["dtFind"].Rows[0]["LanIn"] = lanIngGanNhat.LanIn + 1;
                else
                    Meta.Sources.Tables["dtFind"].Rows[0]["LanIn"] = 1;
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// async void click handler. The button stays disabled until finally so a second click
        /// cannot queue a second job while this one is being built.
        /// </summary>
        private async void btnPrint_Click(object sender, EventArgs e)
        {
            PrintJob job = null;
            btnPrint.Enabled = false;
            try
            {
                if (!(cboDSReport.SelectedItem is ReportItem reportItem))
                    return;

                // The printer name is trimmed before the comparison with the printer list.
                string printerName = cboMayIn.Text == null ? string.Empty : cboMayIn.Text.Trim();
                // The printer list is fetched again at click time. An empty name or one not in
                // that list refills the combo from the fresh list and warns instead of queuing a
                // job.
                string[] availablePrinters = await PrinterSetting.GetListPrinterAsync(true);
                if (IsDisposed || Disposing)
                    return;

                if (string.IsNullOrEmpty(printerName)
                    || !availablePrinters.Any(name => string.Equals(name, printerName, StringComparison.OrdinalIgnoreCase)))
                {
                    ApplyPrinters(availablePrinters, printerName);
                    Msg.Warning("Máy in không tồn tại hoặc hiện không thể truy cập. Vui lòng chọn lại máy in.");
                    return;
                }

                // Completed is posted through the UI context captured here, so the callback can
                // show messages and close the form on the UI thread; a new WinForms context is
                // created when none is current.
                SynchronizationContext syncContext = SynchronizationContext.Current
                    ?? new WindowsFormsSynchronizationContext();
                // A weak reference keeps the queued job from holding a closed window alive; the
                // callback drops the result if the form is gone or disposed.
                WeakReference<frmReport> weakForm = new WeakReference<frmReport>(this);
                // The close-after-print choice is read now, so later toggle changes do not affect
                // this job's callback.
                var closeAfterPrint = togCloseAfterPrint.Checked;
                // The job carries its own copy of the data and plain values only, so printing does
                // not depend on the form's controls. LoadCompany is true only when the report
                // needs company data and no branch combo is shown; with a branch, the snapshot
                // already holds the branch row.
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
                    VoucherNumber = ID2,
                    VoucherType = LoaiCT,
                    ReportID = reportItem.ID,
                    UserID = CurrentUser.User,
                    EmployeeID = CurrentUser.EmpID,
                    LoadCompany = Meta.HasCompany && !cboChiNhanh.Visible,
                    CompanyTableName = Meta.TableCompany,
                    Completed = result => syncContext.Post(_ =>
                    {
                        if (!weakForm.TryGetTarget(out frmReport form) || form.IsDisposed || form.Disposing)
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
                // When a preview exists, its page setups are captured into the job alongside the
                // paper size and orientation values.
                if (rptPreview.HasReport)
                    job.PageSetups = PageSetupSnapshot.Capture(rptPreview.Report);

                // Ownership passes to the queue only on Accepted. On any other result the job is
                // disposed here, and the warning names the cause: an identical request already
                // queued, a full queue, or a stopped queue.
                var enqueueResult = StaPrintQueue.TryEnqueue(job);
                if (enqueueResult != PrintEnqueueResult.Accepted)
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

                // Cleared after hand-off so the catch block cannot dispose a job the queue now
                // owns.
                job = null;
                Msg.Notify("Đã đưa yêu cầu vào hàng đợi in.", "In ấn");
            }
            catch (Exception exception)
            {
                // Disposes only a job that was never handed to the queue.
                job?.Dispose();
                Msg.Warning("Lỗi in ấn", exception);
            }
            finally
            {
                // Re-enabled only while the form is alive, since the await above lets the window
                // close in the meantime.
                if (!IsDisposed && !Disposing)
                    btnPrint.Enabled = true;
            }
        }

        /// <summary>
        /// Deep copy (schema and data) of Meta.Sources. With company data needed, a visible branch
        /// combo and a selected branch, the copy's Meta.TableCompany and "Company" tables are
        /// replaced by the selected branch row; otherwise the copy keeps whatever company tables
        /// BeforePrint last placed in Meta.Sources. On failure the copy is disposed and the
        /// exception rethrown.
        /// </summary>
        private DataSet CreatePrintSnapshot()
        {
            DataSet sources = Meta.Sources.Copy();
            try
            {
                if (!Meta.HasCompany || !cboChiNhanh.Visible || cboChiNhanh.SelectedRow == null)
                    return sources;

                DataTable companyTable = cboChiNhanh.DataSource.Clone();
                DataRow companyRow = companyTable.NewRow();
                DataUtil.CopyRow(cboChiNhanh.SelectedRow, companyRow,
                    DataUtil.GetColumns(companyTable));
                companyTable.Rows.Add(companyRow);
                companyTable.TableName = Meta.TableCompany;
                ReplaceSnapshotTable(sources, companyTable);

                // The "Company" table needs its own copy because the first one is already in the
                // snapshot under Meta.TableCompany.
                DataTable compatibilityCompanyTable = companyTable.Copy();
                compatibilityCompanyTable.TableName = "Company";
                ReplaceSnapshotTable(sources, compatibilityCompanyTable);
                return sources;
            }
            catch
            {
                sources.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Replaces a same-named table in the snapshot, because DataSet.Tables.Add throws on
        /// duplicate names.
        /// </summary>
        private static void ReplaceSnapshotTable(DataSet sources, DataTable table)
        {
            if (sources.Tables.Contains(table.TableName))
                sources.Tables.Remove(table.TableName);
            sources.Tables.Add(table);
        }

        /// <summary>
        /// Maps the orientation combo to an override: index 1 portrait gives false, index 2
        /// landscape gives true, index 0 or anything else gives null so the template's orientation
        /// stays.
        /// </summary>
        private bool? GetLandscapeMode()
        {
            if (cboOrientation.SelectedIndex == 1)
                return false;
            if (cboOrientation.SelectedIndex == 2)
                return true;
            return null;
        }

        /// <summary>
        /// Orientation is applied first because the size branches read page.Landscape to choose
        /// width and height. A5 with landscape true becomes 210 by 148 mm; A4 with null keeps the
        /// template orientation, for example 210 by 297 mm in portrait. Any other paperSize,
        /// including -1, leaves the paper size as loaded and changes only the orientation.
        /// </summary>
        internal static void ApplyPageSettings(ReportPage page, int paperSize, bool? landscape)
        {
            if (landscape.HasValue)
                page.Landscape = landscape.Value;
            if (paperSize == 9)
            {
                page.RawPaperSize = 9;
                page.PaperWidth = page.Landscape ? 297f : 210f;
                page.PaperHeight = page.Landscape ? 210f : 297f;
            }
            else if (paperSize == 11)
            {
                page.RawPaperSize = 11;
                page.PaperWidth = page.Landscape ? 210f : 148f;
                page.PaperHeight = page.Landscape ? 148f : 210f;
            }
        }

        /// <summary>
        /// Get paper size constant for FastReport: 9 = A4, 11 = A5, -1 = Default
        /// </summary>
        private int GetPaperSize()
        {
            // Compares the combo text, so "Mặc định" or any other text returns -1.
            string size = cboPaperSize.Text;
            if ("A4".Equals(size))
                return 9;
            if ("A5".Equals(size))
                return 11;
            return -1;
        }

        /// <summary>
        /// Load danh sách báo cáo - tự động tạo mới nếu chưa có trong database
        /// </summary>
        private void LoadReportItems()
        {
            // Lấy danh sách từ database
            var reportItems = PrineVo.ReportUtils.GetReportItems(Meta.LoaiBaoCao);
            // A null list and an empty list both count as having no templates.
            bool hasItems = reportItems != null && reportItems.Count > 0;
            
            // Nếu chưa có trong database, thử load file và tự động tạo mới
            if (!hasItems)
            {
                // When the template file exists but no database entry does, a new entry is saved
                // with STT 0, the file name as Code and the title as Name, and the list returned
                // by SaveReportItem is bound instead.
                if (ReportFiles.IsReportExists(Meta))
                {
                    // File tồn tại nhưng chưa có trong database - tự động tạo mới
                    var newItem = new ReportItem
                    {
                        Code = Meta.FileName,  // Tên file
                        Name = Meta.Title,     // Tên hiển thị
                        LoaiBaoCao = Meta.LoaiBaoCao,
                        STT = 0
                    };
                    reportItems = PrineVo.ReportUtils.SaveReportItem(newItem);
                    hasItems = true;
                }
            }

            // Hiển thị cảnh báo nếu vẫn không có
            if (!hasItems)
            {
                // Only warns: the combo is still bound, possibly to an empty or null list, and
                // RefreshPreviewAsync then shows its "no template" message.
                Msg.Warning("Chưa thiết lập tập tin báo cáo, vui lòng kiểm tra lại");
            }
            
            // ValueMember is Code, so SelectedValue elsewhere is the template code passed to
            // ReportFiles.GetReportFile, the designer and SetDefaultReport.
            cboDSReport.DisplayMember = "Name";
            cboDSReport.ValueMember = "Code";
            cboDSReport.DataSource = reportItems;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            Export(true);
        }
        /// <summary>
        /// async void. Picks a file first, captures the voucher IDs, user, report ID and template
        /// file before any await so a later close or selection change cannot alter the audit
        /// record, then writes the file, saves the audit on a background task, opens the file, and
        /// optionally closes the window.
        /// </summary>
        private async void Export(bool toExcel = true)
        {
            if (!(cboDSReport.SelectedItem is ReportItem item))
                return;

            string fileName;
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = toExcel ? "Excel|*.xlsx" : "Pdf|*.pdf";
                dialog.FileName = cboDSReport.Text;
                // Cancelling the dialog ends the export before any report work.
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                fileName = dialog.FileName;
            }

            string id1 = ID1, id2 = ID2, loaiCT = LoaiCT;
            string user = CurrentUser.User, employee = CurrentUser.EmpID;
            long reportID = item.ID;
            string reportFile = ReportFiles.GetReportFile(item.Code);
            bool closeAfter = togCloseAfterPrint.Checked;
            try
            {
                // Reuses the report the preview already built, building the preview first if there
                // is none.
                FastReport.Report report = await GetPreparedReportAsync();
                if (report == null)
                    throw new InvalidOperationException("Không thể chuẩn bị báo cáo để xuất.");

                // FileMode.Create overwrites a file that already exists at the chosen path.
                using (var stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                {
                    if (toExcel)
                    {
                        using (var exporter = new FastReport.Export.OoXML.Excel2007Export())
                            report.Export(exporter, stream);
                    }
                    else
                    {
                        using (var exporter = new FastReport.Export.Pdf.PDFExport())
                            report.Export(exporter, stream);
                    }
                }
            }
            catch (Exception exception)
            {
                Msg.Warning("Lỗi xuất báo cáo", exception);
                // A failed export stops here, so no audit is saved and no file is opened.
                return;
            }

            try
            {
                // Audit failures are logged and shown, but the file has been written and is still
                // opened.
                await System.Threading.Tasks.Task.Run(() =>
                    ReportAudits.SaveExport(id1, id2, loaiCT, reportID,
                        reportFile, toExcel ? ReportOutputMode.Excel : ReportOutputMode.Pdf, user, employee));
            }
            catch (Exception exception)
            {
                log.Error("Save export audit failed: {0}", exception);
                Msg.Warning("Đã xuất file nhưng không ghi được lịch sử xuất.", exception);
            }

            // A failure to open the exported file only warns; the file stays on disk.
            try { Process.Start(fileName); }
            catch (Exception exception)
            {
                Msg.Warning("Đã xuất file nhưng không thể mở file.", exception);
            }
            // Closing happens after the file has been opened, and only if the toggle was on at
            // click time and the form still exists.
            if (closeAfter && !IsDisposed && !Disposing) Close();
        }

        /// <summary>
        /// Runs before child controls see the key because KeyPreview is set. Escape closes, F9
        /// prints and is swallowed, and Enter prints except when focus is inside the preview, where
        /// Enter keeps its normal meaning.
        /// </summary>
        private void frmReport_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyCode == Keys.F9)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                btnPrint.PerformClick();
            }
            else if (e.KeyCode == Keys.Return)
            {
                if (rptPreview.ContainsFocus)
                    return;
                btnPrint.PerformClick();
            }
        }

        private async void btnPreview_Click(object sender, EventArgs e)
        {
            await RefreshPreviewAsync();
        }

        /// <summary>
        /// Not async itself, so exceptions thrown before hand-off are caught here and turned into a
        /// preview message and a false result; after hand-off the Task comes from
        /// rptPreview.ShowReportAsync. BeforePrint runs first, so the snapshot includes fresh
        /// company tables and LanIn.
        /// </summary>
        private Task<bool> RefreshPreviewAsync()
        {
            DataSet preparedSources = null;
            try
            {
                // Luôn tạo dataset/snapshot mới – không render trực tiếp Meta.Sources,
                // vì request hiện tại vẫn là context duy nhất của Designer/Export/Print.
                BeforePrint();

                // Checked after BeforePrint, so company tables are refreshed even when no template
                // is chosen.
                if (cboDSReport.SelectedValue == null)
                {
                    rptPreview.ShowMessage("Chưa thiết lập mẫu in cho báo cáo này.");
                    return Task.FromResult(false);
                }

                string reportFile = ReportFiles.GetReportFile(cboDSReport.SelectedValue?.ToString() ?? "");

                // Chụp các thiết lập xem dưới dạng giá trị để request đang render
                // không còn phụ thuộc vào trạng thái control trên UI thread.
                int pageSize = GetPaperSize();
                bool? landscapeMode = GetLandscapeMode();
                string printerName = cboMayIn.Text;
                // The snapshot is given to the preview together with the builder; this method
                // disposes it only when an exception occurs before the hand-off.
                preparedSources = CreatePrintSnapshot();
                DataSet data = preparedSources;
                return rptPreview.ShowReportAsync(
                    () => BuildPreviewReport(reportFile, data, pageSize, landscapeMode, printerName),
                    data);
            }
            catch (Exception ex)
            {
                preparedSources?.Dispose();
                log.Error("Show report {0}", ex);
                rptPreview.ShowMessage("Không thể xem trước báo cáo: " + ex.Message);
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Chỉ đọc dữ liệu bắt đầu render; thao tác UI chạy lại qua report context.
        /// </summary>
        private static Report BuildPreviewReport(string reportFile, DataSet sources,
            int pageSize, bool? landscapeMode, string printerName)
        {
            var report = new Report();
            try
            {
                report.Load(reportFile);
                ReportProcessor.LoadDll(report);
                report.RegisterData(sources);

                foreach (var pageItem in report.Pages)
                {
                    if (pageItem is ReportPage page)
                        ApplyPageSettings(page, pageSize, landscapeMode);
                }

                PrintSettings printSettings = new PrintSettings();
                printSettings.Printer = printerName;
                // The raw paper size goes to the print settings only for A4 (9) or A5 (11); -1
                // leaves the printer's default.
                if (pageSize >= 0)
                    printSettings.PrintOnSheetRawPaperSize = pageSize;
                printSettings.Duplex = System.Drawing.Printing.Duplex.Default;
                printSettings.ShowDialog = false;

                // Assign copies the local settings into the report's own PrintSettings.
                report.PrintSettings.Assign(printSettings);
                return report;
            }
            catch
            {
                report.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Lấy report đã chuẩn bị xong. Nếu control được tạo ngoài design-time chưa kịp
        /// xem preview ban đầu, tạo snapshot/preview tại click hiện tại rồi chờ lại context.
        /// </summary>
        private async Task<Report> GetPreparedReportAsync()
        {
            // The preview's current report is awaited first, so a finished preview is reused
            // without rendering again.
            Report report = await rptPreview.GetReportAsync();
            // Rebuilds the preview only once; a second null result goes back to the caller, which
            // shows its own warning.
            if (report == null && !IsDisposed && !Disposing)
            {
                await RefreshPreviewAsync();
                // Nếu báo cáo rỗng/lỗi, GetReportAsync trả về null và caller báo lỗi một lần.
                report = await rptPreview.GetReportAsync();
            }
            return report;
        }

        /// <summary>
        /// A retry from the preview control runs the normal preview button path.
        /// </summary>
        private void rptPreview_RetryRequested(object sender, EventArgs e)
        {
            btnPreview.PerformClick();
        }

        /// <summary>
        /// Set on any zoom change; the zoom is saved once when the window closes instead of on each
        /// change.
        /// </summary>
        private bool previewZoomChanged;
        private void rptPreview_ZoomModeChanged(object sender, EventArgs e)
        {
            previewZoomChanged = true;
        }

        /// <summary>
        /// Saves the zoom before the base close logic; a save failure is only logged, and
        /// base.OnFormClosed runs either way.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (previewZoomChanged)
            {
                previewZoomChanged = false;
                try
                {
                    PrinterSetting.SavePreviewZoom(rptPreview.ZoomMode);
                }
                catch (Exception ex) { log.Warn("Save preview zoom failed: {0}", ex.Message); }
            }
            base.OnFormClosed(e);
        }

        /// <summary>
        /// A branch change re-renders so the company table follows the new branch, except while
        /// setup is filling the combo.
        /// </summary>
        private void cboChiNhanh_aaItemChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            btnPreview.PerformClick();
        }

        /// <summary>
        /// Only switching the toggle on saves anything: the selected printer together with the
        /// current copy count and close option. Switching it off changes no saved setting.
        /// </summary>
        private void togSetPrinterDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            if (togSetPrinterDefault.Checked)
            {
                // The combo is bound to printer name strings, so SelectedValue is the name; no
                // selection saves an empty name.
                string printerName = cboMayIn.SelectedValue?.ToString() ?? "";
                PrinterSetting.SavePrinter(printerName, (int)numSoLanIn.Value, togCloseAfterPrint.Checked);
                Msg.Info("Đã thiết lập máy in [" + printerName + "] làm máy in mặc định.");
            }
        }

        /// <summary>
        /// Saves both the copy count and the close option, since SaveOptions takes both.
        /// </summary>
        private void togCloseAfterPrint_CheckedChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            PrinterSetting.SaveOptions((int)numSoLanIn.Value, togCloseAfterPrint.Checked);
            Msg.Info("Đã thiết lập " + togCloseAfterPrint.Text);
        }

        /// <summary>
        /// Same save as the close toggle, fired when the copy count changes after setup.
        /// </summary>
        private void numSoLanIn_ValueChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            PrinterSetting.SaveOptions((int)numSoLanIn.Value, togCloseAfterPrint.Checked);
            Msg.Info("Đã thiết lập " + lblSoLanIn.Text);
        }

        private void btnExportPdf_Click(object sender, EventArgs e)
        {
            Export(false);
        }

        /// <summary>
        /// A template change re-renders the preview, except while LoadReportItems binds the list.
        /// </summary>
        private void cboDSReport_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            btnPreview.PerformClick();
        }

        /// <summary>
        /// After the settings dialog is confirmed, setEmail runs again so FastReport's email config
        /// gets the new sender account.
        /// </summary>
        private void btnEmailSetting_Click(object sender, EventArgs e)
        {
            using (var frmSetting = new S00F_ThietLapEmail())
            {
                if (frmSetting.ShowDialog(this) == DialogResult.OK)
                {
                    setEmail();
                }
            }
        }

        /// <summary>
        /// async void. Renders the prepared report to PDF in memory on the UI thread, then passes
        /// the bytes, the template name as subject and the typed address to SendMessage. The
        /// "sending" message appears before the background send has finished.
        /// </summary>
        private async void btnSenEmail_Click(object sender, EventArgs e)
        {
            FastReport.Report report = await GetPreparedReportAsync();
            if (report == null)
            {
                Msg.Warning("Không thể chuẩn bị báo cáo để gửi email.");
                return;
            }

            var subject = cboDSReport.Text;
            var address = txtEmailNhan.Text;
            byte[] pdfData;
            try
            {
                using (var pdf = new System.IO.MemoryStream())
                {
                    using (var exporter = new FastReport.Export.Pdf.PDFExport())
                        report.Export(exporter, pdf);
                    // ToArray copies the bytes out, so they stay valid after the stream is
                    // disposed and while the background send runs.
                    pdfData = pdf.ToArray();
                }
            }
            catch (Exception exception)
            {
                Msg.Warning("Không thể tạo file PDF để gửi email.", exception);
                return;
            }

            SendMessage(pdfData, subject, address);
            Msg.Info("Email đang được gửi.");
        }

        /// <summary>
        /// async void. Writes the prepared report as a PDF into the temp folder under a name built
        /// from the voucher data, then starts sl.exe from the Zalo install folder, hidden, with the
        /// Zalo executable and the PDF path as arguments.
        /// </summary>
        private async void btnSendZalo_Click(object sender, EventArgs e)
        {
            FastReport.Report report = await GetPreparedReportAsync();
            if (report == null)
            {
                Msg.Warning("Không thể chuẩn bị báo cáo để gửi Zalo.");
                return;
            }

            // With the invoice-number option on, the number comes from dtInfo when it exists.
            // Otherwise a voucher form uses ID2, and when both dtInfo and Info exist, Info wins.
            string name = "";
            if (ThamSoHeThong.SendZaloTheoSoHoaDon)
            {
                if (Meta.Sources.Tables.Contains("dtInfo"))
                    name = CoreCols.GetString("SoHoaDon", Meta.Sources.Tables["dtInfo"].Rows[0]);
            }
            else if (!StringUtils.IsNullOrEmpty(ID1))
            {
                if(Meta.Sources.Tables.Contains("dtInfo"))
                    name = CoreCols.GetString(Cols.ID2, Meta.Sources.Tables["dtInfo"].Rows[0]);
                if (Meta.Sources.Tables.Contains("Info"))
                    name = CoreCols.GetString(Cols.ID2, Meta.Sources.Tables["Info"].Rows[0]);
            }
            // With no number found, the name is the template text plus "_" and a yyMMddhhmmss
            // timestamp.
            if (string.IsNullOrEmpty(name))
                name = cboDSReport.Text + "_" + DateTime.Now.ToString("yyMMddhhmmss");
            // A character a file name cannot hold (a slash in a voucher number) becomes '_'.
            foreach (char c in System.IO.Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');

            // FileMode.Create overwrites an earlier PDF with the same name, for example when the
            // same voucher is sent twice.
            string fileName = System.IO.Path.Combine(TypeLoader.TempDir, name + ".pdf");
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
            {
                FastReport.Export.Pdf.PDFExport exporter = new FastReport.Export.Pdf.PDFExport();
                report.Export(exporter, fs);
            }
            string fileZaloExe = UserSetting.GetFileZalo();
            // sl.exe is looked for in the same folder as the Zalo executable returned by
            // UserSetting.GetFileZalo.
            string fileZaloSlExe = System.IO.Path.Combine(new System.IO.FileInfo(fileZaloExe).Directory.FullName, "sl.exe");
            string AGRUMENTS = "\" % 1\" \"" + fileZaloExe + "\" \"" + fileName + "\" --si-timeout 1000";

            try
            {
                Process p = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.FileName = fileZaloSlExe;
                info.Arguments = AGRUMENTS;
                p.StartInfo = info;
                // The process is started and not waited for; only a failure to start it is
                // reported.
                p.Start();
            }
            catch (Exception ex)
            {
                Msg.Warning("Gửi Zalo thất bại: " + ex.Message);
            }
        }

        /// <summary>
        /// A paper size change re-renders the preview with the new size, except during setup.
        /// </summary>
        private void cboPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            btnPreview.PerformClick();
        }

        /// <summary>
        /// An orientation change re-renders the preview, except during setup.
        /// </summary>
        private void cboOrientation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (loading)
                return;
            btnPreview.PerformClick();
        }

        /// <summary>
        /// BeforePrint runs first so the designer sees current company data and LanIn; the designer
        /// gets the live Meta.Sources rather than a snapshot, and this window closes right after it
        /// opens.
        /// </summary>
        private void tlsSuaMauIn_Click(object sender, EventArgs e)
        {
            BeforePrint();
            string selectedValue = cboDSReport.SelectedValue?.ToString() ?? "";
            ReportProcessor.ShowReportDesigner(selectedValue, Meta.Sources);
            Close();
        }

        /// <summary>
        /// No selected template does nothing; otherwise the selected ReportItem is handed to
        /// ReportFiles.UploadMauIn.
        /// </summary>
        private void tlsUploadMauIn_Click(object sender, EventArgs e)
        {
            if (!(cboDSReport.SelectedItem is ReportItem item))
                return;
            ReportFiles.UploadMauIn(item);
        }

        /// <summary>
        /// Opens the template menu just below the button's bottom edge.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            if (ctmMore != null)
            {
                ctmMore.Show(btnMore, 0, btnMore.Height);
            }
        }

        /// <summary>
        /// Stores the selected template code as the default for this report type; with nothing
        /// selected it does nothing.
        /// </summary>
        private void tlsDefaultTemplate_Click(object sender, EventArgs e)
        {
            if (cboDSReport.SelectedValue == null)
                return;
            string file = cboDSReport.SelectedValue.ToString();
            string loaiBaoCao = Meta.LoaiBaoCao;
            PrineVo.ReportUtils.SetDefaultReport(file, loaiBaoCao);
            Msg.Info("Đã đặt [" + cboDSReport.Text + "] làm mẫu in mặc định.");
        }

        /// <summary>
        /// The dialog starts from the current layout, close option and zoom. Layout is reapplied
        /// only when it changed. Assigning togCloseAfterPrint.Checked runs its CheckedChanged
        /// handler when the event fires, which saves the option, and the zoom change marks it for
        /// saving on close.
        /// </summary>
        private void btnThietLap_Click(object sender, EventArgs e)
        {
            using (var frmSetting = new S00F_ThietLapBaoCao(CurrentLayoutMode, togCloseAfterPrint.Checked, rptPreview.ZoomMode))
            {
                if (frmSetting.ShowDialog(this) == DialogResult.OK)
                {
                    if (frmSetting.SelectedLayoutMode != CurrentLayoutMode)
                    {
                        ApplyLayoutMode(frmSetting.SelectedLayoutMode);
                    }
                    togCloseAfterPrint.Checked = frmSetting.CloseAfterPrint;
                    rptPreview.ZoomMode = frmSetting.PreviewZoom;
                }
            }
        }

        /// <summary>
        /// Applied on every layout switch so the print button follows the theme color; an empty,
        /// transparent or black theme color falls back to a fixed color, and the hover color is a
        /// slightly darker shade from ControlPaint.Dark.
        /// </summary>
        private void ApplyPrintButtonStyle()
        {
            Color primaryColor = FlatGlobalLayout.PrimaryColor;
            if (primaryColor.IsEmpty || primaryColor == System.Drawing.Color.Transparent || primaryColor == Color.Black)
                primaryColor = Color.FromArgb(0, 174, 219);

            btnPrint.BackColor = primaryColor;
            btnPrint.ForeColor = Color.White;
            btnPrint.IconColor = Color.White;
            btnPrint.FlatStyle = FlatStyle.Flat;
            btnPrint.FlatAppearance.BorderSize = 0;
            btnPrint.FlatAppearance.BorderColor = primaryColor;
            btnPrint.FlatAppearance.MouseOverBackColor = ControlPaint.Dark(primaryColor, 0.05f);
            btnPrint.Cursor = Cursors.Hand;
            btnPrint.Font = PrintButtonFont;
            btnPrint.TextAlign = ContentAlignment.MiddleCenter;
            btnPrint.ImageAlign = ContentAlignment.MiddleCenter;
            btnPrint.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnPrint.Padding = Padding.Empty;
        }

        /// <summary>
        /// Both panels suspend layout so the many Location and Size writes are laid out once when
        /// layout resumes; the finally resumes even if a step throws. When the branch combo is
        /// hidden its slot is skipped, and in the top layout the template and printer combos widen
        /// to use the room (180 to 210 and 150 to 180 pixels).
        /// </summary>
        public void ApplyLayoutMode(ReportLayoutMode mode)
        {
            CurrentLayoutMode = mode;
            pnlMainContainer.SuspendLayout();
            pnlControls.SuspendLayout();
            try
            {
                ApplyPrintButtonStyle();
                bool hasCompany = cboChiNhanh.Visible;

            if (mode == ReportLayoutMode.TopBottom)
            {
                // BỐ CỤC TRÊN - DƯỚI: Thanh công cụ nằm ở trên cùng
                pnlControls.Dock = DockStyle.Top;
                // Two rows fit in 82 pixels: the first row's controls sit near y 7 and the second
                // row's near y 43. The splitter is hidden because the panel is docked to the top.
                pnlControls.Height = 82; // Chiều cao vừa đủ cho bố cục 2 dòng
                splSplitter.Visible = false;

                // curX moves left to right, one column group at a time, each followed by a 14
                // pixel gap.
                int curX = 10;

                if (hasCompany)
                {
                    cboChiNhanh.Location = new Point(curX, 7);
                    cboChiNhanh.Size = new Size(140, 26);
                    curX += 148;
                }

                label3.Text = "Mẫu in:";
                label3.Location = new Point(curX, 11);
                label3.AutoSize = true;
                // The combo starts 4 pixels after the label's preferred width, so a longer label
                // text pushes it right.
                int cboDSReportX = curX + label3.PreferredWidth + 4;

                cboDSReport.Location = new Point(cboDSReportX, 7);
                cboDSReport.Size = new Size(hasCompany ? 180 : 210, 25);

                btnMore.Location = new Point(cboDSReportX + cboDSReport.Width + 4, 7);
                btnMore.Size = new Size(28, 25);

                btnPreview.Location = new Point(cboDSReportX, 43);
                btnPreview.Size = new Size(110, 28);
                btnPreview.Text = "Xem in";

                // Group width runs from the group start to the right edge of the 28 pixel more
                // button: with no branch and cboDSReportX at 60, width is 60 + 210 + 4 + 28 - 10 =
                // 292, and the next group starts at 10 + 292 + 14 = 316.
                int groupWidth = cboDSReportX + cboDSReport.Width + 4 + 28 - curX;
                curX += groupWidth + 14;

                label2.Text = "Máy in:";
                label2.Location = new Point(curX, 11);
                label2.AutoSize = true;
                int cboMayInX = curX + label2.PreferredWidth + 4;

                cboMayIn.Location = new Point(cboMayInX, 7);
                cboMayIn.Size = new Size(hasCompany ? 150 : 180, 25);

                togSetPrinterDefault.Location = new Point(cboMayInX + cboMayIn.Width + 6, 9);
                togSetPrinterDefault.Size = new Size(38, 22);
                lblSetPrinterDefault.Text = "Mặc định";
                lblSetPrinterDefault.Location = new Point(togSetPrinterDefault.Right + 4, 11);
                lblSetPrinterDefault.AutoSize = true;

                btnPrint.Location = new Point(cboMayInX, 43);
                btnPrint.Size = new Size(145, 29);

                togCloseAfterPrint.Location = new Point(btnPrint.Right + 8, 46);
                togCloseAfterPrint.Size = new Size(38, 22);
                lblCloseAfterPrint.Text = "Đóng sau in";
                lblCloseAfterPrint.Location = new Point(togCloseAfterPrint.Right + 4, 48);
                lblCloseAfterPrint.AutoSize = true;

                // The printer group ends at whichever label reaches farther right, the default
                // label on row one or the close-after-print label on row two.
                int group2Width = Math.Max(lblSetPrinterDefault.Right, lblCloseAfterPrint.Right) - curX;
                curX += group2Width + 14;

                // numX is kept so the paper size label on row two lines up with the copies label
                // on row one.
                int numX = curX;
                lblSoLanIn.Text = "Số bản:";
                lblSoLanIn.Location = new Point(numX, 11);
                lblSoLanIn.AutoSize = true;

                numSoLanIn.Location = new Point(numX + lblSoLanIn.PreferredWidth + 4, 8);
                numSoLanIn.Size = new Size(44, 22);

                lblPagePrint.Text = "Trang:";
                lblPagePrint.Location = new Point(numSoLanIn.Right + 8, 11);
                lblPagePrint.AutoSize = true;

                txtPagePrint.Location = new Point(lblPagePrint.Right + 4, 8);
                txtPagePrint.Size = new Size(50, 22);

                label4.Text = "Khổ:";
                label4.Location = new Point(numX, 48);
                label4.AutoSize = true;

                cboPaperSize.Location = new Point(numX + label4.PreferredWidth + 4, 44);
                cboPaperSize.Size = new Size(76, 25);

                lblOrientation.Text = "Hướng:";
                lblOrientation.Location = new Point(cboPaperSize.Right + 8, 48);
                lblOrientation.AutoSize = true;

                cboOrientation.Location = new Point(lblOrientation.Right + 4, 44);
                cboOrientation.Size = new Size(86, 25);

                // The options group ends at whichever is farther right, the page box on row one or
                // the orientation combo on row two.
                int group3Width = Math.Max(txtPagePrint.Right, cboOrientation.Right) - numX;
                curX += group3Width + 14;

                int exportX = curX;
                btnExportPdf.Location = new Point(exportX, 7);
                btnExportPdf.Size = new Size(100, 28);

                btnExport.Location = new Point(exportX, 43);
                btnExport.Size = new Size(100, 28);

                // 114 is the 100 pixel export button width plus the 14 pixel gap.
                curX += 114;

                int emailX = curX;
                txtEmailNhan.Label = "Email nhận";
                txtEmailNhan.LabelHorizontal = false;
                txtEmailNhan.aaLabelWidth = 75;
                txtEmailNhan.Location = new Point(emailX, 7);
                txtEmailNhan.Size = new Size(210, 28);

                btnEmailSetting.Location = new Point(txtEmailNhan.Right + 4, 7);
                btnEmailSetting.Size = new Size(28, 28);

                btnSenEmail.Location = new Point(emailX, 43);
                btnSenEmail.Size = new Size(100, 28);

                btnSendZalo.Location = new Point(btnSenEmail.Right + 6, 43);
                btnSendZalo.Size = new Size(96, 28);
            }
            else
            {
                // BỐ CỤC TRÁI - PHẢI: Thanh công cụ nằm ở cột dọc bên trái
                pnlControls.Dock = DockStyle.Left;
                // A fixed 306 pixel column with a visible splitter so the user can resize it; curY
                // grows by each row's height plus spacing.
                pnlControls.Width = 306;
                splSplitter.Dock = DockStyle.Left;
                splSplitter.Visible = true;

                int curY = 8;

                if (hasCompany)
                {
                    cboChiNhanh.Location = new Point(10, curY);
                    cboChiNhanh.Size = new Size(286, 26);
                    // Rows start 32 pixels lower when the branch combo takes the first row.
                    curY += 32;
                }

                label3.Text = "Mẫu in:";
                label3.Location = new Point(10, curY);
                label3.AutoSize = true;
                curY += 18;

                cboDSReport.Location = new Point(10, curY);
                cboDSReport.Size = new Size(250, 25);
                btnMore.Location = new Point(264, curY);
                btnMore.Size = new Size(32, 25);
                curY += 31;

                btnPreview.Location = new Point(10, curY);
                btnPreview.Size = new Size(110, 30);
                btnPreview.Text = "Xem in";
                curY += 36;

                label2.Text = "Máy in:";
                label2.Location = new Point(10, curY);
                label2.AutoSize = true;
                curY += 18;

                cboMayIn.Location = new Point(10, curY);
                cboMayIn.Size = new Size(286, 25);
                curY += 30;

                togSetPrinterDefault.Location = new Point(10, curY);
                togSetPrinterDefault.Size = new Size(38, 22);
                lblSetPrinterDefault.Text = "Đặt máy in mặc định";
                lblSetPrinterDefault.Location = new Point(54, curY + 3);
                lblSetPrinterDefault.AutoSize = true;
                curY += 28;

                btnPrint.Location = new Point(10, curY);
                btnPrint.Size = new Size(286, 36);
                curY += 44;

                lblSoLanIn.Text = "Số bản:";
                lblSoLanIn.Location = new Point(10, curY + 3);
                lblSoLanIn.AutoSize = true;

                numSoLanIn.Location = new Point(62, curY);
                numSoLanIn.Size = new Size(50, 23);

                lblPagePrint.Text = "Trang:";
                lblPagePrint.Location = new Point(125, curY + 3);
                lblPagePrint.AutoSize = true;

                txtPagePrint.Location = new Point(170, curY);
                txtPagePrint.Size = new Size(70, 23);
                curY += 30;

                label4.Text = "Khổ in:";
                label4.Location = new Point(10, curY);
                label4.AutoSize = true;

                cboPaperSize.Location = new Point(10, curY + 18);
                cboPaperSize.Size = new Size(138, 25);

                lblOrientation.Text = "Hướng in:";
                lblOrientation.Location = new Point(158, curY);
                lblOrientation.AutoSize = true;

                cboOrientation.Location = new Point(158, curY + 18);
                cboOrientation.Size = new Size(138, 25);
                curY += 48;

                togCloseAfterPrint.Location = new Point(10, curY);
                togCloseAfterPrint.Size = new Size(38, 22);
                lblCloseAfterPrint.Text = "Đóng cửa sổ sau khi in";
                lblCloseAfterPrint.Location = new Point(54, curY + 3);
                lblCloseAfterPrint.AutoSize = true;
                curY += 32;

                btnExportPdf.Location = new Point(10, curY);
                btnExportPdf.Size = new Size(138, 30);
                btnExport.Location = new Point(158, curY);
                btnExport.Size = new Size(138, 30);
                curY += 38;

                txtEmailNhan.Label = "Email nhận";
                txtEmailNhan.LabelHorizontal = true;
                txtEmailNhan.LabelHeight = 18;
                txtEmailNhan.Location = new Point(10, curY);
                txtEmailNhan.Size = new Size(250, 46);

                btnEmailSetting.Location = new Point(264, curY + 18);
                btnEmailSetting.Size = new Size(32, 28);
                curY += 52;

                btnSenEmail.Location = new Point(10, curY);
                btnSenEmail.Size = new Size(138, 30);
                btnSendZalo.Location = new Point(158, curY);
                btnSendZalo.Size = new Size(138, 30);
            }

            // BringToFront makes the preview the last docked control, so its Fill dock takes the
            // space left after the panel and splitter have docked.
            rptPreview.Dock = DockStyle.Fill;
            rptPreview.BringToFront();
            }
            finally
            {
                pnlControls.ResumeLayout(true);
                pnlMainContainer.ResumeLayout(true);
            }
        }

        /// <summary>
        /// components owns the tooltip and context menu created with it, so disposing it releases
        /// them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and wires the controls; positions set here are overwritten by ApplyLayoutMode
        /// during setup. Item order matters: cboOrientation's default, portrait and landscape items
        /// match indexes 0, 1 and 2 in GetLandscapeMode, cboPaperSize's texts are compared in
        /// GetPaperSize, numSoLanIn allows 1 to 999 copies, and KeyPreview lets frmReport_KeyDown
        /// handle keys first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip1 = new ToolTip(this.components);
            this.btnMore = new NormalButton();
            this.ctmMore = new FlatContextMenuStrip(this.components);
            this.tlsDefaultTemplate = new IconMenuItem();
            this.tlsSuaMauIn = new IconMenuItem();
            this.tlsUploadMauIn = new IconMenuItem();
            this.lblPagePrint = new Label();
            this.txtPagePrint = new TextBox();
            this.btnClose = new SecondaryButton();
            this.btnThietLap = new SecondaryButton();
            this.tlsThietLap = new IconMenuItem();
            this.pnlMainContainer = new Panel();
            this.rptPreview = new SydaraReportPreview();
            this.splSplitter = new Splitter();
            this.pnlControls = new Panel();
            this.cboChiNhanh = new SydaraComboBox();
            this.label3 = new Label();
            this.cboDSReport = new MetroComboBox();
            this.btnPreview = new NormalButton();
            this.label2 = new Label();
            this.cboMayIn = new MetroComboBox();
            this.togSetPrinterDefault = new Toggle();
            this.lblSetPrinterDefault = new Label();
            this.btnPrint = new FlatButton();
            this.lblSoLanIn = new Label();
            this.numSoLanIn = new NumericUpDown();
            this.label4 = new Label();
            this.cboPaperSize = new MetroComboBox();
            this.lblOrientation = new Label();
            this.cboOrientation = new MetroComboBox();
            this.togCloseAfterPrint = new Toggle();
            this.lblCloseAfterPrint = new Label();
            this.btnExportPdf = new NormalButton();
            this.btnExport = new NormalButton();
            this.txtEmailNhan = new TextEditor();
            this.btnSenEmail = new NormalButton();
            this.btnSendZalo = new NormalButton();
            this.btnEmailSetting = new NormalButton();
            this.ctmMore.SuspendLayout();
            this.pnlMainContainer.SuspendLayout();
            this.pnlControls.SuspendLayout();
            ((ISupportInitialize)(this.numSoLanIn)).BeginInit();
            this.SuspendLayout();
            // 
            // btnMore
            // 
            this.btnMore.BackColor = Color.White;
            this.btnMore.BorderColor = Color.DarkGray;
            this.btnMore.BorderRadius = 4;
            this.btnMore.BorderSize = 1;
            this.btnMore.ContextMenuStrip = this.ctmMore;
            this.btnMore.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnMore.FlatStyle = FlatStyle.Flat;
            this.btnMore.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnMore.ForeColor = SystemColors.ActiveCaptionText;
            this.btnMore.IconChar = IconChar.Cog;
            this.btnMore.IconFont = IconFont.Auto;
            this.btnMore.IconSize = 16;
            this.btnMore.Kind = ButtonKind.None;
            this.btnMore.Location = new Point(264, 56);
            this.btnMore.Name = "btnMore";
            this.btnMore.Padding = new Padding(1);
            this.btnMore.Size = new Size(32, 25);
            this.btnMore.TabIndex = 3;
            this.btnMore.TextAlign = ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnMore, "Thiết lập mẫu in (Đặt mặc định, Sửa, Tải lên)");
            this.btnMore.UseThemeColor = true;
            this.btnMore.UseVisualStyleBackColor = false;
            this.btnMore.Click += new EventHandler(this.btnMore_Click);
            // 
            // ctmMore
            // 
            this.ctmMore.FlatMenuButtonOwner = false;
            this.ctmMore.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ctmMore.UseCustomStyle = false;
            this.ctmMore.Items.AddRange(new ToolStripItem[] {
            this.tlsDefaultTemplate,
            this.tlsSuaMauIn,
            this.tlsUploadMauIn,
            this.tlsThietLap});
            this.ctmMore.Name = "ctmMore";
            this.ctmMore.Size = new Size(222, 92);
            // 
            // tlsDefaultTemplate
            // 
            this.tlsDefaultTemplate.IconChar = IconChar.Star;
            this.tlsDefaultTemplate.IconColor = Color.DarkOrange;
            this.tlsDefaultTemplate.IconFont = IconFont.Auto;
            this.tlsDefaultTemplate.Name = "tlsDefaultTemplate";
            this.tlsDefaultTemplate.Size = new Size(221, 22);
            this.tlsDefaultTemplate.Text = "Đặt làm mẫu in mặc định";
            this.tlsDefaultTemplate.Click += new EventHandler(this.tlsDefaultTemplate_Click);
            // 
            // tlsSuaMauIn
            // 
            this.tlsSuaMauIn.IconChar = IconChar.Pen;
            this.tlsSuaMauIn.IconColor = Color.FromArgb(0, 174, 219);
            this.tlsSuaMauIn.IconFont = IconFont.Auto;
            this.tlsSuaMauIn.Name = "tlsSuaMauIn";
            this.tlsSuaMauIn.Size = new Size(221, 22);
            this.tlsSuaMauIn.Text = "Sửa mẫu in (Designer)";
            this.tlsSuaMauIn.Click += new EventHandler(this.tlsSuaMauIn_Click);
            // 
            // tlsUploadMauIn
            // 
            this.tlsUploadMauIn.IconChar = IconChar.Upload;
            this.tlsUploadMauIn.IconColor = Color.FromArgb(40, 167, 69);
            this.tlsUploadMauIn.IconFont = IconFont.Auto;
            this.tlsUploadMauIn.Name = "tlsUploadMauIn";
            this.tlsUploadMauIn.Size = new Size(221, 22);
            this.tlsUploadMauIn.Text = "Tải lên mẫu in (Upload)";
            this.tlsUploadMauIn.Click += new EventHandler(this.tlsUploadMauIn_Click);
            // 
            // tlsThietLap
            // 
            this.tlsThietLap.IconChar = IconChar.Sliders;
            this.tlsThietLap.IconColor = Color.FromArgb(0, 174, 219);
            this.tlsThietLap.IconFont = IconFont.Auto;
            this.tlsThietLap.Name = "tlsThietLap";
            this.tlsThietLap.Size = new Size(221, 22);
            this.tlsThietLap.Text = "Thiết lập xem báo cáo...";
            this.tlsThietLap.Click += new EventHandler(this.btnThietLap_Click);
            // 
            // lblPagePrint
            // 
            this.lblPagePrint.AutoSize = true;
            this.lblPagePrint.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblPagePrint.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblPagePrint.Location = new Point(125, 248);
            this.lblPagePrint.Name = "lblPagePrint";
            this.lblPagePrint.Size = new Size(40, 15);
            this.lblPagePrint.TabIndex = 12;
            this.lblPagePrint.Text = "Trang:";
            this.toolTip1.SetToolTip(this.lblPagePrint, "In nhiều trang (vd: 3, 5, 7)\r\nIn dải trang (vd: 1-12)");
            // 
            // txtPagePrint
            // 
            this.txtPagePrint.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtPagePrint.Location = new Point(170, 245);
            this.txtPagePrint.Name = "txtPagePrint";
            this.txtPagePrint.Size = new Size(70, 23);
            this.txtPagePrint.TabIndex = 13;
            this.toolTip1.SetToolTip(this.txtPagePrint, "In nhiều trang (vd: 3, 5, 7)\r\nIn dải trang (vd: 1-12)");
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnClose.BackColor = Color.White;
            this.btnClose.BorderRadius = 4;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.FlatAppearance.BorderColor = Color.FromArgb(220, 225, 230);
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.ForeColor = SystemColors.ActiveCaptionText;
            this.btnClose.IconChar = IconChar.ArrowLeft;
            this.btnClose.IconColor = Color.FromArgb(0, 174, 219);
            this.btnClose.IconFont = IconFont.Auto;
            this.btnClose.IconSize = 18;
            this.btnClose.Kind = ButtonKind.BtnEsc;
            this.btnClose.Location = new Point(1170, 8);
            this.btnClose.Name = "btnClose";
            this.btnClose.Padding = new Padding(1);
            this.btnClose.Size = new Size(34, 30);
            this.btnClose.TabIndex = 99;
            this.btnClose.TextAlign = ContentAlignment.MiddleRight;
            this.btnClose.UseThemeColor = true;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnThietLap
            // 
            this.btnThietLap.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnThietLap.BackColor = Color.White;
            this.btnThietLap.BorderRadius = 4;
            this.btnThietLap.FlatAppearance.BorderColor = Color.FromArgb(220, 225, 230);
            this.btnThietLap.FlatStyle = FlatStyle.Flat;
            this.btnThietLap.ForeColor = SystemColors.ActiveCaptionText;
            this.btnThietLap.IconChar = IconChar.Cog;
            this.btnThietLap.IconColor = Color.FromArgb(0, 174, 219);
            this.btnThietLap.IconFont = IconFont.Auto;
            this.btnThietLap.IconSize = 16;
            this.btnThietLap.Location = new Point(1065, 8);
            this.btnThietLap.Name = "btnThietLap";
            this.btnThietLap.Padding = new Padding(1);
            this.btnThietLap.Size = new Size(98, 30);
            this.btnThietLap.TabIndex = 98;
            this.btnThietLap.Text = " Thiết lập";
            this.btnThietLap.TextAlign = ContentAlignment.MiddleRight;
            this.btnThietLap.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.btnThietLap, "Thiết lập bố cục hiển thị & tùy chọn in");
            this.btnThietLap.UseThemeColor = true;
            this.btnThietLap.UseVisualStyleBackColor = false;
            this.btnThietLap.Click += new EventHandler(this.btnThietLap_Click);
            // 
            // pnlMainContainer
            // 
            this.pnlMainContainer.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.pnlMainContainer.Controls.Add(this.rptPreview);
            this.pnlMainContainer.Controls.Add(this.splSplitter);
            this.pnlMainContainer.Controls.Add(this.pnlControls);
            this.pnlMainContainer.Location = new Point(8, 44);
            this.pnlMainContainer.Name = "pnlMainContainer";
            this.pnlMainContainer.Size = new Size(1265, 668);
            this.pnlMainContainer.TabIndex = 0;
            // 
            // rptPreview
            // 
            this.rptPreview.Dock = DockStyle.Fill;
            this.rptPreview.Location = new Point(310, 0);
            this.rptPreview.Margin = new Padding(0);
            this.rptPreview.Name = "rptPreview";
            this.rptPreview.Size = new Size(955, 668);
            this.rptPreview.TabIndex = 3;
            this.rptPreview.RetryRequested += new EventHandler(this.rptPreview_RetryRequested);
            this.rptPreview.ZoomModeChanged += new EventHandler(this.rptPreview_ZoomModeChanged);
            // 
            // splSplitter
            // 
            this.splSplitter.BackColor = Color.FromArgb(226, 232, 240);
            this.splSplitter.Location = new Point(306, 0);
            this.splSplitter.MinExtra = 300;
            this.splSplitter.MinSize = 250;
            this.splSplitter.Name = "splSplitter";
            this.splSplitter.Size = new Size(4, 668);
            this.splSplitter.TabIndex = 2;
            this.splSplitter.TabStop = false;
            // 
            // pnlControls
            // 
            this.pnlControls.AutoScroll = true;
            this.pnlControls.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlControls.Controls.Add(this.cboChiNhanh);
            this.pnlControls.Controls.Add(this.label3);
            this.pnlControls.Controls.Add(this.cboDSReport);
            this.pnlControls.Controls.Add(this.btnMore);
            this.pnlControls.Controls.Add(this.btnPreview);
            this.pnlControls.Controls.Add(this.label2);
            this.pnlControls.Controls.Add(this.cboMayIn);
            this.pnlControls.Controls.Add(this.togSetPrinterDefault);
            this.pnlControls.Controls.Add(this.lblSetPrinterDefault);
            this.pnlControls.Controls.Add(this.btnPrint);
            this.pnlControls.Controls.Add(this.lblSoLanIn);
            this.pnlControls.Controls.Add(this.numSoLanIn);
            this.pnlControls.Controls.Add(this.lblPagePrint);
            this.pnlControls.Controls.Add(this.txtPagePrint);
            this.pnlControls.Controls.Add(this.label4);
            this.pnlControls.Controls.Add(this.cboPaperSize);
            this.pnlControls.Controls.Add(this.lblOrientation);
            this.pnlControls.Controls.Add(this.cboOrientation);
            this.pnlControls.Controls.Add(this.togCloseAfterPrint);
            this.pnlControls.Controls.Add(this.lblCloseAfterPrint);
            this.pnlControls.Controls.Add(this.btnExportPdf);
            this.pnlControls.Controls.Add(this.btnExport);
            this.pnlControls.Controls.Add(this.txtEmailNhan);
            this.pnlControls.Controls.Add(this.btnSenEmail);
            this.pnlControls.Controls.Add(this.btnSendZalo);
            this.pnlControls.Controls.Add(this.btnEmailSetting);
            this.pnlControls.Dock = DockStyle.Left;
            this.pnlControls.Location = new Point(0, 0);
            this.pnlControls.Name = "pnlControls";
            this.pnlControls.Size = new Size(306, 668);
            this.pnlControls.TabIndex = 1;
            // 
            // cboChiNhanh
            // 
            this.cboChiNhanh.aaLabel = "Chi nhánh";
            this.cboChiNhanh.aaParaNameFilter = null;
            this.cboChiNhanh.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboChiNhanh.BackColor = Color.White;
            this.cboChiNhanh.FetchOnCascade = true;
            this.cboChiNhanh.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboChiNhanh.Label = "Chi nhánh";
            this.cboChiNhanh.Location = new Point(10, 8);
            this.cboChiNhanh.Name = "cboChiNhanh";
            this.cboChiNhanh.Size = new Size(286, 25);
            this.cboChiNhanh.TabIndex = 0;
            this.cboChiNhanh.aaItemChanged += new EventHandler(this.cboChiNhanh_aaItemChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.FromArgb(51, 65, 85);
            this.label3.Location = new Point(10, 38);
            this.label3.Name = "label3";
            this.label3.Size = new Size(47, 15);
            this.label3.TabIndex = 1;
            this.label3.Text = "Mẫu in:";
            // 
            // cboDSReport
            // 
            this.cboDSReport.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboDSReport.FormattingEnabled = true;
            this.cboDSReport.ItemHeight = 19;
            this.cboDSReport.Location = new Point(10, 56);
            this.cboDSReport.Name = "cboDSReport";
            this.cboDSReport.Size = new Size(250, 25);
            this.cboDSReport.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboDSReport.TabIndex = 2;
            this.cboDSReport.UseSelectable = true;
            this.cboDSReport.UseStyleColors = true;
            this.cboDSReport.SelectedIndexChanged += new EventHandler(this.cboDSReport_SelectedIndexChanged);
            // 
            // btnPreview
            // 
            this.btnPreview.BackColor = Color.White;
            this.btnPreview.BorderColor = Color.DarkGray;
            this.btnPreview.BorderRadius = 4;
            this.btnPreview.BorderSize = 1;
            this.btnPreview.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnPreview.FlatStyle = FlatStyle.Flat;
            this.btnPreview.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnPreview.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnPreview.IconChar = IconChar.Eye;
            this.btnPreview.IconFont = IconFont.Auto;
            this.btnPreview.IconSize = 16;
            this.btnPreview.Kind = ButtonKind.None;
            this.btnPreview.Location = new Point(10, 87);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new Size(110, 30);
            this.btnPreview.TabIndex = 4;
            this.btnPreview.Text = "Xem in";
            this.btnPreview.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnPreview.UseThemeColor = true;
            this.btnPreview.UseVisualStyleBackColor = false;
            this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.FromArgb(51, 65, 85);
            this.label2.Location = new Point(10, 126);
            this.label2.Name = "label2";
            this.label2.Size = new Size(46, 15);
            this.label2.TabIndex = 5;
            this.label2.Text = "Máy in:";
            // 
            // cboMayIn
            // 
            this.cboMayIn.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboMayIn.FormattingEnabled = true;
            this.cboMayIn.ItemHeight = 19;
            this.cboMayIn.Location = new Point(10, 144);
            this.cboMayIn.Name = "cboMayIn";
            this.cboMayIn.Size = new Size(286, 25);
            this.cboMayIn.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboMayIn.TabIndex = 6;
            this.cboMayIn.UseSelectable = true;
            this.cboMayIn.UseStyleColors = true;
            // 
            // togSetPrinterDefault
            // 
            this.togSetPrinterDefault.BackColor = Color.Transparent;
            this.togSetPrinterDefault.Cursor = Cursors.Hand;
            this.togSetPrinterDefault.Location = new Point(10, 175);
            this.togSetPrinterDefault.MinimumSize = new Size(38, 22);
            this.togSetPrinterDefault.Name = "togSetPrinterDefault";
            this.togSetPrinterDefault.OffBackColor = Color.Gray;
            this.togSetPrinterDefault.OffToggleColor = Color.Gainsboro;
            this.togSetPrinterDefault.OnBackColor = Color.MediumSeaGreen;
            this.togSetPrinterDefault.OnToggleColor = Color.WhiteSmoke;
            this.togSetPrinterDefault.Size = new Size(38, 22);
            this.togSetPrinterDefault.TabIndex = 7;
            this.togSetPrinterDefault.UseVisualStyleBackColor = false;
            this.togSetPrinterDefault.CheckedChanged += new EventHandler(this.togSetPrinterDefault_CheckedChanged);
            // 
            // lblSetPrinterDefault
            // 
            this.lblSetPrinterDefault.AutoSize = true;
            this.lblSetPrinterDefault.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblSetPrinterDefault.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblSetPrinterDefault.Location = new Point(54, 178);
            this.lblSetPrinterDefault.Name = "lblSetPrinterDefault";
            this.lblSetPrinterDefault.Size = new Size(117, 15);
            this.lblSetPrinterDefault.TabIndex = 8;
            this.lblSetPrinterDefault.Text = "Đặt máy in mặc định";
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = Color.FromArgb(0, 174, 219);
            this.btnPrint.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnPrint.BorderRadius = 4;
            this.btnPrint.BorderSize = 1;
            this.btnPrint.Cursor = Cursors.Hand;
            this.btnPrint.FillStyle = FlatFillStyle.Solid;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatStyle = FlatStyle.Flat;
            this.btnPrint.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.btnPrint.ForeColor = Color.White;
            this.btnPrint.IconChar = IconChar.Print;
            this.btnPrint.IconColor = Color.White;
            this.btnPrint.IconFont = IconFont.Auto;
            this.btnPrint.IconSize = 18;
            this.btnPrint.Location = new Point(10, 203);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new Size(286, 35);
            this.btnPrint.TabIndex = 9;
            this.btnPrint.Text = "IN RA MÁY IN (F9)";
            this.btnPrint.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // lblSoLanIn
            // 
            this.lblSoLanIn.AutoSize = true;
            this.lblSoLanIn.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblSoLanIn.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblSoLanIn.Location = new Point(10, 248);
            this.lblSoLanIn.Name = "lblSoLanIn";
            this.lblSoLanIn.Size = new Size(46, 15);
            this.lblSoLanIn.TabIndex = 10;
            this.lblSoLanIn.Text = "Số bản:";
            // 
            // numSoLanIn
            // 
            this.numSoLanIn.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.numSoLanIn.Location = new Point(62, 245);
            this.numSoLanIn.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numSoLanIn.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSoLanIn.Name = "numSoLanIn";
            this.numSoLanIn.Size = new Size(50, 23);
            this.numSoLanIn.TabIndex = 11;
            this.numSoLanIn.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSoLanIn.ValueChanged += new EventHandler(this.numSoLanIn_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = Color.FromArgb(71, 85, 105);
            this.label4.Location = new Point(10, 275);
            this.label4.Name = "label4";
            this.label4.Size = new Size(44, 15);
            this.label4.TabIndex = 14;
            this.label4.Text = "Khổ in:";
            // 
            // cboPaperSize
            // 
            this.cboPaperSize.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboPaperSize.FormattingEnabled = true;
            this.cboPaperSize.ItemHeight = 19;
            this.cboPaperSize.Items.AddRange(new object[] {
            "Mặc định",
            "A4",
            "A5"});
            this.cboPaperSize.Location = new Point(10, 293);
            this.cboPaperSize.Name = "cboPaperSize";
            this.cboPaperSize.Size = new Size(138, 25);
            this.cboPaperSize.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboPaperSize.TabIndex = 15;
            this.cboPaperSize.UseSelectable = true;
            this.cboPaperSize.UseStyleColors = true;
            this.cboPaperSize.SelectedIndexChanged += new EventHandler(this.cboPaperSize_SelectedIndexChanged);
            // 
            // lblOrientation
            // 
            this.lblOrientation.AutoSize = true;
            this.lblOrientation.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblOrientation.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblOrientation.Location = new Point(158, 275);
            this.lblOrientation.Name = "lblOrientation";
            this.lblOrientation.Size = new Size(60, 15);
            this.lblOrientation.TabIndex = 16;
            this.lblOrientation.Text = "Hướng in:";
            // 
            // cboOrientation
            // 
            this.cboOrientation.FontSize = MetroFramework.MetroComboBoxSize.Small;
            this.cboOrientation.FormattingEnabled = true;
            this.cboOrientation.ItemHeight = 19;
            this.cboOrientation.Items.AddRange(new object[] {
            "Mặc định",
            "Khổ dọc",
            "Khổ ngang"});
            this.cboOrientation.Location = new Point(158, 293);
            this.cboOrientation.Name = "cboOrientation";
            this.cboOrientation.Size = new Size(138, 25);
            this.cboOrientation.Style = MetroFramework.MetroColorStyle.Blue;
            this.cboOrientation.TabIndex = 17;
            this.cboOrientation.UseSelectable = true;
            this.cboOrientation.UseStyleColors = true;
            this.cboOrientation.SelectedIndexChanged += new EventHandler(this.cboOrientation_SelectedIndexChanged);
            // 
            // togCloseAfterPrint
            // 
            this.togCloseAfterPrint.BackColor = Color.Transparent;
            this.togCloseAfterPrint.Cursor = Cursors.Hand;
            this.togCloseAfterPrint.Location = new Point(10, 308);
            this.togCloseAfterPrint.MinimumSize = new Size(38, 22);
            this.togCloseAfterPrint.Name = "togCloseAfterPrint";
            this.togCloseAfterPrint.OffBackColor = Color.Gray;
            this.togCloseAfterPrint.OffToggleColor = Color.Gainsboro;
            this.togCloseAfterPrint.OnBackColor = Color.MediumSeaGreen;
            this.togCloseAfterPrint.OnToggleColor = Color.WhiteSmoke;
            this.togCloseAfterPrint.Size = new Size(38, 22);
            this.togCloseAfterPrint.TabIndex = 18;
            this.togCloseAfterPrint.UseVisualStyleBackColor = false;
            this.togCloseAfterPrint.CheckedChanged += new EventHandler(this.togCloseAfterPrint_CheckedChanged);
            // 
            // lblCloseAfterPrint
            // 
            this.lblCloseAfterPrint.AutoSize = true;
            this.lblCloseAfterPrint.Font = new Font("Segoe UI", 8.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblCloseAfterPrint.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblCloseAfterPrint.Location = new Point(54, 311);
            this.lblCloseAfterPrint.Name = "lblCloseAfterPrint";
            this.lblCloseAfterPrint.Size = new Size(126, 15);
            this.lblCloseAfterPrint.TabIndex = 19;
            this.lblCloseAfterPrint.Text = "Đóng cửa sổ sau khi in";
            // 
            // btnExportPdf
            // 
            this.btnExportPdf.BackColor = Color.White;
            this.btnExportPdf.BorderColor = Color.DarkGray;
            this.btnExportPdf.BorderRadius = 4;
            this.btnExportPdf.BorderSize = 1;
            this.btnExportPdf.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnExportPdf.FlatStyle = FlatStyle.Flat;
            this.btnExportPdf.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnExportPdf.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnExportPdf.IconChar = IconChar.FilePdf;
            this.btnExportPdf.IconFont = IconFont.Auto;
            this.btnExportPdf.IconSize = 16;
            this.btnExportPdf.Kind = ButtonKind.None;
            this.btnExportPdf.Location = new Point(10, 342);
            this.btnExportPdf.Name = "btnExportPdf";
            this.btnExportPdf.Size = new Size(138, 30);
            this.btnExportPdf.TabIndex = 20;
            this.btnExportPdf.Text = "Xuất PDF";
            this.btnExportPdf.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnExportPdf.UseThemeColor = true;
            this.btnExportPdf.UseVisualStyleBackColor = false;
            this.btnExportPdf.Click += new EventHandler(this.btnExportPdf_Click);
            // 
            // btnExport
            // 
            this.btnExport.BackColor = Color.White;
            this.btnExport.BorderColor = Color.DarkGray;
            this.btnExport.BorderRadius = 4;
            this.btnExport.BorderSize = 1;
            this.btnExport.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnExport.FlatStyle = FlatStyle.Flat;
            this.btnExport.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnExport.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnExport.IconChar = IconChar.FileExcel;
            this.btnExport.IconFont = IconFont.Auto;
            this.btnExport.IconSize = 16;
            this.btnExport.Kind = ButtonKind.None;
            this.btnExport.Location = new Point(154, 342);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(142, 30);
            this.btnExport.TabIndex = 21;
            this.btnExport.Text = "Xuất Excel";
            this.btnExport.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnExport.UseThemeColor = true;
            this.btnExport.UseVisualStyleBackColor = false;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // txtEmailNhan
            // 
            this.txtEmailNhan.aaForeColor = Color.Black;
            this.txtEmailNhan.aaMultiline = false;
            this.txtEmailNhan.aaTextAlign = HorizontalAlignment.Left;
            this.txtEmailNhan.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtEmailNhan.BackColor = Color.White;
            this.txtEmailNhan.CharacterCasing = CharacterCasing.Normal;
            this.txtEmailNhan.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailNhan.Label = "Email nhận";
            this.txtEmailNhan.LabelHeight = 18;
            this.txtEmailNhan.LabelHorizontal = true;
            this.txtEmailNhan.Location = new Point(10, 378);
            this.txtEmailNhan.MaxLength = 0;
            this.txtEmailNhan.Name = "txtEmailNhan";
            this.txtEmailNhan.PasswordChar = '\0';
            this.txtEmailNhan.Size = new Size(286, 46);
            this.txtEmailNhan.TabIndex = 22;
            // 
            // btnSenEmail
            // 
            this.btnSenEmail.BackColor = Color.White;
            this.btnSenEmail.BorderColor = Color.DarkGray;
            this.btnSenEmail.BorderRadius = 4;
            this.btnSenEmail.BorderSize = 1;
            this.btnSenEmail.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnSenEmail.FlatStyle = FlatStyle.Flat;
            this.btnSenEmail.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSenEmail.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnSenEmail.IconChar = IconChar.Envelope;
            this.btnSenEmail.IconFont = IconFont.Auto;
            this.btnSenEmail.IconSize = 16;
            this.btnSenEmail.Kind = ButtonKind.None;
            this.btnSenEmail.Location = new Point(10, 409);
            this.btnSenEmail.Name = "btnSenEmail";
            this.btnSenEmail.Size = new Size(138, 30);
            this.btnSenEmail.TabIndex = 23;
            this.btnSenEmail.Text = "Gửi Email";
            this.btnSenEmail.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSenEmail.UseThemeColor = true;
            this.btnSenEmail.UseVisualStyleBackColor = false;
            this.btnSenEmail.Click += new EventHandler(this.btnSenEmail_Click);
            // 
            // btnSendZalo
            // 
            this.btnSendZalo.BackColor = Color.White;
            this.btnSendZalo.BorderColor = Color.DarkGray;
            this.btnSendZalo.BorderRadius = 4;
            this.btnSendZalo.BorderSize = 1;
            this.btnSendZalo.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnSendZalo.FlatStyle = FlatStyle.Flat;
            this.btnSendZalo.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnSendZalo.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnSendZalo.IconChar = IconChar.None;
            this.btnSendZalo.IconFont = IconFont.Auto;
            this.btnSendZalo.IconSize = 22;
            this.btnSendZalo.Kind = ButtonKind.None;
            this.btnSendZalo.Location = new Point(154, 409);
            this.btnSendZalo.Name = "btnSendZalo";
            this.btnSendZalo.Size = new Size(138, 30);
            this.btnSendZalo.TabIndex = 24;
            this.btnSendZalo.Text = "Gửi Zalo";
            this.btnSendZalo.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnSendZalo.UseThemeColor = true;
            this.btnSendZalo.UseVisualStyleBackColor = false;
            this.btnSendZalo.Click += new EventHandler(this.btnSendZalo_Click);
            // 
            // btnEmailSetting
            // 
            this.btnEmailSetting.BackColor = Color.White;
            this.btnEmailSetting.BorderColor = Color.DarkGray;
            this.btnEmailSetting.BorderRadius = 4;
            this.btnEmailSetting.BorderSize = 1;
            this.btnEmailSetting.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            this.btnEmailSetting.FlatStyle = FlatStyle.Flat;
            this.btnEmailSetting.ForeColor = Color.FromArgb(51, 65, 85);
            this.btnEmailSetting.IconChar = IconChar.Cog;
            this.btnEmailSetting.IconFont = IconFont.Auto;
            this.btnEmailSetting.IconSize = 16;
            this.btnEmailSetting.Kind = ButtonKind.None;
            this.btnEmailSetting.Location = new Point(264, 396);
            this.btnEmailSetting.Name = "btnEmailSetting";
            this.btnEmailSetting.Size = new Size(32, 28);
            this.btnEmailSetting.TabIndex = 25;
            this.btnEmailSetting.UseThemeColor = true;
            this.btnEmailSetting.UseVisualStyleBackColor = false;
            this.btnEmailSetting.Click += new EventHandler(this.btnEmailSetting_Click);
            // 
            // frmReport
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(1281, 720);
            this.Controls.Add(this.btnThietLap);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pnlMainContainer);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = Properties.Resources.logo;
            this.KeyPreview = true;
            this.MinimumSize = new Size(1024, 600);
            this.Name = "frmReport";
            this.ShadowType = MetroFormShadowType.DropShadow;
            this.Text = "Xem Báo Cáo";
            this.Load += new EventHandler(this.Form1_Load);
            this.KeyDown += new KeyEventHandler(this.frmReport_KeyDown);
            this.ctmMore.ResumeLayout(false);
            this.pnlMainContainer.ResumeLayout(false);
            this.pnlControls.ResumeLayout(false);
            this.pnlControls.PerformLayout();
            ((ISupportInitialize)(this.numSoLanIn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
