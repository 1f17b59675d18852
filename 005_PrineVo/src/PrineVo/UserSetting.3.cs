using LiteDB;
using NLog;
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo
{
    /// <summary>
    /// Static cache of the current user's LocalSetting row. The setters change the cached row, then
    /// persist it with SaveConfig.
    /// </summary>
    public class UserSetting
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        private static LocalSetting rowSetting;


        /// <summary>
        /// Không lưu data quan trọng vì có thể xóa khi nâng cấp
        /// Sử dụng để lưu tạm các thiết lập cấu hình.
        /// </summary>
        private static LiteDatabase database;
        /// <summary>
        /// Opened on first use, then reused for the life of the process.
        /// </summary>
        public static LiteDatabase Database
        {
            get
            {
                if (database == null)
                    database = LocalDbs.GetDatabase("system");
                return database;
            }
        }

        private static object lockObject = new object();
        /// <summary>
        /// Thiết lập giá trị cho user đang long in
        /// </summary>
        /// <returns></returns>
        public static LocalSetting Instance
        {
            get
            {
                // Fast path outside the lock. Once loaded, the row stays cached until WithUser
                // runs again, as SetGlobal does at login.
                if (rowSetting != null)
                    return rowSetting;

                lock (lockObject)
                {
                    WithUser(); //Đưa vào lock vì có thể đang đăng nhập người khác thì bị gọi load nhiều lần.
                }
                return rowSetting;
            }
        }

        /// <summary>
        /// Cập nhật thiết lập của người long in
        /// </summary>
        /// <returns></returns>
        public static void WithUser()
        {
            // With no logged-in user, an unsaved default row is used, so callers never get null.
            if (string.IsNullOrEmpty(CurrentUser.User))
            {
                rowSetting = new LocalSetting();
                return;
            }

            try
            {
                rowSetting = Database
                    .GetCollection<LocalSetting>()
                    .Find(x => x.User == CurrentUser.User)
                    .FirstOrDefault();
            }
            catch (Exception e)
            {
                log.Error("Error load setting user: {0}", e.Message);
            }

            // A load error and a missing row both give defaults; the row is only written to the
            // database by SaveConfig.
            if (rowSetting == null)
                rowSetting = new LocalSetting();
        }

        public static void ApplyThemeForUser(string userId)
        {
            if (string.IsNullOrWhiteSpace(userId)) return;

            try
            {
                // Only the text after the last '|' is the settings key, and an id without '|' is
                // used whole. Example: "a|b" looks up "b".
                var parts       = userId.Split('|');
                var settingUser = parts[parts.Length - 1];

                var setting = Database
                    .GetCollection<LocalSetting>()
                    .Find(x => x.User == settingUser)
                    .FirstOrDefault();

                // Same colour-before-style rule as CurrentUser.SetGlobal.
                if (setting == null) return;

                if (!string.IsNullOrEmpty(setting.ThemeColor))
                    FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(setting.ThemeColor));
                else if (Enum.TryParse(setting.ThemeStyle, out FlatThemeStyle s))
                    FlatGlobalLayout.ApplyThemeStyle(s);
            }
            catch (Exception e)
            {
                log.Error("Error load theme for user: {0}", e.Message);
            }
        }

        public static void SaveConfig()
        {
            try
            {
                // Stamps the key from the current login just before the upsert, so the row lands
                // under that user. Failures are logged and swallowed.
                rowSetting.User = CurrentUser.User;
                Database.GetCollection<LocalSetting>().Upsert(rowSetting);
            }
            catch (Exception e)
            {
                log.Error("Error save setting user: {0}", e.Message);
            }
        }

        public static string ZaloDir()
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,  Environment.SpecialFolderOption.None);
            var temp = appData + @"\Programs";
            return Path.Combine(temp, "Zalo");
        }

        /// <summary>
        /// Đường dẫn file Zalo.exe
        /// </summary>
        /// <returns></returns>
        public static string GetFileZalo()
        {
            var file = Instance.FileZalo;
            // When unset or the file is gone, falls back to LocalAppData\Programs\Zalo\Zalo.exe
            // and saves that path without checking it exists.
            if (string.IsNullOrEmpty(file) || !File.Exists(file) )
            {
                file = Path.Combine(ZaloDir(), "Zalo.exe");
                Instance.FileZalo = file;
                SaveConfig();
            }

            return file;
        }

        /// <summary>
        /// Moves or inserts the menu at the front, then keeps the 15 newest. Example: 15 entries
        /// plus a new one puts it first and drops the last. Works on the cached row, so Instance
        /// must be loaded first.
        /// </summary>
        public static void AddFavorites(string menu)
        {
            if (rowSetting.Favorites == null) rowSetting.Favorites = new List<string>();

            if (rowSetting.Favorites.Contains(menu))
            {
                // A single entry is already first; returns without saving.
                if (rowSetting.Favorites.Count == 1) return;

                rowSetting.Favorites.Remove(menu);
                rowSetting.Favorites.Insert(0, menu);
            }
            else
            {
                rowSetting.Favorites.Insert(0, menu);
            }

            if (rowSetting.Favorites.Count > 15)
            {
                var temp = new List<string>();
                for (int k=0; k<15; k++)
                {
                    temp.Add(rowSetting.Favorites[k]);
                }

                rowSetting.Favorites.Clear();
                rowSetting.Favorites.AddRange(temp);
            }
            SaveConfig();
        }

        public static void SetOpenAtStartup(string value)
        {
            rowSetting.OpenAtStart = value;
            SaveConfig();
        }

        public static void SetNhanThongBao(bool value)
        {
            rowSetting.NhanThongBao = value;
            SaveConfig();
        }
        public static void SetFormMainLegacy(bool value)
        {
            rowSetting.FormMainLegacy = value;
            SaveConfig();
        }
        public static void SetThemeStyle(FlatThemeStyle value)
        {
            rowSetting.ThemeStyle = value.ToString();
            rowSetting.ThemeColor = null;
            FlatGlobalLayout.ApplyThemeStyle(value);
            SaveConfig();
        }

        public static void SetThemeColor(string value)
        {
            rowSetting.ThemeColor = value;
            // Clearing the style keeps the colour as the only stored theme choice.
            rowSetting.ThemeStyle = null;
            FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(value));
            SaveConfig();
        }


    }
}
