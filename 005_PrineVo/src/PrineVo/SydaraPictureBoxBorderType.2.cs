/*
 * Picture box border shapes; Round is an alias sharing Rounded's value of 1.
 */
namespace PrineVo
{
    public enum SydaraPictureBoxBorderType
    {
        Normal = 0,
        Rounded = 1,
        Round = Rounded
    }
}
