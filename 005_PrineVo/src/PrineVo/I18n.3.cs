/*
 * Looks up localized strings through `I18nProvider`, applying per-purpose fallbacks and newline
 * handling.
 */
using System;

namespace PrineVo
{
    public class I18n
    {
        /// <summary>
        /// Each property calls `Get` on every read, so a key without a translation yields an empty
        /// string.
        /// </summary>
        public class Msg
        {
            public static string MsgClose=> Get("msg.confirmClose");
            public static string MsgCheck => Get("msg.checkSuccess");
            public static string MsgNotExist => Get("msg.fileNotFound");
            public static string MsgDataExist => Get("msg.exists");
            public static string MsgTitle => Get("msg.title");
            public static string MsgUpdateOk=> Get("msg.updateSuccess");
            public static string MsgUpdateError => Get("msg.updateFail");
            public static string MsgDeleteError => Get("msg.deleteFail");
            public static string MsgDeleteOk => Get("msg.deleteSuccess");
            public static string MsgDeleteQuestion => Get("msg.confirmDelete");
            public static string MsgNotSupport => Get("msg.notSupport");
            public static string MsgAccessDenied => Get("msg.accessDenied");
            public static string MsgLoadDataError => Get("msg.loadDataFail");
            public static string MsgSupport => Get("msg.supportText");
            public static string F1Text => Get("msg.helpText");
            public static string Msg_ExistRef => Get("msg.refExists");
            public static string Msg12_ExistBom => Get("msg.bomExists");
            public static string Msg12_ExistQTSX => Get("msg.qtsxExists");
        }
        public static string GetFormCaption(string frm)
        {
            // When the provider returns null, the method tries `defaultStore`, then falls back to
            // the key itself. Found captions have line breaks turned into spaces.
            var s = I18nProvider.Get(frm);
            if (s == null)
            {
                I18nProvider.defaultStore.TryGetValue(frm, out s);
                return s == null ? frm : s;
            }
            s = s.Replace("\r\n", " ").Replace("\n", " ");
            return s;
        }
        public static string GetTileText(string key, string defVal = "")
        {
            // Tries "Main." plus the key first, then the bare key. Line breaks are removed
            // outright, not replaced with spaces. If both lookups return null, the key itself is
            // returned.
            var s = I18nProvider.Get("Main." + key, defVal);
            if (s == null) s = I18nProvider.Get(key, defVal);
            return s == null ? key : s.Replace("\r\n", "").Replace("\n", "");
        }
        public static string Translate(string key, string def = "")
        {
            return Get(key, def);
        }
        public static string Get(string key, string defVal = "")
        {
            var s = I18nProvider.Get(key, defVal);
            // Returns the looked-up text when it is non-empty. Otherwise it returns `defVal`, or
            // an empty string when `defVal` is null.
            return !string.IsNullOrEmpty(s) ? s : defVal == null ? "" : defVal;
        }
        /// <summary>
        /// Cache dữ liệu
        /// </summary>
        /// <param name="form"></param>
        /// <param name="field"></param>
        /// <param name="text"></param>
        public static void CacheProperty(string form, string field, string text)
        {
        }
    }

}
