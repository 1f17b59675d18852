// Stand-in for the outside report engine FastReport: its exports (PDF, Excel 2007, e-mail).
// PDF: each prepared page drawn to a picture and written as one JPEG image per page of a small
// PDF written here. Excel: one sheet row per band printed, one cell per text, in an .xlsx written
// here. E-mail: the chosen export sent as an attachment over SMTP.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Mail;
using System.Security;
using System.Text;
using FastReport.Utils;

namespace FastReport.Export
{
    public abstract class ExportBase : IDisposable
    {
        internal abstract string Extension { get; }
        internal abstract void Write(Report report, Stream stream);
        public void Dispose() { }
    }
}

namespace FastReport.Export.Pdf
{
    public class PDFExport : FastReport.Export.ExportBase
    {
        private const float Dpi = 150f;
        internal override string Extension => ".pdf";

        internal override void Write(Report report, Stream stream)
        {
            var offsets = new List<long>();
            var pdf = new BinaryWriter(stream, Encoding.ASCII);
            long start = stream.Position;
            Action<string> text = s => pdf.Write(Encoding.ASCII.GetBytes(s));
            Action<int> begin = n => { pdf.Flush(); offsets.Add(stream.Position - start); text(n + " 0 obj\n"); };
            int pages = report.PreparedPages.Count;
            text("%PDF-1.4\n");
            pdf.Write(new byte[] { 0x25, 0xE2, 0xE3, 0xCF, 0xD3, 0x0A });
            begin(1);
            text("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
            begin(2);
            var kids = new StringBuilder();
            for (int i = 0; i < pages; i++) kids.Append(3 + i * 3).Append(" 0 R ");
            text("<< /Type /Pages /Count " + pages + " /Kids [" + kids + "] >>\nendobj\n");
            for (int i = 0; i < pages; i++)
            {
                ReportPage page = report.PreparedPages.GetPage(i);
                float w = page.PaperWidth * 72f / 25.4f, h = page.PaperHeight * 72f / 25.4f;
                string W = w.ToString("0.##", CultureInfo.InvariantCulture), H = h.ToString("0.##", CultureInfo.InvariantCulture);
                int n = 3 + i * 3;
                byte[] jpeg;
                int pw, ph;
                // Each page becomes one JPEG picture at 150 dpi, so the PDF holds no text that can
                // be selected or searched; FastReport's PDF export writes texts, lines and fonts
                // as PDF content.
                using (Bitmap bmp = Render(page, Dpi / 96f))
                using (var ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Jpeg);
                    jpeg = ms.ToArray();
                    pw = bmp.Width; ph = bmp.Height;
                }
                begin(n);
                text("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + W + " " + H + "] /Resources << /XObject << /Im0 " + (n + 2) + " 0 R >> >> /Contents " + (n + 1) + " 0 R >>\nendobj\n");
                string content = "q " + W + " 0 0 " + H + " 0 0 cm /Im0 Do Q";
                begin(n + 1);
                text("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream\nendobj\n");
                begin(n + 2);
                text("<< /Type /XObject /Subtype /Image /Width " + pw + " /Height " + ph + " /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length " + jpeg.Length + " >>\nstream\n");
                pdf.Write(jpeg);
                text("\nendstream\nendobj\n");
            }
            pdf.Flush();
            long xref = stream.Position - start;
            var sb = new StringBuilder("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long o in offsets) sb.Append(o.ToString("D10")).Append(" 00000 n \n");
            sb.Append("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            text(sb.ToString());
            pdf.Flush();
        }

        /// <summary>A prepared page drawn on white at the given scale (1 = 96 dpi).</summary>
        internal static Bitmap Render(ReportPage page, float scale)
        {
            SizeF size = page.SizePx;
            var bmp = new Bitmap(Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
            using (Graphics g = Graphics.FromImage(bmp))
            using (var cache = new GraphicCache())
            {
                g.Clear(Color.White);
                page.Draw(new FRPaintEventArgs(g, scale, scale, cache));
            }
            return bmp;
        }
    }
}

namespace FastReport.Export.OoXML
{
    public class Excel2007Export : FastReport.Export.ExportBase
    {
        internal override string Extension => ".xlsx";

        internal override void Write(Report report, Stream stream)
        {
            // Cells carry only their text or number: no fonts, borders, fills, column widths,
            // merged cells or pictures, and no positions beyond one row per band; FastReport's
            // Excel export lays the objects out on a grid from their positions and keeps their
            // look.
            var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            int r = 1;
            foreach (List<string> row in report.PreparedRows)
            {
                sheet.Append("<row r=\"").Append(r).Append("\">");
                for (int c = 0; c < row.Count; c++)
                {
                    string v = row[c] ?? "";
                    sheet.Append("<c r=\"").Append(Column(c)).Append(r).Append('"');
                    if (decimal.TryParse(v, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal d) && v.Trim().Length > 0)
                        sheet.Append("><v>").Append(d.ToString(CultureInfo.InvariantCulture)).Append("</v></c>");
                    else
                        sheet.Append(" t=\"inlineStr\"><is><t xml:space=\"preserve\">").Append(SecurityElement.Escape(v)).Append("</t></is></c>");
                }
                sheet.Append("</row>");
                r++;
            }
            sheet.Append("</sheetData></worksheet>");
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                Entry(zip, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Entry(zip, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Entry(zip, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Report\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry(zip, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Entry(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
        }

        private static string Column(int index)
        {
            string s = "";
            for (index++; index > 0; index = (index - 1) / 26) s = (char)('A' + (index - 1) % 26) + s;
            return s;
        }

        private static void Entry(ZipArchive zip, string name, string xml)
        {
            using (var w = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false))) w.Write(xml);
        }
    }
}

namespace FastReport.Export.Email
{
    /// <summary>SMTP account of the e-mail export; defaults come from Config's EmailExport/AccountSettings.</summary>
    public class EmailSettings
    {
        public string Address { get; set; }
        public string Name { get; set; }
        public string Host { get; set; }
        public int Port { get; set; } = 25;
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool EnableSSL { get; set; }
    }

    public class EmailExport
    {
        public EmailExport()
        {
            XmlItem a = Config.Root.FindItem("EmailExport").FindItem("AccountSettings");
            Account.Address = a.GetProp("Address");
            Account.Name = a.GetProp("Name");
            Account.Host = a.GetProp("Host");
            if (int.TryParse(a.GetProp("Port"), out int port)) Account.Port = port;
            Account.UserName = a.GetProp("UserName");
            Account.Password = a.GetProp("Password");
            Account.EnableSSL = a.GetProp("EnableSSL") == "1";
            Address = a.GetProp("RecentAddresses");
            Subject = a.GetProp("RecentSubjects");
            MessageBody = a.GetProp("Template");
        }

        public EmailSettings Account { get; } = new EmailSettings();
        public string Address { get; set; }
        public string Subject { get; set; }
        public string MessageBody { get; set; }
        public FastReport.Export.ExportBase Export { get; set; }

        /// <summary>Exports the report with Export (PDF when unset) and mails it to Address.</summary>
        public void SendEmail(Report report)
        {
            FastReport.Export.ExportBase export = Export ?? new FastReport.Export.Pdf.PDFExport();
            var data = new MemoryStream();
            report.Export(export, data);
            data.Position = 0;
            string name = (string.IsNullOrEmpty(report.ReportInfo.Name) ? "Report" : report.ReportInfo.Name) + export.Extension;
            using (var msg = new MailMessage { From = new MailAddress(Account.Address, Account.Name), Subject = Subject ?? "", Body = MessageBody ?? "" })
            using (var smtp = new SmtpClient(Account.Host, Account.Port) { EnableSsl = Account.EnableSSL })
            {
                foreach (string to in (Address ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)) msg.To.Add(to.Trim());
                msg.Attachments.Add(new Attachment(data, name));
                if (!string.IsNullOrEmpty(Account.UserName)) smtp.Credentials = new NetworkCredential(Account.UserName, Account.Password);
                smtp.Send(msg);
            }
        }
    }
}
