/*
 * Sends mail over SMTP. SendMail builds one message from an EmailSetting and lets the caller add
 * attachments through a callback, for example one that uses AddPdf. It then sends the message and
 * disposes the attachments, the message and the client. sendmail_smtpGmail uses a fixed host, port
 * and credentials and sends an HTML body instead. EmailSetting.IsValid checks that host, port,
 * sender and recipient are set.
 */
using System;
using System.Net;
using System.Net.Mail;

namespace TalriRo
{
    public class Mailer
    {
        public static void SendMail(EmailSetting setting, string subject, string body, Action<MailMessage> addAttachment = null)
        {
            MailMessage mailMsg = new MailMessage();
            SmtpClient smtpClient = new SmtpClient(setting.Host);
            smtpClient.UseDefaultCredentials = setting.UseDefaultCredentials;
            mailMsg.Sender = new MailAddress(setting.From, setting.FromName ?? "Info Sydara");
            mailMsg.From = mailMsg.Sender;
            // To is added as a single string, while CC is split on commas below.
            mailMsg.To.Add(setting.To);
            if (!string.IsNullOrEmpty(setting.CC))
            {
                // Empty pieces are skipped, so a doubled or trailing comma in CC adds no blank
                // entry.
                foreach (string cc in setting.CC.Split(','))
                {
                    if (!string.IsNullOrEmpty(cc))
                    {
                        mailMsg.CC.Add(cc);
                    }
                }
            }
            mailMsg.Subject = subject ?? "";
            mailMsg.Body = body ?? "";
            // Runs before sending, so attachments added here go out with the message and are
            // disposed with it afterwards.
            addAttachment?.Invoke(mailMsg);
            smtpClient.Port = setting.Port;
            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpClient.Credentials = new NetworkCredential(setting.Username, setting.Password);
            // TLS is requested unless the configured protocol is NONE.
            smtpClient.EnableSsl = setting.Protocol != MailProtocol.NONE;
            // Send sits outside the try, so its exceptions reach the caller; only errors from
            // disposal are logged.
            smtpClient.Send(mailMsg);
            try
            {
                mailMsg.Attachments.Dispose();
                mailMsg.Dispose();
                smtpClient.Dispose();
            }
            catch(Exception ex)
            {
                log.Error("Sendmail {0}", ex.Message, ex);
            }
        }

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sends with fixed server settings: port 587 with SSL enabled and a 20000 ms (20 s)
        /// timeout.
        /// </summary>
        public static void sendmail_smtpGmail(String tieude, string body = "test email", String emailnhan = "info@mail.example", string emailcc = "")
        {
            var smtp = new SmtpClient();
            smtp.Host = "smtp.gmail.com";
            smtp.Port = 587;
            smtp.EnableSsl = true;
            smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtp.TargetName = "STARTTLS/smtp.gmail.com";
            smtp.Credentials = new NetworkCredential("sender@mail.example", "<SMTP_PASSWORD>");
            smtp.Timeout = 20000;
            var mail = new MailMessage();

            mail.Sender = new MailAddress("sender@mail.example", "phần mềm Sydara");
            mail.From = mail.Sender;
            // emailnhan and emailcc are comma-separated lists; empty pieces are skipped in both.
            if (!string.IsNullOrEmpty(emailnhan))
                foreach (var email in emailnhan.Split(','))
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        mail.To.Add(email);
                    }
                }

            if (!string.IsNullOrEmpty(emailcc))
                foreach (var email in emailcc.Split(','))
                {
                    if (!string.IsNullOrEmpty(email))
                    {
                        mail.CC.Add(email);
                    }
                }
            mail.Subject = tieude;
            String nd = body;
            mail.Body = nd;
            // The body is sent as HTML, whereas SendMail leaves the default plain text.
            mail.IsBodyHtml = true;
            // The message is built either way, but it is only sent when this check on emailnhan
            // passes.
            if (!PrineVo.StringUtils.IsNullOrEmpty(emailnhan))
                smtp.Send(mail);
        }

        /// <summary>
        /// Attaches the file at filename and sets its content type to application/pdf regardless of
        /// the file's extension. It returns the attachment so the caller can adjust it further.
        /// </summary>
        public static Attachment AddPdf(MailMessage mail, String filename)
        {
            Attachment attachment = new Attachment(filename);
            attachment.ContentType = new System.Net.Mime.ContentType("application/pdf");
            mail.Attachments.Add(attachment);
            return attachment;
        }
    }

    public class EmailSetting
    {
        public String Host { get; set; }

        public Int32 Port { get; set; }

        public MailProtocol Protocol { get; set; }

        public bool UseDefaultCredentials { get; set; }

        public string From { get; set; }

        public string FromName { get; set; }

        public string To { get; set; }

        /// <summary>
        /// Starts empty, so SendMail skips CC splitting when none is configured.
        /// </summary>
        public string CC { get; set; } = "";

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Requires a non-null setting with Host, From and To non-empty and Port above zero, so a
        /// Port of 0 fails. Username, Password and CC are not checked.
        /// </summary>
        public static bool IsValid(EmailSetting email)
        {
            return email != null && !string.IsNullOrEmpty(email.Host) && email.Port > 0 && !string.IsNullOrEmpty(email.From) && !string.IsNullOrEmpty(email.To);
        }
    }
}
