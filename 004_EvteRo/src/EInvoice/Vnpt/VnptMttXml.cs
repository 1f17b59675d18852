/*
 * Builds the single-invoice XML for VNPT cash-register invoices and checks beforehand which VAT
 * rates that format cannot carry. Unsupported lists every non-note line rate other than KCT, 0%,
 * 5%, 8% or 10%. Build writes a flat Invoice element from the header, the Product lines and the
 * totals. It then adds per-rate GrossValue/VatAmount tags only for those rates, so any other rate
 * has no summary tag, which is why Unsupported exists. Product maps line kinds to IsSum codes, and
 * VatRate maps rate codes to the numeric VATRate value. The formatting helpers match those of the
 * regular invoice builder.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace EvteRo.EInvoice.Vnpt
{
    /// <summary>
    /// Dựng XML hóa đơn máy tính tiền VNPT.
    /// Chỉ hỗ trợ thuế suất KCT/0/5/8/10 — dòng thuế khác không nằm trong 5 nhóm trên.
    /// </summary>
    public static class VnptMttXml
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        /// <summary>
        /// KCT is left out of this list because it is handled on its own, as the unsuffixed
        /// GrossValue tag.
        /// </summary>
        private static readonly string[] SummaryRates = { "0%", "5%", "8%", "10%" };

        /// <summary>Thông báo nếu hóa đơn có thuế suất ngoài KCT/0%/5%/8%/10%; null nếu hợp lệ.</summary>
        public static string Unsupported(EInvoiceInfoDto inv)
        {
            // Note lines (LineKind 4) and lines without a rate code are ignored. Each unsupported
            // code is reported once, so "KKKNT" appears a single time however many lines use it.
            var bad = inv.Items.Where(i => i.LineKind != 4 && !string.IsNullOrEmpty(i.VATRateCode))
                .Select(i => i.VATRateCode)
                .Where(r => r != "KCT" && !SummaryRates.Contains(r))
                .Distinct().ToList();
            // Returns null when every rate is supported; otherwise returns a Vietnamese message
            // naming the offending codes.
            return bad.Count == 0 ? null :
                "Hóa đơn máy tính tiền VNPT chưa hỗ trợ thuế suất " + string.Join(", ", bad) +
                ". Dùng ký hiệu hóa đơn thường hoặc đổi thuế suất.";
        }

        public static string Build(EInvoiceInfoDto inv)
        {
            var products = new XElement("Products");
            // Same ordering as the regular invoice: SortOrder if set, else LineNumber, with ties
            // broken by LineNumber.
            foreach (var it in inv.Items.OrderBy(i => i.SortOrder ?? i.LineNumber).ThenBy(i => i.LineNumber))
                products.Add(Product(it));

            // CusName is always present: the legal name, else the full name, else empty.
            // ArisingDate uses dd/MM/yyyy. The discount is the sum of the LineKind 3 line amounts.
            var root = new XElement("Invoice",
                Opt("CusCode", inv.BuyerMaKH),
                new XElement("CusName", Text(inv.BuyerLegalName ?? inv.BuyerFullName ?? "")),
                Opt("Buyer", inv.BuyerFullName),
                Opt("CusAddress", inv.BuyerAddress),
                Opt("CusPhone", inv.BuyerPhone),
                Opt("CusTaxCode", inv.BuyerTaxCode),
                Opt("EmailDeliver", inv.BuyerEmail),
                new XElement("PaymentMethod", string.IsNullOrWhiteSpace(inv.PaymentMethod) ? "TM/CK" : inv.PaymentMethod.Trim()),
                new XElement("ArisingDate", inv.InvDate.ToString("dd/MM/yyyy", Inv)),
                products,
                new XElement("Total", Money(inv.TotalAmountWithoutVATOC)),
                new XElement("DiscountAmount", Money(inv.Items.Where(i => i.LineKind == 3).Sum(i => i.AmountWithoutVATOC))),
                new XElement("VATAmount", Money(inv.TotalVATAmountOC)),
                new XElement("Amount", Money(inv.TotalAmountOC)),
                new XElement("AmountInWords", Text(inv.TotalAmountInWords ?? EInvoiceMapper.AmountInWords(inv.TotalAmountOC))));

            // tóm tắt thuế: VNPT MTT chỉ nhóm KCT/0/5/8/10
            foreach (var kv in EInvoiceCalculator.TaxSummary(inv).Where(x => !string.IsNullOrEmpty(x.Key)))
            {
                // KCT goes into plain GrossValue; "5%" becomes GrossValue5 and VatAmount5. These
                // tags are appended after AmountInWords.
                if (kv.Key == "KCT")
                    root.Add(new XElement("GrossValue", Money(kv.Value[0])));
                else if (SummaryRates.Contains(kv.Key))
                {
                    string suffix = kv.Key.TrimEnd('%');
                    root.Add(new XElement("GrossValue" + suffix, Money(kv.Value[0])),
                             new XElement("VatAmount" + suffix, Money(kv.Value[1])));
                }
            }

            // The invoice is wrapped as Invoices > Inv, with the key before the Invoice element,
            // and serialized without formatting.
            var docRoot = new XElement("Invoices", new XElement("Inv", new XElement("key", inv.RefID), root));
            return docRoot.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Product(EInvoiceItemDto it)
        {
            // LineKind 2 maps to IsSum 1, kind 3 to 2 and kind 4 to 4; any other kind maps to 0.
            int isSum = it.LineKind == 2 ? 1 : it.LineKind == 3 ? 2 : it.LineKind == 4 ? 4 : 0;
            // A note line has only its name and IsSum 4.
            if (isSum == 4)
                return new XElement("Product", new XElement("ProdName", Text(it.ItemName)), new XElement("IsSum", 4));

            var p = new XElement("Product",
                Opt("Code", it.MaHang),
                new XElement("ProdName", Text(it.ItemName)),
                Opt("ProdUnit", it.UnitName),
                new XElement("ProdQuantity", Number(it.Quantity)),
                new XElement("ProdPrice", Number(it.UnitPrice)));
            if (it.DiscountAmountOC != 0 || it.DiscountRate != 0)
                p.Add(new XElement("Discount", Number(it.DiscountRate)),
                      new XElement("DiscountAmount", Money(it.DiscountAmountOC)));
            // Total is the pre-VAT amount plus VAT, so 100000 and 8000 give "108000".
            p.Add(new XElement("Amount", Money(it.AmountWithoutVATOC)),
                  new XElement("VATRate", VatRate(it.VATRateCode)),
                  new XElement("VATAmount", Money(it.VATAmountOC)),
                  new XElement("Total", Money(it.AmountWithoutVATOC + it.VATAmountOC)),
                  new XElement("IsSum", isSum));
            return p;
        }

        /// <summary>KKKNT = -2, KCT/không thuế = -1, còn lại trả số phần trăm.</summary>
        public static string VatRate(string code)
        {
            // KKKNT maps to -2. A missing code or KCT maps to -1, and so does any code for which
            // PercentFromRateCode returns null. Otherwise the percentage is written with up to two
            // decimals.
            if (code == "KKKNT") return "-2";
            if (string.IsNullOrEmpty(code) || code == "KCT") return "-1";
            var p = EInvoiceCalculator.PercentFromRateCode(code);
            return p != null ? p.Value.ToString("0.##", Inv) : "-1";
        }

        private static XElement Opt(string name, string value)
        {
            // Blank values give null, so the optional tag is dropped.
            return string.IsNullOrWhiteSpace(value) ? null : new XElement(name, Text(value));
        }

        private static string Text(string s) => EInvoiceText.RemoveUnsupportedChars((s ?? "").Trim());
        private static string Money(decimal v) => decimal.Round(v, 2).ToString("0.##", Inv);
        private static string Number(decimal v) => v.ToString("0.######", Inv);
    }
}
