/*
 * Runs a four-step dialog that imports one worksheet of an Excel file into a master table and a
 * detail table. On load it builds the target-column lists. Choosing a file fills the sheet list.
 * Next on step 1 finds the header row containing an [STT] cell and fills two mapping grids: cells
 * above that row map to master columns, and header cells map to detail columns. Next on step 3
 * reads the rows below the header into typed result tables and saves the mappings under a key.
 * Import then passes the results to the caller's callbacks. The fields masterCells,
 * detailHeaderRow and currentStep carry state between steps, so steps 1 and 3 must run in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.ImportExport;
using ValvaTix;
using FontAwesome.Sharp;
using OfficeOpenXml;

namespace TalriRo.Forms {
    /// <summary>
    /// MasterResult, DetailResult and the two mapped-column lists are set only by BuildResults, so
    /// they stay null until the user has passed step 3 at least once.
    /// </summary>
    public class DorvoTixStepper : SydaraForm {
        #region properties
        public string FormName { get; set; }
        public string TemplateName { get; set; }
        /// <summary>
        /// Ordered candidates for the row-identifying detail column; the first one present in the
        /// detail schema is selected. When null or empty, a built-in list starting with
        /// VariantColumnName and ItemColumnName is used instead.
        /// </summary>
        public IList<string> PreferredPrimaryColumns { get; set; }
        /// <summary>
        /// When set, each non-fixed row of this grid is re-evaluated after a successful import, and
        /// its Name is a fallback key for saved mappings.
        /// </summary>
        public AdaGrid TargetGrid { get; set; }
        /// <summary>
        /// Wherever this is read, a null or empty value falls back to "MaBienThe".
        /// </summary>
        public string VariantColumnName { get; set; } = "MaBienThe";
        /// <summary>
        /// Wherever this is read, a null or empty value falls back to "MaHang".
        /// </summary>
        public string ItemColumnName { get; set; } = "MaHang";
        /// <summary>
        /// Clone of the master schema holding at most one row: the caller's first master row with
        /// mapped cells written over it, or a new row.
        /// </summary>
        public DataTable MasterResult { get; private set; }
        public DataTable DetailResult { get; private set; }
        /// <summary>
        /// Distinct target columns, compared case-insensitively, that had a usable mapping during
        /// the last build. For detail, a column counts once any data row was processed, even if all
        /// its cells were blank.
        /// </summary>
        public IList<string> MasterMappedColumns { get; private set; }
        public IList<string> DetailMappedColumns { get; private set; }
        /// <summary>
        /// Called first on import with both results; returning false keeps the dialog open at the
        /// preview. A null callback counts as success.
        /// </summary>
        public Func<DataTable, DataTable, bool> OnDone { get; set; }
        /// <summary>
        /// Called only after OnDone succeeded or was null, and receives just the detail table.
        /// </summary>
        public Func<DataTable, bool> OnSingleTableDone { get; set; }
        #endregion

        #region var
        /// <summary>
        /// The caller's tables supply the columns, and for master its first row as starting values.
        /// Results are built on clones of them.
        /// </summary>
        private readonly DataTable masterSchema;
        private readonly DataTable detailSchema;
        /// <summary>
        /// Code/Name lists that feed the DbColumn combos. They are built on Load, before any
        /// mapping grid is bound.
        /// </summary>
        private DataTable masterTargets;
        private DataTable detailTargets;
        /// <summary>
        /// The worksheet row where the [STT] cell was found, with 0 meaning not found. Master cells
        /// are read from rows above it and detail rows from rows below it.
        /// </summary>
        private int detailHeaderRow;
        /// <summary>
        /// Step 1 is file selection, 2 is master mapping, 3 is detail mapping and 4 is preview.
        /// Only btnNext_Click and btnBack_Click change it.
        /// </summary>
        private int currentStep = 1;
        private IContainer components = null;

        private Panel pnlTopHeader;
        private Label lblStep1;
        private Label lblStep2;
        private Label lblStep3;
        private Label lblStep4;
        private Panel pnlBottomBar;
        private SecondaryButton btnBack;
        private NormalButton btnNext;
        private NormalButton btnImport;
        private SecondaryButton btnCancel;
        private Panel pnlMainContainer;
        private Panel pageFile;
        private Panel pageMaster;
        private Panel pageDetail;
        private Panel pagePreview;
        private GroupBox grpFileSelect;
        private GroupBox grpMasterMapping;
        private GroupBox grpDetailMapping;
        private TextBox txtFile;
        private SydaraFileUpload fileUpload;
        private ComboBox cboSheet;
        private Label lblSheet;
        private Label lblDetected;
        private Label lblMasterHelp;
        private Label lblDetailHelp;
        private Panel pnlDetailOptions;
        private Label lblPrimaryColumn;
        private ComboBox cboPrimaryColumn;
        private AdaGrid gridMaster;
        private AdaGrid gridDetail;
        private AdaGrid gridMasterPreview;
        private AdaGrid gridDetailPreview;
        private Label lblPreview;
        private SplitContainer splitPreview;
        #endregion

        #region extension
        /// <summary>
        /// Holds one non-empty cell from the master area: its trimmed text and its A1 address.
        /// </summary>
        private sealed class ExcelCell {
            public int Row;
            public int Column;
            public string Address;
            public string Value;
        }

        /// <summary>
        /// Keyed by A1 address, ignoring case. ReadMappings fills it and BuildResults looks values
        /// up here, so master values come from the text read at step 1 rather than from a second
        /// read of the sheet.
        /// </summary>
        private readonly Dictionary<string, ExcelCell> masterCells =
            new Dictionary<string, ExcelCell>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Constructors
        /// <summary>
        /// With empty schemas, every mapping combo offers only the skip entry.
        /// </summary>
        public DorvoTixStepper()
            : this(new DataTable("Master"), new DataTable("Detail")) { }

        /// <summary>
        /// Null tables are replaced by empty ones, so later schema lookups need no null checks.
        /// </summary>
        public DorvoTixStepper(DataTable masterTable, DataTable detailTable) {
            InitializeComponent();
            masterSchema = masterTable ?? new DataTable("Master");
            detailSchema = detailTable ?? new DataTable("Detail");
        }
        /// <summary>
        /// For single-table use the master schema has no columns, so no master mapping can apply
        /// and MasterResult ends with no columns and no rows.
        /// </summary>
        public DorvoTixStepper(AdaGrid grid, DataTable table)
            : this(new DataTable("Master"), table) {
            TargetGrid = grid;
        }

        /// <summary>
        /// Picks the key for saving and loading mappings: FormName first, then TemplateName, then
        /// the target grid's Name, and finally this form's Name.
        /// </summary>
        private string GetMappingKey() {
            if (!string.IsNullOrEmpty(FormName)) return FormName;
            if (!string.IsNullOrEmpty(TemplateName)) return TemplateName;
            if (TargetGrid != null && !string.IsNullOrEmpty(TargetGrid.Name)) return TargetGrid.Name;
            return Name;
        }

        /// <summary>
        /// The target tables must exist before ReadMappings binds them to the mapping grids.
        /// </summary>
        private void DorvoTixStepper_Load(object sender, EventArgs e) {
            PopulateTargetColumns();
            UpdateStep();
        }
        #endregion
        #region Grid
        private void PopulateTargetColumns() {
            masterTargets = CreateTargetTable(masterSchema);
            detailTargets = CreateTargetTable(detailSchema);
            // The primary-column combo uses a copy without the leading skip row, so it offers only
            // real detail columns.
            var primaryTargets = detailTargets.Copy();
            if (primaryTargets.Rows.Count > 0 && string.IsNullOrEmpty(Convert.ToString(primaryTargets.Rows[0]["Code"])))
                primaryTargets.Rows.RemoveAt(0);

            cboPrimaryColumn.DisplayMember = "Name";
            cboPrimaryColumn.ValueMember = "Code";
            cboPrimaryColumn.DataSource = primaryTargets;
            // This runs after DataSource is assigned, because SelectedValue can only match items
            // that are already bound.
            SelectDefaultPrimaryColumn();
            gridMaster.AllowEditing = true;
            gridMaster.ExtendLastCol = true;
            gridDetail.AllowEditing = true;
            gridDetail.ExtendLastCol = true;
            gridMasterPreview.AllowEditing = false;
            gridDetailPreview.AllowEditing = false;
        }

        /// <summary>
        /// Selects the first candidate present in the detail schema. Example: with the default list
        /// and a schema that has MaHang but not MaBienThe, MaHang is selected. If nothing matches,
        /// the first real column is selected.
        /// </summary>
        private void SelectDefaultPrimaryColumn() {
            var preferred = PreferredPrimaryColumns;
            if (preferred == null || preferred.Count == 0)
                preferred = new[] { VariantColumnName ?? "MaBienThe", ItemColumnName ?? "MaHang", "MaSP", "ItemCode", "Code" };

            foreach (var columnName in preferred) {
                if (string.IsNullOrEmpty(columnName) || !detailSchema.Columns.Contains(columnName)) continue;
                cboPrimaryColumn.SelectedValue = columnName;
                return;
            }
            if (cboPrimaryColumn.Items.Count > 0) cboPrimaryColumn.SelectedIndex = 0;
        }

        /// <summary>
        /// Row 0 is always the skip entry with an empty Code. An empty DbColumn is treated as
        /// unmapped by every consumer. Name shows the caption, or the column name when the caption
        /// is empty.
        /// </summary>
        private static DataTable CreateTargetTable(DataTable schema) {
            var table = new DataTable();
            table.Columns.Add("Code");
            table.Columns.Add("Name");
            table.Rows.Add("", "-- Bỏ qua --");
            foreach (DataColumn column in schema.Columns) {
                table.Rows.Add(column.ColumnName,
                               string.IsNullOrEmpty(column.Caption) ? column.ColumnName : column.Caption);
            }
            table.AcceptChanges();
            return table;
        }

        #endregion

        #region mapping navigation
        private void fileUpload_FileSelected(object sender, EventArgs e) {
            txtFile.Text = fileUpload.SelectedFile;
            LoadSheets();
        }

        /// <summary>
        /// DataSource is cleared first, so a missing or unreadable file leaves no sheet selected,
        /// and ReadMappings then refuses to continue.
        /// </summary>
        private void LoadSheets() {
            cboSheet.DataSource = null;
            if (!File.Exists(txtFile.Text)) return;
            try {
                using (var reader = new XlsxReader(txtFile.Text)) {
                    cboSheet.DisplayMember = "Name";
                    cboSheet.ValueMember = "Code";
                    // Later reads pick the sheet by its position in this list (index + 1), not by
                    // the Code value.
                    cboSheet.DataSource = reader.GetTableSheet();
                }
                if (cboSheet.Items.Count > 0) cboSheet.SelectedIndex = 0;
            } catch (Exception ex) {
                MessageBox.Show(this, "Không đọc được file Excel.\r\n" + ex.Message, Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Moving from step 1 to 2 parses the sheet and fills both grids, from 2 to 3 only changes
        /// the page, and from 3 to 4 builds and previews the results. A failed step returns before
        /// UpdateStep, so the page stays put. Passing step 1 again rebuilds both grids from saved
        /// mappings and auto-matching, which replaces edits made in the grids.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e) {
            if (currentStep == 1) {
                if (!ReadMappings()) return;
                currentStep = 2;
            } else if (currentStep == 2) {
                currentStep = 3;
            } else if (currentStep == 3) {
                if (!BuildResults()) return;
                BindPreview();
                currentStep = 4;
            }
            UpdateStep();
        }

        /// <summary>
        /// UpdateStep disables Back on step 4, so from the preview the user can only import or
        /// cancel.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e) {
            if (currentStep <= 1) return;
            currentStep--;
            UpdateStep();
        }

        /// <summary>
        /// Shows only the page for currentStep. The current step label is bold blue, finished steps
        /// are green and later steps are gray. Next and Import share one spot and are never visible
        /// together.
        /// </summary>
        private void UpdateStep() {
            pageFile.Visible = currentStep == 1;
            pageMaster.Visible = currentStep == 2;
            pageDetail.Visible = currentStep == 3;
            pagePreview.Visible = currentStep == 4;
            var stepLabels = new[] { lblStep1, lblStep2, lblStep3, lblStep4 };
            for (int i = 0; i < stepLabels.Length; i++) {
                bool active = currentStep == i + 1;
                stepLabels[i].Font = new Font("Segoe UI", 9.75f, active ? FontStyle.Bold : FontStyle.Regular);
                stepLabels[i].ForeColor = active ? Color.FromArgb(26, 92, 246)
                    : currentStep > i + 1 ? Color.Green : Color.Gray;
            }
            btnBack.Enabled = currentStep > 1 && currentStep < 4;
            btnNext.Visible = currentStep < 4;
            btnImport.Visible = currentStep == 4;
            btnCancel.Text = currentStep == 4 ? "Đóng" : "Hủy bỏ";
        }

        /// <summary>
        /// Validates the file and sheet, finds the header row, and fills the master and detail
        /// mapping grids. Each row's target comes from the saved mapping when that target still
        /// exists in the schema, otherwise from AutoMap. Any error is shown and returns false.
        /// </summary>
        private bool ReadMappings() {
            if (!File.Exists(txtFile.Text) || cboSheet.SelectedIndex < 0) {
                MessageBox.Show(this, "Vui lòng chọn file và sheet Excel.");
                return false;
            }
            try {
                // Cleared first so that a different file or sheet leaves no stale addresses for
                // BuildResults.
                masterCells.Clear();
                var mappingKey = GetMappingKey();
                var saved = ImportMappingStorage.Load(mappingKey);
                // A saved primary column is restored only if the detail schema still has it;
                // otherwise the default selection stays.
                if (saved != null && !string.IsNullOrEmpty(saved.PrimaryColumn)) {
                    if (detailSchema.Columns.Contains(saved.PrimaryColumn))
                        cboPrimaryColumn.SelectedValue = saved.PrimaryColumn;
                }
                using (var reader = new XlsxReader(txtFile.Text)) {
                    // The combo position is zero-based, so 1 is added; the first sheet in the list
                    // is passed as 1.
                    var ws = reader.SheetReader(cboSheet.SelectedIndex + 1).Worksheet;
                    if (ws == null || ws.Dimension == null) throw new InvalidOperationException("Sheet không có dữ liệu.");
                    // This is the first row, scanning top to bottom and left to right, that has a
                    // cell reading STT once trimmed and stripped of brackets.
                    detailHeaderRow = FindDetailHeaderRow(ws);
                    if (detailHeaderRow == 0) throw new InvalidOperationException("Không tìm thấy ô [STT] để xác định bảng chi tiết.");

                    var masterMapping = new DataTable();
                    masterMapping.Columns.Add("ExcelCell");
                    masterMapping.Columns.Add("Value");
                    masterMapping.Columns.Add("DbColumn");
                    // Every non-empty cell above the header row becomes one master mapping row, in
                    // row-by-row order. Example: with the header at row 6 and used cells starting
                    // at A1, rows 1 to 5 are scanned across all used columns.
                    for (int row = ws.Dimension.Start.Row; row < detailHeaderRow; row++) {
                        for (int col = ws.Dimension.Start.Column; col <= ws.Dimension.End.Column; col++) {
                            var value = ws.Cells[row, col].Text == null
                                ? "" : ws.Cells[row, col].Text.Trim();
                            if (value.Length == 0) continue;
                            var address = ws.Cells[row, col].Address;
                            var cell = new ExcelCell { Row = row, Column = col, Address = address, Value = value };
                            masterCells[address] = cell;
                            string mappedColumn = null;
                            if (saved != null && saved.MasterMappings != null)
                                saved.MasterMappings.TryGetValue(address, out mappedColumn);
                            // Auto-matching uses the cell's own text. Example: a cell reading "Ma
                            // Hang" matches a column named MaHang, because both normalize to
                            // MAHANG.
                            if (string.IsNullOrEmpty(mappedColumn) || !masterSchema.Columns.Contains(mappedColumn))
                                mappedColumn = AutoMap(masterSchema, value);
                            masterMapping.Rows.Add(address, value, mappedColumn);
                        }
                    }

                    var detailMapping = new DataTable();
                    // ExcelColumn keeps the worksheet column number so BuildResults can read cells
                    // directly. The grid hides it.
                    detailMapping.Columns.Add("ExcelColumn", typeof(int));
                    detailMapping.Columns.Add("SheetColumn");
                    detailMapping.Columns.Add("DbColumn");
                    detailMapping.Columns.Add("SampleData");
                    // Only header cells with text produce a mapping row, so columns with a blank
                    // header are never imported.
                    for (int col = ws.Dimension.Start.Column; col <= ws.Dimension.End.Column; col++) {
                        var header = ws.Cells[detailHeaderRow, col].Text == null
                            ? "" : ws.Cells[detailHeaderRow, col].Text.Trim();
                        if (header.Length == 0) continue;
                        string mappedColumn = null;
                        // Detail mappings are saved by header text rather than by position, so
                        // they still apply when the same headers sit in other columns of a later
                        // file.
                        if (saved != null && saved.DetailMappings != null)
                            saved.DetailMappings.TryGetValue(header, out mappedColumn);
                        if (string.IsNullOrEmpty(mappedColumn) || !detailSchema.Columns.Contains(mappedColumn))
                            mappedColumn = AutoMap(detailSchema, NormalizeStt(header));
                        detailMapping.Rows.Add(col, header, mappedColumn, GetSampleData(ws, col));
                    }
                    BindMappingGrid(gridMaster, masterMapping, masterTargets, true);
                    BindMappingGrid(gridDetail, detailMapping, detailTargets, false);
                    lblDetected.Text = string.Format("Dòng tiêu đề chi tiết: {0} ([STT])", detailHeaderRow);
                }
                return true;
            } catch (Exception ex) {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Redraw is turned back on in finally, so an exception while binding still leaves the grid
        /// redrawing. The DbColumn combo fetches the targets table passed in, either masterTargets
        /// or detailTargets.
        /// </summary>
        private void BindMappingGrid(AdaGrid grid, DataTable mapping, DataTable targets, bool isMaster) {
            grid.Redraw = false;
            try {
                grid.DataSource = mapping;
                grid.RegisterComboGrid(
                    "DbColumn",
                    combo => combo.WithFetchTable(() => targets),
                    null,
                    null);
                grid.SetFormatGrid("", 0);

                grid.Cols["DbColumn"].Caption = "Cột dữ liệu đích";
                grid.Cols["DbColumn"].Width = 220;

                // Only DbColumn stays editable. Source addresses, values, headers and samples are
                // read-only.
                if (isMaster) {
                    grid.Cols["ExcelCell"].Caption = "Ô Excel";
                    grid.Cols["ExcelCell"].Width = 90;
                    grid.Cols["ExcelCell"].AllowEditing = false;
                    grid.Cols["Value"].Caption = "Giá trị";
                    grid.Cols["Value"].Width = 360;
                    grid.Cols["Value"].AllowEditing = false;
                } else {
                    grid.Cols["ExcelColumn"].Visible = false;
                    grid.Cols["SheetColumn"].Caption = "Cột Excel";
                    grid.Cols["SheetColumn"].Width = 220;
                    grid.Cols["SheetColumn"].AllowEditing = false;
                    grid.Cols["SampleData"].Caption = "Dữ liệu mẫu";
                    grid.Cols["SampleData"].Width = 360;
                    grid.Cols["SampleData"].AllowEditing = false;
                }
            } finally {
                grid.Redraw = true;
            }
        }

        /// <summary>
        /// Joins up to three non-empty, trimmed values from the rows just below the header,
        /// separated by " | ". Example: with the header at row 6, rows 7 to 9 are read, or fewer if
        /// the used range ends earlier.
        /// </summary>
        private string GetSampleData(dynamic ws, int column) {
            var values = new List<string>();
            dynamic range = ws.Cells;
            int maxRow = (int)ws.Dimension.End.Row;
            int end = Math.Min(maxRow, detailHeaderRow + 3);
            for (int row = detailHeaderRow + 1; row <= end; row++) {
                string text = Convert.ToString(range[row, column].Text).Trim();
                if (text.Length > 0) values.Add(text);
            }
            return string.Join(" | ", values);
        }

        /// <summary>
        /// Returns 0 when no cell matches, which ReadMappings turns into an error. The comparison
        /// ignores case, so "stt", "[STT]" and "[ STT ]" all match.
        /// </summary>
        private static int FindDetailHeaderRow(dynamic ws) {
            int startRow = (int)ws.Dimension.Start.Row;
            int endRow = (int)ws.Dimension.End.Row;
            int startColumn = (int)ws.Dimension.Start.Column;
            int endColumn = (int)ws.Dimension.End.Column;
            for (int row = startRow; row <= endRow; row++) {
                for (int col = startColumn; col <= endColumn; col++) {
                    string header = Convert.ToString(ws.Cells[row, col].Text)?.Trim();
                    if (string.Equals(
                        NormalizeStt(header), "STT",
                        StringComparison.OrdinalIgnoreCase)) {
                        return row;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Trims, strips any leading or trailing square brackets, then trims again. Example: " [
        /// STT ] " becomes "STT", and null becomes an empty string.
        /// </summary>
        private static string NormalizeStt(string value)
        {
            return (value ?? "")
                .Trim()
                .Trim('[', ']')
                .Trim();
        }

        /// <summary>
        /// Returns the first schema column whose name or caption normalizes to the same key as the
        /// source, or an empty string, which the grids treat as skip.
        /// </summary>
        private static string AutoMap(DataTable schema, string source) {
            string key = NormalizeName(source);
            foreach (DataColumn column in schema.Columns) {
                if (NormalizeName(column.ColumnName) == key ||
                    NormalizeName(column.Caption) == key)
                    return column.ColumnName;
            }
            return "";
        }

        /// <summary>
        /// Keeps only letters and digits and upper-cases them invariantly. Accented letters are
        /// kept, so "Mã" becomes "MÃ" and does not match "MA".
        /// </summary>
        private static string NormalizeName(string value) {
            return new string((value ?? "").Where(char.IsLetterOrDigit).Select(char.ToUpperInvariant).ToArray());
        }

        /// <summary>
        /// Builds both result tables from the current grid mappings. It re-opens the file to read
        /// detail rows, records which columns were used, and saves the mappings only on success.
        /// Any conversion or read error shows a message and returns false, so the wizard stays on
        /// step 3.
        /// </summary>
        private bool BuildResults() {
            try {
                MasterResult = masterSchema.Clone();
                DetailResult = detailSchema.Clone();
                DataRow master;
                // Seeding from the caller's first master row means unmapped master columns keep
                // their existing values.
                if (masterSchema.Rows.Count > 0) {
                    MasterResult.ImportRow(masterSchema.Rows[0]);
                    master = MasterResult.Rows[0];
                } else {
                    master = MasterResult.NewRow();
                }
                var usedMaster = new List<string>();
                var usedDetail = new List<string>();
                bool hasMasterValue = false;

                foreach (DataRow mapping in gridMaster.Table.Rows) {
                    string address = Convert.ToString(mapping["ExcelCell"]);
                    string target = Convert.ToString(mapping["DbColumn"]);
                    if (target.Length == 0 || !MasterResult.Columns.Contains(target) ||
                        !masterCells.TryGetValue(address, out ExcelCell cell)) continue;
                    // When several cells map to the same target, the last one in row-by-row order
                    // wins.
                    master[target] = ConvertCell(cell.Value, MasterResult.Columns[target]);
                    if (!usedMaster.Contains(target, StringComparer.OrdinalIgnoreCase)) usedMaster.Add(target);
                    hasMasterValue = true;
                }
                // A seeded row is already attached. A new row is added whenever the master schema
                // has any column, even with nothing mapped, so MasterResult then holds exactly one
                // row.
                if (master.RowState == DataRowState.Detached && (hasMasterValue || MasterResult.Columns.Count > 0))
                    MasterResult.Rows.Add(master);

                // The file is opened again here with the step-1 sheet selection. If it can no
                // longer be read, the catch below reports it.
                using (var reader = new XlsxReader(txtFile.Text)) {
                    var ws = reader.SheetReader(cboSheet.SelectedIndex + 1).Worksheet;
                    string variantColumn = string.IsNullOrEmpty(VariantColumnName) ? "MaBienThe" : VariantColumnName;
                    string itemColumn = string.IsNullOrEmpty(ItemColumnName) ? "MaHang" : ItemColumnName;
                    bool hasVariantMapping = HasDetailMapping(variantColumn);
                    bool hasItemMapping = HasDetailMapping(itemColumn);
                    string configuredPrimaryColumn = Convert.ToString(cboPrimaryColumn.SelectedValue);
                    // Rows with a blank cell in this column are skipped, and 0 turns that check
                    // off. The first mapping whose target is the selected primary column wins at
                    // once. Until then, the first mapping to the variant column is kept as a
                    // fallback, if the variant column is mapped at all.
                    int primaryExcelColumn = 0;
                    if (gridDetail.Table != null) {
                        foreach (DataRow mapping in gridDetail.Table.Rows) {
                            string target = Convert.ToString(mapping["DbColumn"]);
                            if (!string.IsNullOrEmpty(configuredPrimaryColumn) &&
                                string.Equals(target, configuredPrimaryColumn, StringComparison.OrdinalIgnoreCase)) {
                                primaryExcelColumn = Convert.ToInt32(mapping["ExcelColumn"]);
                                break;
                            }
                            if (primaryExcelColumn == 0 && hasVariantMapping &&
                                string.Equals(target, variantColumn, StringComparison.OrdinalIgnoreCase)) {
                                primaryExcelColumn = Convert.ToInt32(mapping["ExcelColumn"]);
                            }
                        }
                    }
                    // Every row from just below the header to the last used row is a candidate.
                    // Blank rows in between are skipped rather than ending the scan.
                    for (int row = detailHeaderRow + 1; row <= ws.Dimension.End.Row; row++) {
                        if (gridDetail.Table == null) {break;}
                        if (primaryExcelColumn > 0) {
                            string key = Convert.ToString(ws.Cells[row, primaryExcelColumn].Text).Trim();
                            if (string.IsNullOrWhiteSpace(key)) continue;
                        }
                        var detail = DetailResult.NewRow();
                        bool has = false;
                        foreach (DataRow mapping in gridDetail.Table.Rows) {
                            int excelColumn = Convert.ToInt32(mapping["ExcelColumn"]);
                            string target = Convert.ToString(mapping["DbColumn"]);
                            if (target.Length == 0 || !DetailResult.Columns.Contains(target)) continue;
                            // Listed as used even when this row's cell is blank, so
                            // DetailMappedColumns covers every mapped target.
                            if (!usedDetail.Contains(target, StringComparer.OrdinalIgnoreCase)) usedDetail.Add(target);
                            string rawText = Convert.ToString(ws.Cells[row, excelColumn].Text).Trim();
                            // Blank cells are never converted and keep the new row's default.
                            if (rawText.Length == 0) continue;
                            try {
                                // The cell's Value is passed rather than its text, so ConvertCell
                                // can use its numeric or date type directly.
                                detail[target] = ConvertCell(ws.Cells[row, excelColumn].Value, DetailResult.Columns[target]);
                            } catch (Exception ex) {
                                string sheetColumn = Convert.ToString(mapping["SheetColumn"]);
                                // Wraps the error with the Excel row, header, target and cell
                                // text. This aborts the whole build, not just this row.
                                throw new FormatException(
                                    string.Format("Dòng Excel {0}, cột '{1}' → '{2}', giá trị '{3}': {4}",
                                    row, sheetColumn, target, rawText, ex.Message), ex);
                            }
                            has = true;
                        }
                        // Copies the variant value into the item column when the item column is
                        // unmapped or empty in this row. Example: MaBienThe "X01" with no MaHang
                        // mapping yields MaHang "X01". This runs before the empty-key check below,
                        // so an item key filled this way keeps the row.
                        if (hasVariantMapping && DetailResult.Columns.Contains(variantColumn) &&
                            DetailResult.Columns.Contains(itemColumn) && !detail.IsNull(variantColumn) &&
                            (!(hasItemMapping && !detail.IsNull(itemColumn)) ||
                            string.IsNullOrWhiteSpace(Convert.ToString(detail[itemColumn])))) {
                            detail[itemColumn] = detail[variantColumn];
                        }
                        // Khóa nhóm trống → không tạo dòng detail.
                        if (!string.IsNullOrEmpty(configuredPrimaryColumn) &&
                            DetailResult.Columns.Contains(configuredPrimaryColumn) &&
                            HasDetailMapping(configuredPrimaryColumn) &&
                            (detail.IsNull(configuredPrimaryColumn) ||
                            string.IsNullOrWhiteSpace(Convert.ToString(detail[configuredPrimaryColumn])))) {
                            continue;
                        }
                        // A row where no mapped cell had text is dropped. The amount is computed
                        // before Add, so the stored row already carries it.
                        if (has) {
                            RecalculateTienHang(detail);
                            DetailResult.Rows.Add(detail);
                        }
                    }
                }
                MasterMappedColumns = usedMaster.AsReadOnly();
                DetailMappedColumns = usedDetail.AsReadOnly();
                // Mappings are saved only after a successful build, so a failed build never
                // overwrites stored mappings.
                SaveCurrentMappings();
                return true;
            } catch (Exception ex) {
                MessageBox.Show(this, "Dữ liệu không hợp lệ: " + ex.Message,
                                Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// The quantity, price and amount columns are each the first present name in fixed lists;
        /// if any of the three is missing, the row is unchanged. A null or unparseable quantity or
        /// price counts as 0. Example: SoLuong 3 and GiaBan 12500.5 give 37501.5.
        /// </summary>
        private static void RecalculateTienHang(DataRow row) {
            if (row == null || row.Table == null) return;
            var columns = row.Table.Columns;
            string qtyColumn = new[] { "SoLuong", "SL", "Quantity" }.FirstOrDefault(c => columns.Contains(c));
            string priceColumn = new[] { "GiaBan", "DonGia", "Gia", "UnitPrice", "GiaVon" }.FirstOrDefault(c => columns.Contains(c));
            string money = new[] { "TienHang", "ThanhTien" }.FirstOrDefault(c => columns.Contains(c));
            if (qtyColumn == null || priceColumn == null || money == null) return;

            double qty = 0;
            double price = 0;
            if (!row.IsNull(qtyColumn)) {
                double.TryParse(Convert.ToString(row[qtyColumn], CultureInfo.InvariantCulture),
                                NumberStyles.Any, CultureInfo.InvariantCulture, out qty);
            }
            if (!row.IsNull(priceColumn)) {
                double.TryParse(Convert.ToString(row[priceColumn], CultureInfo.InvariantCulture),
                                NumberStyles.Any, CultureInfo.InvariantCulture, out price);
            }
            // This overwrites the amount column even when a value was imported into it.
            double amount = Math.Round(qty * price, 2);
            var targetType = Nullable.GetUnderlyingType(columns[money].DataType) ?? columns[money].DataType;
            // The amount is converted to the column's underlying type, so an integer column
            // receives a whole number.
            row[money] = Convert.ChangeType(amount, targetType, CultureInfo.InvariantCulture);

            // Giữ cả hai bí danh nếu tồn tại.
            if (columns.Contains("ThanhTien") && !money.Equals("ThanhTien", StringComparison.OrdinalIgnoreCase)) {
                // ThanhTien is filled only when it is null or zero, so a non-zero imported value
                // there is kept even though the other amount column is always recomputed.
                if (row.IsNull("ThanhTien") || Convert.ToDouble(row["ThanhTien"]) == 0) {
                    var moneyType = Nullable.GetUnderlyingType(columns["ThanhTien"].DataType) ?? columns["ThanhTien"].DataType;
                    row["ThanhTien"] = Convert.ChangeType(amount, moneyType, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Only rows with a non-empty target are stored, so skipped cells fall back to
        /// auto-matching next time. If two detail headers have the same text, the later row's
        /// target is the one kept.
        /// </summary>
        private void SaveCurrentMappings() {
            var mappingKey = GetMappingKey();
            if (string.IsNullOrEmpty(mappingKey)) return;
            var mapping = new RowImportMapping();
            mapping.PrimaryColumn = Convert.ToString(cboPrimaryColumn.SelectedValue);
            if (gridMaster.Table != null) {
                foreach (DataRow row in gridMaster.Table.Rows) {
                    var cell = Convert.ToString(row["ExcelCell"]);
                    var target = Convert.ToString(row["DbColumn"]);
                    if (!string.IsNullOrEmpty(cell) && !string.IsNullOrEmpty(target)) mapping.MasterMappings[cell] = target;
                }
            }
            if (gridDetail.Table != null) {
                foreach (DataRow row in gridDetail.Table.Rows) {
                    var header = Convert.ToString(row["SheetColumn"]);
                    var target = Convert.ToString(row["DbColumn"]);
                    if (!string.IsNullOrEmpty(header) && !string.IsNullOrEmpty(target)) mapping.DetailMappings[header] = target;
                }
            }
            ImportMappingStorage.Save(mappingKey, mapping);
        }

        /// <summary>
        /// True when any detail mapping row targets the column, ignoring case. Returns false before
        /// the detail grid is bound.
        /// </summary>
        private bool HasDetailMapping(string targetColumn) {
            if (gridDetail.Table == null || !gridDetail.Table.Columns.Contains("DbColumn")) return false;
            return gridDetail.Table.AsEnumerable().Any(row =>
                string.Equals(Convert.ToString(row["DbColumn"]), targetColumn, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Conversion order: blank text gives DBNull, or an empty string for columns that reject
        /// nulls; string columns get the text. A typed value is returned as-is when assignable,
        /// converted between numeric types, or read as an OLE date when it is a double headed for a
        /// DateTime column. Otherwise the text is parsed as a date or a number, and anything else
        /// goes through ChangeType with the current culture.
        /// </summary>
        private static object ConvertCell(object rawValue, DataColumn column) {
            // The text form uses the current culture, so a double 12.5 becomes "12,5" under a
            // comma-decimal culture before any text parsing.
            string raw = Convert.ToString(rawValue, CultureInfo.CurrentCulture);
            if (string.IsNullOrWhiteSpace(raw)) {
                return column.AllowDBNull ? (object)DBNull.Value : "";
            }

            Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
            if (type == typeof(string)) return raw;

            if (rawValue != null && rawValue != DBNull.Value && rawValue.GetType() != typeof(string)) {
                if (type.IsAssignableFrom(rawValue.GetType())) return rawValue;
                if (IsNumericType(type) && IsNumericType(rawValue.GetType()))
                    return Convert.ChangeType(rawValue, type, CultureInfo.InvariantCulture);
                if (type == typeof(DateTime) && rawValue is double)
                    return DateTime.FromOADate((double)rawValue);
            }

            // Text is parsed as a date with the current culture first, then the invariant one. If
            // both fail it falls through to ChangeType below.
            if (type == typeof(DateTime)) {
                if (DateTime.TryParse(raw, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime dt) ||
                    DateTime.TryParse(raw, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) return dt;
            }
            if (IsNumericType(type)) {
                // Parsed as a decimal and then converted, so the numeric column type decides the
                // final precision.
                if (TryParseNumeric(raw, out decimal parsedNumber))
                    return Convert.ChangeType(parsedNumber, type, CultureInfo.InvariantCulture);
                // Only numeric columns raise this message. BuildResults wraps it with the row and
                // column it came from.
                throw new FormatException(string.Format("'{0}' không phải là số hợp lệ.", raw));
            }
            return Convert.ChangeType(raw, type, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Tries the current, invariant, en-US and vi-VN cultures in that order, first on the raw
        /// text and then with currency suffixes removed; the first culture that accepts the text
        /// wins. Example: "12.500 VNĐ" is rejected in the first round. After stripping it reads as
        /// 12.5 under an en-US current culture and as 12500 under a vi-VN one.
        /// </summary>
        private static bool TryParseNumeric(string value, out decimal number) {
            if (string.IsNullOrWhiteSpace(value)) {
                number = 0;
                return false;
            }
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out number) ||
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ||
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out number) ||
                decimal.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("vi-VN"), out number)) {
                return true;
            }

            // Hỗ trợ giá trị như 12.500 đ, 12.500VNĐ, 12.500 VNĐ.
            string normalized = value
                .Replace("VNĐ", "")
                .Replace("VND", "")
                .Replace("đ", "")
                .Replace("Đ", "")
                .Trim();
            if (decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.CurrentCulture, out number) ||
                decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.InvariantCulture, out number) ||
                decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out number) ||
                decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.GetCultureInfo("vi-VN"), out number)) {
                return true;
            }

            // Với giá hàng nghìn VNĐ, "12.500" thường là dấu phân cách nghìn.
            // Chỉ áp dụng khi không có dấu phẩy để tránh nhầm 12.5 cân.
            if (normalized.Contains(".") && !normalized.Contains(",")) {
                // Reached only when every culture rejected the text. Every dot is removed and the
                // rest is parsed invariantly as a whole number.
                string noGroup = normalized.Replace(".", "");
                if (decimal.TryParse(noGroup, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                    return true;
            }

            number = 0;
            return false;
        }

        /// <summary>
        /// Covers the eleven built-in numeric types. Nullable wrappers must be unwrapped by the
        /// caller first, as ConvertCell does.
        /// </summary>
        private static bool IsNumericType(Type type) {
            return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) ||
                type == typeof(ushort) || type == typeof(int) || type == typeof(uint) ||
                type == typeof(long) || type == typeof(ulong) || type == typeof(float) ||
                type == typeof(double) || type == typeof(decimal);
        }
        #endregion

        #region Preview & completion
        /// <summary>
        /// Binds the result tables themselves, so the preview shows the same objects later passed
        /// to the callbacks.
        /// </summary>
        private void BindPreview() {
            gridMasterPreview.DataSource = MasterResult;
            gridDetailPreview.DataSource = DetailResult;
            gridMasterPreview.SetFormatGrid("", 0);
            gridDetailPreview.SetFormatGrid("", 0);
            lblPreview.Text = string.Format("{0:N0} dòng chi tiết", DetailResult.Rows.Count);
        }

        /// <summary>
        /// OnSingleTableDone runs only when OnDone succeeded or is null. If either returns false,
        /// the dialog stays open. Afterwards each target grid row is evaluated against the variant
        /// column, and an exception on one row does not stop the rest.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e) {
            bool success = OnDone == null || OnDone(MasterResult, DetailResult);
            if (success && OnSingleTableDone != null) success = OnSingleTableDone(DetailResult);
            if (success) {
                if (TargetGrid != null && TargetGrid.Rows != null) {
                    var calculationColumn = string.IsNullOrEmpty(VariantColumnName) ? "MaBienThe" : VariantColumnName;
                    for (int row = TargetGrid.Rows.Fixed; row < TargetGrid.Rows.Count; row++) {
                        try { TargetGrid.EvalAll(TargetGrid.Rows[row], calculationColumn); }
                        catch { }
                    }
                }
                // Setting DialogResult to OK tells a ShowDialog caller that the import was
                // accepted.
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shared designer setup for the four grids. StyleInfo is read from the form's resources
        /// under the grid name plus ".StyleInfo", so the name must match that resource entry.
        /// </summary>
        private void ConfigureGrid(AdaGrid grid, ComponentResourceManager resources, string name, float fontSize,
                                   Point location, Size size) {
            grid.aaColNotNull = "";
            grid.AllowFiltering = true;
            grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            grid.AutoClipboard = true;
            grid.BackColor = Color.FromArgb(248, 251, 255);
            grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            grid.ColumnInfo = "10,1,0,0,0,115,Columns:";
            grid.DeleteRowAction = null;
            grid.Dock = DockStyle.Fill;
            grid.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            grid.EditorText = "";
            grid.ExtendLastCol = true;
            grid.Font = new Font("Segoe UI", fontSize);
            grid.ForeColor = Color.Black;
            grid.HideGroupedColumns = true;
            grid.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            grid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            grid.Location = location;
            grid.Name = name;
            grid.NewRowWatermark = "";
            grid.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips;
            grid.ShowCellLabels = true;
            grid.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            grid.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            grid.Size = size;
            grid.StyleInfo = resources.GetString(name + ".StyleInfo");
            grid.TabIndex = 0;
        }

        /// <summary>
        /// Sets a step label's starting look; UpdateStep later switches its font weight and colour
        /// as the current step changes.
        /// </summary>
        private static void ConfigureStepLabel(Label label, string name, int x, int tabIndex, string text) {
            label.Font = new Font("Segoe UI", 9.75f);
            label.ForeColor = Color.Gray;
            label.Location = new Point(x, 15);
            label.Name = name;
            label.Size = new Size(210, 25);
            label.TabIndex = tabIndex;
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
        }

        private static void ConfigureButton(IconButtonBase button) {
        }

        /// <summary>
        /// Builds the layout: step labels docked at the top, a button bar docked at the bottom, and
        /// a filling container that stacks the four pages. Only one page is ever visible, through
        /// UpdateStep. Next and Import share the same spot, and Cancel closes with
        /// DialogResult.Cancel. The Suspend and BeginInit calls batch layout until the matching
        /// Resume and EndInit calls at the end.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(DorvoTixStepper));
            pnlTopHeader = new Panel();
            lblStep1 = new Label();
            lblStep2 = new Label();
            lblStep3 = new Label();
            lblStep4 = new Label();
            pnlBottomBar = new Panel();
            btnCancel = new SecondaryButton();
            btnBack = new SecondaryButton();
            btnNext = new NormalButton();
            btnImport = new NormalButton();
            pnlMainContainer = new Panel();
            pagePreview = new Panel();
            splitPreview = new SplitContainer();
            gridMasterPreview = new AdaGrid();
            gridDetailPreview = new AdaGrid();
            lblPreview = new Label();
            pageDetail = new Panel();
            grpDetailMapping = new GroupBox();
            gridDetail = new AdaGrid();
            pnlDetailOptions = new Panel();
            lblDetailHelp = new Label();
            lblPrimaryColumn = new Label();
            cboPrimaryColumn = new ComboBox();
            pageMaster = new Panel();
            grpMasterMapping = new GroupBox();
            gridMaster = new AdaGrid();
            lblMasterHelp = new Label();
            pageFile = new Panel();
            grpFileSelect = new GroupBox();
            fileUpload = new SydaraFileUpload();
            lblSheet = new Label();
            cboSheet = new ComboBox();
            lblDetected = new Label();
            txtFile = new TextBox();
            pnlTopHeader.SuspendLayout();
            pnlBottomBar.SuspendLayout();
            pnlMainContainer.SuspendLayout();
            pagePreview.SuspendLayout();
            ((ISupportInitialize)splitPreview).BeginInit();
            splitPreview.Panel1.SuspendLayout();
            splitPreview.Panel2.SuspendLayout();
            splitPreview.SuspendLayout();
            ((ISupportInitialize)gridMasterPreview).BeginInit();
            ((ISupportInitialize)gridDetailPreview).BeginInit();
            pageDetail.SuspendLayout();
            grpDetailMapping.SuspendLayout();
            ((ISupportInitialize)gridDetail).BeginInit();
            pnlDetailOptions.SuspendLayout();
            pageMaster.SuspendLayout();
            grpMasterMapping.SuspendLayout();
            ((ISupportInitialize)gridMaster).BeginInit();
            pageFile.SuspendLayout();
            grpFileSelect.SuspendLayout();
            SuspendLayout();
            //
            // pnlTopHeader
            //
            pnlTopHeader.BackColor = Color.FromArgb(240, 244, 248);
            pnlTopHeader.Controls.Add(lblStep1);
            pnlTopHeader.Controls.Add(lblStep2);
            pnlTopHeader.Controls.Add(lblStep3);
            pnlTopHeader.Controls.Add(lblStep4);
            pnlTopHeader.Dock = DockStyle.Top;
            pnlTopHeader.Location = new Point(10, 50);
            pnlTopHeader.Name = "pnlTopHeader";
            pnlTopHeader.Size = new Size(964, 55);
            pnlTopHeader.TabIndex = 1506;
            //
            // lblStep1..4
            //
            ConfigureStepLabel(lblStep1, "lblStep1", 20, 0, "❶ Chọn Excel");
            ConfigureStepLabel(lblStep2, "lblStep2", 250, 1, "❷ Ánh xạ master");
            ConfigureStepLabel(lblStep3, "lblStep3", 480, 2, "❸ Ánh xạ chi tiết");
            ConfigureStepLabel(lblStep4, "lblStep4", 710, 3, "❹ Xem trước");
            //
            // pnlBottomBar
            //
            pnlBottomBar.BackColor = Color.FromArgb(248, 249, 250);
            pnlBottomBar.Controls.Add(btnCancel);
            pnlBottomBar.Controls.Add(btnBack);
            pnlBottomBar.Controls.Add(btnNext);
            pnlBottomBar.Controls.Add(btnImport);
            pnlBottomBar.Dock = DockStyle.Bottom;
            pnlBottomBar.Location = new Point(10, 555);
            pnlBottomBar.Name = "pnlBottomBar";
            pnlBottomBar.Size = new Size(964, 55);
            pnlBottomBar.TabIndex = 1505;
            //
            // btnCancel
            //
            btnCancel.BackColor = Color.White;
            btnCancel.BorderRadius = 5;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.ForeColor = SystemColors.ActiveCaptionText;
            btnCancel.IconChar = IconChar.None;
            btnCancel.IconColor = Color.FromArgb(0, 174, 219);
            btnCancel.IconFont = IconFont.Auto;
            btnCancel.IconSize = 22;
            btnCancel.ImageAlign = ContentAlignment.MiddleLeft;
            btnCancel.Kind = ButtonKind.None;
            btnCancel.Location = new Point(20, 12);
            btnCancel.Name = "btnCancel";
            btnCancel.Padding = new Padding(1);
            btnCancel.Size = new Size(100, 32);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Hủy bỏ";
            btnCancel.TextAlign = ContentAlignment.MiddleRight;
            btnCancel.UseThemeColor = true;
            btnCancel.UseVisualStyleBackColor = false;
            //
            // btnBack
            //
            btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBack.BackColor = Color.White;
            btnBack.BorderRadius = 5;
            btnBack.FlatStyle = FlatStyle.Flat;
            btnBack.ForeColor = SystemColors.ActiveCaptionText;
            btnBack.IconChar = IconChar.None;
            btnBack.IconColor = Color.FromArgb(0, 174, 219);
            btnBack.IconFont = IconFont.Auto;
            btnBack.IconSize = 22;
            btnBack.ImageAlign = ContentAlignment.MiddleLeft;
            btnBack.Kind = ButtonKind.None;
            btnBack.Location = new Point(720, 12);
            btnBack.Name = "btnBack";
            btnBack.Padding = new Padding(1);
            btnBack.Size = new Size(100, 32);
            btnBack.TabIndex = 1;
            btnBack.Text = "< Quay lại";
            btnBack.TextAlign = ContentAlignment.MiddleRight;
            btnBack.UseThemeColor = true;
            btnBack.UseVisualStyleBackColor = false;
            btnBack.Click += new EventHandler(btnBack_Click);
            //
            // btnNext
            //
            btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnNext.BackColor = Color.White;
            btnNext.BorderRadius = 5;
            btnNext.BorderSize = 1;
            btnNext.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            btnNext.FlatStyle = FlatStyle.Flat;
            btnNext.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            btnNext.ForeColor = SystemColors.ActiveCaptionText;
            btnNext.IconChar = IconChar.None;
            btnNext.IconFont = IconFont.Auto;
            btnNext.IconSize = 22;
            btnNext.ImageAlign = ContentAlignment.MiddleLeft;
            btnNext.Kind = ButtonKind.None;
            btnNext.Location = new Point(830, 12);
            btnNext.Name = "btnNext";
            btnNext.Padding = new Padding(1);
            btnNext.Size = new Size(115, 32);
            btnNext.TabIndex = 2;
            btnNext.Text = "Tiếp tục >";
            btnNext.TextAlign = ContentAlignment.MiddleRight;
            btnNext.UseThemeColor = true;
            btnNext.UseVisualStyleBackColor = false;
            btnNext.Click += new EventHandler(btnNext_Click);
            //
            // btnImport
            //
            btnImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnImport.BackColor = Color.White;
            btnImport.BorderRadius = 5;
            btnImport.BorderSize = 1;
            btnImport.FlatAppearance.BorderColor = Color.FromArgb(0, 174, 219);
            btnImport.FlatStyle = FlatStyle.Flat;
            btnImport.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            btnImport.ForeColor = SystemColors.ActiveCaptionText;
            btnImport.IconChar = IconChar.None;
            btnImport.IconFont = IconFont.Auto;
            btnImport.IconSize = 22;
            btnImport.ImageAlign = ContentAlignment.MiddleLeft;
            btnImport.Kind = ButtonKind.None;
            btnImport.Location = new Point(830, 12);
            btnImport.Name = "btnImport";
            btnImport.Padding = new Padding(1);
            btnImport.Size = new Size(115, 32);
            btnImport.TabIndex = 3;
            btnImport.Text = "Import dữ liệu";
            btnImport.TextAlign = ContentAlignment.MiddleRight;
            btnImport.UseThemeColor = true;
            btnImport.UseVisualStyleBackColor = false;
            btnImport.Click += new EventHandler(btnImport_Click);
            //
            // pnlMainContainer
            //
            pnlMainContainer.Controls.Add(pagePreview);
            pnlMainContainer.Controls.Add(pageDetail);
            pnlMainContainer.Controls.Add(pageMaster);
            pnlMainContainer.Controls.Add(pageFile);
            pnlMainContainer.Dock = DockStyle.Fill;
            pnlMainContainer.Location = new Point(10, 105);
            pnlMainContainer.Name = "pnlMainContainer";
            pnlMainContainer.Padding = new Padding(15);
            pnlMainContainer.Size = new Size(964, 450);
            pnlMainContainer.TabIndex = 1504;
            //
            // pagePreview
            //
            pagePreview.Controls.Add(splitPreview);
            pagePreview.Controls.Add(lblPreview);
            pagePreview.Dock = DockStyle.Fill;
            pagePreview.Location = new Point(15, 15);
            pagePreview.Name = "pagePreview";
            pagePreview.Size = new Size(934, 420);
            pagePreview.TabIndex = 0;
            //
            // splitPreview
            //
            splitPreview.Dock = DockStyle.Fill;
            splitPreview.Location = new Point(0, 34);
            splitPreview.Name = "splitPreview";
            splitPreview.Orientation = Orientation.Horizontal;
            splitPreview.Panel1.Controls.Add(gridMasterPreview);
            splitPreview.Panel2.Controls.Add(gridDetailPreview);
            splitPreview.Size = new Size(934, 386);
            splitPreview.SplitterDistance = 274;
            splitPreview.TabIndex = 0;
            //
            // gridMasterPreview, gridDetailPreview
            //
            ConfigureGrid(gridMasterPreview, resources, "gridMasterPreview", 11f, new Point(0, 0), new Size(934, 274));
            ConfigureGrid(gridDetailPreview, resources, "gridDetailPreview", 11f, new Point(0, 0), new Size(934, 108));
            //
            // lblPreview
            //
            lblPreview.Dock = DockStyle.Top;
            lblPreview.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            lblPreview.Location = new Point(0, 0);
            lblPreview.Name = "lblPreview";
            lblPreview.Padding = new Padding(4, 8, 0, 0);
            lblPreview.Size = new Size(934, 34);
            lblPreview.TabIndex = 1;
            //
            // pageDetail
            //
            pageDetail.Controls.Add(grpDetailMapping);
            pageDetail.Dock = DockStyle.Fill;
            pageDetail.Location = new Point(15, 15);
            pageDetail.Name = "pageDetail";
            pageDetail.Size = new Size(934, 420);
            pageDetail.TabIndex = 1;
            //
            // grpDetailMapping
            //
            grpDetailMapping.Controls.Add(gridDetail);
            grpDetailMapping.Controls.Add(pnlDetailOptions);
            grpDetailMapping.Dock = DockStyle.Fill;
            grpDetailMapping.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            grpDetailMapping.Location = new Point(0, 0);
            grpDetailMapping.Name = "grpDetailMapping";
            grpDetailMapping.Padding = new Padding(12, 44, 12, 12);
            grpDetailMapping.Size = new Size(934, 420);
            grpDetailMapping.TabIndex = 0;
            grpDetailMapping.TabStop = false;
            grpDetailMapping.Text = "3. Ánh xạ bảng chi tiết bắt đầu tại cột [STT]";
            //
            // gridDetail
            //
            ConfigureGrid(gridDetail, resources, "gridDetail", 9f, new Point(12, 114), new Size(910, 294));
            //
            // pnlDetailOptions
            //
            pnlDetailOptions.Controls.Add(lblDetailHelp);
            pnlDetailOptions.Controls.Add(lblPrimaryColumn);
            pnlDetailOptions.Controls.Add(cboPrimaryColumn);
            pnlDetailOptions.Dock = DockStyle.Top;
            pnlDetailOptions.Location = new Point(12, 62);
            pnlDetailOptions.Name = "pnlDetailOptions";
            pnlDetailOptions.Size = new Size(910, 52);
            pnlDetailOptions.TabIndex = 1;
            //
            // lblDetailHelp
            //
            lblDetailHelp.AutoSize = true;
            lblDetailHelp.Font = new Font("Segoe UI", 9.25f);
            lblDetailHelp.ForeColor = Color.FromArgb(90, 90, 90);
            lblDetailHelp.Location = new Point(0, 5);
            lblDetailHelp.Name = "lblDetailHelp";
            lblDetailHelp.Size = new Size(246, 17);
            lblDetailHelp.TabIndex = 0;
            lblDetailHelp.Text = "Chọn cột dữ liệu đích cho từng cột Excel.";
            //
            // lblPrimaryColumn
            //
            lblPrimaryColumn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblPrimaryColumn.AutoSize = true;
            lblPrimaryColumn.Font = new Font("Segoe UI", 9.25f);
            lblPrimaryColumn.Location = new Point(1140, 5);
            lblPrimaryColumn.Name = "lblPrimaryColumn";
            lblPrimaryColumn.Size = new Size(127, 17);
            lblPrimaryColumn.TabIndex = 1;
            lblPrimaryColumn.Text = "Cột nhận diện dòng:";
            //
            // cboPrimaryColumn
            //
            cboPrimaryColumn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cboPrimaryColumn.DropDownStyle = ComboBoxStyle.DropDownList;
            cboPrimaryColumn.Font = new Font("Segoe UI", 9.25f);
            cboPrimaryColumn.Location = new Point(1280, 1);
            cboPrimaryColumn.Name = "cboPrimaryColumn";
            cboPrimaryColumn.Size = new Size(260, 23);
            cboPrimaryColumn.TabIndex = 2;
            //
            // pageMaster
            //
            pageMaster.Controls.Add(grpMasterMapping);
            pageMaster.Dock = DockStyle.Fill;
            pageMaster.Location = new Point(15, 15);
            pageMaster.Name = "pageMaster";
            pageMaster.Size = new Size(934, 420);
            pageMaster.TabIndex = 2;
            //
            // grpMasterMapping
            //
            grpMasterMapping.Controls.Add(gridMaster);
            grpMasterMapping.Controls.Add(lblMasterHelp);
            grpMasterMapping.Dock = DockStyle.Fill;
            grpMasterMapping.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            grpMasterMapping.Location = new Point(0, 0);
            grpMasterMapping.Name = "grpMasterMapping";
            grpMasterMapping.Padding = new Padding(12, 44, 12, 12);
            grpMasterMapping.Size = new Size(934, 420);
            grpMasterMapping.TabIndex = 0;
            grpMasterMapping.TabStop = false;
            grpMasterMapping.Text = "2. Ánh xạ các ô phía trên bảng vào thông tin chung";
            //
            // gridMaster
            //
            ConfigureGrid(gridMaster, resources, "gridMaster", 9f, new Point(12, 94), new Size(910, 314));
            //
            // lblMasterHelp
            //
            lblMasterHelp.Dock = DockStyle.Top;
            lblMasterHelp.Font = new Font("Segoe UI", 9.25f);
            lblMasterHelp.ForeColor = Color.FromArgb(90, 90, 90);
            lblMasterHelp.Location = new Point(12, 62);
            lblMasterHelp.Name = "lblMasterHelp";
            lblMasterHelp.Size = new Size(910, 32);
            lblMasterHelp.TabIndex = 1;
            lblMasterHelp.Text = "Chọn cột master tương ứng cho từng ô Excel. Các cột không chọn sẽ giữ nguyên dữ liệu hiện tại.";
            //
            // pageFile
            //
            pageFile.Controls.Add(grpFileSelect);
            pageFile.Dock = DockStyle.Fill;
            pageFile.Location = new Point(15, 15);
            pageFile.Name = "pageFile";
            pageFile.Size = new Size(934, 420);
            pageFile.TabIndex = 3;
            //
            // grpFileSelect
            //
            grpFileSelect.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grpFileSelect.Controls.Add(fileUpload);
            grpFileSelect.Controls.Add(lblSheet);
            grpFileSelect.Controls.Add(cboSheet);
            grpFileSelect.Controls.Add(lblDetected);
            grpFileSelect.Controls.Add(txtFile);
            grpFileSelect.Font = new Font("Segoe UI", 9.75f, FontStyle.Bold);
            grpFileSelect.Location = new Point(15, 15);
            grpFileSelect.Name = "grpFileSelect";
            grpFileSelect.Size = new Size(1658, 770);
            grpFileSelect.TabIndex = 0;
            grpFileSelect.TabStop = false;
            grpFileSelect.Text = "1. Chọn file Excel và cấu hình Sheet";
            //
            // fileUpload
            //
            fileUpload.AllowDrop = true;
            fileUpload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fileUpload.BackColor = Color.FromArgb(250, 251, 253);
            fileUpload.Location = new Point(30, 40);
            fileUpload.MinimumSize = new Size(360, 86);
            fileUpload.Name = "fileUpload";
            fileUpload.Padding = new Padding(16);
            fileUpload.Size = new Size(877, 96);
            fileUpload.TabIndex = 0;
            fileUpload.FileSelected += new EventHandler(fileUpload_FileSelected);
            //
            // lblSheet
            //
            lblSheet.AutoSize = true;
            lblSheet.Font = new Font("Segoe UI", 9.75f);
            lblSheet.Location = new Point(30, 160);
            lblSheet.Name = "lblSheet";
            lblSheet.Size = new Size(77, 17);
            lblSheet.TabIndex = 1;
            lblSheet.Text = "Chọn Sheet:";
            //
            // cboSheet
            //
            cboSheet.DropDownStyle = ComboBoxStyle.DropDownList;
            cboSheet.Font = new Font("Segoe UI", 9.75f);
            cboSheet.Location = new Point(130, 156);
            cboSheet.Name = "cboSheet";
            cboSheet.Size = new Size(350, 25);
            cboSheet.TabIndex = 2;
            //
            // lblDetected
            //
            lblDetected.AutoSize = true;
            lblDetected.Font = new Font("Segoe UI", 9.75f);
            lblDetected.ForeColor = Color.FromArgb(80, 80, 80);
            lblDetected.Location = new Point(30, 205);
            lblDetected.Name = "lblDetected";
            lblDetected.Size = new Size(0, 17);
            lblDetected.TabIndex = 3;
            //
            // txtFile
            //
            txtFile.Location = new Point(0, 0);
            txtFile.Name = "txtFile";
            txtFile.Size = new Size(1, 25);
            txtFile.TabIndex = 4;
            txtFile.Visible = false;
            //
            // DorvoTixStepper
            //
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(984, 620);
            Controls.Add(pnlMainContainer);
            Controls.Add(pnlBottomBar);
            Controls.Add(pnlTopHeader);
            Font = new Font("Segoe UI", 9f);
            MinimumSize = new Size(900, 600);
            Name = "DorvoTixStepper";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Nhập dữ liệu Excel";
            Load += new EventHandler(DorvoTixStepper_Load);
            Controls.SetChildIndex(pnlTopHeader, 0);
            Controls.SetChildIndex(pnlBottomBar, 0);
            Controls.SetChildIndex(pnlMainContainer, 0);
            Controls.SetChildIndex(flpButtons, 0);
            pnlTopHeader.ResumeLayout(false);
            pnlBottomBar.ResumeLayout(false);
            pnlMainContainer.ResumeLayout(false);
            pagePreview.ResumeLayout(false);
            splitPreview.Panel1.ResumeLayout(false);
            splitPreview.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitPreview).EndInit();
            splitPreview.ResumeLayout(false);
            ((ISupportInitialize)gridMasterPreview).EndInit();
            ((ISupportInitialize)gridDetailPreview).EndInit();
            pageDetail.ResumeLayout(false);
            grpDetailMapping.ResumeLayout(false);
            ((ISupportInitialize)gridDetail).EndInit();
            pnlDetailOptions.ResumeLayout(false);
            pnlDetailOptions.PerformLayout();
            pageMaster.ResumeLayout(false);
            grpMasterMapping.ResumeLayout(false);
            ((ISupportInitialize)gridMaster).EndInit();
            pageFile.ResumeLayout(false);
            grpFileSelect.ResumeLayout(false);
            grpFileSelect.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
