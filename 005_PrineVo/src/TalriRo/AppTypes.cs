using System;
using System.Linq;
using NLog;

namespace TalriRo
{
    /// <summary>
    /// The line of business this installation runs (setting "SoftType" of the settings file, chosen
    /// on first start): SALES, BILL, KHO, HOTEL, LOGIS or KARA, always upper case. The licence
    /// server, the update server and the help links are keyed by it.
    /// </summary>
    public static class AppTypes
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public const string Sales = "SALES";
        public const string Bill = "BILL";
        public const string Kho = "KHO";
        public const string Hotel = "HOTEL";
        public const string Logis = "LOGIS";
        public const string Kara = "KARA";

        private static readonly string[] Known = { Sales, Bill, Kho, Hotel, Logis, Kara };

        /// <summary>
        /// True for a name of the known types, in any case.
        /// </summary>
        public static bool IsValid(string softType)
        {
            if (string.IsNullOrWhiteSpace(softType)) return false;
            var t = softType.Trim().ToUpperInvariant();
            return Known.Contains(t);
        }

        /// <summary>
        /// Read from the settings file on each call, so a choice saved by the first-start screen
        /// applies at once. No or an unknown setting gives SALES.
        /// </summary>
        public static string Type
        {
            get
            {
                string value = null;
                try
                {
                    value = XmlHelper.GetSettingValue("SoftType");
                }
                catch (Exception ex)
                {
                    log.Warn("SoftType: {0}", ex.Message);
                }
                return IsValid(value) ? value.Trim().ToUpperInvariant() : Sales;
            }
        }

        /// <summary>
        /// All the known types belong to the point-of-sale line that this program serves.
        /// </summary>
        public static bool IsPos => Known.Contains(Type);
        public static bool IsHotel => Type == Hotel;
        public static bool IsLogis => Type == Logis;
        public static bool IsKara => Type == Kara;

        /// <summary>
        /// Version of the program's assembly, e.g. "2026.4.11.52".
        /// </summary>
        public static string Version
        {
            get
            {
                var v = typeof(AppTypes).Assembly.GetName().Version;
                return v == null ? "" : v.ToString();
            }
        }

        /// <summary>
        /// Type and version together, e.g. "SALES_2026.4.11.52": the marker written after the
        /// database scripts or reports of a version were applied, so they run once per type and
        /// version.
        /// </summary>
        public static string AppTypeVersion => Type + "_" + Version;

        public static string AppTitle
        {
            get
            {
                switch (Type)
                {
                    case Bill: return "Phần mềm quản lý nhà hàng - cafe";
                    case Kho: return "Phần mềm quản lý kho";
                    case Hotel: return "Phần mềm quản lý khách sạn";
                    case Logis: return "Phần mềm quản lý vận tải";
                    case Kara: return "Phần mềm quản lý karaoke";
                    default: return "Phần mềm quản lý bán hàng";
                }
            }
        }

        public static string AppFullTitle => AppTitle + " - phiên bản " + Version;
    }
}
