/*
 * Keeps a cached list of online printer names read through WMI, and loads and saves the chosen
 * main and retail printers, copy counts and a close-after-print flag as XML in the working
 * directory. Loading reads the first row of xmlMayIn.xml when it exists, otherwise
 * xmlDefaultPrinter.xml, on top of fixed defaults. Each save method first loads the current
 * setting, overwrites only its own fields and hands the whole setting to SaveAllPrinter.
 * SaveAllPrinter writes the default file and deletes xmlMayIn.xml, so later loads read what was
 * just saved. Printer checks compare against the installed printer names.
 */
using TalriRo;
using static TalriRo.Utils;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading.Tasks;

namespace PrineVo
{
    public class PrinterSetting
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards printerCacheTask and printerCacheExpiresUtc, which are read and replaced
        /// together.
        /// </summary>
        private static readonly object printerCacheSync = new object();
        private static readonly TimeSpan printerCacheLifetime = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Shared by every caller, so calls made while a load is running or still fresh get the
        /// same task and the same array.
        /// </summary>
        private static Task<string[]> printerCacheTask;
        private static DateTime printerCacheExpiresUtc = DateTime.MinValue;
        /// <summary>
        /// Both paths are fixed once, when the type is first used, from the working directory at
        /// that moment.
        /// </summary>
        private static string defaultPrintSettingFile = Path.Combine(Directory.GetCurrentDirectory(), "xmlDefaultPrinter.xml");
        private static string posPrintSettingFile = Path.Combine(Directory.GetCurrentDirectory(), "xmlMayIn.xml");
        /// <summary>
        /// Looks only at the main printer; the retail printer is ignored.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(MayIn);
        public string MayIn { get; set; }
        public string MayInBanLe { get; set; }
        public int SoLanIn { get; set; }
        public int SoLanInBanLe { get; set; }
        public bool ClosePrint { get; set; }
        public bool IsValid() => !string.IsNullOrEmpty(MayIn) && IsPrinterValid(MayIn);
        public bool IsValidBanLe() => !string.IsNullOrEmpty(MayInBanLe) && IsPrinterValid(MayInBanLe);
        public static ArrayList GetListPrinter()
        {
            // Blocks the calling thread until the shared load task completes.
            string[] printerNames = GetListPrinterAsync().GetAwaiter().GetResult();
            return new ArrayList(printerNames);
        }

        public static Task<string[]> GetListPrinterAsync(bool forceRefresh = false)
        {
            lock (printerCacheSync)
            {
                // A new load starts only if none exists, or the cache has expired or a refresh is
                // forced and the previous load has finished. A forced refresh during a running
                // load returns the running task. Example: a load started at t=0 is reused at t=10;
                // at t=40, once finished, a new one starts.
                bool cacheExpired = forceRefresh || DateTime.UtcNow >= printerCacheExpiresUtc;
                if (printerCacheTask == null || cacheExpired && printerCacheTask.IsCompleted)
                {
                    printerCacheTask = Task.Run(LoadPrinterNames);
                    // Expiry counts from when the load starts, not from when it finishes.
                    printerCacheExpiresUtc = DateTime.UtcNow.Add(printerCacheLifetime);
                }
                return printerCacheTask;
            }
        }

