using System;

namespace PrineVo
{
    // Small types of FlatGrid's virtual mode, used by IFlatVirtualSource, DataViewVirtualSource
    // and FlatGrid.Virtual.cs.

    /// <summary>Index of the source row whose values changed.</summary>
    public class FlatVirtualRowEventArgs : EventArgs
    {
        public FlatVirtualRowEventArgs(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }

    /// <summary>
    /// One footer total to compute in the background over a virtual source: an aggregate of a
    /// field, or a group expression such as =Sum([A])/Sum([B]).
    /// </summary>
    internal sealed class VirtualAggregateRequest
    {
        public string ColumnName { get; set; }
        public string FieldName { get; set; }
        public FlatAggregate Aggregate { get; set; }
        public string Expression { get; set; }
    }
}
