/*
 * Holds the signed-in user's identity, group, locale and branch as static state for the whole
 * process, along with fixed endpoint and help-link strings. SetGlobal copies a SysUser into these
 * properties after login. It sets User first and then calls UserSetting.WithUser, so the shared
 * settings row carries that name before locale and theme are read from it. ChangeLocale writes the
 * chosen locale to UserSetting and saves it, and SetGlobal falls back to that saved value when the
 * account row has no locale. TrackData replaces the notice and contact strings from a HotNews
 * payload.
 */
using TalriRo;
using TalriRo.Check;
using PrineVo.Controls;
using PrineVo.Properties;
using NLog;
using System;
using System.Windows.Forms;

namespace PrineVo
{
    public sealed class CurrentUser
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// True only for a trial build used by an account that IsSuper does not match; both parts
        /// are evaluated again on each read.
        /// </summary>
        public static bool NeedUpgrade => IsTrial && !IsSuper;
        public static bool IsDebug => System.Diagnostics.Debugger.IsAttached;
        public static string User { get; private set; }
        public static string NguoiTao { get; private set; }
        /// <summary>
        /// Before SetGlobal runs, User is null, so the null-conditional yields the prefix followed
        /// by an empty name.
        /// </summary>
        public static string DisplayUser => $"Người dùng: {User?.ToUpper()}";
        public static int GroupID { get; private set; }
        public static string GroupName { get; private set; }
        public static string EmpID { get; private set; }
        public static string TenNVLap { get; private set; }
        public static I18nLocale CurrentLocale { get; private set; }
        /// <summary>
        /// A public mutable field rather than a property, so any code can reassign the branch code;
        /// it starts as "TCT".
        /// </summary>
        public static string Branch = "TCT";
        public static string MaCNBP { get; private set; }
        /// <summary>
        /// Maps the locale to a one-letter code: en gives "e" and every other locale gives "v".
        /// </summary>
        public static string Language
        {
            get
            {
                if (CurrentLocale == I18nLocale.en)
                    return "e";
                else return "v";
            }
        }
        /// <summary>
        /// Read through UserSetting.Instance, so the first access loads, migrates or creates the
        /// settings row if nothing has loaded it yet.
        /// </summary>
        public static bool xemBCTheoNVLapPhieu => UserSetting.Instance.XemBCTheoNVLapPhieu;
        public static bool NhanThongBao => UserSetting.Instance.NhanThongBao;
        public static string Notify { get; private set; }
        public static bool IsTrial => Checker.IsTrial;
        public static string CompanyLabel { get; set; }
        public static bool IsAdminGroup { get; private set; }
        public static string FullName { get; private set; }
        /// <summary>
        /// Exact, case-sensitive comparison with one fixed account name; a null User gives false.
        /// </summary>
        public static bool IsSuper => "cyvavel".Equals(User);

        /// <summary>
        /// Notify is always replaced, even with null. Hotline and Website keep their current values
        /// when the payload's field is null or empty.
        /// </summary>
        public static void TrackData(HotNews data)
        {
            CurrentUser.Notify = data.Notify;
            if (!string.IsNullOrEmpty(data.HotLine))
                CurrentUser.Info.Hotline = data.HotLine;
            if (!string.IsNullOrEmpty(data.Website))
                CurrentUser.Info.Website = data.Website;
        }

        public static Action AfterTrack { get; set; }

