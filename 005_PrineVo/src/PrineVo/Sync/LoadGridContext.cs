/*
 * Holds the parameters of one grid load in a map keyed by SQL parameter name, and at construction
 * derives a normalized date range and two common filters from them. The constructor first decides
 * whether date strings are day-first, then parses @TuNgay and @DenNgay, then reads @Huy and @MaKH;
 * after that the accessors only read the map. CacheQueryDefinition and its filters describe how a
 * cached query is filtered and ordered. LoadGridSession holds values shared by key.
 */
using System;
using System.Collections.Generic;
using TalriRo;
using WelteRex;
using NLog;

namespace PrineVo.Sync
{
    public class LoadGridContext
    {
        #region Construction / factory

        public static LoadGridContext FromArgs(params object[] args)
        {
            return new LoadGridContext(args);
        }

        private readonly Dictionary<string, object> param;

        public CacheQueryDefinition CacheQuery { get; private set; }

        /// <summary>
        /// Returns the same instance, so the call can be chained after FromArgs.
        /// </summary>
        public LoadGridContext WithCacheQuery(CacheQueryDefinition definition)
        {
            CacheQuery = definition;
            return this;
        }

        public object RawParam(string key)
        {
            object value;
            // Both "Key" and "@Key" find the same entry here, unlike the other accessors, which
            // use the key exactly as given. DBNull comes back as null.
            param.TryGetValue(key.StartsWith("@") ? key : "@" + key, out value);
            return value == DBNull.Value ? null : value;
        }

        public IEnumerable<KeyValuePair<string, object>> Parameters
        {
            get { return param; }
        }

        private LoadGridContext(params object[] args)
        {
            param = DbExecutor.ToParamMap(args);
            // The day order must be known before either date is parsed, because both dates use the
            // same format list.
            var dayFirstDateFormat = UsesDayFirstDateFormat();
            DateTime parsedFrom;
            DateTime parsedTo;
            var hasFrom = TryGetDateParam("@TuNgay", dayFirstDateFormat, out parsedFrom);
            var hasTo = TryGetDateParam("@DenNgay", dayFirstDateFormat, out parsedTo);
            // The range counts as valid only when both ends parsed and the start day is not after
            // the end day. Times of day are ignored in the comparison.
            HasValidDateRange = hasFrom && hasTo && parsedFrom.Date <= parsedTo.Date;
            // A missing start becomes DateTime.MinValue, so it filters nothing.
            TuNgay = hasFrom ? parsedFrom.Date : DateTime.MinValue;
            // The end is widened to the last tick of its day, so a date D covers all of D; for
            // example, D at noon becomes D plus one day minus one tick. The last possible day maps
            // straight to MaxValue, because adding a day to it would overflow.
            DenNgay = hasTo ? (parsedTo.Date == DateTime.MaxValue.Date ? DateTime.MaxValue : parsedTo.Date.AddDays(1).AddTicks(-1)) : DateTime.MaxValue;
            Huy = GetParam("@Huy").ToBool();
            MaKH = GetParam("@MaKH").ToText();
        }

        #endregion

        #region Date / filter helpers

        /// <summary>
        /// Looks at the first two slash-separated numbers of each string date. A first part above
        /// 12 means day-first, a second part above 12 means month-first, and an ambiguous value
        /// such as 03/04 moves on to the next key. For example, 25/03 gives true and 03/25 gives
        /// false. If nothing decides it, the current culture's short date pattern decides.
        /// </summary>
        private bool UsesDayFirstDateFormat()
        {
            foreach (var key in new[] { "@TuNgay", "@DenNgay" })
            {
                object value;
                if (!param.TryGetValue(key, out value) || value == null || value is DateTime)
                {
                    continue;
                }
                var parts = value.ToString().Split('/');
                int first;
                int second;
                if (parts.Length >= 2 && int.TryParse(parts[0], out first) && int.TryParse(parts[1], out second))
                {
                    if (first > 12) return true;
                    if (second > 12) return false;
                }
            }
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern
                .StartsWith("d", StringComparison.OrdinalIgnoreCase);
        }

