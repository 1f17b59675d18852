/*
 * Draws one warehouse row ("dãy") as a grid, with tiers (MaTang) as grid rows and shelves (MaKe)
 * as columns, each cell showing stock and capacity for one position from S00T_DMViTriKho. Load and
 * ChangeMaKho run DoLoadDay, which queries tiers, shelves and positions, builds a DataTable
 * through NewTable, fills dicTangKo and binds the grid inside Invoke. dicTangKo links grid row
 * index and column name back to a ViTriKhoRow. Paint, click and double-click use it to colour full
 * positions, raise OnSelectedViTri or open the stock dialog. ReloadMaViTri re-queries a single
 * position and rewrites only its entry and cell.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Pos_BaoCao;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.PosDanhMuc
{
    [ToolboxItem(false)]
    public partial class S01F_ViTriKho_DayKho : UserControl
    {
        public string MaKho { get; set; }
        public PrineVo.CodeNameItem DayKho { get; set; }
        /// <summary>
        /// Pixel height per tier row; also part of the control height computed in DoLoadDay.
        /// </summary>
        public int RowHeight { get; set; } = 20;
        public int ColWidth { get; set; } = 65;
        /// <summary>
        /// Tiers in STT order, filled by DoLoadDay; index i here is grid row i because the grid has
        /// no fixed rows.
        /// </summary>
        public List<PrineVo.CodeNameItem> ListRows { get; set; }
        /// <summary>
        /// Shelves in STT order; each Code becomes both a DataTable column name and the grid column
        /// name used for lookups.
        /// </summary>
        public List<PrineVo.CodeNameItem> ListCols { get; set; }

        // chứa các sự kiện trả về thông tin vị trí theo 
        public Action<ViTriKhoRow> OnSelectedViTri { get; set; }

        public S01F_ViTriKho_DayKho()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Grid row index → shelf code → position; the trailing label row added by NewTable has no
        /// entry, so lookups on it return null.
        /// </summary>
        Dictionary<int, Dictionary<string, ViTriKhoRow>> dicTangKo = new Dictionary<int, Dictionary<string, ViTriKhoRow>>();

        private void S00F_ViTriKho_DayKho_Load(object sender, EventArgs e)
        {
            // Owner draw makes the grid raise OwnerDrawCell, where full positions get restyled.
            g.DrawMode = DrawModeEnum.OwnerDraw;          // hoặc OwnerDrawFixed nếu muốn vẽ fixed nữa
            g.OwnerDrawCell += G_OwnerDrawCell;
            g.Click += G_Click;
            g.Font = new Font("Arial", 10, FontStyle.Regular);
            g.StyleInfo = @"Normal{Font:Segoe UI, 11pt;BackColor:248, 251, 255;ForeColor:Black;Border:Flat,1,173, 216, 230,Both;}
Alternate{Font:Segoe UI, 11pt;BackColor:White;ForeColor:Black;}	
Fixed{Font:Segoe UI, 9pt, style=Bold;BackColor:240, 247, 255;ForeColor:Black;TextAlign:CenterCenter;TextEffect:Flat;Border:Flat,1,173, 216, 230,Both;BackgroundImageLayout:Hide;}	
Highlight{BackColor:255, 231, 163;ForeColor:WindowText;Border:Flat,1,209, 130, 56,Both;}	
Focus{BackColor:LightGoldenrodYellow;ForeColor:WindowText;Border:Bold,1,ControlDark,Both;}	
Editor{Font:Segoe UI, 11pt;BackColor:255, 231, 163;Border:Flat,1,209, 130, 56,Both;}	
Search{BackColor:255, 231, 163;ForeColor:WindowText;Border:Flat,1,209, 130, 56,Both;}	
Frozen{BackColor:223, 235, 247;}	FrozenAlternate{}	
NewRow{Display:Stack;BackColor:White;}	EmptyArea{BackColor:240, 247, 255;}	
SelectedColumnHeader{Font:Segoe UI, 9pt, style=Bold;BackColor:255, 231, 163;ForeColor:ControlText;}	
SelectedRowHeader{Font:Segoe UI, 9pt, style=Bold;BackColor:255, 231, 163;ForeColor:ControlText;Border:Flat,1,209, 130, 56,Both;}	
GrandTotal{Font:Segoe UI, 10pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;Border:Flat,1,Control,Both;}	
Subtotal0{Font:Segoe UI, 10pt, style=Bold;BackColor:White;ForeColor:Green;}	
Subtotal1{Font:Segoe UI, 10pt, style=Bold;BackColor:White;ForeColor:Green;}	
Subtotal2{Font:Segoe UI, 10pt, style=Bold;BackColor:White;ForeColor:Green;}	
Subtotal3{Font:Segoe UI, 10pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}	
Subtotal4{Font:Segoe UI, 10pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}	
Subtotal5{Font:Segoe UI, 10pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;}	
FilterEditor{Font:Segoe UI, 10pt;BackColor:White;}	
Footer{Font:Segoe UI, 9pt, style=Bold;BackColor:LightGoldenrodYellow;ForeColor:Green;TextEffect:Flat;Border:Flat,1,ControlDark,Both;BackgroundImageLayout:Hide;}	FirstCustomStyle{}	";
            // The red style has to exist before any paint, because G_OwnerDrawCell refers to it by
            // name.
            CellStyle st_rowTonMax = g.Styles.Add("st_rowTonMax");
            st_rowTonMax.ForeColor = FlatColors.ParseColor("#FFFFFF");
            st_rowTonMax.BackColor = FlatColors.ParseColor("#EE0000");
            // DoLoadDay is started through Utils.Run; it marshals all grid changes back through
            // Invoke.
            Utils.Run(DoLoadDay);
        }

        /// <summary>
        /// Xử lý vẽ mầu đỏ nếu tồn lớn hóa T tồn tôi đa
        /// </summary>
        private void G_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Applies st_rowTonMax when a position is at or over a positive maximum, e.g. Ton 120
            // with TonMax 100. A zero Ton or a zero TonMax never turns red.
            Dictionary<string, ViTriKhoRow> dic;
            dicTangKo.TryGetValue(e.Row, out dic);
            if (dic == null) return;
            var ssCol = g.Cols[e.Col].Name;
            ViTriKhoRow ss;
            dic.TryGetValue(ssCol, out ss);

            if (ss == null) return;
            if (ss.Ton > 0 && ss.Ton >= ss.TonMax && ss.TonMax > 0)
            {
                g.SetCellStyle(e.Row, e.Col, "st_rowTonMax");
            }
        }

        /// <summary>
        /// Sự kiện chọn vị trí
        /// </summary>
        private void G_Click(object sender, EventArgs e)
        {
            // Ignores clicks outside the cells and cells with no stored position, so
            // OnSelectedViTri only receives a real position.
            if (g.Row < 0) return;
            if (g.Col < 0) return;

            Dictionary<string, ViTriKhoRow> dic;
            dicTangKo.TryGetValue(g.Row, out dic);
            if (dic == null) return;
            var ssCol = g.Cols[g.Col].Name;
            ViTriKhoRow ss;
            dic.TryGetValue(ssCol, out ss);

            if (ss != null)
                OnSelectedViTri?.Invoke(ss);
        }

        /// <summary>
        /// Load lại thông tin vị trí theo ma kho
        /// </summary>
        public void ChangeMaKho(string maKho)
        {
            // MaKho is set first because DoLoadDay reads it for every query.
            this.MaKho = maKho;
            Utils.Run(DoLoadDay);
        }

        /// <summary>
        /// load
        /// </summary>
        public void ReloadMaViTri(string maTang, string maKe)
        {
            // Refreshes one position after its stock changes, without rebuilding the whole grid.
            // The stock column is SLCWTon or SLTon, following the same setting as DoLoadDay.
            string sql = $@"SELECT Id=MaViTri,Row=MaTang,Col=MaKe,Ton=" + (PosThietLap.IV_SodokhoTheoSoLuongCW ? "SLCWTon" : "SLTon") + @" ,TonMax=SLTonToiDa
FROM S00T_DMViTriKho WHERE MaDay=@MaDay AND MaKho=@MaKho and MaTang=@MaTang and MaKe=@MaKe";
            var row = Db.QueryFirstOrDefault<ViTriKhoRow>(sql, "@MaDay", SqlDbType.NVarChar, DayKho.Code
                                        , "@MaKho", SqlDbType.NVarChar, MaKho
                                        , "@MaTang", SqlDbType.NVarChar, maTang
                                        , "@MaKe", SqlDbType.NVarChar, maKe);
            if (row == null) return;

            // Finds the grid row of maTang by position in ListRows; dong starts at 0 and keeps
            // that value when no tier matches.
            int dong = 0;
            for (int i = 0; i < ListRows.Count; i++)
            {
                if (ListRows[i].Code == maTang) { dong = i; break; }
            }
            Dictionary<string, ViTriKhoRow> dic;
            dicTangKo.TryGetValue(dong, out dic);
            if (dic == null) return;
            // Replaces the stored entry so later paint and click events see the new quantities.
            dic[maKe] = row;

            var cellText = "";
            // With stock the cell shows e.g. "1,200/2,000"; without stock it shows only the
            // capacity. "#,###" renders 0 as an empty string.
            if (row.Ton > 0)
            {
                cellText = $"{row.Ton.ToString("#,###")}/{row.TonMax.ToString("#,###")}";
            }
            else
            {
                cellText = $"{row.TonMax.ToString("#,###")}";
            }
            // The cell is addressed by row index and shelf code, the column name set from the
            // DataTable.
            g[dong, maKe] = cellText;
        }

        /// <summary>
        /// Load thông tin dãy
        /// </summary>
        void DoLoadDay()
        {
            // Lấy danh sách dòng, cột
            this.ListRows = Db.Query<CodeNameItem>($"select Code = Ma, Name = Ten_V from S00T_DMTangKho WHERE Huy = 0 AND Ma IN(SELECT DISTINCT MaTang FROM dbo.S00T_DMViTriKho WHERE MaDay = @MaDay and MaKho=@MaKho) order by STT"
                                            , "@MaDay", SqlDbType.NVarChar, DayKho.Code
                                            , "@MaKho", SqlDbType.NVarChar, MaKho).ToList();
            // Only tiers and shelves that have at least one position in this row and warehouse are
            // listed, so empty tiers or shelves get no grid row or column.
            this.ListCols = Db.Query<CodeNameItem>($"select Code = Ma, Name = Ten_V from S00T_DMKeKho WHERE Huy = 0 AND Ma IN (SELECT DISTINCT MaKe FROM dbo.S00T_DMViTriKho WHERE MaDay = @MaDay and MaKho=@MaKho) order by STT"
                                            , "@MaDay", SqlDbType.NVarChar, DayKho.Code
                                            , "@MaKho", SqlDbType.NVarChar, MaKho).ToList();

            // Cleared before refilling so that entries from a previous row or warehouse do not
            // survive a reload.
            dicTangKo.Clear();
            int gcolsWidth = 65 + ListCols.Count * ColWidth;
            // The single-tier case gets more fixed space. For example, 3 tiers give 65 + 3 × 20 =
            // 125 pixels and 1 tier gives 85 + 20 = 105.
            int gDayKhoHeight = (ListRows.Count == 1 ? 85 : 65) + ListRows.Count * RowHeight;
            var dtViTriKho = NewTable();

            var sql = PosThietLap.IV_SodokhoTheoSoLuongCW ? "SELECT Id=MaViTri,Row=MaTang,Col=MaKe,Ton=SLCWTon,TonMax=SLTonToiDa FROM S00T_DMViTriKho WHERE maday=@MaDay AND MaKho=@MaKho"
                                                          : "SELECT Id=MaViTri,Row=MaTang,Col=MaKe,Ton=SLTon,TonMax=SLTonToiDa FROM S00T_DMViTriKho WHERE maday=@MaDay AND MaKho=@MaKho";

            var viTriRows = Db.Query<ViTriKhoRow>(sql, "@MaDay", SqlDbType.NVarChar, DayKho.Code
                                                , "@MaKho", SqlDbType.NVarChar, MaKho
                                                , "@SLTon", SqlDbType.NVarChar, PosThietLap.IV_SodokhoTheoSoLuongCW ? "SLCWTon" : "SLTon");

            for (int i = 0; i < ListRows.Count; i++)
            {
                var tangKho = ListRows[i];
                // Rows of the DataTable line up one-to-one with ListRows, so dtViTriKho.Rows[i] is
                // tier i.
                var viTriCuaTang = viTriRows.Where(r => r.Row == tangKho.Code).ToList();
                var row = dtViTriKho.Rows[i];
                Dictionary<string, ViTriKhoRow> dic;
                dicTangKo.TryGetValue(i, out dic);
                if (dic == null)
                {
                    dic = new Dictionary<string, ViTriKhoRow>();
                    dicTangKo[i] = dic;
                }

                foreach (var ss in viTriCuaTang)
                {
                    var ton = ss.Ton;
                    var tonMax = ss.TonMax;
                    dic[ss.Col] = ss;
                    // With a capacity the text is "ton/tonMax", e.g. 50 and 100 give "50/100",
                    // while 0 and 100 give "/100" because "#,###" prints zero as nothing. Without
                    // a capacity the text is the stock alone, or empty when stock is 0.
                    if (tonMax > 0)
                    {
                        row[ss.Col] = ton == 0 && tonMax == 0
                                          ? ""
                                          : $"{ton.ToString("#,###")}/{tonMax.ToString("#,###")}";
                        continue;
                    }
                    else
                    {
                        row[ss.Col] = ton == 0 ? "" : $"{ton.ToString("#,###")}";
                        continue;
                    }
                }
            }

            // Grid and label changes are wrapped in Invoke so they run on the control's thread.
            this.Invoke(new MethodInvoker(() =>
            {
                this.lblTitle.Text = $"Dãy {DayKho.Code}: {DayKho.Name}";
                this.Height = gDayKhoHeight;
                g.Rows.DefaultSize = RowHeight;
                // No fixed rows, so grid row index equals DataTable row index, which is what
                // dicTangKo keys depend on.
                g.Rows.Fixed = 0;
                g.Redraw = false;
                g.DataSource = dtViTriKho;

                foreach (var row in ListCols)
                {
                    // Columns are looked up by shelf code, which auto-binding used as the column
                    // name.
                    g.Cols[row.Code].Width = ColWidth;
                }
                for (int i = 0; i < ListRows.Count; i++)
                {
                    // Row captions show the tier code; the trailing label row keeps no caption.
                    g.Rows[i].Caption = ListRows[i].Code;
                }
                // Only the final pass, where i equals the row count, does work: it colours every
                // non-fixed cell of the last row, which holds the shelf-code labels.
                for (int i = 0; i <= g.Rows.Count; i++)
                {

                    if (i == g.Rows.Count)
                    {
                        for (int j = g.Cols.Fixed; j <= g.Cols.Count - 1; j++)
                        {
                            C1.Win.C1FlexGrid.CellStyle st_rowCuoi = g.Styles.Add("st_rowKe");
                            st_rowCuoi.BackColor = FlatColors.ParseColor("#D1EEEE");
                            g.SetCellStyle(i - 1, j, st_rowCuoi);
                        }
                    }
                }
                g.Redraw = true;
            }));
        }

        /// <summary>
        /// Builds one string column per shelf and one blank row per tier, then a trailing row
        /// holding each shelf's own code as a label under its column. For 3 tiers the table has 4
        /// rows.
        /// </summary>
        private DataTable NewTable()
        {
            var dt = new DataTable();
            foreach (var ss in ListCols)
            {
                DataUtil.AddColumn(dt, ss.Code, typeof(string));
            }
            foreach (var ss in ListRows)
            {
                var dr = dt.NewRow();
                dt.Rows.Add(dr);
            }
            var lastRow = dt.NewRow();
            dt.Rows.Add(lastRow);
            foreach (var ss in ListCols)
            {
                lastRow[ss.Code] = ss.Code;
            }
            return dt;
        }

        /// <summary>
        /// Double-clicking a stored position opens the on-hand dialog for that position Id in the
        /// current warehouse; the label row and empty cells do nothing.
        /// </summary>
        private void g_DoubleClick(object sender, EventArgs e)
        {
            if (g.Cols.Count <= 0) return;
            if (g.Row < 0) return;

            Dictionary<string, ViTriKhoRow> dic;
            dicTangKo.TryGetValue(g.Row, out dic);
            if (dic == null) return;
            var ssCol = g.Cols[g.Col].Name;
            ViTriKhoRow ss;
            dic.TryGetValue(ssCol, out ss);
            if (ss == null) return;

            S10F_Onhand s10F_Onhand = new S10F_Onhand();
            s10F_Onhand.MaViTri = ss.Id;
            s10F_Onhand.MaKho = this.MaKho;
            MainUI.ShowDialog(s10F_Onhand);
        }
    }

    /// <summary>
    /// Info trả về vị trí click chọn
    /// </summary>
    [Serializable]
    public class ViTriKhoRow
    {
        /// <summary>
        /// Position code (MaViTri); ViTriKhoRow is what OnSelectedViTri and the on-hand dialog
        /// receive.
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Tier code (MaTang); DoLoadDay matches it against ListRows to pick the grid row.
        /// </summary>
        public string Row { get; set; }
        /// <summary>
        /// Shelf code (MaKe); also the grid column name and dicTangKo's inner key.
        /// </summary>
        public string Col { get; set; }
        /// <summary>
        /// Current stock, read from SLCWTon or SLTon depending on
        /// PosThietLap.IV_SodokhoTheoSoLuongCW.
        /// </summary>
        public double Ton { get; set; }
        /// <summary>
        /// Capacity (SLTonToiDa); 0 or less means no red highlight and no "/max" part in DoLoadDay.
        /// </summary>
        public double TonMax { get; set; }
    }
}
