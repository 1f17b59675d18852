/*
 * Maps template types to display titles and holds one user's dashboard settings. GetTitle switches
 * on the enum and sends unlisted values to a generic title. A new HomeDashboardConfig starts as
 * the Default template, not customized, with empty bookmark and component lists.
 */
using System;
using System.Collections.Generic;

namespace PrineVo.Home.Models
{
    /// <summary>
    /// Provider trả về tên hiển thị Template cho UI.
    /// </summary>
    public static class HomeTemplateHelper
    {
        public static string GetTitle(HomeTemplateType type)
        {
            switch (type)
            {
                case HomeTemplateType.Admin: return "Admin - Quản trị";
                case HomeTemplateType.Sale: return "Bán hàng";
                case HomeTemplateType.Kho: return "Kho hàng";
                // CongNo falls through to ThuChi's case, so both get the same title.
                case HomeTemplateType.CongNo:
                case HomeTemplateType.ThuChi: return "Công nợ";
                default: return "Chung";
            }
        }
    }

    /// <summary>
    /// Lưu trữ cấu hình Dashboard của một User.
    /// </summary>
    [Serializable]
    public class HomeDashboardConfig
    {
        public string User { get; set; }

        public HomeTemplateType Template { get; set; } = HomeTemplateType.Default;

        public bool IsCustomized { get; set; } = false;

        public List<string> Bookmarks { get; set; } = new List<string>();
        public List<string> EnabledComponents { get; set; } = new List<string>();
        /// <summary>
        /// Recreates the lists the initializers already made, so a new instance holds two empty,
        /// non-null lists.
        /// </summary>
        public HomeDashboardConfig()
        {
            Bookmarks = new List<string>();
            EnabledComponents = new List<string>();
        }
    }
}
