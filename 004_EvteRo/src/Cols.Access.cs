// The Cols.X(col, target) call forms of the CoreCols extensions (Cols.GetString(Cols.Code, row),
// Cols.SetValue(Cols.HanDung, g, value)): one-line forwarders to TalriRo.CoreCols, used by
// BanHang, Lookup, LotDate and Pos_VanChuyen. Cols.Code.GetString(row) keeps binding to
// CoreCols itself.
using System;
using System.Data;
using PrineVo;
using TalriRo;

namespace EvteRo
{
    public static partial class Cols
    {
        /// <summary>
        /// Each member passes its arguments unchanged to the CoreCols method of the same name, in
        /// the same order. A missing column, a null row or a DBNull cell therefore behaves exactly
        /// as it does in CoreCols. Putting the column first lets call sites read
        /// Cols.GetString(Cols.Code, row).
        /// </summary>
        public static bool Is(string col, string toCheck) => CoreCols.Is(col, toCheck);

        public static bool Exists(string col, DataRow row) => CoreCols.Exists(col, row);

        public static void SetValue(string col, DataRow row, object value) => CoreCols.SetValue(col, row, value);

        public static void SetValue(string col, AdaGrid g, object value) => CoreCols.SetValue(col, g, value);

        /// <summary>
        /// The setter takes the row index before the grid (col, row, g, value), while the getters
        /// take it after (col, g, row). Both orders follow CoreCols, so a swapped call will not
        /// compile rather than read the wrong cell.
        /// </summary>
        public static void SetValue(string col, int row, AdaGrid g, object value) => CoreCols.SetValue(col, row, g, value);

        public static void SetValue(string col, IGridData g, object value) => CoreCols.SetValue(col, g, value);

        public static string GetString(string col, DataRow row) => CoreCols.GetString(col, row);

        public static string GetString(string col, AdaGrid g) => CoreCols.GetString(col, g);

        public static string GetString(string col, AdaGrid g, int row) => CoreCols.GetString(col, g, row);

        public static string GetString(string col, IGridData g) => CoreCols.GetString(col, g);

        public static double GetDouble(string col, DataRow row) => CoreCols.GetDouble(col, row);

        public static double GetDouble(string col, AdaGrid g) => CoreCols.GetDouble(col, g);

        public static double GetDouble(string col, AdaGrid g, int row) => CoreCols.GetDouble(col, g, row);

        public static double GetDouble(string col, IGridData g) => CoreCols.GetDouble(col, g);

        /// <summary>
        /// The default is forwarded as given, so a caller that omits it gets 0 for whatever
        /// CoreCols treats as having no integer value.
        /// </summary>
        public static int GetInt(string col, DataRow row, int def = 0) => CoreCols.GetInt(col, row, def);

        public static int GetInt(string col, AdaGrid g) => CoreCols.GetInt(col, g);

        public static int GetInt(string col, IGridData g) => CoreCols.GetInt(col, g);

        public static long GetLong(string col, DataRow row) => CoreCols.GetLong(col, row);

        public static long GetLong(string col, AdaGrid g) => CoreCols.GetLong(col, g);

        /// <summary>
        /// As with GetInt, the default (false when omitted) is passed straight to CoreCols.
        /// </summary>
        public static bool GetBool(string col, DataRow row, bool def = false) => CoreCols.GetBool(col, row, def);

        public static bool GetBool(string col, AdaGrid g) => CoreCols.GetBool(col, g);

        public static DateTime GetDateTime(string col, DataRow row) => CoreCols.GetDateTime(col, row);
    }
}
