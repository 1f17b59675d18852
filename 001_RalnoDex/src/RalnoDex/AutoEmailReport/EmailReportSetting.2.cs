/*
 * Holds the email report configuration kept in conf/email.json under the application path. It
 * covers whether sending is on, SMTP settings, which reports to send, subject and body templates,
 * the daily send hour, and the last send time.
 */
using System.IO;
using TalriRo;
using System;
using System.Collections.Generic;
using PrineVo.Module.Reports;
using PrineVo;

namespace RalnoDex.AutoEmailReport
{
    public class EmailReportSetting : ConfigLoader<EmailReportSetting>
    {
        public EmailReportSetting()
        {
            ConfigFile = Path.Combine(TypeLoader.AppPath, "conf", "email.json");
        }

        public bool Enable;
        public EmailSetting email = new EmailSetting();

        public List<ReportSetting> reports = new List<ReportSetting>();

        public string Subject = "Báo cáo cuối ngày {0}";
        public string Body = "Báo cáo cuối ngày {0}";

        /// <summary>
        /// The scheduler reads only the hour of Cron; a new instance defaults to the current time.
        /// </summary>
        public DateTime Cron = DateTime.Now;
        /// <summary>
        /// Left at DateTime.MinValue until a scheduled send succeeds, which the scheduler reads as
        /// never run.
        /// </summary>
        public DateTime LastRun;

        public int ViewType;

        /// <summary>
        /// Sample SMTP settings with sending turned off.
        /// </summary>
        public override EmailReportSetting Default()
        {
            return new EmailReportSetting
            {
                email = new EmailSetting
                {
                    Host = "smtp.gmail.com",
                    Port = 587,
                    Protocol = MailProtocol.TLS,
                    FromName = "Report Sender",
                    From = "reports@mail.example",
                    Username = "reports@mail.example",
                    Password = "<password>",
                    To = "recipient@mail.example"
                },
                Enable = false
            };
        }
    }

     public class ReportSetting
    {
        public ReportEmailType Type;
        public bool SendMail = false;
    }

}
