/*
 * Grid filter comparison operators, valued Contains at 0 through IsNotBlank at 12, in order.
 */
namespace PrineVo.Controls.Grid
{
    public enum FlatFilterOperator
    {
        Contains,
        NotContains,
        Equals,
        NotEquals,
        StartsWith,
        EndsWith,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        Between,
        IsBlank,
        IsNotBlank
    }
}
