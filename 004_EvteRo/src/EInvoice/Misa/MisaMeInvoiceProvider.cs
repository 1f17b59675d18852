/*
 * Wraps one electronic-invoice portal's HTTP API behind IEInvoiceProvider: it loads templates,
 * creates and deletes drafts, publishes, queries status, downloads files, sends email and lists
 * portal invoices. Every call goes through the single MisaApiClient built in the constructor.
 * Token-based calls pick either the Web or the Publish API group, and the template lookup sends
 * credentials in its body instead. Batch methods turn the portal's per-row JSON into one result
 * per input invoice, while query methods throw through EnsureSuccess on the first failed request.
 * The static helpers at the end read JSON fields case-insensitively and fall back to null, false
 * or zero when a value is missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvteRo.EInvoice;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace EvteRo.EInvoice.Misa
{
    /// <summary>
    /// Nhà cung cấp hóa đơn điện tử MISA meInvoice.
    ///
    /// <para>Năm luồng nghiệp vụ:
    /// 1. Nhập hóa đơn ra MISA = tạo hóa đơn nháp  <see cref="CreateDrafts"/>
    /// 2. Phát hành                                  <see cref="Publish"/>
    /// 3. Đẩy PDF/XML/email                          <see cref="Download"/> / <see cref="SendEmail"/>
    /// 4. Xóa hóa đơn nháp lỗi                       <see cref="DeleteDraft"/>
    /// 5. Import hóa đơn đã phát hành từ portal       <see cref="ListPortalInvoices"/></para>
    /// </summary>
    public class MisaMeInvoiceProvider : IEInvoiceProvider
    {
        /// <summary>
        /// CreateDrafts and Publish both reject larger batches, and Info.MaxBatch uses the same
        /// value so callers split work to match.
        /// </summary>
        public const int MaxDraftsPerRequest = 30;
        /// <summary>
        /// Chunk size for status, draft-list and download queries, so 120 ids become three requests
        /// of 50, 50 and 20.
        /// </summary>
        public const int MaxRefIdsPerQuery = 50;
        /// <summary>
        /// Rows requested per page by ListPortalInvoices; a page with fewer rows than this ends the
        /// paging for that status.
        /// </summary>
        private const int PageSize = 100;

        /// <summary>
        /// MaxBatch is MaxDraftsPerRequest, so a batch never holds more than one request accepts.
        /// RetryPublishCodes and DuplicateCodes must match the ErrorCode strings the portal returns
        /// exactly.
        /// </summary>
        private static readonly EInvoiceProviderInfo info = new EInvoiceProviderInfo
        {
            DisplayName = "MISA meInvoice",
            PortalName = "meInvoice",
            MaxBatch = MaxDraftsPerRequest,
            DelayBetweenBatches = TimeSpan.FromSeconds(3.0),
            RequiresTemplateForDraft = true,
            RequiresTemplateForPublish = false,
            SupportsPortalImport = true,
            SupportsCertificateCheck = true,
            SupportsEmail = true,
            RetryPublishCodes = new[] { "InvoiceDuplicated", "InvoiceNumberNotCotinuous" },
            DuplicateCodes = new[] { "DuplicateRefID", "DuplicateInvoiceRefID" },
        };

        // Phân trang: duyệt lần lượt theo từng trạng thái PublishStatus.
        private static readonly string[] PagingStatuses = { "0", "3", "4", "6", "7" };

        /// <summary>
        /// Holds the tax code and credentials that GetTemplates sends and that the mappers read
        /// when building drafts and publish rows.
        /// </summary>
        private readonly EInvoiceConfigDto config;
        /// <summary>
        /// Owns every request this provider makes, including tokens for both API groups, so a
        /// single instance serves all methods.
        /// </summary>
        private readonly MisaApiClient client;

        /// <summary>
        /// The store is used only to build the client; the provider keeps no other state besides
        /// config.
        /// </summary>
        public MisaMeInvoiceProvider(EInvoiceConfigDto config, IEInvoiceClientStore store)
        {
            this.config = config;
            client = new MisaApiClient(config, store);
        }

        /// <summary>
        /// Fixed identifier for this provider, independent of config.
        /// </summary>
        public string ProviderCode { get { return "MISA_MEINVOICE"; } }

        /// <summary>
        /// Returns the same shared static instance as StaticInfo, so callers can read the limits
        /// without a provider.
        /// </summary>
        public EInvoiceProviderInfo Info { get { return info; } }

        public static EInvoiceProviderInfo StaticInfo { get { return info; } }

        /// <summary>Client gốc — dùng khi cần endpoint chưa có wrapper riêng.</summary>
        public MisaApiClient Client { get { return client; } }

        /// <summary>
        /// Asks the client for a token in both groups that the other methods use, so both sets of
        /// access are exercised.
        /// </summary>
        public void TestConnection()
        {
            client.GetToken(MisaApiGroup.Publish, true);
            client.GetToken(MisaApiGroup.Web, true);
        }

        // ===================================================================================
        //  Mẫu hóa đơn
        // ===================================================================================

        public List<EInvoiceTemplateDto> GetTemplates()
        {
            // Makes two requests, first for templates with code and then without, and merges the
            // rows, tagging each row with the pass it came from.
            var list = new List<EInvoiceTemplateDto>();
            // Lặp cả mẫu "có mã" và "không có mã"
            foreach (bool withCode in new[] { true, false })
            {
                // The tax code, username and password go in the body because this request is sent
                // through SendAnonymous rather than with a group token.
                var req = new MisaWebTemplateRequest
                {
                    TypeInvoice = 0,
                    TaxCode = config.TaxCode,
                    UserName = config.Username,
                    Password = config.Password,
                };
                MisaResponse res = client.SendAnonymous(
                    "Templates", Method.POST, "invoiceweb/templates?invoiceWithCode=" + Bool(withCode), req);
                // A failure in the second pass throws and discards the templates already collected
                // in the first.
                EnsureSuccess(res, "Tải mẫu hóa đơn");

                // A missing or non-array Data adds nothing for that pass and is not treated as an
                // error.
                if (res.Data == null || res.Data.Type != JTokenType.Array) continue;
                foreach (JObject o in res.Data.Children<JObject>())
                {
                    list.Add(new EInvoiceTemplateDto
                    {
                        TemplateID = Str(o, "IPTemplateID"),
                        TemplateName = Str(o, "TemplateName"),
                        InvTemplateNo = Str(o, "InvTemplateNo"),
                        InvSeries = Str(o, "InvSeries"),
                        WithCode = withCode,
                        Inactive = Bool(o, "Inactive"),
                        IsMoreVATRate = Bool(o, "IsMoreVATRate"),
                        IsSendSummary = Bool(o, "IsSendSummary"),
                    });
                }
            }
            return list;
        }

        // ===================================================================================
        //  Luồng 1 — Tạo hóa đơn nháp (DS_HOADON)
        // ===================================================================================

        /// <summary>Tối đa <see cref="MaxDraftsPerRequest"/> hóa đơn/lần.</summary>
        public List<EInvoiceSubmitResult> CreateDrafts(IList<EInvoiceInfoDto> invoices, string invoiceTemplateId, long? logEInvoiceId)
        {
            // Returns an empty list without making a request when the input is null or empty.
            if (invoices == null || invoices.Count == 0) return new List<EInvoiceSubmitResult>();
            // Oversized batches are rejected before any mapping, so nothing is sent.
            if (invoices.Count > MaxDraftsPerRequest)
                throw new ArgumentException("Tối đa " + MaxDraftsPerRequest + " hóa đơn mỗi lần gửi.");
            if (string.IsNullOrEmpty(invoiceTemplateId))
                throw new EInvoiceProviderException("TemplateNotExist", "Chưa chọn mẫu hóa đơn (InvoiceTemplateID).");

            // Maps every invoice with the chosen template and the config, keeping input order.
            List<MisaDraftInvoice> drafts = invoices
                .Select(i => MisaMappers.ToDraft(i, invoiceTemplateId, config))
                .ToList();

            // The whole batch goes in one request, and the response is not passed to
            // EnsureSuccess, so a failed call becomes a failed result per invoice instead of an
            // exception.
            MisaResponse res = client.Send(
                MisaApiGroup.Web, "CreateDraft", Method.POST, "invoiceweb/insert", drafts, logEInvoiceId);

            // Lỗi/kết quả trả về THEO TỪNG HÓA ĐƠN trong mảng Data.
            var byRef = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
            // Rows are indexed by RefID without regard to case; rows without a RefID are dropped,
            // and with duplicates the last row wins.
            if (res.Data != null && res.Data.Type == JTokenType.Array)
            {
                foreach (JObject o in res.Data.Children<JObject>())
                {
                    string refId = Str(o, "RefID");
                    if (!string.IsNullOrEmpty(refId)) byRef[refId] = o;
                }
            }

            var results = new List<EInvoiceSubmitResult>();
            // Produces exactly one result per input invoice, in input order, whatever the response
            // holds.
            foreach (EInvoiceInfoDto inv in invoices)
            {
                JObject o;
                // Three cases: a matched row decides success by its ErrorCode; a successful call
                // with no rows at all counts every invoice as created; otherwise the invoice
                // fails.
                if (res.Success && byRef.TryGetValue(inv.RefID, out o))
                {
                    // An empty or missing ErrorCode means success; the message falls back to the
                    // code when DescriptionErrorCode is absent.
                    string code = Str(o, "ErrorCode");
                    results.Add(new EInvoiceSubmitResult
                    {
                        RefID = inv.RefID,
                        Success = string.IsNullOrEmpty(code),
                        ErrorCode = code,
                        ErrorMessage = Str(o, "DescriptionErrorCode") ?? code,
                        TransactionID = Str(o, "TransactionID"),
                    });
                }
                else if (res.Success && byRef.Count == 0)
                {
                    // MISA không trả mảng kết quả → coi là thành công.
                    results.Add(new EInvoiceSubmitResult { RefID = inv.RefID, Success = true });
                }
                else
                {
                    // ErrorCode falls back to "NotReturned" when the call succeeded but this RefID
                    // had no row, and to "HTTP" plus the status, such as "HTTP500", when the call
                    // failed.
                    results.Add(new EInvoiceSubmitResult
                    {
                        RefID = inv.RefID,
                        Success = false,
                        ErrorCode = res.ErrorCode ?? (res.Success ? "NotReturned" : ("HTTP" + res.HttpStatus)),
                        ErrorMessage = res.ErrorMessage ?? (res.Success ? "meInvoice không trả về hóa đơn này." : res.ErrorCode),
                    });
                }
            }
            return results;
        }

        /// <summary>
        /// Queries drafts by RefID in chunks of 50; a failed chunk throws, and rows from earlier
        /// chunks are lost.
        /// </summary>
        public List<EInvoiceRemoteStatus> GetDraftStatus(IList<string> refIds, bool withCode)
        {
            var list = new List<EInvoiceRemoteStatus>();
            foreach (List<string> chunk in Chunk(refIds, MaxRefIdsPerQuery))
            {
                MisaResponse res = client.Send(MisaApiGroup.Web, "GetDraftList", Method.POST,
                    "invoiceweb/getlist?invoiceWithCode=" + Bool(withCode), chunk);
                EnsureSuccess(res, "Đọc hóa đơn theo RefID");

                if (res.Data == null || res.Data.Type != JTokenType.Array) continue;
                foreach (JObject o in res.Data.Children<JObject>())
                {
                    string invNo = Str(o, "InvNo");
                    // Same placeholder rule as ToRemoteInvoice: a number beginning with "<" is
                    // stored as null.
                    if (invNo != null && invNo.StartsWith("<")) invNo = null;
                    string transactionId = Str(o, "TransactionID");
                    // IsPublished is true when PublishStatus is 1, or when both a number and a
                    // TransactionID are present; for example, PublishStatus 0 with both fields set
                    // still counts as published.
                    var pStatus = Int(o, "PublishStatus");
                    // Read from SendToTaxStatus and narrowed to short, staying null when the field
                    // is absent or not an integer.
                    var sendTaxStatus = Int(o, "SendToTaxStatus");
                    list.Add(new EInvoiceRemoteStatus
                    {
                        RefID = Str(o, "RefID"),
                        TransactionID = transactionId,
                        InvNo = invNo,
                        InvDate = Date(o, "InvDate"),
                        IsPublished = (pStatus != null && pStatus.Value == 1)
                                      || (!string.IsNullOrEmpty(invNo) && !string.IsNullOrEmpty(transactionId)),
                        SendTaxStatus = sendTaxStatus == null ? (short?)null : (short)sendTaxStatus.Value,
                        TaxAuthorityCode = Str(o, "InvoiceCode"),
                    });
                }
            }
            return list;
        }

        // ===================================================================================
        //  Luồng 4 — Xóa hóa đơn nháp lỗi
        // ===================================================================================

        public void DeleteDraft(string refId, bool withCode, long? logEInvoiceId)
        {
            // The RefID is URL-escaped into the query string and no body is sent; a null refId
            // makes Uri.EscapeDataString throw before any request.
            MisaResponse res = client.Send(MisaApiGroup.Web, "DeleteDraft", Method.DELETE,
                "invoiceweb/delete?invoiceWithCode=" + Bool(withCode) + "&refid=" + Uri.EscapeDataString(refId), null, logEInvoiceId);
            EnsureSuccess(res, "Xóa hóa đơn nháp");
        }

        /// <summary>
        /// Same query as GetPublishedStatusByRefId except that inputType is 1 instead of 2.
        /// </summary>
        public List<EInvoiceRemoteStatus> GetPublishedStatus(IList<string> transactionIds, bool withCode, bool cashRegister)
        {
            return QueryStatus(transactionIds, inputType: 1, withCode, cashRegister);
        }

        /// <summary>
        /// Same query as GetPublishedStatus except that inputType is 2 instead of 1.
        /// </summary>
        public List<EInvoiceRemoteStatus> GetPublishedStatusByRefId(IList<string> refIds, bool withCode, bool cashRegister)
        {
            return QueryStatus(refIds, inputType: 2, withCode, cashRegister);
        }

        /// <summary>
        /// Counts the elements in the Data array; a missing or non-array Data gives 0 rather than
        /// an error.
        /// </summary>
        public int CountRemoteCertificates()
        {
            MisaResponse res = client.Send(MisaApiGroup.Publish, "GetCertificates", Method.GET,
                "invoice/get-certificates", null);
            EnsureSuccess(res, "Lấy danh sách chứng thư số");
            return res.Data != null && res.Data.Type == JTokenType.Array ? res.Data.Children().Count() : 0;
        }

        // ===================================================================================
        //  Luồng 2 — Phát hành
        // ===================================================================================

        /// <summary>Tối đa <see cref="MaxDraftsPerRequest"/> hóa đơn/lần.</summary>
        public List<EInvoiceSubmitResult> Publish(IList<EInvoiceInfoDto> invoices, bool cashRegister, long? logEInvoiceId)
        {
            // An empty or null batch returns at once with no request.
            if (invoices == null || invoices.Count == 0) return new List<EInvoiceSubmitResult>();
            if (invoices.Count > MaxDraftsPerRequest)
                throw new ArgumentException("Tối đa " + MaxDraftsPerRequest + " hóa đơn mỗi lần phát hành.");

            // SignType is 5 when cashRegister is set and 2 otherwise; the value is used as given.
            var req = new MisaPublishRequest { SignType = cashRegister ? 5 : 2 };
            foreach (EInvoiceInfoDto inv in invoices)
                req.InvoiceData.Add(MisaMappers.ToPublish(inv, config));

            // As with CreateDrafts, failures are not thrown here; the per-invoice results are read
            // from PublishInvoiceResult on the root, not from Data.
            MisaResponse res = client.Send(MisaApiGroup.Publish, "Publish", Method.POST,
                "invoice/publishing", req, logEInvoiceId);

            // PublishInvoiceResult là *chuỗi JSON lồng* — giải nén bằng UnwrapJson.
            var byRef = new Dictionary<string, JObject>(StringComparer.OrdinalIgnoreCase);
            // A null root or a missing field leaves data null, which sends every invoice to the
            // fallback branch below.
            JToken data = res.Root == null ? null : MisaApiClient.UnwrapJson(res.Root.GetValue("PublishInvoiceResult", StringComparison.OrdinalIgnoreCase));
            if (data != null && data.Type == JTokenType.Array)
            {
                foreach (JObject o in data.Children<JObject>())
                {
                    string refId = Str(o, "RefID");
                    if (!string.IsNullOrEmpty(refId)) byRef[refId] = o;
                }
            }

            var results = new List<EInvoiceSubmitResult>();
            foreach (EInvoiceInfoDto inv in invoices)
            {
                JObject o;
                // Success needs both an empty ErrorCode and a TransactionID; a row with neither
                // gets Success false and ErrorCode "NotReturned".
                if (byRef.TryGetValue(inv.RefID, out o))
                {
                    string code = Str(o, "ErrorCode");
                    results.Add(new EInvoiceSubmitResult
                    {
                        RefID = inv.RefID,
                        Success = string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(Str(o, "TransactionID")),
                        ErrorCode = code ?? (string.IsNullOrEmpty(Str(o, "TransactionID")) ? "NotReturned" : null),
                        ErrorMessage = Str(o, "DescriptionErrorCode") ?? code,
                        TransactionID = Str(o, "TransactionID"),
                        InvNo = Str(o, "InvNo"),
                    });
                }
                else
                {
                    // For a missing row the message falls back from the response message, to the
                    // response code, to a fixed text.
                    results.Add(new EInvoiceSubmitResult
                    {
                        RefID = inv.RefID,
                        Success = false,
                        ErrorCode = res.ErrorCode ?? (res.Success ? "NotReturned" : "HTTP" + res.HttpStatus),
                        ErrorMessage = res.ErrorMessage ?? res.ErrorCode ?? "meInvoice không trả về kết quả phát hành.",
                    });
                }
            }
            return results;
        }

        // ===================================================================================
        //  Luồng 5 — Import từ portal
        // ===================================================================================

        public List<EInvoiceRemoteInvoice> ListPortalInvoices(DateTime fromDate, DateTime toDate,
                                                              bool withCode, int maxRows, out bool truncated)
        {
            // Walks each PagingStatuses value in turn and pages through it, merging rows by RefID.
            // The cap is checked before each request, so the list can exceed maxRows by up to one
            // page, and a maxRows of zero or less returns an empty list with truncated set.
            truncated = false;
            var byRef = new Dictionary<string, EInvoiceRemoteInvoice>(StringComparer.OrdinalIgnoreCase);

            foreach (string status in PagingStatuses)
            {
                int start = 0;
                while (true)
                {
                    if (byRef.Count >= maxRows)
                    {
                        truncated = true;
                        return byRef.Values.ToList();
                    }

                    // The dates are sent as yyyy-MM-dd in the invariant culture, so any time of
                    // day in fromDate and toDate is dropped.
                    var body = new JObject
                    {
                        ["Start"] = start,
                        ["Length"] = PageSize,
                        ["Sort"] = "InvDate",
                        ["FromDate"] = fromDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                        ["ToDate"] = toDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                        ["PublishStatus"] = status,
                    };
                    // The body is serialized to a compact JSON string here and passed to the
                    // client as a string.
                    MisaResponse res = client.Send(MisaApiGroup.Web, "PortalList", Method.POST,
                        "invoiceweb/paging?invoiceWithCode=" + Bool(withCode), body.ToString(Newtonsoft.Json.Formatting.None));
                    EnsureSuccess(res, "Lấy danh sách hóa đơn trên meInvoice");

                    var page = res.Data != null && res.Data.Type == JTokenType.Array
                        ? res.Data.Children<JObject>().ToList()
                        : new List<JObject>();
                    foreach (JObject o in page)
                    {
                        EInvoiceRemoteInvoice r = ToRemoteInvoice(o, withCode);
                        // A RefID seen again, for example under a later status, replaces the
                        // earlier entry, so each invoice appears once with the data from its last
                        // row.
                        if (!string.IsNullOrEmpty(r.RefID)) byRef[r.RefID] = r;
                    }

                    // With 230 rows under one status, requests start at 0, 100 and 200 and return
                    // 100, 100 and 30 rows, and the short last page ends the loop.
                    if (page.Count < PageSize) break;
                    start += PageSize;
                }
            }
            return byRef.Values.ToList();
        }

        /// <summary>
        /// Builds a remote invoice from one paging row, where missing numbers read as 0 through Dec
        /// and missing text reads as null through Str.
        /// </summary>
        private static EInvoiceRemoteInvoice ToRemoteInvoice(JObject o, bool withCode)
        {
            // InvNo = "<...>" trên meInvoice nghĩa là "chưa có số" — không phải số thật.
            string invNo = Str(o, "InvNo");
            if (invNo != null && invNo.StartsWith("<")) invNo = null;
            string transactionId = Str(o, "TransactionID");
            // A missing or unparsable rate reads as 0 here and then becomes 1 in the object below,
            // as does any negative rate.
            var exchangeRate = Dec(o, "ExchangeRate");

            // IsPublished here depends only on InvNo and TransactionID, because these rows are not
            // read for a publish status flag.
            return new EInvoiceRemoteInvoice
            {
                RefID = Str(o, "RefID"),
                InvSeries = Str(o, "InvSeries"),
                InvNo = invNo,
                InvDate = Date(o, "InvDate"),
                TransactionID = transactionId,
                WithCode = withCode,
                // Đã phát hành nếu meInvoice đã sinh SHD + số HĐ.
                IsPublished = !string.IsNullOrEmpty(invNo) && !string.IsNullOrEmpty(transactionId),
                SendTaxStatus = Int(o, "SendToTaxStatus") == null ? (short?)null
                              : (short)Int(o, "SendToTaxStatus").Value,
                TaxAuthorityCode = Str(o, "InvoiceCode"),
                EInvoiceStatus = Int(o, "EInvoiceStatus") ?? 1,
                BuyerCode = Str(o, "AccountObjectCode"),
                BuyerLegalName = Str(o, "AccountObjectName"),
                BuyerFullName = Str(o, "ContactName"),
                BuyerTaxCode = Str(o, "AccountObjectTaxCode"),
                BuyerAddress = Str(o, "AccountObjectAddress"),
                BuyerEmail = Str(o, "ReceiverEmail"),
                BuyerPhone = Str(o, "ReceiverMobile"),
                BuyerIDNumber = Str(o, "CitizenIDNumber"),
                PaymentMethod = Str(o, "PaymentMethod"),
                CurrencyCode = Str(o, "CurrencyCode") ?? "VND",
                ExchangeRate = exchangeRate <= 0 ? 1m : exchangeRate,
                TotalAmountWithoutVATOC = Dec(o, "TotalAmountWithoutVATOC"),
                TotalVATAmountOC = Dec(o, "TotalVATAmountOC"),
                TotalAmountOC = Dec(o, "TotalAmountOC"),
                CreatedBy = Str(o, "CreatedBy"),
            };
        }

        /// <summary>
        /// Returns 0 for a missing, null or unparsable value; it parses with the invariant culture
        /// and allows thousands separators and exponents, so "1,234.5" gives 1234.5 and "1E3" gives
        /// 1000.
        /// </summary>
        private static decimal Dec(JObject o, string name)
        {
            JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (t == null || t.Type == JTokenType.Null) return 0m;
            decimal v;
            return decimal.TryParse(t.ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out v) ? v : 0m;
        }

        /// <summary>
        /// Shared by both published-status methods: it chunks the ids, posts each chunk to the
        /// status endpoint of the Publish group, and throws on the first failed chunk.
        /// </summary>
        private List<EInvoiceRemoteStatus> QueryStatus(IList<string> ids, int inputType, bool withCode, bool cashRegister)
        {
            var list = new List<EInvoiceRemoteStatus>();
            foreach (List<string> chunk in Chunk(ids, MaxRefIdsPerQuery))
            {
                string url = "invoice/status?inputType=" + inputType + "&invoiceWithCode=" + Bool(withCode) + "&invoiceCalcu=" + Bool(cashRegister);
                MisaResponse res = client.Send(MisaApiGroup.Publish, "GetStatus", Method.POST, url, chunk);
                EnsureSuccess(res, "Lấy trạng thái hóa đơn");

                if (res.Data == null || res.Data.Type != JTokenType.Array) continue;
                foreach (JObject o in res.Data.Children<JObject>())
                {
                    // An unparsable PublishStatus also gives null, so it too counts as published
                    // below.
                    var pStatus = Int(o, "PublishStatus");
                    list.Add(new EInvoiceRemoteStatus
                    {
                        RefID = Str(o, "RefID"),
                        TransactionID = Str(o, "TransactionID"),
                        InvNo = Str(o, "InvNo"),
                        InvDate = Date(o, "InvDate"),
                        // Không có PublishStatus thì coi là đã phát hành.
                        IsPublished = pStatus == null || pStatus.Value == 1,
                        SendTaxStatus = Int(o, "SendTaxStatus") == null ? (short?)null : (short)Int(o, "SendTaxStatus").Value,
                        TaxAuthorityCode = Str(o, "InvoiceCode"),
                        IsDeleted = Bool(o, "IsDelete"),
                        DeletedDate = Date(o, "DeletedDate"),
                        DeletedReason = Str(o, "DeletedReason"),
                        IsSentEmail = o.GetValue("IsSentEmail", StringComparison.OrdinalIgnoreCase) == null ? (bool?)null : Bool(o, "IsSentEmail"),
                    });
                }
            }
            return list;
        }

        // ===================================================================================
        //  Luồng 3 — Tải PDF/XML + gửi email
        // ===================================================================================

        /// <param name="transactionIds">TransactionID (SHD); gửi theo lô tối đa 50.</param>
        public List<EInvoiceFile> Download(IList<string> transactionIds, bool xml, bool withCode, bool cashRegister)
        {
            // Collects files across chunks of up to 50 ids; a failed request or any bad row throws
            // and discards the files already collected.
            var files = new List<EInvoiceFile>();
            foreach (List<string> chunk in Chunk(transactionIds, MaxRefIdsPerQuery))
            {
                string url = "invoice/Download?downloadDataType=" + (xml ? "Xml" : "Pdf")
                            + "&invoiceWithCode=" + Bool(withCode) + "&invoiceCalcu=" + Bool(cashRegister);
                MisaResponse res = client.Send(MisaApiGroup.Publish, "Download", Method.POST, url, chunk);
                EnsureSuccess(res, "Tải hóa đơn");

                if (res.Data == null || res.Data.Type != JTokenType.Array) continue;
                foreach (JObject o in res.Data.Children<JObject>())
                {
                    string code = Str(o, "ErrorCode");
                    string data = Str(o, "Data") ?? Str(o, "FileData");
                    string transactionId = Str(o, "TransactionID");
                    // A row with an ErrorCode or with no data in either Data or FileData throws,
                    // using the code or "EmptyFile".
                    if (!string.IsNullOrEmpty(code) || string.IsNullOrEmpty(data))
                        throw new EInvoiceProviderException(code ?? "EmptyFile",
                            "Không tải được hóa đơn " + transactionId + ": " + (code ?? "không có dữ liệu"));

                    // The name falls back to the TransactionID plus the extension; XML text is
                    // encoded as UTF-8, while PDF data is decoded from Base64, where an invalid
                    // string throws FormatException.
                    files.Add(new EInvoiceFile
                    {
                        TransactionID = transactionId,
                        FileName = (Str(o, "FileName") ?? transactionId) + (xml ? ".xml" : ".pdf"),
                        Content = xml ? System.Text.Encoding.UTF8.GetBytes(data) : Convert.FromBase64String(data),
                    });
                }
            }
            return files;
        }

        public void SendEmail(string transactionId, string receiverName, string receiverEmail,
                              bool withCode, bool cashRegister, long? logEInvoiceId)
        {
            // Sends to a single recipient, and the two flags come from the same withCode and
            // cashRegister settings that the other Publish calls use.
            var req = new MisaSendEmailRequest { IsInvoiceCode = withCode, IsInvoiceCalculatingMachine = cashRegister };
            req.SendEmailDatas.Add(new MisaSendEmailData
            {
                TransactionID = transactionId,
                ReceiverName = receiverName,
                ReceiverEmail = receiverEmail,
            });
            MisaResponse res = client.Send(MisaApiGroup.Publish, "SendEmail", Method.POST,
                "invoice/sendemail", req, logEInvoiceId);
            EnsureSuccess(res, "Gửi email hóa đơn");

            if (res.Data != null && res.Data.Type == JTokenType.Array)
            {
                // Only the first result row is checked, and a successful call with no array or no
                // rows counts as sent.
                JObject o = res.Data.Children<JObject>().FirstOrDefault();
                string code = o == null ? null : Str(o, "ErrorCode");
                if (!string.IsNullOrEmpty(code))
                    throw new EInvoiceProviderException(code, "Gửi email không thành công: " + code);
            }
        }

        // ===================================================================================
        //  Xử lý kết quả chung
        // ===================================================================================

        private static void EnsureSuccess(MisaResponse res, string action)
        {
            // Builds the error code from ErrorCode or "HTTP" plus the status, such as "HTTP401",
            // and passes the HTTP status on with the exception.
            if (!res.Success)
                throw new EInvoiceProviderException(res.ErrorCode ?? ("HTTP" + res.HttpStatus),
                    action + " không thành công: " + (res.ErrorMessage ?? res.ErrorCode ?? ("HTTP " + res.HttpStatus)), res.HttpStatus);
        }

        /// <summary>Tách danh sách theo giới hạn API (50), bỏ trùng + bỏ giá trị rỗng.</summary>
        private static IEnumerable<List<string>> Chunk(IList<string> items, int size)
        {
            // Null input gives no chunks; blank ids are removed and duplicates dropped by exact,
            // case-sensitive match in first-seen order, so ["A","a"," ","A"] becomes ["A","a"].
            var clean = (items ?? new List<string>()).Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList();
            for (int i = 0; i < clean.Count; i += size)
                yield return clean.Skip(i).Take(size).ToList();
        }

        /// <summary>
        /// Gives the lowercase "true" or "false" used in the query strings.
        /// </summary>
        private static string Bool(bool v) { return v ? "true" : "false"; }

        /// <summary>
        /// Looks the field up without regard to case; non-string tokens are written as compact
        /// JSON, so the number 12 gives "12", and blank results become null.
        /// </summary>
        private static string Str(JObject o, string name)
        {
            JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (t == null || t.Type == JTokenType.Null) return null;
            string s = t.Type == JTokenType.String ? (string)t : t.ToString(Newtonsoft.Json.Formatting.None);
            return string.IsNullOrWhiteSpace(s) ? null : s;
        }

        /// <summary>
        /// Accepts JSON booleans, integers (any non-zero is true) and strings that bool.TryParse
        /// accepts, so the string "1" gives false.
        /// </summary>
        private static bool Bool(JObject o, string name)
        {
            JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (t == null || t.Type == JTokenType.Null) return false;
            if (t.Type == JTokenType.Boolean) return (bool)t;
            if (t.Type == JTokenType.Integer) return (long)t != 0;
            bool v;
            return bool.TryParse(t.ToString(), out v) && v;
        }

        /// <summary>
        /// Parses the token text as an integer in the invariant culture, so "07" gives 7 while
        /// "1.5" or a blank gives null.
        /// </summary>
        private static int? Int(JObject o, string name)
        {
            JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (t == null || t.Type == JTokenType.Null) return null;
            int v;
            return int.TryParse(t.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : (int?)null;
        }

        /// <summary>
        /// Date tokens are returned as they are; strings are parsed as DateTimeOffset and converted
        /// to the machine's local time, and a string without an offset is taken as local, so its
        /// clock time is kept.
        /// </summary>
        private static DateTime? Date(JObject o, string name)
        {
            JToken t = o.GetValue(name, StringComparison.OrdinalIgnoreCase);
            if (t == null || t.Type == JTokenType.Null) return null;
            if (t.Type == JTokenType.Date) return ((DateTime)t);
            DateTimeOffset v;
            return DateTimeOffset.TryParse(t.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out v) ? v.LocalDateTime : (DateTime?)null;
        }
    }
}
