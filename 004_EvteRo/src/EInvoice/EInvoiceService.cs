/*
 * Drives the electronic-invoice workflow for sales slips. A slip is built into an unsaved invoice,
 * validated, saved to the database as being sent, and then sent to the provider either as a draft
 * or for direct publishing. Export handles one series at a time, each under a database lock. When
 * a send fails in a way that leaves the outcome unclear, the invoice is looked up on the portal by
 * RefID before it is marked failed. Status sync, portal import, late slip attachment, draft
 * deletion, slip unlocking, file download and email reuse the session provider, or a cached
 * provider built from stored configuration. Every batch operation returns one result per invoice
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NLog;

namespace EvteRo.EInvoice
{
    /// <summary>
    /// Xu ly chung: lap, gui/phat hanh, dong bo, lay hoa don tu portal, tien ich (doi ky hieu / ap thue suat) va mo khoa phieu.
    /// </summary>
    public class EInvoiceService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private readonly EInvoiceRepository repo;
        /// <summary>
        /// Provider of this session. Invoices with an empty provider code, or with this provider's
        /// code, go through it; any other code is resolved by ProviderFor.
        /// </summary>
        private readonly IEInvoiceProvider provider;
        /// <summary>
        /// Active connection configuration. It supplies the default series, default template,
        /// default issue mode, per-series template JSON and the auto-email switch.
        /// </summary>
        private readonly EInvoiceConfigDto config;
        private readonly EInvoiceMapper mapper;

        // nha cung cap khac nha cung cap cua phien, tao tu cau hinh da luu khi can
        private readonly Dictionary<string, IEInvoiceProvider> otherProviders = new Dictionary<string, IEInvoiceProvider>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Pause used between batches in ExportSeries and between publish retry attempts in
        /// PublishBatch. Both places call Thread.Sleep, so the calling thread blocks for this long
        /// each time.
        /// </summary>
        public TimeSpan DelayBetweenBatches { get; set; }

        /// <summary>
        /// Extra publish attempts for retryable error codes. With the default 2, attempts 0 and 1
        /// can queue a retry and attempt 2 cannot, so an invoice is sent at most three times.
        /// </summary>
        public int PublishRetries { get; set; } = 2;

        /// <summary>Giới hạn số hóa đơn kéo về mỗi lần.</summary>
        public int PortalImportMaxRows { get; set; } = 2000;

        public EInvoiceService(EInvoiceRepository repo, IEInvoiceProvider provider, EInvoiceConfigDto config)
        {
            this.repo = repo;
            this.provider = provider;
            this.config = config;
            mapper = new EInvoiceMapper(repo);
            // Copied once from the provider's info, so later changes to the property affect only
            // this service instance.
            DelayBetweenBatches = provider.Info.DelayBetweenBatches;
        }

        /// <summary>
        /// Builds a service from the repository's active configuration. Nothing is created unless
        /// both the tax code and the password are present.
        /// </summary>
        public static EInvoiceService CreateDefault()
        {
            EInvoiceRepository repo = new EInvoiceRepository();
            EInvoiceConfigDto config = repo.GetActiveConfig();
            // A null config, an empty tax code or an empty password all count as "not configured".
            if (config == null || string.IsNullOrEmpty(config.TaxCode) || string.IsNullOrEmpty(config.Password))
            {
                throw new EInvoiceException("Chưa cấu hình kết nối hóa đơn điện tử.");
            }
            return new EInvoiceService(repo, EInvoiceProviderFactory.Create(config, repo), config);
        }

        /// <summary>
        /// Nha cung cap cua mot hoa don. Ma rong hoac trung nha cung cap cua phien thi dung nha cung cap cua phien,
        /// khac thi tao tu cau hinh da luu va giu lai de dung lai.
        /// </summary>
        public IEInvoiceProvider ProviderFor(string providerCode)
        {
            // The comparison ignores case, so a stored code that differs from the session code
            // only in letter case still uses the session provider.
            if (string.IsNullOrEmpty(providerCode) || string.Equals(providerCode, provider.ProviderCode, StringComparison.OrdinalIgnoreCase))
            {
                return provider;
            }
            IEInvoiceProvider other;
            // Providers built here are kept for the lifetime of this service instance and are
            // never evicted.
            if (otherProviders.TryGetValue(providerCode, out other))
            {
                return other;
            }
            EInvoiceConfigDto cfg = repo.GetConfig(providerCode);
            // Stored configuration without a password is treated as missing, and the error names
            // the provider by its display name.
            if (cfg == null || string.IsNullOrEmpty(cfg.Password))
            {
                throw new EInvoiceException("Hóa đơn xuất qua " + EInvoiceProviders.DisplayName(providerCode) + " nhưng không còn cấu hình kết nối nhà cung cấp này.");
            }
            other = EInvoiceProviderFactory.Create(cfg, repo);
            // The cache is keyed case-insensitively, so later calls with any letter case reuse
            // this instance.
            otherProviders[providerCode] = other;
            return other;
        }

        /// <summary>
        /// Portal name of the session provider, used in user messages from the export path.
        /// SyncCore uses the portal name of the provider it was given instead.
        /// </summary>
        private string Portal { get { return provider.Info.PortalName; } }

        public EInvoiceConfigDto Config { get { return config; } }

        public IEInvoiceProvider Provider { get { return provider; } }

        public EInvoiceRepository Repository { get { return repo; } }

        /// <summary>Phiếu bán hàng gốc -> kho -> dựng HĐ (chưa lưu).</summary>
        public EInvoiceInfoDto Prepare(string sourceId1, string invSeries = null)
        {
            // The checks run in order: the slip exists, it is not cancelled, it was not invoiced
            // through the old integration, and it has no active e-invoice. The first check that
            // fails throws.
            EInvoiceSourceHeader h = repo.GetSourceHeader(sourceId1);
            if (h == null)
            {
                throw new EInvoiceException("Không tìm thấy phiếu bán hàng " + sourceId1);
            }
            if (h.Huy)
            {
                throw new EInvoiceException("Phiếu " + h.ID2 + " đã hủy.");
            }
            if (!string.IsNullOrEmpty(h.IDHoaDon))
            {
                // A filled IDHoaDon on the slip header marks the slip as already invoiced through
                // the older integration.
                throw new EInvoiceException("Phiếu " + h.ID2 + " đã xuất hóa đơn điện tử qua tích hợp cũ (" + h.IDHoaDon + ").");
            }
            if (repo.GetActiveEInvoiceOfSource(sourceId1) != null)
            {
                throw new EInvoiceException("Phiếu " + h.ID2 + " đã có hóa đơn điện tử.");
            }
            // The built DTO is not saved here; saving happens only in ExportSeries. invSeries is
            // passed through unchanged, null included.
            return EInvoiceMapper.Build(h, repo.GetSourceLines(sourceId1), config, invSeries);
        }

        /// <summary>Kiểm tra nhanh trước khi gửi.</summary>
        public List<string> Validate(EInvoiceInfoDto inv)
        {
            // Errors are collected rather than thrown, so every problem can be shown at once. An
            // empty list means the invoice passes.
            List<string> errors = new List<string>();

            InvSeriesInfo series;
            // When the series is blank, TryParse is short-circuited. Assigning null then satisfies
            // definite assignment and also switches off the series-dependent checks below.
            if (string.IsNullOrWhiteSpace(inv.InvSeries) || !InvSeriesInfo.TryParse(inv.InvSeries, out series))
            {
                errors.Add("Chưa chọn ký hiệu hóa đơn hợp lệ.");
                series = null;
            }

            if (inv.Items.Count == 0)
            {
                errors.Add("Hóa đơn không có dòng hàng.");
            }
            // The limit is inclusive: 199 lines pass and 200 lines are rejected.
            if (inv.Items.Count >= 200)
            {
                errors.Add("Hóa đơn quá 200 dòng hàng, cần tách hóa đơn.");
            }
            if (inv.TotalAmountOC <= 0)
            {
                errors.Add("Tổng tiền hóa đơn phải lớn hơn 0.");
            }

            // This runs only for a series that parses as a VAT invoice. It requires a rate code on
            // every line whose LineKind is 1; other line kinds are not checked.
            if (series != null && series.IsVatInvoice && inv.Items.Any(i => i.LineKind == 1 && string.IsNullOrEmpty(i.VATRateCode)))
            {
                errors.Add("Có dòng hàng chưa có thuế suất.");
            }
            // Once a buyer tax code is given, the code must be valid and the legal name and
            // address become mandatory.
            if (!string.IsNullOrWhiteSpace(inv.BuyerTaxCode))
            {
                if (!EInvoiceText.IsValidTaxCode(inv.BuyerTaxCode))
                {
                    errors.Add("Mã số thuế người mua không hợp lệ: " + inv.BuyerTaxCode);
                }
                if (string.IsNullOrWhiteSpace(inv.BuyerLegalName))
                {
                    errors.Add("Có mã số thuế thì phải có tên đơn vị mua hàng.");
                }
                if (string.IsNullOrWhiteSpace(inv.BuyerAddress))
                {
                    errors.Add("Có mã số thuế thì phải có địa chỉ người mua.");
                }
            }
            // The value is trimmed before matching, so surrounding spaces are accepted. It must
            // then be exactly twelve digits: eleven digits or any letter fails.
            if (!string.IsNullOrWhiteSpace(inv.BuyerIDNumber) && !Regex.IsMatch(inv.BuyerIDNumber.Trim(), @"^\d{12}$"))
            {
                errors.Add("Số CCCD người mua phải gồm 12 chữ số: " + inv.BuyerIDNumber);
            }
            if (!EInvoiceText.IsSingleEmail(inv.BuyerEmail))
            {
                errors.Add("Email người mua chỉ được 1 địa chỉ hợp lệ: " + inv.BuyerEmail);
            }
            // When the provider needs a template to publish, every parsed series must resolve a
            // per-series or default-series template. Otherwise, if the provider needs one only for
            // drafts, the check applies only in DRAFT mode and the config-wide InvoiceTemplateID
            // also counts.
            if (provider.Info.RequiresTemplateForPublish)
            {
                if (series != null && string.IsNullOrEmpty(ResolveTemplateId(inv.InvSeries)))
                {
                    errors.Add("Chưa có mẫu số " + provider.Info.DisplayName + " cho ký hiệu " + inv.InvSeries + ". Vào Cấu hình để tải ký hiệu.");
                }
            }
            else if (provider.Info.RequiresTemplateForDraft)
            {
                if (ResolveIssueMode(inv.InvSeries) == "DRAFT" && string.IsNullOrEmpty(config.InvoiceTemplateID) && string.IsNullOrEmpty(ResolveTemplateId(inv.InvSeries)))
                {
                    errors.Add("Chưa có mẫu hóa đơn (InvoiceTemplateID) cho ký hiệu " + inv.InvSeries + ". Vào Cấu hình để tải mẫu.");
                }
            }
            return errors;
        }

        /// <summary>Mẫu của ký hiệu. Ưu tiên danh sách mẫu theo từng ký hiệu, mẫu mặc định (config) chỉ dùng cho ký hiệu mặc định.</summary>
        public string ResolveTemplateId(string invSeries)
        {
            // Looks first for an active entry whose series matches case-insensitively and has a
            // non-empty TemplateID. The JSON is deserialized again on every call.
            if (!string.IsNullOrEmpty(config.TemplatesJson))
            {
                try
                {
                    List<EInvoiceTemplateDto> templates = Newtonsoft.Json.JsonConvert.DeserializeObject<List<EInvoiceTemplateDto>>(config.TemplatesJson);
                    EInvoiceTemplateDto found = templates == null ? null : templates.FirstOrDefault(x => string.Equals(x.InvSeries, invSeries, StringComparison.OrdinalIgnoreCase) && !x.Inactive);
                    if (found != null && !string.IsNullOrEmpty(found.TemplateID))
                    {
                        return found.TemplateID;
                    }
                }
                catch (Newtonsoft.Json.JsonException e)
                {
                    log.WarnException("TemplatesJson không hợp lệ", e);
                }
            }
            // The config template applies only to the default series. For example, with
            // DefaultInvSeries "X", asking for "x" returns InvoiceTemplateID and asking for any
            // other series returns null.
            return string.Equals(invSeries, config.DefaultInvSeries, StringComparison.OrdinalIgnoreCase) ? config.InvoiceTemplateID : null;
        }

        // ------------------------------------------------------------------ xuat hoa don

        public List<EInvoiceOperationResult> Export(IList<EInvoiceInfoDto> invoices) => Export(invoices, null, CancellationToken.None);

        /// <summary>
        /// Luu CSDL roi gui nhap / phat hanh, theo tung ky hieu.
        /// </summary>
        public List<EInvoiceOperationResult> Export(IList<EInvoiceInfoDto> invoices, IProgress<EInvoiceProgress> progress, CancellationToken token)
        {
            // Results are appended in processing order and shared with ExportSeries, PublishBatch
            // and the helpers, which all add to this list.
            List<EInvoiceOperationResult> results = new List<EInvoiceOperationResult>();
            int total = invoices.Count;
            // Identifies this machine and user as the lock owner. The same string must be passed
            // to ReleaseSeries.
            string lockBy = Environment.MachineName + "/" + repo.CurrentUserName;

            // mỗi ký hiệu chỉ một máy được xuất mỗi lúc.
            foreach (IGrouping<string, EInvoiceInfoDto> group in invoices.GroupBy(i => (i.InvSeries ?? "").ToUpperInvariant()))
            {
                // Cancellation is checked only between series. Invoices of series not yet reached
                // get no result entry, while the series in progress handles cancellation batch by
                // batch.
                if (token.IsCancellationRequested)
                {
                    break;
                }
                string series = group.Key;
                // A blank series or a lock held by another owner fails the whole group. Nothing in
                // the group is saved or sent.
                if (string.IsNullOrEmpty(series) || !repo.TryLockSeries(series, lockBy))
                {
                    foreach (EInvoiceInfoDto inv in group)
                    {
                        results.Add(Fail(inv, "SeriesLocked", string.IsNullOrEmpty(series) ? "Chưa chọn ký hiệu hóa đơn." : "Ký hiệu " + series + " đang được máy khác xuất hóa đơn, thử lại sau."));
                    }
                    // Progress uses the result count as "done", so rejected invoices advance it
                    // too.
                    Report(progress, results.Count, total, null);
                    continue;
                }
                try
                {
                    ExportSeries(group.ToList(), results, progress, total, token);
                }
                finally
                {
                    // The lock is released in finally, so it is freed even when ExportSeries
                    // throws.
                    repo.ReleaseSeries(series, lockBy);
                }
            }
            return results;
        }

        /// <summary>
        /// Works in two phases. Every valid invoice of one series is saved first, and only the
        /// saved ones are then sent in provider-sized batches. A crash during sending therefore
        /// leaves rows in the being-sent state, which SyncStatus can resolve later.
        /// </summary>
        private void ExportSeries(List<EInvoiceInfoDto> invoices, List<EInvoiceOperationResult> results, IProgress<EInvoiceProgress> progress, int total, CancellationToken token)
        {
            List<EInvoiceInfoDto> saved = new List<EInvoiceInfoDto>();

            // ---- luu CSDL truoc khi goi mang
            foreach (EInvoiceInfoDto inv in invoices)
            {
                // Validation runs again here even if the caller already ran it. An invalid invoice
                // is reported and never saved.
                List<string> errors = Validate(inv);
                if (errors.Count > 0)
                {
                    results.Add(Fail(inv, "Invalid", string.Join(" ", errors)));
                    continue;
                }
                // The issue mode and the being-sent status are set before the insert, so the
                // stored row already records how it will be sent.
                inv.IssueMode = ResolveIssueMode(inv.InvSeries);
                inv.PublishStatus = (short)EInvoicePublishStatus.DangGui;
                try
                {
                    repo.InsertInvoice(inv);
                    saved.Add(inv);
                }
                catch (EInvoiceException e)
                {
                    // An EInvoiceException from the insert is reported with the code Duplicate,
                    // and that invoice is left out of sending.
                    results.Add(Fail(inv, "Duplicate", e.Message));
                }
            }
            Report(progress, results.Count, total, null);

            // One template is used for the whole group. It is the first non-empty per-invoice
            // result, otherwise the config default; the config default is used even for a
            // non-default series.
            string templateId = invoices.Select(i => ResolveTemplateId(i.InvSeries)).FirstOrDefault(t => !string.IsNullOrEmpty(t)) ?? config.InvoiceTemplateID;
            // A MaxBatch of zero or less is treated as 1.
            int maxBatch = Math.Max(1, provider.Info.MaxBatch);

            // For example, 5 saved invoices with MaxBatch 2 give the batches [0,1], [2,3] and [4].
            // The sleep is skipped before the first batch.
            for (int i = 0; i < saved.Count; i += maxBatch)
            {
                List<EInvoiceInfoDto> batch = saved.Skip(i).Take(maxBatch).ToList();
                // After cancellation every remaining batch is still visited. Each of its invoices
                // is stored as a send error with the code Cancelled and gets a result, and nothing
                // more is sent.
                if (token.IsCancellationRequested)
                {
                    foreach (EInvoiceInfoDto inv in batch)
                    {
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, "Cancelled", "Đã dừng trước khi gửi.", true);
                        results.Add(Fail(inv, "Cancelled", "Đã dừng trước khi gửi."));
                    }
                    continue;
                }
                if (i > 0)
                {
                    Thread.Sleep(DelayBetweenBatches);
                }

                // The mode is read from the first invoice. All invoices in the batch share one
                // series and the same config, so ResolveIssueMode gave them the same mode.
                if (batch[0].IssueMode != "DRAFT")
                {
                    PublishBatch(batch, results);
                    Report(progress, results.Count, total, null);
                    continue;
                }

                List<EInvoiceSubmitResult> submit;
                try
                {
                    // The invoice id is passed only when the batch has a single invoice; otherwise
                    // null is passed.
                    submit = provider.CreateDrafts(batch, templateId, batch.Count == 1 ? batch[0].EInvoiceID : (long?)null);
                }
                catch (Exception e)
                {
                    log.ErrorException("Gửi hóa đơn nháp lỗi", e);
                    submit = batch.Select(b => new EInvoiceSubmitResult { RefID = b.RefID, Success = false, ErrorCode = "NetworkError", ErrorMessage = e.Message }).ToList();
                }
                HandleSubmitResults(batch, submit, results);
                Report(progress, results.Count, total, null);
            }
        }

        /// <summary>Cách phát hành của ký hiệu: máy tính tiền, ký trực tiếp (HSM) hoặc gửi nháp.</summary>
        public string ResolveIssueMode(string invSeries)
        {
            // A cash-register series always yields MTT, whatever the config says.
            InvSeriesInfo info;
            if (InvSeriesInfo.TryParse(invSeries, out info) && info.IsCashRegister)
            {
                return "MTT";
            }
            // Otherwise a config mode of HSM or MTT yields HSM, so MTT in the config with an
            // ordinary series still signs directly. Any other value, null included, yields DRAFT.
            if (string.Equals(config.DefaultIssueMode, "HSM", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(config.DefaultIssueMode, "MTT", StringComparison.OrdinalIgnoreCase))
            {
                return "HSM";
            }
            return "DRAFT";
        }

        public bool IsDirectPublish
        {
            // Decided only from the default series, so it can differ from the mode of an invoice
            // that uses another series.
            get { return ResolveIssueMode(config.DefaultInvSeries) != "DRAFT"; }
        }

        /// <summary>
        /// Publishes one batch and loops until nothing is left to retry. Each pass splits the
        /// results into published, retry, uncertain and definite failure; uncertain invoices are
        /// resolved within the same pass.
        /// </summary>
        private void PublishBatch(List<EInvoiceInfoDto> batch, List<EInvoiceOperationResult> results)
        {
            List<EInvoiceInfoDto> pending = batch;
            // The cash-register flag comes from the first invoice, which is valid because the
            // whole batch shares one series.
            bool cashRegister = batch[0].IssueMode == "MTT";
            for (int attempt = 0; pending.Count > 0; attempt++)
            {
                // Retries wait the same delay as batches, so a batch that needs two retries blocks
                // for two delays.
                if (attempt > 0)
                {
                    Thread.Sleep(DelayBetweenBatches);
                }
                List<EInvoiceSubmitResult> submit;
                try
                {
                    submit = provider.Publish(pending, cashRegister, pending.Count == 1 ? pending[0].EInvoiceID : (long?)null);
                }
                catch (Exception e)
                {
                    log.ErrorException("Phát hành hóa đơn lỗi", e);
                    submit = pending.Select(b => new EInvoiceSubmitResult { RefID = b.RefID, Success = false, ErrorCode = "NetworkError", ErrorMessage = e.Message }).ToList();
                }
                // Results are matched by RefID ignoring case. An invoice with no entry in the
                // response gets a null result.
                Dictionary<string, EInvoiceSubmitResult> map = submit.ToDictionary(x => x.RefID, StringComparer.OrdinalIgnoreCase);
                List<EInvoiceInfoDto> retry = new List<EInvoiceInfoDto>();
                List<EInvoiceInfoDto> unknown = new List<EInvoiceInfoDto>();
                foreach (EInvoiceInfoDto inv in pending)
                {
                    EInvoiceSubmitResult r;
                    map.TryGetValue(inv.RefID, out r);
                    if (r != null && r.Success)
                    {
                        MarkPublished(inv, new EInvoiceRemoteStatus { RefID = inv.RefID, TransactionID = r.TransactionID, InvNo = r.InvNo, IsPublished = true }, results);
                    }
                    else if (r != null && r.ErrorCode != null && provider.Info.RetryPublishCodes.Any(c => r.ErrorCode.IndexOf(c, StringComparison.OrdinalIgnoreCase) >= 0) && attempt < PublishRetries)
                    {
                        // A retry code matches when it appears anywhere in ErrorCode, ignoring
                        // case. It is honoured only while attempt is below PublishRetries; on the
                        // last attempt the same code falls through to the uncertain or failure
                        // branches.
                        retry.Add(inv);
                    }
                    else if (r == null || IsUncertain(r.ErrorCode))
                    {
                        // A missing result or an uncertain code leads to a lookup on the portal,
                        // because the invoice may have been published even though the call
                        // reported otherwise.
                        unknown.Add(inv);
                    }
                    else
                    {
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, r.ErrorCode, r.ErrorMessage, true);
                        results.Add(Fail(inv, r.ErrorCode, r.ErrorMessage));
                    }
                }
                ResolveUnknownPublished(unknown, map, results);
                // Only retryable invoices go around again. Each retry re-sends only these, not the
                // whole original batch.
                pending = retry;
            }
        }

        private void MarkPublished(EInvoiceInfoDto inv, EInvoiceRemoteStatus st, List<EInvoiceOperationResult> results)
        {
            // The stored row is updated before the DTO. TransactionID and InvNo replace the DTO
            // values only when the remote status carries them.
            repo.ApplyRemoteStatus(inv.EInvoiceID, EInvoicePublishStatus.DaPhatHanh, st);
            inv.PublishStatus = (short)EInvoicePublishStatus.DaPhatHanh;
            inv.TransactionID = st.TransactionID ?? inv.TransactionID;
            inv.InvNo = st.InvNo ?? inv.InvNo;
            // The message includes the invoice number only when one is known.
            string message = string.IsNullOrEmpty(inv.InvNo) ? "Đã phát hành hóa đơn." : "Đã phát hành hóa đơn số " + inv.InvNo + ".";
            results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, message + SaveCustomerIfRequested(inv)));
        }

        /// <summary>
        /// Lỗi phát hành mà không rõ hóa đơn có được ghi nhận hay không: tra lại theo RefID.
        /// </summary>
        private void ResolveUnknownPublished(List<EInvoiceInfoDto> unknown, Dictionary<string, EInvoiceSubmitResult> map, List<EInvoiceOperationResult> results)
        {
            // Grouped by the with-code flag and cash-register mode, because the lookup takes both
            // as parameters.
            foreach (var group in unknown.GroupBy(u => new { u.InvoiceWithCode, Mtt = u.IssueMode == "MTT" }))
            {
                List<EInvoiceRemoteStatus> found;
                try
                {
                    found = provider.GetPublishedStatusByRefId(group.Select(x => x.RefID).ToList(), group.Key.InvoiceWithCode, group.Key.Mtt);
                }
                catch (Exception e)
                {
                    log.WarnException("Không tra được hóa đơn phát hành theo RefID", e);
                    foreach (EInvoiceInfoDto inv in group)
                    {
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.DangGui, null, "Unknown", "Chưa rõ kết quả phát hành, cần đồng bộ lại.", false);
                        results.Add(Fail(inv, "Unknown", "Chưa rõ kết quả phát hành (lỗi mạng). Bấm Đồng bộ để kiểm tra lại."));
                    }
                    continue;
                }
                // Only portal entries that carry a TransactionID count as published; a bare RefID
                // match is not enough.
                Dictionary<string, EInvoiceRemoteStatus> byRef = found.Where(x => x.RefID != null && !string.IsNullOrEmpty(x.TransactionID)).ToDictionary(x => x.RefID, StringComparer.OrdinalIgnoreCase);
                foreach (EInvoiceInfoDto inv in group)
                {
                    EInvoiceRemoteStatus hit;
                    if (byRef.TryGetValue(inv.RefID, out hit))
                    {
                        MarkPublished(inv, hit, results);
                    }
                    else
                    {
                        EInvoiceSubmitResult r;
                        map.TryGetValue(inv.RefID, out r);
                        // If nothing is found, the original provider error is kept when there was
                        // one; otherwise NotCreated is used with a portal-specific message.
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, r?.ErrorCode ?? "NotCreated", r?.ErrorMessage ?? Portal + " không ghi nhận hóa đơn.", true);
                        results.Add(Fail(inv, r?.ErrorCode ?? "NotCreated", r?.ErrorMessage ?? Portal + " không ghi nhận hóa đơn."));
                    }
                }
            }
        }

        /// <summary>
        /// Ghi kết quả gửi nháp. Lỗi không chắc chắn thì tra lại trên portal theo RefID trước khi báo lỗi.
        /// </summary>
        private void HandleSubmitResults(List<EInvoiceInfoDto> batch, List<EInvoiceSubmitResult> submit, List<EInvoiceOperationResult> results)
        {
            // Follows the same three-way split as PublishBatch, but with no retry step. A
            // successful draft goes to awaiting-publish instead of published.
            Dictionary<string, EInvoiceSubmitResult> map = submit.ToDictionary(s => s.RefID, StringComparer.OrdinalIgnoreCase);
            List<EInvoiceInfoDto> unknown = new List<EInvoiceInfoDto>();

            foreach (EInvoiceInfoDto inv in batch)
            {
                EInvoiceSubmitResult r;
                map.TryGetValue(inv.RefID, out r);
                if (r != null && r.Success)
                {
                    // A successful draft stores its TransactionID and moves to ChoPhatHanh,
                    // waiting to be signed on the portal.
                    repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.ChoPhatHanh, r.TransactionID, null, null, false);
                    results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, "Đã đẩy hóa đơn nháp." + SaveCustomerIfRequested(inv)));
                }
                else if (r == null || IsUncertain(r.ErrorCode))
                {
                    // Null and uncertain results are looked up together below, grouped by the
                    // with-code flag.
                    unknown.Add(inv);
                }
                else
                {
                    repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, r.ErrorCode, r.ErrorMessage, true);
                    results.Add(Fail(inv, r.ErrorCode, r.ErrorMessage));
                }
            }
            // When every result was definite, no portal lookup is made.
            if (unknown.Count == 0)
            {
                return;
            }

            foreach (IGrouping<bool, EInvoiceInfoDto> group in unknown.GroupBy(u => u.InvoiceWithCode))
            {
                List<EInvoiceRemoteStatus> found;
                try
                {
                    found = provider.GetDraftStatus(group.Select(x => x.RefID).ToList(), group.Key);
                }
                catch (Exception e)
                {
                    log.WarnException("Không đồng bộ được hóa đơn sau khi gửi lỗi", e);
                    foreach (EInvoiceInfoDto inv in group)
                    {
                        string detail = map.ContainsKey(inv.RefID) ? map[inv.RefID].ErrorMessage : null;
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.DangGui, null, "Unknown", "Chưa rõ kết quả gửi, cần đồng bộ lại. " + detail, false);
                        results.Add(Fail(inv, "Unknown", "Chưa rõ kết quả gửi (lỗi mạng). Bấm Đồng bộ để kiểm tra lại."));
                    }
                    continue;
                }
                // Unlike the publish path, any RefID match counts here. IsPublished then picks
                // between published and awaiting-publish.
                Dictionary<string, EInvoiceRemoteStatus> byRef = found.Where(x => x.RefID != null).ToDictionary(x => x.RefID, StringComparer.OrdinalIgnoreCase);
                foreach (EInvoiceInfoDto inv in group)
                {
                    EInvoiceRemoteStatus hit;
                    if (byRef.TryGetValue(inv.RefID, out hit))
                    {
                        EInvoicePublishStatus status = hit.IsPublished ? EInvoicePublishStatus.DaPhatHanh : EInvoicePublishStatus.ChoPhatHanh;
                        repo.ApplyRemoteStatus(inv.EInvoiceID, status, hit);
                        results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, "Đã có trên " + Portal + "." + SaveCustomerIfRequested(inv)));
                    }
                    else
                    {
                        EInvoiceSubmitResult r;
                        map.TryGetValue(inv.RefID, out r);
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, r?.ErrorCode ?? "NotCreated", r?.ErrorMessage ?? Portal + " không ghi nhận hóa đơn.", true);
                        results.Add(Fail(inv, r?.ErrorCode ?? "NotCreated", r?.ErrorMessage ?? Portal + " không ghi nhận hóa đơn."));
                    }
                }
            }
        }

        /// <summary>Có tick lưu người mua vào danh mục khách hàng thì cập nhật khách hàng.</summary>
        private string SaveCustomerIfRequested(EInvoiceInfoDto inv)
        {
            // Returns an empty suffix when the buyer tick is off or CanSaveCustomer rejects the
            // customer code, so callers can always concatenate the result.
            if (!inv.SaveBuyerToCustomer || !EInvoiceRepository.CanSaveCustomer(inv.BuyerMaKH))
            {
                return "";
            }
            try
            {
                // A suffix is produced only when at least one row was updated.
                return repo.UpdateCustomerFromInvoice(inv) > 0 ? " Đã cập nhật thông tin khách hàng " + inv.BuyerMaKH + "." : "";
            }
            catch (Exception e)
            {
                log.WarnException("Cập nhật khách hàng từ HĐĐT lỗi", e);
                return " Không cập nhật được khách hàng: " + e.Message;
            }
        }

        private bool IsUncertain(string errorCode)
        {
            // A null or empty code is uncertain, because the provider gave no reason.
            if (string.IsNullOrEmpty(errorCode))
            {
                return true;
            }
            // Covers network, parse and server-side failures (any code starting with HTTP5), plus
            // the provider's duplicate codes matched as substrings. A duplicate code is therefore
            // looked up as well, so an invoice already created by an earlier send is recorded
            // rather than failed.
            return errorCode == "NetworkError" || errorCode == "InvalidResponse" || errorCode == "NotReturned" || errorCode == "SystemError" || errorCode.StartsWith("HTTP5") ||
                   provider.Info.DuplicateCodes.Any(c => errorCode.IndexOf(c, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // ------------------------------------------------------------------ đồng bộ trạng thái

        /// <summary>
        /// Đồng bộ trạng thái hóa đơn theo từng nhà cung cấp: nháp/chờ phát hành theo RefID, đã phát hành theo TransactionID.
        /// Hóa đơn nháp đã bị xóa trên portal thì phiếu quay lại danh sách chờ xuất.
        /// </summary>
        public List<EInvoiceOperationResult> SyncStatus(IList<long> ids, IProgress<EInvoiceProgress> progress = null)
        {
            List<EInvoiceOperationResult> results = new List<EInvoiceOperationResult>();
            // Invoices are reloaded from the database by id, so the sync works on stored state
            // rather than on caller DTOs.
            List<EInvoiceInfoDto> list = repo.GetInvoicesForSync(ids);
            int total = list.Count;

            // mỗi NCC đồng bộ riêng.
            foreach (IGrouping<string, EInvoiceInfoDto> byProvider in list.GroupBy(i => string.IsNullOrEmpty(i.ProviderCode) ? provider.ProviderCode : i.ProviderCode, StringComparer.OrdinalIgnoreCase))
            {
                // The grouping maps an empty provider code to the session provider's code. Each
                // group then runs against its own provider, with that provider's portal name in
                // messages.
                IEInvoiceProvider p;
                try
                {
                    p = ProviderFor(byProvider.Key);
                }
                catch (Exception e)
                {
                    foreach (EInvoiceInfoDto inv in byProvider)
                    {
                        results.Add(Fail(inv, "NoConfig", e.Message));
                    }
                    continue;
                }
                SyncCore(p, byProvider.ToList(), results, progress, total);
            }

            // đồng bộ xong thì mới tự gửi email, để hóa đơn vừa phát hành cũng có mã tra cứu.
            if (config.AutoSendEmail)
            {
                AutoSendEmails(list.Select(i => i.EInvoiceID).ToList(), results);
            }
            // Forces the bar to full, because SyncCore reports result counts that can lag behind
            // the total.
            Report(progress, total, total, null);
            return results;
        }

        /// <summary>
        /// Runs three phases in order. Drafts and awaiting-publish invoices are checked by RefID,
        /// then direct-publish invoices of unclear outcome by RefID, then published invoices by
        /// TransactionID. The third phase uses DTO state that the first two phases update in
        /// memory.
        /// </summary>
        private void SyncCore(IEInvoiceProvider p, List<EInvoiceInfoDto> list, List<EInvoiceOperationResult> results, IProgress<EInvoiceProgress> progress, int total)
        {
            string portal = p.Info.PortalName;

            // ---- nháp / chờ phát hành: hỏi theo RefID.
            List<EInvoiceInfoDto> drafts = list.Where(i =>
                (i.IssueMode == "DRAFT" || i.IssueMode == "PORTAL") &&
                (i.PublishStatus == (short)EInvoicePublishStatus.DangGui || i.PublishStatus == (short)EInvoicePublishStatus.ChoPhatHanh ||
                 (i.PublishStatus == (short)EInvoicePublishStatus.DaPhatHanh && string.IsNullOrEmpty(i.TransactionID)))).ToList();
            // Holds the ids whose state this call has already settled or could not query. The
            // published phase skips them. Drafts found on the portal are not added, so a draft
            // found published with a TransactionID is refreshed again in phase three.
            HashSet<long> handled = new HashSet<long>();
            foreach (IGrouping<bool, EInvoiceInfoDto> group in drafts.GroupBy(d => d.InvoiceWithCode))
            {
                List<EInvoiceRemoteStatus> found;
                try
                {
                    found = p.GetDraftStatus(group.Select(x => x.RefID).ToList(), group.Key);
                }
                catch (EInvoiceProviderException e)
                {
                    foreach (EInvoiceInfoDto inv in group)
                    {
                        results.Add(Fail(inv, e.ErrorCode, e.Message));
                        handled.Add(inv.EInvoiceID);
                    }
                    continue;
                }
                Dictionary<string, EInvoiceRemoteStatus> byRef = found.Where(x => x.RefID != null).ToDictionary(x => x.RefID, StringComparer.OrdinalIgnoreCase);
                foreach (EInvoiceInfoDto inv in group)
                {
                    EInvoiceRemoteStatus st;
                    if (byRef.TryGetValue(inv.RefID, out st))
                    {
                        EInvoicePublishStatus status = st.IsPublished ? EInvoicePublishStatus.DaPhatHanh : EInvoicePublishStatus.ChoPhatHanh;
                        repo.ApplyRemoteStatus(inv.EInvoiceID, status, st);
                        // The DTO is updated in memory so that the published phase below sees the
                        // new status and TransactionID.
                        inv.PublishStatus = (short)status;
                        inv.TransactionID = st.TransactionID ?? inv.TransactionID;
                        results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, status == EInvoicePublishStatus.DaPhatHanh ? "Đã phát hành." : "Chờ phát hành."));
                    }
                    else if (inv.PublishStatus == (short)EInvoicePublishStatus.DangGui)
                    {
                        // chưa có hóa đơn ở NCC: phiếu quay lại danh sách chờ xuất
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, "NotCreated", "Không có trên " + portal + ".", true);
                        // A being-sent draft missing on the portal was never created, so it
                        // becomes a send error and its slip is freed for another export.
                        handled.Add(inv.EInvoiceID);
                        results.Add(Fail(inv, "NotCreated", "Không có trên " + portal + ", phiếu đã quay lại danh sách Chờ xuất."));
                    }
                    else
                    {
                        // An awaiting-publish draft, or a published one without a TransactionID,
                        // that is no longer on the portal was deleted there. Its sources are
                        // released with the re-export status.
                        repo.ReleaseSources(inv.EInvoiceID, EInvoicePublishStatus.PhieuXuatLai, "Hóa đơn nháp không còn trên " + portal + ".");
                        handled.Add(inv.EInvoiceID);
                        results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, "Nháp đã bị xóa trên " + portal + ", phiếu đã quay lại danh sách Chờ xuất."));
                    }
                }
            }

            // ---- phát hành trực tiếp chưa rõ kết quả: hỏi theo RefID xem đã phát hành hay chưa.
            List<EInvoiceInfoDto> unknown = list.Where(i => i.IssueMode != "DRAFT" && i.IssueMode != "PORTAL" && i.PublishStatus == (short)EInvoicePublishStatus.DangGui).ToList();
            // These are direct-publish invoices that Export left in the being-sent state after an
            // unresolved lookup.
            foreach (var group in unknown.GroupBy(d => new { d.InvoiceWithCode, Mtt = d.IssueMode == "MTT" }))
            {
                List<EInvoiceRemoteStatus> found;
                try
                {
                    found = p.GetPublishedStatusByRefId(group.Select(x => x.RefID).ToList(), group.Key.InvoiceWithCode, group.Key.Mtt);
                }
                catch (EInvoiceProviderException e)
                {
                    foreach (EInvoiceInfoDto inv in group)
                    {
                        results.Add(Fail(inv, e.ErrorCode, e.Message));
                        handled.Add(inv.EInvoiceID);
                    }
                    continue;
                }
                // As in ResolveUnknownPublished, a match must carry a TransactionID to count as
                // published.
                Dictionary<string, EInvoiceRemoteStatus> byRef = found.Where(x => x.RefID != null && !string.IsNullOrEmpty(x.TransactionID)).ToDictionary(x => x.RefID, StringComparer.OrdinalIgnoreCase);
                foreach (EInvoiceInfoDto inv in group)
                {
                    EInvoiceRemoteStatus hit;
                    if (byRef.TryGetValue(inv.RefID, out hit))
                    {
                        repo.ApplyRemoteStatus(inv.EInvoiceID, EInvoicePublishStatus.DaPhatHanh, hit);
                        inv.PublishStatus = (short)EInvoicePublishStatus.DaPhatHanh;
                        inv.TransactionID = hit.TransactionID;
                        results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, "Đã phát hành."));
                    }
                    else
                    {
                        repo.UpdateSubmitResult(inv.EInvoiceID, EInvoicePublishStatus.LoiGui, null, "NotCreated", "Không có trên " + portal + ".", true);
                        handled.Add(inv.EInvoiceID);
                        results.Add(Fail(inv, "NotCreated", "Không có trên " + portal + ", phiếu đã quay lại danh sách Chờ xuất."));
                    }
                }
            }
            Report(progress, results.Count, total, null);

            // ---- đã phát hành: cập nhật trạng thái theo TransactionID
            List<EInvoiceInfoDto> published = list.Where(i => i.PublishStatus == (short)EInvoicePublishStatus.DaPhatHanh && !string.IsNullOrEmpty(i.TransactionID) && !handled.Contains(i.EInvoiceID)).ToList();
            // Grouped by the with-code and cash-register flags, because GetPublishedStatus takes
            // both as parameters.
            foreach (var group in published.GroupBy(x => new { x.InvoiceWithCode, x.IsCashRegister }))
            {
                List<EInvoiceRemoteStatus> found;
                try
                {
                    found = p.GetPublishedStatus(group.Select(x => x.TransactionID).ToList(), group.Key.InvoiceWithCode, group.Key.IsCashRegister);
                }
                catch (EInvoiceProviderException e)
                {
                    foreach (EInvoiceInfoDto inv in group)
                    {
                        results.Add(Fail(inv, e.ErrorCode, e.Message));
                    }
                    continue;
                }
                // Entries without a TransactionID are dropped, since the lookup here is keyed by
                // it.
                Dictionary<string, EInvoiceRemoteStatus> byTran = found.Where(x => x.TransactionID != null).ToDictionary(x => x.TransactionID, StringComparer.OrdinalIgnoreCase);
                foreach (EInvoiceInfoDto inv in group)
                {
                    EInvoiceRemoteStatus st;
                    if (!byTran.TryGetValue(inv.TransactionID, out st))
                    {
                        // An invoice absent from the response is only marked as synced and gets no
                        // result entry.
                        repo.MarkSynced(inv.EInvoiceID);
                        continue;
                    }
                    // A published invoice reported as deleted moves to DaXoaBo; otherwise it stays
                    // published with refreshed remote data.
                    EInvoicePublishStatus status = st.IsDeleted ? EInvoicePublishStatus.DaXoaBo : EInvoicePublishStatus.DaPhatHanh;
                    repo.ApplyRemoteStatus(inv.EInvoiceID, status, st);
                    // This skips a second result for an invoice already reported in phase one, for
                    // example a draft found published.
                    if (!results.Any(r => r.EInvoiceID == inv.EInvoiceID))
                    {
                        results.Add(EInvoiceOperationResult.Ok(inv.EInvoiceID, inv.RefID, st.IsDeleted ? "Đã bị xóa bỏ trên " + portal + "." : "Đã cập nhật trạng thái."));
                    }
                }
            }
        }

        private void AutoSendEmails(IList<long> ids, List<EInvoiceOperationResult> results)
        {
            // With no ids there is nothing to reload or send.
            if (ids.Count == 0)
            {
                return;
            }
            // Reloads after sync so that statuses and TransactionIDs written during the sync are
            // visible.
            List<EInvoiceInfoDto> all = repo.GetInvoicesForSync(ids);
            foreach (EInvoiceInfoDto inv in all)
            {
                // chỉ gửi khi đã phát hành có mã tra cứu, chưa gửi, không bị xóa và có 1 email hợp lệ;
                // hóa đơn có mã thì phải có trạng thái gửi thuế 2.
                bool needSend = inv.PublishStatus == (short)EInvoicePublishStatus.DaPhatHanh
                    && !inv.IsSentEmail && !inv.IsDeletedByProvider
                    && !string.IsNullOrEmpty(inv.TransactionID)
                    && EInvoiceText.IsSingleEmail(inv.BuyerEmail) && !string.IsNullOrWhiteSpace(inv.BuyerEmail)
                    && (!inv.InvoiceWithCode || inv.SendTaxStatus == 2);
                if (!needSend)
                {
                    continue;
                }
                IEInvoiceProvider p;
                try
                {
                    // An invoice whose provider configuration is gone is skipped silently, with no
                    // message added.
                    p = ProviderFor(inv.ProviderCode);
                }
                catch (EInvoiceException)
                {
                    continue;
                }
                if (!p.Info.SupportsEmail)
                {
                    continue;
                }
                // The result may be null, for example for an invoice that was only marked as
                // synced. The email is still sent, but no message records it.
                EInvoiceOperationResult result = results.FirstOrDefault(x => x.EInvoiceID == inv.EInvoiceID);
                try
                {
                    // The full buyer name is used when present, otherwise the legal name; the
                    // email address is trimmed.
                    p.SendEmail(inv.TransactionID, inv.BuyerFullName ?? inv.BuyerLegalName, inv.BuyerEmail.Trim(), inv.InvoiceWithCode, inv.IsCashRegister, inv.EInvoiceID);
                    repo.MarkEmailSent(inv.EInvoiceID);
                    if (result != null)
                    {
                        // Appends to the existing result text and trims, so an empty message gets
                        // no leading space.
                        result.Message = (result.Message + " Đã gửi email " + inv.BuyerEmail + ".").Trim();
                    }
                }
                catch (Exception e)
                {
                    log.Warn("Tự gửi email HĐĐT {0} lỗi: {1}", inv.EInvoiceID, e.Message);
                    if (result != null)
                    {
                        result.Message = (result.Message + " Gửi email lỗi: " + e.Message).Trim();
                    }
                }
            }
        }

        // ------------------------------------------------------------------ lay hoa don lap tren portal

        /// <summary>
        /// Lấy các hóa đơn đã lập trên portal trong khoảng ngày về app (có mã và không mã), bỏ qua hóa đơn đã có.
        /// </summary>
        public EInvoiceImportResult ImportFromPortal(DateTime fromDate, DateTime toDate)
        {
            EInvoiceImportResult result = new EInvoiceImportResult();
            // Providers without portal import return a single error and make no calls.
            if (!provider.Info.SupportsPortalImport)
            {
                result.Errors.Add(provider.Info.DisplayName + " chưa hỗ trợ lấy hóa đơn lập trên portal về app.");
                return result;
            }
            // Runs two passes, with-code invoices first and then without-code invoices. A failure
            // in one pass is recorded and does not stop the other.
            foreach (bool withCode in new[] { true, false })
            {
                List<EInvoiceRemoteInvoice> found;
                bool truncated;
                try
                {
                    // Only the date parts are sent. Each pass is capped at PortalImportMaxRows,
                    // and the provider reports through the out flag when the cap cut the list
                    // short.
                    found = provider.ListPortalInvoices(fromDate.Date, toDate.Date, withCode, PortalImportMaxRows, out truncated);
                }
                catch (EInvoiceProviderException e)
                {
                    result.Errors.Add((withCode ? "Hóa đơn có mã: " : "Hóa đơn không mã: ") + e.Message);
                    continue;
                }
                // Truncated accumulates with OR, so either pass hitting the cap sets it.
                result.Truncated |= truncated;
                result.Found += found.Count;
                // One lookup per pass finds which RefIDs are already stored. Those invoices are
                // only counted, not updated.
                HashSet<string> existed = repo.GetExistingRefIds(found.Select(f => f.RefID).ToList());
                foreach (EInvoiceRemoteInvoice f in found)
                {
                    if (existed.Contains(f.RefID))
                    {
                        result.AlreadyExists++;
                        continue;
                    }
                    try
                    {
                        EInvoiceInfoDto inv = FromPortal(f);
                        repo.InsertInvoice(inv);
                        // Insert and status are two steps. The status written is the one
                        // FromPortal chose, with the remote data attached.
                        repo.ApplyRemoteStatus(inv.EInvoiceID, (EInvoicePublishStatus)inv.PublishStatus, new EInvoiceRemoteStatus { RefID = f.RefID, TransactionID = f.TransactionID,
                            InvNo = f.InvNo, IsPublished = f.IsPublished, SendTaxStatus = f.SendTaxStatus, TaxAuthorityCode = f.TaxAuthorityCode });
                        result.Added++;
                    }
                    catch (Exception e)
                    {
                        log.Warn("Không thêm được hóa đơn portal {0}: {1}", f.RefID, e.Message);
                        result.Errors.Add(f.InvSeries + " " + (f.InvNo ?? f.RefID) + ": " + e.Message);
                    }
                }
            }
            return result;
        }

        /// <summary>Dựng hóa đơn trong app từ hóa đơn lấy trên portal.</summary>
        private static EInvoiceInfoDto FromPortal(EInvoiceRemoteInvoice r)
        {
            // Imported invoices get the PORTAL issue mode, so SyncCore treats them like drafts in
            // phase one. Missing values get defaults: today's date, payment "TM/CK", currency VND,
            // and a rate of 1 when the exchange rate is zero or negative. TotalSaleAmountOC is
            // taken from the amount without VAT.
            EInvoiceInfoDto inv = new EInvoiceInfoDto
            {
                RefID = r.RefID, TransactionID = r.TransactionID,
                InvSeries = r.InvSeries, InvNo = r.InvNo, InvDate = r.InvDate ?? DateTime.Today,
                InvoiceWithCode = r.WithCode,
                IssueMode = "PORTAL",
                PublishStatus = r.IsPublished ? (short)EInvoicePublishStatus.DaPhatHanh : (short)EInvoicePublishStatus.ChoPhatHanh,
                SendTaxStatus = r.SendTaxStatus,
                ReferenceType = r.EInvoiceStatus == 3 ? (short)1 : r.EInvoiceStatus == 4 ? (short)2 : (short)0,
                BuyerLegalName = r.BuyerLegalName, BuyerFullName = r.BuyerFullName, BuyerTaxCode = r.BuyerTaxCode,
                BuyerAddress = r.BuyerAddress, BuyerEmail = r.BuyerEmail, BuyerPhone = r.BuyerPhone, BuyerIDNumber = r.BuyerIDNumber,
                PaymentMethod = r.PaymentMethod ?? "TM/CK", CurrencyCode = r.CurrencyCode ?? "VND", ExchangeRate = r.ExchangeRate <= 0 ? 1m : r.ExchangeRate,
                TotalSaleAmountOC = r.TotalAmountWithoutVATOC, TotalAmountWithoutVATOC = r.TotalAmountWithoutVATOC,
                TotalVATAmountOC = r.TotalVATAmountOC, TotalAmountOC = r.TotalAmountOC, CreatedBy = "meInvoice"
            };
            // When the series parses, its with-code flag overrides the portal's flag, and the
            // template number and cash-register flag are filled in. When it doesn't parse, the
            // portal flag stays and the template number is left unset.
            InvSeriesInfo series;
            if (InvSeriesInfo.TryParse(r.InvSeries, out series))
            {
                inv.InvTemplateNo = series.TemplateNo;
                inv.IsCashRegister = series.IsCashRegister;
                inv.InvoiceWithCode = series.WithCode;
            }
            return inv;
        }

        // ------------------------------------------------------------------ gắn phiếu muộn

        /// <summary>
        /// Gắn phiếu bán hàng vào một hóa đơn chưa gắn phiếu nào.
        /// </summary>
        public string AttachSource(long eInvoiceId, string soPhieu)
        {
            EInvoiceInfoDto inv = GetRequired(eInvoiceId);
            // Only an invoice with no active source can take a slip. The error lists the slips
            // already attached.
            if (inv.Sources.Any(s => s.IsActive))
            {
                throw new EInvoiceException("Hóa đơn đã gắn phiếu " + string.Join(", ", inv.Sources.Where(s => s.IsActive).Select(s => s.SourceID2)) + ".");
            }
            // Invoices in the re-export or send-error state are refused, because their sources
            // have been released.
            if (inv.PublishStatus == (short)EInvoicePublishStatus.PhieuXuatLai || inv.PublishStatus == (short)EInvoicePublishStatus.LoiGui)
            {
                throw new EInvoiceException("Hóa đơn đã xóa nháp / gửi lỗi, không gắn phiếu được.");
            }
            // The slip is found by its number; a null id means no such slip.
            string sourceId1 = repo.FindSourceId1(soPhieu);
            if (sourceId1 == null)
            {
                throw new EInvoiceException("Không tìm thấy phiếu bán hàng " + soPhieu + ".");
            }
            EInvoiceSourceHeader h = repo.GetSourceHeader(sourceId1);
            if (h.Huy)
            {
                throw new EInvoiceException("Phiếu " + h.ID2 + " đã hủy.");
            }
            if (!string.IsNullOrEmpty(h.IDHoaDon))
            {
                throw new EInvoiceException("Phiếu " + h.ID2 + " đã xuất hóa đơn điện tử qua tích hợp cũ.");
            }
            // This path does not run the active e-invoice check that Prepare makes on the slip.
            repo.AttachSource(eInvoiceId, h);
            log.Info("Gắn phiếu {0} cho HĐĐT {1} ({2}) bởi {3}", h.ID2, eInvoiceId, inv.RefID, repo.CurrentUserName);
            return h.ID2;
        }

        // ------------------------------------------------------------------ thao tác hóa đơn trên màn hình tạo

        /// <summary>Đổi ký hiệu hóa đơn: cập nhật mẫu số, loại có mã và máy tính tiền theo ký hiệu.</summary>
        public static void ApplySeries(EInvoiceInfoDto inv, string series)
        {
            InvSeriesInfo info;
            // A blank or unparsable series clears the series and template number but leaves the
            // with-code and cash-register flags as they were.
            if (string.IsNullOrWhiteSpace(series) || !InvSeriesInfo.TryParse(series, out info))
            {
                inv.InvSeries = null;
                inv.InvTemplateNo = null;
                return;
            }
            // The series is taken from the parsed info, not from the caller's string.
            inv.InvSeries = info.Series;
            inv.InvTemplateNo = info.TemplateNo;
            inv.InvoiceWithCode = info.WithCode;
            inv.IsCashRegister = info.IsCashRegister;
        }

        /// <summary>Áp thuế suất cho các dòng được chọn (mọi dòng nếu lineNumbers null), rồi tính lại tiền thuế và tổng.</summary>
        public static void ApplyVatRate(EInvoiceInfoDto inv, string rateCode, ICollection<int> lineNumbers)
        {
            // A rate code that yields no percent is treated as 0%. It is still written to each
            // selected line.
            decimal percent = EInvoiceCalculator.PercentFromRateCode(rateCode) ?? 0;
            foreach (EInvoiceItemDto item in inv.Items)
            {
                // Lines with LineKind 4 are never changed, even when listed in lineNumbers.
                if (item.LineKind == 4)
                {
                    continue;
                }
                if (lineNumbers != null && !lineNumbers.Contains(item.LineNumber))
                {
                    continue;
                }
                item.VATRateCode = rateCode;
                // Lines carrying a gross amount have their VAT split out of that gross by
                // SplitGross. Other lines compute VAT on the net amount.
                if (item.GrossAmountOC.HasValue)
                {
                    EInvoiceCalculator.SplitGross(item, rateCode);
                }
                else
                {
                    // The result is rounded to whole units, with halves rounded away from zero.
                    // For example, 1,234,567 at percent 8 gives 98,765.36, stored as 98,765; 125
                    // at percent 10 gives 12.5, stored as 13.
                    item.VATAmountOC = Math.Round(item.AmountWithoutVATOC * percent / 100, 0, MidpointRounding.AwayFromZero);
                }
            }
            // Totals are recalculated before the amount in words, because the words are built from
            // the new total.
            EInvoiceCalculator.RecalcTotals(inv);
            inv.TotalAmountInWords = EInvoiceMapper.AmountInWords(inv.TotalAmountOC);

            // Drops earlier warnings that contain either phrase, so they don't remain after a rate
            // has been applied.
            inv.Warnings.RemoveAll(w => w.Contains("chưa có thuế suất") || w.Contains("Tiền thuế tính theo dòng"));
            int gross = inv.Items.Count(i => i.GrossAmountOC.HasValue);
            if (gross > 0)
            {
                // The earlier gross note is replaced, so only one note remains and it carries the
                // current count of gross lines.
                inv.Notes.RemoveAll(n => n.StartsWith("Phiếu không ghi thuế"));
                inv.Notes.Add(string.Format("Phiếu không ghi thuế: coi giá đã gồm thuế, tách thuế theo thuế suất từng dòng ({0} dòng).", gross));
            }
        }

        // ------------------------------------------------------------------ xử lý hóa đơn nháp & xuất lại

        /// <summary>
        /// Xóa 1 bản nháp sai. Hóa đơn đã phát hành thì không xóa.
        /// Xóa xong phiếu quay về danh sách chờ xuất.
        /// </summary>
        public void DeleteDraft(long eInvoiceId)
        {
            EInvoiceInfoDto inv = GetRequired(eInvoiceId);
            // The provider is resolved first. A missing provider configuration therefore throws
            // before any status check.
            IEInvoiceProvider p = ProviderFor(inv.ProviderCode);
            if (inv.PublishStatus == (short)EInvoicePublishStatus.DaPhatHanh)
            {
                throw new EInvoiceException("Hóa đơn đã phát hành, không xóa được. Xóa bỏ / thay thế trên " + p.Info.PortalName + ".");
            }
            // Only invoices in these two states may exist on the portal, so only they are looked
            // up. Send-error and re-export invoices go straight to releasing their sources.
            if (inv.PublishStatus == (short)EInvoicePublishStatus.DangGui || inv.PublishStatus == (short)EInvoicePublishStatus.ChoPhatHanh)
            {
                EInvoiceRemoteStatus remote = p.GetDraftStatus(new[] { inv.RefID }, inv.InvoiceWithCode).FirstOrDefault();
                if (remote != null && remote.IsPublished)
                {
                    // If the draft turns out to be published, that status is saved before
                    // refusing, so the local row catches up with the portal.
                    repo.ApplyRemoteStatus(inv.EInvoiceID, EInvoicePublishStatus.DaPhatHanh, remote);
                    throw new EInvoiceException("Hóa đơn đã được ký phát hành trên " + p.Info.PortalName + ", không xóa được.");
                }
                // When the portal has no such draft, the provider delete is skipped and only the
                // local release runs.
                if (remote != null)
                {
                    p.DeleteDraft(inv.RefID, inv.InvoiceWithCode, inv.EInvoiceID);
                }
            }
            // Sources are released with the re-export status, so the slip reappears for export.
            repo.ReleaseSources(inv.EInvoiceID, EInvoicePublishStatus.PhieuXuatLai, "Đã xóa hóa đơn nháp.");
        }

        /// <summary>
        /// Mở khóa phiếu để lập hóa đơn khác mà không xóa nháp.
        /// </summary>
        public void UnlockSource(long eInvoiceId, string reason)
        {
            EInvoiceInfoDto inv = GetRequired(eInvoiceId);
            // Awaiting-publish and published invoices are refused, because they are, or may
            // become, real invoices on the portal.
            if (inv.PublishStatus == (short)EInvoicePublishStatus.ChoPhatHanh || inv.PublishStatus == (short)EInvoicePublishStatus.DaPhatHanh)
            {
                throw new EInvoiceException("Hóa đơn đang chờ phát hành / đã phát hành, không mở khóa phiếu được.");
            }
            // A being-sent invoice is moved to send error. For any other state, null is passed as
            // the status together with the reason text.
            repo.ReleaseSources(inv.EInvoiceID, inv.PublishStatus == (short)EInvoicePublishStatus.DangGui ? EInvoicePublishStatus.LoiGui : (EInvoicePublishStatus?)null, "Mở khóa phiếu: " + reason);
            log.Info("Mở khóa phiếu của HĐĐT {0} ({1}) bởi {2}: {3}", inv.EInvoiceID, inv.RefID, repo.CurrentUserName, reason);
        }

        // ------------------------------------------------------------------ tải file & gửi email

        /// <summary>Tải PDF hoặc XML của hóa đơn đã phát hành.</summary>
        public EInvoiceFile Download(long eInvoiceId, bool xml)
        {
            // The invoice must be published and have a TransactionID, which the provider download
            // is keyed by.
            EInvoiceInfoDto inv = GetPublished(eInvoiceId);
            IEInvoiceProvider p = ProviderFor(inv.ProviderCode);
            // Only the first returned file is used; an empty list is reported as the portal
            // returning nothing.
            EInvoiceFile file = p.Download(new[] { inv.TransactionID }, xml, inv.InvoiceWithCode, inv.IsCashRegister).FirstOrDefault();
            if (file == null)
            {
                throw new EInvoiceException(p.Info.PortalName + " không trả về file hóa đơn.");
            }
            // For example, series S with number 123 as XML gives "HD_S_123.xml". Without a number,
            // the TransactionID takes its place.
            file.FileName = string.Format("HD_{0}_{1}{2}", inv.InvSeries, string.IsNullOrEmpty(inv.InvNo) ? inv.TransactionID : inv.InvNo, xml ? ".xml" : ".pdf");
            file.InvDate = inv.InvDate;
            return file;
        }

        public void SendEmail(long eInvoiceId, string email, string receiverName)
        {
            EInvoiceInfoDto inv = GetPublished(eInvoiceId);
            IEInvoiceProvider p = ProviderFor(inv.ProviderCode);
            if (!p.Info.SupportsEmail)
            {
                throw new EInvoiceException(p.Info.DisplayName + " chưa hỗ trợ gửi email từ app. Gửi email trên " + p.Info.PortalName + ".");
            }
            // An explicit address is trimmed and used as given. Otherwise the stored buyer email
            // is used, and a blank result throws.
            string address = string.IsNullOrWhiteSpace(email) ? inv.BuyerEmail : email.Trim();
            if (string.IsNullOrWhiteSpace(address))
            {
                throw new EInvoiceException("Chưa có email người nhận.");
            }
            // The receiver name falls back to the full buyer name and then the legal name. The
            // sent flag is saved only after the provider call returns.
            p.SendEmail(inv.TransactionID, receiverName ?? inv.BuyerFullName ?? inv.BuyerLegalName, address, inv.InvoiceWithCode, inv.IsCashRegister, inv.EInvoiceID);
            repo.MarkEmailSent(inv.EInvoiceID);
        }

        private EInvoiceInfoDto GetRequired(long id)
        {
            // A missing invoice throws instead of returning null, so callers can use the result
            // directly.
            EInvoiceInfoDto inv = repo.GetInvoice(id);
            if (inv == null)
            {
                throw new EInvoiceException("Không tìm thấy hóa đơn điện tử " + id);
            }
            return inv;
        }

        private EInvoiceInfoDto GetPublished(long id)
        {
            EInvoiceInfoDto inv = GetRequired(id);
            // Both conditions are needed: a published status without a TransactionID is rejected
            // too.
            if (inv.PublishStatus != (short)EInvoicePublishStatus.DaPhatHanh || string.IsNullOrEmpty(inv.TransactionID))
            {
                throw new EInvoiceException("Hóa đơn chưa phát hành (chưa có mã tra cứu). Bấm Đồng bộ nếu đã ký trên web nhà cung cấp.");
            }
            return inv;
        }

        // ------------------------------------------------------------------ tiện ích

        private static EInvoiceOperationResult Fail(EInvoiceInfoDto inv, string code, string message)
        {
            EInvoiceOperationResult r = EInvoiceOperationResult.Fail(inv.EInvoiceID, inv.RefID, code, message);
            // Lists every source, using SourceID1 for any source without a SourceID2. Inactive
            // sources are included.
            r.SourceID2 = string.Join(", ", inv.Sources.Select(s => s.SourceID2 ?? s.SourceID1));
            return r;
        }

        private static void Report(IProgress<EInvoiceProgress> progress, int done, int total, string message)
        {
            // Progress is optional, and every caller may pass null.
            if (progress == null) return;
            progress.Report(new EInvoiceProgress { Done = done, Total = total, Message = message });
        }
    }
}
