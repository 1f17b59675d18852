/*
 * Card layout choice between one row and many; SingleRow is default.
 */
namespace PrineVo.Controls
{
    public enum CardLayoutMode
    {
        SingleRow,
        MultiRow
    }
}
