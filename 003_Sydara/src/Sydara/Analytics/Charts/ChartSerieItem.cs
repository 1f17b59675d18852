using System.Collections.Generic;
using System.Data;
using C1.Win.C1FlexGrid;
using static TalriRo.CoreCols;

namespace Sydara.Analytics.Charts;

/// <summary>
/// Một Series: là một data-series
/// Có thể XAxis là true hoặc false
/// => Phần data value nhận vào sẽ là cụm nhóm theo GroupBy với Aggregator là function
/// VD:
/// Chart: HangHoaThuTien
/// 
/// Value:
/// 50.000 | DV1 | True
/// 100.000 | DV2 | True
/// 500.000 | DV1 | False
/// 50.000 | DV3 | True
/// 
/// Serie XAxis: (Lưu ý: title ko đc trùng)
/// Title: DichVu
/// Column: MaDichVu
/// Aggregator: Count
/// 
/// Serie Data:
/// Title: ThuTienAmount
/// Column: Amount
/// Aggregator: Sum
/// 
/// => Chart nhận sẽ tìm Serie có XAxis và giá trị GroupBy lần lượt:
/// - DV1
/// - DV2
/// - DV3
/// 
/// Với các giá trị trên Chart sẽ titlte trên XAxis sẽ là: DV1 DV2 DV3
/// => còn số đếm đặng là điều kiện vứt đi
/// 
/// Sau đó sẽ lấy tiếp serie không phải là XAxis ra . Trường hợp này là ThuTienAmount
/// Output: 50.000 100.000 50.000
///  
/// </summary>
public class ChartSerieItem
{
    public string Title { get; set; }
    public bool DataLabels { get; set; }
    public ChartSerieType SerieType { get; set; } = ChartSerieType.Column;
    public List<double> Values { get; set; } = new();
    public List<string> Labels { get; set; } = new();
    public string CustomFormat { get; set; }
    public double Unit { get; set; }
    public bool XAxis { get; set; }
    public string Column { get; set; }
    public AggregateEnum Aggregate { get; set; }
    public string GroupBy { get; set; }

    private Dictionary<string, double> dicGroupBy = new Dictionary<string, double>();
    private HashSet<string> setLabels = new HashSet<string>();

    /// <summary>
    /// Clears the collected state so each Load starts from empty results.
    /// </summary>
    public void Begin()
    {
        dicGroupBy.Clear();
        setLabels.Clear();
        Labels.Clear();
        Values.Clear();
    }

    public void OnRow(DataRow row)
    {
        // The GroupBy column value of the row is the grouping key for both label and value series.
        var groupbyValue = GroupBy.GetString(row);

        if (XAxis)
        {
            // Lưu groupby value
            if (!setLabels.Contains(groupbyValue))
            {
                setLabels.Add(groupbyValue);
            }
        }
        else 
        {
            // Lấy giá trị
            double value = 0;
            // A DBNull cell adds 0, so its group still appears. With Count each non-null cell adds
            // 1, otherwise the cell value is summed.
            if (row[Column] != System.DBNull.Value)
            {
                value = Aggregate == AggregateEnum.Count ? 1 : Column.GetDouble(row);
            }

            // Tính tổng
            if (dicGroupBy.ContainsKey(groupbyValue))
            {
                dicGroupBy[groupbyValue] += value;
            }
            else
            {
                dicGroupBy[groupbyValue] = value;
            }
        }
    }

    /// <summary>
    /// result
    /// </summary>
    public void End()
    {
        // labels
        if (XAxis)
        {
            foreach (var eachLabel in setLabels)
            {
                Labels.Add(eachLabel);
            }
            return;
        }

        // One value per distinct GroupBy key, each the sum over its rows.
        foreach (var item in dicGroupBy)
        {
            Values.Add(item.Value);
        }
    }
}
