using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PrineVo;
using EvteRo.EInvoice.Misa;

namespace EvteRo.EInvoice
{
    /// <summary>Nền tảng đa hãng: mọi nhà cung cấp hóa đơn điện tử triển khai interface <see cref="IEInvoiceProvider"/>
    /// và đăng ký trong <see cref="EInvoiceProviderFactory"/>.</summary>
    public class EInvoiceException : Exception
    {
        public EInvoiceException(string message) : base(message) { }
        public EInvoiceException(string message, Exception inner) : base(message, inner) { }
    }

    public class EInvoiceProviderException : Exception
    {
        public string ErrorCode { get; private set; }
        public int HttpStatus { get; private set; }

        public EInvoiceProviderException(string errorCode, string message, int httpStatus = 0) : base(message)
        {
            ErrorCode = errorCode;
            HttpStatus = httpStatus;
        }
    }

    /// <summary>Siêu dữ liệu + chế độ của từng hãng HĐĐT.</summary>
    public class EInvoiceProviderInfo
    {
        public string DisplayName { get; set; }
        public string PortalName { get; set; }

        /// <summary>Hãng có bắt buộc ký hiệu mẫu ngay từ khi lưu nháp không.</summary>
        public bool RequiresTemplateForDraft { get; set; }

        /// <summary>Hãng có bắt buộc ký hiệu mẫu khi phát hành không.</summary>
        public bool RequiresTemplateForPublish { get; set; }

        public bool SupportsPortalImport { get; set; }
        public bool SupportsCertificateCheck { get; set; }
        public bool SupportsEmail { get; set; }

        /// <summary>Số hóa đơn tối đa mỗi lô phát hành.</summary>
        public int MaxBatch { get; set; } = 30;

        public TimeSpan DelayBetweenBatches { get; set; } = TimeSpan.FromSeconds(3);

        /// <summary>Mã lỗi provider cho phép tự động tạo hóa đơn thay thế rồi phát lại.</summary>
        public string[] RetryPublishCodes { get; set; } = new string[0];

        /// <summary>Mã lỗi provider báo hóa đơn đã tạo từ trước.</summary>
        public string[] DuplicateCodes { get; set; } = new string[0];
    }

    public static class EInvoiceProviderFactory
    {
        /// <summary>Tạo provider theo cấu hình.</summary>
        public static IEInvoiceProvider Create(EInvoiceConfigDto config, IEInvoiceClientStore store)
        {
            // A null provider code selects MISA.
            switch (config.ProviderCode ?? "MISA_MEINVOICE")
            {
                case "MISA_MEINVOICE":
                    return new MisaMeInvoiceProvider(config, store);
                case "VNPT_INVOICE":
                    return new EvteRo.EInvoice.Vnpt.VnptInvoiceProvider(config, store);
                default:
                    throw new EInvoiceException("Chưa hỗ trợ nhà cung cấp hóa đơn điện tử " + config.ProviderCode + ".");
            }
        }

        public static EInvoiceProviderInfo InfoOf(string providerCode)
        {
            // Unlike Create, every other code, including null or unknown ones, returns the MISA
            // info.
            return providerCode == "VNPT_INVOICE"
                ? EvteRo.EInvoice.Vnpt.VnptInvoiceProvider.StaticInfo
                : MisaMeInvoiceProvider.StaticInfo;
        }
    }

    /// <summary>Một dòng nguồn của phiếu bán hàng.</summary>
    public class EInvoiceSourceLine
    {
        public string SourceID1 { get; set; }
        public long? SourceItemKey { get; set; }
        public string MaHang { get; set; }
        public string ItemName { get; set; }
        public string UnitName { get; set; }
        public decimal Quantity { get; set; }
        public decimal UnitPrice { get; set; }        // đơn giá trước CK
        public decimal TienHang { get; set; }         // nếu bằng 0 thì tính qty*price
        public decimal TienCK { get; set; }
        public decimal TienCK2 { get; set; }
        public decimal? TyLeVAT { get; set; }
        public decimal? TienVAT { get; set; }
        public bool KhuyenMai { get; set; }
    }

