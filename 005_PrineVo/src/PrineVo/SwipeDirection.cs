/*
 * Internal swipe direction: right or left.
 */
namespace PrineVo
{
    enum SwipeDirection
    {
        RIGHT, LEFT
    }
}
