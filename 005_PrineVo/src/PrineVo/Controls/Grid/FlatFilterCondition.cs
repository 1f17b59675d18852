/*
 * Holds one filter rule: a column, an operator and up to two values. IsValid needs a column name.
 * The blank checks need no value, Between needs both values, and every other operator needs the
 * first.
 */
namespace PrineVo.Controls.Grid
{
    public class FlatFilterCondition
    {
        public string ColumnName { get; set; }
        public FlatFilterOperator Operator { get; set; }
        public string Value1 { get; set; }
        public string Value2 { get; set; }

        public bool IsValid()
        {
            if (string.IsNullOrEmpty(ColumnName)) return false;

            switch (Operator)
            {
                case FlatFilterOperator.IsBlank:
                case FlatFilterOperator.IsNotBlank:
                    return true;
                // Whitespace-only values count as missing, so Between with Value2 of " " is
                // invalid.
                case FlatFilterOperator.Between:
                    return !string.IsNullOrWhiteSpace(Value1) && !string.IsNullOrWhiteSpace(Value2);
                default:
                    return !string.IsNullOrWhiteSpace(Value1);
            }
        }
    }
}
