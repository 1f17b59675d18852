/*
 * Imports rows from an Excel sheet into a copy of a parent grid's table, with the user choosing
 * which table column each Excel header feeds. Picking a file fills the sheet list, and picking a
 * sheet or header row reads the header texts, builds one mapping-grid column per header and
 * restores any mapping saved in a local LiteDB store for that file and sheet. The load button
 * reads the data rows through that mapping into the preview grid g and runs each row through the
 * import template. The save button hands the resulting table to OnDone. The shared columnMapping
 * dictionary carries the user's choices between these steps.
 */
using TalriRo;
using PrineVo.ImportExport;
using LiteDB;
using C1.Win.C1FlexGrid;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static TalriRo.CoreCols;
using ValvaTix;
using static PrineVo.Views;
using OfficeOpenXml;
using PrineVo;


namespace TalriRo.Forms
{
    public partial class SydaraFormImport : SydaraForm
    {
        /// <summary>
        /// Name of a template file; when it is set, Load clones it and opens the copy, and the
        /// hidden template button opens a fresh copy.
        /// </summary>
        public string TemplateName;
        /// <summary>
        /// Grid the import was opened from; it limits the choices in the mapping combo lists and
        /// supplies the captions used for auto-mapping.
        /// </summary>
        private AdaGrid parentGrid;
        /// <summary>
        /// Table whose schema (not its rows) is cloned for the preview grid and for the table the
        /// rows are read into.
        /// </summary>
        private DataTable parentTable;

        /// <summary>
        /// Column used by SelectRow to match an imported row to an existing one; the table
        /// constructor replaces this default.
        /// </summary>
        public string PrimaryColumn { get; set; } = "MaBienThe";
        // Column texts from grid
        Dictionary<string, string> DicColumnTexts = new Dictionary<string, string>();

        // Excel column mapping
        List<string> excelColumns = new List<string>();
        /// <summary>
        /// Maps each Excel header text to its chosen table column, where an empty value means the
        /// user picked "(Không chọn)". Headers with the same text share one key, so the last such
        /// column's choice wins.
        /// </summary>
        Dictionary<string, string> columnMapping = new Dictionary<string, string>(); // excelCol -> dbCol

        /// <summary>
        /// Designer-only constructor: no parent grid, table or template is set, so SetupMappingGrid
        /// returns at once and the load path would have no Template to prepare.
        /// </summary>
        public SydaraFormImport()
        {
            InitializeComponent();
           // Gives FindRow a default that looks rows up by PrimaryColumn.
           _findRow = SelectRow;
        }
        /// <summary>
        /// When this event has a subscriber, the load button passes the opened reader to it and
        /// closes the form, bypassing the mapping and template steps entirely.
        /// </summary>
        public event ReadXlsxEventHandler OnReader;
        public delegate void ReadXlsxEventHandler(XlsxReader reader);
        /// <summary>
        /// Import logic for each row; the table constructor puts in DefaultImportEntityTemplate
        /// when none is given.
        /// </summary>
        public ImportEntityTemplate Template { get; set; }

        // Config จาก grid ที่เรียก (FindRow, OnDone)
        private Func<DataTable, DataRow, DataRow> _findRow;
        public Func<DataTable, DataRow, DataRow> FindRow
        {
            get => _findRow;
            set { _findRow = value; }
        }

        /// <summary>
        /// Receives the preview table when the save button is pressed; its bool result is not read
        /// by this form.
        /// </summary>
        public Func<DataTable, bool> OnDone { get; set; }

        /// <summary>
        /// Dòng chứa tiêu đề cột Excel (1-based). Mặc định 2.
        /// </summary>
        private int HeaderRow => (int)nudHeaderRow.Value;

        /// <summary>
        /// Name handed to LocalDbs.GetDatabase for the store of saved mappings, one document per
        /// file and sheet.
        /// </summary>
        private const string ImportMappingDbName = "sys_import_mapping";

