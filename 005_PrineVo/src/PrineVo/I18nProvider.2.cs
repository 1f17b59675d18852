/*
 * Serves translated UI texts through a static facade over three stores: an in-memory cache, a
 * local LiteDB repository and a remote SQL table. Get looks in the cache, then the built-in
 * defaultStore, then the caller's default. The cache is filled lazily from the local store on the
 * first Get, or replaced wholesale by LoadAsync from the server. Save methods write the remote
 * table, the local store, defaultStore and the cache in that order, and every operation uses the
 * current user's locale.
 */
using TalriRo;
using LiteDB;
using MetroFramework;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo
{
    public class I18nProvider
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static I18nLocalRepository localRepository = new I18nLocalRepository();
        private static I18nRemoteRepository remoteRepository = new I18nRemoteRepository();

        // Static cache - one per application
        private static readonly Dictionary<string, string> cache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly object cacheLock = new object();
        /// <summary>
        /// Set only after a successful load; a failed load leaves it false so the next Get retries.
        /// </summary>
        private static bool isCacheLoaded = false;

        /// <summary>
        /// Built-in captions used when the cache has no non-empty text for a key; WithDefault and
        /// both Save methods add to it at run time.
        /// </summary>
        internal static readonly IDictionary<string, string> defaultStore = new Dictionary<string, string>
        {
            {"lblCNCustom","Công việc"},
            {"lblCN1HeThong", "Hệ Thống"}, {"lblCN2DanhMuc", "Danh Mục"}, {"lblCN5BanHang", "Bán Hàng"}, {"lblCN6MuaHang", "Mua Hàng"}, {"lblCN9CongNo", "Công Nợ"},
            {"lblCN7Kho", "Tồn Kho"}, {"lblCN4ThuChiTien", "Thu Chi"}, {"lblCN3KhuyenMai", "Khyến Mãi"}, {"lblCN8QuanTri", "Quản Trị"}, {"lblCN10GiaCong","Gia Công"},
            {"lblCN13TaiChinh", "Tài chính" }, { "lblCN14SanXuat", "Sản xuất" }, {"lblCN12CamDo", "Cầm đồ" }, { "lblCN11VanTai", "Vận Tải"},
            {"lblS01ShowDashboard", "Dashboard"},{"lblS01ShowCalendar", "Nhắc nhở"}, {"lblS01Activity", "Activity" },
            {"lblS501_ThongTinCongTy","Thông tin công ty"}, {"lblS502_DanhSoChungTu","Đánh số chứng từ"}, {"lblS503_NhapDuLieu","Nhập dữ liệu"},
            {"lblS510_NhatKyHT","Nhật ký hệ thống"}, {"lblS506_LuuTruDL","Sao lưu dữ liệu"}, {"lblS507_PhucHoiDL","Phục hồi dữ liệu"},
            {"lblS505_ThanhLy","Thanh lý dữ liệu"},{"lblS508_DangKyBQ","Bản quyền"},  {"lblS513_DoiLogo","Tự động sao lưu"},
            {"lblS514_DonViTrienKhai","Cập nhật dữ liệu"}, {"lblS515_HoTroKH","Hỗ trợ Khách hàng"}, {"lblS516_HDSD","Hướng dẫn"},
            {"lblS510_KhoaSo","Khóa sổ Chứng từ"}, {"AD_KyTaiChinh", "Kỳ tài chính"}, {"lblsys_Approvers", "Khai báo xét duyệt" }, { "lblsys_ApprovalPolicies", "Danh sách duyệt" },
            {"lblSoDuTien","Số dư tiền đầu kỳ"}, {"lblS00_3DKCongNo","Công nợ đầu kỳ"}, {"lblS514_ThietLap","Thiết lập"},{"lbl_KetchuyenSoDu","Kết chuyển số dư"},
            {"lblS504_PhanQuyen","Phân quyền"}, {"lblS111_AutoBackup","Tự động sao lưu"},
            {"lblS513_SendMailReport","Tự động gửi Báo cáo qua email"}, {"lblS513_ReportOnline","Báo cáo Online"},
            {"msg.checkSuccess","Kiểm tra thành công !" }, {"msg.updateSuccess","Lưu thành công !" }, {"msg.caption", "Thông Báo"}, {"msg.confirmClose","Dữ liệu đã thay đổi, bạn có muốn thoát không ?"}, {"msg.content", "Message"},
            {"msg.fileNotFound","Không tìm thấy file"},{"msg.exists","Đã tồn tại " },{"msg.updateFail","Lưu thất bại!"},{"msg.deleteFail","Xóa thất bại!"},{"msg.deleteSuccess","Xóa thành công!"},
            {"msg.confirmDelete","Bạn có chắc muốn xoá " }, {"msg.notSupport","Không hỗ trợ tính năng này, vui lòng liên hệ Sydara để được hỗ trợ. !" }, { "msg.accessDenied","Bạn không có quyền truy cập chức năng này. " },
            {"msg.loadDataFail", "Không lấy được dữ liệu " }, { "msg.maintenance", "Đang bảo trì" },
            { "msg.supportText", "Gửi id và mật khẩu ultraviewer tới Sydara qua cửa sổ chat để được hỗ trợ" },
            { "msg.helpText", " (Nhấn F1 để xem hướng dẫn)" },
            { "msg.refExists","Đã có chứng từ liên quan vui lòng vào bảng kê -> mở rộng -> chứng từ liên quan để kiểm tra lại " },
            { "msg.bomExists", "Đã tạo BOM cho mã thành phẩm này" }, { "msg.qtsxExists", "Đã tạo QTSX cho mã thành phẩm này " }
        };

        /// <summary>
        /// Read on every call, so a locale change affects later repository calls, but an
        /// already-loaded cache is not reloaded.
        /// </summary>
        public static I18nLocale CurrentLocale
        {
            get { return CurrentUser.CurrentLocale; }
        }

        /// <summary>
        /// Ensure cache is loaded (lazy initialization)
        /// </summary>
        private static void EnsureCacheLoaded()
        {
            // Double-checked: the unlocked test skips the lock once loaded, and the test inside
            // the lock stops two threads from loading twice.
            if (isCacheLoaded) return;

            lock (cacheLock)
            {
                if (isCacheLoaded) return;

                try
                {
                    var items = localRepository.Load(CurrentLocale);
                    foreach (var item in items)
                    {
                        cache[item.Code] = item.Text;
                    }
                    isCacheLoaded = true;
                }
                catch (Exception ex)
                {
                    log.Error("EnsureCacheLoaded error: {0}", ex.Message);
                }
            }
        }

        public static void LoadAsync()
        {
            Utils.Run(() =>
            {
                try
                {
                    DoLoad();
                }
                catch (Exception ex)
                {
                    log.Error("Load error: {0}", ex.Message);
                }
            });
        }

        private static void DoLoad()
        {
            // Remote codes come back as "form.code", matching the local store and cache keys;
            // local entries the server no longer returns are not removed.
            var items = remoteRepository.Load(CurrentLocale);
            localRepository.SaveAll("", CurrentLocale, items);
            // When any loaded text equals its own code, server rows whose I18nCode equals
            // I18nCaption are deleted; the items just saved locally and put in the cache still
            // hold those entries.
            if (items.Any(a => a.Code == a.Text))
                Db.ExecNonQuery("delete FROM sys_I18n where I18nCode = I18nCaption");

            // Update cache
            lock (cacheLock)
            {
                // Clear and refill happen inside one lock, so a concurrent Get sees either the old
                // set or the full new one.
                cache.Clear();
                foreach (var item in items)
                {
                    cache[item.Code] = item.Text;
                }
                isCacheLoaded = true;
            }
        }

        public static void WithDefault(IDictionary<string, string> items)
        {
            if (items == null) return;
            foreach (var item in items)
            {
                // Caller keys are stored under "Main." + key, so "btnOk" becomes "Main.btnOk".
                defaultStore["Main." + item.Key] = item.Value;
            }
        }

        public static void Save(string key, string text)
        {
            try
            {
                var item = new I18nItem { Code = key, Text = text };
                // Stored remotely first; if that throws, the local store, defaultStore and cache
                // stay unchanged and only a log line remains.
                remoteRepository.Save(CurrentLocale, item);
                localRepository.Save(CurrentLocale, item);
                defaultStore[key] = text;

                // Update cache
                lock (cacheLock)
                {
                    cache[key] = text;
                }
            }
            catch (Exception ex)
            {
                log.Error("Error save i18n: {0}, {1}", key, ex.Message);
            }
        }

        public static void Save(string prefix, Dictionary<string, string> texts)
        {
            try
            {
                // The remote repository takes short keys plus the prefix; the local store,
                // defaultStore and cache get the joined key, so prefix "F" and key "btnOk" give
                // "F.btnOk".
                remoteRepository.SaveAll(prefix, CurrentLocale, texts);
                var items = new List<I18nItem>();

                lock (cacheLock)
                {
                    foreach (var item in texts)
                    {
                        string ky = prefix + "." + item.Key;
                        items.Add(new I18nItem { Code = ky, Text = item.Value });
                        defaultStore[ky] = item.Value;

                        // Update cache
                        cache[ky] = item.Value;
                    }
                }

                localRepository.SaveAll(prefix, CurrentLocale, items);
            }
            catch (Exception ex)
            {
                log.Error("Error save list i18n: {0}", ex.Message);
            }
        }

        public static Dictionary<string, string> GetTexts(string prefix)
        {
            var texts = new Dictionary<string, string>();

            // Local codes are full keys; removing prefix + "." yields the short keys callers use,
            // so "F.btnOk" comes back as "btnOk".
            var localTexts = localRepository.GetTexts(CurrentLocale, prefix);
            int blankCount = 0;

            if (localTexts.Count > 0)
            {
                string lenght = prefix + ".";
                foreach (var item in localTexts)
                {
                    texts[item.Code.Replace(lenght, "")] = item.Text;

                    if (String.IsNullOrEmpty(item.Text)) blankCount++;
                }
            }

            // Only a blank local text triggers a refresh; when the local store has nothing for the
            // prefix, blankCount stays 0 and an empty dictionary returns without a remote call.
            if (blankCount > 0)
            {
                var remoteTexts = remoteRepository.GetTexts(CurrentLocale, prefix);
                foreach (var item in remoteTexts)
                {
                    // Remote codes are already short, so they go into the result as they are; each
                    // item's Code is then prefixed so the local upsert stores it under its full
                    // key.
                    texts[item.Code] = item.Text;
                    item.Code = prefix + "." + item.Code;
                }
                localRepository.SaveAll(prefix, CurrentLocale, remoteTexts);
            }

            return texts;
        }

        /// <summary>
        /// Always reads the server, returning short keys and refreshing the local store with full
        /// keys; the cache and defaultStore are not updated.
        /// </summary>
        public static Dictionary<string, string> GetRemoteTexts(string prefix)
        {
            var remoteTexts = remoteRepository.GetTexts(CurrentLocale, prefix);
            var texts = new Dictionary<string, string>();
            foreach (var item in remoteTexts)
            {
                texts[item.Code] = item.Text;
                item.Code = prefix + "." + item.Code;
            }
            localRepository.SaveAll(prefix, CurrentLocale, remoteTexts);
            return texts;
        }

        /// <summary>
        /// Get i18n text by key (O(1) from cache)
        /// </summary>
        public static string Get(string key, string def = "")
        {
            try
            {
                // Ensure cache is loaded
                EnsureCacheLoaded();

                string text;

                // Fast path: O(1) dictionary lookup
                lock (cacheLock)
                {
                    cache.TryGetValue(key, out text);
                }

                // An empty cached text counts as missing and falls through to defaultStore, then
                // to def.
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }

                // Fallback to default store
                defaultStore.TryGetValue(key, out text);
                if (!string.IsNullOrEmpty(text))
                {
                    return text;
                }

                // Return default
                return def;
            }
            catch (Exception ex)
            {
                log.Error("Error get i18n: {0}, {1}", key, ex.Message);
                // On error a null def becomes an empty string; the normal path returns def as
                // given, even null.
                return def ?? "";
            }
        }
    }
}
