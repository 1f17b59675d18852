// Stand-in for the VNPT e-invoice SOAP web services (publishservice, portalservice and businessservice
// .asmx), written from their caller, the program's VnptSoapClient and VnptInvoiceProvider: the
// registered patterns and serials, import of drafts (regular DSHDon/HDon and cash-register
// Invoices/Inv), import and publish, publish by fkey with numbering per pattern and serial, delete,
// lookup by fkey, tax-office status, certificates and XML/PDF download. Each operation answers
// <op>Response/<op>Result with "OK:..." or "ERR:n" as the caller reads them.
// Its own conventions: the registrations are 1/001 C<yy>TAA, 1/002 K<yy>TAA and 1/003 C<yy>MAA of
// this year; no tax office is behind it, so every published invoice reports tax status 0 (not sent).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace WebHostsStandIn
{
    /// <summary>
    /// Handle takes the first element under the SOAP Body as the operation and its child elements
    /// as case-insensitive parameters, missing ones reading as empty. Run then answers under one
    /// lock. An unknown service and operation pair gets a SOAP fault with status 500. Invoices are
    /// kept in memory by fkey. Each pattern;serial book is numbered from 1, only on publish, so
    /// unpublished drafts keep number 0.
    /// </summary>
    sealed class Vnpt
    {
        static readonly XNamespace Ns = "http://tempuri.org/";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        sealed class Invoice
        {
            public string Fkey, Pattern, Serial;
            public XElement Data;
            public bool Published;
            public int Number;
            public DateTime PublishDate;
        }

        private readonly Accounts accounts;
        private readonly object sync = new object();
        private readonly Dictionary<string, Invoice> invoices = new Dictionary<string, Invoice>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> lastNumber = new Dictionary<string, int>();
        private readonly (string Pattern, string Serial)[] registrations;

        public Vnpt(Accounts accounts)
        {
            this.accounts = accounts;
            string yy = (DateTime.Today.Year % 100).ToString("00");
            registrations = new[] { ("1/001", "C" + yy + "TAA"), ("1/002", "K" + yy + "TAA"), ("1/003", "C" + yy + "MAA") };
        }

        public void Handle(Exchange ex)
        {
            XElement op = XDocument.Parse(ex.Body).Root?.Element(Soap + "Body")?.Elements().FirstOrDefault();
            if (op == null) { Fault(ex, "Không đọc được yêu cầu SOAP."); return; }
            var p = op.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value, StringComparer.OrdinalIgnoreCase);
            string service = ex.Path.ToLowerInvariant();
            string name = op.Name.LocalName;
            string result;
            lock (sync)
                result = Run(service, name, k => p.TryGetValue(k, out string v) ? v : "");
            if (result == null) { Fault(ex, "Server did not recognize the value of HTTP Header SOAPAction: " + name); return; }
            var env = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Ns + (name + "Response"), new XElement(Ns + (name + "Result"), result))));
            ex.Text(200, "text/xml", "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + env.ToString(SaveOptions.DisableFormatting));
        }

        string Run(string service, string op, Func<string, string> p)
        {
            // Parameter names are matched without case: username/userName, password/userPass.
            bool user = p("username") == accounts.User && (p("password") == accounts.Password || p("userPass") == accounts.Password);
            bool admin = p("Account") == accounts.Admin && p("ACpass") == accounts.AdminPassword;
            switch (service + "/" + op)
            {
                case "businessservice.asmx/getPublishInvs":
                    if (!user) return "ERR:1";
                    return "{\"result\":[" + string.Join(",", registrations.Select(r =>
                        "{\"InvPattern\":\"" + r.Pattern + "\",\"InvSerial\":\"" + r.Serial + "\",\"NameInvoice\":\"Hóa đơn giá trị gia tăng\",\"Status\":\"2\"}")) + "]}";
                case "publishservice.asmx/ImportInvByPattern":
                case "publishservice.asmx/ImportAndPublishInv":
                case "publishservice.asmx/ImportInvByPatternMTT":
                {
                    if (!admin || !user) return "ERR:1";
                    // A batch is all or nothing: an empty list, a missing key or a key already
                    // stored returns an ERR code before any invoice is added.
                    if (!registrations.Contains((p("pattern"), p("serial")))) return "ERR:20";
                    XElement root = XElement.Parse(p("xmlInvData"));
                    var keyed = op.EndsWith("MTT")
                        ? root.Elements("Inv").Select(e => ((string)e.Element("key"), e.Element("Invoice")))
                        : root.Elements("HDon").Select(e => ((string)e.Element("key"), e));
                    var list = keyed.ToList();
                    if (list.Count == 0 || list.Any(k => string.IsNullOrEmpty(k.Item1))) return "ERR:4";
                    if (list.Any(k => invoices.ContainsKey(k.Item1))) return "ERR:13";
                    var done = new List<string>();
                    foreach (var (key, data) in list)
                    {
                        var inv = new Invoice { Fkey = key, Pattern = p("pattern"), Serial = p("serial"), Data = data };
                        invoices[key] = inv;
                        if (op == "ImportAndPublishInv") Number(inv);
                        done.Add(inv.Published ? key + "_" + inv.Number : key);
                    }
                    return "OK:" + p("pattern") + ";" + p("serial") + "-" + string.Join(",", done);
                }
                case "publishservice.asmx/PublishInvFkey":
                {
                    if (!admin || !user) return "ERR:1";
                    var found = p("lsFkey").Split(new[] { ',', '_' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(k => invoices.GetValueOrDefault(k.Trim())).ToList();
                    // Every fkey must exist under the given pattern and serial, and none may be
                    // published yet; otherwise nothing is numbered.
                    if (found.Count == 0 || found.Any(i => i == null || i.Pattern != p("pattern") || i.Serial != p("serial"))) return "ERR:2";
                    if (found.Any(i => i.Published)) return "ERR:5";
                    found.ForEach(Number);
                    return "OK:" + p("pattern") + ";" + p("serial") + "-" + string.Join(",", found.Select(i => i.Fkey + "_" + i.Number));
                }
                case "publishservice.asmx/deleteInvoiceByFkey":
                {
                    if (!admin || !user) return "ERR:1";
                    var inv = invoices.GetValueOrDefault(p("lstFkey"));
                    if (inv == null) return "ERR:2";
                    if (inv.Published) return "ERR:5";
                    invoices.Remove(inv.Fkey);
                    return "OK";
                }
                case "publishservice.asmx/GetMCCQThueByFkeys":
                {
                    if (!admin || !user) return "ERR:1";
                    var list = new XElement("DSHDon");
                    foreach (string key in p("fkeys").Split(';', StringSplitOptions.RemoveEmptyEntries))
                        if (invoices.TryGetValue(key, out Invoice inv) && inv.Published && inv.Pattern == p("pattern"))
                            list.Add(new XElement("HDon", new XElement("Fkey", inv.Fkey), new XElement("KHHDon", inv.Serial), new XElement("TThai", 0)));
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(list.ToString(SaveOptions.DisableFormatting)));
                }
                case "publishservice.asmx/GetCertificates":
                {
                    if (!user) return "ERR:1";
                    var certs = new XElement("Certificates", new XElement("Certificate",
                        new XElement("Subject", "CN=" + accounts.User), new XElement("Status", 1),
                        new XElement("ValidTo", DateTime.Today.AddYears(1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture))));
                    return Convert.ToBase64String(Encoding.UTF8.GetBytes(certs.ToString(SaveOptions.DisableFormatting)));
                }
                case "portalservice.asmx/listInvByCusFkey":
                {
                    if (!user) return "ERR:1";
                    if (!invoices.TryGetValue(p("key"), out Invoice inv)) return "";
                    return new XElement("Data", new XElement("Item",
                        new XElement("index", 1), new XElement("pattern", inv.Pattern), new XElement("serial", inv.Serial),
                        new XElement("invNum", inv.Number), new XElement("status", inv.Published ? 1 : 0),
                        new XElement("publishDate", inv.Published ? inv.PublishDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : ""),
                        new XElement("amount", Amount(inv)))).ToString(SaveOptions.DisableFormatting);
                }
                case "portalservice.asmx/downloadInvFkeyNoPay":
                case "portalservice.asmx/downloadInvPDFFkeyNoPay":
                {
                    if (!user) return "ERR:1";
                    if (!invoices.TryGetValue(p("fkey"), out Invoice inv) || !inv.Published) return "ERR:2";
                    if (op == "downloadInvFkeyNoPay")
                        return new XElement("HDon", new XElement("KHMSHDon", inv.Pattern), new XElement("KHHDon", inv.Serial),
                            new XElement("SHDon", inv.Number), new XElement("NKy", inv.PublishDate.ToString("yyyy-MM-dd")), inv.Data).ToString(SaveOptions.DisableFormatting);
                    return Convert.ToBase64String(Pdf.Page(Lines(inv)));
                }
                default:
                    return null;
            }
        }

        void Number(Invoice inv)
        {
            string book = inv.Pattern + ";" + inv.Serial;
            lastNumber.TryGetValue(book, out int n);
            lastNumber[book] = ++n;
            inv.Number = n;
            inv.Published = true;
            inv.PublishDate = DateTime.Today;
        }

        /// <summary>
        /// The total is read from the first TgTTTBSo anywhere in the stored data, else an Amount
        /// child, else "0".
        /// </summary>
        static string Amount(Invoice inv) =>
            (string)inv.Data.Descendants("TgTTTBSo").FirstOrDefault() ?? (string)inv.Data.Element("Amount") ?? "0";

        static IEnumerable<string> Lines(Invoice inv)
        {
            XElement d = inv.Data;
            yield return "HOA DON DIEN TU (VNPT stand-in)";
            yield return "Mau so: " + inv.Pattern + "   Ky hieu: " + inv.Serial + "   So: " + inv.Number.ToString("00000000") + "   Ngay: " + inv.PublishDate.ToString("dd/MM/yyyy");
            yield return "Fkey: " + inv.Fkey;
            yield return "Nguoi mua: " + ((string)d.Descendants("Ten").FirstOrDefault() ?? (string)d.Element("CusName"));
            foreach (XElement line in d.Descendants("HHDVu").Concat(d.Descendants("Product")))
                yield return "  " + ((string)line.Element("THHDVu") ?? (string)line.Element("ProdName")) + "  SL " + ((string)line.Element("SLuong") ?? (string)line.Element("ProdQuantity"))
                    + " x " + ((string)line.Element("DGia") ?? (string)line.Element("ProdPrice"));
            yield return "Tong cong: " + Amount(inv);
        }

        static void Fault(Exchange ex, string message)
        {
            var env = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", message))));
            ex.Text(500, "text/xml", env.ToString(SaveOptions.DisableFormatting));
        }
    }
}
