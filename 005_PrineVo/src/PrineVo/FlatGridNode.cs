/*
 * Presents a group row record as a tree node. Level, group value, header row and child count are
 * read from the FlatGroupRowInfo, and the Expanded and Collapsed setters call the grid's
 * SetGroupCollapsed only when the state actually changes.
 */
using System.Windows.Forms;

namespace PrineVo {

public class FlatGridNode {
    private readonly FlatGrid grid;
    private readonly FlatGroupRowInfo info;

    public FlatGridNode(FlatGrid grid, FlatGroupRowInfo info) {
        this.grid = grid;
        this.info = info;
    }

    public int Level => info?.Level ?? 0;
    public object Data => info?.GroupValue;
    public DataGridViewRow Row => info?.HeaderRow;
    /// <summary>
    /// Counts detail rows plus subgroups; for example, 3 data rows and 2 subgroups give 5.
    /// </summary>
    public int Children => (info?.DetailDataRows?.Count ?? 0) + (info?.SubGroups?.Count ?? 0);

    public bool Expanded {
        get => info != null && !info.IsCollapsed;
        // Expanded is the inverse of IsCollapsed, so a collapsed group being set to true is a
        // change.
        set { if (info != null && info.IsCollapsed == value) grid.SetGroupCollapsed(info, !value); }
    }

    public bool Collapsed {
        get => info?.IsCollapsed ?? false;
        set { if (info != null && info.IsCollapsed != value) grid.SetGroupCollapsed(info, value); }
    }
}
}
