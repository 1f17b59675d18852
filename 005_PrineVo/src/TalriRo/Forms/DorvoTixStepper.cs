/*
 * Runs a four-step Excel import wizard that fills a master table and a detail table whose schemas
 * are passed in. Picking a file loads its sheet list, and leaving step 1 calls ReadMappings, which
 * finds the header row marked STT, turns the non-blank cells above it into master candidates and
 * the header cells into detail columns, and pre-fills each target from the mapping saved under
 * GetMappingKey or from a name match. Leaving step 3 calls BuildResults, which reopens the sheet,
 * converts mapped cells to the schema types, fills MasterResult and DetailResult and saves the
 * mappings. ReadMappings must run first because it sets detailHeaderRow and masterCells, which
 * BuildResults reads. Import hands the results to the callbacks and closes with OK when they
 * accept.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo.ImportExport;
using FontAwesome.Sharp;

namespace TalriRo.Forms
{
    public class DorvoTixStepper : PrineVo.SydaraForm
    {
        /// <summary>
        /// First choice for the key the saved mapping is stored under; TemplateName is only used
        /// when this is null or empty.
        /// </summary>
        public string FormName { get; set; }
        public string TemplateName { get; set; }
        /// <summary>
        /// Detail column names tried in order when the row-identifying combo gets its default; null
        /// or empty falls back to the built-in candidate list in SelectDefaultPrimaryColumn.
        /// </summary>
        public IList<string> PreferredPrimaryColumns { get; set; }
        /// <summary>
        /// When true, detail targets are cut down to the columns visible in TargetGrid, or in
        /// TargetFlatGrid if no TargetGrid is set, and take that grid's captions.
        /// </summary>
        public bool VisibleTargetColumnsOnly { get; set; }

        /// <summary>
        /// Supplies the master column list and, if it has rows, the first row whose values
        /// MasterResult starts from; this class only reads it.
        /// </summary>
        private readonly DataTable masterSchema;
        private readonly DataTable detailSchema;
        /// <summary>
        /// Code/Name lists built from the schemas, with a blank-code skip entry first, used as the
        /// drop-down choices of the mapping grids.
        /// </summary>
        private DataTable masterTargets;
        private DataTable detailTargets;
        /// <summary>
        /// Non-blank cells found above the detail header, keyed case-insensitively by cell address;
        /// ReadMappings refills it and BuildResults looks cells up here by the address in each
        /// master mapping row.
        /// </summary>
        private readonly Dictionary<string, ExcelCell> masterCells = new Dictionary<string, ExcelCell>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Worksheet row of the detail header; 0 means not found, and every data row is read from
        /// the row after it.
        /// </summary>
        private int detailHeaderRow;
        /// <summary>
        /// Wizard page from 1 to 4, changed only by the Next and Back handlers and rendered by
        /// UpdateStep.
        /// </summary>
        private int currentStep = 1;

        /// <summary>
        /// Column names used for the variant/goods-code copying in BuildResults; null or empty
        /// falls back to these same defaults there.
        /// </summary>
        public string VariantColumnName { get; set; } = "MaBienThe";
        public string ItemColumnName { get; set; } = "MaHang";
        public PrineVo.AdaGrid TargetGrid { get; set; }
        public PrineVo.FlatGrid TargetFlatGrid { get; set; }
        /// <summary>
        /// Set by BuildResults and shown on the preview page; they stay null until step 3 has been
        /// left once.
        /// </summary>
        public DataTable MasterResult { get; private set; }
        public DataTable DetailResult { get; private set; }
        public IList<string> MasterMappedColumns { get; private set; }
        public IList<string> DetailMappedColumns { get; private set; }
        /// <summary>
        /// Import callbacks: OnDone gets both tables, OnSingleTableDone only the detail table;
        /// returning false keeps the dialog open.
        /// </summary>
        public Func<DataTable, DataTable, bool> OnDone { get; set; }
        public Func<DataTable, bool> OnSingleTableDone { get; set; }

        // Constructor mặc định (Để trình thiết kế giao diện WinForms không bị lỗi)
        public DorvoTixStepper() : this(new DataTable("Master"), new DataTable("Detail"))
        {
        }

        /// <summary>
        /// Null tables become empty named tables, so the schema fields are never null;
        /// InitializeComponent runs first so the designer controls exist before anything touches
        /// them.
        /// </summary>
        public DorvoTixStepper(DataTable masterTable, DataTable detailTable)
        {
            InitializeComponent();
            masterSchema = masterTable ?? new DataTable("Master");
            detailSchema = detailTable ?? new DataTable("Detail");
        }

        /// <summary>
        /// With an empty master schema no master cell can be auto-mapped, and ReadMappings may take
        /// the sheet's first used row as the detail header when no STT cell exists.
        /// </summary>
        public DorvoTixStepper(PrineVo.AdaGrid grid, DataTable table) : this(new DataTable("Master"), table)
        {
            TargetGrid = grid;
        }
        public DorvoTixStepper(PrineVo.FlatGrid grid, DataTable table) : this(new DataTable("Master"), table)
        {
            TargetFlatGrid = grid;
        }

        /// <summary>
        /// Key priority: FormName, then TemplateName, then the name of TargetGrid, then
        /// TargetFlatGrid, then the form's own Name, so a form name set by the caller wins over any
        /// grid.
        /// </summary>
        private string GetMappingKey()
        {
            if (!string.IsNullOrEmpty(FormName)) return FormName;
            if (!string.IsNullOrEmpty(TemplateName)) return TemplateName;
            
            if (TargetGrid != null && !string.IsNullOrEmpty(TargetGrid.Name)) return TargetGrid.Name;
            if (TargetFlatGrid != null && !string.IsNullOrEmpty(TargetFlatGrid.Name)) return TargetFlatGrid.Name;

            return this.Name;
        }

        // ==========================================
        // BƯỚC 1: KHỞI TẠO BẢNG TÊN CỘT HỆ THỐNG
        // ==========================================
        private void DorvoTixStepper_Load(object sender, EventArgs e)
        {
            // Targets must exist before UpdateStep shows page 1, because the mapping grids on
            // later pages bind to them.
            PopulateTargetColumns();
            UpdateStep();
        }

        private void PopulateTargetColumns()
        {
            masterTargets = CreateTargetTable(masterSchema);
            detailTargets = CreateTargetTable(detailSchema);
            // Only one grid is filtered: TargetGrid takes priority, and TargetFlatGrid is used
            // only when TargetGrid is null.
            if (VisibleTargetColumnsOnly && TargetGrid != null)
            {
                // Walks backwards so RemoveAt does not shift rows still to be visited, and stops
                // at index 1 so the skip entry at row 0 always stays.
                for (int i = detailTargets.Rows.Count - 1; i >= 1; i--)
                {
                    var code = Convert.ToString(detailTargets.Rows[i]["Code"]);
                    if (!TargetGrid.Cols.Contains(code) || !TargetGrid.Cols[code].Visible)
                    {
                        detailTargets.Rows.RemoveAt(i);
                    }
                    else
                    {
                        // Visible columns show the grid's caption instead of the schema caption,
                        // so the choices match what the user sees in that grid.
                        detailTargets.Rows[i]["Name"] = TargetGrid.Cols[code].Caption;
                    }
                }
                // AcceptChanges commits the removals and caption edits so the table holds no
                // pending row states before it is bound.
                detailTargets.AcceptChanges();
            }
            else if (VisibleTargetColumnsOnly && TargetFlatGrid != null)
            {
                for (int i = detailTargets.Rows.Count - 1; i >= 1; i--)
                {
                    var code = Convert.ToString(detailTargets.Rows[i]["Code"]);
                    if (!TargetFlatGrid.Columns.Contains(code) || !TargetFlatGrid.Columns[code].Visible)
                    {
                        detailTargets.Rows.RemoveAt(i);
                    }
                    else
                    {
                        detailTargets.Rows[i]["Name"] = TargetFlatGrid.Columns[code].HeaderText;
                    }
                }
                detailTargets.AcceptChanges();
            }
            // ComboBox cột nhận diện loại bỏ bớt phần tử rỗng đầu tiên (vì gán buộc chọn mã)
            var primaryTargets = detailTargets.Copy();
            // The row-identifying combo works on a copy without the blank skip entry, so it can
            // only hold a real column code.
            if (primaryTargets.Rows.Count > 0 && string.IsNullOrEmpty(Convert.ToString(primaryTargets.Rows[0]["Code"])))
                primaryTargets.Rows.RemoveAt(0);

            cboPrimaryColumn.DisplayMember = "Name";
            cboPrimaryColumn.ValueMember = "Code";
            // DisplayMember and ValueMember are set before DataSource so the combo binds once with
            // the right fields.
            cboPrimaryColumn.DataSource = primaryTargets;
            SelectDefaultPrimaryColumn();

            gridMaster.AllowEditing = true; gridMaster.ExtendLastCol = true;
            gridDetail.AllowEditing = true; gridDetail.ExtendLastCol = true;
            gridMasterPreview.AllowEditing = false;
            gridDetailPreview.AllowEditing = false;
        }

        /// <summary>
        /// Picks the first candidate that is a column of detailSchema, for example MaHang before
        /// MaBienThe with the default list; if none matches it falls back to the first combo item.
        /// </summary>
        private void SelectDefaultPrimaryColumn()
        {
            var candidates = PreferredPrimaryColumns;
            if (candidates == null || candidates.Count == 0)
                candidates = new[] { ItemColumnName ?? "MaHang", VariantColumnName ?? "MaBienThe", "MaSP", "ItemCode", "Code" };

            foreach (var candidate in candidates)
            {
                if (string.IsNullOrEmpty(candidate) || !detailSchema.Columns.Contains(candidate)) continue;
                cboPrimaryColumn.SelectedValue = candidate;
                return;
            }

            // Covers a detail schema with none of the candidate columns; an empty combo is left
            // with no selection.
            if (cboPrimaryColumn.Items.Count > 0) cboPrimaryColumn.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds the target choice list, for example a schema with columns MaHang (caption "Mã
        /// hàng") and SoLuong (no caption) gives rows ("", "-- Bỏ qua --"), ("MaHang", "Mã hàng"),
        /// ("SoLuong", "SoLuong").
        /// </summary>
        private static DataTable CreateTargetTable(DataTable schema)
        {
            var table = new DataTable();
            table.Columns.Add("Code");
            table.Columns.Add("Name");
            table.Rows.Add("", "-- Bỏ qua --");
            foreach (DataColumn col in schema.Columns)
                table.Rows.Add(col.ColumnName, string.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption);
            table.AcceptChanges();
            return table;
        }

        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            txtFile.Text = fileUpload.SelectedFile;
            LoadSheets();
        }

        /// <summary>
        /// Clears the sheet list first so a missing or unreadable file leaves no sheets from an
        /// earlier workbook; read errors are shown as a warning instead of being thrown.
        /// </summary>
        private void LoadSheets()
        {
            cboSheet.DataSource = null;
            if (!File.Exists(txtFile.Text)) return;
            try
            {
                using (var reader = new ValvaTix.XlsxReader(txtFile.Text))
                {
                    cboSheet.DisplayMember = "Name";
                    cboSheet.ValueMember = "Code";
                    cboSheet.DataSource = reader.GetTableSheet();
                }

                // Selects the first sheet, so step 1 passes its check as soon as the workbook has
                // any sheet.
                if (cboSheet.Items.Count > 0) cboSheet.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Không đọc được file Excel.\r\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Leaving step 1 scans the sheet and leaving step 3 builds the results; either can fail
        /// and keep the current page, while step 2 moves on without checks.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (currentStep == 1)
            {
                if (!ReadMappings()) return;
                currentStep = 2;
            }
            else if (currentStep == 2)
            {
                currentStep = 3;
            }
            else if (currentStep == 3)
            {
                if (!BuildResults()) return;
                BindPreview();
                currentStep = 4;
            }
            UpdateStep();
        }

        /// <summary>
        /// Going back keeps the mapping grids as they are; they are rebuilt only when Next is
        /// pressed again on step 1.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (currentStep > 1)
            {
                currentStep--;
                UpdateStep();
            }
        }

        // ---------------------------------------------------------
        // BƯỚC 2: QUÉT FILE EXCEL VÀ QUYẾT ĐỊNH TẠO MAPPING TỰ ĐỘNG
        // ---------------------------------------------------------
        private bool ReadMappings()
        {
            if (!File.Exists(txtFile.Text) || cboSheet.SelectedIndex < 0)
            {
                MessageBox.Show(this, "Vui lòng chọn file và sheet Excel.");
                return false;
            }

            try
            {
                // Clears cells from an earlier scan so BuildResults cannot match an address left
                // over from another file or sheet.
                masterCells.Clear();

                // 1. Sử dụng key nhận dạng chính xác hơn
                string currentKey = GetMappingKey();
                // The saved mapping may be null when nothing was stored under this key; every
                // later use checks for that.
                RowImportMapping savedMapping = ImportMappingStorage.Load(currentKey);

                // Nếu có mapping ánh xạ cột ưu tiên đã lưu trước đó, tìm và chọn nó sẵn ngay
                if (savedMapping != null && !string.IsNullOrEmpty(savedMapping.PrimaryColumn))
                {
                    // A saved row-identifying column is applied only if the detail schema still
                    // has it.
                    if (detailSchema.Columns.Contains(savedMapping.PrimaryColumn))
                        cboPrimaryColumn.SelectedValue = savedMapping.PrimaryColumn;
                }

                using (var reader = new ValvaTix.XlsxReader(txtFile.Text))
                {
                    // The combo index is 0-based while SheetReader takes a 1-based sheet number,
                    // so the second sheet in the list (index 1) is read as sheet 2.
                    var ws = reader.SheetReader(cboSheet.SelectedIndex + 1).Worksheet;
                    // A worksheet with no used range has a null Dimension, which is reported as an
                    // empty sheet.
                    if (ws == null || ws.Dimension == null)
                        throw new InvalidOperationException("Sheet không có dữ liệu.");

                    // 2. Tìm chính xác dòng chứa tiêu đề chi tiết (Cột STT)
                    detailHeaderRow = FindDetailHeaderRow(ws);

                    // Fallback an toàn: Nếu không tìm thấy cột STT (template import đơn giản/dạng lưới dọc)
                    // và không có bảng master thì dòng đầu tiên của vùng dữ liệu là tiêu đề bảng.
                    if (detailHeaderRow == 0 && masterSchema.Columns.Count == 0)
                    {
                        // Example: a plain grid whose used range starts at row 1 and has no STT
                        // cell takes row 1 as its header when there is no master schema.
                        detailHeaderRow = ws.Dimension.Start.Row;
                    }

                    if (detailHeaderRow == 0)
                        throw new InvalidOperationException("Không tìm thấy ô [STT] để xác định bảng chi tiết.");

                    // One row per non-blank cell above the header: cell address, trimmed text and
                    // the chosen master column.
                    var master = new DataTable();
                    master.Columns.Add("ExcelCell"); master.Columns.Add("Value"); master.Columns.Add("DbColumn");

                    // Phần 1: Đọc các ô dữ liệu phía trên header bảng (Thông tin Master)
                    for (int row = ws.Dimension.Start.Row; row < detailHeaderRow; row++)
                    {
                        // Scans every column of each row above the header, so with the header on
                        // row 6 cells in rows up to 5 become master candidates.
                        for (int col = ws.Dimension.Start.Column; col <= ws.Dimension.End.Column; col++)
                        {
                            string value = ws.Cells[row, col].Text == null ? "" : ws.Cells[row, col].Text.Trim();
                            if (value.Length == 0) continue;

                            string address = ws.Cells[row, col].Address;
                            var excelCell = new ExcelCell { Row = row, Column = col, Address = address, Value = value };
                            // Indexing by address rather than Add means a repeated address
                            // replaces the earlier entry instead of throwing.
                            masterCells[address] = excelCell;

                            string dbColumn = null;
                            if (savedMapping != null && savedMapping.MasterMappings != null)
                                savedMapping.MasterMappings.TryGetValue(address, out dbColumn);

                            // A saved target that the master schema no longer has is ignored and
                            // replaced by a name match on the cell's text, which may be empty.
                            if (string.IsNullOrEmpty(dbColumn) || !masterSchema.Columns.Contains(dbColumn))
                                dbColumn = AutoMap(masterSchema, value);

                            master.Rows.Add(address, value, dbColumn);
                        }
                    }

                    // ExcelColumn holds the worksheet column number that BuildResults reads data
                    // from; SheetColumn is the header text and the key mappings are saved under.
                    var detail = new DataTable();
                    detail.Columns.Add("ExcelColumn", typeof(int));
                    detail.Columns.Add("SheetColumn");
                    detail.Columns.Add("DbColumn");
                    detail.Columns.Add("SampleData");

                    // Phần 2: Đọc header và khớp tên cột bảng chi tiết theo ngữ cảnh hàng dưới [STT]
                    for (int col = ws.Dimension.Start.Column; col <= ws.Dimension.End.Column; col++)
                    {
                        // Blank header cells get no mapping row, so data under them is never
                        // imported.
                        string header = ws.Cells[detailHeaderRow, col].Text == null ? "" : ws.Cells[detailHeaderRow, col].Text.Trim();
                        if (header.Length == 0) continue;

                        string dbColumn = null;
                        if (savedMapping != null && savedMapping.DetailMappings != null)
                            savedMapping.DetailMappings.TryGetValue(header, out dbColumn);

                        if (string.IsNullOrEmpty(dbColumn) || !detailSchema.Columns.Contains(dbColumn))
                            dbColumn = AutoMap(detailSchema, NormalizeStt(header));

                        detail.Rows.Add(col, header, dbColumn, GetSampleData(ws, col));
                    }

                    // The master grid shows cell address and value, the detail grid header text
                    // and sample data, each with an editable target column.
                    BindMappingGrid(gridMaster, master, masterTargets, true);
                    BindMappingGrid(gridDetail, detail, detailTargets, false);
                }

                // Tells the user which worksheet row was taken as the detail header.
                lblDetected.Text = string.Format("Dòng tiêu đề chi tiết: {0}", detailHeaderRow);
                return true;
            }
            catch (Exception ex)
            {
                // Any read or parse error becomes a warning and keeps the wizard on step 1.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Binds a mapping table and turns its DbColumn into a drop-down over the target list;
        /// redraw is paused during the setup and turned back on in finally even if a column lookup
        /// throws.
        /// </summary>
        private void BindMappingGrid(PrineVo.FlatGrid grid, DataTable mapping, DataTable targets, bool isMaster)
        {
            grid.Redraw = false;
            try
            {
                grid.DataSource = mapping;
                // The fetch delegate returns the same target table every time, so edits to the
                // targets show in the drop-down.
                grid.RegisterComboGrid("DbColumn", combo => combo.WithFetchTable(() => targets));
                grid.SetFormatGrid("");

                grid.Cols["DbColumn"].Caption = "Cột dữ liệu đích";
                grid.Cols["DbColumn"].Width = 220;

                if (isMaster)
                {
                    grid.Cols["ExcelCell"].Caption = "Ô Excel"; grid.Cols["ExcelCell"].Width = 90; grid.Cols["ExcelCell"].AllowEditing = false;
                    grid.Cols["Value"].Caption = "Giá trị"; grid.Cols["Value"].Width = 360; grid.Cols["Value"].AllowEditing = false;
                }
                else
                {
                    // ExcelColumn stays in the bound table but is hidden, as BuildResults still
                    // needs the column number.
                    grid.Cols["ExcelColumn"].Visible = false;
                    grid.Cols["SheetColumn"].Caption = "Cột Excel"; grid.Cols["SheetColumn"].Width = 220; grid.Cols["SheetColumn"].AllowEditing = false;
                    grid.Cols["SampleData"].Caption = "Dữ liệu mẫu"; grid.Cols["SampleData"].Width = 360; grid.Cols["SampleData"].AllowEditing = false;
                }
            }
            finally
            {
                grid.Redraw = true;
            }
        }

        /// <summary>
        /// Joins the non-blank values of up to three rows below the header; for example header row
        /// 5 and last used row 6 give last = min(6, 8) = 6, so only row 6 is read.
        /// </summary>
        private string GetSampleData(dynamic ws, int column)
        {
            var values = new List<string>();
            int last = Math.Min((int)ws.Dimension.End.Row, detailHeaderRow + 3);
            for (int row = detailHeaderRow + 1; row <= last; row++)
            {
                var value = Convert.ToString(ws.Cells[row, column].Text).Trim();
                if (value.Length > 0) values.Add(value);
            }
            return string.Join(" | ", values);
        }

        /// <summary>
        /// Scans row by row, left to right, and returns the first row with any cell whose text
        /// normalizes to STT in any case, or 0 when none does.
        /// </summary>
        private static int FindDetailHeaderRow(dynamic ws)
        {
            for (int row = (int)ws.Dimension.Start.Row; row <= (int)ws.Dimension.End.Row; row++)
                for (int col = (int)ws.Dimension.Start.Column; col <= (int)ws.Dimension.End.Column; col++)
                    if (NormalizeStt(Convert.ToString(ws.Cells[row, col].Text)).Equals("STT", StringComparison.OrdinalIgnoreCase)) return row;
            return 0;
        }

        private static string NormalizeStt(string value)
        {
            // Example: "[ stt ]" trims to "[ stt ]", loses the brackets to " stt ", then trims to
            // "stt"; only outer brackets are removed.
            return (value ?? "").Trim().Trim('[', ']').Trim();
        }

        /// <summary>
        /// Returns the first schema column whose name or caption normalizes to the same text as the
        /// source, or "" which selects the skip entry.
        /// </summary>
        private static string AutoMap(DataTable schema, string source)
        {
            var normalized = NormalizeName(source);
            foreach (DataColumn col in schema.Columns)
                if (NormalizeName(col.ColumnName) == normalized || NormalizeName(col.Caption) == normalized) return col.ColumnName;
            return "";
        }

        private static string NormalizeName(string value)
        {
            // Keeps letters and digits and upper-cases them, so "Ma_Hang" and "MaHang" both give
            // "MAHANG"; accented letters are kept, so "Mã hàng" gives "MÃHÀNG" and matches a
            // column captioned that way but not one named MaHang.
            return new string((value ?? "").Where(char.IsLetterOrDigit).Select(char.ToUpperInvariant).ToArray());
        }

        // ---------------------------------------------------------
        // BƯỚC 3: QUÉT EXCEL TỪ DƯỚI HEADER, SO KHỚP SCHEMA VÀ NẠP
        // ---------------------------------------------------------
        private bool BuildResults()
        {
            try
            {
                // Clone copies only columns and constraints, so the results start with no rows.
                MasterResult = masterSchema.Clone();
                DetailResult = detailSchema.Clone();

                DataRow masterRow;
                // The first existing master row is copied, so master columns left unmapped keep
                // their current values.
                if (masterSchema.Rows.Count > 0)
                {
                    MasterResult.ImportRow(masterSchema.Rows[0]);
                    masterRow = MasterResult.Rows[0];
                }
                else
                {
                    // A new row stays detached until it is added below, which lets the check after
                    // the loop tell whether it still needs adding.
                    masterRow = MasterResult.NewRow();
                }

                var masterColumns = new List<string>();
                var detailColumns = new List<string>();
                bool masterReady = false;
                foreach (DataRow row in gridMaster.Table.Rows)
                {
                    string cell = Convert.ToString(row["ExcelCell"]);
                    string dbColumn = Convert.ToString(row["DbColumn"]);
                    // A master row is skipped when its target is the skip entry, not a result
                    // column, or its address is not among the scanned cells.
                    if (dbColumn.Length == 0 || !MasterResult.Columns.Contains(dbColumn) || !masterCells.TryGetValue(cell, out ExcelCell excelCell)) continue;
                    // Master values are converted from the cell's trimmed text, not from the typed
                    // worksheet value used for detail cells.
                    masterRow[dbColumn] = ConvertCell(excelCell.Value, MasterResult.Columns[dbColumn]);
                    if (!masterColumns.Contains(dbColumn, StringComparer.OrdinalIgnoreCase)) masterColumns.Add(dbColumn);
                    masterReady = true;
                }
                // The detached row is added when anything was mapped or the schema has any column,
                // so only a column-less master with nothing mapped stays empty.
                if (masterRow.RowState == DataRowState.Detached && (masterReady || MasterResult.Columns.Count > 0)) MasterResult.Rows.Add(masterRow);

                // Khởi tạo ValvaTix.XlsxReader mới để lấy dữ liệu phía dưới dòng Header
                using (var reader = new ValvaTix.XlsxReader(txtFile.Text))
                {
                    // Reopens the workbook at the sheet selected on step 1, reading the same rows
                    // ReadMappings used to find the header.
                    var ws = reader.SheetReader(cboSheet.SelectedIndex + 1).Worksheet;
                    string variantColumn = string.IsNullOrEmpty(VariantColumnName) ? "MaBienThe" : VariantColumnName;
                    string itemColumn = string.IsNullOrEmpty(ItemColumnName) ? "MaHang" : ItemColumnName;
                    bool hasVariantMapping = HasDetailMapping(variantColumn);
                    bool hasItemMapping = HasDetailMapping(itemColumn);

                    string primaryColumn = Convert.ToString(cboPrimaryColumn.SelectedValue);
                    int primaryExcelColumn = 0;

                    // Tìm xem Cột nhận diện dòng Mã biến thể / MaHang có thuộc những cột đã ánh xạ hay không để xác định vị trí
                    if (gridDetail.Table != null)
                    {
                        // Finds the Excel column of the row-identifying target; a match on it
                        // stops the search, while a variant-column match is kept only as a
                        // fallback, so with variant mapped before primary the primary column still
                        // wins.
                        foreach (DataRow mapping in gridDetail.Table.Rows)
                        {
                            string dbColumn = Convert.ToString(mapping["DbColumn"]);
                            if (!string.IsNullOrEmpty(primaryColumn) && string.Equals(dbColumn, primaryColumn, StringComparison.OrdinalIgnoreCase))
                            {
                                primaryExcelColumn = Convert.ToInt32(mapping["ExcelColumn"]);
                                break;
                            }

                            if (primaryExcelColumn == 0 && hasVariantMapping && string.Equals(dbColumn, variantColumn, StringComparison.OrdinalIgnoreCase))
                            {
                                primaryExcelColumn = Convert.ToInt32(mapping["ExcelColumn"]);
                            }
                        }
                    }

                    // Data rows start just below the header and run to the last used row of the
                    // sheet.
                    for (int rowIndex = detailHeaderRow + 1; rowIndex <= ws.Dimension.End.Row; rowIndex++)
                    {
                        if (gridDetail.Table == null) break;
                        
                        // Bỏ qua các dòng trống
                        if (primaryExcelColumn > 0)
                        {
                            // Rows whose identifying cell is blank in the sheet are skipped before
                            // any conversion, so empty spacer rows cannot raise format errors.
                            string rowValue = Convert.ToString(ws.Cells[rowIndex, primaryExcelColumn].Text).Trim();
                            if (string.IsNullOrWhiteSpace(rowValue)) continue;
                        }

                        // NewRow gives each column its default value, which blank cells then leave
                        // in place.
                        var row = DetailResult.NewRow();
                        bool detailReady = false;
                        foreach (DataRow mapping in gridDetail.Table.Rows)
                        {
                            int excelColumn = Convert.ToInt32(mapping["ExcelColumn"]);
                            string dbColumn = Convert.ToString(mapping["DbColumn"]);
                            if (dbColumn.Length == 0 || !DetailResult.Columns.Contains(dbColumn)) continue; // Bỏ qua nếu để Bỏ qua / -- Bỏ qua --
                            // A target is listed as mapped even if every cell under it is blank.
                            if (!detailColumns.Contains(dbColumn, StringComparer.OrdinalIgnoreCase)) detailColumns.Add(dbColumn);

                            string rawText = Convert.ToString(ws.Cells[rowIndex, excelColumn].Text).Trim();
                            if (rawText.Length == 0) continue; // Để trống theo Excel -> giữ giá trị mặc định của cột

                            try
                            {
                                // Xử lý kiểu dữ liệu ô Excel theo Schema DataTable đích (Số thập phân, Ngày tháng...)
                                row[dbColumn] = ConvertCell(ws.Cells[rowIndex, excelColumn].Value, DetailResult.Columns[dbColumn]);
                            }
                            catch (Exception ex)
                            {
                                string sheetCol = Convert.ToString(mapping["SheetColumn"]);
                                // Rethrows with the Excel row, header, target and raw text, for
                                // example row 12, column 'SL' to 'SoLuong', value 'abc', so the
                                // warning points at the exact cell.
                                throw new FormatException(string.Format(
                                    "Dòng Excel {0}, cột '{1}' → '{2}', giá trị '{3}': {4}",
                                    rowIndex, sheetCol, dbColumn, rawText, ex.Message), ex);
                            }

                            detailReady = true;
                        }

                        // TỰ ĐỘNG XỬ LÝ LOGIC NGHIỆP VỤ XUẤT KHO:
                        // Nếu bị nhầm lẫn cột, phần mềm sẽ tự động dạt mã biến thể vào cột MaHang nếu người dùng không ánh xạ ai vào cột MaHang
                        if (hasVariantMapping && DetailResult.Columns.Contains(variantColumn) && DetailResult.Columns.Contains(itemColumn))
                        {
                            // Example: only MaBienThe is mapped and holds V01, so MaHang also gets
                            // V01; with both mapped, MaHang is filled only when its own cell was
                            // blank.
                            if (!row.IsNull(variantColumn) && (!hasItemMapping || string.IsNullOrWhiteSpace(Convert.ToString(row[itemColumn]))))
                            {
                                row[itemColumn] = row[variantColumn];
                            }
                        }
                        // A line mapped by goods code alone takes the goods code as its variant (the voucher grid looks a line up by its variant).
                        else if (hasItemMapping && DetailResult.Columns.Contains(variantColumn) && DetailResult.Columns.Contains(itemColumn) && !row.IsNull(itemColumn))
                            row[variantColumn] = row[itemColumn];

                        // BỎ QUA CÁC DÒNG TỔNG CỘNG, THUẾ (total/tax rows):
                        // Các dòng tổng cộng chỉ có giá tại cột TIEN_HANG / SUB_TOTAL mà không có ID hàng hay số lượng thực tế.
                        // Nếu cột Item/BienThe là cột nhập liệu quan trọng (Primary) mà để trống, ta loại bỏ dòng này để tránh lỗi PrimaryKey/FK.
                        if (!string.IsNullOrEmpty(primaryColumn) && DetailResult.Columns.Contains(primaryColumn))
                        {
                            // Runs after the copying above, so a row whose primary value was
                            // copied from the variant column is kept.
                            if (row.IsNull(primaryColumn) || string.IsNullOrWhiteSpace(Convert.ToString(row[primaryColumn])))
                                continue; // Bỏ qua dòng không có dữ liệu mã hàng cột chính (Dòng tổng cộng)
                        }

                        // Rows in which no mapped cell had text are dropped even if they passed
                        // the primary check.
                        if (!detailReady) continue;

                        // TỰ ĐỘNG TÍNH TOÁN TienHang = SoLuong * GiaBan
                        RecalculateTienHang(row);

                        // Rows are added one by one as they are built, so rows kept before a
                        // failing cell stay in DetailResult even though the warning is shown.
                        DetailResult.Rows.Add(row);
                    }
                }

                // Read-only lists of targets that were mapped; mappings are saved next, only when
                // the whole build has succeeded.
                MasterMappedColumns = masterColumns.AsReadOnly();
                DetailMappedColumns = detailColumns.AsReadOnly();

                // Lưu cấu hình ánh xạ cho lần tới
                SaveCurrentMappings();

                return true;
            }
            catch (Exception ex)
            {
                // A conversion or read failure here leaves the wizard on step 3 without saving
                // mappings.
                MessageBox.Show(this, "Dữ liệu không hợp lệ: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        /// <summary>
        /// Each role uses the first listed column name that exists in the table. An unparsable
        /// quantity or price counts as 0, and a blank one keeps an amount already in the row. For
        /// example, 3 × 12.5 gives 37.5, rounded to 2
        /// decimals.
        /// </summary>
        private static void RecalculateTienHang(DataRow row)
        {
            // Quantity and price columns take the first name present, for example GiaBan is used
            // before GiaVon when both exist; all three roles must be found or the row is left
            // unchanged.
            if (row == null || row.Table == null) return;
            var columns = row.Table.Columns;

            // Tìm cột Số lượng
            string qtyCol = new[] { "SoLuong", "SL", "Quantity" }.FirstOrDefault(c => columns.Contains(c));
            // Tìm cột Đơn giá bán
            string priceCol = new[] { "GiaBan", "DonGia", "Gia", "UnitPrice", "GiaVon" }.FirstOrDefault(c => columns.Contains(c));
            // Tìm cột Tiền hàng
            string totalCol = new[] { "TienHang", "ThanhTien" }.FirstOrDefault(c => columns.Contains(c));

            if (qtyCol != null && priceCol != null && totalCol != null)
            {
                double quantity = 0;
                double price = 0;

                // Values go through invariant text before parsing, so a stored decimal 12.5
                // becomes "12.5" and parses back to 12.5 whatever the current culture.
                if (!row.IsNull(qtyCol))
                {
                    var val = row[qtyCol];
                    if (val != null && val != DBNull.Value)
                        double.TryParse(Convert.ToString(val, CultureInfo.InvariantCulture),
                            NumberStyles.Any, CultureInfo.InvariantCulture, out quantity);
                }

                if (!row.IsNull(priceCol))
                {
                    var val = row[priceCol];
                    if (val != null && val != DBNull.Value)
                        double.TryParse(Convert.ToString(val, CultureInfo.InvariantCulture),
                            NumberStyles.Any, CultureInfo.InvariantCulture, out price);
                }

                // When quantity or price is missing and an amount is already present, that amount
                // is kept; with no amount either, 0 is written.
                if ((row.IsNull(qtyCol) || row.IsNull(priceCol)) && !row.IsNull(totalCol)) return;

                double total = Math.Round(quantity * price, 2);

                // Rounding happens first, then the value is changed to the amount column's type
                // with nullable types unwrapped, for example 37.5 into a decimal column.
                var type = Nullable.GetUnderlyingType(columns[totalCol].DataType) ?? columns[totalCol].DataType;
                row[totalCol] = Convert.ChangeType(total, type, CultureInfo.InvariantCulture);

                // Đồng bộ luôn tiền thanh toán (ThanhTien) nếu cột này tồn tại và chưa có giá trị
                if (columns.Contains("ThanhTien") && !string.Equals(totalCol, "ThanhTien", StringComparison.OrdinalIgnoreCase))
                {
                    // The second amount column is filled only when it is null or 0, so a value
                    // read from the sheet is never overwritten; it is skipped when ThanhTien is
                    // itself the amount column.
                    if (row.IsNull("ThanhTien") || Convert.ToDouble(row["ThanhTien"]) == 0)
                    {
                        var thanhTienType = Nullable.GetUnderlyingType(columns["ThanhTien"].DataType) ?? columns["ThanhTien"].DataType;
                        row["ThanhTien"] = Convert.ChangeType(total, thanhTienType, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Saves a fresh mapping each time, so entries not in the current grids are dropped; skip
        /// rows are left out, and a repeated cell address or header text keeps the last target.
        /// </summary>
        private void SaveCurrentMappings()
        {
            string currentKey = GetMappingKey();
            // No mapping is stored when the key is null or empty.
            if (string.IsNullOrEmpty(currentKey)) return;

            var mapping = new RowImportMapping();
            mapping.PrimaryColumn = Convert.ToString(cboPrimaryColumn.SelectedValue);

            if (gridMaster.Table != null)
            {
                foreach (DataRow row in gridMaster.Table.Rows)
                {
                    string excelCell = Convert.ToString(row["ExcelCell"]);
                    string dbColumn = Convert.ToString(row["DbColumn"]);
                    if (!string.IsNullOrEmpty(excelCell) && !string.IsNullOrEmpty(dbColumn))
                        mapping.MasterMappings[excelCell] = dbColumn;
                }
            }

            if (gridDetail.Table != null)
            {
                foreach (DataRow row in gridDetail.Table.Rows)
                {
                    string sheetCol = Convert.ToString(row["SheetColumn"]);
                    string dbColumn = Convert.ToString(row["DbColumn"]);
                    if (!string.IsNullOrEmpty(sheetCol) && !string.IsNullOrEmpty(dbColumn))
                        mapping.DetailMappings[sheetCol] = dbColumn;
                }
            }

            ImportMappingStorage.Save(currentKey, mapping);
        }

        /// <summary>
        /// True when any detail mapping row targets the column, compared without case; the blank
        /// skip value never matches a real name.
        /// </summary>
        private bool HasDetailMapping(string targetColumn)
        {
            if (gridDetail.Table == null || !gridDetail.Table.Columns.Contains("DbColumn")) return false;
            return gridDetail.Table.AsEnumerable().Any(row => string.Equals(
                Convert.ToString(row["DbColumn"]), targetColumn, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Order: blank gives DBNull or ""; string columns take the text; typed values are returned
        /// as is, converted number to number, or read as an OLE date from a double; then text is
        /// parsed as a date or number; anything else goes through Convert.ChangeType.
        /// </summary>
        private static object ConvertCell(object rawValue, DataColumn column)
        {
            // The current-culture text is what the blank check and all text parsing below use.
            string text = Convert.ToString(rawValue, CultureInfo.CurrentCulture);
            if (string.IsNullOrWhiteSpace(text)) return column.AllowDBNull ? (object)DBNull.Value : "";
            var type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
            if (type == typeof(string)) return text;
            if (rawValue != null && rawValue != DBNull.Value && rawValue.GetType() != typeof(string))
            {
                if (type.IsAssignableFrom(rawValue.GetType())) return rawValue;
                if (IsNumericType(type) && IsNumericType(rawValue.GetType())) return Convert.ChangeType(rawValue, type, CultureInfo.InvariantCulture);
                // Excel stores dates as day serials, so a double landing in a DateTime column is
                // read with FromOADate, fraction included as the time of day.
                if (type == typeof(DateTime) && rawValue is double oaDate) return DateTime.FromOADate(oaDate);
            }
            if (type == typeof(DateTime))
            {
                DateTime date;
                // Current culture is tried before invariant, so an ambiguous text such as 03/04
                // follows the user's settings.
                if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date)) return date;
                if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return date;
            }
            if (IsNumericType(type))
            {
                decimal number;
                if (TryParseNumeric(text, out number))
                    return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
                // Numeric text that no rule can parse is reported, and BuildResults adds the row
                // and column to the message.
                throw new FormatException(string.Format("'{0}' không phải là số hợp lệ.", text));
            }
            // Other types, such as bool, and dates that failed both parses above, are converted
            // from the current-culture text.
            return Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Tries current, invariant, en-US and vi-VN cultures with any number style, then again
        /// with VNĐ, VND, đ and Đ removed, then with every dot dropped; culture order matters, as
        /// "250.000" gives 250 where dot is the decimal separator and 250000 under vi-VN.
        /// </summary>
        private static bool TryParseNumeric(string value, out decimal number)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                number = 0;
                return false;
            }
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out number)) return true;
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out number)) return true;
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out number)) return true;
            if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.GetCultureInfo("vi-VN"), out number)) return true;

            string normalized = value
                .Replace("VNĐ", "").Replace("VND", "")
                .Replace("đ", "").Replace("Đ", "")
                .Trim();

            if (decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.CurrentCulture, out number)) return true;
            if (decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.InvariantCulture, out number)) return true;
            if (decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.GetCultureInfo("en-US"), out number)) return true;
            if (decimal.TryParse(normalized, NumberStyles.Any, CultureInfo.GetCultureInfo("vi-VN"), out number)) return true;

            // The last rule reads dots as thousands separators only when no comma is present, for
            // example "1.234.567" becomes 1234567.
            if (normalized.Contains(".") && !normalized.Contains(","))
            {
                string viFormatted = normalized.Replace(".", "");
                if (decimal.TryParse(viFormatted, NumberStyles.Any, CultureInfo.InvariantCulture, out number)) return true;
            }

            number = 0;
            return false;
        }

        /// <summary>
        /// Only the built-in integer and floating types plus decimal count; callers unwrap nullable
        /// types before calling.
        /// </summary>
        private static bool IsNumericType(Type type)
        {
            return type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort)
                || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong)
                || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        /// <summary>
        /// The count uses N0, so 1234 detail rows show with the current culture's group separator.
        /// </summary>
        private void BindPreview()
        {
            gridMasterPreview.DataSource = MasterResult;
            gridDetailPreview.DataSource = DetailResult;
            gridMasterPreview.SetFormatGrid("");
            gridDetailPreview.SetFormatGrid("");
            lblPreview.Text = string.Format("{0:N0} dòng chi tiết", DetailResult.Rows.Count);
        }

        /// <summary>
        /// A missing OnDone counts as accepted, and OnSingleTableDone runs only if OnDone accepted;
        /// when both accept, every non-fixed TargetGrid row is re-evaluated on the variant column,
        /// each row's error ignored, before closing with OK.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            bool ok = OnDone == null || OnDone(MasterResult, DetailResult);
            if (ok && OnSingleTableDone != null) ok = OnSingleTableDone(DetailResult);
            if (ok)
            {
                if (TargetGrid != null && TargetGrid.Rows != null)
                {
                    string variantColumn = !string.IsNullOrEmpty(VariantColumnName) ? VariantColumnName : "MaBienThe";
                    for (int r = TargetGrid.Rows.Fixed; r < TargetGrid.Rows.Count; r++)
                    {
                        try { TargetGrid.EvalAll(TargetGrid.Rows[r], variantColumn); } catch { }
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Shows only the current page; step labels are bold blue when current, green when done and
        /// grey when ahead, and Back is off on the first and last steps.
        /// </summary>
        private void UpdateStep()
        {
            pageFile.Visible = currentStep == 1;
            pageMaster.Visible = currentStep == 2;
            pageDetail.Visible = currentStep == 3;
            pagePreview.Visible = currentStep == 4;

            var steps = new[] { lblStep1, lblStep2, lblStep3, lblStep4 };
            for (int i = 0; i < steps.Length; i++)
            {
                // A new Font is made on every step change because only the bold style differs
                // between labels.
                steps[i].Font = new System.Drawing.Font("Segoe UI", 9.75f, (currentStep == i + 1) ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
                steps[i].ForeColor = (currentStep == i + 1) ? System.Drawing.Color.FromArgb(26, 92, 246) : ((currentStep > i + 1) ? System.Drawing.Color.Green : System.Drawing.Color.Gray);
            }

            btnBack.Enabled = currentStep > 1 && currentStep < 4;
            btnNext.Visible = currentStep < 4;
            btnImport.Visible = currentStep == 4;
            btnCancel.Text = currentStep == 4 ? "Đóng" : "Hủy bỏ";
        }

        /// <summary>
        /// One non-blank cell found above the detail header; BuildResults converts its Value when a
        /// master row maps its address.
        /// </summary>
        private sealed class ExcelCell
        {
            public int Row;
            public int Column;
            public string Address;
            public string Value;
        }

        // Form Designer Variables
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlTopHeader;
        private System.Windows.Forms.Label lblStep1;
        private System.Windows.Forms.Label lblStep2;
        private System.Windows.Forms.Label lblStep3;
        private System.Windows.Forms.Label lblStep4;
        private System.Windows.Forms.Panel pnlBottomBar;
        private FontAwesome.Sharp.SecondaryButton btnBack;
        private FontAwesome.Sharp.NormalButton btnNext;
        private FontAwesome.Sharp.NormalButton btnImport;
        private FontAwesome.Sharp.SecondaryButton btnCancel;
        /// <summary>
        /// Holds the four page panels filling the same area; UpdateStep decides which one is
        /// visible.
        /// </summary>
        private System.Windows.Forms.Panel pnlMainContainer;
        private System.Windows.Forms.Panel pageFile;
        private System.Windows.Forms.Panel pageMaster;
        private System.Windows.Forms.Panel pageDetail;
        private System.Windows.Forms.Panel pagePreview;
        private System.Windows.Forms.GroupBox grpFileSelect;
        private System.Windows.Forms.GroupBox grpMasterMapping;
        private System.Windows.Forms.GroupBox grpDetailMapping;
        private System.Windows.Forms.TextBox txtFile;
        private PrineVo.SydaraFileUpload fileUpload;
        private System.Windows.Forms.ComboBox cboSheet;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblDetected;
        private System.Windows.Forms.Label lblMasterHelp;
        private System.Windows.Forms.Label lblDetailHelp;
        private System.Windows.Forms.Panel pnlDetailOptions;
        private System.Windows.Forms.Label lblPrimaryColumn;
        private System.Windows.Forms.ComboBox cboPrimaryColumn;
        private PrineVo.FlatGrid gridMaster;
        private PrineVo.FlatGrid gridDetail;
        private PrineVo.FlatGrid gridMasterPreview;
        private PrineVo.FlatGrid gridDetailPreview;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.SplitContainer splitPreview;

        /// <summary>
        /// Disposes the designer container's components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the header with four step labels, the bottom bar with its buttons and the main
        /// container with four pages, and wires the Click, FileSelected and Load handlers; Next and
        /// Import share one location, and UpdateStep shows one of them at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DorvoTixStepper));

            this.pnlTopHeader = new System.Windows.Forms.Panel();
            this.lblStep1 = new System.Windows.Forms.Label();
            this.lblStep2 = new System.Windows.Forms.Label();
            this.lblStep3 = new System.Windows.Forms.Label();
            this.lblStep4 = new System.Windows.Forms.Label();
            this.pnlBottomBar = new System.Windows.Forms.Panel();
            this.btnCancel = new FontAwesome.Sharp.SecondaryButton();
            this.btnBack = new FontAwesome.Sharp.SecondaryButton();
            this.btnNext = new FontAwesome.Sharp.NormalButton();
            this.btnImport = new FontAwesome.Sharp.NormalButton();
            this.pnlMainContainer = new System.Windows.Forms.Panel();
            this.pagePreview = new System.Windows.Forms.Panel();
            this.splitPreview = new System.Windows.Forms.SplitContainer();
            this.gridMasterPreview = new PrineVo.FlatGrid();
            this.gridDetailPreview = new PrineVo.FlatGrid();
            this.lblPreview = new System.Windows.Forms.Label();
            this.pageDetail = new System.Windows.Forms.Panel();
            this.grpDetailMapping = new System.Windows.Forms.GroupBox();
            this.gridDetail = new PrineVo.FlatGrid();
            this.pnlDetailOptions = new System.Windows.Forms.Panel();
            this.lblDetailHelp = new System.Windows.Forms.Label();
            this.lblPrimaryColumn = new System.Windows.Forms.Label();
            this.cboPrimaryColumn = new System.Windows.Forms.ComboBox();
            this.pageMaster = new System.Windows.Forms.Panel();
            this.grpMasterMapping = new System.Windows.Forms.GroupBox();
            this.gridMaster = new PrineVo.FlatGrid();
            this.lblMasterHelp = new System.Windows.Forms.Label();
            this.pageFile = new System.Windows.Forms.Panel();
            this.grpFileSelect = new System.Windows.Forms.GroupBox();
            this.fileUpload = new PrineVo.SydaraFileUpload();
            this.lblSheet = new System.Windows.Forms.Label();
            this.cboSheet = new System.Windows.Forms.ComboBox();
            this.lblDetected = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();

            this.pnlTopHeader.SuspendLayout();
            this.pnlBottomBar.SuspendLayout();
            this.pnlMainContainer.SuspendLayout();
            this.pagePreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitPreview)).BeginInit();
            this.splitPreview.Panel1.SuspendLayout();
            this.splitPreview.Panel2.SuspendLayout();
            this.splitPreview.SuspendLayout();
            this.pageDetail.SuspendLayout();
            this.grpDetailMapping.SuspendLayout();
            this.pnlDetailOptions.SuspendLayout();
            this.pageMaster.SuspendLayout();
            this.grpMasterMapping.SuspendLayout();
            this.pageFile.SuspendLayout();
            this.grpFileSelect.SuspendLayout();
            this.SuspendLayout();

            // pnlTopHeader
            this.pnlTopHeader.BackColor = System.Drawing.Color.FromArgb(240, 244, 248);
            this.pnlTopHeader.Controls.Add(this.lblStep1);
            this.pnlTopHeader.Controls.Add(this.lblStep2);
            this.pnlTopHeader.Controls.Add(this.lblStep3);
            this.pnlTopHeader.Controls.Add(this.lblStep4);
            this.pnlTopHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopHeader.Location = new System.Drawing.Point(10, 50);
            this.pnlTopHeader.Name = "pnlTopHeader";
            this.pnlTopHeader.Size = new System.Drawing.Size(964, 55);
            this.pnlTopHeader.TabIndex = 1506;

            this.lblStep1.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep1.ForeColor = System.Drawing.Color.Gray;
            this.lblStep1.Location = new System.Drawing.Point(20, 15);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new System.Drawing.Size(210, 25);
            this.lblStep1.TabIndex = 0;
            this.lblStep1.Text = "❶ Chọn Excel";
            this.lblStep1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblStep2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep2.ForeColor = System.Drawing.Color.Gray;
            this.lblStep2.Location = new System.Drawing.Point(250, 15);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new System.Drawing.Size(210, 25);
            this.lblStep2.TabIndex = 1;
            this.lblStep2.Text = "❷ Ánh xạ master";
            this.lblStep2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblStep3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep3.ForeColor = System.Drawing.Color.Gray;
            this.lblStep3.Location = new System.Drawing.Point(480, 15);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new System.Drawing.Size(210, 25);
            this.lblStep3.TabIndex = 2;
            this.lblStep3.Text = "❸ Ánh xạ chi tiết";
            this.lblStep3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            this.lblStep4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep4.ForeColor = System.Drawing.Color.Gray;
            this.lblStep4.Location = new System.Drawing.Point(710, 15);
            this.lblStep4.Name = "lblStep4";
            this.lblStep4.Size = new System.Drawing.Size(210, 25);
            this.lblStep4.TabIndex = 3;
            this.lblStep4.Text = "❹ Xem trước";
            this.lblStep4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // pnlBottomBar
            this.pnlBottomBar.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            this.pnlBottomBar.Controls.Add(this.btnCancel);
            this.pnlBottomBar.Controls.Add(this.btnBack);
            this.pnlBottomBar.Controls.Add(this.btnNext);
            this.pnlBottomBar.Controls.Add(this.btnImport);
            this.pnlBottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottomBar.Location = new System.Drawing.Point(10, 555);
            this.pnlBottomBar.Name = "pnlBottomBar";
            this.pnlBottomBar.Size = new System.Drawing.Size(964, 55);
            this.pnlBottomBar.TabIndex = 1505;

            // btnCancel
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.BorderRadius = 5;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnCancel.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnCancel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCancel.IconSize = 22;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnCancel.Location = new System.Drawing.Point(20, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new System.Windows.Forms.Padding(1);
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Hủy bỏ";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseThemeColor = true;
            this.btnCancel.UseVisualStyleBackColor = false;

            // btnBack
            this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBack.BackColor = System.Drawing.Color.White;
            this.btnBack.BorderRadius = 5;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnBack.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnBack.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnBack.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBack.IconSize = 22;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBack.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnBack.Location = new System.Drawing.Point(720, 12);
            this.btnBack.Name = "btnBack";
            this.btnBack.Padding = new System.Windows.Forms.Padding(1);
            this.btnBack.Size = new System.Drawing.Size(100, 32);
            this.btnBack.TabIndex = 1;
            this.btnBack.Text = "< Quay lại";
            this.btnBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnBack.UseThemeColor = true;
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);

            // btnNext
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.BackColor = System.Drawing.Color.White;
            this.btnNext.BorderRadius = 5;
            this.btnNext.BorderSize = 1;
            this.btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNext.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNext.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnNext.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnNext.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnNext.IconSize = 22;
            this.btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNext.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnNext.Location = new System.Drawing.Point(830, 12);
            this.btnNext.Name = "btnNext";
            this.btnNext.Padding = new System.Windows.Forms.Padding(1);
            this.btnNext.Size = new System.Drawing.Size(115, 32);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Tiếp tục >";
            this.btnNext.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnNext.UseThemeColor = true;
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);

            // btnImport
            this.btnImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnImport.BackColor = System.Drawing.Color.White;
            this.btnImport.BorderRadius = 5;
            this.btnImport.BorderSize = 1;
            this.btnImport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImport.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImport.IconSize = 22;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.Kind = FontAwesome.Sharp.ButtonKind.None;
            this.btnImport.Location = new System.Drawing.Point(830, 12);
            this.btnImport.Name = "btnImport";
            this.btnImport.Padding = new System.Windows.Forms.Padding(1);
            this.btnImport.Size = new System.Drawing.Size(115, 32);
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import dữ liệu";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImport.UseThemeColor = true;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);

            // pnlMainContainer
            this.pnlMainContainer.Controls.Add(this.pagePreview);
            this.pnlMainContainer.Controls.Add(this.pageDetail);
            this.pnlMainContainer.Controls.Add(this.pageMaster);
            this.pnlMainContainer.Controls.Add(this.pageFile);
            this.pnlMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainContainer.Location = new System.Drawing.Point(10, 105);
            this.pnlMainContainer.Name = "pnlMainContainer";
            this.pnlMainContainer.Padding = new System.Windows.Forms.Padding(15);
            this.pnlMainContainer.Size = new System.Drawing.Size(964, 450);
            this.pnlMainContainer.TabIndex = 1504;

            // pagePreview
            this.pagePreview.Controls.Add(this.splitPreview);
            this.pagePreview.Controls.Add(this.lblPreview);
            this.pagePreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pagePreview.Location = new System.Drawing.Point(15, 15);
            this.pagePreview.Name = "pagePreview";
            this.pagePreview.Size = new System.Drawing.Size(934, 420);
            this.pagePreview.TabIndex = 0;

            // splitPreview
            this.splitPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitPreview.Location = new System.Drawing.Point(0, 34);
            this.splitPreview.Name = "splitPreview";
            this.splitPreview.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitPreview.Panel1.Controls.Add(this.gridMasterPreview);
            this.splitPreview.Panel2.Controls.Add(this.gridDetailPreview);
            this.splitPreview.Size = new System.Drawing.Size(934, 386);
            this.splitPreview.SplitterDistance = 274;
            this.splitPreview.TabIndex = 0;

            // gridMasterPreview
            this.gridMasterPreview.aaColNotNull = "";
            this.gridMasterPreview.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gridMasterPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMasterPreview.ExtendLastCol = true;
            this.gridMasterPreview.Location = new System.Drawing.Point(0, 0);
            this.gridMasterPreview.Name = "gridMasterPreview";
            this.gridMasterPreview.Size = new System.Drawing.Size(934, 274);
            this.gridMasterPreview.TabIndex = 0;

            // gridDetailPreview
            this.gridDetailPreview.aaColNotNull = "";
            this.gridDetailPreview.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gridDetailPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDetailPreview.ExtendLastCol = true;
            this.gridDetailPreview.Location = new System.Drawing.Point(0, 0);
            this.gridDetailPreview.Name = "gridDetailPreview";
            this.gridDetailPreview.Size = new System.Drawing.Size(934, 108);
            this.gridDetailPreview.TabIndex = 0;

            // lblPreview
            this.lblPreview.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblPreview.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPreview.Location = new System.Drawing.Point(0, 0);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Padding = new System.Windows.Forms.Padding(4, 8, 0, 0);
            this.lblPreview.Size = new System.Drawing.Size(934, 34);
            this.lblPreview.TabIndex = 1;

            // pageDetail
            this.pageDetail.Controls.Add(this.grpDetailMapping);
            this.pageDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageDetail.Location = new System.Drawing.Point(15, 15);
            this.pageDetail.Name = "pageDetail";
            this.pageDetail.Size = new System.Drawing.Size(934, 420);
            this.pageDetail.TabIndex = 1;

            // grpDetailMapping
            this.grpDetailMapping.Controls.Add(this.gridDetail);
            this.grpDetailMapping.Controls.Add(this.pnlDetailOptions);
            this.grpDetailMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDetailMapping.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpDetailMapping.Location = new System.Drawing.Point(0, 0);
            this.grpDetailMapping.Name = "grpDetailMapping";
            this.grpDetailMapping.Padding = new System.Windows.Forms.Padding(12, 44, 12, 12);
            this.grpDetailMapping.Size = new System.Drawing.Size(934, 420);
            this.grpDetailMapping.TabIndex = 0;
            this.grpDetailMapping.TabStop = false;
            this.grpDetailMapping.Text = "3. Ánh xạ bảng chi tiết bắt đầu tại cột [STT]";

            // gridDetail
            this.gridDetail.aaColNotNull = "";
            this.gridDetail.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gridDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDetail.ExtendLastCol = true;
            this.gridDetail.Location = new System.Drawing.Point(12, 114);
            this.gridDetail.Name = "gridDetail";
            this.gridDetail.Size = new System.Drawing.Size(910, 294);
            this.gridDetail.TabIndex = 0;

            // pnlDetailOptions
            this.pnlDetailOptions.Controls.Add(this.lblDetailHelp);
            this.pnlDetailOptions.Controls.Add(this.lblPrimaryColumn);
            this.pnlDetailOptions.Controls.Add(this.cboPrimaryColumn);
            this.pnlDetailOptions.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDetailOptions.Location = new System.Drawing.Point(12, 62);
            this.pnlDetailOptions.Name = "pnlDetailOptions";
            this.pnlDetailOptions.Size = new System.Drawing.Size(910, 52);
            this.pnlDetailOptions.TabIndex = 1;

            this.lblDetailHelp.AutoSize = true;
            this.lblDetailHelp.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.lblDetailHelp.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lblDetailHelp.Location = new System.Drawing.Point(0, 5);
            this.lblDetailHelp.Name = "lblDetailHelp";
            this.lblDetailHelp.Size = new System.Drawing.Size(246, 17);
            this.lblDetailHelp.TabIndex = 0;
            this.lblDetailHelp.Text = "Chọn cột dữ liệu đích cho từng cột Excel.";

            this.lblPrimaryColumn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblPrimaryColumn.AutoSize = true;
            this.lblPrimaryColumn.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.lblPrimaryColumn.Location = new System.Drawing.Point(1140, 5);
            this.lblPrimaryColumn.Name = "lblPrimaryColumn";
            this.lblPrimaryColumn.Size = new System.Drawing.Size(127, 17);
            this.lblPrimaryColumn.TabIndex = 1;
            this.lblPrimaryColumn.Text = "Cột nhận diện dòng:";

            this.cboPrimaryColumn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboPrimaryColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrimaryColumn.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.cboPrimaryColumn.Location = new System.Drawing.Point(1280, 1);
            this.cboPrimaryColumn.Name = "cboPrimaryColumn";
            this.cboPrimaryColumn.Size = new System.Drawing.Size(260, 23);
            this.cboPrimaryColumn.TabIndex = 2;

            // pageMaster
            this.pageMaster.Controls.Add(this.grpMasterMapping);
            this.pageMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageMaster.Location = new System.Drawing.Point(15, 15);
            this.pageMaster.Name = "pageMaster";
            this.pageMaster.Size = new System.Drawing.Size(934, 420);
            this.pageMaster.TabIndex = 2;

            // grpMasterMapping
            this.grpMasterMapping.Controls.Add(this.gridMaster);
            this.grpMasterMapping.Controls.Add(this.lblMasterHelp);
            this.grpMasterMapping.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpMasterMapping.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpMasterMapping.Location = new System.Drawing.Point(0, 0);
            this.grpMasterMapping.Name = "grpMasterMapping";
            this.grpMasterMapping.Padding = new System.Windows.Forms.Padding(12, 44, 12, 12);
            this.grpMasterMapping.Size = new System.Drawing.Size(934, 420);
            this.grpMasterMapping.TabIndex = 0;
            this.grpMasterMapping.TabStop = false;
            this.grpMasterMapping.Text = "2. Ánh xạ các ô phía trên bảng vào thông tin chung";

            // gridMaster
            this.gridMaster.aaColNotNull = "";
            this.gridMaster.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gridMaster.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMaster.ExtendLastCol = true;
            this.gridMaster.Location = new System.Drawing.Point(12, 94);
            this.gridMaster.Name = "gridMaster";
            this.gridMaster.Size = new System.Drawing.Size(910, 314);
            this.gridMaster.TabIndex = 0;

            // lblMasterHelp
            this.lblMasterHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMasterHelp.Font = new System.Drawing.Font("Segoe UI", 9.25F);
            this.lblMasterHelp.ForeColor = System.Drawing.Color.FromArgb(90, 90, 90);
            this.lblMasterHelp.Location = new System.Drawing.Point(12, 62);
            this.lblMasterHelp.Name = "lblMasterHelp";
            this.lblMasterHelp.Size = new System.Drawing.Size(910, 32);
            this.lblMasterHelp.TabIndex = 1;
            this.lblMasterHelp.Text = "Chọn cột master tương ứng cho từng ô Excel. Các cột không chọn sẽ giữ nguyên dữ liệu hiện tại.";

            // pageFile
            this.pageFile.Controls.Add(this.grpFileSelect);
            this.pageFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageFile.Location = new System.Drawing.Point(15, 15);
            this.pageFile.Name = "pageFile";
            this.pageFile.Size = new System.Drawing.Size(934, 420);
            this.pageFile.TabIndex = 3;

            // grpFileSelect
            this.grpFileSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFileSelect.Controls.Add(this.fileUpload);
            this.grpFileSelect.Controls.Add(this.lblSheet);
            this.grpFileSelect.Controls.Add(this.cboSheet);
            this.grpFileSelect.Controls.Add(this.lblDetected);
            this.grpFileSelect.Controls.Add(this.txtFile);
            this.grpFileSelect.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpFileSelect.Location = new System.Drawing.Point(15, 15);
            this.grpFileSelect.Name = "grpFileSelect";
            this.grpFileSelect.Size = new System.Drawing.Size(1658, 770);
            this.grpFileSelect.TabIndex = 0;
            this.grpFileSelect.TabStop = false;
            this.grpFileSelect.Text = "1. Chọn file Excel và cấu hình Sheet";

            // fileUpload
            this.fileUpload.AllowDrop = true;
            this.fileUpload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileUpload.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            this.fileUpload.Location = new System.Drawing.Point(30, 40);
            this.fileUpload.MinimumSize = new System.Drawing.Size(360, 86);
            this.fileUpload.Name = "fileUpload";
            this.fileUpload.Padding = new System.Windows.Forms.Padding(16);
            this.fileUpload.Size = new System.Drawing.Size(877, 96);
            this.fileUpload.TabIndex = 0;
            this.fileUpload.FileSelected += new System.EventHandler(this.fileUpload_FileSelected);

            // lblSheet
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblSheet.Location = new System.Drawing.Point(30, 160);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(77, 17);
            this.lblSheet.TabIndex = 1;
            this.lblSheet.Text = "Chọn Sheet:";

            // cboSheet
            this.cboSheet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSheet.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.cboSheet.Location = new System.Drawing.Point(130, 156);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(350, 25);
            this.cboSheet.TabIndex = 2;

            // lblDetected
            this.lblDetected.AutoSize = true;
            this.lblDetected.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDetected.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.lblDetected.Location = new System.Drawing.Point(30, 205);
            this.lblDetected.Name = "lblDetected";
            this.lblDetected.Size = new System.Drawing.Size(0, 17);
            this.lblDetected.TabIndex = 3;

            // txtFile
            this.txtFile.Location = new System.Drawing.Point(0, 0);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(1, 25);
            this.txtFile.TabIndex = 4;
            this.txtFile.Visible = false;

            // DorvoTixStepper
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 620);
            this.Controls.Add(this.pnlMainContainer);
            this.Controls.Add(this.pnlBottomBar);
            this.Controls.Add(this.pnlTopHeader);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "DorvoTixStepper";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Nhập dữ liệu Excel";
            this.Load += new System.EventHandler(this.DorvoTixStepper_Load);
            this.Controls.SetChildIndex(this.pnlTopHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottomBar, 0);
            this.Controls.SetChildIndex(this.pnlMainContainer, 0);
            this.Controls.SetChildIndex(this.flpButtons, 0);

            this.pnlTopHeader.ResumeLayout(false);
            this.pnlBottomBar.ResumeLayout(false);
            this.pnlMainContainer.ResumeLayout(false);
            this.pagePreview.ResumeLayout(false);
            this.splitPreview.Panel1.ResumeLayout(false);
            this.splitPreview.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitPreview)).EndInit();
            this.splitPreview.ResumeLayout(false);
            this.pageDetail.ResumeLayout(false);
            this.grpDetailMapping.ResumeLayout(false);
            this.pnlDetailOptions.ResumeLayout(false);
            this.pnlDetailOptions.PerformLayout();
            this.pageMaster.ResumeLayout(false);
            this.grpMasterMapping.ResumeLayout(false);
            this.pageFile.ResumeLayout(false);
            this.grpFileSelect.ResumeLayout(false);
            this.grpFileSelect.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
