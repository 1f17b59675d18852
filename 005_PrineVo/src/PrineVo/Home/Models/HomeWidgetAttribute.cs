using FontAwesome.Sharp;
using System;

namespace PrineVo.Home.Models
{
    /// <summary>
    /// Đánh dấu 1 class tiện ích cho Trang chủ (Home Page).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class HomeWidgetAttribute : Attribute
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public IconChar Icon { get; set; } = IconChar.BarChart;
        public WidgetCategory Category { get; set; } = WidgetCategory.TongQuan;

        /// <summary>Số cột chiếm trong bố cục Grid gợi ý (mặc định là 1).</summary>
        public int DefaultColumnSpan { get; set; } = 1;

        /// <summary>
        /// Description defaults to an empty string and the column span to 1.
        /// </summary>
        public HomeWidgetAttribute(string id, string title,
            string description = "", IconChar icon = IconChar.BarChart,
            WidgetCategory category = WidgetCategory.TongQuan, int columnSpan = 1)
        {
            Id = id;
            Title = title;
            Description = description;
            Icon = icon;
            Category = category;
            DefaultColumnSpan = columnSpan;
        }
    }
}
