/*
 * Picture box border shape: normal or rounded.
 */
namespace PrineVo
{
    public enum SydaraPictureBoxBorderType
    {
        Normal, Rounded
    }
}
