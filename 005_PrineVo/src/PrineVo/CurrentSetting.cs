using System.IO;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;


namespace PrineVo {
	public static class GlobalEnv {
		public static string BaseDir {
			get {
				return TypeLoader.AppPath;
			}
		}

		/// <summary>
		/// Creates the Temp folder under the app folder when it is needed on access.
		/// </summary>
		public static string TempDir {
			get {
				var result = Path.Combine(BaseDir, "Temp");
				if (!File.Exists(result)) {
					TalriRo.Utils.File.CreateDirectory(result);
				}
				return result;
			}
		}

		public static string DatabaseDir {
			get {
				return Path.Combine(BaseDir, "Database");
			}
		}

		public static string DbSourcesDir {
			get {
				return Path.Combine(BaseDir, "DbSources");
			}
		}
		/// <summary>
		/// Captured once when the type loads, so attaching a debugger later does not change it.
		/// </summary>
		public static bool Debug = System.Diagnostics.Debugger.IsAttached;

		/// <summary>
		/// The interface languages: which one the designer captions are written in.
		/// </summary>
		public static readonly LanguageSet Languages = new LanguageSet();

		/// <summary>
		/// Colour palettes shared by the controls.
		/// </summary>
		public static readonly ColorSet Colors = new ColorSet();
	}

	public class ColorSet {
		/// <summary>
		/// Tile colours, taken in turn by the live tiles (LiveTileItem counts through them).
		/// </summary>
		public readonly System.Collections.Generic.List<System.Drawing.Color> MapColor = new System.Collections.Generic.List<System.Drawing.Color> {
			Controls.FlatColors.Blue, Controls.FlatColors.Teal, Controls.FlatColors.Orange, Controls.FlatColors.Purple,
			Controls.FlatColors.Mint, Controls.FlatColors.FireOpal, Controls.FlatColors.Indigo, Controls.FlatColors.Sky
		};
	}

	public class LanguageSet {
		/// <summary>
		/// True for the language of the designer captions (GlobalRequest.DefaultLange, "v"),
		/// ignoring case; an empty code counts as that language.
		/// </summary>
		public bool IsDefaultLang(string lang) {
			return string.IsNullOrEmpty(lang) || string.Equals(lang, GlobalRequest.Request.DefaultLange, System.StringComparison.OrdinalIgnoreCase);
		}
	}
	public class CurrentSetting {
	}
}
