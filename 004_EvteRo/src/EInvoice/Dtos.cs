/*
 * Data-transfer types for an electronic invoicing module: provider configuration, templates, the
 * invoice header with its items and source-document links, adjustment keys, operation and submit
 * results, remote status and invoice snapshots, import counters and downloaded files. They carry
 * almost no behavior. SeriesFor picks a series for a document type, Text and DisplayName map codes
 * to labels and fall back to the code itself, and Ok/Fail build result objects. EInvoiceInfoDto
 * owns its Items, Sources, Warnings and Notes lists. Item and source rows point back to their
 * invoice through EInvoiceID, and items can name a source document through SourceID1.
 */
using System;
using System.Collections.Generic;

namespace EvteRo.EInvoice
{
    /// <summary>Cấu hình nhà cung cấp hóa đơn điện tử.</summary>
    public class EInvoiceConfigDto
    {
        /// <summary>
        /// SeriesFor compares this value without regard to case, so a document type of "hdble" also
        /// counts as a POS retail invoice.
        /// </summary>
        public const string RetailLoaiCT = "HDBLe";

        public int ConfigID { get; set; }
        /// <summary>
        /// A new config starts with the provider constant from EInvoiceProviders, so only configs
        /// for another provider need to set it.
        /// </summary>
        public string ProviderCode { get; set; } = EInvoiceProviders.Misa;
        public string TaxCode { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string AccountName { get; set; }
        public string AccountPassword { get; set; }
        public string BaseUrl { get; set; } = "https://developer.misa.vn/apis/itg/meinvoice/";
        public string DefaultInvSeries { get; set; }
        /// <summary>Ký hiệu riêng cho hóa đơn lẻ tại POS.</summary>
        public string RetailInvSeries { get; set; }
        /// <summary>Trả ký hiệu phát hành cho loại chứng từ: hóa đơn lẻ POS lấy ký hiệu riêng (nếu có), còn lại lấy ký hiệu mặc định.</summary>
        public string SeriesFor(string loaiCT)
        {
            // Example: with loaiCT "HDBLe" and RetailInvSeries "1C26MAA" the result is "1C26MAA".
            // The same type with a blank or whitespace RetailInvSeries, any other type, or a null
            // loaiCT returns DefaultInvSeries, which may itself be null.
            return string.Equals(loaiCT, RetailLoaiCT, StringComparison.OrdinalIgnoreCase)
                && !string.IsNullOrWhiteSpace(RetailInvSeries) ? RetailInvSeries : DefaultInvSeries;
        }
        public string DefaultInvTemplateNo { get; set; }
        public string InvoiceTemplateID { get; set; }
        public string DefaultVATRateCode { get; set; }
        /// <summary>
        /// This is a free string, not an enum; "DRAFT" is the only value the shown code uses, and
        /// it matches the IssueMode default on EInvoiceInfoDto.
        /// </summary>
        public string DefaultIssueMode { get; set; } = "DRAFT";
        public int AutoSyncMinutes { get; set; } = 10;
        public string SellerShopCode { get; set; }
        public string SellerShopName { get; set; }
        public bool AutoSendEmail { get; set; }
        public bool IsActive { get; set; } = true;
        public string PublishToken { get; set; }
        public DateTime? PublishTokenExpiresAt { get; set; }
        public string WebToken { get; set; }
        public DateTime? WebTokenExpiresAt { get; set; }
        public string TemplatesJson { get; set; }
    }

    /// <summary>
    /// One issuable template/series pair; WithCode and the other flags are stored as given and are
    /// not derived from InvSeries here.
    /// </summary>
    public class EInvoiceTemplateDto
    {
        public string TemplateID { get; set; }
        public string TemplateName { get; set; }
        public string InvTemplateNo { get; set; }
        public string InvSeries { get; set; }
        public bool WithCode { get; set; }
        public bool Inactive { get; set; }
        public bool IsMoreVATRate { get; set; }
        public bool IsSendSummary { get; set; }

        /// <summary>
        /// Used as the display text in lists, e.g. InvSeries "1C26TAA" and TemplateName "Mẫu A"
        /// give "1C26TAA - Mẫu A"; a null part prints as empty text.
        /// </summary>
        public override string ToString() { return string.Format("{0} - {1}", InvSeries, TemplateName); }
    }

