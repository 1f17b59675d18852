/*
 * Runs a four-step wizard that reads an Excel sheet and imports it as catalog data. Step 1 picks
 * an import type, which selects one of five template objects, and a workbook and sheet;
 * ReadDataTableFromSheet turns the sheet into an all-string DataTable. Step 2 pairs each sheet
 * column with a system column and a text transform, held in two dictionaries keyed by sheet column
 * name. Step 3 transforms a copy, asks the template for a preview table and flags rows lacking the
 * required code. Step 4 passes that table to the template's ImportRows, shows progress and builds
 * the result logs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using PrineVo.ImportExport;
using PrineVo.RJControls;
using ValvaTix;
using Sydara.PosDanhMuc;
using FontAwesome.Sharp;
using OfficeOpenXml;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Form Nhập dữ liệu từ Excel theo quy trình 4 bước (Stepper).
    /// </summary>
    [MenuForm("lblS503_NhapExcelStepper")]
    public class S02F_ImportExcelStepper : SydaraForm
    {
        #region field

        /// <summary>
        /// Class-wide NLog logger, written only from the two catch blocks that handle sheet-read
        /// and import exceptions, next to the warnings the user sees.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // Step State
        private int currentStep = 1;
        
        // Excel DataTable holder
        private DataTable currentExcelTable;

        // Step 2 Mapping Datasources
        private DataTable dtSchemaColumns;
        /// <summary>
        /// Maps each sheet column name to a system column name, with case ignored on the sheet
        /// name. An empty value means the column is skipped and is not counted as mapped. It is
        /// replaced whole by the template's BuildColumnMappings and edited one cell at a time from
        /// the grid.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Transform code for each sheet column: None, Trim, Upper or Lower. Every step 2 rebuild
        /// resets it to None for each current column, and ApplyTransforms reads it before the
        /// preview is built.
        /// </summary>
        private Dictionary<string, string> dicTransformsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Loại Import hiện tại
        public ImportType SelectedImportType { get; private set; } = ImportType.HangHoa;

        // Template đang được sử dụng dựa theo lựa chọn ở Step 1
        private ImportTableTemplate currentTemplate;
        /// <summary>
        /// One template instance per import type lives as long as the form. Settings pushed into
        /// them, such as MaBG or Gias, therefore stay in place if the user switches type and later
        /// switches back.
        /// </summary>
        private ImportHangHoaTemplate hangHoaTemplate = new ImportHangHoaTemplate();
        private ImportKhachHangTemplate khachHangTemplate = new ImportKhachHangTemplate();
        private ImportNhanVienTemplate nhanVienTemplate = new ImportNhanVienTemplate();
        private ImportNhaCungCapTemplate nhaCungCapTemplate = new ImportNhaCungCapTemplate();
        private ImportBangGiaTemplate bangGiaTemplate = new ImportBangGiaTemplate();

        // Step 3 Preview Table
        private DataTable dtPreviewTable;

        // Step 4 Table
        private DataTable dtLogTable;

        // State hỗ trợ dò dòng Header động
        private bool isUserEditedHeader = false;
        /// <summary>
        /// Set around every write the code makes to the header-row box. Without it, the box's
        /// TextChanged handler would mark the value as user-typed and start a nested reload.
        /// isUserEditedHeader records a real user entry, which ReadDataTableFromSheet then uses
        /// instead of scanning.
        /// </summary>
        private bool isInternalHeaderUpdating = false;

        #endregion

        #region init

        /// <summary>
        /// Defaults the wizard to the goods (HangHoa) import type.
        /// </summary>
        public S02F_ImportExcelStepper() : this(ImportType.HangHoa)
        {
        }

        /// <summary>
        /// The requested type is only stored here. The Load handler later brings the radio buttons
        /// and the template in line with it.
        /// </summary>
        public S02F_ImportExcelStepper(ImportType initialType)
        {
            InitializeComponent();
            SelectedImportType = initialType;
        }

        /// <summary>
        /// Runs once the controls exist. It syncs the radio buttons and template with
        /// SelectedImportType, gives the price-list combos their lookup handlers, configures the
        /// three grids, then shows step 1.
        /// </summary>
        private void S02F_ImportExcelStepper_Load(object sender, EventArgs e)
        {
            SetInitialImportType(SelectedImportType);
            SetupPriceLookups();
            SetupGrids();
            UpdateStepUI();
        }

        /// <summary>
        /// Setting Checked can raise ImportType_CheckedChanged, but no file is selected at load, so
        /// that handler only re-picks the template. The closing UpdateCurrentTemplate call covers
        /// the case where no Checked value changed, e.g. the default HangHoa, whose button the
        /// designer already checked.
        /// </summary>
        private void SetInitialImportType(ImportType type)
        {
            SelectedImportType = type;
            radHangHoa.Checked = type == ImportType.HangHoa;
            radKhachHang.Checked = type == ImportType.KhachHang;
            radNhaCungCap.Checked = type == ImportType.NhaCungCap;
            radNhanVien.Checked = type == ImportType.NhanVien;
            radBangGia.Checked = type == ImportType.BangGia;
            UpdateCurrentTemplate();
        }

        /// <summary>
        /// Takes both SelectedImportType and currentTemplate from whichever radio button is
        /// checked, tested in a fixed order. The final else makes price list the fallback, so it
        /// also applies if no button is checked. The target price-list combo is visible only for
        /// the price-list type.
        /// </summary>
        private void UpdateCurrentTemplate()
        {
            if (radHangHoa.Checked)
            {
                SelectedImportType = ImportType.HangHoa;
                currentTemplate = hangHoaTemplate;
            }
            else if (radKhachHang.Checked)
            {
                SelectedImportType = ImportType.KhachHang;
                currentTemplate = khachHangTemplate;
            }
            else if (radNhaCungCap.Checked)
            {
                SelectedImportType = ImportType.NhaCungCap;
                currentTemplate = nhaCungCapTemplate;
            }
            else if (radNhanVien.Checked)
            {
                SelectedImportType = ImportType.NhanVien;
                currentTemplate = nhanVienTemplate;
            }
            else
            {
                SelectedImportType = ImportType.BangGia;
                currentTemplate = bangGiaTemplate;
            }

            cboBangGiaTarget.Visible = (SelectedImportType == ImportType.BangGia);
        }

        /// <summary>
        /// Each combo gets a lookup handler type that decides which price lists it offers.
        /// cboBangGiaTarget chooses the target list for price-list imports. The other three feed
        /// the per-type price-list map that btnImport_Click builds for goods imports.
        /// </summary>
        private void SetupPriceLookups()
        {
            // Lọc bảng giá theo dùng trong danh mục hàng hóa: Bán Lẻ, Bán Sỉ, Nhập Hàng
            cboBGSi.LookupKey = typeof(Lookup.Handlers.LookupBangGiaSi);
            cboBGLe.LookupKey = typeof(Lookup.Handlers.LookupBangGiaLe);
            cboBGMua.LookupKey = typeof(Lookup.Handlers.LookupBangGiaMua);
            cboBangGiaTarget.LookupKey = typeof(Lookup.Handlers.LookupBangGiaImport);
        }

        /// <summary>
        /// gColumns is the only editable grid, and its AfterEdit handler keeps the two mapping
        /// dictionaries in step with the user's edits. The preview and log grids are read-only.
        /// </summary>
        private void SetupGrids()
        {
            // Bước 2 Grid Mapping setup
            gColumns.AllowEditing = true;
            gColumns.ExtendLastCol = true;
            gColumns.AfterEdit += GColumns_AfterEdit;

            // Bước 3 & 4 Grids
            gPreview.AllowEditing = false;
            gPreview.ExtendLastCol = false;

            gLog.AllowEditing = false;
            gLog.ExtendLastCol = true;
        }

        #endregion

        #region events

        /// <summary>
        /// Re-reads the current file under the newly selected template so the detected counts stay
        /// current. The step 2 mapping itself is rebuilt later, when Next is pressed.
        /// </summary>
        private void ImportType_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCurrentTemplate();

            // Nếu đã chọn file thì load lại với cấu hình template mới
            if (!string.IsNullOrEmpty(fileUpload.SelectedFile) && File.Exists(fileUpload.SelectedFile))
            {
                LoadExcelData();
            }
        }

        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            LoadExcelSheets();
        }

        /// <summary>
        /// Runs when a new file is chosen. It clears the header-row box under the internal guard,
        /// so the next read scans for the header. It then lists the workbook's sheets, selects the
        /// first one and reads it. Any failure here ends in a warning message.
        /// </summary>
        private void LoadExcelSheets()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile)) return;

            try
            {
                // Reset flag khi đổi file mới
                isUserEditedHeader = false;
                isInternalHeaderUpdating = true;
                txtDocTuViTri.Text = "";
                isInternalHeaderUpdating = false;

                FileInfo fileInfo = new FileInfo(fileUpload.SelectedFile);
                // Shows the size in kilobytes with one decimal; e.g. 2048 bytes gives 2.0 KB, with
                // the decimal separator taken from the current culture.
                lblFileInfo.Text = $"Kích thước file: {fileInfo.Length / 1024.0:N1} KB";

                // The reader is disposed as soon as the sheet list is taken; LoadExcelData opens
                // the file again by itself.
                using (XlsxReader reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    cboSheet.DataSource = reader.GetTableSheet();
                }

                if (cboSheet.HasData)
                {
                    cboSheet.SelectFirstItem();
                }

                // Tự động scan header và load dữ liệu
                LoadExcelData();
            }
            catch (Exception ex)
            {
                Msg.Warning("Không đọc được file Excel.", ex);
            }
        }

        /// <summary>
        /// A new sheet drops any typed header row, so the next read scans for the header again. The
        /// reload happens only in steps 1 and 2; in step 2 it also rebuilds the mapping grid, which
        /// resets transforms. In steps 3 and 4 the change is ignored, so the preview and the import
        /// keep the table they were built from.
        /// </summary>
        private void cboSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reset flag khi user chọn Sheet mới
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
        /// Ignores writes made by the code itself. A real edit locks the header row to the typed
        /// value, then reloads the sheet and, in step 2, rebuilds the mapping, the same as a sheet
        /// change.
        /// </summary>
        private void txtDocTuViTri_TextChanged(object sender, EventArgs e)
        {
            if (isInternalHeaderUpdating) return;
            isUserEditedHeader = true; // User chủ động nhập số -> Lock lại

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
        /// The checkbox decides whether the header row becomes the column names or the first data
        /// row, so the sheet is re-read the same way as for the other header controls.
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
        /// Rebuilds currentExcelTable from the selected sheet and refreshes the detected row and
        /// column counts. It returns without a message, keeping the previous table, when no
        /// existing file or no sheet is selected.
        /// </summary>
        private void LoadExcelData()
        {
            if (string.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile) || cboSheet.IsEmpty)
                return;

            try
            {
                // The combo index counts from zero, while the reader numbers sheets from one:
                // index 0 reads sheet 1.
                int selectedSheetNo = cboSheet.SelectedIndex + 1;
                using (XlsxReader reader = new XlsxReader(fileUpload.SelectedFile))
                {
                    XlsxSheetReader sheetReader = reader.SheetReader(selectedSheetNo);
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
                // On failure the log gets an entry and currentExcelTable becomes an empty table,
                // so no earlier file or sheet is mapped or imported.
                log.Error("LoadExcelData error: {0}", ex.Message);
                currentExcelTable = new DataTable();
            }
        }

        /// <summary>
        /// Helper đọc dữ liệu Excel thành DataTable, quét tìm vị trí tiêu đề thông minh
        /// </summary>
        private DataTable ReadDataTableFromSheet(XlsxSheetReader sheet)
        {
            // Builds a DataTable with string columns in three passes: pick the header row, name
            // the columns, then copy each non-blank row from below the header to the last used
            // row. A missing sheet, or one with no used range, yields an empty table.
            ExcelWorksheet ws = sheet?.Worksheet;
            if (ws == null || ws.Dimension == null) return new DataTable();

            // The used range bounds every loop, so empty leading columns produce no DataTable
            // columns. E.g. with a range starting at column C, sheet column 3 becomes DataTable
            // column 0.
            int colStart = ws.Dimension.Start.Column;
            int rowStart = ws.Dimension.Start.Row;
            int colEnd = ws.Dimension.End.Column;
            int rowEnd = ws.Dimension.End.Row;

            // 1. Tìm vị trí dòng tiêu đề phù hợp
            int autoHeaderPos = 1;
            
            // Đọc từ TextBox (nếu user có nhập số)
            int userHeaderPos = Fields.ToInt(txtDocTuViTri.Text, 0);

            // A typed row is used only when the user typed it and it lies between 1 and the last
            // used row. E.g. typing 50 on a sheet ending at row 30 falls through to scanning.
            if (isUserEditedHeader && userHeaderPos >= 1 && userHeaderPos <= ws.Dimension.End.Row)
            {
                // User chủ động nhập số và dòng đó hợp lệ -> Giữ nguyên
                autoHeaderPos = userHeaderPos;
            }
            else
            {
                // Tự động quét header thông minh từ XlsxReader
                var beginCell = sheet.BeginCell();
                // If the reader's scan finds a start cell, its row becomes the header row and is
                // written back to the box under the guard. Otherwise a typed number of at least 1
                // is kept; failing that, row 1 is used and shown.
                if (beginCell != null && beginCell.Row > 0)
                {
                    autoHeaderPos = beginCell.Row;

                    // Update TextBox hiển thị trực tiếp
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = autoHeaderPos.ToString();
                    isInternalHeaderUpdating = false;
                }
                else if (userHeaderPos >= 1)
                {
                    autoHeaderPos = userHeaderPos; // Ưu tiên User nhập nếu không scan được
                }
                else
                {
                    autoHeaderPos = 1; // Mặc định dòng 1
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = "1";
                    isInternalHeaderUpdating = false;
                }
            }

            // 2. Đọc Header Columns
            bool hasHeader = chkHeader.Checked;
            DataTable dt = new DataTable();
            var excelColToDataColumnMap = new Dictionary<int, string>(); // Map index cột excel -> tên cột data

            if (hasHeader)
            {
                for (int col = colStart; col <= colEnd; col++)
                {
                    // A blank header cell gets a name built from the sheet column number; e.g. an
                    // empty header in column 3 becomes "Cột 3".
                    string colName = ws.Cells[autoHeaderPos, col].Text?.Trim();
                    if (string.IsNullOrEmpty(colName))
                    {
                        colName = $"Cột {col}";
                    }

                    // Đảm bảo không trùng tên cột trong DataTable
                    string finalColName = colName;
                    // Repeated names get numeric suffixes until each is unique: three headers
                    // named Ma become Ma, Ma_1 and Ma_2.
                    int suffix = 1;
                    while (dt.Columns.Contains(finalColName))
                    {
                        finalColName = $"{colName}_{suffix++}";
                    }

                    dt.Columns.Add(finalColName);
                    // Keyed by offset from the first used column, so the data loop can find the
                    // DataTable column for each cell.
                    excelColToDataColumnMap[col - colStart] = finalColName;
                }
            }
            else
            {
                // Không có dòng tiêu đề -> Đặt tên mặc định
                for (int col = colStart; col <= colEnd; col++)
                {
                    // With no header row, names come only from the sheet column number, which
                    // differs for every column.
                    string colName = $"Cột {col}";
                    dt.Columns.Add(colName);
                    excelColToDataColumnMap[col - colStart] = colName;
                }
            }

            // 3. Đổ Dữ Liệu Các Dòng
            int dataStartRow = hasHeader ? autoHeaderPos + 1 : autoHeaderPos;

            // With a header at row 4, data starts at row 5; without a header, row 4 itself is the
            // first data row. Cells are read through their displayed Text, so numbers and dates
            // arrive formatted as the sheet shows them.
            for (int row = dataStartRow; row <= rowEnd; row++)
            {
                DataRow dr = dt.NewRow();
                bool isEmptyRow = true;

                for (int col = colStart; col <= colEnd; col++)
                {
                    string val = ws.Cells[row, col].Text;
                    if (!string.IsNullOrEmpty(val))
                    {
                        int idxInDataTable = col - colStart;
                        if (excelColToDataColumnMap.TryGetValue(idxInDataTable, out string colNameInDataTable))
                        {
                            dr[colNameInDataTable] = val;
                            isEmptyRow = false;
                        }
                    }
                }

                // Rows whose cells all have empty text are dropped, so blank lines neither count
                // as detected rows nor reach the import.
                if (!isEmptyRow)
                {
                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }

        /// <summary>
        /// Redraws the wizard from currentStep alone. Each step label is bold blue when current,
        /// green once passed and gray when ahead; step 4 is never green. Only the current panel is
        /// visible. Back works only in steps 2 and 3, Next shows only in steps 1 and 2, Import only
        /// in step 3, and Cancel reads Đóng after the import.
        /// </summary>
        private void UpdateStepUI()
        {
            // 1. Cập nhật màu sắc / Font Bold của Header Step
            lblStep1.Font = new Font("Segoe UI", 9.75F, currentStep == 1 ? FontStyle.Bold : FontStyle.Regular);
            lblStep1.ForeColor = currentStep == 1 ? Color.FromArgb(26, 92, 246) : (currentStep > 1 ? Color.Green : Color.Gray);

            lblStep2.Font = new Font("Segoe UI", 9.75F, currentStep == 2 ? FontStyle.Bold : FontStyle.Regular);
            lblStep2.ForeColor = currentStep == 2 ? Color.FromArgb(26, 92, 246) : (currentStep > 2 ? Color.Green : Color.Gray);

            lblStep3.Font = new Font("Segoe UI", 9.75F, currentStep == 3 ? FontStyle.Bold : FontStyle.Regular);
            lblStep3.ForeColor = currentStep == 3 ? Color.FromArgb(26, 92, 246) : (currentStep > 3 ? Color.Green : Color.Gray);

            lblStep4.Font = new Font("Segoe UI", 9.75F, currentStep == 4 ? FontStyle.Bold : FontStyle.Regular);
            lblStep4.ForeColor = currentStep == 4 ? Color.FromArgb(26, 92, 246) : Color.Gray;

            // 2. Ẩn Hiện Container Panels
            pnlStep1.Visible = currentStep == 1;
            pnlStep2.Visible = currentStep == 2;
            pnlStep3.Visible = currentStep == 3;
            pnlStep4.Visible = currentStep == 4;

            // 3. Trạng thái Nút Bấm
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
        /// Moves forward one step after checks. Leaving step 1 needs a file, a sheet and, for
        /// price-list imports, a target list, and the sheet must yield rows. Leaving step 2 needs
        /// the required code column to be mapped, after which the preview is built.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            if (currentStep == 1)
            {
                // Kiểm tra Step 1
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
                if (SelectedImportType == ImportType.BangGia && cboBangGiaTarget.IsEmpty)
                {
                    Msg.Warning("Vui lòng chọn Bảng Giá cần nhập dữ liệu.");
                    return;
                }

                // Đảm bảo dữ liệu đã được scan xong (Dòng tiêu đề, số cột, số dòng)
                if (currentExcelTable == null || currentExcelTable.Columns.Count == 0)
                {
                    // Covers a table that was never read or that has no columns. If the load
                    // fails, LoadExcelData leaves an empty table, so the row check below still
                    // stops here.
                    LoadExcelData();
                }

                if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
                {
                    Msg.Warning("File Excel không có dữ liệu.");
                    return;
                }

                // Qua Step 2 Mapping
                PrepareStep2Mapping();
                // The mapping grid is rebuilt on every move out of step 1, so going back to step 1
                // and forward again discards manual mappings and transforms.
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
            // Only steps 2 and 3 can go back. Going back only changes the visible panel, so step 2
            // keeps its edited mappings when reached from step 3.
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

        // Helper hiển thị tên cột tiếng Việt chuẩn kèm cột bắt buộc mã
        private string GetColumnDisplayName(string colName, bool isReq)
        {
            // Adds a Vietnamese label to known column codes and marks the required one. E.g. a
            // required MaHang becomes "MaHang (Mã hàng) (* Cột bắt buộc)"; codes not listed pass
            // through unchanged.
            string name = colName;
            if (CoreCols.Is(colName, "GiaBan")) name = "GiaBan (Giá bán / Sỉ)";
            else if (CoreCols.Is(colName, "GiaLe")) name = "GiaLe (Giá bán lẻ)";
            else if (CoreCols.Is(colName, "GiaMua")) name = "GiaMua (Giá mua)";
            else if (CoreCols.Is(colName, "MaHang")) name = "MaHang (Mã hàng)";
            else if (CoreCols.Is(colName, "TenHang_V")) name = "TenHang_V (Tên hàng)";
            else if (CoreCols.Is(colName, "DVT")) name = "DVT (Đơn vị tính)";
            else if (CoreCols.Is(colName, "NhomHang")) name = "NhomHang (Nhóm hàng)";
            else if (CoreCols.Is(colName, "MaKhachHang")) name = "MaKhachHang (Mã khách hàng)";
            else if (CoreCols.Is(colName, "TenKhachHang")) name = "TenKhachHang (Tên khách hàng)";

            return isReq ? name + " (* Cột bắt buộc)" : name;
        }

        /// <summary>
        /// Bước 2: Tạo trước bảng schema cột Excel & Cột hệ thống và cấu hình Grid Mapping
        /// </summary>
        private void PrepareStep2Mapping()
        {
            // 1. Chuẩn bị Schema cột hệ thống (dtSchemaColumns)
            DataTable dtSchema = currentTemplate.LoadEmpty();
            // dtSchemaColumns is the dropdown source for DbColumn: first a skip entry with an
            // empty code, then one row per column of the template's empty table. Picking the skip
            // entry stores an empty string, which the stats and the validation treat as unmapped.
            dtSchemaColumns = new DataTable();
            dtSchemaColumns.AddColumn("Code");
            dtSchemaColumns.AddColumn("Name");

            // Option Bỏ qua
            DataRow drBoQua = dtSchemaColumns.NewRow();
            drBoQua["Code"] = "";
            drBoQua["Name"] = "-- Bỏ qua (Không import) --";
            dtSchemaColumns.Rows.Add(drBoQua);

            // Thêm các cột hệ thống
            string reqCol = currentTemplate.RequiredCodeColumn;
            foreach (DataColumn col in dtSchema.Columns)
            {
                DataRow drSys = dtSchemaColumns.NewRow();
                drSys["Code"] = col.ColumnName;
                bool isReq = string.Equals(col.ColumnName, reqCol, StringComparison.OrdinalIgnoreCase);
                drSys["Name"] = GetColumnDisplayName(col.ColumnName, isReq);
                dtSchemaColumns.Rows.Add(drSys);
            }
            dtSchemaColumns.AcceptChanges();

            // 2. Tự động Map sẵn
            dicColumnsMap = currentTemplate.BuildColumnMappings(currentExcelTable);
            // Transforms are cleared here and then set to None for each sheet column in the loop
            // below, so the dictionary holds exactly one entry per current column.
            dicTransformsMap.Clear();

            // Ẩn/Hiện Group bảng giá
            pnlPriceListMapping.Visible = currentTemplate.SupportPriceListMapping;

            // 3. Chuẩn bị DataTable cho Grid Mapping Columns (dòng Excel)
            DataTable dtGridMapping = new DataTable();
            dtGridMapping.AddColumn("ExcelColumn");
            dtGridMapping.AddColumn("SheetColumn");
            dtGridMapping.AddColumn("DbColumn");
            dtGridMapping.AddColumn("Transform");
            dtGridMapping.AddColumn("SampleData");

            // Adds one grid row per sheet column. Each row holds the column letter from its
            // position, the sheet column name used as key, up to three sample values, the
            // pre-mapped system column or an empty string, and Transform None.
            for (int i = 0; i < currentExcelTable.Columns.Count; i++)
            {
                DataColumn excelCol = currentExcelTable.Columns[i];
                DataRow dr = dtGridMapping.NewRow();

                dr["ExcelColumn"] = GetExcelColumnName(i + 1);
                dr["SheetColumn"] = excelCol.ColumnName;
                dr["SampleData"] = GetSampleData(currentExcelTable, excelCol.ColumnName);

                // Gán sẵn giá trị map
                if (dicColumnsMap.TryGetValue(excelCol.ColumnName, out string mappedDb))
                {
                    dr["DbColumn"] = mappedDb;
                }
                else
                {
                    dr["DbColumn"] = "";
                }

                dr["Transform"] = "None";
                dtGridMapping.Rows.Add(dr);

                dicTransformsMap[excelCol.ColumnName] = "None";
            }

            dtGridMapping.AcceptChanges();

            // 4. Gán DataSource cho Grid gColumns
            gColumns.Redraw = false;
            // Redraw is off while the source and dropdowns are set, and the finally block turns it
            // back on even if setup throws.
            try
            {
                gColumns.DataSource = dtGridMapping;

                // 5. Đăng ký ComboGrid cho cột DbColumn (dropdown chọn cột hệ thống)
                gColumns.RegisterComboGrid("DbColumn", cbo =>
                {
                    // The fetch delegate returns the field itself, so the dropdown shows whatever
                    // dtSchemaColumns holds when it is fetched.
                    cbo.WithFetchTable(() => dtSchemaColumns);
                },
                null, null);

                // 6. Đăng ký Combobox cho cột Transform (Xử lý chuỗi)
                gColumns.RegisterComboGrid("Transform", cbo =>
                {
                    // These codes must match the strings ApplyTransforms compares against: None,
                    // Trim, Upper and Lower.
                    DataTable dtTrans = new DataTable();
                    dtTrans.AddColumn("Code");
                    dtTrans.AddColumn("Name");
                    dtTrans.Rows.Add("None", "Không biến đổi");
                    dtTrans.Rows.Add("Trim", "Xóa khoảng trắng thừa (Trim)");
                    dtTrans.Rows.Add("Upper", "CHỮ HOA (UPPER)");
                    dtTrans.Rows.Add("Lower", "chữ thường (lower)");

                    cbo.WithFetchTable(() => dtTrans);
                },
                null, null);

                // 7. Trang trí & Cấu hình cột hiển thị Grid
                if (gColumns.Cols.Contains("ExcelColumn")) gColumns.Column("ExcelColumn").Caption("Cột").Width(50);
                if (gColumns.Cols.Contains("SheetColumn")) gColumns.Column("SheetColumn").Caption("Tên cột trong Excel").Width(180);
                if (gColumns.Cols.Contains("SampleData")) gColumns.Column("SampleData").Caption("Dữ liệu mẫu (3 dòng đầu)").Width(250);
                if (gColumns.Cols.Contains("DbColumn")) gColumns.Column("DbColumn").Caption("Gắn vào trường hệ thống").Width(220);
                if (gColumns.Cols.Contains("Transform")) gColumns.Column("Transform").Caption("Xử lý chuỗi").Width(150);
            }
            finally
            {
                gColumns.Redraw = true;
            }

            UpdateMappingStats();
        }

        private void GColumns_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Edits in fixed header rows are ignored. For data rows the sheet column name is the
            // key into both dictionaries, and a row without one is skipped.
            if (e.Row < gColumns.Rows.Fixed) return;

            string cName = gColumns.Cols[e.Col].Name;
            string sheetCol = CoreCols.GetString("SheetColumn", gColumns, e.Row);

            if (string.IsNullOrEmpty(sheetCol)) return;

            if (CoreCols.Is(cName, "DbColumn"))
            {
                string dbCol = CoreCols.GetString("DbColumn", gColumns, e.Row);
                // A cleared cell is stored as an empty string, meaning unmapped; a cleared
                // transform falls back to None.
                dicColumnsMap[sheetCol] = dbCol ?? "";
            }
            else if (CoreCols.Is(cName, "Transform"))
            {
                string trans = CoreCols.GetString("Transform", gColumns, e.Row);
                dicTransformsMap[sheetCol] = trans ?? "None";
            }

            UpdateMappingStats();
        }

        private void UpdateMappingStats()
        {
            // Counts and the required check come from the dicColumnsMap values. E.g. 8 sheet
            // columns with 5 non-blank values show 5/8 mapped and 3 unmapped. The required check
            // passes if any value equals the template's code column, ignoring case.
            if (currentExcelTable == null) return;

            int totalRows = currentExcelTable.Rows.Count;
            int totalCols = currentExcelTable.Columns.Count;
            int mappedCount = dicColumnsMap.Values.Count(v => !string.IsNullOrWhiteSpace(v));
            int unmappedCount = totalCols - mappedCount;

            // Kiểm tra cột bắt buộc đã map chưa
            string reqCol = currentTemplate.RequiredCodeColumn;
            bool hasReqMap = dicColumnsMap.Values.Any(v => string.Equals(v, reqCol, StringComparison.OrdinalIgnoreCase));

            // Hiển thị label
            lblTotalRowsStat.Text = $"Tổng số dòng: {totalRows:N0}";
            lblMappedColsStat.Text = $"Đã map: {mappedCount}/{totalCols}";
            lblUnmappedColsStat.Text = $"Chưa map: {unmappedCount}";

            if (hasReqMap)
            {
                lblRequiredStat.Text = $"Cột bắt buộc [{reqCol}]: ✔ Khớp";
                lblRequiredStat.ForeColor = Color.Green;
                lblMappingAlert.Visible = false;
            }
            else
            {
                lblRequiredStat.Text = $"Cột bắt buộc [{reqCol}]: ❌ Chưa map!";
                lblRequiredStat.ForeColor = Color.Red;
                lblMappingAlert.Text = $"⚠️ Cảnh báo: Bạn chưa map cột bắt buộc [{currentTemplate.RequiredCodeDisplayName}]. Vui lòng chọn cột tương ứng.";
                lblMappingAlert.Visible = true;
            }

            // Do layout
            lblTotalRowsStat.Left = chkHeader.Right + 20;
            lblMappedColsStat.Left = lblTotalRowsStat.Right + 15;
            lblUnmappedColsStat.Left = lblMappedColsStat.Right + 15;
            lblRequiredStat.Left = lblUnmappedColsStat.Right + 15;
        }

        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            // Replaces the whole map with the template's automatic suggestion. Only grid rows
            // whose sheet column appears in the new map are rewritten, and transforms are left as
            // they are.
            dicColumnsMap = currentTemplate.BuildColumnMappings(currentExcelTable);
            
            // Update datatable in grid
            var dtGrid = gColumns.DataSource as DataTable;
            if (dtGrid != null)
            {
                foreach (DataRow dr in dtGrid.Rows)
                {
                    string sheetCol = CoreCols.GetString("SheetColumn", dr);
                    if (dicColumnsMap.TryGetValue(sheetCol, out string mapped))
                    {
                        dr["DbColumn"] = mapped;
                    }
                }
                dtGrid.AcceptChanges();
                gColumns.Refresh();
            }

            UpdateMappingStats();
        }

        private void btnResetMap_Click(object sender, EventArgs e)
        {
            // Clears every mapping in both the dictionary and the grid but leaves transforms
            // alone; the required-column warning then shows again.
            dicColumnsMap.Clear();

            var dtGrid = gColumns.DataSource as DataTable;
            if (dtGrid != null)
            {
                foreach (DataRow dr in dtGrid.Rows)
                {
                    dr["DbColumn"] = "";
                }
                dtGrid.AcceptChanges();
                gColumns.Refresh();
            }

            UpdateMappingStats();
        }

        private bool ValidateMappingStep()
        {
            // Guards the move out of step 2. For a price-list import it also copies the chosen
            // target list into the template's MaBG, so the template holds it when the preview and
            // the import run.
            string reqCol = currentTemplate.RequiredCodeColumn;
            bool hasReqMap = dicColumnsMap.Values.Any(v => string.Equals(v, reqCol, StringComparison.OrdinalIgnoreCase));

            if (!hasReqMap)
            {
                Msg.Warning($"Bạn chưa map cột bắt buộc [{currentTemplate.RequiredCodeDisplayName}] ({reqCol}). Vui lòng chọn cột đối chiếu trước khi tiếp tục.");
                return false;
            }

            // Nếu là bảng giá, lưu Target Code
            if (SelectedImportType == ImportType.BangGia)
            {
                if (currentTemplate is ImportBangGiaTemplate bgTemplate)
                {
                    bgTemplate.MaBG = cboBangGiaTarget.SelectedValue;
                }
            }

            return true;
        }

        private void PrepareStep3Preview()
        {
            // Generate DataTable preview dựa trên Template class chuẩn
            dtPreviewTable = currentTemplate.CreatePreviewTable(ApplyTransforms(currentExcelTable), dicColumnsMap);

            // Ensure RowStatus value exists
            if (!dtPreviewTable.Columns.Contains("RowStatus"))
            {
                // The status columns are added only if the template's preview table lacks them, so
                // every row can be flagged below.
                dtPreviewTable.AddColumn("RowStatus", typeof(string));
            }
            if (!dtPreviewTable.Columns.Contains("ValidationMsg"))
            {
                dtPreviewTable.AddColumn("ValidationMsg", typeof(string));
            }

            // Tính toán thống kê hiển thị
            string reqCol = currentTemplate.RequiredCodeColumn;
            // A row is ERROR when the table has no required code column or the row's trimmed code
            // is empty, otherwise OK. E.g. codes A01, blank and A03 give 2 valid and 1 invalid.
            // These RowStatus values drive the filter radios and the import log.
            int validCount = 0;
            int invalidCount = 0;

            foreach (DataRow dr in dtPreviewTable.Rows)
            {
                string codeVal = dr.Table.Columns.Contains(reqCol) ? dr[reqCol]?.ToString()?.Trim() : "";
                if (string.IsNullOrEmpty(codeVal))
                {
                    dr["RowStatus"] = "ERROR";
                    dr["ValidationMsg"] = "Thiếu mã (" + currentTemplate.RequiredCodeDisplayName + ")";
                    invalidCount++;
                }
                else
                {
                    dr["RowStatus"] = "OK";
                    dr["ValidationMsg"] = "Hợp lệ";
                    validCount++;
                }
            }

            gPreview.Redraw = false;
            try
            {
                gPreview.DataSource = dtPreviewTable;

                // Format hiển thị bảng xem trước chuẩn
                string gridName = currentTemplate?.GridName;
                if (!string.IsNullOrEmpty(gridName))
                {
                    gPreview.SetFormatGrid(gridName, 0);
                }
                else
                {
                    gPreview.SetFormatGrid("", 0);
                }

                // Luôn hiển thị cột Trạng thái (ValidationMsg) để user biết dòng nào có lỗi
                if (gPreview.Cols.Contains("ValidationMsg"))
                {
                    // The status column gets a caption and is moved to column index 1, so row
                    // errors stay in view next to the first column.
                    gPreview.Cols["ValidationMsg"].Caption = "Trạng thái";
                    gPreview.Cols["ValidationMsg"].Visible = true;
                    if (gPreview.Cols.Count > 1)
                    {
                        gPreview.Cols["ValidationMsg"].Move(1);
                    }
                }

                // Đảm bảo mọi cột đã được map dữ liệu ở Bước 2 đều hiển thị ra Bước 3
                if (dicColumnsMap != null)
                {
                    // After formatting, every column mapped in step 2 that exists in the preview
                    // is made visible.
                    foreach (string dbColName in dicColumnsMap.Values)
                    {
                        if (!string.IsNullOrWhiteSpace(dbColName) && gPreview.Cols.Contains(dbColName))
                        {
                            gPreview.Cols[dbColName].Visible = true;
                        }
                    }
                }
            }
            finally
            {
                gPreview.Redraw = true;
            }

            // Update RadioButton Filter Texts
            radFilterAll.Text = $"Tất cả dòng ({dtPreviewTable.Rows.Count:N0})";
            radFilterValid.Text = $"Dòng hợp lệ ({validCount:N0})";
            radFilterInvalid.Text = $"Dòng có lỗi ({invalidCount:N0})";
            lblPreviewSummary.Text = $"Sẵn sàng import: {validCount:N0} hợp lệ / {invalidCount:N0} có lỗi";
        }

        private DataTable ApplyTransforms(DataTable source)
        {
            // Works on a copy, so currentExcelTable keeps the raw values. Each move from step 2 to
            // step 3 applies transforms to the original text again.
            DataTable dt = source.Copy();
            foreach (var kv in dicTransformsMap)
            {
                if (!dt.Columns.Contains(kv.Key)) continue;
                foreach (DataRow dr in dt.Rows)
                {
                    // Null cells are skipped, and any code other than Trim, Upper or Lower, None
                    // included, leaves the value unchanged. Upper and Lower use the current
                    // culture; e.g. " ab " with Upper gives " AB " with its spaces kept.
                    if (dr[kv.Key] == DBNull.Value) continue;
                    string v = dr[kv.Key].ToString();
                    if (kv.Value == "Trim") dr[kv.Key] = v.Trim();
                    else if (kv.Value == "Upper") dr[kv.Key] = v.ToUpper();
                    else if (kv.Value == "Lower") dr[kv.Key] = v.ToLower();
                }
            }
            return dt;
        }

        private void FilterPreview_CheckedChanged(object sender, EventArgs e)
        {
            // Filters only the table's DefaultView; the counts and the import still see every row.
            // The filter "1=1" matches all rows.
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

        private void btnImport_Click(object sender, EventArgs e)
        {
            // Stops an import with no rows. For goods imports, the three price-list combos are
            // then turned into a map from list code to price type, stored on the template before
            // the import starts.
            if (dtPreviewTable == null || dtPreviewTable.Rows.Count == 0)
            {
                Msg.Warning("Không có dữ liệu để import.");
                return;
            }

            // Nếu là Hàng Hóa, ghi nhận cấu hình Bảng giá từ UI IntelliBox vào Template
            if (currentTemplate is ImportHangHoaTemplate hhTemplate)
            {
                // The keys are the selected list codes, so one list chosen in two combos keeps
                // only the later type. E.g. the same list in Sỉ and Mua ends up as NhapHang.
                Dictionary<string, LoaiBangGia> bgTypesMap = new Dictionary<string, LoaiBangGia>();
                if (!cboBGSi.IsEmpty) bgTypesMap[cboBGSi.SelectedValue] = LoaiBangGia.BanSi;
                if (!cboBGLe.IsEmpty) bgTypesMap[cboBGLe.SelectedValue] = LoaiBangGia.BanLe;
                if (!cboBGMua.IsEmpty) bgTypesMap[cboBGMua.SelectedValue] = LoaiBangGia.NhapHang;

                hhTemplate.Gias = bgTypesMap;
            }

            // Chuyển qua Step 4 Import
            currentStep = 4;
            // The wizard switches to step 4 before the import runs, so progress updates draw on
            // the step 4 panel.
            UpdateStepUI();

            ExecuteBatchImport();
        }

        private void ExecuteBatchImport()
        {
            // Runs the whole preview table through currentTemplate.ImportRows, then sorts each row
            // by its RowStatus: ERROR counts as a failure, any other value as a success.
            int totalRows = dtPreviewTable.Rows.Count;
            pgrImport.Minimum = 0;
            pgrImport.Maximum = totalRows;
            pgrImport.Value = 0;
            
            lblProgressStatus.Text = "Đang thực hiện import dữ liệu vào SQL Server...";
            lblProgressStatus.ForeColor = Color.FromArgb(26, 92, 246);

            // Tạo log table
            dtLogTable = new DataTable();
            // dtLogTable keeps one entry per row for the Excel export; dtDisplayLog below receives
            // only failures and feeds gLog.
            dtLogTable.AddColumn("STT", typeof(int));
            dtLogTable.AddColumn("Code", typeof(string));
            dtLogTable.AddColumn("Status", typeof(string));
            dtLogTable.AddColumn("Message", typeof(string));

            // Log hiển thị chỉ lưu các dòng lỗi
            DataTable dtDisplayLog = new DataTable();
            dtDisplayLog.AddColumn("STT", typeof(int));
            dtDisplayLog.AddColumn("Code", typeof(string));
            dtDisplayLog.AddColumn("Status", typeof(string));
            dtDisplayLog.AddColumn("Message", typeof(string));

            string codeColName = currentTemplate.RequiredCodeColumn;
            int successCount = 0;
            int failCount = 0;

            try
            {
                // Xử lý import theo batch
                currentTemplate.ImportRows(dtPreviewTable, processedCount =>
                {
                    // Update UI Progress mỗi batch (trong chính thread UI)
                    if (this.InvokeRequired)
                    {
                        // If the progress callback arrives off the UI thread, Invoke runs the
                        // update on the UI thread; otherwise it runs directly.
                        this.Invoke(new MethodInvoker(delegate {
                            UpdateImportProgress(processedCount, totalRows);
                        }));
                    }
                    else
                    {
                        UpdateImportProgress(processedCount, totalRows);
                    }
                });

                // Sau khi import xong, trích xuất kết quả log từ dtPreviewTable
                foreach (DataRow dr in dtPreviewTable.Rows)
                {
                    // Vẫn thêm vào log table đầy đủ để xuất file Excel của user có đủ thông tin
                    DataRow drFull = dtLogTable.NewRow();
                    // STT numbers run separately in each table. E.g. rows OK, ERROR, ERROR are
                    // numbered 1, 2, 3 in the full log and 1, 2 in the display log.
                    drFull["STT"] = dtLogTable.Rows.Count + 1;
                    string code = dr.Table.Columns.Contains(codeColName) ? dr[codeColName]?.ToString() : "";
                    drFull["Code"] = code;

                    // The status is read after ImportRows returns, so the log reflects the row's
                    // status at that point.
                    string rowStatus = dr["RowStatus"]?.ToString();                    if (rowStatus == "ERROR")
                    {
                        failCount++;
                        drFull["Status"] = "Lỗi";
                        drFull["Message"] = dr["ValidationMsg"]?.ToString() ?? "Không thể import";
                        dtLogTable.Rows.Add(drFull);

                        DataRow drDisp = dtDisplayLog.NewRow();
                        drDisp["STT"] = dtDisplayLog.Rows.Count + 1;
                        drDisp["Code"] = code;
                        drDisp["Status"] = "Lỗi";
                        drDisp["Message"] = dr["ValidationMsg"]?.ToString() ?? "Không thể import";
                        dtDisplayLog.Rows.Add(drDisp);
                    }
                    else
                    {
                        successCount++;
                        drFull["Status"] = "Thành công";
                        drFull["Message"] = "Đã lưu";
                        dtLogTable.Rows.Add(drFull);

                        // Không thêm dòng Thành công vào log UI hiển thị (chỉ giữ dòng Lỗi)
                    }
                }

                // Hoàn thành progress bar
                pgrImport.Value = totalRows;
                lblProgressStatus.Text = "✔ Hoàn tất quá trình import dữ liệu!";
                lblProgressStatus.ForeColor = Color.Green;
                lblProgressCount.Text = $"Tiến độ: {totalRows}/{totalRows} dòng (100%)";
                
                // The summary and SaveOk are reached only if ImportRows and the log loop finish
                // without throwing. An exception instead writes to the logger, turns the status
                // red and shows a warning with its message.
                if (failCount == 0)
                {
                    lblResultSummary.Text = $"✔ Import thành công tất cả {successCount:N0} / {totalRows:N0} dòng (Không có dòng bị lỗi).";
                    lblResultSummary.ForeColor = Color.Green;
                }
                else
                {
                    lblResultSummary.Text = $"⚠️ Import hoàn tất: {successCount:N0} dòng thành công, {failCount:N0} dòng thất bại (Xem danh sách lỗi bên dưới).";
                    lblResultSummary.ForeColor = Color.FromArgb(180, 80, 0);
                }

                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                log.Error("Import error: {0}", ex.Message);
                lblProgressStatus.Text = "❌ Xảy ra lỗi trong quá trình import!";
                lblProgressStatus.ForeColor = Color.Red;
                lblResultSummary.Text = "Lỗi: " + ex.Message;
                lblResultSummary.ForeColor = Color.Red;
                Msg.Warning("Xảy ra lỗi trong quá trình import: " + ex.Message, ex);
            }
            finally
            {
                // Bind log table to gLog
                gLog.Redraw = false;
                // Runs in finally, so gLog is bound after both success and failure. After an
                // exception it shows only the failures recorded before the throw.
                try
                {
                    gLog.DataSource = dtDisplayLog;
                    gLog.SetFormatGrid("", 0);
                    if (gLog.Cols.Contains("STT")) gLog.Column("STT").Caption("STT").Width(50);
                    if (gLog.Cols.Contains("Code")) gLog.Column("Code").Caption("Mã [" + currentTemplate.RequiredCodeDisplayName + "]").Width(150);
                    if (gLog.Cols.Contains("Status")) gLog.Column("Status").Caption("Trạng thái").Width(100);
                    if (gLog.Cols.Contains("Message")) gLog.Column("Message").Caption("Chi tiết nguyên nhân lỗi").Width(400);
                }
                finally
                {
                    gLog.Redraw = true;
                }
            }
        }

        private void UpdateImportProgress(int processed, int total)
        {
            // Clamps an over-reported count to the total and computes the percentage: 250 of 1000
            // gives 25%, and a total of 0 gives 0%. DoEvents lets the form repaint while the
            // import holds the UI thread.
            if (processed > total) processed = total;
            pgrImport.Value = processed;
            int percent = total > 0 ? (int)(((double)processed / total) * 100) : 0;
            lblProgressCount.Text = $"Tiến độ: Đang xử lý {processed} / {total} dòng ({percent}%)";
            Application.DoEvents();
        }

        private void btnExportLog_Click(object sender, EventArgs e)
        {
            // Exports the full log, successes included, rather than the error-only grid.
            if (dtLogTable == null || dtLogTable.Rows.Count == 0)
            {
                Msg.Warning("Chưa có log kết quả để xuất Excel.");
                return;
            }

            try
            {
                // The default file name carries a local timestamp, so each export gets a different
                // suggested name.
                SaveFileDialog sfd = new SaveFileDialog
                {
                    Filter = "Excel Files (*.xlsx)|*.xlsx",
                    FileName = $"ImportLog_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx"
                };

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    using (ExcelPackage package = new ExcelPackage(new FileInfo(sfd.FileName)))
                    {
                        ExcelWorksheet ws = package.Workbook.Worksheets.Add("ImportLog");
                        // Writes the log into a new sheet from A1, with column headers, saves it,
                        // then opens the saved file.
                        ws.Cells["A1"].LoadFromDataTable(dtLogTable, true);
                        package.Save();
                    }
                    
                    // Open the excel file directly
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
                // Copies the bundled sample workbook to a path returned by ExportUtils and opens
                // it. The same sample is used for every import type, and any failure gives one
                // generic warning.
                string targetPath = ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                System.Diagnostics.Process.Start(targetPath);
            }
            catch
            {
                Msg.Warning("Không mở được file Excel mẫu.");
            }
        }

        #endregion

        #region private functions

        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples = 3)
        {
            // Returns up to maxSamples non-empty trimmed values from the top of the column, joined
            // by " | ", e.g. "A01 | A02 | A03". Blanks are skipped, not counted, and a missing
            // table or column gives an empty string.
            if (dataTable == null || string.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
                return "";

            List<string> samples = new List<string>();
            foreach (DataRow dr in dataTable.Rows)
            {
                string val = dr[columnName]?.ToString()?.Trim();
                if (!string.IsNullOrEmpty(val))
                {
                    samples.Add(val);
                    if (samples.Count >= maxSamples) break;
                }
            }

            return string.Join(" | ", samples);
        }

        private string GetExcelColumnName(int index)
        {
            // Converts a 1-based position to Excel letters in bijective base 26. For 28: subtract
            // 1 to get 27, 27 % 26 = 1 gives B, 27 / 26 = 1, then 1 - 1 = 0 gives A, so the result
            // is AB; 26 gives Z. Zero or a negative number gives an empty string.
            if (index <= 0) return "";
            string result = "";
            while (index > 0)
            {
                index -= 1;
                result = (char)('A' + index % 26) + result;
                index /= 26;
            }
            return result;
        }

        #endregion

        #region designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the components container built in InitializeComponent, then the base form.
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
        /// Builds the header strip, the button bar and a fill container holding the four step
        /// panels. The step panels fill the same area, and all but step 1 start hidden, which
        /// UpdateStepUI then toggles. It also wires the radio, sheet combo (aaItemChanged), header
        /// box (aaTextChanged), checkbox, filter and button events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S02F_ImportExcelStepper));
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
            this.grpSelectType = new System.Windows.Forms.GroupBox();
            this.radHangHoa = new System.Windows.Forms.RadioButton();
            this.radKhachHang = new System.Windows.Forms.RadioButton();
            this.radNhaCungCap = new System.Windows.Forms.RadioButton();
            this.radNhanVien = new System.Windows.Forms.RadioButton();
            this.radBangGia = new System.Windows.Forms.RadioButton();
            this.grpFileSelect = new System.Windows.Forms.GroupBox();
            this.fileUpload = new PrineVo.SydaraFileUpload();
            this.cboSheet = new PrineVo.SydaraComboBox();
            this.cboBangGiaTarget = new PrineVo.SydaraComboBox();
            this.lblFileInfo = new System.Windows.Forms.Label();
            this.lblDetectedRows = new System.Windows.Forms.Label();
            this.lblDetectedCols = new System.Windows.Forms.Label();
            this.lnkDownloadTemplate = new System.Windows.Forms.LinkLabel();
            this.pnlStep2 = new System.Windows.Forms.Panel();
            this.gColumns = new PrineVo.AdaGrid();
            this.pnlMappingSummary = new System.Windows.Forms.Panel();
            this.lblHeaderRowTitle = new System.Windows.Forms.Label();
            this.txtDocTuViTri = new PrineVo.SydaraTextBox();
            this.chkHeader = new System.Windows.Forms.CheckBox();
            this.lblTotalRowsStat = new System.Windows.Forms.Label();
            this.lblMappedColsStat = new System.Windows.Forms.Label();
            this.lblUnmappedColsStat = new System.Windows.Forms.Label();
            this.lblRequiredStat = new System.Windows.Forms.Label();
            this.lblAutoMappedStat = new System.Windows.Forms.Label();
            this.btnAutoMap = new FontAwesome.Sharp.NormalButton();
            this.btnResetMap = new FontAwesome.Sharp.SecondaryButton();
            this.pnlPriceListMapping = new System.Windows.Forms.GroupBox();
            this.cboBGSi = new PrineVo.SydaraComboBox();
            this.cboBGLe = new PrineVo.SydaraComboBox();
            this.cboBGMua = new PrineVo.SydaraComboBox();
            this.lblMappingAlert = new System.Windows.Forms.Label();
            this.pnlStep3 = new System.Windows.Forms.Panel();
            this.gPreview = new PrineVo.AdaGrid();
            this.pnlPreviewFilter = new System.Windows.Forms.Panel();
            this.radFilterAll = new System.Windows.Forms.RadioButton();
            this.radFilterValid = new System.Windows.Forms.RadioButton();
            this.radFilterInvalid = new System.Windows.Forms.RadioButton();
            this.lblPreviewSummary = new System.Windows.Forms.Label();
            this.pnlStep4 = new System.Windows.Forms.Panel();
            this.gLog = new PrineVo.AdaGrid();
            this.lblResultSummary = new System.Windows.Forms.Label();
            this.lblProgressCount = new System.Windows.Forms.Label();
            this.pgrImport = new PrineVo.RJControls.FlatProgressBar();
            this.lblProgressStatus = new System.Windows.Forms.Label();
            this.btnExportLog = new FontAwesome.Sharp.SecondaryButton();
            this.pnlTopHeader.SuspendLayout();
            this.pnlBottomBar.SuspendLayout();
            this.pnlMainContainer.SuspendLayout();
            this.pnlStep1.SuspendLayout();
            this.grpSelectType.SuspendLayout();
            this.grpFileSelect.SuspendLayout();
            this.pnlStep2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gColumns)).BeginInit();
            this.pnlMappingSummary.SuspendLayout();
            this.pnlPriceListMapping.SuspendLayout();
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
            this.lblStep1.Text = "❶ Chọn Excel";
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
            this.lblStep3.Text = "❸ Xem trước";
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
            this.btnCancel.Kind = FontAwesome.Sharp.ButtonKind.Default;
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
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnBack.Kind = FontAwesome.Sharp.ButtonKind.Default;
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
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnNext.Kind = FontAwesome.Sharp.ButtonKind.Default;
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
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnImport.Kind = FontAwesome.Sharp.ButtonKind.Default;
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
            this.pnlStep1.Controls.Add(this.grpSelectType);
            this.pnlStep1.Controls.Add(this.grpFileSelect);
            this.pnlStep1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlStep1.Location = new System.Drawing.Point(15, 15);
            this.pnlStep1.Name = "pnlStep1";
            this.pnlStep1.Size = new System.Drawing.Size(934, 420);
            this.pnlStep1.TabIndex = 0;
            // 
            // grpSelectType
            // 
            this.grpSelectType.Controls.Add(this.radHangHoa);
            this.grpSelectType.Controls.Add(this.radKhachHang);
            this.grpSelectType.Controls.Add(this.radNhaCungCap);
            this.grpSelectType.Controls.Add(this.radNhanVien);
            this.grpSelectType.Controls.Add(this.radBangGia);
            this.grpSelectType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpSelectType.Location = new System.Drawing.Point(15, 15);
            this.grpSelectType.Name = "grpSelectType";
            this.grpSelectType.Size = new System.Drawing.Size(920, 75);
            this.grpSelectType.TabIndex = 0;
            this.grpSelectType.TabStop = false;
            this.grpSelectType.Text = "1. Chọn loại danh mục cần import";
            // 
            // radHangHoa
            // 
            this.radHangHoa.AutoSize = true;
            this.radHangHoa.Checked = true;
            this.radHangHoa.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radHangHoa.Location = new System.Drawing.Point(20, 32);
            this.radHangHoa.Name = "radHangHoa";
            this.radHangHoa.Size = new System.Drawing.Size(145, 21);
            this.radHangHoa.TabIndex = 0;
            this.radHangHoa.TabStop = true;
            this.radHangHoa.Text = "Danh mục Hàng hóa";
            this.radHangHoa.UseVisualStyleBackColor = true;
            this.radHangHoa.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radKhachHang
            // 
            this.radKhachHang.AutoSize = true;
            this.radKhachHang.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radKhachHang.Location = new System.Drawing.Point(180, 32);
            this.radKhachHang.Name = "radKhachHang";
            this.radKhachHang.Size = new System.Drawing.Size(156, 21);
            this.radKhachHang.TabIndex = 1;
            this.radKhachHang.Text = "Danh mục Khách hàng";
            this.radKhachHang.UseVisualStyleBackColor = true;
            this.radKhachHang.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radNhaCungCap
            // 
            this.radNhaCungCap.AutoSize = true;
            this.radNhaCungCap.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radNhaCungCap.Location = new System.Drawing.Point(360, 32);
            this.radNhaCungCap.Name = "radNhaCungCap";
            this.radNhaCungCap.Size = new System.Drawing.Size(169, 21);
            this.radNhaCungCap.TabIndex = 2;
            this.radNhaCungCap.Text = "Danh mục Nhà cung cấp";
            this.radNhaCungCap.UseVisualStyleBackColor = true;
            this.radNhaCungCap.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radNhanVien
            // 
            this.radNhanVien.AutoSize = true;
            this.radNhanVien.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radNhanVien.Location = new System.Drawing.Point(550, 32);
            this.radNhanVien.Name = "radNhanVien";
            this.radNhanVien.Size = new System.Drawing.Size(146, 21);
            this.radNhanVien.TabIndex = 3;
            this.radNhanVien.Text = "Danh mục Nhân viên";
            this.radNhanVien.UseVisualStyleBackColor = true;
            this.radNhanVien.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
            // 
            // radBangGia
            // 
            this.radBangGia.AutoSize = true;
            this.radBangGia.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.radBangGia.Location = new System.Drawing.Point(720, 32);
            this.radBangGia.Name = "radBangGia";
            this.radBangGia.Size = new System.Drawing.Size(139, 21);
            this.radBangGia.TabIndex = 4;
            this.radBangGia.Text = "Danh mục Bảng giá";
            this.radBangGia.UseVisualStyleBackColor = true;
            this.radBangGia.CheckedChanged += new System.EventHandler(this.ImportType_CheckedChanged);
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
            this.grpFileSelect.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.grpFileSelect.Location = new System.Drawing.Point(15, 105);
            this.grpFileSelect.Name = "grpFileSelect";
            this.grpFileSelect.Size = new System.Drawing.Size(920, 350);
            this.grpFileSelect.TabIndex = 1;
            this.grpFileSelect.TabStop = false;
            this.grpFileSelect.Text = "2. Chọn file Excel & Cấu hình Sheet";
            // 
            // fileUpload
            // 
            this.fileUpload.AllowDrop = true;
            this.fileUpload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.fileUpload.BackColor = System.Drawing.Color.FromArgb(250, 251, 253);
            this.fileUpload.Location = new System.Drawing.Point(30, 30);
            this.fileUpload.MinimumSize = new System.Drawing.Size(360, 86);
            this.fileUpload.Name = "fileUpload";
            this.fileUpload.Padding = new System.Windows.Forms.Padding(16);
            this.fileUpload.Size = new System.Drawing.Size(860, 96);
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
            this.cboSheet.Size = new System.Drawing.Size(430, 25);
            this.cboSheet.TabIndex = 3;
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
            this.cboBangGiaTarget.Size = new System.Drawing.Size(430, 25);
            this.cboBangGiaTarget.TabIndex = 8;
            this.cboBangGiaTarget.Visible = false;
            // 
            // lblFileInfo
            // 
            this.lblFileInfo.AutoSize = true;
            this.lblFileInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblFileInfo.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblFileInfo.Location = new System.Drawing.Point(30, 230);
            this.lblFileInfo.Name = "lblFileInfo";
            this.lblFileInfo.Size = new System.Drawing.Size(107, 17);
            this.lblFileInfo.TabIndex = 9;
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
            this.lblDetectedRows.TabIndex = 10;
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
            this.lblDetectedCols.TabIndex = 11;
            this.lblDetectedCols.Text = "Số cột phát hiện: --";
            // 
            // lnkDownloadTemplate
            // 
            this.lnkDownloadTemplate.AutoSize = true;
            this.lnkDownloadTemplate.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lnkDownloadTemplate.Location = new System.Drawing.Point(30, 290);
            this.lnkDownloadTemplate.Name = "lnkDownloadTemplate";
            this.lnkDownloadTemplate.Size = new System.Drawing.Size(142, 17);
            this.lnkDownloadTemplate.TabIndex = 12;
            this.lnkDownloadTemplate.TabStop = true;
            this.lnkDownloadTemplate.Text = "📥 Mở file Excel mẫu...";
            this.lnkDownloadTemplate.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDownloadTemplate_LinkClicked);
            // 
            // pnlStep2
            // 
            this.pnlStep2.Controls.Add(this.gColumns);
            this.pnlStep2.Controls.Add(this.pnlMappingSummary);
            this.pnlStep2.Controls.Add(this.pnlPriceListMapping);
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
            this.gColumns.AllowFiltering = true;
            this.gColumns.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gColumns.AutoClipboard = true;
            this.gColumns.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gColumns.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gColumns.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gColumns.DeleteRowAction = null;
            this.gColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gColumns.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gColumns.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gColumns.EditorText = "";
            this.gColumns.ExtendLastCol = true;
            this.gColumns.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gColumns.ForeColor = System.Drawing.Color.Black;
            this.gColumns.HideGroupedColumns = true;
            this.gColumns.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gColumns.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gColumns.Location = new System.Drawing.Point(0, 50);
            this.gColumns.Name = "gColumns";
            this.gColumns.NewRowWatermark = "";
            this.gColumns.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.gColumns.ShowCellLabels = true;
            this.gColumns.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gColumns.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gColumns.Size = new System.Drawing.Size(934, 250);
            this.gColumns.StyleInfo = resources.GetString("gColumns.StyleInfo");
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
            this.lblTotalRowsStat.TabIndex = 2;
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
            this.lblMappedColsStat.TabIndex = 3;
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
            this.lblUnmappedColsStat.TabIndex = 4;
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
            this.lblRequiredStat.TabIndex = 5;
            this.lblRequiredStat.Text = "Cột bắt buộc: ✔ Khớp";
            // 
            // lblAutoMappedStat
            // 
            this.lblAutoMappedStat.AutoSize = true;
            this.lblAutoMappedStat.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblAutoMappedStat.Location = new System.Drawing.Point(540, 16);
            this.lblAutoMappedStat.Name = "lblAutoMappedStat";
            this.lblAutoMappedStat.Size = new System.Drawing.Size(91, 15);
            this.lblAutoMappedStat.TabIndex = 6;
            this.lblAutoMappedStat.Text = "Tự động map: 0";
            this.lblAutoMappedStat.Visible = false;
            // 
            // btnAutoMap
            // 
            this.btnAutoMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnAutoMap.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnAutoMap.Location = new System.Drawing.Point(710, 8);
            this.btnAutoMap.Name = "btnAutoMap";
            this.btnAutoMap.Padding = new System.Windows.Forms.Padding(1);
            this.btnAutoMap.Size = new System.Drawing.Size(100, 30);
            this.btnAutoMap.TabIndex = 7;
            this.btnAutoMap.Text = "🪄 Auto Map";
            this.btnAutoMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAutoMap.UseThemeColor = true;
            this.btnAutoMap.UseVisualStyleBackColor = false;
            this.btnAutoMap.Click += new System.EventHandler(this.btnAutoMap_Click);
            // 
            // btnResetMap
            // 
            this.btnResetMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetMap.BackColor = System.Drawing.Color.White;
            this.btnResetMap.BorderRadius = 5;
            this.btnResetMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResetMap.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnResetMap.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnResetMap.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnResetMap.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnResetMap.IconSize = 22;
            this.btnResetMap.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnResetMap.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnResetMap.Location = new System.Drawing.Point(820, 8);
            this.btnResetMap.Name = "btnResetMap";
            this.btnResetMap.Padding = new System.Windows.Forms.Padding(1);
            this.btnResetMap.Size = new System.Drawing.Size(100, 30);
            this.btnResetMap.TabIndex = 8;
            this.btnResetMap.Text = "🔄 Reset";
            this.btnResetMap.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnResetMap.UseThemeColor = true;
            this.btnResetMap.UseVisualStyleBackColor = false;
            this.btnResetMap.Click += new System.EventHandler(this.btnResetMap_Click);
            // 
            // pnlPriceListMapping
            // 
            this.pnlPriceListMapping.Controls.Add(this.cboBGSi);
            this.pnlPriceListMapping.Controls.Add(this.cboBGLe);
            this.pnlPriceListMapping.Controls.Add(this.cboBGMua);
            this.pnlPriceListMapping.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPriceListMapping.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.pnlPriceListMapping.Location = new System.Drawing.Point(0, 300);
            this.pnlPriceListMapping.Name = "pnlPriceListMapping";
            this.pnlPriceListMapping.Size = new System.Drawing.Size(934, 90);
            this.pnlPriceListMapping.TabIndex = 2;
            this.pnlPriceListMapping.TabStop = false;
            this.pnlPriceListMapping.Text = "Ghép cột đơn giá từ Excel vào Bảng giá hệ thống";
            this.pnlPriceListMapping.Visible = false;
            // 
            // cboBGSi
            // 
            this.cboBGSi.aaLabel = "Giá bán / Sỉ:";
            this.cboBGSi.aaLabelWidth = 110;
            this.cboBGSi.aaParaNameFilter = null;
            this.cboBGSi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBGSi.BackColor = System.Drawing.Color.White;
            this.cboBGSi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBGSi.Label = "Giá bán / Sỉ:";
            this.cboBGSi.Location = new System.Drawing.Point(15, 30);
            this.cboBGSi.Name = "cboBGSi";
            this.cboBGSi.Size = new System.Drawing.Size(280, 25);
            this.cboBGSi.TabIndex = 0;
            // 
            // cboBGLe
            // 
            this.cboBGLe.aaLabel = "Giá lẻ:";
            this.cboBGLe.aaLabelWidth = 80;
            this.cboBGLe.aaParaNameFilter = null;
            this.cboBGLe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBGLe.BackColor = System.Drawing.Color.White;
            this.cboBGLe.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBGLe.Label = "Giá lẻ:";
            this.cboBGLe.Location = new System.Drawing.Point(320, 30);
            this.cboBGLe.Name = "cboBGLe";
            this.cboBGLe.Size = new System.Drawing.Size(260, 25);
            this.cboBGLe.TabIndex = 1;
            // 
            // cboBGMua
            // 
            this.cboBGMua.aaLabel = "Giá mua:";
            this.cboBGMua.aaLabelWidth = 75;
            this.cboBGMua.aaParaNameFilter = null;
            this.cboBGMua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBGMua.BackColor = System.Drawing.Color.White;
            this.cboBGMua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBGMua.Label = "Giá mua:";
            this.cboBGMua.Location = new System.Drawing.Point(600, 30);
            this.cboBGMua.Name = "cboBGMua";
            this.cboBGMua.Size = new System.Drawing.Size(260, 25);
            this.cboBGMua.TabIndex = 2;
            // 
            // lblMappingAlert
            // 
            this.lblMappingAlert.BackColor = System.Drawing.Color.FromArgb(255, 243, 205);
            this.lblMappingAlert.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMappingAlert.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblMappingAlert.ForeColor = System.Drawing.Color.FromArgb(133, 100, 4);
            this.lblMappingAlert.Location = new System.Drawing.Point(0, 390);
            this.lblMappingAlert.Name = "lblMappingAlert";
            this.lblMappingAlert.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.lblMappingAlert.Size = new System.Drawing.Size(934, 30);
            this.lblMappingAlert.TabIndex = 3;
            this.lblMappingAlert.Text = "⚠️ Vui lòng đối chiếu các cột Excel với hệ thống trước khi tiếp tục.";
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
            this.gPreview.AllowFiltering = true;
            this.gPreview.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gPreview.AutoClipboard = true;
            this.gPreview.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gPreview.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gPreview.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gPreview.DeleteRowAction = null;
            this.gPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gPreview.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gPreview.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gPreview.EditorText = "";
            this.gPreview.ExtendLastCol = true;
            this.gPreview.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gPreview.ForeColor = System.Drawing.Color.Black;
            this.gPreview.HideGroupedColumns = true;
            this.gPreview.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPreview.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gPreview.Location = new System.Drawing.Point(0, 45);
            this.gPreview.Name = "gPreview";
            this.gPreview.NewRowWatermark = "";
            this.gPreview.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.gPreview.ShowCellLabels = true;
            this.gPreview.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gPreview.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gPreview.Size = new System.Drawing.Size(934, 375);
            this.gPreview.StyleInfo = resources.GetString("gPreview.StyleInfo");
            this.gPreview.TabIndex = 1;
            // 
            // pnlPreviewFilter
            // 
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
            this.radFilterAll.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radFilterAll.Location = new System.Drawing.Point(15, 12);
            this.radFilterAll.Name = "radFilterAll";
            this.radFilterAll.Size = new System.Drawing.Size(105, 19);
            this.radFilterAll.TabIndex = 0;
            this.radFilterAll.TabStop = true;
            this.radFilterAll.Text = "Tất cả dòng (0)";
            this.radFilterAll.UseVisualStyleBackColor = true;
            this.radFilterAll.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // radFilterValid
            // 
            this.radFilterValid.AutoSize = true;
            this.radFilterValid.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radFilterValid.ForeColor = System.Drawing.Color.Green;
            this.radFilterValid.Location = new System.Drawing.Point(145, 12);
            this.radFilterValid.Name = "radFilterValid";
            this.radFilterValid.Size = new System.Drawing.Size(107, 19);
            this.radFilterValid.TabIndex = 1;
            this.radFilterValid.Text = "Dòng hợp lệ (0)";
            this.radFilterValid.UseVisualStyleBackColor = true;
            this.radFilterValid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // radFilterInvalid
            // 
            this.radFilterInvalid.AutoSize = true;
            this.radFilterInvalid.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.radFilterInvalid.ForeColor = System.Drawing.Color.Red;
            this.radFilterInvalid.Location = new System.Drawing.Point(275, 12);
            this.radFilterInvalid.Name = "radFilterInvalid";
            this.radFilterInvalid.Size = new System.Drawing.Size(157, 19);
            this.radFilterInvalid.TabIndex = 2;
            this.radFilterInvalid.Text = "Dòng có lỗi/cảnh báo (0)";
            this.radFilterInvalid.UseVisualStyleBackColor = true;
            this.radFilterInvalid.CheckedChanged += new System.EventHandler(this.FilterPreview_CheckedChanged);
            // 
            // lblPreviewSummary
            // 
            this.lblPreviewSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPreviewSummary.AutoSize = true;
            this.lblPreviewSummary.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.lblPreviewSummary.Location = new System.Drawing.Point(660, 14);
            this.lblPreviewSummary.Name = "lblPreviewSummary";
            this.lblPreviewSummary.Size = new System.Drawing.Size(237, 15);
            this.lblPreviewSummary.TabIndex = 3;
            this.lblPreviewSummary.Text = "Sẵn sàng import: 0 hợp lệ / 0 cần kiểm tra";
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
            this.gLog.AllowFiltering = true;
            this.gLog.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.MultiColumn;
            this.gLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gLog.AutoClipboard = true;
            this.gLog.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            this.gLog.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.gLog.ColumnInfo = "10,1,0,0,0,115,Columns:";
            this.gLog.DeleteRowAction = null;
            this.gLog.DragMode = C1.Win.C1FlexGrid.DragModeEnum.AutomaticMove;
            this.gLog.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gLog.EditorText = "";
            this.gLog.ExtendLastCol = true;
            this.gLog.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gLog.ForeColor = System.Drawing.Color.Black;
            this.gLog.HideGroupedColumns = true;
            this.gLog.KeyActionEnter = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gLog.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.gLog.Location = new System.Drawing.Point(15, 135);
            this.gLog.Name = "gLog";
            this.gLog.NewRowWatermark = "";
            this.gLog.ScrollOptions = ((C1.Win.C1FlexGrid.ScrollFlags)((C1.Win.C1FlexGrid.ScrollFlags.ScrollByRowColumn | C1.Win.C1FlexGrid.ScrollFlags.ShowScrollTips)));
            this.gLog.ShowCellLabels = true;
            this.gLog.ShowFilterIcon = C1.Win.C1FlexGrid.FilterIconVisibility.Always;
            this.gLog.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.Bottom;
            this.gLog.Size = new System.Drawing.Size(904, 270);
            this.gLog.StyleInfo = resources.GetString("gLog.StyleInfo");
            this.gLog.TabIndex = 5;
            // 
            // lblResultSummary
            // 
            this.lblResultSummary.AutoSize = true;
            this.lblResultSummary.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblResultSummary.ForeColor = System.Drawing.Color.Green;
            this.lblResultSummary.Location = new System.Drawing.Point(15, 105);
            this.lblResultSummary.Name = "lblResultSummary";
            this.lblResultSummary.Size = new System.Drawing.Size(73, 17);
            this.lblResultSummary.TabIndex = 3;
            this.lblResultSummary.Text = "Kết quả: --";
            // 
            // lblProgressCount
            // 
            this.lblProgressCount.AutoSize = true;
            this.lblProgressCount.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblProgressCount.Location = new System.Drawing.Point(15, 75);
            this.lblProgressCount.Name = "lblProgressCount";
            this.lblProgressCount.Size = new System.Drawing.Size(134, 15);
            this.lblProgressCount.TabIndex = 2;
            this.lblProgressCount.Text = "Tiến độ: 0 / 0 dòng (0%)";
            // 
            // pgrImport
            // 
            this.pgrImport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pgrImport.ChannelColor = System.Drawing.Color.LightSteelBlue;
            this.pgrImport.ChannelHeight = 6;
            this.pgrImport.Customizable = true;
            this.pgrImport.ForeBackColor = System.Drawing.Color.RoyalBlue;
            this.pgrImport.ForeColor = System.Drawing.Color.White;
            this.pgrImport.Location = new System.Drawing.Point(15, 45);
            this.pgrImport.Name = "pgrImport";
            this.pgrImport.ShowMaximum = false;
            this.pgrImport.ShowValue = PrineVo.RJControls.FlatTrackBarValuePosition.Right;
            this.pgrImport.Size = new System.Drawing.Size(904, 25);
            this.pgrImport.SliderColor = System.Drawing.Color.RoyalBlue;
            this.pgrImport.SliderHeight = 6;
            this.pgrImport.SymbolAfter = "";
            this.pgrImport.SymbolBefore = "";
            this.pgrImport.TabIndex = 1;
            // 
            // lblProgressStatus
            // 
            this.lblProgressStatus.AutoSize = true;
            this.lblProgressStatus.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold);
            this.lblProgressStatus.Location = new System.Drawing.Point(15, 15);
            this.lblProgressStatus.Name = "lblProgressStatus";
            this.lblProgressStatus.Size = new System.Drawing.Size(166, 19);
            this.lblProgressStatus.TabIndex = 0;
            this.lblProgressStatus.Text = "Đang chuẩn bị import...";
            // 
            // btnExportLog
            // 
            this.btnExportLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportLog.BackColor = System.Drawing.Color.White;
            this.btnExportLog.BorderRadius = 5;
            this.btnExportLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExportLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.btnExportLog.IconChar = FontAwesome.Sharp.IconChar.None;
            this.btnExportLog.IconColor = System.Drawing.Color.FromArgb(0, 174, 219);
            this.btnExportLog.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnExportLog.IconSize = 22;
            this.btnExportLog.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnExportLog.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnExportLog.Location = new System.Drawing.Point(794, 98);
            this.btnExportLog.Name = "btnExportLog";
            this.btnExportLog.Padding = new System.Windows.Forms.Padding(1);
            this.btnExportLog.Size = new System.Drawing.Size(125, 30);
            this.btnExportLog.TabIndex = 4;
            this.btnExportLog.Text = "📥 Xuất log Excel";
            this.btnExportLog.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExportLog.UseThemeColor = true;
            this.btnExportLog.UseVisualStyleBackColor = false;
            this.btnExportLog.Click += new System.EventHandler(this.btnExportLog_Click);
            // 
            // S02F_ImportExcelStepper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 620);
            this.Controls.Add(this.pnlMainContainer);
            this.Controls.Add(this.pnlBottomBar);
            this.Controls.Add(this.pnlTopHeader);
            this.Name = "S02F_ImportExcelStepper";
            this.Text = "Nhập dữ liệu từ Excel";
            this.Load += new System.EventHandler(this.S02F_ImportExcelStepper_Load);
            this.Controls.SetChildIndex(this.pnlTopHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottomBar, 0);
            this.Controls.SetChildIndex(this.pnlMainContainer, 0);
            this.Controls.SetChildIndex(this.flpButtons, 0);
            this.pnlTopHeader.ResumeLayout(false);
            this.pnlBottomBar.ResumeLayout(false);
            this.pnlMainContainer.ResumeLayout(false);
            this.pnlStep1.ResumeLayout(false);
            this.grpSelectType.ResumeLayout(false);
            this.grpSelectType.PerformLayout();
            this.grpFileSelect.ResumeLayout(false);
            this.grpFileSelect.PerformLayout();
            this.pnlStep2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gColumns)).EndInit();
            this.pnlMappingSummary.ResumeLayout(false);
            this.pnlMappingSummary.PerformLayout();
            this.pnlPriceListMapping.ResumeLayout(false);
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
        /// Controls created by InitializeComponent; the handlers above read and write them
        /// directly.
        /// </summary>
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
        private System.Windows.Forms.Panel pnlMainContainer;
        private System.Windows.Forms.Panel pnlStep1;
        private System.Windows.Forms.GroupBox grpSelectType;
        private System.Windows.Forms.RadioButton radHangHoa;
        private System.Windows.Forms.RadioButton radKhachHang;
        private System.Windows.Forms.RadioButton radNhaCungCap;
        private System.Windows.Forms.RadioButton radNhanVien;
        private System.Windows.Forms.RadioButton radBangGia;
        private System.Windows.Forms.GroupBox grpFileSelect;
        private PrineVo.SydaraFileUpload fileUpload;
        private PrineVo.SydaraComboBox cboSheet;
        private System.Windows.Forms.CheckBox chkHeader;
        private PrineVo.SydaraTextBox txtDocTuViTri;
        private PrineVo.SydaraComboBox cboBangGiaTarget;
        private System.Windows.Forms.Label lblFileInfo;
        private System.Windows.Forms.Label lblDetectedRows;
        private System.Windows.Forms.Label lblDetectedCols;
        private System.Windows.Forms.LinkLabel lnkDownloadTemplate;
        private System.Windows.Forms.Panel pnlStep2;
        private System.Windows.Forms.Panel pnlMappingSummary;
        private System.Windows.Forms.Label lblHeaderRowTitle;
        private System.Windows.Forms.Label lblTotalRowsStat;
        private System.Windows.Forms.Label lblMappedColsStat;
        private System.Windows.Forms.Label lblUnmappedColsStat;
        private System.Windows.Forms.Label lblRequiredStat;
        private System.Windows.Forms.Label lblAutoMappedStat;
        private FontAwesome.Sharp.NormalButton btnAutoMap;
        private FontAwesome.Sharp.SecondaryButton btnResetMap;
        private PrineVo.AdaGrid gColumns;
        private System.Windows.Forms.GroupBox pnlPriceListMapping;
        private PrineVo.SydaraComboBox cboBGSi;
        private PrineVo.SydaraComboBox cboBGLe;
        private PrineVo.SydaraComboBox cboBGMua;
        private System.Windows.Forms.Label lblMappingAlert;
        private System.Windows.Forms.Panel pnlStep3;
        private System.Windows.Forms.Panel pnlPreviewFilter;
        private System.Windows.Forms.RadioButton radFilterAll;
        private System.Windows.Forms.RadioButton radFilterValid;
        private System.Windows.Forms.RadioButton radFilterInvalid;
        private System.Windows.Forms.Label lblPreviewSummary;
        private PrineVo.AdaGrid gPreview;
        private System.Windows.Forms.Panel pnlStep4;
        private System.Windows.Forms.Label lblProgressStatus;
        private PrineVo.RJControls.FlatProgressBar pgrImport;
        private System.Windows.Forms.Label lblProgressCount;
        private System.Windows.Forms.Label lblResultSummary;
        private PrineVo.AdaGrid gLog;
        private FontAwesome.Sharp.SecondaryButton btnExportLog;

        #endregion
    }
}
