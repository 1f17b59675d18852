/*
 * One query filter, holding the column name, SQL type and value, used by ChartConfig.
 */
using System.Data;

namespace Sydara.Analytics.Charts;

public class ChartParameter
{
    public string Name { get; set; }
    public SqlDbType Type { get; set; }
    public object Value { get; set; }
}
