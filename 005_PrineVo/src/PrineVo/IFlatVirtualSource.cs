/*
 * Defines a disposable, index-addressed row source with its DataTable, sort and filter strings,
 * per-cell get and set, and events for a full reset or one changed row.
 */
using System;
using System.Data;

namespace PrineVo
{
    public interface IFlatVirtualSource : IDisposable
    {
        int Count { get; }
        DataTable Table { get; }
        string Sort { get; set; }
        string RowFilter { get; set; }

        bool HasColumn(string column);
        DataRow GetRow(int index);
        object GetValue(int index, string column);
        void SetValue(int index, string column, object value);
        int IndexOf(DataRow row);

        event EventHandler Reset;
        event EventHandler<FlatVirtualRowEventArgs> RowChanged;
    }
}
