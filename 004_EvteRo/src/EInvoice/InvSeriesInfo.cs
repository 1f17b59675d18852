/*
 * Splits a 7-character invoice series into parts and flags. Parse trims and upper-cases the input
 * and rejects it if it is not 7 characters or if characters 3–4 are not a number. It then slices
 * the value: 1C26TAA gives TemplateNo "1", ShortSeries "C26TAA", WithCode true, Year 2026,
 * IsCashRegister false (fifth char 'T', not 'M') and IsVatInvoice true. TryParse returns false
 * instead of throwing.
 */
using System;

namespace EvteRo.EInvoice
{
    /// <summary>Phân tích ký hiệu hóa đơn 7 ký tự (vd 1C26TAA).</summary>
    public sealed class InvSeriesInfo
    {
        public string Series { get; private set; }
        public string TemplateNo { get; private set; }
        public string ShortSeries { get; private set; }
        public bool WithCode { get; private set; }
        public bool IsCashRegister { get; private set; }
        public int Year { get; private set; }

        public static InvSeriesInfo Parse(string series)
        {
            string s = (series ?? "").Trim().ToUpperInvariant();
            if (s.Length != 7)
            {
                throw new ArgumentException("Ký hiệu hóa đơn phải gồm 7 ký tự: " + series);
            }

            int year;
            if (!int.TryParse(s.Substring(2, 2), out year))
            {
                throw new ArgumentException("Ký hiệu hóa đơn không đúng định dạng năm: " + series);
            }

            return new InvSeriesInfo
            {
                Series = s,
                TemplateNo = s.Substring(0, 1),
                ShortSeries = s.Substring(1),
                WithCode = s[1] == 'C',
                IsCashRegister = s[4] == 'M',
                Year = 2000 + year,
                IsVatInvoice = s[0] == '1'
            };
        }

        public static bool TryParse(string series, out InvSeriesInfo info)
        {
            try
            {
                // Only ArgumentException from Parse is caught, and on failure info is set to null.
                info = Parse(series);
                return true;
            }
            catch (ArgumentException)
            {
                info = null;
                return false;
            }
        }

        /// <summary>Ký tự đầu là 1 = hóa đơn GTGT.</summary>
        public bool IsVatInvoice { get; private set; }
    }
}