    public static class EInvoiceCalculator
    {
        /// <summary>Tỷ lệ thập phân → mã thuế suất ("10%", "8%", "5%", "0%", "KHAC:3%").</summary>
        public static string RateCodeFromPercent(decimal? percent)
        {
            // Null or negative gives null. Only 0, 5, 8 and 10 are standard; any other value is
            // written with up to two decimals, e.g. 3.5 gives "KHAC:3.5%".
            if (!percent.HasValue || percent.Value < 0) return null;
            decimal p = percent.Value;
            if (p == 0 || p == 5 || p == 8 || p == 10)
                return ((int)p).ToString(CultureInfo.InvariantCulture) + "%";
            return "KHAC:" + p.ToString("0.##", CultureInfo.InvariantCulture) + "%";
        }

        /// <summary>Mã thuế suất → tỷ lệ thập phân (null nếu không xác định được).</summary>
        public static decimal? PercentFromRateCode(string code)
        {
            if (string.IsNullOrWhiteSpace(code)) return null;
            string c = code.Trim().ToUpperInvariant();
            // Exempt and not-declared codes both count as 0% for tax arithmetic.
            if (c == "KCT" || c == "KKKNT") return 0;
            // Input is upper-cased first, so the prefix matches in any case.
            if (c.StartsWith("KHAC:")) c = c.Substring(5);
            decimal v;
            if (!decimal.TryParse(c.TrimEnd('%'), NumberStyles.Number, CultureInfo.InvariantCulture, out v))
                return null;
            return v;
        }

        /// <summary>Thuế suất trên cột Master ("5", "10", "8") → mã thuế suất.</summary>
        public static string RateCodeFromMaster(string thueSuat)
        {
            decimal v;
            // A master rate of 0 or below yields null, so it counts as "no master rate".
            if (string.IsNullOrWhiteSpace(thueSuat) || !decimal.TryParse(thueSuat.Trim().TrimEnd('%'),
                    NumberStyles.Number, CultureInfo.InvariantCulture, out v) || v <= 0)
                return null;
            return RateCodeFromPercent(v);
        }

