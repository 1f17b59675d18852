using System;
using System.Text;
using PrineVo;

namespace TalriRo
{
    /// <summary>
    /// Rounding of amounts and quantities. Halves always round away from zero (2.5 gives 3),
    /// never to even.
    /// </summary>
    public static class NumUtils
    {
        /// <summary>
        /// Rounds an amount of money to the decimals of the amount format
        /// (ThamSoHeThong.RoundThanhTien: 0 when the currency is VND).
        /// </summary>
        public static double RoundSoTien(this double value)
        {
            int digits;
            try
            {
                digits = ThamSoHeThong.RoundThanhTien;
            }
            catch (Exception)
            {
                digits = 0;
            }
            return Math.Round(value, Math.Max(0, Math.Min(15, digits)), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Three decimals, the precision of converted quantities (m, m², m³).
        /// </summary>
        public static double Round3(this double value)
        {
            return Math.Round(value, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A number with thousand separators of the current culture, keeping up to two decimals:
        /// 2.5 gives "2.5", 1234567 gives "1,234,567" (under an English culture).
        /// </summary>
        public static string FormatNumber(double value)
        {
            return value.ToString("#,##0.##");
        }

        /// <summary>
        /// A number in the given .NET format (e.g. "N0", "#,##0.00"); with no format, FormatNumber.
        /// </summary>
        public static string ToString(double value, string format)
        {
            if (string.IsNullOrWhiteSpace(format)) return FormatNumber(value);
            return value.ToString(format);
        }

        /// <summary>
        /// Roman numeral for 1..3999 (section numbers of printed documents: 1 gives I, 14 gives XIV).
        /// Other values come back as decimal digits.
        /// </summary>
        public static string ToRoman(this int number)
        {
            if (number < 1 || number > 3999) return number.ToString();
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] symbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (number >= values[i])
                {
                    sb.Append(symbols[i]);
                    number -= values[i];
                }
            }
            return sb.ToString();
        }
    }
}
