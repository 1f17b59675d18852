using System.Reflection;

namespace PrineVo.Home.Models
{
    /// <summary>
    /// Lớp cơ sở cho Provider Widget khi cần logic phức tạp tùy chỉnh.
    /// </summary>
    public abstract class BaseWidget : IWidgetDefinition
    {
        /// <summary>Tạo mô tả chi tiết của widget.</summary>
        public abstract WidgetDefinition CreateDefinition();

        /// <summary>Tạo siêu dữ liệu tóm lược sử dụng trên giao dịn modal danh sách.</summary>
        public virtual WidgetMetadata CreateMetadata()
        {
            // The attribute is preferred, so metadata can be listed without building the full
            // definition.
            var attr = (HomeWidgetAttribute)System.Attribute.GetCustomAttribute(GetType(), typeof(HomeWidgetAttribute));
            if (attr != null)
                return new WidgetMetadata(attr.Id, attr.Title, attr.Description, attr.Icon, attr.DefaultColumnSpan, attr.Category);

            // Fallback: the definition is built only to read its Title, which also fills in as the
            // description, with a span of 1.
            var def = CreateDefinition();
            return new WidgetMetadata(def.Id, def.Title, def.Title, def.Icon, 1, def.Category);
        }
    }
}
