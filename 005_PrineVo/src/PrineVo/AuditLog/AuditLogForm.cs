/*
 * Shows the change history of one record as a timeline. For the selected entry it shows a
 * field-by-field old/new comparison and a detail grid whose changed cells show the old and new
 * values stacked. On load every sys_AuditLog row for ID1 is read into auditTable and turned into
 * timeline items. Selecting an item runs g_Click, which parses that row's JSON Changes into
 * AuditData and binds the info grid (BindInfo, ParseInfo) and the detail grid (BindDetailList).
 * The state at row N is rebuilt by merging rows 0..N in order, and the per-row caches let each
 * replay resume from the nearest earlier cached row; for S00T_HangHoa the detail grid is instead a
 * price table seeded from current database prices. The bind methods fill changedFields,
 * changedDetailCells, newDetailRowKeys and oldDetailCellValues, and the CellPainting handlers read
 * them, so they must be filled before the grids repaint.
 */
using TalriRo;
using Microsoft.SqlServer.Management.Smo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static TalriRo.CoreCols;
using static PrineVo.Db;
using FontAwesome.Sharp;
using PrineVo.Controls;
using PrineVo.ImportExport;

namespace PrineVo.AuditLog
{
    /// <summary>
    /// Audit viewer for a single record. ID1 and an entity type must be set through the
    /// two-argument constructor before Load, since Load queries by ID1 and the handler chosen from
    /// the type decides which info and item fields are shown.
    /// </summary>
    public class AuditLogForm : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Backing field read by GetTableItem, ParseInfo, BindDetailList and FormatDetailGrid to
        /// switch to the price-table path for S00T_HangHoa.
        /// </summary>
        private EntityTableType entityType;
        /// <summary>
        /// Setting this after construction does not replace handler, which is chosen only in the
        /// two-argument constructor.
        /// </summary>
        public EntityTableType EntityType
        {
            get => entityType;
            set => entityType = value;
        }
        /// <summary>
        /// Record key matched against sys_AuditLog.ID1 on load; for S00T_HangHoa it is also passed
        /// as MaHang to seed the initial price table.
        /// </summary>
        public string ID1 { get; set; }
        /// <summary>
        /// Supplies the watched info and item field lists. It is null with the parameterless
        /// constructor, and then ParseInfo returns an empty table and item columns come from the
        /// first entry's ItemFields.
        /// </summary>
        private IAuditHandler handler;
        /// <summary>
        /// Set on the first non-price FormatDetailGrid call, so the grid definition is fetched at
        /// most once per form, even when the fetch failed or came back empty.
        /// </summary>
        private bool detailGridColumnsLoaded;
        /// <summary>
        /// Column definitions from GridDefDb for the detail grid; stays null when no grid name
        /// resolves or the fetch throws.
        /// </summary>
        private List<ColView> detailGridDbColumns;
        /// <summary>
        /// Info table of the currently selected row; ApplyInfoFilter rebinds it to gInfo.
        /// </summary>
        private DataTable currentInfoTable;
        /// <summary>
        /// One row per audit entry for ID1 in ID order; timeline index i is row i, which every
        /// row-indexed cache relies on.
        /// </summary>
        private DataTable auditTable;
        private TimelineListBox lstTimeline;
        public SplitContainer splitDetails;
        public Label lblHeaderDetail;
        private FlatGrid gInfo;
        private GroupBox grpAuditInfoTop;
        private TextEditor txtChiNhanh;
        private TextEditor txtBoPhan;
        private TextEditor txtNgayGio;
        private TextEditor txtUsername;
        private SydaraSearch txtTimKiemInfo;
        public Label lblAction;
        private SydaraSearch txtTimKiemItemDetail;
        private FlatGrid gItemDetail;
        private FontAwesome.Sharp.NormalButton btnExport;
        private Label lblLegend;
        private IContainer components = null;

        // Cache để giảm truy vấn JSON/Dictionary khi chuyển dòng timeline.
        private readonly Dictionary<int, AuditData> auditDataCache = new Dictionary<int, AuditData>();
        /// <summary>
        /// Accumulated detail table after replaying rows 0..key. For S00T_HangHoa every replayed
        /// row is stored; otherwise only the requested row is.
        /// </summary>
        private readonly Dictionary<int, DataTable> itemTableCache = new Dictionary<int, DataTable>();
        /// <summary>
        /// Merged Info dictionary after rows 0..key; each value is its own copy so later merges do
        /// not alter earlier checkpoints.
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, object>> infoSnapshotCache = new Dictionary<int, Dictionary<string, object>>();
        /// <summary>
        /// Maps a raw field key to its resolved caption, case-insensitively, so the form and grid
        /// searches in ResolveFieldTitle run once per key.
        /// </summary>
        private readonly Dictionary<string, string> fieldTitleCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Row last bound by g_Click; -1 forces the next selection to bind, which Load relies on
        /// after resetting it.
        /// </summary>
        private int lastSelectedRow = -1;
        /// <summary>
        /// Display names, not raw keys, of info rows whose formatted old and new values differ;
        /// GInfo_CellPainting compares the Field cell text against this set.
        /// </summary>
        private readonly HashSet<string> changedFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Detail grid row index as a string, mapped to the column names whose values changed in
        /// the selected audit row.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> changedDetailCells = new Dictionary<string, HashSet<string>>();

        /// <summary>
        /// Designer constructor: no entity type and no handler, so only the generic fallbacks
        /// apply.
        /// </summary>
        public AuditLogForm()
        {
            InitializeComponent();
            InitAuditGridEvents();
        }

        /// <summary>
        /// Gives keyboard focus to the detail grid when it can take it; otherwise does nothing.
        /// </summary>
        public void SelectDetailTab()
        {
            if (gItemDetail != null && gItemDetail.CanFocus)
                gItemDetail.Focus();
        }

        /// <summary>
        /// Main entry point: stores the record key and type and picks the audit handler for that
        /// type, all before Load reads the log.
        /// </summary>
        public AuditLogForm(string id1, EntityTableType type)
        {
            InitializeComponent();
            ID1 = id1;
            entityType = type;
            InitAuditGridEvents();
            handler = AuditHandlers.GetHandler(type);
        }

        /// <summary>
        /// Selected timeline index, used directly as the audit row index; -1 when nothing is
        /// selected.
        /// </summary>
        int CurrentRow => lstTimeline.SelectedIndex;
        /// <summary>
        /// Zero until Load has filled auditTable, so the row helpers return empty values before
        /// then.
        /// </summary>
        int RowCount => auditTable?.Rows.Count ?? 0;
        /// <summary>
        /// Reads a cell as text. An out-of-range row, an unknown column, null or DBNull all give an
        /// empty string, so callers need no bounds checks of their own.
        /// </summary>
        string RowString(string column, int row)
        {
            if (row < 0 || row >= RowCount || !auditTable.Columns.Contains(column))
                return string.Empty;

            var val = auditTable.Rows[row][column];
            return val == null || val == DBNull.Value ? string.Empty : Convert.ToString(val);
        }
        /// <summary>
        /// Unparsable or empty text becomes 0; for example, a DBNull Action reads as 0.
        /// </summary>
        int RowInt(string column, int row) => int.TryParse(RowString(column, row), out var v) ? v : 0;

        /// <summary>
        /// Builds one timeline entry and keeps the source DataRow in Tag.
        /// </summary>
        private SydaraTimelineItem CreateTimelineItem(int row)
        {
            var item = new SydaraTimelineItem { Tag = auditTable.Rows[row] };
            // Only Create and Delete get their own badge; any other action value, including 0 from
            // an empty cell, shows the edit style.
            switch ((AuditAction)RowInt("Action", row))
            {
                case AuditAction.Create: item.Badge = "Thêm"; item.AccentColor = SydaraTheme.Success; item.Icon = IconChar.Add; break;
                case AuditAction.Delete: item.Badge = "Xóa"; item.AccentColor = SydaraTheme.Danger; item.Icon = IconChar.Trash; break;
                default: item.Badge = "Sửa"; item.AccentColor = SydaraTheme.Warning; item.Icon = IconChar.Pen; break;
            }

            // ChangeTime may arrive as a DateTime or as text. A DateTime is formatted directly,
            // parsable text is reparsed and formatted the same way, and anything else is shown
            // unchanged.
            var t = auditTable.Rows[row]["ChangeTime"];
            item.Title = t is DateTime dt ? dt.ToString("dd/MM/yyyy HH:mm:ss")
                : DateTime.TryParse(RowString("ChangeTime", row), out var parsedTime) ? parsedTime.ToString("dd/MM/yyyy HH:mm:ss")
                : RowString("ChangeTime", row);

            var empId = RowString("UserEmpId", row);
            var user = RowString("Username", row);
            // Shows "empId - user" when both are present, otherwise whichever is non-empty, or an
            // empty string if neither is.
            item.Description = !string.IsNullOrEmpty(empId) && !string.IsNullOrEmpty(user) ? $"{empId} - {user}" : !string.IsNullOrEmpty(user) ? user : empId;
            return item;
        }

        /// <summary>
        /// Wires the painting and selection handlers; each is removed before being added, so a
        /// second call cannot attach it twice.
        /// </summary>
        private void InitAuditGridEvents()
        {
            // Lets the info search box filter gInfo; the detail search box is bound to gItemDetail
            // in InitializeComponent.
            txtTimKiemInfo.FlatGrid = gInfo;
            // 38 px rows leave room for the two stacked lines drawn in changed detail cells.
            gItemDetail.RowTemplate.Height = 38;
            gInfo.CellPainting -= GInfo_CellPainting;
            gInfo.CellPainting += GInfo_CellPainting;
            gItemDetail.CellPainting -= GItemDetail_CellPainting;
            gItemDetail.CellPainting += GItemDetail_CellPainting;
            // Clears the designer text so only the legend drawn in LblLegend_Paint appears.
            lblLegend.Text = "";
            lblLegend.Paint -= LblLegend_Paint;
            lblLegend.Paint += LblLegend_Paint;
            lstTimeline.SelectedIndexChanged -= LstTimeline_SelectedIndexChanged;
            lstTimeline.SelectedIndexChanged += LstTimeline_SelectedIndexChanged;
        }

