// Written for the run under Mono: Mono's DataGridView commits an edit through the cell's
// ParseFormattedValue and never raises CellParsing, so the grid's own parsing (OnCellParsing:
// "50,000", an emptied number cell) did not run and the commit failed. The grid's text cells raise
// it there first, as the .NET grid does before it parses; on .NET nothing changes.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class FlatGrid
    {
        private static readonly bool OnMono = Type.GetType("Mono.Runtime") != null;

        private sealed class ParsingCell : DataGridViewTextBoxCell
        {
            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
                TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                if (OnMono && DataGridView is FlatGrid grid && RowIndex >= 0)
                {
                    var e = new DataGridViewCellParsingEventArgs(RowIndex, ColumnIndex, formattedValue, OwningColumn?.ValueType ?? ValueType, cellStyle);
                    grid.OnCellParsing(e);
                    if (e.ParsingApplied) return e.Value;
                }
                return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
            }
        }
    }
}
