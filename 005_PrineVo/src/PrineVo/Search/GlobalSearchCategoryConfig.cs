/*
 * Maps search entity keys to the title, sort order, icon and colors used to display a result
 * category. A static constructor fills a case-insensitive dictionary once through Register, and
 * several keys can share one setting there. All the Get methods go through GetSetting, which falls
 * back to a generic look for keys it does not know.
 */
using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrineVo.Search
{
    /// <summary>
    /// Display settings for one category. Order is the number GetOrder returns for ranking
    /// categories.
    /// </summary>
    public sealed class CategoryVisualSetting
    {
        public string Title { get; set; }
        public int Order { get; set; }
        public IconChar Icon { get; set; }
        public Color IconColor { get; set; }
        public Color BadgeBackgroundColor { get; set; }

        public CategoryVisualSetting(string title,int order,IconChar icon,Color iconColor,Color badgeBgColor)
        {
            this.Title=title;
            this.Order=order;
            this.Icon=icon;
            this.IconColor=iconColor;
            this.BadgeBackgroundColor=badgeBgColor;
        }
    }

    public static class GlobalSearchCategoryConfig
    {
        /// <summary>
        /// Gives the icon and colors used for unknown keys. Its order of 99 is larger than every
        /// registered order, which run from 0 to 7.
        /// </summary>
        private static readonly CategoryVisualSetting DefaultSetting=new CategoryVisualSetting("Khác",99,IconChar.FileAlt,Color.FromArgb(107,114,128),Color.FromArgb(243,244,246));

        private static readonly Dictionary<string,CategoryVisualSetting> Settings;

        static GlobalSearchCategoryConfig()
        {
            // Keys are compared ignoring case, so "hanghoa" finds the HangHoa entry.
            Settings=new Dictionary<string,CategoryVisualSetting>(StringComparer.OrdinalIgnoreCase);

            // HoaDonBan and HoaDonBanSi are both registered here and point to the same setting
            // object.
            Register(0,
             "Hóa đơn bán",
             IconChar.FileInvoiceDollar,
             Color.FromArgb(16,185,129),
             Color.FromArgb(236,253,245),
             "HoaDonBan","HoaDonBanSi");

            Register(1,
             "Khách hàng",
             IconChar.User,
             Color.FromArgb(79,70,229),
             Color.FromArgb(238,242,255),
             "KhachHang");

            Register(2,
             "Hàng hóa",
             IconChar.BoxOpen,
             Color.FromArgb(217,119,6),
             Color.FromArgb(254,243,199),
             "HangHoa");

            Register(3,
             "Đơn hàng bán",
             IconChar.CartShopping,
             Color.FromArgb(59,130,246),
             Color.FromArgb(239,246,255),
             "DonHangBan");

            Register(4,
             "Nhập / xuất / chuyển kho",
             IconChar.ShippingFast,
             Color.FromArgb(14,165,233),
             Color.FromArgb(240,249,255),
             "NhapXuatChuyenKho");

            Register(5,
             "Thu / chi tiền",
             IconChar.Receipt,
             Color.FromArgb(234,88,12),
             Color.FromArgb(255,247,237),
             "ThuChiTien");

            Register(6,
             "Đơn hàng mua",
             IconChar.BagShopping,
             Color.FromArgb(225,29,72),
             Color.FromArgb(255,241,242),
             "DonHangMua");

            // Order 7 uses the same icon and colors as order 6, so the two categories differ only
            // in title and order.
            Register(7,
             "Hóa đơn mua",
             IconChar.BagShopping,
             Color.FromArgb(225,29,72),
             Color.FromArgb(255,241,242),
             "HoaDonMua");

           }

        /// <summary>
        /// Creates one setting and maps every given key to it. Registering a key again replaces its
        /// earlier mapping.
        /// </summary>
        private static void Register(int order,string title,IconChar icon,Color iconColor,Color badgeBgColor,params string[] keys)
        {
            CategoryVisualSetting setting=new CategoryVisualSetting(title,order,icon,iconColor,badgeBgColor);
            foreach(string key in keys)
            {
                Settings[key]=setting;
            }
        }

        /// <summary>
        /// Known keys return the shared registered object, so changing its properties affects every
        /// later lookup. Unknown or empty keys get a new object on each call, with order 99, the
        /// default visuals and the key itself as title. The title is "Khác" only when the key is
        /// null.
        /// </summary>
        public static CategoryVisualSetting GetSetting(string entityKey)
        {
            if(!string.IsNullOrEmpty(entityKey) && Settings.TryGetValue(entityKey, out CategoryVisualSetting found))
            {
                return found;
            }
            return new CategoryVisualSetting(entityKey ?? "Khác", 99, DefaultSetting.Icon, DefaultSetting.IconColor, DefaultSetting.BadgeBackgroundColor);
        }

        public static int GetOrder(string entityKey) => GetSetting(entityKey).Order;

        public static string GetTitle(string entityKey) => GetSetting(entityKey).Title;

        public static (IconChar Icon, Color IconColor, Color BadgeBackgroundColor) GetVisuals(string entityKey)
        {
            CategoryVisualSetting setting = GetSetting(entityKey);
            return (setting.Icon, setting.IconColor, setting.BadgeBackgroundColor);
        }
    }
}