        /// <summary>Tính dòng hàng/thuế từ dòng nguồn POS.</summary>
        /// <param name="masterRateCode">Thuế suất loại toàn phiếu (Master.ThueSuat) nếu có.</param>
        /// <param name="defaultRateCode">Thuế suất mặc định khi dòng không có VAT (vd 10% nếu phiếu không ghi thuế).</param>
        /// <param name="masterTienThue">Tổng tiền thuế trên phiếu để kiểm tra đối chiếu.</param>
        /// <remarks>
        /// <para>Khi đơn giá × số lượng lệch thành tiền quá 1, đơn giá được tính lại từ thành tiền
        /// (làm tròn 4 chữ số); chiết khấu bị giới hạn không vượt tiền hàng.</para>
        /// <para>Khi phiếu không ghi thuế (coi là gồm thuế): thuế được tách ngược từ thành tiền dòng
        /// theo thuế suất <paramref name="defaultRateCode"/>. Hàng KM/tặng có thành tiền 0.</para>
        /// <para>Chênh lệch làm tròn giữa tổng thuế các dòng và tiền thuế của phiếu được cân vào một dòng
        /// nếu nhỏ, ngược lại ghi cảnh báo.</para>
        /// </remarks>
        public static void BuildItems(EInvoiceInfoDto inv, IList<EInvoiceSourceLine> lines,
            string masterRateCode, string defaultRateCode, decimal? masterTienThue)
        {
            // Items and Notes are rebuilt, but Warnings are not cleared, so repeated calls keep
            // appending to them.
            inv.Items.Clear();
            inv.Notes.Clear();
            int lineNumber = 0;
            int sortOrder = 0;
            bool hasPerLineRate = false;
            int grossLines = 0; // dòng tách thuế từ thành tiền gồm thuế
            foreach (EInvoiceSourceLine l in lines)
            {
                // Math.Round without a mode rounds half to even, so 2.5 becomes 2 here.
                decimal amount = l.TienHang != 0 ? l.TienHang : Math.Round(l.Quantity * l.UnitPrice, 0);
                // Promotional lines, and lines with zero amount and zero price, become kind 2 with
                // zero amounts; RecalcTotals and TaxSummary skip kind 2.
                bool isMisc = l.KhuyenMai || (amount == 0 && l.UnitPrice == 0);

                var item = new EInvoiceItemDto
                {
                    LineNumber = ++lineNumber,
                    SortOrder = ++sortOrder,
                    LineKind = (short)(isMisc ? 2 : 1),
                    MaHang = l.MaHang,
                    ItemName = string.IsNullOrWhiteSpace(l.ItemName) ? l.MaHang : l.ItemName.Trim(),
                    UnitName = l.UnitName,
                    Quantity = l.Quantity,
                    SourceID1 = l.SourceID1,
                    SourceItemKey = l.SourceItemKey
                };

                // A line rate of 0 or null counts as absent and falls through to the master rate,
                // then the default.
                string rateCode = RateCodeFromPercent(l.TyLeVAT > 0 ? l.TyLeVAT : null);
                if (rateCode != null) hasPerLineRate = true;
                // The tax-inclusive split applies only when neither the line nor the master
                // supplies a rate and a default exists. A line with no rate from any source gets
                // VAT 0 and a warning.
                bool gross = rateCode == null && masterRateCode == null && defaultRateCode != null;
                rateCode = rateCode ?? masterRateCode ?? defaultRateCode;
                item.VATRateCode = rateCode;

                if (isMisc)
                {
                    item.UnitPrice = 0m;
                    item.AmountOC = 0m;
                }
                else
                {
                    item.AmountOC = amount;
                    // Price is rebuilt from the amount when qty × price is off by more than 1: qty
                    // 3, price 33333, amount 110000 gives 36666.6667. A zero quantity keeps the
                    // source price.
                    item.UnitPrice = (l.Quantity != 0m && Math.Abs(l.Quantity * l.UnitPrice - amount) > 1m)
                        ? Math.Round(amount / l.Quantity, 4) : l.UnitPrice;

                    // Negative discount totals become 0. The cap applies only to positive amounts,
                    // so lines with a negative amount keep their full discount.
                    decimal discountAmount = Math.Max(0m, l.TienCK + l.TienCK2);
                    if (discountAmount > amount && amount > 0)
                    {
                        inv.Warnings.Add(string.Format(
                            "Dòng {0} ({1}): chiết khấu {2:N0} lớn hơn tiền hàng {3:N0}, đã giới hạn bằng tiền hàng.",
                            item.LineNumber, item.MaHang, discountAmount, amount));
                        discountAmount = amount;
                    }
                    item.DiscountAmountOC = discountAmount;
                    item.DiscountRate = amount != 0m ? Math.Round(discountAmount * 100m / amount, 4) : 0m;

                    if (rateCode == null)
                        inv.Warnings.Add(string.Format("Dòng {0} ({1}): chưa có thuế suất, cần chọn trước khi xuất.",
                            item.LineNumber, item.MaHang));
                }

                if (gross && !isMisc)
                {
                    // Phiếu không ghi thuế: tách thuế ngược từ thành tiền gồm thuế.
                    item.GrossAmountOC = item.AmountOC; // tạm gồm-thuế, SplitGross ghi đè thành net
                    item.GrossUnitPrice = item.UnitPrice;
                    item.GrossDiscountOC = item.DiscountAmountOC;
                    SplitGross(item, rateCode);
                    grossLines++;
                }
                else
                {
                    item.AmountWithoutVATOC = item.AmountOC - item.DiscountAmountOC;
                    decimal r = PercentFromRateCode(rateCode) ?? 0m;
                    // Half rounds away from zero: 12345 at 10% gives 1234.5, which becomes 1235.
                    item.VATAmountOC = Math.Round(item.AmountWithoutVATOC * r / 100m, 0, MidpointRounding.AwayFromZero);
                }

                inv.Items.Add(item);
            }

            if (grossLines > 0)
                inv.Notes.Add(string.Format("Phiếu không ghi thuế: coi giá đã gồm thuế, tách thuế {0} từ thành tiền ({1} dòng).",
                    defaultRateCode, grossLines));

            decimal? targetVat = null; // tiền thuế cần khớp để đối chiếu với phiếu rồi cân lệch dòng
            // Per-line TienVAT is the target only when some line has its own rate and a nonzero
            // tax. The sum then includes every line that has a TienVAT. The master tax is used
            // only when the slip has a master rate.
            if (hasPerLineRate && lines.Any(l => l.TienVAT.HasValue && l.TienVAT.Value != 0m))
                targetVat = lines.Where(l => l.TienVAT.HasValue).Sum(l => l.TienVAT.Value);
            else if (masterTienThue.HasValue && masterTienThue.Value > 0 && masterRateCode != null)
                targetVat = masterTienThue.Value;

            // The comparison below reads TotalVATAmountOC, so totals must be current first; they
            // are recomputed again after the adjustment.
            RecalcTotals(inv);
            if (targetVat.HasValue)
            {
                // Cân phần lệch làm tròn: dồn vào dòng hàng có tiền trước thuế lớn nhất.
                decimal diff = Math.Round(targetVat.Value, 0) - inv.TotalVATAmountOC;
                var candidates = inv.Items.Where(i => i.LineKind == 1 && i.VATAmountOC != 0).ToList();
                // A gap is absorbed only if it is at most one unit per taxed goods line, the most
                // that per-line rounding can explain. With 3 lines, a diff of 1 is absorbed; a
                // diff of 5 only raises a warning.
                if (diff != 0m && candidates.Count > 0 && Math.Abs(diff) <= candidates.Count)
                {
                    // The line with the largest pre-tax amount takes the whole difference.
                    var target = candidates.OrderByDescending(i => i.AmountWithoutVATOC).First();
                    target.VATAmountOC += diff;
                    RecalcTotals(inv);
                }
                else if (diff != 0m)
                {
                    inv.Warnings.Add(string.Format("Tiền thuế tính theo dòng ({0:N0}) lệch tiền thuế trên phiếu ({1:N0}).",
                        inv.TotalVATAmountOC, targetVat.Value));
                }
            }
        }

