/*
 * Lets the user edit, test and save the settings for the daily automatic report email: the SMTP
 * account, recipients, send time, subject, body and which reports to attach. On load, the stored
 * setting is read and pushed into the controls by SetData, which fills in defaults for missing or
 * out-of-range values. GetData builds a new setting object from the controls, and both the save
 * key and the test button use it. Report entries use either POS or BILL type variants, depending
 * on AppTypes.IsPos.
 */
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RalnoDex.AutoEmailReport
{
    [MenuForm("lblS513_SendMailReport")]
    public partial class FrmEmailReportConfig : SydaraForm
    {
        public FrmEmailReportConfig()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// GetData never sets LastRun, so it is copied from a fresh load of the stored setting to
        /// carry the saved value over instead of the new object's default. The boolean from
        /// SaveConfig picks the error or success message.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            var config = GetData();
            config.LastRun = new EmailReportSetting().LoadConfig().LastRun;
            if (!config.SaveConfig())
            {
                Msg.Error("Không lưu được cấu hình gửi email");
            }
            else
            {
                Msg.SaveOk();
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                // DoEvents lets the wait cursor paint before the test send blocks the UI thread.
                Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                var config = GetData();
                // Test reports failure by throwing, and the exception text is appended to the
                // error message; the finally block resets the cursor on both paths.
                EmailReportService.Test(config);
                Cursor = Cursors.Default;
                Msg.Info("Cấu hình gửi email thành công", "");
            }
            catch (Exception ex)
            {
                Msg.Error("Cấu hình gửi email không thành công, " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void FrmEmailConfig_Load(object sender, EventArgs e)
        {
            var config = new EmailReportSetting().LoadConfig();
            SetData(config);
        }

        /// <summary>
        /// A null setting is replaced by its Default() and a null email block by an empty one, so
        /// every later read can dereference config.email.
        /// </summary>
        private void SetData(EmailReportSetting config)
        {
            if (config == null)
            {
                config = new EmailReportSetting().Default();
            }

            if (config.email == null)
            {
                config.email = new EmailSetting();
            }

            txtEmailHost.Text = string.IsNullOrEmpty(config.email.Host) ? "smtp.gmail.com" : config.email.Host;
            // Assigning a NumericUpDown Value outside Minimum..Maximum (1..65536 here) throws, so
            // such ports fall back to 587; for example, a stored Port of 0 shows 587.
            numEmailPort.Value = (config.email.Port < numEmailPort.Minimum || config.email.Port > numEmailPort.Maximum) ? 587 : config.email.Port;

            radEmailProtocolSSL.Checked = config.email.Protocol == MailProtocol.SSL;
            radEmailProtocolNone.Checked = config.email.Protocol == MailProtocol.NONE;
            radEmailProtocolTLS.Checked = config.email.Protocol == MailProtocol.TLS;

            // Each radio is set by equality, so a protocol value matching none of the three leaves
            // all unchecked, and SSL is then forced on.
            if (!radEmailProtocolSSL.Checked && !radEmailProtocolNone.Checked && !radEmailProtocolTLS.Checked)
            {
                radEmailProtocolSSL.Checked = true;
            }

            // From is set before Username because changing the from address copies it into the
            // username box; assigning Username afterwards keeps the stored username on load.
            txtEmailFromAddress.Text = config.email.From ?? "";
            txtEmailFromName.Text = string.IsNullOrEmpty(config.email.FromName) ? "Sydara" : config.email.FromName;
            txtEmailUsername.Text = config.email.Username ?? "";
            txtEmailPassword.Text = config.email.Password ?? "";

            txtSendTo.Text = config.email.To ?? "";
            txtSendCC.Text = config.email.CC ?? "";

            // A null subject or body keeps whatever text the box already holds.
            txtSubject.Text = config.Subject ?? txtSubject.Text;
            txtBody.Text = config.Body ?? txtBody.Text;

            chkEnable.Checked = config.Enable;
            // The delivery report checkbox is only shown when AppTypes.IsPos is true.
            chkBaoCaoGiaoHang.Visible = AppTypes.IsPos;

            // Each checkbox matches either the POS or the BILL variant of its report, so entries
            // saved under either mode load. A missing entry unchecks the box. A null or empty list
            // leaves the designer defaults, which are all checked.
            if (config.reports != null && config.reports.Count > 0)
            {
                var banHang = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_BAN_HANG || p.Type == ReportEmailType.BILL_BAN_HANG);
                chkBanHang.Checked = banHang != null && banHang.SendMail;

                var tonKho = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_TON_KHO || p.Type == ReportEmailType.BILL_TON_KHO);
                chkTonKho.Checked = tonKho != null && tonKho.SendMail;

                var doanhThu = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_DOANH_THU || p.Type == ReportEmailType.BILL_DOANH_THU);
                chkDoanhThu.Checked = doanhThu != null && doanhThu.SendMail;

                var thuChi = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_THU_CHI || p.Type == ReportEmailType.BILL_THU_CHI);
                chkThuChi.Checked = thuChi != null && thuChi.SendMail;

                var giaoHang = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_GIAOHANG);
                chkBaoCaoGiaoHang.Checked = giaoHang != null && giaoHang.SendMail;
            }

            try
            {
                // A DateTimePicker throws when Value is outside its MinDate..MaxDate, for example
                // on a default DateTime. The fallback is 19:00, and the picker shows only HH:mm.
                dtpCron.Value = config.Cron;
            }
            catch
            {
                dtpCron.Value = new DateTime(2018, 1, 1, 19, 0, 0);
            }

            // Cập nhật các nhãn giao diện động để Tiếng Việt hóa
            txtSendTo.Label = "Gửi tới (Email nhận, cách nhau bởi dấu phẩy)";
            txtSendCC.Label = "CC (Đồng kính gửi, cách nhau bởi dấu phẩy)";
        }

        /// <summary>
        /// Returns a new object on every call, with no LastRun. The report list order is sales,
        /// stock, income/expense, revenue, and delivery is added only for POS.
        /// </summary>
        private EmailReportSetting GetData()
        {
            var config = new EmailReportSetting
            {
                email = new EmailSetting
                {
                    Host = txtEmailHost.Text,
                    Port = (int)numEmailPort.Value,
                    Protocol = radEmailProtocolTLS.Checked ? MailProtocol.TLS :
                              (radEmailProtocolSSL.Checked ? MailProtocol.SSL : MailProtocol.NONE),
                    From = txtEmailFromAddress.Text,
                    FromName = txtEmailFromName.Text,
                    Username = txtEmailUsername.Text,
                    Password = txtEmailPassword.Text,
                    To = txtSendTo.Text,
                    CC = txtSendCC.Text
                },
                Subject = txtSubject.Text,
                Body = txtBody.Text,
                Enable = chkEnable.Checked
            };

            var reports = new System.Collections.Generic.List<ReportSetting>();
            reports.Add(new ReportSetting
            {
                Type = AppTypes.IsPos ? ReportEmailType.POS_BAN_HANG : ReportEmailType.BILL_BAN_HANG,
                SendMail = chkBanHang.Checked
            });
            reports.Add(new ReportSetting
            {
                Type = AppTypes.IsPos ? ReportEmailType.POS_TON_KHO : ReportEmailType.BILL_TON_KHO,
                SendMail = chkTonKho.Checked
            });
            reports.Add(new ReportSetting
            {
                Type = AppTypes.IsPos ? ReportEmailType.POS_THU_CHI : ReportEmailType.BILL_THU_CHI,
                SendMail = chkThuChi.Checked
            });
            reports.Add(new ReportSetting
            {
                Type = AppTypes.IsPos ? ReportEmailType.POS_DOANH_THU : ReportEmailType.BILL_DOANH_THU,
                SendMail = chkDoanhThu.Checked
            });
            // Outside POS the delivery entry is left out, whatever state its hidden checkbox is
            // in.
            if (AppTypes.IsPos)
            {
                reports.Add(new ReportSetting
                {
                    Type = ReportEmailType.POS_GIAOHANG,
                    SendMail = chkBaoCaoGiaoHang.Checked
                });
            }

            config.reports = reports;

            try
            {
                config.Cron = dtpCron.Value;
            }
            catch
            {
                // Uses the same 19:00 fallback as SetData.
                config.Cron = new DateTime(2018, 1, 1, 19, 0, 0);
            }

            return config;
        }

        private void chkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShowPassword.Checked)
            {
                // A PasswordChar of '\0' shows the password as plain text; '*' masks it again.
                txtEmailPassword.PasswordChar = '\0';
            }
            else
            {
                txtEmailPassword.PasswordChar = '*';
            }
        }

        private void txtEmailFromAddress_TextChanged(object sender, EventArgs e)
        {
            // Tự động đồng bộ Username khớp với email người gửi để tiện lợi cho SMTP Gmail
            txtEmailUsername.Text = txtEmailFromAddress.Text;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the page through the shell's default handler; any failure, such as no
                // registered browser, is shown as an error instead of escaping the handler.
                System.Diagnostics.Process.Start("https://myaccount.google.com/apppasswords");
            }
            catch (Exception ex)
            {
                Msg.Error("Không thể mở liên kết: " + ex.Message);
            }
        }

        private void label4_Click(object sender, EventArgs e)
        {
            // Do nothing
        }

        private void txtEmailUsername_TextChanged(object sender, EventArgs e)
        {
            // Do nothing
        }

        private void grpEmailConfig_Enter(object sender, EventArgs e)
        {
            // Do nothing
        }
    }
}
