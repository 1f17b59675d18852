/*
 * How several grid filter conditions combine; And is the default.
 */
namespace PrineVo.Controls.Grid
{
    public enum FlatFilterLogic
    {
        And,
        Or
    }
}
