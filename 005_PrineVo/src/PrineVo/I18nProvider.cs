using TalriRo;
using LiteDB;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// I18n Provider
    /// </summary>
    public class I18nProvider
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Repositories and caches are static and shared by the whole process.
        /// </summary>
        static I18nLocalRepository localRepository = new I18nLocalRepository();

        static I18nRemoteRepository remoteRepository = new I18nRemoteRepository();

        // PERFORMANCE: In-memory cache của toàn bộ translations cho locale hiện tại
        // Được preload 1 LẦN khi app khởi động, tất cả lookups sẽ dùng cache này
        private static readonly Dictionary<string, string> cache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly object cacheLock = new object();
        /// <summary>
        /// Read without the lock on the fast path. Written only inside cacheLock.
        /// </summary>
        private static bool isCacheLoaded = false;

        // PERFORMANCE: Cache cho built-in commands (menu items)
        private static readonly Dictionary<string, string> builtInStore = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Load toàn bộ translations cho current locale từ local repository VÀO CACHE.
        /// </summary>
        private static void EnsureCacheLoaded()
        {
            // Lock-free fast path once loaded. The second check under the lock stops two threads
            // loading twice.
            if (isCacheLoaded) return;

            lock (cacheLock)
            {
                // Double-check locking
                if (isCacheLoaded) return;

                try
                {
                    var items = localRepository.Load(CurrentLocale);
                    // The flag is set only when the local store returns items. With an empty
                    // store, every call tries the load again.
                    if (items != null && items.Count > 0)
                    {
                        foreach (var item in items)
                        {
                            cache[item.Code] = item.Text;
                        }
                        isCacheLoaded = true;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("EnsureCacheLoaded error: {0}", ex.Message);
                    // A failed load leaves the flag false, so the next call retries.
                    isCacheLoaded = false;
                }
            }
        }

        public static I18nLocale CurrentLocale => CurrentUser.CurrentLocale;

        /// <summary>
        /// Returns at once; DoLoad runs through Utils.Run. Errors are only logged and never reach
        /// the caller.
        /// </summary>
        public static void LoadAsync()
        {
            TalriRo.Utils.Run(() =>
            {
                try
                {
                    DoLoad();
                }
                catch (Exception ex)
                {
                    log.Error("Load error: {0}", ex.Message);
                }
                return;
            });
        }

        /// <summary>
        /// Load toàn bộ translations từ server VÀO CACHE.
        /// ĐÂY là cách hiệu quả: 1 API call thay vì 1000+ lookups khi mở form.
        /// </summary>
        private static void DoLoad()
        {
            // Load toàn bộ translations từ server (KHÔNG filtered trước, load hết)
            var newItems = remoteRepository.Load(CurrentLocale);

            // Lưu vào local repository (cho persistence)
            localRepository.SaveAll("", CurrentLocale, newItems);

            // Cleanup invalid items
            if (newItems.Any(a => a.Code == a.Text))
                Db.ExecNonQuery("delete FROM sys_I18n where I18nCode = I18nCaption");

            // PERFORMANCE: Cache toàn bộ translations vào in-memory dictionary
            lock (cacheLock)
            {
                // Clear and refill happen under one lock, so readers see the old set or the new
                // one, never a partial set.
                cache.Clear();
                foreach (var item in newItems)
                {
                    if (item.Code == item.Text) continue;
                    cache[item.Code] = item.Text;
                }
                isCacheLoaded = true;
            }
        }

        /// <summary>
        /// Đăng ký mặc định built-in commands (menu items).
        /// PERFORMANCE: Lưu vào builtInStore (in-memory dictionary) = KHÔNG query local file.
        /// Chỉ phiên bản built-in, không persist xuống file (vì là cố định).
        /// </summary>
        public static void WithDefault(System.Collections.Generic.IDictionary<string, string> items)
        {
            // A null dictionary is ignored.
            if (items == null) return;
            foreach (var item in items)
            {
                // Save vào cả builtInStore (PERFORMANCE) và defaultStore (compatibility)
                defaultStore["Main." + item.Key] = item.Value;
                builtInStore[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// Lấy text từ built-in commands.
        /// PERFORMANCE: Query in-memory builtInStore thay vì query local database file.
        /// Nếu không tìm thấy → trả về null (không query remote).
        /// </summary>
        public static string GetBuiltIn(string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            // A miss leaves text null, so null is returned.
            builtInStore.TryGetValue(key, out var text);
            return text;
        }

        /// <summary>
        /// Order is remote, local, defaultStore, cache. If the remote save throws, none of the
        /// later steps run, and the error is only logged.
        /// </summary>
        public static void Save(string key, string text)
        {
            try
            {
                var item = new I18nItem
                {
                    Code = key,
                    Text = text
                };
                remoteRepository.Save(CurrentLocale, item);
                localRepository.Save(CurrentLocale, item);
                defaultStore[key] = text;
                // Update memory cache so that changes are persistent in current session
                lock (cacheLock) { cache[key] = text; }
            }
            catch (Exception ex)
            {
                log.Error("Error save i18n: {0}, {1}", key, ex.Message);
            }
        }

        /// <summary>
        /// Full keys are prefix + "." + key: prefix "F" and key "lbl" give "F.lbl". The remote
        /// store receives the bare keys with the prefix. If it throws, nothing local changes.
        /// </summary>
        public static void Save(string prefix, Dictionary<string, string> texts)
        {
            try
            {
                remoteRepository.SaveAll(prefix, CurrentLocale, texts);
                var items = new List<I18nItem>();
                lock (cacheLock)
                {
                    foreach (var kv in texts)
                    {
                        var fullKey = prefix + "." + kv.Key;
                        items.Add(new I18nItem { Code = fullKey, Text = kv.Value });
                        defaultStore[fullKey] = kv.Value;
                        // Update memory cache
                        cache[fullKey] = kv.Value;
                    }
                }
                localRepository.SaveAll(prefix, CurrentLocale, items);
            }
            catch (Exception ex)
            {
                log.Error("Error save list i18n: {0}", ex.Message);
            }
            return;
        }


        /// <summary>
        /// Built-in fallback texts. This dictionary uses the default comparer, so lookups here are
        /// case-sensitive, unlike the cache.
        /// </summary>
        internal static readonly IDictionary<string, string> defaultStore = new Dictionary<string, string>
        {
            { "lblHome", "Trang chủ" },
            { "pageHome", "Trang chủ" },
            { "lblCNCustom", "Công việc" },
            { "lblCN1HeThong", "Hệ Thống" },
            { "lblCN2DanhMuc", "Danh Mục" },
            { "lblCN5BanHang", "Bán Hàng" },
            { "lblCN6MuaHang", "Mua Hàng" },
            { "lblCN9CongNo", "Công Nợ" },
            { "lblCN7Kho", "Tồn Kho" },
            { "lblCN4ThuChiTien", "Thu Chi" },
            { "lblCN3KhuyenMai", "Khyến Mãi" },
            { "lblCN8QuanTri", "Quản Trị" },
            { "lblCN10GiaCong", "Gia Công" },
            { "lblCN13TaiChinh", "Tài chính" },
            { "lblCN14SanXuat", "Sản xuất" },
            { "lblCN12CamDo", "Cầm đồ" },
            { "lblCN11VanTai", "Vận Tải" },

            { "lblS01ShowDashboard", "Dashboard"},
            { "lblS01ShowCalendar", "Nhắc nhở"},
            { "lblS01Activity", "Activity"},
            { "lblS501_ThongTinCongTy","Thông tin công ty"},
            { "lblS502_DanhSoChungTu","Đánh số chứng từ"},
            { "lblS503_NhapDuLieu","Nhập dữ liệu"},
            { "lblS510_NhatKyHT","Nhật ký hệ thống"},
            { "lblS506_LuuTruDL",	"Sao lưu dữ liệu"},
            { "lblS507_PhucHoiDL",	"Phục hồi dữ liệu"},
            { "lblS505_ThanhLy",	"Thanh lý dữ liệu"},
            { "lblS508_DangKyBQ",	"Bản quyền"},
            { "lblS513_DoiLogo",	"Tự động sao lưu"},
            { "lblS514_DonViTrienKhai",	"Cập nhật dữ liệu"},
            { "lblS515_HoTroKH",	"Hỗ trợ Khách hàng"},
            { "lblS516_HDSD",	"Hướng dẫn"},
            { "lblS510_KhoaSo",	"Khóa sổ Chứng từ"},
            { "AD_KyTaiChinh",	"Kỳ tài chính"},

            { "lblsys_Approvers",	"Khai báo xét duyệt"},
            { "lblsys_ApprovalPolicies",	"Danh sách duyệt"},

            { "lblSoDuTien",	"Số dư tiền đầu kỳ"},
            { "lblS00_3DKCongNo",	"Công nợ đầu kỳ"},
            { "lblS514_ThietLap",	"Thiết lập"},
            { "lbl_KetchuyenSoDu",	"Kết chuyển số dư"}
            , { "lblS504_PhanQuyen","Phân quyền"},
            { "lblS111_AutoBackup", "Tự động sao lưu"}
            ,{ "lblS513_SendMailReport",	"Tự động gửi Báo cáo qua email"}
            ,{ "lblS513_ReportOnline",	"Báo cáo Online"}
            ,{ "msg.checkSuccess",	"Kiểm tra thành công !"}
            ,{ "msg.updateSuccess",	"Lưu thành công !"}
            ,{ "msg.caption",	"Thông Báo"}
            ,{ "msg.confirmClose",	"Dữ liệu đã thay đổi, bạn có muốn thoát không ?"}
            ,{ "msg.content",	"Message"}
            ,{ "msg.fileNotFound",	"Không tìm thấy file"}
            ,{ "msg.exists", "Đã tồn tại "}
            ,{ "msg.updateFail", "Lưu thất bại!"}
            ,{ "msg.deleteFail", "Xóa thất bại!"}
            ,{ "msg.deleteSuccess", "Xóa thành công!"}
            ,{ "msg.confirmDelete", "Bạn có chắc muốn xoá "}
            ,{ "msg.notSupport", "Không hỗ trợ tính năng này, vui lòng liên hệ Sydara để được hỗ trợ. !"}
            , { "msg.accessDenied", "Bạn không có quyền truy cập chức năng này. "}
            , { "msg.loadDataFail", "Không lấy được dữ liệu "}
            , { "msg.maintenance", "Đang bảo trì"}
            , { "msg.supportText", "Gửi id và mật khẩu ultraviewer tới Sydara qua cửa sổ chat để được hỗ trợ"}
            , {  "msg.helpText", " (Nhấn F1 để xem hướng dẫn)"}
            , { "msg.refExists", "Đã có chứng từ liên quan vui lòng vào bảng kê -> mở rộng -> chứng từ liên quan để kiểm tra lại "}
            , { "msg.bomExists", "Đã tạo BOM cho mã thành phẩm này"}
            , { "msg.qtsxExists", "Đã tạo QTSX cho mã thành phẩm này "}
            , { "btn.f6", "Lọc dữ liệu"}
            , { "btn.f6.loading", "Lọc..."}
            , { "btn.filterConditions", "Điều kiện lọc"}
            , { "paging.pageSize", "Số dòng:" }
            , { "paging.pageSizeTooltip", "Số dòng trên mỗi trang" }
            , { "paging.custom", "Tùy chọn..." }
            , { "paging.prompt", "Nhập số dòng trên mỗi trang:" }
            , { "paging.title", "Kích thước trang" }
            , { "paging.subtitle", "Chọn hoặc nhập số dòng hiển thị trên mỗi trang" }
            , { "paging.presets", "Chọn nhanh:" }
            , { "paging.hint", "💡 Khuyến nghị: 200 - 1.000 dòng để cuộn mượt và tải dữ liệu nhanh." }
            , { "paging.apply", "Áp dụng" }
            , { "paging.cancel", "Hủy bỏ" }
            , { "paging.all", "Tất cả" }
            , { "msg.processing", "Đang xử lý..." }
        };

        /// <summary>
        /// Lấy text đã cache nếu có, k thì lấy từ default store
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static string Get(string key, string def = "")
        {
            // Lookup order is memory cache, then defaultStore, then def. A null key makes
            // TryGetValue throw, and the catch returns def, or "" when def is null.
            try
            {
                // Đảm bảo cache đã được load
                EnsureCacheLoaded();

                // Tier 1: In-memory cache
                string cachedText;
                lock (cacheLock)
                {
                    cache.TryGetValue(key, out cachedText);
                }
                // Return text only if it's non-empty (not just whitespace)
                if (!string.IsNullOrEmpty(cachedText))
                    return cachedText;

                // Tier 2: Default store (fallback cho missing keys)
                defaultStore.TryGetValue(key, out var defaultText);
                if (!string.IsNullOrEmpty(defaultText))
                    return defaultText;

                // Tier 3: Return passed default
                return def;
            }
            catch (Exception ex)
            {
                log.Error("Error get i18n: {0}, {1}", key, ex.Message);
                return def ?? "";
            }
        }

        /// <summary>
        /// Lấy texts cho một SectionCode (từ cache).
        /// Khi form mở, hàm này sẽ lấy tất cả translations cho form từ cache (đã preload).
        /// Fallback: nếu cache empty, load từ local, rồi từ remote nếu còn text chưa dịch.
        /// </summary>
        /// <param name="prefix">SectionCode của form (vd: AD_CongNo_BaoCao)</param>
        /// <returns>Dictionary với key=label, value=text (ĐÃ BỎ PREFIX)</returns>
        public static Dictionary<string, string> GetTexts(string prefix)
        {
            // Result keys have the prefix removed. Example with prefix "F": "F.lbl" becomes "lbl",
            // "F" stays "F", and "FX.lbl" is skipped because of the dot.
            var dict = new Dictionary<string, string>();

            // PERFORMANCE: Dùng in-memory cache nếu có
            EnsureCacheLoaded();

            // Falls through to the local store when the cache is empty or has nothing for this
            // prefix.
            if (isCacheLoaded)
            {
                // Cache đã load: lấy tất cả items có prefix
                var cachePrefix = prefix + ".";
                lock (cacheLock)
                {
                    foreach (var kv in cache)
                    {
                        if (kv.Key.StartsWith(cachePrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            dict[kv.Key.Substring(cachePrefix.Length)] = kv.Value;
                        }
                        else if (kv.Key.Equals(prefix, StringComparison.OrdinalIgnoreCase))
                        {
                            dict[kv.Key] = kv.Value;
                        }
                    }
                }
                // Nếu có texts từ cache, return luôn, không query database
                if (dict.Count > 0)
                    return dict;
            }

            // Fallback: cache không có hoặc không có items for prefix
            // Thử local database trước
            try
            {
                // Here the match is on the prefix without the dot. Replace removes "prefix."
                // wherever it occurs in the code.
                var local = localRepository.GetTexts(CurrentLocale, prefix);
                int emptyCount = 0;
                if (local != null && local.Count > 0)
                {
                    string prefixDot = prefix + ".";
                    foreach (var item in local)
                    {
                        // Bỏ prefix khỏi code để dict chỉ chứa label thuần
                        dict[item.Code.Replace(prefixDot, "")] = item.Text;
                        // Đếm item rỗng (chưa dịch)
                        if (string.IsNullOrEmpty(item.Text))
                            emptyCount++;
                    }
                }

                // Chỉ load remote nếu có items rỗng (chưa dịch)
                if (emptyCount > 0)
                {
                    var remote = remoteRepository.GetTexts(CurrentLocale, prefix);
                    if (remote != null && remote.Count > 0)
                    {
                        foreach (var item in remote)
                        {
                            dict[item.Code] = item.Text;  // Code đã bỏ prefix từ remote query
                            item.Code = prefix + "." + item.Code;  // Thêm prefix để lưu local
                        }
                        // Save to local
                        localRepository.SaveAll(prefix, CurrentLocale, remote);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetTexts error for prefix {0}: {1}", prefix, ex.Message);
            }

            return dict;
        }

        /// <summary>
        /// No try here: remote errors reach the caller. The memory cache is not updated.
        /// </summary>
        public static Dictionary<string, string> GetRemoteTexts(string prefix)
        {
            var remote = remoteRepository.GetTexts(CurrentLocale, prefix);
            var dict = new Dictionary<string, string>();
            foreach (var item in remote)
            {
                dict[item.Code] = item.Text;  // Code đã bỏ prefix từ remote query
                item.Code = prefix + "." + item.Code;  // Thêm prefix để lưu local
            }
            // Save to local (lưu KèM prefix)
            localRepository.SaveAll(prefix, CurrentLocale, remote);
            return dict;
        }
    }
}
