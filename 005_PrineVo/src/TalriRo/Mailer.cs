/*
 * Sends email over SMTP with System.Net.Mail. SendMail builds a message from the EmailSetting it
 * is given, lets the caller attach files through a callback (AddPdf fits that role), and sends
 * synchronously. sendmail_smtpGmail starts from Gmail's server and fixed fallback values, then
 * overrides them with whatever EmailSetting.LoadCurrent returns. Both let SMTP and address errors
 * propagate to the caller.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;

namespace TalriRo
{
    public class Mailer
    {



        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// SendMail với setting đã cấu hình (load từ EmailSetting.LoadCurrent())
        /// </summary>
        public static void SendMail(EmailSetting setting, string subject, string body, Action<MailMessage> addAttachment = null)
        {
            using (MailMessage mailMessage = new MailMessage())
            {
                using (SmtpClient Smtp_Server = new SmtpClient(setting.Host))
                {
                    Smtp_Server.UseDefaultCredentials = setting.UseDefaultCredentials;
                    // The sender name falls back to a fixed label only when FromName is null, not
                    // when it is empty.
                    mailMessage.Sender = new MailAddress(setting.From, setting.FromName ?? "Info Sydara");
                    mailMessage.From = mailMessage.Sender;
                    // setting.To is passed to MailAddressCollection.Add in one call, which accepts
                    // a comma-separated list. CC is split here, and empty pieces between commas
                    // are skipped.
                    mailMessage.To.Add(setting.To);
                    if (!string.IsNullOrEmpty(setting.CC))
                    {
                        foreach (var e in setting.CC.Split(','))
                        {
                            if (!string.IsNullOrEmpty(e))
                                mailMessage.CC.Add(e);
                        }
                    }
                    mailMessage.Subject = subject ?? "";
                    mailMessage.Body = body ?? "";
                    // The callback runs after subject and body are set and before sending, so it
                    // can add attachments or change anything on the message.
                    addAttachment?.Invoke(mailMessage);

                    Smtp_Server.Port = setting.Port;
                    Smtp_Server.DeliveryMethod = SmtpDeliveryMethod.Network;
                    Smtp_Server.Credentials = new NetworkCredential(setting.Username, setting.Password);
                    // SSL is on for every Protocol value except NONE.
                    Smtp_Server.EnableSsl = setting.Protocol == MailProtocol.NONE ? false : true;

                    Smtp_Server.Send(mailMessage);
                }
            }
        }
        public static void sendmail_smtpGmail(string tieude, string body = "test email", string emailnhan = "support@vendor.example", string emailcc = "")
        {
            SmtpClient SmtpServer = new SmtpClient();

            SmtpServer.Host = "smtp.gmail.com";
            SmtpServer.Port = 587;
            SmtpServer.EnableSsl = true;
            SmtpServer.DeliveryMethod = SmtpDeliveryMethod.Network;
            EmailSetting current = EmailSetting.LoadCurrent();
            // Each value comes from the saved settings only when non-empty, otherwise from a fixed
            // fallback. fromAddress falls back to the chosen username.
            string username = (current != null && !string.IsNullOrEmpty(current.Username)) ? current.Username : "sender@vendor.example";
            string password = (current != null && !string.IsNullOrEmpty(current.Password)) ? current.Password : "<SMTP_PASSWORD>";
            string fromAddress = (current != null && !string.IsNullOrEmpty(current.From)) ? current.From : username;
            string fromName = (current != null && !string.IsNullOrEmpty(current.FromName)) ? current.FromName : "phần mềm Sydara";
            // Host, port and SSL come from the settings only when they name a host. A port of 0 or
            // less keeps 587.
            if (current != null && !string.IsNullOrEmpty(current.Host))
            {
                SmtpServer.Host = current.Host;
                SmtpServer.Port = current.Port > 0 ? current.Port : 587;
                SmtpServer.EnableSsl = current.Protocol == MailProtocol.NONE ? false : true;
            }
            // Any host containing gmail.com, saved or default, gets the STARTTLS target name.
            if (SmtpServer.Host.IndexOf("gmail.com", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                SmtpServer.TargetName = "STARTTLS/smtp.gmail.com";
            }
            SmtpServer.Credentials = new NetworkCredential(username, password);
            // Timeout is in milliseconds, so Send gives up after 20 seconds.
            SmtpServer.Timeout = 20000;
            MailMessage mail = new MailMessage();
            mail.Sender = new MailAddress(fromAddress, fromName);
            mail.From = mail.Sender;


            // Recipients are split on commas and empty pieces are skipped, the same as CC below.
            if (!string.IsNullOrEmpty(emailnhan))
            {
                foreach (var e in emailnhan.Split(','))
                {
                    if (!string.IsNullOrEmpty(e))
                        mail.To.Add(e);
                }
            }

            if (!string.IsNullOrEmpty(emailcc))
            {
                foreach (var e in emailcc.Split(','))
                {
                    if (!string.IsNullOrEmpty(e))
                        mail.CC.Add(e);
                }
            }

            mail.Subject = tieude;
            string html = body;
            mail.Body = html;
            mail.IsBodyHtml = true;
            // When emailnhan is empty, the message is built but never sent, and no error is
            // raised.
            if (!PrineVo.StringUtils.IsNullOrEmpty(emailnhan))
                SmtpServer.Send(mail);
        }

        /// <summary>
        /// thêm attack pdf  vào dạng attack file để gửi mail
        /// </summary>
        public static Attachment AddPdf(MailMessage mail, string filename)
        {
            // Attachment opens the file by path. The content type is forced to PDF whatever the
            // file's extension, and the attachment is returned so the caller can adjust it.
            Attachment att1 = new Attachment(filename);

            att1.ContentType = new System.Net.Mime.ContentType(MediaTypeNames.Application.Pdf);
            mail.Attachments.Add(att1);
            return att1;
        }

    }
}