        /// <summary>Tách tiền trước thuế / tiền thuế từ thành tiền gồm thuế theo thuế suất:
        /// tiền hàng = gross/(1+r), tiền sau CK chưa thuế = (gross − CK)/(1+r), chiết khấu là phần chênh,
        /// tiền thuế = số khách trả − tiền sau CK chưa thuế.</summary>
        /// <remarks>Dùng khi phiếu POS không ghi thuế (coi giá đã gồm thuế).</remarks>
        public static void SplitGross(EInvoiceItemDto item, string rateCode)
        {
            // Does nothing unless the caller has stored the tax-inclusive amount first; BuildItems
            // always sets it before calling.
            if (!item.GrossAmountOC.HasValue) return;
            decimal r = PercentFromRateCode(rateCode) ?? 0m;
            decimal factor = 1m + r / 100m;
            decimal gross = item.GrossAmountOC.Value;        // gồm thuế
            decimal grossCk = item.GrossDiscountOC ?? 0m;    // CK gồm thuế
            decimal netPayment = gross - grossCk;            // khách trả thực tế
            // Worked example at 10%: gross 110000 with tax-inclusive discount 11000 gives
            // netPayment 99000, net 90000, AmountOC 100000, discount 10000 and VAT 9000.
            decimal net = Math.Round(netPayment / factor, 0, MidpointRounding.AwayFromZero);

            item.AmountOC = Math.Round(gross / factor, 0, MidpointRounding.AwayFromZero);
            item.UnitPrice = Math.Round((item.GrossUnitPrice ?? 0m) / factor, 4, MidpointRounding.AwayFromZero);

            // AmountOC and net are rounded separately, so the discount is the difference between
            // them, clamped so it is never negative.
            item.DiscountAmountOC = Math.Max(0m, item.AmountOC - net);
            item.DiscountRate = item.AmountOC != 0m ? Math.Round(item.DiscountAmountOC * 100m / item.AmountOC, 4) : 0m;
            item.AmountWithoutVATOC = item.AmountOC - item.DiscountAmountOC;                // = net
            // VAT is taken as the remainder rather than rounded separately, so AmountWithoutVATOC
            // + VATAmountOC always equals what the customer paid and all rounding lands in the
            // tax.
            item.VATAmountOC = netPayment - item.AmountWithoutVATOC;
        }

