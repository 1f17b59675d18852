/*
 * Sends the configured reports by email once a day. RunSchedule reloads the settings. When sending
 * is enabled, the configured time has passed and no run is recorded for today, it calls
 * ExportAndSendEmail and records the run. ExportAndSendEmail exports the chosen reports through a
 * POS or bill report service into a fresh temporary folder, attaches every file to one mail and
 * deletes the folder. Test sends at once, skipping the schedule checks and recording nothing.
 */
using TalriRo;
using PrineVo;
using PrineVo.Module.Reports;
using FastReport;
using NLog;
using System;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;

namespace RalnoDex.AutoEmailReport
{
    public class EmailReportService
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Last successful run within this process. It stops a second send on the same day when
        /// SaveConfig fails, and it starts as DateTime.MinValue.
        /// </summary>
        private static DateTime lastCompletedRun;
        /// <summary>
        /// Serializes RunSchedule so that overlapping calls cannot both pass the date checks.
        /// </summary>
        private static readonly object scheduleLock = new object();

        public static void Test(EmailReportSetting config)
        {
            ExportAndSendEmail(config);
        }

        public static bool Enabled
        {
            get
            {
                var setting = new EmailReportSetting().LoadConfig();
                return setting.Enable;
            }
        }

        public static void RunSchedule()
        {
            lock (scheduleLock)
            {
            try
            {
                var setting = new EmailReportSetting().LoadConfig();
                var currentTime = DateTime.Now;
                // Only the time of day of Cron counts. With Cron at 18:00, a call at 17:59 does
                // nothing, a call at 18:05 sends if LastRun is older than today, and later calls
                // that day stop at the date checks.
                if (setting.Enable
                    && currentTime.TimeOfDay >= setting.Cron.TimeOfDay
                    && setting.LastRun.Date != currentTime.Date
                    && lastCompletedRun.Date != currentTime.Date)
                {
                    ExportAndSendEmail(setting);
                    // Set only after sending succeeds, so a thrown error leaves the day open for a
                    // retry.
                    lastCompletedRun = DateTime.Now;
                    setting.LastRun = lastCompletedRun;
                    if (!setting.SaveConfig(null))
                        logger.Error("Could not save the last email report run time");
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error while exporting reports and sending mail: {0}", ex.Message, ex);
            }
            }
        }

        private static void ExportAndSendEmail(EmailReportSetting config)
        {
            var type = AppTypes.Type;
            logger.Info("Send report to email at {0}, type: {1}", DateTime.Now, type);

            IReportService exporter;
            if (AppTypes.IsPos)
            {
                exporter = new ReportPosService();
            }
            else
            {
                exporter = new ReportBillService();
            }

            FastReport.Utils.Config.ReportSettings.ShowProgress = false;
            // A GUID folder for each call keeps a Test run and a scheduled run from overwriting
            // each other's files.
            var tempFolder = Path.Combine(TypeLoader.TempDir, "EmailReport", Guid.NewGuid().ToString("N"));
            TalriRo.Utils.File.CreateDirectory(tempFolder);
            exporter.TempFolder = tempFolder;

            try
            {
            var reports = config.reports;
            if (reports == null || reports.Count <= 0)
                throw new InvalidOperationException("Chưa chọn báo cáo để gửi email.");

            var pdfs = exporter.DoExport(config, reports);
            logger.Info("Reports: {0}, Pdfs: {1}", reports.Count, pdfs == null ? 0 : pdfs.Count);
            // If any exported entry lacks a file on disk, nothing is sent.
            if (pdfs == null || pdfs.Count <= 0 || pdfs.Exists(pdf => string.IsNullOrEmpty(pdf.FileName) || !File.Exists(pdf.FileName)))
                throw new InvalidOperationException("Không xuất được đầy đủ báo cáo để gửi email.");

            var subject = StringUtils.Format(config.Subject, DateTime.Now);
            var body = StringUtils.Format(config.Body, DateTime.Now);
            Mailer.SendMail(config.email, subject, body, mail =>
            {
                pdfs.ForEach(pdf =>
                {
                    if (!string.IsNullOrEmpty(pdf.FileName) && File.Exists(pdf.FileName))
                    {
                        logger.Info("Add report {0}", pdf.FileName);
                        var attach = new Attachment(pdf.FileName);
                        attach.ContentType = new ContentType(pdf.ViewExcel
                            ? "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"
                            : "application/pdf");
                        mail.Attachments.Add(attach);
                    }
                });
            });
            }
            finally
            {
                try
                {
                    // Cleanup errors are only logged, so they cannot replace an exception from the
                    // try block.
                    Directory.Delete(tempFolder, true);
                }
                catch (Exception ex)
                {
                    logger.Warn("Could not clean temporary email report files in {0}: {1}", tempFolder, ex.Message);
                }
            }
        }
    }
}
