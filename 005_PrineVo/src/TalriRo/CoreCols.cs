using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo
{
    public static class CoreCols
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Delegates to StringUtils.IsEqual, so its casing and null rules apply; Cols.MaKH.Is(name)
        /// asks whether name is that column.
        /// </summary>
        public static bool Is(this string col, string toCheck)
        {
            return StringUtils.IsEqual(col, toCheck);
        }

        /// <summary>
        /// Passing true to Find makes it search nested containers as well, and only the first match
        /// gets the text. When the form is null or no control matches, nothing happens, so a
        /// misspelt name produces no error.
        /// </summary>
        public static void SetControlText(this Form form, string control, string text)
        {
            if (form == null) return;
            var ctrl = form.Controls.Find(control, true).FirstOrDefault();
            if (ctrl != null)
            {
                ctrl.Text = text;
            }
        }

        #region cho g
        /// <summary>
        /// These only forward the column; the overload without a row leaves row choice to
        /// AdaGrid.SetValue(col, value).
        /// </summary>
        public static void SetValue(this string col, AdaGrid g, object value)
        {
            g.SetValue(col, value);
        }
        public static void SetValue(this string col, int row, AdaGrid g, object value)
        {
            g.SetValue(row, col, value);
        }

        /// <summary>
        /// Returns true only for a non-null row whose table has this column; any exception during
        /// the lookup is caught and reported as false.
        /// </summary>
        public static bool Exists(this string col, DataRow row)
        {
            try
            {
                return row != null && row.Table.Columns.Contains(col);
            }
            catch
            {
                return false;
            }
        }
        public static void SetValue(this string col, DataRow row, object value)
        {
            // The checks run left to right and stop at the first true one, so nothing is written
            // for a null row, an absent column or an empty name.
            if (row == null || !row.Table.Columns.Contains(col) || string.IsNullOrEmpty(col)) return;
            try
            {
                // The assignment can still throw, for example when value does not fit the column's
                // DataType or the column is read-only. Such errors are logged and swallowed, so
                // the caller gets no signal that the row is unchanged.
                row[col] = value;
            }
            catch (Exception ex)
            {
                log.Error("SetValue {0}", ex.Message, ex);
            }

        }

        /// <summary>
        /// A missing key and a null stored value both give an empty string; otherwise the result is
        /// the value's ToString(), so {MaKH: 15} gives "15".
        /// </summary>
        public static string GetMapString(this string col, Dictionary<string, object> g)
        {
            g.TryGetValue(col, out var value);
            return value == null ? string.Empty : value.ToString();
        }
        /// <summary>
        /// Passes an empty string as the default argument to GetValueString; AdaGrid decides when
        /// that default is used.
        /// </summary>
        public static string GetString(this string col, AdaGrid g)
        {
            return g.GetValueString(col, "");
        }
        public static string GetString(this string col, AdaGrid g, int row)
        {
            return g.GetValueString(row, col, "");
        }
        /// <summary>
        /// The numeric, bool and date getters fetch the raw object and convert it, so null and text
        /// values are handled however the To* converters handle them.
        /// </summary>
        public static double GetDouble(this string col, AdaGrid g)
        {
            return g.GetValue(col).ToDouble();
        }
        public static double GetDouble(this string col, AdaGrid g, int row)
        {
            return g.GetValue(row, col).ToDouble();
        }
        public static int GetInt(this string col, AdaGrid g)
        {
            return g.GetValue(col).ToInt();
        }

        public static int GetInt(this string col, AdaGrid g, int row)
        {
            return g.GetValue(row, col).ToInt();
        }
        public static bool GetBool(this string col, AdaGrid g)
        {
            return g.GetValue(col).ToBool();
        }
        public static bool GetBool(this string col, AdaGrid g, int row)
        {
            return g.GetValue(row, col).ToBool();
        }
        public static long GetLong(this string col, AdaGrid g)
        {
            return g.GetValue(col).ToLong();
        }
        public static DateTime GetDateTime(this string col, AdaGrid g)
        {
            return g.GetValue(col).ToDateTime();
        }
        public static long GetLong(this string col, AdaGrid g, int row)
        {
            return g.GetValue(row, col).ToLong();
        }

        /// <summary>
        /// The IGridData overloads mirror the AdaGrid ones, so code reads the same against either
        /// type; keep both sets in step when adding a getter.
        /// </summary>
        public static void SetValue(this string col, IGridData g, object value)
        {
            g.SetValue(col, value);
        }

        public static void SetValue(this string col, int row, IGridData g, object value)
        {
            g.SetValue(row, col, value);
        }

        public static string GetString(this string col, IGridData g)
        {
            return g.GetValueString(col, "");
        }

        public static string GetString(this string col, IGridData g, int row)
        {
            return g.GetValueString(row, col, "");
        }

        public static double GetDouble(this string col, IGridData g)
        {
            return g.GetValue(col).ToDouble();
        }

        public static double GetDouble(this string col, IGridData g, int row)
        {
            return g.GetValue(row, col).ToDouble();
        }

        public static int GetInt(this string col, IGridData g)
        {
            return g.GetValue(col).ToInt();
        }

        public static int GetInt(this string col, IGridData g, int row)
        {
            return g.GetValue(row, col).ToInt();
        }

        public static bool GetBool(this string col, IGridData g)
        {
            return g.GetValue(col).ToBool();
        }

        public static bool GetBool(this string col, IGridData g, int row)
        {
            return g.GetValue(row, col).ToBool();
        }

        public static long GetLong(this string col, IGridData g)
        {
            return g.GetValue(col).ToLong();
        }

        public static long GetLong(this string col, IGridData g, int row)
        {
            return g.GetValue(row, col).ToLong();
        }

        public static DateTime GetDateTime(this string col, IGridData g)
        {
            return g.GetValue(col).ToDateTime();
        }
        #endregion
        #region cho DataRow

        /// <summary>
        /// Each DataRow read returns a fixed value for a null row ("" or 0) and otherwise hands the
        /// column name to the matching ToRow helper.
        /// </summary>
        public static string GetString(this string col, DataRow row)
        {
            return row == null ? "" : row.ToRowText(col);
        }

        public static double GetDouble(this string col, DataRow row)
        {
            return row == null ? 0 : row.ToRowDouble(col);
        }

        public static long GetLong(this string col, DataRow row)
        {
            return row == null ? 0 : row.ToRowLong(col);
        }

        public static int GetInt(this string col, DataRow row, int def = 0)
        {
            // def reaches only ToRowInt; a null row returns 0, not def, so GetInt(null, -1) still
            // gives 0.
            return row == null ? 0 : row.ToRowInt(col, def);
        }

        /// <summary>The same read called on the row: row.GetInt("Nam").</summary>
        public static int GetInt(this DataRow row, string col)
        {
            // When only the column is passed, C# overload resolution prefers this overload over
            // the one with an optional def, and def stays 0.
            return col.GetInt(row);
        }

        /// <summary>The same reads and write called on the row: row.GetString("MaKH"), row.SetValue("SoLuong", 1).</summary>
        public static string GetString(this DataRow row, string col) => col.GetString(row);
        public static int GetInt(this DataRow row, string col, int def = 0) => col.GetInt(row, def);
        public static double GetDouble(this DataRow row, string col) => col.GetDouble(row);
        public static long GetLong(this DataRow row, string col) => col.GetLong(row);
        /// <summary>
        /// def is forwarded, but the column-first version uses it only when the row is not null.
        /// </summary>
        public static bool GetBool(this DataRow row, string col, bool def = false) => col.GetBool(row, def);
        public static DateTime GetDateTime(this DataRow row, string col) => col.GetDateTime(row);
        public static void SetValue(this DataRow row, string col, object value) => col.SetValue(row, value);

        public static bool GetBool(this string col, DataRow row, bool def = false)
        {
            // A null row short-circuits to false whatever def is; otherwise ToRowBool decides.
            return row != null && row.ToRowBool(col, def);
        }

        public static DateTime GetDateTime(this string col, DataRow row)
        {
            // Unlike the other DataRow reads, this one has no null-row check; the row goes
            // straight to ToRowDate.
            return row.ToRowDate(col);
        }

        public static List<string> GetListString(this string col, DataRow row, string split = ",")
        {
            var val = row == null ? "" : row.ToRowText(col);
            // Splits on the whole split string, not on its separate characters. Empty pieces are
            // dropped before trimming, so whitespace-only pieces survive as empty strings: "a, ,b"
            // gives "a", "", "b".
            return val.Split(new[] { split }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).ToList();
        }

        public static List<string> GetListString(this string val, string split = ",")
        {
            // The same split and trim on a plain string. val must not be null, since Split is
            // called on it directly.
            return val.Split(new[] { split }, StringSplitOptions.RemoveEmptyEntries).Select(item => item.Trim()).ToList();
        }

        #endregion
    }
}
