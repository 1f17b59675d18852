/*
 * Holds the three section captions of a module item, each with a default, plus a bottom-styling
 * flag.
 */
namespace PrineVo.Menus
{
    public class ModuleItemTitle
    {
        public string TopTitle { get; set; } = "Nhập liệu";
        public string BottomTitle { get; set; } = "Bảng kê";
        public string RightTitle { get; set; } = "Báo cáo";
        public bool UseRightStyleForBottom { get; set; }
    }
}
