/*
 * Runs a four-step wizard that imports one catalogue type from an Excel sheet. The steps are: pick
 * the type, file and sheet; map sheet columns to template fields; preview rows flagged OK or
 * ERROR; then import and show a log. The checked radio button selects currentTemplate, which
 * supplies the field list, the auto-mapping, the preview table and the import itself. The sheet is
 * read into currentExcelTable, and the choices are kept in dicColumnsMap and dicTransformsMap,
 * keyed by sheet column name. PrepareStep3Preview turns these into dtPreviewTable, which
 * ExecuteBatchImportAsync hands to the template and reads back to build the log. currentStep
 * decides which panel and buttons UpdateStepUI shows, and only the Next, Back and Import handlers
 * change it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Threading.Tasks;
using NLog;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using PrineVo.ImportExport;
using PrineVo;
using OfficeOpenXml;
using Sydara.PosDanhMuc;
using EvteRo.Lookup.Handlers;


using ValvaTix;

namespace EvteRo.Pos_DanhMuc
{
    [MenuForm("lblS503_NhapDuLieu", "S02F_ImportExcelStepper", "Nhập dữ liệu từ Excel")]
    public partial class S02F_ImportExcelStepper : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Receives only error messages, from LoadExcelData and ExecuteBatchImportAsync; the
        /// exception message is written, not the exception object.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        // Thuộc tính & trạng thái
        private DataTable currentExcelTable = null;
        /// <summary>
        /// The field list offered by the DbColumn combo. Code is a template field name, or empty
        /// for the skip entry in row 0, and Name is its caption. It is rebuilt on each
        /// PrepareStep2Mapping call, and the combo's fetch delegate reads it.
        /// </summary>
        private DataTable dtSchemaColumns = null;
        /// <summary>
        /// Points at one of the five template instances below. UpdateCurrentTemplate picks it, and
        /// every later step calls through it, so it has to be set before step 2.
        /// </summary>
        private ImportTableTemplate currentTemplate = null;
        /// <summary>
        /// Takes the values 1 to 4 only. Next stops at 3, and only btnImport_Click sets 4.
        /// </summary>
        private int currentStep = 1;
        /// <summary>
        /// Maps a sheet column name to a template field name; an empty value means the column is
        /// skipped. This case-insensitive dictionary is replaced by whatever BuildColumnMappings
        /// returns, so later lookups use that dictionary's comparer.
        /// </summary>
        private Dictionary<string, string> dicColumnsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Maps a sheet column name to None, Trim, Upper or Lower. PrepareStep2Mapping clears it
        /// rather than replacing it, so its case-insensitive comparer stays.
        /// </summary>
        private Dictionary<string, string> dicTransformsMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// One instance per type, created once with the form. Properties set on them, such as MaBG
        /// or Gias, stay from one run to the next until they are set again.
        /// </summary>
        private ImportHangHoaTemplate hangHoaTemplate = new ImportHangHoaTemplate();
        private ImportKhachHangTemplate khachHangTemplate = new ImportKhachHangTemplate();
        private ImportNhanVienTemplate nhanVienTemplate = new ImportNhanVienTemplate();
        private ImportNhaCungCapTemplate nhaCungCapTemplate = new ImportNhaCungCapTemplate();
        private ImportBangGiaTemplate bangGiaTemplate = new ImportBangGiaTemplate();

        // Dữ liệu Preview & Log
        private DataTable dtPreviewTable = null;
        /// <summary>
        /// ExecuteBatchImportAsync fills this with every row, success or error. The grid shows only
        /// failures, while btnExportLog_Click writes this full table.
        /// </summary>
        private DataTable dtLogTable = null;

        // Trạng thái dòng tiêu đề
        private bool isUserEditedHeader = false;
        /// <summary>
        /// isUserEditedHeader decides whether ReadDataTableFromSheet trusts the typed header row.
        /// This flag is set around every programmatic write to txtDocTuViTri.Text, so the text
        /// handler ignores that write instead of reloading the sheet and marking the row as chosen
        /// by hand.
        /// </summary>
        private bool isInternalHeaderUpdating = false;

        /// <summary>
        /// UpdateCurrentTemplate keeps this in step with the radio buttons. The constructor's value
        /// takes effect only when the Load handler passes it to SetInitialImportType.
        /// </summary>
        public ImportType SelectedImportType { get; private set; } = ImportType.HangHoa;

        /// <summary>
        /// Opens on the goods catalogue type.
        /// </summary>
        public S02F_ImportExcelStepper() : this(ImportType.HangHoa)
        {
        }

        public S02F_ImportExcelStepper(ImportType initialType)
        {
            InitializeComponent();
            this.SelectedImportType = initialType;
        }

        private void S02F_ImportExcelStepper_Load(object sender, EventArgs e)
        {
            // Hidden so that only the buttons in pnlBottomBar drive the wizard.
            if (flpButtons != null)
            {
                flpButtons.Visible = false;
            }
            pnlTopHeader.Resize += pnlTopHeader_Resize;
            // The order matters. The template is chosen before anything reads currentTemplate, and
            // the header labels are laid out before UpdateStepUI styles them for step 1.
            SetInitialImportType(SelectedImportType);
            SetupPriceLookups();
            SetupGrids();
            RepositionStepHeaders();
            UpdateStepUI();
        }

        private void pnlTopHeader_Resize(object sender, EventArgs e)
        {
            RepositionStepHeaders();
        }

        /// <summary>
        /// Căn giữa 4 nhãn bước (❶❷❸❹), tránh chồng lên nhau khi cửa sổ thu nhỏ trong tab.
        /// </summary>
        private void RepositionStepHeaders()
        {
            if (pnlTopHeader == null || lblStep1 == null)
                return;

            int w = pnlTopHeader.ClientSize.Width;
            // Returns while the panel has no width yet, for example before layout; the Resize
            // handler repeats the layout once the panel has a width.
            if (w <= 0)
                return;

            // Each label gets a slot from 180 to 260 pixels wide, and the four slots are centred
            // with at least 20 pixels on the left. For a 964-pixel header, w/4 is 241, so the slot
            // is 241 and startX is max(20, 0) = 20. At 1200 the slot caps at 260 and startX is
            // (1200 - 1040) / 2 = 80. At 600 the slot stays 180 and startX is 20, so the last
            // label ends at 740, past the right edge.
            const int minSlot = 180;
            const int gap = 20;
            int slotWidth = Math.Min(260, Math.Max(minSlot, w / 4));
            int startX = Math.Max(gap, (w - slotWidth * 4) / 2);

            lblStep1.SetBounds(startX, 15, slotWidth, 25);
            lblStep2.SetBounds(startX + slotWidth, 15, slotWidth, 25);
            lblStep3.SetBounds(startX + slotWidth * 2, 15, slotWidth, 25);
            lblStep4.SetBounds(startX + slotWidth * 3, 15, slotWidth, 25);
        }

        private void SetInitialImportType(ImportType type)
        {
            SelectedImportType = type;
            // Setting Checked raises ImportType_CheckedChanged, which already updates the
            // template. The explicit UpdateCurrentTemplate call below gives the same result when
            // the requested button was already checked and no event fires.
            radHangHoa.Checked = (type == ImportType.HangHoa);
            radKhachHang.Checked = (type == ImportType.KhachHang);
            radNhaCungCap.Checked = (type == ImportType.NhaCungCap);
            radNhanVien.Checked = (type == ImportType.NhanVien);
            radBangGia.Checked = (type == ImportType.BangGia);
            UpdateCurrentTemplate();
        }

        private void UpdateCurrentTemplate()
        {
            // The first checked button wins. The else branch covers the price list type and also
            // the case where no button is checked.
            if (radHangHoa.Checked)
            {
                this.SelectedImportType = ImportType.HangHoa;
                currentTemplate = hangHoaTemplate;
            }
            else if (radKhachHang.Checked)
            {
                this.SelectedImportType = ImportType.KhachHang;
                currentTemplate = khachHangTemplate;
            }
            else if (radNhaCungCap.Checked)
            {
                this.SelectedImportType = ImportType.NhaCungCap;
                currentTemplate = nhaCungCapTemplate;
            }
            else if (radNhanVien.Checked)
            {
                this.SelectedImportType = ImportType.NhanVien;
                currentTemplate = nhanVienTemplate;
            }
            else
            {
                this.SelectedImportType = ImportType.BangGia;
                currentTemplate = bangGiaTemplate;
            }

            // The target price list combo matters only for the price list import, and
            // btnNext_Click requires a value in it before leaving step 1.
            cboBangGiaTarget.Visible = this.SelectedImportType == ImportType.BangGia;
        }

        /// <summary>
        /// The three tier combos feed the tier dictionary built in btnImport_Click, and the target
        /// combo supplies MaBG in ValidateMappingStep. Each combo gets a lookup handler type as its
        /// data source key.
        /// </summary>
        private void SetupPriceLookups()
        {
            // Gán LookupKey trực tiếp tại code-behind cho ComboBox bậc giá
            cboBGSi.LookupKey = typeof(LookupBangGiaSi);
            cboBGLe.LookupKey = typeof(LookupBangGiaLe);
            cboBGMua.LookupKey = typeof(LookupBangGiaMua);

            // Gán Lookup cho ComboBox bảng giá đích khi import riêng Bảng giá
            cboBangGiaTarget.LookupKey = typeof(LookupBangGiaImport);
        }

        /// <summary>
        /// Only the mapping grid is editable. Its AfterEdit handler keeps dicColumnsMap and
        /// dicTransformsMap in step with the cells, so edits that bypass the grid do not reach the
        /// import.
        /// </summary>
        private void SetupGrids()
        {
            // Grid ánh xạ cột Excel → ColumnData
            gColumns.AllowEditing = true;
            gColumns.ExtendLastCol = true;
            gColumns.AfterEdit += GColumns_AfterEdit;

            // Grid Preview & Log
            gPreview.AllowEditing = false;
            gPreview.ExtendLastCol = false;
            gLog.AllowEditing = false;
            gLog.ExtendLastCol = true;
        }

        #region Step 1: Select Type & File

        /// <summary>
        /// CheckedChanged fires for the button being cleared and for the one being set, so
        /// switching type reloads the sheet twice. The mapping itself is rebuilt only when Next
        /// leaves step 1.
        /// </summary>
        private void ImportType_CheckedChanged(object sender, EventArgs e)
        {
            UpdateCurrentTemplate();
            // Nếu file đang chọn sẵn, nạp lại sheet preview
            if (!String.IsNullOrEmpty(fileUpload.SelectedFile) && File.Exists(fileUpload.SelectedFile))
            {
                LoadExcelData();
            }
        }

        private void fileUpload_FileSelected(object sender, EventArgs e)
        {
            // FileSelected is the only event that fills the sheet list.
            LoadExcelSheets();
        }

        private void LoadExcelSheets()
        {
            if (String.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
                return;

            try
            {
                // Reset dòng đầu khi chọn file mới, tránh giữ dòng cũ từ file trước
                isUserEditedHeader = false;
                // The guard stops clearing the box from running txtDocTuViTri_TextChanged, which
                // would mark the header as hand-chosen and reload the sheet early.
                isInternalHeaderUpdating = true;
                txtDocTuViTri.Text = "";
                isInternalHeaderUpdating = false;

                FileInfo fi = new FileInfo(fileUpload.SelectedFile);
                // For example, 153,600 bytes shows as 150.0 KB.
                lblFileInfo.Text = $"Kích thước file: {fi.Length / 1024.0:N1} KB";

                using (XlsxReader xlsxr = new XlsxReader(fileUpload.SelectedFile))
                {
                    // The reader is disposed here, and LoadExcelData opens the file a second time
                    // for the chosen sheet.
                    cboSheet.DataSource = xlsxr.GetTableSheet();
                }

                if (cboSheet.HasData)
                {
                    cboSheet.SelectFirstItem();
                }

                // Called directly so the table loads even when selecting the first sheet does not
                // raise the combo's change event.
                LoadExcelData();
            }
            catch (Exception ex)
            {
                Msg.Warning("Không đọc được file Excel.", ex);
            }
        }

        private void cboSheet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new sheet drops the typed header row, so ReadDataTableFromSheet detects the header
            // again. Changes at steps 3 and 4 are ignored, and the preview and import keep the
            // table they were built from.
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

            // Any typing, even clearing the box, marks the header row as hand-chosen until the
            // file or sheet changes.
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

        private void chkHeader_CheckedChanged(object sender, EventArgs e)
        {
            if (isInternalHeaderUpdating) return;

            // Toggling the checkbox leaves isUserEditedHeader as it is, so a typed row number
            // survives. At step 2 the mapping is rebuilt, because column names switch between
            // header text and Cột N names.
            if (currentStep == 1 || currentStep == 2)
            {
                LoadExcelData();
                if (currentStep == 2)
                {
                    PrepareStep2Mapping();
                }
            }
        }

        private void LoadExcelData()
        {
            // Returns without reading when no file or sheet is selected, which leaves the previous
            // currentExcelTable in place.
            if (String.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile) || cboSheet.IsEmpty)
                return;

            try
            {
                // The combo index is 0-based, and SheetReader is given index + 1, so the first
                // sheet is passed as 1.
                int index = cboSheet.SelectedIndex + 1;

                using (XlsxReader xlsxr = new XlsxReader(fileUpload.SelectedFile))
                {
                    XlsxSheetReader sheet = xlsxr.SheetReader(index);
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
                // On failure the error is logged, and currentExcelTable is emptied so data from
                // the previous load is not imported.
                currentExcelTable = new DataTable();
                log.Error("LoadExcelData error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Đọc sheet Excel thành DataTable. Dòng tiêu đề = số đã nhập tại txtDocTuViTri (mặc định 1).
        /// </summary>
        private DataTable ReadDataTableFromSheet(XlsxSheetReader sheet)
        {
            // Returns an empty table when there is no sheet, or when Dimension is null, which
            // EPPlus reports for a worksheet with no cells.
            ExcelWorksheet ws = sheet?.Worksheet;
            DataTable dt = new DataTable();
            if (ws == null || ws.Dimension == null)
                return dt;

            // Non-numeric or empty text gives 0, which the header choice below treats as not set.
            int rowFromTextBox = Fields.ToInt(txtDocTuViTri.Text, 0);

            int headerRow;
            // A hand-typed row is used if it lies between 1 and the last used row, otherwise row
            // 1. Without one, the reader's first cell decides and is written back to the box;
            // failing that, a typed value of 1 or more is used, then row 1. For example, on a
            // sheet used down to row 50, a typed 80 reads row 1 as the header while the box still
            // shows 80.
            if (isUserEditedHeader)
            {
                if (rowFromTextBox < 1 || rowFromTextBox > ws.Dimension.End.Row)
                {
                    headerRow = 1;
                }
                else
                {
                    headerRow = rowFromTextBox;
                }
            }
            else
            {
                ExcelCellAddress headerCell = sheet.BeginCell();
                if (headerCell != null && headerCell.Row > 0)
                {
                    headerRow = headerCell.Row;
                    isInternalHeaderUpdating = true;
                    txtDocTuViTri.Text = headerRow.ToString();
                    isInternalHeaderUpdating = false;
                }
                else if (rowFromTextBox >= 1)
                {
                    headerRow = rowFromTextBox;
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
            int startCol = ws.Dimension.Start.Column;
            int endCol = ws.Dimension.End.Column;

            // Map chỉ mục cột vật lý sang tên cột DataTable
            Dictionary<int, string> dicPhysicalIndex = new Dictionary<int, string>();

            // Duplicate header texts get _1, _2 suffixes so DataTable column names stay unique:
            // Mã, Tên, Mã become Mã, Tên, Mã_1. A blank header is named after its physical sheet
            // column, so a blank column 3 becomes Cột 3.
            if (hasHeader)
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    string colName = ws.Cells[headerRow, c].Text?.Trim();
                    if (String.IsNullOrEmpty(colName))
                    {
                        colName = $"Cột {c}";
                    }

                    string uniqueName = colName;
                    int counter = 1;
                    while (dt.Columns.Contains(uniqueName))
                    {
                        uniqueName = $"{colName}_{counter++}";
                    }

                    dt.Columns.Add(uniqueName);
                    // Keys are offsets from the first used column, so when Dimension starts at
                    // column C, column C is key 0. The row loop uses the same offset to find its
                    // target column.
                    dicPhysicalIndex[c - startCol] = uniqueName;
                }
            }
            else
            {
                for (int c = startCol; c <= endCol; c++)
                {
                    string colName = $"Cột {c}";
                    dt.Columns.Add(colName);
                    dicPhysicalIndex[c - startCol] = colName;
                }
            }

            // With a header, data starts on the next row; without one, the chosen row is itself
            // data. For example, header row 3 gives data from row 4, or from row 3 when the box is
            // unchecked.
            int dataStartRow = hasHeader ? headerRow + 1 : headerRow;
            int endRow = ws.Dimension.End.Row;

            for (int r = dataStartRow; r <= endRow; r++)
            {
                DataRow drNew = dt.NewRow();
                bool hasAny = false;
                for (int c = startCol; c <= endCol; c++)
                {
                    // Text is the cell's displayed, formatted value, so numbers and dates arrive
                    // as the strings Excel shows and every column stays string-typed.
                    string cellValue = ws.Cells[r, c].Text;
                    if (!String.IsNullOrEmpty(cellValue))
                    {
                        int physIndex = c - startCol;
                        if (dicPhysicalIndex.TryGetValue(physIndex, out string targetColName))
                        {
                            drNew[targetColName] = cellValue;
                            hasAny = true;
                        }
                    }
                }
                // Rows whose cells are all empty are dropped, so row counts and previews cover
                // only rows with at least one value.
                if (hasAny)
                    dt.Rows.Add(drNew);
            }

            return dt;
        }

        #endregion

        #region Step 2: Column Mapping

        /// <summary>
        /// The current step's label is bold blue, earlier steps are green and later ones gray. Step
        /// 4 never turns green because no step follows it.
        /// </summary>
        private void UpdateStepUI()
        {
            // Highlight các nút bước
            lblStep1.Font = new Font("Segoe UI", 9.75f, (currentStep == 1) ? FontStyle.Bold : FontStyle.Regular);
            lblStep1.ForeColor = (currentStep == 1) ? Color.FromArgb(26, 92, 246) : (currentStep > 1) ? Color.Green : Color.Gray;

            lblStep2.Font = new Font("Segoe UI", 9.75f, (currentStep == 2) ? FontStyle.Bold : FontStyle.Regular);
            lblStep2.ForeColor = (currentStep == 2) ? Color.FromArgb(26, 92, 246) : (currentStep > 2) ? Color.Green : Color.Gray;

            lblStep3.Font = new Font("Segoe UI", 9.75f, (currentStep == 3) ? FontStyle.Bold : FontStyle.Regular);
            lblStep3.ForeColor = (currentStep == 3) ? Color.FromArgb(26, 92, 246) : (currentStep > 3) ? Color.Green : Color.Gray;

            lblStep4.Font = new Font("Segoe UI", 9.75f, (currentStep == 4) ? FontStyle.Bold : FontStyle.Regular);
            lblStep4.ForeColor = (currentStep == 4) ? Color.FromArgb(26, 92, 246) : Color.Gray;

            // Ẩn / hiện Panel nội dung
            pnlStep1.Visible = (currentStep == 1);
            pnlStep2.Visible = (currentStep == 2);
            pnlStep3.Visible = (currentStep == 3);
            pnlStep4.Visible = (currentStep == 4);

            // Quản lý nút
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

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (currentStep == 1)
            {
                if (String.IsNullOrEmpty(fileUpload.SelectedFile) || !File.Exists(fileUpload.SelectedFile))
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

                // A table with no columns means nothing has loaded yet or the last load failed and
                // left an empty table, so one more read is tried before the row check.
                if (currentExcelTable == null || currentExcelTable.Columns.Count == 0)
                {
                    LoadExcelData();
                }

                if (currentExcelTable == null || currentExcelTable.Rows.Count == 0)
                {
                    Msg.Warning("File Excel không có dữ liệu.");
                    return;
                }

                // Khởi tạo Step 2 Mapping
                PrepareStep2Mapping();
                // PrepareStep2Mapping runs before the step changes, so the grid is filled by the
                // time pnlStep2 becomes visible.
                currentStep = 2;
                UpdateStepUI();
            }
            else if (currentStep == 2)
            {
                // Validate bước 2
                if (!ValidateMappingStep())
                    return;

                // Chuẩn bị Step 3 Preview
                PrepareStep3Preview();
                // ValidateMappingStep also stores the target price list on the price list
                // template, which is why it has to pass before the preview is built.
                currentStep = 3;
                UpdateStepUI();
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            if (currentStep > 1 && currentStep < 4)
            {
                // Going back keeps the maps and tables. Returning from step 3 to step 2 does not
                // rebuild the mapping, so edits made in step 2 remain.
                currentStep--;
                UpdateStepUI();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region Preparator & Grid Bindings

        /// <summary>
        /// Adds a Vietnamese caption to a fixed set of known field names and marks the required
        /// field; other names are shown unchanged. For example, MaHang as the required field
        /// becomes MaHang (Mã hàng) (* Cột bắt buộc).
        /// </summary>
        private string GetColumnDisplayName(string colName, bool isReq)
        {
            string vnName = colName;
            if (colName.Is("GiaBan")) vnName = "GiaBan (Giá bán / Sỉ)";
            else if (colName.Is("GiaLe")) vnName = "GiaLe (Giá bán lẻ)";
            else if (colName.Is("GiaMua")) vnName = "GiaMua (Giá mua)";
            else if (colName.Is("MaHang")) vnName = "MaHang (Mã hàng)";
            else if (colName.Is("TenHang_V")) vnName = "TenHang_V (Tên hàng)";
            else if (colName.Is("DVT")) vnName = "DVT (Đơn vị tính)";
            else if (colName.Is("NhomHang")) vnName = "NhomHang (Nhóm hàng)";
            else if (colName.Is("MaKhachHang")) vnName = "MaKhachHang (Mã khách hàng)";
            else if (colName.Is("TenKhachHang")) vnName = "TenKhachHang (Tên khách hàng)";

            return isReq ? vnName + " (* Cột bắt buộc)" : vnName;
        }

        /// <summary>
        /// Rebuilds all step 2 state from currentTemplate and currentExcelTable. That covers the
        /// field list, an auto-mapping that replaces manual choices, transforms reset to None for
        /// every sheet column, and the grid rows. Both fields must be set; the step 1 checks in
        /// btnNext_Click ensure that.
        /// </summary>
        private void PrepareStep2Mapping()
        {
            // 1. Tạo DataTable template cột hệ thống mục tiêu
            DataTable dtTpl = currentTemplate.LoadEmpty();

            // 2. Tạo bảng schema trường DB dùng cho ComboBox Grid
            dtSchemaColumns = new DataTable();
            dtSchemaColumns.AddColumn("Code");
            dtSchemaColumns.AddColumn("Name");

            // Thêm dòng trống "Bỏ qua"
            DataRow drBlank = dtSchemaColumns.NewRow();
            // The empty-code row lets a user unmap a column. GColumns_AfterEdit then stores the
            // empty string, and the stats count the column as unmapped.
            drBlank["Code"] = "";
            drBlank["Name"] = "-- Bỏ qua (Không import) --";
            dtSchemaColumns.Rows.Add(drBlank);

            string reqCol = currentTemplate.RequiredCodeColumn;
            foreach (DataColumn col in dtTpl.Columns)
            {
                DataRow drNew = dtSchemaColumns.NewRow();
                drNew["Code"] = col.ColumnName;

                // Only RequiredCodeColumn is flagged, because it is the one field whose mapping
                // ValidateMappingStep demands.
                bool isReq = string.Equals(col.ColumnName, reqCol, StringComparison.OrdinalIgnoreCase);
                drNew["Name"] = GetColumnDisplayName(col.ColumnName, isReq);

                dtSchemaColumns.Rows.Add(drNew);
            }
            dtSchemaColumns.AcceptChanges();

            // 3. Auto-map tên cột Excel → DB
            dicColumnsMap = currentTemplate.BuildColumnMappings(currentExcelTable);

            // Reset dicTransformsMap
            dicTransformsMap.Clear();

            // 4. Setup Panel mapping bậc giá
            pnlPriceListMapping.Visible = currentTemplate.SupportPriceListMapping;

            // 5. Tạo DataSource cho Grid cột
            DataTable dtColDisplay = new DataTable();
            dtColDisplay.AddColumn("ExcelColumn");
            dtColDisplay.AddColumn("SheetColumn");
            dtColDisplay.AddColumn("DbColumn");
            dtColDisplay.AddColumn("Transform");
            dtColDisplay.AddColumn("SampleData");

            for (int i = 0; i < currentExcelTable.Columns.Count; i++)
            {
                DataColumn colExcel = currentExcelTable.Columns[i];
                DataRow drR = dtColDisplay.NewRow();
                // The letter comes from the column's position in currentExcelTable, counted from
                // 1, so the first table column shows A and the 28th shows AB.
                drR["ExcelColumn"] = GetExcelColumnName(i + 1);
                drR["SheetColumn"] = colExcel.ColumnName;
                drR["SampleData"] = GetSampleData(currentExcelTable, colExcel.ColumnName);

                // Đọc tên cột hệ thống ánh xạ
                if (dicColumnsMap.TryGetValue(colExcel.ColumnName, out string dbCol))
                    drR["DbColumn"] = dbCol;
                else
                    drR["DbColumn"] = "";

                drR["Transform"] = "None";
                dtColDisplay.Rows.Add(drR);

                // Lưu transform chuỗi mặc định vào từ điển
                dicTransformsMap[colExcel.ColumnName] = "None";
            }
            dtColDisplay.AcceptChanges();

            // 6. Đưa Grid vào, tắt vẽ lại khi thiết lập combo grid
            gColumns.Redraw = false;

            try
            {
                // The DataSource is set before the combos are registered and the captions are set,
                // since those look up the grid's columns. Redraw stays off until the finally
                // block, so no repaint happens in between.
                gColumns.DataSource = dtColDisplay;

                // Đăng ký nguồn điền combo grid cho cột DbColumn và Transform
                gColumns.RegisterComboGrid("DbColumn", cbo =>
                {
                    cbo.WithFetchTable(() => dtSchemaColumns);
                });

                gColumns.RegisterComboGrid("Transform", cbo =>
                {
                    // These codes must match the strings ApplyTransforms compares: None, Trim,
                    // Upper and Lower.
                    DataTable dtTrans = new DataTable();
                    dtTrans.AddColumn("Code");
                    dtTrans.AddColumn("Name");
                    dtTrans.Rows.Add("None", "Không biến đổi");
                    dtTrans.Rows.Add("Trim", "Xóa khoảng trắng thừa (Trim)");
                    dtTrans.Rows.Add("Upper", "CHỮ HOA (UPPER)");
                    dtTrans.Rows.Add("Lower", "chữ thường (lower)");

                    cbo.WithFetchTable(() => dtTrans);
                });

                // Định dạng caption cột an toàn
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

        private void GColumns_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // Negative rows are header cells and are ignored. An edit is stored under the row's
            // sheet column name, the same key PrepareStep2Mapping used, so ApplyTransforms and
            // CreatePreviewTable see it.
            if (e.Row < 0) return;

            string colName = gColumns.Cols[e.Col].Name;
            string sheetColName = CoreCols.GetString("SheetColumn", gColumns, e.Row);
            if (String.IsNullOrEmpty(sheetColName)) return;

            if (colName.Is("DbColumn"))
            {
                string mappedDb = CoreCols.GetString("DbColumn", gColumns, e.Row);
                dicColumnsMap[sheetColName] = mappedDb ?? "";
            }
            else if (colName.Is("Transform"))
            {
                string mappedTransform = CoreCols.GetString("Transform", gColumns, e.Row);
                dicTransformsMap[sheetColName] = mappedTransform ?? "None";
            }

            UpdateMappingStats();
        }

        private void UpdateMappingStats()
        {
            if (currentExcelTable == null) return;

            int totalRows = currentExcelTable.Rows.Count;
            int totalCols = currentExcelTable.Columns.Count;

            // Counts non-blank values in dicColumnsMap. For example, 5 sheet columns with 3 mapped
            // give Đã map: 3/5 and Chưa map: 2. The required check ignores case, like
            // ValidateMappingStep, so the label and the Next check agree.
            int mappedCount = dicColumnsMap.Values.Count(v => !String.IsNullOrWhiteSpace(v));
            int unmappedCount = totalCols - mappedCount;

            string reqCol = currentTemplate.RequiredCodeColumn;
            bool hasRequiredMapped = dicColumnsMap.Values.Any(v => string.Equals(v, reqCol, StringComparison.OrdinalIgnoreCase));

            lblTotalRowsStat.Text = $"Tổng: {totalRows:N0}";
            lblMappedColsStat.Text = $"Đã map: {mappedCount}/{totalCols}";
            lblUnmappedColsStat.Text = $"Chưa map: {unmappedCount}";

            if (hasRequiredMapped)
            {
                lblRequiredStat.Text = "Bắt buộc [" + reqCol + "]: ✔ Khớp";
                lblRequiredStat.ForeColor = Color.Green;
                lblMappingAlert.Visible = false;
            }
            else
            {
                lblRequiredStat.Text = "Bắt buộc [" + reqCol + "]: ❌ Chưa map!";
                lblRequiredStat.ForeColor = Color.Red;
                lblMappingAlert.Text = "⚠\uFE0F Cảnh báo: Bạn chưa map cột bắt buộc [" + currentTemplate.RequiredCodeDisplayName + "]. Vui lòng chọn cột tương ứng.";
                lblMappingAlert.Visible = true;
            }

            // Dàn thống kê lại linh hoạt
            lblTotalRowsStat.Left = chkHeader.Right + 10;
            lblMappedColsStat.Left = lblTotalRowsStat.Right + 10;
            lblUnmappedColsStat.Left = lblMappedColsStat.Right + 10;
            lblRequiredStat.Left = lblUnmappedColsStat.Right + 10;

            // Đảm bảo không quá chiều rộng buttons
            if (lblRequiredStat.Right > btnAutoMap.Left - 5)
            {
                lblRequiredStat.Text = $"[{reqCol}]: " + (hasRequiredMapped ? "✔ Khớp" : "❌ Chưa map");
            }
        }

        private void btnAutoMap_Click(object sender, EventArgs e)
        {
            // Replaces dicColumnsMap with a fresh auto-mapping. Grid rows whose sheet column is
            // absent from the new map keep the value they show.
            dicColumnsMap = currentTemplate.BuildColumnMappings(currentExcelTable);
            // Refresh lại UI grid
            DataTable dtGrid = gColumns.DataSource as DataTable;
            if (dtGrid != null)
            {
                foreach (DataRow dr in dtGrid.Rows)
                {
                    // Writing to the DataRow does not go through GColumns_AfterEdit, so
                    // dicColumnsMap is set first and the grid only mirrors it.
                    string sheetCol = CoreCols.GetString("SheetColumn", dr);
                    if (dicColumnsMap.TryGetValue(sheetCol, out string dbCol))
                    {
                        dr["DbColumn"] = dbCol;
                    }
                }
                dtGrid.AcceptChanges();
                gColumns.Refresh();
            }
            UpdateMappingStats();
        }

        private void btnResetMap_Click(object sender, EventArgs e)
        {
            // Clears every mapping but leaves dicTransformsMap. The required field then shows as
            // missing, and Next stays blocked until it is mapped again.
            dicColumnsMap.Clear();
            DataTable dtGrid = gColumns.DataSource as DataTable;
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
            string reqCol = currentTemplate.RequiredCodeColumn;
            bool hasRequiredMapped = dicColumnsMap.Values.Any(v => string.Equals(v, reqCol, StringComparison.OrdinalIgnoreCase));
            if (!hasRequiredMapped)
            {
                Msg.Warning("Bạn chưa map cột bắt buộc [" + currentTemplate.RequiredCodeDisplayName + "] (" + reqCol + "). Vui lòng chọn cột đối chiếu trước khi tiếp tục.");
                return false;
            }

            // Nếu import bảng giá, validate thiết lập target bảng giá
            if (SelectedImportType == ImportType.BangGia)
            {
                // Only the price list template carries MaBG. The combo's selected value is stored
                // here, before the preview and the import use the template.
                if (currentTemplate is ImportBangGiaTemplate ibt)
                {
                    ibt.MaBG = cboBangGiaTarget.SelectedValue;
                }
            }

            return true;
        }

        #endregion

        #region Step 3: Preview Data

        private void PrepareStep3Preview()
        {
            // The template builds the preview from a transformed copy of the sheet, and each row
            // is then tagged. A trimmed, non-empty required code gives OK; anything else gives
            // ERROR with a message. If the preview table lacks the required field's column, every
            // row is ERROR. For example, codes 'A1', '  ' and null give 1 OK and 2 ERROR.
            dtPreviewTable = currentTemplate.CreatePreviewTable(ApplyTransforms(currentExcelTable), dicColumnsMap);

            // Ghi các cột metadata hệ thống nếu thiếu
            if (!dtPreviewTable.Columns.Contains("RowStatus"))
            {
                dtPreviewTable.AddColumn("RowStatus", typeof(string));
            }

            if (!dtPreviewTable.Columns.Contains("ValidationMsg"))
            {
                dtPreviewTable.AddColumn("ValidationMsg", typeof(string));
            }

            // Kiểm tra dòng hợp lệ / lỗi dựa trên mã đối chiếu yêu cầu
            string reqCodeCol = currentTemplate.RequiredCodeColumn;
            int validRows = 0;
            int invalidRows = 0;

            foreach (DataRow dr in dtPreviewTable.Rows)
            {
                string reqCodeVal = dr.Table.Columns.Contains(reqCodeCol) ? dr[reqCodeCol]?.ToString()?.Trim() : "";
                if (String.IsNullOrEmpty(reqCodeVal))
                {
                    dr["RowStatus"] = "ERROR";
                    dr["ValidationMsg"] = "Thiếu mã (" + currentTemplate.RequiredCodeDisplayName + ")";
                    invalidRows++;
                }
                else
                {
                    dr["RowStatus"] = "OK";
                    dr["ValidationMsg"] = "Hợp lệ";
                    validRows++;
                }
            }

            gPreview.Redraw = false;
            try
            {
                gPreview.DataSource = dtPreviewTable;

                // Định dạng tiêu đề và thiết kế grid
                string gridName = currentTemplate?.GridName;
                if (!String.IsNullOrEmpty(gridName))
                {
                    // SetFormatGrid runs first and the visibility fixes follow, so the status
                    // column and every mapped field end up visible whatever the layout sets.
                    gPreview.SetFormatGrid(gridName, 0);
                }
                else
                {
                    gPreview.SetFormatGrid("", 0);
                }

                // Hiển thị trạng thái dòng lên đầu tiên
                if (gPreview.Cols.Contains("ValidationMsg"))
                {
                    gPreview.Cols["ValidationMsg"].Caption = "Trạng thái";
                    gPreview.Cols["ValidationMsg"].Visible = true;
                    if (gPreview.Cols.Count > 1)
                    {
                        // Move(0) puts the status column first; it is skipped when that column is
                        // the only one.
                        gPreview.Cols["ValidationMsg"].Move(0);
                    }
                }

                // Hiển thị vĩnh viễn các cột được map
                if (dicColumnsMap != null)
                {
                    foreach (var dbCol in dicColumnsMap.Values)
                    {
                        if (!String.IsNullOrWhiteSpace(dbCol) && gPreview.Cols.Contains(dbCol))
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

            radFilterAll.Text = $"Tất cả dòng ({dtPreviewTable.Rows.Count:N0})";
            radFilterValid.Text = $"Dòng hợp lệ ({validRows:N0})";
            radFilterInvalid.Text = $"Dòng có lỗi ({invalidRows:N0})";
            lblPreviewSummary.Text = $"Sẵn sàng import: {validRows:N0} hợp lệ / {invalidRows:N0} có lỗi";
        }

        /// <summary>
        /// Works on a copy, so currentExcelTable keeps the raw text, and going back to step 2 and
        /// forward again transforms the original values rather than applying them twice. Only
        /// string cells change, and None or any other value leaves them as they are. For example, '
        /// ab c ' becomes 'ab c' with Trim and '  AB C ' with Upper.
        /// </summary>
        private DataTable ApplyTransforms(DataTable source)
        {
            DataTable dt = source.Copy();
            foreach (var kv in dicTransformsMap)
            {
                if (!dt.Columns.Contains(kv.Key)) continue;
                foreach (DataRow dr in dt.Rows)
                {
                    if (!(dr[kv.Key] is string s)) continue;
                    if (string.Equals(kv.Value, "Trim", StringComparison.OrdinalIgnoreCase)) dr[kv.Key] = s.Trim();
                    else if (string.Equals(kv.Value, "Upper", StringComparison.OrdinalIgnoreCase)) dr[kv.Key] = s.ToUpper();
                    else if (string.Equals(kv.Value, "Lower", StringComparison.OrdinalIgnoreCase)) dr[kv.Key] = s.ToLower();
                }
            }
            return dt;
        }

        private void FilterPreview_CheckedChanged(object sender, EventArgs e)
        {
            // Both the radio being cleared and the one being set raise this. The handler reads the
            // final Checked states, so both calls set the same filter on the RowStatus values
            // PrepareStep3Preview wrote, and '1=1' matches every row.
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

        #endregion

        #region Step 4: Execute Batch Import

        /// <summary>
        /// Runs on the UI thread up to the await. The step switches to 4 first, so the progress
        /// panel is visible while rows import.
        /// </summary>
        private async void btnImport_Click(object sender, EventArgs e)
        {
            if (dtPreviewTable == null || dtPreviewTable.Rows.Count == 0)
            {
                Msg.Warning("Không có dữ liệu để import.");
                return;
            }

            // Thu thập bộ ánh xạ bậc giá nếu có
            if (currentTemplate is ImportHangHoaTemplate ithh)
            {
                // Keyed by the chosen price list value, so when one list is picked for two tiers
                // the later tier wins: Si and Le set to the same list store Le. Gias is assigned
                // on every goods import, and is empty when no combo has a value, which replaces
                // the tiers from any earlier run.
                Dictionary<string, LoaiBangGia> setGia = new Dictionary<string, LoaiBangGia>();
                if (!cboBGSi.IsEmpty) setGia[cboBGSi.SelectedValue] = LoaiBangGia.Si;
                if (!cboBGLe.IsEmpty) setGia[cboBGLe.SelectedValue] = LoaiBangGia.Le;
                if (!cboBGMua.IsEmpty) setGia[cboBGMua.SelectedValue] = LoaiBangGia.Mua;
                ithh.Gias = setGia;
            }

            currentStep = 4;
            UpdateStepUI();

            // The finally block re-enables the button even when the import fails.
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

        private async Task ExecuteBatchImportAsync()
        {
            // The bar runs from 0 to the preview row count, one unit per row.
            int totalRows = dtPreviewTable.Rows.Count;
            pgrImport.Minimum = 0;
            pgrImport.Maximum = totalRows;
            pgrImport.Value = 0;

            lblProgressStatus.Text = "Đang thực hiện import dữ liệu vào SQL Server...";
            lblProgressStatus.ForeColor = Color.FromArgb(26, 92, 246);

            // Dọn dẹp log cũ
            dtLogTable = new DataTable();
            // Two tables share the same columns: dtLogTable gets every row for export, and
            // dtFailedLogTable gets only errors for the grid.
            dtLogTable.AddColumn("STT", typeof(int));
            dtLogTable.AddColumn("Code", typeof(string));
            dtLogTable.AddColumn("Status", typeof(string));
            dtLogTable.AddColumn("Message", typeof(string));

            DataTable dtFailedLogTable = new DataTable();
            dtFailedLogTable.AddColumn("STT", typeof(int));
            dtFailedLogTable.AddColumn("Code", typeof(string));
            dtFailedLogTable.AddColumn("Status", typeof(string));
            dtFailedLogTable.AddColumn("Message", typeof(string));

            string reqCodeCol = currentTemplate.RequiredCodeColumn;
            int successCount = 0;
            int errorCount = 0;

            try
            {
                // Sử dụng Progress reporting an toàn UI thread
                IProgress<int> progress = new Progress<int>(processedCount =>
                {
                    // Progress<int> is created on the UI thread, so it captures the form's
                    // synchronization context and runs its callback there. That lets
                    // UpdateImportProgress touch controls while ImportRows runs on the thread
                    // pool.
                    UpdateImportProgress(processedCount, totalRows);
                });

                // Chạy trên luồng ThreadPool background
                await Task.Run(() => currentTemplate.ImportRows(dtPreviewTable,
                    processedCount => progress.Report(processedCount)));

                // Đồng bộ lại LogTable từ dataTable kết quả preview sau khi import xong
                foreach (DataRow dr in dtPreviewTable.Rows)
                {
                    // The log is built after ImportRows returns, from the RowStatus and
                    // ValidationMsg each preview row holds at that point; any row not marked ERROR
                    // counts as a success. STT is a 1-based running number taken from the
                    // receiving table's current row count.
                    DataRow logRow = dtLogTable.NewRow();
                    logRow["STT"] = dtLogTable.Rows.Count + 1;
                    
                    string codeVal = dr.Table.Columns.Contains(reqCodeCol) ? dr[reqCodeCol]?.ToString() : "";
                    logRow["Code"] = codeVal;

                    string status = dr["RowStatus"]?.ToString();
                    if (status == "ERROR")
                    {
                        errorCount++;
                        logRow["Status"] = "Lỗi";
                        logRow["Message"] = dr["ValidationMsg"]?.ToString() ?? "Không thể import";
                        dtLogTable.Rows.Add(logRow);

                        // Add vào thuần danh sách lỗi
                        DataRow failedRow = dtFailedLogTable.NewRow();
                        failedRow["STT"] = dtFailedLogTable.Rows.Count + 1;
                        failedRow["Code"] = codeVal;
                        failedRow["Status"] = "Lỗi";
                        failedRow["Message"] = dr["ValidationMsg"]?.ToString() ?? "Không thể import";
                        dtFailedLogTable.Rows.Add(failedRow);
                    }
                    else
                    {
                        successCount++;
                        logRow["Status"] = "Thành công";
                        logRow["Message"] = "Đã lưu";
                        dtLogTable.Rows.Add(logRow);
                    }
                }

                // Cập nhật kết quả thành công UI hoàn tất
                pgrImport.Value = totalRows;
                lblProgressStatus.Text = "✔ Hoàn tất quá trình import dữ liệu!";
                lblProgressStatus.ForeColor = Color.Green;
                lblProgressCount.Text = $"Tiến độ: {totalRows}/{totalRows} dòng (100%)";

                if (errorCount == 0)
                {
                    lblResultSummary.Text = $"✔ Import thành công tất cả {successCount:N0} / {totalRows:N0} dòng (Không có dòng bị lỗi).";
                    lblResultSummary.ForeColor = Color.Green;
                }
                else
                {
                    lblResultSummary.Text = $"⚠\uFE0F Import hoàn tất: {successCount:N0} dòng thành công, {errorCount:N0} dòng thất bại (Xem danh sách lỗi bên dưới).";
                    lblResultSummary.ForeColor = Color.FromArgb(180, 80, 0);
                }

                Msg.SaveOk();
            }
            catch (Exception ex)
            {
                // On failure the success and error counts are not shown. The failed-row grid still
                // binds in the finally block, holding whatever rows were added before the
                // exception.
                log.Error("Import error: {0}", ex.Message);
                lblProgressStatus.Text = "❌ Xảy ra lỗi trong quá trình import!";
                lblProgressStatus.ForeColor = Color.Red;
                lblResultSummary.Text = "Lỗi: " + ex.Message;
                lblResultSummary.ForeColor = Color.Red;

                Msg.Warning("Xảy ra lỗi trong quá trình import: " + ex.Message, ex);
            }
            finally
            {
                // Runs on both success and failure, so the grid always ends up showing
                // dtFailedLogTable, which is empty when no row failed.
                gLog.Redraw = false;
                try
                {
                    gLog.DataSource = dtFailedLogTable;
                    gLog.SetFormatGrid("", 0);

                    // Thiết lập tên cột gird hiển thị thân thiện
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
            // Clamps over-reports to the total. For example, 37 of 150 gives (int)24.67 = 24%, and
            // a total of 0 gives 0% without dividing.
            if (processed > total) processed = total;
            pgrImport.Value = processed;
            int pct = total > 0 ? (int)((double)processed / total * 100) : 0;
            lblProgressCount.Text = $"Tiến độ: Đang xử lý {processed} / {total} dòng ({pct}%)";
        }

        #endregion

        #region Utility & Downloads

        private void btnExportLog_Click(object sender, EventArgs e)
        {
            // Exports dtLogTable, which holds every row with its status, not only the failures
            // shown in the grid. LoadFromDataTable with true writes the column names into row 1.
            if (dtLogTable == null || dtLogTable.Rows.Count == 0)
            {
                Msg.Warning("Chưa có log kết quả để xuất Excel.");
                return;
            }

            try
            {
                // The default file name carries the current time to the second, so repeated
                // exports do not suggest the same name.
                using (SaveFileDialog sfd = new SaveFileDialog { Filter = "Excel Files (*.xlsx)|*.xlsx", FileName = $"ImportLog_{DateTime.Now:yyyyMMdd_HHmmss}.xlsx" })
                {
                    if (sfd.ShowDialog() == DialogResult.OK)
                    {
                        using (ExcelPackage pkg = new ExcelPackage(new FileInfo(sfd.FileName)))
                        {
                            ExcelWorksheet ws = pkg.Workbook.Worksheets.Add("ImportLog");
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
                // Tạo/Clone từ file template mẫu qua ExportUtils
                string path = PrineVo.ImportExport.ExportUtils.CloneTemplate("NhapHangHoa_Gia_KhachHang.xlsx");
                System.Diagnostics.Process.Start(path);
            }
            catch
            {
                Msg.Warning("Không mở được file Excel mẫu.");
            }
        }

        /// <summary>
        /// Returns up to maxSamples trimmed, non-empty values in row order, joined by ' | '; blank
        /// cells are skipped, not counted. For example, values '', 'A', ' B ', 'C', 'D' give 'A | B
        /// | C'.
        /// </summary>
        private string GetSampleData(DataTable dataTable, string columnName, int maxSamples = 3)
        {
            if (dataTable == null || String.IsNullOrEmpty(columnName) || !dataTable.Columns.Contains(columnName))
                return "";

            List<string> samples = new List<string>();
            foreach (DataRow dr in dataTable.Rows)
            {
                string val = dr[columnName]?.ToString()?.Trim();
                if (!String.IsNullOrEmpty(val))
                {
                    samples.Add(val);
                    if (samples.Count >= maxSamples)
                        break;
                }
            }

            return String.Join(" | ", samples);
        }

        private string GetExcelColumnName(int index)
        {
            // Converts a 1-based position to spreadsheet letters in bijective base 26; the
            // decrement before each digit makes 26 map to Z. For example, 28 decrements to 27, and
            // 27 % 26 = 1 gives B, leaving 1. That 1 decrements to 0, which gives A, so the result
            // is AB. Zero or a negative index returns an empty string.
            if (index <= 0) return "";
            string columnName = "";
            while (index > 0)
            {
                index--;
                columnName = ((char)('A' + (index % 26))) + columnName;
                index /= 26;
            }
            return columnName;
        }

        #endregion
    }
}