        /// <summary>
        /// tennv defaults to an empty string, so calling with only empid clears any earlier
        /// TenNVLap.
        /// </summary>
        public static void SetEmpID(string empid, string tennv = "")
        {
            EmpID = empid;
            TenNVLap = tennv;
        }
        public static void SetGlobal(SysUser user)
        {
            // User must be set before WithUser, which copies this name onto the loaded setting
            // row; swapping the two lines would leave the row with the previous name or with none.
            User = user.UserID;
            UserSetting.WithUser();

            // A blank EmpID or FullName falls back to the login ID. For example, UserID "u1" with
            // EmpID "" gives EmpID "u1", and NguoiTao also becomes "u1".
            EmpID = string.IsNullOrEmpty(user.EmpID) ? user.UserID : user.EmpID;
            GroupID = user.GroupID;
            GroupName = user.GroupName;
            FullName = string.IsNullOrEmpty(user.FullName) ? user.UserID : user.FullName;
            NguoiTao = EmpID;
            IsAdminGroup = user.IsAdminGroup;
            MaCNBP = user.MaCNBP;

            // Locale: Ưu tiên từ Database (User/Group), fallback sang Setting Local, default 'vi'
            if (user.CurrentLocale.HasValue)
            {
                CurrentLocale = user.CurrentLocale.Value;
            }
            else if (UserSetting.Instance.CurrentLocale.HasValue)
            {
                // Reached only when the account row has a null locale; this is the value
                // ChangeLocale saved.
                CurrentLocale = UserSetting.Instance.CurrentLocale.Value;
            }
            else
            {
                CurrentLocale = I18nLocale.vi;
            }

            // màu sắc giao diện
            if (!string.IsNullOrEmpty(UserSetting.Instance.ThemeColor))
            {
                // A saved ThemeColor wins over ThemeStyle. ThemeStyle is used only when the color
                // is null or empty and the style parses as a FlatThemeStyle name; otherwise the
                // theme is left as it is.
                FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(UserSetting.Instance.ThemeColor));
            }
            else if (Enum.TryParse<FlatThemeStyle>(UserSetting.Instance.ThemeStyle, out FlatThemeStyle style))
            {
                FlatGlobalLayout.ApplyThemeStyle(style);
            }
        }

        /// <summary>
        /// Đổi ngôn ngữ và lưu vào UserSettings
        /// </summary>
        public static void ChangeLocale(I18nLocale locale)
        {
            // The setting is saved before the static property changes. SaveConfig logs its own
            // errors and does not rethrow them, so CurrentLocale is updated even if the file write
            // fails.
            UserSetting.Instance.CurrentLocale = locale;
            UserSetting.SaveConfig();
            CurrentLocale = locale;
        }

        /// <summary>
        /// Base addresses and relative paths for the register, check and track calls, all kept in
        /// public static fields that are not readonly, so they can be reassigned at run time.
        /// </summary>
        public class Api
        {
            public static string BASE_API = "http://api.evvolor.example";
            public static string API_REGISTER = "/api/soft/register";
            public static string API_CHECK = "/api/soft/check";
            public static string API_TRACK = "/api/soft/track";
            public static string API_REGISTER_V2 = "/api/soft/register-v2";
            public static string API_CHECK_V2 = "/api/soft/check-v2";
            public static string API_TRACK_V2 = "/api/soft/track-v2";
            public static string BaseDownloadUrl = "http://download.evvolor.example";
        }

        /// <summary>
        /// Contact and help strings. Hotline and Website are mutable so TrackData can replace them,
        /// the other fields are readonly, and WebHelp and TutorialLink are computed on each read.
        /// </summary>
        public class Info
        {
            public static readonly string WebMail = "www.sydara.example - support@sydara.example";
            public static readonly string WebSydara = "https://sydara.example";
            public static readonly string WebEvvoLor = "http://www.evvolor.example";
            public static string WebHelp
            {
                get
                {
                    // Appends the current app type code to the guide path, so the value follows
                    // AppTypes.Type at the moment of the read.
                    return $"http://www.evvolor.example/huong-dan-phan-mem-full/{TalriRo.AppTypes.Type}";
                }
            }
            // Facebook chat
            public static readonly string Facebook = "https://www.facebook.com/sydarajsc";
            public static readonly string Tawk = "https://evvolor.example/chat.html";
            public static readonly string Youtube = "https://www.youtube.com/channel/UCexamplechannel000000000/playlists";
            public static string TutorialLink
            {
                get
                {
                    string VLXDLink = "https://www.youtube.com/playlist?list=PLexampleplaylist0000000001";
                    string BILLLink = "https://www.youtube.com/playlist?list=PLexampleplaylist0000000002";
                    string RESLink = "https://www.youtube.com/playlist?list=PLexampleplaylist0000000003";
                    string KHOLink = "https://www.youtube.com/playlist?list=PLexampleplaylist0000000004";
                    string HOTELLink = "https://www.youtube.com/playlist?list=PLexampleplaylist0000000005";
                    // Chooses a playlist by app type. For SALES and BILL it also checks whether
                    // the lower-cased database name contains a marker. For example, SALES with
                    // database "VLXD_01" gives the VLXD playlist, SALES with "shop" gives the KHO
                    // one, and an unlisted type gives the channel link.
                    switch (TalriRo.AppTypes.Type)
                    {
                        case "SALES":
                            if (WelteRex.DbConfig.Database.ToLower().Contains("vlxd"))
                                return VLXDLink;
                            else return KHOLink;
                        case "BILL":
                            if (WelteRex.DbConfig.Database.ToLower().Contains("res"))
                                return RESLink;
                            else return BILLLink;
                        case "HOTEL":
                            return HOTELLink;
                        case "KHO":
                            return KHOLink;
                        default:
                            return Youtube;
                    }
                }
            }
            public static readonly string VideoDemo = "http://evvolor.example/video-phan-mem";
            public static string Hotline = "0900.000.001 (Mr.A) - 0900.000.002 (Mr.B)";
            /// <summary>
            /// Starts empty and stays empty until TrackData receives a non-empty website.
            /// </summary>
            public static string Website = "";
            public static readonly string QcLogin = "https://evvolor.example/ad/quang-cao-gg.html";
        }
    }

    /// <summary>
    /// Account row that SetGlobal reads for identity, employee, group, branch, admin flag and
    /// locale.
    /// </summary>
    public class SysUser
    {
        public string UserID { get; set; }
        public string FullName { get; set; }
        public string Password { get; set; }
        public string Salt { get; set; }
        public int GroupID { get; set; }
        public string GroupName { get; set; }
        public string EmpID { get; set; }
        public string MaCNBP { get; set; }
        public string QLBoPhan { get; set; }
        public bool LaQuanLy { get; set; }
        public bool IsAdminGroup { get; set; }
        /// <summary>
        /// Null means the account has no stored locale, which sends SetGlobal to the local setting
        /// and then to vi.
        /// </summary>
        public I18nLocale? CurrentLocale { get; set; }
    }
}