        /// <summary>
        /// Builds the key for saved mappings, or null when there is no existing file or no sheet,
        /// so callers skip the store. For the first sheet of C:\data\a.xlsx the key is
        /// "C:\data\a.xlsx|0". The sheet part is the combo index, not the sheet name.
        /// </summary>
        private string GetMappingKey()
        {
            if (string.IsNullOrEmpty(txtDuongDan.Text) || !File.Exists(txtDuongDan.Text)) return null;
            if (cboSheet.IsEmpty) return null;
            try
            {
                // GetFullPath turns a relative path into an absolute one so the same file gives
                // the same key; it can throw on an invalid path, which the catch turns into null.
                string fullPath = Path.GetFullPath(txtDuongDan.Text);
                string sheet = cboSheet.SelectedIndex >= 0 ? cboSheet.SelectedIndex.ToString() : "";
                return fullPath + "|" + sheet;
            }
            catch { return null; }
        }

        /// <summary>
        /// Overlays a saved mapping onto the mapping grid built by SetupMappingGrid, so it must run
        /// after that grid's columns exist. Only headers present both in the grid and in the saved
        /// document change; others keep their auto-mapped value.
        /// </summary>
        private void LoadSavedMapping()
        {
            string key = GetMappingKey();
            if (string.IsNullOrEmpty(key)) return;
            try
            {
                var db = PrineVo.LocalDbs.GetDatabase(ImportMappingDbName);
                var doc = db.GetCollection<ImportColumnMappingDoc>().FindById(key);
                if (doc?.Mapping == null || doc.Mapping.Count == 0) return;
                // Cols.Fixed is 0 by now, so the STT column is visited too; its name finds no
                // entry in the saved mapping and it is skipped.
                for (int i = gMapping.Cols.Fixed; i < gMapping.Cols.Count; i++)
                {
                    var col = gMapping.Cols[i];
                    string excelJsonKey = col.Name;
                    if (string.IsNullOrEmpty(excelJsonKey) || !doc.Mapping.TryGetValue(excelJsonKey, out string savedDb)) continue;
                    columnMapping[excelJsonKey] = savedDb ?? "";
                    // A saved empty choice is shown as "(Không chọn)", matching how
                    // GMapping_AfterEdit turns that text back into an empty string.
                    gMapping[1, i] = string.IsNullOrEmpty(savedDb) ? "(Không chọn)" : savedDb;
                }
            }
            catch (Exception ex) { log.Debug("LoadSavedMapping: {0}", ex.Message); }
        }

        /// <summary>
        /// Writes the whole current mapping under the file and sheet key; nothing is written when
        /// there is no key or no entry. Errors are only logged at debug level.
        /// </summary>
        private void SaveMapping()
        {
            string key = GetMappingKey();
            if (string.IsNullOrEmpty(key) || columnMapping == null || columnMapping.Count == 0) return;
            try
            {
                var db = PrineVo.LocalDbs.GetDatabase(ImportMappingDbName);
                // A copy of the dictionary is stored so later edits to columnMapping do not alter
                // the document object.
                var doc = new ImportColumnMappingDoc
                {
                    Id = key,
                    Mapping = new Dictionary<string, string>(columnMapping)
                };
                // Upsert inserts a new document or replaces the one with the same Id, so each file
                // and sheet keeps only its latest mapping.
                db.GetCollection<ImportColumnMappingDoc>().Upsert(doc);
            }
            catch (Exception ex) { log.Debug("SaveMapping: {0}", ex.Message); }
        }
        /// <summary>
        /// Finds the row in dtItem whose PrimaryColumn equals the source row's value. With
        /// PrimaryColumn "MaBienThe" and value O'Brien the filter is MaBienThe='O''Brien': single
        /// quotes are doubled for DataTable filter syntax, and a null value becomes ''.
        /// </summary>
        private DataRow SelectRow(DataTable dtItem, DataRow srcRow)
        {
            return PrineVo.DataUtil.SelectOne(dtItem, PrimaryColumn + "='" + (CoreCols.GetString(PrimaryColumn, srcRow) ?? "").Replace("'", "''") + "'");
        }
        /// <summary>
        /// Main constructor: records the parent grid and table and picks PrimaryColumn from the
        /// grid's aaColNotNull, or else from the first column of the table.
        /// </summary>
        public SydaraFormImport(AdaGrid g, DataTable table, ImportEntityTemplate template = null)
        {
            InitializeComponent();
            base.btnF4Visible = false;
            parentGrid = g;
            Template = template ??  new DefaultImportEntityTemplate();
            parentTable = table;
            if (string.IsNullOrEmpty(g.aaColNotNull))
            {
                PrimaryColumn = table.Columns[0].ColumnName;
            }
            else
            {
                PrimaryColumn = g.aaColNotNull;
            }
        }

