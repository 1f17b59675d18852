/*
 * Drives a four-step wizard: it reads one .xlsx worksheet into a string-only DataTable, maps its
 * columns onto MaHang, TenHang, DVT, MaDVT and Gia1, validates a ten-row preview, then writes
 * valid rows into dbo.S00T_DMGiaBan_ITEM for the chosen MaBG. currentStep holds the position, and
 * UpdateStepUI turns it into panels and buttons. Step-1 and step-2 events reload currentExcelTable
 * and rebuild the mapping when the sheet, header row or header checkbox changes. dicColumnsMap and
 * dicTransformsMap feed CreatePreviewTable for both preview and import. The import revalidates
 * every row and saves valid ones through BulkSaveBangGiaChunk in 500-row chunks, each in its own
 * transaction.
 */
using SydaraBase;
using SydaraBase.Alerts;
using SydaraBase.Parameters;
using TalriRo;
using WelteRex;
using PrineVo.ImportExport;
using PrineVo.Sync;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Pos_Objects;
using FastReport;
using Newtonsoft.Json;
using NLog;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using PrineVo;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS209_ImportBangGia")]
    public partial class S00F_ImportBangGia : SydaraForm
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Raw sheet content, with every cell stored as a string. It is rebuilt on every reload,
        /// and a failed reload leaves it as an empty table.
        /// </summary>
        private DataTable currentExcelTable = null;
        /// <summary>
        /// Target-field choices for the DbColumn combo in the mapping grid, rebuilt by
        /// PrepareStep2Mapping. Its first row has an empty Code and is the skip choice, which
        /// stores "" in dicColumnsMap.
        /// </summary>
        private DataTable dtSchemaColumns = null;
        /// <summary>
        /// Mapped and validated rows shown in step 3, each with RowStatus set to OK or ERROR. It
        /// holds at most ten rows, and FilterPreview_CheckedChanged filters its DefaultView.
        /// </summary>
        private DataTable dtPreviewTable = null;
        /// <summary>
        /// Per-row outcome log of the latest import run: validation errors, DB errors, and added,
        /// updated or unchanged rows. ExecuteBatchImport creates it fresh and btnExportLog_Click
        /// writes it out; it is null until the first import.
        /// </summary>
        private DataTable dtLogTable = null;

        /// <summary>
        /// Wizard position from 1 to 4. btnNext_Click raises it to 2 and then 3, and
        /// btnImport_Click sets 4. btnBack_Click lowers it only from 2 or 3, so once the import
        /// starts the user cannot step back.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Maps a sheet column name to a target field name, matched case-insensitively; an empty
        /// value means the column is skipped. AutoBuildColumnMappings replaces it whenever the
        /// mapping is rebuilt, and grid edits update it.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a sheet column name to one of the transform codes None, Trim, Upper or Lower.
        /// PrepareStep2Mapping resets every column to None, and CreatePreviewTable compares these
        /// codes case-sensitively.
        /// </summary>
        private Dictionary<string, string> dicTransformsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set only when the user types in txtDocTuViTri. While it is true, ReadDataTableFromSheet
        /// takes the typed row as the header row instead of detecting it. Choosing another file or
        /// sheet clears it, so detection runs again.
        /// </summary>
        private bool isUserEditedHeader = false;
        /// <summary>
        /// Guards the txtDocTuViTri and chkHeader handlers while code writes the header-row box
        /// itself. A programmatic write then neither counts as a user edit nor triggers a nested
        /// reload.
        /// </summary>
        private bool isInternalHeaderUpdating = false;
        /// <summary>
        /// Suppresses cboSheet_SelectedIndexChanged while LoadExcelSheets refills and preselects
        /// the sheet list. The sheet is then read once, by the explicit LoadExcelData call, instead
        /// of once per selection change.
        /// </summary>
        private bool isInternalSheetUpdating = false;

        public string InitialMaBG { get; set; }
        /// <summary>
        /// Chains to the main constructor with an empty MaBG, so the form opens with no target
        /// preselected.
        /// </summary>
        public S00F_ImportBangGia() : this("") { }

        public S00F_ImportBangGia(string mabg)
        {
            InitializeComponent();
            // Null is stored as "", so the Load handler only needs an IsNullOrEmpty test before
            // preselecting the target.
            InitialMaBG = mabg ?? "";
        }

        // ═══════════════════════════════════════════════════════════
        //  FORM EVENTS & INITIALIZATION
        // ═══════════════════════════════════════════════════════════

        private void S02F_ImportBangGiaStepper_Load(object sender, EventArgs e)
        {
            // The lookup source is assigned before InitialMaBG is written into the target combo,
            // and UpdateStepUI then shows step 1.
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
            cboBangGiaTarget.LookupKey = typeof(LookupBangGiaImport);
        }

        private void SetupGrids()
        {
            // Cấu hình gColumns cho Bước 2 Mapping: Cho phép chỉnh sửa combo linh hoạt
            gColumns.AllowEditing = true;
            gColumns.ExtendLastCol = true;
            // AfterEdit keeps dicColumnsMap and dicTransformsMap in step with the grid; the
            // preview and the import read those dictionaries, not the grid's DataTable.
            gColumns.AfterEdit += GColumns_AfterEdit;

            // Cấu hình gPreview cho Bước 3 Preview: Chỉ đọc, hiển thị sạch sẽ
            gPreview.AllowEditing = false;
            gPreview.ExtendLastCol = false;

            // Cấu hình gLog cho Bước 4 Nhập dữ liệu: Chỉ đọc log
            gLog.AllowEditing = false;
            gLog.ExtendLastCol = true;
        }

        // ═══════════════════════════════════════════════════════════
        //  STEP 1: FILE & REFERENCE SELECTION
        // ═══════════════════════════════════════════════════════════

        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            LoadExcelSheets();
        }

        /// <summary>
        /// Runs when a file is chosen. It clears the header-row box and the user-edit flag so the
        /// new file gets header detection, shows the file size, and fills cboSheet from the
        /// workbook. It prefers the sheet whose Code is BangGia and finally loads that sheet once.
        /// A missing path or file returns before anything changes.
        /// </summary>
        private void LoadExcelSheets()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile)) return;

            try
            {
                isUserEditedHeader = false;
                isInternalHeaderUpdating = true;
                txtDocTuViTri.Text = "";
                isInternalHeaderUpdating = false;

                FileInfo fi = new FileInfo(fileUpload.SelectedFile);
                // Size in KB with one decimal; for example, 2560 bytes gives 2560 / 1024.0 = 2.5.
                lblFileInfo.Text = $"Kích thước file: {fi.Length / 1024.0:N1} KB";

                isInternalSheetUpdating = true;
                // The reader is disposed right after listing sheets, and LoadExcelData opens the
                // file again for the cell data.
                using (var reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    cboSheet.DataSource = reader.GetTableSheet();
                }

                if (cboSheet.HasData)
                {
                    // Ưu tiên chọn sheet Code = 'BangGia'
                    var dt = cboSheet.DataSource;
                    // Exact Code match through DataUtil.SelectOne; when no sheet matches, the
                    // first listed sheet is selected.
                    if (dt != null && DataUtil.SelectOne(dt, "Code='BangGia'") != null)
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
                // Reset in the catch as well; otherwise every later sheet change would be ignored.
                isInternalSheetUpdating = false;
                Msg.Warning("Không đọc được file Excel.", ex);
            }
        }

        /// <summary>
        /// Wired to cboSheet.aaItemChanged. A new sheet clears the user's header edit so its own
        /// header row is detected. In step 2 the mapping is rebuilt, which discards manual mapping
        /// and transform choices. In steps 3 and 4 the change is ignored.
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

        private void txtDocTuViTri_TextChanged(object sender, EventArgs e)
        {
            if (isInternalHeaderUpdating) return;
            // Any user edit, including clearing the box, sets the flag. A typed row outside 1 and
            // the sheet's last row is not taken directly: ReadDataTableFromSheet falls back to
            // BeginCell detection, then to the typed value or row 1.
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
        /// Reloads with the current header row. Unlike the sheet and header-row handlers, it leaves
        /// isUserEditedHeader unchanged.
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
        /// Reads the selected sheet into currentExcelTable and shows its row and column counts.
        /// When no file exists or no sheet is selected, it returns early and the previous table
        /// stays.
        /// </summary>
        private void LoadExcelData()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile) || cboSheet.IsEmpty)
                return;

            try
            {
                // The combo's zero-based position plus one is passed to SheetReader. The combo
                // items must therefore stay in the order GetTableSheet listed them.
                int sheetIdx = cboSheet.SelectedIndex + 1;

                using (var reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    var sheetReader = reader.SheetReader(sheetIdx);
                    currentExcelTable = ReadDataTableFromSheet(sheetReader);
                }

                if (currentExcelTable != null)
                {
                    lblDetectedRows.Text = $"Số dòng phát hiện: {currentExcelTable.Rows.Count:N0}";
                    lblDetectedCols.Text = $"Số cột phát hiện: {currentExcelTable.Columns.Count:N0}";
                }
            }
            catch (Exception ex)
            {
                // Logged, and the table is emptied so no data from an earlier file or sheet is
                // mapped or imported.
                log.Error("LoadExcelData error: {0}", ex.Message);
                currentExcelTable = new DataTable();
                lblDetectedRows.Text = $"Số dòng phát hiện: {0:N0}";
                lblDetectedCols.Text = $"Số cột phát hiện: {0:N0}";
            }
        }

        /// <summary>
        /// Builds a DataTable whose columns follow the worksheet's used range and whose cells are
        /// all strings. The header row is chosen in this order: a user-typed row inside the sheet,
        /// the reader's BeginCell row, any typed row of 1 or more, then row 1. A detected or
        /// defaulted row is written back into txtDocTuViTri under the internal-update guard.
        /// </summary>
        private DataTable ReadDataTableFromSheet(XlsxSheetReader sheet)
        {
            var ws = sheet?.Worksheet;
            if (ws == null || ws.Dimension == null) return new DataTable();

            // Text that is not a number takes the default 0, which fails every typedRow >= 1 test
            // and leads to detection or row 1.
            int typedRow = Fields.ToInt(txtDocTuViTri.Text, 0);
            int headerRow = 1;

            if (isUserEditedHeader && typedRow >= 1 && typedRow <= ws.Dimension.End.Row)
            {
                headerRow = typedRow;
            }
            else
            {
                var beginCell = sheet.BeginCell();
                if (beginCell != null && beginCell.Row > 0)
                {
                    headerRow = beginCell.Row;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = headerRow.ToString();
                    isInternalHeaderUpdating = false;
                }
                else if (typedRow >= 1)
                {
                    headerRow = typedRow;
                }
                else
                {
                    headerRow = 1;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = "1";
                    isInternalHeaderUpdating = false;
                }
            }

            bool hasHeader = chkHeader.Checked;
            var dt = new DataTable();
            var colMapping = new Dictionary<int, string>();

            // Columns come from the used range, which need not start at column A. colMapping keys
            // are offsets from minCol, so offset 0 is the first used column.
            int minCol = ws.Dimension.Start.Column;
            int maxCol = ws.Dimension.End.Column;

            if (hasHeader)
            {
                for (int c = minCol; c <= maxCol; c++)
                {
                    string colName = ws.Cells[headerRow, c].Value?.ToString()?.Trim();
                    // A blank header cell gets "Cột" plus the sheet column number; for example, an
                    // empty header in column C becomes "Cột 3".
                    if (string.IsNullOrEmpty(colName)) colName = $"Cột {c}";
                    // Đảm bảo tên cột không bị trùng
                    string finalColName = colName;
                    int counter = 1;
                    // A repeated header gets a numeric suffix: a second "Giá" becomes "Giá_1" and
                    // a third becomes "Giá_2".
                    while (dt.Columns.Contains(finalColName))
                    {
                        finalColName = $"{colName}_{counter++}";
                    }
                    dt.Columns.Add(finalColName);
                    colMapping[c - minCol] = finalColName;
                }
            }
            else
            {
                for (int c = minCol; c <= maxCol; c++)
                {
                    string colName = $"Cột {c}";
                    dt.Columns.Add(colName);
                    colMapping[c - minCol] = colName;
                }
            }

            // With a header, data starts on the row after it. Without one, the chosen row is
            // itself the first data row, and rows above it are never read.
            int startRow = hasHeader ? (headerRow + 1) : headerRow;
            int endRow = ws.Dimension.End.Row;

            for (int r = startRow; r <= endRow; r++)
            {
                var row = dt.NewRow();
                bool hasData = false;
                for (int c = minCol; c <= maxCol; c++)
                {
                    var cellVal = ws.Cells[r, c].Value;
                    if (cellVal != null)
                    {
                        // Dates become dd/MM/yyyy HH:mm:ss text and every other value goes through
                        // ToString. Numbers are parsed later, in CreatePreviewTable.
                        string strVal = cellVal is DateTime dt2 ? dt2.ToString("dd/MM/yyyy HH:mm:ss") : cellVal.ToString();
                        if (string.IsNullOrEmpty(strVal)) continue;
                        int colIdx = c - minCol;
                        if (colMapping.TryGetValue(colIdx, out string targetCol))
                        {
                            row[targetCol] = strVal;
                            hasData = true;
                        }
                    }
                }
                // A row is kept only when at least one cell produced non-empty text. Fully blank
                // rows inside the used range are dropped, so Rows.Count counts only rows with
                // data.
                if (hasData)
                {
                    dt.Rows.Add(row);
                }
            }

            return dt;
        }

        /// <summary>
        /// Redraws the wizard from currentStep. The current step's label is bold blue, earlier
        /// steps are green and later ones gray. Only the matching panel is visible. Back is enabled
        /// in steps 2 and 3, Next shows in steps 1 and 2, Import shows only in step 3, and Cancel
        /// reads "Đóng" in step 4. Step 4's label is never green, since no step follows it.
        /// </summary>
        private void UpdateStepUI()
        {
            // Cập nhật tab trạng thái trên cùng
            lblStep1.Font = new Font("Segoe UI", 9.75f, currentStep == 1 ? FontStyle.Bold : FontStyle.Regular);
            lblStep1.ForeColor = currentStep == 1 ? Color.FromArgb(26, 92, 246) : (currentStep > 1 ? Color.Green : Color.Gray);

            lblStep2.Font = new Font("Segoe UI", 9.75f, currentStep == 2 ? FontStyle.Bold : FontStyle.Regular);
            lblStep2.ForeColor = currentStep == 2 ? Color.FromArgb(26, 92, 246) : (currentStep > 2 ? Color.Green : Color.Gray);

            lblStep3.Font = new Font("Segoe UI", 9.75f, currentStep == 3 ? FontStyle.Bold : FontStyle.Regular);
            lblStep3.ForeColor = currentStep == 3 ? Color.FromArgb(26, 92, 246) : (currentStep > 3 ? Color.Green : Color.Gray);

            lblStep4.Font = new Font("Segoe UI", 9.75f, currentStep == 4 ? FontStyle.Bold : FontStyle.Regular);
            lblStep4.ForeColor = currentStep == 4 ? Color.FromArgb(26, 92, 246) : Color.Gray;

            // Hiển thị pages
            pnlStep1.Visible = (currentStep == 1);
            pnlStep2.Visible = (currentStep == 2);
            pnlStep3.Visible = (currentStep == 3);
            pnlStep4.Visible = (currentStep == 4);

            // Nút chức năng: Quay lại
            btnBack.Enabled = (currentStep > 1 && currentStep < 4);

            // Nút chức năng: Tiếp tục --> Hiển thị ở bước 1, 2
            btnNext.Visible = (currentStep < 3);

            // Nút chức năng: Import dữ liệu --> Chỉ hiển thị ở bước 3
            btnImport.Visible = (currentStep == 3);

            // Nút hủy: Bước 1, 2, 3 là "Hủy bỏ", Bước 4 là "Đóng"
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
        /// Advances one step after checks. From step 1 it needs an existing file, a sheet, a target
        /// MaBG and at least one data row, then rebuilds the mapping. From step 2 it needs
        /// ValidateMappingStep to pass, then builds the preview. Step 3 uses the Import button, so
        /// this handler does nothing there.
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

                // Nạp và kiểm tra dữ liệu sheet trước khi chuyển bước
                if (currentExcelTable == null || currentExcelTable.Columns.Count == 0)
                {
                    // Retries the load only when no columns were read, for example after an
                    // earlier read failed and left an empty table.
                    LoadExcelData();
                }

                // Rows.Count counts only non-blank rows, so a sheet holding just a header row
                // stops here.
                if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
                {
                    Msg.Warning("File Excel không có dữ liệu.");
                    return;
                }

                // Rebuilt on every forward move from step 1, so earlier mapping choices are
                // replaced by fresh auto-mapping. Back from step 3 to step 2 does not rebuild, so
                // the choices survive that move.
                PrepareStep2Mapping();
                currentStep = 2;
                UpdateStepUI();
            }
            else if (currentStep == 2)
            {
                if (!ValidateMappingStep()) return;
                PrepareStep3Preview();
                currentStep = 3;
                UpdateStepUI();
            }
        }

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

        // ═══════════════════════════════════════════════════════════
        //  STEP 2: SMART MAPPING
        // ═══════════════════════════════════════════════════════════

        private void PrepareStep2Mapping()
        {
            // 1. Định nghĩa Schema cột đích
            dtSchemaColumns = new DataTable();
            // Rebuilds step 2 from currentExcelTable: the target-field list, a fresh auto-mapping,
            // every transform reset to None, and one grid row per sheet column. Each grid row
            // shows the column letter, the column name, the mapped field and up to three samples.
            // Earlier manual choices are lost.
            DataUtil.AddColumn(dtSchemaColumns, "Code");
            DataUtil.AddColumn(dtSchemaColumns, "Name");

            // Cột rỗng (Bỏ qua)
            var row0 = dtSchemaColumns.NewRow();
            row0["Code"] = "";
            row0["Name"] = "-- Bỏ qua (Không import) --";
            dtSchemaColumns.Rows.Add(row0);

            // This order is the order of the DbColumn combo after the skip row. The keys are the
            // field names CreatePreviewTable builds.
            var mapping = new Dictionary<string, string>
            {
                { "MaHang", "MaHang (Mã hàng * Cột bắt buộc)" },
                { "TenHang", "TenHang (Tên hàng)" },
                { "DVT", "DVT (Đơn vị tính)" },
                { "MaDVT", "MaDVT (Mã đơn vị tính)" },
                { "Gia1", "Gia1 (Giá bán)" }
            };

            foreach (var kvp in mapping)
            {
                var r = dtSchemaColumns.NewRow();
                r["Code"] = kvp.Key;
                r["Name"] = kvp.Value;
                dtSchemaColumns.Rows.Add(r);
            }
            dtSchemaColumns.AcceptChanges();

            // 2. Auto-map columns
            dicColumnsMap = AutoBuildColumnMappings(currentExcelTable);
            // Transforms are emptied here and refilled with None for each sheet column in the loop
            // below.
            dicTransformsMap.Clear();

            // 3. Tạo Mapping Table
            var dtMap = new DataTable();
            DataUtil.AddColumn(dtMap, "ExcelColumn");
            DataUtil.AddColumn(dtMap, "SheetColumn");
            DataUtil.AddColumn(dtMap, "DbColumn");
            DataUtil.AddColumn(dtMap, "Transform");
            DataUtil.AddColumn(dtMap, "SampleData");

            // Letters come from the column's position in the DataTable, starting at A. SampleData
            // holds the first three non-empty values of that column.
            for (int i = 0; i < currentExcelTable.Columns.Count; i++)
            {
                DataColumn col = currentExcelTable.Columns[i];
                var r = dtMap.NewRow();
                r["ExcelColumn"] = GetExcelColumnName(i + 1); // A, B, C...
                r["SheetColumn"] = col.ColumnName;
                r["SampleData"] = GetSampleData(currentExcelTable, col.ColumnName, 3);

                if (dicColumnsMap.TryGetValue(col.ColumnName, out string dbCol))
                {
                    r["DbColumn"] = dbCol;
                }
                else
                {
                    r["DbColumn"] = "";
                }

                // Grid and dictionary both start at None, so the preview applies the same
                // transform the grid shows.
                r["Transform"] = "None";
                dtMap.Rows.Add(r);
                dicTransformsMap[col.ColumnName] = "None";
            }
            dtMap.AcceptChanges();

            // 4. Bind Grid Step 2
            gColumns.Redraw = false;
            try
            {
                // The DbColumn combo registered next reads the dtSchemaColumns field when it
                // fetches, so it lists the table rebuilt above.
                gColumns.DataSource = dtMap;

                // Đăng ký combo
                gColumns.RegisterComboGrid(
                    "DbColumn",
                    cbo => cbo.WithFetchTable(() => dtSchemaColumns),
                    null,
                    null
                );

                    // These codes must match the strings tested in CreatePreviewTable. None, or
                    // any unknown code, leaves the text unchanged.
                    gColumns.RegisterComboGrid(
                        "Transform",
                        cbo =>
                        {
                            var dtTrans = new System.Data.DataTable();
                            DataUtil.AddColumn(dtTrans, "Code");
                            DataUtil.AddColumn(dtTrans, "Name");
                            dtTrans.Rows.Add("None", "Không biến đổi");
                            dtTrans.Rows.Add("Trim", "Xóa khoảng trắng thừa (Trim)");
                            dtTrans.Rows.Add("Upper", "CHỮ HOA (UPPER)");
                            dtTrans.Rows.Add("Lower", "chữ thường (lower)");
                            cbo.WithFetchTable(() => dtTrans);
                        },
                        null,
                        null
                    );

                // Each caption is set only if the column is bound, because the grid's columns come
                // from dtMap.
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
        /// Maps each sheet column whose trimmed name equals a known header, ignoring case. For
        /// example, " giá bán " maps to Gia1 and "MA HANG" maps to MaHang. Suffixed duplicates such
        /// as "Giá_1" and generated names like "Cột 3" never match, so a sheet read without a
        /// header gets no auto-mapping. A null table yields an empty map.
        /// </summary>
        private Dictionary<string, string> AutoBuildColumnMappings(DataTable excelTable)
        {
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (excelTable == null) return map;

            var autoMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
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

            foreach (DataColumn col in excelTable.Columns)
            {
                string hName = col.ColumnName?.Trim();
                if (autoMap.TryGetValue(hName, out string dbCol))
                {
                    // The key is the untrimmed column name, so it matches the names used in
                    // currentExcelTable and the grid.
                    map[col.ColumnName] = dbCol;
                }
            }
            return map;
        }

        /// <summary>
        /// Copies a finished grid edit into the dictionaries, keyed by the row's SheetColumn. Edits
        /// in fixed rows, or in rows without a sheet column name, are ignored. A cleared DbColumn
        /// becomes "" (skip) and a cleared Transform becomes None.
        /// </summary>
        private void GColumns_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Row < gColumns.Rows.Fixed) return;

            string fieldName = gColumns.Cols[e.Col].Name;
            string sheetCol = CoreCols.GetString("SheetColumn", gColumns, e.Row);

            if (string.IsNullOrEmpty(sheetCol)) return;

            if (CoreCols.Is(fieldName, "DbColumn"))
            {
                string selectedDbCol = CoreCols.GetString("DbColumn", gColumns, e.Row);
                dicColumnsMap[sheetCol] = selectedDbCol ?? "";
            }
            else if (CoreCols.Is(fieldName, "Transform"))
            {
                string selectedTrans = CoreCols.GetString("Transform", gColumns, e.Row);
                dicTransformsMap[sheetCol] = selectedTrans ?? "None";
            }

            UpdateMappingStats();
        }

        /// <summary>
        /// Shows the row count, the mapped and unmapped column counts, and whether any column maps
        /// to MaHang. The mapped count covers sheet columns with a non-blank target, so two columns
        /// pointed at the same field count twice. For example, 6 columns with 4 mapped show "Đã
        /// map: 4/6" and "Chưa map: 2".
        /// </summary>
        private void UpdateMappingStats()
        {
            if (currentExcelTable == null) return;

            int totalRows = currentExcelTable.Rows.Count;
            int totalCols = currentExcelTable.Columns.Count;

            int mappedCount = dicColumnsMap.Values.Count(v => !string.IsNullOrWhiteSpace(v));
            int unmappedCount = totalCols - mappedCount;

            bool hasRequired = dicColumnsMap.Values.Any(v => string.Equals(v, "MaHang", StringComparison.OrdinalIgnoreCase));

            lblTotalRowsStat.Text = $"Tổng số dòng: {totalRows:N0}";
            lblMappedColsStat.Text = $"Đã map: {mappedCount}/{totalCols}";
            lblUnmappedColsStat.Text = $"Chưa map: {unmappedCount}";

            if (hasRequired)
            {
                lblRequiredStat.Text = "Cột bắt buộc [MaHang]: ✔ Khớp";
                lblRequiredStat.ForeColor = Color.Green;
                lblMappingAlert.Visible = false;
            }
            else
            {
                lblRequiredStat.Text = "Cột bắt buộc [MaHang]: ❌ Chưa map!";
                lblRequiredStat.ForeColor = Color.Red;
                lblMappingAlert.Text = "⚠\uFE0F Cảnh báo: Bạn chưa map cột bắt buộc [Mã hàng]. Vui lòng chọn cột tương ứng.";
                lblMappingAlert.Visible = true;
            }

            // These labels are AutoSize, so their width changes with their text. Each one is
            // placed after the previous one with a fixed gap, starting 20 pixels right of
            // chkHeader.
            lblTotalRowsStat.Left = chkHeader.Right + 20;
            lblMappedColsStat.Left = lblTotalRowsStat.Right + 15;
            lblUnmappedColsStat.Left = lblMappedColsStat.Right + 15;
            lblRequiredStat.Left = lblUnmappedColsStat.Right + 15;
        }

        /// <summary>
        /// Re-runs auto-mapping and writes the matched field into each grid row whose sheet column
        /// name matched. Transform choices are left as they were.
        /// </summary>
        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            dicColumnsMap = AutoBuildColumnMappings(currentExcelTable);
            var dt = gColumns.DataSource as DataTable;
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
                dt.AcceptChanges();
                gColumns.Refresh();
            }
            UpdateMappingStats();
        }

        /// <summary>
        /// Clears every column mapping in both the dictionary and the grid; transforms keep their
        /// values.
        /// </summary>
        private void btnResetMap_Click(object sender, EventArgs e)
        {
            dicColumnsMap.Clear();
            var dt = gColumns.DataSource as DataTable;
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
        /// Gate for leaving step 2: at least one sheet column must map to MaHang, and a target MaBG
        /// must be chosen.
        /// </summary>
        private bool ValidateMappingStep()
        {
            bool hasMaHang = dicColumnsMap.Values.Any(v => string.Equals(v, "MaHang", StringComparison.OrdinalIgnoreCase));
            if (!hasMaHang)
            {
                Msg.Warning("Bạn chưa map cột bắt buộc [Mã hàng] (MaHang). Vui lòng chọn cột đối chiếu trước khi tiếp tục.");
                return false;
            }

            if (cboBangGiaTarget.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn Bảng Giá target.");
                return false;
            }

            return true;
        }

        // ═══════════════════════════════════════════════════════════
        //  STEP 3: PREVIEW
        // ═══════════════════════════════════════════════════════════

        private System.Collections.Generic.HashSet<string> GetValidProductKeys()
        {
            // Builds uppercased "MAHANG|DVT" keys for the existence check. Each S00T_HangHoa row
            // with Huy null or 0 gives its own unit key plus a key with an empty unit; each
            // S00T_HangHoa_DVT row gives only its unit key. On a database error the error is
            // logged and whatever keys were collected, possibly none, are returned.
            var productKeys = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (var dbe = new DbExecutor())
                {
                    // 1. Get valid products with their standard DVT from S00T_HangHoa
                    var dt1 = dbe.FetchTable("SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(DVT,'')))) AS DVT FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE ISNULL(Huy,0)=0");
                    foreach (DataRow r in dt1.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            productKeys.Add(ma + "|" + dvt);
                            productKeys.Add(ma + "|"); // also add empty DVT key in case list doesn't specify DVT
                        }
                    }

                    // 2. Get valid alternative units from S00T_HangHoa_DVT
                    var dt2 = dbe.FetchTable("SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(MaDVT,'')))) AS DVT FROM dbo.S00T_HangHoa_DVT WITH (NOLOCK)");
                    foreach (DataRow r in dt2.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["DVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            productKeys.Add(ma + "|" + dvt);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("GetValidProductKeys failed", ex);
            }
            return productKeys;
        }

        private void PrepareStep3Preview()
        {
            // Builds and validates the first ten mapped rows. Checks run in order and stop at the
            // first failure: missing MaHang, missing Gia1, duplicate MaHang plus unit, unknown
            // product key. Rows passing all four are OK, and the counts feed the filter radio
            // labels.
            dtPreviewTable = CreatePreviewTable(currentExcelTable, dicColumnsMap, dicTransformsMap, 10);

            if (!dtPreviewTable.Columns.Contains("RowStatus"))
                DataUtil.AddColumn(dtPreviewTable, "RowStatus", typeof(string));
            if (!dtPreviewTable.Columns.Contains("ValidationMsg"))
                DataUtil.AddColumn(dtPreviewTable, "ValidationMsg", typeof(string));

            // Fetch valid product/unit keys for existence check
            var productKeys = GetValidProductKeys();

            int validCount = 0;
            int errorCount = 0;

            // Pre-check duplicate combos within Excel file
            var excelKeys = new System.Collections.Generic.Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // Duplicates are counted only among the rows in dtPreviewTable, so a repeat after the
            // tenth sheet row is not flagged here. ExecuteBatchImport repeats the count over all
            // rows.
            foreach (DataRow r in dtPreviewTable.Rows)
            {
                // The unit is read from MaDVT, with DVT used only when the table has no MaDVT
                // column. CreatePreviewTable always creates both columns and mirrors them, so a
                // row with only DVT mapped has the same value in MaDVT.
                string ma = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvt = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() :
                             (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");
                if (!string.IsNullOrEmpty(ma))
                {
                    string key = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                    if (!excelKeys.ContainsKey(key)) excelKeys[key] = 0;
                    excelKeys[key]++;
                }
            }

            foreach (DataRow r in dtPreviewTable.Rows)
            {
                string ma = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvt = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() :
                             (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");

                // 1. Require MaHang
                if (string.IsNullOrEmpty(ma))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Thiếu mã hàng (MaHang)";
                    errorCount++;
                    continue;
                }

                // DBNull here means Gia1 was unmapped, blank, or not converted to a number in
                // CreatePreviewTable.
                if (r["Gia1"] == DBNull.Value)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Thiếu giá bán (Gia1) hoặc giá không hợp lệ";
                    errorCount++;
                    continue;
                }

                // 2. Duplicate key in Excel file
                string eKey = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                // Every copy of a repeated key fails, not only the later ones. For example, rows
                // "A01"/"hộp" and "a01"/"HỘP" both give the key "A01|HỘP" with count 2, so both
                // become ERROR.
                if (excelKeys.TryGetValue(eKey, out int eCount) && eCount >= 2)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Trùng mã hàng [" + ma + "] + ĐVT [" + dvt + "]";
                    errorCount++;
                    continue;
                }

                // 3. Check product and DVT existence
                string keyWithDvt = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                string keyNoDvt = ma.ToUpper() + "|";

                // Every product with Huy null or 0 also has its empty-unit key, so such a product
                // passes whatever unit the row gives. A product known only through
                // S00T_HangHoa_DVT needs its exact unit.
                if (!productKeys.Contains(keyWithDvt) && !productKeys.Contains(keyNoDvt))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Mã hàng [" + ma + "] hoặc ĐVT [" + dvt + "] không tồn tại trong hệ thống";
                    errorCount++;
                    continue;
                }

                r["RowStatus"] = "OK";
                r["ValidationMsg"] = "Hợp lệ";
                validCount++;
            }

            // Configure grid for preview step
            gPreview.Redraw = false;
            try
            {
                gPreview.DataSource = dtPreviewTable;
                gPreview.SetFormatGrid("S00F_ImportBangGia.g", 0);

                if (gPreview.Cols.Contains("ValidationMsg"))
                {
                    gPreview.Cols["ValidationMsg"].Caption = "Trạng thái";
                    gPreview.Cols["ValidationMsg"].Visible = true;
                    // The status message column is moved to index 1 so it sits near the left edge.
                    if (gPreview.Cols.Count > 1)
                    {
                        // Đẩy cột Trạng thái lên vị trí số 1 cho người dùng dễ quan sát
                        gPreview.Cols["ValidationMsg"].Move(1);
                    }
                }

                // Ensure mapped columns are visible
                foreach (string targetCol in dicColumnsMap.Values)
                {
                    // Each field chosen in the mapping is made visible, even if the grid format
                    // applied by SetFormatGrid hid it.
                    if (!string.IsNullOrWhiteSpace(targetCol) && gPreview.Cols.Contains(targetCol))
                    {
                        gPreview.Cols[targetCol].Visible = true;
                    }
                }
            }
            finally
            {
                gPreview.Redraw = true;
            }

            radFilterAll.Text = $"Tất cả ({dtPreviewTable.Rows.Count:N0})";
            radFilterValid.Text = $"Hợp lệ ({validCount:N0})";
            radFilterInvalid.Text = $"Có lỗi ({errorCount:N0})";
            // Compares the preview size with the full sheet row count; for example, a 1,250-row
            // sheet shows 10 against 1,250.
            lblPreviewSummary.Text = $"Xem trước {dtPreviewTable.Rows.Count} dòng đầu / Tổng số {currentExcelTable.Rows.Count:N0} dòng Excel";
        }

        /// <summary>
        /// Converts sheet rows into a fixed schema: MaHang, TenHang, DVT and MaDVT as strings and
        /// Gia1 as double. For each target field it finds the mapped sheet column, applies that
        /// column's transform, and parses Gia1. Unmapped fields stay DBNull. A maxRows of 0 or less
        /// means all rows, which the import uses; the preview passes 10.
        /// </summary>
        private DataTable CreatePreviewTable(DataTable sourceExcel, Dictionary<string, string> colMap, Dictionary<string, string> transformMap, int maxRows = 10)
        {
            var result = new DataTable();
            result.Columns.Add("MaHang", typeof(string));
            result.Columns.Add("TenHang", typeof(string));
            result.Columns.Add("DVT", typeof(string));
            result.Columns.Add("MaDVT", typeof(string));
            result.Columns.Add("Gia1", typeof(double));

            var reverseMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in colMap)
            {
                if (!string.IsNullOrWhiteSpace(kvp.Value))
                {
                    // Holds one source per target. If two sheet columns map to the same field,
                    // only one entry survives and the other column is not read.
                    reverseMap[kvp.Value] = kvp.Key;
                }
            }

            int count = 0;
            foreach (DataRow excelRow in sourceExcel.Rows)
            {
                // Example: with maxRows 10, the loop stops after the tenth row; with 0 the test
                // never triggers.
                if (maxRows > 0 && count >= maxRows) break;

                DataRow newRow = result.NewRow();
                foreach (DataColumn schemaCol in result.Columns)
                {
                    if (reverseMap.TryGetValue(schemaCol.ColumnName, out string excelCol))
                    {
                        if (sourceExcel.Columns.Contains(excelCol))
                        {
                            string val = excelRow[excelCol]?.ToString();

                            // Transforms apply before numeric parsing, so Trim also strips spaces
                            // around a Gia1 value.
                            if (transformMap.TryGetValue(excelCol, out string tr))
                            {
                                if (tr == "Trim" && val != null) val = val.Trim();
                                else if (tr == "Upper" && val != null) val = val.ToUpper();
                                else if (tr == "Lower" && val != null) val = val.ToLower();
                            }

                            if (schemaCol.DataType == typeof(double) || schemaCol.DataType == typeof(decimal))
                            {
                                double num = Fields.ToDouble(val, double.NaN);
                                if (!string.IsNullOrWhiteSpace(val) && !double.IsNaN(num))
                                    newRow[schemaCol.ColumnName] = num;
                            }
                            else
                            {
                                // A mapped text column always gets a string, "" for an empty cell.
                                // A mapped but empty MaHang therefore reads as "" rather than
                                // DBNull.
                                newRow[schemaCol.ColumnName] = val ?? "";
                            }
                        }
                    }
                }

                // DVT and MaDVT fill each other. With only DVT mapped and "Hộp" in the cell, MaDVT
                // also becomes "Hộp", so validation and import, which read MaDVT first, see the
                // unit.
                string dvtVal = newRow["DVT"]?.ToString();
                string maDvtVal = newRow["MaDVT"]?.ToString();
                if (string.IsNullOrEmpty(dvtVal) && !string.IsNullOrEmpty(maDvtVal)) newRow["DVT"] = maDvtVal;
                if (string.IsNullOrEmpty(maDvtVal) && !string.IsNullOrEmpty(dvtVal)) newRow["MaDVT"] = dvtVal;

                result.Rows.Add(newRow);
                count++;
            }

            return result;
        }

        /// <summary>
        /// Filters the preview view on RowStatus, and "1=1" removes the filter. It runs for both
        /// the radio being unchecked and the one being checked, and both calls compute the same
        /// filter from the current Checked states.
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

        // ═══════════════════════════════════════════════════════════
        //  STEP 4: IMPORT DATA PERSISTENCE
        // ═══════════════════════════════════════════════════════════

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Refuses to start with an empty sheet. It then moves to step 4 before importing, so
            // the progress panel is on screen while ExecuteBatchImport runs on the UI thread.
            if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
            {
                Msg.Warning("Không có dữ liệu để import.");
                return;
            }

            // Chuyển sang bước 4 (Thực thi nhập liệu)
            currentStep = 4;
            UpdateStepUI();

            ExecuteBatchImport();
        }

        private Dictionary<string, string> GetDefaultDvtMap()
        {
            // Maps each uppercased, trimmed MaHang with Huy null or 0 and a non-empty DVT to that
            // DVT as stored. If several rows share a code, the last one read wins. Errors are
            // logged, and the map is returned partly or fully empty.
            var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (var dbe = new DbExecutor())
                {
                    var dt = dbe.FetchTable("SELECT DISTINCT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, ISNULL(DVT,'') AS DVT FROM dbo.S00T_HangHoa WITH (NOLOCK) WHERE ISNULL(Huy,0)=0 AND ISNULL(DVT,'') <> ''");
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
                log.Error("GetDefaultDvtMap error", ex);
            }
            return map;
        }

        /// <summary>
        /// Saves one chunk in a single transaction and returns how many rows were added, updated or
        /// left unchanged. It loads existing Gia1 values for the whole MaBG, resolves each row's
        /// unit, skips keys repeated within the chunk, and stages rows for insert or update. Each
        /// outcome is logged into the given dtLogTable. Any failure rolls back and rethrows, but
        /// log rows added before the failure stay in the table.
        /// </summary>
        private (int added, int updated, int unchanged) BulkSaveBangGiaChunk(string targetMaBG, IEnumerable<DataRow> validRowsChunk, Dictionary<string, string> defaultDvtMap, DataTable dtLogTable)
        {
            int added = 0;
            int updated = 0;
            int unchanged = 0;

            var dtInsert = new DataTable();
            dtInsert.Columns.Add("MaBG", typeof(string));
            dtInsert.Columns.Add("MaHangPrimary", typeof(string));
            dtInsert.Columns.Add("MaHang", typeof(string));
            dtInsert.Columns.Add("TenHang", typeof(string));
            dtInsert.Columns.Add("MaDVT", typeof(string));
            dtInsert.Columns.Add("Gia1", typeof(double));

            var dtUpdate = new DataTable();
            dtUpdate.Columns.Add("MaBG", typeof(string));
            dtUpdate.Columns.Add("MaHang", typeof(string));
            dtUpdate.Columns.Add("TenHang", typeof(string));
            dtUpdate.Columns.Add("MaDVT", typeof(string));
            dtUpdate.Columns.Add("Gia1", typeof(double));

            using (var dbe = new DbExecutor())
            {
                try
                {
                    dbe.BeginTransaction();

                    // 1. Load existing rows of the whole BangGia for efficient lookup
                    // Fetch all items in BangGia target table to load into memory dictionary
                    var dictExisting = new System.Collections.Generic.Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);

                    // Keys are trimmed and uppercased in SQL, the same way the chunk keys are
                    // built below. A null Gia1 counts as 0.
                    var dtExisting = dbe.FetchTable("SELECT UPPER(LTRIM(RTRIM(MaHang))) AS MaHang, UPPER(LTRIM(RTRIM(ISNULL(MaDVT,'')))) AS MaDVT, ISNULL(Gia1, 0) AS Gia1 FROM dbo.S00T_DMGiaBan_ITEM WITH (NOLOCK) WHERE MaBG = @MaBG",
                        "@MaBG", SqlDbType.NVarChar, targetMaBG);

                    foreach (DataRow r in dtExisting.Rows)
                    {
                        string ma = r["MaHang"]?.ToString();
                        string dvt = r["MaDVT"]?.ToString();
                        if (!string.IsNullOrEmpty(ma))
                        {
                            double gia = Fields.ToDouble(r["Gia1"], 0);
                            dictExisting[ma + "|" + dvt] = gia;
                        }
                    }

                    // Scoped to this call, so a key repeated across two chunks is processed in
                    // both.
                    var uniqueExcelKeys = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    // 2. Iterate valid rows in Excel to stage basket for INSERT bulk / TEMP bulk UPDATE
                    foreach (DataRow excelRow in validRowsChunk)
                    {
                        string ma = StringUtils.ChuanHoaMa(CoreCols.GetString("MaHang", excelRow)).ToUpper();
                        if (string.IsNullOrEmpty(ma)) continue;

                        // Unit lookup order is MaDVT, then DVT, then the product's default DVT
                        // from defaultDvtMap. For example, a row "A01" with no unit, whose product
                        // has DVT "Cái", gets the key "A01|CÁI".
                        string dvt = CoreCols.GetString("MaDVT", excelRow).Trim();
                        if (string.IsNullOrEmpty(dvt) && excelRow.Table.Columns.Contains("DVT"))
                        {
                            dvt = CoreCols.GetString("DVT", excelRow).Trim();
                        }
                        if (string.IsNullOrEmpty(dvt) && defaultDvtMap.TryGetValue(ma, out string excelDvt)) dvt = excelDvt;

                        string key = ma + "|" + (dvt ?? "").ToUpper();
                        if (uniqueExcelKeys.Contains(key)) continue; // Bỏ qua trùng trong chunk/file nếu có
                        uniqueExcelKeys.Add(key);

                        string tenHang = CoreCols.GetString("TenHang", excelRow);
                        double gia1 = CoreCols.GetDouble("Gia1", excelRow);

                        if (dictExisting.TryGetValue(key, out double existingGia1))
                        {
                            // Values within 0.0001 count as equal; such rows are logged as
                            // unchanged and nothing is written for them.
                            if (Math.Abs(existingGia1 - gia1) < 0.0001)
                            {
                                unchanged++;
                                var logRowU = dtLogTable.NewRow();
                                logRowU["Code"] = ma;
                                logRowU["Status"] = "Không đổi";
                                logRowU["Message"] = $"Giá không đổi ({gia1:N0})";
                                dtLogTable.Rows.Add(logRowU);
                            }
                            else
                            {
                                // Staged for the temp-table update below. TenHang goes along so
                                // the update can also refresh the name.
                                var r = dtUpdate.NewRow();
                                r["MaBG"] = targetMaBG;
                                r["MaHang"] = ma;
                                r["TenHang"] = tenHang;
                                r["MaDVT"] = dvt ?? "";
                                r["Gia1"] = gia1;
                                dtUpdate.Rows.Add(r);

                                dictExisting[key] = gia1; // Cập nhật dict local để ngăn lặp update thừa nếu trùng lại
                                updated++;

                                var logRowUpd = dtLogTable.NewRow();
                                logRowUpd["Code"] = ma;
                                logRowUpd["Status"] = "Cập nhật";
                                logRowUpd["Message"] = $"Cập nhật giá: {gia1:N0}";
                                dtLogTable.Rows.Add(logRowUpd);
                            }
                        }
                        else
                        {
                            // New keys go to the bulk insert, and both MaHangPrimary and MaHang
                            // receive the uppercased code.
                            var r = dtInsert.NewRow();
                            r["MaBG"] = targetMaBG;
                            r["MaHangPrimary"] = ma;
                            r["MaHang"] = ma;
                            r["TenHang"] = tenHang;
                            r["MaDVT"] = dvt ?? "";
                            r["Gia1"] = gia1;
                            dtInsert.Rows.Add(r);

                            dictExisting[key] = gia1; // Source DB Insert mới
                            added++;

                            var logRowIns = dtLogTable.NewRow();
                            logRowIns["Code"] = ma;
                            logRowIns["Status"] = "Thêm mới";
                            logRowIns["Message"] = $"Thêm mới giá: {gia1:N0}";
                            dtLogTable.Rows.Add(logRowIns);
                        }
                    }

                    // 3. SqlBulkCopy chèn trực tiếp mới
                    if (dtInsert.Rows.Count > 0)
                    {
                        // The bulk copy uses the executor's connection and transaction, so the
                        // inserts commit or roll back with the rest of the chunk. Columns are
                        // mapped by name, so dtInsert's column order need not match the table.
                        using (var bulkCopy = new System.Data.SqlClient.SqlBulkCopy(dbe.Connection, System.Data.SqlClient.SqlBulkCopyOptions.Default, dbe.Transaction))
                        {
                            bulkCopy.DestinationTableName = "dbo.S00T_DMGiaBan_ITEM";
                            foreach (DataColumn col in dtInsert.Columns)
                            {
                                bulkCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                            }
                            bulkCopy.WriteToServer(dtInsert);
                        }
                    }

                    // 4. Tối ưu SqlBulkCopy vào bảng tạm update hàng loạt & update tập trung
                    if (dtUpdate.Rows.Count > 0)
                    {
                        // #TempUpdateGia is a session temp table. The OBJECT_ID check drops one
                        // already present in the same session before creating it again.
                        string createTempSql = @"
IF OBJECT_ID('tempdb..#TempUpdateGia') IS NOT NULL DROP TABLE #TempUpdateGia;
CREATE TABLE #TempUpdateGia (
    MaBG NVARCHAR(50),
    MaHang NVARCHAR(50),
    TenHang NVARCHAR(250),
    MaDVT NVARCHAR(50),
    Gia1 FLOAT
);";
                        dbe.ExecNonQuery(createTempSql);

                        // Rows are loaded on the same connection and transaction, because a #
                        // table is visible only within its own session.
                        using (var bulkCopy = new System.Data.SqlClient.SqlBulkCopy(dbe.Connection, System.Data.SqlClient.SqlBulkCopyOptions.Default, dbe.Transaction))
                        {
                            bulkCopy.DestinationTableName = "#TempUpdateGia";
                            foreach (DataColumn col in dtUpdate.Columns)
                            {
                                bulkCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                            }
                            bulkCopy.WriteToServer(dtUpdate);
                        }

                        // One set-based update per chunk. Gia1 always takes the new value, TenHang
                        // changes only when the sheet gave a non-empty name, and units match with
                        // null treated as "".
                        string updateJoinSql = @"
UPDATE target
SET 
    target.Gia1 = src.Gia1,
    target.TenHang = CASE WHEN ISNULL(src.TenHang,'') <> '' THEN src.TenHang ELSE target.TenHang END
FROM dbo.S00T_DMGiaBan_ITEM target WITH (ROWLOCK)
INNER JOIN #TempUpdateGia src 
    ON target.MaBG = src.MaBG 
   AND target.MaHang = src.MaHang 
   AND ISNULL(target.MaDVT,'') = ISNULL(src.MaDVT,'');";
                        dbe.ExecNonQuery(updateJoinSql);
                    }

                    dbe.Commit();
                }
                catch
                {
                    // Rethrown so ExecuteBatchImport counts the whole chunk as failed.
                    dbe.Rollback();
                    throw;
                }
            }

            return (added, updated, unchanged);
        }

        private void ExecuteBatchImport()
        {
            // Runs the import. It rebuilds every sheet row through CreatePreviewTable with maxRows
            // 0 and repeats the preview checks over the whole sheet. It logs validation failures,
            // then saves OK rows in 500-row chunks through BulkSaveBangGiaChunk, catching each
            // chunk's failure separately. Chunks already committed stay saved when a later chunk
            // fails.
            string targetMaBG = cboBangGiaTarget.SelectedValue;
            if (string.IsNullOrEmpty(targetMaBG))
            {
                Msg.Warning("Chưa chọn Bảng Giá target.");
                return;
            }

            // Nạp dữ liệu thực đã map đầy đủ từ Excel
            var dtMapped = CreatePreviewTable(currentExcelTable, dicColumnsMap, dicTransformsMap, 0);

            if (!dtMapped.Columns.Contains("RowStatus")) DataUtil.AddColumn(dtMapped, "RowStatus", typeof(string));
            if (!dtMapped.Columns.Contains("ValidationMsg")) DataUtil.AddColumn(dtMapped, "ValidationMsg", typeof(string));

            var productKeys = GetValidProductKeys();
            var excelKeys = new System.Collections.Generic.Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            // Same counting as the preview, but over all rows, so a repeat anywhere in the sheet
            // fails every copy.
            foreach (DataRow r in dtMapped.Rows)
            {
                string ma = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvt = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() :
                             (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");
                if (!string.IsNullOrEmpty(ma))
                {
                    string key = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                    if (!excelKeys.ContainsKey(key)) excelKeys[key] = 0;
                    excelKeys[key]++;
                }
            }

            foreach (DataRow r in dtMapped.Rows)
            {
                string ma = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString()?.Trim() : "";
                string dvt = r.Table.Columns.Contains("MaDVT") ? r["MaDVT"]?.ToString()?.Trim() :
                             (r.Table.Columns.Contains("DVT") ? r["DVT"]?.ToString()?.Trim() : "");

                if (string.IsNullOrEmpty(ma))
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

                string eKey = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                if (excelKeys.TryGetValue(eKey, out int eCount) && eCount >= 2)
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Trùng mã hàng [" + ma + "] + ĐVT [" + dvt + "]";
                    continue;
                }

                string keyWithDvt = ma.ToUpper() + "|" + (dvt ?? "").ToUpper();
                string keyNoDvt = ma.ToUpper() + "|";

                if (!productKeys.Contains(keyWithDvt) && !productKeys.Contains(keyNoDvt))
                {
                    r["RowStatus"] = "ERROR";
                    r["ValidationMsg"] = "Mã hàng [" + ma + "] hoặc ĐVT [" + dvt + "] không tồn tại trong hệ thống";
                    continue;
                }

                r["RowStatus"] = "OK";
                r["ValidationMsg"] = "Hợp lệ";
            }

            // Rows that passed every check, in sheet order; only these reach the database.
            var validRows = dtMapped.Select("RowStatus = 'OK'");
            int totalValid = validRows.Length;
            int totalRows = dtMapped.Rows.Count;

            pgrImport.Minimum = 0;
            // Maximum stays at least 1, so the bar has a valid range even when no rows were read.
            pgrImport.Maximum = totalRows > 0 ? totalRows : 1;
            pgrImport.Value = 0;

            lblProgressStatus.Text = "Đang thực hiện bulk import dữ liệu theo từng block 500 dòng...";
            lblProgressStatus.ForeColor = Color.FromArgb(26, 92, 246);

            // Rebuilt per run, so an export after this import holds only this run's outcomes.
            dtLogTable = new DataTable();
            DataUtil.AddColumn(dtLogTable, "Code", typeof(string));
            DataUtil.AddColumn(dtLogTable, "Status", typeof(string));
            DataUtil.AddColumn(dtLogTable, "Message", typeof(string));

            // Holds only validation and DB failures; this is what gLog shows. dtLogTable also
            // keeps added, updated and unchanged rows.
            var dtFailedRows = new DataTable();
            DataUtil.AddColumn(dtFailedRows, "Code", typeof(string));
            DataUtil.AddColumn(dtFailedRows, "Status", typeof(string));
            DataUtil.AddColumn(dtFailedRows, "Message", typeof(string));

            int totalAdded = 0, totalUpdated = 0, totalUnchanged = 0, totalFailed = 0;

            foreach (DataRow r in dtMapped.Rows)
            {
                string status = r["RowStatus"]?.ToString();
                if (status == "ERROR")
                {
                    totalFailed++;
                    string ma = r.Table.Columns.Contains("MaHang") ? r["MaHang"]?.ToString() : "";
                    string msg = r["ValidationMsg"]?.ToString() ?? "Không thể import";

                    var logRow = dtLogTable.NewRow();
                    logRow["Code"] = ma;
                    logRow["Status"] = "Lỗi";
                    logRow["Message"] = msg;
                    dtLogTable.Rows.Add(logRow);

                    var failedRow = dtFailedRows.NewRow();
                    failedRow["Code"] = ma;
                    failedRow["Status"] = "Lỗi validation";
                    failedRow["Message"] = msg;
                    dtFailedRows.Rows.Add(failedRow);
                }
            }

            // Load initial failed logs
            gLog.Redraw = false;
            try
            {
                gLog.DataSource = dtFailedRows;
                gLog.SetFormatGrid();
                if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã hàng").Width(150);
                if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
            }
            finally
            {
                gLog.Redraw = true;
            }

            // Lets the window paint the failed rows before the database work blocks the thread.
            Application.DoEvents();

            try
            {
                if (totalValid > 0)
                {
                    var defaultDvtMap = GetDefaultDvtMap();
                    // Materialized once so each chunk is a Skip/Take over a list. For example,
                    // 1,200 valid rows give chunks at offsets 0, 500 and 1,000, sized 500, 500 and
                    // 200.
                    var validChunks = validRows.ToList();
                    int chunkSize = 500;
                    int processed = 0;

                    for (int offset = 0; offset < totalValid; offset += chunkSize)
                    {
                        var chunk = validChunks.Skip(offset).Take(chunkSize).ToList();

                        try
                        {
                            // The shared dtLogTable receives per-row outcomes from inside the
                            // chunk.
                            var chunkStat = BulkSaveBangGiaChunk(targetMaBG, chunk, defaultDvtMap, dtLogTable);
                            totalAdded += chunkStat.added;
                            totalUpdated += chunkStat.updated;
                            totalUnchanged += chunkStat.unchanged;
                        }
                        catch (Exception chunkEx)
                        {
                            log.Error("Import Bang Gia chunk error: {0}", chunkEx.Message);
                            // Every row of a failed chunk counts as failed, since its transaction
                            // was rolled back. Each row records the exception message in both the
                            // grid table and the log.
                            totalFailed += chunk.Count;
                            foreach (var vr in chunk)
                            {
                                string ma = vr.Table.Columns.Contains("MaHang") ? vr["MaHang"]?.ToString() : "";

                                var fRow = dtFailedRows.NewRow();
                                fRow["Code"] = ma;
                                fRow["Status"] = "Lỗi DB";
                                fRow["Message"] = chunkEx.Message;
                                dtFailedRows.Rows.Add(fRow);

                                var applyLog = dtLogTable.NewRow();
                                applyLog["Code"] = ma;
                                applyLog["Status"] = "Lỗi DB";
                                applyLog["Message"] = chunkEx.Message;
                                dtLogTable.Rows.Add(applyLog);
                            }

                            gLog.Redraw = false;
                            try
                            {
                                gLog.DataSource = dtFailedRows;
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

                        // processed counts only valid rows handled, while the denominator is all
                        // rows. With 1,200 valid rows out of 1,500, the label stops at 1,200 * 100
                        // / 1,500 = 80% until the bar is set to the total after the loop.
                        processed += chunk.Count;
                        pgrImport.Value = Math.Min(processed, totalRows);
                        lblProgressCount.Text = $"Tiến độ: {processed:N0}/{totalRows:N0} dòng ({(processed * 100 / (totalRows > 0 ? totalRows : 1))}%)";
                        lblProgressStatus.Text = $"Đang bulk import... ({processed:N0}/{totalRows:N0} dòng)";

                        Application.DoEvents();
                    }
                    // One sync request is queued after all chunks whenever at least one row was
                    // valid, including when some chunks failed.
                    SyncManager.Processor.AddSync(EntityTableType.BangGia);
                }

                pgrImport.Value = totalRows;
                lblProgressStatus.Text = "✔ Hoàn tất quá trình import bảng giá!";
                lblProgressStatus.ForeColor = Color.Green;
                lblProgressCount.Text = $"Tiến độ: {totalRows:N0}/{totalRows:N0} dòng (100%)";

                // Any validation or DB failure gives the orange partial summary. Msg.SaveOk is
                // shown in both cases.
                if (totalFailed == 0)
                {
                    lblResultSummary.Text = $"✔ Import thành công: Thêm mới {totalAdded:N0}, Cập nhật {totalUpdated:N0}, Không đổi {totalUnchanged:N0} dòng.";
                    lblResultSummary.ForeColor = Color.Green;
                }
                else
                {
                    lblResultSummary.Text = $"⚠\uFE0F Import hoàn tất: Thêm mới {totalAdded:N0}, Cập nhật {totalUpdated:N0}, Không đổi {totalUnchanged:N0}, Thất bại {totalFailed:N0} dòng.";
                    lblResultSummary.ForeColor = Color.FromArgb(180, 80, 0);
                }
                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                // Reached for errors outside the per-chunk handler; chunks already committed stay
                // in the database.
                log.Error("Import Bang Gia error: {0}", ex.Message);
                lblProgressStatus.Text = "❌ Xảy ra lỗi trong quá trình import!";
                lblProgressStatus.ForeColor = Color.Red;
                lblResultSummary.Text = "Lỗi: " + ex.Message;
                lblResultSummary.ForeColor = Color.Red;
                Msg.Warning("Xảy ra lỗi trong quá trình import: " + ex.Message, ex);
            }
            finally
            {
                // Final bind to make sure failed rows are rendered
                gLog.Redraw = false;
                try
                {
                    gLog.DataSource = dtFailedRows;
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
        /// Clamps processed to total and shows an integer percentage: 250 of 1,000 gives 25%, and a
        /// total of 0 gives 0%. DoEvents then lets the window repaint.
        /// </summary>
        private void UpdateImportProgress(int processed, int total)
        {
            if (processed > total) processed = total;
            pgrImport.Value = processed;
            int percent = total > 0 ? (int)((double)processed / total * 100) : 0;
            lblProgressCount.Text = $"Tiến độ: Đang xử lý {processed} / {total} dòng ({percent}%)";
            Application.DoEvents(); // Giúp giao diện mượt mà render UI live
        }

        private void btnExportLog_Click(object sender, EventArgs e)
        {
            // dtLogTable is null until an import has run in this form.
            if (dtLogTable == null || dtLogTable.Rows.Count == 0)
            {
                Msg.Warning("Chưa có log kết quả để xuất Excel.");
                return;
            }

            try
            {
                SaveFileDialog sfd = new SaveFileDialog
                {
                    Filter = "Excel Files (*.xlsx)|*.xlsx",
                    FileName = $"ImportBangGiaLog_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx"
                };
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    using (var package = new ExcelPackage(new FileInfo(sfd.FileName)))
                    {
                        var ws = package.Workbook.Worksheets.Add("ImportLog");
                        // Writes the log with column names as the first row, saves it, then opens
                        // the file with its associated program.
                        ws.Cells["A1"].LoadFromDataTable(dtLogTable, true);
                        package.Save();
                    }
                    System.Diagnostics.Process.Start(sfd.FileName);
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
                // The path returned by ExportUtils.CloneTemplate is opened with its associated
                // program. Any failure shows only a generic warning.
                string path = ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                Msg.Warning("Không mở được file Excel mẫu.");
            }
        }

        /// <summary>
        /// Joins up to maxSamples trimmed, non-empty values from the top of the column with " | ",
        /// skipping blanks. For example, values "", "A01", " B02 ", "C03", "D04" with a limit of 3
        /// give "A01 | B02 | C03". It returns "" for a null table, a blank name or an unknown
        /// column.
        /// </summary>
        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples)
        {
            if (dataTable == null || string.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
                return "";

            var samples = new List<string>();
            foreach (DataRow row in dataTable.Rows)
            {
                var val = row[columnName]?.ToString()?.Trim();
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
        /// Converts a one-based column number to letters in base 26 with no zero digit. For 28,
        /// index 27 gives 'B' and leaves 1; then index 0 gives 'A', so the result is "AB". 26 gives
        /// "Z", and zero or a negative number gives "".
        /// </summary>
        private string GetExcelColumnName(int index)
        {
            if (index <= 0) return "";
            string name = "";
            while (index > 0)
            {
                index--;
                name = (char)('A' + index % 26) + name;
                index /= 26;
            }
            return name;
        }
    }
}
