using FontAwesome.Sharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PrineVo.Home.Models
{
    /// <summary>
    /// Đại diện cho một mục Bookmark trên thanh điều hướng.
    /// </summary>
    public class BookmarkItem
    {
        public string MenuName { get; set; }
        public string Title { get; set; }
        public IconChar Icon { get; set; }

        public string Module { get; set; }

        public BookmarkItem()
        {
        }

        /// <summary>
        /// Module defaults to an empty string, not null.
        /// </summary>
        public BookmarkItem(string menuName, string title, IconChar icon, string module = "")
        {
            MenuName = menuName;
            Title = title;
            Icon = icon;
            Module = module;
        }
    }

    /// <summary>
    /// Danh mục Widget metadata dùng cho UI.
    /// </summary>
    public class WidgetMetadata
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public IconChar Icon { get; set; }

        public WidgetKind Kind { get; set; }
        public WidgetCategory Category { get; set; } = WidgetCategory.TongQuan;
        public int DefaultColumnSpan { get; set; } = 1;

        /// <summary>
        /// There is no parameterless constructor, so every field must be given at creation.
        /// </summary>
        public WidgetMetadata(string id, string title, string description, IconChar icon, int columnSpan = 1, WidgetCategory category = WidgetCategory.TongQuan)
        {
            Id = id; Title = title; Description = description; Icon = icon; DefaultColumnSpan = columnSpan; Category = category;
        }
    }

    /// <summary>
    /// Tham số truy vấn truyền vào widget provider.
    /// </summary>
    public sealed class WidgetQuery
    {
        /// <summary>
        /// Immutable. Loaders should watch Token so that a tab switch or reload can stop them.
        /// </summary>
        public WidgetQuery(int tabIndex, object parameter, CancellationToken token)
        {
            TabIndex = tabIndex;
            Parameter = parameter;
            Token = token;
        }

        public int TabIndex { get; }
        public object Parameter { get; }
        public CancellationToken Token { get; }

        /// <summary>
        /// Null, DBNull, text that is not a number and values outside the int range all give
        /// defaultValue. For example, "42" gives 42, "4.5" gives the default, and 7L gives 7.
        /// </summary>
        public int ParameterAsInt(int defaultValue = 0)
        {
            if (Parameter == null || Parameter is DBNull) return defaultValue;
            if (int.TryParse(Convert.ToString(Parameter), out int val)) return val;
            return defaultValue;
        }
    }

    // ==========================================
    // CẤU HÌNH WIDGET (Dùng khi khai báo tại Provider)
    // ==========================================

    public class WidgetColumnConfig
    {
        public WidgetColumnConfig() { }
        public WidgetColumnConfig(string propName, string headerText, int width = 100,
                                  bool fill = false, string format = null,
                                  DataGridViewContentAlignment align = DataGridViewContentAlignment.MiddleLeft,
                                  Color? textColor = null)
        {
            // The grid column name gets a prefix, so "Amount" becomes "col_Amount" while
            // DataPropertyName stays "Amount".
            Name = "col_" + propName;
            DataPropertyName = propName;
            HeaderText = headerText;
            Width = width;
            AutoSizeFill = fill;
            Format = format;
            Alignment = align;
            TextColor = textColor;
        }

        // Tạo nhanh cột Status Pill (hỗ trợ màu động)
        public static WidgetColumnConfig StatusPill(string propName, string headerText, int width, string colorField)
        {
            return new WidgetColumnConfig(propName, headerText, width, false, null, DataGridViewContentAlignment.MiddleCenter)
            {
                IsStatusPill = true,
                PillColorField = colorField
            };
        }

        public string Name { get; set; }

        /// <summary>Header hiển thị trên cột.</summary>
        public string HeaderText { get; set; }

        /// <summary>Tên property trong data source (DataTable column hoặc Object member).</summary>
        public string DataPropertyName { get; set; }

        /// <summary>Chiều rộng (hoặc MinWidth nếu AutoSizeFill = true).</summary>
        public int Width { get; set; } = 100;

        /// <summary>Nếu true, cột sẽ tự động giãn theo tỷ lệ còn trống (Star Sizing + Min Width). Mặc định tắt.</summary>
        public bool AutoSizeFill { get; set; } = false;

        /// <summary>Định dạng giá trị như "{0:N0}" hoặc "dd/MM/yyyy".</summary>
        public string Format { get; set; } = null;

        /// <summary>Căn lề dữ liệu.</summary>
        public DataGridViewContentAlignment Alignment { get; set; } = DataGridViewContentAlignment.MiddleLeft;

        /// <summary>Màu chữ (nếu muốn ngoại lệ so với mặc định Theme).</summary>
        public Color? TextColor { get; set; } = null;

        /// <summary>Cột có ẩn đi hay không.</summary>
        public bool Visible { get; set; } = true;

        /// <summary>Cột có phải hàng nền Pill Badge hay không.</summary>
        public bool IsStatusPill { get; set; } = false;

        /// <summary>Tên field chứa màu của Pill.</summary>
        public string PillColorField { get; set; } = null;


        public Func<bool> CanView { get; set; } = null;
    }

    /// <summary>
    /// Một Tab lọc dữ liệu trên Widget.
    /// </summary>
    public class WidgetTabConfig
    {
        public WidgetTabConfig() { }
        public WidgetTabConfig(string text, object paramValue, string viewAllMenu = null, Func<bool> canView = null)
        {
            Text = text; ParameterValue = paramValue; ViewAllMenu = viewAllMenu; CanView = canView;
        }

        public string Text { get; set; }

        /// <summary>Tham số gửi đến SQL: int hoặc string.</summary>
        public object ParameterValue { get; set; }

        /// <summary>Override tiêu đề/Menu của nút ViewAll khi chuyển qua Tab này.</summary>
        public string ViewAllMenu { get; set; } = null;

        public Func<bool> CanView { get; set; } = null;
    }

    /// <summary>
    /// Một mục danh sách grid-item cho list/notification/warning.
    /// </summary>
    public class WidgetListItem
    {
        public WidgetListItem() { }

        public string Title { get; set; }
        public bool TitleBold { get; set; }
        public string Subtitle { get; set; }
        public string RightText { get; set; }
        public string RightSubText { get; set; }
        /// <summary>
        /// Color.Empty marks the color as unset.
        /// </summary>
        public Color RightSubColor { get; set; } = Color.Empty;

        public string Badge { get; set; }
        public Color BadgeColor { get; set; } = Color.Empty;
        public bool HasError { get; set; }

        public IconChar Icon { get; set; } = IconChar.None;
        /// <summary>
        /// Neutral grey accent unless a color is set.
        /// </summary>
        public Color AccentColor { get; set; } = Color.FromArgb(100, 116, 139);
        public Color IconBackColor { get; set; } = Color.Empty;

        public Action<Control> Click { get; set; }
    }

    /// <summary>
    /// Một mục card summary trên widget summary.
    /// </summary>
    public class WidgetSummaryItemConfig
    {
        public WidgetSummaryItemConfig() { }

        /// <summary>
        /// Only SqlScalar is set here and ValueGetter stays null. The other constructor does the
        /// reverse.
        /// </summary>
        public WidgetSummaryItemConfig(string title, string sqlScalar, Color badgeColor, string targetMenu, string valueFormat = "{0:N0}")
        {
            Title = title; SqlScalar = sqlScalar; BadgeColor = badgeColor; TargetMenu = targetMenu; ValueFormat = valueFormat;
        }

        public WidgetSummaryItemConfig(string title, Func<CancellationToken, object> valueGetter, Color badgeColor, string targetMenu, string valueFormat = "{0:N0}")
        {
            Title = title; ValueGetter = valueGetter; BadgeColor = badgeColor; TargetMenu = targetMenu; ValueFormat = valueFormat;
        }

        public string Title { get; set; }

        /// <summary>SQL scalar trả kiểu số hoặc chuỗi.</summary>
        public string SqlScalar { get; set; }

        /// <summary>Tham số cố định cho SQL scalar.</summary>
        public object[] SqlArgs { get; set; }

        /// <summary>Getter tùy chỉnh để lấy giá trị.</summary>
        public Func<CancellationToken, object> ValueGetter { get; set; }

        /// <summary>Màu badge chip trang trí bên trái card.</summary>
        public Color BadgeColor { get; set; } = Color.Empty;
        /// <summary>
        /// Both Empty and exactly ARGB(16,185,129) fall back to the theme primary color. Color
        /// equality also compares named-color state, so a named color with those same ARGB values
        /// does not match.
        /// </summary>
        public Color ResolvedBadgeColor
        {
            get => (BadgeColor != Color.Empty && BadgeColor != Color.FromArgb(16, 185, 129))
                ? BadgeColor : Home.Services.HomeTheme.PrimaryColor;
        }

        /// <summary>
        /// Composite format applied to the value. "{0:N0}" gives grouped digits with no decimals,
        /// using the separators of the current culture.
        /// </summary>
        public string ValueFormat { get; set; } = "{0:N0}";

        /// <summary>Tên menu liên quan để mở view.</summary>
        public string TargetMenu { get; set; }

        /// <summary>Điều kiện hiển thị card.</summary>
        public Func<bool> CanView { get; set; } = null;

        /// <summary>Kiểm tra điều kiện khả dụng.</summary>
        public Func<bool> IsAvailable { get; set; } = null;
    }

    // ==========================================
    // WIDGET DEFINITION
    // ==========================================

    /// <summary>
    /// Khai báo đầy đủ cấu trúc và cách load dữ liệu của một Home Widget.
    /// </summary>
    public class WidgetDefinition
    {
        /// <summary>
        /// Kind decides which loader applies: LoadTableAsync for Grid, LoadItemsAsync for List and
        /// Summary.
        /// </summary>
        public string Id { get; set; }
        public string Title { get; set; }
        public IconChar Icon { get; set; } = IconChar.BarChart;
        public WidgetCategory Category { get; set; } = WidgetCategory.TongQuan;

        /// <summary>Loại widget UI (Grid, List, Summary).</summary>
        public WidgetKind Kind { get; set; } = WidgetKind.Grid;

        /// <summary>Tên menu mở khi bấm nút "Xem đầy đủ".</summary>
        public string ViewAllMenu { get; set; }

        /// <summary>Có hiển thị nút "Xem đầy đủ" ở footer hay không.</summary>
        public bool ShowViewAll { get; set; } = true;

        /// <summary>Customize nút "Xem đầy đủ" (ví dụ thêm icon hoặc chữ).</summary>
        public string ViewAllText { get; set; }

        public Func<bool> CanView { get; set; } = null;
        public Func<bool> IsAvailable { get; set; } = null;

        public string EmptyText { get; set; }

        /// <summary>Danh sách các Tab lọc widget (vd: Chậm tiến độ / Muộn deadline).</summary>
        public List<WidgetTabConfig> Tabs { get; set; } = new List<WidgetTabConfig>();

        /// <summary>Danh sách cấu trúc cột áp dụng khi Kind == Grid.</summary>
        public List<WidgetColumnConfig> Columns { get; set; } = new List<WidgetColumnConfig>();

        /// <summary>Hàm nạp nguồn dữ liệu dạng DataTable (áp dụng cho widget Kind == Grid).</summary>
        public Func<WidgetQuery, Task<DataTable>> LoadTableAsync { get; set; }

        /// <summary>Hàm nạp nguồn dữ liệu dạng WidgetListItem (áp dụng cho List, Summary).</summary>
        public Func<WidgetQuery, Task<IList<WidgetListItem>>> LoadItemsAsync { get; set; }

        /// <summary>Xử lý khi nhấp đúp hàng trong Grid.</summary>
        public Action<DataRow, Control> OnRowOpen { get; set; }
    }
}