        /// <summary>
        /// A new header row changes which cells are header texts, so the header list and the
        /// mapping grid are rebuilt; the designer sets the minimum row to 1.
        /// </summary>
        private void NudHeaderRow_ValueChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtDuongDan.Text) && File.Exists(txtDuongDan.Text) && !cboSheet.IsEmpty)
            {
                LoadExcelColumns();
                SetupMappingGrid();
            }
        }

        /// <summary>
        /// Initializes the mapping grid using TwoHeaderRow approach:
        /// Row 0: Excel column names (header)
        /// Row 1: Combobox with DB column list
        /// </summary>
        private void SetupMappingGrid()
        {
            // Without a parent schema there is nothing to offer in the combo lists, so the grid is
            // left as it was.
            if (parentTable == null || parentTable.Columns.Count == 0) return;
            if (excelColumns == null || excelColumns.Count == 0)
            {
                // Don't clear columnMapping — user may have unsaved mapping from previous sheet
                return;
            }

            // Apply texts from Template
            var texts = Template?.LoadColumnTexts();
            // Template texts are copied over the caption-to-name pairs added in Load, so on a
            // shared key the template's target column wins.
            if (texts != null)
            {
                foreach (var k in texts.Keys)
                {
                    DicColumnTexts[k] = texts[k];
                }
            }

            // Build combo list from parentTable (DB column names)
            gMapping.Cols.Count = 1; // Keep only STT column

            // Keep only columns shown in the parent grid
            var availableDbColumns = new List<string>();
            // Only table columns that the parent grid also has are offered; with no parent grid
            // every table column is offered.
            foreach (DataColumn dtCol in parentTable.Columns)
            {
                string colName = dtCol.ColumnName;
                if (parentGrid != null && !parentGrid.Cols.Contains(colName)) continue;
                availableDbColumns.Add(colName);
            }

            // Ánh xạ theo đúng thứ tự cột Excel — không tự động gán/sắp xếp lại
            columnMapping.Clear(); // rebuild từ đầu cho sheet mới

            // One mapping column per Excel header, in sheet order: its name and caption are the
            // header text, and row 1 holds the chosen table column.
            foreach (string excelCol in excelColumns)
            {
                Column column = gMapping.Cols.Add();
                column.Name = excelCol;
                column.Caption = excelCol;
                column.Width = 120;
                column.DataType = typeof(string);

                // The same list is put on every column; "(Không chọn)" comes first as the way to
                // leave a header unmapped.
                string comboList = "(Không chọn)|" + string.Join("|", availableDbColumns);
                column.ComboList = comboList;

                // Auto mapping directly trực tiếp nếu vừa đúng y tên hoặc match caption
                string autoMapped = AutoMapColumn(excelCol);
                // Row 1 and the dictionary get the same value so the grid and columnMapping agree
                // before LoadSavedMapping overlays saved choices.
                gMapping[1, column.Index] = autoMapped;
                columnMapping[excelCol] = autoMapped;
            }

            // Setting Fixed to 0 makes the STT column selectable like the others;
            // GMapping_AfterEdit skips edits in column 0 itself.
            gMapping.Cols.Fixed = 0; // Don't fix columns — this is a data grid
            gMapping.SetFormatGrid("", 0);

            // Khôi phục mapping đã lưu nếu có (file + sheet giống lần trước)
            LoadSavedMapping();

            // SetupMappingGrid runs on every sheet, file or header-row change; removing the
            // handler before adding it keeps one AfterEdit subscription, so each edit is saved
            // once.
            gMapping.AfterEdit -= GMapping_AfterEdit;
            gMapping.AfterEdit += GMapping_AfterEdit;
        }

        /// <summary>
        /// Only edits in the mapping row and outside the STT column update columnMapping; each such
        /// edit is saved to the store at once.
        /// </summary>
        private void GMapping_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row == 1 && e.Col > 0) // Row 1 = mapping row
            {
                string excelCol = gMapping.Cols[e.Col].Name;
                string dbCol = gMapping[e.Row, e.Col]?.ToString() ?? "";
                if (dbCol == "(Không chọn)") dbCol = "";
                columnMapping[excelCol] = dbCol;
                SaveMapping();
            }
        }

        /// <summary>
        /// Falls back to the column name when the parent grid has no column of that name, so the
        /// caption check in AutoMapColumn still has text to compare.
        /// </summary>
        private string GetColumnCaption(string colName)
        {
            if (parentGrid != null && parentGrid.Cols.Contains(colName))
            {
                return parentGrid.Cols[colName].Caption;
            }
            return colName;
        }

        /// <summary>
        /// Auto-maps an Excel column to a DB column by:
        /// 1. Exact match to column name
        /// 2. Match via template text (cột hiển thị)
        /// 3. Match via grid caption
        /// </summary>
        private string AutoMapColumn(string excelColName)
        {
            // Check direct match
            if (parentTable != null && parentTable.Columns.Contains(excelColName))
            {
                // The header text is returned as it stands. A header such as "Ten hang" with no
                // matching name falls to the template text lookup, then to the case-insensitive
                // loop.
                return excelColName;
            }

            // Check template text mapping (cột nào được hiển thị)
            if (DicColumnTexts.TryGetValue(excelColName, out string mapped) && !string.IsNullOrEmpty(mapped))
            {
                return mapped;
            }

            // Check grid caption match
            if (parentTable != null)
            {
                // Compares names and captions ignoring case, returning the first table column that
                // matches. A header "DONGIA" with a column named "DonGia" maps at the name check
                // before its caption is tried.
                foreach (DataColumn dtCol in parentTable.Columns)
                {
                    string colName = dtCol.ColumnName;

                    if (colName.Equals(excelColName, StringComparison.OrdinalIgnoreCase))
                        return colName;

                    string caption = GetColumnCaption(colName);
                    if (caption.Equals(excelColName, StringComparison.OrdinalIgnoreCase))
                        return colName;
                }
            }

            // An empty result is shown in the grid as the "(Không chọn)" choice.
            return ""; // "(Không chọn)"
        }

        /// <summary>
        /// Fills excelColumns with the trimmed, non-blank texts of the header row in column order.
        /// The list is cleared first, so when there is no file, no sheet or a read error, it stays
        /// empty and SetupMappingGrid leaves the mapping grid as it was.
        /// </summary>
        private void LoadExcelColumns()
        {
            excelColumns.Clear();

            if (string.IsNullOrEmpty(txtDuongDan.Text) || !File.Exists(txtDuongDan.Text))
                return;
            if (cboSheet.IsEmpty) return;

            try
            {
                using (var reader = new XlsxReader(txtDuongDan.Text))
                {
                    // The reader's sheet number is the combo index plus one.
                    var sheet = reader.SheetReader(cboSheet.SelectedIndex + 1);

                    // Read column names from header row (HeaderRow)
                    var worksheet = sheet.Worksheet;
                    int headerRow = HeaderRow;
                    // Dimension is null on an empty sheet; both ends then default to column 1.
                    int firstCol = worksheet.Dimension?.Start.Column ?? 1;
                    int lastCol = worksheet.Dimension?.End.Column ?? 1;

                    foreach (var cell in worksheet.Cells[headerRow, firstCol, headerRow, lastCol])
                    {
                        if (!string.IsNullOrWhiteSpace(cell.Text))
                        {
                            excelColumns.Add(cell.Text.Trim());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed read is only logged; the caller still calls SetupMappingGrid with
                // whatever headers were read.
                log.Error("LoadExcelColumns: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reads Excel with HeaderRow as header. Maps Excel columns to DB columns via mapping.
        /// </summary>
        private DataTable ReadExcelWithHeaderRow(XlsxSheetReader sheet, DataTable tbl, Dictionary<string, string> excelToDbMapping, int skip = 0, int take = 0)
        {
            // Adds a table column for every mapped header and copies each non-empty data cell's
            // text into it. skip and take select a slice of data rows; both are 0 at the only call
            // here, which reads every row.
            var worksheet = sheet.Worksheet;
            int headerRow = HeaderRow;
            int firstCol = worksheet.Dimension?.Start.Column ?? 1;
            int lastCol = worksheet.Dimension?.End.Column ?? 1;

            // Read header row → Excel column names
            var excelCols = new Dictionary<int, string>(); // colIndex -> ExcelColName
            // colIndex is taken from each cell's column, so it stays equal to the cell's offset
            // from firstCol. For example, with firstCol = 2 and a header of B="Ma", C="", D="Ten",
            // the offsets are 0 and 2, and row cells are matched by the same offset at line 727.
            int colIndex = 0;
            foreach (var cell in worksheet.Cells[headerRow, firstCol, headerRow, lastCol])
            {
                colIndex = cell.Start.Column - firstCol;
                string cellText = cell.Text?.Trim() ?? "";
                if (string.IsNullOrEmpty(cellText))
                {
                    colIndex++;
                    continue;
                }

                // A header the user set to "(Không chọn)" is stored as an empty value, so it gets
                // no table column and its cells are never read.
                if (columnMapping.TryGetValue(cellText, out string chosenDb) && string.IsNullOrEmpty(chosenDb))
                {
                    continue;
                }

                // Resolve DB column name via mapping (ưu tiên) hoặc tự động
                string dbCol;
                // An explicit mapping wins, including headers absent from the table. Headers the
                // user left unmapped are skipped; headers without a mapping entry fall through to
                // the grid name, then the caption text, then the raw header text.
                if (excelToDbMapping != null && excelToDbMapping.ContainsKey(cellText))
                {
                    // excelToDbMapping holds only non-empty choices, so this branch is reached
                    // only for headers with an actual target column.
                    dbCol = excelToDbMapping[cellText];
                }
                else if (parentGrid != null && parentGrid.Cols.Contains(cellText))
                {
                    dbCol = cellText;
                }
                else if (DicColumnTexts.ContainsKey(cellText))
                {
                    dbCol = DicColumnTexts[cellText];
                }
                else
                {
                    dbCol = cellText;
                }

                // Add column to DataTable if not exists
                DataUtil.AddColumn(tbl, dbCol);
                excelCols[colIndex++] = dbCol;
            }

            // Read data rows (starting from HeaderRow + 1)
            int dataStartRow = headerRow + 1;
            // On an empty sheet or one with no rows below the header, the table is returned with
            // just its added columns.
            int totalDataRows = GetExcelDataRowCount(sheet);
            if (totalDataRows <= 0) return tbl;

            // With header row 2 and 8 data rows, xEnd is 10 and xStart is 3. With skip 2 and take
            // 3 the loop reads rows 5 to 7; take 0 reads to xEnd.
            int xEnd = dataStartRow + totalDataRows - 1;
            int xStart = dataStartRow + skip;
            int xTo = take > 0 ? Math.Min(xEnd, xStart + take - 1) : xEnd;

            for (int i = xStart; i <= xTo; i++)
            {
                var cells = worksheet.Cells[i, firstCol, i, lastCol];
                var dr = tbl.NewRow();
                bool hasData = false;

                foreach (var cell in cells)
                {
                    // Text is the cell's displayed, formatted text, so numbers and dates reach the
                    // table as strings.
                    if (!string.IsNullOrEmpty(cell.Text))
                    {
                        try
                        {
                            // The offset matches the key stored for that header, which is how a
                            // data cell finds its table column.
                            int colOffset = cell.Start.Column - firstCol; // 0-based from worksheet start col
                            if (excelCols.TryGetValue(colOffset, out string dbCol))
                            {
                                // If the value cannot be stored in the column's type, the catch
                                // drops only this cell and the row can still be kept.
                                dr[dbCol] = cell.Text;
                                hasData = true;
                            }
                        }
                        catch { }
                    }
                }

                // Rows with no text in any mapped column, such as blank lines between data, are
                // not added.
                if (hasData)
                {
                    tbl.Rows.Add(dr);
                }
            }

            return tbl;
        }

        /// <summary>
        /// Gets the number of data rows in Excel (rows after HeaderRow).
        /// </summary>
        private int GetExcelDataRowCount(XlsxSheetReader sheet)
        {
            // Counts rows from just after the header row to the sheet's last used row. With header
            // row 2 and last row 10 the result is 8; a last row above the header, or an empty
            // sheet, gives 0.
            var ws = sheet.Worksheet;
            int headerRow = HeaderRow;
            int lastRow = ws.Dimension?.End.Row ?? 0;
            int dataStartRow = headerRow + 1;
            return Math.Max(0, lastRow - dataStartRow + 1);
        }

        /// <summary>
        /// Prepares the form: copies the parent grid's settings to the preview grid, records
        /// caption-to-name pairs of the visible parent columns for auto-mapping, then either opens
        /// a new template copy or starts the file dialog.
        /// </summary>
        private void DorvoTix_Load(object sender, EventArgs e)
        {
            if (parentGrid != null)
            {
                g.CopyOptions(parentGrid);
                foreach (Column item in parentGrid.Cols)
                {
                    if (item.Visible)
                    {
                        // Keys are captions, so visible columns with the same caption keep only
                        // the last column name.
                        DicColumnTexts[item.Caption] = item.Name;
                    }
                }

            }

            if (parentTable != null)
            {
                try
                {
                    g.Redraw = false;
                    // Clone copies the schema without rows, so the preview starts empty with the
                    // parent's columns.
                    g.DataSource = parentTable.Clone();
                    g.SetFormatGrid();
                }
                finally
                {
                    g.Redraw = true;
                }
            }

            try
            {
                if (!string.IsNullOrEmpty(TemplateName) && !ExportUtils.IsCloned(TemplateName))
                {
                    var fileNameDest = ExportUtils.CloneTemplate(TemplateName);
                    txtDuongDan.Text = fileNameDest;
                    // Opens the cloned file with its associated application, while its path fills
                    // the path box for the later import.
                    System.Diagnostics.Process.Start(fileNameDest);
                }
                else
                {
                    // Opens the file dialog as soon as the form loads when no new template copy
                    // was made.
                    btnOpenFile.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Msg.Warning("Lỗi khi import", ex);
                return;
            }
        }

        /// <summary>
        /// A new sheet has its own header row, so the header list and mapping grid are rebuilt and
        /// the preview is emptied so rows from the previous sheet do not stay on screen.
        /// </summary>
        private void cboSheet_aaItemSelected(object sender, EventArgs e)
        {

            // Auto-detect columns from header row
            LoadExcelColumns();
            SetupMappingGrid();

            // Clear main grid
            try
            {
                g.Redraw = false;
                g.DataSource = null;
                g.Rows.Count = g.Rows.Fixed;
            }
            finally
            {
                g.Redraw = true;
            }

            btnLoad.Focus();
        }

        /// <summary>
        /// Makes a fresh copy of the template each time and opens it; errors are logged and shown
        /// as a warning.
        /// </summary>
        private void btnViewTemplateFile_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(TemplateName)) return;
            try
            {
                var destFile = ExportUtils.CloneTemplate(TemplateName);
                System.Diagnostics.Process.Start(destFile);
            }
            catch (Exception ex)
            {
                log.Error("View template file import {0}", ex.Message, ex);
                Msg.Warning("Không mở được file excel mẫu");
            }
        }

        /// <summary>
        /// Takes a file from the dialog, lists its sheets, selects the first and builds the mapping
        /// for it. A cancelled dialog leaves the path box unchanged and moves focus back to the
        /// open button.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            string file = Views.OpenExcelFileDialog();
            if (!string.IsNullOrEmpty(file))
            {
                txtDuongDan.Text = file;
            }

            if (File.Exists(file))
            {
                // Refresh cboSheet
                using (var xr = new XlsxReader(txtDuongDan.Text))
                {
                    cboSheet.DataSource = xr.GetTableSheet();
                }
                cboSheet.SelectFirstItem();

                // Load columns from Excel
                LoadExcelColumns();
                SetupMappingGrid();

                // With a single sheet there is nothing left to choose, so the data is loaded at
                // once.
                if (cboSheet.DataSource.Rows.Count == 1)
                {
                    btnLoad.PerformClick();
                }
                else
                {
                    btnLoad.Focus();
                }
            }
            else
            {
                btnOpenFile.Focus();
            }
        }

        /// <summary>
        /// Loads the selected sheet into the preview grid. Either an OnReader subscriber takes
        /// over, or the saved mapping is applied, rows are read, and each row goes through the
        /// template with a progress bar.
        /// </summary>
        private void btnThucHien_Click(object sender, EventArgs e)
        {
            if (cboSheet.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn sheet Excel cần import.");
                return;
            }

            using (var xr = new XlsxReader(txtDuongDan.Text))
            {
                // The sheet is read first so an OnReader subscriber gets a reader that already
                // holds its data.
                xr.Read(cboSheet.SelectedIndex + 1);
                if (OnReader != null)
                {
                    OnReader(xr);
                    OnAfterClose();
                    Close();
                    return;
                }
            }

            // Prepare is called once before any row reaches CanImportRow and DoUpdateRow.
            Template.Prepare();
            using (var xReader = new XlsxReader(txtDuongDan.Text))
            {
                var sheet = xReader.SheetReader(cboSheet.SelectedIndex + 1);

                // Save mapping trước khi load (đảm bảo mapping đã lưu)
                SaveMapping();

                // Build Excel → DB column name mapping from gMapping grid
                var excelToDbMapping = columnMapping
                    .Where(kv => !string.IsNullOrEmpty(kv.Value))
                    .ToDictionary(kv => kv.Key, kv => kv.Value);

                DataTable tbl;
                try
                {
                    // Clone structure from parent grid table (nếu có)
                    if (parentTable != null && parentTable.Columns.Count > 0)
                    {
                        // Clone gives the read table the parent's columns and types, so mapped
                        // cells land in existing columns.
                        tbl = parentTable.Clone();
                    }
                    else
                    {
                        tbl = new DataTable();
                    }
                    g.DataSource = tbl;

                }
                finally
                {
                    g.SetFormatGrid();
                    g.Redraw = true;
                }

                try
                {
                    ReadExcelWithHeaderRow(sheet, tbl, excelToDbMapping);

                    int records = tbl.Rows.Count;
                    prgProccessed.Minimum = 0;
                    prgProccessed.Maximum = records;
                    prgProccessed.Value = 0;
                    prgProccessed.Visible = true;
                    // Rows are handled from last to first while progress counts up; with 5 rows, i
                    // = 4 shows 1 and i = 0 shows 5. A failure in one row is logged and the loop
                    // moves on.
                    for (int i = records - 1; i >= 0; i--)
                    {
                        int progress = records - i;

                        try
                        {
                            DataRow dr = tbl.Rows[i];
                            // The template's CanImportRow finds the row's goods and unit, which its
                            // DoUpdateRow writes (as ImportRows calls them).
                            Template.CanImportRow(dr);
                            Template.DoUpdateRow(dr);
                        }
                        catch (Exception ex)
                        {
                            log.Error("Failed in row {0}: {1}", i, ex.Message);
                        }

                        try
                        {
                            if (progress <= prgProccessed.Maximum)
                            {
                                prgProccessed.Value = progress;
                            }
                            prgProccessed.Refresh();
                            // DoEvents lets the progress bar repaint during this long loop on the
                            // UI thread.
                            System.Windows.Forms.Application.DoEvents();
                        }
                        catch (Exception ex)
                        {
                            log.Error("Failed update progress {0}: {1}", i, ex.Message);
                        }
                    }
                    prgProccessed.Visible = false;
                    // Recomputes the two amount columns on every row once all rows are filled in;
                    // a failed row is logged and the loop goes on.
                    if (g.Cols.Contains("TienHang") || g.Cols.Contains("ThanhTien"))
                    {
                        int r = g.Rows.Fixed;
                        while (r < g.Rows.Count)
                        {
                            try
                            {
                                g.Eval(g.Rows[r], "TienHang");
                                g.Eval(g.Rows[r], "ThanhTien");
                            }
                            catch (Exception ex)
                            {
                                log.Error("Failed eval progress {0}", ex.Message);
                            }
                            r++; // Increment row counter to prevent infinite loop
                        }
                    }
                }
                finally
                {
                    // Binding again in finally shows the table with any changes made, even when
                    // reading or the row loop threw.
                    g.DataSource = tbl;
                    g.SetFormatGrid();
                    g.Redraw = true;
                }
            }
        }

        /// <summary>
        /// Passes the preview grid's table to OnDone when both exist, then closes the form either
        /// way.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (g.Table != null)
            {
                if (OnDone != null)
                {
                    OnDone?.Invoke(g.Table);
                }
            }
            Close();
        }
    }
}
