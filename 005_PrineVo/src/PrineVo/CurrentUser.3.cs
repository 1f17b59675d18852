using NLog;
using TalriRo;
using TalriRo.Check;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using PrineVo.Controls;
using WelteRex;

namespace PrineVo
{
    /// <summary>
    /// Static state of the logged-in session, filled by SetGlobal after login and read across the
    /// application.
    /// </summary>
    public sealed class CurrentUser
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The super account is never asked to upgrade, even on a trial.
        /// </summary>
        public static bool NeedUpgrade { get { return IsTrial && !IsSuper; } }
        public static bool IsDebug { get { return Debugger.IsAttached; } }
        /// <summary>
        /// Mã đăng nhập
        /// </summary>
        public static string User { get; private set; }
        public static string NguoiTao { get; private set; }
        /// <summary>
        /// Tên đăng nhập hiển thị trên tiêu đề samời.
        /// </summary>
        public static string DisplayUser { get { return "Người dùng: " + (User?.ToUpper()); } }
        /// <summary>
        /// Nhóm người dùng. ID
        /// </summary>
        public static int GroupID { get; private set; }
        /// <summary>
        /// Nhóm người dùng. Tên
        /// </summary>
        public static string GroupName { get; private set; }
        /// <summary>
        /// Mã nhân viên lập phiếu khi đăng nhập
        /// </summary>
        public static string EmpID { get; private set; }

        public static string TenNVLap { get; private set; }

        public static I18nLocale CurrentLocale { get; private set; } = I18nLocale.vi;

        public static string MaCNBP { get; private set; }

        /// <summary>
        /// One-letter language code: "e" only for English, "v" for every other locale.
        /// </summary>
        public static string Language
        {
            get
            {
                if (CurrentLocale == I18nLocale.en)
                    return "e";
                else
                    return "v";
            }
        }

        /// <summary>
        /// Xem báo cáo theo người lập phiếu
        /// </summary>
        public static bool xemBCTheoNVLapPhieu => UserSetting.Instance.XemBCTheoNVLapPhieu;

        /// <summary>
        /// Không nhận thông báo mới
        /// </summary>
        public static bool NhanThongBao => UserSetting.Instance.NhanThongBao;
        /// <summary>
        /// Thời gian sử dụng bản dùng thử
        /// </summary>
        public static string Notify { get; private set; }

        public static bool IsTrial
        {
            get
            {
                return Checker.IsTrial;
            }
        }

        public static string CompanyLabel { get; set; }

        /// <summary>
        /// Applies notice data from the server; an empty hotline or website keeps the current value
        /// in Info.
        /// </summary>
        public static void TrackData(HotNews data)
        {
            Notify = data.Notify;
            if ((!string.IsNullOrEmpty(data.HotLine)))
            {
                CurrentUser.Info.Hotline = data.HotLine;
            }

            if (!string.IsNullOrEmpty(data.Website))
            {
                CurrentUser.Info.Website = data.Website;
            }
        }
        public static bool IsAdminGroup { get; private set; }

        public static string FullName { get; private set; }

        /// <summary>
        /// Quản trị cao nhất.
        /// </summary>
        public static bool IsSuper => "sydarasoft".Equals(User);

        public static Action AfterTrack { get; set; }

        public static string Branch = "TCT";

        /// <summary>
        /// Thiết lập nhân viên lập phiếu cho báo cáo.
        /// </summary>
        /// <param name="empid"></param>
        /// <param name="tennv"></param>
        public static void SetEmpID(string empid, string tennv = "")
        {
            EmpID = empid;
            TenNVLap = tennv;
        }