        public static void RecalcTotals(EInvoiceInfoDto inv)
        {
            // Kind 1 goods add and kind 3 discount allocations subtract. The discount total counts
            // goods lines only.
            var goods = inv.Items.Where(i => i.LineKind == 1).ToList();
            var discountAllocs = inv.Items.Where(i => i.LineKind == 3).ToList();
            inv.TotalSaleAmountOC = goods.Sum(i => i.AmountOC) - discountAllocs.Sum(i => i.AmountOC);
            inv.TotalDiscountAmountOC = goods.Sum(i => i.DiscountAmountOC);
            inv.TotalAmountWithoutVATOC = goods.Sum(i => i.AmountWithoutVATOC) - discountAllocs.Sum(i => i.AmountWithoutVATOC);
            inv.TotalVATAmountOC = goods.Sum(i => i.VATAmountOC) - discountAllocs.Sum(i => i.VATAmountOC);
            inv.TotalAmountOC = inv.TotalAmountWithoutVATOC + inv.TotalVATAmountOC;
        }

        /// <summary>Bảng thuế suất theo nhóm (dòng hàng cộng, dòng phân bổ chiết khấu trừ): rate code → (tiền trước thuế, thuế).</summary>
        public static List<KeyValuePair<string, decimal[]>> TaxSummary(EInvoiceInfoDto inv)
        {
            // Lines without a rate code are grouped under the empty string, and kind 3 rows count
            // negative.
            return inv.Items.Where(i => i.LineKind == 1 || i.LineKind == 3)
                .GroupBy(i => i.VATRateCode ?? "")
                .Select(g =>
                {
                    Func<EInvoiceItemDto, decimal> sign = i => i.LineKind == 3 ? -1m : 1m;
                    return new KeyValuePair<string, decimal[]>(g.Key, new[]
                    {
                        g.Sum(i => sign(i) * i.AmountWithoutVATOC),
                        g.Sum(i => sign(i) * i.VATAmountOC)
                    });
                }).ToList();
        }

        /// <summary>Danh mục thuế suất chuẩn.</summary>
        public static readonly string[] StandardRates = { "0%", "5%", "8%", "10%", "KCT", "KKKNT" };
    }

    public static class EInvoiceText
    {
        /// <summary>Bỏ ký tự surrogate và ký tự điều khiển (trừ xuống dòng, tab).</summary>
        public static string RemoveUnsupportedChars(string s)
        {
            if (string.IsNullOrEmpty(s)) return s;
            var sb = new StringBuilder(s.Length);
            foreach (char ch in s)
            {
                // Both halves of a surrogate pair are skipped, so characters outside the BMP are
                // dropped entirely.
                if (char.IsSurrogate(ch)) continue;
                if (char.IsControl(ch) && ch != '\n' && ch != '\r' && ch != '\t') continue;
                sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>MST: 10 số hoặc 10-3 hoặc CCCD 12 số. Để trống là không hợp lệ.</summary>
        public static bool IsValidTaxCode(string taxCode)
        {
            if (string.IsNullOrWhiteSpace(taxCode)) return false;
            string t = taxCode.Trim();
            // Surrounding spaces are trimmed; accepts 10 digits, 10 digits plus "-" and 3 digits,
            // or 12 digits.
            return Regex.IsMatch(t, @"^(\d{10}(-\d{3})?|\d{12})$");
        }

        /// <summary>Email một địa chỉ, đúng định dạng; để trống là hợp lệ.</summary>
        public static bool IsSingleEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email)) return true;
            string e = email.Trim();
            // Separators or spaces mean a list was entered, which is rejected even if each part is
            // valid.
            if (e.IndexOfAny(new[] { ';', ',', ' ' }) >= 0) return false;
            return Regex.IsMatch(e, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }

    /// <summary>Ánh xạ phiếu bán POS → <see cref="EInvoiceInfoDto"/> chuẩn (dùng chung cho các hãng).</summary>
    public class EInvoiceMapper
    {
        private readonly EInvoiceRepository repo;

        public EInvoiceMapper(EInvoiceRepository repo)
        {
            this.repo = repo;
        }

        /// <summary>Dựng DTO từ phiếu nguồn POS (kèm chi tiết và snapshot nguồn).</summary>
        public EInvoiceInfoDto BuildFromSource(string id1, EInvoiceConfigDto config, string invSeries)
        {
            EInvoiceSourceHeader h = repo.GetSourceHeader(id1);
            if (h == null) throw new EInvoiceException("Không tìm thấy phiếu bán hàng " + id1);
            var lines = repo.GetSourceLines(id1);
            return Build(h, lines, config, invSeries);
        }

