/*
 * Email report settings stored as email.json in the conf folder under the application path. Field
 * initializers give the values for a new instance, and Default adds an SMTP preset on port 587
 * with TLS and empty credentials, with sending disabled.
 */
using TalriRo;
using PrineVo;
using System;
using System.Collections.Generic;
using System.IO;
using static TalriRo.Utils;

namespace RalnoDex.AutoEmailReport
{
    public class EmailReportSetting : ConfigLoader<EmailReportSetting>
    {
        public bool Enable = false;
        public EmailSetting email = new EmailSetting();
        public List<ReportSetting> reports = new List<ReportSetting>();

        public string Subject = "Báo cáo cuối ngày {0}";

        public string Body = "Báo cáo cuối ngày {0}";

        /// <summary>
        /// RunSchedule reads only the time of day from Cron, and the default is the moment the
        /// object is created.
        /// </summary>
        public DateTime Cron = DateTime.Now;
        /// <summary>
        /// DateTime.MinValue until the first recorded run.
        /// </summary>
        public DateTime LastRun = new DateTime();
        public int ViewType;

        public EmailReportSetting()
        {
            ConfigFile = Path.Combine(TypeLoader.AppPath, "conf", "email.json");
        }

        public override EmailReportSetting Default()
        {
            var setting = new EmailReportSetting();
            setting.email = new EmailSetting
            {
                Host = "smtp.gmail.com",
                Port = 587,
                Protocol = MailProtocol.TLS,
                FromName = "Sydara",
                From = "",
                Username = "",
                Password = "",
                To = "",
            };
            setting.Enable = false;
            return setting;
        }
    }

    public class ReportSetting
    {
        public ReportEmailType Type;
        public bool SendMail = false;
    }
}
