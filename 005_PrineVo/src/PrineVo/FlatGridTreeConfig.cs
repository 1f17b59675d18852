namespace PrineVo {

public class FlatGridTreeConfig {
    private readonly FlatGrid grid;

    public FlatGridTreeConfig(FlatGrid grid) { this.grid = grid; }

    /// <summary>Zero-based column that displays the tree indicator/indentation.</summary>
    public int Column {
        get => grid.GetTreeColumnIndex();
        // Out-of-range indexes are ignored. The tree column is stored by name, not by index.
        set { if (value >= 0 && value < grid.Columns.Count) grid.TreeColumn = grid.Columns[value].Name; }
    }

    public int Indent { get => grid.TreeIndent; set => grid.TreeIndent = value; }
    public System.Drawing.Color LineColor { get => grid.TreeLineColor; set => grid.TreeLineColor = value; }

    /// <summary>Collapses the tree to the requested level.</summary>
    public void Show(int level) { grid.CollapseToLevel(level); }
}
}
