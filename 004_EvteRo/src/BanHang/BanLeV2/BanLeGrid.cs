/*
 * Sets up FlatGrid views from a list of column settings. Bind loads a DataTable and shows only the
 * listed columns, in list order, with their caption, width, format and alignment. It stores each
 * setting in the column's UserData. FitColumns then reads those settings to widen the first Fill
 * column over the space left in the view. Style and ApplyTheme set sizes and colors from
 * BanLeTheme, and RowAt maps a grid row back to its DataRow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using C1.Win.C1FlexGrid;

namespace EvteRo.BanHang.BanLeV2
{
  // Cột grid = dữ liệu + layout (caption/chiều rộng/căn) + định dạng số; cột có Fill được giãn để lấp kín viewport.
  internal static class BanLeGrid
  {
    public static BanLeGridCol Col(string name, string caption, int width,
      string format = null, TextAlignEnum align = TextAlignEnum.LeftCenter,
      bool fill = false, bool editable = false, bool bold = false)
    {
      return new BanLeGridCol { Name = name, Caption = caption, Width = width, Format = format, Align = align, Fill = fill, Editable = editable, Bold = bold };
    }

    public static void Style(FlatGrid g)
    {
      // Scale factor against 96 DPI; at 144 DPI it is 1.5, so a 34 px row becomes 51 px.
      var s = g.GetDeviceDpi() / 96f;
      g.BorderStyle = System.Windows.Forms.BorderStyle.None;
      g.AllowAddNew = false;
      g.AllowDelete = false;
      g.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      // The height is the larger of the scaled default and the font height plus 14, so large fonts
      // do not clip the text.
      g.RowTemplate.Height = Math.Max((int)(34 * s), BanLeTheme.Regular.Height + 14);
      g.ColumnHeadersHeight = Math.Max((int)(36 * s), BanLeTheme.Bold.Height + 14);
      ApplyTheme(g);
    }

    // BanLeV2 không dùng dòng lọc mặc định của grid.
    public static void HideColumnFilters(FlatGrid g) { }

    // Áp theme lên các DataGridViewCellStyle mặc định và header.
    public static void ApplyTheme(FlatGrid g)
    {
      if (g == null) return;
      g.BackgroundColor = BanLeTheme.Surface;
      g.GridColor = BanLeTheme.Border;
      foreach (var ds in new[] { g.DefaultCellStyle, g.RowsDefaultCellStyle, g.AlternatingRowsDefaultCellStyle })
      {
        ds.Font = BanLeTheme.Regular;
        ds.BackColor = BanLeTheme.Surface;
        ds.ForeColor = BanLeTheme.Text;
      }
      g.ColumnHeadersDefaultCellStyle.Font = BanLeTheme.Bold;
      g.ColumnHeadersDefaultCellStyle.BackColor = BanLeTheme.Background;
      g.ColumnHeadersDefaultCellStyle.ForeColor = BanLeTheme.TextSecondary;
      ApplySelectionColors(g);
    }

    // Vùng chọn dùng màu PrimarySoft của theme, áp cả cho từng cột.
    public static void ApplySelectionColors(FlatGrid g)
    {
      if (g == null) return;
      foreach (var ds in new[] { g.DefaultCellStyle, g.RowsDefaultCellStyle, g.AlternatingRowsDefaultCellStyle })
      {
        ds.SelectionBackColor = BanLeTheme.PrimarySoft;
        ds.SelectionForeColor = BanLeTheme.Text;
      }
      foreach (DataGridViewColumn col in g.Columns)
      {
        col.DefaultCellStyle.SelectionBackColor = BanLeTheme.PrimarySoft;
        col.DefaultCellStyle.SelectionForeColor = BanLeTheme.Text;
      }
    }

    /// <summary>
    /// Columns not named in cols are hidden; named columns that the table lacks are skipped.
    /// Drawing stays off until the finally block, even if binding throws.
    /// </summary>
    public static void Bind(FlatGrid g, DataTable table, params BanLeGridCol[] cols)
    {
      g.Redraw = false;
      try
      {
        // Clearing the source first makes the grid rebuild its columns from the new table; a null
        // table binds an empty one.
        g.DataSource = null;
        g.DataSource = table ?? new DataTable();
        g.AllowEditing = cols.Any(c => c.Editable);

        var scale = g.GetDeviceDpi() / 96f;
        // Name matching ignores case, so a column "MaHang" matches the setting "mahang".
        var names = new HashSet<string>(cols.Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
        for (var i = 0; i < g.Cols.Count; i++)
          g.Cols[i].Visible = names.Contains(g.Cols[i].Name);

        for (var index = 0; index < cols.Length; index++)
        {
          var cfg = cols[index];
          if (!g.Cols.Contains(cfg.Name)) continue;
          var col = g.Cols[cfg.Name];
          col.Caption = cfg.Caption;
          col.Width = (int)(cfg.Width * scale);
          col.TextAlign = cfg.Align;
          col.Format = cfg.Format ?? string.Empty;
          col.AllowEditing = cfg.Editable;
          if (cfg.Bold && col.Column != null) col.Column.DefaultCellStyle.Font = BanLeTheme.Bold;
          col.Visible = true;
          col.UserData = cfg;
          // Move uses the position in cols, so columns are shown in the order they were passed.
          col.Move(index);
        }

        // The theme is applied again after binding so the selection colors also reach the newly
        // created columns.
        ApplyTheme(g);
        FitColumns(g);
      }
      finally
      {
        g.Redraw = true;
      }
    }

    public static void AutoFit(FlatGrid g)
    {
      // Each call adds one more Resize handler, so the Fill column is fitted again whenever the
      // grid's size changes.
      g.Resize += (s, e) => FitColumns(g);
    }

    /// <summary>
    /// Only the first visible column marked Fill stretches; any later Fill columns count toward the
    /// fixed width like other columns.
    /// </summary>
    static void FitColumns(PrineVo.FlatGrid g)
    {
      PrineVo.FlatColInfo fill = null;
      var other = 0;
      for (var i = 0; i < g.Cols.Count; i++)
      {
        var col = g.Cols[i];
        if (!col.Visible) continue;
        if (fill == null && col.UserData is BanLeGridCol cfg && cfg.Fill) fill = col;
        else other += col.WidthDisplay;
      }
      if (fill == null) return;

      // Example at 96 DPI: Fill width 200, client width 800, other columns 500, no row header and
      // a scrollbar of 17 give max(200, 800 - 500 - 0 - 17 - 2) = 281.
      var natural = (int)(((BanLeGridCol)fill.UserData).Width * g.GetDeviceDpi() / 96f);
      var rowHeight = g.RowTemplate.Height > 0 ? g.RowTemplate.Height : 34;
      // The vertical scrollbar is assumed present when the rows' total height exceeds the client
      // height.
      var vscroll = g.Rows.Count * rowHeight > g.ClientSize.Height ? System.Windows.Forms.SystemInformation.VerticalScrollBarWidth : 0;
      var rowHeader = g.RowHeadersVisible ? g.RowHeadersWidth : 0;
      // Cột Fill lấp phần rộng còn lại, không nhỏ hơn chiều rộng gốc.
      fill.Width = Math.Max(natural, g.ClientSize.Width - other - rowHeader - vscroll - 2);
    }

    public static System.Data.DataRow SelectedRow(PrineVo.FlatGrid g) => RowAt(g, g.Row);

    public static System.Data.DataRow RowAt(PrineVo.FlatGrid g, int row)
    {
      // Returns null for a row outside the range or one not backed by a DataRowView.
      if (row < 0 || row >= g.Rows.Count) return null;
      return (g.Rows[row].DataBoundItem as DataRowView)?.Row;
    }
  }
}
