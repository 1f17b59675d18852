using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PrineVo {
/// <summary>
/// One grid entry for a group header or its subtotal row. IsNode is simply the opposite of
/// IsSubtotalRow.
/// </summary>
public class FlatGroupRowInfo {
    public string      GroupColumn;
    public object      GroupValue;
    public string      DisplayText;
    public int         Level;
    public bool IsCollapsed;
    public bool IsSubtotalRow;     // true = đây là row tổng phụ, false = row header
    public FlatGroupRowInfo ParentGroup;     // group cha (null = root)
    public FlatGroupRowInfo SubtotalInfo;
    public DataGridViewRow  HeaderRow;
    public DataGridViewRow  SubtotalRow;
    public FlatGridNode     Node;

    public bool IsNode { get => !IsSubtotalRow; }

    /// <summary>
    /// Children are both nested SubGroups and the DetailDataRows directly under this group.
    /// </summary>
    public List<FlatGroupRowInfo> SubGroups = new List<FlatGroupRowInfo>();
    public List<DataRow>   DetailDataRows = new List<DataRow>();
    public int HeaderRowIndex = -1;          // -1 when the group row is missing
    public int SubtotalRowIndex = -1;        // -1 when no subtotal row for this node
    /// <summary>
    /// These maps are keyed by column name, ignoring case.
    /// </summary>
    public Dictionary<string, object> CellValues = new Dictionary<string, object>(System.StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, double> SubTotals  = new Dictionary<string, double>(System.StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, string> ExtraTexts = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
}
}
