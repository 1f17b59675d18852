using TalriRo;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading.Tasks;

namespace PrineVo
{
    /// <summary>
    /// Class PrinterSetting giup doc, ghi MayIn.xml
    /// </summary>
    public class PrinterSetting
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// File chua thiet lap mac dinh may in, chung cho tat ca cac may
        /// </summary>
        static string defaultPrintSettingFile = Path.Combine(Directory.GetCurrentDirectory(), "xmlDefaultPrinter.xml");

        /// <summary>
        /// File chua thiet lap may in tren tung may
        /// </summary>
        static string posPrintSettingFile = Path.Combine(Directory.GetCurrentDirectory(), "xmlMayIn.xml");

        /// <summary>
        /// One shared query task serves every caller for 30 seconds after it starts.
        /// </summary>
        private static readonly object printerCacheSync = new object();
        private static readonly TimeSpan printerCacheLifetime = TimeSpan.FromSeconds(30);
        private static DateTime printerCacheExpiresUtc = DateTime.MinValue;
        private static Task<string[]> printerCacheTask;

        /// <summary>
        /// Danh sách may in Windows. Truy van co timeout va cache de khong block UI thread khi Print spooler zenvitia/khong phan hoi.
        /// </summary>
        public static ArrayList GetListPrinter()
        {
            // Blocks the calling thread until the query finishes, which can take up to the WMI
            // timeouts.
            return new ArrayList(GetListPrinterAsync().GetAwaiter().GetResult());
        }

        public static Task<string[]> GetListPrinterAsync(bool forceRefresh = false)
        {
            lock (printerCacheSync)
            {
                bool expired = forceRefresh || DateTime.UtcNow >= printerCacheExpiresUtc;
                // A new query starts only when the cached one has completed. Even with
                // forceRefresh, a query still running is returned rather than duplicated.
                if (printerCacheTask == null || (expired && printerCacheTask.IsCompleted))
                {
                    printerCacheTask = Task.Run(new Func<string[]>(LoadPrinterNames));
                    printerCacheExpiresUtc = DateTime.UtcNow.Add(printerCacheLifetime);
                }

                return printerCacheTask;
            }
        }

