/*
 * Turns EInvoiceInfoDto invoices into VNPT invoice-list XML, returned as one unformatted string.
 * Build puts one HDon element per invoice, produced by BuildOne, under a DSHDon root. BuildOne
 * orders and numbers the item lines through Item, adds a per-rate tax summary from
 * EInvoiceCalculator.TaxSummary, and fills the header and totals, using defaults where fields are
 * blank. Opt, Text, Money and Number are the shared formatters: blank optional fields are left
 * out, and decimal amounts are written in invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace EvteRo.EInvoice.Vnpt
{
    /// <summary>
    /// Dựng XML hóa đơn gửi VNPT.
    /// Schema: DSHDon > HDon[key] > DLHDon(TTChung, NDHDon(NMua, DSHHDVu(HHDVu...), TToan)).
    /// XML-escape do XElement xử lý, các trường text đã qua EInvoiceText.
    /// </summary>
    public static class VnptInvoiceXml
    {
        /// <summary>
        /// Invariant culture makes decimals use '.' and keeps dates independent of the machine's
        /// regional settings.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Lô nhiều hóa đơn.</summary>
        public static string Build(IEnumerable<EInvoiceInfoDto> invoices)
        {
            // Each invoice becomes one HDon child, in input order; DisableFormatting writes the
            // XML without indentation or line breaks.
            var root = new XElement("DSHDon", invoices.Select(BuildOne));
            return root.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Một hóa đơn.</summary>
        public static XElement BuildOne(EInvoiceInfoDto inv)
        {
            var items = new XElement("DSHHDVu");
            int stt = 0;
            foreach (var it in inv.Items.OrderBy(i => i.SortOrder ?? i.LineNumber).ThenBy(i => i.LineNumber))
                items.Add(Item(it, ++stt));

            var tax = new XElement("THTTLTSuat");
            // Rates with an empty key are skipped. Index 0 of each value goes to ThTien and index
            // 1 goes to TThue.
            foreach (var kv in EInvoiceCalculator.TaxSummary(inv).Where(x => !string.IsNullOrEmpty(x.Key)))
                tax.Add(new XElement("LTSuat",
                    new XElement("TSuat", kv.Key),
                    new XElement("ThTien", Money(kv.Value[0])),
                    new XElement("TThue", Money(kv.Value[1]))));

            // The trade-discount total is the sum of the pre-VAT amounts of LineKind 3 lines, with
            // their sign kept as it is.
            decimal chietKhau = inv.Items.Where(i => i.LineKind == 3).Sum(i => i.AmountWithoutVATOC);

            // Defaults: currency VND when blank, exchange rate 1 when zero or negative, payment
            // method TM/CK when blank. Buyer fields built by Opt are null when blank, and XElement
            // ignores null content, so those tags are left out. The amount in words is computed
            // from TotalAmountOC only when none is supplied.
            var root = new XElement("HDon",
                new XElement("key", inv.RefID),
                new XElement("DLHDon",
                    new XElement("TTChung",
                        new XElement("NLap", inv.InvDate.ToString("yyyy-MM-dd", Inv)),
                        new XElement("DVTTe", string.IsNullOrWhiteSpace(inv.CurrencyCode) ? "VND" : inv.CurrencyCode.Trim()),
                        new XElement("TGia", Number(inv.ExchangeRate <= 0 ? 1m : inv.ExchangeRate)),
                        new XElement("HTTToan", string.IsNullOrWhiteSpace(inv.PaymentMethod) ? "TM/CK" : inv.PaymentMethod.Trim())),
                    new XElement("NDHDon",
                        new XElement("NMua",
                            Opt("Ten", inv.BuyerLegalName), Opt("MST", inv.BuyerTaxCode),
                            Opt("DChi", inv.BuyerAddress), Opt("MKHang", inv.BuyerMaKH),
                            Opt("SDThoai", inv.BuyerPhone), Opt("DCTDTu", inv.BuyerEmail),
                            Opt("HVTNMHang", inv.BuyerFullName), Opt("CCCDan", inv.BuyerIDNumber)),
                        items,
                        new XElement("TToan",
                            tax,
                            new XElement("TgTCThue", Money(inv.TotalAmountWithoutVATOC)),
                            new XElement("TgTThue", Money(inv.TotalVATAmountOC)),
                            new XElement("TTCKTMai", Money(chietKhau)),
                            new XElement("TgTTTBSo", Money(inv.TotalAmountOC)),
                            new XElement("TgTTTBChu", inv.TotalAmountInWords ?? EInvoiceMapper.AmountInWords(inv.TotalAmountOC))))));
            return root;
        }

        /// <summary>
        /// Writes one HHDVu line carrying its line kind (TChat) and sequence number.
        /// </summary>
        private static XElement Item(EInvoiceItemDto it, int stt)
        {
            var el = new XElement("HHDVu",
                new XElement("TChat", it.LineKind),
                new XElement("STT", stt));

            // Note lines carry only kind, number and text, with no quantity, price or tax.
            if (it.LineKind == 4)   // dòng ghi chú
            {
                el.Add(new XElement("THHDVu", Text(it.ItemName)));
                return el;
            }

            el.Add(
                Opt("MHHDVu", it.MaHang),
                new XElement("THHDVu", Text(it.ItemName)),
                Opt("DVTinh", it.UnitName),
                new XElement("SLuong", Number(it.Quantity)),
                new XElement("DGia", Number(it.UnitPrice)));

            // Discount tags are written only when the rate or the amount is non-zero.
            if (it.DiscountAmountOC != 0 || it.DiscountRate != 0)
                el.Add(new XElement("TLCKhau", Number(it.DiscountRate)),
                       new XElement("STCKhau", Money(it.DiscountAmountOC)));

            el.Add(new XElement("ThTien", Money(it.AmountWithoutVATOC)));

            // Tax tags are left out when the line has no VAT rate code.
            if (!string.IsNullOrEmpty(it.VATRateCode))
                el.Add(new XElement("TSuat", it.VATRateCode),
                       new XElement("TThue", Money(it.VATAmountOC)));
            return el;
        }

        private static XElement Opt(string name, string value)
        {
            // Whitespace-only values count as missing and yield null, which drops the element.
            return string.IsNullOrWhiteSpace(value) ? null : new XElement(name, Text(value));
        }

        /// <summary>
        /// Null becomes empty and is trimmed before characters the provider cannot take are
        /// stripped.
        /// </summary>
        private static string Text(string s) => EInvoiceText.RemoveUnsupportedChars((s ?? "").Trim());
        /// <summary>
        /// decimal.Round defaults to banker's rounding, so 1234.565 becomes "1234.56", 1234.5
        /// becomes "1234.5" and 100 becomes "100".
        /// </summary>
        private static string Money(decimal v) => decimal.Round(v, 2).ToString("0.##", Inv);
        /// <summary>
        /// Keeps up to six decimals and drops trailing zeros, so 2.500000 becomes "2.5".
        /// </summary>
        private static string Number(decimal v) => v.ToString("0.######", Inv);
    }
}
