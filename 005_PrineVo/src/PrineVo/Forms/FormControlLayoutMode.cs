/*
 * How form controls get placed; Auto is 0, the default.
 */
namespace PrineVo.Forms
{
    public enum FormControlLayoutMode
    {
        Auto,
        Designer,
        DeclaredPanels
    }
}
