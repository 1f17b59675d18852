/*
 * Rotation direction; the members carry the values 1 and -1.
 */
namespace PrineVo.Controls
{
    public enum RotationType
    {
        Clockwise = 1,
        CounterClockwise = -1
    }
}
