/*
 * Builds, loads and saves each user's Home dashboard layout (template, bookmarked menu keys and
 * enabled widget ids), and opens menus from bookmark keys. LoadConfig reads an encrypted file kept
 * per user and per database, rewrites renamed bookmark and widget ids, and drops widget ids that
 * are no longer registered. When there is no usable file, it picks a template with
 * DetectDefaultTemplate, fills bookmarks and widgets from the static provider hooks or from
 * WidgetRegistry, and saves that default at once. The hooks and the alias table are static, so
 * every instance and the Instance singleton share the same settings; set the hooks before the
 * first LoadConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using PrineVo.Home.Models;

namespace PrineVo.Home.Services
{
    public class HomeDashboardService
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        private static readonly object _lock = new object();
        /// <summary>
        /// Created lazily by Instance; it holds no per-instance state, because every field and hook
        /// of this class is static.
        /// </summary>
        private static HomeDashboardService _instance;
        public static HomeDashboardService Instance
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once the instance exists,
                // and the inner check stops two threads that both saw null from each creating an
                // instance.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new HomeDashboardService();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Public, so callers can also create their own instances; these behave the same as
        /// Instance because the class has only static state.
        /// </summary>
        public HomeDashboardService()
        {
        }

        /// <summary>
        /// Hook cho mỗi app supply danh sách bookmark default của từng template.
        /// App nên set 1 lần lúc startup:
        /// <code>
        /// HomeDashboardService.DefaultBookmarksProvider = tpl => MyDefaults(tpl);
        /// </code>
        /// Nếu null, GetDefaultBookmarks() return list rỗng (vẫn customize runtime được).
        /// </summary>
        public static Func<HomeTemplateType, List<string>> DefaultBookmarksProvider { get; set; }

        /// <summary>
        /// Hook cho mỗi app supply danh sách widget default của từng template.
        /// App nên set 1 lần lúc startup:
        /// <code>
        /// HomeDashboardService.DefaultWidgetsProvider = tpl => MyWidgetDefaults(tpl);
        /// </code>
        /// Nếu null, GetDefaultWidgets() fallback mọi widget đã registry + available.
        /// </summary>
        public static Func<HomeTemplateType, List<string>> DefaultWidgetsProvider { get; set; }

        /// <summary>
        /// Hook cho mỗi app override logic ánh xạ CurrentUser → HomeTemplateType.
        /// Nếu null, dùng mặc định: dựa trên IsAdminGroup/IsSuper + GroupName.
        /// </summary>
        public static Func<HomeTemplateType> TemplateDetector { get; set; }

        /// <summary>
        /// Mở menu theo key (vd "lblS203_HoaDonBan").
        /// Logic: tra qua BookmarkAliases cho key legacy đổi tên, rồi gọi
        /// ModuleRegistry.GetMenu(key).OpenMenu(owner).
        /// </summary>
        /// <returns>true nếu tìm thấy và gọi được OpenMenu; false nếu key rỗng / không tìm thấy / menu rỗng.</returns>
        public static bool OpenMenu(string menuKey, System.Windows.Forms.Control owner)
        {
            // A null or empty key returns false before any alias lookup or registry call.
            if (string.IsNullOrEmpty(menuKey))
                return false;

            string aliased;
            // Only one alias step is applied, ignoring case: "lblS203_HoaDonBan" becomes
            // "lblS202_HoaDonBanSi". A key with no alias is used as given, and an alias target is
            // not looked up again.
            string key = BookmarkAliases.TryGetValue(menuKey, out aliased) ? aliased : menuKey;

            var info = PrineVo.Menus.ModuleRegistry.GetMenu(key);
            // A missing or empty registry entry returns false without calling OpenMenu.
            if (info == null || info.IsEmpty)
                return false;

            info.OpenMenu(owner);
            return true;
        }

        /// <summary>
        /// Ánh xạ key bookmark CŨ (trước khi rename) → key bookmark MỚI tương đương.
        /// Bookmark user đã lưu trong config (file HomeConfig_*.dat) có thể còn giữ key cũ.
        /// OpenMenu dùng dict này khi mở menu, LoadConfig dùng để đổi key cũ trong config sang key mới.
        /// </summary>
        public static readonly Dictionary<string, string> BookmarkAliases =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "lbl3_DSDoiTuongCongNo",                "lblS00_3DKCongNo" },
                { "lbl3_BKBuTruCongNo",                   "lblCN_BuTruCN" },
                { "lblS00_KhachHang",                     "lblS002_DoiTac" },
                { "lblS221_CongNoPhaiThuKh",              "lblS220_BCCongNoPhaiThuKH" },
                { "lblS224_BCCNPhaiThuDenHan",            "lblS225_RPNoPT_DenHanQuaHan" },
                { "lblS00_HangHoa",                       "lblS001_HangHoa" },
                { "lblS00_NhaCungCap",                    "lblS002_2NhaCungCap" },
                { "lblS00_InBarCode",                     "S02F_TaoBarCode" },
                { "lblS203_HoaDonBan",                    "lblS202_HoaDonBanSi" },
                { "lblS404_PhieuChuyenKho",               "lblS403_PhieuChuyenKho" },
                { "lblS403_PhieuKiemKe",                  "S01F_PhieuKiemKe" },
                { "lblS412_BCTonKho",                     "lblS408_BCTonKho" },
                { "lblS105_QuanLyNganQuy",                "lblS109_NganQuy" },
                { "lblS111_BCSoQuyTienMat",               "lblS110_SoQuyTienMat" },
                { "lblS102_PhieuChiTien",                 "lblS102_PhieuChiTien_CTK" },
            };

        /// <summary>
        /// Chooses the template in three stages: the custom TemplateDetector if one is set, then
        /// the user's admin flags, then keywords in the lowercased group name. The first stage that
        /// answers wins, and Default is returned when none does.
        /// </summary>
        public HomeTemplateType DetectDefaultTemplate()
        {
            if (TemplateDetector != null)
            {
                try
                {
                    // An exception from the detector is logged and falls through to the built-in
                    // rules instead of failing the load.
                    return TemplateDetector();
                }
                catch (Exception ex)
                {
                    log.Warn("TemplateDetector failed, fallback to default detection: {0}", ex.Message);
                }
            }

            try
            {
                if (CurrentUser.IsAdminGroup || CurrentUser.IsSuper)
                {
                    return HomeTemplateType.Admin;
                }

                string group = (CurrentUser.GroupName ?? string.Empty).ToLower();

                // Checks run top to bottom and the first match wins. A group named "Kho bán hàng"
                // lowercases to "kho bán hàng", misses the admin words, matches "bán hàng" and
                // returns Sale before the Kho check is reached.
                if (group.Contains("admin") || group.Contains("quản trị") || group.Contains("sysadmin"))
                {
                    return HomeTemplateType.Admin;
                }
                if (group.Contains("bán hàng") || group.Contains("sale") || group.Contains("kinh doanh") || group.Contains("thu ngân"))
                {
                    return HomeTemplateType.Sale;
                }
                if (group.Contains("kho") || group.Contains("thủ kho") || group.Contains("vật tư"))
                {
                    return HomeTemplateType.Kho;
                }
                if (group.Contains("công nợ") || group.Contains("kế toán công nợ") || group.Contains("a/r"))
                {
                    return HomeTemplateType.CongNo;
                }
                if (group.Contains("thu chi") || group.Contains("thủ quỹ") || group.Contains("tiền mặt") || group.Contains("a/p"))
                {
                    return HomeTemplateType.CongNo; // Thủ quỹ/thu chi dùng chung template CongNo vì nó quản lý tiền và công nợ.
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading CurrentUser ends here, and the method returns Default.
                log.Warn("DetectDefaultTemplate failed, fallback to Default: {0}", ex.Message);
            }

            return HomeTemplateType.Default;
        }

        /// <summary>
        /// Returns the provider's own list when it is non-empty. A missing provider, a null or
        /// empty result, or a provider exception all give a new empty list.
        /// </summary>
        public List<string> GetDefaultBookmarks(HomeTemplateType type)
        {
            if (DefaultBookmarksProvider != null)
            {
                try
                {
                    var bookmarks = DefaultBookmarksProvider(type);
                    if (bookmarks != null && bookmarks.Count > 0)
                        return bookmarks;
                }
                catch (Exception ex)
                {
                    log.Warn("DefaultBookmarksProvider failed: {0}", ex.Message);
                }
            }

            // Không có provider hoặc provider trả rỗng → defaults rỗng.
            return new List<string>();
        }

        public List<string> GetDefaultWidgets(HomeTemplateType type)
        {
            // Ids that are registered and whose IsAvailable check passes for the current user,
            // matched ignoring case. This set filters both the provider's list and the fallback.
            var availableIds = new HashSet<string>(
                GetAvailableWidgetIds().Where(WidgetRegistry.IsAvailable),
                StringComparer.OrdinalIgnoreCase);

            if (DefaultWidgetsProvider != null)
            {
                try
                {
                    var widgets = DefaultWidgetsProvider(type);
                    if (widgets != null && widgets.Count > 0)
                    {
                        // If none of the provider's ids are available, the list normalizes to
                        // empty and falls through to the registry fallback instead of returning an
                        // empty dashboard.
                        var normalized = NormalizeWidgetIds(widgets, availableIds);
                        if (normalized.Count > 0)
                            return normalized;
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("DefaultWidgetsProvider failed: {0}", ex.Message);
                }
            }

            // Fallback: every registered and available widget id, in the order GetAllMetadata
            // yields them, with duplicates removed ignoring case.
            return WidgetRegistry.GetAllMetadata()
                .Where(metadata => metadata != null
                    && !string.IsNullOrWhiteSpace(metadata.Id)
                    && availableIds.Contains(metadata.Id))
                .Select(metadata => metadata.Id)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Metadata entries with a non-blank id that pass the current user's IsAvailable check, one
        /// per id ignoring case, keeping the first.
        /// </summary>
        public List<WidgetMetadata> GetAllAvailableWidgets()
        {
            return WidgetRegistry.GetAllMetadata()
                .Where(metadata => metadata != null
                    && !string.IsNullOrWhiteSpace(metadata.Id)
                    && WidgetRegistry.IsAvailable(metadata.Id))
                .GroupBy(metadata => metadata.Id, StringComparer.OrdinalIgnoreCase)
                .Select(group => group.First())
                .ToList();
        }

        /// <summary>
        /// Every registered id with non-blank metadata, with no access check. LoadConfig uses this
        /// set, so a saved widget the user can no longer access is kept, while one that is no
        /// longer registered is dropped.
        /// </summary>
        private static HashSet<string> GetAvailableWidgetIds()
        {
            return new HashSet<string>(
                WidgetRegistry.GetAllMetadata()
                    .Where(metadata => metadata != null && !string.IsNullOrWhiteSpace(metadata.Id))
                    .Select(metadata => metadata.Id),
                StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keeps the first occurrence of each non-blank id (ignoring case) that is in availableIds,
        /// and preserves order. For example, ["a", "A", " ", "b"] with availableIds {"a"} gives
        /// ["a"].
        /// </summary>
        private static List<string> NormalizeWidgetIds(IEnumerable<string> widgetIds, HashSet<string> availableIds)
        {
            var normalized = new List<string>();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (widgetIds == null)
                return normalized;

            foreach (var rawId in widgetIds)
            {
                if (string.IsNullOrWhiteSpace(rawId) || !seen.Add(rawId))
                    continue;

                // An empty availableIds set, as when nothing is registered, keeps every unique
                // non-blank id instead of clearing the list.
                if (availableIds.Count == 0 || availableIds.Contains(rawId))
                    normalized.Add(rawId);
            }
            return normalized;
        }

        /// <summary>
        /// Builds CacheDir/&lt;database name or "Default"&gt;/HomeConfig_&lt;user&gt;.dat and
        /// creates the folder as a side effect. The user name is trimmed and lowercased, so "
        /// Admin" and "admin" share one file; a null or empty user maps to "default".
        /// </summary>
        private string GetConfigFilePath(string user)
        {
            string safeUser = string.IsNullOrEmpty(user) ? "default" : user.Trim().ToLower();
            string dbDir = System.IO.Path.Combine(LocalDbs.CacheDir, WelteRex.DbConfig.Database ?? "Default");
            if (!Directory.Exists(dbDir))
            {
                Directory.CreateDirectory(dbDir);
            }
            return System.IO.Path.Combine(dbDir, $"HomeConfig_{safeUser}.dat");
        }

        /// <summary>
        /// Returns the current user's saved config after migrating old ids, or builds, saves and
        /// returns a default config.
        /// </summary>
        public HomeDashboardConfig LoadConfig()
        {
            string user = CurrentUser.User;
            string configPath = GetConfigFilePath(user);
            if (File.Exists(configPath))
            {
                try
                {
                    string encryptedData = File.ReadAllText(configPath, Encoding.UTF8);
                    if (!string.IsNullOrWhiteSpace(encryptedData))
                    {
                        // The file holds DbCrypto-protected text, which is decrypted before the
                        // JSON is parsed.
                        string json = PrineVo.DbConfiguration.DbCrypto.Unprotect(encryptedData);
                        if (!string.IsNullOrWhiteSpace(json))
                        {
                            var config = Newtonsoft.Json.JsonConvert.DeserializeObject<HomeDashboardConfig>(json);
                            if (config != null)
                            {
                                if (config.Bookmarks == null)
                                {
                                    config.Bookmarks = new List<string>();
                                }
                                else
                                {
                                    // Map bookmark key CŨ (trước rename) → key MỚI qua BookmarkAliases
                                    // để SaveConfig tiếp theo ghi key mới thay key cũ vào file user.
                                    for (int i = 0; i < config.Bookmarks.Count; i++)
                                    {
                                        string mapped;
                                        // Each saved bookmark key that has an alias is replaced in
                                        // place by its alias target; other keys stay as they are,
                                        // so the order and count of bookmarks do not change.
                                        if (PrineVo.Home.Services.HomeDashboardService.BookmarkAliases.TryGetValue(config.Bookmarks[i], out mapped))
                                        {
                                            config.Bookmarks[i] = mapped;
                                        }
                                    }
                                }

                                if (config.EnabledComponents == null)
                                {
                                    config.EnabledComponents = new List<string>();
                                }
                                else
                                {
                                    for (int i = 0; i < config.EnabledComponents.Count; i++)
                                    {
                                        // The renamed widget id is rewritten before normalization,
                                        // so it passes the registered-id filter under its new
                                        // name.
                                        if (string.Equals(config.EnabledComponents[i], "widget_thong_bao", StringComparison.OrdinalIgnoreCase))
                                        {
                                            config.EnabledComponents[i] = "widget_canh_bao_admin";
                                        }
                                    }
                                    // Drops blank, duplicate and unregistered widget ids. The set
                                    // used here has no per-user access check.
                                    config.EnabledComponents = NormalizeWidgetIds(config.EnabledComponents, GetAvailableWidgetIds());
                                }
                                
                                return config;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read, decrypt and parse errors are only logged. Control then reaches the
                    // default path below, which overwrites the file.
                    log.Error("Failed to load HomeDashboardConfig for user {0}: {1}", user, ex.Message);
                }
            }

            // Không có config: auto-detect template theo nhóm quyền + build default
            var defaultTemplate = DetectDefaultTemplate();
            var defaultConfig = new HomeDashboardConfig
            {
                User = user,
                Template = defaultTemplate,
                IsCustomized = false,
                Bookmarks = GetDefaultBookmarks(defaultTemplate),
                EnabledComponents = GetDefaultWidgets(defaultTemplate),
            };
            // Saved at once so the next load reads this file instead of detecting again. If saving
            // fails, the default is still returned.
            SaveConfig(defaultConfig);
            return defaultConfig;
        }

        /// <summary>
        /// Stamps the config with the current user before writing, so the file name follows
        /// CurrentUser.User rather than whatever the caller set. A null config is ignored, and
        /// serialization, encryption and write errors are logged rather than thrown.
        /// </summary>
        public void SaveConfig(HomeDashboardConfig config)
        {
            if (config == null) return;
            try
            {
                config.User = CurrentUser.User;
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(config, Newtonsoft.Json.Formatting.Indented);
                string encryptedData = PrineVo.DbConfiguration.DbCrypto.Protect(json);
                string configPath = GetConfigFilePath(config.User);
                File.WriteAllText(configPath, encryptedData, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                log.Error("Failed to save HomeDashboardConfig for user {0}: {1}", config.User, ex.Message);
            }
        }
    }
}
