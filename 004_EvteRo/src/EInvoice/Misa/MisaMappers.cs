/*
 * Converts a provider-neutral invoice into the two MISA request shapes: a draft built by ToDraft
 * and a publish payload built by ToPublish. Both walk the items in LineNumber order and pass text
 * through Clean, so blank values become null. Both convert each original-currency amount with the
 * exchange rate and round it to whole units. The draft side encodes line kinds and VAT rates as
 * numbers through ToDraftItemType and ToDraftVatRate. The publish side uses its own item-type
 * numbering and keeps VAT rate names, and it adds per-rate totals from
 * EInvoiceCalculator.TaxSummary. The only shared state is the DateFormat constant.
 */
using System;
using System.Globalization;
using System.Linq;

namespace EvteRo.EInvoice.Misa
{
    /// <summary>
    /// Maps EInvoiceInfoDto (provider-neutral) → MISA-specific DTOs.
    /// Date FORMAT lives here (MISA needs "yyyy-MM-dd'T'HH:mm:sszzz").
    /// </summary>
    public static class MisaMappers
    {
        /// <summary>
        /// zzz appends the UTC offset, for example +07:00, so draft timestamps carry their zone.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd'T'HH:mm:sszzz";

        // ---------------- draft (createInvoiceDraft) ----------------
        public static MisaDraftInvoice ToDraft(EInvoiceInfoDto inv, string invoiceTemplateId, EInvoiceConfigDto config)
        {
            // Local machine time, taken once so CreatedDate and ModifiedDate hold the same value.
            string now = DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture);
            // A zero or negative rate is treated as 1, so converted amounts then equal the OC
            // amounts. Math.Round(decimal, 0) rounds half to even: 12.34 at rate 23500 gives
            // 289990, and 2.5 would give 2.
            decimal rate = inv.ExchangeRate <= 0 ? 1m : inv.ExchangeRate;
            // The tax code is only trimmed, not passed through Clean, and it is sent as null when
            // blank.
            bool hasTax = !string.IsNullOrWhiteSpace(inv.BuyerTaxCode);

            // InvDate keeps only the date, so the time is always 00:00:00. ReceiverName falls back
            // to the legal name only when BuyerFullName is null, not when it is whitespace.
            // BuyerOrderCode prefers SourceID2 over SourceID1 and drops empties: sources (A, none)
            // and (B, C) give "A, C". EInvoiceStatus maps ReferenceType 1 to 3, 2 to 4, and
            // anything else to 1.
            var draft = new MisaDraftInvoice
            {
                RefID = inv.RefID,
                InvoiceTemplateID = invoiceTemplateId,
                InvSeries = inv.InvSeries,
                InvDate = inv.InvDate.Date.ToString(DateFormat, CultureInfo.InvariantCulture),
                AccountObjectCode = Clean(inv.BuyerMaKH),
                AccountObjectName = Clean(inv.BuyerLegalName),
                AccountObjectTaxCode = hasTax ? inv.BuyerTaxCode.Trim() : null,   // omitempty: skip when empty
                AccountObjectAddress = Clean(inv.BuyerAddress),
                ContactName = Clean(inv.BuyerFullName),
                CitizenIDNumber = Clean(inv.BuyerIDNumber),
                ReceiverName = Clean(inv.BuyerFullName ?? inv.BuyerLegalName),
                ReceiverEmail = Clean(inv.BuyerEmail),
                ReceiverMobile = Clean(inv.BuyerPhone),
                SellerShopCode = config == null ? null : Clean(config.SellerShopCode),
                SellerShopName = config == null ? null : Clean(config.SellerShopName),
                BuyerOrderCode = string.Join(", ", inv.Sources.Select(s => s.SourceID2 ?? s.SourceID1).Where(s => !string.IsNullOrEmpty(s))),
                PaymentMethod = string.IsNullOrEmpty(inv.PaymentMethod) ? "TM/CK" : inv.PaymentMethod,
                CurrencyCode = inv.CurrencyCode ?? "VND",
                CurrencyID = inv.CurrencyCode ?? "VND",
                DiscountRate = 0m,
                ExchangeRate = rate,
                TotalSaleAmountOC = inv.TotalSaleAmountOC,           TotalSaleAmount = Math.Round(inv.TotalSaleAmountOC * rate, 0),
                TotalDiscountAmountOC = inv.TotalDiscountAmountOC,   TotalDiscountAmount = Math.Round(inv.TotalDiscountAmountOC * rate, 0),
                TotalVATAmountOC = inv.TotalVATAmountOC,             TotalVATAmount = Math.Round(inv.TotalVATAmountOC * rate, 0),
                TotalAmountOC = inv.TotalAmountOC,                   TotalAmount = Math.Round(inv.TotalAmountOC * rate, 0),
                EInvoiceStatus = inv.ReferenceType == 1 ? 3 : inv.ReferenceType == 2 ? 4 : 1,
                CreatedDate = now, ModifiedDate = now,
                CreatedBy = inv.CreatedBy
            };