        private static string[] LoadPrinterNames()
        {
            List<string> result = new List<string>();
            try
            {
                // The 5-second limit applies separately to the connect and to the enumeration.
                TimeSpan timeout = TimeSpan.FromSeconds(5);
                ConnectionOptions conn = new ConnectionOptions
                {
                    Timeout = timeout
                };

                ManagementScope scope = new ManagementScope(ManagementPath.DefaultPath, conn);
                scope.Connect();

                SelectQuery query = new SelectQuery("SELECT Name, WorkOffline FROM Win32_Printer");
                // ReturnImmediately = false makes enumeration wait for complete results, bounded
                // by Timeout.
                EnumerationOptions enumOptions = new EnumerationOptions
                {
                    ReturnImmediately = false,
                    Timeout = timeout
                };

                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query, enumOptions))
                using (ManagementObjectCollection printers = searcher.Get())
                {
                    foreach (ManagementObject printer in printers)
                    {
                        using (printer)
                        {
                            string name = Convert.ToString(printer.GetPropertyValue("Name"));
                            bool offline = Convert.ToBoolean(printer.GetPropertyValue("WorkOffline"));
                            // Offline printers and unnamed entries are left out.
                            if (!offline && !string.IsNullOrEmpty(name))
                            {
                                result.Add(name);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, the names gathered so far (possibly none) are returned, and that
                // result stays cached for the cache lifetime.
                log.Error("GetListPrinter {0}", ex.Message, ex);
            }

            // Duplicates are dropped ignoring case; the first spelling seen is kept.
            return result.Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
        }

        /// <summary>
        /// Load thiet lap tren may nay
        /// </summary>
        public static PrinterSetting LoadPrinter()
        {
            // These defaults are returned when no file exists, the file is empty, or reading
            // fails: auto-close on, both counts 1, no printer.
            PrinterSetting setting = new PrinterSetting
            {
                ClosePrint = true,
                SoLanIn = 1,
                SoLanInBanLe = 1,
                PreviewZoom = 100
            };

            // Any read error is swallowed, and the fields filled so far are returned.
            try
            {
                DataTable tb = new DataTable();
                // The per-machine file takes precedence over the shared default file.
                if (File.Exists(posPrintSettingFile))
                {
                    tb.ReadXml(posPrintSettingFile);
                }
                else if(File.Exists(defaultPrintSettingFile))
                {
                    tb.ReadXml(defaultPrintSettingFile);
                }

                if (tb.Rows.Count > 0)
                {
                    DataRow row = tb.Rows[0];

                    // Lay thong tin may in
                    if (tb.Columns.Contains("MayIn"))
                    {
                        setting.MayIn = row["MayIn"].ToText("");
                    }
                    else
                    {
                        // Files without a MayIn column take the printer name from the first
                        // column.
                        setting.MayIn = row[0].ToText("");
                    }

                    setting.MayInBanLe = CoreCols.GetString("MayInBanLe", row);

                    if (tb.Columns.Contains("SoLanIn"))
                    {
                        setting.SoLanIn = CoreCols.GetInt("SoLanIn", row, 0);
                        // A zero or negative count becomes 1.
                        setting.SoLanIn = setting.SoLanIn <= 0 ? 1 : setting.SoLanIn;
                    }

                    if (tb.Columns.Contains("SoLanInBanLe"))
                    {
                        setting.SoLanInBanLe = CoreCols.GetInt("SoLanInBanLe", row, 0);
                        setting.SoLanInBanLe = setting.SoLanInBanLe <= 0 ? 1 : setting.SoLanInBanLe;
                    }

                    if (tb.Columns.Contains("ClosePrint"))
                    {
                        setting.ClosePrint = row["ClosePrint"].ToBool();
                    }

                    if (tb.Columns.Contains("ReportLayoutMode"))
                    {
                        setting.ReportLayoutMode = CoreCols.GetInt("ReportLayoutMode", row, 0);
                    }

                    if (tb.Columns.Contains("PreviewZoom"))
                    {
                        setting.PreviewZoom = CoreCols.GetInt("PreviewZoom", row, 100);
                    }

                    // Neu chua chon may in ban le thi dung chung may in hoa don
                    if (string.IsNullOrEmpty(setting.MayInBanLe))
                    {
                        // When no retail printer is set, it falls back to the main printer. Saving
                        // later writes that copy to the file.
                        setting.MayInBanLe = setting.MayIn;
                    }
                }
            }
            catch { }

            return setting;
        }

        /// <summary>
        /// Luu thiet lao may in
        /// </summary>
        public static void SavePrinter(string printer, int soLanIn, bool closePrint)
        {
            // Loads first so that fields not passed in keep their stored values.
            PrinterSetting setting = LoadPrinter();
            setting.MayIn = printer;
            setting.SoLanIn = soLanIn;
            setting.ClosePrint = closePrint;
            SaveAllPrinter(setting);
        }

        /// <summary>
        /// Luu thiet lap so lan in, tu dong tat man hinh in
        /// </summary>
        public static void SaveOptions(int soLanIn, bool closePrint)
        {
            PrinterSetting setting = LoadPrinter();
            setting.SoLanIn = soLanIn;
            setting.ClosePrint = closePrint;
            SaveAllPrinter(setting);
        }

        /// <summary>
        /// Luu thiet lap may in rieng cho in to hoa don ban le
        /// </summary>
        public static void SavePrinterBanLe(string printer, int soLanIn = 1)
        {
            PrinterSetting setting = LoadPrinter();
            setting.MayInBanLe = printer;
            setting.SoLanInBanLe = soLanIn;
            SaveAllPrinter(setting);
        }

        /// <summary>
        /// Luu kieu bo cuc man hinh in (ReportLayoutMode)
        /// </summary>
        public static void SaveLayoutMode(int layoutMode)
        {
            PrinterSetting setting = LoadPrinter();
            setting.ReportLayoutMode = layoutMode;
            SaveAllPrinter(setting);
        }

        /// <summary>
        /// Luu muc phong to cua man hinh xem truoc (-1 = vua chieu rong)
        /// </summary>
        public static void SavePreviewZoom(int previewZoom)
        {
            PrinterSetting setting = LoadPrinter();
            setting.PreviewZoom = previewZoom;
            SaveAllPrinter(setting);
        }

        /// <summary>
        /// Always writes the default file and then deletes the per-machine file, so the next
        /// LoadPrinter reads what was saved here.
        /// </summary>
        private static void SaveAllPrinter(PrinterSetting setting)
        {
            DataTable tb = new DataTable();
            tb.AddColumn("MayIn");
            tb.AddColumn("MayInBanLe");
            tb.AddColumn("SoLanIn", typeof(int));
            tb.AddColumn("SoLanInBanLe", typeof(int));
            tb.AddColumn("ClosePrint", typeof(bool));
            tb.AddColumn("ReportLayoutMode", typeof(int));
            tb.AddColumn("PreviewZoom", typeof(int));

            DataRow dr = tb.NewRow();

            // An empty printer name is left as DBNull instead of an empty string.
            if (!string.IsNullOrEmpty(setting.MayIn))
            {
                dr["MayIn"] = setting.MayIn;
            }
            dr["MayInBanLe"] = setting.MayInBanLe;
            dr["SoLanIn"] = setting.SoLanIn <= 0 ? 1 : setting.SoLanIn;
            dr["SoLanInBanLe"] = setting.SoLanInBanLe <= 0 ? 1 : setting.SoLanInBanLe;
            dr["ClosePrint"] = setting.ClosePrint;
            dr["ReportLayoutMode"] = setting.ReportLayoutMode;
            dr["PreviewZoom"] = setting.PreviewZoom;
            tb.Rows.Add(dr);

            tb.TableName = "MayInMacDinh";
            tb.WriteXml(defaultPrintSettingFile, XmlWriteMode.WriteSchema);
            TalriRo.Utils.File.Delete(posPrintSettingFile);
        }

        /// <summary>
        /// Kiem tra may in co hop le
        /// </summary>
        public static bool IsPrinterValid(string printerName)
        {
            try
            {
                PrinterSettings.StringCollection printer = PrinterSettings.InstalledPrinters;
                foreach (var item in printer)
                {
                    // An exact, case-sensitive match against installed printer names.
                    if (item.Equals(printerName))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                log.Error("IsPrinterValid {0}", ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// Checks only the main printer; the retail printer is ignored.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(MayIn);

        /// <summary>
        /// May in cac hoa don binh thuong
        /// </summary>
        public string MayIn { get; set; }

        /// <summary>
        /// May in cac hoa don ban le
        /// </summary>
        public string MayInBanLe { get; set; }

        /// <summary>
        /// So lan in
        /// </summary>
        public int SoLanIn { get; set; }

        /// <summary>
        /// So lan in hoa don ban le
        /// </summary>
        public int SoLanInBanLe { get; set; }

        /// <summary>
        /// Tu dong tat man hinh in sau khi in xong
        /// </summary>
        public bool ClosePrint { get; set; }

        /// <summary>
        /// Bo cuc man hinh in (gia tri cua ReportLayoutMode)
        /// </summary>
        public int ReportLayoutMode { get; set; }

        /// <summary>
        /// Muc phong to man hinh xem truoc
        /// </summary>
        public int PreviewZoom { get; set; }

        public bool IsValid()
        {
            // Enumerates installed printers on every call; nothing is cached.
            return !string.IsNullOrEmpty(MayIn) && IsPrinterValid(MayIn);
        }

        public bool IsValidBanLe()
        {
            return !string.IsNullOrEmpty(MayInBanLe) && IsPrinterValid(MayInBanLe);
        }
    }
}
