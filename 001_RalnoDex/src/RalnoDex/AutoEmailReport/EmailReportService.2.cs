/*
 * Exports a set of reports to files and emails them as attachments, either on demand through Test
 * or once a day from RunSchedule. Both paths hand an EmailReportSetting to ExportAndSendEmail. It
 * picks a POS or bill report service and exports each configured report, or the service's defaults
 * when none are configured, into the temp folder. It then gives the files to Mailer.SendMail,
 * whose callback attaches each file as PDF or XLSX. RunSchedule saves LastRun after sending, so
 * later calls on the same day return early.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.DataTableReport;
using PrineVo.Module.Reports;
using FastReport;
using FastReport.Utils;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;


namespace RalnoDex.AutoEmailReport
{
    public class EmailReportService
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sends right away without checking Enable, Cron or LastRun, and exceptions reach the
        /// caller. If ExportAndSendEmail throws, pdfs stays null, which CleanFiles treats as
        /// nothing to delete.
        /// </summary>
        public static void Test(EmailReportSetting config)
        {
            List<ExportFile> pdfs = null;
            try
            {
                pdfs = ExportAndSendEmail(config);
            }
            finally
            {
                CleanFiles(pdfs);
            }
        }
        /// <summary>
        /// Loads the config file on every read, so it reflects the last saved Enable value.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                EmailReportSetting config = new EmailReportSetting().LoadConfig();
                return config.Enable;
            }
        }
        /// <summary>
        /// Meant to be called repeatedly, and it compares only the hour of Cron. Example: with Cron
        /// at 18:30 and calls at 18:05 and 18:40 on the same day, the first sends and saves
        /// LastRun, and the second sees today's date and returns.
        /// </summary>
        public static void RunSchedule()
        {
            try
            {

                EmailReportSetting config = new EmailReportSetting().LoadConfig();

                if (!config.Enable)
                {
                    return;
                }

                if (DateTime.Now.Hour == config.Cron.Hour)
                {
                    // DateTime.MinValue means the report has never run; any LastRun dated today
                    // means today's report has already gone out.
                    if (config.LastRun != DateTime.MinValue && config.LastRun.Date == DateTime.Now.Date)
                    {
                        return;
                    }
                    var pdfs = ExportAndSendEmail(config);
                    // LastRun is saved only when the export and send return without throwing, so a
                    // failure lets the next call within the same hour try again.
                    config.LastRun = System.DateTime.Now;
                    config.SaveConfig();
                    CleanFiles(pdfs);
                }
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed so the caller's schedule keeps running.
                logger.Error("Error while export report and send mail {0}, {1}", ex.Message, ex.StackTrace);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Null and empty lists are skipped. Because the catch sits outside ForEach, the first
        /// delete that throws ends the loop and the remaining files are left.
        /// </summary>
        public static void CleanFiles(List<ExportFile> pdfs)
        {

            if (pdfs != null && pdfs.Count > 0)
            {
                try
                {
                    pdfs.ForEach(delegate (ExportFile pdf)
                    {
                        TalriRo.Utils.File.Delete(pdf.FileName);
                    });
                }
                catch { }
            }
        }

        private static List<ExportFile> ExportAndSendEmail(EmailReportSetting config)
        {
            var type = AppTypes.Type;
            logger.Info("Send report to email at {0}, type: {1}", DateTime.Now.ToLongDateString(), type);

            IReportService service;
            // POS installs use ReportPosService and every other type uses ReportBillService, both
            // driven through IReportService.
            if (TalriRo.AppTypes.IsPos)
            {
                service = new ReportPosService();
            }
            else
            {
                service = new ReportBillService();
            }

            Config.ReportSettings.ShowProgress = false;
            string tempFolder = TypeLoader.TempDir;
            TalriRo.Utils.File.CreateDirectory(tempFolder);
            service.TempFolder = tempFolder;

            // A null or empty report list in the config falls back to the service's default
            // reports.
            List<ReportSetting> reports = config.reports;
            if (config.reports == null || config.reports.Count == 0)
            {
                reports = service.GetDefaultReports;
            }
               

            var pdfs = service.DoExport(config, reports);
            logger.Info("Reports: {0}, Pdfs: {1}", reports.Count, pdfs.Count);

            if (pdfs == null || pdfs.Count == 0)
            {
                return new List<ExportFile>();
            }

            // The subject and body templates are formatted with DateTime.Now as the argument,
            // matching the {0} placeholder in the default templates.
            string Subject = StringUtils.Format(config.Subject, DateTime.Now);
            string Body = StringUtils.Format(config.Body, DateTime.Now);

            // The callback runs on the message being built. Files no longer on disk are skipped,
            // and ViewExcel true selects the XLSX MIME type, otherwise PDF.
            Mailer.SendMail(config.email, Subject, Body, delegate (MailMessage mail)
            {
                pdfs.ForEach(delegate (ExportFile pdf)
                {
                    logger.Info("Add pdf {0} ", pdf);
                    if (File.Exists(pdf.FileName))
                    {
                        Attachment attachment = new Attachment(pdf.FileName);
                        if (pdf.ViewExcel == true)
                        {
                            attachment.ContentType = new System.Net.Mime.ContentType("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                        }
                        else
                        {
                            attachment.ContentType = new System.Net.Mime.ContentType("application/pdf");
                        }
                        mail.Attachments.Add(attachment);
                    }
                });
            });
            return null;
        }


    }
}
