/*
 * Lets the user view and replace a masked API key and pick one of two e-invoice providers, each
 * with its own credential form. On load both provider cards are hidden and the radio for the
 * handler's current provider is checked, which raises CheckedChanged to show that card and fill it
 * from stored credentials. The API key box has two states, view and edit, and the cancel button's
 * visibility records which one is active; LoadApiKey always returns it to view. Each provider's
 * save button checks required fields, builds a request and passes it to the handler through
 * SaveAuth, which logs failures and shows them to the user.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrineVo;
using static PrineVo.Views;
using NLog;

namespace TalriRo.Invoices
{
    [ToolboxItem(false)]
    public partial class PanelInvoiceSetting : UserControl
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Holds the key as last read from AppApis; the text box only ever shows a masked prefix of
        /// it.
        /// </summary>
        private string currentApiKey = "";
        private InvoiceAuthHandler handler = new InvoiceAuthHandler();

        public PanelInvoiceSetting()
        {
            InitializeComponent();
        }

        private void PanelInvoiceSetting_Load(object sender, EventArgs e)
        {
            radVnpt.Tag = InvoiceProvider.vnpt;
            radMInvoice.Tag = InvoiceProvider.minv;
            // This default stays only if no stored credentials are loaded, because
            // RetrieveProvider overwrites the field with the stored value.
            txtMInvoiceMaDVCS.Text = "VP";
            // Both cards start hidden; checking a radio below raises its CheckedChanged handler,
            // which shows the matching card.
            grpVnpt.Visible = false;
            grpMInvoice.Visible = false;
            try
            {
                LoadApiKey();
                InvoiceProvider? current = handler.CurrentProvider;
                if (current != null)
                {
                    // Any provider value other than these two leaves both radios unchecked and
                    // both cards hidden.
                    switch (current)
                    {
                        case InvoiceProvider.vnpt:
                            radVnpt.Checked = true;
                            break;
                        case InvoiceProvider.minv:
                            radMInvoice.Checked = true;
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                log.ErrorException("Load thiết lập hóa đơn điện tử", exception);
                Msg.Error("Không tải được thiết lập hóa đơn điện tử: " + exception.Message);
            }
        }

        /// <summary>
        /// The cancel button is shown only while editing, so its visibility doubles as the
        /// edit-mode flag.
        /// </summary>
        private bool IsEditingApiKey
        {
            get { return btnCancelApiKey.Visible; }
        }

        /// <summary>
        /// The same button works in two steps: the first click clears the box and enters edit mode,
        /// and the second click validates and saves.
        /// </summary>
        private void btnCapNhatApiKey_Click(object sender, EventArgs e)
        {
            if (!IsEditingApiKey)
            {
                btnCancelApiKey.Visible = true;
                btnCapNhatApiKey.Text = "Lưu";
                txtApiKey.AllowEdit = true;
                txtApiKey.Text = "";
                txtApiKey.Focus();
                return;
            }

            // The key must start with "ak_" and contain no '*', so masked text such as "ak_12***"
            // can never be saved back as a key.
            string apiKey = (txtApiKey.Text ?? "").Trim();
            if (string.IsNullOrEmpty(apiKey)
                || !apiKey.StartsWith("ak_")
                || apiKey.Contains("*"))
            {
                Msg.Warning("Api Key không hợp lệ, vui lòng liên hệ Sydara!");
                return;
            }

            try
            {
                AppApis.SaveApiKey(apiKey);
                Msg.SaveOk();
                // Reloading masks the new key and leaves edit mode; on failure edit mode stays, so
                // the user can correct the key and retry.
                LoadApiKey();
            }
            catch (Exception exception)
            {
                log.ErrorException("Lưu Api Key", exception);
                Msg.Error("Lưu Api Key không thành công. " + exception.Message);
            }
        }

        private void btnCancelApiKey_Click(object sender, EventArgs e)
        {
            LoadApiKey();
        }

        private void LoadApiKey()
        {
            currentApiKey = AppApis.GetApiKey() ?? "";
            // Shows at most the first five characters plus "***": "ak_abcdef" becomes "ak_ab***",
            // a short "ak" becomes "ak***", and an empty key shows nothing.
            txtApiKey.Text = string.IsNullOrEmpty(currentApiKey)
                ? ""
                : currentApiKey.Substring(0, Math.Min(5, currentApiKey.Length)) + "***";
            txtApiKey.AllowEdit = false;
            btnCancelApiKey.Visible = false;
            btnCapNhatApiKey.Text = "Sửa";
        }

        private void radVnpt_CheckedChanged(object sender, EventArgs e)
        {
            grpVnpt.Visible = radVnpt.Checked;
            if (radVnpt.Checked)
            {
                RetrieveProvider(InvoiceProvider.vnpt);
            }
        }

        private void radMInvoice_CheckedChanged(object sender, EventArgs e)
        {
            grpMInvoice.Visible = radMInvoice.Checked;
            if (radMInvoice.Checked)
            {
                RetrieveProvider(InvoiceProvider.minv);
            }
        }

        /// <summary>
        /// Loads stored credentials only while the User field is empty, so switching radios back
        /// and forth does not wipe what the user has typed. A null result leaves the fields
        /// unchanged.
        /// </summary>
        private void RetrieveProvider(InvoiceProvider provider)
        {
            try
            {
                switch (provider)
                {
                    case InvoiceProvider.vnpt:
                        if (!string.IsNullOrEmpty(txtVnptUser.Text))
                        {
                            return;
                        }
                        VnptAuthRequest vnpt = handler.Retrieve<VnptAuthRequest>(provider);
                        if (vnpt != null)
                        {
                            txtVnptTenant.Text = vnpt.Tenant;
                            txtVnptUser.Text = vnpt.User;
                            txtVnptPass.Text = vnpt.Pass;
                            txtVnptAccount.Text = vnpt.Account;
                            txtVnptAccountPass.Text = vnpt.AccountPass;
                            txtVnptPattern.Text = vnpt.Pattern;
                            txtVnptSerial.Text = vnpt.Serial;
                        }
                        break;
                    case InvoiceProvider.minv:
                        if (!string.IsNullOrEmpty(txtMInvoiceUser.Text))
                        {
                            return;
                        }
                        MInvoiceRequest minv = handler.Retrieve<MInvoiceRequest>(provider);
                        if (minv != null)
                        {
                            txtMInvoiceTenant.Text = minv.Tenant;
                            txtMInvoiceUser.Text = minv.User;
                            txtMInvoicePass.Text = minv.Pass;
                            txtMInvoiceMaDVCS.Text = minv.MaDVCS;
                            txtMInvoiceSerial.Text = minv.Serial;
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                log.ErrorException("Đọc tài khoản hóa đơn điện tử " + provider, exception);
                Msg.Error("Không đọc được tài khoản đã lưu: " + exception.Message);
            }
        }

        /// <summary>
        /// Whitespace-only text counts as empty. Callers chain these checks with ||, so only the
        /// first empty field gets a warning and the focus.
        /// </summary>
        private static bool Require(TextEditor txt, string name)
        {
            if (string.IsNullOrWhiteSpace(txt.Text))
            {
                Msg.Warning(name + " không được để trống");
                txt.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// The title comes from the radio's text and is used only in messages; errors are logged
        /// and shown, not rethrown.
        /// </summary>
        private void SaveAuth(InvoiceProvider provider, InvoiceAuthRequest request, string title)
        {
            try
            {
                handler.SaveAuth(provider, request);
                Msg.Info("Đã lưu tài khoản " + title + ".");
            }
            catch (Exception exception)
            {
                log.ErrorException("Lưu tài khoản " + title, exception);
                Msg.Error("Lưu tài khoản " + title + " không thành công. " + exception.Message);
            }
        }

        private void btnSaveVnpt_Click(object sender, EventArgs e)
        {
            if (!Require(txtVnptTenant, "Sub-domain")
                || !Require(txtVnptUser, "User")
                || !Require(txtVnptPass, "Pass")
                || !Require(txtVnptAccount, "Account")
                || !Require(txtVnptAccountPass, "Account pass")
                || !Require(txtVnptPattern, "Mẫu hóa đơn")
                || !Require(txtVnptSerial, "Ký hiệu hóa đơn"))
            {
                return;
            }
            VnptAuthRequest request = new VnptAuthRequest();
            request.Tenant = txtVnptTenant.Text.Trim();
            request.User = txtVnptUser.Text.Trim();
            // Passwords are stored exactly as typed, while the other fields are trimmed.
            request.Pass = txtVnptPass.Text;
            request.Account = txtVnptAccount.Text.Trim();
            request.AccountPass = txtVnptAccountPass.Text;
            request.Pattern = txtVnptPattern.Text.Trim();
            request.Serial = txtVnptSerial.Text.Trim();
            SaveAuth(InvoiceProvider.vnpt, request, radVnpt.Text);
        }

        private void btnSaveMInvoice_Click(object sender, EventArgs e)
        {
            // Mã DVCS is not checked here; it starts as "VP" on load but may be saved empty if the
            // user clears it.
            if (!Require(txtMInvoiceTenant, "Sub-domain")
                || !Require(txtMInvoiceUser, "User")
                || !Require(txtMInvoicePass, "Pass")
                || !Require(txtMInvoiceSerial, "Ký hiệu hóa đơn"))
            {
                return;
            }
            MInvoiceRequest request = new MInvoiceRequest();
            request.Tenant = txtMInvoiceTenant.Text.Trim();
            request.User = txtMInvoiceUser.Text.Trim();
            request.Pass = txtMInvoicePass.Text;
            request.MaDVCS = txtMInvoiceMaDVCS.Text.Trim();
            request.Serial = txtMInvoiceSerial.Text.Trim();
            SaveAuth(InvoiceProvider.minv, request, radMInvoice.Text);
        }
    }
}
