/*
 * Lets the user set an API key and choose between two e-invoice providers, each with its own group
 * of login and invoice fields. On load, the control tags the radio buttons, shows the masked
 * stored key and checks the radio for the saved provider. Checking a radio fires its
 * CheckedChanged handler, which enables that provider's group and fills empty fields from the
 * shared handler. The API key box switches between view and edit mode; the visibility of the
 * cancel button records which mode is active. Each save button checks its required fields and
 * passes a request object to the same handler.
 */
using TalriRo.Invoices;
using static PrineVo.Views;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalriRo.Invoices
{
    [ToolboxItem(false)]
    public partial class PanelInvoiceSetting : UserControl
    {
        /// <summary>
        /// The unmasked key from the last LoadApiKey call. The edit flow compares against its
        /// masked form to tell an untouched box from a new key.
        /// </summary>
        string currentApiKey = "";
        /// <summary>
        /// One handler instance serves the saved provider lookup, field retrieval and both saves.
        /// </summary>
        InvoiceAuthHandler handler = new InvoiceAuthHandler();
        public PanelInvoiceSetting()
        {
            InitializeComponent();
        }

        private void PanelInvoiceSetting_Load(object sender, EventArgs e)
        {
            // The tags hold each radio's provider value. No code in this class reads them back.
            this.radVnpt.Tag = InvoiceProvider.vnpt;
            this.radMInvoice.Tag = InvoiceProvider.minv;
            // Default shown before any stored M-Invoice data is loaded. RetrieveProvider
            // overwrites it when stored data exists, because it only checks the user field, which
            // is still empty here.
            this.txtMInvoiceMaDVCS.Text = "VP";

            LoadApiKey();

            // Setting Checked below raises CheckedChanged, so the matching group is enabled and
            // filled as part of loading. A null provider leaves both groups disabled, as the
            // designer sets them.
            var currentProvider = this.handler.CurrentProvider;
            if (currentProvider != null)
            {
                switch (currentProvider)
                {
                    case InvoiceProvider.vnpt:
                        this.radVnpt.Checked = true;
                        break;
                    case InvoiceProvider.minv:
                        this.radMInvoice.Checked = true;
                        break;
                }
            }
        }

        private void btnCapNhatApiKey_Click(object sender, EventArgs e)
        {
            // A visible cancel button means edit mode, so this click saves. Otherwise the click
            // only enters edit mode.
            if (btnCancelApiKey.Visible)
            {
                var apiKey = txtApiKey.Text.Trim();
                // The key is rejected unless, after trimming, it starts with "ak_". A masked
                // "ak_9F***" left unedited keeps the stored key and only leaves edit mode.
                if (!string.IsNullOrEmpty(currentApiKey) && apiKey == MaskApiKey(currentApiKey))
                {
                    LoadApiKey();
                    return;
                }
                if (string.IsNullOrEmpty(apiKey) || !apiKey.StartsWith("ak_"))
                {
                    Msg.Warning("Api Key không hợp lệ, vui lòng liên hệ Sydara!");
                    return;
                }

                // Only the trimmed text is saved, so "  ak_123 " is stored as "ak_123".
                AppApis.SaveApiKey(apiKey);

                Msg.SaveOk();

                // Reloads from storage so the box shows the new key masked and the control returns
                // to view mode.
                LoadApiKey();
            }
            else
            {
                btnCancelApiKey.Visible = true;
                btnCapNhatApiKey.Text = "Lưu";
            }
        }

        private void btnCancelApiKey_Click(object sender, EventArgs e)
        {
            btnCancelApiKey.Visible = false;
            btnCapNhatApiKey.Text = "Sửa";
            // Throws away whatever was typed by redisplaying the stored key.
            LoadApiKey();
        }

        private void LoadApiKey()
        {
            currentApiKey = AppApis.GetApiKey();

            // Shows only the first five characters followed by "***", e.g. "ak_9Fx…" becomes
            // "ak_9F***". A stored key shorter than five characters is shown whole before "***".
            txtApiKey.Text = string.IsNullOrEmpty(currentApiKey) ? "" : MaskApiKey(currentApiKey);

            btnCancelApiKey.Visible = false;
            btnCapNhatApiKey.Text = "Sửa";
        }

        private static string MaskApiKey(string key)
        {
            // Math.Min keeps Substring in range. For "ak_", Substring(0, 5) would throw, while
            // Substring(0, 3) yields "ak_***".
            return key.Substring(0, Math.Min(5, key.Length)) + "***";
        }

        private void radVnpt_CheckedChanged(object sender, EventArgs e)
        {
            // The handler runs both when the radio is checked and when it is unchecked, so this
            // line also disables the group when the other provider is picked.
            this.grpVnpt.Enabled = this.radVnpt.Checked;
            this.btnSaveVnpt.Enabled = radVnpt.Checked;

            // Runs on both check and uncheck. Retrieval is harmless on uncheck because it only
            // fills an empty user field.
            this.RetrieveProvider(InvoiceProvider.vnpt);
        }

        private void radMInvoice_CheckedChanged(object sender, EventArgs e)
        {
            this.grpMInvoice.Enabled = this.radMInvoice.Checked;
            this.btnSaveMInvoice.Enabled = radMInvoice.Checked;

            this.RetrieveProvider(InvoiceProvider.minv);
        }

        private void RetrieveProvider(InvoiceProvider provider)
        {
            switch (provider)
            {
                case InvoiceProvider.vnpt:
                    // An empty user field means the group has not been filled yet. Typed or
                    // already loaded values are never overwritten.
                    if (string.IsNullOrEmpty(this.txtVnptUser.Text))
                    {
                        var vnptInfo = this.handler.Retrieve<VnptAuthRequest>(provider);
                        // A null result leaves the fields as they are, including any default
                        // already set.
                        if (vnptInfo != null)
                        {
                            this.txtVnptTenant.Text = vnptInfo.Tenant;
                            this.txtVnptUser.Text = vnptInfo.User;
                            this.txtVnptPass.Text = vnptInfo.Pass;
                            this.txtVnptAccount.Text = vnptInfo.Account;
                            this.txtVnptAccountPass.Text = vnptInfo.AccountPass;
                            this.txtVnptPattern.Text = vnptInfo.Pattern;
                            this.txtVnptSerial.Text = vnptInfo.Serial;
                        }
                    }

                    break;
                case InvoiceProvider.minv:
                    if (string.IsNullOrEmpty(this.txtMInvoiceUser.Text))
                    {
                        var minvInfo = this.handler.Retrieve<MInvoiceRequest>(provider);
                        if (minvInfo != null)
                        {
                            this.txtMInvoiceTenant.Text = minvInfo.Tenant;
                            this.txtMInvoiceUser.Text = minvInfo.User;
                            this.txtMInvoicePass.Text = minvInfo.Pass;
                            this.txtMInvoiceMaDVCS.Text = minvInfo.MaDVCS;
                            this.txtMInvoiceSerial.Text = minvInfo.Serial;
                        }
                    }

                    break;
            }
        }

        private void btnSaveVnpt_Click(object sender, EventArgs e)
        {
            // The fields are checked in screen order, and only the first empty one is reported.
            // The text is not trimmed, so a value of spaces passes.
            if (string.IsNullOrEmpty(this.txtVnptTenant.Text))
            {
                Msg.Warning("Tenant không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtVnptUser.Text))
            {
                Msg.Warning("User không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtVnptPass.Text))
            {
                Msg.Warning("Pass không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtVnptAccount.Text))
            {
                Msg.Warning("Account không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtVnptAccountPass.Text))
            {
                Msg.Warning("AccountPass không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtVnptPattern.Text))
            {
                Msg.Warning("Mẫu hóa đơn không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtVnptSerial.Text))
            {
                Msg.Warning("Ký hiệu hóa đơn không được để trống");
                return;
            }

            // All seven fields are passed exactly as typed, without trimming.
            var info = new VnptAuthRequest()
            {
                Tenant = this.txtVnptTenant.Text,
                User = this.txtVnptUser.Text,
                Pass = this.txtVnptPass.Text,
                Account = this.txtVnptAccount.Text,
                AccountPass = this.txtVnptAccountPass.Text,
                Pattern = this.txtVnptPattern.Text,
                Serial = this.txtVnptSerial.Text
            };
            this.handler.SaveAuth(InvoiceProvider.vnpt, info);

        }

        private void btnSaveMInvoice_Click(object sender, EventArgs e)
        {
            // Tenant, user, pass and serial are checked in that order. MaDVCS is sent exactly as
            // it stands, including the "VP" default set at load.
            if (string.IsNullOrEmpty(this.txtMInvoiceTenant.Text))
            {
                Msg.Warning("Tenant không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtMInvoiceUser.Text))
            {
                Msg.Warning("User không được để trống");
                return;
            }
            if (string.IsNullOrEmpty(this.txtMInvoicePass.Text))
            {
                Msg.Warning("Pass không được để trống");
                return;
            }

            if (string.IsNullOrEmpty(this.txtMInvoiceSerial.Text))
            {
                Msg.Warning("Ký hiệu hóa đơn không được để trống");
                return;
            }

            var info = new MInvoiceRequest()
            {
                Tenant = this.txtMInvoiceTenant.Text,
                User = this.txtMInvoiceUser.Text,
                Pass = this.txtMInvoicePass.Text,
                MaDVCS = this.txtMInvoiceMaDVCS.Text,
                Serial = this.txtMInvoiceSerial.Text
            };
            this.handler.SaveAuth(InvoiceProvider.minv, info);
        }
    }
}
