/*
 * Supplies UI text by looking keys up in I18nProvider, with Vietnamese fallbacks. The Paging texts
 * and Processing skip the lookup and return built-in English strings when the provider locale is
 * English or the user's Language is e or en, ignoring case. Otherwise they go through Get. Get
 * turns a null or empty lookup into the default, and the caption helpers remove line breaks so the
 * text fits on one line.
 */
using System;
using TalriRo;

namespace PrineVo
{
	public class I18n
	{
		public class Paging {
			public static bool IsEnglish => I18nProvider.CurrentLocale == I18nLocale.en || string.Equals(CurrentUser.Language, "e", StringComparison.OrdinalIgnoreCase) || string.Equals(CurrentUser.Language, "en", StringComparison.OrdinalIgnoreCase);

			public static string PageSizeLabel => IsEnglish ? "Page size:" : Get ("paging.pageSize", "Số dòng:");

			public static string PageSizeTooltip => IsEnglish ? "Rows per page" : Get ("paging.pageSizeTooltip", "Số dòng trên mỗi trang");

			public static string Custom => IsEnglish ? "Custom..." : Get ("paging.custom", "Tùy chọn...");

			public static string Prompt => IsEnglish ? "Enter number of rows per page:" : Get ("paging.prompt", "Nhập số dòng trên mỗi trang:");

			public static string Title => IsEnglish ? "Page Size" : Get ("paging.title", "Kích thước trang");

			public static string Subtitle => IsEnglish ? "Enter or select the number of rows displayed per page" : Get ("paging.subtitle", "Chọn hoặc nhập số dòng hiển thị trên mỗi trang");

			public static string Presets => IsEnglish ? "Quick presets:" : Get ("paging.presets", "Chọn nhanh:");

			public static string Hint => IsEnglish ? "💡 Recommended: 200 - 1,000 rows for smooth scrolling and fast loading." : Get ("paging.hint", "💡 Khuyến nghị: 200 - 1.000 dòng để cuộn mượt và tải dữ liệu nhanh.");

			public static string Apply => IsEnglish ? "Apply" : Get ("paging.apply", "Áp dụng");

			public static string Cancel => IsEnglish ? "Cancel" : Get ("paging.cancel", "Hủy bỏ");

			public static string All => IsEnglish ? "All" : Get ("paging.all", "Tất cả");
		}

		/// <summary>
		/// Looks up the key with an empty default. A null result falls back to the defaultStore
		/// entry, or to the key itself. Line breaks become spaces, so "A\r\nB" gives "A B".
		/// </summary>
		public static string GetFormCaption(string frm) {
			var s = I18nProvider.Get(frm, "");
			if(s == null) {
				I18nProvider.defaultStore.TryGetValue(frm, out var defStr);
				return defStr == null ? frm : defStr;
			}
			s = s.Replace("\r\n", " ").Replace("\n", " ");
			return s;
		}

		/// <summary>
		/// Tries "Main." + key first, then the bare key, and returns the key when both are null.
		/// Line breaks are removed with no space, so "A\nB" gives "AB".
		/// </summary>
		public static string GetTileText (string key, string defVal = "") {
			var s = I18nProvider.Get ("Main." + key, defVal);
			if (s == null)
				s = I18nProvider.Get (key, defVal);
			return s == null ? key : s?.Replace ("\r\n", "").Replace("\n", "");
		}

		public static string Translate (string key, string def = "")
		{
			return Get (key, def);
		}

		/// <summary>
		/// An empty result counts as missing, so a key stored as an empty string still yields
		/// defVal, and a null defVal becomes an empty string.
		/// </summary>
		public static string Get (string key, string defVal = "") {
			var s = I18nProvider.Get (key, defVal);
			return string.IsNullOrEmpty (s) ? (defVal ?? "") : s;
		}

		public static void CacheProperty (string form, string field, string text) {
		}

		public class Msg
		{
			/// <summary>
			/// These message texts have an empty default, so a key that is not found gives an empty
			/// string.
			/// </summary>
			public static string MsgClose => Get ("msg.confirmClose", "");

			public static string MsgCheck => Get ("msg.checkSuccess", "");

			public static string MsgNotExist => Get ("msg.fileNotFound", "");

			public static string MsgDataExist => Get ("msg.exists", "");

			public static string MsgTitle => Get ("msg.title", "");

			public static string MsgUpdateOk => Get ("msg.updateSuccess", "");

			public static string MsgUpdateError => Get ("msg.updateFail", "");

			public static string MsgDeleteError => Get ("msg.deleteFail", "");

			public static string MsgDeleteOk => Get ("msg.deleteSuccess", "");

			public static string MsgDeleteQuestion => Get ("msg.confirmDelete", "");

			public static string MsgNotSupport => Get ("msg.notSupport", "");

			public static string MsgAccessDenied => Get ("msg.accessDenied", "");

			public static string MsgLoadDataError => Get ("msg.loadDataFail", "");

			public static string MsgSupport => Get ("msg.supportText", "");

			public static string F1Text => Get ("msg.helpText", "");

			public static string Msg_ExistRef => Get ("msg.refExists", "");

			public static string Msg12_ExistBom => Get ("msg.bomExists", "");

			public static string Msg12_ExistQTSX => Get ("msg.qtsxExists", "");

			public static string Btn_F6_Loading => Get ("btn.f6.loading", "");

			public static string Btn_F6 => Get ("btn.f6", "");

			public static string Btn_FilterConditions => Get ("btn.filterConditions", "Điều kiện lọc");

			/// <summary>
			/// Repeats the English check from Paging.IsEnglish, so Processing skips the lookup in
			/// English sessions.
			/// </summary>
			public static string Processing => (I18nProvider.CurrentLocale == I18nLocale.en
				|| string.Equals(CurrentUser.Language, "e", StringComparison.OrdinalIgnoreCase)
				|| string.Equals(CurrentUser.Language, "en", StringComparison.OrdinalIgnoreCase))
				? "Processing..." : Get ("msg.processing", "Đang xử lý...");
		}

		public static string Processing => Msg.Processing;
	}
}
