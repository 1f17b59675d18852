using System;
using System.Collections.Generic;
using LiteDB;

namespace PrineVo
{
    /// <summary>
    /// One row per login, keyed by User and stored in the local LiteDB database. Property names and
    /// defaults decide what older stored rows read back as.
    /// </summary>
    [Serializable]
    public class LocalSetting : Sync.IRow
    {

        /// <summary>
        /// Lưu theo tài khoản đăng nhập
        /// </summary>
        [BsonId]
        public string User { get; set; }

        public bool FormMainLegacy { get; set; }

        /// <summary>
        /// Mở màn hình đầu tiên sau khi đăng nhập
        /// </summary>
        public string OpenAtStart { get; set; } = "lblCN2DanhMuc";

        /// <summary>
        /// Sử dụng formmain mới
        /// </summary>
        public bool UseModernUI { get; set; } = true;

        /// <summary>
        /// Định dạng chữ hiển thị.
        /// </summary>
        public I18nLocale? CurrentLocale { get; set; }

        public bool XemBCTheoNVLapPhieu { get; set; } = true;

        public bool NhanThongBao { get; set; } = true;

        /// <summary>
        /// Most recent first, capped at 15 entries by UserSetting.AddFavorites.
        /// </summary>
        public List<string> Favorites { get; set; } = new List<string>();

        /// <summary>
        /// File zalo. Default: LocalAppData\Programs\Zalo\Zalo.exe
        /// </summary>
        public string FileZalo { get; set; }

        /// <summary>
        /// Số dòng hiển thị khi lấy từ local
        /// </summary>
        public int PageSizeLocal { get; set; } = 500;
        /// <summary>
        /// Số dòng hiển thị khi lấy từ server
        /// </summary>
        public int PageSizeServer { get; set; } = 1000;
        /// <summary>
        /// When set this wins over ThemeStyle; SetThemeColor clears ThemeStyle, and the theme style
        /// is applied only while this is empty.
        /// </summary>
        public string ThemeColor { get; set; }  // hex
        public string ThemeStyle { get; set; }   // FlatThemeStyle name
    }
}