            // OrderBy is stable, so lines with equal LineNumber keep their input order.
            foreach (var it in inv.Items.OrderBy(i => i.LineNumber))
            {
                // An integer outside the enum still casts, and it then gets the default item type
                // 0.
                var kind = (EInvoiceLineKind)it.LineKind;
                // Only goods and promotion lines get SortOrderView, copied from the item's own
                // SortOrder. Discount and note lines send null.
                bool isReal = kind == EInvoiceLineKind.HangHoa || kind == EInvoiceLineKind.KhuyenMai;
                draft.InvoiceDetails.Add(new MisaDraftDetail
                {
                    InventoryItemType = ToDraftItemType(kind),
                    InventoryItemCode = Clean(it.MaHang),
                    Description = Clean(it.ItemName),
                    UnitName = Clean(it.UnitName),
                    Quantity = it.Quantity, UnitPrice = it.UnitPrice,
                    AmountOC = it.AmountOC, Amount = Math.Round(it.AmountOC * rate, 0),
                    DiscountRate = it.DiscountRate, DiscountAmountOC = it.DiscountAmountOC, DiscountAmount = Math.Round(it.DiscountAmountOC * rate, 0),
                    VATRate = ToDraftVatRate(it.VATRateCode),
                    VATAmountOC = it.VATAmountOC, VATAmount = Math.Round(it.VATAmountOC * rate, 0),
                    SortOrder = it.LineNumber,
                    SortOrderView = isReal ? (int?)it.SortOrder : null
                });
            }
            return draft;
        }

        // ---------------- publish (publishListInvoiceForIndividual) ----------------
        public static MisaPublishInvoice ToPublish(EInvoiceInfoDto inv, EInvoiceConfigDto config)
        {
            decimal rate = inv.ExchangeRate <= 0 ? 1m : inv.ExchangeRate;
            bool hasTax = !string.IsNullOrWhiteSpace(inv.BuyerTaxCode);
            // The email is cleaned once and reused for ReceiverEmail, BuyerEmail and the
            // send-email decision.
            string email = Clean(inv.BuyerEmail);

            // Publish sends InvDate as "yyyy-MM-dd" with no time. Email sending is requested only
            // when config exists, AutoSendEmail is on and a non-blank email remains after Clean.
            var p = new MisaPublishInvoice
            {
                RefID = inv.RefID,
                InvSeries = inv.InvSeries,
                InvDate = inv.InvDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                CurrencyCode = inv.CurrencyCode ?? "VND",
                ExchangeRate = rate,
                PaymentMethodName = string.IsNullOrEmpty(inv.PaymentMethod) ? "TM/CK" : inv.PaymentMethod,
                IsInvoiceSummary = false,
                IsSendEmail = config != null && config.AutoSendEmail && email != null,
                ReceiverName = Clean(inv.BuyerFullName ?? inv.BuyerLegalName),
                ReceiverEmail = email,
                SellerShopCode = config == null ? null : Clean(config.SellerShopCode),
                SellerShopName = config == null ? null : Clean(config.SellerShopName),
                BuyerCode = Clean(inv.BuyerMaKH),
                BuyerLegalName = Clean(inv.BuyerLegalName),
                BuyerTaxCode = hasTax ? inv.BuyerTaxCode.Trim() : null,
                BuyerAddress = Clean(inv.BuyerAddress),
                BuyerFullName = Clean(inv.BuyerFullName),
                BuyerPhoneNumber = Clean(inv.BuyerPhone),
                BuyerEmail = email,
                BuyerIDNumber = Clean(inv.BuyerIDNumber),
                BuyerOrderCode = string.Join(", ", inv.Sources.Select(s => s.SourceID2 ?? s.SourceID1).Where(s => !string.IsNullOrEmpty(s))),
                TotalSaleAmountOC = inv.TotalSaleAmountOC,           TotalSaleAmount = Math.Round(inv.TotalSaleAmountOC * rate, 0),
                TotalDiscountAmountOC = inv.TotalDiscountAmountOC,   TotalDiscountAmount = Math.Round(inv.TotalDiscountAmountOC * rate, 0),
                TotalAmountWithoutVATOC = inv.TotalAmountWithoutVATOC, TotalAmountWithoutVAT = Math.Round(inv.TotalAmountWithoutVATOC * rate, 0),
                TotalVATAmountOC = inv.TotalVATAmountOC,             TotalVATAmount = Math.Round(inv.TotalVATAmountOC * rate, 0),
                TotalAmountOC = inv.TotalAmountOC,                   TotalAmount = Math.Round(inv.TotalAmountOC * rate, 0),
                TotalAmountInWords = inv.TotalAmountInWords
            };

            // Renumbers goods and promotion lines consecutively and ignores the items' own
            // SortOrder. For kinds goods, note, promotion the result is 1, null, 2.
            int sortOrder = 0;
            foreach (var it in inv.Items.OrderBy(i => i.LineNumber))
            {
                var kind = (EInvoiceLineKind)it.LineKind;
                bool isReal = kind == EInvoiceLineKind.HangHoa || kind == EInvoiceLineKind.KhuyenMai;
                // Quantity and UnitPrice are rounded to 2 decimals here but not in the draft. Note
                // lines send a null VATRateName, and other lines pass the raw VAT code string.
                p.OriginalInvoiceDetail.Add(new MisaPublishDetail
                {
                    ItemType = ToPublishItemType(kind),
                    SortOrder = isReal ? (int?)(++sortOrder) : null,        // null for non-goods lines
                    LineNumber = it.LineNumber,
                    ItemCode = Clean(it.MaHang),
                    ItemName = Clean(it.ItemName),
                    UnitName = Clean(it.UnitName),
                    Quantity = Math.Round(it.Quantity, 2),
                    UnitPrice = Math.Round(it.UnitPrice, 2),
                    AmountOC = it.AmountOC, Amount = Math.Round(it.AmountOC * rate, 0),
                    DiscountRate = it.DiscountRate, DiscountAmountOC = it.DiscountAmountOC, DiscountAmount = Math.Round(it.DiscountAmountOC * rate, 0),
                    AmountWithoutVATOC = it.AmountWithoutVATOC, AmountWithoutVAT = Math.Round(it.AmountWithoutVATOC * rate, 0),
                    VATRateName = kind == EInvoiceLineKind.GhiChu ? null : it.VATRateCode,
                    VATAmountOC = it.VATAmountOC, VATAmount = Math.Round(it.VATAmountOC * rate, 0)
                });
            }

            // Groups with a null or empty key are skipped. Value[0] fills the pre-VAT amount and
            // Value[1] the VAT amount, both in original currency.
            foreach (var g in EInvoiceCalculator.TaxSummary(inv).Where(g => !string.IsNullOrEmpty(g.Key)))
            {
                p.TaxRateInfo.Add(new MisaTaxRateInfo
                {
                    VATRateName = g.Key,
                    AmountWithoutVATOC = g.Value[0],
                    VATAmountOC = g.Value[1]
                });
            }

            // TaxRateInfo holds only OC amounts; no converted totals are added per rate.
            return p;
        }