        /// <summary>
        /// Cập nhật giá trị sau khi đăng nhập. Lưu ý cũng sẽ cập nhật Global.UserName
        /// </summary>
        /// <param name="user"></param>
        public static void SetGlobal(SysUser user)
        {
            // User must be set before UserSetting.WithUser, which loads the settings row keyed by
            // CurrentUser.User; in the other order the previous user's row or a default row would
            // load.
            User        = user.UserID;
            UserSetting.WithUser();
            // A missing employee id or full name falls back to the login id, so both always have a
            // value when UserID does.
            EmpID       = string.IsNullOrEmpty(user.EmpID) ? user.UserID : user.EmpID;
            GroupID     = user.GroupID;
            GroupName   = user.GroupName;
            FullName    = string.IsNullOrEmpty(user.FullName) ? user.UserID : user.FullName;
            // Creator id mirrors EmpID after that fallback.
            NguoiTao    = EmpID;
            IsAdminGroup= user.IsAdminGroup;
            MaCNBP      = user.MaCNBP;
            // Locale priority: the account record first, then the locally saved preference, then
            // Vietnamese.
            if (user.CurrentLocale.HasValue)
            {
                CurrentLocale = user.CurrentLocale.Value;
            }
            else if (UserSetting.Instance.CurrentLocale.HasValue)
            {
                CurrentLocale = UserSetting.Instance.CurrentLocale.Value;
            }
            else
            {
                CurrentLocale = I18nLocale.vi;
            }
            // A saved colour takes precedence; the style applies only when no colour is stored and
            // its name parses as a FlatThemeStyle. With neither, the current theme stays.
            if (!string.IsNullOrEmpty(UserSetting.Instance.ThemeColor))
            {
                FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(UserSetting.Instance.ThemeColor));
            }
            else if (Enum.TryParse(UserSetting.Instance.ThemeStyle, out FlatThemeStyle s))
            {
                FlatGlobalLayout.ApplyThemeStyle(s);
            }
        }

        /// <summary>
        /// Saves before switching in memory; a failed save is only logged, so the locale still
        /// changes for this session.
        /// </summary>
        public static void ChangeLocale(I18nLocale locale)
        {
            UserSetting.Instance.CurrentLocale = locale;
            UserSetting.SaveConfig();
            CurrentLocale = locale;
        }

        public class Info
        {
            public static string WebHelp => @"http://www.vendor.example/huong-dan-phan-mem-full/" + AppTypes.Type;
            /// <summary>
            /// Video hướng dẫn cho phần mềm đang cài đặt
            /// </summary>
            public static string TutorialLink
            {
                get
                {
                    string Tinhoc = "https://www.youtube.com/playlist?list=PLAYLIST_ID_A";
                    string Net = "https://www.youtube.com/playlist?list=PLAYLIST_ID_B";
                    string Hotel = "https://www.youtube.com/playlist?list=PLAYLIST_ID_C";
                    string Restaurent = "https://www.youtube.com/playlist?list=PLAYLIST_ID_D";
                    string Spa = "https://www.youtube.com/playlist?list=PLAYLIST_ID_E";


                    // Playlist chosen by app type; for SALES and BILL the database name, compared
                    // lower-case, narrows it further. Any other type falls back to the channel
                    // page.
                    switch (AppTypes.Type)
                    {
                        case "SALES":
                            if (DbConfig.Database.ToLower().Contains("vlxd")) return Tinhoc;
                            return Net;
                        case "BILL":
                            if (DbConfig.Database.ToLower().Contains("res")) return Restaurent;
                            return Spa;
                        case "HOTEL":
                            return Hotel;
                        case "KHO":
                            return Net;
                        default:
                            return Youtube;
                    }
                }
            }
            public static readonly string WebMail    = @"www.company.example - support@company.example";
            public static readonly string WebSydara = @"https://company.example";
            public static readonly string WebEvvoLor  = @"http://www.vendor.example";
            public static readonly string Facebook   = @"https://www.facebook.com/companypage";
            public static readonly string Tawk       = "https://vendor.example/chat.html";
            public static readonly string Youtube    = @"https://www.youtube.com/channel/CHANNEL_ID/playlists";
            public static readonly string VideoDemo  = "http://vendor.example/video-phan-mem";
            /// <summary>
            /// Not readonly because TrackData overwrites Hotline and Website at runtime.
            /// </summary>
            public static string Hotline    = "0900.000.001 (Mr.Nam) - 0900.000.002 (Mr.Minh)";
            public static string Website    = "";
            public static readonly string QcLogin = "https://vendor.example/ad/quang-cao-gg.html";
        }

        public class Api
        {
            public static string BASE_API = @"http://api.vendor.example";
            public static string API_REGISTER   = "/api/soft/register";
            public static string API_CHECK = "/api/soft/check";
            public static string API_TRACK      = "/api/soft/track";

            // Copied from CurrentUser.cs (a copy out of the build): the licence check calls the V2 endpoints.
            public static string BASE_API_FALLBACK = "https://api.vendor.example";
            public static string API_REGISTER_V2 = "/api/soft/register-v2";
            public static string API_CHECK_V2 = "/api/soft/check-v2";
            public static string API_TRACK_V2 = "/api/soft/track-v2";

            public static string BaseDownloadUrl = @"http://download.vendor.example";
        }
    }
}