    /// <summary>Hóa đơn điện tử (1 bản ghi = 1 lần phát hành / xuất hóa đơn điện tử).</summary>
    public class EInvoiceInfoDto
    {
        public long EInvoiceID { get; set; }
        public string ProviderCode { get; set; } = EInvoiceProviders.Misa;
        public string RefID { get; set; }
        public string TransactionID { get; set; }
        public string InvTemplateNo { get; set; }
        public string InvSeries { get; set; }
        public string InvNo { get; set; }
        public DateTime InvDate { get; set; }
        public bool InvoiceWithCode { get; set; }
        public bool IsCashRegister { get; set; }
        /// <summary>
        /// The defaults describe a domestic draft: issue mode "DRAFT", payment "TM/CK", currency
        /// "VND".
        /// </summary>
        public string IssueMode { get; set; } = "DRAFT";
        public string PaymentMethod { get; set; } = "TM/CK";
        public string CurrencyCode { get; set; } = "VND";
        /// <summary>
        /// The rate stays 1 unless it is set, which fits the VND default; a record in another
        /// currency must set it along with CurrencyCode.
        /// </summary>
        public decimal ExchangeRate { get; set; } = 1;
        /// <summary>
        /// PublishStatus is non-nullable and starts at 0, while SendTaxStatus is nullable, so "no
        /// tax-authority status yet" can be kept apart from any numeric status.
        /// </summary>
        public short PublishStatus { get; set; }
        public short? SendTaxStatus { get; set; }
        public string TaxAuthorityCode { get; set; }
        public string LastErrorCode { get; set; }
        public string LastErrorMessage { get; set; }
        public bool IsDeletedByProvider { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string DeletedReason { get; set; }

        // Điều chỉnh / thay thế
        public short ReferenceType { get; set; }
        /// <summary>
        /// The Org* fields describe the invoice this record adjusts or replaces. The local ID is
        /// nullable, so the number, series and date can be filled while no local record is linked.
        /// </summary>
        public long? OrgEInvoiceID { get; set; }
        public string OrgInvNo { get; set; }
        public string OrgInvSeries { get; set; }
        public string OrgInvTemplateNo { get; set; }
        public DateTime? OrgInvDate { get; set; }
        public int? AdjustReasonCode { get; set; }
        public string AdjustReason { get; set; }

        // Người mua
        public string BuyerMaKH { get; set; }
        public string BuyerLegalName { get; set; }
        public string BuyerFullName { get; set; }
        public string BuyerTaxCode { get; set; }
        public string BuyerAddress { get; set; }
        public string BuyerEmail { get; set; }
        public string BuyerPhone { get; set; }
        public string BuyerIDNumber { get; set; }

        // Tổng tiền
        public decimal TotalSaleAmountOC { get; set; }
        public decimal TotalDiscountAmountOC { get; set; }
        public decimal TotalAmountWithoutVATOC { get; set; }
        public decimal TotalVATAmountOC { get; set; }
        public decimal TotalAmountOC { get; set; }
        public string TotalAmountInWords { get; set; }

        // Email
        public bool IsSentEmail { get; set; }
        public DateTime? SentEmailAt { get; set; }
        public DateTime? LastSyncAt { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public bool SaveBuyerToCustomer { get; set; }

        /// <summary>
        /// All four lists start empty, so callers can Add without null checks. The setters still
        /// allow a list to be replaced, including with null.
        /// </summary>
        public List<EInvoiceItemDto> Items { get; set; } = new List<EInvoiceItemDto>();
        public List<EInvoiceSourceDto> Sources { get; set; } = new List<EInvoiceSourceDto>();
        public List<string> Warnings { get; set; } = new List<string>();
        public List<string> Notes { get; set; } = new List<string>();
    }

    public class EInvoiceItemDto
    {
        public long ItemID { get; set; }
        public long EInvoiceID { get; set; }
        public int LineNumber { get; set; }
        public int? SortOrder { get; set; }
        /// <summary>
        /// Defaults to 1; the meaning of the other LineKind values is not set by this type.
        /// </summary>
        public short LineKind { get; set; } = 1;
        public string MaHang { get; set; }
        public string ItemName { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal AmountOC { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal DiscountAmountOC { get; set; }
        public decimal AmountWithoutVATOC { get; set; }
        public string VATRateCode { get; set; }
        public decimal VATAmountOC { get; set; }
        public string SourceID1 { get; set; }
        /// <summary>
        /// SourceID1 and SourceItemKey tie the line to a source document and a row within it. Both
        /// can be left unset on lines that have no source.
        /// </summary>
        public long? SourceItemKey { get; set; }
        /// <summary>
        /// The Gross* amounts are nullable and stay null unless filled in, separate from the
        /// non-nullable net figures above.
        /// </summary>
        public decimal? GrossAmountOC { get; set; }
        public decimal? GrossUnitPrice { get; set; }
        public decimal? GrossDiscountOC { get; set; }
    }

    public class EInvoiceSourceDto
    {
        public long ID { get; set; }
        public long EInvoiceID { get; set; }
        public string SourceID1 { get; set; }
        public string SourceID2 { get; set; }
        public string SourceLoaiCT { get; set; }
        public decimal? SourceTongTien { get; set; }
        /// <summary>
        /// Defaults to the sales-document table name and to active, so a new link only needs IDs
        /// and amounts.
        /// </summary>
        public string SourceTable { get; set; } = "S04T_HOADONBAN_INFO";
        public bool IsActive { get; set; } = true;
    }

    public static class EInvoiceLoaiDieuChinh
    {
        public const string Huy = "HUY";
        public const string Tang = "TANG";
        public const string Giam = "GIAM";

        /// <summary>
        /// The switch is exact and case-sensitive: "huy" or an unknown code comes back unchanged,
        /// and null returns null.
        /// </summary>
        public static string Text(string code)
        {
            switch (code)
            {
                case Huy: return "Hủy phiếu bán hàng";
                case Tang: return "Điều chỉnh tăng";
                case Giam: return "Điều chỉnh giảm";
                default: return code;
            }
        }
    }

    /// <summary>
    /// Identifies one adjustment of a source document on an invoice; LoaiDieuChinh is expected to
    /// hold one of the EInvoiceLoaiDieuChinh codes, and the total and date may be absent.
    /// </summary>
    public class EInvoiceDieuChinhKey
    {
        public long EInvoiceID { get; set; }
        public string SourceID1 { get; set; }
        public string LoaiDieuChinh { get; set; }
        public decimal? TongTienPhieu { get; set; }
        public DateTime? NgayDieuChinh { get; set; }
    }

    public class EInvoiceOperationResult
    {
        public long EInvoiceID { get; set; }
        public string RefID { get; set; }
        /// <summary>
        /// Neither factory sets SourceID2, so callers that need it assign it after calling Ok or
        /// Fail.
        /// </summary>
        public string SourceID2 { get; set; }
        public bool Success { get; set; }
        public string ErrorCode { get; set; }
        public string Message { get; set; }

        public static EInvoiceOperationResult Ok(long id, string refId, string message = null)
        {
            // Ok leaves ErrorCode null, so a successful result can carry an informational Message
            // without an error code.
            return new EInvoiceOperationResult { EInvoiceID = id, RefID = refId, Success = true, Message = message };
        }

        public static EInvoiceOperationResult Fail(long id, string refId, string errorCode, string message)
        {
            return new EInvoiceOperationResult { EInvoiceID = id, RefID = refId, Success = false, ErrorCode = errorCode, Message = message };
        }
    }

    public static class EInvoiceProviders
    {
        public const string Misa = "MISA_MEINVOICE";
        public const string Vnpt = "VNPT_INVOICE";
        /// <summary>
        /// Same fallback as EInvoiceLoaiDieuChinh.Text: an unknown code is shown as is.
        /// </summary>
        public static string DisplayName(string code)
        {
            switch (code)
            {
                case Misa: return "MISA meInvoice";
                case Vnpt: return "VNPT Invoice";
                default: return code;
            }
        }
    }

    /// <summary>
    /// The outcome of one submission, keyed by RefID; TransactionID and InvNo are only meaningful
    /// when Success is true.
    /// </summary>
    public class EInvoiceSubmitResult
    {
        public string RefID { get; set; }
        public bool Success { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string TransactionID { get; set; }
        public string InvNo { get; set; }
    }

    /// <summary>
    /// Nullable fields such as IsSentEmail and SendTaxStatus let "not reported" be kept apart from
    /// false or zero when this status is merged into a local record.
    /// </summary>
    public class EInvoiceRemoteStatus
    {
        public string RefID { get; set; }
        public string TransactionID { get; set; }
        public string InvNo { get; set; }
        public DateTime? InvDate { get; set; }
        public bool IsPublished { get; set; }
        public short? SendTaxStatus { get; set; }
        public string TaxAuthorityCode { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string DeletedReason { get; set; }
        public bool? IsSentEmail { get; set; }
    }

    /// <summary>
    /// A flattened snapshot of an invoice read from the provider, with buyer and total fields that
    /// line up with those on EInvoiceInfoDto.
    /// </summary>
    public class EInvoiceRemoteInvoice
    {
        public string RefID { get; set; }
        public string InvSeries { get; set; }
        public string InvNo { get; set; }
        public DateTime? InvDate { get; set; }
        public string TransactionID { get; set; }
        public bool WithCode { get; set; }
        public bool IsPublished { get; set; }
        public short? SendTaxStatus { get; set; }
        public string TaxAuthorityCode { get; set; }
        public int EInvoiceStatus { get; set; }
        public string BuyerCode { get; set; }
        public string BuyerLegalName { get; set; }
        public string BuyerFullName { get; set; }
        public string BuyerTaxCode { get; set; }
        public string BuyerAddress { get; set; }
        public string BuyerEmail { get; set; }
        public string BuyerPhone { get; set; }
        public string BuyerIDNumber { get; set; }
        public string PaymentMethod { get; set; }
        public string CurrencyCode { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal TotalAmountWithoutVATOC { get; set; }
        public decimal TotalVATAmountOC { get; set; }
        public decimal TotalAmountOC { get; set; }
        public string CreatedBy { get; set; }
    }

    public class EInvoiceImportResult
    {
        public int Found { get; set; }
        public int Added { get; set; }
        public int AlreadyExists { get; set; }
        public bool Truncated { get; set; }
        /// <summary>
        /// Errors has only a getter and starts empty, so callers add messages but cannot swap or
        /// null the list.
        /// </summary>
        public List<string> Errors { get; } = new List<string>();
    }

    public class EInvoiceFile
    {
        public string TransactionID { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Content holds the raw file bytes; TransactionID and InvDate identify which invoice the
        /// file belongs to.
        /// </summary>
        public byte[] Content { get; set; }
        public DateTime InvDate { get; set; }
    }
}
