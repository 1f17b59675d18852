/*
 * Runs a settings form for scheduled report emails: on load it reads a stored EmailReportSetting
 * and copies it into the controls, and each action rebuilds a fresh setting from the controls.
 * SetData and GetData are the two directions of that mapping. The F4 handler saves the rebuilt
 * setting, and the test button hands it to EmailReportService.Test without saving. GetData always
 * produces all five report entries, so a saved setting holds every report type regardless of what
 * was loaded.
 */
using TalriRo;
using static PrineVo.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalnoDex.AutoEmailReport
{
    [PrineVo.MenuFormAttribute("lblS513_SendMailReport")]
    public partial class FrmEmailReportConfig : PrineVo.SydaraForm
    {
        public FrmEmailReportConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Overrides the base form's F4 action, so saving goes through this handler. Whatever the
        /// controls show at that moment is persisted.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            var config = GetData();
            config.SaveConfig(null);
            Msg.SaveOk();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {

                // DoEvents lets the wait cursor appear before the blocking Test call. The finally
                // block restores the cursor even when Test throws. On failure the exception
                // message is appended to the error text.
                this.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                EmailReportService.Test(GetData());
                this.Cursor = Cursors.Default;
                Msg.Info($"Cấu hình gửi email thành công", "");
            }
            catch (Exception ex)
            {
                Msg.Error($"Cấu hình gửi email không thành công, " + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void FrmEmailConfig_Load(object sender, EventArgs e)
        {
            var po = new EmailReportSetting().LoadConfig();
            SetData(po);

        }

        /// <summary>
        /// Host, port, sender address, sender name, username and password come from fixed values
        /// here, not from config. Protocol, recipients, subject, body, the enable flag, report
        /// choices and send time come from the loaded setting.
        /// </summary>
        private void SetData(EmailReportSetting config)
        {
            txtEmailHost.Text = "smtp.gmail.com";
            numEmailPort.Value = 587;
            // If Protocol matches none of the three values, all three buttons end up unchecked,
            // and GetData then reads that state as None.
            radEmailProtocolSSL.Checked = config.email.Protocol == MailProtocol.SSL;
            radEmailProtocolNone.Checked = config.email.Protocol == MailProtocol.None;
            radEmailProtocolTLS.Checked = config.email.Protocol == MailProtocol.TLS;
            txtEmailFromAddress.Text = "reports@mailer.example";
            txtEmailFromName.Text = "Sydara";
            txtEmailUsername.Text = "reports@mailer.example";
            txtEmailPassword.Text = "YOUR_SMTP_APP_PASSWORD";

            txtSendTo.Text = config.email.To;
            txtSendCC.Text = config.email.CC;

            // A null subject or body keeps the designer's default text.
            txtSubject.Text = config.Subject ?? txtSubject.Text;
            txtBody.Text = config.Body ?? txtBody.Text;

            chkEnable.Checked = config.Enable;

            // An empty or null list leaves every report box at its designer default, which is
            // checked. With a non-empty list, a type that has no entry is unchecked.
            if (config.reports != null && config.reports.Count > 0)
            {
                var re = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_BAN_HANG);
                chkBanHang.Checked = (re != null && re.SendMail);
                re = config.reports.FirstOrDefault(p=> p.Type == ReportEmailType.POS_TON_KHO);
                chkTonKho.Checked = (re != null && re.SendMail);
                re = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_DOANH_THU);
                chkDoanhThu.Checked = (re != null && re.SendMail);
                re = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_THU_CHI);
                chkThuChi.Checked = (re != null && re.SendMail);
                re = config.reports.FirstOrDefault(p => p.Type == ReportEmailType.POS_GIAOHANG);
                chkBaoCaoGiaoHang.Checked = (re != null && re.SendMail);
            }

            // Assigning a date outside the picker's MinDate–MaxDate range throws. For example, an
            // unset Cron of DateTime.MinValue falls back to 19:00, and the picker shows only the
            // time.
            try
            {
                dtpCron.Value = config.Cron;
            }
            catch
            {
                dtpCron.Value = new DateTime(2018, 1, 1, 19, 0, 0);
            }

            txtSendTo.Label = "Gửi tới";
            txtSendCC.Label = $"CC (cách nhau bởi dấy phẩy)";
        }

        private EmailReportSetting GetData()
        {

            var po = new EmailReportSetting();
            // TLS is tested first, then SSL, and anything else becomes None.
            po.email = new EmailSetting
            {
                Host = txtEmailHost.Text,
                Port = Convert.ToInt32(numEmailPort.Value),
                Protocol = radEmailProtocolTLS.Checked ? MailProtocol.TLS
                            : radEmailProtocolSSL.Checked ? MailProtocol.SSL
                            : MailProtocol.None,
                From = txtEmailFromAddress.Text,
                FromName = txtEmailFromName.Text,
                Username = txtEmailUsername.Text,
                Password = txtEmailPassword.Text,
                To = txtSendTo.Text,
                CC = txtSendCC.Text
            };
            po.Subject = txtSubject.Text;
            po.Body = txtBody.Text;
            po.Enable = chkEnable.Checked;

            // The list always holds exactly these five types in this order, one entry per
            // checkbox.
            var list = new List<ReportSetting>();
            list.Add(new ReportSetting { Type = ReportEmailType.POS_BAN_HANG, SendMail = chkBanHang.Checked });
            list.Add(new ReportSetting { Type = ReportEmailType.POS_TON_KHO, SendMail = chkTonKho.Checked });
            list.Add(new ReportSetting { Type = ReportEmailType.POS_THU_CHI, SendMail = chkThuChi.Checked });
            list.Add(new ReportSetting { Type = ReportEmailType.POS_DOANH_THU, SendMail = chkDoanhThu.Checked });
            list.Add(new ReportSetting { Type = ReportEmailType.POS_GIAOHANG, SendMail = chkBaoCaoGiaoHang.Checked });

            po.reports = list;
            try
            {
                po.Cron = dtpCron.Value;
            }
            catch
            {
                po.Cron = new DateTime(2018, 1, 1, 19, 0, 0);
            }
            return po;
        }

        /// <summary>
        /// '\0' turns masking off, so the password shows as plain text.
        /// </summary>
        private void chkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            if (chkShowPassword.Checked)
            {
                txtEmailPassword.PasswordChar = '\0';
            }
            else
            {
                txtEmailPassword.PasswordChar = '*';
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://myaccount.google.com/lesssecureapps");
        }

        private void grpEmailConfig_Enter(object sender, EventArgs e)
        {

        }
    }
}
