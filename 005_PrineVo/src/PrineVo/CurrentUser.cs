/*
 * Holds the signed-in user's identity, group, employee code, locale and flags as process-wide
 * static state, which SetGlobal fills from a SysUser and the rest of the program reads through
 * static properties. SetGlobal assigns User before calling UserSetting.WithUser, so the loaded
 * settings are stamped with that user. It then picks the locale from the user record, else from
 * the saved settings, else Vietnamese, and applies the saved theme. Several getters read
 * UserSetting.Instance, which loads the settings file on first use. TrackData overwrites Notify
 * and, when provided, the Info contact strings, while the nested Api class holds base addresses
 * and relative endpoint paths.
 */
using TalriRo;
using TalriRo.Check;
using PrineVo.Controls;
using WelteRex;
using PrineVo;
using System;

namespace PrineVo
{
    public sealed class CurrentUser
    {
        /// <summary>
        /// True only while Checker reports a trial and SetIsSuper has not been called since the
        /// last SetGlobal, because SetGlobal resets IsSuper to false.
        /// </summary>
        public static bool NeedUpgrade { get => IsTrial && !IsSuper; }
        public static bool IsDebug { get => System.Diagnostics.Debugger.IsAttached; }
        public static string User { get; private set; }
        public static string NguoiTao { get; private set; }
        /// <summary>
        /// If User is null, the ?. yields null and the concatenation returns only the label prefix.
        /// </summary>
        public static string DisplayUser { get => "Người dùng: " + User?.ToUpper(); }
        public static int GroupID { get; private set; }
        public static string GroupName { get; private set; }
        public static string EmpID { get; private set; }
        public static string TenNVLap { get; private set; }
        public static I18nLocale CurrentLocale { get; private set; }
        public static Action AfterTrack { get; set; }
        public static string MaCNBP { get; private set; }
        /// <summary>
        /// Any locale other than en maps to "v", including the default vi set by SetGlobal.
        /// </summary>
        public static string Language { get => CurrentLocale == I18nLocale.en ? "e" : "v"; }
        public static bool xemBCTheoNVLapPhieu { get => UserSetting.Instance.XemBCTheoNVLapPhieu; }
        public static bool NhanThongBao { get => UserSetting.Instance.NhanThongBao; }
        public static string Notify { get; private set; }
        public static bool IsTrial { get => Checker.IsTrial; }
        public static string CompanyLabel { get; set; }
        public static bool IsAdminGroup { get; private set; }
        public static string FullName { get; private set; }
        public static bool IsSuper { get; private set; }
        public class Info
        {
            public static readonly string WebMail = "www.vendor.example - support@vendor.example";
            public static readonly string WebSydara = "https://vendor.example";
            public static readonly string WebEvvoLor = "http://www.software.example";
            public static readonly string Facebook = "https://www.facebook.com/vendorpage";
            public static readonly string Tawk = "https://software.example/chat.html";
            public static readonly string Youtube = "https://www.youtube.com/channel/CHANNEL_ID/playlists";
            public static readonly string VideoDemo = "http://software.example/video-phan-mem";
            public static string Hotline = "0900.000.001 (Support) - 0900.000.002 (Sales)";
            public static string Website = "";
            public static readonly string QcLogin = "https://software.example/ad/quang-cao-gg.html";
            /// <summary>
            /// Rebuilt on every read, so it follows AppTypes.Type if that changes at run time.
            /// </summary>
            public static string WebHelp { get => "http://www.software.example/huong-dan-phan-mem-full/" + AppTypes.Type; }
            public static string TutorialLink
            {
                get
                {
                    string sales = "https://www.youtube.com/playlist?list=PLAYLIST_SALES";
                    string hardware = "https://www.youtube.com/playlist?list=PLAYLIST_HARDWARE";
                    string hotel = "https://www.youtube.com/playlist?list=PLAYLIST_HOTEL";
                    string bill = "https://www.youtube.com/playlist?list=PLAYLIST_BILL";
                    string res = "https://www.youtube.com/playlist?list=PLAYLIST_RES";
                    // AppTypes.Type selects the playlist, and the database name narrows it. For
                    // example, "SALES" returns the sales list only when the lowercased database
                    // name contains "vlxd", and otherwise the hardware list. Types not listed fall
                    // through to the Youtube channel link.
                    switch (AppTypes.Type)
                    {
                        case "SALES":
                            if (DbConfig.Database.ToLower().Contains("vlxd")) return sales;
                            return hardware;
                        case "BILL":
                            // The test is negated: a "BILL" database whose name contains "res"
                            // gets the res list, and every other one gets the bill list.
                            if (!DbConfig.Database.ToLower().Contains("res")) return bill;
                            return res;
                        case "KHO": return hardware;
                        case "HOTEL": return hotel;
                    }
                    return Youtube;
                }
            }
        }
        /// <summary>
        /// Notify is always overwritten, even with null, but Hotline and Website are replaced only
        /// by non-empty values, so the built-in defaults survive an empty response.
        /// </summary>
        public static void TrackData(Check.HotNews data)
        {
            Notify = data.Notify;
            if (!string.IsNullOrEmpty(data.HotLine))
                Info.Hotline = data.HotLine;
            if (!string.IsNullOrEmpty(data.Website))
                Info.Website = data.Website;
        }
        /// <summary>
        /// Only EmpID and TenNVLap change; NguoiTao keeps the value SetGlobal copied from EmpID.
        /// </summary>
        public static void SetEmpID(string empid, string tennv = "")
        {
            EmpID = empid;
            TenNVLap = tennv;
        }
        /// <summary>
        /// The flag stays set until the next SetGlobal clears it, so this must be called after
        /// SetGlobal for it to last.
        /// </summary>
        public static void SetIsSuper()
        {
            IsSuper = true;
        }
        public static void SetGlobal(SysUser user)
        {
            IsSuper = false;
            User = user.UserID;
            // User must already be assigned here, because WithUser stamps the loaded settings with
            // CurrentUser.User.
            UserSetting.WithUser();
            // An empty EmpID or FullName falls back to UserID. For example, user "admin" with no
            // EmpID gets EmpID "admin", and so NguoiTao "admin".
            EmpID = string.IsNullOrEmpty(user.EmpID) ? user.UserID : user.EmpID;
            GroupID = user.GroupID;
            GroupName = user.GroupName;
            FullName = string.IsNullOrEmpty(user.FullName) ? user.UserID : user.FullName;
            NguoiTao = EmpID;
            IsAdminGroup = user.IsAdminGroup;
            MaCNBP = user.MaCNBP;
            // The user record takes priority, then the locale saved in the settings file, and
            // Vietnamese is the last resort.
            if (user.CurrentLocale != null)
            {
                CurrentLocale = user.CurrentLocale.Value;
            }
            else if (UserSetting.Instance.CurrentLocale != null)
            {
                CurrentLocale = UserSetting.Instance.CurrentLocale.Value;
            }
            else
            {
                CurrentLocale = I18nLocale.vi;
            }

            // A saved color wins over a saved style. The migrated hex is written back to the
            // in-memory settings but is not saved here.
            if (!string.IsNullOrEmpty(UserSetting.Instance.ThemeColor))
            {
                UserSetting.Instance.ThemeColor = SydaraTheme.MigrateThemeHex(UserSetting.Instance.ThemeColor);
                FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(UserSetting.Instance.ThemeColor));
            }
            else if (Enum.TryParse<FlatThemeStyle>(UserSetting.Instance.ThemeStyle, out FlatThemeStyle themeStyle))
            {
                FlatGlobalLayout.ApplyThemeStyle(themeStyle);
            }
        }

        /// <summary>
        /// Persists first, then updates the property. SaveConfig logs errors instead of throwing,
        /// so CurrentLocale changes even if the file write fails.
        /// </summary>
        public static void ChangeLocale(I18nLocale locale)
        {
            UserSetting.Instance.CurrentLocale = locale;
            UserSetting.SaveConfig();
            CurrentLocale = locale;
        }
        /// <summary>
        /// Public mutable strings: the paths start with a slash and carry no host.
        /// </summary>
        public class Api
        {
            public static string BASE_API = "http://api.software.example";
            public static string BASE_API_FALLBACK = "https://api.vendor.example";
            public static string API_REGISTER = "/api/soft/register";
            public static string API_CHECK = "/api/soft/check";
            public static string API_TRACK = "/api/soft/track";

            //V2 Cloud endpoints
            public static string API_REGISTER_V2 = "/api/soft/register-v2";
            public static string API_CHECK_V2 = "/api/soft/check-v2";
            public static string API_TRACK_V2 = "/api/soft/track-v2";
            //Down
            public static string BaseDownloadUrl = "http://download.software.example";
        }
    }
}
