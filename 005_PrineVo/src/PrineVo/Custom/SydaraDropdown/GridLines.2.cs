/*
 * Grid line choices for the dropdown; Both (3) equals Vertical (1) plus Horizontal (2).
 */
namespace PrineVo.Custom.SydaraDropdown
{
    public enum GridLines
    {
        None = 0,
        Vertical = 1,
        Horizontal = 2,
        Both = 3,
    }
}
