/*
 * Walks the user through a four-step wizard that loads price rows from an Excel sheet into one
 * chosen price list. In step 1 the user picks a file, a sheet and a target list, and the sheet is
 * read into currentExcelTable as text. In step 2 each sheet column is tied to one of the fields
 * MaHang, TenHang, DVT, MaDVT or Gia1, with an optional text transform, and these choices are kept
 * in dicColumnsMap and dicTransformsMap. Step 3 builds a typed ten-row preview and checks it
 * against the product tables. Step 4 rebuilds and checks every row, then writes the valid ones in
 * chunks of CHUNK_SIZE, each chunk in its own transaction. currentStep decides which panel and
 * buttons show, and the sheet, header-row and header-checkbox controls re-read the sheet only
 * while on step 1 or 2.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using OfficeOpenXml;
using PrineVo;
using OfficeOpenXml.Style;
using OfficeOpenXml.Table;
using TalriRo;
using ValvaTix;
using WelteRex;
using PrineVo.ImportExport;
using PrineVo.RJControls;
using PrineVo.Sync;
using static PrineVo.Views;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS209_ImportBangGia")]
    public class S00F_ImportBangGia : SydaraForm
    {
        /// <summary>
        /// Shared logger for read, lookup and database errors that are recorded instead of, or in
        /// addition to, being shown in a message box.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Wizard position from 1 to 4, read by UpdateStepUI and by the control handlers. Step 4 is
        /// final: Back is disabled and Next and Import are hidden, so the form can only be closed.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Sheet data as read by ReadDataTableFromSheet, with every cell held as text. Column names
        /// are the unique header texts or "Cột n". It stays null until the first read and becomes
        /// an empty table when a read fails.
        /// </summary>
        private DataTable currentExcelTable = null;
        /// <summary>
        /// Choices for the DbColumn combo in the mapping grid: one blank-code row meaning "skip",
        /// then the five target fields. The combo's fetch lambda reads this field each time, so
        /// rebuilding it here is enough.
        /// </summary>
        private DataTable dtSchemaColumns = null;
        /// <summary>
        /// Typed preview of the first rows, with RowStatus and ValidationMsg added. The filter
        /// radios set a RowFilter on its DefaultView.
        /// </summary>
        private DataTable dtPreviewTable = null;
        /// <summary>
        /// Export log that collects every outcome: validation errors, adds, updates, unchanged
        /// prices and database failures. The step-4 grid shows only error rows from a separate
        /// table.
        /// </summary>
        private DataTable dtLogTable = null;

        /// <summary>
        /// Maps a sheet column name to a target field code, ignoring case in the key. An empty
        /// value means the column is skipped. Several sheet columns may map to the same field.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a sheet column name to "None", "Trim", "Upper" or "Lower". CreatePreviewTable reads
        /// these exact strings.
        /// </summary>
        private Dictionary<string, string> dicTransformsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// True only after the user types in the header-row box. While it is true,
        /// ReadDataTableFromSheet uses the typed row instead of auto-detecting. Choosing a new file
        /// or sheet sets it back to false.
        /// </summary>
        private bool isUserEditedHeader = false;
        /// <summary>
        /// Set around each write the code makes to txtDocTuViTri. Without it, the text-changed
        /// handler would mark the row as typed by the user and reload the sheet from inside the
        /// reload that made the write.
        /// </summary>
        private bool isInternalHeaderUpdating = false;
        /// <summary>
        /// Set while the sheet combo is being rebound, so its change handler does not load data for
        /// every intermediate selection. LoadExcelSheets loads the data once, at the end.
        /// </summary>
        private bool isInternalSheetUpdating = false;

        /// <summary>
        /// Price list code to preselect in the target combo. It is applied in the Load handler,
        /// after the lookup is configured.
        /// </summary>
        public string InitialMaBG { get; set; }

        /// <summary>
        /// Chains to the main constructor with an empty code, so no price list is preselected.
        /// </summary>
        public S00F_ImportBangGia() : this("")
        {
        }

        public S00F_ImportBangGia(string mabg)
        {
            InitializeComponent();
            // A null code is stored as "", so the Load handler's empty check skips preselection.
            InitialMaBG = mabg ?? "";
        }

        /// <summary>
        /// Runs the lookup and grid setup before applying the preset code, then draws step 1
        /// through UpdateStepUI.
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
            // Sử dụng LookupBangGiaImport handler để lấy dữ liệu Bảng Giá
            cboBangGiaTarget.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBangGiaImport);
        }

        /// <summary>
        /// Only the mapping grid accepts edits. Its AfterEdit handler copies each edit back into
        /// dicColumnsMap or dicTransformsMap, and those dictionaries, not the grid, are what
        /// validation and import read.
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

        /// <summary>
        /// Each newly chosen file starts over with the sheet list and an auto-detected header row.
        /// </summary>
        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            LoadExcelSheets();
        }

        /// <summary>
        /// Resets header detection, shows the file size, binds the sheet list (preferring a sheet
        /// coded BangGia, else the first) and then loads data once. If reading fails, it shows a
        /// warning and clears the sheet guard so later sheet changes are still handled.
        /// </summary>
        private void LoadExcelSheets()
        {
            // With no file, or a path that no longer exists, the method returns silently and keeps
            // the old data.
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile)) return;

            try
            {
                // Clearing the box under the guard means the next read auto-detects the start row
                // rather than reusing a row typed for the previous file.
                isUserEditedHeader = false;
                isInternalHeaderUpdating = true;
                txtDocTuViTri.Text = "";
                isInternalHeaderUpdating = false;

                var fi = new FileInfo(fileUpload.SelectedFile);
                // The size is shown in kilobytes with one decimal place. For example, a file of
                // 2560 bytes gives 2560 / 1024.0 = 2.5, shown as "2.5 KB".
                lblFileInfo.Text = $"Kích thước file: {fi.Length / 1024.0:N1} KB";

                isInternalSheetUpdating = true;
                // The reader is disposed as soon as the sheet names are listed. LoadExcelData
                // opens the file again to read cells.
                using (XlsxReader reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    cboSheet.DataSource = reader.GetTableSheet();
                }

                if (cboSheet.HasData)
                {
                    var dtSheets = cboSheet.DataSource;
                    // The sheet list's Code column is the value the combo selects by, so a sheet
                    // coded BangGia is chosen ahead of sheet order.
                    if (dtSheets != null && DataUtil.SelectOne(dtSheets, "Code='BangGia'") != null)
                    {
                        cboSheet.SelectedValue = "BangGia";
                    }
                    else
                    {
                        cboSheet.SelectFirstItem();
                    }
                }
                // The guard is cleared before the data load, so LoadExcelData runs exactly once
                // for the new file.
                isInternalSheetUpdating = false;

                LoadExcelData();
            }
            catch (Exception ex)
            {
                isInternalSheetUpdating = false;
                Msg.Warning("Không đọc được file Excel.", ex);
            }
        }

        /// <summary>
        /// A new sheet gets an auto-detected start row, because the typed row belonged to the old
        /// sheet. On step 2 the mapping grid is rebuilt, which drops manual mappings and
        /// transforms. On steps 3 and 4 the data is not reloaded.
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
        /// Every change of the text marks the start row as typed and rereads the whole sheet, so
        /// typing "12" reads the sheet twice, first with row 1 and then with row 12.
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
        /// Switches whether the start row is read as column headers or as the first data row. It
        /// leaves isUserEditedHeader as it is, so a typed start row stays in force.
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
        /// Rereads the chosen sheet into currentExcelTable. A read error is logged and leaves an
        /// empty table.
        /// </summary>
        private void LoadExcelData()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile)) return;
            if (cboSheet.IsEmpty) return;

            try
            {
                // The zero-based combo position plus one is the sheet number passed to
                // SheetReader, so the combo must list sheets in workbook order.
                int sheetIndex = cboSheet.SelectedIndex + 1;
                using (XlsxReader reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    var sheetReader = reader.SheetReader(sheetIndex);
                    currentExcelTable = ReadDataTableFromSheet(sheetReader);
                }

                if (currentExcelTable != null)
                {
                    // These counts are taken after header handling and after fully blank rows are
                    // dropped, so they can be lower than the sheet's used range.
                    lblDetectedRows.Text = $"Số dòng phát hiện: {currentExcelTable.Rows.Count:N0}";
                    lblDetectedCols.Text = $"Số cột phát hiện: {currentExcelTable.Columns.Count:N0}";
                }
            }
            catch (Exception ex)
            {
                // An empty table, not null, is left behind. btnNext_Click then sees no columns,
                // tries one more read and, if that also yields no rows, warns that the file has no
                // data.
                currentExcelTable = new DataTable();
                log.Error("LoadExcelData error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Chooses the start row, builds one text column per used sheet column, and copies every
        /// row that has at least one non-empty cell. For example, with the box typed as 3 on a
        /// sheet used down to row 50 and the header box checked, row 3 gives the column names and
        /// rows 4 to 50 give the data.
        /// </summary>
        private DataTable ReadDataTableFromSheet(XlsxSheetReader sheet)
        {
            var ws = sheet?.Worksheet;
            // A missing worksheet or a sheet with no used cells (Dimension is null) gives a table
            // with no columns, which later steps treat as no data.
            if (ws == null || ws.Dimension == null)
            {
                return new DataTable();
            }

            // Text that does not parse as a number counts as 0, which never passes the checks of 1
            // or more below.
            int userStartRow = txtDocTuViTri.Text.ToInt(0);
            int startRow = 1;

            // A typed row beyond the last used row is ignored and auto-detection takes over.
            if (isUserEditedHeader && userStartRow >= 1 && userStartRow <= ws.Dimension.End.Row)
            {
                startRow = userStartRow;
            }
            else
            {
                // When the row is auto-detected from BeginCell, it is written back to the box
                // under the guard so the user sees which row was chosen.
                var cellBegin = sheet.BeginCell();
                if (cellBegin != null && cellBegin.Row > 0)
                {
                    startRow = cellBegin.Row;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = startRow.ToString();
                    isInternalHeaderUpdating = false;
                }
                else if (userStartRow >= 1)
                {
                    startRow = userStartRow;
                }
                else
                {
                    startRow = 1;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = "1";
                    isInternalHeaderUpdating = false;
                }
            }

            bool hasHeader = chkHeader.Checked;
            DataTable dt = new DataTable();
            Dictionary<int, string> colNameMap = new Dictionary<int, string>();

            // Columns run across the whole used range, and colNameMap is keyed by the zero-based
            // offset from startCol, not by the sheet column number.
            int startCol = ws.Dimension.Start.Column;
            int endCol = ws.Dimension.End.Column;

            if (hasHeader)
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    object objHeader = ws.Cells[startRow, c].Value;
                    string headerName = objHeader != null ? objHeader.ToString()?.Trim() : null;
                    if (string.IsNullOrEmpty(headerName))
                    {
                        // A blank header takes its sheet column number. For example, an empty
                        // header cell in column 3 becomes "Cột 3".
                        headerName = $"Cột {c}";
                    }

                    // Repeated headers get a numeric suffix. Three "Giá" headers become "Giá",
                    // "Giá_1" and "Giá_2", so each stays a separate column to map.
                    string uniqueName = headerName;
                    int count = 1;
                    while (dt.Columns.Contains(uniqueName))
                    {
                        uniqueName = $"{headerName}_{count++}";
                    }

                    dt.Columns.Add(uniqueName);
                    colNameMap[c - startCol] = uniqueName;
                }
            }
            else
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    // Without a header row, every column is named after its sheet column number
                    // and the start row is read as data.
                    string defaultName = "Cột " + c;
                    dt.Columns.Add(defaultName);
                    colNameMap[c - startCol] = defaultName;
                }
            }

            // When there is a header, its row is used up for column names and data starts one row
            // below it.
            int dataStartRow = hasHeader ? startRow + 1 : startRow;
            int endRow = ws.Dimension.End.Row;

            for (int r = dataStartRow; r <= endRow; r++)
            {
                DataRow row = dt.NewRow();
                bool hasAnyValue = false;

                for (int c = startCol; c <= endCol; c++)
                {
                    object cellVal = ws.Cells[r, c].Value;
                    if (cellVal != null)
                    {
                        // Date cells become text in the form dd/MM/yyyy HH:mm:ss. Other values go
                        // through ToString, so a numeric price becomes text here and is parsed
                        // back to a number in CreatePreviewTable.
                        string strVal = (cellVal is DateTime dt2) ? dt2.ToString("dd/MM/yyyy HH:mm:ss") : cellVal.ToString();
                        if (!string.IsNullOrEmpty(strVal))
                        {
                            int colIdx = c - startCol;
                            if (colNameMap.TryGetValue(colIdx, out string columnName))
                            {
                                row[columnName] = strVal;
                                hasAnyValue = true;
                            }
                        }
                    }
                }

                // Rows with no non-empty cell are dropped, so gaps in the sheet do not turn into
                // rows missing MaHang.
                if (hasAnyValue)
                {
                    dt.Rows.Add(row);
                }
            }

            return dt;
        }

        /// <summary>
        /// Styles the four step labels: the current one is bold and blue, earlier ones green and
        /// later ones gray, and the step-4 label is never green. It shows only the current panel
        /// and sets the buttons: Back on steps 2 and 3, Next on steps 1 and 2, Import on step 3,
        /// and the Cancel text changes on step 4.
        /// </summary>
        private void UpdateStepUI()
        {
            lblStep1.Font = new System.Drawing.Font("Segoe UI", 9.75F, currentStep == 1 ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            lblStep1.ForeColor = currentStep == 1 ? System.Drawing.Color.FromArgb(26, 92, 246) : (currentStep > 1 ? System.Drawing.Color.Green : System.Drawing.Color.Gray);

            lblStep2.Font = new System.Drawing.Font("Segoe UI", 9.75F, currentStep == 2 ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            lblStep2.ForeColor = currentStep == 2 ? System.Drawing.Color.FromArgb(26, 92, 246) : (currentStep > 2 ? System.Drawing.Color.Green : System.Drawing.Color.Gray);

            lblStep3.Font = new System.Drawing.Font("Segoe UI", 9.75F, currentStep == 3 ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            lblStep3.ForeColor = currentStep == 3 ? System.Drawing.Color.FromArgb(26, 92, 246) : (currentStep > 3 ? System.Drawing.Color.Green : System.Drawing.Color.Gray);

            lblStep4.Font = new System.Drawing.Font("Segoe UI", 9.75F, currentStep == 4 ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
            lblStep4.ForeColor = currentStep == 4 ? System.Drawing.Color.FromArgb(26, 92, 246) : System.Drawing.Color.Gray;

            pnlStep1.Visible = (currentStep == 1);
            pnlStep2.Visible = (currentStep == 2);
            pnlStep3.Visible = (currentStep == 3);
            pnlStep4.Visible = (currentStep == 4);

            // Back is disabled on step 4, so once the import has run the only way forward is to
            // close the form.
            btnBack.Enabled = (currentStep > 1 && currentStep < 4);
            btnNext.Visible = (currentStep < 3);
            btnImport.Visible = (currentStep == 3);

            if (currentStep == 4)
            {
                btnCancel.Text = "Đóng";
            }
            else
            {
                btnCancel.Text = "Hủy bỏ";
            }
        }

        /// <summary>
        /// Runs the step-1 checks in order (file, sheet, target, data) and stops at the first that
        /// fails. Step 2 must pass ValidateMappingStep before the preview is built. Step 3 has no
        /// Next, because Import takes over there.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (currentStep == 1)
            {
                if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
                {
                    Msg.Warning("Vui lòng chọn file Excel cần import.");
                    return;
                }
                if (cboSheet.IsEmpty)
                {
                    Msg.Warning("Vui lòng chọn Sheet cần import.");
                    return;
                }
                if (cboBangGiaTarget.IsEmpty)
                {
                    Msg.Warning("Vui lòng chọn Bảng Giá cần nhập dữ liệu.");
                    return;
                }
                // This covers a read that failed or never happened. A table with columns but no
                // rows is not read again and goes straight to the no-data warning.
                if (currentExcelTable == null || currentExcelTable.Columns.Count == 0)
                {
                    LoadExcelData();
                }
                if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
                {
                    Msg.Warning("File Excel không có dữ liệu.");
                    return;
                }

                // The mapping is rebuilt from scratch every time step 1 is left, so going back to
                // step 1 and forward again replaces manual mappings with the automatic ones.
                PrepareStep2Mapping();
                currentStep = 2;
                UpdateStepUI();
            }
            else if (currentStep == 2)
            {
                if (!ValidateMappingStep())
                {
                    return;
                }
                PrepareStep3Preview();
                currentStep = 3;
                UpdateStepUI();
            }
        }

        /// <summary>
        /// Going back changes only the visible step. Returning from step 3 to step 2 keeps the
        /// current mappings, because nothing is rebuilt until Next is pressed.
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
            Close();
        }

        /// <summary>
        /// Builds the field choices, auto-maps the columns by header text, sets every transform to
        /// None, and binds one grid row per sheet column. Each row carries a column letter, the
        /// header, up to three sample values and the chosen field. It must run after
        /// currentExcelTable is loaded, because it walks that table's columns without a null check.
        /// </summary>
        private void PrepareStep2Mapping()
        {
            dtSchemaColumns = new DataTable();
            DataUtil.AddColumn(dtSchemaColumns, "Code");
            DataUtil.AddColumn(dtSchemaColumns, "Name");

            DataRow rowEmpty = dtSchemaColumns.NewRow();
            rowEmpty["Code"] = "";
            rowEmpty["Name"] = "-- Bỏ qua (Không import) --";
            dtSchemaColumns.Rows.Add(rowEmpty);

            // Only MaHang is labelled as required here, but ValidateMappingStep also refuses to
            // continue without Gia1.
            var requiredMaps = new Dictionary<string, string>
            {
                { "MaHang", "MaHang (Mã hàng * Cột bắt buộc)" },
                { "TenHang", "TenHang (Tên hàng)" },
                { "DVT", "DVT (Đơn vị tính)" },
                { "MaDVT", "MaDVT (Mã đơn vị tính)" },
                { "Gia1", "Gia1 (Giá bán)" }
            };

            foreach (var kv in requiredMaps)
            {
                DataRow r = dtSchemaColumns.NewRow();
                r["Code"] = kv.Key;
                r["Name"] = kv.Value;
                dtSchemaColumns.Rows.Add(r);
            }
            dtSchemaColumns.AcceptChanges();

            // The automatic map replaces the whole dictionary, and transforms are cleared so they
            // line up with the freshly built grid rows.
            dicColumnsMap = AutoBuildColumnMappings(currentExcelTable);
            dicTransformsMap.Clear();

            DataTable dtMap = new DataTable();
            DataUtil.AddColumn(dtMap, "ExcelColumn");
            DataUtil.AddColumn(dtMap, "SheetColumn");
            DataUtil.AddColumn(dtMap, "DbColumn");
            DataUtil.AddColumn(dtMap, "Transform");
            DataUtil.AddColumn(dtMap, "SampleData");

            for (int i = 0; i < currentExcelTable.Columns.Count; i++)
            {
                DataColumn c = currentExcelTable.Columns[i];
                DataRow r = dtMap.NewRow();

                // The letter comes from the column's position in the table, not its sheet column.
                // If the used range starts at column C, the first row still shows "A".
                r["ExcelColumn"] = GetExcelColumnName(i + 1);
                r["SheetColumn"] = c.ColumnName;
                r["SampleData"] = GetSampleData(currentExcelTable, c.ColumnName, 3);

                if (dicColumnsMap.TryGetValue(c.ColumnName, out string dbCol))
                {
                    r["DbColumn"] = dbCol;
                }
                else
                {
                    r["DbColumn"] = "";
                }

                r["Transform"] = "None";

                dtMap.Rows.Add(r);
                // Every sheet column gets a "None" entry, so CreatePreviewTable finds a transform
                // for each mapped column.
                dicTransformsMap[c.ColumnName] = "None";
            }
            dtMap.AcceptChanges();

            // Redraw is turned off during the rebind and turned back on in finally, so a failed
            // setup does not leave the grid frozen.
            gColumns.Redraw = false;
            try
            {
                gColumns.DataSource = dtMap;

                // The combo gets its rows through a lambda that reads dtSchemaColumns when
                // fetching, not a copy taken at registration.
                gColumns.RegisterComboGrid("DbColumn",
                    cbo => cbo.WithFetchTable(() => dtSchemaColumns),
                    null, null);

                // The codes listed here must match the strings CreatePreviewTable compares
                // against. "None" and any unknown value leave the text as it is.
                gColumns.RegisterComboGrid("Transform",
                    cbo => {
                        DataTable dtTrans = new DataTable();
                        DataUtil.AddColumn(dtTrans, "Code");
                        DataUtil.AddColumn(dtTrans, "Name");
                        dtTrans.Rows.Add("None", "Không biến đổi");
                        dtTrans.Rows.Add("Trim", "Xóa khoảng trắng thừa (Trim)");
                        dtTrans.Rows.Add("Upper", "CHỮ HOA (UPPER)");
                        dtTrans.Rows.Add("Lower", "chữ thường (lower)");
                        cbo.WithFetchTable(() => dtTrans);
                    },
                    null, null);

                // Each caption and width is applied only if the bound table produced that column.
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
        /// Matches each trimmed header exactly, ignoring case, against a fixed keyword table. There
        /// is no partial match: "Mã hàng hóa" maps to nothing, while " gia1 " trims to "gia1" and
        /// maps to Gia1. The entry is stored under the untrimmed column name so it still matches
        /// the table column. A null table gives an empty map.
        /// </summary>
        private Dictionary<string, string> AutoBuildColumnMappings(DataTable excelTable)
        {
            Dictionary<string, string> map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (excelTable == null) return map;

            var keywords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Mã", "MaHang" },
                { "Ma", "MaHang" },
                { "Mã hàng", "MaHang" },
                { "Ma hang", "MaHang" },
                { "Tên", "TenHang" },
                { "Tên hàng", "TenHang" },
                { "Ten hang", "TenHang" },
                { "ĐVT", "DVT" },
                { "DVT", "DVT" },
                { "MaDVT", "MaDVT" },
                { "Mã DVT", "MaDVT" },
                { "Ma DVT", "MaDVT" },
                { "Đơn vị tính", "DVT" },
                { "Don vi tinh", "DVT" },
                { "Giá", "Gia1" },
                { "Giá bán", "Gia1" },
                { "Gia1", "Gia1" },
                { "Giá 1", "Gia1" },
                { "GiaBan", "Gia1" },
                { "Đơn giá", "Gia1" },
                { "Don gia", "Gia1" }
            };

            foreach (DataColumn c in excelTable.Columns)
            {
                string colName = c.ColumnName?.Trim();
                if (keywords.TryGetValue(colName, out string dbCol))
                {
                    // Two headers can both land on one field. For example, "Mã" and "Mã hàng" in
                    // the same sheet both map to MaHang.
                    map[c.ColumnName] = dbCol;
                }
            }

            return map;
        }

        /// <summary>
        /// Ignores edits in fixed rows and rows without a sheet column name. Otherwise it writes
        /// the edited cell into the matching dictionary, storing an empty field as "" (skip) and an
        /// empty transform as "None", and then refreshes the counts.
        /// </summary>
        private void GColumns_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < gColumns.Rows.Fixed) return;

            string colName = gColumns.Cols[e.Col].Name;
            string sheetCol = CoreCols.GetString("SheetColumn", gColumns, e.Row);

            if (string.IsNullOrEmpty(sheetCol)) return;

            if (CoreCols.Is(colName, "DbColumn"))
            {
                string selectedDbCol = CoreCols.GetString("DbColumn", gColumns, e.Row);
                dicColumnsMap[sheetCol] = selectedDbCol ?? "";
            }
            else if (CoreCols.Is(colName, "Transform"))
            {
                string selectedTransform = CoreCols.GetString("Transform", gColumns, e.Row);
                dicTransformsMap[sheetCol] = selectedTransform ?? "None";
            }

            UpdateMappingStats();
        }

        /// <summary>
        /// Counts come from dicColumnsMap, not the grid. For example, with 6 sheet columns of which
        /// 3 have a non-blank field, it shows "3/6" mapped and 3 unmapped. Only MaHang drives the
        /// red warning here; Gia1 is checked only when Next is pressed.
        /// </summary>
        private void UpdateMappingStats()
        {
            if (currentExcelTable == null) return;

            int totalRows = currentExcelTable.Rows.Count;
            int totalCols = currentExcelTable.Columns.Count;
            
            int mappedCols = dicColumnsMap.Values.Count(v => !string.IsNullOrWhiteSpace(v));
            int unmappedCols = totalCols - mappedCols;
            
            // Matching ignores case, so a field value of "mahang" would also satisfy the check.
            bool hasMaHang = dicColumnsMap.Values.Any(v => string.Equals(v, "MaHang", StringComparison.OrdinalIgnoreCase));

            lblTotalRowsStat.Text = $"Tổng số dòng: {totalRows:N0}";
            lblMappedColsStat.Text = $"Đã map: {mappedCols}/{totalCols}";
            lblUnmappedColsStat.Text = $"Chưa map: {unmappedCols}";

            if (hasMaHang)
            {
                lblRequiredStat.Text = "Cột bắt buộc [MaHang]: ✔ Khớp";
                lblRequiredStat.ForeColor = System.Drawing.Color.Green;
                lblMappingAlert.Visible = false;
            }
            else
            {
                lblRequiredStat.Text = "Cột bắt buộc [MaHang]: ❌ Chưa map!";
                lblRequiredStat.ForeColor = System.Drawing.Color.Red;
                lblMappingAlert.Text = "⚠️ Cảnh báo: Bạn chưa map cột bắt buộc [Mã hàng]. Vui lòng chọn cột tương ứng.";
                lblMappingAlert.Visible = true;
            }

            // Reflow layout positions
            lblTotalRowsStat.Left = chkHeader.Right + 20;
            // The labels size themselves to their text, so each one is placed 15 pixels after the
            // right edge of the one before it. A longer count pushes the following labels to the
            // right.
            lblMappedColsStat.Left = lblTotalRowsStat.Right + 15;
            lblUnmappedColsStat.Left = lblMappedColsStat.Right + 15;
            lblRequiredStat.Left = lblUnmappedColsStat.Right + 15;
        }

        /// <summary>
        /// Rebuilds the map from header keywords and writes the matched field into the DbColumn
        /// cell of each row whose header matches. Transforms are left as they are.
        /// </summary>
        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            dicColumnsMap = AutoBuildColumnMappings(currentExcelTable);
            DataTable dt = gColumns.DataSource as DataTable;
            if (dt != null)
            {
                foreach (DataRow r in dt.Rows)
                {
                    string sheetCol = CoreCols.GetString("SheetColumn", r);
                    if (dicColumnsMap.TryGetValue(sheetCol, out string dbCol))
                    {
                        r["DbColumn"] = dbCol;
                    }
                }
                // AcceptChanges marks the programmatic writes as the table's current state before
                // the grid is refreshed.
                dt.AcceptChanges();
                gColumns.Refresh();
            }
            UpdateMappingStats();
        }

        /// <summary>
        /// Clears every field choice in both the dictionary and the grid. Transforms are kept.
        /// </summary>
        private void btnResetMap_Click(object sender, EventArgs e)
        {
            dicColumnsMap.Clear();
            DataTable dt = gColumns.DataSource as DataTable;
            if (dt != null)
            {
                foreach (DataRow r in dt.Rows)
                {
                    r["DbColumn"] = "";
                }
                dt.AcceptChanges();
                gColumns.Refresh();
            }
            UpdateMappingStats();
        }

        /// <summary>
        /// MaHang and Gia1 are the fields that must be mapped; the match ignores case.
        /// </summary>
        private bool ValidateMappingStep()
        {
            // The check reads the dictionary values, so it reflects grid edits only through
            // GColumns_AfterEdit.
            bool hasMaHang = dicColumnsMap.Values.Any(v => string.Equals(v, "MaHang", StringComparison.OrdinalIgnoreCase));
            if (!hasMaHang)
            {
                Msg.Warning("Bạn chưa map cột bắt buộc [Mã hàng] (MaHang). Vui lòng chọn cột đối chiếu trước khi tiếp tục.");
                return false;
            }
            bool hasGia1 = dicColumnsMap.Values.Any(v => string.Equals(v, "Gia1", StringComparison.OrdinalIgnoreCase));
            if (!hasGia1)
            {
                Msg.Warning("Bạn chưa map cột giá bán (Gia1). Vui lòng chọn cột đối chiếu trước khi tiếp tục.");
                return false;
            }
            if (cboBangGiaTarget.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn Bảng Giá target.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a set of upper-cased, trimmed "CODE|UNIT" keys. Active products (Huy is 0 or
        /// null) add both the key with their base unit and a bare "CODE|" key; extra units add only
        /// the full key. For example, product AB1 with base unit "Cái" and extra unit "Hộp" gives
        /// "AB1|CÁI", "AB1|" and "AB1|HỘP".
        /// </summary>
        private HashSet<string> GetValidProductKeys()
        {
            HashSet<string> validKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (DbExecutor dbExec = new DbExecutor())
                {
                    DataTable dt = dbExec.FetchTable(@"SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(DVT,'')))) AS DVT FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE ISNULL(Huy,0)=0");
                    foreach (DataRow row in dt.Rows)
                    {
                        string ma = row["MaHang"]?.ToString();
                        string dvt = row["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            validKeys.Add(ma + "|" + dvt);
                            // The bare key lets a row pass validation by product code alone,
                            // whatever unit it carries.
                            validKeys.Add(ma + "|"); // Hỗ trợ tìm kiếm bằng Mã hàng suông
                        }
                    }

                    DataTable dtSub = dbExec.FetchTable(@"SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(MaDVT,'')))) AS DVT FROM dbo.S00T_HangHoa_DVT WITH (NOLOCK)");
                    foreach (DataRow row in dtSub.Rows)
                    {
                        string ma = row["MaHang"]?.ToString();
                        string dvt = row["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            validKeys.Add(ma + "|" + dvt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On a database error the keys gathered so far are returned, which may be none. In
                // that case rows fail as unknown products rather than the step stopping.
                log.Error("GetValidProductKeys failed", ex);
            }
            return validKeys;
        }

        /// <summary>
        /// Validates only the first 10 rows, with duplicates counted among those 10 alone, so a
        /// repeat at row 11 shows up only during the import. The checks run in this order: missing
        /// code, missing price, duplicate code and unit, unknown product, otherwise OK.
        /// </summary>
        private void PrepareStep3Preview()
        {
            dtPreviewTable = CreatePreviewTable(currentExcelTable, dicColumnsMap, dicTransformsMap, 10);

            if (!dtPreviewTable.Columns.Contains("RowStatus"))
            {
                // CreatePreviewTable builds only the five field columns, so these two status
                // columns are always added here.
                DataUtil.AddColumn(dtPreviewTable, "RowStatus", typeof(string));
            }
            if (!dtPreviewTable.Columns.Contains("ValidationMsg"))
            {
                DataUtil.AddColumn(dtPreviewTable, "ValidationMsg", typeof(string));
            }

            HashSet<string> validProductKeys = GetValidProductKeys();
            int validCount = 0;
            int errorCount = 0;

            // Đếm trùng mã+ĐVT trên 10 dòng preview
            Dictionary<string, int> previewKeyCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in dtPreviewTable.Rows)
            {
                string rowMa = row.Table.Columns.Contains("MaHang") ? row["MaHang"]?.ToString()?.Trim() : "";
                // The unit is taken from MaDVT first, then DVT. Because CreatePreviewTable always
                // creates both columns and copies one into the other when it is empty, MaDVT
                // always wins here.
                string rowDvt = row.Table.Columns.Contains("MaDVT") ? row["MaDVT"]?.ToString()?.Trim() : (row.Table.Columns.Contains("DVT") ? row["DVT"]?.ToString()?.Trim() : "");
                if (!string.IsNullOrEmpty(rowMa))
                {
                    string key = rowMa.ToUpper() + "|" + (rowDvt ?? "").ToUpper();
                    if (!previewKeyCounts.ContainsKey(key)) previewKeyCounts[key] = 0;
                    previewKeyCounts[key]++;
                }
            }

            foreach (DataRow row in dtPreviewTable.Rows)
            {
                string status;
                string msg;

                string ma = row.Table.Columns.Contains("MaHang") ? row["MaHang"]?.ToString()?.Trim() : "";
                string dvt = row.Table.Columns.Contains("MaDVT") ? row["MaDVT"]?.ToString()?.Trim() : (row.Table.Columns.Contains("DVT") ? row["DVT"]?.ToString()?.Trim() : "");

                if (string.IsNullOrEmpty(ma))
                {
                    status = "ERROR";
                    msg = "Thiếu mã hàng (MaHang)";
                    errorCount++;
                }
                else if (row["Gia1"] == DBNull.Value)
                {
                    status = "ERROR";
                    msg = "Thiếu giá bán (Gia1) hoặc giá không hợp lệ";
                    errorCount++;
                }
                else
                {
                    string key = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                    string keyNoDvt = ma.ToUpper() + "|";

                    // A count of 2 or more flags every occurrence. For example, rows "A1"/"cái"
                    // and "a1"/"CÁI" both key to "A1|CÁI" and both are errors, so neither one is
                    // imported.
                    if (previewKeyCounts.TryGetValue(key, out int count) && count >= 2)
                    {
                        status = "ERROR";
                        msg = $"Trùng mã hàng [{ma}] + ĐVT [{dvt}]";
                        errorCount++;
                    }
                    else if (!validProductKeys.Contains(key) && !validProductKeys.Contains(keyNoDvt))
                    {
                        status = "ERROR";
                        msg = $"Mã hàng [{ma}] hoặc ĐVT [{dvt}] không tồn tại trong hệ thống";
                        errorCount++;
                    }
                    else
                    {
                        status = "OK";
                        msg = "Hợp lệ";
                        validCount++;
                    }
                }

                row["RowStatus"] = status;
                row["ValidationMsg"] = msg;
            }

            gPreview.Redraw = false;
            try
            {
                gPreview.DataSource = dtPreviewTable;
                gPreview.SetFormatGrid("S00F_ImportBangGia.g", 0);

                // The status message is captioned and moved next to the first column, so it stays
                // in view beside the code.
                if (gPreview.Cols.Contains("ValidationMsg"))
                {
                    gPreview.Cols["ValidationMsg"].Caption = "Trạng thái";
                    gPreview.Cols["ValidationMsg"].Visible = true;
                    if (gPreview.Cols.Count > 1)
                    {
                        gPreview.Cols["ValidationMsg"].Move(1);
                    }
                }

                if (dicColumnsMap != null)
                {
                    // Every mapped field column is shown after SetFormatGrid, so mapped data stays
                    // visible whatever that call has set.
                    foreach (var colName in dicColumnsMap.Values)
                    {
                        if (!string.IsNullOrWhiteSpace(colName) && gPreview.Cols.Contains(colName))
                        {
                            gPreview.Cols[colName].Visible = true;
                        }
                    }
                }
            }
            finally
            {
                gPreview.Redraw = true;
            }

            // The three counts cover the preview rows only, while the summary line sets the
            // preview size against the full sheet row count.
            radFilterAll.Text = $"Tất cả ({dtPreviewTable.Rows.Count:N0})";
            radFilterValid.Text = $"Hợp lệ ({validCount:N0})";
            radFilterInvalid.Text = $"Có lỗi ({errorCount:N0})";
            lblPreviewSummary.Text = $"Xem trước {dtPreviewTable.Rows.Count} dòng đầu / Tổng số {currentExcelTable.Rows.Count:N0} dòng Excel";
        }

        /// <summary>
        /// Turns sheet rows into rows with the five fields, using a reversed map from field to
        /// sheet column. Then, for up to maxRows rows (0 or less means all), it copies each mapped
        /// value, applies its transform and parses the price. Finally each of DVT and MaDVT is
        /// filled from the other when it is empty.
        /// </summary>
        private DataTable CreatePreviewTable(DataTable sourceExcel, Dictionary<string, string> colMap, Dictionary<string, string> transformMap, int maxRows = 10)
        {
            DataTable dtTarget = new DataTable();
            dtTarget.Columns.Add("MaHang", typeof(string));
            dtTarget.Columns.Add("TenHang", typeof(string));
            dtTarget.Columns.Add("DVT", typeof(string));
            dtTarget.Columns.Add("MaDVT", typeof(string));
            dtTarget.Columns.Add("Gia1", typeof(double));

            Dictionary<string, string> mappedDbToExcel = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kv in colMap)
            {
                if (!string.IsNullOrWhiteSpace(kv.Value))
                {
                    // When two sheet columns map to one field, the one enumerated later in colMap
                    // overwrites the earlier one, so only a single column feeds that field.
                    mappedDbToExcel[kv.Value] = kv.Key;
                }
            }

            int rowCount = 0;
            foreach (DataRow sourceRow in sourceExcel.Rows)
            {
                if (maxRows > 0 && rowCount >= maxRows)
                {
                    break;
                }

                DataRow newRow = dtTarget.NewRow();

                foreach (DataColumn dtTgtCol in dtTarget.Columns)
                {
                    if (mappedDbToExcel.TryGetValue(dtTgtCol.ColumnName, out string sheetColName))
                    {
                        if (sourceExcel.Columns.Contains(sheetColName))
                        {
                            // Source cells hold text or DBNull, and DBNull becomes an empty string
                            // here.
                            string val = sourceRow[sheetColName]?.ToString();

                            transformMap.TryGetValue(sheetColName, out string transform);
                            if (transform == "Trim" && val != null) val = val.Trim();
                            else if (transform == "Upper" && val != null) val = val.ToUpper();
                            else if (transform == "Lower" && val != null) val = val.ToLower();

                            // An empty or unreadable Gia1 stays DBNull, and validation marks the
                            // row as an error.
                            if (dtTgtCol.DataType == typeof(double) || dtTgtCol.DataType == typeof(decimal))
                            {
                                // Unreadable price text gives NaN, which leaves the cell DBNull.
                                // Validation then reports a missing or invalid price.
                                double num = Fields.ToDouble(val, double.NaN);
                                if (!string.IsNullOrWhiteSpace(val) && !double.IsNaN(num))
                                    newRow[dtTgtCol.ColumnName] = num;
                            }
                            else
                            {
                                // A mapped text field with an empty source becomes "". Unmapped
                                // text fields stay DBNull.
                                newRow[dtTgtCol.ColumnName] = val ?? "";
                            }
                        }
                    }
                }

                // DBNull converts to an empty string, so unmapped and empty unit columns are
                // treated alike. For example, DVT "Hộp" with MaDVT unmapped gives MaDVT "Hộp" too.
                string currentDvt = newRow["DVT"]?.ToString();
                string currentMadvt = newRow["MaDVT"]?.ToString();

                if (string.IsNullOrEmpty(currentDvt) && !string.IsNullOrEmpty(currentMadvt))
                    newRow["DVT"] = currentMadvt;

                if (string.IsNullOrEmpty(currentMadvt) && !string.IsNullOrEmpty(currentDvt))
                    newRow["MaDVT"] = currentDvt;

                dtTarget.Rows.Add(newRow);
                rowCount++;
            }

            return dtTarget;
        }

        /// <summary>
        /// Each radio change sets a row filter on the preview's default view, and "1=1" shows every
        /// row. It also fires for the radio being unchecked, but the last call reflects the checked
        /// one.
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
        /// Moves to step 4 before importing so the progress panel is visible. The import then runs
        /// on the UI thread, kept responsive only by DoEvents calls.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
            {
                Msg.Warning("Không có dữ liệu để import.");
                return;
            }

            currentStep = 4;
            UpdateStepUI();

            ExecuteBatchImport();
        }

        /// <summary>
        /// Rows per chunk. Each chunk commits or rolls back on its own, so a failed chunk leaves
        /// earlier chunks already saved.
        /// </summary>
        private const int CHUNK_SIZE = 500;

        /// <summary>
        /// Maps each upper-cased code of an active product to its non-empty base unit, kept in its
        /// stored case. If one code appears with several units, the last row read wins. On error
        /// the map is logged and returned partly filled or empty.
        /// </summary>
        private Dictionary<string, string> GetDefaultDvtMap()
        {
            Dictionary<string, string> dvtMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (DbExecutor dbExec = new DbExecutor())
                {
                    DataTable dtDvt = dbExec.FetchTable(@"SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, ISNULL(DVT,'') AS DVT FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE ISNULL(Huy,0)=0 AND ISNULL(DVT,'') <> ''");
                    foreach (DataRow row in dtDvt.Rows)
                    {
                        string ma = row["MaHang"]?.ToString();
                        string dvt = row["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma) && !string.IsNullOrEmpty(dvt))
                        {
                            dvtMap[ma] = dvt;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetDefaultDvtMap error", ex);
            }
            return dvtMap;
        }

        /// <summary>
        /// Within one transaction, loads the price list's existing prices by "CODE|UNIT", then
        /// sorts each row into unchanged, update or add, and keeps only the first row per key. Adds
        /// are written by bulk copy; updates go through a temp table and a joined UPDATE. Any
        /// exception rolls back and is rethrown, so the caller counts the whole chunk as failed.
        /// </summary>
        private (int added, int updated, int noChange) BulkSaveBangGiaChunk(string targetMaBG, IEnumerable<DataRow> validRowsChunk, Dictionary<string, string> defaultDvtMap, DataTable dtLogTable)
        {
            int addedCount = 0;
            int updatedCount = 0;
            int noChangeCount = 0;

            DataTable dtAdd = new DataTable();
            dtAdd.Columns.Add("MaBG", typeof(string));
            dtAdd.Columns.Add("MaHangPrimary", typeof(string));
            dtAdd.Columns.Add("MaHang", typeof(string));
            dtAdd.Columns.Add("TenHang", typeof(string));
            dtAdd.Columns.Add("MaDVT", typeof(string));
            dtAdd.Columns.Add("Gia1", typeof(double));

            DataTable dtUpdate = new DataTable();
            dtUpdate.Columns.Add("MaBG", typeof(string));
            dtUpdate.Columns.Add("MaHang", typeof(string));
            dtUpdate.Columns.Add("TenHang", typeof(string));
            dtUpdate.Columns.Add("MaDVT", typeof(string));
            dtUpdate.Columns.Add("Gia1", typeof(double));

            using (DbExecutor dbExec = new DbExecutor())
            {
                try
                {
                    dbExec.BeginTransaction();

                    Dictionary<string, double> existingPriceMap = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
                    // Keys are upper-cased and trimmed to match the keys built below, and a stored
                    // NULL price counts as 0.
                    DataTable dtExisting = dbExec.FetchTable(@"SELECT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(MaDVT,'')))) AS MaDVT, ISNULL(Gia1, 0) AS Gia1 FROM dbo.S00T_DMGiaBan_ITEM WITH (NOLOCK) WHERE MaBG = @MaBG"
                        , "@MaBG", System.Data.SqlDbType.NVarChar, targetMaBG);
                    foreach (DataRow rowExist in dtExisting.Rows)
                    {
                        string existingMa = rowExist["MaHang"]?.ToString();
                        string existingMadvt = rowExist["MaDVT"]?.ToString();
                        if (!string.IsNullOrEmpty(existingMa))
                        {
                            double existGia1 = TalriRo.Fields.ToDouble(rowExist["Gia1"], 0);
                            existingPriceMap[existingMa + "|" + existingMadvt] = existGia1;
                        }
                    }

                    HashSet<string> processedKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    foreach (DataRow srcRow in validRowsChunk)
                    {
                        string rawMa = CoreCols.GetString("MaHang", srcRow);
                        string ma = PrineVo.StringUtils.ChuanHoaMa(rawMa).ToUpper();
                        // Rows whose normalized code is empty are skipped without a log entry and
                        // are counted nowhere.
                        if (string.IsNullOrEmpty(ma)) continue;

                        // The unit falls back from MaDVT to DVT to the product's default unit. For
                        // example, a row for A1 with no unit and a default of "Cái" gets the key
                        // "A1|CÁI".
                        string dvt = CoreCols.GetString("MaDVT", srcRow).Trim();
                        if (string.IsNullOrEmpty(dvt) && srcRow.Table.Columns.Contains("DVT"))
                        {
                            dvt = CoreCols.GetString("DVT", srcRow).Trim();
                        }
                        if (string.IsNullOrEmpty(dvt) && defaultDvtMap.TryGetValue(ma, out string defDvt))
                        {
                            dvt = defDvt;
                        }

                        string compositeKey = ma + "|" + (dvt ?? "").ToUpper();
                        // The first row for a key wins and later ones are dropped silently.
                        // Filling the default unit can create such a collision: a row "A1" with no
                        // unit and a row "A1"/"Cái" both pass validation, and both end up as
                        // "A1|CÁI".
                        if (processedKeys.Contains(compositeKey)) continue;
                        processedKeys.Add(compositeKey);

                        string ten = CoreCols.GetString("TenHang", srcRow);
                        double gia = CoreCols.GetDouble("Gia1", srcRow);

                        if (existingPriceMap.TryGetValue(compositeKey, out double existingGia))
                        {
                            // Prices closer than 0.0001 count as equal. For example, 15000 and
                            // 15000.00004 are logged as unchanged and nothing is written.
                            if (Math.Abs(existingGia - gia) < 0.0001)
                            {
                                noChangeCount++;
                                DataRow logRowNoChange = dtLogTable.NewRow();
                                logRowNoChange["Code"] = ma;
                                logRowNoChange["Status"] = "Không đổi";
                                logRowNoChange["Message"] = $"Giá không đổi ({gia:N0})";
                                dtLogTable.Rows.Add(logRowNoChange);
                                continue;
                            }

                            DataRow drUpdate = dtUpdate.NewRow();
                            drUpdate["MaBG"] = targetMaBG;
                            drUpdate["MaHang"] = ma;
                            drUpdate["TenHang"] = ten;
                            drUpdate["MaDVT"] = dvt ?? "";
                            drUpdate["Gia1"] = gia;
                            dtUpdate.Rows.Add(drUpdate);

                            existingPriceMap[compositeKey] = gia; // Cập nhật bộ nhớ cục bộ tránh trùng lặp trong file
                            updatedCount++;

                            DataRow logRowUpdated = dtLogTable.NewRow();
                            logRowUpdated["Code"] = ma;
                            logRowUpdated["Status"] = "Cập nhật";
                            logRowUpdated["Message"] = $"Cập nhật giá: {gia:N0}";
                            dtLogTable.Rows.Add(logRowUpdated);
                        }
                        else
                        {
                            DataRow drAdd = dtAdd.NewRow();
                            drAdd["MaBG"] = targetMaBG;
                            // New items store the same normalized code in both MaHangPrimary and
                            // MaHang.
                            drAdd["MaHangPrimary"] = ma;
                            drAdd["MaHang"] = ma;
                            drAdd["TenHang"] = ten;
                            drAdd["MaDVT"] = dvt ?? "";
                            drAdd["Gia1"] = gia;
                            dtAdd.Rows.Add(drAdd);

                            existingPriceMap[compositeKey] = gia; // Cập nhật bộ nhớ cục bộ tránh trùng lặp trong file
                            addedCount++;

                            DataRow logRowAdded = dtLogTable.NewRow();
                            logRowAdded["Code"] = ma;
                            logRowAdded["Status"] = "Thêm mới";
                            logRowAdded["Message"] = $"Thêm mới giá: {gia:N0}";
                            dtLogTable.Rows.Add(logRowAdded);
                        }
                    }

                    if (dtAdd.Rows.Count > 0)
                    {
                        // The bulk copy uses the executor's connection and transaction, so
                        // inserted rows roll back with the chunk. Columns are mapped by identical
                        // names, so the destination table must have each of them.
                        using (SqlBulkCopy bulkCopyAdd = new SqlBulkCopy(dbExec.Connection, SqlBulkCopyOptions.Default, dbExec.Transaction))
                        {
                            bulkCopyAdd.DestinationTableName = "dbo.S00T_DMGiaBan_ITEM";
                            foreach (DataColumn col in dtAdd.Columns)
                            {
                                bulkCopyAdd.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                            }
                            bulkCopyAdd.WriteToServer(dtAdd);
                        }
                    }

                    if (dtUpdate.Rows.Count > 0)
                    {
                        // The temp table is dropped first if it already exists in the session, so
                        // this step can run again for a later chunk.
                        string createTempSql = @"
IF OBJECT_ID('tempdb..#TempUpdateGia') IS NOT NULL DROP TABLE #TempUpdateGia;
CREATE TABLE #TempUpdateGia (
    MaBG NVARCHAR(50),
    MaHang NVARCHAR(50),
    TenHang NVARCHAR(250),
    MaDVT NVARCHAR(50),
    Gia1 FLOAT
);";
                        dbExec.ExecNonQuery(createTempSql);

                        using (SqlBulkCopy bulkCopyUpdate = new SqlBulkCopy(dbExec.Connection, SqlBulkCopyOptions.Default, dbExec.Transaction))
                        {
                            bulkCopyUpdate.DestinationTableName = "#TempUpdateGia";
                            foreach (DataColumn col in dtUpdate.Columns)
                            {
                                bulkCopyUpdate.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                            }
                            bulkCopyUpdate.WriteToServer(dtUpdate);
                        }

                        // Each matched item gets the new price. Its name is replaced only when the
                        // sheet supplied a non-empty one, and a NULL unit matches an empty one.
                        string mergeSql = @"
UPDATE target
SET 
    target.Gia1 = src.Gia1,
    target.TenHang = CASE WHEN ISNULL(src.TenHang,'') <> '' THEN src.TenHang ELSE target.TenHang END
FROM dbo.S00T_DMGiaBan_ITEM target WITH (ROWLOCK)
INNER JOIN #TempUpdateGia src 
    ON target.MaBG = src.MaBG 
   AND target.MaHang = src.MaHang 
   AND ISNULL(target.MaDVT,'') = ISNULL(src.MaDVT,'');";
                        dbExec.ExecNonQuery(mergeSql);
                    }

                    // The commit comes only after both the inserts and the update. Log rows added
                    // above stay in dtLogTable even if a later step in this chunk fails.
                    dbExec.Commit();
                }
                catch
                {
                    dbExec.Rollback();
                    throw;
                }
            }

            return (addedCount, updatedCount, noChangeCount);
        }

        /// <summary>
        /// Rebuilds every row from the sheet (maxRows 0) and validates the whole file the same way
        /// as the preview. It logs the error rows and shows them, then saves the valid rows chunk
        /// by chunk while updating progress, queues a sync for the price items, and writes the
        /// final summary. The log grid is rebound in finally whatever happens.
        /// </summary>
        private void ExecuteBatchImport()
        {
            string targetMaBG = cboBangGiaTarget.SelectedValue;
            if (string.IsNullOrEmpty(targetMaBG))
            {
                Msg.Warning("Chưa chọn Bảng Giá target.");
                return;
            }

            // The preview table is not reused here, so all rows are checked, not just the first
            // 10.
            DataTable dtFull = CreatePreviewTable(currentExcelTable, dicColumnsMap, dicTransformsMap, 0);

            if (!dtFull.Columns.Contains("RowStatus"))
            {
                DataUtil.AddColumn(dtFull, "RowStatus", typeof(string));
            }
            if (!dtFull.Columns.Contains("ValidationMsg"))
            {
                DataUtil.AddColumn(dtFull, "ValidationMsg", typeof(string));
            }

            HashSet<string> validProductKeys = GetValidProductKeys();

            // Đếm tần suất trùng mã+ĐVT trên toàn bộ file Excel import
            Dictionary<string, int> duplicateCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in dtFull.Rows)
            {
                string rowMa = row.Table.Columns.Contains("MaHang") ? row["MaHang"]?.ToString()?.Trim() : "";
                string rowDvt = row.Table.Columns.Contains("MaDVT") ? row["MaDVT"]?.ToString()?.Trim() : (row.Table.Columns.Contains("DVT") ? row["DVT"]?.ToString()?.Trim() : "");
                if (!string.IsNullOrEmpty(rowMa))
                {
                    string key = rowMa.ToUpper() + "|" + (rowDvt ?? "").ToUpper();
                    if (!duplicateCounts.ContainsKey(key)) duplicateCounts[key] = 0;
                    duplicateCounts[key]++;
                }
            }

            foreach (DataRow row in dtFull.Rows)
            {
                string ma = row.Table.Columns.Contains("MaHang") ? row["MaHang"]?.ToString()?.Trim() : "";
                string dvt = row.Table.Columns.Contains("MaDVT") ? row["MaDVT"]?.ToString()?.Trim() : (row.Table.Columns.Contains("DVT") ? row["DVT"]?.ToString()?.Trim() : "");
                
                if (string.IsNullOrEmpty(ma))
                {
                    row["RowStatus"] = "ERROR";
                    row["ValidationMsg"] = "Thiếu mã hàng (MaHang)";
                    continue;
                }

                if (row["Gia1"] == DBNull.Value)
                {
                    row["RowStatus"] = "ERROR";
                    row["ValidationMsg"] = "Thiếu giá bán (Gia1) hoặc giá không hợp lệ";
                    continue;
                }

                string key = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                string keyNoDvt = ma.ToUpper() + "|";

                if (duplicateCounts.TryGetValue(key, out int count) && count >= 2)
                {
                    row["RowStatus"] = "ERROR";
                    row["ValidationMsg"] = $"Trùng mã hàng [{ma}] + ĐVT [{dvt}]";
                }
                else if (!validProductKeys.Contains(key) && !validProductKeys.Contains(keyNoDvt))
                {
                    row["RowStatus"] = "ERROR";
                    row["ValidationMsg"] = $"Mã hàng [{ma}] hoặc ĐVT [{dvt}] không tồn tại trong hệ thống";
                }
                else
                {
                    row["RowStatus"] = "OK";
                    row["ValidationMsg"] = "Hợp lệ";
                }
            }

            // Select returns the OK rows in table order, which sets the order in which chunks are
            // written.
            DataRow[] dtValid = dtFull.Select("RowStatus = 'OK'");
            int totalValid = dtValid.Length;
            int totalRows = dtFull.Rows.Count;

            pgrImport.Minimum = 0;
            // The maximum counts all rows, including errors, but progress grows only with valid
            // rows. For example, 1200 rows with 200 errors stop at 1000 (1000*100/1200 = 83%)
            // until the final jump to 1200.
            pgrImport.Maximum = totalRows > 0 ? totalRows : 1;
            pgrImport.Value = 0;
            lblProgressStatus.Text = "Đang thực hiện bulk import dữ liệu theo từng block 500 dòng...";
            lblProgressStatus.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);

            // dtLogTable collects every outcome for export, while dtGridLog holds only error rows
            // for the on-screen grid.
            dtLogTable = new DataTable();
            DataUtil.AddColumn(dtLogTable, "Code", typeof(string));
            DataUtil.AddColumn(dtLogTable, "Status", typeof(string));
            DataUtil.AddColumn(dtLogTable, "Message", typeof(string));

            DataTable dtGridLog = new DataTable();
            DataUtil.AddColumn(dtGridLog, "Code", typeof(string));
            DataUtil.AddColumn(dtGridLog, "Status", typeof(string));
            DataUtil.AddColumn(dtGridLog, "Message", typeof(string));

            int added = 0;
            int updated = 0;
            int noChange = 0;
            int failed = 0;

            foreach (DataRow dr in dtFull.Rows)
            {
                string status = dr["RowStatus"]?.ToString();
                if (status == "ERROR")
                {
                    failed++;
                    string code = dr.Table.Columns.Contains("MaHang") ? dr["MaHang"]?.ToString() : "";
                    string msg = dr["ValidationMsg"]?.ToString() ?? "Không thể import";

                    DataRow logRow = dtLogTable.NewRow();
                    logRow["Code"] = code;
                    logRow["Status"] = "Lỗi";
                    logRow["Message"] = msg;
                    dtLogTable.Rows.Add(logRow);

                    DataRow gridLogRow = dtGridLog.NewRow();
                    gridLogRow["Code"] = code;
                    gridLogRow["Status"] = "Lỗi validation";
                    gridLogRow["Message"] = msg;
                    dtGridLog.Rows.Add(gridLogRow);
                }
            }

            gLog.Redraw = false;
            try
            {
                gLog.DataSource = dtGridLog;
                gLog.SetFormatGrid();
                if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã hàng").Width(150);
                if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
            }
            finally
            {
                gLog.Redraw = true;
            }

            // DoEvents lets the error grid paint before the long database work. It also processes
            // any pending user input at that point.
            Application.DoEvents();

            try
            {
                if (totalValid > 0)
                {
                    Dictionary<string, string> defaultDvtMap = GetDefaultDvtMap();

                    List<DataRow> validRowsList = dtValid.ToList();
                    int processed = 0;

                    // Chunks are taken by offset. For example, 1200 valid rows give starts at 0,
                    // 500 and 1000, and chunks of 500, 500 and 200.
                    for (int i = 0; i < totalValid; i += CHUNK_SIZE)
                    {
                        List<DataRow> chunk = validRowsList.Skip(i).Take(CHUNK_SIZE).ToList();

                        try
                        {
                            var chunkResult = BulkSaveBangGiaChunk(targetMaBG, chunk, defaultDvtMap, dtLogTable);
                            added += chunkResult.added;
                            updated += chunkResult.updated;
                            noChange += chunkResult.noChange;
                        }
                        catch (Exception exChunk)
                        {
                            log.Error("Import Bang Gia chunk error: {0}", exChunk.Message);
                            failed += chunk.Count;
                            foreach (var row in chunk)
                            {
                                string code = row.Table.Columns.Contains("MaHang") ? row["MaHang"]?.ToString() : "";
                                DataRow logRow = dtGridLog.NewRow();
                                logRow["Code"] = code;
                                logRow["Status"] = "Lỗi DB";
                                logRow["Message"] = exChunk.Message;
                                dtGridLog.Rows.Add(logRow);

                                DataRow logLogTable = dtLogTable.NewRow();
                                logLogTable["Code"] = code;
                                logLogTable["Status"] = "Lỗi DB";
                                logLogTable["Message"] = exChunk.Message;
                                dtLogTable.Rows.Add(logLogTable);
                            }

                            gLog.Redraw = false;
                            try
                            {
                                gLog.DataSource = dtGridLog;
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

                        processed += chunk.Count;
                        pgrImport.Value = Math.Min(processed, totalRows);
                        // The percentage uses integer division. For example, 500 of 1200 gives
                        // 500*100/1200 = 41.
                        lblProgressCount.Text = $"Tiến độ: {processed:N0}/{totalRows:N0} dòng ({(processed * 100 / (totalRows > 0 ? totalRows : 1))}%)";
                        lblProgressStatus.Text = $"Đang bulk import... ({processed:N0}/{totalRows:N0} dòng)";
                        Application.DoEvents();
                    }
                    // The sync is queued whenever there were valid rows, even if every chunk
                    // failed.
                    SyncManager.Processor.AddSync(EntityTableType.S00T_DMGiaBan_ITEM);
                }

                pgrImport.Value = totalRows;
                lblProgressStatus.Text = "✔ Hoàn tất quá trình import bảng giá!";
                lblProgressStatus.ForeColor = System.Drawing.Color.Green;
                lblProgressCount.Text = $"Tiến độ: {totalRows:N0}/{totalRows:N0} dòng (100%)";
                
                // failed covers validation errors and rows in failed chunks. Rows dropped as
                // in-chunk duplicates or with an empty normalized code appear in none of the
                // counts.
                if (failed == 0)
                {
                    lblResultSummary.Text = $"✔ Import thành công: Thêm mới {added:N0}, Cập nhật {updated:N0}, Không đổi {noChange:N0} dòng.";
                    lblResultSummary.ForeColor = System.Drawing.Color.Green;
                }
                else
                {
                    lblResultSummary.Text = $"⚠️ Import hoàn tất: Thêm mới {added:N0}, Cập nhật {updated:N0}, Không đổi {noChange:N0}, Thất bại {failed:N0} dòng.";
                    lblResultSummary.ForeColor = System.Drawing.Color.FromArgb(180, 80, 0);
                }
                
                // The save confirmation is shown even when some rows failed; the summary label
                // carries the breakdown.
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                // Only errors outside the per-chunk handler reach this point.
                log.Error("Import Bang Gia error: {0}", ex.Message);
                lblProgressStatus.Text = "❌ Xảy ra lỗi trong quá trình import!";
                lblProgressStatus.ForeColor = System.Drawing.Color.Red;
                lblResultSummary.Text = "Lỗi: " + ex.Message;
                lblResultSummary.ForeColor = System.Drawing.Color.Red;
                
                Msg.Warning("Xảy ra lỗi trong quá trình import: " + ex.Message, ex);
            }
            finally
            {
                // The grid is rebound here so that, whichever path was taken, it shows every error
                // row collected.
                gLog.Redraw = false;
                try
                {
                    gLog.DataSource = dtGridLog;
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
        /// Caps processed at total and computes the percentage in floating point. For example, 250
        /// of 1000 gives 25, and a total of 0 gives 0.
        /// </summary>
        private void UpdateImportProgress(int processed, int total)
        {
            if (processed > total) processed = total;
            pgrImport.Value = processed;
            int percent = total > 0 ? (int)((double)processed / total * 100) : 0;
            lblProgressCount.Text = $"Tiến độ: Đang xử lý {processed} / {total} dòng ({percent}%)";
            Application.DoEvents();
        }

        /// <summary>
        /// Writes dtLogTable, with a header row, to a sheet named ImportLog in a timestamped .xlsx
        /// file, then opens it with its associated program. It warns instead when there is no log
        /// yet, that is, before an import has run.
        /// </summary>
        private void btnExportLog_Click(object sender, EventArgs e)
        {
            if (dtLogTable == null || dtLogTable.Rows.Count == 0)
            {
                Msg.Warning("Chưa có log kết quả để xuất Excel.");
                return;
            }

            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Excel Files (*.xlsx)|*.xlsx";
                sfd.FileName = $"ImportBangGiaLog_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    using (ExcelPackage pck = new ExcelPackage(new FileInfo(sfd.FileName)))
                    {
                        OfficeOpenXml.ExcelWorksheet ws = pck.Workbook.Worksheets.Add("ImportLog");
                        ws.Cells["A1"].LoadFromDataTable(dtLogTable, true);
                        pck.Save();
                    }
                    Process.Start(sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể xuất file Excel log.", ex);
            }
        }

        /// <summary>
        /// Copies the named template through ExportUtils.CloneTemplate and opens the copy. Any
        /// failure shows a single generic warning.
        /// </summary>
        private void lnkDownloadTemplate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string tempFile = ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                Process.Start(tempFile);
            }
            catch
            {
                Msg.Warning("Không mở được file Excel mẫu.");
            }
        }

        /// <summary>
        /// Joins the first maxSamples non-empty trimmed values with " | ". For example, the values
        /// "", "A1", "B2", "C3", "D4" with maxSamples 3 give "A1 | B2 | C3". A missing table or
        /// column gives "".
        /// </summary>
        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples)
        {
            if (dataTable == null || string.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
            {
                return "";
            }

            List<string> samples = new List<string>();
            foreach (DataRow row in dataTable.Rows)
            {
                string val = row[columnName]?.ToString()?.Trim();
                if (!string.IsNullOrEmpty(val))
                {
                    samples.Add(val);
                    if (samples.Count >= maxSamples)
                    {
                        break;
                    }
                }
            }
            return string.Join(" | ", samples);
        }

        /// <summary>
        /// Converts a one-based position to a letter label in bijective base 26: 1 gives "A", 26
        /// gives "Z", 27 gives "AA". For 28, index 27 gives 'A'+1 = "B", then 27/26 = 1 gives 'A',
        /// so the result is "AB". Zero or a negative number gives "".
        /// </summary>
        private string GetExcelColumnName(int index)
        {
            if (index <= 0) return "";
            string columnName = "";
            while (index > 0)
            {
                // The decrement before taking the remainder is what makes 26 come out as "Z"
                // rather than "A" followed by a zero digit.
                index--;
                columnName = (char)('A' + index % 26) + columnName;
                index /= 26;
            }
            return columnName;
        }

        /// <summary>
        /// Container for components created with the form, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container only on an explicit dispose, then lets the base form
        /// release its own resources.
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
        /// Builds the top step header, the bottom button bar, and the four step panels stacked and
        /// filled in one container, where only step 1 starts visible. It also wires the handlers:
        /// the file upload, sheet combo, header-row box and header checkbox reload data; the three
        /// filter radios share one handler; and the buttons drive the wizard. The header checkbox
        /// starts checked and Import starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S00F_ImportBangGia));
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
            pnlStep1 = new Panel();
            grpFileSelect = new GroupBox();
            fileUpload = new SydaraFileUpload();
            cboSheet = new SydaraComboBox();
            cboBangGiaTarget = new SydaraComboBox();
            lblFileInfo = new Label();
            lblDetectedRows = new Label();
            lblDetectedCols = new Label();
            lnkDownloadTemplate = new LinkLabel();
            pnlStep2 = new Panel();
            gColumns = new AdaGrid();
            pnlMappingSummary = new Panel();
            lblHeaderRowTitle = new Label();
            txtDocTuViTri = new SydaraTextBox();
            chkHeader = new CheckBox();
            lblTotalRowsStat = new Label();
            lblMappedColsStat = new Label();
            lblUnmappedColsStat = new Label();
            lblRequiredStat = new Label();
            lblAutoMappedStat = new Label();
            btnAutoMap = new NormalButton();
            btnResetMap = new SecondaryButton();
            lblMappingAlert = new Label();
            pnlStep3 = new Panel();
            gPreview = new AdaGrid();
            pnlPreviewFilter = new Panel();
            radFilterAll = new RadioButton();
            radFilterValid = new RadioButton();
            radFilterInvalid = new RadioButton();
            lblPreviewSummary = new Label();
            pnlStep4 = new Panel();
            gLog = new AdaGrid();
            lblResultSummary = new Label();
            lblProgressCount = new Label();
            pgrImport = new FlatProgressBar();
            lblProgressStatus = new Label();
            btnExportLog = new SecondaryButton();
            pnlTopHeader.SuspendLayout();
            pnlBottomBar.SuspendLayout();
            pnlMainContainer.SuspendLayout();
            pnlStep1.SuspendLayout();
            grpFileSelect.SuspendLayout();
            pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gColumns).BeginInit();
            pnlMappingSummary.SuspendLayout();
            pnlStep3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gPreview).BeginInit();
            pnlPreviewFilter.SuspendLayout();
            pnlStep4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gLog).BeginInit();
            SuspendLayout();
            // 
            // pnlTopHeader
            // 
            pnlTopHeader.BackColor = System.Drawing.Color.FromArgb(240, 244, 248);
            pnlTopHeader.Controls.Add(lblStep1);
            pnlTopHeader.Controls.Add(lblStep2);
            pnlTopHeader.Controls.Add(lblStep3);
            pnlTopHeader.Controls.Add(lblStep4);
            pnlTopHeader.Dock = DockStyle.Top;
            pnlTopHeader.Location = new System.Drawing.Point(10, 50);
            pnlTopHeader.Name = "pnlTopHeader";
            pnlTopHeader.Size = new System.Drawing.Size(964, 55);
            pnlTopHeader.TabIndex = 0;
            // 
            // lblStep1
            // 
            lblStep1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblStep1.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            lblStep1.Location = new System.Drawing.Point(20, 15);
            lblStep1.Name = "lblStep1";
            lblStep1.Size = new System.Drawing.Size(210, 25);
            lblStep1.TabIndex = 0;
            lblStep1.Text = "❶ Chọn Excel & Bảng Giá";
            lblStep1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep2
            // 
            lblStep2.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblStep2.ForeColor = System.Drawing.Color.Gray;
            lblStep2.Location = new System.Drawing.Point(250, 15);
            lblStep2.Name = "lblStep2";
            lblStep2.Size = new System.Drawing.Size(210, 25);
            lblStep2.TabIndex = 1;
            lblStep2.Text = "❷ Ánh xạ cột";
            lblStep2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep3
            // 
            lblStep3.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblStep3.ForeColor = System.Drawing.Color.Gray;
            lblStep3.Location = new System.Drawing.Point(480, 15);
            lblStep3.Name = "lblStep3";
            lblStep3.Size = new System.Drawing.Size(210, 25);
            lblStep3.TabIndex = 2;
            lblStep3.Text = "❸ Xem trước & Kiểm tra";
            lblStep3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblStep4
            // 
            lblStep4.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblStep4.ForeColor = System.Drawing.Color.Gray;
            lblStep4.Location = new System.Drawing.Point(710, 15);
            lblStep4.Name = "lblStep4";
            lblStep4.Size = new System.Drawing.Size(210, 25);
            lblStep4.TabIndex = 3;
            lblStep4.Text = "❹ Nhập dữ liệu";
            lblStep4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlBottomBar
            // 
            pnlBottomBar.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            pnlBottomBar.Controls.Add(btnCancel);
            pnlBottomBar.Controls.Add(btnBack);
            pnlBottomBar.Controls.Add(btnNext);
            pnlBottomBar.Controls.Add(btnImport);
            pnlBottomBar.Dock = DockStyle.Bottom;
            pnlBottomBar.Location = new System.Drawing.Point(10, 555);
            pnlBottomBar.Name = "pnlBottomBar";
            pnlBottomBar.Size = new System.Drawing.Size(964, 55);
            pnlBottomBar.TabIndex = 2;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.White;
            btnCancel.BorderRadius = 5;
            btnCancel.FlatStyle = FlatStyle.Flat;
            btnCancel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnCancel.IconChar = IconChar.None;
            btnCancel.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnCancel.IconFont = IconFont.Auto;
            btnCancel.IconSize = 22;
            btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnCancel.Kind = ButtonKind.Normal;
            btnCancel.Location = new System.Drawing.Point(20, 12);
            btnCancel.Name = "btnCancel";
            btnCancel.Padding = new Padding(1);
            btnCancel.Size = new System.Drawing.Size(100, 32);
            btnCancel.TabIndex = 0;
            btnCancel.Text = "Hủy bỏ";
            btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnCancel.UseThemeColor = true;
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnBack
            // 
            btnBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnBack.BackColor = System.Drawing.Color.White;
            btnBack.BorderRadius = 5;
            btnBack.Enabled = false;
            btnBack.FlatStyle = FlatStyle.Flat;
            btnBack.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnBack.IconChar = IconChar.None;
            btnBack.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnBack.IconFont = IconFont.Auto;
            btnBack.IconSize = 22;
            btnBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnBack.Kind = ButtonKind.Normal;
            btnBack.Location = new System.Drawing.Point(720, 12);
            btnBack.Name = "btnBack";
            btnBack.Padding = new Padding(1);
            btnBack.Size = new System.Drawing.Size(100, 32);
            btnBack.TabIndex = 1;
            btnBack.Text = "< Quay lại";
            btnBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnBack.UseThemeColor = true;
            btnBack.UseVisualStyleBackColor = false;
            btnBack.Click += new EventHandler(btnBack_Click);
            // 
            // btnNext
            // 
            btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnNext.BackColor = System.Drawing.Color.White;
            btnNext.BorderRadius = 5;
            btnNext.BorderSize = 1;
            btnNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnNext.FlatStyle = FlatStyle.Flat;
            btnNext.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnNext.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnNext.IconChar = IconChar.None;
            btnNext.IconFont = IconFont.Auto;
            btnNext.IconSize = 22;
            btnNext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnNext.Kind = ButtonKind.Normal;
            btnNext.Location = new System.Drawing.Point(830, 12);
            btnNext.Name = "btnNext";
            btnNext.Padding = new Padding(1);
            btnNext.Size = new System.Drawing.Size(115, 32);
            btnNext.TabIndex = 2;
            btnNext.Text = "Tiếp tục >";
            btnNext.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnNext.UseThemeColor = true;
            btnNext.UseVisualStyleBackColor = false;
            btnNext.Click += new EventHandler(btnNext_Click);
            // 
            // btnImport
            // 
            btnImport.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnImport.BackColor = System.Drawing.Color.White;
            btnImport.BorderRadius = 5;
            btnImport.BorderSize = 1;
            btnImport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnImport.FlatStyle = FlatStyle.Flat;
            btnImport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnImport.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnImport.IconChar = IconChar.None;
            btnImport.IconFont = IconFont.Auto;
            btnImport.IconSize = 22;
            btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnImport.Kind = ButtonKind.Normal;
            btnImport.Location = new System.Drawing.Point(830, 12);
            btnImport.Name = "btnImport";
            btnImport.Padding = new Padding(1);
            btnImport.Size = new System.Drawing.Size(115, 32);
            btnImport.TabIndex = 3;
            btnImport.Text = "Import dữ liệu";
            btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnImport.UseThemeColor = true;
            btnImport.UseVisualStyleBackColor = false;
            btnImport.Visible = false;
            btnImport.Click += new EventHandler(btnImport_Click);
            // 
            // pnlMainContainer
            // 
            pnlMainContainer.Controls.Add(pnlStep1);
            pnlMainContainer.Controls.Add(pnlStep2);
            pnlMainContainer.Controls.Add(pnlStep3);
            pnlMainContainer.Controls.Add(pnlStep4);
            pnlMainContainer.Dock = DockStyle.Fill;
            pnlMainContainer.Location = new System.Drawing.Point(10, 105);
            pnlMainContainer.Name = "pnlMainContainer";
            pnlMainContainer.Padding = new Padding(15);
            pnlMainContainer.Size = new System.Drawing.Size(964, 450);
            pnlMainContainer.TabIndex = 1;
            // 
            // pnlStep1
            // 
            pnlStep1.Controls.Add(grpFileSelect);
            pnlStep1.Dock = DockStyle.Fill;
            pnlStep1.Location = new System.Drawing.Point(15, 15);
            pnlStep1.Name = "pnlStep1";
            pnlStep1.Size = new System.Drawing.Size(934, 420);
            pnlStep1.TabIndex = 0;
            // 
            // grpFileSelect
            // 
            grpFileSelect.Controls.Add(fileUpload);
            grpFileSelect.Controls.Add(cboSheet);
            grpFileSelect.Controls.Add(cboBangGiaTarget);
            grpFileSelect.Controls.Add(lblFileInfo);
            grpFileSelect.Controls.Add(lblDetectedRows);
            grpFileSelect.Controls.Add(lblDetectedCols);
            grpFileSelect.Controls.Add(lnkDownloadTemplate);
            grpFileSelect.Dock = DockStyle.Fill;
            grpFileSelect.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            grpFileSelect.Location = new System.Drawing.Point(0, 0);
            grpFileSelect.Name = "grpFileSelect";
            grpFileSelect.Size = new System.Drawing.Size(934, 420);
            grpFileSelect.TabIndex = 0;
            grpFileSelect.TabStop = false;
            grpFileSelect.Text = "Chọn file Excel & Cấu hình Bảng giá Target";
            // 
            // fileUpload
            // 
            fileUpload.AllowDrop = true;
            fileUpload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            fileUpload.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            fileUpload.Location = new System.Drawing.Point(30, 30);
            fileUpload.MinimumSize = new System.Drawing.Size(360, 86);
            fileUpload.Name = "fileUpload";
            fileUpload.Padding = new Padding(16);
            fileUpload.Size = new System.Drawing.Size(870, 96);
            fileUpload.TabIndex = 0;
            fileUpload.FileSelected += new EventHandler(fileUpload_FileSelected);
            // 
            // cboSheet
            // 
            cboSheet.aaLabel = "Chọn Sheet:";
            cboSheet.aaLabelWidth = 150;
            cboSheet.aaParaNameFilter = null;
            cboSheet.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboSheet.BackColor = System.Drawing.Color.White;
            cboSheet.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboSheet.Label = "Chọn Sheet:";
            cboSheet.Location = new System.Drawing.Point(30, 145);
            cboSheet.Name = "cboSheet";
            cboSheet.Size = new System.Drawing.Size(480, 25);
            cboSheet.TabIndex = 1;
            cboSheet.aaItemChanged += new EventHandler(cboSheet_SelectedIndexChanged);
            // 
            // cboBangGiaTarget
            // 
            cboBangGiaTarget.aaLabel = "Nhập vào Bảng giá:";
            cboBangGiaTarget.aaLabelWidth = 150;
            cboBangGiaTarget.aaParaNameFilter = null;
            cboBangGiaTarget.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboBangGiaTarget.BackColor = System.Drawing.Color.White;
            cboBangGiaTarget.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboBangGiaTarget.Label = "Nhập vào Bảng giá:";
            cboBangGiaTarget.Location = new System.Drawing.Point(30, 185);
            cboBangGiaTarget.Name = "cboBangGiaTarget";
            cboBangGiaTarget.Size = new System.Drawing.Size(480, 25);
            cboBangGiaTarget.TabIndex = 2;
            // 
            // lblFileInfo
            // 
            lblFileInfo.AutoSize = true;
            lblFileInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblFileInfo.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblFileInfo.Location = new System.Drawing.Point(30, 230);
            lblFileInfo.Name = "lblFileInfo";
            lblFileInfo.Size = new System.Drawing.Size(107, 17);
            lblFileInfo.TabIndex = 3;
            lblFileInfo.Text = "Kích thước file: --";
            // 
            // lblDetectedRows
            // 
            lblDetectedRows.AutoSize = true;
            lblDetectedRows.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblDetectedRows.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblDetectedRows.Location = new System.Drawing.Point(30, 260);
            lblDetectedRows.Name = "lblDetectedRows";
            lblDetectedRows.Size = new System.Drawing.Size(133, 17);
            lblDetectedRows.TabIndex = 4;
            lblDetectedRows.Text = "Số dòng phát hiện: --";
            // 
            // lblDetectedCols
            // 
            lblDetectedCols.AutoSize = true;
            lblDetectedCols.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lblDetectedCols.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblDetectedCols.Location = new System.Drawing.Point(250, 260);
            lblDetectedCols.Name = "lblDetectedCols";
            lblDetectedCols.Size = new System.Drawing.Size(120, 17);
            lblDetectedCols.TabIndex = 5;
            lblDetectedCols.Text = "Số cột phát hiện: --";
            // 
            // lnkDownloadTemplate
            // 
            lnkDownloadTemplate.AutoSize = true;
            lnkDownloadTemplate.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            lnkDownloadTemplate.Location = new System.Drawing.Point(30, 295);
            lnkDownloadTemplate.Name = "lnkDownloadTemplate";
            lnkDownloadTemplate.Size = new System.Drawing.Size(142, 17);
            lnkDownloadTemplate.TabIndex = 6;
            lnkDownloadTemplate.TabStop = true;
            lnkDownloadTemplate.Text = "📥 Mở file Excel mẫu...";
            lnkDownloadTemplate.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkDownloadTemplate_LinkClicked);
            // 
            // pnlStep2
            // 
            pnlStep2.Controls.Add(gColumns);
            pnlStep2.Controls.Add(pnlMappingSummary);
            pnlStep2.Controls.Add(lblMappingAlert);
            pnlStep2.Dock = DockStyle.Fill;
            pnlStep2.Location = new System.Drawing.Point(15, 15);
            pnlStep2.Name = "pnlStep2";
            pnlStep2.Size = new System.Drawing.Size(934, 420);
            pnlStep2.TabIndex = 1;
            pnlStep2.Visible = false;
            // 
            // gColumns
            // 
            gColumns.aaColNotNull = "";
            gColumns.AllowFiltering = true;
            gColumns.AllowSorting = AllowSortingEnum.MultiColumn;
            gColumns.AutoClipboard = true;
            gColumns.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            gColumns.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            gColumns.ColumnInfo = "10,1,0,0,0,115,Columns:";
            gColumns.DeleteRowAction = null;
            gColumns.Dock = DockStyle.Fill;
            gColumns.DragMode = DragModeEnum.AutomaticMove;
            gColumns.DrawMode = DrawModeEnum.OwnerDraw;
            gColumns.EditorText = "";
            gColumns.ExtendLastCol = true;
            gColumns.Font = new System.Drawing.Font("Segoe UI", 11F);
            gColumns.ForeColor = System.Drawing.Color.Black;
            gColumns.HideGroupedColumns = true;
            gColumns.KeyActionEnter = KeyActionEnum.MoveAcross;
            gColumns.KeyActionTab = KeyActionEnum.MoveAcross;
            gColumns.Location = new System.Drawing.Point(0, 50);
            gColumns.Name = "gColumns";
            gColumns.NewRowWatermark = "";
            gColumns.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            gColumns.ShowCellLabels = true;
            gColumns.ShowFilterIcon = FilterIconVisibility.Always;
            gColumns.ShowSortPosition = ShowSortPositionEnum.Always;
            gColumns.Size = new System.Drawing.Size(934, 345);
            gColumns.StyleInfo = resources.GetString("gColumns.StyleInfo");
            gColumns.TabIndex = 1;
            // 
            // pnlMappingSummary
            // 
            pnlMappingSummary.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            pnlMappingSummary.BorderStyle = BorderStyle.FixedSingle;
            pnlMappingSummary.Controls.Add(lblHeaderRowTitle);
            pnlMappingSummary.Controls.Add(txtDocTuViTri);
            pnlMappingSummary.Controls.Add(chkHeader);
            pnlMappingSummary.Controls.Add(lblTotalRowsStat);
            pnlMappingSummary.Controls.Add(lblMappedColsStat);
            pnlMappingSummary.Controls.Add(lblUnmappedColsStat);
            pnlMappingSummary.Controls.Add(lblRequiredStat);
            pnlMappingSummary.Controls.Add(lblAutoMappedStat);
            pnlMappingSummary.Controls.Add(btnAutoMap);
            pnlMappingSummary.Controls.Add(btnResetMap);
            pnlMappingSummary.Dock = DockStyle.Top;
            pnlMappingSummary.Location = new System.Drawing.Point(0, 0);
            pnlMappingSummary.Name = "pnlMappingSummary";
            pnlMappingSummary.Size = new System.Drawing.Size(934, 50);
            pnlMappingSummary.TabIndex = 0;
            // 
            // lblHeaderRowTitle
            // 
            lblHeaderRowTitle.AutoSize = true;
            lblHeaderRowTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblHeaderRowTitle.Location = new System.Drawing.Point(10, 16);
            lblHeaderRowTitle.Name = "lblHeaderRowTitle";
            lblHeaderRowTitle.Size = new System.Drawing.Size(78, 15);
            lblHeaderRowTitle.TabIndex = 0;
            lblHeaderRowTitle.Text = "Dòng tiêu đề:";
            // 
            // txtDocTuViTri
            // 
            txtDocTuViTri.aaForeColor = System.Drawing.SystemColors.ControlText;
            txtDocTuViTri.aaLabelWidth = 0;
            txtDocTuViTri.aaMultiline = false;
            txtDocTuViTri.aaTextAlign = HorizontalAlignment.Left;
            txtDocTuViTri.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDocTuViTri.BackColor = System.Drawing.Color.White;
            txtDocTuViTri.CharacterCasing = CharacterCasing.Normal;
            txtDocTuViTri.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtDocTuViTri.Label = "";
            txtDocTuViTri.Location = new System.Drawing.Point(90, 11);
            txtDocTuViTri.MaxLength = 0;
            txtDocTuViTri.Name = "txtDocTuViTri";
            txtDocTuViTri.PasswordChar = '\0';
            txtDocTuViTri.Size = new System.Drawing.Size(45, 27);
            txtDocTuViTri.TabIndex = 1;
            txtDocTuViTri.aaTextChanged += new aaTextChangedEventHandler(txtDocTuViTri_TextChanged);
            // 
            // chkHeader
            // 
            chkHeader.AutoSize = true;
            chkHeader.Checked = true;
            chkHeader.CheckState = CheckState.Checked;
            chkHeader.Font = new System.Drawing.Font("Segoe UI", 9F);
            chkHeader.Location = new System.Drawing.Point(145, 15);
            chkHeader.Name = "chkHeader";
            chkHeader.Size = new System.Drawing.Size(100, 19);
            chkHeader.TabIndex = 2;
            chkHeader.Text = "Có tiêu đề cột";
            chkHeader.UseVisualStyleBackColor = true;
            chkHeader.CheckedChanged += new EventHandler(chkHeader_CheckedChanged);
            // 
            // lblTotalRowsStat
            // 
            lblTotalRowsStat.AutoSize = true;
            lblTotalRowsStat.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblTotalRowsStat.Location = new System.Drawing.Point(335, 16);
            lblTotalRowsStat.Name = "lblTotalRowsStat";
            lblTotalRowsStat.Size = new System.Drawing.Size(79, 15);
            lblTotalRowsStat.TabIndex = 3;
            lblTotalRowsStat.Text = "Tổng dòng: 0";
            // 
            // lblMappedColsStat
            // 
            lblMappedColsStat.AutoSize = true;
            lblMappedColsStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblMappedColsStat.ForeColor = System.Drawing.Color.Green;
            lblMappedColsStat.Location = new System.Drawing.Point(435, 16);
            lblMappedColsStat.Name = "lblMappedColsStat";
            lblMappedColsStat.Size = new System.Drawing.Size(71, 15);
            lblMappedColsStat.TabIndex = 4;
            lblMappedColsStat.Text = "Đã map: 0/0";
            // 
            // lblUnmappedColsStat
            // 
            lblUnmappedColsStat.AutoSize = true;
            lblUnmappedColsStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblUnmappedColsStat.ForeColor = System.Drawing.Color.DarkOrange;
            lblUnmappedColsStat.Location = new System.Drawing.Point(530, 16);
            lblUnmappedColsStat.Name = "lblUnmappedColsStat";
            lblUnmappedColsStat.Size = new System.Drawing.Size(74, 15);
            lblUnmappedColsStat.TabIndex = 5;
            lblUnmappedColsStat.Text = "Chưa map: 0";
            // 
            // lblRequiredStat
            // 
            lblRequiredStat.AutoSize = true;
            lblRequiredStat.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblRequiredStat.ForeColor = System.Drawing.Color.Red;
            lblRequiredStat.Location = new System.Drawing.Point(630, 16);
            lblRequiredStat.Name = "lblRequiredStat";
            lblRequiredStat.Size = new System.Drawing.Size(129, 15);
            lblRequiredStat.TabIndex = 6;
            lblRequiredStat.Text = "Cột bắt buộc: ✔ Khớp";
            // 
            // lblAutoMappedStat
            // 
            lblAutoMappedStat.AutoSize = true;
            lblAutoMappedStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblAutoMappedStat.Location = new System.Drawing.Point(540, 16);
            lblAutoMappedStat.Name = "lblAutoMappedStat";
            lblAutoMappedStat.Size = new System.Drawing.Size(91, 15);
            lblAutoMappedStat.TabIndex = 7;
            lblAutoMappedStat.Text = "Tự động map: 0";
            lblAutoMappedStat.Visible = false;
            // 
            // btnAutoMap
            // 
            btnAutoMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAutoMap.BackColor = System.Drawing.Color.White;
            btnAutoMap.BorderRadius = 5;
            btnAutoMap.BorderSize = 1;
            btnAutoMap.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnAutoMap.FlatStyle = FlatStyle.Flat;
            btnAutoMap.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnAutoMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnAutoMap.IconChar = IconChar.None;
            btnAutoMap.IconFont = IconFont.Auto;
            btnAutoMap.IconSize = 22;
            btnAutoMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnAutoMap.Kind = ButtonKind.Normal;
            btnAutoMap.Location = new System.Drawing.Point(710, 8);
            btnAutoMap.Name = "btnAutoMap";
            btnAutoMap.Padding = new Padding(1);
            btnAutoMap.Size = new System.Drawing.Size(100, 30);
            btnAutoMap.TabIndex = 8;
            btnAutoMap.Text = "🪄 Auto Map";
            btnAutoMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnAutoMap.UseThemeColor = true;
            btnAutoMap.UseVisualStyleBackColor = false;
            btnAutoMap.Click += new EventHandler(btnAutoMap_Click);
            // 
            // btnResetMap
            // 
            btnResetMap.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnResetMap.BackColor = System.Drawing.Color.White;
            btnResetMap.BorderRadius = 5;
            btnResetMap.FlatStyle = FlatStyle.Flat;
            btnResetMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnResetMap.IconChar = IconChar.None;
            btnResetMap.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            btnResetMap.IconFont = IconFont.Auto;
            btnResetMap.IconSize = 22;
            btnResetMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnResetMap.Kind = ButtonKind.Normal;
            btnResetMap.Location = new System.Drawing.Point(820, 8);
            btnResetMap.Name = "btnResetMap";
            btnResetMap.Padding = new Padding(1);
            btnResetMap.Size = new System.Drawing.Size(100, 30);
            btnResetMap.TabIndex = 9;
            btnResetMap.Text = "🔄 Reset";
            btnResetMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnResetMap.UseThemeColor = true;
            btnResetMap.UseVisualStyleBackColor = false;
            btnResetMap.Click += new EventHandler(btnResetMap_Click);
            // 
            // lblMappingAlert
            // 
            lblMappingAlert.Dock = DockStyle.Bottom;
            lblMappingAlert.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            lblMappingAlert.ForeColor = System.Drawing.Color.Red;
            lblMappingAlert.Location = new System.Drawing.Point(0, 395);
            lblMappingAlert.Name = "lblMappingAlert";
            lblMappingAlert.Size = new System.Drawing.Size(934, 25);
            lblMappingAlert.TabIndex = 2;
            lblMappingAlert.Text = "⚠️ Cảnh báo: Bạn chưa map cột bắt buộc [Mã hàng]. Vui lòng chọn cột tương ứng.";
            lblMappingAlert.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblMappingAlert.Visible = false;
            // 
            // pnlStep3
            // 
            pnlStep3.Controls.Add(gPreview);
            pnlStep3.Controls.Add(pnlPreviewFilter);
            pnlStep3.Dock = DockStyle.Fill;
            pnlStep3.Location = new System.Drawing.Point(15, 15);
            pnlStep3.Name = "pnlStep3";
            pnlStep3.Size = new System.Drawing.Size(934, 420);
            pnlStep3.TabIndex = 2;
            pnlStep3.Visible = false;
            // 
            // gPreview
            // 
            gPreview.aaColNotNull = "";
            gPreview.AllowFiltering = true;
            gPreview.AllowSorting = AllowSortingEnum.MultiColumn;
            gPreview.AutoClipboard = true;
            gPreview.BackColor = System.Drawing.Color.White;
            gPreview.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            gPreview.ColumnInfo = "10,1,0,0,0,115,Columns:";
            gPreview.DeleteRowAction = null;
            gPreview.Dock = DockStyle.Fill;
            gPreview.DragMode = DragModeEnum.AutomaticMove;
            gPreview.DrawMode = DrawModeEnum.OwnerDraw;
            gPreview.EditorText = "";
            gPreview.ExtendLastCol = true;
            gPreview.Font = new System.Drawing.Font("Segoe UI", 10F);
            gPreview.ForeColor = System.Drawing.Color.Black;
            gPreview.HideGroupedColumns = true;
            gPreview.KeyActionEnter = KeyActionEnum.MoveAcross;
            gPreview.KeyActionTab = KeyActionEnum.MoveAcross;
            gPreview.Location = new System.Drawing.Point(0, 45);
            gPreview.Name = "gPreview";
            gPreview.NewRowWatermark = "";
            gPreview.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            gPreview.ShowCellLabels = true;
            gPreview.ShowFilterIcon = FilterIconVisibility.Always;
            gPreview.ShowSortPosition = ShowSortPositionEnum.Always;
            gPreview.Size = new System.Drawing.Size(934, 375);
            gPreview.StyleInfo = resources.GetString("gPreview.StyleInfo");
            gPreview.TabIndex = 1;
            // 
            // pnlPreviewFilter
            // 
            pnlPreviewFilter.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            pnlPreviewFilter.BorderStyle = BorderStyle.FixedSingle;
            pnlPreviewFilter.Controls.Add(radFilterAll);
            pnlPreviewFilter.Controls.Add(radFilterValid);
            pnlPreviewFilter.Controls.Add(radFilterInvalid);
            pnlPreviewFilter.Controls.Add(lblPreviewSummary);
            pnlPreviewFilter.Dock = DockStyle.Top;
            pnlPreviewFilter.Location = new System.Drawing.Point(0, 0);
            pnlPreviewFilter.Name = "pnlPreviewFilter";
            pnlPreviewFilter.Size = new System.Drawing.Size(934, 45);
            pnlPreviewFilter.TabIndex = 0;
            // 
            // radFilterAll
            // 
            radFilterAll.AutoSize = true;
            radFilterAll.Checked = true;
            radFilterAll.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            radFilterAll.Location = new System.Drawing.Point(15, 11);
            radFilterAll.Name = "radFilterAll";
            radFilterAll.Size = new System.Drawing.Size(124, 21);
            radFilterAll.TabIndex = 0;
            radFilterAll.TabStop = true;
            radFilterAll.Text = "Tất cả dòng (0)";
            radFilterAll.UseVisualStyleBackColor = true;
            radFilterAll.CheckedChanged += new EventHandler(FilterPreview_CheckedChanged);
            // 
            // radFilterValid
            // 
            radFilterValid.AutoSize = true;
            radFilterValid.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            radFilterValid.ForeColor = System.Drawing.Color.Green;
            radFilterValid.Location = new System.Drawing.Point(160, 11);
            radFilterValid.Name = "radFilterValid";
            radFilterValid.Size = new System.Drawing.Size(127, 21);
            radFilterValid.TabIndex = 1;
            radFilterValid.Text = "Dòng hợp lệ (0)";
            radFilterValid.UseVisualStyleBackColor = true;
            radFilterValid.CheckedChanged += new EventHandler(FilterPreview_CheckedChanged);
            // 
            // radFilterInvalid
            // 
            radFilterInvalid.AutoSize = true;
            radFilterInvalid.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            radFilterInvalid.ForeColor = System.Drawing.Color.Red;
            radFilterInvalid.Location = new System.Drawing.Point(310, 11);
            radFilterInvalid.Name = "radFilterInvalid";
            radFilterInvalid.Size = new System.Drawing.Size(120, 21);
            radFilterInvalid.TabIndex = 2;
            radFilterInvalid.Text = "Dòng có lỗi (0)";
            radFilterInvalid.UseVisualStyleBackColor = true;
            radFilterInvalid.CheckedChanged += new EventHandler(FilterPreview_CheckedChanged);
            // 
            // lblPreviewSummary
            // 
            lblPreviewSummary.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblPreviewSummary.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            lblPreviewSummary.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            lblPreviewSummary.Location = new System.Drawing.Point(520, 11);
            lblPreviewSummary.Name = "lblPreviewSummary";
            lblPreviewSummary.Size = new System.Drawing.Size(400, 21);
            lblPreviewSummary.TabIndex = 3;
            lblPreviewSummary.Text = "Sẵn sàng import: 0 hợp lệ / 0 có lỗi";
            lblPreviewSummary.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlStep4
            // 
            pnlStep4.Controls.Add(gLog);
            pnlStep4.Controls.Add(lblResultSummary);
            pnlStep4.Controls.Add(lblProgressCount);
            pnlStep4.Controls.Add(pgrImport);
            pnlStep4.Controls.Add(lblProgressStatus);
            pnlStep4.Controls.Add(btnExportLog);
            pnlStep4.Dock = DockStyle.Fill;
            pnlStep4.Location = new System.Drawing.Point(15, 15);
            pnlStep4.Name = "pnlStep4";
            pnlStep4.Size = new System.Drawing.Size(934, 420);
            pnlStep4.TabIndex = 3;
            pnlStep4.Visible = false;
            // 
            // gLog
            // 
            gLog.aaColNotNull = "";
            gLog.AllowFiltering = true;
            gLog.AllowSorting = AllowSortingEnum.MultiColumn;
            gLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gLog.AutoClipboard = true;
            gLog.BackColor = System.Drawing.Color.White;
            gLog.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            gLog.ColumnInfo = "10,1,0,0,0,115,Columns:";
            gLog.DeleteRowAction = null;
            gLog.DragMode = DragModeEnum.AutomaticMove;
            gLog.DrawMode = DrawModeEnum.OwnerDraw;
            gLog.EditorText = "";
            gLog.ExtendLastCol = true;
            gLog.Font = new System.Drawing.Font("Segoe UI", 10F);
            gLog.ForeColor = System.Drawing.Color.Black;
            gLog.HideGroupedColumns = true;
            gLog.KeyActionEnter = KeyActionEnum.MoveAcross;
            gLog.KeyActionTab = KeyActionEnum.MoveAcross;
            gLog.Location = new System.Drawing.Point(0, 140);
            gLog.Name = "gLog";
            gLog.NewRowWatermark = "";
            gLog.ScrollOptions = ScrollFlags.AlwaysVisible | ScrollFlags.ScrollByRowColumn;
            gLog.ShowCellLabels = true;
            gLog.ShowFilterIcon = FilterIconVisibility.Always;
            gLog.ShowSortPosition = ShowSortPositionEnum.Always;
            gLog.Size = new System.Drawing.Size(934, 280);
            gLog.StyleInfo = resources.GetString("gLog.StyleInfo");
            gLog.TabIndex = 5;
            // 
            // lblResultSummary
            // 
            lblResultSummary.AutoSize = true;
            lblResultSummary.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            lblResultSummary.ForeColor = System.Drawing.Color.Green;
            lblResultSummary.Location = new System.Drawing.Point(10, 105);
            lblResultSummary.Name = "lblResultSummary";
            lblResultSummary.Size = new System.Drawing.Size(155, 19);
            lblResultSummary.TabIndex = 4;
            lblResultSummary.Text = "Kết quả import dữ liệu:";
            // 
            // lblProgressCount
            // 
            lblProgressCount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblProgressCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            lblProgressCount.Location = new System.Drawing.Point(620, 15);
            lblProgressCount.Name = "lblProgressCount";
            lblProgressCount.Size = new System.Drawing.Size(300, 20);
            lblProgressCount.TabIndex = 1;
            lblProgressCount.Text = "Tiến độ: 0/0 dòng (0%)";
            lblProgressCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pgrImport
            // 
            pgrImport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pgrImport.ChannelColor = System.Drawing.Color.FromArgb(235, 238, 242);
            pgrImport.SliderColor = System.Drawing.Color.FromArgb(26, 92, 246);
            pgrImport.Location = new System.Drawing.Point(10, 42);
            pgrImport.Name = "pgrImport";
            pgrImport.Size = new System.Drawing.Size(910, 22);
            pgrImport.TabIndex = 2;
            // 
            // lblProgressStatus
            // 
            lblProgressStatus.AutoSize = true;
            lblProgressStatus.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            lblProgressStatus.ForeColor = System.Drawing.Color.FromArgb(26, 92, 246);
            lblProgressStatus.Location = new System.Drawing.Point(10, 15);
            lblProgressStatus.Name = "lblProgressStatus";
            lblProgressStatus.Size = new System.Drawing.Size(193, 19);
            lblProgressStatus.TabIndex = 0;
            lblProgressStatus.Text = "Đang chuẩn bị nhập dữ liệu...";
            // 
            // btnExportLog
            // 
            btnExportLog.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnExportLog.BackColor = System.Drawing.Color.White;
            btnExportLog.BorderRadius = 5;
            btnExportLog.FlatStyle = FlatStyle.Flat;
            btnExportLog.Font = new System.Drawing.Font("Segoe UI", 9F);
            btnExportLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            btnExportLog.IconChar = IconChar.None;
            btnExportLog.IconFont = IconFont.Auto;
            btnExportLog.IconSize = 20;
            btnExportLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            btnExportLog.Kind = ButtonKind.Normal;
            btnExportLog.Location = new System.Drawing.Point(780, 100);
            btnExportLog.Name = "btnExportLog";
            btnExportLog.Padding = new Padding(1);
            btnExportLog.Size = new System.Drawing.Size(140, 30);
            btnExportLog.TabIndex = 3;
            btnExportLog.Text = "📊 Xuất Excel Log";
            btnExportLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            btnExportLog.UseThemeColor = true;
            btnExportLog.UseVisualStyleBackColor = false;
            btnExportLog.Click += new EventHandler(btnExportLog_Click);
            // 
            // S00F_ImportBangGia
            // 
            BackColor = System.Drawing.Color.FromArgb(240, 245, 249);
            ClientSize = new System.Drawing.Size(984, 620);
            Controls.Add(pnlMainContainer);
            Controls.Add(pnlTopHeader);
            Controls.Add(pnlBottomBar);
            Name = "S02F_ImportBangGiaStepper";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Import Bảng Giá Excel";
            Load += new EventHandler(S02F_ImportBangGiaStepper_Load);
            pnlTopHeader.ResumeLayout(false);
            pnlBottomBar.ResumeLayout(false);
            pnlMainContainer.ResumeLayout(false);
            pnlStep1.ResumeLayout(false);
            grpFileSelect.ResumeLayout(false);
            grpFileSelect.PerformLayout();
            pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gColumns).EndInit();
            pnlMappingSummary.ResumeLayout(false);
            pnlMappingSummary.PerformLayout();
            pnlStep3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gPreview).EndInit();
            pnlPreviewFilter.ResumeLayout(false);
            pnlPreviewFilter.PerformLayout();
            pnlStep4.ResumeLayout(false);
            pnlStep4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gLog).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Controls created in InitializeComponent. UpdateStepUI switches pnlStep1 to pnlStep4 and
        /// restyles lblStep1 to lblStep4 as the step changes.
        /// </summary>
        private Panel pnlTopHeader;
        private Label lblStep1;
        private Label lblStep2;
        private Label lblStep3;
        private Label lblStep4;
        private Panel pnlBottomBar;
        private SecondaryButton btnCancel;
        private SecondaryButton btnBack;
        private NormalButton btnNext;
        private NormalButton btnImport;
        private Panel pnlMainContainer;
        private Panel pnlStep1;
        private GroupBox grpFileSelect;
        /// <summary>
        /// Its FileSelected event starts the sheet listing through LoadExcelSheets.
        /// </summary>
        private SydaraFileUpload fileUpload;
        /// <summary>
        /// Its value member is the sheet Code, and its zero-based position plus one picks the sheet
        /// to read.
        /// </summary>
        private SydaraComboBox cboSheet;
        private SydaraComboBox cboBangGiaTarget;
        private Label lblFileInfo;
        private Label lblDetectedRows;
        private Label lblDetectedCols;
        private LinkLabel lnkDownloadTemplate;
        private Panel pnlStep2;
        private Panel pnlMappingSummary;
        private Label lblHeaderRowTitle;
        /// <summary>
        /// Holds the one-based start row; code writes are guarded by isInternalHeaderUpdating.
        /// </summary>
        private SydaraTextBox txtDocTuViTri;
        private CheckBox chkHeader;
        private Label lblTotalRowsStat;
        private Label lblMappedColsStat;
        private Label lblUnmappedColsStat;
        private Label lblRequiredStat;
        private Label lblAutoMappedStat;
        private NormalButton btnAutoMap;
        private SecondaryButton btnResetMap;
        /// <summary>
        /// Mapping grid bound to a table with ExcelColumn, SheetColumn, DbColumn, Transform and
        /// SampleData columns; DbColumn and Transform use combo editors.
        /// </summary>
        private AdaGrid gColumns;
        private Label lblMappingAlert;
        private Panel pnlStep3;
        private Panel pnlPreviewFilter;
        private RadioButton radFilterAll;
        private RadioButton radFilterValid;
        private RadioButton radFilterInvalid;
        private Label lblPreviewSummary;
        /// <summary>
        /// Read-only preview grid bound to dtPreviewTable, so filtering its default view hides rows
        /// here.
        /// </summary>
        private AdaGrid gPreview;
        private Panel pnlStep4;
        private Label lblProgressStatus;
        private Label lblProgressCount;
        private FlatProgressBar pgrImport;
        private Label lblResultSummary;
        /// <summary>
        /// Result grid bound to dtGridLog, which holds validation and database errors but not
        /// successful rows.
        /// </summary>
        private AdaGrid gLog;
        private SecondaryButton btnExportLog;
    }
}
