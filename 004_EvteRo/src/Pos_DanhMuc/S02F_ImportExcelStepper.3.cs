/*
 * Drives a four-step wizard. It reads one sheet of an .xlsx file into a DataTable, lets the user
 * pair its columns with the fields of the template chosen by the import-type radio buttons,
 * previews and flags the rows, and then hands them to the template's ImportRows. Data moves
 * forward through fields: currentExcelTable (the raw sheet) feeds PrepareStep2Mapping, which fills
 * dicColumnsMap and dicTransformsMap; PrepareStep3Preview applies those maps to build
 * dtPreviewTable with RowStatus marks; ExecuteBatchImport imports that table and builds
 * dtLogTable. currentStep (1 to 4) decides which handlers reload data, and UpdateStepUI is called
 * after each change to it so panels and buttons match. While on step 1 or 2, changing the sheet,
 * the header row or the header checkbox re-reads the sheet; on step 2 it also rebuilds the mapping
 * grid, which replaces any manual mappings with fresh automatic ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.ImportExport;
using ValvaTix;
using FontAwesome.Sharp;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS503_NhapExcelStepper")]
    public partial class S02F_ImportExcelStepper : SydaraForm
    {
        /// <summary>
        /// Used only to record failures when reading the sheet or importing; the user sees those
        /// failures through message boxes and labels instead.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Current wizard page, from 1 to 4. btnNext_Click and btnImport_Click only move it
        /// forward, and btnBack_Click only moves it back while it is 2 or 3, so step 4 is final.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Raw cell text of the selected sheet, one string column per sheet column. It holds only
        /// rows with at least one non-empty cell. An empty table replaces it when reading fails.
        /// </summary>
        private DataTable currentExcelTable;
        /// <summary>
        /// Choices for the DbColumn combo in the mapping grid. The first row has an empty Code,
        /// which means "skip this column". The other rows are the template's empty schema columns.
        /// </summary>
        private DataTable dtSchemaColumns;
        /// <summary>
        /// Output of CreatePreviewTable plus RowStatus ("OK"/"ERROR") and ValidationMsg. It is the
        /// table both the preview grid and ImportRows work on.
        /// </summary>
        private DataTable dtPreviewTable;
        /// <summary>
        /// Log of every preview row with its status. It stays null until an import has run, and the
        /// Excel export reads it.
        /// </summary>
        private DataTable dtLogTable;
        /// <summary>
        /// Maps a sheet column name to a schema column name. An empty value means the column is not
        /// imported. PrepareStep2Mapping and btnAutoMap_Click replace it with the template's
        /// BuildColumnMappings result, and grid edits update single entries.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a sheet column name to a transform code (None, Trim, Upper or Lower).
        /// PrepareStep2Mapping resets every column to None, and ApplyTransforms reads it when the
        /// preview is built.
        /// </summary>
        private Dictionary<string, string> dicTransformsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The template chosen by the checked radio button. UpdateCurrentTemplate sets it before
        /// anything else uses it.
        /// </summary>
        private ImportTableTemplate currentTemplate;
        /// <summary>
        /// True once the user has typed in the header-row box. ReadDataTableFromSheet then uses
        /// that row instead of auto-detecting it. Picking a new file or sheet clears it.
        /// </summary>
        private bool isUserEditedHeader = false;
        /// <summary>
        /// Set around writes this code makes to txtDocTuViTri (and checked by
        /// chkHeader_CheckedChanged). The change handlers return early while it is set, so a
        /// programmatic write does not count as a user edit and does not start another reload.
        /// </summary>
        private bool isInternalHeaderUpdating = false;

        /// <summary>
        /// One template instance per import type lives for the whole form. Settings placed on a
        /// template, such as MaBG or Gias, therefore stay on that instance when the user switches
        /// types and back.
        /// </summary>
        private Sydara.PosDanhMuc.ImportHangHoaTemplate hangHoaTemplate = new Sydara.PosDanhMuc.ImportHangHoaTemplate();
        private Sydara.PosDanhMuc.ImportKhachHangTemplate khachHangTemplate = new Sydara.PosDanhMuc.ImportKhachHangTemplate();
        private Sydara.PosDanhMuc.ImportNhanVienTemplate nhanVienTemplate = new Sydara.PosDanhMuc.ImportNhanVienTemplate();
        private Sydara.PosDanhMuc.ImportNhaCungCapTemplate nhaCungCapTemplate = new Sydara.PosDanhMuc.ImportNhaCungCapTemplate();
        private Sydara.PosDanhMuc.ImportBangGiaTemplate bangGiaTemplate = new Sydara.PosDanhMuc.ImportBangGiaTemplate();

        // Result properties
        public ImportType SelectedImportType { get; private set; } = ImportType.HangHoa;

        // Constructors
        public S02F_ImportExcelStepper()
            : this(ImportType.HangHoa)
        {
        }

        /// <summary>
        /// The initial type is only stored here. The radio buttons are synced to it in the Load
        /// handler.
        /// </summary>
        public S02F_ImportExcelStepper(ImportType initialType)
        {
            // Builds the designer controls, including the event wiring that the handlers below
            // depend on.
            InitializeComponent();
            // Stored here and turned into checked radio buttons and a chosen template in
            // S02F_ImportExcelStepper_Load.
            this.SelectedImportType = initialType;
        }

        /// <summary>
        /// Runs once when the form loads. The order matters: the template has to be chosen before
        /// anything reads currentTemplate, and the grids' AfterEdit hook has to be attached before
        /// the mapping grid is edited.
        /// </summary>
        private void S02F_ImportExcelStepper_Load(object sender, EventArgs e)
        {
            // No file is selected yet at this point, so the CheckedChanged handlers fired by the
            // radio writes do not reach LoadExcelData.
            SetInitialImportType(SelectedImportType);
            // Points each price combo at its lookup handler type. What the lists contain is
            // decided by those handlers.
            SetupPriceLookups();
            // Sets editability and last-column stretching for the three grids. It also subscribes
            // GColumns_AfterEdit.
            SetupGrids();
            // Shows step 1 with Back disabled and only Next visible.
            UpdateStepUI();
        }

        /// <summary>
        /// Checks exactly the radio button that matches the type. Each write can raise
        /// ImportType_CheckedChanged, and the final UpdateCurrentTemplate makes the template agree
        /// with the buttons whatever happened along the way.
        /// </summary>
        private void SetInitialImportType(ImportType type)
        {
            // Set first so the field holds the requested type even before the radio handlers run.
            this.SelectedImportType = type;
            // The five comparisons can be true at most once, so at most one button ends up
            // checked.
            radHangHoa.Checked = (type == ImportType.HangHoa);
            radKhachHang.Checked = (type == ImportType.KhachHang);
            radNhaCungCap.Checked = (type == ImportType.NhaCungCap);
            radNhanVien.Checked = (type == ImportType.NhanVien);
            radBangGia.Checked = (type == ImportType.BangGia);
            // Derives both SelectedImportType and currentTemplate from the radio state.
            UpdateCurrentTemplate();
        }

        /// <summary>
        /// Reads the radio buttons in a fixed order and picks the first checked one.
        /// </summary>
        private void UpdateCurrentTemplate()
        {
            // HangHoa is tested first, matching the designer default where radHangHoa starts
            // checked.
            if (radHangHoa.Checked)
            {
                // SelectedImportType is kept equal to the template's type, because later steps
                // test it, for example the price-list checks.
                SelectedImportType = ImportType.HangHoa;
                currentTemplate = hangHoaTemplate;
            }
            else if (radKhachHang.Checked)
            {
                // Customer import.
                SelectedImportType = ImportType.KhachHang;
                currentTemplate = khachHangTemplate;
            }
            else if (radNhaCungCap.Checked)
            {
                // Supplier import.
                SelectedImportType = ImportType.NhaCungCap;
                currentTemplate = nhaCungCapTemplate;
            }
            else if (radNhanVien.Checked)
            {
                // Employee import.
                SelectedImportType = ImportType.NhanVien;
                currentTemplate = nhanVienTemplate;
            }
            else
            {
                // The else branch makes BangGia the result whenever none of the other four buttons
                // is checked. That includes the brief moment during a radio switch when the old
                // button is unchecked and the new one is not yet checked.
                SelectedImportType = ImportType.BangGia;
                // The price-list template. ValidateMappingStep later writes MaBG onto it.
                currentTemplate = bangGiaTemplate;
            }

            // Toggle target price list selector visibility
            cboBangGiaTarget.Visible = (SelectedImportType == ImportType.BangGia);
        }

        /// <summary>
        /// The three step-2 combos pick the price lists that receive the sale, retail and purchase
        /// prices. cboBangGiaTarget picks the one list a BangGia import writes into.
        /// </summary>
        private void SetupPriceLookups()
        {
            // Read in btnImport_Click, and only when the current template is
            // ImportHangHoaTemplate.
            cboBGSi.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaSi);
            cboBGLe.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaLe);
            cboBGMua.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaMua);
            // Step 1 requires a value here when the type is BangGia.
            cboBangGiaTarget.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaImport);
        }

        /// <summary>
        /// The only grid that allows editing is gColumns, where the DbColumn and Transform cells
        /// are chosen.
        /// </summary>
        private void SetupGrids()
        {
            // Grid 1: Columns mapping
            gColumns.AllowEditing = true;
            // The last mapping column stretches to fill the grid width.
            gColumns.ExtendLastCol = true;
            // Keeps dicColumnsMap and dicTransformsMap in step with cell edits.
            gColumns.AfterEdit += GColumns_AfterEdit;

            // Grid 2: Preview result
            gPreview.AllowEditing = false;
            // The preview grid keeps natural column widths because the template's columns can be
            // many.
            gPreview.ExtendLastCol = false;

            // Grid 3: Logger
            gLog.AllowEditing = false;
            // The log grid stretches its last column, the error message.
            gLog.ExtendLastCol = true;
        }

        // ====================================================================
        // STEP 1: FILE & SHEET SELECTION
        // ====================================================================

        private void ImportType_CheckedChanged(object sender, EventArgs e)
        {
            // Switches the template before reloading, so later steps use the new type's fields.
            UpdateCurrentTemplate();
            // Re-reads the sheet only when a file is chosen and still exists. The mapping grid is
            // not rebuilt here; it is rebuilt on the next step-1 Next.
            if (!string.IsNullOrEmpty(fileUpload.SelectedFile) && File.Exists(fileUpload.SelectedFile))
            {
                // Rebuilds currentExcelTable and the detected row and column counts.
                LoadExcelData();
            }
        }

        /// <summary>
        /// Raised by the upload control once the user picks or drops a file.
        /// </summary>
        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            // Reads the sheet list, selects the first sheet and loads its data.
            LoadExcelSheets();
        }

        /// <summary>
        /// Runs when the file changes. Any read failure is shown as a warning rather than thrown.
        /// </summary>
        private void LoadExcelSheets()
        {
            // A missing or deleted path ends the method quietly, without touching the current
            // data.
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
                return;

            // Opening the workbook or listing its sheets can throw for a file that is not a valid
            // .xlsx.
            try
            {
                // Reset header editing state tracking
                isUserEditedHeader = false;
                // The guard stops clearing the box from counting as a user edit. The empty box
                // then lets ReadDataTableFromSheet auto-detect the header row for the new file.
                isInternalHeaderUpdating = true;
                // Clears the row number left over from the previous file.
                txtDocTuViTri.Text = "";
                // Guard released right after the single write.
                isInternalHeaderUpdating = false;

                // Used only to show the size. For example, 2,560 bytes / 1024.0 shows as "2.5 KB"
                // (number format of the current culture).
                var fileInfo = new FileInfo(fileUpload.SelectedFile);
                // The size label.
                lblFileInfo.Text = $"Kích thước file: {fileInfo.Length / 1024.0:N1} KB";

                // The reader is disposed as soon as the sheet list is taken, so the file is not
                // kept open.
                using (var reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    // The combo lists the workbook's sheets in reader order. LoadExcelData relies
                    // on this order when it turns SelectedIndex into a sheet number.
                    cboSheet.DataSource = reader.GetTableSheet();
                }

                // A workbook with no listed sheets leaves the combo empty, and LoadExcelData then
                // returns at once.
                if (cboSheet.HasData)
                {
                    // Selecting the first sheet may itself raise the combo's item-changed event.
                    cboSheet.SelectFirstItem();
                }

                // Loads the chosen sheet even if no change event fired.
                LoadExcelData();
            }
            catch (Exception ex)
            {
                // Shows the exception to the user; nothing is rethrown.
                PrineVo.Views.Msg.Warning("Không đọc được file Excel.", ex);
            }
        }

        /// <summary>
        /// Wired to cboSheet.aaItemChanged. A different sheet is treated as a fresh layout.
        /// </summary>
        private void cboSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the flag makes the header row auto-detected again for this sheet instead of
            // reusing the row typed for the previous one.
            isUserEditedHeader = false; // Reset header check tracking
            // On steps 3 and 4 a sheet change is ignored, so the preview and import keep working
            // on the data already loaded.
            if (currentStep == 1 || currentStep == 2)
            {
                // Re-reads the sheet with the current header settings.
                LoadExcelData();
                // Only on step 2 is the mapping grid visible and in need of rebuilding. On step 1,
                // Next builds it.
                if (currentStep == 2)
                {
                    // Rebuilds the mapping from scratch, so manual DbColumn and Transform choices
                    // are lost.
                    PrepareStep2Mapping();
                }
            }
        }

        /// <summary>
        /// Handles typing in the header-row box.
        /// </summary>
        private void txtDocTuViTri_TextChanged(object sender, EventArgs e)
        {
            // Ignores writes this code makes while the guard is set.
            if (isInternalHeaderUpdating) return;

            // From now on, a valid number in the box wins over auto-detection until a new file or
            // sheet is chosen.
            isUserEditedHeader = true; // User manually modified input box, disable auto detection
            // Same step gating as the sheet change: reload on step 1 or 2 only.
            if (currentStep == 1 || currentStep == 2)
            {
                // Each keystroke re-reads the whole sheet, so typing "12" reloads once for "1" and
                // once for "12".
                LoadExcelData();
                if (currentStep == 2)
                {
                    // Rebuilds the mapping for the new column names that the new header row
                    // produces.
                    PrepareStep2Mapping();
                }
            }
        }

        /// <summary>
        /// Switches between using the header row for column names and treating it as data.
        /// </summary>
        private void chkHeader_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the change while the guard is set.
            if (isInternalHeaderUpdating) return;

            // Same reload rule as the other header inputs.
            if (currentStep == 1 || currentStep == 2)
            {
                // Column names change between header text and "Cột n", so the sheet is read again.
                LoadExcelData();
                if (currentStep == 2)
                {
                    // Existing mappings are keyed by the old column names, so the mapping is
                    // rebuilt.
                    PrepareStep2Mapping();
                }
            }
        }

        /// <summary>
        /// Reads the selected sheet into currentExcelTable and updates the detected counts. It
        /// returns without changes when there is no file or no sheet.
        /// </summary>
        private void LoadExcelData()
        {
            // Checks the file path, that the file still exists, and that a sheet is selected.
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile) || cboSheet.IsEmpty)
                return;

            // Any read failure is logged and leaves an empty table instead of an exception.
            try
            {
                // The reader's sheet number is SelectedIndex + 1, so the first listed sheet is
                // sheet 1.
                int sheetIndex = cboSheet.SelectedIndex + 1;
                // The workbook is opened again for each load and closed right after reading.
                using (var reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    // Takes the sheet reader for the chosen number.
                    var sheet = reader.SheetReader(sheetIndex);
                    // The table is built while the reader is still open, because the worksheet
                    // cells are read inside ReadDataTableFromSheet.
                    currentExcelTable = ReadDataTableFromSheet(sheet);
                }

                // The result is always non-null when ReadDataTableFromSheet returns, so this check
                // only guards the labels.
                if (currentExcelTable != null)
                {
                    // Counts data rows after empty rows are dropped, not the raw sheet height.
                    lblDetectedRows.Text = $"Số dòng phát hiện: {currentExcelTable.Rows.Count:N0}";
                    // Counts every column in the used range, including ones with no header text.
                    lblDetectedCols.Text = $"Số cột phát hiện: {currentExcelTable.Columns.Count:N0}";
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged. The labels keep their previous values.
                log.Error("LoadExcelData error: {0}", ex.Message);
                // The empty table makes step 1's Next report that the file has no data instead of
                // failing on null.
                currentExcelTable = new DataTable();
            }
        }

        /// <summary>
        /// Turns a worksheet into a string DataTable. It picks the header row, names the columns,
        /// then copies each non-empty row.
        /// </summary>
        private DataTable ReadDataTableFromSheet(XlsxSheetReader sheet)
        {
            // A null sheet or a sheet with no used range gives an empty table.
            var worksheet = sheet?.Worksheet;
            // Dimension is the used range, so its start and end bound every loop below.
            if (worksheet == null || worksheet.Dimension == null) return new DataTable();

            // Determine actual start row
            int manualHeaderRow = TalriRo.Fields.ToInt(txtDocTuViTri.Text, 0);
            // Starting value. Each branch below sets the final header row.
            int headerRow = 1;

            // A typed value is used only if the user actually edited the box and the value lies
            // between 1 and the last used row. For example, typing 999 on a 50-row sheet falls
            // through to auto-detection.
            if (isUserEditedHeader && manualHeaderRow >= 1 && manualHeaderRow <= worksheet.Dimension.End.Row)
            {
                // The manual header row.
                headerRow = manualHeaderRow;
            }
            else
            {
                // AUTO DETECT
                var beginCell = sheet.BeginCell();
                // Auto-detection relies on the sheet's BeginCell. A positive row from it becomes
                // the header row.
                if (beginCell != null && beginCell.Row > 0)
                {
                    // The detected row.
                    headerRow = beginCell.Row;
                    // The detected row is written into the box under the guard, so the user sees
                    // it and the write does not count as an edit.
                    isInternalHeaderUpdating = true;
                    // Shows the detected row in the box.
                    txtDocTuViTri.Text = headerRow.ToString();
                    // Guard released.
                    isInternalHeaderUpdating = false;
                }
                else if (manualHeaderRow >= 1)
                {
                    // No detectable start: a number already in the box (for example, left from an
                    // earlier detection) is kept.
                    headerRow = manualHeaderRow;
                }
                else
                {
                    // Last fallback is row 1, and the box is filled to match.
                    headerRow = 1;
                    // Guarded write, as above.
                    isInternalHeaderUpdating = true;
                    // The box now shows the row being used.
                    txtDocTuViTri.Text = "1";
                    // Guard released.
                    isInternalHeaderUpdating = false;
                }
            }

            // Read once, so the naming and the first data row agree.
            bool hasHeader = chkHeader.Checked;

            // All columns are added without a type, so they default to string, matching the cell
            // Text values copied below.
            DataTable dt = new DataTable();
            // Maps the zero-based offset from startCol to the DataTable column name. The row loop
            // uses it to place cells.
            Dictionary<int, string> dicExcelCol2Name = new Dictionary<int, string>();
            // Columns are numbered relative to startCol, so a range starting at column C still
            // gets "Cột 1" for its first column.
            int startCol = worksheet.Dimension.Start.Column;
            // Last used column of the range.
            int endCol = worksheet.Dimension.End.Column;

            // Header mode: names come from the header row's cell text.
            if (hasHeader)
            {
                // Walks every used column, so no column is skipped even when its header is blank.
                for (int col = startCol; col <= endCol; col++)
                {
                    // Uses the displayed text, trimmed, as the name.
                    string val = worksheet.Cells[headerRow, col].Text?.Trim();
                    // A blank header gets a positional name. For example, an empty header in the
                    // second used column becomes "Cột 2".
                    if (string.IsNullOrEmpty(val))
                        val = $"Cột {col - startCol + 1}";

                    // Duplicate names get numbered suffixes. For example, headers "Ma", "", "Ma"
                    // from startCol 2 give "Ma", "Cột 2", "Ma_1".
                    string colName = val;
                    // The suffix counts up until an unused name is found.
                    int suffix = 1;
                    // DataTable column names must be unique, so the loop keeps trying the next
                    // suffix.
                    while (dt.Columns.Contains(colName))
                        colName = $"{val}_{suffix++}";

                    // The column is added with its unique name.
                    dt.Columns.Add(colName);
                    // Records which offset this name belongs to, for the row copy below.
                    dicExcelCol2Name[col - startCol] = colName;
                }
            }
            else
            {
                // No header: every column gets a positional name only.
                for (int col = startCol; col <= endCol; col++)
                {
                    // Numbered from 1 relative to the used range.
                    string colName = $"Cột {col - startCol + 1}";
                    // The column is added.
                    dt.Columns.Add(colName);
                    // Same offset map as in header mode.
                    dicExcelCol2Name[col - startCol] = colName;
                }
            }

            // With a header, data starts on the row below it. Without one, the chosen row is
            // itself the first data row. For example, header row 3 gives data from row 4;
            // unchecked, data from row 3.
            int dataStartRow = hasHeader ? headerRow + 1 : headerRow;
            // Reads down to the last used row.
            int endRow = worksheet.Dimension.End.Row;

            // Copies each row of cell text.
            for (int row = dataStartRow; row <= endRow; row++)
            {
                // A row is built before it is known whether it holds anything.
                DataRow dr = dt.NewRow();
                // Set once any cell in the row has text.
                bool hasData = false;

                // Same column range as the naming loops.
                for (int col = startCol; col <= endCol; col++)
                {
                    // The displayed text is copied, not the typed value, so numbers and dates
                    // arrive as formatted strings.
                    string val = worksheet.Cells[row, col].Text;
                    // Empty cells stay DBNull in the row.
                    if (!string.IsNullOrEmpty(val))
                    {
                        // Offset into the name map.
                        int colIdx = col - startCol;
                        // Every offset in the range was mapped above, so this lookup finds a name.
                        if (dicExcelCol2Name.TryGetValue(colIdx, out string mappedName))
                        {
                            // Stores the text under the mapped column name.
                            dr[mappedName] = val;
                            // The row now holds data.
                            hasData = true;
                        }
                    }
                }

                // Rows whose cells are all empty are dropped, so blank separator lines do not
                // become records.
                if (hasData)
                {
                    // The row is added to the table.
                    dt.Rows.Add(dr);
                }
            }

            // Returns the possibly empty table.
            return dt;
        }

        // ====================================================================
        // STEPPERS UI
        // ====================================================================

        private void UpdateStepUI()
        {
            // Update Header Steps styles
            lblStep1.Font = new Font("Segoe UI", 9.75f, currentStep == 1 ? FontStyle.Bold : FontStyle.Regular);
            // Header colours: the current step is blue and bold, earlier steps are green, later
            // steps are gray. For example, on step 3 steps 1 and 2 are green, step 3 is blue and
            // step 4 is gray.
            lblStep1.ForeColor = currentStep == 1 ? Color.FromArgb(26, 92, 246) : (currentStep > 1 ? Color.Green : Color.Gray);

            // Step 2 follows the same rule.
            lblStep2.Font = new Font("Segoe UI", 9.75f, currentStep == 2 ? FontStyle.Bold : FontStyle.Regular);
            // Green only once the wizard has passed step 2.
            lblStep2.ForeColor = currentStep == 2 ? Color.FromArgb(26, 92, 246) : (currentStep > 2 ? Color.Green : Color.Gray);

            // Step 3 follows the same rule.
            lblStep3.Font = new Font("Segoe UI", 9.75f, currentStep == 3 ? FontStyle.Bold : FontStyle.Regular);
            // Green only once the wizard has passed step 3.
            lblStep3.ForeColor = currentStep == 3 ? Color.FromArgb(26, 92, 246) : (currentStep > 3 ? Color.Green : Color.Gray);

            // Step 4 is the last step.
            lblStep4.Font = new Font("Segoe UI", 9.75f, currentStep == 4 ? FontStyle.Bold : FontStyle.Regular);
            // No step comes after 4, so it is never green.
            lblStep4.ForeColor = currentStep == 4 ? Color.FromArgb(26, 92, 246) : Color.Gray;

            // Panels
            pnlStep1.Visible = (currentStep == 1);
            // Exactly one step panel is visible at a time.
            pnlStep2.Visible = (currentStep == 2);
            // Step 3 shows the preview.
            pnlStep3.Visible = (currentStep == 3);
            // Step 4 shows progress and the log.
            pnlStep4.Visible = (currentStep == 4);

            // Buttons
            btnBack.Enabled = (currentStep > 1 && currentStep < 4);
            // Next serves steps 1 and 2. On step 3 Import takes its place, at the same position in
            // the designer.
            btnNext.Visible = (currentStep < 3);
            // Import is visible only on the preview step.
            btnImport.Visible = (currentStep == 3);
            
            // After the import the only remaining action is closing, so Cancel is relabelled.
            if (currentStep == 4)
            {
                // Label used once the import has run.
                btnCancel.Text = "Đóng";
            }
            else
            {
                // Back on the normal label for steps 1 to 3.
                btnCancel.Text = "Hủy bỏ";
            }
        }

        // ====================================================================
        // NAVIGATION BUTTONS
        // ====================================================================

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Step 1 checks the file, the sheet, the price-list target for BangGia and that there
            // is data, then builds the mapping and moves on.
            if (currentStep == 1)
            {
                // Validate Step 1
                if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
                {
                    // No file, or the file no longer exists.
                    PrineVo.Views.Msg.Warning("Vui lòng chọn file Excel cần import.");
                    // Stays on step 1.
                    return;
                }
                // The workbook listed no sheet or none is selected.
                if (cboSheet.IsEmpty)
                {
                    // Stays on step 1.
                    PrineVo.Views.Msg.Warning("Vui lòng chọn Sheet cần import.");
                    return;
                }
                // A BangGia import needs a target list, which ValidateMappingStep later copies
                // into the template.
                if (SelectedImportType == ImportType.BangGia && cboBangGiaTarget.IsEmpty)
                {
                    // Stays on step 1.
                    PrineVo.Views.Msg.Warning("Vui lòng chọn Bảng Giá cần nhập dữ liệu.");
                    // Stays on step 1.
                    return;
                }

                // Loads the data if no earlier load produced columns.
                if (currentExcelTable == null || currentExcelTable.Columns.Count == 0)
                {
                    // May leave an empty table if reading fails.
                    LoadExcelData();
                }

                // A sheet with only a header row, or a failed read, ends up here.
                if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
                {
                    // Stays on step 1.
                    PrineVo.Views.Msg.Warning("File Excel không có dữ liệu.");
                    // Stays on step 1.
                    return;
                }

                // Built before the step changes, so step 2 appears already filled in.
                PrepareStep2Mapping();
                // Moves to the mapping step.
                currentStep = 2;
                // Shows the mapping panel and enables Back.
                UpdateStepUI();
            }
            else if (currentStep == 2)
            {
                // Validate Step 2 Mapping
                if (!ValidateMappingStep())
                {
                    // ValidateMappingStep has already shown the reason.
                    return;
                }

                // The preview is built from the current data and maps before the page switches.
                PrepareStep3Preview();
                // Moves to the preview step.
                currentStep = 3;
                // Shows the Import button in place of Next.
                UpdateStepUI();
            }
        }

        /// <summary>
        /// Goes back one step. Loaded data and maps stay as they are.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            // Step 4 cannot go back, because the import has already run.
            if (currentStep > 1 && currentStep < 4)
            {
                // Returning to step 2 from 3 keeps the existing mapping grid; it is not rebuilt.
                currentStep--;
                // Refreshes panels and buttons for the new step.
                UpdateStepUI();
            }
        }

        /// <summary>
        /// Serves as both Cancel and Close.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing has no confirmation at any step.
            this.Close();
        }

        // ====================================================================
        // STEP 2: MAPPING COLUMNS
        // ====================================================================

        private string GetColumnDisplayName(string colName, bool isReq)
        {
            // Starts from the raw column name.
            string display = colName;
            // Known column names get a Vietnamese description appended for the combo list; other
            // names stay as they are.
            if (TalriRo.CoreCols.Is(colName, "GiaBan")) display = "GiaBan (Giá bán / Sỉ)";
            else if (TalriRo.CoreCols.Is(colName, "GiaLe")) display = "GiaLe (Giá bán lẻ)";
            else if (TalriRo.CoreCols.Is(colName, "GiaMua")) display = "GiaMua (Giá mua)";
            else if (TalriRo.CoreCols.Is(colName, "MaHang")) display = "MaHang (Mã hàng)";
            else if (TalriRo.CoreCols.Is(colName, "TenHang_V")) display = "TenHang_V (Tên hàng)";
            else if (TalriRo.CoreCols.Is(colName, "DVT")) display = "DVT (Đơn vị tính)";
            else if (TalriRo.CoreCols.Is(colName, "NhomHang")) display = "NhomHang (Nhóm hàng)";
            else if (TalriRo.CoreCols.Is(colName, "MaKhachHang")) display = "MaKhachHang (Mã khách hàng)";
            else if (TalriRo.CoreCols.Is(colName, "TenKhachHang")) display = "TenKhachHang (Tên khách hàng)";

            // The template's required column also gets a "required" marker.
            return isReq ? display + " (* Cột bắt buộc)" : display;
        }

        /// <summary>
        /// Builds the step-2 mapping grid from the template's schema and the current sheet columns.
        /// </summary>
        private void PrepareStep2Mapping()
        {
            // The empty table's columns list every field the template accepts.
            DataTable dbSchema = currentTemplate.LoadEmpty();

            // Build combobox columns choices (Code / Name)
            dtSchemaColumns = new DataTable();
            // Code is the value stored in the grid.
            PrineVo.DataUtil.AddColumn(dtSchemaColumns, "Code");
            // Name is the text shown in the combo.
            PrineVo.DataUtil.AddColumn(dtSchemaColumns, "Name");

            // Add blank option as first row
            DataRow drBlank = dtSchemaColumns.NewRow();
            // Empty code, so choosing this row leaves the column unmapped.
            drBlank["Code"] = "";
            // Text of the "skip" row.
            drBlank["Name"] = "-- Bỏ qua (Không import) --";
            // Added first, so it is the first choice in the combo.
            dtSchemaColumns.Rows.Add(drBlank);

            // Compared case-insensitively to mark the required field.
            string reqCol = currentTemplate.RequiredCodeColumn;
            // One combo row per schema column, in schema order.
            foreach (DataColumn col in dbSchema.Columns)
            {
                // One row for this field.
                DataRow dr = dtSchemaColumns.NewRow();
                // The schema column name is the stored code.
                dr["Code"] = col.ColumnName;
                // True only for the template's required column.
                bool isReq = string.Equals(col.ColumnName, reqCol, StringComparison.OrdinalIgnoreCase);
                // Display text with the description and the required marker.
                dr["Name"] = GetColumnDisplayName(col.ColumnName, isReq);
                // The row is added.
                dtSchemaColumns.Rows.Add(dr);
            }
            // Marks the rows as unchanged.
            dtSchemaColumns.AcceptChanges();

            // Automatically run dictionary match for initial preview
            dicColumnsMap = currentTemplate.BuildColumnMappings(currentExcelTable);
            // Old transforms may refer to columns of a previous sheet, so the map is emptied and
            // then refilled with None below.
            dicTransformsMap.Clear();

            // Price lists
            pnlPriceListMapping.Visible = currentTemplate.SupportPriceListMapping;

            // One grid row per sheet column: its letter, its name, the chosen field, the transform
            // and sample values.
            DataTable dtColMap = new DataTable();
            // Column letter.
            PrineVo.DataUtil.AddColumn(dtColMap, "ExcelColumn");
            // Sheet column name.
            PrineVo.DataUtil.AddColumn(dtColMap, "SheetColumn");
            // Chosen schema field.
            PrineVo.DataUtil.AddColumn(dtColMap, "DbColumn");
            // Chosen transform.
            PrineVo.DataUtil.AddColumn(dtColMap, "Transform");
            // First non-blank values.
            PrineVo.DataUtil.AddColumn(dtColMap, "SampleData");

            // Follows currentExcelTable column order, so row i is Excel column i+1 counted from
            // the start of the used range.
            for (int i = 0; i < currentExcelTable.Columns.Count; i++)
            {
                // The sheet column for this grid row.
                DataColumn c = currentExcelTable.Columns[i];
                // A new mapping row.
                DataRow dr = dtColMap.NewRow();
                // Letters are counted from the start of the used range, not the absolute sheet
                // column.
                dr["ExcelColumn"] = GetExcelColumnName(i + 1);
                // The name that dicColumnsMap and dicTransformsMap use as key.
                dr["SheetColumn"] = c.ColumnName;
                // Up to three non-blank values, to help choose the field.
                dr["SampleData"] = GetSampleData(currentExcelTable, c.ColumnName, 3);

                // Pre-fills the field from the automatic mapping.
                if (dicColumnsMap.TryGetValue(c.ColumnName, out string db))
                {
                    // The automatically matched field.
                    dr["DbColumn"] = db;
                }
                else
                {
                    // Unmatched columns start as "skip".
                    dr["DbColumn"] = "";
                }

                // Every column starts without a transform.
                dr["Transform"] = "None";
                // The row is added.
                dtColMap.Rows.Add(dr);
                // The map is filled to match the grid.
                dicTransformsMap[c.ColumnName] = "None";
            }
            // Marks the rows as unchanged.
            dtColMap.AcceptChanges();

            // Drawing is suspended while binding and formatting, and the finally block always
            // turns it back on.
            gColumns.Redraw = false;
            try
            {
                // Binding replaces the previous mapping rows.
                gColumns.DataSource = dtColMap;

                // Register editor combobox for DbColumn column
                gColumns.RegisterComboGrid(
                    "DbColumn",
                    new Action<SydaraComboBox>(cbo =>
                    {
                        // The lambda reads the dtSchemaColumns field each time the combo fetches,
                        // so it picks up the table rebuilt on each call to this method.
                        cbo.WithFetchTable(() => dtSchemaColumns);
                    }),
                    null);

                // The Transform codes here are the ones ApplyTransforms recognises; None leaves
                // values unchanged.
                gColumns.RegisterComboGrid(
                    "Transform",
                    new Action<SydaraComboBox>(cbo =>
                    {
                        // A new choice table is built each time the editor is set up.
                        DataTable dtTrans = new DataTable();
                        // Stored code.
                        PrineVo.DataUtil.AddColumn(dtTrans, "Code");
                        // Display text.
                        PrineVo.DataUtil.AddColumn(dtTrans, "Name");
                        // The codes None, Trim, Upper and Lower must match the string comparisons
                        // in ApplyTransforms.
                        dtTrans.Rows.Add("None", "Không biến đổi");
                        // Removes leading and trailing spaces.
                        dtTrans.Rows.Add("Trim", "Xóa khoảng trắng thừa (Trim)");
                        // Converts to upper case.
                        dtTrans.Rows.Add("Upper", "CHỮ HOA (UPPER)");
                        // Converts to lower case.
                        dtTrans.Rows.Add("Lower", "chữ thường (lower)");

                        // The combo reads the local table through this fetch function.
                        cbo.WithFetchTable(() => dtTrans);
                    }),
                    null);

                // Format grid columns
                if (gColumns.Cols.Contains("ExcelColumn")) gColumns.Column("ExcelColumn").Caption("Cột").Width(50);
                // Caption and width for the sheet column name.
                if (gColumns.Cols.Contains("SheetColumn")) gColumns.Column("SheetColumn").Caption("Tên cột trong Excel").Width(180);
                // Caption and width for the sample values.
                if (gColumns.Cols.Contains("SampleData")) gColumns.Column("SampleData").Caption("Dữ liệu mẫu (3 dòng đầu)").Width(250);
                // Caption and width for the chosen field.
                if (gColumns.Cols.Contains("DbColumn")) gColumns.Column("DbColumn").Caption("Gắn vào trường hệ thống").Width(220);
                // Caption and width for the transform.
                if (gColumns.Cols.Contains("Transform")) gColumns.Column("Transform").Caption("Xử lý chuỗi").Width(150);
            }
            finally
            {
                // Drawing resumes even if formatting threw.
                gColumns.Redraw = true;
            }

            // Refreshes the counts and the required-column warning for the new mapping.
            UpdateMappingStats();
        }

        /// <summary>
        /// Copies one edited cell of the mapping grid into the matching dictionary.
        /// </summary>
        private void GColumns_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Header rows hold no mapping.
            if (e.Row < gColumns.Rows.Fixed) return;
            // Which grid column was edited.
            string colName = gColumns.Cols[e.Col].Name;
            // The sheet column name is the key for both dictionaries.
            string sheetCol = TalriRo.CoreCols.GetString("SheetColumn", gColumns, e.Row);
            // Rows without a sheet column name are ignored.
            if (string.IsNullOrEmpty(sheetCol)) return;

            // A DbColumn edit updates the field mapping.
            if (TalriRo.CoreCols.Is(colName, "DbColumn"))
            {
                // The newly chosen field.
                string newDb = TalriRo.CoreCols.GetString("DbColumn", gColumns, e.Row);
                // Null becomes empty, which means skip.
                dicColumnsMap[sheetCol] = newDb ?? "";
            }
            else if (TalriRo.CoreCols.Is(colName, "Transform"))
            {
                // The newly chosen transform.
                string newTrans = TalriRo.CoreCols.GetString("Transform", gColumns, e.Row);
                // Null falls back to None.
                dicTransformsMap[sheetCol] = newTrans ?? "None";
            }

            // Counts change only through DbColumn edits, but they are refreshed after any edit.
            UpdateMappingStats();
        }

        /// <summary>
        /// Recomputes the step-2 statistics and the required-column alert from dicColumnsMap.
        /// </summary>
        private void UpdateMappingStats()
        {
            // Nothing to count before a sheet is loaded.
            if (currentExcelTable == null) return;
            // Number of sheet columns.
            int totalCols = currentExcelTable.Columns.Count;
            // Number of data rows.
            int totalRows = currentExcelTable.Rows.Count;

            // mapped counts non-blank targets. unmapped is the rest of the sheet columns. For
            // example, 8 columns with 5 mapped give "Đã map: 5/8" and "Chưa map: 3".
            int mapped = dicColumnsMap.Values.Count(v => !string.IsNullOrWhiteSpace(v));
            // Sheet columns without a target.
            int unmapped = totalCols - mapped;
            // The field that must be mapped.
            string reqCol = currentTemplate.RequiredCodeColumn;
            // The required field counts as mapped if any sheet column targets it, in any letter
            // case.
            bool reqMapped = dicColumnsMap.Values.Any(v => string.Equals(v, reqCol, StringComparison.OrdinalIgnoreCase));

            // Text for the four statistic labels.
            string longRowsInfo = "", longMappedInfo = "", longUnmappedInfo = "", longReqInfo = "";
            // Row count text.
            longRowsInfo = $"Tổng số dòng: {totalRows:N0}";
            // Mapped count text.
            longMappedInfo = $"Đã map: {mapped}/{totalCols}";
            // Unmapped count text.
            longUnmappedInfo = $"Chưa map: {unmapped}";
            
            // Shows a green tick and hides the alert when the required field is mapped.
            if (reqMapped)
            {
                // Text shown when the required field is mapped.
                longReqInfo = $"Cột bắt buộc [{reqCol}]: ✔ Khớp";
                // Green for mapped.
                lblRequiredStat.ForeColor = Color.Green;
                // No warning is needed.
                lblMappingAlert.Visible = false;
            }
            else
            {
                // Shows a red mark and the yellow alert naming the missing field.
                longReqInfo = $"Cột bắt buộc [{reqCol}]: ❌ Chưa map!";
                // Red for missing.
                lblRequiredStat.ForeColor = Color.Red;
                // The alert names the field by its display name.
                lblMappingAlert.Text = $"⚠️ Cảnh báo: Bạn chưa map cột bắt buộc [{currentTemplate.RequiredCodeDisplayName}]. Vui lòng chọn cột tương ứng.";
                // The alert is shown.
                lblMappingAlert.Visible = true;
            }

            // The labels' text is set before repositioning so their auto-sized widths are current.
            lblTotalRowsStat.Text = longRowsInfo;
            // Mapped count label.
            lblMappedColsStat.Text = longMappedInfo;
            // Unmapped count label.
            lblUnmappedColsStat.Text = longUnmappedInfo;
            // Required-field label.
            lblRequiredStat.Text = longReqInfo;

            // Places the auto-sized labels left to right after the header checkbox, with 20 then
            // 15 pixel gaps, so longer text does not overlap the next label.
            lblTotalRowsStat.Left = chkHeader.Right + 20;
            // After the row count.
            lblMappedColsStat.Left = lblTotalRowsStat.Right + 15;
            // After the mapped count.
            lblUnmappedColsStat.Left = lblMappedColsStat.Right + 15;
            // After the unmapped count.
            lblRequiredStat.Left = lblUnmappedColsStat.Right + 15;
        }

        /// <summary>
        /// Runs the template's automatic matching again and writes its matches into the grid.
        /// </summary>
        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            // The dictionary is replaced, so earlier manual choices are dropped from it.
            dicColumnsMap = currentTemplate.BuildColumnMappings(currentExcelTable);
            // The grid's bound table from PrepareStep2Mapping.
            DataTable dt = gColumns.DataSource as DataTable;
            // Only when the grid is bound.
            if (dt != null)
            {
                // Rows are rewritten in place.
                foreach (DataRow dr in dt.Rows)
                {
                    // The key used for the lookup.
                    string sheetCol = TalriRo.CoreCols.GetString("SheetColumn", dr);
                    // Only rows the fresh mapping names get their DbColumn cell rewritten.
                    if (dicColumnsMap.TryGetValue(sheetCol, out string mapped))
                    {
                        // The matched field.
                        dr["DbColumn"] = mapped;
                    }
                }
                // Marks the edits as unchanged.
                dt.AcceptChanges();
                // Repaints the grid with the new values.
                gColumns.Refresh();
            }

            // Refreshes the counts.
            UpdateMappingStats();
        }

        /// <summary>
        /// Clears every field mapping. Transforms stay as they are.
        /// </summary>
        private void btnResetMap_Click(object sender, EventArgs e)
        {
            // Empties the map.
            dicColumnsMap.Clear();
            // The grid's bound table.
            DataTable dt = gColumns.DataSource as DataTable;
            // Only when the grid is bound.
            if (dt != null)
            {
                // Every row becomes "skip".
                foreach (DataRow dr in dt.Rows)
                {
                    // Empty means not imported.
                    dr["DbColumn"] = "";
                }
                // Marks the edits as unchanged.
                dt.AcceptChanges();
                // Repaints the grid.
                gColumns.Refresh();
            }

            // After a reset the required field is unmapped, so the alert appears.
            UpdateMappingStats();
        }

        /// <summary>
        /// Gate for leaving step 2. The only hard rule is that the required field is mapped.
        /// </summary>
        private bool ValidateMappingStep()
        {
            // The field that must be mapped.
            string reqCol = currentTemplate.RequiredCodeColumn;
            // Same test as in UpdateMappingStats.
            bool reqMapped = dicColumnsMap.Values.Any(v => string.Equals(v, reqCol, StringComparison.OrdinalIgnoreCase));

            // Blocks the step when the field is not mapped.
            if (!reqMapped)
            {
                // Names both the display name and the column code.
                PrineVo.Views.Msg.Warning($"Bạn chưa map cột bắt buộc [{currentTemplate.RequiredCodeDisplayName}] ({reqCol}). Vui lòng chọn cột đối chiếu trước khi tiếp tục.");
                // Stays on step 2.
                return false;
            }

            // Assign the target price list code
            if (SelectedImportType == ImportType.BangGia)
            {
                // The target list is copied onto the price-list template here, before the preview
                // and import use it.
                if (currentTemplate is Sydara.PosDanhMuc.ImportBangGiaTemplate bTemplate)
                {
                    // The list picked in step 1.
                    bTemplate.MaBG = cboBangGiaTarget.SelectedValue;
                }
            }

            // Mapping accepted.
            return true;
        }

        // ====================================================================
        // STEP 3: PREVIEW & VALIDATION
        // ====================================================================

        private void PrepareStep3Preview()
        {
            // Transforms are applied to a copy, so currentExcelTable keeps the raw text and a
            // later rebuild starts from unmodified data. The template then turns the transformed
            // sheet and the mapping into the preview table.
            dtPreviewTable = currentTemplate.CreatePreviewTable(ApplyTransforms(currentExcelTable), dicColumnsMap);

            // Add validation columns
            if (!dtPreviewTable.Columns.Contains("RowStatus"))
                PrineVo.DataUtil.AddColumn(dtPreviewTable, "RowStatus", typeof(string));
            // The column is added only if the template's table lacks it.
            if (!dtPreviewTable.Columns.Contains("ValidationMsg"))
                PrineVo.DataUtil.AddColumn(dtPreviewTable, "ValidationMsg", typeof(string));

            // The field every row must have.
            string reqCol = currentTemplate.RequiredCodeColumn;
            // Rows marked OK.
            int validCount = 0;
            // Rows marked ERROR.
            int errorCount = 0;

            // A row is OK when its required field has non-blank text after trimming; otherwise it
            // is ERROR. This is the only validation made here.
            foreach (DataRow dr in dtPreviewTable.Rows)
            {
                // If the preview table has no required column at all, every row becomes ERROR.
                string codeVal = dr.Table.Columns.Contains(reqCol) ? dr[reqCol]?.ToString()?.Trim() : "";
                // Blank code.
                if (string.IsNullOrEmpty(codeVal))
                {
                    // The row is marked as an error.
                    dr["RowStatus"] = "ERROR";
                    // The message names the missing code's display name.
                    dr["ValidationMsg"] = "Thiếu mã (" + currentTemplate.RequiredCodeDisplayName + ")";
                    // One more error row.
                    errorCount++;
                }
                else
                {
                    // The row is marked as valid.
                    dr["RowStatus"] = "OK";
                    // Message for a valid row.
                    dr["ValidationMsg"] = "Hợp lệ";
                    // One more valid row.
                    validCount++;
                }
            }

            // Drawing is suspended while rebinding and formatting.
            gPreview.Redraw = false;
            try
            {
                // Binds the preview rows.
                gPreview.DataSource = dtPreviewTable;
                // The template may name a saved grid layout.
                string gridName = currentTemplate?.GridName;
                // Uses the template's layout when it names one.
                if (!string.IsNullOrEmpty(gridName))
                {
                    // Applies that layout.
                    gPreview.SetFormatGrid(gridName, 0);
                }
                else
                {
                    // An empty name is passed when the template has none.
                    gPreview.SetFormatGrid("", 0);
                }

                // Style columns
                if (gPreview.Cols.Contains("ValidationMsg"))
                {
                    // The validation message gets the "Trạng thái" caption.
                    gPreview.Cols["ValidationMsg"].Caption = "Trạng thái";
                    // Forced visible, in case the layout hides it.
                    gPreview.Cols["ValidationMsg"].Visible = true;
                    // Moves next to the first column so the status is seen without scrolling.
                    if (gPreview.Cols.Count > 1)
                        gPreview.Cols["ValidationMsg"].Move(1);
                }

                // ENSURE mapped database columns are visible in preview grid
                if (dicColumnsMap != null)
                {
                    // Runs after the layout is applied, so each mapped field present in the
                    // preview is visible even if the layout hides it.
                    foreach (string dbCol in dicColumnsMap.Values)
                    {
                        // Skipped columns and fields absent from the preview are ignored.
                        if (!string.IsNullOrWhiteSpace(dbCol) && gPreview.Cols.Contains(dbCol))
                        {
                            // The mapped field is shown.
                            gPreview.Cols[dbCol].Visible = true;
                        }
                    }
                }
            }
            finally
            {
                // Drawing resumes even if formatting threw.
                gPreview.Redraw = true;
            }

            // Summary stats
            radFilterAll.Text = $"Tất cả dòng ({dtPreviewTable.Rows.Count:N0})";
            // Counts come from the validation loop above.
            radFilterValid.Text = $"Dòng hợp lệ ({validCount:N0})";
            // Invalid row count.
            radFilterInvalid.Text = $"Dòng có lỗi ({errorCount:N0})";
            // Summary line above the grid.
            lblPreviewSummary.Text = $"Sẵn sàng import: {validCount:N0} hợp lệ / {errorCount:N0} có lỗi";
        }

        /// <summary>
        /// Returns a copy of the sheet with each column's transform applied. For example, " ab "
        /// becomes "ab" with Trim and " AB " with Upper.
        /// </summary>
        private DataTable ApplyTransforms(DataTable source)
        {
            // Copy keeps the source rows unchanged.
            DataTable dt = source.Copy();
            // One pass per transform entry.
            foreach (var kv in dicTransformsMap)
            {
                // Entries for columns not in this table are skipped.
                if (!dt.Columns.Contains(kv.Key)) continue;
                // Each row of that column.
                foreach (DataRow dr in dt.Rows)
                {
                    // Empty cells stay DBNull.
                    if (dr[kv.Key] == DBNull.Value) continue;
                    // The cell text.
                    string v = dr[kv.Key].ToString();
                    // Any code other than Trim, Upper or Lower, including None, leaves the value
                    // unchanged. Upper and Lower use the current culture.
                    if (kv.Value == "Trim") dr[kv.Key] = v.Trim();
                    else if (kv.Value == "Upper") dr[kv.Key] = v.ToUpper();
                    else if (kv.Value == "Lower") dr[kv.Key] = v.ToLower();
                }
            }
            // The transformed copy.
            return dt;
        }

        /// <summary>
        /// Wired to all three filter buttons, so it runs for the button being unchecked too. Both
        /// calls set the same filter.
        /// </summary>
        private void FilterPreview_CheckedChanged(object sender, EventArgs e)
        {
            // Nothing to filter before step 3 has built the preview.
            if (dtPreviewTable == null) return;

            if (radFilterValid.Checked)
            {
                // Shows only rows that passed validation.
                dtPreviewTable.DefaultView.RowFilter = "RowStatus = 'OK'";
            }
            else if (radFilterInvalid.Checked)
            {
                // Shows only rows with a missing code.
                dtPreviewTable.DefaultView.RowFilter = "RowStatus = 'ERROR'";
            }
            else
            {
                // "1=1" matches every row, which shows the whole table again.
                dtPreviewTable.DefaultView.RowFilter = "1=1";
            }
        }

        // ====================================================================
        // STEP 4: IMPORT EXECUTION
        // ====================================================================

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Requires a built, non-empty preview.
            if (dtPreviewTable == null || dtPreviewTable.Rows.Count == 0)
            {
                // Nothing to import.
                PrineVo.Views.Msg.Warning("Không có dữ liệu để import.");
                // Stays on step 3.
                return;
            }

            // Assign active price lists
            if (currentTemplate is Sydara.PosDanhMuc.ImportHangHoaTemplate hTemplate)
            {
                // Keyed by price-list code. If the same list is picked in two combos, the later
                // assignment wins: Le overrides Si and Mua overrides both.
                var gias = new Dictionary<string, PrineVo.LoaiBangGia>();
                // The sale price list.
                if (!cboBGSi.IsEmpty) gias[cboBGSi.SelectedValue] = PrineVo.LoaiBangGia.GiaBan;
                // The retail price list.
                if (!cboBGLe.IsEmpty) gias[cboBGLe.SelectedValue] = PrineVo.LoaiBangGia.GiaLe;
                // The purchase price list.
                if (!cboBGMua.IsEmpty) gias[cboBGMua.SelectedValue] = PrineVo.LoaiBangGia.GiaMua;
                // An empty dictionary is assigned when no combo has a value.
                hTemplate.Gias = gias;
            }

            // Switches to step 4 before importing, so the progress panel is visible and Back is
            // disabled during the import.
            currentStep = 4;
            // Shows the progress panel.
            UpdateStepUI();

            // Runs the import on this call path.
            ExecuteBatchImport();
        }

        private void ExecuteBatchImport()
        {
            // The progress bar runs from 0 to the number of preview rows.
            int totalRows = dtPreviewTable.Rows.Count;
            // Start of the range.
            pgrImport.Minimum = 0;
            // End of the range.
            pgrImport.Maximum = totalRows;
            // Starts empty.
            pgrImport.Value = 0;

            // Status text while importing.
            lblProgressStatus.Text = "Đang thực hiện import dữ liệu vào SQL Server...";
            // Blue while running.
            lblProgressStatus.ForeColor = Color.FromArgb(26, 92, 246);

            // Holds every preview row with its outcome, for the Excel export.
            dtLogTable = new DataTable();
            // Sequence number.
            PrineVo.DataUtil.AddColumn(dtLogTable, "STT", typeof(int));
            // Required code.
            PrineVo.DataUtil.AddColumn(dtLogTable, "Code", typeof(string));
            // Outcome text.
            PrineVo.DataUtil.AddColumn(dtLogTable, "Status", typeof(string));
            // Message.
            PrineVo.DataUtil.AddColumn(dtLogTable, "Message", typeof(string));

            // Dynamic Error/Log Grid rows
            DataTable dtErrorLog = new DataTable();
            // Same columns as the full log, but only ERROR rows go here. This is what gLog shows.
            PrineVo.DataUtil.AddColumn(dtErrorLog, "STT", typeof(int));
            // Code column.
            PrineVo.DataUtil.AddColumn(dtErrorLog, "Code", typeof(string));
            // Status column.
            PrineVo.DataUtil.AddColumn(dtErrorLog, "Status", typeof(string));
            // Message column.
            PrineVo.DataUtil.AddColumn(dtErrorLog, "Message", typeof(string));

            // The required field, used for the code column.
            string reqCol = currentTemplate.RequiredCodeColumn;
            // Rows logged as saved.
            int successCount = 0;
            // Rows logged as failed.
            int failCount = 0;

            // A failure inside ImportRows skips the log loop and shows an error. The finally block
            // binds the error grid in every case.
            try
            {
                // The whole preview table, ERROR rows included, goes to the template. Progress
                // arrives through the callback as a running processed count.
                currentTemplate.ImportRows(dtPreviewTable, new Action<int>(processedCount => 
                {
                    // The callback may come from another thread, so UI updates are sent back to
                    // the form's thread.
                    if (this.InvokeRequired)
                    {
                        // Runs the update on the UI thread.
                        this.Invoke((MethodInvoker)(() => UpdateImportProgress(processedCount, totalRows)));
                    }
                    else
                    {
                        // Already on the UI thread.
                        UpdateImportProgress(processedCount, totalRows);
                    }
                }));

                // Fill logs from preview table
                foreach (DataRow dr in dtPreviewTable.Rows)
                {
                    // The log row is built from the preview row after ImportRows returns. The
                    // Lỗi/Thành công status comes from the step-3 RowStatus, not from a result
                    // reported by ImportRows.
                    DataRow logDr = dtLogTable.NewRow();
                    // Sequence numbers start at 1 because the count is read before the row is
                    // added.
                    logDr["STT"] = dtLogTable.Rows.Count + 1;
                    // The code is left empty when the preview has no required column.
                    string codeVal = dr.Table.Columns.Contains(reqCol) ? dr[reqCol]?.ToString() : "";
                    // The code is stored in the log row.
                    logDr["Code"] = codeVal;

                    // Status set in PrepareStep3Preview.
                    string rowStatus = dr["RowStatus"]?.ToString();
                    // Rows that failed validation are logged as errors.
                    if (rowStatus == "ERROR")
                    {
                        // One more failure.
                        failCount++;
                        // Error status text.
                        logDr["Status"] = "Lỗi";
                        // The validation message, with a fallback text.
                        logDr["Message"] = dr["ValidationMsg"]?.ToString() ?? "Không thể import";
                        // Added to the full log.
                        dtLogTable.Rows.Add(logDr);

                        // Add to ERROR ONLY Grid
                        DataRow errDr = dtErrorLog.NewRow();
                        // The error grid numbers its own rows 1, 2, 3 and so on.
                        errDr["STT"] = dtErrorLog.Rows.Count + 1;
                        // Same code as the full log.
                        errDr["Code"] = codeVal;
                        // Same status.
                        errDr["Status"] = "Lỗi";
                        // Same message.
                        errDr["Message"] = dr["ValidationMsg"]?.ToString() ?? "Không thể import";
                        // Added to the error list.
                        dtErrorLog.Rows.Add(errDr);
                    }
                    else
                    {
                        // One more success.
                        successCount++;
                        // Success status text.
                        logDr["Status"] = "Thành công";
                        // Success message.
                        logDr["Message"] = "Đã lưu";
                        // Added to the full log.
                        dtLogTable.Rows.Add(logDr);
                    }
                }

                // Finalize progress
                pgrImport.Value = totalRows;
                // Finished text.
                lblProgressStatus.Text = "✔ Hoàn tất quá trình import dữ liệu!";
                // Green on completion.
                lblProgressStatus.ForeColor = Color.Green;
                // The bar and count are forced to 100%, whatever the last callback reported.
                lblProgressCount.Text = $"Tiến độ: {totalRows}/{totalRows} dòng (100%)";

                // The summary text and colour depend on whether any row was ERROR.
                if (failCount == 0)
                {
                    // All rows succeeded.
                    lblResultSummary.Text = $"✔ Import thành công tất cả {successCount:N0} / {totalRows:N0} dòng (Không có dòng bị lỗi).";
                    // Green.
                    lblResultSummary.ForeColor = Color.Green;
                }
                else
                {
                    // Some rows failed.
                    lblResultSummary.Text = $"⚠️ Import hoàn tất: {successCount:N0} dòng thành công, {failCount:N0} dòng thất bại (Xem danh sách lỗi bên dưới).";
                    // Orange for partial success.
                    lblResultSummary.ForeColor = Color.FromArgb(180, 80, 0);
                }

                // Shown after the labels are updated, even when some rows were logged as errors.
                PrineVo.Views.Msg.SaveOk();
            }
            catch (Exception ex)
            {
                // Only the message is logged.
                log.Error("Import error: {0}", ex.Message);
                // Failure text.
                lblProgressStatus.Text = "❌ Xảy ra lỗi trong quá trình import!";
                // Red on failure.
                lblProgressStatus.ForeColor = Color.Red;
                // The exception message is shown in the summary.
                lblResultSummary.Text = "Lỗi: " + ex.Message;
                // Red summary.
                lblResultSummary.ForeColor = Color.Red;
                // The user is also warned in a message box.
                PrineVo.Views.Msg.Warning("Xảy ra lỗi trong quá trình import: " + ex.Message, ex);
            }
            finally
            {
                // Display only error logs
                gLog.Redraw = false;
                // Drawing is suspended while binding, and resumes in the inner finally.
                try
                {
                    // After a failure inside ImportRows the error table is still empty, so the
                    // grid shows no rows.
                    gLog.DataSource = dtErrorLog;
                    // An empty layout name is passed, then columns are captioned one by one below.
                    gLog.SetFormatGrid("", 0);
                    // Sequence column.
                    if (gLog.Cols.Contains("STT")) gLog.Column("STT").Caption("STT").Width(50);
                    // The code caption includes the template's display name for the required
                    // field.
                    if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã [" + currentTemplate.RequiredCodeDisplayName + "]").Width(150);
                    // Status column.
                    if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                    // Message column.
                    if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
                }
                finally
                {
                    // Drawing resumes even if formatting threw.
                    gLog.Redraw = true;
                }
            }
        }

        /// <summary>
        /// Updates the progress bar and count text. Counts above the total are capped. For example,
        /// 37 of 150 gives (int)(37.0/150*100) = 24%.
        /// </summary>
        private void UpdateImportProgress(int processed, int total)
        {
            // Keeps the bar inside its maximum.
            if (processed > total) processed = total;
            // Moves the bar.
            pgrImport.Value = processed;
            // A total of 0 shows 0% instead of dividing by zero.
            int pct = total > 0 ? (int)((double)processed / total * 100) : 0;
            // Progress text.
            lblProgressCount.Text = $"Tiến độ: Đang xử lý {processed} / {total} dòng ({pct}%)";
            // Processes pending window messages so the bar and label repaint while the import runs
            // on the UI thread.
            Application.DoEvents();
        }

        /// <summary>
        /// Writes the full log (all rows, not just the errors shown in gLog) to a chosen .xlsx and
        /// opens it.
        /// </summary>
        private void btnExportLog_Click(object sender, EventArgs e)
        {
            // The log is null before any import and empty if ImportRows threw.
            if (dtLogTable == null || dtLogTable.Rows.Count == 0)
            {
                // Nothing to export.
                PrineVo.Views.Msg.Warning("Chưa có log kết quả để xuất Excel.");
                // Nothing is written.
                return;
            }

            try
            {
                // The default name carries the local time, so repeated exports do not collide.
                var sfd = new SaveFileDialog
                {
                    Filter = "Excel Files (*.xlsx)|*.xlsx",
                    FileName = $"ImportLog_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx"
                };

                // Cancelling the dialog writes nothing.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The package is created for the chosen path and saved there.
                    using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(sfd.FileName)))
                    {
                        // One sheet holds the whole log.
                        var ws = package.Workbook.Worksheets.Add("ImportLog");
                        // true writes the column names as a header row at A1, with data from row
                        // 2.
                        ws.Cells["A1"].LoadFromDataTable(dtLogTable, true);
                        package.Save();
                    }

                    // Opens the saved file with its default handler.
                    System.Diagnostics.Process.Start(sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                // Any failure while writing or opening is shown as a warning.
                PrineVo.Views.Msg.Warning("Không thể xuất file Excel log.", ex);
            }
        }

        /// <summary>
        /// Opens a copy of a fixed sample workbook, whichever import type is selected.
        /// </summary>
        private void lnkDownloadTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any failure gives the same generic warning.
            try
            {
                // The file name is fixed; the helper returns the path of the copy.
                string path = PrineVo.ImportExport.ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                // Opens the copy with its default handler.
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                // The exception detail is not shown.
                PrineVo.Views.Msg.Warning("Không mở được file Excel mẫu.");
            }
        }

        /// <summary>
        /// Joins the first maxSamples non-blank trimmed values of a column with " | ", for example
        /// "A01 | A02 | A05". Blank cells are skipped, so they do not use up the sample count.
        /// </summary>
        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples)
        {
            // A missing table, empty name or unknown column gives an empty string.
            if (dataTable == null || string.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
                return "";

            // Collects up to maxSamples values.
            List<string> samples = new List<string>();
            // Scans rows from the top.
            foreach (DataRow dr in dataTable.Rows)
            {
                // Values are trimmed before the blank test.
                string val = dr[columnName]?.ToString()?.Trim();
                // Only non-blank values count.
                if (!string.IsNullOrEmpty(val))
                {
                    // The value is kept.
                    samples.Add(val);
                    // Stops as soon as enough samples are found.
                    if (samples.Count >= maxSamples)
                        break;
                }
            }

            // Fewer than maxSamples values are joined as found; none gives "".
            return string.Join(" | ", samples);
        }

        /// <summary>
        /// Converts a 1-based column number to Excel letters using base-26 digits with no zero
        /// digit. Values of 0 or less give "".
        /// </summary>
        private string GetExcelColumnName(int index)
        {
            // No letter exists for 0 or less.
            if (index <= 0) return "";
            // Letters are prepended, least significant first.
            string colName = "";
            // Each pass produces one letter.
            while (index > 0)
            {
                // The decrement shifts each digit to 0..25. For example, 28: 27 gives 'B' and
                // leaves 1; then 0 gives 'A', so the result is "AB".
                index--;
                // 65 is 'A'.
                colName = ((char)(65 + index % 26)) + colName;
                // Moves on to the next digit.
                index /= 26;
            }
            // For example, 1 gives "A", 26 gives "Z" and 27 gives "AA".
            return colName;
        }
    }
}
