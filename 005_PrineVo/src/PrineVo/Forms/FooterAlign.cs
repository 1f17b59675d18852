/*
 * Footer alignment; Right is 0, so it is the default.
 */
namespace PrineVo.Forms
{
    public enum FooterAlign { Right, Left }
}
