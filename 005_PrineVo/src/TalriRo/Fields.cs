using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace TalriRo
{
    /// <summary>
    /// Conversions of cell, scalar and text values, callable as Fields.ToDouble(x) or x.ToDouble().
    /// null and DBNull give the default; text is parsed with the current culture first and then the
    /// invariant culture; a value that still does not convert gives the default, never an exception.
    /// </summary>
    public static class Fields
    {
        private static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value;
        }

        private static string Trimmed(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture)?.Trim() ?? "";
        }

        public static string ToText(this object value, string def = "")
        {
            if (IsEmpty(value)) return def;
            var s = Convert.ToString(value, CultureInfo.CurrentCulture);
            return s ?? def;
        }

        public static double ToDouble(this object value, double def = 0)
        {
            if (IsEmpty(value)) return def;
            if (value is double d) return d;
            if (value is bool b) return b ? 1 : 0;
            if (value is IConvertible && !(value is string) && !(value is DateTime))
            {
                try { return Convert.ToDouble(value, CultureInfo.InvariantCulture); }
                catch { return def; }
            }
            var s = Trimmed(value);
            if (s.Length == 0) return def;
            if (double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var r)) return r;
            if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out r)) return r;
            return def;
        }

        /// <summary>
        /// Rounds half away from zero to the given number of decimals (a negative count is 0).
        /// </summary>
        public static double ToDoubleRound(this object value, int decimals)
        {
            return Math.Round(value.ToDouble(), Math.Max(0, Math.Min(15, decimals)), MidpointRounding.AwayFromZero);
        }

        public static decimal ToDecimal(this object value, decimal def = 0)
        {
            if (IsEmpty(value)) return def;
            if (value is decimal m) return m;
            if (value is bool b) return b ? 1 : 0;
            if (value is IConvertible && !(value is string) && !(value is DateTime))
            {
                try { return Convert.ToDecimal(value, CultureInfo.InvariantCulture); }
                catch { return def; }
            }
            var s = Trimmed(value);
            if (s.Length == 0) return def;
            if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var r)) return r;
            if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out r)) return r;
            return def;
        }

        /// <summary>
        /// Fractions are truncated toward zero (2.9 gives 2), as the conversion of a number typed
        /// with decimals into a whole-number field.
        /// </summary>
        public static int ToInt(this object value, int def = 0)
        {
            if (IsEmpty(value)) return def;
            if (value is int i) return i;
            if (value is Enum) return Convert.ToInt32(value);
            var s = value as string;
            if (s != null && int.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var r)) return r;
            var d = value.ToDouble(double.NaN);
            if (double.IsNaN(d) || d > int.MaxValue || d < int.MinValue) return def;
            return (int)d;
        }

        public static long ToLong(this object value, long def = 0)
        {
            if (IsEmpty(value)) return def;
            if (value is long l) return l;
            if (value is int i) return i;
            var s = value as string;
            if (s != null && long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var r)) return r;
            if (value is decimal m) return m > long.MaxValue || m < long.MinValue ? def : (long)m;
            var d = value.ToDouble(double.NaN);
            if (double.IsNaN(d) || d >= long.MaxValue || d <= long.MinValue) return def;
            return (long)d;
        }

        public static ulong ToULong(this object value, ulong def = 0)
        {
            if (IsEmpty(value)) return def;
            if (value is ulong u) return u;
            var s = value as string;
            if (s != null && ulong.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var r)) return r;
            var l = value.ToLong(-1);
            return l < 0 ? def : (ulong)l;
        }

        /// <summary>
        /// true/false text in any case, "1"/"0", "yes"/"no", "x", "y", "c" (có) and numbers (non-zero is
        /// true). Anything else gives the default.
        /// </summary>
        public static bool ToBool(this object value, bool def = false)
        {
            if (IsEmpty(value)) return def;
            if (value is bool b) return b;
            if (value is string || value is char)
            {
                var s = Trimmed(value).ToLowerInvariant();
                switch (s)
                {
                    case "": return def;
                    case "true": case "yes": case "y": case "x": case "c": case "on": case "checked": return true;
                    case "false": case "no": case "n": case "k": case "off": case "unchecked": return false;
                }
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var n)) return n != 0;
                return def;
            }
            if (value is IConvertible)
            {
                try { return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0; }
                catch { return def; }
            }
            return def;
        }

        /// <summary>
        /// DateTime.MinValue when the value is empty or is not a date.
        /// </summary>
        public static DateTime ToDateTime(this object value)
        {
            return value.ToDateTime(DateTime.MinValue);
        }

        public static DateTime ToDateTime(this object value, DateTime def)
        {
            if (IsEmpty(value)) return def;
            if (value is DateTime dt) return dt;
            if (value is DateTimeOffset dto) return dto.LocalDateTime;
            var s = Trimmed(value);
            if (s.Length == 0) return def;
            if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out var r)) return r;
            string[] formats = { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy H:m:s", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss" };
            if (DateTime.TryParseExact(s, formats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out r)) return r;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out r)) return r;
            return def;
        }

        #region DataRow
        private static object Cell(DataRow row, string col)
        {
            if (row == null || string.IsNullOrEmpty(col) || row.Table == null || !row.Table.Columns.Contains(col)) return null;
            if (row.RowState == DataRowState.Deleted) return null;
            return row[col];
        }

        /// <summary>
        /// A null row, a deleted row or a missing column gives the default, like an empty cell.
        /// </summary>
        public static string ToRowText(this DataRow row, string col, string def = "")
        {
            return Cell(row, col).ToText(def);
        }

        public static double ToRowDouble(this DataRow row, string col, double def = 0)
        {
            return Cell(row, col).ToDouble(def);
        }

        public static int ToRowInt(this DataRow row, string col, int def = 0)
        {
            return Cell(row, col).ToInt(def);
        }

        public static long ToRowLong(this DataRow row, string col, long def = 0)
        {
            return Cell(row, col).ToLong(def);
        }

        public static bool ToRowBool(this DataRow row, string col, bool def = false)
        {
            return Cell(row, col).ToBool(def);
        }

        public static DateTime ToRowDate(this DataRow row, string col)
        {
            return Cell(row, col).ToDateTime();
        }

        /// <summary>
        /// Writes the value when the row has the column; null is stored as DBNull. A missing column
        /// or a value the column rejects leaves the row unchanged.
        /// </summary>
        public static void SetValue(DataRow row, string col, object value)
        {
            if (row == null || string.IsNullOrEmpty(col) || !row.Table.Columns.Contains(col)) return;
            try
            {
                row[col] = value ?? DBNull.Value;
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("SetValue {0}: {1}", col, ex.Message);
            }
        }

        /// <summary>
        /// SetValue with the value converted to T first (for string: ToText, so null gives "").
        /// A value that does not convert is stored as DBNull.
        /// </summary>
        public static void SetValue<T>(DataRow row, string col, object value)
        {
            object converted;
            if (typeof(T) == typeof(string)) converted = value.ToText();
            else if (IsEmpty(value) || value is T) converted = value;
            else
            {
                try { converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.CurrentCulture); }
                catch (Exception) { converted = null; }
            }
            SetValue(row, col, converted);
        }
        #endregion

        #region Dictionary (JSON objects)
        private static object Item(IDictionary<string, object> dic, string key)
        {
            if (dic == null || key == null) return null;
            return dic.TryGetValue(key, out var v) ? v : null;
        }

        public static string GetText(IDictionary<string, object> dic, string key)
        {
            return Item(dic, key).ToText();
        }

        public static bool GetBool(IDictionary<string, object> dic, string key)
        {
            return Item(dic, key).ToBool();
        }

        public static int GetInteger(IDictionary<string, object> dic, string key)
        {
            return Item(dic, key).ToInt();
        }

        public static DateTime GetDateTime(IDictionary<string, object> dic, string key)
        {
            return Item(dic, key).ToDateTime();
        }
        #endregion

        #region Kích thước (mm) sang số lượng mét
        /// <summary>
        /// Length in millimetres times piece count, as metres rounded to 3 places (as NumUtils.Round3) (2500 x 4 = 10).
        /// </summary>
        public static double GetSoLuongM(double doDai, double soLuongCW = 1)
        {
            return Math.Round(doDai / 1000 * soLuongCW, 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Millimetre area to square metres (600 x 400 x 5 = 1.2).
        /// </summary>
        public static double GetSoLuongM2(double doDai, double doRong, double soLuongCW)
        {
            return Math.Round(doDai * doRong * soLuongCW / Math.Pow(10, 6), 3, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Millimetre volume to cubic metres (600 x 400 x 20 x 1 = 0.0048).
        /// </summary>
        public static double GetSoLuongM3(double doDai, double doRong, double doDay, double soLuongCW = 1)
        {
            return Math.Round(doDai * doRong * doDay / Math.Pow(10, 9) * soLuongCW, 3, MidpointRounding.AwayFromZero);
        }
        #endregion
    }
}