        /// <summary>publish itemType: 1 hàng hóa · 2 khuyến mại · 3 chiết khấu · 4 ghi chú.</summary>
        public static int ToPublishItemType(EInvoiceLineKind kind)
        {
            // Discount and note codes are 3 and 4 here but swapped in the draft mapping. HangHoa
            // and any unlisted kind give 1.
            switch (kind)
            {
                case EInvoiceLineKind.KhuyenMai: return 2;
                case EInvoiceLineKind.ChietKhau: return 3;
                case EInvoiceLineKind.GhiChu: return 4;
                default: return 1;
            }
        }

        /// <summary>draft itemType: 0 hàng hóa · 2 khuyến mại · 3 ghi chú · 4 chiết khấu.</summary>
        public static int ToDraftItemType(EInvoiceLineKind kind)
        {
            // HangHoa and any unlisted kind give 0, unlike 1 for publish.
            switch (kind)
            {
                case EInvoiceLineKind.KhuyenMai: return 2;
                case EInvoiceLineKind.GhiChu: return 3;
                case EInvoiceLineKind.ChietKhau: return 4;
                default: return 0;
            }
        }

        /// <summary>Draft expects a NUMBER: 0/5/10, -1 KCT, -3 KKKNT. Never the name "KCT".</summary>
        public static int? ToDraftVatRate(string code)
        {
            // Blank codes send no rate at all.
            if (string.IsNullOrWhiteSpace(code)) return null;
            // Trimming and upper-casing let "kct " match the KCT case.
            var c = code.Trim().ToUpperInvariant();
            if (c == "KCT") return -1;
            if (c == "KKKNT") return -3;
            if (c.StartsWith("KHAC")) return null;   // "Khác" has no single numeric code
            int n;
            // The trailing percent sign is stripped before parsing, so "10%" gives 10 and "5"
            // gives 5. Non-integers such as "8.5" give null.
            return int.TryParse(c.TrimEnd('%'), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : (int?)null;
        }

        /// <summary>
        /// Blank or whitespace input returns null so callers can leave the field empty. Other input
        /// is trimmed before unsupported characters are removed.
        /// </summary>
        private static string Clean(string s)
        {
            return string.IsNullOrWhiteSpace(s) ? null : EInvoiceText.RemoveUnsupportedChars(s.Trim());
        }
    }
}
