/*
 * Which grid lines a dropdown grid draws: none, vertical, horizontal or both.
 */
namespace PrineVo.Custom.SydaraDropdown
{
    public enum GridLines
    {
        None,
        Vertical,
        Horizontal,
        Both
    }
}
