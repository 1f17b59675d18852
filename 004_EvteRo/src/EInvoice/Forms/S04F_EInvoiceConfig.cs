/*
 * Edits the e-invoice provider settings for two provider codes, MISA_MEINVOICE and VNPT_INVOICE,
 * and keeps one saved record per provider in memory so that switching the provider combo swaps the
 * whole set of fields. When the form is first shown, LoadConfigAsync reads the active record and
 * both per-provider records on a worker thread. ShowProvider then writes the chosen record into
 * the controls. ReadForm builds a DTO back from the controls, and the test, load-templates and
 * save handlers validate that DTO and pass it to a provider object from EInvoiceProviderFactory.
 * SetBusy disables the action controls while a background call runs, and the loading flag stops
 * ShowProvider's own combo writes from re-entering it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;
using Newtonsoft.Json;

namespace EvteRo.EInvoice.Forms
{
    /// <summary>
    /// Cấu hình nhà cung cấp hóa đơn điện tử.
    /// </summary>
    public class S04F_EInvoiceConfig : SydaraForm
    {
        /// <summary>
        /// Status colours passed to SetStatus: green for success, red for errors, and grey for
        /// progress messages and hints.
        /// </summary>
        private static readonly Color OkColor = Color.FromArgb(21, 128, 61);
        private static readonly Color ErrorColor = Color.FromArgb(180, 35, 24);
        private static readonly Color MutedColor = Color.FromArgb(97, 110, 124);

        // Mã "*" = chưa chọn — dùng cho thuế suất và ký hiệu bán lẻ
        private const string NoRate = "*";
        // Mã "*" = giống ký hiệu mặc định — dùng cho ký hiệu bán lẻ
        private const string SameAsDefault = "*";

        /// <summary>
        /// The repository is used only from inside Task.Run, so its reads and writes stay off the
        /// UI thread.
        /// </summary>
        private readonly EInvoiceRepository repo = new EInvoiceRepository();
        /// <summary>
        /// Cache keyed by provider code. LoadConfigAsync fills it, and a value may be null when the
        /// provider has no record. Save updates it, so switching back to a provider restores what
        /// was last loaded or saved without another read.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, EInvoiceConfigDto> saved =
            new System.Collections.Generic.Dictionary<string, EInvoiceConfigDto>();
        /// <summary>
        /// Null means no active configuration exists, which disables both the switch warning in
        /// ShowProvider and the switch confirmation in btnF4_Click.
        /// </summary>
        private string activeProvider;       // nhà cung cấp ĐANG dùng (cấu hình active)
        private string shownProvider;        // nhà cung cấp đang hiển thị trên form
        private EInvoiceConfigDto current;   // bản ghi cấu hình của nhà cung cấp đang hiển thị
        /// <summary>
        /// Templates for the shown provider. ShowProvider replaces them from the stored JSON and
        /// btnLoadTemplates_Click replaces them from the provider. SeriesRows and ValidateSave read
        /// them, and ReadForm serialises them when the list is non-empty.
        /// </summary>
        private System.Collections.Generic.List<EInvoiceTemplateDto> templates =
            new System.Collections.Generic.List<EInvoiceTemplateDto>();
        /// <summary>
        /// Set by SetBusy. Only the save handler checks it, so a second save press during a save is
        /// ignored.
        /// </summary>
        private bool busy;
        /// <summary>
        /// True only while ShowProvider writes controls, so that setting cboProvider.SelectedValue
        /// does not trigger ShowProvider again.
        /// </summary>
        private bool loading;

        public S04F_EInvoiceConfig()
        {
            InitializeComponent();
            // Returns at design time so the designer never binds lists or touches the database.
            if (this.DesignMode) return;

            this.btnF4Text = "Lưu";
            BindVatRates();
            DataTable providers = NewCodeNameTable();
            providers.Rows.Add("MISA_MEINVOICE", EInvoiceProviders.DisplayName("MISA_MEINVOICE"));
            providers.Rows.Add("VNPT_INVOICE", EInvoiceProviders.DisplayName("VNPT_INVOICE"));
            cboProvider.DataSource = providers;
            // Preselects MISA_MEINVOICE so the combo has a value before LoadConfigAsync replaces
            // it with the active provider.
            cboProvider.SelectedValue = "MISA_MEINVOICE";

            DataTable autoSync = NewCodeNameTable();
            autoSync.Rows.Add("0", "Tắt (chỉ đồng bộ khi bấm nút)");
            // Each option's code is the minute count as a string and "0" means off. ReadForm
            // parses the code back with int.TryParse.
            foreach (int minutes in new[] { 5, 10, 15, 30, 60 })
            {
                autoSync.Rows.Add(minutes.ToString(), "Mỗi " + minutes + " phút");
            }
            cboAutoSync.DataSource = autoSync;

            cboProvider.ValueChanged += delegate { if (!loading) ShowProvider(SelectedProvider); };
            // Gives the shared text boxes labels and the sign-mode combo its rows before any data
            // arrives. shownProvider is still null here, so the first ShowProvider call runs in
            // full.
            ApplyProviderUi("MISA_MEINVOICE");
            // Loading waits for Shown so the form is already visible while the busy cursor and the
            // status text are displayed.
            this.Shown += async delegate { await LoadConfigAsync(); };
        }

        // ---------- provider ----------

        /// <summary>NCC đang được chọn trên form (theo combo).</summary>
        private string SelectedProvider
        {
            // Any other value, including null, maps to MISA_MEINVOICE, so callers always get one
            // of the two codes.
            get { return cboProvider.SelectedValue == "VNPT_INVOICE" ? "VNPT_INVOICE" : "MISA_MEINVOICE"; }
        }

        private bool IsVnpt { get { return SelectedProvider == "VNPT_INVOICE"; } }

        private void BindVatRates()
        {
            DataTable rates = NewCodeNameTable();
            // The "*" row comes first, and ReadForm turns it into a null default rate.
            rates.Rows.Add(NoRate, "(Bắt buộc chọn khi xuất)");
            foreach (string rate in EInvoiceCalculator.StandardRates)
            {
                rates.Rows.Add(rate, rate == "KCT" ? "KCT - Không chịu thuế"
                    : rate == "KKKNT" ? "KKKNT - Không kê khai nộp thuế" : rate);
            }
            cboVatRate.DataSource = rates;
        }

        /// <summary>
        /// Replaces the data sources of both series combos. Only the retail combo gets the "same as
        /// default" row, and an empty retail series selects that "*" row.
        /// </summary>
        private void BindSeries(string selected, string retail)
        {
            cboSeries.DataSource = SeriesRows(selected, null);
            cboSeries.SelectedValue = selected ?? "";
            cboRetailSeries.DataSource = SeriesRows(retail, "(Dùng ký hiệu mặc định)");
            cboRetailSeries.SelectedValue = string.IsNullOrEmpty(retail) ? NoRate : retail;
        }

        /// <summary>Danh sách ký hiệu đang dùng (mẫu chưa "không sử dụng"); thêm ký hiệu đang chọn nếu chưa tải mẫu.</summary>
        private DataTable SeriesRows(string selected, string sameAsDefaultText)
        {
            DataTable rows = NewCodeNameTable();
            if (sameAsDefaultText != null) rows.Rows.Add(SameAsDefault, sameAsDefaultText);
            // Lists only templates not marked inactive, sorted by series. Each label adds markers
            // for templates without a code and for series that parse as cash-register series.
            foreach (EInvoiceTemplateDto template in templates.Where(t => !t.Inactive).OrderBy(t => t.InvSeries))
            {
                InvSeriesInfo info;
                bool cashRegister = InvSeriesInfo.TryParse(template.InvSeries, out info) && info.IsCashRegister;
                rows.Rows.Add(template.InvSeries,
                    template.InvSeries + " - " + template.TemplateName
                    + (template.WithCode ? "" : " (không mã)") + (cashRegister ? " [máy tính tiền]" : ""));
            }
            // Keeps a stored series selectable even when no loaded template matches it, for
            // example a saved record without TemplatesJson. Single quotes are doubled because the
            // value goes into a DataTable.Select filter string.
            if (!string.IsNullOrEmpty(selected)
                && rows.Select("Code = '" + selected.Replace("'", "''") + "'").Length == 0)
            {
                rows.Rows.Add(selected, selected + " (chưa tải mẫu)");
            }
            return rows;
        }

        /// <summary>
        /// Every combo on the form is given a two-column Code/Name table of this shape.
        /// </summary>
        private static DataTable NewCodeNameTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Code", typeof(string));
            table.Columns.Add("Name", typeof(string));
            return table;
        }

        /// <summary>
        /// Relabels the shared text boxes for the given provider. For VNPT_INVOICE, the Client ID
        /// and Client Secret boxes hold the admin account name and password, and ShowProvider and
        /// ReadForm map them to AccountName and AccountPassword.
        /// </summary>
        private void ApplyProviderUi(string provider)
        {
            bool vnpt = provider == "VNPT_INVOICE";
            EInvoiceProviderInfo info = EInvoiceProviderFactory.InfoOf(provider);
            lblKetNoi.Text = "Kết nối " + info.DisplayName;
            txtBaseUrl.Label = vnpt ? "URL VNPT" : "Địa chỉ API";
            txtUsername.Label = vnpt ? "User WS" : "Tài khoản";
            txtPassword.Label = vnpt ? "Mật khẩu WS" : "Mật khẩu";
            txtClientId.Label = vnpt ? "TK quản trị" : "Client ID";
            txtClientSecret.Label = vnpt ? "Mật khẩu QT" : "Client Secret";
            DataTable modes = NewCodeNameTable();
            if (vnpt)
            {
                modes.Rows.Add("DRAFT", "Đẩy lên VNPT, kế toán ký trên portal VNPT (USB Token / SmartCA); ký hiệu máy tính tiền vẫn phát hành ngay");
                modes.Rows.Add("HSM", "Phát hành ngay - VNPT ký bằng chứng thư số trên server (HSM)");
            }
            else
            {
                modes.Rows.Add("DRAFT", "USB Token / eSign - đẩy nháp, tự ký trên meInvoice; ký hiệu máy tính tiền vẫn phát hành ngay");
                modes.Rows.Add("HSM", "HSM - phát hành ngay, ký số tự động");
            }
            // Carries the current sign mode across the rebinding. Anything other than "HSM",
            // including no value yet, becomes "DRAFT".
            string prevMode = cboSignMode.SelectedValue;
            cboSignMode.DataSource = modes;
            cboSignMode.SelectedValue = prevMode == "HSM" ? "HSM" : "DRAFT";
            // When a provider does not support email, the box is disabled and cleared, and
            // ReadForm then saves AutoSendEmail as false.
            chkAutoEmail.Enabled = info.SupportsEmail;
            if (!info.SupportsEmail) chkAutoEmail.Checked = false;
            chkAutoEmail.Label = info.SupportsEmail
                ? "Tự gửi email cho khách sau khi phát hành"
                : "Tự gửi email (" + info.DisplayName + " chưa hỗ trợ, gửi trên portal)";
        }

        // ---------- nạp / hiển thị ----------

        private async Task LoadConfigAsync()
        {
            SetBusy(true, "Đang đọc cấu hình...");
            try
            {
                EInvoiceConfigDto active = null;
                await Task.Run(delegate
                {
                    active = repo.GetActiveConfig();
                    saved["MISA_MEINVOICE"] = repo.GetConfig("MISA_MEINVOICE");
                    saved["VNPT_INVOICE"] = repo.GetConfig("VNPT_INVOICE");
                });
                activeProvider = active?.ProviderCode;
                if (active != null) saved[active.ProviderCode] = active;   // dùng bản ghi GetActiveConfig mới nhất
                // With no active record, MISA_MEINVOICE is shown by default.
                ShowProvider(activeProvider ?? "MISA_MEINVOICE");
                if (active == null) SetStatus("Chưa có cấu hình. Chọn nhà cung cấp, nhập thông tin được cấp rồi bấm Kiểm tra kết nối.", MutedColor);
            }
            catch (Exception ex)
            {
                // The full exception goes to the log, and only its message goes to the status
                // line.
                log.Error("Đọc cấu hình HĐĐT lỗi: " + ex);
                SetStatus("Không đọc được cấu hình: " + ex.Message, ErrorColor);
            }
            finally { SetBusy(false, null); }
        }

        /// <summary>Nạp giao diện theo bản ghi của nhà cung cấp (chưa cấu hình thì dùng mặc định).</summary>
        private void ShowProvider(string provider)
        {
            // Does nothing when the provider is already shown, which also makes the combo's echo
            // of the assignment below harmless.
            if (shownProvider == provider) return;
            loading = true;
            try
            {
                shownProvider = provider;
                cboProvider.SelectedValue = provider;
                // current stays null when the provider has no record. In that case c is a fresh
                // DTO, where MISA_MEINVOICE gets the DTO's default BaseUrl and VNPT_INVOICE gets
                // an empty one.
                saved.TryGetValue(provider, out current);
                EInvoiceConfigDto c = current ?? new EInvoiceConfigDto
                {
                    ProviderCode = provider,
                    BaseUrl = provider == "MISA_MEINVOICE" ? new EInvoiceConfigDto().BaseUrl : ""
                };
                txtBaseUrl.Text = c.BaseUrl;
                txtTaxCode.Text = c.TaxCode;
                txtUsername.Text = c.Username;
                txtPassword.Text = c.Password;
                txtClientId.Text = provider == "VNPT_INVOICE" ? c.AccountName : c.ClientId;
                txtClientSecret.Text = provider == "VNPT_INVOICE" ? c.AccountPassword : c.ClientSecret;
                // A stored mode of "MTT" is also shown as HSM, and any other value, including
                // null, is shown as DRAFT. ReadForm writes back only "HSM" or "DRAFT", so a stored
                // "MTT" is saved as "HSM".
                cboSignMode.SelectedValue = string.Equals(c.DefaultIssueMode, "HSM", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(c.DefaultIssueMode, "MTT", StringComparison.OrdinalIgnoreCase)
                    ? "HSM" : "DRAFT";
                // Runs after the sign mode is set so that ApplyProviderUi keeps it, and before the
                // email box is set because ApplyProviderUi may disable that box.
                ApplyProviderUi(provider);
                chkAutoEmail.Checked = chkAutoEmail.Enabled && c.AutoSendEmail;
                // A provider with no record defaults to a 10-minute sync. For example, current
                // null gives "10", which selects the "Mỗi 10 phút" row.
                cboAutoSync.SelectedValue = (current == null ? 10 : c.AutoSyncMinutes).ToString();
                cboVatRate.SelectedValue = c.DefaultVATRateCode ?? NoRate;
                // Must run before BindSeries, because SeriesRows reads the templates field.
                templates = ParseTemplates(c.TemplatesJson);
                BindSeries(c.DefaultInvSeries, c.RetailInvSeries);
                if (activeProvider != null && provider != activeProvider)
                {
                    SetStatus("Đang dùng " + EInvoiceProviders.DisplayName(activeProvider)
                        + ". Lưu cấu hình này sẽ chuyển hóa đơn mới sang " + EInvoiceProviders.DisplayName(provider)
                        + " (hóa đơn đã xuất vẫn đồng bộ / tải file được).", MutedColor);
                }
                else SetStatus("", MutedColor);
            }
            finally { loading = false; }
        }

        /// <summary>
        /// Empty or whitespace input, a JSON "null", or malformed JSON all yield an empty list.
        /// Other exception types still propagate.
        /// </summary>
        private static System.Collections.Generic.List<EInvoiceTemplateDto> ParseTemplates(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return new System.Collections.Generic.List<EInvoiceTemplateDto>();
            try { return JsonConvert.DeserializeObject<System.Collections.Generic.List<EInvoiceTemplateDto>>(json) ?? new System.Collections.Generic.List<EInvoiceTemplateDto>(); }
            catch (JsonException) { return new System.Collections.Generic.List<EInvoiceTemplateDto>(); }
        }

        /// <summary>
        /// Builds a new DTO from the controls. ConfigID is 0 when the provider has no record. Shop
        /// code and name are copied from current. Text fields are trimmed except the two passwords.
        /// TemplatesJson falls back to the stored JSON when no templates are loaded.
        /// </summary>
        private EInvoiceConfigDto ReadForm()
        {
            bool vnpt = IsVnpt;
            EInvoiceConfigDto cfg = new EInvoiceConfigDto
            {
                ConfigID = current?.ConfigID ?? 0,
                ProviderCode = SelectedProvider,
                BaseUrl = (txtBaseUrl.Text ?? "").Trim(),
                TaxCode = (txtTaxCode.Text ?? "").Trim(),
                Username = (txtUsername.Text ?? "").Trim(),
                Password = txtPassword.Text ?? "",
                ClientId = vnpt ? null : (txtClientId.Text ?? "").Trim(),
                ClientSecret = vnpt ? null : (txtClientSecret.Text ?? "").Trim(),
                AccountName = vnpt ? (txtClientId.Text ?? "").Trim() : null,
                AccountPassword = vnpt ? (txtClientSecret.Text ?? "") : null,
                DefaultIssueMode = cboSignMode.SelectedValue == "HSM" ? "HSM" : "DRAFT",
                DefaultVATRateCode = string.IsNullOrEmpty(cboVatRate.SelectedValue) || cboVatRate.SelectedValue == NoRate ? null : cboVatRate.SelectedValue,
                AutoSendEmail = chkAutoEmail.Enabled && chkAutoEmail.Checked,
                AutoSyncMinutes = int.TryParse(cboAutoSync.SelectedValue, out int m) ? m : 10,
                SellerShopCode = current?.SellerShopCode,
                SellerShopName = current?.SellerShopName,
                TemplatesJson = templates.Count > 0 ? JsonConvert.SerializeObject(templates) : current?.TemplatesJson
            };
            // An empty URL becomes the DTO default only for MISA_MEINVOICE. For VNPT_INVOICE it
            // stays empty, and ValidateConnection rejects it.
            if (string.IsNullOrEmpty(cfg.BaseUrl) && !vnpt) cfg.BaseUrl = new EInvoiceConfigDto().BaseUrl;
            string retail = cboRetailSeries.SelectedValue;
            // The "*" row or an empty value means use the default series, stored as null.
            cfg.RetailInvSeries = string.IsNullOrEmpty(retail) || retail == NoRate ? null : retail;
            string series = cboSeries.SelectedValue;
            // With no series selected, DefaultInvSeries, DefaultInvTemplateNo and
            // InvoiceTemplateID are left as the new DTO has them, and ValidateSave then rejects
            // the save.
            if (!string.IsNullOrEmpty(series))
            {
                cfg.DefaultInvSeries = series;
                InvSeriesInfo info;
                // The template number comes from parsing the series, and is null when the series
                // does not parse.
                cfg.DefaultInvTemplateNo = InvSeriesInfo.TryParse(series, out info) ? info.TemplateNo : null;
                EInvoiceTemplateDto template = templates.FirstOrDefault(t => string.Equals(t.InvSeries, series, StringComparison.OrdinalIgnoreCase));
                // Uses the ID of the loaded template with the same series, ignoring case. Failing
                // that, it reuses the stored ID only if the stored default series is the same.
                // Otherwise the ID is null, which ValidateSave may reject.
                cfg.InvoiceTemplateID = template?.TemplateID
                    ?? (string.Equals(current?.DefaultInvSeries, series, StringComparison.OrdinalIgnoreCase) ? current?.InvoiceTemplateID : null);
            }
            return cfg;
        }

        /// <summary>
        /// Returns the first failing rule's message, or null. VNPT_INVOICE needs an http(s) URL,
        /// the webservice user and password, and the admin account and password. The other provider
        /// needs a tax code, a user and password, and a client ID and secret, and its URL is not
        /// checked here.
        /// </summary>
        private string ValidateConnection(EInvoiceConfigDto cfg)
        {
            if (cfg.ProviderCode == "VNPT_INVOICE")
            {
                if (string.IsNullOrEmpty(cfg.BaseUrl) || !cfg.BaseUrl.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                    return "Chưa nhập URL VNPT (vd https://<tên>-tt78admin.vnpt-invoice.com.vn).";
                if (string.IsNullOrEmpty(cfg.Username) || string.IsNullOrEmpty(cfg.Password))
                    return "Chưa nhập user / mật khẩu webservice VNPT.";
                if (string.IsNullOrEmpty(cfg.AccountName) || string.IsNullOrEmpty(cfg.AccountPassword))
                    return "Chưa nhập tài khoản / mật khẩu quản trị VNPT (Account / ACpass).";
                return null;
            }
            if (string.IsNullOrEmpty(cfg.TaxCode)) return "Chưa nhập mã số thuế.";
            if (string.IsNullOrEmpty(cfg.Username) || string.IsNullOrEmpty(cfg.Password))
                return "Chưa nhập tài khoản / mật khẩu meInvoice.";
            if (string.IsNullOrEmpty(cfg.ClientId) || string.IsNullOrEmpty(cfg.ClientSecret))
                return "Chưa nhập Client ID / Client Secret do MISA cấp.";
            return null;
        }

        /// <summary>
        /// Runs the connection test on a worker thread. Any exception, including one from
        /// TestConnection, becomes the red status text.
        /// </summary>
        private async void btnTest_Click(object sender, EventArgs e)
        {
            EInvoiceConfigDto cfg = ReadForm();
            string error = ValidateConnection(cfg);
            if (error != null) { SetStatus(error, ErrorColor); return; }
            SetBusy(true, "Đang kết nối " + EInvoiceProviderFactory.InfoOf(cfg.ProviderCode).DisplayName + "...");
            try
            {
                await Task.Run(delegate { EInvoiceProviderFactory.Create(cfg, null).TestConnection(); });
                SetStatus("Kết nối thành công.", OkColor);
            }
            catch (Exception ex) { SetStatus(ex.Message, ErrorColor); }
            finally { SetBusy(false, null); }
        }

        /// <summary>
        /// Fetches the provider's templates using the values currently typed, even if they are not
        /// saved, then rebinds both series combos while keeping the user's choices where possible.
        /// </summary>
        private async void btnLoadTemplates_Click(object sender, EventArgs e)
        {
            EInvoiceConfigDto cfg = ReadForm();
            string error = ValidateConnection(cfg);
            if (error != null) { SetStatus(error, ErrorColor); return; }
            string selected = cboSeries.SelectedValue;
            // Turns the "*" row into null so that BindSeries selects that row again.
            string retail = cboRetailSeries.SelectedValue == SameAsDefault ? null : cboRetailSeries.SelectedValue;
            SetBusy(true, "Đang tải mẫu / ký hiệu hóa đơn...");
            try
            {
                var loaded = await Task.Run(() => EInvoiceProviderFactory.Create(cfg, null).GetTemplates());
                // Stores every fetched template, inactive ones included, and SeriesRows filters
                // out the inactive ones for display.
                templates = loaded;
                var active = loaded.Where(t => !t.Inactive).ToList();
                // If nothing was chosen, or the choice is not an active series, the first active
                // series in sort order is picked. For example, with active series "B" and "A" and
                // nothing chosen, the selection becomes "A". With no active series, the old choice
                // is kept.
                if ((string.IsNullOrEmpty(selected) || !active.Any(t => t.InvSeries == selected)) && active.Count > 0)
                    selected = active.OrderBy(t => t.InvSeries).First().InvSeries;
                BindSeries(selected, retail);
                // The count covers active templates only.
                SetStatus(string.Format("Đã tải {0} mẫu / ký hiệu đang sử dụng. Bấm Lưu để ghi cấu hình.", active.Count), OkColor);
            }
            catch (Exception ex) { SetStatus(ex.Message, ErrorColor); }
            finally { SetBusy(false, null); }
        }

        /// <summary>
        /// Adds the save rules on top of the connection rules. A default series is required, and a
        /// template ID is needed when the provider requires one to publish, or requires one for
        /// drafts and the mode is DRAFT.
        /// </summary>
        private string ValidateSave(EInvoiceConfigDto cfg)
        {
            string error = ValidateConnection(cfg);
            if (error != null) return error;
            if (string.IsNullOrEmpty(cfg.DefaultInvSeries)) return "Chưa chọn ký hiệu hóa đơn mặc định. Bấm Tải mẫu / ký hiệu để chọn.";
            EInvoiceProviderInfo info = EInvoiceProviderFactory.InfoOf(cfg.ProviderCode);
            bool needsMother = (info.RequiresTemplateForPublish
                || (info.RequiresTemplateForDraft && cfg.DefaultIssueMode == "DRAFT"))
                && string.IsNullOrEmpty(cfg.InvoiceTemplateID);
            if (needsMother) return "Ký hiệu " + cfg.DefaultInvSeries + " chưa có mẫu trên " + info.PortalName + ". Bấm Tải mẫu / ký hiệu.";
            if (!string.IsNullOrEmpty(cfg.RetailInvSeries))
            {
                InvSeriesInfo retail;
                if (!InvSeriesInfo.TryParse(cfg.RetailInvSeries, out retail))
                    return "Ký hiệu bán lẻ " + cfg.RetailInvSeries + " không hợp lệ.";
                // A retail series must parse. When the provider requires templates to publish, it
                // must also match a loaded template that has a TemplateID. A stored ID is not
                // enough here.
                if (info.RequiresTemplateForPublish
                    && !templates.Any(t => string.Equals(t.InvSeries, cfg.RetailInvSeries, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(t.TemplateID)))
                    return "Ký hiệu bán lẻ " + cfg.RetailInvSeries + " chưa có mẫu trên " + info.PortalName + ". Bấm Tải mẫu / ký hiệu.";
            }
            return null;
        }

        protected override async void btnF4_Click(object sender, EventArgs e)
        {
            if (busy) return;
            EInvoiceConfigDto cfg = ReadForm();
            string error = ValidateSave(cfg);
            if (error != null) { SetStatus(error, ErrorColor); return; }
            EInvoiceProviderInfo info = EInvoiceProviderFactory.InfoOf(cfg.ProviderCode);
            // Asks before switching away from the active provider. Any answer other than Yes
            // aborts before the form goes busy.
            if (activeProvider != null && activeProvider != cfg.ProviderCode
                && Msg.Question("Chuyển nhà cung cấp hóa đơn điện tử từ " + EInvoiceProviders.DisplayName(activeProvider)
                    + " sang " + info.DisplayName + "?\r\nHóa đơn mới sẽ xuất qua " + info.DisplayName
                    + ". Hóa đơn đã xuất vẫn đồng bộ / tải file qua nhà cung cấp cũ.", "") != DialogResult.Yes) return;
            SetBusy(true, cfg.DefaultIssueMode == "HSM" ? "Đang kiểm tra chứng thư số trên server..." : "Đang lưu...");
            try
            {
                // For HSM on a provider that supports the check, a count of zero remote
                // certificates blocks the save and keeps the form open, and the finally block
                // re-enables the controls.
                if (cfg.DefaultIssueMode == "HSM" && info.SupportsCertificateCheck)
                {
                    int certs = await Task.Run(() => EInvoiceProviderFactory.Create(cfg, null).CountRemoteCertificates());
                    if (certs == 0)
                    {
                        SetStatus("Tài khoản " + info.DisplayName + " chưa có chứng thư số ký trên server nên không phát hành ngay được. Chọn cách ký trên portal hoặc liên hệ nhà cung cấp đăng ký ký số từ xa.", ErrorColor);
                        return;
                    }
                }
                // Saves the record and then the sync schedule in one worker task. An exception
                // from either is logged and shown, and the in-memory state below is not updated.
                await Task.Run(delegate
                {
                    repo.SaveConfig(cfg);
                    repo.SetSyncSchedule(cfg.AutoSyncMinutes);
                });
                // Brings the cached state in line with what was just saved before the form closes
                // with OK.
                current = cfg;
                saved[cfg.ProviderCode] = cfg;
                activeProvider = cfg.ProviderCode;
                Msg.SaveOk(null);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                log.Error("Lưu cấu hình HĐĐT lỗi: " + ex);
                SetStatus("Lưu không thành công: " + ex.Message, ErrorColor);
            }
            finally { if (!this.IsDisposed) SetBusy(false, null); }
        }

        /// <summary>
        /// Toggles every action control together. A null message leaves the status text alone, so
        /// the final success or error text survives SetBusy(false, null).
        /// </summary>
        private void SetBusy(bool value, string message)
        {
            busy = value;
            btnTest.Enabled = !value;
            btnLoadTemplates.Enabled = !value;
            cboProvider.Enabled = !value;
            this.btnF4Enabled = !value;
            this.UseWaitCursor = value;
            if (message != null) SetStatus(message, MutedColor);
        }

        /// <summary>
        /// A null text clears the label.
        /// </summary>
        private void SetStatus(string text, Color color)
        {
            lblStatus.ForeColor = color;
            lblStatus.Text = text ?? "";
        }

        // ---------- designer ----------

        private System.ComponentModel.IContainer components = null;
        private FlatLabel lblKetNoi;
        private SydaraComboBox cboProvider;
        private TextEditor txtBaseUrl;
        private TextEditor txtTaxCode;
        private TextEditor txtUsername;
        private TextEditor txtPassword;
        /// <summary>
        /// Holds ClientId, or AccountName when VNPT_INVOICE is shown.
        /// </summary>
        private TextEditor txtClientId;
        /// <summary>
        /// Holds ClientSecret, or AccountPassword when VNPT_INVOICE is shown.
        /// </summary>
        private TextEditor txtClientSecret;
        private NormalButton btnTest;
        private NormalButton btnLoadTemplates;
        private FlatLabel lblMacDinh;
        private SydaraComboBox cboSeries;
        private SydaraComboBox cboRetailSeries;
        private SydaraComboBox cboVatRate;
        private SydaraComboBox cboSignMode;
        private SydaraComboBox cboAutoSync;
        private AdaCheckBox chkAutoEmail;
        private FlatLabel lblStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the two button handlers. Each SetChildIndex
        /// call moves its control to index 0, so lblStatus ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblKetNoi = new FlatLabel();
            this.cboProvider = new SydaraComboBox();
            this.txtBaseUrl = new TextEditor();
            this.txtTaxCode = new TextEditor();
            this.txtUsername = new TextEditor();
            this.txtPassword = new TextEditor();
            this.txtClientId = new TextEditor();
            this.txtClientSecret = new TextEditor();
            this.btnTest = new NormalButton();
            this.btnLoadTemplates = new NormalButton();
            this.lblMacDinh = new FlatLabel();
            this.cboSeries = new SydaraComboBox();
            this.cboRetailSeries = new SydaraComboBox();
            this.cboVatRate = new SydaraComboBox();
            this.cboSignMode = new SydaraComboBox();
            this.cboAutoSync = new SydaraComboBox();
            this.chkAutoEmail = new AdaCheckBox();
            this.lblStatus = new FlatLabel();
            this.SuspendLayout();
            // 
            // lblKetNoi
            // 
            this.lblKetNoi.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            this.lblKetNoi.Location = new Point(16, 58);
            this.lblKetNoi.Name = "lblKetNoi";
            this.lblKetNoi.Size = new Size(668, 24);
            this.lblKetNoi.TabIndex = 0;
            this.lblKetNoi.Text = "Kết nối nhà cung cấp hóa đơn điện tử";
            // 
            // cboProvider
            // 
            this.cboProvider.aaLabelWidth = 140;
            this.cboProvider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboProvider.BackColor = Color.White;
            this.cboProvider.HideCode = false;
            this.cboProvider.Label = "Nhà cung cấp";
            this.cboProvider.Location = new Point(16, 88);
            this.cboProvider.Margin = new Padding(4);
            this.cboProvider.Name = "cboProvider";
            this.cboProvider.Size = new Size(668, 34);
            this.cboProvider.TabIndex = 0;
            // 
            // txtBaseUrl
            // 
            this.txtBaseUrl.aaLabelWidth = 140;
            this.txtBaseUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtBaseUrl.BackColor = Color.White;
            this.txtBaseUrl.Label = "Địa chỉ API";
            this.txtBaseUrl.Location = new Point(16, 128);
            this.txtBaseUrl.Margin = new Padding(4);
            this.txtBaseUrl.Name = "txtBaseUrl";
            this.txtBaseUrl.Size = new Size(668, 34);
            this.txtBaseUrl.TabIndex = 1;
            // 
            // txtTaxCode
            // 
            this.txtTaxCode.aaLabelWidth = 140;
            this.txtTaxCode.BackColor = Color.White;
            this.txtTaxCode.Label = "Mã số thuế";
            this.txtTaxCode.Location = new Point(16, 168);
            this.txtTaxCode.Margin = new Padding(4);
            this.txtTaxCode.Name = "txtTaxCode";
            this.txtTaxCode.Size = new Size(340, 34);
            this.txtTaxCode.TabIndex = 2;
            // 
            // txtUsername
            // 
            this.txtUsername.aaLabelWidth = 140;
            this.txtUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtUsername.BackColor = Color.White;
            this.txtUsername.Label = "Tài khoản";
            this.txtUsername.Location = new Point(16, 208);
            this.txtUsername.Margin = new Padding(4);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new Size(668, 34);
            this.txtUsername.TabIndex = 3;
            // 
            // txtPassword
            // 
            this.txtPassword.aaLabelWidth = 140;
            this.txtPassword.BackColor = Color.White;
            this.txtPassword.Label = "Mật khẩu";
            this.txtPassword.Location = new Point(16, 248);
            this.txtPassword.Margin = new Padding(4);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '●';
            this.txtPassword.Size = new Size(340, 34);
            this.txtPassword.TabIndex = 4;
            // 
            // txtClientId
            // 
            this.txtClientId.aaLabelWidth = 140;
            this.txtClientId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtClientId.BackColor = Color.White;
            this.txtClientId.Label = "Client ID";
            this.txtClientId.Location = new Point(16, 288);
            this.txtClientId.Margin = new Padding(4);
            this.txtClientId.Name = "txtClientId";
            this.txtClientId.Size = new Size(668, 34);
            this.txtClientId.TabIndex = 5;
            // 
            // txtClientSecret
            // 
            this.txtClientSecret.aaLabelWidth = 140;
            this.txtClientSecret.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtClientSecret.BackColor = Color.White;
            this.txtClientSecret.Label = "Client Secret";
            this.txtClientSecret.Location = new Point(16, 328);
            this.txtClientSecret.Margin = new Padding(4);
            this.txtClientSecret.Name = "txtClientSecret";
            this.txtClientSecret.PasswordChar = '●';
            this.txtClientSecret.Size = new Size(668, 34);
            this.txtClientSecret.TabIndex = 6;
            // 
            // btnTest
            // 
            this.btnTest.BackColor = Color.White;
            this.btnTest.BorderRadius = 5;
            this.btnTest.BorderSize = 1;
            this.btnTest.FlatStyle = FlatStyle.Flat;
            this.btnTest.IconChar = IconChar.Plug;
            this.btnTest.IconFont = IconFont.Auto;
            this.btnTest.IconSize = 18;
            this.btnTest.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnTest.Location = new Point(160, 372);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new Size(170, 34);
            this.btnTest.TabIndex = 7;
            this.btnTest.Text = "Kiểm tra kết nối";
            this.btnTest.TextAlign = ContentAlignment.MiddleRight;
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Variant = ButtonVariant.Outline;
            this.btnTest.Click += new EventHandler(this.btnTest_Click);
            // 
            // btnLoadTemplates
            // 
            this.btnLoadTemplates.BackColor = Color.White;
            this.btnLoadTemplates.BorderRadius = 5;
            this.btnLoadTemplates.BorderSize = 1;
            this.btnLoadTemplates.FlatStyle = FlatStyle.Flat;
            this.btnLoadTemplates.IconChar = IconChar.Download;
            this.btnLoadTemplates.IconFont = IconFont.Auto;
            this.btnLoadTemplates.IconSize = 18;
            this.btnLoadTemplates.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnLoadTemplates.Location = new Point(338, 372);
            this.btnLoadTemplates.Name = "btnLoadTemplates";
            this.btnLoadTemplates.Size = new Size(180, 34);
            this.btnLoadTemplates.TabIndex = 8;
            this.btnLoadTemplates.Text = "Tải mẫu / ký hiệu";
            this.btnLoadTemplates.TextAlign = ContentAlignment.MiddleRight;
            this.btnLoadTemplates.UseVisualStyleBackColor = false;
            this.btnLoadTemplates.Variant = ButtonVariant.Outline;
            this.btnLoadTemplates.Click += new EventHandler(this.btnLoadTemplates_Click);
            // 
            // lblMacDinh
            // 
            this.lblMacDinh.Font = new Font("Segoe UI", 10F, FontStyle.Bold);
            this.lblMacDinh.Location = new Point(16, 422);
            this.lblMacDinh.Name = "lblMacDinh";
            this.lblMacDinh.Size = new Size(668, 24);
            this.lblMacDinh.TabIndex = 9;
            this.lblMacDinh.Text = "Mặc định khi xuất hóa đơn";
            // 
            // cboSeries
            // 
            this.cboSeries.aaLabelWidth = 140;
            this.cboSeries.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboSeries.BackColor = Color.White;
            this.cboSeries.Label = "Ký hiệu hóa đơn";
            this.cboSeries.Location = new Point(16, 452);
            this.cboSeries.Margin = new Padding(4);
            this.cboSeries.Name = "cboSeries";
            this.cboSeries.HideCode = false;
            this.cboSeries.Size = new Size(668, 34);
            this.cboSeries.TabIndex = 10;
            // 
            // cboRetailSeries
            // 
            this.cboRetailSeries.aaLabelWidth = 140;
            this.cboRetailSeries.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboRetailSeries.BackColor = Color.White;
            this.cboRetailSeries.HideCode = false;
            this.cboRetailSeries.Label = "Ký hiệu bán lẻ";
            this.cboRetailSeries.Location = new Point(16, 492);
            this.cboRetailSeries.Margin = new Padding(4);
            this.cboRetailSeries.Name = "cboRetailSeries";
            this.cboRetailSeries.Size = new Size(668, 34);
            this.cboRetailSeries.TabIndex = 16;
            // 
            // cboVatRate
            // 
            this.cboVatRate.aaLabelWidth = 140;
            this.cboVatRate.BackColor = Color.White;
            this.cboVatRate.Label = "Thuế suất mặc định";
            this.cboVatRate.Location = new Point(16, 572);
            this.cboVatRate.Margin = new Padding(4);
            this.cboVatRate.Name = "cboVatRate";
            this.cboVatRate.HideCode = false;
            this.cboVatRate.Size = new Size(400, 34);
            this.cboVatRate.TabIndex = 11;
            // 
            // cboSignMode
            // 
            this.cboSignMode.aaLabelWidth = 140;
            this.cboSignMode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cboSignMode.BackColor = Color.White;
            this.cboSignMode.HideCode = false;
            this.cboSignMode.Label = "Ký số";
            this.cboSignMode.Location = new Point(16, 532);
            this.cboSignMode.Margin = new Padding(4);
            this.cboSignMode.Name = "cboSignMode";
            this.cboSignMode.Size = new Size(668, 34);
            this.cboSignMode.TabIndex = 14;
            // 
            // cboAutoSync
            // 
            this.cboAutoSync.aaLabelWidth = 140;
            this.cboAutoSync.BackColor = Color.White;
            this.cboAutoSync.HideCode = false;
            this.cboAutoSync.Label = "Tự đồng bộ";
            this.cboAutoSync.Location = new Point(16, 612);
            this.cboAutoSync.Margin = new Padding(4);
            this.cboAutoSync.Name = "cboAutoSync";
            this.cboAutoSync.Size = new Size(400, 34);
            this.cboAutoSync.TabIndex = 15;
            // 
            // chkAutoEmail
            // 
            this.chkAutoEmail.BackColor = Color.White;
            this.chkAutoEmail.Label = "Tự gửi email cho khách sau khi phát hành";
            this.chkAutoEmail.Location = new Point(160, 654);
            this.chkAutoEmail.Name = "chkAutoEmail";
            this.chkAutoEmail.Size = new Size(500, 28);
            this.chkAutoEmail.TabIndex = 12;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblStatus.Font = new Font("Segoe UI", 9F);
            this.lblStatus.Location = new Point(16, 690);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(668, 40);
            this.lblStatus.TabIndex = 13;
            // 
            // S04F_EInvoiceConfig
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(700, 780);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.chkAutoEmail);
            this.Controls.Add(this.cboAutoSync);
            this.Controls.Add(this.cboSignMode);
            this.Controls.Add(this.cboVatRate);
            this.Controls.Add(this.cboRetailSeries);
            this.Controls.Add(this.cboSeries);
            this.Controls.Add(this.lblMacDinh);
            this.Controls.Add(this.btnLoadTemplates);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtClientSecret);
            this.Controls.Add(this.txtClientId);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.txtTaxCode);
            this.Controls.Add(this.txtBaseUrl);
            this.Controls.Add(this.cboProvider);
            this.Controls.Add(this.lblKetNoi);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "S04F_EInvoiceConfig";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Cấu hình hóa đơn điện tử";
            this.Controls.SetChildIndex(this.lblKetNoi, 0);
            this.Controls.SetChildIndex(this.cboProvider, 0);
            this.Controls.SetChildIndex(this.txtBaseUrl, 0);
            this.Controls.SetChildIndex(this.txtTaxCode, 0);
            this.Controls.SetChildIndex(this.txtUsername, 0);
            this.Controls.SetChildIndex(this.txtPassword, 0);
            this.Controls.SetChildIndex(this.txtClientId, 0);
            this.Controls.SetChildIndex(this.txtClientSecret, 0);
            this.Controls.SetChildIndex(this.btnTest, 0);
            this.Controls.SetChildIndex(this.btnLoadTemplates, 0);
            this.Controls.SetChildIndex(this.lblMacDinh, 0);
            this.Controls.SetChildIndex(this.cboSeries, 0);
            this.Controls.SetChildIndex(this.cboRetailSeries, 0);
            this.Controls.SetChildIndex(this.cboVatRate, 0);
            this.Controls.SetChildIndex(this.cboSignMode, 0);
            this.Controls.SetChildIndex(this.cboAutoSync, 0);
            this.Controls.SetChildIndex(this.chkAutoEmail, 0);
            this.Controls.SetChildIndex(this.lblStatus, 0);
            this.ResumeLayout(false);
        }
    }
}
