/*
 * Resolves display text for forms, tiles, paging controls and messages from I18nProvider, each
 * with its own fallback for a missing key. Get is the common path: a null or empty lookup gives
 * the default value, or an empty string when that default is null. The paging and Processing texts
 * return fixed English strings when the locale is English or the user's language is "e" or "en".
 * Otherwise they look up a key with a Vietnamese default. Every text is a computed property, so a
 * language change shows on the next read.
 */
using System.Windows.Forms;
using TalriRo;

namespace PrineVo
{
    public class I18n
    {


        /// <summary>
        /// Only a null result falls back, first to defaultStore and then to frm itself. A found
        /// caption has its line breaks turned into spaces so it stays on one line.
        /// </summary>
        public static string GetFormCaption(string frm)
        {
            var s = I18nProvider.Get(frm, "");
            if (s == null)
            {
                I18nProvider.defaultStore.TryGetValue(frm, out string result);
                return result == null ? frm : result;
            }
            s = s.Replace("\r\n", " ").Replace("\n", " ");
            return s; 
        }

        /// <summary>
        /// Tries "Main." + key first, then key alone; a miss gives defVal, so callers keep their
        /// own text. Line breaks are removed with no space, unlike GetFormCaption.
        /// </summary>
        public static string GetTileText(string key, string defVal = "")
        {
            string s = I18nProvider.Get("Main." + key, "");
            if (string.IsNullOrEmpty(s))
            {
                s = I18nProvider.Get(key, defVal);
            }
            // "Main." + key is tried first so tile-specific text wins over the plain key; when the
            // second lookup also gives null, the key itself is shown.
            return s == null ? key :
                s.Replace("\r\n", "").Replace("\n", "");
        }

        public static string Processing => I18n.Msg.Processing;

        /// <summary>
        /// English is chosen by either the provider locale or the user's language code, compared
        /// case-insensitively, so a user set to "E" also gets English.
        /// </summary>
        public class Paging
        {
            // Kiểm tra nhanh ngôn ngữ hiện tại
            public static bool IsEnglish => 
                I18nProvider.CurrentLocale == I18nLocale.en || 
                string.Equals(CurrentUser.Language, "e", System.StringComparison.OrdinalIgnoreCase) ||
                string.Equals(CurrentUser.Language, "en", System.StringComparison.OrdinalIgnoreCase);

            /// <summary>
            /// English texts skip the lookup entirely, so the paging keys only affect non-English
            /// display.
            /// </summary>
            public static string PageSizeLabel => IsEnglish ? "Page size:" : I18n.Get("paging.pageSize", "Số dòng:");
            public static string PageSizeTooltip => IsEnglish ? "Rows per page" : I18n.Get("paging.pageSizeTooltip", "Số dòng trên mỗi trang");
            public static string Custom => IsEnglish ? "Custom..." : I18n.Get("paging.custom", "Tùy chọn...");
            public static string Prompt => IsEnglish ? "Enter number of rows per page:" : I18n.Get("paging.prompt", "Nhập số dòng trên mỗi trang:");
            public static string Title => IsEnglish ? "Page Size" : I18n.Get("paging.title", "Kích thước trang");
            public static string Subtitle => IsEnglish ? "Enter or select the number of rows displayed per page" : I18n.Get("paging.subtitle", "Chọn hoặc nhập số dòng hiển thị trên mỗi trang");
            public static string Presets => IsEnglish ? "Quick presets:" : I18n.Get("paging.presets", "Chọn nhanh:");
            public static string Hint => IsEnglish ? "💡 Recommended: 200 - 1,000 rows for smooth scrolling and fast loading." : I18n.Get("paging.hint", "💡 Khuyến nghị: 200 - 1.000 dòng để cuộn mượt và tải dữ liệu nhanh.");
            public static string Apply => IsEnglish ? "Apply" : I18n.Get("paging.apply", "Áp dụng");
            public static string Cancel => IsEnglish ? "Cancel" : I18n.Get("paging.cancel", "Hủy bỏ");
            public static string All => IsEnglish ? "All" : I18n.Get("paging.all", "Tất cả");
        }

        public static string Translate(string key, string def = "")
        { 
            return  Get(key, def);
        }

        /// <summary>
        /// A lookup that returns null or empty falls to defVal, so Get("x") with no entry returns
        /// "" and never null.
        /// </summary>
        public static string Get(string key , string defVal = ""){
            // Tra cứu trên Memory Cache (Tức thì)
            var val = I18nProvider.Get(key, defVal);
            if (!string.IsNullOrEmpty(val)) return val;

            return defVal ?? "";
        }
        public static void CacheProperty(string form, string field, string text)
        {
        }
        /// <summary>
        /// Msg
        /// Dont use static Msg.File for update language
        /// </summary>
        public class Msg
        {
            /// <summary>
            /// Each message uses an empty default, so a missing key shows as an empty string rather
            /// than the key name.
            /// </summary>
            public static string MsgClose
             => I18n.Get("msg.confirmClose", "");
            public static string MsgCheck => I18n.Get("msg.checkSuccess", "");
            public static string MsgNotExist => I18n.Get("msg.fileNotFound", "");
            public static string MsgDataExist => I18n.Get("msg.exists", "");
            public static string MsgTitle => I18n.Get("msg.title", "");
            public static string MsgUpdateOk => I18n.Get("msg.updateSuccess", "");
            public static string MsgUpdateError => I18n.Get("msg.updateFail", "");
            public static string MsgDeleteError => I18n.Get("msg.deleteFail", "");
            public static string MsgDeleteOk => I18n.Get("msg.deleteSuccess", "");
            public static string MsgDeleteQuestion => I18n.Get("msg.confirmDelete", "");
            public static string MsgNotSupport => I18n.Get("msg.notSupport", "");
            public static string MsgAccessDenied => I18n.Get("msg.accessDenied", "");
            public static string MsgLoadDataError => I18n.Get("msg.loadDataFail", "");
            public static string MsgSupport => I18n.Get("msg.supportText", "");
            public static string F1Text
                    => I18n.Get("msg.helpText", "");

            public static string Msg_ExistRef => I18n.Get("msg.refExists", "");
            public static string Msg12_ExistBom => I18n.Get("msg.bomExists", "");

            public static string Msg12_ExistQTSX => I18n.Get("msg.qtsxExists", "");
            public static string Btn_F6_Loading => I18n.Get("btn.f6.loading", "");
            public static string Btn_F6 => I18n.Get("btn.f6", "");
            public static string Btn_FilterConditions => I18n.Get("btn.filterConditions", "Điều kiện lọc");
            /// <summary>
            /// Repeats the Paging.IsEnglish test inline; I18n.Processing above reads this property.
            /// </summary>
            public static string Processing
            => (I18nProvider.CurrentLocale == I18nLocale.en || 
                string.Equals(CurrentUser.Language, "e", System.StringComparison.OrdinalIgnoreCase) || 
                string.Equals(CurrentUser.Language, "en", System.StringComparison.OrdinalIgnoreCase))
               ? "Processing..." : I18n.Get("msg.processing", "Đang xử lý...");
        }
    }
}