        public static EInvoiceInfoDto Build(EInvoiceSourceHeader h, IList<EInvoiceSourceLine> lines,
            EInvoiceConfigDto config, string invSeries)
        {
            // An explicit series overrides the one configured for the slip's document type.
            string series = string.IsNullOrWhiteSpace(invSeries) ? config.SeriesFor(h.LoaiCT) : invSeries;
            var inv = new EInvoiceInfoDto
            {
                ProviderCode = config.ProviderCode ?? "MISA_MEINVOICE",
                RefID = Guid.NewGuid().ToString(),
                InvDate = DateTime.Today,
                IssueMode = config.DefaultIssueMode ?? "DRAFT",
                PublishStatus = 0,

                BuyerMaKH = h.MaKH,
                BuyerTaxCode = string.IsNullOrWhiteSpace(h.MST) ? null : h.MST.Trim(),
                BuyerAddress = h.DiaChi,
                BuyerEmail = string.IsNullOrWhiteSpace(h.Email) ? null : h.Email.Trim(),
                BuyerPhone = h.DienThoai,
                BuyerIDNumber = string.IsNullOrWhiteSpace(h.SoCMND) ? null : h.SoCMND.Trim(),
                PaymentMethod = "TM/CK",
                CurrencyCode = string.IsNullOrWhiteSpace(h.MaTien) ? "VND" : h.MaTien.Trim(),
                ExchangeRate = h.TyGia > 0 ? h.TyGia : 1m
            };
            // With a tax code the name is stored as the legal name, otherwise as the buyer's
            // personal name.
            if (inv.BuyerTaxCode != null) inv.BuyerLegalName = h.TenKH;
            else inv.BuyerFullName = h.TenKH;

            InvSeriesInfo parsedSeries;
            // A series that fails to parse leaves the series fields unset without raising an
            // error.
            if (!string.IsNullOrWhiteSpace(series) && InvSeriesInfo.TryParse(series, out parsedSeries))
            {
                inv.InvSeries = parsedSeries.Series;
                inv.InvTemplateNo = parsedSeries.TemplateNo;
                inv.InvoiceWithCode = parsedSeries.WithCode;
                inv.IsCashRegister = parsedSeries.IsCashRegister;
            }

            inv.Sources.Add(new EInvoiceSourceDto
            {
                SourceTable = "S04T_HOADONBAN_INFO",
                SourceID1 = h.ID1,
                SourceID2 = h.ID2,
                SourceLoaiCT = h.LoaiCT,
                SourceTongTien = h.TongTien
            });

            string masterRate = EInvoiceCalculator.RateCodeFromMaster(h.ThueSuat);
            EInvoiceCalculator.BuildItems(inv, lines, masterRate, config.DefaultVATRateCode, h.TienThue);
            inv.TotalAmountInWords = AmountInWords(inv.TotalAmountOC);

            // Tổng tiền phiếu POS vs tổng tiền tính được: chỉ cảnh báo, không chặn (làm tròn nhỏ).
            if (Math.Abs(inv.TotalAmountOC - Math.Round(h.TongTien, 0)) > 1m)
                inv.Warnings.Add(string.Format("Tổng tiền HĐĐT ({0:N0}) khác tổng tiền phiếu ({1:N0}).",
                    inv.TotalAmountOC, h.TongTien));
            return inv;
        }

        /// <summary>Số chẵn VNĐ → chữ kèm đuôi "đồng".</summary>
        public static string AmountInWords(decimal amount)
        {
            try
            {
                // The absolute value is read, so a negative total is worded like a positive one.
                string words = DataUtil.DocSoRaChu2((double)Math.Round(Math.Abs(amount), 0)) ?? string.Empty;
                words = Regex.Replace(words.Trim(), @"\s+", " ")
                    .ToLower(CultureInfo.GetCultureInfo("vi-VN"));
                if (words.Length == 0) return null;
                // The unit word is appended only when the converter did not already include it.
                if (words.IndexOf("đồng", StringComparison.OrdinalIgnoreCase) < 0) words += " đồng";
                return char.ToUpper(words[0]) + words.Substring(1);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>Báo tiến độ phát hành lô.</summary>
    public class EInvoiceProgress
    {
        public int Done { get; set; }
        public int Total { get; set; }
        public string Message { get; set; }
    }
}
