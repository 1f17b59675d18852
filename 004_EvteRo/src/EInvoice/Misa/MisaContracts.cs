/*
 * Data classes for the e-invoice API: a draft invoice with its lines, a publish request holding
 * invoices with their lines and tax-rate totals, an email request, a template request and a
 * response wrapper. The list properties of the request classes start as empty lists. Callers can
 * therefore add items straight away, and a list that gets no items is sent as [] instead of being
 * left out. MisaResponse carries no JSON attribute and only holds what a call returned.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvteRo.EInvoice.Misa
{
    // Request and response bodies of the MISA meInvoice API: MisaMappers fills them,
    // MisaMeInvoiceProvider sends them through MisaApiClient. Null
    // members are left out of the JSON, which is what MisaMappers relies on for its "omitempty"
    // fields.

    /// <summary>Result of one API call: HTTP status, the parsed envelope and its Data.</summary>
    public class MisaResponse
    {
        /// <summary>
        /// HTTP status code of the reply, kept next to Success so a caller can tell an HTTP failure
        /// from an envelope failure.
        /// </summary>
        public int HttpStatus { get; set; }
        /// <summary>True for a 2xx answer whose envelope does not report Success = false.</summary>
        public bool Success { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>The parsed JSON envelope, or null when the body was not a JSON object.</summary>
        public JObject Root { get; set; }
        /// <summary>The envelope's Data, with JSON text inside a string unwrapped.</summary>
        public JToken Data { get; set; }
        /// <summary>
        /// Body text as received; it is the only content kept when Root is null because the body
        /// was not a JSON object.
        /// </summary>
        public string RawBody { get; set; }
    }

    /// <summary>
    /// TypeInvoice is an int and is always sent, as 0 when unset; only null strings are left out.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaWebTemplateRequest
    {
        public int TypeInvoice { get; set; }
        public string TaxCode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// The null rule only affects reference and nullable members, so every int, bool and decimal
    /// member is always written, as 0 or false when unset.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaDraftInvoice
    {
        public string RefID { get; set; }
        public string InvoiceTemplateID { get; set; }
        public string InvSeries { get; set; }
        public string InvDate { get; set; }
        public string AccountObjectCode { get; set; }
        public string AccountObjectName { get; set; }
        public string AccountObjectTaxCode { get; set; }
        public string AccountObjectAddress { get; set; }
        public string ContactName { get; set; }
        public string CitizenIDNumber { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverEmail { get; set; }
        public string ReceiverMobile { get; set; }
        public string SellerShopCode { get; set; }
        public string SellerShopName { get; set; }
        public string BuyerOrderCode { get; set; }
        public string PaymentMethod { get; set; }
        public string CurrencyCode { get; set; }
        public string CurrencyID { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal ExchangeRate { get; set; }
        public decimal TotalSaleAmountOC { get; set; }
        public decimal TotalSaleAmount { get; set; }
        public decimal TotalDiscountAmountOC { get; set; }
        public decimal TotalDiscountAmount { get; set; }
        public decimal TotalVATAmountOC { get; set; }
        public decimal TotalVATAmount { get; set; }
        public decimal TotalAmountOC { get; set; }
        public decimal TotalAmount { get; set; }
        public int EInvoiceStatus { get; set; }
        public string CreatedDate { get; set; }
        public string ModifiedDate { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// Starts empty, so the draft carries an InvoiceDetails array, [], even with no lines,
        /// unless a caller sets it to null.
        /// </summary>
        public List<MisaDraftDetail> InvoiceDetails { get; set; } = new List<MisaDraftDetail>();
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaDraftDetail
    {
        public int InventoryItemType { get; set; }
        public string InventoryItemCode { get; set; }
        public string Description { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal AmountOC { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal DiscountAmountOC { get; set; }
        public decimal DiscountAmount { get; set; }
        /// <summary>
        /// Nullable so that a line without a rate leaves the key out instead of sending 0; the
        /// decimal amounts next to it are always sent.
        /// </summary>
        public int? VATRate { get; set; }
        public decimal VATAmountOC { get; set; }
        public decimal VATAmount { get; set; }
        public int SortOrder { get; set; }
        /// <summary>
        /// Left out when null, whereas SortOrder is always written.
        /// </summary>
        public int? SortOrderView { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaPublishRequest
    {
        public int SignType { get; set; }
        /// <summary>
        /// Starts empty so invoices can be appended directly; a publish with none still sends
        /// InvoiceData as [].
        /// </summary>
        public List<MisaPublishInvoice> InvoiceData { get; set; } = new List<MisaPublishInvoice>();
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaPublishInvoice
    {
        public string RefID { get; set; }
        public string InvSeries { get; set; }
        public string InvDate { get; set; }
        public string CurrencyCode { get; set; }
        public decimal ExchangeRate { get; set; }
        public string PaymentMethodName { get; set; }
        /// <summary>
        /// Both flags are always written, false when not set.
        /// </summary>
        public bool IsInvoiceSummary { get; set; }
        public bool IsSendEmail { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverEmail { get; set; }
        public string SellerShopCode { get; set; }
        public string SellerShopName { get; set; }
        public string BuyerCode { get; set; }
        public string BuyerLegalName { get; set; }
        public string BuyerTaxCode { get; set; }
        public string BuyerAddress { get; set; }
        public string BuyerFullName { get; set; }
        public string BuyerPhoneNumber { get; set; }
        public string BuyerEmail { get; set; }
        public string BuyerIDNumber { get; set; }
        public string BuyerOrderCode { get; set; }
        public decimal TotalSaleAmountOC { get; set; }
        public decimal TotalSaleAmount { get; set; }
        public decimal TotalDiscountAmountOC { get; set; }
        public decimal TotalDiscountAmount { get; set; }
        public decimal TotalAmountWithoutVATOC { get; set; }
        public decimal TotalAmountWithoutVAT { get; set; }
        public decimal TotalVATAmountOC { get; set; }
        public decimal TotalVATAmount { get; set; }
        public decimal TotalAmountOC { get; set; }
        public decimal TotalAmount { get; set; }
        public string TotalAmountInWords { get; set; }
        /// <summary>
        /// Both lists start empty and are sent as [] when nothing is added.
        /// </summary>
        public List<MisaPublishDetail> OriginalInvoiceDetail { get; set; } = new List<MisaPublishDetail>();
        public List<MisaTaxRateInfo> TaxRateInfo { get; set; } = new List<MisaTaxRateInfo>();
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaPublishDetail
    {
        public int ItemType { get; set; }
        /// <summary>
        /// Nullable and omitted when null, unlike LineNumber, which is always sent.
        /// </summary>
        public int? SortOrder { get; set; }
        public int LineNumber { get; set; }
        public string ItemCode { get; set; }
        public string ItemName { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal AmountOC { get; set; }
        public decimal Amount { get; set; }
        public decimal DiscountRate { get; set; }
        public decimal DiscountAmountOC { get; set; }
        public decimal DiscountAmount { get; set; }
        public decimal AmountWithoutVATOC { get; set; }
        public decimal AmountWithoutVAT { get; set; }
        /// <summary>
        /// The rate is sent as a name string here, whereas MisaDraftDetail sends the nullable int
        /// VATRate.
        /// </summary>
        public string VATRateName { get; set; }
        public decimal VATAmountOC { get; set; }
        public decimal VATAmount { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaTaxRateInfo
    {
        public string VATRateName { get; set; }
        public decimal AmountWithoutVATOC { get; set; }
        public decimal VATAmountOC { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaSendEmailRequest
    {
        public bool IsInvoiceCode { get; set; }
        public bool IsInvoiceCalculatingMachine { get; set; }
        /// <summary>
        /// Starts empty; each added MisaSendEmailData is written as one object in the
        /// SendEmailDatas array.
        /// </summary>
        public List<MisaSendEmailData> SendEmailDatas { get; set; } = new List<MisaSendEmailData>();
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MisaSendEmailData
    {
        public string TransactionID { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverEmail { get; set; }
    }
}
