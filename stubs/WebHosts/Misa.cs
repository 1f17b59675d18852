// Stand-in for the MISA meInvoice REST API, written from its callers (the program's MisaApiClient and
// MisaMeInvoiceProvider): token, templates, drafts (insert, list, paging, delete), publishing with
// numbering per series, status, PDF/XML download, e-mail and certificates. Replies use the envelope
// the client reads: { Success, ErrorCode, DescriptionErrorCode, Data }.
// Its own conventions: the templates are the series 1C<yy>TAA, 1K<yy>TAA and 1C<yy>MAA of this year;
// paging status "0" lists drafts not yet published and "3" the published ones; no tax office is behind
// it, so no tax status or tax authority code is given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace WebHostsStandIn
{
    sealed class Misa
    {
        sealed class Invoice
        {
            public string RefID, Series, TransactionID, InvNo, InvDate;
            public JsonObject Data;
            public bool Published, Deleted, SentEmail;
        }

        private readonly Accounts accounts;
        private readonly object sync = new object();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly Dictionary<string, Invoice> invoices = new Dictionary<string, Invoice>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> lastNumber = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private readonly string[] series;

        public Misa(Accounts accounts)
        {
            this.accounts = accounts;
            string yy = (DateTime.Today.Year % 100).ToString("00");
            series = new[] { "1C" + yy + "TAA", "1K" + yy + "TAA", "1C" + yy + "MAA" };
        }

        public void Handle(Exchange ex)
        {
            string path = ex.Path.ToLowerInvariant();
            lock (sync)
            {
                if (path == "auth/token") { Token(ex); return; }
                if (path == "invoiceweb/templates") { Templates(ex); return; }
                string auth = ex.Header("Authorization") ?? "";
                if (!auth.StartsWith("Bearer ") || !tokens.Contains(auth.Substring(7)))
                {
                    Reply(ex, 401, false, "InvalidToken", "Token không hợp lệ hoặc đã hết hạn.", null);
                    return;
                }
                bool withCode = ex.Query("invoiceWithCode") != "false";
                switch (path)
                {
                    case "invoiceweb/insert": Insert(ex); break;
                    case "invoiceweb/getlist": DraftList(ex); break;
                    case "invoiceweb/delete": Delete(ex); break;
                    case "invoiceweb/paging": Paging(ex, withCode); break;
                    case "invoice/publishing": Publish(ex); break;
                    case "invoice/status": Status(ex); break;
                    case "invoice/download": Download(ex); break;
                    case "invoice/sendemail": SendEmail(ex); break;
                    case "invoice/get-certificates": Certificates(ex); break;
                    default: Reply(ex, 404, false, "NotFound", "Không có API " + ex.Path, null); break;
                }
            }
        }

        void Token(Exchange ex)
        {
            JsonObject body = JsonNode.Parse(ex.Body).AsObject();
            if (!CredentialsOk(Str(body, "username"), Str(body, "password")))
            {
                Reply(ex, 200, false, "InvalidUserNameOrPassword", "Tên đăng nhập hoặc mật khẩu không đúng.", null);
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            tokens.Add(token);
            Reply(ex, 200, true, null, null, JsonValue.Create(token));
        }

        void Templates(Exchange ex)
        {
            JsonObject body = JsonNode.Parse(ex.Body).AsObject();
            if (!CredentialsOk(Str(body, "UserName"), Str(body, "Password")))
            {
                Reply(ex, 200, false, "InvalidUserNameOrPassword", "Tên đăng nhập hoặc mật khẩu không đúng.", null);
                return;
            }
            bool withCode = ex.Query("invoiceWithCode") != "false";
            var list = new JsonArray();
            foreach (string s in series.Where(s => (s[1] == 'C') == withCode))
                list.Add(new JsonObject
                {
                    ["IPTemplateID"] = TemplateId(s),
                    ["TemplateName"] = "Hóa đơn giá trị gia tăng " + s,
                    ["InvTemplateNo"] = s.Substring(0, 1),
                    ["InvSeries"] = s,
                    ["Inactive"] = false,
                    ["IsMoreVATRate"] = true,
                    ["IsSendSummary"] = false,
                });
            Reply(ex, 200, true, null, null, list);
        }

        void Insert(Exchange ex)
        {
            var result = new JsonArray();
            foreach (JsonObject draft in JsonNode.Parse(ex.Body).AsArray().OfType<JsonObject>())
            {
                string refId = Str(draft, "RefID");
                string code = null;
                if (string.IsNullOrEmpty(refId)) code = "InvalidRefID";
                else if (invoices.TryGetValue(refId, out Invoice old) && !old.Deleted) code = "DuplicateInvoiceRefID";
                else if (!series.Any(s => TemplateId(s) == Str(draft, "InvoiceTemplateID") && s == Str(draft, "InvSeries"))) code = "InvalidTemplate";
                if (code == null)
                    invoices[refId] = new Invoice { RefID = refId, Series = Str(draft, "InvSeries"), InvDate = Str(draft, "InvDate"), Data = draft };
                result.Add(new JsonObject { ["RefID"] = refId, ["ErrorCode"] = code, ["DescriptionErrorCode"] = code });
            }
            Reply(ex, 200, true, null, null, result);
        }

        void DraftList(Exchange ex)
        {
            var result = new JsonArray();
            foreach (string refId in Ids(ex))
                if (invoices.TryGetValue(refId, out Invoice inv) && !inv.Deleted)
                    result.Add(new JsonObject
                    {
                        ["RefID"] = inv.RefID,
                        ["TransactionID"] = inv.TransactionID,
                        ["InvNo"] = inv.Published ? inv.InvNo : "<Chưa cấp số>",
                        ["InvDate"] = inv.InvDate,
                        ["PublishStatus"] = inv.Published ? 1 : 0,
                    });
            Reply(ex, 200, true, null, null, result);
        }

        void Delete(Exchange ex)
        {
            string refId = ex.Query("refid") ?? "";
            if (!invoices.TryGetValue(refId, out Invoice inv) || inv.Deleted)
                Reply(ex, 200, false, "InvoiceNotExist", "Không tìm thấy hóa đơn " + refId, null);
            else if (inv.Published)
                Reply(ex, 200, false, "InvoicePublished", "Hóa đơn đã phát hành, không xóa được.", null);
            else
            {
                inv.Deleted = true;
                Reply(ex, 200, true, null, null, JsonValue.Create(true));
            }
        }

        void Publish(Exchange ex)
        {
            JsonObject body = JsonNode.Parse(ex.Body).AsObject();
            var result = new JsonArray();
            foreach (JsonObject data in (body["InvoiceData"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                string refId = Str(data, "RefID");
                string invSeries = Str(data, "InvSeries");
                invoices.TryGetValue(refId ?? "", out Invoice inv);
                string code = null;
                if (string.IsNullOrEmpty(refId)) code = "InvalidRefID";
                else if (inv != null && inv.Published && !inv.Deleted) code = "DuplicateInvoiceRefID";
                else if (!series.Contains(invSeries)) code = "InvalidInvSeries";
                if (code == null)
                {
                    if (inv == null || inv.Deleted)
                        invoices[refId] = inv = new Invoice { RefID = refId };
                    lastNumber.TryGetValue(invSeries, out int n);
                    lastNumber[invSeries] = ++n;
                    inv.Series = invSeries;
                    inv.InvNo = n.ToString("00000000", CultureInfo.InvariantCulture);
                    inv.InvDate = Str(data, "InvDate");
                    inv.TransactionID = NewTransactionId();
                    inv.Published = true;
                    inv.Data = data;
                }
                result.Add(new JsonObject
                {
                    ["RefID"] = refId,
                    ["TransactionID"] = inv?.TransactionID,
                    ["InvNo"] = inv?.InvNo,
                    ["InvDate"] = inv?.InvDate,
                    ["ErrorCode"] = code,
                    ["DescriptionErrorCode"] = code,
                });
            }
            // The results travel as JSON text in PublishInvoiceResult, as the caller unwraps them.
            var root = new JsonObject { ["Success"] = true, ["ErrorCode"] = null, ["PublishInvoiceResult"] = result.ToJsonString() };
            ex.Text(200, "application/json", root.ToJsonString());
        }

        void Status(Exchange ex)
        {
            bool byTransaction = ex.Query("inputType") == "1";
            var result = new JsonArray();
            foreach (string id in Ids(ex))
            {
                Invoice inv = byTransaction ? invoices.Values.FirstOrDefault(i => i.TransactionID == id) : invoices.GetValueOrDefault(id);
                if (inv == null) continue;
                result.Add(new JsonObject
                {
                    ["RefID"] = inv.RefID,
                    ["TransactionID"] = inv.TransactionID,
                    ["InvNo"] = inv.InvNo,
                    ["InvDate"] = inv.InvDate,
                    ["PublishStatus"] = inv.Published ? 1 : 0,
                    ["IsDelete"] = inv.Deleted,
                    ["IsSentEmail"] = inv.SentEmail,
                });
            }
            Reply(ex, 200, true, null, null, result);
        }

        void Download(Exchange ex)
        {
            bool xml = string.Equals(ex.Query("downloadDataType"), "Xml", StringComparison.OrdinalIgnoreCase);
            var result = new JsonArray();
            foreach (string id in Ids(ex))
            {
                Invoice inv = invoices.Values.FirstOrDefault(i => i.Published && i.TransactionID == id);
                if (inv == null)
                {
                    result.Add(new JsonObject { ["TransactionID"] = id, ["ErrorCode"] = "InvoiceNotFound" });
                    continue;
                }
                result.Add(new JsonObject
                {
                    ["TransactionID"] = id,
                    ["FileName"] = inv.Series + "_" + inv.InvNo,
                    ["Data"] = xml ? Xml(inv) : Convert.ToBase64String(Pdf.Page(Lines(inv))),
                });
            }
            Reply(ex, 200, true, null, null, result);
        }

        void SendEmail(Exchange ex)
        {
            JsonObject body = JsonNode.Parse(ex.Body).AsObject();
            var result = new JsonArray();
            foreach (JsonObject item in (body["SendEmailDatas"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                string id = Str(item, "TransactionID");
                string email = Str(item, "ReceiverEmail") ?? "";
                Invoice inv = invoices.Values.FirstOrDefault(i => i.Published && i.TransactionID == id);
                string code = inv == null ? "InvoiceNotFound" : !email.Contains('@') ? "InvalidEmail" : null;
                // No e-mail is sent here: a receiver address that contains an '@' only sets the
                // SentEmail flag, while the real service mails the invoice to the receiver.
                if (code == null) inv.SentEmail = true;
                result.Add(new JsonObject { ["TransactionID"] = id, ["ErrorCode"] = code });
            }
            Reply(ex, 200, true, null, null, result);
        }

        void Certificates(Exchange ex)
        {
            // One fixed certificate is returned, with an unchanging serial number, the account
            // user as subject and a validity of one year either side of today, while the real
            // service reports the signing certificates registered for the account.
            var cert = new JsonObject
            {
                ["SerialNumber"] = "5354414E44494E",
                ["Subject"] = "CN=" + accounts.User,
                ["ValidFrom"] = DateTime.Today.AddYears(-1).ToString("yyyy-MM-dd"),
                ["ValidTo"] = DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"),
            };
            Reply(ex, 200, true, null, null, new JsonArray(cert));
        }

        void Paging(Exchange ex, bool withCode)
        {
            JsonObject body = JsonNode.Parse(ex.Body).AsObject();
            int start = (int?)body["Start"] ?? 0, length = (int?)body["Length"] ?? 100;
            DateTime from = DateTime.Parse(Str(body, "FromDate") ?? "2000-01-01", CultureInfo.InvariantCulture);
            DateTime to = DateTime.Parse(Str(body, "ToDate") ?? "2100-01-01", CultureInfo.InvariantCulture);
            string status = Str(body, "PublishStatus");
            var page = invoices.Values
                .Where(i => !i.Deleted && i.Series != null && (i.Series[1] == 'C') == withCode)
                .Where(i => status == "0" ? !i.Published : status == "3" && i.Published)
                .Where(i => DateTime.TryParse(i.InvDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) && d.Date >= from && d.Date <= to)
                .OrderBy(i => i.InvDate).Skip(start).Take(length);
            var result = new JsonArray();
            foreach (Invoice inv in page)
            {
                JsonObject d = inv.Data;
                result.Add(new JsonObject
                {
                    ["RefID"] = inv.RefID, ["InvSeries"] = inv.Series, ["InvNo"] = inv.InvNo, ["InvDate"] = inv.InvDate,
                    ["TransactionID"] = inv.TransactionID, ["EInvoiceStatus"] = (int?)d["EInvoiceStatus"] ?? 1,
                    ["AccountObjectCode"] = Str(d, "AccountObjectCode") ?? Str(d, "BuyerCode"),
                    ["AccountObjectName"] = Str(d, "AccountObjectName") ?? Str(d, "BuyerLegalName"),
                    ["ContactName"] = Str(d, "ContactName") ?? Str(d, "BuyerFullName"),
                    ["AccountObjectTaxCode"] = Str(d, "AccountObjectTaxCode") ?? Str(d, "BuyerTaxCode"),
                    ["AccountObjectAddress"] = Str(d, "AccountObjectAddress") ?? Str(d, "BuyerAddress"),
                    ["ReceiverEmail"] = Str(d, "ReceiverEmail"),
                    ["ReceiverMobile"] = Str(d, "ReceiverMobile") ?? Str(d, "BuyerPhoneNumber"),
                    ["PaymentMethod"] = Str(d, "PaymentMethod") ?? Str(d, "PaymentMethodName"),
                    ["CurrencyCode"] = Str(d, "CurrencyCode"), ["ExchangeRate"] = d["ExchangeRate"]?.DeepClone(),
                    ["TotalAmountWithoutVATOC"] = d["TotalAmountWithoutVATOC"]?.DeepClone() ?? d["TotalSaleAmountOC"]?.DeepClone(),
                    ["TotalVATAmountOC"] = d["TotalVATAmountOC"]?.DeepClone(), ["TotalAmountOC"] = d["TotalAmountOC"]?.DeepClone(),
                    ["CreatedBy"] = Str(d, "CreatedBy"),
                });
            }
            Reply(ex, 200, true, null, null, result);
        }

        static IEnumerable<string> Lines(Invoice inv)
        {
            JsonObject d = inv.Data;
            yield return "HOA DON DIEN TU (meInvoice stand-in)";
            yield return "Ky hieu: " + inv.Series + "   So: " + inv.InvNo + "   Ngay: " + inv.InvDate;
            yield return "Ma tra cuu: " + inv.TransactionID;
            yield return "Nguoi mua: " + (Str(d, "BuyerLegalName") ?? Str(d, "BuyerFullName") ?? Str(d, "AccountObjectName"));
            yield return "MST: " + (Str(d, "BuyerTaxCode") ?? Str(d, "AccountObjectTaxCode"));
            foreach (JsonObject line in ((d["OriginalInvoiceDetail"] ?? d["InvoiceDetails"]) as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                yield return "  " + (Str(line, "ItemName") ?? Str(line, "Description")) + "  SL " + line["Quantity"] + " x " + line["UnitPrice"] + " = " + line["AmountOC"];
            yield return "Thue GTGT: " + d["TotalVATAmountOC"] + "   Tong cong: " + d["TotalAmountOC"];
            yield return Str(d, "TotalAmountInWords") ?? "";
        }

        static string Xml(Invoice inv)
        {
            var sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?><HDon>");
            sb.Append("<KHHDon>").Append(inv.Series).Append("</KHHDon><SHDon>").Append(inv.InvNo).Append("</SHDon>");
            sb.Append("<NLap>").Append(inv.InvDate).Append("</NLap><MTCuu>").Append(inv.TransactionID).Append("</MTCuu>");
            sb.Append("<DLieu>").Append(System.Security.SecurityElement.Escape(inv.Data.ToJsonString())).Append("</DLieu></HDon>");
            return sb.ToString();
        }

        bool CredentialsOk(string user, string password) => user == accounts.User && password == accounts.Password;

        static string TemplateId(string s) => "TPL-" + s;

        static string NewTransactionId()
        {
            const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            var rnd = Random.Shared;
            return new string(Enumerable.Range(0, 12).Select(_ => chars[rnd.Next(chars.Length)]).ToArray());
        }

        static IEnumerable<string> Ids(Exchange ex) =>
            JsonNode.Parse(ex.Body).AsArray().Select(n => n?.GetValue<string>()).Where(s => !string.IsNullOrEmpty(s));

        static string Str(JsonObject o, string name)
        {
            foreach (var kv in o)
                if (string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase) && kv.Value != null)
                    return kv.Value.GetValueKind() == JsonValueKind.String ? kv.Value.GetValue<string>() : kv.Value.ToJsonString();
            return null;
        }

        static void Reply(Exchange ex, int status, bool success, string code, string message, JsonNode data)
        {
            var root = new JsonObject { ["Success"] = success, ["ErrorCode"] = code, ["DescriptionErrorCode"] = message, ["Data"] = data };
            ex.Text(status, "application/json", root.ToJsonString());
        }
    }
}
