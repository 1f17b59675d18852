using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace PrineVo {

    /// <summary>
    /// Every rounding helper here goes through IsVnd, which reads ThamSoHeThong.DongTienNguyenTe on
    /// each call. A currency change therefore applies on the next call, except inside a
    /// RoundingScope, which checks it only once when created.
    /// </summary>
    public static class MoneyFormat {
        public const string DefaultFormat = "#,##0";

        // Chỉ làm tròn khi đồng tiền hạch toán là VND.
        public static bool IsVnd {
            get { return string.Equals(ThamSoHeThong.DongTienNguyenTe, "VND", StringComparison.OrdinalIgnoreCase); }
        }

        // Các cột tiền VND - không bao giờ có phần lẻ
        static readonly HashSet<string> Fields = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "TienHang", "TienCK", "TienCK2", "TienThue", "GiaBan", "DonGia", "TienVAT",
            "ChiPhi", "ThanhTienGC", "ThanhTienDV", "ThanhTienCP", "TienKhachDua",
            "TongTienPhaiTra", "TongTien", "NoCu", "Gia", "Gia1", "GiaVon", "GiaMua",
            "DonGiaCP", "DonGiaDV", "DonGiaGC", "ThanhTien", "ThanhTienN", "ThanhTienX",
            "Gia2", "Gia3", "Gia4", "Gia5", "GiaVonN", "GiaVonX", "GiaNhap", "SoTienTon", "TienDK"
        };

        // Chỉ nhận các cột khớp bộ tên trên, không nhận theo mẫu tên như Thanh/Tien.
        // Tiền trên lưới/form thường đặt sau một tiền tố (txt/lbl/lnb/num),
        // nên cần cắt tiền tố trước khi khớp với bộ cột tiền.
        static readonly string[] ControlPrefixes = new string[] { "txt", "lbl", "lnb", "num" };

        /// <summary>Tên cột/control là cột tiền.</summary>
        public static bool IsMoneyField(string name) {
            if (string.IsNullOrEmpty(name)) return false;
            // An exact column name is tried first. Then each control prefix is tried, e.g.
            // "txtTienHang" or "LBLTongTien". A bare "txt" never matches, and "txtTienHangX" does
            // not either, because the rest must be a whole listed name.
            if (Fields.Contains(name)) return true;
            foreach (string prefix in ControlPrefixes) {
                if (name.Length > prefix.Length
                    && name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                    && Fields.Contains(name.Substring(prefix.Length))) return true;
            }
            return false;
        }

        /// <summary>Cột tiền không có phần lẻ khi đồng tiền là VND.</summary>
        public static bool IsZeroDecimal(string name) {
            return IsMoneyField(name) && IsVnd;
        }

        /// <summary>Không có phần lẻ khi một trong hai cột là cột tiền và đồng tiền là VND.</summary>
        public static bool IsZeroDecimal(string name, string otherName) {
            // Either name is enough, so a control paired with a money column gets no decimals even
            // if its own name is not listed.
            return (IsMoneyField(name) || IsMoneyField(otherName)) && IsVnd;
        }

        /// <summary>Chọn format hiển thị.</summary>
        public static string Resolve(string name, string format) {
            return IsZeroDecimal(name) ? ToZeroDecimal(format) : format;
        }

        // Đổi format số sang 0 chữ số thập phân / bỏ phần sau dấu '.'
        public static string ToZeroDecimal(string format) {
            if (string.IsNullOrWhiteSpace(format)) return DefaultFormat;

            // Format có dạng "{0:#,##0.00}"
            int start = format.IndexOf("{0:", StringComparison.Ordinal);
            if (start >= 0) {
                int end = format.IndexOf('}', start);
                if (end < 0) return format;

                // The inner mask goes through the same rules. An empty mask such as "{0:}" turns
                // into DefaultFormat.
                string mask = ToZeroDecimal(format.Substring(start + 3, end - start - 3));
                return format.Substring(0, start + 3) + mask + format.Substring(end);
            }

            // Placeholder {0} không có format số
            if (format.IndexOf("{0}", StringComparison.Ordinal) >= 0) return format.Replace("{0}", "{0:#,##0}");
            // "N2", "F3", "C2" and "P1" keep their letter, including its case, and get precision
            // 0. Any other standard letter, e.g. "G" or "D2", is replaced by DefaultFormat.
            if (IsStandardFormat(format)) return (char.ToUpperInvariant(format[0]) == 'N' || char.ToUpperInvariant(format[0]) == 'F' || char.ToUpperInvariant(format[0]) == 'C' || char.ToUpperInvariant(format[0]) == 'P') ? format[0] + "0" : DefaultFormat;

            return StripDecimalPart(format);
        }

        /// <summary>Làm tròn số đến số nguyên theo MidpointRounding.AwayFromZero.
        /// MidpointRounding mặc định là ToEven (banker's rounding) nên không dùng mặc định ở đây.</summary>
        public static double Round(double value) {
            // 2.5 becomes 3 and -2.5 becomes -3, where the default would give 2 and -2.
            return Math.Round(value, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>Làm tròn decimal đến số nguyên, như trên.</summary>
        public static decimal Round(decimal value) {
            return Math.Round(value, 0, MidpointRounding.AwayFromZero);
        }

        // Làm tròn giá trị, giữ kiểu cũ; giá trị khác kiểu số thì trả về nguyên.
        public static object RoundValue(object value) {
            if (value is decimal) return Round((decimal)value);
            if (value is double) return Round((double)value);
            // A float goes through double and back to float, so the boxed type stays the caller's.
            // This matters because RoundTables compares with Equals, and a boxed double never
            // equals a boxed float.
            if (value is float) return (float)Round((double)(float)value);
            return value;
        }

        /// <summary>Làm tròn toàn bộ cột tiền của nhiều DataTable.
        /// Trả về số ô đã làm tròn.</summary>
        public static int RoundTables(params DataTable[] tables) {
            // Nothing is touched when the currency is not VND. Null tables, and null entries
            // inside the array, are skipped.
            if (!IsVnd || tables == null) return 0;

            int count = 0;
            foreach (DataTable dt in tables) {
                if (dt == null) continue;

                List<DataColumn> columns = MoneyColumns(dt);
                if (columns.Count == 0) continue;

                foreach (DataRow row in dt.Rows) {
                    // Deleted/Detached rows trả lỗi khi đọc, gặp thì bỏ qua
                    if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) continue;

                    foreach (DataColumn col in columns) {
                        object value = row[col];
                        if (value == null || value == DBNull.Value) continue;

                        object rounded = RoundValue(value);
                        // Only cells whose value actually changes are written and counted. A table
                        // that is already whole returns 0.
                        if (!rounded.Equals(value)) {
                            row[col] = rounded;
                            count++;
                        }
                    }
                }
            }
            return count;
        }

        /// <summary>Làm tròn các bảng và tự làm tròn mọi giá trị ghi vào cột tiền
        /// cho đến khi Dispose.</summary>
        public static IDisposable RoundingScope(params DataTable[] tables) {
            return new MoneyRoundingScope(tables);
        }

        /// <summary>Handler ColumnChanging: gán lại ProposedValue = giá trị đã làm tròn
        /// cho cột tiền có kiểu số.</summary>
        public static void RoundOnColumnChanging(object sender, DataColumnChangeEventArgs e) {
            object value = e.ProposedValue;
            if (value == null || value == DBNull.Value || e.Column == null) return;
            if (!(value is double) && !(value is decimal) && !(value is float)) return;
            if (!IsZeroDecimal(e.Column.ColumnName)) return;

            // The replaced ProposedValue is what gets stored, so the column never holds a
            // fractional value while the handler is attached.
            e.ProposedValue = RoundValue(value);
        }

        static List<DataColumn> MoneyColumns(DataTable dt) {
            List<DataColumn> columns = new List<DataColumn>();
            foreach (DataColumn col in dt.Columns) {
                // Read-only and expression columns would throw on write. Non-numeric types cannot
                // be rounded. All of these are left out.
                if (col.ReadOnly) continue;
                if (!string.IsNullOrEmpty(col.Expression)) continue;               // cột tính toán: bỏ qua
                if (!IsMoneyField(col.ColumnName)) continue;
                if (col.DataType != typeof(double) && col.DataType != typeof(decimal) && col.DataType != typeof(float)) continue;
                columns.Add(col);
            }
            return columns;
        }

        /// <summary>Làm tròn các bảng và gắn handler ColumnChanging; Dispose thì gỡ handler.</summary>
        sealed class MoneyRoundingScope : IDisposable {
            readonly List<DataTable> tables = new List<DataTable>();

            public MoneyRoundingScope(DataTable[] source) {
                // When not VND, no handler is attached and Dispose has nothing to undo.
                if (!IsVnd || source == null) return;

                foreach (DataTable dt in source) {
                    // Duplicate tables are skipped, so each table gets the handler once and loses
                    // it once in Dispose.
                    if (dt == null || tables.Contains(dt)) continue;

                    // Existing values are rounded before the handler is attached, so these writes
                    // do not also go through RoundOnColumnChanging.
                    RoundTables(dt);
                    dt.ColumnChanging += RoundOnColumnChanging;
                    tables.Add(dt);
                }
            }

            public void Dispose() {
                foreach (DataTable dt in tables) {
                    dt.ColumnChanging -= RoundOnColumnChanging;
                }
                tables.Clear();
            }
        }

        static bool IsStandardFormat(string format) {
            // Accepts one letter followed by at most two digits, e.g. "N", "N2" or "C10".
            if (format.Length > 3 || !char.IsLetter(format[0])) return false;
            for (int i = 1; i < format.Length; i++) if (!char.IsDigit(format[i])) return false;
            return true;
        }

        /// <summary>
        /// Removes a decimal point and the 0/# digits right after it. Quoted text and backslash
        /// escapes are copied as is. "#,##0.00;(#,##0.00)' kg'" becomes "#,##0;(#,##0)' kg'".
        /// </summary>
        static string StripDecimalPart(string format) {
            StringBuilder sb = new StringBuilder(format.Length);
            char quote = '\0';
            for (int i = 0; i < format.Length; i++) {
                char c = format[i];
                if (quote != '\0') {
                    sb.Append(c);
                    if (c == quote) quote = '\0';
                    continue;
                }
                if (c == '\\' && i + 1 < format.Length) { sb.Append(c).Append(format[i + 1]); i++; continue; }
                if (c == '\'' || c == '"') { quote = c; sb.Append(c); continue; }
                if (c == '.') {
                    while (i + 1 < format.Length && (format[i + 1] == '0' || format[i + 1] == '#')) {
                        i++;
                    }
                    continue;
                }
                sb.Append(c);
            }
            string result = sb.ToString();
            // A format that was only decimals, e.g. ".00", leaves nothing, so DefaultFormat is
            // used.
            return string.IsNullOrWhiteSpace(result) ? DefaultFormat : result;
        }
    }

}
