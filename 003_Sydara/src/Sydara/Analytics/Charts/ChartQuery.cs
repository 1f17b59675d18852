using System.Data;

namespace Sydara.Analytics.Charts;

/// <summary>
/// Runs a chart's query text: ChartConfig.Load calls sql.FetchTable(args) with the filter values
/// as name / SqlDbType / value triples.
/// </summary>
internal static class ChartQuery
{
    public static DataTable FetchTable(this string sql, params object[] args)
    {
        return PrineVo.Db.FetchTable(sql, args);
    }
}
