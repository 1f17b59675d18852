/*
 * Field data kind; na is 0, so an unset field defaults to it.
 */
namespace PrineVo.Forms
{
    public enum FieldKind { na, text, datetime, number }
}
