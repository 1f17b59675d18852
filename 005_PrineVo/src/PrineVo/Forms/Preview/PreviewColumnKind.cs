/*
 * Column formats for preview grids; Text is 0, the default.
 */
namespace PrineVo.Forms.Preview
{
    public enum PreviewColumnKind
    {
        Text,
        Fill,
        Center,
        Date,
        Quantity,
        Money
    }
}
