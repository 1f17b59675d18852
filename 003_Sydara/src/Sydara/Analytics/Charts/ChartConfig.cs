/*
 * Holds a chart's SQL, filter parameters and series, and fills the series from the query result.
 * Parameters are set directly by WithArg, or declared by WithBind as null placeholders that
 * OnParametersChanged fills from the dashboard's filter controls. Load turns every parameter with
 * a value into a "column = @column" condition and fetches the table. It then drives each series
 * through Begin, OnRow for each row, and End. Parameters must be declared before
 * OnParametersChanged runs, and Load must run after it for the new values to apply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using TalriRo;
using PrineVo;
using PrineVo.Forms;

namespace Sydara.Analytics.Charts;

public class ChartConfig
{
    public ChartType Type { get; set; }
    public string Title { get; set; }

    /// <summary>
    /// Keys are column names. A null entry means the column is bound but has no value yet.
    /// </summary>
    public Dictionary<string, ChartParameter> Parameters { get; set; } = new();

    public string Query { get; set; }

    public DataTable Data { get; protected set; }
    public DockStyle Legend { get; set; } = DockStyle.Bottom;
    public ChartZoomStyle Zoom { get; set; } = ChartZoomStyle.XY;

    public List<ChartSerieItem> Series { get; set; } = new();

    /// <summary>
    /// Gọi trước khi Load để đưa tham số
    /// </summary>
    public ChartConfig WithArg(string column, object value)
    {
        // Calling this again for the same column replaces the earlier parameter. The type is
        // always NVarChar.
        Parameters[column] = new ChartParameter
        {
            Name = column,
            Type = SqlDbType.NVarChar,
            Value = value,
        };
        return this;
    }

    /// <summary>
    /// Gọi trước khi Load để bind parameters được truyền bởi OnParameterChanged
    /// </summary>
    public ChartConfig WithBind(params string[] columns)
    {
        foreach (var column in columns)
        {
            // A null placeholder is skipped by Load until OnParametersChanged replaces it. It also
            // wipes out any earlier WithArg for the same column.
            Parameters[column] = null;
        }

        return this;
    }

    /// <summary>
    /// Thêm thông tin một dãy giá trị vào
    /// </summary>
    public ChartConfig AddSerie(ChartSerieItem serie)
    {
        Series.Add(serie);
        return this;
    }

    /// <summary>
    /// Lấy dữ liệu ra
    /// </summary>
    public void Load()
    {
        //build query
        List<object> args = new();
        List<string> whereCols = new();

        foreach (var parameter in Parameters.Values.Where(p => p != null))
        {
            // Parameters whose Value is null or DBNull are left out of both the arguments and the
            // condition.
            if (parameter.Value == null || parameter.Value == System.DBNull.Value)
            {
                //null value not allowed
                continue;
            }

            // Arguments are flattened as name, type, value for each parameter, in the same order
            // as whereCols.
            args.Add(parameter.Name);
            args.Add(parameter.Type);
            args.Add(parameter.Value);

            // The column name is also the parameter name, so a parameter named A gives "A = @A".
            whereCols.Add($"{parameter.Name} = @{parameter.Name}");
        }

        string sqlQuery = Query;
        if (whereCols.Count > 0)
        {
            string sqlResult = string.Join(" and ", whereCols.ToArray());
            // For parameters A and B, sqlResult is "A = @A and B = @B", and it is placed by
            // AppendCondition.
            sqlQuery = AppendCondition(Query, sqlResult);
        }

        Data = sqlQuery.FetchTable(args.ToArray());
        // Begin clears each item's collected state, so repeated loads do not add up.
        foreach (var serieItem in Series)
        {
            // collect前先清空
            serieItem.Begin();
        }

        // Every series sees every row, and each one picks out its own GroupBy and Column values.
        foreach (DataRow row in Data.Rows)
        {
            foreach (var serieItem in Series)
            {
                serieItem.OnRow(row);
            }
        }

        foreach (var serieItem in Series)
        {
            serieItem.End();
        }
    }

    string AppendCondition(string sql, string condition)
    {
        string[] keywords = { "GROUP BY", "ORDER BY" };
        int cutIndex = sql.Length;

        foreach (string key in keywords)
        {
            int index = sql.IndexOf(key, System.StringComparison.OrdinalIgnoreCase);
            if (index >= 0 && index < cutIndex)
            {
                cutIndex = index;
            }
        }

        if (sql.IndexOf("WHERE", System.StringComparison.OrdinalIgnoreCase) >= 0)
        {
            // 已存在 WHERE
            string andCondition = " AND " + condition + " ";
            sql = sql.Insert(cutIndex, andCondition);
        }
        else
        {
            // 不存在 WHERE
            string whereCondition = " WHERE " + condition + " ";
            sql = sql.Insert(cutIndex, whereCondition);
        }

        return sql;
    }

    /// <summary>
    /// Được gọi bởi Dashboard
    /// </summary>
    public void OnParametersChanged(DashboardContext ctx)
    {
        // Only ITextEditor controls whose field name is already a key in Parameters update
        // anything. Other controls and fields are ignored.
        foreach (var item in ctx.FilterFields)
        {
            string fieldName = item.Key;
            var control = item.Value;
            // 用户改变条件更新filter value
            if (control is ITextEditor t)
            {
                if (!Parameters.TryGetValue(fieldName, out var parameter))
                {
                    continue;
                }

                object value = t.GetValue();
                DateTime y = DateTime.MinValue;
                bool isYear = false;
                // For the field "Nam", a DateTime value is turned into a four-digit year string,
                // and DateTime.MinValue becomes the current year.
                if ("Nam".Equals(fieldName) && value is DateTime dateTime)
                {
                    y = dateTime;
                    isYear = true;
                }

                if (isYear)
                {
                    // convert values year DateTime to string
                    value = y == DateTime.MinValue ? DateTime.Now.ToString("yyyy") : y.ToString("yyyy");
                }

                // Columns bound by WithBind get their parameter created here; filter fields not
                // declared with WithArg or WithBind are skipped above.
                if (parameter == null)
                {
                    // parameter not exists
                    parameter = new ChartParameter()
                    {
                        Name = fieldName,
                        Type = SqlDbType.NVarChar,
                        Value = value,
                    };
                    // Replaces the WithBind placeholder, so the next Load includes this column.
                    Parameters[fieldName] = parameter;
                }
                else
                {
                    // just change value
                    parameter.Value = value;
                }
            }
        }
    }
}