        private static string[] LoadPrinterNames()
        {
            var printerNames = new List<string>();
            try
            {
                // The same five-second limit applies to connecting and to enumerating.
                TimeSpan queryTimeout = TimeSpan.FromSeconds(5);
                var connectionOptions = new ConnectionOptions { Timeout = queryTimeout };
                var scope = new ManagementScope(ManagementPath.DefaultPath, connectionOptions);
                scope.Connect();

                var query = new SelectQuery("SELECT Name, WorkOffline FROM Win32_Printer");
                var enumerationOptions = new EnumerationOptions
                {
                    ReturnImmediately = false,
                    Timeout = queryTimeout
                };
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query, enumerationOptions))
                using (ManagementObjectCollection printers = searcher.Get())
                {
                    foreach (ManagementObject printer in printers)
                    {
                        // Each WMI object is disposed as soon as its two properties are read.
                        using (printer)
                        {
                            string printerName = Convert.ToString(printer.GetPropertyValue("Name"));
                            // Offline printers and empty names are left out.
                            if (!Convert.ToBoolean(printer.GetPropertyValue("WorkOffline")) && !string.IsNullOrEmpty(printerName))
                            {
                                printerNames.Add(printerName);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, not rethrown, so the task completes with whatever names
                // were gathered before the failure, possibly none.
                log.Error("GetListPrinter {0}", ex.Message, ex);
            }
            // Duplicates that differ only in case collapse to the first one seen.
            return printerNames.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }
        public static PrinterSetting LoadPrinter()
        {
            // These defaults are what callers get when neither file exists, the file has no rows,
            // or reading fails.
            PrinterSetting setting = new PrinterSetting
            {
                ClosePrint = true,
                SoLanIn = 1,
                SoLanInBanLe = 1
            };
            try
            {
                var table = new DataTable();
                if (File.Exists(posPrintSettingFile))
                {
                    // xmlMayIn.xml wins over xmlDefaultPrinter.xml when both exist.
                    table.ReadXml(posPrintSettingFile);
                }
                else if (File.Exists(defaultPrintSettingFile))
                {
                    table.ReadXml(defaultPrintSettingFile);
                }
                if (table.Rows.Count > 0)
                {
                    var row = table.Rows[0];
                    if (table.Columns.Contains("MayIn"))
                    {
                        setting.MayIn = Fields.ToText(row["MayIn"]);
                    }
                    else
                    {
                        // Without a MayIn column, the first column of the row is taken as the main
                        // printer.
                        setting.MayIn = Fields.ToText(row[0]);
                    }
                    setting.MayInBanLe = CoreCols.GetString("MayInBanLe", row);
                    if (table.Columns.Contains("SoLanIn"))
                    {
                        setting.SoLanIn = CoreCols.GetInt("SoLanIn", row);
                        // A zero or negative count becomes 1; a missing column keeps the default
                        // of 1.
                        setting.SoLanIn = setting.SoLanIn <= 0 ? 1 : setting.SoLanIn;
                    }
                    if (table.Columns.Contains("SoLanInBanLe"))
                    {
                        setting.SoLanInBanLe = CoreCols.GetInt("SoLanInBanLe", row);
                        setting.SoLanInBanLe = setting.SoLanInBanLe <= 0 ? 1 : setting.SoLanInBanLe;
                    }
                    if (table.Columns.Contains("ClosePrint"))
                    {
                        setting.ClosePrint = Fields.ToBool(row["ClosePrint"]);
                    }
                    // An empty retail printer falls back to the main printer, so saving later
                    // writes that copy too.
                    if (string.IsNullOrEmpty(setting.MayInBanLe))
                    {
                        setting.MayInBanLe = setting.MayIn;
                    }
                }
            }
            catch
            {

            }
            // Any exception above is swallowed, so the result may hold only the fields set before
            // it.
            return setting;
        }
        public static void SavePrinter(string printer, int soLanIn, bool closePrint)
        {
            // Loading first keeps the fields this call does not set, such as the retail printer
            // and its count.
            var setting = LoadPrinter();
            setting.MayIn = printer;
            setting.SoLanIn = soLanIn;
            setting.ClosePrint = closePrint;
            SaveAllPrinter(setting);
        }
        public static void SaveOptions(int soLanIn, bool closePrint)
        {
            var setting = LoadPrinter();
            setting.SoLanIn = soLanIn;
            setting.ClosePrint = closePrint;
            SaveAllPrinter(setting);
        }
        public static void SavePrinterBanLe(string printer, int soLanIn = 1)
        {
            var setting = LoadPrinter();
            setting.MayInBanLe = printer;
            setting.SoLanInBanLe = soLanIn;
            SaveAllPrinter(setting);
        }
        /// <summary>
        /// Writes one row holding every field, with the schema, so column types come back when
        /// read.
        /// </summary>
        private static void SaveAllPrinter(PrinterSetting setting)
        {
            var table = new DataTable();
            table.AddColumn("MayIn");
            table.AddColumn("MayInBanLe");
            table.AddColumn("SoLanIn", typeof(int));
            table.AddColumn("SoLanInBanLe", typeof(int));
            table.AddColumn("ClosePrint", typeof(bool));
            var row = table.NewRow();
            // An empty main printer leaves the cell null rather than writing an empty string.
            if (!string.IsNullOrEmpty(setting.MayIn))
            {
                row["MayIn"] = setting.MayIn;
            }
            row["MayInBanLe"] = setting.MayInBanLe;
            // Counts below 1 are saved as 1, matching the clamp on load.
            row["SoLanIn"] = setting.SoLanIn <= 0 ? 1 : setting.SoLanIn;
            row["SoLanInBanLe"] = setting.SoLanInBanLe <= 0 ? 1 : setting.SoLanInBanLe;
            row["ClosePrint"] = setting.ClosePrint;
            table.Rows.Add(row);
            // DataTable.WriteXml needs a table name.
            table.TableName = "MayInMacDinh";
            table.WriteXml(defaultPrintSettingFile, XmlWriteMode.WriteSchema);
            // Removes the other file so LoadPrinter no longer prefers it over the one just
            // written.
            TalriRo.Utils.File.Delete(posPrintSettingFile);
        }
        public static bool IsPrinterValid(string printerName)
        {
            try
            {
                PrinterSettings.StringCollection installedPrinters = PrinterSettings.InstalledPrinters;
                foreach (string printer in installedPrinters)
                {
                    // Exact, case-sensitive match, unlike the case-insensitive de-duplication of
                    // the cached list.
                    if (printer.Equals(printerName))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Errors are logged and treated as "not installed".
                log.Error("IsPrinterValid {0}", ex.Message, ex);
                return false;
            }
        }
    }
}
