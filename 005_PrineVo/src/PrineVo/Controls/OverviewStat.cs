using System.Drawing;

namespace PrineVo.Controls
{
    /// <summary>Một chỉ số trên dải tóm tắt.</summary>
    public sealed class OverviewStat
    {
        /// <summary>Tạo một chỉ số với nhãn và giá trị hiển thị.</summary>
        public OverviewStat(string label, string value, Color color = default)
        {
            // Null label or value becomes empty. An omitted color stays Color.Empty.
            Label = label ?? string.Empty;
            Value = value ?? string.Empty;
            Color = color;
        }

        /// <summary>Nhãn hiển thị nhỏ phía trên số liệu.</summary>
        public string Label { get; private set; }

        /// <summary>Giá trị hiển thị lớn.</summary>
        public string Value { get; private set; }

        /// <summary>Màu của chỉ số.</summary>
        public Color Color { get; private set; }
    }
}
