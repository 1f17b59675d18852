/*
 * Runs a four-step wizard that loads rows from one sheet of an Excel workbook, maps its columns
 * onto five fields, checks the rows against product keys in the database, and writes the prices
 * into the price table picked in the target combo. Step 1 reads the sheet into currentExcelTable.
 * Step 2 fills dicColumnsMap and dicTransformsMap from header-name matching and the mapping stored
 * under ImportMappingStorageKey; the mapping grid edits these dictionaries, and SaveMapping stores
 * them again. Step 3 validates a ten-row preview. Step 4 rebuilds and validates every row, then
 * sends the OK rows in chunks of 500 to a transaction that bulk-inserts new rows and updates
 * changed prices through a temp table. currentStep drives UpdateStepUI, and each step needs the
 * earlier step's fields to be filled first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo.ImportExport;
using OfficeOpenXml;
using PrineVo;
using PrineVo.RJControls;
using PrineVo.Sync;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Lookup.Handlers;
using NLog;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS209_ImportBangGia")]
    public class S00F_ImportBangGia : SydaraForm
    {
        /// <summary>
        /// The selected sheet as a table of string columns, named from the header row or from the
        /// sheet column numbers. LoadExcelData replaces it each time the file, sheet, header row or
        /// header checkbox changes. It becomes an empty table when reading fails, and the mapping,
        /// preview and import steps all read from it.
        /// </summary>
        private DataTable currentExcelTable;
        /// <summary>
        /// Rows for the DbColumn combo in the mapping grid: a blank Code meaning skip, followed by
        /// the five target field codes. PrepareStep2Mapping rebuilds it each time.
        /// </summary>
        private DataTable dtSchemaColumns;
        /// <summary>
        /// The validated step 3 preview. Its RowStatus column holds OK or ERROR, and the
        /// radio-button filter in FilterPreview_CheckedChanged reads that column.
        /// </summary>
        private DataTable dtPreviewTable;
        /// <summary>
        /// The full result log of the last import: validation errors, chunk failures and one row
        /// per inserted, updated or unchanged item. It is null until the first import runs, and
        /// btnExportLog_Click writes it out.
        /// </summary>
        private DataTable dtLogTable;

        /// <summary>
        /// LoadSavedMapping and SaveMapping both read and write the stored mapping under this key,
        /// and it becomes the Id of a new RowImportMapping when nothing is stored yet.
        /// </summary>
        private const string ImportMappingStorageKey = "S00F_ImportBangGia";

        private System.Windows.Forms.Panel pnlTopHeader;
        private System.Windows.Forms.Label lblStep1;
        private System.Windows.Forms.Label lblStep2;
        private System.Windows.Forms.Label lblStep3;
        private System.Windows.Forms.Label lblStep4;
        private System.Windows.Forms.Panel pnlBottomBar;
        private FontAwesome.Sharp.SecondaryButton btnCancel;
        private FontAwesome.Sharp.SecondaryButton btnBack;
        private FontAwesome.Sharp.NormalButton btnNext;
        private FontAwesome.Sharp.NormalButton btnImport;
        private System.Windows.Forms.Panel pnlMainContainer;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.GroupBox grpFileSelect;
        private PrineVo.SydaraFileUpload fileUpload;
        private PrineVo.SydaraComboBox cboSheet;
        private PrineVo.SydaraComboBox cboBangGiaTarget;
        private System.Windows.Forms.Label lblFileInfo;
        private System.Windows.Forms.Label lblDetectedRows;
        private System.Windows.Forms.Label lblDetectedCols;
        private System.Windows.Forms.LinkLabel lnkDownloadTemplate;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Panel pnlMappingSummary;
        private System.Windows.Forms.Label lblHeaderRowTitle;
        private PrineVo.TextEditor txtDocTuViTri;
        private System.Windows.Forms.CheckBox chkHeader;
        private System.Windows.Forms.Label lblTotalRowsStat;
        private System.Windows.Forms.Label lblMappedColsStat;
        private System.Windows.Forms.Label lblUnmappedColsStat;
        private System.Windows.Forms.Label lblRequiredStat;
        private System.Windows.Forms.Label lblAutoMappedStat;
        private FontAwesome.Sharp.NormalButton btnAutoMap;
        private FontAwesome.Sharp.SecondaryButton btnResetMap;
        private PrineVo.FlatGrid gColumns;
        private System.Windows.Forms.Label lblMappingAlert;
        private System.Windows.Forms.Panel pnlStep3;
        private System.Windows.Forms.Panel pnlPreviewFilter;
        private System.Windows.Forms.RadioButton radFilterAll;
        private System.Windows.Forms.RadioButton radFilterValid;
        private System.Windows.Forms.RadioButton radFilterInvalid;
        private System.Windows.Forms.Label lblPreviewSummary;
        private PrineVo.FlatGrid gPreview;
        private System.Windows.Forms.Panel pnlStep4;
        private System.Windows.Forms.Label lblProgressStatus;
        private System.Windows.Forms.Label lblProgressCount;
        private PrineVo.RJControls.FlatProgressBar pgrImport;
        private System.Windows.Forms.Label lblResultSummary;
        private PrineVo.FlatGrid gLog;
        private FontAwesome.Sharp.SecondaryButton btnExportLog;

        /// <summary>
        /// When not empty, the form load handler selects this value in cboBangGiaTarget, so the
        /// wizard opens with a target already chosen.
        /// </summary>
        public string InitialMaBG { get; set; }

        /// <summary>
        /// Chains with an empty code, so on load nothing is preselected in the target combo.
        /// </summary>
        public S00F_ImportBangGia() : this("") { }

        /// <summary>
        /// The wizard step, from 1 to 4. Only btnNext_Click, btnBack_Click and btnImport_Click
        /// change it, and each change is followed by UpdateStepUI.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Maps a sheet column name to a target field code, and an empty string means the column is
        /// skipped. Keys compare with OrdinalIgnoreCase, so "Giá" and "GIÁ" share one entry.
        /// Entries loaded from storage can name columns that the current sheet lacks;
        /// CreatePreviewTable passes over those.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a sheet column name to one of None, Trim, Upper or Lower. CreatePreviewTable
        /// applies the matching string change before it converts the value.
        /// </summary>
        private Dictionary<string, string> dicTransformsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Set only when the user types in txtDocTuViTri. While it is true, ReadDataTableFromSheet
        /// uses the typed row as the header row. Loading a new file or picking another sheet clears
        /// it.
        /// </summary>
        private bool isUserEditedHeader = false;
        /// <summary>
        /// Set around each write the code makes to txtDocTuViTri, so the text-changed handler does
        /// not take that write as a user edit and start a second reload. The chkHeader handler
        /// checks it as well.
        /// </summary>
        private bool isInternalHeaderUpdating = false;
        /// <summary>
        /// Set while LoadExcelSheets fills and selects cboSheet, so the sheet handler does not
        /// reload for each change the code makes. LoadExcelSheets then loads the data once at the
        /// end.
        /// </summary>
        private bool isInternalSheetUpdating = false;

        /// <summary>
        /// Holds the components that Dispose releases when the form is disposed.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first so the controls exist before anything touches them. A
        /// null code is stored as an empty string, which the load handler takes as no preselection.
        /// </summary>
        public S00F_ImportBangGia(string mabg)
        {
            InitializeComponent();
            this.InitialMaBG = mabg ?? "";
        }

        /// <summary>
        /// SetupLookups runs before the target value is assigned, so the combo already has its
        /// lookup type when InitialMaBG is selected. UpdateStepUI then shows only step 1.
        /// </summary>
        private void S02F_ImportBangGiaStepper_Load(object sender, EventArgs e)
        {
            SetupLookups();
            SetupGrids();
            
            if (!string.IsNullOrEmpty(InitialMaBG))
            {
                cboBangGiaTarget.SelectedValue = InitialMaBG;
            }
            
            UpdateStepUI();
        }

        private void SetupLookups()
        {
            // The lookup type tells the target combo where its choices come from. Its selected
            // value later becomes MaBG for every imported row.
            cboBangGiaTarget.LookupKey = typeof(LookupBangGiaImport);
        }

        /// <summary>
        /// Only the mapping grid can be edited. Its AfterEdit handler writes each committed cell
        /// into the mapping dictionaries at once, so the statistics follow the user's choices
        /// without waiting for SaveMapping.
        /// </summary>
        private void SetupGrids()
        {
            gColumns.AllowEditing = true;
            gColumns.ExtendLastCol = true;
            gColumns.AfterEdit += GColumns_AfterEdit;

            gPreview.AllowEditing = false;
            gPreview.ExtendLastCol = false;

            gLog.AllowEditing = false;
            gLog.ExtendLastCol = true;
        }

        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            LoadExcelSheets();
        }

        /// <summary>
        /// Runs when a file is picked. It returns silently when the path is empty or the file does
        /// not exist. The header-row box is cleared and the user-edit flag reset, so the new file's
        /// header row is detected rather than copied from the last file. The sheet list fills under
        /// isInternalSheetUpdating, and a single LoadExcelData call at the end loads the chosen
        /// sheet.
        /// </summary>
        private void LoadExcelSheets()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
                return;

            try
            {
                isUserEditedHeader = false;
                isInternalHeaderUpdating = true;
                txtDocTuViTri.Text = "";
                isInternalHeaderUpdating = false;

                var fi = new FileInfo(fileUpload.SelectedFile);
                // Shows the size in KB with one decimal. For example, 2560 bytes gives 2560 /
                // 1024.0 = 2.5, shown as 2.5 KB with the current culture's decimal separator.
                lblFileInfo.Text = $"Kích thước file: {fi.Length / 1024.0:N1} KB";

                isInternalSheetUpdating = true;
                // The reader is disposed here, before LoadExcelData opens the same file again with
                // its own reader.
                using (var reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    cboSheet.DataSource = reader.GetTableSheet();
                }

                if (cboSheet.HasData)
                {
                    var sheetsTable = cboSheet.DataSource;
                    // A sheet whose Code is BangGia is chosen first. Otherwise the first sheet in
                    // the list is taken.
                    if (sheetsTable != null && sheetsTable.SelectOne("Code='BangGia'") != null)
                    {
                        cboSheet.SelectedValue = "BangGia";
                    }
                    else
                    {
                        cboSheet.SelectFirstItem();
                    }
                }
                isInternalSheetUpdating = false;

                LoadExcelData();
            }
            catch (Exception ex)
            {
                // Clears the flag on failure too. Otherwise every later sheet change would be
                // ignored.
                isInternalSheetUpdating = false;
                Msg.Warning("Không đọc được file Excel.", ex);
            }
        }

        /// <summary>
        /// A sheet picked by the user clears the header-row edit, so the new sheet gets its own
        /// detected header row. Data reloads only in steps 1 and 2. In step 2 the mapping is also
        /// rebuilt from name matching and the stored mapping, which replaces grid choices not yet
        /// saved.
        /// </summary>
        private void cboSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isInternalSheetUpdating) return;

            isUserEditedHeader = false;
            if (currentStep == 1 || currentStep == 2)
            {
                LoadExcelData();
                if (currentStep == 2)
                {
                    PrepareStep2Mapping();
                }
            }
        }

        /// <summary>
        /// Each change to the text marks the header row as set by the user and reloads the sheet.
        /// In step 2 it also rebuilds the mapping grid for the new column names. Text that is not a
        /// valid row number falls back to detection inside ReadDataTableFromSheet.
        /// </summary>
        private void txtDocTuViTri_TextChanged(object sender, EventArgs e)
        {
            if (isInternalHeaderUpdating) return;

            isUserEditedHeader = true;
            if (currentStep == 1 || currentStep == 2)
            {
                LoadExcelData();
                if (currentStep == 2)
                {
                    PrepareStep2Mapping();
                }
            }
        }

        /// <summary>
        /// Switching between a header row and plain data reloads with the same header-row value. It
        /// leaves isUserEditedHeader as it is.
        /// </summary>
        private void chkHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (isInternalHeaderUpdating) return;

            if (currentStep == 1 || currentStep == 2)
            {
                LoadExcelData();
                if (currentStep == 2)
                {
                    PrepareStep2Mapping();
                }
            }
        }

        /// <summary>
        /// Returns without change when there is no readable file or no selected sheet. On success,
        /// the two detected-count labels show the new table's size. On an exception the table
        /// becomes empty with zero columns, and the labels keep their old text.
        /// </summary>
        private void LoadExcelData()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile) || cboSheet.IsEmpty)
                return;

            try
            {
                // The reader's sheet index starts at 1 while the combo index starts at 0, so combo
                // index 0 opens sheet 1. This relies on the combo listing sheets in workbook
                // order.
                var sheetIndex = cboSheet.SelectedIndex + 1;
                using (var xls = new XlsxReader(fileUpload.SelectedFile))
                {
                    var sheet = xls.SheetReader(sheetIndex);
                    currentExcelTable = ReadDataTableFromSheet(sheet);
                }

                if (currentExcelTable != null)
                {
                    lblDetectedRows.Text = $"Số dòng phát hiện: {currentExcelTable.Rows.Count:N0}";
                    lblDetectedCols.Text = $"Số cột phát hiện: {currentExcelTable.Columns.Count:N0}";
                }
            }
            catch (Exception ex)
            {
                currentExcelTable = new DataTable();
                log.Error("LoadExcelData error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Builds a string table from the sheet's used range (Dimension). An empty or missing
        /// worksheet gives an empty table. The header row is picked first, and it also decides
        /// where the data starts.
        /// </summary>
        private DataTable ReadDataTableFromSheet(XlsxSheetReader sheet)
        {
            var ws = sheet?.Worksheet;
            if (ws == null || ws.Dimension == null)
                return new DataTable();

            // Empty or non-numeric text becomes 0, which never passes the range checks below.
            int selectedRow = Fields.ToInt(txtDocTuViTri.Text, 0);
            int headerRowIndex = 1;

            // A typed row wins only when it is inside the used range. For example, typing 50 into
            // a sheet whose last row is 40 falls through to detection.
            if (isUserEditedHeader && selectedRow >= 1 && selectedRow <= ws.Dimension.End.Row)
            {
                headerRowIndex = selectedRow;
            }
            else
            {
                // The row of BeginCell is written back into the box under the internal flag, so
                // the user sees the detected row and no reload is triggered. For example, if
                // BeginCell is in row 4, the header is row 4 and the data starts at row 5.
                var firstCell = sheet.BeginCell();
                if (firstCell != null && firstCell.Row > 0)
                {
                    headerRowIndex = firstCell.Row;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = headerRowIndex.ToString();
                    isInternalHeaderUpdating = false;
                }
                else if (selectedRow >= 1)
                {
                    headerRowIndex = selectedRow;
                }
                else
                {
                    headerRowIndex = 1;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = "1";
                    isInternalHeaderUpdating = false;
                }
            }

            bool hasHeader = chkHeader.Checked;
            DataTable table = new DataTable();
            var colMapping = new Dictionary<int, string>();
            
            int startCol = ws.Dimension.Start.Column;
            int endCol = ws.Dimension.End.Column;

            // Header names are the trimmed cell text. A blank header cell becomes "Cột" plus its
            // sheet column number. A repeated name gets a counter: three headers named Gia become
            // Gia, Gia_1 and Gia_2. This keeps every DataColumn name unique, and the mapping
            // dictionaries rely on that because they are keyed by name.
            if (hasHeader)
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    object cellVal = ws.Cells[headerRowIndex, c].Value;
                    string colName = cellVal?.ToString()?.Trim();
                    if (string.IsNullOrEmpty(colName))
                        colName = $"Cột {c}";

                    string originalName = colName;
                    int duplicateCount = 1;
                    while (table.Columns.Contains(colName))
                    {
                        colName = $"{originalName}_{(duplicateCount++)}";
                    }

                    table.Columns.Add(colName);
                    // Keyed by the column's zero-based offset from the range's start column, so
                    // the data loop below can find the name for each sheet column.
                    colMapping[c - startCol] = colName;
                }
            }
            else
            {
                // With no header row, every column is named by its sheet column number, and the
                // row chosen as header row is read as data.
                for (int c = startCol; c <= endCol; c++)
                {
                    string colName = $"Cột {c}";
                    table.Columns.Add(colName);
                    colMapping[c - startCol] = colName;
                }
            }

            // With the header on and header row 3, data starts at row 4. With it off, data starts
            // at row 3 itself. Rows above the header row are never read.
            int firstDataRow = hasHeader ? headerRowIndex + 1 : headerRowIndex;
            int lastRow = ws.Dimension.End.Row;

            for (int r = firstDataRow; r <= lastRow; r++)
            {
                DataRow newRow = table.NewRow();
                bool hasDataInRow = false;

                for (int c = startCol; c <= endCol; c++)
                {
                    object cellVal = ws.Cells[r, c].Value;
                    if (cellVal != null)
                    {
                        // Every cell becomes a string. Dates use the fixed pattern dd/MM/yyyy
                        // HH:mm:ss, and other values use their default ToString.
                        string strVal = cellVal is DateTime dtVal ? dtVal.ToString("dd/MM/yyyy HH:mm:ss") : cellVal.ToString();
                        if (!string.IsNullOrEmpty(strVal))
                        {
                            int colIndex = c - startCol;
                            if (colMapping.TryGetValue(colIndex, out string colName))
                            {
                                newRow[colName] = strVal;
                                hasDataInRow = true;
                            }
                        }
                    }
                }
                
                // A row with no non-empty cell is dropped, so blank lines inside the range do not
                // count as rows and never reach validation.
                if (hasDataInRow)
                {
                    table.Rows.Add(newRow);
                }
            }

            return table;
        }

        /// <summary>
        /// Step labels are bold blue for the current step, green for steps already passed and gray
        /// for later ones. Step 4 is never green. Only the current step's panel is visible. Back
        /// works in steps 2 and 3. Next shows in steps 1 and 2, and Import only in step 3. In step
        /// 4 neither shows, and the cancel button gets the close caption.
        /// </summary>
        private void UpdateStepUI()
        {
            lblStep1.Font = new Font("Segoe UI", 9.75f, currentStep == 1 ? FontStyle.Bold : FontStyle.Regular);
            lblStep1.ForeColor = currentStep == 1 ? Color.FromArgb(26, 92, 246) : (currentStep > 1 ? Color.Green : Color.Gray);

            lblStep2.Font = new Font("Segoe UI", 9.75f, currentStep == 2 ? FontStyle.Bold : FontStyle.Regular);
            lblStep2.ForeColor = currentStep == 2 ? Color.FromArgb(26, 92, 246) : (currentStep > 2 ? Color.Green : Color.Gray);

            lblStep3.Font = new Font("Segoe UI", 9.75f, currentStep == 3 ? FontStyle.Bold : FontStyle.Regular);
            lblStep3.ForeColor = currentStep == 3 ? Color.FromArgb(26, 92, 246) : (currentStep > 3 ? Color.Green : Color.Gray);

            lblStep4.Font = new Font("Segoe UI", 9.75f, currentStep == 4 ? FontStyle.Bold : FontStyle.Regular);
            lblStep4.ForeColor = currentStep == 4 ? Color.FromArgb(26, 92, 246) : Color.Gray;

            pnlStep1.Visible = (currentStep == 1);
            pnlStep2.Visible = (currentStep == 2);
            pnlStep3.Visible = (currentStep == 3);
            pnlStep4.Visible = (currentStep == 4);

            btnBack.Enabled = (currentStep > 1 && currentStep < 4);
            if (currentStep < 4)
            {
                btnNext.Visible = (currentStep < 3);
                btnImport.Visible = (currentStep == 3);
            }
            else
            {
                btnNext.Visible = false;
                btnImport.Visible = false;
            }

            if (currentStep == 4)
                btnCancel.Text = "Đóng";
            else
                btnCancel.Text = "Hủy bỏ";
        }

        /// <summary>
        /// In step 1 the checks run in order: file, sheet, target, then a reload if the table has
        /// no columns, then at least one data row. The mapping is built before currentStep changes,
        /// so step 2 opens with a filled grid. In step 2, SaveMapping commits grid edits and stores
        /// the mapping before the preview reads the dictionaries. Step 3 has no visible Next
        /// button, so only the UI refresh runs there.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (currentStep == 1)
            {
                if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
                {
                    Msg.Warning("Vui lòng chọn file Excel cần import.", null);
                    return;
                }
                if (cboSheet.IsEmpty)
                {
                    Msg.Warning("Vui lòng chọn Sheet cần import.", null);
                    return;
                }
                if (cboBangGiaTarget.IsEmpty)
                {
                    Msg.Warning("Vui lòng chọn Bảng Giá cần nhập dữ liệu.", null);
                    return;
                }

                if (currentExcelTable == null || currentExcelTable.Columns.Count == 0)
                {
                    LoadExcelData();
                }
                if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
                {
                    Msg.Warning("File Excel không có dữ liệu.", null);
                    return;
                }

                PrepareStep2Mapping();
                currentStep = 2;
            }
            else if (currentStep == 2)
            {
                if (!ValidateMappingStep())
                    return;

                SaveMapping();
                PrepareStep3Preview();
                currentStep = 3;
            }

            UpdateStepUI();
        }

        /// <summary>
        /// Moves back one step without rebuilding anything, so the mapping grid keeps what the user
        /// left in it. After an import has begun in step 4, the wizard cannot go back.
        /// </summary>
        private void btnBack_Click(object sender, EventArgs e)
        {
            if (currentStep > 1 && currentStep < 4)
            {
                currentStep--;
                UpdateStepUI();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds the step 2 grid with one row per column of currentExcelTable. Each row shows the
        /// column letter, the sheet column name, up to three sample values, the mapped field and a
        /// transform. The map is first built from header names, then overwritten by non-blank
        /// stored entries. Transforms are cleared and filled only from storage. Finally the
        /// effective transform of every current column, None if missing, is written back into
        /// dicTransformsMap.
        /// </summary>
        private void PrepareStep2Mapping()
        {
            dtSchemaColumns = new DataTable();
            dtSchemaColumns.AddColumn("Code");
            dtSchemaColumns.AddColumn("Name");

            // The blank Code row lets the user unmap a column. Both UpdateMappingStats and
            // CreatePreviewTable count an empty DbColumn as unmapped.
            var rowEmpty = dtSchemaColumns.NewRow();
            rowEmpty["Code"] = "";
            rowEmpty["Name"] = "-- Bỏ qua (Không import) --";
            dtSchemaColumns.Rows.Add(rowEmpty);

            // These five codes are the only fields CreatePreviewTable builds, so a code added here
            // also needs a column there.
            var targetFields = new Dictionary<string, string>
            {
                { "MaHang", "MaHang (Mã hàng * Cột bắt buộc)" },
                { "TenHang", "TenHang (Tên hàng)" },
                { "DVT", "DVT (Đơn vị tính)" },
                { "MaDVT", "MaDVT (Mã đơn vị tính)" },
                { "Gia1", "Gia1 (Giá bán)" }
            };

            foreach (var kv in targetFields)
            {
                var row = dtSchemaColumns.NewRow();
                row["Code"] = kv.Key;
                row["Name"] = kv.Value;
                dtSchemaColumns.Rows.Add(row);
            }
            dtSchemaColumns.AcceptChanges();

            this.dicColumnsMap = AutoBuildColumnMappings(currentExcelTable);
            this.dicTransformsMap.Clear();

            // Runs after the name-based map, so a stored choice wins over a header-name match.
            // Blank stored entries are skipped, so a column saved as skipped gets its name-based
            // match back.
            LoadSavedMapping();

            var dtMapping = new DataTable();
            dtMapping.AddColumn("ExcelColumn");
            dtMapping.AddColumn("SheetColumn");
            dtMapping.AddColumn("DbColumn");
            dtMapping.AddColumn("Transform");
            dtMapping.AddColumn("SampleData");

            for (int i = 0; i < currentExcelTable.Columns.Count; i++)
            {
                var excelCol = currentExcelTable.Columns[i];
                var row = dtMapping.NewRow();
                // i + 1 is the column's 1-based position in currentExcelTable, so the first
                // detected column is labelled A.
                row["ExcelColumn"] = GetExcelColumnName(i + 1);
                row["SheetColumn"] = excelCol.ColumnName;
                row["SampleData"] = GetSampleData(currentExcelTable, excelCol.ColumnName, 3);

                if (dicColumnsMap.TryGetValue(excelCol.ColumnName, out string dbCol))
                {
                    row["DbColumn"] = dbCol;
                }
                else
                {
                    row["DbColumn"] = "";
                }

                string tr;
                if (dicTransformsMap.TryGetValue(excelCol.ColumnName, out tr))
                {
                    row["Transform"] = string.IsNullOrEmpty(tr) ? "None" : tr;
                }
                else
                {
                    row["Transform"] = "None";
                }

                dtMapping.Rows.Add(row);
                // Makes sure each current column has a transform entry, defaulting to None, even
                // when storage held nothing for it.
                dicTransformsMap[excelCol.ColumnName] = row["Transform"].ToString();
            }
            dtMapping.AcceptChanges();

            // Redraw is switched off while the data source and combos are rebound, and the finally
            // block turns it back on even if setup throws.
            gColumns.Redraw = false;
            try
            {
                gColumns.DataSource = dtMapping;
                // The lambda reads the field when the combo fetches, so it uses whichever schema
                // table the field holds at that moment.
                gColumns.RegisterComboGrid("DbColumn", cbo => cbo.WithFetchTable(() => dtSchemaColumns));
                // These four codes are the only values CreatePreviewTable acts on. Any other
                // transform value leaves the text unchanged.
                gColumns.RegisterComboGrid("Transform", cbo =>
                {
                    DataTable dtTrans = new DataTable();
                    dtTrans.AddColumn("Code");
                    dtTrans.AddColumn("Name");
                    dtTrans.Rows.Add("None", "Không biến đổi");
                    dtTrans.Rows.Add("Trim", "Xóa khoảng trắng thừa (Trim)");
                    dtTrans.Rows.Add("Upper", "CHỮ HOA (UPPER)");
                    dtTrans.Rows.Add("Lower", "chữ thường (lower)");
                    cbo.WithFetchTable(() => dtTrans);
                });

                if (gColumns.Cols.Contains("ExcelColumn")) gColumns.Column("ExcelColumn").Caption("Cột").Width(50);
                if (gColumns.Cols.Contains("SheetColumn")) gColumns.Column("SheetColumn").Caption("Tên cột trong Excel").Width(180);
                if (gColumns.Cols.Contains("SampleData")) gColumns.Column("SampleData").Caption("Dữ liệu mẫu (3 dòng đầu)").Width(250);
                if (gColumns.Cols.Contains("DbColumn")) gColumns.Column("DbColumn").Caption("Gắn vào trường hệ thống").Width(240);
                if (gColumns.Cols.Contains("Transform")) gColumns.Column("Transform").Caption("Xử lý chuỗi").Width(150);
            }
            finally
            {
                gColumns.Redraw = true;
            }

            UpdateMappingStats();
        }

        /// <summary>
        /// Merges the stored mapping into the current dictionaries. Entries with a blank key or
        /// value are skipped. Any failure is logged and ignored, which leaves the name-based
        /// mapping in place.
        /// </summary>
        private void LoadSavedMapping()
        {
            try
            {
                var savedMapping = ImportMappingStorage.Load(ImportMappingStorageKey);
                if (savedMapping != null)
                {
                    if (savedMapping.DetailMappings != null)
                    {
                        foreach (var kv in savedMapping.DetailMappings)
                        {
                            if (!string.IsNullOrEmpty(kv.Key) && !string.IsNullOrEmpty(kv.Value))
                            {
                                dicColumnsMap[kv.Key] = kv.Value;
                            }
                        }
                    }
                    if (savedMapping.TransformMappings != null)
                    {
                        foreach (var kv in savedMapping.TransformMappings)
                        {
                            if (!string.IsNullOrEmpty(kv.Key) && !string.IsNullOrEmpty(kv.Value))
                            {
                                dicTransformsMap[kv.Key] = kv.Value;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("LoadSavedMapping error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reads every grid row back into both dictionaries, so they match the grid even for edits
        /// that AfterEdit did not catch. A blank transform is stored as None. Rows with no sheet
        /// column name are skipped.
        /// </summary>
        private void SyncMappingFromGrid()
        {
            var dtMapping = gColumns.DataSource as DataTable;
            if (dtMapping != null)
            {
                foreach (DataRow row in dtMapping.Rows)
                {
                    string sheetCol = CoreCols.GetString("SheetColumn", row);
                    if (!string.IsNullOrEmpty(sheetCol))
                    {
                        string dbCol = CoreCols.GetString("DbColumn", row) ?? "";
                        dicColumnsMap[sheetCol] = dbCol;
                        string transform = CoreCols.GetString("Transform", row);
                        dicTransformsMap[sheetCol] = string.IsNullOrEmpty(transform) ? "None" : transform;
                    }
                }
            }
        }

        /// <summary>
        /// FinishEditing(true) runs first so a cell still being edited is committed to the
        /// DataTable before the sync reads it. The stored mapping is loaded and merged, not
        /// replaced, so entries for columns of other files are kept. An unmapped column is saved as
        /// an empty string. Errors are only logged, so the caller goes on to the next step either
        /// way.
        /// </summary>
        private void SaveMapping()
        {
            try
            {
                gColumns.FinishEditing(true);
                SyncMappingFromGrid();

                var mapping = ImportMappingStorage.Load(ImportMappingStorageKey) ?? new RowImportMapping { Id = ImportMappingStorageKey };

                if (mapping.DetailMappings == null)
                    mapping.DetailMappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (mapping.TransformMappings == null)
                    mapping.TransformMappings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

                foreach (var kv in dicColumnsMap)
                {
                    if (!string.IsNullOrEmpty(kv.Key))
                    {
                        mapping.DetailMappings[kv.Key] = kv.Value ?? "";
                    }
                }

                foreach (var kv in dicTransformsMap)
                {
                    if (!string.IsNullOrEmpty(kv.Key))
                    {
                        mapping.TransformMappings[kv.Key] = kv.Value ?? "None";
                    }
                }

                ImportMappingStorage.Save(ImportMappingStorageKey, mapping);
            }
            catch (Exception ex)
            {
                log.Error("SaveMapping error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Saves the mapping when the host form runs its save action. The confirmation shows even
        /// when SaveMapping has logged a failure, because SaveMapping handles its own exceptions.
        /// </summary>
        public override void OnSaveData()
        {
            SaveMapping();
            Msg.Info("Đã lưu cấu hình ánh xạ cột thành công.", "");
        }

        /// <summary>
        /// Matches each trimmed header name against the built-in list without regard to case; for
        /// example, PRICE or giá bán both map to Gia1. A name with no exact hit goes through
        /// StringUtils.ChuanHoaMa with spaces and underscores removed, then is looked up again.
        /// Headers that match neither way get no entry, which the grid shows as unmapped. A null
        /// table gives an empty map.
        /// </summary>
        private Dictionary<string, string> AutoBuildColumnMappings(DataTable excelTable)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (excelTable == null) return map;

            var builtInMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                // 1. Mã hàng / Barcode / Code
                {"MaHang", "MaHang"}, {"Mã hàng", "MaHang"}, {"Ma hang", "MaHang"}, {"Mã", "MaHang"}, {"Ma", "MaHang"},
                {"Mã HH", "MaHang"}, {"MaHH", "MaHang"}, {"Mã sản phẩm", "MaHang"}, {"MaSP", "MaHang"},
                {"Barcode", "MaHang"}, {"Mã vạch", "MaHang"}, {"ItemCode", "MaHang"}, {"Item Code", "MaHang"}, {"Code", "MaHang"},

                // 2. Tên hàng / Description
                {"TenHang", "TenHang"}, {"Tên hàng", "TenHang"}, {"Ten hang", "TenHang"}, {"Tên", "TenHang"}, {"Ten", "TenHang"},
                {"Tên HH", "TenHang"}, {"TenHH", "TenHang"}, {"Tên sản phẩm", "TenHang"}, {"TenSP", "TenHang"},
                {"ItemName", "TenHang"}, {"Item Name", "TenHang"}, {"Description", "TenHang"},

                // 3. ĐVT / Unit
                {"DVT", "DVT"}, {"ĐVT", "DVT"}, {"DonVi", "DVT"}, {"Đơn vị", "DVT"}, {"DonViTinh", "DVT"}, {"Đơn vị tính", "DVT"}, {"Don vi tinh", "DVT"}, {"Unit", "DVT"},
                {"MaDVT", "MaDVT"}, {"Mã DVT", "MaDVT"}, {"Ma DVT", "MaDVT"}, {"Mã ĐVT", "MaDVT"}, {"UnitCode", "MaDVT"},

                // 4. Giá bán (Gia1) / Price
                {"Gia1", "Gia1"}, {"Giá 1", "Gia1"}, {"Gia", "Gia1"}, {"Giá", "Gia1"}, {"GiaBan", "Gia1"}, {"Giá bán", "Gia1"},
                {"Gia_Ban", "Gia1"}, {"Đơn giá", "Gia1"}, {"Don gia", "Gia1"}, {"DonGia", "Gia1"}, {"Price", "Gia1"}, {"UnitPrice", "Gia1"}
            };

            foreach (DataColumn col in excelTable.Columns)
            {
                string colName = col.ColumnName?.Trim();
                if (string.IsNullOrEmpty(colName)) continue;

                if (builtInMap.TryGetValue(colName, out string targetCol))
                {
                    // The key is the untrimmed ColumnName, because the grid rows and
                    // CreatePreviewTable look columns up by that exact name.
                    map[col.ColumnName] = targetCol;
                }
                else
                {
                    string normalized = StringUtils.ChuanHoaMa(colName).Replace(" ", "").Replace("_", "");
                    if (builtInMap.TryGetValue(normalized, out targetCol))
                    {
                        map[col.ColumnName] = targetCol;
                    }
                }
            }

            return map;
        }

        /// <summary>
        /// Ignores the header row and rows with no sheet column name. Only the dictionary for the
        /// edited column changes: a null DbColumn is stored as an empty string and a null transform
        /// as None. The statistics are refreshed after each edit.
        /// </summary>
        private void GColumns_AfterEdit(object sender, FlatEditEventArgs e)
        {
            if (e.Row < 0) return;
            string colName = gColumns.Cols[e.Col].Name;
            string sheetCol = CoreCols.GetString("SheetColumn", gColumns, e.Row);

            if (string.IsNullOrEmpty(sheetCol)) return;

            if (CoreCols.Is(colName, "DbColumn"))
            {
                string dbCol = CoreCols.GetString("DbColumn", gColumns, e.Row);
                dicColumnsMap[sheetCol] = dbCol ?? "";
            }
            else if (CoreCols.Is(colName, "Transform"))
            {
                string transform = CoreCols.GetString("Transform", gColumns, e.Row);
                dicTransformsMap[sheetCol] = transform ?? "None";
            }

            UpdateMappingStats();
        }

        /// <summary>
        /// Counts every non-blank value in dicColumnsMap as mapped and sets unmapped to the column
        /// total minus that count. For example, 6 columns with 3 mapped show 3/6 and 3 unmapped.
        /// The required-field label turns green and hides the alert only when some value equals
        /// MaHang, ignoring case.
        /// </summary>
        private void UpdateMappingStats()
        {
            if (currentExcelTable == null) return;

            int totalRows = currentExcelTable.Rows.Count;
            int totalCols = currentExcelTable.Columns.Count;
            
            int mappedCols = dicColumnsMap.Values.Count(v => !string.IsNullOrWhiteSpace(v));
            int unmappedCols = totalCols - mappedCols;
            
            bool isMaHangMapped = dicColumnsMap.Values.Any(v => string.Equals(v, "MaHang", StringComparison.OrdinalIgnoreCase));

            lblTotalRowsStat.Text = $"Tổng số dòng: {totalRows:N0}";
            lblMappedColsStat.Text = $"Đã map: {mappedCols}/{totalCols}";
            lblUnmappedColsStat.Text = $"Chưa map: {unmappedCols}";
            
            if (isMaHangMapped)
            {
                lblRequiredStat.Text = "Cột bắt buộc [MaHang]: ✔ Khớp";
                lblRequiredStat.ForeColor = Color.Green;
                lblMappingAlert.Visible = false;
            }
            else
            {
                lblRequiredStat.Text = "Cột bắt buộc [MaHang]: ❌ Chưa map!";
                lblRequiredStat.ForeColor = Color.Red;
                lblMappingAlert.Text = "⚠️ Cảnh báo: Bạn chưa map cột bắt buộc [Mã hàng]. Vui lòng chọn cột tương ứng.";
                lblMappingAlert.Visible = true;
            }

            // The labels are AutoSize, so their widths change with the text. Each one is moved to
            // start 15 pixels after the one before it, and the first starts 20 pixels after the
            // checkbox.
            lblTotalRowsStat.Left = chkHeader.Right + 20;
            lblMappedColsStat.Left = lblTotalRowsStat.Right + 15;
            lblUnmappedColsStat.Left = lblMappedColsStat.Right + 15;
            lblRequiredStat.Left = lblUnmappedColsStat.Right + 15;
        }

        /// <summary>
        /// Rebuilds the column map from header names plus the stored mapping. dicTransformsMap is
        /// not cleared, so stored transforms overwrite only their own keys. A grid row whose column
        /// has no entry keeps its current DbColumn. AcceptChanges and Refresh make the grid show
        /// the new values.
        /// </summary>
        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            this.dicColumnsMap = AutoBuildColumnMappings(currentExcelTable);
            LoadSavedMapping();

            var dtMapping = gColumns.DataSource as DataTable;
            if (dtMapping != null)
            {
                foreach (DataRow row in dtMapping.Rows)
                {
                    string sheetCol = CoreCols.GetString("SheetColumn", row);
                    if (dicColumnsMap.TryGetValue(sheetCol, out string dbCol))
                    {
                        row["DbColumn"] = dbCol;
                    }
                    if (dicTransformsMap.TryGetValue(sheetCol, out string tr))
                    {
                        row["Transform"] = tr;
                    }
                }
                dtMapping.AcceptChanges();
                gColumns.Refresh();
            }
            UpdateMappingStats();
        }

        /// <summary>
        /// Clears every column mapping and blanks DbColumn in the grid, but leaves the transforms
        /// as they are. Nothing is stored until the next SaveMapping.
        /// </summary>
        private void btnResetMap_Click(object sender, EventArgs e)
        {
            dicColumnsMap.Clear();
            var dtMapping = gColumns.DataSource as DataTable;
            if (dtMapping != null)
            {
                foreach (DataRow row in dtMapping.Rows)
                {
                    row["DbColumn"] = "";
                }
                dtMapping.AcceptChanges();
                gColumns.Refresh();
            }
            UpdateMappingStats();
        }

        /// <summary>
        /// Step 2 may only move on when some column is mapped to MaHang and a target price table is
        /// selected. Each failure shows its own warning.
        /// </summary>
        private bool ValidateMappingStep()
        {
            bool isMaHangMapped = dicColumnsMap.Values.Any(v => string.Equals(v, "MaHang", StringComparison.OrdinalIgnoreCase));
            if (!isMaHangMapped)
            {
                Msg.Warning("Bạn chưa map cột bắt buộc [Mã hàng] (MaHang). Vui lòng chọn cột đối chiếu trước khi tiếp tục.", null);
                return false;
            }
            if (cboBangGiaTarget.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn Bảng Giá target.", null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the set of keys that product rows can use, in the form "CODE|UNIT", upper-cased
        /// and trimmed. For a live S00T_HangHoa item AB01 with unit U1 and an extra
        /// S00T_HangHoa_DVT unit U2, the set gets AB01|U1, AB01| and AB01|U2. A database failure is
        /// logged and returns an empty set, and then every row fails the existence check.
        /// </summary>
        private HashSet<string> GetValidProductKeys()
        {
            HashSet<string> valid = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (var db = new DbExecutor())
                {
                    // 1. Từ S00T_HangHoa (nếu có DVT hoặc không DVT)
                    DataTable dtHangHoa = db.FetchTable("SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(DVT,'')))) AS DVT FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE ISNULL(Huy,0)=0");
                    foreach (DataRow r in dtHangHoa.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            valid.Add(ma + "|" + dvt);
                            // The bare "CODE|" key lets a row that has a code but no unit match
                            // any live item in S00T_HangHoa.
                            valid.Add(ma + "|"); // Key cho trường hợp chỉ có Mã hàng, không Đơn vị
                        }
                    }

                    // 2. Từ S00T_HangHoa_DVT (DVT phụ)
                    DataTable dtDvtPhu = db.FetchTable("SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(MaDVT,'')))) AS DVT FROM dbo.S00T_HangHoa_DVT WITH (NOLOCK)");
                    foreach (DataRow r in dtDvtPhu.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            valid.Add(ma + "|" + dvt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error<Exception>("GetValidProductKeys failed", ex);
            }
            return valid;
        }

        /// <summary>
        /// Validates only the first ten mapped rows, in two passes: first it counts how often each
        /// key appears, then it classifies each row. The checks run in order: missing MaHang,
        /// missing Gia1, a key seen twice or more, and a key found in neither form. The first check
        /// that fails sets ERROR and its message. The counts feed the filter captions and the
        /// summary line.
        /// </summary>
        private void PrepareStep3Preview()
        {
            dtPreviewTable = CreatePreviewTable(currentExcelTable, dicColumnsMap, dicTransformsMap, 10);

            if (!dtPreviewTable.Columns.Contains("RowStatus"))
                dtPreviewTable.AddColumn("RowStatus", typeof(string));
            if (!dtPreviewTable.Columns.Contains("ValidationMsg"))
                dtPreviewTable.AddColumn("ValidationMsg", typeof(string));

            HashSet<string> validKeys = GetValidProductKeys();
            int validCount = 0;
            int errorCount = 0;

            Dictionary<string, int> itemCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in dtPreviewTable.Rows)
            {
                // CreatePreviewTable always creates MaDVT, so the unit comes from MaDVT. That
                // method has already copied DVT into it when only DVT was mapped.
                string codeVal = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvtVal = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() : (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");
                if (!string.IsNullOrEmpty(codeVal))
                {
                    string key = codeVal.ToUpper() + "|" + (dvtVal ?? "").ToUpper();
                    if (!itemCounts.ContainsKey(key)) itemCounts[key] = 0;
                    itemCounts[key]++;
                }
            }

            foreach (DataRow r in dtPreviewTable.Rows)
            {
                string codeVal = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvtVal = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() : (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");

                if (string.IsNullOrEmpty(codeVal))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Thiếu mã hàng (MaHang)";
                    errorCount++;
                    continue;
                }

                // Gia1 stays DBNull when no column maps to it or its text is empty or does not
                // parse as a number.
                if (r["Gia1"] == DBNull.Value)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Thiếu giá bán (Gia1) hoặc giá không hợp lệ";
                    errorCount++;
                    continue;
                }

                string key = codeVal.ToUpper() + "|" + (dvtVal ?? "").ToUpper();
                string keyNoDvt = codeVal.ToUpper() + "|";

                // Every row of a repeated key is marked, not only the later ones. Two preview rows
                // both keyed AB01|U1 are both errors. Only the preview's ten rows are counted
                // here.
                if (itemCounts.TryGetValue(key, out int cnt) && cnt >= 2)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = $"Trùng mã hàng [{codeVal}] + ĐVT [{dvtVal}]";
                    errorCount++;
                    continue;
                }

                // A row passes with either its exact code and unit key or the bare code key. Any
                // product that exists in S00T_HangHoa therefore passes with any unit text.
                if (!validKeys.Contains(key) && !validKeys.Contains(keyNoDvt))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = $"Mã hàng [{codeVal}] hoặc ĐVT [{dvtVal}] không tồn tại trong hệ thống";
                    errorCount++;
                }
                else
                {
                    r["RowStatus"] = "OK";
                    r["ValidationMsg"] = "Hợp lệ";
                    validCount++;
                }
            }

            gPreview.Redraw = false;
            try
            {
                gPreview.DataSource = dtPreviewTable;
                // Applies the stored grid layout. The status message is then made visible and
                // moved to the first column, and each mapped target column is forced visible after
                // the layout.
                gPreview.SetFormatGrid("S00F_ImportBangGia.g", 0);
                if (gPreview.Cols.Contains("ValidationMsg"))
                {
                    gPreview.Cols["ValidationMsg"].Caption = "Trạng thái";
                    gPreview.Cols["ValidationMsg"].Visible = true;
                    if (gPreview.Cols.Count > 1)
                    {
                        gPreview.Cols["ValidationMsg"].Move(0);
                    }
                }

                if (dicColumnsMap != null)
                {
                    foreach (var dbCol in dicColumnsMap.Values)
                    {
                        if (!string.IsNullOrWhiteSpace(dbCol) && gPreview.Cols.Contains(dbCol))
                        {
                            gPreview.Cols[dbCol].Visible = true;
                        }
                    }
                }
            }
            finally
            {
                gPreview.Redraw = true;
            }

            // The radio captions show the totals for the preview only. The summary line compares
            // the preview row count with the full number of Excel rows.
            radFilterAll.Text = $"Tất cả ({dtPreviewTable.Rows.Count:N0})";
            radFilterValid.Text = $"Hợp lệ ({validCount:N0})";
            radFilterInvalid.Text = $"Có lỗi ({errorCount:N0})";

            lblPreviewSummary.Text = $"Xem trước {dtPreviewTable.Rows.Count} dòng đầu / Tổng số {currentExcelTable.Rows.Count:N0} dòng Excel";
        }

        /// <summary>
        /// Turns sheet rows into the five fixed target columns. A reverse map from target field to
        /// sheet column is built only from non-blank mappings whose sheet column exists; when two
        /// sheet columns map to the same field, the one enumerated last wins. A maxRows of 0 or
        /// less converts every row. Unmapped string fields stay DBNull, and a mapped null value
        /// becomes an empty string.
        /// </summary>
        private DataTable CreatePreviewTable(DataTable sourceExcel, Dictionary<string, string> colMap, Dictionary<string, string> transformMap, int maxRows = 10)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("MaHang", typeof(string));
            dt.Columns.Add("TenHang", typeof(string));
            dt.Columns.Add("DVT", typeof(string));
            dt.Columns.Add("MaDVT", typeof(string));
            dt.Columns.Add("Gia1", typeof(double));

            var reverseMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in colMap)
            {
                if (!string.IsNullOrWhiteSpace(kv.Value) && sourceExcel.Columns.Contains(kv.Key))
                {
                    reverseMap[kv.Value] = kv.Key;
                }
            }

            int count = 0;
            foreach (DataRow row in sourceExcel.Rows)
            {
                if (maxRows > 0 && count >= maxRows) break;

                DataRow newRow = dt.NewRow();
                foreach (DataColumn col in dt.Columns)
                {
                    if (reverseMap.TryGetValue(col.ColumnName, out string excelCol))
                    {
                        if (sourceExcel.Columns.Contains(excelCol))
                        {
                            string val = row[excelCol]?.ToString();
                            string transform;
                            transformMap.TryGetValue(excelCol, out transform);
                            // The transform runs before number parsing, so Trim also affects how a
                            // price is read.
                            if (transform == "Trim" && val != null) val = val.Trim();
                            else if (transform == "Upper" && val != null) val = val.ToUpper();
                            else if (transform == "Lower" && val != null) val = val.ToLower();

                            if (col.DataType == typeof(double) || col.DataType == typeof(decimal))
                            {
                                // An empty or unparseable price stays DBNull, and validation
                                // marks such rows as errors.
                                double num = Fields.ToDouble(val, double.NaN);
                                if (!string.IsNullOrWhiteSpace(val) && !double.IsNaN(num))
                                    newRow[col.ColumnName] = num;
                            }
                            else
                            {
                                newRow[col.ColumnName] = val ?? "";
                            }
                        }
                    }
                }

                // Mirrors the two unit fields so that both hold a value when only one was filled.
                // For example, a row with DVT U1 and no MaDVT ends with MaDVT U1 as well. A DBNull
                // field gives an empty string here, so it counts as empty.
                string dvtVal = newRow["DVT"]?.ToString();
                string maDvtVal = newRow["MaDVT"]?.ToString();
                if (string.IsNullOrEmpty(dvtVal) && !string.IsNullOrEmpty(maDvtVal))
                    newRow["DVT"] = maDvtVal;
                if (string.IsNullOrEmpty(maDvtVal) && !string.IsNullOrEmpty(dvtVal))
                    newRow["MaDVT"] = dvtVal;

                dt.Rows.Add(newRow);
                count++;
            }

            return dt;
        }

        /// <summary>
        /// Filters the preview through DefaultView.RowFilter, using the RowStatus values set during
        /// validation. The filter "1=1" shows all rows. The handler reads which button is checked,
        /// so it gives the same result whether the event comes from the button being checked or
        /// unchecked.
        /// </summary>
        private void FilterPreview_CheckedChanged(object sender, EventArgs e)
        {
            if (dtPreviewTable == null) return;

            if (radFilterValid.Checked)
            {
                dtPreviewTable.DefaultView.RowFilter = "RowStatus = 'OK'";
            }
            else if (radFilterInvalid.Checked)
            {
                dtPreviewTable.DefaultView.RowFilter = "RowStatus = 'ERROR'";
            }
            else
            {
                dtPreviewTable.DefaultView.RowFilter = "1=1";
            }
        }

        /// <summary>
        /// Moves straight to step 4, which hides Back and Import, and keeps the button disabled
        /// while the import is awaited. The finally block re-enables it even if the import throws.
        /// </summary>
        private async void btnImport_Click(object sender, EventArgs e)
        {
            if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
            {
                Msg.Warning("Không có dữ liệu để import.", null);
                return;
            }

            currentStep = 4;
            UpdateStepUI();
            btnImport.Enabled = false;

            try
            {
                await ExecuteBatchImportAsync();
            }
            finally
            {
                btnImport.Enabled = true;
            }
        }

        /// <summary>
        /// Maps each upper-cased, trimmed live item code in S00T_HangHoa to its unit as stored, for
        /// items whose unit is not blank. When a code appears more than once, the last row read
        /// wins. A database failure is logged and returns an empty map. The import uses it only for
        /// rows that have neither MaDVT nor DVT.
        /// </summary>
        private Dictionary<string, string> GetDefaultDvtMap()
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (var db = new DbExecutor())
                {
                    DataTable dt = db.FetchTable("SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, ISNULL(DVT,'') AS DVT FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE ISNULL(Huy,0)=0 AND ISNULL(DVT,'') <> ''");
                    foreach (DataRow r in dt.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma) && !string.IsNullOrEmpty(dvt))
                        {
                            map[ma] = dvt;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error<Exception>("GetDefaultDvtMap error", ex);
            }
            return map;
        }

        /// <summary>
        /// Runs on a worker thread and handles one chunk in its own transaction. It loads this
        /// price table's current prices, then sorts each row into unchanged, update or insert. A
        /// key seen again in the same chunk is skipped, so the first occurrence wins. It then
        /// bulk-inserts new rows, updates changed prices through a temp table and commits. Any
        /// exception rolls back and is rethrown, so none of the chunk's rows are written. The tuple
        /// returns the insert, update and unchanged counts in that order.
        /// </summary>
        private (int reuse, int update, int unchange) BulkSaveBangGiaChunk(string targetMaBG, IEnumerable<DataRow> validRowsChunk, Dictionary<string, string> defaultDvtMap, DataTable dtLogTable)
        {
            int insertCount = 0;
            int updateCount = 0;
            int unchangedCount = 0;

            DataTable dtToInsert = new DataTable();
            dtToInsert.Columns.Add("MaBG", typeof(string));
            dtToInsert.Columns.Add("MaHangPrimary", typeof(string));
            dtToInsert.Columns.Add("MaHang", typeof(string));
            dtToInsert.Columns.Add("TenHang", typeof(string));
            dtToInsert.Columns.Add("MaDVT", typeof(string));
            dtToInsert.Columns.Add("Gia1", typeof(double));

            DataTable dtToUpdate = new DataTable();
            dtToUpdate.Columns.Add("MaBG", typeof(string));
            dtToUpdate.Columns.Add("MaHang", typeof(string));
            dtToUpdate.Columns.Add("TenHang", typeof(string));
            dtToUpdate.Columns.Add("MaDVT", typeof(string));
            dtToUpdate.Columns.Add("Gia1", typeof(double));

            using (var db = new DbExecutor())
            {
                try
                {
                    db.BeginTransaction();
                    Dictionary<string, double> currentPrices = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                    // The read runs inside the chunk's transaction. A null Gia1 reads as 0, so an
                    // existing row with no price and an imported price of 0 counts as unchanged.
                    DataTable dtCurrent = db.FetchTable("SELECT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(MaDVT,'')))) AS MaDVT, ISNULL(Gia1, 0) AS Gia1 FROM dbo.S00T_DMGiaBan_ITEM WITH (NOLOCK) WHERE MaBG = @MaBG",
                        "@MaBG", System.Data.SqlDbType.NVarChar, targetMaBG);
                    foreach (DataRow r in dtCurrent.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["MaDVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            // Existing prices are keyed like the source rows, "CODE|UNIT" in upper
                            // case, so the lookup below compares like with like.
                            double gia = Fields.ToDouble(r["Gia1"], 0);
                            currentPrices[ma + "|" + dvt] = gia;
                        }
                    }

                    // Tracks keys already handled in this chunk only. The next chunk reloads
                    // currentPrices from the database after this commit, so a key already written
                    // in an earlier chunk is found there.
                    HashSet<string> chunkProcessed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    foreach (DataRow sourceRow in validRowsChunk)
                    {
                        // The code goes through ChuanHoaMa and then upper case before it is used
                        // as a key and written to the table. Rows that end up with an empty code
                        // are skipped without a log entry.
                        string targetMa = StringUtils.ChuanHoaMa(CoreCols.GetString("MaHang", sourceRow)).ToUpper();
                        if (string.IsNullOrEmpty(targetMa)) continue;

                        string dvt = CoreCols.GetString("MaDVT", sourceRow).Trim();
                        if (string.IsNullOrEmpty(dvt) && sourceRow.Table.Columns.Contains("DVT"))
                        {
                            dvt = CoreCols.GetString("DVT", sourceRow).Trim();
                        }
                        // The unit is taken from MaDVT, then DVT, then the item's default unit
                        // from S00T_HangHoa. If all three are empty, the key is "CODE|".
                        if (string.IsNullOrEmpty(dvt) && defaultDvtMap.TryGetValue(targetMa, out string defDvt))
                        {
                            dvt = defDvt;
                        }

                        string uniqueKey = targetMa + "|" + (dvt ?? "").ToUpper();

                        if (chunkProcessed.Contains(uniqueKey))
                        {
                            continue;
                        }
                        chunkProcessed.Add(uniqueKey);

                        string tenHang = CoreCols.GetString("TenHang", sourceRow);
                        double gia1 = CoreCols.GetDouble("Gia1", sourceRow);

                        if (currentPrices.TryGetValue(uniqueKey, out double existingPrice))
                        {
                            // Prices differing by less than 0.0001 count as unchanged. For
                            // example, 12000 against 12000.00005 is unchanged and only logged,
                            // while 12000 against 12500 is queued for update.
                            if (Math.Abs(existingPrice - gia1) < 0.0001)
                            {
                                unchangedCount++;
                                DataRow logRow = dtLogTable.NewRow();
                                logRow["Code"] = targetMa;
                                logRow["Status"] = "Không đổi";
                                logRow["Message"] = $"Giá không đổi ({gia1:N0})";
                                dtLogTable.Rows.Add(logRow);
                                continue;
                            }

                            DataRow rowUp = dtToUpdate.NewRow();
                            rowUp["MaBG"] = targetMaBG;
                            rowUp["MaHang"] = targetMa;
                            rowUp["TenHang"] = tenHang;
                            rowUp["MaDVT"] = dvt ?? "";
                            rowUp["Gia1"] = gia1;
                            dtToUpdate.Rows.Add(rowUp);

                            // currentPrices keeps the price just queued for this key.
                            currentPrices[uniqueKey] = gia1;
                            updateCount++;

                            DataRow logRow2 = dtLogTable.NewRow();
                            logRow2["Code"] = targetMa;
                            logRow2["Status"] = "Cập nhật";
                            logRow2["Message"] = $"Cập nhật giá: {gia1:N0}";
                            dtLogTable.Rows.Add(logRow2);
                        }
                        else
                        {
                            DataRow rowIn = dtToInsert.NewRow();
                            rowIn["MaBG"] = targetMaBG;
                            // MaHangPrimary gets the same code as MaHang.
                            rowIn["MaHangPrimary"] = targetMa;
                            rowIn["MaHang"] = targetMa;
                            rowIn["TenHang"] = tenHang;
                            rowIn["MaDVT"] = dvt ?? "";
                            rowIn["Gia1"] = gia1;
                            dtToInsert.Rows.Add(rowIn);

                            currentPrices[uniqueKey] = gia1;
                            insertCount++;

                            DataRow logRow3 = dtLogTable.NewRow();
                            logRow3["Code"] = targetMa;
                            logRow3["Status"] = "Thêm mới";
                            logRow3["Message"] = $"Thêm mới giá: {gia1:N0}";
                            dtLogTable.Rows.Add(logRow3);
                        }
                    }

                    // The bulk copy uses the executor's connection and transaction, so inserted
                    // rows roll back together with the rest of the chunk. Columns are mapped by
                    // name, so every column of dtToInsert has to exist in the target table.
                    if (dtToInsert.Rows.Count > 0)
                    {
                        using (var bulk = new SqlBulkCopy(db.Connection, SqlBulkCopyOptions.Default, db.Transaction))
                        {
                            bulk.DestinationTableName = "dbo.S00T_DMGiaBan_ITEM";
                            foreach (DataColumn col in dtToInsert.Columns)
                            {
                                bulk.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                            }
                            bulk.WriteToServer(dtToInsert);
                        }
                    }

                    if (dtToUpdate.Rows.Count > 0)
                    {
                        // The temp table lives on this connection, so the bulk copy and the UPDATE
                        // that follow must run on the same executor. Any earlier copy is dropped
                        // first.
                        string tempTableSql = @"
IF OBJECT_ID('tempdb..#TempUpdateGia') IS NOT NULL DROP TABLE #TempUpdateGia;
CREATE TABLE #TempUpdateGia (
    MaBG NVARCHAR(50),
    MaHang NVARCHAR(50),
    TenHang NVARCHAR(250),
    MaDVT NVARCHAR(50),
    Gia1 FLOAT
);";
                        db.ExecNonQuery(tempTableSql);

                        using (var bulkUp = new SqlBulkCopy(db.Connection, SqlBulkCopyOptions.Default, db.Transaction))
                        {
                            bulkUp.DestinationTableName = "#TempUpdateGia";
                            foreach (DataColumn col in dtToUpdate.Columns)
                            {
                                bulkUp.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                            }
                            bulkUp.WriteToServer(dtToUpdate);
                        }

                        // Matches on MaBG, MaHang and unit, treating a null unit as empty. The
                        // price is always overwritten, but the name only when the file supplies
                        // one, so a blank name in the sheet keeps the stored name.
                        string updateSql = @"
UPDATE target
SET 
    target.Gia1 = src.Gia1,
    target.TenHang = CASE WHEN ISNULL(src.TenHang,'') <> '' THEN src.TenHang ELSE target.TenHang END
FROM dbo.S00T_DMGiaBan_ITEM target WITH (ROWLOCK)
INNER JOIN #TempUpdateGia src 
    ON target.MaBG = src.MaBG 
   AND target.MaHang = src.MaHang 
   AND ISNULL(target.MaDVT,'') = ISNULL(src.MaDVT,'');";
                        db.ExecNonQuery(updateSql);
                    }

                    // Commits only after both the insert and the update have succeeded. The catch
                    // below undoes both if either throws.
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }
            }

            return (insertCount, updateCount, unchangedCount);
        }

        /// <summary>
        /// Saves the mapping, then converts every row and validates the whole file the same way the
        /// preview does, so repeated keys are counted across all rows. Error rows go into both
        /// logs, and only failures are bound to gLog. Valid rows are saved in sequential chunks of
        /// 500. A chunk that fails is counted and logged, and the loop moves on to the next chunk.
        /// The sync entry is added once after the loop, and the labels report the final counts.
        /// </summary>
        private async Task ExecuteBatchImportAsync()
        {
            SaveMapping();
            string targetMaBG = cboBangGiaTarget.SelectedValue;
            if (string.IsNullOrEmpty(targetMaBG))
            {
                Msg.Warning("Chưa chọn Bảng Giá target.", null);
                return;
            }

            // maxRows 0 converts every row of the sheet, not just the ten shown in the preview.
            DataTable fullTable = CreatePreviewTable(currentExcelTable, dicColumnsMap, dicTransformsMap, 0);
            if (!fullTable.Columns.Contains("RowStatus")) fullTable.AddColumn("RowStatus", typeof(string));
            if (!fullTable.Columns.Contains("ValidationMsg")) fullTable.AddColumn("ValidationMsg", typeof(string));
            HashSet<string> validKeys = GetValidProductKeys();

            Dictionary<string, int> itemCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in fullTable.Rows)
            {
                string codeVal = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvtVal = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() : (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");
                if (!string.IsNullOrEmpty(codeVal))
                {
                    string key = codeVal.ToUpper() + "|" + (dvtVal ?? "").ToUpper();
                    if (!itemCounts.ContainsKey(key)) itemCounts[key] = 0;
                    itemCounts[key]++;
                }
            }

            foreach (DataRow r in fullTable.Rows)
            {
                string codeVal = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvtVal = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() : (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");

                if (string.IsNullOrEmpty(codeVal))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Thiếu mã hàng (MaHang)";
                    continue;
                }

                if (r["Gia1"] == DBNull.Value)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Thiếu giá bán (Gia1) hoặc giá không hợp lệ";
                    continue;
                }

                string key = codeVal.ToUpper() + "|" + (dvtVal ?? "").ToUpper();
                string keyNoDvt = codeVal.ToUpper() + "|";

                if (itemCounts.TryGetValue(key, out int cnt) && cnt >= 2)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = $"Trùng mã hàng [{codeVal}] + ĐVT [{dvtVal}]";
                    continue;
                }

                if (!validKeys.Contains(key) && !validKeys.Contains(keyNoDvt))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = $"Mã hàng [{codeVal}] hoặc ĐVT [{dvtVal}] không tồn tại trong hệ thống";
                }
                else
                {
                    r["RowStatus"] = "OK";
                    r["ValidationMsg"] = "Hợp lệ";
                }
            }

            // Only rows marked OK reach the database. Error rows were counted and logged in the
            // loop below.
            DataRow[] validRows = fullTable.Select("RowStatus = 'OK'");
            int totalValid = validRows.Length;
            int totalRows = fullTable.Rows.Count;

            pgrImport.Minimum = 0;
            // The bar's maximum is all rows, valid or not, with a minimum of 1 so an empty file
            // cannot set it to 0. During the loop only valid rows advance it, and it is set to the
            // total at the end.
            pgrImport.Maximum = totalRows > 0 ? totalRows : 1;
            pgrImport.Value = 0;
            lblProgressStatus.Text = "Đang thực hiện bulk import dữ liệu theo từng block 500 dòng...";
            lblProgressStatus.ForeColor = Color.FromArgb(26, 92, 246);

            // A new log table is created for each import, holding every outcome. The export button
            // writes this table.
            dtLogTable = new DataTable();
            dtLogTable.AddColumn("Code", typeof(string));
            dtLogTable.AddColumn("Status", typeof(string));
            dtLogTable.AddColumn("Message", typeof(string));

            // This table holds only failures and is what gLog shows. Chunk failures are added to
            // it as they occur.
            DataTable dtFailedLogTable = new DataTable();
            dtFailedLogTable.AddColumn("Code", typeof(string));
            dtFailedLogTable.AddColumn("Status", typeof(string));
            dtFailedLogTable.AddColumn("Message", typeof(string));

            int insertCount = 0;
            int updateCount = 0;
            int unchangedCount = 0;
            int errorCount = 0;

            foreach (DataRow row in fullTable.Rows)
            {
                string status = row["RowStatus"]?.ToString();
                if (status == "ERROR")
                {
                    errorCount++;
                    string codeVal = row.Table.Columns.Contains("MaHang") ? row["MaHang"]?.ToString() : "";
                    string msg = row["ValidationMsg"]?.ToString() ?? "Không thể import";
                    DataRow logRow = dtLogTable.NewRow();
                    logRow["Code"] = codeVal;
                    logRow["Status"] = "Lỗi";
                    logRow["Message"] = msg;
                    dtLogTable.Rows.Add(logRow);

                    DataRow failedRow = dtFailedLogTable.NewRow();
                    failedRow["Code"] = codeVal;
                    failedRow["Status"] = "Lỗi validation";
                    failedRow["Message"] = msg;
                    dtFailedLogTable.Rows.Add(failedRow);
                }
            }

            gLog.Redraw = false;
            try
            {
                gLog.DataSource = dtFailedLogTable;
                gLog.SetFormatGrid();
                if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã hàng").Width(150);
                if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
            }
            finally
            {
                gLog.Redraw = true;
            }

            // Lets the message loop repaint the step 4 panel and the first log rows before any
            // database work starts.
            await Task.Yield();

            try
            {
                if (totalValid > 0)
                {
                    // The default-unit lookup queries the database, so it runs on a pool thread to
                    // keep the form responsive.
                    var defaultDvtMap = await Task.Run(() => GetDefaultDvtMap());
                    List<DataRow> validRowsList = validRows.ToList();
                    int chunkSize = 500;
                    int processedCount = 0;

                    // With 1200 valid rows the chunks are rows 0–499, 500–999 and 1000–1199. Each
                    // is awaited before the next starts, so chunks commit in order and only one of
                    // them writes to dtLogTable at a time.
                    for (int i = 0; i < totalValid; i += chunkSize)
                    {
                        List<DataRow> chunk = validRowsList.Skip(i).Take(chunkSize).ToList();
                        try
                        {
                            var res = await Task.Run(() => BulkSaveBangGiaChunk(targetMaBG, chunk, defaultDvtMap, dtLogTable));
                            insertCount += res.reuse;
                            updateCount += res.update;
                            unchangedCount += res.unchange;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Import Bang Gia chunk error: {0}", ex.Message);
                            errorCount += chunk.Count;
                            foreach (DataRow r in chunk)
                            {
                                string codeVal = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString() : "";
                                DataRow failedRow = dtFailedLogTable.NewRow();
                                failedRow["Code"] = codeVal;
                                failedRow["Status"] = "Lỗi DB";
                                failedRow["Message"] = ex.Message;
                                dtFailedLogTable.Rows.Add(failedRow);

                                DataRow logRow = dtLogTable.NewRow();
                                logRow["Code"] = codeVal;
                                logRow["Status"] = "Lỗi DB";
                                logRow["Message"] = ex.Message;
                                dtLogTable.Rows.Add(logRow);
                            }
                            gLog.Redraw = false;
                            try
                            {
                                gLog.DataSource = dtFailedLogTable;
                                gLog.SetFormatGrid();
                                if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã hàng").Width(150);
                                if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                                if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
                            }
                            finally
                            {
                                gLog.Redraw = true;
                            }
                        }

                        // With 1200 total rows, after two full chunks processedCount is 1000, and
                        // 1000 * 100 / 1200 in integer division shows 83%. The final block then
                        // sets 100%.
                        processedCount += chunk.Count;
                        pgrImport.Value = Math.Min(processedCount, totalRows);
                        lblProgressCount.Text = $"Tiến độ: {processedCount:N0}/{totalRows:N0} dòng ({(processedCount * 100 / (totalRows > 0 ? totalRows : 1))}%)";
                        lblProgressStatus.Text = $"Đang bulk import... ({processedCount:N0}/{totalRows:N0} dòng)";
                        await Task.Yield();
                    }

                    // Registered once after all chunks have run, even if some failed, and only
                    // when at least one row was valid.
                    SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_Item);
                }

                pgrImport.Value = totalRows;
                lblProgressStatus.Text = "✔ Hoàn tất quá trình import bảng giá!";
                lblProgressStatus.ForeColor = Color.Green;
                lblProgressCount.Text = $"Tiến độ: {totalRows:N0}/{totalRows:N0} dòng (100%)";
                
                // errorCount adds the validation errors to the rows of failed chunks, so the
                // warning colour shows when either happened.
                if (errorCount == 0)
                {
                    lblResultSummary.Text = $"✔ Import thành công: Thêm mới {insertCount:N0}, Cập nhật {updateCount:N0}, Không đổi {unchangedCount:N0} dòng.";
                    lblResultSummary.ForeColor = Color.Green;
                }
                else
                {
                    lblResultSummary.Text = $"⚠️ Import hoàn tất: Thêm mới {insertCount:N0}, Cập nhật {updateCount:N0}, Không đổi {unchangedCount:N0}, Thất bại {errorCount:N0} dòng.";
                    lblResultSummary.ForeColor = Color.FromArgb(180, 80, 0);
                }

                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                log.Error("Import Bang Gia error: {0}", ex.Message);
                lblProgressStatus.Text = "❌ Xảy ra lỗi trong quá trình import!";
                lblProgressStatus.ForeColor = Color.Red;
                lblResultSummary.Text = "Lỗi: " + ex.Message;
                lblResultSummary.ForeColor = Color.Red;
                Msg.Warning("Xảy ra lỗi trong quá trình import: " + ex.Message, ex);
            }
            finally
            {
                gLog.Redraw = false;
                try
                {
                    gLog.DataSource = dtFailedLogTable;
                    gLog.SetFormatGrid();
                    if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã hàng").Width(150);
                    if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                    if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
                }
                finally
                {
                    gLog.Redraw = true;
                }
            }
        }

        /// <summary>
        /// Caps processed at total and computes the percent with floating-point division. For
        /// example, 250 of 1000 gives 25%, and a total of 0 gives 0%.
        /// </summary>
        private void UpdateImportProgress(int processed, int total)
        {
            if (processed > total) processed = total;
            pgrImport.Value = processed;
            int percent = total > 0 ? (int)((processed / (double)total) * 100) : 0;
            lblProgressCount.Text = $"Tiến độ: Đang xử lý {processed} / {total} dòng ({percent}%)";
        }

        /// <summary>
        /// Writes the full result log, not just failures, to a new workbook with one sheet and a
        /// header row. The file name carries the current time to the second. The saved file is then
        /// opened. Any failure only shows a warning.
        /// </summary>
        private void btnExportLog_Click(object sender, EventArgs e)
        {
            if (dtLogTable == null || dtLogTable.Rows.Count == 0)
            {
                Msg.Warning("Chưa có log kết quả để xuất Excel.", null);
                return;
            }

            try
            {
                using (var sfd = new SaveFileDialog())
                {
                    sfd.Filter = "Excel Files (*.xlsx)|*.xlsx";
                    sfd.FileName = $"ImportBangGiaLog_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx";
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        using (var pkg = new ExcelPackage(new FileInfo(sfd.FileName)))
                        {
                            var ws = pkg.Workbook.Worksheets.Add("ImportLog");
                            ws.Cells["A1"].LoadFromDataTable(dtLogTable, true);
                            pkg.Save();
                        }
                        System.Diagnostics.Process.Start(sfd.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể xuất file Excel log.", ex);
            }
        }

        private void lnkDownloadTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // CloneTemplate returns the path of the copied template, which is then opened. Any
                // exception becomes one generic warning and is not logged.
                string path = ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                Process.Start(path);
            }
            catch
            {
                Msg.Warning("Không mở được file Excel mẫu.", null);
            }
        }

        /// <summary>
        /// Collects the first maxSamples non-empty trimmed values, skipping blanks, and joins them
        /// with " | ". For example, a column holding A, an empty cell, B and C gives "A | B | C"
        /// for three samples. A missing table or column gives an empty string.
        /// </summary>
        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples)
        {
            if (dataTable == null || string.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
                return "";

            List<string> samples = new List<string>();
            foreach (DataRow row in dataTable.Rows)
            {
                string val = row[columnName]?.ToString()?.Trim();
                if (!string.IsNullOrEmpty(val))
                {
                    samples.Add(val);
                    if (samples.Count >= maxSamples)
                        break;
                }
            }
            return string.Join(" | ", samples);
        }

        /// <summary>
        /// Converts a 1-based index to a letter name using base 26 with no zero digit. Tracing 28:
        /// 27 % 26 = 1 gives B and the index becomes 1; then 0 % 26 = 0 gives A, so the result is
        /// AB. An index of 26 gives Z, and 0 or less gives an empty string.
        /// </summary>
        private string GetExcelColumnName(int index)
        {
            if (index <= 0) return "";
            string columnName = "";
            while (index > 0)
            {
                index--;
                columnName = (char)('A' + (index % 26)) + columnName;
                index /= 26;
            }
            return columnName;
        }

        /// <summary>
        /// Releases the component container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree. The four step panels are docked to fill the same container, and
        /// UpdateStepUI chooses which one is visible. Next and Import share one location, and only
        /// one of them is visible at a time. Events are wired here: the sheet combo's
        /// aaItemChanged, the header box's aaTextChanged, the header checkbox (checked at start)
        /// and the three filter radios, with All checked at start.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            this.pnlStep1 = new System.Windows.Forms.Panel();
            this.grpFileSelect = new System.Windows.Forms.GroupBox();
            this.fileUpload = new PrineVo.SydaraFileUpload();
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.cboBangGiaTarget = new PrineVo.SydaraComboBox();
            this.lblFileInfo = new System.Windows.Forms.Label();
            this.lblDetectedRows = new System.Windows.Forms.Label();
            this.lblDetectedCols = new System.Windows.Forms.Label();
            this.lnkDownloadTemplate = new System.Windows.Forms.LinkLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.gColumns = new PrineVo.FlatGrid();
            this.pnlMappingSummary = new System.Windows.Forms.Panel();
            this.lblHeaderRowTitle = new System.Windows.Forms.Label();
            this.txtDocTuViTri = new PrineVo.TextEditor();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.lblTotalRowsStat = new System.Windows.Forms.Label();
            this.lblMappedColsStat = new System.Windows.Forms.Label();
            this.lblUnmappedColsStat = new System.Windows.Forms.Label();
            this.lblRequiredStat = new System.Windows.Forms.Label();
            this.lblAutoMappedStat = new System.Windows.Forms.Label();
            this.btnAutoMap = new FontAwesome.Sharp.NormalButton();
            this.btnResetMap = new FontAwesome.Sharp.SecondaryButton();
            this.lblMappingAlert = new System.Windows.Forms.Label();
            this.pnlStep3 = new System.Windows.Forms.Panel();
            this.gPreview = new PrineVo.FlatGrid();
            this.pnlPreviewFilter = new System.Windows.Forms.Panel();
            this.radFilterAll = new System.Windows.Forms.RadioButton();
            this.radFilterValid = new System.Windows.Forms.RadioButton();
            this.radFilterInvalid = new System.Windows.Forms.RadioButton();
            this.lblPreviewSummary = new System.Windows.Forms.Label();
            this.pnlStep4 = new System.Windows.Forms.Panel();
            this.gLog = new PrineVo.FlatGrid();
            this.lblResultSummary = new System.Windows.Forms.Label();
            this.lblProgressCount = new System.Windows.Forms.Label();
            this.pgrImport = new PrineVo.RJControls.FlatProgressBar();
            this.lblProgressStatus = new System.Windows.Forms.Label();
            this.btnExportLog = new FontAwesome.Sharp.SecondaryButton();
            this.pnlTopHeader.SuspendLayout();
            this.pnlBottomBar.SuspendLayout();
            this.pnlMainContainer.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            this.grpFileSelect.SuspendLayout();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gColumns)).BeginInit();
            this.pnlMappingSummary.SuspendLayout();
            this.pnlStep3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gPreview)).BeginInit();
            this.pnlPreviewFilter.SuspendLayout();
            this.pnlStep4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gLog)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTopHeader
            // 
            this.pnlTopHeader.BackColor = System.Drawing.Color.FromArgb(240, 244, 248);
            this.pnlTopHeader.Controls.Add(this.lblStep1);
            this.pnlTopHeader.Controls.Add(this.lblStep2);
            this.pnlTopHeader.Controls.Add(this.lblStep3);
            this.pnlTopHeader.Controls.Add(this.lblStep4);
            this.pnlTopHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopHeader.Location = new System.Drawing.Point(10, 50);
            this.pnlTopHeader.Name = "pnlTopHeader";
            this.pnlTopHeader.Size = new System.Drawing.Size(964, 55);
            this.pnlTopHeader.TabIndex = 0;
            // 
            // lblStep1
            // 
            this.lblStep1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblStep1.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.lblStep1.Location = new System.Drawing.Point(20, 15);
            this.lblStep1.Name = "lblStep1";
            this.lblStep1.Size = new System.Drawing.Size(210, 25);
            this.lblStep1.TabIndex = 0;
            this.lblStep1.Text = "❶ Chọn Excel & Bảng Giá";
            this.lblStep1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep2
            // 
            this.lblStep2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep2.ForeColor = System.Drawing.Color.Gray;
            this.lblStep2.Location = new System.Drawing.Point(250, 15);
            this.lblStep2.Name = "lblStep2";
            this.lblStep2.Size = new System.Drawing.Size(210, 25);
            this.lblStep2.TabIndex = 1;
            this.lblStep2.Text = "❷ Ánh xạ cột";
            this.lblStep2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep3
            // 
            this.lblStep3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep3.ForeColor = System.Drawing.Color.Gray;
            this.lblStep3.Location = new System.Drawing.Point(480, 15);
            this.lblStep3.Name = "lblStep3";
            this.lblStep3.Size = new System.Drawing.Size(210, 25);
            this.lblStep3.TabIndex = 2;
            this.lblStep3.Text = "❸ Xem trước & Kiểm tra";
            this.lblStep3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep4
            // 
            this.lblStep4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblStep4.ForeColor = System.Drawing.Color.Gray;
            this.lblStep4.Location = new System.Drawing.Point(710, 15);
            this.lblStep4.Name = "lblStep4";
            this.lblStep4.Size = new System.Drawing.Size(210, 25);
            this.lblStep4.TabIndex = 3;
            this.lblStep4.Text = "❹ Nhập dữ liệu";
            this.lblStep4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlBottomBar
            // 
            this.pnlBottomBar.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            this.pnlBottomBar.Controls.Add(this.btnCancel);
            this.pnlBottomBar.Controls.Add(this.btnBack);
            this.pnlBottomBar.Controls.Add(this.btnNext);
            this.pnlBottomBar.Controls.Add(this.btnImport);
            this.pnlBottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottomBar.Location = new System.Drawing.Point(10, 555);
            this.pnlBottomBar.Name = "pnlBottomBar";
            this.pnlBottomBar.Size = new System.Drawing.Size(964, 55);
            this.pnlBottomBar.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.BorderRadius = 5;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnCancel.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnCancel.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnCancel.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCancel.IconSize = 22;
            this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCancel.Kind = default(FontAwesome.Sharp.ButtonKind);
            this.btnCancel.Location = new System.Drawing.Point(20, 12);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new System.Windows.Forms.Padding(1);
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Hủy bỏ";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCancel.UseThemeColor = true;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnBack
            // 
            this.btnBack.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnBack.BackColor = System.Drawing.Color.White;
            this.btnBack.BorderRadius = 5;
            this.btnBack.Enabled = false;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnBack.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnBack.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnBack.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnBack.IconSize = 22;
            this.btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnBack.Kind = default(FontAwesome.Sharp.ButtonKind);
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
            // 
            // btnNext
            // 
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
            this.btnNext.Kind = default(FontAwesome.Sharp.ButtonKind);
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
            // 
            // btnImport
            // 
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
            this.btnImport.Kind = default(FontAwesome.Sharp.ButtonKind);
            this.btnImport.Location = new System.Drawing.Point(830, 12);
            this.btnImport.Name = "btnImport";
            this.btnImport.Padding = new System.Windows.Forms.Padding(1);
            this.btnImport.Size = new System.Drawing.Size(115, 32);
            this.btnImport.TabIndex = 3;
            this.btnImport.Text = "Import dữ liệu";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImport.UseThemeColor = true;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Visible = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // pnlMainContainer
            // 
            this.pnlMainContainer.Controls.Add(this.pnlStep1);
            this.pnlMainContainer.Controls.Add(this.pnlStep2);
            this.pnlMainContainer.Controls.Add(this.pnlStep3);
            this.pnlMainContainer.Controls.Add(this.pnlStep4);
            this.pnlMainContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainContainer.Location = new System.Drawing.Point(10, 105);
            this.pnlMainContainer.Name = "pnlMainContainer";
            this.pnlMainContainer.Padding = new System.Windows.Forms.Padding(15);
            this.pnlMainContainer.Size = new System.Drawing.Size(964, 450);
            this.pnlMainContainer.TabIndex = 1;
            // 
            // pnlStep1
            // 
            this.pnlStep1.Controls.Add(this.grpFileSelect);
            this.pnlStep1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep1.Location = new System.Drawing.Point(15, 15);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(934, 420);
            this.pnlStep1.TabIndex = 0;
            // 
            // grpFileSelect
            // 
            this.grpFileSelect.Controls.Add(this.fileUpload);
            this.grpFileSelect.Controls.Add(this.cboSheet);
            this.grpFileSelect.Controls.Add(this.cboBangGiaTarget);
            this.grpFileSelect.Controls.Add(this.lblFileInfo);
            this.grpFileSelect.Controls.Add(this.lblDetectedRows);
            this.grpFileSelect.Controls.Add(this.lblDetectedCols);
            this.grpFileSelect.Controls.Add(this.lnkDownloadTemplate);
            this.grpFileSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpFileSelect.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpFileSelect.Location = new System.Drawing.Point(0, 0);
            this.grpFileSelect.Name = "grpFileSelect";
            this.grpFileSelect.Size = new System.Drawing.Size(934, 420);
            this.grpFileSelect.TabIndex = 0;
            this.grpFileSelect.TabStop = false;
            this.grpFileSelect.Text = "Chọn file Excel & Cấu hình Bảng giá Target";
            // 
            // fileUpload
            // 
            this.fileUpload.AllowDrop = true;
            this.fileUpload.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fileUpload.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            this.fileUpload.Location = new System.Drawing.Point(30, 30);
            this.fileUpload.MinimumSize = new System.Drawing.Size(360, 86);
            this.fileUpload.Name = "fileUpload";
            this.fileUpload.Padding = new System.Windows.Forms.Padding(16);
            this.fileUpload.Size = new System.Drawing.Size(870, 96);
            this.fileUpload.TabIndex = 0;
            this.fileUpload.FileSelected += new System.EventHandler(this.fileUpload_FileSelected);
            // 
            // cboSheet
            // 
            this.cboSheet.aaLabel = "Chọn Sheet:";
            this.cboSheet.aaLabelWidth = 150;
            this.cboSheet.aaParaNameFilter = null;
            this.cboSheet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboSheet.BackColor = System.Drawing.Color.White;
            this.cboSheet.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSheet.Label = "Chọn Sheet:";
            this.cboSheet.Location = new System.Drawing.Point(30, 145);
            this.cboSheet.Name = "cboSheet";
            this.cboSheet.Size = new System.Drawing.Size(480, 25);
            this.cboSheet.TabIndex = 1;
            this.cboSheet.aaItemChanged += new System.EventHandler(this.cboSheet_SelectedIndexChanged);
            // 
            // cboBangGiaTarget
            // 
            this.cboBangGiaTarget.aaLabel = "Nhập vào Bảng giá:";
            this.cboBangGiaTarget.aaLabelWidth = 150;
            this.cboBangGiaTarget.aaParaNameFilter = null;
            this.cboBangGiaTarget.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBangGiaTarget.BackColor = System.Drawing.Color.White;
            this.cboBangGiaTarget.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBangGiaTarget.Label = "Nhập vào Bảng giá:";
            this.cboBangGiaTarget.Location = new System.Drawing.Point(30, 185);
            this.cboBangGiaTarget.Name = "cboBangGiaTarget";
            this.cboBangGiaTarget.Size = new System.Drawing.Size(480, 25);
            this.cboBangGiaTarget.TabIndex = 2;
            // 
            // lblFileInfo
            // 
            this.lblFileInfo.AutoSize = true;
            this.lblFileInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblFileInfo.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFileInfo.Location = new System.Drawing.Point(30, 230);
            this.lblFileInfo.Name = "lblFileInfo";
            this.lblFileInfo.Size = new System.Drawing.Size(107, 17);
            this.lblFileInfo.TabIndex = 3;
            this.lblFileInfo.Text = "Kích thước file: --";
            // 
            // lblDetectedRows
            // 
            this.lblDetectedRows.AutoSize = true;
            this.lblDetectedRows.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDetectedRows.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblDetectedRows.Location = new System.Drawing.Point(30, 260);
            this.lblDetectedRows.Name = "lblDetectedRows";
            this.lblDetectedRows.Size = new System.Drawing.Size(133, 17);
            this.lblDetectedRows.TabIndex = 4;
            this.lblDetectedRows.Text = "Số dòng phát hiện: --";
            // 
            // lblDetectedCols
            // 
            this.lblDetectedCols.AutoSize = true;
            this.lblDetectedCols.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblDetectedCols.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblDetectedCols.Location = new System.Drawing.Point(250, 260);
            this.lblDetectedCols.Name = "lblDetectedCols";
            this.lblDetectedCols.Size = new System.Drawing.Size(120, 17);
            this.lblDetectedCols.TabIndex = 5;
            this.lblDetectedCols.Text = "Số cột phát hiện: --";
            // 
            // lnkDownloadTemplate
            // 
            this.lnkDownloadTemplate.AutoSize = true;
            this.lnkDownloadTemplate.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lnkDownloadTemplate.Location = new System.Drawing.Point(30, 295);
            this.lnkDownloadTemplate.Name = "lnkDownloadTemplate";
            this.lnkDownloadTemplate.Size = new System.Drawing.Size(142, 17);
            this.lnkDownloadTemplate.TabIndex = 6;
            this.lnkDownloadTemplate.TabStop = true;
            this.lnkDownloadTemplate.Text = "📥 Mở file Excel mẫu...";
            this.lnkDownloadTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownloadTemplate_LinkClicked);
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.gColumns);
            this.pnlStep2.Controls.Add(this.pnlMappingSummary);
            this.pnlStep2.Controls.Add(this.lblMappingAlert);
            this.pnlStep2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep2.Location = new System.Drawing.Point(15, 15);
            this.pnlStep2.Name = "pnlStep2";
            this.pnlStep2.Size = new System.Drawing.Size(934, 420);
            this.pnlStep2.TabIndex = 1;
            this.pnlStep2.Visible = false;
            // 
            // gColumns
            // 
            this.gColumns.aaColNotNull = "";
            this.gColumns.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gColumns.DeleteRowAction = null;
            this.gColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gColumns.EditorText = "";
            this.gColumns.ExtendLastCol = true;
            this.gColumns.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gColumns.ForeColor = System.Drawing.Color.Black;
            this.gColumns.HideGroupedColumns = true;
            this.gColumns.Location = new System.Drawing.Point(0, 50);
            this.gColumns.Name = "gColumns";
            this.gColumns.Size = new System.Drawing.Size(934, 345);
            this.gColumns.TabIndex = 1;
            // 
            // pnlMappingSummary
            // 
            this.pnlMappingSummary.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            this.pnlMappingSummary.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlMappingSummary.Controls.Add(this.lblHeaderRowTitle);
            this.pnlMappingSummary.Controls.Add(this.txtDocTuViTri);
            this.pnlMappingSummary.Controls.Add(this.chkHeader);
            this.pnlMappingSummary.Controls.Add(this.lblTotalRowsStat);
            this.pnlMappingSummary.Controls.Add(this.lblMappedColsStat);
            this.pnlMappingSummary.Controls.Add(this.lblUnmappedColsStat);
            this.pnlMappingSummary.Controls.Add(this.lblRequiredStat);
            this.pnlMappingSummary.Controls.Add(this.lblAutoMappedStat);
            this.pnlMappingSummary.Controls.Add(this.btnAutoMap);
            this.pnlMappingSummary.Controls.Add(this.btnResetMap);
            this.pnlMappingSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMappingSummary.Location = new System.Drawing.Point(0, 0);
            this.pnlMappingSummary.Name = "pnlMappingSummary";
            this.pnlMappingSummary.Size = new System.Drawing.Size(934, 50);
            this.pnlMappingSummary.TabIndex = 0;
            // 
            // lblHeaderRowTitle
            // 
            this.lblHeaderRowTitle.AutoSize = true;
            this.lblHeaderRowTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblHeaderRowTitle.Location = new System.Drawing.Point(10, 16);
            this.lblHeaderRowTitle.Name = "lblHeaderRowTitle";
            this.lblHeaderRowTitle.Size = new System.Drawing.Size(78, 15);
            this.lblHeaderRowTitle.TabIndex = 0;
            this.lblHeaderRowTitle.Text = "Dòng tiêu đề:";
            // 
            // txtDocTuViTri
            // 
            this.txtDocTuViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtDocTuViTri.aaLabelWidth = 0;
            this.txtDocTuViTri.aaMultiline = false;
            this.txtDocTuViTri.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDocTuViTri.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDocTuViTri.BackColor = System.Drawing.Color.White;
            this.txtDocTuViTri.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDocTuViTri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDocTuViTri.Label = "";
            this.txtDocTuViTri.Location = new System.Drawing.Point(90, 11);
            this.txtDocTuViTri.MaxLength = 0;
            this.txtDocTuViTri.Name = "txtDocTuViTri";
            this.txtDocTuViTri.PasswordChar = '\0';
            this.txtDocTuViTri.Size = new System.Drawing.Size(45, 27);
            this.txtDocTuViTri.TabIndex = 1;
            this.txtDocTuViTri.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtDocTuViTri_TextChanged);
            // 
            // chkHeader
            // 
            this.chkHeader.AutoSize = true;
            this.chkHeader.Checked = true;
            this.chkHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkHeader.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.chkHeader.Location = new System.Drawing.Point(145, 15);
            this.chkHeader.Name = "chkHeader";
            this.chkHeader.Size = new System.Drawing.Size(100, 19);
            this.chkHeader.TabIndex = 2;
            this.chkHeader.Text = "Có tiêu đề cột";
            this.chkHeader.UseVisualStyleBackColor = true;
            this.chkHeader.CheckedChanged += new System.EventHandler(this.chkHeader_CheckedChanged);
            // 
            // lblTotalRowsStat
            // 
            this.lblTotalRowsStat.AutoSize = true;
            this.lblTotalRowsStat.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblTotalRowsStat.Location = new System.Drawing.Point(335, 16);
            this.lblTotalRowsStat.Name = "lblTotalRowsStat";
            this.lblTotalRowsStat.Size = new System.Drawing.Size(79, 15);
            this.lblTotalRowsStat.TabIndex = 3;
            this.lblTotalRowsStat.Text = "Tổng dòng: 0";
            // 
            // lblMappedColsStat
            // 
            this.lblMappedColsStat.AutoSize = true;
            this.lblMappedColsStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblMappedColsStat.ForeColor = System.Drawing.Color.Green;
            this.lblMappedColsStat.Location = new System.Drawing.Point(435, 16);
            this.lblMappedColsStat.Name = "lblMappedColsStat";
            this.lblMappedColsStat.Size = new System.Drawing.Size(71, 15);
            this.lblMappedColsStat.TabIndex = 4;
            this.lblMappedColsStat.Text = "Đã map: 0/0";
            // 
            // lblUnmappedColsStat
            // 
            this.lblUnmappedColsStat.AutoSize = true;
            this.lblUnmappedColsStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblUnmappedColsStat.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblUnmappedColsStat.Location = new System.Drawing.Point(530, 16);
            this.lblUnmappedColsStat.Name = "lblUnmappedColsStat";
            this.lblUnmappedColsStat.Size = new System.Drawing.Size(74, 15);
            this.lblUnmappedColsStat.TabIndex = 5;
            this.lblUnmappedColsStat.Text = "Chưa map: 0";
            // 
            // lblRequiredStat
            // 
            this.lblRequiredStat.AutoSize = true;
            this.lblRequiredStat.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblRequiredStat.ForeColor = System.Drawing.Color.Red;
            this.lblRequiredStat.Location = new System.Drawing.Point(630, 16);
            this.lblRequiredStat.Name = "lblRequiredStat";
            this.lblRequiredStat.Size = new System.Drawing.Size(129, 15);
            this.lblRequiredStat.TabIndex = 6;
            this.lblRequiredStat.Text = "Cột bắt buộc: ✔ Khớp";
            // 
            // lblAutoMappedStat
            // 
            this.lblAutoMappedStat.AutoSize = true;
            this.lblAutoMappedStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblAutoMappedStat.Location = new System.Drawing.Point(540, 16);
            this.lblAutoMappedStat.Name = "lblAutoMappedStat";
            this.lblAutoMappedStat.Size = new System.Drawing.Size(91, 15);
            this.lblAutoMappedStat.TabIndex = 7;
            this.lblAutoMappedStat.Text = "Tự động map: 0";
            this.lblAutoMappedStat.Visible = false;
            // 
            // btnAutoMap
            // 
            this.btnAutoMap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnAutoMap.BackColor = System.Drawing.Color.White;
            this.btnAutoMap.BorderRadius = 5;
            this.btnAutoMap.BorderSize = 1;
            this.btnAutoMap.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnAutoMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAutoMap.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAutoMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnAutoMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnAutoMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnAutoMap.IconSize = 22;
            this.btnAutoMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAutoMap.Kind = default(FontAwesome.Sharp.ButtonKind);
            this.btnAutoMap.Location = new System.Drawing.Point(710, 8);
            this.btnAutoMap.Name = "btnAutoMap";
            this.btnAutoMap.Padding = new System.Windows.Forms.Padding(1);
            this.btnAutoMap.Size = new System.Drawing.Size(100, 30);
            this.btnAutoMap.TabIndex = 8;
            this.btnAutoMap.Text = "🪄 Auto Map";
            this.btnAutoMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAutoMap.UseThemeColor = true;
            this.btnAutoMap.UseVisualStyleBackColor = false;
            this.btnAutoMap.Click += new System.EventHandler(this.btnAutoMap_Click);
            // 
            // btnResetMap
            // 
            this.btnResetMap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnResetMap.BackColor = System.Drawing.Color.White;
            this.btnResetMap.BorderRadius = 5;
            this.btnResetMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResetMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnResetMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnResetMap.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnResetMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnResetMap.IconSize = 22;
            this.btnResetMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnResetMap.Kind = default(FontAwesome.Sharp.ButtonKind);
            this.btnResetMap.Location = new System.Drawing.Point(820, 8);
            this.btnResetMap.Name = "btnResetMap";
            this.btnResetMap.Padding = new System.Windows.Forms.Padding(1);
            this.btnResetMap.Size = new System.Drawing.Size(100, 30);
            this.btnResetMap.TabIndex = 9;
            this.btnResetMap.Text = "🔄 Reset";
            this.btnResetMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnResetMap.UseThemeColor = true;
            this.btnResetMap.UseVisualStyleBackColor = false;
            this.btnResetMap.Click += new System.EventHandler(this.btnResetMap_Click);
            // 
            // lblMappingAlert
            // 
            this.lblMappingAlert.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMappingAlert.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblMappingAlert.ForeColor = System.Drawing.Color.Red;
            this.lblMappingAlert.Location = new System.Drawing.Point(0, 395);
            this.lblMappingAlert.Name = "lblMappingAlert";
            this.lblMappingAlert.Size = new System.Drawing.Size(934, 25);
            this.lblMappingAlert.TabIndex = 2;
            this.lblMappingAlert.Text = "⚠️ Cảnh báo: Bạn chưa map cột bắt buộc [Mã hàng]. Vui lòng chọn cột tương ứng.";
            this.lblMappingAlert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMappingAlert.Visible = false;
            // 
            // pnlStep3
            // 
            this.pnlStep3.Controls.Add(this.gPreview);
            this.pnlStep3.Controls.Add(this.pnlPreviewFilter);
            this.pnlStep3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep3.Location = new System.Drawing.Point(15, 15);
            this.pnlStep3.Name = "pnlStep3";
            this.pnlStep3.Size = new System.Drawing.Size(934, 420);
            this.pnlStep3.TabIndex = 2;
            this.pnlStep3.Visible = false;
            // 
            // gPreview
            // 
            this.gPreview.aaColNotNull = "";
            this.gPreview.BackColor = System.Drawing.Color.White;
            this.gPreview.DeleteRowAction = null;
            this.gPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gPreview.EditorText = "";
            this.gPreview.ExtendLastCol = true;
            this.gPreview.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.gPreview.ForeColor = System.Drawing.Color.Black;
            this.gPreview.HideGroupedColumns = true;
            this.gPreview.Location = new System.Drawing.Point(0, 45);
            this.gPreview.Name = "gPreview";
            this.gPreview.Size = new System.Drawing.Size(934, 375);
            this.gPreview.TabIndex = 1;
            // 
            // pnlPreviewFilter
            // 
            this.pnlPreviewFilter.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            this.pnlPreviewFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPreviewFilter.Controls.Add(this.radFilterAll);
            this.pnlPreviewFilter.Controls.Add(this.radFilterValid);
            this.pnlPreviewFilter.Controls.Add(this.radFilterInvalid);
            this.pnlPreviewFilter.Controls.Add(this.lblPreviewSummary);
            this.pnlPreviewFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPreviewFilter.Location = new System.Drawing.Point(0, 0);
            this.pnlPreviewFilter.Name = "pnlPreviewFilter";
            this.pnlPreviewFilter.Size = new System.Drawing.Size(934, 45);
            this.pnlPreviewFilter.TabIndex = 0;
            // 
            // radFilterAll
            // 
            this.radFilterAll.AutoSize = true;
            this.radFilterAll.Checked = true;
            this.radFilterAll.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.radFilterAll.Location = new System.Drawing.Point(15, 11);
            this.radFilterAll.Name = "radFilterAll";
            this.radFilterAll.Size = new System.Drawing.Size(124, 21);
            this.radFilterAll.TabIndex = 0;
            this.radFilterAll.TabStop = true;
            this.radFilterAll.Text = "Tất cả dòng (0)";
            this.radFilterAll.UseVisualStyleBackColor = true;
            this.radFilterAll.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // radFilterValid
            // 
            this.radFilterValid.AutoSize = true;
            this.radFilterValid.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radFilterValid.ForeColor = System.Drawing.Color.Green;
            this.radFilterValid.Location = new System.Drawing.Point(160, 11);
            this.radFilterValid.Name = "radFilterValid";
            this.radFilterValid.Size = new System.Drawing.Size(127, 21);
            this.radFilterValid.TabIndex = 1;
            this.radFilterValid.Text = "Dòng hợp lệ (0)";
            this.radFilterValid.UseVisualStyleBackColor = true;
            this.radFilterValid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // radFilterInvalid
            // 
            this.radFilterInvalid.AutoSize = true;
            this.radFilterInvalid.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radFilterInvalid.ForeColor = System.Drawing.Color.Red;
            this.radFilterInvalid.Location = new System.Drawing.Point(310, 11);
            this.radFilterInvalid.Name = "radFilterInvalid";
            this.radFilterInvalid.Size = new System.Drawing.Size(120, 21);
            this.radFilterInvalid.TabIndex = 2;
            this.radFilterInvalid.Text = "Dòng có lỗi (0)";
            this.radFilterInvalid.UseVisualStyleBackColor = true;
            this.radFilterInvalid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // lblPreviewSummary
            // 
            this.lblPreviewSummary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblPreviewSummary.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPreviewSummary.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.lblPreviewSummary.Location = new System.Drawing.Point(520, 11);
            this.lblPreviewSummary.Name = "lblPreviewSummary";
            this.lblPreviewSummary.Size = new System.Drawing.Size(400, 21);
            this.lblPreviewSummary.TabIndex = 3;
            this.lblPreviewSummary.Text = "Sẵn sàng import: 0 hợp lệ / 0 có lỗi";
            this.lblPreviewSummary.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlStep4
            // 
            this.pnlStep4.Controls.Add(this.gLog);
            this.pnlStep4.Controls.Add(this.lblResultSummary);
            this.pnlStep4.Controls.Add(this.lblProgressCount);
            this.pnlStep4.Controls.Add(this.pgrImport);
            this.pnlStep4.Controls.Add(this.lblProgressStatus);
            this.pnlStep4.Controls.Add(this.btnExportLog);
            this.pnlStep4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep4.Location = new System.Drawing.Point(15, 15);
            this.pnlStep4.Name = "pnlStep4";
            this.pnlStep4.Size = new System.Drawing.Size(934, 420);
            this.pnlStep4.TabIndex = 3;
            this.pnlStep4.Visible = false;
            // 
            // gLog
            // 
            this.gLog.aaColNotNull = "";
            this.gLog.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gLog.BackColor = System.Drawing.Color.White;
            this.gLog.DeleteRowAction = null;
            this.gLog.EditorText = "";
            this.gLog.ExtendLastCol = true;
            this.gLog.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.gLog.ForeColor = System.Drawing.Color.Black;
            this.gLog.HideGroupedColumns = true;
            this.gLog.Location = new System.Drawing.Point(0, 140);
            this.gLog.Name = "gLog";
            this.gLog.Size = new System.Drawing.Size(934, 280);
            this.gLog.TabIndex = 5;
            // 
            // lblResultSummary
            // 
            this.lblResultSummary.AutoSize = true;
            this.lblResultSummary.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblResultSummary.ForeColor = System.Drawing.Color.Green;
            this.lblResultSummary.Location = new System.Drawing.Point(10, 105);
            this.lblResultSummary.Name = "lblResultSummary";
            this.lblResultSummary.Size = new System.Drawing.Size(155, 19);
            this.lblResultSummary.TabIndex = 4;
            this.lblResultSummary.Text = "Kết quả import dữ liệu:";
            // 
            // lblProgressCount
            // 
            this.lblProgressCount.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblProgressCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblProgressCount.Location = new System.Drawing.Point(620, 15);
            this.lblProgressCount.Name = "lblProgressCount";
            this.lblProgressCount.Size = new System.Drawing.Size(300, 20);
            this.lblProgressCount.TabIndex = 1;
            this.lblProgressCount.Text = "Tiến độ: 0/0 dòng (0%)";
            this.lblProgressCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pgrImport
            // 
            this.pgrImport.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pgrImport.ChannelColor = System.Drawing.Color.FromArgb(235, 238, 242);
            this.pgrImport.SliderColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.pgrImport.Location = new System.Drawing.Point(10, 42);
            this.pgrImport.Name = "pgrImport";
            this.pgrImport.Size = new System.Drawing.Size(910, 22);
            this.pgrImport.TabIndex = 2;
            // 
            // lblProgressStatus
            // 
            this.lblProgressStatus.AutoSize = true;
            this.lblProgressStatus.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblProgressStatus.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            this.lblProgressStatus.Location = new System.Drawing.Point(10, 15);
            this.lblProgressStatus.Name = "lblProgressStatus";
            this.lblProgressStatus.Size = new System.Drawing.Size(193, 19);
            this.lblProgressStatus.TabIndex = 0;
            this.lblProgressStatus.Text = "Đang chuẩn bị nhập dữ liệu...";
            // 
            // btnExportLog
            // 
            this.btnExportLog.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnExportLog.BackColor = System.Drawing.Color.White;
            this.btnExportLog.BorderRadius = 5;
            this.btnExportLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportLog.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.btnExportLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnExportLog.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnExportLog.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExportLog.IconSize = 20;
            this.btnExportLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExportLog.Kind = default(FontAwesome.Sharp.ButtonKind);
            this.btnExportLog.Location = new System.Drawing.Point(780, 100);
            this.btnExportLog.Name = "btnExportLog";
            this.btnExportLog.Padding = new System.Windows.Forms.Padding(1);
            this.btnExportLog.Size = new System.Drawing.Size(140, 30);
            this.btnExportLog.TabIndex = 3;
            this.btnExportLog.Text = "📊 Xuất Excel Log";
            this.btnExportLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExportLog.UseThemeColor = true;
            this.btnExportLog.UseVisualStyleBackColor = false;
            this.btnExportLog.Click += new System.EventHandler(this.btnExportLog_Click);
            // 
            // S00F_ImportBangGia
            // 
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.ClientSize = new System.Drawing.Size(984, 620);
            this.Controls.Add(this.pnlMainContainer);
            this.Controls.Add(this.pnlTopHeader);
            this.Controls.Add(this.pnlBottomBar);
            this.Name = "S02F_ImportBangGiaStepper";
            this.ShowHeaderLine = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import Bảng Giá Excel";
            this.Load += new System.EventHandler(this.S02F_ImportBangGiaStepper_Load);
            this.pnlTopHeader.ResumeLayout(false);
            this.pnlBottomBar.ResumeLayout(false);
            this.pnlMainContainer.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            this.grpFileSelect.ResumeLayout(false);
            this.grpFileSelect.PerformLayout();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gColumns)).EndInit();
            this.pnlMappingSummary.ResumeLayout(false);
            this.pnlMappingSummary.PerformLayout();
            this.pnlStep3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gPreview)).EndInit();
            this.pnlPreviewFilter.ResumeLayout(false);
            this.pnlPreviewFilter.PerformLayout();
            this.pnlStep4.ResumeLayout(false);
            this.pnlStep4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gLog)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The per-class NLog logger. The error handlers write the exception message to it, and in
        /// two places the exception itself.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
    }
}
