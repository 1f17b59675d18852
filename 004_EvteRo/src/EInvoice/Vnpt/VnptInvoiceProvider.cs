/*
 * Implements the e-invoice provider contract on top of VNPT's SOAP services. One shared
 * VnptSoapClient makes every call, and each call carries credentials read from the config.
 * Submissions go one invoice at a time: the pattern is resolved from the saved templates JSON or
 * the default series. Then either a single import or import-and-publish call is made, or, for
 * cash-register series, an import followed by a publish-by-fkey that deletes the upload if no
 * number comes back. Status lookups query the portal per fkey, then fill in tax-authority status
 * per pattern in chunks. The invoice RefID serves as the VNPT fkey everywhere, so it also becomes
 * the transaction id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using EvteRo.EInvoice.Misa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvteRo.EInvoice.Vnpt
{
    /// <summary>
    /// Hóa đơn điện tử VNPT (Hóa đơn - Kết nối Cục Thuế).
    /// Bản nháp = hóa đơn đã đẩy lên VNPT nhưng chưa phát hành; phát hành thì đẩy và phát hành trong một lệnh.
    /// </summary>
    public class VnptInvoiceProvider : IEInvoiceProvider
    {
        /// <summary>
        /// Service names passed as the first argument of client.Call to pick the VNPT endpoint.
        /// </summary>
        private const string PublishService = "publishservice";
        private const string PortalService = "portalservice";
        private const string BusinessService = "businessservice";
        /// <summary>
        /// Upper bound on fkeys joined into one GetMCCQThueByFkeys call; AddTaxStatus splits larger
        /// sets with Chunk.
        /// </summary>
        private const int MaxFkeysPerQuery = 20;

        private readonly EInvoiceConfigDto config;
        /// <summary>
        /// Built once from the config and store and shared by every call this provider makes; also
        /// exposed through Client.
        /// </summary>
        private readonly VnptSoapClient client;

        public VnptInvoiceProvider(EInvoiceConfigDto config, IEInvoiceClientStore store)
        {
            this.config = config;
            client = new VnptSoapClient(config, store);
        }

        public string ProviderCode => "VNPT_INVOICE";
        public EInvoiceProviderInfo Info => info;
        public static EInvoiceProviderInfo StaticInfo => info;
        public VnptSoapClient Client => client;

        /// <summary>
        /// Shared static capabilities, returned by both Info and StaticInfo.
        /// </summary>
        private static readonly EInvoiceProviderInfo info = new EInvoiceProviderInfo
        {
            DisplayName = "VNPT Invoice",
            PortalName = "portal VNPT",
            MaxBatch = 20,
            DelayBetweenBatches = TimeSpan.FromMilliseconds(500),
            RequiresTemplateForDraft = true,
            RequiresTemplateForPublish = true,
            SupportsPortalImport = false,
            SupportsCertificateCheck = true,
            SupportsEmail = false,
            DuplicateCodes = new[] { "ERR:13" },
        };

        // account/ACpass: tài khoản quản trị của Hóa đơn - Kết nối Cục Thuế; username/password: tài khoản giao dịch

        private KeyValuePair<string, string> P(string name, string value) => new KeyValuePair<string, string>(name, value);

        /// <summary>
        /// Keeps the parameters in the order the caller lists them, which is the order they are
        /// handed to client.Call.
        /// </summary>
        private List<KeyValuePair<string, string>> Args(params KeyValuePair<string, string>[] items) => items.ToList();

        /// <summary>
        /// These pairs are built from config at each use, so they reflect the config's current
        /// property values.
        /// </summary>
        private KeyValuePair<string, string> Account => P("Account", config.AccountName);
        private KeyValuePair<string, string> AcPass => P("ACpass", config.AccountPassword);
        private KeyValuePair<string, string> User => P("username", config.Username);
        private KeyValuePair<string, string> Pass => P("password", config.Password);

        /// <summary>
        /// Checks both credential pairs: GetTemplates throws if the transaction account fails, then
        /// an empty import probes the admin account.
        /// </summary>
        public void TestConnection()
        {
            // dịch vụ nghiệp vụ: khóa tài khoản giao dịch sai thì báo ERR:2 đúng lúc thử
            GetTemplates();

            // dịch vụ phát hành: kiểm khóa tài khoản quản trị — gọi với xml rỗng, dừng ở bước kiểm tài khoản, chưa ghi gì
            string result = client.Call(PublishService, "ImportInvByPattern", Args(
                Account, AcPass,
                P("xmlInvData", "<DSHDon></DSHDon>"),
                User, Pass,
                P("pattern", config.InvoiceTemplateID ?? ""), P("serial", SerialOf(config.DefaultInvSeries)), P("convert", "0")));
            // Only ERR:1 fails the test; any other result from the empty import, including other
            // error codes, lets the test pass.
            if (VnptResult.Code(result) == "ERR:1") throw new EInvoiceProviderException("ERR:1", "Tài khoản quản trị (Account / ACpass) VNPT không đúng.");
        }

        /// <summary>
        /// Reads the issuance registrations as JSON and keeps only rows whose pattern and serial
        /// combine into a valid series.
        /// </summary>
        public List<EInvoiceTemplateDto> GetTemplates()
        {
            string result = client.Call(BusinessService, "getPublishInvs", Args(P("userName", config.Username), P("userPass", config.Password)));
            // Error, blank or non-object text is rejected before parsing, so the thrown error
            // carries the raw response.
            if (VnptResult.IsErr(result) || string.IsNullOrWhiteSpace(result) || !result.TrimStart().StartsWith("{"))
                throw VnptResult.Error("getPublishInvs", result);

            JObject root;
            try { root = JObject.Parse(result); }
            catch (JsonException ex) { throw new EInvoiceProviderException("InvalidResponse", "Danh sách ký hiệu VNPT không đọc được: " + ex.Message); }

            var list = new List<EInvoiceTemplateDto>();
            var items = root["result"] as JArray;
            // A response without a "result" array yields an empty list rather than an error.
            if (items == null) return list;

            foreach (JToken item in items)
            {
                string pattern = (string)item["InvPattern"];
                string serial = ((string)item["InvSerial"] ?? "").Trim().ToUpperInvariant();
                // Example: pattern "1/001" with serial "C26TAA" gives series "1C26TAA".
                string series = SeriesOf(pattern, serial);
                if (series == null || !InvSeriesInfo.TryParse(series, out InvSeriesInfo info)) continue; // ký hiệu ngoài 1 chữ + 6 ký tự thì bỏ

                list.Add(new EInvoiceTemplateDto
                {
                    TemplateID = pattern,
                    TemplateName = ((string)item["NameInvoice"] ?? "").Trim() + " (mẫu " + pattern + ")",
                    InvTemplateNo = info.TemplateNo,
                    InvSeries = info.Series,
                    WithCode = info.WithCode,
                    // Status 2 = còn phát hành
                    Inactive = (string)item["Status"] != "2",
                });
            }
            return list;
        }

        /// <summary>Ghép số mẫu của pattern với serial 6 ký tự thành ký hiệu nghiệp vụ, null nếu không đủ.</summary>
        public static string SeriesOf(string pattern, string serial)
        {
            // Serial is checked as given; GetTemplates trims and upper-cases it before calling.
            if (string.IsNullOrWhiteSpace(pattern) || string.IsNullOrWhiteSpace(serial)) return null;
            // The template number is the text before the first '/', so "1/001" gives "1", while
            // "01GTKT0/001" gives "01GTKT0", which fails the one-character test.
            string number = pattern.Split('/')[0].Trim();
            return number.Length == 1 && serial.Length == 6 ? number + serial : null;
        }

        /// <summary>Mẫu số (Pattern) của đăng ký phát hành theo ký hiệu NV. Chi nhánh đổi ký hiệu trên portal thì pattern đổi.</summary>
        public string PatternOf(string invSeries)
        {
            // The first saved template whose series matches case-insensitively and has a
            // TemplateID wins, inactive or not; malformed JSON is ignored and falls through to the
            // default.
            if (!string.IsNullOrEmpty(config.TemplatesJson))
            {
                try
                {
                    var list = JsonConvert.DeserializeObject<List<EInvoiceTemplateDto>>(config.TemplatesJson);
                    EInvoiceTemplateDto match = list?.FirstOrDefault(x => string.Equals(x.InvSeries, invSeries, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(x.TemplateID));
                    if (match != null) return match.TemplateID;
                }
                catch (JsonException) { }
            }
            // Only the default series falls back to the configured template ID, which may itself
            // be null.
            return string.Equals(invSeries, config.DefaultInvSeries, StringComparison.OrdinalIgnoreCase) ? config.InvoiceTemplateID : null;
        }

        /// <summary>Sau số mẫu là serial 6 ký tự (VD "1C26TAA" → "C26TAA").</summary>
        private static string SerialOf(string invSeries)
        {
            string series = (invSeries ?? "").Trim().ToUpperInvariant();
            // A seven-character series drops its leading template number; any other length,
            // including "" for null, is returned trimmed and upper-cased as is.
            return series.Length == 7 ? series.Substring(1) : series;
        }

        public List<EInvoiceSubmitResult> CreateDrafts(IList<EInvoiceInfoDto> invoices, string invoiceTemplateId, long? logEInvoiceId)
        {
            // Drafts accept the caller's template ID as a fallback when no pattern is saved for
            // the series.
            return Submit(invoices, publish: false, fallbackPattern: invoiceTemplateId);
        }

        public List<EInvoiceSubmitResult> Publish(IList<EInvoiceInfoDto> invoices, bool cashRegister, long? logEInvoiceId)
        {
            // Publishing has no fallback, so a series without a saved or default pattern fails
            // with NoPattern.
            return Submit(invoices, publish: true, fallbackPattern: null);
        }

        /// <summary>
        /// Adds exactly one result per invoice, in input order; provider exceptions become failed
        /// results, while other exceptions propagate and end the batch.
        /// </summary>
        private List<EInvoiceSubmitResult> Submit(IList<EInvoiceInfoDto> invoices, bool publish, string fallbackPattern)
        {
            var results = new List<EInvoiceSubmitResult>();

            foreach (EInvoiceInfoDto inv in invoices)
            {
                string pattern = PatternOf(inv.InvSeries) ?? fallbackPattern;
                if (string.IsNullOrEmpty(pattern))
                {
                    results.Add(new EInvoiceSubmitResult { RefID = inv.RefID, Success = false, ErrorCode = "NoPattern", ErrorMessage = "Chưa có mẫu số VNPT cho ký hiệu " + inv.InvSeries + ". Vào Cấu hình để tải ký hiệu." });
                    continue;
                }

                // Only series that parse and are flagged as cash-register take the two-step path;
                // unparseable series go through the regular call.
                if (InvSeriesInfo.TryParse(inv.InvSeries, out InvSeriesInfo series) && series.IsCashRegister)
                {
                    results.Add(SubmitCashRegister(inv, publish, pattern));
                    continue;
                }

                // Publishing sends and issues in one call; a draft is only imported.
                string method = publish ? "ImportAndPublishInv" : "ImportInvByPattern";
                string result;
                try
                {
                    // Each invoice is sent as its own XML batch; the log ID is passed only for a
                    // positive EInvoiceID.
                    result = client.Call(PublishService, method, Args(
                        Account, AcPass,
                        P("xmlInvData", VnptInvoiceXml.Build(new[] { inv })),
                        User, Pass,
                        P("pattern", pattern), P("serial", SerialOf(inv.InvSeries)), P("convert", "0")),
                        inv.EInvoiceID > 0 ? (long?)inv.EInvoiceID : null);
                }
                catch (EInvoiceProviderException ex)
                {
                    results.Add(new EInvoiceSubmitResult { RefID = inv.RefID, Success = false, ErrorCode = ex.ErrorCode, ErrorMessage = ex.Message });
                    continue;
                }

                if (!VnptResult.IsOk(result))
                {
                    results.Add(new EInvoiceSubmitResult { RefID = inv.RefID, Success = false, ErrorCode = VnptResult.Code(result), ErrorMessage = VnptResult.Message(result) });
                    continue;
                }

                var ok = new EInvoiceSubmitResult { RefID = inv.RefID, Success = true };
                if (publish)
                {
                    // The fkey doubles as the transaction ID; InvNo stays null when no number
                    // follows the fkey in the OK text.
                    ok.TransactionID = inv.RefID;
                    ok.InvNo = InvNoFromOk(result, inv.RefID);
                }
                results.Add(ok);
            }

            return results;
        }

        /// <summary>
        /// Phát hành hóa đơn máy tính tiền: đẩy phiếu (ImportInvByPatternMTT), rồi PublishInvFkey với lsFkey = fkey.
        /// Phát hành không trả về số hóa đơn thì xóa phiếu vừa đẩy.
        /// </summary>
        private EInvoiceSubmitResult SubmitCashRegister(EInvoiceInfoDto inv, bool publish, string pattern)
        {
            Func<string, string, EInvoiceSubmitResult> fail = (code, msg) => new EInvoiceSubmitResult
            {
                RefID = inv.RefID, Success = false, ErrorCode = code, ErrorMessage = msg
            };

            // Invoices that the cash-register XML cannot express are rejected before any call, so
            // nothing is uploaded.
            string unsupported = VnptMttXml.Unsupported(inv);
            if (unsupported != null) return fail("UnsupportedRate", unsupported);

            long? logId = inv.EInvoiceID > 0 ? (long?)inv.EInvoiceID : null;
            string serial = SerialOf(inv.InvSeries);
            string result;
            try
            {
                result = client.Call(PublishService, "ImportInvByPatternMTT", Args(
                    Account, AcPass,
                    P("xmlInvData", VnptMttXml.Build(inv)),
                    User, Pass,
                    P("pattern", pattern), P("serial", serial), P("convert", "0")),
                    logId);
            }
            catch (EInvoiceProviderException ex)
            {
                return fail(ex.ErrorCode, ex.Message);
            }
            if (!VnptResult.IsOk(result)) return fail(VnptResult.Code(result), VnptResult.Message(result));
            // In draft mode the uploaded record is the result and no publish step follows.
            if (!publish) return new EInvoiceSubmitResult { RefID = inv.RefID, Success = true };

            try
            {
                result = client.Call(PublishService, "PublishInvFkey", Args(
                    Account, AcPass,
                    P("lsFkey", inv.RefID),
                    User, Pass,
                    P("pattern", pattern), P("serial", serial)),
                    logId);
            }
            catch (EInvoiceProviderException ex)
            {
                return fail(ex.ErrorCode, ex.Message);
            }
            // A null response becomes empty text so InvNoFromOk can search it without throwing.
            string success = result ?? "";
            string invNo = InvNoFromOk(success, inv.RefID);
            // Success is judged only by finding an invoice number after the fkey, not by the
            // response code.
            if (invNo != null)
            {
                return new EInvoiceSubmitResult { RefID = inv.RefID, Success = true, TransactionID = inv.RefID, InvNo = invNo };
            }

            // phát hành không trả về số: xóa bản đã đẩy; không xóa được thì báo phiếu còn nằm ở VNPT
            try
            {
                // Removes the record uploaded above so a failed publish leaves nothing behind at
                // VNPT.
                DeleteDraft(inv.RefID, withCode: true, logEInvoiceId: logId);
            }
            catch (EInvoiceProviderException cleanup)
            {
                // When cleanup also fails, the message says the uploaded record is still there.
                return fail("PublishFailed", "Phát hành hóa đơn máy tính tiền lỗi (" + result + "), không xóa được bản đã đẩy: " + cleanup.Message);
            }
            return fail("PublishFailed", "Phát hành hóa đơn máy tính tiền VNPT lỗi: " + VnptResult.Message(result) + " (" + result + ")");
        }

        /// <summary>
        /// Lấy số hóa đơn đứng sau "&lt;fkey&gt;_" trong kết quả OK, lót về 8 chữ số.
        /// </summary>
        public static string InvNoFromOk(string result, string fkey)
        {
            // Searches the last case-insensitive occurrence of fkey plus "_"; result and fkey must
            // not be null. Example: fkey "ABC" in text ending "ABC_123" yields "123", formatted as
            // "00000123".
            int at = result.LastIndexOf(fkey + "_", StringComparison.OrdinalIgnoreCase);
            if (at < 0) return null;
            string digits = new string(result.Substring(at + fkey.Length + 1).TakeWhile(char.IsDigit).ToArray());
            return digits.Length == 0 ? null : FormatInvNo(digits);
        }

        private static string FormatInvNo(string no)
        {
            // Only a positive long is kept, zero-padded to eight digits; zero, negative,
            // non-numeric or overflowing text gives null, and numbers longer than eight digits
            // keep their length.
            return long.TryParse((no ?? "").Trim(), out long value) && value > 0 ? value.ToString("00000000", CultureInfo.InvariantCulture) : null;
        }

        public void DeleteDraft(string refId, bool withCode, long? logEInvoiceId)
        {
            // Deletes a single fkey, and any non-OK result throws with the raw response.
            string result = client.Call(PublishService, "deleteInvoiceByFkey", Args(P("lstFkey", refId), User, Pass, Account, AcPass), logEInvoiceId);
            if (!VnptResult.IsOk(result)) throw VnptResult.Error("deleteInvoiceByFkey", result);
        }

        public List<EInvoiceRemoteStatus> GetDraftStatus(IList<string> refIds, bool withCode)
        {
            // hóa đơn tra được theo Fkey qua portal (listInvByCusFkey)
            var result = new List<EInvoiceRemoteStatus>();
            // Fkeys are deduplicated case-insensitively and blanks are skipped, with one portal
            // call per fkey; fkeys not found are left out of the result.
            foreach (string fkey in refIds.Distinct(StringComparer.OrdinalIgnoreCase).Where(x => !string.IsNullOrEmpty(x)))
            {
                VnptListItem item = FindByFkey(fkey);
                if (item != null) result.Add(item.ToStatus(fkey));
            }
            // The filtered list holds the same status objects, so tax data written by AddTaxStatus
            // shows up in the returned list.
            AddTaxStatus(result.Where(x => x.IsPublished).ToList());
            return result;
        }

        public List<EInvoiceRemoteStatus> GetPublishedStatus(IList<string> transactionIds, bool withCode, bool cashRegister)
        {
            // Because the fkey is also the transaction ID, this returns the same published entries
            // as the lookup by RefID.
            return GetDraftStatus(transactionIds, withCode).Where(x => x.IsPublished).ToList(); // Fkey vừa là khóa vừa là mã tra cứu
        }

        public List<EInvoiceRemoteStatus> GetPublishedStatusByRefId(IList<string> refIds, bool withCode, bool cashRegister)
        {
            return GetDraftStatus(refIds, withCode).Where(x => x.IsPublished).ToList();
        }

        private VnptListItem FindByFkey(string fkey)
        {
            // Searches a window from two years before today through tomorrow, with both dates in
            // dd/MM/yyyy form.
            string result = client.Call(PortalService, "listInvByCusFkey", Args(
                P("key", fkey),
                P("fromDate", DateTime.Today.AddYears(-2).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)),
                P("toDate", DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)),
                P("userName", config.Username), P("userPass", config.Password)));
            if (VnptResult.IsErr(result)) throw VnptResult.Error("listInvByCusFkey", result);
            // Only the first matching item is used; blank text parses to no items and so returns
            // null.
            return ParseList(result).FirstOrDefault();
        }

        /// <summary>Kết quả listInvByCusFkey: các phần tử &lt;Item&gt;.</summary>
        public static List<VnptListItem> ParseList(string xml)
        {
            // Blank input gives an empty list, while malformed XML throws InvalidResponse.
            var list = new List<VnptListItem>();
            if (string.IsNullOrWhiteSpace(xml)) return list;

            XDocument doc;
            try { doc = XDocument.Parse(xml); }
            catch (XmlException ex) { throw new EInvoiceProviderException("InvalidResponse", "Danh sách hóa đơn VNPT không đọc được: " + ex.Message); }

            // Item elements are collected at any depth. An unreadable status becomes -1, an
            // unreadable date becomes null, and an unreadable amount becomes 0. The time of day is
            // dropped from dates.
            foreach (XElement item in doc.Descendants("Item"))
            {
                list.Add(new VnptListItem
                {
                    Pattern = (string)item.Element("pattern"),
                    Serial = (string)item.Element("serial"),
                    InvNum = (string)item.Element("invNum"),
                    Status = int.TryParse((string)item.Element("status"), out int v) ? v : -1,
                    PublishDate = DateTime.TryParse((string)item.Element("publishDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? (DateTime?)d.Date : null,
                    Amount = decimal.TryParse((string)item.Element("amount"), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal amount) ? amount : 0,
                });
            }
            return list;
        }

        /// <summary>
        /// Tra trạng thái gửi cơ quan thuế và mã cơ quan thuế (GetMCCQThueByFkeys) cho các hóa đơn đã phát hành,
        /// lần lượt theo từng mẫu số, mỗi lần tối đa MaxFkeysPerQuery Fkey.
        /// </summary>
        private void AddTaxStatus(List<EInvoiceRemoteStatus> published)
        {
            // The set of patterns to query comes from the configured template ID plus any active
            // saved templates.
            if (published.Count == 0) return;
            List<string> patterns = AllPatterns();
            if (patterns.Count == 0 && !string.IsNullOrEmpty(config.InvoiceTemplateID)) patterns.Add(config.InvoiceTemplateID);

            // RefIDs are already unique under the same case-insensitive comparer because
            // GetDraftStatus deduplicates them, which ToDictionary requires.
            var pending = published.ToDictionary(x => x.RefID, StringComparer.OrdinalIgnoreCase);
            foreach (string pattern in patterns)
            {
                // Each pattern is queried only for fkeys still unresolved; for example, if 25
                // fkeys go in and the first pattern resolves 20, the next pattern gets the other 5
                // in one chunk.
                if (pending.Count == 0) break;
                // Chunks come from a snapshot of the keys, so removing resolved entries inside the
                // loop does not disturb enumeration.
                foreach (List<string> chunk in Chunk(pending.Keys.ToList(), MaxFkeysPerQuery))
                {
                    string result = client.Call(PublishService, "GetMCCQThueByFkeys", Args(Account, AcPass, User, Pass, P("pattern", pattern), P("fkeys", string.Join(";", chunk))));
                    // Failed or empty replies are skipped, and those entries keep no tax status.
                    if (VnptResult.IsErr(result) || string.IsNullOrWhiteSpace(result)) continue;
                    foreach (VnptTaxItem item in ParseTax(result))
                    {
                        if (item.Fkey != null && pending.TryGetValue(item.Fkey, out EInvoiceRemoteStatus status))
                        {
                            // Whether the invoice carries a code is read from its serial in the
                            // tax reply, not from the caller's withCode flag.
                            status.SendTaxStatus = NormalizeTaxStatus(item.TThai, item.WithCode);
                            status.TaxAuthorityCode = string.IsNullOrWhiteSpace(item.MCCQThue) ? null : item.MCCQThue.Trim();
                            pending.Remove(item.Fkey);
                        }
                    }
                }
            }
        }

        /// <summary>Mẫu số trong cấu hình + các mẫu còn hiệu lực đã lưu.</summary>
        private List<string> AllPatterns()
        {
            var result = new List<string>();
            // The configured ID comes first, then active saved templates; Distinct keeps the first
            // occurrence, and malformed JSON contributes nothing.
            if (!string.IsNullOrEmpty(config.InvoiceTemplateID)) result.Add(config.InvoiceTemplateID);
            if (!string.IsNullOrEmpty(config.TemplatesJson))
            {
                try
                {
                    var list = JsonConvert.DeserializeObject<List<EInvoiceTemplateDto>>(config.TemplatesJson) ?? new List<EInvoiceTemplateDto>();
                    result.AddRange(list.Where(x => !x.Inactive && !string.IsNullOrEmpty(x.TemplateID)).Select(x => x.TemplateID));
                }
                catch (JsonException) { }
            }
            return result.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>
        /// The reply is Base64-encoded UTF-8 XML; the caller ensures it is not blank, and bad
        /// Base64 or XML gives an empty list instead of an error.
        /// </summary>
        public static List<VnptTaxItem> ParseTax(string base64)
        {
            var list = new List<VnptTaxItem>();
            string xml;
            try { xml = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base64.Trim())); }
            catch (FormatException) { return list; }

            XDocument doc;
            try { doc = XDocument.Parse(xml); }
            catch (XmlException) { return list; }

            foreach (XElement hdon in doc.Descendants("HDon"))
            {
                list.Add(new VnptTaxItem
                {
                    Fkey = (string)hdon.Element("Fkey"),
                    Serial = (string)hdon.Element("KHHDon"),
                    TThai = int.TryParse((string)hdon.Element("TThai"), out int t) ? t : -1,
                    MCCQThue = (string)hdon.Element("MCCQThue"),
                    MTLoi = (string)hdon.Element("MTLoi"),
                });
            }
            return list;
        }

        /// <summary>
        /// TThai VNPT quy về thang chung (xem EInvoiceRemoteStatus.SendTaxStatus): có mã 0/1 -&gt; 0, 2 -&gt; 2, còn lại -&gt; 3;
        /// không mã 0, 1, 2 giữ nguyên, còn lại -&gt; 3. TThai âm (không đọc được) -&gt; null.
        /// </summary>
        public static short? NormalizeTaxStatus(int tthai, bool withCode)
        {
            if (tthai < 0) return null;
            // With a code, 0 and 1 become 0, 2 stays 2, and 5 becomes 3; without a code, 0, 1 and
            // 2 are kept and 4 becomes 3.
            return withCode ? (short)(tthai == 2 ? 2 : tthai <= 1 ? 0 : 3) : (short)(tthai <= 2 ? tthai : 3);
        }

        private static IEnumerable<List<string>> Chunk(List<string> items, int size)
        {
            // Example: 45 items with size 20 give chunks of 20, 20 and 5.
            for (int i = 0; i < items.Count; i += size) yield return items.Skip(i).Take(size).ToList();
        }

        public List<EInvoiceRemoteInvoice> ListPortalInvoices(DateTime fromDate, DateTime toDate, bool withCode, int maxRows, out bool truncated)
        {
            // The out parameter must be assigned before the method exits, even by throwing.
            truncated = false;
            throw new EInvoiceProviderException("NotSupported", "VNPT chưa hỗ trợ lấy hóa đơn lập trên portal về app.");
        }

        public int CountRemoteCertificates()
        {
            // The reply is Base64-encoded XML listing certificates; errors or blank text throw
            // with the raw response.
            string result = client.Call(PublishService, "GetCertificates", Args(P("userName", config.Username), P("password", config.Password)));
            if (VnptResult.IsErr(result) || string.IsNullOrWhiteSpace(result)) throw VnptResult.Error("GetCertificates", result);
            try
            {
                string xml = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(result.Trim()));
                XDocument doc = XDocument.Parse(xml);
                int valid = 0;
                foreach (XElement cert in doc.Descendants("Certificate"))
                {
                    bool active = (string)cert.Element("Status") == "1";
                    // A missing or unreadable ValidTo counts as not expired, and a certificate
                    // expiring today still counts.
                    bool notExpired = !DateTime.TryParseExact((string)cert.Element("ValidTo"), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime to) || to >= DateTime.Today;
                    if (active && notExpired) valid++;
                }
                return valid;
            }
            catch (Exception ex) when (ex is FormatException || ex is XmlException)
            {
                throw new EInvoiceProviderException("InvalidResponse", "Danh sách chứng thư VNPT không đọc được: " + ex.Message);
            }
        }

        public List<EInvoiceFile> Download(IList<string> transactionIds, bool xml, bool withCode, bool cashRegister)
        {
            var files = new List<EInvoiceFile>();
            foreach (string id in transactionIds)
            {
                string method = xml ? "downloadInvFkeyNoPay" : "downloadInvPDFFkeyNoPay";
                string result = null;
                // ERR:12: hóa đơn chưa có để tải, thử lại vài lần
                for (int attempt = 0; attempt < 4; attempt++)
                {
                    if (attempt > 0) Thread.Sleep(2000);
                    result = client.Call(PortalService, method, Args(P("fkey", id), P("userName", config.Username), P("userPass", config.Password)), null, idempotent: true);
                    if (VnptResult.Code(result) != "ERR:12") break;
                }
                // A failure after the retries throws for the whole batch, so files already fetched
                // in this call are not returned.
                if (string.IsNullOrWhiteSpace(result) || VnptResult.IsErr(result)) throw VnptResult.Error(method, result);

                byte[] content;
                // XML comes back as text and is stored as UTF-8 bytes, while the PDF comes back
                // Base64-encoded.
                if (xml) content = System.Text.Encoding.UTF8.GetBytes(result);
                else
                {
                    try { content = Convert.FromBase64String(result.Trim()); }
                    catch (FormatException) { throw new EInvoiceProviderException("InvalidResponse", "VNPT không trả về file PDF: " + (result.Length > 200 ? result.Substring(0, 200) : result)); }
                }
                files.Add(new EInvoiceFile { TransactionID = id, FileName = id + (xml ? ".xml" : ".pdf"), Content = content });
            }
            return files;
        }

        public void SendEmail(string transactionId, string receiverName, string receiverEmail, bool withCode, bool cashRegister, long? logEInvoiceId)
        {
            // Always throws, matching SupportsEmail being false in the provider info.
            throw new EInvoiceProviderException("NotSupported", "Kết nối VNPT chưa hỗ trợ gửi email từ app. Gửi email trên portal VNPT.");
        }

        /// <summary>Một dòng kết quả listInvByCusFkey.</summary>
        public class VnptListItem
        {
            public string Pattern { get; set; }
            public string Serial { get; set; }
            public string InvNum { get; set; }
            public int Status { get; set; }
            public DateTime? PublishDate { get; set; }
            public decimal Amount { get; set; }

            public EInvoiceRemoteStatus ToStatus(string fkey)
            {
                string invNo = FormatInvNo(InvNum);
                // Status 1 always counts as published, and a nonzero status counts when there is a
                // valid number. For example, status -1 with InvNum "123" is published as
                // "00000123", while status 0 is never published.
                bool published = Status == 1 || (Status != 0 && invNo != null);
                return new EInvoiceRemoteStatus { RefID = fkey, TransactionID = published ? fkey : null, InvNo = invNo, InvDate = published ? PublishDate : (DateTime?)null, IsPublished = published };
            }
        }

        /// <summary>Một phần tử HDon của kết quả GetMCCQThueByFkeys.</summary>
        public class VnptTaxItem
        {
            public string Fkey { get; set; }
            public string Serial { get; set; }
            public int TThai { get; set; }
            public string MCCQThue { get; set; }
            public string MTLoi { get; set; }
            /// <summary>
            /// The test is case-sensitive on an uppercase 'C', and ParseTax does not normalise the
            /// serial.
            /// </summary>
            public bool WithCode => !string.IsNullOrEmpty(Serial) && Serial[0] == 'C';
        }
    }
}