        /// <summary>
        /// Selection drives binding; a cleared selection (-1) is ignored, so the last bound row
        /// stays on screen.
        /// </summary>
        private void LstTimeline_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CurrentRow >= 0) g_Click(sender, e);
        }

        /// <summary>
        /// Draws four swatch-and-caption pairs side by side across the label.
        /// </summary>
        private void LblLegend_Paint(object sender, PaintEventArgs e)
        {
            var legendItems = new[]
            {
                new { Text = "Giá trị đã thay đổi (giá trị cũ → mới)", Fill = Color.FromArgb(255, 226, 172), Border = Color.FromArgb(248, 201, 116) },
                new { Text = "Giá trị không đổi", Fill = Color.White, Border = Color.FromArgb(184, 200, 218) },
                new { Text = "Dòng bị xóa", Fill = Color.FromArgb(255, 115, 132), Border = Color.FromArgb(255, 115, 132) },
                new { Text = "Dòng được thêm", Fill = Color.FromArgb(137, 222, 184), Border = Color.FromArgb(137, 222, 184) }
            };

            // Splits the width left after an 18 px margin and three 22 px gaps evenly, with a
            // floor of 170 px. At 1080 px wide, (1080 − 18 − 66) / 4 = 249; at 600 px the result
            // would be 129, so 170 is used and the four items need more than the label width.
            int itemWidth = Math.Max(170, (lblLegend.ClientSize.Width - 18 - 22 * (legendItems.Length - 1)) / legendItems.Length);
            int x = 18;
            // Centres the 18 px swatch vertically; a client height of 26 px gives y = 4.
            int y = (lblLegend.ClientSize.Height - 18) / 2;
            foreach (var legend in legendItems)
            {
                Rectangle box = new Rectangle(x, y, 18, 18);
                using (var fillBrush = new SolidBrush(legend.Fill))
                using (var borderPen = new Pen(legend.Border))
                {
                    e.Graphics.FillRectangle(fillBrush, box);
                    e.Graphics.DrawRectangle(borderPen, box);
                }

                // The caption starts 9 px right of the swatch and is limited to the rest of the
                // item width, ending in an ellipsis if it does not fit.
                Rectangle textRect = new Rectangle(box.Right + 9, 0, itemWidth - 18 - 9, lblLegend.ClientSize.Height);
                TextRenderer.DrawText(e.Graphics, legend.Text, lblLegend.Font, textRect, Color.FromArgb(70, 99, 135),
                    TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                // Advances by the item width plus the same 22 px gap used in the width
                // calculation.
                x += itemWidth + 22;
            }
        }

        /// <summary>
        /// Emphasises info grid rows listed in changedFields: old and new values get bold text in
        /// their own colours and the field name is bold; every other cell keeps default painting.
        /// </summary>
        private void GInfo_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || gInfo.Columns == null) return;
            // The Field cell holds the display name from GetFieldTitle, which is also what
            // ParseInfo adds to changedFields, so both sides compare captions rather than raw
            // keys.
            var field = CoreCols.GetString("Field", gInfo, e.RowIndex);
            bool isChanged = !string.IsNullOrEmpty(field) && changedFields.Contains(field);

            // A column index beyond the current column list yields an empty name, so no style
            // applies.
            string colName = e.ColumnIndex < gInfo.Columns.Count ? gInfo.Columns[e.ColumnIndex].Name : "";
            if (isChanged)
            {
               if (colName.Equals("OldValue", StringComparison.OrdinalIgnoreCase))
               {
                   e.CellStyle.ForeColor = Color.FromArgb(220, 53, 69);
                   e.CellStyle.Font = new Font(gInfo.Font, FontStyle.Bold);
               }
               else if (colName.Equals("NewValue", StringComparison.OrdinalIgnoreCase))
               {
                   e.CellStyle.ForeColor = Color.FromArgb(40, 167, 69);
                   e.CellStyle.Font = new Font(gInfo.Font, FontStyle.Bold);
               }
               else if (colName.Equals("Field", StringComparison.OrdinalIgnoreCase))
               {
                   e.CellStyle.Font = new Font(gInfo.Font, FontStyle.Bold);
               }
            }
        }

        /// <summary>
        /// For the detail grid, whole new rows get a tinted background, and each changed cell is
        /// painted by hand with the old value in its top half and the new value below.
        /// </summary>
        private void GItemDetail_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || gItemDetail.Columns == null) return;

            // Highlight sets are keyed by the row index as a string, the same form BindDetailList
            // stores.
            string cellKey = e.RowIndex.ToString();
            
            // Check if entire row is new (highlight in soft green)
            if (newDetailRowKeys.Contains(cellKey))
            {
                e.CellStyle.BackColor = Color.FromArgb(232, 245, 233); // Soft green for new rows
                return;
            }

            // Check if specific cell was changed
            if (!changedDetailCells.TryGetValue(cellKey, out var changedColsInRow)) return;

            string colName = e.ColumnIndex < gItemDetail.Columns.Count ? gItemDetail.Columns[e.ColumnIndex].Name : "";
            if (string.IsNullOrEmpty(colName) || !changedColsInRow.Contains(colName)) return;

            // Paints the background, selection included, first, because e.Handled is set at the
            // end and stops the grid drawing the cell itself.
            e.PaintBackground(e.CellBounds, true);

            // Get old formatted value from table
            string oldValueStr = "";
            // The old text was already formatted by FormatInfoValue in BindDetailList; a changed
            // cell with no stored entry shows an em dash.
            if (oldDetailCellValues.TryGetValue(cellKey, out var dict) && dict.TryGetValue(colName, out var oldStr))
            {
                oldValueStr = oldStr;
            }

            // The new value is the grid's own formatted text, so it follows the column Format
            // rather than FormatInfoValue.
            string newValueStr = e.FormattedValue?.ToString() ?? "";

            Rectangle innerRect = e.CellBounds;
            innerRect.Inflate(-2, -1);
            // Splits the inset cell in two: a 38 px row shrunk by 1 px top and bottom is 36 px
            // high, giving two 18 px halves.
            int splitY = innerRect.Height / 2;

            Rectangle topRect = new Rectangle(innerRect.X, innerRect.Y, innerRect.Width, splitY);
            Rectangle bottomRect = new Rectangle(innerRect.X, innerRect.Y + splitY, innerRect.Width, innerRect.Height - splitY);

            using (var font = new Font(gItemDetail.Font.FontFamily, 7.5f, FontStyle.Regular))
            using (var boldFont = new Font(gItemDetail.Font, FontStyle.Bold))
            using (var f_grayBrush = new SolidBrush(Color.Gray))
            using (var redBrush = new SolidBrush(Color.FromArgb(220, 53, 69)))
            using (var greenBrush = new SolidBrush(Color.FromArgb(40, 167, 69)))
            {
                TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter;
                // Empty text on either side is drawn as an em dash, so a cleared value is still
                // visible.
                TextRenderer.DrawText(e.Graphics, string.IsNullOrEmpty(oldValueStr) ? "—" : oldValueStr, boldFont, topRect, Color.FromArgb(220, 53, 69), flags);
                TextRenderer.DrawText(e.Graphics, string.IsNullOrEmpty(newValueStr) ? "—" : newValueStr, boldFont, bottomRect, Color.FromArgb(40, 167, 69), flags);
            }

            // Default painting is suppressed, so the current cell's focus frame has to be drawn
            // here as well.
            if (gItemDetail.CurrentCellAddress.X == e.ColumnIndex && gItemDetail.CurrentCellAddress.Y == e.RowIndex)
            {
                using (var activePen = new Pen(SydaraTheme.Primary, 1.5f))
                {
                    Rectangle r = e.CellBounds;
                    e.Graphics.DrawRectangle(activePen, r.Left, r.Top, r.Width - 1, r.Height - 1);
                }
            }

            // Stops the grid from painting over the custom drawing.
            e.Handled = true;
        }

        /// <summary>
        /// Rebinds the current info table and reapplies captions; does nothing before any row has
        /// been parsed.
        /// </summary>
        private void ApplyInfoFilter()
        {
            if (currentInfoTable == null) return;
            gInfo.DataSource = currentInfoTable;
            FormatInfoGrid();
        }

        /// <summary>
        /// Sets captions and widths for the three visible info columns and hides IsChanged;
        /// highlighting reads changedFields instead of that column.
        /// </summary>
        private void FormatInfoGrid()
        {
            if (gInfo.Cols == null) return;
            if (gInfo.Cols.Contains("Field"))
            {
                gInfo.Column("Field").Caption("Tên trường");
                gInfo.Cols["Field"].Width = 200;
            }
            if (gInfo.Cols.Contains("OldValue"))
            {
                gInfo.Column("OldValue").Caption("Giá trị cũ");
                gInfo.Cols["OldValue"].Width = 240;
            }
            if (gInfo.Cols.Contains("NewValue"))
            {
                gInfo.Column("NewValue").Caption("Giá trị mới");
                gInfo.Cols["NewValue"].Width = 240;
            }
            if (gInfo.Cols.Contains("IsChanged"))
                gInfo.Cols["IsChanged"].Visible = false;

            // FormatGridView runs after the column setup, and the selection colours are overridden
            // after it.
            gInfo.FormatGridView();
            ApplySelectedRowStyle(gInfo);
        }

        /// <summary>
        /// Overrides the selection colours on the grid's default cell style; shared by both grids.
        /// </summary>
        private static void ApplySelectedRowStyle(FlatGrid grid)
        {
            if (grid == null) return;
            grid.DefaultCellStyle.SelectionBackColor = Color.FromArgb(234, 243, 255);
            grid.DefaultCellStyle.SelectionForeColor = Color.FromArgb(31, 57, 84);
        }
        /// <summary>
        /// Load event: reads every audit row for ID1, clears the per-row caches, builds the
        /// timeline and selects the first entry, which triggers the first bind through
        /// SelectedIndexChanged.
        /// </summary>
        private void AuditLogView_Load(object sender, EventArgs e)
        {
            // Caption for the inherited F4 button, whose click exports the detail grid.
            btnF4Text = "Export chi tiết ra excel";
            // Ordered by ID so row indices follow insertion order, which the cumulative replays in
            // GetInfoSnapshot, GetTableItem and GetHangHoaPriceTable depend on.
            string sql = @"select a.Username,a.UserEmpId,a.Agent,a.ChangeTime,a.Action,a.EntityType,a.Changes
from sys_AuditLog a where a.ID1=@ID1 order by a.ID";
            auditTable = Db.QueryReturnTable(sql, "@ID1", SqlDbType.NVarChar, ID1);
            
            // Clear all caches when loading new audit data
            auditDataCache.Clear();
            // These caches are keyed by the row index of auditTable, so they must be emptied
            // whenever auditTable is replaced.
            itemTableCache.Clear();
            infoSnapshotCache.Clear();
            fieldTitleCache.Clear();
            lastSelectedRow = -1; // Reset selection tracking

            var timelineItems = new List<SydaraTimelineItem>();
            for (int i = 0; i < RowCount; i++) timelineItems.Add(CreateTimelineItem(i));
            lstTimeline.SetItems(timelineItems);
            // Setting index 0 raises SelectedIndexChanged, which binds row 0; an empty log leaves
            // both grids unbound.
            if (lstTimeline.Items.Count > 0) lstTimeline.SelectedIndex = 0;
        }

        /// <summary>
        /// Malformed JSON yields a default AuditData instead of an exception, so one bad row does
        /// not stop the others from displaying.
        /// </summary>
        private AuditData ParseData(string data)
        {
            try
            {
                return JsonConvert.DeserializeObject<AuditData>(data);
            }
            catch
            {
                return new AuditData();
            }
        }

        /// <summary>
        /// Parses a row's Changes column once and caches the result by row. An out-of-range row
        /// gives null, so asking for row -1, the row before the first, gives null.
        /// </summary>
        private AuditData GetAuditData(int row)
        {
            if (row < 0 || row >= RowCount) return null;
            if (auditDataCache.TryGetValue(row, out var cachedData)) return cachedData;

            var parsed = ParseData(RowString("Changes", row));
            auditDataCache[row] = parsed;
            return parsed;
        }

        /// <summary>
        /// Returns the merged Info of rows 0..targetRow, with later rows overwriting earlier keys.
        /// It resumes from the highest cached row below the target and caches every row it passes.
        /// </summary>
        private Dictionary<string, object> GetInfoSnapshot(int targetRow)
        {
            if (targetRow < 0) return new Dictionary<string, object>();
            if (infoSnapshotCache.TryGetValue(targetRow, out var cached)) return cached;

            var snapshot = new Dictionary<string, object>();
            int startRow = 0;
            // Finds the nearest earlier checkpoint, or -1 if there is none. With rows 0 to 3
            // cached and target 6, it copies row 3's snapshot and replays rows 4, 5 and 6.
            int checkpointRow = infoSnapshotCache.Keys.Where(row => row < targetRow).DefaultIfEmpty(-1).Max();
            if (checkpointRow >= 0)
            {
                snapshot = new Dictionary<string, object>(infoSnapshotCache[checkpointRow]);
                startRow = checkpointRow + 1;
            }

            for (int r = startRow; r <= targetRow; r++)
            {
                var audit = GetAuditData(r);
                if (audit?.Info != null)
                {
                    foreach (var kv in audit.Info) snapshot[kv.Key] = kv.Value;
                }
                // Stores a copy, not the working dictionary, so the next merge does not change
                // this row's entry.
                infoSnapshotCache[r] = new Dictionary<string, object>(snapshot);
            }

            // The loop has just cached targetRow, so this returns that cached copy.
            return infoSnapshotCache.TryGetValue(targetRow, out var result) ? result : snapshot;
        }
        /// <summary>
        /// Binds the header fields, action label, info grid and detail grid for the selected row;
        /// skipped when nothing is selected or the row is already bound.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (CurrentRow < 0 || CurrentRow == lastSelectedRow) return;

            lastSelectedRow = CurrentRow;

            txtUsername.Text = RowString("Username", CurrentRow);
            txtChiNhanh.Text = RowString("UserEmpId", CurrentRow);
            txtBoPhan.Text = RowString("Agent", CurrentRow);
            txtNgayGio.Text = RowString("ChangeTime", CurrentRow);
            var actionValue = RowInt("Action", CurrentRow);
            // Only Update and Create are tested; any other value, including 0 from an empty cell,
            // shows the delete text, whereas the timeline badge falls back to the edit style.
            if (actionValue == (int)AuditAction.Update)
            {
                lblAction.Text = "Cập nhật dữ liệu";
                lblAction.ForeColor = Color.FromArgb(230, 81, 0); // Orange-ish
            }
            else if (actionValue == (int)AuditAction.Create)
            {
                lblAction.Text = "Tạo mới";
                lblAction.ForeColor = Color.FromArgb(46, 125, 50); // Green-ish
            }
            else
            {
                lblAction.Text = "Xóa dữ liệu";
                lblAction.ForeColor = Color.FromArgb(198, 40, 40); // Red-ish
            }


            var current = GetAuditData(CurrentRow);
            AuditData auditOld;

            // Row -1 gives null, so the first entry is compared with nothing.
            auditOld = GetAuditData(CurrentRow - 1);
            // Info errors are shown as a warning and do not stop the detail grid from binding.
            try
            {
                BindInfo(current, auditOld);
            }
            catch (Exception ex)
            {
                Views.Msg.Warning(ex.Message);
            }
            // When the entry parsed to null, the detail grid is not rebound and keeps its previous
            // contents.
            if (current == null) return;

            BindDetailList(current, auditOld);
        }

        /// <summary>
        /// Returns the accumulated item table as it stood after row targetRow, or null for a row
        /// outside the log; S00T_HangHoa goes to the price-table builder instead.
        /// </summary>
        private DataTable GetTableItem(int targetRow)
        {
            if (targetRow < 0 || targetRow >= RowCount) return null;
            if (entityType == EntityTableType.S00T_HangHoa) return GetHangHoaPriceTable(targetRow);
            if (itemTableCache.TryGetValue(targetRow, out var cached)) return cached;

            int startRow = 0;
            DataTable result = null;
            // Resumes from the nearest cached earlier row; that table is copied because ParseItems
            // writes into the table it is given.
            int checkpointRow = itemTableCache.Keys.Where(row => row < targetRow).DefaultIfEmpty(-1).Max();
            if (checkpointRow >= 0)
            {
                result = itemTableCache[checkpointRow].Copy();
                startRow = checkpointRow + 1;
            }

            // Replays each row's items in order onto one table; a row that parsed to null is
            // skipped and leaves the table unchanged.
            for (int r = startRow; r <= targetRow; r++)
            {
                var current = GetAuditData(r);
                if (current == null) continue;
                var previous = GetAuditData(r - 1);
                result = ParseItems(current, previous, result);
            }

            // Only the target row is cached here; intermediate states are not, unlike in
            // GetHangHoaPriceTable.
            itemTableCache[targetRow] = result;
            return result;
        }

        /// <summary>
        /// Formats a value for display and for comparison, choosing the rule by value type and
        /// field key. Null, DBNull and blank text all become empty, so they compare as equal.
        /// </summary>
        private string FormatInfoValue(string key, object val)
        {
           if (val == null || val == DBNull.Value)
               return "";
   
           string s = val.ToString( );
           if ( string.IsNullOrWhiteSpace( s ) )
               return "";
   
           // Format dates
           if ( val is DateTime dt0 )
           {
               // A DateTime with a time part keeps hours and minutes; one at exactly midnight
               // shows only the date.
               return dt0.TimeOfDay.TotalSeconds > 0 ? dt0.ToString( "dd/MM/yyyy HH:mm" ) : dt0.ToString( "dd/MM/yyyy" );
           }
           else if ( ( key.StartsWith( "Ngay", StringComparison.OrdinalIgnoreCase ) || key.EndsWith( "Date", StringComparison.OrdinalIgnoreCase ) ) || key.EndsWith( "On", StringComparison.OrdinalIgnoreCase ) )
           {
               // Keys starting with Ngay or ending in Date or On are parsed as dates; text that
               // does not parse falls through to the number rules.
               if ( DateTime.TryParse( s, out DateTime dt ) )
               {
                   return dt.TimeOfDay.TotalSeconds > 0 ? dt.ToString( "dd/MM/yyyy HH:mm" ) : dt.ToString( "dd/MM/yyyy" );
               }
           }
           // Format currencies
           if ( ( key.StartsWith( "Tien", StringComparison.OrdinalIgnoreCase ) || key.EndsWith( "Tien", StringComparison.OrdinalIgnoreCase ) || key.StartsWith( "Gia", StringComparison.OrdinalIgnoreCase ) || key.EndsWith( "Gia", StringComparison.OrdinalIgnoreCase ) || key.Equals( "TongThanhToan", StringComparison.OrdinalIgnoreCase ) || key.Equals( "TongSL", StringComparison.OrdinalIgnoreCase )  || key.Equals( "TienCoc", StringComparison.OrdinalIgnoreCase ) ) || key.Equals( "ChiPhi", StringComparison.OrdinalIgnoreCase ) )
           {
               // Money-like keys get whole-number grouping; under comma grouping, 1234567.4
               // becomes 1,234,567. Non-numeric text falls through.
               if ( decimal.TryParse( s, out decimal num ) )
               {
                   return num.ToString( "#,##0" );
               }
           }
           if ( key.StartsWith( "SoLuong", StringComparison.OrdinalIgnoreCase ) || key.EndsWith( "SoLuong", StringComparison.OrdinalIgnoreCase ) || key.StartsWith( "ThueSuat", StringComparison.OrdinalIgnoreCase ) || key.StartsWith( "TyGia", StringComparison.OrdinalIgnoreCase ) || key.StartsWith( "CK", StringComparison.OrdinalIgnoreCase ) || key.StartsWith( "TiLe", StringComparison.OrdinalIgnoreCase ) )
           {
               // Quantity, rate and discount keys keep up to two decimals: 2.50 shows as 2.5 and 3
               // as 3.
               if ( decimal.TryParse( s, out decimal num ) )
               {
                   return num.ToString( "#,##0.##" );
               }
           }
   
           // Format booleans
           if ( val is bool b0 )
           {
               // Booleans are shown in words; this test comes after the numeric ones, which cannot
               // parse True as a number and so fall through.
               return b0 ? "Có" : "Không";
           }
           else if ( key.Equals( "Huy", StringComparison.OrdinalIgnoreCase ) )
           {
               // The Huy key also accepts 1 or True as text; anything else, including 0, shows the
               // not-cancelled wording.
               return ( s == "1" || s.Equals( "True", StringComparison.OrdinalIgnoreCase ) ) ? "Đã hủy" : "Chưa hủy";
           }
   
           // Any other value is returned as its ToString text.
           return s;
        }
        /// <summary>
        /// Builds the Field/OldValue/NewValue/IsChanged table for the selected row and refills
        /// changedFields. Old values come from the merged snapshot of all earlier rows, so a field
        /// last set several entries back still shows its last known value.
        /// </summary>
        private DataTable ParseInfo(AuditData current, Dictionary<string, object> previousInfo)
        {
            var table = new DataTable();
            DataUtil.AddColumn(table, "Field");
            DataUtil.AddColumn(table, "OldValue");
            DataUtil.AddColumn(table, "NewValue");
            DataUtil.AddColumn(table, "IsChanged", typeof(bool));
            // Cleared before the early returns, so an entry without info leaves nothing
            // highlighted from the previous row.
            changedFields.Clear();
            // Get fields
            if (current == null || current.Info == null) return table;
            // The handler's watch list both orders the rows and supplies the keys; with no handler
            // the table stays empty.
            var watchFields = handler?.GetWatchInfoFields();
            if (watchFields == null) return table;

            var infoData = current.Info;
            foreach (var field in watchFields)
            {
                // Info values are keyed by the field's position in the watch list as a string; for
                // example, the third watched field is looked up under "2".
                string oldKey = watchFields.IndexOf(field).ToString() ?? ""; // Assuming the value is stored under the index as a string
                // Fields absent from this entry's Info are not listed, so the grid shows only what
                // this entry recorded.
                if (!infoData.TryGetValue(oldKey, out var newValObj)) continue;
                object oldValObj = null;
                if (previousInfo != null)
                {
                    previousInfo.TryGetValue(oldKey, out oldValObj);
                }
                // A field recorded as null with no earlier value is skipped.
                if (oldValObj == null && newValObj == null) continue;

                // Format values for display and comparison
                var displayName = GetFieldTitle(field);
                var oldVal = FormatInfoValue(field, oldValObj);
                var newVal = FormatInfoValue(field, newValObj);

                // Compares the formatted strings, so 1000 and 1000.00 under a money key count as
                // unchanged.
                bool isChanged = !string.Equals(oldVal, newVal, StringComparison.Ordinal);
                // Stores the display name, because GInfo_CellPainting matches on the Field cell
                // text.
                if (isChanged) changedFields.Add(displayName);

                var r = table.NewRow();
                r["Field"] = displayName;
                r["OldValue"] = oldVal;
                r["NewValue"] = newVal;
                r["IsChanged"] = isChanged;
                table.Rows.Add(r);
            }

            // For S00T_HangHoa, each recognised price item in this entry also becomes an info row
            // comparing its new price with the matching row of the previous price table.
            if (entityType == EntityTableType.S00T_HangHoa && current.Items != null && current.Items.Count > 0)
            {
                // Reads CurrentRow, so the entry being parsed must be the selected one.
                var oldHangHoaTable = CurrentRow > 0 ? GetTableItem(CurrentRow - 1) : null;

                foreach (var item in current.Items)
                {
                    if (!TryExtractHangHoaPriceItem(item, out string maBG, out string tenBG, out string loaiGia, out string dvt, out decimal gia))
                        continue;

                    // With no match the old value stays empty, while the new one formats as at
                    // least "0", so such a row always counts as changed.
                    string oldPriceStr = "";
                    if (oldHangHoaTable != null)
                    {
                        var matchedOld = FindMatchingPriceRow(oldHangHoaTable, maBG, loaiGia, dvt);
                        if (matchedOld != null)
                        {
                            oldPriceStr = FormatInfoValue("Gia1", matchedOld["Gia1"]);
                        }
                    }

                    string newPriceStr = FormatInfoValue("Gia1", gia);

                    // 1. Field Column (Bảng giá)
                    string priceLabel = !string.IsNullOrEmpty(tenBG) ? tenBG : (!string.IsNullOrEmpty(maBG) ? maBG : loaiGia);
                    // The label is the price-list name, else its code, else the price type; name
                    // "BG-A", type "Retail" and unit "Box" give "BG-A - Retail (Box)".
                    string fieldDisplayName = string.IsNullOrEmpty(dvt) ? $"{priceLabel} - {loaiGia}" : $"{priceLabel} - {loaiGia} ({dvt})";
                    // When only the type was known, the label equals it and is shown once: "Retail
                    // (Box)".
                    if (string.Equals(priceLabel, loaiGia, StringComparison.OrdinalIgnoreCase))
                    {
                        fieldDisplayName = string.IsNullOrEmpty(dvt) ? loaiGia : $"{loaiGia} ({dvt})";
                    }

                    // 2. OldValue Column
                    string oldVal = oldPriceStr;

                    // 3. NewValue Column
                    string newVal = newPriceStr;

                    bool itemChanged = !string.Equals(oldVal, newVal, StringComparison.Ordinal);
                    if (itemChanged) changedFields.Add(fieldDisplayName);

                    var itemRow = table.NewRow();
                    itemRow["Field"] = fieldDisplayName;
                    itemRow["OldValue"] = oldVal;
                    itemRow["NewValue"] = newVal;
                    itemRow["IsChanged"] = itemChanged;
                    table.Rows.Add(itemRow);
                }
            }

            return table;
        }

        /// <summary>
        /// Maps each item of an entry to the index of the accumulated-table row it updates; an
        /// index at or beyond the previous row count means a new row.
        /// </summary>
        private List<int> ResolveItemTargetRowIndices(AuditData current, List<string> itemFields, DataTable previousTable)
        {
            var indices = new List<int>();
            if (current?.Items == null) return indices;

            // Key matching is used only when the entry has fewer items than the previous table has
            // rows and none of them is null or empty; otherwise item i goes to row i.
            bool shouldMatchByUniqueKey =
                previousTable != null &&
                current.Items.Count > 0 &&
                current.Items.Count < previousTable.Rows.Count &&
                !current.Items.Any(d => d == null || d.Count == 0);

            if (!shouldMatchByUniqueKey || itemFields == null)
            {
                for (int i = 0; i < current.Items.Count; i++) indices.Add(i);
                return indices;
            }

            // Item dictionaries are keyed by field position, so the positions of ID and MaHang in
            // itemFields give the keys to read.
            int idIndex = itemFields.FindIndex(f => string.Equals(f, "ID", StringComparison.OrdinalIgnoreCase));
            int maHangIndex = itemFields.FindIndex(f => string.Equals(f, "MaHang", StringComparison.OrdinalIgnoreCase));
            string idFieldKey = idIndex >= 0 ? idIndex.ToString() : null;
            string maHangFieldKey = maHangIndex >= 0 ? maHangIndex.ToString() : null;
            // Matching against a column needs that field to exist as a column in the previous
            // table as well.
            bool hasIdColumn = idIndex >= 0 && previousTable.Columns.Contains(itemFields[idIndex]);
            bool hasMaHangColumn = maHangIndex >= 0 && previousTable.Columns.Contains(itemFields[maHangIndex]);

            // New rows are numbered upward from the end of the previous table, one per unmatched
            // item.
            int nextNewTarget = previousTable.Rows.Count;
            var usedTargets = new HashSet<int>();

            for (int sourceIdx = 0; sourceIdx < current.Items.Count; sourceIdx++)
            {
                var d = current.Items[sourceIdx];
                // Null or empty items keep their own position.
                if (d == null || d.Count == 0)
                {
                    indices.Add(sourceIdx);
                    continue;
                }

                int targetIdx = -1;

                // An item with an ID is matched to the first previous row with an equal ID that is
                // not yet claimed; with no match it becomes a new row. With 5 previous rows, ID 17
                // found in row 3 gives 3, and two unknown IDs then give 5 and 6.
                if (idFieldKey != null && d.TryGetValue(idFieldKey, out var idObj) && idObj != null && !string.IsNullOrWhiteSpace(idObj.ToString()))
                {
                    string idVal = idObj.ToString();
                    if (hasIdColumn)
                    {
                        var idName = itemFields[idIndex];
                        for (int t = 0; t < previousTable.Rows.Count; t++)
                        {
                            if (usedTargets.Contains(t)) continue;
                            if (string.Equals(Convert.ToString(previousTable.Rows[t][idName]), idVal, StringComparison.OrdinalIgnoreCase))
                            {
                                targetIdx = t;
                                break;
                            }
                        }
                    }
                    if (targetIdx < 0)
                        targetIdx = nextNewTarget++;
                }
                else if (maHangFieldKey != null && d.Count >= 4 && d.TryGetValue(maHangFieldKey, out var maHangObj) && maHangObj != null && !string.IsNullOrWhiteSpace(maHangObj.ToString()))
                {
                    // Without an ID, an item with at least four values and a MaHang stays in place
                    // if the previous row at its own position has the same MaHang; otherwise it
                    // becomes a new row.
                    string maHangVal = maHangObj.ToString();
                    bool samePositionMatchesCode = hasMaHangColumn
                        && sourceIdx < previousTable.Rows.Count
                        && string.Equals(Convert.ToString(previousTable.Rows[sourceIdx][itemFields[maHangIndex]]), maHangVal, StringComparison.OrdinalIgnoreCase);

                    if (!samePositionMatchesCode)
                        targetIdx = nextNewTarget++;
                }

                // Items with neither key fall back to their own position.
                if (targetIdx < 0)
                    targetIdx = sourceIdx;

                // Marks the row as claimed, so later ID searches skip it.
                usedTargets.Add(targetIdx);
                indices.Add(targetIdx);
            }

            return indices;
        }

        /// <summary>
        /// Writes one entry's items onto the accumulated table and returns it; the table passed in
        /// is modified in place, not copied.
        /// </summary>
        private DataTable ParseItems(AuditData current, AuditData auditOld, DataTable previousTable)
        {

            // An entry without items leaves the table as it was, which is still null for leading
            // rows with no items.
            if (current == null || current.Items == null) return previousTable;
            var itemFields = handler?.GetWatchItemFields();
            var table = previousTable ?? new DataTable();
            // Columns are created only for the first table: from the handler's list, else from
            // this entry's ItemFields.
            if (previousTable == null)
            {
                if (itemFields == null) itemFields = current.ItemFields;
                if (itemFields != null && table.Columns.Count == 0)
                {
                    foreach (var itemField in itemFields) DataUtil.AddColumn(table, itemField);
                }
            }
            // With no field list nothing is written, but the table is still returned.
            if (itemFields != null)
            {
                var targetByItemIndex = ResolveItemTargetRowIndices(current, itemFields, previousTable);

                for (int i = 0; i < current.Items.Count; i++)
                {
                    int rowIdx = targetByItemIndex[i];
                    // Pads with empty rows until the target index exists; target 5 on a 5-row
                    // table adds exactly one row.
                    while (table.Rows.Count <= rowIdx)
                    {
                        table.Rows.Add(table.NewRow());
                    }

                    DataRow r = table.Rows[rowIdx];
                    var itemData = current.Items[i];
                    // A null item still reserves its row but writes nothing into it.
                    if (itemData == null) continue;

                    for (int j = 0; j < itemFields.Count; j++)
                    {
                        try
                        {
                            string key = j.ToString() ?? "";
                            // Only keys present in the item are written, so values this entry did
                            // not record keep what earlier entries set.
                            if (itemData.ContainsKey(key))
                            {
                                itemData.TryGetValue(key, out var val);
                                // A null value clears the cell to DBNull.
                                r[itemFields[j]] = val ?? DBNull.Value;
                            }
                        }
                        catch { }
                    }
                }
            }
            // Do not reorder rows here. Keep physical order stable to avoid
            // incorrect "update vs insert" interpretation after 2+ large sequential changes.
            return table;
        }

        /// <summary>
        /// Fills the info grid for the selected row with redraw paused; the action codes from
        /// auditTable overwrite those parsed from the JSON.
        /// </summary>
        private void BindInfo(AuditData current, AuditData auditOld)
        {
            gInfo.Redraw = false;
            try
            {
                if (current?.Info != null)
                {
                    current.Action = (AuditAction)RowInt("Action", CurrentRow);
                    if (auditOld != null && CurrentRow > 0)
                        auditOld.Action = (AuditAction)RowInt("Action", CurrentRow - 1);

                    // Old values are the merged snapshot up to the previous row; for the first row
                    // this is an empty dictionary.
                    var previousInfo = GetInfoSnapshot(CurrentRow - 1);
                    currentInfoTable = ParseInfo(current, previousInfo);
                    ApplyInfoFilter();
                }
                else
                {
                    // An entry without Info leaves the info grid empty.
                    currentInfoTable = null;
                    gInfo.DataSource = null;
                }
            }
            finally
            {
                // Restored in finally, so a parse error does not leave the grid frozen.
                gInfo.Redraw = true;
            }
        }

        /// <summary>
        /// Row indices, as strings, of detail rows that did not exist before the selected entry;
        /// such rows are painted as wholly new.
        /// </summary>
        private readonly HashSet<string> newDetailRowKeys = new HashSet<string>();
        /// <summary>
        /// Formatted old values per row and column, read by GItemDetail_CellPainting for the top
        /// half of a changed cell.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> oldDetailCellValues = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Price-list data resolved from S00T_DMGiaBan_Info: code, name, price-type label and
        /// default flag.
        /// </summary>
        private class BangGiaInfo
        {
            public string MaBG { get; set; }
            public string TenBG { get; set; }
            public string LoaiGia { get; set; }
            public bool IsMacDinh { get; set; }
        }

        /// <summary>
        /// Price-list info by code, case-insensitive; also holds placeholders for codes that could
        /// not be resolved.
        /// </summary>
        private readonly Dictionary<string, BangGiaInfo> bgInfoCache = new Dictionary<string, BangGiaInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Default price lists keyed by price-type label and its aliases, used when an item names a
        /// price type but no list.
        /// </summary>
        private readonly Dictionary<string, BangGiaInfo> defaultBgByLoaiGiaCache = new Dictionary<string, BangGiaInfo>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Loaded at most once per form instance.
        /// </summary>
        private bool bgInfoCacheLoaded = false;

        /// <summary>
        /// Reads every non-cancelled price list into both caches. The flag is set first, so a
        /// failed query is not retried and later lookups fall back to per-code queries.
        /// </summary>
        private void EnsureBangGiaCacheLoaded()
        {
            if (bgInfoCacheLoaded) return;
            bgInfoCacheLoaded = true;
            try
            {
                string sql = "SELECT MaBG, TenBG_V, LoaiBG, MaBGMacDinh FROM S00T_DMGiaBan_Info WITH (NOLOCK) WHERE ISNULL(Huy, 0) = 0";
                var dt = Db.QueryReturnTable(sql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        string maBg = Convert.ToString(r["MaBG"]);
                        if (string.IsNullOrEmpty(maBg)) continue;
                        string tenBg = Convert.ToString(r["TenBG_V"]);
                        // A null type becomes -1 and so takes the default label below.
                        int loaiBg = r["LoaiBG"] != DBNull.Value ? Convert.ToInt32(r["LoaiBG"]) : -1;
                        bool mdf = r["MaBGMacDinh"] != DBNull.Value && Convert.ToBoolean(r["MaBGMacDinh"]);

                        string loaiGiaStr;
                        // Types 1, 0 and 2 get fixed labels; any other type uses the list name, or
                        // its code when the name is empty.
                        switch (loaiBg)
                        {
                            case 1: loaiGiaStr = "Giá bán lẻ"; break;
                            case 0: loaiGiaStr = "Giá bán sỉ"; break;
                            case 2: loaiGiaStr = "Giá mua"; break;
                            default: loaiGiaStr = !string.IsNullOrEmpty(tenBg) ? tenBg : maBg; break;
                        }

                        var info = new BangGiaInfo
                        {
                            MaBG = maBg,
                            TenBG = !string.IsNullOrEmpty(tenBg) ? tenBg : maBg,
                            LoaiGia = loaiGiaStr,
                            IsMacDinh = mdf
                        };
                        bgInfoCache[maBg] = info;

                        // For a default list, the label and the extra alias spellings all point to
                        // it; if several defaults share a type, the last row read wins.
                        if (mdf)
                        {
                            defaultBgByLoaiGiaCache[loaiGiaStr] = info;
                            if (loaiBg == 1)
                            {
                                defaultBgByLoaiGiaCache["GiaBanLe"] = info;
                                defaultBgByLoaiGiaCache["Giá lẻ"] = info;
                            }
                            else if (loaiBg == 0)
                            {
                                defaultBgByLoaiGiaCache["GiaBanSi"] = info;
                                defaultBgByLoaiGiaCache["Giá sỉ"] = info;
                            }
                            else if (loaiBg == 2)
                            {
                                defaultBgByLoaiGiaCache["GiaMua"] = info;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("EnsureBangGiaCacheLoaded error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Resolves a price-list code through the cache, then a single-row query, then a
        /// placeholder that uses the code for every text.
        /// </summary>
        private BangGiaInfo GetBangGiaInfo(string maBG)
        {
            if (string.IsNullOrEmpty(maBG)) return null;
            EnsureBangGiaCacheLoaded();
            if (bgInfoCache.TryGetValue(maBG, out var info)) return info;

            // Fallback query if not in cache
            try
            {
                // Unlike the bulk load, this query has no Huy filter, so cancelled lists can still
                // be named.
                string sql = "SELECT MaBG, TenBG_V, LoaiBG, MaBGMacDinh FROM S00T_DMGiaBan_Info WITH (NOLOCK) WHERE MaBG = @MaBG";
                var dt = Db.QueryReturnTable(sql, "@MaBG", SqlDbType.NVarChar, maBG);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string tenBg = Convert.ToString(dt.Rows[0]["TenBG_V"]);
                    int loaiBg = dt.Rows[0]["LoaiBG"] != DBNull.Value ? Convert.ToInt32(dt.Rows[0]["LoaiBG"]) : -1;
                    bool mdf = dt.Rows[0]["MaBGMacDinh"] != DBNull.Value && Convert.ToBoolean(dt.Rows[0]["MaBGMacDinh"]);

                    string loaiGiaStr;
                    switch (loaiBg)
                    {
                        case 1: loaiGiaStr = "Giá bán lẻ"; break;
                        case 0: loaiGiaStr = "Giá bán sỉ"; break;
                        case 2: loaiGiaStr = "Giá mua"; break;
                        default: loaiGiaStr = !string.IsNullOrEmpty(tenBg) ? tenBg : maBG; break;
                    }

                    info = new BangGiaInfo
                    {
                        MaBG = maBG,
                        TenBG = !string.IsNullOrEmpty(tenBg) ? tenBg : maBG,
                        LoaiGia = loaiGiaStr,
                        IsMacDinh = mdf
                    };
                    bgInfoCache[maBG] = info;
                    return info;
                }
            }
            catch { }

            // The placeholder is cached too, so an unresolved code is queried only once.
            info = new BangGiaInfo { MaBG = maBG, TenBG = maBG, LoaiGia = maBG, IsMacDinh = false };
            bgInfoCache[maBG] = info;
            return info;
        }

        /// <summary>
        /// Finds the default list for a price type: exact key first, then the first cache key, in
        /// enumeration order, that contains the type text or is contained in it.
        /// </summary>
        private BangGiaInfo GetDefaultBangGiaByLoaiGia(string loaiGia)
        {
            if (string.IsNullOrEmpty(loaiGia)) return null;
            EnsureBangGiaCacheLoaded();
            if (defaultBgByLoaiGiaCache.TryGetValue(loaiGia, out var info)) return info;

            // With a type text of "Retail VAT", for example, a key "Retail" would match here.
            foreach (var kv in defaultBgByLoaiGiaCache)
            {
                if (loaiGia.IndexOf(kv.Key, StringComparison.OrdinalIgnoreCase) >= 0 ||
                    kv.Key.IndexOf(loaiGia, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return kv.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Recognises one audit item as a price entry in one of four shapes and fills code, name,
        /// type, unit and price; returns false when the item is not a price entry.
        /// </summary>
        private bool TryExtractHangHoaPriceItem(Dictionary<string, object> item, out string maBG, out string tenBG, out string loaiGia, out string dvt, out decimal gia)
        {
            // Outputs start empty and 0, so every return leaves them defined; an unparsable price
            // stays 0.
            maBG = ""; tenBG = ""; loaiGia = ""; dvt = ""; gia = 0;
            if (item == null || item.Count == 0) return false;

            // Shape 1: named fields with LoaiGia. A code fills in a missing name and type from the
            // list; without a code, the default list for the type supplies the code and name.
            if (item.ContainsKey("LoaiGia"))
            {
                loaiGia = Convert.ToString(item["LoaiGia"]);
                maBG = item.ContainsKey("MaBG") ? Convert.ToString(item["MaBG"]) : "";
                tenBG = item.ContainsKey("TenBG") ? Convert.ToString(item["TenBG"]) : (item.ContainsKey("TenBG_V") ? Convert.ToString(item["TenBG_V"]) : "");
                dvt = item.ContainsKey("MaDVT") ? Convert.ToString(item["MaDVT"]) : (item.ContainsKey("DVT") ? Convert.ToString(item["DVT"]) : "");
                if (item.ContainsKey("Gia1") && item["Gia1"] != null)
                {
                    decimal.TryParse(Convert.ToString(item["Gia1"]), out gia);
                }

                if (!string.IsNullOrEmpty(maBG))
                {
                    var info = GetBangGiaInfo(maBG);
                    if (info != null)
                    {
                        if (string.IsNullOrEmpty(tenBG)) tenBG = info.TenBG;
                        if (string.IsNullOrEmpty(loaiGia)) loaiGia = info.LoaiGia;
                    }
                }
                else if (!string.IsNullOrEmpty(loaiGia))
                {
                    var info = GetDefaultBangGiaByLoaiGia(loaiGia);
                    if (info != null)
                    {
                        maBG = info.MaBG;
                        if (string.IsNullOrEmpty(tenBG)) tenBG = info.TenBG;
                    }
                }
                // Accepted when either a type or a code is known.
                return !string.IsNullOrEmpty(loaiGia) || !string.IsNullOrEmpty(maBG);
            }

            // Shape 2: named MaBG without LoaiGia; name and type come from the list info, and the
            // entry is accepted when the code is non-empty.
            if (item.ContainsKey("MaBG"))
            {
                maBG = Convert.ToString(item["MaBG"]);
                dvt = item.ContainsKey("MaDVT") ? Convert.ToString(item["MaDVT"]) : (item.ContainsKey("DVT") ? Convert.ToString(item["DVT"]) : "");
                if (item.ContainsKey("Gia1") && item["Gia1"] != null)
                {
                    decimal.TryParse(Convert.ToString(item["Gia1"]), out gia);
                }
                var info = GetBangGiaInfo(maBG);
                if (info != null)
                {
                    tenBG = info.TenBG;
                    loaiGia = info.LoaiGia;
                }
                return !string.IsNullOrEmpty(maBG);
            }

            // Shape 3: positional "0" as type, "1" as unit and "2" as price, with no "5" key. "0"
            // must mention Gia or not be an integer, so {"0":"123"} is not taken as a type.
            if (item.ContainsKey("0") && !item.ContainsKey("5"))
            {
                string col0 = Convert.ToString(item["0"]);
                if (!string.IsNullOrWhiteSpace(col0) && (col0.IndexOf("Giá", StringComparison.OrdinalIgnoreCase) >= 0 || col0.IndexOf("Gia", StringComparison.OrdinalIgnoreCase) >= 0 || !long.TryParse(col0, out _)))
                {
                    loaiGia = col0;
                    dvt = item.ContainsKey("1") ? Convert.ToString(item["1"]) : "";
                    if (item.ContainsKey("2") && item["2"] != null)
                    {
                        decimal.TryParse(Convert.ToString(item["2"]), out gia);
                    }
                    var info = GetDefaultBangGiaByLoaiGia(loaiGia);
                    if (info != null)
                    {
                        maBG = info.MaBG;
                        tenBG = info.TenBG;
                    }
                    // Accepted even when no default list was found, leaving code and name empty.
                    return true;
                }
            }

            // Shape 4: positional "3" as unit, "4" as price and "5" as code; both code and unit
            // are required.
            if (item.ContainsKey("3") || item.ContainsKey("4") || item.ContainsKey("5"))
            {
                maBG = item.ContainsKey("5") ? Convert.ToString(item["5"]) : "";
                dvt = item.ContainsKey("3") ? Convert.ToString(item["3"]) : "";
                if (item.ContainsKey("4") && item["4"] != null)
                {
                    decimal.TryParse(Convert.ToString(item["4"]), out gia);
                }
                if (!string.IsNullOrEmpty(maBG))
                {
                    var info = GetBangGiaInfo(maBG);
                    if (info != null)
                    {
                        tenBG = info.TenBG;
                        loaiGia = info.LoaiGia;
                    }
                }
                return !string.IsNullOrEmpty(maBG) && !string.IsNullOrEmpty(dvt);
            }

            // Anything else, including an empty item, is not a price entry.
            return false;
        }

        /// <summary>
        /// Finds the price row for a code, type and unit in four passes: code plus unit, type plus
        /// unit, then a single row with the code, then a single row with the type; the last two
        /// passes apply only when the unit is blank on either side.
        /// </summary>
        private static DataRow FindMatchingPriceRow(DataTable table, string maBG, string loaiGia, string dvt)
        {
            if (table == null) return null;

            // With rows (A, Box) and (A, Each), code A with unit Each matches the second row in
            // this first pass.
            if (!string.IsNullOrEmpty(maBG))
            {
                foreach (DataRow r in table.Rows)
                {
                    string rMaBG = Convert.ToString(r["MaBG"]);
                    string rDvt = Convert.ToString(r["MaDVT"]);
                    if (string.Equals(rMaBG, maBG, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(rDvt, dvt, StringComparison.OrdinalIgnoreCase))
                    {
                        return r;
                    }
                }
            }

            if (!string.IsNullOrEmpty(loaiGia))
            {
                foreach (DataRow r in table.Rows)
                {
                    string rLoaiGia = Convert.ToString(r["LoaiGia"]);
                    string rDvt = Convert.ToString(r["MaDVT"]);
                    if (string.Equals(rLoaiGia, loaiGia, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(rDvt, dvt, StringComparison.OrdinalIgnoreCase))
                    {
                        return r;
                    }
                }
            }

            // With code A, a blank unit and exactly one row with code A, that row is returned;
            // with two such rows, neither relaxed pass matches.
            if (!string.IsNullOrEmpty(maBG))
            {
                var matchesMaBG = table.Rows.Cast<DataRow>().Where(r => string.Equals(Convert.ToString(r["MaBG"]), maBG, StringComparison.OrdinalIgnoreCase)).ToList();
                if (matchesMaBG.Count == 1 && (string.IsNullOrEmpty(dvt) || string.IsNullOrEmpty(Convert.ToString(matchesMaBG[0]["MaDVT"]))))
                {
                    return matchesMaBG[0];
                }
            }

            if (!string.IsNullOrEmpty(loaiGia))
            {
                var matchesLoaiGia = table.Rows.Cast<DataRow>().Where(r => string.Equals(Convert.ToString(r["LoaiGia"]), loaiGia, StringComparison.OrdinalIgnoreCase)).ToList();
                if (matchesLoaiGia.Count == 1 && (string.IsNullOrEmpty(dvt) || string.IsNullOrEmpty(Convert.ToString(matchesLoaiGia[0]["MaDVT"]))))
                {
                    return matchesLoaiGia[0];
                }
            }

            // Null tells callers the price has no counterpart: a new row when replaying, an empty
            // old value when comparing.
            return null;
        }

        /// <summary>
        /// Loads an item's current prices from default, in-use, non-cancelled price lists, as the
        /// starting point of the price history.
        /// </summary>
        private DataTable GetInitialHangHoaPrices(string maHang)
        {
            if (string.IsNullOrEmpty(maHang)) return null;
            try
            {
                // Labels match the cache's for types 0 and 1; every other type is labelled with
                // the purchase text here. Rows are ordered by type, then unit.
                string sql = @"
SELECT 
    m.MaBG,
    i.TenBG_V AS TenBG,
    CASE WHEN i.LoaiBG = 0 THEN N'Giá bán sỉ'
         WHEN i.LoaiBG = 1 THEN N'Giá bán lẻ'
         ELSE N'Giá mua' END AS LoaiGia,
    m.MaDVT,
    m.Gia1
FROM S00T_DMGiaBan_Info i WITH (NOLOCK)
INNER JOIN S00T_DMGiaBan_Item m WITH (NOLOCK) ON i.MaBG = m.MaBG
WHERE m.MaHang = @MaHang AND i.MaBGMacDinh = 1 AND ISNULL(i.Huy, 0) = 0 AND i.SuDung = 1
ORDER BY CASE WHEN i.LoaiBG = 1 THEN 1 WHEN i.LoaiBG = 0 THEN 2 ELSE 3 END, m.MaDVT";
                return Db.QueryReturnTable(sql, "@MaHang", SqlDbType.NVarChar, maHang);
            }
            catch (Exception ex)
            {
                // Failures are logged and treated as having no starting prices.
                log.Warn("GetInitialHangHoaPrices error: {0}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the price table as of row targetRow. It starts from the nearest cached row or
        /// from current database prices, applies each row's price items in order, and caches a copy
        /// after every row.
        /// </summary>
        private DataTable GetHangHoaPriceTable(int targetRow)
        {
            if (itemTableCache.TryGetValue(targetRow, out var cached))
                return cached;

            int startRow = 0;
            DataTable result = null;
            int checkpointRow = itemTableCache.Keys.Where(row => row < targetRow).DefaultIfEmpty(-1).Max();
            if (checkpointRow >= 0)
            {
                result = itemTableCache[checkpointRow].Copy();
                startRow = checkpointRow + 1;
            }

            // Runs only without a checkpoint: a typed five-column table seeded from
            // GetInitialHangHoaPrices, with ID1 used as the item code.
            if (result == null)
            {
                result = new DataTable();
                result.Columns.Add("MaBG", typeof(string));
                result.Columns.Add("TenBG", typeof(string));
                result.Columns.Add("LoaiGia", typeof(string));
                result.Columns.Add("MaDVT", typeof(string));
                result.Columns.Add("Gia1", typeof(decimal));

                var initialPrices = GetInitialHangHoaPrices(ID1);
                if (initialPrices != null && initialPrices.Rows.Count > 0)
                {
                    foreach (DataRow srcRow in initialPrices.Rows)
                    {
                        DataRow newRow = result.NewRow();
                        newRow["MaBG"] = srcRow["MaBG"];
                        newRow["TenBG"] = srcRow["TenBG"];
                        newRow["LoaiGia"] = srcRow["LoaiGia"];
                        newRow["MaDVT"] = srcRow["MaDVT"];
                        // A null database price is stored as 0.
                        newRow["Gia1"] = srcRow["Gia1"] != DBNull.Value ? Convert.ToDecimal(srcRow["Gia1"]) : 0m;
                        result.Rows.Add(newRow);
                    }
                }
            }

            for (int r = startRow; r <= targetRow; r++)
            {
                var current = GetAuditData(r);
                if (current?.Items != null && current.Items.Count > 0)
                {
                    foreach (var item in current.Items)
                    {
                        if (!TryExtractHangHoaPriceItem(item, out string maBG, out string tenBG, out string loaiGia, out string dvt, out decimal gia))
                            continue;

                        // A matched row takes the new price and, if one is given, the unit; code
                        // and name are filled only where the row lacks them. An unmatched item
                        // appends a new row.
                        var matchedRow = FindMatchingPriceRow(result, maBG, loaiGia, dvt);
                        if (matchedRow != null)
                        {
                            matchedRow["Gia1"] = gia;
                            if (!string.IsNullOrEmpty(dvt)) matchedRow["MaDVT"] = dvt;
                            if (!string.IsNullOrEmpty(maBG) && string.IsNullOrEmpty(Convert.ToString(matchedRow["MaBG"])))
                                matchedRow["MaBG"] = maBG;
                            if (!string.IsNullOrEmpty(tenBG) && string.IsNullOrEmpty(Convert.ToString(matchedRow["TenBG"])))
                                matchedRow["TenBG"] = tenBG;
                        }
                        else
                        {
                            DataRow newRow = result.NewRow();
                            newRow["MaBG"] = maBG;
                            newRow["TenBG"] = tenBG;
                            newRow["LoaiGia"] = loaiGia;
                            newRow["MaDVT"] = dvt;
                            newRow["Gia1"] = gia;
                            result.Rows.Add(newRow);
                        }
                    }
                }
                // A copy per row, so later replays do not change this row's checkpoint.
                itemTableCache[r] = result.Copy();
            }

            // Returns the cached copy for targetRow, which the loop has just stored.
            return itemTableCache.TryGetValue(targetRow, out var checkpoint) ? checkpoint : result;
        }

        /// <summary>
        /// Fills the detail grid for the selected row and records which rows and cells to
        /// highlight, with redraw paused; errors are logged and the grid is left as far as binding
        /// got.
        /// </summary>
        private void BindDetailList(AuditData current, AuditData auditOld)
        {
            try
            {
                gItemDetail.Redraw = false;
                // Both highlight sets are emptied first, so nothing from the previous selection
                // survives an early return.
                changedDetailCells.Clear();
                newDetailRowKeys.Clear();

                // S00T_HangHoa shows the whole price table as it stood after this row and marks
                // the price of each item recorded in this entry.
                if (entityType == EntityTableType.S00T_HangHoa)
                {
                    var priceTable = GetTableItem(CurrentRow);
                    var oldPriceTable = CurrentRow > 0 ? GetTableItem(CurrentRow - 1) : null;

                    int changesCount = 0;
                    oldDetailCellValues.Clear();

                    if (current?.Items != null && current.Items.Count > 0 && priceTable != null)
                    {
                        // Each price item of the entry is located in the current price table. Its
                        // Gia1 cell is marked whether or not the value differs, so the header
                        // counts the price items found.
                        foreach (var item in current.Items)
                        {
                            if (!TryExtractHangHoaPriceItem(item, out string maBG, out string tenBG, out string loaiGia, out string dvt, out decimal gia))
                                continue;

                            int targetIdx = -1;
                            // Direct match by MaBG
                            for (int i = 0; i < priceTable.Rows.Count; i++)
                            {
                                // Rows are scanned in order, and the first row matching code plus
                                // unit, or type plus unit, wins.
                                var r = priceTable.Rows[i];
                                string rMaBG = Convert.ToString(r["MaBG"]);
                                string rLoaiGia = Convert.ToString(r["LoaiGia"]);
                                string rDvt = Convert.ToString(r["MaDVT"]);

                                if (!string.IsNullOrEmpty(maBG) && string.Equals(rMaBG, maBG, StringComparison.OrdinalIgnoreCase) &&
                                    string.Equals(rDvt, dvt, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetIdx = i;
                                    break;
                                }

                                // fallback to LoaiGia and Dvt
                                if (string.Equals(rLoaiGia, loaiGia, StringComparison.OrdinalIgnoreCase) &&
                                    string.Equals(rDvt, dvt, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetIdx = i;
                                    break;
                                }
                            }

                            // Fallback: exactly one row sharing the code or the type, accepted
                            // only when the unit is blank on either side.
                            if (targetIdx < 0)
                            {
                                // Try to find if there is only one row with same MaBG
                                var matchesMaBG = new List<int>();
                                for (int i = 0; i < priceTable.Rows.Count; i++)
                                {
                                    string rMaBG = Convert.ToString(priceTable.Rows[i]["MaBG"]);
                                    string rLoaiGia = Convert.ToString(priceTable.Rows[i]["LoaiGia"]);
                                    if ((!string.IsNullOrEmpty(maBG) && string.Equals(rMaBG, maBG, StringComparison.OrdinalIgnoreCase)) ||
                                        string.Equals(rLoaiGia, loaiGia, StringComparison.OrdinalIgnoreCase))
                                    {
                                        matchesMaBG.Add(i);
                                    }
                                }
                                if (matchesMaBG.Count == 1 && (string.IsNullOrEmpty(dvt) || string.IsNullOrEmpty(Convert.ToString(priceTable.Rows[matchesMaBG[0]]["MaDVT"]))))
                                {
                                    targetIdx = matchesMaBG[0];
                                }
                            }

                            if (targetIdx >= 0)
                            {
                                var r = priceTable.Rows[targetIdx];
                                string rMaBG = Convert.ToString(r["MaBG"]);
                                string rLoaiGia = Convert.ToString(r["LoaiGia"]);
                                string rDvt = Convert.ToString(r["MaDVT"]);

                                string rowIdx = targetIdx.ToString();
                                var changedCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Gia1" };
                                var oldStrsForRow = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                                string oldPriceStr = "";
                                if (oldPriceTable != null)
                                {
                                    // The old price is looked up in the previous row's price table
                                    // using the matched row's code, type and unit; with no match
                                    // the old side stays empty and is drawn as an em dash.
                                    var matchedOld = FindMatchingPriceRow(oldPriceTable, rMaBG, rLoaiGia, rDvt);
                                    if (matchedOld != null)
                                    {
                                        oldPriceStr = FormatInfoValue("Gia1", matchedOld["Gia1"]);
                                    }
                                }

                                // Keyed by the row index string, as GItemDetail_CellPainting
                                // expects.
                                oldStrsForRow["Gia1"] = oldPriceStr;

                                changedDetailCells[rowIdx] = changedCols;
                                oldDetailCellValues[rowIdx] = oldStrsForRow;
                                changesCount++;
                            }
                        }
                    }

                    // Bound after the highlight sets are filled; redraw stays paused until the
                    // finally block.
                    gItemDetail.DataSource = priceTable;
                    FormatDetailGrid();

                    if (lblHeaderDetail != null)
                    {
                        lblHeaderDetail.Text = changesCount > 0
                            ? $"Bảng giá hàng hóa ({changesCount} mức giá thay đổi)"
                            : "Bảng giá hàng hóa";
                    }

                    // The price path ends here; the generic comparison below is not used for this
                    // type.
                    return;
                }

                // An entry without items clears the rows shown and resets the header.
                if (current == null || current.Items == null)
                {
                    gItemDetail.Table?.Clear();
                    if (lblHeaderDetail != null) lblHeaderDetail.Text = "Chi tiết lưới dữ liệu chứng từ";
                    return;
                }

                // Current and previous accumulated tables; the first entry has no previous table,
                // so nothing is compared or highlighted.
                var currentTable = GetTableItem(CurrentRow);
                var oldTable = CurrentRow > 0 ? GetTableItem(CurrentRow - 1) : null;

                // Same field-list rule as for the first table in ParseItems: the handler's list,
                // else this entry's ItemFields.
                var itemFields = handler?.GetWatchItemFields();
                if (itemFields == null) itemFields = current.ItemFields;

                int detailChanges = 0;
                int newRowsCount = 0;

                oldDetailCellValues.Clear();

                if (current.Items != null && itemFields != null && oldTable != null)
                {
                    int oldRowCount = oldTable.Rows.Count;
                    // Mapped against the previous table just as ParseItems did when it built the
                    // current one, so target indices point at the rows where the values were
                    // written.
                    var targetByItemIndex = ResolveItemTargetRowIndices(current, itemFields, oldTable);

                    for (int i = 0; i < current.Items.Count; i++)
                    {
                        var item = current.Items[i];
                        if (item == null || item.Count == 0) continue;

                        int targetIdx = targetByItemIndex[i];
                        string rowIdxStr = targetIdx.ToString();

                        // A target past the old table's end is a row this entry added; the whole
                        // row is tinted and not compared cell by cell.
                        if (targetIdx >= oldRowCount)
                        {
                            newDetailRowKeys.Add(rowIdxStr);
                            newRowsCount++;
                            continue;
                        }

                        var changedColsInRow = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        var oldStrsForRow = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        // Only fields this item recorded are compared; each pair of differing
                        // formatted values marks the cell and keeps the old text for painting.
                        for (int j = 0; j < itemFields.Count; j++)
                        {
                            string key = j.ToString();
                            if (!item.ContainsKey(key)) continue;

                            string fieldName = itemFields[j];
                            object oldObj = (targetIdx < oldTable.Rows.Count && oldTable.Columns.Contains(fieldName)) ? oldTable.Rows[targetIdx][fieldName] : null;
                            // The new side is read from the accumulated table when it has the row
                            // and column, otherwise from the raw item value.
                            object newObj = (currentTable != null && targetIdx < currentTable.Rows.Count && currentTable.Columns.Contains(fieldName)) ? currentTable.Rows[targetIdx][fieldName] : item[key];

                            string oldStr = FormatInfoValue(fieldName, oldObj);
                            string newStr = FormatInfoValue(fieldName, newObj);

                            if (!string.Equals(oldStr, newStr, StringComparison.Ordinal))
                            {
                                changedColsInRow.Add(fieldName);
                                oldStrsForRow[fieldName] = oldStr;
                            }
                        }

                        if (changedColsInRow.Count > 0)
                        {
                            changedDetailCells[rowIdxStr] = changedColsInRow;
                            oldDetailCellValues[rowIdxStr] = oldStrsForRow;
                            // The header counts changed cells, not changed rows.
                            detailChanges += changedColsInRow.Count;
                        }
                    }
                }

                gItemDetail.DataSource = currentTable;
                // Kept at 38 px so the two stacked values fit.
                gItemDetail.RowTemplate.Height = 38;
                FormatDetailGrid();

                if (lblHeaderDetail != null)
                {
                    // For example, 1 new row and 3 changed cells give "Chi tiết (1 dòng mới, 3 ô
                    // thay đổi)".
                    if (newRowsCount > 0 || detailChanges > 0)
                        lblHeaderDetail.Text = $"Chi tiết ({newRowsCount} dòng mới, {detailChanges} ô thay đổi)";
                    else
                        lblHeaderDetail.Text = "Chi tiết lưới dữ liệu chứng từ";
                }
            }
            catch (Exception ex)
            {
                // Errors go to the log only; the user sees the grid in whatever state it reached.
                log.Error("BindListDetail {0}", ex.Message, ex);
            }
            finally
            {
                // Redraw is restored even after an error.
                gItemDetail.Redraw = true;
            }
        }


        /// <summary>
        /// Cached wrapper around ResolveFieldTitle; a blank key gives an empty caption and is not
        /// cached.
        /// </summary>
        private string GetFieldTitle(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) return "";
            if (fieldTitleCache.TryGetValue(key, out var cached)) return cached;
            var title = ResolveFieldTitle(key);
            fieldTitleCache[key] = title;
            return title;
        }

        /// <summary>
        /// Searches for a caption in this order: the related form's field settings, its controls'
        /// labels, a lbl label, the Entity grid, CommonFieldTitles, I18n, and finally the key
        /// itself.
        /// </summary>
        private string ResolveFieldTitle(string key)
        {
            // The related form is the owner, or else an open form named by Entity.ViewName;
            // without either, the form-based lookups are skipped.
            var viewForm = Owner ?? (Entity?.ViewName != null && Application.OpenForms[Entity.ViewName] != null
                ? Application.OpenForms[Entity.ViewName]
                : null);
            if (viewForm != null)
            {
                // Field settings are tried under the key and under the txt, cbo and dtp prefixes;
                // the first non-blank Title wins.
                var rowSetting = Entity?.Processor?.GetSettings(viewForm, (viewForm as IMenuName)?.MenuName);
                if (rowSetting != null)
                {
                    if (rowSetting.TryGetValue(key, out var field) && !string.IsNullOrWhiteSpace(field.Title))
                        return field.Title;
                    if (rowSetting.TryGetValue("txt" + key, out field) && !string.IsNullOrWhiteSpace(field.Title))
                        return field.Title;
                    if (rowSetting.TryGetValue("cbo" + key, out field) && !string.IsNullOrWhiteSpace(field.Title))
                        return field.Title;
                    if (rowSetting.TryGetValue("dtp" + key, out field) && !string.IsNullOrWhiteSpace(field.Title))
                        return field.Title;
                }

                // Controls with those names are then searched recursively; only an ITextEditor
                // with a non-blank Label is used.
                var ctrl = viewForm.Controls.Find(key, true);
                if (ctrl.Length == 0) ctrl = viewForm.Controls.Find("txt" + key, true);
                if (ctrl.Length == 0) ctrl = viewForm.Controls.Find("cbo" + key, true);
                if (ctrl.Length == 0) ctrl = viewForm.Controls.Find("dtp" + key, true);
                if (ctrl.Length != 0 && ctrl[0] is ITextEditor label && !string.IsNullOrWhiteSpace(label.Label))
                    return label.Label;

                // A Label named lbl plus the key gives its text with trailing colons removed, so
                // "Kho:" becomes "Kho".
                var c = viewForm.Controls.Find("lbl" + key, true);
                if (c.Length != 0 && c[0] is Label lbl0 && !string.IsNullOrWhiteSpace(lbl0.Text))
                    return lbl0.Text.Trim().TrimEnd(':');
            }

            // Entity.g is checked by column caption, then by its Options column title; the
            // FlatGrid header is tried only when Entity or Entity.g is null.
            if (Entity != null && Entity.g != null)
            {
                if (Entity.g.Cols.Contains(key) && !string.IsNullOrWhiteSpace(Entity.g.Cols[key].Caption))
                    return Entity.g.Cols[key].Caption;
                var gridCol = Entity.g.Options?.GetCol(key);
                if (gridCol != null && !string.IsNullOrWhiteSpace(gridCol.Title))
                    return gridCol.Title;
            }
            else if (Entity?.FlatGrid != null && Entity.FlatGrid.Columns.Contains(key)
                && !string.IsNullOrWhiteSpace(Entity.FlatGrid.Columns[key].HeaderText))
            {
                return Entity.FlatGrid.Columns[key].HeaderText;
            }

            if (CommonFieldTitles.TryGetValue(key, out var commonTitle) && !string.IsNullOrWhiteSpace(commonTitle))
                return commonTitle;

            // An I18n result equal to the key, ignoring case, is treated as no translation.
            var i18nTitle = I18n.Get(key);
            if (!string.IsNullOrWhiteSpace(i18nTitle) && !i18nTitle.Equals(key, StringComparison.OrdinalIgnoreCase))
                return i18nTitle;

            // Last resort: the raw key is shown.
            return key;
        }

        /// <summary>
        /// Default detail-grid layout name per entity type, used when neither Entity grid supplies
        /// one; S00T_HangHoa and unlisted types return null, so no stored layout is loaded for
        /// them.
        /// </summary>
        public static string GetDefaultGridName(EntityTableType type)
        {
            switch (type)
            {
                case EntityTableType.S04T_HOADONBAN_INFO: return "S04F_HoaDonBanSi.g";
                case EntityTableType.S01T_PhieuNXCKho_INFO: return "S01F_PhieuNhapKho.g";
                case EntityTableType.S03T_HoaDonMua_INFO: return "S03F_HoaDonMuaHang.g";
                case EntityTableType.S03T_DonDatHangMua_INFO: return "S03F_DonDatHangMua.g";
                case EntityTableType.S04T_DonDatHangBan_Info: return "S04F_DonDatHangBan.g";
                case EntityTableType.S04T_PhieuTraHangKH_INFO: return "S04F_PhieuTraHangKH.g";
                case EntityTableType.S03T_PhieuTraHangNCC_INFO: return "S03F_PhieuTraHangNCC.g";
                case EntityTableType.S05T_ThuChiTien: return "S05F_PhieuThuTien_TTK.g";
                case EntityTableType.S00T_DMGiaBan_Info:
                case EntityTableType.S00T_DMGiaBan_Item: return "S00F_BangGia.g";
                case EntityTableType.S00T_HangHoa: return null;
                case EntityTableType.S00T_KhachHang: return "S00F_KhachHang.g";
                default: return null;
            }
        }

        
        /// <summary>
        /// Applies captions, widths, formats, visibility and column order to the detail grid, with
        /// redraw paused.
        /// </summary>
        private void FormatDetailGrid()
        {
            gItemDetail.Redraw = false;
            try
            {

            // S00T_HangHoa uses a fixed layout of price-list code, name, type, unit and price, and
            // hides every other column.
            if (entityType == EntityTableType.S00T_HangHoa)
            {
                // Always show full columns to display code, price, and target unit of measure together
                gItemDetail.ExtendLastCol = false;

                foreach (var col in gItemDetail.Cols)
                {
                    if (col.Name.Equals("MaBG", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Caption = "Mã bảng giá";
                        col.Width = 140;
                        col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
                        col.Visible = true;
                    }
                    else if (col.Name.Equals("TenBG", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Caption = "Tên bảng giá";
                        col.Width = 180;
                        col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
                        col.Visible = true;
                    }
                    else if (col.Name.Equals("LoaiGia", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Caption = "Loại giá";
                        col.Width = 120;
                        col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
                        col.Visible = true;
                    }
                    else if (col.Name.Equals("MaDVT", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Caption = "Đơn vị tính";
                        col.Width = 90;
                        col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
                        col.Visible = true;
                    }
                    else if (col.Name.Equals("Gia1", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Caption = "Đơn giá";
                        col.Width = 140;
                        // The price is shown as a grouped whole number, the same pattern
                        // FormatInfoValue uses for old prices.
                        col.Format = "#,##0";
                        col.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.RightCenter;
                        col.Visible = true;
                    }
                    else
                    {
                        col.Visible = false;
                    }
                }
                gItemDetail.FormatGridView();
                ApplySelectedRowStyle(gItemDetail);
                // Set standard row height for HH grid
                gItemDetail.RowTemplate.Height = 36;
                // Rows are set to 36 px here, rather than the 38 px used for the generic layout.
                for (int r = 0; r < gItemDetail.Rows.Count; r++)
                {
                    gItemDetail.Rows[r].Height = 36;
                }
                // The generic layout below is skipped for this type.
                return;
            }

            // Other types take columns from the stored grid definition or the Entity grid, with
            // system columns hidden.
            gItemDetail.ExtendLastCol = true;
            // Standard technical/audit columns to hide from user view
            var hiddenSysCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            {
                "ID", "Huy", "RowID", "ID1", "ID2", "STTien", "LoaiNX"
            };

            // The layout name comes from the Entity.g options, then Entity.FlatGrid, then
            // GetDefaultGridName for the entity type.
            var activeGridView = !string.IsNullOrEmpty(Entity?.g?.Options?.GridName) ? Entity.g.Options.GridName : Entity?.FlatGrid?.GridViewName;
            string gridNameToUse = !string.IsNullOrEmpty(activeGridView) ? activeGridView : GetDefaultGridName(entityType);

            // Fetched once; an exception is swallowed and leaves detailGridDbColumns null.
            if (!detailGridColumnsLoaded)
            {
                detailGridColumnsLoaded = true;
                if (!string.IsNullOrEmpty(gridNameToUse))
                {
                    try
                    {
                        detailGridDbColumns = GridDefDb.DoGetDtFormatInDb(gridNameToUse);
                    }
                    catch { }
                }
            }

            var cols = detailGridDbColumns;

            // A stored definition takes priority; otherwise the Entity grid's column options are
            // copied; with neither, the column set is left as bound.
            if (cols != null && cols.Count > 0)
            {
                gItemDetail.Options.WithCols(cols);
            }
            else if (Entity?.g?.Options != null)
            {
                // Fallback: Build columns dynamically from active AdaGrid Options
                var activeGridCols = Entity.g.Options.GetCols()?.ToList();
                if (activeGridCols != null && activeGridCols.Count > 0)
                {
                    gItemDetail.Options.WithCols(activeGridCols);
                }
            }

            var activeGrid = Entity?.g;
            // Lookup of the stored definition by column name for the per-column pass below; null
            // when nothing is stored.
            var gridColDict = cols?.ToDictionary(c => c.ColName, c => c, StringComparer.OrdinalIgnoreCase);
            // Per column: hide system columns, then take title, width, format and visibility from
            // the stored definition or the Entity grid; otherwise only a resolved caption is set.
            foreach (var col in gItemDetail.Cols)
            {
                // 1. Hide technical columns
                if (hiddenSysCols.Contains(col.Name))
                {
                    col.Visible = false;
                    continue;
                }

                // 2. Display column title and dimensions from database ColView options
                if (gridColDict != null && gridColDict.TryGetValue(col.Name, out var dbCol))
                {
                    // A blank stored title falls back to GetFieldTitle.
                    if (!string.IsNullOrWhiteSpace(dbCol.Title))
                        col.Caption = dbCol.Title;
                    else
                        col.Caption = GetFieldTitle(col.Name);
                    
                    if (dbCol.ColSize > 0) col.Width = dbCol.ColSize;
                    if (!string.IsNullOrEmpty(dbCol.Format)) col.Format = dbCol.Format;
                    // Visibility is taken as stored, so a column hidden in the layout is hidden
                    // here too.
                    col.Visible = dbCol.Visible;
                }
                else if (activeGrid != null && activeGrid.Cols.Contains(col.Name))
                {
                    var gridCol = activeGrid.Cols[col.Name];
                    if (!string.IsNullOrWhiteSpace(gridCol.Caption))
                        col.Caption = gridCol.Caption;
                    else
                        col.Caption = GetFieldTitle(col.Name);

                    if (gridCol.Width > 0) col.Width = gridCol.Width;
                    if (!string.IsNullOrEmpty(gridCol.Format)) col.Format = gridCol.Format;
                    col.Visible = gridCol.Visible;
                }
                else
                {
                    col.Caption = GetFieldTitle(col.Name);
                }

                // 3. Fallback defaults for amount columns
                if (string.IsNullOrEmpty(col.Format))
                {
                    // Columns still without a format get money or quantity patterns by name prefix
                    // or suffix, as in FormatInfoValue.
                    if (col.Name.StartsWith("Tien", StringComparison.OrdinalIgnoreCase) ||
                        col.Name.EndsWith("Tien", StringComparison.OrdinalIgnoreCase) ||
                        col.Name.StartsWith("Gia", StringComparison.OrdinalIgnoreCase) ||
                        col.Name.EndsWith("Gia", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Format = "#,##0";
                    }
                    else if (col.Name.StartsWith("SoLuong", StringComparison.OrdinalIgnoreCase) ||
                        col.Name.EndsWith("SoLuong", StringComparison.OrdinalIgnoreCase))
                    {
                        col.Format = "#,##0.##";
                    }
                }
            }

            // 4. Reorder columns according to DB DisplayIndex
            if (cols != null && cols.Count > 0)
            {
                // Visible stored columns are moved to the front in DisplayIndex order: the lowest
                // goes to position 0, the next to 1, and so on; hidden ones are not moved.
                int insertIndex = 0;
                foreach (var dbCol in cols.OrderBy(c => c.DisplayIndex))
                {
                    if (gItemDetail.Cols.Contains(dbCol.ColName) && dbCol.Visible)
                    {
                        try
                        {
                            // Stops once every position has been used; a failed move is ignored.
                            if (insertIndex < gItemDetail.Cols.Count)
                            {
                                gItemDetail.Cols[dbCol.ColName].Move(insertIndex);
                                insertIndex++;
                            }
                        }
                        catch { }
                    }
                }
            }
            else if (activeGrid != null)
            {
                // Without a stored definition, columns follow the Entity grid's order after its
                // fixed columns, so its first scrollable column goes to position 0.
                int firstScrollableIndex = activeGrid.Cols.Fixed;
                for (int i = firstScrollableIndex; i < activeGrid.Cols.Count; i++)
                {
                    string colName = activeGrid.Cols[i].Name;
                    if (!string.IsNullOrEmpty(colName) && gItemDetail.Cols.Contains(colName))
                    {
                        try
                        {
                            // Clamped to the last position, so a narrower detail grid does not get
                            // an out-of-range index.
                            int targetIndex = Math.Min(i - firstScrollableIndex, gItemDetail.Cols.Count - 1);
                            gItemDetail.Cols[colName].Move(targetIndex);
                        }
                        catch { }
                    }
                }
            }
            gItemDetail.FormatGridView();
            ApplySelectedRowStyle(gItemDetail);
            // 38 px rows for the stacked old and new values drawn in changed cells.
            gItemDetail.RowTemplate.Height = 38;
            for (int r = 0; r < gItemDetail.Rows.Count; r++)
            {
                gItemDetail.Rows[r].Height = 38;
            }
            }
            finally
            {
                gItemDetail.Redraw = true;
            }
        }

        #region Designer
        /// <summary>
        /// Both the F4 action and the export button export the detail grid, as currently shown, to
        /// an Excel file.
        /// </summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            ExportUtils.ExportXlsx(gItemDetail);
        }

        private void gInfo_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Fallback captions for common field keys, matched case-insensitively; consulted after the
        /// form and grid lookups and before I18n.
        /// </summary>
        private static readonly Dictionary<string, string> CommonFieldTitles = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ID2", "Số chứng từ" },
            { "SoCT", "Số chứng từ" },
            { "NgayLap", "Ngày lập" },
            { "NgayHT", "Ngày hạch toán" },
            { "NgayGiao", "Ngày giao" },
            { "MaKH", "Khách hàng" },
            { "TenKH", "Tên khách hàng" },
            { "MaNVLap", "NV lập" },
            { "MaNVKD", "NV kinh doanh" },
            { "MaNV", "Nhân viên" },
            { "KhoNhap", "Kho nhập" },
            { "KhoXuat", "Kho xuất" },
            { "MaKho", "Mã kho" },
            { "TenKho", "Tên kho" },
            { "TienHang", "Tiền hàng" },
            { "TongTien", "Tổng tiền" },
            { "TongSL", "Tổng số lượng" },
            { "TienThue", "Tiền thuế" },
            { "ThueSuat", "% Thuế" },
            { "TienCK", "Tiền chiết khấu" },
            { "TiLeCK", "% Chiết khấu" },
            { "CK", "% CK" },
            { "CK2", "% CK 2" },
            { "TienCK2", "Tiền CK 2" },
            { "GhiChu", "Ghi chú" },
            { "DienGiai", "Diễn giải" },
            { "DiaChi", "Địa chỉ" },
            { "DienThoai", "Điện thoại" },
            { "MST", "Mã số thuế" },
            { "Email", "Email" },
            { "HinhThuc", "Hình thức" },
            { "LyDo", "Lý do" },
            { "NguoiNop", "Người nộp" },
            { "LoaiCT", "Loại chứng từ" },
            { "TrangThaiCT", "Trạng thái CT" },
            { "ApprovalStatus", "Trạng thái duyệt" },
            { "ApprovedBy", "Người duyệt" },
            { "ApprovedOn", "Ngày duyệt" },
            { "UserHuy", "Người hủy" },
            { "NgayHuy", "Ngày hủy" },
            { "Huy", "Đã hủy" },
            { "MaCounter", "Điểm bán" },
            { "LoaiPhieu", "Loại phiếu" },
            { "TaiKhoan", "Tài khoản" },
            { "SoHD", "Số hóa đơn" },
            { "NgayHD", "Ngày hóa đơn" },
            { "SoHoaDon", "Số hóa đơn" },
            { "NgayHoaDon", "Ngày hóa đơn" },
            { "SoSeri", "Số seri" },
            { "DcGiaoHang", "Địa chỉ giao hàng" },
            { "DiaChiGiaoHang", "Địa chỉ giao hàng" },
            { "NVGiaoHang", "NV giao hàng" },
            { "NgayXuatKho", "Ngày xuất kho" },
            { "MaDA", "Dự án" },
            { "TenDA", "Tên dự án" },
            { "MaHopDong", "Hợp đồng" },
            { "SoHopDong", "Số hợp đồng" },
            { "MaTien", "Loại tiền" },
            { "TyGia", "Tỷ giá" },
            { "TienCKMaster", "Tiền CK tổng" },
            { "MaTheVip", "Thẻ VIP" },
            { "NoCu", "Nợ cũ" },
            { "ChiPhi", "Chi phí" },
            { "ChiPhiVC", "Chi phí VC" },
            { "TienThanhToan", "Tiền thanh toán" },
            { "TongThanhToan", "Tổng thanh toán" },
            { "ConNo", "Còn nợ" },
            { "HanThanhToan", "Hạn thanh toán" },
            { "MaHang", "Mã hàng" },
            { "MaHang2", "Mã hàng phụ" },
            { "TenHang", "Tên hàng" },
            { "DVT", "ĐVT" },
            { "MaDVT", "ĐVT" },
            { "SoLuong", "Số lượng" },
            { "SoLuongCW", "Số lượng CW" },
            { "MaDVTCW", "ĐVT CW" },
            { "HSQDCW", "HSQĐ CW" },
            { "GiaBan", "Đơn giá" },
            { "Gia1", "Đơn giá" },
            { "LoaiGia", "Loại giá" },
            { "MaBG", "Mã bảng giá" },
            { "TenBG", "Tên bảng giá" },
            { "TenBG_V", "Tên bảng giá" },
            { "DonGia", "Đơn giá" },
            { "GiaTruoc", "Giá trước CK" },
            { "GiaVon", "Giá vốn" },
            { "ThanhTien", "Thành tiền" },
            { "KhuyenMai", "Khuyến mại" },
            { "MaBienThe", "Biến thể" },
            { "DoDai", "Độ dài" },
            { "DoRong", "Độ rộng" },
            { "DoDay", "Độ dày" },
            { "QuyCach", "Quy cách" },
            { "SoLo", "Số lô" },
            { "HanSuDung", "Hạn sử dụng" },
            { "MaViTri", "Vị trí" },
            { "TenViTri", "Tên vị trí" }
        };

        /// <summary>
        /// Disposes the designer component container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

       
        /// <summary>
        /// Creates the layout: timeline on the left, and four header editors above a horizontal
        /// split with the info grid on top and the detail grid, header and legend below; it also
        /// hooks Load to AuditLogView_Load and the export button to btnF4_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container( );
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( AuditLogForm ) );
            this.lstTimeline = new TimelineListBox();
            splitDetails = new System.Windows.Forms.SplitContainer();
            lblAction = new System.Windows.Forms.Label();
            txtTimKiemInfo = new SydaraSearch();
            gInfo = new FlatGrid();
            lblLegend = new System.Windows.Forms.Label();
            txtTimKiemItemDetail = new SydaraSearch();
            gItemDetail = new FlatGrid();
            lblHeaderDetail = new System.Windows.Forms.Label();
            grpAuditInfoTop = new System.Windows.Forms.GroupBox();
            txtNgayGio = new TextEditor();
            txtUsername = new TextEditor();
            txtBoPhan = new TextEditor();
            txtChiNhanh = new TextEditor();
            btnExport = new FontAwesome.Sharp.NormalButton();
            ( (System.ComponentModel.ISupportInitialize)( splitDetails ) ).BeginInit( );
            splitDetails.Panel1.SuspendLayout( );
            splitDetails.Panel2.SuspendLayout( );
            splitDetails.SuspendLayout( );
            grpAuditInfoTop.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // lstTimeline
            // 
            this.lstTimeline.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left ) ) );
            this.lstTimeline.BackColor = System.Drawing.Color.White;
            this.lstTimeline.Location = new System.Drawing.Point(6, 54);
            this.lstTimeline.Name = "lstTimeline";
            this.lstTimeline.Size = new System.Drawing.Size(309, 838);
            this.lstTimeline.TabIndex = 1;
            // 
            // splitDetails
            // 
            splitDetails.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            splitDetails.Location = new System.Drawing.Point(319, 113);
            splitDetails.Name = "splitDetails";
            splitDetails.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitDetails.Panel1
            // 
            splitDetails.Panel1.BackColor = System.Drawing.Color.White;
            splitDetails.Panel1.Controls.Add(lblAction);
            splitDetails.Panel1.Controls.Add(txtTimKiemInfo);
            splitDetails.Panel1.Controls.Add(gInfo);
            // 
            // splitDetails.Panel2
            // 
            splitDetails.Panel2.BackColor = System.Drawing.Color.White;
            splitDetails.Panel2.Controls.Add(lblLegend);
            splitDetails.Panel2.Controls.Add(txtTimKiemItemDetail);
            splitDetails.Panel2.Controls.Add(lblHeaderDetail);
            splitDetails.Panel2.Controls.Add(gItemDetail);
            splitDetails.Size = new System.Drawing.Size(1080, 785);
            splitDetails.SplitterDistance = 330;
            splitDetails.TabIndex = 16;
            // 
            // lblAction
            // 
            lblAction.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            lblAction.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            lblAction.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            lblAction.Location = new System.Drawing.Point(5, 4);
            lblAction.Name = "lblAction";
            lblAction.Size = new System.Drawing.Size(325, 28);
            lblAction.TabIndex = 95;
            lblAction.Tag = "s";
            lblAction.Text = "Hành động:";
            lblAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTimKiemInfo
            // 
            txtTimKiemInfo.AllowEdit = true;
            txtTimKiemInfo.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
            txtTimKiemInfo.CustomButton.Image = ( (System.Drawing.Image)( resources.GetObject( "resource.Image" ) ) );
            txtTimKiemInfo.CustomButton.Location = new System.Drawing.Point(293, 1);
            txtTimKiemInfo.CustomButton.Name = "";
            txtTimKiemInfo.CustomButton.Size = new System.Drawing.Size(21, 21);
            txtTimKiemInfo.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtTimKiemInfo.CustomButton.TabIndex = 1;
            txtTimKiemInfo.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtTimKiemInfo.CustomButton.UseSelectable = true;
            txtTimKiemInfo.CustomButton.Visible = false;
            txtTimKiemInfo.Label = "Tìm kiếm";
            txtTimKiemInfo.Lines = new string[0];
            txtTimKiemInfo.Location = new System.Drawing.Point(336, 5);
            txtTimKiemInfo.MaxLength = 32767;
            txtTimKiemInfo.Name = "txtTimKiemInfo";
            txtTimKiemInfo.OnRemoteSearch = null;
            txtTimKiemInfo.PasswordChar = '\0';
            txtTimKiemInfo.PromptText = "Tìm kiếm";
            txtTimKiemInfo.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtTimKiemInfo.SelectedText = "";
            txtTimKiemInfo.SelectionLength = 0;
            txtTimKiemInfo.SelectionStart = 0;
            txtTimKiemInfo.ShortcutsEnabled = true;
            txtTimKiemInfo.ShowButton = true;
            txtTimKiemInfo.Size = new System.Drawing.Size(315, 23);
            txtTimKiemInfo.TabIndex = 4;
            txtTimKiemInfo.UseSelectable = true;
            txtTimKiemInfo.WaterMark = "Tìm kiếm";
            txtTimKiemInfo.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtTimKiemInfo.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gInfo
            // 
            gInfo.aaColNotNull = "";
            gInfo.AllowEditing = false;
            gInfo.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            gInfo.BackColor = System.Drawing.Color.White;
            gInfo.ExtendLastCol = true;
            gInfo.Location = new System.Drawing.Point(0, 38);
            gInfo.Name = "gInfo";
            gInfo.Size = new System.Drawing.Size(1080, 290);
            gInfo.TabIndex = 2;
            gInfo.Click += new EventHandler(this.gInfo_Click);
            // 
            // lblLegend
            // 
            lblLegend.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) ) );
            lblLegend.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            lblLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblLegend.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
            lblLegend.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblLegend.Location = new System.Drawing.Point(0, 423);
            lblLegend.Name = "lblLegend";
            lblLegend.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            lblLegend.Size = new System.Drawing.Size(1080, 26);
            lblLegend.TabIndex = 97;
            lblLegend.Text = "Chú thích màu:   [ Đỏ: Giá trị cũ ]      [ Xanh lá: Giá trị mới / Dòng mới ]";
            lblLegend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTimKiemItemDetail
            // 
            txtTimKiemItemDetail.AllowEdit = true;
            txtTimKiemItemDetail.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
            txtTimKiemItemDetail.CustomButton.Image = ( (System.Drawing.Image)( resources.GetObject( "resource.Image1" ) ) );
            txtTimKiemItemDetail.CustomButton.Location = new System.Drawing.Point(293, 1);
            txtTimKiemItemDetail.CustomButton.Name = "";
            txtTimKiemItemDetail.CustomButton.Size = new System.Drawing.Size(21, 21);
            txtTimKiemItemDetail.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            txtTimKiemItemDetail.CustomButton.TabIndex = 1;
            txtTimKiemItemDetail.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            txtTimKiemItemDetail.CustomButton.UseSelectable = true;
            txtTimKiemItemDetail.CustomButton.Visible = false;
            txtTimKiemItemDetail.FlatGrid = gItemDetail;
            txtTimKiemItemDetail.Label = "Tìm kiếm";
            txtTimKiemItemDetail.Lines = new string[0];
            txtTimKiemItemDetail.Location = new System.Drawing.Point(761, 7);
            txtTimKiemItemDetail.MaxLength = 32767;
            txtTimKiemItemDetail.Name = "txtTimKiemItemDetail";
            txtTimKiemItemDetail.OnRemoteSearch = null;
            txtTimKiemItemDetail.PasswordChar = '\0';
            txtTimKiemItemDetail.PromptText = "Tìm kiếm";
            txtTimKiemItemDetail.ScrollBars = System.Windows.Forms.ScrollBars.None;
            txtTimKiemItemDetail.SelectedText = "";
            txtTimKiemItemDetail.SelectionLength = 0;
            txtTimKiemItemDetail.SelectionStart = 0;
            txtTimKiemItemDetail.ShortcutsEnabled = true;
            txtTimKiemItemDetail.ShowButton = true;
            txtTimKiemItemDetail.Size = new System.Drawing.Size(315, 23);
            txtTimKiemItemDetail.TabIndex = 5;
            txtTimKiemItemDetail.UseSelectable = true;
            txtTimKiemItemDetail.WaterMark = "Tìm kiếm";
            txtTimKiemItemDetail.WaterMarkColor = System.Drawing.Color.FromArgb(109, 109, 109);
            txtTimKiemItemDetail.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // gItemDetail
            // 
            gItemDetail.aaColNotNull = "";
            gItemDetail.AllowEditing = false;
            gItemDetail.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( ( System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Bottom )
            | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            gItemDetail.BackColor = System.Drawing.Color.White;
            gItemDetail.ExtendLastCol = true;
            gItemDetail.Location = new System.Drawing.Point(0, 38);
            gItemDetail.Name = "gItemDetail";
            gItemDetail.Size = new System.Drawing.Size(1080, 380);
            gItemDetail.TabIndex = 4;
            // 
            // lblHeaderDetail
            // 
            lblHeaderDetail.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) ) );
            lblHeaderDetail.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            lblHeaderDetail.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            lblHeaderDetail.ForeColor = System.Drawing.Color.FromArgb(33, 37, 41);
            lblHeaderDetail.Location = new System.Drawing.Point(0, 0);
            lblHeaderDetail.Name = "lblHeaderDetail";
            lblHeaderDetail.Padding = new System.Windows.Forms.Padding(6, 0, 0, 0);
            lblHeaderDetail.Size = new System.Drawing.Size(1080, 36);
            lblHeaderDetail.TabIndex = 99;
            lblHeaderDetail.Text = "Chi tiết lưới dữ liệu chứng từ";
            lblHeaderDetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpAuditInfoTop
            // 
            grpAuditInfoTop.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
            | System.Windows.Forms.AnchorStyles.Right ) ) );
            grpAuditInfoTop.Controls.Add(txtNgayGio);
            grpAuditInfoTop.Controls.Add(txtUsername);
            grpAuditInfoTop.Controls.Add(txtBoPhan);
            grpAuditInfoTop.Controls.Add(txtChiNhanh);
            grpAuditInfoTop.Location = new System.Drawing.Point(319, 50);
            grpAuditInfoTop.Name = "grpAuditInfoTop";
            grpAuditInfoTop.Size = new System.Drawing.Size(1078, 62);
            grpAuditInfoTop.TabIndex = 19;
            grpAuditInfoTop.TabStop = false;
            // 
            // txtNgayGio
            // 
            txtNgayGio.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtNgayGio.aaLabelWidth = 120;
            txtNgayGio.aaMultiline = false;
            txtNgayGio.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtNgayGio.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtNgayGio.BackColor = System.Drawing.Color.White;
            txtNgayGio.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtNgayGio.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
            txtNgayGio.Label = "Ngày giờ";
            txtNgayGio.Location = new System.Drawing.Point(5, 34);
            txtNgayGio.MaxLength = 0;
            txtNgayGio.Name = "txtNgayGio";
            txtNgayGio.PasswordChar = '\0';
            txtNgayGio.Size = new System.Drawing.Size(390, 27);
            txtNgayGio.TabIndex = 3;
            // 
            // txtUsername
            // 
            txtUsername.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtUsername.aaLabelWidth = 120;
            txtUsername.aaMultiline = false;
            txtUsername.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtUsername.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtUsername.BackColor = System.Drawing.Color.White;
            txtUsername.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtUsername.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
            txtUsername.Label = "Người sửa";
            txtUsername.Location = new System.Drawing.Point(5, 11);
            txtUsername.MaxLength = 0;
            txtUsername.Name = "txtUsername";
            txtUsername.PasswordChar = '\0';
            txtUsername.Size = new System.Drawing.Size(390, 27);
            txtUsername.TabIndex = 2;
            // 
            // txtBoPhan
            // 
            txtBoPhan.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtBoPhan.aaLabelWidth = 120;
            txtBoPhan.aaMultiline = false;
            txtBoPhan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtBoPhan.BackColor = System.Drawing.Color.White;
            txtBoPhan.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtBoPhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
            txtBoPhan.Label = "Nguồn ghi nhận";
            txtBoPhan.Location = new System.Drawing.Point(416, 34);
            txtBoPhan.MaxLength = 0;
            txtBoPhan.Name = "txtBoPhan";
            txtBoPhan.PasswordChar = '\0';
            txtBoPhan.Size = new System.Drawing.Size(352, 27);
            txtBoPhan.TabIndex = 1;
            // 
            // txtChiNhanh
            // 
            txtChiNhanh.aaForeColor = System.Drawing.SystemColors.WindowText;
            txtChiNhanh.aaLabelWidth = 120;
            txtChiNhanh.aaMultiline = false;
            txtChiNhanh.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            txtChiNhanh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            txtChiNhanh.BackColor = System.Drawing.Color.White;
            txtChiNhanh.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            txtChiNhanh.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
            txtChiNhanh.Label = "Mã nhân viên";
            txtChiNhanh.Location = new System.Drawing.Point(416, 11);
            txtChiNhanh.MaxLength = 0;
            txtChiNhanh.Name = "txtChiNhanh";
            txtChiNhanh.PasswordChar = '\0';
            txtChiNhanh.Size = new System.Drawing.Size(352, 27);
            txtChiNhanh.TabIndex = 0;
            // 
            // btnExport
            // 
            btnExport.Anchor = ( (System.Windows.Forms.AnchorStyles)( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
            btnExport.BackColor = System.Drawing.Color.White;
            btnExport.BorderRadius = 5;
            btnExport.BorderSize = 1;
            btnExport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnExport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ));
            btnExport.ForeColor = System.Drawing.Color.Gray;
            btnExport.IconChar = FontAwesome.Sharp.IconChar.Download;
            btnExport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnExport.IconSize = 22;
            btnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnExport.Kind = FontAwesome.Sharp.ButtonKind.BtnF8;
            btnExport.Location = new System.Drawing.Point(934, 9);
            btnExport.Name = "btnExport";
            btnExport.Padding = new System.Windows.Forms.Padding(1);
            btnExport.Size = new System.Drawing.Size(176, 34);
            btnExport.TabIndex = 1503;
            btnExport.Text = "Export chi tiết ra excel";
            btnExport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnExport.UseThemeColor = true;
            btnExport.UseVisualStyleBackColor = false;
            btnExport.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // AuditLogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1404, 898);
            this.Controls.Add(btnExport);
            this.Controls.Add(splitDetails);
            this.Controls.Add(lstTimeline);
            this.Controls.Add(grpAuditInfoTop);
            this.Name = "AuditLogForm";
            this.Style = MetroFramework.MetroColorStyle.Blue;
            this.Text = "Lịch sử chứng từ";
            this.Load += new System.EventHandler(this.AuditLogView_Load);
            this.Controls.SetChildIndex(this.flpButtons, 0);
            this.Controls.SetChildIndex(this.grpAuditInfoTop, 0);
            this.Controls.SetChildIndex(this.lstTimeline, 0);
            this.Controls.SetChildIndex(this.splitDetails, 0);
            this.Controls.SetChildIndex(this.btnExport, 0);
            splitDetails.Panel1.ResumeLayout(false);
            splitDetails.Panel2.ResumeLayout(false);
            ( (System.ComponentModel.ISupportInitialize)( splitDetails ) ).EndInit();
            splitDetails.ResumeLayout(false);
            grpAuditInfoTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
