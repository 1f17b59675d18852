/*
 * Footer display modes; Normal is an alias for Input, both 0.
 */
namespace PrineVo.Forms
{
    public enum FooterStyle { Input, Display, Total, Normal = Input }
}