        private bool TryGetDateParam(string key, bool dayFirst, out DateTime value)
        {
            value = default(DateTime);
            object raw;
            if (!param.TryGetValue(key, out raw) || raw == null || raw == DBNull.Value)
            {
                return false;
            }
            // A DateTime of MinValue or MaxValue is stored in the out value but treated as not
            // supplied.
            if (raw is DateTime parsed)
            {
                value = parsed;
                return parsed != DateTime.MinValue && parsed != DateTime.MaxValue;
            }
            var text = raw.ToString();
            var formats = dayFirst
                ? new[] { "dd/MM/yyyy", "d/M/yyyy", "yyyy-MM-dd" }
                : new[] { "MM/dd/yyyy", "M/d/yyyy", "yyyy-MM-dd" };
            // Exact formats are tried with the invariant culture first; a culture-aware parse is
            // tried only if none of them fits.
            return DateTime.TryParseExact(text, formats, System.Globalization.CultureInfo.InvariantCulture,
                       System.Globalization.DateTimeStyles.AllowWhiteSpaces, out value)
                   || DateTime.TryParse(text, System.Globalization.CultureInfo.CurrentCulture,
                       System.Globalization.DateTimeStyles.None, out value);
        }

        public DateTime TuNgay { get; private set; }

        public DateTime DenNgay { get; private set; }

        public bool HasValidDateRange { get; private set; }

        public bool Huy { get; private set; }

        public string MaKH { get; private set; }

        /// <summary>
        /// Uses the key exactly as given. A missing or null value gives an empty string, and DBNull
        /// also gives an empty string through its ToString.
        /// </summary>
        private string GetParam(string key)
        {
            object v;
            param.TryGetValue(key, out v);
            return v == null ? "" : v.ToString();
        }

        #endregion

        #region Parameter accessors (convenience inside overrides)

        public bool HasParam(string key)
        {
            return param.ContainsKey(key);
        }

        /// <summary>
        /// Returns default(T) when the key is missing, null, DBNull or not convertible, because
        /// every exception is swallowed. Nullable targets convert to their underlying type. Enums
        /// accept a name, matched ignoring case, or a number. For example, a stored "7" read as
        /// int? gives 7.
        /// </summary>
        public T Param<T>(string key)
        {
            try
            {
                object v;
                param.TryGetValue(key, out v);
                if (v == null || v == DBNull.Value) return default(T);

                T result;
                if (v is T) return (T)v;
                var targetType = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (targetType.IsEnum)
                {
                    var enumText = v as string;
                    if (enumText != null)
                    {
                        return (T)Enum.Parse(targetType, enumText, ignoreCase: true);
                    }
                    var enumValue = Enum.ToObject(targetType, Convert.ChangeType(v, Enum.GetUnderlyingType(targetType), System.Globalization.CultureInfo.InvariantCulture));
                    return (T)enumValue;
                }
                result = (T)Convert.ChangeType(v, targetType, System.Globalization.CultureInfo.InvariantCulture);
                return result;
            }
            catch
            {
                return default(T);
            }
        }

        public string Param(string key)
        {
            return GetParam(key);
        }

        /// <summary>
        /// Empty, missing and non-numeric values all give 0.
        /// </summary>
        public int IntParam(string key)
        {
            try
            {
                return int.Parse(GetParam(key));
            }
            catch
            {
                return 0;
            }
        }

        #endregion
    }

    public sealed class CacheFilterDefinition
    {
        public string ParameterName { get; set; }
        public string FieldName { get; set; }
        public CacheFilterOperator Operator { get; set; }
        public bool IsConstant { get; set; }
        public object ConstantValue { get; set; }
    }

    public sealed class CacheQueryDefinition
    {
        public List<CacheFilterDefinition> Filters { get; } = new List<CacheFilterDefinition>();
        /// <summary>
        /// Parameter names here are compared ignoring case.
        /// </summary>
        public HashSet<string> IgnoredParameters { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public string OrderByField { get; set; }
        public bool OrderDescending { get; set; }
    }

    public sealed class LoadGridSession
    {
        readonly System.Collections.Concurrent.ConcurrentDictionary<string, object> items =
            new System.Collections.Concurrent.ConcurrentDictionary<string, object>();

        public T GetOrAdd<T>(string key, Func<T> valueFactory)
        {
            // If the key already holds a value of another type, the cast throws. Under contention,
            // ConcurrentDictionary may call the factory more than once and keep only one result.
            return (T)items.GetOrAdd(key, _ => valueFactory());
        }
    }
}
