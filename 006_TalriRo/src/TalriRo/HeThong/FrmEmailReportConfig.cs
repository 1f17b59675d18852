/*
 * Edits the scheduled email-report settings: on load, a stored EmailReportSetting is pushed into
 * the controls by SetData, and GetData builds a fresh setting back from them. Saving and the test
 * send both start from GetData, so both always reflect the current screen. Report checkboxes map
 * to different ReportEmailType values depending on AppTypes.IsPos, and SetData accepts either
 * variant so one stored file reads back in both modes.
 */
using PrineVo;
using static PrineVo.Views;

using RalnoDex.AutoEmailReport;
using MetroFramework.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TalriRo.HeThong
{
    [MenuForm("lblS513_SendMailReport")]
    public partial class FrmEmailReportConfig : SydaraForm
    {
        public FrmEmailReportConfig()
        {
            InitializeComponent();
        }

        protected override void btnF4_Click(object sender, EventArgs e)
        {
            var config = GetData();
            // GetData never sets LastRun, so it is copied from the stored config; without this,
            // each save would wipe the last run time kept by the sender.
            config.LastRun = new EmailReportSetting().LoadConfig().LastRun;
            if (!config.SaveConfig())
            {
                Msg.Error("Không lưu được cấu hình gửi email");
                return;
            }
            Msg.SaveOk();

        }

        /// <summary>
        /// The config is read from the controls before the await, because the controls must be read
        /// on the UI thread. The send then runs on a worker so the form stays responsive. The
        /// button is disabled so a second click cannot start an overlapping test. An exception
        /// thrown by Test reaches the catch through the await.
        /// </summary>
        private async void btnTest_Click(object sender, EventArgs e)
        {
            EmailReportSetting config = GetData();

            try
            {
                btnTest.Enabled = false;
                Cursor = Cursors.WaitCursor;
                await Task.Run(() => EmailReportService.Test(config));
                Cursor = Cursors.Default;
                Msg.Info("Cấu hình gửi email thành công","");
            }
            catch (Exception ex)
            {
                Msg.Error("Cấu hình gửi email không thành công, " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
                btnTest.Enabled = true;
            }
        }

        private void FrmEmailConfig_Load(object sender, EventArgs e)
        {
            EmailReportSetting config = new EmailReportSetting().LoadConfig();
            SetData(config);
        }

        private void SetData(EmailReportSetting config)
        {
            // A null load result falls back to Default(), and a null email block gets an empty
            // EmailSetting, so every later read of config.email is safe to dereference.
            if (config == null) config = new EmailReportSetting().Default();
            if (config.email == null) config.email = new EmailSetting();

            txtEmailHost.Text = string.IsNullOrEmpty(config.email.Host) ? "smtp.gmail.com" : config.email.Host;
            // NumericUpDown throws when Value is set outside Minimum..Maximum, so a stored port of
            // 0 (an unset int) is shown as 587 instead.
            numEmailPort.Value = (config.email.Port >= (int)numEmailPort.Minimum && config.email.Port <= (int)numEmailPort.Maximum)
                ? config.email.Port : 587;

            radEmailProtocolSSL.Checked = (config.email.Protocol == MailProtocol.SSL);
            radEmailProtocolNone.Checked = (config.email.Protocol == MailProtocol.None);
            radEmailProtocolTLS.Checked = (config.email.Protocol == MailProtocol.TLS);

            // When the stored protocol matches none of the three buttons, SSL is selected so that
            // exactly one button is always checked.
            if (!radEmailProtocolSSL.Checked && !radEmailProtocolNone.Checked && !radEmailProtocolTLS.Checked)
            {
                radEmailProtocolSSL.Checked = true;
            }

            txtEmailFromAddress.Text = config.email.From ?? "";
            txtEmailFromName.Text = string.IsNullOrEmpty(config.email.FromName) ? "Sydara" : config.email.FromName;
            txtEmailUsername.Text = config.email.Username ?? "";
            txtEmailPassword.Text = config.email.Password ?? "";
            txtSendTo.Text = config.email.To ?? "";
            txtSendCC.Text = config.email.CC ?? "";

            // A null Subject or Body keeps the text already in the control rather than clearing
            // it.
            txtSubject.Text = config.Subject ?? txtSubject.Text;
            txtBody.Text = config.Body ?? txtBody.Text;
            chkEnable.Checked = config.Enable;

            chkBaoCaoGiaoHang.Visible = AppTypes.IsPos;

            // With no stored reports the checkboxes keep their designer state, which is checked.
            // Each lookup accepts both the POS and non-POS type written by GetData, and a missing
            // entry leaves the box unchecked.
            if (config.reports != null && config.reports.Count > 0)
            {
                var r1 = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.Pos || p.Type == ReportEmailType.Inventory);
                chkBanHang.Checked = r1 != null && r1.SendMail;

                var r2 = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.FixedAsset || p.Type == ReportEmailType.FixedAssetDueDate);
                chkTonKho.Checked = r2 != null && r2.SendMail;

                var r3 = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.Sale || p.Type == ReportEmailType.InsuranceDueDate);
                chkDoanhThu.Checked = r3 != null && r3.SendMail;

                var r4 = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.Bill || p.Type == ReportEmailType.EmployeeDueDate);
                chkThuChi.Checked = r4 != null && r4.SendMail;

                var r5 = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.DeliveryReport);
                chkBaoCaoGiaoHang.Checked = r5 != null && r5.SendMail;
            }
            // DateTimePicker rejects values outside its MinDate..MaxDate range, for example an
            // unset DateTime.MinValue, so a fixed 19:00 time is used instead.
            try
            {
                dtpCron.Value = config.Cron;
            }
            catch
            {
                dtpCron.Value = new DateTime(2018, 1, 1, 19, 0, 0);
            }

            // These labels are set again at runtime and override the designer values.
            txtSendTo.Label = "Gửi tới (Email nhận, cách nhau bởi dấu phẩy)";
            txtSendCC.Label = "CC (Đồng kính gửi, cách nhau bởi dấu phẩy)";
        }

        private EmailReportSetting GetData()
        {
            // Protocol precedence is TLS, then SSL, else None. The four base reports are always
            // written, in this order.
            var config = new EmailReportSetting
            {
                email = new EmailSetting
                {
                    Host = txtEmailHost.Text,
                    Port = (int)numEmailPort.Value,
                    Protocol = radEmailProtocolTLS.Checked ? MailProtocol.TLS :
                               (radEmailProtocolSSL.Checked ? MailProtocol.SSL : MailProtocol.None),
                    From = txtEmailFromAddress.Text,
                    FromName = txtEmailFromName.Text,
                    Username = txtEmailUsername.Text,
                    Password = txtEmailPassword.Text,
                    To = txtSendTo.Text,
                    CC = txtSendCC.Text
                },
                Subject = txtSubject.Text,
                Body = txtBody.Text,
                Enable = chkEnable.Checked,

                reports = new System.Collections.Generic.List<ReportSetting>
                {
                    new ReportSetting
                    {
                        // The same checkbox stands for a different report type per mode. SetData's
                        // paired lookups depend on this pairing staying the same.
                        Type = AppTypes.IsPos ? ReportEmailType.Pos : ReportEmailType.Inventory,
                        SendMail = chkBanHang.Checked
                    },
                    new ReportSetting
                    {
                        Type = AppTypes.IsPos ? ReportEmailType.FixedAsset : ReportEmailType.FixedAssetDueDate,
                        SendMail = chkTonKho.Checked
                    },
                    new ReportSetting
                    {
                        Type = AppTypes.IsPos ? ReportEmailType.Bill : ReportEmailType.EmployeeDueDate,
                        SendMail = chkThuChi.Checked
                    },
                    new ReportSetting
                    {
                        Type = AppTypes.IsPos ? ReportEmailType.Sale : ReportEmailType.InsuranceDueDate,
                        SendMail = chkDoanhThu.Checked
                    }
                }
            };

            // Only POS mode adds the fifth, delivery entry, matching the checkbox that SetData
            // shows only in that mode.
            if (AppTypes.IsPos)
            {
                config.reports.Add(new ReportSetting
                {
                    Type = ReportEmailType.DeliveryReport,
                    SendMail = chkBaoCaoGiaoHang.Checked
                });
            }

            try
            {
                config.Cron = dtpCron.Value;
            }
            catch
            {
                config.Cron = new DateTime(2018, 1, 1, 19, 0, 0);
            }
            return config;
        }

        private void chkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShowPassword.Checked)
            {
                // '\0' shows the text in plain form; '*' masks it again.
                txtEmailPassword.PasswordChar = '\0';
            }
            else
            {
                txtEmailPassword.PasswordChar = '*';
            }
        }

        private void txtEmailFromAddress_TextChanged(object sender, EventArgs e)
        {
            // Each edit of the from address overwrites the username. SetData fills From before
            // Username, so a stored username that differs still wins on load.
            txtEmailUsername.Text = txtEmailFromAddress.Text;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A failure to launch the default handler is shown to the user rather than thrown.
                System.Diagnostics.Process.Start("https://myaccount.google.com/apppasswords");
            }
            catch (Exception ex)
            {
                Msg.Error("Không thể mở liên kết: " + ex.Message);
            }
        }
    }
}
