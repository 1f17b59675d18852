/*
 * Extension and static helpers for strings: validity checks (email, digits, forbidden characters,
 * loose equality), joining DataRow or DataTable column values, formatting that does not throw,
 * Vietnamese accent stripping and code normalization, digit extraction, and JSON conversion
 * through Newtonsoft.Json. The methods do not call each other except Match from
 * CheckImportIsGroup. The only shared state is the static read-only email regex, accent table and
 * special-character list, all built once when the type initializes. ChuanHoaMa and
 * RemoveVietnamese walk the same accent table in the same way, so any change to VietnameseSigns
 * changes both.
 */
using TalriRo;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PrineVo
{
    /// <summary>
    /// Lớp StringUtils cung cấp một số phương thức hữu ích cho cách xử lý chuỗi.
    /// </summary>
    /// <example>
    /// <code>
    /// string title = "Khoá minh học";
    /// 
    /// string titleAfter = title.RemoveVietnamese();
    /// 
    /// Console.WriteLine("RemoveVietnamese >>> " + titleAfter);
    /// </code>
    /// </example>
    public static class StringUtils
    {
        #region IsValidEmail
        private static Regex ValidEmailRegex = CreateValidEmailRegex();

        private static Regex CreateValidEmailRegex()
        {
            string pattern = @"^(?!\.)(""([^""\r\\]|\\[""\r\\])*""|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\.)\.)*)(?<!\.)@[a-z0-9][\w\.-]*[a-z0-9]\.[a-z][a-z\.]*[a-z]$";
            return new Regex(pattern, RegexOptions.IgnoreCase);
        }

        ///<summary>
        /// Kiểm tra chuỗi là một định dạng email hợp lệ (RFC 2822).
        ///</summary>
        ///<param name="emailAddress">Chuỗi email cần kiểm tra.</param>
        ///<returns>TRUE nếu là định dạng email hợp lệ. FALSE nếu không.</returns>
        ///<exception cref="ArgumentNullException">emailAddress là null.</exception>
        public static bool IsValidEmail(this string emailAddress)
        {
            return ValidEmailRegex.IsMatch(emailAddress);
        }
        #endregion

        #region IsNumeric
        /// <summary>
        /// Works on any object through ToString, so the int 42 passes as "42".
        /// </summary>
        public static bool IsNumeric(this object candidate)
        {
            //object reference not set to an instance of an object
            if (candidate == null || string.IsNullOrEmpty(candidate.ToString()))
                return false;

            // Accepts digits with at most one comma and a digit group after it: "12,5" is true,
            // while "12.5", "-3" and "1,2,3" are false.
            return Regex.IsMatch(candidate.ToString(), @"^[\d]+(\,[\d]+)?$");
        }
        #endregion

        #region KiemTraQuyTacNhapMaChuongTrinh
        /// <summary>
        /// Scans the lowered text one character at a time and stops at the first character found in
        /// ThamSoHeThong.QuyTacNhapMa. It puts the original, unlowered character into strMsg and
        /// returns false. strMsg is untouched when the result is true. Empty text gives cnt -1,
        /// skips the loop and returns true, and null text throws.
        /// </summary>
        public static bool KiemTraQuyTacNhapMaChuongTrinh(string strText, ref string strMsg)
        {
            int i = 0;
            string strTextL;
            Int32 cnt;
            cnt = strText.Length - 1;
            strTextL = strText.ToLower();
            while (i <= cnt)
            {
                if (ThamSoHeThong.QuyTacNhapMa.IndexOf(strTextL[i]) != -1)
                {
                    strMsg = "Tồn tại ký tự tiếng việt hoặc khoảng trắng hoặc ký tự đặc biệt: " + Convert.ToString(strText[i]);
                    return false;
                }
                i += 1;
            }
            return true;
        }
        #endregion

        #region IsEqual&IsNullOrEmpty
        /// <summary>
        /// Compares after lowering and trimming both sides, so " Abc" equals "aBC ". A null on
        /// either side, including both, gives false.
        /// </summary>
        public static bool IsEqual(this string first, string second)
        {
            if (first == null || second == null)
                return false;
            return first.ToLower().Trim().Equals(second.ToLower().Trim());
        }
        /// <summary>
        /// True for null, empty or whitespace-only input such as " \t". Because it is an extension
        /// method, it can be called on a null reference.
        /// </summary>
        public static bool IsNullOrEmpty(this string strInput)
        {
            if (String.IsNullOrEmpty(strInput) || String.IsNullOrWhiteSpace(strInput))
            { return true; }
            else return false;
        }
        #endregion

        #region join Array
        public static string join(string col, DataRow[] dr, string desc = "|")
        {
            // Each row's value in column col is turned into text and joined with desc, so rows
            // holding 1, 2 and 3 give "1|2|3". A null array or a missing column throws.
            return string.Join(desc, Array.ConvertAll(dr.ToArray(), i => i[col].ToString()));
        }

        public static string join(string col, DataTable dtb, string desc = "|")
        {
            // DataUtil.Join takes the table first and the column second, the reverse of this
            // method's parameter order.
            return DataUtil.Join(dtb, col, desc);
        }
        public static bool Match(this string str, params string[] arrString)
        {
            if (arrString == null || arrString.Length == 0 || string.IsNullOrEmpty(str))
            {
                return false;
            }

            // Tests whole-string membership, ordinal and case-insensitive: "abc".Match("ABC", "x")
            // is true, but "ab" does not match "abc". A null or empty str gives false.
            return arrString.Contains(str, StringComparer.OrdinalIgnoreCase);
        }
        public static bool Has(this string str, params string[] arrString)
        {
            if (arrString == null || arrString.Length == 0 || string.IsNullOrEmpty(str))
            {
                return false;
            }

            // Tests for a substring, not the whole string: "Invoice".Has("VOI") is true because
            // "invoice" contains "voi". Lowering both sides makes the test case-insensitive.
            var lowerStr = str.ToLower();
            foreach (var v in arrString)
            {
                if (lowerStr.Contains(v.ToLower()))
                    return true;
            }

            return false;
        }
        public static bool CheckImportIsGroup(string sCheck, string sGroup)
        {
            try
            {
                // sCheck is trimmed but the pieces are not, so with "A;B" a check of " b "
                // matches, while with "A; B" the check "b" does not.
                var arr = sGroup.Split(';');
                return sCheck.Trim().Match(arr);
            }
            catch
            {
                // A null sCheck or sGroup throws inside the try and ends here as false.
                return false;
            }
        }
        #endregion

        #region String Format
        public static string Format(this string format, params object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch
            {
                // Any formatting error, such as "{0" or more placeholders than args, returns the
                // pattern unchanged instead of throwing.
                return format;
            }
        }
        public static string FormatCurrency(this double num, string format = "#,##0")
        {
            if (string.IsNullOrEmpty(format))
            {
                // Passing null or "" falls back to ThamSoHeThong.FormatNumThanhTien. Omitting the
                // argument uses "#,##0", so 1234567.8 becomes "1,234,568" under a culture that
                // groups with commas.
                format = ThamSoHeThong.FormatNumThanhTien;
            }
            return Strings.Format(num, format);
        }
        #endregion

        #region Read-only signs
        /// <summary>
        /// Row 0 lists base letters, and each later row i holds accented forms replaced by row 0's
        /// character at i - 1. So row 1 maps to 'a', row 11 "đ" maps to 'd' and row 14 maps to 'Y'.
        /// A new row needs a matching letter at the same position in row 0. Only the precomposed
        /// characters listed here are replaced.
        /// </summary>
        readonly static string[] VietnameseSigns = new string[]
        {
            "aAeEoOuUiIdDyY",

            "áàạảãâấầậẩẫăắằặẳẵ",

            "ÁÀẠẢÃÂẤẦẬẨẪĂẮẰẶẲẴ",

            "éèẹẻẽêếềệểễ",

            "ÉÈẸẺẼÊẾỀỆỂỄ",

            "óòọỏõôốồộổỗơớờợởỡ",

            "ÓÒỌỎÕÔỐỒỘỔỖƠỚỜỢỞỠ",

            "úùụủũưứừựửữ",

            "ÚÙỤỦŨƯỨỪỰỬỮ",

            "íìịỉĩ",

            "ÍÌỊỈĨ",

            "đ",

            "Đ",

            "ýỳỵỷỹ",

            "ÝỲỴỶỸ"
        };
        #endregion

        #region ChuanHoaMa & RemoveSpace
        /// <summary>
        /// Hàm chuẩn hóa mã để truyền vào Procedure
        /// </summary>
        public static string ChuanHoaMa(this string str)
        {
            // Null or empty input gives "", not null.
            if (string.IsNullOrEmpty(str))
                return "";

            StringBuilder sb = new StringBuilder(str);
            //Lọc chữ và dấu
            for (int i = 1; i < VietnameseSigns.Length; i++)
            {
                for (int j = 0; j < VietnameseSigns[i].Length; j++)
                    sb.Replace(VietnameseSigns[i][j], VietnameseSigns[0][i - 1]);
            }
            // After accents are stripped, every character in SpecialChars is removed, including
            // space, tab, CR and LF, so "Mã hàng #01" becomes "Mahang01". Characters outside that
            // list, such as '-', '_', '.' and ',', stay.
            for (int i = 0; i < SpecialChars.Length; i++)
            {
                sb.Replace(SpecialChars[i].ToString(), "");
            }
            return sb.ToString().Trim();
        }
        readonly static string SpecialChars = "~@#$%^&*()+=\\[]{}‘'\";/?| \r\n\t";
     

        /// <summary>
        /// Hàm bỏ khoảng trống trả ra string mới
        /// </summary>
        public static string RemoveSpace(this string str)
        {
            // Only the plain space character is removed throughout. Tabs and line breaks inside
            // the text remain, and Trim strips them only at the ends.
            StringBuilder sb = new StringBuilder(str);
            sb.Replace(" ", "");
            return sb.ToString().Trim();
        }
        #endregion

        #region RemoveVietnamese
        /// <summary>
        /// <code>
        ///string title = "phương dậu số 5 xuống hàng";
        ///
        ///string titleAfter = title.RemoveVietnamese(); // phuong dau so 5 xuong hang
        /// </code>
        /// </summary>
        public static string RemoveVietnamese(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return "";

            // Runs the same accent pass as ChuanHoaMa but keeps spaces, punctuation and leading or
            // trailing whitespace.
            var sb = new StringBuilder(str);
            //Lọc chữ và dấu
            for (int i = 1; i < VietnameseSigns.Length; i++)
            {
                for (int j = 0; j < VietnameseSigns[i].Length; j++)
                    sb.Replace(VietnameseSigns[i][j], VietnameseSigns[0][i - 1]);
            }

            return sb.ToString();
        }
        #endregion

        public static string FirstUpper(this string s)
        {
            if (string.IsNullOrEmpty(s))
                return "";
            // Only the first character is uppercased, so "hÀ nội" gives "HÀ nội".
            return s.Substring(0, 1).ToUpper() + s.Substring(1);
        }
        #region ExtractInt:lấy số trong 1 chuỗi bất kỳ
        public static int ExtractInt(this string num)
        {
            try
            {
                // All digits are gathered in order and everything else is dropped, so "A12-B3"
                // becomes "123" and "-5" becomes "5". The result is passed to Fields.ToInt with 0
                // as its second argument. Null input throws and is caught as 0.
                return (Fields.ToInt((new string(num.ToCharArray().Where(char.IsDigit).ToArray())), 0));
            }
            catch
            {
                return 0;
            }
        }
        #endregion
        #region IsUpper
        public static bool IsUpper(this string number)
        {
            // True when any character is uppercase, not when all are, so "aB" passes both here and
            // in IsLower.
            return number.Any(char.IsUpper);
        }
        #endregion
        #region IsLower
        public static bool IsLower(this string number)
        {
            return number.Any(char.IsLower);
        }
        #endregion

        #region JSON
        public static string Serialize(object data)
        {
            // Null gives an empty string rather than the JSON text null.
            return data == null ? "" : JsonConvert.SerializeObject(data);
        }

        public static T Deserialize<T>(string data)
        {
            if(data == null)
            {
                // Null input returns default(T): null for reference types and zero values for
                // value types.
                return default(T);
            }
            return (T)JsonConvert.DeserializeObject(data, typeof(T));
        }

        public static Dictionary<string, object> ToDictionary(object data)
        {
            if(data == null)
            {
                return new Dictionary<string, object>();
            }
            // The object's ToString output is parsed as JSON, so data must be a JSON object string
            // or something whose ToString yields one. Null gives an empty dictionary instead of
            // throwing.
            var json = data.ToString();
            return JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
        }
        #endregion
    }
}
